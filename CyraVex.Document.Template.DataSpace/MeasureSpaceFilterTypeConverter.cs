using System;
using System.ComponentModel;
using System.Globalization;

namespace CyraVex.Document.Template.DataSpace
{
	/// <summary>
	/// Shows a measure space's filter expression on one line in the property grid; the filter is
	/// edited in the formula editor, not typed into that line, which would lose its line breaks.
	/// </summary>
	public class MeasureSpaceFilterTypeConverter : StringConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			string text = value as string;
			if (text != null && destinationType == typeof(string))
				return text.Replace("\r\n", " ").Replace('\n', ' ');
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

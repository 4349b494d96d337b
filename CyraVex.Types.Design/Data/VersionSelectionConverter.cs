/*
 * Displays a VersionSelection as the number of chosen versions, or as the localized default label
 * when none count as chosen. It never expands into sub-properties.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using CyraVex.Types.Attribute;
using CyraVex.Resources;
using CyraVex.Types.Data;

namespace CyraVex.Types.Design.Data
{
	public class VersionSelectionConverter : SimpleTypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(String));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value != null)
			{
				VersionSelection ts = (VersionSelection)value;
				// Two or more versions show their count; for example, three versions give "3". A
				// single version shows "1" only if its IdStr or Name is non-empty. A lone blank
				// entry, an empty list or null shows the default label.
				if (ts.Versions.Count > 1)
					return ts.Versions.Count.ToString();
				else if (ts.Versions.Count == 1)
				{
					if (!String.IsNullOrEmpty(ts.Versions[0].IdStr) || !String.IsNullOrEmpty(ts.Versions[0].Name))
						return ts.Versions.Count.ToString();
				}
			}
			return Text.GetLocal(Assembly.GetExecutingAssembly(), "Selection.Default");
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}

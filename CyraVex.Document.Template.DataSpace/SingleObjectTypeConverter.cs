using System;
using System.ComponentModel;

namespace CyraVex.Document.Template.DataSpace
{
	/// <summary>
	/// Lets the property grid edit a text only while one object is selected: a column's text must
	/// stay unique, so several columns cannot take one text at once.
	/// </summary>
	public class SingleObjectTypeConverter : StringConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return !(context != null && context.Instance is object[]) && base.CanConvertFrom(context, sourceType);
		}
	}
}

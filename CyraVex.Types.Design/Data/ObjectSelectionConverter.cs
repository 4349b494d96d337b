/*
 * Displays an ObjectSelection in the grid as a localized label: the selected label when it has any
 * dimension, otherwise the default label. It never expands into sub-properties.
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
	public class ObjectSelectionConverter : SimpleTypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(String));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Null and an empty dimension list both give the default label. destinationType is not
			// checked here.
			if (value != null && ((ObjectSelection)value).Dimensions.Count > 0)
				return Text.GetLocal(Assembly.GetExecutingAssembly(), "Selection.Selected");
			return Text.GetLocal(Assembly.GetExecutingAssembly(), "Selection.Default");
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return false;
		}
	}
}

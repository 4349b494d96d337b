/*
 * Turns a VariableDescriptorDesigner's date range into grid text and reports that strings can be
 * converted from. The text comes from the owning designer, not from the value passed in.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using System.Drawing.Design;
using CyraVex.Types.Time;
using System.Windows.Forms;
using CyraVex.Forms;
using CyraVex.Types.Design.Variable;

namespace CyraVex.Types.Design.Data
{
	sealed class DateDescriptionConverter : SimpleTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			VariableDescriptorDesigner vdd = (context.Instance as VariableDescriptorDesigner);
			if (vdd != null && destinationType == typeof(string))
			{
				// The range text is shown only when start or stop is set at the designer's
				// granularity; otherwise the cell is blank. With several components selected the
				// instance is an array, so the cast gives null and the base converter is used.
				if (vdd.DateDescription.Start.IsSet(vdd.Granularity) || vdd.DateDescription.Stop.IsSet(vdd.Granularity))
					return vdd.DateDescription.ToString();
				return String.Empty;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

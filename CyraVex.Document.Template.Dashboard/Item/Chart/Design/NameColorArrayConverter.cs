/*
 * Lets the property grid edit a ChartNameColor array on a ChartValueColor as a single number. The
 * array is shown as its length, and entering a number resizes it. Existing entries are kept up to
 * the new length, and new slots get new ChartNameColor objects bound to the owner's Item. Unlike
 * the Y axis converter, there is no upper bound on the count.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace CyraVex.Document.Template.Dashboard.Item.Chart.Design
{
	public class NameColorArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
	{
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                return ((ChartNameColor[])value).Length.ToString();
            }
            return 0.ToString();
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                // Resizing applies only when the edited object is a ChartValueColor; for any other
                // instance, the current value is returned unchanged.
                if (context.Instance is ChartValueColor chartValueColor)
                {
                    // Negative or non-numeric input is rejected here instead of clamped, so "-2"
                    // leaves the array as it was.
                    if (Int32.TryParse(value.ToString(), out Int32 result) && result >= 0)
                    {
                        ChartNameColor[] ChartNameColorAry = new ChartNameColor[result];
                        ChartNameColor[] originAry = (ChartNameColor[])context.PropertyDescriptor.GetValue(chartValueColor);
                        if (originAry != null)
                        {
                            // Copies the overlapping part, so going from 2 entries to 4 keeps both
                            // and appends two new ones, while going to 1 keeps only the first.
                            System.Array.Copy(originAry, ChartNameColorAry, Math.Min(originAry.Length, ChartNameColorAry.Length));
                        }
                        // Connect Item
                        for (Int32 i = 0; i < ChartNameColorAry.Length; ++i)
                        {
                            if (ChartNameColorAry[i] == null)
                            {
                                // New entries are constructed directly, not through a factory, and
                                // bound to the same Item as their owning ChartValueColor.
                                ChartNameColorAry[i] = new ChartNameColor(chartValueColor.Item);
                            }
                        }
                        return ChartNameColorAry;
                    }
                }
            }
            // Returning the current value leaves the array unchanged on null input, non-numeric or
            // negative input, or an instance that is not a ChartValueColor.
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
	}
}

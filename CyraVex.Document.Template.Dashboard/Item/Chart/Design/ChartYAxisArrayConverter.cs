/*
 * Lets the property grid edit a ChartYAxis array as a single number. The array is shown as its
 * length, and entering a number resizes it. On resize, the existing axes are kept up to the new
 * length. New slots are filled with axes created by the owning ChartItem's Factory. Input that is
 * not a number leaves the current array in place.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.Chart;

namespace CyraVex.Document.Template.Dashboard.Item.Chart.Design
{
	public class ChartYAxisArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
	{
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                // Shows only the axis count, for example "2" for two axes, and "0" when the array
                // is null.
                return ((ChartYAxis[])value).Length.ToString();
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
                if (Int32.TryParse(value.ToString(), out Int32 result))
                {
                    // Clamps the count to between 0 and 10: for example, "15" becomes 10 and "-3"
                    // becomes 0.
                    result = Math.Min(Math.Max(0, result), 10);
                    if (result >= 0)
                    {
                        ChartYAxis[] ChartYAxisAry = new ChartYAxis[result];
                        // Reads the current array from the edited object and copies the
                        // overlapping part. Going from 3 axes to 5 keeps all three and creates two
                        // new ones, while going from 3 to 1 keeps only the first.
                        ChartYAxis[] originAry = (ChartYAxis[])context.PropertyDescriptor.GetValue(context.Instance);
                        if (originAry != null)
                        {
                            System.Array.Copy(originAry, ChartYAxisAry, Math.Min(originAry.Length, ChartYAxisAry.Length));
                        }
                        // Connect Item
                        for (Int32 i = 0; i < ChartYAxisAry.Length; ++i)
                        {
                            if (ChartYAxisAry[i] == null)
                            {
                                // Casts context.Instance to ChartItem, so this converter works
                                // only on a property that belongs directly to a ChartItem.
                                ChartYAxisAry[i] = (ChartYAxis)((ChartItem)context.Instance).Factory.GetSubItem("ChartYAxis", ((ChartItem)context.Instance));
                            }
                        }
                        return ChartYAxisAry;
                    }
                }
            }
            // Returning the current value makes input that is null or not a number change nothing.
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
	}
}

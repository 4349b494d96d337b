/*
 * Lets a property grid edit a gauge's GaugeNeedle array by typing a count. The count is shown as
 * the array length. When a new count is entered, a resized array is built that keeps the existing
 * needles in order and fills each new slot with a needle from the gauge's Factory. The context
 * must supply a PropertyDescriptor and an Instance that is a GaugeItem. Text that does not parse
 * or is negative leaves the array as it is.
 */
using System;
using System.Linq;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using System.Globalization;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge.Design
{
    public class GaugeNeedleArrayConverter : SimpleBaseConverter.Array
    {
        #region Type Converter methods

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // A null array is shown as "0".
            if (value != null)
                return ((GaugeNeedle[])value).Length.ToString();
            else
                return (0).ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {

            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value != null)
            {
                int iVal;
                // The input must be a non-negative integer. "abc", "-1" or a null value fall
                // through and return the current array unchanged.
                if (int.TryParse(value.ToString(), out iVal) && iVal >= 0)
                {
                    GaugeNeedle[] arr = new GaugeNeedle[iVal];
                    GaugeNeedle[] cur = (GaugeNeedle[])context.PropertyDescriptor.GetValue(context.Instance);
                    if (cur != null)
                        Array.Copy(cur, arr, System.Math.Min(cur.Length, arr.Length));
                    for (int i = 0; i < arr.Length; i++)
                    {
                        // Only slots left empty after the copy get a new needle from the factory,
                        // so existing needles keep their settings.
                        if (arr[i] == null)
                            arr[i] = (GaugeNeedle)((GaugeItem)context.Instance).Factory.GetSubItem("GaugeNeedle", (GaugeItem)context.Instance);
                    }
                    return arr;
                }
            }

            return context.PropertyDescriptor.GetValue(context.Instance);
        }

        #endregion
    }
}

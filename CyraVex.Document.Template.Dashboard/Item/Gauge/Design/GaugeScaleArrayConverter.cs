/*
 * Lets a property grid edit a gauge's GaugeScale array as a count. The array length is shown as
 * text, and entering a new count builds a resized array. The resized array keeps the current
 * scales in order and creates any extra scales through the owning GaugeItem's Factory. The context
 * must provide a PropertyDescriptor and a GaugeItem Instance. Unparsable or negative input returns
 * the current array untouched.
 */
using System;
using System.Linq;
using CyraVex.Types.Attribute;
using System.ComponentModel;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge.Design
{
    public class GaugeScaleArrayConverter : SimpleBaseConverter.Array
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
                return ((GaugeScale[])value).Length.ToString();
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
                // Only a non-negative integer resizes; any other text, or null, ends at the
                // fallback that returns the current value.
                if (int.TryParse(value.ToString(), out iVal) && iVal >= 0)
                {
                    GaugeScale[] arr = new GaugeScale[iVal];
                    GaugeScale[] cur = (GaugeScale[])context.PropertyDescriptor.GetValue(context.Instance);
                    if (cur != null)
                        Array.Copy(cur, arr, System.Math.Min(cur.Length, arr.Length));
                    for (int i = 0; i < arr.Length; i++)
                    {
                        // Empty slots get a new "GaugeScale" from the gauge's factory; copied
                        // scales are left as they were.
                        if (arr[i] == null)
                            arr[i] = (GaugeScale)((GaugeItem)context.Instance).Factory.GetSubItem("GaugeScale", (GaugeItem)context.Instance);
                    }
                    return arr;
                }
            }

            return context.PropertyDescriptor.GetValue(context.Instance);
        }

        #endregion

    }
}

/*
 * Lets a property grid edit a gauge's GaugeZone array through a single number. The array length is
 * displayed, and typing a new count builds a resized array. The resized array keeps the existing
 * zones in order and fills any extra slots with zones made by the owning GaugeItem's Factory. The
 * context must provide a PropertyDescriptor and an Instance that is a GaugeItem. Input that is not
 * a non-negative integer leaves the array unchanged.
 */
using System;
using System.Linq;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using CyraVex.Types;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge.Design
{
    public class GaugeZoneArrayConverter : SimpleBaseConverter.Array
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
                return ((GaugeZone[])value).Length.ToString();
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
                // Resizes only for a non-negative integer; "x", "-2" or null return the current
                // value from the last line.
                if (int.TryParse(value.ToString(), out iVal) && iVal >= 0)
                {
                    GaugeZone[] arr = new GaugeZone[iVal];
                    GaugeZone[] cur = (GaugeZone[])context.PropertyDescriptor.GetValue(context.Instance);
                    if (cur != null)
                        Array.Copy(cur, arr, System.Math.Min(cur.Length, arr.Length));
                    for (int i = 0; i < arr.Length; i++)
                    {
                        // Each slot still empty after the copy gets a new "GaugeZone" from the
                        // factory, so copied zones keep their settings.
                        if (arr[i] == null)
                            arr[i] = (GaugeZone)((GaugeItem)context.Instance).Factory.GetSubItem("GaugeZone", (GaugeItem)context.Instance);
                    }
                    return arr;
                }
            }

            return context.PropertyDescriptor.GetValue(context.Instance);
        }

        #endregion
    }
}

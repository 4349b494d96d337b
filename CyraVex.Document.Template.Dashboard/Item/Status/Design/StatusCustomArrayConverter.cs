/*
 * Edits an array of StatusCustom objects through a single text field holding its element count.
 * ConvertTo shows the count, so three elements appear as "3". ConvertFrom resizes the array to the
 * typed count, keeps existing elements up to that length, and fills new slots with sub-items from
 * the owning StatusItem's Factory. Input that is not a whole number of zero or more returns the
 * current value unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Design;

namespace CyraVex.Document.Template.Dashboard.Item.Status.Design
{
    public class StatusCustomArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                return ((StatusCustom[])value).Length.ToString();
            }
            else
            {
                return 0.ToString();
            }
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                // Example: with two current elements, typing "4" copies both and creates slots 2
                // and 3, while typing "1" keeps only the first.
                int n; if (int.TryParse(value.ToString(), out n) && n >= 0)
                {
                    StatusCustom[] array = new StatusCustom[n];
                    // This step depends on the context supplying a PropertyDescriptor and an
                    // Instance that is a StatusItem, because the cast on the next lines needs it.
                    StatusCustom[] curArray = (StatusCustom[])context.PropertyDescriptor.GetValue(context.Instance);
                    if (curArray != null) System.Array.Copy(curArray, array, Math.Min(curArray.Length, array.Length));
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array[i] == null)
                        {
                            array[i] = (StatusCustom)((StatusItem)context.Instance).Factory.GetSubItem("StatusCustom", (StatusItem)context.Instance);
                        }
                    }
                    return array;
                }
            }
            // When parsing fails, the current array is returned, so the edit is ignored.
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
    }
}

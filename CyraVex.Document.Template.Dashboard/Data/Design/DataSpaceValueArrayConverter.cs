/*
 * Shows an array of DataSpaceValue as its length and rebuilds the array when a new length is
 * typed. ConvertFrom reads the current array from the property itself, so it needs a context with
 * a property descriptor.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
    /// <summary>
    /// Shows a list of data space values (text arguments) as its count; typing a count resizes
    /// it, keeping the first values and adding unbound ones.
    /// </summary>
    public class DataSpaceValueArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Returns the count text whatever destinationType is; null shows as 0.
            return value != null ? ((DataSpaceValue[])value).Length.ToString() : 0.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            int n;
            if (value != null && int.TryParse(value.ToString(), out n) && n >= 0)
            {
                DataSpaceValue[] array = new DataSpaceValue[n];
                DataSpaceValue[] old = (DataSpaceValue[])context.PropertyDescriptor.GetValue(context.Instance);
                // The first min(old, n) entries stay the same objects: with 3 old values and n =
                // 5, entries 0 to 2 are kept and 3 and 4 are new.
                if (old != null) Array.Copy(old, array, Math.Min(old.Length, n));
                for (int i = 0; i < n; i++)
                {
                    if (array[i] == null) array[i] = new DataSpaceValue();
                }
                return array;
            }
            // Text that is not a whole number, or is negative, leaves the property as it was.
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
    }
}

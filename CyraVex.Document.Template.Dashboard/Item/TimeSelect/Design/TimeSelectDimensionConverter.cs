/*
 * Turns a DataSpaceDimension array into display text by joining the Text of each dimension with ",
 * ". A null value gives an empty string.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace CyraVex.Document.Template.Dashboard.Item.TimeSelect.Design
{
    public class TimeSelectDimensionConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                // The cast expects the value to be a DataSpaceDimension array. Example: dimensions
                // with Text "Year" and "Month" give "Year, Month".
                Data.Def.DataSpaceDimension[] dimensions = (Data.Def.DataSpaceDimension[])value;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dimensions.Length; i++)
                {
                    if (i != 0) sb.Append(", ");
                    sb.Append(dimensions[i].Text);
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}

/*
 * Accepts no conversion from any source type, and its ConvertTo returns null whatever value,
 * culture or destination type it is given.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
    internal class DashboardChartDataConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType.GetType() == typeof(string);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return null;
        }
    }
}

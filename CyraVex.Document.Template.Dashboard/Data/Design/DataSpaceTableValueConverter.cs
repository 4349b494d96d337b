/*
 * Gives a DataSpaceTableValue a one-line string for design-time display. It shows the measure's
 * text when a measure and at least one column are present, and a localized label when that text is
 * empty; otherwise it returns null.
 */
using System;
using System.ComponentModel;

using CyraVex.Resources;

using CyraVex.Document.Template.Dashboard.Data;

namespace CyraVex.Document.Template.Dashboard.Data.Design
{
    public class DataSpaceTableValueConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // No expandable sub-properties are offered, so the value appears only as this text.
            return false;
        }

        //============================================================        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        //============================================================        
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                DataSpaceTableValue dataSpaceTableValue = (DataSpaceTableValue)value;
                // Needs both a measure and one or more columns; a measure with zero columns falls
                // through to null.
                if (dataSpaceTableValue.Measure != null && dataSpaceTableValue.Columns.Count > 0)
                    if (!string.IsNullOrEmpty(dataSpaceTableValue.Measure.Text))
                        return dataSpaceTableValue.Measure.Text;
                    else
                        return Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Design.DataSpaceTableValueConverter.Defined");
            }
            // Also reached when the value itself is null.
            return null;
        }
    }
}

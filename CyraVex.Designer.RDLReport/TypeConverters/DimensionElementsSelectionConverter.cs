/*
 * Gives a one-word, display-only summary of a data selection in the property grid. It does not
 * expand into sub-properties and accepts no conversion from other types. The summary is one of two
 * localized resource texts, chosen by whether the selection holds any dimensions.
 */
using System;
using System.ComponentModel;
using CyraVex.Resources;
using System.Reflection;
using CyraVex.Types.Data;
using CyraVex.Types.Attribute;
using CyraVex.Types;
using System.Globalization;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
    internal class DimensionElementsSelectionConverter : SimpleTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A non-null value is cast directly, so it must be a DataSelection; any other type
            // fails the cast with an exception.
            if (value != null)
            {
                DataSelection ds = ((DataSelection) value);
                if (ds.Object != null && ds.Object.Dimensions.Count > 0)
                {
                    return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Selection.Selected");
                }
                else if (ds.Time != null && ds.Time.Dimensions.Count > 0)
                {
                    return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Selection.Selected");
                }
            }
            // Null, or a selection where neither Object nor Time has at least one dimension, falls
            // through to this text. For example, Object holding 0 dimensions and Time being null
            // gives the default text.
            return Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Selection.Default");
        }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}

/*
 * Shows a data-space value as its name in the property grid. Editing and expansion are both turned
 * off, so the value is display-only. It refuses conversion from every source type and reports that
 * it can convert to any destination type.
 */
using System;
using System.ComponentModel;
using CyraVex.Resources;
using CyraVex.Types.Data;
using CyraVex.Types.Attribute;
using CyraVex.Types;
using System.Globalization;
using CyraVex.Types.Objects;

namespace CyraVex.Designer.RDLReport.TypeConverters
{
    internal class CyraVexDataSpaceConverter : SimpleTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }
        /// <summary>
        /// Any value that is not a CyraVexDataSpace, null included, shows as an empty string. This
        /// is also the result for every destination type, since CanConvertTo always answers true.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            CyraVexDataSpace ids = value as CyraVexDataSpace; 
            if (ids != null)
                return ids.Name;
            return String.Empty;

        }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace CyraVex.Document.Template.Cube.TypeEditors
{
    /// <summary>
    /// System.ComponentModel.TypeConverter Derived class
    /// Used to format the display type of a hidden measurespaces list
    /// </summary>
    internal class HiddenMeasureSpacesConverter : CyraVex.Types.Attribute.SimpleTypeConverter
    {
        /// <summary>
        /// Only enables conversion from supported types
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Returning false stops the grid from parsing edited text back into a list.
            return false;
        }

        /// <summary>
        /// Only enables conversion to supported types
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Claims every target type, but ConvertTo always returns a string whatever type is
            // asked for.
            return true;
        }

        /// <summary>
        /// Converts from the List<> to a semicolon seperated string value,
        /// this will be shown in the property grid cell
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Anything other than List<string>, including null, shows as an empty string.
            List<string> list = value as List<string>;
            if (list != null)
            {
                string s = "";
                foreach (string i in list)
                {
                    // Builds, for example, "A;B;" from A and B, then drops the trailing separator
                    // to give "A;B".
                    s += i + ";";
                }
                // Trim also removes separators that belong to entries at either end, so an empty
                // or ';'-ended name at the edges disappears from the display.
                s = s.Trim( new char[] { ';' } );
                return s;
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Informs the class that we might not use extra properties
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}

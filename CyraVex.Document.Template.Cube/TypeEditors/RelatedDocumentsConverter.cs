using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using CyraVex.Resources;

namespace CyraVex.Document.Template.Cube.TypeEditors
{
    /// <summary>
    /// System.ComponentModel.TypeConverter derived calss
    /// Used to format the display of a list of strings
    /// </summary>
    internal class RelatedDocumentsConverter : CyraVex.Types.Attribute.SimpleTypeConverter
    {
        /// <summary>
        /// Denies the ability to convert from specified type
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Text can't be converted back into a list, so the cell can't be edited by typing.
            return false;
        }

        /// <summary>
        /// Converts to supported type
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        /// <summary>
        /// Converts the List<> to a string reference
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            List<string> list = value as List<string>;
            // An empty or null list shows as blank; any entries show as one localised word,
            // whatever the count.
            if (list != null && list.Count>0)
            {
                // The label comes from this assembly's resources under the key Selection.Selected,
                // so it follows the UI language.
                return Text.GetLocal(Assembly.GetExecutingAssembly(), "Selection.Selected");
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Informs the class we dont use the extra properties functionality
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}

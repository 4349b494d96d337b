/*
 * Lets a string property offer a fixed list of stored values whose display text comes from
 * resource keys. The attribute holds two arrays paired by index. The converter reads the attribute
 * from the property descriptor to list the values, to turn a stored value into localized text and
 * to turn that text back into the stored value. Keys are resolved with
 * SimpleTypeConverter.GetAssemblyString against the component type's assembly.
 */
namespace CyraVex.Types.Attribute.Specialized
{
    #region Header

    using System;
    using System.ComponentModel;

    #endregion Header

    [CLSCompliant(false)]
    [AttributeUsage(AttributeTargets.Property)]
    public class SimpleComboLocalizeAttribute : System.Attribute
    {
        /// <summary>
        /// Values[i] pairs with Keys[i], so Keys must be at least as long as Values.
        /// </summary>
        private String[] values;
        private String[] keys;

        public String[] Values
        {
            get { return values; }
            set { values = value; }
        }

        public String[] Keys
        {
            get { return keys; }
            set { keys = value; }
        }

        /// <summary>ctor</summary>
        public SimpleComboLocalizeAttribute(String[] values, String[] keys)
        {
            this.values = values;
            this.keys = keys;
        }
    }

    public class SimpleComboLocalizeConverter : StringConverter
    {
        public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // Requires a context with a PropertyDescriptor; the list holds the raw stored
                // Values, not their localized text.
                SimpleComboLocalizeAttribute attribute = (SimpleComboLocalizeAttribute)context.PropertyDescriptor.Attributes[typeof(SimpleComboLocalizeAttribute)];
                if (attribute != null)
                {
                    return new TypeConverter.StandardValuesCollection(attribute.Values);
                }
            }
            return base.GetStandardValues(context);
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(String);
        }

        public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType)
        {
            if (context != null)
            {
                SimpleComboLocalizeAttribute attribute = (SimpleComboLocalizeAttribute)context.PropertyDescriptor.Attributes[typeof(SimpleComboLocalizeAttribute)];
                if (attribute != null)
                {
                    // The first matching value wins; for example, Values {"a","b"} with Keys
                    // {"K.A","K.B"} and value "b" gives i = 1 and the text resolved for "K.B".
                    for (Int32 i = 0; i < attribute.Values.Length; ++i)
                    {
                        if (attribute.Values[i] == (String)value)
                        {
                            return SimpleTypeConverter.GetAssemblyString(context.PropertyDescriptor, attribute.Keys[i]);
                        }
                    }
                }
            }
            // Values not in the list, and properties without the attribute, fall back to
            // StringConverter.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value)
        {
            if (context != null)
            {
                SimpleComboLocalizeAttribute attribute = (SimpleComboLocalizeAttribute)context.PropertyDescriptor.Attributes[typeof(SimpleComboLocalizeAttribute)];
                if (attribute != null)
                {
                    // Reverse lookup: each key is resolved again and compared with the incoming
                    // text, and the first equal key returns the stored value at the same index.
                    for (Int32 i = 0; i < attribute.Keys.Length; ++i)
                    {
                        if (SimpleTypeConverter.GetAssemblyString(context.PropertyDescriptor, attribute.Keys[i]) == (String)value)
                        {
                            return attribute.Values[i];
                        }
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}

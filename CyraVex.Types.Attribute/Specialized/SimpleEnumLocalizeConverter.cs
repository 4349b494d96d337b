/*
 * Converts enum values to and from display text taken from the SimpleEnumLocalizeAttribute on each
 * member, resolved against the assembly of the enum type passed to the constructor. A single
 * member maps to its own text, and a combination joins the texts of the members that share bits
 * with it. Parsing accepts either the localized text or the plain member name.
 */
namespace CyraVex.Types.Attribute.Specialized
{
    #region Header

    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Reflection;
    using System.ComponentModel.Design.Serialization;
	using System.Globalization;

    #endregion Header

    public class SimpleEnumLocalizeConverter : EnumConverter
    {
        /// <summary>
        /// Enum type used both for resource lookup and for the field scan in ConvertFrom.
        /// </summary>
        private Type type;

        public SimpleEnumLocalizeConverter(Type type)
            : base(type)
        {
            this.type = type;
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(String);
        }

        /// <summary>Solves internal .NET bug for multiselect index.</summary>
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if (value != null) 
            {
                // ToString gives a member name only for a single defined value; combinations or
                // undefined numbers give text with no matching field, which leads to the bitwise
                // branch.
                FieldInfo info = value.GetType().GetField(value.ToString());
                if (info != null)
                {
                    SimpleEnumLocalizeAttribute[] attributeArray = (SimpleEnumLocalizeAttribute[])info.GetCustomAttributes(typeof(SimpleEnumLocalizeAttribute), false);
                    if (attributeArray.Length > 0)
                    {
                        return SimpleTypeConverter.GetAssemblyEnumString(type, attributeArray[0].Key);
                    }
                }
                else
                {
                    // Example: with A = 1, B = 2, C = 4 and value 3, A and B share bits and their
                    // texts are joined with ", "; members equal to 0 never match.
                    Int64 flags = (Int64)Convert.ChangeType(value, typeof(Int64));
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    String[] names = Enum.GetNames(value.GetType());
                    for (Int32 i = 0; i < names.Length; ++i)
                    {
                        info = value.GetType().GetField(names[i]);
                        if ((((Int64)Convert.ChangeType(info.GetValue(names[i]), typeof(Int64))) & flags) > 0)
                        {
                            if (builder.Length > 0)
                            {
                                builder.Append(", ");
                            }
                            SimpleEnumLocalizeAttribute[] attributeArray = (SimpleEnumLocalizeAttribute[])info.GetCustomAttributes(typeof(SimpleEnumLocalizeAttribute), false);
                            if (attributeArray.Length > 0)
                            {
                                builder.Append(SimpleTypeConverter.GetAssemblyEnumString(type, attributeArray[0].Key));
                            }
                        }
                    }
                    if (builder.Length > 0)
                    {
                        return builder.ToString();
                    }
                }
                // Used when the member has no key or when no text was gathered.
                return value.ToString();
            }
            return null;
        }

        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // Scans public fields in order; for each field the localized text is tried before its
            // name, and the first match returns that member's value.
            FieldInfo[] infos = type.GetFields();
            for (Int32 i = 0; i < infos.Length; ++i)
            {
                SimpleEnumLocalizeAttribute[] attributeArray = (SimpleEnumLocalizeAttribute[])infos[i].GetCustomAttributes(typeof(SimpleEnumLocalizeAttribute), false);
                if (attributeArray.Length > 0 && SimpleTypeConverter.GetAssemblyEnumString(type, attributeArray[0].Key) == (String)value)
                {
                    return infos[i].GetValue(infos[i].Name);
                }
                else if (infos[i].Name == (String)value)
                {
                    return infos[i].GetValue(infos[i].Name);
                }
            }
            // Unmatched input comes back as the same string, not as an enum value.
            return value.ToString();
        }
    }
}

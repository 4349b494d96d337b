/*
 * Summarizes an Int64 bit mask as one of three localized words, meaning all, none or selected,
 * looking only at the low bits set by SimpleLongFlagAttribute.
 */
namespace CyraVex.Types.Attribute.Specialized
{
    #region Header

    using System;
    using System.ComponentModel;
	using System.Reflection;

    #endregion Header

    public class SimpleLongFlagConverter : TypeConverter
    {
        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(String));
        }

        public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType)
        {
            if (value != null)
            {
                // Without the attribute, or with Length 64, the mask is Int64.MaxValue, which
                // covers the low 63 bits.
                Int64 count = Int64.MaxValue;
                SimpleLongFlagAttribute attribute = (SimpleLongFlagAttribute)context.PropertyDescriptor.Attributes[typeof(SimpleLongFlagAttribute)];
                if (attribute != null && attribute.Length != 64)
                {
                    // Length 3 gives mask 7: flags 7 give All, 0 gives None and 5 gives Selected.
                    count = (1L << attribute.Length) - 1;
                }
                // Requires value to be a boxed Int64 and a context that carries a
                // PropertyDescriptor.
                Int64 flags = (Int64)value;
                if ((flags & count) == count)
                {
                    return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleLongFlagConverter.All");
                }
                else if ((flags & count) == 0)
                {
                    return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleLongFlagConverter.None");
                }
                else
                {
                    return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleLongFlagConverter.Selected");
                }
            }
            return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SimpleLongFlagConverter.None");
        }
    }
}

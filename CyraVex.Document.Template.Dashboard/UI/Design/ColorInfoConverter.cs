/*
 * Converts ColorInfo values to and from the text shown in the property grid. Each single colour is
 * handled by the Color type's own converter from TypeDescriptor. ConvertTo writes one colour for
 * Solid and two comma-joined colours for Gradient. ConvertFrom reverses this: it first tries the
 * whole text as one colour through IsColorText and splits it only when that fails. Parsed results
 * are new ColorInfo objects, so any field not set here keeps the constructor default.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Text;

using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Dashboard.UI.Design
{
    /// <summary>
    /// Text form of a ColorInfo: "colour" means Solid, and "colour, colour" means Gradient.
    /// </summary>
    public class ColorInfoConverter : SimpleTypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                TypeConverter c = TypeDescriptor.GetConverter(typeof(Color));
                if (c != null)
                {
                    // The cast throws for a value that is not a ColorInfo, and a Type other than
                    // Solid or Gradient falls through to return null.
                    ColorInfo info = (ColorInfo)value;

                    if (info.Type == Enums.System.ColorType.Solid)
                    {
                        return c.ConvertTo(context, culture, info.Color, typeof(string));
                    }
                    else
                    {
                        if (info.Type == Enums.System.ColorType.Gradient)
                        {
                            // For example, Red and Blue give "Red, Blue", which ConvertFrom splits
                            // back into the same two colours.
                            return new StringBuilder().
                                Append(c.ConvertTo(context, culture, info.Color, typeof(string))).
                                Append(", ").
                                Append(c.ConvertTo(context, culture, info.GradientColor, typeof(string))).ToString();
                        }
                    }
                }
            }
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null && value != null)
            {
                string str = value.ToString();
                // Text that reads as one whole colour is solid. Otherwise splits at the first
                // comma only, so colour text that contains commas does not parse as two colours.
                int i = str.IndexOf(",");

                // Where the list separator is a comma, "255, 0, 0" parses whole as one colour and
                // stays solid, while "Red, Blue" fails as one colour and becomes a Red to Blue
                // gradient.
                if (i != -1 && !IsColorText(context, culture, str))
                {
                    TypeConverter col = TypeDescriptor.GetConverter(typeof(Color));
                    if (col != null)
                    {

                        ColorInfo info = new ColorInfo();
                        info.Type = Enums.System.ColorType.Gradient;
                        // Each half must be valid colour text on its own; if a half fails, the
                        // Color converter's exception propagates to the caller.
                        info.Color = (Color)col.ConvertFrom(context, culture, str.Substring(0, i).Trim());
                        info.GradientColor = (Color)col.ConvertFrom(context, culture, str.Substring(i + 1).Trim());

                        return info;
                    }
                }
                else
                {
                    TypeConverter col = TypeDescriptor.GetConverter(typeof(Color));
                    if (col != null)
                    {
                        // GradientColor keeps the constructor's white, so switching this value to
                        // Gradient later starts from white.
                        ColorInfo info = new ColorInfo();
                        info.Type = Enums.System.ColorType.Solid;
                        info.Color = (Color)col.ConvertFrom(context, culture, value);
                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Any exception counts as not a colour. A successful result is discarded, so on the solid
        /// path the text is converted a second time.
        /// </summary>
        private static bool IsColorText(ITypeDescriptorContext context, CultureInfo culture, string str)
        {
            try
            {
                TypeDescriptor.GetConverter(typeof(Color)).ConvertFrom(context, culture, str);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Converts a ShapeColorInfo to and from text for the property grid, using the standard Color
 * converter for each color. A solid value is one color, and a gradient is two colors joined by ",
 * ". Only Type, Color and GradientColor are carried, so Transparency and GradientType are neither
 * written nor read here.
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
    public class ShapeColorInfoConverter : SimpleTypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// A solid value becomes the color's text alone; a gradient of Red and Blue becomes "Red,
        /// Blue".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                TypeConverter c = TypeDescriptor.GetConverter(typeof(Color));
                if (c != null)
                {
                    ShapeColorInfo info = (ShapeColorInfo)value;

                    if (info.Type == Enums.System.ColorType.Solid)
                    {
                        return c.ConvertTo(context, culture, info.Color, typeof(string));
                    }
                    else
                    {
                        if (info.Type == Enums.System.ColorType.Gradient)
                        {
                            return new StringBuilder().
                                Append(c.ConvertTo(context, culture, info.Color, typeof(string))).
                                Append(", ").
                                Append(c.ConvertTo(context, culture, info.GradientColor, typeof(string))).ToString();
                        }
                    }
                }
            }
            // Null input, or a Type that is neither Solid nor Gradient, yields null.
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
                // A single comma marks a gradient. Colour text with more than one comma, such as an
                // RGB triple, is read as one colour.
                int i = str.IndexOf(",");

                if (i != -1 && str.IndexOf(",", i + 1) == -1)
                {
                    TypeConverter col = TypeDescriptor.GetConverter(typeof(Color));
                    if (col != null)
                    {

                        // The new object starts from the ShapeColorInfo defaults, so transparency
                        // 0 and a horizontal gradient replace whatever the edited value had.
                        ShapeColorInfo info = new ShapeColorInfo();
                        info.Type = Enums.System.ColorType.Gradient;
                        // For "Red, Blue" the comma sits at index 3, giving "Red" and "Blue" after
                        // trimming.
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
                        ShapeColorInfo info = new ShapeColorInfo();
                        info.Type = Enums.System.ColorType.Solid;
                        // Without exactly one comma the whole text goes to the Color converter
                        // unchanged, whether it is a name such as "Red" or an RGB triple.
                        info.Color = (Color)col.ConvertFrom(context, culture, value);
                        return info;
                    }
                }
            }
            return null;
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace CyraVex.Document.Template.Dashboard.Design
{
    /// <summary>
    /// A whole number that may not go below zero (sizes, widths, counts).
    /// </summary>
    public class Int32PlusConverter : Int32Converter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return Math.Max(0, (int)base.ConvertFrom(context, culture, value));
        }
    }

    /// <summary>
    /// A length in pixels, shown with its unit ("25 px"); the unit may be left out when typing.
    /// </summary>
    public class LengthConverter : Int32PlusConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is int)
            {
                return ((int)value).ToString(culture) + " px";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            return base.ConvertFrom(context, culture, s != null ? s.Replace("px", string.Empty).Trim() : value);
        }
    }

    /// <summary>
    /// A number that may not go below zero.
    /// </summary>
    public class DoublePlusConverter : DoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return Math.Max(0d, (double)base.ConvertFrom(context, culture, value));
        }
    }

    /// <summary>
    /// A number where NaN stands for "not set": NaN shows as an empty text and an empty text
    /// gives NaN.
    /// </summary>
    public class DoubleNanConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double && double.IsNaN((double)value))
            {
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string && ((string)value).Trim().Length == 0)
            {
                return double.NaN;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// A fraction (1 = 100 %) shown and typed as a percentage; the % sign may be left out.
    /// </summary>
    public class PercentConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                return ((double)value * 100d).ToString(culture) + " %";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                return (double)base.ConvertFrom(context, culture, s.Replace("%", string.Empty).Trim()) / 100d;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// A percentage that may not go below zero.
    /// </summary>
    public class PercentPlusConverter : PercentConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return Math.Max(0d, (double)base.ConvertFrom(context, culture, value));
        }
    }

    /// <summary>
    /// An angle in degrees, shown with the degree sign, which may be left out when typing.
    /// </summary>
    public class AngleConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                return ((double)value).ToString(culture) + "°";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            return base.ConvertFrom(context, culture, s != null ? s.Replace("°", string.Empty).Trim() : value);
        }
    }

    /// <summary>
    /// A part of an item shown in the grid as its expandable properties, with no text of its own
    /// to edit.
    /// </summary>
    public class ReadOnlyConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// No editor: the property (an array edited through its count) gets no "..." button.
    /// </summary>
    public class EmptyEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }
    }

    /// <summary>
    /// The colour editor of the framework (custom, web and system colours, Transparent among the
    /// web colours).
    /// </summary>
    public class ColorTransparencyEditor : ColorEditor
    {
    }
}

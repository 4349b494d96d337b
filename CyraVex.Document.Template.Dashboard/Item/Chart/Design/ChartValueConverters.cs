using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Resources;

namespace CyraVex.Document.Template.Dashboard.Item.Chart.Design
{
    /// <summary>
    /// A tick count where -1 means the chart picks it: shown as "Auto", and "Auto" or an empty
    /// text gives -1.
    /// </summary>
    public class ChartTickCountConverter : Int32Converter
    {
        private static string AUTO = Text.GetLocal(Assembly.GetExecutingAssembly(), "Item.Chart.Auto");

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is int && (int)value < 0)
            {
                return AUTO;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null && (s.Trim().Length == 0 || s == AUTO))
            {
                return -1;
            }
            return Math.Max(-1, (int)base.ConvertFrom(context, culture, value));
        }
    }

    /// <summary>
    /// An axis value where NaN means the chart takes it from the data (shown empty).
    /// </summary>
    public class ChartAxisValueConverter : DoubleNanConverter
    {
    }

    /// <summary>
    /// A colour list shown as its count; typing a count resizes it, new entries white.
    /// </summary>
    public class ColorArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return value != null ? ((Color[])value).Length.ToString() : 0.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            int count;
            if (value != null && int.TryParse(value.ToString(), out count) && count >= 0)
            {
                Color[] colors = new Color[count];
                Color[] old = (Color[])context.PropertyDescriptor.GetValue(context.Instance);
                int n = old != null ? Math.Min(old.Length, count) : 0;
                if (n > 0)
                {
                    System.Array.Copy(old, colors, n);
                }
                for (int i = n; i < count; i++)
                {
                    colors[i] = Color.White;
                }
                return colors;
            }
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
    }
}

namespace CyraVex.Document.Template.Dashboard.Item.Chart.Design
{
    /// <summary>
    /// The Y axis a series is drawn against, picked from 1 (the main axis) to 1 + the number of
    /// the chart's mixed Y axes.
    /// </summary>
    public class ChartSerieSerieConverter : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return context != null && !(context.Instance is object[]);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ChartItem item = ((ChartSerie)context.Instance).Item;
            int count = 1 + (item != null && item.MixedYAxes != null ? item.MixedYAxes.Length : 0);
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = i + 1;
            }
            return new StandardValuesCollection(values);
        }
    }

    /// <summary>
    /// A name with its colour, shown in the grid by its name and expandable to both.
    /// </summary>
    public class ChartNameColorConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ChartNameColor)
            {
                return ((ChartNameColor)value).Name ?? string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

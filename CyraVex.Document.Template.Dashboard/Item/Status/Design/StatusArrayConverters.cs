/*
 * StatusCaseArrayConverter turns a typed count into a new array of that length, copying the
 * current entries and asking the status item's factory for the rest. StatusPointArrayConverter
 * reuses that logic and overrides only the sub-item name and element type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CyraVex.Document.Template.Dashboard.Item.Status.Design
{
    /// <summary>
    /// Shows a status item's case list as its count; typing a count resizes it, keeping the
    /// first entries and filling new places from the item's factory.
    /// </summary>
    public class StatusCaseArrayConverter : CyraVex.Types.Attribute.SimpleBaseConverter.Array
    {
        /// <summary>
        /// The name passed to the factory for each new entry. Overriding it together with Create
        /// switches the element kind.
        /// </summary>
        protected virtual string SubItem { get { return "StatusCase"; } }

        protected virtual Array Create(int count) { return new StatusCase[count]; }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null array shows as 0.
            return value != null ? ((Array)value).Length.ToString() : 0.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            int n;
            // Text that isn't a whole number, or is negative, returns the current value, so the
            // property is left unchanged.
            if (value != null && int.TryParse(value.ToString(), out n) && n >= 0)
            {
                Array array = Create(n);
                Array curArray = (Array)context.PropertyDescriptor.GetValue(context.Instance);
                // Example: with a current length of 3, typing 5 copies entries 0 to 2 and fills 3
                // and 4 from the factory; typing 2 keeps only entries 0 and 1.
                if (curArray != null) Array.Copy(curArray, array, Math.Min(curArray.Length, array.Length));
                StatusItem item = (StatusItem)context.Instance;
                for (int i = 0; i < array.Length; i++)
                {
                    // This also fills any null entries copied over from the current array.
                    if (array.GetValue(i) == null)
                    {
                        array.SetValue(item.Factory.GetSubItem(SubItem, item), i);
                    }
                }
                return array;
            }
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
    }

    public class StatusPointArrayConverter : StatusCaseArrayConverter
    {
        protected override string SubItem { get { return "StatusPoint"; } }

        protected override Array Create(int count) { return new StatusPoint[count]; }
    }
}

/*
 * Property-grid converter for a dashboard sub-item's on/off state. The grid shows the sub-item as
 * one of two localized strings, chosen by reading its Enabled property through reflection, and
 * offers a drop-down of two candidate values. Picking a value does not edit the current sub-item.
 * Instead it builds a fresh one: the item is written to XML, a new sub-item with the same tag is
 * created through the owning item's factory, the XML is read back into it, and then Enabled is set
 * through reflection. When the grid edits several objects at once, so that Instance is an object
 * array, both the drop-down and string input are turned off.
 */
using System;
using System.Reflection;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Document.Template.Dashboard.Design.Item
{
    public class DashboardSubItemEnabledConverter : SimpleTypeConverter
    {
        /// <summary>
        /// Localized display strings. ConvertFrom compares its input to TRUE by exact string
        /// equality, so any other text, FALSE included, produces a disabled copy.
        /// </summary>
        private static string TRUE = Text.GetLocal(Assembly.GetExecutingAssembly(), "Item.Enabled.True");
        private static string FALSE = Text.GetLocal(Assembly.GetExecutingAssembly(), "Item.Enabled.False");

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // With several objects selected no list of values is offered.
            if (context != null && context.Instance is object[])
            {
                return false;
            }

            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null && context.PropertyDescriptor != null)
            {
                // Reads the sub-item the property currently holds; a value of any other type fails
                // this cast.
                DashboardSubItem tItem = (DashboardSubItem)context.PropertyDescriptor.GetValue(context.Instance);

                // Both entries are new copies, disabled first and enabled second. If the property
                // holds null, Copy returns null and the list holds two nulls.
                DashboardSubItem fItem = this.Copy(tItem, false);
                DashboardSubItem tmpItem = this.Copy(tItem, true);

                DashboardSubItem[] ss = new DashboardSubItem[] {fItem, tmpItem};

                return new StandardValuesCollection(ss);
            }

            // Without a property descriptor there is no list.
            return null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                // Shows TRUE when Enabled reads true. A type with no public Enabled property shows
                // FALSE, because GetFlag falls back to false.
                return this.GetFlag((DashboardSubItem)value) ? TRUE : FALSE;
            }

            // A null value gives the invariant text of bool, not the localized FALSE string.
            return false.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // With several objects selected typed string input is refused as well.
            if (context!=null && context.Instance is object[])
            {
                return false;
            }

            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
            {
                // Relies on context and its property descriptor being non-null, since this line
                // does not check them.
                DashboardSubItem item = (DashboardSubItem)context.PropertyDescriptor.GetValue(context.Instance);

                // For example, input equal to TRUE yields a copy with Enabled set to true.
                return this.Copy(item, value.ToString() == TRUE);
            }

            // Null input leaves the property as it is by returning its current value.
            return context.PropertyDescriptor.GetValue(context.Instance);
        }

        private DashboardSubItem Copy(DashboardSubItem item, bool enabled)
        {
            if (item != null)
            {
                // The copy is made before the flag is set, so the original sub-item keeps its
                // state.
                DashboardSubItem copy = this.XmlCopy(item);
                this.SetEnabled(copy, enabled);

                return copy; 
            }
            
            return null;
        }

        private DashboardSubItem XmlCopy(DashboardSubItem item)
        {
            if (item != null)
            {
                MemoryStream ms = new MemoryStream();

                XmlTextWriter wr = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                ((IXmlSerializable)item).WriteXml(wr);
                wr.Close();

                // The tag defaults to the runtime type name, but a public field named Tag
                // overrides it; that field must hold a string for the cast to work.
                string tag = item.GetType().Name;
                FieldInfo field = item.GetType().GetField("Tag");
                if (field != null)
                {
                    tag = (string)field.GetValue(item);
                }

                // The factory builds a blank sub-item of that tag under the same parent item, so
                // item.Item must not be null.
                DashboardSubItem ret = item.Item.Factory.GetSubItem(tag, item.Item);

                // ToArray still returns the written bytes after the writer has closed the stream.
                // The new stream starts at position zero, so the reader sees the whole document.
                XmlTextReader reader = new XmlTextReader(new MemoryStream(ms.ToArray()));
                ret.ReadXml(reader);
                reader.Close();

                return ret;
            }

            return null;
        }

        private void SetEnabled(DashboardSubItem item, bool enabled)
        {
            if(item != null)
            {
                // A type without a public Enabled property is silently left unchanged.
                PropertyInfo info = item.GetType().GetProperty("Enabled");
                if (info != null)
                {
                    info.SetValue(item, enabled, null);
                }
            }
        }

        private bool GetFlag(DashboardSubItem item)
        {
            if (item != null)
            {
                PropertyInfo info = item.GetType().GetProperty("Enabled");
                if (info != null)
                {
                    // The cast requires Enabled to be a bool.
                    return (bool)info.GetValue(item, null);
                }
            }

            return false;
        }
    }
}

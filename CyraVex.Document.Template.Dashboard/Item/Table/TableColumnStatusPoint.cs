/*
 * Describes one status marker for a table column: a shape, a color, a repeat count and a value
 * that is resolved against the parent table's data. Shape, Color and Count count as style and are
 * serialized in both modes, while Value is written and read only when styleOnly is false. ToString
 * resolves Value against the table's current data to produce its text.
 */
using System.Drawing;
using System.Xml;

using CyraVex.Types.Util;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Data;

namespace CyraVex.Document.Template.Dashboard.Item.Table
{
    public class TableColumnStatusPoint : Base.DashboardSubItem
    {
        Enums.Item.StatusShape shape;
        Color color;
        int count;
        DataSpaceValueEx value;

        public const string Tag = "TableColumnStatusPoint";

        [SimpleLocalize("Item.Table.TableColumnStatusPoint.Shape", "Item.Table.TableColumnStatusPoint.Shape.Description"),
        SimpleOrder(1)]
        public Enums.Item.StatusShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        [SimpleLocalize("Item.Table.TableColumnStatusPoint.Color", "Item.Table.TableColumnStatusPoint.Color.Description"),
        SimpleOrder(2)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        [SimpleLocalize("Item.Table.TableColumnStatusPoint.Count", "Item.Table.TableColumnStatusPoint.Count.Description"),
        SimpleOrder(3), System.ComponentModel.TypeConverter(typeof(CyraVex.Document.Template.Dashboard.Design.Int32PlusConverter))]
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        [SimpleLocalize("Item.Table.TableColumnStatusPoint.Value", "Item.Table.TableColumnStatusPoint.Value.Description"),
        SimpleOrder(4)]
        public DataSpaceValueEx Value
        {
            get { return value; }
            set { this.value = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public new TableItem Item { get { return (TableItem)base.Item; } }

        public TableColumnStatusPoint(TableItem item)
            : base(item)
        {
            // Defaults are one circle with a value of 1. ReadXml uses the same shape, color and
            // count as fallbacks for missing attributes.
            Shape = Enums.Item.StatusShape.Circle;
            Color = Color.FromArgb(0, 150, 136);
            Count = 1;
            Value = new DataSpaceValueEx(1d);
        }

        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            // These three attributes are read before the styleOnly check, matching WriteXml, which
            // writes them in both modes.
            Shape = (Enums.Item.StatusShape)XmlUtil.ToInt32(reader.GetAttribute("Shape"), (int)Enums.Item.StatusShape.Circle);
            Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(0, 150, 136));
            Count = XmlUtil.ToInt32(reader.GetAttribute("Count"), 1);

            if (!styleOnly)
            {
                // An empty Value element leaves Value as it was, for example the constructor's 1,
                // instead of setting it to null.
                XmlUtil.ReadTo(reader, "Value");
                if (!reader.IsEmptyElement)
                {
                    Value = new DataSpaceValueEx(reader);
                }
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {

            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Shape", XmlUtil.ToString((int)Shape));
            writer.WriteAttributeString("Color", XmlUtil.ToString(Color));
            writer.WriteAttributeString("Count", XmlUtil.ToString(Count));
            if (!styleOnly)
            {
                writer.WriteStartElement("Value");
                // A null Value is saved as an empty element, which ReadXml treats as no stored
                // value.
                if (Value != null) Value.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Resolves Value only when the parent table has data, and shows NaN as an empty
            // string. Example: a value that resolves to NaN gives "", and 3 gives "3".
            if (Item.Context != null && Item.Context.Data != null)
            {
                double value = Value.GetValue(Item.Context.Data);
                return string.Format("{0}", double.IsNaN(value) ? string.Empty : value.ToString());
            }
            return string.Empty;
        }
    }
}

/*
 * Keeps a single color for a table sub-item and serializes it as one Color attribute. The
 * styleOnly flag has no effect: the color is read and written the same way in both modes, and the
 * constructor and ReadXml share the same default color.
 */
using System.Drawing;
using System.Xml;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Table
{
    public class TableProgressSegment : Base.DashboardSubItem
    {
        Color color;

        public const string Tag = "TableProgressSegment";

        [SimpleLocalize("Item.Table.TableProgressSegment.Color", "Item.Table.TableProgressSegment.Color.Description"),
        SimpleOrder(1)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public new TableItem Item { get { return (TableItem)base.Item; } }

        public TableProgressSegment(TableItem item)
            : base(item)
        {
            Color = Color.FromArgb(0, 150, 136);
        }

        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);
            // A missing Color attribute falls back to the constructor's default. styleOnly is
            // ignored.
            Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(0, 150, 136));
        }

        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            // Written in both modes, matching ReadXml.
            writer.WriteAttributeString("Color", XmlUtil.ToString(Color));
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Returns an empty string whatever the color is.
            return string.Empty;
        }
    }
}

/*
 * Describes one point of a StatusItem with a shape, a colour and a data value, and saves it as a
 * StatusPoint element. ReadXml and WriteXml follow the same layout: the Shape and Color
 * attributes, then a Value child element. In style-only mode both skip the Value element, so the
 * existing Value is kept. ToString evaluates Value against the owning item's context data for
 * display.
 */
using System;
using System.Xml;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Enums.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using System.Drawing;
using System.ComponentModel;

namespace CyraVex.Document.Template.Dashboard.Item.Status
{
    public class StatusPoint : DashboardSubItem
    {
        public const string Tag = "StatusPoint";
        private StatusShape shape;
        [SimpleLocalize("Item.Status.StatusPoint.Shape", "Item.Status.StatusPoint.Shape.Description")]
        [SimpleOrder(1)]
        public StatusShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }
        private Color color;
        [SimpleLocalize("Item.Status.StatusPoint.Color", "Item.Status.StatusPoint.Color.Description")]
        [SimpleOrder(2)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        private DataSpaceValueEx value;
        [SimpleLocalize("Item.Status.StatusPoint.Value", "Item.Status.StatusPoint.Value.Description")]
        [SimpleOrder(3)]
        public DataSpaceValueEx Value
        {
            get { return value; }
            set { this.value = value; }
        }
        [Browsable(false)]
        public new StatusItem Item
        {
            get { return (StatusItem)base.Item; }
        }
        public StatusPoint(StatusItem item)
            : base(item)
        {
            this.Shape = StatusShape.Circle;
            // This default colour is repeated as the fallback in ReadXml, so the two literals must
            // change together.
            this.Color = Color.FromArgb(255, 112, 67);
            this.Value = new DataSpaceValueEx(1);
        }
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);
            // A missing Shape attribute becomes the StatusShape member with value 0.
            this.Shape = (StatusShape)XmlUtil.ToInt32(reader.GetAttribute("Shape"), 0);
            this.Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(255, 112, 67));
            if (!styleOnly)
            {
                XmlUtil.ReadTo(reader, "Value");
                // An empty Value element, which is how WriteXml stores a null Value, keeps the
                // existing Value instead of clearing it.
                if (!reader.IsEmptyElement)
                {
                    this.Value = new DataSpaceValueEx(reader);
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
            writer.WriteAttributeString("Shape", XmlUtil.ToString((int)this.Shape));
            writer.WriteAttributeString("Color", XmlUtil.ToString(this.Color));
            if (!styleOnly)
            {
                writer.WriteStartElement("Value");
                if (this.Value != null)
                {
                    this.Value.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        public override string ToString()
        {
            // Without a context or its data there is nothing to evaluate, so an empty string is
            // shown.
            if (Item.Context != null && Item.Context.Data != null)
            {
                double value = this.Value.GetValue(Item.Context.Data);
                // NaN, which means the value could not be computed, is shown as blank. Other
                // numbers use double.ToString with the current culture.
                return String.Format("{0}", double.IsNaN(value) ? string.Empty : value.ToString());
            }
            return string.Empty;
        }
    }
}

/*
 * Holds one range case of a StatusItem: a shape, a colour and Minimum and Maximum bounds. The
 * constructor sets the defaults, and those defaults stay in place for any element that ReadXml
 * skips or finds empty. WriteXml and ReadXml go through the same nested elements in the same
 * order. With styleOnly set, only the Shape and Color attributes are written or read, and the
 * bounds are left as they are. ToString works out both bounds from the owning item's context data
 * to build a label.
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
    /// <summary>
    /// A range status marker: a shape and colour for values from Minimum to Maximum, saved as a
    /// "StatusCase" element.
    /// </summary>
    public class StatusCase : DashboardSubItem
    {
        /// <summary>
        /// WriteXml uses this name for the element and ReadXml searches for it, so changing it
        /// means files saved earlier can no longer be read.
        /// </summary>
        public const string Tag = "StatusCase";
        private StatusShape shape;
        [SimpleLocalize("Item.Status.StatusCase.Shape", "Item.Status.StatusCase.Shape.Description")]
        [SimpleOrder(1)]
        public StatusShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }
        private Color color;
        [SimpleLocalize("Item.Status.StatusCase.Color", "Item.Status.StatusCase.Color.Description")]
        [SimpleOrder(2)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        private DataSpaceValueEx minimum;
        [SimpleLocalize("Item.Status.StatusCase.Minimum", "Item.Status.StatusCase.Minimum.Description")]
        [SimpleOrder(3)]
        public DataSpaceValueEx Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }
        private DataSpaceValueEx maximum;
        [SimpleLocalize("Item.Status.StatusCase.Maximum", "Item.Status.StatusCase.Maximum.Description")]
        [SimpleOrder(4)]
        public DataSpaceValueEx Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }
        [Browsable(false)]
        public new StatusItem Item
        {
            // The cast holds because the constructor takes only a StatusItem as the owner.
            get { return (StatusItem)base.Item; }
        }
        public StatusCase(StatusItem item)
            : base(item)
        {
            this.Shape = StatusShape.Circle;
            // This colour is also the fallback in ReadXml when the Color attribute is missing, so
            // change both places together.
            this.Color = Color.FromArgb(255, 112, 67);
            // With these defaults a new case covers the range 0 to 1.
            this.Minimum = new DataSpaceValueEx(0);
            this.Maximum = new DataSpaceValueEx(1);
        }
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        /// <summary>
        /// The order Minimum then Maximum must match WriteXml, because each ReadTo moves forward
        /// through the stream.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);
            // A missing or unreadable Shape attribute gives 0, which is the first StatusShape
            // value.
            this.Shape = (StatusShape)XmlUtil.ToInt32(reader.GetAttribute("Shape"), 0);
            this.Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(255, 112, 67));
            if (!styleOnly)
            {
                XmlUtil.ReadTo(reader, "Minimum");
                // WriteXml writes an empty Minimum element for a null bound. Reading it keeps the
                // current value, which is 0 on a freshly made case, so a null bound does not
                // survive the round trip.
                if (!reader.IsEmptyElement)
                {
                    this.Minimum = new DataSpaceValueEx(reader);
                }
                XmlUtil.ReadTo(reader, "Maximum");
                if (!reader.IsEmptyElement)
                {
                    this.Maximum = new DataSpaceValueEx(reader);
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
            // In styleOnly mode only the attributes are written, which matches what ReadXml reads
            // in that mode.
            if (!styleOnly)
            {
                writer.WriteStartElement("Minimum");
                if (this.Minimum != null)
                {
                    this.Minimum.WriteXml(writer);
                }
                writer.WriteEndElement();
                writer.WriteStartElement("Maximum");
                if (this.Maximum != null)
                {
                    this.Maximum.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        public override string ToString()
        {
            // The bounds are evaluated against Item.Context.Data, so without a context or its data
            // there is nothing to show.
            if (Item.Context != null && Item.Context.Data != null)
            {
                // For example, bounds that evaluate to 2 and NaN are shown as "2, Infinity".
                double min = this.Minimum.GetValue(Item.Context.Data);
                double max = this.Maximum.GetValue(Item.Context.Data);
                // An unset bound (NaN) is shown as an open end, so a case with no limits reads as
                // "-Infinity, Infinity".
                return String.Format("{0}, {1}", double.IsNaN(min) ? double.NegativeInfinity : min, double.IsNaN(max) ? double.PositiveInfinity : max);
            }
            return string.Empty;
        }
    }
}

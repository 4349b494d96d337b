/*
 * Describes one needle of a gauge item: the scale it reads against, the data value it points at
 * and its drawing style. It saves and loads these as a GaugeNeedle XML element. The styleOnly
 * forms of ReadXml and WriteXml leave out the Value element, and both methods keep the order Scale
 * attribute, Value, Style. ToString resolves Value against the item's context data.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using System.Xml;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    public class GaugeNeedle : DashboardSubItem
    {
        public const string Tag = "GaugeNeedle";

        #region Property

        private DataSpaceValueEx value;
        [SimpleLocalize("Item.Gauge.GaugeNeedle.Value", "Item.Gauge.GaugeNeedle.Value.Description", "Property.Category.Detail.GaugeNeedle")]
        [SimpleOrder(1)]
        public DataSpaceValueEx Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
            }
        }

        private int scale;
        [SimpleLocalize("Item.Gauge.GaugeNeedle.Scale", "Item.Gauge.GaugeNeedle.Scale.Description", "Property.Category.Detail.GaugeNeedle")]
        [SimpleOrder(2)]
        [TypeConverter(typeof(Design.GaugeNeedleScaleConverter))]
        [SimpleMethod("Scale_Method")]
        public int Scale
        {
            get { return this.scale; }
            set { this.scale = value; }
        }
        /// <summary>
        /// Clamps Scale to the range 1 to the number of scales on the owning item, or to 1 when
        /// Scales is null. With three scales, a Scale of 5 becomes 3 and a Scale of 0 becomes 1. It
        /// writes back through the setter and leaves the received attributes unchanged.
        /// </summary>
        private void Scale_Method(SimpleAttributes sa)
        {
            this.Scale = Math.Max(1, Math.Min(this.Item.Scales != null ? this.Item.Scales.Length : 1, this.Scale));
        }

        private GaugeNeedleStyle style;
        [SimpleLocalize("Item.Gauge.GaugeNeedle.Style", "Item.Gauge.GaugeNeedle.Style.Description", "Property.Category.Detail.GaugeNeedle")]
        [SimpleOrder(3)]
        public GaugeNeedleStyle Style
        {
            get { return this.style; }
            set { this.style = value; }
        }

        [Browsable(false)]
        public new GaugeItem Item
        {
            get { return (GaugeItem)base.Item; }
        }

        #endregion Property

        #region Constructor

        public GaugeNeedle(GaugeItem item) : base(item)
        {
            this.Scale = 1;
            this.Value = new DataSpaceValueEx(0);

            // Style is obtained from the item's factory under the key GaugeNeedleStyle, not built
            // directly.
            this.Style = (GaugeNeedleStyle)item.Factory.GetSubItem("GaugeNeedleStyle", item);
        }

        #endregion

        #region Serialize

        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, GaugeNeedle.Tag);
            // A missing Scale attribute reads as 1, the same value the constructor sets.
            this.Scale = XmlUtil.ToInt32(reader.GetAttribute("Scale"), 1);

            if (styleOnly == false)
            {
                XmlUtil.ReadTo(reader, "Value");
                // An empty Value element keeps the value already held, which after construction is
                // 0.
                if (reader.IsEmptyElement == false)
                {
                    this.Value = new DataSpaceValueEx(reader);
                }
            }

            XmlUtil.ReadTo(reader, "Style");
            // If the reader is not on a non-empty Style element, the current Style is kept. A full
            // read first replaces Style with a fresh one from the factory and then fills it. A
            // style-only read fills the existing Style in place.
            if ((reader.Name == "Style") && (reader.IsEmptyElement == false))
            {
                if (styleOnly == false)
                {
                    this.Style = (GaugeNeedleStyle)this.Item.Factory.GetSubItem("GaugeNeedleStyle", this.Item);
                }
                this.Style.ReadXml(reader, styleOnly);
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(GaugeNeedle.Tag);
            writer.WriteAttributeString("Scale", XmlUtil.ToString(this.Scale));

            // Value is written only for a full save, matching the skip in ReadXml. Value and Style
            // are written as empty elements when their object is null.
            if (styleOnly == false)
            {
                writer.WriteStartElement("Value");
                if (this.Value != null)
                {
                    this.Value.WriteXml(writer);
                }
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Style");
            if (this.Style != null)
            {
                this.Style.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        public override string ToString()
        {
            if ((this.Item.Context != null) && (this.Item.Context.Data != null))
            {
                double value = this.Value.GetValue(this.Item.Context.Data);
                // A NaN result becomes an empty string, so an unresolved value shows nothing.
                // Without context data the result is also empty.
                return string.Format("{0}", double.IsNaN(value) == false ? value.ToString() : string.Empty);
            }

            return string.Empty;
        }
    }
}

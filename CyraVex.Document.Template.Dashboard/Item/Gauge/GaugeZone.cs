/*
 * Describes one zone on a gauge: the scale it belongs to, its minimum and maximum values, its
 * inner and outer radius and its fill color. It saves and loads these as a GaugeZone XML element.
 * Scale and the two radii are attributes, and Minimum, Maximum and Color are child elements,
 * written and read in that order. A style-only save or load leaves out Minimum and Maximum, so
 * only the look of the zone is carried. ToString resolves both bounds against the item's context
 * data and shows them as a pair.
 */
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Types.Attribute;
using System.Xml;
using CyraVex.Types.Util;
using System.Drawing;
using System;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    public class GaugeZone : DashboardSubItem
    {
        public const string Tag = "GaugeZone";

        #region Property

        private int scale;

        [SimpleLocalize("Item.Gauge.GaugeZone.Scale", "Item.Gauge.GaugeZone.Scale.Description", "Property.Category.Detail.GaugeZone")]
        [SimpleOrder(1)]
        [TypeConverter(typeof(Design.GaugeZoneScaleConverter))]
        [SimpleMethod("Scale_Method")]
        public int Scale
        {
            get { return this.scale; }
            set { this.scale = value; }
        }
        /// <summary>
        /// Clamps Scale to the range 1 to the number of scales on the owning gauge, or to 1 when
        /// Scales is null. With two scales, a Scale of 4 becomes 2 and -1 becomes 1. This is the
        /// same rule the needle uses.
        /// </summary>
        private void Scale_Method(SimpleAttributes sa)
        {
            this.Scale = Math.Max(1, Math.Min(this.Item.Scales != null ? this.Item.Scales.Length : 1, this.Scale));
        }

        private DataSpaceValueEx minimum;

        [SimpleLocalize("Item.Gauge.GaugeZone.Minimum", "Item.Gauge.GaugeZone.Minimum.Description", "Property.Category.Detail.GaugeZone")]
        [SimpleOrder(2)]
        public DataSpaceValueEx Minimum
        {
            get { return this.minimum; }
            set { this.minimum = value; }
        }

        private DataSpaceValueEx maximum;

        [SimpleLocalize("Item.Gauge.GaugeZone.Maximum", "Item.Gauge.GaugeZone.Maximum.Description", "Property.Category.Detail.GaugeZone")]
        [SimpleOrder(3)]
        public DataSpaceValueEx Maximum
        {
            get { return this.maximum; }
            set { this.maximum = value; }
        }

        private double radiusInner;

        [SimpleLocalize("Item.Gauge.GaugeZone.RadiusInner", "Item.Gauge.GaugeZone.RadiusInner.Description", "Property.Category.Detail.GaugeZone")]
        [SimpleOrder(4)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double RadiusInner
        {
            get { return this.radiusInner; }
            set { this.radiusInner = value; }
        }

        private double radiusOuter;

        [SimpleLocalize("Item.Gauge.GaugeZone.RadiusOuter", "Item.Gauge.GaugeZone.RadiusOuter.Description", "Property.Category.Detail.GaugeZone")]
        [SimpleOrder(5)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double RadiusOuter
        {
            get { return this.radiusOuter; }
            set { this.radiusOuter = value; }
        }

        private ColorInfo color;

        [SimpleLocalize("Item.Gauge.GaugeZone.Color", "Item.Gauge.GaugeZone.Color.Description", "Property.Category.Detail.GaugeZone")]
        [SimpleOrder(6)]
        public ColorInfo Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        [Browsable(false)]
        public new GaugeItem Item
        {
            get { return (GaugeItem)base.Item; }
        }

        #endregion Property

        #region Constructor

        public GaugeZone(GaugeItem item) : base(item)
        {
            this.Scale = 1;

            // By default a new zone covers the values 0 to 25 on scale 1.
            this.Minimum = new DataSpaceValueEx(0);
            this.Maximum = new DataSpaceValueEx(25);

            this.RadiusInner = 0.48;
            this.RadiusOuter = 0.75;

            this.Color = new ColorInfo();
            this.Color.Type = Enums.System.ColorType.Solid;
            // System.Drawing.Color is written out in full because inside this class the name Color
            // refers to the property. The three-argument FromArgb gives a fully opaque color.
            this.Color.Color = System.Drawing.Color.FromArgb(38, 166, 154);
            this.Color.GradientColor = System.Drawing.Color.White;
        }

        #endregion

        #region Serialize

        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, GaugeZone.Tag);
            // The fallbacks 1, 0.48 and 0.75 equal the constructor defaults, so a missing
            // attribute reads as a new zone's value.
            this.Scale = XmlUtil.ToInt32(reader.GetAttribute("Scale"), 1);
            this.RadiusInner = XmlUtil.ToDouble(reader.GetAttribute("RadiusInner"), 0.48);
            this.RadiusOuter = XmlUtil.ToDouble(reader.GetAttribute("RadiusOuter"), 0.75);

            if (styleOnly == false)
            {
                // Minimum and Maximum are looked for in the order WriteXml emits them. An empty
                // element keeps the bound already held.
                XmlUtil.ReadTo(reader, "Minimum");
                if (reader.IsEmptyElement == false)
                {
                    this.Minimum = new DataSpaceValueEx(reader);
                }

                XmlUtil.ReadTo(reader, "Maximum");
                if (reader.IsEmptyElement == false)
                {
                    this.Maximum = new DataSpaceValueEx(reader);
                }
            }

            XmlUtil.ReadTo(reader, "Color");
            // An empty Color element keeps the current color. A non-empty one replaces the
            // ColorInfo object rather than filling it in place.
            if (reader.IsEmptyElement == false)
            {
                this.Color = new ColorInfo(reader);
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(GaugeZone.Tag);
            writer.WriteAttributeString("Scale", XmlUtil.ToString(this.Scale));
            writer.WriteAttributeString("RadiusInner", XmlUtil.ToString(this.RadiusInner));
            writer.WriteAttributeString("RadiusOuter", XmlUtil.ToString(this.RadiusOuter));

            // Bounds are written only for a full save, matching the styleOnly skip in ReadXml. A
            // null bound or color still produces an empty element, which ReadXml treats as "keep
            // the current value".
            if (styleOnly == false)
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

            writer.WriteStartElement("Color");
            if (this.Color != null)
            {
                this.Color.WriteXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion

        public override string ToString()
        {
            if ((this.Item.Context != null) && (this.Item.Context.Data != null))
            {
                // GetValue resolves each bound against the item's data. A NaN minimum shows as
                // negative infinity and a NaN maximum as positive infinity, so an unresolved bound
                // reads as open-ended. For example, bounds 0 and NaN print as 0 followed by the
                // current culture's text for positive infinity.
                double minValue = this.Minimum.GetValue(this.Item.Context.Data);
                double maxValue = this.Maximum.GetValue(this.Item.Context.Data);

                return string.Format("{0}, {1}", double.IsNaN(minValue) == false ? minValue : double.NegativeInfinity, double.IsNaN(maxValue) == false ? maxValue : double.PositiveInfinity);
            }

            // Without context data the summary is empty.
            return string.Empty;
        }
    }
}

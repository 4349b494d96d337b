/*
 * Holds the settings for labels along a gauge scale: whether they show, and their number format,
 * offset, font and angle. It saves and loads them as a GaugeScaleLabel XML element with a nested
 * Font element. The constructor sets the defaults, and ReadXml replaces each attribute from the
 * reader. Each editable property has a companion method, named in its SimpleMethod attribute, that
 * marks the property read-only while Enabled is false. The styleOnly flag changes nothing here, so
 * both overloads of each method behave the same.
 */
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Data;
using System.Drawing;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Types.Attribute;
using CyraVex.Types.Format;
using CyraVex.Types.Util;
using System.Xml;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class GaugeScaleLabel : DashboardSubItem
    {
        public const string Tag = "GaugeScaleLabel";

        #region Property

        /// <summary>
        /// Browsable(false) hides Enabled from the property grid, but it still drives the read-only
        /// state of Format, Offset, Font and Angle.
        /// </summary>
        private bool enabled;
        [SimpleLocalize("Item.Gauge.GaugeScaleLabel.Enabled", "Item.Gauge.GaugeScaleLabel.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        private string format;
        [SimpleLocalize("Item.Gauge.GaugeScaleLabel.Format", "Item.Gauge.GaugeScaleLabel.Format.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("Format_Method")]
        public string Format
        {
            get { return this.format; }
            set { this.format = value; }
        }
        /// <summary>
        /// Marks the received attributes read-only whenever Enabled is false. Offset, Font and
        /// Angle use the same rule.
        /// </summary>
        private void Format_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        private double offset;
        [SimpleLocalize("Item.Gauge.GaugeScaleLabel.Offset", "Item.Gauge.GaugeScaleLabel.Offset.Description")]
        [SimpleOrder(3)]
        [SimpleMethod("Offset_Method")]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double Offset
        {
            get { return this.offset; }
            set { this.offset = value; }
        }
        private void Offset_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        private FontInfo font;
        [SimpleLocalize("Item.Gauge.GaugeScaleLabel.Font", "Item.Gauge.GaugeScaleLabel.Font.Description")]
        [SimpleOrder(4)]
        [SimpleMethod("Font_Method")]
        public FontInfo Font
        {
            get { return this.font; }
            set { this.font = value; }
        }
        private void Font_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        private Enums.Item.GaugeLabelAngle angle;

        [SimpleLocalize("Item.Gauge.GaugeScaleLabel.Angle", "Item.Gauge.GaugeScaleLabel.Angle.Description")]
        [SimpleOrder(5)]
        [SimpleMethod("Angle_Method")]
        public Enums.Item.GaugeLabelAngle Angle
        {
            get { return this.angle; }
            set { this.angle = value; }
        }
        private void Angle_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [Browsable(false)]
        public new GaugeItem Item
        {
            get { return (GaugeItem)base.Item; }
        }

        #endregion Property

        #region Constructor

        public GaugeScaleLabel(GaugeItem item) : base(item)
        {
            this.Enabled = true;

            this.Format = DefaultFormat.GetIntegerNumberFormat();
            this.Offset = 0.15;
            this.Font = new FontInfo();
            this.Font.Size = 12;
            // The font color is gray 102,102,102 with alpha 205 out of 255, so it is slightly
            // transparent.
            this.Font.Color = Color.FromArgb(205, 102, 102, 102);
            this.Angle = Enums.Item.GaugeLabelAngle.Horizontal;
        }

        #endregion Constructor

        #region Serialize

        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, GaugeScaleLabel.Tag);
            // Enabled falls back to true when the attribute is absent, matching the constructor.
            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            // Format takes the raw attribute text, with no fallback value.
            this.Format = reader.GetAttribute("Format");
            this.Offset = XmlUtil.ToDouble(reader.GetAttribute("Offset"), 35);
            // Angle is stored as the enum's integer value, the same form WriteXml writes, and
            // falls back to 0.
            this.Angle = (Enums.Item.GaugeLabelAngle)XmlUtil.ToInt32(reader.GetAttribute("Angle"), 0);

            XmlUtil.ReadTo(reader, "Font");
            // An empty Font element leaves the current font unchanged. A non-empty one replaces
            // the FontInfo object.
            if (reader.IsEmptyElement == false)
            {
                this.Font = new FontInfo(reader);
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(GaugeScaleLabel.Tag);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Format", this.Format);
            writer.WriteAttributeString("Offset", XmlUtil.ToString(this.Offset));
            writer.WriteAttributeString("Angle", XmlUtil.ToString((int)this.Angle));

            writer.WriteStartElement("Font");
            // A null Font still writes an empty Font element, which ReadXml reads as "keep the
            // current font".
            if (this.Font != null)
            {
                this.Font.WriteXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion Serialize

        public override string ToString()
        {
            // Always returns an empty string, so the label settings give no summary text.
            return string.Empty;
        }
    }
}

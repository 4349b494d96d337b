/*
 * Holds the settings for the major tick marks of a gauge scale: whether they show, how many there
 * are, their shape, fill and border colors, and their width and height. It saves and loads them as
 * attributes of a single GaugeScaleMajorTick XML element with no child elements. ReadXml uses the
 * constructor's defaults as its fallbacks, so a missing attribute gives the same value as a new
 * object. Every editable property has a companion method, named in its SimpleMethod attribute,
 * that marks the property read-only while Enabled is false. The styleOnly flag is accepted but
 * changes nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using System.Xml;

namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class GaugeScaleMajorTick : DashboardSubItem
    {
        public const string Tag = "GaugeScaleMajorTick";

        #region Property

        /// <summary>
        /// Enabled is hidden from the property grid, yet it controls the read-only state of Count,
        /// Shape, Color, BorderColor, Width and Height.
        /// </summary>
        private bool enabled;
        [SimpleLocalize("Item.Gauge.GaugeScaleMajorTick.Enabled", "Item.Gauge.GaugeScaleMajorTick.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        private int count;
        [SimpleLocalize("Item.Gauge.GaugeScaleMajorTick.Count", "Item.Gauge.GaugeScaleMajorTick.Count.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("Count_Method")]
        public int Count
        {
            get { return this.count; }
            set { this.count = value; }
        }
        /// <summary>
        /// Follows the same rule as the other companion methods here: the property is read-only
        /// exactly when Enabled is false.
        /// </summary>
        private void Count_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        private Enums.Item.GaugeTickShape shape;
        [SimpleLocalize("Item.Gauge.GaugeScaleMajorTick.Shape", "Item.Gauge.GaugeScaleMajorTick.Shape.Description")]
        [SimpleOrder(3)]
        [SimpleMethod("Shape_Method")]
        public Enums.Item.GaugeTickShape Shape
        {
            get { return this.shape; }
            set { this.shape = value; }
        }
        private void Shape_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        private Color color;
        [SimpleLocalize("Item.Gauge.GaugeScaleMajorTick.Color", "Item.Gauge.GaugeScaleMajorTick.Color.Description")]
        [SimpleOrder(4)]
        [SimpleMethod("Color_Method")]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }
        private void Color_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        private Color borderColor;
        [SimpleLocalize("Item.Gauge.GaugeScaleMajorTick.BorderColor", "Item.Gauge.GaugeScaleMajorTick.BorderColor.Description")]
        [SimpleOrder(5)]
        [SimpleMethod("BorderColor_Method")]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }
        private void BorderColor_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        /// <summary>
        /// Width and Height are edited through PercentPlusConverter. With the defaults 0.003 and
        /// 0.030, the height is ten times the width.
        /// </summary>
        private double width;
        [SimpleLocalize("Item.Gauge.GaugeScaleMajorTick.Width", "Item.Gauge.GaugeScaleMajorTick.Width.Description")]
        [SimpleOrder(6)]
        [TypeConverter(typeof(PercentPlusConverter))]
        [SimpleMethod("Width_Method")]
        public double Width
        {
            get { return this.width; }
            set { this.width = value; }
        }
        private void Width_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        private double height;
        [SimpleLocalize("Item.Gauge.GaugeScaleMajorTick.Height", "Item.Gauge.GaugeScaleMajorTick.Height.Description")]
        [SimpleOrder(7)]
        [TypeConverter(typeof(PercentPlusConverter))]
        [SimpleMethod("Height_Method")]
        public double Height
        {
            get { return this.height; }
            set { this.height = value; }
        }
        private void Height_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [Browsable(false)]
        public new GaugeItem Item
        {
            get { return (GaugeItem)base.Item; }
        }

        #endregion

        #region Constructor

        public GaugeScaleMajorTick(GaugeItem item) : base(item)
        {
            this.Enabled = true;

            // These defaults must stay equal to the fallbacks in ReadXml. Otherwise a loaded
            // element that lacks an attribute would differ from a new tick.
            this.Count = 9;
            this.Shape = Enums.Item.GaugeTickShape.Rectangle;
            // Both colors are gray 102,102,102 with alpha 20 out of 255, so they are nearly
            // transparent.
            this.Color = Color.FromArgb(20, 102, 102, 102);
            this.BorderColor = Color.FromArgb(20, 102, 102, 102);
            this.Width = 0.003;
            this.Height = 0.030;
        }

        #endregion

        #region Serialize

        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, GaugeScaleMajorTick.Tag);
            // Each attribute is read by name with its own fallback, so the order of attributes in
            // the element does not matter.
            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            this.Count = XmlUtil.ToInt32(reader.GetAttribute("Count"), 9);
            // Shape round-trips as the enum's integer value and defaults to Rectangle.
            this.Shape = (Enums.Item.GaugeTickShape)XmlUtil.ToInt32(reader.GetAttribute("Shape"), (int)Enums.Item.GaugeTickShape.Rectangle);
            // Colors pass through XmlUtil.ToColor on reading and XmlUtil.ToString on writing, so
            // the text form is whatever those two agree on.
            this.Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(20, 102, 102, 102));
            this.BorderColor = XmlUtil.ToColor(reader.GetAttribute("BorderColor"), Color.FromArgb(20, 102, 102, 102));
            this.Width = XmlUtil.ToDouble(reader.GetAttribute("Width"), 0.003);
            this.Height = XmlUtil.ToDouble(reader.GetAttribute("Height"), 0.030);
        }

        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }

        /// <summary>
        /// Writes all seven properties as attributes and closes the element straight away. No
        /// property is left out in style-only mode.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(GaugeScaleMajorTick.Tag);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Count", XmlUtil.ToString(this.Count));
            writer.WriteAttributeString("Shape", XmlUtil.ToString((int)this.Shape));
            writer.WriteAttributeString("Color", XmlUtil.ToString(this.Color));
            writer.WriteAttributeString("BorderColor", XmlUtil.ToString(this.BorderColor));
            writer.WriteAttributeString("Width", XmlUtil.ToString(this.Width));
            writer.WriteAttributeString("Height", XmlUtil.ToString(this.Height));
            writer.WriteEndElement();
        }

        #endregion

        public override string ToString()
        {
            // Always returns an empty string.
            return string.Empty;
        }
    }
}

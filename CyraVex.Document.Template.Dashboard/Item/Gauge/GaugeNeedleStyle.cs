/*
 * Holds the needle settings of a gauge item (a shape, four size or offset ratios, and three
 * colors) and converts them to and from one XML element that carries all of its data in
 * attributes. The constructor sets the starting values. ReadXml overwrites every property from the
 * attributes of the element it reaches, and WriteXml emits the same eight attributes, so a write
 * followed by a read restores all of them. The styleOnly flag is accepted but never consulted, so
 * style-only and full passes do the same work. The owning gauge is reached through the hidden Item
 * property.
 */
using System;

using System.ComponentModel;
using System.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

using CyraVex.Document.Template.Dashboard.Item.Base;
using System.Xml;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Design;
using System.Drawing;
using CyraVex.Resources;
namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    public class GaugeNeedleStyle : DashboardSubItem
    {
        #region Private Fields

        /// <summary>
        /// Setters store values as given with no range check, so negative ratios such as
        /// OffsetOuter's default of -0.05 pass through unchanged.
        /// </summary>
        private Enums.Item.GaugeNeedleShape shape;
        private double radiusInner;
        private double radiusOffset;
        private double offsetOuter;
        private double width;
        private Color color;
        private Color borderColor;
        private Color gripColor;

        #endregion
       
        /// <summary>
        /// ReadXml seeks the element by this name and WriteXml emits it under the same name, so
        /// both sides depend on this one constant.
        /// </summary>
        public const String Tag = "GaugeNeedleStyle";
        #region Public Property

        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.Shape", "Item.Gauge.GaugeNeedleStyle.Shape.Description")]
        [SimpleOrder(1)]
        public Enums.Item.GaugeNeedleShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.RadiusInner", "Item.Gauge.GaugeNeedleStyle.RadiusInner.Description")]
        [SimpleOrder(2)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double RadiusInner
        {
            get { return radiusInner; }
            set { radiusInner = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.RadiusOffset", "Item.Gauge.GaugeNeedleStyle.RadiusOffset.Description")]
        [SimpleOrder(3)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double RadiusOffset
        {
            get { return radiusOffset; }
            set { radiusOffset = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.OffsetOuter", "Item.Gauge.GaugeNeedleStyle.OffsetOuter.Description")]
        [SimpleOrder(4)]
        [TypeConverter(typeof(PercentConverter))]
        public double OffsetOuter
        {
            get { return offsetOuter; }
            set { offsetOuter = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.Width", "Item.Gauge.GaugeNeedleStyle.Width.Description")]
        [SimpleOrder(5)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// The Editor attribute hands design-time editing of this color to ColorTransparencyEditor
        /// instead of the standard editor for Color.
        /// </summary>
        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.Color", "Item.Gauge.GaugeNeedleStyle.Color.Description")]
        [SimpleOrder(6)]
        [Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.BorderColor", "Item.Gauge.GaugeNeedleStyle.BorderColor.Description")]
        [SimpleOrder(7)]
        [Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeNeedleStyle.GripColor", "Item.Gauge.GaugeNeedleStyle.GripColor.Description")]
        [SimpleOrder(8)]
        [Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color GripColor
        {
            get { return gripColor; }
            set { gripColor = value; }
        }

        /// <summary>
        /// This property is hidden from property browsing. It recasts the base item, which the
        /// constructor receives as a GaugeItem, so callers get the gauge type without casting.
        /// </summary>
        [Browsable(false)]
        public new GaugeItem Item
        {
            get { return (GaugeItem)base.Item; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public GaugeNeedleStyle(GaugeItem item)
            : base(item)
        {
            // The three-argument FromArgb overload yields opaque colors (alpha 255). BorderColor
            // starts as Color.Empty, the unset color value.
            Shape = Enums.Item.GaugeNeedleShape.NeedleLong;
            RadiusInner = 0;
            RadiusOffset = 0.29;
            OffsetOuter = -0.05;
            Width = 0.3;
            Color = Color.FromArgb(136, 136, 136);
            BorderColor = Color.Empty;
            GripColor = Color.FromArgb(136, 136, 136);
           
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Reads this instance from the given XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        public override void ReadXml(XmlReader reader)
        {
            // Passes styleOnly as false, but because the flag is unused here, both overloads
            // behave the same.
            ReadXml(reader, false);
        }

        /// <summary>
        /// Reads this instance from the given XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <param name="styleOnly">if set to <c>true</c> [style only].</param>
        public override void ReadXml(XmlReader reader, Boolean styleOnly)
        {
            // Moves the reader onto this class's element. The attribute reads below depend on that
            // position, and XmlReader.GetAttribute returns null for any name absent from the
            // current element.
            XmlUtil.ReadTo(reader, Tag);
            // Shape is stored as its integer value with 2 as the fallback. The cast does not check
            // the number against the defined GaugeNeedleShape members, so any integer is kept.
            Shape = (Enums.Item.GaugeNeedleShape)XmlUtil.ToInt32(reader.GetAttribute("Shape"), 2);
            // Fallbacks used when an attribute is absent: RadiusInner and RadiusOffset both fall
            // back to 0, OffsetOuter to -0.05, and Width to 0.3.
            RadiusInner = XmlUtil.ToDouble(reader.GetAttribute("RadiusInner"), 0);
            RadiusOffset = XmlUtil.ToDouble(reader.GetAttribute("RadiusOffset"), 0);
            OffsetOuter = XmlUtil.ToDouble(reader.GetAttribute("OffsetOuter"), -0.05);
            Width = XmlUtil.ToDouble(reader.GetAttribute("Width"), 0.3);
            // Colors are parsed by XmlUtil.ToColor from the text that XmlUtil.ToString(Color)
            // writes. The fallbacks are the constructor's opaque gray and Color.Empty.
            Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(136, 136, 136));
            BorderColor = XmlUtil.ToColor(reader.GetAttribute("BorderColor"), Color.Empty);
            GripColor = XmlUtil.ToColor(reader.GetAttribute("GripColor"), Color.FromArgb(136, 136, 136));
        }
        
        /// <summary>
        /// Writes to the provided XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter.</param>
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        /// <summary>
        /// Writes to the provided XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter.</param>
        /// <param name="styleOnly">if set to <c>true</c> [style only].</param>
        public override void WriteXml(XmlWriter writer, Boolean styleOnly)
        {
            // Emits a single element with no children whose eight attributes mirror ReadXml.
            // Because styleOnly is ignored, a style-only write still includes the shape and every
            // size.
            writer.WriteStartElement(Tag);
            // The enum is written as its integer, so renumbering GaugeNeedleShape members changes
            // how saved needles read back.
            writer.WriteAttributeString("Shape", XmlUtil.ToString((Int32)Shape));
            writer.WriteAttributeString("RadiusInner", XmlUtil.ToString(RadiusInner));
            writer.WriteAttributeString("RadiusOffset", XmlUtil.ToString(RadiusOffset));
            writer.WriteAttributeString("OffsetOuter",XmlUtil.ToString(OffsetOuter));
            writer.WriteAttributeString("Width",XmlUtil.ToString(Width));
            writer.WriteAttributeString("Color",XmlUtil.ToString(Color));
            writer.WriteAttributeString("BorderColor", XmlUtil.ToString(BorderColor));
            writer.WriteAttributeString("GripColor", XmlUtil.ToString(GripColor));
            writer.WriteEndElement();
        }
        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Returns an empty string, so any display built from ToString shows no summary text
            // for this object.
            return string.Empty;
        }

        #endregion
    }
}

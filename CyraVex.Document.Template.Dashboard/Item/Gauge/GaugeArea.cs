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
namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    /// <summary>
    /// A coloured band on the gauge: its colour and its width as a fraction, shown in percent.
    /// </summary>
    public class GaugeArea : DashboardSubItem
    {
        #region Private Fields

        private ColorInfo color;
        private double width;

        #endregion

        public const String Tag = "GaugeArea";
        #region Public Property

        [SimpleLocalize("Item.Gauge.GaugeArea.Color", "Item.Gauge.GaugeArea.Color.Description")]
        [SimpleOrder(1)]
        public ColorInfo Color
        {
            get { return color; }
            set { color = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeArea.Width", "Item.Gauge.GaugeArea.Width.Description")]
        [SimpleOrder(2)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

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
        public GaugeArea(GaugeItem item)
            : base(item)
        {
            // Starts with a new ColorInfo so Color is not null before any XML is read.
            Color = new ColorInfo();
            Width = 0.5;
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Reads this instance from the given XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        /// <summary>
        /// Reads this instance from the given XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <param name="styleOnly">if set to <c>true</c> [style only].</param>
        public override void ReadXml(XmlReader reader, Boolean styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);
            Width = XmlUtil.ToDouble(reader.GetAttribute("Width"), 0.5);
            XmlUtil.ReadTo(reader, "Color");
            // An empty Color element leaves the current colour in place instead of replacing it.
            if (!reader.IsEmptyElement)
            {
                Color = new ColorInfo(reader);
            }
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
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Width", XmlUtil.ToString(Width));
            writer.WriteStartElement("Color");
            if (Color != null)
            {
                Color.WriteXml(writer);
            }
            writer.WriteEndElement();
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
            return string.Empty;
        }

        #endregion
    }
}

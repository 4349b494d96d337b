using System;

using System.ComponentModel;
using System.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

using CyraVex.Document.Template.Dashboard.Item.Base;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using System.Drawing;
namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    /// <summary>
    /// The enabled converter presents this part in the grid together with its Enabled flag, which
    /// is why Enabled itself is hidden.
    /// </summary>
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class GaugeScaleMinorTick : DashboardSubItem
    {
        #region Private Fields

        private bool enabled;
        private int count;
        private Color color;

        #endregion
      
        public const String Tag = "GaugeScaleMinorTick";
        #region Public Property

        [SimpleLocalize("Item.Gauge.GaugeScaleMinorTick.Enabled", "Item.Gauge.GaugeScaleMinorTick.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScaleMinorTick.Count", "Item.Gauge.GaugeScaleMinorTick.Count.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("Count_Method")]
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// Count and Color stay visible but cannot be edited while the ticks are disabled. They
        /// remain visible so their values are kept and shown.
        /// </summary>
        private void Count_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        [SimpleLocalize("Item.Gauge.GaugeScaleMinorTick.Color", "Item.Gauge.GaugeScaleMinorTick.Color.Description")]
        [SimpleOrder(3)]
        [SimpleMethod("Color_Method")]
        [Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        private void Color_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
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
        public GaugeScaleMinorTick(GaugeItem item)
            : base(item)
        {
            Enabled = false;
            Count = 4;
            // The alpha value is 20 out of 255, so the default tick colour is mostly transparent.
            Color = Color.FromArgb(20, 102, 102, 102);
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
            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            Count = XmlUtil.ToInt32(reader.GetAttribute("Count"), 4);
            Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(20, 102, 102, 102));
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
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            writer.WriteAttributeString("Count", XmlUtil.ToString(Count));
            writer.WriteAttributeString("Color", XmlUtil.ToString(Color));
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

/*
 * Holds the Y-axis margin settings of a chart: on/off, a margin type, and a numeric value. It
 * saves them to and loads them from attributes of an element named "ChartAxisMargin", not the
 * class name. Unlike the label sub-items, this one starts switched off. The property grid locks
 * the type while it is off, and locks the value while it is off or while the type is Auto. The
 * styleOnly flag changes nothing.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Attribute;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartYAxisMargin : DashboardSubItem
    {
        #region Attribute

        [SimpleLocalize("Item.Chart.ChartYAxisMargin.Enabled", "Item.Chart.ChartYAxisMargin.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled { get; set; }

        [SimpleLocalize("Item.Chart.ChartYAxisMargin.Type", "Item.Chart.ChartYAxisMargin.Type.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("Type_Method")]
        public Enums.Item.ChartAxisMarginType Type { get; set; }

        /// <summary>
        /// Named as a string by SimpleMethod on Type, so both names must change together.
        /// </summary>
        private void Type_Method(CyraVex.Types.Attribute.SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [SimpleLocalize("Item.Gauge.ChartYAxisMargin.Value", "Item.Gauge.ChartYAxisMargin.Value.Description")]
        [SimpleOrder(3)]
        [SimpleMethod("Value_Method")]
        [TypeConverter(typeof(PercentConverter))]
        public double Value { get; set; }

        /// <summary>
        /// Value can be edited only when the margin is on and Type is not Auto.
        /// </summary>
        private void Value_Method(CyraVex.Types.Attribute.SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled || this.Type == Enums.Item.ChartAxisMarginType.Auto;
        }

        #endregion 

        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        /// <summary>
        /// The XML element is "ChartAxisMargin", so files are matched on this string and not on the
        /// class name.
        /// </summary>
        public const string Tag = "ChartAxisMargin";

        public ChartYAxisMargin(ChartItem item) : base(item)
        {
            // Starts off with an Auto margin and a value of 0.2, and ReadXml uses the same values
            // as its fallbacks.
            Enabled = false;
            Type = Enums.Item.ChartAxisMarginType.Auto;
            Value = 0.2;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            // A missing Type falls back to the enum's integer 0, which matches the constructor's
            // Auto only if Auto is 0.
            Type = (Enums.Item.ChartAxisMarginType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            Value = XmlUtil.ToDouble(reader.GetAttribute("Value"), 0.2);
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)Type));
            writer.WriteAttributeString("Value", XmlUtil.ToString(Value));
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            return String.Empty;
        }
    }
}

/*
 * Holds the settings for the labels drawn inside chart marks: on/off, mark type, offset, label
 * direction and a float limit. It saves them to and loads them from attributes of one
 * "ChartMarkLabel" element. ChartMark owns an instance and may overwrite Enabled and Type directly
 * from its own packed attribute before or instead of calling ReadXml here. The styleOnly flag has
 * no effect, so every value is read and written in both modes.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Attribute;
using System.Xml;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartMarkLabel : DashboardSubItem
    {
        #region Attribute

        [SimpleLocalize("Item.Chart.ChartInternalMark.Enabled", "Item.Chart.ChartInternalMark.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled { get; set; }

        [SimpleLocalize("Item.Chart.ChartInternalMark.Type", "Item.Chart.ChartInternalMark.Type.Description")]
        [SimpleOrder(2)]
        public Enums.Item.ChartInternalMark Type { get; set; }

        [SimpleLocalize("Item.Chart.ChartInternalMark.Offset", "Item.Chart.ChartInternalMark.Offset.Description")]
        [SimpleOrder(3)]
        public Single Offset { get; set; }

        [SimpleLocalize("Item.Chart.ChartInternalMark.Direction", "Item.Chart.ChartInternalMark.Direction.Description")]
        [SimpleOrder(4)]
        public Enums.Item.ChartInternalMarkLabelDirection Direction { get; set; }

        [SimpleLocalize("Item.Chart.ChartInternalMark.Limit", "Item.Chart.ChartInternalMark.Limit.Description")]
        [SimpleOrder(5)]
        public Single Limit { get; set; }

        #endregion 

        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        public const string Tag = "ChartMarkLabel";

        public ChartMarkLabel(ChartItem item) : base(item)
        {
            // Defaults here: on, Detail type, offset 0, Radial direction, limit 6.
            Enabled = true;
            Type = Enums.Item.ChartInternalMark.Detail;
            Offset = 0f;
            Direction = Enums.Item.ChartInternalMarkLabelDirection.Radial;
            Limit = 6f;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
        {
            // All five values are attributes of this element, so the reader must be positioned on
            // it first.
            XmlUtil.ReadTo(reader, Tag);

            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            // Missing Type and Direction attributes fall back to the enum value whose integer is
            // 0. The constructor sets named members instead, so these two fallbacks match the
            // constructor only if those members are 0.
            Type = (Enums.Item.ChartInternalMark)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            // Offset and Limit fall back to 0 and 6, the same values the constructor uses.
            Offset = XmlUtil.ToFloat(reader.GetAttribute("Offset"), 0f);
            Direction = (Enums.Item.ChartInternalMarkLabelDirection)XmlUtil.ToInt32(reader.GetAttribute("Direction"), 0);
            Limit = XmlUtil.ToFloat(reader.GetAttribute("Limit"), 6f);
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            // The enums are written as integers, matching the Int32 casts in ReadXml.
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)Type));
            writer.WriteAttributeString("Offset", XmlUtil.ToString(Offset));
            writer.WriteAttributeString("Direction", XmlUtil.ToString((int)Direction));
            writer.WriteAttributeString("Limit", XmlUtil.ToString(Limit));
            
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            return String.Empty;
        }
    }
}

/*
 * Holds four colors for a chart map: group fill, group frame, positive frame and negative frame.
 * They are saved to and loaded from attributes of a single "ChartMapStyle" XML element. Defaults
 * are set in two places, the constructor and each read fallback, and they must stay equal so that
 * a missing attribute gives the same color as a new instance. With no child elements, the reader
 * never moves past this element, and styleOnly changes nothing.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Attribute;
using System.Xml;
using System.Drawing.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Types.Util;
using System.Drawing;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    public class ChartMapStyle : DashboardSubItem
    {
        #region Attribute

        [SimpleLocalize("Item.Chart.ChartMapStyle.GroupColor", "Item.Chart.ChartMapStyle.GroupColor.Description")]
        [SimpleOrder(1)]
        public Color GroupColor { get; set; }

        [SimpleLocalize("Item.Chart.ChartMapStyle.GroupFrameColor", "Item.Chart.ChartMapStyle.GroupFrameColor.Description")]
        [SimpleOrder(2)]
        public Color GroupFrameColor { get; set; }

        [SimpleLocalize("Item.Chart.ChartMapStyle.PositiveFrame", "Item.Chart.ChartMapStyle.PositiveFrame.Description")]
        [SimpleOrder(3)]
        public Color PositiveFrame { get; set; }

        [SimpleLocalize("Item.Chart.ChartMapStyle.NegativeFrame", "Item.Chart.ChartMapStyle.NegativeFrame.Description")]
        [SimpleOrder(4)]
        public Color NegativeFrame { get; set; }

        #endregion 

        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        public const string Tag = "ChartMapStyle";

        public ChartMapStyle(ChartItem item) : base(item)
        {
            // These constructor defaults repeat the fallbacks in ReadXml, so a change to one needs
            // the same change in the other.
            GroupColor = Color.White;
            GroupFrameColor = Color.FromArgb(236, 239, 241);
            PositiveFrame = Color.White;
            NegativeFrame = Color.White;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
        {
            // All four colors are attributes of this element, so the reader must be on it before
            // any GetAttribute call.
            XmlUtil.ReadTo(reader, Tag);

            // Each color falls back to its constructor default when its attribute is missing or
            // cannot be converted. For example, a missing GroupFrameColor gives ARGB 255, 236,
            // 239, 241.
            GroupColor = XmlUtil.ToColor(reader.GetAttribute("GroupColor"), Color.White);
            GroupFrameColor = XmlUtil.ToColor(reader.GetAttribute("GroupFrameColor"), Color.FromArgb(236, 239, 241));
            PositiveFrame = XmlUtil.ToColor(reader.GetAttribute("PositiveFrame"), Color.White);
            NegativeFrame = XmlUtil.ToColor(reader.GetAttribute("NegativeFrame"), Color.White);
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
        {
            // The colors are written through XmlUtil.ToString, so ReadXml can turn them back with
            // XmlUtil.ToColor.
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("GroupColor", XmlUtil.ToString(GroupColor));
            writer.WriteAttributeString("GroupFrameColor", XmlUtil.ToString(GroupFrameColor));
            writer.WriteAttributeString("PositiveFrame", XmlUtil.ToString(PositiveFrame));
            writer.WriteAttributeString("NegativeFrame", XmlUtil.ToString(NegativeFrame));
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            return String.Empty;
        }
    }
}

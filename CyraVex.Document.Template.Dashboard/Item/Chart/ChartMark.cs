/*
 * Configures the value marks on a chart: an internal label held as a child ChartMarkLabel, an
 * external mark kind, a number format, a font and a back color. It saves these to and loads them
 * from a "ChartMark" element that holds scalar attributes, a "Font" child and an "Internal" child.
 * The internal label can come from two places: an integer "Internal" attribute and a nested
 * "Internal" element. The element is read second, so it wins when both are present. Child labels
 * are always made through the chart item's Factory, both at construction and when a full load
 * replaces them.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Attribute;
using System.Xml;
using CyraVex.Document.Template.Dashboard.UI;
using System.Drawing.Design;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartMark : DashboardSubItem
    {
        #region Attribute

        [SimpleLocalize("Item.Chart.ChartLabel.Enabled", "Item.Chart.ChartLabel.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled { get; set; }

        [SimpleLocalize("Item.Chart.ChartMark.Internal", "Item.Chart.ChartMark.Internal.Description")]
        [SimpleOrder(2)]
        public ChartMarkLabel Internal { get; set; }

        [SimpleLocalize("Item.Chart.ChartMark.External", "Item.Chart.ChartMark.External.Description")]
        [SimpleOrder(3)]
        public Enums.Item.ChartExternalMark External { get; set; }

        [SimpleLocalize("Item.Chart.ChartMark.Format", "Item.Chart.ChartMark.Format.Description")]
        [SimpleOrder(4)]
        public String Format { get; set; }

        [SimpleLocalize("Item.Chart.ChartMark.Font", "Item.Chart.ChartMark.Font.Description")]
        [SimpleOrder(5)]
        public FontInfo Font { get; set; }

        [SimpleLocalize("Item.Chart.ChartMark.BackColor", "Item.Chart.ChartMark.BackColor.Description")]
        [SimpleOrder(6)]
        [Editor(typeof(ColorTransparencyEditor), typeof(UITypeEditor))]
        public System.Drawing.Color BackColor { get; set; }

        #endregion 

        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        public const string Tag = "ChartMark";

        /// <summary>
        /// Internal is made through the item's factory rather than with new, matching how ReadXml
        /// replaces it during a full load.
        /// </summary>
        public ChartMark(ChartItem item) : base(item)
        {
            Enabled = true;
            Internal = (ChartMarkLabel)item.Factory.GetSubItem(ChartMarkLabel.Tag, item);
            External = Enums.Item.ChartExternalMark.Percent;
            // "#0.0" shows at least one integer digit and exactly one decimal. For example, 7.25
            // is shown as "7.3" and 0.04 as "0.0".
            Format = "#0.0";
            Font = new FontInfo();
            BackColor = System.Drawing.Color.White;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, Tag);

            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            // A missing External attribute falls back to the integer 1 before the cast to the
            // enum.
            External = (Enums.Item.ChartExternalMark)XmlUtil.ToInt32(reader.GetAttribute("External"), 1);
            // Format is taken as is, with no fallback to the constructor's "#0.0" when the
            // attribute is missing.
            Format = reader.GetAttribute("Format");
            BackColor = XmlUtil.ToColor(reader.GetAttribute("BackColor"), System.Drawing.Color.White);

            Int32 i;
            // The "Internal" attribute packs on/off and type into one integer. -1, used for a
            // missing attribute, leaves the label alone. 0 turns the label off. Any n greater than
            // 0 turns it on with type n minus 1. For example, "3" gives Enabled true and Type
            // (ChartInternalMark)2.
            if ((i = XmlUtil.ToInt32(reader.GetAttribute("Internal"), -1)) != -1)
            {
                if (i > 0)
                {
                    Internal.Enabled = true;
                    Internal.Type = (Enums.Item.ChartInternalMark)(--i);
                }
                else
                {
                    Internal.Enabled = false;
                }
            }

            XmlUtil.ReadTo(reader, "Font");
            if (!reader.IsEmptyElement)
                Font = new FontInfo(reader);
            // The reader looks for an "Internal" child, bounded by this element's Tag. Checking
            // reader.Name afterwards confirms it actually landed on that child before reading it.
            XmlUtil.ReadTo(reader, "Internal", Tag);
            if (reader.Name == "Internal" && !reader.IsEmptyElement)
            {
                // In a full load, a fresh label from the factory replaces the current one, so
                // values taken from the "Internal" attribute above do not carry over. In a
                // style-only load, the existing label is updated in place.
                if (!styleOnly)
                    Internal = (ChartMarkLabel)Item.Factory.GetSubItem(ChartMarkLabel.Tag, Item);
                Internal.ReadXml(reader, styleOnly);
            }

        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));
            // External is written as its integer value, which is what ReadXml casts back.
            writer.WriteAttributeString("External", XmlUtil.ToString((int)External));
            writer.WriteAttributeString("Format", Format);
            writer.WriteAttributeString("BackColor", XmlUtil.ToString(BackColor));

            writer.WriteStartElement("Font");
            if (Font != null) Font.WriteXml(writer);
            writer.WriteEndElement();

            // The nested Internal element is written and the packed "Internal" attribute is not,
            // so saved files use only the element form. styleOnly is passed down to the label.
            writer.WriteStartElement("Internal");
            if (Internal != null) Internal.WriteXml(writer, styleOnly);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        public override string ToString()
        {
            return String.Empty;
        }
    }
}

/*
 * Holds the on/off switch and font for a chart's bubble labels, and saves them to and loads them
 * from a "ChartBubbleLabel" XML element. The font child is written as a "Font" element, and on
 * load it is replaced only when that element has content. The property grid makes the font
 * read-only whenever the labels are switched off. The styleOnly flag has no effect here, so both
 * modes handle every value.
 */
using System;
using System.ComponentModel;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Types.Attribute;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartBubbleLabel : DashboardSubItem
    {
        #region Attribute

        [SimpleLocalize("Item.Chart.ChartBubbleLabel.Enabled", "Item.Chart.ChartBubbleLabel.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled { get; set; }

        [SimpleLocalize("Item.Chart.ChartBubbleLabel.Font", "Item.Chart.ChartBubbleLabel.Font.Description")]
        [SimpleOrder(2)]
        [SimpleMethod("Font_Method")]
        public FontInfo Font { get; set; }

        /// <summary>
        /// The SimpleMethod attribute on Font names this method by string, so renaming one without
        /// the other breaks the read-only link.
        /// </summary>
        private void Font_Method(CyraVex.Types.Attribute.SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        #endregion

        [Browsable(false)]
        public new ChartItem Item { get { return (ChartItem)base.Item; } }

        public const string Tag = "ChartBubbleLabel";

        public ChartBubbleLabel(ChartItem item)
            : base(item)
        {
            Enabled = true;
            Font = new FontInfo();
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            ReadXml(reader, false);
        }

        public override void ReadXml(System.Xml.XmlReader reader, bool styleOnly)
        {
            // Enabled is read before moving on to "Font", because attributes are only available
            // while the reader sits on the ChartBubbleLabel element.
            XmlUtil.ReadTo(reader, Tag);

            Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);

            XmlUtil.ReadTo(reader, "Font");
            // An empty "Font" element, which WriteXml emits when Font is null, leaves the font set
            // earlier, such as the constructor's new FontInfo.
            if (!reader.IsEmptyElement)
                Font = new FontInfo(reader);
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        public override void WriteXml(System.Xml.XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(Enabled));

            writer.WriteStartElement("Font");
            // The Font element is always written, even with no content, so the reader can always
            // find it.
            if (Font != null) Font.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        public override string ToString()
        {
            return String.Empty;
        }
    }
}

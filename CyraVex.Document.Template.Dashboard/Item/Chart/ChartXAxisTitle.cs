/*
 * Holds the title for a chart's X axis: an enabled flag, a placement and a font. The text itself
 * is kept in the parent ChartItem's Globalization store under a per-instance Id. The title starts
 * disabled, and while it is disabled its Text, Placement and Font are offered read-only through
 * their SimpleMethod callbacks. ReadXml and WriteXml move the flag and placement as attributes of
 * a ChartXAxisTitle element and the font as a nested Font element; styleOnly only decides whether
 * the Id goes along.
 */
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using System;
using System.ComponentModel;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Enums.Item;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartXAxisTitle : DashboardSubItem
    {
        #region Properties fields
        /// <summary>
        /// Hidden from the grid by Browsable(false), yet it decides whether the other three
        /// properties can be edited.
        /// </summary>
        private Boolean enabled;
        private ChartXAxisTitlePlacement placement;
        private FontInfo font;
        #endregion
        #region Properties Setters and Getters

        [SimpleLocalize("Item.Chart.ChartXAxisTitle.Enabled", "Item.Chart.ChartXAxisTitle.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public Boolean Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        [SimpleLocalize("Item.Chart.ChartXAxisTitle.Text", "Item.Chart.ChartXAxisTitle.Text.Description")]
        [SimpleOrder(2), SimpleMethod("Text_Method")]
        public String Text
        {
            // Keyed by this title's private Id, so the text follows whatever Id ReadXml restored.
            get { return this.Item.Globalization.GetString(this.Id, "Globalization.Chart.XAxis.Title"); }
            set { this.Item.Globalization.SetString(this.Id, "Globalization.Chart.XAxis.Title", value); }
        }
        /// <summary>
        /// Text, Placement and Font each become read-only while Enabled is false, through three
        /// identical callbacks.
        /// </summary>
        private void Text_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartXAxisTitle.Placement", "Item.Chart.ChartXAxisTitle.Placement.Description")]
        [SimpleOrder(3), SimpleMethod("Placement_Method")]
        public ChartXAxisTitlePlacement Placement
        {
            get { return this.placement; }
            set { this.placement = value; }
        }
        private void Placement_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartXAxisTitle.Font", "Item.Chart.ChartXAxisTitle.Font.Description")]
        [SimpleOrder(4), SimpleMethod("Font_Method")]
        public FontInfo Font
        {
            get { return this.font; }
            set { this.font = value; }
        }
        private void Font_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }
        #endregion

        [Browsable(false)]
        public new ChartItem Item
        {
            get { return (ChartItem)base.Item; }
        }

        /// <summary>
        /// A private field, unlike ChartSerie's public Id. It is set to a new GUID here and
        /// replaced from the XML unless styleOnly is set.
        /// </summary>
        private String Id;

        public const String Tag = "ChartXAxisTitle";

        public ChartXAxisTitle(ChartItem item)
            : base(item)
        {
            this.Id = Guid.NewGuid().ToString();
            // Starts disabled, and ReadXml also falls back to false when the Enabled attribute is
            // missing.
            this.Enabled = false;
            this.Placement = ChartXAxisTitlePlacement.Center;
            this.Font = new FontInfo();
        }

        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, Boolean styleOnly)
        {
            XmlUtil.ReadTo(reader, ChartXAxisTitle.Tag);
            // Style-only reads keep this title's own Id, and therefore its own text; a missing Id
            // attribute keeps it too.
            if (!styleOnly)
                this.Id = reader.GetAttribute("Id") ?? this.Id;
            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            // The placement is stored as an integer, with 1 as the fallback for a missing
            // attribute.
            this.Placement = (ChartXAxisTitlePlacement)XmlUtil.ToInt32(reader.GetAttribute("Placement"), 1);
            XmlUtil.ReadTo(reader, "Font");
            // A non-empty Font element is read by the FontInfo constructor that takes the reader;
            // an empty one keeps the current font. styleOnly does not affect the font.
            if (!reader.IsEmptyElement)
                this.Font = new FontInfo(reader);
        }

        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, Boolean styleOnly)
        {
            writer.WriteStartElement(ChartXAxisTitle.Tag);
            if (!styleOnly)
                writer.WriteAttributeString("Id", this.Id);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Placement", XmlUtil.ToString((int)this.Placement));
            writer.WriteStartElement("Font");
            // The Font element is always written, and left empty when Font is null, which ReadXml
            // then skips.
            if (this.Font != null)
                this.Font.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override String ToString()
        {
            // Returns an empty string instead of the type name.
            return string.Empty;
        }
    }
}

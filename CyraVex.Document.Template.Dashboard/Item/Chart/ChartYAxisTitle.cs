/*
 * Holds the title for a chart's Y axis: an enabled flag, a placement and a font. The text itself
 * is kept in the parent ChartItem's Globalization store under a per-instance Id. Unlike the X-axis
 * title, this title starts enabled, and while it is disabled its Text, Placement and Font are
 * offered read-only. ReadXml and WriteXml store the flag and placement as attributes of a
 * ChartYAxisTitle element and the font as a nested Font element; styleOnly only controls whether
 * the Id is included.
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
    public class ChartYAxisTitle : DashboardSubItem
    {
        #region Properties fields
        /// <summary>
        /// Not browsable itself, but it gates editing of Text, Placement and Font.
        /// </summary>
        private Boolean enabled;
        private ChartYAxisTitlePlacement placement;
        private FontInfo font;
        #endregion
        #region Properties Setters and Getters

        [SimpleLocalize("Item.Chart.ChartYAxisTitle.Enabled", "Item.Chart.ChartYAxisTitle.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public Boolean Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        [SimpleLocalize("Item.Chart.ChartYAxisTitle.Text", "Item.Chart.ChartYAxisTitle.Text.Description")]
        [SimpleOrder(2), SimpleMethod("Text_Method")]
        public String Text
        {
            // The text is stored per instance in Globalization, keyed by the private Id.
            get { return this.Item.Globalization.GetString(this.Id, "Globalization.Chart.YAxis.Title"); }
            set { this.Item.Globalization.SetString(this.Id, "Globalization.Chart.YAxis.Title", value); }
        }
        /// <summary>
        /// Text, Placement and Font all turn read-only when Enabled is false.
        /// </summary>
        private void Text_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartYAxisTitle.Placement", "Item.Chart.ChartYAxisTitle.Placement.Description")]
        [SimpleOrder(3), SimpleMethod("Placement_Method")]
        public ChartYAxisTitlePlacement Placement
        {
            get { return this.placement; }
            set { this.placement = value; }
        }
        private void Placement_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartYAxisTitle.Font", "Item.Chart.ChartYAxisTitle.Font.Description")]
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
        /// Generated in the constructor and overwritten by ReadXml from the Id attribute unless
        /// styleOnly is set.
        /// </summary>
        private String Id;

        public const String Tag = "ChartYAxisTitle";

        public ChartYAxisTitle(ChartItem item)
            : base(item)
        {
            this.Id = Guid.NewGuid().ToString();
            // Enabled by default, and ReadXml likewise treats a missing Enabled attribute as true.
            this.Enabled = true;
            this.Placement = ChartYAxisTitlePlacement.Middle;
            this.Font = new FontInfo();
        }

        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, Boolean styleOnly)
        {
            XmlUtil.ReadTo(reader, ChartYAxisTitle.Tag);
            // In style-only mode the Id stays as it is, so this title keeps its own text key.
            if (!styleOnly)
                this.Id = reader.GetAttribute("Id") ?? this.Id;
            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            // The placement is read as an integer and cast, with 1 as the fallback.
            this.Placement = (ChartYAxisTitlePlacement)XmlUtil.ToInt32(reader.GetAttribute("Placement"), 1);
            XmlUtil.ReadTo(reader, "Font");
            // Only a non-empty Font element replaces the font, by building a FontInfo from the
            // reader; an empty element leaves the existing font.
            if (!reader.IsEmptyElement)
                this.Font = new FontInfo(reader);
        }

        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, Boolean styleOnly)
        {
            writer.WriteStartElement(ChartYAxisTitle.Tag);
            if (!styleOnly)
                writer.WriteAttributeString("Id", this.Id);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Placement", XmlUtil.ToString((int)this.Placement));
            writer.WriteStartElement("Font");
            // The Font element is written even when Font is null, as an empty element that ReadXml
            // ignores.
            if (this.Font != null)
                this.Font.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override String ToString()
        {
            // Returns an empty string rather than the type name.
            return string.Empty;
        }
    }
}

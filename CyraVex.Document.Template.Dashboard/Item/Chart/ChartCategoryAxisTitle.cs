/*
 * Holds a chart's category-axis title: whether it is shown, its placement, its font, and its text.
 * The text is not stored in this object; it lives in the owner's Globalization store, keyed by
 * this object's Id. Each new instance gets a GUID Id, and a full read replaces it with the stored
 * Id, so the text stays bound to the saved document. Every editable property names a SimpleMethod
 * hook that makes it read-only while Enabled is false. ReadXml and WriteXml handle one
 * ChartCategoryAxisTitle element with a Font child, and leave the Id out in style-only mode.
 */
using System;
using System.Text;
using CyraVex.Document.Template.Dashboard.Design.Item;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using System.Drawing;
using CyraVex.Types.Util;
using System.Xml;
using System.Data;
using CyraVex.Types.Format;
using CyraVex.Document.Template.Dashboard.UI;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartCategoryAxisTitle : Base.DashboardSubItem
    {
        #region 父节点
        /// <summary>
        /// 父节点
        /// </summary>
        [Browsable(false)]
        public new ChartItem Item
        {
            get
            {
                return (ChartItem)base.Item;
            }
        }
        #endregion
        #region 属性
        public const string Tag = "ChartCategoryAxisTitle";

        /// <summary>
        /// The key this title uses in the owner's Globalization store. It is not exposed as a
        /// property and travels only through the Id attribute.
        /// </summary>
        private string Id;

        private bool enabled;

        [SimpleLocalize("Item.Chart.ChartCategoryAxisTitle.Enabled", "Item.Chart.ChartCategoryAxisTitle.Enabled.Description"), SimpleOrder(1), Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [SimpleLocalize("Item.Chart.ChartCategoryAxisTitle.Text", "Item.Chart.ChartCategoryAxisTitle.Text.Description"), SimpleOrder(2)]
        [SimpleMethod("Text_Method")]
        public string Text
        {
            // Text is read and written through Item.Globalization, using Id plus a fixed key
            // string. Two titles with the same Id would therefore share one text.
            get { return this.Item.Globalization.GetString(Id, "Globalization.Chart.CategoryAxis.Title"); }
            set
            {
                this.Item.Globalization.SetString(Id, "Globalization.Chart.CategoryAxis.Title", value);
            }
        }
        private void Text_Method(SimpleAttributes sa)
        {
            // Editability is worked out from Enabled each time the hook runs, so switching Enabled
            // changes it with no other bookkeeping.
            sa.IsReadOnly = !Enabled;
        }

        private Enums.Item.ChartXAxisTitlePlacement placement;

        [SimpleLocalize("Item.Chart.ChartCategoryAxisTitle.Placement", "Item.Chart.ChartCategoryAxisTitle.Placement.Description"), SimpleOrder(3)]
        [SimpleMethod("Placement_Method")]
        public Enums.Item.ChartXAxisTitlePlacement Placement
        {
            get { return placement; }
            set { placement = value; }
        }
        private void Placement_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }
        private FontInfo font;

        [SimpleLocalize("Item.Chart.ChartCategoryAxisTitle.Font", "Item.Chart.ChartCategoryAxisTitle.Font.Description"), SimpleOrder(4)]
        [SimpleMethod("Font_Method")]
        public FontInfo Font
        {
            get { return font; }
            set { font = value; }
        }
        private void Font_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }
        #endregion

        #region 构造函数
        public ChartCategoryAxisTitle(ChartItem item)
            : base(item)
        {
            // 初始化
            this.Id = Guid.NewGuid().ToString();
            this.Enabled = false;
            this.Placement = Enums.Item.ChartXAxisTitlePlacement.Center;
            this.Font = new FontInfo();
        }
        #endregion

        #region 读取
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }
        /// <summary>
        /// 读取XML
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            XmlUtil.ReadTo(reader, ChartCategoryAxisTitle.Tag);

            if (!styleOnly)
            {
                // If the element has no Id attribute, the generated GUID is kept instead of null,
                // so Text still has a key. Style-only reads skip this step, so applying a style
                // does not rebind the text.
                this.Id = reader.GetAttribute("Id") ?? this.Id;
            }
            // Enabled and Placement are read in both modes. A missing attribute falls back to
            // false, or to the integer 1 for the enum cast.
            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            this.Placement = (Enums.Item.ChartXAxisTitlePlacement)XmlUtil.ToInt32(reader.GetAttribute("Placement"), 1);

            XmlUtil.ReadTo(reader, "Font");
            // An empty Font element keeps the current font.
            if (!reader.IsEmptyElement)
            {
                this.Font = new FontInfo(reader);
            }
        }
        #endregion

        #region 写入
        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }
        /// <summary>
        /// 写入XML
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(ChartCategoryAxisTitle.Tag);

            // The Id is left out of style-only output, matching ReadXml, so a style copied onto
            // another title carries no text key.
            if (!styleOnly)
            {
                writer.WriteAttributeString("Id", this.Id);
            }
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Placement", XmlUtil.ToString((int)this.Placement));

            writer.WriteStartElement("Font");
            if (this.Font != null)
            {
                this.Font.WriteXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
        #endregion

        #region ToString()
        public override string ToString()
        {
            return string.Empty;
        }
        #endregion
    }
}

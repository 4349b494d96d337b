/*
 * Holds the main chart title: an enable flag, text, placement, alignment, margin and font. The
 * text is not stored in this object; it lives in the owner's Globalization store, keyed by a
 * per-instance GUID Id. A full read replaces that Id with the stored one, and style-only reads and
 * writes leave it out. Every editable property names a SimpleMethod hook that makes it read-only
 * while Enabled is false. The title is saved as one ChartTitle element with attributes and a Font
 * child, and ReadXml only replaces the font when that child has content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartTitle : Base.DashboardSubItem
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
        public const string Tag = "ChartTitle";

        /// <summary>
        /// The key this title uses in the owner's Globalization store. It is not exposed as a
        /// property and travels only through the Id attribute.
        /// </summary>
        private string Id;

        private bool enabled;

        /// <summary>
        /// Hidden from the property list by Browsable(false). Each of the other properties' hooks
        /// reads it to lock or unlock editing.
        /// </summary>
        [SimpleLocalize("Item.Chart.ChartTitle.Enabled", "Item.Chart.ChartTitle.Enabled.Description", "Property.Category.Detail.ChartTitle"), SimpleOrder(1), Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [SimpleLocalize("Item.Chart.ChartTitle.Text", "Item.Chart.ChartTitle.Text.Description", "Property.Category.Detail.ChartTitle"), SimpleOrder(2)]
        [SimpleMethod("Text_Method")]
        public string Text
        {
            // Text is read and written through Item.Globalization, using Id plus a fixed key
            // string. Two titles with the same Id would share one text.
            get { return this.Item.Globalization.GetString(Id, "Globalization.Chart.Title"); }
            set
            {
                this.Item.Globalization.SetString(Id, "Globalization.Chart.Title", value);
            }
        }
        private void Text_Method(SimpleAttributes sa)
        {
            // Editability is worked out from Enabled each time the hook runs, so switching Enabled
            // needs no further updates.
            sa.IsReadOnly = !Enabled;
        }

        private Enums.Item.ChartTitlePlacement placement;

        [SimpleLocalize("Item.Chart.ChartTitle.Placement", "Item.Chart.ChartTitle.Placement.Description", "Property.Category.Detail.ChartTitle"), SimpleOrder(3)]
        [SimpleMethod("Placement_Method")]
        public Enums.Item.ChartTitlePlacement Placement
        {
            get { return placement; }
            set { placement = value; }
        }
        private void Placement_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private Enums.Item.ChartTitleAlignment alignment;

        [SimpleLocalize("Item.Chart.ChartTitle.Alignment", "Item.Chart.ChartTitle.Alignment.Description", "Property.Category.Detail.ChartTitle"), SimpleOrder(4)]
        [SimpleMethod("Alignment_Method")]
        public Enums.Item.ChartTitleAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
        private void Alignment_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        /// <summary>
        /// A WinForms Padding. The default Padding(24) puts 24 on all four sides.
        /// </summary>
        private Padding margin;

        [SimpleLocalize("Item.Chart.ChartTitle.Margin", "Item.Chart.ChartTitle.Margin.Description", "Property.Category.Detail.ChartTitle"), SimpleOrder(5)]
        [SimpleMethod("Margin_Method")]
        public Padding Margin
        {
            get { return margin; }
            set { margin = value; }
        }
        private void Margin_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private FontInfo font;

        [SimpleLocalize("Item.Chart.ChartTitle.Font", "Item.Chart.ChartTitle.Font.Description", "Property.Category.Detail.ChartTitle"), SimpleOrder(6)]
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
        public ChartTitle(ChartItem item)
            : base(item)
        {
            // 初始化
            this.Id = Guid.NewGuid().ToString();
            this.Enabled = false;
            this.Placement = Enums.Item.ChartTitlePlacement.Top;
            this.Alignment = Enums.Item.ChartTitleAlignment.Left;
            this.Margin = new Padding(24);
            this.Font = new FontInfo();
            // Size 18 applies only to the font built here. A font read from XML replaces the whole
            // object, size included.
            this.Font.Size = 18;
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
            XmlUtil.ReadTo(reader, ChartTitle.Tag);

            if (!styleOnly)
            {
                // If the element has no Id attribute, the generated GUID is kept instead of null,
                // so Text still has a key. Style-only reads skip this step, so applying a style
                // does not rebind the text.
                this.Id = reader.GetAttribute("Id") ?? this.Id;
            }
            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            // Both enums are stored as integers. When the attribute is missing, the fallbacks are
            // 2 for Placement and 0 for Alignment.
            this.Placement = (Enums.Item.ChartTitlePlacement)XmlUtil.ToInt32(reader.GetAttribute("Placement"), 2);
            this.Alignment = (Enums.Item.ChartTitleAlignment)XmlUtil.ToInt32(reader.GetAttribute("Alignment"), 0);
            // XmlUtil.ToPadding parses the text that XmlUtil.ToString writes for Margin. When the
            // attribute is missing, it falls back to the same Padding(24) the constructor uses.
            this.Margin = XmlUtil.ToPadding(reader.GetAttribute("Margin"), new Padding(24));

            XmlUtil.ReadTo(reader, "Font");
            // An empty Font element, which is written when Font is null, keeps the current font.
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
            writer.WriteStartElement(ChartTitle.Tag);

            // The Id is left out of style-only output, matching ReadXml, so a copied style does
            // not carry a text key onto another title.
            if (!styleOnly)
            {
                writer.WriteAttributeString("Id", this.Id);
            }
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Placement", XmlUtil.ToString((int)this.Placement));
            writer.WriteAttributeString("Alignment", XmlUtil.ToString((int)this.Alignment));
            writer.WriteAttributeString("Margin", XmlUtil.ToString(this.Margin));

            // The Font wrapper is always written and left empty for a null font, which ReadXml
            // treats as "keep the current font".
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

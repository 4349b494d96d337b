/*
 * Holds the category-axis settings of a chart: an axis color, plus a title and a label that are
 * each built through the owning chart's factory. The constructor fills all three with defaults.
 * ReadXml and WriteXml save and load them as one ChartCategoryAxis element that wraps a Title and
 * a Label child. Each child hands its contents to the matching sub-object's own ReadXml or
 * WriteXml. The styleOnly flag is passed down, so a style-only read keeps the existing sub-objects
 * and only overwrites what their own style-only reads cover.
 */
using System.ComponentModel;
using System.Xml;
using CyraVex.Types.Util;
using System.Drawing;
using CyraVex.Types.Attribute;
using CyraVex.Types;
using CyraVex.Document.Template.Dashboard.UI;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    public class ChartCategoryAxis : Base.DashboardSubItem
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
                // Casts the base owner back to ChartItem; the constructor hands a ChartItem to the
                // base, so the cast matches instances built here.
                return (ChartItem)base.Item;
            }
        }
        #endregion
        #region 属性

        public const string Tag = "ChartCategoryAxis";

        private ChartCategoryAxisTitle title;

        [SimpleLocalize("Item.Chart.ChartCategoryAxis.Title", "Item.Chart.ChartCategoryAxis.Title.Description", "Property.Category.Detail.ChartCategoryAxis"), SimpleOrder(1)]
        public ChartCategoryAxisTitle Title
        {
            get { return title; }
            set { title = value; }
        }

        private ChartCategoryAxisLabel label;

        [SimpleLocalize("Item.Chart.ChartCategoryAxis.Label", "Item.Chart.ChartCategoryAxis.Label.Description", "Property.Category.Detail.ChartCategoryAxis"), SimpleOrder(2)]
        public ChartCategoryAxisLabel Label
        {
            get { return label; }
            set { label = value; }
        }

        private Color color;

        [SimpleLocalize("Item.Chart.ChartCategoryAxis.Color", "Item.Chart.ChartCategoryAxis.Color.Description", "Property.Category.Detail.ChartCategoryAxis"), SimpleOrder(3)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        #endregion

        #region 构造函数
        public ChartCategoryAxis(ChartItem item)
            : base(item)
        {
            // 初始化
            this.Title = (ChartCategoryAxisTitle)item.Factory.GetSubItem("ChartCategoryAxisTitle", item);
            this.Label = (ChartCategoryAxisLabel)item.Factory.GetSubItem("ChartCategoryAxisLabel", item);
            // This grey is the same value ReadXml passes as the fallback for the Color attribute.
            this.Color = Color.FromArgb(0x66, 0x66, 0x66);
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
            // Moves the reader to the ChartCategoryAxis element so its attributes can be read.
            // XmlReader only moves forward, so the Title and then the Label child must follow in
            // that order.
            XmlUtil.ReadTo(reader, ChartCategoryAxis.Tag);

            this.Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(0x66, 0x66, 0x66));

            XmlUtil.ReadTo(reader, "Title");
            // An empty Title element, which WriteXml produces when Title is null, leaves the
            // current Title object untouched.
            if (!reader.IsEmptyElement)
            {
                // A full read swaps in a fresh factory-built title before filling it. A style-only
                // read reuses the current object, so values the child skips in style-only mode,
                // such as the title's Id, are kept.
                if (!styleOnly)
                {
                    this.Title = (ChartCategoryAxisTitle)Item.Factory.GetSubItem(ChartCategoryAxisTitle.Tag, Item);
                }
                this.Title.ReadXml(reader, styleOnly);
            }

            // Same rule as for Title: an empty Label element keeps the current label, and only a
            // full read creates a new one first.
            XmlUtil.ReadTo(reader, "Label");
            if (!reader.IsEmptyElement)
            {
                if (!styleOnly)
                {
                    this.Label = (ChartCategoryAxisLabel)Item.Factory.GetSubItem(ChartCategoryAxisLabel.Tag, Item);
                }
                this.Label.ReadXml(reader, styleOnly);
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
            // Mirrors ReadXml. Both wrapper elements are always written, and each is left empty
            // when its sub-object is null, which ReadXml treats as "keep the current one".
            writer.WriteStartElement(ChartCategoryAxis.Tag);

            writer.WriteAttributeString("Color", XmlUtil.ToString(this.Color));

            writer.WriteStartElement("Title");
            if (this.Title != null)
            {
                this.Title.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Label");
            if (this.Label != null)
            {
                this.Label.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
        #endregion

        #region ToString()
        /// <summary>
        /// Returns an empty string instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
        #endregion
    }
}

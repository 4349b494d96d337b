/*
 * Holds the font and text orientation used for a chart's category-axis labels. It is saved as a
 * ChartCategoryAxisLabel element with an Orientation attribute and a Font child. The constructor
 * sets a default FontInfo and vertical orientation. ReadXml always overwrites the orientation, but
 * replaces the font only when the Font element has content. The styleOnly flag is accepted, but it
 * does not change what this class reads or writes.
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
    public class ChartCategoryAxisLabel : Base.DashboardSubItem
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

        public const string Tag = "ChartCategoryAxisLabel";

        private FontInfo font;

        [SimpleLocalize("Item.Chart.ChartCategoryAxisLabel.Font", "Item.Chart.ChartCategoryAxisLabel.Font.Description"), SimpleOrder(1)]
        public FontInfo Font
        {
            get { return font; }
            set { font = value; }
        }

        private Enums.Item.ChartAxisLabelOrientation orientation;

        [SimpleLocalize("Item.Chart.ChartCategoryAxisLabel.Orientation", "Item.Chart.ChartCategoryAxisLabel.Orientation.Description"), SimpleOrder(2)]
        public Enums.Item.ChartAxisLabelOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
        #endregion

        #region 构造函数
        public ChartCategoryAxisLabel(ChartItem item)
            : base(item)
        {
            // 初始化
            this.Font = new FontInfo();
            this.Orientation = Enums.Item.ChartAxisLabelOrientation.Vertical;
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
            XmlUtil.ReadTo(reader, ChartCategoryAxisLabel.Tag);

            // The enum is stored as its integer value, with 0 given as the fallback when the
            // attribute is absent. A cast from int accepts any integer, including values with no
            // named member.
            this.Orientation = (Enums.Item.ChartAxisLabelOrientation)XmlUtil.ToInt32(reader.GetAttribute("Orientation"), 0);

            XmlUtil.ReadTo(reader, "Font");
            // An empty Font element, which WriteXml emits for a null font, keeps the current
            // FontInfo instead of building a new one from the reader.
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
            writer.WriteStartElement(ChartCategoryAxisLabel.Tag);

            // Written as an integer so that ReadXml can cast it straight back to the same enum.
            writer.WriteAttributeString("Orientation", XmlUtil.ToString((int)this.Orientation));

            // The Font wrapper is always written, even when Font is null, so the element layout
            // ReadXml steps through stays the same.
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

/*
 * Holds the value labels drawn for a chart series: whether they are shown, a label type, a number
 * format string and a font. It starts enabled, with the default number format from DefaultFormat
 * and a font whose color is Color.Empty. ReadXml and WriteXml handle one ChartSerieLabel element
 * with Enabled, Type and Format attributes and a Font child. The styleOnly flag is accepted but
 * changes nothing here. Type, Format and Font each name a SimpleMethod hook that makes them
 * read-only while Enabled is false.
 */
using System;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Design.Item;
using System.ComponentModel;
using CyraVex.Types.Util;
using System.Xml;
using CyraVex.Types;
using CyraVex.Types.Format;
using CyraVex.Document.Template.Dashboard.UI;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartSerieLabel : Base.DashboardSubItem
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

        public const string Tag = "ChartSerieLabel";

        private bool enabled;

        /// <summary>
        /// Hidden from the property list by Browsable(false). The hooks of the other properties
        /// read it to decide whether those properties can be edited.
        /// </summary>
        [SimpleLocalize("Item.Chart.ChartSerieLabel.Enabled", "Item.Chart.ChartSerieLabel.Enabled.Description"), SimpleOrder(1), Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private Enums.Item.ChartSerieLabelType type;

        [SimpleLocalize("Item.Chart.ChartSerieLabel.Type", "Item.Chart.ChartSerieLabel.Type.Description"), SimpleOrder(2)]
        [SimpleMethod("Type_Method")]
        public Enums.Item.ChartSerieLabelType Type
        {
            get { return type; }
            set { type = value; }
        }
        private void Type_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private string format;

        [SimpleLocalize("Item.Chart.ChartSerieLabel.Format", "Item.Chart.ChartSerieLabel.Format.Description"), SimpleOrder(3)]
        [SimpleMethod("Format_Method")]
        public string Format
        {
            get { return format; }
            set { format = value; }
        }
        private void Format_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private FontInfo font;

        [SimpleLocalize("Item.Chart.ChartSerieLabel.Font", "Item.Chart.ChartSerieLabel.Font.Description"), SimpleOrder(4)]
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
        public ChartSerieLabel(ChartItem item)
            : base(item)
        {
            // 初始化
            this.Enabled = true;
            this.Type = Enums.Item.ChartSerieLabelType.Solid;
            this.Format = DefaultFormat.GetDefaultNumberFormat();
            this.Font = new FontInfo();
            // The new font's color is cleared to Color.Empty, so the label starts with no explicit
            // color of its own.
            this.Font.Color = System.Drawing.Color.Empty;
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
            XmlUtil.ReadTo(reader, ChartSerieLabel.Tag);

            // A missing Enabled attribute gives true, which matches the constructor's default.
            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), true);
            // The type is stored as an integer, with 0 as the fallback for the enum cast.
            this.Type = (Enums.Item.ChartSerieLabelType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            // Format is taken as-is. When the attribute is absent, GetAttribute returns null, and
            // that null replaces the constructor's default format.
            this.Format = reader.GetAttribute("Format");

            XmlUtil.ReadTo(reader, "Font");
            // An empty Font element keeps the current font. A font read from XML replaces the
            // whole object, including the cleared color.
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
            writer.WriteStartElement(ChartSerieLabel.Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.Type));
            // Format is written as raw text, so ReadXml gets back exactly this string.
            writer.WriteAttributeString("Format", this.Format);

            // The Font wrapper is always written and left empty for a null font, matching the
            // empty-element check in ReadXml.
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

/*
 * Holds the marker settings of a chart series: an enable flag, a shape kind, a width, a fill
 * color, and an optional outline with its own color. It is saved as a single ChartSerieShape
 * element that has only attributes and no children. Every property names a SimpleMethod hook that
 * sets read-only from Enabled. The outline color's hook also requires Outline to be on. When the
 * outline color is empty, that hook copies the color of the owner's series whose Shape is this
 * very object.
 */
using CyraVex.Document.Template.Dashboard.Design.Item;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using System.Drawing;
using CyraVex.Types.Util;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Design;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartSerieShape : Base.DashboardSubItem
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

        public const string Tag = "ChartSerieShape";

        /// <summary>
        /// Hidden from the property list; the hooks of the other properties read it to decide
        /// whether those properties can be edited.
        /// </summary>
        private bool enabled;
        [SimpleLocalize("Item.Chart.ChartSerieShape.Enabled", "Item.Chart.ChartSerieShape.Enabled.Description"), SimpleOrder(1), Browsable(false)]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private Enums.Item.ChartSerieShape shape;
        [SimpleLocalize("Item.Chart.ChartSerieShape.Shape", "Item.Chart.ChartSerieShape.Shape.Description"), SimpleOrder(2)]
        [SimpleMethod("Shape_Method")]
        public Enums.Item.ChartSerieShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }
        private void Shape_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private double width;
        [SimpleLocalize("Item.Chart.ChartSerieShape.Width", "Item.Chart.ChartSerieShape.Width.Description"), SimpleOrder(3)]
        [SimpleMethod("Width_Method")]
        public double Width
        {
            get { return width; }
            set { width = value; }
        }
        private void Width_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private Color color;
        [SimpleLocalize("Item.Chart.ChartSerieShape.Color", "Item.Chart.ChartSerieShape.Color.Description"), SimpleOrder(4)]
        [SimpleMethod("Color_Method")]
        [Editor(typeof(ColorTransparencyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        private void Color_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private bool outline;
        [SimpleLocalize("Item.Chart.ChartSerieShape.Outline", "Item.Chart.ChartSerieShape.Outline.Description"), SimpleOrder(5)]
        [SimpleMethod("Color_Method")]
        public bool Outline
        {
            get { return outline; }
            set { outline = value; }
        }
        private void Outline_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !Enabled;
        }

        private Color outlineColor;
        [SimpleLocalize("Item.Chart.ChartSerieShape.OutlineColor", "Item.Chart.ChartSerieShape.OutlineColor.Description"), SimpleOrder(5)]
        [SimpleMethod("OutlineColor_Method")]
        public Color OutlineColor
        {
            get { return outlineColor; }
            set { outlineColor = value; }
        }
        private void OutlineColor_Method(SimpleAttributes sa)
        {
            // The outline color can be edited only when both the shape and its outline are
            // enabled.
            sa.IsReadOnly = !(Enabled && this.outline);

            // When Outline is on and the outline color is Empty, the hook fills the color in, so
            // running it can change state as well as editability. Example: with two series where
            // Series[1].Shape is this object, OutlineColor becomes Series[1].Color.
            if (this.Outline)
            {
                if (this.OutlineColor.IsEmpty
                    && this.Item.Series != null)
                {
                    // The comparison is by reference, so only a series holding this exact instance
                    // matches. If several series hold it, the loop keeps going and the last match
                    // wins.
                    for (int i = 0; i < this.Item.Series.Length; i++)
                    {
                        if (this.Item.Series[i].Shape == this)
                        {
                            this.OutlineColor = this.Item.Series[i].Color;
                        }
                    }
                }
            }
        }
        #endregion

        #region 构造函数
        public ChartSerieShape(ChartItem item)
            : base(item)
        {
            // 初始化
            this.Enabled = false;
            this.Shape = Enums.Item.ChartSerieShape.Shape10;
            // The default width of 2 is also the fallback ReadXml uses.
            this.Width = 2;
            this.Color = Color.Empty;
            this.Outline = false;
            // The outline color starts as White, not Empty, so the hook takes a series color only
            // after OutlineColor has been set to Empty.
            this.OutlineColor = Color.White;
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
            XmlUtil.ReadTo(reader, ChartSerieShape.Tag);

            this.Enabled = XmlUtil.ToBool(reader.GetAttribute("Enabled"), false);
            // The shape is stored as its integer value, and 9 is the fallback integer cast to the
            // enum when the attribute is missing.
            this.Shape = (Enums.Item.ChartSerieShape)XmlUtil.ToInt32(reader.GetAttribute("Shape"), 9);
            this.Width = XmlUtil.ToDouble(reader.GetAttribute("Width"), 2);
            this.Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.Empty);
            this.Outline = XmlUtil.ToBool(reader.GetAttribute("Outline"), false);
            // Every value comes from attributes on the start element, so the reader is not moved
            // past it.
            this.OutlineColor = XmlUtil.ToColor(reader.GetAttribute("OutlineColor"), Color.White);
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
            // Writes the same six attributes that ReadXml reads. styleOnly makes no difference
            // here.
            writer.WriteStartElement(ChartSerieShape.Tag);

            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Shape", XmlUtil.ToString((int)this.Shape));
            writer.WriteAttributeString("Width", XmlUtil.ToString(this.Width));
            writer.WriteAttributeString("Color", XmlUtil.ToString(this.Color));
            writer.WriteAttributeString("Outline", XmlUtil.ToString(this.Outline));
            writer.WriteAttributeString("OutlineColor", XmlUtil.ToString(this.OutlineColor));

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

/*
 * Holds the settings of one chart series that belongs to a ChartItem, and saves or restores them
 * as a ChartSerie XML element. The constructor fills every setting with a default and takes its
 * Label and Shape sub-items from the parent item's Factory. ReadXml and WriteXml then move the
 * flat settings as attributes and the two sub-items as nested Shape and Label elements, in the
 * same order both ways. The series title has no field of its own: it lives in the parent item's
 * Globalization store under this series' Id, so that Id has to survive a save and reload. The
 * private callbacks named by the SimpleMethod attributes decide, per property, whether it is
 * shown, mostly from the series Type.
 */
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Item.Chart.Design;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Enums.Item;
using CyraVex.Document.Template.Dashboard.Enums.Data;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    public class ChartSerie : DashboardSubItem
    {
        #region Properties fields
        /// <summary>
        /// Series kind; most of the browsability callbacks below switch on it.
        /// </summary>
        private ChartSerieType type;
        /// <summary>
        /// Kept by Axis_Method between 1 and one more than the parent's MixedYAxes count.
        /// </summary>
        private Int32 axis;
        private ChartAggregationType agregation;
        /// <summary>
        /// Used only while the series is a line kind, as DetailLine_Method shows; detailArea below
        /// is the counterpart for bar and area kinds.
        /// </summary>
        private ChartSerieDetailLine lineDetails;
        private ChartSerieDetailArea detailArea;
        private ChartSerieLabel label;
        private ChartSerieShape shape;
        private ChartSerieEdge edge;
        private Int32 width;
        private Int32 gap;
        private Color color;
        private double alpha;
        private Color borderColor;
        private double borderWidth;
        private ChartLineStyle lineStyle;
        private double lineWidth;
        #endregion
        #region Properties Setters and Getters

        [SimpleLocalize("Item.Chart.ChartSerie.Type", "Item.Chart.ChartSerie.Type.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(1), SimpleMethod("Type_Method")]
        public ChartSerieType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        /// <summary>
        /// Type can only be chosen when the parent chart is Mixed. For any other chart type the
        /// property is hidden, and it keeps whatever value it already holds.
        /// </summary>
        private void Type_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = (this.Item.Type == ChartType.Mixed);
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Text", "Item.Chart.ChartSerie.Text.Description")]
        [SimpleOrder(2), SimpleMethod("Text_Method")]
        public String Text
        {
            // The title is read from and written to the parent item's Globalization store under
            // this series' Id. Each series therefore has its own title, and after a load the title
            // follows whatever Id ReadXml restored.
            get { return this.Item.Globalization.GetString(this.Id, "Globalization.Chart.Serie.Title"); }
            set { this.Item.Globalization.SetString(this.Id, "Globalization.Chart.Serie.Title", value); }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Axis", "Item.Chart.ChartSerie.Axis.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(3)]
        [TypeConverter(typeof(ChartSerieSerieConverter)), SimpleMethod("Axis_Method")]
        public Int32 Axis
        {
            get { return this.axis; }
            set { this.axis = value; }
        }
        /// <summary>
        /// This callback changes the value instead of visibility: it clamps Axis into 1..1 +
        /// MixedYAxes.Length, or 1..1 when MixedYAxes is null. With two mixed Y axes the range is
        /// 1..3, so a stored 5 becomes 3 and a stored 0 becomes 1.
        /// </summary>
        private void Axis_Method(SimpleAttributes sa)
        {
            this.Axis = Math.Max(1, Math.Min(1 + (this.Item.MixedYAxes != null ? this.Item.MixedYAxes.Length : 0), this.Axis));
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Agregation", "Item.Chart.ChartSerie.Agregation.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(4)]
        public ChartAggregationType Agregation
        {
            get { return this.agregation; }
            set { this.agregation = value; }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.DetailLine", "Item.Chart.ChartSerie.DetailLine.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(5), SimpleMethod("DetailLine_Method")]
        public ChartSerieDetailLine DetailLine
        {
            get { return this.lineDetails; }
            set { this.lineDetails = value; }
        }
        /// <summary>
        /// DetailLine is offered only for Line and LineSpline series and is hidden for every other
        /// type.
        /// </summary>
        private void DetailLine_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Line:
                case ChartSerieType.LineSpline:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.DetailArea", "Item.Chart.ChartSerie.DetailArea.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(6), SimpleMethod("DetailArea_Method")]
        public ChartSerieDetailArea DetailArea
        {
            get { return this.detailArea; }
            set { this.detailArea = value; }
        }
        /// <summary>
        /// DetailArea is offered for Bar, Area and AreaSpline series, which are the kinds
        /// DetailLine_Method hides.
        /// </summary>
        private void DetailArea_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Bar:
                case ChartSerieType.Area:
                case ChartSerieType.AreaSpline:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Label", "Item.Chart.ChartSerie.Label.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(7)]
        public ChartSerieLabel Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Shape", "Item.Chart.ChartSerie.Shape.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(8)]
        public ChartSerieShape Shape
        {
            get { return this.shape; }
            set { this.shape = value; }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Edge", "Item.Chart.ChartSerie.Edge.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(11), SimpleMethod("Edge_Method")]
        public ChartSerieEdge Edge
        {
            get { return this.edge; }
            set { this.edge = value; }
        }
        /// <summary>
        /// Edge applies to the line and area kinds, plain and spline, and is hidden for Bar and any
        /// other type.
        /// </summary>
        private void Edge_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Line:
                case ChartSerieType.LineSpline:
                case ChartSerieType.Area:
                case ChartSerieType.AreaSpline:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Width", "Item.Chart.ChartSerie.Width.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(10), TypeConverter(typeof(Int32PlusConverter)), SimpleMethod("Width_Method")]
        public Int32 Width
        {
            get { return this.width; }
            set { this.width = value; }
        }
        /// <summary>
        /// Width, Gap, BorderColor and BorderWidth are all offered only for Bar series, each
        /// through its own identical switch.
        /// </summary>
        private void Width_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Bar:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Gap", "Item.Chart.ChartSerie.Gap.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(11), SimpleMethod("Gap_Method")]
        public Int32 Gap
        {
            get { return this.gap; }
            set { this.gap = value; }
        }
        private void Gap_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Bar:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Color", "Item.Chart.ChartSerie.Color.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(12)]
        public Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.Alpha", "Item.Chart.ChartSerie.Alpha.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(13), TypeConverter(typeof(PercentPlusConverter))]
        public double Alpha
        {
            get { return this.alpha; }
            set { this.alpha = value; }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.BorderColor", "Item.Chart.ChartSerie.BorderColor.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(14), SimpleMethod("BorderColor_Method")]
        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }
        private void BorderColor_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Bar:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.BorderWidth", "Item.Chart.ChartSerie.BorderWidth.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(15), SimpleMethod("BorderWidth_Method")]
        public double BorderWidth
        {
            get { return this.borderWidth; }
            set { this.borderWidth = value; }
        }
        private void BorderWidth_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Bar:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.LineStyle", "Item.Chart.ChartSerie.LineStyle.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(16), SimpleMethod("LineStyle_Method")]
        public ChartLineStyle LineStyle
        {
            get { return this.lineStyle; }
            set { this.lineStyle = value; }
        }
        /// <summary>
        /// Unlike the other callbacks, this one switches on the parent chart's type rather than the
        /// series Type. LineStyle is shown for Mixed, Line and LineSpline charts.
        /// </summary>
        private void LineStyle_Method(SimpleAttributes sa)
        {
            switch (this.Item.Type)
            {
                case ChartType.Mixed:
                case ChartType.Line:
                case ChartType.LineSpline:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }

        [SimpleLocalize("Item.Chart.ChartSerie.LineWidth", "Item.Chart.ChartSerie.LineWidth.Description", "Property.Category.Detail.ChartSerie")]
        [SimpleOrder(17), SimpleMethod("LineWidth_Method")]
        public double LineWidth
        {
            get { return this.lineWidth; }
            set { this.lineWidth = value; }
        }
        /// <summary>
        /// LineWidth is offered only for Line and LineSpline series.
        /// </summary>
        private void LineWidth_Method(SimpleAttributes sa)
        {
            switch (this.Type)
            {
                case ChartSerieType.Line:
                case ChartSerieType.LineSpline:
                    sa.IsBrowsable = true;
                    break;
                default:
                    sa.IsBrowsable = false;
                    break;
            }
        }
        #endregion

        [Browsable(false)]
        public new ChartItem Item
        {
            // The cast holds for series built by the constructor, which accepts only a ChartItem
            // and passes it to the base.
            get { return (ChartItem)base.Item; }
        }

        [Browsable(false)]
        public String Id { get; private set; }

        /// <summary>
        /// Element name that WriteXml opens and that ReadXml looks for.
        /// </summary>
        public const String Tag = "ChartSerie";

        public ChartSerie(ChartItem item)
            : base(item)
        {
            // A fresh GUID gives a new series its own title key. ReadXml replaces it with the
            // stored Id unless styleOnly is set.
            this.Id = Guid.NewGuid().ToString();
            this.Type = ChartSerieType.Bar;
            this.Axis = 1;
            this.Agregation = ChartAggregationType.None;
            this.DetailLine = ChartSerieDetailLine.None;
            this.DetailArea = ChartSerieDetailArea.None;
            // Label and Shape are created by name through the parent's Factory, and the result is
            // cast to the expected type.
            this.Label = (ChartSerieLabel)item.Factory.GetSubItem("ChartSerieLabel", item);
            this.Shape = (ChartSerieShape)item.Factory.GetSubItem("ChartSerieShape", item);
            this.Edge = ChartSerieEdge.Continuous;
            this.Width = 32;
            this.Gap = 1;
            this.Color = Color.FromArgb(255, 112, 67);
            this.Alpha = 0;
            this.BorderColor = Color.White;
            this.BorderWidth = 3;
            this.LineStyle = ChartLineStyle.Solid;
            this.LineWidth = 1;
        }

        public override void ReadXml(XmlReader reader)
        {
            // The one-argument overloads pass styleOnly false, so they read or write everything,
            // Id included.
            this.ReadXml(reader, false);
        }

        public override void ReadXml(XmlReader reader, Boolean styleOnly)
        {
            XmlUtil.ReadTo(reader, ChartSerie.Tag);
            // With styleOnly the current Id is kept, so a style taken from another series does not
            // bring along that series' title key. A missing Id attribute also keeps the current
            // one.
            if (!styleOnly)
                this.Id = reader.GetAttribute("Id") ?? this.Id;
            // Each attribute is parsed with the value given as the second argument as its fallback
            // for a missing attribute, for example 32 for Width or 3 for BorderWidth. Enum values
            // are read as integers and cast.
            this.Type = (ChartSerieType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
            this.Axis = XmlUtil.ToInt32(reader.GetAttribute("Axis"), 1);
            this.Agregation = (ChartAggregationType)XmlUtil.ToInt32(reader.GetAttribute("Agregation"), 0);
            // When DetailLine is absent, the Details attribute is used instead, and DetailArea
            // does the same. One Details value can therefore fill both, and with neither attribute
            // present both become 0.
            this.DetailLine = (ChartSerieDetailLine)XmlUtil.ToInt32(reader.GetAttribute("DetailLine") ??
                reader.GetAttribute("Details"), 0);
            this.DetailArea = (ChartSerieDetailArea)XmlUtil.ToInt32(reader.GetAttribute("DetailArea") ??
                reader.GetAttribute("Details"), 0);
            this.Edge = (ChartSerieEdge)XmlUtil.ToInt32(reader.GetAttribute("Edge"), 0);
            this.Width = XmlUtil.ToInt32(reader.GetAttribute("Width"), 32);
            this.Gap = XmlUtil.ToInt32(reader.GetAttribute("Gap"), 1);
            this.Color = XmlUtil.ToColor(reader.GetAttribute("Color"), Color.FromArgb(255, 112, 67));
            this.Alpha = XmlUtil.ToDouble(reader.GetAttribute("Alpha"), 0);
            this.BorderColor = XmlUtil.ToColor(reader.GetAttribute("BorderColor"), Color.White);
            this.BorderWidth = XmlUtil.ToDouble(reader.GetAttribute("BorderWidth"), 3);
            this.LineStyle = (ChartLineStyle)XmlUtil.ToInt32(reader.GetAttribute("LineStyle"), 1);
            this.LineWidth = XmlUtil.ToDouble(reader.GetAttribute("LineWidth"), 1);
            // Shape is read before Label, which is the order WriteXml writes them in.
            XmlUtil.ReadTo(reader, "Shape");
            // An empty Shape element leaves the current Shape untouched; WriteXml produces one
            // when Shape is null.
            if (!reader.IsEmptyElement)
            {
                // Outside styleOnly, a new shape from the Factory replaces the current one before
                // the content is read. In styleOnly mode the existing shape is updated in place,
                // and styleOnly is passed on to it.
                if (!styleOnly)
                    this.Shape = (ChartSerieShape)this.Item.Factory.GetSubItem("ChartSerieShape", this.Item);
                this.Shape.ReadXml(reader, styleOnly);
            }
            XmlUtil.ReadTo(reader, "Label");
            if (!reader.IsEmptyElement)
            {
                // Same handling as Shape: a fresh label unless styleOnly is set, otherwise the
                // current label reads the style in place.
                if (!styleOnly)
                    this.Label = (ChartSerieLabel)this.Item.Factory.GetSubItem("ChartSerieLabel", this.Item);
                this.Label.ReadXml(reader, styleOnly);
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }

        public override void WriteXml(XmlWriter writer, Boolean styleOnly)
        {
            // Enums are written as their integer values and read back with a cast, so renumbering
            // an enum changes what saved files mean.
            writer.WriteStartElement(ChartSerie.Tag);
            // Style-only output omits the Id, matching ReadXml, which ignores it in that mode.
            if (!styleOnly)
                writer.WriteAttributeString("Id", this.Id);
            writer.WriteAttributeString("Type", XmlUtil.ToString((int)this.Type));
            writer.WriteAttributeString("Axis", XmlUtil.ToString(this.Axis));
            writer.WriteAttributeString("Agregation", XmlUtil.ToString((int)this.Agregation));
            writer.WriteAttributeString("DetailLine", XmlUtil.ToString((int)this.DetailLine));
            writer.WriteAttributeString("DetailArea", XmlUtil.ToString((int)this.DetailArea));
            writer.WriteAttributeString("Edge", XmlUtil.ToString((int)this.Edge));
            writer.WriteAttributeString("Width", XmlUtil.ToString(this.Width));
            writer.WriteAttributeString("Gap", XmlUtil.ToString(this.Gap));
            writer.WriteAttributeString("Color", XmlUtil.ToString(this.Color));
            writer.WriteAttributeString("Alpha", XmlUtil.ToString(this.Alpha));
            writer.WriteAttributeString("BorderColor", XmlUtil.ToString(this.BorderColor));
            writer.WriteAttributeString("BorderWidth", XmlUtil.ToString(this.BorderWidth));
            writer.WriteAttributeString("LineStyle", XmlUtil.ToString((int)this.LineStyle));
            writer.WriteAttributeString("LineWidth", XmlUtil.ToString(this.LineWidth));
            // The Shape and Label elements are written even when the sub-item is null. The result
            // is an empty element that ReadXml skips without replacing anything.
            writer.WriteStartElement("Shape");
            if (this.Shape != null)
                this.Shape.WriteXml(writer, styleOnly);
            writer.WriteEndElement();
            writer.WriteStartElement("Label");
            if (this.Label != null)
                this.Label.WriteXml(writer, styleOnly);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override String ToString()
        {
            // Returns an empty string instead of the type name, so any text display of the series
            // shows nothing.
            return string.Empty;
        }
    }
}

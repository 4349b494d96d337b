/*
 * Describes one chart axis, laid out like ChartXAxis, with a fifth sub-item (Margin) and an extra
 * Line value. Title, label, major tick, minor tick and margin come from the owning chart's
 * factory. Placement, minimum, maximum, line, axis color and grid color are plain values. WriteXml
 * emits a ChartYAxis element with the plain values as attributes and one wrapper child per
 * sub-item, and ReadXml walks those wrappers in the same order. A full load swaps in fresh
 * sub-items, while styleOnly reads into the existing ones. Three editor callbacks hide Margin,
 * Line or GridColor depending on the chart's current type.
 */
using System;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Enums.Item;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using CyraVex.Types;
using System.Windows.Forms.Design;
using CyraVex.Objects;
using CyraVex.DataSpace.Manager;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Log;
using CyraVex.Document.Template.Dashboard.Item.Chart.Design;
using CyraVex.Types.Util;
using System.Xml;

using DashboardEnums = CyraVex.Document.Template.Dashboard.Enums.Item;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    public class ChartYAxis : DashboardSubItem
    {
        /// <summary>
        /// The five sub-item fields are set by the constructor and replaced on full loads. WriteXml
        /// writes an empty wrapper for any that is null.
        /// </summary>
        private ChartYAxisTitle title;
        private ChartAxisLabel label;
        private ChartAxisMajorTick majorTick;
        private ChartAxisMinorTick minorTick;
        private ChartYAxisPlacement placement;
        private ChartYAxisMargin margin;
        /// <summary>
        /// minimum, maximum and zero all start as Double.NaN, and ReadXml uses NaN for them as
        /// well.
        /// </summary>
        private double minimum;
        private double maximum;
        /// <summary>
        /// Backing field for the Line property; the field and the property have different names,
        /// but the XML attribute is named "Line".
        /// </summary>
        private double zero;
        private Color color;
        private Color gridColor;

        [SimpleLocalize("Item.Chart.ChartYAxis.Title", "Item.Chart.ChartYAxis.Title.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(1)]
        public ChartYAxisTitle Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }
        [SimpleLocalize("Item.Chart.ChartYAxis.Label", "Item.Chart.ChartYAxis.Label.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(2)]
        public ChartAxisLabel Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }
        [SimpleLocalize("Item.Chart.ChartYAxis.MajorTick", "Item.Chart.ChartYAxis.MajorTick.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(3)]
        public ChartAxisMajorTick MajorTick
        {
            get
            {
                return this.majorTick;
            }
            set
            {
                this.majorTick = value;
            }
        }
        [SimpleLocalize("Item.Chart.ChartYAxis.MinorTick", "Item.Chart.ChartYAxis.MinorTick.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(4)]
        public ChartAxisMinorTick MinorTick
        {
            get
            {
                return this.minorTick;
            }
            set
            {
                this.minorTick = value;
            }
        }
        [SimpleLocalize("Item.Chart.ChartYAxis.Placement", "Item.Chart.ChartYAxis.Placement.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(5)]
        public ChartYAxisPlacement Placement
        {
            get
            {
                return this.placement;
            }
            set
            {
                this.placement = value;
            }
        }
        [SimpleLocalize("Item.Chart.ChartYAxis.Margin", "Item.Chart.ChartYAxis.Margin.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(6)]
        [SimpleMethod("Margin_Method")]
        public ChartYAxisMargin Margin
        {
            get
            {
                return this.margin;
            }
            set
            {
                this.margin = value;
            }
        }

        /// <summary>
        /// Callback named by the SimpleMethod attribute on Margin. It hides Margin only when the
        /// owning chart's Type is Bubble, and shows it for every other type.
        /// </summary>
        private void Margin_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Item.Type != ChartType.Bubble;
        }

        [SimpleLocalize("Item.Chart.ChartYAxis.Minimum", "Item.Chart.ChartYAxis.Minimum.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(7)]
        [TypeConverter(typeof(Document.Template.Dashboard.Item.Chart.Design.ChartAxisValueConverter))]
        public double Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                this.minimum = value;
            }
        }
        [SimpleLocalize("Item.Chart.ChartYAxis.Maximum", "Item.Chart.ChartYAxis.Maximum.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(8)]
        [TypeConverter(typeof(Document.Template.Dashboard.Item.Chart.Design.ChartAxisValueConverter))]
        public double Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                this.maximum = value;
            }
        }
        /// <summary>
        /// Line uses the same value converter as Minimum and Maximum, and it is written and read as
        /// the "Line" attribute.
        /// </summary>
        [SimpleLocalize("Item.Chart.ChartYAxis.Line", "Item.Chart.ChartYAxis.Line.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(8)]
        [TypeConverter(typeof(Document.Template.Dashboard.Item.Chart.Design.ChartAxisValueConverter))]
        [SimpleMethod("Line_Method")]
        public double Line
        {
            get
            {
                return this.zero;
            }
            set
            {
                this.zero = value;
            }
        }

        /// <summary>
        /// Hides Line for PerformanceMap and Pie charts, using the same test as GridColor_Method
        /// below; both results follow the chart's current Type.
        /// </summary>
        private void Line_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Item.Type != ChartType.PerformanceMap && this.Item.Type != ChartType.Pie;
        }
        [SimpleLocalize("Item.Chart.ChartYAxis.Color", "Item.Chart.ChartYAxis.Color.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(9)]
        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                this.color = value;
            }
        }

        [SimpleLocalize("Item.Chart.ChartYAxis.GridColor", "Item.Chart.ChartYAxis.GridColor.Description", "Property.Category.Detail.ChartYAxis")]
        [SimpleOrder(10)]
        [SimpleMethod("GridColor_Method")]
        public Color GridColor
        {
            get
            {
                return this.gridColor;
            }
            set
            {
                this.gridColor = value;
            }
        }

        private void GridColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Item.Type != ChartType.PerformanceMap && this.Item.Type != ChartType.Pie;
        }


        /// <summary>
        /// Owner cast back to ChartItem; the editor callbacks read its Type, and the constructor
        /// and ReadXml use its Factory.
        /// </summary>
        [Browsable(false)]
        public ChartItem Item
        {
            get
            {
                return (ChartItem)base.Item;
            }
        }



        /// <summary>
        /// Each sub-item comes from the factory by string key and is cast to its concrete type.
        /// Margin's key is "ChartAxisMargin", yet the cast is to ChartYAxisMargin, so the factory
        /// must return that type for this key. The two colors are repeated as fallbacks in ReadXml
        /// and should be changed together.
        /// </summary>
        public ChartYAxis(ChartItem item)
            : base(item)
        {
            this.Placement = ChartYAxisPlacement.Left;
            this.Title = (ChartYAxisTitle)item.Factory.GetSubItem("ChartYAxisTitle", item);
            this.Label = (ChartAxisLabel)item.Factory.GetSubItem("ChartAxisLabel", item);
            this.MajorTick = (ChartAxisMajorTick)item.Factory.GetSubItem("ChartAxisMajorTick", item);
            this.MinorTick = (ChartAxisMinorTick)item.Factory.GetSubItem("ChartAxisMinorTick", item);
            this.Margin = (ChartYAxisMargin)item.Factory.GetSubItem("ChartAxisMargin", item);
            this.Minimum = Double.NaN;
            this.Maximum = Double.NaN;
            this.Line = Double.NaN;
            this.Color = Color.FromArgb(0x66, 0x66, 0x66);
            this.GridColor = Color.FromArgb(0xf6, 0xf6, 0xf6);
        }
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }
        /// <summary>
        /// Reads the attributes of the ChartYAxis element, then moves forward through Title, Label,
        /// MajorTick, MinorTick and Margin in the order WriteXml writes them. XmlReader cannot go
        /// back, so the two methods must keep the same order.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            reader.ReadTo(Tag);
            this.Placement = (ChartYAxisPlacement)reader.GetAttribute("Placement").ToInt32(0);
            this.Minimum = reader.GetAttribute("Minimum").ToDouble(Double.NaN);
            this.Maximum = reader.GetAttribute("Maximum").ToDouble(Double.NaN);
            this.Line = reader.GetAttribute("Line").ToDouble(Double.NaN);
            this.Color = reader.GetAttribute("Color").ToColor(Color.FromArgb(0x66, 0x66, 0x66));
            this.GridColor = reader.GetAttribute("GridColor").ToColor(Color.FromArgb(0xf6, 0xf6, 0xf6));
            reader.ReadTo("Title");
            // An empty wrapper comes from a null sub-item at write time; skipping it keeps the
            // current Title.
            if (!reader.IsEmptyElement)
            {
                // On a full load, a new Title from the factory replaces the old one before
                // reading. With styleOnly, the held instance is updated in place and must be
                // non-null.
                if (!styleOnly)
                {
                    this.Title = (ChartYAxisTitle)this.Item.Factory.GetSubItem("ChartYAxisTitle", this.Item);
                }
                this.Title.ReadXml(reader, styleOnly);
            }
            // Label, MajorTick and MinorTick repeat the Title pattern. Each sub-item's own ReadXml
            // then seeks its tag inside the wrapper, as ChartAxisMajorTick.ReadXml does for
            // ChartAxisMajorTick.
            reader.ReadTo("Label");
            if (!reader.IsEmptyElement)
            {
                if (!styleOnly)
                {
                    this.Label = (ChartAxisLabel)this.Item.Factory.GetSubItem("ChartAxisLabel", this.Item);
                }
                this.Label.ReadXml(reader, styleOnly);
            }
            reader.ReadTo("MajorTick");
            if (!reader.IsEmptyElement)
            {
                if (!styleOnly)
                {
                    this.MajorTick = (ChartAxisMajorTick)this.Item.Factory.GetSubItem("ChartAxisMajorTick", this.Item);
                }
                this.MajorTick.ReadXml(reader, styleOnly);
            }
            reader.ReadTo("MinorTick");
            if (!reader.IsEmptyElement)
            {
                if (!styleOnly)
                {
                    this.MinorTick = (ChartAxisMinorTick)this.Item.Factory.GetSubItem("ChartAxisMinorTick", this.Item);
                }
                this.MinorTick.ReadXml(reader, styleOnly);
            }
            // Margin is the only wrapper whose name is checked after the move. If the reader did
            // not stop on a Margin element, for example in a ChartYAxis element that has no Margin
            // child, the current Margin is left as it is instead of reading from whatever element
            // the reader reached.
            reader.ReadTo("Margin", Tag);
            if (reader.Name == "Margin" && !reader.IsEmptyElement)
            {
                if (!styleOnly)
                {
                    this.Margin = (ChartYAxisMargin)this.Item.Factory.GetSubItem("ChartAxisMargin", this.Item);
                }
                // The margin sub-item reads its own content from inside the Margin wrapper, with
                // the same styleOnly flag.
                this.Margin.ReadXml(reader, styleOnly);
            }
        }
        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }
        /// <summary>
        /// Attributes are written before any child, because XmlWriter attaches them to the
        /// currently open element. Every wrapper is written even for a null sub-item, and Margin
        /// comes last, after MinorTick, matching the read order.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Placement", XmlUtil.ToString((int)this.Placement));
            writer.WriteAttributeString("Minimum", XmlUtil.ToString(this.Minimum));
            writer.WriteAttributeString("Maximum", XmlUtil.ToString(this.Maximum));
            writer.WriteAttributeString("Line", XmlUtil.ToString(this.Line));
            writer.WriteAttributeString("Color", XmlUtil.ToString(this.Color));
            writer.WriteAttributeString("GridColor", XmlUtil.ToString(this.GridColor));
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
            writer.WriteStartElement("MajorTick");
            if (this.MajorTick != null)
            {
                this.MajorTick.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("MinorTick");
            if (this.MinorTick != null)
            {
                this.MinorTick.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("Margin");
            if (this.Margin != null)
            {
                this.Margin.WriteXml(writer, styleOnly);
            }
            // Ends the Margin wrapper; the next close ends ChartYAxis itself.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Element name shared by WriteXml and ReadXml. ReadXml also uses it as the second argument
        /// when seeking Margin.
        /// </summary>
        public const string Tag = "ChartYAxis";

        /// <summary>
        /// Returns an empty string instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}

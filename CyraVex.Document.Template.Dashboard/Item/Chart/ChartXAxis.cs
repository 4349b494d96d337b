/*
 * Describes one chart axis as four sub-items (title, label, major tick, minor tick) taken from the
 * owning chart's factory, plus placement, minimum, maximum, axis color and grid color. WriteXml
 * emits a ChartXAxis element that carries the scalar values as attributes, with one wrapper child
 * per sub-item, and each wrapper holds that sub-item's own element. ReadXml walks the same
 * children in the same order. On a full load, each non-empty wrapper gets a fresh sub-item from
 * the factory before reading, while a styleOnly load reads into the sub-items already held.
 * GridColor is hidden from the property editor for pie and performance-map charts.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Enums.Item;
using System.Drawing;
using CyraVex.Types.Util;
using System.Xml;

using DashboardEnums = CyraVex.Document.Template.Dashboard.Enums.Item;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    public class ChartXAxis : DashboardSubItem
    {
        /// <summary>
        /// The four sub-item fields are filled by the constructor and replaced during full loads.
        /// WriteXml accepts null in any of them and writes an empty wrapper in that case.
        /// </summary>
        private ChartXAxisTitle title;
        private ChartAxisLabel label;
        private ChartAxisMajorTick majorTick;
        private ChartAxisMinorTick minorTick;
        private ChartXAxisPlacement placement;
        /// <summary>
        /// Minimum and Maximum start as Double.NaN, not as a number; the constructor and ReadXml
        /// both use NaN for them.
        /// </summary>
        private double minimum;
        private double maximum;
        private Color color;
        private Color gridColor;

        [SimpleLocalize("Item.Chart.ChartXAxis.Title", "Item.Chart.ChartXAxis.Title.Description", "Property.Category.Detail.ChartXAxis")]
        [SimpleOrder(1)]
        public ChartXAxisTitle Title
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
        [SimpleLocalize("Item.Chart.ChartXAxis.Label", "Item.Chart.ChartXAxis.Label.Description", "Property.Category.Detail.ChartXAxis")]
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
        [SimpleLocalize("Item.Chart.ChartXAxis.MajorTick", "Item.Chart.ChartXAxis.MajorTick.Description", "Property.Category.Detail.ChartXAxis")]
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
        [SimpleLocalize("Item.Chart.ChartXAxis.MinorTick", "Item.Chart.ChartXAxis.MinorTick.Description", "Property.Category.Detail.ChartXAxis")]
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
        [SimpleLocalize("Item.Chart.ChartXAxis.Placement", "Item.Chart.ChartXAxis.Placement.Description", "Property.Category.Detail.ChartXAxis")]
        [SimpleOrder(5)]
        public ChartXAxisPlacement Placement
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
        [SimpleLocalize("Item.Chart.ChartXAxis.Minimum", "Item.Chart.ChartXAxis.Minimum.Description", "Property.Category.Detail.ChartXAxis")]
        [SimpleOrder(6)]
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
        [SimpleLocalize("Item.Chart.ChartXAxis.Maximum", "Item.Chart.ChartXAxis.Maximum.Description", "Property.Category.Detail.ChartXAxis")]
        [SimpleOrder(7)]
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
        [SimpleLocalize("Item.Chart.ChartXAxis.Color", "Item.Chart.ChartXAxis.Color.Description", "Property.Category.Detail.ChartXAxis")]
        [SimpleOrder(8)]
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
        [SimpleLocalize("Item.Chart.ChartXAxis.GridColor", "Item.Chart.ChartXAxis.GridColor.Description", "Property.Category.Detail.ChartXAxis")]
        [SimpleOrder(9)]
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

        /// <summary>
        /// Callback named by the SimpleMethod attribute on GridColor. It reads the owning chart's
        /// Type, so the result follows the chart's current type: Pie or PerformanceMap sets
        /// IsBrowsable to false, and every other type sets it to true.
        /// </summary>
        private void GridColor_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = this.Item.Type != ChartType.PerformanceMap && this.Item.Type != ChartType.Pie;
        }


        /// <summary>
        /// Owner cast back to ChartItem; GridColor_Method and ReadXml reach the chart type and the
        /// factory through it.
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
        /// Each sub-item comes from the chart's factory by a string key and is cast to its concrete
        /// type, so the factory must map each key to that type or the cast throws. Both colors are
        /// repeated as fallbacks in ReadXml, so a change to one should be mirrored in the other.
        /// </summary>
        public ChartXAxis(ChartItem item)
            : base(item)
        {
            this.Title = (ChartXAxisTitle)item.Factory.GetSubItem("ChartXAxisTitle", item);
            this.Label = (ChartAxisLabel)item.Factory.GetSubItem("ChartAxisLabel", item);
            this.MajorTick = (ChartAxisMajorTick)item.Factory.GetSubItem("ChartAxisMajorTick", item);
            this.MinorTick = (ChartAxisMinorTick)item.Factory.GetSubItem("ChartAxisMinorTick", item);
            this.Placement = ChartXAxisPlacement.Bottom;
            this.Minimum = Double.NaN;
            this.Maximum = Double.NaN;
            this.Color = Color.FromArgb(0x66, 0x66, 0x66);
            this.GridColor = Color.FromArgb(0xf6, 0xf6, 0xf6);
        }
        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }
        /// <summary>
        /// First reads the attributes of the ChartXAxis element, then moves to each wrapper in the
        /// order WriteXml wrote them. XmlReader only moves forward, so reordering the wrappers in
        /// either method breaks the match.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            reader.ReadTo(Tag);
            this.Placement = (ChartXAxisPlacement)reader.GetAttribute("Placement").ToInt32(0);
            this.Minimum = reader.GetAttribute("Minimum").ToDouble(Double.NaN);
            this.Maximum = reader.GetAttribute("Maximum").ToDouble(Double.NaN);
            this.Color = reader.GetAttribute("Color").ToColor(Color.FromArgb(0x66, 0x66, 0x66));
            this.GridColor = reader.GetAttribute("GridColor").ToColor(Color.FromArgb(0xf6, 0xf6, 0xf6));
            reader.ReadTo("Title");
            // When a sub-item was null, WriteXml opened and closed its wrapper with nothing
            // inside, and XmlWriter writes such an element in short form. IsEmptyElement is then
            // true here, and the current Title is kept.
            if (!reader.IsEmptyElement)
            {
                // A full load replaces Title with a new factory instance before reading. A
                // styleOnly load reads into the instance already held, so that instance must be
                // non-null at this point.
                if (!styleOnly)
                {
                    this.Title = (ChartXAxisTitle)this.Item.Factory.GetSubItem("ChartXAxisTitle", this.Item);
                }
                this.Title.ReadXml(reader, styleOnly);
            }
            // Label, MajorTick and MinorTick follow the same pattern as Title: seek the wrapper,
            // skip it if empty, and replace the sub-item only on a full load.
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
                // The sub-item's own ReadXml then looks for its tag inside this wrapper; for
                // example, ChartAxisMajorTick.ReadXml moves to the ChartAxisMajorTick element
                // nested in MajorTick.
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
        }
        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }
        /// <summary>
        /// All attributes are written before the first child element, because XmlWriter attaches
        /// attributes to the element currently open. Each wrapper is written even when its sub-item
        /// is null, so ReadXml always finds all four wrappers in order. styleOnly is passed down
        /// unchanged to every sub-item.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Placement", XmlUtil.ToString((int)this.Placement));
            writer.WriteAttributeString("Minimum", XmlUtil.ToString(this.Minimum));
            writer.WriteAttributeString("Maximum", XmlUtil.ToString(this.Maximum));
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
            // Closes ChartXAxis itself; each of the four closes above ends one wrapper.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Element name written by WriteXml and sought by ReadXml. Changing it means documents
        /// saved under the current name are no longer found.
        /// </summary>
        public const string Tag = "ChartXAxis";

        /// <summary>
        /// Returns an empty string instead of the type name.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}

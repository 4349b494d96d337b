/*
 * Holds the major-tick settings of one chart axis (an on/off flag, a count, an alignment and a
 * line style) and saves them as attributes of a single ChartAxisMajorTick element. Count,
 * Alignment and LineStyle each name a callback in their SimpleMethod attribute, and each callback
 * makes its property read-only while Enabled is false, so the flag gates the other three in the
 * property editor. ChartXAxis and ChartYAxis each get one of these from the chart's factory and
 * call its ReadXml and WriteXml from inside their own MajorTick wrapper element.
 */
using System;
using CyraVex.Types.Attribute;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Enums.Item;
using CyraVex.Document.Template.Dashboard.Item.Chart.Design;
using CyraVex.Document.Template.Dashboard.Design.Item;

using DashboardEnums = CyraVex.Document.Template.Dashboard.Enums.Item;
using System.Drawing.Design;
using System.ComponentModel;
using CyraVex.Types.Util;
using System.Xml;

namespace CyraVex.Document.Template.Dashboard.Item.Chart
{
    [TypeConverter(typeof(DashboardSubItemEnabledConverter))]
    public class ChartAxisMajorTick : DashboardSubItem
    {
        private bool enabled;
        private int count;
        private double alignment;
        private ChartAxisLineStyle lineStyle;

        [SimpleLocalize("Item.Chart.ChartAxisMajorTick.Enabled", "Item.Chart.ChartAxisMajorTick.Enabled.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }
        [SimpleLocalize("Item.Chart.ChartAxisMajorTick.Count", "Item.Chart.ChartAxisMajorTick.Count.Description")]
        [SimpleOrder(2)]
        [TypeConverter(typeof(Design.ChartTickCountConverter))]
        [SimpleMethod("Count_Method")]
        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        /// <summary>
        /// Callback that the SimpleMethod attribute on Count names by string, so renaming this
        /// method without changing that string breaks the link. It locks Count whenever Enabled is
        /// false, and Alignment_Method and LineStyle_Method below apply the same rule to their
        /// properties.
        /// </summary>
        private void Count_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartAxisMajorTick.Alignment", "Item.Chart.ChartAxisMajorTick.Alignment.Description")]
        [SimpleOrder(3)]
        [TypeConverter(typeof(CyraVex.Document.Template.Dashboard.Design.DoublePlusConverter))]
        [SimpleMethod("Alignment_Method")]
        public double Alignment
        {
            get
            {
                return this.alignment;
            }
            set
            {
                this.alignment = value;
            }
        }

        private void Alignment_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }

        [SimpleLocalize("Item.Chart.ChartAxisMajorTick.LineStyle", "Item.Chart.ChartAxisMajorTick.LineStyle.Description")]
        [SimpleOrder(4)]
        [SimpleMethod("LineStyle_Method")]
        public ChartAxisLineStyle LineStyle
        {
            get
            {
                return this.lineStyle;
            }
            set
            {
                this.lineStyle = value;
            }
        }

        private void LineStyle_Method(SimpleAttributes sa)
        {
            sa.IsReadOnly = !this.Enabled;
        }


        /// <summary>
        /// Casts the owner held by the base class back to ChartItem; the constructor only accepts a
        /// ChartItem and passes it to the base, so the cast matches what was stored.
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
        /// Enabled, Count and Alignment get the same values that ReadXml passes to its conversions,
        /// so a fresh instance and one loaded from an element without those attributes hold
        /// matching values.
        /// </summary>
        public ChartAxisMajorTick(ChartItem item)
            : base(item)
        {
            this.Enabled = true;
            this.Count = -1;
            this.Alignment = 0.0d;
            this.LineStyle = ChartAxisLineStyle.Solid;
        }

        public override void ReadXml(XmlReader reader)
        {
            this.ReadXml(reader, false);
        }
        /// <summary>
        /// Moves to the ChartAxisMajorTick element and reads all four attributes from it. styleOnly
        /// is part of the overridden signature, but it changes nothing here: every attribute is
        /// read in both modes.
        /// </summary>
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            reader.ReadTo(Tag);
            this.Enabled = reader.GetAttribute("Enabled").ToBool(true);
            this.Count = reader.GetAttribute("Count").ToInt32(-1);
            this.Alignment = reader.GetAttribute("Alignment").ToDouble(0.0d);
            // LineStyle is stored as the enum's integer value, matching the (int) cast in
            // WriteXml.
            this.LineStyle = (ChartAxisLineStyle)(reader.GetAttribute("LineStyle").ToInt32(1));
        }
        public override void WriteXml(XmlWriter writer)
        {
            this.WriteXml(writer, false);
        }
        /// <summary>
        /// Writes one element with attributes and no children. The attribute names here must stay
        /// identical to the ones ReadXml looks up, or saved values will not be found on load.
        /// </summary>
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Enabled", XmlUtil.ToString(this.Enabled));
            writer.WriteAttributeString("Count", XmlUtil.ToString(this.Count));
            writer.WriteAttributeString("Alignment", XmlUtil.ToString(this.Alignment));
            writer.WriteAttributeString("LineStyle", XmlUtil.ToString((int)this.LineStyle));
            writer.WriteEndElement();
        }

        public const string Tag = "ChartAxisMajorTick";

        /// <summary>
        /// Returns an empty string instead of the type name that object.ToString would give.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}

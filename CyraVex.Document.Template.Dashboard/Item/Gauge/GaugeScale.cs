/*
 * Describes the scale of a gauge: its value range as two DataSpaceValueEx bounds, a radius, a
 * start angle and sweep, and three child parts for labels, major ticks and minor ticks. The
 * constructor builds the children through the owning gauge's Factory. ReadXml and WriteXml move
 * the whole tree to and from one XML element that holds nested Minimum, Maximum, Label, MajorTick
 * and MinorTick wrappers, and each child serializes itself inside its wrapper. The styleOnly flag
 * leaves the range out in both directions, and on reading it makes the existing children update
 * instead of being replaced. ToString resolves the range against the gauge's current data.
 */
using System;

using System.ComponentModel;
using System.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

using CyraVex.Document.Template.Dashboard.Item.Base;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Resources;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Document.Template.Dashboard.Design.Item;
namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    public class GaugeScale : DashboardSubItem
    {
        #region Private Fields

        /// <summary>
        /// The range bounds are DataSpaceValueEx objects rather than plain numbers; ToString turns
        /// them into numbers only by calling GetValue with the gauge's data.
        /// </summary>
        private DataSpaceValueEx minimum;
        private DataSpaceValueEx maximum;
        private double radius;
        /// <summary>
        /// This field backs the Angle property and is serialized under the attribute name Angle.
        /// </summary>
        private double angleStart;
        private double angleSweep;
        /// <summary>
        /// The scale owns these three child parts. A full ReadXml replaces their references with
        /// new factory-made instances.
        /// </summary>
        private GaugeScaleLabel label;
        private GaugeScaleMajorTick majorTick;
        private GaugeScaleMinorTick minorTick;

        #endregion
       
        public const String Tag = "GaugeScale";
        #region Public Property

        [SimpleLocalize("Item.Gauge.GaugeScale.Minimum", "Item.Gauge.GaugeScale.Minimum.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(1)]
        public DataSpaceValueEx Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScale.Maximum", "Item.Gauge.GaugeScale.Maximum.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(2)]
        public DataSpaceValueEx Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScale.Radius", "Item.Gauge.GaugeScale.Radius.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(3)]
        [TypeConverter(typeof(PercentPlusConverter))]
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScale.Angle", "Item.Gauge.GaugeScale.Angle.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(4)]
        [TypeConverter(typeof(AngleConverter))]
        public double Angle
        {
            get { return angleStart; }
            set { angleStart = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScale.AngleSweep", "Item.Gauge.GaugeScale.AngleSweep.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(5)]
        [TypeConverter(typeof(AngleConverter))]
        public double AngleSweep
        {
            get { return angleSweep; }
            set { angleSweep = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScale.Label", "Item.Gauge.GaugeScale.Label.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(6)]
        public GaugeScaleLabel Label
        {
            get { return label; }
            set { label = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScale.MajorTick", "Item.Gauge.GaugeScale.MajorTick.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(7)]
        public GaugeScaleMajorTick MajorTick
        {
            get { return majorTick; }
            set { majorTick = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeScale.MinorTick", "Item.Gauge.GaugeScale.MinorTick.Description", "Property.Category.Detail.GaugeScale")]
        [SimpleOrder(8)]
        public GaugeScaleMinorTick MinorTick
        {
            get { return minorTick; }
            set { minorTick = value; }
        }
        [Browsable(false)]
        public new GaugeItem Item
        {
            get { return (GaugeItem)base.Item; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public GaugeScale(GaugeItem item)
            : base(item)
        {
            // The defaults are a range of 0 to 100, radius 0.78, start angle 0 and sweep 180.
            // ReadXml uses the same numbers as fallbacks for its attributes.
            Minimum = new DataSpaceValueEx(0);
            Maximum = new DataSpaceValueEx(100);
            Radius = 0.78;
            Angle = 0;
            AngleSweep = 180;
            // Each child comes from the factory by type name and is cast directly, so a name that
            // yields an object of another type throws InvalidCastException here.
            Label = (GaugeScaleLabel)item.Factory.GetSubItem("GaugeScaleLabel", item);
            MajorTick = (GaugeScaleMajorTick)item.Factory.GetSubItem("GaugeScaleMajorTick", item);
            MinorTick = (GaugeScaleMinorTick)item.Factory.GetSubItem("GaugeScaleMinorTick", item);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Reads this instance from the given XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader to use.</param>
        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }

        /// <summary>
        /// Reads this instance from the given XmlReader.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <param name="styleOnly">if set to <c>true</c> [style only].</param>
        public override void ReadXml(XmlReader reader, Boolean styleOnly)
        {
            // The attributes are read while the reader still sits on the GaugeScale element,
            // before it moves into the child elements.
            XmlUtil.ReadTo(reader, Tag);
            Radius = XmlUtil.ToDouble(reader.GetAttribute("Radius"), 0.78);
            Angle = XmlUtil.ToDouble(reader.GetAttribute("Angle"), 0);
            AngleSweep = XmlUtil.ToDouble(reader.GetAttribute("AngleSweep"), 180);
            // The range bounds are treated as data rather than style, so a style-only read keeps
            // the current Minimum and Maximum.
            if (!styleOnly)
            {
                // An XmlReader moves only forward, so these lookups follow the exact order
                // WriteXml emits: Minimum, Maximum, Label, MajorTick, MinorTick.
                XmlUtil.ReadTo(reader, "Minimum");
                // WriteXml produces an empty Minimum element when Minimum is null. Reading that
                // element leaves the current value in place, which for a new scale is the
                // constructor's 0.
                if (!reader.IsEmptyElement)
                {
                    Minimum = new DataSpaceValueEx(reader);
                }

                XmlUtil.ReadTo(reader, "Maximum");
                if (!reader.IsEmptyElement)
                {
                    Maximum = new DataSpaceValueEx(reader);
                }
            }

            XmlUtil.ReadTo(reader, "Label");
            if (!reader.IsEmptyElement)
            {
                // On a full read, a fresh child from the factory replaces the current one before
                // reading its own element, so no state of the previous child carries over. A
                // style-only read instead passes the flag to the existing child.
                if (!styleOnly)
                {
                    Label = (GaugeScaleLabel)Item.Factory.GetSubItem("GaugeScaleLabel", Item);
                }
                // The child reads the element nested inside the Label wrapper, using the same
                // styleOnly flag.
                Label.ReadXml(reader, styleOnly);
            }

            XmlUtil.ReadTo(reader, "MajorTick");
            if (!reader.IsEmptyElement)
            {
                if (!styleOnly)
                {
                    MajorTick =(GaugeScaleMajorTick) Item.Factory.GetSubItem("GaugeScaleMajorTick", Item);
                }
                MajorTick.ReadXml(reader, styleOnly);
            }

            XmlUtil.ReadTo(reader, "MinorTick");
            if (!reader.IsEmptyElement)
            {
                if (!styleOnly)
                {
                    MinorTick = (GaugeScaleMinorTick)Item.Factory.GetSubItem("GaugeScaleMinorTick", Item);
                }
                MinorTick.ReadXml(reader, styleOnly);
            }

        }
        
        /// <summary>
        /// Writes to the provided XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter.</param>
        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }

        /// <summary>
        /// Writes to the provided XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter.</param>
        /// <param name="styleOnly">if set to <c>true</c> [style only].</param>
        public override void WriteXml(XmlWriter writer, Boolean styleOnly)
        {
            // The scalar settings go first as attributes, then the wrapper elements follow in the
            // order ReadXml expects.
            writer.WriteStartElement(Tag);
            writer.WriteAttributeString("Radius", XmlUtil.ToString(Radius));
            writer.WriteAttributeString("Angle", XmlUtil.ToString(Angle));
            writer.WriteAttributeString("AngleSweep", XmlUtil.ToString(AngleSweep));

            // Minimum and Maximum are omitted on a style-only write, matching the read side, which
            // skips them under the same flag.
            if (!styleOnly)
            {
                writer.WriteStartElement("Minimum");
                // A null bound still produces an empty wrapper element, so the sequence of
                // elements stays fixed for the reader.
                if (Minimum != null)
                {
                    Minimum.WriteXml(writer);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("Maximum");
                if (Maximum != null)
                {
                    Maximum.WriteXml(writer);
                }
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Label");
            // A null child writes an empty Label element. Reading it back keeps the child the
            // constructor made through the factory rather than restoring null.
            if (Label != null)
            {
                Label.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("MajorTick");
            if (MajorTick != null)
            {
                MajorTick.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("MinorTick");
            if (MinorTick != null)
            {
                MinorTick.WriteXml(writer, styleOnly);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The bounds can be resolved only when the gauge has a context with data; otherwise
            // the scale shows as an empty string.
            if( Item.Context != null && Item.Context.Data != null ){
                var min = Minimum.GetValue(Item.Context.Data);
                var max = Maximum.GetValue(Item.Context.Data);
                // A bound that resolves to NaN is shown as the matching infinity. For example,
                // bounds of 0 and 100 format as "0, 100", while a minimum of 0 with a NaN maximum
                // formats as 0 followed by positive infinity.
                return string.Format("{0}, {1}", double.IsNaN(min) ? double.NegativeInfinity : min, double.IsNaN(max) ? double.PositiveInfinity : max);
            }

            return string.Empty;
        }

        #endregion
    }

}

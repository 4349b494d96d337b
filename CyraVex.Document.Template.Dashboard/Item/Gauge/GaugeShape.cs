/*
 * Holds the outline settings of a gauge: its type, plus a corner size, two sweep angles and a
 * secondary radius. Private callbacks named in SimpleMethod attributes set IsBrowsable for the
 * last four, each by comparing Type against one GaugeType member. ReadXml and WriteXml map every
 * property to an attribute of a single element and ignore styleOnly. ToString returns the
 * localized name of the type.
 */
using System;

using System.ComponentModel;
using System.Reflection;
using System.Resources;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;

using CyraVex.Document.Template.Dashboard.Item.Base;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Design;
using CyraVex.Resources;
namespace CyraVex.Document.Template.Dashboard.Item.Gauge
{
    public class GaugeShape : DashboardSubItem
    {
        #region Private Fields

        private Enums.Item.GaugeType type;
        private double roundesSize;
        private double majorSweepAngle;
        private double minorSweepAngle;
        private double minorRadius;

        #endregion

        public const String Tag = "GaugeShape";
        #region Public Property

        /// <summary>
        /// Type itself is hidden from browsing, yet the callbacks read it to decide which of the
        /// other properties are browsable.
        /// </summary>
        [SimpleLocalize("Item.Gauge.GaugeShape.Type", "Item.Gauge.GaugeShape.Type.Description")]
        [SimpleOrder(1)]
        [Browsable(false)]
        public Enums.Item.GaugeType Type
        {
            get { return type; }
            set { type = value; }
        }

        [SimpleLocalize("Item.Gauge.GaugeShape.RoundesSize", "Item.Gauge.GaugeShape.RoundesSize.Description")]
        [SimpleOrder(2)]
        [TypeConverter(typeof(PercentPlusConverter))]
        [SimpleMethod("RoundesSize_Method")]
        public double RoundesSize
        {
            get { return roundesSize; }
            set { roundesSize = value; }
        }

        /// <summary>
        /// Receives the SimpleAttributes of RoundesSize and makes it browsable only for
        /// HalfCircular, so it stays hidden under the default Circular type.
        /// </summary>
        private void RoundesSize_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.GaugeType.HalfCircular;
        }

        [SimpleLocalize("Item.Gauge.GaugeShape.MajorSweepAngle", "Item.Gauge.GaugeShape.MajorSweepAngle.Description")]
        [SimpleOrder(3)]
        [TypeConverter(typeof(AngleConverter)), SimpleMethod("MajorSweepAngle_Method")]
        public double MajorSweepAngle
        {
            get { return majorSweepAngle; }
            set { majorSweepAngle = value; }
        }

        /// <summary>
        /// The two sweep angles and MinorRadius share one rule: each is browsable only when Type is
        /// MultiShape.
        /// </summary>
        private void MajorSweepAngle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.GaugeType.MultiShape;
        }

        [SimpleLocalize("Item.Gauge.GaugeShape.MinorSweepAngle", "Item.Gauge.GaugeShape.MinorSweepAngle.Description")]
        [SimpleOrder(4)]
        [TypeConverter(typeof(AngleConverter)), SimpleMethod("MinorSweepAngle_Method")]
        public double MinorSweepAngle
        {
            get { return minorSweepAngle; }
            set { minorSweepAngle = value; }
        }
        private void MinorSweepAngle_Method(SimpleAttributes sa)
        {
            sa.IsBrowsable = Type == Enums.Item.GaugeType.MultiShape;
        }

        [SimpleLocalize("Item.Gauge.GaugeShape.MinorRadius", "Item.Gauge.GaugeShape.MinorRadius.Description")]
        [SimpleOrder(5)]
        [TypeConverter(typeof(PercentPlusConverter))]
        [SimpleMethod("MinorRadius_Method")]
        public double MinorRadius
        {
            get { return minorRadius; }
            set { minorRadius = value; }
        }

        private void MinorRadius_Method(SimpleAttributes sa) {
            sa.IsBrowsable = Type == Enums.Item.GaugeType.MultiShape;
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
        public GaugeShape(GaugeItem item)
            : base(item)
        {
            // Under the default Circular type none of the four value properties is browsable, yet
            // they still hold and serialize these numbers.
            Type = Enums.Item.GaugeType.Circular;
            RoundesSize = 0.1;
            MajorSweepAngle = 180;
            MinorSweepAngle = 180;
            MinorRadius = 0.8;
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
            XmlUtil.ReadTo(reader, Tag);
            // Type is read as an integer with 1 as the fallback and cast without a check. An
            // unknown number therefore becomes an undefined GaugeType that matches none of the
            // visibility callbacks.
            Type = (Enums.Item.GaugeType)XmlUtil.ToInt32(reader.GetAttribute("Type"), 1);
            // The remaining fallbacks equal the constructor defaults: 0.1, 180, 180 and 0.8.
            RoundesSize = XmlUtil.ToDouble(reader.GetAttribute("RoundesSize"), 0.1);
            MajorSweepAngle = XmlUtil.ToDouble(reader.GetAttribute("MajorSweepAngle"), 180);
            MinorSweepAngle = XmlUtil.ToDouble(reader.GetAttribute("MinorSweepAngle"), 180);
            MinorRadius = XmlUtil.ToDouble(reader.GetAttribute("MinorRadius"), 0.8);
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
            // Every property is written regardless of Type or styleOnly, so values hidden in the
            // property view survive a round trip.
            writer.WriteStartElement(Tag);
            // Writing the integer form ties saved files to the numbering of GaugeType.
            writer.WriteAttributeString("Type", XmlUtil.ToString((Int32)Type));
            writer.WriteAttributeString("RoundesSize", XmlUtil.ToString(RoundesSize));
            writer.WriteAttributeString("MajorSweepAngle", XmlUtil.ToString(MajorSweepAngle));
            writer.WriteAttributeString("MinorSweepAngle", XmlUtil.ToString(MinorSweepAngle));
            writer.WriteAttributeString("MinorRadius", XmlUtil.ToString(MinorRadius));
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
            // Looks up the localized text under a key built from the member name; for example,
            // Circular gives "Enums.Item.GaugeType.Circular". An undefined value prints as its
            // number, which gives a key such as "Enums.Item.GaugeType.7".
            return Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums.Item.GaugeType." + Type.ToString());
        }

        #endregion
    }

}

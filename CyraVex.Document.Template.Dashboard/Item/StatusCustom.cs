/*
 * StatusCustom holds one range entry of a StatusItem: an optional image plus minimum and maximum
 * bounds, which start at 0.0 and 1.0. It serializes itself as a StatusCustom element whose Image,
 * Minimum and Maximum children come in that fixed order, so ReadXml and WriteXml must change
 * together. The bounds are only evaluated in ToString, against the owning item's context data.
 */
using System.ComponentModel;
using System.Xml;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Types.Attribute;
using CyraVex.Types.Util;
using CyraVex.Document.Template.Dashboard.Object;
using CyraVex.Document.Template.Dashboard.Item.Base;

namespace CyraVex.Document.Template.Dashboard.Item
{
    public class StatusCustom : DashboardSubItem
    {
        public const string Tag = "StatusCustom";

        private CyraVexImage image;
        [SimpleLocalize("Item.Status.StatusCustom.Image", "Item.Status.StatusCustom.Image.Description")]
        [SimpleOrder(1)]
        public CyraVexImage Image { get { return image; } set { image = value; } }

        private DataSpaceValueEx minimum;
        [SimpleLocalize("Item.Status.StatusCustom.Minimum", "Item.Status.StatusCustom.Minimum.Description")]
        [SimpleOrder(2)]
        public DataSpaceValueEx Minimum { get { return minimum; } set { minimum = value; } }

        private DataSpaceValueEx maximum;
        [SimpleLocalize("Item.Status.StatusCustom.Maximum", "Item.Status.StatusCustom.Maximum.Description")]
        [SimpleOrder(3)]
        public DataSpaceValueEx Maximum { get { return maximum; } set { maximum = value; } }

        /// <summary>
        /// Hidden from the property grid; the constructor only takes a StatusItem and hands it to
        /// the base, which is what this cast relies on.
        /// </summary>
        [Browsable(false)]
        new public StatusItem Item { get { return (StatusItem)base.Item; } }

        public StatusCustom(StatusItem item)
            : base(item)
        {
            Image = null;
            Minimum = new DataSpaceValueEx(0.0);
            Maximum = new DataSpaceValueEx(1.0);
        }

        public override void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        public override void ReadXml(XmlReader reader, bool styleOnly)
        {
            // The reader moves to the StatusCustom element, then to each child by name in
            // sequence; a child written empty because its value was null leaves the current value
            // in place, so Minimum stays 0.0 after construction.
            XmlUtil.ReadTo(reader, Tag);

            // With styleOnly no children are read, matching WriteXml, which then writes only an
            // empty StatusCustom element.
            if (styleOnly == false)
            {
                XmlUtil.ReadTo(reader, "Image");
                if (reader.IsEmptyElement == false)
                {
                    Image = new CyraVexImage(reader);
                }
            }

            if (styleOnly == false)
            {
                XmlUtil.ReadTo(reader, "Minimum");
                if (reader.IsEmptyElement == false)
                {
                    Minimum = new DataSpaceValueEx(reader);
                }

                XmlUtil.ReadTo(reader, "Maximum");
                if (reader.IsEmptyElement == false)
                {
                    Maximum = new DataSpaceValueEx(reader);
                }
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, false);
        }
        public override void WriteXml(XmlWriter writer, bool styleOnly)
        {
            writer.WriteStartElement(Tag);

            if (styleOnly == false)
            {
                // The Image element is written even when Image is null, as an empty element, so
                // the reader can still step to it by name.
                writer.WriteStartElement("Image");
                if (Image != null)
                {
                    Image.WriteXml(writer);
                }
                writer.WriteEndElement();
            }

            if (styleOnly == false)
            {
                writer.WriteStartElement("Minimum");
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

            writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Without context or data the bounds cannot be resolved, and an empty string is
            // returned.
            if (Item.Context != null && Item.Context.Data != null)
            {
                double min = Minimum.GetValue(Item.Context.Data);
                double max = Maximum.GetValue(Item.Context.Data);
                // A NaN bound is shown as an open end: a NaN minimum with a maximum of 5 gives
                // negative infinity followed by ", 5".
                return string.Format("{0}, {1}",
                    (double.IsNaN(min) ? double.NegativeInfinity : min),
                    (double.IsNaN(max) ? double.PositiveInfinity : max));
            }
            return string.Empty;
        }
    }
}

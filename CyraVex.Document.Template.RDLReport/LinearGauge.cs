/*
 * A gauge with an orientation, serialized as a LinearGauge element. It reuses all of Gauge's
 * children and appends an Orientation element after them.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class LinearGauge : Gauge
    {
        public static string LinearGaugeXmlName = "LinearGauge";
        #region <Orientation>
        private LinearGaugeOrientation orientation;
        /// <summary>
        /// Gets or sets the gauge orientation.
        /// </summary>
        public LinearGaugeOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
        #endregion

        public LinearGauge()
        {
        }

        /// <summary>
        /// LoadFromXML is virtual, so this call reaches the override below and requires the node
        /// name LinearGauge.
        /// </summary>
        public LinearGauge(XmlNode node)
        {
            LoadFromXML(node);
        }

        #region <Write & Load>
        protected override void WriteProperties(System.Xml.XmlWriter writer,RDLVersion.Version version)
        {
            base.WriteProperties(writer, version);

            // Written last and always, even at the enum's default value, using the member name.
            writer.WriteElementString("Orientation",orientation.ToString());
        }

        protected override void LoadProperties(XmlNode node)
        {
            // The base reads the shared gauge children, and this loop then looks only for
            // Orientation. Enum.Parse throws ArgumentException on an unknown name.
            base.LoadProperties(node);
            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "Orientation")
                {
                    orientation = (LinearGaugeOrientation) System.Enum.Parse(typeof(LinearGaugeOrientation),nodeChild.InnerText);
                }
            }
        }

        public override void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(LinearGaugeXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            // A node with another name, such as a RadialGauge element, is ignored.
            if(node == null || node.Name != LinearGaugeXmlName)
                return;

            LoadProperties(node);
        }
        #endregion
    }
}

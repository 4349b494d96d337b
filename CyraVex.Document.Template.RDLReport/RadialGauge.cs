/*
 * A gauge with a pivot point, serialized as a RadialGauge element. It writes and reads all of
 * Gauge's children and adds optional PivotX and PivotY elements after them. The pivot values stay
 * as raw strings, written and read back without parsing.
 */
using CyraVex.Designer.Controls.Unit;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class RadialGauge : Gauge
    {
        public static string RadialGaugeXmlName = "RadialGauge";

        #region <PivotX>
        private string pivotX;
        /// <summary>
        /// Gets or sets the horizontal position of the center of the radial gauge.
        /// </summary>
        public string PivotX
        {
            get { return pivotX; }
            set { pivotX = value; }
        }
        #endregion

        #region <PivotY>
        private string pivotY;
        /// <summary>
        /// Gets or sets the vertical position of the center of the radial gauge.
        /// </summary>
        public string PivotY
        {
            get { return pivotY; }
            set { pivotY = value; }
        }
        #endregion

        public RadialGauge()
        {
        }

        /// <summary>
        /// The virtual LoadFromXML call reaches the override below, so only a node named
        /// RadialGauge fills this instance.
        /// </summary>
        public RadialGauge(XmlNode node)
        {
            LoadFromXML(node);
        }

        #region <Write & Load>
        protected override void WriteProperties(XmlWriter writer,RDLVersion.Version version)
        {
            base.WriteProperties(writer, version);

            // Each pivot is left out when null or empty, so a gauge with no pivot set writes only
            // the base children.
            if(!string.IsNullOrEmpty(pivotX))
            {
                writer.WriteElementString("PivotX",pivotX);
            }

            if(!string.IsNullOrEmpty(pivotY))
            {
                writer.WriteElementString("PivotY", pivotY);
            }
        }
        protected override void LoadProperties(XmlNode node)
        {
            // The base reads the shared gauge children first. This loop matches only the pivots,
            // and a repeated element keeps the last value.
            base.LoadProperties(node);
            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == "PivotX")
                {
                    pivotX = nodeChild.InnerText;
                }
                else if(nodeChild.Name == "PivotY")
                {
                    pivotY = nodeChild.InnerText;
                }
            }
        }
        public override void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(RadialGaugeXmlName);
            WriteProperties(writer, version);
            writer.WriteEndElement();
        }

        public override void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != RadialGaugeXmlName)
                return;

            LoadProperties(node);
        }
        #endregion
    }
}

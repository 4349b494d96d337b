/*
 * A list of RadialGauge items that writes itself as a RadialGauges element, with one RadialGauge
 * child per item in list order, and rebuilds itself from such an element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class RadialGauges : List<RadialGauge>
    {
        public static string XmlName = "RadialGauges";

        public RadialGauges()
        {
        }

        public RadialGauges(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            foreach(RadialGauge radialGauge in this)
            {
                radialGauge.Write(writer, version);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Children not named RadialGauge are skipped. Matches are appended to whatever the list
        /// already holds, since it is never cleared.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != XmlName)
                return;

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == RadialGauge.RadialGaugeXmlName)
                {
                    RadialGauge radialGauge = new RadialGauge(nodeChild);
                    Add(radialGauge);
                }
            }
        }
    }
}

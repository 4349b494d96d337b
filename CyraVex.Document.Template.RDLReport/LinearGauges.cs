/*
 * A list of LinearGauge items that writes itself as a LinearGauges element, with one LinearGauge
 * child per item in list order, and rebuilds itself from such an element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport
{
    public class LinearGauges : List<LinearGauge>
    {
        public static string XmlName = "LinearGauges";

        public LinearGauges()
        {
        }

        public LinearGauges(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer,RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            foreach(LinearGauge linearGauge in this)
            {
                linearGauge.Write(writer, version);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Only LinearGauge children are read and others are skipped. Each match is appended
        /// without clearing the list, so loading twice doubles the items.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            if(node == null || node.Name != XmlName)
                return;

            foreach(XmlNode nodeChild in node.ChildNodes)
            {
                if(nodeChild.Name == LinearGauge.LinearGaugeXmlName)
                {
                    LinearGauge linearGauge = new LinearGauge(nodeChild);
                    Add(linearGauge);
                }
            }
        }
    }
}

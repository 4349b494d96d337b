/*
 * Ordered list of gauge pointers with its XML form. Write wraps each pointer's own virtual Write
 * in a GaugePointers element, in list order. LoadFromXML appends a RadialPointer or LinearPointer
 * for each matching child, keeping document order and skipping other children. Loading appends to
 * any existing items rather than replacing them, and a null or differently named node adds
 * nothing.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class GaugePointers : List<GaugePointer>
    {
        #region Write/Load XML

        public static string XmlName = "GaugePointers";

        public GaugePointers() { }
        public GaugePointers(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            foreach (GaugePointer gp in this)
            {
                gp.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == RadialPointer.XmlName)
                {
                    RadialPointer rp = new RadialPointer(n);
                    this.Add(rp);
                }
                else if (n.Name == LinearPointer.XmlName)
                {
                    LinearPointer lp = new LinearPointer(n);
                    this.Add(lp);
                }
            }
        }
        #endregion
    }
}

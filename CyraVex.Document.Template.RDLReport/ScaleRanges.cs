/*
 * List of ScaleRange items with its ScaleRanges XML element. Write nests each item's own output in
 * list order. LoadFromXML appends one ScaleRange per matching child, in document order, and skips
 * anything else. Loading into a non-empty list adds to it rather than replacing its items, and a
 * null or differently named node adds nothing.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class ScaleRanges : List<ScaleRange>
    {
        #region Write/Load XML

        public static string XmlName = "ScaleRanges";

        public ScaleRanges() { }
        public ScaleRanges(XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            foreach (ScaleRange sr in this)
            {
                sr.Write(writer, version);
            }
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == ScaleRange.XmlName)
                {
                    ScaleRange sr = new ScaleRange(n);
                    this.Add(sr);
                }
            }
        }
        #endregion
    }
}

/*
 * A list of StaticRow entries serialised as the StaticRows element.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class StaticRowCollection : List<StaticRow>
    {
        internal const string XmlName = "StaticRows";

        public StaticRowCollection()
        {
        }

        public StaticRowCollection(XmlNode node)
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // An empty list produces no element.
            if (this.Count == 0)
                return;
            writer.WriteStartElement(StaticRowCollection.XmlName);
            foreach (StaticRow staticRow in this)
                staticRow.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != StaticRowCollection.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Each StaticRow child is parsed and appended, and other nodes are ignored.
                if (childNode.Name == "StaticRow")
                    this.Add(new StaticRow(childNode));
            }
        }
    }
}

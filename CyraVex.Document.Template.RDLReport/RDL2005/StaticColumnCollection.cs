/*
 * A list of StaticColumn entries serialised as the StaticColumns element.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class StaticColumnCollection : List<StaticColumn>
    {
        internal const string XmlName = "StaticColumns";

        public StaticColumnCollection()
        {
        }

        public StaticColumnCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // An empty list writes no wrapper element.
            if (this.Count == 0)
                return;
            writer.WriteStartElement(StaticColumnCollection.XmlName);
            foreach (StaticColumn staticColumn in this)
                staticColumn.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != StaticColumnCollection.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Other child names are skipped, and each StaticColumn child becomes a new entry
                // appended to the list.
                if (childNode.Name == "StaticColumn")
                    this.Add(new StaticColumn(childNode));
            }
        }
    }
}

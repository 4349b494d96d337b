/*
 * A list of RowGrouping entries serialised as a RowGroupings element, where each entry reads and
 * writes itself.
 */
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class RowGroupingCollection : List<RowGrouping>
    {
        internal const string XmlName = "RowGroupings";

        public RowGroupingCollection()
        {
        }

        public RowGroupingCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // Nothing is written when the list is empty.
            if (this.Count == 0)
                return;
            writer.WriteStartElement(RowGroupingCollection.XmlName);
            foreach (RowGrouping rowGrouping in this)
                rowGrouping.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != RowGroupingCollection.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Only children named RowGrouping are loaded, and they are appended after any
                // existing entries.
                if (childNode.Name == "RowGrouping")
                    this.Add(new RowGrouping(childNode));
            }
        }
    }
}

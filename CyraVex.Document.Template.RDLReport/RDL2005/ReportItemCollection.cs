/*
 * A list of report items of mixed types that reads and writes the ReportItems wrapper element. It
 * hands each item to its own Write, and uses the ReportItem.CreateFromXML factory when loading.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class ReportItemCollection : List<ReportItem>
    {
        internal const string XmlName = "ReportItems";

        public ReportItemCollection()
        {
        }

        public ReportItemCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // No wrapper element is written for an empty list.
            if (this.Count < 1)
                return;
            writer.WriteStartElement(ReportItemCollection.XmlName);
            foreach (ReportItem reportItem in this)
                reportItem.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != ReportItemCollection.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Children for which the factory returns null are dropped, and loaded items are
                // appended after any existing ones.
                ReportItem reportItem = ReportItem.CreateFromXML(childNode);
                if (reportItem != null)
                    this.Add(reportItem);
            }
        }
    }
}

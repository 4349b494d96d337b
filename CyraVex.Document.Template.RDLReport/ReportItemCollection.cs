/*
 * Holds an ordered list of report items and converts it to and from a ReportItems element,
 * building each child through ReportItem.CreateFromXML and writing each child with its own Write.
 */
#region Imported Types

using System.Collections.Generic;
using System.Xml;
#endregion

namespace CyraVex.Document.Template.RDLReport
{
    public class ReportItemCollection : List<ReportItem>
    {
        internal const string XmlName = "ReportItems";

        public ReportItemCollection() { }

        public ReportItemCollection(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // An empty collection writes no ReportItems element at all.
            if (Count < 1)
                return;

            writer.WriteStartElement(XmlName);

            // Write the properties

            foreach (ReportItem ri in this)
                ri.Write(writer, version);

            // Write closing tag

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            // Loading appends to any items already present; nodes that CreateFromXML does not
            // recognize are skipped.
            foreach (XmlNode child in node.ChildNodes)
            {
                ReportItem item = ReportItem.CreateFromXML(child);
                if (item != null)
                    Add(item);
            }
        }
    }
}

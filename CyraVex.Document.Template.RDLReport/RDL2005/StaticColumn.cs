/*
 * Wraps a single report item for a static column, kept in a ReportItemCollection so that it
 * serialises as a nested ReportItems element.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class StaticColumn
    {
        internal const string XmlName = "StaticColumn";
        private ReportItemCollection reportItems;

        /// <summary>
        /// The getter returns the item only when exactly one is held. The setter replaces that item
        /// when there is one and appends otherwise. With zero items the new value becomes the
        /// single item, but with two a third is appended and the getter then returns null.
        /// </summary>
        public ReportItem ReportItem
        {
            get
            {
                if (this.reportItems.Count == 1)
                    return this.reportItems[0];
                else
                    return null;
            }
            set
            {
                if (this.reportItems.Count == 1)
                    this.reportItems[0] = value;
                else
                    this.reportItems.Add(value);
            }
        }

        public StaticColumn(ReportItem item)
        {
            this.reportItems = new ReportItemCollection();
            this.reportItems.Add(item);
        }

        public StaticColumn(XmlNode node)
        {
            this.reportItems = new ReportItemCollection();
            this.LoadFromXML(node);
        }

        /// <summary>
        /// An empty collection writes nothing, leaving an empty StaticColumn element.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(StaticColumn.XmlName);
            this.reportItems.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != StaticColumn.XmlName)
                return;
            // Only the first child node is examined, and it is used only if it is named
            // ReportItems.
            if (node.ChildNodes.Count > 0)
            {
                XmlNode childNode = node.ChildNodes[0];
                if (childNode.Name == "ReportItems")
                    this.reportItems.LoadFromXML(childNode);
            }
        }
    }
}

/*
 * Wraps a single report item for a static row, stored in a ReportItemCollection so that it is
 * written inside a nested ReportItems element.
 */
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class StaticRow
    {
        internal const string XmlName = "StaticRow";
        private ReportItemCollection reportItems;

        /// <summary>
        /// Returns the item only when exactly one is present. Setting replaces that one and
        /// otherwise appends, so with two items a set adds a third and the getter then returns
        /// null.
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

        public StaticRow(ReportItem item)
        {
            this.reportItems = new ReportItemCollection();
            this.reportItems.Add(item);
        }

        public StaticRow(XmlNode node)
        {
            this.reportItems = new ReportItemCollection();
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(StaticRow.XmlName);
            this.reportItems.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != StaticRow.XmlName)
                return;
            // Every child is scanned, so leading whitespace or comment nodes do not hide
            // ReportItems. Several ReportItems children all append to the same collection.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == "ReportItems")
                    this.reportItems.LoadFromXML(childNode);
            }
        }
    }
}

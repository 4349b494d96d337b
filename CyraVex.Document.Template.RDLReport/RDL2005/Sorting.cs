/*
 * Holds the ordered SortBy entries of a Sorting element, converts them to and from XML, and writes
 * them in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Sorting
    {
        internal const string XmlName = "Sorting";
        /// <summary>
        /// Created empty by the constructors; the setter can replace it, including with null.
        /// </summary>
        private List<SortBy> sortByCollection;

        public List<SortBy> SortByCollection
        {
            get
            {
                return this.sortByCollection;
            }
            set
            {
                this.sortByCollection = value;
            }
        }

        public Sorting()
        {
            this.sortByCollection = new List<SortBy>();
        }

        public Sorting(XmlNode node)
            : this()
        {
            this.LoadFromXML(node);
        }

        public void Write(XmlWriter writer)
        {
            // A null or empty list produces no Sorting element, so sorting without keys leaves
            // nothing in the output.
            if (this.sortByCollection == null || this.sortByCollection.Count < 1)
                return;
            writer.WriteStartElement(Sorting.XmlName);
            foreach (SortBy sortBy in this.sortByCollection)
                sortBy.Write(writer);
            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != Sorting.XmlName)
                return;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Only SortBy children are read, and they are appended in document order after any
                // entries already present.
                if (childNode.Name == "SortBy")
                    this.sortByCollection.Add(new SortBy(childNode));
            }
        }
    }
}

/*
 * Reads and writes static matrix columns as XML. StaticColumnCollection creates a StaticColumn for
 * each StaticColumn child of a StaticColumns element. Each column wraps a ReportItemCollection it
 * owns, shows it as a single ReportItem, and writes it inside its own element. Both constructors
 * create the item collection, so it is never null.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class StaticColumn
    {
        internal const string XmlName = "StaticColumn";

        private ReportItemCollection reportItems;

        /// <summary>
        /// The getter returns the item only when exactly one is held and otherwise returns null.
        /// The setter replaces the item when there is exactly one and otherwise appends, so on a
        /// column with several items it adds another.
        /// </summary>
        public ReportItem ReportItem
        {
            get
            {
                if (reportItems.Count == 1)
                    return reportItems[0];
                else
                    return null;
            }
            set
            {
                if (reportItems.Count == 1)
                    reportItems[0] = value;
                else
                    reportItems.Add(value);
            }
        }

        public StaticColumn(ReportItem item)
        {
            reportItems = new ReportItemCollection();
            reportItems.Add(item);
        }

        public StaticColumn(System.Xml.XmlNode node)
        {
            reportItems = new ReportItemCollection();
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            reportItems.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            // Only the first child node is looked at. ReportItems is loaded only if it comes
            // first, so a comment or any other element before it means no items are loaded.
            if (node.ChildNodes.Count > 0)
            {
                System.Xml.XmlNode n = node.ChildNodes[0];
                if (n.Name == "ReportItems")
                    reportItems.LoadFromXML(n);
            }
        }
    }

    public class StaticColumnCollection : List<StaticColumn>
    {
        internal const string XmlName = "StaticColumns";

        public StaticColumnCollection()
        {
        }

        public StaticColumnCollection(System.Xml.XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // An empty collection writes no StaticColumns element.
            if (Count == 0)
                return;

            writer.WriteStartElement(XmlName);

            foreach (StaticColumn column in this)
                column.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                if (n.Name == StaticColumn.XmlName)
                    this.Add(new StaticColumn(n));
            }
        }
    }
}

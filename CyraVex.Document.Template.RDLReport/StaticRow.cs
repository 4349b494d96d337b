/*
 * Reads and writes static matrix rows as XML. StaticRowCollection creates a StaticRow for each
 * StaticRow child of a StaticRows element. Each row wraps a ReportItemCollection it owns and shows
 * it as a single ReportItem. Both StaticRow constructors create the item collection before
 * anything else, so it is never null.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class StaticRow
    {
        internal const string XmlName = "StaticRow";

        private ReportItemCollection reportItems;

        /// <summary>
        /// The getter returns the item only when exactly one is held and otherwise returns null.
        /// The setter replaces the item when there is exactly one and otherwise appends.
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

        public StaticRow(ReportItem item)
        {
            reportItems = new ReportItemCollection();
            reportItems.Add(item);
        }

        public StaticRow(System.Xml.XmlNode node)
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

            // Every ReportItems child is loaded into the same collection, so two such elements add
            // their items together. Unlike MatrixCell, an empty element is not skipped first.
            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                if (n.Name == "ReportItems")
                    reportItems.LoadFromXML(n);
            }
        }
    }

    public class StaticRowCollection : List<StaticRow>
    {
        internal const string XmlName = "StaticRows";

        public StaticRowCollection()
        {
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, but that constructor is empty, so the
        /// result is the same.
        /// </summary>
        public StaticRowCollection(System.Xml.XmlNode node)
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // An empty collection writes no StaticRows element.
            if (Count == 0)
                return;

            writer.WriteStartElement(XmlName);

            foreach (StaticRow row in this)
                row.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                if (n.Name == StaticRow.XmlName)
                    this.Add(new StaticRow(n));
            }
        }
    }
}

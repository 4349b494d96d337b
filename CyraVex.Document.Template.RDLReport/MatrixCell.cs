/*
 * Lets matrix cells be read from XML and written back. MatrixCellCollection builds a MatrixCell
 * for each MatrixCell child of a MatrixCells element and writes the cells back in list order. Each
 * cell passes its content to a ReportItemCollection it owns. The cell shows that collection as a
 * single ReportItem, but the collection itself can hold more than one item. Loading only adds to
 * the existing collection, so loading into a cell that already has items adds more items.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class MatrixCell
    {
        internal const string XmlName = "MatrixCell";

        private ReportItemCollection reportItems;

        /// <summary>
        /// The getter returns the item only when exactly one is held; with none, or with two or
        /// more, it returns null. The setter replaces the only item when there is exactly one and
        /// otherwise appends. On an empty cell it adds the first item, but with two items it adds a
        /// third, and the getter still returns null.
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

        public MatrixCell()
        {
            reportItems = new ReportItemCollection();
        }

        public MatrixCell(ReportItem item)
            : this()
        {
            reportItems.Add(item);
        }

        public MatrixCell(System.Xml.XmlNode node)
            : this()
        {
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

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                // Children with empty inner text are skipped before their name is checked, so an
                // empty ReportItems element leaves the collection as it is.
                if (String.IsNullOrEmpty(n.InnerText))
                    continue;
                else if ((n.Name == "ReportItems"))
                    reportItems.LoadFromXML(n);
            }
        }
    }

    public class MatrixCellCollection : List<MatrixCell>
    {
        internal const string XmlName = "MatrixCells";

        public MatrixCellCollection()
        {
        }

        public MatrixCellCollection(System.Xml.XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // An empty collection writes nothing, not even an empty MatrixCells element.
            if (Count == 0)
                return;

            writer.WriteStartElement(XmlName);

            foreach (MatrixCell cell in this)
                cell.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                // Children with any other name, such as comments, are ignored.
                if (n.Name == MatrixCell.XmlName)
                    this.Add(new MatrixCell(n));
            }
        }
    }
}

/*
 * Represents one table cell, which holds a ReportItems list and a ColSpan, together with a
 * collection type that reads and writes a sequence of such cells. The cell keeps a single
 * ReportItem that mirrors the first entry of the list. The item constructor and the setter put the
 * item there, and LoadFromXML copies the first loaded entry back out.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;
    using System.Collections.Generic;

    public class TableCell
    {
        internal const string XmlName = "TableCell";

        /// <summary>
        /// Write serialises reportItems; reportItem is a shortcut to its first entry.
        /// </summary>
        private ReportItemCollection reportItems;
        private ReportItem reportItem;
        private int colSpan = 1;

        #region Constructors
        public TableCell() 
        {
            this.reportItems = new ReportItemCollection();
        }

        public TableCell(ReportItem item)
            : this()
        {
            // A null item is rejected with a plain Exception before anything is added to the list.
            if (item == null)
            {
                throw new Exception("Cannot add null item.");
            }

            this.reportItem = item;
            this.reportItems.Add(this.reportItem);
        }

        public TableCell(XmlNode node) : this()
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Properties
        public ReportItem ReportItem
        {
            get { return this.reportItem; }
            set
            {
                this.reportItem = value;
                // This replaces slot 0, or appends when the cell was built empty or loaded
                // without ReportItems.
                if (this.reportItems.Count == 0)
                {
                    this.reportItems.Add(this.reportItem);
                }
                else
                {
                    this.reportItems[0] = this.reportItem;
                }
            }
        }

        public int ColSpan
        {
            get { return this.colSpan; }
            set { this.colSpan = value; }
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            this.reportItems.Write(writer, version);
            // ColSpan is always written, even at its default of 1.
            writer.WriteElementString("ColSpan", this.ColSpan.ToString());

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name == "ReportItems")
                {
                    // Items load into the list created by the constructor. If the list stays
                    // empty, ReportItem stays null.
                    this.reportItems.LoadFromXML(subNode);
                    if (this.reportItems.Count > 0)
                    {
                        this.reportItem = this.reportItems[0];
                    }
                }
                else if (subNode.Name == "ColSpan")
                {
                    // Empty text leaves ColSpan at 1, and text that is not a number makes
                    // Convert.ToInt32 throw.
                    if (!string.IsNullOrEmpty(subNode.InnerText))
                    {
                        this.ColSpan = Convert.ToInt32(subNode.InnerText);
                    }
                }
            }
        }
        #endregion
    }

    public class TableCellCollection : List<TableCell>
    {
        internal const string XmlName = "TableCells";

        #region Constructors
        public TableCellCollection() : base() { }
        public TableCellCollection(XmlNode node)
            : this()
        {
            this.LoadFromXML(node);
        }

        #endregion

        #region Methods        
        /// <summary>
        /// An empty collection writes nothing, not even an empty TableCells element.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            if (this.Count == 0)
            {
                return;
            }

            writer.WriteStartElement(XmlName);

            foreach (TableCell tableCell in this)
            {
                tableCell.Write(writer, version);
            }

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode subNode in node.ChildNodes)
            {
                // Only TableCell children are read; other nodes, such as comments, are skipped.
                if (subNode.Name == "TableCell")
                {
                    this.Add(new TableCell(subNode));
                }
            }
        }
        #endregion
    }
}

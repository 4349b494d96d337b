/*
 * Models one row of a report table as a height, a visibility setting and a collection of cells. A
 * row is built either empty with a given height or from an XmlNode named TableRow, whose
 * TableCells, Height and Visibility children LoadFromXML reads. Write emits the element back with
 * cells first, then height, then visibility.
 */
using System;
using System.Xml;
using System.Globalization;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    /// <summary>
    /// TableRow Class
    /// </summary>
    public class TableRow
    {
        internal const string XmlName = "TableRow";

        private CyraVex.Designer.Controls.Unit.Unit height;
        private Visibility visibility;
        private TableCellCollection tableCells;

        public CyraVex.Designer.Controls.Unit.Unit Height
        {
            get { return height; }
            set { height = value; }
        }

        public Visibility Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        public TableCellCollection TableCells
        {
            get { return tableCells; }
            set { tableCells = value; }
        }

        /// <summary>
        /// Both public constructors chain here, so every row starts with a non-null cell collection
        /// and a default Visibility. LoadFromXML depends on this because it loads into the existing
        /// TableCells rather than replacing it.
        /// </summary>
        private TableRow(CyraVex.Designer.Controls.Unit.Unit height, TableCellCollection cells)
        {
            Height = height;
            TableCells = cells;
            Visibility = new Visibility();
        }

        #region Constructors
        /// <summary>
        /// TableRow constructor.
        /// </summary>
        public TableRow(XmlNode node)
            : this(CyraVex.Designer.Controls.Unit.Unit.Empty, new TableCellCollection())
        {
            // Height stays Unit.Empty unless the node has a Height child with text.
            LoadFromXML(node);
        }

        public TableRow(CyraVex.Designer.Controls.Unit.Unit height)
            : this(height, new TableCellCollection())
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes the TableRow object to an XML stream.
        /// </summary>
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            TableCells.Write(writer, version);
            // Invariant culture keeps the number format identical on any machine, matching the
            // invariant parse in LoadFromXML.
            writer.WriteElementString("Height", Height.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            Visibility.Write(writer, version);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the TableRow from an xml node.
        /// </summary>
        /// <param name="node">XML Node.</param>
        public void LoadFromXML(XmlNode node)
        {
            // A null node or one with another name is ignored without error, leaving the defaults
            // in place.
            if (node == null || node.Name != XmlName)
                return;

            //Parse the Tablerow and load each member
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "TableCells")
                    TableCells.LoadFromXML(child);
                else if (child.Name == "Height")
                {
                    // Empty Height text keeps the current value rather than attempting a parse.
                    if (!String.IsNullOrEmpty(child.InnerText))
                        Height = CyraVex.Designer.Controls.Unit.Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                }
                else if (child.Name == "Visibility")
                {
                    // A Visibility child replaces the default instance entirely.
                    Visibility = new Visibility(child);
                }
            }
        }
        #endregion
    }
}

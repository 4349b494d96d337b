/*
 * Reads and writes matrix rows as XML. MatrixRowCollection builds a MatrixRow for each MatrixRow
 * child of a MatrixRows element. Each row holds a height and a MatrixCellCollection, and writes
 * the cells after its Height element. Loading swaps in a new cell collection instead of merging
 * into the old one. Heights use the invariant culture for both reading and writing.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class MatrixRow
    {
        internal const string XmlName = "MatrixRow";

        private CyraVex.Designer.Controls.Unit.Unit height;

        private MatrixCellCollection matrixCells;

        public CyraVex.Designer.Controls.Unit.Unit Height
        {
            get { return height; }
            set { height = value; }
        }

        public MatrixCellCollection MatrixCells
        {
            get { return matrixCells; }
            set { matrixCells = value; }
        }

        /// <summary>
        /// Creates an empty cell collection so that Write and callers can use MatrixCells without a
        /// null check, as long as nothing later sets it to null through the setter.
        /// </summary>
        public MatrixRow(CyraVex.Designer.Controls.Unit.Unit height)
        {
            this.height = height;
            this.MatrixCells = new MatrixCellCollection();
        }

        public MatrixRow(System.Xml.XmlNode node)
            : this(CyraVex.Designer.Controls.Unit.Unit.Empty)
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // Height is always written, even when it is Unit.Empty. The cells come after it, and
            // an empty cell collection writes no MatrixCells element.
            writer.WriteElementString("Height", this.Height.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

            this.MatrixCells.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                // The empty-text check also skips a MatrixCells element whose children hold no
                // text. Such a row keeps the empty collection made by the constructor instead of
                // getting a new one.
                if (String.IsNullOrEmpty(n.InnerText))
                    continue;
                else if ((n.Name == "Height"))
                    this.Height = CyraVex.Designer.Controls.Unit.Unit.Parse(n.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                else if ((n.Name == "MatrixCells"))
                    this.MatrixCells = new MatrixCellCollection(n);
            }
        }
    }

    public class MatrixRowCollection : List<MatrixRow>
    {
        internal const string XmlName = "MatrixRows";

        public MatrixRowCollection()
        {
        }

        public MatrixRowCollection(System.Xml.XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer, RDLVersion.Version version)
        {
            // No MatrixRows element is written when the list is empty.
            if (Count == 0)
                return;

            writer.WriteStartElement(XmlName);

            foreach (MatrixRow row in this)
                row.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                if (n.Name == MatrixRow.XmlName)
                    this.Add(new MatrixRow(n));
            }
        }
    }
}

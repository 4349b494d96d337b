/*
 * Reads and writes matrix column widths as XML. MatrixColumnCollection turns each MatrixColumn
 * child of a MatrixColumns element into a MatrixColumn, and each column reads and writes one Width
 * element. Widths are formatted and parsed with the invariant culture, so the text does not change
 * with the machine's regional settings.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
    public class MatrixColumn
    {
        internal const string XmlName = "MatrixColumn";

        private CyraVex.Designer.Controls.Unit.Unit width;

        public CyraVex.Designer.Controls.Unit.Unit Width
        {
            get { return width; }
            set { width = value; }
        }

        public MatrixColumn(CyraVex.Designer.Controls.Unit.Unit width)
        {
            this.width = width;
        }

        /// <summary>
        /// Starts from Unit.Empty, so the width stays empty if the node is null, has another name,
        /// or has no Width child with text.
        /// </summary>
        public MatrixColumn(System.Xml.XmlNode node)
            : this(CyraVex.Designer.Controls.Unit.Unit.Empty)
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            // The width is written even when it is still Unit.Empty; the text it gets then depends
            // on Unit.ToStringType.
            writer.WriteElementString("Width", this.Width.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                // An empty Width element is skipped instead of being passed to Unit.Parse. If
                // there are several Width children, the last one wins.
                if (String.IsNullOrEmpty(n.InnerText))
                    continue;
                else if ((n.Name == "Width"))
                    this.Width = CyraVex.Designer.Controls.Unit.Unit.Parse(n.InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    public class MatrixColumnCollection : List<MatrixColumn>
    {
        internal const string XmlName = "MatrixColumns";

        public MatrixColumnCollection()
        {
        }

        public MatrixColumnCollection(System.Xml.XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        public void Write(System.Xml.XmlWriter writer)
        {
            // An empty collection writes no MatrixColumns element at all.
            if (Count == 0)
                return;

            writer.WriteStartElement(XmlName);

            foreach (MatrixColumn column in this)
                column.Write(writer);

            writer.WriteEndElement();
        }

        public void LoadFromXML(System.Xml.XmlNode node)
        {
            if (node == null || node.Name != XmlName)
                return;

            foreach (System.Xml.XmlNode n in node.ChildNodes)
            {
                if (n.Name == MatrixColumn.XmlName)
                    this.Add(new MatrixColumn(n));
            }
        }
    }
}

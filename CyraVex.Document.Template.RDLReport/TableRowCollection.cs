/*
 * Reads and writes a TableRows element as an ordered list of TableRow objects, one per TableRow
 * child. The header, footer and detail sections all hand their rows to this list.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;
    using System.Collections.Generic;

    public class TableRowCollection: List<TableRow>
    {
        internal const string XmlName = "TableRows";

        #region Constructors

        public TableRowCollection() : base() { }
        public TableRowCollection(XmlNode node)
            : this()
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // An empty list writes nothing, not even an empty TableRows element.
            if (this.Count == 0)
            {
                return;
            }

            writer.WriteStartElement(XmlName);

            foreach (TableRow trItem in this)
            {
                trItem.Write(writer, version);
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
                // Only TableRow children are read, and they are appended in document order.
                if (subNode.Name == "TableRow")
                {
                    this.Add(new TableRow(subNode));
                }
            }
        }
        #endregion
    }
}

/*
 * Holds one cell's content, which is a single report item plus a column span and a row span, and
 * reads and writes it as a CellContents XML element. Both spans default to 1. Write leaves a span
 * out when it is 1, and LoadFromXML keeps 1 when the element is absent, so a default cell reads
 * back as it was written.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;

    public class CellContents
    {
        internal const string XmlName = "CellContents";
        
        private ReportItem reportItem; // required
        private int colSpan = 1;
        private int rowSpan = 1;

        #region Constructors
        public CellContents()
        {
        }

        public CellContents(XmlNode node) 
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Properties
        public ReportItem ReportItem
        {
            get { return this.reportItem; }
            set { this.reportItem = value; }
        }

        public int ColSpan
        {
            get { return this.colSpan; }
            set { this.colSpan = value; }
        }

        public int RowSpan
        {
            get { return this.rowSpan; }
            set { this.rowSpan = value; }
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // The report item is written first, ahead of the spans, and only when one is set.
            if (this.reportItem != null)
            {
                this.reportItem.Write(writer, version);
            }

            if (this.colSpan != 1)
            {
                writer.WriteElementString("ColSpan", this.colSpan.ToString());
            }

            if (this.rowSpan != 1)
            {
                writer.WriteElementString("RowSpan", this.rowSpan.ToString());
            }

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or any element other than CellContents leaves the object unchanged.
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name == "ColSpan")
                {
                    // Convert.ToInt32 throws a FormatException on text that is not a number, such
                    // as "two".
                    this.colSpan = Convert.ToInt32(subNode.InnerText);
                }
                else if (subNode.Name == "RowSpan")
                {
                    this.rowSpan = Convert.ToInt32(subNode.InnerText);
                }
                else
                {
                    // Every child element other than ColSpan and RowSpan, whatever its name, goes
                    // to ReportItem.CreateFromXML. When several such children appear, the last one
                    // replaces the earlier ones.
                    this.ReportItem = ReportItem.CreateFromXML(subNode);
                }
            }
        }
        #endregion
    }
}

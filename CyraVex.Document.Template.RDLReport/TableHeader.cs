/*
 * Models a header section for a table or a group: its rows plus the RepeatOnNewPage and
 * FixedHeader flags, stored in a Header element. RepeatOnNewPage is always written, while
 * FixedHeader is written only when true. Loading reads either flag and keeps false when the text
 * is empty.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;

    public class TableHeader
    {
        internal const string XmlName = "Header";

        private TableRowCollection tableRows; // required
        private bool repeatOnNewPage;
        private bool fixedHeader;

        #region Constructors
        public TableHeader() 
        {
            this.TableRows = new TableRowCollection();
        }

        /// <summary>
        /// The given collection replaces the empty one made by this().
        /// </summary>
        public TableHeader(TableRowCollection rowCollection, bool repeatOnNewPage) : this()
        {
            this.TableRows = rowCollection;
            this.repeatOnNewPage = repeatOnNewPage;
        }

        public TableHeader(XmlNode node)
            : this()
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Properties

        public TableRowCollection TableRows
        {
            get { return this.tableRows; }
            set { this.tableRows = value; }
        }

        public bool RepeatOnNewPage
        {
            get { return this.repeatOnNewPage; }
            set { this.repeatOnNewPage = value; }
        }

        public bool FixedHeader
        {
            get { return this.fixedHeader; }
            set { this.fixedHeader = value; }
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // An empty row collection writes no TableRows element, so the header then holds only
            // its flags.
            this.tableRows.Write(writer, version);

            writer.WriteElementString("RepeatOnNewPage", this.RepeatOnNewPage.ToString().ToLower());
            // FixedHeader is omitted when false, so a header loaded without it writes back the
            // same.
            if (this.FixedHeader)
            {
                writer.WriteElementString("FixedHeader", this.FixedHeader.ToString().ToLower());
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
                if (subNode.Name == "TableRows")
                {
                    // Rows are appended to the existing collection.
                    this.tableRows.LoadFromXML(subNode);
                }
                else if (subNode.Name == "RepeatOnNewPage")
                {
                    if (!string.IsNullOrEmpty(subNode.InnerText))
                    {
                        this.RepeatOnNewPage = Convert.ToBoolean(subNode.InnerText);
                    }
                }
                else if (subNode.Name == "FixedHeader")
                {
                    if (!string.IsNullOrEmpty(subNode.InnerText))
                    {
                        this.FixedHeader = Convert.ToBoolean(subNode.InnerText);
                    }
                }
            }
        }
        #endregion
    }
}

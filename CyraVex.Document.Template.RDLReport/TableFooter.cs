/*
 * Models a table or group footer, which is its rows plus whether they repeat on each new page,
 * stored in a Footer element.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;

    public class TableFooter
    {
        internal const string XmlName = "Footer";

        private TableRowCollection tableRows;
        private bool repeatOnNewPage;

        #region Constructors

        public TableFooter()
        {
            // The collection exists from construction, so Write and LoadFromXML use the field
            // without a null check.
            this.TableRows = new TableRowCollection();
        }

        public TableFooter(XmlNode node)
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

        #endregion

        #region Methods

        #region Write
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            this.tableRows.Write(writer, version);
            // RepeatOnNewPage is always written, lowercased to "true" or "false".
            writer.WriteElementString("RepeatOnNewPage", this.RepeatOnNewPage.ToString().ToLower());
            writer.WriteEndElement();
        }
        #endregion

        #region LoadFromXML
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
                    // Rows are appended to the collection the constructor created.
                    this.tableRows.LoadFromXML(subNode);
                }
                else if (subNode.Name == "RepeatOnNewPage")
                {
                    // Empty text keeps false. Any other text must parse as a boolean word, or
                    // Convert.ToBoolean throws.
                    if (!string.IsNullOrEmpty(subNode.InnerText))
                    {
                        this.RepeatOnNewPage = Convert.ToBoolean(subNode.InnerText);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}

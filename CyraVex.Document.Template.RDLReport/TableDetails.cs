/*
 * Holds a table's detail section, which is its rows plus an optional Grouping, an optional Sorting
 * and a Visibility, stored in a Details element. The constructor creates the rows and the
 * Visibility, so Write can call both without checks. Grouping and Sorting are written only when
 * set.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;

    /// <summary>
    /// Describes the detail rows that occur in a Table. Table details are the rows that are repeated for each detail entry in the table. 
    /// </summary>
    public class TableDetails
    {
        internal const string XmlName = "Details";

        private TableRowCollection tableRows;   // required     
        /// <summary>
        /// Table.AddChildReportItems registers this grouping only when its Name is not empty.
        /// </summary>
        private Grouping grouping;  // optional  
        private Sorting sorting;    // optional        
        private Visibility visibility;          // optional

        #region Constructors

        public TableDetails()
        {
            this.TableRows = new TableRowCollection();
            this.Visibility = new Visibility();
        }

        public TableDetails(XmlNode node)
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

        public Grouping Grouping
        {
            get { return this.grouping; }
            set { this.grouping = value; }
        }

        public Sorting Sorting
        {
            get { return this.sorting; }
            set { this.sorting = value; }
        }

        public Visibility Visibility
        {
            get { return this.visibility; }
            set { this.visibility = value; }
        }

        #endregion

        #region Methods

        #region Write
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);

            // An empty row list writes nothing here, though Table.Write already skips details that
            // have no rows.
            this.TableRows.Write(writer, version);
            if (this.Grouping != null)
            {
                this.Grouping.Write(writer, version);
            }

            if (this.Sorting != null)
            {
                this.Sorting.Write(writer, version);
            }
            this.Visibility.Write(writer, version);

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
                    // Rows are appended to the existing collection, so loading into an object that
                    // already has rows adds to them.
                    this.TableRows.LoadFromXML(subNode);
                }
                if (subNode.Name == "Grouping")
                {
                    // An existing Grouping is reused and loaded in place. A new one is created
                    // only when a Grouping element appears.
                    if (this.Grouping == null)
                    {
                        this.Grouping = new Grouping();
                    }
                    this.Grouping.LoadFromXML(subNode);
                }
                else if (subNode.Name == "Sorting")
                {
                    this.Sorting = new Sorting(subNode);
                }
                else if (subNode.Name == "Visibility")
                {
                    this.Visibility = new Visibility(subNode);
                }
            }
        }
        #endregion

        #endregion
    }
}

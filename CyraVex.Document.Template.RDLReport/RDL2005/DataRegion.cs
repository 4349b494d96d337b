/*
 * Adds data binding, paging and filter settings to a report item and reads and writes them as RDL
 * child elements. Write and LoadFromXML each run the ReportItem version first and then handle only
 * their own element names, so each level scans the node's children separately. Write opens no
 * element of its own. It appends KeepTogether, NoRows, DataSetName, the two page-break flags and
 * Filters inside whatever element the derived type or caller has already started, and that caller
 * must also close it.
 */
using System;
using System.Xml;


namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// DataRegion
    /// </summary>
    public abstract class DataRegion : ReportItem
    {
        // instance fields
        private bool keepTogether;
        private string noRows;
        private string dataSetName;
        private bool pageBreakAtStart;
        private bool pageBreakAtEnd;
        private FilterCollection filters;


        #region Public Properties

        public bool KeepTogether
        {
            get { return keepTogether; }
            set { keepTogether = value; }
        }

        public string NoRows
        {
            get { return noRows; }
            set { noRows = value; }
        }

        public string DataSetName
        {
            get { return dataSetName; }
            set { dataSetName = value; }
        }

        public bool PageBreakAtStart
        {
            get { return pageBreakAtStart; }
            set { pageBreakAtStart = value; }
        }

        public bool PageBreakAtEnd
        {
            get { return pageBreakAtEnd; }
            set { pageBreakAtEnd = value; }
        }

        public FilterCollection Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataRegion"/> class.
        /// </summary>
        public DataRegion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataRegion"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public DataRegion(string name)
            : base(name)
        {

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public override void Write(XmlWriter writer)
        {
            base.Write(writer);

            // The three booleans are written even when false, as lowercase "true" or "false".
            // Convert.ToBoolean reads either case back in LoadFromXML.
            writer.WriteElementString("KeepTogether", this.KeepTogether.ToString().ToLower());

            // NoRows and DataSetName are optional: null or empty text writes no element, so a
            // region with no data set name has no DataSetName child.
            if (!string.IsNullOrEmpty(this.NoRows))
            {
                writer.WriteElementString("NoRows", this.NoRows);
            }

            if (!string.IsNullOrEmpty(this.DataSetName))
            {
                writer.WriteElementString("DataSetName", this.DataSetName);
            }

            writer.WriteElementString("PageBreakAtStart", this.PageBreakAtStart.ToString().ToLower());
            writer.WriteElementString("PageBreakAtEnd", this.PageBreakAtEnd.ToString().ToLower());

            // Filters is written only when a collection is set; the collection's own Write decides
            // its element layout.
            if (this.Filters != null)
            {
                this.Filters.Write(writer);
            }
        }

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="node">Node.</param>
        public override void LoadFromXML(XmlNode node)
        {
            // node must not be null, because its ChildNodes are read right after the base call.
            base.LoadFromXML(node);

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "KeepTogether")
                {
                    // Empty text keeps the current value (false by default) instead of passing ""
                    // to Convert.ToBoolean, which would throw. Text other than true or false, in
                    // any case, still throws a FormatException.
                    if (!string.IsNullOrEmpty(child.InnerText))
                    {
                        this.KeepTogether = Convert.ToBoolean(child.InnerText);
                    }
                }
                else if (child.Name == "NoRows")
                {
                    this.NoRows = child.InnerText;
                }
                else if (child.Name == "DataSetName")
                {
                    this.DataSetName = child.InnerText;
                }
                else if (child.Name == "PageBreakAtStart")
                {
                    if (!string.IsNullOrEmpty(child.InnerText))
                    {
                        this.PageBreakAtStart = Convert.ToBoolean(child.InnerText);
                    }
                }
                else if (child.Name == "PageBreakAtEnd")
                {
                    if (!string.IsNullOrEmpty(child.InnerText))
                    {
                        this.PageBreakAtEnd = Convert.ToBoolean(child.InnerText);
                    }
                }
                else if (child.Name == "Filters")
                {
                    // Each Filters element replaces the whole collection rather than adding to it.
                    this.Filters = new FilterCollection(child);
                }
            }
        }
        #endregion
    }
}

/*
 * Describes a table group, which has a Grouping, an optional Sorting, optional header and footer
 * sections and a Visibility, together with the TableGroups list that wraps groups in XML. A group
 * with no Grouping writes nothing, and the list writes nothing when it is empty.
 * Table.GetTableRows and Table.CorrectSize read each group's header and footer rows, and
 * Table.AddChildReportItems registers its Grouping by name.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;
    using System.Collections.Generic;

    public class TableGroup
    {
        internal const string XmlName = "TableGroup";

        private Grouping grouping; // required  
        private Sorting sorting; // optional
        private TableHeader header;        // optional
        private TableFooter footer;        // optional
        private Visibility visibility;       // optional

        #region Constructors
        public TableGroup() 
        {
            // A fresh Grouping is created here so LoadFromXML can fill it in place.
            this.Grouping = new Grouping();
            this.Visibility = new Visibility();
        }

        /// <summary>
        /// Takes the grouping as given. If it is null, Write skips this group entirely.
        /// </summary>
        public TableGroup(Grouping grouping)
        {
            this.Grouping = grouping;
            this.Visibility = new Visibility();
        }

        public TableGroup(XmlNode node) : this()
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Properties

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

        public TableHeader Header
        {
            get { return this.header; }
            set { this.header = value; }
        }

        public TableFooter Footer
        {
            get { return this.footer; }
            set { this.footer = value; }
        }

        public Visibility Visibility
        {
            get { return this.visibility; }
            set { this.visibility = value; }
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // Without a Grouping, the whole TableGroup element is skipped.
            if (this.Grouping == null)
            {
                return;
            }

            writer.WriteStartElement(XmlName);

            this.Grouping.Write(writer, version);
            if (this.Sorting != null)
            {
                this.Sorting.Write(writer, version);
            }
            if (this.Header != null)
            {
                this.Header.Write(writer, version);
            }

            if (this.Footer != null)
            {
                this.Footer.Write(writer, version);
            }
            
            // Visibility is written without a null check; every constructor sets it.
            this.Visibility.Write(writer, version);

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
                if (subNode.Name == "Grouping")
                {
                    // Loads into the Grouping made by this(), which the XmlNode constructor always
                    // runs first.
                    this.Grouping.LoadFromXML(subNode);
                }
                else if (subNode.Name == "Sorting")
                {
                    this.Sorting = new Sorting(subNode);
                }
                else if (subNode.Name == "Header")
                {
                    // Header and Footer are created only when their elements appear, so a group
                    // without them keeps null.
                    this.Header = new TableHeader(subNode);
                }

                else if (subNode.Name == "Footer")
                {
                    this.Footer = new TableFooter(subNode);
                }
                else if (subNode.Name == "Visibility")
                {
                    this.Visibility = new Visibility(subNode);
                }
             }
         }
         #endregion

    }

    public class TableGroupCollection : List<TableGroup>
    {
        internal const string XmlName = "TableGroups";

        #region Constructors
        public TableGroupCollection() : base() { }
        public TableGroupCollection(XmlNode node) : this()
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // An empty list writes no TableGroups element.
            if (this.Count == 0)
            {
                return;
            }

            writer.WriteStartElement(XmlName);

            foreach (TableGroup group in this)
            {
                group.Write(writer, version);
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
                // Groups are appended in document order. GetTableRows uses this order for group
                // headers and reverses it for group footers.
                if (subNode.Name == "TableGroup")
                {
                    this.Add(new TableGroup(subNode));
                }
            }
        }
        #endregion
    }
}

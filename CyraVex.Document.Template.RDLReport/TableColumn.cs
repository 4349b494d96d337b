/*
 * Describes a table column as a width plus a Visibility element, along with a list type that reads
 * and writes the TableColumns wrapper. Widths are written and parsed with the invariant culture,
 * so a value like 1.5in keeps its decimal point whatever the machine's regional settings.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Xml;
    using System.Collections.Generic;
    using CyraVex.Designer.Controls.Unit;
    
    /// <summary>
    /// Describes a single table column. The table column width is specified by the element Width; with the option to hide the column based on an element Visibility.
    /// </summary>
    public class TableColumn
    {
        internal const string XmlName = "TableColumn";
        
        /// <summary>
        /// Width has no value until the width constructor, the property or LoadFromXML sets it.
        /// Table.CorrectSize converts it to pixels.
        /// </summary>
        private Unit width; // required
        private Visibility visibility;		// optional

        #region Constructors
        public TableColumn() 
        {
            // Write calls Visibility without a null check, so it is created here and must stay
            // non-null.
            this.Visibility = new Visibility();
        }

        public TableColumn(Unit width) : this()
        {
            this.Width = width;
        }

        public TableColumn(XmlNode node) : this()
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Properties

        public Unit Width
        {
            get { return this.width; }
            set { this.width = value; }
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
            writer.WriteStartElement(XmlName);
            // ToStringType with the invariant culture pairs with the Unit.Parse call in
            // LoadFromXML.
            writer.WriteElementString("Width", this.Width.ToStringType(System.Globalization.CultureInfo.InvariantCulture));

            this.Visibility.Write(writer, version);

            writer.WriteEndElement();
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or any other element leaves the column unchanged.
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name == "Width")
                {
                    // Empty width text keeps the current width rather than reaching Unit.Parse.
                    if (!string.IsNullOrEmpty(subNode.InnerText))
                    {
                        this.width = Unit.Parse(subNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else if (subNode.Name == "Visibility")
                {
                    // A loaded Visibility replaces the default one from the constructor.
                    this.Visibility = new Visibility(subNode);
                }
            }
        }
        #endregion
    }

    public class TableColumnCollection : List<TableColumn>
    {
        internal const string XmlName = "TableColumns";

        #region Constructors
        public TableColumnCollection() : base() { }
        public TableColumnCollection(XmlNode node) : this()
        {
            this.LoadFromXML(node);
        }
        #endregion

        #region Methods
        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            // An empty list writes no TableColumns element at all.
            if (this.Count == 0)
            {
                return;
            }

            writer.WriteStartElement(XmlName);
            foreach (TableColumn tableColumn in this)
            {
                tableColumn.Write(writer, version);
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
                // Columns are appended in document order; nodes with other names are skipped.
                if (subNode.Name == "TableColumn")
                {
                    this.Add(new TableColumn(subNode));
                }
            }
        }
        #endregion
    }
}

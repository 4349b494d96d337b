/*
 * Models an RDL table data region: fixed columns, an optional table header and footer, groups that
 * each have optional header and footer rows, and repeated detail rows. LoadFromXML fills the table
 * from a Table element after the base DataRegion has loaded its own part. For RDL2005, Write emits
 * that Table element; for any other version it converts the table to a Tablix and writes that.
 * GetTableRows flattens all rows into display order, and AddChildReportItems registers cell items
 * and groupings by name. CorrectSize recomputes Width and Height in pixels from the column widths
 * and row heights.
 */
namespace CyraVex.Document.Template.RDLReport
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using CyraVex.Designer.Controls.Unit;

    // The Table report item has the following child elements: TableColumns, Header, TableGroups, Details, and Footer.
    public class Table : DataRegion
    {
        internal const string XmlName = "Table";

        private TableColumnCollection tableColumns;         // required
        private TableHeader header;                         // optional
        private TableGroupCollection tableGroups;           // optional
        private TableDetails details;                       // optional  
        private TableFooter footer;                         // optional
        private bool fillPage;
        /// <summary>
        /// These defaults are written back when the XML had no DetailDataElementName or
        /// DetailDataCollectionName element. detailDataElementOutput starts at the enum's default
        /// value.
        /// </summary>
        private string detailDataElementName = "Details";
        private string detailDataCollectionName = "Details_Collection"; // default is Details_Collection
        private DataElementOutputEnum detailDataElementOutput;

        #region Constructors

        /// <summary>
        /// Passes a null name and a Unit.Empty height down to the full constructor.
        /// </summary>
        public Table() : this(null, Unit.Empty) { }
        public Table(string name, Unit height) : this(name, height, null) { }

        public Table(string name, Unit height, TableColumnCollection tableColumns) : base(name)
        {
            this.tableColumns = tableColumns;
            // A null column list is replaced by an empty one, because CorrectSize iterates the
            // columns without a null check.
            if (tableColumns == null)
            {
                this.tableColumns = new TableColumnCollection();
            }

            // TableGroups and Details always start non-null, while Header and TableFooter stay
            // null until set or loaded. GetTableRows and CorrectSize iterate TableGroups without
            // checking it for null.
            this.TableGroups = new TableGroupCollection();
            this.Details = new TableDetails();
            this.Height = height;
        }

        public Table(XmlNode node)
            : this()
        {
            // this() builds the empty defaults first. Sections missing from the XML keep those
            // defaults, and sections that are present replace them.
            this.LoadFromXML(node);
        }

        #endregion

        #region Properties

        public TableColumnCollection TableColumns
        {
            get { return this.tableColumns; }
            set { this.tableColumns = value; }
        }

        public TableHeader Header
        {
            get { return this.header; }
            set { this.header = value; }
        }

        public TableGroupCollection TableGroups
        {
            get { return this.tableGroups; }
            set { this.tableGroups = value; }
        }

        public TableDetails Details
        {
            get { return this.details; }
            set { this.details = value; }
        }

        public TableFooter TableFooter
        {
            get { return this.footer; }
            set { this.footer = value; }
        }

        public bool FillPage
        {
            get { return this.fillPage; }
            set { this.fillPage = value; }
        }

        public string DetailDataElementName
        {
            get { return this.detailDataElementName; }
            set { this.detailDataElementName = value; }
        }

        public string DetailDataCollectionName
        {
            get { return this.detailDataCollectionName; }
            set { this.detailDataCollectionName = value; }
        }

        public DataElementOutputEnum DetailDataElementOutput
        {
            get { return this.detailDataElementOutput; }
            set { this.detailDataElementOutput = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the rows in display order: table header, each group header in group order,
        /// detail rows, group footers in reverse group order, then the table footer. For groups A
        /// then B, the headers come A, B and the footers come B, A, so the footers close in the
        /// opposite order to the headers.
        /// </summary>
        public List<TableRow> GetTableRows()
        {
            List<TableRow> tableRowsCollection = new List<TableRow>();

            if (this.Header != null && this.Header.TableRows != null)
            {
                foreach (TableRow tableRow in this.Header.TableRows)
                {
                    tableRowsCollection.Add(tableRow);
                }
            }

            foreach (TableGroup group in this.TableGroups)
            {
                if (group.Header != null)
                {
                    foreach (TableRow tableRow in group.Header.TableRows)
                    {
                        tableRowsCollection.Add(tableRow);
                    }
                }
            }

            if (this.Details != null && this.Details.TableRows != null)
            {
                foreach (TableRow tableRow in this.Details.TableRows)
                {
                    tableRowsCollection.Add(tableRow);
                }
            }

            // group footer should be revert order
            List<TableGroup> orderedGroup = new List<TableGroup>(this.TableGroups.Count);
            // Inserting each group at index 0 reverses the list, so groups A, B, C become C, B, A.
            foreach (TableGroup group in this.TableGroups)
            {
                orderedGroup.Insert(0, group);
            }

            foreach (TableGroup group in orderedGroup)
            {
                if (group.Footer != null)
                {
                    foreach (TableRow tableRow in group.Footer.TableRows)
                    {
                        tableRowsCollection.Add(tableRow);
                    }
                }
            }

            if (this.TableFooter != null && this.TableFooter.TableRows != null)
            {
                foreach (TableRow tableRow in this.TableFooter.TableRows)
                {
                    tableRowsCollection.Add(tableRow);
                }
            }

            return tableRowsCollection;
        }

        #region Write 
        /// <summary>
        /// RDL2005 gets a native Table element. Any other version converts the whole table with
        /// RDLConvert.ToTablix and writes the Tablix instead.
        /// </summary>
        public override void Write(XmlWriter writer, RDLVersion.Version version)
        {
            if (version == RDLVersion.Version.RDL2005)
            {
                writer.WriteStartElement(XmlName);

                // The base DataRegion children are written first, ahead of the table-specific
                // elements.
                base.Write(writer, version);

                if (this.TableColumns != null)
                {
                    this.TableColumns.Write(writer, version);
                }

                if (this.Header != null)
                {
                    this.Header.Write(writer, version);
                }

                if (this.TableGroups != null)
                {
                    this.TableGroups.Write(writer, version);
                }

                // Details are written only when they hold at least one row, so an empty detail
                // section produces no Details element.
                if (this.Details != null && this.Details.TableRows != null && this.Details.TableRows.Count > 0)
                {
                    this.Details.Write(writer, version);
                }

                if (this.TableFooter != null)
                {
                    this.TableFooter.Write(writer, version);
                }

                // bool.ToString gives "True" or "False". Lowercasing yields "true" or "false",
                // which Convert.ToBoolean reads back in LoadFromXML.
                writer.WriteElementString("FillPage", this.FillPage.ToString().ToLower());
                writer.WriteElementString("DetailDataElementName", this.DetailDataElementName);
                writer.WriteElementString("DetailDataCollectionName", this.DetailDataCollectionName);
                // Writes the enum member name, which matches the Enum.Parse call used when
                // loading.
                writer.WriteElementString("DetailDataElementOutput", this.DetailDataElementOutput.ToString());

                writer.WriteEndElement();
            }
            else
            {
                Tablix tablix = RDLConvert.ToTablix(this);
                tablix.Write(writer, version);
            }
        }
        #endregion

        #region LoadFromXML
        public override void LoadFromXML(XmlNode node)
        {
            // A null node or any element other than Table leaves the object untouched.
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            // load base.
            base.LoadFromXML(node);

            foreach (XmlNode subNode in node.ChildNodes)
            {
                if (subNode.Name == "TableColumns")
                {
                    // Each recognised section replaces the default the constructor built. Children
                    // not named in this chain are skipped by this loop.
                    this.TableColumns = new TableColumnCollection(subNode);
                }
                else if (subNode.Name == "Header")
                {
                    this.Header = new TableHeader(subNode);
                }
                else if (subNode.Name == "TableGroups")
                {
                    this.TableGroups = new TableGroupCollection(subNode);
                }
                else if (subNode.Name == "Details")
                {
                    this.Details = new TableDetails(subNode);
                }
                else if (subNode.Name == "Footer")
                {
                    this.TableFooter = new TableFooter(subNode);
                }
                else if (subNode.Name == "FillPage")
                {
                    // Empty text keeps the current value. Any other text must be a boolean word
                    // such as "true" or "False", or Convert.ToBoolean throws.
                    if (!string.IsNullOrEmpty(subNode.InnerText))
                    {
                        this.FillPage = Convert.ToBoolean(subNode.InnerText);
                    }
                }
                else if (subNode.Name == "DetailDataElementName")
                {
                    this.DetailDataElementName = subNode.InnerText;
                }
                else if (subNode.Name == "DetailDataCollectionName")
                {
                    this.DetailDataCollectionName = subNode.InnerText;
                }
                else if (subNode.Name == "DetailDataElementOutput")
                {
                    // Enum.Parse is case-sensitive here and throws for any text that is not a
                    // DataElementOutputEnum member name.
                    this.DetailDataElementOutput = (DataElementOutputEnum)Enum.Parse(typeof(DataElementOutputEnum), subNode.InnerText);
                }
            }
        }
        #endregion

        #region AddChildReportItems
        /// <summary>
        /// Walks the table header rows, then each group's Grouping, header rows and footer rows,
        /// then the detail rows, then the table footer rows. Each cell's ReportItem is added under
        /// its Name, and the walk recurses into that item so nested items are added too. Group
        /// Groupings are added even when their name is empty, but the detail Grouping is added only
        /// when it has a name.
        /// </summary>
        public override void AddChildReportItems(MultiValuesDictionary dict)
        {
            Table table = this;
            if (table != null)
            {
                if (table.Header != null && table.Header.TableRows != null)
                {
                    foreach (TableRow trItem in table.Header.TableRows)
                    {
                        foreach (TableCell cellItem in trItem.TableCells)
                        {
                            dict.Add(cellItem.ReportItem.Name, cellItem.ReportItem);
                            cellItem.ReportItem.AddChildReportItems(dict);
                        }
                    }
                }

                if (table.TableGroups != null)
                {
                    foreach (TableGroup groupItem in table.TableGroups)
                    {
                        if (groupItem.Grouping != null)
                        {
                            dict.Add(groupItem.Grouping.Name, groupItem.Grouping);
                        }

                        if (groupItem.Header != null && groupItem.Header.TableRows != null)
                        {
                            foreach (TableRow trItem in groupItem.Header.TableRows)
                            {
                                foreach (TableCell cellItem in trItem.TableCells)
                                {
                                    dict.Add(cellItem.ReportItem.Name, cellItem.ReportItem);
                                    cellItem.ReportItem.AddChildReportItems(dict);
                                }
                            }
                        }

                        if (groupItem.Footer != null && groupItem.Footer.TableRows != null)
                        {
                            foreach (TableRow trItem in groupItem.Footer.TableRows)
                            {
                                foreach (TableCell cellItem in trItem.TableCells)
                                {
                                    dict.Add(cellItem.ReportItem.Name, cellItem.ReportItem);
                                    cellItem.ReportItem.AddChildReportItems(dict);
                                }
                            }
                        }
                    }
                }

                if (table.Details != null && table.Details.TableRows != null)
                {
                    if (table.Details.Grouping != null && !string.IsNullOrEmpty(table.Details.Grouping.Name))
                    {
                        dict.Add(table.Details.Grouping.Name, table.Details.Grouping);
                    }

                    foreach (TableRow trItem in table.Details.TableRows)
                    {
                        foreach (TableCell cellItem in trItem.TableCells)
                        {
                            dict.Add(cellItem.ReportItem.Name, cellItem.ReportItem);
                            cellItem.ReportItem.AddChildReportItems(dict);
                        }
                    }

                }

                if (table.TableFooter != null && table.TableFooter.TableRows != null)
                {
                    foreach (TableRow trItem in table.TableFooter.TableRows)
                    {
                        foreach (TableCell cellItem in trItem.TableCells)
                        {
                            dict.Add(cellItem.ReportItem.Name, cellItem.ReportItem);
                            cellItem.ReportItem.AddChildReportItems(dict);
                        }
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// Sums the row heights in pixels, truncating each row to an int on its own; a null
        /// collection counts as 0. For example, two rows of 20.6 pixels give 40, not 41.
        /// </summary>
        private int CorrectComponent(TableRowCollection rows)
        {
            int totalHeight = 0;
            if (rows != null)
            {
                foreach (TableRow row in rows)
                {
                    totalHeight += (int)Unit.ConvertTo(row.Height.Value, row.Height.Type, Unit.UnitType.Pixel);
                }
            }

            return totalHeight;
        }
        /// <summary>
        /// Overwrites Width with the pixel sum of the column widths, and Height with the pixel sum
        /// of every header, detail, footer, group header and group footer row. For example, columns
        /// 100 and 150 pixels wide give a Width of 250 pixels.
        /// </summary>
        internal override void CorrectSize()
        {
            int totalWidth = 0;
            int totalHeight = 0;
            foreach (TableColumn column in this.tableColumns)
            {
                totalWidth += (int)Unit.ConvertTo(column.Width.Value, column.Width.Type, Unit.UnitType.Pixel);
            }

            this.Width = new Unit(totalWidth, Unit.UnitType.Pixel);

            totalHeight = CorrectComponent(this.header != null ? this.header.TableRows : null) +
                CorrectComponent(this.details != null ? this.details.TableRows : null) +
                CorrectComponent(this.footer != null ? this.footer.TableRows : null);
            // Group header and footer rows are added on top of the table's own header, details and
            // footer.
            foreach (TableGroup group in this.tableGroups)
            {
                totalHeight += CorrectComponent(group.Header != null ? group.Header.TableRows : null)
                    + CorrectComponent(group.Footer != null ? group.Footer.TableRows : null); 
            }

            this.Height = new Unit(totalHeight, Unit.UnitType.Pixel);
        }
        #endregion
    }
}

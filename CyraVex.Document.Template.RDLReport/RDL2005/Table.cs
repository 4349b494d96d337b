/*
 * Models the table region of a report definition as an object tree that is read from and written
 * back to XML. Table holds columns, an optional header, a list of groups, a details section and an
 * optional footer. Each of these sections owns a TableRowCollection, and each row holds TableCells
 * whose first ReportItem is the cell's content. Every element type follows one pattern: an XmlNode
 * constructor sets defaults, then calls LoadFromXML, which ignores a node not named after the
 * type's XmlName and dispatches on child names; Write emits the element and child names that
 * LoadFromXML reads. GetTableRows flattens the rows of all sections into one list, and
 * AddChildReportItems registers named report items and groupings in a dictionary, while
 * ToggleImage and UserSort map a toggle's initial state and interactive sort settings to their own
 * small elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Designer.Controls.Unit;
namespace CyraVex.Document.Template.RDLReport.RDL2005
{
	/// <summary>
	/// A region that divides data into tabular rows and columns. Rows can optionally be divided into groups.
	/// </summary>
	public class Table: DataRegion
	{
        #region Consts
        /// <summary>
        /// XmlName
        /// </summary>
        internal const string XmlName = "Table";
        #endregion

        #region Properties
        /// <summary>
        /// The constructor defaults this to an empty collection when none is passed. LoadFromXML
        /// replaces it with a new collection when a TableColumns child is present, so columns
        /// loaded from XML are not merged with existing ones.
        /// </summary>
        private TableColumnCollection tableColumns;
		/// <summary>
		/// TableColumns.
		/// </summary>
		public TableColumnCollection TableColumns
		{
			get
			{
				return tableColumns;
			}
			set
			{
				tableColumns = value;
			}
		}

		/// <summary>
		/// Null unless assigned or loaded from a Header child. GetTableRows, Write and
		/// AddChildReportItems each check it for null before use.
		/// </summary>
		private TableHeader header;
		/// <summary>
		/// Header.
		/// </summary>
		public TableHeader Header
		{
			get
			{
				return header;
			}
			set
			{
				header = value;
			}
		}

		/// <summary>
		/// Created empty by the constructor. Its order is the XML order, which decides the write
		/// order and the outer-to-inner order GetTableRows uses for group headers and footers.
		/// </summary>
		private TableGroupCollection tableGroups;
		/// <summary>
		/// TableGroup.
		/// </summary>
		public TableGroupCollection TableGroups
		{
			get
			{
				return tableGroups;
			}
			set
			{
				tableGroups = value;
			}
		}

		/// <summary>
		/// Created by the constructor even for an empty table, but Write leaves the Details element
		/// out while it has no rows.
		/// </summary>
		private TableDetails details;
		/// <summary>
		/// Details.
		/// </summary>
		public TableDetails Details
		{
			get
			{
				return details;
			}
			set
			{
				details = value;
			}
		}

		/// <summary>
		/// Exposed as TableFooter but read from and written to the Footer element. Null unless
		/// assigned or loaded.
		/// </summary>
		private TableFooter footer;
		/// <summary>
		/// Footer.
		/// </summary>
		public TableFooter TableFooter
		{
			get
			{
				return footer;
			}
			set
			{
				footer = value;
			}
		}

		/// <summary>
		/// Written as lowercase true or false. An empty FillPage element on load leaves the default
		/// false in place.
		/// </summary>
		private bool fillPage;
		/// <summary>
		/// FillPage.
		/// </summary>
		public bool FillPage
		{
			get
			{
				return fillPage;
			}
			set
			{
				fillPage = value;
			}
		}

        /// <summary>
        /// Defaults to Details and is written on every Write, even when never changed.
        /// </summary>
        private string detailDataElementName = "Details";
        /// <summary>
        /// DetailDataElementName.
        /// </summary>
        public string DetailDataElementName
        {
            get
            {
                return detailDataElementName;
            }
            set
            {
                detailDataElementName = value;
            }
        }

        /// <summary>
        /// Defaults to Details_Collection. LoadFromXML copies the element text as is, so an empty
        /// element gives an empty string.
        /// </summary>
        private string detailDataCollectionName = "Details_Collection";
        /// <summary>
        /// DetailDataCollectionName.
        /// </summary>
        public string DetailDataCollectionName
        {
            get
            {
                return detailDataCollectionName;
            }
            set
            {
                detailDataCollectionName = value;
            }
        }

		/// <summary>
		/// Written as the enum member name via ToString and read back through Enum.Parse, so the
		/// XML text must match a member name. Unset, it holds the enum's default value.
		/// </summary>
		private DataElementOutputEnum detailDataElementOutput;
		/// <summary>
		/// DetailDataElementOutput.
		/// </summary>
		public DataElementOutputEnum DetailDataElementOutput
		{
			get
			{
				return detailDataElementOutput;
			}
			set
			{
				detailDataElementOutput = value;
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="Table"/> class.
		/// </summary>
        public Table()
            : this(null, Unit.Empty, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Table"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="height">The height.</param>
        public Table(String name, Unit height)
            : this(name, height, null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Table"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="height">The height.</param>
		/// <param name="tableColumns">The table columns.</param>
        public Table(String name, Unit height, TableColumnCollection tableColumns)
			: base(name)
		{
			// A caller-supplied collection is stored by reference, so changes made through either
			// reference are seen by both. Only null is replaced by a new empty collection.
			this.tableColumns = tableColumns;
            if ( tableColumns == null )
                this.tableColumns = new TableColumnCollection();
			// Groups and details start empty so GetTableRows can iterate TableGroups without a
			// null check. Header and TableFooter stay null until set or loaded.
			TableGroups = new TableGroupCollection();
			Details = new TableDetails();
			// The parameterless constructor, and through it the XML constructor, passes Unit.Empty
			// here before any loading happens.
			this.Height = height;
		}


        /// <summary>
        /// Initializes a new instance of the <see cref="Table"/> class.
        /// </summary>
        public Table( XmlNode node )
            : this()
        {
            // Runs after this() has created the default collections, so sections missing from the
            // node keep empty defaults rather than null.
            LoadFromXML( node );
        }
        #region Utilities
        /// <summary>
        /// Gets the table rows.
        /// </summary>
        /// <returns></returns>
        public List<TableRow> GetTableRows()
        {
            // Rows are gathered section by section: table header, group headers from outermost to
            // innermost, detail rows, group footers from innermost to outermost, then the table
            // footer. With groups A then B the result is header rows, A header, B header, details,
            // B footer, A footer, footer rows.
            List<TableRow> list = new List<TableRow>();
            if ( Header != null )
                if ( Header.TableRows != null )
                    foreach ( TableRow row in Header.TableRows )
                        list.Add( row );
            // Group headers are taken in collection order, outermost group first.
            foreach(TableGroup  tableGroup in TableGroups)
                if ( tableGroup.Header != null )
                    foreach ( TableRow row in tableGroup.Header.TableRows )
                        list.Add( row );
            if ( Details != null )
                if ( Details.TableRows != null )
                    foreach ( TableRow row in Details.TableRows )
                        list.Add( row );
             // Inserting each group at index 0 builds a reversed copy so footers are visited
             // innermost first. With groups [A, B, C] the copy is [C, B, A]. The capacity is
             // preset to the group count.
             List<TableGroup> tableGroupList = new List<TableGroup>( TableGroups.Count );
             foreach ( TableGroup group in this.TableGroups )
                 tableGroupList.Insert( 0, group );
            foreach ( TableGroup tableGroup in tableGroupList )
                if ( tableGroup.Footer != null )
                    foreach ( TableRow row in tableGroup.Footer.TableRows )
                        list.Add( row );
            if ( TableFooter != null )
                if ( TableFooter.TableRows != null )
                    foreach ( TableRow row in TableFooter.TableRows )
                        list.Add( row );
            // A new list is built on each call, but it holds the same row objects as the sections,
            // so changing a returned row changes the table.
            return list;
        }
        #endregion

        #region read\write
        /// <summary>
        /// Write.
        /// </summary>
        public override void Write( XmlWriter writer )
        {
            // Children are emitted in this fixed order: base DataRegion content, columns, header,
            // groups, details, footer, then FillPage and the three detail data settings.
            // LoadFromXML accepts the children in any order.
            writer.WriteStartElement( Table.XmlName );
            base.Write( writer );
            // Each collection's Write writes nothing when the collection is empty, so an empty
            // TableColumns or TableGroups produces no element.
            if ( TableColumns != null )
                TableColumns.Write( writer );
            if ( Header != null )
                Header.Write( writer );
            if ( TableGroups != null )
                TableGroups.Write( writer );
            // Details is written only when it holds at least one row. A table with no detail rows
            // therefore writes no Details element, and its grouping, sorting and visibility are
            // not written either.
            if ( Details != null && Details.TableRows != null && Details.TableRows.Count > 0 )
                Details.Write( writer );
            if ( TableFooter != null )
                TableFooter.Write(writer);
            // bool.ToString yields True or False. It is lowered here to true or false.
            writer.WriteElementString( "FillPage", FillPage.ToString().ToLower() );

            // These three are written on every call and fall back to their field defaults when
            // never set or loaded.
            writer.WriteElementString( "DetailDataElementName", DetailDataElementName );
            writer.WriteElementString( "DetailDataCollectionName", DetailDataCollectionName );
            writer.WriteElementString( "DetailDataElementOutput", DetailDataElementOutput.ToString() );

            writer.WriteEndElement();
        }

        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public override void LoadFromXML( XmlNode node )
        {
            // A null node or one not named Table is ignored, leaving the constructor defaults in
            // place.
            if ( node == null || node.Name != Table.XmlName )
                return;
            // Base content is read first. The table's own children are then matched by name in any
            // order, and children with other names are not handled by this loop.
            base.LoadFromXML( node );
            foreach ( XmlNode child in node.ChildNodes )
            {
                // Each recognised section is rebuilt from its node and replaces the current value,
                // so if an element repeats, only the last one is kept.
                if ( child.Name == "TableColumns" )
                    TableColumns = new TableColumnCollection( child );
                else if ( child.Name == "Header" )
                    Header = new TableHeader( child );
                else if ( child.Name == "TableGroups" )
                    TableGroups = new TableGroupCollection( child );
                else if ( child.Name == "Details" )
                    Details = new TableDetails( child );
                else if ( child.Name == "Footer" )
                    TableFooter = new TableFooter( child );
                else if ( child.Name == "FillPage" )
                {
                    // An empty FillPage element keeps the current value. Text other than true or
                    // false in any letter case makes Convert.ToBoolean throw FormatException and
                    // stops the load.
                    if ( !String.IsNullOrEmpty( child.InnerText ) )
                        FillPage = Convert.ToBoolean( child.InnerText );
                }
                else if ( child.Name == "DetailDataElementName") {
                    DetailDataElementName = child.InnerText;
                }
                else if ( child.Name == "DetailDataCollectionName" ) {
                    DetailDataCollectionName = child.InnerText;
                }
                else if ( child.Name == "DetailDataElementOutput" ) {
                    // Enum.Parse is case-sensitive here and throws for empty text or an unknown
                    // name, which stops the rest of the load.
                    DetailDataElementOutput = (DataElementOutputEnum) Enum.Parse( typeof( DataElementOutputEnum ), child.InnerText );
                }
            }
        }

        #endregion
		/// <summary>
		/// Adds every cell report item of the table to dict under its name and recurses into each
		/// item so nested items are added too. It also adds each group's Grouping and a named
		/// details Grouping. Sections are visited in this order: header, groups (each group's
		/// grouping, header cells, then footer cells), details, table footer. Each item is added
		/// before its own children, so the order is parent first.
		/// </summary>
		public override void AddChildReportItems(MultiValuesDictionary dict)
		{
			Table tableReportItem = this as Table;
			if(tableReportItem != null)
			{
				if(tableReportItem.Header != null && tableReportItem.Header.TableRows != null)
				{
					foreach ( TableRow row in tableReportItem.Header.TableRows )
					{
						foreach ( TableCell cell in row.TableCells )
						{
							// Each cell reached here must have a ReportItem, because its Name is
							// read without a check.
							dict.Add(cell.ReportItem.Name, cell.ReportItem);
							cell.ReportItem.AddChildReportItems(dict);
						}
					}
				}
			
				if(tableReportItem.TableGroups != null)
				{
					foreach ( TableGroup group in tableReportItem.TableGroups )
					{
						// A group's Grouping is added whenever it is not null, whatever its Name.
						if(group.Grouping != null)
							dict.Add(group.Grouping.Name, group.Grouping);
						if ( group.Header != null && group.Header.TableRows != null)
						{
							foreach ( TableRow row in group.Header.TableRows )
							{
								foreach ( TableCell cell in row.TableCells )
								{
									dict.Add(cell.ReportItem.Name, cell.ReportItem);
									cell.ReportItem.AddChildReportItems(dict);
								}
							}
						}
						// Group footer cells are handled the same way as group header cells, after
						// them and within the same group.
						if ( group.Footer != null && group.Footer.TableRows != null)
						{
							foreach ( TableRow row in group.Footer.TableRows )
							{
								foreach ( TableCell cell in row.TableCells )
								{
									dict.Add(cell.ReportItem.Name, cell.ReportItem);
									cell.ReportItem.AddChildReportItems(dict);
								}
							}
						}						
					}
				}
				
				if(tableReportItem.Details != null && tableReportItem.Details.TableRows != null)
				{
                    // The details Grouping is added only when it exists and has a non-empty name.
                    // It goes in before the detail cells.
                    if ( tableReportItem.Details.Grouping != null && !String.IsNullOrEmpty( tableReportItem.Details.Grouping.Name ) )
                    {
                        dict.Add( tableReportItem.Details.Grouping.Name, tableReportItem.Details.Grouping );
                    }
					foreach ( TableRow row in tableReportItem.Details.TableRows )
					{
						foreach ( TableCell cell in row.TableCells )
						{
							dict.Add(cell.ReportItem.Name, cell.ReportItem);
							cell.ReportItem.AddChildReportItems(dict);
						}
					}
				}

				// Table footer cells come last, after every group and the details.
				if(tableReportItem.TableFooter != null && tableReportItem.TableFooter.TableRows != null)
				{
					foreach ( TableRow row in tableReportItem.TableFooter.TableRows )
					{
						foreach ( TableCell cell in row.TableCells )
						{
							dict.Add(cell.ReportItem.Name, cell.ReportItem);
							cell.ReportItem.AddChildReportItems(dict);
						}
					}
				}
			}
		}
	}
    /// <summary>
    /// Defines one cell of a Table.
    /// </summary>
    public class TableCell
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "TableCell";
        #endregion
        #region Properties
        /// <summary>
        /// The collection that Write serializes, with ReportItem mirroring its first entry. All
        /// three constructors chain to the parameterless one, which creates it, so it is not null
        /// inside this class.
        /// </summary>
        private ReportItemCollection reportItems;
        /// <summary>
        /// The cell's content item. The setter, the item constructor and LoadFromXML keep it equal
        /// to reportItems[0].
        /// </summary>
        private ReportItem reportItem;
        /// <summary>
        /// ReportItem.
        /// </summary>
        public ReportItem ReportItem
        {
            get
            {
                return reportItem;
            }
            set
            {
                reportItem = value;
                // Keeps the collection that Write serializes in step with the single ReportItem
                // property. An empty collection, as in a cell built with the parameterless
                // constructor or loaded without ReportItems, receives the item as its first entry.
                if ( reportItems.Count == 0 )
                    reportItems.Add( reportItem );
                else
                    reportItems[0] = reportItem;
            }
        }

		/// <summary>
		/// Number of columns the cell covers, default 1. It is written on every Write and replaced
		/// on load when the ColSpan text is not empty.
		/// </summary>
		private int colSpan = 1;
		/// <summary>
		/// ColSpan.
		/// </summary>
		public int ColSpan
		{
			get
			{
				return colSpan;
			}
			set
			{
				colSpan = value;
			}
		}
        #endregion
        #region Construct
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCell"/> class.
        /// </summary>
        public TableCell()
        {
            reportItems = new ReportItemCollection();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCell"/> class.
        /// </summary>
        public TableCell( ReportItem item )
            : this()
        {
            // Rejecting null keeps this constructor from adding a null entry to reportItems.
            if ( item == null )
                throw new Exception( "Cannot add null item." );
            reportItem = item;
            reportItems.Add( reportItem );
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCell"/> class.
        /// </summary>
        public TableCell( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #endregion
        #region Write/Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            // ReportItems are written before ColSpan inside the TableCell element.
            writer.WriteStartElement( "TableCell" );
            reportItems.Write( writer );
            writer.WriteElementString( "ColSpan", ColSpan.ToString() );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableCell.XmlName )
                return;

            foreach ( XmlNode child in node.ChildNodes )
            {
                if ( child.Name == "ReportItems" )
                {
                    // The node is loaded into the existing collection, and reportItem then points
                    // at its first entry. If no entry results, reportItem keeps its earlier value,
                    // which is null for a freshly constructed cell.
                    reportItems.LoadFromXML( child );
                    if ( reportItems.Count > 0 )
                        reportItem = reportItems[0];
                }
				else if(child.Name == "ColSpan" 
					&& !String.IsNullOrEmpty(child.InnerText)
					)
				{
					// Convert.ToInt32 turns text such as 3 into ColSpan 3. It throws
					// FormatException for non-numeric text and OverflowException for values
					// outside the Int32 range.
					ColSpan = Convert.ToInt32( child.InnerText );
				}
            }
        }
        #endregion
    }
    /// <summary>
    /// TableCellCollection.
    /// </summary>
    public class TableCellCollection : List<TableCell>
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "TableCells";
        #endregion

        #region Construct
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCellCollection"/> class.
        /// </summary>
        public TableCellCollection()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCellCollection"/> class.
        /// </summary>
        public TableCellCollection( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #endregion

        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            // An empty collection writes nothing at all, not even an empty TableCells element.
            if ( Count == 0 )
                return;
            writer.WriteStartElement( TableCellCollection.XmlName );
            foreach ( TableCell cell in this )
                cell.Write( writer );
            writer.WriteEndElement();
        }

        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableCellCollection.XmlName )
                return;
            // Only TableCell children become cells, appended after any existing ones. Whitespace,
            // comment and other nodes are skipped.
            foreach ( XmlNode child in node.ChildNodes )
                if ( child.Name == "TableCell" )
                    Add( new TableCell( child ) );
        }
        #endregion
    }
    /// <summary>
    /// Definition of a single column within a Table.
    /// </summary>
    public class TableColumn
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "TableColumn";
        #endregion

        #region Properties
        /// <summary>
        /// Left at the Unit default unless passed to the constructor or loaded.
        /// </summary>
        private Unit width;
        /// <summary>
        /// Width.
        /// </summary>
        public Unit Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// The parameterless constructor creates this, and the other two constructors chain to it,
        /// because Write calls Visibility.Write without a null check.
        /// </summary>
        private Visibility visibility;
        /// <summary>
        /// Visibility.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                visibility = value;
            }
        }
        #endregion
        #region Construct
        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumn"/> class.
        /// </summary>
        public TableColumn()
        {
			this.Visibility = new Visibility();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumn"/> class.
        /// </summary>
        public TableColumn( Unit width )
            : this()
        {
            Width = width;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumn"/> class.
        /// </summary>
        public TableColumn( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #endregion

        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            writer.WriteStartElement( TableColumn.XmlName );
            // Width is formatted here and parsed on load with the invariant culture, so the
            // decimal separator does not depend on the machine's culture.
            writer.WriteElementString( "Width", Width.ToStringType( System.Globalization.CultureInfo.InvariantCulture ) );
            Visibility.Write( writer );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableColumn.XmlName )
                return;
            foreach ( XmlNode child in node.ChildNodes )
            {
                if ( child.Name == "Width" )
                {
                    // An empty Width element keeps the existing width. The field is set directly
                    // rather than through the property.
                    if ( !String.IsNullOrEmpty( child.InnerText ) )
                        width = Unit.Parse( child.InnerText, System.Globalization.CultureInfo.InvariantCulture );
                }
                else if ( child.Name == "Visibility" )
                    Visibility = new Visibility( child );
            }
        }
        #endregion
    }

    /// <summary>
    /// 一个 TableColumn 列表
    /// </summary>
    public class TableColumnCollection : List<TableColumn>
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "TableColumns";
        #endregion

        #region Construct
        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumnCollection"/> class.
        /// </summary>
        public TableColumnCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableColumnCollection"/> class.
        /// </summary>
        public TableColumnCollection( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #endregion

        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            // An empty collection writes no TableColumns element.
            if ( Count == 0 )
                return;
            writer.WriteStartElement( TableColumnCollection.XmlName );
            foreach ( TableColumn column in this )
                column.Write( writer );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableColumnCollection.XmlName )
                return;
            // Only TableColumn children are read, each appended through TableColumn's XML
            // constructor.
            foreach ( XmlNode child in node.ChildNodes )
                if ( child.Name == "TableColumn" )
                    Add( new TableColumn( child ) );
        }
        #endregion
    }
    /// <summary>
    /// TableDetails.
    /// </summary>
    public class TableDetails
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "Details";
        #endregion

        #region Properties
        /// <summary>
        /// Created by the constructor, and the XML constructor chains to it. LoadFromXML appends to
        /// this collection rather than replacing it.
        /// </summary>
        private TableRowCollection tableRows;
        /// <summary>
        /// TableRows.
        /// </summary>
        public TableRowCollection TableRows
        {
            get
            {
                return tableRows;
            }
            set
            {
                tableRows = value;
            }
        }

        /// <summary>
        /// Null until set or loaded. It is written only when present, and AddChildReportItems adds
        /// it only when it has a non-empty name.
        /// </summary>
        private Grouping grouping;
        /// <summary>
        /// Grouping.
        /// </summary>
        public Grouping Grouping
        {
            get
            {
                return grouping;
            }
            set
            {
                grouping = value;
            }
        }

        /// <summary>
        /// Null until set or loaded; a Sorting child replaces it with a new object.
        /// </summary>
        private Sorting sorting;
        /// <summary>
        /// Sorting.
        /// </summary>
        public Sorting Sorting
        {
            get
            {
                return sorting;
            }
            set
            {
                sorting = value;
            }
        }

        /// <summary>
        /// Created by the constructor because Write calls Visibility.Write unconditionally.
        /// </summary>
        private Visibility visibility;
        /// <summary>
        /// Visibility.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                visibility = value;
            }
        }
        #endregion

        /// <summary>
        /// TableDetails.
        /// </summary>
        public TableDetails()
        {
            // Rows and Visibility exist from the start because Write uses both without checks.
            // Grouping and Sorting stay null and are written only when set.
            TableRows = new TableRowCollection();
			Visibility = new Visibility();
        }
        /// <summary>
        /// TableDetails.
        /// </summary>
        public TableDetails( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            writer.WriteStartElement( TableDetails.XmlName );
            TableRows.Write( writer );
            if ( Grouping != null )
                Grouping.Write( writer );
            if ( Sorting != null )
                Sorting.Write( writer );
            Visibility.Write( writer );
            writer.WriteEndElement();
        }

        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableDetails.XmlName )
                return;
            foreach ( XmlNode child in node.ChildNodes )
            {
                // TableRows children are appended to the existing rows, so rows already in the
                // collection are kept.
                if ( child.Name == "TableRows" )
                    TableRows.LoadFromXML( child );
                if ( child.Name == "Grouping" )
                {

                    // An existing Grouping is reused and loaded in place. A new one is created
                    // only when none has been set.
                    if ( Grouping == null )
                        Grouping = new Grouping();
                    Grouping.LoadFromXML( child );
                }
                else if ( child.Name == "Sorting" )
                    Sorting = new Sorting( child );
                else if ( child.Name == "Visibility" )
                    Visibility = new Visibility( child );
            }
        }
        #endregion
    }
    /// <summary>
    /// TableFooter.
    /// </summary>
    public class TableFooter
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "Footer";
        #endregion

        #region Properties
        /// <summary>
        /// Created by the parameterless constructor, which the XML constructor chains to. Write and
        /// LoadFromXML use the field directly.
        /// </summary>
        private TableRowCollection tableRows;
        /// <summary>
        /// TableRows.
        /// </summary>
        public TableRowCollection TableRows
        {
            get
            {
                return tableRows;
            }
            set
            {
                tableRows = value;
            }
        }

        /// <summary>
        /// Written as lowercase true or false. An empty element on load keeps the current value.
        /// </summary>
        private bool repeatOnNewPage;
        /// <summary>
        /// RepeatOnNewPage.
        /// </summary>
        public bool RepeatOnNewPage
        {
            get
            {
                return repeatOnNewPage;
            }
            set
            {
                repeatOnNewPage = value;
            }
        }
        #endregion
     /// <summary>
        /// Initializes a new instance of the <see cref="TableFooter"/> class.
        /// </summary>
        public TableFooter()
        {
            TableRows = new TableRowCollection();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableFooter"/> class.
        /// </summary>
        public TableFooter( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #region write\read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            writer.WriteStartElement( TableFooter.XmlName );
            // Rows come first, then RepeatOnNewPage, which is always written.
            tableRows.Write( writer );
            writer.WriteElementString( "RepeatOnNewPage", RepeatOnNewPage.ToString().ToLower() );
            writer.WriteEndElement();
        }

        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableFooter.XmlName )
                return;
            foreach ( XmlNode child in node.ChildNodes )
            {
                // Rows from the node are appended to the existing collection.
                if ( child.Name == "TableRows" )
                    tableRows.LoadFromXML( child );
                else if ( child.Name == "RepeatOnNewPage" && !String.IsNullOrEmpty( child.InnerText ) )
                    RepeatOnNewPage = Convert.ToBoolean( child.InnerText );

            }
        }
        #endregion
    }
    /// <summary>
    /// TableGroup.
    /// </summary>
    public class TableGroup
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "TableGroup";
        #endregion

        #region Properties
        /// <summary>
        /// Provided by the parameterless constructor so LoadFromXML can load a Grouping child into
        /// it in place.
        /// </summary>
        private Grouping grouping;
        /// <summary>
        /// Grouping.
        /// </summary>
        public Grouping Grouping
        {
            get
            {
                return grouping;
            }
            set
            {
                grouping = value;
            }
        }


        /// <summary>
        /// Null until set or loaded, and written only when present.
        /// </summary>
        private Sorting sorting;
        /// <summary>
        /// Sorting.
        /// </summary>
        public Sorting Sorting
        {
            get
            {
                return sorting;
            }
            set
            {
                sorting = value;
            }
        }

		/// <summary>
		/// Optional. It is written and read as a nested Header element inside the group.
		/// </summary>
		private TableHeader header;
		/// <summary>
		/// Header.
		/// </summary>
		public TableHeader Header
		{
			get
			{
				return header;
			}
			set
			{
				header = value;
			}
		}

        /// <summary>
        /// Optional. It is written and read as a nested Footer element inside the group.
        /// </summary>
        private TableFooter footer;
        /// <summary>
        /// Footer.
        /// </summary>
        public TableFooter Footer
        {
            get
            {
                return footer;
            }
            set
            {
                footer = value;
            }
        }

        /// <summary>
        /// Created by every constructor because Write calls Visibility.Write without a check.
        /// </summary>
        private Visibility visibility;
        /// <summary>
        /// Visibility.
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                visibility = value;
            }
        }
        #endregion

        /// <summary>
        /// TableGroup.
        /// </summary>
        public TableGroup()
        {
            // The XML constructor chains here, so a Grouping already exists when LoadFromXML
            // reaches a Grouping child.
            Grouping = new Grouping();
            Visibility = new Visibility();
        }
        /// <summary>
        /// TableGroup.
        /// </summary>
        public TableGroup( Grouping grouping )
        {
            // The grouping is stored as given and may be null, in which case Write emits nothing
            // for this group.
            this.Grouping = grouping;
            this.Visibility = new Visibility();
        }
        /// <summary>
        /// TableGroup.
        /// </summary>
        public TableGroup( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }

        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            // Without a Grouping the whole group is skipped, including its sorting, header, footer
            // and visibility.
            if ( Grouping == null )
                return;

            writer.WriteStartElement( TableGroup.XmlName );
            Grouping.Write( writer );
            if ( Sorting != null )
                Sorting.Write( writer );
            if ( Header != null )
                Header.Write( writer );
            if ( Footer != null )
                Footer.Write( writer );
            Visibility.Write( writer );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableGroup.XmlName )
                return;
            foreach ( XmlNode child in node.ChildNodes )
            {
                // Grouping is loaded into the instance made by the constructor. The other children
                // replace their properties with new objects.
                if ( child.Name == "Grouping" )
                    Grouping.LoadFromXML( child );
                else if ( child.Name == "Sorting" )
                    Sorting = new Sorting( child );
                else if ( child.Name == "Header" )
                    Header = new TableHeader(child);
                else if ( child.Name == "Footer" )
                    Footer = new TableFooter( child );
                else if ( child.Name == "Visibility" )
                    Visibility = new Visibility( child );
            }
        }
        #endregion
    }
    /// <summary>
    /// TableGroupCollection.
    /// </summary>
    public class TableGroupCollection : List<TableGroup>
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "TableGroups";
        #endregion

        #region Construct
        /// <summary>
        /// Initializes a new instance of the <see cref="TableGroupCollection"/> class.
        /// </summary>
        public TableGroupCollection()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableGroupCollection"/> class.
        /// </summary>
        public TableGroupCollection( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #endregion

        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            if ( Count == 0 )
                return;
            // The literal text is the same as XmlName, which LoadFromXML checks.
            writer.WriteStartElement( "TableGroups" );
            foreach ( TableGroup tableGroup in this )
                tableGroup.Write( writer );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableGroupCollection.XmlName )
                return;
            // Only TableGroup children are read, each appended in document order. That order later
            // decides nesting in GetTableRows.
            foreach ( XmlNode child in node.ChildNodes )
                if ( child.Name == "TableGroup" )
                    Add( new TableGroup( child ) );
        }
        #endregion
    }
    /// <summary>
    /// TableHeader.
    /// </summary>
    public class TableHeader
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "Header";
        #endregion

        #region Properties
        /// <summary>
        /// Created by the parameterless constructor. The two-argument constructor stores the
        /// caller's collection instead.
        /// </summary>
        private TableRowCollection tableRows;
        /// <summary>
        /// TableRows.
        /// </summary>
        public TableRowCollection TableRows
        {
            get
            {
                return tableRows;
            }
            set
            {
                tableRows = value;
            }
        }

        /// <summary>
        /// Always written as lowercase true or false.
        /// </summary>
        private bool repeatOnNewPage;
        /// <summary>
        /// RepeatOnNewPage.
        /// </summary>
        public bool RepeatOnNewPage
        {
            get
            {
                return repeatOnNewPage;
            }
            set
            {
                repeatOnNewPage = value;
            }
        }

        /// <summary>
        /// Written only when true, so false produces no element and loads back as the default
        /// false.
        /// </summary>
        private bool fixedHeader;
        /// <summary>
        /// FixedHeader.
        /// </summary>
        public bool FixedHeader
        {
            get
            {
                return fixedHeader;
            }
            set
            {
                fixedHeader = value;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TableHeader"/> class.
        /// </summary>
        public TableHeader()
        {
            TableRows = new TableRowCollection();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableHeader"/> class.
        /// </summary>
        public TableHeader( TableRowCollection rowCollection, bool repeatOnNewPage )
        {
            // The passed collection becomes the header's rows by reference. FixedHeader keeps its
            // default false.
            TableRows = rowCollection;
            this.repeatOnNewPage = repeatOnNewPage;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableHeader"/> class.
        /// </summary>
        public TableHeader( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }

        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            writer.WriteStartElement( TableHeader.XmlName );
            // Rows come first, then RepeatOnNewPage, then FixedHeader when true.
            tableRows.Write( writer );
            writer.WriteElementString( "RepeatOnNewPage", RepeatOnNewPage.ToString().ToLower() );
            if ( FixedHeader )
                writer.WriteElementString( "FixedHeader", FixedHeader.ToString().ToLower() );

            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableHeader.XmlName )
                return;
            foreach ( XmlNode child in node.ChildNodes )
            {
                // Rows from the node are appended to the existing collection. Empty flag elements
                // leave their values unchanged.
                if ( child.Name == "TableRows" )
                    tableRows.LoadFromXML( child );
                else if ( child.Name == "RepeatOnNewPage" )
                {
                    if( !String.IsNullOrEmpty( child.InnerText ))
                        RepeatOnNewPage = Convert.ToBoolean( child.InnerText );
                }
                else if ( child.Name == "FixedHeader" && !String.IsNullOrEmpty( child.InnerText ) )
                    FixedHeader = Convert.ToBoolean( child.InnerText );

            }
        }
        #endregion
    }
    /// <summary>
    /// TableRowCollection.
    /// </summary>
    public class TableRowCollection : List<TableRow>
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "TableRows";
        #endregion

        #region Construct
        /// <summary>
        /// TableRowCollection.
        /// </summary>
        public TableRowCollection()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TableRowCollection"/> class.
        /// </summary>
        public TableRowCollection( XmlNode node )
            : this()
        {
            LoadFromXML( node );
        }
        #endregion

        #region write\read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            // An empty collection writes no TableRows element. Header, footer and details Write
            // calls therefore emit their element without rows in that case.
            if ( Count == 0 )
                return;
            writer.WriteStartElement( TableRowCollection.XmlName );
            foreach ( TableRow row in this )
                row.Write( writer );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != TableRowCollection.XmlName )
                return;
            // Each TableRow child is built through TableRow's XML constructor and appended after
            // any existing rows.
            foreach ( XmlNode child in node.ChildNodes )
                if ( child.Name == "TableRow" )
                    Add( new TableRow( child ) );
        }
        #endregion
    }
    /// <summary>
    /// ToggleImage.
    /// </summary>
    public class ToggleImage
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "ToggleImage";
        #endregion
        #region Properties
        /// <summary>
        /// Decides the InitialState text Write emits: Collapsed as false, Expanded as true,
        /// Expression as the Expression text, and None as no element at all.
        /// </summary>
        private ToogleImageState state;
        /// <summary>
        /// State.
        /// </summary>
        public ToogleImageState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        /// <summary>
        /// Used only while State is Expression. LoadFromXML clears it to null for the true and
        /// false states.
        /// </summary>
        private string expression;
        /// <summary>
        /// Expression.
        /// </summary>
        public string Expression
        {
            get
            {
                return expression;
            }
            set
            {
                expression = value;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ToggleImage"/> class.
        /// </summary>
        public ToggleImage()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ToggleImage"/> class.
        /// </summary>
        public ToggleImage( XmlNode node )
        {
            // The XML constructor does not chain to the parameterless one. State and expression
            // keep their field defaults unless an InitialState child is found.
            LoadFromXML( node );
        }
        #region write\read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            if ( State == ToogleImageState.None )
                return;

            // strValue stays null when the state is Expression with a null Expression, or for any
            // state not listed, and then no element is written.
            String strValue = null;
            if ( State == ToogleImageState.Collapsed )
                strValue = Boolean.FalseString.ToLower();
            else if ( State == ToogleImageState.Expanded )
                strValue = Boolean.TrueString.ToLower();
            else if ( State == ToogleImageState.Expression )
                strValue = this.Expression;
            if ( strValue == null )
                return;

            writer.WriteStartElement( ToggleImage.XmlName );
            writer.WriteElementString( "InitialState", strValue );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != ToggleImage.XmlName )
                return;
            foreach ( XmlNode child in node.ChildNodes )
            {
                if ( child.Name == "InitialState" )
                {
                    String strValue = child.InnerText;
                    // The text is compared case-sensitively with lowercase false and true. Any
                    // other text, including True or an empty string, is kept as an expression with
                    // state Expression.
                    if ( strValue == Boolean.FalseString.ToLower() )
                    {
                        state = ToogleImageState.Collapsed;
                        expression = null;
                    }
                    else if ( strValue == Boolean.TrueString.ToLower() )
                    {
                        state = ToogleImageState.Expanded;
                        expression = null;
                    }
                    else
                    {
                        state = ToogleImageState.Expression;
                        expression = strValue;
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// UserSort.
    /// </summary>
    public class UserSort
    {
        #region Consts
        /// <summary>
        /// XmlName.
        /// </summary>
        internal const string XmlName = "UserSort";
        #endregion

        #region Properties
        /// <summary>
        /// Written on every Write that is not skipped, even when empty.
        /// </summary>
        private string sortExpression;
        /// <summary>
        /// SortExpression.
        /// </summary>
        public string SortExpression
        {
            get
            {
                return sortExpression;
            }
            set
            {
                sortExpression = value;
            }
        }

        /// <summary>
        /// Written only when non-empty.
        /// </summary>
        private string sortExpressionScope;
        /// <summary>
        /// SortExpressionScope.
        /// </summary>
        public string SortExpressionScope
        {
            get
            {
                return sortExpressionScope;
            }
            set
            {
                sortExpressionScope = value;
            }
        }
		/// <summary>
		/// Written only when non-empty, before SortExpression.
		/// </summary>
		private string sortTarget;
		/// <summary>
		/// SortTarget.
		/// </summary>
		public string SortTarget
		{
			get
			{
				return sortTarget;
			}
			set
			{
				sortTarget = value;
			}
		}
		#endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSort"/> class.
        /// </summary>
        /// <param name="sortExpression">The sort expression.</param>
        public UserSort( string sortExpression )
        {
            // Only the expression is set. Target and scope stay null, so Write leaves them out.
            this.sortExpression = sortExpression;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="UserSort"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public UserSort( XmlNode node )
        {
            // No defaults are set, so fields missing from the node stay null.
            LoadFromXML( node );
        }
        #region Write\Read
        /// <summary>
        /// Write.
        /// </summary>
        public void Write( XmlWriter writer )
        {
            // Nothing is written when all three values are null or empty. Otherwise SortExpression
            // is always written, while SortTarget and SortExpressionScope appear only when
            // non-empty.
            if ( String.IsNullOrEmpty( SortTarget ) 
                && String.IsNullOrEmpty( SortExpression )
                && String.IsNullOrEmpty( SortExpressionScope ))
                return;
            writer.WriteStartElement( UserSort.XmlName);
            if ( !String.IsNullOrEmpty( SortTarget ) )
                writer.WriteElementString( "SortTarget", SortTarget );
            writer.WriteElementString( "SortExpression", SortExpression );
            if ( !String.IsNullOrEmpty( SortExpressionScope ) )
                writer.WriteElementString( "SortExpressionScope", SortExpressionScope );
            writer.WriteEndElement();
        }
        /// <summary>
        /// LoadFromXML.
        /// </summary>
        public void LoadFromXML( XmlNode node )
        {
            if ( node == null || node.Name != UserSort.XmlName )
                return;
            foreach ( XmlNode child in node.ChildNodes )
            {
                // Children with empty InnerXml are skipped, so an empty element leaves the
                // matching field unchanged.
                if ( String.IsNullOrEmpty( child.InnerXml ) )
                    continue;
                // The target is set through its field and the other two through their properties.
                // All three are plain assignments of the element text.
                if ( child.Name == "SortTarget" )
					sortTarget = child.InnerText;
                else if ( child.Name == "SortExpression")
                    SortExpression = child.InnerText;
                else if ( child.Name == "SortExpressionScope" )
                    SortExpressionScope = child.InnerText;
            }
        }
        #endregion
    }
}

/*
 * Keeps a report table model and its on-screen designer element in step, laying out one child
 * element per table cell and editing rows, columns, groups and merged cells. CreateChildrens walks
 * the rows from GetTableRows alongside the parallel list from GetTableRowDescriptions, sizing each
 * cell from the column widths and its ColSpan. Right-click and key handlers first record the
 * clicked cell's row and column in the selection index fields, then change the Table model and
 * rebuild or resize the children. SetSize and UpdateParentSizeFromChild work the other way,
 * turning pixel sizes from the designer back into column widths and row heights. Most edit
 * handlers end with CreateChildrens, UpdatePropertyGrid and often SetStreamChanged, so the rebuilt
 * children match the changed model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.Shared.Layout;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Resources;
using CyraVex.Designer.RDLReport.Editors;
using CyraVex.Designer.RDLReport.Wizard;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Types.Attribute;
using Rectangle = System.Drawing.Rectangle;
using Image = CyraVex.Document.Template.RDLReport.Image;

namespace CyraVex.Designer.RDLReport.Element
{
    /// <summary>
    /// Designer element for a Table report item, built on StyleElement, whose cells are child
    /// elements. The Table in the item field is the single source of truth: every layout and edit
    /// method reads columns and rows from it. The three selection index fields hold state that one
    /// call writes (mostly GetContextMenuStrip through UpdateSelectedIndexes) and later handler
    /// calls read.
    /// </summary>
    public class TableElement : StyleElement, IEditProperties
    {
        /// <summary>
        /// Type label shared by ToString and ToComboString, so a table named "Sales" shows in a
        /// combo as "Table: Sales".
        /// </summary>
        public static string TypeName = "Table";
        /// <summary>
        /// Height given to every row this class creates, both new section rows and rows added by
        /// group and header toggles. CreateTextBox also doubles its value for the height of new
        /// text boxes.
        /// </summary>
        public static Unit InsertedRowHeight = new Unit(20);
        /// <summary>
        /// Width given to each column inserted to the left or right, and to the single column of a
        /// new empty table. The table width grows by this amount once per inserted column.
        /// </summary>
        public static Unit InsertedColWidth = new Unit(80);
        /// <summary>
        /// Width in pixels of the strip at the left where OnPaint draws each row's type icon.
        /// GetMarginLeft returns it, so it is left out of the width handed to the columns.
        /// </summary>
        public static int RowHeaderPixels = 22;
        /// <summary>
        /// Pixel margin kept on the top, right and bottom edges around the cells. GetMarginTop,
        /// GetMarginRight and GetMarginBottom all return it.
        /// </summary>
        public static int SelectionBorderPixels = 6;
        /// <summary>
        /// The Table model behind this element. The constructor sets it and nothing in this class
        /// replaces it; every wrapper property and edit writes into this object.
        /// </summary>
        private Table item;
        /// <summary>
        /// First column index covered by the clicked cell, or -1 when no cell is recorded. Column
        /// inserts to the left, column moves to the left, the column properties dialog and
        /// InsertGroup all use it.
        /// </summary>
        private int SelectedCellFirstColIdx = -1;
        /// <summary>
        /// Last column index covered by the clicked cell, which is first index plus ColSpan minus
        /// 1. A cell starting at column 2 with ColSpan 3 stores 4 here. Right-side column edits and
        /// GetSelectedTableCell match on it.
        /// </summary>
        private int SelectedCellLastColIdx = -1;
        /// <summary>
        /// Index of the clicked cell's row in the combined list from GetTableRows, or -1. The row
        /// descriptions use the same index, and row, group and section handlers read it after the
        /// menu sets it.
        /// </summary>
        private int SelectedRowIdx = -1;
        /// <summary>
        /// Padding string that CreateTextBoxStyleNormal puts on all four sides of new text boxes.
        /// </summary>
        private string DefaultPadding = "2pt";

        /// <summary>
        /// Builds a Table with one column of InsertedColWidth and the table width set to match. Its
        /// height is set to two inserted rows, but no header, details or footer rows exist yet.
        /// Because there are no rows, AfterSetName opens the table wizard for it once a context is
        /// present.
        /// </summary>
        public static Table CreateEmptyTable()
        {
            Table table = new Table();
            TableColumnCollection cols = new TableColumnCollection();
            cols.Add(new TableColumn(TableElement.InsertedColWidth));

            table.TableColumns = cols;
            table.Width = TableElement.InsertedColWidth;
            // The height counts for two rows even though none are added here. Whatever fills the
            // table later adds rows, and UpdateTableHeightFromRows can then recompute the height
            // from them.
            table.Height = TableElement.InsertedRowHeight + TableElement.InsertedRowHeight;

            return table;
        }

        [MergableProperty(false),
        SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Common.Properties", "CyraVex.Designer.RDLReport.TableProperties", "CyraVex.Designer.RDLReport.Common.Properties")]
        public PropertiesElement DesignProperties
        {
            get;
            set;
        }

        [TypeConverter(typeof(BaseElementDataSetNamesValuesConverter)),
        SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Data.DataSetName", "CyraVex.Designer.RDLReport.Property.Data.DataSetName.Description", "Property.Category.Data"),
        Browsable(false)]
        public override string DataSetName
        {
            get
            {
                return item.DataSetName;
            }
            // The setter writes the name both to the Table model and to the base element, so the
            // two copies agree. Reads come only from the Table.
            set
            {
                item.DataSetName = value;
                base.DataSetName = value;
            }
        }

        /// <summary>
        /// Like the other wrappers that follow, this property passes the value straight through to
        /// the Table model with no checks. The Browsable(false) attribute keeps it out of the
        /// property grid.
        /// </summary>
        [Browsable(false)]
        public string DetailDataCollectionName
        {
            get
            {
                return item.DetailDataCollectionName;
            }
            set
            {
                item.DetailDataCollectionName = value;
            }
        }

        [Browsable(false)]
        public string DetailDataElementName
        {
            get
            {
                return item.DetailDataElementName;
            }
            set
            {
                item.DetailDataElementName = value;
            }
        }

        [Browsable(false)]
        public DataElementOutputEnum DetailDataElementOutput
        {
            get
            {
                return item.DetailDataElementOutput;
            }
            set
            {
                item.DetailDataElementOutput = value;
            }
        }

        [Browsable(false)]
        public TableDetails Details
        {
            get
            {
                return item.Details;
            }
            set
            {
                item.Details = value;
            }
        }

        [Browsable(false)]
        public bool FillPage
        {
            get
            {
                return item.FillPage;
            }
            set
            {
                item.FillPage = value;
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.FixedHeader", "CyraVex.Designer.RDLReport.Property.Layout.FixedHeader.Description", "Property.Category.Layout"),
        Browsable(false)]
        public bool FixedHeader
        {
            get
            {
                // When the table has no header section the getter reports false and the setter
                // does nothing. Setting FixedHeader before a header exists is therefore lost and
                // does not create a header.
                if (item.Header == null)
                {
                    return false;
                }
                return item.Header.FixedHeader;
            }
            set
            {
                if (item.Header != null)
                {
                    item.Header.FixedHeader = value;
                }
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.KeepTogether", "CyraVex.Designer.RDLReport.Property.Layout.KeepTogether.Description", "Property.Category.Layout"),
        Browsable(false)]
        public bool KeepTogether
        {
            get
            {
                return item.KeepTogether;
            }
            set
            {
                item.KeepTogether = value;
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Data.NoRows", "CyraVex.Designer.RDLReport.Property.Data.NoRows.Description", "Property.Category.Data"),
        Browsable(false)]
        public string NoRows
        {
            get
            {
                return item.NoRows;
            }
            set
            {
                item.NoRows = value;
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.International.NumeralVariant", "CyraVex.Designer.RDLReport.Property.International.NumeralVariant.Description", "Property.Category.International"),
        Browsable(false)]
        public int NumeralVariant
        {
            get
            {
                return item.Style.NumeralVariant;
            }
            set
            {
                // Clamps the value to the range 1 to 7 before storing it in the table style. For
                // example, 0 becomes 1, 9 becomes 7 and 4 is kept as given.
                if (value < 1)
                {
                    item.Style.NumeralVariant = 1;
                }
                else if (value > 7)
                {
                    item.Style.NumeralVariant = 7;
                }
                else
                {
                    item.Style.NumeralVariant = value;
                }
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd.Description", "Property.Category.Layout"),
        Browsable(false)]
        public bool PageBreakAtEnd
        {
            get
            {
                return item.PageBreakAtEnd;
            }
            set
            {
                item.PageBreakAtEnd = value;
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart.Description", "Property.Category.Layout"),
        Browsable(false)]
        public bool PageBreakAtStart
        {
            get
            {
                return item.PageBreakAtStart;
            }
            set
            {
                item.PageBreakAtStart = value;
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.RepeatFooterOnNewPage", "CyraVex.Designer.RDLReport.Property.Layout.RepeatFooterOnNewPage.Description", "Property.Category.Layout"),
        Browsable(false)]
        public bool RepeatFooterOnNewPage
        {
            get
            {
                // With no table footer the getter returns false and the setter is ignored.
                // RepeatHeaderOnNewPage below treats a missing header the same way.
                if (item.TableFooter == null)
                {
                    return false;
                }
                return item.TableFooter.RepeatOnNewPage;
            }
            set
            {
                if (item.TableFooter != null)
                {
                    item.TableFooter.RepeatOnNewPage = value;
                }
            }
        }

        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Layout.RepeatHeaderOnNewPage", "CyraVex.Designer.RDLReport.Property.Layout.RepeatHeaderOnNewPage.Description", "Property.Category.Layout"),
        Browsable(false)]
        public bool RepeatHeaderOnNewPage
        {
            // Both accessors depend on item.Header, which ToggleTableHeader and DeleteRow can set
            // to null. After that the value reads false until a header is added again.
            get
            {
                if (item.Header == null)
                {
                    return false;
                }
                return item.Header.RepeatOnNewPage;
            }
            set
            {
                if (item.Header != null)
                {
                    item.Header.RepeatOnNewPage = value;
                }
            }
        }

        [Browsable(false)]
        public TableColumnCollection TableColumns
        {
            get
            {
                return item.TableColumns;
            }
            set
            {
                item.TableColumns = value;
            }
        }

        [Browsable(false)]
        public TableFooter TableFooter
        {
            get
            {
                return item.TableFooter;
            }
            set
            {
                item.TableFooter = value;
            }
        }

        [Browsable(false)]
        public TableGroupCollection TableGroups
        {
            get
            {
                return item.TableGroups;
            }
            set
            {
                item.TableGroups = value;
            }
        }

        [Browsable(false)]
        public TableHeader Header
        {
            get
            {
                return item.Header;
            }
            set
            {
                item.Header = value;
            }
        }

        /// <summary>
        /// Chains to the Table constructor with a new empty table and then sets the designer sizes.
        /// The chained constructor runs first, which is why item is already assigned when the sizes
        /// below read its Width and Height.
        /// </summary>
        public TableElement()
            : this(TableElement.CreateEmptyTable())
        {
            // Default size is the table size in pixels plus the margins. If 80 width units become
            // 80 pixels, the width is 80+22+6 = 108. The height is the pixels of two inserted rows
            // plus 6+6.
            this.DefaultSize = new Size(ReportLayout.UnitToPixel(item.Width) + GetMarginLeft() + GetMarginRight(), ReportLayout.UnitToPixel(item.Height) + GetMarginTop() + GetMarginBottom());
            // Minimum size keeps 6 by 4 pixels of cell area inside the margins, which gives 6+22+6
            // = 34 wide and 4+6+6 = 16 high.
            this.MinimumSize = new Size(6 + GetMarginLeft() + GetMarginRight(), 4 + GetMarginTop() + GetMarginBottom());
        }

        /// <summary>
        /// Wraps an existing Table. Children are not built here: AfterSetContext builds them once
        /// the element has a name and a context.
        /// </summary>
        public TableElement(Table item)
            : base(item, null)
        {
            this.item = item;
            Clipped = false;
            ParentDataSet = false;
        }

        /// <summary>
        /// Rebuilds every child from the model. Each cell's report item becomes a child element,
        /// placed at the running left and top offsets in pixels. The width comes from the columns
        /// the cell spans and the height from its row. Every edit handler calls this after changing
        /// rows, columns or cells, because old children would still point at replaced or removed
        /// items.
        /// </summary>
        public void CreateChildrens()
        {
            var b = this.Bounds;

            int paintOrder = 0;
            // The children are cleared first, so this method can be called any number of times
            // without duplicating elements.
            Childs.Clear();

            var rows = GetTableRows();
            var rowDescriptions = GetTableRowDescriptions();
            int top = 0, rowIdx = 0;
            foreach (var row in rows)
            {
                int left = 0, cellIdx = 0;
                int height = ReportLayout.UnitToPixel(row.Height);
                // Each row starts from this value, and the switch below replaces it for any row
                // whose type matches one of the five cases.
                int default_order = 9999; // Details
                foreach (var cell in row.TableCells)
                {
                    // A merged cell's width is the sum of the widths of every column it covers.
                    // With columns of 80, 60 and 40 pixels, a cell at column 0 with ColSpan 2 is
                    // 140 pixels wide and the next cell starts at 140.
                    int width = ReportLayout.UnitToPixel(item.TableColumns[cellIdx].Width);
                    if (cell.ColSpan > 1)
                    {
                        for (int c = 1; c < cell.ColSpan; c++)
                        {
                            width += ReportLayout.UnitToPixel(item.TableColumns[cellIdx + c].Width);
                        }
                    }

                    // When CreateElementFromReportItem returns null, the cell gets no child but
                    // its width still moves the left offset forward. Later cells in the row
                    // therefore keep their positions.
                    var elementChild = CreateElementFromReportItem(cell.ReportItem);
                    if (elementChild != null)
                    {
                        elementChild.Bounds = new Rectangle(left, top, width, height);
                        // rowDescriptions and rows are indexed together, so this relies on both
                        // lists giving the rows in the same order.
                        var rowDesc = rowDescriptions[rowIdx];
                        // default_order ==> orden para el Details
                        switch (rowDesc.Type)
                        {
                            case TableRowTypeEnum.TableFooter: default_order = 0; break;
                            case TableRowTypeEnum.TableHeader: default_order = 10000; break;
                            // Each row kind gets its own band of thousands, and group rows are
                            // placed inside their band by group index and row index. A group
                            // footer with RowIndex1 = 2 and RowIndex2 = 1 gets 20000 + 2000 - 100
                            // = 21900.
                            case TableRowTypeEnum.GroupFooter: default_order = 20000 + (rowDesc.RowIndex1 * 1000) - (rowDesc.RowIndex2 * 100); break;
                            case TableRowTypeEnum.GroupHeader: default_order = 30000 + (rowDesc.RowIndex1 * 1000) - (rowDesc.RowIndex2 * 100); break;
                            case TableRowTypeEnum.TableDetails: default_order = 40000 + (rowDesc.RowIndex1 * 1000) - (rowDesc.RowIndex2 * 100); break;
                        }
                        AddChild(elementChild);
                        // paintOrder starts at 0 and drops by one for each child added across the
                        // whole table. If the third child added is in that footer row, its
                        // PaintOrder is 21900 - 2 = 21898.
                        elementChild.PaintOrder = default_order + paintOrder;
                        paintOrder--;
                    }

                    // Moves the column index past every column the cell covers, so the next cell
                    // reads the right column width.
                    if (cell.ColSpan > 1)
                    {
                        cellIdx += cell.ColSpan;
                    }
                    else
                    {
                        cellIdx++;
                    }
                    left += width;
                }
                top += height;
                rowIdx++;
            }
        }

        /// <summary>
        /// Builds the right-click menu. When a cell child is clicked it shows cell, column, row,
        /// group and section entries, each enabled from flags worked out from the clicked position
        /// and the selection. When the table itself is clicked it shows table-level entries and
        /// then the base element's shared actions. The menu items' click handlers later read the
        /// selection indexes stored here.
        /// </summary>
        public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
        {
            // guardar información relativa a la posición del click
            UpdateSelectedIndexes(clickedElement);

            if (menu == null)
            {
                menu = new ContextMenuStrip();
            }
            else
            {
                // A menu passed in by a caller already has items, so a separator goes between them
                // and this table's entries.
                menu.Items.Add(new ToolStripSeparator());
            }
            int menuWidth = 200;
            int menuHeight = 22;
            ToolStripMenuItem mi = null;
            ToolStripMenuItem miChild = null;
            var rowDescriptions = GetTableRowDescriptions();
            var rows = GetTableRows();
            var items = GetSelectedItems();
            var parents = GetParentSelectedItems();

            // Moving left needs a first column above 0. Moving right needs the last covered column
            // to be before the last table column: with 4 columns, a cell ending at column 3 cannot
            // move right.
            var canMoveLeft = this.SelectedCellFirstColIdx > 0;
            var canMoveRight = this.SelectedRowIdx > -1 && this.SelectedCellLastColIdx < TableColumns.Count - 1;
            var canSelectCell = this.SelectedRowIdx > -1 && this.SelectedCellFirstColIdx > -1;
            var canSelectRow = this.SelectedRowIdx > -1 && items.Count == 1;
            // Row and column deletion need at least one selected item and more than one row or
            // column, so the table never loses its last row or its last column through the menu.
            var canDeleteRow = this.SelectedRowIdx > -1 && items.Count > 0 && rows.Count > 1;
            var canSelectColumn = this.SelectedCellFirstColIdx > -1 && items.Count == 1;
            var canDeleteColumn = this.SelectedCellFirstColIdx > -1 && items.Count > 0 && item.TableColumns.Count > 1;
            var canGroupUp = false;
            var canGroupDown = false;
            var hasHeader = false;
            var hasDetails = false;
            var hasFooter = false;

            // Moving a group up is allowed unless it is the first group, and moving it down unless
            // it is the last. With 3 groups, a row of group 0 can only go down and a row of group
            // 2 can only go up.
            if (canSelectRow)
            {
                var groupRowDesc = rowDescriptions[this.SelectedRowIdx];
                if (groupRowDesc.Type == TableRowTypeEnum.GroupFooter || groupRowDesc.Type == TableRowTypeEnum.GroupHeader)
                {
                    if (groupRowDesc.RowIndex1 > 0)
                    {
                        canGroupUp = true;
                    }
                    if (groupRowDesc.RowIndex1 < item.TableGroups.Count - 1)
                    {
                        canGroupDown = true;
                    }
                }
            }
            foreach (var rowDesc in rowDescriptions)
            {
                if (rowDesc.Type == TableRowTypeEnum.TableHeader)
                {
                    hasHeader = true;
                }
                else if (rowDesc.Type == TableRowTypeEnum.TableDetails)
                {
                    hasDetails = true;
                }
                else if (rowDesc.Type == TableRowTypeEnum.TableFooter)
                {
                    hasFooter = true;
                }
            }
            var groupHeaderChecked = false;
            var groupFooterChecked = false;
            var groupRowSelected = false;
            var detailsRowSelected = false;
            // The range check keeps a stale SelectedRowIdx, one left over from before rows were
            // removed, from indexing past the end of the description list.
            if (this.SelectedRowIdx > -1 && this.SelectedRowIdx < rowDescriptions.Count)
            {
                var rowDesc = rowDescriptions[this.SelectedRowIdx];
                if (rowDesc.Type == TableRowTypeEnum.GroupHeader)
                {
                    groupRowSelected = true;
                    var rowGroup = rows[this.SelectedRowIdx];
                    // buscar el grupo al q pertenece esta filla
                    foreach (var group in item.TableGroups)
                    {
                        if (group.Header != null)
                        {
                            foreach (var row in group.Header.TableRows)
                            {
                                if (rowGroup == row)
                                {
                                    groupHeaderChecked = true;
                                    // When a group header row is clicked, the footer checkbox is
                                    // ticked only if that group's footer exists and has rows. The
                                    // group-footer branch below does the same for the header.
                                    if (group.Footer != null && group.Footer.TableRows != null && group.Footer.TableRows.Count > 0)
                                    {
                                        groupFooterChecked = true;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (rowDesc.Type == TableRowTypeEnum.GroupFooter)
                {
                    groupRowSelected = true;
                    var rowGroup = rows[this.SelectedRowIdx];
                    // buscar el grupo al q pertenece esta filla
                    foreach (var group in item.TableGroups)
                    {
                        if (group.Footer != null)
                        {
                            foreach (var row in group.Footer.TableRows)
                            {
                                if (rowGroup == row)
                                {
                                    groupFooterChecked = true;
                                    if (group.Header != null && group.Header.TableRows != null && group.Header.TableRows.Count > 0)
                                    {
                                        groupHeaderChecked = true;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (rowDesc.Type == TableRowTypeEnum.TableDetails)
                {
                    detailsRowSelected = true;
                }
            }

            // A click on a cell child gives the full cell, row and column menu. A click on the
            // table itself takes the else branch with the table-level entries.
            if ((clickedElement is TableElement) == false)
            {
                mi = new ToolStripMenuItem();
                mi.Name = "miProperties";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                mi.Click += new EventHandler(mi_CellProperties);
                // Properties, style copy and the insert items need exactly one selected item,
                // because each opens or changes a single cell. The paste items accept any number
                // of selected items.
                mi.Enabled = canSelectCell && items.Count == 1;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miStyle";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
                mi.Click += new EventHandler(mi_ChildStyle);
                mi.Enabled = canSelectCell;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miStyleCopy";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
                mi.Click += new EventHandler(mi_ChildStyleCopy);
                mi.Enabled = canSelectCell && items.Count == 1;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miFillStylePaste";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
                mi.Click += new EventHandler(mi_ChildTextStylePaste);
                mi.Enabled = canSelectCell && items.Count > 0;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miBorderStylePaste";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
                mi.Click += new EventHandler(mi_ChildBorderStylePaste);
                mi.Enabled = canSelectCell && items.Count > 0;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(mi);

                // groups
                menu.Items.Add(new ToolStripSeparator());

                mi = new ToolStripMenuItem();
                mi.Name = "miShowGroups";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ShowGroups");
                mi.Click += new EventHandler(mi_ShowGroups);
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miInsertGroup";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertGroup");
                mi.Click += new EventHandler(mi_InsertGroup);
                mi.Enabled = canSelectRow;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.InsertGroup.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miEditGroup";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.EditGroup");
                mi.Click += new EventHandler(mi_EditGroup);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.EditGroup.ico").ToBitmap();
                // Edit group is allowed on group header or footer rows and also on details rows.
                // For details rows, EditGroup edits the details grouping instead of a table group.
                mi.Enabled = canSelectRow && (groupRowSelected || detailsRowSelected);
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miDeleteGroup";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteGroup");
                mi.Click += new EventHandler(mi_DeleteGroup);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.DeleteGroup.ico").ToBitmap();
                // Delete group is offered only on group header or footer rows, because DeleteGroup
                // finds the group through the row description.
                mi.Enabled = canSelectRow && groupRowSelected;
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miGroupUp";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupUp");
                mi.Click += new EventHandler(mi_GroupUp);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.MoveRowUp.ico").ToBitmap();
                mi.Enabled = canGroupUp;
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miGroupDown";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupDown");
                mi.Click += new EventHandler(mi_GroupDown);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.MoveRowDown.ico").ToBitmap();
                mi.Enabled = canGroupDown;
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miGroupHeader";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.GroupHeader");
                mi.Click += new EventHandler(mi_GroupHeader);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableHeader.ico").ToBitmap();
                mi.Checked = groupHeaderChecked;
                // A group must keep a header or a footer, so one that is ticked can only be
                // unticked while the other is also ticked. For a group with only a header, the
                // header item is disabled and the footer item stays enabled, so the footer can be
                // added back.
                mi.Enabled = canSelectRow && groupRowSelected && (groupFooterChecked || !groupHeaderChecked);
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miGroupFooter";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.GroupFooter");
                mi.Click += new EventHandler(mi_GroupFooter);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableFooter.ico").ToBitmap();
                mi.Checked = groupFooterChecked;
                mi.Enabled = canSelectRow && groupRowSelected && (groupHeaderChecked || !groupFooterChecked);
                menu.Items.Add(mi);

                // column
                menu.Items.Add(new ToolStripSeparator());

                mi = new ToolStripMenuItem();
                mi.Name = "miSelectionColumn";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Column");
                menu.Items.Add(mi);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miProperties";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                miChild.Click += new EventHandler(mi_ColumnProperties);
                miChild.Enabled = canSelectColumn && items.Count == 1;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miInsertColumnToTheLeft";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertColumnToTheLeft");
                miChild.Click += new EventHandler(mi_InsertColumnToTheLeft);
                miChild.Enabled = canSelectColumn;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.InsertColumnToTheLeft.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miInsertColumnToTheRight";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertColumnToTheRight");
                miChild.Click += new EventHandler(mi_InsertColumnToTheRigth);
                miChild.Enabled = canSelectColumn;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.InsertColumnToTheRight.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miDeleteColumn";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteColumn");
                miChild.Click += new EventHandler(mi_DeleteColumn);
                miChild.Enabled = canDeleteColumn;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.DeleteColumn.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miMoveColumnToTheLeft";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveColumnToTheLeft");
                miChild.Click += new EventHandler(mi_MoveColumnToTheLeft);
                miChild.Enabled = canSelectColumn && canMoveLeft;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.MoveColumnLeft.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miMoveColumnToTheRight";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveColumnToTheRight");
                miChild.Click += new EventHandler(mi_MoveColumnToTheRigth);
                miChild.Enabled = canSelectColumn && canMoveRight;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.MoveColumnRight.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                // cell
                mi = new ToolStripMenuItem();
                mi.Name = "miSelectionCell";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Cell");
                menu.Items.Add(mi);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miMergeCells";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.MergeCells");
                miChild.Click += new EventHandler(mi_MergeCells);
                // Merge is enabled only when CanMergeSelectedCells finds the selection to be
                // adjacent cells in a single row. MergeSelectedCells relies on this check having
                // been made.
                miChild.Enabled = canSelectCell && CanMergeSelectedCells();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miSplitCells";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.SplitCells");
                miChild.Click += new EventHandler(mi_SplitCells);
                // Split needs at least one selected cell that spans more than one column.
                miChild.Enabled = canSelectCell && CanSplitSelectedCells();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miCellInsertImage";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertImage");
                miChild.Click += new EventHandler(mi_CellInsertImage);
                miChild.Enabled = canSelectCell && items.Count == 1;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Image.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miCellInsertRectangle";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRectangle");
                miChild.Click += new EventHandler(mi_CellInsertRectangle);
                miChild.Enabled = canSelectCell && items.Count == 1;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Rectangle.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miCellInsertTextBox";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertTextBox");
                miChild.Click += new EventHandler(mi_CellInsertTextBox);
                miChild.Enabled = canSelectCell && items.Count == 1;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Label.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                // row
                mi = new ToolStripMenuItem();
                mi.Name = "miSelectionRow";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Row");
                menu.Items.Add(mi);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miProperties";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                miChild.Click += new EventHandler(mi_RowProperties);
                miChild.Enabled = canSelectRow && items.Count == 1;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miInsertRowAbove";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRowAbove");
                miChild.Click += new EventHandler(mi_InsertRowAbove);
                miChild.Enabled = canSelectRow;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.InsertRowAbove.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miInsertRowBelow";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRowBelow");
                miChild.Click += new EventHandler(mi_InsertRowBelow);
                miChild.Enabled = canSelectRow;
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.InsertRowBelow.ico").ToBitmap();
                mi.DropDownItems.Add(miChild);

                miChild = new ToolStripMenuItem();
                miChild.Name = "miDeleteRow";
                miChild.Size = new Size(menuWidth, menuHeight);
                miChild.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteRow");
                miChild.Click += new EventHandler(mi_DeleteRow);
                miChild.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.DeleteRow.ico").ToBitmap();
                // Uses canDeleteRow, so the item is disabled when the table has only one row.
                miChild.Enabled = canDeleteRow;
                mi.DropDownItems.Add(miChild);

                // header details footer
                menu.Items.Add(new ToolStripSeparator());

                mi = new ToolStripMenuItem();
                mi.Name = "miTableHeader";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.TableHeader");
                mi.Click += new EventHandler(mi_TableHeader);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableHeader.ico").ToBitmap();
                // The three section items show a tick when the table has at least one row of that
                // kind. Clicking one toggles that section through the matching Toggle method.
                mi.Checked = hasHeader;
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miTableDetails";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.TableDetails");
                mi.Click += new EventHandler(mi_TableDetails);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableDetails.ico").ToBitmap();
                mi.Checked = hasDetails;
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miTableFooter";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.TableFooter");
                mi.Click += new EventHandler(mi_TableFooter);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableFooter.ico").ToBitmap();
                mi.Checked = hasFooter;
                menu.Items.Add(mi);
            }
            else
            {
                // The table itself was clicked, so only table-level actions are offered. After the
                // section items the base menu is added, using the element that the shared
                // drag-drop state records as clicked, or null when there is no such state.
                mi = new ToolStripMenuItem();
                mi.Name = "miTableWizard";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.Text");
                mi.Click += new EventHandler(mi_TableWizard);
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miProperties";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                mi.Click += new EventHandler(mi_TableProperties);
                // Table properties and style copy need exactly one selected parent element, while
                // style and paste work on any number of them.
                mi.Enabled = parents.Count == 1;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miStyle";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
                mi.Click += new EventHandler(mi_Style);
                mi.Enabled = parents.Count > 0;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miStyleCopy";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
                mi.Click += new EventHandler(mi_StyleCopy);
                mi.Enabled = parents.Count == 1;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miFillStylePaste";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
                mi.Click += new EventHandler(mi_TextStylePaste);
                mi.Enabled = parents.Count > 0;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miBorderStylePaste";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
                mi.Click += new EventHandler(mi_BorderStylePaste);
                mi.Enabled = parents.Count > 0;
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(mi);

                // header details footer
                menu.Items.Add(new ToolStripSeparator());

                mi = new ToolStripMenuItem();
                mi.Name = "miTableHeader";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.TableHeader");
                mi.Click += new EventHandler(mi_TableHeader);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableHeader.ico").ToBitmap();
                mi.Checked = hasHeader;
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miTableDetails";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.TableDetails");
                mi.Click += new EventHandler(mi_TableDetails);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableDetails.ico").ToBitmap();
                mi.Checked = hasDetails;
                menu.Items.Add(mi);

                mi = new ToolStripMenuItem();
                mi.Name = "miTableFooter";
                mi.Size = new Size(menuWidth, menuHeight);
                mi.Text = Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.TableFooter");
                mi.Click += new EventHandler(mi_TableFooter);
                mi.Image = Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(), "Design.Report.TableFooter.ico").ToBitmap();
                mi.Checked = hasFooter;
                menu.Items.Add(mi);

                // copiar las acciones comunes
                menu = base.GetContextMenuStrip(menu, (BaseElement.DragDropProperties != null) ? BaseElement.DragDropProperties.ClickedElement : null);
            }

            return menu;
        }

        /// <summary>
        /// Swaps the selected row's group with the group before it in TableGroups. Both the row and
        /// group descriptions are recomputed from the model, and the handler does nothing unless
        /// exactly one item is selected on a group header or footer row.
        /// </summary>
        private void mi_GroupUp(object sender, System.EventArgs e)
        {
            // cargar info de las filas y de los grupos
            var rowDescriptions = GetTableRowDescriptions();
            var items = GetSelectedItems();

            // es necesaria una fila seleccionada
            if (this.SelectedRowIdx == -1 || items.Count != 1)
            {
                return;
            }

            // No range check is made on SelectedRowIdx here, so the menu's canGroupUp flag is what
            // guards against calls without a valid group row.
            var groupRowDesc = rowDescriptions[this.SelectedRowIdx];
            if (groupRowDesc.Type == TableRowTypeEnum.GroupFooter || groupRowDesc.Type == TableRowTypeEnum.GroupHeader)
            {
                if (groupRowDesc.RowIndex1 > 0)
                {
                    // obtener grupo
                    TableGroup group = item.TableGroups[groupRowDesc.RowIndex1];
                    // For groups [A, B, C] with a row of B selected (RowIndex1 = 1), B is removed
                    // and inserted at 0, giving [B, A, C]. Because footers are listed in reverse
                    // group order, B's footer now moves below A's footer.
                    item.TableGroups.RemoveAt(groupRowDesc.RowIndex1);
                    item.TableGroups.Insert(groupRowDesc.RowIndex1 - 1, group);

                    // actualizar childs
                    CreateChildrens();
                    this.ReportLayout.Invalidate();
                }
            }
        }

        /// <summary>
        /// Mirror of mi_GroupUp: it moves the selected row's group one place later in TableGroups,
        /// unless the group is already last.
        /// </summary>
        private void mi_GroupDown(object sender, System.EventArgs e)
        {
            // cargar info de las filas y de los grupos
            var rowDescriptions = GetTableRowDescriptions();
            var items = GetSelectedItems();

            // es necesaria una fila seleccionada
            if (this.SelectedRowIdx == -1 || items.Count != 1)
            {
                return;
            }

            var groupRowDesc = rowDescriptions[this.SelectedRowIdx];
            if (groupRowDesc.Type == TableRowTypeEnum.GroupFooter || groupRowDesc.Type == TableRowTypeEnum.GroupHeader)
            {
                if (groupRowDesc.RowIndex1 < item.TableGroups.Count - 1)
                {
                    // obtener grupo
                    TableGroup group = item.TableGroups[groupRowDesc.RowIndex1];
                    item.TableGroups.RemoveAt(groupRowDesc.RowIndex1);
                    // For groups [A, B, C] with B selected, B is removed and inserted at 2, giving
                    // [A, C, B]. CreateChildrens then rebuilds the children in the new row order.
                    item.TableGroups.Insert(groupRowDesc.RowIndex1 + 1, group);

                    // actualizar childs
                    CreateChildrens();
                    this.ReportLayout.Invalidate();
                }
            }
        }

        /// <summary>
        /// Handles Delete and the arrow keys for the table. Delete empties the text of the selected
        /// text boxes. Arrows move the selection to a neighbouring cell, and Left or Right at the
        /// edge of a row offers to insert columns there. The base handler runs only when neither
        /// case marked the key as handled.
        /// </summary>
        public override void OnKeyUp(KeyEventArgs e)
        {
            bool navigate = false, handleDelete = false;
            switch (e.KeyCode)
            {
                case Keys.Up: navigate = true; break;
                case Keys.Down: navigate = true; break;
                case Keys.Left: navigate = true; break;
                case Keys.Right: navigate = true; break;
                case Keys.Delete: handleDelete = true; break;
            }

            // ClearSelection returns true only when something was selected. A Delete press with
            // nothing selected is therefore left unhandled and goes on to the base handler.
            if (handleDelete && this.ClearSelection())
            {
                e.Handled = true;
            }

            if (navigate)
            {
                // The search runs from the last child backwards and stops at the first selected
                // one. If several cells are selected, navigation starts from the one added last.
                BaseElement selectedElement = null;
                ReportItem newSelectedItem = null;

                // buscar el item seleccionado
                for (int c = Childs.Count - 1; c > -1; c--)
                {
                    selectedElement = Childs[c];
                    if (selectedElement.Selected)
                    {
                        break;
                    }
                    else
                    {
                        selectedElement = null;
                    }
                }
                if (selectedElement != null)
                {
                    // The key counts as handled as soon as a selected cell exists, even if no
                    // neighbour is found. An Up press in the first row still does not reach the
                    // base handler.
                    e.Handled = true;
                    // obtener filas y localizar la fila y columna del elemento seleccionado
                    var rows = GetTableRows();
                    for (int r = 0; r < rows.Count; r++)
                    {
                        var row = rows[r];
                        var colIdx = 0;
                        for (int c = 0; c < row.TableCells.Count; c++)
                        {
                            var cell = row.TableCells[c];
                            if (cell.ReportItem == selectedElement.Item)
                            {
                                // The left neighbour is the previous entry in TableCells. At the
                                // first cell, colIdx is 0 and the user is asked how many columns
                                // to insert there. The new cell, now at index 0, becomes the
                                // target.
                                if (e.KeyCode == Keys.Left)
                                {
                                    // obtener celda de la izquierda o preguntar por crear una nueva columna
                                    if (c > 0)
                                    {
                                        newSelectedItem = row.TableCells[c - 1].ReportItem;
                                        break;
                                    }
                                    else if (AskForInsertColumnToTheLeft(colIdx))
                                    {
                                        newSelectedItem = row.TableCells[0].ReportItem;
                                        break;
                                    }
                                }
                                else if (e.KeyCode == Keys.Right)
                                {
                                    // obtener celda de la derecha o preguntar por crear una nueva columna
                                    if (c < row.TableCells.Count - 1)
                                    {
                                        newSelectedItem = row.TableCells[c + 1].ReportItem;
                                        break;
                                    }
                                    else if (AskForInsertColumnToTheRight(colIdx + cell.ColSpan - 1))
                                    {
                                        newSelectedItem = row.TableCells[c + 1].ReportItem;
                                        break;
                                    }
                                }
                                else if (r > 0 && e.KeyCode == Keys.Up)
                                {
                                    // obtener celda de la superior
                                    var row2 = rows[r - 1];
                                    // Up and Down go by position in TableCells, not by column.
                                    // When the other row has fewer cells, the last cell of that
                                    // row is used. With merged cells the target can sit in a
                                    // different column than the starting cell.
                                    if (c < row2.TableCells.Count)
                                    {
                                        newSelectedItem = row2.TableCells[c].ReportItem;
                                        break;
                                    }
                                    else
                                    {
                                        newSelectedItem = row2.TableCells[row2.TableCells.Count - 1].ReportItem;
                                        break;
                                    }
                                }
                                else if (r < rows.Count - 1 && e.KeyCode == Keys.Down)
                                {
                                    // obtener celda de abajo
                                    var row2 = rows[r + 1];
                                    if (c < row2.TableCells.Count)
                                    {
                                        newSelectedItem = row2.TableCells[c].ReportItem;
                                        break;
                                    }
                                    else
                                    {
                                        newSelectedItem = row2.TableCells[row2.TableCells.Count - 1].ReportItem;
                                        break;
                                    }
                                }
                            }
                            // colIdx counts real columns, so a cell with ColSpan 2 advances it by
                            // 2. The edge inserts use it to find the column index for the new
                            // columns.
                            colIdx += cell.ColSpan;
                        }
                        if (newSelectedItem != null)
                        {
                            break;
                        }
                    }
                }
                // Children are searched again here because a column insert during navigation has
                // run CreateChildrens, which replaced every child element.
                if (newSelectedItem != null)
                {
                    // seleccionar el control nuevo con el item correspondiente
                    for (int c = Childs.Count - 1; c > -1; c--)
                    {
                        selectedElement = Childs[c];
                        if (selectedElement.Item == newSelectedItem)
                        {
                            this.ReportLayout.DeselectAllItems();
                            var root = this as BaseElement;
                            // The climb stops at the top-level element, so
                            // DeselectElementWithDifferentParent can clear selections across the
                            // whole layout before the new cell is selected.
                            while (root.Parent != null)
                            {
                                root = root.Parent;
                            }
                            base.DeselectElementWithDifferentParent(root, null);
                            selectedElement.Selected = true;
                            this.UpdatePropertyGrid();
                            this.ReportLayout.UpdateButtonsFromElements();
                        }
                    }
                }
            }

            // The base handler gets the key only when this element did not handle it.
            if (!e.Handled)
            {
                base.OnKeyUp(e);
            }
        }

        /// <summary>
        /// Paints the table in layers. First come the outline, the style background inside the
        /// margins and a header box with a type icon per row in the left strip. Then base.OnPaint
        /// draws the child cells, and the style border is drawn last so it stays on top of them.
        /// </summary>
        public override void OnPaint(GraphicContext context)
        {
            context.Graphics.DrawRectangle(Pens.Silver, Bounds);

            // pintar el background
            Rectangle rec = Bounds;
            // The background rectangle is Bounds shrunk by the margins. For bounds (0, 0, 228,
            // 112) it becomes (22, 6, 200, 100).
            rec.Offset(GetMarginLeft(), GetMarginTop());
            rec.Width -= GetMarginLeft() + GetMarginRight();
            rec.Height -= GetMarginTop() + GetMarginBottom();
            PaintStyleBackground(context, rec);

            // The row-header strip starts the left margin minus the right margin before the
            // table's Left, and is 22 - 6 = 16 pixels wide. With Left at 100 pixels it spans x =
            // 84 to 100. The height is set per row in the loop.
            Rectangle headerRec = new Rectangle(ReportLayout.UnitToPixel(this.Left) - GetMarginLeft() + GetMarginRight(), ReportLayout.UnitToPixel(this.Top), GetMarginLeft() - GetMarginRight(), 10);
            var rowDescriptions = GetTableRowDescriptions();
            int rowIdx = 0;
            foreach (var row in GetTableRows())
            {
                headerRec.Height = ReportLayout.UnitToPixel(row.Height);
                // A new brush is made for each row and disposed at the end of the same iteration,
                // so none is kept between paints.
                SolidBrush solid = new SolidBrush(SystemColors.ButtonFace);
                context.Graphics.FillRectangle(solid, headerRec);
                context.Graphics.DrawRectangle(Pens.Silver, headerRec);
                PaintRowType(context.Graphics, headerRec, rowDescriptions[rowIdx]);
                // Each header box moves down by its row's pixel height, so the boxes line up with
                // the rows laid out by CreateChildrens.
                headerRec.Offset(0, ReportLayout.UnitToPixel(row.Height));
                rowIdx++;
                solid.Dispose();
            }
            base.OnPaint(context);

            // pintar el border
            PaintStyleBorder(context, rec);
        }

        /// <summary>
        /// Returns the label for a selection combo, such as "Table: Orders" for an element named
        /// Orders.
        /// </summary>
        public override string ToComboString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(TypeName);
            s.Append(": ");
            s.Append(this.Name);
            return s.ToString();
        }

        public override string ToString()
        {
            return TypeName;
        }

        /// <summary>
        /// Moves and resizes the existing children without rebuilding them, walking the cells in
        /// the same order as CreateChildrens. It assumes Childs still holds exactly one element per
        /// cell in that row-major order, so it is only right when the cell structure has not
        /// changed since the last rebuild.
        /// </summary>
        public void UpdateChildrenSizes()
        {
            var rows = GetTableRows();
            int top = 0, rowIdx = 0, ctrlIdx = 0;
            foreach (var row in rows)
            {
                int left = 0, cellIdx = 0;
                int height = ReportLayout.UnitToPixel(row.Height);
                foreach (var cell in row.TableCells)
                {
                    int width = ReportLayout.UnitToPixel(item.TableColumns[cellIdx].Width);
                    if (cell.ColSpan > 1)
                    {
                        for (int c = 1; c < cell.ColSpan; c++)
                        {
                            width += ReportLayout.UnitToPixel(item.TableColumns[cellIdx + c].Width);
                        }
                    }

                    // Children are matched to cells by running position, not by report item. A
                    // cell that had no child in CreateChildrens would shift the match for every
                    // later cell.
                    var elementChild = Childs[ctrlIdx]; ctrlIdx++;
                    if (elementChild != null)
                    {
                        // The child's ForceSizeToFullChildrenSizes flag is cleared only while its
                        // bounds are set to the computed cell box. Its earlier value is then put
                        // back.
                        var prev = elementChild.ForceSizeToFullChildrenSizes;
                        elementChild.ForceSizeToFullChildrenSizes = false;
                        elementChild.Bounds = new Rectangle(left, top, width, height);
                        elementChild.ForceSizeToFullChildrenSizes = prev;
                    }

                    if (cell.ColSpan > 1)
                    {
                        cellIdx += cell.ColSpan;
                    }
                    else
                    {
                        cellIdx++;
                    }
                    left += width;
                }
                top += height;
                rowIdx++;
            }
        }

        /// <summary>
        /// Resizes the table from the first dragged element only. The old size arguments passed to
        /// UpdateParentSizeFromChild are zero and that method does not read them.
        /// </summary>
        public override void UpdateParentSize(DragDropProperties ddProperties)
        {
            UpdateParentSizeFromChild(ddProperties.DraggedElements[0], 0, 0);
        }

        /// <summary>
        /// Updates the parent size in the original base element item from the size and position of the child in the pixel base element
        /// </summary>
        /// <param name="element">Element that we want to update the parent size from</param>
        public override void UpdateParentSizeFromChild(BaseElement element, int oldWidth, int oldHeight)
        {
            // The loop looks for the cell whose report item is the resized child. It compares the
            // child's pixel size with the size the columns and row give, and changes only the
            // model dimensions that differ. If the child belongs to no cell, nothing changes.
            var rows = GetTableRows();
            int top = 0, rowIdx = 0;
            foreach (var row in rows)
            {
                int left = 0, cellIdx = 0;
                int height = ReportLayout.UnitToPixel(row.Height);
                foreach (var cell in row.TableCells)
                {
                    int width = ReportLayout.UnitToPixel(item.TableColumns[cellIdx].Width);
                    if (cell.ColSpan > 1)
                    {
                        for (int c = 1; c < cell.ColSpan; c++)
                        {
                            width += ReportLayout.UnitToPixel(item.TableColumns[cellIdx + c].Width);
                        }
                    }

                    if (element.Item == cell.ReportItem)
                    {
                        var bounds = element.Bounds;
                        // A positive difference means the child was made larger than its cell.
                        // With a 100 pixel cell and a child now 130 pixels wide, diffWidth is 30.
                        var diffWidth = bounds.Width - width;
                        var diffHeight = bounds.Height - height;

                        if (diffWidth != 0)
                        {
                            // For a single-column cell the whole difference goes to that column,
                            // kept in the column's own unit type. An 80 pixel column with a child
                            // now 110 pixels wide becomes the unit equal to 110 pixels.
                            if (cell.ColSpan == 1)
                            {
                                // sumar la diferencia a la columna a la que pertenece la celda ya que las celdas depende de su ancho
                                var lastColIdx = cellIdx + cell.ColSpan - 1;
                                var colWidth = item.TableColumns[lastColIdx].Width;
                                item.TableColumns[lastColIdx].Width = ReportLayout.UnitFromPixel(
                                    ReportLayout.UnitToPixel(colWidth) + diffWidth, colWidth.Type);
                            }
                            else
                            {
                                // si es una celda con ColSpan > 1 aumentar el ancho proporcionalmente
                                // cuidado con el proceso de borrar columnas, porque puede ocurrir q la última celda con ColSpan > 1 sea la ultima columna a borrar
                                var colWidth = (float)(width < 1 ? 1 : width);
                                // Both the old and the new width are kept at 1 pixel or more so
                                // the ratio below cannot divide by zero. lastUnit is the new total
                                // width in the unit type of the first spanned column.
                                var newWidth = (float)(bounds.Width < 1 ? 1 : bounds.Width);
                                var defaultUnit = item.TableColumns[cellIdx].Width.Type;
                                var lastUnit = ReportLayout.UnitFromPixel(Convert.ToInt32(newWidth), defaultUnit);
                                var totalUnit = new Unit(0, defaultUnit);

                                for (int c = 0; c < cell.ColSpan; c++)
                                {
                                    var idx = cellIdx + c;
                                    var col = item.TableColumns[idx];
                                    var defaultColUnit = ReportLayout.UnitFromPixel(Convert.ToInt32(2), col.Width.Type);
                                    var colUnit = ReportLayout.UnitFromPixel(Convert.ToInt32(0), col.Width.Type);
                                    if (c == cell.ColSpan - 1)
                                    {
                                        // última columna de la combinación: se suma lo que queda, no vamos a calcular una proporción
                                        colUnit = colUnit + lastUnit - totalUnit;
                                    }
                                    else
                                    {
                                        // Every spanned column but the last is scaled by newWidth
                                        // / colWidth. For columns of 40 and 60 (a 100 pixel cell)
                                        // stretched to 150, the first becomes 60. The last gets
                                        // what remains of lastUnit, here 150 - 60 = 90, so the
                                        // columns add up to the new width.
                                        colUnit = new Unit(col.Width.Value * newWidth / colWidth, col.Width.Type);
                                    }
                                    // No spanned column may drop below the unit equal to 2 pixels.
                                    // With that floor, a strong shrink can leave the columns wider
                                    // in total than the child.
                                    if (colUnit < defaultColUnit)
                                    {
                                        colUnit = defaultColUnit;
                                    }

                                    col.Width = colUnit;
                                    totalUnit += colUnit;
                                }

                                // The child's report item takes the summed width of its columns,
                                // so it matches the cell even where the 2 pixel floor was applied.
                                element.Item.Width = totalUnit;
                            }
                            UpdateTableWidthFromColumns();
                        }
                        if (diffHeight != 0)
                        {
                            // The height difference goes to the whole row, so every cell in that
                            // row gets taller or shorter, not just the one that was resized.
                            row.Height = ReportLayout.UnitFromPixel(ReportLayout.UnitToPixel(row.Height) + diffHeight, row.Height.Type);
                            UpdateTableHeightFromRows();
                        }

                        // set childs bounds
                        if (diffWidth != 0 || diffHeight != 0)
                        {
                            UpdateChildrenSizes();
                        }

                        // Only the first matching cell is handled. Once both dimensions are
                        // written back, UpdateChildrenSizes has already realigned every child, so
                        // scanning further is not needed.
                        return;
                    }
                    else if (cell.ColSpan > 1)
                    {
                        cellIdx += cell.ColSpan;
                    }
                    else
                    {
                        cellIdx++;
                    }
                    left += width;
                }
                top += height;
                rowIdx++;
            }
        }

        /// <summary>
        /// Method called to update from the size of the child element at the size of the height columns
        /// </summary>
        public void UpdateTableHeightFromRows()
        {
            var rows = GetTableRows();
            // The table height becomes the sum of all row heights, starting from zero in the
            // element's own height unit. Row edits call this so the table height follows the rows.
            Unit totalUnit = new Unit(0, this.Height.Type);
            foreach (var rowItem in rows)
            {
                totalUnit += rowItem.Height;
            }
            item.Height = totalUnit;
        }

        /// <summary>
        /// Method called to update from the size of the child element at the size of the width columns
        /// </summary>
        public void UpdateTableWidthFromColumns()
        {
            // The table width becomes the sum of all column widths, starting from zero in the
            // element's width unit. It is called after column widths change through a resized
            // child.
            Unit totalUnit = new Unit(0, this.Width.Type);
            foreach (TableColumn colItem in item.TableColumns)
            {
                totalUnit += colItem.Width;
            }
            item.Width = totalUnit;
        }

        /// <summary>
        /// Shows a input form to set the properties of the the element
        /// </summary>
        public void EditProperties()
        {
            // Opens the table properties dialog on the Table model itself. Only an OK result marks
            // the document as changed, and mi_TableProperties rebuilds the children afterwards in
            // either case.
            TableProperties frm = new TableProperties(item, this.ReportLayout);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.ReportLayout.SetStreamChanged();
            }
        }

        /// <summary>
        /// Children are built only once the element has a name, because a table that has not been
        /// named yet has not been set up.
        /// </summary>
        protected override void AfterSetContext()
        {
            if (!string.IsNullOrEmpty(this.Name))
            {
                CreateChildrens();
            }
        }

        /// <summary>
        /// With a context present, a table that has no rows at all, such as one from
        /// CreateEmptyTable, opens the table wizard right after it is named, so the user sets up
        /// its rows and columns.
        /// </summary>
        protected override void AfterSetName()
        {
            if (Context == null)
            {
                return;
            }

            if (GetTableRows().Count == 0)
            {
                TableWizard wizard = new TableWizard(((ReportTemplateElementContext)Context).Layout, this);

                // seleccionar pantalla
                var screenBounds = Screen.GetBounds(wizard);
                // The wizard is placed at the top edge, flush with the right side of the screen
                // that contains it. On a screen 1920 pixels wide, a 600 pixel wizard gets Left =
                // 1320.
                wizard.Top = 0;
                wizard.Left = screenBounds.Width - wizard.Width;
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// The bottom, right and top margins are the selection border. The left margin is the wider
        /// row-header strip. Every size conversion in this class subtracts these margins before
        /// working with cell sizes.
        /// </summary>
        protected override int GetMarginBottom()
        {
            return TableElement.SelectionBorderPixels;
        }

        protected override int GetMarginLeft()
        {
            return TableElement.RowHeaderPixels;
        }

        protected override int GetMarginRight()
        {
            return TableElement.SelectionBorderPixels;
        }

        protected override int GetMarginTop()
        {
            return TableElement.SelectionBorderPixels;
        }

        /// <summary>
        /// Applies a new pixel size to the whole table and scales every column and row in
        /// proportion to it. The last column and the last row take up any rounding remainder, so
        /// the totals match the requested size. Children are then resized in place. A size equal to
        /// the current one returns at once.
        /// </summary>
        protected override void SetSize(Size value)
        {
            if (value == GetSize())
            {
                return;
            }
            var oldWidth = (float)ReportLayout.UnitToPixel(item.Width);
            var newWidth = (float)value.Width - GetMarginLeft() - GetMarginRight();
            // Old and new cell areas are kept at 1 pixel plus the margins or more before the ratio
            // is taken: 29 for the width and 13 for the height. A near-zero size cannot divide by
            // zero or collapse the columns.
            var defaultWidth = 1 + GetMarginLeft() + GetMarginRight();
            if (oldWidth < defaultWidth)
            {
                oldWidth = defaultWidth;
            }
            if (newWidth < defaultWidth)
            {
                newWidth = defaultWidth;
            }

            var oldHeight = (float)ReportLayout.UnitToPixel(item.Height);
            var newHeight = (float)value.Height - GetMarginTop() - GetMarginBottom();
            var defaultHeight = 1 + GetMarginTop() + GetMarginBottom();
            if (oldHeight < defaultHeight)
            {
                oldHeight = defaultHeight;
            }
            if (newHeight < defaultHeight)
            {
                newHeight = defaultHeight;
            }

            // cargar las unidades y colocar todo lo proporcional
            Unit newUnit = new Unit((float)(value.Width - GetMarginLeft() - GetMarginRight()));
            // The requested cell width is taken in the Unit default type and converted to the
            // table's width unit, so the remainder math below adds values of one type.
            if (newUnit.Type != item.Width.Type)
            {
                newUnit = newUnit.ConvertTo(item.Width.Type);
            }
            // Columns other than the last scale by newWidth / oldWidth. From 100 to 200 pixels,
            // columns 40 and 60 become 80, and the last gets the converted new width minus 80.
            if (item.TableColumns != null && item.TableColumns.Count > 0)
            {
                Unit totalUnitCol = new Unit(0, item.Width.Type);
                int colIdx = 0;
                foreach (TableColumn col in item.TableColumns)
                {
                    Unit defaultUnit = new Unit(2);
                    if (defaultUnit.Type != col.Width.Type)
                    {
                        defaultUnit = defaultUnit.ConvertTo(col.Width.Type);
                    }

                    Unit colUnit = new Unit(0, col.Width.Type);
                    // The last column receives the remainder, so the column widths add up exactly
                    // to the requested width unless a floor applied earlier.
                    if (colIdx == item.TableColumns.Count - 1)
                    {
                        colUnit = colUnit + newUnit - totalUnitCol;
                    }
                    else
                    {
                        colUnit = new Unit(col.Width.Value * newWidth / oldWidth, col.Width.Type);
                    }
                    // The floor is Unit(2) converted to the column's unit, which keeps a column
                    // from vanishing when a table is shrunk hard.
                    if (colUnit < defaultUnit)
                    {
                        colUnit = defaultUnit;
                    }
                    col.Width = colUnit;
                    totalUnitCol += colUnit;
                    colIdx++;
                }
                // The table width is set from the column sum, not from the request, so the table
                // stays equal to its columns even when floors were applied.
                item.Width = totalUnitCol;
            }
            else
            {
                // A table with no columns just stores the requested width.
                item.Width = newUnit;
            }

            // cargar las unidades y colocar todo lo proporcional
            newUnit = new Unit((float)(value.Height - GetMarginTop() - GetMarginBottom()));
            if (newUnit.Type != item.Height.Type)
            {
                newUnit = newUnit.ConvertTo(item.Height.Type);
            }
            // Rows are scaled the same way as the columns, using newHeight / oldHeight, with the
            // remainder going to the last row and a floor of Unit(2) per row.
            var rows = GetTableRows();
            if (rows.Count > 0)
            {
                Unit totalUnitRow = new Unit(0, rows[0].Height.Type);
                int rowIdx = 0;
                foreach (TableRow row in rows)
                {
                    Unit defaultUnit = new Unit(2);
                    if (defaultUnit.Type != row.Height.Type)
                    {
                        defaultUnit = defaultUnit.ConvertTo(row.Height.Type);
                    }

                    Unit rowUnit = new Unit(0, row.Height.Type);
                    if (rowIdx == rows.Count - 1)
                    {
                        rowUnit = rowUnit + newUnit - totalUnitRow;
                    }
                    else
                    {
                        rowUnit = new Unit(row.Height.Value * newHeight / oldHeight, row.Height.Type);
                    }
                    if (rowUnit < defaultUnit)
                    {
                        rowUnit = defaultUnit;
                    }

                    row.Height = rowUnit;
                    totalUnitRow += rowUnit;
                    rowIdx++;
                }
                item.Height = totalUnitRow;
            }
            else
            {
                item.Height = newUnit;
            }

            // Only bounds change here, so the faster in-place update is enough and CreateChildrens
            // is not needed.
            UpdateChildrenSizes();
        }

        /// <summary>
        /// Gives each group's grouping a name that is unique in the document, built from this
        /// table's name. The details grouping is renamed only when it already has a name, so an
        /// unnamed details grouping stays unnamed.
        /// </summary>
        protected override void UpdateGroupsNames()
        {
            var item = this.item;
            if (item == null)
            {
                return;
            }

            if (item.TableGroups != null)
            {
                foreach (TableGroup group in item.TableGroups)
                {
                    if (group.Grouping != null)
                    {
                        group.Grouping.Name = ReportLayout.Document.CreateUniqueGroupName(this.Name, group.Grouping);
                    }
                }
            }

            if (item.Details != null)
            {
                if (item.Details.TableRows != null)
                {
                    if (item.Details.Grouping != null && !string.IsNullOrEmpty(item.Details.Grouping.Name))
                    {
                        item.Details.Grouping.Name = ReportLayout.Document.CreateUniqueGroupName(this.Name, item.Details.Grouping);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the visibility toggle item names through UpdateVisibilityToggleItemname with the
        /// given dictionary, for every part that can carry visibility: columns, rows, each cell's
        /// report item, the direct children of rectangle cells, groups and details.
        /// </summary>
        protected override void UpdateVisibilityToggleItemNames(MultiValuesDictionary dict)
        {
            // copiar las celdas y filas de la tabla
            var rows = GetTableRows();

            // columnas
            foreach (var col in item.TableColumns)
            {
                if (col.Visibility != null)
                {
                    UpdateVisibilityToggleItemname(dict, col.Visibility);
                }
            }

            // rows
            foreach (var row in rows)
            {
                // fila
                if (row.Visibility != null)
                {
                    UpdateVisibilityToggleItemname(dict, row.Visibility);
                }

                // celdas
                foreach (var cell in row.TableCells)
                {
                    // celda, rectangle
                    UpdateVisibilityToggleItemname(dict, cell.ReportItem.Visibility);
                    // Rectangle cells are searched one level further, so toggle names on items
                    // inside a rectangle in a cell are updated too.
                    if (cell.ReportItem is CyraVex.Document.Template.RDLReport.Rectangle)
                    {
                        var cellRectangle = cell.ReportItem as CyraVex.Document.Template.RDLReport.Rectangle;
                        foreach (var itemChild in cellRectangle.ReportItems)
                        {
                            if (itemChild.Visibility != null)
                            {
                                UpdateVisibilityToggleItemname(dict, itemChild.Visibility);
                            }
                        }
                    }
                }
            }

            // grupos
            foreach (var group in item.TableGroups)
            {
                if (group.Visibility != null)
                {
                    UpdateVisibilityToggleItemname(dict, group.Visibility);
                }
            }

            if (item.Details != null)
            {
                if (item.Details.Visibility != null)
                {
                    UpdateVisibilityToggleItemname(dict, item.Details.Visibility);
                }
            }
        }

        /// <summary>
        /// The wizard rebuilds the table, so the user must confirm a warning first. Cancel leaves
        /// the table untouched.
        /// </summary>
        private void mi_TableWizard(object sender, System.EventArgs e)
        {
            if (MessageBox.Show(Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.ExecutionOfWizardWarning"), Text.Get("Warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                TableWizard wizard = new TableWizard(this.ReportLayout, this);

                // seleccionar pantalla
                var screenBounds = Screen.GetBounds(wizard);
                wizard.Top = 0;
                wizard.Left = screenBounds.Width - wizard.Width;
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Turns the clicked cell into an image and rebuilds the children so the new item gets its
        /// own element. Nothing happens when no cell is recorded as clicked.
        /// </summary>
        private void mi_CellInsertImage(object sender, System.EventArgs e)
        {
            var cell = this.GetSelectedTableCell();
            if (cell != null)
            {
                CellInsertImage(cell);
                CreateChildrens();
                UpdatePropertyGrid();
            }
        }

        /// <summary>
        /// Same pattern for a rectangle: swap the cell's report item, rebuild the children, refresh
        /// the grid and mark the document changed.
        /// </summary>
        private void mi_CellInsertRectangle(object sender, System.EventArgs e)
        {
            var cell = this.GetSelectedTableCell();
            if (cell != null)
            {
                CellInsertRectangle(cell);
                CreateChildrens();
                UpdatePropertyGrid();
                this.ReportLayout.SetStreamChanged();
            }
        }

        private void mi_CellInsertTextBox(object sender, System.EventArgs e)
        {
            var cell = this.GetSelectedTableCell();
            if (cell != null)
            {
                CellInsertTextBox(cell);
                CreateChildrens();
                UpdatePropertyGrid();
                this.ReportLayout.SetStreamChanged();
            }
        }

        /// <summary>
        /// Opens the matching editor for the clicked cell's item. The children are not rebuilt,
        /// because the cell keeps the same report item.
        /// </summary>
        private void mi_CellProperties(object sender, System.EventArgs e)
        {
            var cell = this.GetSelectedTableCell();
            if (cell != null)
            {
                EditCellProperties(cell);
                UpdatePropertyGrid();
            }
        }

        private void mi_ColumnProperties(object sender, System.EventArgs e)
        {
            var col = this.GetSelectedTableColumn();
            if (col != null)
            {
                EditColumnProperties(col);
                UpdatePropertyGrid();
            }
        }

        /// <summary>
        /// Empties the text of every selected text box and returns whether anything was selected.
        /// Items of other types stay as they are. The property grid refresh and the change mark
        /// happen whether or not anything was cleared.
        /// </summary>
        private bool ClearSelection()
        {
            var result = false;
            var items = GetSelectedItems();
            if (items.Count > 0)
            {
                result = true;
            }
            foreach (var item in items)
            {
                if (item is Textbox)
                {
                    var textBox = item as Textbox;
                    textBox.Value = "";
                }
            }
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();

            return result;
        }

        /// <summary>
        /// Deletes every column that a selected cell starts in. Only the first column of a merged
        /// cell counts, so a selected cell spanning columns 1 to 2 deletes only column 1, and
        /// DeleteColumn then narrows that cell by one.
        /// </summary>
        private void mi_DeleteColumn(object sender, System.EventArgs e)
        {
            // cargar los items seleccionados
            var items = GetSelectedItems();
            
            // copiar las celdas y filas de la tabla
            var rows = GetTableRows();
            // guardar los indices de columna a borrar, no utilizamos listas
            SortedDictionary<int, int> columnIdxToDelete = new SortedDictionary<int, int>();
            // The sorted dictionary is used as a set of column indexes: ContainsKey stops the same
            // column from being added twice.
            foreach (var row in rows)
            {
                var colIdx = 0;
                foreach (var cell in row.TableCells)
                {
                    // comprobar si el item está entre las celdas a borrar, utilizaremos los items de la selección
                    if (items.Contains(cell.ReportItem) && !columnIdxToDelete.ContainsKey(colIdx))
                    {
                        columnIdxToDelete.Add(colIdx, colIdx);
                    }
                    colIdx += cell.ColSpan;
                }
            }

            // borrar las columnas que se hayan seleccionado
            for (int c = this.item.TableColumns.Count - 1; c > -1; c--)
            {
                // Columns are deleted from the highest index down, so each deletion leaves the
                // lower indexes still to be processed valid. The count check keeps the last
                // column.
                if (columnIdxToDelete.ContainsKey(c) && this.item.TableColumns.Count > 1)
                {
                    DeleteColumn(c);
                }
            }

            // colocar el resto de items y ajustarlos al tamaño correcto
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Removes the group of the clicked row and all its header and footer rows, then rebuilds
        /// the children and marks the document changed.
        /// </summary>
        private void mi_DeleteGroup(object sender, System.EventArgs e)
        {
            DeleteGroup(this.SelectedRowIdx);

            // colocar el resto de items y ajustarlos al tamaño correcto
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Deletes every row holding at least one selected cell, keeping at least one row in the
        /// table.
        /// </summary>
        private void mi_DeleteRow(object sender, System.EventArgs e)
        {
            // cargar los items seleccionados
            var items = GetSelectedItems();

            // copiar las celdas y filas de la tabla
            var rows = GetTableRows();
            // guardar los indices de fila a borrar, no utilizamos listas
            SortedDictionary<int, int> rowIdxToDelete = new SortedDictionary<int, int>();
            int rowIdx;
            rowIdx = 0;
            foreach (var row in rows)
            {
                foreach (var cell in row.TableCells)
                {
                    // comprobar si el item está entre las celdas a borrar, utilizaremos los elementos de la selección
                    if (items.Contains(cell.ReportItem) && !rowIdxToDelete.ContainsKey(rowIdx))
                    {
                        rowIdxToDelete.Add(rowIdx, rowIdx);
                    }
                }
                rowIdx++;
            }

            // borrar las filas que hay que borrar
            var realTableRowsCount = rows.Count;
            // Rows are deleted from the bottom up, so the combined indexes of rows still waiting
            // stay correct. realTableRowsCount tracks the rows left, and the last one is never
            // deleted.
            for (int r = rows.Count - 1; r > -1; r--)
            {
                if (rowIdxToDelete.ContainsKey(r) && realTableRowsCount > 1)
                {
                    DeleteRow(r);
                    realTableRowsCount--;
                }
            }

            // colocar el resto de items y ajustarlos al tamaño correcto
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Opens the grouping dialog for the clicked group or details row, then rebuilds the
        /// children in case the dialog removed rows.
        /// </summary>
        private void mi_EditGroup(object sender, System.EventArgs e)
        {
            EditGroup(this.SelectedRowIdx);
            CreateChildrens();
            UpdatePropertyGrid();
        }

        /// <summary>
        /// Adds or removes the clicked group's footer. The rebuild brings in the new cells or drops
        /// the removed ones.
        /// </summary>
        private void mi_GroupFooter(object sender, System.EventArgs e)
        {
            ToggleGroupFooter();
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        private void mi_GroupHeader(object sender, System.EventArgs e)
        {
            ToggleGroupHeader();
            CreateChildrens();
            UpdatePropertyGrid();
        }

        /// <summary>
        /// Asks how many columns to insert left of the clicked cell's first column. A result of
        /// zero or less inserts nothing.
        /// </summary>
        private void mi_InsertColumnToTheLeft(object sender, System.EventArgs e)
        {
            int columnNumber = AskForNumberForm.Ask(-1, 1, 1, 20, Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.InsertingColumns"),
                Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.NumberOfColumns") + ":");
            if (columnNumber > 0)
            {
                InsertColumnToTheLeft(this.SelectedCellFirstColIdx, columnNumber);
                CreateChildrens();
                UpdatePropertyGrid();
                this.ReportLayout.SetStreamChanged();
            }
        }

        /// <summary>
        /// Asks how many columns to insert right of the clicked cell's last column, so a merged
        /// cell gets the new columns after its whole span.
        /// </summary>
        private void mi_InsertColumnToTheRigth(object sender, System.EventArgs e)
        {
            int columnNumber = AskForNumberForm.Ask(-1, 1, 1, 20, Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.InsertingColumns"),
                Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.NumberOfColumns") + ":");
            if (columnNumber > 0)
            {
                InsertColumnToTheRight(this.SelectedCellLastColIdx, columnNumber);
                CreateChildrens();
                UpdatePropertyGrid();
                this.ReportLayout.SetStreamChanged();
            }
        }

        /// <summary>
        /// Shows the table's groups in a dialog. Nothing is rebuilt afterwards.
        /// </summary>
        private void mi_ShowGroups(object sender, System.EventArgs e)
        {
            // ver los parámetros disponibles
            ShowTableGroups form = new ShowTableGroups(this);
            form.ShowDialog();
        }

        /// <summary>
        /// Creates a new group, and the group header's text box in the clicked cell's first column
        /// receives the first group expression.
        /// </summary>
        private void mi_InsertGroup(object sender, System.EventArgs e)
        {
            InsertGroup(this.SelectedCellFirstColIdx);
            CreateChildrens();
            UpdatePropertyGrid();
        }

        /// <summary>
        /// Inserts a row above the clicked row in the same section, with one text box per column of
        /// the original row.
        /// </summary>
        private void mi_InsertRowAbove(object sender, System.EventArgs e)
        {
            InsertRowAbove(this.SelectedRowIdx);
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        private void mi_InsertRowBelow(object sender, System.EventArgs e)
        {
            InsertRowBelow(this.SelectedRowIdx);
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// MergeSelectedCells rebuilds the children and marks the change itself, so this handler
        /// only forwards the call.
        /// </summary>
        private void mi_MergeCells(object sender, System.EventArgs e)
        {
            MergeSelectedCells();
        }

        /// <summary>
        /// Swaps the clicked column with the one on its left in both the column list and the rows,
        /// then rebuilds the children.
        /// </summary>
        private void mi_MoveColumnToTheLeft(object sender, System.EventArgs e)
        {
            MoveColumnToTheLeft(this.SelectedCellFirstColIdx);
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        private void mi_MoveColumnToTheRigth(object sender, System.EventArgs e)
        {
            MoveColumnToTheRight(this.SelectedCellLastColIdx);
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        private void mi_RowProperties(object sender, System.EventArgs e)
        {
            var row = this.GetSelectedTableRow();
            if (row != null)
            {
                EditRowProperties(row);
                UpdatePropertyGrid();
            }
        }

        /// <summary>
        /// SplitSelectedCells does its own rebuild and change marking.
        /// </summary>
        private void mi_SplitCells(object sender, System.EventArgs e)
        {
            SplitSelectedCells();
        }

        private void mi_TableDetails(object sender, System.EventArgs e)
        {
            ToggleTableDetails();
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        private void mi_TableFooter(object sender, System.EventArgs e)
        {
            ToggleTableFooter();
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        private void mi_TableHeader(object sender, System.EventArgs e)
        {
            ToggleTableHeader();
            CreateChildrens();
            UpdatePropertyGrid();
        }

        private void mi_TableProperties(object sender, System.EventArgs e)
        {
            EditProperties();
            CreateChildrens();
            UpdatePropertyGrid();
        }

        /// <summary>
        /// Asks for a column count and inserts that many columns at colIdx. Returns true only when
        /// columns were added, and OnKeyUp uses that to decide whether a new left cell exists to
        /// select.
        /// </summary>
        private bool AskForInsertColumnToTheLeft(int colIdx)
        {
            int columnNumber = AskForNumberForm.Ask(-1, 1, 1, 20, Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.InsertingColumns"),
                Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.NumberOfColumns") + ":");
            if (columnNumber > 0)
            {
                InsertColumnToTheLeft(colIdx, columnNumber);
                CreateChildrens();
                UpdatePropertyGrid();
                this.ReportLayout.SetStreamChanged();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Right-side counterpart used by OnKeyUp. It inserts after colIdx and reports through its
        /// return value whether anything was inserted.
        /// </summary>
        private bool AskForInsertColumnToTheRight(int colIdx)
        {
            int columnNumber = AskForNumberForm.Ask(-1, 1, 1, 20, Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.InsertingColumns"),
                Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableElement.NumberOfColumns") + ":");
            if (columnNumber > 0)
            {
                InsertColumnToTheRight(colIdx, columnNumber);
                CreateChildrens();
                UpdatePropertyGrid();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the selection holds two or more cells in a single row that cover a run
        /// of adjacent columns. The check is the one the Merge menu item relies on.
        /// </summary>
        private bool CanMergeSelectedCells()
        {
            // calcular si se puede mezclar (merge) las celdas seleccionadas
            var items = this.GetSelectedItems();
            if (items.Count < 2)
            {
                return false;
            }

            // es válido siempre y cando las celdas estén en una fila y se puedan juntar
            // columnas consecutivas, no puede quedarse en medio una celda intermedia
            // sólo permitido para mezclar una única fila y en una sóla operación
            var rowIdx = -1;
            var rowNum = 0;
            var pos1 = -1;
            var pos2 = -1;
            var colIdxArray = new List<int>();
            foreach (var row in this.GetTableRows())
            {
                var colIdx = 0;
                foreach (var cell in row.TableCells)
                {
                    if (items.Contains(cell.ReportItem))
                    {
                        // The first selected cell fixes the row, and a selected cell in any other
                        // row makes the merge impossible at once.
                        if (rowIdx == -1)
                        {
                            rowIdx = rowNum;
                        }
                        if (rowIdx != rowNum)
                        {
                            return false;
                        }
                        // Every real column a selected cell covers is recorded, along with the
                        // smallest and largest seen. A cell at column 2 with ColSpan 2 adds
                        // columns 2 and 3.
                        for (int i = colIdx; i < colIdx + cell.ColSpan; i++)
                        {
                            colIdxArray.Add(i);

                            pos1 = (pos1 == -1 || i < pos1) ? i : pos1;
                            pos2 = (pos2 == -1 || i > pos2) ? i : pos2;
                        }
                    }
                    colIdx += cell.ColSpan;
                }
            }
            // The columns are adjacent when smallest + count - 1 equals largest. Columns {1, 2, 3}
            // give 1 + 3 - 1 = 3, so the merge is allowed. Columns {1, 3} give 1 + 2 - 1 = 2, not
            // 3, so it is refused. A single column (pos1 == pos2) is refused too.
            if (pos1 != pos2 && (pos1 + colIdxArray.Count - 1) == pos2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Split is possible when any selected cell, in any row, spans more than one column.
        /// </summary>
        private bool CanSplitSelectedCells()
        {
            // calcular si se puede separar (split) las celdas seleccionadas
            var items = this.GetSelectedItems();
            if (items.Count == 0)
            {
                return false;
            }

            // comprobar que al menos una de las celdas tiene ColSpan > 1
            var rows = GetTableRows();
            foreach (var row in rows)
            {
                foreach (var cell in row.TableCells)
                {
                    if (items.Contains(cell.ReportItem) && cell.ColSpan > 1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the cell's item with a new uniquely named image that is set to fit its cell.
        /// The old item's Style object is given to the image, so the cell's look carries over.
        /// </summary>
        private void CellInsertImage(TableCell cell)
        {
            var style = cell.ReportItem.Style;
            Image item = new Image(this.ReportLayout.Document.CreateUniqueElementName(ImageElement.TypeName));
            item.Sizing = CyraVex.Document.Template.RDLReport.SizingEnum.Fit;
            cell.ReportItem = item;
            cell.ReportItem.Style = style;
        }

        /// <summary>
        /// Replaces the cell's item with a new uniquely named rectangle and gives it the old item's
        /// Style object.
        /// </summary>
        private void CellInsertRectangle(TableCell cell)
        {
            var style = cell.ReportItem.Style;
            cell.ReportItem = new CyraVex.Document.Template.RDLReport.Rectangle(this.ReportLayout.Document.CreateUniqueElementName(RectangleElement.TypeName));
            cell.ReportItem.Style = style;
        }

        /// <summary>
        /// Replaces the cell's item with an empty, uniquely named text box built from the old
        /// item's style.
        /// </summary>
        private void CellInsertTextBox(TableCell cell)
        {
            cell.ReportItem = CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", cell.ReportItem.Style);
        }

        /// <summary>
        /// Wraps a cell's report item in a designer element and marks it as owned by the table:
        /// ZIndex 1 and the flags for parent move, parent resize and parent menu. It returns null
        /// when CreateElement makes nothing, and CreateChildrens then leaves that cell without a
        /// child.
        /// </summary>
        private BaseElement CreateElementFromReportItem(ReportItem item)
        {
            BaseElement control = CreateElement(item);
            if (control != null)
            {
                control.Item.ZIndex = 1;
                control.ParentMove = true;
                control.ParentResizeAware = true;
                control.ParentMenu = true;
            }
            // Auto-size is switched off for images so an image in a cell keeps the size the table
            // layout gives it.
            if (control is ImageElement)
            {
                var image = control as ImageElement;
                // desactivar el CanBeAutoSize pq queremos fijar el tamaño fijo en las celdas (ya que forma parte del comportamiento de la tabla)
                image.CanBeAutoSize = false;
            }
            return control;
        }

        /// <summary>
        /// Adds one header row and one details row, each filled with an empty text box per column,
        /// and sets the header to repeat on each new page. item.Details must already exist, because
        /// its row collection is used without a null check.
        /// </summary>
        private void CreateTableHeaderAndDetailsRows()
        {
            // Header
            TableRow headerRow = new TableRow(TableElement.InsertedRowHeight);
            item.Header = new TableHeader();
            item.Header.TableRows.Add(headerRow);
            item.Header.RepeatOnNewPage = true;
            TableCell headerCell = null;
            for (int c = 0; c < item.TableColumns.Count; c++)
            {
                headerCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                headerRow.TableCells.Add(headerCell);
            }

            // Details
            TableRow detailsRow = new TableRow(TableElement.InsertedRowHeight);
            item.Details.TableRows.Add(detailsRow);
            for (int c = 0; c < item.TableColumns.Count; c++)
            {
                TableCell imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                detailsRow.TableCells.Add(imageCell);
            }

            // asignar un DataSetName si sólo hay un DataSet
            var dataSetNames = ReportLayout.Document.GetAllDataSets();
            // When the document has exactly one data set, the table is bound to it. With none or
            // several, DataSetName is left as it is.
            if (dataSetNames != null && dataSetNames.Count == 1)
            {
                this.DataSetName = dataSetNames[0];
            }
        }

        /// <summary>
        /// Makes an empty row with the same height as baseRow. UpdateTableRow then fills it with
        /// cells.
        /// </summary>
        private TableRow CreateTableRow(TableRow baseRow)
        {
            return new TableRow(baseRow.Height);
        }

        /// <summary>
        /// Builds the text box used for every new cell, with position 0,0, width Unit(200), CanGrow
        /// set, and the given style applied. The cell size in the layout comes from the columns and
        /// rows, not from these values.
        /// </summary>
        private Textbox CreateTextBox(string name, string value, Style style)
        {
            Textbox textBox = new Textbox(name);
            textBox.Left = new Unit(0);
            textBox.Top = new Unit(0);
            textBox.Width = new Unit(200);
            // The height is twice InsertedRowHeight, kept in the same unit type. With the Unit(20)
            // default that makes 40.
            textBox.Height = new Unit(TableElement.InsertedRowHeight.Value * 2, InsertedRowHeight.Type);
            textBox.CanGrow = true;
            textBox.Value = value;
            StyleElement.CopyStyle(textBox.Style, style);

            return textBox;
        }

        /// <summary>
        /// Default look of new cells: transparent background, a solid 1-wide border in the default
        /// border color, black text in 10 point Verdana, and 2pt padding on each side.
        /// </summary>
        private Style CreateTextBoxStyleNormal()
        {
            Style style = new Style()
            {
                BackgroundColor = new ReportColor(System.Drawing.Color.Transparent),
                BorderColor = { Default = new ReportColor(StyleElement.DefaultBorderColor) },
                BorderStyle = { Default = BorderStyleEnum.Solid },
                BorderWidth = { Default = new Unit(1f) },
                Color = new ReportColor(System.Drawing.Color.Black),
            };
            style.SetFont(new Font("Verdana", 10F, FontStyle.Regular));

            style.PaddingBottom = DefaultPadding;
            style.PaddingLeft = DefaultPadding;
            style.PaddingRight = DefaultPadding;
            style.PaddingTop = DefaultPadding;
            
            return style;
        }

        /// <summary>
        /// Removes one column from the column list and from every row, then takes its width off the
        /// table width. A cell that spans more than one column loses one column of span instead of
        /// being removed. A table with one column is left as it is.
        /// </summary>
        private void DeleteColumn(int relColumnIdx)
        {
            if (item.TableColumns.Count < 2)
            {
                return;
            }

            var colWidth = item.TableColumns[relColumnIdx].Width;

            // elimina el elemento en la posición columnIdx
            item.TableColumns.RemoveAt(relColumnIdx);

            // elimina el elemento en la posición columnIdx de las filas
            var tableRows = GetTableRows();
            foreach (var tableRow in tableRows)
            {
                var colIdx = 0;
                var cellIdx = 0;
                foreach (var cell in tableRow.TableCells)
                {
                    // The cell that covers the column is found by its range. For cells [A ColSpan
                    // 2, B], deleting column 1 finds A (columns 0 to 1) and A drops to ColSpan 1.
                    // Deleting column 2 reaches B at colIdx 2 and removes B.
                    if (relColumnIdx >= colIdx && relColumnIdx <= (colIdx + cell.ColSpan - 1))
                    {
                        if (cell.ColSpan > 1)
                        {
                            cell.ColSpan--;
                        }
                        else
                        {
                            tableRow.TableCells.Remove(cell);
                        }
                        break;
                    }
                    colIdx++;

                    if (cell.ColSpan > 1)
                    {
                        colIdx += cell.ColSpan - 1;
                    }
                    cellIdx++;
                }
            }

            // The width taken off is the deleted column's width, read before the column is
            // removed.
            item.Width -= colWidth;
        }

        /// <summary>
        /// Finds the group of the given row through its description and removes that group from
        /// TableGroups, header and footer rows included. Rows that are not group rows, and indexes
        /// past the end, do nothing.
        /// </summary>
        private void DeleteGroup(int SelectedRowIdx)
        {
            TableGroup group = null;

            // cargar info de las filas y de los grupos
            var rowDescriptions = GetTableRowDescriptions();
            if (SelectedRowIdx < rowDescriptions.Count)
            {
                var rowDesc = rowDescriptions[SelectedRowIdx];
                if (rowDesc.Type == TableRowTypeEnum.GroupHeader || rowDesc.Type == TableRowTypeEnum.GroupFooter)
                {
                    group = item.TableGroups[rowDesc.RowIndex1];
                }
            }

            // se necesita una fila de grupo seleccionada
            if (group == null)
            {
                return;
            }

            item.TableGroups.Remove(group);
            UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Deletes the row with the given combined index. It walks the sections in the order table
        /// header, group headers, details, group footers, table footer, counting rows until the
        /// index is reached. A header, footer or group section left with no rows is set to null.
        /// The last remaining row is never deleted.
        /// </summary>
        private void DeleteRow(int relRowIdx)
        {
            // no borrar la única fila
            if (GetTableRows().Count < 2)
            {
                return;
            }

            // recorrer el índice de referencia y borrarlo en la tabla hasta q se complete en número de filas
            var rowIdx = 0;

            // Header
            if (item.Header != null && item.Header.TableRows != null)
            {
                // rowIdx counts across all sections, while headerRowIdx counts inside this
                // section. That second index is the one RemoveAt needs.
                var headerRowIdx = 0;
                foreach (var row in item.Header.TableRows)
                {
                    if (relRowIdx == rowIdx)
                    {
                        item.Header.TableRows.RemoveAt(headerRowIdx);
                        if (item.Header.TableRows.Count == 0)
                        {
                            item.Header = null;
                        }
                        rowIdx++;
                        // rowIdx moves past relRowIdx right after the deletion, so the rowIdx <=
                        // relRowIdx checks skip every later section. The break leaves the foreach
                        // over the collection just changed.
                        break;
                    }
                    headerRowIdx++;
                    rowIdx++;
                }
            }

            // Groups headers
            if (rowIdx <= relRowIdx)
            {
                // Group headers are walked in TableGroups order. The rowIdx count continues from
                // where the header section stopped.
                foreach (var group in item.TableGroups)
                {
                    var subRowIdx = 0;
                    if (group.Header != null)
                    {
                        foreach (var row in group.Header.TableRows)
                        {
                            if (relRowIdx == rowIdx)
                            {
                                group.Header.TableRows.RemoveAt(subRowIdx);
                                if (group.Header.TableRows.Count == 0)
                                {
                                    group.Header = null;
                                }
                                rowIdx++;
                                break;
                            }
                            subRowIdx++;
                            rowIdx++;
                        }
                    }
                }
            }

            // Details
            if (rowIdx <= relRowIdx)
            {
                if (item.Details != null && item.Details.TableRows != null)
                {
                    var detailsRowIdx = 0;
                    foreach (var row in item.Details.TableRows)
                    {
                        if (relRowIdx == rowIdx)
                        {
                            item.Details.TableRows.RemoveAt(detailsRowIdx);
                            rowIdx++;
                            break;
                        }
                        detailsRowIdx++;
                        rowIdx++;
                    }
                }
            }

            // Groups footers
            if (rowIdx <= relRowIdx)
            {
                // Group footers here are walked in TableGroups order. Details rows emptied above
                // are not set to null, unlike header and footer sections.
                foreach (var group in item.TableGroups)
                {
                    var subRowIdx = 0;
                    if (group.Footer != null)
                    {
                        foreach (var row in group.Footer.TableRows)
                        {
                            if (relRowIdx == rowIdx)
                            {
                                group.Footer.TableRows.RemoveAt(subRowIdx);
                                if (group.Footer.TableRows.Count == 0)
                                {
                                    group.Footer = null;
                                }
                                rowIdx++;
                                break;
                            }
                            subRowIdx++;
                            rowIdx++;
                        }
                    }
                }
            }

            // Footers
            if (rowIdx <= relRowIdx)
            {
                if (item.TableFooter != null && item.TableFooter.TableRows != null)
                {
                    var footerRowIdx = 0;
                    foreach (var row in item.TableFooter.TableRows)
                    {
                        if (relRowIdx == rowIdx)
                        {
                            item.TableFooter.TableRows.RemoveAt(footerRowIdx);
                            if (item.TableFooter.TableRows.Count == 0)
                            {
                                item.TableFooter = null;
                            }
                            rowIdx++;
                            break;
                        }
                        footerRowIdx++;
                        rowIdx++;
                    }
                }
            }

            // eliminar grupos sin header y footer
            for (int c = this.item.TableGroups.Count - 1; c >= 0; c--)
            {
                // Groups left with neither a header nor a footer are removed. The loop runs
                // backwards so RemoveAt does not shift the groups still to be checked.
                var group = this.item.TableGroups[c];
                if (group.Header == null && group.Footer == null)
                {
                    this.item.TableGroups.RemoveAt(c);
                }
            }

            UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Text boxes and rectangles open their own dialogs here, while an image is edited through
        /// the ImageElement child that shows it. The document is marked changed only when a dialog
        /// returns OK.
        /// </summary>
        private void EditCellProperties(TableCell cell)
        {
            if (cell.ReportItem is Textbox)
            {
                TextboxProperties prop = new TextboxProperties(cell.ReportItem as Textbox, ReportLayout, this.item.DataSetName, this);
                if (prop.ShowDialog()== DialogResult.OK)
                {
                    this.ReportLayout.SetStreamChanged();
                }
            }
            if (cell.ReportItem is CyraVex.Document.Template.RDLReport.Rectangle)
            {
                RectangleProperties prop = new RectangleProperties(cell.ReportItem as CyraVex.Document.Template.RDLReport.Rectangle, ReportLayout, this.DataSetName, this);
                if (prop.ShowDialog() == DialogResult.OK)
                {
                    this.ReportLayout.SetStreamChanged();
                }
            }
            else if (cell.ReportItem is Image)
            {
                // buscar el BaseElement asociado y llamar al Edit de la imagen
                foreach (var ctrl in this.Childs)
                {
                    // The image child is found by comparing report items. If no child shows this
                    // image, nothing is edited.
                    if (ctrl.Item == cell.ReportItem)
                    {
                        if (ctrl is ImageElement)
                        {
                            var imageChild = ctrl as ImageElement;
                            imageChild.EditProperties();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the column dialog and marks the document changed on OK. A null column does
        /// nothing.
        /// </summary>
        private void EditColumnProperties(TableColumn column)
        {
            if (column != null)
            {
                TableColumnProperties prop = new TableColumnProperties(column, DataSetName, this.ReportLayout);
                if (prop.ShowDialog() == DialogResult.OK)
                {
                    this.ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// Edits the grouping of the clicked row. A group header or footer row edits its
        /// TableGroup, and a details row edits the table details. Other rows return without a
        /// dialog.
        /// </summary>
        private void EditGroup(int SelectedRowIdx)
        {
            TableGroup group = null;
            TableDetails details = null;

            // cargar info de las filas y de los grupos
            var rowDescriptions = GetTableRowDescriptions();
            if (SelectedRowIdx < rowDescriptions.Count)
            {
                var rowDesc = rowDescriptions[SelectedRowIdx];
                if (rowDesc.Type == TableRowTypeEnum.GroupHeader || rowDesc.Type == TableRowTypeEnum.GroupFooter)
                {
                    group = item.TableGroups[rowDesc.RowIndex1];
                }
                else if (rowDesc.Type == TableRowTypeEnum.TableDetails)
                {
                    details = item.Details;
                }
            }

            // se necesita una fila de grupo o de detalle seleccionada
            if (group == null && details == null)
            {
                return;
            }
            
            // The dialog gets the table's data set and the visibility toggle items. For a group
            // these are taken relative to the group, and for details with a null group.
            TableGroupingSortingProperties frm = new TableGroupingSortingProperties(this.ReportLayout, item.DataSetName);
            frm.Group = group;
            frm.Details = details;
            frm.Context = this.Context as ReportTemplateElementContext;
            if (group != null)
            {
                frm.VisibilityToggleItems = this.ReportLayout.Document.GetVisibilityToggleItems(group);
            }
            else
            {
                frm.VisibilityToggleItems = this.ReportLayout.Document.GetVisibilityToggleItems(null);
            }
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // si se ha borrado todo el grupo, hay que volver a recalcular
                if (group != null)
                {
                    // A dialog that removed both the header and the footer of a group drops the
                    // whole group. Heights are then recomputed because rows may have gone.
                    if (frm.Group.Header == null && frm.Group.Footer == null)
                    {
                        item.TableGroups.Remove(group);
                    }

                    UpdateTableHeightFromRows();
                }

                this.ReportLayout.SetStreamChanged();
            }
        }

        /// <summary>
        /// Opens the row dialog for the given row and marks the document changed on OK.
        /// </summary>
        private void EditRowProperties(TableRow row)
        {
            if (row != null)
            {
                TableRowProperties prop = new TableRowProperties(row, DataSetName, this.ReportLayout);
                if (prop.ShowDialog() == DialogResult.OK)
                {
                    this.ReportLayout.SetStreamChanged();
                }
            }
        }

        /// <summary>
        /// Returns the index in TableGroups of the group whose header or footer holds the clicked
        /// row, matched by reference, or -1 when the row belongs to no group. SelectedRowIdx must
        /// be a valid row index, because it indexes the row list directly.
        /// </summary>
        private int GetSelectedGroupIdx()
        {
            int selectedGroupIdx = 0;
            TableRow selectedRow = GetTableRows()[this.SelectedRowIdx];
            foreach (var group in item.TableGroups)
            {
                if (group.Header != null && group.Header.TableRows != null)
                {
                    foreach (var row in group.Header.TableRows)
                    {
                        if (selectedRow == row)
                        {
                            return selectedGroupIdx;
                        }
                    }
                }
                if (group.Footer != null && group.Footer.TableRows != null)
                {
                    foreach (var row in group.Footer.TableRows)
                    {
                        if (selectedRow == row)
                        {
                            return selectedGroupIdx;
                        }
                    }
                }
                selectedGroupIdx++;
            }
            return -1;
        }

        /// <summary>
        /// Builds one description per row in the order the rows appear: table header, group headers
        /// in group order, details, group footers in reverse group order, then table footer. For
        /// groups A and B, each with one header and one footer row, the group part is
        /// GroupHeader(0), GroupHeader(1), details, GroupFooter(1), GroupFooter(0). The list is
        /// indexed in parallel with GetTableRows.
        /// </summary>
        private List<TableRowDescription> GetTableRowDescriptions()
        {
            var result = new List<TableRowDescription>();
            if (item.Header != null)
            {
                if (item.Header.TableRows != null)
                {
                    int relRowIdx = 0;
                    foreach (var row in item.Header.TableRows)
                    {
                        result.Add(new TableRowDescription(TableRowTypeEnum.TableHeader, relRowIdx));
                        relRowIdx++;
                    }
                }
            }

            // gruop headers
            int groupIdx = 0;
            foreach (var group in item.TableGroups)
            {
                if (group.Header != null)
                {
                    int groupRelRowIdx = 0;
                    foreach (var row in group.Header.TableRows)
                    {
                        result.Add(new TableRowDescription(TableRowTypeEnum.GroupHeader, groupIdx, groupRelRowIdx));
                        groupRelRowIdx++;
                    }
                }
                groupIdx++;
            }

            // details
            if (item.Details != null && item.Details.TableRows != null)
            {
                int relRowIdx = 0;
                foreach (var row in item.Details.TableRows)
                {
                    result.Add(new TableRowDescription(TableRowTypeEnum.TableDetails, relRowIdx));
                    relRowIdx++;
                }
            }

            // gruop footers
            List<TableGroup> orderedGroups = new List<TableGroup>(item.TableGroups.Count);
            // The reversed copy lists the innermost group's footer first. groupIdx counts down
            // from Count - 1, so each footer description still carries its group's real index in
            // TableGroups.
            foreach (var r in item.TableGroups)
            {
                orderedGroups.Insert(0, r);
            }
            groupIdx = orderedGroups.Count - 1;
            foreach (var group in orderedGroups)
            {
                if (group.Footer != null)
                {
                    var groupRelRowIdx = 0;
                    foreach (var row in group.Footer.TableRows)
                    {
                        result.Add(new TableRowDescription(TableRowTypeEnum.GroupFooter, groupIdx, groupRelRowIdx));
                        groupRelRowIdx++;
                    }
                }
                groupIdx--;
            }

            if (item.TableFooter != null)
            {
                if (item.TableFooter.TableRows != null)
                {
                    int relRowIdx = 0;
                    foreach (var row in item.TableFooter.TableRows)
                    {
                        result.Add(new TableRowDescription(TableRowTypeEnum.TableFooter, relRowIdx));
                        relRowIdx++;
                    }
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Returns the Table's own row list. The rest of this class relies on it having the same
        /// order as GetTableRowDescriptions.
        /// </summary>
        public List<TableRow> GetTableRows()
        {
            return item.GetTableRows();
        }

        /// <summary>
        /// Finds the cell in the clicked row whose last covered column equals
        /// SelectedCellLastColIdx, and returns null when no index is recorded or no cell matches.
        /// </summary>
        private TableCell GetSelectedTableCell()
        {
            if (this.SelectedRowIdx == -1 || this.SelectedCellLastColIdx == -1)
            {
                return null;
            }
            var rows = GetTableRows();
            int rowIdx = 0;
            foreach (var row in rows)
            {
                int colIdx = 0;
                foreach (var cell in row.TableCells)
                {
                    if (this.SelectedRowIdx == rowIdx && this.SelectedCellLastColIdx == (colIdx + cell.ColSpan - 1))
                    {
                        return cell;
                    }
                    colIdx += cell.ColSpan;
                }
                rowIdx++;
            }
            return null;
        }

        /// <summary>
        /// Returns the column at the clicked cell's first column index, so for a merged cell only
        /// its first column's properties are edited.
        /// </summary>
        private TableColumn GetSelectedTableColumn()
        {
            if (this.SelectedCellFirstColIdx == -1)
            {
                return null;
            }
            return this.item.TableColumns[this.SelectedCellFirstColIdx] as TableColumn;
        }

        /// <summary>
        /// Returns the clicked row, or null when no row index is recorded.
        /// </summary>
        private TableRow GetSelectedTableRow()
        {
            if (this.SelectedRowIdx == -1)
            {
                return null;
            }
            return GetTableRows()[this.SelectedRowIdx];
        }

        /// <summary>
        /// Inserts numberOfColumns columns of InsertedColWidth at relColumnIdx, one at a time. Each
        /// pass updates every row: a cell starting at that column gets a new text box inserted
        /// before it, with the existing cell's style. A cell spanning across that column instead
        /// grows its ColSpan by one. Because every insert uses the same index, each new column
        /// lands before the previous ones.
        /// </summary>
        private void InsertColumnToTheLeft(int relColumnIdx, int numberOfColumns)
        {
            var newUnit = TableElement.InsertedColWidth;

            for (int i = 0; i < numberOfColumns; i++)
            {
                // añadir un nuevo elemento en la posición columnIdx
                this.item.TableColumns.Insert(relColumnIdx, new TableColumn(newUnit));

                // añadir un nuevo elemento en la posición columnIdx de las filas
                var tableRows = GetTableRows();
                foreach (var row in tableRows)
                {
                    var colIdx = 0;
                    var cellIdx = 0;
                    foreach (var cell in row.TableCells)
                    {
                        // For cells [A ColSpan 2, B], inserting at column 2 reaches B at colIdx 2
                        // and places the new cell before B. Inserting at column 1 finds A running
                        // on to colIdx 2, past 1, so A grows to ColSpan 3 and that row gets no new
                        // cell.
                        if (colIdx == relColumnIdx)
                        {
                            var imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", cell.ReportItem.Style));
                            row.TableCells.Insert(cellIdx, imageCell);
                            break;
                        }
                        colIdx += cell.ColSpan;
                        if (colIdx > relColumnIdx)
                        {
                            cell.ColSpan++;
                            break;
                        }
                        cellIdx++;
                    }
                }

                // Table width grows by one column width per inserted column. Three inserted
                // columns add three times InsertedColWidth.
                item.Width += newUnit;
            }
        }

        /// <summary>
        /// Inserts numberOfColumns columns directly after relColumnIdx. In each row, the cell that
        /// ends at that column gets a new text box after it with its style. A cell that runs on
        /// past the next boundary grows its ColSpan instead. The index never changes, so each new
        /// column goes straight right of the original, ahead of the ones inserted before it.
        /// </summary>
        private void InsertColumnToTheRight(int relColumnIdx, int numberOfColumns)
        {
            var newUnit = TableElement.InsertedColWidth;

            for (int i = 0; i < numberOfColumns; i++)
            {
                // añadir un nuevo elemento en la posición columnIdx
                this.item.TableColumns.Insert(relColumnIdx + 1, new TableColumn(newUnit));

                // añadir un nuevo elemento en la posición columnIdx de las filas
                var tableRows = GetTableRows();
                foreach (var row in tableRows)
                {
                    var colIdx = 0;
                    var cellIdx = 0;
                    foreach (var cell in row.TableCells)
                    {
                        // For cells [A ColSpan 2, B], inserting right of column 1 finds A ending
                        // there and puts the new cell between A and B. Inserting right of column 0
                        // finds A ending at 1, not 0, and A's end at 2 is past 1, so A grows to
                        // ColSpan 3.
                        if (colIdx + cell.ColSpan - 1 == relColumnIdx)
                        {
                            var newCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", cell.ReportItem.Style));
                            row.TableCells.Insert(cellIdx + 1, newCell);
                            break;
                        }
                        colIdx += cell.ColSpan;
                        if (colIdx > relColumnIdx + 1)
                        {
                            cell.ColSpan++;
                            break;
                        }
                        cellIdx++;
                    }
                }

                item.Width += newUnit;
            }
        }

        /// <summary>
        /// Prepares a new group with a unique grouping name and one empty header row and one empty
        /// footer row, both set to repeat on new pages, then opens the grouping dialog. On OK, each
        /// part the dialog kept is filled with one text box per column and the group is added at
        /// the end of TableGroups. colIdx picks the header cell that receives the first group
        /// expression.
        /// </summary>
        private void InsertGroup(int colIdx)
        {
            Unit rowHeight = TableElement.InsertedRowHeight;

            TableGroupingSortingProperties frm = new TableGroupingSortingProperties(this.ReportLayout, item.DataSetName);

            // The grouping name is built from the table name plus "_Group" and made unique in the
            // document.
            frm.Group = new TableGroup(new Grouping(ReportLayout.Document.CreateUniqueElementName(item.Name + "_Group")));
            frm.Context = this.Context as ReportTemplateElementContext;

            frm.Group.Header = new TableHeader();
            frm.Group.Header.TableRows = new TableRowCollection();
            var headerChildRow = new TableRow(rowHeight);
            frm.Group.Header.TableRows.Add(headerChildRow);
            frm.Group.Header.RepeatOnNewPage = true;

            frm.Group.Footer = new TableFooter();
            frm.Group.Footer.TableRows = new TableRowCollection();
            var footerChildRow = new TableRow(rowHeight);
            frm.Group.Footer.TableRows.Add(footerChildRow);
            frm.Group.Footer.RepeatOnNewPage = true;

            frm.VisibilityToggleItems = this.ReportLayout.Document.GetVisibilityToggleItems(null);

            // The group is added only on OK and only when it still has a header or a footer. The
            // change mark is set on any OK, even when no group was added.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.Group.Header != null || frm.Group.Footer != null)
                {
                    item.TableGroups.Add(frm.Group);

                    if (frm.Group.Footer != null)
                    {
                        TableCell imageCell = null;
                        for (int c = 0; c < item.TableColumns.Count; c++)
                        {
                            imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                            footerChildRow.TableCells.Add(imageCell);
                        }
                    }

                    if (frm.Group.Header != null)
                    {
                        TableCell imageCell = null;
                        for (int c = 0; c < item.TableColumns.Count; c++)
                        {
                            imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                            headerChildRow.TableCells.Add(imageCell);
                            // The header cell in the clicked column shows the first group
                            // expression. It is filled only when the text box is still empty and
                            // the dialog defined at least one expression.
                            if (c == colIdx)
                            {
                                Textbox textBox = imageCell.ReportItem as Textbox;
                                if (frm.Group.Grouping.GroupExpressions.Count > 0 && String.IsNullOrEmpty(textBox.Value))
                                {
                                    textBox.Value = frm.Group.Grouping.GroupExpressions[0];
                                }
                            }
                        }
                    }

                    this.UpdateTableHeightFromRows();
                }

                this.ReportLayout.SetStreamChanged();
            }
        }

        /// <summary>
        /// Inserts a copy of the row at the given combined index directly above it, in the same
        /// section. The copy keeps the row's height and gets one new text box per column the row
        /// covers. The sections are walked in the same order GetTableRowDescriptions uses, and the
        /// table height is recomputed at the end.
        /// </summary>
        private void InsertRowAbove(int relRowIdx)
        {
            // recorrer el índice de referencia para insertar la fila en la tabla hasta q se complete en número de filas
            var rowIdx = 0;

            // Header
            if (item.Header != null && item.Header.TableRows != null)
            {
                var headerRowIdx = 0;
                foreach (var row in item.Header.TableRows)
                {
                    if (relRowIdx == rowIdx)
                    {
                        // The new row is inserted first, so the original row is now at
                        // headerRowIdx + 1. UpdateTableRow then fills the new row with cells that
                        // follow the original's layout.
                        item.Header.TableRows.Insert(headerRowIdx, CreateTableRow(row));
                        UpdateTableRow(row, item.Header.TableRows[headerRowIdx]);
                        rowIdx++;
                        break;
                    }
                    headerRowIdx++;
                    rowIdx++;
                }
            }

            // Groups headers
            if (rowIdx <= relRowIdx)
            {
                foreach (var group in item.TableGroups)
                {
                    var subRowIdx = 0;
                    if (group.Header != null)
                    {
                        foreach (var row in group.Header.TableRows)
                        {
                            if (relRowIdx == rowIdx)
                            {
                                group.Header.TableRows.Insert(subRowIdx, CreateTableRow(row));
                                UpdateTableRow(row, group.Header.TableRows[subRowIdx]);
                                rowIdx++;
                                break;
                            }
                            subRowIdx++;
                            rowIdx++;
                        }
                    }
                }
            }

            // Details
            if (rowIdx <= relRowIdx)
            {
                if (item.Details != null && item.Details.TableRows != null)
                {
                    var detailsRowIdx = 0;
                    foreach (var row in item.Details.TableRows)
                    {
                        if (relRowIdx == rowIdx)
                        {
                            item.Details.TableRows.Insert(detailsRowIdx, CreateTableRow(row));
                            UpdateTableRow(row, item.Details.TableRows[detailsRowIdx]);
                            rowIdx++;
                            break;
                        }
                        detailsRowIdx++;
                        rowIdx++;
                    }
                }
            }

            // Groups footers
            if (rowIdx <= relRowIdx)
            {
                // desde el fondo a la superficie !!!!
                List<TableGroup> finalGroup = new List<TableGroup>(item.TableGroups.Count);
                // Group footers are walked in reverse group order here, so the count matches the
                // footer order used by GetTableRowDescriptions and the rows shown on screen.
                foreach (var r in item.TableGroups)
                {
                    finalGroup.Insert(0, r);
                }
                foreach (var group in finalGroup)
                {
                    var subRowIdx = 0;
                    if (group.Footer != null)
                    {
                        foreach (var row in group.Footer.TableRows)
                        {
                            if (relRowIdx == rowIdx)
                            {
                                group.Footer.TableRows.Insert(subRowIdx, CreateTableRow(row));
                                UpdateTableRow(row, group.Footer.TableRows[subRowIdx]);
                                rowIdx++;
                                break;
                            }
                            subRowIdx++;
                            rowIdx++;
                        }
                    }
                }
            }

            // Footers
            if (rowIdx <= relRowIdx)
            {
                if (item.TableFooter != null && item.TableFooter.TableRows != null)
                {
                    var footerRowIdx = 0;
                    foreach (var row in item.TableFooter.TableRows)
                    {
                        if (relRowIdx == rowIdx)
                        {
                            item.TableFooter.TableRows.Insert(footerRowIdx, CreateTableRow(row));
                            UpdateTableRow(row, item.TableFooter.TableRows[footerRowIdx]);
                            rowIdx++;
                            break;
                        }
                        footerRowIdx++;
                        rowIdx++;
                    }
                }
            }

            this.UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Same walk as InsertRowAbove, but the copy goes at the position after the matched row, so
        /// it lands directly below it in the same section.
        /// </summary>
        private void InsertRowBelow(int relRowIdx)
        {
            // recorrer el índice de referencia para insertar la fila en la tabla hasta q se complete en número de filas
            var rowIdx = 0;

            // Header
            if (item.Header != null && item.Header.TableRows != null)
            {
                var headerRowIdx = 0;
                foreach (var row in item.Header.TableRows)
                {
                    if (relRowIdx == rowIdx)
                    {
                        // Inserting at headerRowIdx + 1 keeps the original at its index, and the
                        // new row is read back from that next slot.
                        item.Header.TableRows.Insert(headerRowIdx + 1, CreateTableRow(row));
                        UpdateTableRow(row, item.Header.TableRows[headerRowIdx + 1]);
                        rowIdx++;
                        break;
                    }
                    headerRowIdx++;
                    rowIdx++;
                }
            }

            // Groups headers
            if (rowIdx <= relRowIdx)
            {
                foreach (var group in item.TableGroups)
                {
                    var subRowIdx = 0;
                    if (group.Header != null)
                    {
                        foreach (var row in group.Header.TableRows)
                        {
                            if (relRowIdx == rowIdx)
                            {
                                group.Header.TableRows.Insert(subRowIdx + 1, CreateTableRow(row));
                                UpdateTableRow(row, group.Header.TableRows[subRowIdx + 1]);
                                rowIdx++;
                                break;
                            }
                            subRowIdx++;
                            rowIdx++;
                        }
                    }
                }
            }

            // Details
            if (rowIdx <= relRowIdx)
            {
                if (item.Details != null && item.Details.TableRows != null)
                {
                    var detailsRowIdx = 0;
                    foreach (var row in item.Details.TableRows)
                    {
                        if (relRowIdx == rowIdx)
                        {
                            item.Details.TableRows.Insert(detailsRowIdx + 1, CreateTableRow(row));
                            UpdateTableRow(row, item.Details.TableRows[detailsRowIdx + 1]);
                            rowIdx++;
                            break;
                        }
                        detailsRowIdx++;
                        rowIdx++;
                    }
                }
            }

            // Groups footers
            if (rowIdx <= relRowIdx)
            {
                // desde el fondo a la superficie !!!!
                List<TableGroup> finalGroup = new List<TableGroup>(this.item.TableGroups.Count);
                foreach (var r in item.TableGroups)
                {
                    finalGroup.Insert(0, r);
                }
                foreach (var group in finalGroup)
                {
                    var subRowIdx = 0;
                    if (group.Footer != null)
                    {
                        foreach (var row in group.Footer.TableRows)
                        {
                            if (relRowIdx == rowIdx)
                            {
                                group.Footer.TableRows.Insert(subRowIdx + 1, CreateTableRow(row));
                                UpdateTableRow(row, group.Footer.TableRows[subRowIdx + 1]);
                                rowIdx++;
                                break;
                            }
                            subRowIdx++;
                            rowIdx++;
                        }
                    }
                }
            }

            // Footers
            if (rowIdx <= relRowIdx)
            {
                if (item.TableFooter != null && item.TableFooter.TableRows != null)
                {
                    var footerRowIdx = 0;
                    foreach (var row in item.TableFooter.TableRows)
                    {
                        if (relRowIdx == rowIdx)
                        {
                            item.TableFooter.TableRows.Insert(footerRowIdx + 1, CreateTableRow(row));
                            UpdateTableRow(row, item.TableFooter.TableRows[footerRowIdx + 1]);
                            rowIdx++;
                            break;
                        }
                        footerRowIdx++;
                        rowIdx++;
                    }
                }
            }

            this.UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Merges the selected cells of one row into the first selected cell. That cell's ColSpan
        /// becomes the number of columns covered, and the other selected cells are removed from the
        /// row. A selection spread over several rows returns before anything changes. The Merge
        /// menu item is enabled only when CanMergeSelectedCells accepted the selection.
        /// </summary>
        private void MergeSelectedCells()
        {
            var items = this.GetSelectedItems();
            if (items.Count < 2)
            {
                return;
            }

            var colIdx = -1;
            var rowNum = 0;
            TableRow selectedRow = null;
            TableCell selectedCell = null;

            var pos1 = -1;
            var pos2 = -1;
            var colIdxArray = new List<int>();
            foreach (var row in this.GetTableRows())
            {
                var cellIdx = 0;
                foreach (var cell in row.TableCells)
                {
                    // colIdx here holds the row number of the first selected cell, and a selected
                    // cell in another row aborts. cellIdx advances only across selected cells, so
                    // pos1 is 0 for the first selected cell and that cell becomes selectedCell.
                    if (items.Contains(cell.ReportItem))
                    {
                        selectedRow = row;
                        if (colIdx == -1)
                        {
                            colIdx = rowNum;
                        }
                        if (colIdx != rowNum)
                        {
                            return;
                        }
                        for (int i = cellIdx; i < cellIdx + cell.ColSpan; i++)
                        {
                            colIdxArray.Add(i);
                            pos1 = (pos1 == -1 || i < pos1) ? i : pos1;
                            pos2 = (pos2 == -1 || i > pos2) ? i : pos2;
                            if (i == pos1)
                            {
                                selectedCell = cell;
                            }
                        }
                        cellIdx += cell.ColSpan;
                    }
                }
            }
            if (pos1 != pos2 && (pos1 + colIdxArray.Count - 1) == pos2)
            {
                // Two selected neighbours, a plain cell and one with ColSpan 2, give positions 0
                // to 2, so the kept cell gets ColSpan 3 and the other is removed from the row.
                selectedCell.ColSpan = pos2 - pos1 + 1;
                // Each other selected item is removed by looking up its cell in the selected row.
                // The inner break leaves the foreach as soon as the row has changed.
                foreach (var item in items)
                {
                    if (item != selectedCell.ReportItem)
                    {
                        foreach (var cell in selectedRow.TableCells)
                        {
                            if (cell.ReportItem == item)
                            {
                                selectedRow.TableCells.Remove(cell);
                                break;
                            }
                        }
                    }
                }
            }
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Swaps a column with its left neighbour. In each row the cell that starts at relColumnIdx
        /// moves one place earlier in TableCells. Column 0, and tables with fewer than two columns,
        /// are left alone. Rows where a merged cell spans across that column have no cell starting
        /// there and stay unchanged.
        /// </summary>
        private void MoveColumnToTheLeft(int relColumnIdx)
        {
            if (this.item.TableColumns.Count < 2 || relColumnIdx < 1)
            {
                return;
            }

            TableColumn column = this.item.TableColumns[relColumnIdx];
            // mueve el elemento
            this.item.TableColumns.RemoveAt(relColumnIdx);
            this.item.TableColumns.Insert(relColumnIdx - 1, column);

            // mueve el elemento en la posición columnIdx de las filas
            var tableRows = GetTableRows();
            foreach (var row in tableRows)
            {
                var colIdx = 0;
                for (int c = 0; c < row.TableCells.Count; c++)
                {
                    var cell = row.TableCells[c];
                    // Because relColumnIdx is at least 1, a cell starting there cannot be the
                    // first cell of its row, so c - 1 is never negative.
                    if (relColumnIdx == colIdx)
                    {
                        row.TableCells.Remove(cell);
                        row.TableCells.Insert(c - 1, cell);
                        break;
                    }
                    colIdx += cell.ColSpan;
                }
            }
        }

        /// <summary>
        /// Swaps a column with its right neighbour. In each row the cell that ends at relColumnIdx
        /// moves one place later in TableCells. The last column, and any negative index, are left
        /// alone.
        /// </summary>
        private void MoveColumnToTheRight(int relColumnIdx)
        {
            if (relColumnIdx < 0 || relColumnIdx >= this.item.TableColumns.Count - 1)
            {
                return;
            }

            TableColumn column = this.item.TableColumns[relColumnIdx];
            // mueve el elemento
            this.item.TableColumns.RemoveAt(relColumnIdx);
            this.item.TableColumns.Insert(relColumnIdx + 1, column);

            // mueve el elemento en la posición columnIdx de las filas
            var tableRows = GetTableRows();
            foreach (var row in tableRows)
            {
                var colIdx = 0;
                for (int c = 0; c < row.TableCells.Count; c++)
                {
                    var cell = row.TableCells[c];
                    // The cell is matched by its last covered column, which matches
                    // mi_MoveColumnToTheRigth passing SelectedCellLastColIdx.
                    if (relColumnIdx == colIdx + cell.ColSpan - 1)
                    {
                        row.TableCells.Remove(cell);
                        row.TableCells.Insert(c + 1, cell);
                        break;
                    }
                    colIdx += cell.ColSpan;
                }
            }
        }

        /// <summary>
        /// Draws a small icon for a row's type inside its header box. Drawing is clipped to that
        /// box, and the earlier clip is restored at the end so the rest of OnPaint is not affected.
        /// </summary>
        private void PaintRowType(Graphics g, Rectangle rec, TableRowDescription rowDesc)
        {
            // clipping del área del dibujo, guardando lo que estaba antes para restaurarlo al final
            RectangleF clip = g.ClipBounds;
            // Icons are drawn at fixed offsets. Clipping keeps them inside short rows instead of
            // letting them spill into the next header box.
            g.SetClip(rec);

            // pintar el cuadrado con el tipo de fila de la tabla en el RowHeader
            if (rowDesc.Type == TableRowTypeEnum.TableHeader)
            {
                g.FillRectangle(Brushes.Navy, rec.X + 3, rec.Y + 3, 12, 2);
                g.FillRectangle(Brushes.White, rec.X + 3, rec.Y + 5, 12, 5);
                g.DrawLine(Pens.LightGray, rec.X + 3, rec.Y + 5, rec.X + 3, rec.Y + 10);
                g.DrawLine(Pens.LightGray, rec.X + 6, rec.Y + 5, rec.X + 6, rec.Y + 10);
                g.DrawLine(Pens.LightGray, rec.X + 10, rec.Y + 5, rec.X + 10, rec.Y + 10);
                g.DrawLine(Pens.LightGray, rec.X + 14, rec.Y + 5, rec.X + 14, rec.Y + 10);
            }
            else if (rowDesc.Type == TableRowTypeEnum.TableDetails)
            {
                g.FillRectangle(Brushes.Black, rec.X + 4, rec.Y + 3, 10, 2);
                g.FillRectangle(Brushes.Black, rec.X + 4, rec.Y + 6, 10, 2);
                g.FillRectangle(Brushes.Black, rec.X + 4, rec.Y + 9, 10, 2);
            }
            else if (rowDesc.Type == TableRowTypeEnum.TableFooter)
            {
                g.FillRectangle(Brushes.White, rec.X + 3, rec.Y + 3, 12, 5);
                g.DrawLine(Pens.LightGray, rec.X + 3, rec.Y + 3, rec.X + 3, rec.Y + 8);
                g.DrawLine(Pens.LightGray, rec.X + 6, rec.Y + 3, rec.X + 6, rec.Y + 8);
                g.DrawLine(Pens.LightGray, rec.X + 10, rec.Y + 3, rec.X + 10, rec.Y + 8);
                g.DrawLine(Pens.LightGray, rec.X + 14, rec.Y + 3, rec.X + 14, rec.Y + 8);
                g.FillRectangle(Brushes.Navy, rec.X + 3, rec.Y + 9, 12, 2);
            }
            else if (rowDesc.Type == TableRowTypeEnum.GroupHeader)
            {
                g.FillRectangle(Brushes.Black, rec.X + 7, rec.Y + 3, 6, 2);
                g.DrawLine(Pens.Navy, rec.X + 4, rec.Y + 3, rec.X + 5, rec.Y + 3);
                g.DrawLine(Pens.Navy, rec.X + 3, rec.Y + 4, rec.X + 3, rec.Y + 10);
                g.DrawLine(Pens.Navy, rec.X + 4, rec.Y + 11, rec.X + 5, rec.Y + 11);
                // Group header and footer icons show the group number, counted from 1. It is drawn
                // only for the first nine groups (RowIndex1 0 to 8), so it stays a single digit.
                if (rowDesc.RowIndex1 < 9)
                {
                    Font font = new Font("Fixedys", 6.0F);
                    String headerNumber = (rowDesc.RowIndex1 + 1).ToString();
                    g.DrawString(headerNumber, font, Brushes.Black, new PointF(rec.X + 8, rec.Y + 5));
                }
            }
            else if (rowDesc.Type == TableRowTypeEnum.GroupFooter)
            {
                g.DrawLine(Pens.Navy, rec.X + 4, rec.Y + 3, rec.X + 5, rec.Y + 3);
                g.DrawLine(Pens.Navy, rec.X + 3, rec.Y + 4, rec.X + 3, rec.Y + 10);
                g.DrawLine(Pens.Navy, rec.X + 4, rec.Y + 11, rec.X + 5, rec.Y + 11);
                g.FillRectangle(Brushes.Black, rec.X + 7, rec.Y + 10, 6, 2);
                if (rowDesc.RowIndex1 < 9)
                {
                    Font font = new Font("Fixedys", 6.0F);
                    String footerNumber = (rowDesc.RowIndex1 + 1).ToString();
                    g.DrawString(footerNumber, font, Brushes.Black, new PointF(rec.X + 8, rec.Y + 2));
                }
            }

            // se restablece lo que tenía el global antes de entrar en el método
            g.SetClip(clip);
        }

        /// <summary>
        /// Splits every selected merged cell back into single columns. The cell keeps its first
        /// column, and a new text box with its style is inserted for each other column it covered.
        /// Then the children are rebuilt and the document is marked changed.
        /// </summary>
        private void SplitSelectedCells()
        {
            var items = this.GetSelectedItems();
            if (items.Count == 0)
            {
                return;
            }

            var rows = this.GetTableRows();
            foreach (var row in rows)
            {
                for (int c = 0; c < row.TableCells.Count; c++)
                {
                    var cell = row.TableCells[c];
                    if (items.Contains(cell.ReportItem) && cell.ColSpan > 1)
                    {
                        for (int i = 1; i < cell.ColSpan; i++)
                        {
                            // c moves forward with each insert, so the outer loop resumes after
                            // the new cells and does not look at them again. A cell with ColSpan 3
                            // adds two cells right after itself.
                            c++;
                            row.TableCells.Insert(c, new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", cell.ReportItem.Style)));
                        }
                        cell.ColSpan = 1;
                    }
                }
            }
            CreateChildrens();
            UpdatePropertyGrid();
            this.ReportLayout.SetStreamChanged();
        }

        /// <summary>
        /// Adds the clicked group's footer when it is absent or empty, or removes it when it has
        /// rows. A new footer gets one row with a text box per column and is set to repeat on new
        /// pages. Nothing happens when the clicked row is not in a group.
        /// </summary>
        private void ToggleGroupFooter()
        {
            int selectedGroupIdx = GetSelectedGroupIdx();
            if (selectedGroupIdx < 0)
            {
                // no se ha seleccionado una fila de grupo
                return;
            }

            // A missing footer is first created with an empty row list. The count check below then
            // sees zero rows and takes the add branch.
            if (item.TableGroups[selectedGroupIdx].Footer == null)
            {
                item.TableGroups[selectedGroupIdx].Footer = new TableFooter();
                item.TableGroups[selectedGroupIdx].Footer.TableRows = new TableRowCollection();
            }

            // Removal clears the rows and sets the footer to null. The menu enables this only
            // while the group also has a header, so a group is not left with neither.
            if (item.TableGroups[selectedGroupIdx].Footer.TableRows.Count > 0)
            {
                // ya hay fila ==> se quiere eliminar
                item.TableGroups[selectedGroupIdx].Footer.TableRows.Clear();
                item.TableGroups[selectedGroupIdx].Footer = null;
            }
            else
            {
                // no hay ninguna fila ==> se quiere añadir
                TableRow row = new TableRow(TableElement.InsertedRowHeight);
                item.TableGroups[selectedGroupIdx].Footer.TableRows.Add(row);
                item.TableGroups[selectedGroupIdx].Footer.RepeatOnNewPage = true;
                TableCell imageCell = null;
                for (int c = 0; c < item.TableColumns.Count; c++)
                {
                    imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                    row.TableCells.Add(imageCell);
                }
            }

            UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Header counterpart of ToggleGroupFooter: it creates and fills a one-row header, or
        /// removes it. The table height is then recomputed.
        /// </summary>
        private void ToggleGroupHeader()
        {
            int selectedGroupIdx = GetSelectedGroupIdx();
            if (selectedGroupIdx < 0)
            {
                // no se ha seleccionado una fila de grupo
                return;
            }

            if (item.TableGroups[selectedGroupIdx].Header == null)
            {
                item.TableGroups[selectedGroupIdx].Header = new TableHeader();
                item.TableGroups[selectedGroupIdx].Header.TableRows = new TableRowCollection();
            }

            if (item.TableGroups[selectedGroupIdx].Header.TableRows.Count > 0)
            {
                // ya hay fila ==> se quiere eliminar
                item.TableGroups[selectedGroupIdx].Header.TableRows.Clear();
                item.TableGroups[selectedGroupIdx].Header = null;
            }
            else
            {
                // no hay ninguna fila ==> se quiere añadir 
                TableRow row = new TableRow(TableElement.InsertedRowHeight);
                item.TableGroups[selectedGroupIdx].Header.TableRows.Add(row);
                item.TableGroups[selectedGroupIdx].Header.RepeatOnNewPage = true;
                TableCell imageCell = null;
                for (int c = 0; c < item.TableColumns.Count; c++)
                {
                    imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                    row.TableCells.Add(imageCell);
                }
            }
            
            UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Adds a details row of text boxes when details are empty, or clears the details rows when
        /// they exist. The details object itself stays in place after clearing.
        /// </summary>
        private void ToggleTableDetails()
        {
            if (item.Details == null)
            {
                item.Details = new TableDetails();
            }
            if (item.Details.TableRows == null)
            {
                item.Details.TableRows = new TableRowCollection();
            }
            // Details cannot be removed when they are the only rows in the table. If every row is
            // a details row, the call returns without changing anything.
            if (item.Details.TableRows.Count > 0)
            {
                // sólo se puede eliminar el Details si quedan otras filas en la tabla
                if (GetTableRows().Count == item.Details.TableRows.Count)
                {
                    return;
                }
                // ya hay fila ==> se quiere eliminar
                item.Details.TableRows.Clear();
            }
            else
            {
                // no hay ninguna fila ==> se quiere añadir
                TableRow row = new TableRow(TableElement.InsertedRowHeight);
                item.Details.TableRows.Add(row);
                TableCell imageCell = null;
                for (int c = 0; c < item.TableColumns.Count; c++)
                {
                    imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                    row.TableCells.Add(imageCell);
                }
            }

            UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Adds or removes the table footer, refusing removal when the footer holds every row of
        /// the table. A removed footer is set to null, and a new one gets one row of text boxes
        /// that repeats on new pages.
        /// </summary>
        private void ToggleTableFooter()
        {
            if (item.TableFooter == null)
            {
                item.TableFooter = new TableFooter();
            }
            if (item.TableFooter.TableRows == null)
            {
                item.TableFooter.TableRows = new TableRowCollection();
            }
            if (item.TableFooter.TableRows.Count > 0)
            {
                // sólo se puede eliminar el footer si quedan otras filas en la tabla
                if (GetTableRows().Count == item.TableFooter.TableRows.Count)
                {
                    return;
                }

                // ya hay fila ==> se quiere eliminar
                item.TableFooter.TableRows.Clear();
                item.TableFooter = null;
            }
            else
            {
                // no hay ninguna fila ==> se quiere añadir
                TableRow row = new TableRow(TableElement.InsertedRowHeight);
                item.TableFooter.TableRows.Add(row);
                item.TableFooter.RepeatOnNewPage = true;
                TableCell imageCell = null;
                for (int c = 0; c < item.TableColumns.Count; c++)
                {
                    imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                    row.TableCells.Add(imageCell);
                }
            }

            UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Adds or removes the table header in the same way as ToggleTableFooter, including the
        /// guard that keeps the table from losing its only rows.
        /// </summary>
        private void ToggleTableHeader()
        {
            if (item.Header == null)
            {
                item.Header = new TableHeader();
            }
            if (item.Header.TableRows == null)
            {
                item.Header.TableRows = new TableRowCollection();
            }
            if (item.Header.TableRows.Count > 0)
            {
                // sólo se puede eliminar el header si quedan otras filas en la tabla
                if (GetTableRows().Count == item.Header.TableRows.Count)
                {
                    return;
                }

                // ya hay fila ==> se quiere eliminar
                item.Header.TableRows.Clear();
                item.Header = null;
            }
            else
            {
                // no hay ninguna fila ==> se quiere añadir
                TableRow row = new TableRow(TableElement.InsertedRowHeight);
                item.Header.TableRows.Add(row);
                item.Header.RepeatOnNewPage = true;
                TableCell imageCell = null;
                for (int c = 0; c < item.TableColumns.Count; c++)
                {
                    imageCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                    row.TableCells.Add(imageCell);
                }
            }

            UpdateTableHeightFromRows();
        }

        /// <summary>
        /// Records the clicked cell's row and column range, or sets all three indexes to -1 when
        /// nothing was clicked. When the element is not the item of any cell, as with a click on
        /// the table itself, the indexes keep their earlier values.
        /// </summary>
        private void UpdateSelectedIndexes(BaseElement clickedElement)
        {
            // guardar la fila y columna del click o en su defecto ningún indice 
            if (clickedElement == null)
            {
                this.SelectedRowIdx = -1;
                this.SelectedCellFirstColIdx = -1;
                this.SelectedCellLastColIdx = -1;
            }
            else
            {
                // buscar el cell que pertenece al ReportElement y guardar sus idx's
                var rows = GetTableRows();
                int rowIdx = 0;
                foreach (var row in rows)
                {
                    var colIdx = 0;
                    foreach (var cell in row.TableCells)
                    {
                        // A cell starting at column 3 with ColSpan 2 stores first column 3 and
                        // last column 4, and the loop stops at the first match.
                        if (clickedElement.Item == cell.ReportItem)
                        {
                            SelectedRowIdx = rowIdx;
                            SelectedCellFirstColIdx = colIdx;
                            SelectedCellLastColIdx = colIdx + cell.ColSpan - 1;
                            return;
                        }
                        colIdx += cell.ColSpan;
                    }
                    rowIdx++;
                }
            }
        }

        /// <summary>
        /// Fills a new row with one text box per column of baseRow. Merged cells are not copied as
        /// merged: a ColSpan 2 cell gives two single cells, both with that cell's style. The new
        /// row therefore always has one cell per column the base row covers.
        /// </summary>
        private void UpdateTableRow(TableRow baseRow, TableRow updatedRow)
        {
            foreach (var cell in baseRow.TableCells)
            {
                for (int c = 0; c < cell.ColSpan; c++)
                {
                    var newCell = new TableCell(CreateTextBox(this.ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", cell.ReportItem.Style));
                    updatedRow.TableCells.Add(newCell);
                }
            }
        }
    }
}

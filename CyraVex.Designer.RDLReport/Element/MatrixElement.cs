/*
 * Hosts a report matrix in the designer. It wraps a Matrix model and shows the corner, the
 * column-grouping headers, the row-grouping headers and the detail cells as child elements,
 * keeping model sizes and child bounds in step when the user resizes either. CreateChildrens
 * builds the children in a fixed order, and UpdateChildrenSizes later walks the model in that same
 * order to reposition them by index, so the two must always change together. A right-click or
 * arrow key first classifies the clicked child through UpdateSelectedIndexes into SelectedCellType
 * and two indexes. The context-menu handlers then edit the model at those indexes, rebuild the
 * children and flag the document as changed. Resizing goes through SetSize for the whole matrix
 * and UpdateParentSizeFromChild for one part; both spread pixel differences with UpdateGroupSize
 * and convert the results back to each size's own unit type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.Editors;
using CyraVex.Designer.RDLReport.Wizard;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using DataSet = CyraVex.Document.Template.RDLReport.DataSet;
using Font = System.Drawing.Font;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Types.Attribute;
using Rectangle = System.Drawing.Rectangle;
using Image = CyraVex.Document.Template.RDLReport.Image;
using RdlRectangle = CyraVex.Document.Template.RDLReport.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
    /// <summary>
    /// Designer element for one Matrix data region. Part selection, menu building, keyboard
    /// navigation, layout of the parts and resize handling all share the Selected* fields and the
    /// item model declared below.
    /// </summary>
    public class MatrixElement : StyleElement, IEditProperties
    {
        #region Variables ...
        /// <summary>
        /// Padding that CreateTextBoxStyleNormal applies to all four sides of every new textbox
        /// style, written out as the string "2pt".
        /// </summary>
        private const int DefaultPadding = 2; // 2pt
        /// <summary>
        /// Shared and writable, not constant. ToString returns it and ToComboString puts it in
        /// front of the name, so changing it affects every matrix element at once.
        /// </summary>
        public static String TypeName = "Matrix";
        /// <summary>
        /// Pixel margin used on every side by the four GetMargin overrides. OnPaint insets the
        /// style area by it, and SetSize subtracts it twice per axis from the requested size.
        /// Example: a 200-pixel request leaves 200 - 6 - 6 = 188 pixels for the model.
        /// </summary>
        public static int SelectionBorderPixels = 6;

        /// <summary>
        /// item = DataRegion! Two functions (e.g. Height/Width) same in DataRegion and Reportitem. Casting sometimes necessary!
        /// </summary>
        private readonly Matrix item;

        /// <summary>
        /// Kind of matrix part last recorded by UpdateSelectedIndexes through SelectCell, or None
        /// when no element was given. Menu enabling and every handler that edits the model branch
        /// on it, so it must be refreshed before any of them runs.
        /// </summary>
        private MatrixCellTypeEnum SelectedCellType;
        /// <summary>
        /// First index of the recorded part. It is the grouping index for grouping, total and
        /// header parts, the row index for detail cells, and -1 for the corner or an empty
        /// selection.
        /// </summary>
        private int SelectedCellIdx1;
        /// <summary>
        /// Second index of the recorded part. It is the column index for a column header or detail
        /// cell and the row index for a row header. It is -1 for groupings, totals, the corner and
        /// an empty selection.
        /// </summary>
        private int SelectedCellIdx2;
        /// <summary>
        /// Report item of the recorded part. OnKeyUp looks it up among Childs to move the
        /// selection, and mi_CellProperties opens its editor.
        /// </summary>
        private ReportItem SelectedCell;
        #endregion

        #region Constructor ...
        /// <summary>
        /// Default height for new matrix rows, new column groupings and every textbox created here,
        /// built from the number 20 alone.
        /// </summary>
        private readonly Unit InsertedRowHeight = new Unit(20);
        /// <summary>
        /// Default width for new matrix columns, new row groupings and every textbox created here,
        /// built from the number 80 alone.
        /// </summary>
        private readonly Unit InsertedColWidth = new Unit(80);

        /// <summary>
        /// Returns a fresh Matrix that is sure to have a Corner. CreateChildrens,
        /// UpdateChildrenSizes and UpdateParentSizeFromChild read Corner.ReportItem without
        /// checking Corner itself for null.
        /// </summary>
        public static Matrix CreateEmptyMatrix()
        {
            var matrix = new Matrix();

            if (matrix.Corner == null)
            {
                matrix.Corner = new Corner();
            }
            return matrix;
        }
        /// <summary>
        /// Chains to the model constructor first, then sizes the new matrix as two inserted columns
        /// wide and two inserted rows high: 80 + 80 by 20 + 20 units. DefaultSize is that size
        /// converted to pixels.
        /// </summary>
        public MatrixElement()
            : this(CreateEmptyMatrix())
        {

            item.Width = InsertedColWidth + InsertedColWidth;
            item.Height = InsertedRowHeight + InsertedRowHeight;
            DefaultSize = new Size(ReportLayout.UnitToPixel(item.Width), ReportLayout.UnitToPixel(item.Height));
            // Lets the user shrink the element down to 4 by 4 pixels.
            MinimumSize = new Size(4, 4);
        }

        /// <summary>
        /// Wraps an existing matrix. The same object goes to the base and into item, so edits made
        /// through either one reach the same model.
        /// </summary>
        public MatrixElement(Matrix item)
            : base(item, null)
        {
            this.item = item;
            // Both base flags are switched off for every matrix element, including those made by
            // the parameterless constructor, because that constructor runs this one before its own
            // body.
            Clipped = false;
            ParentDataSet = false;
        }
        #endregion

        #region Properties ...
        /// <summary>
        /// Holder shown in the property grid under the localized matrix caption.
        /// MergableProperty(false) keeps it out of the grid when several objects are selected at
        /// once.
        /// </summary>
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Common.Properties", "CyraVex.Designer.RDLReport.MatrixProperties.MatrixProperties", "CyraVex.Designer.RDLReport.Common.Properties")]
        [System.ComponentModel.MergableProperty(false)]
        public PropertiesElement DesignProperties { get; set; }

        /// <summary>
        /// The getter reads only the model. The setter writes the model first and then the base, so
        /// both end up holding the same name. It is hidden from the grid, but it still offers the
        /// dataset names through its converter.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(BaseElementDataSetNamesValuesConverter))]
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.DataSetName", "CyraVex.Designer.RDLReport.Property.Data.DataSetName.Description", "Property.Category.Data")]
        [System.ComponentModel.Browsable(false)]
        public override string DataSetName
        {
            get { return item.DataSetName; }
            set
            {
                item.DataSetName = value;

                base.DataSetName = value;
            }
        }
        /// <summary>
        /// This property and the Browsable(false) ones after it pass straight through to the model.
        /// A setter therefore replaces the matrix's own collection or value with the reference
        /// given, and no check is made here.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string CellDataElementName { get => item.CellDataElementName; set => item.CellDataElementName = value; }
        [System.ComponentModel.Browsable(false)]
        public ColumnGroupingCollection ColumnGroupings { get => item.ColumnGroupings; set => item.ColumnGroupings = value; }
        [System.ComponentModel.Browsable(false)]
        public Corner Corner { get => item.Corner; set => item.Corner = value; }
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.GroupsBeforeRowHeaders", "CyraVex.Designer.RDLReport.Property.Display.GroupsBeforeRowHeaders.Description", "Property.Category.Display")]
        [System.ComponentModel.Browsable(false)]
        public int GroupsBeforeRowHeaders { get => item.GroupsBeforeRowHeaders; set => item.GroupsBeforeRowHeaders = value; }
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.KeepTogether", "CyraVex.Designer.RDLReport.Property.Layout.KeepTogether.Description", "Property.Category.Layout")]
        [System.ComponentModel.Browsable(false)]
        public bool KeepTogether { get => item.KeepTogether; set => item.KeepTogether = value; }
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.LayoutDirection", "CyraVex.Designer.RDLReport.Property.Display.LayoutDirection.Description", "Property.Category.Display")]
        [System.ComponentModel.Browsable(false)]
        public TextDirectionEnum LayoutDirection { get => item.LayoutDirection; set => item.LayoutDirection = value; }
        [System.ComponentModel.Browsable(false)]
        public MatrixColumnCollection MatrixColumns { get => item.MatrixColumns; set => item.MatrixColumns = value; }
        [System.ComponentModel.Browsable(false)]
        public MatrixRowCollection MatrixRows { get => item.MatrixRows; set => item.MatrixRows = value; }
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Data.NoRows", "CyraVex.Designer.RDLReport.Property.Data.NoRows.Description", "Property.Category.Data")]
        [System.ComponentModel.Browsable(false)]
        public string NoRows { get => item.NoRows; set => item.NoRows = value; }
        /// <summary>
        /// Writes are clamped to the range 1 to 7: 0 is stored as 1, 9 as 7 and 4 stays 4. Reads
        /// return whatever the style holds.
        /// </summary>
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.International.NumeralVariant", "CyraVex.Designer.RDLReport.Property.International.NumeralVariant.Description", "Property.Category.International")]
        [System.ComponentModel.Browsable(false)]
        public int NumeralVariant
        {
            get { return item.Style.NumeralVariant; }
            set
            {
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
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtEnd.Description", "Property.Category.Layout")]
        [System.ComponentModel.Browsable(false)]
        public bool PageBreakAtEnd { get => item.PageBreakAtEnd; set => item.PageBreakAtEnd = value; }
        [SimpleLocalize("CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart", "CyraVex.Designer.RDLReport.Property.Layout.PageBreakAtStart.Description", "Property.Category.Layout")]
        [System.ComponentModel.Browsable(false)]
        public bool PageBreakAtStart { get => item.PageBreakAtStart; set => item.PageBreakAtStart = value; }
        [System.ComponentModel.Browsable(false)]
        public RowGroupingCollection RowGroupings { get => item.RowGroupings; set => item.RowGroupings = value; }
        #endregion

        #region Methods ...
        /// <summary>
        /// Rebuilds every child element from the model in a fixed order: the corner; then, for each
        /// column grouping, its dynamic header, its subtotal and its static headers; then the same
        /// for each row grouping; then the detail cells row by row. Pixel bounds come from summing
        /// column widths and row heights. UpdateChildrenSizes depends on exactly this order.
        /// </summary>
        public void CreateChildrens()
        {
            // Existing children are discarded, and any selection on them goes with them. Handlers
            // that want a part selected after a rebuild reselect it, as the cell-insert handlers
            // do with SelectReportItem.
            Childs.Clear();

            BaseElement element;
            int cornerWidth = 0;
            int rowGroupHeaderWidth = 0;
            Rectangle bounds;

            // Corner is read without a null check. CreateEmptyMatrix guarantees a Corner for
            // matrices made by the parameterless constructor.
            var corner = Corner.ReportItem;
            // Only when the corner has a report item are cornerWidth and rowGroupHeaderWidth
            // filled. cornerWidth gets the summed column-grouping heights and is the top offset of
            // everything below the column headers; rowGroupHeaderWidth gets the summed
            // row-grouping widths. Without a corner item both stay 0, and headers and cells start
            // at the matrix origin. Example: two 20-pixel column groupings give cornerWidth 40.
            if (corner != null)
            {
                foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
                {
                    cornerWidth += ReportLayout.UnitToPixel(columnGrouping.Height);
                }
                foreach (RowGrouping rowGrouping in item.RowGroupings)
                {
                    rowGroupHeaderWidth += ReportLayout.UnitToPixel(rowGrouping.Width);
                }
                element = CreateElementFromReportItem(corner);
                if (element != null)

                {
                    bounds = new Rectangle(0, 0, rowGroupHeaderWidth, cornerWidth);
                    element.Bounds = bounds;
                    // The corner paints first. Column and row parts get order * 100 plus 1 for the
                    // dynamic header, 2 for the subtotal and 3 upward for static headers, and
                    // detail cells get 10000 upward.
                    element.PaintOrder = 0;
                    AddChild(element);
                }
            }
            // Total pixel width of all matrix columns. A dynamic column header spans it, and its
            // subtotal sits immediately to the right with the same width. Example: columns of 80
            // and 60 pixels give a 140-pixel header at rowGroupHeaderWidth and a 140-pixel
            // subtotal 140 pixels further right.
            int matrixColumnsCompleteWidth = 0;
            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
            {
                matrixColumnsCompleteWidth += ReportLayout.UnitToPixel(matrixColumn.Width);
            }

            // Now the ColumnGroups part
            int width;
            int left = rowGroupHeaderWidth;
            int top = 0;
            int height = 0;

            int order = 0;
            // Column groupings stack downward. top grows by each grouping's height, and order
            // numbers the groupings for PaintOrder.
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                height = ReportLayout.UnitToPixel(columnGrouping.Height);
                if (columnGrouping.DynamicColumns != null)
                {
                    element = CreateElementFromReportItem(columnGrouping.DynamicColumns.ReportItem);
                    if (element != null)
                    {
                        bounds = new Rectangle(left, top, matrixColumnsCompleteWidth, height);
                        element.Bounds = bounds;
                        element.PaintOrder = order * 100 + 1;
                        AddChild(element);
                    }
                    if (columnGrouping.DynamicColumns.Subtotal != null)
                    {
                        element = CreateElementFromReportItem(columnGrouping.DynamicColumns.Subtotal.TextBox);
                        if (element != null)
                        {
                            bounds = new Rectangle(left + matrixColumnsCompleteWidth, top, matrixColumnsCompleteWidth, height);
                            element.Bounds = bounds;
                            element.PaintOrder = order * 100 + 2;
                            AddChild(element);
                        }
                    }
                }
                // Static column headers restart at the left edge next to the row headers and take
                // each matrix column's own width by position, so StaticColumns may have no more
                // entries than MatrixColumns. matrixColumnsCompleteWidth is overwritten here with
                // the current column's width and keeps the last one after the loop.
                if (columnGrouping.StaticColumns != null)
                {
                    left = rowGroupHeaderWidth;
                    int index = 0;
                    foreach (StaticColumn column in columnGrouping.StaticColumns)
                    {
                        matrixColumnsCompleteWidth = ReportLayout.UnitToPixel(item.MatrixColumns[index].Width);
                        index++;
                        element = CreateElementFromReportItem(column.ReportItem);
                        if (element != null)
                        {
                            bounds = new Rectangle(left, top, matrixColumnsCompleteWidth, height);
                            element.Bounds = bounds;
                            // index has already been incremented, so the static headers of a
                            // grouping get order * 100 + 3, + 4 and so on, after its dynamic
                            // header and subtotal.
                            element.PaintOrder = order * 100 + 2 + index;
                            AddChild(element);
                        }
                        left += matrixColumnsCompleteWidth;
                    }
                }
                top += height;
                order++;
            }

            // Now the RowGroups part
            height = 0;
            // height becomes the total pixel height of all matrix rows. A dynamic row header spans
            // it, and its subtotal is drawn directly below with the same height.
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                height += ReportLayout.UnitToPixel(matrixRow.Height);
            }
            left = 0;
            // Row headers start below the column headers at cornerWidth and move right by each row
            // grouping's width, mirroring the column part.
            top = cornerWidth;
            order = 0;
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {

                width = ReportLayout.UnitToPixel(rowGrouping.Width);
                if (rowGrouping.DynamicRows != null)
                {
                    element = CreateElementFromReportItem(rowGrouping.DynamicRows.ReportItem);
                    if (element != null)
                    {
                        bounds = new Rectangle(left, top, width, height);
                        element.Bounds = bounds;
                        element.PaintOrder = order * 100 + 1;
                        AddChild(element);
                    }
                    if (rowGrouping.DynamicRows.Subtotal != null)
                    {
                        element = CreateElementFromReportItem(rowGrouping.DynamicRows.Subtotal.TextBox);
                        if (element != null)
                        {
                            bounds = new Rectangle(left, top + height, width, height);
                            element.Bounds = bounds;
                            element.PaintOrder = order * 100 + 2;
                            AddChild(element);
                        }
                    }
                }
                if (rowGrouping.StaticRows != null)
                {
                    // Static row headers restart at cornerWidth and take each matrix row's height
                    // by position. height keeps the last row's value after the loop.
                    top = cornerWidth;
                    int index = 0;
                    foreach (StaticRow row in rowGrouping.StaticRows)
                    {
                        height = ReportLayout.UnitToPixel(item.MatrixRows[index].Height);
                        index++;
                        element = CreateElementFromReportItem(row.ReportItem);
                        if (element != null)
                        {
                            bounds = new Rectangle(left, top, width, height);
                            element.Bounds = bounds;
                            element.PaintOrder = order * 100 + 2 + index;
                            AddChild(element);
                        }
                        top += height;
                    }
                }
                left += width;
                order++;
            }

            // Generate the detail - cells part
            top = cornerWidth;
            // Each detail row starts at rowGroupHeaderWidth on the left and at cornerWidth plus
            // the heights of the rows above. Each cell takes its column's width by position, so no
            // row may hold more cells than there are MatrixColumns.
            int topToAdd;
            int order1 = 0;
            foreach (MatrixRow matrixRow in item.MatrixRows)

            {
                left = rowGroupHeaderWidth;
                topToAdd = ReportLayout.UnitToPixel(matrixRow.Height);
                int index = 0;
                foreach (MatrixCell cell in matrixRow.MatrixCells)
                {
                    width = ReportLayout.UnitToPixel(item.MatrixColumns[index].Width);
                    index++;
                    element = CreateElementFromReportItem(cell.ReportItem);
                    if (element != null)
                    {
                        bounds = new Rectangle(left, top, width, topToAdd);
                        element.Bounds = bounds;
                        // order1 counts only cells that produced an element, so detail cells get
                        // paint orders 10000, 10001 and so on in reading order.
                        element.PaintOrder = 10000 + order1;
                        order1++;
                        AddChild(element);
                    }
                    left += width;
                }
                top += topToAdd;
            }
        }

        /// <summary>
        /// Builds the right-click menu for the matrix or one of its parts. It first records the
        /// clicked part, so the flags and every handler work on that part. A click on the matrix
        /// itself gets wizard, properties, style and toggle entries. A click on a part gets style,
        /// grouping, column, cell, row and subtotal entries, each enabled by the flags computed
        /// below.
        /// </summary>
        public override ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
        {
            // Must run before any handler of this menu can fire, because the handlers read
            // SelectedCellType and the two indexes set here.
            UpdateSelectedIndexes(clickedElement);
            if (menu == null)
            {
                // Without an incoming menu a new one is started; a menu passed in by an outer
                // element is extended after a separator.
                menu = new ContextMenuStrip();
            }
            else
            {
                menu.Items.Add(new ToolStripSeparator());
            }
            var menuSizeX = 200;
            var menuSizeY = 22;
            // This local item hides the matrix field of the same name, which is why the model is
            // reached through this.item in this method.
            ToolStripMenuItem item, subitem;
            // These three lists drive the Enabled states. Actions on a single target need exactly
            // one selected item, and style actions need at least one.
            List<ReportItem> selItems = GetSelectedItems();
            List<Subtotal> selSubtotals = GetSelectedSubtotals();
            List<ReportItem> parentSelItems = GetParentSelectedItems();
            bool hasSubMenu = false;
            bool hasSubMenuDetails = false;
            bool hasGroup1 = false;
            bool hasGroup2 = false;
            bool hasGroup3 = false;
            bool hasHeader2 = false;
            bool hasCell = false;
            bool hasColumn = false;
            bool hasRow = false;
            bool hasMultipleRows = false;
            bool hasSpecialSubmenu = false;
            bool hasDetail = false;
            bool hasGroupDirUp = false;
            bool hasGroupDirDown = false;

            // Flags are set by part type. Grouping parts and totals enable group actions and the
            // subtotal toggle. Headers enable inserting a group and deleting a header. Detail
            // cells enable the cell, column and row actions. The corner enables only the cell
            // submenu.
            if (SelectedCellType != MatrixCellTypeEnum.None)
            {
                if (SelectedCellType == MatrixCellTypeEnum.ColumnGroupingTotal || SelectedCellType == MatrixCellTypeEnum.RowGroupingTotal)
                {
                    hasSpecialSubmenu = true;
                }
                if (SelectedCellType == MatrixCellTypeEnum.Corner)
                {
                    hasDetail = true;
                }
                if (SelectedCellType == MatrixCellTypeEnum.ColumnGrouping || SelectedCellType == MatrixCellTypeEnum.ColumnGroupingTotal)
                {
                    hasGroup1 = true;
                    hasGroup2 = true;
                    // Deleting a grouping is offered only while more than one column grouping
                    // exists, so this menu cannot remove the last one.
                    hasGroup3 = this.item.ColumnGroupings.Count > 1;
                    // The collection is cast to List<ColumnGrouping> to index it by position.
                    // hasSubMenu requires a dynamic grouping, and hasSubMenuDetails records
                    // whether it already has a subtotal, which then shows as the check mark on the
                    // Subtotal item.
                    if (((List<ColumnGrouping>)this.item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns != null)
                    {
                        hasSubMenu = true;
                        hasSubMenuDetails = ((List<ColumnGrouping>)this.item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.Subtotal != null;
                    }
                    // A grouping after the first can move toward index 0. This flag enables the
                    // entry wired to mi_GroupUp.
                    hasGroupDirDown = SelectedCellIdx1 > 0;
                    int idx1;
                    // The loop stops idx1 at the first grouping without dynamic columns, or at
                    // Count. Moving toward higher indexes is allowed only while another dynamic
                    // grouping follows. Example: dynamic, dynamic, static gives idx1 = 2, so
                    // grouping 0 may move down but grouping 1 may not.
                    for (idx1 = 0; idx1 < this.item.ColumnGroupings.Count; idx1++)
                    {
                        if (((List<ColumnGrouping>)this.item.ColumnGroupings)[idx1].DynamicColumns == null)
                        {
                            break;
                        }
                    }
                    // For an all-dynamic list of 3 groupings idx1 is 3, so groupings 0 and 1 may
                    // move down and grouping 2, the last, may not.
                    hasGroupDirUp = SelectedCellIdx1 < (idx1 - 1);
                }
                else if (SelectedCellType == MatrixCellTypeEnum.RowGrouping || SelectedCellType == MatrixCellTypeEnum.RowGroupingTotal)
                {
                    hasGroup1 = true;
                    hasGroup2 = true;
                    hasGroup3 = this.item.RowGroupings.Count > 1;
                    if (((List<RowGrouping>)this.item.RowGroupings)[SelectedCellIdx1].DynamicRows != null)
                    {
                        hasSubMenu = true;
                        hasSubMenuDetails = ((List<RowGrouping>)this.item.RowGroupings)[SelectedCellIdx1].DynamicRows.Subtotal != null;
                    }
                    hasGroupDirDown = SelectedCellIdx1 > 0;
                    int idx1;
                    for (idx1 = 0; idx1 < this.item.RowGroupings.Count; idx1++)
                    {
                        if (((List<RowGrouping>)this.item.RowGroupings)[idx1].DynamicRows == null)
                        {
                            break;
                        }
                    }
                    hasGroupDirUp = SelectedCellIdx1 < (idx1 - 1);
                }
                // Header parts enable inserting a group. Deleting the header grouping needs a
                // single matrix column (or row) together with more than one grouping. Example: one
                // column and two column groupings.
                if (SelectedCellType == MatrixCellTypeEnum.ColumnHeader || SelectedCellType == MatrixCellTypeEnum.RowHeader)
                {
                    hasGroup1 = true;
                    if (SelectedCellType == MatrixCellTypeEnum.ColumnHeader)
                    {
                        hasHeader2 = this.item.MatrixColumns.Count == 1 && this.item.ColumnGroupings.Count > 1;
                    }
                    else if (SelectedCellType == MatrixCellTypeEnum.RowHeader)
                    {
                        hasHeader2 = this.item.MatrixRows.Count == 1 && this.item.RowGroupings.Count > 1;
                    }
                }
                // hasColumn needs at least two columns and hasMultipleRows at least two rows, so
                // deleting never removes the last column or row and moving a column needs a
                // neighbour.
                if (SelectedCellType == MatrixCellTypeEnum.Detail)
                {
                    hasDetail = true;
                    hasCell = true;
                    hasRow = true;
                    hasColumn = this.item.MatrixColumns.Count > 1;
                    hasMultipleRows = this.item.MatrixRows.Count > 1;
                }
            }
            // Any clicked element other than the matrix itself gets the part menu. The matrix
            // element gets the whole-matrix menu in the else branch.
            if (!(clickedElement is MatrixElement))
            {
                item = new ToolStripMenuItem();
                item.Name = "miProperties";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                item.Click += mi_CellProperties;
                item.Enabled = selItems.Count == 1;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miStyle";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
                item.Click += mi_ChildStyle;
                item.Enabled = selItems.Count > 0;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miStyleCopy";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
                item.Click += mi_ChildStyleCopy;
                item.Enabled = selItems.Count == 1;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miFillStylePaste";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
                item.Click += mi_MatrixChildTextStylePaste;
                item.Enabled = selItems.Count > 0;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miBorderStylePaste";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
                item.Click += mi_MatrixChildBorderStylePaste;
                item.Enabled = selItems.Count > 0;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(item);
                menu.Items.Add(new ToolStripSeparator());
                item = new ToolStripMenuItem();
                item.Name = "miShowGroups";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ShowGroups");
                item.Click += mi_ShowGroups;
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miInsertGroup";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertGroup");
                item.Click += mi_InsertGroup;
                // & on two bools evaluates both sides and gives a plain logical and. Inserting a
                // group needs exactly one selected item on a grouping or header part.
                item.Enabled = (selItems.Count == 1) & hasGroup1;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertGroup.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miEditGroup";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.EditGroup");
                item.Click += mi_EditGroup;
                item.Enabled = (selItems.Count == 1) & hasGroup2;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.EditGroup.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miDeleteGroup";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteGroup");
                item.Click += mi_DeleteGroup;
                item.Enabled = (selItems.Count == 1) & hasGroup3;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.DeleteGroup.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miUpGroup";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupUp");
                item.Click += mi_GroupUp;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveRowUp.ico").ToBitmap();
                // The move-up entry is enabled by hasGroupDirDown (index above 0), and its handler
                // moves the grouping to index - 1.
                item.Enabled = hasGroupDirDown;
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miDownGroup";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveGroupDown");
                item.Click += mi_GroupDown;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveRowDown.ico").ToBitmap();
                // The move-down entry is enabled by hasGroupDirUp, the check that a dynamic
                // grouping follows; its handler moves the grouping to index + 1.
                item.Enabled = hasGroupDirUp;
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miDeleteHeader";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.DeleteHeader");
                item.Click += mi_DeleteHeader;
                item.Enabled = (selItems.Count == 1) & hasHeader2;
                menu.Items.Add(item);
                menu.Items.Add(new ToolStripSeparator());
                item = new ToolStripMenuItem();
                item.Name = "miSelectionColumn";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Column");
                // The Column submenu needs both hasDetail and hasCell, and only detail cells set
                // both.
                item.Enabled = hasDetail & hasCell;
                menu.Items.Add(item);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miInsertColumnToTheLeft";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertColumnToTheLeft");
                subitem.Click += mi_InsertColumnToTheLeft;
                subitem.Enabled = (selItems.Count == 1) & hasCell;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertColumnToTheLeft.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miInsertColumnToTheRight";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertColumnToTheRight");
                subitem.Click += mi_InsertColumnToTheRight;
                subitem.Enabled = (selItems.Count == 1) & hasCell;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertColumnToTheRight.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miDeleteColumn";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteColumn");
                subitem.Click += mi_DeleteColumn;
                subitem.Enabled = (selItems.Count == 1) & hasColumn;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.DeleteColumn.ico").ToBitmap();
                item.DropDownItems.Add(subitem);

                subitem = new ToolStripMenuItem();
                subitem.Name = "miMoveColumnToTheLeft";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveColumnToTheLeft");
                subitem.Click += mi_MoveColumnToTheLeft;
                // Moving left needs a column on the left (SelectedCellIdx2 > 0). Moving right
                // below needs one on the right, at most Count - 2.
                subitem.Enabled = ((selItems.Count == 1) & hasColumn) && SelectedCellIdx2 > 0;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveColumnLeft.ico").ToBitmap();
                item.DropDownItems.Add(subitem);

                subitem = new ToolStripMenuItem();
                subitem.Name = "miMoveColumnToTheRight";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.MoveColumnToTheRight");
                subitem.Click += mi_MoveColumnToTheRight;
                subitem.Enabled = ((selItems.Count == 1) & hasColumn) && SelectedCellIdx2 < this.item.MatrixColumns.Count - 1;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.MoveColumnRight.ico").ToBitmap();
                item.DropDownItems.Add(subitem);

                item = new ToolStripMenuItem();
                item.Name = "miSelectionCell";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Cell");
                // The Cell submenu opens for detail cells and for the corner. Inserting an image
                // is withheld for the corner, while a rectangle or textbox may replace the
                // corner's item.
                item.Enabled = hasDetail;
                menu.Items.Add(item);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miCellInsertImage";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertImage");
                subitem.Click += mi_CellInsertImage;
                subitem.Enabled = hasDetail && (selItems.Count == 1) && (SelectedCellType != MatrixCellTypeEnum.Corner);
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Image.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miCellInsertRectangle";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRectangle");
                subitem.Click += mi_CellInsertRectangle;
                subitem.Enabled = hasDetail && (selItems.Count == 1);
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Rectangle.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miCellInsertTextBox";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertTextBox");
                subitem.Click += mi_CellInsertTextBox;
                subitem.Enabled = hasDetail && (selItems.Count == 1);
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Label.ico").ToBitmap();
                item.DropDownItems.Add(subitem);

                item = new ToolStripMenuItem();
                item.Name = "miSelectionRow";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Row");
                item.Enabled = hasRow;
                menu.Items.Add(item);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miInsertRowAbove";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRowAbove");
                subitem.Click += mi_InsertRowAbove;
                subitem.Enabled = (selItems.Count == 1) & hasRow;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertRowAbove.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miInsertRowBelow";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InsertRowBelow");
                subitem.Click += mi_InsertRowBelow;
                subitem.Enabled = (selItems.Count == 1) & hasRow;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.InsertRowBelow.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miDeleteRow";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DeleteRow");
                subitem.Click += mi_DeleteRow;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.DeleteRow.ico").ToBitmap();
                // Row deletion needs at least two matrix rows. The Row submenu itself opens only
                // for detail cells.
                subitem.Enabled = (selItems.Count == 1) & hasMultipleRows;
                item.DropDownItems.Add(subitem);

                menu.Items.Add(new ToolStripSeparator());
                item = new ToolStripMenuItem();
                item.Name = "miSubtotal";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.Subtotal");
                item.Click += mi_Subtotal;
                // Adds or removes the subtotal of the selected dynamic grouping. The check mark
                // shows whether one already exists.
                item.Enabled = (selItems.Count > 0) & hasSubMenu;
                item.Checked = hasSubMenuDetails;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Data.AggregationGrid.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miSubtotalMenu";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.SubtotalProperties");
                // The subtotal submenu needs a total part together with at least one selected
                // subtotal textbox. Its entries act on GetSelectedSubtotals rather than on
                // selItems.
                item.Enabled = (selSubtotals.Count > 0) & hasSpecialSubmenu;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Data.AggregationGrid.ico").ToBitmap();
                menu.Items.Add(item);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miProperties";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                subitem.Click += mi_SubtotalProperties;
                subitem.Enabled = selSubtotals.Count > 0;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();

                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miStyle";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
                subitem.Click += mi_SubtotalChildStyle;
                subitem.Enabled = selSubtotals.Count > 0;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miStyleCopy";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
                subitem.Click += mi_SubtotalChildStyleCopy;
                subitem.Enabled = selSubtotals.Count == 1;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miFillStylePaste";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
                subitem.Click += mi_SubtotalChildTextStylePaste;
                subitem.Enabled = selSubtotals.Count > 0;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                subitem = new ToolStripMenuItem();
                subitem.Name = "miBorderStylePaste";
                subitem.Size = new Size(menuSizeX, menuSizeY);
                subitem.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
                subitem.Click += mi_SubtotalChildBorderStylePaste;
                subitem.Enabled = selSubtotals.Count > 0;
                subitem.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                item.DropDownItems.Add(subitem);
                // When the click matched no matrix part, the base element's own entries are
                // appended. The clicked element is taken from the shared drag-and-drop state when
                // that state exists.
                if (SelectedCellType == MatrixCellTypeEnum.None)
                {
                    menu = base.GetContextMenuStrip(menu, BaseElement.DragDropProperties != null ? BaseElement.DragDropProperties.ClickedElement : null);
                }
            }
            else
            {
                // Menu for the matrix itself. These actions count the selection held by the parent
                // through parentSelItems, not the parts inside the matrix.
                item = new ToolStripMenuItem();
                item.Name = "miMatrixWizard";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixWizard.Text");
                item.Click += mi_MatrixWizard;
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miProperties";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Properties");
                item.Click += mi_MatrixProperties;
                item.Enabled = parentSelItems.Count == 1;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Properties.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miStyle";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Style");
                item.Click += mi_Style;
                item.Enabled = parentSelItems.Count > 0;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miStyleCopy";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.StyleCopy");
                item.Click += mi_StyleCopy;
                item.Enabled = parentSelItems.Count == 1;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.CopyStyle.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miFillStylePaste";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FillStylePaste");
                item.Click += mi_TextStylePaste;
                item.Enabled = parentSelItems.Count > 0;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(item);
                item = new ToolStripMenuItem();
                item.Name = "miBorderStylePaste";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BorderStylePaste");
                item.Click += mi_BorderStylePaste;
                item.Enabled = parentSelItems.Count > 0;
                item.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.PasteStyle.ico").ToBitmap();
                menu.Items.Add(item);
                menu.Items.Add(new ToolStripSeparator());
                item = new ToolStripMenuItem();
                item.Name = "miToggleColumnsAndRows";
                item.Size = new Size(menuSizeX, menuSizeY);
                item.Text = Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.ToggleColumnsAndRows");
                item.Click += mi_ToggleColumnsAndRows;
                item.Enabled = parentSelItems.Count > 0;
                menu.Items.Add(item);
                // The base entries are appended after the matrix entries whenever the matrix
                // itself was clicked.
                menu = base.GetContextMenuStrip(menu, BaseElement.DragDropProperties != null ? BaseElement.DragDropProperties.ClickedElement : null);
            }

            return menu;
        }

        /// <summary>
        /// Collects the Subtotal objects whose textbox is in the current selection, column
        /// groupings first and then row groupings. Groupings without a dynamic part or a subtotal
        /// are skipped, so the list never contains null. An empty selection gives an empty list.
        /// </summary>
        public List<Subtotal> GetSelectedSubtotals()
        {
            List<ReportItem> selection = GetSelectedItems();
            List<Subtotal> subtotals = new List<Subtotal>();
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if ((columnGrouping.DynamicColumns != null)
                 && (columnGrouping.DynamicColumns.Subtotal != null)
                 && selection.Contains(columnGrouping.DynamicColumns.Subtotal.TextBox)
                    )
                {
                    subtotals.Add(columnGrouping.DynamicColumns.Subtotal);
                }
            }

            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if ((rowGrouping.DynamicRows != null)
                 && (rowGrouping.DynamicRows.Subtotal != null)
                 && (selection.Contains(rowGrouping.DynamicRows.Subtotal.TextBox))
                    )
                {
                    subtotals.Add(rowGrouping.DynamicRows.Subtotal);
                }
            }

            return subtotals;
        }

        /// <summary>
        /// Moves the selection between matrix parts with the arrow keys. Other keys, and arrows
        /// when no matrix part is the origin, are passed to the base handler.
        /// </summary>
        public override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            bool handle = false;
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Up:
                    handle = true;
                    break;
                case System.Windows.Forms.Keys.Down:
                    handle = true;
                    break;
                case System.Windows.Forms.Keys.Left:
                    handle = true;
                    break;
                case System.Windows.Forms.Keys.Right:
                    handle = true;
                    break;
            }
            if (handle)
            {
                BaseElement selected = null;
                // Searches from the last child backward. When several children are selected, the
                // one added last by CreateChildrens becomes the origin. selected stays null if no
                // child is selected.
                for (int idx = Childs.Count - 1; idx > -1; idx--)
                {
                    selected = Childs[idx];
                    if (selected.Selected)
                    {
                        break;
                    }
                    selected = null;
                }
                UpdateSelectedIndexes(selected);
                // The key counts as handled as soon as the origin is a matrix part, even if no
                // neighbour is found below. In that case the base handler never sees it.
                e.Handled = SelectedCellType != MatrixCellTypeEnum.None;
                if (selected != null)
                {
                    BaseElement best = null;
                    int minimalX = -1;
                    int minimalY = -1;
                    int dx = 0, dy = 0;
                    // Each child is scored against the origin. For Left and Right, dy is the
                    // difference of the vertical centres, and dx the difference of the left edges
                    // (Left) or of the right edges (Right). Up and Down swap the roles and use the
                    // top or bottom edges. The origin scores zero in its own direction and is
                    // never a candidate.
                    for (int idx = 0; idx < Childs.Count; idx++)
                    {
                        if (e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right)
                        {
                            // Halves are integer divisions, so an odd pixel height rounds its
                            // centre down, e.g. a 21-pixel cell at top 40 has centre 50.
                            dy = ReportLayout.UnitToPixel(Childs[idx].Top) + ReportLayout.UnitToPixel(Childs[idx].Height) / 2 - ReportLayout.UnitToPixel(selected.Top) - ReportLayout.UnitToPixel(selected.Height) / 2;
                            if (e.KeyCode == System.Windows.Forms.Keys.Left)
                            {
                                dx = ReportLayout.UnitToPixel(Childs[idx].Left) - ReportLayout.UnitToPixel(selected.Left);
                            }
                            else
                            {
                                dx = ReportLayout.UnitToPixel(Childs[idx].Left) + ReportLayout.UnitToPixel(Childs[idx].Width) - ReportLayout.UnitToPixel(selected.Left) - ReportLayout.UnitToPixel(selected.Width);
                            }
                        }
                        else if (e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down)
                        {
                            dx = ReportLayout.UnitToPixel(Childs[idx].Left) + ReportLayout.UnitToPixel(Childs[idx].Width) / 2 - ReportLayout.UnitToPixel(selected.Left) - ReportLayout.UnitToPixel(selected.Width) / 2;
                            if (e.KeyCode == System.Windows.Forms.Keys.Up)
                            {
                                dy = ReportLayout.UnitToPixel(Childs[idx].Top) - ReportLayout.UnitToPixel(selected.Top);
                            }
                            else
                            {
                                dy = ReportLayout.UnitToPixel(Childs[idx].Top) + ReportLayout.UnitToPixel(Childs[idx].Height) - ReportLayout.UnitToPixel(selected.Top) - ReportLayout.UnitToPixel(selected.Height);
                            }
                        }
                        // MatrixCell left of selected
                        if ((e.KeyCode == System.Windows.Forms.Keys.Left) && (dx < 0))
                        {
                            // Among children to the left, the smallest vertical centre offset
                            // wins, and ties go to the smallest horizontal distance. Example: from
                            // a cell at left 200, two cells of the same row at left 120 and 40
                            // give dx -80 and -160, so 120 wins; a cell in another row loses to
                            // both, however close it is.
                            if (minimalY == -1 || Math.Abs(dy) < minimalY || (Math.Abs(dy) == minimalY && Math.Abs(dx) < minimalX))
                            {
                                minimalY = Math.Abs(dy);
                                minimalX = Math.Abs(dx);
                                best = Childs[idx];
                            }
                        }
                        // MatrixCell right of selected
                        else if ((e.KeyCode == System.Windows.Forms.Keys.Right) && (dx > 0))
                        {
                            // Right uses the same ranking as Left: same row first, then nearest
                            // right edge.
                            if (minimalY == -1 || Math.Abs(dy) < minimalY || (Math.Abs(dy) == minimalY && Math.Abs(dx) < minimalX))
                            {
                                minimalY = Math.Abs(dy);
                                minimalX = Math.Abs(dx);
                                best = Childs[idx];
                            }
                        }
                        // MatrixCell above selected
                        else if ((e.KeyCode == System.Windows.Forms.Keys.Up) && (dy < 0))
                        {
                            // Up ranks the other way round: smallest horizontal centre offset
                            // first, then smallest vertical distance, so the nearest part in the
                            // same column wins.
                            if (minimalX == -1 || Math.Abs(dx) < minimalX || (Math.Abs(dx) == minimalX && Math.Abs(dy) < minimalY))
                            {
                                minimalY = Math.Abs(dy);
                                minimalX = Math.Abs(dx);
                                best = Childs[idx];
                            }
                        }
                        // MatrixCell below selected
                        else if ((e.KeyCode == System.Windows.Forms.Keys.Down) && (dy > 0))
                        {
                            // Down uses the Up ranking with bottom edges instead of top edges.
                            if (minimalX == -1 || Math.Abs(dx) < minimalX || (Math.Abs(dx) == minimalX && Math.Abs(dy) < minimalY))
                            {
                                minimalY = Math.Abs(dy);
                                minimalX = Math.Abs(dx);
                                best = Childs[idx];
                            }
                        }
                    }
                    if (best != null)
                    {
                        // Recording the best child updates SelectedCell, which is then matched
                        // back to its element in Childs by reference.
                        UpdateSelectedIndexes(best);
                        if (e.Handled)
                        {
                            if (best != selected)
                            {
                                // Does nothing visible when the best child is the origin itself.
                                for (int idx = Childs.Count - 1; idx > -1; idx--)
                                {
                                    if (Childs[idx].Item == SelectedCell)
                                    {
                                        // Clears all selections in the layout and in every element
                                        // reachable from the root before selecting only the new
                                        // part, then refreshes the property grid and the toolbar
                                        // state.
                                        ReportLayout.DeselectAllItems();
                                        BaseElement root = this;
                                        while (root.Parent != null)
                                        {
                                            root = root.Parent;
                                        }
                                        DeselectElementWithDifferentParent(root, null);
                                        Childs[idx].Selected = true;
                                        UpdatePropertyGrid();
                                        ReportLayout.UpdateButtonsFromElements();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Unhandled keys, including non-arrow keys, fall through to the base behaviour.
            if (!e.Handled)
            {
                base.OnKeyUp(e);
            }
        }

        /// <summary>
        /// Moves the selected grouping one place toward index 0 by removing it and reinserting it
        /// at index - 1. Example: groupings A, B, C with B selected become B, A, C. The first
        /// grouping stays put. Children are rebuilt because their order and bounds follow the model
        /// order.
        /// </summary>
        private void mi_GroupUp(object sender, EventArgs e)
        {
            if ((SelectedCellType == MatrixCellTypeEnum.ColumnGrouping) || (SelectedCellType == MatrixCellTypeEnum.ColumnGroupingTotal))
            {
                if (SelectedCellIdx1 > 0)
                {
                    ColumnGrouping group = ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1];
                    item.ColumnGroupings.RemoveAt(SelectedCellIdx1);
                    item.ColumnGroupings.Insert(SelectedCellIdx1 - 1, group);
                    CreateChildrens();
                    ReportLayout.Invalidate();
                }
            }
            else if ((SelectedCellType == MatrixCellTypeEnum.RowGrouping) || (SelectedCellType == MatrixCellTypeEnum.RowGroupingTotal))
            {
                if (SelectedCellIdx1 > 0)
                {
                    RowGrouping group = ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1];
                    item.RowGroupings.RemoveAt(SelectedCellIdx1);
                    item.RowGroupings.Insert(SelectedCellIdx1 - 1, group);
                    CreateChildrens();
                    ReportLayout.Invalidate();
                }
            }
        }
        /// <summary>
        /// Moves the selected grouping one place later. Removing it first shifts the later entries
        /// down, so inserting at index + 1 puts it after its former successor: A, B, C with B
        /// selected become A, C, B. The last grouping stays put.
        /// </summary>
        private void mi_GroupDown(object sender, EventArgs e)
        {
            if ((SelectedCellType == MatrixCellTypeEnum.ColumnGrouping) || (SelectedCellType == MatrixCellTypeEnum.ColumnGroupingTotal))
            {
                if (SelectedCellIdx1 < item.ColumnGroupings.Count - 1)
                {
                    ColumnGrouping group = ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1];
                    item.ColumnGroupings.RemoveAt(SelectedCellIdx1);
                    item.ColumnGroupings.Insert(SelectedCellIdx1 + 1, group);
                    CreateChildrens();
                    ReportLayout.Invalidate();
                }
            }
            else if ((SelectedCellType == MatrixCellTypeEnum.RowGrouping) || (SelectedCellType == MatrixCellTypeEnum.RowGroupingTotal))
            {
                if (SelectedCellIdx1 < item.RowGroupings.Count - 1)
                {
                    RowGrouping group = ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1];
                    item.RowGroupings.RemoveAt(SelectedCellIdx1);
                    item.RowGroupings.Insert(SelectedCellIdx1 + 1, group);
                    CreateChildrens();
                    ReportLayout.Invalidate();
                }
            }
        }
        /// <summary>
        /// Draws a silver frame on the full bounds. It then paints the style background inside the
        /// bounds shrunk by the margins, then the base painting, then the style border, so the
        /// border lies over what the base draws. Example: bounds 100 by 50 at (10, 10) give an
        /// inner area 88 by 38 at (16, 16). Nothing is drawn without a Graphics object.
        /// </summary>
        public override void OnPaint(GraphicContext context)
        {
            if (context.Graphics == null) return;

            context.Graphics.DrawRectangle(Pens.Silver, Bounds);
            Rectangle rect = Bounds;
            rect.Offset(GetMarginLeft(), GetMarginTop());
            rect.Width -= GetMarginLeft() + GetMarginRight();
            rect.Height -= GetMarginTop() + GetMarginBottom();
            PaintStyleBackground(context, rect);
            base.OnPaint(context);
            PaintStyleBorder(context, rect);
        }

        /// <summary>
        /// Joins TypeName, ": " and the element name, e.g. "Matrix: " followed by Name.
        /// </summary>
        public override string ToComboString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(TypeName);
            sb.Append(": ");
            sb.Append(Name);
            return sb.ToString();
        }
        /// <summary>
        /// Returns TypeName only, without the element name.
        /// </summary>
        public override string ToString()
        {
            return TypeName;
        }
        /// <summary>
        /// Recomputes child bounds from the model without creating elements. It walks the corner,
        /// the column groupings, the row groupings and the detail cells in the order
        /// CreateChildrens uses, taking the next element from Childs for each item. The children
        /// must therefore have been built by CreateChildrens for the current structure, one element
        /// per item. After adding or removing parts, call CreateChildrens first.
        /// </summary>
        public void UpdateChildrenSizes()
        {
            BaseElement element;
            int corner_width = 0;
            int rowGroupHeaderWidth = 0;
            int matrixColumnsCompleteWidth = 0;
            int colGroupHeaderHeight = 0;
            int newWidth = 0;
            int newHeight = 0;
            int index = 0;
            // As in CreateChildrens, the column-grouping heights and row-grouping widths feed the
            // offsets only when the corner has a report item, and the corner is then Childs[0].
            if (Corner.ReportItem != null)
            {
                foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
                {
                    corner_width += ReportLayout.UnitToPixel(columnGrouping.Height);
                }
                foreach (RowGrouping rowGrouping in item.RowGroupings)
                {
                    rowGroupHeaderWidth += ReportLayout.UnitToPixel(rowGrouping.Width);
                }
                element = Childs[index++];
                if (element != null)
                {
                    element.Bounds = new Rectangle(0, 0, rowGroupHeaderWidth, corner_width);
                }
            }
            // Total column width for dynamic column headers and their subtotals, recomputed the
            // same way as in CreateChildrens.
            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
            {
                matrixColumnsCompleteWidth += ReportLayout.UnitToPixel(matrixColumn.Width);
            }
            newWidth = rowGroupHeaderWidth;
            newHeight = 0;
            // Column part. The dynamic header spans all columns, its subtotal lies to the right,
            // and the static headers take one column each. matrixColumnsCompleteWidth and
            // colGroupHeaderHeight are reused for the current width and height at each step.
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                colGroupHeaderHeight = ReportLayout.UnitToPixel(columnGrouping.Height);
                if (columnGrouping.DynamicColumns != null)
                {
                    element = Childs[index++];
                    if (element != null)
                    {
                        element.Bounds = new Rectangle(newWidth, newHeight, matrixColumnsCompleteWidth, colGroupHeaderHeight);
                    }
                    if (columnGrouping.DynamicColumns.Subtotal != null)
                    {
                        element = Childs[index++];
                        if (element != null)
                        {
                            element.Bounds = new Rectangle(newWidth + matrixColumnsCompleteWidth, newHeight, matrixColumnsCompleteWidth, colGroupHeaderHeight);
                        }
                    }
                }
                // Static headers restart after the row headers, and each takes its matrix column's
                // width by position.
                if (columnGrouping.StaticColumns != null)
                {
                    newWidth = rowGroupHeaderWidth;
                    int colIdx = 0;
                    foreach (StaticColumn column in columnGrouping.StaticColumns)
                    {
                        matrixColumnsCompleteWidth = ReportLayout.UnitToPixel(item.MatrixColumns[colIdx].Width);
                        colIdx++;
                        element = Childs[index++];
                        if (element != null)
                        {
                            element.Bounds = new Rectangle(newWidth, newHeight, matrixColumnsCompleteWidth, colGroupHeaderHeight);
                        }
                        newWidth += matrixColumnsCompleteWidth;
                    }
                }
                newHeight += colGroupHeaderHeight;
            }
            // colGroupHeaderHeight is reused here as the total height of all matrix rows, for the
            // dynamic row headers and their subtotals.
            colGroupHeaderHeight = 0;
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                colGroupHeaderHeight += ReportLayout.UnitToPixel(matrixRow.Height);
            }
            newWidth = 0;
            newHeight = corner_width;
            // Row part. matrixColumnsCompleteWidth now holds the current row grouping's width, and
            // newWidth moves right by it after each grouping.
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                matrixColumnsCompleteWidth = ReportLayout.UnitToPixel(rowGrouping.Width);
                if (rowGrouping.DynamicRows != null)
                {
                    element = Childs[index++];
                    if (element != null)
                    {
                        element.Bounds = new Rectangle(newWidth, newHeight, matrixColumnsCompleteWidth, colGroupHeaderHeight);
                    }
                    if (rowGrouping.DynamicRows.Subtotal != null)
                    {
                        element = Childs[index++];
                        if (element != null)
                        {
                            element.Bounds = new Rectangle(newWidth, newHeight + colGroupHeaderHeight, matrixColumnsCompleteWidth, colGroupHeaderHeight);
                        }
                    }
                }
                // Static row headers restart below the column headers, and each takes its matrix
                // row's height by position.
                if (rowGrouping.StaticRows != null)
                {
                    newHeight = corner_width;
                    int rowIdx = 0;
                    foreach (StaticRow row in rowGrouping.StaticRows)
                    {
                        colGroupHeaderHeight = ReportLayout.UnitToPixel(item.MatrixRows[rowIdx].Height);
                        rowIdx++;
                        element = Childs[index++];
                        if (element != null)
                        {
                            element.Bounds = new Rectangle(newWidth, newHeight, matrixColumnsCompleteWidth, colGroupHeaderHeight);
                        }
                        newHeight += colGroupHeaderHeight;
                    }
                }
                newWidth += matrixColumnsCompleteWidth;
            }
            newHeight = corner_width;
            // Detail cells are laid out row by row from the same offsets as in CreateChildrens.
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                newWidth = rowGroupHeaderWidth;
                colGroupHeaderHeight = ReportLayout.UnitToPixel(matrixRow.Height);
                int colIdx = 0;
                foreach (MatrixCell cell in matrixRow.MatrixCells)
                {
                    matrixColumnsCompleteWidth = ReportLayout.UnitToPixel(item.MatrixColumns[colIdx].Width);
                    colIdx++;
                    element = Childs[index++];
                    if (element != null)
                    {
                        // The element's ForceSizeToFullChildrenSizes flag is saved and cleared
                        // while the bounds are assigned, then restored, so the assignment runs
                        // with the flag off and the element keeps its own setting afterwards.
                        bool fs = element.ForceSizeToFullChildrenSizes;
                        element.ForceSizeToFullChildrenSizes = false;
                        element.Bounds = new Rectangle(newWidth, newHeight,
                                                       matrixColumnsCompleteWidth,
                                                       colGroupHeaderHeight);
                        element.ForceSizeToFullChildrenSizes = fs;
                    }
                    newWidth += matrixColumnsCompleteWidth;
                }
                newHeight += colGroupHeaderHeight;
            }

        }

        /// <summary>
        /// Entry point after a drag. Only the first dragged element and its starting bounds are
        /// used to resize the model.
        /// </summary>
        public override void UpdateParentSize(DragDropProperties ddProperties)
        {
            UpdateParentSizeFromChild(ddProperties.DraggedElements[0], ddProperties.StartingBounds[0].Width, ddProperties.StartingBounds[0].Height);
        }
        /// <summary>
        /// Maps a resized child back onto the model. It finds which part element.Item is, in the
        /// order corner, column groupings, row groupings, detail cells. It scales the related
        /// widths and heights in pixels with UpdateGroupSize and writes them back in each size's
        /// own unit type, then calls UpdateParentSize once and returns. An element that matches no
        /// part changes nothing.
        /// </summary>
        public override void UpdateParentSizeFromChild(BaseElement element, int oldWidth, int oldHeight)
        {
            int newWidth = element.Bounds.Width;
            int newHeight = element.Bounds.Height;
            int maxX = 0;
            int maxY = 0;
            bool widthChanged = false;
            bool heightChanged = false;
            // These two lists are reused as the pixel sizes to scale for whichever part matches;
            // each branch refills them before use.
            List<int> cornerWidthElements = new List<int>();
            List<int> cornerHeightElements = new List<int>();
            // Corner sizes are gathered only when the corner has an item. Without one, the search
            // goes straight to the column part.
            if (Corner.ReportItem != null)
            {
                cornerWidthElements.Clear();
                foreach (RowGrouping rowGrouping in item.RowGroupings)
                {
                    maxX += ReportLayout.UnitToPixel(rowGrouping.Width);
                    cornerWidthElements.Add(ReportLayout.UnitToPixel(rowGrouping.Width));
                }
                cornerHeightElements.Clear();
                foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
                {
                    maxY += ReportLayout.UnitToPixel(columnGrouping.Height);
                    cornerHeightElements.Add(ReportLayout.UnitToPixel(columnGrouping.Height));
                }
                // A resized corner spreads its new width over the row-grouping widths and its new
                // height over the column-grouping heights, in proportion. Example: row groupings
                // of 60 and 40 pixels, with the corner widened from 100 to 150, become 90 and 60.
                if (element.Item == Corner.ReportItem)
                {
                    if (UpdateGroupSize(cornerWidthElements, maxX, newWidth))
                    {
                        int idx = 0;
                        foreach (RowGrouping rowGrouping in item.RowGroupings)
                        {
                            // Pixels are converted back using each grouping's existing unit type,
                            // so the model keeps its original units.
                            rowGrouping.Width = ReportLayout.UnitFromPixel(cornerWidthElements[idx++], rowGrouping.Width.Type);
                        }
                        widthChanged = true;
                    }
                    if (UpdateGroupSize(cornerHeightElements, maxY, newHeight))
                    {
                        int idx = 0;
                        foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
                        {
                            columnGrouping.Height = ReportLayout.UnitFromPixel(cornerHeightElements[idx++], columnGrouping.Height.Type);
                        }
                        heightChanged = true;
                    }
                    // The layout is refreshed only if at least one of the two dimensions actually
                    // changed.
                    UpdateParentSize(widthChanged, heightChanged);
                    return;
                }
            }

            // The corner sizes are no longer needed. maxX becomes the total column width, and
            // cornerWidthElements the width of each column.
            maxX = 0;
            maxY = 0;
            cornerWidthElements.Clear();
            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
            {
                maxX += ReportLayout.UnitToPixel(matrixColumn.Width);
                cornerWidthElements.Add(ReportLayout.UnitToPixel(matrixColumn.Width));
            }
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                // maxY is the height of the current grouping only, since resizing a column part
                // changes just that grouping's height.
                maxY = ReportLayout.UnitToPixel(columnGrouping.Height);
                if (columnGrouping.DynamicColumns != null)
                {
                    // Widening a dynamic column header rescales all matrix columns in proportion
                    // to the new total width. Its height sets only this grouping's height.
                    if (element.Item == columnGrouping.DynamicColumns.ReportItem)
                    {
                        cornerHeightElements.Clear();
                        cornerHeightElements.Add(ReportLayout.UnitToPixel(columnGrouping.Height));
                        if (UpdateGroupSize(cornerWidthElements, maxX, newWidth))
                        {
                            int idx = 0;
                            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
                            {
                                matrixColumn.Width = ReportLayout.UnitFromPixel(cornerWidthElements[idx++], matrixColumn.Width.Type);
                            }
                            widthChanged = true;
                        }
                        if (UpdateGroupSize(cornerHeightElements, maxY, newHeight))
                        {
                            columnGrouping.Height = ReportLayout.UnitFromPixel(cornerHeightElements[0], columnGrouping.Height.Type);
                            heightChanged = true;
                        }
                        UpdateParentSize(widthChanged, heightChanged);                        
                        return;
                    }
                    else if ((columnGrouping.DynamicColumns.Subtotal != null) && (element.Item == columnGrouping.DynamicColumns.Subtotal.TextBox))
                    {
                        cornerHeightElements.Clear();
                        cornerHeightElements.Add(ReportLayout.UnitToPixel(columnGrouping.Height));
                        // Subtotal Textbox Width
                        int width = oldWidth + (newWidth - oldWidth) / 2;
                        // Only half of the drag reaches the columns. Example: a subtotal dragged
                        // from 80 to 120 pixels gives width 100, so a single 80-pixel column
                        // becomes 100, and the header and subtotal, each one column wide, both
                        // show 100.
                        if (UpdateGroupSize(cornerWidthElements, maxX, width))
                        {
                            int feldIdx = 0;
                            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
                            {
                                matrixColumn.Width = ReportLayout.UnitFromPixel(cornerWidthElements[feldIdx++], matrixColumn.Width.Type);
                            }
                            widthChanged = true;
                        }
                        if (UpdateGroupSize(cornerHeightElements, maxY, newHeight))
                        {
                            columnGrouping.Height = ReportLayout.UnitFromPixel(cornerHeightElements[0], columnGrouping.Height.Type);
                            heightChanged = true;
                        }

                        UpdateParentSize(widthChanged, heightChanged);
                        return;
                    }
                }
                if (columnGrouping.StaticColumns != null)
                {
                    int idxCols = 0;
                    foreach (StaticColumn column in columnGrouping.StaticColumns)
                    {
                        // Each static header maps to the matrix column at the same position. Only
                        // that column's width and this grouping's height change.
                        maxX = ReportLayout.UnitToPixel(item.MatrixColumns[idxCols].Width);
                        if (element.Item == column.ReportItem)
                        {
                            cornerWidthElements.Clear();
                            cornerWidthElements.Add(ReportLayout.UnitToPixel(item.MatrixColumns[idxCols].Width));
                            cornerHeightElements.Clear();
                            cornerHeightElements.Add(ReportLayout.UnitToPixel(columnGrouping.Height));
                            if (UpdateGroupSize(cornerWidthElements, maxX, newWidth))
                            {
                                item.MatrixColumns[idxCols].Width = ReportLayout.UnitFromPixel(cornerWidthElements[0], item.MatrixColumns[idxCols].Width.Type);
                                widthChanged = true;
                            }
                            if (UpdateGroupSize(cornerHeightElements, maxY, newHeight))
                            {
                                columnGrouping.Height = ReportLayout.UnitFromPixel(cornerHeightElements[0], columnGrouping.Height.Type);
                                heightChanged = true;
                            }

                            UpdateParentSize(widthChanged, heightChanged);
                            return;
                        }
                        idxCols++;
                    }
                }
            }

            // The row part mirrors the column part with width and height swapped. maxY and
            // cornerHeightElements now hold the matrix row heights.
            maxY = 0;
            cornerHeightElements.Clear();
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                maxY += ReportLayout.UnitToPixel(matrixRow.Height);
                cornerHeightElements.Add(ReportLayout.UnitToPixel(matrixRow.Height));
            }
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                maxX = ReportLayout.UnitToPixel(rowGrouping.Width);
                if (rowGrouping.DynamicRows != null)
                {
                    // Resizing a dynamic row header sets this grouping's width and rescales all
                    // matrix rows in proportion to the new total height.
                    if (element.Item == rowGrouping.DynamicRows.ReportItem)
                    {
                        cornerWidthElements.Clear();
                        cornerWidthElements.Add(ReportLayout.UnitToPixel(rowGrouping.Width));
                        if (UpdateGroupSize(cornerWidthElements, maxX, newWidth))
                        {
                            rowGrouping.Width = ReportLayout.UnitFromPixel(cornerWidthElements[0], rowGrouping.Width.Type);
                            widthChanged = true;
                        }
                        if (UpdateGroupSize(cornerHeightElements, maxY, newHeight))
                        {
                            int feldIdx = 0;
                            foreach (MatrixRow matrixRow in item.MatrixRows)
                            {
                                matrixRow.Height = ReportLayout.UnitFromPixel(cornerHeightElements[feldIdx++], matrixRow.Height.Type);
                            }
                            heightChanged = true;
                        }

                        UpdateParentSize(widthChanged, heightChanged);
                        return;
                    }
                    else if ((rowGrouping.DynamicRows.Subtotal != null) && (element.Item == rowGrouping.DynamicRows.Subtotal.TextBox))
                    {

                        cornerWidthElements.Clear();
                        cornerWidthElements.Add(ReportLayout.UnitToPixel(rowGrouping.Width));

                        // Subtotal Textbox Height
                        int height = oldHeight + (newHeight - oldHeight) / 2;
                        // As with column subtotals, the height change applied to the rows is half
                        // the drag: 40 to 60 pixels gives 50.
                        if (UpdateGroupSize(cornerWidthElements, maxX, newWidth))
                        {
                            rowGrouping.Width = ReportLayout.UnitFromPixel(cornerWidthElements[0], rowGrouping.Width.Type);
                            widthChanged = true;
                        }
                        if (UpdateGroupSize(cornerHeightElements, maxY, height))
                        {
                            int feldIdx = 0;
                            foreach (MatrixRow matrixRow in item.MatrixRows)
                            {
                                matrixRow.Height = ReportLayout.UnitFromPixel(cornerHeightElements[feldIdx++], matrixRow.Height.Type);
                            }
                            heightChanged = true;
                        }

                        UpdateParentSize(widthChanged, heightChanged);
                        return;
                    }
                }
                if (rowGrouping.StaticRows != null)
                {
                    int idxRow = 0;
                    foreach (StaticRow row in rowGrouping.StaticRows)
                    {
                        // Each static row header maps to the matrix row at the same position. Only
                        // that row's height and this grouping's width change.
                        maxY = ReportLayout.UnitToPixel(item.MatrixRows[idxRow].Height);
                        if (element.Item == row.ReportItem)
                        {
                            cornerWidthElements.Clear();
                            cornerWidthElements.Add(ReportLayout.UnitToPixel(rowGrouping.Width));
                            cornerHeightElements.Clear();
                            cornerHeightElements.Add(ReportLayout.UnitToPixel(item.MatrixRows[idxRow].Height));
                            if (UpdateGroupSize(cornerWidthElements, maxX, newWidth))
                            {
                                rowGrouping.Width = ReportLayout.UnitFromPixel(cornerWidthElements[0], rowGrouping.Width.Type);
                                widthChanged = true;
                            }
                            if (UpdateGroupSize(cornerHeightElements, maxY, newHeight))
                            {
                                item.MatrixRows[idxRow].Height = ReportLayout.UnitFromPixel(cornerHeightElements[0], item.MatrixRows[idxRow].Height.Type);
                                heightChanged = true;
                            }

                            UpdateParentSize(widthChanged, heightChanged);
                            return;
                        }
                        idxRow++;
                    }
                }
            }

            // A detail cell resizes exactly its own column and its own row. The other cells in
            // that column and row follow when the children are laid out again.
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                maxY = ReportLayout.UnitToPixel(matrixRow.Height);
                int idxCells = 0;
                foreach (MatrixCell matrixCell in matrixRow.MatrixCells)
                {
                    maxX = ReportLayout.UnitToPixel(item.MatrixColumns[idxCells].Width);
                    if (element.Item == matrixCell.ReportItem)
                    {
                        cornerWidthElements.Clear();
                        cornerWidthElements.Add(ReportLayout.UnitToPixel(item.MatrixColumns[idxCells].Width));
                        cornerHeightElements.Clear();
                        cornerHeightElements.Add(ReportLayout.UnitToPixel(matrixRow.Height));
                        if (UpdateGroupSize(cornerWidthElements, maxX, newWidth))
                        {
                            item.MatrixColumns[idxCells].Width = ReportLayout.UnitFromPixel(cornerWidthElements[0], item.MatrixColumns[idxCells].Width.Type);
                            widthChanged = true;
                        }
                        if (UpdateGroupSize(cornerHeightElements, maxY, newHeight))
                        {
                            matrixRow.Height = ReportLayout.UnitFromPixel(cornerHeightElements[0], matrixRow.Height.Type);
                            heightChanged = true;
                        }

                        UpdateParentSize(widthChanged, heightChanged);
                        return;
                    }
                    idxCells++;
                }
            }
        }

        /// <summary>
        /// Children are built only once the element has a name. An unnamed element stays without
        /// children.
        /// </summary>
        protected override void AfterSetContext()
        {
            if (!string.IsNullOrEmpty(Name))
            {
                CreateChildrens();
            }
        }

        protected override void AfterSetName()
        {

            // When the element has a context and a name but no matrix columns yet, the matrix
            // wizard opens modally.
            if (Context != null && !string.IsNullOrEmpty(Name) && (item.MatrixColumns == null || item.MatrixColumns.Count == 0))
            {
                MatrixWizard wizard = new MatrixWizard(((ReportTemplateElementContext)Context).Layout, this);
                // The wizard is placed at the top, with its right edge at the width of the screen
                // that contains it.
                Rectangle bounds = Screen.GetBounds(wizard);
                wizard.Top = 0;
                wizard.Left = bounds.Width - wizard.Width;
                wizard.ShowDialog();
            }
        }
        /// <summary>
        /// All four margins equal SelectionBorderPixels. OnPaint and SetSize both depend on these
        /// values.
        /// </summary>
        protected override int GetMarginTop() { return SelectionBorderPixels; }
        protected override int GetMarginBottom() { return SelectionBorderPixels; }
        protected override int GetMarginLeft() { return SelectionBorderPixels; }
        protected override int GetMarginRight() { return SelectionBorderPixels; }

        /// <summary>
        /// Applies a new outer size to the model. The requested size minus the margins is spread
        /// proportionally over the row-grouping widths and column widths across, and over the
        /// column-grouping heights and row heights down. When any subtotal exists, each column (or
        /// row) is counted twice, once for its total. The matrix's own Width and Height become the
        /// sums, and the children are then repositioned.
        /// </summary>
        protected override void SetSize(Size value)
        {
            // Returns early when the pixel size of the matrix already equals the requested size.
            if ((ReportLayout.UnitToPixel(item.Width) == value.Width) && (ReportLayout.UnitToPixel(item.Height) == value.Height)) { return; }
            int oldWidthInPixel = ReportLayout.UnitToPixel(item.Width);
            int newWidthInPixel = value.Width - GetMarginLeft() - GetMarginRight();
            int oldHeightInPixel = ReportLayout.UnitToPixel(item.Height);
            int newHeightInPixel = value.Height - GetMarginTop() - GetMarginBottom();
            List<int> group = new List<int>();
            bool hasSubTotalsColumn = false;
            bool hasSubTotalsRow = false;

            // A subtotal in any column grouping doubles the share of every column.
            // UpdateMatrixSizeFromCells counts widths the same way.
            foreach (ColumnGrouping colGrouping in item.ColumnGroupings)
            {
                if ((colGrouping.DynamicColumns != null) && (colGrouping.DynamicColumns.Subtotal != null))
                {
                    hasSubTotalsColumn = true;
                }
            }
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if ((rowGrouping.DynamicRows != null) && (rowGrouping.DynamicRows.Subtotal != null))
                {
                    hasSubTotalsRow = true;
                }
            }
            // First the columns
            Unit newValue = new Unit(0, item.Width.Type);
            // The list holds row-grouping widths first, then column widths, in the order in which
            // they are written back below.
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                newValue += rowGrouping.Width;
                group.Add(ReportLayout.UnitToPixel(rowGrouping.Width));
            }
            // Example: one 80-pixel row grouping, two 80-pixel columns and a column subtotal give
            // the list 80, 80, 80, 80, 80 for a width of 400.
            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
            {
                newValue += matrixColumn.Width;
                group.Add(ReportLayout.UnitToPixel(matrixColumn.Width));
                if (hasSubTotalsColumn)
                {
                    // and its totals column
                    newValue += matrixColumn.Width;
                    group.Add(ReportLayout.UnitToPixel(matrixColumn.Width));
                }
            }
            int idx = 0;
            // After scaling, each column takes the first of its two entries, and idx++ skips the
            // total entry; the matrix width still counts the column twice. Example: 400 grown to
            // 500 scales every 80 to 100, giving a row grouping of 100, columns of 100 and 100,
            // and a width of 500.
            if (UpdateGroupSize(group, oldWidthInPixel, newWidthInPixel))
            {
                newValue = new Unit(0, item.Width.Type);
                foreach (RowGrouping rowGrouping in item.RowGroupings)
                {
                    rowGrouping.Width = ReportLayout.UnitFromPixel(group[idx++], rowGrouping.Width.Type);
                    newValue += rowGrouping.Width;
                }
                foreach (MatrixColumn matrixColumn in item.MatrixColumns)
                {
                    matrixColumn.Width = ReportLayout.UnitFromPixel(group[idx++], matrixColumn.Width.Type);
                    newValue += matrixColumn.Width;
                    if (hasSubTotalsColumn)
                    {
                        // and its total column
                        newValue += matrixColumn.Width;
                        idx++;
                    }
                }
            }
            // If scaling did not run, newValue still holds the sum from before. With no row
            // groupings and no columns the list is empty, UpdateGroupSize returns false, and Width
            // becomes zero in the matrix's unit type.
            item.Width = newValue;
            group.Clear();

            // Now the rows
            newValue = new Unit(0, item.Height.Type);
            // Rows follow the same pattern: column-grouping heights first, then row heights, each
            // row counted twice when a row subtotal exists.
            foreach (ColumnGrouping colGrouping in item.ColumnGroupings)
            {
                newValue += colGrouping.Height;
                group.Add(ReportLayout.UnitToPixel(colGrouping.Height));
            }
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                newValue += matrixRow.Height;
                group.Add(ReportLayout.UnitToPixel(matrixRow.Height));
                if (hasSubTotalsRow)
                {
                    // and its totals row
                    newValue += matrixRow.Height;
                    group.Add(ReportLayout.UnitToPixel(matrixRow.Height));
                }
            }
            idx = 0;
            if (UpdateGroupSize(group, oldHeightInPixel, newHeightInPixel))
            {
                newValue = new Unit(0, item.Height.Type);
                foreach (ColumnGrouping colGrouping in item.ColumnGroupings)
                {
                    colGrouping.Height = ReportLayout.UnitFromPixel(group[idx++], colGrouping.Height.Type);
                    newValue += colGrouping.Height;
                }
                foreach (MatrixRow matrixRow in item.MatrixRows)
                {
                    matrixRow.Height = ReportLayout.UnitFromPixel(group[idx++], matrixRow.Height.Type);
                    newValue += matrixRow.Height;
                    if (hasSubTotalsRow)
                    {
                        newValue += matrixRow.Height;
                        idx++;
                    }
                }
            }
            item.Height = newValue;
            // Repositions the existing children from the new sizes. The structure has not changed,
            // so the index walk still matches Childs.
            UpdateChildrenSizes();
        }
        /// <summary>
        /// Gives every dynamic row and column grouping a name from the document's
        /// CreateUniqueGroupName, based on this element's Name and the grouping. Groupings without
        /// a dynamic part or a Grouping keep their names.
        /// </summary>
        protected override void UpdateGroupsNames()
        {
            Matrix matrix = item;
            if (matrix != null)
            {
                foreach (RowGrouping rowGrouping in matrix.RowGroupings)
                {
                    if ((rowGrouping.DynamicRows != null) && (rowGrouping.DynamicRows.Grouping != null))
                    {
                        rowGrouping.DynamicRows.Grouping.Name = ReportLayout.Document.CreateUniqueGroupName(Name, rowGrouping.DynamicRows.Grouping);
                    }
                }
                foreach (ColumnGrouping columnGrouping in matrix.ColumnGroupings)
                {
                    if ((columnGrouping.DynamicColumns != null) && (columnGrouping.DynamicColumns.Grouping != null))
                    {
                        columnGrouping.DynamicColumns.Grouping.Name = ReportLayout.Document.CreateUniqueGroupName(Name, columnGrouping.DynamicColumns.Grouping);
                    }
                }
            }
        }
        /// <summary>
        /// Passes every Visibility in the matrix to UpdateVisibilityToggleItemname with the same
        /// dictionary: the corner, each grouping's dynamic visibility, header, subtotal and static
        /// headers, each detail cell, and the direct children of rectangles in detail cells.
        /// Grouping-level and rectangle-child visibilities are skipped when null; the others are
        /// passed on as they are.
        /// </summary>
        protected override void UpdateVisibilityToggleItemNames(MultiValuesDictionary dict)
        {
            // Corner
            ReportItem corner = Corner.ReportItem;
            if (corner != null)
            {
                UpdateVisibilityToggleItemname(dict, corner.Visibility);
            }
            // Columns
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if (columnGrouping.DynamicColumns != null)
                {
                    if (columnGrouping.DynamicColumns.Visibility != null)
                    {
                        UpdateVisibilityToggleItemname(dict, columnGrouping.DynamicColumns.Visibility);
                    }
                    UpdateVisibilityToggleItemname(dict, columnGrouping.DynamicColumns.ReportItem.Visibility);
                    if (columnGrouping.DynamicColumns.Subtotal != null)
                    {
                        UpdateVisibilityToggleItemname(dict, columnGrouping.DynamicColumns.Subtotal.TextBox.Visibility);
                    }
                }
                if (columnGrouping.StaticColumns != null)
                {
                    foreach (StaticColumn column in columnGrouping.StaticColumns)
                    {
                        UpdateVisibilityToggleItemname(dict, column.ReportItem.Visibility);
                    }
                }
            }
            // Rows
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if (rowGrouping.DynamicRows != null)
                {
                    if (rowGrouping.DynamicRows.Visibility != null)
                    {
                        UpdateVisibilityToggleItemname(dict, rowGrouping.DynamicRows.Visibility);
                    }
                    UpdateVisibilityToggleItemname(dict, rowGrouping.DynamicRows.ReportItem.Visibility);
                    if (rowGrouping.DynamicRows.Subtotal != null)
                    {
                        UpdateVisibilityToggleItemname(dict, rowGrouping.DynamicRows.Subtotal.TextBox.Visibility);
                    }
                }
                if (rowGrouping.StaticRows != null)
                {
                    foreach (StaticRow row in rowGrouping.StaticRows)
                    {
                        UpdateVisibilityToggleItemname(dict, row.ReportItem.Visibility);
                    }
                }
            }
            // Cells
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                foreach (MatrixCell cell in matrixRow.MatrixCells)
                {
                    UpdateVisibilityToggleItemname(dict, cell.ReportItem.Visibility);
                    // Only one level of rectangle children is visited; items nested deeper inside
                    // those children are not.
                    if (cell.ReportItem is RdlRectangle)
                    {
                        foreach (ReportItem child in ((RdlRectangle)cell.ReportItem).ReportItems)
                        {
                            if (child.Visibility != null)
                            {
                                UpdateVisibilityToggleItemname(dict, child.Visibility);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Events ...
        /// <summary>
        /// The structural handlers follow one order: change the model (which also recomputes the
        /// matrix size), rebuild the children, refresh the property grid, then flag the document as
        /// changed. The rebuild must follow the model change, because UpdateChildrenSizes cannot
        /// absorb added or removed parts.
        /// </summary>
        private void mi_InsertColumnToTheLeft(Object sender, EventArgs e)
        {
            InsertColumnToTheLeft();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        private void mi_InsertColumnToTheRight(Object sender, EventArgs e)
        {
            InsertColumnToTheRight();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        private void mi_InsertRowAbove(Object sender, EventArgs e)
        {
            InsertRowAbove();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        private void mi_InsertRowBelow(Object sender, EventArgs e)
        {
            InsertRowBelow();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Marks as selected every child whose Item is ri. It is called after CreateChildrens,
        /// because the rebuild discards the earlier elements together with their selection.
        /// </summary>
        void SelectReportItem(ReportItem ri)
        {
            foreach (BaseElement akt in Childs)
            {
                if (akt.Item == ri)
                {
                    akt.Selected = true;
                }
            }
        }
        /// <summary>
        /// After the rebuild, the element of the new image is selected, so the property grid
        /// refresh shows it.
        /// </summary>
        private void mi_CellInsertImage(Object sender, EventArgs e)
        {
            ReportItem ri = CellInsertImage();
            CreateChildrens();
            SelectReportItem(ri);
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        private void mi_CellInsertRectangle(Object sender, EventArgs e)
        {
            ReportItem ri = CellInsertRectangle();
            CreateChildrens();
            SelectReportItem(ri);
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        private void mi_CellInsertTextBox(Object sender, EventArgs e)
        {
            ReportItem ri = CellInsertTextBox();
            CreateChildrens();
            SelectReportItem(ri);
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Opens the editor for SelectedCell, the part recorded when the menu was built. Nothing
        /// happens when no part was recorded.
        /// </summary>
        private void mi_CellProperties(Object sender, EventArgs e)
        {
            var ri = GetSelectedMatrixCell();
            if (ri != null)
            {
                EditCellProperties(ri);
                UpdatePropertyGrid();
            }
        }

        /// <summary>
        /// Removes the selected column and lays the matrix out again.
        /// </summary>
        private void mi_DeleteColumn(Object sender, EventArgs e)
        {
            DeleteColumn();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Removes the selected grouping and lays the matrix out again.
        /// </summary>
        private void mi_DeleteGroup(Object sender, EventArgs e)
        {
            DeleteGroup();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Removes the selected header grouping and lays the matrix out again.
        /// </summary>
        private void mi_DeleteHeader(Object sender, EventArgs e)
        {
            DeleteHeader();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Removes the selected row and lays the matrix out again.
        /// </summary>
        private void mi_DeleteRow(Object sender, EventArgs e)
        {
            DeleteRow();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Children are rebuilt whether or not the group dialog was confirmed.
        /// </summary>
        private void mi_EditGroup(Object sender, EventArgs e)
        {
            EditGroup();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Children are rebuilt whether the group dialog was confirmed or cancelled.
        /// </summary>
        private void mi_InsertGroup(Object sender, EventArgs e)
        {
            InsertGroup();
            CreateChildrens();
            UpdatePropertyGrid();
        }
        /// <summary>
        /// Lets the user pick a stored style and copies its border settings onto every selected
        /// report item.
        /// </summary>
        private void mi_MatrixChildBorderStylePaste(Object sender, EventArgs e)
        {
            StyleListEditor swStyles;
            List<ReportItem> selection;
            int idx;

            swStyles = new StyleListEditor(ReportLayout, null);
            if (swStyles.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The selection is read only after the dialog closes, so it reflects the state at
                // that moment.
                selection = GetSelectedItems();
                foreach (ReportItem reportItem in selection)
                {
                    CopyBorderStyle(reportItem.Style, swStyles.SelectedStyle);
                }
                idx = 0;
                foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
                {
                    if ((columnGrouping.DynamicColumns != null)
                     && (columnGrouping.DynamicColumns.Subtotal != null)
                     && (selection.Contains(columnGrouping.DynamicColumns.Subtotal.TextBox))
                        )
                    {
                        // For each dynamic grouping whose subtotal textbox is selected, the
                        // Subtotal's own Style is first replaced by a fresh normal style and then
                        // given the border. Earlier settings on that Subtotal style are dropped.
                        columnGrouping.DynamicColumns.Subtotal.Style = CreateTextBoxStyleNormal();
                        CopyBorderStyle(columnGrouping.DynamicColumns.Subtotal.Style, swStyles.SelectedStyle);
                    }
                    idx++;
                }
                idx = 0;
                foreach (RowGrouping rowGrouping in item.RowGroupings)
                {
                    if ((rowGrouping.DynamicRows != null)
                     && (rowGrouping.DynamicRows.Subtotal != null)
                     && (selection.Contains(rowGrouping.DynamicRows.Subtotal.TextBox))
                        )
                    {
                        rowGrouping.DynamicRows.Subtotal.Style = CreateTextBoxStyleNormal();
                        CopyBorderStyle(rowGrouping.DynamicRows.Subtotal.Style, swStyles.SelectedStyle);
                    }
                    idx++;
                }

                UpdatePropertyGrid();
                ReportLayout.SetStreamChanged();
            }
        }
        /// <summary>
        /// Fill counterpart of the border paste above. It copies fill settings onto the selected
        /// items and gives selected subtotal textboxes' Subtotal a fresh normal style first.
        /// </summary>
        private void mi_MatrixChildTextStylePaste(Object sender, EventArgs e)
        {
            StyleListEditor swStyles;
            List<ReportItem> selection;
            int idx;

            swStyles = new StyleListEditor(ReportLayout, null);
            if (swStyles.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                selection = GetSelectedItems();
                foreach (ReportItem reportItem in selection)
                {
                    CopyFillStyle(reportItem.Style, swStyles.SelectedStyle);
                }
                idx = 0;
                foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
                {
                    if ((columnGrouping.DynamicColumns != null)
                     && (columnGrouping.DynamicColumns.Subtotal != null)
                     && (selection.Contains(columnGrouping.DynamicColumns.Subtotal.TextBox))
                        )
                    {
                        columnGrouping.DynamicColumns.Subtotal.Style = CreateTextBoxStyleNormal();
                        CopyFillStyle(columnGrouping.DynamicColumns.Subtotal.Style, swStyles.SelectedStyle);
                    }
                    idx++;
                }
                idx = 0;
                foreach (RowGrouping rowGrouping in item.RowGroupings)
                {
                    if ((rowGrouping.DynamicRows != null)
                     && (rowGrouping.DynamicRows.Subtotal != null)
                     && (selection.Contains(rowGrouping.DynamicRows.Subtotal.TextBox))
                        )
                    {
                        rowGrouping.DynamicRows.Subtotal.Style = CreateTextBoxStyleNormal();
                        CopyFillStyle(rowGrouping.DynamicRows.Subtotal.Style, swStyles.SelectedStyle);
                    }
                    idx++;
                }

                UpdatePropertyGrid();
                ReportLayout.SetStreamChanged();
            }
        }
        /// <summary>
        /// Runs the wizard on this element only after the user confirms a warning with OK. The
        /// window is placed as in AfterSetName.
        /// </summary>
        private void mi_MatrixWizard(Object sender, EventArgs e)
        {
            if (MessageBox.Show(Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.ExecutionOfWizardWarning"), Text.Get("Warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                MatrixWizard wizard = new MatrixWizard(ReportLayout, this);
                Rectangle bounds = Screen.GetBounds(wizard);
                wizard.Top = 0;
                wizard.Left = bounds.Width - wizard.Width;
                wizard.ShowDialog();
            }
        }
        /// <summary>
        /// Edits the whole matrix through EditProperties, which flags the document changed only
        /// when the dialog ends with OK.
        /// </summary>
        private void mi_MatrixProperties(Object sender, EventArgs e)
        {
            EditProperties();
            UpdatePropertyGrid();
        }
        /// <summary>
        /// Moves the selected column one place left and lays the matrix out again.
        /// </summary>
        private void mi_MoveColumnToTheLeft(Object sender, EventArgs e)
        {
            MoveColumnToTheLeft();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();

        }
        /// <summary>
        /// Moves the selected column one place right and lays the matrix out again.
        /// </summary>
        private void mi_MoveColumnToTheRight(Object sender, EventArgs e)
        {
            MoveColumnToTheRight();
            CreateChildrens();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Shows the groups dialog modally; no rebuild follows.
        /// </summary>
        private void mi_ShowGroups(Object sender, EventArgs e)
        {
            ShowMatrixGroups smg;

            smg = new ShowMatrixGroups(this);
            smg.ShowDialog();

        }
        /// <summary>
        /// ToggleSubtotal already recomputes the size and rebuilds the children, so only the grid
        /// refresh and the changed flag remain here.
        /// </summary>
        private void mi_Subtotal(Object sender, EventArgs e)
        {
            ToggleSubtotal();
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        /// <summary>
        /// Copies the chosen style's border settings onto each selected subtotal's own Style.
        /// </summary>
        private void mi_SubtotalChildBorderStylePaste(Object sender, EventArgs e)
        {
            StyleListEditor swStyles;
            List<Subtotal> subTotals;

            swStyles = new StyleListEditor(ReportLayout, null);
            if (swStyles.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                subTotals = GetSelectedSubtotals();
                foreach (Subtotal subtotal in subTotals)
                {
                    // A missing Subtotal style is created on demand, and an existing one keeps its
                    // other settings.
                    if (subtotal.Style == null)
                    {
                        subtotal.Style = new Style();
                    }
                    CopyBorderStyle(subtotal.Style, swStyles.SelectedStyle);
                }
            }
        }
        /// <summary>
        /// Gathers the styles of all selected subtotals, creating missing ones, and edits them
        /// together in one style dialog with the listed tabs. The toolbar and layout are refreshed
        /// whatever the dialog result.
        /// </summary>
        private void mi_SubtotalChildStyle(Object sender, EventArgs e)
        {
            List<Subtotal> subTotals;
            List<Style> styles;

            subTotals = GetSelectedSubtotals();
            styles = new List<Style>();
            foreach (Subtotal subtotal in subTotals)
            {
                if (subtotal.Style == null)
                {
                    subtotal.Style = new Style();
                }
                styles.Add(subtotal.Style);
            }
            StyleProperties sp = new StyleProperties(styles,
                StylePropertiesTabsEn.Font
                | StylePropertiesTabsEn.Border
                | StylePropertiesTabsEn.Fill
                | StylePropertiesTabsEn.Image
                | StylePropertiesTabsEn.WithoutGradient
                | StylePropertiesTabsEn.WithoutFontButVerticalAligning
                , ReportLayout
                , DataSetName);
            sp.ShowDialog();
            ReportLayout.UpdateButtonsFromElements();
            ReportLayout.Invalidate();
        }
        /// <summary>
        /// Opens the style list editor on the Subtotal's style only when exactly one subtotal is
        /// selected, creating that style if it is missing.
        /// </summary>
        private void mi_SubtotalChildStyleCopy(Object sender, EventArgs e)
        {
            List<Subtotal> subTotals;
            StyleListEditor swStyles;

            subTotals = GetSelectedSubtotals();
            if (subTotals.Count == 1)
            {
                Subtotal subtotal = subTotals[0];
                if (subtotal.Style == null)
                {
                    subtotal.Style = new Style();
                }
                swStyles = new StyleListEditor(ReportLayout, subtotal.Style);
                swStyles.ShowDialog();
            }
        }
        /// <summary>
        /// Fill counterpart of mi_SubtotalChildBorderStylePaste, creating missing Subtotal styles
        /// the same way.
        /// </summary>
        private void mi_SubtotalChildTextStylePaste(Object sender, EventArgs e)
        {
            StyleListEditor swStyles;
            List<Subtotal> subTotals;

            swStyles = new StyleListEditor(ReportLayout, null);
            if (swStyles.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                subTotals = GetSelectedSubtotals();
                foreach (Subtotal subtotal in subTotals)
                {
                    if (subtotal.Style == null)
                    {
                        subtotal.Style = new Style();
                    }
                    CopyFillStyle(subtotal.Style, swStyles.SelectedStyle);
                }
            }
        }
        /// <summary>
        /// Opens the subtotal dialog for all selected subtotals at once; nothing happens when none
        /// is selected.
        /// </summary>
        private void mi_SubtotalProperties(Object sender, EventArgs e)
        {
            List<Subtotal> subTotals;

            subTotals = GetSelectedSubtotals();
            if (subTotals.Count > 0)
            {
                EditSubtotalProperties(subTotals);
                UpdatePropertyGrid();
            }
        }
        /// <summary>
        /// Swaps rows and columns for every selected Matrix in the parent, not only this one.
        /// Without a parent nothing happens.
        /// </summary>
        private void mi_ToggleColumnsAndRows(Object sender, EventArgs e)
        {
            if (Parent == null)
            {
                return;
            }
            // The loop variable item hides the matrix field of the same name.
            foreach (ReportItem item in GetParentSelectedItems())
            {
                Matrix matrix = item as Matrix;
                if (matrix != null)
                {
                    ToggleColumnsAndRows(matrix);
                    // Each affected matrix's element among the parent's children is rebuilt,
                    // resized from its cells and then repositioned, in that order.
                    // UpdateChildrenSizes needs freshly built children and updated sizes.
                    foreach (BaseElement akt in Parent.Childs)
                    {
                        MatrixElement me = akt as MatrixElement;
                        if ((me != null) && (me.Item == matrix))
                        {
                            me.CreateChildrens();
                            me.UpdateMatrixSizeFromCells();
                            me.UpdateChildrenSizes();
                        }
                    }
                }
            }
            UpdatePropertyGrid();
            ReportLayout.SetStreamChanged();
        }
        #endregion Ereignisse

        #region Private-Functions ...
        /// <summary>
        /// Replaces the selected detail cell's report item with a new image set to Fit sizing,
        /// reusing the old item's Style object. It indexes MatrixRows by SelectedCellIdx1 and that
        /// row's cells by SelectedCellIdx2, so it applies to detail cells; the menu withholds it
        /// for the corner.
        /// </summary>
        private ReportItem CellInsertImage()
        {
            MatrixCell cell = ((List<MatrixCell>)((List<MatrixRow>)MatrixRows)[SelectedCellIdx1].MatrixCells)[SelectedCellIdx2];
            // The style reference is taken before the item is replaced, since the old item is
            // dropped by the assignment below.
            Style style = cell.ReportItem.Style;
            Image im = new Image(ReportLayout.Document.CreateUniqueElementName(ImageElement.TypeName));
            im.Sizing = SizingEnum.Fit;
            cell.ReportItem = im;
            cell.ReportItem.Style = style;
            return cell.ReportItem;
        }
        /// <summary>
        /// Creates a uniquely named rectangle. For the corner it replaces Corner.ReportItem,
        /// otherwise the detail cell at the recorded row and column. The old item's style is not
        /// carried over.
        /// </summary>
        private ReportItem CellInsertRectangle()
        {
            ReportItem reportItem = new RdlRectangle(ReportLayout.Document.CreateUniqueElementName(RectangleElement.TypeName));
            if (SelectedCellType == MatrixCellTypeEnum.Corner)
            {
                Corner.ReportItem = reportItem;
            }
            else
            {
                ((List<MatrixCell>)((List<MatrixRow>)MatrixRows)[SelectedCellIdx1].MatrixCells)[SelectedCellIdx2].ReportItem = reportItem;
            }
            return reportItem;
        }
        /// <summary>
        /// Replaces the corner or the selected detail cell with an empty, uniquely named textbox.
        /// The old item's Style is passed to CreateTextBox and applied to the new textbox.
        /// </summary>
        private ReportItem CellInsertTextBox()
        {

            if (SelectedCellType == MatrixCellTypeEnum.Corner)
            {
                // The corner must already hold an item here, since its Style is read before the
                // replacement.
                Corner.ReportItem = CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", Corner.ReportItem.Style);
                return Corner.ReportItem;
            }
            else
            {
                var cell = ((List<MatrixCell>)((List<MatrixRow>)MatrixRows)[SelectedCellIdx1].MatrixCells)[SelectedCellIdx2];
                cell.ReportItem = CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", cell.ReportItem.Style);
                return cell.ReportItem;
            }
        }
        /// <summary>
        /// Resets only the part type; the two indexes and SelectedCell keep their old values.
        /// </summary>
        private void ClearSelection()
        {
            SelectedCellType = MatrixCellTypeEnum.None;
            UpdatePropertyGrid();
        }
        /// <summary>
        /// Wraps a report item in a designer element via CreateElement and marks it as part of the
        /// matrix. The item's ZIndex is set to 1, and moving, resizing and the context menu are
        /// handed to the parent through the three flags. Image elements have auto-size turned off.
        /// A null result is returned as it is, and callers skip it.
        /// </summary>
        private BaseElement CreateElementFromReportItem(ReportItem item)
        {

            BaseElement element = CreateElement(item);
            if (element != null)
            {
                element.Item.ZIndex = 1;
                element.ParentMove = true;
                element.ParentResizeAware = true;
                element.ParentMenu = true;
            }
            var imgEl = element as ImageElement;
            if (imgEl != null)
            {
                imgEl.CanBeAutoSize = false;
            }
            return element;
        }
        /// <summary>
        /// Fills an empty matrix with the smallest usable layout: one column; one row grouping and
        /// one column grouping, each with a dynamic header textbox and a uniquely named grouping; a
        /// corner textbox; and one row holding one cell. Grouping names start from the matrix name
        /// plus _RowGroup or _ColumnGroup.
        /// </summary>
        private void CreateInitialMatrix()
        {
            item.MatrixColumns.Add(new MatrixColumn(InsertedColWidth));
            item.RowGroupings.Add(new RowGrouping(InsertedColWidth));
            ((List<RowGrouping>)item.RowGroupings)[0].DynamicRows = new DynamicRows(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
            ((List<RowGrouping>)item.RowGroupings)[0].DynamicRows.Grouping = new Grouping(ReportLayout.Document.CreateUniqueElementName(item.Name + "_RowGroup"));
            item.ColumnGroupings.Add(new ColumnGrouping(InsertedRowHeight));

            ((List<ColumnGrouping>)item.ColumnGroupings)[0].DynamicColumns = new DynamicColumns(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
            ((List<ColumnGrouping>)item.ColumnGroupings)[0].DynamicColumns.Grouping = new Grouping(ReportLayout.Document.CreateUniqueElementName(item.Name + "_ColumnGroup"));


            item.Corner.ReportItem = CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal());

            item.MatrixRows.Add(new MatrixRow(InsertedRowHeight));
            ((List<MatrixRow>)item.MatrixRows)[0].MatrixCells = new MatrixCellCollection();
            ((List<MatrixRow>)item.MatrixRows)[0].MatrixCells.Add(new MatrixCell(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal())));

            // If the document has exactly one dataset, the matrix is bound to it. With none or
            // several, DataSetName stays as it was.
            List<string> dsns = ReportLayout.Document.GetAllDataSets();
            if ((dsns != null) && (dsns.Count == 1))
            {
                // We have exactly one dataset, so we can assign it directly
                DataSetName = dsns[0];
            }
        }
        /// <summary>
        /// Builds a textbox at 0, 0 with the inserted width and height and CanGrow on. The given
        /// style is applied through CopyStyle onto the textbox's own Style object.
        /// </summary>
        private Textbox CreateTextBox(String name, String value, Style style)
        {
            Textbox textbox = new Textbox(name);
            textbox.Left = new Unit(0.0f);
            textbox.Top = new Unit(0.0f);
            textbox.Width = InsertedColWidth;
            textbox.CanGrow = true;
            textbox.Height = InsertedRowHeight;
            textbox.Value = value;
            // The style parameter is read here, so it must not be null; CreateTextBoxStyleNormal
            // always supplies a new one.
            CopyStyle(textbox.Style, style);
            return textbox;
        }
        /// <summary>
        /// Default look for every textbox the matrix creates: transparent background, a solid
        /// border of width 1 in StyleElement.DefaultBorderColor, black regular Verdana at size 10,
        /// and 2pt padding on every side. A new Style is returned on each call, so callers never
        /// share one.
        /// </summary>
        private Style CreateTextBoxStyleNormal()
        {
            Style style = new Style();
            style.BackgroundColor = new ReportColor(System.Drawing.Color.Transparent);
            style.BorderColor.Default = new ReportColor(StyleElement.DefaultBorderColor);
            style.BorderStyle.Default = BorderStyleEnum.Solid;
            style.BorderWidth.Default = new Unit(1);
            style.Color = new ReportColor(System.Drawing.Color.Black);
            style.SetFont(new Font("Verdana", 10, FontStyle.Regular));
            style.PaddingBottom = DefaultPadding + "pt"; //2pt
            style.PaddingLeft = DefaultPadding + "pt"; //2pt
            style.PaddingRight = DefaultPadding + "pt"; //2pt
            style.PaddingTop = DefaultPadding + "pt"; //2pt
            return style;
        }
        /// <summary>
        /// Removes column SelectedCellIdx2 from MatrixColumns, from every grouping's static columns
        /// and from every row's cells, keeping these position-aligned lists the same length. It
        /// then recomputes the matrix size. The menu offers it only for detail cells when more than
        /// one column exists.
        /// </summary>
        private void DeleteColumn()
        {
            MatrixColumns.RemoveAt(SelectedCellIdx2);
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if (columnGrouping.StaticColumns != null)
                {
                    columnGrouping.StaticColumns.RemoveAt(SelectedCellIdx2);
                }
            }
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                matrixRow.MatrixCells.RemoveAt(SelectedCellIdx2);
            }
            UpdateMatrixSizeFromCells();
        }
        /// <summary>
        /// Removes the grouping at SelectedCellIdx1 when a grouping or total part is recorded. For
        /// other parts only the size is recomputed.
        /// </summary>
        private void DeleteGroup()
        {
            if ((SelectedCellType == MatrixCellTypeEnum.ColumnGrouping) || (SelectedCellType == MatrixCellTypeEnum.ColumnGroupingTotal))
            {
                item.ColumnGroupings.RemoveAt(SelectedCellIdx1);
            }
            else if ((SelectedCellType == MatrixCellTypeEnum.RowGrouping) || (SelectedCellType == MatrixCellTypeEnum.RowGroupingTotal))
            {
                item.RowGroupings.RemoveAt(SelectedCellIdx1);
            }
            UpdateMatrixSizeFromCells();
        }
        /// <summary>
        /// Removes the grouping whose static header was recorded, column or row by part type, then
        /// recomputes the size.
        /// </summary>
        private void DeleteHeader()
        {
            if (SelectedCellType == MatrixCellTypeEnum.ColumnHeader)
            {
                item.ColumnGroupings.RemoveAt(SelectedCellIdx1);
            }
            else if (SelectedCellType == MatrixCellTypeEnum.RowHeader)
            {
                item.RowGroupings.RemoveAt(SelectedCellIdx1);
            }
            UpdateMatrixSizeFromCells();
        }
        /// <summary>
        /// A row header carries its row in the second index and a detail cell in the first. The row
        /// is removed from MatrixRows and from every grouping's static rows, so the
        /// position-aligned lists stay in step.
        /// </summary>
        private void DeleteRow()
        {
            int row;

            if (SelectedCellType == MatrixCellTypeEnum.RowHeader)
            {
                row = SelectedCellIdx2;
            }
            else
            {
                row = SelectedCellIdx1;
            }
            MatrixRows.RemoveAt(row);
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if (rowGrouping.StaticRows != null)
                {
                    rowGrouping.StaticRows.RemoveAt(row);
                }
            }
            UpdateMatrixSizeFromCells();
        }
        /// <summary>
        /// Opens the dialog that matches the item's type. The type checks run one after another, so
        /// an item of another type opens nothing. The textbox and rectangle dialogs flag the
        /// document changed on OK. An image is edited through its own child element, found by
        /// comparing Item.
        /// </summary>
        private void EditCellProperties(ReportItem ri)
        {
            Textbox tb;
            RdlRectangle rect;
            Image im;
            ImageElement child;

            tb = ri as Textbox;
            if (tb != null)
            {
                TextboxProperties tp = new TextboxProperties(tb, ReportLayout, item.DataSetName, this);
                if (tp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ReportLayout.SetStreamChanged();
                }
            }
            rect = ri as RdlRectangle;
            if (rect != null)
            {
                RectangleProperties rp = new RectangleProperties(rect, ReportLayout, DataSetName, this);
                if (rp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ReportLayout.SetStreamChanged();
                }
            }
            im = ri as Image;
            if (im != null)
            {
                foreach (BaseElement akt in Childs)
                {
                    if (akt.Item == im)
                    {
                        child = akt as ImageElement;
                        if (child != null)
                        {
                            child.EditProperties();
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Opens the grouping and sorting dialog on the recorded column or row grouping, chosen by
        /// part type; column headers count as column groupings here. The toggle-item list gets the
        /// previous grouping's dynamic header name in front when that header exists. After OK, an
        /// empty header textbox receives the grouping's first group expression as its value.
        /// </summary>
        private void EditGroup()
        {
            bool columnGroup = false;

            if ((SelectedCellType == MatrixCellTypeEnum.ColumnGrouping)
             || (SelectedCellType == MatrixCellTypeEnum.ColumnGroupingTotal)
             || (SelectedCellType == MatrixCellTypeEnum.ColumnHeader)
                )
            {
                columnGroup = true;
            }
            // The dialog edits the grouping object in place, so its changes are already in the
            // model when it closes.
            TableGroupingSortingProperties tgsp = new TableGroupingSortingProperties(ReportLayout, item.DataSetName);
            if (columnGroup)
            {
                tgsp.ColumnGrouping = ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1];
                tgsp.VisibilityToggleItems = ReportLayout.Document.GetVisibilityToggleItems(null);
                // Index 0 has no earlier grouping, so the first grouping gets only the document's
                // toggle items.
                if ((SelectedCellIdx1 > 0)
                 && (SelectedCellIdx1 - 1 < item.ColumnGroupings.Count)
                 && (((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1 - 1].DynamicColumns != null)
                 && (((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1 - 1].DynamicColumns.ReportItem != null)
                   )
                {
                    tgsp.VisibilityToggleItems.Insert(0, ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1 - 1].DynamicColumns.ReportItem.Name);
                }
            }
            else
            {
                tgsp.RowGrouping = ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1];
                tgsp.VisibilityToggleItems = ReportLayout.Document.GetVisibilityToggleItems(null);
                if ((SelectedCellIdx1 > 0)
                 && (SelectedCellIdx1 - 1 < item.RowGroupings.Count)
                 && (((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1 - 1].DynamicRows != null)
                 && (((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1 - 1].DynamicRows.ReportItem != null)
                   )
                {
                    tgsp.VisibilityToggleItems.Insert(0, ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1 - 1].DynamicRows.ReportItem.Name);
                }
            }
            tgsp.Context = Context as ReportTemplateElementContext;
            if (tgsp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (columnGroup)
                {
                    Textbox tb;


                    tb = ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.ReportItem as Textbox;
                    if (tb != null)
                    {
                        // Only an empty header text is filled in; a header the user already wrote
                        // is kept.
                        if ((String.IsNullOrEmpty(tb.Value)) && (((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.Grouping.GroupExpressions.Count > 0))
                        {
                            tb.Value = ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.Grouping.GroupExpressions[0];
                        }
                    }
                }
                else
                {
                    Textbox tb;

                    tb = ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1].DynamicRows.ReportItem as Textbox;
                    if (tb != null)
                    {
                        if ((String.IsNullOrEmpty(tb.Value)) && (((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1].DynamicRows.Grouping.GroupExpressions.Count > 0))
                        {
                            tb.Value = ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1].DynamicRows.Grouping.GroupExpressions[0];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Opens the matrix properties dialog on the model and flags the document changed only when
        /// it ends with OK.
        /// </summary>
        public void EditProperties()
        {
            MatrixProperties mp = new MatrixProperties(item, ReportLayout);
            if (mp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ReportLayout.SetStreamChanged();
            }
        }
        /// <summary>
        /// An empty list returns at once without showing the dialog.
        /// </summary>
        private void EditSubtotalProperties(List<Subtotal> subtotals)
        {
            if (subtotals.Count == 0)
            {
                return;
            }
            SubtotalProperties sp = new SubtotalProperties(subtotals);
            if (sp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ReportLayout.SetStreamChanged();
            }
        }
        /// <summary>
        /// Returns the part recorded by the last UpdateSelectedIndexes call, or null after an empty
        /// selection.
        /// </summary>
        private ReportItem GetSelectedMatrixCell()
        {
            return SelectedCell;
        }
        /// <summary>
        /// Adds a column at InsertionIndex together with its static header and a new cell in every
        /// row, then recomputes the size. An index equal to Count appends at the end.
        /// </summary>
        private void InsertColumnAtIndex(int InsertionIndex)
        {
            item.MatrixColumns.Insert(InsertionIndex, new MatrixColumn(InsertedColWidth));

            StaticColumnCollection columns = null;
            // The loop leaves columns pointing at the last grouping that has static columns, and
            // only that grouping receives the new header.
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if (columnGrouping.StaticColumns != null)
                {
                    columns = columnGrouping.StaticColumns;
                }
            }
            // When no grouping has static columns, a new column grouping is appended and filled
            // with one header per column. The count is taken after the insert, so the new column
            // is included.
            if (columns == null)
            {
                columns = new StaticColumnCollection();
                item.ColumnGroupings.Add(new ColumnGrouping(InsertedRowHeight));
                ((List<ColumnGrouping>)item.ColumnGroupings)[item.ColumnGroupings.Count - 1].StaticColumns = columns;
                for (int idx = 0; idx < item.MatrixColumns.Count; idx++)
                {
                    columns.Add(new StaticColumn(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal())));
                }
            }
            else
            {
                columns.Insert(InsertionIndex, new StaticColumn(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal())));
            }
            // Each row gets a new textbox cell at the same position, keeping cells aligned with
            // MatrixColumns.
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                matrixRow.MatrixCells.Insert(InsertionIndex, new MatrixCell(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal())));
            }
            UpdateMatrixSizeFromCells();
        }
        /// <summary>
        /// Inserts at the recorded column index, pushing the selected column one place right.
        /// </summary>
        private void InsertColumnToTheLeft()
        {
            InsertColumnAtIndex(SelectedCellIdx2);
        }
        /// <summary>
        /// Inserts right after the recorded column.
        /// </summary>
        private void InsertColumnToTheRight()
        {
            InsertColumnAtIndex(SelectedCellIdx2 + 1);
        }
        /// <summary>
        /// Prepares a new dynamic grouping with a header textbox and a unique group name, and lets
        /// the user edit it. On OK it is inserted right after the last dynamic grouping of its
        /// kind; cancelling leaves the model unchanged.
        /// </summary>
        private void InsertGroup()
        {
            bool columnGroup = false;

            if ((SelectedCellType == MatrixCellTypeEnum.ColumnGrouping)
             || (SelectedCellType == MatrixCellTypeEnum.ColumnGroupingTotal)
             || (SelectedCellType == MatrixCellTypeEnum.ColumnHeader)
            )
            {
                columnGroup = true;
            }
            int idx = 0;
            TableGroupingSortingProperties tgsp = new TableGroupingSortingProperties(ReportLayout, item.DataSetName);
            if (columnGroup)
            {
                // idx ends one past the last dynamic grouping. Example: dynamic, dynamic, static
                // gives idx 2, so the new grouping lands before the static one; with no dynamic
                // grouping idx is 0.
                for (int i = 0; i < item.ColumnGroupings.Count; i++)
                {
                    if (((List<ColumnGrouping>)item.ColumnGroupings)[i].DynamicColumns != null)
                    {
                        idx = i + 1;
                    }
                }
                tgsp.ColumnGrouping = new ColumnGrouping(InsertedRowHeight);
                tgsp.ColumnGrouping.DynamicColumns = new DynamicColumns(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                tgsp.ColumnGrouping.DynamicColumns.Grouping = new Grouping(ReportLayout.Document.CreateUniqueElementName(item.Name + "_ColumnGroup"));
                tgsp.VisibilityToggleItems = ReportLayout.Document.GetVisibilityToggleItems(null);
                // The dynamic header of the grouping just before the insertion point is offered
                // first as a toggle item.
                if ((idx > 0)
                 && (idx - 1 < item.ColumnGroupings.Count)
                 && (((List<ColumnGrouping>)item.ColumnGroupings)[idx - 1].DynamicColumns != null)
                 && (((List<ColumnGrouping>)item.ColumnGroupings)[idx - 1].DynamicColumns.ReportItem != null)
                   )
                {
                    tgsp.VisibilityToggleItems.Insert(0, ((List<ColumnGrouping>)item.ColumnGroupings)[idx - 1].DynamicColumns.ReportItem.Name);
                }
            }
            else
            {
                for (int i = 0; i < item.RowGroupings.Count; i++)
                {
                    if (((List<RowGrouping>)item.RowGroupings)[i].DynamicRows != null)
                    {
                        idx = i + 1;
                    }
                }
                tgsp.RowGrouping = new RowGrouping(InsertedColWidth);
                tgsp.RowGrouping.DynamicRows = new DynamicRows(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal()));
                tgsp.RowGrouping.DynamicRows.Grouping = new Grouping(ReportLayout.Document.CreateUniqueElementName(item.Name + "_RowGroup"));
                tgsp.VisibilityToggleItems = ReportLayout.Document.GetVisibilityToggleItems(null);
                if ((idx > 0)
                 && (idx - 1 < item.RowGroupings.Count)
                 && (((List<RowGrouping>)item.RowGroupings)[idx - 1].DynamicRows != null)
                 && (((List<RowGrouping>)item.RowGroupings)[idx - 1].DynamicRows.ReportItem != null)
                   )
                {
                    tgsp.VisibilityToggleItems.Insert(0, ((List<RowGrouping>)item.RowGroupings)[idx - 1].DynamicRows.ReportItem.Name);
                }
            }
            tgsp.Context = Context as ReportTemplateElementContext;
            if (tgsp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (columnGroup)
                {
                    Textbox tb;

                    // The new grouping's header is read back at idx after insertion. Its empty
                    // value is filled from the first group expression, as in EditGroup.
                    item.ColumnGroupings.Insert(idx, tgsp.ColumnGrouping);
                    tb = ((List<ColumnGrouping>)item.ColumnGroupings)[idx].DynamicColumns.ReportItem as Textbox;
                    if (tb != null)
                    {
                        if ((String.IsNullOrEmpty(tb.Value)) && (((List<ColumnGrouping>)item.ColumnGroupings)[idx].DynamicColumns.Grouping.GroupExpressions.Count > 0))
                        {
                            tb.Value = ((List<ColumnGrouping>)item.ColumnGroupings)[idx].DynamicColumns.Grouping.GroupExpressions[0];
                        }
                    }
                }
                else
                {
                    Textbox tb;

                    item.RowGroupings.Insert(idx, tgsp.RowGrouping);
                    tb = ((List<RowGrouping>)item.RowGroupings)[idx].DynamicRows.ReportItem as Textbox;
                    if (tb != null)
                    {
                        if ((String.IsNullOrEmpty(tb.Value)) && (((List<RowGrouping>)item.RowGroupings)[idx].DynamicRows.Grouping.GroupExpressions.Count > 0))
                        {
                            tb.Value = ((List<RowGrouping>)item.RowGroupings)[idx].DynamicRows.Grouping.GroupExpressions[0];
                        }
                    }
                }
                UpdateMatrixSizeFromCells();
            }
        }
        /// <summary>
        /// A row header carries its row in the second index and a detail cell in the first. The new
        /// row is inserted at that index, above the selected one.
        /// </summary>
        private void InsertRowAbove()
        {
            int idx;

            if (SelectedCellType == MatrixCellTypeEnum.RowHeader)
            {
                idx = SelectedCellIdx2;
            }
            else
            {
                idx = SelectedCellIdx1;
            }
            InsertRowAtIndex(idx);
        }
        /// <summary>
        /// Inserts a row with one new cell per existing column, then adds its static row header,
        /// and finally recomputes the size.
        /// </summary>
        private void InsertRowAtIndex(int idx)
        {
            item.MatrixRows.Insert(idx, new MatrixRow(InsertedRowHeight));
            ((List<MatrixRow>)item.MatrixRows)[idx].MatrixCells = new MatrixCellCollection();
            for (int i = 0; i < item.MatrixColumns.Count; i++)
            {
                ((List<MatrixRow>)item.MatrixRows)[idx].MatrixCells.Add(new MatrixCell(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal())));
            }
            // The loop leaves rows pointing at the last row grouping that has static rows, and
            // only that one receives the new header.
            StaticRowCollection rows = null;
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if (rowGrouping.StaticRows != null)
                {
                    rows = rowGrouping.StaticRows;
                }
            }
            // With no static rows anywhere, a new row grouping is appended and given one header
            // per row. The count includes the row just inserted.
            if (rows == null)
            {
                rows = new StaticRowCollection();
                item.RowGroupings.Add(new RowGrouping(InsertedColWidth));
                ((List<RowGrouping>)item.RowGroupings)[item.RowGroupings.Count - 1].StaticRows = rows;
                for (int i = 0; i < item.MatrixRows.Count; i++)
                {
                    rows.Add(new StaticRow(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal())));
                }
            }
            else
            {
                rows.Insert(idx, new StaticRow(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", CreateTextBoxStyleNormal())));
            }
            UpdateMatrixSizeFromCells();
        }
        /// <summary>
        /// Same index choice as InsertRowAbove plus one, so the row lands directly below the
        /// selected one.
        /// </summary>
        private void InsertRowBelow()
        {
            int idx;

            if (SelectedCellType == MatrixCellTypeEnum.RowHeader)
            {
                idx = SelectedCellIdx2 + 1;
            }
            else
            {
                idx = SelectedCellIdx1 + 1;
            }
            InsertRowAtIndex(idx);
        }
        /// <summary>
        /// The check is inclusive on all four edges, so a point on Right or Bottom counts as
        /// inside.
        /// </summary>
        private bool MouseInRectangle(int X, int Y, Rectangle cellBounds)
        {
            if (X >= cellBounds.Left && X <= cellBounds.Right && Y >= cellBounds.Top && Y <= cellBounds.Bottom)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Takes the column at DeletionIndex out of MatrixColumns, out of every static-column list
        /// and out of every row's cells, and reinserts it at InsertionIndex in each, so all lists
        /// stay aligned. Removal happens first, so later entries shift down by one before the
        /// insert.
        /// </summary>
        private void MoveColumnAt(int DeletionIndex, int InsertionIndex)
        {
            MatrixColumn column = ((List<MatrixColumn>)MatrixColumns)[DeletionIndex];
            MatrixColumns.RemoveAt(DeletionIndex);
            MatrixColumns.Insert(InsertionIndex, column);
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if (columnGrouping.StaticColumns != null)
                {
                    StaticColumn staticColumn = ((List<StaticColumn>)columnGrouping.StaticColumns)[DeletionIndex];
                    columnGrouping.StaticColumns.RemoveAt(DeletionIndex);
                    columnGrouping.StaticColumns.Insert(InsertionIndex, staticColumn);
                }
            }
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                MatrixCell cell = ((List<MatrixCell>)matrixRow.MatrixCells)[DeletionIndex];
                matrixRow.MatrixCells.RemoveAt(DeletionIndex);
                matrixRow.MatrixCells.Insert(InsertionIndex, cell);
            }
            UpdateMatrixSizeFromCells();
        }
        /// <summary>
        /// Moves the selected column left by moving its left neighbour behind it: A, B, C with B
        /// selected become B, A, C.
        /// </summary>
        private void MoveColumnToTheLeft()
        {
            MoveColumnAt(SelectedCellIdx2 - 1, SelectedCellIdx2);
        }
        /// <summary>
        /// Moves the right neighbour into the selected column's place: A, B, C with B selected
        /// become A, C, B.
        /// </summary>
        private void MoveColumnToTheRight()
        {
            MoveColumnAt(SelectedCellIdx2 + 1, SelectedCellIdx2);
        }
        /// <summary>
        /// The only place the four Selected* fields are written together; UpdateSelectedIndexes
        /// calls it.
        /// </summary>
        private void SelectCell(MatrixCellTypeEnum type, int Idx1, int Idx2, ReportItem cell)
        {
            SelectedCellType = type;
            SelectedCellIdx1 = Idx1;
            SelectedCellIdx2 = Idx2;
            SelectedCell = cell;
        }
        /// <summary>
        /// Turns the matrix on its side. Every column grouping becomes a row grouping and each row
        /// grouping a column grouping, carrying over grouping, header, sorting, subtotal and
        /// visibility, and static headers become static headers of the other kind. Grouping sizes
        /// are reset to the inserted defaults, not swapped. The local item hides the field so the
        /// method works on m.
        /// </summary>
        private void ToggleColumnsAndRows(Matrix m)
        {
            Matrix item = m;
            List<ColumnGrouping> columnGroupings = new List<ColumnGrouping>();
            List<RowGrouping> rowGroupings = new List<RowGrouping>();

            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                columnGroupings.Add(columnGrouping);
            }
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                rowGroupings.Add(rowGrouping);
            }
            // Copies are taken before clearing, because the loops below rebuild both collections
            // from them.
            item.ColumnGroupings.Clear();
            item.RowGroupings.Clear();

            // Former column groupings come first among the new row groupings, keeping their order.
            foreach (ColumnGrouping columnGrouping in columnGroupings)
            {
                RowGrouping rowGrouping = new RowGrouping(InsertedColWidth);
                if (columnGrouping.DynamicColumns != null)
                {
                    rowGrouping.DynamicRows = new DynamicRows();
                    rowGrouping.DynamicRows.Grouping = columnGrouping.DynamicColumns.Grouping;
                    rowGrouping.DynamicRows.ReportItem = columnGrouping.DynamicColumns.ReportItem;
                    rowGrouping.DynamicRows.Sorting = columnGrouping.DynamicColumns.Sorting;
                    rowGrouping.DynamicRows.Subtotal = columnGrouping.DynamicColumns.Subtotal;
                    rowGrouping.DynamicRows.Visibility = columnGrouping.DynamicColumns.Visibility;
                }
                if (columnGrouping.StaticColumns != null)
                {
                    rowGrouping.StaticRows = new StaticRowCollection();
                    foreach (StaticColumn column in columnGrouping.StaticColumns)
                    {
                        rowGrouping.StaticRows.Add(new StaticRow(column.ReportItem));
                    }
                }
                item.RowGroupings.Add(rowGrouping);
            }
            // Former row groupings become the new column groupings, also in order.
            foreach (RowGrouping rowGrouping in rowGroupings)
            {
                ColumnGrouping columnGrouping = new ColumnGrouping(InsertedRowHeight);
                if (rowGrouping.DynamicRows != null)
                {
                    columnGrouping.DynamicColumns = new DynamicColumns();
                    columnGrouping.DynamicColumns.Grouping = rowGrouping.DynamicRows.Grouping;
                    columnGrouping.DynamicColumns.ReportItem = rowGrouping.DynamicRows.ReportItem;
                    columnGrouping.DynamicColumns.Sorting = rowGrouping.DynamicRows.Sorting;
                    columnGrouping.DynamicColumns.Subtotal = rowGrouping.DynamicRows.Subtotal;
                    columnGrouping.DynamicColumns.Visibility = rowGrouping.DynamicRows.Visibility;
                }
                if (rowGrouping.StaticRows != null)
                {
                    columnGrouping.StaticColumns = new StaticColumnCollection();
                    foreach (StaticRow row in rowGrouping.StaticRows)
                    {
                        columnGrouping.StaticColumns.Add(new StaticColumn(row.ReportItem));
                    }
                }
                item.ColumnGroupings.Add(columnGrouping);
            }

            // Detail cells are transposed: new row i collects the i-th cell of every old row.
            // Example: 2 rows of 3 cells become 3 rows of 2 cells, with 2 new columns of the
            // inserted width and all rows of the inserted height.
            List<MatrixRow> cells = new List<MatrixRow>();
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                cells.Add(matrixRow);
            }
            List<MatrixColumn> matrixColumns = new List<MatrixColumn>();
            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
            {
                matrixColumns.Add(matrixColumn);
            }
            item.MatrixRows.Clear();
            item.MatrixColumns.Clear();
            if (cells.Count > 0)
            {
                // The number of new rows is the cell count of the first old row, so every old row
                // must have at least that many cells.
                for (int i = 0; i < cells[0].MatrixCells.Count; i++)
                {
                    MatrixRow matrixRow = new MatrixRow(InsertedRowHeight);
                    foreach (MatrixRow cell in cells)
                    {
                        matrixRow.MatrixCells.Add(((List<MatrixCell>)cell.MatrixCells)[i]);
                    }
                    item.MatrixRows.Add(matrixRow);
                }
            }
            // One new column per old row; with no old rows, no columns are added.
            for (int i = 0; i < cells.Count; i++)
            {
                item.MatrixColumns.Add(new MatrixColumn(InsertedColWidth));
            }
        }
        /// <summary>
        /// Removes the subtotal of the grouping at the given index if it has one. Otherwise it adds
        /// a subtotal textbox holding the localized Total caption and gives the Subtotal its own
        /// fresh normal style. The parameter hides the field of the same name, and the grouping
        /// must have dynamic columns.
        /// </summary>
        private void ToggleColumnSubtotal(int SelectedCellIdx1)
        {
            if (((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.Subtotal != null)
            {
                ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.Subtotal = null;
            }
            else
            {
                ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.Subtotal = new Subtotal(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.Total"), CreateTextBoxStyleNormal()));
                ((List<ColumnGrouping>)item.ColumnGroupings)[SelectedCellIdx1].DynamicColumns.Subtotal.Style = CreateTextBoxStyleNormal();
            }
        }
        /// <summary>
        /// Row counterpart of ToggleColumnSubtotal, with the same add-or-remove rule on
        /// DynamicRows.
        /// </summary>
        private void ToggleRowSubtotal(int SelectedCellIdx1)
        {
            if (((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1].DynamicRows.Subtotal != null)
            {
                ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1].DynamicRows.Subtotal = null;
            }
            else
            {
                ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1].DynamicRows.Subtotal = new Subtotal(CreateTextBox(ReportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.Total"), CreateTextBoxStyleNormal()));
                ((List<RowGrouping>)item.RowGroupings)[SelectedCellIdx1].DynamicRows.Subtotal.Style = CreateTextBoxStyleNormal();
            }
        }
        /// <summary>
        /// Toggles the subtotal of every dynamic grouping whose subtotal textbox or dynamic header
        /// is selected. Both tests sit in one condition per grouping, so selecting both parts of a
        /// grouping toggles it only once. The size is recomputed before the rebuild, so added
        /// totals are laid out at once.
        /// </summary>
        private void ToggleSubtotal()
        {
            List<Subtotal> selSubtotals = GetSelectedSubtotals();
            List<ReportItem> selection = GetSelectedItems();
            int idx = 0;
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if (columnGrouping.DynamicColumns != null)
                {
                    // GetSelectedSubtotals never contains null, so a grouping without a subtotal
                    // can match only through its header.
                    if (selSubtotals.Contains(columnGrouping.DynamicColumns.Subtotal) || selection.Contains(columnGrouping.DynamicColumns.ReportItem))
                    {
                        ToggleColumnSubtotal(idx);
                    }
                }
                idx++;
            }
            idx = 0;
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if (rowGrouping.DynamicRows != null)
                {
                    if (selSubtotals.Contains(rowGrouping.DynamicRows.Subtotal) || selection.Contains(rowGrouping.DynamicRows.ReportItem))
                    {
                        ToggleRowSubtotal(idx);
                    }
                }
                idx++;
            }
            // The matrix size is updated first, then the children are rebuilt, since adding or
            // removing a total changes the set of parts.
            UpdateMatrixSizeFromCells();
            CreateChildrens();
        }
        /// <summary>
        /// Scales a list of pixel sizes in place from oldSize to newSize. A single entry takes the
        /// whole difference but never drops below 2. Several entries are each scaled by newSize /
        /// oldSize, with the last one taking what is left of newSize, and every entry is kept at 2
        /// or more. Returns false only for a null or empty list.
        /// </summary>
        private bool UpdateGroupSize(List<int> group, int oldSize, int newSize)
        {
            if ((group == null) || (group.Count == 0))
            {
                return false;
            }
            // delta is the pixel change requested. Zero skips both scaling paths below.
            int delta = newSize - oldSize;
            double usedNewSize = 0;
            // Sizes below 1 are treated as 1, so a zero old size cannot cause a division by zero.
            double usedOldSize = Convert.ToDouble(oldSize < 1 ? 1 : oldSize);
            double usedNewSize1 = Convert.ToDouble(newSize < 1 ? 1 : newSize);
            double minimalWidth = Convert.ToDouble(2);
            double elementWidth = 0;
            int minwidth1 = 2;
            // Example: one 40-pixel entry going from 100 to 70 becomes 10; going from 100 to 50 it
            // would be -10, so it is raised to 2.
            if (group.Count == 1 && delta != 0)
            {
                if (group[0] + delta < minwidth1)
                {
                    group[0] = minwidth1;
                }
                else
                {
                    group[0] = group[0] + delta;
                }
                return true;
            }
            // Example: 60 and 40 going from 100 to 150 become 90, then 150 - 90 = 60. usedNewSize
            // adds the unrounded values, so the last entry absorbs the rounding of the earlier
            // ones.
            if (delta != 0)
            {
                for (int i = 0; i < group.Count; i++)
                {
                    elementWidth = Convert.ToDouble(group[i]);
                    // Convert.ToInt32 on a double rounds to the nearest integer, with ties going
                    // to the even one.
                    if (i == (group.Count - 1))
                    {
                        elementWidth = usedNewSize1 - usedNewSize;
                    }
                    else
                    {
                        elementWidth = elementWidth * usedNewSize1 / usedOldSize;
                    }
                    if (elementWidth < minimalWidth)
                    {
                        elementWidth = minimalWidth;
                    }
                    group[i] = Convert.ToInt32(elementWidth);
                    usedNewSize += elementWidth;
                }
                return true;
            }
            // Reached when delta is 0; the list is left untouched but the result is still true.
            return true;

        }
        /// <summary>
        /// Sets the matrix Width to the row-grouping widths plus every column width, each column
        /// counted twice when any column grouping has a subtotal; Height is built the same way from
        /// column-grouping heights and row heights. Example: one 80 row grouping and two 80 columns
        /// with a column subtotal give 80 + 2 * 80 + 2 * 80 = 400. The sums start in the element's
        /// current unit types.
        /// </summary>
        public void UpdateMatrixSizeFromCells()
        {
            Unit matrixWidth = new Unit(0, Width.Type);
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                matrixWidth += rowGrouping.Width;
            }
            // A single subtotal anywhere among the column groupings doubles the contribution of
            // every column, as SetSize does.
            bool hasSubtotalColumn = false;
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if ((columnGrouping.DynamicColumns != null) && (columnGrouping.DynamicColumns.Subtotal != null))
                {
                    hasSubtotalColumn = true;
                }
            }
            foreach (MatrixColumn matrixColumn in item.MatrixColumns)
            {
                matrixWidth += matrixColumn.Width;
                if (hasSubtotalColumn)
                {
                    matrixWidth += matrixColumn.Width;
                }
            }
            // Width is written to the model before the heights are summed; the two dimensions are
            // independent.
            item.Width = matrixWidth;
            Unit matrixHeight = new Unit(0, Height.Type);
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                matrixHeight += columnGrouping.Height;
            }
            bool hasSubtotalRow = false;
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if ((rowGrouping.DynamicRows != null) && (rowGrouping.DynamicRows.Subtotal != null))
                {
                    hasSubtotalRow = true;
                }
            }
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                matrixHeight += matrixRow.Height;
                if (hasSubtotalRow)
                {
                    matrixHeight += matrixRow.Height;
                }
            }
            item.Height = matrixHeight;
        }
        /// <summary>
        /// Recomputes the matrix size and repositions the children only when at least one dimension
        /// changed, totals first and child bounds second.
        /// </summary>
        private void UpdateParentSize(bool widthChanged, bool heightChanged)
        {
            if (widthChanged || heightChanged)
            {
                UpdateMatrixSizeFromCells();
                UpdateChildrenSizes();
            }
        }
        /// <summary>
        /// Identifies element by comparing its Item by reference against the corner, then the
        /// column groupings, then the row groupings, then the detail cells, and records the first
        /// match through SelectCell. Null resets to None with both indexes -1. An element that
        /// matches nothing leaves the previous selection in place.
        /// </summary>
        private void UpdateSelectedIndexes(BaseElement element)
        {
            if (element == null)
            {
                SelectCell(MatrixCellTypeEnum.None, -1, -1, null);
                return;
            }

            int idx1 = 0;
            int idx2 = 0;
            // The corner has no indexes, so both are -1.
            if (Corner != null && element.Item == Corner.ReportItem)
            {
                SelectCell(MatrixCellTypeEnum.Corner, -1, -1, element.Item);
                return;
            }

            idx1 = 0;
            // idx1 counts every column grouping, including those without a dynamic part, so it
            // matches the position in ColumnGroupings.
            foreach (ColumnGrouping columnGrouping in item.ColumnGroupings)
            {
                if (columnGrouping.DynamicColumns != null)
                {
                    if (element.Item == columnGrouping.DynamicColumns.ReportItem)
                    {
                        SelectCell(MatrixCellTypeEnum.ColumnGrouping, idx1, -1, element.Item);
                        return;
                    }
                    else if ((columnGrouping.DynamicColumns.Subtotal != null)
                        && (element.Item == columnGrouping.DynamicColumns.Subtotal.TextBox))
                    {
                        SelectCell(MatrixCellTypeEnum.ColumnGroupingTotal, idx1, -1, element.Item);
                        return;
                    }
                }
                // A static column header records its grouping in the first index and its column in
                // the second.
                if (columnGrouping.StaticColumns != null)
                {
                    idx2 = 0;
                    foreach (StaticColumn column in columnGrouping.StaticColumns)
                    {
                        if (element.Item == column.ReportItem)
                        {
                            SelectCell(MatrixCellTypeEnum.ColumnHeader, idx1, idx2, element.Item);
                            return;
                        }
                        idx2++;
                    }
                }
                idx1++;
            }

            // Row groupings are checked after the columns with the same scheme; a static row
            // header records its row in the second index.
            idx1 = 0;
            foreach (RowGrouping rowGrouping in item.RowGroupings)
            {
                if (rowGrouping.DynamicRows != null)
                {
                    if (element.Item == rowGrouping.DynamicRows.ReportItem)
                    {
                        SelectCell(MatrixCellTypeEnum.RowGrouping, idx1, -1, element.Item);
                        return;
                    }
                    else if ((rowGrouping.DynamicRows.Subtotal != null) && (element.Item == rowGrouping.DynamicRows.Subtotal.TextBox))
                    {
                        SelectCell(MatrixCellTypeEnum.RowGroupingTotal, idx1, -1, element.Item);
                        return;
                    }
                }
                if (rowGrouping.StaticRows != null)
                {
                    idx2 = 0;
                    foreach (StaticRow row in rowGrouping.StaticRows)
                    {
                        if (element.Item == row.ReportItem)
                        {
                            SelectCell(MatrixCellTypeEnum.RowHeader, idx1, idx2, element.Item);
                            return;
                        }
                        idx2++;
                    }
                }
                idx1++;
            }

            // A detail cell records its row in the first index and its column in the second.
            idx1 = 0;
            foreach (MatrixRow matrixRow in item.MatrixRows)
            {
                idx2 = 0;
                foreach (MatrixCell matrixCell in matrixRow.MatrixCells)
                {
                    if (element.Item == matrixCell.ReportItem)
                    {
                        SelectCell(MatrixCellTypeEnum.Detail, idx1, idx2, element.Item);
                        return;
                    }
                    idx2++;
                }
                idx1++;
            }
        }
        #endregion
    }
}

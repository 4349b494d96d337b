/*
 * Draws a scrollable table from an IDataModel onto its own surface and handles selection, cell
 * editing, filtering, sorting and column resizing for it. Assigning DataModel runs CreateLayout,
 * which builds one GridColumn per model column. RefreshLayout then fits the surface rectangle to
 * the control and clamps the active cell and selections, and RefreshSurface places the scroll
 * bars, filter controls and any open editor before repainting. Mouse and keyboard input end in
 * SelectionClick, which updates the cell, column and row selection objects and the active cell
 * together and raises SelectionChanged. OnPaint raises a draw event for the background and for
 * each cell, row number and header before drawing it the default way; a handler skips the default
 * by setting Handled. Colours come from currentScheme, a copy of drawScheme that ApplyScheme greys
 * out when the grid is unfocused or disabled.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalnoVo.Controls.Grid {
	public class Grid : Control {
		/// <summary>
		/// When true, a header strip rowHeaderHeight pixels high sits at the top of the surface;
		/// rows, the vertical scroll bar and click mapping all start below it. Like the other plain
		/// setters below, RowHeader only stores the value and triggers no redraw.
		/// </summary>
		private bool rowHeader = true;					//0701021020
		private int rowHeaderHeight = 25;				//0701021020
		/// <summary>
		/// Every row has this same pixel height. Row positions, the page size and the conversion
		/// from mouse pixels to row indexes all divide or multiply by it, so it must stay above
		/// zero.
		/// </summary>
		private int rowHeight = 20;						//0701021020
		private bool rowNumbers = false;				//0701021021
		/// <summary>
		/// A value of -1 asks RefreshSurface to measure the width from the row count; assigning -1
		/// again through RowNumbersWidth makes the next RefreshSurface measure it anew.
		/// </summary>
		private int rowNumbersWidth = -1;				//0701021021
		/// <summary>
		/// A combination of SelectMode bits. Each feature is tested with a bitwise AND against the
		/// single flag and a check for a value above zero.
		/// </summary>
		private SelectMode selectionMode = SelectMode.Normal;	//0701011000
		/// <summary>
		/// Of the EditMode values, only AcceptOnLostFocus is ever tested, in OnLeave.
		/// </summary>
		private EditMode editionMode = EditMode.None;	//0701010000
		/// <summary>
		/// When true, RefreshLayout moves the surface down by filterHeight, and the filter controls
		/// of the drawn columns are placed in the strip above it.
		/// </summary>
		private bool filterVisible = false;				//0701041000
		private int filterHeight = 20;					//0701040000
		/// <summary>
		/// When false, columns marked Fixed scroll like the others. GetVisibleColumnArray,
		/// GetCellRectangle, RefreshScroll and EnsureVisible all branch on this flag.
		/// </summary>
		private bool fixedEnabled = true;				//0701030100

		/// <summary>
		/// May be null; most methods test it before touching the model. It is replaced only through
		/// the DataModel setter, which also rebuilds the columns.
		/// </summary>
		private IDataModel dataModel;					//0701010000
		/// <summary>
		/// One GridColumn per model column, in model order, so a column's position here equals its
		/// model index. It stays null until the first DataModel assignment.
		/// </summary>
		private	ColumnInfo columns;						//0701010000

		private bool drawSchemeFocusChange = true;		//0701025501
		private bool drawSchemeEnableChange = true;		//0701025501
		/// <summary>
		/// Chooses between a synchronous repaint and a deferred Invalidate in RefreshGraphic.
		/// </summary>
		private bool drawForceRefresh = true;			//0701026001
		/// <summary>
		/// The scheme actually passed to every draw call. ApplyScheme rebuilds it from drawScheme
		/// on focus, enable and scheme changes, so edits made to it directly are lost at the next
		/// rebuild.
		/// </summary>
		private DrawScheme currentScheme = new DrawScheme();	//0701025001
		/// <summary>
		/// The scheme the user edits. Its OnValueChanged event drives ApplyScheme, and the Scheme
		/// setter assumes it is never null.
		/// </summary>
		private DrawScheme drawScheme;					//0701025001
		/// <summary>
		/// The area holding the header, rows, row numbers and scroll bars, in client pixels. It
		/// stays Empty until the first RefreshLayout, and its Y is filterHeight when the filter
		/// strip is shown.
		/// </summary>
		private Rectangle surface = Rectangle.Empty;	//0701020001

		/// <summary>
		/// Column, row and cell selections are null when nothing of that kind is selected. Each
		/// keeps its Current block plus earlier blocks in Multi when Ctrl is used in multi select.
		/// </summary>
		private ColumnSelectionInfo selectedColumnInfo;	//0701031100
		private RowSelectionInfo selectedRowInfo;		//0701031100
		private CellSelectionInfo selectedCellInfo;		//0701031100
		/// <summary>
		/// Cell where the current mouse selection started, or (-1, -1) when there is none.
		/// OnMouseMove expands merged cells from this anchor while a drag is in progress.
		/// </summary>
		private Point dragPoint = new Point(-1, -1);	//0701031100
		/// <summary>
		/// The cell with the focus frame, in column and row indexes; null when there is none.
		/// Keyboard navigation and OpenEditor start from it.
		/// </summary>
		private ActiveInfo activeCellInfo;				//0701031100

		/// <summary>
		/// Non-null only while an editor control is open over a cell; EditorCancel sets it back to
		/// null.
		/// </summary>
		private EditorInfo editorCellInfo;				//0701011010

		/// <summary>
		/// Half width of the resize handle around a column's right border. With 2, a border at x
		/// 100 reacts to the mouse anywhere from 98 to 102.
		/// </summary>
		private int dragColumnOffset = 2;				//0701012000
		/// <summary>
		/// Index of the column being resized, or -1. It is set by a mouse down over a handle and
		/// cleared again on mouse up.
		/// </summary>
		private int dragColumn = -1;					//0701012000
		/// <summary>
		/// Width shown as a preview line while filters are visible, or -1 when no preview is
		/// pending. OnMouseUp applies it to the column.
		/// </summary>
		private int dragColumnWidth = -1;				//0701012000

		/// <summary>
		/// Three pixel wide hatched pen for the preview line of a column resize.
		/// </summary>
		private Pen drawOfflineResize = new Pen(new HatchBrush(HatchStyle.Percent50, Color.Black, Color.Transparent), 3);	//0701015200
		/// <summary>
		/// Pen and brush used only by Buffer to draw the sort and filter glyph bitmaps.
		/// </summary>
		private Pen drawIconPen = new Pen(Color.FromArgb(64, 132, 204));				//0701030500
		private Brush drawIconBrush = new SolidBrush(Color.FromArgb(64, 132, 204));		//0701030500
		/// <summary>
		/// Glyph bitmaps drawn into header cells. Buffer creates them; the properties below may
		/// replace them.
		/// </summary>
		private Bitmap drawSortAscendingBitmap;			//0701027001
		private Bitmap drawSortDescendingBitmap;		//0701027001
		private Bitmap drawFilterEnabledBitmap;			//0701027001

		private LinearGradientMode backHeaderGradientType = LinearGradientMode.ForwardDiagonal;			//0701026001
		private LinearGradientMode backRowNumbersGradientType = LinearGradientMode.ForwardDiagonal;		//0701026001

		/// <summary>
		/// The model itself when it also implements IDataSpanModel, otherwise null. Null means
		/// every cell spans exactly one row and all merge logic is skipped.
		/// </summary>
		private IDataSpanModel dataSpanModel;			//0701010000

		/// <summary>
		/// The horizontal bar's Value counts visible columns, not pixels; GetVisibleColumnIndex
		/// turns it into a column index. The vertical bar's Value is the index of the top drawn
		/// row.
		/// </summary>
		private HScrollBar hScrollBar;					//0701017100
		private VScrollBar vScrollBar;					//0701018100

		/// <summary>
		/// Fills the background and every margin outside the surface. It is rebuilt whenever
		/// BackColor is set.
		/// </summary>
		private Brush backBrush;						//0701026001

		public bool RowHeader {
			get { return this.rowHeader; }
			set { this.rowHeader = value; }
		}

		public int RowHeaderHeight {
			get { return this.rowHeaderHeight; }
			set { this.rowHeaderHeight = value; }
		}

		/// <summary>
		/// Changing this does not move the scroll bars or filter controls until the next Refresh or
		/// size change.
		/// </summary>
		public int RowHeight {
			get { return this.rowHeight; }
			set { this.rowHeight = value; }
		}

		public bool RowNumbers {
			get { return this.rowNumbers; }
			set { this.rowNumbers = value; }
		}

		/// <summary>
		/// Setting -1 here requests a new measurement from the row count on the next
		/// RefreshSurface.
		/// </summary>
		public int RowNumbersWidth {
			get { return this.rowNumbersWidth; }
			set { this.rowNumbersWidth = value; }
		}

		public SelectMode SelectionMode {
			get { return this.selectionMode; }
			set { this.selectionMode = value; }
		}

		public EditMode EditionMode {
			get { return this.editionMode; }
			set { this.editionMode = value; }
		}

		public bool FilterVisible {
			get { return this.filterVisible; }
			set { this.filterVisible = value; }
		}

		public int FilterHight {
			get { return this.filterHeight; }
			set { this.filterHeight = value; }
		}

		public bool FixedEnabled {
			get { return this.fixedEnabled; }
			set { this.fixedEnabled = value; }
		}

		/// <summary>
		/// Hidden from designer serialization, so the Windows Forms designer does not write a model
		/// assignment into generated code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDataModel DataModel {
			get { return this.dataModel; }
			// Open editor and filter controls are removed before the model changes, as they belong
			// to the old columns.
			set {
				ReleaseLayout();
				this.dataModel = value;
				// The as cast gives null for a model without spans, which turns off all merging.
				this.dataSpanModel = this.dataModel as IDataSpanModel;
				// Rebuilds the columns, resets scrolling and selection, and repaints for the new
				// model.
				CreateLayout();
			}
		}

		/// <summary>
		/// Null until a model has been assigned.
		/// </summary>
		public ColumnInfo Columns {
			get { return this.columns; }
		}

		public override Color BackColor {
			get { return base.BackColor; }
			set { 
				base.BackColor = value;
				// The background and the margins outside the surface are painted with this brush,
				// so they follow the new colour.
				this.backBrush = new SolidBrush(value);
			}
		}

		/// <summary>
		/// Example: surface X 0, row numbers 30 pixels wide, and visible columns of 100 and 50
		/// pixels give 0 + 30 + 150 + 1 = 181.
		/// </summary>
		public int NoScrollWidth {//0702040101
			// Total width needed to show all visible columns without scrolling, plus one for the
			// border.
			get { return this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + SumColumnWidth() + 1; }
		}

		/// <summary>
		/// Example with the filter strip hidden: surface Y 0, header 25, and 10 rows of 20 pixels
		/// give 0 + 25 + 200 + 1 = 226.
		/// </summary>
		public int NoScrollHeight {//0702040101
			// Total height without scrolling: filter strip, header, all rows and one border pixel.
			get { return this.surface.Y + (this.filterVisible ? this.filterHeight : 0) + (this.rowHeader ? this.rowHeaderHeight : 0) + (this.dataModel != null ? this.dataModel.GetRowCount() * this.rowHeight : 0) + 1; }
		}

		public ColumnSelectionInfo SelectedColumnInfo {
			get { return this.selectedColumnInfo; }
		}

		public RowSelectionInfo SelectedRowInfo {
			get { return this.selectedRowInfo; }
		}

		/// <summary>
		/// Null when no cell is selected; CopySelection, Ctrl+C, Ctrl+D and Ctrl+R read its Current
		/// block.
		/// </summary>
		public CellSelectionInfo SelectedCellInfo {
			get { return this.selectedCellInfo; }
		}

		public ActiveInfo ActiveCellInfo {
			get { return this.activeCellInfo; }
		}

		/// <summary>
		/// Non-null only while an editor is open; it holds the cell coordinates and the editor in
		/// use.
		/// </summary>
		public EditorInfo EditorCellInfo {
			get { return this.editorCellInfo; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DrawScheme Scheme {
			get { return this.drawScheme; }
			set {
				// The handler moves from the old scheme to the new one, so edits to a replaced
				// scheme no longer repaint the grid.
				this.drawScheme.OnValueChanged -= new DrawScheme.ValueChanged(DrawScheme_OnValueChanged);
				this.drawScheme = value;
				this.drawScheme.OnValueChanged += new DrawScheme.ValueChanged(DrawScheme_OnValueChanged);
				// currentScheme is rebuilt from the new scheme before the repaint uses it.
				ApplyScheme();
				RefreshGraphic();
			}
		}

		/// <summary>
		/// Read only in ApplyScheme, so a change shows at the next focus, enable or scheme change.
		/// </summary>
		public bool DrawSchemeFocusChange {
			get { return this.drawSchemeFocusChange; }
			set { this.drawSchemeFocusChange = value; }
		}

		public bool DrawSchemeEnableChange {
			get { return this.drawSchemeEnableChange; }
			set { this.drawSchemeEnableChange = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Bitmap DrawSortAscendingBitmap {
			get { return this.drawSortAscendingBitmap; }
			set { this.drawSortAscendingBitmap = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Bitmap DrawSortDescendingBitmap {
			get { return this.drawSortDescendingBitmap; }
			set { this.drawSortDescendingBitmap = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Bitmap DrawFilterEnabledBitmap {
			get { return this.drawFilterEnabledBitmap; }
			set { this.drawFilterEnabledBitmap = value; }
		}

		public bool DrawForceRefresh {
			get { return this.drawForceRefresh; }
			set { this.drawForceRefresh = value; }
		}

		public Grid() : base() {
			// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes OnPaint draw
			// everything into a back buffer. Opaque skips the background erase because OnPaint
			// fills every pixel, and Selectable lets the grid take focus for keyboard input.
			SetStyle(	ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserMouse | 
						ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			// The scroll bars are child controls placed by RefreshScroll; any change of their
			// Value goes through ScrollBar_ValueChanged, which closes the editor and redraws.
			this.hScrollBar = new HScrollBar();
			this.hScrollBar.Minimum = 0;
			this.hScrollBar.SmallChange = 1;
			this.hScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);

			this.Controls.Add(this.hScrollBar);

			this.vScrollBar = new VScrollBar();
			this.vScrollBar.Minimum = 0;
			this.vScrollBar.SmallChange = 1;
			this.vScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);

			this.Controls.Add(this.vScrollBar);

			// A default scheme is attached at once, since the Scheme setter and ApplyScheme assume
			// drawScheme is never null.
			this.drawScheme = new DrawScheme();
			this.drawScheme.OnValueChanged += new DrawScheme.ValueChanged(DrawScheme_OnValueChanged);

			this.backBrush = new SolidBrush(BackColor);

			// The glyph bitmaps are drawn first, then ApplyScheme creates the currentScheme copy
			// that painting needs.
			Buffer();
			ApplyScheme();
		}

		/// <summary>
		/// x is a column index and y a row index here, not pixels; -1 stands for the row number
		/// column or the header row.
		/// </summary>
		public CellInfo GetCellInfo(int x, int y) {
			return GetCellInfo(new Point(x, y));
		}

		/// <summary>
		/// Unlike GetCellInfo, x and y here are client pixel coordinates, as from a mouse event.
		/// </summary>
		public ClickInfo GetClickInfo(int x, int y) {
			return GetClickInfo(new Point(x, y));
		}

		public void SetActive(int x, int y) {
			// Ignored without data or when ActivePresent is off in the selection mode.
			if(this.dataModel != null && this.dataModel.GetColumnCount() > 0 && this.dataModel.GetRowCount() > 0 && (this.selectionMode & SelectMode.ActivePresent) > 0) {
				this.activeCellInfo = new ActiveInfo();
				// Column clamped to 0..count - 1; row clamped to 0..count, RefreshLayout later clamps it to count - 1.
				this.activeCellInfo.X = Math.Max(0, Math.Min(x, this.dataModel.GetColumnCount() - 1));
				this.activeCellInfo.Y = Math.Max(0, Math.Min(y, this.dataModel.GetRowCount()));
				// The selection follows the new active cell without raising SelectionChanged, and
				// nothing is repainted here.
				ApplyActiveSelection(false);
			}
		}

		public void ClearActive() {
			// Only drops the active cell; the caller repaints.
			this.activeCellInfo = null;
		}

		public void SetSelection(int x1, int y1, int x2, int y2) {
			if(this.dataModel != null && this.dataModel.GetColumnCount() > 0 && this.dataModel.GetRowCount() > 0) {
				// Row indexes both -1 mean whole columns; column indexes both -1 mean whole rows;
				// all four -1 select everything.
				bool nx = y1 == -1 && y2 == -1;
				bool ny = x1 == -1 && x2 == -1;
				// In multi select an existing block is kept and a fresh one is appended as
				// Current, so earlier blocks stay in Multi.
				if((this.selectionMode & SelectMode.CanMultiSelect) > 0) {
					if(nx && (this.selectionMode & SelectMode.CanSelectColumn) > 0) {
						if(this.selectedColumnInfo != null) {
							this.selectedColumnInfo.Append();
						}
						else {
							this.selectedColumnInfo = new ColumnSelectionInfo();
						}
					}
					if(ny && (this.selectionMode & SelectMode.CanSelectRow) > 0) {
						if(this.selectedRowInfo != null) {
							this.selectedRowInfo.Append();
						}
						else {
							this.selectedRowInfo = new RowSelectionInfo();
						}
					}
					if((this.selectionMode & SelectMode.CanSelectCell) > 0) {
						if(this.selectedCellInfo != null) {
							this.selectedCellInfo.Append();
						}
						else {
							this.selectedCellInfo = new CellSelectionInfo();
						}
					}
				}
				else {
					// In single select each kind of selection is either rebuilt empty or dropped.
					if(nx && (this.selectionMode & SelectMode.CanSelectColumn) > 0) {
						this.selectedColumnInfo = new ColumnSelectionInfo();
					}
					else {
						this.selectedColumnInfo = null;
					}
					if(ny && (this.selectionMode & SelectMode.CanSelectRow) > 0) {
						this.selectedRowInfo = new RowSelectionInfo();
					}
					else {
						this.selectedRowInfo = null;
					}
					if((this.selectionMode & SelectMode.CanSelectCell) > 0) {
						this.selectedCellInfo = new CellSelectionInfo();
					}
					else {
						this.selectedCellInfo = null;
					}
				}
				// Selecting everything requires both column and row selection allowed.
				if(nx && ny && (this.selectionMode & SelectMode.CanSelectColumn) > 0 && (this.selectionMode & SelectMode.CanSelectRow) > 0) {
					this.selectedColumnInfo.Current.X1 = 0;
					this.selectedColumnInfo.Current.X2 = this.dataModel.GetColumnCount() - 1;
					this.selectedRowInfo.Current.Y1 = 0;
					this.selectedRowInfo.Current.Y2 = this.dataModel.GetRowCount() - 1;
					this.selectedCellInfo.Current.X1 = this.selectedColumnInfo.Current.X1;
					this.selectedCellInfo.Current.Y1 = this.selectedRowInfo.Current.Y1;
					this.selectedCellInfo.Current.X2 = this.selectedColumnInfo.Current.X2;
					this.selectedCellInfo.Current.Y2 = this.selectedRowInfo.Current.Y2;
				}
				else if(nx && (this.selectionMode & SelectMode.CanSelectColumn) > 0) {
					this.selectedColumnInfo.Current.X1 = Math.Max(0, Math.Min(x1, this.dataModel.GetColumnCount()));
					this.selectedColumnInfo.Current.X2 = Math.Max(0, Math.Min(x2, this.dataModel.GetColumnCount()));
					if(this.selectedCellInfo == null) {
						this.selectedCellInfo = new CellSelectionInfo();
					}
					this.selectedCellInfo.Current.X1 = this.selectedColumnInfo.Current.X1;
					this.selectedCellInfo.Current.Y1 = 0;
					this.selectedCellInfo.Current.X2 = this.selectedColumnInfo.Current.X2;
					this.selectedCellInfo.Current.Y2 = this.dataModel.GetRowCount() - 1;
				}
				else if(ny && (this.selectionMode & SelectMode.CanSelectRow) > 0) {
					this.selectedRowInfo.Current.Y1 = Math.Max(0, Math.Min(y1, this.dataModel.GetRowCount()));
					this.selectedRowInfo.Current.Y2 = Math.Max(0, Math.Min(y2, this.dataModel.GetRowCount()));
					if(this.selectedCellInfo == null) {
						this.selectedCellInfo = new CellSelectionInfo();
					}
					this.selectedCellInfo.Current.X1 = 0;
					this.selectedCellInfo.Current.Y1 = this.selectedRowInfo.Current.Y1;
					this.selectedCellInfo.Current.X2 = this.dataModel.GetColumnCount() - 1;
					this.selectedCellInfo.Current.Y2 = this.selectedRowInfo.Current.Y2;
				}
				else if((this.selectionMode & SelectMode.CanSelectCell) > 0) {
					if((this.selectionMode & SelectMode.CanSelectArea) > 0) {
						this.selectedCellInfo.Current.X1 = Math.Max(0, Math.Min(x1, this.dataModel.GetColumnCount()));
						this.selectedCellInfo.Current.Y1 = Math.Max(0, Math.Min(y1, this.dataModel.GetRowCount()));
						this.selectedCellInfo.Current.X2 = Math.Max(0, Math.Min(x2, this.dataModel.GetColumnCount()));
						this.selectedCellInfo.Current.Y2 = Math.Max(0, Math.Min(y2, this.dataModel.GetRowCount()));
					}
					else {
						this.selectedCellInfo.Current.X1 = Math.Max(0, Math.Min(x1, this.dataModel.GetColumnCount()));
						this.selectedCellInfo.Current.Y1 = Math.Max(0, Math.Min(y1, this.dataModel.GetRowCount()));
						// Without CanSelectArea, only the first corner counts and a single cell is
						// selected.
						this.selectedCellInfo.Current.X2 = this.selectedCellInfo.Current.X1;
						this.selectedCellInfo.Current.Y2 = this.selectedCellInfo.Current.Y1;
					}
					// The rows grow so that no merged cell is cut. SetSelection raises no event
					// and does not repaint; the caller refreshes the grid.
					ApplySelectSpan(this.selectedCellInfo.Current, this.selectedCellInfo.Current.X1, this.selectedCellInfo.Current.Y1);
				}
			}
		}

		public void ClearSelection() {
			// Clears without raising SelectionChanged and without repainting.
			ClearSelection(false);
		}

		public void SetVisible(int x, int y) {
			// Scrolls only for a cell inside the model; indexes past the last column or row are
			// ignored.
			if(this.dataModel.GetColumnCount() > 0 && this.dataModel.GetRowCount() > 0 && x < this.dataModel.GetColumnCount() && y < this.dataModel.GetRowCount()) {
				EnsureVisible(x, y);
			}
		}

		public void SetStartX(int x) {
			// Value counts visible columns. It is clamped to Minimum..Maximum, which is above the
			// highest position a user can drag to, Maximum - LargeChange + 1.
			this.hScrollBar.Value = Math.Max(this.hScrollBar.Minimum, Math.Min(this.hScrollBar.Maximum, x));
		}

		public void SetStartY(int y) {
			// Value is the top row index, clamped to the bar range; the ValueChanged handler
			// repaints.
			this.vScrollBar.Value = Math.Max(this.vScrollBar.Minimum, Math.Min(this.vScrollBar.Maximum, y));
		}

		public void SetAutoColumnWidth(int c) {
			// Measures every row's formatted text but not the header, so the cost grows with the
			// row count; the result never falls below MinimumWidth. Nothing is repainted here.
			if(this.dataModel.GetColumnCount() > 0 && c < this.dataModel.GetColumnCount()) {
				int w = this.columns[c].MinimumWidth;
				for(int r = 0; r < this.dataModel.GetRowCount(); r++) {
					w = Math.Max(w, CalculateValueWidth(c, r));
				}
				this.columns[c].Width = w;
			}
		}

		/// <summary>
		/// Text of the current cell block: tab between columns, CRLF between rows, formatted like
		/// drawn cells. Null when nothing is selected.
		/// </summary>
		public string CopySelection() {
			// Only the Current block is copied; earlier blocks in Multi are left out.
			if(this.selectedCellInfo != null) {
				StringBuilder b = new StringBuilder();
				for(int y = this.selectedCellInfo.Current.Top; y <= this.selectedCellInfo.Current.Bottom; y++) {
					for(int x = this.selectedCellInfo.Current.Left; x <= this.selectedCellInfo.Current.Right; x++) {
						object o = GetValue(x, y);
						IValueFormat f = GetFormat(x, y);
						// Uses the same formatting as DefaultDrawCellFore, so the text matches
						// what is drawn. Example: a 2 by 2 block of a, b, c, d becomes a, tab, b,
						// CRLF, c, tab, d.
						b.Append(o != null ? f != null ? f.ToString(o) : o.ToString() : string.Empty);
						if(x != this.selectedCellInfo.Current.Right) {
							b.Append("\t");
						}
					}
					if(y != this.selectedCellInfo.Current.Bottom) {
						b.Append("\r\n");
					}
				}
				// An empty result, such as a single empty cell, returns null, and Ctrl+C then
				// clears the clipboard.
				if(b.Length > 0) {
					return b.ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// Default style per model type: strings left aligned, numbers and dates right aligned;
		/// other types get no editor. Override to change it.
		/// </summary>
		public virtual void GetColumnStyle(GridColumn c) {
			if(this.dataModel != null) {
				// A type not listed below, or a null type, leaves the GridColumn defaults
				// untouched.
				Type t = this.dataModel.GetColumnType(c.Index);
				if(t != null) {
					if(t == typeof(string)) {
						c.Editable = true;
						c.Editor = new StringValueEditor();
						c.Filter = new StringFilterEditor();
					}
					else if(t == typeof(int)) {
						c.Align = GridColumn.Alignment.Right;
						c.Format = new DecimalValueFormat(DecimalValueFormat.DataType.Int32);
						c.Editable = true;
						c.Editor = new DecimalValueEditor(DecimalValueEditor.DataType.Int32);
						c.Filter = new DecimalFilterEditor(DecimalFilterEditor.DataType.Int32);
					}
					else if(t == typeof(double)) {
						c.Align = GridColumn.Alignment.Right;
						c.Format = new DecimalValueFormat(DecimalValueFormat.DataType.Double);
						c.Editable = true;
						c.Editor = new DecimalValueEditor(DecimalValueEditor.DataType.Double);
						c.Filter = new DecimalFilterEditor(DecimalFilterEditor.DataType.Double);
					}
					else if(t == typeof(DateTime)) {
						c.Align = GridColumn.Alignment.Right;
						c.Format = new DateTimeValueFormat(DateTimeValueFormat.DataType.DateTime);
						c.Editable = true;
						c.Editor = new DateTimeValueEditor(DateTimeValueEditor.DataType.DateTime);
						c.Filter = new DateTimeFilterEditor(DateTimeFilterEditor.DataType.DateTime);
					}
				}
			}
		}

		public virtual IValueFormat GetFormat(int x, int y) {
			// The row argument is unused in the base class, so overrides can vary the format by
			// row; a column index past the end gives null.
			return x < this.columns.Count ? this.columns[x].Format : null;
		}

		public virtual IValueEditor GetEditor(int x, int y) {
			return x < this.columns.Count ? this.columns[x].Editor : null;
		}

		public virtual IFilterEditor GetFilter(int x, int y) {
			return x < this.columns.Count ? this.columns[x].Filter : null;
		}

		public virtual bool OpenEditor() {
			// Fails without an active cell, and also when the column is not Editable or has no
			// editor.
			return this.activeCellInfo != null && BeginEdit(this.activeCellInfo.X, this.activeCellInfo.Y);
		}

		public virtual bool OpenEditor(int x, int y) {
			// The editor opens over the cell's rectangle clipped to the surface; the cell is not
			// scrolled into view first.
			return x < this.columns.Count && y < this.dataModel.GetRowCount() && BeginEdit(x, y);
		}

		public virtual void AcceptEditor() {
			// Writing comes first because EditorCancel clears editorCellInfo, which SetEditorValue
			// reads.
			SetEditorValue();
			EditorCancel();
		}

		public virtual void CancelEditor() {
			EditorCancel();
		}

		public override void Refresh() {
			// The layout is recomputed before the synchronous paint, so sizes and clamped
			// selections are current.
			RefreshLayout();
			base.Refresh();
		}

		protected virtual int CalculateValueWidth(int c, int r) {
			object o = GetValue(c, r);
			if(o != null) {
				IValueFormat f = GetFormat(c, r);
				// Measured with drawScheme's font rather than currentScheme's; a null value counts
				// as width 0.
				return TextRenderer.MeasureText(f != null ? f.ToString(o) : o.ToString(), this.drawScheme.DrawForeFont).Width;
			}
			return 0;
		}

		private void Buffer() {
			// A 5 by 3 triangle with its wide side on row 0 and its point at the bottom middle.
			this.drawSortAscendingBitmap = new Bitmap(5, 3);
			Graphics bg = Graphics.FromImage(this.drawSortAscendingBitmap);
			Point[] pt = new Point[3];
			pt[0] = new Point(0, 0);
			pt[1] = new Point(5, 0);
			pt[2] = new Point(2, 3);
			bg.FillPolygon(this.drawIconBrush, pt);
			bg.Dispose();
			// The descending glyph is a copy of the ascending one turned by 180 degrees.
			this.drawSortDescendingBitmap = new Bitmap(this.drawSortAscendingBitmap);
			this.drawSortDescendingBitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
			// A 3 by 4 glyph made of one vertical and two horizontal strokes in drawIconPen.
			this.drawFilterEnabledBitmap = new Bitmap(3, 4);
			Graphics fg = Graphics.FromImage(this.drawFilterEnabledBitmap);
			fg.DrawLine(this.drawIconPen, 0, 0, 0, 4);
			fg.DrawLine(this.drawIconPen, 0, 0, 2, 0);
			fg.DrawLine(this.drawIconPen, 0, 2, 2, 2);
			fg.Dispose();
		}

		private void ReleaseLayout() {
			// Runs while this.columns still holds the old columns, because FilterCancel walks them
			// to remove their filter controls.
			EditorCancel();
			FilterCancel();
		}

		/// <summary>
		/// Rebuilds columns and resets scrolling, active cell and selection for a new model. The
		/// scroll handlers are removed while values are reset so no redraw runs on a half set up
		/// grid.
		/// </summary>
		private void CreateLayout() {
			this.vScrollBar.ValueChanged -= new EventHandler(ScrollBar_ValueChanged);
			this.vScrollBar.Minimum = 0;
			this.vScrollBar.Value = 0;
			this.vScrollBar.Maximum = 100;
			this.vScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);

			this.hScrollBar.ValueChanged -= new EventHandler(ScrollBar_ValueChanged);
			this.hScrollBar.Minimum = 0;
			this.hScrollBar.Value = 0;
			this.hScrollBar.Maximum = 100;
			this.hScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);

			// ClearSelection(true) raises SelectionChanged with (-1, -1) only when a cell
			// selection existed.
			ClearActive();
			ClearSelection(true);

			if(this.columns != null) {
				for(int c = 0; c < this.columns.Count; c++) {
					// Handlers on the old columns are removed so they are not kept alive by the
					// grid.
					this.columns[c].OnFilterChange -= new GridColumn.FilterChange(Column_OnFilterChange);
				}
			}
			ColumnInfo cols = new ColumnInfo();
			if(this.dataModel != null) {
				for(int c = 0; c < this.dataModel.GetColumnCount(); c++) {
					// Each column gets its model index and name; GetColumnStyle, which can be
					// overridden, then sets its alignment, format, editor and filter.
					GridColumn col = new GridColumn(c, this.dataModel.GetColumnName(c));
					GetColumnStyle(col);
					cols.Add(col);
					col.OnFilterChange += new GridColumn.FilterChange(Column_OnFilterChange);
				}
			}
			// Raised before the swap so handlers see both the old and new column sets.
			CallOnColumnsChanged(new ColumnsChangedEventArgs(this.columns, cols));
			this.columns = cols;

			// Adds the new columns' filter controls when filterVisible is set; RefreshSurface then
			// places them and sets the real scroll ranges.
			FilterApply();
			RefreshSurface();
		}

		/// <summary>
		/// Recomputes the surface below the filter strip and clamps active cell and selections into
		/// the current model size; an empty model clears them.
		/// </summary>
		private void RefreshLayout() {
			// Example: a control 300 pixels high with the filter strip of 20 shown gives a surface
			// from y 20 with height 280.
			this.surface = new Rectangle(0, this.filterVisible ? this.filterHeight : 0, Width, Height - (this.filterVisible ? this.filterHeight : 0));

			if(this.dataModel != null) {
				int cc = this.dataModel.GetColumnCount();
				int rc = DataModel.GetRowCount();

				if(cc != 0 && rc != 0) {
					if(this.activeCellInfo != null) {
						this.activeCellInfo.X = Math.Min(this.activeCellInfo.X, cc - 1);
						this.activeCellInfo.Y = Math.Min(this.activeCellInfo.Y, rc - 1);
					}
					if(this.selectedColumnInfo != null) {
						this.selectedColumnInfo.Current.X1 = Math.Min(this.selectedColumnInfo.Current.X1, cc - 1);
						this.selectedColumnInfo.Current.X2 = Math.Min(this.selectedColumnInfo.Current.X2, cc - 1);
						if(this.selectedColumnInfo.Multi != null) {
							for(int i = 0; i < this.selectedColumnInfo.Multi.Length; i++) {
								this.selectedColumnInfo.Multi[i].X1 = Math.Min(this.selectedColumnInfo.Multi[i].X1, cc - 1);
								this.selectedColumnInfo.Multi[i].X2 = Math.Min(this.selectedColumnInfo.Multi[i].X2, cc - 1);
							}
						}
					}
					if(this.selectedRowInfo != null) {
						this.selectedRowInfo.Current.Y1 = Math.Min(this.selectedRowInfo.Current.Y1, rc - 1);
						this.selectedRowInfo.Current.Y2 = Math.Min(this.selectedRowInfo.Current.Y2, rc - 1);
						if(this.selectedRowInfo.Multi != null) {
							for(int i = 0; i < this.selectedRowInfo.Multi.Length; i++) {
								this.selectedRowInfo.Multi[i].Y1 = Math.Min(this.selectedRowInfo.Multi[i].Y1, rc - 1);
								this.selectedRowInfo.Multi[i].Y2 = Math.Min(this.selectedRowInfo.Multi[i].Y2, rc - 1);
							}
						}
					}
					if(this.selectedCellInfo != null) {
						this.selectedCellInfo.Current.X1 = Math.Min(this.selectedCellInfo.Current.X1, cc - 1);
						this.selectedCellInfo.Current.Y1 = Math.Min(this.selectedCellInfo.Current.Y1, rc - 1);
						this.selectedCellInfo.Current.X2 = Math.Min(this.selectedCellInfo.Current.X2, cc - 1);
						this.selectedCellInfo.Current.Y2 = Math.Min(this.selectedCellInfo.Current.Y2, rc - 1);
						if(this.selectedCellInfo.Multi != null) {
							for(int i = 0; i < this.selectedCellInfo.Multi.Length; i++) {
								this.selectedCellInfo.Multi[i].X1 = Math.Min(this.selectedCellInfo.Multi[i].X1, cc - 1);
								this.selectedCellInfo.Multi[i].Y1 = Math.Min(this.selectedCellInfo.Multi[i].Y1, rc - 1);
								this.selectedCellInfo.Multi[i].X2 = Math.Min(this.selectedCellInfo.Multi[i].X2, cc - 1);
								this.selectedCellInfo.Multi[i].Y2 = Math.Min(this.selectedCellInfo.Multi[i].Y2, rc - 1);
							}
						}
					}
				}
				else {
					ClearActive();
					ClearSelection(true);
				}
			}

			// This call also picks up a change of FilterVisible made since the last layout, since
			// that setter only stores the flag.
			FilterApply();
			RefreshSurface();
		}

		private void RefreshScroll() {
			if(this.dataModel != null) {
				// A page of the horizontal bar is always 4 columns.
				this.hScrollBar.LargeChange = 4;
				// GetPageRowCount reads hScrollBar.Visible from the previous pass, before
				// visibility is recalculated below.
				this.vScrollBar.LargeChange = GetPageRowCount();

				// The horizontal bar sits on the bottom edge of the surface.
				this.hScrollBar.Top = this.surface.Bottom - this.hScrollBar.Height;
				// The vertical bar starts below the header and one extra pixel, or at the surface
				// top when there is no header.
				this.vScrollBar.Top = this.surface.Top + (this.rowHeader ? this.rowHeaderHeight + 1 : 0);

				// Example: row numbers 30 wide and two fixed columns of 50 and 60 give 140, and
				// the line below moves it to 141.
				this.hScrollBar.Left = this.surface.Left + (this.rowNumbers ? this.rowNumbersWidth : 0) + (this.fixedEnabled ? SumColumnWidth(GetFixedColumnCount()) : 0);
				// A one pixel gap is left after the row numbers or fixed columns; when nothing
				// sits left of the bar it starts flush with the surface.
				this.hScrollBar.Left = this.hScrollBar.Left != this.surface.Left ? this.hScrollBar.Left + 1 : this.hScrollBar.Left;
				this.vScrollBar.Left = this.surface.Right - this.vScrollBar.Width;

				// Maximum is padded by LargeChange - 1 because a scroll bar's reachable Value is
				// Maximum - LargeChange + 1; this lets the last visible column become the first
				// shown.
				this.hScrollBar.Maximum = Math.Max(0, GetVisibleColumnCount() - 1 + this.hScrollBar.LargeChange - 1);
				// With fixed columns enabled the bar cannot scroll below the visible fixed
				// columns, as those are drawn before the scrolled ones.
				this.hScrollBar.Minimum = this.fixedEnabled ? Math.Max(GetFixedVisibleColumnCount(), 0) : 0;
				// Same padding for rows: with 50 rows and a page of 10, Maximum is 58 and the top
				// row can reach 49.
				this.vScrollBar.Maximum = Math.Max(0, this.dataModel.GetRowCount() - 1 + this.vScrollBar.LargeChange - 1);

				// The positions are pulled back into range when the model shrank; an empty model
				// gives Minimum.
				this.hScrollBar.Value = Math.Max(this.hScrollBar.Minimum, Math.Min(this.hScrollBar.Value, this.dataModel.GetColumnCount()));
				this.vScrollBar.Value = Math.Max(this.vScrollBar.Minimum, Math.Min(this.vScrollBar.Value, this.dataModel.GetRowCount() - 1));

				// Scroll bar visibility is settled in two passes: each bar's need is computed
				// first without the other, then again counting the other bar's size, because
				// showing one bar can shrink the room and force the other.
				bool sh = this.hScrollBar.Value != this.hScrollBar.Minimum || !((this.rowNumbers ? this.rowNumbersWidth : 0) + SumColumnWidth() < this.surface.Width);
				bool sv = this.vScrollBar.Value != this.vScrollBar.Minimum || !((this.rowHeader ? this.rowHeaderHeight : 0) + this.dataModel.GetRowCount() * this.rowHeight < this.surface.Height);
				sh = this.hScrollBar.Value != this.hScrollBar.Minimum || !((sv ? this.vScrollBar.Width : 0) + (this.rowNumbers ? this.rowNumbersWidth : 0) + SumColumnWidth() < this.surface.Width);
				sv = this.vScrollBar.Value != this.vScrollBar.Minimum || !((sh ? this.hScrollBar.Height : 0) + (this.rowHeader ? this.rowHeaderHeight : 0) + this.dataModel.GetRowCount() * this.rowHeight < this.surface.Height);

				this.hScrollBar.Visible = sh;
				this.vScrollBar.Visible = sv;

				// The horizontal bar spans from its left edge to the vertical bar or to the
				// surface's right edge.
				this.hScrollBar.Width = this.surface.Width - (sv ? this.vScrollBar.Width : 0) - (this.hScrollBar.Left - this.surface.Left);
				this.vScrollBar.Height = this.surface.Height - (this.rowHeader ? this.rowHeaderHeight + 1 : 0) - (sh ? this.hScrollBar.Height : 0);
			}
			else {
				this.hScrollBar.Visible = false;
				this.vScrollBar.Visible = false;
			}
		}

		private void RefreshSurface() {
			// Scroll bars come first, since the filter and editor placement below depend on the
			// scroll position.
			RefreshScroll();//01020923

			// The row number width is measured once from the digit count of the row count; -1
			// means not measured yet. Example: 1000 rows measures "1000".
			if(this.rowNumbers && this.rowNumbersWidth == -1 && this.dataModel != null) {
				// Zero rows give a width of 20.
				this.rowNumbersWidth = this.dataModel.GetRowCount() != 0 ? TextRenderer.MeasureText(this.dataModel.GetRowCount().ToString(), this.drawScheme.DrawForeRowNumbersFont).Width : 20;
			}
			if(this.filterVisible && this.columns != null) {
				for(int c = 0; c < this.columns.Count; c++) {
					GridColumn col = this.columns[c];
					if(col.Filter != null) {
						// Every filter control is hidden first, so only those of the columns drawn
						// now reappear below.
						col.Filter.Control.Visible = false;
					}
				}
				int[] cols = GetVisibleColumnArray();
				int x = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0);
				for(int i = 0; i < cols.Length; i++) {
					GridColumn col = this.columns[cols[i]];
					if(col.Visible) {
						if(col.Filter != null) {
							col.Filter.Control.Visible = true;
							// The filter control sits in the strip above the surface, aligned with
							// its column.
							col.Filter.Control.Bounds = new Rectangle(x, this.surface.Y - this.filterHeight, col.Width, this.filterHeight);
						}
						x += col.Width;
					}
				}
			}
			if(this.editorCellInfo != null && this.editorCellInfo.Editor != null && this.editorCellInfo.Editor.Control != null) {
				// After scrolling or resizing, the open editor is moved back over its cell,
				// clipped to the surface.
				Rectangle r = GetSurfaceCellRectangle(this.editorCellInfo.X, this.editorCellInfo.Y);
				if(this.editorCellInfo.Editor.Control.Bounds != r) {
					this.editorCellInfo.Editor.Control.Bounds = r;
				}
			}
			RefreshGraphic();
		}

		private void RefreshGraphic() {
			if(this.drawForceRefresh) {
				// base.Refresh repaints without the layout pass in Grid.Refresh; that pass ends in
				// RefreshGraphic again and would recurse.
				base.Refresh();
			}
			else {
				this.Invalidate();
			}
		}

		/// <summary>
		/// Scrolls so that cell (x, y) is inside the surface. First the left or top edge is brought
		/// into view, then the right or bottom edge, without pushing the cell's own left or top
		/// edge out again.
		/// </summary>
		private void EnsureVisible(int x, int y) {
			// Nothing is scrolled while the control has no size. hv and vv collect the target
			// positions, which are applied only once at the end.
			if(Width > 0 && Height > 0) {
				int hv = this.hScrollBar.Value;
				int vv = this.vScrollBar.Value;
				Rectangle r = GetCellRectangle(x, y);
				// The cell starts left of the scrolled area, behind the row numbers or fixed
				// columns.
				if(r.X < this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + (this.fixedEnabled ? SumFixedColumnWidth() : 0)) {
					int w = r.X - (this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + (this.fixedEnabled ? SumFixedColumnWidth() : 0));
					int s = hv;
					// Steps back over visible columns, adding their widths until the hidden part
					// of the cell (w below zero) is covered; s counts scroll positions.
					for(int i = GetVisibleColumnIndex(s); w < 0 && i > 0; ) {
						i--;
						GridColumn col = this.columns[i];
						if(col.Visible) {
							w += col.Width;
							s--;
						}
					}
					hv = Math.Max(this.hScrollBar.Minimum, s);
				}
				else if(r.X > this.surface.Right - (this.vScrollBar.Visible ? this.vScrollBar.Width : 0)) {
					int w = this.surface.Right - (this.vScrollBar.Visible ? this.vScrollBar.Width : 0) - r.X;
					int s = hv;
					for(int i = GetVisibleColumnIndex(s); w < 0 && i < GetVisibleColumnCount() && i + 1 < this.columns.Count; ) {
						i++;
						GridColumn col = this.columns[i];
						if(col.Visible) {
							w += col.Width;
							s++;
						}
					}
					hv = Math.Max(this.hScrollBar.Minimum, Math.Min(GetVisibleColumnCount() - 1, s));
				}
				if(r.Y < this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0)) {
					// Example: header 25, row height 20, surface Y 0 and the cell at y 5 give h =
					// -20; one step back scrolls up by one row.
					int h = r.Y - (this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0));
					int i = vv;
					while(h < 0 && i > 0) {
						h += this.rowHeight;
						i--;
					}
					vv = Math.Max(this.vScrollBar.Minimum, i);
				}
				else if(r.Y > this.surface.Bottom - (this.hScrollBar.Visible ? this.hScrollBar.Height : 0)) {
					// The same from the bottom: each step forward adds one row height until the
					// cell's top fits above the horizontal bar.
					int h = this.surface.Bottom - (this.hScrollBar.Visible ?  this.hScrollBar.Height : 0) - r.Y;
					int i = vv;
					while(h < 0 && i < this.dataModel.GetRowCount()) {
						h += this.rowHeight;
						i++;
					}
					// Clamped so the top row stays within the model.
					vv = Math.Max(this.vScrollBar.Minimum, Math.Min(this.dataModel.GetRowCount() - 1, i));
				}
				r = GetCellRectangle(x, y);
				// The cell rectangle is one pixel larger here so the border line drawn at Right
				// and Bottom also fits the surface.
				r = new Rectangle(r.X, r.Y, r.Width + 1, r.Height + 1);//+1stupido...wal co z tym, czemu obliczone bounds do prostokąta nie pasują jak pasować powinny;p
				if(r.Right > this.surface.Right - (this.vScrollBar.Visible ? this.vScrollBar.Width : 0)) {
					int w = this.surface.Right - (this.vScrollBar.Visible ? this.vScrollBar.Width : 0) - r.Right;
					int s = hv;
					for(int i = GetVisibleColumnIndex(s); w < 0 && s < x && i < GetVisibleColumnCount() && i + 1 < this.columns.Count; ) {
						i++;
						GridColumn col = this.columns[i];
						if(col.Visible) {
							w += col.Width;
							s++;
						}
					}
					// The horizontal adjustment is kept only while the cell's left edge is right
					// of the fixed area, so a cell wider than the view is not scrolled past its
					// start.
					if(r.X > this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + (this.fixedEnabled ? SumFixedColumnWidth() : 0)) {
						hv = Math.Max(this.hScrollBar.Minimum, Math.Min(GetVisibleColumnCount() - 1, s));
					}
				}
				if(r.Bottom > this.surface.Bottom - (this.hScrollBar.Visible ? this.hScrollBar.Height : 0)) {
					int h = this.surface.Bottom - (this.hScrollBar.Visible ?  this.hScrollBar.Height : 0) - r.Bottom;
					int i = vv;
					// Stops at the cell's own row, so a merged cell taller than the view keeps its
					// top row visible.
					while(h < 0 && i < y && i < this.dataModel.GetRowCount()) {
						h += this.rowHeight;
						i++;
					}
					if(r.Y > this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0)) {
						vv = Math.Max(this.vScrollBar.Minimum, Math.Min(this.dataModel.GetRowCount() - 1, i));
					}
				}
				// The editor is closed before scrolling because its control bounds belong to the
				// old position; the scroll bars are refreshed first so their ranges accept the new
				// values.
				if(hv != this.hScrollBar.Value || vv != this.vScrollBar.Value) {
					EditorCancel();
					RefreshScroll();
					if(hv != this.hScrollBar.Value) {
						this.hScrollBar.Value = hv;
					}
					if(vv != this.vScrollBar.Value) {
						this.vScrollBar.Value = vv;
					}
				}
			}
		}

		/// <summary>
		/// Every filter change starts at the top row, because filtering changes the row count. The
		/// handler is unhooked so this reset does not redraw before the model is filtered.
		/// </summary>
		private void ApplyFilter() {
			// The open editor belongs to rows that filtering may remove, so it is closed first.
			EditorCancel();
			this.vScrollBar.ValueChanged -= new EventHandler(ScrollBar_ValueChanged);
			this.vScrollBar.Value = 0;
			this.vScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);

			if(this.dataModel != null) {
				List<FilterCondition> l = new List<FilterCondition>();
				for(int c = 0; c < this.columns.Count; c++) {
					GridColumn col = this.columns[c];
					if(col.Filter != null && col.Filter.Active) {
						// Only active filters become conditions; with none active, an empty array
						// is passed to the model.
						l.Add(new FilterCondition(col.Index, col.Name, col.Filter.ConditionType, col.Filter.ConditionValue));
					}
				}
				// The model filters itself. The grid reads the new row count on the next layout
				// pass.
				this.dataModel.Filter(l.ToArray());
				RefreshSurface();
			}
		}

		/// <summary>
		/// Only the leading run of Fixed columns counts; a Fixed column after a non-fixed one is
		/// ignored. Hidden fixed columns add nothing.
		/// </summary>
		private int SumFixedColumnWidth() {
			int w = 0;
			if(this.columns != null) {
				for(int c = 0; c < this.columns.Count; c++) {
					GridColumn col = this.columns[c];
					if(!col.Fixed) {
						break;
					}
					if(col.Visible) {
						w += col.Width;
					}
				}
			}
			return w;
		}

		private int SumColumnWidth() {
			return SumColumnWidth(this.columns.Count);
		}

		/// <summary>
		/// Sums the visible columns before index. Example: widths 50, 40 (hidden) and 60 give 50
		/// for index 2.
		/// </summary>
		private int SumColumnWidth(int index) {//0701191001
			int w = 0;
			if(this.columns != null) {
				for(int c = 0; c < index; c++) {
					GridColumn col = this.columns[c];
					if(col.Visible) {
						w += col.Width;
					}
				}
			}
			return w;
		}

		/// <summary>
		/// Indexes of the columns drawn now: visible fixed columns first, then scrolled columns
		/// from the scroll bar position until the surface width is filled.
		/// </summary>
		private int[] GetVisibleColumnArray() {
			List<int> l = new List<int>();
			int b = 0;
			int e = 0;
			int w = 0;
			if(this.fixedEnabled) {
				// e becomes the length of the leading run of Fixed columns.
				e = GetFixedColumnCount();
				if(e != b) {
					for(int c = b; c < e; c++) {
						GridColumn col = this.columns[c];
						if(col.Visible) {
							l.Add(c);
							w += col.Width;
						}
					}
				}
				// The scrolled part starts after the fixed columns even when the scroll position
				// is lower.
				b = e;//0701052121 brakowało
				e = b;
			}
			// The scroll position is turned into a real column index. Example: one fixed column
			// and scroll value 1 give GetVisibleColumnIndex(1) = 1, the first scrolled column.
			b = Math.Max(b, GetVisibleColumnIndex(this.hScrollBar.Value));
			// The scrolled columns start at width w taken by the fixed ones, so fewer of them fit.
			e = Math.Min(this.columns.Count, GetSurfaceColumnCount(b, w));
			if(e != b) {
				for(int c = b; c < e; c++) {
					if(this.columns[c].Visible) {
						l.Add(c);
					}
				}
			}
			return l.ToArray();
		}

		/// <summary>
		/// Hidden columns are left out; the horizontal scroll range is built from this count.
		/// </summary>
		private int GetVisibleColumnCount() {
			int l = 0;
			if(this.columns != null) {
				for(int c = 0; c < this.columns.Count; c++) {
					if(this.columns[c].Visible) {
						l++;
					}
				}
			}
			return l;
		}

		/// <summary>
		/// Turns a count of visible columns into a real column index, skipping hidden ones.
		/// Example: with column 1 hidden, index 2 gives 3.
		/// </summary>
		private int GetVisibleColumnIndex(int index) {
			int i = 0;
			// i walks every column while c counts the visible ones; an index beyond the visible
			// count returns the column count.
			for(int c = 0; c < index && i < this.columns.Count; i++) {
				if(this.columns[i].Visible) {
					c++;
				}
			}
			return i;
		}

		private int GetVisibleColumnWidth(int index) {
			// Sums the drawn columns left of index, fixed ones included, to find the left edge of
			// the column being resized.
			int w = 0;
			int[] cols = GetVisibleColumnArray();
			foreach(int c in cols) {
				if(c < index) {
					w += columns[c].Width;
				}
			}
			return w;
		}

		private int GetFixedColumnCount() {
			// Length of the leading run of Fixed columns, hidden ones included; 0 without columns.
			int c;
			for(c = 0; this.columns != null && c < this.columns.Count; c++) {
				if(!this.columns[c].Fixed) {
					break;
				}
			}
			return c;
		}

		private int GetFixedVisibleColumnCount() {
			int c = 0;
			int i = GetFixedColumnCount();
			// Counts the visible columns inside that run; RefreshScroll uses the result as the
			// horizontal Minimum.
			for(int j = 0; j < i; j++) {
				if(this.columns[j].Visible) {
					c++;
				}
			}
			return c;
		}

		/// <summary>
		/// Returns the index after the last column that still starts within the surface width; the
		/// last one may be only partly visible.
		/// </summary>
		private int GetSurfaceColumnCount(int index, int x) {
			if(this.columns != null) {
				// Example: surface width 300, fixed columns already taking 100, and columns of 120
				// and 120: after the first, x is 220 and the loop goes on; after the second, x is
				// 340 and it stops, so two more columns are returned.
				while(x < this.surface.Width && index < this.columns.Count) {
					GridColumn col = this.columns[index];
					if(col.Visible) {
						x += col.Width;
					}
					index++;
				}
			}
			return index;
		}

		private int GetPageRowCount() {
			// At least 1, so paging always moves even on a surface shorter than a row.
			return Math.Max(1, (this.surface.Height - (this.rowHeader ? this.rowHeaderHeight : 0) - (this.hScrollBar.Visible ? this.hScrollBar.Height : 0)) / this.rowHeight);
		}

		private int GetSurfaceRowCount(int index) {
			// One extra row is counted so a partly visible bottom row is still drawn.
			return index + Math.Max(0, (this.surface.Height - (this.rowHeader ? this.rowHeaderHeight : 0)) / rowHeight) + 1;
		}

		/// <summary>
		/// Column whose right border lies within dragColumnOffset pixels of p, i.e. a resize
		/// handle; -1 when none.
		/// </summary>
		private int GetDragColumnIndex(Point p) {
			int[] cols = GetVisibleColumnArray();
			if(cols != null) {
				int j = 0;
				// Walks the drawn columns, adding widths to x, while the left end of the handle is
				// not past the pointer.
				for(int x = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0); x + this.dragColumnOffset <= p.X && j < cols.Length; j++) { int i = cols[j];
					GridColumn col = this.columns[i];
					if(col.Visible) {
						x += col.Width;
						if(x - this.dragColumnOffset <= p.X && p.X <= x + this.dragColumnOffset) {
							return i;
						}
						else if(j == cols.Length - 1 && i == this.hScrollBar.Value && p.X + this.dragColumnOffset >= Width && Width <= x) {
							return i;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Pixel rectangle of cell (x, y) on the surface. Cells outside the scrolled window get
		/// coordinates outside the surface by adding or removing column widths from the nearest
		/// visible column.
		/// </summary>
		private Rectangle GetCellRectangle(int x, int y) {
			Rectangle r = Rectangle.Empty;
			if(this.fixedEnabled) {
				int fv = -1;
				int fe = -1;
				int vv = -1;
				int ve = -1;
				int[] cols = GetVisibleColumnArray();
				// Records the first and last drawn fixed columns (fv, fe) and the first and last
				// drawn scrolled columns (vv, ve); -1 means none.
				for(int i = 0; i < cols.Length; i++) {//0701051211
					int c = cols[i];
					if(this.columns[c].Fixed) {
						if(fv == -1) {
							fv = c;
						}
						fe = c;
					}
					else {
						if(vv == -1) {
							vv = c;
						}
						ve = c;
					}
				}
				// Fixed columns sit at their absolute position, since they never scroll.
				if(fv <= x && x <= fe) {
					r.X = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + SumColumnWidth(x);
				}
				else {
					// Adds the widths of the drawn columns before x, fixed ones included.
					r.X = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0);
					for(int i = 0; i < cols.Length; i++) {//0701051211
						int c = cols[i];
						if(c >= x) {
							break;
						}
						r.X += columns[c].Width;
					}
				}
				// Columns left of the first visible scrolled column get a negative offset from
				// that column's start.
				if(x < vv) {
					// Example: vv 5 and x 3 subtract the widths of columns 4 and 3, giving a
					// negative offset from column 5's start.
					while(x < vv && vv > 0) {
						vv--;
						r.X -= this.columns[vv].Width;
					}
				}
				else if(x > ve + 1) {
					while(x > ve + 1 && ve + 1 < this.columns.Count) {
						ve++;
						r.X += this.columns[ve].Width;
					}
				}
			}
			else {
				// Without fixed columns the position is the width before x minus the width already
				// scrolled off.
				r.X = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + SumColumnWidth(x) - SumColumnWidth(GetVisibleColumnIndex(this.hScrollBar.Value));
			}
			// Rows above the scroll position get negative offsets. Example: row 3, scroll 5,
			// header 25, row height 20 and surface Y 0 give 25 - 40 = -15.
			r.Y = this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0) + (y - this.vScrollBar.Value) * this.rowHeight;
			r.Width = this.columns[x].Width;
			// Height covers the whole merged span starting at y.
			r.Height = GetRowSpan(x, y) * this.rowHeight;
			return r;
		}

		private Rectangle GetSurfaceCellRectangle(int x, int y) {
			Rectangle r = GetCellRectangle(x, y);
			return ShrinkRectangleToSurface(r);
		}

		/// <summary>
		/// Only the right and bottom edges are clipped. Example: a cell from x 250 that is 100 wide
		/// on a surface ending at 300 gets width 50.
		/// </summary>
		private Rectangle ShrinkRectangleToSurface(Rectangle r) {
			if(r.Right > this.surface.Right) {
				r.Width = this.surface.Right - r.X;
			}
			if(r.Bottom > this.surface.Bottom) {//0701310733
				r.Height = this.surface.Bottom - r.Y;
			}
			return r;
		}

		private bool BeginEdit(int x, int y) {
			return BeginEdit(x, y, GetSurfaceCellRectangle(x, y));
		}

		/// <summary>
		/// The editor control is added as a child and placed over the cell; its events close the
		/// editor on accept or cancel.
		/// </summary>
		private bool BeginEdit(int x, int y, Rectangle r) {
			// Both checks must pass: the column must be Editable and GetEditor must return an
			// editor.
			if(this.columns[x].Editable) {
				IValueEditor e = GetEditor(x, y);
				if(e != null) {
					this.editorCellInfo = new EditorInfo();
					this.editorCellInfo.Editor = e;
					this.editorCellInfo.X = x;
					this.editorCellInfo.Y = y;
					// The editor is loaded with the stored value before it is shown.
					e.Value = GetValue(x, y);
					e.Control.Bounds = r;
					// As a child control the editor is drawn above the painted surface.
					this.Controls.Add(e.Control);
					e.Control.Focus();
					// Accept or cancel from the editor reaches Editor_OnEditEvent. The editor
					// object comes from the column, so the same one is reused each time it opens.
					e.OnEditEvent += new EditEvent(Editor_OnEditEvent);
					e.BeginEdit();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Focus returns to the grid only when the grid or the editor had it, so closing an editor
		/// does not take focus from other controls.
		/// </summary>
		private void EditorCancel() {
			if(this.editorCellInfo != null) {
				// Read before the control is removed, because removing it changes where the focus
				// is.
				bool f = Focused || this.editorCellInfo.Editor.Control.Focused;
				// Unhooked so the next BeginEdit on the same reused editor does not add a second
				// handler.
				this.editorCellInfo.Editor.OnEditEvent -= new EditEvent(Editor_OnEditEvent);
				this.Controls.Remove(this.editorCellInfo.Editor.Control);
				this.editorCellInfo = null;
				if(f) {
					Focus();
				}
			}
		}

		/// <summary>
		/// Adds or removes filter controls to match filterVisible; FilterRegistered prevents adding
		/// one twice.
		/// </summary>
		private void FilterApply() {
			if(this.columns != null) {
				for(int c = 0; c < this.columns.Count; c++) {
					GridColumn col = this.columns[c];
					if(col.Filter != null) {
						if(this.filterVisible) {
							if(!col.FilterRegistered) {
								FilterAdd(col);
							}
						}
						else {
							if(col.FilterRegistered) {
								FilterRemove(col, col.Filter);
							}
						}
					}
				}
			}
		}

		private void FilterAdd(GridColumn c) {
			if(c != null && c.Filter != null) {
				// The control starts hidden with empty bounds; RefreshSurface places and shows it.
				c.Filter.Control.Bounds = Rectangle.Empty;
				c.Filter.Control.Visible = false;
				// Tab order among the filter controls follows the column order.
				c.Filter.Control.TabIndex = c.Index;
				this.Controls.Add(c.Filter.Control);
				c.Filter.OnFilterEvent += new FilterEvent(Filter_OnFilterEvent);
				c.FilterRegistered = true;
			}
		}

		/// <summary>
		/// Takes the filter separately from the column, so a filter object other than c.Filter can
		/// be detached.
		/// </summary>
		private void FilterRemove(GridColumn c, IFilterEditor filter) {
			if(c != null && filter != null) {
				this.Controls.Remove(filter.Control);
				filter.OnFilterEvent -= new FilterEvent(Filter_OnFilterEvent);
				c.FilterRegistered = false;
			}
		}

		private void FilterCancel() {
			if(this.columns != null) {
				bool f = Focused;
				// Focus is kept on the grid when any removed filter control had it.
				for(int c = 0; c < this.columns.Count; c++) {
					GridColumn col = this.columns[c];
					if(col.Filter != null && col.FilterRegistered) {
						f |= col.Filter.Control.Focused;
						this.Controls.Remove(col.Filter.Control);
						col.Filter.OnFilterEvent -= new FilterEvent(Filter_OnFilterEvent);
						col.FilterRegistered = false;
					}
				}
				if(f) {
					Focus();
				}
			}
		}

		private void Editor_OnEditEvent(IValueEditor editor, EditEventArgs e) {
			// Any event type other than Accept closes the editor without writing.
			if(e.Type == EditType.Accept) {
				SetEditorValue();
			}
			EditorCancel();
		}

		private object GetValue(int x, int y) {
			if(this.dataModel != null) {
				// The model takes the row first and the column second, the opposite of the grid's
				// x and y order.
				return this.dataModel.GetDataAt(y, x);
			}
			return null;
		}

		private void SetValue(object value, int x, int y) {//0702080804
			// DataModelChanged is raised only when the model accepts the value.
			if(this.dataModel != null && this.dataModel.SetDataAt(value, y, x)) {
				CallOnDataModelChanged(new DataModelEventArgs(x, y));
			}
		}

		/// <summary>
		/// Writes the editor value to its cell; when the model refuses, the editor shows the stored
		/// value again. The value is then also written to each other row of a merged cell.
		/// </summary>
		private void SetEditorValue() {
			if(this.dataModel != null && this.editorCellInfo != null) {
				// Read before writing; 1 for cells without merging, so the loop below then writes
				// nothing.
				int rowSpan = GetRowSpan(this.editorCellInfo.X, this.editorCellInfo.Y);
				if(this.dataModel.SetDataAt(this.editorCellInfo.Editor.Value, this.editorCellInfo.Y, this.editorCellInfo.X)) {
					CallOnDataModelChanged(new DataModelEventArgs(this.editorCellInfo.X, this.editorCellInfo.Y));
				}
				else {
					this.editorCellInfo.Editor.Value = GetValue(this.editorCellInfo.X, this.editorCellInfo.Y);
				}
				// Starts at 1 because the top row was written above.
				for(int y = 1; y < rowSpan; y++) {
					SetValue(this.editorCellInfo.Editor.Value, this.editorCellInfo.X, this.editorCellInfo.Y + y);
				}
			}
		}

		private void ApplyActiveSelection(bool evt) {
			// Turns the active cell into a synthetic cell click. SelectMode.Normal lacks
			// SelectionFollowActive, so in that mode key moves leave the selection as it is.
			if(this.activeCellInfo != null && (this.selectionMode & SelectMode.CanSelectCell) > 0 && (this.selectionMode & SelectMode.SelectionFollowActive) > 0) {
				ClickInfo i = new ClickInfo();
				i.X = this.activeCellInfo.X;
				i.Y = this.activeCellInfo.Y;
				i.Cell = true;
				SelectionClick(i, evt);
			}
		}

		private CellInfo GetCellInfo(Point p) {
			// p holds a column and row index, not pixels.
			CellInfo i = new CellInfo();
			if(this.dataModel != null) {
				Rectangle r = Rectangle.Empty;
				// Row -1 stands for the header strip; it only gets bounds when the header is
				// shown.
				if(p.Y == -1) {
					if(this.rowHeader) {
						r.Y = this.surface.Y;
						r.Height = this.rowHeaderHeight;
						i.Visible = true;
					}
				}
				else if(0 <= p.Y && p.Y <= this.dataModel.GetRowCount()) {
					// Rows shown, plus one for the partly visible bottom row.
					int hc = (this.surface.Height - (this.rowHeader ? this.rowHeaderHeight : 0)) / this.rowHeight + 1;
					if(this.vScrollBar.Value <= p.Y && p.Y <= this.vScrollBar.Value + hc) {
						r.Y = this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0) + (p.Y - this.vScrollBar.Value) * this.rowHeight;
						r.Height = this.rowHeight;
						i.Visible = true;
					}
				}
				// Column -1 stands for the row number column.
				if(p.X == -1) {
					if(this.rowNumbers) {
						r.X = this.surface.X;
						r.Width = this.rowNumbersWidth;
						i.Visible = true;
					}
					else {
						i.Visible = false;
					}
				}
				else if(0 <= p.X && p.X < this.dataModel.GetColumnCount()) {
					if(this.columns[p.X].Visible) {
						int[] bs = GetVisibleColumnArray();
						// Only columns drawn now get bounds.
						if(Array.IndexOf(bs, p.X) != -1) {
							int j = 0;
							r.X = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0);
							while(j < bs.Length) {
								int c = bs[j];
								if(this.columns[c].Visible) {
									r.Width = this.columns[c].Width;
									if(c == p.X) {
										break;
									}
									r.X += r.Width;
								}
								j++;
							}
							i.Visible = true;
						}
						else {
							i.Visible = false;
						}
					}
				}
				else {
					i.Visible = false;
				}
				if(i.Visible) {
					i.Bounds = r;
					// A merged cell gets the bounds of its whole span before clipping.
					ApplyClickSpan(i, p.X, p.Y);
					i.Bounds = ShrinkRectangleToSurface(i.Bounds);
				}
			}
			return i;
		}

		private ClickInfo GetClickInfo(Point e) {
			ClickInfo i = new ClickInfo();
			if(this.dataModel != null) {
				Rectangle r = Rectangle.Empty;
				// A click above the header's bottom edge counts as a header click.
				if(this.rowHeader && e.Y < this.surface.Y + this.rowHeaderHeight) {
					i.Header = true;
					r.Y = this.surface.Y;
				}
				else {
					// A click in the row number column still gets a row index, so row selection
					// works.
					if(this.rowNumbers && e.X < this.surface.X + this.rowNumbersWidth) {
						i.RowNumber = true;
					}
					// Integer division maps a pixel to a row; clicks below the last row are
					// clamped to it and flagged Bottom.
					i.Y = this.vScrollBar.Value + (e.Y - this.surface.Y - (this.rowHeader ? this.rowHeaderHeight : 0)) / this.rowHeight;
					if(i.Y >= this.dataModel.GetRowCount()) {
						i.Bottom = true;
						i.Y = this.dataModel.GetRowCount() - 1;
					}
					// Example: scroll 10, header 25, row height 20, surface Y 0 and a click at y
					// 70 give row 10 + 45 / 20 = 12, whose top is 25 + 2 * 20 = 65.
					r.Y = this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0) + (i.Y - this.vScrollBar.Value) * this.rowHeight;
				}
				r.Height = this.rowHeight;
				if(i.RowNumber) {
					i.X = -1;
					r.X = this.surface.X;
					r.Width = this.rowNumbersWidth;
				}
				else {
					int[] cols = GetVisibleColumnArray();
					int j = 0;
					r.X = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0);
					// Walks the drawn columns, accumulating widths until the click falls inside
					// one.
					while(r.X < e.X && j < cols.Length) {
						i.X = cols[j];
						if(this.columns[i.X].Visible) {
							r.Width = this.columns[i.X].Width;
							if(e.X < r.Right) {
								break;
							}
							r.X += r.Width;
						}
						j++;
					}
					if(j < cols.Length) {
						if(i.X != -1) {
							i.Fixed = this.columns[i.X].Fixed;
						}
					}
					else {
						// A click past the last drawn column is treated as beyond the grid and
						// marked Right below.
						i.X = this.dataModel.GetColumnCount();
					}
				}
				// Clicks past the last column are clamped to it and lose their header, fixed and
				// row number flags, so they count as outside the grid.
				if(i.X >= this.dataModel.GetColumnCount()) {
					i.Right = true;
					i.Fixed = false;
					i.Header = false;
					i.RowNumber = false;
					i.X = this.dataModel.GetColumnCount() - 1;
				}
				i.Bounds = r;
				// Only a plain data cell counts as Cell; fixed, header, row number and outside
				// clicks do not.
				i.Cell = !i.Fixed && !i.Header && !i.RowNumber && !i.Right && !i.Bottom;
				// A click inside a merged cell is moved to the span's top row and its bounds cover
				// the whole span.
				ApplyClickSpan(i);
				i.Bounds = ShrinkRectangleToSurface(i.Bounds);
			}
			return i;
		}

		private void Filter_OnFilterEvent(IFilterEditor editor, FilterEventArgs e) {
			// Any change of any filter re-filters the whole model.
			ApplyFilter();
		}

		/// <summary>
		/// Luma weights 0.30, 0.59, 0.11, raised by 8 and capped at 255. Example: pure red gives 76
		/// + 8 = 84.
		/// </summary>
		private Color ToGrayscale(Color c) {
			// The cap matters for light colours: white gives 255 + 8 = 263, which is capped to
			// 255.
			int g = Math.Min(255, (int)(c.R * 0.30 + c.G * 0.59 + c.B * 0.11) + 8);//0701241539
			return Color.FromArgb(g, g, g);
		}

		/// <summary>
		/// The scheme in use is a copy of drawScheme: plain when enabled and focused (or dimming is
		/// off), selection colours greyed when unfocused, all colours greyed when disabled.
		/// </summary>
		private void ApplyScheme() {
			// Each call builds a new copy, so changes made directly to currentScheme last only
			// until the next call.
			if(Enabled || !this.drawSchemeEnableChange) {
				if(Focused || !this.drawSchemeFocusChange) {
					this.currentScheme = this.drawScheme.GetCopy();//0701310815
				}
				else {
					this.currentScheme = this.drawScheme.GetCopy();
					// Unfocused: only the active, selection and header or row number selection
					// colours are greyed.
					this.currentScheme.DrawBackActiveBrush.Color = ToGrayscale(this.currentScheme.DrawBackActiveBrush.Color);
					this.currentScheme.DrawBackHeaderSelectFromColor = ToGrayscale(this.currentScheme.DrawBackHeaderSelectFromColor);//080301
					this.currentScheme.DrawBackHeaderSelectToColor = ToGrayscale(this.currentScheme.DrawBackHeaderSelectToColor);//080301
					this.currentScheme.DrawBackRowNumberSelectFromColor = ToGrayscale(this.currentScheme.DrawBackRowNumberSelectFromColor);//080301
					this.currentScheme.DrawBackRowNumberSelectToColor = ToGrayscale(this.currentScheme.DrawBackRowNumberSelectToColor);//080301
					this.currentScheme.DrawBackSelectBrush.Color = ToGrayscale(this.currentScheme.DrawBackSelectBrush.Color);
					this.currentScheme.DrawForeHeaderSelectBrush.Color = ToGrayscale(this.currentScheme.DrawForeHeaderSelectBrush.Color);
					this.currentScheme.DrawForeRowNumberSelectBrush.Color = ToGrayscale(this.currentScheme.DrawForeRowNumberSelectBrush.Color);
				}
			}
			else {
				this.currentScheme = this.drawScheme.GetCopy();
				// Disabled: every brush, pen and gradient colour of the copy is greyed.
				this.currentScheme.DrawBackBrush.Color = ToGrayscale(this.currentScheme.DrawBackBrush.Color);
				this.currentScheme.DrawBackSelectBrush.Color = ToGrayscale(this.currentScheme.DrawBackSelectBrush.Color);
				this.currentScheme.DrawBackActiveBrush.Color = ToGrayscale(this.currentScheme.DrawBackActiveBrush.Color);
				this.currentScheme.DrawBackFixedColumnBrush.Color = ToGrayscale(this.currentScheme.DrawBackFixedColumnBrush.Color);
				this.currentScheme.DrawForeBrush.Color = ToGrayscale(this.currentScheme.DrawForeBrush.Color);
				this.currentScheme.DrawActiveBorderPen.Color = ToGrayscale(this.currentScheme.DrawActiveBorderPen.Color);
				this.currentScheme.DrawBorderPen.Color = ToGrayscale(this.currentScheme.DrawBorderPen.Color);
				this.currentScheme.DrawHeaderBorderPen.Color = ToGrayscale(this.currentScheme.DrawHeaderBorderPen.Color);
				this.currentScheme.DrawRowNumbersHeaderPen.Color = ToGrayscale(this.currentScheme.DrawRowNumbersHeaderPen.Color);
				this.currentScheme.DrawForeHeaderBrush.Color = ToGrayscale(this.currentScheme.DrawForeHeaderBrush.Color);
				this.currentScheme.DrawForeHeaderSelectBrush.Color = ToGrayscale(this.currentScheme.DrawForeHeaderSelectBrush.Color);
				this.currentScheme.DrawBackHeaderFromColor = ToGrayscale(this.currentScheme.DrawBackHeaderFromColor);
				this.currentScheme.DrawBackHeaderToColor = ToGrayscale(this.currentScheme.DrawBackHeaderToColor);
				this.currentScheme.DrawBackHeaderFixedFromColor = ToGrayscale(this.currentScheme.DrawBackHeaderFixedFromColor);
				this.currentScheme.DrawBackHeaderFixedToColor = ToGrayscale(this.currentScheme.DrawBackHeaderFixedToColor);
				this.currentScheme.DrawBackHeaderHighlightFromColor = ToGrayscale(this.currentScheme.DrawBackHeaderHighlightFromColor);
				this.currentScheme.DrawBackHeaderHighlightToColor = ToGrayscale(this.currentScheme.DrawBackHeaderHighlightToColor);
				this.currentScheme.DrawBackHeaderSelectFromColor = ToGrayscale(this.currentScheme.DrawBackHeaderSelectFromColor);
				this.currentScheme.DrawBackHeaderSelectToColor = ToGrayscale(this.currentScheme.DrawBackHeaderSelectToColor);
				this.currentScheme.DrawForeRowNumberBrush.Color = ToGrayscale(this.currentScheme.DrawForeRowNumberBrush.Color);
				this.currentScheme.DrawForeRowNumberSelectBrush.Color = ToGrayscale(this.currentScheme.DrawForeRowNumberSelectBrush.Color);
				this.currentScheme.DrawBackRowNumberFromColor = ToGrayscale(this.currentScheme.DrawBackRowNumberFromColor);
				this.currentScheme.DrawBackRowNumberToColor = ToGrayscale(this.currentScheme.DrawBackRowNumberToColor);
				this.currentScheme.DrawBackRowNumberHighlightFromColor = ToGrayscale(this.currentScheme.DrawBackRowNumberHighlightFromColor);
				this.currentScheme.DrawBackRowNumberHighlightToColor = ToGrayscale(this.currentScheme.DrawBackRowNumberHighlightToColor);
				this.currentScheme.DrawBackRowNumberSelectFromColor = ToGrayscale(this.currentScheme.DrawBackRowNumberSelectFromColor);//080301
				this.currentScheme.DrawBackRowNumberSelectToColor = ToGrayscale(this.currentScheme.DrawBackRowNumberSelectToColor);//080301
			}
		}

		private void ClearSelection(bool evt) {
			// Column and row selections are cleared silently; the event is raised only when a cell
			// selection existed and evt is true.
			this.selectedColumnInfo = null;
			this.selectedRowInfo = null;
			if(this.selectedCellInfo != null) {
				this.selectedCellInfo = null;
				if(evt) {
					CallOnSelectionChanged(new SelectionEventArgs(-1, -1));
				}
			}
		}

		private int GetRowSpan(int x, int y) {
			// 1 unless the column takes part in merging and a span model is set.
			return (this.dataSpanModel != null && -1 < x && -1 < y && this.columns != null && x < this.columns.Count && this.columns[x].RowSpan) ? this.dataSpanModel.GetRowSpanAt(y, x) : 1;
		}

		private int GetRowSpanTop(int x, int y) {
			// Row 0 is always its own top, so y must be above 0; columns without RowSpan or
			// without a span model answer y unchanged.
			if(this.dataSpanModel != null && 0 <= x && 0 < y && this.columns != null && x < this.columns.Count && this.columns[x].RowSpan) {
				int a = 0;
				int i, l;
				while(true) {
					// Binary search on the span model: finds the last probe row whose span does
					// not yet reach y, so the linear walk below starts near y. Example: y=10, a=0
					// probes row 5 first; if that row spans 1, a becomes 5.
					i = a + y + 1 >> 1;
					l = this.dataSpanModel.GetRowSpanAt(i, x);
					if(i + l > y) {
						break;
					}
					a = i;
				}
				// Walks span by span from a; the first span whose last row (a + l - 1) is at or
				// past y holds y and its top row is returned.
				while(a < y) {
					l = this.dataSpanModel.GetRowSpanAt(a, x);
					if(a + l - 1 >= y) {
						return a;
					}
					a += l;
				}
			}
			return y;
		}

		private void ApplyClickSpan(CellInfo info, int x, int y) {
			// Header and row number cells, given as -1, keep their single row bounds.
			if(this.dataSpanModel != null && x != -1 && y != -1) {
				y = GetRowSpanTop(x, y);
				info.Bounds = new Rectangle(info.Bounds.X, this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0) + (y - this.vScrollBar.Value) * this.rowHeight, info.Bounds.Width, this.rowHeight * GetRowSpan(x, y));
			}
		}

		private void ApplyClickSpan(ClickInfo info) {
			// Only plain cell clicks are moved to the span top; header, fixed and row number
			// clicks keep one row.
			if(this.dataSpanModel != null && info.Cell) {
				info.Y = GetRowSpanTop(info.X, info.Y);
				info.RowSpan = GetRowSpan(info.X, info.Y);
				info.Bounds = new Rectangle(info.Bounds.X, this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0) + (info.Y - this.vScrollBar.Value) * this.rowHeight, info.Bounds.Width, this.rowHeight * info.RowSpan);
			}
		}

		/// <summary>
		/// Widens the selection vertically so that no merged cell is cut: the top moves up to the
		/// span top and the bottom moves down to each span end, restarting the column scan after
		/// every change until it is stable.
		/// </summary>
		private void ApplySelectSpan(CellSelection selection, int x, int y) {
			if(this.dataSpanModel != null) {
				// Anchor is written first so Top and Bottom below reflect the anchor as well as
				// the far corner.
				selection.X1 = x;
				selection.Y1 = y;
				int t = selection.Top;
				for(int c = selection.Left; c <= selection.Right; c++) {
					int ht = GetRowSpanTop(c, t);
					if(ht < t) {
						t = ht;
						// Restarts the scan from the left column, since a new top row can reveal a
						// span in an already checked column.
						c = selection.Left - 1;
					}
				}
				int b = selection.Bottom;
				for(int c = selection.Left; c <= selection.Right; c++) {
					int gr = GetRowSpan(c, b);
					if(gr > 1) {
						b += gr - 1;
						// Same restart for the bottom edge; b grows by gr - 1, e.g. a span of 3
						// starting at b adds 2 rows.
						c = selection.Left - 1;
					}
				}

				selection.Y1 = t;
				selection.Y2 = b;
			}
		}

		#region Rozsyłacz komunikatów:
		protected override void OnPaint(PaintEventArgs e) {
			if(e.Graphics != null) {
				Graphics g = e.Graphics;
				// The background handler gets the whole surface as its clip.
				DrawBackgroundEventArgs dbe = new DrawBackgroundEventArgs(this, g, this.currentScheme, this.surface);
				CallOnDrawBackground(dbe);
				if(!dbe.Handled) {
					DefaultDrawBackground(dbe);
				}
				if(this.dataModel != null) {
					int[] cols = GetVisibleColumnArray();
					// Rows are drawn from the top scroll position up to the rows that fit, plus
					// one, but not past the model's last row.
					int from = Math.Max(0, this.vScrollBar.Value);
					int to = Math.Min(this.dataModel.GetRowCount(), GetSurfaceRowCount(from));

					Rectangle r = Rectangle.Empty;
					r.X = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0);
					DrawEventArgs a = null;
					for(int i = 0; i < cols.Length; i++) {//0701051211
						int c = cols[i];
						// Rows from ar to ar2 are the active cell's span. Example: active row 6 in
						// a span starting at 5 with length 3 gives ar 5 and ar2 7.
						int ar = -1;
						int ar2 = -1;
						if(this.activeCellInfo != null && this.activeCellInfo.X == c) {
							ar = GetRowSpanTop(c, this.activeCellInfo.Y);
							ar2 = ar + GetRowSpan(c, ar) - 1;
						}
						// Cells are drawn column by column; j skips the remaining rows of a merged
						// cell after drawing it once.
						GridColumn col = this.columns[c];
						if(col.Visible) {
							// Each column starts again at the top of the row area.
							r.Y = this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0);
							r.Width = col.Width;
							for(int j = from; j < to; j++) {
								int rs = GetRowSpan(c, j);
								// A merged cell counts as selected only when the selection holds
								// its whole span.
								bool sl = this.selectedCellInfo != null && (rs < 2 ? this.selectedCellInfo.Contains(c, j) : this.selectedCellInfo.Contains(c, j, 1, rs));
								bool ac = this.activeCellInfo != null && this.activeCellInfo.X == c && ar <= j && j <= ar2;
								// A span that runs past the last drawn row is cut at the bottom of
								// the drawn range.
								r.Height = Math.Min(rs, to - j) * rowHeight;
								DrawEventArgs b = new DrawEventArgs(this, g, this.currentScheme, new DrawInfo(r, c, j, GetValue(c, j), GetFormat(c, j), ac, col.Fixed, false, sl, col.Align, col.LineAlign, col.TextWrap, SortType.None, false, rs), CellType.Cell);//0702120906
								// The active cell is kept aside and drawn last so its border is
								// not painted over by neighbours.
								if(b.Info.Active) {
									a = b;
								}
								else {
									CallOnDrawCell(b);
									if(!b.Handled) {
										DefaultDrawCell(b);
									}
								}
								r.Y += r.Height;
								// Example: a span of 3 starting at row 4 is drawn once for rows 4
								// to 6, and the next pass handles row 7.
								j += rs - 1;
							}
							r.X += col.Width;
						}
					}
					r.X = this.surface.X;
					if(this.rowNumbers) {
						r.Y = this.surface.Y + (this.rowHeader ? this.rowHeaderHeight : 0);
						r.Width = this.rowNumbersWidth;
						r.Height = this.rowHeight;
						for(int i = from; i < to; i++) {
							// Row numbers start at 1. A row is highlighted when it lies in the
							// current cell block and selected when the row selection holds it.
							DrawEventArgs b = new DrawEventArgs(this, g, this.currentScheme, new DrawInfo(r, -1, -1, i + 1, null, false, false, this.selectedCellInfo != null && this.selectedCellInfo.Current.Top <= i && i <= this.selectedCellInfo.Current.Bottom, this.selectedRowInfo != null && this.selectedRowInfo.Contains(i), GridColumn.Alignment.Right, GridColumn.LineAlignment.Middle, false, SortType.None, false, 1), CellType.RowNumber);
							CallOnDrawRowNumber(b);
							if(!b.Handled) {
								DefaultDrawRowNumber(b);
							}
							r.Y += r.Height;
						}
					}
					// Headers are drawn after the cells, so they stay on top of cells scrolled
					// into the header strip.
					r.Y = this.surface.Y;
					if(this.rowHeader) {
						if(this.rowNumbers) {
							r.Width = this.rowNumbersWidth;
							r.Height = this.rowHeaderHeight;
							// The empty corner above the row number column.
							DrawEventArgs b = new DrawEventArgs(this, g, this.currentScheme, new DrawInfo(r, -1, -1, null, null, false, false, false, false, GridColumn.Alignment.Center, GridColumn.LineAlignment.Middle, false, SortType.None, false, 1), CellType.Header);
							CallOnDrawHeader(b);
							if(!b.Handled) {
								DefaultDrawHeader(b);
							}
						}
						r.X = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0);
						r.Height = this.rowHeaderHeight;
						for(int i = 0; i < cols.Length; i++) {//0701051211
							int c = cols[i];
							GridColumn col = this.columns[c];
							if(col.Visible) {//0701180241
								r.Width = col.Width;
								// A header is highlighted when its column lies in the current cell
								// block and selected when the column selection holds it; an active
								// filter adds the filter glyph.
								DrawEventArgs b = new DrawEventArgs(this, g, this.currentScheme, new DrawInfo(r, c, -1, col.Text, null, false, col.Fixed, this.selectedCellInfo != null && this.selectedCellInfo.Current.Left <= c && c <= this.selectedCellInfo.Current.Right, this.selectedColumnInfo != null && this.selectedColumnInfo.Contains(c), col.HeaderAlign, col.HeaderLineAlign, col.HeaderWrap, col.Sort, col.Filter != null && col.Filter.Active, 1), CellType.Header);
								CallOnDrawHeader(b);
								if(!b.Handled) {
									DefaultDrawHeader(b);
								}
								r.X += r.Width;
							}
						}
					}
					// Drawn after headers and row numbers for the same reason as above.
					if(a != null) {//0701081311
						CallOnDrawCell(a);
						if(!a.Handled) {
							DefaultDrawCell(a);
						}
					}
					if(this.dragColumnWidth != -1) {
						// Preview line of a column being resized while filters are shown; the
						// width is applied on mouse up.
						int x = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + GetVisibleColumnWidth(this.dragColumn);
						// The line runs over the full surface height at the column's left edge
						// plus the previewed width.
						g.DrawLine(this.drawOfflineResize, x + this.dragColumnWidth, this.surface.Y, x + this.dragColumnWidth, this.surface.Y + this.surface.Height);
					}
				}
				// The area outside the surface, such as the filter strip above it, is painted here
				// after the cells so cell drawing cannot leave traces there.
				if(this.surface.X > 0) {
					// The margins outside the surface, such as the filter strip above it, are
					// filled last.
					g.FillRectangle(this.backBrush, 0, 0, this.surface.X, Height);
				}
				if(this.surface.Y > 0) {
					g.FillRectangle(this.backBrush, 0, 0, Width, this.surface.Y);
				}
				if(this.surface.Right < Width) {
					g.FillRectangle(this.backBrush, this.surface.Right, 0, Width - this.surface.Right, Height);
				}
				if(this.surface.Bottom < Height) {
					g.FillRectangle(this.backBrush, 0, this.surface.Bottom, Width, Height - this.surface.Bottom);
				}
				// Fills the corner square between the two scroll bars, which no control covers.
				if(this.vScrollBar.Visible && this.hScrollBar.Visible) {
					g.FillRectangle(this.backBrush, this.surface.Right - this.vScrollBar.Width, this.surface.Bottom - this.hScrollBar.Height, this.vScrollBar.Width, this.hScrollBar.Height);
				}
			}
		}

		private void DefaultDrawBackground(DrawBackgroundEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				g.FillRectangle(this.backBrush, e.Clip);
			}
		}

		private void DefaultDrawHeader(DrawEventArgs e) {
			// Back, text, then border, so the border line is drawn on top of the text.
			DefaultDrawHeaderBack(e);
			DefaultDrawHeaderFore(e);
			DefaultDrawHeaderBorder(e);
		}

		private void DefaultDrawHeaderBack(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					Brush brush = null;
					if(e.Info.Selected) {
						// Priority: selected, then fixed, then highlighted, then plain. A new
						// gradient brush is made for each header and disposed after the fill.
						brush = new LinearGradientBrush(e.Info.Clip, e.Scheme.DrawBackHeaderSelectFromColor, e.Scheme.DrawBackHeaderSelectToColor, this.backHeaderGradientType);
					}
					else if(e.Info.Fixed) {
						brush = new LinearGradientBrush(e.Info.Clip, e.Scheme.DrawBackHeaderFixedFromColor, e.Scheme.DrawBackHeaderFixedToColor, this.backHeaderGradientType);
					}
					else if(e.Info.Highlighted) {
						brush = new LinearGradientBrush(e.Info.Clip, e.Scheme.DrawBackHeaderHighlightFromColor, e.Scheme.DrawBackHeaderHighlightToColor, this.backHeaderGradientType);
					}
					else {
						brush = new LinearGradientBrush(e.Info.Clip, e.Scheme.DrawBackHeaderFromColor, e.Scheme.DrawBackHeaderToColor, this.backHeaderGradientType);
					}
					g.FillRectangle(brush, e.Info.Clip);
					brush.Dispose();
					if(e.Info.Sort != SortType.None) {
						if(e.Info.Sort == SortType.Ascending) {
							// The sort glyph sits 3 pixels from the left and 6 above the bottom;
							// the filter glyph sits 10 pixels in, beside it.
							g.DrawImage(this.drawSortAscendingBitmap, e.Info.Clip.X + 3, e.Info.Clip.Bottom - 6);
						}
						else if(e.Info.Sort == SortType.Descending) {
							g.DrawImage(this.drawSortDescendingBitmap, e.Info.Clip.X + 3, e.Info.Clip.Bottom - 6);
						}
					}
					if(e.Info.Filtered) {
						g.DrawImage(this.drawFilterEnabledBitmap, e.Info.Clip.X + 10, e.Info.Clip.Bottom - 6);
					}
				}
			}
		}

		private void DefaultDrawHeaderFore(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					Brush brush = e.Info.Selected ? e.Scheme.DrawForeHeaderSelectBrush : e.Scheme.DrawForeHeaderBrush;
					Font font = e.Scheme.DrawForeHeaderFont;
					string value = e.Info.Value != null ? e.Info.Value.ToString() : string.Empty;
					StringFormat format = new StringFormat();
					// Left and Top keep the StringFormat defaults, which align to the near edge.
					switch(e.Info.Align) {
						case GridColumn.Alignment.Left:
							break;
						case GridColumn.Alignment.Right:
							format.Alignment = StringAlignment.Far;
							break;
						case GridColumn.Alignment.Center:
							format.Alignment = StringAlignment.Center;
							break;
					}
					switch(e.Info.LineAlign) {
						case GridColumn.LineAlignment.Top:
							break;
						case GridColumn.LineAlignment.Bottom:
							format.LineAlignment = StringAlignment.Far;
							break;
						case GridColumn.LineAlignment.Middle:
							format.LineAlignment = StringAlignment.Center;
							break;
					}
					// LineLimit draws only whole lines; without wrapping the text is cut at the
					// cell edge.
					if(e.Info.TextWrap) {
						format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.LineLimit;
					}
					else {
						format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
					}
					g.DrawString(value, font, brush, e.Info.Clip, format);
				}
			}
		}

		private void DefaultDrawHeaderBorder(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					// The scheme's pen draws the header frame over its clip.
					g.DrawRectangle(e.Scheme.DrawHeaderBorderPen, e.Info.Clip);
				}
			}
		}

		private void DefaultDrawRowNumber(DrawEventArgs e) {
			DefaultDrawRowNumberBack(e);
			DefaultDrawRowNumberFore(e);
			DefaultDrawRowNumberBorder(e);
		}

		private void DefaultDrawRowNumberBack(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					// Priority: selected, then highlighted, then plain.
					Brush brush = e.Info.Selected ? new LinearGradientBrush(e.Info.Clip, e.Scheme.DrawBackRowNumberSelectFromColor, e.Scheme.DrawBackRowNumberSelectToColor, this.backRowNumbersGradientType) : e.Info.Highlighted ? new LinearGradientBrush(e.Info.Clip, e.Scheme.DrawBackRowNumberHighlightFromColor, e.Scheme.DrawBackRowNumberHighlightToColor, this.backRowNumbersGradientType) : new LinearGradientBrush(e.Info.Clip, e.Scheme.DrawBackRowNumberFromColor, e.Scheme.DrawBackRowNumberToColor, this.backRowNumbersGradientType);
					g.FillRectangle(brush, e.Info.Clip);
					brush.Dispose();
				}
			}
		}

		private void DefaultDrawRowNumberFore(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					Brush brush = e.Info.Selected ? e.Scheme.DrawForeRowNumberSelectBrush : e.Scheme.DrawForeRowNumberBrush;//080301
					Font font = e.Scheme.DrawForeRowNumbersFont;
					string value = e.Info.Value != null ? e.Info.Value.ToString() : string.Empty;
					StringFormat format = new StringFormat();
					switch(e.Info.Align) {
						case GridColumn.Alignment.Left:
							break;
						case GridColumn.Alignment.Right:
							format.Alignment = StringAlignment.Far;
							break;
						case GridColumn.Alignment.Center:
							format.Alignment = StringAlignment.Center;
							break;
					}
					switch(e.Info.LineAlign) {
						case GridColumn.LineAlignment.Top:
							break;
						case GridColumn.LineAlignment.Bottom:
							format.LineAlignment = StringAlignment.Far;
							break;
						case GridColumn.LineAlignment.Middle:
							format.LineAlignment = StringAlignment.Center;
							break;
					}
					// Row numbers never wrap.
					format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
					g.DrawString(value, font, brush, e.Info.Clip, format);
				}
			}
		}

		private void DefaultDrawRowNumberBorder(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					g.DrawRectangle(e.Scheme.DrawRowNumbersHeaderPen, e.Info.Clip);
				}
			}
		}

		private void DefaultDrawCell(DrawEventArgs e) {
			DefaultDrawCellBack(e);
			DefaultDrawCellFore(e);
			DefaultDrawCellBorder(e);
		}

		private void DefaultDrawCellBack(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					Brush brush;
					// Priority: active, then selected, then fixed, then plain, so an active cell
					// inside a selection shows the active colour.
					if(e.Info.Active) {
						brush = e.Scheme.DrawBackActiveBrush;
					}
					else if(e.Info.Selected) {
						brush = e.Scheme.DrawBackSelectBrush;
					}
					else if(e.Info.Fixed) {
						brush = e.Scheme.DrawBackFixedColumnBrush;
					}
					else {
						brush = e.Scheme.DrawBackBrush;
					}
					g.FillRectangle(brush, e.Info.Clip);
				}
			}
		}

		private void DefaultDrawCellFore(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					Brush brush = e.Scheme.DrawForeBrush;
					Font font = e.Scheme.DrawForeFont;
					// The same formatting as CopySelection, so copied text matches the screen.
					string value = e.Info.Value != null ? (e.Info.Format != null ? e.Info.Format.ToString(e.Info.Value) : e.Info.Value.ToString()) : string.Empty;
					StringFormat format = new StringFormat();
					switch(e.Info.Align) {
						case GridColumn.Alignment.Left:
							break;
						case GridColumn.Alignment.Right:
							format.Alignment = StringAlignment.Far;
							break;
						case GridColumn.Alignment.Center:
							format.Alignment = StringAlignment.Center;
							break;
					}
					switch(e.Info.LineAlign) {
						case GridColumn.LineAlignment.Top:
							break;
						case GridColumn.LineAlignment.Bottom:
							format.LineAlignment = StringAlignment.Far;
							break;
						case GridColumn.LineAlignment.Middle:
							format.LineAlignment = StringAlignment.Center;
							break;
					}
					if(e.Info.TextWrap) {
						format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.LineLimit;
					}
					else {
						format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
					}
					g.DrawString(value, font, brush, e.Info.Clip, format);
				}
			}
		}

		private void DefaultDrawCellBorder(DrawEventArgs e) {
			Graphics g = e.Graphics;
			if(g != null) {
				if(e.Info.Clip.Width > 0 && e.Info.Clip.Height > 0) {
					// GDI+ DrawRectangle covers Width + 1 pixels, so neighbouring cells share
					// border lines; EnsureVisible adds one pixel for this reason.
					if(e.Info.Active) {
						g.DrawRectangle(e.Scheme.DrawActiveBorderPen, e.Info.Clip);
					}
					else {
						g.DrawRectangle(e.Scheme.DrawBorderPen, e.Info.Clip);
					}
				}
			}
		}
		#endregion

		#region Zdarzenia:
		#region Klawiatura:
		protected override bool ProcessDialogKey(Keys keyData) {
			// Keys are handled only with the grid focused and no editor open; otherwise they pass
			// to the base class.
			if(Focused && this.editorCellInfo == null) {
				if(Control.ModifierKeys == Keys.None) {
					if(this.activeCellInfo != null) {
						// eo marks a handled key, which resets the selection to the active cell;
						// me asks to scroll the active cell into view.
						bool eo = false;
						bool me = true;
						switch(keyData) {
							case Keys.Left: {
								int x = this.activeCellInfo.X - 1;
								// Moving left onto a fixed column is refused; the active cell
								// stays put.
								if(x > -1 && this.columns[x].Fixed) {
									x++;
								}
								else {
									while(x > -1 && !this.columns[x].Visible) {
										x--;
									}
								}
								// When no visible column is found on the left, x drops to -1 and
								// is clamped to column 0.
								this.activeCellInfo.X = Math.Max(0, x);
								eo = true;
							}break;
							case Keys.Right: {
								int x = this.activeCellInfo.X + 1;
								// Same for moving right onto a fixed column.
								if(x < this.columns.Count && this.columns[x].Fixed) {
									x--;
								}
								else {
									while(x < this.columns.Count && !this.columns[x].Visible) {
										x++;
									}
								}
								// Clamped to the last model column.
								this.activeCellInfo.X = Math.Min(this.dataModel.GetColumnCount() - 1, x);
								eo = true;
							}break;
							case Keys.Up: {
								// Up jumps to the top of the span above, so merged cells are
								// passed in one step.
								this.activeCellInfo.Y = GetRowSpanTop(this.activeCellInfo.X, Math.Max(0, GetRowSpanTop(this.activeCellInfo.X, this.activeCellInfo.Y) - 1));
								eo = true;
							}break;
							case Keys.Down: {
								// Down skips the rest of the current span, then snaps to the top
								// of the next span.
								this.activeCellInfo.Y = GetRowSpanTop(this.activeCellInfo.X, Math.Min(this.dataModel.GetRowCount() - 1, this.activeCellInfo.Y + GetRowSpan(this.activeCellInfo.X, this.activeCellInfo.Y)));
								eo = true;
							}break;
							case Keys.PageUp: {
								// The view scrolls by a page itself, so me is cleared and
								// EnsureVisible is skipped.
								this.vScrollBar.Value = Math.Max(this.vScrollBar.Minimum, this.vScrollBar.Value - GetPageRowCount());
								this.activeCellInfo.Y = Math.Max(0, this.activeCellInfo.Y - GetPageRowCount());
								eo = true;
								me = false;
							}break;
							case Keys.PageDown: {
								// Caps the value at the highest reachable position of a scroll
								// bar, Maximum - LargeChange + 1.
								this.vScrollBar.Value = Math.Min(this.vScrollBar.Maximum - this.vScrollBar.LargeChange + 1, this.vScrollBar.Value + GetPageRowCount());
								this.activeCellInfo.Y = Math.Min(this.dataModel.GetRowCount() - 1, this.activeCellInfo.Y + GetPageRowCount());
								eo = true;
								me = false;
							}break;
							case Keys.Home: {
								// Home and End change the row only; the column stays.
								this.activeCellInfo.Y = 0;
								eo = true;
							}break;
							case Keys.End: {
								this.activeCellInfo.Y = this.dataModel.GetRowCount() - 1;
								eo = true;
							}break;
							case Keys.F2: {
								// The result is not checked; F2 on a non-editable cell does
								// nothing but still counts as handled.
								BeginEdit(this.activeCellInfo.X, this.activeCellInfo.Y);
								eo = true;
							}break;
						}
						if(eo) {
							// The selection is dropped and, below, rebuilt from the new active
							// cell when the mode lets the selection follow it.
							ClearSelection(true);
						}
						if(this.activeCellInfo != null) {
							ApplyActiveSelection(true);
						}
						if(me) {
							EnsureVisible(this.activeCellInfo.X, this.activeCellInfo.Y);
						}
						RefreshGraphic();
						// Returning false after a handled key stops further dialog processing.
						if(eo) {
							return false;
						}
					}
				}
				else if((keyData & Keys.Control) == Keys.Control) {
					switch(keyData & Keys.KeyCode) {
						case Keys.C: {
							if(this.selectedCellInfo != null) {
								string v = CopySelection();
								if(v != null) {
									Clipboard.SetText(v);
								}
								else {
									// The clipboard is cleared when the copy gives no text.
									Clipboard.Clear();
								}
							}
							RefreshGraphic();
						}return false;
						case Keys.D: {
							// Ctrl+D copies the active value down a single column selection to its
							// bottom row.
							if(this.activeCellInfo != null && this.selectedCellInfo != null && this.selectedCellInfo.Current.X1 == this.activeCellInfo.X && this.selectedCellInfo.Current.X2 == this.activeCellInfo.X) {
								if(this.columns[this.activeCellInfo.X].Editable) {
									object v = GetValue(this.activeCellInfo.X, this.activeCellInfo.Y);
									// Writes every row below the active one down to the block's
									// bottom; rows above the active cell in the block stay as they
									// are.
									for(int i = this.activeCellInfo.Y + 1; i <= this.selectedCellInfo.Current.Bottom; i++) {
										SetValue(v, this.activeCellInfo.X, i);
									}
								}
							}
							RefreshGraphic();
						}return false;
						case Keys.R: {
							// Ctrl+R needs a single row block on the active row.
							if(this.activeCellInfo != null && this.selectedCellInfo != null && this.selectedCellInfo.Current.Y1 == this.activeCellInfo.Y && this.selectedCellInfo.Current.Y2 == this.activeCellInfo.Y) {
								object v = GetValue(this.activeCellInfo.X, this.activeCellInfo.Y);
								for(int i = this.activeCellInfo.X + 1; i <= this.selectedCellInfo.Current.Right; i++) {
									// Ctrl+R fills right only into editable single row cells that
									// start on the active row, so merged cells are not split.
									if(this.columns[i].Editable && GetRowSpanTop(i, this.activeCellInfo.Y) == this.activeCellInfo.Y && GetRowSpan(i, this.activeCellInfo.Y) == 1) {
										SetValue(v, i, this.activeCellInfo.Y);
									}
								}
							}
							RefreshGraphic();
						}return false;
					}
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			if(Focused && this.activeCellInfo != null) {
				if(e.KeyChar == '\r') {
					// Enter asks for an editor and is marked handled even when no editor opens.
					BeginEdit(this.activeCellInfo.X, this.activeCellInfo.Y);
					e.Handled = true;
				}
				else if(char.IsLetterOrDigit(e.KeyChar)) {
					if(BeginEdit(this.activeCellInfo.X, this.activeCellInfo.Y)) {
						// The typed character is resent so it reaches the newly focused editor.
						SendKeys.Send(e.KeyChar.ToString());
					}
				}
			}
			base.OnKeyPress(e);
		}
		#endregion

		#region Kursor myszy:
		protected override void OnMouseDown(MouseEventArgs e) {
			// A right click is ignored only when MouseLeftButtonOnly is set.
			if(e.Button != MouseButtons.Right || (SelectionMode & SelectMode.MouseLeftButtonOnly) == 0) {
				if(this.columns != null) {
					// The VSplit cursor was set by OnMouseMove over a resize handle, so this press
					// starts a column resize.
					if(Cursor == Cursors.VSplit) {
						int i = GetDragColumnIndex(e.Location);
						if(i != -1) {
							this.dragColumn = i;
						}
					}
					else if(Control.ModifierKeys == Keys.None || ((Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control && (this.selectionMode & SelectMode.CanMultiSelect) != 0) && (this.selectionMode & (SelectMode.CanSelectArea | SelectMode.CanSelectColumns | SelectMode.CanSelectRows)) != 0)) {
						ClickInfo i = GetClickInfo(e.Location);
						SelectionClick(i, true);
						if(this.selectedCellInfo != null) {
							// The drag anchor is kept on Shift clicks so a Shift extension keeps
							// the first anchor.
							if(this.dragPoint.X == -1 && this.dragPoint.Y == -1 || (Control.ModifierKeys & Keys.Shift) != Keys.Shift) {
								this.dragPoint = this.selectedCellInfo != null ? new Point(i.X, i.Y) : new Point(-1, -1);
							}
						}
						else {
							this.dragPoint = new Point(-1, -1);
						}
					}
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Central selection handler for a click or the keyboard: builds the new cell area in cs,
		/// sets anchor sa for the active cell, keeps or extends selections with Shift, appends with
		/// Ctrl in multi select, then raises SelectionChanged only when the area really changed.
		/// </summary>
		private void SelectionClick(ClickInfo info, bool evt) {
			if(info != null) {
				// Only non-fixed header, row number and plain cell clicks select; other clicks go
				// to the else branch below.
				if(((info.Header && !info.Fixed) || info.RowNumber || info.Cell)) {
					CellSelection cs = new CellSelection();
					if((info.Header && (this.selectionMode & SelectMode.CanSelectColumn) > 0) || ((this.selectionMode & SelectMode.CanSelectColumn) > 0 && (this.selectionMode & SelectMode.ForceSelectColumn) > 0)) {
						cs.X1 = info.X;
						cs.Y1 = 0;
						cs.X2 = info.X;
						cs.Y2 = this.dataModel.GetRowCount() - 1;
					}
					else if((info.RowNumber && (this.selectionMode & SelectMode.CanSelectRow) > 0) || ((this.selectionMode & SelectMode.CanSelectRow) > 0 && (this.selectionMode & SelectMode.ForceSelectRow) > 0)) {
						// A row selection starts after the fixed columns. Example: 2 fixed columns
						// out of 6 give columns 2 to 5 of the clicked row.
						cs.X1 = GetFixedColumnCount();
						cs.Y1 = info.Y;
						cs.X2 = this.DataModel.GetColumnCount() - 1;
						cs.Y2 = info.Y;
					}
					else if((this.selectionMode & SelectMode.CanSelectCell) > 0) {
						cs.X1 = info.X;
						cs.Y1 = info.Y;
						cs.X2 = info.X;
						cs.Y2 = info.Y;
						// A single cell grows to cover any merged cell it belongs to.
						ApplySelectSpan(cs, info.X, info.Y);
					}
					// (-1, -1) means no active cell unless a branch below sets one.
					Point sa = new Point(-1, -1);					
					// An open editor on another cell is committed before the selection moves.
					if(this.editorCellInfo != null) {//0701090001
						if(this.editorCellInfo.X != info.X || this.editorCellInfo.Y != info.Y) {
							SetEditorValue();
							EditorCancel();
						}
					}
					bool nc = true;
					bool nr = true;
					bool nn = true;
					bool ns = true;
					// Shift extends from the active cell; nc, nr, ns and nn record which parts are
					// already set so the later steps leave them alone.
					if(this.activeCellInfo != null && Control.ModifierKeys == Keys.Shift) {
						// Shift with an active column selection extends the columns from the
						// active cell's column to the clicked one.
						if(this.selectedColumnInfo != null && this.selectedColumnInfo.Active && (this.selectionMode & SelectMode.CanSelectColumns) > 0) {
							sa.X = this.activeCellInfo.X;
							sa.Y = this.activeCellInfo.Y;
							cs.X1 = sa.X;
							cs.Y1 = 0;
							cs.X2 = info.X;
							cs.Y2 = this.dataModel.GetRowCount() - 1;
							this.selectedColumnInfo.Current.X2 = info.X;
							nc = false;
							nr = false;
							nn = false;
						}
						else if(this.selectedRowInfo != null && this.selectedRowInfo.Active && (this.selectionMode & SelectMode.CanSelectRows) > 0) {
							sa.X = this.activeCellInfo.X;
							sa.Y = this.activeCellInfo.Y;
							cs.X1 = 0;
							cs.Y1 = sa.Y;
							cs.X2 = this.dataModel.GetColumnCount() - 1;
							cs.Y2 = info.Y;
							this.selectedRowInfo.Current.Y2 = info.Y;
							nc = false;
							nr = false;
							ns = false;
						}
						else {
							if((this.selectionMode & SelectMode.ActivePresent) > 0) {
								sa.X = this.activeCellInfo.X;
								sa.Y = this.activeCellInfo.Y;
							}
							// Shift in area mode spans from the active cell to the clicked cell,
							// grown over merged cells.
							if((this.selectionMode & SelectMode.CanSelectArea) > 0) {
								cs.X1 = sa.X;
								cs.Y1 = sa.Y;
								cs.X2 = info.X;
								cs.Y2 = info.Y;
								ApplySelectSpan(cs, sa.X, sa.Y);
								nc = false;
								nr = false;
							}
						}
					}
					else if((this.selectionMode & SelectMode.ActivePresent) > 0) {
						// Without Shift the active cell moves to the first corner of the new
						// block.
						sa.X = cs.X1;
						sa.Y = cs.Y1;
					}
					// Snapshot of the old area so the change event is not raised when the area
					// stays the same.
					Selection o = null;
					if(this.selectedCellInfo != null) {
						o = this.selectedCellInfo.Current.ToSelection();
					}
					// In multi select, Ctrl appends a new block; a plain click collapses each
					// selection to a single empty block unless a Shift extension above is in
					// progress.
					if((this.selectionMode & SelectMode.CanMultiSelect) > 0) {
						if((this.selectedColumnInfo != null) && Control.ModifierKeys == Keys.Control) {
							this.selectedColumnInfo.Append();
						}
						else if(this.selectedColumnInfo != null && ns && nn) {
							this.selectedColumnInfo.Clear();
						}
						if((this.selectedRowInfo != null) && Control.ModifierKeys == Keys.Control) {
							this.selectedRowInfo.Append();
						}
						else if(this.selectedRowInfo != null && ns && nn) {
							this.selectedRowInfo.Clear();
						}
						if((this.selectedCellInfo != null) && Control.ModifierKeys == Keys.Control) {
							this.selectedCellInfo.Append();
							// Ctrl starts a new selection block, so there is nothing to compare
							// against.
							o = null;
						}
						else if(this.selectedCellInfo != null && ns && nn) {
							this.selectedCellInfo.Clear();
						}
					}
					// The column selection stays active only after a header click with
					// CanSelectColumns; active is what lets drags and Shift extend it.
					if(!info.Header || (this.selectionMode & SelectMode.CanSelectColumns) <= 0) {
						if(this.selectedColumnInfo != null) {
							this.selectedColumnInfo.Active = false;
						}
					}
					if(!info.RowNumber || (this.selectionMode & SelectMode.CanSelectRows) <= 0) {
						if(this.selectedRowInfo != null) {
							this.selectedRowInfo.Active = false;
						}
					}
					// Without Ctrl in multi select, column and row selections are dropped unless
					// Shift is extending them; with Ctrl, the newly appended blocks start empty.
					if((this.selectionMode & SelectMode.CanMultiSelect) <= 0 || Control.ModifierKeys != Keys.Control) {
						if(ns && nn) {
							this.selectedColumnInfo = null;
							this.selectedRowInfo = null;
						}
					}
					else {
						if(this.selectedColumnInfo != null) {
							this.selectedColumnInfo.Current.X1 = -1;
							this.selectedColumnInfo.Current.X2 = -1;
						}
						if(this.selectedRowInfo != null) {
							this.selectedRowInfo.Current.Y1 = -1;
							this.selectedRowInfo.Current.Y2 = -1;
						}
					}
					// Records whether anything changed, which decides the event and the repaint at
					// the end.
					bool cs2 = false;
					// By C# precedence the ForceSelectColumn part stands on its own, so it applies
					// even when nc is false or the click is not on a header.
					if(nc && info.Header && (this.selectionMode & SelectMode.CanSelectColumn) > 0 || ((this.selectionMode & SelectMode.CanSelectColumn) > 0 && (this.selectionMode & SelectMode.ForceSelectColumn) > 0)) {
						if(this.selectedColumnInfo == null || this.selectedColumnInfo.Current.X1 != info.X || this.selectedColumnInfo.Current.X2 != info.X) {
							// In the forced mode, Shift extends the column range instead of
							// starting a new one.
							if(this.selectedColumnInfo != null && (this.selectionMode & SelectMode.ForceSelectColumn) > 0 && Control.ModifierKeys == Keys.Shift) {
								this.selectedColumnInfo.Current.X2 = info.X;
							}
							else {
								if(this.selectedColumnInfo == null) {
									this.selectedColumnInfo = new ColumnSelectionInfo();
								}
								this.selectedColumnInfo.Current.X1 = info.X;
								this.selectedColumnInfo.Current.X2 = info.X;
							}
							this.selectedColumnInfo.Active = true;
							cs2 = true;
						}
					}
					if(nr && info.RowNumber && (this.selectionMode & SelectMode.CanSelectRow) > 0 || ((this.selectionMode & SelectMode.CanSelectRow) > 0 && (this.selectionMode & SelectMode.ForceSelectRow) > 0)) {
						if(this.selectedRowInfo == null || this.selectedRowInfo.Current.Y1 != info.Y || this.selectedRowInfo.Current.Y2 != info.Y) {
							if(this.selectedRowInfo != null && (this.selectionMode & SelectMode.ForceSelectRow) > 0 && Control.ModifierKeys == Keys.Shift) {
								this.selectedRowInfo.Current.Y2 = info.Y;
							}
							else {
								if(this.selectedRowInfo == null) {
									this.selectedRowInfo = new RowSelectionInfo();
								}
								this.selectedRowInfo.Current.Y1 = info.Y;
								this.selectedRowInfo.Current.Y2 = info.Y;
							}
							this.selectedRowInfo.Active = true;
							cs2 = true;
						}
					}
					// The active cell changes only with ActivePresent; an anchor of (-1, -1)
					// removes it.
					if(this.activeCellInfo == null || sa.X != this.activeCellInfo.X || sa.Y != this.activeCellInfo.Y) {
						if((this.selectionMode & SelectMode.ActivePresent) > 0) {
							if(sa.X != -1 && sa.Y != -1) {
								if(this.activeCellInfo == null) {
									this.activeCellInfo = new ActiveInfo();
								}
								this.activeCellInfo.X = sa.X;
								this.activeCellInfo.Y = sa.Y;
							}
							else {
								this.activeCellInfo = null;
							}
							cs2 = true;
						}
					}
					if(this.selectedCellInfo == null || cs.X1 != this.selectedCellInfo.Current.X1 || cs.Y1 != this.selectedCellInfo.Current.Y1 || cs.X2 != this.selectedCellInfo.Current.X2 || cs.Y2 != this.selectedCellInfo.Current.Y2) {
						if((this.selectionMode & (SelectMode.CanSelectCell | SelectMode.CanSelectArea | SelectMode.CanSelectColumn | SelectMode.CanSelectRow)) > 0) {
							// A block with all four corners -1 removes the cell selection instead
							// of storing it.
							if(cs.X1 != -1 || cs.Y1 != -1 || cs.X2 != -1 || cs.Y2 != -1) {
								if(this.selectedCellInfo == null) {
									this.selectedCellInfo = new CellSelectionInfo();
								}
								this.selectedCellInfo.Current.X1 = cs.X1;
								this.selectedCellInfo.Current.Y1 = cs.Y1;
								this.selectedCellInfo.Current.X2 = cs.X2;
								this.selectedCellInfo.Current.Y2 = cs.Y2;
							}
							else {
								this.selectedCellInfo = null;
							}
							cs2 = true;
						}
					}
					if(this.selectedCellInfo != null) {
						// Active marks a mouse selection in progress; OnMouseMove extends only
						// while it is set, and OnMouseUp clears it.
						this.selectedCellInfo.Active = true;
					}
					if(cs2 && evt) {
						// With an old block to compare, the event is raised only when the
						// normalized area differs; with none, it is raised whenever something
						// changed.
						if(this.selectedCellInfo != null && o != null) {
							if(!this.selectedCellInfo.Current.Equals(o)) {
								CallOnSelectionChanged(new SelectionEventArgs(info.X, info.Y));
							}
						}
						else {
							CallOnSelectionChanged(new SelectionEventArgs(info.X, info.Y));
						}
					}
					if(cs2) {
						RefreshGraphic();
					}
				}
				else {
					// A click past the grid edge commits any edit and drops the selection and
					// active cell.
					if(info.Bottom || info.Right) {
						// AcceptEditor does nothing when no editor is open, because both of its
						// steps check editorCellInfo.
						AcceptEditor();
					}
					if((this.selectedRowInfo != null && this.activeCellInfo != null) || this.selectedCellInfo != null) {
						ClearActive();
						ClearSelection(evt);
						RefreshGraphic();
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			if(e.Button != MouseButtons.Right || (SelectionMode & SelectMode.MouseLeftButtonOnly) == 0) {
				if(this.columns != null) {
					// Releasing the button always ends a resize cursor.
					Cursor = Cursors.Default;
					for(int c = 0; c < this.columns.Count; c++) {
						GridColumn col = this.columns[c];
						// Copies the column selection into each column's Selected flag; hidden
						// columns are never marked.
						col.Selected = col.Visible && this.selectedColumnInfo != null && this.selectedColumnInfo.Contains(c);
					}
					// Applies a previewed width once the mouse is released and reports the resize
					// once.
					if(dragColumn != -1) {
						if(this.dragColumnWidth != -1) {
							this.columns[this.dragColumn].Width = this.dragColumnWidth;
							this.dragColumnWidth = -1;
							RefreshSurface();
						}
						// Raised for every finished drag that started on a handle, including live
						// resizes whose width was already applied during the drag.
						CallOnColumnResized(new ColumnEventArgs(this.dragColumn));
						this.dragColumn = -1;
					}
					if(this.selectedCellInfo != null) {
						// Ends the drag selection, so further mouse moves no longer extend it.
						this.selectedCellInfo.Active = false;
					}
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseLeave(EventArgs e) {
			if(Cursor != Cursors.Default) {
				Cursor = Cursors.Default;
			}
			base.OnMouseLeave(e);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			if(this.columns != null) {
				if(e.Button == MouseButtons.None) {
					// Outside a drag the cursor is reset, then set to VSplit only over the border
					// of a resizable column inside the header strip.
					Cursor = Cursors.Default;
					if(this.rowHeader && this.surface.Y <= e.Y && e.Y <= this.surface.Y + this.rowHeaderHeight) {
						int i = GetDragColumnIndex(e.Location);
						if(i != -1 && this.columns[i].Resizable) {
							Cursor = Cursors.VSplit;
						}
					}
				}
				else if(e.Button == MouseButtons.Left) {
					if(Cursor == Cursors.VSplit) {
						EditorCancel();
						if(dragColumn != -1) {
							GridColumn c = this.columns[this.dragColumn];
							// Left edge of the resized column. Example: row numbers 30 and drawn
							// columns of 100 and 80 before it give x 210, so the mouse at 290
							// means width 80.
							int x = this.surface.X + (this.rowNumbers ? this.rowNumbersWidth : 0) + GetVisibleColumnWidth(this.dragColumn);
							// Width never falls below the column's MinimumWidth.
							this.dragColumnWidth = Math.Max(c.MinimumWidth, e.X - x);
							// With filters shown the width is only previewed, since applying it
							// moves the filter controls on every move.
							if(this.filterVisible) {
								RefreshGraphic();
							}
							else {
								c.Width = this.dragColumnWidth;
								RefreshSurface();
								// ColumnResizing is raised only on the live path without filters.
								CallOnColumnResizing(new ColumnEventArgs(this.dragColumn));
							}
						}
					}
					else if(Cursor == Cursors.Default && this.selectedCellInfo != null && this.selectedCellInfo.Active) {
						ClickInfo i = GetClickInfo(e.Location);
						if(i.Header || i.Fixed || i.RowNumber || i.Cell) {
							if(this.selectedColumnInfo != null && this.selectedColumnInfo.Active && (this.selectionMode & SelectMode.CanSelectColumns) > 0) {
								// Dragging cannot move the selection into the fixed columns.
								int x2 = Math.Max(GetFixedColumnCount(), i.X);
								if(this.selectedCellInfo.Current.X2 != x2) {
									Selection o = this.selectedCellInfo.Current.ToSelection();
									this.selectedCellInfo.Current.X2 = x2;
									this.selectedColumnInfo.Current.X1 = this.selectedCellInfo.Current.X1;
									this.selectedColumnInfo.Current.X2 = this.selectedCellInfo.Current.X2;
									if(!this.selectedCellInfo.Current.Equals(o)) {
										CallOnSelectionChanged(new SelectionEventArgs(i.X, i.Y));
										RefreshGraphic();
									}
								}
							}
							else if(this.selectedRowInfo != null && this.selectedRowInfo.Active && (this.selectionMode & SelectMode.CanSelectRows) > 0) {
								// Dragging over rows moves only the far row; the anchor row stays.
								if(this.selectedCellInfo.Current.Y2 != i.Y) {
									Selection o = this.selectedCellInfo.Current.ToSelection();
									this.selectedCellInfo.Current.Y2 = i.Y;
									this.selectedRowInfo.Current.Y1 = this.selectedCellInfo.Current.Y1;
									this.selectedRowInfo.Current.Y2 = this.selectedCellInfo.Current.Y2;
									if(!this.selectedCellInfo.Current.Equals(o)) {
										CallOnSelectionChanged(new SelectionEventArgs(i.X, i.Y));
										RefreshGraphic();
									}
								}
							}
							else if((this.selectionMode & SelectMode.CanSelectArea) > 0) {
								int x2 = Math.Max(GetFixedColumnCount(), i.X);
								if(this.selectedCellInfo.Current.X2 != x2 || this.selectedCellInfo.Current.Y2 != i.Y) {
									Selection o = this.selectedCellInfo.Current.ToSelection();
									// The far corner follows the mouse while X1 and Y1 stay at the
									// anchor.
									this.selectedCellInfo.Current.X2 = x2;
									this.selectedCellInfo.Current.Y2 = i.Y;
									// Spans are expanded from the drag start so merged cells stay
									// whole while dragging.
									ApplySelectSpan(this.selectedCellInfo.Current, this.dragPoint.X, this.dragPoint.Y);
									if(!this.selectedCellInfo.Current.Equals(o)) {
										CallOnSelectionChanged(new SelectionEventArgs(i.X, i.Y));
										RefreshGraphic();
									}
								}
							}
						}
					}
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e) {
			if(e.Button != MouseButtons.Right || (SelectionMode & SelectMode.MouseLeftButtonOnly) == 0) {
				if(this.columns != null) {
					if(Cursor == Cursors.VSplit) {
						int i = GetDragColumnIndex(e.Location);
						if(i != -1) {
							GridColumn col = this.columns[i];
							int w = col.Width;
							// A double click on a handle fits the column to its widest value; the
							// event and repaint follow only when the width changed.
							SetAutoColumnWidth(i);
							if(w != col.Width) {
								RefreshSurface();
								CallOnColumnResized(new ColumnEventArgs(i));
							}
						}
					}
					else {
						Point p = PointToClient(Control.MousePosition);
						ClickInfo i = GetClickInfo(p);
						if(i.Header) {
							// ColumnInfo's indexer gives null for -1, such as the corner above the
							// row numbers, hence the null check below.
							GridColumn col = this.columns[i.X];
							if(col != null && col.Sortable) {
								for(int c = 0; c < this.columns.Count; c++) {
									if(c != i.X) {
										this.columns[c].Sort = SortType.None;
									}
								}
								// Every other column loses its sort mark. A column not sorted
								// ascending becomes ascending, and an ascending one becomes
								// descending.
								col.Sort = col.Sort != SortType.Ascending ? SortType.Ascending : SortType.Descending;
								this.dataModel.Sort(col.Index, col.Sort);
								RefreshSurface();
							}
						}
						else if(i.Cell) {
							// The editor opens over the click bounds, which already cover a merged
							// cell's whole span.
							BeginEdit(i.X, i.Y, i.Bounds);
						}
					}
				}
			}
			base.OnMouseDoubleClick(e);
		}
		#endregion

		#region Inne:
		/// <summary>
		/// A column's new filter replaces the old one only when the old one is shown.
		/// </summary>
		private void Column_OnFilterChange(object source, IFilterEditor filter) {
			if(filter != null) {
				GridColumn col = (GridColumn)source;
				if(col.FilterRegistered) {
					FilterRemove(col, filter);
					FilterAdd(col);
				}
			}
		}

		private void DrawScheme_OnValueChanged(EventArgs e) {
			// The change is copied into currentScheme before the repaint.
			ApplyScheme();
			RefreshGraphic();
		}
		#endregion

		private void ScrollBar_ValueChanged(object sender, EventArgs e) {
			// Every scroll, by bar, wheel, keys or EnsureVisible, ends here; RefreshSurface
			// re-places the filter controls for the new first column and repaints.
			EditorCancel();
			RefreshSurface();
		}

		/// <summary>
		/// Layout refresh follows so the greyed scheme is painted at once.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e) {
			ApplyScheme();
			RefreshLayout();
			base.OnEnabledChanged(e);
		}

		protected override void OnGotFocus(EventArgs e) {
			// The focused colours come back when focus returns.
			ApplyScheme();
			RefreshGraphic();
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Leave, not LostFocus, commits the edit, so moving focus into the editor control does not
		/// commit it.
		/// </summary>
		protected override void OnLeave(EventArgs e) {
			if((this.editionMode & EditMode.AcceptOnLostFocus) == EditMode.AcceptOnLostFocus && this.editorCellInfo != null) {
				AcceptEditor();
			}
			base.OnLeave(e);
		}

		protected override void OnLostFocus(EventArgs e) {
			ApplyScheme();
			RefreshGraphic();
			base.OnLostFocus(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e) {
			// The wheel does nothing while the vertical bar is hidden.
			if(this.vScrollBar.Visible) {
				int v = this.vScrollBar.Value + e.Delta / -40;
				v = Math.Max(v, this.vScrollBar.Minimum);
				// Wheel delta is divided by -40, so one standard notch of 120 scrolls 3 rows; a
				// positive delta moves up.
				v = Math.Min(v, this.vScrollBar.Maximum - this.vScrollBar.LargeChange + 1);
				if(v != this.vScrollBar.Value) {
					this.vScrollBar.Value = v;
				}
			}
			base.OnMouseWheel(e);
		}

		protected override void OnSizeChanged(EventArgs e) {
			// A size change recomputes the surface and scroll bars and clamps the selections.
			RefreshLayout();
			base.OnSizeChanged(e);
		}
		#endregion

		#region Pomocnicze struktury danych:
		/// <summary>
		/// None and Normal share value 0.
		/// </summary>
		public enum EditMode {
			None = 0,
			AcceptOnLostFocus = 1,
			Normal = 0
		}

		[Flags]
		public enum SelectMode {
			None = 0,
			ActivePresent = 1,
			SelectionFollowActive = 16,
			CanSelectCell = 32,
			CanSelectArea = 64,
			CanSelectColumn = 128,
			CanSelectColumns = 256,
			CanSelectRow = 512,
			CanSelectRows = 1024,
			CanMultiSelect = 4096,
			ForceSelectColumn = 32768,
			ForceSelectRow = 65536,
			MouseLeftButtonOnly = 1048576,
			/// <summary>
			/// Normal allows every selection kind except multi select and forced modes.
			/// </summary>
			Normal = ActivePresent | CanSelectCell | CanSelectArea | CanSelectColumn | CanSelectColumns | CanSelectRow | CanSelectRows,
			/// <summary>
			/// Normal plus several blocks at once through Ctrl clicks.
			/// </summary>
			MultiSelect = Normal | CanMultiSelect
		}

		/// <summary>
		/// X and Y are the clicked column and row, or -1 and -1 when a selection was cleared.
		/// </summary>
		public class SelectionEventArgs {
			private int x;
			private int y;

			public int X {
				get {
					return this.x;
				}
			}

			public int Y {
				get {
					return this.y;
				}
			}

			public SelectionEventArgs(int x, int y) {
				this.x = x;
				this.y = y;
			}
		}

		public class ColumnEventArgs {
			private int index;

			public int Index {
				get { return this.index; }
			}

			internal ColumnEventArgs(int index) {
				this.index = index;
			}
		}

		/// <summary>
		/// ColumnsOld is null when the first model is assigned.
		/// </summary>
		public class ColumnsChangedEventArgs {
			private ColumnInfo columnsOld;
			private ColumnInfo columnsCurrent;

			public ColumnInfo ColumnsOld {
				get {
					return this.columnsOld;
				}
			}

			public ColumnInfo ColumnsCurrent {
				get {
					return this.columnsCurrent;
				}
			}

			public ColumnsChangedEventArgs(ColumnInfo columnsOld, ColumnInfo columnsCurrent) {
				this.columnsOld = columnsOld;
				this.columnsCurrent = columnsCurrent;
			}
		}

		public class DataModelEventArgs {
			private int column;
			private int row;

			public int Column {
				get { return this.column; }
			}

			public int Row {
				get { return this.row; }
			}

			public DataModelEventArgs(int column, int row) {
				this.column = column;
				this.row = row;
			}
		}

		public class ColumnInfo {
			private List<GridColumn> columns = new List<GridColumn>();

			public int Count {
				get { return this.columns.Count; }
			}

			/// <summary>
			/// Out-of-range indexes give null instead of an exception; the grid relies on this for
			/// index -1.
			/// </summary>
			public GridColumn this[int index] {
				get {
					return -1 < index && index < this.columns.Count ?
						this.columns[index] : null;
				}
			}

			/// <summary>
			/// Linear search returning the first column with that name, or null.
			/// </summary>
			public GridColumn this[string name] {
				get {
					for(int i = 0; i < this.columns.Count; i++) {
						GridColumn col = this.columns[i];
						if(col.Name == name) {
							return col;
						}
					}
					return null;
				}
			}

			/// <summary>
			/// Internal, so only the grid adds columns, in CreateLayout.
			/// </summary>
			internal void Add(GridColumn c) {
				this.columns.Add(c);
			}
		}

		public class ActiveInfo {
			private int x;
			private int y;

			public int X {
				get { return this.x; }
				internal set { this.x = value; }
			}

			public int Y {
				get { return this.y; }
				internal set { this.y = value; }
			}
		}

		public class CellInfo {
			private bool visible;
			private Rectangle bounds;

			public bool Visible {
				get { return this.visible; }
				internal set { this.visible = value; }
			}

			public Rectangle Bounds {
				get { return this.bounds; }
				internal set { this.bounds = value; }
			}
		}

		/// <summary>
		/// X and Y start at -1 and RowSpan at 1 until GetClickInfo fills them in.
		/// </summary>
		public class ClickInfo {
			private bool header;
			private bool rowNumber;
			private int rowSpan = 1;
			private bool fixed_;
			private bool cell;
			private int x = -1;
			private int y = -1;
			private bool right;
			private bool bottom;
			private Rectangle bounds;

			public bool Header {
				get { return this.header; }
				internal set { this.header = value; }
			}

			public bool RowNumber {
				get { return this.rowNumber; }
				internal set { this.rowNumber = value; }
			}

			public int RowSpan {
				get { return this.rowSpan; }
				internal set { this.rowSpan = value; }
			}

			public bool Fixed {
				get { return this.fixed_; }
				internal set { this.fixed_ = value; }
			}

			public bool Cell {
				get { return this.cell; }
				internal set { this.cell = value; }
			}

			public int X {
				get { return this.x; }
				internal set { this.x = value; }
			}

			public int Y {
				get { return this.y; }
				internal set { this.y = value; }
			}

			public bool Right {
				get { return this.right; }
				internal set { this.right = value; }
			}

			public bool Bottom {
				get { return this.bottom; }
				internal set { this.bottom = value; }
			}

			public Rectangle Bounds {
				get { return this.bounds; }
				internal set { this.bounds = value; }
			}
		}

		public class EditorInfo {
			private int x;
			private int y;
			private IValueEditor editor;

			public int X {
				get { return this.x; }
				internal set { this.x = value; }
			}

			public int Y {
				get { return this.y; }
				internal set { this.y = value; }
			}

			public IValueEditor Editor {
				get { return this.editor; }
				internal set { this.editor = value; }
			}
		}

		public class ColumnSelection {
			private int x1 = -1;
			private int x2 = -1;
			/// <summary>
			/// p.X holds Left and p.Y holds Right; both are recomputed whenever X1 or X2 is set.
			/// </summary>
			private Point p = Point.Empty;

			public int X1 {
				get { return this.x1; }
				set { this.x1 = value; Calc(); }
			}

			public int X2 {
				get { return this.x2; }
				set { this.x2 = value; Calc(); }
			}

			public int Left {
				get { return this.p.X; }
			}

			public int Right {
				get { return this.p.Y; }
			}

			public int Width {
				// Inclusive count: X1 2 and X2 5 give 4 columns.
				get { return this.p.Y - this.p.X + 1; }
			}

			private void Calc() {
				this.p.X = Math.Min(this.x1, this.x2);
				this.p.Y = Math.Max(this.x1, this.x2);
			}

			public bool Contains(int x) {
				return this.p.X <= x && x <= this.p.Y;
			}
		}

		public class ColumnSelectionInfo {
			private bool active = false;
			private ColumnSelection[] multi;

			internal bool Active {
				get { return this.active; }
				set { this.active = value; }
			}

			public ColumnSelection[] Multi {
				get { return this.multi; }
			}

			/// <summary>
			/// Current is the last block; Clear leaves exactly one, so it is never empty.
			/// </summary>
			public ColumnSelection Current {
				get { return this.multi[this.multi.Length - 1]; }
			}

			internal ColumnSelectionInfo() {
				Clear();
			}

			internal void Append() {
				// Appending copies the array with one more slot, and the new empty block becomes
				// Current.
				ColumnSelection[] m = new ColumnSelection[this.multi.Length + 1];
				this.multi.CopyTo(m, 0);
				m[m.Length - 1] = new ColumnSelection();
				this.multi = m;
			}

			public void Clear() {
				this.multi = new ColumnSelection[1];
				this.multi[0] = new ColumnSelection();
			}

			public bool Contains(int x) {
				for(int i = 0; i < this.multi.Length; i++) {
					if(this.multi[i].Contains(x)) {
						return true;
					}
				}
				return false;
			}
		}

		public class RowSelection {
			private int y1 = -1;
			private int y2 = -1;
			/// <summary>
			/// p.X holds Top and p.Y holds Bottom, recomputed on every set.
			/// </summary>
			private Point p = Point.Empty;

			public int Y1 {
				get { return this.y1; }
				set { this.y1 = value; Calc(); }
			}

			public int Y2 {
				get { return this.y2; }
				set { this.y2 = value; Calc(); }
			}

			public int Top {
				get { return this.p.X; }
			}

			public int Bottom {
				get { return this.p.Y; }
			}

			public int Height {
				// Height here is the difference, one less than the row count.
				get { return this.p.Y - this.p.X; }
			}

			private void Calc() {
				this.p.X = Math.Min(this.y1, this.y2);
				this.p.Y = Math.Max(this.y1, this.y2);
			}

			public bool Contains(int y) {
				return this.p.X <= y && y <= this.p.Y;
			}
		}

		public class RowSelectionInfo {
			private bool active = false;
			private RowSelection[] multi;

			internal bool Active {
				get { return this.active; }
				set { this.active = value; }
			}

			public RowSelection[] Multi {
				get { return this.multi; }
			}

			public RowSelection Current {
				get { return this.multi[this.multi.Length - 1]; }
			}

			internal RowSelectionInfo() {
				Clear();
			}

			internal void Append() {
				RowSelection[] m = new RowSelection[this.multi.Length + 1];
				this.multi.CopyTo(m, 0);
				m[m.Length - 1] = new RowSelection();
				this.multi = m;
			}

			public void Clear() {
				this.multi = new RowSelection[1];
				this.multi[0] = new RowSelection();
			}

			public bool Contains(int y) {
				for(int i = 0; i < this.multi.Length; i++) {
					if(this.multi[i].Contains(y)) {
						return true;
					}
				}
				return false;
			}
		}

		public class CellSelection {
			private int x1 = -1;
			private int y1 = -1;
			private int x2 = -1;
			private int y2 = -1;
			/// <summary>
			/// Normalized rectangle of the block; X1 and Y1 are the anchor, and X2 and Y2 the
			/// moving corner.
			/// </summary>
			private Rectangle r = Rectangle.Empty;

			public int X1 {
				get { return this.x1; }
				set { this.x1 = value; Calc(); }
			}

			public int Y1 {
				get { return this.y1; }
				set { this.y1 = value; Calc(); }
			}

			public int X2 {
				get { return this.x2; }
				set { this.x2 = value; Calc(); }
			}

			public int Y2 {
				get { return this.y2; }
				set { this.y2 = value; Calc(); }
			}

			public int Left {
				get { return this.r.Left; }
			}

			public int Top {
				get { return this.r.Top; }
			}

			public int Right {
				// r.Right is one past the last column, so this gives the last column index.
				// Example: X1 5 and X2 2 give Left 2 and Right 5.
				get { return this.r.Right - 1; }
			}

			public int Bottom {
				get { return this.r.Bottom - 1; }
			}

			public int Width {
				get { return this.r.Width; }
			}

			public int Height {
				get { return this.r.Height; }
			}

			private void Calc() {
				this.r.X = Math.Min(this.x1, this.x2);
				this.r.Y = Math.Min(this.y1, this.y2);
				// Width and Height are inclusive counts: X1=2, X2=5 gives width 4.
				this.r.Width = Math.Max(this.x1, this.x2) - this.r.X + 1;
				this.r.Height = Math.Max(this.y1, this.y2) - this.r.Y + 1;
			}

			public bool Contains(int x, int y) {
				// Rectangle.Contains excludes Right and Bottom, which matches the inclusive
				// indexes stored here.
				return this.r.Contains(x, y);
			}

			public bool Contains(int x, int y, int width, int height) {
				// True only when the whole span lies inside the block.
				return this.r.Contains(new Rectangle(x, y, width, height));
			}

			public bool Equals(Selection s) {
				// Compares the normalized corners, so the same area with a swapped anchor counts
				// as equal.
				return ToSelection().Equals(s);
			}

			public Selection ToSelection() {
				// Right and Bottom are exclusive in Rectangle, hence -1 to return inclusive
				// indexes.
				return new Selection(this.r.Left, this.r.Top, this.r.Right - 1, this.r.Bottom - 1);
			}
		}

		/// <summary>
		/// A plain snapshot of four corners; it is not normalized and is compared field by field.
		/// </summary>
		public class Selection {
			private int x1;
			private int y1;
			private int x2;
			private int y2;

			public int X1 {
				get { return this.x1; }
				set { this.x1 = value; }
			}

			public int Y1 {
				get { return this.y1; }
				set { this.y1 = value; }
			}

			public int X2 {
				get { return this.x2; }
				set { this.x2 = value; }
			}

			public int Y2 {
				get { return this.y2; }
				set { this.y2 = value; }
			}

			internal Selection() {
				this.x1 = -1;
				this.y1 = -1;
				this.x2 = -1;
				this.y2 = -1;
			}

			internal Selection(int x1, int y1, int x2, int y2) {
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
			}

			public bool Equals(Selection s) {
				return	x1 == s.x1 &&
						y1 == s.y1 &&
						x2 == s.x2 &&
						y2 == s.y2;
			}
		}

		public class CellSelectionInfo {
			private bool active = false;
			private CellSelection[] multi;

			internal bool Active {
				get { return this.active; }
				set { this.active = value; }
			}

			public CellSelection[] Multi {
				get { return this.multi; }
			}

			public CellSelection Current {
				get { return this.multi[this.multi.Length - 1]; }
			}

			internal CellSelectionInfo() {
				Clear();
			}

			internal void Append() {
				// The same growth pattern as the column and row versions.
				CellSelection[] m = new CellSelection[this.multi.Length + 1];
				this.multi.CopyTo(m, 0);
				m[m.Length - 1] = new CellSelection();
				this.multi = m;
			}

			public void Clear() {
				this.multi = new CellSelection[1];
				this.multi[0] = new CellSelection();
			}

			public bool Contains(int x, int y) {
				for(int i = 0; i < this.multi.Length; i++) {
					if(this.multi[i].Contains(x, y)) {
						return true;
					}
				}
				return false;
			}

			public bool Contains(int x, int y, int width, int height) {
				for(int i = 0; i < this.multi.Length; i++) {
					if(this.multi[i].Contains(x, y, width, height)) {
						return true;
					}
				}
				return false;
			}
		}

		public class DrawScheme : IDisposable {
			public delegate void ValueChanged(EventArgs e);
			/// <summary>
			/// Every setter except DrawActiveBorderPen raises this. Changing a brush's Color in
			/// place skips the setters and raises nothing; Refresh raises the event explicitly.
			/// </summary>
			public event ValueChanged OnValueChanged;//0701026001

			private SolidBrush drawBackBrush = new SolidBrush(Color.FromArgb(255, 255, 255));
			private SolidBrush drawBackSelectBrush = new SolidBrush(Color.FromArgb(234, 236, 245));
			private SolidBrush drawBackActiveBrush = new SolidBrush(Color.FromArgb(253, 233, 156));
			private SolidBrush drawBackFixedColumnBrush = new SolidBrush(Color.FromArgb(242, 248, 252));
			private SolidBrush drawForeBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
			private Pen drawBorderPen = new Pen(Color.FromArgb(208, 215, 229));
			private Pen drawActiveBorderPen = new Pen(Color.FromArgb(208, 215, 229));//080301
			private Pen drawHeaderBorderPen = new Pen(Color.FromArgb(158, 182, 206));
			private Pen drawRowNumbersHeaderPen = new Pen(Color.FromArgb(158, 182, 206));
			private SolidBrush drawForeHeaderBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
			private SolidBrush drawForeHeaderSelectBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
			private Color drawBackHeaderFromColor = Color.FromArgb(249, 252, 253);
			private Color drawBackHeaderToColor = Color.FromArgb(211, 219, 233);
			private Color drawBackHeaderFixedFromColor = Color.FromArgb(227, 242, 249);
			private Color drawBackHeaderFixedToColor = Color.FromArgb(188, 204, 232);
			private Color drawBackHeaderHighlightFromColor = Color.FromArgb(224, 245, 252);
			private Color drawBackHeaderHighlightToColor = Color.FromArgb(187, 204, 232);
			private Color drawBackHeaderSelectFromColor = Color.FromArgb(248, 215, 155);//080301
			private Color drawBackHeaderSelectToColor = Color.FromArgb(241, 193, 95);//080301
			private SolidBrush drawForeRowNumberBrush = new SolidBrush(Color.FromArgb(0, 0, 0));//080301
			private SolidBrush drawForeRowNumberSelectBrush = new SolidBrush(Color.FromArgb(0, 0, 0));//080301
			private Color drawBackRowNumberFromColor = Color.FromArgb(228, 236, 247);
			private Color drawBackRowNumberToColor = Color.FromArgb(228, 236, 247);
			private Color drawBackRowNumberHighlightFromColor = Color.FromArgb(228, 236, 247);
			private Color drawBackRowNumberHighlightToColor = Color.FromArgb(203, 221, 244);
			private Color drawBackRowNumberSelectFromColor = Color.FromArgb(255, 202, 117);//080301
			private Color drawBackRowNumberSelectToColor = Color.FromArgb(255, 213, 141);//080301
			private Font drawForeFont = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
			private Font drawForeHeaderFont = new Font("Tahoma", 8.5f, FontStyle.Bold);//0701251539
			private Font drawForeRowNumbersFont = new Font("Tahoma", 8.0f, FontStyle.Bold);

			public SolidBrush DrawBackBrush {
				get { return this.drawBackBrush; }
				set { this.drawBackBrush = value; DoEvent(); }
			}

			public SolidBrush DrawBackSelectBrush {
				get { return this.drawBackSelectBrush; }
				set { this.drawBackSelectBrush = value; DoEvent(); }
			}

			public SolidBrush DrawBackActiveBrush {
				get { return this.drawBackActiveBrush; }
				set { this.drawBackActiveBrush = value; DoEvent(); }
			}

			public SolidBrush DrawBackFixedColumnBrush {
				get { return this.drawBackFixedColumnBrush; }
				set { this.drawBackFixedColumnBrush = value; DoEvent(); }
			}

			public SolidBrush DrawForeBrush {
				get { return this.drawForeBrush; }
				set { this.drawForeBrush = value; DoEvent(); }
			}

			public Pen DrawBorderPen {
				get { return this.drawBorderPen; }
				set { this.drawBorderPen = value; DoEvent(); }
			}

			/// <summary>
			/// This setter raises no change event.
			/// </summary>
			public Pen DrawActiveBorderPen {
				get { return this.drawActiveBorderPen; }
				set { this.drawActiveBorderPen = value; }
			}

			public Pen DrawHeaderBorderPen {
				get { return this.drawHeaderBorderPen; }
				set { this.drawHeaderBorderPen = value; DoEvent(); }
			}

			public Pen DrawRowNumbersHeaderPen {
				get { return this.drawRowNumbersHeaderPen; }
				set { this.drawRowNumbersHeaderPen = value; DoEvent(); }
			}

			public SolidBrush DrawForeHeaderBrush {
				get { return this.drawForeHeaderBrush; }
				set { this.drawForeHeaderBrush = value; DoEvent(); }
			}

			public SolidBrush DrawForeHeaderSelectBrush {
				get { return this.drawForeHeaderSelectBrush; }
				set { this.drawForeHeaderSelectBrush = value; DoEvent(); }
			}

			public Color DrawBackHeaderFromColor {
				get { return this.drawBackHeaderFromColor; }
				set { this.drawBackHeaderFromColor = value; DoEvent(); }
			}

			public Color DrawBackHeaderToColor {
				get { return this.drawBackHeaderToColor; }
				set { this.drawBackHeaderToColor = value; DoEvent(); }
			}

			public Color DrawBackHeaderFixedFromColor {
				get { return this.drawBackHeaderFixedFromColor; }
				set { this.drawBackHeaderFixedFromColor = value; DoEvent(); }
			}

			public Color DrawBackHeaderFixedToColor {
				get { return this.drawBackHeaderFixedToColor; }
				set { this.drawBackHeaderFixedToColor = value; DoEvent(); }
			}

			public Color DrawBackHeaderHighlightFromColor {
				get { return this.drawBackHeaderHighlightFromColor; }
				set { this.drawBackHeaderHighlightFromColor = value; DoEvent(); }
			}

			public Color DrawBackHeaderHighlightToColor {
				get { return this.drawBackHeaderHighlightToColor; }
				set { this.drawBackHeaderHighlightToColor = value; DoEvent(); }
			}

			public Color DrawBackHeaderSelectFromColor {
				get { return this.drawBackHeaderSelectFromColor; }
				set { this.drawBackHeaderSelectFromColor = value; DoEvent(); }
			}

			public Color DrawBackHeaderSelectToColor {
				get { return this.drawBackHeaderSelectToColor; }
				set { this.drawBackHeaderSelectToColor = value; DoEvent(); }
			}

			public SolidBrush DrawForeRowNumberBrush {
				get { return this.drawForeRowNumberBrush; }
				set { this.drawForeRowNumberBrush = value; DoEvent(); }
			}

			public SolidBrush DrawForeRowNumberSelectBrush {
				get { return this.drawForeRowNumberSelectBrush; }
				set { this.drawForeRowNumberSelectBrush = value; DoEvent(); }
			}

			public Color DrawBackRowNumberFromColor {
				get { return this.drawBackRowNumberFromColor; }
				set { this.drawBackRowNumberFromColor = value; DoEvent(); }
			}

			public Color DrawBackRowNumberToColor {
				get { return this.drawBackRowNumberToColor; }
				set { this.drawBackRowNumberToColor = value; DoEvent(); }
			}

			public Color DrawBackRowNumberHighlightFromColor {
				get { return this.drawBackRowNumberHighlightFromColor; }
				set { this.drawBackRowNumberHighlightFromColor = value; DoEvent(); }
			}

			public Color DrawBackRowNumberHighlightToColor {
				get { return this.drawBackRowNumberHighlightToColor; }
				set { this.drawBackRowNumberHighlightToColor = value; DoEvent(); }
			}

			public Color DrawBackRowNumberSelectFromColor {
				get { return this.drawBackRowNumberSelectFromColor; }
				set { this.drawBackRowNumberSelectFromColor = value; DoEvent(); }
			}

			public Color DrawBackRowNumberSelectToColor {
				get { return this.drawBackRowNumberSelectToColor; }
				set { this.drawBackRowNumberSelectToColor = value; DoEvent(); }
			}

			public Font DrawForeFont {
				get { return this.drawForeFont; }
				set { this.drawForeFont = value; DoEvent(); }
			}

			public Font DrawForeHeaderFont {
				get { return this.drawForeHeaderFont; }
				set { this.drawForeHeaderFont = value; DoEvent(); }
			}

			public Font DrawForeRowNumbersFont {
				get { return this.drawForeRowNumbersFont; }
				set { this.drawForeRowNumbersFont = value; DoEvent(); }
			}

			/// <summary>
			/// Brushes and pens are cloned so greying the copy leaves drawScheme intact; colours
			/// are values and fonts are shared.
			/// </summary>
			public DrawScheme GetCopy() {
				// The copy starts with no OnValueChanged subscribers, so greying it notifies
				// nobody.
				DrawScheme s = new DrawScheme();
				s.drawBackBrush = (SolidBrush)drawBackBrush.Clone();
				s.drawBackSelectBrush = (SolidBrush)drawBackSelectBrush.Clone();
				s.drawBackActiveBrush = (SolidBrush)drawBackActiveBrush.Clone();
				s.drawBackFixedColumnBrush = (SolidBrush)drawBackFixedColumnBrush.Clone();
				s.drawForeBrush = (SolidBrush)drawForeBrush.Clone();
				s.drawBorderPen = (Pen)drawBorderPen.Clone();
				s.drawActiveBorderPen = (Pen)drawActiveBorderPen.Clone();
				s.drawHeaderBorderPen = (Pen)drawHeaderBorderPen.Clone();
				s.drawRowNumbersHeaderPen = (Pen)drawRowNumbersHeaderPen.Clone();
				s.drawForeHeaderBrush = (SolidBrush)drawForeHeaderBrush.Clone();
				s.drawForeHeaderSelectBrush = (SolidBrush)drawForeHeaderSelectBrush.Clone();
				s.drawBackHeaderFromColor = drawBackHeaderFromColor;
				s.drawBackHeaderToColor = drawBackHeaderToColor;
				s.drawBackHeaderFixedFromColor = drawBackHeaderFixedFromColor;
				s.drawBackHeaderFixedToColor = drawBackHeaderFixedToColor;
				s.drawBackHeaderHighlightFromColor = drawBackHeaderHighlightFromColor;
				s.drawBackHeaderHighlightToColor = drawBackHeaderHighlightToColor;
				s.drawBackHeaderSelectFromColor = drawBackHeaderSelectFromColor;//080301
				s.drawBackHeaderSelectToColor = drawBackHeaderSelectToColor;//080301
				s.drawForeRowNumberBrush = (SolidBrush)drawForeRowNumberBrush.Clone();//080301
				s.drawForeRowNumberSelectBrush = (SolidBrush)drawForeRowNumberSelectBrush.Clone();//080301
				s.drawBackRowNumberFromColor = drawBackRowNumberFromColor;
				s.drawBackRowNumberToColor = drawBackRowNumberToColor;
				s.drawBackRowNumberHighlightFromColor = drawBackRowNumberHighlightFromColor;
				s.drawBackRowNumberHighlightToColor = drawBackRowNumberHighlightToColor;
				s.drawBackRowNumberSelectFromColor = drawBackRowNumberSelectFromColor;//080301
				s.drawBackRowNumberSelectToColor = drawBackRowNumberSelectToColor;//080301
				s.drawForeFont = drawForeFont;
				s.drawForeHeaderFont = drawForeHeaderFont;
				s.drawForeRowNumbersFont = drawForeRowNumbersFont;
				return s;
			}

			public void Refresh() {
				DoEvent();
			}

			private void DoEvent() {
				if(OnValueChanged != null) {//0701026302
					OnValueChanged(EventArgs.Empty);
				}
			}

			public void Dispose() {
				// Disposes the brushes, pens and fonts this scheme holds.
				this.drawBackBrush.Dispose();
				this.drawBackSelectBrush.Dispose();
				this.drawBackActiveBrush.Dispose();
				this.drawBackFixedColumnBrush.Dispose();
				this.drawForeBrush.Dispose();
				this.drawBorderPen.Dispose();
				this.drawActiveBorderPen.Dispose();
				this.drawHeaderBorderPen.Dispose();
				this.drawRowNumbersHeaderPen.Dispose();
				this.drawForeHeaderBrush.Dispose();
				this.drawForeHeaderSelectBrush.Dispose();
				this.drawForeRowNumberBrush.Dispose();
				this.drawForeRowNumberSelectBrush.Dispose();
				this.drawForeFont.Dispose();
				this.drawForeHeaderFont.Dispose();
				this.drawForeRowNumbersFont.Dispose();
			}
		}

		/// <summary>
		/// A handler may call DrawBackground to get the default fill and then draw more, or set
		/// Handled to skip the default.
		/// </summary>
		public class DrawBackgroundEventArgs {
			private Grid grid;
			private Graphics graphics;
			private DrawScheme scheme;
			private Rectangle clip;
			private bool handled;

			public Graphics Graphics {
				get { return this.graphics; }
			}

			public DrawScheme Scheme {
				get { return this.scheme; }
			}

			public Rectangle Clip {
				get { return this.clip; }
			}

			public bool Handled {
				get { return this.handled; }
				set { this.handled = value; }
			}

			internal DrawBackgroundEventArgs(Grid grid, Graphics graphics, DrawScheme scheme, Rectangle clip) {
				this.grid = grid;
				this.graphics = graphics;
				this.scheme = scheme;
				this.clip = clip;
			}

			public void DrawBackground() {
				this.grid.DefaultDrawBackground(this);
			}
		}

		/// <summary>
		/// Selects which default routine the DrawBackground, DrawForeground and DrawBorder methods
		/// of DrawEventArgs call.
		/// </summary>
		internal enum CellType {
			Header,
			RowNumber,
			Cell
		}

		/// <summary>
		/// A handler can call DrawBackground, DrawForeground and DrawBorder to mix default parts
		/// with its own; Handled set to true skips the grid's full default drawing of that cell.
		/// </summary>
		public class DrawEventArgs {
			private Grid grid;
			private Graphics graphics;
			private DrawScheme scheme;
			private DrawInfo info;
			private bool handled;
			private CellType type;

			public Graphics Graphics {
				get { return this.graphics; }
			}

			public DrawScheme Scheme {
				get { return this.scheme; }
			}

			public DrawInfo Info {
				get { return this.info; }
			}

			public bool Handled {
				get { return this.handled; }
				set { this.handled = value; }
			}

			internal CellType Type {
				get { return this.type; }
			}

			internal DrawEventArgs(Grid grid, Graphics graphics, DrawScheme scheme, DrawInfo info, CellType type) {
				this.grid = grid;
				this.graphics = graphics;
				this.scheme = scheme;
				this.info = info;
				this.type = type;
			}

			public void DrawBackground() {
				switch(this.type) {
					case CellType.Header:
						this.grid.DefaultDrawHeaderBack(this);
						break;
					case CellType.RowNumber:
						this.grid.DefaultDrawRowNumberBack(this);
						break;
					default:
						this.grid.DefaultDrawCellBack(this);
						break;
				}
			}

			public void DrawForeground() {
				switch(this.type) {
					case CellType.Header:
						this.grid.DefaultDrawHeaderFore(this);
						break;
					case CellType.RowNumber:
						this.grid.DefaultDrawRowNumberFore(this);
						break;
					default:
						this.grid.DefaultDrawCellFore(this);
						break;
				}
			}

			public void DrawBorder() {
				switch(this.type) {
					case CellType.Header:
						this.grid.DefaultDrawHeaderBorder(this);
						break;
					case CellType.RowNumber:
						this.grid.DefaultDrawRowNumberBorder(this);
						break;
					default:
						this.grid.DefaultDrawCellBorder(this);
						break;
				}
			}
		}

		/// <summary>
		/// Clip is the pixel rectangle of the cell, header or row number; X and Y are -1 for row
		/// numbers and headers.
		/// </summary>
		public class DrawInfo {
			private Rectangle clip;
			private bool active;
			private bool fixed_;
			private bool highlighted = false;
			private bool selected = false;
			private GridColumn.Alignment align;
			private GridColumn.LineAlignment lineAlign;
			private bool textWrap;
			private SortType sort;
			private bool filtered = false;
			private int rowSpan;
			private int x;
			private int y;
			private object value;
			private IValueFormat format;

			public Rectangle Clip {
				get { return this.clip; }
			}

			public bool Active {
				get { return this.active; }
			}

			public bool Fixed {
				get { return this.fixed_; }
			}

			public bool Highlighted {
				get { return this.highlighted; }
				set { this.highlighted = value; }
			}

			public bool Selected {
				get { return this.selected; }
			}

			public GridColumn.Alignment Align {
				get { return this.align; }
			}

			public GridColumn.LineAlignment LineAlign {
				get { return this.lineAlign; }
			}

			public bool TextWrap {
				get { return this.textWrap; }
			}

			public SortType Sort {
				get { return this.sort; }
			}

			public bool Filtered {
				get { return this.filtered; }
			}

			public int RowSpan {
				get { return this.rowSpan; }
			}

			public int X {
				get { return this.x; }
			}

			public int Y {
				get { return this.y; }
			}

			public object Value {
				get { return this.value; }
			}

			public IValueFormat Format {
				get { return this.format; }
			}

			/// <summary>
			/// Note the parameter order: active comes before fixed_, and highlighted before
			/// selected.
			/// </summary>
			internal DrawInfo(Rectangle clip, int x, int y, object value, IValueFormat format, bool active, bool fixed_, bool highlighted, bool selected, GridColumn.Alignment align, GridColumn.LineAlignment lineAlign, bool textWrap, SortType sort, bool filtered, int rowSpan) {
				this.clip = clip;
				this.x = x;
				this.y = y;
				this.value = value;
				this.format = format;
				this.fixed_ = fixed_;
				this.active = active;
				this.highlighted = highlighted;
				this.selected = selected;
				this.align = align;
				this.lineAlign = lineAlign;
				this.textWrap = textWrap;
				this.sort = sort;
				this.filtered = filtered;
				this.rowSpan = rowSpan;
			}
		}

		/// <summary>
		/// The draw events pass only their arguments; the other events also pass the grid.
		/// </summary>
		public delegate void DrawBackground(DrawBackgroundEventArgs e);
		public event DrawBackground OnDrawBackground;
		public delegate void DrawHeader(DrawEventArgs e);
		public event DrawHeader OnDrawHeader;
		public delegate void DrawRowNumber(DrawEventArgs e);
		public event DrawRowNumber OnDrawRowNumber;
		public delegate void DrawCell(DrawEventArgs e);
		public event DrawCell OnDrawCell;
		public delegate void ColumnResizing(Grid grid, ColumnEventArgs e);
		public event ColumnResizing OnColumnResizing;
		public delegate void ColumnResized(Grid grid, ColumnEventArgs e);
		public event ColumnResized OnColumnResized;
		public delegate void SelectionChanged(Grid grid, SelectionEventArgs e);
		public event SelectionChanged OnSelectionChanged;
		public delegate void ColumnsChanged(Grid grid, ColumnsChangedEventArgs e);
		public event ColumnsChanged OnColumnsChanged;
		public delegate void DataModelChanged(Grid grid, DataModelEventArgs e);
		public event DataModelChanged OnDataModelChanged;

		/// <summary>
		/// Protected and virtual, so a derived grid can act on the event before or instead of the
		/// subscribers.
		/// </summary>
		protected virtual void CallOnDrawBackground(DrawBackgroundEventArgs e) {
			if(OnDrawBackground != null) {
				OnDrawBackground(e);
			}
		}

		protected virtual void CallOnDrawHeader(DrawEventArgs e) {
			if(OnDrawHeader != null) {
				OnDrawHeader(e);
			}
		}

		protected virtual void CallOnDrawRowNumber(DrawEventArgs e) {
			if(OnDrawRowNumber != null) {
				OnDrawRowNumber(e);
			}
		}

		protected virtual void CallOnDrawCell(DrawEventArgs e) {
			if(OnDrawCell != null) {
				OnDrawCell(e);
			}
		}

		protected virtual void CallOnColumnResizing(ColumnEventArgs e) {
			if(OnColumnResizing != null) {
				OnColumnResizing(this, e);
			}
		}

		protected virtual void CallOnColumnResized(ColumnEventArgs e) {
			if(OnColumnResized != null) {
				OnColumnResized(this, e);
			}
		}

		protected virtual void CallOnSelectionChanged(SelectionEventArgs e) {
			if(OnSelectionChanged != null) {
				OnSelectionChanged(this, e);
			}
		}

		protected virtual void CallOnColumnsChanged(ColumnsChangedEventArgs e) {
			if(OnColumnsChanged != null) {
				OnColumnsChanged(this, e);
			}
		}

		protected virtual void CallOnDataModelChanged(DataModelEventArgs e) {
			if(OnDataModelChanged != null) {
				OnDataModelChanged(this, e);
			}
		}

		protected override void Dispose(bool disposing) {
			// Editor and filter controls are removed from Controls when closed, so base.Dispose
			// would not reach them; they are disposed here through their columns.
			if(disposing) {
				if(this.columns != null) {
					for(int i = 0; i < this.columns.Count; i++) {
						if(this.columns[i].Editor != null) {
							this.columns[i].Editor.Control.Dispose();
						}
						if(this.columns[i].Filter != null) {
							this.columns[i].Filter.Control.Dispose();
						}
					}
				}
				this.drawScheme.Dispose();
				this.currentScheme.Dispose();
				this.hScrollBar.Dispose();
				this.vScrollBar.Dispose();
				this.backBrush.Dispose();
				this.drawOfflineResize.Dispose();
				this.drawIconPen.Dispose();
				this.drawIconBrush.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}

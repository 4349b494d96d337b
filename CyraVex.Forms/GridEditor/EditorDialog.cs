/*
 * A resizable dialog for adding, deleting, editing and sorting a list of IEditDataElement rows,
 * whose columns are described by an IEditDataModel. The constructor builds the toolbar and then
 * adds an EditorGrid, whose nested EditorDataModel adapts the model and the element list to the
 * grid's IDataModel, so adds, deletes, edits and sorts change that list in place. OnShown docks
 * and focuses the grid and wires selection changes to the Remove button's enabled state. OnClosing
 * accepts any open cell editor. Inside the grid, Tab and Shift+Tab walk the cells row by row and
 * hand focus to the next control at either end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DalnoVo.Controls.Grid;
using CyraVex.Resources;

namespace CyraVex.Forms.GridEditor
{
	public class EditorDialog: StandardDialog
	{
		private EditorGrid grid;
    private IContainer components;
    private ToolStrip toolbar;
    private ToolStripButton tbtnAdd;
    private ToolStripButton tbtnRemove;

		public EditorGrid Grid { get { return grid; } set { grid = value; } }

		public EditorDialog(IEditDataModel model, List<IEditDataElement> elements, string caption, Icon icon)
		{
			InitializeComponent();

			// InitializeComponent must run first so the toolbar buttons exist; the grid is only
			// added here, and it is docked later in OnShown.
			Controls.Add(grid = new EditorGrid(model, elements));

      tbtnAdd.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Plus.ico").ToBitmap();
      tbtnRemove.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Action.Minus.ico").ToBitmap();

			Text = caption;
			if(icon != null) {
				Icon = icon;
			}
		}

		private void grid_OnSelectionChanged(Grid grid, Grid.SelectionEventArgs e)
		{
			// The event arguments are ignored, which lets OnShown call this with null. Remove is
			// enabled only when there is an active cell and that row's element reports CanDelete.
			tbtnRemove.Enabled = (this.grid.ActiveCellInfo != null && this.grid.CanDeleteRow(this.grid.ActiveCellInfo.Y));
		}

		protected override void OnShown(EventArgs e)
		{
			SuspendLayout();
			// Bringing the grid to the front makes it dock after the top-docked toolbar, so Fill
			// takes only the space left below the toolbar.
			grid.BringToFront();
			grid.Dock = DockStyle.Fill;

			grid.OnSelectionChanged += grid_OnSelectionChanged;
			// A single direct call sets the Remove button for the selection the constructor
			// already made, since no event has fired yet.
			grid_OnSelectionChanged(grid, null);

			ResumeLayout();
			grid.Focus(); // must do this after the Dock
			base.OnShown(e);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Any cell editor still open is accepted before the base closing logic runs.
			grid.AcceptEditor();
			base.OnClosing(e);
		}

    public override void Localize()
    {
      base.Localize();
      tbtnAdd.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RowAdd");
      tbtnRemove.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RowDelete");
    }

    private void tbtnAdd_Click(object sender, EventArgs e)
    {
      grid.AddRow();
    }

    private void tbtnRemove_Click(object sender, EventArgs e)
    {
      grid.DeleteRow();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.toolbar = new System.Windows.Forms.ToolStrip();
      this.tbtnAdd = new System.Windows.Forms.ToolStripButton();
      this.tbtnRemove = new System.Windows.Forms.ToolStripButton();
      this.toolbar.SuspendLayout();
      this.SuspendLayout();
      this.lblSeparator.Size = new Size(371, 2);
      this.toolbar.GripStyle = ToolStripGripStyle.Hidden;
      this.toolbar.Items.AddRange(new ToolStripItem[] {
            this.tbtnAdd,
            this.tbtnRemove});
      this.toolbar.Location = new Point(0, 0);
      this.toolbar.Name = "toolbar";
      this.toolbar.Padding = new Padding(2, 0, 1, 0);
      this.toolbar.Size = new Size(371, 25);
      this.toolbar.TabIndex = 1;
      // 
      // tbtnAdd
      // 
      this.tbtnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.tbtnAdd.ImageTransparentColor = Color.Magenta;
      this.tbtnAdd.Name = "tbtnAdd";
      this.tbtnAdd.Size = new Size(23, 22);
      this.tbtnAdd.Text = "toolStripButton1";
      this.tbtnAdd.Click += new System.EventHandler(this.tbtnAdd_Click);
      // 
      // tbtnRemove
      // 
      this.tbtnRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.tbtnRemove.Enabled = false;
      this.tbtnRemove.ImageTransparentColor = Color.Magenta;
      this.tbtnRemove.Name = "tbtnRemove";
      this.tbtnRemove.Size = new Size(23, 22);
      this.tbtnRemove.Text = "toolStripButton2";
      this.tbtnRemove.Click += new System.EventHandler(this.tbtnRemove_Click);
      // 
      // EditorDialog
      // 
      this.AcceptButton = null;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new Size(371, 306);
      this.Controls.Add(this.toolbar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.MinimumSize = new Size(317, 240);
      this.Name = "EditorDialog";
      this.Text = "EditorDialog";
      this.Controls.SetChildIndex(this.toolbar, 0);
      this.toolbar.ResumeLayout(false);
      this.toolbar.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

		public class EditorGrid: Grid
		{
			protected EditorDataModel model { get { return DataModel as EditorDataModel; } }

			private IValueFormat doubleFormat;

			public EditorGrid(IEditDataModel editModel, List<IEditDataElement> elements)
			{
				// Columns whose editor type is double are shown with the general "G" format
				// through GetFormat.
				doubleFormat = new DecimalValueFormat(DecimalValueFormat.DataType.Double, "G");

				if(editModel == null) {
					throw new ArgumentNullException("editModel", "Edit model cannot be null.");
				}

				SelectionMode = SelectMode.ActivePresent | SelectMode.CanSelectCell | SelectMode.SelectionFollowActive | SelectMode.CanSelectColumn;

				DataModel = new EditorDataModel(editModel, elements ?? new List<IEditDataElement>());

				// This runs after DataModel is assigned. Each column is sortable only when the
				// model supplies a comparison for it, and every column starts 150 wide.
				for(int i = 0; i < editModel.ColumnCount; i++) {
					Columns[i].Sortable = editModel.GetComparison(i) != null;
					Columns[i].Width = 150;
				}

				if(model.GetColumnCount() > 0) {
					ChangeSelection(0, 0);
				}
			}

			//http://support.microsoft.com/kb/828222
			//Tab order in a Form overrides OnKeyDown
			protected override bool ProcessDialogKey(Keys keyData)
			{
				// Escape is kept only while a cell editor is open; otherwise it goes to the base
				// handling and on to the dialog.
				if(keyData == Keys.Escape) {
					if(EditorCellInfo != null) {
						return false; //stops escape propagating to the dialog
					}
				} else if(keyData == Keys.Tab) {
					SetNextCell(true);
					return false; //stops forward tab propagating to the dialog
				} else if(keyData == (Keys.Tab | Keys.Shift)) {
					SetNextCell(false);
					return false; //stops backward tab propagating to the dialog
				}

				return base.ProcessDialogKey(keyData);
			}

			private void SetNextCell(bool forward)
			{
				if(SelectedCellInfo == null || SelectedCellInfo.Current == null) {
					return;
				}

				Grid.CellSelection cs = SelectedCellInfo.Current;

				int newX = cs.X1;
				int newY = cs.Y1;

				// These hold the last indices, not counts. With 3 columns and 2 rows they are 2
				// and 1, so forward from (2,0) goes to (0,1) and backward from (0,1) goes to
				// (2,0).
				int columnCount = DataModel.GetColumnCount() - 1;
				int rowCount = DataModel.GetRowCount() - 1;

				if(!forward) {
					if(newY == 0) {
						if(newX == 0) {
							FocusNextControl(forward);
						} else {
							newX--;
						}
					} else {
						if(newX == 0) {
							newY--;
							newX = columnCount;
						} else {
							newX--;
						}
					}
				} else {
					if(newY == rowCount) {
						if(newX == columnCount) {
							// At the last cell, focus leaves the grid but newX and newY are
							// unchanged, so the same cell is re-selected below.
							FocusNextControl(forward);
						} else {
							newX++;
						}
					} else {
						if(newX == columnCount) {
							newY++;
							newX = 0;
						} else {
							newX++;
						}
					}
				}

				SetActive(newX, newY);
				SetSelection(newX, newY, newX, newY);
				CallOnSelectionChanged(new SelectionEventArgs(newX, newY));
			}

			private void FocusNextControl(bool forward)
			{
				Form f = FindForm();
				if(f != null) { // should always be a form
					// Wraps around the form's tab order, stopping only at tab-stop controls,
					// including nested ones.
					f.SelectNextControl(this, forward, true, true, true);
				}
			}

			public override bool OpenEditor()
			{
				if(ActiveCellInfo != null) {
					int y = ActiveCellInfo.Y;
					// If no column in the active row has a non-null type, the active cell stays
					// where it was.
					for(int i = 0; i < model.GetColumnCount(); i++) { // try to find first editable column
						if(model.GetColumnType(i) != null) {
							ChangeSelection(i, y);
							break;
						}
					}
				}

				return base.OpenEditor();
			}

			/// <summary>
			/// Adds a row to the model.
			/// </summary>
			public virtual void AddRow()
			{
				ClearActive();
				// The model appends the new element and returns its index. OpenEditor then moves
				// to the first editable column.
				SetActive(0, model.AddRow());
				OpenEditor();
			}

			/// <summary>
			/// Deletes a row from the model.
			/// </summary>
			public virtual void DeleteRow()
			{
				// An open editor is cancelled, not accepted, before the row is removed.
				CancelEditor();

				if (ActiveCellInfo != null)
				{
				    int index = ActiveCellInfo.Y;
				    if (model.DeleteRow(index)) { //some elements may not be deleted
				        ClearActive();
				        ClearSelection();
				        CallOnSelectionChanged(null); //should be null since we're doing setActive manually

				        // Deleting row 3 selects row 2, and deleting row 0 selects the new row 0
				        // if any rows remain.
				        if (index > 0) {
				            ChangeSelection(0, index - 1);
				        } else if (model.GetRowCount() > 0) {
				            ChangeSelection(0, 0);
				        }
				        //so we don't display garbage
				        Refresh();
				    }
				}
			}

			public override IValueFormat GetFormat(int x, int y)
			{
				if(model.GetColumnType(x) == typeof(double)) {
					return doubleFormat;
				}

				return base.GetFormat(x, y);
			}

			public override IValueEditor GetEditor(int x, int y)
			{
				// A row's ReadOnly attribute takes priority over any editor the element would
				// offer.
				if((model.Elements[y].GetAttributes(x) & EditAttributesFlags.ReadOnly) != 0) {
					return null; // return early, since the editor doesn't know it's readonly
				}

				IValueEditor editor = model.Elements[y].GetEditor(x);
				if(editor != null) {
					return editor;
				}

				return base.GetEditor(x, y);
			}

			public virtual bool CanDeleteRow(int rowIndex)
			{
				// Out-of-range indices, including -1, give false rather than throwing.
				return rowIndex >= 0 && rowIndex < model.Elements.Count && model.Elements[rowIndex].CanDelete;
			}

			private void ChangeSelection(int x, int y)
			{
				// Arguments are built only for negative coordinates; for valid cells null is
				// passed.
				SelectionEventArgs ea = (x < 0 || y < 0) ? new SelectionEventArgs(x, y) : null;
				SetActive(x, y);
				SetVisible(x, y);
				CallOnSelectionChanged(ea);
			}

			public class EditorDataModel: IDataModel
			{
				private IEditDataModel model;

				private List<IEditDataElement> elements;
				public List<IEditDataElement> Elements { get { return  elements; } set { elements = value; } }

				public EditorDataModel(IEditDataModel model, List<IEditDataElement> elements)
				{
					this.model = model;
					this.elements = elements;
				}

				public int AddRow()
				{
					IEditDataElement element = model.Create();

					// When the model names an identity column, the new element gets one more than
					// the largest finite numeric value in that column. For ids 3, "x" and null,
					// the null is replaced by the running maximum and "x" fails to parse as -1, so
					// the new id is 4. An empty list gives 0. NaN never passes the comparison, and
					// the value is stored as a double.
					int il = model.GetIdentityColumnIndex();
					if(il >= 0 && il < model.ColumnCount) {
						double id = -1;
						foreach(IEditDataElement e in elements) {
							object o = e.GetData(il);
							if(o == null) {
								o = id;
							}
							double val;
							if(!double.TryParse(o.ToString(), out val)) {
								val = -1;
							}
							if(double.IsInfinity(val) == false && val > id) {
								id = val;
							}
						}
						element.SetData(id + 1, il);
					}

					elements.Add(element);
					// IndexOf locates the element just appended, and the grid makes that row
					// active.
					return elements.IndexOf(element);
				}

				public bool DeleteRow(int rowIndex)
				{
					if(rowIndex >= 0 && rowIndex < elements.Count) {
						// Rows whose element refuses deletion stay, and false is returned, just as
						// for an out-of-range index.
						if(elements[rowIndex].CanDelete) {
							elements.RemoveAt(rowIndex);
							return true;
						}
					}
					return false;
				}

				public void Filter(FilterCondition[] filterCondition)
				{
				}

				public int GetColumnCount()
				{
					if(model != null) {
						return model.ColumnCount;
					}
					return 0;
				}

				public string GetColumnName(int c)
				{
					if(model != null) {
						return model.GetColumnText(c);
					}
					return null;
				}

				public Type GetColumnType(int c)
				{
					if(model != null) {
						return model.GetEditorType(c);
					}
					// Without a model every column reports string and the column count is 0.
					return typeof(string);
				}

				public object GetDataAt(int r, int c)
				{
					if(elements != null && r >= 0 && r < elements.Count) {
						return elements[r].GetData(c);
					}
					return null;
				}

				public int GetRowCount()
				{
					if(elements != null) {
						return elements.Count;
					}
					return 0;
				}

				public bool SetDataAt(object value, int r, int c)
				{
					if(elements != null && r >= 0 && r < elements.Count) {
						return elements[r].SetData(value, c);
					}
					return false;
				}

				public void Sort(int c, SortType t)
				{
					// Sorting reorders the shared element list in place. Columns without a
					// comparison are left unsorted.
					Comparison<IEditDataElement> compare = model.GetComparison(c);
					if(compare != null) {
						elements.Sort(new GenericComparer(compare, t));
					}
				}

				private class GenericComparer: IComparer<IEditDataElement>
				{
					private Comparison<IEditDataElement> compareFunction;
					private SortType direction;

					public GenericComparer(Comparison<IEditDataElement> compareFunction, SortType direction)
					{
						this.compareFunction = compareFunction;
						this.direction = direction;
					}

					public int Compare(IEditDataElement el1, IEditDataElement el2)
					{
						int value = 0;
						if(compareFunction != null) {
							value = compareFunction(el1, el2);
						}
						// Any direction other than Ascending negates the result. A missing
						// comparison makes all elements compare equal.
						return direction != SortType.Ascending ? -value : value;
					}
				}
			}
		}
	}
}

/*
 * Edits a chart grouping (its name, group-on expressions and filters) and a sort list in a tabbed
 * dialog, with the stored values converted to display text for the dataset and back again. The
 * constructor loads localized strings, records the original name and fills the three grids through
 * LoadData, converting each stored value with ConvertValues2Texts. The button handlers change grid
 * rows through the EditExpression dialog, and SetEnabledButtons keeps the buttons in step with the
 * current selection. When the dialog closes with OK, FormClosing checks the name and the group-on
 * rows, then SaveData rewrites Grouping and Sorting from the grids using ConvertTexts2Values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types;
using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Dialog for editing the grouping, filters and sorting of a chart.
	/// </summary>
	public class ChartGroupingSortingProperties : System.Windows.Forms.Form
	{
		
		#region controls 

		/// <summary>
		/// The model object is edited in place: the caller's reference is the one SaveData writes
		/// to, and the caller sees the changes only after an OK close.
		/// </summary>
		private CyraVex.Document.Template.RDLReport.Grouping Grouping;
		/// <summary>
		/// May be null; LoadData and SaveData both skip sorting when it is, so the sorting grid
		/// then starts empty and its rows are never saved.
		/// </summary>
		private CyraVex.Document.Template.RDLReport.Sorting Sorting;
		/// <summary>
		/// Supplies Document, which does every value-to-text conversion, lists the field symbols
		/// and performs the document-wide group name check.
		/// </summary>
		private ReportLayout ReportLayout;
		/// <summary>
		/// Passed unchanged to every EditExpression dialog this form opens.
		/// </summary>
		private CyraVex.Document.Template.RDLReport.Report Report;
		/// <summary>
		/// The raw dataset name; only its converted text form, dataSetText, is used after
		/// construction.
		/// </summary>
		private string DataSetName;
		/// <summary>
		/// Shared by LoadData, SaveData and each EditExpression dialog as DataSetText, so every
		/// conversion and every expression editor works against the same dataset.
		/// </summary>
		private string dataSetText;
		/// <summary>
		/// Compared with the normalized text box value in CheckGroupNameIsUnique; a match accepts
		/// the name without further checks.
		/// </summary>
		private string OldGroupName;
		/// <summary>
		/// The caller's list is stored as a reference and only read, in CheckGroupNameIsUnique, to
		/// reject a new name that repeats another group's name.
		/// </summary>
		private List<string> OldGroupNamesList;

		#endregion


		/// <summary>
		/// Returns the label passed to the constructor unless the document map combo box was
		/// changed.
		/// </summary>
		public string Label{
			// The value is read from the control each time the property is read, not stored.
			// SaveData never copies it into Grouping, so a caller must read Label itself after the
			// dialog closes.
			get{
				return this.comboBoxDocumentMap.Text;
			}
		}
		
		#region Labels and Buttons initialization

		private string expression = "";
		/// <summary>
		/// English fallbacks, replaced in LoadTextResources before any grid is filled. The
		/// descending value also acts as the key that SaveData compares direction cells against.
		/// </summary>
		private string ascending = "Ascending";
		private string descending = "Descending";

		
		#endregion
		
		/// <summary>
		/// Edits a grouping, its filters and a sorting in place; groupNames lists the other group
		/// names a new name must not repeat.
		/// </summary>
		public ChartGroupingSortingProperties(
				List<string> groupNames,
				Grouping grouping, 
				Sorting sorting, 
				string label,
				ReportLayout reportLayout,
				string dataSetName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Text resources must load before LoadData, which fills the direction column with the
			// localized ascending and descending strings; SaveData later compares cells against
			// the same descending string.
			LoadTextResources();
			// Captured before any edit so CheckGroupNameIsUnique can accept the group keeping its
			// own name.
			this.OldGroupName = grouping.Name;
			this.OldGroupNamesList = groupNames;
			this.Grouping = grouping;
			this.Sorting = sorting;
			this.comboBoxDocumentMap.Text = label;
			this.ReportLayout = reportLayout;
			this.Report = this.ReportLayout.Document.Report;
			this.DataSetName = dataSetName;
			// Every grid cell holds the text form produced for this dataset text, and SaveData
			// converts back with the same text, so both directions must use this value.
			this.dataSetText = this.ReportLayout.Document.ConvertDataSetName2Text(this.DataSetName);
			
			// The grids are filled from the model here and the model is written only in SaveData,
			// so closing with Cancel leaves Grouping and Sorting untouched.
			LoadData();
			// Runs once after loading, because the grids may start with rows and no
			// SelectionChanged has reached the buttons yet.
			this.SetEnabledButtons();
		}

		/// <summary>
		/// Looks up each caption by key in the executing assembly's localized resources and assigns
		/// it to the form, the tab pages, the labels and the column headers. A colon is appended to
		/// the label captions.
		/// </summary>
		private void LoadTextResources()
		{
			expression = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.<Expression...>");
			ascending = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Ascending");
			descending = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Descending");	
			
			// The form caption replaces the designer default, which is the class name.
			this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartGroupingSortingProperties");
			this.tabPageGeneral.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.General");
			this.labelName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Name") + ":";
			this.labelGroupOn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.GroupOn") + ":";
			this.GroupOnExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Expression");
			this.labelDocumentMap.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
			this.labelParentGroup.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.ParentGroup") + ":";
			// OK and Cancel use Text.Get with short keys rather than the assembly-scoped GetLocal
			// lookup used for every other caption.
			this.buttonOK.Text = CyraVex.Resources.Text.Get("OK");
			this.buttonCancel.Text = CyraVex.Resources.Text.Get("CANCEL"); 
			this.tabPageFilters.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.Filters");
			this.labelFilterGrid.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
			this.FiltersExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Expression");
			this.FiltersOperator.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Operator");
			this.FiltersValue.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Value");
			this.tabPageSorting.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
				"CyraVex.Designer.RDLReport.Common.Sorting");
			this.labelSortOn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.SortOn") + ":";
			this.SortingExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Expression");
			this.SortingDirection.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Direction");
		}
		
		/// <summary>
		/// Copies the model into the controls without changing the model. The name is shown exactly
		/// as stored, while the parent group and every expression and value are shown in text form
		/// through ConvertValues2Texts.
		/// </summary>
		private void LoadData()
		{
			this.textBoxName.Text = this.Grouping.Name;
			// The parent group combo box is hidden in the designer layout, but its text is still
			// filled here and written back to Grouping.Parent in SaveData.
			this.comboBoxParentGroup.Text = this.ReportLayout.Document.ConvertValues2Texts(this.dataSetText, this.Grouping.Parent);
			
			string val;
			foreach(string value in this.Grouping.GroupExpressions)
			{
				val = value;
				// Rows.Add returns the index of the new row, which is used to address its cell by
				// column name.
				int index = this.dataGridViewGroupOn.Rows.Add();
				this.dataGridViewGroupOn.Rows[index].Cells["GroupOnExpression"].Value 
						= this.ReportLayout.Document.ConvertValues2Texts(this.dataSetText, val);
			}
		
			// The document map and parent group lists are filled from the same field symbols of
			// the dataset.
			foreach(string symbol in this.ReportLayout.Document.GetFieldSymbolsList(this.dataSetText, ""))
			{
				this.comboBoxDocumentMap.Items.Add(symbol);
				this.comboBoxParentGroup.Items.Add(symbol);
			}

			// With a null filter collection the filter grid simply stays empty.
			if (this.Grouping.Filters != null)
			{
				foreach (Filter filter in this.Grouping.Filters)
				{
					// Each filter becomes one row: the expression, the operator text and at most
					// one value.
					int contor = this.dataGridViewFilters.Rows.Add();
					this.dataGridViewFilters.Rows[contor].Cells["FiltersExpression"].Value 
						= this.ReportLayout.Document.ConvertValues2Texts(this.dataSetText, filter.FilterExpression);
					string operatorVal = "";
					// These strings must match the FiltersOperator column items and the switch in
					// SaveData, otherwise a loaded operator cannot round-trip.
					switch (filter.Operator)
					{
						case OperatorEnum.Equal:
							operatorVal = "=";
							break;
						case OperatorEnum.Like:
							operatorVal = "Like";
							break;
						case OperatorEnum.NotEqual:
							operatorVal = "!=";
							break;
						case OperatorEnum.GreaterThan:
							operatorVal = ">";
							break;
						case OperatorEnum.GreaterThanOrEqual:
							operatorVal = ">=";
							break;
						case OperatorEnum.LessThan:
							operatorVal = "<";
							break;
						case OperatorEnum.LessThanOrEqual:
							operatorVal = "<=";
							break;
						case OperatorEnum.TopN:
							operatorVal = "Top N";
							break;
						case OperatorEnum.BottomN:
							operatorVal = "Bottom N";
							break;
						case OperatorEnum.TopPercent:
							operatorVal = "Top %";
							break;
						case OperatorEnum.BottomPercent:
							operatorVal = "Bottom %";
							break;
						case OperatorEnum.In:
							operatorVal = "In";
							break;
						case OperatorEnum.Between:
							operatorVal = "Between";
							break;
					}
					// The string set here must be one of the FiltersOperator column items so that
					// the combo cell can display it.
					this.dataGridViewFilters.Rows[contor].Cells["FiltersOperator"].Value = operatorVal;
					// Only the first filter value is shown in the grid, and SaveData writes back
					// at most one value.
					if (filter.FilterValues.Count > 0)
					{
						this.dataGridViewFilters.Rows[contor].Cells["FiltersValue"].Value 
							= this.ReportLayout.Document.ConvertValues2Texts(this.dataSetText, filter.FilterValues[0]);
					}
				}
			}
			// Set the direction
			DataGridViewComboBoxColumn col 
				= this.dataGridViewSorting.Columns["SortingDirection"] as DataGridViewComboBoxColumn;
			// The cast yields null if the column is not a combo box column, and the direction
			// items are then left as the designer set them.
			if (col != null)
			{
				// The designer-time items are replaced with the localized pair, so cell values
				// must be exactly these strings.
				col.Items.Clear();
				col.Items.Add(ascending);
				col.Items.Add(descending);
			}
			// A null Sorting or a null SortByCollection leaves the sorting grid empty.
			if (this.Sorting != null && this.Sorting.SortByCollection != null)
			{
				foreach (SortBy sortBy in this.Sorting.SortByCollection)
				{
					int contor = this.dataGridViewSorting.Rows.Add();
					this.dataGridViewSorting.Rows[contor].Cells["SortingExpression"].Value 
						= this.ReportLayout.Document.ConvertValues2Texts(this.dataSetText, sortBy.SortExpression);
					// Any direction other than Descending is shown as ascending.
					if (sortBy.Direction == DirectionEnum.Descending)
					{
						this.dataGridViewSorting.Rows[contor].Cells["SortingDirection"].Value = descending;
					}
					else
					{
						this.dataGridViewSorting.Rows[contor].Cells["SortingDirection"].Value = ascending;
					}
				}
			}
		}


		/// <summary>
		/// Called only from FormClosing, after both validation checks pass. Each list in the model
		/// is cleared and rebuilt from its grid, so the grid order becomes the model order.
		/// </summary>
		private void SaveData()
		{
			// The stored name is the normalized form of the text box, which the uniqueness check
			// in FormClosing also uses.
			this.Grouping.Name = CyraVex.Designer.RDLReport.ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(this.textBoxName.Text,true);
			// Converts the parent group text back to its stored value form, the reverse of the
			// conversion in LoadData.
			this.Grouping.Parent = this.ReportLayout.Document.ConvertTexts2Values(this.dataSetText, this.comboBoxParentGroup.Text);
			// Group expressions are rebuilt from the grid in row order; the rows always hold a
			// value because the expression handlers remove a row when its expression is emptied.
			this.Grouping.GroupExpressions.Clear();
			
			string val;
			// The rows hold display text, whether loaded or entered in the editor, and each is
			// converted back before it is stored.
			foreach (DataGridViewRow row in this.dataGridViewGroupOn.Rows)
			{
			    val = row.Cells["GroupOnExpression"].Value.ToString();
			    this.Grouping.GroupExpressions.Add(this.ReportLayout.Document.ConvertTexts2Values(this.dataSetText, val));
			}

			// Filters are rebuilt from scratch; the collection is created only when at least one
			// complete row exists, so a null collection stays null when the grid is empty.
			if (this.Grouping.Filters != null)
			{
				this.Grouping.Filters.Clear();
			}

			string filtersExpression;
			string filtersOperator;
			OperatorEnum oper;
			string filterValue;
			
			// The filter and sorting grids do not set EditMode, so their cells can also be typed
			// in directly; this null check catches cells left empty that way.
			foreach (DataGridViewRow row in this.dataGridViewFilters.Rows)
			{
				// Rows without an expression or an operator are dropped silently.
				if (row.Cells["FiltersExpression"].Value != null && row.Cells["FiltersOperator"].Value != null)
				{
					filtersExpression = this.ReportLayout.Document.ConvertTexts2Values(this.dataSetText, row.Cells["FiltersExpression"].Value.ToString());
					filtersOperator = row.Cells["FiltersOperator"].Value.ToString();
					// Resets the operator for each row so that a value from the previous row
					// cannot carry over.
					oper = OperatorEnum.Equal;

					// Any text not listed here saves as Equal, the default set just above.
					switch (filtersOperator)
					{
						case "=":
							oper = OperatorEnum.Equal;
							break;
						case "Like":
							oper = OperatorEnum.Like;
							break;
						case "!=":
							oper = OperatorEnum.NotEqual;
							break;
						case ">":
							oper = OperatorEnum.GreaterThan;
							break;
						case ">=":
							oper = OperatorEnum.GreaterThanOrEqual;
							break;
						case "<":
							oper = OperatorEnum.LessThan;
							break;
						case "<=":
							oper = OperatorEnum.LessThanOrEqual;
							break;
						case "Top N":
							oper = OperatorEnum.TopN;
							break;
						case "Bottom N":
							oper = OperatorEnum.BottomN;
							break;
						case "Top %":
							oper = OperatorEnum.TopPercent;
							break;
						case "Bottom %":
							oper = OperatorEnum.BottomPercent;
							break;
						case "In":
							oper = OperatorEnum.In;
							break;
						case "Between":
							oper = OperatorEnum.Between;
							break;
					}
					// The filter is built from the converted expression and the mapped operator.
					Filter newFilter = new Filter(filtersExpression, oper);
					// Cleared so that the filter holds only the value this row supplies, if any.
					newFilter.FilterValues.Clear();
					if (row.Cells["FiltersValue"].Value != null)
					{
						filterValue = this.ReportLayout.Document.ConvertTexts2Values(this
							.dataSetText,row.Cells["FiltersValue"].Value.ToString());
						// An empty converted value is left out, so the filter is saved with no
						// values.
						if (filterValue != "")
						{
							newFilter.FilterValues.Add(filterValue);
						}
					}
					// Created lazily, so a grouping that had no filters gains a collection only
					// when a complete row exists.
					if (this.Grouping.Filters == null)
					{
						this.Grouping.Filters = new FilterCollection();
					}
					this.Grouping.Filters.Add(newFilter);
				}
			}

			// The sort list is rebuilt in grid order, which sets the sort precedence.
			if (this.Sorting != null && this.Sorting.SortByCollection != null)
			{
				this.Sorting.SortByCollection.Clear();
			}

			string sortingExpression;
			string sortingDirection;
			DirectionEnum direction;
			
			// SortByCollection is created only when the grid has rows; with no rows a null
			// collection stays null.
			if (this.Sorting != null && this.dataGridViewSorting.Rows.Count > 0)
			{
				if (this.Sorting.SortByCollection == null)
				{
					// Created only when Sorting exists and the grid has rows; a Sorting that is
					// null is never created here.
					this.Sorting.SortByCollection = new List<SortBy>();
				}
				foreach (DataGridViewRow row in this.dataGridViewSorting.Rows)
				{
					// A row missing either its expression or its direction is skipped. For
					// example, three rows with the middle one's direction empty save as two SortBy
					// entries.
					if (row.Cells["SortingExpression"].Value != null && row.Cells["SortingDirection"].Value != null)
					{
						sortingExpression = this.ReportLayout.Document.ConvertTexts2Values(this.dataSetText, row.Cells["SortingExpression"].Value.ToString());
						sortingDirection = row.Cells["SortingDirection"].Value.ToString();
						direction = DirectionEnum.Ascending;
						// The direction cell holds localized text, so only an exact match with the
						// descending string gives Descending and any other value saves as
						// Ascending.
						if (sortingDirection == this.descending)
						{
							direction = DirectionEnum.Descending;
						}
						this.Sorting.SortByCollection.Add(new SortBy(sortingExpression, direction));
					}
				}
			}
		}
		
		#region Grouping And Sorting events

		/* GroupOn Group */

		private void buttonGroupOnExpression_Click(object sender, System.EventArgs e)
		{
			// MultiSelect is off in this grid, so SelectedCells[0] is the only selected cell and
			// the grid has a single expression column.
			if (dataGridViewGroupOn.SelectedCells.Count > 0)
			{
				EditExpression dlg = new EditExpression();
				
				// An empty cell opens the editor with a starting "= " instead of null.
				if (this.dataGridViewGroupOn.SelectedCells[0].Value == null)
				{
					dlg.InitialValue = "= "; 					
				}
				else 
				{
					dlg.InitialValue = this.dataGridViewGroupOn.SelectedCells[0].Value.ToString();
				}
				dlg.Report = this.Report;
				dlg.ConstList = null;
				dlg.DataSetText = this.dataSetText;

				// A cancelled editor leaves the cell unchanged.
				if (dlg.ShowDialog() == DialogResult.OK)
				{	
					// An empty expression or a bare "=" removes the row instead of storing it.
					if (dlg.Value.Trim() == "" || dlg.Value.Trim() == "=")
					{
						// The row index is read again after the editor closes, from the cell that
						// is still selected.
						this.dataGridViewGroupOn.Rows.RemoveAt(
							this.dataGridViewGroupOn.SelectedCells[0].RowIndex);
					}
					else
					{
						// The edited text goes into the grid as display text; it is converted to
						// value form only in SaveData.
						this.dataGridViewGroupOn.SelectedCells[0].Value = dlg.Value;
					}
				}
			}
		}

		/// <summary>
		/// The new expression goes below the selected row, or at the end when nothing is selected,
		/// and the new row becomes selected.
		/// </summary>
		private void buttonGroupOnAdd_Click(object sender, System.EventArgs e)
		{
			// Every new expression starts from "= " in the editor.
			EditExpression dlg = new EditExpression();
			dlg.InitialValue = "= ";
			dlg.Report = this.Report;
			dlg.ConstList = null;
			dlg.DataSetText = this.dataSetText;

			// A cancelled dialog, an empty value or a bare "=" adds no row.
			if (dlg.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(dlg.Value)
				&& dlg.Value.Trim() != "=")
			{
				if (dataGridViewGroupOn.SelectedCells.Count > 0)
				{
					// With row 1 selected, the new row is inserted at index 2, directly below it;
					// with row 4 of 5 selected, it lands at index 5.
					int index = dataGridViewGroupOn.SelectedCells[0].RowIndex + 1;
					// The empty object array creates a row with no cell values, and the expression
					// is set on the next lines.
					this.dataGridViewGroupOn.Rows.Insert(index, new object[] {});
					DataGridViewRow row = dataGridViewGroupOn.Rows[index];
					row.Cells["GroupOnExpression"].Value = dlg.Value; 
					// Selecting the new row raises SelectionChanged, which updates the button
					// states.
					row.Selected = true;
				}
				else 
				{
					// With no selection the row goes to the end of the grid.
					int index = this.dataGridViewGroupOn.Rows.Add();
					DataGridViewRow row = dataGridViewGroupOn.Rows[index];
					row.Cells["GroupOnExpression"].Value = dlg.Value;
					row.Selected = true;
				}
			}
		}
		
		/// <summary>
		/// With a selection the selected row is removed; with none, the last row is. MultiSelect is
		/// off, so SelectedCells[0] is the only selected cell.
		/// </summary>
		private void buttonGroupOnDelete_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewGroupOn.SelectedCells.Count > 0)
			{
				// Deleting changes the selection, and SelectionChanged then updates the buttons.
				dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
			}
			else 
			{
				// With nothing selected and an empty grid, the click does nothing.
				if (dataGridViewGroupOn.Rows.Count > 0)
				{
					this.dataGridViewGroupOn.Rows.RemoveAt(this.dataGridViewGroupOn.Rows.Count -1);
				}
			}
		}

		/// <summary>
		/// Opens the editor on the current document map text and, on OK, replaces it. The button is
		/// hidden in the designer layout.
		/// </summary>
		private void buttonDocumentMap_Click(object sender, System.EventArgs e)
		{
			EditExpression dlg = new EditExpression();
			dlg.InitialValue = this.comboBoxDocumentMap.Text; 
			dlg.Report = this.Report;
			dlg.ConstList = null;
			dlg.DataSetText = this.dataSetText;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Only the combo box text changes; the value leaves the form through the Label
				// property.
				this.comboBoxDocumentMap.Text = dlg.Value;
			}			
		}

		/// <summary>
		/// The parent group combo box is set directly from the editor, with no check against the
		/// listed symbols.
		/// </summary>
		private void buttonParentGroup_Click(object sender, System.EventArgs e)
		{
			// Unlike the document map editor, this one always starts from "= " instead of the
			// current parent group text.
			EditExpression dlg = new EditExpression();
			dlg.InitialValue = "= "; 
			dlg.Report = this.Report;
			dlg.ConstList = null;
			dlg.DataSetText = this.dataSetText;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// SaveData converts this text back with ConvertTexts2Values.
				this.comboBoxParentGroup.Text = dlg.Value;
			}	
		}

		/* Filters */

		private void buttonFiltersAdd_Click(object sender, System.EventArgs e)
		{
			// Adds a filter row using the same insertion rule as the group-on add: below the
			// selection, or at the end when nothing is selected.
			EditExpression dlg = new EditExpression();
			dlg.InitialValue = "= ";
			dlg.Report = this.Report;
			dlg.ConstList = null;
			dlg.DataSetText = this.dataSetText;

			if (dlg.ShowDialog() == DialogResult.OK 
				&& !string.IsNullOrEmpty(dlg.Value) && dlg.Value.Trim() != "=")
			{
				// Holds the index of the new row on either path, so the code that follows can fill
				// the row the same way.
				int index = 0;
				if (dataGridViewFilters.SelectedCells.Count > 0)
				{
					// Example: with row 0 selected, the new filter is inserted at index 1.
					index = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
					this.dataGridViewFilters.Rows.Insert(index, new object[] {});
				} 
				else 
				{
					// Rows.Add returns the index of the appended row.
					index = this.dataGridViewFilters.Rows.Add();
				}
				// The value cell is left null, so SaveData saves this filter with no values unless
				// one is entered.
				DataGridViewRow row = dataGridViewFilters.Rows[index];
				row.Cells["FiltersExpression"].Value = dlg.Value; 
				// A new filter starts with "=", which is in the operator list, so the row already
				// counts as complete for SaveData.
				row.Cells["FiltersOperator"].Value = "=";
				// Selecting the value cell moves the user straight to the value.
				row.Cells["FiltersValue"].Selected = true;
			}
		}

		/// <summary>
		/// Edits the selected expression or value cell through the expression editor.
		/// </summary>
		private void buttonFiltersExpression_Click(
			object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				// Only the expression (0) and value (2) columns open the editor; column 1 is the
				// operator combo. SetEnabledButtons uses the same test.
				if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 
					|| dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
				{
					EditExpression dlg = new EditExpression();
				
					// An empty cell starts the editor at "= ".
					if (this.dataGridViewFilters.SelectedCells[0].Value == null)
					{
						dlg.InitialValue = "= "; 					
					}
					else 
					{
						dlg.InitialValue = this.dataGridViewFilters.SelectedCells[0].Value.ToString();
					}
					dlg.Report = this.Report;
					dlg.ConstList = null;
					dlg.DataSetText = this.dataSetText;

					if (dlg.ShowDialog() == DialogResult.OK)
					{	
						// The editor's result is stored even when it is empty; nothing here
						// removes the row.
						this.dataGridViewFilters.SelectedCells[0].Value = dlg.Value;
					}
				}
			}
		}

		/// <summary>
		/// Moves the selected filter row one place up, keeping the same row object.
		/// </summary>
		private void buttonFiltersUp_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				// The top row has nowhere to go, so the click does nothing there.
				if (dataGridViewFilters.SelectedCells[0].RowIndex > 0)
				{
					int index = dataGridViewFilters.SelectedCells[0].RowIndex;
					int upIndex = index - 1;
					// The cell reference is kept so the moved row can be reselected after it is
					// removed and inserted again.
					DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];

					DataGridViewRow row = dataGridViewFilters.Rows[index];
					// The same row object is removed and reinserted, so its cell values move with
					// it. The RowIndex > 0 guard keeps upIndex at 0 or above.
					dataGridViewFilters.Rows.Remove(row);
					dataGridViewFilters.Rows.Insert(upIndex, row);

					// The cell still belongs to the moved row, so reselecting it keeps the
					// selection on that row at its new index.
					cell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Moves the selected filter row one place down, keeping the same row object.
		/// </summary>
		private void buttonFiltersDown_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				// The guard keeps downIndex within range after the removal. With 3 rows, row 2
				// cannot move down, and row 1 moves to index 2.
				if (dataGridViewFilters.SelectedCells[0].RowIndex 
					< dataGridViewFilters.Rows.Count -1)
				{
					// Example: in 4 rows, with row 1 selected, the row is removed and then
					// inserted at index 2, swapping places with the row that followed it.
					int index = dataGridViewFilters.SelectedCells[0].RowIndex;
					int downIndex = index + 1;
					DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];

					DataGridViewRow row = dataGridViewFilters.Rows[index];
					dataGridViewFilters.Rows.Remove(row);
					dataGridViewFilters.Rows.Insert(downIndex, row);

					// Reselecting the moved cell raises SelectionChanged, which recomputes Up and
					// Down for the new position.
					cell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Same rule as the group delete: the selected row, or else the last row.
		/// </summary>
		private void buttonFiltersDelete_Click(object sender, System.EventArgs e)
		{
			// The rule is the same as the group delete: the selected row, or else the last row.
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
			}
			else 
			{
				if (dataGridViewFilters.Rows.Count > 0)
				{
					this.dataGridViewFilters.Rows.RemoveAt(this.dataGridViewFilters.Rows.Count -1);
				}
			}
		}

		/* Sorting */

		private void buttonSortingAdd_Click(object sender, System.EventArgs e)
		{
			// Adds a sort row using the same insertion rule as the filter add.
			EditExpression dlg = new EditExpression();
			dlg.InitialValue = "= ";
			dlg.Report = this.Report;
			dlg.ConstList = null;
			dlg.DataSetText = this.dataSetText;

			if (dlg.ShowDialog() == DialogResult.OK 
				&& !string.IsNullOrEmpty(dlg.Value) && dlg.Value.Trim() != "=")
			{
				// Holds the index of the new row on either path.
				int index = 0;
				if (dataGridViewSorting.SelectedCells.Count > 0)
				{
					index = dataGridViewSorting.SelectedCells[0].RowIndex + 1;
					// Example: with row 2 selected, the new sort row is inserted at index 3.
					this.dataGridViewSorting.Rows.Insert(index, new object[] {});
				} 
				else 
				{
					index = this.dataGridViewSorting.Rows.Add();
				}
				// The new row gets an expression and a direction, so SaveData counts it as
				// complete.
				DataGridViewRow row = dataGridViewSorting.Rows[index];
				row.Cells["SortingExpression"].Value = dlg.Value; 
				// A new sort row starts ascending, and the value must be one of the strings put
				// into the direction column in LoadData.
				row.Cells["SortingDirection"].Value = this.ascending;
				// Selecting the direction cell leaves the user on the combo box, ready to change
				// it.
				row.Cells["SortingDirection"].Selected = true;
			}
		}

		/// <summary>
		/// Edits the selected sort expression in place through the expression editor.
		/// </summary>
		private void buttonSortingExpression_Click(object sender, System.EventArgs e)
		{
			// Only the expression column (0) opens the editor; the direction column is a combo.
			if (dataGridViewSorting.SelectedCells.Count > 0
				&& dataGridViewSorting.SelectedCells[0].ColumnIndex == 0)
			{
				EditExpression dlg = new EditExpression();
				
				// An empty expression cell starts the editor at "= ".
				if (this.dataGridViewSorting.SelectedCells[0].Value == null)
				{
					dlg.InitialValue = "= "; 					
				}
				else 
				{
					dlg.InitialValue = this.dataGridViewSorting.SelectedCells[0].Value.ToString();
				}

				dlg.Report = this.Report;
				dlg.ConstList = null;
				dlg.DataSetText = this.dataSetText;
				if (dlg.ShowDialog() == DialogResult.OK)
				{	
					// The result is stored as display text; it is converted to value form in
					// SaveData.
					this.dataGridViewSorting.SelectedCells[0].Value = dlg.Value;
				}
			}
		}

		/// <summary>
		/// Moves the selected sort row up by one. Because grid order is sort precedence, this
		/// raises that expression's priority.
		/// </summary>
		private void buttonSortingUp_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				if (dataGridViewSorting.SelectedCells[0].RowIndex > 0)
				{
					int index = dataGridViewSorting.SelectedCells[0].RowIndex;
					int upIndex = index - 1;
					DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];

					DataGridViewRow row = dataGridViewSorting.Rows[index];
					dataGridViewSorting.Rows.Remove(row);
					dataGridViewSorting.Rows.Insert(upIndex, row);

					cell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Moves the selected sort row down by one, which lowers its sort precedence.
		/// </summary>
		private void buttonSortingDown_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				if (dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count -1)
				{
					int index = dataGridViewSorting.SelectedCells[0].RowIndex;
					int downIndex = index + 1;
					DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];

					DataGridViewRow row = dataGridViewSorting.Rows[index];
					dataGridViewSorting.Rows.Remove(row);
					dataGridViewSorting.Rows.Insert(downIndex, row);

					cell.Selected = true;
				}
			}
		}

		/// <summary>
		/// The rule is the same as the group delete: the selected row, or else the last row.
		/// </summary>
		private void buttonSortingDelete_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.SelectedCells[0].RowIndex);
			}
			else 
			{
				if (dataGridViewSorting.Rows.Count > 0)
				{
					this.dataGridViewSorting.Rows.RemoveAt(this.dataGridViewSorting.Rows.Count -1);
				}
			}
		}

		#endregion

		#region Form events

		/// <summary>
		/// Validation runs before SaveData, and e.Cancel keeps the dialog open, so the model
		/// changes only after both checks pass. DialogResult is OK only when the OK button closed
		/// the form.
		/// </summary>
		private void ChartGroupingSortingProperties_FormClosing(object sender, 
			System.Windows.Forms.FormClosingEventArgs e)
		{
			// buttonOK's DialogResult property is OK in the designer layout, so this branch runs
			// when that button closes the form; Cancel, Escape or the close box skip validation
			// and saving.
			if(DialogResult == DialogResult.OK)
			{
				// The name is checked first, so with both a duplicate name and an empty group-on
				// grid only the name message is shown.
				if(!CheckGroupNameIsUnique())
				{
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
						"CyraVex.Designer.RDLReport.Common.GroupNameIsNotUnique") + ": " + this.textBoxName.Text);
					// Cancelling the close keeps the dialog open, so the user can correct the
					// value without losing the grid contents.
					e.Cancel = true;
					return;
				}

				// Rejects a grouping with no group-on expression.
				if(!CheckGroupGroupingNotEmpty())
				{
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
						"CyraVex.Designer.RDLReport.Common.GroupingExpressionCantBeEmpty"));
					e.Cancel = true;
					return;
				}

				// Runs only when both checks pass; the model stays untouched if the dialog stays
				// open.
				SaveData();
			}
		}
	
		
		/// <summary>
		/// Zero rows fails. A blank row cannot exist because emptying an expression removes its
		/// row.
		/// </summary>
		private bool CheckGroupGroupingNotEmpty()
		{
			// Only the row count is tested here.
			if(this.dataGridViewGroupOn.Rows.Count == 0)
			{
				return false;
			}else{
				return true;
			}
		}

		/// <summary>
		/// Order matters: the unchanged name passes at once, a name in the supplied list always
		/// fails, and only otherwise is the document asked.
		/// </summary>
		private bool CheckGroupNameIsUnique()
		{
			// Normalized the same way as in SaveData, so the name checked here is exactly the name
			// that will be stored.
			string newName = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(this.textBoxName.Text, true);
			// the unchanged name is accepted
			if(this.OldGroupName == newName)
				return true;
			// if the name is already in the groups name list
			foreach(string name in this.OldGroupNamesList)
			{
				// The comparison is exact and case-sensitive.
				if(newName == name)
					return false;
			}
			// otherwise let the document check it
			if(this.ReportLayout.Document.CheckGroupNameIsUnique(newName, this.Grouping))
				return true;
			// Reached when the document reports the name as taken.
			return false;
		}

		#endregion

		#region Buttons enabling

		/// <summary>
		/// Together with the two handlers below, every selection change in the three grids goes
		/// through SetEnabledButtons.
		/// </summary>
		private void dataGridViewGroupOn_SelectionChanged(object sender, System.EventArgs e)
		{
			this.SetEnabledButtons();
		}

		private void dataGridViewFilters_SelectionChanged(object sender, System.EventArgs e)
		{
			this.SetEnabledButtons();
		}

		private void dataGridViewSorting_SelectionChanged(object sender, System.EventArgs e)
		{
			this.SetEnabledButtons();
		}

		/// <summary>
		/// Called after loading and on every selection change in the three grids. Each condition
		/// repeats the guard in its handler, so a disabled button matches a click that would do
		/// nothing.
		/// </summary>
		private void SetEnabledButtons()
		{
			/* GroupOn Group*/

			this.buttonGroupOnExpression.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0;
			// Delete is enabled only with a selection, although its handler would also remove the
			// last row when nothing is selected.
			this.buttonGroupOnDelete.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0;

			/* Filters Button Group*/

			this.buttonFiltersExpression.Enabled =
				dataGridViewFilters.SelectedCells.Count > 0
				&& (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0
				|| dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);

			// Up needs a row above the selection; Down needs a row below it.
			this.buttonFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0
				&& dataGridViewFilters.SelectedCells[0].RowIndex > 0;
			// Example: with 3 rows, Down is enabled for rows 0 and 1 and disabled for row 2.
			this.buttonFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0
				&& dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1;
			// Like the group-on delete, enabled only when a cell is selected.
			this.buttonFiltersDelete.Enabled = dataGridViewFilters.SelectedCells.Count > 0;

			/* Sorting Button Group*/

			this.buttonSortingExpression.Enabled = dataGridViewSorting.SelectedCells.Count > 0
				&& dataGridViewSorting.SelectedCells[0].ColumnIndex == 0;

			// Up stays disabled on the first sort row, as in the filter grid.
			this.buttonSortingUp.Enabled = dataGridViewSorting.SelectedCells.Count > 0
				&& dataGridViewSorting.SelectedCells[0].RowIndex > 0;
			// Down stays disabled on the last sort row.
			this.buttonSortingDown.Enabled = dataGridViewSorting.SelectedCells.Count > 0
				&& dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1;
			// Enabled only when a sort cell is selected.
			this.buttonSortingDelete.Enabled = dataGridViewSorting.SelectedCells.Count > 0;
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed resources are released only on an explicit dispose, not from a finalizer.
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form must always run its own cleanup, whatever the disposing flag.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
	    private void InitializeComponent() {
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.buttonGroupOnDelete = new System.Windows.Forms.Button();
			this.buttonGroupOnAdd = new System.Windows.Forms.Button();
			this.buttonGroupOnExpression = new System.Windows.Forms.Button();
			this.buttonParentGroup = new System.Windows.Forms.Button();
			this.buttonDocumentMap = new System.Windows.Forms.Button();
			this.comboBoxParentGroup = new System.Windows.Forms.ComboBox();
			this.labelParentGroup = new System.Windows.Forms.Label();
			this.comboBoxDocumentMap = new System.Windows.Forms.ComboBox();
			this.labelDocumentMap = new System.Windows.Forms.Label();
			this.dataGridViewGroupOn = new System.Windows.Forms.DataGridView();
			this.GroupOnExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelGroupOn = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.tabPageSorting = new System.Windows.Forms.TabPage();
			this.buttonSortingExpression = new System.Windows.Forms.Button();
			this.buttonSortingAdd = new System.Windows.Forms.Button();
			this.buttonSortingDelete = new System.Windows.Forms.Button();
			this.buttonSortingDown = new System.Windows.Forms.Button();
			this.buttonSortingUp = new System.Windows.Forms.Button();
			this.dataGridViewSorting = new System.Windows.Forms.DataGridView();
			this.SortingExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SortingDirection = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.labelSortOn = new System.Windows.Forms.Label();
			this.tabPageFilters = new System.Windows.Forms.TabPage();
			this.buttonFiltersExpression = new System.Windows.Forms.Button();
			this.buttonFiltersAdd = new System.Windows.Forms.Button();
			this.buttonFiltersDelete = new System.Windows.Forms.Button();
			this.buttonFiltersDown = new System.Windows.Forms.Button();
			this.buttonFiltersUp = new System.Windows.Forms.Button();
			this.dataGridViewFilters = new System.Windows.Forms.DataGridView();
			this.FiltersExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FiltersOperator = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.FiltersValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelFilterGrid = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupOn)).BeginInit();
			this.tabPageSorting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSorting)).BeginInit();
			this.tabPageFilters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
			this.SuspendLayout();
			//
			// tabControl
			//
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tabPageGeneral);
			this.tabControl.Controls.Add(this.tabPageSorting);
			this.tabControl.Controls.Add(this.tabPageFilters);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(457, 387);
			this.tabControl.TabIndex = 0;
			//
			// tabPageGeneral
			//
			this.tabPageGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnDelete);
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnAdd);
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnExpression);
			this.tabPageGeneral.Controls.Add(this.buttonParentGroup);
			this.tabPageGeneral.Controls.Add(this.buttonDocumentMap);
			this.tabPageGeneral.Controls.Add(this.comboBoxParentGroup);
			this.tabPageGeneral.Controls.Add(this.labelParentGroup);
			this.tabPageGeneral.Controls.Add(this.comboBoxDocumentMap);
			this.tabPageGeneral.Controls.Add(this.labelDocumentMap);
			this.tabPageGeneral.Controls.Add(this.dataGridViewGroupOn);
			this.tabPageGeneral.Controls.Add(this.labelGroupOn);
			this.tabPageGeneral.Controls.Add(this.textBoxName);
			this.tabPageGeneral.Controls.Add(this.labelName);
			this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageGeneral.Size = new System.Drawing.Size(449, 361);
			this.tabPageGeneral.TabIndex = 0;
			this.tabPageGeneral.Text = "General";
			//
			// buttonGroupOnDelete
			//
			this.buttonGroupOnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnDelete.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete));
			this.buttonGroupOnDelete.Location = new System.Drawing.Point(408, 122);
			this.buttonGroupOnDelete.Name = "buttonGroupOnDelete";
			this.buttonGroupOnDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnDelete.TabIndex = 6;
			this.buttonGroupOnDelete.UseVisualStyleBackColor = true;
			this.buttonGroupOnDelete.Click += new System.EventHandler(this.buttonGroupOnDelete_Click);
			//
			// buttonGroupOnAdd
			//
			this.buttonGroupOnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnAdd.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Add));
			this.buttonGroupOnAdd.Location = new System.Drawing.Point(408, 64);
			this.buttonGroupOnAdd.Name = "buttonGroupOnAdd";
			this.buttonGroupOnAdd.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnAdd.TabIndex = 4;
			this.buttonGroupOnAdd.UseVisualStyleBackColor = true;
			this.buttonGroupOnAdd.Click += new System.EventHandler(this.buttonGroupOnAdd_Click);
			//
			// buttonGroupOnExpression
			//
			this.buttonGroupOnExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnExpression.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression));
			this.buttonGroupOnExpression.Location = new System.Drawing.Point(408, 93);
			this.buttonGroupOnExpression.Name = "buttonGroupOnExpression";
			this.buttonGroupOnExpression.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnExpression.TabIndex = 5;
			this.buttonGroupOnExpression.UseVisualStyleBackColor = true;
			this.buttonGroupOnExpression.Click += new System.EventHandler(this.buttonGroupOnExpression_Click);
			//
			// buttonParentGroup
			//
			this.buttonParentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonParentGroup.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression));
			this.buttonParentGroup.Location = new System.Drawing.Point(408, 239);
			this.buttonParentGroup.Name = "buttonParentGroup";
			this.buttonParentGroup.Size = new System.Drawing.Size(23, 23);
			this.buttonParentGroup.TabIndex = 12;
			this.buttonParentGroup.UseVisualStyleBackColor = true;
			this.buttonParentGroup.Visible = false;
			this.buttonParentGroup.Click += new System.EventHandler(this.buttonParentGroup_Click);
			//
			// buttonDocumentMap
			//
			this.buttonDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDocumentMap.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression));
			this.buttonDocumentMap.Location = new System.Drawing.Point(408, 193);
			this.buttonDocumentMap.Name = "buttonDocumentMap";
			this.buttonDocumentMap.Size = new System.Drawing.Size(23, 23);
			this.buttonDocumentMap.TabIndex = 9;
			this.buttonDocumentMap.UseVisualStyleBackColor = true;
			this.buttonDocumentMap.Visible = false;
			this.buttonDocumentMap.Click += new System.EventHandler(this.buttonDocumentMap_Click);
			//
			// comboBoxParentGroup
			//
			this.comboBoxParentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxParentGroup.FormattingEnabled = true;
			this.comboBoxParentGroup.Location = new System.Drawing.Point(19, 239);
			this.comboBoxParentGroup.Name = "comboBoxParentGroup";
			this.comboBoxParentGroup.Size = new System.Drawing.Size(383, 21);
			this.comboBoxParentGroup.TabIndex = 11;
			this.comboBoxParentGroup.Visible = false;
			//
			// labelParentGroup
			//
			this.labelParentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelParentGroup.AutoSize = true;
			this.labelParentGroup.Location = new System.Drawing.Point(19, 223);
			this.labelParentGroup.Name = "labelParentGroup";
			this.labelParentGroup.Size = new System.Drawing.Size(71, 13);
			this.labelParentGroup.TabIndex = 10;
			this.labelParentGroup.Text = "Parent group:";
			this.labelParentGroup.Visible = false;
			//
			// comboBoxDocumentMap
			//
			this.comboBoxDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxDocumentMap.FormattingEnabled = true;
			this.comboBoxDocumentMap.Location = new System.Drawing.Point(19, 193);
			this.comboBoxDocumentMap.Name = "comboBoxDocumentMap";
			this.comboBoxDocumentMap.Size = new System.Drawing.Size(383, 21);
			this.comboBoxDocumentMap.TabIndex = 8;
			this.comboBoxDocumentMap.Visible = false;
			//
			// labelDocumentMap
			//
			this.labelDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelDocumentMap.AutoSize = true;
			this.labelDocumentMap.Location = new System.Drawing.Point(19, 177);
			this.labelDocumentMap.Name = "labelDocumentMap";
			this.labelDocumentMap.Size = new System.Drawing.Size(107, 13);
			this.labelDocumentMap.TabIndex = 7;
			this.labelDocumentMap.Text = "Document map label:";
			this.labelDocumentMap.Visible = false;
			//
			// dataGridViewGroupOn
			//
			this.dataGridViewGroupOn.AllowUserToAddRows = false;
			this.dataGridViewGroupOn.AllowUserToDeleteRows = false;
			this.dataGridViewGroupOn.AllowUserToResizeColumns = false;
			this.dataGridViewGroupOn.AllowUserToResizeRows = false;
			this.dataGridViewGroupOn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridViewGroupOn.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewGroupOn.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewGroupOn.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GroupOnExpression});
			this.dataGridViewGroupOn.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewGroupOn.Location = new System.Drawing.Point(19, 64);
			this.dataGridViewGroupOn.MultiSelect = false;
			this.dataGridViewGroupOn.Name = "dataGridViewGroupOn";
			this.dataGridViewGroupOn.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this.dataGridViewGroupOn.RowHeadersVisible = false;
			this.dataGridViewGroupOn.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewGroupOn.Size = new System.Drawing.Size(383, 106);
			this.dataGridViewGroupOn.TabIndex = 3;
			this.dataGridViewGroupOn.SelectionChanged += new System.EventHandler(this.dataGridViewGroupOn_SelectionChanged);
			//
			// GroupOnExpression
			//
			this.GroupOnExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.GroupOnExpression.HeaderText = "Expression";
			this.GroupOnExpression.Name = "GroupOnExpression";
			//
			// labelGroupOn
			//
			this.labelGroupOn.AutoSize = true;
			this.labelGroupOn.Location = new System.Drawing.Point(19, 48);
			this.labelGroupOn.Name = "labelGroupOn";
			this.labelGroupOn.Size = new System.Drawing.Size(54, 13);
			this.labelGroupOn.TabIndex = 2;
			this.labelGroupOn.Text = "Group on:";
			//
			// textBoxName
			//
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxName.Location = new System.Drawing.Point(19, 25);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(412, 20);
			this.textBoxName.TabIndex = 1;
			//
			// labelName
			//
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(19, 9);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(38, 13);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name:";
			//
			// tabPageSorting
			//
			this.tabPageSorting.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageSorting.Controls.Add(this.buttonSortingExpression);
			this.tabPageSorting.Controls.Add(this.buttonSortingAdd);
			this.tabPageSorting.Controls.Add(this.buttonSortingDelete);
			this.tabPageSorting.Controls.Add(this.buttonSortingDown);
			this.tabPageSorting.Controls.Add(this.buttonSortingUp);
			this.tabPageSorting.Controls.Add(this.dataGridViewSorting);
			this.tabPageSorting.Controls.Add(this.labelSortOn);
			this.tabPageSorting.Location = new System.Drawing.Point(4, 22);
			this.tabPageSorting.Name = "tabPageSorting";
			this.tabPageSorting.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageSorting.Size = new System.Drawing.Size(449, 361);
			this.tabPageSorting.TabIndex = 2;
			this.tabPageSorting.Text = "Sorting";
			//
			// buttonSortingExpression
			//
			this.buttonSortingExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingExpression.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression));
			this.buttonSortingExpression.Location = new System.Drawing.Point(420, 53);
			this.buttonSortingExpression.Name = "buttonSortingExpression";
			this.buttonSortingExpression.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingExpression.TabIndex = 3;
			this.buttonSortingExpression.UseVisualStyleBackColor = true;
			this.buttonSortingExpression.Click += new System.EventHandler(this.buttonSortingExpression_Click);
			//
			// buttonSortingAdd
			//
			this.buttonSortingAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingAdd.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Add));
			this.buttonSortingAdd.Location = new System.Drawing.Point(420, 24);
			this.buttonSortingAdd.Name = "buttonSortingAdd";
			this.buttonSortingAdd.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingAdd.TabIndex = 2;
			this.buttonSortingAdd.UseVisualStyleBackColor = true;
			this.buttonSortingAdd.Click += new System.EventHandler(this.buttonSortingAdd_Click);
			//
			// buttonSortingDelete
			//
			this.buttonSortingDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingDelete.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete));
			this.buttonSortingDelete.Location = new System.Drawing.Point(420, 140);
			this.buttonSortingDelete.Name = "buttonSortingDelete";
			this.buttonSortingDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingDelete.TabIndex = 6;
			this.buttonSortingDelete.UseVisualStyleBackColor = true;
			this.buttonSortingDelete.Click += new System.EventHandler(this.buttonSortingDelete_Click);
			//
			// buttonSortingDown
			//
			this.buttonSortingDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingDown.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Down));
			this.buttonSortingDown.Location = new System.Drawing.Point(420, 111);
			this.buttonSortingDown.Name = "buttonSortingDown";
			this.buttonSortingDown.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingDown.TabIndex = 5;
			this.buttonSortingDown.UseVisualStyleBackColor = true;
			this.buttonSortingDown.Click += new System.EventHandler(this.buttonSortingDown_Click);
			//
			// buttonSortingUp
			//
			this.buttonSortingUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingUp.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Up));
			this.buttonSortingUp.Location = new System.Drawing.Point(420, 82);
			this.buttonSortingUp.Name = "buttonSortingUp";
			this.buttonSortingUp.Size = new System.Drawing.Size(23, 23);
			this.buttonSortingUp.TabIndex = 4;
			this.buttonSortingUp.UseVisualStyleBackColor = true;
			this.buttonSortingUp.Click += new System.EventHandler(this.buttonSortingUp_Click);
			//
			// dataGridViewSorting
			//
			this.dataGridViewSorting.AllowUserToAddRows = false;
			this.dataGridViewSorting.AllowUserToDeleteRows = false;
			this.dataGridViewSorting.AllowUserToResizeRows = false;
			this.dataGridViewSorting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridViewSorting.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewSorting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewSorting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SortingExpression,
            this.SortingDirection});
			this.dataGridViewSorting.Location = new System.Drawing.Point(10, 24);
			this.dataGridViewSorting.MultiSelect = false;
			this.dataGridViewSorting.Name = "dataGridViewSorting";
			this.dataGridViewSorting.RowHeadersVisible = false;
			this.dataGridViewSorting.RowHeadersWidth = 30;
			this.dataGridViewSorting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewSorting.Size = new System.Drawing.Size(404, 326);
			this.dataGridViewSorting.TabIndex = 1;
			this.dataGridViewSorting.SelectionChanged += new System.EventHandler(this.dataGridViewSorting_SelectionChanged);
			//
			// SortingExpression
			//
			this.SortingExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.SortingExpression.HeaderText = "Expression";
			this.SortingExpression.Name = "SortingExpression";
			this.SortingExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			//
			// SortingDirection
			//
			this.SortingDirection.HeaderText = "Direction";
			this.SortingDirection.Name = "SortingDirection";
			this.SortingDirection.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.SortingDirection.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.SortingDirection.Width = 150;
			//
			// labelSortOn
			//
			this.labelSortOn.AutoSize = true;
			this.labelSortOn.Location = new System.Drawing.Point(7, 7);
			this.labelSortOn.Name = "labelSortOn";
			this.labelSortOn.Size = new System.Drawing.Size(44, 13);
			this.labelSortOn.TabIndex = 0;
			this.labelSortOn.Text = "Sort on:";
			//
			// tabPageFilters
			//
			this.tabPageFilters.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageFilters.Controls.Add(this.buttonFiltersExpression);
			this.tabPageFilters.Controls.Add(this.buttonFiltersAdd);
			this.tabPageFilters.Controls.Add(this.buttonFiltersDelete);
			this.tabPageFilters.Controls.Add(this.buttonFiltersDown);
			this.tabPageFilters.Controls.Add(this.buttonFiltersUp);
			this.tabPageFilters.Controls.Add(this.dataGridViewFilters);
			this.tabPageFilters.Controls.Add(this.labelFilterGrid);
			this.tabPageFilters.Location = new System.Drawing.Point(4, 22);
			this.tabPageFilters.Name = "tabPageFilters";
			this.tabPageFilters.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageFilters.Size = new System.Drawing.Size(449, 361);
			this.tabPageFilters.TabIndex = 1;
			this.tabPageFilters.Text = "Filters";
			//
			// buttonFiltersExpression
			//
			this.buttonFiltersExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFiltersExpression.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression));
			this.buttonFiltersExpression.Location = new System.Drawing.Point(420, 53);
			this.buttonFiltersExpression.Name = "buttonFiltersExpression";
			this.buttonFiltersExpression.Size = new System.Drawing.Size(23, 23);
			this.buttonFiltersExpression.TabIndex = 3;
			this.buttonFiltersExpression.UseVisualStyleBackColor = true;
			this.buttonFiltersExpression.Click += new System.EventHandler(this.buttonFiltersExpression_Click);
			//
			// buttonFiltersAdd
			//
			this.buttonFiltersAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFiltersAdd.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Add));
			this.buttonFiltersAdd.Location = new System.Drawing.Point(420, 24);
			this.buttonFiltersAdd.Name = "buttonFiltersAdd";
			this.buttonFiltersAdd.Size = new System.Drawing.Size(23, 23);
			this.buttonFiltersAdd.TabIndex = 2;
			this.buttonFiltersAdd.UseVisualStyleBackColor = true;
			this.buttonFiltersAdd.Click += new System.EventHandler(this.buttonFiltersAdd_Click);
			//
			// buttonFiltersDelete
			//
			this.buttonFiltersDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFiltersDelete.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete));
			this.buttonFiltersDelete.Location = new System.Drawing.Point(420, 140);
			this.buttonFiltersDelete.Name = "buttonFiltersDelete";
			this.buttonFiltersDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonFiltersDelete.TabIndex = 6;
			this.buttonFiltersDelete.UseVisualStyleBackColor = true;
			this.buttonFiltersDelete.Click += new System.EventHandler(this.buttonFiltersDelete_Click);
			//
			// buttonFiltersDown
			//
			this.buttonFiltersDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFiltersDown.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Down));
			this.buttonFiltersDown.Location = new System.Drawing.Point(420, 111);
			this.buttonFiltersDown.Name = "buttonFiltersDown";
			this.buttonFiltersDown.Size = new System.Drawing.Size(23, 23);
			this.buttonFiltersDown.TabIndex = 5;
			this.buttonFiltersDown.UseVisualStyleBackColor = true;
			this.buttonFiltersDown.Click += new System.EventHandler(this.buttonFiltersDown_Click);
			//
			// buttonFiltersUp
			//
			this.buttonFiltersUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFiltersUp.Image = ((System.Drawing.Image)(CyraVex.Designer.RDLReportLayout.Properties.Resources.Up));
			this.buttonFiltersUp.Location = new System.Drawing.Point(420, 82);
			this.buttonFiltersUp.Name = "buttonFiltersUp";
			this.buttonFiltersUp.Size = new System.Drawing.Size(23, 23);
			this.buttonFiltersUp.TabIndex = 4;
			this.buttonFiltersUp.UseVisualStyleBackColor = true;
			this.buttonFiltersUp.Click += new System.EventHandler(this.buttonFiltersUp_Click);
			//
			// dataGridViewFilters
			//
			this.dataGridViewFilters.AllowUserToAddRows = false;
			this.dataGridViewFilters.AllowUserToDeleteRows = false;
			this.dataGridViewFilters.AllowUserToResizeRows = false;
			this.dataGridViewFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridViewFilters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewFilters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewFilters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FiltersExpression,
            this.FiltersOperator,
            this.FiltersValue});
			this.dataGridViewFilters.Location = new System.Drawing.Point(10, 24);
			this.dataGridViewFilters.MultiSelect = false;
			this.dataGridViewFilters.Name = "dataGridViewFilters";
			this.dataGridViewFilters.RowHeadersVisible = false;
			this.dataGridViewFilters.RowHeadersWidth = 30;
			this.dataGridViewFilters.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewFilters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewFilters.Size = new System.Drawing.Size(404, 326);
			this.dataGridViewFilters.TabIndex = 1;
			this.dataGridViewFilters.SelectionChanged += new System.EventHandler(this.dataGridViewFilters_SelectionChanged);
			//
			// FiltersExpression
			//
			this.FiltersExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.FiltersExpression.HeaderText = "Expression";
			this.FiltersExpression.Name = "FiltersExpression";
			this.FiltersExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.FiltersExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			//
			// FiltersOperator
			//
			this.FiltersOperator.HeaderText = "Operator";
			this.FiltersOperator.Items.AddRange(new object[] {
            "=",
            "Like",
            "!=",
            ">",
            ">=",
            "<",
            "<=",
            "Top N",
            "Bottom N",
            "Top %",
            "Bottom %",
            "In",
            "Between"});
			this.FiltersOperator.Name = "FiltersOperator";
			this.FiltersOperator.Width = 70;
			//
			// FiltersValue
			//
			this.FiltersValue.HeaderText = "Value";
			this.FiltersValue.Name = "FiltersValue";
			this.FiltersValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.FiltersValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.FiltersValue.Width = 120;
			//
			// labelFilterGrid
			//
			this.labelFilterGrid.AutoSize = true;
			this.labelFilterGrid.Location = new System.Drawing.Point(7, 7);
			this.labelFilterGrid.Name = "labelFilterGrid";
			this.labelFilterGrid.Size = new System.Drawing.Size(52, 13);
			this.labelFilterGrid.TabIndex = 0;
			this.labelFilterGrid.Text = "Filter grid:";
			//
			// buttonOK
			//
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(313, 405);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			//
			// buttonCancel
			//
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(394, 405);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			//
			// ChartGroupingSortingProperties
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(481, 433);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(489, 467);
			this.Name = "ChartGroupingSortingProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ChartGroupingSortingProperties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartGroupingSortingProperties_FormClosing);
			this.tabControl.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupOn)).EndInit();
			this.tabPageSorting.ResumeLayout(false);
			this.tabPageSorting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSorting)).EndInit();
			this.tabPageFilters.ResumeLayout(false);
			this.tabPageFilters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Controls Declarations

	    /// <summary>
	    /// Required designer variable.
	    /// </summary>
	    private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageFilters;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabPage tabPageSorting;
        private System.Windows.Forms.Label labelName;
        /// <summary>
        /// This grid is in EditProgrammatically mode, so its cells change only through the
        /// expression editor, and its one column is addressed by the name GroupOnExpression.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewGroupOn;
        private System.Windows.Forms.Label labelGroupOn;
        private TextBox textBoxName;
        private Label labelDocumentMap;
        /// <summary>
        /// Hidden in the designer layout, yet its text is still loaded from and saved to
        /// Grouping.Parent.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxParentGroup;
        private System.Windows.Forms.Label labelParentGroup;
        /// <summary>
        /// Hidden in the designer layout; its text is the value the Label property returns.
        /// </summary>
        private ComboBox comboBoxDocumentMap;
        private Button buttonParentGroup;
        private Button buttonDocumentMap;
        private Label labelFilterGrid;
        /// <summary>
        /// Its columns are expression, operator and value at indexes 0, 1 and 2; the handlers and
        /// SetEnabledButtons test those indexes directly.
        /// </summary>
        private DataGridView dataGridViewFilters;
        private Button buttonFiltersDelete;
        private Button buttonFiltersDown;
        private Button buttonFiltersUp;
        private Button buttonSortingDelete;
        private Button buttonSortingDown;
        private Button buttonSortingUp;
        /// <summary>
        /// Its columns are expression at index 0 and direction at index 1; only column 0 opens the
        /// expression editor.
        /// </summary>
        private DataGridView dataGridViewSorting;
        private Label labelSortOn;
        private Button buttonGroupOnExpression;
        private DataGridViewTextBoxColumn GroupOnExpression;
        private Button buttonGroupOnDelete;
        private Button buttonGroupOnAdd;
        private Button buttonFiltersAdd;
        private Button buttonFiltersExpression;
        private Button buttonSortingExpression;
        private Button buttonSortingAdd;
        private DataGridViewTextBoxColumn SortingExpression;
        /// <summary>
        /// LoadData replaces this column's items with the localized ascending and descending
        /// strings.
        /// </summary>
        private DataGridViewComboBoxColumn SortingDirection;
        private DataGridViewTextBoxColumn FiltersExpression;
        /// <summary>
        /// Its item strings must match both operator switches exactly, in LoadData and in SaveData.
        /// </summary>
        private DataGridViewComboBoxColumn FiltersOperator;
        private DataGridViewTextBoxColumn FiltersValue;
		#endregion Controls Declarations
	}
}

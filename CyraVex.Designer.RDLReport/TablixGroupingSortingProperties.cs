/*
 * Edits the grouping, filters, sorting and visibility of one tablix member in a modal dialog. The
 * constructor stores the caller's objects, localizes control texts and works out the dataset text.
 * The Shown event then runs LoadData, which copies the member's group, sort and visibility into
 * the grids and controls. Stored values become display text through ConvertValues2Texts. While the
 * dialog is open, the grid buttons edit rows through EditExpression dialogs, and each grid's
 * SelectionChanged handler calls SetEnabledButtons. On closing with OK, FormClosing validates the
 * name and the grouping, SaveData writes the controls back through ConvertTexts2Values, and the
 * document's toggle items are refreshed.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using System.Collections.Generic;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Document.Template;
using System.Text.RegularExpressions;


#endregion Using Directives


namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Grouping, filtering, sorting and visibility properties of a tablix member.
	/// </summary>
	public class TablixGroupingSortingProperties : System.Windows.Forms.Form
	{
		#region Fields 

		private string expression = "";
		/// <summary>
		/// English defaults, replaced by the constructor's LoadTextResources call before any grid
		/// reads them.
		/// </summary>
		private string ascending = "Ascending";
		private string descending = "Descending";
		/// <summary>
		/// The stored dataset name as passed in. The dialog works with its converted text,
		/// dataSetText, for every conversion.
		/// </summary>
		private string dataSetName = "";

		/// <summary>
		/// Its Document does every conversion between stored values and display texts, in both
		/// LoadData and SaveData.
		/// </summary>
		private ReportLayout reportLayout;
		private string dataSetText;
		/// <summary>
		/// The member being edited. When it is null, LoadData fills nothing from it, SaveData
		/// writes nothing, and the empty-grouping check passes.
		/// </summary>
		private TablixMember member;
		/// <summary>
		/// Supplies the Report given to each expression editor, the field symbol list for the
		/// document map combo, and the group name uniqueness check.
		/// </summary>
		private ReportTemplateElementContext context;

		/// <summary>
		/// Names offered in the report item combo on the Visibility tab. A null list adds no items.
		/// </summary>
		List<string> visibilityToggleItems;
		/// <summary>
		/// Controls whether the page break radio buttons are shown. LoadData applies it only when a
		/// member exists.
		/// </summary>
		bool rowGroup;
		/// <summary>
		/// When true, the group header box is checked on load whatever the member's TablixHeader
		/// holds.
		/// </summary>
		bool forceHeaderVisible;

		/// <summary>
		/// Designer component container, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion Fields


		#region Constructors (1) 

		public TablixGroupingSortingProperties(ReportLayout reportLayout, string dataSetName,
			TablixMember member, bool rowGroup, bool forceHeaderVisible, ReportTemplateElementContext context, List<string> visibilityToggleItems)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run before LoadData, which fills the Direction combo with the localized texts
			// set here.
			LoadTextResources();
			// At this point every grid is empty and has no selection, so all selection-based
			// buttons start disabled. Filters Add also starts disabled, because the group-on grid
			// has no rows yet.
			SetEnabledButtons();

			// These fields are set only after LoadTextResources and SetEnabledButtons, which read
			// none of them.
			this.reportLayout = reportLayout;
			this.dataSetName = dataSetName;
			this.member = member;
			this.rowGroup = rowGroup;
			this.forceHeaderVisible = forceHeaderVisible;
			this.context = context;
			this.visibilityToggleItems = visibilityToggleItems;

			// Computed once and used for every conversion between stored values and displayed
			// texts in this dialog.
			dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);

		}

		#endregion Constructors 

		#region Methods

		/// <summary>
		/// Edits the document map label in its display form. The text goes back to the combo, and
		/// it is converted to a stored value only in SaveData.
		/// </summary>
		private void buttonDocumentMap_Click(object sender, System.EventArgs e)
		{
			EditExpression expressionEditor = new EditExpression();
			expressionEditor.InitialValue = comboBoxDocumentMap.Text;
			// The Report is assigned only when context, Layout and Document are all non-null.
			// Otherwise the editor opens without one.
			if (context != null && context.Layout != null && context.Layout.Document != null)
				expressionEditor.Report = context.Layout.Document.Report;
			expressionEditor.ConstList = null;

			// Gives the editor the same dataset text that LoadData and SaveData use for their
			// conversions.
			expressionEditor.DataSetText = dataSetText;

			if (expressionEditor.ShowDialog() == DialogResult.OK)
				comboBoxDocumentMap.Text = expressionEditor.Value;
		}

		/// <summary>
		/// Adds a filter row whose expression comes from the editor.
		/// </summary>
		private void buttonFiltersAdd_Click(object sender, System.EventArgs e)
		{
			EditExpression expressionEditor = new EditExpression();
			expressionEditor.InitialValue = "= ";
			if (context != null && context.Layout != null && context.Layout.Document != null)
				expressionEditor.Report = context.Layout.Document.Report;
			expressionEditor.ConstList = null;

			expressionEditor.DataSetText = dataSetText;

			// Cancel, an empty result and a bare "=" add nothing.
			if (expressionEditor.ShowDialog() == DialogResult.OK &&
				!String.IsNullOrEmpty(expressionEditor.Value) && expressionEditor.Value.Trim() != "=")
			{
				// Insert position example: with row 2 selected, row becomes 3 and an empty row is
				// inserted there. With no selection, Rows.Add returns the index of the new last
				// row.
				int row = 0;
				// Inserts below the selected row, or appends when nothing is selected.
				if (dataGridViewFilters.SelectedCells.Count > 0)
				{
					row = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
					dataGridViewFilters.Rows.Insert(row);
				}
				else
					row = dataGridViewFilters.Rows.Add();

				DataGridViewRow rowView = dataGridViewFilters.Rows[row];
				// Cells are looked up by column name. These names are the Name values set for the
				// columns in InitializeComponent.
				rowView.Cells["FiltersExpression"].Value = expressionEditor.Value;
				// New filters default to "=". The Value cell is selected so the value can be
				// entered next.
				rowView.Cells["FiltersOperator"].Value = "=";
				rowView.Cells["FiltersValue"].Selected = true;
			}
		}

		private void buttonFiltersDelete_Click(object sender, System.EventArgs e)
		{
			// With no selection the last row is removed. An empty grid is left as is.
			if (dataGridViewFilters.SelectedCells.Count > 0)
				dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
			else if (dataGridViewFilters.Rows.Count > 0)
				dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
		}

		/// <summary>
		/// Moves the selected filter row one place down. The condition leaves the last row where it
		/// is.
		/// </summary>
		private void buttonFiltersDown_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1)
			{
				int row1 = dataGridViewFilters.SelectedCells[0].RowIndex;
				int row2 = row1 + 1;
				DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
				DataGridViewRow row = dataGridViewFilters.Rows[row1];
				// The row is removed and reinserted one place lower. The cell captured before
				// removal is reselected so the selection follows the moved row.
				dataGridViewFilters.Rows.Remove(row);
				// The index is taken after removal. For rows A, B, C with B (index 1) selected,
				// removing B leaves A, C, and inserting at 2 gives A, C, B.
				dataGridViewFilters.Rows.Insert(row2, row);
				cell.Selected = true;
			}
		}

		/// <summary>
		/// Opens the editor for the selected filter cell, but only in the Expression or Value
		/// column.
		/// </summary>
		private void buttonFiltersExpression_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
				if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
				{
					EditExpression expressionEditor = new EditExpression();
					// An empty cell opens the editor with "= " as a starting point.
					if (dataGridViewFilters.SelectedCells[0].Value == null)
						expressionEditor.InitialValue = "= ";
					else
						expressionEditor.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
					if (context != null && context.Layout != null && context.Layout.Document != null)
						expressionEditor.Report = context.Layout.Document.Report;
					expressionEditor.ConstList = null;

					expressionEditor.DataSetText = dataSetText;

					// Unlike Add, the result goes into the cell as it is. An empty result or a
					// bare "=" is stored here and not rejected.
					if (expressionEditor.ShowDialog() == DialogResult.OK)
						dataGridViewFilters.SelectedCells[0].Value = expressionEditor.Value;
				}
		}

		/// <summary>
		/// Moves the selected filter row one place up. The condition leaves the first row where it
		/// is.
		/// </summary>
		private void buttonFiltersUp_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0)
			{
				int row1 = dataGridViewFilters.SelectedCells[0].RowIndex;
				// For rows A, B, C with C (index 2) selected, row2 is 1. After removal the rows
				// are A, B, and the insert gives A, C, B.
				int row2 = row1 - 1;
				DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
				DataGridViewRow row = dataGridViewFilters.Rows[row1];
				// Same remove-and-reinsert as moving down, one place higher.
				dataGridViewFilters.Rows.Remove(row);
				dataGridViewFilters.Rows.Insert(row2, row);
				cell.Selected = true;
			}
		}

		/// <summary>
		/// Group-on rows are always appended at the end. The filter and sorting Add buttons insert
		/// below the selection instead.
		/// </summary>
		private void buttonGroupOnAdd_Click(object sender, System.EventArgs e)
		{
			EditExpression expressionEditor = new EditExpression();
			expressionEditor.InitialValue = "= ";
			if (context != null && context.Layout != null && context.Layout.Document != null)
				expressionEditor.Report = context.Layout.Document.Report;
			expressionEditor.ConstList = null;

			expressionEditor.DataSetText = dataSetText;

			if (expressionEditor.ShowDialog() == DialogResult.OK &&
				!String.IsNullOrEmpty(expressionEditor.Value) && expressionEditor.Value.Trim() != "=")
			{
				// The group-on grid is edited only through code, so this row gets its only value
				// here.
				int row = dataGridViewGroupOn.Rows.Add();
				DataGridViewRow rowView = dataGridViewGroupOn.Rows[row];
				rowView.Cells["GroupOnExpression"].Value = expressionEditor.Value;
				rowView.Cells[0].Selected = true;
			}
		}

		/// <summary>
		/// Same delete rule as the filter grid: the selected row, or else the last row, or nothing
		/// when the grid is empty.
		/// </summary>
		private void buttonGroupOnDelete_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewGroupOn.SelectedCells.Count > 0)
				dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
			else	if (dataGridViewGroupOn.Rows.Count > 0)
				dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.Rows.Count - 1);
		}

		/// <summary>
		/// Edits or deletes the selected grouping expression. The grid has one column, so any
		/// selected cell holds the expression.
		/// </summary>
		private void buttonGroupOnExpression_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewGroupOn.SelectedCells.Count > 0)
			{
				EditExpression expressionEditor = new EditExpression();
				// A null or empty cell opens the editor with "= " as the starting text.
				if (dataGridViewGroupOn.SelectedCells[0].Value == null || dataGridViewGroupOn.SelectedCells[0].Value.ToString() == "")
					expressionEditor.InitialValue = "= ";
				else
					expressionEditor.InitialValue = dataGridViewGroupOn.SelectedCells[0].Value.ToString();
				if (context != null && context.Layout != null && context.Layout.Document != null)
					expressionEditor.Report = context.Layout.Document.Report;
				expressionEditor.ConstList = null;

				expressionEditor.DataSetText = dataSetText;

				if (expressionEditor.ShowDialog() == DialogResult.OK)
				{
					// Clearing an expression to empty or a bare "=" deletes the row, so the grid
					// never holds an empty grouping.
					if (expressionEditor.Value.Trim() == "" || expressionEditor.Value.Trim() == "=")
						dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
					else
						dataGridViewGroupOn.SelectedCells[0].Value = expressionEditor.Value;
				}
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The designer already gives this button DialogResult.OK. FormClosing does the
			// validation and saving.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Adds a sort row below the selection, or at the end when nothing is selected.
		/// </summary>
		private void buttonSortingAdd_Click(object sender, System.EventArgs e)
		{
			EditExpression expressionEditor = new EditExpression();
			expressionEditor.InitialValue = "= ";
			if (context != null && context.Layout != null && context.Layout.Document != null)
				expressionEditor.Report = context.Layout.Document.Report;
			expressionEditor.ConstList = null;

			expressionEditor.DataSetText = dataSetText;

			if (expressionEditor.ShowDialog() == DialogResult.OK &&
				!String.IsNullOrEmpty(expressionEditor.Value) && expressionEditor.Value.Trim() != "=")
			{
				// Same insert position rule as the filter Add button. For example, with row 0
				// selected the new row becomes row 1.
				int row = 0;
				if (dataGridViewSorting.SelectedCells.Count > 0)
				{
					row = dataGridViewSorting.SelectedCells[0].RowIndex + 1;
					dataGridViewSorting.Rows.Insert(row);
				}
				else
					row = dataGridViewSorting.Rows.Add();

				// New sort rows default to the localized ascending text, which must be one of the
				// combo items.
				DataGridViewRow rowView = dataGridViewSorting.Rows[row];
				rowView.Cells["SortingExpression"].Value = expressionEditor.Value;
				rowView.Cells["SortingDirection"].Value = ascending;
				// Selecting the Direction cell lets the user change the direction next.
				rowView.Cells["SortingDirection"].Selected = true;
			}
		}

		/// <summary>
		/// Same delete rule as the other grids.
		/// </summary>
		private void buttonSortingDelete_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
				dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.SelectedCells[0].RowIndex);
			else if (dataGridViewSorting.Rows.Count > 0)
				dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.Rows.Count - 1);
		}

		/// <summary>
		/// Moves the selected sort row one place down. Order matters because SaveData adds SortBy
		/// entries in grid row order.
		/// </summary>
		private void buttonSortingDown_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1)
			{
				int row1 = dataGridViewSorting.SelectedCells[0].RowIndex;
				int row2 = row1 + 1;
				DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];
				DataGridViewRow row = dataGridViewSorting.Rows[row1];
				dataGridViewSorting.Rows.Remove(row);
				dataGridViewSorting.Rows.Insert(row2, row);
				cell.Selected = true;
			}
		}

		/// <summary>
		/// Opens the editor for the selected sorting expression cell.
		/// </summary>
		private void buttonSortingExpression_Click(object sender, System.EventArgs e)
		{
			// Sorting expressions are edited only in column 0. The Direction column is a combo.
			if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].ColumnIndex == 0)
			{
				EditExpression expressionEditor = new EditExpression();
				if (dataGridViewSorting.SelectedCells[0].Value == null)
					expressionEditor.InitialValue = "= ";
				else
					expressionEditor.InitialValue = dataGridViewSorting.SelectedCells[0].Value.ToString();
				if (context != null && context.Layout != null && context.Layout.Document != null)
					expressionEditor.Report = context.Layout.Document.Report;
				expressionEditor.ConstList = null;

				expressionEditor.DataSetText = dataSetText;

				// The result goes into the cell as it is, with no check for an empty result or a
				// bare "=".
				if (expressionEditor.ShowDialog() == DialogResult.OK)
					dataGridViewSorting.SelectedCells[0].Value = expressionEditor.Value;
			}
		}

		/// <summary>
		/// Moves the selected sort row one place up, by the same remove-and-reinsert steps as
		/// moving down.
		/// </summary>
		private void buttonSortingUp_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0)
			{
				int row1 = dataGridViewSorting.SelectedCells[0].RowIndex;
				int row2 = row1 - 1;
				DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];
				DataGridViewRow row = dataGridViewSorting.Rows[row1];
				dataGridViewSorting.Rows.Remove(row);
				dataGridViewSorting.Rows.Insert(row2, row);
				cell.Selected = true;
			}
		}

		/// <summary>
		/// Edits the conditional visibility expression in its display form. SaveData converts it
		/// back only when the Expression radio button is checked.
		/// </summary>
		private void buttonVisibilityExpression_Click(object sender, System.EventArgs e)
		{
			EditExpression expressionEditor = new EditExpression();
			// An empty text box opens the editor with "= " as the starting text.
			if (textBoxVisibilityExpression.Text == null || textBoxVisibilityExpression.Text == "")
				expressionEditor.InitialValue = "= ";
			else
				expressionEditor.InitialValue = textBoxVisibilityExpression.Text;
			if (context != null && context.Layout != null && context.Layout.Document != null)
				expressionEditor.Report = context.Layout.Document.Report;
			expressionEditor.ConstList = null;

			expressionEditor.DataSetText = dataSetText;

			// A bare "=" clears the text box instead of storing an empty expression.
			if (expressionEditor.ShowDialog() == DialogResult.OK)
				if (expressionEditor.Value.Trim() != "=")
					textBoxVisibilityExpression.Text = expressionEditor.Value;
				else 
					textBoxVisibilityExpression.Text = "";
		}

		/// <summary>
		/// The report item list can be used only while toggling is enabled.
		/// </summary>
		private void checkBoxVisibilityCanBeToggled_Click(object sender, System.EventArgs e)
		{
			// When Click fires, the box's Checked value has already flipped, so the combo follows
			// the new state.
			comboBoxReportItem.Enabled = checkBoxVisibilityCanBeToggled.Checked;
		}

		/// <summary>
		/// Check if group grouping is not empty when tablix member is not null.
		/// </summary>
		/// <returns></returns>
		private bool CheckGroupGroupingNotEmpty()
		{
			// A missing member means there is no group to validate, so an empty grid passes.
			if (member != null && dataGridViewGroupOn.Rows.Count == 0)
				return false;
			// Example: with a member and two group-on rows this returns true; with a member and
			// zero rows it returns false.
			return true;
		}

		/// <summary>
		/// Check if group name is unique, excluding the case when group
		/// is being updated.
		/// </summary>
		/// <returns></returns>
		private bool CheckGroupNameIsUnique()
		{
			// Stays null for a new group, so the document check compares the name against every
			// existing group.
			Grouping group = null;

			if (member != null)
				group = member.Group;
			// The member's own group is passed so that keeping its current name is not reported as
			// a clash. A new group passes null. This needs context and its Layout.Document to be
			// non-null.
			if (context.Layout.Document.CheckGroupNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(textBoxName.Text, true), group))
				return true;
			// Both this check and SaveData pass textBoxName.Text through the same normalizer with
			// the same argument.
			return false;

			
		}

		private void GroupingSortingProperties_Shown(object sender, System.EventArgs e)
		{
			// Filling the controls here means they are filled only after the form is shown, and
			// after the constructor has set the localized direction texts.
			LoadData();
		}

		/// <summary>
		/// Runs from Shown, not from the constructor. The grids are filled once the form is
		/// visible, after the constructor's SetEnabledButtons call.
		/// </summary>
		private void LoadData()
		{
			// These stay null when member is null. Every member-based section below is then
			// skipped, and the controls keep their designer defaults apart from the default name.
			Grouping groupReport = null;
			Sorting sortExpressions = null;
			Visibility visibility = null;

			if (member != null)
			{
				// Page break options apply only to row groups. The header box is checked when the
				// caller forces it or the member already has a header.
				groupReport = member.Group;
				sortExpressions = member.SortExpressions;
				visibility = member.Visibility;

				// page break is valid only for rowGroup
				rbPageBreakNone.Visible = rowGroup;
				rbPageBreakAtStart.Visible = rowGroup;
				rbPageBreakAtEnd.Visible = rowGroup;
				rbPageBreakAtStartAndAtEnd.Visible = rowGroup;
				rbPageBreakBetween.Visible = rowGroup;

				// if member of group then set group header visibility
				checkBoxGroupHeaderVisible.Checked = forceHeaderVisible || (member.TablixHeader != null);
			}

			

			// General

			if (groupReport != null)
			{
				// The name is shown as stored. The label and the expressions are converted to
				// display text with the dataset text.
				textBoxName.Text = groupReport.Name;
				comboBoxDocumentMap.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, groupReport.Label);
				// Rows are added in the stored order. SaveData rebuilds GroupExpressions from the
				// grid in the same row order.
				foreach (string expressionScope in groupReport.GroupExpressions)
				{
					int row = dataGridViewGroupOn.Rows.Add();
					dataGridViewGroupOn.Rows[row].Cells["GroupOnExpression"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, expressionScope);
				}

				// pagebreak location.
				if (groupReport.BreakLocation == BreakLocation.Start)
					rbPageBreakAtStart.Checked = true;
				else if (groupReport.BreakLocation == BreakLocation.End)
					rbPageBreakAtEnd.Checked = true;
				else if (groupReport.BreakLocation == BreakLocation.StartAndEnd)
					rbPageBreakAtStartAndAtEnd.Checked = true;
				else if (groupReport.BreakLocation == BreakLocation.Between)
					rbPageBreakBetween.Checked = true;
				else
					rbPageBreakNone.Checked = true;
			}

			// default group name.
			if (String.IsNullOrEmpty(textBoxName.Text))
				textBoxName.Text = "Group";


			// First, create an Scope "" with all field symbols list. This is the report scope
			List<string> fieldSymList = context.Layout.Document.GetFieldSymbolsList(dataSetText, "");

			// Field symbols come from the report scope, which is passed as an empty scope name.
			// They serve as suggestions for the document map label.
			foreach (string s in fieldSymList)
				comboBoxDocumentMap.Items.Add(s);

			// Each stored filter becomes one row: its converted expression, an operator display
			// string, and its first value if it has one.
			if (groupReport != null)
				if (groupReport.Filters != null)
					foreach (Filter p in groupReport.Filters)
					{
						int row = dataGridViewFilters.Rows.Add();
						dataGridViewFilters.Rows[row].Cells["FiltersExpression"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, p.FilterExpression);
						string o = "";
						switch (p.Operator)
						{
							// These display strings must match the FiltersOperator column items
							// and the switch in SaveData. An operator with no case here shows an
							// empty operator cell.
							case OperatorEnum.Equal:
								o = "=";
								break;
							case OperatorEnum.Like:
								o = "Like";
								break;
							case OperatorEnum.NotEqual:
								o = "!=";
								break;
							case OperatorEnum.GreaterThan:
								o = ">";
								break;
							case OperatorEnum.GreaterThanOrEqual:
								o = ">=";
								break;
							case OperatorEnum.LessThan:
								o = "<";
								break;
							case OperatorEnum.LessThanOrEqual:
								o = "<=";
								break;
							case OperatorEnum.TopN:
								o = "Top N";
								break;
							case OperatorEnum.BottomN:
								o = "Bottom N";
								break;
							case OperatorEnum.TopPercent:
								o = "Top %";
								break;
							case OperatorEnum.BottomPercent:
								o = "Bottom %";
								break;
							case OperatorEnum.In:
								o = "In";
								break;
							case OperatorEnum.Between:
								o = "Between";
								break;
						}
						// This value must be one of the FiltersOperator items set in
						// InitializeComponent.
						dataGridViewFilters.Rows[row].Cells["FiltersOperator"].Value = o;
						// Only the first filter value is shown, and SaveData writes back at most
						// one. Any further values the filter held are dropped on save.
						if (p.FilterValues.Count > 0)
							dataGridViewFilters.Rows[row].Cells["FiltersValue"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, p.FilterValues[0]);
					}

			// The Direction items are replaced with the localized texts before any sort rows are
			// filled. This way every direction value assigned below is one of the combo's items.
			DataGridViewComboBoxColumn comboBoxColumnDirection = dataGridViewSorting.Columns["SortingDirection"] as DataGridViewComboBoxColumn;
			if (comboBoxColumnDirection != null)
			{
				comboBoxColumnDirection.Items.Clear();
				comboBoxColumnDirection.Items.Add(ascending);
				comboBoxColumnDirection.Items.Add(descending);
			}

			if (sortExpressions != null && sortExpressions.SortByCollection != null)
				foreach (SortBy sort in sortExpressions.SortByCollection)
				{
					int row = dataGridViewSorting.Rows.Add();
					dataGridViewSorting.Rows[row].Cells["SortingExpression"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, sort.SortExpression);
					// Any direction other than Descending is shown as the ascending text.
					if (sort.Direction == DirectionEnum.Descending)
						dataGridViewSorting.Rows[row].Cells["SortingDirection"].Value = descending;
					else
						dataGridViewSorting.Rows[row].Cells["SortingDirection"].Value = ascending;
				}

			if (visibility != null)
			{
				// A non-empty expression takes precedence over the Hidden flag, matching how
				// SaveData writes it.
				if (visibility.Expression != null && visibility.Expression != "")
				{
					radioButtonVisibilityExpression.Checked = true;
					textBoxVisibilityExpression.Enabled = true;
					buttonVisibilityExpression.Enabled = true;
					textBoxVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, visibility.Expression);
				}
				else if (visibility.Hidden)
					radioButtonVisibilityHidden.Checked = true;
				else
					radioButtonVisibilityVisible.Checked = true;

				// The toggle check box and combo are turned on only for a non-empty stored toggle
				// item. Otherwise they keep their unchecked and disabled designer state.
				if (visibility.ToggleItem != null && visibility.ToggleItem != "")
				{
					checkBoxVisibilityCanBeToggled.Checked = true;
					comboBoxReportItem.Enabled = true;
					comboBoxReportItem.Text = visibility.ToggleItem;
				}
			}
			// Items are added after Text is set above, so a stored toggle item that is not in this
			// list still shows.
			if (visibilityToggleItems != null)
				foreach (string s in visibilityToggleItems)
					comboBoxReportItem.Items.Add(s);
		}

		/// <summary>
		/// Sets every caption from localized resources. The labels get ":" appended in code, so the
		/// resource texts carry no colon.
		/// </summary>
		private void LoadTextResources()
		{
			buttonOK.Text = CyraVex.Resources.Text.Get("OK");
			buttonCancel.Text = CyraVex.Resources.Text.Get("CANCEL");

			// Loaded from this assembly's resources, like every other text here except the OK and
			// Cancel captions.
			expression = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");
			// The localized Ascending and Descending texts become the Direction combo items in
			// LoadData. SaveData compares the cell text with descending to choose the enum, so
			// both sides must use these same strings.
			ascending = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Ascending");
			descending = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Descending");

			// The form title comes from a resource key.
			this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableGroupingSortingProperties");
			tabPageGeneral.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
			labelName.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
			labelGroupOn.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupOn") + ":";
			GroupOnExpression.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			labelDocumentMap.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
			rbPageBreakNone.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreakNone");
			rbPageBreakAtStart.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreakAtStart");
			rbPageBreakAtEnd.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreakAtEnd");
			rbPageBreakAtStartAndAtEnd.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreakAtStartAndAtEnd");
			rbPageBreakBetween.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreakBetween");
			checkBoxGroupHeaderVisible.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TablixGroupingSortingProperties.GroupHeaderVisible");


			tabPageFilters.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Filters");
			labelFilterGrid.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
			FiltersExpression.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			FiltersOperator.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
			FiltersValue.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");


			tabPageSorting.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Sorting");
			labelSortOn.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.SortOn") + ":";
			SortingExpression.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			SortingDirection.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Direction");


			tabPageVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
			labelInitialVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
			radioButtonVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visible");
			radioButtonVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
			radioButtonVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
			checkBoxVisibilityCanBeToggled.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");
			labelReportItem.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
		}

		/// <summary>
		/// The three visibility radio buttons share a container, so WinForms unchecks the others.
		/// These handlers only switch the expression controls on or off.
		/// </summary>
		private void radioButtonVisibilityExpression_Click(object sender, System.EventArgs e)
		{
			textBoxVisibilityExpression.Enabled = true;
			buttonVisibilityExpression.Enabled = true;
		}

		private void radioButtonVisibilityHidden_Click(object sender, System.EventArgs e)
		{
			textBoxVisibilityExpression.Enabled = false;
			buttonVisibilityExpression.Enabled = false;
		}

		private void radioButtonVisibilityVisible_Click(object sender, System.EventArgs e)
		{
			textBoxVisibilityExpression.Enabled = false;
			buttonVisibilityExpression.Enabled = false;
		}

		/// <summary>
		/// Writes the controls back to the member. FormClosing calls it only after validation. With
		/// a null member every section is skipped and the method returns at the visibility step.
		/// </summary>
		private void SaveData()
		{
			Grouping groupReport = null;
			Sorting sortExpressions = null;
			Visibility visibility = null;

			if (member != null)
			{
				// Group and Visibility are always created for a member, but SortExpressions is
				// created only when there are sort rows. A member with no sorting keeps a null
				// Sorting.
				if (member.Group == null)
					member.Group = new Grouping();
				if (dataGridViewSorting.Rows.Count > 0 && member.SortExpressions == null)
					member.SortExpressions = new Sorting();
				if (member.Visibility == null)
					member.Visibility = new Visibility();

				groupReport = member.Group;
				sortExpressions = member.SortExpressions;
				visibility = member.Visibility;
			}

			// General page
			if (groupReport != null)
			{
				// The stored name is normalized, so it can differ from the text the uniqueness
				// check saw.
				groupReport.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(textBoxName.Text, true);
				// The label is converted back from display text with the same dataset text used in
				// LoadData.
				groupReport.Label = reportLayout.Document.ConvertTexts2Values(dataSetText, comboBoxDocumentMap.Text);
				// Expressions are rebuilt in grid row order, which is why the up and down buttons
				// matter. Add and edit never leave a blank row in this grid. Direct cell editing
				// is also off, since its EditMode is EditProgrammatically.
				groupReport.GroupExpressions.Clear();
				foreach (DataGridViewRow rowView in dataGridViewGroupOn.Rows)
					groupReport.GroupExpressions.Add(reportLayout.Document.ConvertTexts2Values(dataSetText, rowView.Cells["GroupOnExpression"].Value.ToString()));
			}

			// pagebreak location.
			if (groupReport != null)
			{
				// If no radio button is checked, BreakLocation keeps its old value. LoadData
				// always checks one of them when a group exists. Hidden column-group radios still
				// hold that state, so it round-trips unchanged.
				if (rbPageBreakNone.Checked)
					groupReport.BreakLocation = BreakLocation.None;
				else if (rbPageBreakAtStart.Checked)
					groupReport.BreakLocation = BreakLocation.Start;
				else if (rbPageBreakAtEnd.Checked)
					groupReport.BreakLocation = BreakLocation.End;
				else if (rbPageBreakAtStartAndAtEnd.Checked)
					groupReport.BreakLocation = BreakLocation.StartAndEnd;
				else if (rbPageBreakBetween.Checked)
					groupReport.BreakLocation = BreakLocation.Between;
			}

			// Filters page
			if (groupReport != null)
			{
				// Existing filters are cleared and rebuilt from the grid in row order.
				if (groupReport.Filters != null)
					groupReport.Filters.Clear();
				// The filter grid allows direct cell editing, so a cell can be null. A row missing
				// its expression or operator is skipped, while a row from the Add button always
				// has both.
				foreach (DataGridViewRow rowView in dataGridViewFilters.Rows)
					if (rowView.Cells["FiltersExpression"].Value != null && rowView.Cells["FiltersOperator"].Value != null)
					{
						string expression = reportLayout.Document.ConvertTexts2Values(dataSetText, rowView.Cells["FiltersExpression"].Value.ToString());
						string op = rowView.Cells["FiltersOperator"].Value.ToString();
						OperatorEnum opEnum = OperatorEnum.Equal;
						// An operator text with no case here keeps the Equal default set above.
						switch (op)
						{
							case "=":
								opEnum = OperatorEnum.Equal;
								break;
							case "Like":
								opEnum = OperatorEnum.Like;
								break;
							case "!=":
								opEnum = OperatorEnum.NotEqual;
								break;
							case ">":
								opEnum = OperatorEnum.GreaterThan;
								break;
							case ">=":
								opEnum = OperatorEnum.GreaterThanOrEqual;
								break;
							case "<":
								opEnum = OperatorEnum.LessThan;
								break;
							case "<=":
								opEnum = OperatorEnum.LessThanOrEqual;
								break;
							case "Top N":
								opEnum = OperatorEnum.TopN;
								break;
							case "Bottom N":
								opEnum = OperatorEnum.BottomN;
								break;
							case "Top %":
								opEnum = OperatorEnum.TopPercent;
								break;
							case "Bottom %":
								opEnum = OperatorEnum.BottomPercent;
								break;
							case "In":
								opEnum = OperatorEnum.In;
								break;
							case "Between":
								opEnum = OperatorEnum.Between;
								break;
						}
						// The filter's values are cleared right after construction, so the values
						// saved are only those the grid supplies.
						Filter filter = new Filter(expression, opEnum);
						filter.FilterValues.Clear();
						if (rowView.Cells["FiltersValue"].Value != null)
						{
							string value = reportLayout.Document.ConvertTexts2Values(dataSetText, rowView.Cells["FiltersValue"].Value.ToString());
							// A value that converts to an empty string adds nothing, so the filter
							// is saved with no values.
							if (value != "")
								filter.FilterValues.Add(value);
						}
						// The collection is created only when the first row is kept. A null
						// Filters therefore stays null when the grid is empty.
						if (groupReport.Filters == null)
							groupReport.Filters = new FilterCollection();
						// Rows are added in grid order, so the up and down buttons set the saved
						// filter order.
						groupReport.Filters.Add(filter);
					}
			}

			// Sorting page
			if (sortExpressions != null && sortExpressions.SortByCollection != null)
				sortExpressions.SortByCollection.Clear();
			if (sortExpressions != null && dataGridViewSorting.Rows.Count > 0)
			{
				// A Sorting created in this call may not have a list yet, so one is made before
				// the first SortBy is added.
				if (sortExpressions.SortByCollection == null)
					sortExpressions.SortByCollection = new List<SortBy>();
				foreach (DataGridViewRow rowView in dataGridViewSorting.Rows)
					if (rowView.Cells["SortingExpression"].Value != null && rowView.Cells["SortingDirection"].Value != null)
					{
						// A row with a null expression or direction is skipped, as in the filter
						// grid.
						string expression = reportLayout.Document.ConvertTexts2Values(dataSetText, rowView.Cells["SortingExpression"].Value.ToString());
						string direction = rowView.Cells["SortingDirection"].Value.ToString();
						DirectionEnum dirEnum = DirectionEnum.Ascending;
						// Any text other than the localized descending string is saved as
						// Ascending.
						if (direction == descending)
							dirEnum = DirectionEnum.Descending;
						sortExpressions.SortByCollection.Add(new SortBy(expression, dirEnum));
					}
			}


			// Visibility page
			if (visibility == null)
				return;
			// The Expression branch sets only Expression and leaves Hidden as it was. The other
			// two branches set Hidden and clear Expression.
			if (radioButtonVisibilityExpression.Checked)
				visibility.Expression = reportLayout.Document.ConvertTexts2Values(dataSetText, textBoxVisibilityExpression.Text);
			else if (radioButtonVisibilityHidden.Checked)
			{
				visibility.Hidden = true;
				visibility.Expression = null;
			}
			else
			{
				visibility.Hidden = false;
				visibility.Expression = null;
			}

			// A toggle item is stored only when the box is checked and a name was given. Otherwise
			// it is cleared.
			if (checkBoxVisibilityCanBeToggled.Checked && comboBoxReportItem.Text != null && comboBoxReportItem.Text != "")
				visibility.ToggleItem = comboBoxReportItem.Text;
			else
				visibility.ToggleItem = null;
		}

		/// <summary>
		/// Filters can be added only while at least one grouping expression exists. The filter
		/// Expression button works only on the Expression column (0) and the Value column (2),
		/// because column 1 is the operator combo. This rule is repeated in
		/// buttonFiltersExpression_Click.
		/// </summary>
		private void SetEnabledButtons()
		{
			// General page

			// Grouping
			buttonGroupOnExpression.Enabled =
				dataGridViewGroupOn.SelectedCells.Count > 0;
			// Example: with 3 rows and row 2 selected, Up is on and Down is off, because 2 < 2 is
			// false. With row 0 selected it is the other way round.
			btnGroupOnUp.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0 &&
				dataGridViewGroupOn.SelectedCells[0].RowIndex > 0;
			btnGroupOnDown.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0 &&
				dataGridViewGroupOn.SelectedCells[0].RowIndex < dataGridViewGroupOn.Rows.Count - 1;
			buttonGroupOnDelete.Enabled =
				dataGridViewGroupOn.SelectedCells.Count > 0;

			// Filters page

			// FilterGrid
			buttonFiltersAdd.Enabled = dataGridViewGroupOn.RowCount > 0;
			// MultiSelect is off on every grid, so the first selected cell is the only one
			// considered.
			buttonFiltersExpression.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
				(dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);
			buttonFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
				dataGridViewFilters.SelectedCells[0].RowIndex > 0;
			buttonFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
				dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1;
			buttonFiltersDelete.Enabled =
				dataGridViewFilters.SelectedCells.Count > 0;

			// Sorting page

			// SortGrid
			buttonSortingExpression.Enabled = dataGridViewSorting.SelectedCells.Count > 0 &&
				dataGridViewSorting.SelectedCells[0].ColumnIndex == 0;
			buttonSortingUp.Enabled = dataGridViewSorting.SelectedCells.Count > 0 &&
				dataGridViewSorting.SelectedCells[0].RowIndex > 0;
			buttonSortingDown.Enabled = dataGridViewSorting.SelectedCells.Count > 0 &&
				dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1;
			buttonSortingDelete.Enabled =
				dataGridViewSorting.SelectedCells.Count > 0;
		}

		/// <summary>
		/// Runs only when the dialog closes with OK. Setting e.Cancel keeps the dialog open with
		/// the user's edits intact. The member is changed only after both checks pass.
		/// </summary>
		private void TableGroupingSortingProperties_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Any other result, such as Cancel from the Cancel button, closes with no validation
			// or saving.
			if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				// A duplicate name blocks closing outright, unlike an empty grouping, which the
				// user may confirm.
				if (!CheckGroupNameIsUnique())
				{
					// The message shows the text as typed, not the normalized name that was
					// checked.
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupNameIsNotUnique") + ": " + textBoxName.Text);
					e.Cancel = true;
					return;
				}
				// The prompt offers OK and Cancel. OK goes on to save even with no grouping
				// expressions, and Cancel returns to the dialog.
				if (!CheckGroupGroupingNotEmpty())
					if (MessageBox.Show(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupingExpressionCantBeEmpty"), "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
					{
						e.Cancel = true;
						return;
					}

				// SaveData must run before UpdateVisibilityToggleItems so the refresh sees the new
				// group name and ToggleItem.
				SaveData();
				// UpdateVisibilityToggleItems runs only when reportLayout is non-null. SaveData
				// itself goes through reportLayout.Document without a check.
				if (this.reportLayout != null)
					reportLayout.Document.UpdateVisibilityToggleItems();
			}
		}

		/// <summary>
		/// All three grids share SetEnabledButtons, which recomputes the buttons on every page, not
		/// only this grid's.
		/// </summary>
		private void dataGridViewGroupOn_SelectionChanged(object sender, EventArgs e)
		{
			SetEnabledButtons();
		}

		private void dataGridViewFilters_SelectionChanged(object sender, EventArgs e)
		{
			SetEnabledButtons();
		}

		private void dataGridViewSorting_SelectionChanged(object sender, EventArgs e)
		{
			SetEnabledButtons();
		}
		
		/// <summary>
		/// Moves the selected grouping expression up. Expression order is the order SaveData writes
		/// to GroupExpressions.
		/// </summary>
		private void btnGroupOnUp_Click(object sender, EventArgs e)
		{
			if (dataGridViewGroupOn.SelectedCells.Count > 0)
			{
				// For rows A, B with B (index 1) selected: RemoveAt(1) leaves A, and Insert(0, B)
				// gives B, A.
				int row1 = dataGridViewGroupOn.SelectedCells[0].RowIndex;
				if (row1 > 0)
				{
					DataGridViewCell cell = dataGridViewGroupOn.SelectedCells[0];
					DataGridViewRow row = dataGridViewGroupOn.Rows[row1];
					// The row object is reinserted, so the captured cell still belongs to it and
					// can be reselected.
					dataGridViewGroupOn.Rows.RemoveAt(row1);
					dataGridViewGroupOn.Rows.Insert(row1 - 1, row);
					cell.Selected = true;
				}
			}
		}

		private void btnGroupOnDown_Click(object sender, EventArgs e)
		{
			if (dataGridViewGroupOn.SelectedCells.Count > 0)
			{
				// Moving down is guarded by row1 < Count - 1, so the last row stays put.
				int row1 = dataGridViewGroupOn.SelectedCells[0].RowIndex;
				if (row1 < dataGridViewGroupOn.Rows.Count - 1)
				{
					DataGridViewCell cell = dataGridViewGroupOn.SelectedCells[0];
					DataGridViewRow row = dataGridViewGroupOn.Rows[row1];
					// For rows A, B, C with A (index 0) selected: RemoveAt(0) leaves B, C, and
					// Insert(1, A) gives B, A, C.
					dataGridViewGroupOn.Rows.RemoveAt(row1);
					dataGridViewGroupOn.Rows.Insert(row1 + 1, row);
					cell.Selected = true;
				}
			}
		}

		private void tabPageSorting_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Group-on rows may have changed on the General tab, so button states are refreshed on
		/// entry.
		/// </summary>
		private void tabPageFilters_Enter(object sender, EventArgs e)
		{
			SetEnabledButtons();
		}
		
		#endregion

		/// <summary>
		/// Controls created and laid out in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageGeneral;
		private System.Windows.Forms.TabPage tabPageFilters;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TabPage tabPageSorting;
		private System.Windows.Forms.TabPage tabPageVisibility;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.DataGridView dataGridViewGroupOn;
		private System.Windows.Forms.Label labelGroupOn;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelDocumentMap;
		private System.Windows.Forms.ComboBox comboBoxDocumentMap;
		private System.Windows.Forms.Button buttonDocumentMap;
		private System.Windows.Forms.Label labelFilterGrid;
		private System.Windows.Forms.DataGridView dataGridViewFilters;
		private System.Windows.Forms.Button buttonFiltersDelete;
		private System.Windows.Forms.Button buttonFiltersDown;
		private System.Windows.Forms.Button buttonFiltersUp;
		private System.Windows.Forms.Button buttonSortingDelete;
		private System.Windows.Forms.Button buttonSortingDown;
		private System.Windows.Forms.Button buttonSortingUp;
		private System.Windows.Forms.DataGridView dataGridViewSorting;
		private System.Windows.Forms.Label labelSortOn;
		private System.Windows.Forms.TextBox textBoxVisibilityExpression;
		private System.Windows.Forms.RadioButton radioButtonVisibilityExpression;
		private System.Windows.Forms.RadioButton radioButtonVisibilityHidden;
		private System.Windows.Forms.RadioButton radioButtonVisibilityVisible;
		private System.Windows.Forms.Label labelInitialVisibility;
		private System.Windows.Forms.Button buttonVisibilityExpression;
		private System.Windows.Forms.ComboBox comboBoxReportItem;
		private System.Windows.Forms.Label labelReportItem;
		private System.Windows.Forms.CheckBox checkBoxVisibilityCanBeToggled;
		private System.Windows.Forms.Button buttonGroupOnExpression;
		private System.Windows.Forms.Button buttonGroupOnDelete;
		private System.Windows.Forms.Button buttonGroupOnAdd;
		private System.Windows.Forms.Button buttonFiltersAdd;
		private System.Windows.Forms.Button buttonFiltersExpression;
		private System.Windows.Forms.Button buttonSortingExpression;
		private System.Windows.Forms.Button buttonSortingAdd;
		/// <summary>
		/// Each column's Name matches its field name. LoadData, SaveData and the button handlers
		/// look cells up by these names as strings, so renaming a column breaks those lookups.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn FiltersExpression;
		/// <summary>
		/// Its item strings must match both operator switches, in LoadData and SaveData.
		/// </summary>
		private System.Windows.Forms.DataGridViewComboBoxColumn FiltersOperator;
		private System.Windows.Forms.DataGridViewTextBoxColumn FiltersValue;
		private System.Windows.Forms.CheckBox checkBoxGroupHeaderVisible;
		private System.Windows.Forms.DataGridViewTextBoxColumn GroupOnExpression;
		private System.Windows.Forms.Button btnGroupOnDown;
		private System.Windows.Forms.Button btnGroupOnUp;
		private System.Windows.Forms.DataGridViewTextBoxColumn SortingExpression;
		/// <summary>
		/// Its items are replaced at load time with the localized ascending and descending texts.
		/// </summary>
		private System.Windows.Forms.DataGridViewComboBoxColumn SortingDirection;
		private System.Windows.Forms.RadioButton rbPageBreakNone;
		private System.Windows.Forms.RadioButton rbPageBreakBetween;
		private System.Windows.Forms.RadioButton rbPageBreakAtStartAndAtEnd;
		private System.Windows.Forms.RadioButton rbPageBreakAtEnd;
		private System.Windows.Forms.RadioButton rbPageBreakAtStart;

		/// <summary>
		/// Get result from editing HeaderVisible checkbox.
		/// </summary>
		public bool HeaderVisible 
		{ 
			// Read by the caller after the dialog closes. The value is forced on when
			// forceHeaderVisible was passed.
			get { return checkBoxGroupHeaderVisible.Checked; }
		}

		#region Code generated by Windows Form Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on explicit disposal. Finalizer calls skip
			// straight to the base class.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form disposes the child controls.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.rbPageBreakNone = new System.Windows.Forms.RadioButton();
			this.rbPageBreakBetween = new System.Windows.Forms.RadioButton();
			this.rbPageBreakAtStartAndAtEnd = new System.Windows.Forms.RadioButton();
			this.rbPageBreakAtEnd = new System.Windows.Forms.RadioButton();
			this.rbPageBreakAtStart = new System.Windows.Forms.RadioButton();
			this.btnGroupOnDown = new System.Windows.Forms.Button();
			this.btnGroupOnUp = new System.Windows.Forms.Button();
			this.checkBoxGroupHeaderVisible = new System.Windows.Forms.CheckBox();
			this.buttonGroupOnDelete = new System.Windows.Forms.Button();
			this.buttonGroupOnAdd = new System.Windows.Forms.Button();
			this.buttonGroupOnExpression = new System.Windows.Forms.Button();
			this.buttonDocumentMap = new System.Windows.Forms.Button();
			this.comboBoxDocumentMap = new System.Windows.Forms.ComboBox();
			this.labelDocumentMap = new System.Windows.Forms.Label();
			this.dataGridViewGroupOn = new System.Windows.Forms.DataGridView();
			this.GroupOnExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelGroupOn = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.tabPageVisibility = new System.Windows.Forms.TabPage();
			this.comboBoxReportItem = new System.Windows.Forms.ComboBox();
			this.labelReportItem = new System.Windows.Forms.Label();
			this.checkBoxVisibilityCanBeToggled = new System.Windows.Forms.CheckBox();
			this.buttonVisibilityExpression = new System.Windows.Forms.Button();
			this.textBoxVisibilityExpression = new System.Windows.Forms.TextBox();
			this.radioButtonVisibilityExpression = new System.Windows.Forms.RadioButton();
			this.radioButtonVisibilityHidden = new System.Windows.Forms.RadioButton();
			this.radioButtonVisibilityVisible = new System.Windows.Forms.RadioButton();
			this.labelInitialVisibility = new System.Windows.Forms.Label();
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
			this.tabPageVisibility.SuspendLayout();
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
			this.tabControl.Controls.Add(this.tabPageVisibility);
			this.tabControl.Controls.Add(this.tabPageSorting);
			this.tabControl.Controls.Add(this.tabPageFilters);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(457, 449);
			this.tabControl.TabIndex = 0;
			// 
			// tabPageGeneral
			// 
			this.tabPageGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageGeneral.Controls.Add(this.rbPageBreakNone);
			this.tabPageGeneral.Controls.Add(this.rbPageBreakBetween);
			this.tabPageGeneral.Controls.Add(this.rbPageBreakAtStartAndAtEnd);
			this.tabPageGeneral.Controls.Add(this.rbPageBreakAtEnd);
			this.tabPageGeneral.Controls.Add(this.rbPageBreakAtStart);
			this.tabPageGeneral.Controls.Add(this.btnGroupOnDown);
			this.tabPageGeneral.Controls.Add(this.btnGroupOnUp);
			this.tabPageGeneral.Controls.Add(this.checkBoxGroupHeaderVisible);
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnDelete);
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnAdd);
			this.tabPageGeneral.Controls.Add(this.buttonGroupOnExpression);
			this.tabPageGeneral.Controls.Add(this.buttonDocumentMap);
			this.tabPageGeneral.Controls.Add(this.comboBoxDocumentMap);
			this.tabPageGeneral.Controls.Add(this.labelDocumentMap);
			this.tabPageGeneral.Controls.Add(this.dataGridViewGroupOn);
			this.tabPageGeneral.Controls.Add(this.labelGroupOn);
			this.tabPageGeneral.Controls.Add(this.textBoxName);
			this.tabPageGeneral.Controls.Add(this.labelName);
			this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageGeneral.Size = new System.Drawing.Size(449, 423);
			this.tabPageGeneral.TabIndex = 0;
			this.tabPageGeneral.Text = "General";
			// 
			// rbPageBreakNone
			// 
			this.rbPageBreakNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbPageBreakNone.AutoSize = true;
			this.rbPageBreakNone.Location = new System.Drawing.Point(19, 298);
			this.rbPageBreakNone.Name = "rbPageBreakNone";
			this.rbPageBreakNone.Size = new System.Drawing.Size(96, 17);
			this.rbPageBreakNone.TabIndex = 19;
			this.rbPageBreakNone.TabStop = true;
			this.rbPageBreakNone.Text = "No page break";
			this.rbPageBreakNone.UseVisualStyleBackColor = true;
			// 
			// rbPageBreakBetween
			// 
			this.rbPageBreakBetween.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbPageBreakBetween.AutoSize = true;
			this.rbPageBreakBetween.Location = new System.Drawing.Point(19, 390);
			this.rbPageBreakBetween.Name = "rbPageBreakBetween";
			this.rbPageBreakBetween.Size = new System.Drawing.Size(124, 17);
			this.rbPageBreakBetween.TabIndex = 18;
			this.rbPageBreakBetween.TabStop = true;
			this.rbPageBreakBetween.Text = "Page break between";
			this.rbPageBreakBetween.UseVisualStyleBackColor = true;
			// 
			// rbPageBreakAtStartAndAtEnd
			// 
			this.rbPageBreakAtStartAndAtEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbPageBreakAtStartAndAtEnd.AutoSize = true;
			this.rbPageBreakAtStartAndAtEnd.Location = new System.Drawing.Point(19, 367);
			this.rbPageBreakAtStartAndAtEnd.Name = "rbPageBreakAtStartAndAtEnd";
			this.rbPageBreakAtStartAndAtEnd.Size = new System.Drawing.Size(169, 17);
			this.rbPageBreakAtStartAndAtEnd.TabIndex = 17;
			this.rbPageBreakAtStartAndAtEnd.TabStop = true;
			this.rbPageBreakAtStartAndAtEnd.Text = "Page break at start and at end";
			this.rbPageBreakAtStartAndAtEnd.UseVisualStyleBackColor = true;
			// 
			// rbPageBreakAtEnd
			// 
			this.rbPageBreakAtEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbPageBreakAtEnd.AutoSize = true;
			this.rbPageBreakAtEnd.Location = new System.Drawing.Point(19, 344);
			this.rbPageBreakAtEnd.Name = "rbPageBreakAtEnd";
			this.rbPageBreakAtEnd.Size = new System.Drawing.Size(113, 17);
			this.rbPageBreakAtEnd.TabIndex = 16;
			this.rbPageBreakAtEnd.TabStop = true;
			this.rbPageBreakAtEnd.Text = "Page break at end";
			this.rbPageBreakAtEnd.UseVisualStyleBackColor = true;
			// 
			// rbPageBreakAtStart
			// 
			this.rbPageBreakAtStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbPageBreakAtStart.AutoSize = true;
			this.rbPageBreakAtStart.Location = new System.Drawing.Point(19, 321);
			this.rbPageBreakAtStart.Name = "rbPageBreakAtStart";
			this.rbPageBreakAtStart.Size = new System.Drawing.Size(115, 17);
			this.rbPageBreakAtStart.TabIndex = 15;
			this.rbPageBreakAtStart.TabStop = true;
			this.rbPageBreakAtStart.Text = "Page break at start";
			this.rbPageBreakAtStart.UseVisualStyleBackColor = true;
			// 
			// btnGroupOnDown
			// 
			this.btnGroupOnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGroupOnDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
			this.btnGroupOnDown.Location = new System.Drawing.Point(408, 151);
			this.btnGroupOnDown.Name = "btnGroupOnDown";
			this.btnGroupOnDown.Size = new System.Drawing.Size(23, 23);
			this.btnGroupOnDown.TabIndex = 7;
			this.btnGroupOnDown.UseVisualStyleBackColor = true;
			this.btnGroupOnDown.Click += new System.EventHandler(this.btnGroupOnDown_Click);
			// 
			// btnGroupOnUp
			// 
			this.btnGroupOnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGroupOnUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
			this.btnGroupOnUp.Location = new System.Drawing.Point(408, 122);
			this.btnGroupOnUp.Name = "btnGroupOnUp";
			this.btnGroupOnUp.Size = new System.Drawing.Size(23, 23);
			this.btnGroupOnUp.TabIndex = 6;
			this.btnGroupOnUp.UseVisualStyleBackColor = true;
			this.btnGroupOnUp.Click += new System.EventHandler(this.btnGroupOnUp_Click);
			// 
			// checkBoxGroupHeaderVisible
			// 
			this.checkBoxGroupHeaderVisible.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxGroupHeaderVisible.AutoSize = true;
			this.checkBoxGroupHeaderVisible.Location = new System.Drawing.Point(19, 275);
			this.checkBoxGroupHeaderVisible.Name = "checkBoxGroupHeaderVisible";
			this.checkBoxGroupHeaderVisible.Size = new System.Drawing.Size(123, 17);
			this.checkBoxGroupHeaderVisible.TabIndex = 12;
			this.checkBoxGroupHeaderVisible.Text = "Group header visible";
			this.checkBoxGroupHeaderVisible.UseVisualStyleBackColor = true;
			// 
			// buttonGroupOnDelete
			// 
			this.buttonGroupOnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
			this.buttonGroupOnDelete.Location = new System.Drawing.Point(408, 180);
			this.buttonGroupOnDelete.Name = "buttonGroupOnDelete";
			this.buttonGroupOnDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnDelete.TabIndex = 8;
			this.buttonGroupOnDelete.UseVisualStyleBackColor = true;
			this.buttonGroupOnDelete.Click += new System.EventHandler(this.buttonGroupOnDelete_Click);
			// 
			// buttonGroupOnAdd
			// 
			this.buttonGroupOnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonGroupOnAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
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
			this.buttonGroupOnExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonGroupOnExpression.Location = new System.Drawing.Point(408, 93);
			this.buttonGroupOnExpression.Name = "buttonGroupOnExpression";
			this.buttonGroupOnExpression.Size = new System.Drawing.Size(23, 23);
			this.buttonGroupOnExpression.TabIndex = 5;
			this.buttonGroupOnExpression.UseVisualStyleBackColor = true;
			this.buttonGroupOnExpression.Click += new System.EventHandler(this.buttonGroupOnExpression_Click);
			// 
			// buttonDocumentMap
			// 
			this.buttonDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDocumentMap.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonDocumentMap.Location = new System.Drawing.Point(408, 239);
			this.buttonDocumentMap.Name = "buttonDocumentMap";
			this.buttonDocumentMap.Size = new System.Drawing.Size(23, 23);
			this.buttonDocumentMap.TabIndex = 11;
			this.buttonDocumentMap.UseVisualStyleBackColor = true;
			this.buttonDocumentMap.Click += new System.EventHandler(this.buttonDocumentMap_Click);
			// 
			// comboBoxDocumentMap
			// 
			this.comboBoxDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxDocumentMap.FormattingEnabled = true;
			this.comboBoxDocumentMap.Location = new System.Drawing.Point(19, 239);
			this.comboBoxDocumentMap.Name = "comboBoxDocumentMap";
			this.comboBoxDocumentMap.Size = new System.Drawing.Size(383, 21);
			this.comboBoxDocumentMap.TabIndex = 10;
			// 
			// labelDocumentMap
			// 
			this.labelDocumentMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelDocumentMap.AutoSize = true;
			this.labelDocumentMap.Location = new System.Drawing.Point(19, 223);
			this.labelDocumentMap.Name = "labelDocumentMap";
			this.labelDocumentMap.Size = new System.Drawing.Size(107, 13);
			this.labelDocumentMap.TabIndex = 9;
			this.labelDocumentMap.Text = "Document map label:";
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
			this.dataGridViewGroupOn.Size = new System.Drawing.Size(383, 139);
			this.dataGridViewGroupOn.TabIndex = 3;
			this.dataGridViewGroupOn.SelectionChanged += new System.EventHandler(this.dataGridViewGroupOn_SelectionChanged);
			// 
			// GroupOnExpression
			// 
			this.GroupOnExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.GroupOnExpression.HeaderText = "Expression";
			this.GroupOnExpression.Name = "GroupOnExpression";
			this.GroupOnExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
			// tabPageVisibility
			// 
			this.tabPageVisibility.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageVisibility.Controls.Add(this.comboBoxReportItem);
			this.tabPageVisibility.Controls.Add(this.labelReportItem);
			this.tabPageVisibility.Controls.Add(this.checkBoxVisibilityCanBeToggled);
			this.tabPageVisibility.Controls.Add(this.buttonVisibilityExpression);
			this.tabPageVisibility.Controls.Add(this.textBoxVisibilityExpression);
			this.tabPageVisibility.Controls.Add(this.radioButtonVisibilityExpression);
			this.tabPageVisibility.Controls.Add(this.radioButtonVisibilityHidden);
			this.tabPageVisibility.Controls.Add(this.radioButtonVisibilityVisible);
			this.tabPageVisibility.Controls.Add(this.labelInitialVisibility);
			this.tabPageVisibility.Location = new System.Drawing.Point(4, 22);
			this.tabPageVisibility.Name = "tabPageVisibility";
			this.tabPageVisibility.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageVisibility.Size = new System.Drawing.Size(449, 423);
			this.tabPageVisibility.TabIndex = 3;
			this.tabPageVisibility.Text = "Visibility";
			// 
			// comboBoxReportItem
			// 
			this.comboBoxReportItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxReportItem.Enabled = false;
			this.comboBoxReportItem.FormattingEnabled = true;
			this.comboBoxReportItem.Location = new System.Drawing.Point(142, 158);
			this.comboBoxReportItem.Name = "comboBoxReportItem";
			this.comboBoxReportItem.Size = new System.Drawing.Size(247, 21);
			this.comboBoxReportItem.TabIndex = 8;
			// 
			// labelReportItem
			// 
			this.labelReportItem.AutoSize = true;
			this.labelReportItem.Location = new System.Drawing.Point(42, 158);
			this.labelReportItem.Name = "labelReportItem";
			this.labelReportItem.Size = new System.Drawing.Size(65, 13);
			this.labelReportItem.TabIndex = 7;
			this.labelReportItem.Text = "Report Item:";
			// 
			// checkBoxVisibilityCanBeToggled
			// 
			this.checkBoxVisibilityCanBeToggled.AutoSize = true;
			this.checkBoxVisibilityCanBeToggled.Location = new System.Drawing.Point(27, 134);
			this.checkBoxVisibilityCanBeToggled.Name = "checkBoxVisibilityCanBeToggled";
			this.checkBoxVisibilityCanBeToggled.Size = new System.Drawing.Size(241, 17);
			this.checkBoxVisibilityCanBeToggled.TabIndex = 6;
			this.checkBoxVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
			this.checkBoxVisibilityCanBeToggled.UseVisualStyleBackColor = true;
			this.checkBoxVisibilityCanBeToggled.Click += new System.EventHandler(this.checkBoxVisibilityCanBeToggled_Click);
			// 
			// buttonVisibilityExpression
			// 
			this.buttonVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonVisibilityExpression.Enabled = false;
			this.buttonVisibilityExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonVisibilityExpression.Location = new System.Drawing.Point(395, 90);
			this.buttonVisibilityExpression.Name = "buttonVisibilityExpression";
			this.buttonVisibilityExpression.Size = new System.Drawing.Size(23, 23);
			this.buttonVisibilityExpression.TabIndex = 5;
			this.buttonVisibilityExpression.UseVisualStyleBackColor = true;
			this.buttonVisibilityExpression.Click += new System.EventHandler(this.buttonVisibilityExpression_Click);
			// 
			// textBoxVisibilityExpression
			// 
			this.textBoxVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxVisibilityExpression.Enabled = false;
			this.textBoxVisibilityExpression.Location = new System.Drawing.Point(236, 92);
			this.textBoxVisibilityExpression.Name = "textBoxVisibilityExpression";
			this.textBoxVisibilityExpression.Size = new System.Drawing.Size(153, 20);
			this.textBoxVisibilityExpression.TabIndex = 4;
			// 
			// radioButtonVisibilityExpression
			// 
			this.radioButtonVisibilityExpression.AutoSize = true;
			this.radioButtonVisibilityExpression.Location = new System.Drawing.Point(42, 93);
			this.radioButtonVisibilityExpression.Name = "radioButtonVisibilityExpression";
			this.radioButtonVisibilityExpression.Size = new System.Drawing.Size(79, 17);
			this.radioButtonVisibilityExpression.TabIndex = 3;
			this.radioButtonVisibilityExpression.Text = "Expression:";
			this.radioButtonVisibilityExpression.UseVisualStyleBackColor = true;
			this.radioButtonVisibilityExpression.Click += new System.EventHandler(this.radioButtonVisibilityExpression_Click);
			// 
			// radioButtonVisibilityHidden
			// 
			this.radioButtonVisibilityHidden.AutoSize = true;
			this.radioButtonVisibilityHidden.Location = new System.Drawing.Point(42, 69);
			this.radioButtonVisibilityHidden.Name = "radioButtonVisibilityHidden";
			this.radioButtonVisibilityHidden.Size = new System.Drawing.Size(59, 17);
			this.radioButtonVisibilityHidden.TabIndex = 2;
			this.radioButtonVisibilityHidden.Text = "Hidden";
			this.radioButtonVisibilityHidden.UseVisualStyleBackColor = true;
			this.radioButtonVisibilityHidden.Click += new System.EventHandler(this.radioButtonVisibilityHidden_Click);
			// 
			// radioButtonVisibilityVisible
			// 
			this.radioButtonVisibilityVisible.AutoSize = true;
			this.radioButtonVisibilityVisible.Checked = true;
			this.radioButtonVisibilityVisible.Location = new System.Drawing.Point(42, 45);
			this.radioButtonVisibilityVisible.Name = "radioButtonVisibilityVisible";
			this.radioButtonVisibilityVisible.Size = new System.Drawing.Size(55, 17);
			this.radioButtonVisibilityVisible.TabIndex = 1;
			this.radioButtonVisibilityVisible.TabStop = true;
			this.radioButtonVisibilityVisible.Text = "Visible";
			this.radioButtonVisibilityVisible.UseVisualStyleBackColor = true;
			this.radioButtonVisibilityVisible.Click += new System.EventHandler(this.radioButtonVisibilityVisible_Click);
			// 
			// labelInitialVisibility
			// 
			this.labelInitialVisibility.AutoSize = true;
			this.labelInitialVisibility.Location = new System.Drawing.Point(24, 18);
			this.labelInitialVisibility.Name = "labelInitialVisibility";
			this.labelInitialVisibility.Size = new System.Drawing.Size(72, 13);
			this.labelInitialVisibility.TabIndex = 0;
			this.labelInitialVisibility.Text = "Initial visibility:";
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
			this.tabPageSorting.Size = new System.Drawing.Size(449, 423);
			this.tabPageSorting.TabIndex = 2;
			this.tabPageSorting.Text = "Sorting";
			this.tabPageSorting.Click += new System.EventHandler(this.tabPageSorting_Click);
			// 
			// buttonSortingExpression
			// 
			this.buttonSortingExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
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
			this.buttonSortingAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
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
			this.buttonSortingDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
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
			this.buttonSortingDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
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
			this.buttonSortingUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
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
			this.dataGridViewSorting.Size = new System.Drawing.Size(404, 345);
			this.dataGridViewSorting.TabIndex = 1;
			this.dataGridViewSorting.SelectionChanged += new System.EventHandler(this.dataGridViewSorting_SelectionChanged);
			// 
			// SortingExpression
			// 
			this.SortingExpression.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.SortingExpression.HeaderText = "Expression";
			this.SortingExpression.Name = "SortingExpression";
			this.SortingExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.SortingExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// SortingDirection
			// 
			this.SortingDirection.HeaderText = "Direction";
			this.SortingDirection.Name = "SortingDirection";
			this.SortingDirection.Resizable = System.Windows.Forms.DataGridViewTriState.True;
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
			this.tabPageFilters.Size = new System.Drawing.Size(449, 423);
			this.tabPageFilters.TabIndex = 1;
			this.tabPageFilters.Text = "Filters";
			this.tabPageFilters.Enter += new System.EventHandler(this.tabPageFilters_Enter);
			// 
			// buttonFiltersExpression
			// 
			this.buttonFiltersExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFiltersExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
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
			this.buttonFiltersAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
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
			this.buttonFiltersDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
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
			this.buttonFiltersDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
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
			this.buttonFiltersUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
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
			this.dataGridViewFilters.Size = new System.Drawing.Size(404, 337);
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
			this.buttonOK.Location = new System.Drawing.Point(313, 476);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(394, 476);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// TablixGroupingSortingProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(481, 504);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControl);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(497, 470);
			this.Name = "TablixGroupingSortingProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TableGroupingSortingProperties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TableGroupingSortingProperties_FormClosing);
			this.Shown += new System.EventHandler(this.GroupingSortingProperties_Shown);
			this.tabControl.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.tabPageGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupOn)).EndInit();
			this.tabPageVisibility.ResumeLayout(false);
			this.tabPageVisibility.PerformLayout();
			this.tabPageSorting.ResumeLayout(false);
			this.tabPageSorting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSorting)).EndInit();
			this.tabPageFilters.ResumeLayout(false);
			this.tabPageFilters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}

/*
 * Lets a user edit one report Table on five tabs and writes the edits back through the layout's
 * document. The two-argument constructor fills the controls with LoadData, which converts stored
 * values to display texts in the context of the dataset shown on the General tab, and then sets
 * the grid button states. Grid and expression handlers change only the controls. SetEnabledButtons
 * re-runs on every selection change in either grid. When the form closes with OK, the name check
 * runs, SaveData converts the texts back with ConvertTexts2Values and rebuilds sorting and filters
 * from grid order, and the document's toggle items are refreshed. The table and layout references,
 * and the localized ascending and descending texts, are shared by loading, editing and saving.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Resources;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Objects;
using CyraVex.Resources;
using CyraVex.Types;


namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Modal editor for a single Table. The controls are filled from the table when the dialog
	/// opens. The table is written to only when the dialog closes with OK and the name passes the
	/// uniqueness check, so Cancel leaves the table as it was.
	/// </summary>
	public class TableProperties : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpVisibility;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox tbGeneralToolTip;
		private System.Windows.Forms.Label lblGeneralToolTip;
		private System.Windows.Forms.TextBox tbGeneralName;
		private System.Windows.Forms.Label lblGeneralName;
		private System.ComponentModel.IContainer components;
		private string expression = "";
		/// <summary>
		/// The direction grid stores these display texts, not enum values, so loading, adding and
		/// saving all compare cell text against these two fields.
		/// </summary>
		private string ascending = "Ascending";
		private string descending = "Descending";
		private System.Windows.Forms.TabPage tpNavigation;
		private System.Windows.Forms.TabPage tpSorting;
		private System.Windows.Forms.TabPage tpFilters;
		private System.Windows.Forms.CheckBox cbGeneralHeaderVisibleWhileScrolling;
		private System.Windows.Forms.CheckBox cbGeneralRepeatFooterRows;
		private System.Windows.Forms.CheckBox cbGeneralRepeatHeaderRows;
		private System.Windows.Forms.Label lblGeneralHeaderFooter;
		private System.Windows.Forms.CheckBox cbGeneralPageBreakFitOnePage;
		private System.Windows.Forms.CheckBox cbGeneralPageBreakInsertAfter;
		private System.Windows.Forms.CheckBox cbGeneralPageBreakInsertBefore;
		private System.Windows.Forms.Label lblPageBreaks;
		private System.Windows.Forms.ComboBox cbGeneralDataSetName;
		private System.Windows.Forms.Label lblGeneralDataSetName;
		private System.Windows.Forms.Button btnGeneralToolTip;
		private System.Windows.Forms.Label lblVisibilityInitialVisibility;
		private System.Windows.Forms.Button btnVisibilityExpression;
		private System.Windows.Forms.TextBox tbVisibilityExpression;
		private System.Windows.Forms.RadioButton rbVisibilityExpression;
		private System.Windows.Forms.RadioButton rbVisibilityHidden;
		private System.Windows.Forms.RadioButton rbVisibilityVisible;
		private System.Windows.Forms.ComboBox cbVisibilityReportItem;
		private System.Windows.Forms.Label lblVisibilityReportItem;
		private System.Windows.Forms.CheckBox cbVisibilityCanBeToggled;
		private System.Windows.Forms.Button btnNavigationBookmarkId;
		private System.Windows.Forms.ComboBox cbNavigationBookmarkId;
		private System.Windows.Forms.Label lblBookmarkId;
		private System.Windows.Forms.Button btnNavigationDocumentMapLabel;
		private System.Windows.Forms.ComboBox cbNavigationDocumentMapLabel;
		private System.Windows.Forms.Label lblNavigationDocumentMapLabel;
		private System.Windows.Forms.Button buttonSortingExpression;
		private System.Windows.Forms.Button buttonSortingAdd;
		private System.Windows.Forms.Button buttonSortingDelete;
		private System.Windows.Forms.Button buttonSortingDown;
		private System.Windows.Forms.Button buttonSortingUp;
		private System.Windows.Forms.DataGridView dataGridViewSorting;
		private System.Windows.Forms.Label labelSortOn;
		private System.Windows.Forms.Button buttonFiltersExpression;
		private System.Windows.Forms.Button buttonFiltersAdd;
		private System.Windows.Forms.Button buttonFiltersDelete;
		private System.Windows.Forms.Button buttonFiltersDown;
		private System.Windows.Forms.Button buttonFiltersUp;
		private System.Windows.Forms.DataGridView dataGridViewFilters;
		private System.Windows.Forms.Label labelFilterGrid;
		/// <summary>
		/// Code reaches these columns through their Name strings, such as
		/// Cells["SortingExpression"], so renaming a column means updating every such string
		/// literal.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn SortingExpression;
		private System.Windows.Forms.DataGridViewComboBoxColumn SortingDirection;
		private System.Windows.Forms.DataGridViewTextBoxColumn FiltersExpression;
		private System.Windows.Forms.DataGridViewComboBoxColumn FiltersOperator;
		private System.Windows.Forms.DataGridViewTextBoxColumn FiltersValue;
		#region parameters

		/// <summary>
		/// The table being edited; only SaveData assigns to it, and it is read throughout LoadData.
		/// </summary>
		private Table table;
		/// <summary>
		/// Its Document supplies the dataset lists, text/value conversions, field symbols, toggle
		/// items and the name uniqueness check.
		/// </summary>
		private ReportLayout reportLayout;

		#endregion
		#region constructors

		/// <summary>
		/// Builds the controls and localized texts but loads no data. The two-argument constructor
		/// chains here, so the localized ascending and descending strings exist before LoadData
		/// fills and compares the direction cells.
		/// </summary>
		public TableProperties()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These replace the designer's default English texts, headers and the window title
			// with localized strings.
			LoadTextResources();
			// Icons are applied after the texts; the two steps touch different properties and do
			// not depend on each other.
			LoadImageResources();
		}

		/// <summary>
		/// LoadData must run before SetEnabledButtons so the button states match the grids as
		/// loaded. SetEnabledButtons never touches the Add buttons, so Add stays disabled when
		/// LoadData disables it for a table without Details.
		/// </summary>
		public TableProperties(Table table, ReportLayout reportLayout): this()
		{
			// Both references are stored before LoadData, which dereferences them straight away.
			this.table = table;
			this.reportLayout = reportLayout;

			LoadData();

			SetEnabledButtons();
		}

		#endregion
		#region events and overriden methods

		private void btnGeneralToolTip_Click(object sender, EventArgs e)
		{
			// The designer makes the tooltip box, label and this button invisible, so this path is
			// reachable only if they are shown.
			EditTextBoxExpression(tbGeneralToolTip);
		}

		private void btnNavigationBookmarkId_Click(object sender, EventArgs e)
		{
			// The result replaces the combo's text only; the field symbol list loaded into its
			// items stays as it was.
			EditComboBoxExpression(cbNavigationBookmarkId);
		}

		private void btnNavigationDocumentMapLabel_Click(object sender, EventArgs e)
		{
			EditComboBoxExpression(cbNavigationDocumentMapLabel);
		}

		private void btnVisibilityExpression_Click(object sender, EventArgs e)
		{
			EditTextBoxExpression(tbVisibilityExpression);
		}

		private void buttonFiltersAdd_Click(object sender, EventArgs e)
		{
			EditExpression editExpression = new EditExpression();

			// The editor starts from "= ". A result that is empty or only "=" after trimming
			// counts as no expression, and no row is added.
			editExpression.InitialValue = "= ";
			// With no layout or no document the editor's Report is left unset and the dialog still
			// opens.
			if (reportLayout != null && reportLayout.Document != null)
			{
				editExpression.Report = reportLayout.Document.Report;
			}
			editExpression.ConstList = null;
			// The editor is given the dataset text chosen now on the General tab, which may differ
			// from the table's saved dataset if the user changed it.
			editExpression.DataSetText = cbGeneralDataSetName.Text;

			if (editExpression.ShowDialog() == DialogResult.OK && !String.IsNullOrEmpty(editExpression.Value) && editExpression.Value.Trim() != "=")
			{
				// The new row goes directly below the selected cell's row, or at the end if
				// nothing is selected. For example, with row 2 selected the new row becomes row 3.
				int rowIndex = 0;
				if (dataGridViewFilters.SelectedCells.Count > 0)
				{
					rowIndex = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
					// Insert creates an empty row at that index and pushes the following rows down
					// by one.
					dataGridViewFilters.Rows.Insert(rowIndex);
				}
				else
				{
					// Add returns the index of the new row, which is the last index, for example 2
					// when the grid held two rows.
					rowIndex = dataGridViewFilters.Rows.Add();
				}
				DataGridViewRow row = dataGridViewFilters.Rows[rowIndex];
				row.Cells["FiltersExpression"].Value = editExpression.Value;
				// "=" is the first entry in the operator column's item list. A combo cell's value
				// has to be one of its column's items for the grid to display it.
				row.Cells["FiltersOperator"].Value = "=";
				// The value cell is left selected, so the next expression edit or typing lands in
				// the filter value.
				row.Cells["FiltersValue"].Selected = true;
			}
		}

		/// <summary>
		/// Removes the row of the selected cell. With no selection it removes the last row, and
		/// with an empty grid it does nothing.
		/// </summary>
		private void buttonFiltersDelete_Click(object sender, EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				// Removing the row shifts every later row up by one index.
				dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
				return;
			}

			if (dataGridViewFilters.Rows.Count > 0)
			{
				dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count-1);
			}
		}

		/// <summary>
		/// Moves the selected row one place down. Because the row is removed first, inserting at
		/// the old index plus one puts it after its former neighbour. For example, row 1 of 4 is
		/// removed, leaving rows 0..2, and is reinserted at 2. The selection is lost when the row
		/// is removed, so the same cell, which travels with its row, is selected again.
		/// </summary>
		private void buttonFiltersDown_Click(object sender, EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				// The last row cannot move down; with 4 rows, index 3 fails 3 < 3.
				if (dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count-1)
				{
					int currentRowIndex = dataGridViewFilters.SelectedCells[0].RowIndex;
					int newRowIndex = currentRowIndex + 1;
					DataGridViewCell nextCell = dataGridViewFilters.SelectedCells[0];
					DataGridViewRow currentRow = dataGridViewFilters.Rows[currentRowIndex];
					dataGridViewFilters.Rows.Remove(currentRow);
					// The same row object is put back, so its cell values and the cell captured
					// above remain valid.
					dataGridViewFilters.Rows.Insert(newRowIndex, currentRow);
					nextCell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Only the expression column (0) and the value column (2) open the editor; column 1 is the
		/// operator combo. Unlike Add, whatever the editor returns on OK is stored as it is,
		/// including a bare "=".
		/// </summary>
		private void buttonFiltersExpression_Click(object sender, EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
				{
					EditExpression editExpression = new EditExpression();

					// An empty cell, such as the value cell of a newly added row, starts the
					// editor at "= ".
					if (dataGridViewFilters.SelectedCells[0].Value == null)
					{
						editExpression.InitialValue = "= ";
					}
					else
					{
						// Otherwise the editor starts from the cell's current text.
						editExpression.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
					}
					if (reportLayout != null && reportLayout.Document != null)
					{
						editExpression.Report = reportLayout.Document.Report;
					}
					editExpression.ConstList = null;
					editExpression.DataSetText = cbGeneralDataSetName.Text;

					if (editExpression.ShowDialog() == DialogResult.OK)
					{
						// On Cancel the cell keeps its old value.
						dataGridViewFilters.SelectedCells[0].Value = editExpression.Value;
					}
				}
			}
		}

		/// <summary>
		/// Mirror of the Down handler. For example, row 2 is removed and reinserted at 1, and its
		/// cell is selected again.
		/// </summary>
		private void buttonFiltersUp_Click(object sender, EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				// Row 0 has no row above it, so nothing moves.
				if (dataGridViewFilters.SelectedCells[0].RowIndex > 0)
				{
					int currentRowIndex = dataGridViewFilters.SelectedCells[0].RowIndex;
					int previousRowIndex = currentRowIndex - 1;
					DataGridViewCell nextCell = dataGridViewFilters.SelectedCells[0];
					DataGridViewRow currentRow = dataGridViewFilters.Rows[currentRowIndex];
					dataGridViewFilters.Rows.Remove(currentRow);
					// For example, with rows A, B, C and C selected, C is removed and reinserted
					// at 1, giving A, C, B.
					dataGridViewFilters.Rows.Insert(previousRowIndex, currentRow);
					nextCell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Same flow as adding a filter. The new row's direction defaults to the localized
		/// ascending text, which is one of the items loaded into the direction column.
		/// </summary>
		private void buttonSortingAdd_Click(object sender, EventArgs e)
		{
			EditExpression editExpression = new EditExpression();

			editExpression.InitialValue = "= ";
			if (reportLayout != null && reportLayout.Document != null)
			{
				editExpression.Report = reportLayout.Document.Report;
			}
			editExpression.ConstList = null;
            editExpression.DataSetText = cbGeneralDataSetName.Text;

			if (editExpression.ShowDialog() == DialogResult.OK && !String.IsNullOrEmpty(editExpression.Value) && editExpression.Value.Trim() != "=")
			{
				int rowIndex = 0;
				if (dataGridViewSorting.SelectedCells.Count > 0)
				{
					rowIndex = dataGridViewSorting.SelectedCells[0].RowIndex + 1;
					// For example, with row 0 selected the new row becomes row 1 and the old row 1
					// moves to row 2.
					dataGridViewSorting.Rows.Insert(rowIndex);
				}
				else
				{
					rowIndex = dataGridViewSorting.Rows.Add();
				}
				DataGridViewRow row = dataGridViewSorting.Rows[rowIndex];
				row.Cells["SortingExpression"].Value = editExpression.Value;
				row.Cells["SortingDirection"].Value = ascending;
				// The direction cell is left selected so the user can switch the new row to
				// descending at once.
				row.Cells["SortingDirection"].Selected = true;
			}
		}

		/// <summary>
		/// Same rule as filter delete: the selected row goes, otherwise the last row, otherwise
		/// nothing happens.
		/// </summary>
		private void buttonSortingDelete_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				// RemoveAt takes the row of the only selected cell, since the grid allows a single
				// selection.
				dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.SelectedCells[0].RowIndex);
				return;
			}

			if (dataGridViewSorting.Rows.Count > 0)
			{
				dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.Rows.Count-1);
			}
		}

		/// <summary>
		/// Same remove-and-reinsert move as the filter Down handler, applied to the sorting grid.
		/// </summary>
		private void buttonSortingDown_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				// With 3 rows, row 2 is the last and cannot move down because 2 < 2 fails.
				if (dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count-1)
				{
					int currentRowIndex = dataGridViewSorting.SelectedCells[0].RowIndex;
					int newRowIndex = currentRowIndex + 1;
					DataGridViewCell nextCell = dataGridViewSorting.SelectedCells[0];
					DataGridViewRow currentRow = dataGridViewSorting.Rows[currentRowIndex];
					dataGridViewSorting.Rows.Remove(currentRow);
					dataGridViewSorting.Rows.Insert(newRowIndex, currentRow);
					nextCell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Only column 0 holds an expression; the direction column is a combo and is never sent to
		/// the editor.
		/// </summary>
		private void buttonSortingExpression_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				if (dataGridViewSorting.SelectedCells[0].ColumnIndex == 0)
				{
					EditExpression editExpression = new EditExpression();

					// An empty expression cell starts the editor at "= ", as the Add handlers do.
					if (dataGridViewSorting.SelectedCells[0].Value == null)
					{
						editExpression.InitialValue = "= ";
					}
					else
					{
						editExpression.InitialValue = dataGridViewSorting.SelectedCells[0].Value.ToString();
					}
					if (reportLayout != null && reportLayout.Document != null)
					{
						editExpression.Report = reportLayout.Document.Report;
					}
					editExpression.ConstList = null;
					editExpression.DataSetText = cbGeneralDataSetName.Text;

	
					// On OK the returned text is stored untrimmed, even a bare "="; on Cancel the
					// cell is unchanged.
					if (editExpression.ShowDialog() == DialogResult.OK)
					{
						dataGridViewSorting.SelectedCells[0].Value = editExpression.Value;
					}
				}
			}
		}

		/// <summary>
		/// Same remove-and-reinsert move as the filter Up handler, applied to the sorting grid.
		/// </summary>
		private void buttonSortingUp_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				if (dataGridViewSorting.SelectedCells[0].RowIndex > 0)
				{
					int currentRowIndex = dataGridViewSorting.SelectedCells[0].RowIndex;
					int previousRowIndex = currentRowIndex - 1;
					DataGridViewCell nextCell = dataGridViewSorting.SelectedCells[0];
					DataGridViewRow currentRow = dataGridViewSorting.Rows[currentRowIndex];
					dataGridViewSorting.Rows.Remove(currentRow);
					dataGridViewSorting.Rows.Insert(previousRowIndex, currentRow);
					nextCell.Selected = true;
				}
			}
		}

		/// <summary>
		/// The report item combo is usable only while the checkbox is ticked. SaveData also ignores
		/// the combo's text unless the box is checked.
		/// </summary>
		private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
		{
			// The designer starts the combo and its label disabled, so they stay disabled until
			// the box is ticked.
			cbVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
			lblVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
		}

		/// <summary>
		/// Each change of the selected cell recomputes the expression, move and delete buttons of
		/// both grids.
		/// </summary>
		private void dataGridViewSorting_SelectionChanged(object sender, EventArgs e)
		{
			SetEnabledButtons();
		}

		private void dataGridViewFilters_SelectionChanged(object sender, EventArgs e)
		{
			SetEnabledButtons();
		}
		
		/// <summary>
		/// An empty field seeds the editor with "= ". A result that is only "=" after trimming
		/// clears the field instead of storing a bare "=".
		/// </summary>
		private void EditComboBoxExpression(ComboBox cb)
		{
			EditExpression editExpression = new EditExpression();

			if (string.IsNullOrEmpty(cb.Text))
			{
				editExpression.InitialValue = "= ";
			}
			else
			{
				editExpression.InitialValue = cb.Text;
			}
			// Report comes from reportLayout.Document whenever reportLayout is set, and is null
			// when there is no layout.
			editExpression.Report = reportLayout != null ? reportLayout.Document.Report : null;
			editExpression.ConstList = null;
			editExpression.DataSetText = cbGeneralDataSetName.Text;

			if (editExpression.ShowDialog() == DialogResult.OK)
			{
				// For example, " = " trims to "=" and clears the combo, while "=1 " is stored as
				// it is, trailing space included.
				cb.Text = editExpression.Value.Trim() == "=" ? "" : editExpression.Value;
			}
		}

		/// <summary>
		/// Same rules as EditComboBoxExpression, applied to a text box.
		/// </summary>
		private void EditTextBoxExpression(TextBox tb)
		{
			EditExpression editExpression = new EditExpression();

			if (string.IsNullOrEmpty(tb.Text))
			{
				editExpression.InitialValue = "= ";
			}
			else
			{
				editExpression.InitialValue = tb.Text;
			}
			// The text box gets the same Report, ConstList and dataset context as the combo path.
			editExpression.Report = reportLayout != null ? reportLayout.Document.Report : null;
			editExpression.ConstList = null;
			editExpression.DataSetText = cbGeneralDataSetName.Text;

			if (editExpression.ShowDialog() == DialogResult.OK)
			{
				// A tooltip or visibility expression cleared this way is saved as empty text by
				// SaveData.
				tb.Text = editExpression.Value.Trim() == "=" ? "" : editExpression.Value;
			}
		}

		/// <summary>
		/// Requires table and reportLayout.Document to be non-null. The dataset text is set first
		/// because every later ConvertValues2Texts call, and the field symbol list, take
		/// cbGeneralDataSetName.Text as their context. The field symbol lists are built once, from
		/// the dataset shown at load time.
		/// </summary>
		private void LoadData()
		{
			// The name is shown as stored; SaveData normalizes it before storing it back.
			tbGeneralName.Text = table.Name;
			cbGeneralDataSetName.Text = reportLayout.Document.ConvertDataSetName2Text(table.DataSetName);

			// Every dataset text from the document becomes a choice; the current one was already
			// placed in Text above.
			foreach (string datasetDesignation in reportLayout.Document.GetAllDataSetsTexts())
			{
				cbGeneralDataSetName.Items.Add(datasetDesignation);
			}
			// The tooltip is still converted here, and back in SaveData, although its controls are
			// hidden by the designer.
			tbGeneralToolTip.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, table.ToolTip);
             
			// The three page-break options map directly onto these checkboxes and are written back
			// unchanged by SaveData.
			cbGeneralPageBreakInsertBefore.Checked = table.PageBreakAtStart;
			cbGeneralPageBreakInsertAfter.Checked = table.PageBreakAtEnd;
			cbGeneralPageBreakFitOnePage.Checked = table.KeepTogether;

			// A table without a header (or without a footer) gets its checkboxes disabled, and
			// SaveData skips the same parts.
			if (table.Header != null)
			{
				cbGeneralRepeatHeaderRows.Checked = table.Header.RepeatOnNewPage;
				cbGeneralHeaderVisibleWhileScrolling.Checked = table.Header.FixedHeader;
			}
			else
			{
				cbGeneralRepeatHeaderRows.Enabled = false;
				cbGeneralHeaderVisibleWhileScrolling.Enabled = false;
			}
			if (table.TableFooter != null)
			{
				cbGeneralRepeatFooterRows.Checked = table.TableFooter.RepeatOnNewPage;
			}
			else
			{
				cbGeneralRepeatFooterRows.Enabled = false;
			}
			// A non-empty visibility expression takes precedence, and the Hidden flag is not shown
			// in that case. Otherwise Hidden chooses between the Hidden and Visible radio buttons.
			if (!string.IsNullOrEmpty(table.Visibility.Expression))
			{
				// Checking this radio raises CheckedChanged, which enables the expression box and
				// its button.
				rbVisibilityExpression.Checked = true;
				tbVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, table.Visibility.Expression);
			}
			else
			{
				if (table.Visibility.Hidden)
				{
					rbVisibilityHidden.Checked = true;
				}
				else
				{
					// The designer already checks Visible; setting it here makes the Hidden=false
					// case explicit.
					rbVisibilityVisible.Checked = true;
				}
			}
			if (!string.IsNullOrEmpty(table.Visibility.ToggleItem))
			{
				// Setting Checked raises CheckedChanged, which enables the report item combo
				// before its text is set.
				cbVisibilityCanBeToggled.Checked = true;
				cbVisibilityReportItem.Text =  table.Visibility.ToggleItem;
			}
			// GetVisibilityToggleItems receives this table, so the offered items are computed for
			// it.
			foreach (string visibilityToggleItem in reportLayout.Document.GetVisibilityToggleItems(table))
			{
				cbVisibilityReportItem.Items.Add(visibilityToggleItem);
			}

			// Navigation
			foreach (string fieldSymbol in reportLayout.Document.GetFieldSymbolsList(cbGeneralDataSetName.Text, ""))
			{
				// Both navigation combos get the same field symbols as suggestions; their text
				// stays free to type.
				cbNavigationDocumentMapLabel.Items.Add(fieldSymbol);
				cbNavigationBookmarkId.Items.Add(fieldSymbol);
			}
			// Label and bookmark are converted in the same dataset context as the other
			// expressions.
			cbNavigationDocumentMapLabel.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, table.Label);
			cbNavigationBookmarkId.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, table.Bookmark); 


			// Sorting
			DataGridViewComboBoxColumn dataGridViewComboBoxColumn = dataGridViewSorting.Columns["SortingDirection"] as DataGridViewComboBoxColumn;
			// The as-cast gives null if the column is not a combo column, and then the direction
			// items are not replaced.
			if (dataGridViewComboBoxColumn != null)
			{
			    // Clearing first guarantees the column offers exactly the two localized direction
			    // texts.
			    dataGridViewComboBoxColumn.Items.Clear();
			    dataGridViewComboBoxColumn.Items.Add(ascending);
			    dataGridViewComboBoxColumn.Items.Add(descending);
			}

			if (table.Details != null)
			{
				// A Details with no Sorting or no collection leaves the grid empty but enabled, so
				// rows can still be added.
				if (table.Details.Sorting != null && table.Details.Sorting.SortByCollection != null)
				{
					foreach (SortBy sortBy in table.Details.Sorting.SortByCollection)
					{
						// Add returns the new row's index, used to fill both cells of that row.
						int rowIndex = dataGridViewSorting.Rows.Add();
						dataGridViewSorting.Rows[rowIndex].Cells["SortingExpression"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, sortBy.SortExpression);
						// Any direction other than Descending is shown as ascending.
						if (sortBy.Direction == DirectionEnum.Descending)
						{
							dataGridViewSorting.Rows[rowIndex].Cells["SortingDirection"].Value = descending;
						}
						else
						{
							dataGridViewSorting.Rows[rowIndex].Cells["SortingDirection"].Value = ascending;
						}
					}
				}
			}
            else
			{
				// SaveData writes sort rows into table.Details, so without Details the whole
				// sorting tab is made inert; SetEnabledButtons later recomputes all but Add from
				// the empty grid, which keeps them disabled.
				dataGridViewSorting.Enabled = false;
				buttonSortingAdd.Enabled = false;
				buttonSortingExpression.Enabled = false;
				buttonSortingUp.Enabled = false;
				buttonSortingDown.Enabled = false;
				buttonSortingDelete.Enabled = false;
			}

			// Filters
			if (table.Filters != null)
			{
				foreach (Filter filter in table.Filters)
				{
					// Filters are shown in collection order, which is the order SaveData writes
					// them back.
					int rowIndex = dataGridViewFilters.Rows.Add();
					dataGridViewFilters.Rows[rowIndex].Cells["FiltersExpression"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, filter.FilterExpression);
					string filterOperator = "";
					// This mapping has to stay in step with the operator strings matched in
					// SaveData and with the operator column's item list. An operator with no case
					// here leaves the cell text empty.
					switch (filter.Operator)
					{
						case OperatorEnum.Equal : 
							filterOperator = "=";
							break;
						case OperatorEnum.Like : 
							filterOperator = "Like";
							break;
						case OperatorEnum.NotEqual : 
							filterOperator = "!=";
							break;
						case OperatorEnum.GreaterThan : 
							filterOperator = ">";
							break;
						case OperatorEnum.GreaterThanOrEqual : 
							filterOperator = ">=";
							break;
						case OperatorEnum.LessThan : 
							filterOperator = "<";
							break;
						case OperatorEnum.LessThanOrEqual : 
							filterOperator = "<=";
							break;
						case OperatorEnum.TopN : 
							filterOperator = "Top N";
							break;
						case OperatorEnum.BottomN : 
							filterOperator = "Bottom N";
							break;
						case OperatorEnum.TopPercent : 
							filterOperator = "Top %";
							break;
						case OperatorEnum.BottomPercent : 
							filterOperator = "Bottom %";
							break;
						case OperatorEnum.In : 
							filterOperator = "In";
							break;
						case OperatorEnum.Between : 
							filterOperator = "Between";
							break;
					}
					// A matched operator gives one of the operator column's thirteen items, the
					// same thirteen strings the save switch recognises.
					dataGridViewFilters.Rows[rowIndex].Cells["FiltersOperator"].Value = filterOperator;
					// Only the first filter value is shown in the grid, and SaveData writes back
					// at most one value per filter.
					if (filter.FilterValues.Count > 0)
					{
						dataGridViewFilters.Rows[rowIndex].Cells["FiltersValue"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, filter.FilterValues[0]);
					}
				}
			}
		}

		/// <summary>
		/// Gives each button a small icon read from this assembly; the grid buttons lose the images
		/// InitializeComponent assigned, and all six expression buttons share the Expression icon.
		/// </summary>
		private void LoadImageResources()
		{
			btnGeneralToolTip.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			btnVisibilityExpression.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			btnNavigationDocumentMapLabel.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			btnNavigationBookmarkId.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			buttonSortingAdd.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
			buttonSortingExpression.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			buttonSortingUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			buttonSortingDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
			buttonSortingDelete.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();
			buttonFiltersAdd.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
			buttonFiltersExpression.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
			buttonFiltersUp.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
			buttonFiltersDown.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
			buttonFiltersDelete.Image = Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();
		}

		private void LoadTextResources()
		{
			// OK and Cancel use Text.Get; every other string is looked up with GetLocal against
			// this assembly.
			this.btnOK.Text = Resources.Text.Get("OK");
			this.btnCancel.Text = Resources.Text.Get("CANCEL");
			// These localized strings replace the field initializers. LoadData and SaveData
			// compare grid cells against ascending and descending, so both must be set before
			// LoadData runs.
			expression = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.<Expression...>");
			ascending = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Ascending");
			descending = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Descending");

			tpGeneral.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.General");
			tpVisibility.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Visibility");
			tpNavigation.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Navigation");
			tpSorting.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Sorting");
			tpFilters.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Filters");

			// General
			lblGeneralName.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Name") + ":";
			lblGeneralToolTip.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Tooltip") + ":";
			lblGeneralDataSetName.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DataSetName") + ":";
			lblPageBreaks.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreaks") + ":";
			cbGeneralPageBreakInsertBefore.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableProperties.InsertPageBreaksBeforeThisTable");
			cbGeneralPageBreakInsertAfter.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableProperties.InsertPageBreaksAfterThisTable");
			cbGeneralPageBreakFitOnePage.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.FitTableOnOnePageIfPossible");
			lblGeneralHeaderFooter.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.TableProperties.Header/footer") + ":";
			cbGeneralRepeatHeaderRows.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableProperties.RepeatHeaderRowsOnEachPage");
			cbGeneralRepeatFooterRows.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableProperties.RepeatFooterRowsOnEachPage");
			cbGeneralHeaderVisibleWhileScrolling.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.TableProperties.HeaderShouldRemainVisibleWhileScrolling");

			// Visibility
			rbVisibilityExpression.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
			rbVisibilityHidden.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Hidden");
			rbVisibilityVisible.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Visible");
			lblVisibilityInitialVisibility.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
			lblVisibilityReportItem.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
			cbVisibilityCanBeToggled.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");

			// Navigation
			lblBookmarkId.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
			lblNavigationDocumentMapLabel.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";

			// Sorting
			SortingExpression.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			SortingDirection.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Direction");
			labelSortOn.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.SortOn") + ":";

			// Filters
			FiltersExpression.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			FiltersOperator.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
			FiltersValue.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
			labelFilterGrid.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";

			// The window title replaces the designer's placeholder title.
			this.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.TableProperties");
		}

		/// <summary>
		/// The designer starts the expression box and button disabled, so they follow this radio
		/// from the first change on.
		/// </summary>
		private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
		{
			tbVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
			btnVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
		}

		/// <summary>
		/// Order matters here. The name is normalized first. ChangeWizardDataName receives the
		/// table's old name before table.Name is overwritten. Every expression is then converted
		/// back in the context of the dataset currently selected.
		/// </summary>
		private void SaveData()
		{
            string originalName = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);
			reportLayout.Document.ChangeWizardDataName(table.Name, originalName);
			table.Name = originalName;
			table.ToolTip = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, tbGeneralToolTip.Text);
			// The chosen display text is turned back into a dataset name before storing.
			table.DataSetName = reportLayout.Document.ConvertDataSetText2Name(cbGeneralDataSetName.Text);
			table.PageBreakAtStart = cbGeneralPageBreakInsertBefore.Checked;
			table.PageBreakAtEnd = cbGeneralPageBreakInsertAfter.Checked;
			table.KeepTogether = cbGeneralPageBreakFitOnePage.Checked;
			if (table.Header != null)
			{
				table.Header.RepeatOnNewPage = cbGeneralRepeatHeaderRows.Checked;
				table.Header.FixedHeader = cbGeneralHeaderVisibleWhileScrolling.Checked;
			}
			if (table.TableFooter != null)
			{
				table.TableFooter.RepeatOnNewPage = cbGeneralRepeatFooterRows.Checked;
			}
			// The expression is stored only when its radio button is selected and the text is
			// non-empty. Otherwise the expression is cleared and Hidden follows the Hidden radio.
			// For example, Expression selected with empty text saves Hidden = false.
			if (rbVisibilityExpression.Checked && !String.IsNullOrEmpty(tbVisibilityExpression.Text))
			{
				// The Hidden flag is left as it was when an expression is stored.
				table.Visibility.Expression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, tbVisibilityExpression.Text);
			}
			else
			{
				table.Visibility.Expression = "";
				table.Visibility.Hidden = rbVisibilityHidden.Checked;
			}
			// A ticked checkbox with no item chosen saves an empty toggle item, the same as
			// unticked.
			if (cbVisibilityCanBeToggled.Checked && !String.IsNullOrEmpty(cbVisibilityReportItem.Text))
			{
				// The item text is stored without conversion, matching LoadData, which shows
				// ToggleItem as it is.
				table.Visibility.ToggleItem = cbVisibilityReportItem.Text;
			}
			else
			{
				table.Visibility.ToggleItem = "";
			}
			
			// Navigation
			table.Label = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, cbNavigationDocumentMapLabel.Text);
			table.Bookmark = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, cbNavigationBookmarkId.Text);
   
			// Sorting
			if (table.Details != null && table.Details.Sorting != null && table.Details.Sorting.SortByCollection != null)
			{
				// Old entries are cleared before rebuilding, so deleting every grid row leaves an
				// empty collection rather than a null one.
				table.Details.Sorting.SortByCollection.Clear();
			}
			// When the table has no Details, LoadData disabled the grid and Add, so the grid is
			// empty and this block runs only when Details is set.
			if (dataGridViewSorting.Rows.Count > 0)
			{
				// Sorting and its collection are created only when there are rows to store.
				if (table.Details.Sorting == null)
				{
					table.Details.Sorting = new Sorting();
				}
				if (table.Details.Sorting.SortByCollection == null)
				{
					table.Details.Sorting.SortByCollection = new List<SortBy>();
				}
				foreach (DataGridViewRow row in dataGridViewSorting.Rows)
				{
					// Rows missing either an expression or a direction are dropped. A direction
					// equal to the descending text becomes Descending, and any other text becomes
					// Ascending.
					if (row.Cells["SortingExpression"].Value != null && row.Cells["SortingDirection"].Value != null)
					{
						string expression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, row.Cells["SortingExpression"].Value.ToString());
						string direction = row.Cells["SortingDirection"].Value.ToString();
						DirectionEnum sortDirection = DirectionEnum.Ascending;
						// For example, rows (A, descending text) and (B, ascending text) become A
						// Descending then B Ascending, in grid order.
						if (direction == descending)
						{
							sortDirection = DirectionEnum.Descending;
						}
						table.Details.Sorting.SortByCollection.Add(new SortBy(expression, sortDirection));
					}
				}
			}

			// Filters
			if (table.Filters != null)
			{
				// Filters are rebuilt from the grid in row order. The collection is created only
				// when at least one row is kept, so a table with no filters and an empty grid
				// keeps a null collection.
				table.Filters.Clear();
			}

			foreach (DataGridViewRow row in dataGridViewFilters.Rows)
			{
				// Rows lacking an expression or an operator are skipped, as in the sorting loop.
				if (row.Cells["FiltersExpression"].Value != null && row.Cells["FiltersOperator"].Value != null)
				{
					string expression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, row.Cells["FiltersExpression"].Value.ToString());
					string oper = row.Cells["FiltersOperator"].Value.ToString();
					// Operator text with no matching case falls back to Equal.
					OperatorEnum filterOperator = OperatorEnum.Equal;
					switch (oper)
					{
						case "=" : 
							filterOperator = OperatorEnum.Equal;
							break;
						case "Like" : 
							filterOperator = OperatorEnum.Like;
							break;
						case "!=" : 
							filterOperator = OperatorEnum.NotEqual;
							break;
						case ">" : 
							filterOperator = OperatorEnum.GreaterThan;
							break;
						case ">=" : 
							filterOperator = OperatorEnum.GreaterThanOrEqual;
							break;
						case "<" : 
							filterOperator = OperatorEnum.LessThan;
							break;
						case "<=" : 
							filterOperator = OperatorEnum.LessThanOrEqual;
							break;
						case "Top N" : 
							filterOperator = OperatorEnum.TopN;
							break;
						case "Bottom N" : 
							filterOperator = OperatorEnum.BottomN;
							break;
						case "Top %" : 
							filterOperator = OperatorEnum.TopPercent;
							break;
						case "Bottom %" : 
							filterOperator = OperatorEnum.BottomPercent;
							break;
						case "In" : 
							filterOperator = OperatorEnum.In;
							break;
						case "Between" : 
							filterOperator = OperatorEnum.Between;
							break;
					}
					Filter filter = new Filter(expression, filterOperator);
					// The filter ends up holding only the grid's single value. A value that is
					// empty after conversion is left out, leaving the filter with no values.
					filter.FilterValues.Clear();
					if (row.Cells["FiltersValue"].Value != null)
					{
						string filterValue = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, row.Cells["FiltersValue"].Value.ToString());
						// Only a non-empty converted value is kept, so a filter can be saved with
						// no values at all.
						if (filterValue != "")
						{
							filter.FilterValues.Add(filterValue);
						}
					}
					if (table.Filters == null)
					{
						table.Filters = new FilterCollection();
					}
					// Filters are appended in grid row order, so moving a row up or down changes
					// the saved order.
					table.Filters.Add(filter);
				}
			}
		}

		/// <summary>
		/// Tests the name in the normalized form that SaveData stores, with this table passed to
		/// the document check.
		/// </summary>
		private bool CheckNameIsUnique()
		{
			return reportLayout.Document.CheckReportItemNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true), table);
		}

		/// <summary>
		/// Runs only when closing with OK. A duplicate name shows a message and cancels the close,
		/// so the dialog stays open with the user's edits. SaveData runs only after the check
		/// passes, and the toggle items are then refreshed because the name or toggle settings may
		/// have changed.
		/// </summary>
		private void TableProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Any other result, such as Cancel from btnCancel or the Escape key through
			// CancelButton, skips both the check and the save.
			if (this.DialogResult == DialogResult.OK)
			{
				if (!CheckNameIsUnique())
				{
					MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
					e.Cancel = true;
					return;
				}

				SaveData();
				reportLayout.Document.UpdateVisibilityToggleItems();
			}
		}

		/// <summary>
		/// Both grids use MultiSelect = false, so SelectedCells[0] is the only selected cell. Up is
		/// disabled on the first row and Down on the last. The expression buttons are enabled only
		/// on columns that hold expressions (sorting column 0, filter columns 0 and 2). The Add
		/// buttons are left to LoadData.
		/// </summary>
		private void SetEnabledButtons()
		{
			// Each line tests Count > 0 first, so SelectedCells[0] is read only when a cell is
			// selected.
			buttonSortingExpression.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].ColumnIndex == 0;
			buttonSortingUp.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0;
			// For example, with 3 rows and row 2 selected, Up is enabled and Down is not, because
			// 2 < 2 fails.
			buttonSortingDown.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count-1;
			buttonSortingDelete.Enabled = dataGridViewSorting.SelectedCells.Count > 0;
			// Column 1 holds the operator combo and never enables the expression button.
			buttonFiltersExpression.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);
			buttonFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0;
			buttonFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count-1;
			// Delete needs a selected cell here, although its click handler can also remove the
			// last row without one.
			buttonFiltersDelete.Enabled = dataGridViewFilters.SelectedCells.Count > 0;
		}

		#endregion
		#region utility methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose call (disposing true), not when
			// disposing is false.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base Form releases its own handle and controls after the components container.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.cbGeneralHeaderVisibleWhileScrolling = new System.Windows.Forms.CheckBox();
			this.cbGeneralRepeatFooterRows = new System.Windows.Forms.CheckBox();
			this.cbGeneralRepeatHeaderRows = new System.Windows.Forms.CheckBox();
			this.lblGeneralHeaderFooter = new System.Windows.Forms.Label();
			this.cbGeneralPageBreakFitOnePage = new System.Windows.Forms.CheckBox();
			this.cbGeneralPageBreakInsertAfter = new System.Windows.Forms.CheckBox();
			this.cbGeneralPageBreakInsertBefore = new System.Windows.Forms.CheckBox();
			this.lblPageBreaks = new System.Windows.Forms.Label();
			this.cbGeneralDataSetName = new System.Windows.Forms.ComboBox();
			this.lblGeneralDataSetName = new System.Windows.Forms.Label();
			this.btnGeneralToolTip = new System.Windows.Forms.Button();
			this.tbGeneralToolTip = new System.Windows.Forms.TextBox();
			this.lblGeneralToolTip = new System.Windows.Forms.Label();
			this.tbGeneralName = new System.Windows.Forms.TextBox();
			this.lblGeneralName = new System.Windows.Forms.Label();
			this.tpVisibility = new System.Windows.Forms.TabPage();
			this.cbVisibilityReportItem = new System.Windows.Forms.ComboBox();
			this.lblVisibilityReportItem = new System.Windows.Forms.Label();
			this.cbVisibilityCanBeToggled = new System.Windows.Forms.CheckBox();
			this.lblVisibilityInitialVisibility = new System.Windows.Forms.Label();
			this.btnVisibilityExpression = new System.Windows.Forms.Button();
			this.tbVisibilityExpression = new System.Windows.Forms.TextBox();
			this.rbVisibilityExpression = new System.Windows.Forms.RadioButton();
			this.rbVisibilityHidden = new System.Windows.Forms.RadioButton();
			this.rbVisibilityVisible = new System.Windows.Forms.RadioButton();
			this.tpNavigation = new System.Windows.Forms.TabPage();
			this.btnNavigationBookmarkId = new System.Windows.Forms.Button();
			this.cbNavigationBookmarkId = new System.Windows.Forms.ComboBox();
			this.lblBookmarkId = new System.Windows.Forms.Label();
			this.btnNavigationDocumentMapLabel = new System.Windows.Forms.Button();
			this.cbNavigationDocumentMapLabel = new System.Windows.Forms.ComboBox();
			this.lblNavigationDocumentMapLabel = new System.Windows.Forms.Label();
			this.tpSorting = new System.Windows.Forms.TabPage();
			this.buttonSortingExpression = new System.Windows.Forms.Button();
			this.buttonSortingAdd = new System.Windows.Forms.Button();
			this.buttonSortingDelete = new System.Windows.Forms.Button();
			this.buttonSortingDown = new System.Windows.Forms.Button();
			this.buttonSortingUp = new System.Windows.Forms.Button();
			this.dataGridViewSorting = new System.Windows.Forms.DataGridView();
			this.SortingExpression = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SortingDirection = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.labelSortOn = new System.Windows.Forms.Label();
			this.tpFilters = new System.Windows.Forms.TabPage();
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
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpVisibility.SuspendLayout();
			this.tpNavigation.SuspendLayout();
			this.tpSorting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSorting)).BeginInit();
			this.tpFilters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.tpGeneral);
			this.tabControl.Controls.Add(this.tpVisibility);
			this.tabControl.Controls.Add(this.tpNavigation);
			this.tabControl.Controls.Add(this.tpSorting);
			this.tabControl.Controls.Add(this.tpFilters);
			this.tabControl.Location = new System.Drawing.Point(10, 10);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(416, 358);
			this.tabControl.TabIndex = 0;
			// 
			// tpGeneral
			// 
			this.tpGeneral.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tpGeneral.Controls.Add(this.cbGeneralHeaderVisibleWhileScrolling);
			this.tpGeneral.Controls.Add(this.cbGeneralRepeatFooterRows);
			this.tpGeneral.Controls.Add(this.cbGeneralRepeatHeaderRows);
			this.tpGeneral.Controls.Add(this.lblGeneralHeaderFooter);
			this.tpGeneral.Controls.Add(this.cbGeneralPageBreakFitOnePage);
			this.tpGeneral.Controls.Add(this.cbGeneralPageBreakInsertAfter);
			this.tpGeneral.Controls.Add(this.cbGeneralPageBreakInsertBefore);
			this.tpGeneral.Controls.Add(this.lblPageBreaks);
			this.tpGeneral.Controls.Add(this.cbGeneralDataSetName);
			this.tpGeneral.Controls.Add(this.lblGeneralDataSetName);
			this.tpGeneral.Controls.Add(this.btnGeneralToolTip);
			this.tpGeneral.Controls.Add(this.tbGeneralToolTip);
			this.tpGeneral.Controls.Add(this.lblGeneralToolTip);
			this.tpGeneral.Controls.Add(this.tbGeneralName);
			this.tpGeneral.Controls.Add(this.lblGeneralName);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneral.Size = new System.Drawing.Size(408, 332);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			// 
			// cbGeneralHeaderVisibleWhileScrolling
			// 
			this.cbGeneralHeaderVisibleWhileScrolling.AutoSize = true;
			this.cbGeneralHeaderVisibleWhileScrolling.Location = new System.Drawing.Point(26, 246);
			this.cbGeneralHeaderVisibleWhileScrolling.Name = "cbGeneralHeaderVisibleWhileScrolling";
			this.cbGeneralHeaderVisibleWhileScrolling.Size = new System.Drawing.Size(229, 17);
			this.cbGeneralHeaderVisibleWhileScrolling.TabIndex = 14;
			this.cbGeneralHeaderVisibleWhileScrolling.Text = "Header should remain visible while scrolling";
			this.cbGeneralHeaderVisibleWhileScrolling.UseVisualStyleBackColor = true;
			// 
			// cbGeneralRepeatFooterRows
			// 
			this.cbGeneralRepeatFooterRows.AutoSize = true;
			this.cbGeneralRepeatFooterRows.Location = new System.Drawing.Point(26, 222);
			this.cbGeneralRepeatFooterRows.Name = "cbGeneralRepeatFooterRows";
			this.cbGeneralRepeatFooterRows.Size = new System.Drawing.Size(185, 17);
			this.cbGeneralRepeatFooterRows.TabIndex = 13;
			this.cbGeneralRepeatFooterRows.Text = "Repeat footer rows on each page";
			this.cbGeneralRepeatFooterRows.UseVisualStyleBackColor = true;
			// 
			// cbGeneralRepeatHeaderRows
			// 
			this.cbGeneralRepeatHeaderRows.AutoSize = true;
			this.cbGeneralRepeatHeaderRows.Location = new System.Drawing.Point(26, 198);
			this.cbGeneralRepeatHeaderRows.Name = "cbGeneralRepeatHeaderRows";
			this.cbGeneralRepeatHeaderRows.Size = new System.Drawing.Size(191, 17);
			this.cbGeneralRepeatHeaderRows.TabIndex = 12;
			this.cbGeneralRepeatHeaderRows.Text = "Repeat header rows on each page";
			this.cbGeneralRepeatHeaderRows.UseVisualStyleBackColor = true;
			// 
			// lblGeneralHeaderFooter
			// 
			this.lblGeneralHeaderFooter.AutoSize = true;
			this.lblGeneralHeaderFooter.Location = new System.Drawing.Point(7, 181);
			this.lblGeneralHeaderFooter.Name = "lblGeneralHeaderFooter";
			this.lblGeneralHeaderFooter.Size = new System.Drawing.Size(77, 13);
			this.lblGeneralHeaderFooter.TabIndex = 11;
			this.lblGeneralHeaderFooter.Text = "Header/footer:";
			// 
			// cbGeneralPageBreakFitOnePage
			// 
			this.cbGeneralPageBreakFitOnePage.AutoSize = true;
			this.cbGeneralPageBreakFitOnePage.Location = new System.Drawing.Point(26, 156);
			this.cbGeneralPageBreakFitOnePage.Name = "cbGeneralPageBreakFitOnePage";
			this.cbGeneralPageBreakFitOnePage.Size = new System.Drawing.Size(175, 17);
			this.cbGeneralPageBreakFitOnePage.TabIndex = 10;
			this.cbGeneralPageBreakFitOnePage.Text = "Fit table on one page if possible";
			this.cbGeneralPageBreakFitOnePage.UseVisualStyleBackColor = true;
			// 
			// cbGeneralPageBreakInsertAfter
			// 
			this.cbGeneralPageBreakInsertAfter.AutoSize = true;
			this.cbGeneralPageBreakInsertAfter.Location = new System.Drawing.Point(26, 132);
			this.cbGeneralPageBreakInsertAfter.Name = "cbGeneralPageBreakInsertAfter";
			this.cbGeneralPageBreakInsertAfter.Size = new System.Drawing.Size(183, 17);
			this.cbGeneralPageBreakInsertAfter.TabIndex = 9;
			this.cbGeneralPageBreakInsertAfter.Text = "Insert page breaks after this table";
			this.cbGeneralPageBreakInsertAfter.UseVisualStyleBackColor = true;
			// 
			// cbGeneralPageBreakInsertBefore
			// 
			this.cbGeneralPageBreakInsertBefore.AutoSize = true;
			this.cbGeneralPageBreakInsertBefore.Location = new System.Drawing.Point(26, 108);
			this.cbGeneralPageBreakInsertBefore.Name = "cbGeneralPageBreakInsertBefore";
			this.cbGeneralPageBreakInsertBefore.Size = new System.Drawing.Size(192, 17);
			this.cbGeneralPageBreakInsertBefore.TabIndex = 8;
			this.cbGeneralPageBreakInsertBefore.Text = "Insert page breaks before this table";
			this.cbGeneralPageBreakInsertBefore.UseVisualStyleBackColor = true;
			// 
			// lblPageBreaks
			// 
			this.lblPageBreaks.AutoSize = true;
			this.lblPageBreaks.Location = new System.Drawing.Point(7, 92);
			this.lblPageBreaks.Name = "lblPageBreaks";
			this.lblPageBreaks.Size = new System.Drawing.Size(70, 13);
			this.lblPageBreaks.TabIndex = 7;
			this.lblPageBreaks.Text = "Page breaks:";
			// 
			// cbGeneralDataSetName
			// 
			this.cbGeneralDataSetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbGeneralDataSetName.FormattingEnabled = true;
			this.cbGeneralDataSetName.Location = new System.Drawing.Point(7, 64);
			this.cbGeneralDataSetName.Name = "cbGeneralDataSetName";
			this.cbGeneralDataSetName.Size = new System.Drawing.Size(384, 21);
			this.cbGeneralDataSetName.TabIndex = 6;
			// 
			// lblGeneralDataSetName
			// 
			this.lblGeneralDataSetName.AutoSize = true;
			this.lblGeneralDataSetName.Location = new System.Drawing.Point(7, 47);
			this.lblGeneralDataSetName.Name = "lblGeneralDataSetName";
			this.lblGeneralDataSetName.Size = new System.Drawing.Size(78, 13);
			this.lblGeneralDataSetName.TabIndex = 5;
			this.lblGeneralDataSetName.Text = "Dataset Name:";
			// 
			// btnGeneralToolTip
			// 
			this.btnGeneralToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGeneralToolTip.Location = new System.Drawing.Point(359, 281);
			this.btnGeneralToolTip.Name = "btnGeneralToolTip";
			this.btnGeneralToolTip.Size = new System.Drawing.Size(29, 23);
			this.btnGeneralToolTip.TabIndex = 4;
			this.btnGeneralToolTip.UseVisualStyleBackColor = true;
			this.btnGeneralToolTip.Visible = false;
			this.btnGeneralToolTip.Click += new System.EventHandler(this.btnGeneralToolTip_Click);
			// 
			// tbGeneralToolTip
			// 
			this.tbGeneralToolTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbGeneralToolTip.Location = new System.Drawing.Point(4, 283);
			this.tbGeneralToolTip.Name = "tbGeneralToolTip";
			this.tbGeneralToolTip.Size = new System.Drawing.Size(349, 20);
			this.tbGeneralToolTip.TabIndex = 3;
			this.tbGeneralToolTip.Visible = false;
			// 
			// lblGeneralToolTip
			// 
			this.lblGeneralToolTip.AutoSize = true;
			this.lblGeneralToolTip.Location = new System.Drawing.Point(4, 266);
			this.lblGeneralToolTip.Name = "lblGeneralToolTip";
			this.lblGeneralToolTip.Size = new System.Drawing.Size(42, 13);
			this.lblGeneralToolTip.TabIndex = 2;
			this.lblGeneralToolTip.Text = "Tooltip:";
			this.lblGeneralToolTip.Visible = false;
			// 
			// tbGeneralName
			// 
			this.tbGeneralName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbGeneralName.Location = new System.Drawing.Point(10, 24);
			this.tbGeneralName.Name = "tbGeneralName";
			this.tbGeneralName.Size = new System.Drawing.Size(384, 20);
			this.tbGeneralName.TabIndex = 1;
			// 
			// lblGeneralName
			// 
			this.lblGeneralName.AutoSize = true;
			this.lblGeneralName.Location = new System.Drawing.Point(7, 7);
			this.lblGeneralName.Name = "lblGeneralName";
			this.lblGeneralName.Size = new System.Drawing.Size(38, 13);
			this.lblGeneralName.TabIndex = 0;
			this.lblGeneralName.Text = "Name:";
			// 
			// tpVisibility
			// 
			this.tpVisibility.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tpVisibility.Controls.Add(this.cbVisibilityReportItem);
			this.tpVisibility.Controls.Add(this.lblVisibilityReportItem);
			this.tpVisibility.Controls.Add(this.cbVisibilityCanBeToggled);
			this.tpVisibility.Controls.Add(this.lblVisibilityInitialVisibility);
			this.tpVisibility.Controls.Add(this.btnVisibilityExpression);
			this.tpVisibility.Controls.Add(this.tbVisibilityExpression);
			this.tpVisibility.Controls.Add(this.rbVisibilityExpression);
			this.tpVisibility.Controls.Add(this.rbVisibilityHidden);
			this.tpVisibility.Controls.Add(this.rbVisibilityVisible);
			this.tpVisibility.Location = new System.Drawing.Point(4, 22);
			this.tpVisibility.Name = "tpVisibility";
			this.tpVisibility.Padding = new System.Windows.Forms.Padding(3);
			this.tpVisibility.Size = new System.Drawing.Size(408, 332);
			this.tpVisibility.TabIndex = 1;
			this.tpVisibility.Text = "Visibility";
			// 
			// cbVisibilityReportItem
			// 
			this.cbVisibilityReportItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbVisibilityReportItem.Enabled = false;
			this.cbVisibilityReportItem.FormattingEnabled = true;
			this.cbVisibilityReportItem.Location = new System.Drawing.Point(25, 187);
			this.cbVisibilityReportItem.Name = "cbVisibilityReportItem";
			this.cbVisibilityReportItem.Size = new System.Drawing.Size(228, 21);
			this.cbVisibilityReportItem.TabIndex = 8;
			// 
			// lblVisibilityReportItem
			// 
			this.lblVisibilityReportItem.AutoSize = true;
			this.lblVisibilityReportItem.Enabled = false;
			this.lblVisibilityReportItem.Location = new System.Drawing.Point(22, 170);
			this.lblVisibilityReportItem.Name = "lblVisibilityReportItem";
			this.lblVisibilityReportItem.Size = new System.Drawing.Size(64, 13);
			this.lblVisibilityReportItem.TabIndex = 7;
			this.lblVisibilityReportItem.Text = "Report item:";
			// 
			// cbVisibilityCanBeToggled
			// 
			this.cbVisibilityCanBeToggled.AutoSize = true;
			this.cbVisibilityCanBeToggled.Location = new System.Drawing.Point(10, 150);
			this.cbVisibilityCanBeToggled.Name = "cbVisibilityCanBeToggled";
			this.cbVisibilityCanBeToggled.Size = new System.Drawing.Size(241, 17);
			this.cbVisibilityCanBeToggled.TabIndex = 6;
			this.cbVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
			this.cbVisibilityCanBeToggled.UseVisualStyleBackColor = true;
			this.cbVisibilityCanBeToggled.CheckedChanged += new System.EventHandler(this.cbVisibilityCanBeToggled_CheckedChanged);
			// 
			// lblVisibilityInitialVisibility
			// 
			this.lblVisibilityInitialVisibility.AutoSize = true;
			this.lblVisibilityInitialVisibility.Location = new System.Drawing.Point(7, 21);
			this.lblVisibilityInitialVisibility.Name = "lblVisibilityInitialVisibility";
			this.lblVisibilityInitialVisibility.Size = new System.Drawing.Size(72, 13);
			this.lblVisibilityInitialVisibility.TabIndex = 0;
			this.lblVisibilityInitialVisibility.Text = "Initial visibility:";
			// 
			// btnVisibilityExpression
			// 
			this.btnVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnVisibilityExpression.Enabled = false;
			this.btnVisibilityExpression.Location = new System.Drawing.Point(367, 81);
			this.btnVisibilityExpression.Name = "btnVisibilityExpression";
			this.btnVisibilityExpression.Size = new System.Drawing.Size(29, 23);
			this.btnVisibilityExpression.TabIndex = 5;
			this.btnVisibilityExpression.UseVisualStyleBackColor = true;
			this.btnVisibilityExpression.Click += new System.EventHandler(this.btnVisibilityExpression_Click);
			// 
			// tbVisibilityExpression
			// 
			this.tbVisibilityExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbVisibilityExpression.Enabled = false;
			this.tbVisibilityExpression.Location = new System.Drawing.Point(208, 82);
			this.tbVisibilityExpression.Name = "tbVisibilityExpression";
			this.tbVisibilityExpression.Size = new System.Drawing.Size(150, 20);
			this.tbVisibilityExpression.TabIndex = 4;
			// 
			// rbVisibilityExpression
			// 
			this.rbVisibilityExpression.AutoSize = true;
			this.rbVisibilityExpression.Location = new System.Drawing.Point(25, 85);
			this.rbVisibilityExpression.Name = "rbVisibilityExpression";
			this.rbVisibilityExpression.Size = new System.Drawing.Size(79, 17);
			this.rbVisibilityExpression.TabIndex = 3;
			this.rbVisibilityExpression.Text = "Expression:";
			this.rbVisibilityExpression.UseVisualStyleBackColor = true;
			this.rbVisibilityExpression.CheckedChanged += new System.EventHandler(this.rbVisibilityExpression_CheckedChanged);
			// 
			// rbVisibilityHidden
			// 
			this.rbVisibilityHidden.AutoSize = true;
			this.rbVisibilityHidden.Location = new System.Drawing.Point(25, 61);
			this.rbVisibilityHidden.Name = "rbVisibilityHidden";
			this.rbVisibilityHidden.Size = new System.Drawing.Size(59, 17);
			this.rbVisibilityHidden.TabIndex = 2;
			this.rbVisibilityHidden.Text = "Hidden";
			this.rbVisibilityHidden.UseVisualStyleBackColor = true;
			// 
			// rbVisibilityVisible
			// 
			this.rbVisibilityVisible.AutoSize = true;
			this.rbVisibilityVisible.Checked = true;
			this.rbVisibilityVisible.Location = new System.Drawing.Point(25, 37);
			this.rbVisibilityVisible.Name = "rbVisibilityVisible";
			this.rbVisibilityVisible.Size = new System.Drawing.Size(55, 17);
			this.rbVisibilityVisible.TabIndex = 1;
			this.rbVisibilityVisible.TabStop = true;
			this.rbVisibilityVisible.Text = "Visible";
			this.rbVisibilityVisible.UseVisualStyleBackColor = true;
			// 
			// tpNavigation
			// 
			this.tpNavigation.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tpNavigation.Controls.Add(this.btnNavigationBookmarkId);
			this.tpNavigation.Controls.Add(this.cbNavigationBookmarkId);
			this.tpNavigation.Controls.Add(this.lblBookmarkId);
			this.tpNavigation.Controls.Add(this.btnNavigationDocumentMapLabel);
			this.tpNavigation.Controls.Add(this.cbNavigationDocumentMapLabel);
			this.tpNavigation.Controls.Add(this.lblNavigationDocumentMapLabel);
			this.tpNavigation.Location = new System.Drawing.Point(4, 22);
			this.tpNavigation.Name = "tpNavigation";
			this.tpNavigation.Padding = new System.Windows.Forms.Padding(3);
			this.tpNavigation.Size = new System.Drawing.Size(408, 332);
			this.tpNavigation.TabIndex = 2;
			this.tpNavigation.Text = "Navigation";
			// 
			// btnNavigationBookmarkId
			// 
			this.btnNavigationBookmarkId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNavigationBookmarkId.Location = new System.Drawing.Point(360, 86);
			this.btnNavigationBookmarkId.Name = "btnNavigationBookmarkId";
			this.btnNavigationBookmarkId.Size = new System.Drawing.Size(29, 23);
			this.btnNavigationBookmarkId.TabIndex = 5;
			this.btnNavigationBookmarkId.UseVisualStyleBackColor = true;
			this.btnNavigationBookmarkId.Click += new System.EventHandler(this.btnNavigationBookmarkId_Click);
			// 
			// cbNavigationBookmarkId
			// 
			this.cbNavigationBookmarkId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbNavigationBookmarkId.FormattingEnabled = true;
			this.cbNavigationBookmarkId.Location = new System.Drawing.Point(9, 88);
			this.cbNavigationBookmarkId.Name = "cbNavigationBookmarkId";
			this.cbNavigationBookmarkId.Size = new System.Drawing.Size(345, 21);
			this.cbNavigationBookmarkId.TabIndex = 4;
			// 
			// lblBookmarkId
			// 
			this.lblBookmarkId.AutoSize = true;
			this.lblBookmarkId.Location = new System.Drawing.Point(6, 71);
			this.lblBookmarkId.Name = "lblBookmarkId";
			this.lblBookmarkId.Size = new System.Drawing.Size(72, 13);
			this.lblBookmarkId.TabIndex = 3;
			this.lblBookmarkId.Text = "Bookmark ID:";
			// 
			// btnNavigationDocumentMapLabel
			// 
			this.btnNavigationDocumentMapLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNavigationDocumentMapLabel.Location = new System.Drawing.Point(360, 43);
			this.btnNavigationDocumentMapLabel.Name = "btnNavigationDocumentMapLabel";
			this.btnNavigationDocumentMapLabel.Size = new System.Drawing.Size(29, 23);
			this.btnNavigationDocumentMapLabel.TabIndex = 2;
			this.btnNavigationDocumentMapLabel.UseVisualStyleBackColor = true;
			this.btnNavigationDocumentMapLabel.Click += new System.EventHandler(this.btnNavigationDocumentMapLabel_Click);
			// 
			// cbNavigationDocumentMapLabel
			// 
			this.cbNavigationDocumentMapLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbNavigationDocumentMapLabel.FormattingEnabled = true;
			this.cbNavigationDocumentMapLabel.Location = new System.Drawing.Point(9, 43);
			this.cbNavigationDocumentMapLabel.Name = "cbNavigationDocumentMapLabel";
			this.cbNavigationDocumentMapLabel.Size = new System.Drawing.Size(345, 21);
			this.cbNavigationDocumentMapLabel.TabIndex = 1;
			// 
			// lblNavigationDocumentMapLabel
			// 
			this.lblNavigationDocumentMapLabel.AutoSize = true;
			this.lblNavigationDocumentMapLabel.Location = new System.Drawing.Point(6, 26);
			this.lblNavigationDocumentMapLabel.Name = "lblNavigationDocumentMapLabel";
			this.lblNavigationDocumentMapLabel.Size = new System.Drawing.Size(107, 13);
			this.lblNavigationDocumentMapLabel.TabIndex = 0;
			this.lblNavigationDocumentMapLabel.Text = "Document map label:";
			// 
			// tpSorting
			// 
			this.tpSorting.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tpSorting.Controls.Add(this.buttonSortingExpression);
			this.tpSorting.Controls.Add(this.buttonSortingAdd);
			this.tpSorting.Controls.Add(this.buttonSortingDelete);
			this.tpSorting.Controls.Add(this.buttonSortingDown);
			this.tpSorting.Controls.Add(this.buttonSortingUp);
			this.tpSorting.Controls.Add(this.dataGridViewSorting);
			this.tpSorting.Controls.Add(this.labelSortOn);
			this.tpSorting.Location = new System.Drawing.Point(4, 22);
			this.tpSorting.Name = "tpSorting";
			this.tpSorting.Padding = new System.Windows.Forms.Padding(3);
			this.tpSorting.Size = new System.Drawing.Size(408, 332);
			this.tpSorting.TabIndex = 3;
			this.tpSorting.Text = "Sorting";
			// 
			// buttonSortingExpression
			// 
			this.buttonSortingExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSortingExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonSortingExpression.Location = new System.Drawing.Point(379, 48);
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
			this.buttonSortingAdd.Location = new System.Drawing.Point(379, 19);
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
			this.buttonSortingDelete.Location = new System.Drawing.Point(379, 135);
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
			this.buttonSortingDown.Location = new System.Drawing.Point(379, 106);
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
			this.buttonSortingUp.Location = new System.Drawing.Point(379, 77);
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
			this.dataGridViewSorting.Location = new System.Drawing.Point(6, 19);
			this.dataGridViewSorting.MultiSelect = false;
			this.dataGridViewSorting.Name = "dataGridViewSorting";
			this.dataGridViewSorting.RowHeadersVisible = false;
			this.dataGridViewSorting.RowHeadersWidth = 30;
			this.dataGridViewSorting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewSorting.Size = new System.Drawing.Size(367, 307);
			this.dataGridViewSorting.TabIndex = 1;
			this.dataGridViewSorting.SelectionChanged += new System.EventHandler(this.dataGridViewSorting_SelectionChanged);
			// 
			// SortingExpression
			// 
			this.SortingExpression.HeaderText = "Expression";
			this.SortingExpression.Name = "SortingExpression";
			this.SortingExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.SortingExpression.Width = 214;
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
			this.labelSortOn.Location = new System.Drawing.Point(6, 3);
			this.labelSortOn.Name = "labelSortOn";
			this.labelSortOn.Size = new System.Drawing.Size(44, 13);
			this.labelSortOn.TabIndex = 0;
			this.labelSortOn.Text = "Sort on:";
			// 
			// tpFilters
			// 
			this.tpFilters.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tpFilters.Controls.Add(this.buttonFiltersExpression);
			this.tpFilters.Controls.Add(this.buttonFiltersAdd);
			this.tpFilters.Controls.Add(this.buttonFiltersDelete);
			this.tpFilters.Controls.Add(this.buttonFiltersDown);
			this.tpFilters.Controls.Add(this.buttonFiltersUp);
			this.tpFilters.Controls.Add(this.dataGridViewFilters);
			this.tpFilters.Controls.Add(this.labelFilterGrid);
			this.tpFilters.Location = new System.Drawing.Point(4, 22);
			this.tpFilters.Name = "tpFilters";
			this.tpFilters.Padding = new System.Windows.Forms.Padding(3);
			this.tpFilters.Size = new System.Drawing.Size(408, 332);
			this.tpFilters.TabIndex = 4;
			this.tpFilters.Text = "Filters";
			// 
			// buttonFiltersExpression
			// 
			this.buttonFiltersExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFiltersExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
			this.buttonFiltersExpression.Location = new System.Drawing.Point(379, 48);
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
			this.buttonFiltersAdd.Location = new System.Drawing.Point(379, 19);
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
			this.buttonFiltersDelete.Location = new System.Drawing.Point(379, 135);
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
			this.buttonFiltersDown.Location = new System.Drawing.Point(379, 106);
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
			this.buttonFiltersUp.Location = new System.Drawing.Point(379, 77);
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
			this.dataGridViewFilters.Location = new System.Drawing.Point(6, 19);
			this.dataGridViewFilters.MultiSelect = false;
			this.dataGridViewFilters.Name = "dataGridViewFilters";
			this.dataGridViewFilters.RowHeadersVisible = false;
			this.dataGridViewFilters.RowHeadersWidth = 30;
			this.dataGridViewFilters.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewFilters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridViewFilters.Size = new System.Drawing.Size(367, 307);
			this.dataGridViewFilters.TabIndex = 1;
			this.dataGridViewFilters.SelectionChanged += new System.EventHandler(this.dataGridViewFilters_SelectionChanged);
			// 
			// FiltersExpression
			// 
			this.FiltersExpression.HeaderText = "Expression";
			this.FiltersExpression.Name = "FiltersExpression";
			this.FiltersExpression.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.FiltersExpression.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.FiltersExpression.Width = 174;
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
			this.labelFilterGrid.Location = new System.Drawing.Point(6, 3);
			this.labelFilterGrid.Name = "labelFilterGrid";
			this.labelFilterGrid.Size = new System.Drawing.Size(52, 13);
			this.labelFilterGrid.TabIndex = 0;
			this.labelFilterGrid.Text = "Filter grid:";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(269, 374);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(350, 374);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// TableProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(441, 407);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tabControl);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(449, 441);
			this.Name = "TableProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TableProperties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TableProperties_FormClosing);
			this.tabControl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpGeneral.PerformLayout();
			this.tpVisibility.ResumeLayout(false);
			this.tpVisibility.PerformLayout();
			this.tpNavigation.ResumeLayout(false);
			this.tpNavigation.PerformLayout();
			this.tpSorting.ResumeLayout(false);
			this.tpSorting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewSorting)).EndInit();
			this.tpFilters.ResumeLayout(false);
			this.tpFilters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewFilters)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}

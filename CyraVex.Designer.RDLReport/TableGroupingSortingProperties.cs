/*
 * Edits the Grouping, Sorting, Filters and Visibility settings of one grouping target in a tabbed
 * Windows Forms dialog. On Shown, LoadData copies the chosen target into a text box, combos, check
 * boxes and three grids, turning stored values into text with the document's ConvertValues2Texts.
 * The row buttons add, edit, reorder and delete grid rows through the EditExpression dialog, and
 * SetEnabledButtons recomputes which of them are usable after each selection change. When the form
 * closes with OK, FormClosing checks the group name and grouping expressions, then SaveData writes
 * the controls back into the same target with ConvertTexts2Values and the document refreshes its
 * toggle items. The target fields, reportLayout and context are state shared by every step and
 * must be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.Document.Template.RDLReport;
using BorderStyle = System.Windows.Forms.BorderStyle;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Dialog for editing one grouping target: Group, Details, ColumnGrouping or RowGrouping.
    /// LoadData, SaveData and the checks test them in that order and use the first one that is set,
    /// so the caller sets exactly one, plus Context, before showing the form.
    /// </summary>
    public class TableGroupingSortingProperties : Form
    {
        #region Variables

        /// <summary>
        /// Supplies the Document used for each value/text conversion, for the render type check and
        /// for the toggle-item refresh. FormClosing checks it for null before that refresh; the
        /// load and save paths do not.
        /// </summary>
        private ReportLayout reportLayout;
        /// <summary>
        /// Text form of the data set name. It goes to every ConvertValues2Texts and
        /// ConvertTexts2Values call, to the field-symbol query and to each EditExpression dialog.
        /// It stays null when only the parameterless constructor runs.
        /// </summary>
        private string dataSetText;
        /// <summary>
        /// Gives access to the layout Document for the field list in LoadData and for the name
        /// check on OK. The editor handlers pass its Report only when the whole chain is non-null.
        /// </summary>
        private ReportTemplateElementContext context;
        private TableDetails details;
        /// <summary>
        /// Group is the only target whose Header and Footer repeat-on-new-page flags are shown and
        /// written back.
        /// </summary>
        private TableGroup group;
        /// <summary>
        /// Row and column groupings keep Grouping, Sorting and Visibility inside DynamicRows or
        /// DynamicColumns. LoadData and SaveData read those objects directly, so they must exist
        /// when such a target is set.
        /// </summary>
        private RowGrouping rowGrouping;
        /// <summary>
        /// Report item names offered in the toggle combo. LoadData appends them after the current
        /// ToggleItem text is set. Null offers no names.
        /// </summary>
        private List<string> visibilityToggleItems;

        /// <summary>
        /// These defaults are replaced by localized text in LoadTextResources. The sorting grid
        /// stores these exact strings and SaveData compares against descending. Any direction text
        /// that does not equal it is saved as Ascending.
        /// </summary>
        private string expression = "";
        /// <summary>
        /// Used for each new sort row and for each loaded SortBy that is not Descending.
        /// </summary>
        private string ascending = "Ascending";
        /// <summary>
        /// Because LoadTextResources replaces both strings in the constructor, before LoadData
        /// fills the grid on Shown, loading and saving compare the same localized text.
        /// </summary>
        private string descending = "Descending";

        #endregion

        #region Properties

        /// <summary>
        /// Same role as the other target fields, declared here beside its property.
        /// </summary>
        private ColumnGrouping columnGrouping;
        /// <summary>
        /// Only the DataSetName property reads and writes this. Conversions use dataSetText, which
        /// the constructor derives from its own argument.
        /// </summary>
        private string dataSetName = "";

        public ColumnGrouping ColumnGrouping
        {
            get { return columnGrouping; }
            set { columnGrouping = value; }
        }
        /// <summary>
        /// This property is write-only. The context is needed on Shown for the field list and on OK
        /// for the name check.
        /// </summary>
        public ReportTemplateElementContext Context
        {
            set { context = value; }
        }
        /// <summary>
        /// Setting this after construction does not change dataSetText, so expressions still
        /// convert against the data set given to the constructor.
        /// </summary>
        public string DataSetName
        {
            get { return dataSetName; }
            set { dataSetName = value; }
        }
        public TableDetails Details
        {
            get { return details; }
            set { details = value; }
        }
        public TableGroup Group
        {
            get { return group; }
            set { group = value; }
        }
        public RowGrouping RowGrouping
        {
            get { return rowGrouping; }
            set { rowGrouping = value; }
        }
        /// <summary>
        /// Read by LoadData on Shown, so it must be assigned before the form is shown. Later
        /// changes have no effect on the combo.
        /// </summary>
        public List<string> VisibilityToggleItems
        {
            get { return visibilityToggleItems; }
            set { visibilityToggleItems = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves reportLayout and dataSetText null. The load and save paths need the two-argument
        /// overload, which chains to this one first.
        /// </summary>
        public TableGroupingSortingProperties()
        {
            // Must come first, because LoadTextResources and SetEnabledButtons both touch the
            // controls it creates.
            InitializeComponent();
            // Replaces the ascending and descending texts before any sort row can exist.
            LoadTextResources();
            // This runs while the grids are still empty, so all row buttons start disabled until a
            // selection change or entering the Filters tab re-runs it.
            SetEnabledButtons();
        }
        /// <summary>
        /// This is the constructor that sets reportLayout, which LoadData and SaveData dereference.
        /// The data set name is converted to text once and reused for every expression conversion
        /// and editor.
        /// </summary>
        public TableGroupingSortingProperties(ReportLayout reportLayout, string dataSetName)
            : this()
        {
            this.reportLayout = reportLayout;
            dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Opens the expression editor on the current document map text. Cancel leaves the combo
        /// unchanged. Unlike the add buttons, an empty or bare "=" result is stored as typed, and
        /// SaveData later converts it as the Label.
        /// </summary>
        private void buttonDocumentMap_Click(object sender, EventArgs e)
        {
            // Edit DocumentMap expression
            EditExpression edit = new EditExpression();
            // The editor starts from the combo text as it stands, which is empty when no label was
            // loaded.
            edit.InitialValue = comboBoxDocumentMap.Text;
            // The report is passed to the editor only when the whole Context chain is set.
            // Otherwise the editor opens without it.
            if (context != null && context.Layout != null && context.Layout.Document != null)
                edit.Report = context.Layout.Document.Report;
            // Every editor in this form is opened with ConstList set to null.
            edit.ConstList = null;
            // The editor receives the same data set text that the value/text conversions use.
            edit.DataSetText = dataSetText;
            if (edit.ShowDialog() == DialogResult.OK)
            {
                comboBoxDocumentMap.Text = edit.Value;
            }
        }
        /// <summary>
        /// Adds one filter row from the expression editor. The row gets the "=" operator and an
        /// empty value for the user to complete in the grid.
        /// </summary>
        private void buttonFiltersAdd_Click(object sender, EventArgs e)
        {
            // Add a filter
            EditExpression edit = new EditExpression();
            edit.InitialValue = "= ";
            if (context != null && context.Layout != null && context.Layout.Document != null)
                edit.Report = context.Layout.Document.Report;
            edit.ConstList = null;
            edit.DataSetText = dataSetText;
            // OK with an empty result or a bare "=" (the untouched initial value) adds no row.
            if (edit.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(edit.Value) && edit.Value.Trim() != "=")
            {
                // Index of the row to fill. Each branch below overwrites the initial 0.
                int row = 0;
                if (dataGridViewFilters.SelectedCells.Count > 0)
                {
                    // The new row goes directly after the selected row. With no selection it is
                    // appended.
                    row = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
                    // Example: with a cell in row 1 of rows [A,B,C] selected, row becomes 2 and
                    // the empty row lands between B and C, giving [A,B,new,C].
                    dataGridViewFilters.Rows.Insert(row, new object[] { });
                }
                else
                    row = dataGridViewFilters.Rows.Add();

                // The row is looked up again by index, because Insert and Add leave all of its
                // cells empty until they are set here.
                DataGridViewRow dgr = dataGridViewFilters.Rows[row];
                dgr.Cells["FiltersExpression"].Value = edit.Value;
                // "=" must stay one of the FiltersOperator items, or the combo cell rejects it.
                dgr.Cells["FiltersOperator"].Value = "=";
                // The Value cell is selected so the user can enter the value next.
                dgr.Cells["FiltersValue"].Selected = true;
            }
        }
        /// <summary>
        /// MultiSelect is off, so SelectedCells holds at most one cell and its row is the one
        /// removed. An empty grid with no selection is left alone.
        /// </summary>
        private void buttonFiltersDelete_Click(object sender, EventArgs e)
        {
            // Delete selected row or last row
            if (dataGridViewFilters.SelectedCells.Count > 0)
                dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
            else if (dataGridViewFilters.Rows.Count > 0)
                dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
        }
        /// <summary>
        /// The guard stops the last row from moving. In a one-row grid the index is already
        /// Rows.Count - 1, so nothing happens.
        /// </summary>
        private void buttonFiltersDown_Click(object sender, EventArgs e)
        {
            // Move row down
            if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1)
            {
                int oldRow = dataGridViewFilters.SelectedCells[0].RowIndex;
                int newRow = oldRow + 1;
                // The cell reference survives Remove and Insert because the same row object is
                // reinserted. Selecting it again puts the selection back on the moved row.
                DataGridViewCell selected = dataGridViewFilters.SelectedCells[0];
                DataGridViewRow row = dataGridViewFilters.Rows[oldRow];
                // After Remove the rows below close up by one, so inserting at oldRow + 1 places
                // the row after its former successor. Example: B selected in [A,B,C] gives
                // [A,C,B].
                dataGridViewFilters.Rows.Remove(row);
                dataGridViewFilters.Rows.Insert(newRow, row);
                selected.Selected = true;
            }
        }
        /// <summary>
        /// Replaces the selected Expression or Value cell with whatever the editor returns,
        /// including an empty string. The row is never removed here.
        /// </summary>
        private void buttonFiltersExpression_Click(object sender, EventArgs e)
        {
            // Edit filter's expression or value
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                // The operator column is a combo and is edited in place, not through the
                // expression editor.
                if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 ||
                    dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
                {
                    EditExpression edit = new EditExpression();
                    // Cells of a row created by the add button start as null, for example the
                    // Value cell, so the editor starts from "= ".
                    if (dataGridViewFilters.SelectedCells[0].Value == null)
                        edit.InitialValue = "= ";
                    else
                        edit.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
                    if (context != null && context.Layout != null && context.Layout.Document != null)
                        edit.Report = context.Layout.Document.Report;
                    edit.ConstList = null;
                    edit.DataSetText = dataSetText;
                    if (edit.ShowDialog() == DialogResult.OK)
                    {
                        dataGridViewFilters.SelectedCells[0].Value = edit.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Row 0 cannot move up. Example: C selected in [A,B,C] is removed, leaving [A,B], and
        /// inserted at index 1, giving [A,C,B].
        /// </summary>
        private void buttonFiltersUp_Click(object sender, EventArgs e)
        {
            // Move row up
            if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0)
            {
                int oldRow = dataGridViewFilters.SelectedCells[0].RowIndex;
                int newRow = oldRow - 1;
                DataGridViewCell selected = dataGridViewFilters.SelectedCells[0];
                DataGridViewRow row = dataGridViewFilters.Rows[oldRow];
                dataGridViewFilters.Rows.Remove(row);
                dataGridViewFilters.Rows.Insert(newRow, row);
                selected.Selected = true;
            }
        }
        /// <summary>
        /// Unlike the filter and sort add buttons, a new grouping expression is appended at the end
        /// whatever is selected. The order can then be changed with the up and down buttons.
        /// </summary>
        private void buttonGroupOnAdd_Click(object sender, EventArgs e)
        {
            // Add group on expression
            EditExpression edit = new EditExpression();
            edit.InitialValue = "= ";
            if (context != null && context.Layout != null && context.Layout.Document != null)
                edit.Report = context.Layout.Document.Report;
            edit.ConstList = null;
            edit.DataSetText = dataSetText;
            if (edit.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(edit.Value) && edit.Value.Trim() != "=")
            {
                // Rows.Add returns the index of the appended row, which here is the last one.
                int row = dataGridViewGroupOn.Rows.Add();
                DataGridViewRow dgr = dataGridViewGroupOn.Rows[row];
                dgr.Cells["GroupOnExpression"].Value = edit.Value;
                // The group-on grid is EditProgrammatically, so expressions change only through
                // the editor buttons.
                dgr.Cells[0].Selected = true;
            }
        }
        /// <summary>
        /// Removing the only grouping expression of a Group, ColumnGrouping or RowGrouping makes
        /// the OK check in FormClosing fail until a new one is added.
        /// </summary>
        private void buttonGroupOnDelete_Click(object sender, EventArgs e)
        {
            // Delete selected row or last row
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
                dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
            else if (dataGridViewGroupOn.Rows.Count > 0)
                dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.Rows.Count - 1);
        }
        /// <summary>
        /// Edits the selected grouping expression. Because the grid is EditProgrammatically, this
        /// button and the add button are the only ways to set expression text.
        /// </summary>
        private void buttonGroupOnExpression_Click(object sender, EventArgs e)
        {
            // Edit group on expression
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
            {
                EditExpression edit = new EditExpression();
                // An empty string is treated like null, so a blank cell also starts from "= ".
                if (dataGridViewGroupOn.SelectedCells[0].Value == null || dataGridViewGroupOn.SelectedCells[0].Value.ToString() == "")
                    edit.InitialValue = "= ";
                else
                    edit.InitialValue = dataGridViewGroupOn.SelectedCells[0].Value.ToString();
                if (context != null && context.Layout != null && context.Layout.Document != null)
                    edit.Report = context.Layout.Document.Report;
                edit.ConstList = null;
                edit.DataSetText = dataSetText;
                if (edit.ShowDialog() == DialogResult.OK)
                {
                    // Clearing the expression, or leaving only "=", deletes the row rather than
                    // storing a blank grouping expression.
                    if (edit.Value.Trim() == "" || edit.Value.Trim() == "=")
                        dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
                    else
                        dataGridViewGroupOn.SelectedCells[0].Value = edit.Value;
                }
            }
        }
        /// <summary>
        /// Setting DialogResult on a modal form starts the close, so the FormClosing checks run
        /// next.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // buttonOK also carries DialogResult.OK from the designer. Either way, closing goes
            // through FormClosing, which may cancel it.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// The editor always starts from "= " instead of the current parent text, so opening it
        /// replaces rather than edits the existing value.
        /// </summary>
        private void buttonParentGroup_Click(object sender, EventArgs e)
        {
            // Edit Parent grouping expression
            EditExpression edit = new EditExpression();
            edit.InitialValue = "= ";
            if (context != null && context.Layout != null && context.Layout.Document != null)
                edit.Report = context.Layout.Document.Report;
            edit.ConstList = null;
            edit.DataSetText = dataSetText;
            // This combo is hidden in the designer, but its text is still loaded and saved.
            if (edit.ShowDialog() == DialogResult.OK)
            {
                comboBoxParentGroup.Text = edit.Value;
            }
        }
        /// <summary>
        /// Adds a sort row after the selected row, or at the end when nothing is selected. The
        /// expression comes from the editor and the direction starts as ascending.
        /// </summary>
        private void buttonSortingAdd_Click(object sender, EventArgs e)
        {
            // Add sort by expression
            EditExpression edit = new EditExpression();
            edit.InitialValue = "= ";
            if (context != null && context.Layout != null && context.Layout.Document != null)
                edit.Report = context.Layout.Document.Report;
            edit.ConstList = null;
            edit.DataSetText = dataSetText;
            if (edit.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(edit.Value) &&
                edit.Value.Trim() != "=")
            {
                int row = 0;
                if (dataGridViewSorting.SelectedCells.Count > 0)
                {
                    // Same placement rule as the filter grid: the row index after the selected
                    // cell's row.
                    row = dataGridViewSorting.SelectedCells[0].RowIndex + 1;
                    dataGridViewSorting.Rows.Insert(row, new object[] { });
                }
                else
                    row = dataGridViewSorting.Rows.Add();

                DataGridViewRow dgr = dataGridViewSorting.Rows[row];
                dgr.Cells["SortingExpression"].Value = edit.Value;
                // The localized ascending text is one of the Items LoadData put into the direction
                // column, so the combo cell accepts it.
                dgr.Cells["SortingDirection"].Value = ascending;
                dgr.Cells["SortingDirection"].Selected = true;
            }
        }
        /// <summary>
        /// Deletes the selected sort row, or the last row when nothing is selected. An empty grid
        /// is left alone.
        /// </summary>
        private void buttonSortingDelete_Click(object sender, EventArgs e)
        {
            // Delete selected row or last row
            if (dataGridViewSorting.SelectedCells.Count > 0)
                dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.SelectedCells[0].RowIndex);
            else if (dataGridViewSorting.Rows.Count > 0)
                dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.Rows.Count - 1);
        }
        /// <summary>
        /// Same remove-and-reinsert move as in the filter grid. The last row cannot move down.
        /// </summary>
        private void buttonSortingDown_Click(object sender, EventArgs e)
        {
            // Move row down
            if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1)
            {
                int oldRow = dataGridViewSorting.SelectedCells[0].RowIndex;
                int newRow = oldRow + 1;
                DataGridViewCell selected = dataGridViewSorting.SelectedCells[0];
                DataGridViewRow row = dataGridViewSorting.Rows[oldRow];
                dataGridViewSorting.Rows.Remove(row);
                dataGridViewSorting.Rows.Insert(newRow, row);
                selected.Selected = true;
            }
        }
        /// <summary>
        /// Only column 0, the expression, opens the editor. The direction is picked in its combo
        /// cell.
        /// </summary>
        private void buttonSortingExpression_Click(object sender, EventArgs e)
        {
            // Edit sort by expression
            if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].ColumnIndex == 0)
            {
                EditExpression edit = new EditExpression();
                // A null cell starts the editor from "= ". Unlike the group-on editor, an empty
                // string is passed through unchanged.
                if (dataGridViewSorting.SelectedCells[0].Value == null)
                    edit.InitialValue = "= ";
                else
                    edit.InitialValue = dataGridViewSorting.SelectedCells[0].Value.ToString();
                if (context != null && context.Layout != null && context.Layout.Document != null)
                    edit.Report = context.Layout.Document.Report;
                edit.ConstList = null;
                edit.DataSetText = dataSetText;
                if (edit.ShowDialog() == DialogResult.OK)
                {
                    dataGridViewSorting.SelectedCells[0].Value = edit.Value;
                }
            }
        }
        /// <summary>
        /// Moves the selected sort row up one place. Because SaveData writes sort rows in grid
        /// order, this changes sort priority.
        /// </summary>
        private void buttonSortingUp_Click(object sender, EventArgs e)
        {
            // Move row up
            if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0)
            {
                int oldRow = dataGridViewSorting.SelectedCells[0].RowIndex;
                int newRow = oldRow - 1;
                DataGridViewCell selected = dataGridViewSorting.SelectedCells[0];
                DataGridViewRow row = dataGridViewSorting.Rows[oldRow];
                dataGridViewSorting.Rows.Remove(row);
                dataGridViewSorting.Rows.Insert(newRow, row);
                selected.Selected = true;
            }
        }
        /// <summary>
        /// Edits the conditional-hidden expression. The button is only enabled while the expression
        /// radio button is checked.
        /// </summary>
        private void buttonVisibilityExpression_Click(object sender, EventArgs e)
        {
            // Edit hidden expression
            EditExpression edit = new EditExpression();
            // An empty text box starts the editor from "= ".
            if (textBoxVisibilityExpression.Text == null || textBoxVisibilityExpression.Text == "")
                edit.InitialValue = "= ";
            else
                edit.InitialValue = textBoxVisibilityExpression.Text;
            if (context != null && context.Layout != null && context.Layout.Document != null)
                edit.Report = context.Layout.Document.Report;
            edit.ConstList = null;
            edit.DataSetText = dataSetText;
            // Cancel keeps the current text. OK either replaces it or clears it, as decided below.
            if (edit.ShowDialog() == DialogResult.OK)
            {
                // A bare "=" clears the text box so that it is not saved as a condition.
                if (edit.Value.Trim() != "=")
                {
                    textBoxVisibilityExpression.Text = edit.Value;
                }
                else
                    textBoxVisibilityExpression.Text = "";
            }
        }
        /// <summary>
        /// This handles Click, not CheckedChanged, so it runs only on user clicks. LoadData enables
        /// the combo itself.
        /// </summary>
        private void checkBoxVisibilityCanBeToggled_Click(object sender, EventArgs e)
        {
            // The Click event fires after the check state has toggled, so the combo follows the
            // new state.
            comboBoxReportItem.Enabled = checkBoxVisibilityCanBeToggled.Checked;
        }
        /// <summary>
        /// Details may have no grouping expressions. Group, ColumnGrouping and RowGrouping need at
        /// least one. With no target set at all, this returns true.
        /// </summary>
        private bool CheckGroupGroupingNotEmpty()
        {
            // Example: a Details target with zero group-on rows passes, while a Group target with
            // zero rows fails and FormClosing shows the "cannot be empty" message.
            if (group != null || columnGrouping != null || rowGrouping != null)
                if (dataGridViewGroupOn.Rows.Count == 0)
                    return false;
            return true;
        }
        /// <summary>
        /// Normalizes the typed name with the same Simple_CLS_Compliant_Normalizator call SaveData
        /// uses, so the name checked is the one that would be stored. The target's current Grouping
        /// goes along with it and is null when the target has none.
        /// </summary>
        private bool CheckGroupNameIsUnique()
        {
            // Stays null when no target is set, or when a column or row grouping lacks its dynamic
            // part.
            Grouping grouping = null;
            if (group != null)
                grouping = group.Grouping;
            else if (details != null)
            {
                grouping = details.Grouping;
                // Details with no group-on rows skip the name check, because SaveData then sets
                // details.Grouping to null and no name is stored.
                if (dataGridViewGroupOn.Rows.Count == 0)
                    return true;
            }
            else if (columnGrouping != null && columnGrouping.DynamicColumns != null)
                grouping = columnGrouping.DynamicColumns.Grouping;
            else if (rowGrouping != null && rowGrouping.DynamicRows != null)
                grouping = rowGrouping.DynamicRows.Grouping;
            // Context must be set before OK is pressed: it is dereferenced here without a null
            // check.
            if (!context.Layout.Document.CheckGroupNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(textBoxName.Text, true), grouping))
                return false;
            // Reached only when the document reports the name as unique.
            return true;
        }
        /// <summary>
        /// The data is loaded on Shown rather than in the constructor, so targets set through the
        /// properties after construction are in place.
        /// </summary>
        private void GroupingSortingProperties_Shown(object sender, EventArgs e)
        {
            // Shown fires only the first time the form is displayed, so LoadData runs once per
            // form instance.
            LoadData();
        }
        /// <summary>
        /// Tests the targets in the same order as SaveData and reads the first one that is set. The
        /// grids are appended to and never cleared, so LoadData must run only once on a form.
        /// </summary>
        private void LoadData()
        {
            // All three stay null when no target is set. The General, Filters and Sorting sections
            // then keep their designer defaults.
            Grouping grouping = null;
            Sorting sorting = null;
            Visibility visibility = null;
            if (group != null)
            {
                grouping = group.Grouping;
                sorting = group.Sorting;
                visibility = group.Visibility;
                // A missing footer (or header) shows the box unchecked. SaveData writes the flag
                // back only to a part that exists.
                checkBoxRepeatGroupFooter.Checked = group.Footer != null && group.Footer.RepeatOnNewPage;
                checkBoxRepeatGroupHeader.Checked = group.Header != null && group.Header.RepeatOnNewPage;
                // The repeat checkboxes appear only for table groups. The footer one is hidden for
                // the CyraVex render type.
                checkBoxRepeatGroupFooter.Visible = reportLayout.Document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex ? false : true;
                // The header box is shown for every render type.
                checkBoxRepeatGroupHeader.Visible = true;
            }
            else if (details != null)
            {
                grouping = details.Grouping;
                sorting = details.Sorting;
                visibility = details.Visibility;
            }
            else if (columnGrouping != null)
            {
                // Column groupings read all three objects from DynamicColumns.
                grouping = columnGrouping.DynamicColumns.Grouping;
                sorting = columnGrouping.DynamicColumns.Sorting;
                visibility = columnGrouping.DynamicColumns.Visibility;
                // Only column and row groupings show the fixed-header checkbox. Column groupings
                // also hide both page-break checkboxes, but their values are still written back by
                // SaveData.
                checkBoxGroupHeaderVisible.Visible = true;
                // FixedHeader maps to the checkbox only for column and row groupings. SaveData
                // writes it back only for those targets.
                checkBoxGroupHeaderVisible.Checked = columnGrouping.FixedHeader;
                checkBoxPageBreakAtStart.Visible = false;
                checkBoxPageBreakAtEnd.Visible = false;
            }
            else if (rowGrouping != null)
            {
                // Row groupings keep their page-break boxes visible, unlike column groupings.
                grouping = rowGrouping.DynamicRows.Grouping;
                sorting = rowGrouping.DynamicRows.Sorting;
                visibility = rowGrouping.DynamicRows.Visibility;
                checkBoxGroupHeaderVisible.Visible = true;
                checkBoxGroupHeaderVisible.Checked = rowGrouping.FixedHeader;
            }

            // Null for a Details target without a Grouping, so name, labels, group-on rows, flags
            // and filters load nothing.
            if (grouping != null)
            {
                // General tab
                textBoxName.Text = grouping.Name;
                // Template values are shown in text form via ConvertValues2Texts. SaveData
                // converts them back with ConvertTexts2Values, so every field loaded this way must
                // be saved the same way.
                comboBoxDocumentMap.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, grouping.Label);
                comboBoxParentGroup.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, grouping.Parent);
                // Expressions load in stored order, and SaveData writes them back in grid order,
                // so an untouched list keeps its order.
                foreach (string groupExpression in grouping.GroupExpressions)
                {
                    int row = dataGridViewGroupOn.Rows.Add();
                    dataGridViewGroupOn.Rows[row].Cells["GroupOnExpression"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, groupExpression);
                }
                // These three flags come straight from the Grouping and keep their designer
                // defaults when there is none.
                checkBoxPageBreakAtStart.Checked = grouping.PageBreakAtStart;
                checkBoxPageBreakAtEnd.Checked = grouping.PageBreakAtEnd;
                this.chxKeepTogether.Checked = grouping.KeepTogether;
            }
            // A missing grouping or an empty name falls back to "Group".
            if (string.IsNullOrEmpty(textBoxName.Text))
                textBoxName.Text = "Group";

            // Add Document Map and Parent grouping
            foreach (string field in context.Layout.Document.GetFieldSymbolsList(dataSetText, ""))
            {
                // Both combos get the same field symbols after their Text has been set. Only the
                // item lists change, and the loaded text stays.
                comboBoxDocumentMap.Items.Add(field);
                comboBoxParentGroup.Items.Add(field);
            }

            // Filters tab
            if (grouping != null && grouping.Filters != null)
            {
                // Each stored Filter becomes one grid row: converted expression, operator text,
                // and converted first value.
                foreach (Filter filter in grouping.Filters)
                {
                    int row = dataGridViewFilters.Rows.Add();
                    dataGridViewFilters.Rows[row].Cells["FiltersExpression"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, filter.FilterExpression);
                    // Holds the operator text. It keeps its initial value when the enum value has
                    // no case below.
                    string op = "";
                    // This switch, the FiltersOperator item list and the reverse switch in
                    // SaveData must stay in step. An operator with no case here shows an empty
                    // cell, which SaveData then writes back as Equal.
                    switch (filter.Operator)
                    {
                        case OperatorEnum.Equal:
                            op = "=";
                            break;
                        case OperatorEnum.Like:
                            op = "Like";
                            break;
                        case OperatorEnum.NotEqual:
                            op = "!=";
                            break;
                        case OperatorEnum.GreaterThan:
                            op = ">";
                            break;
                        case OperatorEnum.GreaterThanOrEqual:
                            op = ">=";
                            break;
                        case OperatorEnum.LessThan:
                            op = "<";
                            break;
                        case OperatorEnum.LessThanOrEqual:
                            op = "<=";
                            break;
                        // The N and percent operators use spaced text that must match the
                        // FiltersOperator items and the SaveData switch character for character.
                        case OperatorEnum.TopN:
                            op = "Top N";
                            break;
                        case OperatorEnum.BottomN:
                            op = "Bottom N";
                            break;
                        case OperatorEnum.TopPercent:
                            op = "Top %";
                            break;
                        case OperatorEnum.BottomPercent:
                            op = "Bottom %";
                            break;
                        case OperatorEnum.In:
                            op = "In";
                            break;
                        case OperatorEnum.Between:
                            op = "Between";
                            break;
                    }
                    dataGridViewFilters.Rows[row].Cells["FiltersOperator"].Value = op;
                    // Only the first filter value is shown. SaveData rebuilds each filter with at
                    // most that one value, so further values of an In or Between filter are not
                    // kept.
                    if (filter.FilterValues.Count > 0)
                    {
                        // Filters with no values leave the Value cell null.
                        dataGridViewFilters.Rows[row].Cells["FiltersValue"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, filter.FilterValues[0]);
                    }
                }
            }

            // Sorting tab
            DataGridViewComboBoxColumn direction = dataGridViewSorting.Columns["SortingDirection"] as DataGridViewComboBoxColumn;
            // The as-cast gives null if the column is not a combo column, and then Items are left
            // as designed.
            if (direction != null)
            {
                // Items are refilled with the localized strings so that the values written below
                // are among the combo cell's Items. The grid reports any other value as a data
                // error.
                direction.Items.Clear();
                // Ascending is added first, so it is the first item in each direction combo.
                direction.Items.Add(ascending);
                direction.Items.Add(descending);
            }
            // A Sorting with a null SortByCollection loads no rows.
            if (sorting != null && sorting.SortByCollection != null)
            {
                foreach (SortBy sortBy in sorting.SortByCollection)
                {
                    int row = dataGridViewSorting.Rows.Add();
                    dataGridViewSorting.Rows[row].Cells["SortingExpression"].Value = reportLayout.Document.ConvertValues2Texts(dataSetText, sortBy.SortExpression);
                    // Only Descending shows the descending text. Any other stored direction shows
                    // ascending.
                    if (sortBy.Direction == DirectionEnum.Descending)
                        dataGridViewSorting.Rows[row].Cells["SortingDirection"].Value = descending;
                    else
                        dataGridViewSorting.Rows[row].Cells["SortingDirection"].Value = ascending;
                }
            }

            // Visibility tab
            if (visibility != null)
            {
                // A non-empty expression takes precedence over Hidden. The text box and button are
                // enabled here because setting Checked in code does not raise the radio button's
                // Click handler.
                if (visibility.Expression != null && visibility.Expression != "")
                {
                    // The radio group is set by the Checked assignments. Only the expression
                    // branch enables the text box and editor button here.
                    radioButtonVisibilityExpression.Checked = true;
                    textBoxVisibilityExpression.Enabled = true;
                    buttonVisibilityExpression.Enabled = true;
                    textBoxVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(dataSetText, visibility.Expression);
                }
                else if (visibility.Hidden)
                    radioButtonVisibilityHidden.Checked = true;
                else
                    radioButtonVisibilityVisible.Checked = true;
                // Setting Checked in code does not raise the checkbox Click handler, so the combo
                // is enabled here directly.
                if (visibility.ToggleItem != null && visibility.ToggleItem != "")
                {
                    // The checkbox and combo start unchecked and disabled from the designer, so an
                    // empty ToggleItem leaves both that way.
                    checkBoxVisibilityCanBeToggled.Checked = true;
                    comboBoxReportItem.Enabled = true;
                    comboBoxReportItem.Text = visibility.ToggleItem;
                }
            }
            // The items are added after Text is set. A toggle item not in this list still appears
            // as typed text.
            if (visibilityToggleItems != null)
                foreach (string s in visibilityToggleItems)
                    comboBoxReportItem.Items.Add(s);
        }
        /// <summary>
        /// Localizes captions through CyraVex.Resources.Text. OK and Cancel use Get, and every
        /// other string uses GetLocal with this assembly. Field labels get a colon appended in
        /// code.
        /// </summary>
        private void LoadTextResources()
        {
            buttonOK.Text = CyraVex.Resources.Text.Get("OK");
            buttonCancel.Text = CyraVex.Resources.Text.Get("CANCEL");

            expression = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");
            // Runs from the constructor, so both direction texts are set before LoadData fills the
            // direction column on Shown.
            ascending = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Ascending");
            descending = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Descending");

            // The form caption is replaced here, overriding the designer's Text.
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableGroupingSortingProperties");

            // General tab
            this.tabPageGeneral.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
            // The colon is appended here, so the resource text is expected without it.
            this.labelName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
            this.labelGroupOn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupOn") + ":";
            this.GroupOnExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
            this.labelDocumentMap.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
            this.labelParentGroup.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ParentGroup") + ":";
            this.checkBoxPageBreakAtStart.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreakAtStart");
            this.checkBoxPageBreakAtEnd.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreakAtEnd");
            this.chxKeepTogether.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Property.Layout.KeepTogether.Description");
            this.checkBoxRepeatGroupHeader.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableGroupingSortingProperties.RepeatGroupHeader");
            this.checkBoxRepeatGroupFooter.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableGroupingSortingProperties.RepeatGroupFooter");
            this.checkBoxGroupHeaderVisible.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableGroupingSortingProperties.GroupHeaderShouldRemainVisibleWhileScrolling");

            // Filters tab
            this.tabPageFilters.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Filters");
            this.labelFilterGrid.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
            this.FiltersExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
            this.FiltersOperator.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
            this.FiltersValue.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");

            // Sorting tab
            this.tabPageSorting.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Sorting");
            this.labelSortOn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.SortOn") + ":";
            this.SortingExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
            this.SortingDirection.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Direction");

            // Visibility tab
            this.tabPageVisibility.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
            this.labelInitialVisibility.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
            this.radioButtonVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visible");
            this.radioButtonVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
            this.radioButtonVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
            this.checkBoxVisibilityCanBeToggled.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");
            this.labelReportItem.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
        }
        /// <summary>
        /// Enables the expression text box and its editor button. SaveData reads the text only
        /// while this radio button is checked.
        /// </summary>
        private void radioButtonVisibilityExpression_Click(object sender, EventArgs e)
        {
            textBoxVisibilityExpression.Enabled = true;
            buttonVisibilityExpression.Enabled = true;
        }
        /// <summary>
        /// Disables the expression controls but keeps their text. SaveData clears the stored
        /// expression for this choice.
        /// </summary>
        private void radioButtonVisibilityHidden_Click(object sender, EventArgs e)
        {
            textBoxVisibilityExpression.Enabled = false;
            buttonVisibilityExpression.Enabled = false;
        }
        /// <summary>
        /// Same as the Hidden handler. SaveData then stores Hidden as false and clears the
        /// expression.
        /// </summary>
        private void radioButtonVisibilityVisible_Click(object sender, EventArgs e)
        {
            textBoxVisibilityExpression.Enabled = false;
            buttonVisibilityExpression.Enabled = false;
        }
        /// <summary>
        /// Called only from FormClosing after both checks pass. It tests targets in the same order
        /// as LoadData and changes the target objects in place, creating any missing Grouping,
        /// Sorting or Visibility first.
        /// </summary>
        private void SaveData()
        {
            Grouping grouping = null;
            Sorting sorting = null;
            Visibility visibility = null;
            // Group, ColumnGrouping and RowGrouping always end up with a Grouping. Only Details
            // can lose it.
            if (group != null)
            {
                // An existing Grouping is reused, so fields not edited here keep their values.
                if (group.Grouping == null)
                    group.Grouping = new Grouping();
                // Sorting is created only when there are sort rows. Grouping and Visibility are
                // always created so the writes below have a target.
                if (dataGridViewSorting.Rows.Count > 0 && group.Sorting == null)
                    group.Sorting = new Sorting();
                if (group.Visibility == null)
                    group.Visibility = new Visibility();
                grouping = group.Grouping;
                sorting = group.Sorting;
                visibility = group.Visibility;
            }
            else if (details != null)
            {
                // A Grouping is created for Details only when at least one group-on row exists.
                if (dataGridViewGroupOn.Rows.Count > 0 && details.Grouping == null)
                    details.Grouping = new Grouping();
                // With no group-on rows the details Grouping is dropped entirely, so for details
                // the name, labels, filters, page breaks and keep-together are only saved when at
                // least one grouping expression exists.
                if (dataGridViewGroupOn.Rows.Count == 0)
                    details.Grouping = null;
                if (dataGridViewSorting.Rows.Count > 0 && details.Sorting == null)
                    details.Sorting = new Sorting();
                if (details.Visibility == null)
                    details.Visibility = new Visibility();
                grouping = details.Grouping;
                sorting = details.Sorting;
                visibility = details.Visibility;
            }
            else if (columnGrouping != null)
            {
                // The column branch works on DynamicColumns, which must be present.
                if (columnGrouping.DynamicColumns.Grouping == null)
                    columnGrouping.DynamicColumns.Grouping = new Grouping();
                if (dataGridViewSorting.Rows.Count > 0 && columnGrouping.DynamicColumns.Sorting == null)
                    columnGrouping.DynamicColumns.Sorting = new Sorting();
                if (columnGrouping.DynamicColumns.Visibility == null)
                    columnGrouping.DynamicColumns.Visibility = new Visibility();
                grouping = columnGrouping.DynamicColumns.Grouping;
                sorting = columnGrouping.DynamicColumns.Sorting;
                visibility = columnGrouping.DynamicColumns.Visibility;
                // The checkbox is hidden for Group and Details targets, and only column and row
                // groupings write it.
                columnGrouping.FixedHeader = checkBoxGroupHeaderVisible.Checked;
            }
            else if (rowGrouping != null)
            {
                if (rowGrouping.DynamicRows.Grouping == null)
                    rowGrouping.DynamicRows.Grouping = new Grouping();
                if (dataGridViewSorting.Rows.Count > 0 && rowGrouping.DynamicRows.Sorting == null)
                    rowGrouping.DynamicRows.Sorting = new Sorting();
                if (rowGrouping.DynamicRows.Visibility == null)
                    rowGrouping.DynamicRows.Visibility = new Visibility();
                grouping = rowGrouping.DynamicRows.Grouping;
                sorting = rowGrouping.DynamicRows.Sorting;
                visibility = rowGrouping.DynamicRows.Visibility;
                // Same as for columns: FixedHeader comes from the shared header-visible checkbox.
                rowGrouping.FixedHeader = checkBoxGroupHeaderVisible.Checked;
            }

            // Null only for Details with no group-on rows, or when no target is set.
            if (grouping != null)
            {
                // General tab
                grouping.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(textBoxName.Text, true);
                grouping.Label = reportLayout.Document.ConvertTexts2Values(dataSetText, comboBoxDocumentMap.Text);
                grouping.Parent = reportLayout.Document.ConvertTexts2Values(dataSetText, comboBoxParentGroup.Text);
                // Grouping expressions are rebuilt in grid order, so the up and down buttons set
                // the grouping order.
                grouping.GroupExpressions.Clear();
                // Rows come only from LoadData and the add button, which both set the expression,
                // and editing one to blank removes its row, so each cell here holds text.
                foreach (DataGridViewRow row in dataGridViewGroupOn.Rows)
                {
                    grouping.GroupExpressions.Add(reportLayout.Document.ConvertTexts2Values(dataSetText, row.Cells["GroupOnExpression"].Value.ToString()));
                }
            }
            // The repeat flags are written only to an existing header or footer. The checkbox
            // state is otherwise dropped.
            if (group != null)
            {
                // The footer flag is written even when the checkbox was hidden for the CyraVex
                // render type, so the loaded value passes through unchanged.
                if (group.Footer != null)
                    group.Footer.RepeatOnNewPage = checkBoxRepeatGroupFooter.Checked;
                if (group.Header != null)
                    group.Header.RepeatOnNewPage = checkBoxRepeatGroupHeader.Checked;
            }
            if (grouping != null)
            {
                // For column groupings these boxes are hidden but still hold the loaded values, so
                // those values are written back unchanged.
                grouping.PageBreakAtStart = checkBoxPageBreakAtStart.Checked;
                grouping.PageBreakAtEnd = checkBoxPageBreakAtEnd.Checked;
                grouping.KeepTogether = this.chxKeepTogether.Checked;
            }

            // A separate block from the flags above, run under the same condition.
            if (grouping != null)
            {
                // Filters tab
                if (grouping.Filters != null)
                {
                    // Filters are rebuilt from the grid in row order. Rows lacking an expression
                    // or an operator are skipped. A new FilterCollection is created only when a
                    // row qualifies.
                    grouping.Filters.Clear();
                }
                // Example: rows (A, "=", 5) and (B, null operator, 7) save a single Equal filter
                // on A. A collection that existed but has no qualifying rows is left empty.
                foreach (DataGridViewRow row in dataGridViewFilters.Rows)
                {
                    // A row added by the add button always has an operator, but an operator cell
                    // can be null for a row whose loaded operator matched no case.
                    if (row.Cells["FiltersExpression"].Value != null && row.Cells["FiltersOperator"].Value != null)
                    {
                        // Only expression and value are converted back from text. The operator
                        // text is matched as typed.
                        string filterExpression = reportLayout.Document.ConvertTexts2Values(dataSetText, row.Cells["FiltersExpression"].Value.ToString());
                        string filterOperator = row.Cells["FiltersOperator"].Value.ToString();
                        // Equal is the fallback for any operator text not matched below.
                        OperatorEnum op = OperatorEnum.Equal;
                        // Matching is exact and case-sensitive, so the strings must be identical
                        // to the FiltersOperator items.
                        switch (filterOperator)
                        {
                            case "=":
                                op = OperatorEnum.Equal;
                                break;
                            case "Like":
                                op = OperatorEnum.Like;
                                break;
                            case "!=":
                                op = OperatorEnum.NotEqual;
                                break;
                            case ">":
                                op = OperatorEnum.GreaterThan;
                                break;
                            case ">=":
                                op = OperatorEnum.GreaterThanOrEqual;
                                break;
                            case "<":
                                op = OperatorEnum.LessThan;
                                break;
                            case "<=":
                                op = OperatorEnum.LessThanOrEqual;
                                break;
                            case "Top N":
                                op = OperatorEnum.TopN;
                                break;
                            case "Bottom N":
                                op = OperatorEnum.BottomN;
                                break;
                            case "Top %":
                                op = OperatorEnum.TopPercent;
                                break;
                            case "Bottom %":
                                op = OperatorEnum.BottomPercent;
                                break;
                            case "In":
                                op = OperatorEnum.In;
                                break;
                            case "Between":
                                op = OperatorEnum.Between;
                                break;
                        }
                        // The Filter is built with its converted expression and operator. Values
                        // are then set from the grid.
                        Filter filter = new Filter(filterExpression, op);
                        // The values are cleared so that each saved filter holds only the single
                        // value taken from the grid.
                        filter.FilterValues.Clear();
                        // A null Value cell, as in a newly added row, saves the filter with no
                        // values.
                        if (row.Cells["FiltersValue"].Value != null)
                        {
                            string filterValue = reportLayout.Document.ConvertTexts2Values(dataSetText, row.Cells["FiltersValue"].Value.ToString());
                            // If the value converts to an empty string, the filter is saved with
                            // no values.
                            if (filterValue != "")
                                filter.FilterValues.Add(filterValue);
                        }
                        // The collection is created lazily, so a Grouping with no filters and no
                        // qualifying rows keeps a null Filters.
                        if (grouping.Filters == null)
                            grouping.Filters = new FilterCollection();
                        // Filters are added in grid row order, so the up and down buttons set
                        // their order.
                        grouping.Filters.Add(filter);
                    }
                }
            }
            // The existing sort list is cleared even when the grid is empty, so deleting every row
            // leaves an empty list on the existing Sorting object.
            if (sorting != null && sorting.SortByCollection != null)
            {
                // Sorting tab
                sorting.SortByCollection.Clear();
            }
            // Each target branch above creates Sorting when the grid has rows, so sorting is set
            // here for any chosen target.
            if (dataGridViewSorting.Rows.Count > 0)
            {
                // The Sorting created above may come without a list, so one is created here before
                // adding.
                if (sorting.SortByCollection == null)
                    sorting.SortByCollection = new List<SortBy>();
                // Sort rows are written in grid order, which sets sort priority.
                foreach (DataGridViewRow row in dataGridViewSorting.Rows)
                {
                    // Rows with a null expression or direction are skipped. Rows from the add
                    // button and from LoadData always have both.
                    if (row.Cells["SortingExpression"].Value != null && row.Cells["SortingDirection"].Value != null)
                    {
                        string sortByExpression = reportLayout.Document.ConvertTexts2Values(dataSetText, row.Cells["SortingExpression"].Value.ToString());
                        // The raw combo text is compared below, not an index.
                        string sortByDirection = row.Cells["SortingDirection"].Value.ToString();
                        DirectionEnum direction = DirectionEnum.Ascending;
                        // Example: a row showing the localized descending text saves Descending.
                        // Any other text, including ascending, saves Ascending.
                        if (sortByDirection == descending)
                            direction = DirectionEnum.Descending;
                        // Each qualifying row becomes one SortBy with the converted expression.
                        sorting.SortByCollection.Add(new SortBy(sortByExpression, direction));
                    }
                }
            }

            // Visibility tab
            if (radioButtonVisibilityExpression.Checked)
            {
                // Hidden keeps its previous value when an expression is chosen. Only the two
                // branches below assign it.
                visibility.Expression = reportLayout.Document.ConvertTexts2Values(dataSetText, textBoxVisibilityExpression.Text);
            }
            else if (radioButtonVisibilityHidden.Checked)
            {
                // Clearing Expression keeps a stale expression from overriding Hidden, which
                // LoadData gives precedence to.
                visibility.Hidden = true;
                visibility.Expression = null;
            }
            else
            {
                // Visible stores Hidden as false and drops any expression.
                visibility.Hidden = false;
                visibility.Expression = null;
            }
            // The toggle item is saved only when the checkbox is ticked and a report item is
            // named. Otherwise it is cleared.
            if (checkBoxVisibilityCanBeToggled.Checked && comboBoxReportItem.Text != null && comboBoxReportItem.Text != "")
                visibility.ToggleItem = comboBoxReportItem.Text;
            else
                visibility.ToggleItem = null;
        }
        /// <summary>
        /// Recomputes the row buttons' Enabled state from the three grids' current selections. It
        /// runs from the constructor, from each grid's SelectionChanged and when the Filters tab is
        /// entered.
        /// </summary>
        private void SetEnabledButtons()
        {
            // Group on
            buttonGroupOnExpression.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0;
            // Example: a selection in row 0 disables Up and one in the last row disables Down.
            // With a single row both stay disabled while Delete and Edit remain enabled.
            btnGroupOnUp.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0 && dataGridViewGroupOn.SelectedCells[0].RowIndex > 0;
            btnGroupOnDown.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0 && dataGridViewGroupOn.SelectedCells[0].RowIndex < dataGridViewGroupOn.Rows.Count - 1;
            buttonGroupOnDelete.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0;

            // Filters
            buttonFiltersAdd.Enabled = dataGridViewGroupOn.RowCount > 0;
            // Only the Expression (0) and Value (2) columns open the expression editor. Column 1
            // is the operator combo.
            buttonFiltersExpression.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
                (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);
            // Same index rules for the filter grid. MultiSelect is off, so SelectedCells[0] is the
            // only selected cell.
            buttonFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0;
            buttonFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1;
            buttonFiltersDelete.Enabled = dataGridViewFilters.SelectedCells.Count > 0;

            // Sorting
            buttonSortingExpression.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].ColumnIndex == 0;
            // Sort rows follow the same up and down rules as the other grids.
            buttonSortingUp.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0;
            buttonSortingDown.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1;
            buttonSortingDelete.Enabled = dataGridViewSorting.SelectedCells.Count > 0;
        }

        #endregion

        #region Events

        /// <summary>
        /// Validation runs only when closing with OK. Setting e.Cancel keeps the dialog open with
        /// the user's edits intact. Nothing is written to the template unless both checks pass.
        /// </summary>
        private void TableGroupingSortingProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, Escape and the close box leave DialogResult other than OK, so nothing is
            // checked or written to the target.
            if (DialogResult == DialogResult.OK)
            {
                // The name check runs first, so input that fails both checks shows only the name
                // message.
                if (!CheckGroupNameIsUnique())
                {
                    // The message shows the raw typed name, although the check used its normalized
                    // form.
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupNameIsNotUnique") + ": " + textBoxName.Text);
                    e.Cancel = true;
                }
                else if (!CheckGroupGroupingNotEmpty())
                {
                    // Reached only for Group, ColumnGrouping or RowGrouping targets with an empty
                    // group-on grid.
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupingExpressionCantBeEmpty"));
                    e.Cancel = true;
                }
                else
                {
                    // SaveData runs before UpdateVisibilityToggleItems, so the document refresh
                    // sees the newly written ToggleItem.
                    SaveData();
                    // Without a layout the target is still saved, but the document's toggle items
                    // are not refreshed.
                    if (reportLayout != null)
                        reportLayout.Document.UpdateVisibilityToggleItems();
                }
            }
        }
        /// <summary>
        /// The group-on selection also matters to the Filters tab, since Add filter depends on that
        /// grid having rows.
        /// </summary>
        private void dataGridViewGroupOn_SelectionChanged(object sender, EventArgs e)
        {
            SetEnabledButtons();
        }
        /// <summary>
        /// Keeps the filter buttons in step with the selected cell and its column.
        /// </summary>
        private void dataGridViewFilters_SelectionChanged(object sender, EventArgs e)
        {
            SetEnabledButtons();
        }
        /// <summary>
        /// Keeps the sorting buttons in step with the selected cell and its column.
        /// </summary>
        private void dataGridViewSorting_SelectionChanged(object sender, EventArgs e)
        {
            SetEnabledButtons();
        }
        /// <summary>
        /// Works like the filter and sort moves but removes by index. Example: row 2 in [A,B,C]
        /// gives [A,C,B].
        /// </summary>
        private void btnGroupOnUp_Click(object sender, EventArgs e)
        {
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
            {
                int ix = dataGridViewGroupOn.SelectedCells[0].RowIndex;
                if (ix > 0)
                {
                    // The cell reference is taken before the row is removed, so the reinserted
                    // row's cell can be selected again.
                    DataGridViewCell selected = dataGridViewGroupOn.SelectedCells[0];
                    DataGridViewRow row = dataGridViewGroupOn.Rows[ix];
                    dataGridViewGroupOn.Rows.RemoveAt(ix);
                    dataGridViewGroupOn.Rows.Insert(ix - 1, row);
                    selected.Selected = true;
                }
            }
        }
        /// <summary>
        /// The guard stops the last row from moving down. Example: row 0 in [A,B,C] gives [B,A,C].
        /// </summary>
        private void btnGroupOnDown_Click(object sender, EventArgs e)
        {
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
            {
                int ix = dataGridViewGroupOn.SelectedCells[0].RowIndex;
                if (ix < dataGridViewGroupOn.Rows.Count - 1)
                {
                    DataGridViewCell selected = dataGridViewGroupOn.SelectedCells[0];
                    DataGridViewRow row = dataGridViewGroupOn.Rows[ix];
                    dataGridViewGroupOn.Rows.RemoveAt(ix);
                    dataGridViewGroupOn.Rows.Insert(ix + 1, row);
                    selected.Selected = true;
                }
            }
        }
        private void tabPageSorting_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Entering the Filters tab updates Add filter to reflect any group-on rows added on the
        /// General tab, since it is enabled only while that grid has rows.
        /// </summary>
        private void tabPageFilters_Enter(object sender, EventArgs e)
        {
            SetEnabledButtons();
        }
        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;

        private TabControl tabControl;
        private TabPage tabPageGeneral;
        private TabPage tabPageFilters;
        /// <summary>
        /// Carries DialogResult.OK from the designer, so a click closes the form through
        /// FormClosing.
        /// </summary>
        private Button buttonOK;
        /// <summary>
        /// It is also the form's CancelButton, so Escape closes the form with DialogResult.Cancel
        /// and nothing is saved.
        /// </summary>
        private Button buttonCancel;
        private TabPage tabPageSorting;
        private TabPage tabPageVisibility;
        private Label labelName;
        /// <summary>
        /// Holds one expression column. It is EditProgrammatically, has MultiSelect off and uses
        /// cell selection.
        /// </summary>
        private DataGridView dataGridViewGroupOn;
        private Label labelGroupOn;
        private TextBox textBoxName;
        private Label labelDocumentMap;
        /// <summary>
        /// Hidden in the designer. LoadData shows it only for Group targets and not for the CyraVex
        /// render type.
        /// </summary>
        private CheckBox checkBoxRepeatGroupFooter;
        /// <summary>
        /// Hidden in the designer. LoadData shows it for Group targets.
        /// </summary>
        private CheckBox checkBoxRepeatGroupHeader;
        private CheckBox checkBoxPageBreakAtEnd;
        private CheckBox checkBoxPageBreakAtStart;
        /// <summary>
        /// Hidden in the designer along with its label, yet LoadData fills it and SaveData stores
        /// its text as Parent.
        /// </summary>
        private ComboBox comboBoxParentGroup;
        private Label labelParentGroup;
        private ComboBox comboBoxDocumentMap;
        private Button buttonParentGroup;
        private Button buttonDocumentMap;
        private Label labelFilterGrid;
        /// <summary>
        /// Its columns are Expression, Operator and Value at indexes 0, 1 and 2. The expression
        /// button and SetEnabledButtons rely on those indexes.
        /// </summary>
        private DataGridView dataGridViewFilters;
        private Button buttonFiltersDelete;
        private Button buttonFiltersDown;
        private Button buttonFiltersUp;
        private Button buttonSortingDelete;
        private Button buttonSortingDown;
        private Button buttonSortingUp;
        /// <summary>
        /// Its columns are Expression (index 0) and Direction (index 1). Only index 0 opens the
        /// expression editor.
        /// </summary>
        private DataGridView dataGridViewSorting;
        private Label labelSortOn;
        /// <summary>
        /// Disabled in the designer. It is enabled by the expression radio button or by LoadData
        /// when a stored expression exists.
        /// </summary>
        private TextBox textBoxVisibilityExpression;
        private RadioButton radioButtonVisibilityExpression;
        private RadioButton radioButtonVisibilityHidden;
        /// <summary>
        /// Checked in the designer, so a target without Visibility loads as visible.
        /// </summary>
        private RadioButton radioButtonVisibilityVisible;
        private Label labelInitialVisibility;
        private Button buttonVisibilityExpression;
        /// <summary>
        /// Disabled in the designer until the toggle checkbox is ticked or LoadData finds a stored
        /// ToggleItem.
        /// </summary>
        private ComboBox comboBoxReportItem;
        private Label labelReportItem;
        private CheckBox checkBoxVisibilityCanBeToggled;
        private Button buttonGroupOnExpression;
        private Button buttonGroupOnDelete;
        private Button buttonGroupOnAdd;
        private Button buttonFiltersAdd;
        private Button buttonFiltersExpression;
        private Button buttonSortingExpression;
        private Button buttonSortingAdd;
        private DataGridViewTextBoxColumn FiltersExpression;
        /// <summary>
        /// Its Items list is the set of operator texts the grid accepts, and both operator switches
        /// must match it.
        /// </summary>
        private DataGridViewComboBoxColumn FiltersOperator;
        private DataGridViewTextBoxColumn FiltersValue;
        /// <summary>
        /// Hidden in the designer. LoadData shows it only for column and row groupings.
        /// </summary>
        private CheckBox checkBoxGroupHeaderVisible;
        private DataGridViewTextBoxColumn GroupOnExpression;
        private Button btnGroupOnDown;
        private Button btnGroupOnUp;
        private DataGridViewTextBoxColumn SortingExpression;
        /// <summary>
        /// The designer gives it no items. LoadData fills it with the localized direction texts
        /// before adding rows.
        /// </summary>
        private DataGridViewComboBoxColumn SortingDirection;
        private CheckBox chxKeepTogether;

        /// <summary>
        /// Disposes the components container when present, then lets the base Form dispose itself
        /// and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column Names are used as string keys throughout (for example "FiltersOperator"), and
        /// the FiltersOperator items must match both operator switches.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.tabPageGeneral = new TabPage();
            this.btnGroupOnDown = new Button();
            this.btnGroupOnUp = new Button();
            this.checkBoxGroupHeaderVisible = new CheckBox();
            this.buttonGroupOnDelete = new Button();
            this.buttonGroupOnAdd = new Button();
            this.buttonGroupOnExpression = new Button();
            this.buttonParentGroup = new Button();
            this.buttonDocumentMap = new Button();
            this.checkBoxRepeatGroupFooter = new CheckBox();
            this.checkBoxRepeatGroupHeader = new CheckBox();
            this.checkBoxPageBreakAtEnd = new CheckBox();
            this.checkBoxPageBreakAtStart = new CheckBox();
            this.comboBoxParentGroup = new ComboBox();
            this.labelParentGroup = new Label();
            this.comboBoxDocumentMap = new ComboBox();
            this.labelDocumentMap = new Label();
            this.dataGridViewGroupOn = new DataGridView();
            this.GroupOnExpression = new DataGridViewTextBoxColumn();
            this.labelGroupOn = new Label();
            this.textBoxName = new TextBox();
            this.labelName = new Label();
            this.tabPageVisibility = new TabPage();
            this.comboBoxReportItem = new ComboBox();
            this.labelReportItem = new Label();
            this.checkBoxVisibilityCanBeToggled = new CheckBox();
            this.buttonVisibilityExpression = new Button();
            this.textBoxVisibilityExpression = new TextBox();
            this.radioButtonVisibilityExpression = new RadioButton();
            this.radioButtonVisibilityHidden = new RadioButton();
            this.radioButtonVisibilityVisible = new RadioButton();
            this.labelInitialVisibility = new Label();
            this.tabPageSorting = new TabPage();
            this.buttonSortingExpression = new Button();
            this.buttonSortingAdd = new Button();
            this.buttonSortingDelete = new Button();
            this.buttonSortingDown = new Button();
            this.buttonSortingUp = new Button();
            this.dataGridViewSorting = new DataGridView();
            this.SortingExpression = new DataGridViewTextBoxColumn();
            this.SortingDirection = new DataGridViewComboBoxColumn();
            this.labelSortOn = new Label();
            this.tabPageFilters = new TabPage();
            this.buttonFiltersExpression = new Button();
            this.buttonFiltersAdd = new Button();
            this.buttonFiltersDelete = new Button();
            this.buttonFiltersDown = new Button();
            this.buttonFiltersUp = new Button();
            this.dataGridViewFilters = new DataGridView();
            this.FiltersExpression = new DataGridViewTextBoxColumn();
            this.FiltersOperator = new DataGridViewComboBoxColumn();
            this.FiltersValue = new DataGridViewTextBoxColumn();
            this.labelFilterGrid = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.chxKeepTogether = new CheckBox();
            this.tabControl.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            ((ISupportInitialize)(this.dataGridViewGroupOn)).BeginInit();
            this.tabPageVisibility.SuspendLayout();
            this.tabPageSorting.SuspendLayout();
            ((ISupportInitialize)(this.dataGridViewSorting)).BeginInit();
            this.tabPageFilters.SuspendLayout();
            ((ISupportInitialize)(this.dataGridViewFilters)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Controls.Add(this.tabPageGeneral);
            this.tabControl.Controls.Add(this.tabPageVisibility);
            this.tabControl.Controls.Add(this.tabPageSorting);
            this.tabControl.Controls.Add(this.tabPageFilters);
            this.tabControl.Location = new Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(457, 452);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.BackColor = SystemColors.Control;
            this.tabPageGeneral.Controls.Add(this.chxKeepTogether);
            this.tabPageGeneral.Controls.Add(this.btnGroupOnDown);
            this.tabPageGeneral.Controls.Add(this.btnGroupOnUp);
            this.tabPageGeneral.Controls.Add(this.checkBoxGroupHeaderVisible);
            this.tabPageGeneral.Controls.Add(this.buttonGroupOnDelete);
            this.tabPageGeneral.Controls.Add(this.buttonGroupOnAdd);
            this.tabPageGeneral.Controls.Add(this.buttonGroupOnExpression);
            this.tabPageGeneral.Controls.Add(this.buttonParentGroup);
            this.tabPageGeneral.Controls.Add(this.buttonDocumentMap);
            this.tabPageGeneral.Controls.Add(this.checkBoxRepeatGroupFooter);
            this.tabPageGeneral.Controls.Add(this.checkBoxRepeatGroupHeader);
            this.tabPageGeneral.Controls.Add(this.checkBoxPageBreakAtEnd);
            this.tabPageGeneral.Controls.Add(this.checkBoxPageBreakAtStart);
            this.tabPageGeneral.Controls.Add(this.comboBoxParentGroup);
            this.tabPageGeneral.Controls.Add(this.labelParentGroup);
            this.tabPageGeneral.Controls.Add(this.comboBoxDocumentMap);
            this.tabPageGeneral.Controls.Add(this.labelDocumentMap);
            this.tabPageGeneral.Controls.Add(this.dataGridViewGroupOn);
            this.tabPageGeneral.Controls.Add(this.labelGroupOn);
            this.tabPageGeneral.Controls.Add(this.textBoxName);
            this.tabPageGeneral.Controls.Add(this.labelName);
            this.tabPageGeneral.Location = new Point(4, 22);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new Padding(3);
            this.tabPageGeneral.Size = new Size(449, 426);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            // 
            // btnGroupOnDown
            // 
            this.btnGroupOnDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnGroupOnDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
            this.btnGroupOnDown.Location = new Point(408, 151);
            this.btnGroupOnDown.Name = "btnGroupOnDown";
            this.btnGroupOnDown.Size = new Size(23, 23);
            this.btnGroupOnDown.TabIndex = 7;
            this.btnGroupOnDown.UseVisualStyleBackColor = true;
            this.btnGroupOnDown.Click += new EventHandler(this.btnGroupOnDown_Click);
            // 
            // btnGroupOnUp
            // 
            this.btnGroupOnUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnGroupOnUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
            this.btnGroupOnUp.Location = new Point(408, 122);
            this.btnGroupOnUp.Name = "btnGroupOnUp";
            this.btnGroupOnUp.Size = new Size(23, 23);
            this.btnGroupOnUp.TabIndex = 6;
            this.btnGroupOnUp.UseVisualStyleBackColor = true;
            this.btnGroupOnUp.Click += new EventHandler(this.btnGroupOnUp_Click);
            // 
            // checkBoxGroupHeaderVisible
            // 
            this.checkBoxGroupHeaderVisible.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxGroupHeaderVisible.AutoSize = true;
            this.checkBoxGroupHeaderVisible.Location = new Point(19, 263);
            this.checkBoxGroupHeaderVisible.Name = "checkBoxGroupHeaderVisible";
            this.checkBoxGroupHeaderVisible.Size = new Size(259, 17);
            this.checkBoxGroupHeaderVisible.TabIndex = 12;
            this.checkBoxGroupHeaderVisible.Text = "Group header should remain visible while scrolling";
            this.checkBoxGroupHeaderVisible.UseVisualStyleBackColor = true;
            this.checkBoxGroupHeaderVisible.Visible = false;
            // 
            // buttonGroupOnDelete
            // 
            this.buttonGroupOnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonGroupOnDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
            this.buttonGroupOnDelete.Location = new Point(408, 180);
            this.buttonGroupOnDelete.Name = "buttonGroupOnDelete";
            this.buttonGroupOnDelete.Size = new Size(23, 23);
            this.buttonGroupOnDelete.TabIndex = 8;
            this.buttonGroupOnDelete.UseVisualStyleBackColor = true;
            this.buttonGroupOnDelete.Click += new EventHandler(this.buttonGroupOnDelete_Click);
            // 
            // buttonGroupOnAdd
            // 
            this.buttonGroupOnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonGroupOnAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
            this.buttonGroupOnAdd.Location = new Point(408, 64);
            this.buttonGroupOnAdd.Name = "buttonGroupOnAdd";
            this.buttonGroupOnAdd.Size = new Size(23, 23);
            this.buttonGroupOnAdd.TabIndex = 4;
            this.buttonGroupOnAdd.UseVisualStyleBackColor = true;
            this.buttonGroupOnAdd.Click += new EventHandler(this.buttonGroupOnAdd_Click);
            // 
            // buttonGroupOnExpression
            // 
            this.buttonGroupOnExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonGroupOnExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonGroupOnExpression.Location = new Point(408, 93);
            this.buttonGroupOnExpression.Name = "buttonGroupOnExpression";
            this.buttonGroupOnExpression.Size = new Size(23, 23);
            this.buttonGroupOnExpression.TabIndex = 5;
            this.buttonGroupOnExpression.UseVisualStyleBackColor = true;
            this.buttonGroupOnExpression.Click += new EventHandler(this.buttonGroupOnExpression_Click);
            // 
            // buttonParentGroup
            // 
            this.buttonParentGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonParentGroup.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonParentGroup.Location = new Point(612, 393);
            this.buttonParentGroup.Name = "buttonParentGroup";
            this.buttonParentGroup.Size = new Size(23, 23);
            this.buttonParentGroup.TabIndex = 12;
            this.buttonParentGroup.UseVisualStyleBackColor = true;
            this.buttonParentGroup.Click += new EventHandler(this.buttonParentGroup_Click);
            // 
            // buttonDocumentMap
            // 
            this.buttonDocumentMap.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonDocumentMap.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonDocumentMap.Location = new Point(408, 231);
            this.buttonDocumentMap.Name = "buttonDocumentMap";
            this.buttonDocumentMap.Size = new Size(23, 23);
            this.buttonDocumentMap.TabIndex = 11;
            this.buttonDocumentMap.UseVisualStyleBackColor = true;
            this.buttonDocumentMap.Click += new EventHandler(this.buttonDocumentMap_Click);
            // 
            // checkBoxRepeatGroupFooter
            // 
            this.checkBoxRepeatGroupFooter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxRepeatGroupFooter.AutoSize = true;
            this.checkBoxRepeatGroupFooter.Location = new Point(19, 368);
            this.checkBoxRepeatGroupFooter.Name = "checkBoxRepeatGroupFooter";
            this.checkBoxRepeatGroupFooter.Size = new Size(121, 17);
            this.checkBoxRepeatGroupFooter.TabIndex = 16;
            this.checkBoxRepeatGroupFooter.Text = "Repeat group footer";
            this.checkBoxRepeatGroupFooter.UseVisualStyleBackColor = true;
            this.checkBoxRepeatGroupFooter.Visible = false;
            // 
            // checkBoxRepeatGroupHeader
            // 
            this.checkBoxRepeatGroupHeader.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxRepeatGroupHeader.AutoSize = true;
            this.checkBoxRepeatGroupHeader.Location = new Point(19, 347);
            this.checkBoxRepeatGroupHeader.Name = "checkBoxRepeatGroupHeader";
            this.checkBoxRepeatGroupHeader.Size = new Size(127, 17);
            this.checkBoxRepeatGroupHeader.TabIndex = 15;
            this.checkBoxRepeatGroupHeader.Text = "Repeat group header";
            this.checkBoxRepeatGroupHeader.UseVisualStyleBackColor = true;
            this.checkBoxRepeatGroupHeader.Visible = false;
            // 
            // checkBoxPageBreakAtEnd
            // 
            this.checkBoxPageBreakAtEnd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxPageBreakAtEnd.AutoSize = true;
            this.checkBoxPageBreakAtEnd.Location = new Point(19, 305);
            this.checkBoxPageBreakAtEnd.Name = "checkBoxPageBreakAtEnd";
            this.checkBoxPageBreakAtEnd.Size = new Size(114, 17);
            this.checkBoxPageBreakAtEnd.TabIndex = 14;
            this.checkBoxPageBreakAtEnd.Text = "Page break at end";
            this.checkBoxPageBreakAtEnd.UseVisualStyleBackColor = true;
            // 
            // checkBoxPageBreakAtStart
            // 
            this.checkBoxPageBreakAtStart.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxPageBreakAtStart.AutoSize = true;
            this.checkBoxPageBreakAtStart.Location = new Point(19, 284);
            this.checkBoxPageBreakAtStart.Name = "checkBoxPageBreakAtStart";
            this.checkBoxPageBreakAtStart.Size = new Size(116, 17);
            this.checkBoxPageBreakAtStart.TabIndex = 13;
            this.checkBoxPageBreakAtStart.Text = "Page break at start";
            this.checkBoxPageBreakAtStart.UseVisualStyleBackColor = true;
            // 
            // comboBoxParentGroup
            // 
            this.comboBoxParentGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxParentGroup.FormattingEnabled = true;
            this.comboBoxParentGroup.Location = new Point(93, 399);
            this.comboBoxParentGroup.Name = "comboBoxParentGroup";
            this.comboBoxParentGroup.Size = new Size(350, 21);
            this.comboBoxParentGroup.TabIndex = 18;
            this.comboBoxParentGroup.Visible = false;
            // 
            // labelParentGroup
            // 
            this.labelParentGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelParentGroup.AutoSize = true;
            this.labelParentGroup.Location = new Point(16, 402);
            this.labelParentGroup.Name = "labelParentGroup";
            this.labelParentGroup.Size = new Size(71, 13);
            this.labelParentGroup.TabIndex = 17;
            this.labelParentGroup.Text = "Parent group:";
            this.labelParentGroup.Visible = false;
            // 
            // comboBoxDocumentMap
            // 
            this.comboBoxDocumentMap.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxDocumentMap.FormattingEnabled = true;
            this.comboBoxDocumentMap.Location = new Point(19, 231);
            this.comboBoxDocumentMap.Name = "comboBoxDocumentMap";
            this.comboBoxDocumentMap.Size = new Size(383, 21);
            this.comboBoxDocumentMap.TabIndex = 10;
            // 
            // labelDocumentMap
            // 
            this.labelDocumentMap.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelDocumentMap.AutoSize = true;
            this.labelDocumentMap.Location = new Point(19, 215);
            this.labelDocumentMap.Name = "labelDocumentMap";
            this.labelDocumentMap.Size = new Size(107, 13);
            this.labelDocumentMap.TabIndex = 9;
            this.labelDocumentMap.Text = "Document map label:";
            // 
            // dataGridViewGroupOn
            // 
            this.dataGridViewGroupOn.AllowUserToAddRows = false;
            this.dataGridViewGroupOn.AllowUserToDeleteRows = false;
            this.dataGridViewGroupOn.AllowUserToResizeColumns = false;
            this.dataGridViewGroupOn.AllowUserToResizeRows = false;
            this.dataGridViewGroupOn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewGroupOn.BorderStyle = BorderStyle.Fixed3D;
            this.dataGridViewGroupOn.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewGroupOn.Columns.AddRange(new DataGridViewColumn[] {
            this.GroupOnExpression});
            this.dataGridViewGroupOn.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewGroupOn.Location = new Point(19, 64);
            this.dataGridViewGroupOn.MultiSelect = false;
            this.dataGridViewGroupOn.Name = "dataGridViewGroupOn";
            this.dataGridViewGroupOn.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewGroupOn.RowHeadersVisible = false;
            this.dataGridViewGroupOn.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridViewGroupOn.Size = new Size(383, 138);
            this.dataGridViewGroupOn.TabIndex = 3;
            this.dataGridViewGroupOn.SelectionChanged += new EventHandler(this.dataGridViewGroupOn_SelectionChanged);
            // 
            // GroupOnExpression
            // 
            this.GroupOnExpression.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.GroupOnExpression.HeaderText = "Expression";
            this.GroupOnExpression.Name = "GroupOnExpression";
            this.GroupOnExpression.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // labelGroupOn
            // 
            this.labelGroupOn.AutoSize = true;
            this.labelGroupOn.Location = new Point(19, 48);
            this.labelGroupOn.Name = "labelGroupOn";
            this.labelGroupOn.Size = new Size(54, 13);
            this.labelGroupOn.TabIndex = 2;
            this.labelGroupOn.Text = "Group on:";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxName.Location = new Point(19, 25);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(412, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new Point(19, 9);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(38, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Name:";
            // 
            // tabPageVisibility
            // 
            this.tabPageVisibility.BackColor = SystemColors.Control;
            this.tabPageVisibility.Controls.Add(this.comboBoxReportItem);
            this.tabPageVisibility.Controls.Add(this.labelReportItem);
            this.tabPageVisibility.Controls.Add(this.checkBoxVisibilityCanBeToggled);
            this.tabPageVisibility.Controls.Add(this.buttonVisibilityExpression);
            this.tabPageVisibility.Controls.Add(this.textBoxVisibilityExpression);
            this.tabPageVisibility.Controls.Add(this.radioButtonVisibilityExpression);
            this.tabPageVisibility.Controls.Add(this.radioButtonVisibilityHidden);
            this.tabPageVisibility.Controls.Add(this.radioButtonVisibilityVisible);
            this.tabPageVisibility.Controls.Add(this.labelInitialVisibility);
            this.tabPageVisibility.Location = new Point(4, 22);
            this.tabPageVisibility.Name = "tabPageVisibility";
            this.tabPageVisibility.Padding = new Padding(3);
            this.tabPageVisibility.Size = new Size(449, 426);
            this.tabPageVisibility.TabIndex = 3;
            this.tabPageVisibility.Text = "Visibility";
            // 
            // comboBoxReportItem
            // 
            this.comboBoxReportItem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxReportItem.Enabled = false;
            this.comboBoxReportItem.FormattingEnabled = true;
            this.comboBoxReportItem.Location = new Point(142, 158);
            this.comboBoxReportItem.Name = "comboBoxReportItem";
            this.comboBoxReportItem.Size = new Size(247, 21);
            this.comboBoxReportItem.TabIndex = 8;
            // 
            // labelReportItem
            // 
            this.labelReportItem.AutoSize = true;
            this.labelReportItem.Location = new Point(42, 158);
            this.labelReportItem.Name = "labelReportItem";
            this.labelReportItem.Size = new Size(65, 13);
            this.labelReportItem.TabIndex = 7;
            this.labelReportItem.Text = "Report Item:";
            // 
            // checkBoxVisibilityCanBeToggled
            // 
            this.checkBoxVisibilityCanBeToggled.AutoSize = true;
            this.checkBoxVisibilityCanBeToggled.Location = new Point(27, 134);
            this.checkBoxVisibilityCanBeToggled.Name = "checkBoxVisibilityCanBeToggled";
            this.checkBoxVisibilityCanBeToggled.Size = new Size(241, 17);
            this.checkBoxVisibilityCanBeToggled.TabIndex = 6;
            this.checkBoxVisibilityCanBeToggled.Text = "Visibility can be toggled by another report item";
            this.checkBoxVisibilityCanBeToggled.UseVisualStyleBackColor = true;
            this.checkBoxVisibilityCanBeToggled.Click += new EventHandler(this.checkBoxVisibilityCanBeToggled_Click);
            // 
            // buttonVisibilityExpression
            // 
            this.buttonVisibilityExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonVisibilityExpression.Enabled = false;
            this.buttonVisibilityExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonVisibilityExpression.Location = new Point(395, 90);
            this.buttonVisibilityExpression.Name = "buttonVisibilityExpression";
            this.buttonVisibilityExpression.Size = new Size(23, 23);
            this.buttonVisibilityExpression.TabIndex = 5;
            this.buttonVisibilityExpression.UseVisualStyleBackColor = true;
            this.buttonVisibilityExpression.Click += new EventHandler(this.buttonVisibilityExpression_Click);
            // 
            // textBoxVisibilityExpression
            // 
            this.textBoxVisibilityExpression.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxVisibilityExpression.Enabled = false;
            this.textBoxVisibilityExpression.Location = new Point(237, 92);
            this.textBoxVisibilityExpression.Name = "textBoxVisibilityExpression";
            this.textBoxVisibilityExpression.Size = new Size(152, 20);
            this.textBoxVisibilityExpression.TabIndex = 4;
            // 
            // radioButtonVisibilityExpression
            // 
            this.radioButtonVisibilityExpression.AutoSize = true;
            this.radioButtonVisibilityExpression.Location = new Point(42, 93);
            this.radioButtonVisibilityExpression.Name = "radioButtonVisibilityExpression";
            this.radioButtonVisibilityExpression.Size = new Size(79, 17);
            this.radioButtonVisibilityExpression.TabIndex = 3;
            this.radioButtonVisibilityExpression.Text = "Expression:";
            this.radioButtonVisibilityExpression.UseVisualStyleBackColor = true;
            this.radioButtonVisibilityExpression.Click += new EventHandler(this.radioButtonVisibilityExpression_Click);
            // 
            // radioButtonVisibilityHidden
            // 
            this.radioButtonVisibilityHidden.AutoSize = true;
            this.radioButtonVisibilityHidden.Location = new Point(42, 69);
            this.radioButtonVisibilityHidden.Name = "radioButtonVisibilityHidden";
            this.radioButtonVisibilityHidden.Size = new Size(59, 17);
            this.radioButtonVisibilityHidden.TabIndex = 2;
            this.radioButtonVisibilityHidden.Text = "Hidden";
            this.radioButtonVisibilityHidden.UseVisualStyleBackColor = true;
            this.radioButtonVisibilityHidden.Click += new EventHandler(this.radioButtonVisibilityHidden_Click);
            // 
            // radioButtonVisibilityVisible
            // 
            this.radioButtonVisibilityVisible.AutoSize = true;
            this.radioButtonVisibilityVisible.Checked = true;
            this.radioButtonVisibilityVisible.Location = new Point(42, 45);
            this.radioButtonVisibilityVisible.Name = "radioButtonVisibilityVisible";
            this.radioButtonVisibilityVisible.Size = new Size(55, 17);
            this.radioButtonVisibilityVisible.TabIndex = 1;
            this.radioButtonVisibilityVisible.TabStop = true;
            this.radioButtonVisibilityVisible.Text = "Visible";
            this.radioButtonVisibilityVisible.UseVisualStyleBackColor = true;
            this.radioButtonVisibilityVisible.Click += new EventHandler(this.radioButtonVisibilityVisible_Click);
            // 
            // labelInitialVisibility
            // 
            this.labelInitialVisibility.AutoSize = true;
            this.labelInitialVisibility.Location = new Point(24, 18);
            this.labelInitialVisibility.Name = "labelInitialVisibility";
            this.labelInitialVisibility.Size = new Size(72, 13);
            this.labelInitialVisibility.TabIndex = 0;
            this.labelInitialVisibility.Text = "Initial visibility:";
            // 
            // tabPageSorting
            // 
            this.tabPageSorting.BackColor = SystemColors.Control;
            this.tabPageSorting.Controls.Add(this.buttonSortingExpression);
            this.tabPageSorting.Controls.Add(this.buttonSortingAdd);
            this.tabPageSorting.Controls.Add(this.buttonSortingDelete);
            this.tabPageSorting.Controls.Add(this.buttonSortingDown);
            this.tabPageSorting.Controls.Add(this.buttonSortingUp);
            this.tabPageSorting.Controls.Add(this.dataGridViewSorting);
            this.tabPageSorting.Controls.Add(this.labelSortOn);
            this.tabPageSorting.Location = new Point(4, 22);
            this.tabPageSorting.Name = "tabPageSorting";
            this.tabPageSorting.Padding = new Padding(3);
            this.tabPageSorting.Size = new Size(449, 426);
            this.tabPageSorting.TabIndex = 2;
            this.tabPageSorting.Text = "Sorting";
            this.tabPageSorting.Click += new EventHandler(this.tabPageSorting_Click);
            // 
            // buttonSortingExpression
            // 
            this.buttonSortingExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSortingExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonSortingExpression.Location = new Point(420, 53);
            this.buttonSortingExpression.Name = "buttonSortingExpression";
            this.buttonSortingExpression.Size = new Size(23, 23);
            this.buttonSortingExpression.TabIndex = 3;
            this.buttonSortingExpression.UseVisualStyleBackColor = true;
            this.buttonSortingExpression.Click += new EventHandler(this.buttonSortingExpression_Click);
            // 
            // buttonSortingAdd
            // 
            this.buttonSortingAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSortingAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
            this.buttonSortingAdd.Location = new Point(420, 24);
            this.buttonSortingAdd.Name = "buttonSortingAdd";
            this.buttonSortingAdd.Size = new Size(23, 23);
            this.buttonSortingAdd.TabIndex = 2;
            this.buttonSortingAdd.UseVisualStyleBackColor = true;
            this.buttonSortingAdd.Click += new EventHandler(this.buttonSortingAdd_Click);
            // 
            // buttonSortingDelete
            // 
            this.buttonSortingDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSortingDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
            this.buttonSortingDelete.Location = new Point(420, 140);
            this.buttonSortingDelete.Name = "buttonSortingDelete";
            this.buttonSortingDelete.Size = new Size(23, 23);
            this.buttonSortingDelete.TabIndex = 6;
            this.buttonSortingDelete.UseVisualStyleBackColor = true;
            this.buttonSortingDelete.Click += new EventHandler(this.buttonSortingDelete_Click);
            // 
            // buttonSortingDown
            // 
            this.buttonSortingDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSortingDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
            this.buttonSortingDown.Location = new Point(420, 111);
            this.buttonSortingDown.Name = "buttonSortingDown";
            this.buttonSortingDown.Size = new Size(23, 23);
            this.buttonSortingDown.TabIndex = 5;
            this.buttonSortingDown.UseVisualStyleBackColor = true;
            this.buttonSortingDown.Click += new EventHandler(this.buttonSortingDown_Click);
            // 
            // buttonSortingUp
            // 
            this.buttonSortingUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSortingUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
            this.buttonSortingUp.Location = new Point(420, 82);
            this.buttonSortingUp.Name = "buttonSortingUp";
            this.buttonSortingUp.Size = new Size(23, 23);
            this.buttonSortingUp.TabIndex = 4;
            this.buttonSortingUp.UseVisualStyleBackColor = true;
            this.buttonSortingUp.Click += new EventHandler(this.buttonSortingUp_Click);
            // 
            // dataGridViewSorting
            // 
            this.dataGridViewSorting.AllowUserToAddRows = false;
            this.dataGridViewSorting.AllowUserToDeleteRows = false;
            this.dataGridViewSorting.AllowUserToResizeRows = false;
            this.dataGridViewSorting.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewSorting.BorderStyle = BorderStyle.Fixed3D;
            this.dataGridViewSorting.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSorting.Columns.AddRange(new DataGridViewColumn[] {
            this.SortingExpression,
            this.SortingDirection});
            this.dataGridViewSorting.Location = new Point(10, 24);
            this.dataGridViewSorting.MultiSelect = false;
            this.dataGridViewSorting.Name = "dataGridViewSorting";
            this.dataGridViewSorting.RowHeadersVisible = false;
            this.dataGridViewSorting.RowHeadersWidth = 30;
            this.dataGridViewSorting.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridViewSorting.Size = new Size(404, 391);
            this.dataGridViewSorting.TabIndex = 1;
            this.dataGridViewSorting.SelectionChanged += new EventHandler(this.dataGridViewSorting_SelectionChanged);
            // 
            // SortingExpression
            // 
            this.SortingExpression.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.SortingExpression.HeaderText = "Expression";
            this.SortingExpression.Name = "SortingExpression";
            this.SortingExpression.Resizable = DataGridViewTriState.True;
            this.SortingExpression.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // SortingDirection
            // 
            this.SortingDirection.HeaderText = "Direction";
            this.SortingDirection.Name = "SortingDirection";
            this.SortingDirection.Resizable = DataGridViewTriState.True;
            this.SortingDirection.Width = 150;
            // 
            // labelSortOn
            // 
            this.labelSortOn.AutoSize = true;
            this.labelSortOn.Location = new Point(7, 7);
            this.labelSortOn.Name = "labelSortOn";
            this.labelSortOn.Size = new Size(44, 13);
            this.labelSortOn.TabIndex = 0;
            this.labelSortOn.Text = "Sort on:";
            // 
            // tabPageFilters
            // 
            this.tabPageFilters.BackColor = SystemColors.Control;
            this.tabPageFilters.Controls.Add(this.buttonFiltersExpression);
            this.tabPageFilters.Controls.Add(this.buttonFiltersAdd);
            this.tabPageFilters.Controls.Add(this.buttonFiltersDelete);
            this.tabPageFilters.Controls.Add(this.buttonFiltersDown);
            this.tabPageFilters.Controls.Add(this.buttonFiltersUp);
            this.tabPageFilters.Controls.Add(this.dataGridViewFilters);
            this.tabPageFilters.Controls.Add(this.labelFilterGrid);
            this.tabPageFilters.Location = new Point(4, 22);
            this.tabPageFilters.Name = "tabPageFilters";
            this.tabPageFilters.Padding = new Padding(3);
            this.tabPageFilters.Size = new Size(449, 426);
            this.tabPageFilters.TabIndex = 1;
            this.tabPageFilters.Text = "Filters";
            this.tabPageFilters.Enter += new EventHandler(this.tabPageFilters_Enter);
            // 
            // buttonFiltersExpression
            // 
            this.buttonFiltersExpression.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonFiltersExpression.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Expression;
            this.buttonFiltersExpression.Location = new Point(420, 53);
            this.buttonFiltersExpression.Name = "buttonFiltersExpression";
            this.buttonFiltersExpression.Size = new Size(23, 23);
            this.buttonFiltersExpression.TabIndex = 3;
            this.buttonFiltersExpression.UseVisualStyleBackColor = true;
            this.buttonFiltersExpression.Click += new EventHandler(this.buttonFiltersExpression_Click);
            // 
            // buttonFiltersAdd
            // 
            this.buttonFiltersAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonFiltersAdd.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Add;
            this.buttonFiltersAdd.Location = new Point(420, 24);
            this.buttonFiltersAdd.Name = "buttonFiltersAdd";
            this.buttonFiltersAdd.Size = new Size(23, 23);
            this.buttonFiltersAdd.TabIndex = 2;
            this.buttonFiltersAdd.UseVisualStyleBackColor = true;
            this.buttonFiltersAdd.Click += new EventHandler(this.buttonFiltersAdd_Click);
            // 
            // buttonFiltersDelete
            // 
            this.buttonFiltersDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonFiltersDelete.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Delete;
            this.buttonFiltersDelete.Location = new Point(420, 140);
            this.buttonFiltersDelete.Name = "buttonFiltersDelete";
            this.buttonFiltersDelete.Size = new Size(23, 23);
            this.buttonFiltersDelete.TabIndex = 6;
            this.buttonFiltersDelete.UseVisualStyleBackColor = true;
            this.buttonFiltersDelete.Click += new EventHandler(this.buttonFiltersDelete_Click);
            // 
            // buttonFiltersDown
            // 
            this.buttonFiltersDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonFiltersDown.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Down;
            this.buttonFiltersDown.Location = new Point(420, 111);
            this.buttonFiltersDown.Name = "buttonFiltersDown";
            this.buttonFiltersDown.Size = new Size(23, 23);
            this.buttonFiltersDown.TabIndex = 5;
            this.buttonFiltersDown.UseVisualStyleBackColor = true;
            this.buttonFiltersDown.Click += new EventHandler(this.buttonFiltersDown_Click);
            // 
            // buttonFiltersUp
            // 
            this.buttonFiltersUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonFiltersUp.Image = global::CyraVex.Designer.RDLReportLayout.Properties.Resources.Up;
            this.buttonFiltersUp.Location = new Point(420, 82);
            this.buttonFiltersUp.Name = "buttonFiltersUp";
            this.buttonFiltersUp.Size = new Size(23, 23);
            this.buttonFiltersUp.TabIndex = 4;
            this.buttonFiltersUp.UseVisualStyleBackColor = true;
            this.buttonFiltersUp.Click += new EventHandler(this.buttonFiltersUp_Click);
            // 
            // dataGridViewFilters
            // 
            this.dataGridViewFilters.AllowUserToAddRows = false;
            this.dataGridViewFilters.AllowUserToDeleteRows = false;
            this.dataGridViewFilters.AllowUserToResizeRows = false;
            this.dataGridViewFilters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewFilters.BorderStyle = BorderStyle.Fixed3D;
            this.dataGridViewFilters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFilters.Columns.AddRange(new DataGridViewColumn[] {
            this.FiltersExpression,
            this.FiltersOperator,
            this.FiltersValue});
            this.dataGridViewFilters.Location = new Point(10, 24);
            this.dataGridViewFilters.MultiSelect = false;
            this.dataGridViewFilters.Name = "dataGridViewFilters";
            this.dataGridViewFilters.RowHeadersVisible = false;
            this.dataGridViewFilters.RowHeadersWidth = 30;
            this.dataGridViewFilters.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewFilters.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridViewFilters.Size = new Size(404, 383);
            this.dataGridViewFilters.TabIndex = 1;
            this.dataGridViewFilters.SelectionChanged += new EventHandler(this.dataGridViewFilters_SelectionChanged);
            // 
            // FiltersExpression
            // 
            this.FiltersExpression.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.FiltersExpression.HeaderText = "Expression";
            this.FiltersExpression.Name = "FiltersExpression";
            this.FiltersExpression.Resizable = DataGridViewTriState.True;
            this.FiltersExpression.SortMode = DataGridViewColumnSortMode.NotSortable;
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
            this.FiltersValue.Resizable = DataGridViewTriState.True;
            this.FiltersValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.FiltersValue.Width = 120;
            // 
            // labelFilterGrid
            // 
            this.labelFilterGrid.AutoSize = true;
            this.labelFilterGrid.Location = new Point(7, 7);
            this.labelFilterGrid.Name = "labelFilterGrid";
            this.labelFilterGrid.Size = new Size(52, 13);
            this.labelFilterGrid.TabIndex = 0;
            this.labelFilterGrid.Text = "Filter grid:";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(313, 470);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(394, 470);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // chxKeepTogether
            // 
            this.chxKeepTogether.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.chxKeepTogether.AutoSize = true;
            this.chxKeepTogether.Location = new Point(19, 326);
            this.chxKeepTogether.Name = "chxKeepTogether";
            this.chxKeepTogether.Size = new Size(93, 17);
            this.chxKeepTogether.TabIndex = 19;
            this.chxKeepTogether.Text = "Keep together";
            this.chxKeepTogether.UseVisualStyleBackColor = true;
            // 
            // TableGroupingSortingProperties
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(481, 498);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(489, 532);
            this.Name = "TableGroupingSortingProperties";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "TableGroupingSortingProperties";
            this.FormClosing += new FormClosingEventHandler(this.TableGroupingSortingProperties_FormClosing);
            this.Shown += new EventHandler(this.GroupingSortingProperties_Shown);
            this.tabControl.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            ((ISupportInitialize)(this.dataGridViewGroupOn)).EndInit();
            this.tabPageVisibility.ResumeLayout(false);
            this.tabPageVisibility.PerformLayout();
            this.tabPageSorting.ResumeLayout(false);
            this.tabPageSorting.PerformLayout();
            ((ISupportInitialize)(this.dataGridViewSorting)).EndInit();
            this.tabPageFilters.ResumeLayout(false);
            this.tabPageFilters.PerformLayout();
            ((ISupportInitialize)(this.dataGridViewFilters)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

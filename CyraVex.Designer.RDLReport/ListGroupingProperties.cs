/*
 * Edits one report Grouping in place through a two-tab dialog: the General tab holds the name, the
 * ordered group-on expressions, the document map label, the page-break flags and a hidden
 * parent-group field, and the Filters tab holds the filter rows. The constructor loads the
 * Grouping into the controls. The button handlers change only the grids and combo boxes, mostly
 * through the EditExpression dialog. The FormClosing handler writes everything back to the
 * Grouping, but only when the dialog closes with OK and the normalized name passes the document's
 * uniqueness check. Values are turned into display text on load and back into stored values on
 * save, through ReportLayout.Document and the shared dataSetText. Both grids' SelectionChanged
 * events re-run SetEnabledButtons so the buttons match the current selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Designer.RDLReport;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport
{
    public partial class ListGroupingProperties : Form
    {
        /// <summary>
        /// The object being edited. SaveData overwrites its members directly, so closing with
        /// Cancel leaves it exactly as it was passed in.
        /// </summary>
        private Grouping Grouping;
        private ReportLayout ReportLayout;
        /// <summary>
        /// Taken from ReportLayout.Document in the constructor and handed to every EditExpression
        /// dialog this form opens.
        /// </summary>
        private Report Report;
        private string DataSetName;
        /// <summary>
        /// Display form of DataSetName, worked out once in the constructor. Every text/value
        /// conversion and every EditExpression dialog uses it, so load, edit and save all refer to
        /// the same data set.
        /// </summary>
        private string dataSetText;

        /// <summary>
        /// Returns the combo box text as shown to the user, not the converted value that SaveData
        /// stores in Grouping.Label.
        /// </summary>
        public string Label { get { return comboBoxDocumentMap.Text; } }

        /// <summary>
        /// The order matters. Controls must exist before LoadTextResources relabels them. Report
        /// and dataSetText must be set before LoadData, which uses both. SetEnabledButtons runs
        /// last so the button states match the rows just loaded. reportLayout is dereferenced at
        /// once, so it cannot be null.
        /// </summary>
        public ListGroupingProperties(Grouping grouping, ReportLayout reportLayout, string dataSetName)
        {
            InitializeComponent();
            LoadTextResources();

            Grouping = grouping;
            ReportLayout = reportLayout;
            Report = ReportLayout.Document.Report;
            DataSetName = dataSetName;
            this.dataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);

            LoadData();
            SetEnabledButtons();
        }

        /// <summary>
        /// Checks the normalized form of the name, the same form that SaveData stores.
        /// </summary>
        private bool CheckGroupNameIsUnique()
        {
            if (ReportLayout.Document.CheckGroupNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(textBoxName.Text, true), Grouping))
            {
                return true;
            }
            return false;
        }

        private bool CheckGroupGroupingNotEmpty()
        {
            if (dataGridViewGroupOn.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With MultiSelect off and CellSelect mode, any move of the single selected cell can
        /// change which filter buttons apply, so their state is recomputed.
        /// </summary>
        private void dataGridViewFilters_SelectionChanged(object sender, EventArgs e)
        {
            SetEnabledButtons();
        }

        #region Events

        /// <summary>
        /// Clicking buttonOK closes the form with DialogResult.OK and ends up here; any other way
        /// of closing skips saving. The name is checked before SaveData, so a duplicate name writes
        /// nothing. Setting e.Cancel keeps the dialog open so the user can rename and press OK
        /// again.
        /// </summary>
        private void ListGroupingProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (!CheckGroupNameIsUnique())
                {
                    // The message shows the name as typed, which can differ from the normalized
                    // form that was actually checked.
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                        "CyraVex.Designer.RDLReport.Common.GroupNameIsNotUnique") + ": " + textBoxName.Text);
                    e.Cancel = true;
                    return;
                }

                SaveData();
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Replaces the designer's fixed texts with localized strings. Labels get a trailing colon
        /// added here, so the resource strings themselves carry none.
        /// </summary>
        private void LoadTextResources()
        {
            buttonOK.Text = CyraVex.Resources.Text.Get("OK");
            buttonCancel.Text = CyraVex.Resources.Text.Get("CANCEL");

            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.TableGroupingSortingProperties.ListDetailsGroupingProperties");

            tabPageGeneral.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.General");

            labelName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Name") + ":";

            labelGroupOn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.GroupOn") + ":";

            GroupOnExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Expression");

            labelDocumentMap.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";

            labelParentGroup.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.ParentGroup") + ":";

            tabPageFilters.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Filters");

            labelFilterGrid.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";

            FiltersExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Expression");

            FiltersOperator.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Operator");

            FiltersValue.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Value");

            checkBoxPageBreakAtStart.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.PageBreakAtStart");

            checkBoxPageBreakAtEnd.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.PageBreakAtEnd");
        }

        /// <summary>
        /// Fills the controls from Grouping, turning each stored value into display text with
        /// dataSetText. The document's field symbol list is added to both combo boxes as choices,
        /// while their current text comes from the Grouping itself.
        /// </summary>
        private void LoadData()
        {
            textBoxName.Text = Grouping.Name;
            comboBoxParentGroup.Text = ReportLayout.Document.ConvertValues2Texts(this.dataSetText, Grouping.Parent);

            foreach (string groupExpression in Grouping.GroupExpressions)
            {
                // User row adding is turned off in the designer, so rows exist only through
                // Rows.Add. Its returned index is used to address the new row.
                int index = dataGridViewGroupOn.Rows.Add();
                dataGridViewGroupOn.Rows[index].Cells["GroupOnExpression"].Value = ReportLayout.Document.ConvertValues2Texts(this.dataSetText, groupExpression);
            }

            comboBoxDocumentMap.Text = ReportLayout.Document.ConvertValues2Texts(this.dataSetText, Grouping.Label);

            foreach (string field in ReportLayout.Document.GetFieldSymbolsList(this.dataSetText, ""))
            {
                comboBoxDocumentMap.Items.Add(field);
                comboBoxParentGroup.Items.Add(field);
            }

            checkBoxPageBreakAtStart.Checked = Grouping.PageBreakAtStart;
            checkBoxPageBreakAtEnd.Checked = Grouping.PageBreakAtEnd;

            // A null Filters collection simply leaves the filter grid empty. SaveData keeps it
            // null unless at least one filter row is saved.
            if (Grouping.Filters != null)
            {
                foreach (Filter filter in Grouping.Filters)
                {
                    int index = dataGridViewFilters.Rows.Add();
                    dataGridViewFilters.Rows[index].Cells["FiltersExpression"].Value = ReportLayout.Document.ConvertValues2Texts(this.dataSetText, filter.FilterExpression);

                    // This mapping must match the operator column's Items list in the designer and
                    // the reverse switch in SaveData; changing one means changing all three. An
                    // operator not listed here leaves op empty.
                    string op = "";
                    switch (filter.Operator)
                    {
                        case OperatorEnum.Equal: op = "="; break;
                        case OperatorEnum.Like: op = "Like"; break;
                        case OperatorEnum.NotEqual: op = "!="; break;
                        case OperatorEnum.GreaterThan: op = ">"; break;
                        case OperatorEnum.GreaterThanOrEqual: op = ">="; break;
                        case OperatorEnum.LessThan: op = "<"; break;
                        case OperatorEnum.LessThanOrEqual: op = "<="; break;
                        case OperatorEnum.TopN: op = "Top N"; break;
                        case OperatorEnum.BottomN: op = "Bottom N"; break;
                        case OperatorEnum.TopPercent: op = "Top %"; break;
                        case OperatorEnum.BottomPercent: op = "Bottom %"; break;
                        case OperatorEnum.In: op = "In"; break;
                        case OperatorEnum.Between: op = "Between"; break;
                    }
                    dataGridViewFilters.Rows[index].Cells["FiltersOperator"].Value = op;

                    // Only the first entry of FilterValues is shown in the grid, and SaveData
                    // writes back at most one value per filter.
                    if (filter.FilterValues.Count > 0)
                    {
                        dataGridViewFilters.Rows[index].Cells["FiltersValue"].Value = ReportLayout.Document.ConvertValues2Texts(this.dataSetText, filter.FilterValues[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds GroupExpressions and Filters from the grids in row order, so the order set with
        /// the Up/Down buttons becomes the stored order. Scalar fields are converted back from
        /// display text with the same dataSetText used by LoadData.
        /// </summary>
        private void SaveData()
        {
            // Uses the same normalization call as CheckGroupNameIsUnique, so the stored name is
            // exactly the name that was checked.
            Grouping.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(textBoxName.Text, true);
            Grouping.Parent = ReportLayout.Document.ConvertTexts2Values(this.dataSetText, comboBoxParentGroup.Text);

            Grouping.GroupExpressions.Clear();
            foreach (DataGridViewRow row in dataGridViewGroupOn.Rows)
            {
                Grouping.GroupExpressions.Add(ReportLayout.Document.ConvertTexts2Values(this.dataSetText, row.Cells["GroupOnExpression"].Value.ToString()));
            }

            Grouping.Label = ReportLayout.Document.ConvertTexts2Values(this.dataSetText, comboBoxDocumentMap.Text);
            Grouping.PageBreakAtStart = checkBoxPageBreakAtStart.Checked;
            Grouping.PageBreakAtEnd = checkBoxPageBreakAtEnd.Checked;

            // Filters is cleared rather than replaced. A new collection is created further down
            // only when Filters is null and a row actually qualifies.
            if (Grouping.Filters != null)
            {
                Grouping.Filters.Clear();
            }
            foreach (DataGridViewRow row in dataGridViewFilters.Rows)
            {
                // Rows with no expression or no operator are dropped without any message.
                if (row.Cells["FiltersExpression"].Value != null &&
                    row.Cells["FiltersOperator"].Value != null)
                {
                    string filterExpression = ReportLayout.Document.ConvertTexts2Values(this.dataSetText, row.Cells["FiltersExpression"].Value.ToString());
                    string operatorText = row.Cells["FiltersOperator"].Value.ToString();
                    // Equal is the fallback when the operator text matches none of the cases
                    // below.
                    OperatorEnum filterOperator = OperatorEnum.Equal;
                    switch (operatorText)
                    {
                        case "=": filterOperator = OperatorEnum.Equal; break;
                        case "Like": filterOperator = OperatorEnum.Like; break;
                        case "!=": filterOperator = OperatorEnum.NotEqual; break;
                        case ">": filterOperator = OperatorEnum.GreaterThan; break;
                        case ">=": filterOperator = OperatorEnum.GreaterThanOrEqual; break;
                        case "<": filterOperator = OperatorEnum.LessThan; break;
                        case "<=": filterOperator = OperatorEnum.LessThanOrEqual; break;
                        case "Top N": filterOperator = OperatorEnum.TopN; break;
                        case "Bottom N": filterOperator = OperatorEnum.BottomN; break;
                        case "Top %": filterOperator = OperatorEnum.TopPercent; break;
                        case "Bottom %": filterOperator = OperatorEnum.BottomPercent; break;
                        case "In": filterOperator = OperatorEnum.In; break;
                        case "Between": filterOperator = OperatorEnum.Between; break;
                    }
                    Filter filter = new Filter(filterExpression, filterOperator);

                    // Clearing first means the filter ends up holding only the grid's value, or
                    // none at all.
                    filter.FilterValues.Clear();
                    if (row.Cells["FiltersValue"].Value != null)
                    {
                        string filterValue = ReportLayout.Document.ConvertTexts2Values(this.dataSetText, row.Cells["FiltersValue"].Value.ToString());
                        // A blank Value cell converts to an empty string, which produces a filter
                        // with an empty FilterValues list.
                        if (filterValue != "")
                        {
                            filter.FilterValues.Add(filterValue);
                        }
                    }

                    if (Grouping.Filters == null)
                    {
                        Grouping.Filters = new FilterCollection();
                    }
                    Grouping.Filters.Add(filter);
                }
            }
        }

        /// <summary>
        /// At most one cell can be selected, so SelectedCells[0] stands for the current row. Up is
        /// off on row 0 and Down is off on the last row. For example, with 3 rows and row 2
        /// selected, 2 &lt; 2 is false, so Down is disabled.
        /// </summary>
        private void SetEnabledButtons()
        {
            buttonGroupOnExpression.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0;

            btnGroupOnUp.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0 &&
                dataGridViewGroupOn.SelectedCells[0].RowIndex > 0;
            btnGroupOnDown.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0 &&
                dataGridViewGroupOn.SelectedCells[0].RowIndex < (dataGridViewGroupOn.Rows.Count - 1);

            buttonGroupOnDelete.Enabled = dataGridViewGroupOn.SelectedCells.Count > 0;

            // The expression editor applies only to the Expression column (index 0) and the Value
            // column (index 2), never to the operator combo column (index 1).
            buttonFiltersExpression.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
                (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);

            buttonFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
                dataGridViewFilters.SelectedCells[0].RowIndex > 0;
            buttonFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
                dataGridViewFilters.SelectedCells[0].RowIndex < (dataGridViewFilters.Rows.Count - 1);

            buttonFiltersDelete.Enabled = dataGridViewFilters.SelectedCells.Count > 0;
        }

        #endregion

        #region Buttons Events
        /// <summary>
        /// An empty cell opens the editor with "= ". If the user confirms an empty result or a bare
        /// "=", the row is removed rather than keeping an empty group expression.
        /// </summary>
        private void buttonGroupOnExpression_Click(object sender, EventArgs e)
        {
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
            {
                EditExpression editExpression = new EditExpression();
                if (dataGridViewGroupOn.SelectedCells[0].Value == null)
                {
                    editExpression.InitialValue = "= ";
                }
                else
                {
                    editExpression.InitialValue = dataGridViewGroupOn.SelectedCells[0].Value.ToString();
                }
                editExpression.Report = Report;
                editExpression.ConstList = null;
                editExpression.DataSetText = dataSetText;
                if (editExpression.ShowDialog() == DialogResult.OK)
                {
                    if (editExpression.Value.Trim() == "" || editExpression.Value.Trim() == "=")
                    {
                        dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
                    }
                    else
                    {
                        dataGridViewGroupOn.SelectedCells[0].Value = editExpression.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is added when the dialog is cancelled, returns nothing, or returns only "=".
        /// Selecting the new cell fires SelectionChanged, which refreshes the button states.
        /// </summary>
        private void buttonGroupOnAdd_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = "= ";
            editExpression.Report = Report;
            editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK &&
                !string.IsNullOrEmpty(editExpression.Value) &&
                editExpression.Value.Trim() != "=")
            {
                var rowIndex = dataGridViewGroupOn.Rows.Add();
                var newRow = dataGridViewGroupOn.Rows[rowIndex];

                newRow.Cells["GroupOnExpression"].Value = editExpression.Value;
                newRow.Cells[0].Selected = true;
            }
        }

        /// <summary>
        /// Deletes the selected row. With no selection it deletes the last row instead, and with no
        /// rows it does nothing.
        /// </summary>
        private void buttonGroupOnDelete_Click(object sender, EventArgs e)
        {
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
            {
                dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
            }
            else if (dataGridViewGroupOn.Rows.Count > 0)
            {
                dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.Rows.Count - 1);
            }
        }

        /// <summary>
        /// The editor opens with the current label text, and its result is stored unconverted.
        /// Conversion to a stored value happens only in SaveData.
        /// </summary>
        private void buttonDocumentMap_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = comboBoxDocumentMap.Text;
            editExpression.Report = Report;
            editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                comboBoxDocumentMap.Text = editExpression.Value;
            }
        }

        /// <summary>
        /// This button, its combo box and its label are hidden in the designer, but SaveData still
        /// writes comboBoxParentGroup.Text to Grouping.Parent. The editor opens with "= ", not the
        /// current text.
        /// </summary>
        private void buttonParentGroup_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = "= ";
            editExpression.Report = Report;
            editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                comboBoxParentGroup.Text = editExpression.Value;
            }
        }

        /// <summary>
        /// The new row goes right after the selected row, or at the end if nothing is selected. For
        /// example, with row 1 selected it is inserted at index 2. Its operator starts as "=", and
        /// the Value cell is selected so the user can type the value next.
        /// </summary>
        private void buttonFiltersAdd_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = "= ";
            editExpression.Report = Report;
            editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
            if (editExpression.ShowDialog() == DialogResult.OK &&
                !string.IsNullOrEmpty(editExpression.Value) &&
                editExpression.Value.Trim() != "=")
            {
                int index = 0;
                if (dataGridViewFilters.SelectedCells.Count > 0)
                {
                    index = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
                    dataGridViewFilters.Rows.Insert(index, new object[] { });
                }
                else
                {
                    index = dataGridViewFilters.Rows.Add();
                }
                DataGridViewRow row = dataGridViewFilters.Rows[index];
                row.Cells["FiltersExpression"].Value = editExpression.Value;
                row.Cells["FiltersOperator"].Value = "=";
                row.Cells["FiltersValue"].Selected = true;
            }
        }

        /// <summary>
        /// Unlike the group-on editor, an empty result is stored as it is and the row is kept;
        /// SaveData later skips that row if the expression cell is null.
        /// </summary>
        private void buttonFiltersExpression_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 ||
                    dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
                {
                    EditExpression editExpression = new EditExpression();
                    if (dataGridViewFilters.SelectedCells[0].Value == null)
                    {
                        editExpression.InitialValue = "= ";
                    }
                    else
                    {
                        editExpression.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
                    }
                    editExpression.Report = Report;
                    editExpression.ConstList = null;
                    editExpression.DataSetText = dataSetText;
                    if (editExpression.ShowDialog() == DialogResult.OK)
                    {
                        dataGridViewFilters.SelectedCells[0].Value = editExpression.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the row up by removing it and inserting the same row object one index higher, e.g.
        /// from index 3 to 2. The cell is captured before removal so the same cell can be selected
        /// again at its new position, which keeps the buttons in step with the moved row.
        /// </summary>
        private void buttonFiltersUp_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                if (dataGridViewFilters.SelectedCells[0].RowIndex > 0)
                {
                    int oldIndex = dataGridViewFilters.SelectedCells[0].RowIndex;
                    int newIndex = oldIndex - 1;

                    DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
                    DataGridViewRow row = dataGridViewFilters.Rows[oldIndex];
                    dataGridViewFilters.Rows.Remove(row);
                    dataGridViewFilters.Rows.Insert(newIndex, row);
                    cell.Selected = true;
                }
            }
        }

        /// <summary>
        /// Same as moving up but one index lower. The guard keeps the last row from being moved
        /// past the end.
        /// </summary>
        private void buttonFiltersDown_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                if (dataGridViewFilters.SelectedCells[0].RowIndex < (dataGridViewFilters.Rows.Count - 1))
                {
                    int oldIndex = dataGridViewFilters.SelectedCells[0].RowIndex;
                    int newIndex = oldIndex + 1;

                    DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
                    DataGridViewRow row = dataGridViewFilters.Rows[oldIndex];
                    dataGridViewFilters.Rows.Remove(row);
                    dataGridViewFilters.Rows.Insert(newIndex, row);
                    cell.Selected = true;
                }
            }
        }

        /// <summary>
        /// Same rule as the group-on delete: the selected row if there is one, otherwise the last
        /// row, and nothing when the grid is empty.
        /// </summary>
        private void buttonFiltersDelete_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
            }
            else if (dataGridViewFilters.Rows.Count > 0)
            {
                dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
            }
        }

        private void dataGridViewGroupOn_SelectionChanged(object sender, EventArgs e)
        {
            SetEnabledButtons();
        }

        #endregion

        /// <summary>
        /// The grid has a single column, so selecting Cells[0] of the moved row reselects the cell
        /// the user had selected, now one row higher.
        /// </summary>
        private void btnGroupOnUp_Click(object sender, EventArgs e)
        {
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
            {
                var oldIndex = dataGridViewGroupOn.SelectedCells[0].RowIndex;

                if (oldIndex > 0)
                {
                    var newIndex = oldIndex - 1;

                    var oldRow = dataGridViewGroupOn.Rows[oldIndex];
                    var oldCell = oldRow.Cells[0];

                    dataGridViewGroupOn.Rows.RemoveAt(oldIndex);
                    dataGridViewGroupOn.Rows.Insert(newIndex, oldRow);
                    oldCell.Selected = true;
                }
            }
        }

        /// <summary>
        /// Mirror of moving up. The guard uses Rows.Count - 1, so with 4 rows only indexes 0 to 2
        /// can move down.
        /// </summary>
        private void btnGroupOnDown_Click(object sender, EventArgs e)
        {
            if (dataGridViewGroupOn.SelectedCells.Count > 0)
            {
                var oldIndex = dataGridViewGroupOn.SelectedCells[0].RowIndex;

                if (oldIndex < dataGridViewGroupOn.Rows.Count - 1)
                {
                    var newIndex = oldIndex + 1;

                    var oldRow = dataGridViewGroupOn.Rows[oldIndex];
                    var oldCell = oldRow.Cells[0];

                    dataGridViewGroupOn.Rows.RemoveAt(oldIndex);
                    dataGridViewGroupOn.Rows.Insert(newIndex, oldRow);
                    oldCell.Selected = true;
                }
            }
        }

    }
}

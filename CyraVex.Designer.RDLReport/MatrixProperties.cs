/*
 * Edits the properties of a Matrix report item in a tabbed dialog. The two-argument constructor
 * copies the matrix's values into the controls through LoadData, and FormClosing writes them back
 * through SaveData, but only when the dialog closes with OK and the normalized name is unique.
 * Stored expressions and names are converted to display texts on load and back to values on save
 * through the report document. Each conversion uses the dataset text currently in
 * cbGeneralDataSetName as context. The filter grid holds one row per Filter, in order, and its
 * buttons are re-enabled on every selection change through SetEnabledButtons.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
    public partial class MatrixProperties : System.Windows.Forms.Form
    {
        /// <summary>
        /// The item being edited; SaveData writes straight into this object, so nothing changes on
        /// it unless the dialog closes with OK.
        /// </summary>
        private Matrix matrix;
        /// <summary>
        /// Supplies the Document used for dataset lists, text/value conversion, name checks and
        /// renames. LoadData, CheckNameIsUnique and SaveData dereference it without a null check,
        /// so those paths need the two-argument constructor.
        /// </summary>
        private ReportLayout reportLayout;
        /// <summary>
        /// Replaced with localized text in LoadTextResources; the literal values only hold until
        /// then.
        /// </summary>
        private string expression = "";
        private string ascending = "Ascending";
        private string descending = "Descending";

        /// <summary>
        /// InitializeComponent must run first, because both resource loaders write into the
        /// controls it creates.
        /// </summary>
        public MatrixProperties()
        {
            InitializeComponent();

            LoadTextResources();
            LoadImageResources();
        }

        /// <summary>
        /// Chaining to this() builds and localizes the controls before LoadData fills them.
        /// SetEnabledButtons runs afterwards so the filter buttons match the rows LoadData has just
        /// added.
        /// </summary>
        public MatrixProperties(Matrix matrix, ReportLayout reportLayout)
            : this()
        {
            this.matrix = matrix;
            this.reportLayout = reportLayout;

            LoadData();
            SetEnabledButtons();
        }

        /// <summary>
        /// Fires for every selection change, including those caused by the Add, Up, Down and Delete
        /// handlers, so button state stays in step with the grid.
        /// </summary>
        private void dataGridViewFilters_SelectionChanged(object sender, EventArgs e)
        {
            SetEnabledButtons();
        }

        /// <summary>
        /// Seeds the editor with the box's text, or "= " when it is empty. On OK, a result that
        /// trims to a bare "=" is stored as an empty string. For example, accepting the untouched
        /// "= " leaves tb.Text as "" instead of an empty expression.
        /// </summary>
        private void EditTextBoxExpression(TextBox tb)
        {
            EditExpression expressionForm = new EditExpression();
            if (string.IsNullOrEmpty(tb.Text))
                expressionForm.InitialValue = "= ";
            else
                expressionForm.InitialValue = tb.Text;
            // Report is null when there is no layout. DataSetText passes the dataset currently
            // chosen on the General tab, not the one loaded from the matrix.
            expressionForm.Report = reportLayout != null ? reportLayout.Document.Report : null;
            expressionForm.ConstList = null;
            expressionForm.DataSetText = cbGeneralDataSetName.Text;
            if (expressionForm.ShowDialog() == DialogResult.OK)
            {
                tb.Text = expressionForm.Value.Trim() == "=" ? "" : expressionForm.Value;
            }
        }

        /// <summary>
        /// Same flow as EditTextBoxExpression, but for the editable navigation combo boxes; a bare
        /// "=" result clears cb.Text.
        /// </summary>
        private void EditComboBoxExpression(ComboBox cb)
        {
            EditExpression expressionForm = new EditExpression();
            if (string.IsNullOrEmpty(cb.Text))
                expressionForm.InitialValue = "= ";
            else
                expressionForm.InitialValue = cb.Text;
            expressionForm.Report = reportLayout != null ? reportLayout.Document.Report : null;
            expressionForm.ConstList = null;
            expressionForm.DataSetText = cbGeneralDataSetName.Text;
            if (expressionForm.ShowDialog() == DialogResult.OK)
            {
                cb.Text = expressionForm.Value.Trim() == "=" ? "" : expressionForm.Value;
            }
        }

        /// <summary>
        /// Labels get a ":" appended in code, so the resource texts are expected to come without
        /// one.
        /// </summary>
        private void LoadTextResources()
        {
            btnOK.Text = Resources.Text.Get("OK");
            btnCancel.Text = Resources.Text.Get("CANCEL");
            expression = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");
            ascending = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Ascending");
            descending = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.Descending");
            tpGeneral.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
            tpVisibility.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
            tpNavigation.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Navigation");
            tpFilters.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Filters");
            lblGeneralName.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
            lblGeneralToolTip.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Tooltip") + ":";
            lblGeneralDataSetName.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DataSetName") + ":";
            lblPageBreaks.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreaks") + ":";
            cbGeneralPageBreakInsertBefore.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.InsertPageBreaksBeforeTheMatrix");
            cbGeneralPageBreakInsertAfter.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.InsertPageBreaksAfterTheMatrix");
            cbGeneralPageBreakFitOnePage.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.FitThisMatrixOnOnePageIfPossible");
            lblGeneralMatrixColumnsExpand.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.MatrixColumnsExpand") + ":";
            rbGeneralMatrixColumnsExpandLeftToRight.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.LeftToRight");
            rbGeneralMatrixColumnsExpandRighToLeft.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.RighToLeft");
            lblGeneralGroupsBeforeRowHeaders.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.GroupsBeforeRowHeaders") + ":";
            rbVisibilityExpression.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
            rbVisibilityHidden.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
            rbVisibilityVisible.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visible");
            lblVisibilityInitialVisibility.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
            lblVisibilityReportItem.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
            cbVisibilityCanBeToggled.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");
            lblBookmarkId.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
            lblNavigationDocumentMapLabel.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
            FiltersExpression.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
            FiltersOperator.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
            FiltersValue.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
            labelFilterGrid.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
            Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixProperties.MatrixProperties");
        }

        /// <summary>
        /// Four of the expression-edit buttons and the filter expression button share one 16-pixel
        /// icon; ToBitmap turns each icon into the Image the button needs.
        /// </summary>
        private void LoadImageResources()
        {
            btnGeneralToolTip.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),"Design.Report.Expression.ico").ToBitmap();
            btnVisibilityExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            btnNavigationDocumentMapLabel.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            btnNavigationBookmarkId.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            buttonFiltersAdd.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),"Design.Report.Add.ico").ToBitmap();
            buttonFiltersExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            buttonFiltersUp.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
            buttonFiltersDown.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
            buttonFiltersDelete.Image = CyraVex.Resources.Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();
        }

        /// <summary>
        /// cbGeneralDataSetName.Text is set first because every later ConvertValues2Texts call
        /// passes it as the dataset context. The dropdown items are added afterwards, and adding
        /// them leaves the typed text in place.
        /// </summary>
        private void LoadData()
        {
            tbGeneralName.Text = matrix.Name;
            cbGeneralDataSetName.Text = reportLayout.Document.ConvertDataSetName2Text(matrix.DataSetName);
            foreach (string datasetName in reportLayout.Document.GetAllDataSetsTexts())
            {
                cbGeneralDataSetName.Items.Add(datasetName);
            }
            tbGeneralToolTip.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, matrix.ToolTip);
            cbGeneralPageBreakInsertBefore.Checked = matrix.PageBreakAtStart;
            cbGeneralPageBreakInsertAfter.Checked = matrix.PageBreakAtEnd;
            cbGeneralPageBreakFitOnePage.Checked = matrix.KeepTogether;
            // A LayoutDirection that is neither LTR nor RTL leaves both radio buttons unchecked.
            // SaveData then stores RTL, because it tests only the left-to-right button.
            rbGeneralMatrixColumnsExpandLeftToRight.Checked = (matrix.LayoutDirection ==
                TextDirectionEnum.LTR);
            rbGeneralMatrixColumnsExpandRighToLeft.Checked = (matrix.LayoutDirection ==
                TextDirectionEnum.RTL);
            // The NumericUpDown accepts only 0 through 99 (default Minimum, designer Maximum). A
            // stored value outside that range makes this assignment throw
            // ArgumentOutOfRangeException.
            nudGeneralGroupsBeforeRowHeaders.Value = matrix.GroupsBeforeRowHeaders;
            // A non-empty visibility expression takes precedence, so the Hidden flag is not shown
            // when an expression exists.
            if (!string.IsNullOrEmpty(matrix.Visibility.Expression))
            {
                rbVisibilityExpression.Checked = true;
                tbVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, matrix.Visibility.Expression);
            }
            else
            {
                if (matrix.Visibility.Hidden == true)
                    rbVisibilityHidden.Checked = true;
                else
                    rbVisibilityVisible.Checked = true;
            }
            // Checking the box fires cbVisibilityCanBeToggled_CheckedChanged, which enables the
            // report-item combo for the stored toggle item.
            if (!string.IsNullOrEmpty(matrix.Visibility.ToggleItem))
            {
                cbVisibilityCanBeToggled.Checked = true;
                cbVisibilityReportItem.Text = matrix.Visibility.ToggleItem;
            }
            // The candidate toggle items are requested for this matrix specifically, and they are
            // appended after the current toggle text has been set.
            foreach (string reportItemName in reportLayout.Document.GetVisibilityToggleItems(matrix))
            {
                cbVisibilityReportItem.Items.Add(reportItemName);
            }
            cbNavigationDocumentMapLabel.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, matrix.Label);
            cbNavigationBookmarkId.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, matrix.Bookmark);
            // Each stored Filter becomes one grid row in the same order. The operator enum is
            // mapped to the exact strings in the FiltersOperator column's Items list, and any
            // value not listed in the switch leaves op as "".
            if (matrix.Filters != null)
            {
                foreach (Filter fi in matrix.Filters)
                {
                    int index = dataGridViewFilters.Rows.Add();
                    dataGridViewFilters.Rows[index].Cells["FiltersExpression"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, fi.FilterExpression);
                    string op = "";
                    switch (fi.Operator)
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
                    // These strings must match SaveData's switch character for character so that
                    // the operator survives a load/save round trip.
                    dataGridViewFilters.Rows[index].Cells["FiltersOperator"].Value = op;
                    //We assume that there is a maximum of one very value for now, altough Sql variables can have multiple values
                    if (fi.FilterValues.Count > 0)
                        dataGridViewFilters.Rows[index].Cells["FiltersValue"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, fi.FilterValues[0]);
                }
            }
        }

        /// <summary>
        /// This checks the normalized form of the name, the same form that SaveData stores.
        /// </summary>
        private bool CheckNameIsUnique()
        {
            return reportLayout.Document.CheckReportItemNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true), matrix);
        }

        /// <summary>
        /// Closing with Cancel or the window button writes nothing back. With OK, a name clash
        /// shows a message and sets e.Cancel so the dialog stays open for correction. Otherwise
        /// SaveData runs first and UpdateVisibilityToggleItems second, so the document is refreshed
        /// after the new name and toggle settings are in place.
        /// </summary>
        private void MatrixProperties_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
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
        /// Only SelectedCells[0] is examined; with MultiSelect off, at most one cell is selected.
        /// Expression editing is allowed only in column 0 (Expression) and column 2 (Value),
        /// because the operator column is a combo box. For example, with three rows and a cell in
        /// row 2 selected, Up is enabled and Down is not.
        /// </summary>
        private void SetEnabledButtons()
        {
            buttonFiltersExpression.Enabled      = (dataGridViewFilters.SelectedCells.Count > 0 &&
                (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2));
            buttonFiltersUp.Enabled              = (dataGridViewFilters.SelectedCells.Count > 0 &&
                dataGridViewFilters.SelectedCells[0].RowIndex > 0);
            buttonFiltersDown.Enabled            = (dataGridViewFilters.SelectedCells.Count > 0 &&
                dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1);
            buttonFiltersDelete.Enabled          = (dataGridViewFilters.SelectedCells.Count > 0);
        }

        /// <summary>
        /// The name is normalized before use, the same form CheckNameIsUnique tested.
        /// ChangeWizardDataName receives the old name before matrix.Name is overwritten; reversing
        /// these two steps would pass the new name twice.
        /// </summary>
        private void SaveData()
        {
            string newName = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);
            reportLayout.Document.ChangeWizardDataName(matrix.Name, newName);
            matrix.Name = newName;
            // Every text is converted back with cbGeneralDataSetName.Text as context, so changing
            // the dataset on the General tab affects how all other fields are converted.
            matrix.ToolTip = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, tbGeneralToolTip.Text);
            matrix.DataSetName = reportLayout.Document.ConvertDataSetText2Name(cbGeneralDataSetName.Text);
            matrix.PageBreakAtStart = cbGeneralPageBreakInsertBefore.Checked;
            matrix.PageBreakAtEnd = cbGeneralPageBreakInsertAfter.Checked;
            matrix.KeepTogether = cbGeneralPageBreakFitOnePage.Checked;
            if (rbGeneralMatrixColumnsExpandLeftToRight.Checked)
                matrix.LayoutDirection = TextDirectionEnum.LTR;
            else
                matrix.LayoutDirection = TextDirectionEnum.RTL;
            // Convert.ToInt32 of the decimal is exact here, because the NumericUpDown uses the
            // default of zero decimal places and the range 0 to 99.
            matrix.GroupsBeforeRowHeaders = Convert.ToInt32(nudGeneralGroupsBeforeRowHeaders.Value);
            // An expression is kept only when its radio button is checked and the text is
            // non-empty. Otherwise the expression is cleared and Hidden follows the Hidden radio
            // button. For example, choosing Expression but leaving the box empty saves Hidden as
            // false.
            if (rbVisibilityExpression.Checked && !string.IsNullOrEmpty(tbVisibilityExpression.Text))
            {
                matrix.Visibility.Expression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, tbVisibilityExpression.Text);
            }
            else
            {
                matrix.Visibility.Expression = "";
                matrix.Visibility.Hidden = rbVisibilityHidden.Checked;
            }
            // The toggle item is stored only when the box is checked and a name is present; any
            // other combination clears it to "".
            if (cbVisibilityCanBeToggled.Checked && !string.IsNullOrEmpty(cbVisibilityReportItem.Text))
                matrix.Visibility.ToggleItem = cbVisibilityReportItem.Text;
            else
                matrix.Visibility.ToggleItem = "";
            matrix.Label = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, cbNavigationDocumentMapLabel.Text);
            matrix.Bookmark = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, cbNavigationBookmarkId.Text);
            // Filters are rebuilt from the grid rather than merged. If the collection was null and
            // no row qualifies, it stays null, because it is created only when the first filter is
            // added below.
            if (matrix.Filters != null)
                matrix.Filters.Clear();
            foreach (DataGridViewRow r in dataGridViewFilters.Rows)
            {
                // Rows lacking an expression or an operator are skipped without notice. Rows
                // created by the Add button always get "=" as the operator, so they qualify once
                // they have an expression.
                if (r.Cells["FiltersExpression"].Value != null && r.Cells["FiltersOperator"].Value != null)
                {
                    string filterExpression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, r.Cells["FiltersExpression"].Value.ToString());
                    string operatorText = r.Cells["FiltersOperator"].Value.ToString();
                    // Equal is the fallback for any operator text that none of the cases match.
                    OperatorEnum eop = OperatorEnum.Equal;
                    switch (operatorText)
                    {
                        case "=":
                            eop = OperatorEnum.Equal;
                            break;
                        case "Like":
                            eop = OperatorEnum.Like;
                            break;
                        case "!=":
                            eop = OperatorEnum.NotEqual;
                            break;
                        case ">":
                            eop = OperatorEnum.GreaterThan;
                            break;
                        case ">=":
                            eop = OperatorEnum.GreaterThanOrEqual;
                            break;
                        case "<":
                            eop = OperatorEnum.LessThan;
                            break;
                        case "<=":
                            eop = OperatorEnum.LessThanOrEqual;
                            break;
                        case "Top N":
                            eop = OperatorEnum.TopN;
                            break;
                        case "Bottom N":
                            eop = OperatorEnum.BottomN;
                            break;
                        case "Top %":
                            eop = OperatorEnum.TopPercent;
                            break;
                        case "Bottom %":
                            eop = OperatorEnum.BottomPercent;
                            break;
                        case "In":
                            eop = OperatorEnum.In;
                            break;
                        case "Between":
                            eop = OperatorEnum.Between;
                            break;
                    }
                    Filter f = new Filter(filterExpression, eop);
                    // The constructor's value list is cleared so that only the grid's single value
                    // is stored. A value that converts to "" adds no entry, leaving the filter
                    // without values.
                    f.FilterValues.Clear();
                    if (r.Cells["FiltersValue"].Value != null)
                    {
                        string filterValue = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, r.Cells["FiltersValue"].Value.ToString());
                        if (filterValue != "")
                            f.FilterValues.Add(filterValue);
                    }
                    if (matrix.Filters == null)
                        matrix.Filters = new FilterCollection();
                    matrix.Filters.Add(f);
                }
            }
        }

        /// <summary>
        /// The tooltip controls are hidden in the designer, so this handler runs only if the button
        /// is made visible.
        /// </summary>
        private void btnGeneralToolTip_Click(object sender, EventArgs e)
        {
            EditTextBoxExpression(tbGeneralToolTip);
        }

        /// <summary>
        /// The expression box and its editor button are usable only while the Expression radio
        /// button is selected.
        /// </summary>
        private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
        {
            tbVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
            btnVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
        }

        /// <summary>
        /// The report-item combo is enabled only while toggling is allowed; SaveData also ignores
        /// its text when the box is unchecked.
        /// </summary>
        private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
        {
            cbVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
        }

        private void btnVisibilityExpression_Click(object sender, EventArgs e)
        {
            EditTextBoxExpression(tbVisibilityExpression);
        }

        private void btnNavigationDocumentMapLabel_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(cbNavigationDocumentMapLabel);
        }

        private void btnNavigationBookmarkId_Click(object sender, EventArgs e)
        {
            EditComboBoxExpression(cbNavigationBookmarkId);
        }

        /// <summary>
        /// Opens the expression editor for a new filter. An empty result, or a bare "=", adds no
        /// row at all.
        /// </summary>
        private void buttonFiltersAdd_Click(object sender, EventArgs e)
        {
            EditExpression expressionForm = new EditExpression();
            expressionForm.InitialValue = "= ";
            if (reportLayout != null && reportLayout.Document != null)
                expressionForm.Report = reportLayout.Document.Report;
            expressionForm.ConstList = null;
            expressionForm.DataSetText = cbGeneralDataSetName.Text;
            if (expressionForm.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(expressionForm.Value) && expressionForm.Value.Trim() != "=")
                {
                    // A new row goes directly below the selected row, or at the end when nothing
                    // is selected. For example, with row 1 of three selected, the new row is
                    // inserted at index 2. Rows.Add returns the index of the appended row.
                    int i = 0;
                    if (dataGridViewFilters.SelectedCells.Count > 0)
                    {
                        i = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
                        dataGridViewFilters.Rows.Insert(i);
                    }
                    else
                    {
                        i = dataGridViewFilters.Rows.Add();
                    }
                    DataGridViewRow row = dataGridViewFilters.Rows[i];
                    // The operator defaults to "=". Selecting the Value cell moves the user to the
                    // field still to be filled and raises SelectionChanged, which refreshes the
                    // buttons.
                    row.Cells["FiltersExpression"].Value = expressionForm.Value;
                    row.Cells["FiltersOperator"].Value = "=";
                    row.Cells["FiltersValue"].Selected = true;
                }
            }
        }

        /// <summary>
        /// Edits the selected Expression or Value cell in place. Unlike the text box helpers, this
        /// stores the editor's result unchanged, including a bare "=".
        /// </summary>
        private void buttonFiltersExpression_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 ||
                    dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
                {
                    EditExpression expressionForm = new EditExpression();
                    if (dataGridViewFilters.SelectedCells[0].Value == null)
                        expressionForm.InitialValue = "= ";
                    else
                        expressionForm.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
                    if (reportLayout!=null && reportLayout.Document != null) 
                        expressionForm.Report = reportLayout.Document.Report;
                    expressionForm.ConstList = null;
                    expressionForm.DataSetText = cbGeneralDataSetName.Text;
                    if (expressionForm.ShowDialog() == DialogResult.OK)
                    {
                        dataGridViewFilters.SelectedCells[0].Value = expressionForm.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selected row up by one: the row is removed and reinserted at oldPos - 1. The
        /// cell reference saved beforehand is reselected so the selection follows the row. For
        /// example, moving a cell in row 2 places its row at index 1.
        /// </summary>
        private void buttonFiltersUp_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0)
            {
                int oldPos = dataGridViewFilters.SelectedCells[0].RowIndex;
                int newPos = oldPos - 1;
                DataGridViewCell tmpCell = dataGridViewFilters.SelectedCells[0];
                DataGridViewRow tmpRow = dataGridViewFilters.Rows[oldPos];
                dataGridViewFilters.Rows.Remove(tmpRow);
                dataGridViewFilters.Rows.Insert(newPos, tmpRow);
                tmpCell.Selected = true;
            }
        }

        /// <summary>
        /// The guard requires oldPos &lt; Count - 1 before removal, so oldPos + 1 is still a valid
        /// insert position afterwards. For example, with three rows and row 1 selected, removal
        /// leaves two rows and inserting at 2 appends the row at the end.
        /// </summary>
        private void buttonFiltersDown_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0 &&
                dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count-1)
            {
                int oldPos = dataGridViewFilters.SelectedCells[0].RowIndex;
                int newPos = oldPos + 1;
                DataGridViewCell tmpCell = dataGridViewFilters.SelectedCells[0];
                DataGridViewRow tmpRow = dataGridViewFilters.Rows[oldPos];
                dataGridViewFilters.Rows.Remove(tmpRow);
                dataGridViewFilters.Rows.Insert(newPos, tmpRow);
                tmpCell.Selected = true;
            }
        }

        /// <summary>
        /// Deletes the row of the selected cell. With no selection, it removes the last row
        /// instead, and an empty grid is left unchanged.
        /// </summary>
        private void buttonFiltersDelete_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
            }
            else
            {
                if (dataGridViewFilters.Rows.Count > 0)
                    dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
            }
        }
    }
}

/*
 * Edits one report list in a tabbed modal dialog: its name, dataset, page breaks, visibility,
 * navigation texts, sort rules and filters. The two-argument constructor builds and localizes the
 * controls, then LoadData copies the list into them and SetEnabledButtons sets the grid buttons.
 * The handlers change only the controls, opening EditExpression dialogs for expression text. When
 * the dialog closes with OK, FormClosing checks the name, SaveData writes every control back, and
 * the document refreshes its toggle items. The text in cbGeneralDataSetName is the shared key for
 * every value-to-text conversion, and the ascending and descending fields are shared by loading,
 * adding and saving sort rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using CyraVex.Designer.RDLReport.Element;

namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// This dialog edits a ListElement against its ReportLayout. The only edit written to the
    /// element before OK is the details grouping. Every other edit stays in the controls until
    /// FormClosing with an OK result calls SaveData.
    /// </summary>
    public class ListProperties : Form
    {
        /// <summary>
        /// LoadData, SaveData, CheckNameIsUnique and btnDetailsGrouping_Click all dereference this
        /// field without a null check, so they need the two-argument constructor.
        /// </summary>
        private ListElement list;
        /// <summary>
        /// Supplies the Document used for name checks, dataset and toggle-item lists, and all text
        /// conversions. Only the add and edit-cell handlers guard against it or its Document being
        /// null.
        /// </summary>
        private ReportLayout reportLayout;
        private string expression = "";
        /// <summary>
        /// These defaults are replaced by localized texts in LoadTextResources. Loading and saving
        /// sort directions compare against whichever texts are current.
        /// </summary>
        private string ascending = "Ascending";
        /// <summary>
        /// LoadData makes these two strings the only items of the direction column, and
        /// buttonSortingAdd_Click gives new rows the ascending one, so a direction cell holds one
        /// of these texts.
        /// </summary>
        private string descending = "Descending";

        /// <summary>
        /// This constructor only builds and localizes the controls. list and reportLayout stay null
        /// until the two-argument constructor sets them.
        /// </summary>
        public ListProperties()
        {
            // This has to come first, because both loaders below set properties on controls that
            // only exist once InitializeComponent has created them.
            InitializeComponent();
            // Replaces the designer's English captions and column headers. The column Names, which
            // code uses as cell keys, stay the same.
            LoadTextResources();
            // Replaces the images that InitializeComponent gave the sort and filter buttons, and
            // gives images to the four expression buttons on the other tabs.
            LoadImageResources();
        }

        /// <summary>
        /// LoadData reads the ascending and descending fields. These fields are filled by
        /// LoadTextResources in the chained parameterless constructor, so that constructor has to
        /// run first.
        /// </summary>
        public ListProperties(ListElement list, ReportLayout reportLayout)
            : this()
        {
            this.list = list;
            this.reportLayout = reportLayout;
            // Both fields are assigned first, because LoadData reads list and
            // reportLayout.Document straight away.
            LoadData();
            // The designer leaves the grid buttons enabled. This call sets them to match the rows
            // that LoadData just added.
            SetEnabledButtons();
        }

        /// <summary>
        /// This writes straight to list.Grouping rather than going through SaveData, so grouping
        /// changes stay even if this dialog is later cancelled.
        /// </summary>
        private void btnDetailsGrouping_Click(object sender, EventArgs e)
        {
            // A list with no grouping gets a new one here so the grouping dialog has an object to
            // edit.
            if (list.Grouping == null)
            {
                list.Grouping = new Grouping();
                // The default group name is derived from the list name at the time of the click.
                // For example, a list named "list1" gets "list1_Details_Group".
                list.Grouping.Name = list.Name + "_Details_Group";
            }
            // The grouping dialog gets the dataset text currently in the combo box, not the one
            // saved on the list.
            ListGroupingProperties listGroupingProperties = new ListGroupingProperties(list.Grouping, reportLayout, cbGeneralDataSetName.Text);
            // The return value is ignored. Whatever the grouping dialog left in the object it was
            // given stays on list.Grouping.
            listGroupingProperties.ShowDialog();
            // A grouping that has no group expressions is dropped again. Opening the grouping
            // dialog and closing it without adding an expression therefore leaves list.Grouping
            // null, as it was.
            if (list.Grouping.GroupExpressions == null || list.Grouping.GroupExpressions.Count == 0)
            {
                list.Grouping = null;
            }
        }

        private void dataGridViewFilters_SelectionChanged(object sender, EventArgs e)
        {
            // Runs each time the filter selection moves, including selections made by the add,
            // move and delete handlers, so button states follow the grid.
            SetEnabledButtons();
        }

        private void dataGridViewSorting_SelectionChanged(object sender, EventArgs e)
        {
            // Same as the filter handler, for the sorting grid.
            SetEnabledButtons();
        }

        /// <summary>
        /// The editor is seeded with "= " when the box is empty. An OK result that trims to a bare
        /// "=" is written back as "", so an empty expression is not stored as "=".
        /// </summary>
        private void EditTextBoxExpression(TextBox tb)
        {
            // A new editor is created for each edit. Its Value is read only when ShowDialog
            // returns OK.
            EditExpression editExpression = new EditExpression();
            if (string.IsNullOrEmpty(tb.Text))
            {
                editExpression.InitialValue = "= ";
            }
            else
            {
                editExpression.InitialValue = tb.Text;
            }

            // If there is no layout, the editor gets no report. This check covers reportLayout
            // only, not its Document.
            editExpression.Report = reportLayout != null ? reportLayout.Document.Report : null;
            editExpression.ConstList = null;
            // The editor is given the dataset currently shown, so unsaved dataset changes apply to
            // expression editing.
            editExpression.DataSetText = cbGeneralDataSetName.Text;

            // Cancel leaves the text box unchanged. For example, OK with "  = " stores "", while
            // OK with "=Fields!A.Value " keeps the trailing space.
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                // A bare "=" becomes "" here. Any other result is kept untrimmed.
                tb.Text = editExpression.Value.Trim() == "=" ? "" : editExpression.Value;
            }
        }

        /// <summary>
        /// This is the same rule as EditTextBoxExpression, applied to the editable text of a combo
        /// box.
        /// </summary>
        private void EditComboBoxExpression(ComboBox cb)
        {
            EditExpression editExpression = new EditExpression();
            // Works on the editable text, not on SelectedItem, so text the user typed that is not
            // in the item list is edited as well.
            if (string.IsNullOrEmpty(cb.Text))
            {
                editExpression.InitialValue = "= ";
            }
            else
            {
                editExpression.InitialValue = cb.Text;
            }

            editExpression.Report = reportLayout != null ? reportLayout.Document.Report : null;
            editExpression.ConstList = null;
            editExpression.DataSetText = cbGeneralDataSetName.Text;

            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                // Same rule as the text box version: "=" becomes "", and any other OK value is
                // stored as returned.
                cb.Text = editExpression.Value.Trim() == "=" ? "" : editExpression.Value;
            }
        }

        /// <summary>
        /// This checks the normalized form of the name, the same form that SaveData stores.
        /// list.List is passed along with the name.
        /// </summary>
        private bool CheckNameIsUnique()
        {
            // Returns the document's answer unchanged. When it is true, FormClosing goes on to
            // SaveData, and when it is false, the close is blocked.
            return reportLayout.Document.CheckReportItemNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true), list.List);
        }

        /// <summary>
        /// Runs for every close. The close box and Escape (CancelButton) close with a result other
        /// than OK, so nothing is saved and only the grouping edit is left on the list.
        /// </summary>
        private void ListProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
			// Saving happens only on OK. Setting e.Cancel keeps the dialog open with all edits
			// intact, so SaveData never runs with a name the document rejects.
			if (DialogResult == DialogResult.OK)
			{
				if (!CheckNameIsUnique())
				{
					// The message text comes from this assembly's resources. After it, the dialog
					// stays open for the name to be corrected.
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
					e.Cancel = true;
					return;
				}
				// From here on the list holds the dialog's values. There is no undo path in this
				// form.
				SaveData();
                // This runs after SaveData, so the document is updated from the name and toggle
                // item just written, not from the values shown when the dialog opened.
                reportLayout.Document.UpdateVisibilityToggleItems();
			}
        }

        #region Methods

        /// <summary>
        /// Runs once from the parameterless constructor, after InitializeComponent and before any
        /// data is loaded.
        /// </summary>
        private void LoadTextResources()
        {
            // OK and Cancel use Text.Get, while the other captions use GetLocal with this assembly
            // and a dotted key.
            btnOK.Text = CyraVex.Resources.Text.Get("OK");
            btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");

            expression = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");
            // The direction texts are loaded here, before LoadData fills the direction column and
            // the sort rows with them.
            ascending = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Ascending");
            // From here on, LoadData, buttonSortingAdd_Click and SaveData all use these localized
            // values rather than the English defaults.
            descending = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Descending");

            // Sets the captions of the five tab pages. The pages themselves and their order come
            // from InitializeComponent.
            tpGeneral.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
            tpVisibility.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visibility");
            tpNavigation.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Navigation");
            tpSorting.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Sorting");
            tpFilters.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Filters");

            // Field labels get a colon added to the resource text. For example, a resource "Name"
            // gives "Name:".
            lblGeneralName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
            lblGeneralToolTip.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Tooltip") + ":";
            lblGeneralDataSetName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DataSetName") + ":";
            lblPageBreaks.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.PageBreaks") + ":";
            // The three page-break check boxes use keys under ListProperties rather than Common.
            cbGeneralPageBreakInsertBefore.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ListProperties.InsertPageBreaksBeforeThisList");
            cbGeneralPageBreakInsertAfter.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ListProperties.InsertPageBreaksAfterThisList");
            cbGeneralPageBreakFitOnePage.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ListProperties.FitListOnOnePageIfPossible");

            rbVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
            rbVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Hidden");
            rbVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Visible");
            lblVisibilityInitialVisibility.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
            lblVisibilityReportItem.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
            cbVisibilityCanBeToggled.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");

            lblBookmarkId.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
            lblNavigationDocumentMapLabel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";

            // Only HeaderText changes. The column Name "SortingExpression" stays, so
            // Cells["SortingExpression"] lookups are not affected.
            SortingExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
            SortingDirection.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Direction");
            labelSortOn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.SortOn") + ":";

            // The FiltersOperator items are not localized. This is why LoadData and SaveData can
            // compare operator cells against fixed strings such as "Top N".
            FiltersExpression.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
            FiltersOperator.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
            FiltersValue.HeaderText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
            labelFilterGrid.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";

            // The grouping button caption is localized like the others. Its click handler edits
            // list.Grouping directly.
            btnDetailsGrouping.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ListProperties.DetailsGroupingSortingProperties");

            // Sets the window caption, replacing the designer's "ListProperties".
            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ListProperties");
        }

        /// <summary>
        /// Each line loads the icon again and converts it to a new Bitmap, so buttons that show the
        /// same icon do not share one image object.
        /// </summary>
        private void LoadImageResources()
        {
            // The tooltip button is hidden in the designer but still gets its image here.
            btnGeneralToolTip.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            btnVisibilityExpression.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            btnNavigationDocumentMapLabel.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            btnNavigationBookmarkId.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();

            // The sorting and filter tabs get the same five icons, in the same order.
            buttonSortingAdd.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
            buttonSortingExpression.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            buttonSortingUp.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
            buttonSortingDown.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
            buttonSortingDelete.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();

            buttonFiltersAdd.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
            buttonFiltersExpression.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            buttonFiltersUp.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
            buttonFiltersDown.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
            buttonFiltersDelete.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();
        }

        #region [Private]
        /// <summary>
        /// Copies the list into the controls. For example, a list with two sort rules and one
        /// filter gives two sorting rows and one filter row, each converted from values to texts
        /// with the current dataset text.
        /// </summary>
        private void LoadData()
        {
            // The name is shown as stored. Normalization happens only in CheckNameIsUnique and
            // SaveData.
            tbGeneralName.Text = list.Name;
            // The dataset text must be set before the conversions below, because each
            // ConvertValues2Texts call is keyed on cbGeneralDataSetName.Text.
            cbGeneralDataSetName.Text = reportLayout.Document.ConvertDataSetName2Text(list.DataSetName);
            // Items are appended after Text has been set. The combo is editable by default, so the
            // text can stay even if no item matches it.
            foreach (string dataSetText in reportLayout.Document.GetAllDataSetsTexts())
            {
                cbGeneralDataSetName.Items.Add(dataSetText);
            }
            // The tooltip is converted and loaded even though its controls are hidden in the
            // designer. SaveData writes it back the same way.
            tbGeneralToolTip.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, list.ToolTip);
            // The three check boxes map directly to PageBreakAtStart, PageBreakAtEnd and
            // KeepTogether, and SaveData maps them back the same way.
            cbGeneralPageBreakInsertBefore.Checked = list.PageBreakAtStart;
            cbGeneralPageBreakInsertAfter.Checked = list.PageBreakAtEnd;
            cbGeneralPageBreakFitOnePage.Checked = list.KeepTogether;

            // A non-empty visibility expression takes priority over the Hidden flag. Hidden is
            // only consulted when there is no expression.
            if (!string.IsNullOrEmpty(list.Visibility.Expression))
            {
                // Setting Checked raises rbVisibilityExpression_CheckedChanged, which enables the
                // expression box and its button before the text is filled in.
                rbVisibilityExpression.Checked = true;
                tbVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, list.Visibility.Expression);
            }
            else if (list.Visibility.Hidden)
            {
                // The three radio buttons share tpVisibility as their parent, so checking one
                // unchecks the others.
                rbVisibilityHidden.Checked = true;
            }
            else
            {
                // The designer already checks Visible. It is set again so the choice is explicit
                // in every branch.
                rbVisibilityVisible.Checked = true;
            }
            // The combo text is set before its items are added. This works because the combo is
            // editable, and it keeps a saved toggle item even if it is not in the list.
            if (!string.IsNullOrEmpty(list.Visibility.ToggleItem))
            {
                // Setting Checked raises cbVisibilityCanBeToggled_CheckedChanged, which enables
                // cbVisibilityReportItem.
                cbVisibilityCanBeToggled.Checked = true;
                cbVisibilityReportItem.Text = list.Visibility.ToggleItem;
            }
            // The choices are whatever the document returns for list.List. This dialog adds no
            // items of its own.
            foreach (string toggleItem in reportLayout.Document.GetVisibilityToggleItems(list.List))
            {
                cbVisibilityReportItem.Items.Add(toggleItem);
            }

            // The navigation combos get no items. Only their text is loaded, converted like the
            // tooltip.
            cbNavigationDocumentMapLabel.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, list.Label);
            cbNavigationBookmarkId.Text = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, list.Bookmark);

            // The direction combo items are replaced with the localized texts. Cell values set
            // below must equal one of these items.
            var colDirection = dataGridViewSorting.Columns["SortingDirection"] as DataGridViewComboBoxColumn;
            if (colDirection != null)
            {
                colDirection.Items.Clear();
                colDirection.Items.Add(ascending);
                colDirection.Items.Add(descending);
            }
            // With no Sorting or no collection, the sorting grid stays empty.
            if (list.Sorting != null && list.Sorting != null && list.Sorting.SortByCollection != null)
            {
                foreach (SortBy sortBy in list.Sorting.SortByCollection)
                {
                    // Rows are added in collection order, which SaveData keeps when writing them
                    // back.
                    int iRow = dataGridViewSorting.Rows.Add();
                    // The expression is shown as converted text, and SaveData converts it back
                    // with ConvertTexts2Values.
                    dataGridViewSorting.Rows[iRow].Cells["SortingExpression"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, sortBy.SortExpression);
                    // Every direction value other than Descending is shown with the ascending
                    // text.
                    if (sortBy.Direction == DirectionEnum.Descending)
                    {
                        dataGridViewSorting.Rows[iRow].Cells["SortingDirection"].Value = descending;
                    }
                    else
                    {
                        dataGridViewSorting.Rows[iRow].Cells["SortingDirection"].Value = ascending;
                    }
                }
            }

            // Filters are read from list.List.Filters, while sort rules come from list.Sorting on
            // the element itself.
            if (list.List.Filters != null)
            {
                foreach (Filter filter in list.List.Filters)
                {
                    // Rows are added in collection order, which SaveData's row-order rebuild
                    // keeps.
                    int iRow = dataGridViewFilters.Rows.Add();
                    dataGridViewFilters.Rows[iRow].Cells["FiltersExpression"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, filter.FilterExpression);
                    // An operator not listed below is shown as an empty cell.
                    string op = "";
                    // The 13 cases match the 13 FiltersOperator items in InitializeComponent, so
                    // each listed operator shows as a valid combo item.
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
                    // The operator text is stored unconverted. SaveData reads it back with a
                    // switch on the same strings.
                    dataGridViewFilters.Rows[iRow].Cells["FiltersOperator"].Value = op;
                    // The grid has one value cell per row, so only FilterValues[0] is shown. A
                    // filter with no values leaves the cell null.
                    if (filter.FilterValues.Count > 0)
                    {
                        dataGridViewFilters.Rows[iRow].Cells["FiltersValue"].Value = reportLayout.Document.ConvertValues2Texts(cbGeneralDataSetName.Text, filter.FilterValues[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters in this method: the old name goes to ChangeWizardDataName before list.Name
        /// is overwritten, and every text field is converted against the dataset text currently in
        /// the combo box, which may differ from the one the list had on load.
        /// </summary>
        private void SaveData()
        {
            {
                // The typed name is normalized before it is stored. The same normalized value is
                // passed to ChangeWizardDataName and assigned to list.Name, so both stay in step.
                string lowerCaseName = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);
                // The document is told about the rename before list.Name changes, so it still
                // receives the old name as the first argument.
                reportLayout.Document.ChangeWizardDataName(list.Name, lowerCaseName);
                list.Name = lowerCaseName;
            }
            // The tooltip is converted with the dataset text in the combo, even though its
            // controls are hidden.
            list.ToolTip = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, tbGeneralToolTip.Text);
            // The dataset text is converted back to a name after the other conversions have used
            // it as their key.
            list.DataSetName = reportLayout.Document.ConvertDataSetText2Name(cbGeneralDataSetName.Text);
            // The check boxes are written back directly with no conversion.
            list.PageBreakAtStart = cbGeneralPageBreakInsertBefore.Checked;
            list.PageBreakAtEnd = cbGeneralPageBreakInsertAfter.Checked;
            list.KeepTogether = cbGeneralPageBreakFitOnePage.Checked;

            // If the expression option is chosen but the box is blank, the else branch runs. It
            // clears the expression and sets Hidden from rbVisibilityHidden, which is false in
            // that case, so the list is saved as visible.
            if (rbVisibilityExpression.Checked && !string.IsNullOrEmpty(tbVisibilityExpression.Text))
            {
                // When an expression is saved, Hidden is left at whatever value it already had.
                list.Visibility.Expression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, tbVisibilityExpression.Text);
            }
            else
            {
                // For example, if Expression is selected but the box is empty, Expression becomes
                // "" and Hidden becomes false, because the Hidden radio is not checked.
                list.Visibility.Expression = "";
                // Choosing Visible or Hidden also clears any previous expression, so only one
                // visibility mode stays stored.
                list.Visibility.Hidden = rbVisibilityHidden.Checked;
            }
            // The toggle item is stored as the raw combo text, with no value conversion. An
            // unchecked box or a blank entry clears it to "".
            if (cbVisibilityCanBeToggled.Checked && !string.IsNullOrEmpty(cbVisibilityReportItem.Text))
            {
                list.Visibility.ToggleItem = cbVisibilityReportItem.Text;
            }
            else
            {
                // For example, if the box is checked but no item is chosen, the blank text leads
                // to "", the same as leaving the box unchecked.
                list.Visibility.ToggleItem = "";
            }

            // The label and bookmark go through the same text-to-value conversion as the tooltip.
            list.Label = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, cbNavigationDocumentMapLabel.Text);
            // The bookmark uses the same conversion as the label and the tooltip.
            list.Bookmark = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, cbNavigationBookmarkId.Text);

            // Sort rules are rebuilt from the grid on every save. When the grid is empty, an
            // existing Sorting keeps an empty collection, and a null Sorting stays null.
            if (list.Sorting != null && list.Sorting.SortByCollection != null)
            {
                // Without this Clear, saving would add the grid rows to the old rules. For
                // example, 3 saved rules and 2 grid rows would give 5 instead of 2.
                list.Sorting.SortByCollection.Clear();
            }
            // An empty grid skips creation, so no Sorting object is made just to hold nothing.
            if (dataGridViewSorting.Rows.Count > 0)
            {
                if (list.Sorting == null)
                {
                    list.Sorting = new Sorting();
                }

                if (list.Sorting.SortByCollection == null)
                {
                    // The collection is created only when there are rows to put in it.
                    list.Sorting.SortByCollection = new List<SortBy>();
                }

                // AllowUserToAddRows is false in the designer, so there is no trailing placeholder
                // row for this loop to skip.
                foreach (DataGridViewRow row in dataGridViewSorting.Rows)
                {
                    // A row missing either its expression or its direction is skipped and not
                    // saved.
                    if (row.Cells["SortingExpression"].Value != null && row.Cells["SortingDirection"].Value != null)
                    {
                        // The cell text is converted back to a stored value with the current
                        // dataset text, the reverse of what LoadData did.
                        string sortExpression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, row.Cells["SortingExpression"].Value.ToString());
                        string direction = row.Cells["SortingDirection"].Value.ToString();
                        DirectionEnum directionEnum = DirectionEnum.Ascending;
                        // The grid stores localized direction text, so the comparison uses the
                        // same resource string that LoadData wrote. Any other text is saved as
                        // Ascending.
                        if (direction == descending)
                        {
                            directionEnum = DirectionEnum.Descending;
                        }
                        // Rules are appended in grid order, so moving a row up or down changes its
                        // saved position.
                        list.Sorting.SortByCollection.Add(new SortBy(sortExpression, directionEnum));
                    }
                }
            }

            // Filters are rebuilt from the grid on every save, in grid row order.
            if (list.List.Filters != null)
            {
                // Cleared for the same reason as the sort collection, so old filters are not kept
                // alongside the rebuilt ones.
                list.List.Filters.Clear();
            }

            // The loop runs even for an empty grid. In that case Filters is left empty, or null if
            // it was null before.
            foreach (DataGridViewRow row in dataGridViewFilters.Rows)
            {
                // Expression and operator are both required. For example, a row with an expression
                // and a value but no operator is dropped.
                if (row.Cells["FiltersExpression"].Value != null && row.Cells["FiltersOperator"].Value != null)
                {
                    {
                        // The expression and value are converted with the current dataset text,
                        // matching the conversion LoadData applied.
                        string filterExpression = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, row.Cells["FiltersExpression"].Value.ToString());
                        // Operator cells hold plain strings from the FiltersOperator items, so
                        // ToString returns the item text.
                        string op = row.Cells["FiltersOperator"].Value.ToString();
                        // Equal is the fallback and also the value that buttonFiltersAdd_Click
                        // gives new rows, as "=".
                        OperatorEnum operatorEnum = OperatorEnum.Equal;
                        // These strings must match both the strings LoadData writes and the
                        // FiltersOperator column items. An unrecognized string falls back to
                        // Equal.
                        switch (op)
                        {
                            case "=":
                                operatorEnum = OperatorEnum.Equal;
                                break;
                            case "Like":
                                operatorEnum = OperatorEnum.Like;
                                break;
                            case "!=":
                                operatorEnum = OperatorEnum.NotEqual;
                                break;
                            case ">":
                                operatorEnum = OperatorEnum.GreaterThan;
                                break;
                            case ">=":
                                operatorEnum = OperatorEnum.GreaterThanOrEqual;
                                break;
                            case "<":
                                operatorEnum = OperatorEnum.LessThan;
                                break;
                            case "<=":
                                operatorEnum = OperatorEnum.LessThanOrEqual;
                                break;
                            case "Top N":
                                operatorEnum = OperatorEnum.TopN;
                                break;
                            case "Bottom N":
                                operatorEnum = OperatorEnum.BottomN;
                                break;
                            case "Top %":
                                operatorEnum = OperatorEnum.TopPercent;
                                break;
                            case "Bottom %":
                                operatorEnum = OperatorEnum.BottomPercent;
                                break;
                            case "In":
                                operatorEnum = OperatorEnum.In;
                                break;
                            case "Between":
                                operatorEnum = OperatorEnum.Between;
                                break;
                        }
                        // The filter gets its expression and operator here, and its values are
                        // then set from the grid.
                        Filter filter = new Filter(filterExpression, operatorEnum);
                        // The list is cleared first so the saved filter holds at most the single
                        // grid value, whatever the Filter constructor put there.
                        filter.FilterValues.Clear();
                        // A value cell that was never filled in is null, so the filter is saved
                        // with no values.
                        if (row.Cells["FiltersValue"].Value != null)
                        {
                            string value = reportLayout.Document.ConvertTexts2Values(cbGeneralDataSetName.Text, row.Cells["FiltersValue"].Value.ToString());
                            // A value that converts to an empty string is not stored, so the
                            // filter is saved with no values.
                            if (value != "")
                            {
                                filter.FilterValues.Add(value);
                            }
                        }
                        // The collection is created only when at least one row qualifies. A list
                        // that had no Filters and has no filter rows keeps Filters null.
                        if (list.List.Filters == null)
                        {
                            // FilterCollection is created on the first qualifying row only.
                            list.List.Filters = new FilterCollection();
                        }

                        // Filters are appended in grid order, so the row moves done by the up and
                        // down buttons decide the saved order.
                        list.List.Filters.Add(filter);
                    }
                }
            }
        }

        /// <summary>
        /// The grids do not allow multi-select, so SelectedCells[0] is the single selected cell.
        /// Column 0 holds the expression. In the filter grid, column 2 is the value and column 1 is
        /// the operator combo, which has no expression editor.
        /// </summary>
        private void SetEnabledButtons()
        {
            // Expression editing applies only to column 0, the expression column, because the
            // direction combo has no editor.
            buttonSortingExpression.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].ColumnIndex == 0;
            // Up is disabled on the first row and Down on the last, matching the guards in the
            // move handlers.
            buttonSortingUp.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0;
            // For example, with 3 rows and row 2 selected, Up is enabled (2 > 0) and Down is
            // disabled (2 < 2 is false).
            buttonSortingDown.Enabled = dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1;
            // Delete needs a selection to be enabled, even though the handler also deals with the
            // no-selection case.
            buttonSortingDelete.Enabled = dataGridViewSorting.SelectedCells.Count > 0;
            // For example, a selected operator cell (column 1) disables the expression button,
            // while the expression or value cell enables it.
            buttonFiltersExpression.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);
            // Uses the same row-index bounds as the sorting buttons, applied to the filter grid.
            buttonFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0;
            buttonFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1;
            // With an empty grid SelectedCells is empty, so all four filter buttons except Add are
            // disabled.
            buttonFiltersDelete.Enabled = dataGridViewFilters.SelectedCells.Count > 0;
        }
        #endregion [Private]

        #endregion Methods

        #region EventsHandler

        private void btnGeneralToolTip_Click(object sender, EventArgs e)
        {
            // The tooltip button is hidden in the designer, so this handler only runs if that
            // button is made visible.
            EditTextBoxExpression(tbGeneralToolTip);
        }

        /// <summary>
        /// The expression box and its button are usable only while the expression option is
        /// selected. They start disabled in the designer.
        /// </summary>
        private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
        {
            // Leaving the expression option disables the box but keeps its text. SaveData ignores
            // that text unless the expression option is checked.
            tbVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
            btnVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
        }

        /// <summary>
        /// The report item combo starts disabled in the designer. Checking the toggle box enables
        /// it.
        /// </summary>
        private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking keeps the combo text, but SaveData then stores "" as the toggle item.
            cbVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
        }

        private void btnVisibilityExpression_Click(object sender, EventArgs e)
        {
            // The visibility expression goes through the text box rule, so a bare "=" clears it.
            EditTextBoxExpression(tbVisibilityExpression);
        }

        private void btnNavigationDocumentMapLabel_Click(object sender, EventArgs e)
        {
            // The document map label is a combo, so the combo version of the rule is used.
            EditComboBoxExpression(cbNavigationDocumentMapLabel);
        }

        private void btnNavigationBookmarkId_Click(object sender, EventArgs e)
        {
            // The bookmark works the same way as the document map label.
            EditComboBoxExpression(cbNavigationBookmarkId);
        }

        private void buttonSortingAdd_Click(object sender, EventArgs e)
        {
            // The editor always starts at "= " here, because there is no existing cell to edit.
            EditExpression editExpression = new EditExpression();
            editExpression.InitialValue = "= ";
            // Unlike EditTextBoxExpression, this guards both reportLayout and its Document.
            if (reportLayout != null && reportLayout.Document != null)
            {
                editExpression.Report = reportLayout.Document.Report;
            }
            editExpression.ConstList = null;
            editExpression.DataSetText = cbGeneralDataSetName.Text;
            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                // A cancelled editor, an empty result or a bare "=" adds no row.
                if (!string.IsNullOrEmpty(editExpression.Value) && editExpression.Value.Trim() != "=")
                {
                    int iRow = 0;
                    // For example, with a cell in row 1 selected, the new rule goes in at index 2.
                    // With nothing selected, it goes at the end.
                    if (dataGridViewSorting.SelectedCells.Count > 0)
                    {
                        // A new rule is inserted just below the selected row, or appended when
                        // nothing is selected.
                        iRow = dataGridViewSorting.SelectedCells[0].RowIndex + 1;
                        // Inserts one empty row at that index. The cells are filled in below.
                        dataGridViewSorting.Rows.Insert(iRow);
                    }
                    else
                    {
                        // Rows.Add returns the index of the appended row.
                        iRow = dataGridViewSorting.Rows.Add();
                    }
                    DataGridViewRow row = dataGridViewSorting.Rows[iRow];
                    // The editor text is stored as shown. Conversion to values happens only in
                    // SaveData.
                    row.Cells["SortingExpression"].Value = editExpression.Value;
                    // New sort rules start as ascending. The direction cell is then selected so it
                    // can be changed next.
                    row.Cells["SortingDirection"].Value = ascending;
                    // With MultiSelect off, selecting this cell clears the old selection and
                    // raises SelectionChanged, which updates the buttons.
                    row.Cells["SortingDirection"].Selected = true;
                }
            }
        }

        private void buttonSortingExpression_Click(object sender, EventArgs e)
        {
            // The same column check as SetEnabledButtons is repeated here, because the handler
            // runs against the selection as it is at click time.
            if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].ColumnIndex == 0)
            {
                EditExpression editExpression = new EditExpression();
                // An empty cell starts the editor at "= ", the same seed the other editors use.
                if (dataGridViewSorting.SelectedCells[0].Value == null)
                {
                    editExpression.InitialValue = "= ";
                }
                else
                {
                    editExpression.InitialValue = dataGridViewSorting.SelectedCells[0].Value.ToString();
                }
                // Same double guard as the add handler.
                if (reportLayout != null && reportLayout.Document != null)
                {
                    editExpression.Report = reportLayout.Document.Report;
                }
                editExpression.ConstList = null;
                editExpression.DataSetText = cbGeneralDataSetName.Text;

                // Cancel leaves the cell unchanged.
                if (editExpression.ShowDialog() == DialogResult.OK)
                {
                    // Unlike the add handlers, a bare "=" result is stored as is.
                    dataGridViewSorting.SelectedCells[0].Value = editExpression.Value;
                }
            }
        }

        private void buttonSortingUp_Click(object sender, EventArgs e)
        {
            // The bounds repeat those in SetEnabledButtons, because the click handler acts on the
            // selection as it is when clicked.
            if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0)
            {
                int iSrcRow = dataGridViewSorting.SelectedCells[0].RowIndex;
                // For example, moving row 3 up removes it and reinserts it at index 2, swapping it
                // with the row that was above it.
                int iTrgRow = iSrcRow - 1;
                // The selected cell belongs to the moved row. Selecting it again after the remove
                // and insert keeps the selection on the same cell at its new index.
                DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];
                DataGridViewRow row = dataGridViewSorting.Rows[iSrcRow];
                // The same row object is removed and reinserted, so its cell values move with it.
                dataGridViewSorting.Rows.Remove(row);
                dataGridViewSorting.Rows.Insert(iTrgRow, row);
                // Reselecting raises SelectionChanged, which updates Up and Down for the row's new
                // position.
                cell.Selected = true;

            }
        }

        private void buttonSortingDown_Click(object sender, EventArgs e)
        {
            // For example, with 3 rows, row 2 cannot move down because 2 < 2 is false.
            if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1)
            {
                int iSrcRow = dataGridViewSorting.SelectedCells[0].RowIndex;
                // For example, row 0 of 3 is removed, leaving 2 rows, and is reinserted at index
                // 1. Insert accepts any index up to the row count.
                int iTrgRow = iSrcRow + 1;
                DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];
                DataGridViewRow row = dataGridViewSorting.Rows[iSrcRow];
                dataGridViewSorting.Rows.Remove(row);
                dataGridViewSorting.Rows.Insert(iTrgRow, row);
                // Keeps the selection on the moved cell, as the Up handler does.
                cell.Selected = true;
            }
        }

        /// <summary>
        /// With no selection, Delete removes the last row. With an empty grid it does nothing.
        /// </summary>
        private void buttonSortingDelete_Click(object sender, EventArgs e)
        {
            if (dataGridViewSorting.SelectedCells.Count > 0)
            {
                // Deletes the row of the single selected cell.
                dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.SelectedCells[0].RowIndex);
            }
            else if (dataGridViewSorting.Rows.Count > 0)
            {
                // For example, with 4 rows and no selection, index 3 is removed.
                dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.Rows.Count - 1);
            }
        }

        /// <summary>
        /// This works like buttonSortingAdd_Click. New filters start with the "=" operator, and the
        /// value cell is selected for entry next.
        /// </summary>
        private void buttonFiltersAdd_Click(object sender, EventArgs e)
        {
            EditExpression editExpression = new EditExpression();
            // Like the sorting add, the editor starts at "= ".
            editExpression.InitialValue = "= ";
            if (reportLayout != null && reportLayout.Document != null)
            {
                editExpression.Report = reportLayout.Document.Report;
            }
            editExpression.ConstList = null;
            editExpression.DataSetText = cbGeneralDataSetName.Text;

            if (editExpression.ShowDialog() == DialogResult.OK)
            {
                // Cancel, an empty result or a bare "=" adds no filter row.
                if (!string.IsNullOrEmpty(editExpression.Value) && editExpression.Value.Trim() != "=")
                {
                    int iRow = 0;
                    if (dataGridViewFilters.SelectedCells.Count > 0)
                    {
                        // A new filter is inserted below the selected row, or appended when
                        // nothing is selected.
                        iRow = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
                        dataGridViewFilters.Rows.Insert(iRow);
                    }
                    else
                    {
                        // Rows.Add returns the index of the appended row, which the lines below
                        // use.
                        iRow = dataGridViewFilters.Rows.Add();
                    }
                    DataGridViewRow row = dataGridViewFilters.Rows[iRow];
                    row.Cells["FiltersExpression"].Value = editExpression.Value;
                    // "=" is the first FiltersOperator item and the operator that SaveData maps to
                    // Equal.
                    row.Cells["FiltersOperator"].Value = "=";
                    // The value cell is selected because it is the cell still left empty after
                    // adding.
                    row.Cells["FiltersValue"].Selected = true;
                }
            }
        }

        private void buttonFiltersExpression_Click(object sender, EventArgs e)
        {
            // Only the expression column (0) and the value column (2) open the expression editor.
            // The operator column (1) does not.
            if (dataGridViewFilters.SelectedCells.Count > 0 && (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2))
            {
                EditExpression editExpression = new EditExpression();
                // Starts from "= " when the selected expression or value cell is empty.
                if (dataGridViewFilters.SelectedCells[0].Value == null)
                {
                    editExpression.InitialValue = "= ";
                }
                else
                {
                    editExpression.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
                }
                // Same double guard as the other grid editors.
                if (reportLayout != null && reportLayout.Document != null)
                {
                    editExpression.Report = reportLayout.Document.Report;
                }
                editExpression.ConstList = null;
                editExpression.DataSetText = cbGeneralDataSetName.Text;

                // Cancel leaves the selected cell unchanged.
                if (editExpression.ShowDialog() == DialogResult.OK)
                {
                    // The editor result is written back to whichever cell is selected, either the
                    // expression or the value.
                    dataGridViewFilters.SelectedCells[0].Value = editExpression.Value;
                }
            }
        }

        /// <summary>
        /// Rows are moved by removing and reinserting, one position at a time. Moving is blocked at
        /// the top of the grid.
        /// </summary>
        private void buttonFiltersUp_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0)
            {
                int iSrcRow = dataGridViewFilters.SelectedCells[0].RowIndex;
                // For example, row 2 moves to index 1, and the row that was at index 1 moves down
                // to index 2.
                int iTrgRow = iSrcRow - 1;
                DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
                DataGridViewRow row = dataGridViewFilters.Rows[iSrcRow];
                dataGridViewFilters.Rows.Remove(row);
                dataGridViewFilters.Rows.Insert(iTrgRow, row);
                // Reselecting the moved cell raises SelectionChanged, which updates the buttons.
                cell.Selected = true;

            }
        }

        /// <summary>
        /// Moving is blocked at the last row, so iTrgRow never exceeds the row count after removal.
        /// </summary>
        private void buttonFiltersDown_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1)
            {
                int iSrcRow = dataGridViewFilters.SelectedCells[0].RowIndex;
                // For example, row 0 of 2 is removed, leaving 1 row, and is reinserted at index 1,
                // the end of the grid.
                int iTrgRow = iSrcRow + 1;
                DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
                DataGridViewRow row = dataGridViewFilters.Rows[iSrcRow];
                dataGridViewFilters.Rows.Remove(row);
                dataGridViewFilters.Rows.Insert(iTrgRow, row);
                // Keeps the selection on the moved cell.
                cell.Selected = true;
            }
        }

        /// <summary>
        /// With no selection, Delete removes the last filter row. With an empty grid it does
        /// nothing.
        /// </summary>
        private void buttonFiltersDelete_Click(object sender, EventArgs e)
        {
            if (dataGridViewFilters.SelectedCells.Count > 0)
            {
                // Deletes the row of the single selected cell.
                dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
            }
            else if (dataGridViewFilters.Rows.Count > 0)
            {
                // For example, with 2 rows and no selection, index 1 is removed.
                dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
            }
        }
        #endregion EventsHandler



        #region Designer
        /// <summary>
        /// InitializeComponent never assigns this field, so the check in Dispose finds it null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Holds the five tab pages: General, Visibility, Navigation, Sorting and Filters.
        /// </summary>
        private TabControl tabControl;
        private TabPage tpGeneral;
        private TabPage tpVisibility;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Hidden in the designer together with its label and button, but still loaded and saved.
        /// </summary>
        private TextBox tbGeneralToolTip;
        private Label lblGeneralToolTip;
        private TextBox tbGeneralName;
        private Label lblGeneralName;
        private TabPage tpNavigation;
        private TabPage tpSorting;
        private TabPage tpFilters;
        private CheckBox cbGeneralPageBreakFitOnePage;
        private CheckBox cbGeneralPageBreakInsertAfter;
        private CheckBox cbGeneralPageBreakInsertBefore;
        private Label lblPageBreaks;
        /// <summary>
        /// Editable combo whose Text is passed as the dataset key to every conversion and to each
        /// EditExpression dialog.
        /// </summary>
        private ComboBox cbGeneralDataSetName;
        private Label lblGeneralDataSetName;
        private Button btnGeneralToolTip;
        private Label lblVisibilityInitialVisibility;
        private Button btnVisibilityExpression;
        private TextBox tbVisibilityExpression;
        /// <summary>
        /// Selecting this radio enables tbVisibilityExpression and btnVisibilityExpression through
        /// its CheckedChanged handler.
        /// </summary>
        private RadioButton rbVisibilityExpression;
        private RadioButton rbVisibilityHidden;
        private RadioButton rbVisibilityVisible;
        /// <summary>
        /// Starts disabled and is enabled only while cbVisibilityCanBeToggled is checked.
        /// </summary>
        private ComboBox cbVisibilityReportItem;
        private Label lblVisibilityReportItem;
        private CheckBox cbVisibilityCanBeToggled;
        private Button btnNavigationBookmarkId;
        private ComboBox cbNavigationBookmarkId;
        private Label lblBookmarkId;
        private Button btnNavigationDocumentMapLabel;
        private ComboBox cbNavigationDocumentMapLabel;
        private Label lblNavigationDocumentMapLabel;
        private Button buttonSortingExpression;
        private Button buttonSortingAdd;
        private Button buttonSortingDelete;
        private Button buttonSortingDown;
        private Button buttonSortingUp;
        /// <summary>
        /// Single cell selection with no user-added or user-deleted rows. Rows change only through
        /// the Add, Delete and move buttons.
        /// </summary>
        private DataGridView dataGridViewSorting;
        private Label labelSortOn;
        private Button buttonFiltersExpression;
        private Button buttonFiltersAdd;
        private Button buttonFiltersDelete;
        private Button buttonFiltersDown;
        private Button buttonFiltersUp;
        /// <summary>
        /// Same settings as the sorting grid, with three columns instead of two.
        /// </summary>
        private DataGridView dataGridViewFilters;
        /// <summary>
        /// Column index 0. SetEnabledButtons and buttonFiltersExpression_Click rely on this
        /// position.
        /// </summary>
        private DataGridViewTextBoxColumn FiltersExpression;
        /// <summary>
        /// Column index 1. Its 13 items are the operator strings that LoadData writes and SaveData
        /// parses.
        /// </summary>
        private DataGridViewComboBoxColumn FiltersOperator;
        /// <summary>
        /// Column index 2, a text column. The expression editor can write to it.
        /// </summary>
        private DataGridViewTextBoxColumn FiltersValue;
        private Label labelFilterGrid;
        private Button btnDetailsGrouping;
        /// <summary>
        /// Column index 0, the only sorting column that the expression button edits.
        /// </summary>
        private DataGridViewTextBoxColumn SortingExpression;
        /// <summary>
        /// A combo column with no designer items. LoadData fills it with the localized ascending
        /// and descending texts.
        /// </summary>
        private DataGridViewComboBoxColumn SortingDirection;

        /// <summary>
        /// Disposes components when it is set, then lets the base Form dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. btnOK carries DialogResult.OK, which closes the modal form and gives
        /// FormClosing the result it checks, and btnCancel is set as CancelButton, so Escape closes
        /// without saving.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.btnDetailsGrouping = new System.Windows.Forms.Button();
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
            this.tabControl.Size = new System.Drawing.Size(416, 297);
            this.tabControl.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tpGeneral.Controls.Add(this.btnDetailsGrouping);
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
            this.tpGeneral.Size = new System.Drawing.Size(408, 271);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            // 
            // btnDetailsGrouping
            // 
            this.btnDetailsGrouping.Location = new System.Drawing.Point(7, 179);
            this.btnDetailsGrouping.Name = "btnDetailsGrouping";
            this.btnDetailsGrouping.Size = new System.Drawing.Size(271, 23);
            this.btnDetailsGrouping.TabIndex = 11;
            this.btnDetailsGrouping.Text = "Details Grouping Sorting Properties";
            this.btnDetailsGrouping.UseVisualStyleBackColor = true;
            this.btnDetailsGrouping.Click += new System.EventHandler(this.btnDetailsGrouping_Click);
            // 
            // cbGeneralPageBreakFitOnePage
            // 
            this.cbGeneralPageBreakFitOnePage.AutoSize = true;
            this.cbGeneralPageBreakFitOnePage.Location = new System.Drawing.Point(26, 156);
            this.cbGeneralPageBreakFitOnePage.Name = "cbGeneralPageBreakFitOnePage";
            this.cbGeneralPageBreakFitOnePage.Size = new System.Drawing.Size(164, 17);
            this.cbGeneralPageBreakFitOnePage.TabIndex = 10;
            this.cbGeneralPageBreakFitOnePage.Text = "Fit list on one page if possible";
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
            this.btnGeneralToolTip.Location = new System.Drawing.Point(361, 220);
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
            this.tbGeneralToolTip.Location = new System.Drawing.Point(6, 222);
            this.tbGeneralToolTip.Name = "tbGeneralToolTip";
            this.tbGeneralToolTip.Size = new System.Drawing.Size(349, 20);
            this.tbGeneralToolTip.TabIndex = 3;
            this.tbGeneralToolTip.Visible = false;
            // 
            // lblGeneralToolTip
            // 
            this.lblGeneralToolTip.AutoSize = true;
            this.lblGeneralToolTip.Location = new System.Drawing.Point(6, 205);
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
            this.tpVisibility.Size = new System.Drawing.Size(408, 271);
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
            this.tbVisibilityExpression.Location = new System.Drawing.Point(204, 82);
            this.tbVisibilityExpression.Name = "tbVisibilityExpression";
            this.tbVisibilityExpression.Size = new System.Drawing.Size(153, 20);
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
            this.tpNavigation.Size = new System.Drawing.Size(408, 271);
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
            this.tpSorting.Size = new System.Drawing.Size(408, 271);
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
            this.dataGridViewSorting.Size = new System.Drawing.Size(367, 246);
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
            this.tpFilters.Size = new System.Drawing.Size(408, 271);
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
            this.dataGridViewFilters.Size = new System.Drawing.Size(367, 246);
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
            this.btnOK.Location = new System.Drawing.Point(269, 313);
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
            this.btnCancel.Location = new System.Drawing.Point(350, 313);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ListProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(441, 346);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(449, 380);
            this.Name = "ListProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ListProperties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ListProperties_FormClosing);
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
        #endregion Designer
    }
}

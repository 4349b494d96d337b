/*
 * Implements the tablix properties dialog: it copies a Tablix's settings into tabbed controls,
 * lets the user edit them, and writes them back when the dialog closes with OK. LoadData fills the
 * controls from the tablix through the ReportLayout's Document, which turns stored values into
 * display texts for the dataset chosen on the General tab. SaveData turns the texts back into
 * values the same way. The sorting and filter grids are changed only through the Add, Delete, Up,
 * Down and Expression buttons; SetEnabledButtons keeps those buttons in step with the grid
 * selection. FormClosing checks that the name is unique before saving, and cancels the close if it
 * is not.
 */
#region
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
#endregion

namespace CyraVex.Designer.RDLReport
{
  public partial class TablixProperties : Form
  {
    /// <summary>
    /// The tablix being edited. SaveData writes into this object directly, so every change made on
    /// OK lands on the caller's instance.
    /// </summary>
    private Tablix tablix;
    /// <summary>
    /// Gives access to the Document, which handles value/text conversion, dataset lists, toggle
    /// items and name checks. The button handlers guard against it or its Document being null, but
    /// LoadData, SaveData and the name check use it without a guard.
    /// </summary>
    private ReportLayout reportLayout;

    /// <summary>
    /// Replaced with a localized text in LoadTextResources.
    /// </summary>
    private string expression = "";
    /// <summary>
    /// These defaults are replaced by localized texts before LoadData runs. The direction combo
    /// items, the loaded cell values and the comparison in SaveData all use these same strings, so
    /// they must stay consistent.
    /// </summary>
    private string ascending = "Ascending";
    private string descending = "Descending";

    /// <summary>
    /// InitializeComponent must come first, because the two resource loaders set texts and images
    /// on the controls it creates. This constructor loads no tablix data.
    /// </summary>
    public TablixProperties()
    {
      InitializeComponent();
      LoadTextResources();
      LoadImageResources();
    }

    /// <summary>
    /// Runs the parameterless constructor first, so localized ascending/descending strings already
    /// exist when LoadData fills the sorting grid.
    /// </summary>
    public TablixProperties(Tablix tablix, ReportLayout reportLayout)
      : this()
    {
      this.tablix = tablix;
      this.reportLayout = reportLayout;

      // SetEnabledButtons runs after the grids are filled, so the button states match the first
      // selection of the loaded rows.
      LoadData();
      SetEnabledButtons();
    }

    #region formular events
    /// <summary>
    /// The tooltip, visibility, bookmark and document map buttons each hand their field to the
    /// shared Edit*Expression helpers, which open the expression editor on that field's current
    /// text.
    /// </summary>
    private void btnGeneralToolTip_Click(object sender, EventArgs e)
    {
      EditTextBoxExpression(tbGeneralToolTip);
    }

    private void btnNavigationBookmarkId_Click(object sender, EventArgs e)
    {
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

    /// <summary>
    /// Opens the expression editor on "= " and adds a filter row only if the user confirms a real
    /// expression.
    /// </summary>
    private void buttonFiltersAdd_Click(object sender, EventArgs e)
    {
      EditExpression ee = new EditExpression();
      ee.InitialValue = "= ";
      if (reportLayout != null && reportLayout.Document != null)
        ee.Report = reportLayout.Document.Report;
      ee.ConstList = null;
      ee.DataSetText = cbGeneralDataSetName.Text;
      if (ee.ShowDialog() == DialogResult.OK)
      {
        // An empty result, or one that is only "=" after trimming (for example the unchanged "=
        // "), adds no row.
        if (!String.IsNullOrEmpty(ee.Value) && ee.Value.Trim() != "=")
        {
          int row = 0;
          // With a selection, the new row goes directly below the selected row. For example, if
          // row 1 is selected, the new row is inserted at index 2. With no selection, the row is
          // appended.
          if (dataGridViewFilters.SelectedCells.Count > 0)
          {
            row = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
            dataGridViewFilters.Rows.Insert(row);
          }
          else
            row = dataGridViewFilters.Rows.Add();
          DataGridViewRow r = dataGridViewFilters.Rows[row];
          r.Cells["FiltersExpression"].Value = ee.Value;
          // New filters start with the "=" operator, which is one of the items in the operator
          // column's list.
          r.Cells["FiltersOperator"].Value = "=";
          // Selects the Value cell so the user can type the compared value next.
          r.Cells["FiltersValue"].Selected = true;
        }
      }
    }

    /// <summary>
    /// Removes the row of the first selected cell. With no selection, it removes the last row; an
    /// empty grid is left unchanged.
    /// </summary>
    private void buttonFiltersDelete_Click(object sender, EventArgs e)
    {
      if (dataGridViewFilters.SelectedCells.Count > 0)
        dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.SelectedCells[0].RowIndex);
      else
      {
        if (dataGridViewFilters.Rows.Count > 0)
          dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
      }
    }

    /// <summary>
    /// Moves the selected row down one place. The guard stops at the last row: with 3 rows, row
    /// index 2 cannot move.
    /// </summary>
    private void buttonFiltersDown_Click(object sender, EventArgs e)
    {
      if (dataGridViewFilters.SelectedCells.Count > 0 &&
        dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1)
      {
        int index = dataGridViewFilters.SelectedCells[0].RowIndex;
        int newIndex = index + 1;
        DataGridViewCell c = dataGridViewFilters.SelectedCells[0];
        DataGridViewRow r = dataGridViewFilters.Rows[index];
        // Removing and reinserting the same row object keeps its cell values. The saved cell
        // reference is then selected again, so the selection follows the moved row.
        dataGridViewFilters.Rows.Remove(r);
        dataGridViewFilters.Rows.Insert(newIndex, r);
        c.Selected = true;
      }
    }

    /// <summary>
    /// Opens the expression editor for the selected filter cell and writes the confirmed result
    /// back into that cell.
    /// </summary>
    private void buttonFiltersExpression_Click(object sender, EventArgs e)
    {
      if (dataGridViewFilters.SelectedCells.Count > 0)
      {
        // Only column 0 (Expression) and column 2 (Value) take expressions; column 1 is the
        // operator combo.
        if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 ||
          dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
        {
          EditExpression ee = new EditExpression();
          // An empty cell starts the editor with "= "; otherwise the editor starts with the cell's
          // current text.
          if (dataGridViewFilters.SelectedCells[0].Value == null)
            ee.InitialValue = "= ";
          else
            ee.InitialValue = dataGridViewFilters.SelectedCells[0].Value.ToString();
          if (reportLayout != null && reportLayout.Document != null)
            ee.Report = reportLayout.Document.Report;
          ee.ConstList = null;
          ee.DataSetText = cbGeneralDataSetName.Text;
          if (ee.ShowDialog() == DialogResult.OK)
            dataGridViewFilters.SelectedCells[0].Value = ee.Value;
        }
      }
    }

    /// <summary>
    /// Moves the selected filter row up one place. Row 0 is excluded, so the new index is never
    /// negative.
    /// </summary>
    private void buttonFiltersUp_Click(object sender, EventArgs e)
    {
      if (dataGridViewFilters.SelectedCells.Count > 0 &&
        dataGridViewFilters.SelectedCells[0].RowIndex > 0)
      {
        int index = dataGridViewFilters.SelectedCells[0].RowIndex;
        int newIndex = index - 1;
        DataGridViewCell c = dataGridViewFilters.SelectedCells[0];
        DataGridViewRow r = dataGridViewFilters.Rows[index];
        dataGridViewFilters.Rows.Remove(r);
        dataGridViewFilters.Rows.Insert(newIndex, r);
        c.Selected = true;
      }
    }

    /// <summary>
    /// Same flow as adding a filter, but the new row goes into the sorting grid.
    /// </summary>
    private void buttonSortingAdd_Click(object sender, EventArgs e)
    {
      EditExpression ee = new EditExpression();
      ee.InitialValue = "= ";
      if (reportLayout != null && reportLayout.Document != null)
        ee.Report = reportLayout.Document.Report;
      ee.ConstList = null;
      ee.DataSetText = cbGeneralDataSetName.Text;
      if (ee.ShowDialog() == DialogResult.OK)
      {
        if (!String.IsNullOrEmpty(ee.Value) && ee.Value.Trim() != "=")
        {
          int row = 0;
          if (dataGridViewSorting.SelectedCells.Count > 0)
          {
            row = dataGridViewSorting.SelectedCells[0].RowIndex + 1;
            dataGridViewSorting.Rows.Insert(row);
          }
          else
            row = dataGridViewSorting.Rows.Add();
          DataGridViewRow r = dataGridViewSorting.Rows[row];
          r.Cells["SortingExpression"].Value = ee.Value;
          // New sort rows default to ascending, and the Direction cell is selected so the user can
          // change it right away.
          r.Cells["SortingDirection"].Value = ascending;
          r.Cells["SortingDirection"].Selected = true;
        }
      }
    }

    /// <summary>
    /// Same rule as deleting a filter: remove the selected row, or else the last row, or nothing if
    /// the grid is empty.
    /// </summary>
    private void buttonSortingDelete_Click(object sender, EventArgs e)
    {
      if (dataGridViewSorting.SelectedCells.Count > 0)
        dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.SelectedCells[0].RowIndex);
      else
      {
        if (dataGridViewSorting.Rows.Count > 0)
          dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.Rows.Count - 1);
      }
    }

    /// <summary>
    /// Moves the selected sort row down one place. The order of rows is the order SaveData writes
    /// into SortByCollection, so this changes sort priority.
    /// </summary>
    private void buttonSortingDown_Click(object sender, EventArgs e)
    {
      if (dataGridViewSorting.SelectedCells.Count > 0 &&
        dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1)
      {
        int index = dataGridViewSorting.SelectedCells[0].RowIndex;
        int newIndex = index + 1;
        DataGridViewCell c = dataGridViewSorting.SelectedCells[0];
        DataGridViewRow r = dataGridViewSorting.Rows[index];
        dataGridViewSorting.Rows.Remove(r);
        dataGridViewSorting.Rows.Insert(newIndex, r);
        c.Selected = true;
      }
    }

    /// <summary>
    /// Only column 0 (Expression) opens the editor; the Direction column is picked from its combo
    /// list.
    /// </summary>
    private void buttonSortingExpression_Click(object sender, EventArgs e)
    {
      if (dataGridViewSorting.SelectedCells.Count > 0 &&
        dataGridViewSorting.SelectedCells[0].ColumnIndex == 0)
      {
        EditExpression ee = new EditExpression();
        if (dataGridViewSorting.SelectedCells[0].Value == null)
          ee.InitialValue = "= ";
        else
          ee.InitialValue = dataGridViewSorting.SelectedCells[0].Value.ToString();
        if (reportLayout != null && reportLayout.Document != null)
          ee.Report = reportLayout.Document.Report;
        ee.ConstList = null;
        ee.DataSetText = cbGeneralDataSetName.Text;
        if (ee.ShowDialog() == DialogResult.OK)
          dataGridViewSorting.SelectedCells[0].Value = ee.Value;
      }
    }

    /// <summary>
    /// Moves the selected sort row up one place, giving it higher priority in the saved order.
    /// </summary>
    private void buttonSortingUp_Click(object sender, EventArgs e)
    {
      if (dataGridViewSorting.SelectedCells.Count > 0 &&
        dataGridViewSorting.SelectedCells[0].RowIndex > 0)
      {
        int index = dataGridViewSorting.SelectedCells[0].RowIndex;
        int newIndex = index - 1;
        DataGridViewCell c = dataGridViewSorting.SelectedCells[0];
        DataGridViewRow r = dataGridViewSorting.Rows[index];
        dataGridViewSorting.Rows.Remove(r);
        dataGridViewSorting.Rows.Insert(newIndex, r);
        c.Selected = true;
      }
    }

    /// <summary>
    /// The report item combo and its label are usable only while the toggle checkbox is checked.
    /// Both start disabled in the designer.
    /// </summary>
    private void cbVisibilityCanBeToggled_CheckedChanged(object sender, EventArgs e)
    {
      cbVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
      lblVisibilityReportItem.Enabled = cbVisibilityCanBeToggled.Checked;
    }

    /// <summary>
    /// Both grids share SetEnabledButtons, so a selection change in either grid refreshes the
    /// buttons of both.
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
    /// Edits a combo's text through the expression editor. The editor gets the current text, or "=
    /// " when the text is empty.
    /// </summary>
    private void EditComboBoxExpression(ComboBox cb)
    {
      EditExpression ee = new EditExpression();
      if (String.IsNullOrEmpty(cb.Text))
        ee.InitialValue = "= ";
      else
        ee.InitialValue = cb.Text;
      // Without a reportLayout the editor gets no report. The dataset text is passed so the editor
      // can offer that dataset's fields.
      ee.Report = (reportLayout != null) ? reportLayout.Document.Report : null;
      ee.ConstList = null;
      ee.DataSetText = cbGeneralDataSetName.Text;
      // A confirmed result of only "=" (after trimming) clears the combo. Any other result
      // replaces its text.
      if (ee.ShowDialog() == DialogResult.OK)
        cb.Text = (ee.Value.Trim() == "=") ? "" : ee.Value;
    }

    /// <summary>
    /// Same flow as EditComboBoxExpression, but for a TextBox.
    /// </summary>
    private void EditTextBoxExpression(TextBox tb)
    {
      EditExpression ee = new EditExpression();
      if (String.IsNullOrEmpty(tb.Text))
        ee.InitialValue = "= ";
      else
        ee.InitialValue = tb.Text;
      ee.Report = (reportLayout != null) ? reportLayout.Document.Report : null;
      ee.ConstList = null;
      ee.DataSetText = cbGeneralDataSetName.Text;
      if (ee.ShowDialog() == DialogResult.OK)
        tb.Text = (ee.Value.Trim() == "=") ? "" : ee.Value;
    }

    /// <summary>
    /// Needs both tablix and reportLayout, so only the two-argument constructor calls it. Each
    /// conversion to display text uses cbGeneralDataSetName.Text, so the dataset name is set before
    /// any other field.
    /// </summary>
    private void LoadData()
    {
      tbGeneralName.Text = tablix.Name;
      // The stored dataset name is converted to its display text. SaveData converts it back with
      // ConvertDataSetText2Name.
      cbGeneralDataSetName.Text = reportLayout.Document.ConvertDataSetName2Text(tablix.DataSetName);
      // The combo text is set before its items are added, so the stored dataset is shown even if
      // it is not among the listed texts.
      foreach (string s in reportLayout.Document.GetAllDataSetsTexts())
        cbGeneralDataSetName.Items.Add(s);
      tbGeneralToolTip.Text = reportLayout.Document.ConvertValues2Texts(
        cbGeneralDataSetName.Text, tablix.ToolTip);
      cbGeneralPageBreakInsertBefore.Checked = tablix.PageBreakAtStart;
      cbGeneralPageBreakInsertAfter.Checked = tablix.PageBreakAtEnd;
      cbGeneralPageBreakFitOnePage.Checked = tablix.KeepTogether;
      cbGeneralRepeatHeaderRows.Checked = tablix.RepeatRowHeaders;
      cbGeneralRowHeaderVisibleWhileScrolling.Checked = tablix.FixedRowHeaders;
      cbGeneralRepeatHeaderColumns.Checked = tablix.RepeatColumnHeaders;
      cbGeneralColumnHeaderVisibleWhileScrolling.Checked = tablix.FixedColumnHeaders;
      // If LayoutDirection is neither LTR nor RTL, neither radio button is checked, and SaveData
      // then writes RTL.
      rbGeneralMatrixColumnsExpandLeftToRight.Checked = (tablix.LayoutDirection == LayoutDirection.LTR);
      rbGeneralMatrixColumnsExpandRighToLeft.Checked = (tablix.LayoutDirection == LayoutDirection.RTL);
      // A non-empty visibility expression takes precedence over the Hidden flag; Visible is chosen
      // only when neither is set.
      if (!String.IsNullOrEmpty(tablix.Visibility.Expression))
      {
        // Checking this radio button fires rbVisibilityExpression_CheckedChanged, which enables
        // the expression box and its button.
        rbVisibilityExpression.Checked = true;
        tbVisibilityExpression.Text = reportLayout.Document.ConvertValues2Texts(
          cbGeneralDataSetName.Text, tablix.Visibility.Expression);
      }
      else if (tablix.Visibility.Hidden)
        rbVisibilityHidden.Checked = true;
      else
        rbVisibilityVisible.Checked = true;
      if (!String.IsNullOrEmpty(tablix.Visibility.ToggleItem))
      {
        // Checking the box fires its CheckedChanged handler, which enables the report item combo
        // before its text is set.
        cbVisibilityCanBeToggled.Checked = true;
        cbVisibilityReportItem.Text = tablix.Visibility.ToggleItem;
      }

      // Candidate toggle items come from the Document for this tablix; they are added after the
      // stored toggle item has been shown.
      foreach (string s in reportLayout.Document.GetVisibilityToggleItems(tablix))
        cbVisibilityReportItem.Items.Add(s);

      // Both navigation combos get the same list of field symbols for the chosen dataset.
      foreach (string s in reportLayout.Document.GetFieldSymbolsList(
        cbGeneralDataSetName.Text, ""))
      {
        cbNavigationDocumentMapLabel.Items.Add(s);
        cbNavigationBookmarkId.Items.Add(s);
      }
      cbNavigationDocumentMapLabel.Text = reportLayout.Document.ConvertValues2Texts(
        cbGeneralDataSetName.Text, tablix.Label);
      cbNavigationBookmarkId.Text = reportLayout.Document.ConvertValues2Texts(
        cbGeneralDataSetName.Text, tablix.Bookmark);
      // The direction column's items are replaced with the localized ascending/descending texts.
      // The as-cast yields null if the column has another type, and the items are then left
      // unchanged.
      DataGridViewComboBoxColumn c = dataGridViewSorting.Columns["SortingDirection"] as DataGridViewComboBoxColumn;
      if (c != null)
      {
        c.Items.Clear();
        c.Items.Add(ascending);
        c.Items.Add(descending);
      }
      // Each SortBy becomes one row, in collection order. Only Descending maps to the descending
      // text; every other direction is shown as ascending.
      if (tablix.Sorting != null && tablix.Sorting.SortByCollection != null)
      {
        foreach (SortBy sortBy in tablix.Sorting.SortByCollection)
        {
          int i = dataGridViewSorting.Rows.Add();
          dataGridViewSorting.Rows[i].Cells["SortingExpression"].Value = 
            reportLayout.Document.ConvertValues2Texts(
            cbGeneralDataSetName.Text, sortBy.SortExpression);
          if (sortBy.Direction == DirectionEnum.Descending)
            dataGridViewSorting.Rows[i].Cells["SortingDirection"].Value = descending;
          else
            dataGridViewSorting.Rows[i].Cells["SortingDirection"].Value = ascending;
        }
      }
      // Each Filter becomes one row. The expression and value are shown as display texts, and the
      // operator enum is turned into the same strings as the operator column's item list.
      if (tablix.Filters != null)
      {
        foreach (Filter f in tablix.Filters)
        {
          int i = dataGridViewFilters.Rows.Add();
          dataGridViewFilters.Rows[i].Cells["FiltersExpression"].Value =
            reportLayout.Document.ConvertValues2Texts(
            cbGeneralDataSetName.Text, f.FilterExpression);
          // An operator outside the mapped cases leaves the cell as the empty string.
          string op = "";
          switch (f.Operator)
          {
            case OperatorEnum.Equal:
              op = "="; break;
            case OperatorEnum.Like:
              op = "Like"; break;
            case OperatorEnum.NotEqual:
              op = "!="; break;
            case OperatorEnum.GreaterThan:
              op = ">"; break;
            case OperatorEnum.GreaterThanOrEqual:
              op = ">="; break;
            case OperatorEnum.LessThan:
              op = "<"; break;
            case OperatorEnum.LessThanOrEqual:
              op = "<="; break;
            case OperatorEnum.TopN:
              op = "Top N"; break;
            case OperatorEnum.BottomN:
              op = "Bottom N"; break;
            case OperatorEnum.TopPercent:
              op = "Top %"; break;
            case OperatorEnum.BottomPercent:
              op = "Bottom %"; break;
            case OperatorEnum.In:
              op = "In"; break;
            case OperatorEnum.Between:
              op = "Between"; break;
          }
          dataGridViewFilters.Rows[i].Cells["FiltersOperator"].Value = op;
          // Only the first entry of FilterValues is shown. SaveData rebuilds each filter with at
          // most one value taken from this cell.
          if (f.FilterValues.Count > 0)
            dataGridViewFilters.Rows[i].Cells["FiltersValue"].Value =
              reportLayout.Document.ConvertValues2Texts(
              cbGeneralDataSetName.Text, f.FilterValues[0]);
        }
      }
    }

    /// <summary>
    /// Replaces the designer-assigned button images with 16-pixel icons from this assembly's local
    /// resources. The Expression icon is reused on every editor button.
    /// </summary>
    private void LoadImageResources()
    {
      btnGeneralToolTip.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Expression.ico").ToBitmap();
      btnVisibilityExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Expression.ico").ToBitmap();
      btnNavigationDocumentMapLabel.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Expression.ico").ToBitmap();
      btnNavigationBookmarkId.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Expression.ico").ToBitmap();
      buttonSortingAdd.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Add.ico").ToBitmap();
      buttonSortingExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Expression.ico").ToBitmap();
      buttonSortingUp.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Up.ico").ToBitmap();
      buttonSortingDown.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Down.ico").ToBitmap();
      buttonSortingDelete.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Delete.ico").ToBitmap();
      buttonFiltersAdd.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Add.ico").ToBitmap();
      buttonFiltersExpression.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Expression.ico").ToBitmap();
      buttonFiltersUp.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Up.ico").ToBitmap();
      buttonFiltersDown.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Down.ico").ToBitmap();
      buttonFiltersDelete.Image = CyraVex.Resources.Graphic.GetLocalIcon16(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "Design.Report.Delete.ico").ToBitmap();
    }

    /// <summary>
    /// Replaces the designer's English texts with localized ones, and also sets the
    /// ascending/descending strings used by the sorting grid.
    /// </summary>
    private void LoadTextResources()
    {
      btnOK.Text = CyraVex.Resources.Text.Get("OK");
      btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");
      expression = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.<Expression...>");
      ascending = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Ascending");
      descending = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Descending");
      tpGeneral.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.General");
      tpVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Visibility");
      tpNavigation.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Navigation");
      tpSorting.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Sorting");
      tpFilters.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Filters");
      // Label texts get a trailing colon appended here, so the resource strings themselves contain
      // no colon.
      lblGeneralName.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Name") + ":";
      lblGeneralToolTip.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Tooltip") + ":";
      lblGeneralDataSetName.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.DataSetName") + ":";
      lblPageBreaks.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.PageBreaks") + ":";
      cbGeneralPageBreakInsertBefore.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.InsertPageBreaksBeforeThisTablix");
      cbGeneralPageBreakInsertAfter.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.InsertPageBreaksAfterThisTablix");
      cbGeneralPageBreakFitOnePage.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.FitTablixOnOnePageIfPossible");
      lblGeneralHeaderFooter.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.Headers") + ":";
      cbGeneralRepeatHeaderColumns.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.RepeatColumnGroupsHeaderOnEachPage");
      cbGeneralRepeatHeaderRows.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.RepeatRowGroupsHeaderOnEachPage");
      cbGeneralColumnHeaderVisibleWhileScrolling.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.ColumnGroupsHeaderVisibleWhileScrolling");
      cbGeneralRowHeaderVisibleWhileScrolling.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.RowGroupsHeaderVisibleWhileScrolling");
      lblGeneralMatrixColumnsExpand.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.TablixColumnsExpand") + ":";
      rbGeneralMatrixColumnsExpandLeftToRight.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties.TablixColumnsExpand") + ":";
      // This assignment is the one that takes effect for the left-to-right radio button's text.
      rbGeneralMatrixColumnsExpandLeftToRight.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.MatrixProperties.LeftToRight");
      rbGeneralMatrixColumnsExpandRighToLeft.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.MatrixProperties.RighToLeft");
      rbVisibilityExpression.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.ConditionallyHidden");
      rbVisibilityHidden.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Hidden");
      rbVisibilityVisible.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Visible");
      lblVisibilityInitialVisibility.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.InitialVisibility") + ":";
      lblVisibilityReportItem.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.ReportItem") + ":";
      cbVisibilityCanBeToggled.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.VisibilityCanBeToggledByAnotherReportItem");
      lblBookmarkId.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.BookmarkID") + ":";
      lblNavigationDocumentMapLabel.Text = CyraVex.Resources.Text.GetLocal(
        System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.DocumentMapLabel") + ":";
      SortingExpression.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Expression");
      SortingDirection.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Direction");
      labelSortOn.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.SortOn") + ":";
      FiltersExpression.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Expression");
      FiltersOperator.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Operator");
      FiltersValue.HeaderText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.Value");
      labelFilterGrid.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
      Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
        "CyraVex.Designer.RDLReport.TablixProperties");
    }

    /// <summary>
    /// The expression box and its editor button follow the Expression radio button. Selecting
    /// Visible or Hidden unchecks it and disables both again.
    /// </summary>
    private void rbVisibilityExpression_CheckedChanged(object sender, EventArgs e)
    {
      tbVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
      btnVisibilityExpression.Enabled = rbVisibilityExpression.Checked;
    }

    /// <summary>
    /// Writes every tab back onto the tablix. It converts display texts to stored values with the
    /// current dataset text, and rebuilds the sort and filter collections from the grid rows in
    /// display order.
    /// </summary>
    private void SaveData()
    {
      // The entered name is normalized first. CheckNameIsUnique tests this same normalized form.
      string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);
      // Runs while tablix.Name still holds the old name, because the old and new names are both
      // passed to the Document.
      reportLayout.Document.ChangeWizardDataName(tablix.Name, name);
      tablix.Name = name;
      tablix.ToolTip = reportLayout.Document.ConvertTexts2Values(
        cbGeneralDataSetName.Text, tbGeneralToolTip.Text);
      tablix.DataSetName = reportLayout.Document.ConvertDataSetText2Name(
        cbGeneralDataSetName.Text);
      tablix.PageBreakAtStart = cbGeneralPageBreakInsertBefore.Checked;
      tablix.PageBreakAtEnd = cbGeneralPageBreakInsertAfter.Checked;
      tablix.KeepTogether = cbGeneralPageBreakFitOnePage.Checked;
      tablix.RepeatRowHeaders = cbGeneralRepeatHeaderRows.Checked;
      tablix.FixedRowHeaders = cbGeneralRowHeaderVisibleWhileScrolling.Checked;
      tablix.RepeatColumnHeaders = cbGeneralRepeatHeaderColumns.Checked;
      tablix.FixedColumnHeaders = cbGeneralColumnHeaderVisibleWhileScrolling.Checked;
      // Anything other than left-to-right, including neither radio checked, is saved as RTL.
      if (rbGeneralMatrixColumnsExpandLeftToRight.Checked)
        tablix.LayoutDirection = LayoutDirection.LTR;
      else
        tablix.LayoutDirection = LayoutDirection.RTL;
      // Visibility
      if (rbVisibilityExpression.Checked && !String.IsNullOrEmpty(tbVisibilityExpression.Text))
      {
        // The expression is stored only when its radio is checked and the text is non-empty. An
        // empty expression falls to the else branch with Hidden false, so the tablix is saved as
        // visible.
        tablix.Visibility.Expression = reportLayout.Document.ConvertTexts2Values(
          cbGeneralDataSetName.Text, tbVisibilityExpression.Text);
      }
      else
      {
        // Clearing the expression means LoadData will choose between Hidden and Visible the next
        // time the dialog opens.
        tablix.Visibility.Expression = "";
        tablix.Visibility.Hidden = rbVisibilityHidden.Checked;
      }
      // A toggle item is kept only while the checkbox is checked and an item is named; otherwise
      // it is stored as an empty string.
      if (cbVisibilityCanBeToggled.Checked && !String.IsNullOrEmpty(cbVisibilityReportItem.Text))
        tablix.Visibility.ToggleItem = cbVisibilityReportItem.Text;
      else
        tablix.Visibility.ToggleItem = "";
      tablix.Label = reportLayout.Document.ConvertTexts2Values(
        cbGeneralDataSetName.Text, cbNavigationDocumentMapLabel.Text);
      tablix.Bookmark = reportLayout.Document.ConvertTexts2Values(
        cbGeneralDataSetName.Text, cbNavigationBookmarkId.Text);
      // The existing sort list is cleared even when the grid is empty. A new Sorting object is
      // created only if at least one row exists.
      if (tablix.Sorting != null && tablix.Sorting.SortByCollection != null)
        tablix.Sorting.SortByCollection.Clear();
      if (dataGridViewSorting.Rows.Count > 0)
      {
        if (tablix.Sorting == null)
          tablix.Sorting = new Sorting();
        if (tablix.Sorting.SortByCollection == null)
          tablix.Sorting.SortByCollection = new List<SortBy>();
        foreach (DataGridViewRow r in dataGridViewSorting.Rows)
        {
          // Rows missing either cell value are skipped. Direction text equal to the localized
          // descending string becomes Descending; anything else is saved as Ascending.
          if (r.Cells["SortingExpression"].Value != null && r.Cells["SortingDirection"].Value != null)
          {
            string sortExpression = reportLayout.Document.ConvertTexts2Values(
              cbGeneralDataSetName.Text, r.Cells["SortingExpression"].Value.ToString());
            string direction = r.Cells["SortingDirection"].Value.ToString();
            DirectionEnum d = DirectionEnum.Ascending;
            if (direction == descending) 
              d = DirectionEnum.Descending;
            SortBy sortBy = new SortBy(sortExpression, d);
            tablix.Sorting.SortByCollection.Add(sortBy);
          }
        }
      }
      // Filters are rebuilt from scratch. A new FilterCollection is created only when a complete
      // row exists and the tablix had none.
      if (tablix.Filters != null)
        tablix.Filters.Clear();
      foreach (DataGridViewRow r in dataGridViewFilters.Rows)
      {
        if (r.Cells["FiltersExpression"].Value != null && 
          r.Cells["FiltersOperator"].Value != null)
        {
          string filterExpression = reportLayout.Document.ConvertTexts2Values(
            cbGeneralDataSetName.Text, r.Cells["FiltersExpression"].Value.ToString());
          string op = r.Cells["FiltersOperator"].Value.ToString();
          // Operator text outside the listed cases falls back to Equal.
          OperatorEnum o = OperatorEnum.Equal;
          switch (op)
          {
            case "=": o = OperatorEnum.Equal; break;
            case "Like": o = OperatorEnum.Like; break;
            case "!=": o = OperatorEnum.NotEqual; break;
            case ">": o = OperatorEnum.GreaterThan; break;
            case ">=": o = OperatorEnum.GreaterThanOrEqual; break;
            case "<": o = OperatorEnum.LessThan; break;
            case "<=": o = OperatorEnum.LessThanOrEqual; break;
            case "Top N": o = OperatorEnum.TopN; break;
            case "Bottom N": o = OperatorEnum.BottomN; break;
            case "Top %": o = OperatorEnum.TopPercent; break;
            case "Bottom %": o = OperatorEnum.BottomPercent; break;
            case "In": o = OperatorEnum.In; break;
            case "Between": o = OperatorEnum.Between; break;
          }
          Filter f = new Filter(filterExpression, o);
          // FilterValues is emptied so that the new filter carries only the value from this row's
          // Value cell.
          f.FilterValues.Clear();
          if (r.Cells["FiltersValue"].Value != null)
          {
            string filterValue = reportLayout.Document.ConvertTexts2Values(
              cbGeneralDataSetName.Text, r.Cells["FiltersValue"].Value.ToString());
            // A value that converts to the empty string is not added, which leaves the filter with
            // no values.
            if (filterValue != "")
              f.FilterValues.Add(filterValue);
          }
          if (tablix.Filters == null)
            tablix.Filters = new FilterCollection();
          tablix.Filters.Add(f);
        }
      }
    }

    /// <summary>
    /// This checks the normalized form of the text, the same form that SaveData stores.
    /// </summary>
    private bool CheckNameIsUnique()
    {
      // The tablix itself is passed so that it is not counted as a duplicate of its own current
      // name.
      return reportLayout.Document.CheckReportItemNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true), tablix);
    }

    /// <summary>
    /// Runs on every close, but acts only for an OK result, which btnOK sets through its
    /// DialogResult property. Cancel and the window's close button skip saving.
    /// </summary>
    private void TableProperties_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (DialogResult == DialogResult.OK)
      {
        if (!CheckNameIsUnique())
        {
          MessageBox.Show(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
            "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
          // Cancelling the close keeps the dialog open with the user's edits intact, so the name
          // can be corrected.
          e.Cancel = true;
        }
        else
        {
          // The tablix is saved first, then the Document's toggle items are refreshed, so a
          // changed name or toggle item is taken into account.
          SaveData();
          reportLayout.Document.UpdateVisibilityToggleItems();
        }
      }
    }

    /// <summary>
    /// The enabled state of each grid button is worked out from the first selected cell. Both grids
    /// use single-cell selection.
    /// </summary>
    private void SetEnabledButtons()
    {
      buttonSortingExpression.Enabled = dataGridViewSorting.SelectedCells.Count > 0 &&
        dataGridViewSorting.SelectedCells[0].ColumnIndex == 0;
      buttonSortingUp.Enabled = dataGridViewSorting.SelectedCells.Count > 0 &&
        dataGridViewSorting.SelectedCells[0].RowIndex > 0;
      // Down is enabled only above the last row. For example, with 4 rows, row indices 0 to 2
      // enable it and row 3 does not.
      buttonSortingDown.Enabled = dataGridViewSorting.SelectedCells.Count > 0 &&
        dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1;
      buttonSortingDelete.Enabled = dataGridViewSorting.SelectedCells.Count > 0;
      // The filters Expression button is enabled for column 0 or column 2, the same columns its
      // click handler accepts.
      buttonFiltersExpression.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
        (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 ||
        dataGridViewFilters.SelectedCells[0].ColumnIndex == 2);
      buttonFiltersUp.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
        dataGridViewFilters.SelectedCells[0].RowIndex > 0;
      buttonFiltersDown.Enabled = dataGridViewFilters.SelectedCells.Count > 0 &&
        dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1;
      buttonFiltersDelete.Enabled = dataGridViewFilters.SelectedCells.Count > 0;
    }
    #endregion
  }
}

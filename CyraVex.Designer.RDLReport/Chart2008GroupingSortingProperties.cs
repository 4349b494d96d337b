/*
 * Implements a dialog that edits one chart member's grouping: its group name, label, group-on
 * expressions, group filters and sort expressions. The constructor localizes captions, then
 * LoadData copies the member's values into a text box, a combo box and three grids, converting
 * stored values to display texts through the report document. Button handlers change only these
 * controls, mostly through the EditExpression dialog, and each grid selection change re-runs
 * SetEnabledButtons. Nothing is written back until the form closes with OK, when the name and
 * grouping are validated and SaveData converts texts back and rebuilds the member's lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
	public partial class Chart2008GroupingSortingProperties : Form
	{
		/// <summary>
		/// Replaced in LoadTextResources with a localized text; the empty initializer only holds
		/// until then.
		/// </summary>
		private string expression = "";
		/// <summary>
		/// Direction captions: LoadData puts these into the direction combo column and cells, and
		/// SaveData compares cell text with descending, so both rely on the localized values that
		/// LoadTextResources sets before LoadData runs.
		/// </summary>
		private string ascending = "Ascending";
		private string descending = "Descending";
		
		/// <summary>
		/// The chart member being edited; it is changed in place, and only by SaveData.
		/// </summary>
		ChartMember member;
		ReportLayout reportLayout;
        Report report;
        string dataSetName;
        string dataSetText;
        /// <summary>
        /// Group name at opening, so CheckGroupNameIsUnique accepts an unchanged name without
        /// searching further.
        /// </summary>
        string oldGroupName;
        /// <summary>
        /// Names from the caller that a changed name must not equal; checked before the
        /// document-wide check.
        /// </summary>
        List<string> oldGroupNamesList;

		/// <summary>
		/// Order matters: controls must exist before LoadTextResources sets their captions, the
		/// localized direction strings must be set before LoadData fills the direction column, and
		/// SetEnabledButtons runs last so button states match the filled grids.
		/// </summary>
		public Chart2008GroupingSortingProperties(List<string> groupNames, ChartMember member, ReportLayout reportLayout, string dataSetText)
		{

			InitializeComponent();
            LoadTextResources();
            oldGroupName = member.Group.Name;
            oldGroupNamesList = groupNames;
			this.member = member;
			this.reportLayout = reportLayout;
			report = reportLayout.Document.Report;
            // Document's name form of the dataset text, kept alongside the text itself; the text
            // form is what every conversion and editor call below receives.
            dataSetName = reportLayout.Document.ConvertDataSetText2Name(dataSetText);
            this.dataSetText = dataSetText;
			LoadData();
			SetEnabledButtons();
		}

		/// <summary>
		/// Replaces the designer's fixed captions with strings looked up by key in this assembly's
		/// resources; labels get their trailing colon appended here, not from the resource.
		/// </summary>
		private void LoadTextResources()
		{
			expression = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>");
			ascending = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Ascending");
			descending = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Descending");
			
			this.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.ChartGroupingSortingProperties");
			
			//"Tab: General".
			tabPageGeneral.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.General");
				
			labelName.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Name") + ":";
			
			labelGroupOn.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupOn") + ":";
			GroupOnExpression.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			
			// OK and Cancel come from the shared text table by key, not from this assembly's local
			// resources.
			buttonOK.Text = Resources.Text.Get("OK");
			buttonCancel.Text = Resources.Text.Get("CANCEL");
			
			
			//"Tab: Filters".
			tabPageFilters.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Filters");
				
			labelFilterGrid.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.FilterGrid") + ":";
			FiltersExpression.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			FiltersOperator.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Operator");
			FiltersValue.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Value");
			
			
			//"Tab: Sorting".
			tabPageSorting.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Sorting");
				
			labelSortOn.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.SortOn") + ":";
			SortingExpression.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Expression");
			SortingDirection.HeaderText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.Direction");
		}

        /// <summary>
        /// Fills the controls from member. Every stored expression passes through
        /// ConvertValues2Texts so the grids show display text, and SaveData applies
        /// ConvertTexts2Values to the same cells, so opening and confirming round-trips each value
        /// through both conversions.
        /// </summary>
        private void LoadData()
		{
            //"Tab: General"
			textBoxName.Text = member.Group.Name;
            comboBoxLabel.Text = this.reportLayout.Document.ConvertValues2Texts(dataSetText, this.member.Label);
			
            // One grid row per group expression, in stored order, which is the order SaveData
            // writes back.
            foreach (string expr in member.Group.GroupExpressions)
			{
				int n = dataGridViewGroupOn.Rows.Add();
                this.dataGridViewGroupOn.Rows[n].Cells["GroupOnExpression"].Value =
                    reportLayout.Document.ConvertValues2Texts(dataSetText, expr);
			}
			
            // Offers the dataset's field symbols as label choices; the label text was set above,
            // so it need not be one of these items.
            foreach(string text in this.reportLayout.Document.GetFieldSymbolsList(dataSetText, ""))
            {
                comboBoxLabel.Items.Add(text);
            }

            //"Tab: Filters".
            if (member.Group.Filters != null)
            {
                foreach (Filter filter in member.Group.Filters)
                {
                    int n = dataGridViewFilters.Rows.Add();
                    dataGridViewFilters.Rows[n].Cells["FiltersExpression"].Value =
                        reportLayout.Document.ConvertValues2Texts(dataSetText, filter.FilterExpression);
                    string filterOperator = "";
                    // Maps the stored operator to the same strings listed in the designer's
                    // FiltersOperator items; an operator not matched here leaves an empty string
                    // in the cell.
                    switch (filter.Operator)
                    {
                        case OperatorEnum.Equal: filterOperator = "="; break;
                        case OperatorEnum.Like: filterOperator = "Like"; break;
                        case OperatorEnum.NotEqual: filterOperator = "!="; break;
                        case OperatorEnum.GreaterThan: filterOperator = ">"; break;
                        case OperatorEnum.GreaterThanOrEqual: filterOperator = ">="; break;
                        case OperatorEnum.LessThan: filterOperator = "<"; break;
                        case OperatorEnum.LessThanOrEqual: filterOperator = "<="; break;
                        case OperatorEnum.TopN: filterOperator = "Top N"; break;
                        case OperatorEnum.BottomN: filterOperator = "Bottom N"; break;
                        case OperatorEnum.TopPercent: filterOperator = "Top %"; break;
                        case OperatorEnum.BottomPercent: filterOperator = "Bottom %"; break;
                        case OperatorEnum.In: filterOperator = "In"; break;
                        case OperatorEnum.Between: filterOperator = "Between"; break;
                    }
                    dataGridViewFilters.Rows[n].Cells["FiltersOperator"].Value = filterOperator;
                    
                    // Only the first filter value is shown; a filter with no values leaves the
                    // Value cell null.
                    if (filter.FilterValues.Count > 0)
                    {
                        dataGridViewFilters.Rows[n].Cells["FiltersValue"].Value =
                            reportLayout.Document.ConvertValues2Texts(dataSetText, filter.FilterValues[0]);
                    }
                }
            }
			
            
            // Items are rebuilt with the localized captions so the cell values set below, and the
            // comparison in SaveData, use the same strings as the combo list.
            DataGridViewComboBoxColumn dgcc = this.dataGridViewSorting.Columns["SortingDirection"] as DataGridViewComboBoxColumn;
			if (dgcc != null)
			{
                dgcc.Items.Clear();
                dgcc.Items.Add(ascending);
                dgcc.Items.Add(descending);
			}
			//"Tab: Sorting".
			if (member.SortExpressions != null && member.SortExpressions.SortByCollection != null)
            {
                foreach (SortBy sort in member.SortExpressions.SortByCollection)
                {
                    int n = dataGridViewSorting.Rows.Add();
                    dataGridViewSorting.Rows[n].Cells["SortingExpression"].Value =
                        reportLayout.Document.ConvertValues2Texts(dataSetText ,sort.SortExpression);
                    // Any direction other than Descending is shown as the ascending caption.
                    if (sort.Direction == DirectionEnum.Descending)
                    {
                        dataGridViewSorting.Rows[n].Cells["SortingDirection"].Value = descending;
                    }
                    else
                    {
                        dataGridViewSorting.Rows[n].Cells["SortingDirection"].Value = ascending;
                    }
                }
            }
		}
		
		/// <summary>
		/// Writes the controls back into member; called only from FormClosing after both checks
		/// pass. The group name is normalized exactly as CheckGroupNameIsUnique normalized it. Each
		/// list is cleared and rebuilt from the grid rows in displayed order, so row moves in the
		/// grids become the stored order.
		/// </summary>
		private void SaveData()
		{
            //"Tab: General".
            member.Group.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(textBoxName.Text, true);
            member.Label = this.reportLayout.Document.ConvertTexts2Values(dataSetText, this.comboBoxLabel.Text);
				
            // Grid rows replace all previous group expressions; CheckGroupGroupingNotEmpty ensured
            // at least one row exists.
            member.Group.GroupExpressions.Clear();
			foreach(DataGridViewRow row in dataGridViewGroupOn.Rows)
			{
                member.Group.GroupExpressions.Add(reportLayout.Document.ConvertTexts2Values(dataSetText,
                    row.Cells["GroupOnExpression"].Value.ToString()));
			}
			
			//"Tab: Filters".
            if (member.Group.Filters != null)
            {
                member.Group.Filters.Clear();
            }
			// Rows lacking an expression or an operator are skipped; each saved filter gets at
			// most one value, and a value that converts to an empty string is dropped rather than
			// stored.
			foreach(DataGridViewRow row in dataGridViewFilters.Rows)
			{
				if (row.Cells["FiltersExpression"].Value != null && row.Cells["FiltersOperator"].Value != null)
				{
					string expression = reportLayout.Document.ConvertTexts2Values(dataSetText, row.Cells["FiltersExpression"].Value.ToString());
					string strOperator = row.Cells["FiltersOperator"].Value.ToString();
					OperatorEnum ope = OperatorEnum.Equal;
					// Reverse of the mapping in LoadData; an operator text not listed keeps the
					// Equal default.
					switch (strOperator)
					{
					    case "=": ope = OperatorEnum.Equal; break;
                        case "Like": ope = OperatorEnum.Like; break;
                        case "!=": ope = OperatorEnum.NotEqual; break;
                        case ">": ope = OperatorEnum.GreaterThan; break;
                        case ">=": ope = OperatorEnum.GreaterThanOrEqual; break;
                        case "<": ope = OperatorEnum.LessThan; break;
                        case "<=": ope = OperatorEnum.LessThanOrEqual; break;
                        case "Top N": ope = OperatorEnum.TopN; break;
                        case "Bottom N": ope = OperatorEnum.BottomN; break;
                        case "Top %": ope = OperatorEnum.TopPercent; break;
                        case "Bottom %": ope = OperatorEnum.BottomPercent; break;
                        case "In": ope = OperatorEnum.In; break;
                        case "Between": ope = OperatorEnum.Between; break;
					}
					
					Filter filter = new Filter(expression, ope);
					filter.FilterValues.Clear();
					if (row.Cells["FiltersValue"].Value != null)
					{
						string filtervalue = reportLayout.Document.ConvertTexts2Values(dataSetText, row.Cells["FiltersValue"].Value.ToString());
						if (filtervalue != "")
						{
							filter.FilterValues.Add(filtervalue);
						}
					}
                    // The collection is created only when a filter is actually added, since it may
                    // have been null on entry.
                    if (member.Group.Filters == null)
                    {
                        member.Group.Filters = new FilterCollection();
                    }
					member.Group.Filters.Add(filter);
				}
			}
			// An emptied filter list is stored as null, so a member without filters keeps Filters
			// null rather than an empty collection.
			if (member.Group.Filters != null && member.Group.Filters.Count == 0)
            {
                member.Group.Filters = null;
            }
				
			//"Tab: Sorting".
            if (member.SortExpressions != null && member.SortExpressions.SortByCollection != null)
            {
                member.SortExpressions.SortByCollection.Clear();
            }
            // With no sort rows nothing is created; a cleared existing list is turned into a null
            // Sorting below.
            if (dataGridViewSorting.Rows.Count > 0)
            {
                if (member.SortExpressions == null)
                {
                    member.SortExpressions = new Sorting();
                }
                if (member.SortExpressions.SortByCollection == null)
                {
                    member.SortExpressions.SortByCollection = new List<SortBy>();
                }
				foreach(DataGridViewRow row in dataGridViewSorting.Rows)
				{
					// Rows missing either the expression or the direction are skipped.
					if (row.Cells["SortingExpression"].Value != null && row.Cells["SortingDirection"].Value != null)
					{
						string expression = reportLayout.Document.ConvertTexts2Values(dataSetText, row.Cells["SortingExpression"].Value.ToString());
						string strOrder = row.Cells["SortingDirection"].Value.ToString();
						DirectionEnum direction = DirectionEnum.Ascending;
						// Direction is read by comparing with the localized descending caption;
						// any other text, including the ascending caption, gives Ascending.
						if (strOrder == descending)
						{
							direction = DirectionEnum.Descending;
						}

                        member.SortExpressions.SortByCollection.Add(new SortBy(expression, direction));
					}
				}
			}
            // Drops the whole Sorting object when no sort remains, for example when all rows were
            // deleted or every row was skipped.
            if (member.SortExpressions != null && member.SortExpressions.SortByCollection != null
                && member.SortExpressions.SortByCollection.Count == 0)
            {
                member.SortExpressions = null;
            }
        }
		

		/// <summary>
		/// Opens the expression editor on the selected group-on cell, starting from "= " when the
		/// cell is empty. Confirming an empty result or a bare "=" removes that row instead of
		/// storing it.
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
				editExpression.Report = report;
				editExpression.ConstList = null;
                editExpression.DataSetText = dataSetText;
				if (editExpression.ShowDialog() == DialogResult.OK)
				{
					if (editExpression.Value.Trim() == "" || editExpression.Value.Trim() == "=")
					{
						dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
						return;
					}
					dataGridViewGroupOn.SelectedCells[0].Value = editExpression.Value;
				}
			}
		}
		
		/// <summary>
		/// Adds a group expression only when the editor returns something other than empty or "="
		/// after trimming. With a selected cell the new row goes just after it, e.g. a selection in
		/// row 2 gives a new row at index 3; otherwise it is appended.
		/// </summary>
		private void buttonGroupOnAdd_Click(object sender, EventArgs e)
		{
			EditExpression editExpression = new EditExpression();
			editExpression.InitialValue = "= ";
			editExpression.Report = report;
			editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
			if (editExpression.ShowDialog() == DialogResult.OK && 
			    !String.IsNullOrEmpty(editExpression.Value) &&
			    editExpression.Value.Trim() != "=")
			{
				if (dataGridViewGroupOn.SelectedCells.Count > 0)
				{
					//Insert mode.
						int n = dataGridViewGroupOn.SelectedCells[0].RowIndex + 1;
						// Inserting with an empty value array creates a blank row at n, filled on
						// the next lines.
						dataGridViewGroupOn.Rows.Insert(n, new object[]{});
						DataGridViewRow row = dataGridViewGroupOn.Rows[n];
						row.Cells["GroupOnExpression"].Value = editExpression.Value;
						row.Selected = true;
				}
				else
				{
					//Add mode.
					int n = dataGridViewGroupOn.Rows.Add();
					DataGridViewRow row = dataGridViewGroupOn.Rows[n];
					row.Cells["GroupOnExpression"].Value = editExpression.Value;
					row.Selected = true;
				}
			}
		}

		/// <summary>
		/// Removes the row of the selected cell, or the last row when nothing is selected.
		/// </summary>
		private void buttonGroupOnDelete_Click(object sender, EventArgs e)
		{
			if (dataGridViewGroupOn.SelectedCells.Count > 0)
			{
				dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.SelectedCells[0].RowIndex);
			}
			else
			{
				if (dataGridViewGroupOn.Rows.Count > 0)
				{
					dataGridViewGroupOn.Rows.RemoveAt(dataGridViewGroupOn.Rows.Count - 1);
				}
			}
		}
		
		/// <summary>
		/// Edits the label combo text through the expression editor, starting from the current
		/// text; unlike the grid editors, any confirmed result, even empty, is kept.
		/// </summary>
		private void buttonDocumentMap_Click(object sender, EventArgs e)
		{
			EditExpression editExpression = new EditExpression();
			editExpression.InitialValue = comboBoxLabel.Text;
			editExpression.Report = report;
			editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
			if (editExpression.ShowDialog() == DialogResult.OK)
			{
				comboBoxLabel.Text = editExpression.Value;
			}
		}
		
		/// <summary>
		/// Inserts a filter row after the selected row, or appends one, with the operator defaulted
		/// to "="; selecting the Value cell leaves the user on the cell still to fill.
		/// </summary>
		private void buttonFiltersAdd_Click(object sender, EventArgs e)
		{
			EditExpression editExpression = new EditExpression();
			editExpression.InitialValue = "= ";
			editExpression.Report = report;
			editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
			if (editExpression.ShowDialog() == DialogResult.OK && 
			    !String.IsNullOrEmpty(editExpression.Value) &&
			    editExpression.Value.Trim() != "=")
			{
				int n = 0;
				if (dataGridViewFilters.SelectedCells.Count > 0)
				{
					n = dataGridViewFilters.SelectedCells[0].RowIndex + 1;
					dataGridViewFilters.Rows.Insert(n, new object[]{});
				}
				else
				{
					n = dataGridViewFilters.Rows.Add();
				}
				DataGridViewRow row = dataGridViewFilters.Rows[n];
				row.Cells["FiltersExpression"].Value = editExpression.Value;
				row.Cells["FiltersOperator"].Value = "=";
				row.Cells["FiltersValue"].Selected = true;
			}
		}
		
		/// <summary>
		/// Only the Expression (column 0) and Value (column 2) cells go through the editor; the
		/// Operator combo in column 1 does not. Unlike the group-on editor, an empty confirmed
		/// result is stored as is.
		/// </summary>
		private void buttonFiltersExpression_Click(object sender, EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0)
			{
				if (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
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
					editExpression.Report = report;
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
		/// Moves the selected row up by removing and reinserting the same row object at n - 1, then
		/// reselecting the remembered cell so the selection follows the row. Row 0 is not moved.
		/// </summary>
		private void buttonFiltersUp_Click(object sender, EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0)
			{
				int n = dataGridViewFilters.SelectedCells[0].RowIndex;
				int m = n - 1;
				DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
				DataGridViewRow row = dataGridViewFilters.Rows[n];
				dataGridViewFilters.Rows.Remove(row);
				dataGridViewFilters.Rows.Insert(m, row);
				cell.Selected = true;
			}
		}

		/// <summary>
		/// After Remove the rows below shift up one, so inserting at n + 1 lands after the former
		/// successor: rows A, B, C with B selected (n = 1) become A, C, then A, C, B. The last row
		/// is not moved.
		/// </summary>
		private void buttonFiltersDown_Click(object sender, EventArgs e)
		{
			if (dataGridViewFilters.SelectedCells.Count > 0 && 
			    dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1)
			{
				int n = dataGridViewFilters.SelectedCells[0].RowIndex;
				int m = n + 1;
				DataGridViewCell cell = dataGridViewFilters.SelectedCells[0];
				DataGridViewRow row = dataGridViewFilters.Rows[n];
				dataGridViewFilters.Rows.Remove(row);
				dataGridViewFilters.Rows.Insert(m, row);
				cell.Selected = true;
			}
		}
		
		/// <summary>
		/// Same rule as the group-on delete: the selected row, else the last row.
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
				{
					dataGridViewFilters.Rows.RemoveAt(dataGridViewFilters.Rows.Count - 1);
				}
			}
		}
		
		/// <summary>
		/// Like the filter add, but the new row's direction defaults to the localized ascending
		/// caption and the direction cell is selected so the user can change it.
		/// </summary>
		private void buttonSortingAdd_Click(object sender, EventArgs e)
		{
			EditExpression editExpression = new EditExpression();
			editExpression.InitialValue = "= ";
			editExpression.Report = report;
			editExpression.ConstList = null;
            editExpression.DataSetText = dataSetText;
			if (editExpression.ShowDialog() == DialogResult.OK && 
			    !String.IsNullOrEmpty(editExpression.Value) &&
			    editExpression.Value.Trim() != "=")
			{
				int n = 0;
				if (dataGridViewSorting.SelectedCells.Count > 0)
				{
					n = dataGridViewSorting.SelectedCells[0].RowIndex + 1;
					dataGridViewSorting.Rows.Insert(n, new object[]{});
				}
				else
				{
					n = dataGridViewSorting.Rows.Add();
				}
				DataGridViewRow row = dataGridViewSorting.Rows[n];
				row.Cells["SortingExpression"].Value = editExpression.Value;
				row.Cells["SortingDirection"].Value = ascending;
				row.Cells["SortingDirection"].Selected = true;
			}
		}
		
		/// <summary>
		/// Only the Expression column (index 0) opens the editor; the direction is chosen in its
		/// combo cell.
		/// </summary>
		private void buttonSortingExpression_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				if (dataGridViewSorting.SelectedCells[0].ColumnIndex == 0)
				{
					EditExpression editExpression = new EditExpression();
					if (dataGridViewSorting.SelectedCells[0].Value == null)
					{
						editExpression.InitialValue = "= ";
					}
					else
					{
						editExpression.InitialValue = dataGridViewSorting.SelectedCells[0].Value.ToString();
					}
					editExpression.Report = report;
					editExpression.ConstList = null;
                    editExpression.DataSetText = dataSetText;
					if (editExpression.ShowDialog() == DialogResult.OK)
					{
						dataGridViewSorting.SelectedCells[0].Value = editExpression.Value;
					}
				}
			}
		}
		
		/// <summary>
		/// Same remove-and-reinsert move as the filter grid, upward.
		/// </summary>
		private void buttonSortingUp_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0)
			{
				int n = dataGridViewSorting.SelectedCells[0].RowIndex;
				int m = n - 1;
					DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];
				DataGridViewRow row = dataGridViewSorting.Rows[n];
				dataGridViewSorting.Rows.Remove(row);
				dataGridViewSorting.Rows.Insert(m, row);
				cell.Selected = true;
			}
		}

		/// <summary>
		/// Same remove-and-reinsert move as the filter grid, downward.
		/// </summary>
		private void buttonSortingDown_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0 && 
			    dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1)
			{
				int n = dataGridViewSorting.SelectedCells[0].RowIndex;
				int m = n + 1;
				DataGridViewCell cell = dataGridViewSorting.SelectedCells[0];
				DataGridViewRow row = dataGridViewSorting.Rows[n];
				dataGridViewSorting.Rows.Remove(row);
				dataGridViewSorting.Rows.Insert(m, row);
				cell.Selected = true;
			}
		}
		
		/// <summary>
		/// Same rule as the other grids: the selected row, else the last row.
		/// </summary>
		private void buttonSortingDelete_Click(object sender, EventArgs e)
		{
			if (dataGridViewSorting.SelectedCells.Count > 0)
			{
				dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.SelectedCells[0].RowIndex);
			}
			else
			{
				if (dataGridViewSorting.Rows.Count > 0)
				{
					dataGridViewSorting.Rows.RemoveAt(dataGridViewSorting.Rows.Count - 1);
				}
			}
		}

		/// <summary>
		/// Runs on every close, but only an OK result is validated and saved. The name check runs
		/// first, so only the first failure is reported; setting e.Cancel keeps the dialog open so
		/// the user can fix it. A Cancel close writes nothing, leaving member as it was.
		/// </summary>
		private void ChartGroupingSortingProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
                if (!CheckGroupNameIsUnique())
                {
                    MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupNameIsNotUnique") +
                        ": " + textBoxName.Text);
                    e.Cancel = true;
                    return;
                }
                if (!CheckGroupGroupingNotEmpty())
                {
                    MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.GroupingExpressionCantBeEmpty"));
                    e.Cancel = true;
                    return;
                }

				SaveData();
			}
		}
        /// <summary>
        /// The grouping must have at least one group-on row; the row contents are not checked here.
        /// </summary>
        private bool CheckGroupGroupingNotEmpty()
        {
            if (this.dataGridViewGroupOn.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Normalizes the typed name the way SaveData will, then accepts it if it equals the name
        /// at opening; otherwise it must equal none of the caller's names and pass the document's
        /// own check, which is given member.Group.
        /// </summary>
        private bool CheckGroupNameIsUnique()
        {
            string newName = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(this.textBoxName.Text, true);
            if (this.oldGroupName == newName)
            {
                return true;
            }
            //check group name list.
            foreach (string name in oldGroupNamesList)
            {
                if (newName == name)
                {
                    return false;
                }
            }
            if (reportLayout.Document.CheckGroupNameIsUnique(newName, member.Group))
            {
                return true;
            }
            return false;
        }
		
		/// <summary>
		/// Each grid's selection change refreshes every button state, not just that grid's.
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
		/// Enables each action only when it can apply to the current selection: expression buttons
		/// need a selected cell in an editable column (any for group-on, 0 or 2 for filters, 0 for
		/// sorting), Up needs a row above and Down a row below. Delete buttons are enabled only
		/// while a cell is selected.
		/// </summary>
		void SetEnabledButtons()
		{
			this.buttonGroupOnExpression.Enabled = (dataGridViewGroupOn.SelectedCells.Count > 0);
			this.buttonGroupOnDelete.Enabled = (dataGridViewGroupOn.SelectedCells.Count > 0);
			this.buttonFiltersExpression.Enabled = (dataGridViewFilters.SelectedCells.Count > 0 && (dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || dataGridViewFilters.SelectedCells[0].ColumnIndex == 2));
			this.buttonFiltersUp.Enabled = (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex > 0);
			this.buttonFiltersDown.Enabled = (dataGridViewFilters.SelectedCells.Count > 0 && dataGridViewFilters.SelectedCells[0].RowIndex < dataGridViewFilters.Rows.Count - 1);
			this.buttonFiltersDelete.Enabled = (dataGridViewFilters.SelectedCells.Count > 0);
			this.buttonSortingExpression.Enabled = (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].ColumnIndex == 0);
			this.buttonSortingUp.Enabled = (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex > 0);
			this.buttonSortingDown.Enabled = (dataGridViewSorting.SelectedCells.Count > 0 && dataGridViewSorting.SelectedCells[0].RowIndex < dataGridViewSorting.Rows.Count - 1);
			this.buttonSortingDelete.Enabled = (dataGridViewSorting.SelectedCells.Count > 0);
		}
	}
}

/*
 * Event handlers for the chart properties dialog's tabs: category and series groupings of
 * this.Chart, axis and legend style buttons, 3D effect controls, the filter grid and the
 * navigation expression boxes. The lists lbDataCategoryGroups and lbDataSeriesGroups mirror the
 * chart's grouping collections by position. Every change to a collection is therefore followed by
 * LoadCategories or LoadSeriesGroups and then a restored selection, so a list index can be used
 * straight as a collection index. The add and edit handlers make sure a dynamic part and a Sorting
 * exist and give an empty group a default name. They then hand those Grouping and Sorting objects
 * themselves to ChartGroupingSortingProperties; only the label is copied back when the dialog
 * returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport
{
	public partial class ChartProperties : System.Windows.Forms.Form
	{
		/// <summary>
		/// Rebuilds the category list with one entry per grouping. A grouping with no dynamic
		/// categories or no Grouping still gets an empty-string entry, so list positions stay equal
		/// to collection positions; a null collection leaves the list empty.
		/// </summary>
		private void LoadCategories()
		{
			this.lbDataCategoryGroups.Items.Clear();
			CategoryGroupingCollection CategoryGroupings = this.Chart.CategoryGroupings;
			if (CategoryGroupings != null)
			{
				for (int i = 0; i < CategoryGroupings.Count; i++)
				{
					string name = "";
					if (CategoryGroupings[i].DynamicCategories != null)
					{
						Grouping Grouping = CategoryGroupings[i].DynamicCategories.Grouping;
						if (Grouping != null) name = Grouping.Name;
					}
					this.lbDataCategoryGroups.Items.Add(name);
				}
			}
		}

		/// <summary>
		/// Appends a new grouping at index pos, the old count. If the chart has no collection yet,
		/// a fresh one is built here and is attached to the chart only on OK. On cancel the new
		/// entry is removed again, leaving the chart as it was.
		/// </summary>
		private void btnDataCategoryGroupsAdd_Click(object sender, System.EventArgs e)
		{
			int pos = 0;
			CategoryGroupingCollection CategoryGroupings = this.Chart.CategoryGroupings;
			if (CategoryGroupings == null) CategoryGroupings = new CategoryGroupingCollection();
			pos = CategoryGroupings.Count;
			CategoryGroupings.Add(new CategoryGrouping());
			if (CategoryGroupings[pos].DynamicCategories == null)
				CategoryGroupings[pos].DynamicCategories = new DynamicCategories(new Grouping());
			// Creating the Sorting here guarantees the dialog never receives a null Sorting.
			if (CategoryGroupings[pos].DynamicCategories.Sorting == null)
				CategoryGroupings[pos].DynamicCategories.Sorting = new Sorting();

			Grouping Grouping = CategoryGroupings[pos].DynamicCategories.Grouping;
			Sorting Sorting = CategoryGroupings[pos].DynamicCategories.Sorting;
			string Label = CategoryGroupings[pos].DynamicCategories.Label;
			// The default name combines the chart name and the position, e.g. chart "Chart1" with
			// two groupings already present gives "Chart1_CategoryGroup2".
			if (string.IsNullOrEmpty(Grouping.Name)) Grouping.Name = this.Chart.Name + "_CategoryGroup" + pos.ToString();
			ChartGroupingSortingProperties f = new ChartGroupingSortingProperties(GetEditedGroupingsNames(), Grouping, Sorting, Label,
				this.ReportLayout, this.cbDataDataSetName.Text);
			if (f.ShowDialog() == DialogResult.OK)
			{
				CategoryGroupings[pos].DynamicCategories.Label = f.Label;
				// This assignment matters when the collection was created above; for an existing
				// collection it is the same object.
				this.Chart.CategoryGroupings = CategoryGroupings;
				this.LoadCategories();
				// Reloading clears the selection, so the new entry is selected again by its
				// position.
				this.lbDataCategoryGroups.SelectedIndex = pos;
			}
			else
				CategoryGroupings.RemoveAt(pos);
		}

		/// <summary>
		/// With pos &gt;= 0 the list came from a non-null collection, so indexing it is valid. A
		/// missing DynamicCategories or Sorting created below stays in place even if the dialog is
		/// cancelled.
		/// </summary>
		private void btnDataCategoryGroupsEdit_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataCategoryGroups.SelectedIndex;
			if (pos < 0) return;
			CategoryGroupingCollection CategoryGroupings = this.Chart.CategoryGroupings;
			if (CategoryGroupings[pos].DynamicCategories == null)
				CategoryGroupings[pos].DynamicCategories = new DynamicCategories(new Grouping());
			if (CategoryGroupings[pos].DynamicCategories.Sorting == null)
				CategoryGroupings[pos].DynamicCategories.Sorting = new Sorting();

			Grouping Grouping = CategoryGroupings[pos].DynamicCategories.Grouping;
			Sorting Sorting = CategoryGroupings[pos].DynamicCategories.Sorting;
			string Label = CategoryGroupings[pos].DynamicCategories.Label;
			if (string.IsNullOrEmpty(Grouping.Name)) Grouping.Name = this.Chart.Name + "_CategoryGroup" + pos.ToString();
			ChartGroupingSortingProperties f = new ChartGroupingSortingProperties(GetEditedGroupingsNames(), Grouping, Sorting, Label,
				this.ReportLayout, this.cbDataDataSetName.Text);
			if (f.ShowDialog() == DialogResult.OK)
			{
				CategoryGroupings[pos].DynamicCategories.Label = f.Label;
				this.LoadCategories();
				this.lbDataCategoryGroups.SelectedIndex = pos;
			}
		}

		/// <summary>
		/// After removal the previous item is selected, or the first when index 0 was removed, e.g.
		/// removing index 2 of 4 selects 1. Nothing is selected once the list is empty.
		/// SetEnabledButtons then refreshes the buttons for the new state.
		/// </summary>
		private void btnDataCategoryGroupsRemove_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataCategoryGroups.SelectedIndex;
			if (pos < 0) return;
			this.Chart.CategoryGroupings.RemoveAt(pos);
			this.LoadCategories();
			if (this.Chart.CategoryGroupings.Count > 0) this.lbDataCategoryGroups.SelectedIndex = pos > 0 ? pos - 1 : 0;
			SetEnabledButtons();
		}

		/// <summary>
		/// pos &lt; 1 covers both no selection (-1) and the first item. Removing and reinserting at
		/// pos - 1 swaps the grouping with its predecessor, e.g. the item at 3 moves to 2 and the
		/// former 2 becomes 3.
		/// </summary>
		private void btnDataCategoryGroupsUp_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataCategoryGroups.SelectedIndex;
			if (pos < 1) return;
			CategoryGrouping CategoryGrouping = this.Chart.CategoryGroupings[pos];
			this.Chart.CategoryGroupings.RemoveAt(pos);
			this.Chart.CategoryGroupings.Insert(pos-1, CategoryGrouping);
			this.LoadCategories();
			this.lbDataCategoryGroups.SelectedIndex = pos - 1;
		}

		/// <summary>
		/// The lower bound is checked against the chart's collection count, so the last grouping
		/// cannot move further down.
		/// </summary>
		private void btnDataCategoryGroupsDown_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataCategoryGroups.SelectedIndex;
			if (pos < 0 || pos == this.Chart.CategoryGroupings.Count - 1) return;
			CategoryGrouping CategoryGrouping = this.Chart.CategoryGroupings[pos];
			this.Chart.CategoryGroupings.RemoveAt(pos);
			this.Chart.CategoryGroupings.Insert(pos+1, CategoryGrouping);
			this.LoadCategories();
			this.lbDataCategoryGroups.SelectedIndex = pos + 1;
		}

		/// <summary>
		/// Unlike categories, a grouping without DynamicSeries (a static series) gets no list
		/// entry. List and collection positions therefore line up only while such a grouping sits
		/// at the end, which the add handler keeps.
		/// </summary>
		private void LoadSeriesGroups()
		{
			this.lbDataSeriesGroups.Items.Clear();
			SeriesGroupingCollection SeriesGroupings = this.Chart.SeriesGroupings;
			if (SeriesGroupings != null)
			{
				for (int i = 0; i < SeriesGroupings.Count; i++)
				{
					string name = "";
					if (SeriesGroupings[i].DynamicSeries != null)
					{
						Grouping Grouping = SeriesGroupings[i].DynamicSeries.Grouping;
						if (Grouping != null) name = Grouping.Name;
						this.lbDataSeriesGroups.Items.Add(name);
					}
				}
			}
		}

		/// <summary>
		/// New series groups go in before a trailing static grouping, so the static one stays last.
		/// </summary>
		private void btnDataSeriesGroupsAdd_Click(object sender, System.EventArgs e)
		{
			int pos = 0;
			SeriesGroupingCollection SeriesGroupings = this.Chart.SeriesGroupings;
			if (SeriesGroupings == null) SeriesGroupings = new SeriesGroupingCollection();
			pos = SeriesGroupings.Count;
			// Example: [dynamic, static] has count 2; the last is static, so pos becomes 1. The
			// new grouping takes index 1 and the static one moves to 2, with default name
			// "<chart>_SeriesGroup1".
			if (pos > 0 && SeriesGroupings[pos - 1].StaticSeries != null) pos--;	// The last can be static
			SeriesGroupings.Insert(pos, new SeriesGrouping());
			if (SeriesGroupings[pos].DynamicSeries == null)
				SeriesGroupings[pos].DynamicSeries = new DynamicSeries("",this.Chart.Name + "_SeriesGroup" + pos.ToString());
			if (SeriesGroupings[pos].DynamicSeries.Sorting == null)
				SeriesGroupings[pos].DynamicSeries.Sorting = new Sorting();

			Grouping Grouping = SeriesGroupings[pos].DynamicSeries.Grouping;
			Sorting Sorting = SeriesGroupings[pos].DynamicSeries.Sorting;
			string Label = SeriesGroupings[pos].DynamicSeries.Label;
			if (string.IsNullOrEmpty(Grouping.Name)) Grouping.Name = this.Chart.Name + "_SeriesGroup" + pos.ToString();
			ChartGroupingSortingProperties f = new ChartGroupingSortingProperties(GetEditedGroupingsNames(), Grouping, Sorting, Label,
				this.ReportLayout, this.cbDataDataSetName.Text);
			if (f.ShowDialog() == DialogResult.OK)
			{
				SeriesGroupings[pos].DynamicSeries.Label = f.Label;
				this.Chart.SeriesGroupings = SeriesGroupings;
				this.LoadSeriesGroups();
				this.lbDataSeriesGroups.SelectedIndex = pos;
			}
			else
				SeriesGroupings.RemoveAt(pos);
		}

		/// <summary>
		/// Same flow as the category edit: missing parts are created, and on OK only the label is
		/// written back before the list is reloaded.
		/// </summary>
		private void btnDataSeriesGroupsEdit_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataSeriesGroups.SelectedIndex;
			if (pos < 0) return;
			SeriesGroupingCollection SeriesGroupings = this.Chart.SeriesGroupings;
			if (SeriesGroupings[pos].DynamicSeries == null)
				SeriesGroupings[pos].DynamicSeries = new DynamicSeries("", this.Chart.Name + "_SeriesGroup" + pos.ToString());
			if (SeriesGroupings[pos].DynamicSeries.Sorting == null)
				SeriesGroupings[pos].DynamicSeries.Sorting = new Sorting();

			Grouping Grouping = SeriesGroupings[pos].DynamicSeries.Grouping;
			Sorting Sorting = SeriesGroupings[pos].DynamicSeries.Sorting;
			string Label = SeriesGroupings[pos].DynamicSeries.Label;
			if (string.IsNullOrEmpty(Grouping.Name)) Grouping.Name = this.Chart.Name + "_SeriesGroup" + pos.ToString();
			ChartGroupingSortingProperties f = new ChartGroupingSortingProperties(GetEditedGroupingsNames(), Grouping, Sorting, Label,
				this.ReportLayout, this.cbDataDataSetName.Text);
			if (f.ShowDialog() == DialogResult.OK)
			{
				SeriesGroupings[pos].DynamicSeries.Label = f.Label;
				this.LoadSeriesGroups();
				this.lbDataSeriesGroups.SelectedIndex = pos;
			}
		}

		/// <summary>
		/// The selection fallback checks the list's item count, not the collection, because static
		/// groupings have no list entry.
		/// </summary>
		private void btnDataSeriesGroupsRemove_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataSeriesGroups.SelectedIndex;
			if (pos < 0) return;
			this.Chart.SeriesGroupings.RemoveAt(pos);
			this.LoadSeriesGroups();
			if (this.lbDataSeriesGroups.Items.Count > 0) this.lbDataSeriesGroups.SelectedIndex = pos > 0 ? pos - 1 : 0;
			SetEnabledButtons();
		}

		/// <summary>
		/// Same swap as the category move-up, using the list position as the collection index.
		/// </summary>
		private void btnDataSeriesGroupsUp_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataSeriesGroups.SelectedIndex;
			if (pos < 1) return;
			SeriesGrouping SeriesGrouping = this.Chart.SeriesGroupings[pos];
			this.Chart.SeriesGroupings.RemoveAt(pos);
			this.Chart.SeriesGroupings.Insert(pos - 1, SeriesGrouping);
			this.LoadSeriesGroups();
			this.lbDataSeriesGroups.SelectedIndex = pos - 1;
		}

		/// <summary>
		/// The bound is the list's item count, so the last listed dynamic group is never swapped
		/// with a trailing static grouping.
		/// </summary>
		private void btnDataSeriesGroupsDown_Click(object sender, System.EventArgs e)
		{
			int pos = this.lbDataSeriesGroups.SelectedIndex;
			if (pos < 0 || pos == this.lbDataSeriesGroups.Items.Count - 1) return;
			SeriesGrouping SeriesGrouping = this.Chart.SeriesGroupings[pos];
			this.Chart.SeriesGroupings.RemoveAt(pos);
			this.Chart.SeriesGroupings.Insert(pos + 1, SeriesGrouping);
			this.LoadSeriesGroups();
			this.lbDataSeriesGroups.SelectedIndex = pos + 1;
		}

		/// <summary>
		/// X axis buttons edit the CategoryAxis and Y axis buttons the ValueAxis. Title styles open
		/// only the Font tab, without margins or alignment. These style dialogs take their dataset
		/// from OriginalChart.DataSetName, not from the combo box the grouping dialogs use, and the
		/// dialog result is not checked.
		/// </summary>
		private void btnXAxisTitle_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.Chart.CategoryAxis.Axis.Title.Style,
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutAligning,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		/// <summary>
		/// Edits the style object CategoryAxisAxisStyle held by the form, with the same Font-only
		/// tab set as the title.
		/// </summary>
		private void btnXAxisFormatCode_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.CategoryAxisAxisStyle,
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutAligning,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		/// <summary>
		/// Grid line styles open the Border tab with the OnlyDefault flag and no margins.
		/// </summary>
		private void btnXAxisMajorInterval_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.Chart.CategoryAxis.Axis.MajorGridLines.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		private void btnXAxisMinorInterval_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.Chart.CategoryAxis.Axis.MinorGridLines.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		/// <summary>
		/// The Y axis handlers mirror the X axis ones on ValueAxis.
		/// </summary>
		private void btnYAxisTitle_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.Chart.ValueAxis.Axis.Title.Style,
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutAligning,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		/// <summary>
		/// Uses the form's ValueAxisAxisStyle object, as the X axis format button uses
		/// CategoryAxisAxisStyle.
		/// </summary>
		private void btnYAxisFormatCode_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.ValueAxisAxisStyle,
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutAligning,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		private void btnYAxisMajorInterval_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.Chart.ValueAxis.Axis.MajorGridLines.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		private void btnYAxisMinorInterval_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.Chart.ValueAxis.Axis.MinorGridLines.Style,
				StylePropertiesTabsEn.Border | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		/// <summary>
		/// The legend settings group is enabled only while the show-legend box is ticked.
		/// </summary>
		private void cbLegendShowLegend_CheckedChanged(object sender, System.EventArgs e)
		{
				gbLegend.Enabled = cbLegendShowLegend.Checked;
		}

		/// <summary>
		/// The legend style is the only one here that opens Font, Border and Fill together.
		/// </summary>
		private void btnLegendLegendStyle_Click(object sender, System.EventArgs e)
		{
			StyleProperties f = new StyleProperties(this.Chart.Legend.Style,
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutAligning,
				this.ReportLayout, this.OriginalChart.DataSetName);
			f.ShowDialog();
		}

		/// <summary>
		/// Restores the 3D controls to 30° horizontal rotation, 0% perspective, 50% wall thickness,
		/// 30° vertical rotation and simple shading, with orthographic, clustered and cylinder off.
		/// The value labels follow through the ValueChanged handlers whenever a track bar value
		/// actually changes.
		/// </summary>
		private void Set3DDefaults()
		{
			this.trb3DEffectHorizontalRotation.Value = 30;
			this.trb3DEffectPerspective.Value = 0;
			this.trb3DEffectWallThickness.Value = 50;
			this.trb3DEffectVerticalRotation.Value = 30;
			this.rb3DEffectShadingSimple.Checked = true;
			this.cb3DEffectOrthographic.Checked = false;
			this.cb3DEffectClustered.Checked = false;
			this.cb3DEffectCylinder.Checked = false;
		}

		/// <summary>
		/// The 3D settings group is enabled only while 3D display is ticked.
		/// </summary>
		private void cb3DEffectDisplayChartWith3dVisualEffect_CheckedChanged(object sender, System.EventArgs e)
		{
				gb3DEffect.Enabled = cb3DEffectDisplayChartWith3dVisualEffect.Checked;
		}

		/// <summary>
		/// Rotations show a degree sign, e.g. 30 becomes "30°"; perspective and wall thickness
		/// below show a percent sign.
		/// </summary>
		private void trb3DEffectHorizontalRotation_ValueChanged(object sender, System.EventArgs e)
		{
			lbl3DEffectHorizontalRotationValue.Text = trb3DEffectHorizontalRotation.Value.ToString() + "°";
		}

		private void trb3DEffectPerspective_ValueChanged(object sender, System.EventArgs e)
		{
			lbl3DEffectPerspectiveValue.Text = trb3DEffectPerspective.Value.ToString() + "%";
		}

		private void trb3DEffectWallThickness_ValueChanged(object sender, System.EventArgs e)
		{
			lbl3DEffectWallThicknessValue.Text = trb3DEffectWallThickness.Value.ToString() + "%";
		}

		private void trb3DEffectVerticalRotation_ValueChanged(object sender, System.EventArgs e)
		{
			lbl3DEffectVerticalRotationValue.Text = trb3DEffectVerticalRotation.Value.ToString() + "°";
		}

		private void btn3DEffectDefaults_Click(object sender, System.EventArgs e)
		{
			Set3DDefaults();
		}

		/// <summary>
		/// The expression editor starts at "= ". A result that trims to "=" counts as empty, and no
		/// row is added.
		/// </summary>
		private void btnFiltersAdd_Click(object sender, System.EventArgs e)
		{
			EditExpression f = new EditExpression();
			f.InitialValue = "= ";
			f.Report = this.Report;
			f.ConstList = null;
			f.DataSetText = this.cbDataDataSetName.Text;

			if (f.ShowDialog() == DialogResult.OK)
			{
				if (f.Value.Trim() != "=")
				{
					int r = 0;
					// The new row goes directly below the row of the first selected cell; with no
					// selection it is appended at the end.
					if (this.dataGridViewFilters.SelectedCells.Count > 0)
					{
						r = this.dataGridViewFilters.SelectedCells[0].RowIndex + 1;
						this.dataGridViewFilters.Rows.Insert(r, new object[] { });
					}
					else
						r = this.dataGridViewFilters.Rows.Add();
					DataGridViewRow Row = this.dataGridViewFilters.Rows[r];
					Row.Cells["FiltersExpression"].Value = f.Value;
					// The operator defaults to "=", and the value cell is selected so it can be
					// filled in next.
					Row.Cells["FiltersOperator"].Value = "=";
					Row.Cells["FiltersValue"].Selected = true;
				}
			}
		}

		/// <summary>
		/// Only columns 0 and 2 open the expression editor. An empty cell starts at "= ", and on OK
		/// the result replaces the cell's value as returned, with no check for a bare "=".
		/// </summary>
		private void btnFiltersExpression_Click(object sender, System.EventArgs e)
		{
			if (this.dataGridViewFilters.SelectedCells.Count > 0)
			{
				if (this.dataGridViewFilters.SelectedCells[0].ColumnIndex == 0 || this.dataGridViewFilters.SelectedCells[0].ColumnIndex == 2)
				{
					EditExpression f = new EditExpression();
					if (this.dataGridViewFilters.SelectedCells[0].Value == null)
						f.InitialValue = "= ";
					else
						f.InitialValue = this.dataGridViewFilters.SelectedCells[0].Value.ToString();
					f.Report = this.Report;
					f.ConstList = null;
					f.DataSetText = this.cbDataDataSetName.Text;

					if (f.ShowDialog() == DialogResult.OK)
					{
						this.dataGridViewFilters.SelectedCells[0].Value = f.Value;
					}
				}
			}
		}

		/// <summary>
		/// The whole row is removed and reinserted one place higher, and the same cell object is
		/// reselected so the selection follows the row, e.g. a cell in row 2 ends up selected in
		/// row 1.
		/// </summary>
		private void btnFiltersUp_Click(object sender, System.EventArgs e)
		{
			if (this.dataGridViewFilters.SelectedCells.Count > 0)
			{
				if (this.dataGridViewFilters.SelectedCells[0].RowIndex > 0)
				{
					int r = this.dataGridViewFilters.SelectedCells[0].RowIndex;
					int newR = r - 1;
					DataGridViewCell DataGridViewCell = this.dataGridViewFilters.SelectedCells[0];
					DataGridViewRow Row = this.dataGridViewFilters.Rows[r];
					this.dataGridViewFilters.Rows.Remove(Row);
					this.dataGridViewFilters.Rows.Insert(newR, Row);
					DataGridViewCell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Same move as above but one place lower; the last row, index Rows.Count - 1, is not
		/// moved.
		/// </summary>
		private void btnFiltersDown_Click(object sender, System.EventArgs e)
		{
			if (this.dataGridViewFilters.SelectedCells.Count > 0)
			{
				if (this.dataGridViewFilters.SelectedCells[0].RowIndex < this.dataGridViewFilters.Rows.Count-1)
				{
					int r = this.dataGridViewFilters.SelectedCells[0].RowIndex;
					int newR = r + 1;
					DataGridViewCell DataGridViewCell = this.dataGridViewFilters.SelectedCells[0];
					DataGridViewRow Row = this.dataGridViewFilters.Rows[r];
					this.dataGridViewFilters.Rows.Remove(Row);
					this.dataGridViewFilters.Rows.Insert(newR, Row);
					DataGridViewCell.Selected = true;
				}
			}
		}

		/// <summary>
		/// Deletes the row of the first selected cell, or the last row when no cell is selected.
		/// </summary>
		private void btnFiltersDelete_Click(object sender, System.EventArgs e)
		{
			if (this.dataGridViewFilters.SelectedCells.Count > 0)
			{
				this.dataGridViewFilters.Rows.RemoveAt(this.dataGridViewFilters.SelectedCells[0].RowIndex);
			}
			else
			{
				if (this.dataGridViewFilters.Rows.Count > 0)
					this.dataGridViewFilters.Rows.RemoveAt(this.dataGridViewFilters.Rows.Count - 1);
			}
		}

		private void btnNavigationDocumentMapLabel_Click(object sender, System.EventArgs e)
		{
			this.EditComboBoxExpression(this.cbNavigationDocumentMapLabel);
		}

		private void btnNavigationBookmarkId_Click(object sender, System.EventArgs e)
		{
			this.EditComboBoxExpression(this.cbNavigationBookmarkId);
		}

		/// <summary>
		/// Shared by the navigation buttons. Report comes from the layout's document, or is null
		/// when there is no layout. An empty box starts the editor at "= ", and a result that trims
		/// to "=" clears the box, e.g. "=  " becomes "".
		/// </summary>
		internal void EditComboBoxExpression(ComboBox cb)
		{
			EditExpression f = new EditExpression();
			f.Report = (this.ReportLayout != null) ? this.ReportLayout.Document.Report : null;
			f.ConstList = null;
			f.DataSetText = this.cbDataDataSetName.Text;
			if (string.IsNullOrEmpty(cb.Text))
				f.InitialValue = "= ";
			else
				f.InitialValue = cb.Text;
			if (f.ShowDialog() == DialogResult.OK)
			{
				cb.Text = (f.Value.Trim() == "=") ? "" : f.Value;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The designer's component container is disposed only on explicit disposal; base.Dispose
		/// then runs in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}

/*
 * Writes the dialog's controls back into a working Chart, keeps the Data tab's series list and
 * button states in step with it, and opens nested style and value dialogs. SaveChartProperties
 * reads every tab into Chart, then copies each property onto OriginalChart and passes it to
 * ReportLayout.Document.UpdateChartProperties. Series editing keeps two lists in parallel:
 * Chart.ChartData.ChartSeries and the static members of the last series grouping. LoadDataValues
 * trims or pads those members to the series count and rebuilds lbDataValues, so every add, edit,
 * remove and move calls it after changing the data. SetEnabledButtons derives the list buttons'
 * enabled states from the current selections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.Element;

namespace CyraVex.Designer.RDLReport
{
    public partial class ChartProperties : Form
    {
		/// <summary>
		/// The key of the chart type chosen in the list, else the chart's own: the list's tab is
		/// removed in the CyraVex render mode, and a list that never got a window has no selection
		/// on Mono.
		/// </summary>
		private string SelectedChartTypeKey
		{
			// The ImageKey of the first selected list item is the key. Otherwise ChartTypeToKey
			// rebuilds a key from the chart's current Type and Subtype, so saving then writes back
			// the type the chart already had.
			get { return lvGeneralChartType.SelectedItems.Count > 0 ? lvGeneralChartType.SelectedItems[0].ImageKey : ChartTypeToKey(Chart.Type, Chart.Subtype); }
		}

		/// <summary>
		/// Fills Chart tab by tab, then copies it onto OriginalChart. Any Enum.Parse below throws
		/// if its combo text is not an exact member name of the enum, and the steps after it do not
		/// run. The palette line also needs cbGeneralPalette to have a selected item.
		/// </summary>
		private void SaveChartProperties()
		{
			// General
			// - Name
			Chart.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true);
			// - Title
			Chart.Title.Caption = tbGeneralTitle.Text;
			// - ChartType
			string key = SelectedChartTypeKey;
			ChartTypeEn ct;
			SubtypeEn cst;
			// The key carries both the chart type and its subtype. SetChartSubtype sets the two
			// together rather than through separate properties.
			KeyToChartType(key, out ct, out cst);
			Chart.SetChartSubtype(ct, cst);
			// - Palette
			Chart.Palette = (PaletteEnum)Enum.Parse(typeof(PaletteEnum), cbGeneralPalette.SelectedItem.ToString());			
			// Data
			// - DataSetName
            ReportLayout.Document.GetDataSetsText2Name();
			// The combo shows the data set's display text, and ConvertDataSetText2Name maps it
			// back to the data set name stored on the chart.
			Chart.DataSetName = ReportLayout.Document.ConvertDataSetText2Name(cbDataDataSetName.Text);
			// CategoryAxis
			// - CategoryAxis (Axis)
			Chart.CategoryAxis.Axis.Title.Caption = tbXAxisTitle.Text;
			Chart.CategoryAxis.Axis.Visible = cbXAxisShowLabels.Checked;
			StyleElement.CopyStyle(Chart.CategoryAxis.Axis.Style, CategoryAxisAxisStyle);
			Chart.CategoryAxis.Axis.MajorGridLines.ShowGridLines = cbXAxisMajorGridlines.Checked;
			// Intervals, scale limits and the cross-at value are stored as the raw text of the
			// boxes with no parsing here, so an empty box becomes an empty string.
			Chart.CategoryAxis.Axis.MajorInterval = tbXAxisMajorInterval.Text;
			Chart.CategoryAxis.Axis.MinorGridLines.ShowGridLines = cbXAxisMinorGridlines.Checked;
			Chart.CategoryAxis.Axis.MinorInterval = tbXAxisMinorInterval.Text;
			// Center is assigned first as the default, so the title stays centred when none of the
			// three radio buttons is checked.
			Chart.CategoryAxis.Axis.Title.Position = TitlePositionEnum.Center;
			if (rbXAxisTitleAlignLeft.Checked)
			{
				// On the category axis, Left maps to Near and Right maps to Far.
				Chart.CategoryAxis.Axis.Title.Position = TitlePositionEnum.Near;
			}
			else if (rbXAxisTitleAlignCenter.Checked)
			{
				Chart.CategoryAxis.Axis.Title.Position = TitlePositionEnum.Center;
			}
			else if (rbXAxisTitleAlignRight.Checked)
			{
				Chart.CategoryAxis.Axis.Title.Position = TitlePositionEnum.Far;
			}
			Chart.CategoryAxis.Axis.Min = tbXAxisScaleMinimum.Text;
			Chart.CategoryAxis.Axis.Max = tbXAxisScaleMaximum.Text;
			Chart.CategoryAxis.Axis.CrossAt = tbXAxisCrossAt.Text;
			Chart.CategoryAxis.Axis.MajorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), cbXAxisMajorTickMark.Text);
			Chart.CategoryAxis.Axis.MinorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), cbXAxisMinorTickMark.Text);
			Chart.CategoryAxis.Axis.Margin = cbXAxisSideMargins.Checked;
			Chart.CategoryAxis.Axis.Reverse = cbXAxisReversed.Checked;
			Chart.CategoryAxis.Axis.Interlaced = cbXAxisInterlacedStripes.Checked;
			Chart.CategoryAxis.Axis.LogScale = cbXAxisLogarithmicScale.Checked;
			// Only the category axis gets the Scalar flag; the value-axis block below sets no
			// counterpart.
			Chart.CategoryAxis.Axis.Scalar = cbXAxisNumericOrTimeScaleValues.Checked;
			// ValueAxis
			// - ValueAxis (Axis)
			Chart.ValueAxis.Axis.Title.Caption = tbYAxisTitle.Text;
			Chart.ValueAxis.Axis.Visible = cbYAxisShowLabels.Checked;
			StyleElement.CopyStyle(Chart.ValueAxis.Axis.Style, ValueAxisAxisStyle);
			Chart.ValueAxis.Axis.MajorGridLines.ShowGridLines = cbYAxisMajorGridLines.Checked;
			Chart.ValueAxis.Axis.MajorInterval = tbYAxisMajorInterval.Text;
			Chart.ValueAxis.Axis.MinorGridLines.ShowGridLines = cbYAxisMinorGridLines.Checked;
			Chart.ValueAxis.Axis.MinorInterval = tbYAxisMinorInterval.Text;
			Chart.ValueAxis.Axis.Title.Position = TitlePositionEnum.Center;
			// On the value axis, Top maps to Far and Bottom maps to Near. Center is again the
			// default when no button is checked.
			if (rbYAxisTitleAlignTop.Checked)
			{
				Chart.ValueAxis.Axis.Title.Position = TitlePositionEnum.Far;
			}
			else if (rbYAxisTitleAlignCenter.Checked)
			{
				Chart.ValueAxis.Axis.Title.Position = TitlePositionEnum.Center;
			}
			else if (rbYAxisTitleAlignBottom.Checked)
			{
				Chart.ValueAxis.Axis.Title.Position = TitlePositionEnum.Near;
			}
			Chart.ValueAxis.Axis.Min = tbYAxisScaleMinimum.Text;
			Chart.ValueAxis.Axis.Max = tbYAxisScaleMaximum.Text;
			Chart.ValueAxis.Axis.CrossAt = tbYAxisCrossAt.Text;
			Chart.ValueAxis.Axis.MajorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), cbYAxisMajorTickMark.Text);
			Chart.ValueAxis.Axis.MinorTickMarks = (TickMarksEnum)Enum.Parse(typeof(TickMarksEnum), cbYAxisMinorTickMark.Text);
			Chart.ValueAxis.Axis.Margin = cbYAxisSideMargins.Checked;
			Chart.ValueAxis.Axis.Reverse = cbYAxisReversed.Checked;
			Chart.ValueAxis.Axis.Interlaced = cbYAxisInterlacedStripes.Checked;
			Chart.ValueAxis.Axis.LogScale = cbYAxisLogaritmicScale.Checked;
            
            // Legend
			// - Legend (Legend)
			Chart.Legend.Visible = cbLegendShowLegend.Checked;
			// Unlike the axis titles, the legend layout has no default. If no layout button is
			// checked, Legend.Layout keeps its previous value.
			if (rbLegendLayoutColumn.Checked)
			{
				Chart.Legend.Layout = CyraVex.Document.Template.RDLReport.LayoutEnum.Column;
			}
			else if (rbLegendLayoutRow.Checked)
			{
				Chart.Legend.Layout = CyraVex.Document.Template.RDLReport.LayoutEnum.Row;
			}
			else if (rbLegendLayoutTable.Checked)
			{
				Chart.Legend.Layout = CyraVex.Document.Template.RDLReport.LayoutEnum.Table;
			}
			Chart.Legend.InsidePlotArea = cbLegendDisplayLegendInsidePlotArea.Checked;
			// The twelve buttons go clockwise from the top-left corner: 1 to 3 run along the top,
			// 4 to 6 down the right side, 7 to 9 right to left along the bottom, and 10 to 12 up
			// the left side. With none checked, Position is unchanged.
			if (rbLegendPosition1.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.TopLeft;
			}
			else if (rbLegendPosition2.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.TopCenter;
			}
			else if (rbLegendPosition3.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.TopRight;
			}
			else if (rbLegendPosition4.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.RightTop;
			}
			else if (rbLegendPosition5.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.RightCenter;
			}
			else if (rbLegendPosition6.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.RightBottom;
			}
			else if (rbLegendPosition7.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.BottomRight;
			}
			else if (rbLegendPosition8.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.BottomCenter;
			}
			else if (rbLegendPosition9.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.BottomLeft;
			}
			else if (rbLegendPosition10.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.LeftBottom;
			}
			else if (rbLegendPosition11.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.LeftCenter;
			}
			else if (rbLegendPosition12.Checked)
			{
				Chart.Legend.Position = CyraVex.Document.Template.RDLReport.LegendPositionEnum.LeftTop;
			}
			
			// ThreeDProperties
			if (Chart.ThreeDProperties == null)
			{
				// The object is created only when the chart has none. The next line sets Enabled
				// in both cases, so every assignment below has an object to write to.
				Chart.ThreeDProperties = new ThreeDProperties(cb3DEffectDisplayChartWith3dVisualEffect.Checked);
			}
			Chart.ThreeDProperties.Enabled = cb3DEffectDisplayChartWith3dVisualEffect.Checked;
			// The trackbar integer values are copied as they are. Their range comes from the
			// trackbars' own limits, not from checks here.
			Chart.ThreeDProperties.Rotation = trb3DEffectHorizontalRotation.Value;
			Chart.ThreeDProperties.Perspective = trb3DEffectPerspective.Value;
			Chart.ThreeDProperties.WallThickness = trb3DEffectWallThickness.Value;
			Chart.ThreeDProperties.Inclination = trb3DEffectVerticalRotation.Value;
			// If no shading button is checked, the previous Shading value is kept.
			if (rb3DEffectShadingNone.Checked)
			{
				Chart.ThreeDProperties.Shading = ShadingEnum.None;
			}
			else if (rb3DEffectShadingRealistic.Checked)
			{
				Chart.ThreeDProperties.Shading = ShadingEnum.Real;
			}
			else if (rb3DEffectShadingSimple.Checked)
			{
				Chart.ThreeDProperties.Shading = ShadingEnum.Simple;
			}
			// Each checkbox chooses between two values: checked gives Orthographic or Cylinder,
			// and unchecked gives Perspective or Cube.
			Chart.ThreeDProperties.ProjectionMode = (cb3DEffectOrthographic.Checked) ? ProjectionModeEnum.Orthographic : ProjectionModeEnum.Perspective;
			Chart.ThreeDProperties.Clustered = cb3DEffectClustered.Checked;
			Chart.ThreeDProperties.DrawingStyle = (cb3DEffectCylinder.Checked) ? DrawingStyleEnum.Cylinder : DrawingStyleEnum.Cube;

            // Filters
            FilterCollection fList = new FilterCollection();

            // The filter collection is rebuilt from the grid on every save. A row missing either
            // its expression or its operator is dropped without notice, which also covers a blank
            // trailing row.
            foreach (DataGridViewRow row in dataGridViewFilters.Rows)
            {
                if (row.Cells["FiltersExpression"].Value != null && row.Cells["FiltersOperator"].Value != null)
                {
                    // Display texts in the expression are turned into values for the data set
                    // whose text is shown in the data-set combo.
                    string filterExpression = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, row.Cells["FiltersExpression"].Value.ToString());
                    string operatorText = row.Cells["FiltersOperator"].Value.ToString();
                    // Operator texts are matched against the exact display strings, such as "Top
                    // %" giving TopPercent. Any text not in the switch stays Equal.
                    OperatorEnum filterOperator = OperatorEnum.Equal;
                    switch (operatorText)
                    {
                        case "=":
                            filterOperator = OperatorEnum.Equal;
                            break;
                        case "Like":
                            filterOperator = OperatorEnum.Like;
                            break;
                        case "!=":
                            filterOperator = OperatorEnum.NotEqual;
                            break;
                        case ">":
                            filterOperator = OperatorEnum.GreaterThan;
                            break;
                        case ">=":
                            filterOperator = OperatorEnum.GreaterThanOrEqual;
                            break;
                        case "<":
                            filterOperator = OperatorEnum.LessThan;
                            break;
                        case "<=":
                            filterOperator = OperatorEnum.LessThanOrEqual;
                            break;
                        case "Top N":
                            filterOperator = OperatorEnum.TopN;
                            break;
                        case "Bottom N":
                            filterOperator = OperatorEnum.BottomN;
                            break;
                        case "Top %":
                            filterOperator = OperatorEnum.TopPercent;
                            break;
                        case "Bottom %":
                            filterOperator = OperatorEnum.BottomPercent;
                            break;
                        case "In":
                            filterOperator = OperatorEnum.In;
                            break;
                        case "Between":
                            filterOperator = OperatorEnum.Between;
                            break;
                    }

                    Filter filter = new Filter(filterExpression, filterOperator);

                    // Each filter gets at most one value, taken from the row's value cell. A value
                    // that converts to an empty string adds none, even for operators such as In or
                    // Between.
                    filter.FilterValues.Clear();
                    if (row.Cells["FiltersValue"].Value != null)
                    {
                        string value = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, row.Cells["FiltersValue"].Value.ToString());
                        if (value != "")
                        {
                            filter.FilterValues.Add(value);
                        }
                    }
                    fList.Add(filter);
                }
            }

			// The new collection replaces the chart's filters as a whole, so filters removed from
			// the grid disappear.
			Chart.Filters = fList;

			// Navigation
			Chart.Bookmark = ReportLayout.Document.ConvertTexts2Values(cbDataDataSetName.Text, cbNavigationBookmarkId.Text);

			// return the changed properties back to the originalChart      
			string name = this.OriginalChart.Name;
			// The name was captured above before the Name assignment below overwrites it.
			// UpdateChartProperties therefore receives the name the chart had before this save,
			// even when the user renamed it.
			OriginalChart.Action = Chart.Action;
			OriginalChart.Bookmark = Chart.Bookmark;
			OriginalChart.CategoryAxis = Chart.CategoryAxis;
			OriginalChart.CategoryGroupings = Chart.CategoryGroupings;
			OriginalChart.ChartData = Chart.ChartData;
			OriginalChart.ChartElementOutput = Chart.ChartElementOutput;
			OriginalChart.DataSetName = Chart.DataSetName;
			OriginalChart.Filters = Chart.Filters;
			OriginalChart.KeepTogether = Chart.KeepTogether;
			OriginalChart.Label = Chart.Label;
			OriginalChart.Legend = Chart.Legend;
			OriginalChart.Name = Chart.Name;
			OriginalChart.NoRows = Chart.NoRows;
			OriginalChart.PageBreakAtEnd = Chart.PageBreakAtEnd;
			OriginalChart.PageBreakAtStart = Chart.PageBreakAtStart;
			OriginalChart.Palette = Chart.Palette;
			OriginalChart.PlotArea = Chart.PlotArea;
			OriginalChart.PointWidth = Chart.PointWidth;
			OriginalChart.SeriesGroupings = Chart.SeriesGroupings;
			OriginalChart.Style = Chart.Style;
            // Type and subtype go through SetChartSubtype, in the same way as the working chart
            // was set earlier.
            OriginalChart.SetChartSubtype(Chart.Type, Chart.Subtype);
			OriginalChart.ThreeDProperties = Chart.ThreeDProperties;
			OriginalChart.Title = Chart.Title;
			OriginalChart.ToolTip = Chart.ToolTip;
			OriginalChart.ValueAxis = Chart.ValueAxis;
			OriginalChart.Visibility = Chart.Visibility;

            ReportLayout.Document.UpdateChartProperties(name, OriginalChart);
		}

		/// <summary>
		/// Each Up button needs a selection above the first row. Each Down button needs a selection
		/// that is not the last row. Edit and Remove only need a selection. For example, with 3
		/// values and index 2 selected, Up is enabled and Down is disabled.
		/// </summary>
		private void SetEnabledButtons()
		{
			// Data/Values
			int index = lbDataValues.SelectedIndex;
			btnDataValuesUp.Enabled = (index > 0);
			// Uses the series count rather than the list's item count. LoadDataValues adds one
			// list item per series, so the two agree. The check short-circuits on index -1 before
			// ChartData is touched.
			btnDataValuesDown1.Enabled = ((index > -1) && (Chart.ChartData.ChartSeries.Count > 1) && (index < Chart.ChartData.ChartSeries.Count - 1));
			btnDataValuesEdit.Enabled = (index > -1);
			btnDataValuesRemove.Enabled = (index > -1);
			// Data/CategoryGroups
			index = lbDataCategoryGroups.SelectedIndex;
			btnDataCategoryGroupsUp.Enabled = (index > 0);
			btnDataCategoryGroupsDown.Enabled = (index > -1 &&
				index < lbDataCategoryGroups.Items.Count - 1);
			btnDataCategoryGroupsEdit.Enabled = (index > -1);
			btnDataCategoryGroupsRemove.Enabled = (index > -1);
			// Data/SeriesGroups
			index = lbDataSeriesGroups.SelectedIndex;
			btnDataSeriesGroupsUp.Enabled = (index > 0);
			btnDataSeriesGroupsDown.Enabled = (index > -1 &&
				index < lbDataSeriesGroups.Items.Count - 1);
			btnDataSeriesGroupsEdit.Enabled = (index > -1);
			btnDataSeriesGroupsRemove.Enabled = (index > -1);
			// Data/Filters
			btnFiltersExpression.Enabled = (dataGridViewFilters.SelectedCells.Count > 0) &&
				((dataGridViewFilters.SelectedCells[0].ColumnIndex == 0) ||
                (dataGridViewFilters.SelectedCells[0].ColumnIndex == 2));
			// The filter buttons look only at the first selected cell. The expression button set
			// above needs column 0 or 2, Up needs a row after the first, and Down needs a row
			// before the last in Rows.
			btnFiltersUp.Enabled = (dataGridViewFilters.SelectedCells.Count > 0) &&
				(dataGridViewFilters.SelectedCells[0].RowIndex > 0);
			btnFiltersDown.Enabled = (dataGridViewFilters.SelectedCells.Count > 0) &&
				(dataGridViewFilters.SelectedCells[0].RowIndex <
				dataGridViewFilters.Rows.Count - 1);
			btnFiltersDelete.Enabled = (dataGridViewFilters.SelectedCells.Count > 0);
		}

		// General/Style
		private void btnGeneralTitleStyle_Click(object sender, EventArgs e)
		{
			// Edits Chart.Title.Style, and the dialog result is not checked. It is given
			// OriginalChart.DataSetName, which is the saved data set, not an unsaved choice in the
			// data-set combo.
			StyleProperties itemStyle = new StyleProperties(Chart.Title.Style,
				StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill | 
				StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins | 
				StylePropertiesTabsEn.WithoutAligning, ReportLayout, OriginalChart.DataSetName);
			itemStyle.ShowDialog();
		}

		// General/ChartStyle
		private void btnGeneralChartAreaStyle1_Click(object sender, EventArgs e)
		{
            // The chart area style dialog offers only the border and fill tabs.
            StyleProperties itemStyle = new StyleProperties(Chart.Style,
                StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill, 
                ReportLayout, OriginalChart.DataSetName);
            itemStyle.ShowDialog();
		}

		// General/PlotArea
		private void btnGeneralPlotAreaStyle_Click(object sender, EventArgs e)
		{
            // The plot area style dialog also offers only the border and fill tabs.
            StyleProperties itemStyle = new StyleProperties(Chart.PlotArea.Style,
                StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill, 
                ReportLayout, OriginalChart.DataSetName);
            itemStyle.ShowDialog();
		}

		//DataValues
		private void LoadDataValues()
		{
			// The series count is 0 when ChartData or its series list is missing. Static members
			// are looked for only in the last series grouping.
			int count = 0;
			if (Chart.ChartData != null && Chart.ChartData.ChartSeries != null)
			{
				count = Chart.ChartData.ChartSeries.Count;
			}
			int counter = 0;
			int seriesCollectionNumber = -1;
			if (Chart.SeriesGroupings != null && Chart.SeriesGroupings.Count > 0)
			{
				if (Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries != null)
				{
					seriesCollectionNumber = Chart.SeriesGroupings.Count - 1;
					counter = Chart.SeriesGroupings[seriesCollectionNumber].StaticSeries.StaticMemberCollecion.Count;
				}
			}
			// Trims extra members from the end. For example, 5 members and 3 series removes
			// indexes 4 and then 3. With no static series, counter is 0 and the loop does not run,
			// so index -1 is never used.
			for (int i = counter; i > count; i--)
			{
				Chart.SeriesGroupings[seriesCollectionNumber].StaticSeries.StaticMemberCollecion.RemoveAt(i - 1);
			}
			if (count > 0)
			{
				if (Chart.SeriesGroupings == null)
				{
					Chart.SeriesGroupings = new SeriesGroupingCollection();
				}
				if (seriesCollectionNumber == -1)
				{
					// This is reached only when the last grouping has no static series. A new
					// grouping is appended when there is none or the last one is dynamic;
					// otherwise the last grouping is reused. In both cases it gets a fresh
					// StaticSeries.
					seriesCollectionNumber = Chart.SeriesGroupings.Count - 1;
					if ((seriesCollectionNumber == -1) ||
					(Chart.SeriesGroupings[seriesCollectionNumber].DynamicSeries != null))
					{
						Chart.SeriesGroupings.Add(new SeriesGrouping());
						seriesCollectionNumber = Chart.SeriesGroupings.Count - 1;
					}
					Chart.SeriesGroupings[seriesCollectionNumber].StaticSeries = new StaticSeries();
				}

				counter = Chart.SeriesGroupings[seriesCollectionNumber].StaticSeries.StaticMemberCollecion.Count;
				// Pads with empty-label members until there is one per series. For example, 3
				// series and 1 member adds 2 members.
				for (int i = counter; i < count; i++)
				{
					StaticMember staticMember = new StaticMember();
					staticMember.Label = "";
					Chart.SeriesGroupings[seriesCollectionNumber].StaticSeries.StaticMemberCollecion.Add(staticMember);
					counter++;
				}
			}

			lbDataValues.Items.Clear();
			// One list item is added per series, showing the member's label converted to display
			// text; a null label shows as empty. With count 0 the list is only cleared.
			for (int i = 0; i < count; i++)
			{
				StaticMember member = this.Chart.SeriesGroupings[seriesCollectionNumber].StaticSeries.StaticMemberCollecion[i];
                string name = ReportLayout.Document.ConvertDataSetName2Text(cbDataDataSetName.Text);
                lbDataValues.Items.Add(ReportLayout.Document.ConvertValues2Texts(name, member.Label == null ? string.Empty : member.Label));
			}
		}

		private void btnDataValuesAdd_Click(object sender, EventArgs e)
		{
			// Makes sure both collections exist before they are handed to the value dialog. Index
			// -1 tells that dialog the value is new.
			if (Chart.ChartData == null)
			{
				Chart.ChartData = new ChartData();
			}
			if (Chart.SeriesGroupings == null)
			{
				Chart.SeriesGroupings = new SeriesGroupingCollection();
			}
		    string key = SelectedChartTypeKey;
			ChartTypeEn ct;
			SubtypeEn cst;
			KeyToChartType(key, out ct, out cst);

			// The default name follows the list length; with 2 values listed it is "Value3".
			string name = "Value" + (lbDataValues.Items.Count + 1).ToString();
			string reportDataSetName = ReportLayout.Document.ConvertDataSetText2Name(cbDataDataSetName.Text);
            ChartValueProperties chartValueProperties = new ChartValueProperties(this.Chart.ChartData, this.Chart.SeriesGroupings, -1, ct, cst, reportDataSetName, ReportLayout, this.Report, name);
			// On OK the list is rebuilt and the last series is selected. On cancel the list is
			// left as it was.
			if (chartValueProperties.ShowDialog() == DialogResult.OK)
			{
				LoadDataValues();
				lbDataValues.SelectedIndex = Chart.ChartData.ChartSeries.Count - 1;
			}
		}

		private void btnDataValuesEdit_Click(object sender, EventArgs e)
		{
			if (Chart.ChartData == null)
			{
				Chart.ChartData = new ChartData();
			}
			if (Chart.SeriesGroupings == null)
			{
				Chart.SeriesGroupings = new SeriesGroupingCollection();
			}

			// This is the same as adding, except the selected index is passed with an empty name,
			// and the same index is selected again after OK.
			int index = lbDataValues.SelectedIndex;
			if (index >= 0)
			{
				string key = SelectedChartTypeKey;
				ChartTypeEn ct;
				SubtypeEn cst;
				KeyToChartType(key, out ct, out cst);

                string reportDataSetName = ReportLayout.Document.ConvertDataSetText2Name(cbDataDataSetName.Text);
                ChartValueProperties chartValueProperties = new ChartValueProperties(this.Chart.ChartData, this.Chart.SeriesGroupings, index,
					ct, cst, reportDataSetName, ReportLayout, this.Report, "");
				if (chartValueProperties.ShowDialog() == DialogResult.OK)
				{
					LoadDataValues();
					lbDataValues.SelectedIndex = index;
				}
			}
		}

		private void btnDataValuesRemove_Click(object sender, EventArgs e)
		{
			int index = lbDataValues.SelectedIndex;
			if (index >= 0)
			{
				// Removes the same index from both parallel lists before reloading. This needs the
				// last grouping to have a static series holding a member at that index.
				Chart.ChartData.ChartSeries.RemoveAt(index);
				Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion.RemoveAt(index);
				LoadDataValues();
				if (Chart.ChartData.ChartSeries.Count > 0)
				{
					// Selects the item that came before the removed one, or index 0 when the first
					// was removed. For example, removing index 0 of 3 selects the former second
					// item. Nothing is selected once the list is empty.
					lbDataValues.SelectedIndex = (index > 0) ? index - 1 : 0;
				}
			}
			SetEnabledButtons();
		}

		private void btnDataValuesUp_Click(object sender, EventArgs e)
		{
			int index = lbDataValues.SelectedIndex;
			if (index > 0)
			{
				// Moves the series and its static member up by one each, so the two lists stay
				// paired. For example, index 2 becomes 1 in both lists.
				ChartSerie chartSerie = Chart.ChartData.ChartSeries[index];
				Chart.ChartData.ChartSeries.RemoveAt(index);
				Chart.ChartData.ChartSeries.Insert(index - 1, chartSerie);
				StaticMember staticMember = Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion[index];
				Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion.RemoveAt(index);
				Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion.Insert(index - 1, staticMember);
				LoadDataValues();
				lbDataValues.SelectedIndex = index - 1;
			}
		}

		private void btnDataValuesDown1_Click(object sender, EventArgs e)
		{
			int index = lbDataValues.SelectedIndex;
			// Repeats the enabled-state check from SetEnabledButtons, so a call when the button is
			// disabled does nothing.
			if ((index > -1) && (Chart.ChartData.ChartSeries.Count > 1) &&
				(index < Chart.ChartData.ChartSeries.Count - 1))
			{
				ChartSerie chartSerie = Chart.ChartData.ChartSeries[index];
				Chart.ChartData.ChartSeries.RemoveAt(index);
				Chart.ChartData.ChartSeries.Insert(index + 1, chartSerie);
				StaticMember staticMember = Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion[index];
				Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion.RemoveAt(index);
				Chart.SeriesGroupings[Chart.SeriesGroupings.Count - 1].StaticSeries.StaticMemberCollecion.Insert(index + 1, staticMember);
				LoadDataValues();
				lbDataValues.SelectedIndex = index + 1;
			}
		}
      

        /// <summary>
        /// Collects the grouping names of dynamic categories first and then dynamic series, in
        /// collection order. Static entries and null groupings are skipped, duplicates are kept,
        /// and the list is empty when both collections are null.
        /// </summary>
        private List<string> GetEditedGroupingsNames()
		{
			List<string> names = new List<string>();
			if (Chart.CategoryGroupings != null)
			{
				foreach (CategoryGrouping categoryGrouping in Chart.CategoryGroupings)
				{
					if (categoryGrouping.DynamicCategories != null)
					{
						if (categoryGrouping.DynamicCategories.Grouping != null)
						{
							names.Add(categoryGrouping.DynamicCategories.Grouping.Name);
						}
					}
				}
			}

			if (Chart.SeriesGroupings != null)
			{
				foreach (SeriesGrouping seriesGrouping in Chart.SeriesGroupings)
				{
					if (seriesGrouping.DynamicSeries != null)
					{
						if (seriesGrouping.DynamicSeries.Grouping != null)
						{
							names.Add(seriesGrouping.DynamicSeries.Grouping.Name);
						}
					}
				}
			}

			return names;
		}
    }
}

/*
 * Fills the chart properties dialog from the Chart element being edited, and supplies the
 * chart-type list and the button icons it uses. LoadChartProperties walks the chart section by
 * section: dataset, name, title, type, palette, style, plot area, data lists, both axes, legend,
 * 3D settings, filters and bookmark. Each section copies stored values into the matching controls.
 * Where a section such as the title, style, plot area, an axis, an axis title or the legend is
 * null, it is first created with defaults and assigned back to Chart, so loading itself changes
 * the chart object. The chart type can only be selected when LoadChartTypes has already filled
 * lvGeneralChartType, because the selection looks items up by key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Client;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Forms;
using CyraVex.Resources;
using CyraVex.Types;

namespace CyraVex.Designer.RDLReport
{
    public partial class ChartProperties : Form
    {
        #region Functions

        #region Initialisation

        /// <summary>
        /// Loads every tab of the dialog from Chart. The dataset combo is filled and selected first
        /// because the filter expressions, filter values and bookmark are converted to display text
        /// using cbDataDataSetName.Text. If no dataset matched, that text is whatever the combo
        /// already held. Combo boxes are appended to rather than cleared, so each call adds the
        /// palette and tick-mark names again.
        /// </summary>
        private void LoadChartProperties()
        {
            // Keys of this map are compared with Chart.DataSetName and its values with the dataset
            // display texts, which links the stored dataset name to one entry in the combo.
            var datasetsName = ReportLayout.Document.GetDataSetsName2Text();
            foreach (string DataSetText in ReportLayout.Document.GetAllDataSetsTexts())
            {
                cbDataDataSetName.Items.Add(DataSetText);
                // Chart.DataSetName is checked for null before the lookup. An entry is selected
                // only when the chart's dataset name is in the map and maps to exactly this text.
                // If several entries are equal, each match sets the same text again.
                if (Chart.DataSetName != null && datasetsName.ContainsKey(Chart.DataSetName) &&
                    datasetsName[Chart.DataSetName] == DataSetText)
                {
                    cbDataDataSetName.Text = DataSetText;
                }
            }

            //Name the Chart.
            tbGeneralName.Text = Chart.Name;

            //Title the Chart.
            if (Chart.Title == null)
            {
                // The title gets an empty Style as well, so later code can read Chart.Title.Style
                // without checking for null.
                Chart.Title = new Title();
                Chart.Title.Style = new Style();
            }
            tbGeneralTitle.Text = Chart.Title.Caption;

            //Select chart type.
            string itemKey = ChartTypeToKey(Chart.Type, Chart.Subtype);

            // IndexOfKey returns -1 when the key from ChartTypeToKey is not among the items, for
            // example when the list is still empty or the type/subtype pair has no entry. The
            // range check then skips the selection and leaves nothing selected. Setting TopItem
            // scrolls the list so the chosen type is visible.
            int itemIndex = lvGeneralChartType.Items.IndexOfKey(itemKey);
            if (itemIndex >= 0 && itemIndex < lvGeneralChartType.Items.Count)
            {
                lvGeneralChartType.Items[itemIndex].Selected = true;
                lvGeneralChartType.TopItem = lvGeneralChartType.Items[itemIndex];
            }

            // Every palette name is added in enum declaration order. The one whose name equals
            // Chart.Palette is selected. If Chart.Palette holds a value with no defined name,
            // Enum.GetName returns null and no palette is selected.
            foreach (string PaletteEnumString in Enum.GetNames(typeof (PaletteEnum)))
            {
                itemIndex = cbGeneralPalette.Items.Add(PaletteEnumString);
                if (Enum.GetName(typeof (PaletteEnum), Chart.Palette) == PaletteEnumString)
                {
                    cbGeneralPalette.SelectedItem = cbGeneralPalette.Items[itemIndex];
                }
            }

            //Set the Chart's style.
            if (Chart.Style == null)
            {
                // A default empty Style is stored on the chart, so later saving and styling code
                // always has one to work on.
                Chart.Style = new Style();
            }

            //Set the Chart's Plot Area.
            if (Chart.PlotArea == null)
            {
                // New plot areas get a light gray background and a solid default border. An
                // existing plot area is left exactly as stored.
                Chart.PlotArea = new PlotArea(new Style());
                Chart.PlotArea.Style.BackgroundColor = new ReportColor(Color.LightGray);
                Chart.PlotArea.Style.BorderStyle.Default = BorderStyleEnum.Solid;
            }

            //Set Datas of Chart.
            LoadDataValues();
            // The data value, category and series group lists load here, after the dataset combo
            // has been set and before the axes are defaulted.
            LoadCategories();
            LoadSeriesGroups();

            //Set Axis of Chart.
            if (Chart.CategoryAxis == null)
            {
                // Defaults for a missing category axis: visible, outside major ticks, no minor
                // ticks, and major and minor gridlines created but hidden. Each gridline has its
                // own Style with a solid border, so switching gridlines on in the dialog shows a
                // solid line.
                Chart.CategoryAxis = new CategoryAxis(new Axis());
                Chart.CategoryAxis.Axis.Visible = true;
                Chart.CategoryAxis.Axis.Style = new Style();
                Chart.CategoryAxis.Axis.MajorTickMarks = TickMarksEnum.Outside;
                Chart.CategoryAxis.Axis.MinorTickMarks = TickMarksEnum.None;
                Chart.CategoryAxis.Axis.MajorGridLines = new MajorGridLines(false, new Style());
                Chart.CategoryAxis.Axis.MajorGridLines.Style.BorderStyle.Default = BorderStyleEnum.Solid;
                Chart.CategoryAxis.Axis.MinorGridLines = new MinorGridLines(false, new Style());
                Chart.CategoryAxis.Axis.MinorGridLines.Style.BorderStyle.Default = BorderStyleEnum.Solid;
            }
            // The title is checked on its own because a stored axis can exist without a title. A
            // new title is centered and has an empty Style, so the Caption and Position reads
            // below always have an object.
            if (Chart.CategoryAxis.Axis.Title == null)
            {
                Chart.CategoryAxis.Axis.Title = new Title();
                Chart.CategoryAxis.Axis.Title.Position = TitlePositionEnum.Center;
                Chart.CategoryAxis.Axis.Title.Style = new Style();
            }
            
            tbXAxisTitle.Text = Chart.CategoryAxis.Axis.Title.Caption;
            cbXAxisShowLabels.Checked = Chart.CategoryAxis.Axis.Visible;
            // A new Style object is created for the dialog and passed to CopyStyle together with
            // the axis style. The X-axis style button therefore works on a separate object rather
            // than on Chart.CategoryAxis.Axis.Style itself.
            CategoryAxisAxisStyle = new Style();
            StyleElement.CopyStyle(CategoryAxisAxisStyle, Chart.CategoryAxis.Axis.Style);
            cbXAxisMajorGridlines.Checked = Chart.CategoryAxis.Axis.MajorGridLines.ShowGridLines;
            tbXAxisMajorInterval.Text = Chart.CategoryAxis.Axis.MajorInterval;
            cbXAxisMinorGridlines.Checked = Chart.CategoryAxis.Axis.MinorGridLines.ShowGridLines;
            tbXAxisMinorInterval.Text = Chart.CategoryAxis.Axis.MinorInterval;
            // On the horizontal axis Near maps to left, Center to center and Far to right. A
            // position outside these three leaves all three radio buttons unchecked.
            switch (Chart.CategoryAxis.Axis.Title.Position)
            {
                case TitlePositionEnum.Near:
                    rbXAxisTitleAlignLeft.Checked = true;
                    break;
                case TitlePositionEnum.Center:
                    rbXAxisTitleAlignCenter.Checked = true;
                    break;
                case TitlePositionEnum.Far:
                    rbXAxisTitleAlignRight.Checked = true;
                    break;
            }
            tbXAxisScaleMinimum.Text = Chart.CategoryAxis.Axis.Min;
            tbXAxisScaleMaximum.Text = Chart.CategoryAxis.Axis.Max;
            tbXAxisCrossAt.Text = Chart.CategoryAxis.Axis.CrossAt;
            // The major and minor tick-mark combos are filled with all TickMarksEnum names.
            // Setting Text to the current value's name then picks the matching item; for example
            // Outside selects the "Outside" entry.
            foreach (string TickMarksEnumString in Enum.GetNames(typeof (TickMarksEnum)))
            {
                cbXAxisMajorTickMark.Items.Add(TickMarksEnumString);
            }
            cbXAxisMajorTickMark.Text = Enum.GetName(typeof (TickMarksEnum), Chart.CategoryAxis.Axis.MajorTickMarks);
            foreach (string TickMarksEnumString in Enum.GetNames(typeof (TickMarksEnum)))
            {
                cbXAxisMinorTickMark.Items.Add(TickMarksEnumString);
            }
            cbXAxisMinorTickMark.Text = Enum.GetName(typeof (TickMarksEnum), Chart.CategoryAxis.Axis.MinorTickMarks);
            cbXAxisSideMargins.Checked = Chart.CategoryAxis.Axis.Margin;
            cbXAxisReversed.Checked = Chart.CategoryAxis.Axis.Reverse;
            cbXAxisInterlacedStripes.Checked = Chart.CategoryAxis.Axis.Interlaced;
            cbXAxisLogarithmicScale.Checked = Chart.CategoryAxis.Axis.LogScale;
            cbXAxisNumericOrTimeScaleValues.Checked = Chart.CategoryAxis.Axis.Scalar;

            //Set Value Axis of Chart.
            if (Chart.ValueAxis == null)
            {
                // The value axis defaults differ from the category axis in two ways: Margin is
                // switched on, and major gridlines are shown.
                Chart.ValueAxis = new ValueAxis(new Axis());
                Chart.ValueAxis.Axis.Visible = true;
                Chart.ValueAxis.Axis.Margin = true;
                Chart.ValueAxis.Axis.Style = new Style();
                Chart.ValueAxis.Axis.MajorTickMarks = TickMarksEnum.Outside;
                Chart.ValueAxis.Axis.MinorTickMarks = TickMarksEnum.None;
                Chart.ValueAxis.Axis.MajorGridLines = new MajorGridLines(false, new Style());
                Chart.ValueAxis.Axis.MajorGridLines.Style.BorderStyle.Default = BorderStyleEnum.Solid;
                // The gridlines are built hidden by the constructor and then switched on, so a
                // fresh value axis starts with visible major gridlines but hidden minor ones.
                Chart.ValueAxis.Axis.MajorGridLines.ShowGridLines = true;
                Chart.ValueAxis.Axis.MinorGridLines = new MinorGridLines(false, new Style());
                Chart.ValueAxis.Axis.MinorGridLines.Style.BorderStyle.Default = BorderStyleEnum.Solid;
            }
            // As with the category axis, a stored value axis without a title gets a centered title
            // with an empty Style.
            if (Chart.ValueAxis.Axis.Title == null)
            {
                Chart.ValueAxis.Axis.Title = new Title();
                Chart.ValueAxis.Axis.Title.Position = TitlePositionEnum.Center;
                Chart.ValueAxis.Axis.Title.Style = new Style();
            }
            
            tbYAxisTitle.Text = Chart.ValueAxis.Axis.Title.Caption;
            cbYAxisShowLabels.Checked = Chart.ValueAxis.Axis.Visible;
            // The value axis style is copied into its own new Style object, in the same way as the
            // category axis style.
            ValueAxisAxisStyle = new Style();
            StyleElement.CopyStyle(ValueAxisAxisStyle, Chart.ValueAxis.Axis.Style);
            cbYAxisMajorGridLines.Checked = Chart.ValueAxis.Axis.MajorGridLines.ShowGridLines;
            tbYAxisMajorInterval.Text = Chart.ValueAxis.Axis.MajorInterval;
            cbYAxisMinorGridLines.Checked = Chart.ValueAxis.Axis.MinorGridLines.ShowGridLines;
            tbYAxisMinorInterval.Text = Chart.ValueAxis.Axis.MinorInterval;
            // The vertical axis maps the same enum differently from the horizontal one: Far is top
            // and Near is bottom, so a value axis title at Far checks rbYAxisTitleAlignTop.
            switch (Chart.ValueAxis.Axis.Title.Position)
            {
                case TitlePositionEnum.Far:
                    rbYAxisTitleAlignTop.Checked = true;
                    break;
                case TitlePositionEnum.Center:
                    rbYAxisTitleAlignCenter.Checked = true;
                    break;
                case TitlePositionEnum.Near:
                    rbYAxisTitleAlignBottom.Checked = true;
                    break;
            }
            tbYAxisScaleMinimum.Text = Chart.ValueAxis.Axis.Min;
            tbYAxisScaleMaximum.Text = Chart.ValueAxis.Axis.Max;
            tbYAxisCrossAt.Text = Chart.ValueAxis.Axis.CrossAt;
            // The tick-mark combos for the value axis are filled and selected in the same way as
            // those for the category axis.
            foreach (string TickMarksEnumString in Enum.GetNames(typeof (TickMarksEnum)))
            {
                cbYAxisMajorTickMark.Items.Add(TickMarksEnumString);
            }
            cbYAxisMajorTickMark.Text = Enum.GetName(typeof (TickMarksEnum), Chart.ValueAxis.Axis.MajorTickMarks);
            foreach (string TickMarksEnumString in Enum.GetNames(typeof (TickMarksEnum)))
            {
                cbYAxisMinorTickMark.Items.Add(TickMarksEnumString);
            }
            cbYAxisMinorTickMark.Text = Enum.GetName(typeof (TickMarksEnum), Chart.ValueAxis.Axis.MinorTickMarks);
            cbYAxisSideMargins.Checked = Chart.ValueAxis.Axis.Margin;
            cbYAxisReversed.Checked = Chart.ValueAxis.Axis.Reverse;
            cbYAxisInterlacedStripes.Checked = Chart.ValueAxis.Axis.Interlaced;
            cbYAxisLogaritmicScale.Checked = Chart.ValueAxis.Axis.LogScale;

            //Set the Chart's Legend.
            if (Chart.Legend == null)
            {
                // A new legend is visible, placed at LeftCenter, and has a solid border. Its
                // Layout is not set here, so the layout radio button reflects the Legend default.
                Chart.Legend = new Legend();
                Chart.Legend.Visible = true;
                Chart.Legend.Position = LegendPositionEnum.LeftCenter;
                Chart.Legend.Style = new Style();
                Chart.Legend.Style.BorderStyle.Default = BorderStyleEnum.Solid;
            }
            cbLegendShowLegend.Checked = Chart.Legend.Visible;
            // Only Column, Row and Table have radio buttons; any other layout value leaves all
            // three unchecked.
            switch (Chart.Legend.Layout)
            {
                case LayoutEnum.Column:
                    rbLegendLayoutColumn.Checked = true;
                    break;
                case LayoutEnum.Row:
                    rbLegendLayoutRow.Checked = true;
                    break;
                case LayoutEnum.Table:
                    rbLegendLayoutTable.Checked = true;
                    break;
            }
            cbLegendDisplayLegendInsidePlotArea.Checked = Chart.Legend.InsidePlotArea;
            // The twelve radio buttons go clockwise from top-left as 1 round to left-top as 12,
            // the same order SaveChartProperties reads them in.
            switch (Chart.Legend.Position)
            {
                case LegendPositionEnum.TopLeft:
                    rbLegendPosition1.Checked = true;
                    break;
                case LegendPositionEnum.TopCenter:
                    rbLegendPosition2.Checked = true;
                    break;
                case LegendPositionEnum.TopRight:
                    rbLegendPosition3.Checked = true;
                    break;
                // Following the clockwise numbering, the left side counts upward: LeftTop is 12
                // and LeftBottom is 10.
                case LegendPositionEnum.LeftTop:
                    rbLegendPosition12.Checked = true;
                    break;
                case LegendPositionEnum.LeftCenter:
                    rbLegendPosition11.Checked = true;
                    break;
                case LegendPositionEnum.LeftBottom:
                    rbLegendPosition10.Checked = true;
                    break;
                case LegendPositionEnum.RightTop:
                    rbLegendPosition4.Checked = true;
                    break;
                case LegendPositionEnum.RightCenter:
                    rbLegendPosition5.Checked = true;
                    break;
                case LegendPositionEnum.RightBottom:
                    rbLegendPosition6.Checked = true;
                    break;
                // The bottom edge runs right to left in the same numbering, so BottomRight is 7
                // and BottomLeft is 9.
                case LegendPositionEnum.BottomLeft:
                    rbLegendPosition9.Checked = true;
                    break;
                case LegendPositionEnum.BottomCenter:
                    rbLegendPosition8.Checked = true;
                    break;
                case LegendPositionEnum.BottomRight:
                    rbLegendPosition7.Checked = true;
                    break;
            }

            //Set the Chart 3d-Effectes.
            if (Chart.ThreeDProperties == null)
            {
                // With no stored 3D settings, the checkbox is cleared and the trackbars and
                // shading controls take their values from Set3DDefaults instead of from the chart.
                cb3DEffectDisplayChartWith3dVisualEffect.Checked = false;
                Set3DDefaults();
            }
            else
            {
                cb3DEffectDisplayChartWith3dVisualEffect.Checked = Chart.ThreeDProperties.Enabled;
                // TrackBar.Value throws ArgumentOutOfRangeException for a value outside the bar's
                // Minimum to Maximum range. Stored rotation, perspective, wall thickness and
                // inclination must therefore fall inside each bar's range.
                trb3DEffectHorizontalRotation.Value = Chart.ThreeDProperties.Rotation;
                trb3DEffectPerspective.Value = Chart.ThreeDProperties.Perspective;
                trb3DEffectWallThickness.Value = Chart.ThreeDProperties.WallThickness;
                trb3DEffectVerticalRotation.Value = Chart.ThreeDProperties.Inclination;
                switch (Chart.ThreeDProperties.Shading)
                {
                    case ShadingEnum.None:
                        rb3DEffectShadingNone.Checked = true;
                        break;
                    case ShadingEnum.Real:
                        rb3DEffectShadingRealistic.Checked = true;
                        break;
                    case ShadingEnum.Simple:
                        rb3DEffectShadingSimple.Checked = true;
                        break;
                }
                // These checkboxes are true only for the Orthographic projection mode and the
                // Cylinder drawing style. Any other mode or style leaves them unchecked.
                cb3DEffectOrthographic.Checked = (Chart.ThreeDProperties.ProjectionMode == ProjectionModeEnum.Orthographic);
                cb3DEffectClustered.Checked = Chart.ThreeDProperties.Clustered;
                cb3DEffectCylinder.Checked = (Chart.ThreeDProperties.DrawingStyle == DrawingStyleEnum.Cylinder);
            }
            // The value labels are refreshed after either branch, so they show whichever values
            // the trackbars now hold. For example, a horizontal rotation of 30 shows "30°" and a
            // perspective of 20 shows "20%".
            lbl3DEffectHorizontalRotationValue.Text = trb3DEffectHorizontalRotation.Value + "°";
            lbl3DEffectPerspectiveValue.Text = trb3DEffectPerspective.Value + "%";
            lbl3DEffectWallThicknessValue.Text = trb3DEffectWallThickness.Value + "%";
            lbl3DEffectVerticalRotationValue.Text = trb3DEffectVerticalRotation.Value + "°";

            //Filters
            if (Chart.Filters != null)
            {
                // Each filter becomes one grid row. Its expression is shown as display text
                // converted against the dataset selected above.
                foreach (Filter Filter in Chart.Filters)
                {
                    int Index = dataGridViewFilters.Rows.Add();
                    dataGridViewFilters.Rows[Index].Cells["FiltersExpression"].Value =
                        ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text, Filter.FilterExpression);
                    // OperatorText starts empty, so an operator with no case here leaves the
                    // operator cell blank rather than showing a stale value.
                    string OperatorText = "";
                    switch (Filter.Operator)
                    {
                        case OperatorEnum.Equal:
                            OperatorText = "=";
                            break;
                        case OperatorEnum.Like:
                            OperatorText = "Like";
                            break;
                        case OperatorEnum.NotEqual:
                            OperatorText = "!=";
                            break;
                        case OperatorEnum.GreaterThan:
                            OperatorText = ">";
                            break;
                        case OperatorEnum.GreaterThanOrEqual:
                            OperatorText = ">=";
                            break;
                        case OperatorEnum.LessThan:
                            OperatorText = "<";
                            break;
                        case OperatorEnum.LessThanOrEqual:
                            OperatorText = "<=";
                            break;
                        case OperatorEnum.TopN:
                            OperatorText = "Top N";
                            break;
                        case OperatorEnum.BottomN:
                            OperatorText = "Bottom N";
                            break;
                        case OperatorEnum.TopPercent:
                            OperatorText = "Top %";
                            break;
                        case OperatorEnum.BottomPercent:
                            OperatorText = "Bottom %";
                            break;
                        case OperatorEnum.In:
                            OperatorText = "In";
                            break;
                        case OperatorEnum.Between:
                            OperatorText = "Between";
                            break;
                    }
                    dataGridViewFilters.Rows[Index].Cells["FiltersOperator"].Value = OperatorText;
                    // Only the first filter value is shown. When the list is empty, the value cell
                    // is left unset.
                    if (Filter.FilterValues.Count > 0)
                        dataGridViewFilters.Rows[Index].Cells["FiltersValue"].Value
                            = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text,
                                                                        Filter.FilterValues[0]);
                }
            }

            //Navigation
            cbNavigationBookmarkId.Text = ReportLayout.Document.ConvertValues2Texts(cbDataDataSetName.Text,
                                                                                    Chart.Bookmark);
        }

        /// <summary>
        /// Builds the chart-type list with 22 entries, each with a 16-pixel icon. Each entry's key
        /// is used three times: as the ImageList key, the ListView item key and the item's image
        /// key. The strings returned by ChartTypeToKey have to equal these keys for
        /// LoadChartProperties to select the stored type.
        /// </summary>
        private void LoadChartTypes()
        {
            var ChartTypes = new ImageList();

            //Simple column.
            string ItemKey = "SimpleColumn";
            // Icon resources follow the pattern "Design.Chart." plus the item key plus ".ico". A
            // new chart type needs a matching embedded icon, an item added here and a key from
            // ChartTypeToKey.
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.SimpleColumn.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Simple Column", ItemKey);

            //Stacked column.
            ItemKey = "StackedColumn";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.StackedColumn.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Stacked Column", ItemKey);

            //100 % Stacked column.
            ItemKey = "100ProcentStackedColumn";
            // The "100Procent" keys are matched by exact string in both the resource name and the
            // list key, so they must stay spelled the same in every place.
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.100ProcentStackedColumn.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "100% Stacked Column", ItemKey);

            //Simple bar.
            ItemKey = "SimpleBar";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.SimpleBar.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Simple Bar", ItemKey);

            //Stacked bar.
            ItemKey = "StackedBar";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.StackedBar.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Stacked Bar", ItemKey);

            //100 % Stacked bar.
            ItemKey = "100ProcentStackedBar";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.100ProcentStackedBar.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "100% Stacked Bar", ItemKey);

            //Simple area.
            ItemKey = "SimpleArea";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.SimpleArea.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Simple Area", ItemKey);

            //Stacked area.
            ItemKey = "StackedArea";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.StackedArea.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Stacked Area", ItemKey);

            //100 % Stacked area.
            ItemKey = "100ProcentStackedArea";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.100ProcentStackedArea.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "100% Stacked Area", ItemKey);

            //Simple line.
            ItemKey = "SimpleLine";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.SimpleLine.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Simple Line", ItemKey);

            //Smooth line.
            ItemKey = "SmoothLine";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.SmoothLine.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Smooth Line", ItemKey);

            //Simple pie.
            ItemKey = "SimplePie";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.SimplePie.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Simple Pie", ItemKey);

            //Exploded pie.
            ItemKey = "ExplodedPie";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.ExplodedPie.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Exploded Pie", ItemKey);

            //Simple doughnut.
            ItemKey = "SimpleDoughnut";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.SimpleDoughnut.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Simple Doughnut", ItemKey);

            //Exploded doughnut.
            ItemKey = "ExplodedDoughnut";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.ExplodedDoughnut.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Exploded Doughnut", ItemKey);

            //Simple scatter.
            ItemKey = "SimpleScatter";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.SimpleScatter.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Simple Scatter", ItemKey);

            //Scatter Lines.
            ItemKey = "ScatterLines";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.ScatterLines.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Scatter Lines", ItemKey);

            //Scatter Smooth Lines.
            ItemKey = "ScatterSmoothLines";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.ScatterSmoothLines.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Scatter Smooth Lines", ItemKey);

            //Bubble.
            ItemKey = "Bubble";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Chart.Bubble.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Bubble", ItemKey);

            //Stock high low close.
            ItemKey = "StockHighLowClose";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.StockHighLowClose.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Stock High Low Close", ItemKey);

            //Stock open high low close.
            ItemKey = "StockOpenHighLowClose";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.StockOpenHighLowClose.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Stock Open High Low Close", ItemKey);

            //Stock candlestick.
            ItemKey = "StockCandlestick";
            ChartTypes.Images.Add(ItemKey,
                                  Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),
                                                         "Design.Chart.StockCandlestick.ico"));
            lvGeneralChartType.Items.Add(ItemKey, "Stock Candlestick", ItemKey);

            // The image list is attached after all items are added. Items refer to their icons by
            // key, so each icon appears once the list is set.
            lvGeneralChartType.SmallImageList = ChartTypes;
        }

        /// <summary>
        /// Sets the icons on the dialog's buttons. Each icon is loaded from this assembly's
        /// embedded resources and converted with ToBitmap, because Button.Image takes an Image
        /// rather than an Icon. Each button gets its own call, so shared icons such as Up and Down
        /// are loaded once per button.
        /// </summary>
        private void LoadImageResources()
        {
            //Define Buttons
            btnGeneralTitleStyle.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            // The up and down buttons of the data value, category group, series group and filter
            // lists share the same two icons.
            btnDataValuesUp.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
            btnDataValuesDown1.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
            btnDataCategoryGroupsUp.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
            btnDataCategoryGroupsDown.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
            btnDataSeriesGroupsUp.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
            btnDataSeriesGroupsDown.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
            btnFiltersUp.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Up.ico").ToBitmap();
            btnFiltersDown.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Down.ico").ToBitmap();
            // The filter expression button and the bookmark button at the end both use the
            // Expression icon.
            btnFiltersExpression.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
            btnFiltersAdd.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Add.ico").ToBitmap();
            btnFiltersDelete.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Delete.ico").ToBitmap();
            // The X-axis and Y-axis title, format code and interval buttons all use the Style
            // icon, the same one as the general title button.
            btnXAxisTitle.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnXAxisFormatCode.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnXAxisMajorInterval.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnXAxisMinorInterval.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnYAxisTitle.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnYAxisFormatCode.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnYAxisMajorInterval.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnYAxisMinorInterval.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
            btnNavigationBookmarkId.Image =
                Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Expression.ico").ToBitmap();
        }

        #endregion

        #endregion
    }
}

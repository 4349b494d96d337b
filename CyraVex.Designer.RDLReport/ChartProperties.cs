/*
 * Edits a chart report item in a dialog by working on a copy made by CloneChart, which writes the
 * chart as RDL 2005 XML and parses it back into a new Chart. The constructor that takes a chart
 * keeps the original, builds the copy, stores the layout and report, runs the load and
 * button-state steps, then hides tabs in the CyraVex render mode. When the dialog closes with OK,
 * the name typed on the General tab must pass the layout document's uniqueness check, or the close
 * is cancelled with a message; otherwise SaveChartProperties runs, and any other result closes
 * without saving. ChartTypeToKey and KeyToChartType map a chart type and subtype pair to a string
 * key and back. Selection changes in the three data lists and the filter grid re-run
 * SetEnabledButtons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using System.IO;
using System.Xml;
using Filter = CyraVex.Document.Template.RDLReport.Filter;
using System.Reflection;
using CyraVex.Resources;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Properties van chart item
	/// </summary>
	public partial class ChartProperties : Form
	{
		#region Data
		/// <summary>
		/// Chart met wijzigingen
		/// </summary>
		Chart Chart;

		/// <summary>
		/// Originele chart item
		/// </summary>
		Chart OriginalChart;

		/// <summary>
		/// Report
		/// </summary>
		Report Report;

		/// <summary>
		/// Huidige layout
		/// </summary>
		ReportLayout ReportLayout;

		/// <summary>
		/// Axis styles
		/// </summary>
		Style CategoryAxisAxisStyle, ValueAxisAxisStyle;
		#endregion

		#region Controls
		/// <summary>
		/// Designer component container; the control fields below are created by
		/// InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Holds all tab pages; EnableTabs removes some of them from this control in the CyraVex
		/// render mode.
		/// </summary>
		private TabControl tabControl;
		private TabPage tpGeneral;
		private TabPage tpData;
		private Button OKButton;
		private Button btnCancel;
		private TabPage tpXAxis;
		private TabPage tpYAxis;
		private TabPage tpLegend;
		private TabPage tp3DEffect;
		private TabPage tpFilters;
		private TextBox tbGeneralName;
		private Label lblGeneralPalette;
		private Label lblGeneralName;
		private Button btnGeneralPlotAreaStyle;
		private Button btnGeneralChartAreaStyle1;
		private Label lblGeneralChartType;
		private Button btnGeneralTitleStyle;
		private TextBox tbGeneralTitle;
		private Label lblGeneralTitle;
		private ComboBox cbGeneralPalette;
		private Label lblDataDataSetName;
		private Button btnDataValuesDown1;
		private Button btnDataValuesUp;
		private ListBox lbDataValues;
		private Label lblDataValues;
		private ComboBox cbDataDataSetName;
		private Button btnDataValuesAdd;
		private Button btnDataSeriesGroupsRemove;
		private Button btnDataSeriesGroupsEdit;
		private Button btnDataSeriesGroupsAdd;
		private Button btnDataSeriesGroupsDown;
		private Button btnDataSeriesGroupsUp;
		private ListBox lbDataSeriesGroups;
		private Label lblDataSeriesGroups;
		private Button btnDataCategoryGroupsRemove;
		private Button btnDataCategoryGroupsEdit;
		private Button btnDataCategoryGroupsAdd;
		private Button btnDataCategoryGroupsDown;
		private Button btnDataCategoryGroupsUp;
		private ListBox lbDataCategoryGroups;
		private Label lblDataCategoryGroups;
		private Button btnDataValuesRemove;
		private Button btnDataValuesEdit;
		private CheckBox cbXAxisShowLabels;
		private Button btnXAxisTitle;
		private TextBox tbXAxisTitle;
		private Label lblXAxisTitle;
		private TextBox tbXAxisMajorInterval;
		private Label lblXAxisMajorInterval;
		private CheckBox cbXAxisMajorGridlines;
		private Button btnXAxisFormatCode;
		private Button btnXAxisMajorInterval;
		private Label lblLine1;
		private Button btnXAxisMinorInterval;
		private TextBox tbXAxisMinorInterval;
		private Label lblXAxisMinorInterval;
		private CheckBox cbXAxisMinorGridlines;
		private RadioButton rbXAxisTitleAlignLeft;
		private Label lblXAxisTitleAlign;
		private Label lblLine2;
		private RadioButton rbXAxisTitleAlignRight;
		private RadioButton rbXAxisTitleAlignCenter;
		private TextBox tbXAxisCrossAt;
		private Label lblXAxisCrossAt;
		private TextBox tbXAxisScaleMaximum;
		private Label lblXAxisScaleMaximum;
		private TextBox tbXAxisScaleMinimum;
		private Label lblXAxisScaleMinimum;
		private Label lblXAxisScale;
		private Label lblXAxisMajorTickMark;
		private CheckBox cbXAxisReversed;
		private CheckBox cbXAxisSideMargins;
		private ComboBox cbXAxisMinorTickMark;
		private Label lblXAxisMinorTickMark;
		private ComboBox cbXAxisMajorTickMark;
		private CheckBox cbXAxisNumericOrTimeScaleValues;
		private CheckBox cbXAxisLogarithmicScale;
		private CheckBox cbXAxisInterlacedStripes;
		private CheckBox cbYAxisLogaritmicScale;
		private CheckBox cbYAxisInterlacedStripes;
		private CheckBox cbYAxisReversed;
		private CheckBox cbYAxisSideMargins;
		private ComboBox cbYAxisMinorTickMark;
		private Label lblYAxisMinorTickMark;
		private ComboBox cbYAxisMajorTickMark;
		private Label lblYAxisMajorTickMark;
		private TextBox tbYAxisCrossAt;
		private Label lblYAxisCrossAt;
		private TextBox tbYAxisScaleMaximum;
		private Label lblYAxisScaleMaximum;
		private TextBox tbYAxisScaleMinimum;
		private Label lblYAxisScaleMinimum;
		private Label lblYAxisScale;
		private RadioButton rbYAxisTitleAlignBottom;
		private RadioButton rbYAxisTitleAlignCenter;
		private RadioButton rbYAxisTitleAlignTop;
		private Label lblYAxisTitleAlign;
		private Label lblLine4;
		private Label lblLine3;
		private Button btnYAxisMinorInterval;
		private TextBox tbYAxisMinorInterval;
		private Label lblYAxisMinorInterval;
		private CheckBox cbYAxisMinorGridLines;
		private Button btnYAxisMajorInterval;
		private TextBox tbYAxisMajorInterval;
		private Label lblYAxisMajorInterval;
		private CheckBox cbYAxisMajorGridLines;
		private Button btnYAxisFormatCode;
		private CheckBox cbYAxisShowLabels;
		private Button btnYAxisTitle;
		private TextBox tbYAxisTitle;
		private Label lblYAxisTitle;
		private CheckBox cbLegendShowLegend;
		private GroupBox gbLegend;
		private RadioButton rbLegendLayoutRow;
		private RadioButton rbLegendLayoutColumn;
		private Label lblLegendLayout;
		private Label lblLegendPosition;
		private Button btnLegendLegendStyle;
		private CheckBox cbLegendDisplayLegendInsidePlotArea;
		private RadioButton rbLegendLayoutTable;
		private GroupBox gb3DEffect;
		private Label lbl3DeffectHorizontalRotation;
		private CheckBox cb3DEffectDisplayChartWith3dVisualEffect;
		private TrackBar trb3DEffectHorizontalRotation;
		private Label lbl3DEffectVerticalRotationValue;
		private TrackBar trb3DEffectVerticalRotation;
		private Label lbl3DEffectVerticalRotation;
		private Label lbl3DEffectWallThicknessValue;
		private TrackBar trb3DEffectWallThickness;
		private Label lbl3DEffectWallThickness;
		private Label lbl3DEffectPerspectiveValue;
		private TrackBar trb3DEffectPerspective;
		private Label lbl3DEffectPerspective;
		private Label lbl3DEffectHorizontalRotationValue;
		private RadioButton rb3DEffectShadingRealistic;
		private RadioButton rb3DEffectShadingSimple;
		private RadioButton rb3DEffectShadingNone;
		private Label lblLine5;
		private Label lbl3DEffectShading;
		private Button btn3DEffectDefaults;
		private CheckBox cb3DEffectCylinder;
		private CheckBox cb3DEffectClustered;
		private CheckBox cb3DEffectOrthographic;
		private Button btnFiltersExpression;
		private Button btnFiltersAdd;
		private Button btnFiltersDelete;
		private Button btnFiltersDown;
		private Button btnFiltersUp;
		/// <summary>
		/// Filter rows are edited in this grid through the expression, operator and value columns;
		/// a change of its selection re-runs SetEnabledButtons.
		/// </summary>
		private DataGridView dataGridViewFilters;
		private DataGridViewTextBoxColumn FiltersExpression;
		private DataGridViewComboBoxColumn FiltersOperator;
		private DataGridViewTextBoxColumn FiltersValue;
		private Label lblFiltersFilterGrid;
		/// <summary>
		/// List of chart types; the string keys from ChartTypeToKey and KeyToChartType are the ones
		/// used for chart types in this dialog.
		/// </summary>
		private ListView lvGeneralChartType;
		private ColumnHeader chGeneralChartType;
		private GroupBox gbPosition;
		private RadioButton rbLegendPosition12;
		private RadioButton rbLegendPosition11;
		private RadioButton rbLegendPosition10;
		private RadioButton rbLegendPosition9;
		private RadioButton rbLegendPosition8;
		private RadioButton rbLegendPosition7;
		private RadioButton rbLegendPosition6;
		private RadioButton rbLegendPosition5;
		private RadioButton rbLegendPosition4;
		private RadioButton rbLegendPosition3;
		private RadioButton rbLegendPosition2;
		private RadioButton rbLegendPosition1;
		private TabPage tpNavigation;
		private Button btnNavigationBookmarkId;
		private ComboBox cbNavigationBookmarkId;
		private Label lblBookmarkId;
		private Button btnNavigationDocumentMapLabel;
		private ComboBox cbNavigationDocumentMapLabel;
		private Label lblNavigationDocumentMapLabel;
		#endregion

		#region Constructors
		/// <summary>
		/// Standaard constructor
		/// </summary>
		public ChartProperties()
		{
			// Creates the control fields, so the resource loading below and every later step that
			// touches a control must run after it.
			InitializeComponent();

			// Resources
			LoadTextResources();
			LoadImageResources();
		}

		/// <summary>
		/// Alternatieve constructor
		/// </summary>
		/// <param name="chart">chart</param>
		/// <param name="reportLayout">layout editor</param>
		/// <param name="report">report</param>
		public ChartProperties(Chart chart, ReportLayout reportLayout, Report report) : this()
		{
			// Data
			this.OriginalChart = chart;
			// The dialog edits this clone, so the original chart is not touched by edits made in
			// the dialog; OriginalChart is still passed to the name check when the dialog closes.
			this.Chart = CloneChart(this.OriginalChart);
			// ReportLayout has to be set before EnableTabs and CheckNameIsUnique run, because both
			// go through ReportLayout.Document.
			this.ReportLayout = reportLayout;
			this.Report = report;

			// Init
			LoadChartTypes();
			// Order matters here: the chart types are loaded before the chart's properties, and
			// the buttons are set only after both, so their first state follows what was loaded.
			LoadChartProperties();
			SetEnabledButtons();
			// Runs last, after every tab has been filled, so pages are removed only once their
			// controls hold the chart's values.
			EnableTabs();
		}

		/// <summary>
		/// Enable tabs
		/// </summary>
		private void EnableTabs()
		{
			// In the CyraVex render mode only the Data and Filters tabs stay visible. The
			// settings on the other tabs can't be edited there.
			if (ReportLayout.Document.RenderType == CyraVex.Designer.RDLReport.ReportDocumentLayout.RenderTypeEnum.CyraVex)
			{
				// Removing a page only takes it out of the tab control; the page and its controls
				// stay referenced by their fields, so loading and saving code can still reach
				// them.
				tabControl.TabPages.Remove(tpGeneral);
				tabControl.TabPages.Remove(tpXAxis);
				tabControl.TabPages.Remove(tpYAxis);
				tabControl.TabPages.Remove(tpLegend);
				tabControl.TabPages.Remove(tp3DEffect);
				// The Data and Filters pages are not removed, which leaves just those two visible
				// in this mode.
				tabControl.TabPages.Remove(tpNavigation);
			}
		}
		#endregion

		#region Eventhandlers
		/// <summary>
		/// Check name 
		/// </summary>
		/// <returns>true als uniek</returns>
		private bool CheckNameIsUnique()
		{
			// Data
			return ReportLayout.Document.CheckReportItemNameIsUnique(ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbGeneralName.Text, true), OriginalChart);
		}

		/// <summary>
		/// Event closing dialog
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">arguments</param>
		private void ChartProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only when OK
			if (DialogResult == DialogResult.OK)
			{
				// Controleer naam
				if (!CheckNameIsUnique())
				{
					// The message text comes from the local resource looked up by key in this
					// assembly.
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
					// Cancelling the close keeps the dialog open, so the user can change the name
					// and press OK again.
					e.Cancel = true;
					// Returning here skips SaveChartProperties, so a name that fails the check is
					// never written to the chart.
					return;
				}

				// Save item
				SaveChartProperties();
			}
		}

		/// <summary>
		/// Chart type to key
		/// </summary>
		/// <param name="type">chart type</param>
		/// <param name="subType">chart subtype</param>
		/// <returns>chart type key</returns>
		private string ChartTypeToKey(ChartTypeEn type, SubtypeEn subType)
		{
			// Data
			if (type == ChartTypeEn.Column)
			{
				// Column charts map only the Plain, Stacked and PercentStacked subtypes; any other
				// subtype falls through to the empty key at the end, e.g. Column with Smooth gives
				// "".
				if (subType == SubtypeEn.Plain)
					return "SimpleColumn";
				else if (subType == SubtypeEn.Stacked)
					return "StackedColumn";
				else if (subType == SubtypeEn.PercentStacked)
					return "100ProcentStackedColumn";
			}
			else if (type == ChartTypeEn.Bar)
			{
				// Bar uses the same three subtypes as Column, and any other subtype also ends in
				// the empty key.
				if (subType == SubtypeEn.Plain)
					return "SimpleBar";
				else if (subType == SubtypeEn.Stacked)
					return "StackedBar";
				else if (subType == SubtypeEn.PercentStacked)
					return "100ProcentStackedBar";
			}
			else if (type == ChartTypeEn.Area)
			{
				// Area likewise maps only Plain, Stacked and PercentStacked; the "100Procent" keys
				// must be spelled exactly as in KeyToChartType for a round trip to work.
				if (subType == SubtypeEn.Plain)
					return "SimpleArea";
				else if (subType == SubtypeEn.Stacked)
					return "StackedArea";
				else if (subType == SubtypeEn.PercentStacked)
					return "100ProcentStackedArea";
			}
			else if (type == ChartTypeEn.Line)
			{
				// Line accepts Plain and Smooth, while Scatter below uses the separate SmoothLine
				// subtype, so Line with SmoothLine gives "".
				if (subType == SubtypeEn.Plain)
					return "SimpleLine";
				else if (subType == SubtypeEn.Smooth)
					return "SmoothLine";
			}
			else if (type == ChartTypeEn.Pie)
			{
				// Pie and Doughnut accept Plain and Exploded only.
				if (subType == SubtypeEn.Plain)
					return "SimplePie";
				else if (subType == SubtypeEn.Exploded)
					return "ExplodedPie";
			}
			else if (type == ChartTypeEn.Doughnut)
			{
				// Same two subtypes as Pie; e.g. Doughnut with Stacked gives "".
				if (subType == SubtypeEn.Plain)
					return "SimpleDoughnut";
				else if (subType == SubtypeEn.Exploded)
					return "ExplodedDoughnut";
			}
			else if (type == ChartTypeEn.Scatter)
			{
				// Scatter maps Plain, Line and SmoothLine, and each gets its own key.
				if (subType == SubtypeEn.Plain)
					return "SimpleScatter";
				else if (subType == SubtypeEn.Line)
					return "ScatterLines";
				else if (subType == SubtypeEn.SmoothLine)
					return "ScatterSmoothLines";
			}
			else if (type == ChartTypeEn.Bubble)
				return "Bubble";
			else if (type == ChartTypeEn.Stock)
			{
				// Stock maps only HighLowClose, OpenHighLowClose and Candlestick, so Stock with
				// Plain gives "".
				if (subType == SubtypeEn.HighLowClose)
					return "StockHighLowClose";
				else if (subType == SubtypeEn.OpenHighLowClose)
					return "StockOpenHighLowClose";
				else if (subType == SubtypeEn.Candlestick)
					return "StockCandlestick";
			}

			// Unknown
			return "";
		}

		/// <summary>
		/// Clone chart
		/// </summary>
		/// <param name="chart">chart</param>
		/// <returns>cloned chart</returns>
		internal static Chart CloneChart(Chart chart)
		{
			// Data
			if (chart == null)
				return null;

			else
			{
				// Data
				StringBuilder stringBuilder = new StringBuilder();
				// The chart is written into a StringBuilder and not to a file or stream, so the
				// whole copy is made in memory.
				XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
				XmlDocument xmlDocument = new XmlDocument();

				// Indentation and a new line per attribute only shape the intermediate text; the
				// parser below reads it either way.
				xmlWriterSettings.Indent = true;
				xmlWriterSettings.NewLineOnAttributes = true;
				xmlWriterSettings.Encoding = Encoding.UTF8;
				XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings);
				// The copy holds only what Write emits for RDL 2005, because that text is the only
				// input to the new Chart.
				chart.Write(xmlWriter, RDLVersion.Version.RDL2005);
				// Flush and Close must come before ToString, or writer output still in its buffer
				// would be missing from the text that is parsed.
				xmlWriter.Flush();
				xmlWriter.Close();

				// Parse document
				try
				{
					// An exception from parsing is caught and not rethrown, and the method goes on
					// to build the Chart from the document's root element.
					xmlDocument.LoadXml(stringBuilder.ToString());
				}
				catch (Exception) { }

				// The result is a new Chart object built from the newly parsed document; a null
				// input has already returned null above.
				return new Chart(xmlDocument.DocumentElement);
			}
		}

		/// <summary>
		/// Event data grid filter table selection changed
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">arguments</param>
		private void dataGridViewFilters_SelectionChanged(object sender, EventArgs e)
		{
			// Set buttons
			SetEnabledButtons();
		}

		/// <summary>
		/// Key to chart type
		/// </summary>
		/// <param name="chartTypeKey">chart type key</param>
		/// <param name="type">chart type</param>
		/// <param name="subType">chart subtype</param>
		private void KeyToChartType(string chartTypeKey, out ChartTypeEn type, out SubtypeEn subType)
		{
			// Data
			type = ChartTypeEn.Column;
			// Column with Plain is the default, so a key that matches no case, such as the "" from
			// ChartTypeToKey, yields Column and Plain; e.g. Line with Exploded gives "" and comes
			// back as Column and Plain.
			subType = SubtypeEn.Plain;
			// Matching is exact and case-sensitive, so "simplecolumn" is not found and leaves the
			// default in place.
			switch (chartTypeKey)
			{
				case "SimpleColumn":
					type = ChartTypeEn.Column;
					subType = SubtypeEn.Plain;
					break;
				case "StackedColumn":
					type = ChartTypeEn.Column;
					subType = SubtypeEn.Stacked;
					break;
				// The "Procent" spelling is part of the key and has to match ChartTypeToKey
				// exactly.
				case "100ProcentStackedColumn":
					type = ChartTypeEn.Column;
					subType = SubtypeEn.PercentStacked;
					break;

				case "SimpleBar":
					type = ChartTypeEn.Bar;
					subType = SubtypeEn.Plain;
					break;
				case "StackedBar":
					type = ChartTypeEn.Bar;
					subType = SubtypeEn.Stacked;
					break;
				case "100ProcentStackedBar":
					type = ChartTypeEn.Bar;
					subType = SubtypeEn.PercentStacked;
					break;

				case "SimpleArea":
					type = ChartTypeEn.Area;
					subType = SubtypeEn.Plain;
					break;
				case "StackedArea":
					type = ChartTypeEn.Area;
					subType = SubtypeEn.Stacked;
					break;
				case "100ProcentStackedArea":
					type = ChartTypeEn.Area;
					subType = SubtypeEn.PercentStacked;
					break;

				case "SimpleLine":
					type = ChartTypeEn.Line;
					subType = SubtypeEn.Plain;
					break;
				// Smooth is used only with Line here; the Scatter smooth key maps to SmoothLine
				// instead.
				case "SmoothLine":
					type = ChartTypeEn.Line;
					subType = SubtypeEn.Smooth;
					break;

				case "SimplePie":
					type = ChartTypeEn.Pie;
					subType = SubtypeEn.Plain;
					break;
				// Pie and Doughnut each take Plain or Exploded, mirroring the branches in
				// ChartTypeToKey.
				case "ExplodedPie":
					type = ChartTypeEn.Pie;
					subType = SubtypeEn.Exploded;
					break;

				case "SimpleDoughnut":
					type = ChartTypeEn.Doughnut;
					subType = SubtypeEn.Plain;
					break;
				case "ExplodedDoughnut":
					type = ChartTypeEn.Doughnut;
					subType = SubtypeEn.Exploded;
					break;

				case "SimpleScatter":
					type = ChartTypeEn.Scatter;
					subType = SubtypeEn.Plain;
					break;
				case "ScatterLines":
					type = ChartTypeEn.Scatter;
					subType = SubtypeEn.Line;
					break;
				// The Scatter keys map to Plain, Line and SmoothLine, matching the three Scatter
				// branches in ChartTypeToKey.
				case "ScatterSmoothLines":
					type = ChartTypeEn.Scatter;
					subType = SubtypeEn.SmoothLine;
					break;

				// Bubble always comes back with Plain, while ChartTypeToKey returns "Bubble" for
				// any subtype, so Bubble with Stacked turns into Bubble with Plain after a round
				// trip.
				case "Bubble":
					type = ChartTypeEn.Bubble;
					subType = SubtypeEn.Plain;
					break;

				// Stock keys map to their three subtypes and never to Plain, matching the Stock
				// branch in ChartTypeToKey.
				case "StockHighLowClose":
					type = ChartTypeEn.Stock;
					subType = SubtypeEn.HighLowClose;
					break;
				case "StockOpenHighLowClose":
					type = ChartTypeEn.Stock;
					subType = SubtypeEn.OpenHighLowClose;
					break;
				// Candlestick is the last key here; a key that is added to ChartTypeToKey but not
				// to this switch comes back as the Column and Plain default.
				case "StockCandlestick":
					type = ChartTypeEn.Stock;
					subType = SubtypeEn.Candlestick;
					break;

			}
		}
		#endregion

		#region Form
		/// <summary>
		/// Eventhandler lbDataCategoryGroups.SelectedIndexChanged
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void lbDataCategoryGroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enable or disable buttons
			SetEnabledButtons();
		}

		/// <summary>
		/// Eventhandler lbDataSeriesGroups.SelectedIndexChanged
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void lbDataSeriesGroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enable or disable buttons
			SetEnabledButtons();
		}

		/// <summary>
		/// Eventhandler lbDataValues.SelectedIndexChanged
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void lbDataValues_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Enable or disable buttons
			SetEnabledButtons();
		}
		#endregion
	}
}

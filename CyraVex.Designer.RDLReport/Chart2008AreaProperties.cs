/*
 * Provides a modal dialog that edits one chart area of a Chart2008 report chart: its name, its
 * alignment with another area, its style, its four axes and its 3D settings. The constructor
 * clones the chart and pads the chosen area's category and value axis lists so that a Primary and
 * a Secondary axis exist. It then copies the area into the controls through LoadData. While the
 * dialog is open, most control changes call RenderChart, which writes every control back into the
 * clone with SaveData and redraws the chart element, so the designer previews edits live. The
 * clone is copied back onto the chart passed in only when the dialog closes with OK and the area
 * name differs from every other area's name.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Resources;

#endregion

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// All editing targets the cloned chart held in chart, and originalChart is written only in the
	/// OK path of the closing handler. The area is never held in a field: every handler looks it up
	/// again as chart.ChartAreas [index], so index must remain a valid position in that list for as
	/// long as the form is open.
	/// </summary>
	public class Chart2008AreaProperties : Form
	{
		/// <summary>
		/// Last desktop position of any instance of this dialog, shared by all instances because it
		/// is static. The value (-1000, -1000) means no position has been recorded yet, and in that
		/// case the constructor keeps the CenterScreen start set by InitializeComponent.
		/// FormClosing records the position whatever the dialog result is.
		/// </summary>
		private static Point initialLocation = new Point (-1000, -1000);

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// True only while LoadData runs. The ValueChanged, CheckedChanged and SelectedIndexChanged
		/// handlers fire as the controls are filled, and this flag makes RenderChart skip them.
		/// Without it, SaveData would run against partly loaded controls and write their interim
		/// values into the area, for example a rotation that was loaded before the stored
		/// projection mode.
		/// </summary>
		private bool inLoadData;
		/// <summary>
		/// Position of the edited area in chart.ChartAreas. It is also used to leave that area out
		/// of the uniqueness check and out of the align-with list.
		/// </summary>
		private int index;

		/// <summary>
		/// Element that supplies CloneChart, CopyChartData and RenderImage, which are the only
		/// links between this dialog and the chart shown in the designer.
		/// </summary>
		private Chart2008Element chartElement;
		/// <summary>
		/// Working copy that every control change is written into. It is discarded if the dialog is
		/// cancelled.
		/// </summary>
		private Chart2008 chart;
		/// <summary>
		/// Chart passed in by the caller. It receives the working copy through CopyChartData on a
		/// successful OK, and its DataSetName is handed to the style dialog.
		/// </summary>
		private Chart2008 originalChart;
		private Report report;
		/// <summary>
		/// Passed to the style and axis dialogs, and invalidated after each preview render so that
		/// the designer repaints.
		/// </summary>
		private ReportLayout reportLayout;
		private TabControl tabControl;
		private TabPage tpGeneral;
		private Button OKButton;
		private Button btnCancel;
		private TabPage tp3DEffect;
		private TextBox tbGeneralName;
		private Label lblGeneralName;
		private Button btnGeneralChartAreaStyle1;
		private GroupBox gb3DEffect;
		private Label lbl3DeffectHorizontalRotation;
		private CheckBox cb3DEffectDisplayChartWith3dVisualEffect;
		private Label lbl3DEffectVerticalRotation;
		private Label lbl3DEffectWallThickness;
		private Label lbl3DEffectPerspective;
		private RadioButton rb3DEffectShadingRealistic;
		private RadioButton rb3DEffectShadingSimple;
		private RadioButton rb3DEffectShadingNone;
		private Label lblLine5;
		private Label lbl3DEffectShading;
		private Button btn3DEffectDefaults;
		private CheckBox chbGeneralAllignInnerPlotPosition;
		private CheckBox chbGeneralAllignPosition;
		private ComboBox cbGeneralAllignWithChartArea;
		private Label lblGeneralAllignWithChartArea;
		private Button btnGeneralSecondaryValueAxis;
		private Button btnGeneralPrimaryValueAxis;
		private Button btnGeneralSecondaryCategoryAxis;
		private Button btnGeneralPrimaryCategoryAxis;
		private NumericUpDown nud3dEffectHorizontalRotation;
		private CheckBox chb3DEffectEnableSeriesClustering;
		private NumericUpDown nud3DEffectGapDepth;
		private Label lbl3DEffectGapDepth;
		private NumericUpDown nud3DEffectDepthRatio;
		private Label lbl3DEffectDepthRatio;
		private NumericUpDown nud3DEffectWallThickness;
		private NumericUpDown nud3DEffectPerspective;
		private Label lbl3DEffectProjectionMode;
		private ComboBox cb3DEffectProjectionMode;
		private NumericUpDown nud3DEffectVerticalRotation;
		private Label lblGeneralSecondaryCategoryAxis;
		private Label lblPrimaryValueAxis;
		private Label lblSecondaryValueAxis;
		private Label lblGeneralPrimaryCategoryAxis;
		private Label lblChartAreaStyle;

		/// <summary>
		/// Builds the controls, then replaces their designer texts with localised ones and loads
		/// the style button icon. This order matters, because LoadTextResources overwrites texts
		/// that InitializeComponent assigns. The five-argument constructor chains to this one
		/// before any chart data is set.
		/// </summary>
		public Chart2008AreaProperties ()
		{
			InitializeComponent ();
			LoadTextResources ();
			LoadImageResources ();
		}

		/// <summary>
		/// Sets the fields first, because the axis padding, LoadData and every later handler read
		/// chart and index. The area is located in the clone, so the padding and any later edits
		/// leave originalChart untouched until OK.
		/// </summary>
		public Chart2008AreaProperties (int index, Chart2008Element chartElement, Chart2008 chart, ReportLayout reportLayout, Report report)
			: this ()
		{
			this.index = index;
			this.chartElement = chartElement;
			this.originalChart = chart;
			// CloneChart gives the dialog its own chart to mutate for previews. A cancelled dialog
			// therefore has nothing to roll back in originalChart.
			this.chart = chartElement.CloneChart (originalChart);
			this.reportLayout = reportLayout;
			this.report = report;

			// Guarantees at least two category axes, with a Primary first when padding happens, so
			// that the Primary and Secondary axis buttons find an axis by name. Traces: an empty
			// list gets Primary inserted at 0, then Secondary appended, giving two. A list holding
			// only Primary gets Secondary appended. A list holding only Secondary, or any other
			// name, gets Primary inserted before it. A list that already has two or more axes is
			// left as it is.
			ChartArea currentChartArea = this.chart.ChartAreas [index];
			if (currentChartArea.ChartCategoryAxes.Count < 2) {
				if (currentChartArea.ChartCategoryAxes.Count == 0) {
					ChartAxis categoryAxis0 = Chart2008Element.GetChartAxis ();
					categoryAxis0.Name = ChartAxis.Primary;
					currentChartArea.ChartCategoryAxes.Insert (0, categoryAxis0);
				}

				// The second axis is named from whatever now sits at position 0. This covers both
				// the axis just inserted for an empty list and a single existing axis.
				ChartAxis categoryAxis1 = Chart2008Element.GetChartAxis ();
				if (currentChartArea.ChartCategoryAxes [0].Name == ChartAxis.Primary) {
					categoryAxis1.Name = ChartAxis.Secondary;
					currentChartArea.ChartCategoryAxes.Add (categoryAxis1);
				}
				else {
					categoryAxis1.Name = ChartAxis.Primary;
					currentChartArea.ChartCategoryAxes.Insert (0, categoryAxis1);
				}
			}
			// Same padding as for the category axes, applied to the value axes: an empty list ends
			// with Primary then Secondary, and a single axis gets its missing partner.
			if (currentChartArea.ChartValueAxes.Count < 2) {
				if (currentChartArea.ChartValueAxes.Count == 0) {
					ChartAxis valueAxis0 = Chart2008Element.GetChartAxis ();
					valueAxis0.Name = ChartAxis.Primary;
					currentChartArea.ChartValueAxes.Insert (0, valueAxis0);
				}

				ChartAxis valueAxis1 = Chart2008Element.GetChartAxis ();
				if (currentChartArea.ChartValueAxes [0].Name == ChartAxis.Primary) {
					valueAxis1.Name = ChartAxis.Secondary;
					currentChartArea.ChartValueAxes.Add (valueAxis1);
				}
				else {
					valueAxis1.Name = ChartAxis.Primary;
					currentChartArea.ChartValueAxes.Insert (0, valueAxis1);
				}
			}

			// Runs after the padding and with every field assigned. Its control changes do not
			// reach RenderChart because LoadData sets inLoadData.
			LoadData ();

			// Reuses the position saved when an earlier instance closed. Manual start is required,
			// because otherwise the CenterScreen setting from InitializeComponent would override
			// DesktopLocation.
			if (initialLocation.X != -1000 && initialLocation.Y != -1000) {
				StartPosition = FormStartPosition.Manual;
				this.DesktopLocation = initialLocation;
			}
		}

		/// <summary>
		/// Returns false when the normalised name is empty or exactly equals, by ordinal
		/// case-sensitive string comparison, the name of another area in the clone. The area's own
		/// slot is skipped, so keeping the current name passes. Example: with areas "Default" and
		/// "Area2" and index 1, typing "Default" gives false, while "Area2" or "Area3" gives true.
		/// </summary>
		private bool CheckNameIsUnique ()
		{
			// Normalises the text with the same call that SaveData uses to store the name. The
			// check therefore compares the value that will actually be written.
			string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator (tbGeneralName.Text, true);
			if (String.IsNullOrEmpty (name))
				return false;

			List<string> names = new List<string> ();
			for (int i = 0; i < chart.ChartAreas.Count; i++)
				if (i != index)
					names.Add (chart.ChartAreas [i].Name);

			if (names.Contains (name))
				return false;

			return true;
		}

		/// <summary>
		/// Runs for every close. The position is stored first, so even a cancelled or blocked close
		/// remembers where the dialog was. For an OK close, a duplicate or empty name shows a
		/// message and sets e.Cancel, which keeps the dialog open with its edits intact.
		/// </summary>
		private void ChartProperties_FormClosing (object sender, FormClosingEventArgs e)
		{
			initialLocation = this.DesktopLocation;

			if (this.DialogResult == DialogResult.OK) {
				if (!CheckNameIsUnique ()) {
					MessageBox.Show (CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
					e.Cancel = true;
					return;
				}
				else {
					// SaveData runs once more so that the final control state, including a name
					// change that triggered no render, is in the clone before CopyChartData copies
					// the clone onto originalChart.
					SaveData ();
					chartElement.CopyChartData (originalChart, chart);
				}
			}
		}

		/// <summary>
		/// Copies the area at index into the controls. It is called only from the constructor, and
		/// the whole method runs with inLoadData set so that handlers do not render.
		/// </summary>
		private void LoadData ()
		{
			this.inLoadData = true;
			ChartArea currentChartArea = chart.ChartAreas [index];

			tbGeneralName.Text = currentChartArea.Name;

			// Item 0 is an empty entry meaning "no alignment". SaveData treats a selected index
			// below 1 as that case. The other areas follow in list order, with the edited area
			// left out.
			cbGeneralAllignWithChartArea.Items.Clear ();
			cbGeneralAllignWithChartArea.Items.Add ("");
			for (int i = 0; i < chart.ChartAreas.Count; i++) {
				if (i != index) {
					cbGeneralAllignWithChartArea.Items.Add (chart.ChartAreas [i].Name);
					// Selects the entry just added when its name equals the stored
					// AlignWithChartArea. If no name matches, the selection stays at -1 after
					// Items.Clear.
					if (!String.IsNullOrEmpty (currentChartArea.AlignWithChartArea) && currentChartArea.AlignWithChartArea == chart.ChartAreas [i].Name)
						cbGeneralAllignWithChartArea.SelectedIndex = cbGeneralAllignWithChartArea.Items.Count - 1;
				}
			}

			// A null ChartAlignType leaves both checkboxes at their designer state, which is
			// unchecked.
			if (currentChartArea.ChartAlignType != null) {
				chbGeneralAllignPosition.Checked = currentChartArea.ChartAlignType.Position;
				chbGeneralAllignInnerPlotPosition.Checked = currentChartArea.ChartAlignType.InnerPlotPosition;
			}

			// Fills every 3D control with defaults first, so that any property stored as null or
			// an empty string falls back to the default value instead of an earlier value.
			Set3DDefaults ();
			// Setting Checked fires the 3D checkbox handler only when the value actually changes.
			// That handler keeps gb3DEffect.Enabled in step, and it may create or null
			// ChartThreeDProperties even during loading.
			if (currentChartArea.ChartThreeDProperties == null) {
				cb3DEffectDisplayChartWith3dVisualEffect.Checked = false;
			}
			else {
				cb3DEffectDisplayChartWith3dVisualEffect.Checked = currentChartArea.ChartThreeDProperties.Enabled;
				chb3DEffectEnableSeriesClustering.Checked = currentChartArea.ChartThreeDProperties.Clustered;
				// The stored values are strings parsed with the current culture.
				// NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside
				// Minimum and Maximum, so for example a stored rotation of "120" exceeds the ±90
				// range and throws here.
				if (!String.IsNullOrEmpty (currentChartArea.ChartThreeDProperties.Rotation))
					nud3dEffectHorizontalRotation.Value = Convert.ToDecimal (currentChartArea.ChartThreeDProperties.Rotation);
				if (!String.IsNullOrEmpty (currentChartArea.ChartThreeDProperties.Inclination))
					nud3DEffectVerticalRotation.Value = Convert.ToDecimal (currentChartArea.ChartThreeDProperties.Inclination);

				// The list is rebuilt after Set3DDefaults so that the stored mode can be selected.
				// Any mode other than Oblique maps to index 1, Perspective.
				cb3DEffectProjectionMode.Items.Clear ();
				cb3DEffectProjectionMode.Items.Add (ProjectionMode.Oblique);
				cb3DEffectProjectionMode.Items.Add (ProjectionMode.Perspective);
				if (currentChartArea.ChartThreeDProperties.ProjectionMode == ProjectionMode.Oblique)
					cb3DEffectProjectionMode.SelectedIndex = 0;
				else
					cb3DEffectProjectionMode.SelectedIndex = 1;
				if (!String.IsNullOrEmpty (currentChartArea.ChartThreeDProperties.Perspective))
					nud3DEffectPerspective.Value = Convert.ToDecimal (currentChartArea.ChartThreeDProperties.Perspective);
				if (!String.IsNullOrEmpty (currentChartArea.ChartThreeDProperties.WallThickness))
					nud3DEffectWallThickness.Value = Convert.ToDecimal (currentChartArea.ChartThreeDProperties.WallThickness);
				if (!String.IsNullOrEmpty (currentChartArea.ChartThreeDProperties.DepthRatio))
					nud3DEffectDepthRatio.Value = Convert.ToDecimal (currentChartArea.ChartThreeDProperties.DepthRatio);
				if (!String.IsNullOrEmpty (currentChartArea.ChartThreeDProperties.GapDepth))
					nud3DEffectGapDepth.Value = Convert.ToDecimal (currentChartArea.ChartThreeDProperties.GapDepth);

				// Shading values not listed here leave the Simple radio button selected by
				// Set3DDefaults.
				switch (currentChartArea.ChartThreeDProperties.Shading) {
					case Shading.None:
						rb3DEffectShadingNone.Checked = true;
						break;
					case Shading.Simple:
						rb3DEffectShadingSimple.Checked = true;
						break;
					case Shading.Real:
						rb3DEffectShadingRealistic.Checked = true;
						break;
				}
			}
			this.inLoadData = false;
		}

		/// <summary>
		/// Gives the style button its only visual content, a 16-pixel icon from the assembly
		/// resources, because the designer sets no text on it.
		/// </summary>
		private void LoadImageResources ()
		{
			btnGeneralChartAreaStyle1.Image = Graphic.GetLocalIcon16 (Assembly.GetExecutingAssembly (), "Design.Report.Style.ico").ToBitmap ();
		}

		/// <summary>
		/// Replaces every designer text with a localised string looked up by key in the executing
		/// assembly. Labels get a colon appended in code, so the resource values must not contain
		/// one.
		/// </summary>
		private void LoadTextResources ()
		{
			this.tpGeneral.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.General");
			this.lblGeneralName.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.Name") + ":";
			this.lblChartAreaStyle.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.ChartAreaStyle") + ":";
			this.lblGeneralAllignWithChartArea.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.AllignWithChartArea") + ":";
			this.chbGeneralAllignPosition.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.AllignPosition");
			this.chbGeneralAllignInnerPlotPosition.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.AllignInnerPlotPosition");
			this.lblGeneralPrimaryCategoryAxis.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.PrimaryCategoryAxis") + ":";
			this.lblGeneralSecondaryCategoryAxis.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "InFroum.Designer.RDLReport.ChartAreaProperties.SecondaryCategoryAxis") + ":";
			this.lblPrimaryValueAxis.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.PrimaryValueAxis") + ":";
			this.lblSecondaryValueAxis.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.SecondaryValueAxis") + ":";

			this.tp3DEffect.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.3DEffect");
			this.cb3DEffectDisplayChartWith3dVisualEffect.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.DisplayChartWith3DVisualEffect");
			this.chb3DEffectEnableSeriesClustering.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.EnableSeriesClustering");
			this.lbl3DeffectHorizontalRotation.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.HorizontalRotation") + ":";
			this.lbl3DEffectVerticalRotation.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.VerticalRotation") + ":";
			this.lbl3DEffectProjectionMode.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.ProjectionMode") + ":";
			this.lbl3DEffectPerspective.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.Perspective") + ":";
			this.lbl3DEffectWallThickness.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.WallThickness") + ":";
			this.lbl3DEffectDepthRatio.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.DepthRatio") + ":";
			this.lbl3DEffectGapDepth.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties.GapDepth") + ":";
			this.lbl3DEffectShading.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.Shading") + ":";
			this.rb3DEffectShadingNone.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.Common.None");
			this.rb3DEffectShadingSimple.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.Simple");
			this.rb3DEffectShadingRealistic.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.Realistic");
			this.btn3DEffectDefaults.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartProperties.Defaults");

			this.OKButton.Text = CyraVex.Resources.Text.Get ("OK");
			this.btnCancel.Text = CyraVex.Resources.Text.Get ("Cancel");
			this.Text = CyraVex.Resources.Text.GetLocal (Assembly.GetExecutingAssembly (), "CyraVex.Designer.RDLReport.ChartAreaProperties");
		}

		/// <summary>
		/// Points every series in the clone whose ChartAreaName exactly equals oldName at newName,
		/// so that a rename does not leave series attached to a name no area has. A null ChartData
		/// or a null series collection means there is nothing to update.
		/// </summary>
		private void UpdateChartAreaNameReferences (string oldName, string newName)
		{
			if (chart.ChartData != null) {
				if (chart.ChartData.ChartSeriesCollection != null) {
					for (int i = 0; i < chart.ChartData.ChartSeriesCollection.Count; i++) {
						if (chart.ChartData.ChartSeriesCollection [i].ChartAreaName == oldName)
							chart.ChartData.ChartSeriesCollection [i].ChartAreaName = newName;
					}
				}
			}
		}

		/// <summary>
		/// Writes every control into the area at index in the clone. It runs on each preview render
		/// and once more on OK, so it must give the same result when repeated with unchanged
		/// controls.
		/// </summary>
		private void SaveData ()
		{
			ChartArea currentChartArea = chart.ChartAreas [index];
			string previousName = currentChartArea.Name;
			// The stored name is always the normalised form of the text box. A repeated call with
			// an unchanged box therefore finds previousName equal to the new name and skips the
			// reference update.
			currentChartArea.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator (tbGeneralName.Text, true);
			if (previousName != currentChartArea.Name)
				UpdateChartAreaNameReferences (previousName, currentChartArea.Name);

			// An index below 1 covers both "nothing selected" (-1) and the empty entry (0). In
			// both cases the alignment target and alignment type are removed together.
			if (cbGeneralAllignWithChartArea.SelectedIndex < 1) {
				currentChartArea.AlignWithChartArea = null;
				currentChartArea.ChartAlignType = null;
			}
			else {
				// The stored target is the display text of the selected entry, which is an area
				// name taken from the clone when LoadData filled the list.
				currentChartArea.AlignWithChartArea = cbGeneralAllignWithChartArea.Text;
				if (currentChartArea.ChartAlignType == null)
					currentChartArea.ChartAlignType = new ChartAlignType ();
				currentChartArea.ChartAlignType.Position = chbGeneralAllignPosition.Checked;
				currentChartArea.ChartAlignType.InnerPlotPosition = chbGeneralAllignInnerPlotPosition.Checked;

				// The orientation is forced to Horizontal only while the chart has fewer than four
				// areas. Example: with 3 areas it becomes Horizontal, and with 4 or more any
				// stored orientation is kept.
				if (chart.ChartAreas.Count < 4)
					currentChartArea.AlignOrientation = AlignOrientation.Horizontal;
			}

			// When the box is unchecked nothing is written here. The checkbox handler has already
			// set ChartThreeDProperties to null in that case.
			if (cb3DEffectDisplayChartWith3dVisualEffect.Checked) {
				if (currentChartArea.ChartThreeDProperties == null)
					currentChartArea.ChartThreeDProperties = new ChartThreeDProperties ();

				currentChartArea.ChartThreeDProperties.Enabled = true;
				currentChartArea.ChartThreeDProperties.Clustered = chb3DEffectEnableSeriesClustering.Checked;
				// Decimal values are stored with ToString in the current culture, which matches
				// the Convert.ToDecimal parsing that LoadData uses.
				currentChartArea.ChartThreeDProperties.Rotation = nud3dEffectHorizontalRotation.Value.ToString ();
				currentChartArea.ChartThreeDProperties.Inclination = nud3DEffectVerticalRotation.Value.ToString ();
				// The cast relies on the projection list holding ProjectionMode values, which both
				// Set3DDefaults and LoadData guarantee. A null selection would not unbox.
				currentChartArea.ChartThreeDProperties.ProjectionMode = (ProjectionMode) cb3DEffectProjectionMode.SelectedItem;
				currentChartArea.ChartThreeDProperties.Perspective = nud3DEffectPerspective.Value.ToString ();
				currentChartArea.ChartThreeDProperties.WallThickness = nud3DEffectWallThickness.Value.ToString ();
				currentChartArea.ChartThreeDProperties.DepthRatio = nud3DEffectDepthRatio.Value.ToString ();
				currentChartArea.ChartThreeDProperties.GapDepth = nud3DEffectGapDepth.Value.ToString ();
				// The checks run in the order None, Realistic, Simple. If no radio button is
				// checked, the stored shading is left unchanged.
				if (rb3DEffectShadingNone.Checked)
					currentChartArea.ChartThreeDProperties.Shading = Shading.None;
				else if (rb3DEffectShadingRealistic.Checked)
					currentChartArea.ChartThreeDProperties.Shading = Shading.Real;
				else if (rb3DEffectShadingSimple.Checked)
					currentChartArea.ChartThreeDProperties.Shading = Shading.Simple;
			}
		}

		/// <summary>
		/// Opens the shared style dialog on the clone's area style, limited to the border and fill
		/// tabs. The preview is rendered whatever the style dialog returns, so any change it made
		/// to the style object shows at once.
		/// </summary>
		private void btnGeneralChartAreaStyle1_Click (object sender, EventArgs e)
		{
			var styleProperties = new StyleProperties (chart.ChartAreas [index].Style, StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill | StylePropertiesTabsEn.OnlyDefault | StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutExpressionColors, reportLayout, originalChart.DataSetName);
			styleProperties.ShowDialog ();
			RenderChart ();
		}

		/// <summary>
		/// Only index 0, the empty entry, disables the two alignment checkboxes. Choosing an area
		/// enables them, and the render then writes the new target through SaveData.
		/// </summary>
		private void cbGeneralAllignWithChartArea_SelectedIndexChanged (object sender, EventArgs e)
		{
			bool enabled = cbGeneralAllignWithChartArea.SelectedIndex != 0;
			chbGeneralAllignPosition.Enabled = enabled;
			chbGeneralAllignInnerPlotPosition.Enabled = enabled;
			RenderChart ();
		}

		private void chbGeneralAllignPosition_CheckedChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		private void chbGeneralAllignInnerPlotPosition_CheckedChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		/// <summary>
		/// Finds the Primary category axis in the clone; if several axes share that name, the last
		/// one wins. The constructor's padding ensures that one exists unless the list already held
		/// two or more axes without that name. The preview is re-rendered only when the axis dialog
		/// returns OK.
		/// </summary>
		private void btnGeneralPrimaryCategoryAxis_Click (object sender, EventArgs e)
		{
			ChartArea currentChartArea = chart.ChartAreas [index];
			ChartAxis chartAxis = null;
			foreach (ChartAxis ca in currentChartArea.ChartCategoryAxes) {
				if (ca.Name == ChartAxis.Primary)
					chartAxis = ca;
			}

			var chartAxisProperties = new Chart2008AxisProperties (chartAxis, chartElement, chart, reportLayout, report);
			if (chartAxisProperties.ShowDialog () == DialogResult.OK)
				RenderChart ();
		}

		/// <summary>
		/// Same lookup as the Primary category handler, for the Secondary category axis.
		/// </summary>
		private void btnGeneralSecondaryCategoryAxis_Click (object sender, EventArgs e)
		{
			ChartArea currentChartArea = chart.ChartAreas [index];
			ChartAxis chartAxis = null;
			foreach (ChartAxis ca in currentChartArea.ChartCategoryAxes) {
				if (ca.Name == ChartAxis.Secondary)
					chartAxis = ca;
			}

			var chartAxisProperties = new Chart2008AxisProperties (chartAxis, chartElement, chart, reportLayout, report);
			if (chartAxisProperties.ShowDialog () == DialogResult.OK)
				RenderChart ();
		}

		/// <summary>
		/// Same lookup, for the Primary value axis in ChartValueAxes.
		/// </summary>
		private void btnGeneralPrimaryValueAxis_Click (object sender, EventArgs e)
		{
			ChartArea currentChartArea = chart.ChartAreas [index];
			ChartAxis chartAxis = null;
			foreach (ChartAxis ca in currentChartArea.ChartValueAxes) {
				if (ca.Name == ChartAxis.Primary)
					chartAxis = ca;
			}

			var chartAxisProperties = new Chart2008AxisProperties (chartAxis, chartElement, chart, reportLayout, report);
			if (chartAxisProperties.ShowDialog () == DialogResult.OK)
				RenderChart ();
		}

		/// <summary>
		/// Same lookup, for the Secondary value axis.
		/// </summary>
		private void btnGeneralSecondaryValueAxis_Click (object sender, EventArgs e)
		{
			ChartArea currentChartArea = chart.ChartAreas [index];
			ChartAxis chartAxis = null;
			foreach (ChartAxis ca in currentChartArea.ChartValueAxes) {
				if (ca.Name == ChartAxis.Secondary)
					chartAxis = ca;
			}

			var chartAxisProperties = new Chart2008AxisProperties (chartAxis, chartElement, chart, reportLayout, report);
			if (chartAxisProperties.ShowDialog () == DialogResult.OK)
				RenderChart ();
		}

		/// <summary>
		/// Resets the 3D controls to fixed defaults: rotation 30 and inclination 30, Oblique
		/// projection, perspective 0, wall thickness 7, depth ratio and gap depth 100, and Simple
		/// shading. Outside LoadData each assignment that changes a value fires its handler, and
		/// each of those handlers renders the preview.
		/// </summary>
		private void Set3DDefaults ()
		{
			nud3dEffectHorizontalRotation.Value = 30;
			nud3DEffectVerticalRotation.Value = 30;
			// Clearing and refilling the list resets the selection. Setting index 0 then fires the
			// selection handler, which disables the perspective controls for Oblique.
			cb3DEffectProjectionMode.Items.Clear ();
			cb3DEffectProjectionMode.Items.Add (ProjectionMode.Oblique);
			cb3DEffectProjectionMode.Items.Add (ProjectionMode.Perspective);
			cb3DEffectProjectionMode.SelectedIndex = 0;
			nud3DEffectPerspective.Value = 0;
			nud3DEffectWallThickness.Value = 7;
			nud3DEffectDepthRatio.Value = 100;
			nud3DEffectGapDepth.Value = 100;
			rb3DEffectShadingSimple.Checked = true;
		}

		/// <summary>
		/// Toggles the group of 3D controls and keeps the model in step. Checking the box creates
		/// enabled properties only when none exist. Unchecking drops them entirely, which is why
		/// SaveData writes nothing for 3D when the box is off. The render that follows fills the
		/// remaining fields from the controls.
		/// </summary>
		private void cb3DEffectDisplayChartWith3dVisualEffect_CheckedChanged (object sender, EventArgs e)
		{
			ChartArea currentChartArea = chart.ChartAreas [index];
			gb3DEffect.Enabled = cb3DEffectDisplayChartWith3dVisualEffect.Checked;
			if (cb3DEffectDisplayChartWith3dVisualEffect.Checked) {
				if (currentChartArea.ChartThreeDProperties == null) {
					currentChartArea.ChartThreeDProperties = new ChartThreeDProperties ();
					currentChartArea.ChartThreeDProperties.Enabled = true;
				}
			}
			else
				currentChartArea.ChartThreeDProperties = null;

			RenderChart ();
		}

		/// <summary>
		/// Outside LoadData, each control that Set3DDefaults changes already renders through its
		/// own handler. This final call also covers the case where every control already held its
		/// default value.
		/// </summary>
		private void btn3DEffectDefaults_Click (object sender, EventArgs e)
		{
			Set3DDefaults ();
			RenderChart ();
		}

		private void chb3DEffectEnableSeriesClustering_CheckedChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		private void nud3dEffectHorizontalRotation_ValueChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		private void nud3DEffectVerticalRotation_ValueChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		/// <summary>
		/// The perspective value applies only to the Perspective projection at index 1, so its box
		/// and label are enabled only then.
		/// </summary>
		private void cb3DEffectProjectionMode_SelectedIndexChanged (object sender, EventArgs e)
		{
			nud3DEffectPerspective.Enabled = cb3DEffectProjectionMode.SelectedIndex == 1;
			lbl3DEffectPerspective.Enabled = cb3DEffectProjectionMode.SelectedIndex == 1;
			RenderChart ();
		}

		private void nud3DEffectPerspective_ValueChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		private void nud3DEffectWallThickness_ValueChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		private void nud3DEffectDepthRatio_ValueChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		private void nud3DEffectGapDepth_ValueChanged (object sender, EventArgs e)
		{
			RenderChart ();
		}

		/// <summary>
		/// A radio button switch raises CheckedChanged on both the button that turns off and the
		/// button that turns on. Guarding on Checked means each switch renders once, not twice.
		/// </summary>
		private void rb3DEffectShadingNone_CheckedChanged (object sender, EventArgs e)
		{
			if (rb3DEffectShadingNone.Checked)
				RenderChart ();
		}

		private void rb3DEffectShadingSimple_CheckedChanged (object sender, EventArgs e)
		{
			if (rb3DEffectShadingSimple.Checked)
				RenderChart ();
		}

		private void rb3DEffectShadingRealistic_CheckedChanged (object sender, EventArgs e)
		{
			if (rb3DEffectShadingRealistic.Checked)
				RenderChart ();
		}

		/// <summary>
		/// Outside LoadData, this writes the controls into the clone, redraws the chart element
		/// from it and invalidates the layout so that the designer repaints the new image.
		/// </summary>
		private void RenderChart ()
		{
			if (!inLoadData) {
				SaveData ();
				chartElement.RenderImage (chart);
				reportLayout.Invalidate ();
			}
		}

		/// <summary>
		/// Disposes the container only when called from Dispose and when the container was
		/// assigned, and then lets the base Form release its controls.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Builds and positions the controls and wires their events. Every handler is attached
		/// here, before LoadData runs, which is why inLoadData is needed. The texts assigned here
		/// are replaced by LoadTextResources.
		/// </summary>
		private void InitializeComponent ()
		{
			this.tabControl = new System.Windows.Forms.TabControl ();
			this.tpGeneral = new System.Windows.Forms.TabPage ();
			this.lblChartAreaStyle = new System.Windows.Forms.Label ();
			this.lblGeneralSecondaryCategoryAxis = new System.Windows.Forms.Label ();
			this.lblPrimaryValueAxis = new System.Windows.Forms.Label ();
			this.lblSecondaryValueAxis = new System.Windows.Forms.Label ();
			this.lblGeneralPrimaryCategoryAxis = new System.Windows.Forms.Label ();
			this.btnGeneralSecondaryValueAxis = new System.Windows.Forms.Button ();
			this.btnGeneralPrimaryValueAxis = new System.Windows.Forms.Button ();
			this.btnGeneralSecondaryCategoryAxis = new System.Windows.Forms.Button ();
			this.btnGeneralPrimaryCategoryAxis = new System.Windows.Forms.Button ();
			this.chbGeneralAllignInnerPlotPosition = new System.Windows.Forms.CheckBox ();
			this.chbGeneralAllignPosition = new System.Windows.Forms.CheckBox ();
			this.cbGeneralAllignWithChartArea = new System.Windows.Forms.ComboBox ();
			this.lblGeneralAllignWithChartArea = new System.Windows.Forms.Label ();
			this.btnGeneralChartAreaStyle1 = new System.Windows.Forms.Button ();
			this.tbGeneralName = new System.Windows.Forms.TextBox ();
			this.lblGeneralName = new System.Windows.Forms.Label ();
			this.tp3DEffect = new System.Windows.Forms.TabPage ();
			this.gb3DEffect = new System.Windows.Forms.GroupBox ();
			this.nud3DEffectGapDepth = new System.Windows.Forms.NumericUpDown ();
			this.lbl3DEffectGapDepth = new System.Windows.Forms.Label ();
			this.nud3DEffectDepthRatio = new System.Windows.Forms.NumericUpDown ();
			this.lbl3DEffectDepthRatio = new System.Windows.Forms.Label ();
			this.nud3DEffectWallThickness = new System.Windows.Forms.NumericUpDown ();
			this.nud3DEffectPerspective = new System.Windows.Forms.NumericUpDown ();
			this.lbl3DEffectProjectionMode = new System.Windows.Forms.Label ();
			this.cb3DEffectProjectionMode = new System.Windows.Forms.ComboBox ();
			this.nud3DEffectVerticalRotation = new System.Windows.Forms.NumericUpDown ();
			this.nud3dEffectHorizontalRotation = new System.Windows.Forms.NumericUpDown ();
			this.chb3DEffectEnableSeriesClustering = new System.Windows.Forms.CheckBox ();
			this.btn3DEffectDefaults = new System.Windows.Forms.Button ();
			this.rb3DEffectShadingRealistic = new System.Windows.Forms.RadioButton ();
			this.rb3DEffectShadingSimple = new System.Windows.Forms.RadioButton ();
			this.rb3DEffectShadingNone = new System.Windows.Forms.RadioButton ();
			this.lblLine5 = new System.Windows.Forms.Label ();
			this.lbl3DEffectShading = new System.Windows.Forms.Label ();
			this.lbl3DEffectVerticalRotation = new System.Windows.Forms.Label ();
			this.lbl3DEffectWallThickness = new System.Windows.Forms.Label ();
			this.lbl3DEffectPerspective = new System.Windows.Forms.Label ();
			this.lbl3DeffectHorizontalRotation = new System.Windows.Forms.Label ();
			this.cb3DEffectDisplayChartWith3dVisualEffect = new System.Windows.Forms.CheckBox ();
			this.OKButton = new System.Windows.Forms.Button ();
			this.btnCancel = new System.Windows.Forms.Button ();
			// Layout is suspended and the numeric boxes are put into initialisation mode so that
			// setting Minimum, Maximum and Value in any order does not validate or lay out
			// half-configured controls. The matching resume and EndInit calls are at the end.
			this.tabControl.SuspendLayout ();
			this.tpGeneral.SuspendLayout ();
			this.tp3DEffect.SuspendLayout ();
			this.gb3DEffect.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectGapDepth)).BeginInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectDepthRatio)).BeginInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectWallThickness)).BeginInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectPerspective)).BeginInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectVerticalRotation)).BeginInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3dEffectHorizontalRotation)).BeginInit ();
			this.SuspendLayout ();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles) (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
			// Both tab pages are added here, and the dialog body lives inside them. The OK and
			// Cancel buttons sit below, anchored outside the tabs.
			this.tabControl.Controls.Add (this.tpGeneral);
			this.tabControl.Controls.Add (this.tp3DEffect);
			this.tabControl.Location = new System.Drawing.Point (12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size (487, 323);
			this.tabControl.TabIndex = 0;
			// 
			// tpGeneral
			// 
			this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.tpGeneral.Controls.Add (this.lblChartAreaStyle);
			this.tpGeneral.Controls.Add (this.lblGeneralSecondaryCategoryAxis);
			this.tpGeneral.Controls.Add (this.lblPrimaryValueAxis);
			this.tpGeneral.Controls.Add (this.lblSecondaryValueAxis);
			this.tpGeneral.Controls.Add (this.lblGeneralPrimaryCategoryAxis);
			this.tpGeneral.Controls.Add (this.btnGeneralSecondaryValueAxis);
			this.tpGeneral.Controls.Add (this.btnGeneralPrimaryValueAxis);
			this.tpGeneral.Controls.Add (this.btnGeneralSecondaryCategoryAxis);
			this.tpGeneral.Controls.Add (this.btnGeneralPrimaryCategoryAxis);
			this.tpGeneral.Controls.Add (this.chbGeneralAllignInnerPlotPosition);
			this.tpGeneral.Controls.Add (this.chbGeneralAllignPosition);
			this.tpGeneral.Controls.Add (this.cbGeneralAllignWithChartArea);
			this.tpGeneral.Controls.Add (this.lblGeneralAllignWithChartArea);
			this.tpGeneral.Controls.Add (this.btnGeneralChartAreaStyle1);
			this.tpGeneral.Controls.Add (this.tbGeneralName);
			this.tpGeneral.Controls.Add (this.lblGeneralName);
			this.tpGeneral.Location = new System.Drawing.Point (4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Padding = new System.Windows.Forms.Padding (3);
			this.tpGeneral.Size = new System.Drawing.Size (479, 297);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			// 
			// lblChartAreaStyle
			// 
			this.lblChartAreaStyle.AutoSize = true;
			this.lblChartAreaStyle.Location = new System.Drawing.Point (9, 63);
			this.lblChartAreaStyle.Name = "lblChartAreaStyle";
			this.lblChartAreaStyle.Size = new System.Drawing.Size (83, 13);
			this.lblChartAreaStyle.TabIndex = 2;
			this.lblChartAreaStyle.Text = "Chart area style:";
			// 
			// lblGeneralSecondaryCategoryAxis
			// 
			this.lblGeneralSecondaryCategoryAxis.AutoSize = true;
			this.lblGeneralSecondaryCategoryAxis.Location = new System.Drawing.Point (9, 207);
			this.lblGeneralSecondaryCategoryAxis.Name = "lblGeneralSecondaryCategoryAxis";
			this.lblGeneralSecondaryCategoryAxis.Size = new System.Drawing.Size (126, 13);
			this.lblGeneralSecondaryCategoryAxis.TabIndex = 10;
			this.lblGeneralSecondaryCategoryAxis.Text = "Secondary category axis:";
			// 
			// lblPrimaryValueAxis
			// 
			this.lblPrimaryValueAxis.AutoSize = true;
			this.lblPrimaryValueAxis.Location = new System.Drawing.Point (9, 236);
			this.lblPrimaryValueAxis.Name = "lblPrimaryValueAxis";
			this.lblPrimaryValueAxis.Size = new System.Drawing.Size (94, 13);
			this.lblPrimaryValueAxis.TabIndex = 12;
			this.lblPrimaryValueAxis.Text = "Primary value axis:";
			// 
			// lblSecondaryValueAxis
			// 
			this.lblSecondaryValueAxis.AutoSize = true;
			this.lblSecondaryValueAxis.Location = new System.Drawing.Point (9, 260);
			this.lblSecondaryValueAxis.Name = "lblSecondaryValueAxis";
			this.lblSecondaryValueAxis.Size = new System.Drawing.Size (111, 13);
			this.lblSecondaryValueAxis.TabIndex = 14;
			this.lblSecondaryValueAxis.Text = "Secondary value axis:";
			// 
			// lblGeneralPrimaryCategoryAxis
			// 
			this.lblGeneralPrimaryCategoryAxis.AutoSize = true;
			this.lblGeneralPrimaryCategoryAxis.Location = new System.Drawing.Point (9, 184);
			this.lblGeneralPrimaryCategoryAxis.Name = "lblGeneralPrimaryCategoryAxis";
			this.lblGeneralPrimaryCategoryAxis.Size = new System.Drawing.Size (109, 13);
			this.lblGeneralPrimaryCategoryAxis.TabIndex = 8;
			this.lblGeneralPrimaryCategoryAxis.Text = "Primary category axis:";
			// 
			// btnGeneralSecondaryValueAxis
			// 
			this.btnGeneralSecondaryValueAxis.Location = new System.Drawing.Point (204, 255);
			this.btnGeneralSecondaryValueAxis.Name = "btnGeneralSecondaryValueAxis";
			this.btnGeneralSecondaryValueAxis.Size = new System.Drawing.Size (27, 23);
			this.btnGeneralSecondaryValueAxis.TabIndex = 15;
			this.btnGeneralSecondaryValueAxis.Text = "...";
			this.btnGeneralSecondaryValueAxis.UseVisualStyleBackColor = true;
			this.btnGeneralSecondaryValueAxis.Click += new System.EventHandler (this.btnGeneralSecondaryValueAxis_Click);
			// 
			// btnGeneralPrimaryValueAxis
			// 
			this.btnGeneralPrimaryValueAxis.Location = new System.Drawing.Point (204, 231);
			this.btnGeneralPrimaryValueAxis.Name = "btnGeneralPrimaryValueAxis";
			this.btnGeneralPrimaryValueAxis.Size = new System.Drawing.Size (27, 23);
			this.btnGeneralPrimaryValueAxis.TabIndex = 13;
			this.btnGeneralPrimaryValueAxis.Text = "...";
			this.btnGeneralPrimaryValueAxis.UseVisualStyleBackColor = true;
			this.btnGeneralPrimaryValueAxis.Click += new System.EventHandler (this.btnGeneralPrimaryValueAxis_Click);
			// 
			// btnGeneralSecondaryCategoryAxis
			// 
			this.btnGeneralSecondaryCategoryAxis.Location = new System.Drawing.Point (204, 202);
			this.btnGeneralSecondaryCategoryAxis.Name = "btnGeneralSecondaryCategoryAxis";
			this.btnGeneralSecondaryCategoryAxis.Size = new System.Drawing.Size (27, 23);
			this.btnGeneralSecondaryCategoryAxis.TabIndex = 11;
			this.btnGeneralSecondaryCategoryAxis.Text = "...";
			this.btnGeneralSecondaryCategoryAxis.UseVisualStyleBackColor = true;
			this.btnGeneralSecondaryCategoryAxis.Click += new System.EventHandler (this.btnGeneralSecondaryCategoryAxis_Click);
			// 
			// btnGeneralPrimaryCategoryAxis
			// 
			this.btnGeneralPrimaryCategoryAxis.Location = new System.Drawing.Point (204, 179);
			this.btnGeneralPrimaryCategoryAxis.Name = "btnGeneralPrimaryCategoryAxis";
			this.btnGeneralPrimaryCategoryAxis.Size = new System.Drawing.Size (27, 23);
			this.btnGeneralPrimaryCategoryAxis.TabIndex = 9;
			this.btnGeneralPrimaryCategoryAxis.Text = "...";
			this.btnGeneralPrimaryCategoryAxis.UseVisualStyleBackColor = true;
			this.btnGeneralPrimaryCategoryAxis.Click += new System.EventHandler (this.btnGeneralPrimaryCategoryAxis_Click);
			// 
			// chbGeneralAllignInnerPlotPosition
			// 
			this.chbGeneralAllignInnerPlotPosition.AutoSize = true;
			// Starts disabled. The combo selection handler enables it when an area other than the
			// empty entry is chosen.
			this.chbGeneralAllignInnerPlotPosition.Enabled = false;
			this.chbGeneralAllignInnerPlotPosition.Location = new System.Drawing.Point (24, 154);
			this.chbGeneralAllignInnerPlotPosition.Name = "chbGeneralAllignInnerPlotPosition";
			this.chbGeneralAllignInnerPlotPosition.Size = new System.Drawing.Size (136, 17);
			this.chbGeneralAllignInnerPlotPosition.TabIndex = 7;
			this.chbGeneralAllignInnerPlotPosition.Text = "Allign inner plot position";
			this.chbGeneralAllignInnerPlotPosition.UseVisualStyleBackColor = true;
			this.chbGeneralAllignInnerPlotPosition.CheckedChanged += new System.EventHandler (this.chbGeneralAllignInnerPlotPosition_CheckedChanged);
			// 
			// chbGeneralAllignPosition
			// 
			this.chbGeneralAllignPosition.AutoSize = true;
			// Starts disabled, like the inner-plot checkbox, until a target area is selected.
			this.chbGeneralAllignPosition.Enabled = false;
			this.chbGeneralAllignPosition.Location = new System.Drawing.Point (24, 131);
			this.chbGeneralAllignPosition.Name = "chbGeneralAllignPosition";
			this.chbGeneralAllignPosition.Size = new System.Drawing.Size (90, 17);
			this.chbGeneralAllignPosition.TabIndex = 6;
			this.chbGeneralAllignPosition.Text = "Allign position";
			this.chbGeneralAllignPosition.UseVisualStyleBackColor = true;
			this.chbGeneralAllignPosition.CheckedChanged += new System.EventHandler (this.chbGeneralAllignPosition_CheckedChanged);
			// 
			// cbGeneralAllignWithChartArea
			// 
			this.cbGeneralAllignWithChartArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGeneralAllignWithChartArea.FormattingEnabled = true;
			this.cbGeneralAllignWithChartArea.Location = new System.Drawing.Point (9, 104);
			this.cbGeneralAllignWithChartArea.Name = "cbGeneralAllignWithChartArea";
			this.cbGeneralAllignWithChartArea.Size = new System.Drawing.Size (219, 21);
			this.cbGeneralAllignWithChartArea.TabIndex = 5;
			this.cbGeneralAllignWithChartArea.SelectedIndexChanged += new System.EventHandler (this.cbGeneralAllignWithChartArea_SelectedIndexChanged);
			// 
			// lblGeneralAllignWithChartArea
			// 
			this.lblGeneralAllignWithChartArea.AutoSize = true;
			this.lblGeneralAllignWithChartArea.Location = new System.Drawing.Point (6, 88);
			this.lblGeneralAllignWithChartArea.Name = "lblGeneralAllignWithChartArea";
			this.lblGeneralAllignWithChartArea.Size = new System.Drawing.Size (108, 13);
			this.lblGeneralAllignWithChartArea.TabIndex = 4;
			this.lblGeneralAllignWithChartArea.Text = "Allign with chart area:";
			// 
			// btnGeneralChartAreaStyle1
			// 
			this.btnGeneralChartAreaStyle1.Location = new System.Drawing.Point (202, 58);
			this.btnGeneralChartAreaStyle1.Name = "btnGeneralChartAreaStyle1";
			this.btnGeneralChartAreaStyle1.Size = new System.Drawing.Size (29, 23);
			this.btnGeneralChartAreaStyle1.TabIndex = 3;
			this.btnGeneralChartAreaStyle1.UseVisualStyleBackColor = true;
			this.btnGeneralChartAreaStyle1.Click += new System.EventHandler (this.btnGeneralChartAreaStyle1_Click);
			// 
			// tbGeneralName
			// 
			this.tbGeneralName.Location = new System.Drawing.Point (8, 30);
			// Caps the typed name at 100 characters before normalisation.
			this.tbGeneralName.MaxLength = 100;
			this.tbGeneralName.Name = "tbGeneralName";
			this.tbGeneralName.Size = new System.Drawing.Size (223, 20);
			this.tbGeneralName.TabIndex = 1;
			// 
			// lblGeneralName
			// 
			this.lblGeneralName.AutoSize = true;
			this.lblGeneralName.Location = new System.Drawing.Point (6, 14);
			this.lblGeneralName.Name = "lblGeneralName";
			this.lblGeneralName.Size = new System.Drawing.Size (38, 13);
			this.lblGeneralName.TabIndex = 0;
			this.lblGeneralName.Text = "Name:";
			// 
			// tp3DEffect
			// 
			this.tp3DEffect.BackColor = System.Drawing.SystemColors.Control;
			this.tp3DEffect.Controls.Add (this.gb3DEffect);
			this.tp3DEffect.Controls.Add (this.cb3DEffectDisplayChartWith3dVisualEffect);
			this.tp3DEffect.Location = new System.Drawing.Point (4, 22);
			this.tp3DEffect.Name = "tp3DEffect";
			this.tp3DEffect.Padding = new System.Windows.Forms.Padding (3);
			this.tp3DEffect.Size = new System.Drawing.Size (479, 297);
			this.tp3DEffect.TabIndex = 5;
			this.tp3DEffect.Text = "3D Effect";
			// 
			// gb3DEffect
			// 
			this.gb3DEffect.Controls.Add (this.nud3DEffectGapDepth);
			this.gb3DEffect.Controls.Add (this.lbl3DEffectGapDepth);
			this.gb3DEffect.Controls.Add (this.nud3DEffectDepthRatio);
			this.gb3DEffect.Controls.Add (this.lbl3DEffectDepthRatio);
			this.gb3DEffect.Controls.Add (this.nud3DEffectWallThickness);
			this.gb3DEffect.Controls.Add (this.nud3DEffectPerspective);
			this.gb3DEffect.Controls.Add (this.lbl3DEffectProjectionMode);
			this.gb3DEffect.Controls.Add (this.cb3DEffectProjectionMode);
			this.gb3DEffect.Controls.Add (this.nud3DEffectVerticalRotation);
			this.gb3DEffect.Controls.Add (this.nud3dEffectHorizontalRotation);
			this.gb3DEffect.Controls.Add (this.chb3DEffectEnableSeriesClustering);
			this.gb3DEffect.Controls.Add (this.btn3DEffectDefaults);
			this.gb3DEffect.Controls.Add (this.rb3DEffectShadingRealistic);
			this.gb3DEffect.Controls.Add (this.rb3DEffectShadingSimple);
			this.gb3DEffect.Controls.Add (this.rb3DEffectShadingNone);
			this.gb3DEffect.Controls.Add (this.lblLine5);
			this.gb3DEffect.Controls.Add (this.lbl3DEffectShading);
			this.gb3DEffect.Controls.Add (this.lbl3DEffectVerticalRotation);
			this.gb3DEffect.Controls.Add (this.lbl3DEffectWallThickness);
			this.gb3DEffect.Controls.Add (this.lbl3DEffectPerspective);
			this.gb3DEffect.Controls.Add (this.lbl3DeffectHorizontalRotation);
			// Starts disabled. It becomes enabled only through the 3D checkbox handler, when the
			// stored area has 3D enabled or the user checks the box.
			this.gb3DEffect.Enabled = false;
			this.gb3DEffect.Location = new System.Drawing.Point (18, 42);
			this.gb3DEffect.Name = "gb3DEffect";
			this.gb3DEffect.Size = new System.Drawing.Size (439, 240);
			this.gb3DEffect.TabIndex = 1;
			this.gb3DEffect.TabStop = false;
			// 
			// nud3DEffectGapDepth
			// 
			this.nud3DEffectGapDepth.Location = new System.Drawing.Point (155, 202);
			// Gap depth can be set from 0 to 1000. The minimum is left at the NumericUpDown
			// default of 0.
			this.nud3DEffectGapDepth.Maximum = new decimal (new int [] {
            1000,
            0,
            0,
            0});
			this.nud3DEffectGapDepth.Name = "nud3DEffectGapDepth";
			this.nud3DEffectGapDepth.Size = new System.Drawing.Size (120, 20);
			this.nud3DEffectGapDepth.TabIndex = 14;
			this.nud3DEffectGapDepth.ValueChanged += new System.EventHandler (this.nud3DEffectGapDepth_ValueChanged);
			// 
			// lbl3DEffectGapDepth
			// 
			this.lbl3DEffectGapDepth.AutoSize = true;
			this.lbl3DEffectGapDepth.Location = new System.Drawing.Point (7, 204);
			this.lbl3DEffectGapDepth.Name = "lbl3DEffectGapDepth";
			this.lbl3DEffectGapDepth.Size = new System.Drawing.Size (60, 13);
			this.lbl3DEffectGapDepth.TabIndex = 13;
			this.lbl3DEffectGapDepth.Text = "Gap depth:";
			// 
			// nud3DEffectDepthRatio
			// 
			this.nud3DEffectDepthRatio.Location = new System.Drawing.Point (155, 176);
			// Depth ratio also ranges from 0 to 1000, which covers the default of 100.
			this.nud3DEffectDepthRatio.Maximum = new decimal (new int [] {
            1000,
            0,
            0,
            0});
			this.nud3DEffectDepthRatio.Name = "nud3DEffectDepthRatio";
			this.nud3DEffectDepthRatio.Size = new System.Drawing.Size (120, 20);
			this.nud3DEffectDepthRatio.TabIndex = 12;
			this.nud3DEffectDepthRatio.ValueChanged += new System.EventHandler (this.nud3DEffectDepthRatio_ValueChanged);
			// 
			// lbl3DEffectDepthRatio
			// 
			this.lbl3DEffectDepthRatio.AutoSize = true;
			this.lbl3DEffectDepthRatio.Location = new System.Drawing.Point (7, 178);
			this.lbl3DEffectDepthRatio.Name = "lbl3DEffectDepthRatio";
			this.lbl3DEffectDepthRatio.Size = new System.Drawing.Size (62, 13);
			this.lbl3DEffectDepthRatio.TabIndex = 11;
			this.lbl3DEffectDepthRatio.Text = "Depth ratio:";
			// 
			// nud3DEffectWallThickness
			// 
			this.nud3DEffectWallThickness.Location = new System.Drawing.Point (155, 150);
			// Wall thickness is capped at 30, which covers the default of 7. A stored value above
			// 30 makes LoadData throw when it assigns Value.
			this.nud3DEffectWallThickness.Maximum = new decimal (new int [] {
            30,
            0,
            0,
            0});
			this.nud3DEffectWallThickness.Name = "nud3DEffectWallThickness";
			this.nud3DEffectWallThickness.Size = new System.Drawing.Size (120, 20);
			this.nud3DEffectWallThickness.TabIndex = 10;
			this.nud3DEffectWallThickness.ValueChanged += new System.EventHandler (this.nud3DEffectWallThickness_ValueChanged);
			// 
			// nud3DEffectPerspective
			// 
			this.nud3DEffectPerspective.Enabled = false;
			this.nud3DEffectPerspective.Location = new System.Drawing.Point (172, 122);
			this.nud3DEffectPerspective.Name = "nud3DEffectPerspective";
			this.nud3DEffectPerspective.Size = new System.Drawing.Size (103, 20);
			this.nud3DEffectPerspective.TabIndex = 8;
			this.nud3DEffectPerspective.Value = new decimal (new int [] {
            100,
            0,
            0,
            0});
			this.nud3DEffectPerspective.ValueChanged += new System.EventHandler (this.nud3DEffectPerspective_ValueChanged);
			// 
			// lbl3DEffectProjectionMode
			// 
			this.lbl3DEffectProjectionMode.AutoSize = true;
			this.lbl3DEffectProjectionMode.Location = new System.Drawing.Point (7, 97);
			this.lbl3DEffectProjectionMode.Name = "lbl3DEffectProjectionMode";
			this.lbl3DEffectProjectionMode.Size = new System.Drawing.Size (86, 13);
			this.lbl3DEffectProjectionMode.TabIndex = 5;
			this.lbl3DEffectProjectionMode.Text = "Projection mode:";
			// 
			// cb3DEffectProjectionMode
			// 
			this.cb3DEffectProjectionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cb3DEffectProjectionMode.FormattingEnabled = true;
			this.cb3DEffectProjectionMode.Location = new System.Drawing.Point (155, 95);
			this.cb3DEffectProjectionMode.Name = "cb3DEffectProjectionMode";
			this.cb3DEffectProjectionMode.Size = new System.Drawing.Size (121, 21);
			this.cb3DEffectProjectionMode.TabIndex = 6;
			this.cb3DEffectProjectionMode.SelectedIndexChanged += new System.EventHandler (this.cb3DEffectProjectionMode_SelectedIndexChanged);
			// 
			// nud3DEffectVerticalRotation
			// 
			this.nud3DEffectVerticalRotation.Location = new System.Drawing.Point (156, 69);
			// Inclination ranges from -90 to 90. The minimum's sign comes from the sign flag in
			// the last element of the decimal bits.
			this.nud3DEffectVerticalRotation.Maximum = new decimal (new int [] {
            90,
            0,
            0,
            0});
			this.nud3DEffectVerticalRotation.Minimum = new decimal (new int [] {
            90,
            0,
            0,
            -2147483648});
			this.nud3DEffectVerticalRotation.Name = "nud3DEffectVerticalRotation";
			this.nud3DEffectVerticalRotation.Size = new System.Drawing.Size (120, 20);
			this.nud3DEffectVerticalRotation.TabIndex = 4;
			this.nud3DEffectVerticalRotation.ValueChanged += new System.EventHandler (this.nud3DEffectVerticalRotation_ValueChanged);
			// 
			// nud3dEffectHorizontalRotation
			// 
			this.nud3dEffectHorizontalRotation.Location = new System.Drawing.Point (156, 43);
			// Rotation uses the same -90 to 90 range as inclination, which covers the default of
			// 30.
			this.nud3dEffectHorizontalRotation.Maximum = new decimal (new int [] {
            90,
            0,
            0,
            0});
			this.nud3dEffectHorizontalRotation.Minimum = new decimal (new int [] {
            90,
            0,
            0,
            -2147483648});
			this.nud3dEffectHorizontalRotation.Name = "nud3dEffectHorizontalRotation";
			this.nud3dEffectHorizontalRotation.Size = new System.Drawing.Size (120, 20);
			this.nud3dEffectHorizontalRotation.TabIndex = 2;
			this.nud3dEffectHorizontalRotation.ValueChanged += new System.EventHandler (this.nud3dEffectHorizontalRotation_ValueChanged);
			// 
			// chb3DEffectEnableSeriesClustering
			// 
			this.chb3DEffectEnableSeriesClustering.AutoSize = true;
			this.chb3DEffectEnableSeriesClustering.Location = new System.Drawing.Point (10, 19);
			this.chb3DEffectEnableSeriesClustering.Name = "chb3DEffectEnableSeriesClustering";
			this.chb3DEffectEnableSeriesClustering.Size = new System.Drawing.Size (142, 17);
			this.chb3DEffectEnableSeriesClustering.TabIndex = 0;
			this.chb3DEffectEnableSeriesClustering.Text = "Enables series clustering";
			this.chb3DEffectEnableSeriesClustering.UseVisualStyleBackColor = true;
			this.chb3DEffectEnableSeriesClustering.CheckedChanged += new System.EventHandler (this.chb3DEffectEnableSeriesClustering_CheckedChanged);
			// 
			// btn3DEffectDefaults
			// 
			this.btn3DEffectDefaults.Location = new System.Drawing.Point (337, 199);
			this.btn3DEffectDefaults.Name = "btn3DEffectDefaults";
			this.btn3DEffectDefaults.Size = new System.Drawing.Size (93, 23);
			this.btn3DEffectDefaults.TabIndex = 20;
			this.btn3DEffectDefaults.Text = "Defaults";
			this.btn3DEffectDefaults.UseVisualStyleBackColor = true;
			this.btn3DEffectDefaults.Click += new System.EventHandler (this.btn3DEffectDefaults_Click);
			// 
			// rb3DEffectShadingRealistic
			// 
			this.rb3DEffectShadingRealistic.AutoSize = true;
			this.rb3DEffectShadingRealistic.Location = new System.Drawing.Point (348, 108);
			this.rb3DEffectShadingRealistic.Name = "rb3DEffectShadingRealistic";
			this.rb3DEffectShadingRealistic.Size = new System.Drawing.Size (65, 17);
			this.rb3DEffectShadingRealistic.TabIndex = 19;
			this.rb3DEffectShadingRealistic.TabStop = true;
			this.rb3DEffectShadingRealistic.Text = "Realistic";
			this.rb3DEffectShadingRealistic.UseVisualStyleBackColor = true;
			this.rb3DEffectShadingRealistic.CheckedChanged += new System.EventHandler (this.rb3DEffectShadingRealistic_CheckedChanged);
			// 
			// rb3DEffectShadingSimple
			// 
			this.rb3DEffectShadingSimple.AutoSize = true;
			// Simple is also the shading that Set3DDefaults selects, so a freshly built form and a
			// reset form agree.
			this.rb3DEffectShadingSimple.Checked = true;
			this.rb3DEffectShadingSimple.Location = new System.Drawing.Point (348, 85);
			this.rb3DEffectShadingSimple.Name = "rb3DEffectShadingSimple";
			this.rb3DEffectShadingSimple.Size = new System.Drawing.Size (56, 17);
			this.rb3DEffectShadingSimple.TabIndex = 18;
			this.rb3DEffectShadingSimple.TabStop = true;
			this.rb3DEffectShadingSimple.Text = "Simple";
			this.rb3DEffectShadingSimple.UseVisualStyleBackColor = true;
			this.rb3DEffectShadingSimple.CheckedChanged += new System.EventHandler (this.rb3DEffectShadingSimple_CheckedChanged);
			// 
			// rb3DEffectShadingNone
			// 
			this.rb3DEffectShadingNone.AutoSize = true;
			this.rb3DEffectShadingNone.Location = new System.Drawing.Point (348, 62);
			this.rb3DEffectShadingNone.Name = "rb3DEffectShadingNone";
			this.rb3DEffectShadingNone.Size = new System.Drawing.Size (51, 17);
			this.rb3DEffectShadingNone.TabIndex = 17;
			this.rb3DEffectShadingNone.TabStop = true;
			this.rb3DEffectShadingNone.Text = "None";
			this.rb3DEffectShadingNone.UseVisualStyleBackColor = true;
			this.rb3DEffectShadingNone.CheckedChanged += new System.EventHandler (this.rb3DEffectShadingNone_CheckedChanged);
			// 
			// lblLine5
			// 
			this.lblLine5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblLine5.Location = new System.Drawing.Point (304, 25);
			this.lblLine5.Name = "lblLine5";
			this.lblLine5.Size = new System.Drawing.Size (3, 196);
			this.lblLine5.TabIndex = 15;
			// 
			// lbl3DEffectShading
			// 
			this.lbl3DEffectShading.AutoSize = true;
			this.lbl3DEffectShading.Location = new System.Drawing.Point (334, 45);
			this.lbl3DEffectShading.Name = "lbl3DEffectShading";
			this.lbl3DEffectShading.Size = new System.Drawing.Size (49, 13);
			this.lbl3DEffectShading.TabIndex = 16;
			this.lbl3DEffectShading.Text = "Shading:";
			// 
			// lbl3DEffectVerticalRotation
			// 
			this.lbl3DEffectVerticalRotation.AutoSize = true;
			this.lbl3DEffectVerticalRotation.Location = new System.Drawing.Point (7, 70);
			this.lbl3DEffectVerticalRotation.Name = "lbl3DEffectVerticalRotation";
			this.lbl3DEffectVerticalRotation.Size = new System.Drawing.Size (83, 13);
			this.lbl3DEffectVerticalRotation.TabIndex = 3;
			this.lbl3DEffectVerticalRotation.Text = "Vertical rotation:";
			// 
			// lbl3DEffectWallThickness
			// 
			this.lbl3DEffectWallThickness.AutoSize = true;
			this.lbl3DEffectWallThickness.Location = new System.Drawing.Point (7, 154);
			this.lbl3DEffectWallThickness.Name = "lbl3DEffectWallThickness";
			this.lbl3DEffectWallThickness.Size = new System.Drawing.Size (79, 13);
			this.lbl3DEffectWallThickness.TabIndex = 9;
			this.lbl3DEffectWallThickness.Text = "Wall thickness:";
			// 
			// lbl3DEffectPerspective
			// 
			this.lbl3DEffectPerspective.AutoSize = true;
			this.lbl3DEffectPerspective.Enabled = false;
			this.lbl3DEffectPerspective.Location = new System.Drawing.Point (46, 124);
			this.lbl3DEffectPerspective.Name = "lbl3DEffectPerspective";
			this.lbl3DEffectPerspective.Size = new System.Drawing.Size (66, 13);
			this.lbl3DEffectPerspective.TabIndex = 7;
			this.lbl3DEffectPerspective.Text = "Perspective:";
			// 
			// lbl3DeffectHorizontalRotation
			// 
			this.lbl3DeffectHorizontalRotation.AutoSize = true;
			this.lbl3DeffectHorizontalRotation.Location = new System.Drawing.Point (7, 45);
			this.lbl3DeffectHorizontalRotation.Name = "lbl3DeffectHorizontalRotation";
			this.lbl3DeffectHorizontalRotation.Size = new System.Drawing.Size (95, 13);
			this.lbl3DeffectHorizontalRotation.TabIndex = 1;
			this.lbl3DeffectHorizontalRotation.Text = "Horizontal rotation:";
			// 
			// cb3DEffectDisplayChartWith3dVisualEffect
			// 
			this.cb3DEffectDisplayChartWith3dVisualEffect.AutoSize = true;
			this.cb3DEffectDisplayChartWith3dVisualEffect.Location = new System.Drawing.Point (18, 18);
			this.cb3DEffectDisplayChartWith3dVisualEffect.Name = "cb3DEffectDisplayChartWith3dVisualEffect";
			this.cb3DEffectDisplayChartWith3dVisualEffect.Size = new System.Drawing.Size (186, 17);
			this.cb3DEffectDisplayChartWith3dVisualEffect.TabIndex = 0;
			this.cb3DEffectDisplayChartWith3dVisualEffect.Text = "Display chart with 3D-visual effect";
			this.cb3DEffectDisplayChartWith3dVisualEffect.UseVisualStyleBackColor = true;
			this.cb3DEffectDisplayChartWith3dVisualEffect.CheckedChanged += new System.EventHandler (this.cb3DEffectDisplayChartWith3dVisualEffect_CheckedChanged);
			// 
			// OKButton
			// 
			this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			// Pressing OK closes the form with DialogResult.OK. The closing handler then checks
			// the name and may cancel the close.
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Location = new System.Drawing.Point (343, 341);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size (75, 23);
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point (424, 341);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size (75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Chart2008AreaProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			// Escape maps to Cancel. That close skips SaveData and CopyChartData, but the closing
			// handler still records the position.
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size (511, 380);
			this.Controls.Add (this.btnCancel);
			this.Controls.Add (this.OKButton);
			this.Controls.Add (this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Chart2008AreaProperties";
			// CenterScreen applies only to the first dialog in the process. Once a position is
			// recorded, the constructor switches to Manual.
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Chart area properties";
			// The single closing handler carries both the name validation and the commit of the
			// clone onto originalChart.
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this.ChartProperties_FormClosing);
			this.tabControl.ResumeLayout (false);
			this.tpGeneral.ResumeLayout (false);
			this.tpGeneral.PerformLayout ();
			this.tp3DEffect.ResumeLayout (false);
			this.tp3DEffect.PerformLayout ();
			this.gb3DEffect.ResumeLayout (false);
			this.gb3DEffect.PerformLayout ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectGapDepth)).EndInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectDepthRatio)).EndInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectWallThickness)).EndInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectPerspective)).EndInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3DEffectVerticalRotation)).EndInit ();
			((System.ComponentModel.ISupportInitialize) (this.nud3dEffectHorizontalRotation)).EndInit ();
			this.ResumeLayout (false);

		}
	}
}

/*
 * Edits one chart legend through a modal form. The constructor clones the chart, and LoadData
 * fills the controls from the clone's legend at index. Change handlers on most controls call
 * RenderChart, which writes every control back through SaveData and redraws the chart element and
 * the layout. The two style buttons open StyleProperties on style objects of the clone's legend,
 * creating them if they are missing. On OK, FormClosing checks the name against the other legends,
 * saves once more and copies the clone into the original chart; the static initialLocation carries
 * the last dialog position across instances.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CyraVex.Document.Template;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using CyraVex.Forms;
using CyraVex.Types;
using System.Reflection;
using CyraVex.Designer.RDLReport.Element;

#endregion

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Dialog for one legend of a chart. All edits go to a clone of the chart, which is re-rendered
	/// live; the original receives them only when the dialog closes with OK.
	/// </summary>
	public class Chart2008LegendProperties : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		#region private fields
		/// <summary>
		/// True only while LoadData runs; RenderChart reads it to skip saving and redrawing.
		/// </summary>
		private bool inLoadData;
        /// <summary>
        /// Shared by every instance and written only in FormClosing.
        /// </summary>
        private static Point initialLocation = new Point(-1000, -1000);
		/// <summary>
		/// Position of the edited legend in ChartLegends. LoadData, SaveData and both style
		/// handlers use it, and CheckNameIsUnique skips this entry.
		/// </summary>
		private int index;
		/// <summary>
		/// Clones the chart, renders the preview image and copies the clone back on OK.
		/// </summary>
		private Chart2008Element chartElement;
		/// <summary>
		/// The clone that every handler edits; the original is never written before OK.
		/// </summary>
		private Chart2008 chart;
		/// <summary>
		/// Read only for its DataSetName and as the target of CopyChartData.
		/// </summary>
		private Chart2008 originalChart;
		private Report report;
		/// <summary>
		/// Invalidated after each render so the preview repaints; also passed to StyleProperties.
		/// </summary>
		private ReportLayout reportLayout;
		#endregion
		#region constructors
		/// <summary>
		/// Builds and localizes the controls without loading a chart. The data constructor chains
		/// here, so the controls exist before LoadData fills them.
		/// </summary>
		public Chart2008LegendProperties()
		{
			InitializeComponent();
			// Overwrites the designer's default texts, so it must run after InitializeComponent.
			LoadTextResources();
			LoadImageResources();
		}
		/// <summary>
		/// index selects the legend in ChartLegends and must be in range for the clone as well as
		/// the original.
		/// </summary>
		public Chart2008LegendProperties(int index, Chart2008Element chartElement, Chart2008 chart, 
			ReportLayout reportLayout, Report report) : this()
		{
			this.index = index;
			this.chartElement = chartElement;
			this.originalChart = chart;
			// Working copy; the original chart stays untouched until CopyChartData on OK.
			this.chart = chartElement.CloneChart(this.originalChart);
			this.reportLayout = reportLayout;
			this.report = report;
			// Needs index, chart and the clone already assigned, which is why it runs after the
			// fields are set.
			LoadData();
			// -1000 marks that no dialog has closed yet. The location is static, so later
			// instances reopen where the last one closed.
			if (Chart2008LegendProperties.initialLocation.X != -1000 && Chart2008LegendProperties.initialLocation.Y != -1000)
			{
				// The designer sets CenterScreen, which would override DesktopLocation; Manual
				// makes the stored position take effect.
				this.StartPosition = FormStartPosition.Manual;
				this.DesktopLocation = Chart2008LegendProperties.initialLocation;
			}
			
		}
		#endregion

		#region check name
		/// <summary>
		/// Returns true when the normalized name is non-empty and no other legend has it. Example:
		/// legends "Legend1" and "Legend2" with index 0. Typing "Legend2" returns false, while
		/// keeping "Legend1" returns true because entry 0 is skipped.
		/// </summary>
		private bool CheckNameIsUnique()
		{
			// Normalized the same way SaveData stores it, so the comparison uses the stored form.
			// A name that normalizes to empty is rejected.
			string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(this.tbName.Text, true);
			if (String.IsNullOrEmpty(name))
			{
				return false;
			}

            // Built fresh on each call from the clone's current legend names.
            List<String> chart2008Names = new List<String>();
            for (int i = 0; i < this.chart.ChartLegends.Count; i++)
			{
				// The edited legend is skipped, so keeping its current name counts as unique.
				// Contains compares case-sensitively.
				if (i != this.index)
				{
                    chart2008Names.Add(this.chart.ChartLegends[i].Name);
				}
			}
            if (chart2008Names.Contains(name))
            {
                return false;
            }
            return true;
       }
		#endregion

		/// <summary>
		/// Runs for every close, whether OK, Cancel, Escape or the close box. Only DialogResult OK
		/// commits anything; any other result leaves the original chart as it was.
		/// </summary>
		private void ChartProperties_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Stored before validation, so it is kept on Cancel and on a rejected OK too.
			Chart2008LegendProperties.initialLocation = this.DesktopLocation;
			if (this.DialogResult == DialogResult.OK)
			{
				if (this.CheckNameIsUnique() == false)
				{
					MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
					// Keeps the dialog open so the user can correct the name.
					e.Cancel = true;
					return;
				}
				// tbName has no change handler, so the name is only written to the clone here.
				// SaveData must run before the copy.
				SaveData();
				// Copies the whole clone, so any style edits made with the style buttons reach the
				// original only here.
				this.chartElement.CopyChartData(this.originalChart, this.chart);
			}
		}

		#region private methods
		private void LoadData()
		{
			// Assigning control values below raises their change events. Without this flag
			// RenderChart would call SaveData too early; for example, chbVisible fires before
			// cbLayout has items, and the null SelectedItem cast would throw.
			inLoadData = true;
			ChartLegend cLegend = this.chart.ChartLegends[index];
			this.tbName.Text = cLegend.Name;
			// gbAll starts disabled. Only a visible legend flips Checked and raises the handler
			// that enables the group.
			this.chbVisible.Checked = !cLegend.Hidden;
			//legend title style is in style button
			if (cLegend.ChartLegendTitle != null)
			{
				this.tbLegendTitleText.Text = cLegend.ChartLegendTitle.Caption;
			}

			// Items are added in enum declaration order. SelectedItem is assigned afterwards so
			// the stored value can match one of them.
			foreach (ChartLegendLayout layout in Enum.GetValues(typeof(ChartLegendLayout)))
			{
				this.cbLayout.Items.Add(layout);
			}
			this.cbLayout.SelectedItem = cLegend.Layout;

			// The blank first entry means not docked. SaveData stores the combo text, so this
			// entry saves an empty string.
			this.cbDockToChartArea.Items.Add("");
			// Selecting index 0 raises SelectedIndexChanged, which disables
			// chbShowOutsideChartArea because 0 is not above 0; RenderChart stays idle because of
			// the load guard.
			this.cbDockToChartArea.SelectedIndex = 0;
            for (int i = 0; i < this.chart.ChartAreas.Count; i++)
			{
				this.cbDockToChartArea.Items.Add(this.chart.ChartAreas[i].Name);
				// If DockToChartArea names no existing area, the blank entry stays selected and
				// saving clears it. With duplicate area names the last match wins.
				if (string.IsNullOrEmpty(cLegend.DockToChartArea) == false &&
					cLegend.DockToChartArea == this.chart.ChartAreas[i].Name)
				{
					// Example: areas "Default" and "Area2" with DockToChartArea "Area2" give items
					// "", "Default" and "Area2". Index 2 is selected, and its change event enables
					// the outside checkbox.
					this.cbDockToChartArea.SelectedIndex = (this.cbDockToChartArea.Items.Count - 1);
				}
			}
			// Set regardless of whether the checkbox is enabled, so the stored flag survives a
			// blank dock selection.
			this.chbShowOutsideChartArea.Checked = cLegend.DockOutsideChartArea;

			// A position outside these twelve checks no button, and SaveData then leaves Position
			// unchanged.
			switch (cLegend.Position)
			{
				case ChartLegendPosition.TopLeft:
					this.rbTopLeft.Checked = true;
					break;
				case ChartLegendPosition.TopCenter:
					this.rbTopCenter.Checked = true;
					break;
				case ChartLegendPosition.TopRight:
					this.rbTopRight.Checked = true;
					break;
				case ChartLegendPosition.RightTop:
					this.rbRightTop.Checked = true;
					break;
				case ChartLegendPosition.RightCenter:
					this.rbRightCenter.Checked = true;
					break;
				case ChartLegendPosition.RightBottom:
					this.rbRightBottom.Checked = true;
					break;
				case ChartLegendPosition.BottomRight:
					this.rbBottomRight.Checked = true;
					break;
				case ChartLegendPosition.BottomCenter:
					this.rbBottomCenter.Checked = true;
					break;
				case ChartLegendPosition.BottomLeft:
					this.rbBottomLeft.Checked = true;
					break;
				case ChartLegendPosition.LeftBottom:
					this.rbLeftBottom.Checked = true;
					break;
				case ChartLegendPosition.LeftCenter:
					this.rbLeftCenter.Checked = true;
					break;
				case ChartLegendPosition.LeftTop:
					this.rbLeftTop.Checked = true;
					break;
			}
			// No render happened during the load, so the preview is first redrawn on the first
			// user change.
			this.inLoadData = false;
		}
		/// <summary>
		/// Label texts come from this assembly's localized resources, with ":" appended where a
		/// field follows.
		/// </summary>
		private void LoadTextResources()
		{
			this.lblName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.Common.Name") + ":";
			this.chbVisible.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties.LegendVisible");
			this.lblLegendTitleText.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties.LegendTitleText") + ":";
			this.lblLegendStyle.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties.LegendStyle") + ":";
			this.lblLayout.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties.Layout") + ":";
			this.lblDockToChartArea.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties.DockToChartArea") + ":";
			this.chbShowOutsideChartArea.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties.ShowOutsideChartArea");
			this.lblLegendPosition.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties.LegendPosition") + ":";
			//buttons
			this.OKButton.Text = CyraVex.Resources.Text.Get("OK");
			// Button captions use the shared Text.Get table, not this assembly's local keys.
			this.btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
			//form
			this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), 
				"CyraVex.Designer.RDLReport.ChartLegendProperties");
		}
		/// <summary>
		/// Each button gets its own bitmap converted from the same 16-pixel icon.
		/// </summary>
		private void LoadImageResources()
		{
			this.btnLegendTitleStyle.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
			this.btnLegendStyle.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
		}
		/// <summary>
		/// Repoints every series of the clone whose LegendName equals oldName, using a
		/// case-sensitive comparison. It does nothing when ChartData or its series collection is
		/// null. Example: two series on "Legend1" renamed to "Main" both end up with LegendName
		/// "Main".
		/// </summary>
		private void UpdateLegendNameReferences(string oldName, string newName)
		{
			if (this.chart.ChartData != null && this.chart.ChartData.ChartSeriesCollection != null)
			{
                for (int i = 0; i < this.chart.ChartData.ChartSeriesCollection.Count; i++)
				{
					if (this.chart.ChartData.ChartSeriesCollection[i].LegendName == oldName)
					{
						this.chart.ChartData.ChartSeriesCollection[i].LegendName = newName;
					}
				}
			}
		}
		/// <summary>
		/// Writes all controls into the clone's legend at index. It runs on each render and once
		/// more on OK. Repeated calls only rename once, because after the first call oldName
		/// already equals the stored name.
		/// </summary>
		private void SaveData()
		{
			// ChartLegends must be a List<ChartLegend> at run time, or this cast throws.
			ChartLegend legend = ((List<ChartLegend>)this.chart.ChartLegends)[index];

			//handle name change
			string oldName = legend.Name;
			legend.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(this.tbName.Text, true);
			if (oldName != legend.Name)
			{
				// Series that refer to the legend by its old name are pointed at the new one so
				// they stay attached.
				this.UpdateLegendNameReferences(oldName, legend.Name);
			}

			// The checkbox shows visibility, so the stored Hidden flag is its inverse.
			legend.Hidden = !this.chbVisible.Checked;
			// An empty box leaves any existing caption as it was.
			if (string.IsNullOrEmpty(this.tbLegendTitleText.Text) == false)
			{
				if (legend.ChartLegendTitle == null)
				{
					legend.ChartLegendTitle = new ChartLegendTitle();
				}
				legend.ChartLegendTitle.Caption = this.tbLegendTitleText.Text;
			}
			//legend title style is in style button
			legend.Layout = (ChartLegendLayout)this.cbLayout.SelectedItem;
			legend.DockToChartArea = this.cbDockToChartArea.Text;
			// Saved even while the checkbox is disabled.
			legend.DockOutsideChartArea = this.chbShowOutsideChartArea.Checked;

			// If no button is checked, Position keeps its previous value.
			if (this.rbTopLeft.Checked)
			{
				legend.Position = ChartLegendPosition.TopLeft;
			}
			else if (this.rbTopCenter.Checked)
			{
				legend.Position = ChartLegendPosition.TopCenter;
			}
			else if (this.rbTopRight.Checked)
			{
				legend.Position = ChartLegendPosition.TopRight;
			}
			else if (this.rbRightTop.Checked)
			{
				legend.Position = ChartLegendPosition.RightTop;
			}
			else if (this.rbRightCenter.Checked)
			{
				legend.Position = ChartLegendPosition.RightCenter;
			}
			else if (this.rbRightBottom.Checked)
			{
				legend.Position = ChartLegendPosition.RightBottom;
			}
			else if (this.rbBottomRight.Checked)
			{
				legend.Position = ChartLegendPosition.BottomRight;
			}
			else if (this.rbBottomCenter.Checked)
			{
				legend.Position = ChartLegendPosition.BottomCenter;
			}
			else if (this.rbBottomLeft.Checked)
			{
				legend.Position = ChartLegendPosition.BottomLeft;
			}
			else if (this.rbLeftBottom.Checked)
			{
				legend.Position = ChartLegendPosition.LeftBottom;
			}
			else if (this.rbLeftCenter.Checked)
			{
				legend.Position = ChartLegendPosition.LeftCenter;
			}
			else if (this.rbLeftTop.Checked)
			{
				legend.Position = ChartLegendPosition.LeftTop;
			}
		}

		/// <summary>
		/// Writes every control into the clone, then redraws the element and the layout. It does
		/// nothing while LoadData fills the controls.
		/// </summary>
		private void RenderChart()
		{
			if (this.inLoadData == false)
			{
				this.SaveData();
				// Renders from the clone, and Invalidate then makes the layout repaint with the
				// new image; the order save, render, invalidate matters.
				this.chartElement.RenderImage(this.chart);
				this.reportLayout.Invalidate();
			}
		}
		#endregion
		#region control event handlers
		private void chbVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			// This runs before the load guard in RenderChart, so it also applies during LoadData.
			this.gbAll.Enabled = this.chbVisible.Checked;
			this.RenderChart();
		}
		/// <summary>
		/// Fires on each keystroke, so each character triggers a full save and redraw.
		/// </summary>
		private void tbTitleText_TextChanged(object sender, System.EventArgs e)
		{
			this.RenderChart();
		}
		private void cbTextOrientation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.RenderChart();
		}
		private void cbDockToChartArea_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Outside docking only applies when an actual chart area is chosen, which is any index
			// above the blank entry.
			this.chbShowOutsideChartArea.Enabled = (this.cbDockToChartArea.SelectedIndex > 0);
			this.RenderChart();
		}
		private void chbShowOutsideChartArea_CheckedChanged(object sender, System.EventArgs e)
		{
			this.RenderChart();
		}
		/// <summary>
		/// Shared by all twelve position buttons. It runs both for the button that clears and for
		/// the one that becomes checked.
		/// </summary>
		private void rbLeftTop_CheckedChanged(object sender, System.EventArgs e)
		{
			this.RenderChart();
		}

		/// <summary>
		/// Wired to btnLegendTitleStyle. Opening it creates an empty title even when no caption is
		/// typed.
		/// </summary>
		private void btnStyle_Click(object sender, System.EventArgs e)
		{
			ChartLegend legend = ((List<ChartLegend>)this.chart.ChartLegends)[index];
			// The title and its style are created on demand so the style dialog has an object to
			// edit in place on the clone.
			if (legend.ChartLegendTitle == null)
			{
				legend.ChartLegendTitle = new ChartLegendTitle();
			}
			if (legend.ChartLegendTitle.Style == null)
			{
				legend.ChartLegendTitle.Style = new Style();
			}
			// The flags limit the dialog to font and fill without gradient, margins or expression
			// colors. The dataset name comes from the original chart.
			StyleProperties dlg = new StyleProperties(legend.ChartLegendTitle.Style,
				StylePropertiesTabsEn.Font |
				StylePropertiesTabsEn.Fill |
                StylePropertiesTabsEn.WithoutGradient |
                StylePropertiesTabsEn.WithoutMargins |
                StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, originalChart.DataSetName);
			// The dialog result is ignored; the chart is re-rendered either way.
			dlg.ShowDialog();
			this.RenderChart();
		}
		private void btnLegendStyle_Click(object sender, System.EventArgs e)
		{
			// Edits the legend's own style; the flags add Border and OnlyDefault and hide aligning
			// compared with the title style.
			ChartLegend legend = ((List<ChartLegend>)this.chart.ChartLegends)[index];
			// Created on demand so the style dialog has an object to edit in place.
			if (legend.Style == null)
			{
				legend.Style = new Style();
			}
			StyleProperties dlg = new StyleProperties(legend.Style,
				StylePropertiesTabsEn.Font |
				StylePropertiesTabsEn.Border |
				StylePropertiesTabsEn.Fill |
				StylePropertiesTabsEn.OnlyDefault |
				StylePropertiesTabsEn.WithoutMargins |
				StylePropertiesTabsEn.WithoutAligning |
                StylePropertiesTabsEn.WithoutExpressionColors,
				this.reportLayout, originalChart.DataSetName);
			dlg.ShowDialog();
			// Redraws even if the style dialog was cancelled.
			this.RenderChart();
		}
		private void cbLayout_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.RenderChart();
		}
		#endregion
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is released only on an explicit dispose and only when it was created.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// The designer limits it to 100 characters; its text is normalized before it is stored.
        /// </summary>
        private TextBox tbName;
        private Label lblName;
		/// <summary>
		/// Its designer DialogResult is OK, so clicking it closes the form and routes through
		/// FormClosing validation.
		/// </summary>
		private Button OKButton;

		#region Windows Form Designer generated code
        /// <summary>
        /// Set as the form's CancelButton, so Escape closes the dialog with Cancel.
        /// </summary>
        private Button btnCancel;
        private CheckBox chbVisible;
        /// <summary>
        /// Holds every legend setting except name and visibility. It starts disabled, and
        /// chbVisible toggles it.
        /// </summary>
        private GroupBox gbAll;
		private CheckBox chbShowOutsideChartArea;
		/// <summary>
		/// DropDownList style, so Text is always one of the items and SaveData stores either "" or
		/// an area name.
		/// </summary>
		private ComboBox cbDockToChartArea;
		private Label lblDockToChartArea;
		/// <summary>
		/// All twelve buttons share gbAll as parent, so WinForms keeps at most one of them checked.
		/// </summary>
		private RadioButton rbLeftTop;
		private RadioButton rbLeftCenter;
		private RadioButton rbLeftBottom;
		private RadioButton rbBottomLeft;
        private RadioButton rbBottomCenter;
        private RadioButton rbBottomRight;
        private RadioButton rbRightBottom;
        private RadioButton rbRightCenter;
        private RadioButton rbRightTop;
        private RadioButton rbTopRight;
        private RadioButton rbTopCenter;
        private RadioButton rbTopLeft;
        private Label lblLegendPosition;
		private Button btnLegendTitleStyle;
		private TextBox tbLegendTitleText;
        private Label lblLegendTitleText;
        /// <summary>
        /// A 2-pixel Fixed3D label used as a vertical separator.
        /// </summary>
        private Label lblLine;
        private Button btnLegendStyle;
		/// <summary>
		/// DropDownList style keeps SelectedItem one of the enum values added in LoadData.
		/// </summary>
		private ComboBox cbLayout;
        private Label lblLayout;
        private Label lblLegendStyle;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chbVisible = new System.Windows.Forms.CheckBox();
            this.gbAll = new System.Windows.Forms.GroupBox();
            this.lblLegendStyle = new System.Windows.Forms.Label();
            this.cbLayout = new System.Windows.Forms.ComboBox();
            this.lblLayout = new System.Windows.Forms.Label();
            this.btnLegendStyle = new System.Windows.Forms.Button();
            this.lblLine = new System.Windows.Forms.Label();
            this.chbShowOutsideChartArea = new System.Windows.Forms.CheckBox();
            this.cbDockToChartArea = new System.Windows.Forms.ComboBox();
            this.lblDockToChartArea = new System.Windows.Forms.Label();
            this.rbLeftTop = new System.Windows.Forms.RadioButton();
            this.rbLeftCenter = new System.Windows.Forms.RadioButton();
            this.rbLeftBottom = new System.Windows.Forms.RadioButton();
            this.rbBottomLeft = new System.Windows.Forms.RadioButton();
            this.rbBottomCenter = new System.Windows.Forms.RadioButton();
            this.rbBottomRight = new System.Windows.Forms.RadioButton();
            this.rbRightBottom = new System.Windows.Forms.RadioButton();
            this.rbRightCenter = new System.Windows.Forms.RadioButton();
            this.rbRightTop = new System.Windows.Forms.RadioButton();
            this.rbTopRight = new System.Windows.Forms.RadioButton();
            this.rbTopCenter = new System.Windows.Forms.RadioButton();
            this.rbTopLeft = new System.Windows.Forms.RadioButton();
            this.lblLegendPosition = new System.Windows.Forms.Label();
            this.btnLegendTitleStyle = new System.Windows.Forms.Button();
            this.tbLegendTitleText = new System.Windows.Forms.TextBox();
            this.lblLegendTitleText = new System.Windows.Forms.Label();
            this.gbAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(14, 25);
            this.tbName.MaxLength = 100;
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(223, 20);
            this.tbName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 9);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(343, 366);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 4;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(424, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chbVisible
            // 
            this.chbVisible.AutoSize = true;
            this.chbVisible.Location = new System.Drawing.Point(15, 52);
            this.chbVisible.Name = "chbVisible";
            this.chbVisible.Size = new System.Drawing.Size(56, 17);
            this.chbVisible.TabIndex = 2;
            this.chbVisible.Text = "Visible";
            this.chbVisible.UseVisualStyleBackColor = true;
            this.chbVisible.CheckedChanged += new System.EventHandler(this.chbVisible_CheckedChanged);
            // 
            // gbAll
            // 
            this.gbAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAll.Controls.Add(this.lblLegendStyle);
            this.gbAll.Controls.Add(this.cbLayout);
            this.gbAll.Controls.Add(this.lblLayout);
            this.gbAll.Controls.Add(this.btnLegendStyle);
            this.gbAll.Controls.Add(this.lblLine);
            this.gbAll.Controls.Add(this.chbShowOutsideChartArea);
            this.gbAll.Controls.Add(this.cbDockToChartArea);
            this.gbAll.Controls.Add(this.lblDockToChartArea);
            this.gbAll.Controls.Add(this.rbLeftTop);
            this.gbAll.Controls.Add(this.rbLeftCenter);
            this.gbAll.Controls.Add(this.rbLeftBottom);
            this.gbAll.Controls.Add(this.rbBottomLeft);
            this.gbAll.Controls.Add(this.rbBottomCenter);
            this.gbAll.Controls.Add(this.rbBottomRight);
            this.gbAll.Controls.Add(this.rbRightBottom);
            this.gbAll.Controls.Add(this.rbRightCenter);
            this.gbAll.Controls.Add(this.rbRightTop);
            this.gbAll.Controls.Add(this.rbTopRight);
            this.gbAll.Controls.Add(this.rbTopCenter);
            this.gbAll.Controls.Add(this.rbTopLeft);
            this.gbAll.Controls.Add(this.lblLegendPosition);
            this.gbAll.Controls.Add(this.btnLegendTitleStyle);
            this.gbAll.Controls.Add(this.tbLegendTitleText);
            this.gbAll.Controls.Add(this.lblLegendTitleText);
            this.gbAll.Enabled = false;
            this.gbAll.Location = new System.Drawing.Point(15, 75);
            this.gbAll.Name = "gbAll";
            this.gbAll.Size = new System.Drawing.Size(484, 280);
            this.gbAll.TabIndex = 3;
            this.gbAll.TabStop = false;
            // 
            // lblLegendStyle
            // 
            this.lblLegendStyle.AutoSize = true;
            this.lblLegendStyle.Location = new System.Drawing.Point(19, 72);
            this.lblLegendStyle.Name = "lblLegendStyle";
            this.lblLegendStyle.Size = new System.Drawing.Size(70, 13);
            this.lblLegendStyle.TabIndex = 3;
            this.lblLegendStyle.Text = "Legend style:";
            // 
            // cbLayout
            // 
            this.cbLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLayout.FormattingEnabled = true;
            this.cbLayout.Location = new System.Drawing.Point(19, 113);
            this.cbLayout.Name = "cbLayout";
            this.cbLayout.Size = new System.Drawing.Size(203, 21);
            this.cbLayout.TabIndex = 6;
            this.cbLayout.SelectedIndexChanged += new System.EventHandler(this.cbLayout_SelectedIndexChanged);
            // 
            // lblLayout
            // 
            this.lblLayout.AutoSize = true;
            this.lblLayout.Location = new System.Drawing.Point(19, 97);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.Size = new System.Drawing.Size(42, 13);
            this.lblLayout.TabIndex = 5;
            this.lblLayout.Text = "Layout:";
            // 
            // btnLegendStyle
            // 
            this.btnLegendStyle.Location = new System.Drawing.Point(196, 67);
            this.btnLegendStyle.Name = "btnLegendStyle";
            this.btnLegendStyle.Size = new System.Drawing.Size(26, 23);
            this.btnLegendStyle.TabIndex = 4;
            this.btnLegendStyle.UseVisualStyleBackColor = true;
            this.btnLegendStyle.Click += new System.EventHandler(this.btnLegendStyle_Click);
            // 
            // lblLine
            // 
            this.lblLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine.Location = new System.Drawing.Point(253, 67);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(2, 197);
            this.lblLine.TabIndex = 10;
            // 
            // chbShowOutsideChartArea
            // 
            this.chbShowOutsideChartArea.AutoSize = true;
            this.chbShowOutsideChartArea.Enabled = false;
            this.chbShowOutsideChartArea.Location = new System.Drawing.Point(34, 204);
            this.chbShowOutsideChartArea.Name = "chbShowOutsideChartArea";
            this.chbShowOutsideChartArea.Size = new System.Drawing.Size(141, 17);
            this.chbShowOutsideChartArea.TabIndex = 9;
            this.chbShowOutsideChartArea.Text = "Show outside chart area";
            this.chbShowOutsideChartArea.UseVisualStyleBackColor = true;
            this.chbShowOutsideChartArea.CheckedChanged += new System.EventHandler(this.chbShowOutsideChartArea_CheckedChanged);
            // 
            // cbDockToChartArea
            // 
            this.cbDockToChartArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDockToChartArea.FormattingEnabled = true;
            this.cbDockToChartArea.Location = new System.Drawing.Point(19, 177);
            this.cbDockToChartArea.Name = "cbDockToChartArea";
            this.cbDockToChartArea.Size = new System.Drawing.Size(203, 21);
            this.cbDockToChartArea.TabIndex = 8;
            this.cbDockToChartArea.SelectedIndexChanged += new System.EventHandler(this.cbDockToChartArea_SelectedIndexChanged);
            // 
            // lblDockToChartArea
            // 
            this.lblDockToChartArea.AutoSize = true;
            this.lblDockToChartArea.Location = new System.Drawing.Point(16, 161);
            this.lblDockToChartArea.Name = "lblDockToChartArea";
            this.lblDockToChartArea.Size = new System.Drawing.Size(99, 13);
            this.lblDockToChartArea.TabIndex = 7;
            this.lblDockToChartArea.Text = "Dock to chart area:";
            // 
            // rbLeftTop
            // 
            this.rbLeftTop.AutoSize = true;
            this.rbLeftTop.Location = new System.Drawing.Point(325, 147);
            this.rbLeftTop.Name = "rbLeftTop";
            this.rbLeftTop.Size = new System.Drawing.Size(14, 13);
            this.rbLeftTop.TabIndex = 23;
            this.rbLeftTop.TabStop = true;
            this.rbLeftTop.UseVisualStyleBackColor = true;
            this.rbLeftTop.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbLeftCenter
            // 
            this.rbLeftCenter.AutoSize = true;
            this.rbLeftCenter.Location = new System.Drawing.Point(325, 166);
            this.rbLeftCenter.Name = "rbLeftCenter";
            this.rbLeftCenter.Size = new System.Drawing.Size(14, 13);
            this.rbLeftCenter.TabIndex = 22;
            this.rbLeftCenter.TabStop = true;
            this.rbLeftCenter.UseVisualStyleBackColor = true;
            this.rbLeftCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbLeftBottom
            // 
            this.rbLeftBottom.AutoSize = true;
            this.rbLeftBottom.Location = new System.Drawing.Point(325, 185);
            this.rbLeftBottom.Name = "rbLeftBottom";
            this.rbLeftBottom.Size = new System.Drawing.Size(14, 13);
            this.rbLeftBottom.TabIndex = 21;
            this.rbLeftBottom.TabStop = true;
            this.rbLeftBottom.UseVisualStyleBackColor = true;
            this.rbLeftBottom.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbBottomLeft
            // 
            this.rbBottomLeft.AutoSize = true;
            this.rbBottomLeft.Location = new System.Drawing.Point(343, 202);
            this.rbBottomLeft.Name = "rbBottomLeft";
            this.rbBottomLeft.Size = new System.Drawing.Size(14, 13);
            this.rbBottomLeft.TabIndex = 20;
            this.rbBottomLeft.TabStop = true;
            this.rbBottomLeft.UseVisualStyleBackColor = true;
            this.rbBottomLeft.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbBottomCenter
            // 
            this.rbBottomCenter.AutoSize = true;
            this.rbBottomCenter.Location = new System.Drawing.Point(363, 202);
            this.rbBottomCenter.Name = "rbBottomCenter";
            this.rbBottomCenter.Size = new System.Drawing.Size(14, 13);
            this.rbBottomCenter.TabIndex = 19;
            this.rbBottomCenter.TabStop = true;
            this.rbBottomCenter.UseVisualStyleBackColor = true;
            this.rbBottomCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbBottomRight
            // 
            this.rbBottomRight.AutoSize = true;
            this.rbBottomRight.Location = new System.Drawing.Point(383, 202);
            this.rbBottomRight.Name = "rbBottomRight";
            this.rbBottomRight.Size = new System.Drawing.Size(14, 13);
            this.rbBottomRight.TabIndex = 18;
            this.rbBottomRight.TabStop = true;
            this.rbBottomRight.UseVisualStyleBackColor = true;
            this.rbBottomRight.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbRightBottom
            // 
            this.rbRightBottom.AutoSize = true;
            this.rbRightBottom.Location = new System.Drawing.Point(401, 185);
            this.rbRightBottom.Name = "rbRightBottom";
            this.rbRightBottom.Size = new System.Drawing.Size(14, 13);
            this.rbRightBottom.TabIndex = 17;
            this.rbRightBottom.TabStop = true;
            this.rbRightBottom.UseVisualStyleBackColor = true;
            this.rbRightBottom.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbRightCenter
            // 
            this.rbRightCenter.AutoSize = true;
            this.rbRightCenter.Location = new System.Drawing.Point(401, 166);
            this.rbRightCenter.Name = "rbRightCenter";
            this.rbRightCenter.Size = new System.Drawing.Size(14, 13);
            this.rbRightCenter.TabIndex = 16;
            this.rbRightCenter.TabStop = true;
            this.rbRightCenter.UseVisualStyleBackColor = true;
            this.rbRightCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbRightTop
            // 
            this.rbRightTop.AutoSize = true;
            this.rbRightTop.Location = new System.Drawing.Point(401, 147);
            this.rbRightTop.Name = "rbRightTop";
            this.rbRightTop.Size = new System.Drawing.Size(14, 13);
            this.rbRightTop.TabIndex = 15;
            this.rbRightTop.TabStop = true;
            this.rbRightTop.UseVisualStyleBackColor = true;
            this.rbRightTop.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbTopRight
            // 
            this.rbTopRight.AutoSize = true;
            this.rbTopRight.Location = new System.Drawing.Point(383, 128);
            this.rbTopRight.Name = "rbTopRight";
            this.rbTopRight.Size = new System.Drawing.Size(14, 13);
            this.rbTopRight.TabIndex = 14;
            this.rbTopRight.TabStop = true;
            this.rbTopRight.UseVisualStyleBackColor = true;
            this.rbTopRight.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbTopCenter
            // 
            this.rbTopCenter.AutoSize = true;
            this.rbTopCenter.Location = new System.Drawing.Point(363, 128);
            this.rbTopCenter.Name = "rbTopCenter";
            this.rbTopCenter.Size = new System.Drawing.Size(14, 13);
            this.rbTopCenter.TabIndex = 13;
            this.rbTopCenter.TabStop = true;
            this.rbTopCenter.UseVisualStyleBackColor = true;
            this.rbTopCenter.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // rbTopLeft
            // 
            this.rbTopLeft.AutoSize = true;
            this.rbTopLeft.Location = new System.Drawing.Point(343, 128);
            this.rbTopLeft.Name = "rbTopLeft";
            this.rbTopLeft.Size = new System.Drawing.Size(14, 13);
            this.rbTopLeft.TabIndex = 12;
            this.rbTopLeft.TabStop = true;
            this.rbTopLeft.UseVisualStyleBackColor = true;
            this.rbTopLeft.CheckedChanged += new System.EventHandler(this.rbLeftTop_CheckedChanged);
            // 
            // lblLegendPosition
            // 
            this.lblLegendPosition.AutoSize = true;
            this.lblLegendPosition.Location = new System.Drawing.Point(270, 104);
            this.lblLegendPosition.Name = "lblLegendPosition";
            this.lblLegendPosition.Size = new System.Drawing.Size(85, 13);
            this.lblLegendPosition.TabIndex = 11;
            this.lblLegendPosition.Text = "Legend position:";
            // 
            // btnLegendTitleStyle
            // 
            this.btnLegendTitleStyle.Location = new System.Drawing.Point(435, 32);
            this.btnLegendTitleStyle.Name = "btnLegendTitleStyle";
            this.btnLegendTitleStyle.Size = new System.Drawing.Size(28, 23);
            this.btnLegendTitleStyle.TabIndex = 2;
            this.btnLegendTitleStyle.UseVisualStyleBackColor = true;
            this.btnLegendTitleStyle.Click += new System.EventHandler(this.btnStyle_Click);
            // 
            // tbLegendTitleText
            // 
            this.tbLegendTitleText.Location = new System.Drawing.Point(19, 34);
            this.tbLegendTitleText.MaxLength = 100;
            this.tbLegendTitleText.Name = "tbLegendTitleText";
            this.tbLegendTitleText.Size = new System.Drawing.Size(410, 20);
            this.tbLegendTitleText.TabIndex = 1;
            this.tbLegendTitleText.TextChanged += new System.EventHandler(this.tbTitleText_TextChanged);
            // 
            // lblLegendTitleText
            // 
            this.lblLegendTitleText.AutoSize = true;
            this.lblLegendTitleText.Location = new System.Drawing.Point(16, 18);
            this.lblLegendTitleText.Name = "lblLegendTitleText";
            this.lblLegendTitleText.Size = new System.Drawing.Size(85, 13);
            this.lblLegendTitleText.TabIndex = 0;
            this.lblLegendTitleText.Text = "Legend title text:";
            // 
            // Chart2008LegendProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(511, 405);
            this.Controls.Add(this.gbAll);
            this.Controls.Add(this.chbVisible);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Chart2008LegendProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Chart legend properties";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChartProperties_FormClosing);
            this.gbAll.ResumeLayout(false);
            this.gbAll.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}

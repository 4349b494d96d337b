/*
 * Edits one chart title, chosen by its position in the chart's title list, on a working clone of
 * the chart. Each control change writes all control values back into the clone's title and
 * re-renders the chart preview on the report layout. When the dialog closes with OK, the name is
 * checked for uniqueness, the title is saved, and the clone is copied into the original chart. The
 * inLoadData flag keeps change handlers from saving while LoadData is still filling the controls.
 * A static location carries the dialog's last screen position over to the next instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using CyraVex.Designer.RDLReport.Element;

namespace CyraVex.Designer.RDLReport
{
    public partial class Chart2008TitleProperties : Form
    {
        /// <summary>
        /// Display text for the chart's data set name, computed once in the constructor and passed
        /// to the action dialog.
        /// </summary>
        private string dataSetText;
        /// <summary>
        /// Shared by all instances. (-1000, -1000) means no dialog has closed yet. Otherwise it
        /// holds the position of the last closed dialog, so the next one opens in the same place.
        /// </summary>
        private static Point initialLocation = new Point(-1000, -1000);
        /// <summary>
        /// True only while LoadData runs. Setting control values fires change handlers, and this
        /// flag stops RenderChart from calling SaveData on controls that are only partly filled.
        /// </summary>
        private bool inLoadData;
        /// <summary>
        /// Position of the edited title in chart.ChartTitles. LoadData, SaveData, the uniqueness
        /// check and both sub-dialog buttons all use it.
        /// </summary>
        private int index;
        private Chart2008Element chartElement;
        /// <summary>
        /// Working clone that the controls read and write. originalChart receives its contents only
        /// when the dialog closes with OK.
        /// </summary>
        private Chart2008 chart;
        private Chart2008 originalChart;
        private Report report;
        private ReportLayout reportLayout;
        #region Constructors
        /// <summary>
        /// The data constructor chains here, so controls exist and are localized before LoadData
        /// fills them.
        /// </summary>
        public Chart2008TitleProperties()
        {
            InitializeComponent();
            LoadTextResources();
            LoadImageResources();
        }

        public Chart2008TitleProperties(int index, Chart2008Element chartElement, Chart2008 chart,
                                        ReportLayout reportLayout, Report report): this()
        {
            this.index = index;
            this.chartElement = chartElement;
            originalChart = chart;
            // Live preview edits go to the clone, so the original chart is not touched by this
            // form until OK.
            this.chart = chartElement.CloneChart(originalChart);
            this.reportLayout = reportLayout;
            this.report = report;
            dataSetText = reportLayout.Document.ConvertDataSetName2Text(chart.DataSetName);
            LoadData();
            // The saved position is restored only once a previous dialog has moved both
            // coordinates off the sentinel. Switching to Manual overrides the CenterScreen start
            // set in the designer.
            if ((initialLocation.X != -1000) && (initialLocation.Y != -1000))
            {
                StartPosition = FormStartPosition.Manual;
                DesktopLocation = initialLocation;
            }             
        }
        #endregion
        #region Implementation
        /// <summary>
        /// Normalizes the typed name the same way SaveData does, so the comparison uses the form
        /// that would be stored. The title's own slot is skipped, so keeping its current name
        /// passes. Example: with titles "Title1" and "Title2", editing index 0 and typing "Title2"
        /// returns false. The comparison is case-sensitive.
        /// </summary>
        private bool CheckNameIsUnique()
        {
            string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbName.Text, true);
            if (string.IsNullOrEmpty(name))    // if name isn't entered, return false because name must be unique
                return false;

            List<string> names = new List<string>();
            for (int i = 0; i < chart.ChartTitles.Count; i++)
            {
                if (i != index)
                    names.Add(chart.ChartTitles[i].Name);
            }

            if (names.Contains(name))
                return false;

            return true;
        }

        /// <summary>
        /// The position is recorded on every close attempt, including one that the check below
        /// cancels. A duplicate or empty name keeps the dialog open. SaveData must run before
        /// CopyChartData so the last control values reach the original chart.
        /// </summary>
        private void ChartProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            initialLocation = DesktopLocation;
            if (DialogResult == DialogResult.OK)
            {
                if (!CheckNameIsUnique())
                {
                    MessageBox.Show(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                                    "CyraVex.Designer.RDLReport.Common.NameMustBeUnique"));
                    e.Cancel = true;
                    return;
                }

                SaveData();
                chartElement.CopyChartData(originalChart, chart);
            }
        }

        private void LoadData()
        {
            inLoadData = true;
            ChartTitle title = chart.ChartTitles[index];
            tbName.Text = title.Name;
            // CheckedChanged fires only if the value changes from the unchecked default. For a
            // visible title it enables gbAll; for a hidden title gbAll stays disabled as set in
            // the designer.
            chbVisible.Checked = !title.Hidden;
            tbTitleText.Text = title.Caption;
            tbTooltip.Text = title.ToolTip;
            // The combo holds every TextOrientation value, so SaveData can cast the selected item
            // straight back to the enum.
            foreach (TextOrientation direction in Enum.GetValues(typeof(TextOrientation)))
            {
                cbTextOrientation.Items.Add(direction);
            }
            cbTextOrientation.SelectedItem = title.TextOrientation;
            
            // Index 0 is an empty entry. SaveData stores cbDockToChartArea.Text, so choosing this
            // entry writes an empty DockToChartArea.
            cbDockToChartArea.Items.Add("");
            // Changing the index from -1 to 0 fires the dock handler, which disables
            // chbShowOutsideChartArea. Its RenderChart call is skipped because inLoadData is set.
            cbDockToChartArea.SelectedIndex = 0;
            for (int i = 0; i < chart.ChartAreas.Count; i++)
            {
                cbDockToChartArea.Items.Add(chart.ChartAreas[i].Name);
                // If several areas share the title's area name, the last match stays selected.
                if (!string.IsNullOrEmpty(title.DockToChartArea) && (title.DockToChartArea == chart.ChartAreas[i].Name))
                    cbDockToChartArea.SelectedIndex = cbDockToChartArea.Items.Count - 1;
            }
            chbShowOutsideChartArea.Checked = title.DockOutsideChartArea;

            // A position value with no case here leaves no radio button checked. SaveData then
            // matches no branch and keeps title.Position unchanged.
            switch (title.Position)
            {
                case ChartTitlePosition.TopLeft:
                    rbTopLeft.Checked = true;
                    break;
                case ChartTitlePosition.TopCenter:
                    rbTopCenter.Checked = true;
                    break;
                case ChartTitlePosition.TopRight:
                    rbTopRight.Checked = true;
                    break;
                case ChartTitlePosition.RightTop:
                    rbRightTop.Checked = true;
                    break;
                case ChartTitlePosition.RightCenter:
                    rbRightCenter.Checked = true;
                    break;
                case ChartTitlePosition.RightBottom:
                    rbRightBottom.Checked = true;
                    break;
                case ChartTitlePosition.BottomRight:
                    rbBottomRight.Checked = true;
                    break;
                case ChartTitlePosition.BottomCenter:
                    rbBottomCenter.Checked = true;
                    break;
                case ChartTitlePosition.BottomLeft:
                    rbBottomLeft.Checked = true;
                    break;
                case ChartTitlePosition.LeftBottom:
                    rbLeftBottom.Checked = true;
                    break;
                case ChartTitlePosition.LeftCenter:
                    rbLeftCenter.Checked = true;
                    break;
                case ChartTitlePosition.LeftTop:
                    rbLeftTop.Checked = true;
                    break;
                default:
                    break;
            }
            inLoadData = false;
        }

        /// <summary>
        /// btnStyle has no caption, so this icon is its only label.
        /// </summary>
        private void LoadImageResources()
        {
            btnStyle.Image = Resources.Graphic.GetLocalIcon16(System.Reflection.Assembly.GetExecutingAssembly(),
                "Design.Report.Style.ico").ToBitmap();
        }

        /// <summary>
        /// Localized strings replace the designer's default captions. Each trailing comment shows
        /// the English text.
        /// </summary>
        private void LoadTextResources()
        {                              
            lblName.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.Common.Name") + ":";   //"Name:"
            chbVisible.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChartTitleProperties.Visible");    //"Visible"
            lblTitleText.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChatTitleProperties.TitleText") + ":";    //"Title text:" 
            lblToolTip.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChatTitleProperties.Tooltip") + ":";    //"Tooltip:"
            lblTextOrientation.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChatTitleProperties.TextOrientation") + ":"; //"Text orientation:"
            lblDockToChartArea.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChatTitleProperties.DockToChartArea") + ":";   //"Dock to chart area:"
            chbShowOutsideChartArea.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChatTitleProperties.ShowOutsideChartArea") + ":";  //"Show outside chart area"
            btnAction.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChatTitleProperties.TitleAction") + " ...";  //"Title action ..."
            lblTitlePosition.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChatTitleProperties.TitlePosition") + ":";    //"Title position:"
            OKButton.Text = CyraVex.Resources.Text.Get("OK");
            btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
            Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),
                "CyraVex.Designer.RDLReport.ChartTitleProperties"); //"Chart title properties"
        }

        /// <summary>
        /// Called on every control change through RenderChart and once more on OK, always writing
        /// into the clone's title.
        /// </summary>
        private void SaveData()
        {
            ChartTitle title = chart.ChartTitles[index];
            title.Name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbName.Text, true);
            title.Hidden = !chbVisible.Checked;
            title.Caption = tbTitleText.Text;
            title.ToolTip = tbTooltip.Text;
            title.TextOrientation = (TextOrientation)cbTextOrientation.SelectedItem;
            title.DockToChartArea = cbDockToChartArea.Text;
            title.DockOutsideChartArea = chbShowOutsideChartArea.Checked;

            // The radio buttons share gbAll, so at most one is checked. The first checked one in
            // this chain sets the position.
            if (rbTopLeft.Checked)
                title.Position = ChartTitlePosition.TopLeft;
            else if (rbTopCenter.Checked)
                title.Position = ChartTitlePosition.TopCenter;
            else if (rbTopRight.Checked)
                title.Position = ChartTitlePosition.TopRight;
            else if (rbRightTop.Checked)
                title.Position = ChartTitlePosition.RightTop;
            else if (rbRightCenter.Checked)
                title.Position = ChartTitlePosition.RightCenter;
            else if (rbRightBottom.Checked)
                title.Position = ChartTitlePosition.RightBottom;
            else if (rbBottomRight.Checked)
                title.Position = ChartTitlePosition.BottomRight;
            else if (rbBottomCenter.Checked)
                title.Position = ChartTitlePosition.BottomCenter;
            else if (rbBottomLeft.Checked)
                title.Position = ChartTitlePosition.BottomLeft;
            else if (rbLeftBottom.Checked)
                title.Position = ChartTitlePosition.LeftBottom;
            else if (rbLeftCenter.Checked)
                title.Position = ChartTitlePosition.LeftCenter;
            else if (rbLeftTop.Checked)
                title.Position = ChartTitlePosition.LeftTop;
        }

        /// <summary>
        /// Does nothing during LoadData. Otherwise it pushes control values into the clone, redraws
        /// the chart image from the clone, then invalidates the layout so the new image is painted.
        /// </summary>
        private void RenderChart()
        {
            if (!inLoadData)
            {
                SaveData();
                chartElement.RenderImage(chart);
                reportLayout.Invalidate();
            }
        }

        #endregion
        #region Event Handling
        private void chbVisible_CheckedChanged(object sender, EventArgs e)
        {
            // Hiding the title disables every title setting, but the title is still saved and
            // rendered.
            gbAll.Enabled = chbVisible.Checked;
            RenderChart();
        }

        private void tbTitleText_TextChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbTextOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void cbDockToChartArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex 0 is the empty no-area entry, so the outside option is enabled only
            // when a real chart area is chosen.
            chbShowOutsideChartArea.Enabled = cbDockToChartArea.SelectedIndex > 0;
            RenderChart();
        }

        private void chbShowOutsideChartArea_CheckedChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        /// <summary>
        /// All twelve position radio buttons share this handler. A click fires it for both the
        /// button that clears and the button that becomes checked, so one click renders twice.
        /// </summary>
        private void rbLeftTop_CheckedChanged(object sender, EventArgs e)
        {
            RenderChart();
        }

        private void btnStyle_Click(object sender, EventArgs e)
        {
            // A missing Style is created on the clone's title so the style dialog has an object to
            // edit in place. The dialog result is ignored and the chart is re-rendered either way.
            ChartTitle title = chart.ChartTitles[index];
            if (title.Style == null) 
                title.Style = new Style();
            StyleProperties sp = new StyleProperties(title.Style,
                StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border |
                StylePropertiesTabsEn.Fill | StylePropertiesTabsEn.OnlyDefault |
                StylePropertiesTabsEn.WithoutMargins | StylePropertiesTabsEn.WithoutAligning |
                StylePropertiesTabsEn.WithoutExpressionColors, reportLayout,
                originalChart.DataSetName);
            sp.ShowDialog();
            RenderChart();
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            // A missing ActionInfo is created on the clone's title and edited in place. It reaches
            // the original chart only if this dialog later closes with OK. The sub-dialog result
            // is ignored and no re-render follows.
            ChartTitle title = chart.ChartTitles[index];
            if (title.ActionInfo == null)
                title.ActionInfo = new ActionInfo();
            ActionInfoProperties ap = new ActionInfoProperties(title.ActionInfo, dataSetText, reportLayout, report);                            
            ap.ShowDialog();
        }
        #endregion
    }
}

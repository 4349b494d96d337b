/*
 * Edits a report document's data, page and design settings in a dialog whose three panels are
 * switched by a tab bar. The constructor snapshots the report parameters and builds the controls.
 * OnLoad fills them from the document through LoadData, and OnClosing either writes them back with
 * SaveData on OK or restores the snapshot. While the dialog is open, the page-size combo box, the
 * orientation buttons and the width and height boxes keep each other consistent; they share the
 * sizeChanging flag, so the events they raise in one another stop at once. The data-space and
 * parameter buttons work on a copy of the data space and on the document's own parameter
 * collection, and two nested classes supply an image-only orientation button and the entries of
 * the export scaling lists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using DalnoVo.Controls;

using CyraVex.Designer.Shared;
using CyraVex.Designer.Controls.Unit;

using System.Reflection;
using CyraVex.Objects;
using CyraVex.OpenSave;

namespace CyraVex.Designer.RDLReport.Editors
{
    using CyraVex.Designer.PlugIn;
    using CyraVex.Designer.RDLReport.Element;

    /// <summary>
    /// Dialog formatki
    /// </summary>
    public class ReportPropertiesDialog : CyraVex.Forms.StandardDialog
    {
        private System.ComponentModel.IContainer components;
        private DalnoVo.Controls.TabBarControl tabBar;
        private System.Windows.Forms.Panel pnlDesign;
        private System.Windows.Forms.Panel pnlPageSettings;
        private System.Windows.Forms.Label lblParameters;
        private System.Windows.Forms.TextBox txtDataSpace;
        private System.Windows.Forms.Label lblDataSpace;
        private System.Windows.Forms.Button btnDataSpace;
        private System.Windows.Forms.Panel pnlData;
        private System.Windows.Forms.CheckBox chkParametersOnRight;
        private System.Windows.Forms.ComboBox cboPageSize;
        private System.Windows.Forms.Label lblPageSize;
        private System.Windows.Forms.Label lblBottomMargin;
        private System.Windows.Forms.Label lblTopMargin;
        private System.Windows.Forms.Label lblRightMargin;
        private System.Windows.Forms.Label lblLeftMargin;
        private System.Windows.Forms.Label lblPageHeight;
        private System.Windows.Forms.Label lblPageWidth;
        private System.Windows.Forms.Label lblGridSpacing;
        private System.Windows.Forms.CheckBox chkHeaderOnLastPage;
        private System.Windows.Forms.CheckBox chkHeaderOnFirstPage;
        private System.Windows.Forms.GroupBox gbxReportFooter;
        private System.Windows.Forms.CheckBox chkFooterOnFirstPage;
        private System.Windows.Forms.CheckBox chkFooterOnLastPage;
        private System.Windows.Forms.GroupBox gbxReportHeader;
        private System.Windows.Forms.CheckBox chkDrawGrid;
        private System.Windows.Forms.TextBox txtGridSpacing;
        private System.Windows.Forms.CheckBox chkReportHeader;
        private System.Windows.Forms.CheckBox chkReportFooter;
        private System.Windows.Forms.Button btnParameters;
        private System.Windows.Forms.GroupBox gbxGrid;
        private System.Windows.Forms.ComboBox cboStyles;
        private System.Windows.Forms.Label lblStyles;
        private System.Windows.Forms.TextBox txtMarginBottom;
        private System.Windows.Forms.TextBox txtMarginTop;
        private System.Windows.Forms.TextBox txtMarginRight;
        private System.Windows.Forms.TextBox txtMarginLeft;
        private System.Windows.Forms.TextBox txtPageHeight;
        private System.Windows.Forms.TextBox txtPageWidth;
        private GraphicRadioButton rbtnHorizontal;
        private GraphicRadioButton rbtnVertical;
        private CheckBox chkSnapToGrid;
        private TextBox txtAuthor;
        private Label lblAuthor;
        /// <summary>
        /// The layout whose Document every load and save reads and writes. SaveData also resets its
        /// first item, updates its grid and repaints it.
        /// </summary>
        private ReportLayout reportLayout;
        /// <summary>
        /// Working copy of the document's data space, made by LoadData or replaced by
        /// btnDataSpace_Click. It stays null when the document has none and nothing is chosen, and
        /// SaveData then leaves the document's data space untouched.
        /// </summary>
        private CyraVex.Types.Objects.CyraVexDataSpace dataSpace;
        /// <summary>
        /// Snapshot of the document's parameter collection, taken before any control exists.
        /// OnClosing puts it back on any result other than OK.
        /// </summary>
        private CyraVex.Document.Template.RDLReport.ReportParameterCollection parameters;
        private TextBox txtDescription;
        private Label lblDescription;
        /// <summary>
        /// Re-entry guard shared by LoadData and the three page-size handlers. Each of them sets it
        /// before changing text, selection or check state and clears it afterwards, so the handlers
        /// raised by those changes return without doing anything.
        /// </summary>
        private bool sizeChanging;
        private GroupBox gbxMargins;
        private GroupBox gbxOrientation;
        private Label lblVertical;
        private Label lblHorizontal;
        private GroupBox gbxPaperSize;
        private GroupBox gbxExcelScaling;
        private ComboBox cboExcelScalingHeight;
        private ComboBox cboExcelScalingWidth;
        private Label lblExcelScalingHeight;
        private Label lblExcelScalingWidth;
        /// <summary>
        /// Preset sides used both to match and to fill sizes: A4 is u21 by u297 and A3 is u297 by
        /// u42, all in cm. The larger value is the height for vertical and the width for
        /// horizontal.
        /// </summary>
        private CyraVex.Designer.Controls.Unit.Unit u21 = new CyraVex.Designer.Controls.Unit.Unit(21, CyraVex.Designer.Controls.Unit.Unit.UnitType.Cm);
        private CyraVex.Designer.Controls.Unit.Unit u297 = new CyraVex.Designer.Controls.Unit.Unit(29.7f, CyraVex.Designer.Controls.Unit.Unit.UnitType.Cm);
        private CyraVex.Designer.Controls.Unit.Unit u42 = new CyraVex.Designer.Controls.Unit.Unit(42, CyraVex.Designer.Controls.Unit.Unit.UnitType.Cm);
        private System.Windows.Forms.Label lblDefaultView;
        private System.Windows.Forms.ComboBox cboDefaultView;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ReportPropertiesDialog(ReportLayout reportLayout)
        {
            // Stored first because the parameter clone on the next step reads the document through
            // this field.
            this.reportLayout = reportLayout;
            // Cloned parameters are kept so that OnClosing can put them back when the dialog is
            // not confirmed. The data-space and parameter buttons write changes straight into the
            // document's parameter collection.
            this.parameters = ReportParameters.CloneReportParameters(this.reportLayout.Document.Report.ReportParameters);

            // Must come before the rest of the constructor, since the size, icon and panel
            // settings below act on controls created here.
            InitializeComponent();

            // These values override the designer's ClientSize of 924x608, which only exists so
            // that all three panels can be edited side by side.
            this.Width = 446;
            this.Height = 408;

            // The orientation icons are drawn centred and unscaled by GraphicRadioButton.OnPaint,
            // so 32-pixel icons fit the 48x48 buttons.
            this.rbtnHorizontal.Image = CyraVex.Resources.Graphic.GetLocalIcon32(Assembly.GetExecutingAssembly(), @"Design.OrientationHorizontal.ico").ToBitmap();
            this.rbtnVertical.Image = CyraVex.Resources.Graphic.GetLocalIcon32(Assembly.GetExecutingAssembly(), @"Design.OrientationVertical.ico").ToBitmap();

            // The three panels are laid out side by side in the designer. At run time they are
            // stacked at the origin and filled, so the tab bar shows exactly one of them at a
            // time.
            this.pnlDesign.Location = this.pnlPageSettings.Location = this.pnlData.Location = new Point();

            this.pnlDesign.Dock = this.pnlPageSettings.Dock = this.pnlData.Dock = DockStyle.Fill;

            //add pages to TabBar
            tabBar.Add(new DalnoVo.Controls.TabBarItem(this.pnlData));
            // The data panel was added first, so the tab indexes are 0 data, 1 page settings and 2
            // design. Localize titles Items[0] to Items[2] in this order, and OnLoad selects index
            // 0.
            tabBar.Add(new DalnoVo.Controls.TabBarItem(this.pnlPageSettings));
            tabBar.Add(new DalnoVo.Controls.TabBarItem(this.pnlDesign));

        }

        /// <summary>
        /// Event OnLoad
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // LoadData sets cboDefaultView.SelectedIndex, which needs the four entries that
            // Localize adds. It also formats the scaling lists with the texts Localize sets, so
            // Localize has to have run before this point.
            LoadData();

            //wywołanie przełączania strony po localize
            tabBar.Select(0, false);
        }

        #region Localize

        /// <summary>
        /// Tłumaczenie dialogu
        /// </summary>
        public override void Localize()
        {
            // Every text key is looked up in this dialog's own assembly.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

            // Labels get a trailing colon added to the looked-up text. Check boxes, group boxes
            // and tab titles use the text as it is.
            lblDataSpace.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.BodyProperties.DataSpaceName") + ":";
            lblParameters.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.BodyProperties.Parameters") + ":";
            chkParametersOnRight.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.BodyProperties.ShowParametersOnRight");
            gbxExcelScaling.Text = CyraVex.Resources.Text.GetLocal(asm, "XlsRowsHeightCorrection");
            // The percent suffix marks the values above 3, which ExcelScalingItem shows as plain
            // numbers.
            lblExcelScalingWidth.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.Property.Display.Width") + " [%]:";
            lblExcelScalingHeight.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.Property.Display.Height") + " [%]:";

            lblAuthor.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.Author") + ":";
            lblBottomMargin.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.BottomMargin") + ":";
            lblDescription.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.Description") + ":";
            lblLeftMargin.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.LeftMargin") + ":";
            lblPageHeight.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.PageHeight") + ":";
            lblPageWidth.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.PageWidth") + ":";
            lblRightMargin.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.RightMargin") + ":";
            lblTopMargin.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.TopMargin") + ":";
            lblGridSpacing.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.GridSpacing") + ":";
            chkSnapToGrid.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.SnapToGrid");
            chkDrawGrid.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.DrawGrid");
            lblPageSize.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.PageSize") + ":";

            this.lblDefaultView.Text = CyraVex.Resources.Text.GetLocal(asm, "ReportProperties.Preview") + ":";
            this.lblStyles.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportWizard.Style") + ":";

            // The order of these four entries is the index mapping used by LoadData and SaveData
            // for InteractiveHeight: 0 vertical A4, 1 horizontal A4, 2 document flow, 3 project.
            this.cboDefaultView.Items.AddRange(new string[] { CyraVex.Resources.Text.GetLocal(asm, "ReportProperties.Preview.A4Ver"),
                                                              CyraVex.Resources.Text.GetLocal(asm, "ReportProperties.Preview.A4Hor"),
                                                              CyraVex.Resources.Text.GetLocal(asm, "ReportProperties.Preview.DocFlow"),
                                                              CyraVex.Resources.Text.GetLocal(asm, "ReportProperties.Preview.DocProject")});

            this.gbxPaperSize.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.PaperSize");
            this.gbxOrientation.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.Orientation");
            this.lblHorizontal.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.Horizontal");
            this.lblVertical.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.Vertical");
            this.gbxMargins.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.Margins");
            this.chkReportHeader.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportElement.ReportHeader");
            this.chkReportFooter.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportElement.ReportFooter");
            // Header and footer share one text for printing on the first page and one for the last
            // page, and each text is assigned to both check boxes at once.
            this.chkHeaderOnFirstPage.Text = this.chkFooterOnFirstPage.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.Property.Layout.PrintOnFirstPage");
            this.chkHeaderOnLastPage.Text = this.chkFooterOnLastPage.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.Property.Layout.PrintOnLastPage");
            // These three items come from the constructor's Add calls, in the order data, page
            // settings, design.
            this.tabBar.Items[0].Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.ReportData");
            this.tabBar.Items[1].Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.PageSettings");
            this.tabBar.Items[2].Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties.Design");

            this.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties");
            this.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties");
            this.Text = CyraVex.Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.ReportProperties");


            //Excel
            ExcelScalingItem.AUTO = CyraVex.Resources.Text.GetLocal(asm, "Excel.Auto");
            // These four texts, AUTO included, are static. Every ExcelScalingItem shares them,
            // among them the StandardValues entries put into both scaling lists, and ToString
            // reads them on each call.
            ExcelScalingItem.PAGE_1 = CyraVex.Resources.Text.GetLocal(asm, "Excel.1page");
            ExcelScalingItem.PAGE_2 = CyraVex.Resources.Text.GetLocal(asm, "Excel.2pages");
            ExcelScalingItem.PAGE_3 = CyraVex.Resources.Text.GetLocal(asm, "Excel.3pages");
            base.Localize();
        }

        #endregion

        #region Data operations

        /// <summary>
        /// Wczytuje dane z dokumentu
        /// </summary>
        private void LoadData()
        {
            // With no layout or document, the controls keep their designer defaults and
            // cboDefaultView is left without a selection.
            if (reportLayout == null || reportLayout.Document == null) { return; }

            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

            // The data space is edited on an XML round-trip copy, so choosing another one changes
            // the document only when SaveData runs.
            this.dataSpace = CloneDataSpace(reportLayout.Document.DataSpace);

            // The assignment inside the condition enables the parameters button exactly when a
            // data space exists, and only then is its name shown.
            if (btnParameters.Enabled = (dataSpace != null))
                txtDataSpace.Text = dataSpace.Name;

            // This check box is hidden by its designer settings, yet its state is still loaded
            // here and saved by SaveData.
            chkParametersOnRight.Checked = reportLayout.Document.ShowParametersOnRight;
            // Showing parameters on the right is offered only when the report has more than two
            // parameters. btnParameters_Click applies the same rule again after the parameters are
            // edited.
            chkParametersOnRight.Enabled = reportLayout.Document.Report.ReportParameters != null && reportLayout.Document.Report.ReportParameters.Count > 2;


            // Both lists receive the same nine shared items. The lists are editable rather than
            // drop-down only, so the user can also type a percentage, which GetExcelComboValue
            // parses on save.
            cboExcelScalingHeight.Items.AddRange(ExcelScalingItem.StandardValues);
            cboExcelScalingWidth.Items.AddRange(ExcelScalingItem.StandardValues);

            // One item is reused to format both stored values. Values 0 to 3 show as the Auto or
            // page-count texts, and any other value shows as its number, for example 90 shows as
            // "90". The text is set instead of SelectedItem, so values outside StandardValues
            // still display.
            ExcelScalingItem item = new ExcelScalingItem(this.reportLayout.Document.Report.ExportScaleHeight);
            this.cboExcelScalingHeight.Text = item.ToString();
            item.Value = this.reportLayout.Document.Report.ExportScaleWidth;
            this.cboExcelScalingWidth.Text = item.ToString();

            txtAuthor.Text = this.reportLayout.Document.Report.Author;
            txtDescription.Text = this.reportLayout.Document.Description;

            //ustawie stron

            this.cboPageSize.Items.Add(string.Empty);
            // Together with the entry added just above, the indexes are 0 custom, 1 A4 and 2 A3.
            // Every SelectedIndex test and assignment in the page-size code relies on this order.
            this.cboPageSize.Items.Add("A4 210 x 297 mm");
            this.cboPageSize.Items.Add("A3 297 x 420 mm");
            // sizeChanging stays set while the width and height are filled in. Without it,
            // TextChanged and SelectedIndexChanged would run the preset and orientation logic
            // against half-filled text boxes.
            this.sizeChanging = true;
            this.txtPageWidth.Text = this.reportLayout.Document.Report.PageWidth.ToString();
            this.txtPageHeight.Text = this.reportLayout.Document.Report.PageHeight.ToString();

            // Matching compares Units, so a stored 21 x 29.7 cm page is recognised as A4 portrait
            // and 29.7 x 21 cm as A4 landscape. Any other pair, including equal sizes in another
            // unit that do not compare equal, falls to the custom entry.
            if (this.reportLayout.Document.Report.PageWidth == this.u21 && this.reportLayout.Document.Report.PageHeight == this.u297)
            {
                // Selecting the preset here raises cboPageSize_SelectedIndexChanged, and checking
                // the radio button raises OrientationChanged. Both return at once because the
                // guard is set, so the stored width and height stay in the text boxes as loaded.
                this.cboPageSize.SelectedIndex = 1;
                this.rbtnVertical.Checked = true;
            }
            else if (this.reportLayout.Document.Report.PageWidth == this.u297 && this.reportLayout.Document.Report.PageHeight == this.u21)
            {
                this.cboPageSize.SelectedIndex = 1;
                this.rbtnHorizontal.Checked = true;
            }
            else if (this.reportLayout.Document.Report.PageWidth == this.u297 && this.reportLayout.Document.Report.PageHeight == this.u42)
            {
                this.cboPageSize.SelectedIndex = 2;
                this.rbtnVertical.Checked = true;
            }
            else if (this.reportLayout.Document.Report.PageWidth == this.u42 && this.reportLayout.Document.Report.PageHeight == this.u297)
            {
                this.cboPageSize.SelectedIndex = 2;
                this.rbtnHorizontal.Checked = true;
            }
            else
            {
                // For a custom size the orientation radio button keeps its designer default, which
                // is horizontal, whatever the width and height are.
                this.cboPageSize.SelectedIndex = 0;
            }

            // Cleared before the margins are filled, because the margin boxes have no size handler
            // that the guard would need to stop.
            this.sizeChanging = false;

            // Margins are shown through Unit.ToString and read back with Unit.Parse in SaveData.
            this.txtMarginLeft.Text = this.reportLayout.Document.Report.LeftMargin.ToString();
            this.txtMarginRight.Text = this.reportLayout.Document.Report.RightMargin.ToString();
            this.txtMarginTop.Text = this.reportLayout.Document.Report.TopMargin.ToString();
            this.txtMarginBottom.Text = this.reportLayout.Document.Report.BottomMargin.ToString();

            CyraVex.Document.Template.RDLReport.PageHeader pageHeader = this.reportLayout.Document.Report.PageHeader;
            // CheckedChanged fires only when the value changes. With a header present, the box
            // keeps its designer default of checked, so its first- and last-page boxes stay
            // enabled. With no header, unchecking it below raises chkReportHeader_CheckedChanged,
            // which disables them.
            if (pageHeader != null)
            {
                this.chkReportHeader.Checked = true;
                this.chkHeaderOnFirstPage.Checked = pageHeader.PrintOnFirstPage;
                this.chkHeaderOnLastPage.Checked = pageHeader.PrintOnLastPage;
            }
            else
            {
                this.chkReportHeader.Checked = false;
            }

            // The footer follows the same pattern, with the same effect on its two check boxes
            // through chkReportFooter_CheckedChanged.
            CyraVex.Document.Template.RDLReport.PageFooter pageFooter = this.reportLayout.Document.Report.PageFooter;
            if (pageFooter != null)
            {
                this.chkReportFooter.Checked = true;
                this.chkFooterOnFirstPage.Checked = pageFooter.PrintOnFirstPage;
                this.chkFooterOnLastPage.Checked = pageFooter.PrintOnLastPage;
            }
            else
            {
                this.chkReportFooter.Checked = false;
            }

            this.chkDrawGrid.Checked = this.reportLayout.Document.Report.DrawGrid;
            this.txtGridSpacing.Text = this.reportLayout.Document.Report.GridSpacing.ToString();
            this.chkSnapToGrid.Checked = this.reportLayout.Document.Report.SnapToGrid;
            // Setting Checked to the value the box already has raises no CheckStateChanged, so the
            // handler is called directly to sync the enabled state of the spacing and snap
            // controls.
            this.chkDrawGrid_CheckStateChanged(null, null);

            this.cboStyles.Items.Add("Slate");
            this.cboStyles.Items.Add("Forest");
            this.cboStyles.Items.Add("Corporate");
            this.cboStyles.Items.Add("Bold");
            this.cboStyles.Items.Add("Ocean");
            this.cboStyles.Items.Add("Generic");
            this.cboStyles.SelectedIndex = 0;

            // Decoding of InteractiveHeight: exactly 1 means the project view, int.MaxValue or
            // more means document flow, and a height of 580 to 610 pixels means horizontal A4.
            // Anything else means vertical A4.
            int sel = 0;
            // The raw number is compared whatever its unit, so a stored value of exactly 1 selects
            // index 3 before any conversion to pixels.
            if (this.reportLayout.Document.Report.InteractiveHeight.Value == 1)
            {
                sel = 3;
            }
            else if (this.reportLayout.Document.Report.InteractiveHeight.Value >= int.MaxValue)
            {
                sel = 2;
            }
            else
            {
                // convert page height to pixels
                Unit u = this.reportLayout.Document.Report.InteractiveHeight.ConvertTo(Unit.UnitType.Pixel);
                // The cast drops the fraction, so for example 610.9 px becomes 610 and still
                // counts as horizontal A4.
                int px = (int)u.Value;

                // check if it's A4 first
                if (px >= 580 && px <= 610)
                {
                    sel = 1;
                }
            }

            this.cboDefaultView.SelectedIndex = sel;
        }

        /// <summary>
        /// Zapisuje dane do dokumentu
        /// </summary>
        private void SaveData()
        {
            // A null dataSpace means none was ever chosen, so the document's data space is left as
            // it is.
            if (this.dataSpace != null)
            {
                // The working copy itself becomes the document's data space, and the same object
                // is then passed to the layout through SetDocumentToDataSelection.
                this.reportLayout.Document.DataSpace = this.dataSpace;
                reportLayout.SetDocumentToDataSelection(dataSpace);
            }

            reportLayout.Document.ShowParametersOnRight = chkParametersOnRight.Checked;

            // int.MinValue signals text that is neither a list item nor an integer. The stored
            // scale is then left unchanged instead of being overwritten.
            var excelHeight = GetExcelComboValue(this.cboExcelScalingHeight);
            if (excelHeight != int.MinValue)
            {
                this.reportLayout.Document.Report.ExportScaleHeight = excelHeight;
            }

            var excelWidth = GetExcelComboValue(this.cboExcelScalingWidth);
            if (excelWidth != int.MinValue)
            {
                this.reportLayout.Document.Report.ExportScaleWidth = excelWidth;
            }


            this.reportLayout.Document.Report.Author = this.txtAuthor.Text;
            this.reportLayout.Document.Description = this.txtDescription.Text;

            // Page sizes and margins are rewritten on every OK, so even unchanged values pass
            // through a ToString and Unit.Parse round trip.
            this.reportLayout.Document.Report.PageWidth = Unit.Parse(this.txtPageWidth.Text);
            this.reportLayout.Document.Report.PageHeight = Unit.Parse(this.txtPageHeight.Text);
            this.reportLayout.Document.Report.LeftMargin = Unit.Parse(this.txtMarginLeft.Text);
            this.reportLayout.Document.Report.RightMargin = Unit.Parse(this.txtMarginRight.Text);
            this.reportLayout.Document.Report.TopMargin = Unit.Parse(this.txtMarginTop.Text);
            this.reportLayout.Document.Report.BottomMargin = Unit.Parse(this.txtMarginBottom.Text);

            // A header or footer section is created only when it is missing and checked, and
            // removed only when it exists and is unchecked. An existing section therefore keeps
            // its height and content.
            if (this.reportLayout.Document.Report.PageHeader == null)
            {
                if (this.chkReportHeader.Checked)
                {
                    // CreateReportHeader assigns the new section straight to the report, so the
                    // block below then gives it the print flags from the check boxes.
                    this.CreateReportHeader();
                }
            }
            else if (!this.chkReportHeader.Checked)
            {
                // Unchecking drops the whole section, content included. A later save with the box
                // checked creates a fresh 80-unit header.
                this.reportLayout.Document.Report.PageHeader = null;
            }

            // Tested again after the create or remove above, so a newly created header also gets
            // the first- and last-page flags. Those boxes start checked unless LoadData set them
            // from an existing header.
            if (this.reportLayout.Document.Report.PageHeader != null)
            {
                this.reportLayout.Document.Report.PageHeader.PrintOnFirstPage = this.chkHeaderOnFirstPage.Checked;
                this.reportLayout.Document.Report.PageHeader.PrintOnLastPage = this.chkHeaderOnLastPage.Checked;
            }

            if (this.reportLayout.Document.Report.PageFooter == null)
            {
                if (this.chkReportFooter.Checked)
                {
                    this.CreateReportFooter();
                }
            }
            else if (!this.chkReportFooter.Checked)
            {
                this.reportLayout.Document.Report.PageFooter = null;
            }

            if (this.reportLayout.Document.Report.PageFooter != null)
            {
                this.reportLayout.Document.Report.PageFooter.PrintOnFirstPage = this.chkFooterOnFirstPage.Checked;
                this.reportLayout.Document.Report.PageFooter.PrintOnLastPage = this.chkFooterOnLastPage.Checked;
            }

            this.reportLayout.Document.Report.DrawGrid = this.chkDrawGrid.Checked;
            // Empty or whitespace spacing falls back to Unit(10) instead of being passed to
            // Unit.Parse.
            this.reportLayout.Document.Report.GridSpacing = string.IsNullOrWhiteSpace(txtGridSpacing.Text) ? new Unit(10) : Unit.Parse(this.txtGridSpacing.Text);
            this.reportLayout.Document.Report.SnapToGrid = this.chkSnapToGrid.Checked;

            // These heights are the encoded values that LoadData decodes: 595 px for horizontal
            // A4, int.MaxValue for document flow, 1 px for the project view, and 842 px for
            // vertical A4 and any unexpected index.
            switch (this.cboDefaultView.SelectedIndex)
            {
                case 1:
                    this.reportLayout.Document.Report.InteractiveHeight = new Unit(595.0f, Unit.UnitType.Pixel);
                    break;

                case 2:
                    this.reportLayout.Document.Report.InteractiveHeight = new Unit(int.MaxValue, Unit.UnitType.Pixel);
                    break;

                case 3:
                    this.reportLayout.Document.Report.InteractiveHeight = new Unit(1.0f, Unit.UnitType.Pixel);
                    break;

                default:
                    this.reportLayout.Document.Report.InteractiveHeight = new Unit(842.0f, Unit.UnitType.Pixel);
                    break;
            }


            ((this.reportLayout.Items[0] as ReportElement)).ResetRaportAfterHeaderFooterChange();

            // These steps run after every document field has been written. The first layout item
            // is reset for the header and footer changes, the surface grid takes the saved grid
            // settings, and the repaint shows the final state.
            this.reportLayout.UpdateSurfaceGridFromReport();

            this.reportLayout.Invalidate();
        }

        /// <summary>
        /// Tworzy header raportu
        /// </summary>
        private void CreateReportHeader()
        {
            // A new header starts 80 units high; a new footer, below, starts 40 units high.
            this.reportLayout.Document.Report.PageHeader = new CyraVex.Document.Template.RDLReport.PageHeader(new CyraVex.Designer.Controls.Unit.Unit(80));
        }

        /// <summary>
        /// Tworzy footer raportu
        /// </summary>
        private void CreateReportFooter()
        {
            this.reportLayout.Document.Report.PageFooter = new CyraVex.Document.Template.RDLReport.PageFooter(new CyraVex.Designer.Controls.Unit.Unit(40));
        }

        /// <summary>
        /// Returns the chosen item's value, or the typed integer when the text matches no list
        /// item. For example, typing "85" returns 85, and "abc" returns int.MinValue.
        /// </summary>
        private int GetExcelComboValue(ComboBox cb)
        {
            int excelValue = int.MinValue;
            // SelectedItem is null when the text was typed instead of picked, and only then is the
            // text parsed. A picked entry returns its stored Value even when its text, such as a
            // page-count name, is not a number.
            if (cb.SelectedItem == null)
            {
                int value;
                if (int.TryParse(cb.Text, out value))
                {
                    excelValue = value;
                }
            }
            else
            {
                // Every entry that LoadData adds to these lists is an ExcelScalingItem, so a
                // picked entry passes this cast.
                excelValue = ((ExcelScalingItem)cb.SelectedItem).Value;
            }
            return excelValue;
        }

        #endregion

        #region Form overrides

        protected override void OnClosing(CancelEventArgs e)
        {
            // Any result other than OK, including closing the window, restores the parameter
            // collection cloned in the constructor. This undoes hidden parameters added by
            // btnDataSpace_Click and edits made in the parameters dialog. Only OK writes the
            // controls back through SaveData.
            if (System.Windows.Forms.DialogResult.OK != this.DialogResult)
            {
                //przywraca stan sprzed wykonania prodedury
                this.reportLayout.Document.Report.ReportParameters = this.parameters;
            }
            else
            {
                // zapisuje dane do dokumentu
                this.SaveData();
            }
        }

        /// <summary>
        /// Releases components when disposing, then hands over to the base form, which disposes its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies FilterSets by writing them to XML in memory and reading them back, so the result
        /// shares no objects with the source. A null source yields an empty set instead of null.
        /// </summary>
        private FilterSets CloneFilterSets(FilterSets srcfilterSets)
        {
            if (srcfilterSets == null)
                return new FilterSets();

            // The wrapper element gives the written XML a single root. Rewinding the stream is
            // needed before the reader can parse what the writer produced.
            MemoryStream ms = new MemoryStream();
            XmlWriter w = XmlWriter.Create(ms);
            w.WriteStartElement("FilterSets");
            srcfilterSets.ToXml(w);
            w.WriteEndElement();
            w.Close();
            ms.Position = 0;
            XmlReader rd = XmlReader.Create(ms);
            FilterSets dst = new FilterSets(rd);
            rd.Close();
            return dst;
        }

        /// <summary>
        /// Copies the data space through an in-memory XML round trip, so edits in this dialog do
        /// not reach the document's instance. Null stays null.
        /// </summary>
        private CyraVex.Types.Objects.CyraVexDataSpace CloneDataSpace(CyraVex.Types.Objects.CyraVexDataSpace srcDataSpace)
        {
            if (srcDataSpace == null)
                return null;

            MemoryStream ms = new MemoryStream();
            XmlWriter w = XmlWriter.Create(ms);
            // Unlike CloneFilterSets, no wrapper element is written, so the data space's own XML
            // output serves as the document root.
            srcDataSpace.ToXml(w);
            // Closing the writer flushes the XML into the stream before it is rewound and read.
            w.Close();
            ms.Position = 0;
            XmlReader rd = XmlReader.Create(ms);
            // A new instance is built from the reader, so the returned copy and the source are
            // separate objects.
            CyraVex.Types.Objects.CyraVexDataSpace dst = new CyraVex.Types.Objects.CyraVexDataSpace(rd);
            rd.Close();
            return dst;
        }

        #endregion

        #region DataSpace

        /// <summary>
        /// Otwiera dialog otwierania pliku opisu kontenera danych
        /// </summary>
        private void btnDataSpace_Click(object sender, System.EventArgs e)
        {
            // The picker is disposed when this block ends, after the chosen document has been read
            // from it.
            using (OpenSaveDialog dialog = new OpenSaveDialog(CyraVex.Designer.PlugIn.Context.Client))
            {
                // tryb okna
                dialog.Mode = OpenSaveDialog.DialogMode.Open;
                // With single selection, SelectedItems[0] below is the one document chosen.
                dialog.MultiSelect = false;

                // filtr grup
                dialog.SetFileGroups(new CyraVex.Objects.CyraVexDocument.DocumentType[] { CyraVex.Objects.CyraVexDocument.DocumentType.RDLReportTemplate, CyraVex.Objects.CyraVexDocument.DocumentType.DataSpaceTemplate });

                // usawienie bieżącego dokumentu i katalogu
                if (this.dataSpace != null)
                {
                    // When a data space is already set, the picker opens in its parent folder with
                    // that data space preselected.
                    dialog.SetCurrentFolder(dataSpace.ParentId);
                    dialog.SelectFile(dataSpace.Id);
                }

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Content is loaded only while the selected document is fetched, so only the
                    // chosen file pays for loading its content.
                    dialog.LoadContent = true;
                    CyraVexDocument doc = dialog.SelectedItems[0];
                    dialog.LoadContent = false;

                    // jeśli wybrano ten sam ds, zachowuje bieżącą selekcję
                    if (dataSpace != null && dataSpace.IdStr == doc.IdStr)
                    {
                        var sel = dataSpace.Selection;
                        // Picking the same data space again rebuilds it from the freshly loaded
                        // content. Its selections are then replaced with a new collection that
                        // holds only the previously current selection, at default index 0, so the
                        // user's choice survives the reload. When there was no current selection,
                        // the collection is empty, yet DefaultIndex is still set to 0.
                        dataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(doc.Id, doc.ParentId, doc.IdStr, (int)doc.Type, doc.Name, doc.Content);
                        dataSpace.Selections = new CyraVex.Types.Data.DataSelections();
                        if (sel != null)
                            dataSpace.Selections.Add(sel);
                        dataSpace.Selections.DefaultIndex = 0;
                    }
                        // jeśli nie, to wyciągamy nowy ds z dokumentu
                    else
                    {
                        // A different data space keeps whatever selections its loaded content
                        // gives it.
                        dataSpace = new CyraVex.Types.Objects.CyraVexDataSpace(doc.Id, doc.ParentId, doc.IdStr, (int)doc.Type, doc.Name, doc.Content);

                        // gdy raport nie ma parametrów, dodaje ukryte parametry klienta i użytkownika
                        if ((this.reportLayout.Document.Report.ReportParameters == null)
                            || (this.reportLayout.Document.Report.ReportParameters.Count == 0))
                        {
                            this.reportLayout.Document.Report.ReportParameters = new CyraVex.Document.Template.RDLReport.ReportParameterCollection();

                            string[] hideIml = new string[] { ReportDocumentLayout.CyraVexClientParameterName, ReportDocumentLayout.CyraVexUserParameterName };
                            
                            foreach (var item in hideIml)
                            {
                                // Each of the two names becomes a hidden string parameter with a
                                // fixed prompt.
                                var para = new CyraVex.Document.Template.RDLReport.ReportParameter(item, CyraVex.Document.Template.RDLReport.DataTypeEnum.String);
                                para.Hidden = true;
                                para.Prompt = "Hidden";
                                this.reportLayout.Document.Report.ReportParameters.Add(para);
                            }
                        }
                    }

                    // Both branches above assign a data space, so the parameters button can be
                    // enabled here.
                    btnParameters.Enabled = true;

                    txtDataSpace.Text = dataSpace.Name;
                }
            }
        }

        /// <summary>
        /// Otwiera dialog parametrów raportu
        /// </summary>
        private void btnParameters_Click(object sender, System.EventArgs e)
        {
            // This snapshot is put back if the parameters dialog is cancelled, independently of
            // the snapshot that the whole dialog restores on cancel.
            CyraVex.Document.Template.RDLReport.ReportParameterCollection origParameters = ReportParameters.CloneReportParameters(this.reportLayout.Document.Report.ReportParameters);

            // rozpycha DS w domu tymczasowo na czas wybierania parametrów
            CyraVex.Types.Objects.CyraVexDataSpace origDataSpace = this.reportLayout.Document.DataSpace;
            // The document holds the working copy only while the parameters dialog is open, so
            // that dialog works against the data space chosen here rather than the saved one. The
            // original is put back below whatever the result.
            this.reportLayout.Document.DataSpace = this.dataSpace;

            using (ReportParameters dlg = new ReportParameters(this.reportLayout))
            {
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    // On OK the edits stay in the document, where OnClosing can still revert them
                    // if the whole dialog is not confirmed.
                    reportLayout.Document.Report.ReportParameters = origParameters;
                }

                chkParametersOnRight.Enabled = reportLayout.Document.Report.ReportParameters != null && reportLayout.Document.Report.ReportParameters.Count > 2;
            }

            // przywraca ds w domu
            if (origDataSpace != null)
                this.reportLayout.Document.DataSpace = origDataSpace;
            else
                this.reportLayout.Document.DataSpace = null;
        }

        #endregion

        #region Pages

        /// <summary>
        /// Picking A4 or A3 writes that preset's sizes in the current orientation. Picking the
        /// blank entry keeps the typed sizes and only sets the orientation from them: taller than
        /// wide is vertical, otherwise horizontal.
        /// </summary>
        private void cboPageSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Returns when the change came from LoadData or another page-size handler rather than
            // from the user.
            if (this.sizeChanging)
            {
                return;
            }

            // The guard stops the TextChanged and CheckedChanged handlers, which these assignments
            // raise, from re-selecting the combo box in the middle of this update.
            this.sizeChanging = true;

            switch (this.cboPageSize.SelectedIndex)
            {
                // For A4, the horizontal choice puts u297 in the width box and u21 in the height
                // box, and vertical does the reverse. The text comes from Unit.ToString.
                case 1:
                    if (this.rbtnHorizontal.Checked)
                    {
                        this.txtPageWidth.Text = this.u297.ToString();
                        this.txtPageHeight.Text = this.u21.ToString();
                    }
                    else
                    {
                        this.txtPageWidth.Text = this.u21.ToString();
                        this.txtPageHeight.Text = this.u297.ToString();
                    }
                    break;

                // For A3, horizontal gives width u42 and height u297, and vertical the reverse.
                case 2:
                    if (this.rbtnHorizontal.Checked)
                    {
                        this.txtPageWidth.Text = this.u42.ToString();
                        this.txtPageHeight.Text = this.u297.ToString();
                    }
                    else
                    {
                        this.txtPageWidth.Text = this.u297.ToString();
                        this.txtPageHeight.Text = this.u42.ToString();
                    }
                    break;

                default:
                    {
                        // The custom entry keeps the typed sizes. For example, a width of 20 cm
                        // and a height of 30 cm has the height larger and selects vertical, while
                        // a square page selects horizontal.
                        CyraVex.Designer.Controls.Unit.Unit h = CyraVex.Designer.Controls.Unit.Unit.Parse(this.txtPageHeight.Text);
                        CyraVex.Designer.Controls.Unit.Unit w = CyraVex.Designer.Controls.Unit.Unit.Parse(this.txtPageWidth.Text);

                        if (h > w)
                        {
                            // Checking a radio button raises OrientationChanged, which returns
                            // because the guard is still set.
                            this.rbtnVertical.Checked = true;
                        }
                        else
                        {
                            this.rbtnHorizontal.Checked = true;
                        }
                        break;
                    }
            }

            this.sizeChanging = false;
        }

        /// <summary>
        /// Raised by both radio buttons, so it runs twice per switch: once for the button being
        /// unchecked and once for the one being checked. The second run finds the sides already
        /// match and does nothing.
        /// </summary>
        private void OrientationChanged(object sender, System.EventArgs e)
        {
            // LoadData, a preset choice and a typed size all change the radio buttons under the
            // guard, so only a change made by the user reaches the swap below.
            if (this.sizeChanging)
            {
                return;
            }

            this.sizeChanging = true;

            // Both sizes are parsed before any swap, and the preset check below uses these values.
            CyraVex.Designer.Controls.Unit.Unit h = CyraVex.Designer.Controls.Unit.Unit.Parse(this.txtPageHeight.Text);
            CyraVex.Designer.Controls.Unit.Unit w = CyraVex.Designer.Controls.Unit.Unit.Parse(this.txtPageWidth.Text);

            // Width and height are swapped only when they contradict the chosen orientation. For
            // example, horizontal with 21 x 29.7 cm becomes 29.7 x 21 cm, and a square page is
            // never swapped.
            bool swapSides = false;

            if (this.rbtnHorizontal.Checked)
            {
                if (h > w)
                {
                    swapSides = true;
                }
            }
            else if (h < w)
            {
                swapSides = true;
            }
            if (swapSides)
            {
                // The texts are swapped as strings rather than re-formatted from the parsed Units,
                // so each box keeps exactly what was typed. The TextChanged events this raises
                // stop at the guard.
                string tmp = this.txtPageWidth.Text;
                this.txtPageWidth.Text = this.txtPageHeight.Text;
                this.txtPageHeight.Text = tmp;
            }

            // A custom size that now equals a preset in either orientation selects that preset. w
            // and h hold the values from before the swap, but both orientations of a preset map to
            // the same index.
            if (this.cboPageSize.SelectedIndex == 0)
            {
                // Example: vertical chosen with a width of 29.7 cm and a height of 21 cm swaps the
                // boxes. Since w is u297 and h is u21, index 1 is selected. The
                // SelectedIndexChanged this raises stops at the guard, so the swapped sizes are
                // not overwritten.
                if (w == this.u21 && h == this.u297)
                {
                    this.cboPageSize.SelectedIndex = 1;
                }
                else if (w == this.u297 && h == this.u21)
                {
                    this.cboPageSize.SelectedIndex = 1;
                }
                else if (w == this.u297 && h == this.u42)
                {
                    this.cboPageSize.SelectedIndex = 2;
                }
                else if (w == this.u42 && h == this.u297)
                {
                    this.cboPageSize.SelectedIndex = 2;
                }
            }

            this.sizeChanging = false;
        }

        /// <summary>
        /// Any typed size that matches A4 or A3 selects the preset and sets the orientation to
        /// match. Other sizes select the blank entry.
        /// </summary>
        private void TextSizeChanged(object sender, System.EventArgs e)
        {
            // Runs on each change of either size box, including every keystroke. It returns when
            // the change was made by this dialog's own code under the guard.
            if (this.sizeChanging)
            {
                return;
            }

            this.sizeChanging = true;

            // Both boxes are parsed on every change, so a partly typed value is matched too. A
            // preset is selected as soon as both boxes equal its sides.
            CyraVex.Designer.Controls.Unit.Unit h = CyraVex.Designer.Controls.Unit.Unit.Parse(this.txtPageHeight.Text);
            CyraVex.Designer.Controls.Unit.Unit w = CyraVex.Designer.Controls.Unit.Unit.Parse(this.txtPageWidth.Text);

            if (w == this.u21 && h == this.u297)
            {
                // Example: typing so that width is u21 and height is u297 selects A4 and vertical.
                // The events raised by both assignments stop at the guard, so the typed text is
                // not rewritten.
                this.cboPageSize.SelectedIndex = 1;
                this.rbtnVertical.Checked = true;
            }
            else if (w == this.u297 && h == this.u21)
            {
                this.cboPageSize.SelectedIndex = 1;
                this.rbtnHorizontal.Checked = true;
            }
            else if (w == this.u297 && h == this.u42)
            {
                this.cboPageSize.SelectedIndex = 2;
                this.rbtnVertical.Checked = true;
            }
            else if (w == this.u42 && h == this.u297)
            {
                this.cboPageSize.SelectedIndex = 2;
                this.rbtnHorizontal.Checked = true;
            }
            else
            {
                // Any size that matches no preset falls back to the custom entry, and the typed
                // values are kept.
                this.cboPageSize.SelectedIndex = 0;

                // For a custom size the radio buttons already agree in the branch that re-checks
                // the same button. A vertical choice with a wider page switches to horizontal only
                // when h is less than w.
                if (this.rbtnHorizontal.Checked)
                {
                    if (h > w)
                    {
                        this.rbtnHorizontal.Checked = true;
                    }
                }
                else
                {
                    if (h < w)
                    {
                        this.rbtnVertical.Checked = true;
                    }
                }
            }

            this.sizeChanging = false;
        }

        /// <summary>
        /// The first- and last-page boxes can be changed only while the header is on. When it is
        /// off, SaveData removes the header, so their values are not used.
        /// </summary>
        private void chkReportHeader_CheckedChanged(object sender, System.EventArgs e)
        {
            this.chkHeaderOnFirstPage.Enabled = this.chkHeaderOnLastPage.Enabled = this.chkReportHeader.Checked;
        }

        /// <summary>
        /// The footer's two boxes follow the same rule through SaveData's footer steps.
        /// </summary>
        private void chkReportFooter_CheckedChanged(object sender, System.EventArgs e)
        {
            this.chkFooterOnFirstPage.Enabled = this.chkFooterOnLastPage.Enabled = this.chkReportFooter.Checked;
        }

        /// <summary>
        /// Spacing and snapping are editable only while the grid is drawn; their values are still
        /// saved when disabled.
        /// </summary>
        private void chkDrawGrid_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.chkSnapToGrid.Enabled = this.txtGridSpacing.Enabled = this.chkDrawGrid.Checked;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the controls in their design-time layout and wires the handlers: TextSizeChanged
        /// on both size boxes, OrientationChanged on both orientation buttons, and the page-size,
        /// header, footer, grid and two button handlers. Its defaults matter at run time:
        /// horizontal orientation, and the header, footer and their first- and last-page boxes all
        /// checked, are what LoadData starts from. pnlDown, pnlButtons, btnCancel and lblSeparator
        /// are not declared in this class and are only adjusted here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabBar = new DalnoVo.Controls.TabBarControl();
            this.pnlData = new System.Windows.Forms.Panel();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.chkParametersOnRight = new System.Windows.Forms.CheckBox();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.btnParameters = new System.Windows.Forms.Button();
            this.lblParameters = new System.Windows.Forms.Label();
            this.txtDataSpace = new System.Windows.Forms.TextBox();
            this.lblDataSpace = new System.Windows.Forms.Label();
            this.btnDataSpace = new System.Windows.Forms.Button();
            this.pnlDesign = new System.Windows.Forms.Panel();
            this.lblDefaultView = new System.Windows.Forms.Label();
            this.cboDefaultView = new System.Windows.Forms.ComboBox();
            this.gbxExcelScaling = new System.Windows.Forms.GroupBox();
            this.cboExcelScalingHeight = new System.Windows.Forms.ComboBox();
            this.cboExcelScalingWidth = new System.Windows.Forms.ComboBox();
            this.lblExcelScalingHeight = new System.Windows.Forms.Label();
            this.lblExcelScalingWidth = new System.Windows.Forms.Label();
            this.lblStyles = new System.Windows.Forms.Label();
            this.cboStyles = new System.Windows.Forms.ComboBox();
            this.gbxGrid = new System.Windows.Forms.GroupBox();
            this.txtGridSpacing = new System.Windows.Forms.TextBox();
            this.chkDrawGrid = new System.Windows.Forms.CheckBox();
            this.chkSnapToGrid = new System.Windows.Forms.CheckBox();
            this.lblGridSpacing = new System.Windows.Forms.Label();
            this.pnlPageSettings = new System.Windows.Forms.Panel();
            this.gbxMargins = new System.Windows.Forms.GroupBox();
            this.txtMarginBottom = new System.Windows.Forms.TextBox();
            this.txtMarginTop = new System.Windows.Forms.TextBox();
            this.txtMarginRight = new System.Windows.Forms.TextBox();
            this.txtMarginLeft = new System.Windows.Forms.TextBox();
            this.lblLeftMargin = new System.Windows.Forms.Label();
            this.lblBottomMargin = new System.Windows.Forms.Label();
            this.lblTopMargin = new System.Windows.Forms.Label();
            this.lblRightMargin = new System.Windows.Forms.Label();
            this.gbxOrientation = new System.Windows.Forms.GroupBox();
            this.lblVertical = new System.Windows.Forms.Label();
            this.lblHorizontal = new System.Windows.Forms.Label();
            this.rbtnHorizontal = new GraphicRadioButton();
            this.rbtnVertical = new GraphicRadioButton();
            this.gbxPaperSize = new System.Windows.Forms.GroupBox();
            this.txtPageHeight = new System.Windows.Forms.TextBox();
            this.txtPageWidth = new System.Windows.Forms.TextBox();
            this.lblPageSize = new System.Windows.Forms.Label();
            this.lblPageWidth = new System.Windows.Forms.Label();
            this.lblPageHeight = new System.Windows.Forms.Label();
            this.cboPageSize = new System.Windows.Forms.ComboBox();
            this.gbxReportFooter = new System.Windows.Forms.GroupBox();
            this.chkReportFooter = new System.Windows.Forms.CheckBox();
            this.chkFooterOnFirstPage = new System.Windows.Forms.CheckBox();
            this.chkFooterOnLastPage = new System.Windows.Forms.CheckBox();
            this.gbxReportHeader = new System.Windows.Forms.GroupBox();
            this.chkReportHeader = new System.Windows.Forms.CheckBox();
            this.chkHeaderOnFirstPage = new System.Windows.Forms.CheckBox();
            this.chkHeaderOnLastPage = new System.Windows.Forms.CheckBox();
            this.pnlDown.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlData.SuspendLayout();
            this.pnlDesign.SuspendLayout();
            this.gbxExcelScaling.SuspendLayout();
            this.gbxGrid.SuspendLayout();
            this.pnlPageSettings.SuspendLayout();
            this.gbxMargins.SuspendLayout();
            this.gbxOrientation.SuspendLayout();
            this.gbxPaperSize.SuspendLayout();
            this.gbxReportFooter.SuspendLayout();
            this.gbxReportHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Text = "Anuluj";
            // 
            // lblSeparator
            // 
            this.lblSeparator.Size = new System.Drawing.Size(924, 2);
            // 
            // pnlDown
            // 
            this.pnlDown.BackColor = System.Drawing.SystemColors.Control;
            this.pnlDown.Location = new System.Drawing.Point(0, 569);
            this.pnlDown.Size = new System.Drawing.Size(924, 39);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Location = new System.Drawing.Point(761, 2);
            // 
            // tabBar
            // 
            this.tabBar.AllowClose = false;
            this.tabBar.AllowDrag = false;
            this.tabBar.AutoHeight = true;
            this.tabBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabBar.Font = new System.Drawing.Font("Tahoma", 8F);
            this.tabBar.Location = new System.Drawing.Point(0, 0);
            this.tabBar.ManageEnabled = true;
            this.tabBar.MultiSelect = false;
            this.tabBar.Name = "tabBar";
            this.tabBar.Position = DalnoVo.Controls.TabBarControl.TabBarPosition.Top;
            this.tabBar.Size = new System.Drawing.Size(924, 24);
            this.tabBar.Style = DalnoVo.Controls.TabBarControl.TabBarStyle.Default;
            this.tabBar.TabHeight = 24;
            this.tabBar.TabIndex = 0;
            // 
            // pnlData
            // 
            this.pnlData.Controls.Add(this.txtDescription);
            this.pnlData.Controls.Add(this.lblDescription);
            this.pnlData.Controls.Add(this.chkParametersOnRight);
            this.pnlData.Controls.Add(this.txtAuthor);
            this.pnlData.Controls.Add(this.lblAuthor);
            this.pnlData.Controls.Add(this.btnParameters);
            this.pnlData.Controls.Add(this.lblParameters);
            this.pnlData.Controls.Add(this.txtDataSpace);
            this.pnlData.Controls.Add(this.lblDataSpace);
            this.pnlData.Controls.Add(this.btnDataSpace);
            this.pnlData.Location = new System.Drawing.Point(12, 361);
            this.pnlData.Name = "pnlData";
            this.pnlData.Size = new System.Drawing.Size(440, 202);
            this.pnlData.TabIndex = 1;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(154, 40);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(267, 46);
            this.txtDescription.TabIndex = 3;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(13, 56);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(69, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "$Description:";
            // 
            // chkParametersOnRight
            // 
            this.chkParametersOnRight.AutoSize = true;
            this.chkParametersOnRight.Location = new System.Drawing.Point(230, 139);
            this.chkParametersOnRight.Name = "chkParametersOnRight";
            this.chkParametersOnRight.Size = new System.Drawing.Size(160, 17);
            this.chkParametersOnRight.TabIndex = 12;
            this.chkParametersOnRight.Text = "$Pokaż parametry po prawej";
            this.chkParametersOnRight.UseVisualStyleBackColor = true;
            this.chkParametersOnRight.Visible = false;
            // 
            // txtAuthor
            // 
            this.txtAuthor.Location = new System.Drawing.Point(154, 14);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(267, 20);
            this.txtAuthor.TabIndex = 1;
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new System.Drawing.Point(15, 17);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(47, 13);
            this.lblAuthor.TabIndex = 0;
            this.lblAuthor.Text = "$Author:";
            // 
            // btnParameters
            // 
            this.btnParameters.Location = new System.Drawing.Point(154, 134);
            this.btnParameters.Name = "btnParameters";
            this.btnParameters.Size = new System.Drawing.Size(25, 23);
            this.btnParameters.TabIndex = 11;
            this.btnParameters.Text = "...";
            this.btnParameters.UseVisualStyleBackColor = true;
            this.btnParameters.Click += new System.EventHandler(this.btnParameters_Click);
            // 
            // lblParameters
            // 
            this.lblParameters.AutoSize = true;
            this.lblParameters.Location = new System.Drawing.Point(15, 139);
            this.lblParameters.Name = "lblParameters";
            this.lblParameters.Size = new System.Drawing.Size(99, 13);
            this.lblParameters.TabIndex = 10;
            this.lblParameters.Text = "$Parametry raportu:";
            // 
            // txtDataSpace
            // 
            this.txtDataSpace.Location = new System.Drawing.Point(154, 92);
            this.txtDataSpace.Name = "txtDataSpace";
            this.txtDataSpace.ReadOnly = true;
            this.txtDataSpace.Size = new System.Drawing.Size(236, 20);
            this.txtDataSpace.TabIndex = 5;
            // 
            // lblDataSpace
            // 
            this.lblDataSpace.AutoSize = true;
            this.lblDataSpace.Location = new System.Drawing.Point(15, 95);
            this.lblDataSpace.Name = "lblDataSpace";
            this.lblDataSpace.Size = new System.Drawing.Size(97, 13);
            this.lblDataSpace.TabIndex = 4;
            this.lblDataSpace.Text = "$Kontener danych:";
            // 
            // btnDataSpace
            // 
            this.btnDataSpace.Location = new System.Drawing.Point(396, 90);
            this.btnDataSpace.Name = "btnDataSpace";
            this.btnDataSpace.Size = new System.Drawing.Size(25, 23);
            this.btnDataSpace.TabIndex = 6;
            this.btnDataSpace.Text = "...";
            this.btnDataSpace.UseVisualStyleBackColor = true;
            this.btnDataSpace.Click += new System.EventHandler(this.btnDataSpace_Click);
            // 
            // pnlDesign
            // 
            this.pnlDesign.Controls.Add(this.lblDefaultView);
            this.pnlDesign.Controls.Add(this.cboDefaultView);
            this.pnlDesign.Controls.Add(this.gbxExcelScaling);
            this.pnlDesign.Controls.Add(this.lblStyles);
            this.pnlDesign.Controls.Add(this.cboStyles);
            this.pnlDesign.Controls.Add(this.gbxGrid);
            this.pnlDesign.Location = new System.Drawing.Point(472, 42);
            this.pnlDesign.Name = "pnlDesign";
            this.pnlDesign.Size = new System.Drawing.Size(440, 313);
            this.pnlDesign.TabIndex = 3;
            // 
            // lblDefaultView
            // 
            this.lblDefaultView.AutoSize = true;
            this.lblDefaultView.Location = new System.Drawing.Point(24, 219);
            this.lblDefaultView.Name = "lblDefaultView";
            this.lblDefaultView.Size = new System.Drawing.Size(75, 13);
            this.lblDefaultView.TabIndex = 4;
            this.lblDefaultView.Text = "$Default view:";
            // 
            // cboDefaultView
            // 
            this.cboDefaultView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultView.Location = new System.Drawing.Point(128, 216);
            this.cboDefaultView.Name = "cboDefaultView";
            this.cboDefaultView.Size = new System.Drawing.Size(224, 21);
            this.cboDefaultView.TabIndex = 5;
            // 
            // gbxExcelScaling
            // 
            this.gbxExcelScaling.Controls.Add(this.cboExcelScalingHeight);
            this.gbxExcelScaling.Controls.Add(this.cboExcelScalingWidth);
            this.gbxExcelScaling.Controls.Add(this.lblExcelScalingHeight);
            this.gbxExcelScaling.Controls.Add(this.lblExcelScalingWidth);
            this.gbxExcelScaling.Location = new System.Drawing.Point(16, 92);
            this.gbxExcelScaling.Name = "gbxExcelScaling";
            this.gbxExcelScaling.Size = new System.Drawing.Size(412, 100);
            this.gbxExcelScaling.TabIndex = 3;
            this.gbxExcelScaling.TabStop = false;
            this.gbxExcelScaling.Text = "$Excel scaling";
            // 
            // cboExcelScalingHeight
            // 
            this.cboExcelScalingHeight.Location = new System.Drawing.Point(111, 61);
            this.cboExcelScalingHeight.Name = "cboExcelScalingHeight";
            this.cboExcelScalingHeight.Size = new System.Drawing.Size(225, 21);
            this.cboExcelScalingHeight.TabIndex = 3;
            // 
            // cboExcelScalingWidth
            // 
            this.cboExcelScalingWidth.Location = new System.Drawing.Point(111, 32);
            this.cboExcelScalingWidth.Name = "cboExcelScalingWidth";
            this.cboExcelScalingWidth.Size = new System.Drawing.Size(225, 21);
            this.cboExcelScalingWidth.TabIndex = 1;
            // 
            // lblExcelScalingHeight
            // 
            this.lblExcelScalingHeight.AutoSize = true;
            this.lblExcelScalingHeight.Location = new System.Drawing.Point(8, 64);
            this.lblExcelScalingHeight.Name = "lblExcelScalingHeight";
            this.lblExcelScalingHeight.Size = new System.Drawing.Size(44, 13);
            this.lblExcelScalingHeight.TabIndex = 2;
            this.lblExcelScalingHeight.Text = "$Height";
            // 
            // lblExcelScalingWidth
            // 
            this.lblExcelScalingWidth.AutoSize = true;
            this.lblExcelScalingWidth.Location = new System.Drawing.Point(8, 35);
            this.lblExcelScalingWidth.Name = "lblExcelScalingWidth";
            this.lblExcelScalingWidth.Size = new System.Drawing.Size(41, 13);
            this.lblExcelScalingWidth.TabIndex = 0;
            this.lblExcelScalingWidth.Text = "$Width";
            // 
            // lblStyles
            // 
            this.lblStyles.AutoSize = true;
            this.lblStyles.Location = new System.Drawing.Point(24, 257);
            this.lblStyles.Name = "lblStyles";
            this.lblStyles.Size = new System.Drawing.Size(38, 13);
            this.lblStyles.TabIndex = 1;
            this.lblStyles.Text = "Styles:";
            this.lblStyles.Visible = false;
            // 
            // cboStyles
            // 
            this.cboStyles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStyles.Location = new System.Drawing.Point(128, 254);
            this.cboStyles.Name = "cboStyles";
            this.cboStyles.Size = new System.Drawing.Size(224, 21);
            this.cboStyles.TabIndex = 2;
            this.cboStyles.Visible = false;
            // 
            // gbxGrid
            // 
            this.gbxGrid.Controls.Add(this.txtGridSpacing);
            this.gbxGrid.Controls.Add(this.chkDrawGrid);
            this.gbxGrid.Controls.Add(this.chkSnapToGrid);
            this.gbxGrid.Controls.Add(this.lblGridSpacing);
            this.gbxGrid.Location = new System.Drawing.Point(16, 14);
            this.gbxGrid.Name = "gbxGrid";
            this.gbxGrid.Size = new System.Drawing.Size(412, 67);
            this.gbxGrid.TabIndex = 0;
            this.gbxGrid.TabStop = false;
            // 
            // txtGridSpacing
            // 
            this.txtGridSpacing.Location = new System.Drawing.Point(112, 27);
            this.txtGridSpacing.Name = "txtGridSpacing";
            this.txtGridSpacing.Size = new System.Drawing.Size(82, 20);
            this.txtGridSpacing.TabIndex = 2;
            // 
            // chkDrawGrid
            // 
            this.chkDrawGrid.AutoSize = true;
            this.chkDrawGrid.Location = new System.Drawing.Point(6, -1);
            this.chkDrawGrid.Name = "chkDrawGrid";
            this.chkDrawGrid.Size = new System.Drawing.Size(76, 17);
            this.chkDrawGrid.TabIndex = 0;
            this.chkDrawGrid.Text = "$DrawGrid";
            this.chkDrawGrid.UseVisualStyleBackColor = true;
            this.chkDrawGrid.CheckStateChanged += new System.EventHandler(this.chkDrawGrid_CheckStateChanged);
            // 
            // chkSnapToGrid
            // 
            this.chkSnapToGrid.AutoSize = true;
            this.chkSnapToGrid.Location = new System.Drawing.Point(247, 29);
            this.chkSnapToGrid.Name = "chkSnapToGrid";
            this.chkSnapToGrid.Size = new System.Drawing.Size(89, 17);
            this.chkSnapToGrid.TabIndex = 3;
            this.chkSnapToGrid.Text = "$SnapToGrid";
            this.chkSnapToGrid.UseVisualStyleBackColor = true;
            // 
            // lblGridSpacing
            // 
            this.lblGridSpacing.AutoSize = true;
            this.lblGridSpacing.Location = new System.Drawing.Point(8, 30);
            this.lblGridSpacing.Name = "lblGridSpacing";
            this.lblGridSpacing.Size = new System.Drawing.Size(75, 13);
            this.lblGridSpacing.TabIndex = 1;
            this.lblGridSpacing.Text = "$Grid spacing:";
            // 
            // pnlPageSettings
            // 
            this.pnlPageSettings.Controls.Add(this.gbxMargins);
            this.pnlPageSettings.Controls.Add(this.gbxOrientation);
            this.pnlPageSettings.Controls.Add(this.gbxPaperSize);
            this.pnlPageSettings.Controls.Add(this.gbxReportFooter);
            this.pnlPageSettings.Controls.Add(this.gbxReportHeader);
            this.pnlPageSettings.Location = new System.Drawing.Point(12, 42);
            this.pnlPageSettings.Name = "pnlPageSettings";
            this.pnlPageSettings.Size = new System.Drawing.Size(440, 313);
            this.pnlPageSettings.TabIndex = 2;
            // 
            // gbxMargins
            // 
            this.gbxMargins.Controls.Add(this.txtMarginBottom);
            this.gbxMargins.Controls.Add(this.txtMarginTop);
            this.gbxMargins.Controls.Add(this.txtMarginRight);
            this.gbxMargins.Controls.Add(this.txtMarginLeft);
            this.gbxMargins.Controls.Add(this.lblLeftMargin);
            this.gbxMargins.Controls.Add(this.lblBottomMargin);
            this.gbxMargins.Controls.Add(this.lblTopMargin);
            this.gbxMargins.Controls.Add(this.lblRightMargin);
            this.gbxMargins.Location = new System.Drawing.Point(16, 126);
            this.gbxMargins.Name = "gbxMargins";
            this.gbxMargins.Size = new System.Drawing.Size(412, 85);
            this.gbxMargins.TabIndex = 2;
            this.gbxMargins.TabStop = false;
            this.gbxMargins.Text = "$Margins";
            // 
            // txtMarginBottom
            // 
            this.txtMarginBottom.Location = new System.Drawing.Point(310, 53);
            this.txtMarginBottom.Name = "txtMarginBottom";
            this.txtMarginBottom.Size = new System.Drawing.Size(90, 20);
            this.txtMarginBottom.TabIndex = 7;
            // 
            // txtMarginTop
            // 
            this.txtMarginTop.Location = new System.Drawing.Point(101, 53);
            this.txtMarginTop.Name = "txtMarginTop";
            this.txtMarginTop.Size = new System.Drawing.Size(90, 20);
            this.txtMarginTop.TabIndex = 3;
            // 
            // txtMarginRight
            // 
            this.txtMarginRight.Location = new System.Drawing.Point(310, 27);
            this.txtMarginRight.Name = "txtMarginRight";
            this.txtMarginRight.Size = new System.Drawing.Size(90, 20);
            this.txtMarginRight.TabIndex = 5;
            // 
            // txtMarginLeft
            // 
            this.txtMarginLeft.Location = new System.Drawing.Point(101, 27);
            this.txtMarginLeft.Name = "txtMarginLeft";
            this.txtMarginLeft.Size = new System.Drawing.Size(90, 20);
            this.txtMarginLeft.TabIndex = 1;
            // 
            // lblLeftMargin
            // 
            this.lblLeftMargin.AutoSize = true;
            this.lblLeftMargin.Location = new System.Drawing.Point(15, 29);
            this.lblLeftMargin.Name = "lblLeftMargin";
            this.lblLeftMargin.Size = new System.Drawing.Size(34, 13);
            this.lblLeftMargin.TabIndex = 0;
            this.lblLeftMargin.Text = "$Left:";
            // 
            // lblBottomMargin
            // 
            this.lblBottomMargin.AutoSize = true;
            this.lblBottomMargin.Location = new System.Drawing.Point(220, 55);
            this.lblBottomMargin.Name = "lblBottomMargin";
            this.lblBottomMargin.Size = new System.Drawing.Size(49, 13);
            this.lblBottomMargin.TabIndex = 6;
            this.lblBottomMargin.Text = "$Bottom:";
            // 
            // lblTopMargin
            // 
            this.lblTopMargin.AutoSize = true;
            this.lblTopMargin.Location = new System.Drawing.Point(15, 55);
            this.lblTopMargin.Name = "lblTopMargin";
            this.lblTopMargin.Size = new System.Drawing.Size(35, 13);
            this.lblTopMargin.TabIndex = 2;
            this.lblTopMargin.Text = "$Top:";
            // 
            // lblRightMargin
            // 
            this.lblRightMargin.AutoSize = true;
            this.lblRightMargin.Location = new System.Drawing.Point(220, 29);
            this.lblRightMargin.Name = "lblRightMargin";
            this.lblRightMargin.Size = new System.Drawing.Size(41, 13);
            this.lblRightMargin.TabIndex = 4;
            this.lblRightMargin.Text = "$Right:";
            // 
            // gbxOrientation
            // 
            this.gbxOrientation.Controls.Add(this.lblVertical);
            this.gbxOrientation.Controls.Add(this.lblHorizontal);
            this.gbxOrientation.Controls.Add(this.rbtnHorizontal);
            this.gbxOrientation.Controls.Add(this.rbtnVertical);
            this.gbxOrientation.Location = new System.Drawing.Point(266, 14);
            this.gbxOrientation.Name = "gbxOrientation";
            this.gbxOrientation.Size = new System.Drawing.Size(162, 106);
            this.gbxOrientation.TabIndex = 1;
            this.gbxOrientation.TabStop = false;
            this.gbxOrientation.Text = "$Orientation";
            // 
            // lblVertical
            // 
            this.lblVertical.AutoSize = true;
            this.lblVertical.Location = new System.Drawing.Point(95, 81);
            this.lblVertical.Name = "lblVertical";
            this.lblVertical.Size = new System.Drawing.Size(48, 13);
            this.lblVertical.TabIndex = 3;
            this.lblVertical.Text = "$Vertical";
            // 
            // lblHorizontal
            // 
            this.lblHorizontal.AutoSize = true;
            this.lblHorizontal.Location = new System.Drawing.Point(18, 81);
            this.lblHorizontal.Name = "lblHorizontal";
            this.lblHorizontal.Size = new System.Drawing.Size(60, 13);
            this.lblHorizontal.TabIndex = 2;
            this.lblHorizontal.Text = "$Horizontal";
            // 
            // rbtnHorizontal
            // 
            this.rbtnHorizontal.BackColor = System.Drawing.SystemColors.Window;
            this.rbtnHorizontal.Checked = true;
            this.rbtnHorizontal.Location = new System.Drawing.Point(21, 24);
            this.rbtnHorizontal.Name = "rbtnHorizontal";
            this.rbtnHorizontal.Size = new System.Drawing.Size(48, 48);
            this.rbtnHorizontal.TabIndex = 0;
            this.rbtnHorizontal.TabStop = true;
            this.rbtnHorizontal.UseVisualStyleBackColor = false;
            this.rbtnHorizontal.CheckedChanged += new System.EventHandler(this.OrientationChanged);
            // 
            // rbtnVertical
            // 
            this.rbtnVertical.BackColor = System.Drawing.SystemColors.Window;
            this.rbtnVertical.Location = new System.Drawing.Point(98, 24);
            this.rbtnVertical.Name = "rbtnVertical";
            this.rbtnVertical.Size = new System.Drawing.Size(48, 48);
            this.rbtnVertical.TabIndex = 1;
            this.rbtnVertical.UseVisualStyleBackColor = false;
            this.rbtnVertical.CheckedChanged += new System.EventHandler(this.OrientationChanged);
            // 
            // gbxPaperSize
            // 
            this.gbxPaperSize.Controls.Add(this.txtPageHeight);
            this.gbxPaperSize.Controls.Add(this.txtPageWidth);
            this.gbxPaperSize.Controls.Add(this.lblPageSize);
            this.gbxPaperSize.Controls.Add(this.lblPageWidth);
            this.gbxPaperSize.Controls.Add(this.lblPageHeight);
            this.gbxPaperSize.Controls.Add(this.cboPageSize);
            this.gbxPaperSize.Location = new System.Drawing.Point(16, 14);
            this.gbxPaperSize.Name = "gbxPaperSize";
            this.gbxPaperSize.Size = new System.Drawing.Size(244, 106);
            this.gbxPaperSize.TabIndex = 0;
            this.gbxPaperSize.TabStop = false;
            this.gbxPaperSize.Text = "$Page size";
            // 
            // txtPageHeight
            // 
            this.txtPageHeight.Location = new System.Drawing.Point(103, 78);
            this.txtPageHeight.Name = "txtPageHeight";
            this.txtPageHeight.Size = new System.Drawing.Size(135, 20);
            this.txtPageHeight.TabIndex = 5;
            this.txtPageHeight.TextChanged += new System.EventHandler(this.TextSizeChanged);
            // 
            // txtPageWidth
            // 
            this.txtPageWidth.Location = new System.Drawing.Point(103, 52);
            this.txtPageWidth.Name = "txtPageWidth";
            this.txtPageWidth.Size = new System.Drawing.Size(135, 20);
            this.txtPageWidth.TabIndex = 3;
            this.txtPageWidth.TextChanged += new System.EventHandler(this.TextSizeChanged);
            // 
            // lblPageSize
            // 
            this.lblPageSize.AutoSize = true;
            this.lblPageSize.Location = new System.Drawing.Point(8, 27);
            this.lblPageSize.Name = "lblPageSize";
            this.lblPageSize.Size = new System.Drawing.Size(62, 13);
            this.lblPageSize.TabIndex = 0;
            this.lblPageSize.Text = "$Page size:";
            // 
            // lblPageWidth
            // 
            this.lblPageWidth.AutoSize = true;
            this.lblPageWidth.Location = new System.Drawing.Point(8, 54);
            this.lblPageWidth.Name = "lblPageWidth";
            this.lblPageWidth.Size = new System.Drawing.Size(69, 13);
            this.lblPageWidth.TabIndex = 2;
            this.lblPageWidth.Text = "$Page width:";
            // 
            // lblPageHeight
            // 
            this.lblPageHeight.AutoSize = true;
            this.lblPageHeight.Location = new System.Drawing.Point(8, 80);
            this.lblPageHeight.Name = "lblPageHeight";
            this.lblPageHeight.Size = new System.Drawing.Size(73, 13);
            this.lblPageHeight.TabIndex = 4;
            this.lblPageHeight.Text = "$Page height:";
            // 
            // cboPageSize
            // 
            this.cboPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPageSize.FormattingEnabled = true;
            this.cboPageSize.Location = new System.Drawing.Point(103, 24);
            this.cboPageSize.Name = "cboPageSize";
            this.cboPageSize.Size = new System.Drawing.Size(135, 21);
            this.cboPageSize.TabIndex = 1;
            this.cboPageSize.SelectedIndexChanged += new System.EventHandler(this.cboPageSize_SelectedIndexChanged);
            // 
            // gbxReportFooter
            // 
            this.gbxReportFooter.Controls.Add(this.chkReportFooter);
            this.gbxReportFooter.Controls.Add(this.chkFooterOnFirstPage);
            this.gbxReportFooter.Controls.Add(this.chkFooterOnLastPage);
            this.gbxReportFooter.Location = new System.Drawing.Point(228, 219);
            this.gbxReportFooter.Name = "gbxReportFooter";
            this.gbxReportFooter.Size = new System.Drawing.Size(200, 80);
            this.gbxReportFooter.TabIndex = 4;
            this.gbxReportFooter.TabStop = false;
            // 
            // chkReportFooter
            // 
            this.chkReportFooter.AutoSize = true;
            this.chkReportFooter.Checked = true;
            this.chkReportFooter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReportFooter.Location = new System.Drawing.Point(6, 0);
            this.chkReportFooter.Name = "chkReportFooter";
            this.chkReportFooter.Size = new System.Drawing.Size(94, 17);
            this.chkReportFooter.TabIndex = 0;
            this.chkReportFooter.Text = "$Report footer";
            this.chkReportFooter.UseVisualStyleBackColor = true;
            this.chkReportFooter.CheckedChanged += new System.EventHandler(this.chkReportFooter_CheckedChanged);
            // 
            // chkFooterOnFirstPage
            // 
            this.chkFooterOnFirstPage.AutoSize = true;
            this.chkFooterOnFirstPage.Checked = true;
            this.chkFooterOnFirstPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFooterOnFirstPage.Location = new System.Drawing.Point(17, 29);
            this.chkFooterOnFirstPage.Name = "chkFooterOnFirstPage";
            this.chkFooterOnFirstPage.Size = new System.Drawing.Size(114, 17);
            this.chkFooterOnFirstPage.TabIndex = 1;
            this.chkFooterOnFirstPage.Text = "Show on first page";
            this.chkFooterOnFirstPage.UseVisualStyleBackColor = true;
            // 
            // chkFooterOnLastPage
            // 
            this.chkFooterOnLastPage.AutoSize = true;
            this.chkFooterOnLastPage.Checked = true;
            this.chkFooterOnLastPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFooterOnLastPage.Location = new System.Drawing.Point(17, 52);
            this.chkFooterOnLastPage.Name = "chkFooterOnLastPage";
            this.chkFooterOnLastPage.Size = new System.Drawing.Size(114, 17);
            this.chkFooterOnLastPage.TabIndex = 2;
            this.chkFooterOnLastPage.Text = "Show on last page";
            this.chkFooterOnLastPage.UseVisualStyleBackColor = true;
            // 
            // gbxReportHeader
            // 
            this.gbxReportHeader.Controls.Add(this.chkReportHeader);
            this.gbxReportHeader.Controls.Add(this.chkHeaderOnFirstPage);
            this.gbxReportHeader.Controls.Add(this.chkHeaderOnLastPage);
            this.gbxReportHeader.Location = new System.Drawing.Point(16, 219);
            this.gbxReportHeader.Name = "gbxReportHeader";
            this.gbxReportHeader.Size = new System.Drawing.Size(200, 80);
            this.gbxReportHeader.TabIndex = 3;
            this.gbxReportHeader.TabStop = false;
            // 
            // chkReportHeader
            // 
            this.chkReportHeader.AutoSize = true;
            this.chkReportHeader.Checked = true;
            this.chkReportHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReportHeader.Location = new System.Drawing.Point(6, 0);
            this.chkReportHeader.Name = "chkReportHeader";
            this.chkReportHeader.Size = new System.Drawing.Size(100, 17);
            this.chkReportHeader.TabIndex = 0;
            this.chkReportHeader.Text = "$Report header";
            this.chkReportHeader.UseVisualStyleBackColor = true;
            this.chkReportHeader.CheckedChanged += new System.EventHandler(this.chkReportHeader_CheckedChanged);
            // 
            // chkHeaderOnFirstPage
            // 
            this.chkHeaderOnFirstPage.AutoSize = true;
            this.chkHeaderOnFirstPage.Checked = true;
            this.chkHeaderOnFirstPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHeaderOnFirstPage.Location = new System.Drawing.Point(17, 29);
            this.chkHeaderOnFirstPage.Name = "chkHeaderOnFirstPage";
            this.chkHeaderOnFirstPage.Size = new System.Drawing.Size(114, 17);
            this.chkHeaderOnFirstPage.TabIndex = 1;
            this.chkHeaderOnFirstPage.Text = "Show on first page";
            this.chkHeaderOnFirstPage.UseVisualStyleBackColor = true;
            // 
            // chkHeaderOnLastPage
            // 
            this.chkHeaderOnLastPage.AutoSize = true;
            this.chkHeaderOnLastPage.Checked = true;
            this.chkHeaderOnLastPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHeaderOnLastPage.Location = new System.Drawing.Point(17, 52);
            this.chkHeaderOnLastPage.Name = "chkHeaderOnLastPage";
            this.chkHeaderOnLastPage.Size = new System.Drawing.Size(114, 17);
            this.chkHeaderOnLastPage.TabIndex = 2;
            this.chkHeaderOnLastPage.Text = "Show on last page";
            this.chkHeaderOnLastPage.UseVisualStyleBackColor = true;
            // 
            // ReportPropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(924, 608);
            this.Controls.Add(this.pnlPageSettings);
            this.Controls.Add(this.pnlDesign);
            this.Controls.Add(this.pnlData);
            this.Controls.Add(this.tabBar);
            this.Name = "ReportPropertiesDialog";
            this.Text = "ReportPropertiesDialog";
            this.Controls.SetChildIndex(this.tabBar, 0);
            this.Controls.SetChildIndex(this.pnlData, 0);
            this.Controls.SetChildIndex(this.pnlDesign, 0);
            this.Controls.SetChildIndex(this.pnlPageSettings, 0);
            this.Controls.SetChildIndex(this.pnlDown, 0);
            this.pnlDown.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlData.ResumeLayout(false);
            this.pnlData.PerformLayout();
            this.pnlDesign.ResumeLayout(false);
            this.pnlDesign.PerformLayout();
            this.gbxExcelScaling.ResumeLayout(false);
            this.gbxExcelScaling.PerformLayout();
            this.gbxGrid.ResumeLayout(false);
            this.gbxGrid.PerformLayout();
            this.pnlPageSettings.ResumeLayout(false);
            this.gbxMargins.ResumeLayout(false);
            this.gbxMargins.PerformLayout();
            this.gbxOrientation.ResumeLayout(false);
            this.gbxOrientation.PerformLayout();
            this.gbxPaperSize.ResumeLayout(false);
            this.gbxPaperSize.PerformLayout();
            this.gbxReportFooter.ResumeLayout(false);
            this.gbxReportFooter.PerformLayout();
            this.gbxReportHeader.ResumeLayout(false);
            this.gbxReportHeader.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Class that manage radio button with background image
        /// </summary>
        public class GraphicRadioButton : RadioButton
        {
            public GraphicRadioButton()
            {
                // User painting replaces the standard radio glyph completely. AllPaintingInWmPaint
                // skips the separate background erase, and the fill below paints the background
                // instead.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            }

            /// <summary>
            /// Draws the whole button itself: the background, a one-pixel border, a highlight frame
            /// when checked, the focus frame and the centred image. The button's Text is never
            /// drawn, so captions come from separate labels beside the buttons.
            /// </summary>
            protected override void OnPaint(PaintEventArgs pevent)
            {
                using (Brush brush = new SolidBrush(this.BackColor))
                {
                    // The fill covers the whole client area, since the separate background erase
                    // is skipped.
                    pevent.Graphics.FillRectangle(brush, 0, 0, this.Width, this.Height);
                }

                // The outer border is inset by one pixel because DrawRectangle covers width+1 by
                // height+1 pixels.
                pevent.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, this.Width - 1, this.Height - 1);

                if (this.Checked)
                {
                    using (Pen pen = new Pen(SystemColors.Highlight, 2))
                    {
                        // For a 48-pixel button this frame spans 4 to 44 in each direction, and
                        // the 2-pixel pen straddles that line.
                        pevent.Graphics.DrawRectangle(pen, 4, 4, this.Width - 8, this.Height - 8);
                    }
                }

                if (this.Focused)
                {
                    // The focus frame sits 2 pixels in, between the outer border and the checked
                    // frame; for 48 pixels it spans 2 to 46.
                    ControlPaint.DrawFocusRectangle(pevent.Graphics, new Rectangle(2, 2, this.Width - 4, this.Height - 4));
                }

                if (this.Image != null)
                {
                    // Centring uses integer division, so an odd leftover pixel goes to the right
                    // and bottom. For a 32-pixel image in a 48-pixel button the offset is 8.
                    int imageX = (this.Width - this.Image.Width) / 2;
                    int imageY = (this.Height - this.Image.Height) / 2;
                    pevent.Graphics.DrawImageUnscaled(this.Image, imageX, imageY);
                }
            }
        }

        /// <summary>
        /// A list entry for export scaling. Values 0 to 3 are the Auto and 1 to 3 page choices, and
        /// larger values are percentages. ToString supplies the combo box text, and LoadData also
        /// uses it to preselect stored values.
        /// </summary>
        internal class ExcelScalingItem
        {
            /// <summary>
            /// The same item instances are added to both the width and height combo boxes.
            /// </summary>
            static internal ExcelScalingItem[] StandardValues = new ExcelScalingItem[]
            {
                new ExcelScalingItem(0),
                new ExcelScalingItem(1),
                new ExcelScalingItem(2),
                new ExcelScalingItem(3),
                new ExcelScalingItem(75),
                new ExcelScalingItem(90),
                new ExcelScalingItem(100),
                new ExcelScalingItem(110),
                new ExcelScalingItem(120)
            };

            /// <summary>
            /// These default texts are used until Localize replaces them.
            /// </summary>
            static internal string AUTO = "Auto";
            static internal string PAGE_1 = "1 page";
            static internal string PAGE_2 = "2 pages";
            static internal string PAGE_3 = "3 pages";

            /// <summary>
            /// Settable so that LoadData can reuse one item to format both the width and the height
            /// value.
            /// </summary>
            public int Value { get; set; }

            public ExcelScalingItem(int value)
            {
                this.Value = value;
            }

            public override string ToString()
            {
                switch (this.Value)
                {
                    case 0:
                        return AUTO;
                    case 1:
                        return PAGE_1;
                    case 2:
                        return PAGE_2;
                    case 3:
                        return PAGE_3;
                    default:
                        // Any value outside 0 to 3 shows as its plain number. That includes 75 to
                        // 120 in StandardValues and any typed percentage.
                        return this.Value.ToString();
                }
            }
        }
    }
}

/*
 * Hosts a report in a WinForms control. A toolbar for paging, page size, zoom, search, printing
 * and PDF or Excel export sits at the top, with an optional parameter panel below it, an optional
 * navigator tree and splitter on the left, and a PageViewer filling the rest. SetReport is the
 * entry point: it rebuilds or re-reads the parameter editors, writes filter selections into the
 * report, and starts a ProgressControl for execution and rendering. EnableReport later turns the
 * controls back on, builds the navigator and removes or hides the progress control. LayoutReport
 * places every child by hand, and most context actions from the viewer end by regenerating pages.
 */
using System;
using System.Windows.Forms;
using CyraVex.Rdl.Engine;
using System.Collections;
using CyraVex.Resources;
using CyraVex.Rdl.Render;
using System.Reflection;
using DalnoVo.Controls;
using System.Drawing;
using CyraVex.Rendering;
using System.IO;

namespace CyraVex.Rdl.Viewer
{
	#region ReportViewer
	/// <summary>
	/// Draws itself opaquely and does its own layout; child controls are created here and
	/// positioned only by LayoutReport.
	/// </summary>
	public class ReportViewer: Control, ILocalizable
	{
        #region LocalVariables

        /// <summary>
        /// Shows the pages; created once in the constructor and kept for the life of the control.
        /// </summary>
        PageViewer viewer;

        /// <summary>
        /// Holds one editor per visible parameter and per filterable dimension, plus a Generate
        /// button added last; null when there is nothing to edit.
        /// </summary>
        Control paramsPanel;
        /// <summary>
        /// Bookmark tree for the current report, always paired with boxSplitter; both are null
        /// together.
        /// </summary>
        NavigatorBox navigator;

        /// <summary>
        /// Non-null from the start of an execution or export until EnableReport is called with bit
        /// 2; the Generate button is ignored while it is set.
        /// </summary>
        ProgressControl progressControl;

        DalnoVo.Controls.Splitter boxSplitter;
        /// <summary>
        /// Localized text placed before the page count in toolPageLabel.
        /// </summary>
        string pageTxt;

        #endregion

        #region Constructors

        public ReportViewer()
        {
            //Initialize
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            // Builds the toolbar before the viewer is created, so the toolbar is the first child
            // in Controls.
            InitializeComponent();

            viewer = new PageViewer();
            viewer.PageChanged += new PageViewer.PageChangedDelegate(viewer_PageChanged);
            viewer.ElementContext += new PageViewer.ElementContextDelegate(viewer_ElementContext);
            this.Controls.Add(viewer);
            // Runs after the viewer exists, so the page-size combo applies a real page height and
            // the page label can be filled.
            this.Localize();
        }
        protected override void OnGotFocus(EventArgs e)
        {
            // Keyboard focus given to this control is passed on to the page viewer.
            if (viewer != null)
                viewer.Focus();
            else
                base.OnGotFocus(e);
        }
        void viewer_ElementContext(object sender, ElementInfo element, PageViewer.ElementActionEnum action)
        {
            // Sort and toggle actions depend on the numeric value of the enum; for the toggle
            // pairs, a value above zero means open or expand.
            switch (action)
            {
                case PageViewer.ElementActionEnum.SortDescending:
                case PageViewer.ElementActionEnum.SortAscending:
                    // Re-running SetReport with the same report counts as no new report, so the
                    // parameter editors keep their inputs while the sorted report is executed
                    // again.
                    if (mainReport.SortUsingItem(element.Item, (int)action))
                        SetReport(mainReport);
                    break;

                case PageViewer.ElementActionEnum.CollapseLevel:
                case PageViewer.ElementActionEnum.ExpandLevel:
                    // Starts at the evaluated body and opens or closes every element produced from
                    // the same report element, not only the clicked one; pages are then rebuilt
                    // and the view returns to the clicked item.
                    ChangeToggle(element.Item.EvaluatedReport.BodyContainer, element.Item.ReportElement, (int)action > 0 ? true : false );
                    viewer.RegeneratePages();
                    viewer.GoTo(element.Item, true);
                    break;

                case PageViewer.ElementActionEnum.CollapseAll:
                case PageViewer.ElementActionEnum.ExpandAll:
                    // Toggles the whole tree of the nearest enclosing data region; when the item
                    // is not inside one, nothing changes and the pages are left as they are.
                    Element parent = ChangeToggleInParent(element.Item, (int)action > 0);
                    if (parent != null)
                    {
                        viewer.RegeneratePages();
                        viewer.GoTo(parent, true);
                    }
                    break;

                case PageViewer.ElementActionEnum.CollapseNavigator:
                case PageViewer.ElementActionEnum.ExpandNavigator:
                    // Only the layout changes when the navigator is collapsed or expanded, so a
                    // plain relayout is enough.
                    OnLayout(null);
                    break;

                case PageViewer.ElementActionEnum.DrillThroughDocument:
                    if (DrillThrough != null)
                        DrillThrough(this, element.Item);
                    break;

                case PageViewer.ElementActionEnum.CopyToClipboard:
                    TextElement te = element.Item as TextElement;
                    if (te != null)
                        Clipboard.SetText(te.Text);
                    break;

                case PageViewer.ElementActionEnum.EditText:
                    te = element.Item as TextElement;
                    if (te != null)
                    {
                        // The dialog is modal; the text is replaced only when it returns OK with a
                        // non-null input, and MovePage(0) redraws the current page to show the
                        // change.
                        EditTextBox box = new EditTextBox(te);
                        if (box.ShowDialog() == DialogResult.OK)
                        {
                            if (box.NewInput != null)
                                te.Text = box.NewInput;
                            MovePage(0);
                        }
                        box.Dispose();
                    }
                    break;
            }
        }
        /// <summary>
        /// Climbs from the element itself through its parents and stops at the first one whose
        /// report element is a DataRegion; returns that element, or null when the root is passed
        /// without a match.
        /// </summary>
        Element ChangeToggleInParent(Element element, bool action)
        {
            for (; element != null; element = element.Parent)
                if (element.ReportElement is DataRegion)
                    break;
            if (element != null)
                element.ToggleTree(action);
            return element;
        }
        /// <summary>
        /// Depth-first walk of the evaluated tree that sets IsOpen on each element built from item;
        /// it stops descending at a match, so matches nested inside a match are not visited.
        /// </summary>
        void ChangeToggle(Element element, ReportElement item, bool action)
        {
            if (element.ReportElement == item)
                element.IsOpen = action;
            else
            {
                if (element.IsContainer)
                    foreach (Element e in (element as Container).Children)
                        ChangeToggle(e, item, action);
            }
        }
        void viewer_PageChanged(object sender)
        {
            // The viewer counts pages from zero, while the toolbar box shows them from one.
            this.toolPage.Text = (viewer.CurrentPage + 1).ToString();
            this.toolPageLabel.Text = pageTxt + viewer.PageCount.ToString();
        }
        void regenerateButton_Click(object sender, EventArgs e)
        {
            // Ignored while an execution or export still owns progressControl, so only one run can
            // start at a time.
            if (mainReport != null && progressControl == null)
            {
                SetReport(mainReport);
            }
        }

        #endregion

        #region MainReport

        /// <summary>
        /// set mainReport the report to show.
        /// </summary>
        public long SetReport(Report report)
        {
            // Reading Handle forces the window handle to be created before child controls and the
            // progress control are built against it.
            IntPtr ptr = this.Handle;

            // Comparing references decides whether the parameter panel is rebuilt or only re-read
            // in PrepareParams.
            bool newReport = mainReport != report;
            if ((mainReport = report) != null)
                mainReport.ImageLoadingFlag = Engine.Image.ImageSourceEnum.ReportImages;

            // A negative PageHeight is a page size stored by SetPage while no report was set,
            // encoded as its bitwise complement; for example SetPage(3) stored -4, and ~(-4) gives
            // 3 back here.
            if (viewer.PageHeight < 0)
                SetPage(~viewer.PageHeight);

            // Must run before SetContextForParams, which reads the editors that this call may
            // create or refresh.
            bool checkFilter = PrepareParams(newReport);

            SetContextForParams();
            if (mainReport != null)
            {
                // One progress control covers both execution and rendering, and LayoutReport below
                // centres it in the control.
                progressControl = new ProgressControl(this, (int)ProcessAction.ReportExecution | (int)ProcessAction.ReportRendering);
                progressControl.CreateControl();
                progressControl.StartProcessing((int)ProcessAction.ReportExecution, null, checkFilter);
            }
            LayoutReport();
            // Always returns zero.
            return 0;
        }
        /// <summary>
        /// Current Report in the Viewer
        /// </summary>
        public Report Report
        {
            // Setting this property is the same as calling SetReport, including a new execution
            // run.
            get { return mainReport; }
            set { SetReport(value); }
        }
        void SetContextForParams()
        {
            // Editing stays off unless the report declares a parameter named by
            // PARAMETER_EDIT_FIELDS, whatever its value.
            viewer.CanEditFields = false;
            ReportParameter hiddenFilter = null;
            if (mainReport != null)
                foreach (ReportParameter param in mainReport.ReportParameters.Values)
                {
                    // Only a hidden parameter with this exact name receives the filter text; if
                    // there is none, the method returns right after setting CanEditFields.
                    if (param.Hidden && param.Name == "DimensionFilter")
                        hiddenFilter = param;
                }

            if (mainReport != null)
                foreach (ReportParameter param in mainReport.ReportParameters.Values)
                {
                    if (param.Name == PARAMETER_EDIT_FIELDS)
                        viewer.CanEditFields = true;
                }
            if (hiddenFilter == null)
                return;

            // Concatenates the non-empty selections of every filter editor, each followed by four
            // spaces; selections "A" and "B" give "A    B    ", and no selections give an empty
            // string.
            String val = String.Empty;
            if (this.paramsPanel != null)
            {
                foreach (Control ctrl in this.paramsPanel.Controls)
                {
                    IFilterInterface param = ctrl as IFilterInterface;
                    if (param != null)
                    {
                        String v = param.GetSelectedValues();
                        if (!String.IsNullOrEmpty(v))
                            val += v + "    ";
                    }
                }
            }
            // The whole text is stored as the single entry of a new list and replaces the
            // parameter's previous value.
            hiddenFilter.Value = new ArrayList() { val };
        }
        /// <summary>
        /// Returns whether the filter check should run. For the same report it is true only when an
        /// editor reports changes; for a new report it is true unless a SkipFilter parameter equals
        /// "1".
        /// </summary>
        bool PrepareParams(bool isNewReport)
        {
            //Do not recreate the UIElements because the user inputs will be deleted
            if (!isNewReport)
            {
                // The |= operator does not short-circuit, so AcceptChanges runs on every editor
                // even after one has reported a change.
                bool anyChanges = false;
                if (paramsPanel != null)
                    foreach (Control ctrl in paramsPanel.Controls)
                    {
                        IFilterInterface param = ctrl as IFilterInterface;
                        if (param != null)
                        {
                            anyChanges |= param.AcceptChanges();
                            ctrl.Refresh();
                        }
                    }
                return anyChanges;
            }
            // For a new report the old panel and all its editors are disposed, so earlier inputs
            // are discarded.
            if (paramsPanel != null)
            {
                Controls.Remove(paramsPanel);
                paramsPanel.Dispose();
                paramsPanel = null;
            }
            if (mainReport != null)
            {
                int paramCount = 0;
                foreach (ReportParameter param in mainReport.ReportParameters.Values)
                {
                    if (!param.Hidden)
                        paramCount++;
                }
                if (paramCount > 0)
                {
                    Controls.Add(paramsPanel = new Control { TabStop = false });
                    foreach (ReportParameter param in mainReport.ReportParameters.Values)
                    {
                        if (!param.Hidden)
                        {
                            paramsPanel.Controls.Add(new ParamEditor(param));
                        }
                    }
                }
                // A dimension gets a filter editor only when it has more than skip loaded rows:
                // more than one after a template change, otherwise more than two. Dimensions whose
                // Text already names a report parameter are left out so they are not edited twice.
                int skip = mainReport.DataSpace.DataSpaceOrigin == CyraVex.DataEngine.DataSpace.DataSpaceOriginEnum.TemplateChange ? 1 : 2;
                for (int i = 0; i < mainReport.DataSpace.LoadedDimensions; i++)
                {
                    CyraVex.DataEngine.DimensionSpace ds = mainReport.DataSpace.Dimensions[i];
                    if (ds.LoadedRows > skip && !mainReport.ReportParameters.ContainsKey(ds.Text) )
                    {
                        // The panel may not exist yet when the report has no visible parameters
                        // but has filterable dimensions.
                        if (paramsPanel == null)
                            Controls.Add(paramsPanel = new Control { TabStop = false });
                        paramsPanel.Controls.Add(new DimensionEditor(ds));
                    }
                }
                if (paramsPanel != null)
                { 
                    // The Generate button is always added last; LayoutReport relies on this when
                    // it subtracts one from the control count and skips Buttons.
                    Button b = new Button();
				    b.SetBounds(8,17, CTRL_BUTTON_WIDTH, 26);
            		b.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Generate");
                    b.Click += new EventHandler(regenerateButton_Click);
                    paramsPanel.Controls.Add(b);

                    // The navigator is open by default only when there are visible parameters; any
                    // parameter whose name starts with ShowNavi overrides this, with "1" meaning
                    // open and any other value hidden, and the last such parameter wins.
                    int navi = paramCount > 0 ? (int)NavigatorStatusEnum.Open : (int)NavigatorStatusEnum.Hidden;
                    foreach (ReportParameter param in mainReport.ReportParameters.Values)
                    {
                        if (param.Name.StartsWith(PARAMETER_SHOW_NAVIGATOR))
                        {
                            navi = param.ValueAsString() == "1"
                                ? (int)NavigatorStatusEnum.Open
                                : (int)NavigatorStatusEnum.Hidden;
                        }
                    }

                    viewer.NavigatorStatus = navi;
                }
                else
                    viewer.NavigatorStatus = (int)NavigatorStatusEnum.Off;
            }
            // Also reached for a null report, in which case the result is true.
            bool check = true;
            if (mainReport != null)
                foreach (ReportParameter param in mainReport.ReportParameters.Values)
                { 
                    if (param.Name == PARAMETER_SKIP_FILTER)
                        check = param.ValueAsString() != "1";
                }
            return check;
        }
		void RemoveNavigator()
		{
			// Relies on boxSplitter existing whenever navigator does, since PrepareNavigator
			// creates both together.
			if (navigator != null)
            {
				Controls.Remove(boxSplitter);
				boxSplitter.Dispose();
				boxSplitter = null;

				navigator.BookmarkClick -= new NavigatorBox.BookmarkClickedDelegate(navigator_BookmarkClick);
				Controls.Remove(navigator);
		        navigator.Dispose();
		        navigator = null;
            }
		}

		//Prepare Navigator for report
		internal void PrepareNavigator(Report report)
        {
			// Any previous navigator is removed first, so changing reports never leaves two trees
			// in place. LoadNavigator may return null, and then neither the navigator nor the
			// splitter is added.
			RemoveNavigator();

			if ((navigator = NavigatorBox.LoadNavigator(report)) != null)
            {
            	boxSplitter = new DalnoVo.Controls.Splitter();
				// Docking matters only for the splitter's own dragging; its bounds are still set
				// by LayoutReport.
				boxSplitter.Dock = DockStyle.Left;

                navigator.BookmarkClick += new NavigatorBox.BookmarkClickedDelegate(navigator_BookmarkClick);
				Controls.Add(navigator);
				Controls.Add(boxSplitter);
            }
        }
		#endregion
		
        #region Navigation

        void navigator_BookmarkClick(object sender, TreeNavigatorItem item)
        {
            // Jumps to the bookmarked element; the false argument differs from the true used after
            // toggling.
            if (item != null && viewer != null)
                viewer.GoTo(item.Element, false);
        }
        /// <summary>
        /// Moves by a relative step from the current page; a step of 0 redraws the current page and
        /// is used as a refresh after edits and size changes.
        /// </summary>
        void MovePage(int step)
        {
            if (viewer != null)
                viewer.SetPage(viewer.CurrentPage + step);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Places the toolbar, the parameter panel, the navigator with its splitter, the viewer and
        /// the progress control in that vertical and horizontal order; each step uses the top and
        /// left offsets left by the one before.
        /// </summary>
        void LayoutReport()
        {
            int CTRL_WIDTH = 150;
            int FIRST_COLUMN_WIDTH = 300;

            // Two pixels wider than the control, so that the toolbar's right edge lies outside the
            // visible area.
            if (toolStrip != null)
                toolStrip.SetBounds(0, 0, Width + 2, 0, BoundsSpecified.Width);

            int top = toolStrip.Height;

            int w = 0;

            if (paramsPanel != null && paramsPanel.Controls.Count > 0)
            {
                // Parameter editors are laid out in a grid only when the navigator status is Open;
                // otherwise the panel is collapsed to zero height and takes no space.
                if (viewer.NavigatorStatus == (int)NavigatorStatusEnum.Open)
                {
                    /* horizontal layout */
                    foreach (ReportParameter param in mainReport.ReportParameters.Values)
                    {
                        if (!param.Hidden)
                        {
                            // Each column must fit the widest visible prompt plus 30 pixels, and
                            // is never narrower than 150.
                            int cw = TextRenderer.MeasureText(param.Prompt, Font).Width + 20 + 10/*spacing*/;
                            if (CTRL_WIDTH < cw)
                                CTRL_WIDTH = cw;
                        }
                    }
                    if (CTRL_WIDTH > FIRST_COLUMN_WIDTH)
                        FIRST_COLUMN_WIDTH = CTRL_WIDTH;
                    // Skips the Generate button, which sits in the CTRL_APPLY_WIDTH strip on the
                    // left.
                    int ctrlCount = paramsPanel.Controls.Count - 1;
                    int width = Width - CTRL_APPLY_WIDTH;

                    //Find maximum columns to fit to width
                    int colCount = width / FIRST_COLUMN_WIDTH;
                    if (colCount < 1) colCount = 1;
                    while (width / (colCount + 1) > CTRL_WIDTH)
                        colCount++;
                    if (colCount > ctrlCount)
                        colCount = ctrlCount;
                    int rowCount = ctrlCount / colCount;
                    if (rowCount * colCount < ctrlCount)
                    {
                        colCount = ctrlCount / ++rowCount;
                        if (colCount * rowCount < ctrlCount) colCount++;
                    }
                    // Each column is the available width split evenly and clamped between
                    // CTRL_WIDTH and FIRST_COLUMN_WIDTH; the editor gets 20 pixels less as
                    // spacing.
                    w = width / colCount;
                    if (w > FIRST_COLUMN_WIDTH) w = FIRST_COLUMN_WIDTH;
                    if (w < CTRL_WIDTH) w = CTRL_WIDTH;

                    // set bounds of controls
                    int rowPos = 0, colPos = 0;
                    foreach (Control ctrl in paramsPanel.Controls)
                    {
                        if (ctrl is Button) continue;
                        // An open value list attached to an editor's Tag is closed before the
                        // editor moves, so it is not left at the old position.
                        ParamValidValues ctrlValues = ctrl.Tag as ParamValidValues;
                        if (ctrlValues!=null && ctrlValues.Visible)
                            ctrlValues.Visible = false;
                        ctrl.SetBounds(colPos * w + CTRL_APPLY_WIDTH, rowPos * CTRL_PARAM_HEIGHT, w - 20, CTRL_PARAM_HEIGHT);
                        if (++colPos >= colCount)
                        {
                            colPos = 0;
                            rowPos++;
                        }
                    }
                    // The extra fifth of a row, 8 pixels, gives a bottom margin below the last row
                    // of editors.
                    paramsPanel.SetBounds(0, top, Width, rowCount * CTRL_PARAM_HEIGHT + CTRL_PARAM_HEIGHT / 5);
                    top += paramsPanel.Height;
                    paramsPanel.Refresh();
                }
                else
                {
                    paramsPanel.Height = 0;
                }
            }

            int left = 0;
            if (navigator != null)
            {
                if (navigator.Visible)
                {
                    left = navigator.Width;
                    navigator.SetBounds(0, top, left, ClientSize.Height - top);
                }
                // The splitter keeps its strip even when the navigator is hidden, so the viewer
                // always starts SPLITTER_SIZE pixels to the right of it.
                if (boxSplitter != null)
                    boxSplitter.SetBounds(left, top, SPLITTER_SIZE, ClientSize.Height - top);
                left += SPLITTER_SIZE;
            }
            if (viewer != null)
                viewer.SetBounds(left, top, ClientSize.Width - left, ClientSize.Height - top);

            if (progressControl != null)
                progressControl.SetBounds((int)((Width - progressControl.Width) * .5), (int)((Height - progressControl.Height) * .5), 0, 0, BoundsSpecified.Location);

        }
        void toolPage_Click(object sender, EventArgs e)
        {
            // Each navigation button carries its step in Tag: -1 and 1 for previous and next, and
            // -1000000 and 1000000 for first and last.
            MovePage((int)((ToolStripItem)sender).Tag);
        }

        private void toolFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                viewer.GoTo(toolFind.Text, 1);
        }

        private void toolGoToNext_Click(object sender, EventArgs e)
        {
            viewer.GoTo(toolFind.Text, 1);
        }

        private void toolGoToPrev_Click(object sender, EventArgs e)
        {
            viewer.GoTo(toolFind.Text, -1);
        }

        private void toolPDF_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The chosen menu item becomes the sender, so its Tag decides where the file goes.
            toolPDF.HideDropDown();
            toolPDF_Click(e.ClickedItem, null);
        }
        private void toolPDF_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            // Tag 1 asks the user for a target file. Tag 0, which is set on the split button
            // itself and on the first menu item, writes to a new temporary file.
            bool fileLocation = item == null ? false : (int)item.Tag == 1;
            string file = fileLocation ? null : Path.GetTempFileName();
            if (fileLocation)
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.RestoreDirectory = true;
                fileDialog.Filter = "PDF File|*.pdf";
                fileDialog.AddExtension = true;
                fileDialog.FileName = this.mainReport.Title;
                // A cancelled dialog leaves file null and nothing is exported.
                file = fileDialog.ShowDialog()== System.Windows.Forms.DialogResult.OK ? fileDialog.FileName : null;
                fileDialog.Dispose();
            }
            if (!string.IsNullOrEmpty(file))
			{
                // The text after the last dot is replaced with pdf, so a temporary file or any
                // name the user typed still gets a .pdf extension.
                int point = file.LastIndexOf('.');
                if (point > 0)
                    file = file.Substring(0, point) + ".pdf";
                progressControl = new ProgressControl(this, (int)ProcessAction.PDFRendering);
                progressControl.CreateControl();
                progressControl.StartProcessing((int)ProcessAction.PDFRendering, file, false);
			}
        }

        private void toolXLS_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            toolXLS.HideDropDown();
            toolXLS_Click(e.ClickedItem, null);
        }
        private void toolXLS_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            bool fileLocation = item == null ? false : (int)item.Tag == 1;
            string file = fileLocation ? null : Path.GetTempFileName();
            if (fileLocation)
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.RestoreDirectory = true;
                fileDialog.Filter = "XLSX File|*.xlsx|XLS File|*.xls";
                fileDialog.AddExtension = true;
                fileDialog.FileName = this.mainReport.Title;
                file = fileDialog.ShowDialog()== System.Windows.Forms.DialogResult.OK ? fileDialog.FileName : null;
                fileDialog.Dispose();
            }
            if (!string.IsNullOrEmpty(file))
			{
                // Names that already end in .xls or .xlsx are kept, so the format chosen in the
                // dialog stays; any other extension becomes .xlsx.
                if (!file.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) 
                    && !file.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) )
                {
                    int point = file.LastIndexOf('.');
                    if (point > 0)
                        file = file.Substring(0, point) + ".xlsx";
                }
                progressControl = new ProgressControl(this, (int)ProcessAction.XLSRendering);
                progressControl.CreateControl();
                progressControl.StartProcessing((int)ProcessAction.XLSRendering, file, false);
			}
        }
        
        private void toolPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangePageSize(this.toolPageSize.SelectedIndex);
        }
        void ChangePageSize(int pageSize)
        {
            // If the combo does not yet show this index, setting SelectedIndex raises
            // SelectedIndexChanged, which calls back here with a matching index and applies the
            // size then. The height is applied only on that second pass.
            if (this.toolPageSize.SelectedIndex != pageSize)
                this.toolPageSize.SelectedIndex = pageSize;
            else 
                if (viewer != null)
                {
                    switch (pageSize)
                    {
                        // Index 1 uses the report's own page height, 2 uses three quarters of the
                        // area below the toolbar minus 6 (a 625 pixel control with a 25 pixel
                        // toolbar gives 444), and 3 and 4 are the long and short sides of an A4
                        // page in points. Index 0 and anything else give one unbroken page.
                        case 1:
                            if (mainReport != null)
                                viewer.PageHeight = mainReport.PageHeight;
                            break;
                        case 2:
                            viewer.PageHeight = (int)((ClientSize.Height - toolStrip.Height) * 3.0 / 4.0) - 6;
                            break;
                        case 3:
                            viewer.PageHeight = 842;
                            break;
                        case 4:
                            viewer.PageHeight = 595;
                            break;
                        default:
                            viewer.PageHeight = Int32.MaxValue;
                            break;
                    }
                    viewer.RegeneratePages();
                    MovePage(0);
                }
        }
        /// <summary>
        /// The argument is either an index into the page-size list or a height. With no report, it
        /// is stored as its complement, which makes it negative, and SetReport replays it later.
        /// </summary>
        public void SetPage(int height)
        {
            if (viewer != null)
            {
                if (mainReport == null)
                {
                    viewer.PageHeight = ~height;
                    return;
                }
                else
                {
                    // Values below the item count, currently five, are taken as list indices
                    // rather than heights.
                    if (height < this.toolPageSize.Items.Count)
                    {
                        ChangePageSize(height);
                        return;
                    }
                }

                // Integer division makes this true for heights within four of 842 (838 to 846),
                // and likewise for 595, so the matching A4 entry is selected. The exact height is
                // then set afterwards: SetPage(844) first applies 842 and then 844.
                if ((height - 842) / 5 == 0)
                    ChangePageSize(3);
                else if ((height - 595) / 5 == 0)
                    ChangePageSize(4);

                viewer.PageHeight = height;
            }
        }
        private void toolPageScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index picks the matching factor, so index 2, selected at start-up, is
            // 1.0 (100%).
            float[] scaleFactors = new float[] { 0.5f, 0.75f, 1f, 1.25f, 1.5f, 2.0f, 3.0f };
            if (viewer != null)
                viewer.PageScale = scaleFactors[this.toolPageScale.SelectedIndex];
        }
        private void toolPage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int pageNo;
            // Converts the typed 1-based page number into a relative step; on page index 0, typing
            // 5 gives a step of 4. Text that is not a number is ignored.
            if (int.TryParse(toolPage.Text, out pageNo))
                MovePage(pageNo-1-viewer.CurrentPage);
        }

        private void toolPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Moving focus to the viewer makes the text box validate, and that applies the typed
            // page.
            if (e.KeyData == Keys.Return && viewer != null)
                viewer.Focus();
        }

        private void toolPrint_Click(object sender, EventArgs e)
        {
            // The preview works on the viewer's evaluated report and is disposed as soon as the
            // modal dialog closes.
            PrintPreview printPreview = new PrintPreview(viewer.EvaluatedReport);
            printPreview.ShowDialog();
            printPreview.Dispose();
        }
		#endregion

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The base layout is never called; every child is positioned by LayoutReport alone.
            LayoutReport();
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The lower 16 bits hold the key code, and bit 0x10000 is the Shift modifier, so
            // Shift+F3 searches backward. The key is passed to the base class afterwards in every
            // case.
            int key = (int)keyData & 0xFFFF;

            if (key == (int)Keys.F3)
            {
                int modifier = (int)keyData & 0x10000;
                viewer.GoTo(this.toolFind.Text, modifier > 0 ? -1 : 1);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region ILocalizable Members

        public void Localize()
        {
            Assembly thisExe = Assembly.GetExecutingAssembly();
            this.toolPageSizeLabel.Text = CyraVex.Resources.Text.GetLocal(thisExe, "PageSize");
            this.lblFind.Text = CyraVex.Resources.Text.GetLocal(thisExe, "Find");

            // The previous page-size choice is remembered before the list is refilled with
            // translated names, then applied again; when nothing was selected, the first entry is
            // used.
            int lastSel = this.toolPageSize.SelectedIndex;

            this.toolPageSize.Items.Clear();
            this.toolPageSize.Items.AddRange(new object[] {
				    CyraVex.Resources.Text.GetLocal(thisExe, "DocFlow"),
				    CyraVex.Resources.Text.GetLocal(thisExe, "DocProject"),
				    CyraVex.Resources.Text.GetLocal(thisExe, "DocHeight"),
				    CyraVex.Resources.Text.GetLocal(thisExe, "A4Ver"),
				    CyraVex.Resources.Text.GetLocal(thisExe, "A4Hor")});
            this.ChangePageSize(lastSel < 0 ? 0 : lastSel);

            pageTxt = CyraVex.Resources.Text.GetLocal(thisExe, "of");
            // Refreshes the page label so the new word for "of" appears at once.
            if (viewer != null)
                this.viewer_PageChanged(null);

            this.toolNext.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "NextPage");
            this.toolPrev.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "PrevPage");
            this.toolFirst.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "FirstPage");
            this.toolLast.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "LastPage");

            this.toolGoToNext.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "FindNext");
            this.toolGoToPrev.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "FindPrev");

            this.toolPDF.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "ExportPDF");
            // Menu entry 0 of each export button has Tag 0 (temporary file) and entry 1 has Tag 1
            // (ask for a file).
            this.toolPDF.DropDownItems[0].Text = CyraVex.Resources.Text.GetLocal(thisExe, "ExportToDoc");
            this.toolPDF.DropDownItems[1].Text = CyraVex.Resources.Text.GetLocal(thisExe, "ExportToFile");
            this.toolXLS.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "ExportXLS");
            this.toolXLS.DropDownItems[0].Text = CyraVex.Resources.Text.GetLocal(thisExe, "ExportToDoc");
            this.toolXLS.DropDownItems[1].Text = CyraVex.Resources.Text.GetLocal(thisExe, "ExportToFile");
            this.toolPrint.ToolTipText = CyraVex.Resources.Text.GetLocal(thisExe, "PrintPreview");
        }

        #endregion

        #region internal interface

        internal PageViewer Viewer { get { return viewer; } }

        //Enable report disable
        internal void EnableReport(int flags, String messageError)
        {
            // Bit 1 of flags enables the viewer, the navigator and the toolbar, and bit 2 disposes
            // the progress control instead of only hiding it. Any message is shown before the
            // controls change.
            if (messageError != null)
                MessageBox.Show(messageError, String.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            bool enabled = (flags & 1) == 1;
            if (enabled)
            {
                // The navigator can be built only now, from the report that has just been
                // processed, and the page and layout are refreshed to include it.
                PrepareNavigator(mainReport);
                MovePage(0);
                // set all controls positions to fit in the window
                LayoutReport();
            }

            if (viewer != null)
                viewer.Enabled = enabled;
            if (navigator != null)
                navigator.Enabled = enabled;
            if (toolStrip != null)
                toolStrip.Enabled = enabled;
            if (progressControl != null)
            {
                if ((flags & 2)==2)
                {
                    Controls.Remove(progressControl);
					progressControl.Dispose();
					progressControl = null;
                }
                else
                {
                    progressControl.Visible = false;
                }
            }
        }
        internal void ImageLoaded()
        {
            // Redraws the current page so that images loaded later appear.
            if (viewer!=null)
                viewer.SetPage();
        }

        #endregion
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				// The navigator's BookmarkClick handler is removed together with the navigator;
				// the PageChanged handler is removed next.
				RemoveNavigator();

                if (viewer != null)
                    viewer.PageChanged -= new PageViewer.PageChangedDelegate(viewer_PageChanged);
            }
            base.Dispose(disposing);
        }

        #endregion
        #region InitializeComponent
		/// <summary>
		/// Builds the toolbar and its items; each Tag set here holds data for a handler, either a
		/// page step for the navigation buttons or a 0 or 1 export target for the PDF and XLS
		/// items.
		/// </summary>
		void InitializeComponent()
        {
			toolStrip = new ToolStrip();
            toolFirst = new ToolStripButton();
            toolPrev = new ToolStripButton();
            toolPage = new ToolStripTextBox();
            toolPageLabel = new ToolStripLabel();
            toolNext = new ToolStripButton();
            toolLast = new ToolStripButton();
            toolPageSizeLabel = new ToolStripLabel();
            toolPageSize = new ToolStripComboBox();
            toolPageScaleLabel = new ToolStripLabel();
            toolPageScale = new ToolStripComboBox();
            lblFind = new ToolStripLabel();
            toolFind = new ToolStripTextBox();
            toolGoToPrev = new ToolStripButton();
            toolGoToNext = new ToolStripButton();
            toolPDF = new ToolStripSplitButton { Tag = 0 };
            toolXLS = new ToolStripSplitButton { Tag = 0 };
            toolPrint = new ToolStripButton();
			toolStrip.SuspendLayout();
            this.SuspendLayout();
			// 
			// toolStrip
			// 
			toolStrip.Items.AddRange(new ToolStripItem[] {
				this.toolFirst,
				this.toolPrev,
				this.toolPage,
				this.toolPageLabel,
				this.toolNext,
				this.toolLast,
				new ToolStripSeparator(),
				this.toolPageSizeLabel,
				this.toolPageSize,
				this.toolPageScaleLabel,
				this.toolPageScale,
                new ToolStripSeparator(),
                this.lblFind,
                this.toolFind,
                this.toolGoToPrev,
                this.toolGoToNext,
                new ToolStripSeparator(),
				this.toolPrint,
                new ToolStripSeparator(),
				this.toolPDF,
				this.toolXLS});
			toolStrip.Location = new System.Drawing.Point(0, 0);
			toolStrip.Size = new System.Drawing.Size(100, 25);
			toolStrip.TabIndex = 0;
			// 
			// toolFirst
			// 
			this.toolFirst.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolFirst.Tag = -1000000;
			this.toolFirst.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "first.png");
			this.toolFirst.Size = new System.Drawing.Size(23, 22);
			this.toolFirst.Click += new EventHandler(this.toolPage_Click);
			// 
			// toolPrev
			// 
			this.toolPrev.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolPrev.Tag = -1;
			this.toolPrev.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "prev.png");
			this.toolPrev.Size = new System.Drawing.Size(23, 22);
			this.toolPrev.Click += new EventHandler(this.toolPage_Click);
			// 
			// toolPage
			// 
			this.toolPage.Size = new System.Drawing.Size(32, 23);
			this.toolPage.Text = "1";
			this.toolPage.TextBoxTextAlign = HorizontalAlignment.Right;
			this.toolPage.KeyDown += new KeyEventHandler(toolPage_KeyDown);
			this.toolPage.Validating += new System.ComponentModel.CancelEventHandler(this.toolPage_Validating);
			// 
			// toolPageLabel
			// 
			this.toolPageLabel.Size = new System.Drawing.Size(86, 15);
			this.toolPageLabel.Text = "of 1";
			// 
			// toolNext
			// 
			this.toolNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolNext.Tag = 1;
			this.toolNext.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "next.png");
			this.toolNext.Size = new System.Drawing.Size(23, 4);
			this.toolNext.Click += new EventHandler(this.toolPage_Click);
			// 
			// toolLast
			// 
			this.toolLast.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolLast.Tag = 1000000;
			this.toolLast.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "last.png");
			this.toolLast.Size = new System.Drawing.Size(23, 4);
			this.toolLast.Click += new EventHandler(this.toolPage_Click);

            // 
			// toolPageSize
			// 
			this.toolPageSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.toolPageSize.SelectedIndexChanged += new EventHandler(this.toolPageSize_SelectedIndexChanged);
            this.toolPageSize.DropDownWidth = 184;
			// 
			// toolPageScale
			// 
			this.toolPageScale.DropDownStyle = ComboBoxStyle.DropDownList;
			this.toolPageScale.AutoSize = false;
			this.toolPageScale.Width = 52;
			this.toolPageScale.Items.AddRange(new object[] {
				"50%",
				"75%",
                "100%",
                "125%",
                "150%",
				"200%"});
			this.toolPageScale.SelectedIndex = 2;
			this.toolPageScale.SelectedIndexChanged += new EventHandler(this.toolPageScale_SelectedIndexChanged);
			

            this.toolFind.Width = 200;
            this.toolFind.AcceptsReturn = true;
            this.toolFind.KeyDown += new KeyEventHandler(toolFind_KeyDown);

            this.toolGoToPrev.AutoSize = false;
            this.toolGoToPrev.Click += new EventHandler(this.toolGoToPrev_Click);
            this.toolGoToPrev.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "goToPrev.png");

            this.toolGoToNext.AutoSize = false;
            this.toolGoToNext.Click += new EventHandler(this.toolGoToNext_Click);
            this.toolGoToNext.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "goToNext.png");


            //
            //toolPDF
            //
            this.toolPDF.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "pdf.png");
            ToolStripMenuItem m = new ToolStripMenuItem { Tag = 0 };
            this.toolPDF.DropDown.Items.Add(m);
            m = new ToolStripMenuItem { Tag = 1 };
            this.toolPDF.DropDown.Items.Add(m);
            this.toolPDF.ButtonClick += new EventHandler(toolPDF_Click);
            this.toolPDF.DropDownItemClicked += new ToolStripItemClickedEventHandler(toolPDF_DropDownItemClicked);
            //
            //toolXLS
            //
            this.toolXLS.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "xls.png");
            m = new ToolStripMenuItem { Tag = 0 };
            this.toolXLS.DropDown.Items.Add(m);
            m = new ToolStripMenuItem { Tag = 1 };
            this.toolXLS.DropDown.Items.Add(m);

            this.toolXLS.ButtonClick += new EventHandler(toolXLS_Click);
            this.toolXLS.DropDownItemClicked += new ToolStripItemClickedEventHandler(toolXLS_DropDownItemClicked);

            this.toolPrint.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Print.png");
            this.toolPrint.Click += new EventHandler(this.toolPrint_Click);
			//
            // this
			// 
			this.Controls.Add(toolStrip);
			this.Size = new System.Drawing.Size(767, 401);
			toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region ControlVariables

        /// <summary>
        /// Height of one row of parameter editors; LayoutReport uses it for every row and for the
        /// panel height.
        /// </summary>
        const int CTRL_PARAM_HEIGHT = 42;
        const int CTRL_BUTTON_WIDTH = 86;
        /// <summary>
        /// Width of the left strip of the parameter panel that holds the Generate button, so editor
        /// columns start after it.
        /// </summary>
        const int CTRL_APPLY_WIDTH = 100;
        
        const int SPLITTER_SIZE = 7;
        /// <summary>
        /// Parameters are matched against this by prefix, while the skip-filter and edit-fields
        /// names below must match exactly.
        /// </summary>
        const string PARAMETER_SHOW_NAVIGATOR = "ShowNavi";
        const string PARAMETER_SKIP_FILTER = "SkipFilter";
        const string PARAMETER_EDIT_FIELDS = "EditFields";

        ToolStrip toolStrip;
        ToolStripButton toolFirst;
        ToolStripButton toolPrev;
        ToolStripTextBox toolPage;
        ToolStripLabel toolPageLabel;
        ToolStripButton toolNext;
        ToolStripButton toolLast;
        ToolStripLabel toolPageSizeLabel;
        ToolStripComboBox toolPageSize;
        ToolStripLabel toolPageScaleLabel;
        ToolStripComboBox toolPageScale;
        ToolStripLabel lblFind;
        ToolStripTextBox toolFind;
        ToolStripButton toolGoToNext;
        ToolStripButton toolGoToPrev;

        ToolStripButton toolPrint;

        ToolStripSplitButton toolPDF;
        ToolStripSplitButton toolXLS;

        /// <summary>
        /// Report currently shown; null until SetReport is given a report, and most handlers check
        /// it before use.
        /// </summary>
        Report mainReport;
        #endregion

        public delegate void DrillThroughDelegate(object sender, Element element);
        /// <summary>
        /// Raised for a drill-through context action, with the clicked element as argument.
        /// </summary>
        public event DrillThroughDelegate DrillThrough;

        public Rdl.Render.PageSpliter PageSplitter
        {
            get {
                // Null only when no viewer exists; otherwise the viewer's own page splitter is
                // returned.
                if (viewer != null)
                    return viewer.PageSpliter;
                return null;
            }
        }
    }
	#endregion
}

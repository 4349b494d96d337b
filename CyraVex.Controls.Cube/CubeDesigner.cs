/*
 * Hosts a Cube grid or chart together with a drag-and-drop layout designer, a tool strip and an
 * error log, and keeps one CubeDocument per loaded measure of a DataSpace. SetDataSpace builds the
 * documents, and the CurrentDocument setter pushes the chosen one into the cube, the mini modeler
 * and five ListExtender lists. Edits in those lists come back through ApplyCubeComposer, which
 * writes them into the document's column arrays and recalculates from the shallowest changed
 * level. PerspectiveSave and PerspectiveLoad write and read the layout of every visible document
 * as XML, and both return false until documents exist. Formula and calculation errors go to a
 * LogViewer that is created only when first needed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using CyraVex.DataEngine;
using CyraVex.Resources;
using DalnoVo.Controls;
using CyraVex.Controls.Cube.Debug;

namespace CyraVex.Controls.Cube
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    /// <summary>
    /// Paints nothing itself: OnPaint is empty and the constructor sets the Opaque style.
    /// Everything visible comes from the children that InitializeComponent docks, or that
    /// tabMain_Resize places beside the tab strip.
    /// </summary>
    public class CubeDesigner : Control, ILocalizable
    {
        #region subtypes for cube designer
        /// <summary>
        /// Chooses how measure spaces are offered. The MeasureSelector setter fills tsMeasureSpaces
        /// for Combo and tabDocuments for Tabs. For None it clears both, shows neither and leaves
        /// CurrentDocument unchanged.
        /// </summary>
        public enum MeasureSelectorEnum
        {
            None,
            Combo,
            Tabs
        }

        /// <summary>
        /// Raised from cube_OnColumnDblClick for every non-negative column index, in and out of
        /// design mode, after any designer editor has been opened.
        /// </summary>
        public delegate void ElementDoubleClickDelegate(object sender, CubeColumn column);
        /// <summary>
        /// Raised by the CurrentDocument setter once the cube, lists and mini modeler have
        /// switched; the document passed may be null.
        /// </summary>
        public delegate void DocumentChangeDelegate(object sender, CubeDocument document);
        /// <summary>
        /// Raised by OnRelatedDocumentClick with an info object built from an id string alone.
        /// </summary>
        public delegate void RelatedDocumentClickDelegate(object sender, RelatedDocumentInfo info);
        /// <summary>
        /// Queried through OnRelatedDocumentQuest; with no handler attached the query yields null
        /// rather than an empty list.
        /// </summary>
        public delegate List<RelatedDocumentInfo> RelatedDocumentDelegate(object sender, string measureName);

        /// <summary>
        /// Each value selects one tabMain tab in the Mode setter: Composer 0, Column 1, Highlights
        /// 2, Dynamic 3 and Summary 4. Tab clicks handled by tabMain_OnSelectedTab store only
        /// Composer, Summary or Column in the mode field, so the three column-editing tabs share
        /// the Column value there.
        /// </summary>
        private enum DesignerMode { Composer, Column, Summary, Highlights, Dynamic };
        #endregion

        #region properties backed fields
        /// <summary>
        /// Created once in InitializeComponent and kept for the control's lifetime; documents are
        /// swapped through its Document property and the cube itself is never replaced.
        /// </summary>
        private Cube cube;
        public Cube Cube { get { return cube; } }
        #endregion

        /// <summary>
        /// Takes effect only when the setter runs while documents exist. SetDataSpace assigns the
        /// stored value again, so the selector is rebuilt for each new data space.
        /// </summary>
        private MeasureSelectorEnum measureSelector = MeasureSelectorEnum.Combo;
        /// <summary>
        /// tabMain_OnSelectedTab writes this field directly, while other code goes through the Mode
        /// property. The property also moves tabMain to the matching tab; the direct write does
        /// not.
        /// </summary>
        private DesignerMode mode;
        /// <summary>
        /// Null when there is no data space or no document is selected, and also when the chosen
        /// measure has no loaded columns, because the CurrentDocument setter turns such a document
        /// into null.
        /// </summary>
        private CubeDocument currentDocument;
        /// <summary>
        /// Mirrors Design. cube_OnColumnDblClick and tabMain_OnSelectedTab read it to decide
        /// whether an editor page may open.
        /// </summary>
        private bool design;
        private bool showHidden;
        /// <summary>
        /// Index into currentDocument.cubeColumn of the item whose context menu was opened last.
        /// toolDelete_Click, toolContextElement_Click and both in-place insert handlers act on it.
        /// </summary>
        private int contextElement;
        /// <summary>
        /// Number of the list that raised that menu. ChangeView reads 1 as columns, 2 as rows, 3 as
        /// measures, 4 as hidden and any other value as available, matching the numbers the lists
        /// are constructed with.
        /// </summary>
        private int contextListNumber;
        /// <summary>
        /// Set by CollapseHeaders. The next ApplyCollaps copies defaultHorizontal and
        /// defaultVertical into the document it handles and then clears the flag, so each request
        /// is used once.
        /// </summary>
        private bool applyCollapseHeader;
        private int defaultVertical;
        private int defaultHorizontal;
        /// <summary>
        /// When true, the tool strip is taken out of this control's Controls, and tabMain_Resize no
        /// longer reserves its height above the designer pages.
        /// </summary>
        private bool mergeToolStrip;
        /// <summary>
        /// One document per loaded measure: entry t is built from measure t in SetDataSpace.
        /// FreeAllObjects disposes every entry and sets the array to null.
        /// </summary>
        private CubeDocument[] cubeDocuments;
        /// <summary>
        /// CreateLogViewer creates the viewer and its splitter together on the first reported
        /// error, and both are reused after that. FreeAllObjects only calls Remove on the viewer.
        /// </summary>
        private LogViewer logViewer = null;
        private DalnoVo.Controls.Splitter logSplitter = null;

        /// <summary>
        /// DEFAULT_SIZE is the initial and minimum height of tabMain. DESIGNER_TAB is the width of
        /// tabMain and the left offset of every designer page. The SHORT and LONG values are the
        /// least width given to the page holding four or five lists.
        /// </summary>
        private const int DEFAULT_SIZE = 295;
        private const int DESIGNER_TAB = 98;
        private const int DESIGNER_SHORT = 640;
        private const int DESIGNER_LONG = 800;

        /// <summary>
        /// Tab IDs compared in the Mode setter and in tabMain_OnSelectedTab; the captions users see
        /// are set separately in Localize.
        /// </summary>
        private const string TAB_COMPOSER = "Designer";
        private const string TAB_GENERAL = "General";
        private const string TAB_COLUMNS = "Columns";
        private const string TAB_SIGNAL = "Signal";
        private const string TAB_CALCS = "Calcs";

        /// <summary>
        /// PerspectiveSave writes CubeLayout. ApplyPerspective stops reading at a non-start node
        /// named either CubeLayout or CubeDocument, so either name closes a layout.
        /// </summary>
        private const string XML_TAG_CUBE_LAYOUT = "CubeLayout";
        private const string XML_TAG_CUBE_LAYOUT_OLD = "CubeDocument";
        private const string XML_TAG_CUBE_VERSION = "Version";

        /// <summary>
        /// Filter index of the image save dialog, kept between exports so the format chosen last is
        /// offered again.
        /// </summary>
        private int lastFileFormat = 0;
        /// <summary>
        /// Only stored and returned by DesignCalculations within this class.
        /// </summary>
        private bool designCalculations;
        /// <summary>
        /// When true, CalculateAll records the calculation counter and returns without evaluating.
        /// editMode_ButtonClick lifts it for a single run.
        /// </summary>
        private bool manualCalculation;

        /// <summary>
        /// Twelve entries forming six start/final pairs. The colour schema item with tag n uses
        /// entry 2n for row and column headers and entry 2n+1 for measures and available columns.
        /// </summary>
        private Color[] SchemaStartColor = new Color[] {
            ColorTranslator.FromHtml("#314288"), ColorTranslator.FromHtml("#eeeeee"),
            ColorTranslator.FromHtml("#65a8ff"), ColorTranslator.FromHtml("#dcdcdc"),
            Color.White, Color.White,
            ColorTranslator.FromHtml("#1acd4d"), ColorTranslator.FromHtml("#eeeeee"),
            ColorTranslator.FromHtml("#87d389"), ColorTranslator.FromHtml("#cbcbcb"),
            ColorTranslator.FromHtml("#ffca86"), ColorTranslator.FromHtml("#eeeeee") };
        /// <summary>
        /// Gradient end points indexed exactly like SchemaStartColor; ApplyColors steps each
        /// channel linearly from the start colour to this one.
        /// </summary>
        private Color[] SchemaFinalColor = new Color[] {
            ColorTranslator.FromHtml("#e0e0e0"), ColorTranslator.FromHtml("#eeeeee"),
            ColorTranslator.FromHtml("#cdd3fd"), ColorTranslator.FromHtml("#dcdcdc"),
            Color.White, Color.White,
            ColorTranslator.FromHtml("#e0e0e0"), ColorTranslator.FromHtml("#eeeeee"),
            ColorTranslator.FromHtml("#c7edd4"), ColorTranslator.FromHtml("#cbcbcb"),
            ColorTranslator.FromHtml("#fffbdf"), ColorTranslator.FromHtml("#e4e4e4") };

        #region UI controls
        /// <summary>
        /// Shown only with MeasureSelectorEnum.Tabs; each tab's Tag is the CubeDocument it selects.
        /// </summary>
        private TabPageControl tabDocuments;
        /// <summary>
        /// Holds five tabs added in InitializeComponent in the order Designer, Columns, Signal,
        /// Calcs, General. The Mode setter, Localize and the constructor's image assignments all
        /// address the tabs by these indexes.
        /// </summary>
        private GraphicalTab tabMain;
        private DalnoVo.Controls.Splitter designerSplitter;
        /// <summary>
        /// Shown only while a document exists (see ManageToolStrip). After LoadDesigner, the
        /// CurrentDocument setter hands it the element collections of listAll, listColumns and
        /// listRows.
        /// </summary>
        private MiniModeler miniModeler;
        /// <summary>
        /// A single editor serves the Columns, Signal and Calcs tabs; its Mode property picks which
        /// part is shown.
        /// </summary>
        private ColumnProps columnProps;
        private SummaryProps generalProps;
        /// <summary>
        /// Both popups are given to every list as selectors, and both report their closing through
        /// popupFilter_Closing.
        /// </summary>
        private DimensionPopup dimensionPopup;
        private ConditionalPopup conditionalPopup;
        private System.Windows.Forms.Label lblRow;
        /// <summary>
        /// Rows list. Together with listColumns, listMeasures, listAll and listHidden it mirrors
        /// the current document's horizontal, vertical, measure, available and hidden column
        /// arrays.
        /// </summary>
        private ListExtender listRows;
        private System.Windows.Forms.Label lblColumn;
        private ListExtender listColumns;
        private System.Windows.Forms.Label lblMeasure;
        private System.Windows.Forms.ComboBox cmbMeasure;
        private ListExtender listMeasures;
        private System.Windows.Forms.Label lblAccessible;
        private System.Windows.Forms.ComboBox cmbSort;
        private ListExtender listAll;
        private System.Windows.Forms.Label lblHidden;
        private System.Windows.Forms.ComboBox cmbHidden;
        private ListExtender listHidden;
        /// <summary>
        /// A plain Control holding the labels, sort combos and the five lists. It is not docked;
        /// tabMain_Resize positions it beside tabMain.
        /// </summary>
        private System.Windows.Forms.Control panelDesigner;
        /// <summary>
        /// Public so a host can take the strip over when MergeToolStrip is set.
        /// </summary>
        public System.Windows.Forms.ToolStrip CubeToolStrip;
        private System.Windows.Forms.ToolStripDropDownButton toolAdvanced;
        private System.Windows.Forms.ToolStripMenuItem toolActiveRank;
        private System.Windows.Forms.ToolStripMenuItem toolActivePareto;
        private System.Windows.Forms.ToolStripMenuItem toolActiveRange;
        private System.Windows.Forms.ToolStripMenuItem toolActiveMedian;
        /// <summary>
        /// The items ending in 2 repeat the analysis and calculation commands inside ColumnContext.
        /// There they insert the new column next to the clicked item instead of into the available
        /// list.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolActiveRank2;
        private System.Windows.Forms.ToolStripMenuItem toolActivePareto2;
        private System.Windows.Forms.ToolStripMenuItem toolActiveRange2;
        private System.Windows.Forms.ToolStripMenuItem toolActiveMedian2;
        private System.Windows.Forms.ToolStripDropDownButton toolViews;
        private System.Windows.Forms.ToolStripMenuItem toolCube;
        private System.Windows.Forms.ToolStripMenuItem toolMixed;
        private System.Windows.Forms.ToolStripMenuItem toolBubble;
        private System.Windows.Forms.ToolStripMenuItem toolPerformance;
        private System.Windows.Forms.ToolStripMenuItem toolPie;
        private System.Windows.Forms.ToolStripSplitButton toolUndo;
        private System.Windows.Forms.ToolStripSplitButton toolRedo;
        private System.Windows.Forms.ToolStripLabel lblNavigation;
        private System.Windows.Forms.ToolStripSplitButton editMode;
        private System.Windows.Forms.ToolStripMenuItem toolResetZoom;
        /// <summary>
        /// Context menu for list items. Its item 10 is the separator before toolDelete, which
        /// listAll_ActiveColumnContext shows or hides.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ColumnContext;
        private System.Windows.Forms.ToolStripMenuItem toolDelete;
        private System.Windows.Forms.ToolStripMenuItem toolAppearance;
        private System.Windows.Forms.ToolStripMenuItem toolSignals;
        private System.Windows.Forms.ToolStripMenuItem toolCalculations;
        private System.Windows.Forms.ToolStripMenuItem toolReferentColumn;
        /// <summary>
        /// Sole initial child of toolReferentColumn. toolAdvance_DropDownOpening clears and
        /// rebuilds those children, so this item is gone after the first opening.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolAtrapa;
        private System.Windows.Forms.ToolStripMenuItem toolVectorColumn;
        private System.Windows.Forms.ToolStripMenuItem toolLegend;
        private System.Windows.Forms.ToolStripMenuItem toolLabels;
        private System.Windows.Forms.ToolStripMenuItem toolLinear;
        private System.Windows.Forms.ToolStripMenuItem toolArea;
        private System.Windows.Forms.ToolStripDropDownButton toolPlugIn;
        private System.Windows.Forms.ToolStripMenuItem toolSwap;
        private System.Windows.Forms.ToolStripMenuItem toolNumeric;
        private System.Windows.Forms.ToolStripMenuItem toolText;
        private System.Windows.Forms.ToolStripMenuItem toolNumeric2;
        private System.Windows.Forms.ToolStripMenuItem toolText2;
        private System.Windows.Forms.ToolStripDropDownButton toolFilter;
        private System.Windows.Forms.ToolStripMenuItem toolReset;
        private System.Windows.Forms.ToolStripMenuItem toolFilterCopy;
        private System.Windows.Forms.ToolStripMenuItem toolFilterPaste;
        private System.Windows.Forms.ToolStripDropDownButton toolChartSettings;
        private System.Windows.Forms.ToolStripMenuItem toolForceAxis;
        private System.Windows.Forms.ToolStripMenuItem toolRelative;
        private System.Windows.Forms.ToolStripMenuItem toolEvenOddFields;
        private ToolStripButton toolEditContext;
        private ToolStripMenuItem toolCentralPoint;
        private ToolStripMenuItem toolCSV;
        private ToolStripDropDownButton toolFormularz;
        private ToolStripMenuItem toolXLSImport;
        private ToolStripMenuItem toolXLSExport;
        private ToolStripMenuItem toolCentralPointFree;
        private ToolStripComboBox tsMeasureSpaces;
        private ToolStripLabel tsMeasureLabel;
        private ToolStripButton tsDesignerBtn;
        private ToolStripMenuItem tsViewByHierarchy;
        private ToolStripMenuItem tsViewByUser;
        private ToolStripMenuItem tsViewByType;
        private ToolStripMenuItem tsViewColorSchema;
        private ToolStripDropDownButton tsDesignerView;
        private ToolStripSplitButton toolHorizontal;
        private ToolStripSplitButton toolVertical;
        #endregion

        #region events
        /// <summary>
        /// Raised after each document switch, with null when no document is shown.
        /// </summary>
        public event DocumentChangeDelegate OnDocumentChange;
        public event RelatedDocumentDelegate RelatedDocumentQuest;
        public event RelatedDocumentClickDelegate RelatedDocumentClick;
        public event ElementDoubleClickDelegate ElementDoubleClick;
        #endregion

        #region construct/destruct
        /// <summary>
        /// Builds the children first, then assigns icons and localized texts to items that exist
        /// only after InitializeComponent, and finally turns design mode off.
        /// </summary>
        public CubeDesigner()
        {
            BackColor = SystemColors.Control;
            CausesValidation = false;
            
            // Opaque together with AllPaintingInWmPaint means no background is erased. Because
            // OnPaint draws nothing, the children must cover the whole client area; the next call
            // turns off click, selection and mouse handling for the container itself.
            SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.StandardClick | ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.StandardDoubleClick | ControlStyles.UseTextForAccessibility, false);

            // Must run before every image and text assignment below, because it creates all the
            // items they touch.
            InitializeComponent();

            Assembly myself = Assembly.GetExecutingAssembly();
            tsDesignerBtn.Image = Resources.Graphic.GetLocalImage(myself, "Design.png");
            tsDesignerView.Image = Resources.Graphic.GetLocalImage(myself, "DisplayOptions.png");
            toolAdvanced.Image = Resources.Graphic.GetLocalImage(myself, "Calculation.png");
            // One image is shared by the vector item and all four analysis items, both on the tool
            // strip and in the context menu copies.
            toolVectorColumn.Image = toolActiveMedian.Image = toolActiveRange.Image = toolActivePareto.Image = toolActiveRank.Image = Resources.Graphic.GetLocalImage(myself, "Rank.png");
            toolActiveMedian2.Image = toolActiveRange2.Image = toolActivePareto2.Image = toolActiveRank2.Image = Resources.Graphic.GetLocalImage(myself, "Rank.png");
            toolText.Image = toolText2.Image = toolNumeric.Image = toolNumeric2.Image = Resources.Graphic.GetLocalImage(myself, "CalcNew.png");
            // Only the text items get a Tag. toolAddCalculated_Click and
            // toolCalculationInplace_Click fall back to type_Double when the Tag is null, which is
            // how the numeric items get their type.
            toolText.Tag = toolText2.Tag = DataEngine.ColumnBase.ColumnType.type_String;
            toolHorizontal.Image = Resources.Graphic.GetLocalImage(myself, "MoveColumnLeft.png");
            toolVertical.Image = Resources.Graphic.GetLocalImage(myself, "MoveRowDown.png");
            toolPlugIn.Image = Resources.Graphic.GetLocalImage(myself, "ImpExp.png");
            toolXLSImport.Image = Resources.Graphic.GetLocalImage(myself, "Import_excel.png");
            toolCSV.Image = Resources.Graphic.GetLocalImage(myself, "excel_csv.png");
            toolXLSExport.Image = Resources.Graphic.GetLocalImage(myself, "Export_excel.png");
            editMode.Image = Resources.Graphic.GetLocalImage(myself, "computing.png");
            toolUndo.Image = Resources.Graphic.GetLocalImage(myself, "Undo.png");
            toolRedo.Image = Resources.Graphic.GetLocalImage(myself, "Redo.png");
            toolFilter.Image = Resources.Graphic.GetLocalImage(myself, "Filter.png");
            toolReset.Image = Resources.Graphic.GetLocalImage(myself, "FilterNo.png");
            toolViews.Image = toolCube.Image = Resources.Graphic.GetLocalImage(myself, "kostka.png");
            toolMixed.Image = Resources.Graphic.GetLocalImage(myself, "slupki.png");
            toolLinear.Image = Resources.Graphic.GetLocalImage(myself, "Linear.png");
            toolArea.Image = Resources.Graphic.GetLocalImage(myself, "Area.png");
            toolBubble.Image = Resources.Graphic.GetLocalImage(myself, "kolka.png");
            toolPerformance.Image = Resources.Graphic.GetLocalImage(myself, "mapa.png");
            toolPie.Image = Resources.Graphic.GetLocalImage(myself, "pie.png");
            toolChartSettings.Image = Resources.Graphic.GetLocalImage(myself, "settings.png");
            toolResetZoom.Image = Resources.Graphic.GetLocalImage(myself, "ZoomOut.png");
            toolLabels.Image = Resources.Graphic.GetLocalImage(myself, "Labels.png");
            toolLegend.Image = Resources.Graphic.GetLocalImage(myself, "Legend.png");
            toolSwap.Image = Resources.Graphic.GetLocalImage(myself, "invert.png");
            toolForceAxis.Image = Resources.Graphic.GetLocalImage(myself, "axes.png");
            toolRelative.Image = Resources.Graphic.GetLocalImage(myself, "percent.png");
            // Indexes 0 to 4 follow the tab order Designer, Columns, Signal, Calcs, General set up
            // in InitializeComponent.
            tabMain.Tabs[0].Image = Resources.Graphic.GetLocalImage(myself, "imgDes.png");
            tabMain.Tabs[1].Image = Resources.Graphic.GetLocalImage(myself, "imgVis.png");
            tabMain.Tabs[2].Image = Resources.Graphic.GetLocalImage(myself, "imgSignals.png");
            tabMain.Tabs[3].Image = Resources.Graphic.GetLocalImage(myself, "imgCalc.png");
            tabMain.Tabs[4].Image = Resources.Graphic.GetLocalImage(myself, "imgSum.png");
            toolAppearance.Image = Resources.Graphic.GetLocalImage(myself, "toolA.png");
            toolSignals.Image = Resources.Graphic.GetLocalImage(myself, "toolB.png");
            toolCalculations.Image = Resources.Graphic.GetLocalImage(myself, "toolC.png");
            toolFormularz.Image = Resources.Graphic.GetLocalImage(myself, "Excel.png");

            toolCentralPointFree.Image = Resources.Graphic.GetLocalImage(myself, "excelNotMerge.png");

            // Sets every caption, including the combo items and the shared aggregate function
            // names.
            Localize();
            
            // Assigning through the property hides the designer pages and splitter and runs the
            // first layout pass.
            Design = false;
        }

        /// <summary>
        /// Detaches everything from the previous data space before SetDataSpace builds new
        /// documents: error handlers, the documents held by the lists, cube and mini modeler, the
        /// selector items and the documents themselves.
        /// </summary>
        private void FreeAllObjects()
        {
            //free logfile, can be created by measurement change
            if (logViewer != null)
                logViewer.Remove();
            
            // AssignDataSpace attached these handlers; removing them stops errors from a released
            // data space from reaching this control's log.
            if (currentDocument != null)
            {
                currentDocument.Data.CalculationError -= new CyraVex.DataEngine.DataSpace.CompilationErrorDelegate(ds_CalculationError);
                currentDocument.Data.ExtendedCompilationError -= new CyraVex.DataEngine.DataSpace.ExtendedCompilationErrorDelegate(ds_ExtendedCompilationError);
            }
            // The lists, cube and mini modeler drop their document references before the documents
            // are disposed below.
            listAll.Document = null;
            listRows.Document = null;
            listColumns.Document = null;
            listMeasures.Document = null;
            listHidden.Document = null;
            if (cube != null)
                cube.Document = null;
            // The field is cleared directly rather than through the property, so neither
            // SaveCubeSettings nor a relayout runs against a data space that is being released.
            currentDocument = null;
            miniModeler.Document = null;
            // Clearing the combo here lets the next MeasureSelector pass start from an empty list.
            tsMeasureSpaces.Items.Clear();
            if (cubeDocuments != null)
            {
                // Each document is disposed and its slot nulled, then the array itself is
                // released. cubeDocuments stays null until SetDataSpace builds a new one.
                for (int t = 0; t < cubeDocuments.Length; t++)
                {
                    cubeDocuments[t].Dispose();
                    cubeDocuments[t] = null;
                }
                cubeDocuments = null;
            }
            
            //free undo&redo button
            toolUndo.Enabled = false;
            // The navigation history belonged to the old documents; RefreshUndoRedoState turns
            // these buttons on again once the cube has steps.
            toolRedo.Enabled = false;
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // dimensionPopup is created first in InitializeComponent, so a non-null value shows
            // the children exist. Every handler attached there is detached before its control is
            // disposed.
            if (disposing && (dimensionPopup != null))
            {
                // Handlers are removed with new delegate instances. This works because delegates
                // compare equal when they wrap the same method on the same target.
                generalProps.OnApply -= new ColumnProps.ApplyPropsDelegate(generalProps_OnApply);
                generalProps.Dispose();
                columnProps.OnApply -= new ColumnProps.ApplyPropsDelegate(columnProps_OnApply);
                columnProps.Dispose();

                listRows.Dispose();
                listColumns.Dispose();
                listMeasures.Dispose();
                listAll.Dispose();
                listHidden.Dispose();

                // Both popups were attached to the same Closing handler.
                dimensionPopup.Closing -= new ToolStripDropDownClosingEventHandler(popupFilter_Closing);
                dimensionPopup.Dispose();
                conditionalPopup.Closing -= new ToolStripDropDownClosingEventHandler(popupFilter_Closing);
                conditionalPopup.Dispose();                

                // The mini modeler forwards popups, drops and double clicks to the same handlers
                // that the lists and the cube use.
                miniModeler.OnDimensionPopup -= new Cube.DimensionPopupDelegate(cube_OnDimensionPopup);
                miniModeler.OnDragDropApply -= new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
                miniModeler.DoubleClick -= new EventHandler(miniModeler_DoubleClick);
                miniModeler.Dispose();               

                listRows.ApplyOnDrop -= new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
                listColumns.ApplyOnDrop -= new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
                listMeasures.ApplyOnDrop -= new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
                listAll.ApplyOnDrop -= new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
                listHidden.ApplyOnDrop -= new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);

                listRows.ApplyColumnDblClick -= new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
                listColumns.ApplyColumnDblClick -= new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
                listMeasures.ApplyColumnDblClick -= new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
                listAll.ApplyColumnDblClick -= new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
                listHidden.ApplyColumnDblClick -= new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);

                listRows.ActiveColumnContext -= new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
                listColumns.ActiveColumnContext -= new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
                listMeasures.ActiveColumnContext -= new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
                listAll.ActiveColumnContext -= new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
                
                listAll.Dispose();
                listRows.Dispose();
                listColumns.Dispose();
                listMeasures.Dispose();
                listHidden.Dispose();

                // Tool strip items are unhooked one by one, matching the subscriptions made in
                // InitializeMenu.
                CubeToolStrip.ItemClicked -= new ToolStripItemClickedEventHandler(CubeToolStrip_ItemClicked);
                tsMeasureSpaces.SelectedIndexChanged -= new EventHandler(tsMeasureSpaces_SelectedIndexChanged);
                toolHorizontal.ButtonClick -= new EventHandler(toolRoller_ButtonClick);
                toolHorizontal.DropDownOpening -= new EventHandler(toolRoller_DropDownOpening);
                toolVertical.ButtonClick -= new EventHandler(toolRoller_ButtonClick);
                toolVertical.DropDownOpening -= new EventHandler(toolRoller_DropDownOpening);
                tsDesignerBtn.Click -= new EventHandler(tsDesignerBtn_Click);
                tsViewColorSchema.DropDownItemClicked -= new ToolStripItemClickedEventHandler(tsViewColorSchema_DropDownItemClicked);
                tsDesignerView.DropDownOpening -= new EventHandler(tsDesignerView_DropDownOpening);
                tsViewByHierarchy.Click -= new EventHandler(tsChangeDesignerView_Click);
                tsViewByUser.Click -= new EventHandler(tsChangeDesignerView_Click);
                tsViewByType.Click -= new EventHandler(tsChangeDesignerView_Click);
                toolAdvanced.DropDownOpening -= new EventHandler(toolAdvance_DropDownOpening);
                toolNumeric.Click -= new EventHandler(toolAddCalculated_Click);
                toolText.Click -= new EventHandler(toolAddCalculated_Click);
                toolActiveRank.Click -= new EventHandler(toolActiveColumn_Click);
                toolActivePareto.Click -= new EventHandler(toolActiveColumn_Click);
                toolActiveRange.Click -= new EventHandler(toolActiveColumn_Click);
                toolActiveMedian.Click -= new EventHandler(toolActiveColumn_Click);
                toolVectorColumn.Click -= new EventHandler(toolVectorColumn_Click);
                toolPlugIn.DropDownOpening -= new EventHandler(toolExport_Click);
                toolCentralPoint.Click -= new EventHandler(toolExcelExport_Click);
                toolCentralPointFree.Click -= new EventHandler(toolExcelExport_Click);
                toolCSV.Click -= new EventHandler(toolDataExport);
                toolXLSExport.Click -= new EventHandler(toolXLS_Click);
                toolXLSImport.Click -= new EventHandler(toolXLSImport_Click);
                toolViews.DropDownOpening -= new EventHandler(toolViews_DropDownOpening);
                toolCube.Click -= new EventHandler(toolCube_Click);
                toolMixed.Click -= new EventHandler(toolCube_Click);
                toolLinear.Click -= new EventHandler(toolCube_Click);
                toolArea.Click -= new EventHandler(toolCube_Click);
                toolBubble.Click -= new EventHandler(toolCube_Click);
                toolPerformance.Click -= new EventHandler(toolCube_Click);
                toolPie.Click -= new EventHandler(toolCube_Click);
                toolLegend.Click -= new EventHandler(toolLegend_Click);
                toolLabels.Click -= new EventHandler(toolLabels_Click);
                toolRelative.Click -= new EventHandler(toolRelative_Click);
                toolEvenOddFields.Click -= new EventHandler(toolEvenOdd_Click);
                toolForceAxis.Click -= new EventHandler(toolForceAxis_Click);
                toolSwap.Click -= new EventHandler(toolSwap_Click);
                toolResetZoom.Click -= new EventHandler(toolResetZoom_Click);
                editMode.ButtonClick -= new EventHandler(editMode_ButtonClick);
                editMode.DropDownOpening -= new EventHandler(editMode_DropDownOpening);
                editMode.DropDownItemClicked -= new ToolStripItemClickedEventHandler(editMode_DropDownItemClicked);
                toolFilter.DropDownOpening -= new EventHandler(toolFilter_DropDownOpening);
                toolReset.Click -= new EventHandler(toolReset_Click);
                toolFilterCopy.Click -= new EventHandler(toolFilterCopy_Click);
                toolFilterPaste.Click -= new EventHandler(toolFilterPaste_Click);
                toolEditContext.Click -= new EventHandler(toolEditContext_Click);
                toolAppearance.Click -= new EventHandler(toolContextElement_Click);
                toolSignals.Click -= new EventHandler(toolContextElement_Click);
                toolCalculations.Click -= new EventHandler(toolContextElement_Click);
                toolDelete.Click -= new EventHandler(toolDelete_Click);
                toolNumeric2.Click -= new EventHandler(toolCalculationInplace_Click);
                toolText2.Click -= new EventHandler(toolCalculationInplace_Click);
                toolActiveRank2.Click -= new EventHandler(toolActiveColumnInplace_Click);
                toolActivePareto2.Click -= new EventHandler(toolActiveColumnInplace_Click);
                toolActiveRange2.Click -= new EventHandler(toolActiveColumnInplace_Click);
                toolActiveMedian2.Click -= new EventHandler(toolActiveColumnInplace_Click);

                panelDesigner.DragOver -= new DragEventHandler(panelDesigner_DragOver);
                panelDesigner.Dispose();

                // Both tab controls are unhooked from their selection handlers, and tabMain from
                // its resize and visibility handlers, before tabMain is disposed.
                tabDocuments.OnSelectedTab -= new TabPageControl.SelectionTabDelegate(tabDocuments_OnSelectedTab);
                tabMain.OnSelectedTab -= new TabPageControl.SelectionTabDelegate(tabMain_OnSelectedTab);
                tabMain.Resize -= new EventHandler(tabMain_Resize);
                tabMain.VisibleChanged -= new EventHandler(tabMain_VisibleChanged);
                tabMain.Dispose();

                toolAppearance.Tag = null;
                toolAppearance.Dispose();
                toolSignals.Tag = null;
                toolSignals.Dispose();
                toolCalculations.Tag = null;
                toolCalculations.Dispose();

                // Undo and redo share toolUndo_DropDownItemClicked, so both buttons unhook that
                // same method.
                toolUndo.ButtonClick -= new EventHandler(toolUndo_ButtonClick);
                toolUndo.DropDownOpening -= new EventHandler(toolUndo_DropDownOpening);
                toolUndo.DropDownItemClicked -= new ToolStripItemClickedEventHandler(toolUndo_DropDownItemClicked);
                toolUndo.Dispose();
                toolRedo.ButtonClick -= new EventHandler(toolRedo_ButtonClick);
                toolRedo.DropDownOpening -= new EventHandler(toolRedo_DropDownOpening);
                toolRedo.DropDownItemClicked -= new ToolStripItemClickedEventHandler(toolUndo_DropDownItemClicked);
                toolRedo.Dispose();

                // Both are created only after the first error, so either may still be null here.
                if (logViewer != null)
                    logViewer.Dispose();

                if (logSplitter != null)
                    logSplitter.Dispose();

                // The cube raises column clicks, measure clicks and popup requests into this
                // control; those are detached before it is disposed.
                if (cube != null)
                {
                    cube.OnColumnClick -= new Cube.ColumnClickDelegate(cube_OnColumnDblClick);
                    cube.OnMeasureClick -= new Cube.ColumnClickDelegate(cube_OnColumnDblClick);
                    cube.OnDimensionPopup -= new Cube.DimensionPopupDelegate(cube_OnDimensionPopup);
                    cube.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region language common
        /// <summary>
        /// Pulls every visible string from the assembly's resources by key. It can be called again
        /// to relabel the control, because it only overwrites texts and the texts of existing combo
        /// items.
        /// </summary>
        public void Localize()
        {
            Assembly myself = Assembly.GetExecutingAssembly();
            tsMeasureLabel.Text = Resources.Text.GetLocal(myself, "icd.MeasureSpace");
            tsDesignerBtn.Text = Resources.Text.GetLocal(myself, "icd.DesignSwitch");
            tsDesignerView.Text = Resources.Text.GetLocal(myself, "icd.DesignView");
            tsViewByHierarchy.Text = Resources.Text.GetLocal(myself, "icd.ViewHierarchy");
            tsViewColorSchema.Text = Resources.Text.GetLocal(myself, "ColorSchema");
            // Six colour schema items exist (tags 0 to 5 in InitializeMenu), keyed Color0 to
            // Color5.
            for (int t = 0; t < 6; t++)
                tsViewColorSchema.DropDownItems[t].Text = Resources.Text.GetLocal(myself, "Color" + t);
            tsViewByType.Text = Resources.Text.GetLocal(myself, "icd.ViewType");
            tsViewByUser.Text = Resources.Text.GetLocal(myself, "icd.ViewUser");
            toolAdvanced.Text = Resources.Text.GetLocal(myself, "Advanced");
            toolActivePareto2.Text = toolActivePareto.Text = Resources.Text.GetLocal(myself, "AddPareto");
            toolActiveRange2.Text = toolActiveRange.Text = Resources.Text.GetLocal(myself, "AddRange");
            toolActiveRank2.Text = toolActiveRank.Text = Resources.Text.GetLocal(myself, "AddRank");
            toolActiveMedian2.Text = toolActiveMedian.Text = Resources.Text.GetLocal(myself, "AddMedian");
            toolNumeric2.Text = toolNumeric.Text = Resources.Text.GetLocal(myself, "NumItem");
            toolText2.Text = toolText.Text = Resources.Text.GetLocal(myself, "TxtItem");
            toolReferentColumn.Text = Resources.Text.GetLocal(myself, "AddReferential");
            toolVectorColumn.Text = Resources.Text.GetLocal(myself, "AddVector");
            toolHorizontal.Text = Resources.Text.GetLocal(myself, "HorizDesc");
            toolVertical.Text = Resources.Text.GetLocal(myself, "VertDesc");
            toolPlugIn.ToolTipText = Resources.Text.GetLocal(myself, "PlugIn");
            toolXLSImport.Text = Resources.Text.GetLocal(myself, "ImpXLS");
            toolCSV.Text = Resources.Text.GetLocal(myself, "ExportCSV");
            toolXLSExport.Text = Resources.Text.GetLocal(myself, "ExpXLS");
            toolUndo.Text = Resources.Text.GetLocal(myself, "Undo");
            toolRedo.Text = Resources.Text.GetLocal(myself, "Redo");
            toolFilter.ToolTipText = Resources.Text.GetLocal(myself, "FilterOps");
            toolFilterCopy.Text = Resources.Text.GetLocal(myself, "FilterCopy");
            toolFilterPaste.Text = Resources.Text.GetLocal(myself, "FilterPaste");
            toolReset.Text = Resources.Text.GetLocal(myself, "ClearNavigation");
            toolCube.Text = Resources.Text.GetLocal(myself, "Ctrl1");
            toolMixed.Text = Resources.Text.GetLocal(myself, "Ctrl2");
            toolLinear.Text = Resources.Text.GetLocal(myself, "Ctrl6");
            toolArea.Text = Resources.Text.GetLocal(myself, "Ctrl7");
            toolBubble.Text = Resources.Text.GetLocal(myself, "Ctrl3");
            toolPerformance.Text = Resources.Text.GetLocal(myself, "Ctrl4");
            toolPie.Text = Resources.Text.GetLocal(myself, "Ctrl5");
            toolResetZoom.Text = Resources.Text.GetLocal(myself, "resetScale");
            toolLabels.Text = Resources.Text.GetLocal(myself, "toolLabels");
            toolLegend.Text = Resources.Text.GetLocal(myself, "toolLegend");
            toolSwap.Text = Resources.Text.GetLocal(myself, "swap");
            toolForceAxis.Text = Resources.Text.GetLocal(myself, "EnforceAxis");
            toolRelative.Text = Resources.Text.GetLocal(myself, "RelValues");
            toolEvenOddFields.Text = Resources.Text.GetLocal(myself, "EvenOddFields");
            toolAppearance.Text = Resources.Text.GetLocal(myself, "icd.ColProps");
            toolSignals.Text = Resources.Text.GetLocal(myself, "icd.Signals");
            toolCalculations.Text = Resources.Text.GetLocal(myself, "icd.Calc");
            toolDelete.Text = Resources.Text.GetLocal(myself, "DelActive");
            lblRow.Text = Resources.Text.GetLocal(myself, "icd.Rows");
            lblColumn.Text = Resources.Text.GetLocal(myself, "icd.Columns");
            lblMeasure.Text = Resources.Text.GetLocal(myself, "icd.Measures");
            lblAccessible.Text = Resources.Text.GetLocal(myself, "icd.Accessible");
            lblHidden.Text = Resources.Text.GetLocal(myself, "Hidden");
            lblNavigation.Text = Resources.Text.GetLocal(myself, "NaviInfo");
            toolChartSettings.Text = Resources.Text.GetLocal(myself, "ChartSettings");
            tabMain.Tabs[0].Text = Resources.Text.GetLocal(myself, "icd.Design");
            tabMain.Tabs[4].Text = Resources.Text.GetLocal(myself, "icd.Global");
            tabMain.Tabs[1].Text = Resources.Text.GetLocal(myself, "icd.ColProps");
            tabMain.Tabs[2].Text = Resources.Text.GetLocal(myself, "icd.Signals");
            tabMain.Tabs[3].Text = Resources.Text.GetLocal(myself, "icd.Calc");
            // Index 0 means measures laid out in columns and index 1 means measures in rows.
            // cmbMeasure_SelectedIndexChanged and LoadDesigner rely on that order, so only the
            // texts are replaced.
            cmbMeasure.Items[0] = Resources.Text.GetLocal(myself, "icd.ShowInCol");
            cmbMeasure.Items[1] = Resources.Text.GetLocal(myself, "icd.ShowInRow");

            // Both sort combos share the same four captions; the selected index becomes the
            // SortingMode of listAll or listHidden.
            cmbHidden.Items[0] = cmbSort.Items[0] = Resources.Text.GetLocal(myself, "icd.Sort0");
            cmbHidden.Items[1] = cmbSort.Items[1] = Resources.Text.GetLocal(myself, "icd.Sort1");
            cmbHidden.Items[2] = cmbSort.Items[2] = Resources.Text.GetLocal(myself, "icd.Sort2");
            cmbHidden.Items[3] = cmbSort.Items[3] = Resources.Text.GetLocal(myself, "icd.Sort3");

            // Rewrites the static Cube.aggregateFunctions array in place, so every Cube sees the
            // change. Empty entries stay empty and keep their slots, so each localized name stays
            // at its function's index.
            for (int t = 0; t < Cube.aggregateFunctions.Length; t++)
                if (Cube.aggregateFunctions[t].Length > 0)
                    Cube.aggregateFunctions[t] = Resources.Text.GetLocal(myself, "icd.Agr" + t);

            toolFormularz.Text = Resources.Text.GetLocal(myself, "ExcelForm");
            toolCentralPoint.Text = Resources.Text.GetLocal(myself, "ExcelImp");
            toolCentralPointFree.Text = Resources.Text.GetLocal(myself, "ExportNotMerge");
            editMode.ToolTipText = Resources.Text.GetLocal(myself, "calcNow");
            editMode.DropDownItems[0].Text = Resources.Text.GetLocal(myself, "calcAuto");
            editMode.DropDownItems[1].Text = Resources.Text.GetLocal(myself, "calcManual");
            // The debug item exists only when InitializeMenu added a separator at index 2 and the
            // item at index 3; the count check guards that index.
            if (editMode.DropDownItems.Count > 3)
                editMode.DropDownItems[3].Text = Resources.Text.GetLocal(myself, "debugTool");
        }
        #endregion

        #region Data Layout
        /// <summary>
        /// Returns the field itself, not a copy. It is null before SetDataSpace has been given a
        /// data space, and again after FreeAllObjects.
        /// </summary>
        public CubeDocument[] CubeDocuments
        {
            get
            {
                return cubeDocuments;
            }
        }

        public CubeDocument CurrentDocument
        {
            get
            {
                return currentDocument;
            }
            set
            {
                // Re-entry from the selector events below arrives here with the same value and
                // stops at this check.
                if (value != currentDocument)
                {
                    // Commits any open cell editor to the document being left. The cube then saves
                    // its settings while it still holds that document.
                    if (currentDocument != null)
                        cube.ApplyEditor();
                    cube.SaveCubeSettings();
                    currentDocument = value;
                    // A measure with no loaded columns cannot be shown. It becomes null, which
                    // also disables the tool strip and hides the mini modeler.
                    if ((currentDocument != null) && (currentDocument.Measure.LoadedColumns <= 0))
                        currentDocument = null;
                    ManageToolStrip(currentDocument != null);
                    // The cube must get the new document before LoadDesigner runs. LoadDesigner
                    // ends in RefreshToolbar, which pushes the document's view type into the cube.
                    cube.Document = currentDocument;
                    LoadDesigner();

                    // The mini modeler is handed the element collections of listAll, listColumns
                    // and listRows after LoadDesigner has filled them.
                    miniModeler.Document = currentDocument;
                    miniModeler.HeaderElement = listAll.ListElements;
                    miniModeler.ColumnElement = listColumns.ListElements;
                    miniModeler.RowElement = listRows.ListElements;
                    if (OnDocumentChange != null)
                        OnDocumentChange(this, currentDocument);

                    // Brings the visible selector in line with the new document. Assigning the
                    // combo item or the active tab can raise the selector's own event; that calls
                    // this setter again with the same value, which returns at once.
                    switch (measureSelector)
                    {
                        case MeasureSelectorEnum.Combo:
                            if (tsMeasureSpaces.SelectedItem != currentDocument)
                                tsMeasureSpaces.SelectedItem = currentDocument;
                            break;

                        case MeasureSelectorEnum.Tabs:
                            if ((tabDocuments.ActiveTab != null) && (tabDocuments.ActiveTab.Tag != currentDocument))
                            {
                                foreach (TabPageItem t in tabDocuments.Tabs)
                                    if (t.Tag == currentDocument)
                                    {
                                        tabDocuments.ActiveTab = t;
                                        break;
                                    }
                            }
                            break;
                    }
                    // Repaints everything and gives keyboard focus to the cube.
                    Refresh();
                    cube.Focus();
                }
            }
        }

        public MeasureSelectorEnum MeasureSelector
        {
            get
            {
                return measureSelector;
            }
            set
            {
                measureSelector = value;
                // Without documents only the choice is stored; SetDataSpace assigns the property
                // again once documents exist.
                if (cubeDocuments != null)
                {
                    tsMeasureSpaces.Items.Clear();
                    tabDocuments.Tabs.Clear();
                    switch (value)
                    {
                        case MeasureSelectorEnum.Combo:
                            // Hidden documents are left out, so combo positions differ from
                            // positions in cubeDocuments. Example: documents A (hidden), B and C
                            // with C current give the items B and C and selectedTab 1. With no
                            // current document, the first visible item, index 0, is chosen.
                            int selectedTab = -1;

                            for (int t = 0; t < cubeDocuments.Length; t++)
                            {
                                CubeDocument test = cubeDocuments[t];
                                if (test.Visible)
                                {
                                    tsMeasureSpaces.Items.Add(test);
                                    if (currentDocument == test)
                                        selectedTab = tsMeasureSpaces.Items.Count - 1;
                                }
                            }
                            if (selectedTab < 0)
                                selectedTab = 0;
                            // With no visible document nothing is shown. Otherwise selecting an
                            // index raises SelectedIndexChanged, whose handler sets
                            // CurrentDocument.
                            if (tsMeasureSpaces.Items.Count <= 0)
                                CurrentDocument = null;
                            else
                                tsMeasureSpaces.SelectedIndex = selectedTab;
                            break;

                        case MeasureSelectorEnum.Tabs:
                            // Same selection rule as the combo: one tab per visible document, the
                            // current document's tab when it has one, otherwise the first tab.
                            TabPageItem selectedItem = null;

                            for (int t = 0; t < cubeDocuments.Length; t++)
                            {
                                CubeDocument test = cubeDocuments[t];
                                if (test.Visible)
                                {
                                    TabPageItem ti = new TabPageItem(test.ToString());
                                    ti.Tag = test;
                                    tabDocuments.Tabs.Add(ti);
                                    if (currentDocument == test)
                                        selectedItem = ti;
                                }
                            }
                            if ((selectedItem == null) && (tabDocuments.Tabs.Count > 0))
                                selectedItem = tabDocuments.Tabs[0];

                            if (selectedItem == null)
                                CurrentDocument = null;
                            else
                                tabDocuments.ActiveTab = selectedItem;
                            tabDocuments.Invalidate();
                            break;
                        case MeasureSelectorEnum.None: { break; }
                    }
                    // Only the active selector is shown; None hides both.
                    tsMeasureSpaces.Visible = (value == MeasureSelectorEnum.Combo);
                    tsMeasureLabel.Visible = (value == MeasureSelectorEnum.Combo);
                    tabDocuments.Visible = (value == MeasureSelectorEnum.Tabs);
                    // The document tab strip's height changes the top edge at which tabMain_Resize
                    // places the designer pages.
                    tabMain_Resize(null, new EventArgs());
                }
            }
        }
        
        /// <summary>
        /// Reads as true while there is no cube; setting it without a cube does nothing.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return ((cube == null) || cube.ReadOnly);
            }
            set
            {
                if (cube != null)
                {
                    cube.ReadOnly = value;
                    // The toolFormularz drop-down, with its XLS export and import items, is
                    // enabled only when the cube is not read-only.
                    toolFormularz.Enabled = !value;
                }
            }
        }
        #endregion

        #region global ui layout
        /// <summary>
        /// Showing hidden columns adds a fifth list. tabMain_Resize then divides the width by five
        /// and uses DESIGNER_LONG as the minimum width.
        /// </summary>
        public bool ShowHidden
        {
            get
            {
	            return showHidden;
            }
            set
            {
	            // Only a real change toggles the list, its combo and label, informs the column
	            // editor and triggers relayout.
	            if (showHidden != value)
                {
                    showHidden = value;
                    listHidden.Visible = value;
                    cmbHidden.Visible = value;
                    lblHidden.Visible = value;
                    if (columnProps != null)
                        columnProps.ShowHidden = value;
                    tabMain_Resize(null, new EventArgs());
                }
            }
        }

        public bool Design
        {
            get
            {
	            return design;
            }
            set
            {                
                // Layout is suspended while several children change visibility and bounds, then
                // resumed once at the end.
                this.SuspendLayout();
                design = value;
                tsDesignerView.Enabled = design;
                toolAdvanced.Enabled = design;
                tsDesignerView.Enabled = design;
                if (value)
                {
                    // Entering design always opens the Designer tab, whatever tab was active
                    // before.
                    Mode = DesignerMode.Composer;
                    panelDesigner.Visible = true;
                    designerSplitter.Visible = true;
                    designerSplitter.SplitControlVisible = true;
                    // Sending the tool strip to the back of the z-order makes WinForms dock it
                    // first. It therefore stays above tabMain and the splitter that has just
                    // become visible.
                    this.CubeToolStrip.SendToBack();
                }
                else
                {
                    // Leaving design hides all three page controls, because the mode may still
                    // name a column or summary page.
                    panelDesigner.Visible = false;
                    columnProps.Visible = false;
                    generalProps.Visible = false;
                    designerSplitter.Visible = false;
                    designerSplitter.SplitControlVisible = false;
                }
                tabMain_Resize(null, new EventArgs());
                // The cube's height is set to the space left below the designer splitter.
                if (cube != null)
                    cube.SetBounds(0, 0, 0, this.Height - designerSplitter.Bottom, BoundsSpecified.Height);
                this.ResumeLayout();
            }
        }

        private DesignerMode Mode
        {
            set
            {
                mode = value;
                switch (mode)
                {
                    case DesignerMode.Composer:
                        // Composer also covers a missing active tab. The other cases compare
                        // against the active tab's ID. Each case switches only when a different
                        // tab is active, so assigning the current mode again causes no repaint.
                        if ((tabMain.ActiveTab == null) || (tabMain.ActiveTab.ID != TAB_COMPOSER))
                        {
                            tabMain.ActiveTab = tabMain.Tabs[0];
                            tabMain.Refresh();
                        }
                        break;

                    case DesignerMode.Column:
                        if (tabMain.ActiveTab.ID != TAB_COLUMNS)
                        {
                            tabMain.ActiveTab = tabMain.Tabs[1];
                            tabMain.Refresh();
                        }
                        break;

                    case DesignerMode.Highlights:
                        if (tabMain.ActiveTab.ID != TAB_SIGNAL)
                        {
                            tabMain.ActiveTab = tabMain.Tabs[2];
                            tabMain.Refresh();
                        }
                        break;

                    case DesignerMode.Dynamic:
                        if (tabMain.ActiveTab.ID != TAB_CALCS)
                        {
                            tabMain.ActiveTab = tabMain.Tabs[3];
                            tabMain.Refresh();
                        }
                        break;

                    case DesignerMode.Summary:
                        if (tabMain.ActiveTab.ID != TAB_GENERAL)
                        {
                            tabMain.ActiveTab = tabMain.Tabs[4];
                            tabMain.Refresh();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Write-only: shows or hides the toolPlugIn export drop-down.
        /// </summary>
        public bool ShowExportToExcel
        {
            set
            {
                toolPlugIn.Visible = value;
            }
        }

        public bool MergeToolStrip
        {
            get
            {
                return mergeToolStrip;
            }
            set
            {
                // The assignment inside the condition stores the flag and picks the grip style in
                // one step; the grip is hidden while the strip is merged elsewhere.
                CubeToolStrip.GripStyle = (mergeToolStrip = value) ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
                // Re-adding the strip appends it to Controls. That puts it at the back of the
                // z-order, so it docks first and sits at the top.
                if (value)
                    Controls.Remove(CubeToolStrip);
                else
                    Controls.Add(this.CubeToolStrip);
            }
        }
        
        /// <summary>
        /// Acts only when the mini modeler's visibility differs from the requested state. Turning
        /// everything off first leaves design mode, so no designer page stays shown without a
        /// document.
        /// </summary>
        private void ManageToolStrip(bool enabled)
        {
            if (miniModeler.Visible != enabled)
            {
                if (!enabled)
                    Design = false;
                CubeToolStrip.Enabled = enabled;
                miniModeler.Visible = enabled;
            }
        }
        #endregion

        #region perspective control
        /// <summary>
        /// Same as the two-argument form with no measure preselected.
        /// </summary>
        public bool SetDataSpace(DataSpace dataSpace)
        {
            return SetDataSpace(dataSpace, null);
        }

        public bool SetDataSpace(DataSpace dataSpace, string measureName)
        {
            // Previous documents and handlers are released first, for a null data space as well.
            FreeAllObjects();
            
            if (dataSpace == null)
            {
                // With no data space, the tool strip and both selectors are emptied and the cube
                // is hidden; the call reports false.
                ManageToolStrip(false);
                tsMeasureSpaces.Items.Clear();
                tabDocuments.Tabs.Clear();
                tabDocuments.ActiveTab = null;
                if (columnProps != null)
                    columnProps.SetColumnEditor(null);
                // CurrentDocument is cleared through the setter, so the lists, the mini modeler
                // and OnDocumentChange listeners all see null.
                if (cube != null)
                {
                    CurrentDocument = null;
                    cube.Visible = false;
                }
                return false;
            }
            else
            {
                // The tool strip is enabled only when the data space has at least one loaded
                // measure.
                ManageToolStrip(dataSpace.LoadedMeasures > 0);
                CubeDocument selectedDocument = null;

                // A document is built for every loaded measure, visible or not. The one whose
                // measure name equals measureName is kept for selection.
                cubeDocuments = new CubeDocument[dataSpace.LoadedMeasures];

                for (int t = 0; t < dataSpace.LoadedMeasures; t++)
                {
                    CubeDocument document = cubeDocuments[t] = new CubeDocument(dataSpace, t);
                    if (document.Measure.Name == measureName)
                        selectedDocument = document;
                }
                // AssignDataSpace hooks up error reporting and compiles formulas if no evaluator
                // exists yet. Navigation is cleared because it belonged to the previous documents.
                AssignDataSpace(dataSpace);
                cube.ClearNavigation();
                
                // A preselected document goes through the setter. Otherwise only the field is
                // cleared, and the MeasureSelector pass below picks the first visible document
                // through the combo's selection event.
                if (selectedDocument != null)
                    CurrentDocument = selectedDocument;
                else
                    currentDocument = null;
                // Assigning the current value again rebuilds the selector items for the new
                // documents.
                MeasureSelector = measureSelector;
                cube.Visible = true;
                return true;
            }
        }

        public bool PerspectiveLoad(XmlReader xml)
        {
            return PerspectiveLoad(xml, null, true, true);
        }

        public bool PerspectiveLoad(XmlReader xml, string measureName)
        {
            return PerspectiveLoad(xml, measureName, true, true);
        }
        
        public bool PerspectiveLoad(XmlReader xml, string measureName, bool applyColumnFilter, bool applyDimensionFilter)
        {
            // Nothing can be loaded before SetDataSpace has created documents.
            if ((xml == null) || (cubeDocuments == null) || (cubeDocuments.Length == 0))
                return false;

            CubeDocumentBase documentBase = null;
            // With a measure name, only that document takes its layout from the XML; the other
            // documents are saved below and restored after the load. If the named document is not
            // visible, the whole load returns false. An unknown name leaves documentBase null.
            if (measureName != null)
            {                
                //test input parametrs for single measure export/import
                foreach (CubeDocumentBase d in cubeDocuments)
	            {
                    if (d.Measure.Name == measureName)
                    {
                        if (!d.Visible)
                            return false;
                        documentBase = d;
                    }
	            }
                // The load works on the current document: with none shown (the first measure
                // space has no columns), the named one is shown.
                if (currentDocument == null)
                    CurrentDocument = (CubeDocument)documentBase;
            }

            // Cube settings are saved before the documents are rebuilt. Snapshots of the other
            // documents must be taken before PureCubeDesignerFromColumns, which calls Pure on the
            // data space and on every document.
            if (cube != null)
                cube.SaveCubeSettings();

            //append additional spaces
            List<byte[]> perspectiveList = SaveAdditionalPerspectives(measureName);

            //refreshnij struktury danych
            PureCubeDesignerFromColumns();            
            try
            {
                // The wait cursor is reset on both the success path and the failure path.
                Cursor = Cursors.WaitCursor;
                if (xml != null)
                    ApplyPerspective(xml, applyColumnFilter, applyDimensionFilter);
                else if (documentBase != null)
                    documentBase.ResetToDefaultSettings();
                
                // Snapshots of the other documents are applied after the file, so for those spaces
                // any CubeSpace element in the XML is overwritten by their state from before the
                // load. Filters are not part of the snapshots.
                LoadAdditionalPerspective(perspectiveList);
                // Rebuilds the lists, compiles and applies header collapsing. When a name was
                // given, collapsing is limited to that document.
                ApplyLoadedSchema(documentBase);
                if (cube.Document != null)
                {
                    // The filter is applied to the shown document's data, then the document is
                    // handed to the cube again so the cube's Document setter works on the filtered
                    // data.
                    cube.Document.Data.ApplyFilter();
                    cube.Document = cube.Document;
                }
                Cursor = Cursors.Default;
                return true;
            }
            catch
            {
                // Any exception makes the load report false; documents may then hold part of the
                // new layout.
                Cursor = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Reads forward until the end of the enclosing layout element. A CubeColumn element
        /// without a Status attribute is a column of the data space; one with a Status is a dynamic
        /// column created here. A CubeSpace element goes to the document whose measure name equals
        /// its Name attribute; elements for unknown spaces are skipped.
        /// </summary>
        private void ApplyPerspective(XmlReader xml, bool applyColumnFilter, bool applyDimensionFilter)
        {
            while (xml.Read())
            {
                if (xml.IsStartElement())
                {
                    string name = xml.Name;
                    switch (name)
                    {
                        case "CubeColumn":
                            string attr = xml.GetAttribute("Status");
                            if (attr == null)
                                LoadOriginalColumn(xml);
                            else
                                LoadDynamicColumn(xml);
                            break;

                        case "CubeSpace":
                            string documentName = xml.GetAttribute("Name");
                            foreach (CubeDocumentBase doc in cubeDocuments)
                            {
                                if ((doc != null) && (documentName == doc.Measure.Name))
                                {
                                    // The document reads its part of the element from the same
                                    // reader, so reading resumes after whatever it consumed.
                                    doc.Deserialize(xml, applyColumnFilter, applyDimensionFilter);
                                    break;
                                }
                            }
                            break;
                    }
                }
                else if ((xml.Name == XML_TAG_CUBE_LAYOUT) || (xml.Name == XML_TAG_CUBE_LAYOUT_OLD))
                    break;
            }
        }

        /// <summary>
        /// Serializes, without filters, every visible document other than the named one, provided
        /// it has columns and its last column is not Deactive. Each goes into its own UTF-8
        /// CubeLayout element in memory. With a null name the list stays empty, so a full load
        /// restores nothing afterwards.
        /// </summary>
        private List<byte[]> SaveAdditionalPerspectives(string measureName)
        {
        	List<byte[]> perspectiveList = new List<byte[]>();
            if (measureName != null)
            {
                foreach (CubeDocument d in cubeDocuments)
	            {
                    if (d.Visible && (d.Measure.Name != measureName) && (d.cubeColumn.Count > 0) && 
                        d.cubeColumn[d.cubeColumn.Count - 1].Status != CubeColumn.CubeColumnStatusEnum.Deactive)
                    {
                        MemoryStream swap = new MemoryStream();
                        XmlTextWriter writer = new XmlTextWriter(swap, System.Text.Encoding.UTF8);

                        writer.WriteStartElement(XML_TAG_CUBE_LAYOUT);
                        d.Serialize(writer, false, false);
                        writer.WriteEndElement();
                        writer.Flush();

                        // ToArray still returns the written bytes after the stream is closed.
                        swap.Close();
                        perspectiveList.Add(swap.ToArray());
                    }
	            }
            }
            return perspectiveList;
        }

        /// <summary>
        /// Replays each snapshot through ApplyPerspective with filters off, in the order they were
        /// saved.
        /// </summary>
        private void LoadAdditionalPerspective(List<byte[]> list)
        {
            foreach (byte[] t in list)
            {
                MemoryStream memory = new MemoryStream(t);
                XmlTextReader xml = new XmlTextReader(memory);
                ApplyPerspective(xml, false, false);
                memory.Close();
            }
        }

        /// <summary>
        /// Resolves the Id through the current document's data space to the column's own measure,
        /// then deserializes into that measure document's column with the same Id. Nothing happens
        /// without a current document or when any step finds no match.
        /// </summary>
        private void LoadOriginalColumn(XmlReader xml)
        {
            if (currentDocument == null)
                return;
            string id = xml.GetAttribute("Id");
            int columnIndex = currentDocument.Data.ConvertNameToIndex(id);
            if (columnIndex >= 0)
            {
                String measureName = currentDocument.Data.Columns[columnIndex].Space.Name;
                foreach (CubeDocument document in cubeDocuments)
                {
                    if (document.Measure.Name == measureName)
                    {
                        foreach(CubeColumn column in document.cubeColumn)
                        {
                            if (column.Id == id)
                            {
                                column.Deserialize(xml);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the dynamic column described by the element in the document named by its Space
        /// attribute, preferring the current document, then lets the column read its settings.
        /// Deactive and Active both become active columns and keep the parsed status. A Calculated
        /// column is created with type value 0 before Deserialize runs. An unknown status or space
        /// creates nothing.
        /// </summary>
        private void LoadDynamicColumn(XmlReader xml)
        {
            // The Status attribute holds the enum's integer value.
            CubeColumn.CubeColumnStatusEnum type = (CubeColumn.CubeColumnStatusEnum)int.Parse(xml.GetAttribute("Status"));
            string measureName = xml.GetAttribute("Space");
            CubeDocument document = (measureName == currentDocument.Measure.Name) ? currentDocument : null;
            if (document == null)
            {
                foreach (CubeDocument doc in cubeDocuments)
                    if (doc.Measure.Name == measureName)
                    {
                        document = doc;
                        break;
                    }
            }
            if (document != null)
            {
                string id = xml.GetAttribute("Id");
                CubeColumn column = null;
                switch (type)
                {
                    case CubeColumn.CubeColumnStatusEnum.Deactive:
                    case CubeColumn.CubeColumnStatusEnum.Active:
                        column = document.AddActiveColumn(id);
                        if (column != null)
                            column.Status = type;
                        break;

                    case CubeColumn.CubeColumnStatusEnum.Calculated:
                        column = document.AddCalculatedColumn(id, (DataEngine.ColumnBase.ColumnType)0);
                        break;

                    case CubeColumn.CubeColumnStatusEnum.Referencial:
                        column = document.AddReferentialColumn(id);
                        break;

                    case CubeColumn.CubeColumnStatusEnum.Vector:
                        column = document.AddVectorColumn(id);
                        break;
                }
                if (column != null)
                    column.Deserialize(xml);
            }
        }

        /// <summary>
        /// CollapseHeaders is next step after prespective load
        /// </summary>
        public void CollapseHeaders(int horizontal, int vertical)
        {
            // Only records the request; ApplyCollaps applies it to the next document it processes
            // while the flag is set.
            applyCollapseHeader = true;
            defaultVertical = vertical;
            defaultHorizontal = horizontal;
        }

        /// <summary>
        /// Stores per-row header roll state in documentPlusTable. Bits 16 and up hold rolled row
        /// (horizontal) levels and bits 0 to 15 hold column (vertical) levels, one bit per level
        /// starting from the outermost. A negative result for an axis leaves that half of every
        /// row's value unchanged; otherwise that half is replaced.
        /// </summary>
        private void ApplyCollaps(CubeDocumentBase document)
        {
            if (applyCollapseHeader)
            {
                document.DefaultHorizontalRoll = defaultHorizontal;
                document.DefaultVerticalRoll = defaultVertical;
                applyCollapseHeader = false;
            }
            // Nothing changes when both defaults are negative.
            if ((document.DefaultHorizontalRoll >= 0) || (document.DefaultVerticalRoll >= 0))
            {
                int table_roll = 0;
                // The default is capped at count - 1. Example: DefaultHorizontalRoll 2 with four
                // row levels sets bits 16 and 17, giving 0x30000; a default of 5 with three levels
                // is capped to 2.
                int heights = (document.DefaultHorizontalRoll < document.horizontalCount) ? document.DefaultHorizontalRoll : document.horizontalCount - 1;
                // andMask keeps the old row half (0x7fff0000) only when the row result is
                // negative; otherwise the row bits are rebuilt from table_roll.
                int andMask = (heights >= 0) ? 0 : 0x7fff0000;
                int bitMask = 0x010000;
                for (int t = 0; t < heights; t++)
                {
                    table_roll |= bitMask;
                    bitMask <<= 1;
                }
                // The same is done for columns, starting from bit 0. Example: DefaultVerticalRoll
                // 1 with two column levels sets bit 0, so with the row example above table_roll
                // becomes 0x30001.
                heights = (document.DefaultVerticalRoll < document.verticalCount) ? document.DefaultVerticalRoll : document.verticalCount - 1;
                bitMask = 0x0001;
                for (int t = 0; t < heights; t++)
                {
                    table_roll |= bitMask;
                    bitMask <<= 1;
                }
                // A negative column result, from a negative default or from having no column
                // levels, keeps the low 16 bits of each row's old value.
                if (heights < 0)
                    andMask |= 0xffff;

                // The table is created on first use, with one entry per loaded row of the measure.
                if (document.documentPlusTable == null)
                    document.documentPlusTable = new int[document.Measure.LoadedRows];

                int[] rolls = document.documentPlusTable;
                // Every row gets the same new roll bits, merged with the parts that andMask keeps.
                for (int t = 0; t < rolls.Length; t++)
                    rolls[t] = (rolls[t] & andMask) | table_roll;
            }
        }

        /// <summary>
        /// Finishes a perspective load in a fixed order: the lists first, then formula compilation,
        /// then the per-document measure functions, then ComputeDeactiveColumn for every Deactive
        /// column, then header collapsing. Finally the cube is re-bound to the current document.
        /// </summary>
        private void ApplyLoadedSchema(CubeDocumentBase loadedDocument)
        {
            LoadDesigner();            
            CompileDataSpaceForDynamicColumns();
            // A document compiles its measure functions once if any of its columns has a formula
            // and External aggregation; the break leaves only the inner loop.
            foreach (CubeDocument d in cubeDocuments)
                foreach (CubeColumn c in d.cubeColumn)
                    if ((c.Column.Formula != null) && (c.Aggregation == AggregateFunction.External))
                    {
                        d.CompileFunctionsForMeasures();
                        break;
                    }
            
            foreach (CubeDocument d in cubeDocuments)
                foreach (CubeColumn c in d.cubeColumn)
                    if (c.Status == CubeColumn.CubeColumnStatusEnum.Deactive)
                        d.ComputeDeactiveColumn(c);

            // For a full load, a pending CollapseHeaders request is dropped and each document's
            // own default rolls are applied. For a single-measure load, only that document is
            // collapsed, using the pending request if there is one.
            if (loadedDocument == null)
                applyCollapseHeader = false;
            foreach (CubeDocument d in cubeDocuments)
                if ((loadedDocument == null) || (loadedDocument == d))
                    ApplyCollaps(d);

            // Re-binding the cube makes it pick up the rebuilt document.
            cube.Document = currentDocument;
            this.Refresh();
            cube.Focus();
        }

        /// <summary>
        /// check for dynamic columns on all spaces, and devine compilation
        /// </summary>
        private void CompileDataSpaceForDynamicColumns()
        {
            // Compilation is forced when any document has a Calculated column (the break leaves
            // only the inner loop), or when contextElement lies past the end of the current
            // document's column list. Otherwise CompileAll compiles only when no evaluator exists.
            bool needCompile = false;
            foreach (CubeDocument d in cubeDocuments)
            {
                foreach (CubeColumn c in d.cubeColumn)
                    if (c.Status == CubeColumn.CubeColumnStatusEnum.Calculated)
                    {
                        needCompile = true;
                        break;
                    }
            }
            if (!needCompile)
                if ((currentDocument != null) && ((contextElement >= 0) && (contextElement >= currentDocument.cubeColumn.Count)))
                    needCompile = true;
            CompileAll(needCompile);
        }

        public bool PerspectiveSave(XmlWriter xml)
        {
            return PerspectiveSave(xml, null, true, true);
        }

        public bool PerspectiveSave(XmlWriter xml, string measureName)
        {
            return PerspectiveSave(xml, measureName, true, true);
        }

        public bool PerspectiveSave(XmlWriter xml, string measureName, bool saveColumnFilter, bool saveDimensionFilter)
        {
            // Returns false before SetDataSpace has created documents.
            if ((xml == null) || (cubeDocuments == null) || (cubeDocuments.Length == 0))
                return false;

            // Writes one CubeLayout element with Version 1, inside which each visible document
            // serializes itself, or only the named one. Hidden documents are never saved.
            xml.WriteStartElement(XML_TAG_CUBE_LAYOUT);
            xml.WriteAttributeString(XML_TAG_CUBE_VERSION, "1");
            foreach (CubeDocument d in cubeDocuments)
                if (d.Visible)
                    if ((measureName == null) || (measureName == d.Measure.Name))
                        d.Serialize(xml, saveColumnFilter, saveDimensionFilter);
            
            // The full end tag is written even when no document matched, so the element is never
            // self-closed. The writer is flushed but not closed; the caller keeps ownership.
            xml.WriteFullEndElement();
            xml.Flush();
            return true;
        }

        /// <summary>
        /// Getters return null without a cube, and setters ignore null brushes, so a null value
        /// never replaces the cube's brush.
        /// </summary>
        public Brush CellBackBrush 
        { 
            get 
            { 
                if (cube == null)
                    return null;
                else
                    return cube.CellBackBrush; 
            } 
            set 
            {
                if ((cube != null) && (value != null))
                    cube.CellBackBrush = value; 
            } 
        }

        public Brush CellForeBrush
        {
            get
            { 
                if (cube == null) 
                    return null; 
                else return cube.CellForeBrush; 
            }
            set 
            { 
                if ((cube != null) && (value != null)) 
                    cube.CellForeBrush = value; 
            }
        }

        public Brush FalseCartesianBackBrush
        {
            get 
            {
                if (cube == null) 
                    return null; 
                else return cube.FalseCartesianBackBrush; 
            }
            set 
            { 
                if ((cube != null) && (value != null)) 
                    cube.FalseCartesianBackBrush = value; 
            }
        }
        #endregion

        #region cube designer
        /// <summary>
        /// SetDataSpace builds every document from the same DataSpace. Pure therefore runs once on
        /// the shared data, reached through the first document, and then once per document.
        /// </summary>
        private void PureCubeDesignerFromColumns()
        {
            cubeDocuments[0].Data.Pure();
            for (int t = 0; t < cubeDocuments.Length; t++)
                cubeDocuments[t].Pure();
        }

        /// <summary>
        /// Binds the list to the current document and moves the first count column indexes of table
        /// into it. Each one is taken out of listAll, which LoadDesigner has already filled.
        /// </summary>
        private void LoadListExtender(ListExtender list, int[] table, int count)
        {
            list.Document = currentDocument;
            if (currentDocument != null)
                for (int t = 0; t < count; t++)
                {
                    int targetColumn = table[t];
                    list.AddItem(targetColumn);
                    listAll.RemoveItem(targetColumn);
                }
        }

        /// <summary>
        /// Finds which list holds a column, and its position, searching rows, columns, measures,
        /// available and then hidden. Rows and measures are passed over while at their MinCount of
        /// 1, so their last item is never reported. In that case the search falls through to the
        /// later lists, and elementIndex ends as the hidden list's result, -1 when absent.
        /// </summary>
        private ListExtender FindElement(int element, ref int elementIndex)
        {
            elementIndex = listRows.ListElements.IndexOf(element);
            if ((elementIndex >= 0) && (listRows.ListElements.Count > listRows.MinCount))
                return listRows;
            elementIndex = listColumns.ListElements.IndexOf(element);
            if (elementIndex >= 0)
                return listColumns;
            elementIndex = listMeasures.ListElements.IndexOf(element);
            if ((elementIndex >= 0) && (listMeasures.ListElements.Count > listMeasures.MinCount))
                return listMeasures;
            elementIndex = listAll.ListElements.IndexOf(element);
            if (elementIndex >= 0)
                return listAll;
            elementIndex = listHidden.ListElements.IndexOf(element);
            if (elementIndex >= 0)
                return listHidden;
            return null;
        }

        /// <summary>
        /// Moves the given columns, in order, into the list picked by listNumber, starting at
        /// position. A column moves only if FindElement locates it and the destination is either
        /// its own list or still below MaxCount; other columns are skipped.
        /// </summary>
        internal void ChangeView(List<int> subList, int listNumber, int position, int level)
        {
            ListExtender destination;
            switch (listNumber)
            {
                case 1:
                    destination = listColumns;
                    break;
                case 2:
                    destination = listRows;
                    break;
                case 3:
                    destination = listMeasures;
                    break;
                case 4:
                    destination = listHidden;
                    break;
                default:
                    destination = listAll;
                    break;
            }

            for (int t = 0; t < subList.Count; t++)
            {
                int column = subList[t];
                int currentElementIndex = 0;
                ListExtender currentRoot = FindElement(column, ref currentElementIndex);
                if ((currentRoot != null) && ((currentRoot == destination) || (destination.ListElements.Count < destination.MaxCount)))
                {
                    //put item from one to another column
                    currentRoot.ListElements.RemoveAt(currentElementIndex);
                    // Removing an item from the same list before the insert point shifts later
                    // items left, so the position moves with them. Example: moving a to position 2
                    // in [a, b, c] removes a, position becomes 1, and the result is [b, a, c].
                    if ((destination == currentRoot) && (currentElementIndex < position))
                        position--;
                    // Positions past the end append.
                    if (position > destination.ListElements.Count)
                        position = destination.ListElements.Count;
                    // The position advances so the next column in subList lands after this one.
                    destination.ListElements.Insert(position++, column);
                    // For measures with level 0, a column placed between two items takes the next
                    // item's level when the previous item's level is not greater. Example:
                    // measures a (level 0) and b (level 1) with x inserted at 1 give a, x, b, and
                    // x gets level 1.
                    if ((destination == listMeasures) && (level == 0))
                        if ((position > 1) && (position < destination.ListElements.Count))
                        {
                            int prevLevel = destination.CubeColumns[destination.ListElements[position - 2]].Level;
                            int currLevel = destination.CubeColumns[destination.ListElements[position]].Level;
                            if (prevLevel <= currLevel)
                                level = currLevel;
                        }
                    // For any other destination, or when a level is passed in, that level is
                    // written unchanged.
                    destination.CubeColumns[column].Level = level;
                }
            }
        }

        /// <summary>
        /// Fills the five lists from the current document. listAll first receives every eligible
        /// column, then LoadListExtender moves the row, column, measure and hidden columns out of
        /// it.
        /// </summary>
        private void LoadDesigner()
        {
            // Sorting is reset while the list is filled; the document's order is restored below.
            listAll.SortingMode = 0;
            listAll.Document = currentDocument;
            if (currentDocument != null)
            {
                //not use or hidden - put into available
                byte[] opcode = new byte[currentDocument.cubeColumn.Count];
                // opcode marks the columns listed as available, so each is added once. Every other
                // column is added as well, unless it refers to a measure and is not a Referencial
                // column; such columns never enter the available list this way.
                for (int t = 0; t < currentDocument.availableCount; t++)
                {
                    int targetColumn = currentDocument.availableColumn[t];
                    opcode[targetColumn] = 1;
                    listAll.AddItem(targetColumn);
                }
                for (int t = 0; t < currentDocument.cubeColumn.Count; t++)
                    if (opcode[t] == 0)
                    {
                        CubeColumn homo = currentDocument.cubeColumn[t];
                        if (((homo.Column.Type & DataEngine.ColumnBase.ColumnType.reference_Measure) == 0) || (homo.Status == CubeColumn.CubeColumnStatusEnum.Referencial))
                            listAll.AddItem(t);
                    }
            }

            if (currentDocument != null)
            {
                // Columns placed in the four layout lists are taken out of listAll here, so a
                // placed column does not remain listed as available.
                LoadListExtender(listRows, currentDocument.horizontalColumn, currentDocument.horizontalCount);
                LoadListExtender(listColumns, currentDocument.verticalColumn, currentDocument.verticalCount);
                LoadListExtender(listMeasures, currentDocument.measureColumn, currentDocument.measureCount);
                LoadListExtender(listHidden, currentDocument.hiddenColumn, currentDocument.hiddenCount);

                // Assigning a different index raises cmbSort_SelectedIndexChanged, which sets the
                // sorting mode and the document's Order. When the index already matches no event
                // fires, so the mode is set here directly. cmbHidden works the same way for the
                // hidden list.
                if (cmbSort.SelectedIndex != currentDocument.Order)
                    cmbSort.SelectedIndex = currentDocument.Order;
                else
                    listAll.SortingMode = currentDocument.Order;
                if (cmbHidden.SelectedIndex != currentDocument.OrderOfHidden)
                    cmbHidden.SelectedIndex = currentDocument.OrderOfHidden;
                else
                    listHidden.SortingMode = currentDocument.OrderOfHidden;
            }

            // Re-runs the tab handler so an open column editor is rebound to the new document.
            tabMain_OnSelectedTab(tabMain.ActiveTab);

            if (currentDocument != null)
            {
                generalProps.Summary = currentDocument.FooterAggregation;
                // Assigning the index raises cmbMeasure_SelectedIndexChanged only when it changes,
                // and that handler does nothing when the document already holds the value.
                cmbMeasure.SelectedIndex = currentDocument.PlaceMeasureInColumn ? 0 : 1;
            }

            RefreshToolbar();
        }
        #endregion

        #region ui handlers
        /// <summary>
        /// The designer pages are laid out again only while tabMain is shown; the Design setter and
        /// ShowHidden call tabMain_Resize themselves.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (tabMain.Visible)
                tabMain_Resize(null, EventArgs.Empty);
        }

        /// <summary>
        /// Spreads four lists, or five when hidden columns are shown, across the space to the right
        /// of tabMain, never narrower than DESIGNER_SHORT or DESIGNER_LONG. Example: Width 1000
        /// gives width 902 and bx1 (902 - 4) / 4 = 224, so the lists start at x 6, 230, 454 and 678
        /// and are 218 wide. Width 500 is raised to 640, giving bx1 159.
        /// </summary>
        private void tabMain_Resize(object sender, EventArgs e)
        {
            int width = Width - DESIGNER_TAB;
            int minimal = showHidden ? DESIGNER_LONG : DESIGNER_SHORT;
            if (width < minimal)
                width = minimal;
            int bx1 = (width - 4) / (showHidden ? 5 : 4);
            // The lists fill the height of tabMain below their top edge, less an 8 pixel margin.
            int by1 = tabMain.Height - listRows.Top - 8;
            // listRows keeps the x position set in InitializeMainModeler and only gets a new size.
            listRows.SetBounds(0, 0, bx1 - 6, by1, BoundsSpecified.Size);
            lblColumn.SetBounds(6 + bx1, 0, 0, 0, BoundsSpecified.X);
            listColumns.SetBounds(6 + bx1, 0, bx1 - 6, by1, BoundsSpecified.X | BoundsSpecified.Width | BoundsSpecified.Height);
            lblMeasure.SetBounds(6 + (bx1 * 2), 0, 0, 0, BoundsSpecified.X);
            listMeasures.SetBounds(6 + (bx1 * 2), 0, bx1 - 6, by1, BoundsSpecified.X | BoundsSpecified.Width | BoundsSpecified.Height);
            // Each combo stretches from the right edge of its label to the right edge of its list.
            cmbMeasure.SetBounds(lblMeasure.Right + 1, 0, listMeasures.Right - lblMeasure.Right - 1, 0, BoundsSpecified.X | BoundsSpecified.Width);
            lblAccessible.SetBounds(6 + (bx1 * 3), 0, 0, 0, BoundsSpecified.X);
            listAll.SetBounds(6 + (bx1 * 3), 0, bx1 - 6, by1, BoundsSpecified.X | BoundsSpecified.Width | BoundsSpecified.Height);
            cmbSort.SetBounds(lblAccessible.Right + 1, 0, listAll.Right - lblAccessible.Right - 1, 0, BoundsSpecified.X | BoundsSpecified.Width);
            lblHidden.SetBounds(6 + (bx1 * 4), 0, 0, 0, BoundsSpecified.X);
            listHidden.SetBounds(6 + (bx1 * 4), 0, bx1 - 6, by1, BoundsSpecified.X | BoundsSpecified.Width | BoundsSpecified.Height);
            cmbHidden.SetBounds(lblHidden.Right + 1, 0, listHidden.Right - lblHidden.Right - 1, 0, BoundsSpecified.X | BoundsSpecified.Width);

            // The pages start below the document tabs and, unless the strip is merged away, below
            // the tool strip, matching the docked controls above them.
            int top = (measureSelector == MeasureSelectorEnum.Tabs) ? tabDocuments.Height : 0;
            if (!mergeToolStrip)
                top += CubeToolStrip.Height;
            // All three page controls receive the same bounds.
            panelDesigner.SetBounds(DESIGNER_TAB, top, width, tabMain.Height); 
            columnProps.SetBounds(DESIGNER_TAB, top, width, tabMain.Height); 
            generalProps.SetBounds(DESIGNER_TAB, top, width, tabMain.Height);
            panelDesigner.Refresh();
        }

        /// <summary>
        /// Draw as fake control
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
           
        }
        #endregion

        #region full interface handlers ... MergedToolStrip
        /// <summary>
        /// A negative index means nothing is selected and leaves the current document alone.
        /// </summary>
        private void tsMeasureSpaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = tsMeasureSpaces.SelectedIndex;
            if (index >= 0)
                CurrentDocument = tsMeasureSpaces.Items[index] as CubeDocument;
        }

        /// <summary>
        /// Tabs carry their document in Tag; a Tag that is not a CubeDocument selects null.
        /// </summary>
        private void tabDocuments_OnSelectedTab(TabPageItem tab)
        {
            CurrentDocument = tab.Tag as CubeDocument;
        }

        private void tsDesignerBtn_Click(object sender, EventArgs e)
        {
            Design = !design;
        }

        /// <summary>
        /// Applies a drawing mode to every ListExtender on the designer panel. The view menu items
        /// pass their Tag of 0, 1 or 2, and the colour schema handler passes 1.
        /// </summary>
        public void SetDesignerView(int view)
        {
            foreach (Control c in panelDesigner.Controls)
            {
                ListExtender list = c as ListExtender;
                if (list != null)
                    list.DrawingMode = view;
            }
        }

        /// <summary>
        /// Only ToolStripItem senders are handled; their Tag holds the view number set in
        /// InitializeMenu.
        /// </summary>
        private void tsChangeDesignerView_Click(object sender, EventArgs e)
        {
            ToolStripItem menu = sender as ToolStripItem;
            if (menu != null)
                SetDesignerView((int)menu.Tag);
        }

        /// <summary>
        /// Treats a double click in the mini modeler like a click on a cube column, using its
        /// selected column index; a negative index does nothing.
        /// </summary>
        private void miniModeler_DoubleClick(object sender, EventArgs e)
        {
            cube_OnColumnDblClick(miniModeler.SelectedColumnIndex);
        }

        /// <summary>
        /// Shared by cube column and measure clicks, list double clicks and the mini modeler. In
        /// design mode, from the Designer or General tab it opens the Calcs tab for added
        /// (non-Deactive) columns and the Columns tab for Deactive ones; from other tabs the
        /// current tab stays. The column editor then shows the column.
        /// </summary>
        private void cube_OnColumnDblClick(int columnNumber)
        {
            if (columnNumber < 0)
                return;
            CubeColumn column = currentDocument.cubeColumn[columnNumber];
            if (design)
            {
                if ((mode == DesignerMode.Composer) || (mode == DesignerMode.Summary))
                    Mode = (column.Status != CubeColumn.CubeColumnStatusEnum.Deactive) ? DesignerMode.Dynamic : DesignerMode.Column;
                columnProps.SetColumnEditor(column);
            }

            if (ElementDoubleClick != null)
                ElementDoubleClick(this, column);
        }
        #endregion

        #region cube composer change handlers
        /// <summary>
        /// Writes the five lists back into the current document, then redraws the cube. For rows
        /// and for columns it also finds the shallowest level that changed, so Recalculate can
        /// start there. That level is the first position whose column differs from before or holds
        /// modifiedColumn, moved up past any Active columns in front of it.
        /// </summary>
        internal void ApplyCubeComposer(int modifiedColumn, bool filterApply)
        {
            //get all changes into document and apply
            int currAmount = listRows.ListElements.Count;
            // currAmount starts at the smaller of the new and old counts, meaning nothing changed
            // within the shared levels. Example: rows 5, 7, 9 reordered to 5, 9, 7 stop at
            // position 1; with column 5 not Active, horiz becomes 1 and Recalculate receives 0 for
            // the rows.
            if (currAmount > currentDocument.horizontalCount)
                currAmount = currentDocument.horizontalCount;
            for (int t = 0; t < listRows.ListElements.Count; t++)
            {
                //get row identification
                if (t <= currAmount)
                    if (currentDocument.horizontalColumn[t] != listRows.ListElements[t])
                        currAmount = t;
                currentDocument.horizontalColumn[t] = listRows.ListElements[t];
                if (t <= currAmount)
                    if (currentDocument.horizontalColumn[t] == modifiedColumn)
                        currAmount = t;
            }
            // Stepping back over Active columns makes recalculation start before them as well.
            if (currAmount > 0)
                while ((currAmount > 0) && (currentDocument.cubeColumn[currentDocument.horizontalColumn[currAmount - 1]].Status == CubeColumn.CubeColumnStatusEnum.Active))
                    currAmount--;
            currentDocument.horizontalCount = listRows.ListElements.Count;

            int horiz = currAmount; 
            // The column axis repeats the same search using listColumns and the vertical arrays;
            // its result reaches Recalculate as currAmount - 1.
            currAmount = listColumns.ListElements.Count;
            if (currAmount > currentDocument.verticalCount)
                currAmount = currentDocument.verticalCount;
            for (int t = 0; t < listColumns.ListElements.Count; t++)
            {
                if (t <= currAmount)
                    if (currentDocument.verticalColumn[t] != listColumns.ListElements[t])
                        currAmount = t;
                currentDocument.verticalColumn[t] = listColumns.ListElements[t];
                if (t <= currAmount)
                    if (currentDocument.verticalColumn[t] == modifiedColumn)
                        currAmount = t;
            }
            if (currAmount > 0)
                while ((currAmount > 0) && (currentDocument.cubeColumn[currentDocument.verticalColumn[currAmount - 1]].Status == CubeColumn.CubeColumnStatusEnum.Active))
                    currAmount--;
            currentDocument.verticalCount = listColumns.ListElements.Count;

            // The measure, available and hidden arrays only grow when too short and are never
            // shrunk; the count fields tell how many entries are valid.
            if (currentDocument.measureColumn.Length < listMeasures.ListElements.Count)
                currentDocument.measureColumn = new int[listMeasures.ListElements.Count];
            for (int t = 0; t < listMeasures.ListElements.Count; t++)
                currentDocument.measureColumn[t] = listMeasures.ListElements[t];
            currentDocument.measureCount = listMeasures.ListElements.Count;
            // Levels are corrected once the measure order is final.
            currentDocument.CorrectLevels();

            if (currentDocument.availableColumn.Length < listAll.ListElements.Count)
                currentDocument.availableColumn = new int[listAll.ListElements.Count];
            for (int t = 0; t < listAll.ListElements.Count; t++)
                currentDocument.availableColumn[t] = listAll.ListElements[t];
            currentDocument.availableCount = listAll.ListElements.Count;

            if (currentDocument.hiddenColumn.Length < listHidden.ListElements.Count)
                currentDocument.hiddenColumn = new int[listHidden.ListElements.Count];
            for (int t = 0; t < listHidden.ListElements.Count; t++)
                currentDocument.hiddenColumn[t] = listHidden.ListElements[t];
            currentDocument.hiddenCount = listHidden.ListElements.Count;

            // Settings are saved before Recalculate and the cursor position restored after it, so
            // the view keeps its place across the rebuild.
            cube.ReDesign();
            cube.SaveCubeSettings();
            cube.Recalculate(horiz - 1, currAmount - 1, filterApply);
            cube.RestoreCursorPosition();
            cube.Refresh();
            miniModeler.Refresh();
            RefreshToolbar();
        }

        /// <summary>
        /// The row and column roll buttons need enabled rows and at least one item in their list.
        /// The view type is then applied again, which also refreshes the chart buttons for the
        /// document.
        /// </summary>
        private void RefreshToolbar()
        {
            //refresh toolbar
            bool rowEnabled = (currentDocument != null) && (currentDocument.Measure.EnabledRows > 0);
            toolHorizontal.Enabled = rowEnabled && (listRows.ListElements.Count > 0);
            toolVertical.Enabled = rowEnabled && (listColumns.ListElements.Count > 0);
            this.DocumentView = (currentDocument == null) ? 0 : currentDocument.DocumentView;
        }

        /// <summary>
        /// Opens a filter popup for a column at point, at least 220 pixels wide. Reference columns
        /// that are not Active and point to a DimensionSpace get the dimension popup, and reference
        /// columns pointing elsewhere get none. Other columns whose type has any mask_Type bit get
        /// the conditional popup. An empty point asks for closing instead, so popupFilter_Closing
        /// runs directly.
        /// </summary>
        private void cube_OnDimensionPopup(int columnNumber, System.Drawing.Point point)
        {
            CubeColumn column = currentDocument.cubeColumn[columnNumber];
            ColumnBase localc = column.Column;
            int width = (column.Width > 220) ? column.Width : 220;
            if (((localc.Type & ColumnBase.ColumnType.mask_Reference) > 0) && (column.Status != CubeColumn.CubeColumnStatusEnum.Active))
            {
                if (localc.ReferenceSpace is DimensionSpace)
                {
                    if (point.IsEmpty)
                    {
                        popupFilter_Closing(null, null);
                        return;
                    }
                    else
                        dimensionPopup.ShowPopup(point, width, localc.ReferenceSpace as DimensionSpace, currentDocument.Measure);
                }
            }
            else if ((localc.Type & ColumnBase.ColumnType.mask_Type) > 0)
            {
                if (point.IsEmpty)
                {
                    popupFilter_Closing(null, null);
                    return;
                }
                else
                    conditionalPopup.ShowPopup(point, width, column);
            }
        }
        #endregion

        #region column properties handlers
        /// <summary>
        /// Stores the footer aggregation and recalculates with the document's full row and column
        /// counts, without filtering.
        /// </summary>
        private void generalProps_OnApply(int aggregation)
        {
            currentDocument.FooterAggregation = aggregation;
            cube.SaveCubeSettings();
            cube.Recalculate(currentDocument.horizontalCount, currentDocument.verticalCount, false);
            cube.RestoreCursorPosition();
            cube.Refresh();
        }

        /// <summary>
        /// Runs when either popup closes, or directly with null arguments. Each popup's saved
        /// navigator state is passed to the cube through AddNavigation and then cleared. The layout
        /// is then applied again with filtering, and every list on the designer panel is repainted.
        /// </summary>
        private void popupFilter_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (dimensionPopup.PreviousNavigatorState != null)            
            {
                cube.AddNavigation(dimensionPopup.PreviousNavigatorState);
                dimensionPopup.PreviousNavigatorState = null;
            }
            if (conditionalPopup.PreviousNavigatorState != null)
            {
                cube.AddNavigation(conditionalPopup.PreviousNavigatorState);
                conditionalPopup.PreviousNavigatorState = null;
            }
            ApplyCubeComposer(-1, true);
            foreach (Control c in panelDesigner.Controls)
            {
                ListExtender list = c as ListExtender;
                if (list != null)
                    list.Refresh();
            }
        }

        /// <summary>
        /// Handles status codes from the column editor: -1 repaints, -2 recomputes folding and
        /// repaints, -3 recompiles the document's measure functions and repaints. Any other value
        /// is passed to ApplyCubeComposer as the modified column, without filtering.
        /// </summary>
        private void columnProps_OnApply(int status)
        {
            switch (status)
            {
                case -1:
                    cube.Refresh();
                    break;
                case -2:
                    cube.ComputeFold();
                    cube.Refresh();
                    break;
                case -3:
                    currentDocument.CompileFunctionsForMeasures();
                    cube.Refresh();
                    break;
                default:
                    ApplyCubeComposer(status, false);
                    break;
            }
        }
        #endregion

        #region create composer handlers
        /// <summary>
        /// Maps the clicked tab to the mode field: Designer, General, or Column for the three
        /// column tabs. Going through Mode instead would jump from the Signal or Calcs tab to
        /// Columns, because the Mode setter selects tab 1 for Column.
        /// </summary>
        private void tabMain_OnSelectedTab(TabPageItem tab)
        {
            if (tab == null)
                return;
            switch (tab.ID)
            {
                case TAB_COMPOSER:
                    mode = DesignerMode.Composer;
                    break;
                case TAB_GENERAL:
                    mode = DesignerMode.Summary;
                    break;
                default:
                    mode = DesignerMode.Column;
                    break;
            }
            tabMain.Focus();

            // The designer view menu applies only to the list designer.
            tsDesignerView.Enabled = (mode == DesignerMode.Composer);
            // The column editor is shown only in design mode, on a column tab, with a document
            // present. It is hidden while its Mode and Document change and shown again afterwards.
            if (design && mode == DesignerMode.Column && (cube != null) && (currentDocument != null))
            {
                columnProps.Visible = false;
                switch (tab.ID)
                {
                    case TAB_COLUMNS:
                        columnProps.Mode = ColumnProps.ModeEnum.Visual;
                        break;
                    case TAB_CALCS:
                        columnProps.Mode = ColumnProps.ModeEnum.Calculations;
                        break;
                    case TAB_SIGNAL:
                        columnProps.Mode = ColumnProps.ModeEnum.Highlights;
                        break;
                }
                columnProps.Document = currentDocument;
                columnProps.Visible = true;
            }
        }

        /// <summary>
        /// Adds an analysis column of the kind stored in the item's Tag, flagged NewSettings.
        /// LoadDesigner puts it in the available list, and it opens in the Calcs editor. The cube
        /// layout is not re-applied here.
        /// </summary>
        private void toolActiveColumn_Click(object sender, EventArgs e)
        {
            CubeColumn column = currentDocument.AddActiveColumn(null);
            column.Analysis = (CubeColumn.ActiveColumnAnalysisEnum)(sender as ToolStripItem).Tag | CubeColumn.ActiveColumnAnalysisEnum.NewSettings;
            LoadDesigner();
            Mode = DesignerMode.Dynamic;
            columnProps.Mode = ColumnProps.ModeEnum.Calculations;
            columnProps.SetColumnEditor(column);
            Refresh();
        }

        /// <summary>
        /// A tagged item gives the column type; an untagged item, such as toolNumeric, makes a
        /// double column. Unlike the analysis handler, this one re-applies the layout with
        /// filtering.
        /// </summary>
        private void toolAddCalculated_Click(object sender, EventArgs e)
        {
            DataEngine.ColumnBase.ColumnType itemType = ColumnBase.ColumnType.type_Double;
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if ((menuItem != null) && (menuItem.Tag != null))
                itemType = (DataEngine.ColumnBase.ColumnType)menuItem.Tag;

            CubeColumn column = currentDocument.AddCalculatedColumn(null, itemType);
            LoadDesigner();
            Mode = DesignerMode.Dynamic;
            columnProps.Mode = ColumnProps.ModeEnum.Calculations;
            columnProps.SetColumnEditor(column);
            ApplyCubeComposer(-1, true);
            Refresh();
        }

        /// <summary>
        /// Index 0 places measures in columns. The cube and document change only when the value
        /// differs, so the reassignment in LoadDesigner does no work.
        /// </summary>
        private void cmbMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool newValue = cmbMeasure.SelectedIndex == 0;
            if (currentDocument.PlaceMeasureInColumn != newValue)
            {
                cube.ShowMeasureInColumn = newValue;
                currentDocument.PlaceMeasureInColumn = newValue;
                cube.Refresh();
            }
        }

        /// <summary>
        /// One chained assignment sets both the document's Order and the list's sorting mode.
        /// </summary>
        private void cmbSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cube != null)
            {
                currentDocument.Order = listAll.SortingMode = cmbSort.SelectedIndex;
                listAll.Refresh();                
            }
        }

        private void cmbHidden_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cube != null)
            {
                currentDocument.OrderOfHidden = listHidden.SortingMode = cmbHidden.SelectedIndex;
                listHidden.Refresh();
            }
        }

        /// <summary>
        /// Rebuilds the roll menu for rows (Tag 0) or columns (Tag 1), with one item per level.
        /// Each item carries a mask with one bit more than the previous one, rows from bit 16 and
        /// columns from bit 0. Example for three row levels: 0x10000, 0x30000, 0x70000.
        /// </summary>
        internal void toolRoller_DropDownOpening(object sender, EventArgs e)
        {
            // Focus moves to the cube before the menu is built.
            if (!cube.Focused)
                cube.Focus();
            ToolStripDropDownItem item = sender as ToolStripDropDownItem;
            if (item != null)
            {
                item.DropDownItems.Clear();
                ListExtender list = ((int)item.Tag == 0) ? listRows : listColumns;
                int bitMask = (list == listRows) ? 0x010000 : 0x0001;
                
                // The item whose level equals the cube's current maximal level is bold. Counting
                // starts at MaximalHorizontal for rows and MaximalVertical - 1 for columns and
                // drops by one per item. Example: MaximalHorizontal 1 makes the second row item
                // bold.
                int bitLevel = (list == listRows) ? cube.MaximalHorizontal : cube.MaximalVertical - 1;                
                int stair = 0;
                for (int t = 0; t < list.ListElements.Count; t++)
                {
                    CubeColumn cc = currentDocument.cubeColumn[list.ListElements[t]];
                    ToolStripItem roll = item.DropDownItems.Add(cc.ToString());
                    if (bitLevel == 0)
                        roll.Font = new Font(roll.Font, FontStyle.Bold);
                    bitLevel--;
                    if (roll != null)
                    {
                        stair = (stair << 1) | bitMask;
                        roll.Tag = stair;
                        // Old items are cleared at every opening, so each new item gets its
                        // handler once.
                        roll.Click += new EventHandler(toolLevel_ButtonClick);
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the button half opens the same menu as the arrow does.
        /// </summary>
        private void toolRoller_ButtonClick(object sender, EventArgs e)
        {
            ToolStripSplitButton button = sender as ToolStripSplitButton;
            if (button != null)
                button.ShowDropDown();
        }

        /// <summary>
        /// Rolls the cube to the clicked level and stores that level as the document's default
        /// roll, which ApplyCollaps uses again after a perspective load.
        /// </summary>
        private void toolLevel_ButtonClick(object sender, EventArgs e)
        {
            ToolStripItem menuLevel = sender as ToolStripItem;
            if (menuLevel != null)
            {
                int targetRoll = (int)menuLevel.Tag;
                cube.RollSingleLevel(targetRoll, false, false);
                bool vertical = true;
                // Masks of 0x10000 and above are row masks; shifting them right by 16 gives the
                // same form as column masks.
                if (targetRoll >= 0x010000)
                {
                    targetRoll >>= 16;
                    vertical = false;
                }
                int level = 0;
                // Counts shifts until the mask is empty, giving the index of its top bit. Example:
                // 0x70000 becomes 7, then 3 and 1 before reaching 0, so the level is 2, the third
                // item.
                while ((targetRoll >>= 1) != 0)
                    level++;
                if (vertical)
                    cube.Document.DefaultVerticalRoll = level;
                else
                    cube.Document.DefaultHorizontalRoll = level;
            }
        }

        /// <summary>
        /// In the table view (DocumentView 0) the item's Tag, 0 or 1, goes to the workbook export;
        /// any other view saves an image instead.
        /// </summary>
        private void toolExcelExport_Click(object sender, EventArgs e)
        {
            if (currentDocument.DocumentView == 0)
                ExportCentralPointToExcel((int)(sender as ToolStripItem).Tag);
            else
                ExportCentralPointToImage();
        }

        /// <summary>
        /// Exports the cube to Cube.xlsx under the local application data folder, through the
        /// ICubeExport type found by name in this assembly, and then opens the file. Nothing
        /// happens without a document or cube, or when the type cannot be created.
        /// </summary>
        private void ExportCentralPointToExcel(int exportType)
        {
            if (currentDocument != null)
            {
                if (cube != null)
                {
                    // The rows needed are the data rows times the rows per data row (1 with
                    // measures in columns, otherwise the measure count), plus the header levels.
                    // Example: 100000 data rows, 12 measures in rows and 3 header levels need
                    // 1200003 rows, which is over the limit, so only a message is shown.
                    int measureSpace = cube.ShowMeasureInColumn ? 1 : currentDocument.MeasureCount;
                    if (cube.VerticalScrollCount * measureSpace + cube.MaximalVertical > 1048500)
                        MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Excel2", new object[] { 1048500 }), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                    {
                        Assembly myself = Assembly.GetExecutingAssembly();
                        string typeName = "CyraVex.CubeExporter.ExcelExporterXLSX";
                        ICubeExport export = null;
                        Type expType = null;
                        try
                        {
                            // The exporter is compiled into this same assembly.
                            expType = myself.GetType(typeName);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.ToString());
                            return;
                        }
                        if (expType != null)
                            export = Activator.CreateInstance(expType) as ICubeExport;
                        if (export != null)
                        {
                            // The unmerged variant is chosen through an optional DoNotMergeCells
                            // property; exportType 1 sets it to true.
                            PropertyInfo notMerge = expType.GetProperty("DoNotMergeCells");
                            if (notMerge != null)
                                notMerge.SetValue(export, exportType == 1, null);
                            // A new user may have no such folder yet.
                            string tempFileName = Path.Combine(Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName, "Cube.xlsx");
                            try
                            {
                                // The file name is fixed, so each export overwrites the previous
                                // file.
                                export.Export(cube, tempFileName);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(Resources.Text.GetLocal(myself, "Excel3") + "\n\n" + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            Process worker = null;
                            try
                            {
                                // The named executable is tried first with the file as its
                                // argument. If that throws or returns no process, the shell opens
                                // the file through its association, and only a failure of that
                                // second attempt is reported.
                                worker = Process.Start("Excel.exe", "/r \"" + tempFileName + "\"");
                            }
                            catch { }
                            try
                            {
                                if (worker == null)
                                    Process.Start(tempFileName);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(Resources.Text.GetLocal(myself, "Excel4") + "\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            worker = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog starts on the format used last, and the index is remembered even when the
        /// dialog is cancelled. Writing the file is left to cube.SaveChartAs with the chosen name.
        /// </summary>
        private void ExportCentralPointToImage()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Enhanced Meta File|*.emf|Portable Network Graphics|*.png|Graphic Interchange Format|*.gif|JPEG Format|*.jpg|Bitmap Image|*.bmp|Scalable Vector Graphics|*.svg";
            dialog.FilterIndex = lastFileFormat;
            dialog.RestoreDirectory = true;
            dialog.OverwritePrompt = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    cube.SaveChartAs(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            lastFileFormat = dialog.FilterIndex;
            dialog.Dispose();
        }

        /// <summary>
        /// Exports the current document to CSV under a name that defaults to the document's text,
        /// then asks the shell to open the file. An export error is shown; an error while opening
        /// is ignored.
        /// </summary>
        private void toolDataExport(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Comma Separated Values|*.csv";
            dialog.FileName = currentDocument.ToString();
            dialog.AddExtension = true;
            dialog.RestoreDirectory = true;
            dialog.OverwritePrompt = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    currentDocument.Export(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                try
                {
                    Process.Start(dialog.FileName);
                }
                catch { }
            }
            dialog.Dispose();
        }

        /// <summary>
        /// A description at index 0 means at least one step exists in that direction.
        /// </summary>
        internal void RefreshUndoRedoState()
        {
            if (cube != null)
            {
                toolUndo.Enabled = cube.GetUndoDescription(0) != null;
                toolRedo.Enabled = cube.GetRedoDescription(0) != null;
            }
        }

        /// <summary>
        /// Applies a view type only when a toolViews item has that value as its Tag; other values
        /// change nothing. The cube's control type and slider then follow. Chart settings are
        /// enabled above 0, relative values and even/odd fields from 3, forced single axis from 4,
        /// colour swap for 1 and 2, and zoom reset for 1. Example: toolLinear (4) enables settings,
        /// relative, even/odd and forced axis, but not swap or zoom reset.
        /// </summary>
        private int DocumentView
        {
            get
            {
                if (currentDocument == null)
                    return 0;
                return currentDocument.DocumentView;
            }
            set
            {
                if (currentDocument != null)
                {
                    foreach (ToolStripItem i in toolViews.DropDownItems)
                        if ((int)i.Tag == value)
                        {
                            cube.ControlType = value;
                            cube.SetSlider(currentDocument.SliderValue);
                            toolChartSettings.Enabled = (value > 0);
                            toolLegend.Checked = currentDocument.ViewLegend;
                            toolLabels.Checked = currentDocument.ViewLabels;
                            toolForceAxis.Enabled = (value >= 4);
                            toolForceAxis.Checked = currentDocument.EnforceSingleAxis;
                            toolRelative.Enabled = (value >= 3);
                            toolRelative.Checked = currentDocument.RelativeValues;
                            toolEvenOddFields.Enabled = (value >= 3);
                            toolEvenOddFields.Checked = currentDocument.EvenOddFields;
                            toolSwap.Enabled = (value == 1) || (value == 2);
                            toolSwap.Checked = currentDocument.ColorPalette;
                            toolResetZoom.Enabled = (value == 1);
                            // The drop-down button takes the icon of the chosen view.
                            toolViews.Image = i.Image;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The Tag holds the view value assigned in InitializeMenu.
        /// </summary>
        private void toolCube_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                DocumentView = (int)item.Tag;
                cube.Refresh();
            }
        }

        private void toolUndo_ButtonClick(object sender, EventArgs e)
        {
            cube.UndoNavigation();
            RefreshUndoRedoState();
            this.Refresh();
        }

        private void toolRedo_ButtonClick(object sender, EventArgs e)
        {
            cube.RedoNavigation();
            RefreshUndoRedoState();
            this.Refresh();
        }

        /// <summary>
        /// Lists undo descriptions from index 0 until the cube returns null, so menu position
        /// equals the number of steps back minus one.
        /// </summary>
        private void toolUndo_DropDownOpening(object sender, EventArgs e)
        {
            int t = 0;
            toolUndo.DropDownItems.Clear();
            string currentDescription;
            while ((currentDescription = cube.GetUndoDescription(t++)) != null)
                toolUndo.DropDownItems.Add(currentDescription);
        }

        private void toolRedo_DropDownOpening(object sender, EventArgs e)
        {
            int t = 0;
            toolRedo.DropDownItems.Clear();
            string currentDescription;
            while ((currentDescription = cube.GetRedoDescription(t++)) != null)
                toolRedo.DropDownItems.Add(currentDescription);
        }

        /// <summary>
        /// Shared by undo (Tag "0") and redo (Tag "1"). It performs one step per menu item, up to
        /// and including the clicked one. Example: clicking the third undo item undoes three steps.
        /// </summary>
        private void toolUndo_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem clicked = e.ClickedItem;
            if (clicked != null)
            {
                ToolStripSplitButton composite = clicked.OwnerItem as ToolStripSplitButton;
                if (composite != null)
                {
                    foreach (ToolStripItem phase in composite.DropDownItems)
                    {
                        if (((string)composite.Tag) == "0")
                            cube.UndoNavigation();
                        else
                            cube.RedoNavigation();
                        if (phase == clicked)
                            break;
                    }
                    RefreshUndoRedoState();
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Clears navigation and every filter of the data space, not just those of the current
        /// measure: the row and external filters of all measures and the disable state of every
        /// dimension row. The layout is then applied again with filtering.
        /// </summary>
        private void toolReset_Click(object sender, EventArgs e)
        {
            if (currentDocument != null)
            {
                cube.ClearNavigation();

                DataSpace ds = currentDocument.Data;
                for (int t = 0; t < ds.LoadedMeasures; t++)
                {
                    DataEngine.MeasureSpace ms = ds.Measures[t];
                    ms.RowFilter = null;
                    ms.ExternalFilter = null;
                }

                for (int t = 0; t < ds.LoadedDimensions; t++)
                {
                    DataEngine.DimensionSpace dimensionSpace = ds.Dimensions[t];
    		        for (int j = 0; j < dimensionSpace.LoadedRows; j++)
                        dimensionSpace.SetDisableState(j, 0);
                }
                ApplyCubeComposer(-1, true);
                RefreshUndoRedoState();
                this.Refresh();
            }
        }

        private void toolResetZoom_Click(object sender, EventArgs e)
        {
            if (cube != null)
            {
                cube.ResetZoom();
                cube.Refresh();
            }
        }

        /// <summary>
        /// listRows stands for all lists, since SetDesignerView gives each the same mode; the item
        /// whose index equals that mode is checked.
        /// </summary>
        private void tsDesignerView_DropDownOpening(object sender, EventArgs e)
        {
            int view = listRows.DrawingMode;
            for (int t = 0; t < tsDesignerView.DropDownItems.Count; t++)
            {
                ToolStripMenuItem smi = tsDesignerView.DropDownItems[t] as ToolStripMenuItem;
                if (smi != null)
                    smi.Checked = view == t;
            }
        }

        /// <summary>
        /// Any drag over the designer panel is shown as a move.
        /// </summary>
        private void panelDesigner_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Remembers which list and column the menu is for, then enables and shows items to suit
        /// them. Delete works only on added (non-Deactive) columns, signals only on double or
        /// decimal data, and calculations on added columns or columns with a formula.
        /// </summary>
        private void listAll_ActiveColumnContext(int listNumber, int columnIndex, System.Drawing.Point location)
        {
            contextListNumber = listNumber;
            contextElement = columnIndex;

            CubeColumn column = currentDocument.cubeColumn[contextElement];
            DataEngine.ColumnBase.ColumnType type = column.Column.DataType;
            toolDelete.Enabled = (column.Status != CubeColumn.CubeColumnStatusEnum.Deactive);
            toolSignals.Enabled = (type == ColumnBase.ColumnType.type_Double) || (type == ColumnBase.ColumnType.type_Decimal);
            toolCalculations.Enabled = (column.Status != CubeColumn.CubeColumnStatusEnum.Deactive) || (column.Column.Formula != null);

            // Item 10 is the separator before toolDelete. It is shown only for the columns, rows
            // and measures lists. The numeric and text inserts appear only for measures (3), and
            // the analysis inserts only for columns (1) and rows (2).
            ColumnContext.Items[10].Visible = ((listNumber >= 1) && (listNumber <= 3));
            toolNumeric2.Visible = listNumber == 3;
            toolText2.Visible = listNumber == 3;
            toolActiveRank2.Visible = (listNumber == 1) || (listNumber == 2);
            toolActivePareto2.Visible = (listNumber == 1) || (listNumber == 2);
            toolActiveRange2.Visible = (listNumber == 1) || (listNumber == 2);
            toolActiveMedian2.Visible = (listNumber == 1) || (listNumber == 2);

            ColumnContext.Show(location);
        }

        /// <summary>
        /// Creates an analysis column and places it where the menu was opened. LoadDesigner first
        /// lists it as available, then ChangeView moves it into the context list at the clicked
        /// item's position, pushing that item down.
        /// </summary>
        private void toolActiveColumnInplace_Click(object sender, EventArgs e)
        {
            CubeColumn column = currentDocument.AddActiveColumn(null);
            column.Analysis = (CubeColumn.ActiveColumnAnalysisEnum)(sender as ToolStripItem).Tag | CubeColumn.ActiveColumnAnalysisEnum.NewSettings;
            LoadDesigner();
            int elementIndex = 0;
            FindElement(contextElement, ref elementIndex);
            // FindElement passes over the sole remaining row, so that row's position is looked up
            // in listRows directly.
            if (elementIndex < 0)
                elementIndex = listRows.ListElements.IndexOf(contextElement);
            ChangeView(new List<int>(new int[] { column.ColumnIndex }), contextListNumber, elementIndex, 0);
            Mode = DesignerMode.Dynamic;
            columnProps.Mode = ColumnProps.ModeEnum.Calculations;
            columnProps.SetColumnEditor(column);
            // Passing the new column's index makes ApplyCubeComposer start recalculation at or
            // before the new column's level.
            ApplyCubeComposer(column.ColumnIndex, false);
            Refresh();
        }

        /// <summary>
        /// Works like the analysis insert but creates a calculated column, placed after the clicked
        /// item. The sole measure, which FindElement passes over, is looked up in listMeasures
        /// directly.
        /// </summary>
        private void toolCalculationInplace_Click(object sender, EventArgs e)
        {
            DataEngine.ColumnBase.ColumnType itemType = ColumnBase.ColumnType.type_Double;
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if ((menuItem != null) && (menuItem.Tag != null))
                itemType = (DataEngine.ColumnBase.ColumnType)menuItem.Tag;

            CubeColumn column = currentDocument.AddCalculatedColumn(null, itemType);
            LoadDesigner();
            int elementIndex = 0;
            FindElement(contextElement, ref elementIndex);
            if (elementIndex < 0)
                elementIndex = listMeasures.ListElements.IndexOf(contextElement);
            ChangeView(new List<int>(new int[] { column.ColumnIndex }), contextListNumber, elementIndex + 1, 0);
            Mode = DesignerMode.Dynamic;
            columnProps.Mode = ColumnProps.ModeEnum.Calculations;
            columnProps.SetColumnEditor(column);
            ApplyCubeComposer(-1, false);
            Refresh();
        }

        /// <summary>
        /// The item's Tag is the DesignerMode whose tab opens (Column, Highlights or Dynamic); the
        /// context column is loaded into the editor.
        /// </summary>
        private void toolContextElement_Click(object sender, EventArgs e)
        {
            Mode = (DesignerMode)(sender as ToolStripItem).Tag;
            columnProps.SetColumnEditor(currentDocument.cubeColumn[contextElement]);
        }

        private void toolDelete_Click(object sender, EventArgs e)
        {
            //delete active column
            currentDocument.cubeColumn[contextElement].Status = CubeColumn.CubeColumnStatusEnum.Deleted;
            //rebuild the layout by saving and reloading the perspective
            MemoryStream memory = new MemoryStream();
            XmlWriter writer = new XmlTextWriter(memory, System.Text.Encoding.UTF8);
            // No measure name is passed, so the load restores no snapshots and every visible
            // document takes its layout from this round trip.
            PerspectiveSave(writer);
            memory.Close();
            MemoryStream memory2 = new MemoryStream(memory.GetBuffer());
            XmlReader reader = new XmlTextReader(memory2);
            PerspectiveLoad(reader);
            memory2.Close();
        }

        /// <summary>
        /// Rebuilds the referential submenu at every opening. There is one entry per Deactive
        /// column that references a measure, listing the non-string columns of that measure's
        /// document. Columns that already have a Referencial copy with the same Id are shown
        /// disabled. Entries with no columns are dropped, and the submenu is disabled when none
        /// remain.
        /// </summary>
        private void toolAdvance_DropDownOpening(object sender, EventArgs e)
        {
            if (currentDocument != null)
            {
                Dictionary<string, string> exists = new Dictionary<string, string>();
                foreach (CubeColumn c in currentDocument.cubeColumn)
                    if (c.Status == CubeColumn.CubeColumnStatusEnum.Referencial)
                        exists.Add(c.Id, null);

                ToolStripMenuItem main = toolReferentColumn;
                main.DropDownItems.Clear();
                foreach (CubeColumn cc in currentDocument.cubeColumn)
                    if ((cc.Status == CubeColumn.CubeColumnStatusEnum.Deactive) && ((cc.Column.Type & ColumnBase.ColumnType.reference_Measure) > 0))
                    {
                        DataEngine.ColumnSpace space = cc.Column.ReferenceSpace;
                        ToolStripMenuItem parent = new ToolStripMenuItem(space.Text);
                        CubeDocument reference = null;
                        // The referenced measure's document is found by object identity, not by
                        // name.
                        foreach (CubeDocument cd in cubeDocuments)
                            if (object.ReferenceEquals(cd.Measure, space))
                            {
                                reference = cd;
                                break;
                            }
                        if (reference != null)
                            foreach (CubeColumn cd in reference.cubeColumn)
                                if (cd.Column.DataType != ColumnBase.ColumnType.type_String)
                                {
                                    ToolStripMenuItem child = new ToolStripMenuItem(cd.ToString());
                                    child.Tag = cd;
                                    child.Enabled = !exists.ContainsKey(cd.Id);
                                    child.Click += new EventHandler(item_Click);
                                    parent.DropDownItems.Add(child);
                                }
                        if (parent.DropDownItems.Count > 0)
                            main.DropDownItems.Add(parent);
                    }
                main.Enabled = main.DropDownItems.Count > 0;
            }
        }

        /// <summary>
        /// The clicked item's Tag is a column of the referenced measure, and its Name is passed to
        /// AddReferentialColumn; a null result leaves everything unchanged.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                CubeColumn column = item.Tag as CubeColumn;
                if (column != null)
                {
                    if (currentDocument.AddReferentialColumn(column.Column.Name) == null)
                        return;
                    LoadDesigner();
                    Mode = DesignerMode.Composer;
                    ApplyCubeComposer(-1, true);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Adds a vector column to the available list and opens it in the Calcs editor.
        /// </summary>
        private void toolVectorColumn_Click(object sender, EventArgs e)
        {
            CubeColumn column = currentDocument.AddVectorColumn(null);
            LoadDesigner();
            Mode = DesignerMode.Dynamic;
            columnProps.Mode = ColumnProps.ModeEnum.Calculations;
            columnProps.SetColumnEditor(column);
            cube.Refresh();
            Refresh();
        }

        /// <summary>
        /// The legend, label, swap, axis, relative and even/odd items use CheckOnClick, which flips
        /// Checked before Click is raised, so each handler passes on the new state.
        /// </summary>
        private void toolLegend_Click(object sender, EventArgs e)
        {
            cube.ShowLegend = toolLegend.Checked;
        }

        private void toolLabels_Click(object sender, EventArgs e)
        {
            cube.ShowLabels = toolLabels.Checked;
        }

        private void toolSwap_Click(object sender, EventArgs e)
        {
            cube.SwapColors = toolSwap.Checked;
        }

        private void toolForceAxis_Click(object sender, EventArgs e)
        {
            cube.EnforceAxis = toolForceAxis.Checked;
        }

        private void toolRelative_Click(object sender, EventArgs e)
        {
            cube.RelativeValues = toolRelative.Checked;
        }

        private void toolEvenOdd_Click(object sender, EventArgs e)
        {
            cube.EvenOddFields = toolEvenOddFields.Checked;
        }

        private void toolViews_DropDownOpening(object sender, EventArgs e)
        {
            if (!cube.Focused)
                cube.Focus();
        }

        /// <summary>
        /// Clicks on items of the strip itself first commit any open cell editor in the cube.
        /// </summary>
        private void CubeToolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            cube.ApplyEditor();
        }

        /// <summary>
        /// Runs as the export menu opens. The first item is relabelled for workbook or image export
        /// depending on the view, and the unmerged variant is enabled only for the table view.
        /// </summary>
        private void toolExport_Click(object sender, EventArgs e)
        {
            bool table = (currentDocument.DocumentView == 0);
            toolCentralPoint.Image = Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), table ? "excelMerge.png" : "image.png");
            toolCentralPoint.Text = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), table ? "ExcelImp" : "ExportImage");
            toolCentralPointFree.Enabled = table;
        }

        /// <summary>
        /// Calls a public static method of a type found by its full name in this assembly. Any
        /// failure, including a missing type or method, is shown in a message box and yields null.
        /// </summary>
        private object ExecuteStaticMethod(string assemblyName, string className, string methodName, object[] parameters)
        {
            try
            {
                // The former assemblies (CyraVex.XLSManager, ...) are built into this one.
                return Assembly.GetExecutingAssembly().GetType(assemblyName + "." + className).GetMethod(methodName).Invoke(null, parameters);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Runs the export dialog on the document's data, recalculates and repaints, then opens the
        /// returned file name when it is not empty.
        /// </summary>
        private void toolXLS_Click(object sender, EventArgs e)
        {
            object fileName = ExecuteStaticMethod("CyraVex.XLSManager", "XLSDialogManager", "ShowExportDialog", new object[] { currentDocument.Data });
            cube.Recalculate(currentDocument.horizontalCount, currentDocument.verticalCount, false);
            cube.Refresh();
            if (fileName != null)
                if (!String.IsNullOrEmpty(fileName.ToString()))
                    Process.Start(fileName.ToString());
        }

        /// <summary>
        /// The data is marked as changed by the user and recalculated, whatever the dialog
        /// returned.
        /// </summary>
        private void toolXLSImport_Click(object sender, EventArgs e)
        {
            ExecuteStaticMethod("CyraVex.XLSManager", "XLSDialogManager", "ShowImportDialog", new object[] { currentDocument.Data });
            cube.Document.Data.DataChangedByUser = true;
            cube.Recalculate(currentDocument.horizontalCount, currentDocument.verticalCount, false);
            cube.Refresh();
        }

        public bool DesignCalculations
        {
            get
            {
                return designCalculations;
            }
            set
            {
                designCalculations = value;
            }
        }

        /// <summary>
        /// Paste is enabled only while the clipboard holds data in the CubeSpace format.
        /// </summary>
        private void toolFilter_DropDownOpening(object sender, EventArgs e)
        {
            toolFilterPaste.Enabled = Clipboard.ContainsData("CubeSpace");
        }

        private void toolFilterCopy_Click(object sender, EventArgs e)
        {
            if (currentDocument != null)
                currentDocument.CopyFilterToClipboard();
        }

        /// <summary>
        /// After the paste both axes are recalculated with filtering, using 15 for each, the same
        /// value as the MaxCount of listRows and listColumns.
        /// </summary>
        private void toolFilterPaste_Click(object sender, EventArgs e)
        {
            if (currentDocument != null)
            {
                currentDocument.CopyFilterFromClipboard();
                cube.Recalculate(15, 15, true);
                cube.Refresh();
                Refresh();
            }
        }

        /// <summary>
        /// Modal editor for the measure's row context; the button starts hidden, because
        /// InitializeMenu sets its Visible to false.
        /// </summary>
        private void toolEditContext_Click(object sender, EventArgs e)
        {
            RowContextEditor dialog = new RowContextEditor(cube.Document.Measure);
            dialog.ShowDialog();
            dialog.Dispose();
        }

        /// <summary>
        /// Re-synchronises after the data has changed: it forces recompilation and evaluation, then
        /// recalculates with filtering and restores the cursor. An open column editor is replaced
        /// by the Designer tab.
        /// </summary>
        public void UpdateDataspace()
        {
            if ((currentDocument != null) && (currentDocument.Data != null))
            {
                CompileAll(true);
                cube.SaveCubeSettings();
                cube.Recalculate(currentDocument.horizontalCount, currentDocument.verticalCount, true);
                cube.RestoreCursorPosition();
                if (columnProps.Visible)
                    Mode = DesignerMode.Composer;
                Refresh();
            }
        }

        /// <summary>
        /// Compiles the shared data space, reached through the first document, when it has no
        /// evaluator or when forced. It evaluates all formulas if compiling produced an evaluator,
        /// and shows the log if new entries were added.
        /// </summary>
        internal void CompileAll(bool enforceCalculation)
        {
            DataSpace ds = cubeDocuments[0].Data;
            if ((ds != null) && ((ds.Eval == null) | enforceCalculation))
            {
                if (logViewer != null)
                    logViewer.Remove();
                ds.CompileFormula();
                if (ds.Eval != null)
                    ds.Eval.CalculateAll();
                if (logViewer != null)
                {
                    if (logViewer.ItemCount > 0)
                        logViewer.Visible = true;
                    logViewer.Refresh();
                }
            }
        }

        /// <summary>
        /// Re-evaluates the formulas of the current document's data space. The cube's calculation
        /// counter is updated even in manual mode, and in manual mode nothing else happens.
        /// Otherwise the log is cleared first and shown afterwards if evaluation added entries.
        /// </summary>
        internal void CalculateAll()
        {
            DataSpace ds = currentDocument.Data;
            if ((ds != null) && (ds.Eval != null))
            {
                if (cube != null)
                    cube.LastCalculationCounter = ds.CalculationCounter;
                if (manualCalculation)
                    return;
                Cursor = Cursors.WaitCursor;
                if (logViewer != null)
                    logViewer.Remove();
                ds.Eval.CalculateAll();

                if (logViewer != null)
                {
                    if (logViewer.ItemCount > 0)
                        logViewer.Visible = true;
                    logViewer.Refresh();
                }
                Cursor = Cursors.Default;
            }
        }
        #endregion

        /// <summary>
        /// Builds the log area on first use. The viewer is added last, so it docks first against
        /// the bottom edge, and the splitter docks just above it.
        /// </summary>
        private LogViewer CreateLogViewer()
        {
            if (logViewer == null)
            {
                logSplitter = new DalnoVo.Controls.Splitter();
                logSplitter.Dock = DockStyle.Bottom;
                logSplitter.Height = 7;
                this.Controls.Add(logSplitter);
                logViewer = new LogViewer();
                logViewer.SetBounds(0, 0, 300, 140);
                logViewer.Dock = DockStyle.Bottom;
                this.Controls.Add(logViewer);
            }
            return logViewer;
        }

        #region calculation log
        /// <summary>
        /// Removing each handler before adding it keeps a repeated assignment of the same data
        /// space from adding a second subscription; removing a handler that is not attached does
        /// nothing.
        /// </summary>
        private void AssignDataSpace(DataSpace ds)
        {
            if (ds != null)
            {
                cube.LastCalculationCounter = 0;
                // The toolFormularz drop-down is disabled for data spaces whose origin is
                // FormalDatabase.
                toolFormularz.Enabled = (ds.DataSpaceOrigin != DataSpace.DataSpaceOriginEnum.FormalDatabase);
                ds.CalculationError -= new CyraVex.DataEngine.DataSpace.CompilationErrorDelegate(ds_CalculationError);
                ds.ExtendedCompilationError -= new CyraVex.DataEngine.DataSpace.ExtendedCompilationErrorDelegate(ds_ExtendedCompilationError);
                ds.CalculationError += new CyraVex.DataEngine.DataSpace.CompilationErrorDelegate(ds_CalculationError);
                ds.ExtendedCompilationError += new CyraVex.DataEngine.DataSpace.ExtendedCompilationErrorDelegate(ds_ExtendedCompilationError);
                if (ds.Eval == null)
                    ds.CompileFormula();
            }
        }

        /// <summary>
        /// May be called off the UI thread; in that case it runs itself on the UI thread and waits
        /// for the result. Each entry records the row, a path built from the captions of that row's
        /// members in every dimension column of the measure (for example [A][B]), the column and
        /// space names, and the message. Errors without a measure are labelled Runtime.
        /// </summary>
        private bool ds_CalculationError(ColumnBase column, int row, string errorMessage)
        {
            if (InvokeRequired)
            {
                IAsyncResult result = BeginInvoke(new CyraVex.DataEngine.DataSpace.CompilationErrorDelegate(ds_CalculationError), new object[] { column, row, errorMessage });
                return (bool)EndInvoke(result);
            }
            logViewer = CreateLogViewer();
            string columnName = (column != null) ? column.Text : string.Empty;
            MeasureSpace measure = (column != null) ? column.Space as MeasureSpace : null;
            string dimensions = (measure == null) ? "Runtime" : string.Empty;
            if (measure != null)
            {
                for (int t = 0; t < measure.DimensionCount; t++)
                {
                    // The first DimensionCount columns are treated as dimension keys; the row's
                    // value in each indexes that dimension's Caption.
                    DimensionSpace dimension = measure.Columns[t].ReferenceSpace as DimensionSpace;
                    if (dimension != null)
                        dimensions = dimensions + "[" + dimension.Caption[measure.Columns[t].integerData[row]] + "]";
                    else
                        dimensions += "[not dimension]";
                }
            }
            logViewer.Add(row, dimensions, columnName, (column == null) ? string.Empty : column.Space.Text, errorMessage);
            return true;
        }

        /// <summary>
        /// Compilation errors carry no row, so row -1 and the source Design are logged. The space
        /// name comes from the sending measure, otherwise from the column's space, otherwise from
        /// the error number. The viewer is shown at once.
        /// </summary>
        private void ds_ExtendedCompilationError(object sender, ColumnBase column, int line, string errorNumber, string message)
        {
            logViewer = CreateLogViewer();
            string source = "Design";
            string columnName = (column != null) ? column.Text : string.Empty;
            MeasureSpace measure = sender as MeasureSpace;
            string spaceName = (measure != null) ? measure.Text : ((column != null) ? column.Space.Text : errorNumber);
            logViewer.Add(-1, source, columnName, spaceName, message);
            if (!logViewer.Visible)
                logViewer.Visible = true;
        }
        #endregion

        #region related documents and context
        internal List<RelatedDocumentInfo> OnRelatedDocumentQuest(string measureName)
        {
            if (RelatedDocumentQuest == null)
                return null;
            return RelatedDocumentQuest(this, measureName);
        }

        /// <summary>
        /// The id string is the only data passed on; the other two fields are null and 0.
        /// </summary>
        internal void OnRelatedDocumentClick(string documentIdStr)
        {
            if (RelatedDocumentClick != null)
                RelatedDocumentClick(this, new RelatedDocumentInfo(documentIdStr, null, 0));
        }

        /// <summary>
        /// These three methods pass through to the cube and return null when there is no cube.
        /// </summary>
        public List<string> GetContextForGroup(string groupIdStr)
        {
            if (cube == null)
                return null;
            return cube.GetContextForGroup(groupIdStr);
        }

        public List<string> GetContextForName(string groupName)
        {
            if (cube == null)
                return null;
            return cube.GetContextForName(groupName);
        }

        public List<string> GetContextForDataSpace(string groupName)
        {
            if (cube == null)
                return null;
            return cube.GetContextForDataSpace(groupName);
        }
        #endregion

        #region color schema
        /// <summary>
        /// Colours the columns listed in columnIndexes[0..columnCount-1] with a linear gradient from the
        /// schema's start to its final colour. Example with 3 items and red going 49 to 224: step
        /// 87.5 gives 49, 136, 224. A single item gets the start colour. Text is black when
        /// brightness is over 128, otherwise white.
        /// </summary>
        private void ApplyColors(int[] columnIndexes, int columnCount, int schemaNumber)
        {
            // After the decrement columnCount is the last index, so the colours span count - 1
            // steps; a count of 0 makes the loop run no times.
            columnCount--;
            Color startColor = SchemaStartColor[schemaNumber];
            Color finalColor = SchemaFinalColor[schemaNumber];
            float stepR = (columnCount > 0) ? (float)(finalColor.R - startColor.R) / columnCount : 0f;
            float stepG = (columnCount > 0) ? (float)(finalColor.G - startColor.G) / columnCount : 0f;
            float stepB = (columnCount > 0) ? (float)(finalColor.B - startColor.B) / columnCount : 0f;
            for (int t = 0; t <= columnCount; t++)
            {
                // Null columns are skipped but still use up their step, so the gradient positions
                // of the others do not shift.
                CubeColumn column = cube.Document.cubeColumn[columnIndexes[t]];
                if (column != null)
                {
                    Color color = Color.FromArgb((int)(startColor.R + t * stepR), (int)(startColor.G + t * stepG), (int)(startColor.B + t * stepB));
                    column.FirstColor = color;
                    column.SecondColor = color;
                    int brightness = (int)(color.R * 0.29 + color.G * 0.587 + color.B * 0.114);
                    // The shared Brushes members are SolidBrush instances, so the cast holds.
                    column.ForeBrush = (SolidBrush)((brightness > 128) ? Brushes.Black : Brushes.White);
                }
            }
        }

        /// <summary>
        /// An item with tag n picks the schema pair 2n and 2n+1: rows and columns get the first
        /// gradient, measures and available columns the second. Example: tag 3 uses entries 6 and
        /// 7. The lists then switch to drawing mode 1.
        /// </summary>
        private void tsViewColorSchema_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (cube == null)
                return;
            int schema = (int)e.ClickedItem.Tag * 2;
            ApplyColors(cube.Document.HorizontalColumn, cube.Document.HorizontalCount, schema);
            ApplyColors(cube.Document.VerticalColumn, cube.Document.VerticalCount, schema);
            ApplyColors(cube.Document.MeasureColumn, cube.Document.MeasureCount, schema + 1);
            ApplyColors(cube.Document.availableColumn, cube.Document.availableCount, schema + 1);
            SetDesignerView(1);
            miniModeler.Refresh();
            cube.Refresh();
        }
        #endregion

        #region calculation mode
        /// <summary>
        /// Switching to automatic triggers an immediate evaluation through editMode_ButtonClick;
        /// switching to manual only sets the flag.
        /// </summary>
        public bool ManualCalculation
        {
            get
            {
                return manualCalculation;
            }
            set
            {
                if (manualCalculation != value)
                {
                    manualCalculation = value;
                    if (!manualCalculation)
                        editMode_ButtonClick(null, null);
                }
            }
        }

        /// <summary>
        /// Forces one evaluation even in manual mode by clearing the flag around CalculateAll and
        /// then restoring it.
        /// </summary>
        internal void editMode_ButtonClick(object sender, EventArgs e)
        {
            if (currentDocument.Data != null)
            {
                bool previous = manualCalculation;
                manualCalculation = false;
                CalculateAll();
                manualCalculation = previous;
                if (cube != null)
                    cube.Refresh();
            }
        }

        /// <summary>
        /// Ticks the automatic item (index 0) or the manual item (index 1) to match the current
        /// mode.
        /// </summary>
        private void editMode_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem item = editMode.DropDownItems[0] as ToolStripMenuItem;
            if (item != null)
                item.Checked = !manualCalculation;
            item = editMode.DropDownItems[1] as ToolStripMenuItem;
            if (item != null)
                item.Checked = manualCalculation;
        }

        /// <summary>
        /// Item tags 0, 1 and 2 select automatic mode, manual mode and the debug tool; exceptions
        /// from any of them are swallowed here.
        /// </summary>
        private void editMode_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                switch ((int)e.ClickedItem.Tag)
                {
                    case 0:
                        ManualCalculation = false;
                        break;
                    case 1:
                        ManualCalculation = true;
                        break;
                    case 2:
                        DebugSystem();
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns at once unless there is an evaluator with a non-empty calculation order.
        /// </summary>
        private void DebugSystem()
        {
            DataSpace ds = currentDocument.Data;
            if ((ds.Eval == null) || (ds.Eval.CalculationOrder == null) || (ds.Eval.CalculationOrder.Length == 0))
                return;

            // With Shift held, it recompiles under a debugger instead of opening DebugTool. A
            // debugger must already be attached or be launched. DebugerColumnName is set to Atrapa
            // before compiling; afterwards it holds newline-separated file paths, which are
            // deleted along with their folder unless the folder name ends with Temp. The previous
            // evaluator is put back at the end.
            if (ModifierKeys == Keys.Shift)
            {
                if (!Debugger.IsAttached && !Debugger.Launch())
                    return;
                MathEval previousEval = ds.Eval;
                ds.DebugerColumnName = "Atrapa";
                ds.CompileFormula();
                if (ds.Eval != null)
                    ds.Eval.CalculateAll();
                if (ds.DebugerColumnName != null)
                {
                    string[] files = ds.DebugerColumnName.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch { }
                    }
                    if (files.Length != 0)
                    {
                        string directory = Path.GetDirectoryName(files[0]);
                        if (!directory.EndsWith("Temp", StringComparison.CurrentCultureIgnoreCase))
                        {
                            try
                            {
                                Directory.Delete(directory);
                            }
                            catch { }
                        }
                    }
                }
                ds.DebugerColumnName = null;
                ds.Eval = previousEval;
                return;
            }

            // The log handlers are detached while DebugTool runs on the data space and attached
            // again afterwards, so its evaluations do not fill the log.
            ds.CalculationError -= new CyraVex.DataEngine.DataSpace.CompilationErrorDelegate(ds_CalculationError);
            ds.ExtendedCompilationError -= new CyraVex.DataEngine.DataSpace.ExtendedCompilationErrorDelegate(ds_ExtendedCompilationError);
            editMode.HideDropDown();
            Cursor = Cursors.WaitCursor;
            DebugTool debugTool = new DebugTool(ds);
            debugTool.ShowDebug();
            Cursor = Cursors.Default;
            ds.CalculationError += new CyraVex.DataEngine.DataSpace.CompilationErrorDelegate(ds_CalculationError);
            ds.ExtendedCompilationError += new CyraVex.DataEngine.DataSpace.ExtendedCompilationErrorDelegate(ds_ExtendedCompilationError);
        }
        #endregion

        /// <summary>
        /// Creates the children in dependency order. The popups come first, because
        /// InitializeMainModeler hands them to every list. The menu, tabs and property pages come
        /// before tabMain, which uses them as pages, followed by the splitter, mini modeler and
        /// cube. The cube is added first and the tool strip last, so docking puts the strip on top,
        /// then the document tabs, tabMain, splitter and mini modeler, and the cube fills the rest.
        /// The page controls are not docked.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // DimensionPopup
            //
            dimensionPopup = new DimensionPopup();
            dimensionPopup.Visible = false;
            dimensionPopup.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            dimensionPopup.Closing += new ToolStripDropDownClosingEventHandler(popupFilter_Closing);
            
            //
            // ConditionalPopup
            //
            conditionalPopup = new ConditionalPopup();
            conditionalPopup.Visible = false;
            conditionalPopup.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            conditionalPopup.Closing += new ToolStripDropDownClosingEventHandler(popupFilter_Closing);
            
            //
            // InitializeMenu
            //
            InitializeMenu();

            //
            // TabDocuments
            //
            tabDocuments = new TabPageControl();
            tabDocuments.Dock = DockStyle.Top;
            tabDocuments.ActiveColor = Color.Orange;
            tabDocuments.DoubleBuffer = false;
            tabDocuments.EnforceClosingPage = false;
            tabDocuments.MaximumSize = new Size(2048, 21);
            tabDocuments.MinimumSize = new Size(0, 21);
            tabDocuments.RotateTab = false;
            tabDocuments.ShadowColor = SystemColors.ButtonFace;
            tabDocuments.ShowCloseButton = false;
            tabDocuments.ShowCloseButtonOnPages = false;
            tabDocuments.ShowNavigateButton = true;
            tabDocuments.SetBounds(0, 16, 446, 21);
            tabDocuments.SwapTabsUsingMouse = false;
            tabDocuments.TabHeight = 20;
            tabDocuments.TabStop = false;
            tabDocuments.TabVerticalGap = 8;
            tabDocuments.TryPreserveTabOrder = true;
            tabDocuments.OnSelectedTab += new TabPageControl.SelectionTabDelegate(tabDocuments_OnSelectedTab);

            generalProps = new SummaryProps();
            generalProps.Visible = false;
            generalProps.OnApply += new ColumnProps.ApplyPropsDelegate(generalProps_OnApply);

            columnProps = new ColumnProps();
            columnProps.Visible = false;
            columnProps.OnApply += new ColumnProps.ApplyPropsDelegate(columnProps_OnApply);

            InitializeMainModeler();

            //
            // tabMain
            //
            tabMain = new GraphicalTab();
            tabMain.Dock = DockStyle.Top;
            tabMain.LargeImageSize = 52;
            tabMain.SmallImageSize = 38;
            tabMain.MaximumSize = new Size(DESIGNER_TAB, 1024);
            tabMain.MinimumSize = new Size(DESIGNER_TAB, DEFAULT_SIZE);
            tabMain.Size = new Size(DESIGNER_TAB, DEFAULT_SIZE);
            tabMain.Offset = 1;
            tabMain.Tabs.Add(new TabPageItem(TAB_COMPOSER, TAB_COMPOSER, panelDesigner));
            tabMain.Tabs.Add(new TabPageItem(TAB_COLUMNS, TAB_COLUMNS, columnProps));
            tabMain.Tabs.Add(new TabPageItem(TAB_SIGNAL, TAB_SIGNAL, columnProps));
            tabMain.Tabs.Add(new TabPageItem(TAB_CALCS, TAB_CALCS, columnProps));
            tabMain.Tabs.Add(new TabPageItem(TAB_GENERAL, TAB_GENERAL, generalProps));
            tabMain.OnSelectedTab += new TabPageControl.SelectionTabDelegate(tabMain_OnSelectedTab);
            tabMain.Resize += new EventHandler(tabMain_Resize);
            tabMain.VisibleChanged += new EventHandler(tabMain_VisibleChanged);
            
            designerSplitter = new DalnoVo.Controls.Splitter();
            designerSplitter.Dock = DockStyle.Top;
            designerSplitter.BackColor = SystemColors.Control;
            designerSplitter.FrameColor = SystemColors.Control;
            designerSplitter.HotSpotEnabled = true;
            designerSplitter.HotSpotHighlight = Color.FromArgb(70, 51, 153, 255);
            designerSplitter.TabStop = false;

            miniModeler = new MiniModeler();
            miniModeler.Dock = DockStyle.Top;
            miniModeler.AllowDrop = true;
            miniModeler.Font = new Font("Tahoma", 9f, FontStyle.Bold);
            miniModeler.OnDimensionPopup += new Cube.DimensionPopupDelegate(cube_OnDimensionPopup);
            miniModeler.OnDragDropApply += new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
            miniModeler.DoubleClick += new EventHandler(miniModeler_DoubleClick);
            miniModeler.SetBounds(0, 0, 0, 0, BoundsSpecified.Location);
            
            //
            // cube
            //
            cube = new Cube();
            cube.Visible = false;
            cube.HeaderFont = new Font("Tahoma", 9f, FontStyle.Bold);
            cube.Dock = DockStyle.Fill;
            cube.OnColumnClick += new Cube.ColumnClickDelegate(cube_OnColumnDblClick);
            cube.OnMeasureClick += new Cube.ColumnClickDelegate(cube_OnColumnDblClick);
            cube.OnDimensionPopup += new Cube.DimensionPopupDelegate(cube_OnDimensionPopup);
            
            //
            // This
            //
            this.SuspendLayout();
            this.Controls.Add(cube);
            this.Controls.Add(miniModeler);
            this.Controls.Add(designerSplitter); 
            this.Controls.Add(tabMain);
            this.Controls.Add(tabDocuments);
            this.Controls.Add(this.CubeToolStrip);
            this.Controls.Add(panelDesigner);           
            this.Controls.Add(columnProps);
            this.Controls.Add(generalProps);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// When tabMain is hidden while the designer panel is shown, design mode is left so the
        /// undocked pages are hidden too.
        /// </summary>
        private void tabMain_VisibleChanged(object sender, EventArgs e)
        {
            if (!tabMain.Visible && panelDesigner.Visible)
                Design = false;
        }
        
        /// <summary>
        /// Builds the labels, combos and five lists of the Designer page and puts them on
        /// panelDesigner. The bounds set here are only initial; tabMain_Resize recomputes them.
        /// </summary>
        private void InitializeMainModeler()
        {
            //
            // lblRow
            //
            lblRow = new System.Windows.Forms.Label();
            lblRow.BackColor = Color.Gainsboro;
            lblRow.BorderStyle = BorderStyle.FixedSingle;
            lblRow.CausesValidation = false;
            lblRow.FlatStyle = FlatStyle.Flat;
            lblRow.SetBounds(6, 7, DESIGNER_TAB, 23);
            lblRow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblRow.UseMnemonic = false;
            //
            // listRows
            //
            listRows = new ListExtender(2);
            // Constructed with 2, the number ChangeView uses for rows.
            listRows.AllowDrop = true;
            listRows.BackColor = Color.White;
            listRows.SetBounds(6, 29, 220, 259);
            // Rows hold 1 to 15 columns; FindElement and ChangeView check MinCount and MaxCount.
            listRows.MaxCount = 15;
            listRows.MinCount = 1;
            listRows.VisibledRows = 8;
            listRows.DimensionSelector = dimensionPopup;
            listRows.ConditionalSelector = conditionalPopup;
            listRows.ApplyOnDrop += new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
            listRows.ActiveColumnContext += new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
            listRows.ApplyColumnDblClick += new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
            //
            // lblColumn
            //
            lblColumn = new System.Windows.Forms.Label();
            lblColumn.BackColor = Color.Gainsboro;
            lblColumn.BorderStyle = BorderStyle.FixedSingle;
            lblColumn.CausesValidation = false;
            lblColumn.FlatStyle = FlatStyle.Flat;
            lblColumn.SetBounds(238, 7, DESIGNER_TAB, 23);
            lblColumn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblColumn.UseMnemonic = false;
            //
            // listColumns
            //
            listColumns = new ListExtender(1);
            listColumns.AllowDrop = true;
            listColumns.BackColor = Color.White;
            listColumns.SetBounds(238, 29, 220, 259);
            listColumns.MaxCount = 15;
            // The columns list may be empty.
            listColumns.MinCount = 0;
            listColumns.VisibledRows = 8;
            listColumns.DimensionSelector = dimensionPopup;
            listColumns.ConditionalSelector = conditionalPopup;
            listColumns.ApplyOnDrop += new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
            listColumns.ActiveColumnContext += new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
            listColumns.ApplyColumnDblClick += new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
            //
            // lblMeasure
            //
            lblMeasure = new System.Windows.Forms.Label();
            lblMeasure.BackColor = Color.Gainsboro;
            lblMeasure.BorderStyle = BorderStyle.FixedSingle;
            lblMeasure.CausesValidation = false;
            lblMeasure.FlatStyle = FlatStyle.Flat;
            lblMeasure.SetBounds(464, 7, DESIGNER_TAB, 23);
            lblMeasure.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblMeasure.UseMnemonic = false;
            //
            // cmbMeasure
            //
            cmbMeasure = new System.Windows.Forms.ComboBox();
            cmbMeasure.DropDownStyle = ComboBoxStyle.DropDownList;
            // Two items with dummy text; Localize replaces their texts by index, so the items must
            // exist beforehand.
            cmbMeasure.Items.AddRange(new object[] { "1", "2" });
            cmbMeasure.SetBounds(563, 7, 121, 21);
            cmbMeasure.SelectedIndexChanged += new EventHandler(cmbMeasure_SelectedIndexChanged);
            //
            // listMeasures
            //
            listMeasures = new ListExtender(3);
            listMeasures.AllowDrop = true;
            listMeasures.BackColor = Color.White;
            listMeasures.SetBounds(464, 29, 220, 259);
            // Measures are unlimited, but at least one must remain. ManageLevel is set only on
            // this list, matching the level handling ChangeView applies to measures.
            listMeasures.MaxCount = int.MaxValue;
            listMeasures.MinCount = 1;
            listMeasures.VisibledRows = 8;
            listMeasures.DimensionSelector = dimensionPopup;
            listMeasures.ManageLevel = true;
            listMeasures.ConditionalSelector = conditionalPopup;
            listMeasures.ApplyOnDrop += new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
            listMeasures.ActiveColumnContext += new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
            listMeasures.ApplyColumnDblClick += new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
            //
            // lblAccessible
            //
            lblAccessible = new System.Windows.Forms.Label();
            lblAccessible.BackColor = Color.Gainsboro;
            lblAccessible.BorderStyle = BorderStyle.FixedSingle;
            lblAccessible.CausesValidation = false;
            lblAccessible.FlatStyle = FlatStyle.Flat;
            lblAccessible.SetBounds(690, 7, DESIGNER_TAB, 23);
            lblAccessible.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblAccessible.UseMnemonic = false;
            //
            // cmbSort
            //
            cmbSort = new System.Windows.Forms.ComboBox();
            cmbSort.DropDownStyle = ComboBoxStyle.DropDownList;
            // Four sort options; the selected index becomes the list's SortingMode and the
            // document's Order.
            cmbSort.Items.AddRange(new object[] { "0", "1", "2", "3" });
            cmbSort.SetBounds(789, 7, 121, 21);
            cmbSort.SelectedIndexChanged += new EventHandler(cmbSort_SelectedIndexChanged);
            //
            // listAll
            //
            listAll = new ListExtender(0);
            listAll.AllowDrop = true;
            listAll.BackColor = Color.White;
            listAll.SetBounds(690, 29, 220, 259);
            listAll.MaxCount = int.MaxValue;
            listAll.MinCount = 0;
            listAll.VisibledRows = 8;
            listAll.DimensionSelector = dimensionPopup;
            listAll.ConditionalSelector = conditionalPopup;
            listAll.ApplyOnDrop += new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
            listAll.ActiveColumnContext += new ListExtender.ElementContextMenu(listAll_ActiveColumnContext);
            listAll.ApplyColumnDblClick += new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
            //
            // lblHidden
            //
            lblHidden = new System.Windows.Forms.Label();
            lblHidden.BackColor = Color.Gainsboro;
            lblHidden.BorderStyle = BorderStyle.FixedSingle;
            lblHidden.CausesValidation = false;
            lblHidden.FlatStyle = FlatStyle.Flat;
            lblHidden.SetBounds(917, 7, DESIGNER_TAB, 23);
            lblHidden.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblHidden.UseMnemonic = false;
            // The hidden list, its label and its combo start invisible until ShowHidden is set.
            lblHidden.Visible = false;
            //
            // cmbHidden
            //
            cmbHidden = new System.Windows.Forms.ComboBox();
            cmbHidden.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbHidden.Items.AddRange(new object[] { "0", "1", "2", "3" });
            cmbHidden.SetBounds(1016, 7, 121, 21);
            cmbHidden.Visible = false;
            cmbHidden.SelectedIndexChanged += new EventHandler(cmbHidden_SelectedIndexChanged);
            //
            // listHidden
            //
            listHidden = new ListExtender(4);
            listHidden.AllowDrop = true;
            listHidden.BackColor = Color.White;
            listHidden.SetBounds(917, 29, 220, 259);
            listHidden.MaxCount = int.MaxValue;
            listHidden.MinCount = 0;
            listHidden.Visible = false;
            listHidden.VisibledRows = 8;
            listHidden.DimensionSelector = dimensionPopup;
            listHidden.ConditionalSelector = conditionalPopup;
            listHidden.ApplyOnDrop += new ListExtender.ApplyOnDropDelegate(ApplyCubeComposer);
            listHidden.ApplyColumnDblClick += new ListExtender.CubeColumnDblClickDelegate(cube_OnColumnDblClick);
            //panelDesigner
            panelDesigner = new Control();
            // Layout is suspended while the children are added, and the resume does not force a
            // layout pass.
            panelDesigner.SuspendLayout();
            panelDesigner.AllowDrop = true;
            panelDesigner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            panelDesigner.CausesValidation = false;
            panelDesigner.Controls.Add(this.lblRow);
            panelDesigner.Controls.Add(this.listRows);
            panelDesigner.Controls.Add(this.lblColumn);
            panelDesigner.Controls.Add(this.listColumns);
            panelDesigner.Controls.Add(this.lblMeasure);
            panelDesigner.Controls.Add(this.cmbMeasure);
            panelDesigner.Controls.Add(this.listMeasures);
            panelDesigner.Controls.Add(this.lblAccessible);
            panelDesigner.Controls.Add(this.cmbSort);
            panelDesigner.Controls.Add(this.listAll);
            panelDesigner.Controls.Add(this.lblHidden);
            panelDesigner.Controls.Add(this.cmbHidden);
            panelDesigner.Controls.Add(this.listHidden);
            panelDesigner.Visible = false;
            panelDesigner.DragOver += new DragEventHandler(panelDesigner_DragOver);
            panelDesigner.ResumeLayout(false);
        }

        /// <summary>
        /// Creates every tool strip item and the column context menu, sets the Tags that the
        /// handlers read back, and subscribes the handlers that Dispose later detaches.
        /// </summary>
        private void InitializeMenu()
        {
            //
            // menuStrip
            //
            this.CubeToolStrip = new ToolStrip();
            this.CubeToolStrip.Dock = DockStyle.Top;
            this.CubeToolStrip.ItemClicked += new ToolStripItemClickedEventHandler(CubeToolStrip_ItemClicked);
            //
            // menu measure
            //
            this.tsMeasureLabel = new ToolStripLabel();
            this.tsMeasureLabel.Visible = false;
            this.tsMeasureSpaces = new ToolStripComboBox();
            this.tsMeasureSpaces.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tsMeasureSpaces.Size = new Size(160, 25);
            this.tsMeasureSpaces.Visible = false;
            this.tsMeasureSpaces.SelectedIndexChanged += new EventHandler(tsMeasureSpaces_SelectedIndexChanged);
            //
            // menu horizontal
            //
            this.toolHorizontal = new ToolStripSplitButton();
            this.toolHorizontal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // toolRoller_DropDownOpening reads Tag 0 as the row list and Tag 1 as the column list.
            this.toolHorizontal.Tag = 0;
            this.toolHorizontal.ButtonClick += new EventHandler(toolRoller_ButtonClick);
            this.toolHorizontal.DropDownOpening += new EventHandler(toolRoller_DropDownOpening);
            //
            // menu vertical
            //
            this.toolVertical = new ToolStripSplitButton();
            this.toolVertical.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolVertical.Tag = 1;
            this.toolVertical.ButtonClick += new EventHandler(toolRoller_ButtonClick);
            this.toolVertical.DropDownOpening += new EventHandler(toolRoller_DropDownOpening);
            //
            // menu items
            //
            this.tsDesignerBtn = new ToolStripButton();
            this.tsDesignerView = new ToolStripDropDownButton();
            this.tsViewByHierarchy = new ToolStripMenuItem();
            this.tsViewByUser = new ToolStripMenuItem();
            this.tsViewByType = new ToolStripMenuItem();
            this.toolAdvanced = new ToolStripDropDownButton();
            this.toolActiveRank = new ToolStripMenuItem();
            this.toolActivePareto = new ToolStripMenuItem();
            this.toolActiveRange = new ToolStripMenuItem();
            this.toolActiveMedian = new ToolStripMenuItem();
            this.toolActiveRank2 = new ToolStripMenuItem();
            this.toolActivePareto2 = new ToolStripMenuItem();
            this.toolActiveRange2 = new ToolStripMenuItem();
            this.toolActiveMedian2 = new ToolStripMenuItem();
            this.toolNumeric = new ToolStripMenuItem();
            this.toolText = new ToolStripMenuItem();
            this.toolNumeric2 = new ToolStripMenuItem();
            this.toolText2 = new ToolStripMenuItem();
            this.toolReferentColumn = new ToolStripMenuItem();
            this.toolAtrapa = new ToolStripMenuItem();
            this.toolVectorColumn = new ToolStripMenuItem();
            this.toolPlugIn = new ToolStripDropDownButton();
            this.toolCentralPoint = new ToolStripMenuItem();
            this.toolCentralPointFree = new ToolStripMenuItem();
            this.toolCSV = new ToolStripMenuItem();
            this.toolFormularz = new ToolStripDropDownButton();
            this.toolXLSExport = new ToolStripMenuItem();
            this.toolXLSImport = new ToolStripMenuItem();
            this.toolViews = new ToolStripDropDownButton();
            this.toolCube = new ToolStripMenuItem();
            this.toolMixed = new ToolStripMenuItem();
            this.toolLinear = new ToolStripMenuItem();
            this.toolArea = new ToolStripMenuItem();
            this.toolBubble = new ToolStripMenuItem();
            this.toolPerformance = new ToolStripMenuItem();
            this.toolPie = new ToolStripMenuItem();
            this.toolChartSettings = new ToolStripDropDownButton();
            this.toolLegend = new ToolStripMenuItem();
            this.toolLabels = new ToolStripMenuItem();
            this.toolRelative = new ToolStripMenuItem();
            this.toolEvenOddFields = new ToolStripMenuItem();
            this.toolForceAxis = new ToolStripMenuItem();
            this.toolSwap = new ToolStripMenuItem();
            this.toolResetZoom = new ToolStripMenuItem();
            this.editMode = new ToolStripSplitButton();
            this.lblNavigation = new ToolStripLabel();
            this.toolUndo = new ToolStripSplitButton();
            this.toolRedo = new ToolStripSplitButton();
            this.toolFilter = new ToolStripDropDownButton();
            this.toolReset = new ToolStripMenuItem();
            this.toolFilterCopy = new ToolStripMenuItem();
            this.toolFilterPaste = new ToolStripMenuItem();
            this.toolEditContext = new ToolStripButton();
            //
            // menu edit mode
            //
            this.editMode.ButtonClick += new EventHandler(editMode_ButtonClick);
            this.editMode.DropDownOpening += new EventHandler(editMode_DropDownOpening);
            this.editMode.DropDownItemClicked += new ToolStripItemClickedEventHandler(editMode_DropDownItemClicked);
            // Tags 0 and 1 are read in editMode_DropDownItemClicked; the texts are replaced in
            // Localize.
            this.editMode.DropDownItems.Add("1").Tag = 0;
            this.editMode.DropDownItems.Add("2").Tag = 1;
            // The debug item is added only when CertificateSettings.DebugTool is set, after a
            // separator. It therefore sits at index 3, with Tag 2 and Control+D as its shortcut.
            if (CyraVex.ApplicationSettings.CertificateSettings.DebugTool)
            {
                editMode.DropDownItems.Add(new ToolStripSeparator());
                editMode.DropDownItems.Add(new ToolStripMenuItem("3") { ShortcutKeys = (Keys.Control | Keys.D), Tag = 2 });
            }
            //
            // menu designer toggle
            //
            this.tsDesignerBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsDesignerBtn.Click += new EventHandler(tsDesignerBtn_Click);
            //
            // menu designer display options
            //
            this.tsViewColorSchema = new ToolStripMenuItem();
            // Six schema items, tags 0 to 5, one per start/final colour pair.
            this.tsViewColorSchema.DropDownItems.Add(new ToolStripMenuItem() { Tag = 0 });
            this.tsViewColorSchema.DropDownItems.Add(new ToolStripMenuItem() { Tag = 1 });
            this.tsViewColorSchema.DropDownItems.Add(new ToolStripMenuItem() { Tag = 2 });
            this.tsViewColorSchema.DropDownItems.Add(new ToolStripMenuItem() { Tag = 3 });
            this.tsViewColorSchema.DropDownItems.Add(new ToolStripMenuItem() { Tag = 4 });
            this.tsViewColorSchema.DropDownItems.Add(new ToolStripMenuItem() { Tag = 5 });
            this.tsViewColorSchema.DropDownItemClicked += new ToolStripItemClickedEventHandler(tsViewColorSchema_DropDownItemClicked);
            this.tsDesignerView.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsDesignerView.DropDownItems.AddRange(new ToolStripItem[] { tsViewByHierarchy, tsViewByUser, tsViewByType, new ToolStripSeparator(), tsViewColorSchema });
            // Stays disabled until the Design setter enables it.
            this.tsDesignerView.Enabled = false;
            this.tsDesignerView.DropDownOpening += new EventHandler(tsDesignerView_DropDownOpening);
            //
            // menu designer hierarchy view
            //
            this.tsViewByHierarchy.Tag = 0;
            this.tsViewByHierarchy.Click += new EventHandler(tsChangeDesignerView_Click);
            //
            // menu designer user view
            //
            this.tsViewByUser.Tag = 1;
            this.tsViewByUser.Click += new EventHandler(tsChangeDesignerView_Click);
            //
            // menu designer type view
            //
            this.tsViewByType.Tag = 2;
            this.tsViewByType.Click += new EventHandler(tsChangeDesignerView_Click);
            //
            // menu advanced toolbar
            //
            this.toolAdvanced.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // The advanced menu holds the calculated, referential, analysis and vector column
            // commands.
            this.toolAdvanced.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolNumeric, 
            this.toolText, new ToolStripSeparator(), 
            this.toolReferentColumn,
            new ToolStripSeparator(), 
            this.toolActiveRank,
            this.toolActivePareto,
            this.toolActiveRange,
            this.toolActiveMedian,
            new ToolStripSeparator(),
            this.toolVectorColumn});
            // Enabled by the Design setter.
            this.toolAdvanced.Enabled = false;
            this.toolAdvanced.DropDownOpening += new EventHandler(toolAdvance_DropDownOpening);
            // Its items are for design mode (Design enables it); Mono's keyboard opens a disabled
            // drop-down (Left onto the button, then Down), so a closed one stays closed.
            this.toolAdvanced.DropDown.Opening += delegate(object sender, System.ComponentModel.CancelEventArgs e) { e.Cancel = !toolAdvanced.Enabled; };
            //
            // toolNumeric
            //
            this.toolNumeric.Click += new EventHandler(toolAddCalculated_Click);
            //
            // toolText
            //
            this.toolText.Click += new EventHandler(toolAddCalculated_Click);
            //
            // toolActiveRank
            //
            this.toolActiveRank.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank;
            // Each analysis item's Tag is combined with NewSettings when its column is created.
            this.toolActiveRank.Click += new EventHandler(toolActiveColumn_Click);
            //
            // toolActivePareto
            //
            this.toolActivePareto.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto;
            this.toolActivePareto.Click += new EventHandler(toolActiveColumn_Click);
            //
            // toolActiveRange
            //
            this.toolActiveRange.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisRange;
            this.toolActiveRange.Click += new EventHandler(toolActiveColumn_Click);
            //
            // toolActiveMedian
            //
            this.toolActiveMedian.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian;
            this.toolActiveMedian.Click += new EventHandler(toolActiveColumn_Click);
            //
            // toolReferentColumn
            //
            this.toolReferentColumn.DropDownItems.AddRange(new ToolStripItem[] { this.toolAtrapa });
            //
            // toolVectorColumn
            //
            this.toolVectorColumn.Click += new EventHandler(toolVectorColumn_Click);
            //
            // toolPlugIn
            //
            this.toolPlugIn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolPlugIn.DropDownItems.AddRange(new ToolStripItem[] { this.toolCentralPoint, this.toolCentralPointFree, this.toolCSV });
            this.toolPlugIn.DropDownOpening += new EventHandler(toolExport_Click);
            //
            // toolCentralPoint
            //
            this.toolCentralPoint.Tag = 0;
            // Tag 0 leaves DoNotMergeCells unset and Tag 1 sets it in ExportCentralPointToExcel.
            this.toolCentralPoint.Click += new EventHandler(toolExcelExport_Click);
            //
            // toolCentralPointFree
            //
            this.toolCentralPointFree.Tag = 1;
            this.toolCentralPointFree.Click += new EventHandler(toolExcelExport_Click);
            //
            // toolCSV
            //
            this.toolCSV.Click += new EventHandler(toolDataExport);
            //
            // toolFormularz
            //
            this.toolFormularz.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolFormularz.DropDownItems.AddRange(new ToolStripItem[] { this.toolXLSExport, this.toolXLSImport });
            //
            // toolXLSExport
            //
            this.toolXLSExport.Click += new EventHandler(toolXLS_Click);
            //
            // toolXLSImport
            //
            this.toolXLSImport.Click += new EventHandler(toolXLSImport_Click);
            //
            // toolViews
            //
            this.toolViews.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolViews.DropDownItems.AddRange(new ToolStripItem[] { 
            this.toolCube, 
            this.toolMixed, 
            this.toolLinear, 
            this.toolArea, 
            this.toolBubble, 
            this.toolPerformance, 
            this.toolPie });
            this.toolViews.DropDownOpening += new EventHandler(toolViews_DropDownOpening);
            //
            // toolCube
            //
            this.toolCube.Tag = 0;
            // These view tags are the values the DocumentView setter matches and passes to the
            // cube as ControlType.
            this.toolCube.Click += new EventHandler(toolCube_Click);
            //
            // toolMixed
            //
            this.toolMixed.Tag = 0x0204;
            this.toolMixed.Click += new EventHandler(toolCube_Click);
            //
            // toolLinear
            //
            this.toolLinear.Tag = 4;
            this.toolLinear.Click += new EventHandler(toolCube_Click);
            //
            // toolArea
            //
            this.toolArea.Tag = 1028;
            this.toolArea.Click += new EventHandler(toolCube_Click);
            //
            // toolBubble
            //
            this.toolBubble.Tag = 1;
            this.toolBubble.Click += new EventHandler(toolCube_Click);
            //
            // toolPerformance
            //
            this.toolPerformance.Tag = 2;
            this.toolPerformance.Click += new EventHandler(toolCube_Click);
            //
            // toolPie
            //
            this.toolPie.Tag = 3;
            this.toolPie.Click += new EventHandler(toolCube_Click);
            //
            // toolChartSettings
            //
            this.toolChartSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolChartSettings.DropDownItems.AddRange(new ToolStripItem[] { 
            this.toolLegend, 
            this.toolLabels, new ToolStripSeparator(), 
            this.toolRelative, 
            this.toolForceAxis, 
            this.toolEvenOddFields, new ToolStripSeparator(), 
            this.toolSwap, new ToolStripSeparator(), 
            this.toolResetZoom });
            //
            // toolLegend
            //
            this.toolLegend.Checked = true;
            // Legend and labels start checked; the other chart options start cleared.
            this.toolLegend.CheckOnClick = true;
            this.toolLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolLegend.Click += new EventHandler(toolLegend_Click);
            //
            // toolLabels
            //
            this.toolLabels.Checked = true;
            this.toolLabels.CheckOnClick = true;
            this.toolLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolLabels.Click += new EventHandler(toolLabels_Click);
            //
            // toolRelative
            //
            this.toolRelative.CheckOnClick = true;
            this.toolRelative.Click += new EventHandler(toolRelative_Click);
            //
            // toolEvenOddFields
            //
            this.toolEvenOddFields.CheckOnClick = true;
            this.toolEvenOddFields.Click += new EventHandler(toolEvenOdd_Click);
            //
            // toolForceAxis
            //
            this.toolForceAxis.CheckOnClick = true;
            this.toolForceAxis.Click += new EventHandler(toolForceAxis_Click);
            //
            // toolSwap
            //
            this.toolSwap.CheckOnClick = true;
            this.toolSwap.Click += new EventHandler(toolSwap_Click);
            //
            // toolResetZoom
            //
            this.toolResetZoom.Click += new EventHandler(toolResetZoom_Click);
            //
            // toolUndo
            //
            this.toolUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // The shared drop-down handler reads "0" as undo and "1" as redo.
            this.toolUndo.Tag = "0";
            this.toolUndo.ButtonClick += new EventHandler(toolUndo_ButtonClick);
            this.toolUndo.DropDownOpening += new EventHandler(toolUndo_DropDownOpening);
            this.toolUndo.DropDownItemClicked += new ToolStripItemClickedEventHandler(toolUndo_DropDownItemClicked);
            //
            // toolRedo
            //
            this.toolRedo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolRedo.Tag = "1";
            this.toolRedo.ButtonClick += new EventHandler(toolRedo_ButtonClick);
            this.toolRedo.DropDownOpening += new EventHandler(toolRedo_DropDownOpening);
            this.toolRedo.DropDownItemClicked += new ToolStripItemClickedEventHandler(toolUndo_DropDownItemClicked);
            //
            // toolFilter
            //
            this.toolFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolFilter.DropDownItems.AddRange(new ToolStripItem[] { 
            this.toolReset, 
            new ToolStripSeparator(), 
            this.toolFilterCopy, 
            this.toolFilterPaste });
            this.toolFilter.DropDownOpening += new EventHandler(toolFilter_DropDownOpening);
            //
            // toolReset
            //
            this.toolReset.Click += new EventHandler(toolReset_Click);
            //
            // toolFilterCopy
            //
            this.toolFilterCopy.Click += new EventHandler(toolFilterCopy_Click);
            //
            // toolFilterPaste
            //
            this.toolFilterPaste.Click += new EventHandler(toolFilterPaste_Click);
            //
            // toolEditContext
            //
            this.toolEditContext.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Hidden from the start.
            this.toolEditContext.Visible = false;
            this.toolEditContext.Click += new EventHandler(toolEditContext_Click);
            //
            // CubeToolStrip
            //
            this.CubeToolStrip.Items.AddRange(new ToolStripItem[] {
                this.tsMeasureLabel,
                this.tsMeasureSpaces,
                this.toolHorizontal,
                this.toolVertical,                
                new ToolStripSeparator(),
                this.tsDesignerBtn,
                this.tsDesignerView,
                this.toolAdvanced,
                new ToolStripSeparator(), 
                this.toolPlugIn,
                this.toolFormularz,
                new ToolStripSeparator(), 
                this.toolViews,
                this.toolChartSettings,
                new ToolStripSeparator(), 
                editMode,
                new ToolStripSeparator(), 
                lblNavigation, 
                toolUndo,
                toolRedo,
                toolFilter,
                toolEditContext});

            //
            // toolAppearance
            //
            this.toolAppearance = new ToolStripMenuItem();
            // Each of these context items holds in its Tag the DesignerMode it opens.
            this.toolAppearance.Tag = DesignerMode.Column;
            this.toolAppearance.Click += new EventHandler(toolContextElement_Click);
            //
            // toolSignals
            //
            this.toolSignals = new ToolStripMenuItem();
            this.toolSignals.Tag = DesignerMode.Highlights;
            this.toolSignals.Click += new EventHandler(toolContextElement_Click);
            //
            // toolCalculations
            //
            this.toolCalculations = new ToolStripMenuItem();
            this.toolCalculations.Tag = DesignerMode.Dynamic;
            this.toolCalculations.Click += new EventHandler(toolContextElement_Click);
            //
            // toolDelete
            //
            this.toolDelete = new ToolStripMenuItem();
            this.toolDelete.Click += new EventHandler(toolDelete_Click);
            //
            // toolActiveRank2
            //
            this.toolActiveRank2.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank;
            // The in-place analysis items carry the same analysis tags as the tool strip ones.
            this.toolActivePareto2.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto;
            this.toolActiveRange2.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisRange;
            this.toolActiveMedian2.Tag = CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian;
            this.toolNumeric2.Click += new EventHandler(toolCalculationInplace_Click);
            this.toolText2.Click += new EventHandler(toolCalculationInplace_Click);
            this.toolActiveRank2.Click += new EventHandler(toolActiveColumnInplace_Click);
            this.toolActivePareto2.Click += new EventHandler(toolActiveColumnInplace_Click);
            this.toolActiveRange2.Click += new EventHandler(toolActiveColumnInplace_Click);
            this.toolActiveMedian2.Click += new EventHandler(toolActiveColumnInplace_Click);
            //
            // ColumnContext
            //
            ColumnContext = new ContextMenuStrip();
            // Index order matters here: listAll_ActiveColumnContext toggles Items[10], the
            // separator before toolDelete.
            ColumnContext.Items.AddRange(new ToolStripItem[] {
            this.toolAppearance,
            this.toolSignals,
            this.toolCalculations,
            new ToolStripSeparator(),
            this.toolNumeric2,
            this.toolText2,
            this.toolActiveRank2,
            this.toolActivePareto2,
            this.toolActiveRange2,
            this.toolActiveMedian2,
            new ToolStripSeparator(),
            this.toolDelete});
        }
    }
}

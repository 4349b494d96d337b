/*
 * Lets the user build a matrix report item, or a tablix when the edited element is not a
 * MatrixElement, by dragging dataset columns between four list boxes: available fields, column
 * groupings, row groupings and values. Layout options are chosen on the Details tab. Almost every
 * control change calls PreviewElements, which removes the item stored in the parent under
 * lastElementName and builds a new one from the current control state through CreateMatrixEx, so
 * the report surface shows a live preview. The constructor restores saved choices with LoadData
 * while InLoadData blocks previews. On closing, SaveData copies the control state into the wizard
 * data, which is handed back to the document.
 */
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Drawing;
using CyraVex.Document.Template.RDLReport;
using CyraVex.DataEngine;
using Unit = CyraVex.Designer.Controls.Unit.Unit;
using Matrix = CyraVex.Document.Template.RDLReport.Matrix;
using Rectangle = System.Drawing.Rectangle;


namespace CyraVex.Designer.RDLReport.Wizard
{
    public partial class MatrixWizard : Form
    {
        #region Fields
        /// <summary>
        /// Source of the document, which lists datasets, returns column objects, creates unique
        /// names and stores the wizard data; invalidated after each rebuilt preview.
        /// </summary>
        private ReportLayout reportLayout;
        /// <summary>
        /// Vertical position of the element being edited, given to every rebuilt preview so it
        /// stays in place.
        /// </summary>
        private Unit top;
        /// <summary>
        /// Y offset in pixels of the insertion line painted while dragging. DrawItem draws the line
        /// only when the value is above 0, so -10 means no line.
        /// </summary>
        private int dragLine = -10;
        /// <summary>
        /// Line painted last; UpdateDragLine repaints the list box only when the new line differs
        /// from it, not on every DragOver event.
        /// </summary>
        private int lastDragLine = -10;
        /// <summary>
        /// Mouse-down location; MouseMove starts a drag only after the pointer moves more than 1
        /// pixel away from it on either axis.
        /// </summary>
        private Point dragPoint;
        private Pen dragDropPen = new Pen(Brushes.RoyalBlue, 3);
        /// <summary>
        /// Icon drawn at the right edge of measure items; a click within dropDownButtonWidth pixels
        /// of that edge opens the aggregation menu.
        /// </summary>
        private Bitmap dropDownBitmap;
        /// <summary>
        /// Name of the edited element. Every preview item reuses it, and DeletePreviewElements
        /// finds the previous preview by it; when empty, nothing is deleted.
        /// </summary>
        private string lastElementName = String.Empty;
        /// <summary>
        /// Settings fetched by element name; LoadData copies them into the controls and SaveData
        /// overwrites them from the controls.
        /// </summary>
        private MatrixWizardData wizardData;
        /// <summary>
        /// Default cell size in Unit values: width for text boxes, row groupings and matrix
        /// columns, height for column groupings and matrix rows.
        /// </summary>
        private float cellWidth = 120;
        private float cellHeight = 20;
        /// <summary>
        /// Pixel width of the drop-down icon area; used for hit testing in MouseDown and to shift
        /// the level dots left in DrawItem.
        /// </summary>
        private int dropDownButtonWidth = 15;
        /// <summary>
        /// True while the constructor sets up controls, so that SelectedIndex and Checked changes,
        /// which raise handlers that call PreviewElements, do not build previews before loading is
        /// done.
        /// </summary>
        private bool InLoadData = false;
        /// <summary>
        /// Chooses CreateMatrix or CreateTablix in PreviewElements.
        /// </summary>
        private bool isMatrix = true;
        /// <summary>
        /// Container whose ReportItems and Childs collections hold the preview item; all previews
        /// are added to and removed from it.
        /// </summary>
        private BaseElement parent;
        #endregion

        #region Constructors
        /// <summary>
        /// Restores the wizard for an existing element, then builds one preview from the restored
        /// state.
        /// </summary>
        public MatrixWizard(ReportLayout reportLayout, BaseElement me)
        {
            isMatrix = me is MatrixElement;
            parent = me.Parent;
            // Set before any control is touched; the SelectedIndex assignments below raise change
            // handlers that would otherwise rebuild the preview several times.
            InLoadData = true;
            InitializeComponent();
            LoadTextResources();
            this.reportLayout = reportLayout;
            // Wizard settings are keyed by the element's name.
            this.wizardData = reportLayout.Document.GetMatrixWizardData(me.Name);

            lastElementName = me.Name;
            top = me.Top;

            foreach (string item in reportLayout.Document.GetAllDataSetsTexts())
            {
                this.cbDatasourceName.Items.Add(item);
            };

            if (this.cbDatasourceName.Items.Count > 0)
            {
                // Selecting the first dataset raises cbDatasourceName_SelectedIndexChanged, which
                // fills the available list with every column; reportLayout is already assigned at
                // this point, and the preview is blocked by InLoadData.
                this.cbDatasourceName.SelectedIndex = 0;
            }
            
            // Fixed style names passed to ReportWizard.CreateStyle; index 0 is the default, and
            // LoadData may replace it with the saved style.
            this.cbStyle.Items.Clear();
            this.cbStyle.Items.Add("Slate");
            this.cbStyle.Items.Add("Forest");
            this.cbStyle.Items.Add("Corporate");
            this.cbStyle.Items.Add("Bold");
            this.cbStyle.Items.Add("Ocean");
            this.cbStyle.Items.Add("Generic");
            this.cbStyle.SelectedIndex = 0;
            dropDownBitmap = CyraVex.Resources.Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "DropDownButton.ico").ToBitmap();

            if (reportLayout != null && reportLayout.Document != null)
            {
                reportLayout.Document.LoadDataSpaceMetaData();
            }
            // LoadData runs last so it can override the default dataset and style selections made
            // above.
            LoadData();
            InLoadData = false;
            // Runs after InLoadData is cleared, so exactly one preview is built for the initial
            // state.
            PreviewElements();
        }
        #endregion

        /// <summary>
        /// Writes the current control state into wizardData. Each field dictionary is cleared and
        /// refilled in list box order, keyed by column name, along with the column's chosen
        /// aggregation.
        /// </summary>
        private void SaveData()
        {
            // The document stores the dataset name, so the combo's display text is converted back
            // to it.
            this.wizardData.MeasureSpaceName = this.reportLayout.Document.ConvertDataSetText2Name(this.cbDatasourceName.Text);

            this.wizardData.AvailableFields.Clear();
            this.wizardData.ColumnGroupings.Clear();
            this.wizardData.RowGroupings.Clear();
            this.wizardData.Values.Clear();

            foreach (ColumnObject col in this.lbAvailableFields.Items)
            {
                this.wizardData.AvailableFields.Add(col.ColumnName, new WizardField(col.ColumnName, col.Aggregation));
            }

            foreach (ColumnObject col in this.lbColumnGroupings.Items)
            {
                this.wizardData.ColumnGroupings.Add(col.ColumnName, new WizardField(col.ColumnName, col.Aggregation));
            }

            foreach (ColumnObject col in this.lbRowGroupings.Items)
            {
                this.wizardData.RowGroupings.Add(col.ColumnName, new WizardField(col.ColumnName, col.Aggregation));
            }

            foreach (ColumnObject col in this.lbValues.Items)
            {
                this.wizardData.Values.Add(col.ColumnName, new WizardField(col.ColumnName, col.Aggregation));
            }

            // Only one button of each radio pair is read; the other is its complement, and
            // LoadData sets both from the one flag.
            this.wizardData.ValuesInRows = this.rbValuesInRows.Checked;
            this.wizardData.SummaryInColumns = this.chbSummaryInColumns.Checked;
            this.wizardData.SummaryInRows = this.chbSummaryInRows.Checked;
            this.wizardData.SummaryOnEnd = this.rbSummaryOnEnd.Checked;
            this.wizardData.SwitchOnDrillDown = this.chbSwitchOnDrilldown.Checked;
            this.wizardData.ExpandAllGroups = this.chbExpandAllGroups.Checked;
            // The style is stored as its display name and matched by text in LoadData.
            this.wizardData.Style = this.cbStyle.Text;
        }


        /// <summary>
        /// Restores the dataset selection, the four field lists and the options from wizardData.
        /// </summary>
        private void LoadData()
        {
            int i = 0;
            // When the saved name has no display text, the combo keeps its current selection,
            // which is index 0 when called from the constructor.
            string txt = this.reportLayout.Document.ConvertDataSetName2Text(this.wizardData.MeasureSpaceName);
            
            if (!string.IsNullOrEmpty(txt))
            {
                foreach (string item in this.cbDatasourceName.Items)
                {
                    if (txt == item)
                    {
                        this.cbDatasourceName.SelectedIndex = i;
                        break;
                    }
                    i++;
                }
            }

            this.lbAvailableFields.Items.Clear();
            this.lbColumnGroupings.Items.Clear();
            this.lbRowGroupings.Items.Clear();
            this.lbValues.Items.Clear();
            // A fresh column list for the selected dataset; each saved field is moved from it into
            // its list box, and whatever is left over goes to the available list at the end.
            List<Object> olist = this.reportLayout.Document.GetColumnObjectsList(this.cbDatasourceName.Text);

            // Saved fields are placed in saved order. For columns A, B, C, D with Available {A},
            // Rows {B} and Values {C} saved, the result is Available A, Rows B, Values C, and D is
            // then appended to Available. Saved fields that no longer exist in the dataset are
            // dropped.
            foreach (WizardField wf in this.wizardData.AvailableFields.Values)
            {
                foreach (ColumnObject co in olist)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        this.lbAvailableFields.Items.Add(co);
                       
                        // Removing the matched column means it cannot be placed in a second list;
                        // the break right after keeps the inner foreach from moving on over the
                        // changed list.
                        olist.Remove(co);
                       
                        break;
                    }
                }
            }

            foreach (WizardField wf in this.wizardData.ColumnGroupings.Values)
            {
                foreach (ColumnObject co in olist)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        this.lbColumnGroupings.Items.Add(co);

                        olist.Remove(co);

                        break;
                    }
                }
            }

            foreach (WizardField wf in this.wizardData.RowGroupings.Values)
            {
                foreach (ColumnObject co in olist)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        this.lbRowGroupings.Items.Add(co);

                        olist.Remove(co);

                        break;
                    }
                }
            }
            
            foreach (WizardField wf in this.wizardData.Values.Values)
            {
                foreach (ColumnObject co in olist)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        this.lbValues.Items.Add(co);

                        olist.Remove(co);

                        break;
                    }
                }
            }

            // Columns not named in any saved list, such as ones added to the dataset since saving,
            // end up as available fields.
            if (olist.Count > 0)
            {
                foreach (ColumnObject it in olist)
                {
                    this.lbAvailableFields.Items.Add(it);
                }
            }

            // Both radio buttons are set explicitly so the pair always matches the saved flag,
            // whatever state the designer left them in.
            this.rbValuesInRows.Checked = this.wizardData.ValuesInRows;
            this.rbValuesInColumns.Checked = !this.wizardData.ValuesInRows;

            this.chbSummaryInColumns.Checked = this.wizardData.SummaryInColumns;
            this.chbSummaryInRows.Checked = this.wizardData.SummaryInRows;

            this.rbSummaryOnEnd.Checked = this.wizardData.SummaryOnEnd;
            this.rbSummaryOnBegining.Checked = !this.wizardData.SummaryOnEnd;
            
            this.chbSwitchOnDrilldown.Checked = this.wizardData.SwitchOnDrillDown;
            this.chbExpandAllGroups.Checked = this.wizardData.ExpandAllGroups;

            // When no style name matches, the selection made in the constructor (index 0) stays.
            i = 0;
            foreach (string st in this.cbStyle.Items)
            {
                if (st == this.wizardData.Style)
                {
                    this.cbStyle.SelectedIndex = i;
                    break;
                }
                i++;
            }
        }

        /// <summary>
        /// Replaces the texts set in InitializeComponent with localized strings; label texts get a
        /// trailing colon appended.
        /// </summary>
        private void LoadTextResources()
        {
            Assembly asm = Assembly.GetExecutingAssembly();

            this.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.Text");

            this.tpGeneral.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.General");
            this.tpDetails.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.Details");

            this.lblMeasureSpaceaName.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.MeasurespaceSelection") + ":";
            this.lblAvailableFields.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.AvailableFields") + ":";

            this.lblColumnGroupings.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.ColumnGroupings") + ":";
            this.lblRowGroupings.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.RowGroupings") + ":";

            this.lblValues.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.Values") + ":";

            this.rbValuesInRows.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.ValuesInRows");
            this.rbValuesInColumns.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.ValuesInColumns");
            
            this.chbSummaryInColumns.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.SummaryInColumns");
            this.chbSummaryInRows.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.SummaryInRows");

            this.rbSummaryOnBegining.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.SummaryOnBeginning");
            this.rbSummaryOnEnd.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.MatrixWizard.SummaryOnEnd");

            this.chbSwitchOnDrilldown.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.SwitchOnDrilldown");
            this.chbExpandAllGroups.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.ExpandAllGroups");
            this.lblStyle.Text = Resources.Text.GetLocal(asm, "CyraVex.Designer.RDLReport.TableWizard.Style") + ":";

            this.btnClose.Text = Resources.Text.Get("Close");
        }

        #region DataSet Change

        /// <summary>
        /// Switching datasets discards every placement: all four lists are cleared and every column
        /// of the new dataset goes back to the available list.
        /// </summary>
        private void cbDatasourceName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDatasourceName.SelectedIndex > -1)
            {
                this.lbAvailableFields.Items.Clear();
                this.lbColumnGroupings.Items.Clear();
                this.lbRowGroupings.Items.Clear();
                this.lbValues.Items.Clear();

                foreach(Object col in this.reportLayout.Document.GetColumnObjectsList(this.cbDatasourceName.Text))
                {
                    lbAvailableFields.Items.Add(col);
                }

                if (this.lbAvailableFields.Items.Count > 0)
                {
                    this.lbAvailableFields.SelectedIndex = 0;
                }
            }

            // Runs even when no dataset is selected, so the preview always follows the combo.
            PreviewElements();
        }
        #endregion

        /// <summary>
        /// Removes the previous preview from both the report definition (parent.ReportItems) and
        /// the designer tree (parent.Childs), matching by lastElementName. It must run before
        /// CreateMatrixEx adds the next item under the same name.
        /// </summary>
        private void DeletePreviewElements()
        {
            if (!String.IsNullOrEmpty(lastElementName))
            {
                for (int i = 0; i < this.parent.ReportItems.Count; i++)
                {
                    if (this.parent.ReportItems[i].Name == lastElementName)
                    {
                        this.parent.ReportItems.RemoveAt(i);
                        // Only the first matching report item is removed.
                        break;
                    }
                }

                foreach (BaseElement ctrl in this.parent.Childs)
                {
                    if (ctrl.Name == lastElementName)
                    {
                        this.parent.RemoveChild(ctrl);
                        // Returning right after RemoveChild stops the foreach before it can move
                        // on over the changed collection.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds an RDL Matrix from the current control state and adds it to parent.ReportItems
        /// before returning it. A caller that does not keep it must remove it, as CreateTablix
        /// does.
        /// </summary>
        private Matrix CreateMatrixEx()
        {
            string style = this.cbStyle.Text;
            bool drillDown = this.chbSwitchOnDrilldown.Checked;
            bool valuesInRows = this.rbValuesInRows.Checked;
            bool expandGroup = this.chbExpandAllGroups.Checked;
            bool sumInCol = this.chbSummaryInColumns.Checked;
            bool sumInRow = this.chbSummaryInRows.Checked;
            bool sumOnEnd = this.rbSummaryOnEnd.Checked;
            // visiToggleTxt and visiToggleIdx map each row or column grouping level to the name of
            // its header text box. With drill-down on, level i is shown or hidden by level i-1's
            // header.
            Dictionary<int, string> visiToggleIdx = new Dictionary<int, string>();
            Dictionary<int, string> visiToggleTxt = new Dictionary<int, string>();
            Dictionary<string, string> dsTexsNames = this.reportLayout.Document.GetDataSetsText2Name();
            Matrix ret = new Matrix();

            ret.Name = this.lastElementName;
            // Added before the groupings are built.
            parent.ReportItems.Add(ret);
            ret.Top = this.top;

            if (ret.Corner == null)
            {
                ret.Corner = new Corner();
            }
            // The corner cell is an empty text box in details style with a white background.
            ret.Corner.ReportItem = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Details, 0));
            ret.Corner.ReportItem.Style.BackgroundColor = new ReportColor(Color.White);
            for (int i = 0; i < this.lbRowGroupings.Items.Count; i++)
            {
                ColumnObject co = (ColumnObject)this.lbRowGroupings.Items[i];
                // One row grouping per item in the row groupings list, in list order, so the first
                // item is the outermost group.
                ret.RowGroupings.Add(new RowGrouping(new Unit(cellWidth)));

                Textbox tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, i));
                tb.ToggleImage = new ToggleImage();
                // The toggle image starts expanded or collapsed to match the initial visibility
                // set below.
                tb.ToggleImage.State = expandGroup ? ToogleImageState.Expanded : ToogleImageState.Collapsed;
                visiToggleTxt.Add(i, tb.Name);
                tb.Value = "=Fields!" + co.ColumnName + ".Value";
                ret.RowGroupings[i].DynamicRows = new DynamicRows(tb);
                // Each grouping gets a document-unique name derived from the matrix name.
                ret.RowGroupings[i].DynamicRows.Grouping = new Grouping(this.reportLayout.Document.CreateUniqueElementName(ret.Name + "_RowGroup"));
                ret.RowGroupings[i].DynamicRows.Grouping.GroupExpressions.Add("=Fields!" + co.ColumnName + ".Value");
                ret.RowGroupings[i].DynamicRows.Sorting = new Sorting();
                ret.RowGroupings[i].DynamicRows.Sorting.SortByCollection = new List<SortBy>();
                ret.RowGroupings[i].DynamicRows.Sorting.SortByCollection.Add(new SortBy("=Fields!" + co.ColumnName + ".Value", DirectionEnum.Ascending));
                // Level 0 has no earlier header to toggle it. For rows Country then City, with
                // drill-down on and expand-all off, City's rows start hidden and are toggled by
                // Country's header text box; with expand-all on, they start visible.
                if (i > 0 & drillDown)
                {
                    ret.RowGroupings[i].DynamicRows.Visibility = new Visibility(!expandGroup, visiToggleTxt[i - 1]);
                }

                // The subtotal cell shows the localized total caption, uses the level's group
                // style with format "#,0.00", and is placed after the group when sumOnEnd is set,
                // before it otherwise.
                if (sumInRow)
                {
                    tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, i));
                    tb.Value = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.Total");
                    ret.RowGroupings[i].DynamicRows.Subtotal = new Subtotal(tb);
                    ret.RowGroupings[i].DynamicRows.Subtotal.Style = ReportWizard.CreateStyle(style, ReportElementType.Group, i);
                    ret.RowGroupings[i].DynamicRows.Subtotal.Style.Format = "#,0.00";
                    ret.RowGroupings[i].DynamicRows.Subtotal.Position = sumOnEnd ? PositionEnum.After : PositionEnum.Before;
                }
            }
            // Same structure as the row groupings, with heights of cellHeight instead of widths.
            for (int i = 0; i < this.lbColumnGroupings.Items.Count; i++)
            {
                ColumnObject co = (ColumnObject)this.lbColumnGroupings.Items[i];
                ret.ColumnGroupings.Add(new ColumnGrouping(new Unit(cellHeight)));

                Textbox tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, i));
                tb.ToggleImage = new ToggleImage();
                tb.ToggleImage.State = expandGroup ? ToogleImageState.Expanded : ToogleImageState.Collapsed;
                visiToggleIdx.Add(i, tb.Name);
                tb.Value = "=Fields!" + co.ColumnName + ".Value";
                ret.ColumnGroupings[i].DynamicColumns = new DynamicColumns(tb);
                ret.ColumnGroupings[i].DynamicColumns.Grouping = new Grouping(this.reportLayout.Document.CreateUniqueElementName(ret.Name + "_ColumnGroup"));
                ret.ColumnGroupings[i].DynamicColumns.Grouping.GroupExpressions.Add("=Fields!" + co.ColumnName + ".Value");
                ret.ColumnGroupings[i].DynamicColumns.Sorting = new Sorting();
                ret.ColumnGroupings[i].DynamicColumns.Sorting.SortByCollection = new List<SortBy>();
                ret.ColumnGroupings[i].DynamicColumns.Sorting.SortByCollection.Add(new SortBy("=Fields!" + co.ColumnName + ".Value", DirectionEnum.Ascending));
                if (i > 0 & drillDown)
                {
                    ret.ColumnGroupings[i].DynamicColumns.Visibility = new Visibility(!expandGroup, visiToggleIdx[i - 1]);
                }

                if (sumInCol)
                {
                    tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, i));
                    tb.Value = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixElement.Total");
                    ret.ColumnGroupings[i].DynamicColumns.Subtotal = new Subtotal(tb);
                    ret.ColumnGroupings[i].DynamicColumns.Subtotal.Style = ReportWizard.CreateStyle(style, ReportElementType.Group, i);
                    ret.ColumnGroupings[i].DynamicColumns.Subtotal.Style.Format = "#,0.00";
                    ret.ColumnGroupings[i].DynamicColumns.Subtotal.Position = sumOnEnd ? PositionEnum.After : PositionEnum.Before;
                }
            }
            // With values in rows, the matrix has one data column and one data row per value
            // field. With values in columns, it has one data row and one column per value field.
            if (valuesInRows)
            {
                ret.MatrixColumns.Add(new MatrixColumn(new Unit(cellWidth)));

                for (int i = 0; i < this.lbValues.Items.Count; i++)
                {
                    ColumnObject co = (ColumnObject)this.lbValues.Items[i];
                    ret.MatrixRows.Add(new MatrixRow(new Unit(cellHeight)));
                    ret.MatrixRows[i].MatrixCells = new MatrixCellCollection();

                    Textbox tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Details, 0));
                    
                    // A field counts as a measure when the low two bits of its column type are 1
                    // and its external type is double, or when those bits are 3. A measure without
                    // a dictionary is aggregated; any other field is shown as a plain field value.
                    if (((((int)co.ColumnType & 3) == 1 && co.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || ((int)co.ColumnType & 3) == 3)
                        && !co.HasDictionary)
                    {
                        // The Value aggregation maps to an empty string and is replaced by Sum. A
                        // field X left at Value becomes "= Sum(Fields!X.Value)", and one set to
                        // Avg becomes "= Avg(Fields!X.Value)".
                        string aggTxt = AggregationText(co.Aggregation);
                        if (aggTxt == "")
                        {
                            aggTxt = AggregationType.Sum.ToString();
                        }
                        tb.Value = "= " + aggTxt + "(Fields!" + co.ColumnName + ".Value)";
                        tb.Style.Format = "#,0.00";
                    }
                    else
                    {
                        tb.Value = "=Fields!" + co.ColumnName + ".Value";
                    }

                    ret.MatrixRows[i].MatrixCells.Add(new MatrixCell(tb));
                }

                // With more than one value field, an extra row grouping of static rows labels each
                // data row with the value item's text. It is added after the dynamic groupings, so
                // with two row groupings it sits at index 2 and uses group style 2.
                if (this.lbValues.Items.Count > 1)
                {
                    ret.RowGroupings.Add(new RowGrouping(new Unit(cellWidth)));
                    int rGroupIdx = ret.RowGroupings.Count - 1;
                    ret.RowGroupings[rGroupIdx].StaticRows = new StaticRowCollection();
                    for (int i = 0; i < this.lbValues.Items.Count; i++)
                    {
                        Textbox tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, rGroupIdx));
                        tb.Value = this.lbValues.Items[i].ToString();
                        tb.CanGrow = false;
                        ret.RowGroupings[rGroupIdx].StaticRows.Add(new StaticRow(tb));
                    }
                }
            }
            else
            {
                ret.MatrixRows.Add(new MatrixRow(new Unit(cellHeight)));
                ret.MatrixRows[0].MatrixCells = new MatrixCellCollection();

                for (int i = 0; i < this.lbValues.Items.Count; i++)
                {
                    ColumnObject co = (ColumnObject)this.lbValues.Items[i];
                    ret.MatrixColumns.Add(new MatrixColumn(new Unit(cellWidth)));

                    Textbox tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Details, 0));
                    if (((((int)co.ColumnType & 3) == 1 && co.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || ((int)co.ColumnType & 3) == 3)
                        && !co.HasDictionary)
                    {
                        string aggTxt = AggregationText(co.Aggregation);
                        if (aggTxt == "")
                        {
                            aggTxt = AggregationType.Sum.ToString();
                        }
                        tb.Value = "= " + aggTxt + "(Fields!" + co.ColumnName + ".Value)";
                        tb.Style.Format = "#,0.00";
                    }
                    else
                    {
                        tb.Value = "=Fields!" + co.ColumnName + ".Value";
                    }

                    ret.MatrixRows[0].MatrixCells.Add(new MatrixCell(tb));
                }

                // Column version of the labeling above: one static column per value field, styled
                // by the new grouping's index.
                if (this.lbValues.Items.Count > 1)
                {
                    ret.ColumnGroupings.Add(new ColumnGrouping(new Unit(cellHeight)));
                    int cGroupIdx = ret.ColumnGroupings.Count - 1;
                    ret.ColumnGroupings[cGroupIdx].StaticColumns = new StaticColumnCollection();
                    for (int i = 0; i < this.lbValues.Items.Count; i++)
                    {
                        Textbox tb = CreateTextBox(this.reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, cGroupIdx));
                        tb.Value = this.lbValues.Items[i].ToString();
                        tb.CanGrow = false;
                        ret.ColumnGroupings[cGroupIdx].StaticColumns.Add(new StaticColumn(tb));
                    }
                }
            }
            // The matrix stores the dataset name looked up from the combo's display text, or an
            // empty string when the text is unknown.
            if (dsTexsNames.ContainsKey(this.cbDatasourceName.Text))
            {
                ret.DataSetName = dsTexsNames[this.cbDatasourceName.Text];
            }
            else
            {
                ret.DataSetName = "";
            }
            return ret;
        }

        /// <summary>
        /// Wraps the built matrix in a designer element, adds it to the parent and sizes it from
        /// its cells.
        /// </summary>
        private void CreateMatrix()
        {
            MatrixElement newTable = new MatrixElement(CreateMatrixEx());
            parent.AddChild(newTable);
            newTable.CreateChildrens();
            newTable.UpdateMatrixSizeFromCells();
            Report report = this.reportLayout.Document.Report;

            // Caps the width at the printable page width minus a further 6 units. For example, a
            // page width of 210 with margins of 20 each gives a maximum of 164.
            Unit maxUnit = report.PageWidth - report.LeftMargin -
                report.RightMargin - new Unit(6f);
            if (newTable.Width > maxUnit)
            {
                newTable.Width = maxUnit;
            }

            // Runs after the width cap so the child elements follow the final width.
            newTable.UpdateChildrenSizes();
            // Visibility toggles refer to text boxes by name, and those names were just created.
            this.reportLayout.Document.UpdateVisibilityToggleItems();
            this.reportLayout.Invalidate();
        }
        /// <summary>
        /// Same as CreateMatrix, but the matrix is converted to a Tablix. The matrix that
        /// CreateMatrixEx already put into ReportItems is replaced there by the tablix.
        /// </summary>
        private void CreateTablix()
        {
            Matrix matrix = CreateMatrixEx();
            Tablix newTablix = RDLConvert.ToTablix(matrix);
            this.parent.ReportItems.Remove(matrix);
            this.parent.ReportItems.Add(newTablix);
            TablixElement newTablixElem = new TablixElement(newTablix, TablixWizardType.MatrixWizard);
            parent.AddChild(newTablixElem);
            newTablixElem.CreateChildrens();
            newTablixElem.UpdateTablixSizeFromCells();
            Report report = this.reportLayout.Document.Report;

            Unit maxUnit = report.PageWidth - report.LeftMargin -
                report.RightMargin - new Unit(6f);
            if (newTablixElem.Width > maxUnit)
            {
                newTablixElem.Width = maxUnit;
            }

            newTablixElem.UpdateChildrenSizes();
            this.reportLayout.Document.UpdateVisibilityToggleItems();
            this.reportLayout.Invalidate();
        }

        /// <summary>
        /// Single entry point for rebuilding the preview: it deletes the old item, then creates a
        /// matrix or a tablix. It does nothing while the constructor is loading.
        /// </summary>
        private void PreviewElements()
        {
            if (InLoadData)
            {
                return;
            }
            DeletePreviewElements();
            if (isMatrix)
            {
                CreateMatrix();
            }
            else
            {
                CreateTablix();
            }
        }

        #region Drag / Drop

        /// <summary>
        /// Shared owner-draw handler for all four list boxes. It paints a gradient picked by the
        /// column's GroupIndex (0 to 7, coral for any other value), the caption, level dots, the
        /// selection frame, the drag line and, for measures, the drop-down icon.
        /// </summary>
        private void ColumnObjectListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb != null && e.Index > -1 && e.Index < lb.Items.Count)
            {
                ColumnObject co = lb.Items[e.Index] as ColumnObject;
                Color color1;
                Color color2;
                switch (co.GroupIndex)
                {
                    case 0:
                        color1 = Color.Gray;
                        color2 = Color.LightGray;
                        break;
                    case 1:
                        color1 = Color.Red;
                        color2 = Color.LightCoral;
                        break;
                    case 2:
                        color1 = Color.Blue;
                        color2 = Color.LightBlue;
                        break;
                    case 3:
                        color1 = Color.Yellow;
                        color2 = Color.LightGoldenrodYellow;
                        break;
                    case 4:
                        color1 = Color.Green;
                        color2 = Color.LightGreen;
                        break;
                    case 5:
                        color1 = Color.Pink;
                        color2 = Color.LightPink;
                        break;
                    case 6:
                        color1 = Color.Brown;
                        color2 = Color.LightGoldenrodYellow;
                        break;
                    case 7:
                        color1 = Color.Cyan;
                        color2 = Color.LightCyan;
                        break;
                    default:
                        color1 = Color.Coral;
                        color2 = Color.LightCoral;
                        break;
                }

                // The gradient runs from the light color on the left to the darker one on the
                // right across the item bounds.
                e.Graphics.FillRectangle(new LinearGradientBrush(e.Bounds, color2, color1, LinearGradientMode.Horizontal), e.Bounds);

                bool isMeasure = false;

                if ((((int)co.ColumnType & 3) == 1 && co.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || ((int)co.ColumnType & 3) == 3)
                {
                    isMeasure = true;
                }

                // Measures show their aggregation around the caption, such as Sum(Amount), unless
                // the aggregation is Value.
                if (isMeasure)
                {
                    if (co.Aggregation == AggregationType.Value)
                    {
                        e.Graphics.DrawString(co.ColumnText, lb.Font, Brushes.Black, e.Bounds.Location);
                    }
                    else
                    {
                        e.Graphics.DrawString(co.Aggregation.ToString() + "(" + co.ColumnText + ")", lb.Font, Brushes.Black, e.Bounds.Location);
                    }
                }
                else
                {
                    e.Graphics.DrawString(co.ColumnText, lb.Font, Brushes.Black, e.Bounds.Location);
                }
                

                // One 7-pixel dot per level, placed 11 pixels apart from the right and moved left
                // past the icon for measures. With a width of 142 and level 2 on a measure, the
                // dots start at x 116 and 105.
                for (int i = 0; i < co.Level; i++)
                {
                    Rectangle rect = e.Bounds;
                    rect.Height = 7;
                    rect.Width = 7;
                    rect.X = e.Bounds.Width - i * 11 - 11 - (isMeasure ? dropDownButtonWidth : 0);
                    rect.Y = e.Bounds.Y + 2;
                    e.Graphics.FillPie(Brushes.Black, rect, 0, 360);
                }

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    Rectangle rect = e.Bounds;
                    rect.Inflate(-1, -1);
                    e.Graphics.DrawRectangle(Pens.Black, rect);
                }
                // The drag line is drawn while items paint, so refreshing the list box during a
                // drag shows it.
                if (this.dragLine > 0)
                {
                    e.Graphics.DrawLine(dragDropPen, 0, dragLine, lb.Width, dragLine);
                }

                if (isMeasure)
                {
                    e.Graphics.DrawImage(dropDownBitmap, new Point(e.Bounds.Left + e.Bounds.Width - dropDownButtonWidth, e.Bounds.Top));
                }
            }
        }

        private void lbAvailableFields_DragOver(object sender, DragEventArgs e)
        {
            UpdateDragLine(sender, e);
        }

        /// <summary>
        /// Turns the pointer position into an insertion slot between items and stores its Y
        /// position in dragLine. In the lower half of an item the slot goes after it; otherwise it
        /// goes before it. The slot is capped at the item count.
        /// </summary>
        private void UpdateDragLine(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;

            ListBox lb = sender as ListBox;
            Point clientPoint = lb.PointToClient(new Point(e.X, e.Y));
            int pointIndex = 0;
            // With ItemHeight 15, Y 40 is 10 pixels into an item, which is more than 7, so the
            // slot is 3 and the line is drawn at 45. Y 35 is 5 pixels in, so the slot is 2 and the
            // line is at 30.
            if (clientPoint.Y % lb.ItemHeight > (lb.ItemHeight / 2))
            {
                pointIndex = (clientPoint.Y / lb.ItemHeight) + 1;
                if (pointIndex > lb.Items.Count)
                { 
                    pointIndex = lb.Items.Count;
                }
                this.dragLine = pointIndex * lb.ItemHeight;
            }
            else
            {
                pointIndex = (clientPoint.Y / lb.ItemHeight);
                if (pointIndex > lb.Items.Count)
                {
                    pointIndex = lb.Items.Count;
                }
                this.dragLine = pointIndex * lb.ItemHeight;
            }

            // A line at 0 would fail DrawItem's above-zero test, so the top slot is drawn at 2
            // instead.
            if (this.dragLine == 0)
            {
                this.dragLine = 2;
            }

            if (this.lastDragLine != this.dragLine)
            {
                lb.Refresh();
            }
            lastDragLine = this.dragLine;
        }

        /// <summary>
        /// Records the press point for drag detection. A press in the icon strip of a measure item
        /// opens the aggregation menu, with the item stored in the menu's Tag for tsValue_Click to
        /// read.
        /// </summary>
        private void lbAvailableFields_MouseDown(object sender, MouseEventArgs e)
        {
            dragPoint = e.Location;

            ListBox lb = sender as ListBox;
            int pointIndex = lb.IndexFromPoint(e.Location);

            if (pointIndex > -1)
            {
                ColumnObject co = lb.Items[pointIndex] as ColumnObject;
                if (e.X > lb.Width - dropDownButtonWidth)
                {
                    if ((((int)co.ColumnType & 3) == 1 && co.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || ((int)co.ColumnType & 3) == 3
                        )
                    {
                        this.contextMenuStrip.Tag = co;
                        this.contextMenuStrip.Show(lb, e.Location);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drag when the left button is held over a list with a selection, Ctrl is not
        /// held, and the pointer has moved more than 1 pixel. The source ListBox itself is the drag
        /// data, so the drop target can read its selected items.
        /// </summary>
        private void lbAvailableFields_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (e.Button == MouseButtons.Left && (lb.SelectedIndex != -1)
                && (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                int moveX = e.X > dragPoint.X ?
                    e.X - dragPoint.X : dragPoint.X - e.X;

                int moveY = e.Y > dragPoint.Y ?
                    e.Y - dragPoint.Y : dragPoint.Y - e.Y;

                if (moveX > 1 || moveY > 1)
                {
                    DoDragDrop(lb, DragDropEffects.All);
                }
            }
        }

        /// <summary>
        /// Moves the source list's selected items into the target list at the slot under the
        /// pointer. Unlike UpdateDragLine, this slot adds TopIndex, so it counts scrolled-off
        /// items.
        /// </summary>
        private void lbAvailableFields_DragDrop(object sender, DragEventArgs e)
        {
            ListBox lb = sender as ListBox;
            ListBox dragLb = null;
            if (e.Data.GetDataPresent(lb.GetType()))
            {
                dragLb = (ListBox)e.Data.GetData(lb.GetType());

                Point clientPoint = lb.PointToClient(new Point(e.X, e.Y));
                int pointIndex = lb.TopIndex;
                if (clientPoint.Y % lb.ItemHeight > (lb.ItemHeight / 2))
                {
                    pointIndex = (clientPoint.Y / lb.ItemHeight) + 1 + lb.TopIndex;
                    

                    if (pointIndex > lb.Items.Count)
                    {
                        pointIndex = lb.Items.Count;
                    }
                }
                else
                {
                    pointIndex = (clientPoint.Y / lb.ItemHeight) + lb.TopIndex;

                    if (pointIndex > lb.Items.Count)
                    {
                        pointIndex = lb.Items.Count;
                    }
                }

                if (pointIndex >= 0 && dragLb != null)
                {
                    // Selected items are taken last to first so the remaining selected indices
                    // stay valid, and because each is inserted at the same slot, they keep their
                    // original order.
                    for (int j = dragLb.SelectedIndices.Count - 1; j >= 0; j--)
                    {
                        int removeIndex = dragLb.SelectedIndices[j];
                        object removeITem = dragLb.Items[removeIndex];
                        dragLb.Items.Remove(removeITem);

                        // Within one list, removing an item above the slot moves the slot up by
                        // one. Dragging A in [A, B, C, D] to slot 3 removes it from index 0, uses
                        // slot 2, and gives [B, C, A, D].
                        if (dragLb == lb && removeIndex < pointIndex)
                        {
                            pointIndex--;
                        }

                        lb.Items.Insert(pointIndex, removeITem);
                    }
                }
            }
            // The line is hidden and the preview rebuilt after every drop, even when nothing was
            // moved.
            this.dragLine = -10;
            PreviewElements();
        }

        private void lbAvailableFields_DragEnter(object sender, DragEventArgs e)
        {
            UpdateDragLine(sender, e);
        }

        /// <summary>
        /// Hides the insertion line when the drag leaves a list and repaints that list.
        /// </summary>
        private void lbAvailableFields_DragLeave(object sender, EventArgs e)
        {
            ListBox lb = sender as ListBox;
            this.dragLine = -10;
            lb.Refresh();
        }
        #endregion

        #region Utils

        /// <summary>
        /// Every cell text box starts at 0,0 with the default cell size and CanGrow on. The given
        /// style's properties are copied into the text box's own Style.
        /// </summary>
        private Textbox CreateTextBox(string name, string value, Style style)
        {
            Textbox ret = new Textbox(name);

            ret.Left = new Unit(0f);
            ret.Top = new Unit(0f);
            ret.Width = new Unit(this.cellWidth);
            ret.CanGrow = true;
            ret.Height = new Unit(this.cellHeight);
            ret.Value = value;

            StyleElement.CopyStyle(ret.Style, style);
            return ret;
        }
        #endregion

        #region Events
        /// <summary>
        /// Each option handler in this region only rebuilds the preview from the current control
        /// state.
        /// </summary>
        private void chbShowGroupHeaders_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void chbShowGroupFooters_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void chbHideRepetitions_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void chbSwitchOnDrilldown_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void chbExpandAllDimensions_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void cbStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        /// <summary>
        /// A click in a radio group raises CheckedChanged on both buttons, once for the one losing
        /// its check and once for the one gaining it, so the preview is rebuilt for each.
        /// </summary>
        private void rbSummaryOnBegining_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void rbSummaryOnEnd_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        /// <summary>
        /// Value means no aggregate function; it returns an empty string, which CreateMatrixEx
        /// replaces with Sum.
        /// </summary>
        private string AggregationText(AggregationType at)
        {
            if (at == AggregationType.Value)
            {
                return "";
            }
            else
            {
                return at.ToString();
            }
        }

        /// <summary>
        /// Shared by all six menu items. The clicked item is identified by reference, and its
        /// aggregation is set on the column object that MouseDown placed in the menu's Tag. The
        /// object may be in any list, so all four are repainted before the preview is rebuilt.
        /// </summary>
        private void tsValue_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                ColumnObject co = item.Owner.Tag as ColumnObject;
                if (co != null)
                {
                    if (item == this.tsValue)
                    {
                        co.Aggregation = AggregationType.Value;
                    }
                    else if (item == this.tsSum)
                    {
                        co.Aggregation = AggregationType.Sum;
                    }
                    else if (item == this.tsMin)
                    {
                        co.Aggregation = AggregationType.Min;
                    }
                    else if (item == this.tsMax)
                    {
                        co.Aggregation = AggregationType.Max;
                    }
                    else if (item == this.tsAvg)
                    {
                        co.Aggregation = AggregationType.Avg;
                    }
                    else if (item == this.tsCount)
                    {
                        co.Aggregation = AggregationType.Count;
                    }
                    this.lbValues.Invalidate();
                    this.lbAvailableFields.Invalidate();
                    this.lbColumnGroupings.Invalidate();
                    this.lbRowGroupings.Invalidate();
                    PreviewElements();
                }
            }
        }

        /// <summary>
        /// Both value-placement radio buttons share this handler.
        /// </summary>
        private void rbValuesInColumns_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void chbSummary_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        /// <summary>
        /// Asks for confirmation when column groupings, row groupings or values are empty, in that
        /// order; choosing Cancel keeps the form open and skips saving. Otherwise the settings are
        /// saved to the document and the layout is marked changed.
        /// </summary>
        private void MatrixWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.lbColumnGroupings.Items.Count == 0)
            {
                if (MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixWizard.ColumnGroupingEmpty") + ". " + Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.CloseWithErrors") + "?", "", MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            if (this.lbRowGroupings.Items.Count == 0)
            {
                if (MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixWizard.RowGroupingEmpty") + ". " + Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.CloseWithErrors") + "?", "", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            if (this.lbValues.Items.Count == 0)
            {
                if (MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.MatrixWizard.ValuesEmpty") + ". " + Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.CloseWithErrors") + "?", "", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                // When the user closes with no values, the preview item is removed from the
                // parent, while the settings are still saved below.
                DeletePreviewElements();
            }

            this.SaveData();
            this.reportLayout.Document.SetMatrixWizardData(this.wizardData);
            this.reportLayout.SetStreamChanged();
        }
        #endregion
    }
}

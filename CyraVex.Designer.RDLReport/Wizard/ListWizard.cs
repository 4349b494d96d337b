/*
 * Hosts a dialog for building a list-style report item. The user picks a data set, then drags its
 * columns between three list boxes: available fields, groupings and values. The wizard state is
 * loaded from the document under the edited element's name. The constructor fills the combo box
 * and lists and only then builds the first preview. After that, every drop, aggregation choice or
 * data-set change calls PreviewElements, which removes the previously generated item from `parent`
 * by `lastElementName` and rebuilds it at `top` as either a List or a Tablix. When the form
 * closes, SaveData copies the lists back into `wizardData` and stores it in the document.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

using CyraVex.DataEngine;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using CyraVex.Types;
using System.Linq;
using Rectangle = System.Drawing.Rectangle;

#endregion Using Directives

namespace CyraVex.Designer.RDLReport.Wizard
{
    public class ListWizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// Layout whose document supplies data sets, column lists and wizard data; it is repainted
        /// after each preview.
        /// </summary>
        ReportLayout reportLayout;

        //DragDropStuff
        Point dragPoint;
        /// <summary>
        /// Y position, in list box client pixels, of the insertion line shown during a drag;
        /// DrawItem draws it only when it is above zero, so -10 means no line.
        /// </summary>
        int dragLine = -10;
        /// <summary>
        /// Last value of `dragLine`, kept so the list box is refreshed only when the line actually
        /// moves.
        /// </summary>
        int lastDragLine = -10;

        Pen dragDropPen = new Pen(Brushes.RoyalBlue, 3f);
        /// <summary>
        /// Vertical position of the edited element; every rebuilt preview element is given this Top
        /// so it stays where the original was.
        /// </summary>
        Unit top;

        /// <summary>
        /// Icon painted at the right edge of measure rows; MouseDown treats clicks within
        /// `dropDownButtonWidth` of that edge as opening the aggregation menu.
        /// </summary>
        Bitmap dropDownBitmap;
        /// <summary>
        /// Persisted wizard state: the data set name plus three dictionaries of fields keyed by
        /// column name.
        /// </summary>
        ListWizardData wizardData;
        /// <summary>
        /// Name of the edited element; each preview item gets this name, which is how
        /// DeletePreviewElements finds the previous one to remove.
        /// </summary>
        string lastElementName = "";

        /// <summary>
        /// True while the constructor fills the controls, so that handlers raised by that filling
        /// (such as SelectedIndexChanged) return from PreviewElements without building anything.
        /// </summary>
        private bool InLoadData = false;

        /// <summary>
        /// Sizes passed to Unit for generated text boxes; `borderSize` is both the left and top
        /// inset and the vertical step between rows.
        /// </summary>
        float cellWidth = 120f;
        float cellHeight = 20f;
        float borderSize = 20f;
        /// <summary>
        /// Width in pixels of the drop-down strip on measure rows, used for drawing, hit testing
        /// and shifting the level dots left.
        /// </summary>
        int dropDownButtonWidth = 15;
        /// <summary>
        /// Chosen in the constructor from the edited element's type: true rebuilds a List, false a
        /// Tablix.
        /// </summary>
        bool isList = true;
        /// <summary>
        /// Container that owns the edited element; previews are removed from and added to both its
        /// ReportItems and its child elements.
        /// </summary>
        private BaseElement parent;

        public ListWizard(ReportLayout reportLayout, BaseElement le)
        {
            // Any element that is not a ListElement is previewed as a Tablix.
            this.isList = (le is ListElement);

            // Set before the combo box is filled, because assigning SelectedIndex below raises
            // cbDatasourceName_SelectedIndexChanged, which would otherwise build a preview too
            // early.
            InLoadData = true;

            parent = le.Parent;

            InitializeComponent();
            LoadTextResources();

            this.reportLayout = reportLayout;

            // Wizard data is stored per element name, so reopening the wizard on the same element
            // restores its previous arrangement.
            this.wizardData = reportLayout.Document.GetListWizardData(le.Name);
            this.lastElementName = le.Name;

            this.top = le.Top;

            //NormalData
            foreach (string text in reportLayout.Document.GetAllDataSetsTexts())
            {
                cbDatasourceName.Items.Add(text);
            }
            if (cbDatasourceName.Items.Count > 0)
            {
                // This fires the SelectedIndexChanged handler, which fills the available fields
                // with every column of the first data set; its preview call returns early because
                // InLoadData is set.
                cbDatasourceName.SelectedIndex = 0;
            }

            dropDownBitmap = Resources.Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "DropDownButton.ico").ToBitmap();

            //Load Dataspace MetaData
            if (reportLayout != null && reportLayout.Document != null)
            {
                // Metadata is loaded before LoadData, which reads the measures of the processing
                // data space.
                reportLayout.Document.LoadDataSpaceMetaData();
            }

            // Replaces the default column placement from the combo handler with the saved
            // arrangement.
            LoadData();

            InLoadData = false;
            // First real preview: since `lastElementName` equals the original element's name, this
            // deletes the original and puts a newly generated element in its place.
            PreviewElements();
        }

        /// <summary>
        /// Rebuilds the three dictionaries from the current list box contents, in list order;
        /// Dictionary.Add throws if one list holds the same column name twice.
        /// </summary>
        private void SaveData()
        {
            // Stored as the data set name, converted back from the text shown in the combo box.
            wizardData.MeasureSpaceName = reportLayout.Document.ConvertDataSetText2Name(cbDatasourceName.Text);

            wizardData.AvailableFields.Clear();
            wizardData.Groupings.Clear();
            wizardData.Values.Clear();

            foreach (ColumnObject co in this.lbAvailableFields.Items)
            {
                wizardData.AvailableFields.Add(co.ColumnName, new WizardField(co.ColumnName, co.Aggregation));
            }

            foreach (ColumnObject co in this.lbGroupings.Items)
            {
                wizardData.Groupings.Add(co.ColumnName, new WizardField(co.ColumnName, co.Aggregation));
            }

            foreach (ColumnObject co in this.lbValues.Items)
            {
                wizardData.Values.Add(co.ColumnName, new WizardField(co.ColumnName, co.Aggregation));
            }
        }

        private void LoadData()
        {
            //MxM
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Pairs each loaded measure space's text with the text of the next one, so `msCount`
            // measures give `msCount` - 1 pairs; Dictionary.Add throws if two texts repeat.
            int msCount = reportLayout.Document.ProcesingDataSpace.LoadedMeasures;
            for (int i = 0; i < msCount; i++)
            {
                MeasureSpace ms = reportLayout.Document.ProcesingDataSpace.Measures[i];
                if (i < msCount - 1)
                {
                    MeasureSpace msParent = reportLayout.Document.ProcesingDataSpace.Measures[i + 1];
                    dic.Add(ms.Text, msParent.Text);
                }
            }


            int curentIndex = 0;
            // If the saved data set is found among the combo items, selecting it refills the lists
            // through the combo handler; otherwise the first item chosen in the constructor stays
            // selected.
            string curentText = reportLayout.Document.ConvertDataSetName2Text(wizardData.MeasureSpaceName);

            if (!String.IsNullOrEmpty(curentText))
            {
                foreach (string text in this.cbDatasourceName.Items)
                {
                    if (curentText == text)
                    {
                        this.cbDatasourceName.SelectedIndex = curentIndex;
                        break;
                    }
                    ++curentIndex;
                }
            }


            // The lists are cleared because the combo handler has already filled the available
            // fields with every column.
            lbAvailableFields.Items.Clear();
            lbGroupings.Items.Clear();
            lbValues.Items.Clear();

            // Fresh column objects for the selected data set; each one matched to a saved field is
            // taken out of this list, so it lands in exactly one list box.
            List<object> items = reportLayout.Document.GetColumnObjectsList(this.cbDatasourceName.Text);

            //Available fields
            foreach (WizardField wf in wizardData.AvailableFields.Values)
            {
                foreach (ColumnObject co in items)
                {
                    // Removing from `items` inside the foreach only works because the loop breaks
                    // right after; continuing the enumeration would throw once the list has
                    // changed.
                    if (wf.FieldName == co.ColumnName)
                    {
                        // Puts the saved aggregation back on the live column object so drawing and
                        // expression building use it.
                        co.Aggregation = wf.Aggregation;
                        lbAvailableFields.Items.Add(co);
                        items.Remove(co);
                        break;
                    }
                }
            }

            //Groupings
            foreach (WizardField wf in wizardData.Groupings.Values)
            {
                foreach (ColumnObject co in items)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        lbGroupings.Items.Add(co);
                        items.Remove(co);
                        break;
                    }
                }
            }

            //Values
            foreach (WizardField wf in wizardData.Values.Values)
            {
                foreach (ColumnObject co in items)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        lbValues.Items.Add(co);
                        items.Remove(co);
                        break;
                    }
                }
            }

            // Columns absent from the saved data are appended to the available fields. For
            // example, with saved available [A], groupings [B] and columns A, B, C, the result is
            // available A, C and groupings B.
            if (items.Count > 0)
            {
                foreach (ColumnObject co in items)
                {
                    lbAvailableFields.Items.Add(co);
                }
            }
        }
        #region Override and irelevant methods

        /// <summary>
        /// Fills the form title, labels and close button from localized text resources of this
        /// assembly.
        /// </summary>
        private void LoadTextResources()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            this.Text = Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.ListWizard.Text");
            this.tpGeneral.Text = Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.General");
            this.lblMeasureSpaceaName.Text = Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.MeasurespaceSelection") + ":";
            this.lblAvailableFields.Text = Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.AvailableFields") + ":";
            this.lblGroupings.Text = Resources.Text.GetLocal(assembly, "LanteVel.Designer.RDLReport.TableWizard.Groupings") + ":";
            this.lblValues.Text = Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.Values") + ":";
            this.btnClose.Text = Resources.Text.Get("Close");
        }

        private void cbDatasourceName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new data set discards the current arrangement: all three lists are reset and every
            // column goes to available fields with the first one selected. With no selection the
            // lists are left alone, but the preview is still rebuilt.
            if (cbDatasourceName.SelectedIndex > -1)
            {
                this.lbAvailableFields.Items.Clear();
                this.lbGroupings.Items.Clear();
                this.lbValues.Items.Clear();

                foreach (object co in reportLayout.Document.GetColumnObjectsList(this.cbDatasourceName.Text))
                {
                    this.lbAvailableFields.Items.Add(co);
                }

                if (lbAvailableFields.Items.Count > 0)
                {
                    this.lbAvailableFields.SelectedIndex = 0;
                }
            }

            PreviewElements();
        }
        #endregion Override and irelevant methods

        //Listobject
        #region Preview element functions

        private void DeletePreviewElements()
        {
            // Removes the first report item and the first child element carrying
            // `lastElementName`; if the name is empty nothing is removed.
            if (!String.IsNullOrEmpty(lastElementName))
            {
                for (int i = 0; i < parent.ReportItems.Count; i++)
                {
                    if (parent.ReportItems[i].Name == lastElementName)
                    {
                        parent.ReportItems.RemoveAt(i);
                        break;
                    }
                }

                foreach (BaseElement be in parent.Childs)
                {
                    if (be.Name == lastElementName)
                    {
                        parent.RemoveChild(be);
                        // Returning straight after RemoveChild keeps the foreach from continuing
                        // over the changed child collection.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the RDL List model and already adds it to `parent.ReportItems`, so callers must
        /// take it out again if they replace it. Trace at the defaults (20, 20, 120) with two
        /// groupings and one value: grouping boxes sit at left 20 with tops 20 and 40; the value
        /// box sits at left 40 with top 60; the list ends 180 wide and 100 high.
        /// </summary>
        private List CreateListEx()
        {
            List list = new List();

            list.Name = lastElementName;
            parent.ReportItems.Add(list);

            Unit l = new Unit(borderSize);
            Unit t = new Unit(borderSize);
            Unit w = new Unit(cellWidth);
            Unit h = new Unit(cellHeight);

            //Grouping
            if (this.lbGroupings.Items.Count > 0)
            {
                list.Grouping = new Grouping();
                list.Grouping.GroupExpressions = new GroupExpressionCollection();
                list.Grouping.Name = reportLayout.Document.CreateUniqueElementName(list.Name + "_ListGroup");

                list.Sorting = new Sorting();
                list.Sorting.SortByCollection = new List<SortBy>();
            }
            for (int i = 0; i < this.lbGroupings.Items.Count; i++)
            {
                // Each grouping field's expression, such as "=Fields!Region.Value", is used three
                // times: as the text box value, as a group expression and as an ascending sort
                // key.
                string newValue = "=Fields!" + ((ColumnObject)this.lbGroupings.Items[i]).ColumnName + ".Value";
                Textbox textBox = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), newValue, ReportWizard.CreateStyle("Default", ReportElementType.Details, 0));
                textBox.Left = l;
                textBox.Top = t;
                textBox.Width = w;
                textBox.Height = h;
                list.ReportItems.Add(textBox);
                list.Grouping.GroupExpressions.Add(newValue);
                list.Sorting.SortByCollection.Add(new SortBy(newValue, DirectionEnum.Ascending));
                // The next row moves down by `borderSize`, not `cellHeight`; at the default 20 and
                // 20 the rows just touch.
                t = t + l;
            }

            //Values
            for (int i = 0; i < this.lbValues.Items.Count; i++)
            {
                Textbox textBox = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), string.Empty, ReportWizard.CreateStyle("Default", ReportElementType.Details, 0));
                // Value boxes are indented one extra border to the right of the grouping boxes.
                textBox.Left = l + l;
                textBox.Top = t;
                textBox.Width = w;
                textBox.Height = h;
                list.ReportItems.Add(textBox);
                t = t + l;

                ColumnObject column = (ColumnObject)this.lbValues.Items[i];
                // An empty string means a plain field reference; any other aggregation wraps the
                // field, for example "= Sum(Fields!Amount.Value)".
                string aggregation = AggregationText(column.Aggregation);

                if (aggregation == "")
                {
                    textBox.Value = "=Fields!" + column.ColumnName + ".Value";
                }
                else
                {
                    textBox.Value = "= " + aggregation + "(Fields!" + column.ColumnName + ".Value)";
                }
                // The same bit test on ColumnType that DrawItem and MouseDown use to mark a column
                // as a measure; such values get a number format with two decimals and thousands
                // separators.
                if (((((int)column.ColumnType & 3) == 1 && column.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || ((int)column.ColumnType & 3) == 3))
                {
                    textBox.Style.Format = "#,0.00";
                }
            }

            // Cell width plus three borders: the left inset, the value indent and a right margin,
            // giving 120 + 60 = 180 at the defaults.
            list.Width = w + l + l + l;
            // `t` already points below the last row, so one more border gives the bottom margin.
            list.Height = t + l;

            Dictionary<string, string> dic = reportLayout.Document.GetDataSetsText2Name();

            // The data set name is looked up from the displayed text; unknown text leaves
            // DataSetName empty.
            if (dic.ContainsKey(this.cbDatasourceName.Text))
            {
                list.DataSetName = dic[this.cbDatasourceName.Text];
            }
            else
            {
                list.DataSetName = "";
            }

            return list;
        }

        /// <summary>
        /// Wraps the model in a designer element at the saved top, adds it to the parent, and
        /// narrows it to the page width minus both margins and 6 more units.
        /// </summary>
        private void CreateList()
        {
            ListElement le = new ListElement(CreateListEx());
            le.Top = top;
            parent.AddChild(le);

            Report report = reportLayout.Document.Report;
            Unit maxWidth = report.PageWidth - report.LeftMargin - report.RightMargin - new Unit(6);
            if (le.Width > maxWidth)
            {
                le.Width = maxWidth;
            }

            reportLayout.Document.UpdateVisibilityToggleItems();
            reportLayout.Invalidate();
        }

        /// <summary>
        /// Generates a List, converts it to a Tablix and swaps the two in `parent.ReportItems`, so
        /// only the tablix remains under the element name.
        /// </summary>
        private void CreateTablix()
        {
            List list = CreateListEx();
            Tablix tablix = RDLConvert.ToTablix(list);

            this.parent.ReportItems.Remove(list);
            this.parent.ReportItems.Add(tablix);

            TablixElement te = new TablixElement(tablix, TablixWizardType.ListWizard);
            te.Top = top;
            parent.AddChild(te);
            // Child elements are created and the tablix is sized from its cells before the width
            // clamp; the children are resized afterwards so they follow the clamped width.
            te.CreateChildrens();
            te.UpdateTablixSizeFromCells();
            Report report = reportLayout.Document.Report;
            Unit maxWidth = report.PageWidth - report.LeftMargin - report.RightMargin - new Unit(6);
            if (te.Width > maxWidth)
            {
                te.Width = maxWidth;
            }
            te.UpdateChildrenSizes();

            reportLayout.Document.UpdateVisibilityToggleItems();
            reportLayout.Invalidate();
        }

        private void PreviewElements()
        {
            // During constructor loading nothing is built; the constructor makes the first call
            // itself after clearing the flag.
            if (InLoadData){
                return;
            }

            // The old preview is always removed first, so repeated rebuilds never leave two items
            // with the same name.
            DeletePreviewElements();
            if (isList)
            {
                CreateList();
            }
            else
            {
                CreateTablix();
            }
        }

        #endregion Preview element functions

        //DragDrop
        #region DragDrop functions


        private void ColumnObjectListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // One handler paints items for all three list boxes.
            ListBox lb = sender as ListBox;
            if (lb != null)
            {
                if (e.Index > -1 && e.Index < lb.Items.Count)
                {
                    ColumnObject co = lb.Items[e.Index] as ColumnObject;
                    Color backColor;
                    Color highlightColor;
                    // GroupIndex chooses the color pair; 0 through 7 have their own colors, and
                    // every other value falls back to coral.
                    switch (co.GroupIndex)
                    {
                        case 0:
                            backColor = Color.Gray;
                            highlightColor = Color.LightGray;
                            break;
                        case 1:
                            backColor = Color.Red;
                            highlightColor = Color.LightCoral;
                            break;
                        case 2:
                            backColor = Color.Blue;
                            highlightColor = Color.LightBlue;
                            break;
                        case 3:
                            backColor = Color.Yellow;
                            highlightColor = Color.LightGoldenrodYellow;
                            break;
                        case 4:
                            backColor = Color.Green;
                            highlightColor = Color.LightGreen;
                            break;
                        case 5:
                            backColor = Color.Pink;
                            highlightColor = Color.LightPink;
                            break;
                        case 6:
                            backColor = Color.Brown;
                            highlightColor = Color.LightGoldenrodYellow;
                            break;
                        case 7:
                            backColor = Color.Cyan;
                            highlightColor = Color.LightCyan;
                            break;
                        default:
                            backColor = Color.Coral;
                            highlightColor = Color.LightCoral;
                            break;
                    }

                    // Each row is filled with a horizontal gradient from the light color on the
                    // left to the strong color on the right.
                    e.Graphics.FillRectangle(new LinearGradientBrush(e.Bounds, highlightColor, backColor, LinearGradientMode.Horizontal), e.Bounds);
                    int levelcount = co.Level;
                    bool isMeasure = false;

                    if (((((int)co.ColumnType & 3) == 1 && co.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || ((int)co.ColumnType & 3) == 3))
                    {
                        isMeasure = true;
                    }

                    if (isMeasure)
                    {
                        // Measures show their aggregation, for example "Sum(Revenue)", except for
                        // plain Value; non-measures always show only their text.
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

                    //Draw level gradations
                    for (int j = 0; j < levelcount; j++)
                    {
                        // One 7-pixel dot is drawn per Level, from right to left, 11 pixels apart.
                        // For a 142-wide measure row, the dots sit at x 116, then 105, and so on,
                        // clear of the drop-down strip.
                        Rectangle r = e.Bounds;
                        r.Height = r.Width = 7;
                        r.X = e.Bounds.Width - j * 11 - 11 - (isMeasure ? dropDownButtonWidth : 0);
                        r.Y = e.Bounds.Y + 2;
                        e.Graphics.FillPie(Brushes.Black, r, 0, 360);
                    }

                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        Rectangle r = e.Bounds;
                        r.Inflate(-1, -1);
                        e.Graphics.DrawRectangle(Pens.Black, r);
                    }

                    // The drag insertion line is drawn during each item's paint at list-client y
                    // `dragLine`; values of zero or below hide it.
                    if (dragLine > 0)
                    {
                        e.Graphics.DrawLine(dragDropPen, 0, dragLine, lb.Width, dragLine);
                    }

                    if (isMeasure)
                    {
                        e.Graphics.DrawImage(dropDownBitmap, new Point(e.Bounds.Left + e.Bounds.Width - dropDownButtonWidth, e.Bounds.Top));
                    }
                }
            }
        }

        private void lbAvailableFields_DragOver(object sender, DragEventArgs e)
        {
            UpdateDragLine(sender, e);
        }

        private void UpdateDragLine(object sender, DragEventArgs e)
        {
            // Maps the cursor to a gap between rows. With ItemHeight 15, y 40 is 10 into row 2,
            // which is past half, so the index is 3 and the line is at 45; y 35 is only 5 into its
            // row, so the index is 2 and the line is at 30.
            e.Effect = DragDropEffects.All;
            ListBox lb = sender as ListBox;
            Point pos = lb.PointToClient(new Point(e.X, e.Y));
            int index = 0;
            if ((int)(pos.Y % lb.ItemHeight) > (lb.ItemHeight / 2))//Lower half
            {
                index = pos.Y / lb.ItemHeight + 1;
                if (index > lb.Items.Count)
                {
                    index = lb.Items.Count;
                }
                dragLine = index * lb.ItemHeight;
            }
            else//Upper half
            {
                index = pos.Y / lb.ItemHeight;
                // The index is clamped to the item count so the line never goes below the last
                // item's gap.
                if (index > lb.Items.Count)
                {
                    index = lb.Items.Count;
                }
                dragLine = index * lb.ItemHeight;
            }

            if (dragLine == 0)
            {
                // A line at y 0 would be hidden by DrawItem's greater-than-zero test, so the top
                // gap is drawn at 2.
                dragLine = 2;//So I see where I drag to at index==0
            }
            if (lastDragLine != dragLine)
            {
                // Repainting happens only when the line moves, not on every DragOver event.
                lb.Refresh();
            }

            lastDragLine = dragLine;
        }

        private void lbAvailableFields_MouseDown(object sender, MouseEventArgs e)
        {
            // The press point is kept so MouseMove can tell a click from the start of a drag.
            dragPoint = e.Location;
            ListBox lb = sender as ListBox;
            int index = lb.IndexFromPoint(e.Location);
            if (index > -1)
            {
                ColumnObject co = lb.Items[index] as ColumnObject;
                // A click in the right-hand strip of a measure row opens the aggregation menu; the
                // column travels in the menu's Tag for tsValue_Click.
                if (e.X > lb.Width - dropDownButtonWidth)
                {
                    if (((((int)co.ColumnType & 3) == 1 && co.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || ((int)co.ColumnType & 3) == 3))
                    {
                        contextMenuStrip.Tag = co;
                        contextMenuStrip.Show(lb, e.Location);
                    }
                }
            }
        }

        private void lbAvailableFields_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox lb = sender as ListBox;
            // A drag starts only with the left button, an existing selection and Ctrl not held.
            if (e.Button == MouseButtons.Left && lb.SelectedIndex != -1 && (ModifierKeys & Keys.Control) == 0)
            {
                int x = (e.X > dragPoint.X) ? e.X - dragPoint.X : dragPoint.X - e.X;
                int y = (e.Y > dragPoint.Y) ? e.Y - dragPoint.Y : dragPoint.Y - e.Y;

                // Moving more than 1 pixel on either axis counts as a drag; the data is the source
                // list box itself, whose selected items DragDrop moves.
                if (x > 1 || y > 1)
                {
                    this.DoDragDrop(lb, DragDropEffects.All);
                }
            }
        }

        private void lbAvailableFields_DragDrop(object sender, DragEventArgs e)
        {
            ListBox lb = sender as ListBox;
            ListBox lbFrom = null;
            if (e.Data.GetDataPresent(lb.GetType()))
            {
                lbFrom = (ListBox)e.Data.GetData(lb.GetType());
                Point pos = lb.PointToClient(new Point(e.X, e.Y));
                int index = lb.TopIndex;
                if ((int)(pos.Y % lb.ItemHeight) > (lb.ItemHeight / 2))//Lower half
                {
                    // Unlike UpdateDragLine, this adds TopIndex so the drop lands at the visible
                    // row in a scrolled list; the same half-row rule picks the gap above or below.
                    index = (pos.Y / lb.ItemHeight + 1) + lb.TopIndex;
                    if (index > lb.Items.Count)
                    {
                        index = lb.Items.Count;
                    }
                }
                else//Upper half
                {
                    index = pos.Y / lb.ItemHeight + lb.TopIndex;
                    if (index > lb.Items.Count)
                    {
                        index = lb.Items.Count;
                    }
                }

                if (index >= 0 && lbFrom != null)
                {
                    // Selected items are moved from the last index to the first, each inserted at
                    // the same index. Removing higher indices first keeps lower ones valid, and
                    // repeated inserts at one spot restore the original order.
                    for (int i = lbFrom.SelectedIndices.Count - 1; i >= 0; i--)
                    {
                        int indexSelected = lbFrom.SelectedIndices[i];
                        object thing = lbFrom.Items[indexSelected];
                        lbFrom.Items.Remove(thing);
                        // Within one list, taking out an item above the target shifts the target
                        // up. For example, dragging b from [a,b,c,d,e] to just before e gives
                        // index 4, then 3, and the result is [a,c,d,b,e].
                        if (lbFrom == lb && indexSelected < index)
                        {
                            index--;
                        }
                        lb.Items.Insert(index, thing);
                    }
                }
            }
            // The line is hidden and the preview rebuilt after every drop, even one that moved
            // nothing.
            this.dragLine = -10;
            PreviewElements();
        }

        private void lbAvailableFields_DragEnter(object sender, DragEventArgs e)
        {
            UpdateDragLine(sender, e);
        }

        private void lbAvailableFields_DragLeave(object sender, EventArgs e)
        {
            ListBox lb = sender as ListBox;
            // Hides the insertion line when the cursor leaves without dropping.
            this.dragLine = -10;
            lb.Refresh();
        }

        private Textbox CreateTextBox(string name, string value, Style style)
        {
            // Every text box starts at the origin with the cell size and can grow; CreateListEx
            // then positions it.
            Textbox textbox = new Textbox(name);
            textbox.Left = new Unit(0);
            textbox.Top = new Unit(0);
            textbox.Width = new Unit(cellWidth);
            textbox.CanGrow = true;
            textbox.Height = new Unit(cellHeight);
            textbox.Value = value;
            //Update how it look in the Properties Window
            StyleElement.CopyStyle(textbox.Style, style);

            return textbox;
        }
	    #endregion DragDrop functions
		//Check chg and eventhanders
        #region Check changed and eventhandlers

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

        private void rbShowGroupHeaders_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void rbShowGroupFooters_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private string AggregationText(AggregationType at)
        {
            // Value maps to an empty string so CreateListEx emits a bare field reference; every
            // other aggregation's enum name is used as the function name.
            if (at == AggregationType.Value)
            {
                return "";
            }
            return at.ToString();
        }

        private void tsValue_Click(object sender, EventArgs e)
        {
            // Shared by all six menu items, which are told apart by reference; the column comes
            // from the menu Tag set in MouseDown.
            ToolStripMenuItem ts = sender as ToolStripMenuItem;

            if (ts != null)
            {
                ColumnObject co = ts.Owner.Tag as ColumnObject;
                if (co != null)
                {
                    if (ts == this.tsValue)
                    {
                        co.Aggregation = AggregationType.Value;
                    }
                    else if (ts == this.tsSum)
                    {
                        co.Aggregation = AggregationType.Sum;
                    }
                    else if (ts == this.tsMin)
                    {
                        co.Aggregation = AggregationType.Min;
                    }
                    else if (ts == this.tsMax)
                    {
                        co.Aggregation = AggregationType.Max;
                    }
                    else if (ts == this.tsAvg)
                    {
                        co.Aggregation = AggregationType.Avg;
                    }
                    else if (ts == this.tsCount)
                    {
                        co.Aggregation = AggregationType.Count;
                    }

                    // The column may sit in any of the three lists, so all three are repainted to
                    // show the new aggregation text.
                    this.lbValues.Invalidate();
                    this.lbAvailableFields.Invalidate();
                    this.lbGroupings.Invalidate();

                    // Rebuilt so the value text box expression reflects the new aggregation.
                    PreviewElements();
                }
            }
        }

        private void TableWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When both groupings and values are empty, the user must confirm; Cancel keeps the
            // form open and saves nothing.
            if (this.lbGroupings.Items.Count == 0 && this.lbValues.Items.Count == 0)
            {
                if (MessageBox.Show(Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.ListsEmpty") + ". " +
                    Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.CloseWithErrors") + "?", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // SaveData runs before SetListWizardData so the stored object holds the final list
            // contents; the last preview stays in the layout.
            SaveData();

            reportLayout.Document.SetListWizardData(wizardData);
            // Marks the layout as changed after the wizard data is written back.
            reportLayout.SetStreamChanged();
        }
        #endregion Check changed and eventhandlers

        #region Designer Generated Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel plDataSource;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label lblAvailableFields;
        /// <summary>
        /// All three list boxes are owner-drawn with a fixed 15-pixel item height, which the drag
        /// code relies on to turn a y position into an index, and they share the same drag, mouse
        /// and draw handlers.
        /// </summary>
        private System.Windows.Forms.ListBox lbAvailableFields;
        private System.Windows.Forms.Label lblMeasureSpaceaName;
        private System.Windows.Forms.ComboBox cbDatasourceName;
        private System.Windows.Forms.ListBox lbValues;
        private System.Windows.Forms.Label lblValues;
        private System.Windows.Forms.Label lblGroupings;
        private System.Windows.Forms.ListBox lbGroupings;
        /// <summary>
        /// Holds the six aggregation items, all routed to tsValue_Click.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsValue;
        private System.Windows.Forms.ToolStripMenuItem tsSum;
        private System.Windows.Forms.ToolStripMenuItem tsMin;
        private System.Windows.Forms.ToolStripMenuItem tsMax;
        private System.Windows.Forms.ToolStripMenuItem tsAvg;
        private System.Windows.Forms.ToolStripMenuItem tsCount;
        private System.Windows.Forms.Panel pnlButtons;
        /// <summary>
        /// Has DialogResult Cancel and is the form's CancelButton, so both a click and Esc close
        /// the form and pass through FormClosing.
        /// </summary>
        private System.Windows.Forms.Button btnClose;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed;
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the context menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.plDataSource = new System.Windows.Forms.Panel();
            this.cbDatasourceName = new System.Windows.Forms.ComboBox();
            this.lblMeasureSpaceaName = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lbAvailableFields = new System.Windows.Forms.ListBox();
            this.lblAvailableFields = new System.Windows.Forms.Label();
            this.lbValues = new System.Windows.Forms.ListBox();
            this.lblValues = new System.Windows.Forms.Label();
            this.lblGroupings = new System.Windows.Forms.Label();
            this.lbGroupings = new System.Windows.Forms.ListBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsValue = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSum = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMin = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMax = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAvg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCount = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.plDataSource.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // plDataSource
            // 
            this.plDataSource.Controls.Add(this.cbDatasourceName);
            this.plDataSource.Controls.Add(this.lblMeasureSpaceaName);
            this.plDataSource.Dock = System.Windows.Forms.DockStyle.Top;
            this.plDataSource.Location = new System.Drawing.Point(3, 3);
            this.plDataSource.Name = "plDataSource";
            this.plDataSource.Size = new System.Drawing.Size(295, 48);
            this.plDataSource.TabIndex = 0;
            // 
            // cbDatasourceName
            // 
            this.cbDatasourceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDatasourceName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDatasourceName.FormattingEnabled = true;
            this.cbDatasourceName.Location = new System.Drawing.Point(8, 21);
            this.cbDatasourceName.Name = "cbDatasourceName";
            this.cbDatasourceName.Size = new System.Drawing.Size(282, 21);
            this.cbDatasourceName.TabIndex = 7;
            this.cbDatasourceName.SelectedIndexChanged += new System.EventHandler(this.cbDatasourceName_SelectedIndexChanged);
            // 
            // lblMeasureSpaceaName
            // 
            this.lblMeasureSpaceaName.AutoSize = true;
            this.lblMeasureSpaceaName.Location = new System.Drawing.Point(5, 0);
            this.lblMeasureSpaceaName.Name = "lblMeasureSpaceaName";
            this.lblMeasureSpaceaName.Size = new System.Drawing.Size(125, 13);
            this.lblMeasureSpaceaName.TabIndex = 6;
            this.lblMeasureSpaceaName.Text = "Measurespace selection:";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpGeneral);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(309, 526);
            this.tabControl.TabIndex = 2;
            // 
            // tpGeneral
            // 
            this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
            this.tpGeneral.Controls.Add(this.splitContainer);
            this.tpGeneral.Controls.Add(this.plDataSource);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(301, 500);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(3, 51);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lbAvailableFields);
            this.splitContainer.Panel1.Controls.Add(this.lblAvailableFields);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lbValues);
            this.splitContainer.Panel2.Controls.Add(this.lblValues);
            this.splitContainer.Panel2.Controls.Add(this.lblGroupings);
            this.splitContainer.Panel2.Controls.Add(this.lbGroupings);
            this.splitContainer.Size = new System.Drawing.Size(295, 446);
            this.splitContainer.SplitterDistance = 142;
            this.splitContainer.TabIndex = 2;
            // 
            // lbAvailableFields
            // 
            this.lbAvailableFields.AllowDrop = true;
            this.lbAvailableFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbAvailableFields.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbAvailableFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbAvailableFields.FormattingEnabled = true;
            this.lbAvailableFields.HorizontalScrollbar = true;
            this.lbAvailableFields.ItemHeight = 15;
            this.lbAvailableFields.Location = new System.Drawing.Point(0, 22);
            this.lbAvailableFields.Name = "lbAvailableFields";
            this.lbAvailableFields.Size = new System.Drawing.Size(142, 424);
            this.lbAvailableFields.TabIndex = 2;
            this.lbAvailableFields.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbAvailableFields.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbAvailableFields.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbAvailableFields.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbAvailableFields.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbAvailableFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbAvailableFields.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // lblAvailableFields
            // 
            this.lblAvailableFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAvailableFields.Location = new System.Drawing.Point(0, 0);
            this.lblAvailableFields.Name = "lblAvailableFields";
            this.lblAvailableFields.Size = new System.Drawing.Size(142, 22);
            this.lblAvailableFields.TabIndex = 1;
            this.lblAvailableFields.Text = "Available fields:";
            this.lblAvailableFields.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbValues
            // 
            this.lbValues.AllowDrop = true;
            this.lbValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbValues.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbValues.FormattingEnabled = true;
            this.lbValues.ItemHeight = 15;
            this.lbValues.Location = new System.Drawing.Point(0, 149);
            this.lbValues.Name = "lbValues";
            this.lbValues.Size = new System.Drawing.Size(149, 289);
            this.lbValues.TabIndex = 5;
            this.lbValues.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbValues.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbValues.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbValues.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbValues.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbValues.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbValues.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // lblValues
            // 
            this.lblValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValues.Location = new System.Drawing.Point(0, 121);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new System.Drawing.Size(149, 23);
            this.lblValues.TabIndex = 4;
            this.lblValues.Text = "Values:";
            this.lblValues.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblGroupings
            // 
            this.lblGroupings.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblGroupings.Location = new System.Drawing.Point(0, 0);
            this.lblGroupings.Name = "lblGroupings";
            this.lblGroupings.Size = new System.Drawing.Size(149, 23);
            this.lblGroupings.TabIndex = 1;
            this.lblGroupings.Text = "Groupings:";
            this.lblGroupings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbGroupings
            // 
            this.lbGroupings.AllowDrop = true;
            this.lbGroupings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbGroupings.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbGroupings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbGroupings.FormattingEnabled = true;
            this.lbGroupings.ItemHeight = 15;
            this.lbGroupings.Location = new System.Drawing.Point(0, 24);
            this.lbGroupings.Name = "lbGroupings";
            this.lbGroupings.Size = new System.Drawing.Size(149, 94);
            this.lbGroupings.TabIndex = 0;
            this.lbGroupings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColumnObjectListBox_DrawItem);
            this.lbGroupings.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragDrop);
            this.lbGroupings.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragEnter);
            this.lbGroupings.DragOver += new System.Windows.Forms.DragEventHandler(this.lbAvailableFields_DragOver);
            this.lbGroupings.DragLeave += new System.EventHandler(this.lbAvailableFields_DragLeave);
            this.lbGroupings.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseDown);
            this.lbGroupings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbAvailableFields_MouseMove);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsValue,
            this.tsSum,
            this.tsMin,
            this.tsMax,
            this.tsAvg,
            this.tsCount});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(108, 136);
            // 
            // tsValue
            // 
            this.tsValue.Name = "tsValue";
            this.tsValue.Size = new System.Drawing.Size(107, 22);
            this.tsValue.Text = "Value";
            this.tsValue.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsSum
            // 
            this.tsSum.Name = "tsSum";
            this.tsSum.Size = new System.Drawing.Size(107, 22);
            this.tsSum.Text = "Sum";
            this.tsSum.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsMin
            // 
            this.tsMin.Name = "tsMin";
            this.tsMin.Size = new System.Drawing.Size(107, 22);
            this.tsMin.Text = "Min";
            this.tsMin.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsMax
            // 
            this.tsMax.Name = "tsMax";
            this.tsMax.Size = new System.Drawing.Size(107, 22);
            this.tsMax.Text = "Max";
            this.tsMax.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsAvg
            // 
            this.tsAvg.Name = "tsAvg";
            this.tsAvg.Size = new System.Drawing.Size(107, 22);
            this.tsAvg.Text = "Avg";
            this.tsAvg.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // tsCount
            // 
            this.tsCount.Name = "tsCount";
            this.tsCount.Size = new System.Drawing.Size(107, 22);
            this.tsCount.Text = "Count";
            this.tsCount.Click += new System.EventHandler(this.tsValue_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 526);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(309, 38);
            this.pnlButtons.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(222, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "button1";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // ListWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(309, 564);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListWizard";
            this.Text = "ListWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TableWizard_FormClosing);
            this.plDataSource.ResumeLayout(false);
            this.plDataSource.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Designer Generated Code
    }
}

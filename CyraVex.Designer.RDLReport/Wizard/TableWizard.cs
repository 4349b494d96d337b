/*
 * Lets the user lay out a table by dragging data set columns between four list boxes (available
 * fields, groupings, details level, values), and keeps a live preview of the resulting table or
 * tablix in the report layout. The constructor fills the combo boxes, reads the saved wizard
 * settings through LoadData, clears InLoadData and builds the first preview. Each later change
 * calls PreviewElements, which removes the element named lastElementName from parent and rebuilds
 * it through CreateTableEx from the current list and option state. CreateTable or CreateTablix
 * then places the result at the saved top position. On close, the settings are written back with
 * SaveData, or the preview is dropped when every target list is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using CyraVex.Document.Template.RDLReport;
using CyraVex.DataEngine;
using CyraVex.Resources;
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Designer.Controls.Unit;
using CyraVex.OpenSave;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Wizard
{
    public partial class TableWizard : Form
    {
        /// <summary>
        /// Layout whose Document supplies data sets, column objects, unique element names and
        /// wizard settings; it is invalidated after each rebuild so the preview repaints.
        /// </summary>
        private ReportLayout reportLayout = null;
        /// <summary>
        /// Mouse-down position in list box coordinates; MouseMove starts a drag only once the
        /// pointer has moved more than one pixel from it on either axis.
        /// </summary>
        private Point dragPoint = new Point();
        /// <summary>
        /// Y position of the drop insertion line inside the list box under the pointer; -10 means
        /// no line. DrawItem draws it only when it is above zero, which is why UpdateDragLine turns
        /// 0 into 2.
        /// </summary>
        int dragLine = -10;
        /// <summary>
        /// Last drawn insertion line position, so the list box is refreshed only when the line
        /// moves to another slot rather than on every DragOver.
        /// </summary>
        int lastDragLine = -10;
        Pen dragDropPen = new Pen(Brushes.RoyalBlue, 3);
        /// <summary>
        /// Name of the element being edited. Every preview table is given this name, so
        /// DeletePreviewElements can find and remove the previous preview before the next one is
        /// built.
        /// </summary>
        String lastElementName = "";
        /// <summary>
        /// Vertical position of the original element; each rebuilt preview is placed here so it
        /// does not move while options change.
        /// </summary>
        private Unit top;
        /// <summary>
        /// Icon drawn at the right edge of value field items; a click inside that strip opens the
        /// aggregation menu.
        /// </summary>
        private Bitmap dropDownBitmap;
        /// <summary>
        /// Width given to every table column and cell textbox; five columns start at 5 × 120 = 600
        /// before CreateTable clamps the width to the page.
        /// </summary>
        float cellWidth = 120.0f;
        float cellHeight = 20.0f;
        /// <summary>
        /// Pixel width of the drop-down strip at the right of an item; MouseDown uses it as the hit
        /// area, and DrawItem shifts the level dots left by this much for value fields.
        /// </summary>
        int dropDownButtonWidth = 15;
        /// <summary>
        /// Settings record the document holds for this element; LoadData reads it into the controls
        /// and SaveData overwrites it when the form closes.
        /// </summary>
        private TableWizardData wizardData;
        /// <summary>
        /// True while the constructor runs. Setting SelectedIndex or Checked during loading raises
        /// change events, and PreviewElements returns early while this is set, so the first preview
        /// is built once from fully loaded state.
        /// </summary>
        bool InLoadData = false;
        /// <summary>
        /// Container of the edited element; previews are added to and removed from both its
        /// ReportItems (report model) and its Childs (designer elements).
        /// </summary>
        private BaseElement parent;
        /// <summary>
        /// Selects the kind of preview: a Table for a TableElement, otherwise a Tablix converted
        /// from the same Table.
        /// </summary>
        bool isTable = true;

        /// <summary>
        /// Step order matters: parent and InLoadData are set before any control value changes,
        /// controls must exist before LoadTextResources, and reportLayout must be assigned before
        /// LoadData and PreviewElements use its Document.
        /// </summary>
        public TableWizard(ReportLayout reportLayout, BaseElement te)
        {
            isTable = te is TableElement;
            InLoadData = true;
            parent = te.Parent;
            InitializeComponent();
            LoadTextResources();
            this.reportLayout = reportLayout;
            // Settings are looked up by the element's name, so a renamed element gets a different
            // record.
            this.wizardData = reportLayout.Document.GetTableWizardData(te.Name);
            lastElementName = te.Name;
            top = te.Top;
            
            // The combo holds data set display texts; the document converts between texts and data
            // set names in LoadData, SaveData and CreateTableEx.
            foreach (string ds in reportLayout.Document.GetAllDataSetsTexts())
            { 
                cbDatasourceName.Items.Add(ds);    
            }
            // Selecting the first entry raises cbDatasourceName_SelectedIndexChanged, which puts
            // every column of that data set into Available fields; the preview it would trigger is
            // suppressed by InLoadData. LoadData may then select a different entry.
            if (cbDatasourceName.Items.Count > 0)
            {
                cbDatasourceName.SelectedIndex = 0;
            }

            // These strings are matched against the saved Style in LoadData, and the selected text
            // is passed to ReportWizard.CreateStyle for each cell.
            cbStyle.Items.Clear();
            cbStyle.Items.Add("Slate");
            cbStyle.Items.Add("Forest");
            cbStyle.Items.Add("Corporate");
            cbStyle.Items.Add("Bold");
            cbStyle.Items.Add("Ocean");
            cbStyle.Items.Add("Generic");
            cbStyle.SelectedIndex = 0;

            dropDownBitmap = Resources.Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "DropDownButton.ico").ToBitmap(); 
            // Metadata is loaded before LoadData, which asks the document for the column objects
            // of the selected data set.
            if(reportLayout != null && reportLayout.Document != null)
                reportLayout.Document.LoadDataSpaceMetaData();
            LoadData();
            // The flag is cleared before this call, otherwise PreviewElements would return without
            // building the preview.
            InLoadData = false;
            PreviewElements();
        }

        /// <summary>
        /// Writes the control state into wizardData. Each of the four field lists is cleared and
        /// refilled in list box order with the column name and its current aggregation, which
        /// LoadData later uses to restore placement and order. A summary flag is true only when the
        /// summary check box is checked and its radio button selected; with the check box cleared
        /// both flags are false whatever radio is selected.
        /// </summary>
        private void SaveData()
        {
            // Stored as the data set name rather than the display text shown in the combo.
            this.wizardData.MeasureSpaceName = reportLayout.Document.ConvertDataSetText2Name(cbDatasourceName.Text);
            this.wizardData.AvailableFields.Clear();
            this.wizardData.Groupings.Clear();
            this.wizardData.DetailsLevel.Clear();
            this.wizardData.Values.Clear();
            foreach (ColumnObject co in lbAvailableFields.Items)
                this.wizardData.AvailableFields.Add(co.ColumnName, new WizardField(co.ColumnName, co.Aggregation));
            foreach (ColumnObject co in lbGroupings.Items)
                this.wizardData.Groupings.Add(co.ColumnName, new WizardField(co.ColumnName, co.Aggregation));
            foreach (ColumnObject co in lbDetailsLevel.Items)
                this.wizardData.DetailsLevel.Add(co.ColumnName, new WizardField(co.ColumnName, co.Aggregation));
            foreach (ColumnObject co in lbValues.Items)
                this.wizardData.Values.Add(co.ColumnName, new WizardField(co.ColumnName, co.Aggregation));
            this.wizardData.ShowGroupHeaders = rbShowGroupHeaders.Checked;
            this.wizardData.SwitchOnDrillDown = chbSwitchOnDrilldown.Checked;
            this.wizardData.ExpandAllGroups = chbExpandAllGroups.Checked;
            this.wizardData.Style = cbStyle.Text;
            this.wizardData.ShowHeaderSummary = cbShowTableSummary.Checked && rbTableSummaryInHeader.Checked;
            this.wizardData.ShowFooterSummary = cbShowTableSummary.Checked && rbTableSummaryInFooter.Checked;
        }

        /// <summary>
        /// Restores control state from wizardData. Every list is rebuilt from a fresh column list
        /// of the selected data set: each saved field takes the column object with the same name,
        /// receives its saved aggregation and is removed from the list so it cannot appear twice.
        /// Saved fields with no matching column are skipped. Example: columns A, B, C, D with saved
        /// Available {A}, Groupings {B}, Values {D} give Available A then C, Groupings B, Values D.
        /// </summary>
        private void LoadData()
        {
            int index = 0;
            String measureSpaceName = reportLayout.Document.ConvertDataSetName2Text(wizardData.MeasureSpaceName);
            // An empty converted name leaves the combo on the entry chosen in the constructor.
            if (!String.IsNullOrEmpty(measureSpaceName))         
            {      
                foreach (String ds in cbDatasourceName.Items)
                {
                    if (measureSpaceName == ds)
                    {
                        // Changing the index raises cbDatasourceName_SelectedIndexChanged, which
                        // refills Available fields; the lists are cleared again below anyway.
                        cbDatasourceName.SelectedIndex = index;
                        break;
                    }
                    index = index + 1;
                }
            }
            lbAvailableFields.Items.Clear();
            lbGroupings.Items.Clear();
            lbDetailsLevel.Items.Clear();
            lbValues.Items.Clear();
            // Fetched after the selection above, so the column objects belong to the data set
            // actually shown in the combo.
            List<object> columnList = reportLayout.Document.GetColumnObjectsList(cbDatasourceName.Text); 
            foreach (WizardField wf in this.wizardData.AvailableFields.Values)
            {
                foreach (ColumnObject co in columnList)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        lbAvailableFields.Items.Add(co);
                        // Removing from the list while enumerating it is immediately followed by
                        // break, so the enumerator is not advanced after the change.
                        columnList.Remove(co);
                        break;
                    }
                }
            }
            foreach (WizardField wf in this.wizardData.Groupings.Values)  
            {
                foreach (ColumnObject co in columnList)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        lbGroupings.Items.Add(co);
                        columnList.Remove(co);
                        break;
                    }
                }
            }
            foreach (WizardField wf in this.wizardData.DetailsLevel.Values)
            {
                foreach (ColumnObject co in columnList)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        lbDetailsLevel.Items.Add(co);
                        columnList.Remove(co);
                        break;
                    }
                }
            }
            foreach (WizardField wf in this.wizardData.Values.Values)
            {
                foreach (ColumnObject co in columnList)
                {
                    if (wf.FieldName == co.ColumnName)
                    {
                        co.Aggregation = wf.Aggregation;
                        lbValues.Items.Add(co);
                        columnList.Remove(co);
                        break;
                    }
                }
            }
            // Columns not named in any saved list, such as ones added to the data set later, go to
            // the end of Available fields.
            if (columnList.Count > 0)
            {
                foreach (ColumnObject co in columnList)
                {
                    lbAvailableFields.Items.Add(co);
                }
            }

            // The two radio buttons share tpDetails, so checking one clears the other; both are
            // set so the state matches the saved flag either way.
            rbShowGroupHeaders.Checked = this.wizardData.ShowGroupHeaders;
            rbShowGroupFooters.Checked = !this.wizardData.ShowGroupHeaders;
            chbSwitchOnDrilldown.Checked = this.wizardData.SwitchOnDrillDown;
            chbExpandAllGroups.Checked = this.wizardData.ExpandAllGroups;
            // If the saved style matches none of the entries, the constructor's choice at index 0
            // stays selected.
            index = 0;
            foreach(Object styleObject in cbStyle.Items)
            {
                if ((String)styleObject == this.wizardData.Style)
                {
                    cbStyle.SelectedIndex = index;
                    break;
                }
                index = index + 1;
            }

            // When neither flag is set, the check box keeps its default unchecked state and
            // gbShowTableSummary stays disabled. If both are set, header takes precedence.
            if (this.wizardData.ShowHeaderSummary || this.wizardData.ShowFooterSummary)
            {
                cbShowTableSummary.Checked = true;
                if (this.wizardData.ShowHeaderSummary)
                {
                    rbTableSummaryInHeader.Checked = true;
                }
                else if (this.wizardData.ShowFooterSummary)
                {
                    rbTableSummaryInFooter.Checked = true;
                }
            }
        }

        /// <summary>
        /// Replaces the designer captions with localized texts; label captions get a trailing colon
        /// appended.
        /// </summary>
        private void LoadTextResources()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            this.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.Text");
            this.tpGeneral.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.General");
            this.tpDetails.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.Details");
            this.lblMeasureSpaceaName.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.MeasurespaceSelection") + ":";
            this.lblAvailableFields.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.AvailableFields") + ":";
            this.lblGroupings.Text = CyraVex.Resources.Text.GetLocal(assembly, "LanteVel.Designer.RDLReport.TableWizard.Groupings") + ":";
            this.lblDetailsLevel.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.DetailsLevel") + ":";
            this.lblValues.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.Values") + ":";
            this.rbShowGroupHeaders.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.ShowGroupHeaders");
            this.rbShowGroupFooters.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.ShowGroupFooters");
            this.chbSwitchOnDrilldown.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.SwitchOnDrilldown");
            this.chbExpandAllGroups.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.ExpandAllGroups");
            this.lblStyle.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.Style") + ":";
            this.cbShowTableSummary.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.ShowTableSummary");
            this.rbTableSummaryInHeader.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.InHeader");
            this.rbTableSummaryInFooter.Text = CyraVex.Resources.Text.GetLocal(assembly, "CyraVex.Designer.RDLReport.TableWizard.InFooter");
            this.btnClose.Text = CyraVex.Resources.Text.Get("Close");
        }


        /// <summary>
        /// Switching data set discards every placement: all four lists are cleared and every column
        /// of the new set goes to Available fields with the first one selected. The preview is
        /// rebuilt even when no entry is selected.
        /// </summary>
        private void cbDatasourceName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDatasourceName.SelectedIndex > -1)
            {
                lbAvailableFields.Items.Clear();
                lbGroupings.Items.Clear();
                lbDetailsLevel.Items.Clear();
                lbValues.Items.Clear();
                foreach (object col in reportLayout.Document.GetColumnObjectsList(cbDatasourceName.Text))
                {
                    lbAvailableFields.Items.Add(col);
                }
                if (lbAvailableFields.Items.Count > 0)
                {
                    lbAvailableFields.SelectedIndex = 0;
                }
            }
            PreviewElements();
        }

        /// <summary>
        /// Removes the previous preview from both the report model (parent.ReportItems) and the
        /// designer tree (parent.Childs), taking only the first match by name in each. Nothing is
        /// removed when lastElementName is empty. This must run before a new preview is created,
        /// since that preview reuses the same name.
        /// </summary>
        private void DeletePreviewElements()
        {
            if (!String.IsNullOrEmpty(lastElementName))
            {
                for (int index = 0; index < parent.ReportItems.Count; index++)
                {
                    if (parent.ReportItems[index].Name == lastElementName)
                    {
                        parent.ReportItems.RemoveAt(index);
                        break;
                    }
                }
                foreach (BaseElement child in parent.Childs)
                {
                    if (child.Name == lastElementName)
                    {
                        parent.RemoveChild(child);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds an RDL Table from the current list and option state. Columns are laid out as
        /// groupings, then details level, then values. Example: groupings [Region, City], details
        /// [Product], values [Sales, Qty] give 5 columns; a value column index maps to lbValues by
        /// subtracting 3, so column 4 is Qty. The table is added to parent.ReportItems right away
        /// under lastElementName.
        /// </summary>
        Table CreateTableEx()
        {
            string style = cbStyle.Text;
            int groupings = lbGroupings.Items.Count;
            int detailsLevel = lbDetailsLevel.Items.Count;
            bool showGroupHeaders = rbShowGroupHeaders.Checked;
            bool showGroupFooters = rbShowGroupFooters.Checked;
            bool showHeaderSummary = cbShowTableSummary.Checked && rbTableSummaryInHeader.Checked;
            bool showFooterSummary = cbShowTableSummary.Checked && rbTableSummaryInFooter.Checked;
            bool switchOnDrillDown = chbSwitchOnDrilldown.Checked;
            bool expandAllGroups = chbExpandAllGroups.Checked;
            // Maps a group index to the name of the textbox showing that group's value; the next
            // group's Visibility and the details row use it as their toggle item.
            Dictionary<int, string> groupingToggleImageDictionary = new Dictionary<int,string>();

            TableRow tr = null;
            TableCell tc = null;

            Table table = new Table();
            table.Name = lastElementName;
            parent.ReportItems.Add(table);

            TableColumnCollection tableColumns = new TableColumnCollection();

            // Example: 2 groupings, 1 details field and 2 values give 5 columns.
            int numberOfColumns = groupings+detailsLevel;
            if (lbValues.Items.Count > 0)
            {
                numberOfColumns = numberOfColumns + lbValues.Items.Count;
            }
            for (int index = 0; index < numberOfColumns; index++)
            {
                tableColumns.Add(new TableColumn(new Unit(cellWidth)));
            }
            table.TableColumns = tableColumns;

            //Create Header Rows
            tr = new TableRow(new Unit(cellHeight));
            // The header row holds one caption per column, taken from each column object's
            // ToString, and repeats on every page.
            table.Header = new TableHeader();
            table.Header.TableRows.Add(tr);
            table.Header.RepeatOnNewPage = true;
            for (int index = 0; index < table.TableColumns.Count; index++)
            {
                Textbox tb = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Header, 0));
                tc = new TableCell(tb);
                if (index < groupings)
                {
                    tb.Value = lbGroupings.Items[index].ToString(); ;
                }
                else if (index < (groupings+detailsLevel))
                {
                    tb.Value = lbDetailsLevel.Items[index-groupings].ToString(); ;
                }
                // Kept apart from the branches above, but their index ranges do not overlap, so at
                // most one branch sets the caption.
                if (index >= (groupings + detailsLevel) && lbValues.Items.Count > 0)
                {
                    tb.Value = lbValues.Items[index - groupings - detailsLevel].ToString(); ;
                }
                tr.TableCells.Add(tc);
            }

            // Adds a second header row with grand totals. Grouping columns stay blank; details and
            // value columns get an aggregate expression only for numeric value columns without a
            // dictionary. Example: Qty with aggregation Avg gives "= Avg(Fields!Qty.Value)"; with
            // Value it gives "= Sum(Fields!Qty.Value)".
            if (showHeaderSummary)
            {
                tr = new TableRow(new Unit(cellHeight));
                table.Header.TableRows.Add(tr);
                for (int index = 0; index < table.TableColumns.Count; index++)
                {
                    Textbox tb = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Header, 0));
                    tc = new TableCell(tb);
                    if (index >= groupings)
                    {
                        if (index < (groupings + detailsLevel))
                        {
                            ColumnObject co = (ColumnObject)lbDetailsLevel.Items[index - groupings];
                            if (IsValueFieldColumn(co) && !co.HasDictionary)
                            {
                                String aggType = AggregationText(co.Aggregation);
                                // Value stands for a plain field reference, which cannot summarize
                                // many rows, so Sum is used in its place.
                                aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                tb.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                tb.Style.Format = "#,0.00";
                            }
                        }
                        else if (lbValues.Items.Count > 0)
                        {
                            ColumnObject co = (ColumnObject)lbValues.Items[index - groupings - detailsLevel];
                            if (IsValueFieldColumn(co) && !co.HasDictionary)
                            {
                                String aggType = AggregationText(co.Aggregation);
                                aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                tb.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                tb.Style.Format = "#,0.00";
                            }
                        }
                    }
                    tr.TableCells.Add(tc);
                }
            }

            //Create Footer Rows
            if (showFooterSummary)
            {
                // Footer summary row built with the same cell rules as the header summary. Only
                // one of the two summaries can be on, since each needs its own radio button
                // selected.
                TableRow tableRow = new TableRow(new Unit(cellHeight)); ;
                table.TableFooter = new TableFooter();
                table.TableFooter.TableRows.Add(tableRow);
                table.TableFooter.RepeatOnNewPage = true;
                TableCell cell = null;
                for (int index = 0; index < table.TableColumns.Count; index++)
                {
                    Textbox textbox = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Header, 0));
                    cell = new TableCell(textbox);
                    if (index >= groupings)
                    {
                        if (index < (groupings + detailsLevel))
                        {
                            ColumnObject co = (ColumnObject)lbDetailsLevel.Items[index - groupings];
                            if (IsValueFieldColumn(co) && !co.HasDictionary)
                            {
                                String aggType = AggregationText(co.Aggregation);
                                aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                textbox.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                textbox.Style.Format = "#,0.00";
                            }
                        }
                        else if (lbValues.Items.Count > 0)
                        {
                            ColumnObject co = (ColumnObject)lbValues.Items[index - groupings - detailsLevel];
                            if (IsValueFieldColumn(co) && !co.HasDictionary)
                            {
                                String aggType = AggregationText(co.Aggregation);
                                aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                textbox.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                textbox.Style.Format = "#,0.00";
                            }
                        }
                    }
                    tableRow.TableCells.Add(cell);
                }
            }

            
            //Create a TableGroup for every groupning column.
            //Create a optional group header row.
            //Create a optional group footer row;
            for (int groupIndex = 0; groupIndex < lbGroupings.Items.Count; groupIndex++)
            {
                // One TableGroup per grouping entry in list order, so the first entry is the
                // outermost group. Each group groups and sorts ascending on its field, under a
                // name the document makes unique from the table name plus "_Group".
                TableGroup tableGroup = new TableGroup(new Grouping(reportLayout.Document.CreateUniqueElementName(table.Name + "_Group")));
                table.TableGroups.Add(tableGroup);
                tableGroup.Grouping.GroupExpressions = new GroupExpressionCollection();
                tableGroup.Grouping.GroupExpressions.Add("=Fields!" + ((ColumnObject)lbGroupings.Items[groupIndex]).ColumnName + ".Value");
                tableGroup.Sorting = new Sorting();
                tableGroup.Sorting.SortByCollection.Add(new SortBy("=Fields!" + ((ColumnObject)lbGroupings.Items[groupIndex]).ColumnName + ".Value", DirectionEnum.Ascending));
                // With drill-down on, every group after the first starts hidden unless all groups
                // are expanded, and is toggled by the previous group's value textbox; group 2 uses
                // the name stored for group 1. The first group is never hidden. The entry for
                // groupIndex - 1 is added by that group's header or footer row.
                if (switchOnDrillDown && groupIndex > 0)
                {
                    tableGroup.Visibility = new Visibility(!expandAllGroups, groupingToggleImageDictionary[groupIndex-1]);
                }

                // Group header row in a staircase layout: the group's value sits in column
                // groupIndex, so group 0 shows in column 0 and group 1 in column 1. Other grouping
                // columns stay blank, and details and value columns carry group subtotals under
                // the same rules as the summary rows.
                if (showGroupHeaders)
                {
                    tableGroup.Header = new TableHeader();
                    tableGroup.Header.TableRows = new TableRowCollection();
                    TableRow tableRow = new TableRow(new Unit(cellHeight));
                    tableGroup.Header.TableRows.Add(tableRow);
                    tableGroup.Header.RepeatOnNewPage = true;
                    for (int index = 0; index < table.TableColumns.Count; index++)
                    {
                        // The group index is passed to CreateStyle so each nesting level can be
                        // styled differently.
                        Textbox textbox = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, groupIndex));
                        TableCell cell = new TableCell(textbox);
                        if (index == groupIndex)
                        {
                            textbox.Value = "=Fields!" + ((ColumnObject)lbGroupings.Items[groupIndex]).ColumnName + ".Value";
                            // Recorded so the next group and the details row can name this textbox
                            // as their toggle item.
                            groupingToggleImageDictionary.Add(groupIndex, textbox.Name);
                            // The expanded toggle image matches the visible starting state that
                            // Visibility gets when all groups are expanded.
                            if (expandAllGroups)
                            {
                                textbox.ToggleImage = new ToggleImage();
                                textbox.ToggleImage.State = ToogleImageState.Expanded;
                            }
                        }
                        else if (index >= groupings)
                        {
                            if (index < (groupings + detailsLevel))
                            {
                                ColumnObject co = (ColumnObject)lbDetailsLevel.Items[index - groupings];
                                if (IsValueFieldColumn(co) && !co.HasDictionary)
                                {
                                    String aggType = AggregationText(co.Aggregation);
                                    aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                    textbox.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                    textbox.Style.Format = "#,0.00";
                                }
                            }
                            else if (lbValues.Items.Count > 0)
                            {
                                ColumnObject co = (ColumnObject)lbValues.Items[index - groupings - detailsLevel];
                                if (IsValueFieldColumn(co) && !co.HasDictionary)
                                {
                                    String aggType = AggregationText(co.Aggregation);
                                    aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                    textbox.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                    textbox.Style.Format = "#,0.00";
                                }
                            }
                        }
                        tableRow.TableCells.Add(cell);
                    }
                }
                // Group footer row, with the same cell layout as the group header row.
                if (showGroupFooters)
                {
                    tableGroup.Footer = new TableFooter();
                    tableGroup.Footer.TableRows = new TableRowCollection();
                    TableRow tableRow = new TableRow(new Unit(cellHeight));
                    tableGroup.Footer.TableRows.Add(tableRow);
                    tableGroup.Footer.RepeatOnNewPage = true;
                    for (int index = 0; index < table.TableColumns.Count; index++)
                    {
                        Textbox textbox = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Group, groupIndex));
                        TableCell cell = new TableCell(textbox);
                        if (index == groupIndex)
                        {
                            textbox.Value = "=Fields!" + ((ColumnObject)lbGroupings.Items[groupIndex]).ColumnName + ".Value";
                            groupingToggleImageDictionary.Add(groupIndex, textbox.Name);
                            if (expandAllGroups)
                            {
                                textbox.ToggleImage = new ToggleImage();
                                textbox.ToggleImage.State = ToogleImageState.Expanded;
                            }
                        }
                        else if (index >= groupings)
                        {
                            if (index < (groupings + detailsLevel))
                            {
                                ColumnObject co = (ColumnObject)lbDetailsLevel.Items[index - groupings];
                                if (IsValueFieldColumn(co) && !co.HasDictionary)
                                {
                                    String aggType = AggregationText(co.Aggregation);
                                    aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                    textbox.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                    textbox.Style.Format = "#,0.00";
                                }
                            }
                            else if (lbValues.Items.Count > 0)
                            {
                                ColumnObject co = (ColumnObject)lbValues.Items[index - groupings - detailsLevel];
                                if (IsValueFieldColumn(co) && !co.HasDictionary)
                                {
                                    String aggType = AggregationText(co.Aggregation);
                                    aggType = (aggType == "") ? AggregationType.Sum.ToString() : aggType;
                                    textbox.Value = "= " + aggType + "(Fields!" + co.ColumnName + ".Value)";
                                    textbox.Style.Format = "#,0.00";
                                }
                            }
                        }
                        tableRow.TableCells.Add(cell);
                    }
                }
            }

            // Details row. With drill-down it is toggled by the innermost group's textbox; with 3
            // groupings that is the entry for index 2.
            tr = new TableRow(new Unit(cellHeight));
            table.Details.TableRows.Add(tr);
            if (switchOnDrillDown && groupings > 0)
            {
                table.Details.Visibility = new Visibility(!expandAllGroups, groupingToggleImageDictionary[lbGroupings.Items.Count - 1]);
            }
            for (int index = 0; index < table.TableColumns.Count; index++)
            {
                Textbox tb = CreateTextBox(reportLayout.Document.CreateUniqueElementName(TextBoxElement.TypeName), "", ReportWizard.CreateStyle(style, ReportElementType.Details, 0));
                tc = new TableCell(tb);
                // Grouping columns stay blank in the details row, since their values appear in the
                // group rows.
                if (index >= groupings)
                {
                    // A details-level column shows the raw field for Value, or wraps it in the
                    // chosen aggregate, and adds its field as a group expression and an ascending
                    // sort of table.Details. Example: details [Product, Color] group and sort
                    // detail rows by Product and then Color.
                    if (index < (groupings + detailsLevel))
                    {
                        ColumnObject co = (ColumnObject)lbDetailsLevel.Items[index - groupings];
                        String aggregationType = AggregationText(co.Aggregation);
                        if (aggregationType == "")
                        {
                            tb.Value = "=Fields!" + co.ColumnName + ".Value";
                        }
                        else
                        {
                            tb.Value = "= " + aggregationType + "(Fields!" + co.ColumnName + ".Value)";
                        }
                        // Unlike the summary and group cells, the number format is applied here
                        // even to columns with a dictionary.
                        if (IsValueFieldColumn(co))
                        {
                            tb.Style.Format = "#,0.00";
                        }
                        // Created lazily on the first details-level column, so an empty details
                        // list leaves Details ungrouped and unsorted.
                        if (table.Details.Grouping == null)
                        {
                            table.Details.Grouping = new Grouping(reportLayout.Document.CreateUniqueElementName(table.Name + "_Group"));
                        }
                        if (table.Details.Grouping.GroupExpressions == null)
                        {
                            table.Details.Grouping.GroupExpressions = new GroupExpressionCollection();
                        }
                        table.Details.Grouping.GroupExpressions.Add("=Fields!" + ((ColumnObject)lbDetailsLevel.Items[index - groupings]).ColumnName + ".Value");
                        if (table.Details.Sorting == null)
                        {
                            table.Details.Sorting = new Sorting();
                        }
                        table.Details.Sorting.SortByCollection.Add(new SortBy("=Fields!" + ((ColumnObject)lbDetailsLevel.Items[index - groupings]).ColumnName + ".Value", DirectionEnum.Ascending));
                    }
                    else if (lbValues.Items.Count > 0)
                    {
                        ColumnObject co = (ColumnObject)lbValues.Items[index - groupings - detailsLevel];
                        String aggregationType = AggregationText(co.Aggregation);
                        if (aggregationType == "")
                        {
                            tb.Value = "=Fields!" + co.ColumnName + ".Value";
                        }
                        else
                        {
                            tb.Value = "= " + aggregationType + "(Fields!" + co.ColumnName + ".Value)";
                        }
                        if (IsValueFieldColumn(co))
                        {
                            tb.Style.Format = "#,0.00";
                        }
                    }
                }
                tr.TableCells.Add(tc);
            }
            // Binds the table to the data set whose display text is selected; an unknown text
            // leaves the data set name empty.
            Dictionary<string, string> dictionary = reportLayout.Document.GetDataSetsText2Name();
            if (dictionary.ContainsKey(cbDatasourceName.Text))
            {
                table.DataSetName = dictionary[cbDatasourceName.Text];
            }
            else
            {
                table.DataSetName = "";
            }
            return table;
        }

        /// <summary>
        /// Wraps the new Table in a TableElement at the saved top, adds it to the parent's designer
        /// tree, builds its child elements and sizes it from rows and columns. The width is clamped
        /// to the page width minus both margins and 6 more units. Example: page 210 with margins 20
        /// and 20 gives a limit of 164, so 600 wide becomes 164. Children are resized after
        /// clamping, and toggle items are refreshed once the new textboxes exist.
        /// </summary>
        private void CreateTable()
        {
            TableElement newTableElement = new TableElement(CreateTableEx());
            newTableElement.Top = top;

            parent.AddChild(newTableElement);
            newTableElement.CreateChildrens();
            newTableElement.UpdateTableHeightFromRows();
            newTableElement.UpdateTableWidthFromColumns();

            Report report = reportLayout.Document.Report;
            Unit pageWidth = report.PageWidth - report.LeftMargin - report.RightMargin - new Unit(6);
            if (newTableElement.Width > pageWidth)
            {
                newTableElement.Width = pageWidth;
            }
            newTableElement.UpdateChildrenSizes();
            reportLayout.Document.UpdateVisibilityToggleItems();
            reportLayout.Invalidate();
        }

        /// <summary>
        /// Builds the same Table, converts it with RDLConvert.ToTablix and swaps it out of
        /// parent.ReportItems, so only the tablix stays in the report model. Placement and width
        /// clamping follow CreateTable, with sizes taken from the tablix cells.
        /// </summary>
        private void CreateTablix()
        {
            Table table = CreateTableEx();
            Tablix tablix = RDLConvert.ToTablix(table);
            parent.ReportItems.Remove(table);
            parent.ReportItems.Add(tablix);

            TablixElement newTablixElement = new TablixElement(tablix, TablixWizardType.TableWizard);
            newTablixElement.Top = top;

            parent.AddChild(newTablixElement);
            newTablixElement.CreateChildrens();
            newTablixElement.UpdateTablixSizeFromCells();

            Report report = reportLayout.Document.Report;
            Unit pageWidth = report.PageWidth - report.LeftMargin - report.RightMargin - new Unit(6);
            if (newTablixElement.Width > pageWidth)
            {
                newTablixElement.Width = pageWidth;
            }
            newTablixElement.UpdateChildrenSizes();
            reportLayout.Document.UpdateVisibilityToggleItems();
            reportLayout.Invalidate();
        }

        /// <summary>
        /// Central rebuild called by every change handler: removes the old preview, then builds a
        /// Table or Tablix from current state. It does nothing while the constructor is loading.
        /// </summary>
        private void PreviewElements()
        {
            if (InLoadData)
                return;
            DeletePreviewElements();
            if(isTable)
                CreateTable();
            else
                CreateTablix();
        }

        



        /// <summary>
        /// Owner-draws items in all four list boxes. The background is a horizontal gradient whose
        /// colors depend on GroupIndex (0 to 7, coral for anything else). Value fields show their
        /// aggregate around the text, such as "Sum(Sales)", unless it is Value. One dot is drawn
        /// per Level, then a selection border, the drop insertion line, and the drop-down icon for
        /// value fields.
        /// </summary>
        private void ColumnObjectListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb != null && e.Index > -1 && e.Index < lb.Items.Count)
            {
                ColumnObject co = lb.Items[e.Index] as ColumnObject;
                Color foreColor = Color.Gray;
                Color backColor = Color.LightGray;
                switch (co.GroupIndex)
                {
                    case 0:
                        foreColor = Color.Gray;
                        backColor = Color.LightGray;
                        break;
                    case 1:
                        foreColor = Color.Red;
                        backColor = Color.LightCoral;
                        break;
                    case 2:
                        foreColor = Color.Blue;
                        backColor = Color.LightBlue;
                        break;
                    case 3:
                        foreColor = Color.Yellow;
                        backColor = Color.LightGoldenrodYellow;
                        break;
                    case 4:
                        foreColor = Color.Green;
                        backColor = Color.LightGreen;
                        break;
                    case 5:
                        foreColor = Color.Pink;
                        backColor = Color.LightPink;
                        break;
                    case 6:
                        foreColor = Color.Brown;
                        backColor = Color.LightGoldenrodYellow;
                        break;
                    case 7:
                        foreColor = Color.Cyan;
                        backColor = Color.LightCyan;
                        break;
                    default:
                        foreColor = Color.Coral;
                        backColor = Color.LightCoral;
                        break;
                }
                e.Graphics.FillRectangle(new LinearGradientBrush(e.Bounds, backColor, foreColor, LinearGradientMode.Horizontal), e.Bounds);
                bool isValueField = false;
                if (IsValueFieldColumn(co))
                {
                    isValueField = true;
                }
                if (isValueField)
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
                // Dots run right to left 11 pixels apart, leaving room for the drop-down strip on
                // value fields. Example: bounds width 142, value field, Level 2 give dots at x =
                // 142 - 11 - 15 = 116 and 105.
                for (int index = 0; index < co.Level; index++)
                {
                    Rectangle levelRectangle = e.Bounds;
                    levelRectangle.Height = 7;
                    levelRectangle.Width = 7;
                    levelRectangle.X = e.Bounds.Width - index * 11 -11 - (isValueField ? dropDownButtonWidth : 0);
                    levelRectangle.Y = e.Bounds.Y + 2;
                    e.Graphics.FillPie(Brushes.Black, levelRectangle, 0, 360);
                }
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    Rectangle selectedRectangle = e.Bounds;
                    selectedRectangle.Inflate(-1, -1);
                    e.Graphics.DrawRectangle(Pens.Black, selectedRectangle);
                }
                // The line is in list box coordinates, so whichever item is being painted draws it
                // at the same place.
                if (dragLine > 0)
                {
                    e.Graphics.DrawLine(dragDropPen, 0, dragLine, lb.Width, dragLine);
                }
                if (isValueField)
                {
                    // Drawn at the right edge of the item, matching the hit area MouseDown checks;
                    // with width 142 it starts at x = 127.
                    e.Graphics.DrawImage(dropDownBitmap, new Point(e.Bounds.Left + e.Bounds.Width - dropDownButtonWidth, e.Bounds.Top));
                }
            }
        }

        private void lbAvailableFields_DragOver(object sender, DragEventArgs e)
        {
            UpdateDragLine(sender, e); 
        }

        private void UpdateDragLine(object sender, DragEventArgs e)
        {
            // Every drag is accepted here; DragDrop checks that the data is a ListBox before
            // moving anything.
            e.Effect = DragDropEffects.All;
            ListBox lb = sender as ListBox;
            Point point = lb.PointToClient(new Point(e.X, e.Y));

            int index = 0;
            if (point.Y % lb.ItemHeight > lb.ItemHeight / 2)
            {
                index = (point.Y / lb.ItemHeight) + 1;
                if (index > lb.Items.Count)
                {
                    index = lb.Items.Count;
                }
            }
            else
            {
                index = (point.Y / lb.ItemHeight);
                if (index > lb.Items.Count)
                {
                    index = lb.Items.Count;
                }
            }
            dragLine = index * lb.ItemHeight;
            // A line at 0 would not be drawn, since DrawItem needs a value above zero, so it is
            // moved to 2.
            if (dragLine == 0)
            {
                dragLine = 2;
            }

            // Refreshing only when the slot changes avoids a repaint on every DragOver event.
            if (lastDragLine != dragLine)
            {
                lb.Refresh();
            }
            lastDragLine = dragLine;
        }


        /// <summary>
        /// Records the drag start point. A click in the rightmost strip of a value field item
        /// stores that column object in the menu's Tag and opens the aggregation menu;
        /// tsValue_Click reads it back through Owner.Tag.
        /// </summary>
        private void lbAvailableFields_MouseDown(object sender, MouseEventArgs e)
        {
            dragPoint = e.Location;
            ListBox lb = sender as ListBox;
            int index = lb.IndexFromPoint(e.Location);
            if (index > -1)
            {
                ColumnObject co = lb.Items[index] as ColumnObject;
                if (e.X > lb.Width - dropDownButtonWidth)
                {
                    if (IsValueFieldColumn(co))
                    {
                        contextMenuStrip.Tag = co;
                        contextMenuStrip.Show(lb, e.Location);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a drag with the left button held, an item selected and Ctrl not held. The ListBox
        /// itself is the drag data, so the drop target moves the source list's selected items.
        /// </summary>
        private void lbAvailableFields_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (e.Button == MouseButtons.Left && lb.SelectedIndex != -1 && (Control.ModifierKeys & Keys.Control) == 0)
            {
                int dragX = e.X > dragPoint.X ? e.X - dragPoint.X : dragPoint.X - e.X;
                int dragY = e.Y > dragPoint.Y ? e.Y - dragPoint.Y : dragPoint.Y - e.Y;
                if (dragX > 1 || dragY > 1)
                {
                    this.DoDragDrop(lb, DragDropEffects.All);
                }
            }
        }

        /// <summary>
        /// Moves the source list's selected items into this list at the slot under the pointer,
        /// computed like UpdateDragLine but offset by TopIndex. Items keep their ColumnObject and
        /// aggregation. Within one list, removing an item above the slot shifts the slot up.
        /// Example: [A, B, C, D] with B dragged to slot 3: removing B gives [A, C, D], 1 &lt; 3
        /// makes the slot 2, result [A, C, B, D].
        /// </summary>
        private void lbAvailableFields_DragDrop(object sender, DragEventArgs e)
        {
            ListBox lb = sender as ListBox;
            ListBox selectedListBox = null;
            if (e.Data.GetDataPresent(lb.GetType()))
            {
                selectedListBox = (ListBox)e.Data.GetData(lb.GetType());

                Point point = lb.PointToClient(new Point(e.X, e.Y));
                int index = lb.TopIndex;
                if (point.Y % lb.ItemHeight > lb.ItemHeight / 2)
                {
                    index = (point.Y / lb.ItemHeight) + 1 + lb.TopIndex;
                    if (index > lb.Items.Count)
                    {
                        index = lb.Items.Count;
                    }
                }
                else
                {
                    index = (point.Y / lb.ItemHeight) + lb.TopIndex;
                    if (index > lb.Items.Count)
                    {
                        index = lb.Items.Count;
                    }
                }

                if (index >= 0 && selectedListBox != null)
                {
                    // Walks selected indices from last to first so removals do not shift the
                    // indices still to be read, and inserting each at the same slot keeps their
                    // original order.
                    for (int i = selectedListBox.SelectedIndices.Count - 1; i >= 0; i--)
                    {
                        int selectedIndex = selectedListBox.SelectedIndices[i];
                        object item = selectedListBox.Items[selectedIndex];
                        selectedListBox.Items.Remove(item);
                        if (selectedListBox == lb && selectedIndex < index)
                        {
                            index--;
                        }
                        lb.Items.Insert(index, item);
                    }
                }
            }
            // Hides the insertion line and rebuilds the preview, whether or not anything was
            // moved.
            dragLine = -10;

            PreviewElements();
        }

        private void lbAvailableFields_DragEnter(object sender, DragEventArgs e)
        {
            UpdateDragLine(sender, e);
        }

        /// <summary>
        /// Hides the insertion line when the pointer leaves a list box without dropping.
        /// </summary>
        private void lbAvailableFields_DragLeave(object sender, EventArgs e)
        {
            ListBox lb = sender as ListBox;
            dragLine = -10;
            lb.Refresh();
        }

        /// <summary>
        /// Creates a cell textbox at the cell origin, sized cellWidth by cellHeight, allowed to
        /// grow, with the given style applied through StyleElement.CopyStyle. Callers may then
        /// change its Value and Style.Format.
        /// </summary>
        Textbox CreateTextBox(String name, String value, Style style)
        {
            Textbox textBox = new Textbox(name);
            textBox.Left = new Unit(0);
            textBox.Top = new Unit(0);
            textBox.Width = new Unit(cellWidth);
            textBox.CanGrow = true;
            textBox.Height = new Unit(cellHeight);
            textBox.Value = value;
            StyleElement.CopyStyle(textBox.Style, style);
            return textBox;
        }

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
        /// Switching between the two radio buttons raises CheckedChanged on both, so this pair
        /// rebuilds the preview twice per switch; the summary radio handlers below check Checked to
        /// rebuild once.
        /// </summary>
        private void rbShowGroupHeaders_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }

        private void rbShowGroupFooters_CheckedChanged(object sender, EventArgs e)
        {
            PreviewElements();
        }


        /// <summary>
        /// Turns an aggregation into the function name used in expressions: Value gives an empty
        /// string, meaning a plain field reference, and Avg gives "Avg".
        /// </summary>
        private String AggregationText(AggregationType at)
        {
            if (at == AggregationType.Value)
            {
                return "";
            }
            return at.ToString();
        }

        /// <summary>
        /// A column counts as a value field from the low two bits of its ColumnType: kind 3 always,
        /// kind 1 only with a double external type. Example: ColumnType 7 gives 7 &amp; 3 = 3,
        /// true; 5 gives 1, true only for double.
        /// </summary>
        private bool IsValueFieldColumn(ColumnObject co)
        {
            int columnKind = (int)co.ColumnType & 3;
            return (columnKind == 1 && co.ExternalType == ColumnBase.ExternalTypeEnum.typeDouble) || columnKind == 3;
        }

        /// <summary>
        /// Shared Click handler for all six menu items; the clicked item is matched by reference
        /// and its aggregation set on the column object MouseDown stored in the menu's Tag. All
        /// four lists are invalidated because the object may sit in any of them, then the preview
        /// is rebuilt.
        /// </summary>
        private void tsValue_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem != null)
            {
                ColumnObject co = toolStripMenuItem.Owner.Tag as ColumnObject;
                if (co != null)
                {
                    if (toolStripMenuItem == tsValue)
                    {
                        co.Aggregation = AggregationType.Value;
                    }
                    else if (toolStripMenuItem == tsSum)
                    {
                        co.Aggregation = AggregationType.Sum;
                    }
                    else if (toolStripMenuItem == tsMin)
                    {
                        co.Aggregation = AggregationType.Min;
                    }
                    else if (toolStripMenuItem == tsMax)
                    {
                        co.Aggregation = AggregationType.Max;
                    }
                    else if (toolStripMenuItem == tsAvg)
                    {
                        co.Aggregation = AggregationType.Avg;
                    }
                    else if (toolStripMenuItem == tsCount)
                    {
                        co.Aggregation = AggregationType.Count;
                    }
                    lbValues.Invalidate();
                    lbAvailableFields.Invalidate();
                    lbGroupings.Invalidate();
                    lbDetailsLevel.Invalidate();
                    PreviewElements();
                }
            }
        }

        /// <summary>
        /// When all three target lists are empty the user is asked to confirm; Cancel keeps the
        /// form open. Confirming removes the preview and leaves the saved settings untouched.
        /// Otherwise the settings are saved and handed to the document. In both cases the layout is
        /// marked as changed.
        /// </summary>
        private void TableWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (lbGroupings.Items.Count == 0 && lbDetailsLevel.Items.Count == 0 && lbValues.Items.Count == 0)
            {
                var result = MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.ListsEmpty")+". " + CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.TableWizard.CloseWithErrors")+"?", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            
            if (lbGroupings.Items.Count == 0 && lbDetailsLevel.Items.Count == 0 && lbValues.Items.Count == 0)
            {
                DeletePreviewElements();
            }
            else
            {
                SaveData();
                reportLayout.Document.SetTableWizardData(wizardData);
            }
            reportLayout.SetStreamChanged();
            
        }

        /// <summary>
        /// The summary position options are enabled only while the summary itself is on, matching
        /// SaveData and CreateTableEx, which ignore the radios when the box is cleared.
        /// </summary>
        private void cbShowTableSummary_CheckedChanged(object sender, EventArgs e)
        {
            gbShowTableSummary.Enabled = cbShowTableSummary.Checked;
            PreviewElements();
        }

        /// <summary>
        /// Rebuilds only for the button that became checked, so a switch between header and footer
        /// builds one preview rather than two.
        /// </summary>
        private void rbTableSummaryInHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTableSummaryInHeader.Checked)
            {
                PreviewElements();
            }
        }

        private void rbTableSummaryInFooter_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTableSummaryInFooter.Checked)
            {
                PreviewElements();
            }
        }
    }
}

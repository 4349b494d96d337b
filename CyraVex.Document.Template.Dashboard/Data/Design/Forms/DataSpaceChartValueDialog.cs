/*
 * Lets the user build a chart value definition from a data space: a measure, category columns,
 * series columns, sort orders on series, an optional detail column and a filter selection.
 * Choosing a measure refills the left-hand source lists from that measure's columns, and each
 * arrow button, or a double-click, copies selected items into the matching right-hand list or
 * removes them from it. The right-hand lists, the detail combo box and the filter control hold the
 * dialog's state, and GetSelection reads them back into a new DataSpaceChartValue. Ghosting ties
 * the lists together: sort candidates are ghosted unless they are chosen series, and the category
 * matching the detail column is ghosted. The constructor loads the measures, so a later Selection
 * assignment can find its measure by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using CyraVex.DataEngine;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Util;
using CyraVex.Resources;
using CyraVex.Types;
using System.Linq;

namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms
{
    public partial class DataSpaceChartValueDialog : Form, ILocalizable
    {
        /// <summary>
        /// Data space passed to the constructor; the measure and detail handlers look up measure
        /// spaces in it, and SetSelection restores the lists only when it is non-null.
        /// </summary>
        private CyraVex.DataEngine.DataSpace dataSpace;

        /// <summary>
        /// Each read builds a new DataSpaceChartValue from the current controls; each write appends
        /// matching items to the right-hand lists and restores the measure, detail, orders and
        /// filter.
        /// </summary>
        public DataSpaceChartValue Selection { get { return GetSelection(); } set { SetSelection(value); } }

        /// <summary>
        /// A null data space leaves the measure list empty, so no column list can ever be filled
        /// and Ok stays disabled.
        /// </summary>
        public DataSpaceChartValueDialog(DataEngine.DataSpace dataSpace)
        {
            InitializeComponent();

            // Source lists allow picking several columns at once, and every item uses the single
            // icon at index 0.
            tCategoryLeft.MultiSelect = true;
            tCategoryLeft.ShowRoot = false;
            tCategoryLeft.Images = new ImageList();
            tCategoryLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico"));
            tCategoryLeft.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tCategoryLeft_AfterSelectCurrent);
            tCategoryLeft.DoubleClick += new EventHandler(tCategoryLeft_DoubleClick);

            tCategoryRight.MultiSelect = true;
            // The right-hand lists take internal drag and drop with cross drops turned off; their
            // item order is the order GetSelection reports.
            tCategoryRight.AllowDrop = true;
            tCategoryRight.InternalDragDrop = true;
            tCategoryRight.AllowInternalCrossDrop = false;
            tCategoryRight.ShowRoot = false;
            tCategoryRight.Images = new ImageList();
            tCategoryRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico"));
            tCategoryRight.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tCategoryRight_AfterSelectCurrent);
            tCategoryRight.DoubleClick += new EventHandler(tCategoryRight_DoubleClick);
            tCategoryRight.InternalDrop += new DalnoVo.Controls.TreeControl.InternalDropDelegate(tCategoryRight_InternalDrop);

            tSerieLeft.MultiSelect = true;
            tSerieLeft.ShowRoot = false;
            tSerieLeft.Images = new ImageList();
            tSerieLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico"));
            tSerieLeft.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tSerieLeft_AfterSelectCurrent);
            tSerieLeft.DoubleClick += new EventHandler(tSerieLeft_DoubleClick);

            tSerieRight.MultiSelect = true;
            tSerieRight.AllowDrop = true;
            tSerieRight.InternalDragDrop = true;
            tSerieRight.AllowInternalCrossDrop = false;
            tSerieRight.ShowRoot = false;
            tSerieRight.Images = new ImageList();
            tSerieRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico"));
            tSerieRight.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tSerieRight_AfterSelectCurrent);
            tSerieRight.DoubleClick += new EventHandler(tSerieRight_DoubleClick);
            tSerieRight.InternalDrop += new DalnoVo.Controls.TreeControl.InternalDropDelegate(tSerieRight_InternalDrop);

            tSortLeft.MultiSelect = true;
            tSortLeft.ShowRoot = false;
            tSortLeft.Images = new ImageList();
            tSortLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
            tSortLeft.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tSortLeft_AfterSelectCurrent);
            tSortLeft.DoubleClick += new EventHandler(tSortLeft_DoubleClick);

            tSortRight.MultiSelect = true;
            tSortRight.AllowDrop = true;
            tSortRight.InternalDragDrop = true;
            tSortRight.AllowInternalCrossDrop = false;
            tSortRight.ShowRoot = false;
            tSortRight.Images = new ImageList();
            // Image index 0 marks an ascending order and index 1 a descending one; GetSelection
            // and SetSelection both rely on this order of adding.
            tSortRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "AscOrder.ico").ToBitmap());
            tSortRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "DescOrder.ico").ToBitmap());

            tSortRight.AfterSelectCurrent += new DalnoVo.Controls.TreeControl.AfterSelectDelegate(tSortRight_AfterSelectCurrent);
            // Clicks are watched so a click on an entry's icon can toggle its sort direction.
            tSortRight.MouseClick += new MouseEventHandler(tSortRight_MouseClick);
            tSortRight.DoubleClick += new EventHandler(tSortRight_DoubleClick);
            tSortRight.InternalDrop += new DalnoVo.Controls.TreeControl.InternalDropDelegate(tSortRight_InternalDrop);

            // Arrow buttons show only an icon, so their designer text is cleared.
            bCategoryToLeft.Text = string.Empty;
            bCategoryToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Left.ico").ToBitmap();
            bCategoryToRight.Text = string.Empty;
            bCategoryToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Right.ico").ToBitmap();

            bSerieToLeft.Text = string.Empty;
            bSerieToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Left.ico").ToBitmap();
            bSerieToRight.Text = string.Empty;
            bSerieToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Right.ico").ToBitmap();

            bSortToLeft.Text = string.Empty;
            bSortToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Left.ico").ToBitmap();
            bSortToRight.Text = string.Empty;
            bSortToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Right.ico").ToBitmap();

            // Measures are loaded here so that a later Selection assignment can find its measure
            // by name in cbMeasure.
            Localize();
            SetDataSpace(dataSpace);
        }

        /// <summary>
        /// Sets every caption from the assembly's localized texts, replacing the designer's
        /// placeholder tab titles and the dialog title.
        /// </summary>
        public void Localize()
        {
            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog");

            tpCommon.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Tab.Common");
            tpSelection.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Tab.Selection");
            tpSort.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Tab.Sort");
            tpDetail.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Tab.Detail");
            gbMeasure.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Measure");
            gbCategory.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Category");
            gbSerie.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Serie");
            lSelection.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Selection");
            lSort.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Sort");
            lDetail.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceChartValueDialog.Detail");
            
            bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.Ok");
            bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.Cancel");
        }

        private void SetDataSpace(DataEngine.DataSpace dataSpace)
        {
            if (dataSpace != null)
            {
                // Only the first LoadedMeasures entries are offered; cbMeasure is sorted, so item
                // order follows display text rather than data space order.
                for (int i = 0; i < dataSpace.LoadedMeasures; i++)
                {
                    cbMeasure.Items.Add(DataSpaceMeasure.Create(dataSpace.Measures[i]));
                }
            }

            this.dataSpace = dataSpace;
        }

        /// <summary>
        /// Reads the right-hand lists top to bottom, so the visible list order becomes the
        /// category, series and sort order of the result.
        /// </summary>
        private DataSpaceChartValue GetSelection()
        {
            var selection = new DataSpaceChartValue();

            selection.Categories = new List<DataSpaceColumn>();

            for (ColumnTreeItem item = (ColumnTreeItem)tCategoryRight.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
            {
                selection.Categories.Add(item.Column);
            }

            // The empty-string entry added by cbDetail_DropDown is not a DataSpaceColumn, so
            // picking it yields null Details.
            selection.Details = cbDetail.SelectedItem as DataSpaceColumn;
            // Null when no measure has been chosen.
            selection.Measure = (DataSpaceMeasure)cbMeasure.SelectedItem;
            selection.Series = new List<DataSpaceColumn>();

            for (ColumnTreeItem item = (ColumnTreeItem)tSerieRight.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
            {
                selection.Series.Add(item.Column);
            }

            selection.Orders = new List<DataSpaceChartValue.DataSpaceColumnOrder>();

            for (ColumnTreeItem item = (ColumnTreeItem)tSortRight.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
            {
                // Icon index 0 maps to Ascending and any other index to Descending;
                // tSortRight_MouseClick only produces 0 or 1.
                selection.Orders.Add(new DataSpaceChartValue.DataSpaceColumnOrder(item.Column, (item.ImageIndex == 0) ?
                    Enums.System.OrderType.Ascending : Enums.System.OrderType.Descending));
            }

            selection.Selections = cSelection.Selection;

            return selection;
        }

        /// <summary>
        /// Restores a saved value by name: a saved column whose name has no match in the current
        /// left list is dropped, and a null selection changes nothing.
        /// </summary>
        private void SetSelection(DataSpaceChartValue selection)
        {
            if (selection != null)
            {
                if (dataSpace != null)
                {
                    // The measure goes first because selecting it runs
                    // cbMeasure_SelectedIndexChanged, which clears and refills the left lists that
                    // the steps below search.
                    if (selection.Measure != null)
                    {
                        foreach (DataSpaceMeasure measure in cbMeasure.Items)
                        {
                            if (measure.Name == selection.Measure.Name)
                            {
                                cbMeasure.SelectedItem = measure;
                                break;
                            }
                        }
                    }

                    if (selection.Categories != null)
                    {
                        foreach (DataSpaceColumn category in selection.Categories)
                        {
                            for (ColumnTreeItem item = (ColumnTreeItem)tCategoryLeft.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
                            {
                                if (item.Column.Name == category.Name)
                                {
                                    // The new item wraps the left list's column instance rather
                                    // than the saved one, so its text follows the current data
                                    // space.
                                    tCategoryRight.Root.AddLast(new ColumnTreeItem(item.Column));
                                    break;
                                }
                            }
                        }
                    }

                    if (selection.Series != null)
                    {
                        foreach (DataSpaceColumn serie in selection.Series)
                        {
                            for (ColumnTreeItem item = (ColumnTreeItem)tSerieLeft.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
                            {
                                if (item.Column.Name == serie.Name)
                                {
                                    tSerieRight.Root.AddLast(new ColumnTreeItem(item.Column));
                                    break;
                                }
                            }
                        }
                    }

                    // The detail column is searched in the category source list; adding and
                    // selecting it runs cbDetail_SelectedIndexChanged, which ghosts that category
                    // so it cannot also be chosen as a category.
                    if (selection.Details != null)
                    {
                        for (ColumnTreeItem item = (ColumnTreeItem)tCategoryLeft.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
                        {
                            if (item.Column.Name == selection.Details.Name)
                            {
                                cbDetail.Items.Add(item.Column);
                                cbDetail.SelectedItem = item.Column;

                                break;
                            }
                        }
                    }

                    if (selection.Orders != null)
                    {
                        foreach (DataSpaceChartValue.DataSpaceColumnOrder order in selection.Orders)
                        {
                            for (ColumnTreeItem item = (ColumnTreeItem)tSortLeft.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
                            {
                                if (item.Column.Name == order.Column.Name)
                                {
                                    // Ascending is stored as icon index 0 and any other type as 1,
                                    // matching the mapping in GetSelection.
                                    tSortRight.Root.AddLast(new ColumnTreeItem(item.Column, (order.Type == Enums.System.OrderType.Ascending) ? 0 : 1));
                                    break;
                                }
                            }
                        }
                    }
                }

                // The filter is restored even when no data space is set.
                cSelection.Selection = selection.Selections;

                // Ghosting runs after the series are restored so that sort candidates for the
                // chosen series become available.
                ApplyGhostedState();
                ApplyActionState();
            }
        }

        /// <summary>
        /// Rebuilds every column list for the newly chosen measure, discarding earlier choices in
        /// the right-hand lists and the detail list.
        /// </summary>
        private void cbMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbMeasure.SelectedItem != null)
            {
                tCategoryLeft.Root.Clear();
                tCategoryRight.Root.Clear();
                tSerieLeft.Root.Clear();
                tSerieRight.Root.Clear();
                cbDetail.Items.Clear();
                tSortLeft.Root.Clear();
                tSortRight.Root.Clear();

                var measure = (DataSpaceMeasure)cbMeasure.SelectedItem;
                var ms = DataSpaceOperation.GetMeasureSpace(dataSpace, measure.Name);

                for (int j = 0; j < ms.LoadedColumns; j++)
                {
                    // Aggregate columns never appear in any list.
                    if ((ms.Columns[j].Type & ColumnBase.ColumnType.isAgregate) == 0)
                    {
                        // String columns are always categories; double and decimal columns are
                        // categories only with the dimension flag and otherwise series; any other
                        // data type is a category with the flag. For example, a non-aggregate
                        // double column without the flag lands in both the series and sort source
                        // lists.
                        bool isCategory = false;

                        switch (ms.Columns[j].DataType)
                        {
                            case ColumnBase.ColumnType.type_String:
                                isCategory = true;
                                break;

                            case ColumnBase.ColumnType.type_Double:
                            case ColumnBase.ColumnType.type_Decimal:
                                if ((ms.Columns[j].Type & ColumnBase.ColumnType.dimensionFlag) == ColumnBase.ColumnType.dimensionFlag)
                                {
                                    isCategory = true;
                                }

                                break;

                            default:
                                if ((ms.Columns[j].Type & ColumnBase.ColumnType.dimensionFlag) != ColumnBase.ColumnType.dimensionFlag)
                                {
                                    // The continue skips to the next column, so a column of
                                    // another data type without the dimension flag reaches no
                                    // list.
                                    continue;
                                }

                                isCategory = true;

                                break;
                        }
                        if (isCategory)
                        {
                            // Category entries show the referenced space's text when the column
                            // references one, and the column's own text otherwise.
                            tCategoryLeft.Root.AddLast(new ColumnTreeItem(new DataSpaceColumn(ms.Columns[j].Name,
                                (ms.Columns[j].ReferenceSpace != null) ? ms.Columns[j].ReferenceSpace.Text : ms.Columns[j].Text)));
                        }
                        else
                        {
                            // Create is called once per list, and each list gets its own tree
                            // item.
                            tSerieLeft.Root.AddLast(new ColumnTreeItem(DataSpaceColumn.Create(ms.Columns[j])));
                            tSortLeft.Root.AddLast(new ColumnTreeItem(DataSpaceColumn.Create(ms.Columns[j])));
                        }
                    }
                }

                // The filter control is initialised with the same measure space.
                cSelection.Init(ms);

                // Category and series sources are sorted; the sort source keeps the measure
                // space's column order.
                tCategoryLeft.Root.BinarySort(true);
                tCategoryLeft.Refresh();
                tCategoryRight.Refresh();

				tSerieLeft.Root.BinarySort(true);
                tSerieLeft.Refresh();
				tSerieRight.Refresh();

                tSortLeft.Refresh();
                tSortLeft.Refresh();
                
            }

            // Ghosting and button state are refreshed even when no measure is selected.
            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Every list's selection change re-evaluates which arrow buttons and Ok are enabled.
        /// </summary>
        private void tCategoryLeft_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tCategoryRight_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tSerieLeft_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tSerieRight_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tSortLeft_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tSortRight_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        /// <summary>
        /// Toggles the clicked entry between ascending and descending when the click falls on its
        /// icon.
        /// </summary>
        private void tSortRight_MouseClick(object sender, MouseEventArgs e)
        {
            // toggle sort order

            var item = tSortRight.GetItem(e.X, e.Y);

            if (item != null)
            {
                // The icon is taken to start at Indent and span 16 pixels; with Indent 20, clicks
                // with X from 20 to 36 toggle, other clicks only select.
                if (tSortRight.Indent <= e.X && e.X <= tSortRight.Indent + 16)
                {
                    // Adding one modulo 2 flips 0 to 1 and 1 to 0; the expanded image is kept in
                    // step with the normal one.
                    item.ImageIndex = item.ImageExpandedIndex = (item.ImageIndex + 1) % 2;

                    tSortRight.Refresh();
                }
            }
        }

        /// <summary>
        /// Double-clicking a list acts like its arrow button, moving the selected items across.
        /// </summary>
        private void tCategoryLeft_DoubleClick(object sender, EventArgs e)
        {
            bCategoryToRight_Click(sender, e);
        }

        private void tCategoryRight_DoubleClick(object sender, EventArgs e)
        {
            bCategoryToLeft_Click(sender, e);
        }

        private void tSerieLeft_DoubleClick(object sender, EventArgs e)
        {
            bSerieToRight_Click(sender, e);
        }

        private void tSerieRight_DoubleClick(object sender, EventArgs e)
        {
            bSerieToLeft_Click(sender, e);
        }

        private void tSortLeft_DoubleClick(object sender, EventArgs e)
        {
            bSortToRight_Click(sender, e);
        }

        private void tSortRight_DoubleClick(object sender, EventArgs e)
        {
            bSortToLeft_Click(sender, e);
        }

        /// <summary>
        /// Every drop within the list returns CombineAuto, whatever the source and destination.
        /// </summary>
        private DalnoVo.Controls.TreeControl.InternalDropResult tCategoryRight_InternalDrop(DalnoVo.Controls.TreeItem destination, DalnoVo.Controls.TreeItem source)
        {
            return DalnoVo.Controls.TreeControl.InternalDropResult.CombineAuto;
        }

        private DalnoVo.Controls.TreeControl.InternalDropResult tSerieRight_InternalDrop(DalnoVo.Controls.TreeItem destination, DalnoVo.Controls.TreeItem source)
        {
            return DalnoVo.Controls.TreeControl.InternalDropResult.CombineAuto;
        }

        private DalnoVo.Controls.TreeControl.InternalDropResult tSortRight_InternalDrop(DalnoVo.Controls.TreeItem destination, DalnoVo.Controls.TreeItem source)
        {
            return DalnoVo.Controls.TreeControl.InternalDropResult.CombineAuto;
        }

        /// <summary>
        /// Appends the selected category sources to the chosen list, skipping names already there.
        /// </summary>
        private void bCategoryToRight_Click(object sender, EventArgs e)
        {
            var set = new HashSet<string>();

            for (DalnoVo.Controls.TreeItem item = tCategoryRight.Root.Child; item != null; item = item.NextNode)
            {
                set.Add(((ColumnTreeItem)item).Column.Name);
            }

            foreach (DalnoVo.Controls.TreeItem item in tCategoryLeft.SelectedItems())
            {
                // do not move already selected items and ghosted ones

                if (item.Ghosted == false && set.Contains(((ColumnTreeItem)item).Column.Name) == false)
                {
                    // A new tree item is created so the left list keeps its own item; the Column
                    // instance is the same one.
                    tCategoryRight.Root.AddLast(new ColumnTreeItem(((ColumnTreeItem)item).Column));
                }
            }

            tCategoryRight.Refresh();

            // Adding the first category may enable Ok.
            ApplyActionState();
        }

        /// <summary>
        /// Moving left only removes items from the chosen list; the source list keeps every column.
        /// </summary>
        private void bCategoryToLeft_Click(object sender, EventArgs e)
        {
            // Selected items are collected first so that removing them does not alter the
            // selection being enumerated.
            var items = new List<DalnoVo.Controls.TreeItem>();

            foreach (DalnoVo.Controls.TreeItem item in tCategoryRight.SelectedItems())
            {			
                items.Add(item);
            }

            foreach (DalnoVo.Controls.TreeItem item in items)
            {
                item.Remove();
            }

            tCategoryRight.Refresh();

            ApplyActionState();
        }

        /// <summary>
        /// Unlike categories, no ghost check is made; set.Add both tests and records each name, so
        /// two selected items with one name add it once.
        /// </summary>
        private void bSerieToRight_Click(object sender, EventArgs e)
        {
            var set = new HashSet<string>();

            for (DalnoVo.Controls.TreeItem item = tSerieRight.Root.Child; item != null; item = item.NextNode)
            {
                set.Add(((ColumnTreeItem)item).Column.Name);
            }

            foreach (DalnoVo.Controls.TreeItem item in tSerieLeft.SelectedItems())
            {
                if (set.Add(((ColumnTreeItem)item).Column.Name))
                {
                    tSerieRight.Root.AddLast(new ColumnTreeItem(((ColumnTreeItem)item).Column));
                }
            }

            tSerieRight.Refresh();

            // Newly chosen series become valid sort candidates, so ghosting is recomputed.
            ApplyGhostedState();
            ApplyActionState();
        }

        private void bSerieToLeft_Click(object sender, EventArgs e)
        {
            var items = new List<DalnoVo.Controls.TreeItem>();

            foreach (DalnoVo.Controls.TreeItem item in tSerieRight.SelectedItems())
            {
                items.Add(item);
            }

            foreach (DalnoVo.Controls.TreeItem item in items)
            {
                item.Remove();
            }

            tSerieRight.Refresh();

            // Sort entries for series that were removed are dropped before ghosting is recomputed.
            ApplySortContent();
            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Only sort sources whose column is a chosen series, and therefore not ghosted, can be
        /// added.
        /// </summary>
        private void bSortToRight_Click(object sender, EventArgs e)
        {
            var set = new HashSet<string>();

            for (DalnoVo.Controls.TreeItem item = tSortRight.Root.Child; item != null; item = item.NextNode)
            {
                set.Add(((ColumnTreeItem)item).Column.Name);
            }

            foreach (DalnoVo.Controls.TreeItem item in tSortLeft.SelectedItems())
            {
                // do not move already selected items and ghosted ones
                if (item.Ghosted == false && set.Contains(((ColumnTreeItem)item).Column.Name) == false)
                {
                    // Recording the name keeps a duplicated selection from adding the same column
                    // twice.
                    set.Add(((ColumnTreeItem)item).Column.Name);
                    // CopyItem keeps the source item's icon index 0, so a new sort entry starts
                    // ascending.
                    tSortRight.Root.AddLast(CopyItem((ColumnTreeItem)item));
                }
            }

            // ApplyGhostedState also refreshes tSortRight, which shows the added entries.
            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Removing sort entries needs no other update than the refresh that ApplyGhostedState
        /// performs.
        /// </summary>
        private void bSortToLeft_Click(object sender, EventArgs e)
        {
            var items = new List<DalnoVo.Controls.TreeItem>();

            foreach (DalnoVo.Controls.TreeItem item in tSortRight.SelectedItems())
            {
                items.Add(item);
            }

            foreach (DalnoVo.Controls.TreeItem item in items)
            {
                item.Remove();
            }

            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Returns a new item over the same column and icon index, or null for null input.
        /// </summary>
        private ColumnTreeItem CopyItem(ColumnTreeItem item)
        {
            if (item != null)
            {
                return new ColumnTreeItem(item.Column, item.ImageIndex);
            }

            return null;
        }

        /// <summary>
        /// Keeps the sort list consistent with the series list by removing every sort entry whose
        /// column name is no longer among the chosen series.
        /// </summary>
        private void ApplySortContent()
        {
            var set = new HashSet<string>();

            // rebuild hash set

            DalnoVo.Controls.TreeItem item = tSerieRight.Root.Child;

            while (item != null)
            {
                set.Add(((ColumnTreeItem)item).Column.Name);

                item = item.NextNode;
            }

            // remove invalid entries from list

            var removeItems = new List<DalnoVo.Controls.TreeItem>();

            item = tSortRight.Root.Child;

            while (item != null)
            {
                if (set.Contains(((ColumnTreeItem)item).Column.Name) == false)
                {
                    removeItems.Add(item);
                }

                item = item.NextNode;
            }

            // Removal happens after the walk, so the walk never follows NextNode from an item that
            // has been removed.
            foreach (DalnoVo.Controls.TreeItem removeItem in removeItems)
            {
                removeItem.Remove();
            }
        }

        /// <summary>
        /// Ghosts every sort source whose column is not a chosen series. For example, with series A
        /// chosen and sort sources A and B, B is ghosted and cannot be moved into the sort list.
        /// </summary>
        private void ApplyGhostedState()
        {
            var set = new HashSet<string>();

            DalnoVo.Controls.TreeItem item = tSerieRight.Root.Child;

            while (item != null)
            {
                set.Add(((ColumnTreeItem)item).Column.Name);

                item = item.NextNode;
            }
            
            item = tSortLeft.Root.Child;

            while (item != null)
            {
                item.Ghosted = (set.Contains(((ColumnTreeItem)item).Column.Name) == false);

                item = item.NextNode;
            }

			// Both sort lists are redrawn, which also shows changes the callers made to
			// tSortRight.
			tSortRight.Refresh();
			tSortLeft.Refresh();
        }

        /// <summary>
        /// Each arrow button follows its source list; Ok needs at least one category and one
        /// series, while measure, detail, sort and filter are not checked.
        /// </summary>
        private void ApplyActionState()
        {
            ApplyActionState(tCategoryLeft, bCategoryToRight);
            ApplyActionState(tCategoryRight, bCategoryToLeft);
            ApplyActionState(tSerieLeft, bSerieToRight);
            ApplyActionState(tSerieRight, bSerieToLeft);
            ApplyActionState(tSortLeft, bSortToRight);
            ApplyActionState(tSortRight, bSortToLeft);
            
            bOk.Enabled = (tCategoryRight.Root.Child != null && tSerieRight.Root.Child != null);
        }

        /// <summary>
        /// Enables the button when the list has at least one selected item that is not ghosted; an
        /// empty selection or only ghosted items disable it.
        /// </summary>
        private void ApplyActionState(DalnoVo.Controls.TreeControl t, Button b)
        {
            bool enabled = false;

            foreach (DalnoVo.Controls.TreeItem item in t.SelectedItems())
            {
                if (item.Ghosted == false)
                {
                    enabled = true;

                    break;
                }
            }

            b.Enabled = enabled;
        }

        /// <summary>
        /// Rebuilds the detail choices each time the list opens, so they reflect the current
        /// category list.
        /// </summary>
        private void cbDetail_DropDown(object sender, EventArgs e)
        {
            if (cbMeasure.SelectedItem != null)
            {
                var measure = (DataSpaceMeasure)cbMeasure.SelectedItem;

                var ms = DataSpaceOperation.GetMeasureSpace(dataSpace, measure.Name);

                // get names of the column in Category select "In Use" list

                var set = new HashSet<string>();

                DalnoVo.Controls.TreeItem item = tCategoryRight.Root.Child;

                while (item != null)
                {
                    set.Add(((ColumnTreeItem)item).Column.Name);

                    item = item.NextNode;
                }

                cbDetail.BeginUpdate();

                cbDetail.Items.Clear();
                // The empty first entry lets the user clear the detail column; it is not a
                // DataSpaceColumn.
                cbDetail.Items.Add(string.Empty);

                for (int j = 0; j < ms.LoadedColumns; j++)
                {
                    // Only string columns that are not already chosen categories are offered,
                    // which keeps detail and categories apart.
                    if (set.Contains(ms.Columns[j].Name) == false &&
                        ms.Columns[j].DataType == ColumnBase.ColumnType.type_String)
                    {
                        cbDetail.Items.Add(new DataSpaceColumn(ms.Columns[j].Name, 
                            (ms.Columns[j].ReferenceSpace != null) ? ms.Columns[j].ReferenceSpace.Text : ms.Columns[j].Text));
                    }
                }

                cbDetail.EndUpdate();
            }
        }

        /// <summary>
        /// Ghosts the category source with the detail column's name so it cannot be moved to the
        /// category list; any other choice, such as the empty entry, clears all category ghosting.
        /// </summary>
        private void cbDetail_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedColumn = cbDetail.SelectedItem as DataSpaceColumn;

            if (selectedColumn != null)
            {
                DalnoVo.Controls.TreeItem item = tCategoryLeft.Root.Child;

                while (item != null)
                {
                    item.Ghosted = (selectedColumn.Name == ((ColumnTreeItem)item).Column.Name);

                    item = item.NextNode;
                }
            }
            else
            {
                DalnoVo.Controls.TreeItem item = tCategoryLeft.Root.Child;

                while (item != null)
                {
                    item.Ghosted = false;

                    item = item.NextNode;
                }
            }

            tCategoryLeft.Refresh();
        }

        /// <summary>
        /// Filter changes re-run the button state check.
        /// </summary>
        private void cSelection_OnSelectionChanged(object sender)
        {
            ApplyActionState();
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog; Ok can only be clicked once
        /// ApplyActionState has enabled it.
        /// </summary>
        private void bOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer also gives bCancel a DialogResult of Cancel, so this handler repeats the
        /// same result.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Tree item that carries the DataSpaceColumn it shows; its text is the column's Text, and
        /// in the sort list its icon index encodes the order direction.
        /// </summary>
        internal class ColumnTreeItem : DalnoVo.Controls.TreeItem
        {
            private DataSpaceColumn column;

            public DataSpaceColumn Column { get { return column; } }

            /// <summary>
            /// Uses icon index 0, which in the sort list means ascending.
            /// </summary>
            public ColumnTreeItem(DataSpaceColumn column) : base(column.Text, 0)
            {
                this.column = column;
            }

            public ColumnTreeItem(DataSpaceColumn column, int imageIndex) : base(column.Text, imageIndex)
            {
                this.column = column;
            }
        }
    }
}

/*
 * Lets the user build a DataSpaceTableValue from one measure of a DataSpace: the measure, ordered
 * header groups, ordered columns, sort orders with direction, a filter selection and an optional
 * format column. Choosing a measure in cbMeasure fills the three left-hand source trees from that
 * measure's columns. Move buttons, double-clicks and drag reordering then place copies in the
 * matching right-hand trees. After every change ApplyGhostedState recomputes which items are
 * greyed out from the right-hand contents and the format choice, and ApplyActionState enables each
 * move button and Ok from the tree selections and ghost flags. The Selection setter replays a
 * saved value into the trees by matching column names, and the getter reads the right-hand trees
 * back in on-screen order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Resources;
using CyraVex.DataEngine;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Util;
using DalnoVo.Controls;
using CyraVex.Rendering;
using System.Linq;

namespace CyraVex.Document.Template.Dashboard.Data.Design.Forms
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public partial class DataSpaceTableValueDialog : Form, ILocalizable
    {
        #region class ColumnTreeItem
        /// <summary>
        /// Tree node that carries a DataSpaceColumn. The node text is the column's Text, and the
        /// image index marks the column's role, which ApplyGhostedState and GetSelection read back.
        /// </summary>
        internal class ColumnTreeItem : TreeItem
        {
            /// <summary>
            /// The column this node stands for. Copies made by CopyItem or SetSelection share this
            /// same object.
            /// </summary>
            private DataSpaceColumn column;
            public DataSpaceColumn Column { get { return column; } }
            /// <summary>
            /// Shows the column's Text with image 0.
            /// </summary>
            public ColumnTreeItem(DataSpaceColumn column)
                : base(column.Text, 0)
            {
                this.column = column;
            }

            /// <summary>
            /// Shows the column's Text with the given image index. Every node this dialog creates
            /// goes through this overload.
            /// </summary>
            public ColumnTreeItem(DataSpaceColumn column, int imageIndex)
                : base(column.Text, imageIndex)
            {
                this.column = column;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Kept from the constructor. SetSelection leaves the measure, group, column, sort and
        /// format lists untouched while this is null, and the measure and format handlers look
        /// measure spaces up in it.
        /// </summary>
        private DataSpace dataSpace;
        #endregion

        #region Properties
        /// <summary>
        /// The getter builds a fresh DataSpaceTableValue from the right-hand trees on every read.
        /// The setter adds the value's entries to the trees, so it only finds matches after the
        /// constructor has loaded the measure list.
        /// </summary>
        public DataSpaceTableValue Selection
        {
            get { return GetSelection(); }
            set { SetSelection(value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Configures the six trees, gives the move buttons icon-only faces, localizes captions and
        /// loads the measure list. No measure is selected yet, so every tree stays empty until one
        /// is picked or Selection is set.
        /// </summary>
        public DataSpaceTableValueDialog(DataSpace dataSpace)
        {
            InitializeComponent();

            // let's setup left tree
            tGroupLeft.MultiSelect = false;
            tGroupLeft.ShowRoot = false;
            // Group trees get three images. Only indices 1 and 2 are assigned to group nodes when
            // a measure loads, and ApplyGhostedState tests those exact indices.
            tGroupLeft.Images = new ImageList();
            tGroupLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
            tGroupLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "PurpleBall.ico").ToBitmap());
            tGroupLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "BlackBall.ico").ToBitmap());
            tGroupLeft.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(tGroupLeft_AfterSelectCurrent);
            // Double-clicking the group source behaves like bGroupToRight, including its ghost and
            // duplicate checks.
            tGroupLeft.DoubleClick += new EventHandler(tGroupLeft_DoubleClick);

            // let's setup right tree
            tGroupRight.MultiSelect = true;
            tGroupRight.AllowDrop = true;
            // Right-hand trees accept internal drag and drop so entries can be reordered. Order
            // matters because GetSelection reads nodes top to bottom.
            tGroupRight.InternalDragDrop = true;
            tGroupRight.AllowInternalCrossDrop = false; // no more than one node at time
            tGroupRight.ShowRoot = false;
            tGroupRight.Images = new ImageList();
            tGroupRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
            tGroupRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "PurpleBall.ico").ToBitmap());
            tGroupRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "BlackBall.ico").ToBitmap());
            tGroupRight.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(tGroupRight_AfterSelectCurrent);
            tGroupRight.DoubleClick += new EventHandler(tGroupRight_DoubleClick);
            // Every internal drop is answered by tGroupRight_InternalDrop.
            tGroupRight.InternalDrop += new TreeControl.InternalDropDelegate(tGroupRight_InternalDrop);

            // let's setup left columns
            tColumnLeft.MultiSelect = true;
            tColumnLeft.ShowRoot = false;
            // Column trees need two images: 0 for plain columns and 1 for group-eligible ones.
            tColumnLeft.Images = new ImageList();
            tColumnLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
            tColumnLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "PurpleBall.ico").ToBitmap());
            tColumnLeft.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(tColumnLeft_AfterSelectCurrent);
            tColumnLeft.DoubleClick += new EventHandler(tColumnLeft_DoubleClick);

            // let's setup right columns
            tColumnRight.MultiSelect = true;
            tColumnRight.AllowDrop = true;
            tColumnRight.InternalDragDrop = true;
            tColumnRight.AllowInternalCrossDrop = false; // no more than one node at time
            tColumnRight.ShowRoot = false;
            tColumnRight.Images = new ImageList();
            tColumnRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
            tColumnRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "PurpleBall.ico").ToBitmap());
            tColumnRight.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(tColumnRight_AfterSelectCurrent);
            tColumnRight.DoubleClick += new EventHandler(tColumnRight_DoubleClick);
            tColumnRight.InternalDrop += new TreeControl.InternalDropDelegate(tColumnRight_InternalDrop);

            // let's setup left sort
            tSortLeft.MultiSelect = true;
            tSortLeft.ShowRoot = false;
            // The sort source has a single image, 0. Copies therefore start at index 0, which
            // GetSelection reads as Ascending.
            tSortLeft.Images = new ImageList();
            tSortLeft.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "RedBall.ico").ToBitmap());
            tSortLeft.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(tSortLeft_AfterSelectCurrent);
            tSortLeft.DoubleClick += new EventHandler(tSortLeft_DoubleClick);

            // let's setup right sort
            tSortRight.MultiSelect = true;
            tSortRight.AllowDrop = true;
            tSortRight.InternalDragDrop = true;
            tSortRight.AllowInternalCrossDrop = false; // no more than one node at time
            tSortRight.ShowRoot = false;
            tSortRight.Images = new ImageList();
            // Index 0 shows AscOrder and index 1 shows DescOrder. tSortRight_MouseClick flips
            // between them.
            tSortRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "AscOrder.ico").ToBitmap());
            tSortRight.Images.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "DescOrder.ico").ToBitmap());
            tSortRight.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(tSortRight_AfterSelectCurrent);
            // A click on a node's icon toggles its sort direction.
            tSortRight.MouseClick += new MouseEventHandler(tSortRight_MouseClick);
            tSortRight.DoubleClick += new EventHandler(tSortRight_DoubleClick);
            tSortRight.InternalDrop += new TreeControl.InternalDropDelegate(tSortRight_InternalDrop);

            // The move buttons show only an arrow icon, so their designer text is cleared.
            bGroupToLeft.Text = string.Empty;
            bGroupToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Left.ico").ToBitmap();

            bGroupToRight.Text = string.Empty;
            bGroupToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Right.ico").ToBitmap();

            bColumnToLeft.Text = string.Empty;
            bColumnToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Left.ico").ToBitmap();

            bColumnToRight.Text = string.Empty;
            bColumnToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Right.ico").ToBitmap();

            bSortToLeft.Text = string.Empty;
            bSortToLeft.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Left.ico").ToBitmap();

            bSortToRight.Text = string.Empty;
            bSortToRight.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Right.ico").ToBitmap();

            // Localize runs before SetDataSpace. SetDataSpace fills cbMeasure but selects nothing,
            // so cbMeasure_SelectedIndexChanged has not run yet.
            Localize();
            SetDataSpace(dataSpace);
        }
        #endregion

        #region ILocalizable members

        /// <summary>
        /// Every caption is looked up by resource key in the executing assembly, including the four
        /// tab pages whose designer text is a placeholder.
        /// </summary>
        public void Localize()
        {
            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog");
            tpCommon.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Tab.Common");
            tpSelection.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Tab.Selection");
            tpSort.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Tab.Sort");
            tpFormat.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Tab.Format");
            gbMeasure.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Measure");
            gbGroup.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Group");
            gbColumn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Column");
            lSelection.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Selection");
            lSort.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Sort");
            lFormat.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.DataSpaceTableValueDialog.Format");
            bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.Ok");
            bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Form.Cancel");
        }
        #endregion

        #region Service methods
        /// <summary>
        /// Adds a DataSpaceMeasure wrapper for each of the first LoadedMeasures measures. A null
        /// DataSpace leaves the list empty. cbMeasure is Sorted in the designer, so the shown order
        /// need not follow load order.
        /// </summary>
        private void SetDataSpace(DataSpace dataSpace)
        {
            if (dataSpace != null)
            {
                for (int i = 0; i < dataSpace.LoadedMeasures; i++)
                    cbMeasure.Items.Add(DataSpaceMeasure.Create(dataSpace.Measures[i]));
            }

            // Stored even when null; SetSelection checks for that.
            this.dataSpace = dataSpace;
        }

        /// <summary>
        /// Each list is built by following a right-hand tree from Root.Child along NextNode, so the
        /// value keeps the order the user arranged. A walk stops at the first node that is not a
        /// ColumnTreeItem.
        /// </summary>
        private DataSpaceTableValue GetSelection()
        {
            DataSpaceTableValue selection = new DataSpaceTableValue();

            selection.Groups = new List<DataSpaceColumn>();
            // get group
            for (ColumnTreeItem item = tGroupRight.Root.Child as ColumnTreeItem; item != null; item = item.NextNode as ColumnTreeItem)
                selection.Groups.Add(item.Column);

            // get measure
            selection.Measure = (DataSpaceMeasure)cbMeasure.SelectedItem;

            // get columns
            selection.Columns = new List<DataSpaceColumn>();
            for (ColumnTreeItem item = tColumnRight.Root.Child as ColumnTreeItem; item != null; item = item.NextNode as ColumnTreeItem)
                selection.Columns.Add(item.Column);

            // get order
            selection.Orders = new List<DataSpaceTableValue.DataSpaceColumnOrder>();
            // The direction comes from the node image: index 0 gives Ascending and any other index
            // gives Descending.
            for (ColumnTreeItem item = tSortRight.Root.Child as ColumnTreeItem; item != null; item = item.NextNode as ColumnTreeItem)
                selection.Orders.Add(new DataSpaceTableValue.DataSpaceColumnOrder(item.Column, item.ImageIndex == 0 ? CyraVex.Document.Template.Dashboard.Enums.System.OrderType.Ascending : CyraVex.Document.Template.Dashboard.Enums.System.OrderType.Descending));

            // get selection
            selection.Selections = cSelection.Selection;

            // get format
            selection.Formats = cbFormat.SelectedItem as DataSpaceColumn;

            // Measure is null if no measure is chosen. Formats is null when the empty entry or
            // nothing is selected, because the string entry fails the as-cast to DataSpaceColumn.
            return selection;
        }

        /// <summary>
        /// A null selection is ignored. The measure is set first because selecting it raises
        /// cbMeasure_SelectedIndexChanged, which fills the left trees. The group, column and sort
        /// entries are then looked up by Name in those trees.
        /// </summary>
        private void SetSelection(DataSpaceTableValue selection)
        {
            if (selection != null)
            {
                // let's set measure
                if (dataSpace != null)
                {
                    if (selection.Measure != null)
                    {
                        // The match is by Name because the saved measure is not one of the combo's
                        // item objects.
                        foreach (var m in cbMeasure.Items)
                            if (((DataSpaceMeasure)m).Name == selection.Measure.Name)
                            {
                                cbMeasure.SelectedItem = m;
                                break;
                            }
                    }

                    // let's set group
                    if (selection.Groups != null)
                        foreach (var g in selection.Groups)
                            for (ColumnTreeItem item = (ColumnTreeItem)tGroupLeft.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
                                if (item.Column.Name == g.Name)
                                {
                                    // The new node takes the image of the matching left node, so
                                    // the restored group keeps the marker ApplyGhostedState
                                    // checks. Saved names with no match in the left tree are
                                    // skipped.
                                    tGroupRight.Root.AddLast(new ColumnTreeItem(item.Column, item.ImageIndex));
                                    break;
                                }

                    // and now columns
                    if (selection.Columns != null)
                        foreach (var c in selection.Columns)
                            for (ColumnTreeItem item = (ColumnTreeItem)tColumnLeft.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
                                if (item.Column.Name == c.Name)
                                {
                                    // Restored columns take their image from tColumnLeft in the
                                    // same way. Image 1 marks group-eligible columns.
                                    tColumnRight.Root.AddLast(new ColumnTreeItem(item.Column, item.ImageIndex));
                                    break;
                                }

                    // and now orders
                    if (selection.Orders != null)
                        foreach (var o in selection.Orders)
                            for (ColumnTreeItem item = (ColumnTreeItem)tSortLeft.Root.Child; item != null; item = (ColumnTreeItem)item.NextNode)
                                if (item.Column.Name == o.Column.Name)
                                {
                                    // The direction is restored as image 0 for Ascending and image
                                    // 1 otherwise, mirroring GetSelection.
                                    tSortRight.Root.AddLast(new ColumnTreeItem(item.Column, o.Type == CyraVex.Document.Template.Dashboard.Enums.System.OrderType.Ascending ? 0 : 1));
                                    break;
                                }

                    // and now formats
                    if (selection.Formats != null)
                    {
                        // The saved format is added to the items so it can be selected before the
                        // list was ever opened. Selecting it raises cbFormat_SelectedIndexChanged.
                        cbFormat.Items.Add(selection.Formats);
                        cbFormat.SelectedItem = selection.Formats;
                    }
                }

                // and now selections
                cSelection.Selection = selection.Selections;

                // The filter selection is applied even without a DataSpace. Ghosting and button
                // states are recomputed once all trees are filled.
                ApplyGhostedState();
                ApplyActionState();
            }
        }
        #endregion

        #region Events
        #region cbMeasure
        /// <summary>
        /// Switching measures clears all six trees, which drops every earlier pick, and then
        /// rebuilds the left trees from the new measure space.
        /// </summary>
        private void cbMeasure_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbMeasure.SelectedItem != null)
            {
                tGroupLeft.Root.Clear();
                tGroupRight.Root.Clear();
                tColumnLeft.Root.Clear();
                tColumnRight.Root.Clear();
                tSortLeft.Root.Clear();
                tSortRight.Root.Clear();

                DataSpaceMeasure measure = (DataSpaceMeasure)cbMeasure.SelectedItem;
                // The measure space is found by the wrapper's Name in the stored DataSpace.
                MeasureSpace measureSpace = DataSpaceOperation.GetMeasureSpace(dataSpace, measure.Name);

                // Only columns whose Type masked with isAgregate comes to zero or less are listed.
                for (int i = 0; i < measureSpace.LoadedColumns; i++)
                    if ((measureSpace.Columns[i].Type & ColumnBase.ColumnType.isAgregate) <= 0)
                    {
                        // Decides whether a column can be a header group. Every Int32 column can.
                        // Double, String and Decimal columns can only when they carry
                        // dimensionFlag. Any other data type hits continue, so that column is left
                        // out of all three lists.
                        bool mustBeGroup = false;
                        switch (measureSpace.Columns[i].DataType)
                        {
                            case ColumnBase.ColumnType.type_Int32:
                                mustBeGroup = true;
                                break;

                            case ColumnBase.ColumnType.type_Double:
                            case ColumnBase.ColumnType.type_String:
                            case ColumnBase.ColumnType.type_Decimal:
                                if ((measureSpace.Columns[i].Type & ColumnBase.ColumnType.dimensionFlag) == ColumnBase.ColumnType.dimensionFlag)
                                    mustBeGroup = true;
                                break;

                            default:
                                // Moves on to the next column, skipping the list additions below.
                                continue;
                        }

                        if (mustBeGroup)
                        {
                            // Group-eligible columns go into all three lists, captioned with their
                            // ReferenceSpace's Text when they have one. In tGroupLeft, image 2
                            // marks columns for which PCType is true and image 1 the rest. In
                            // tColumnLeft they get image 1, which sets them apart from plain
                            // columns at image 0.
                            tGroupLeft.Root.AddLast(new ColumnTreeItem(new DataSpaceColumn(measureSpace.Columns[i].Name, measureSpace.Columns[i].ReferenceSpace != null ? measureSpace.Columns[i].ReferenceSpace.Text : measureSpace.Columns[i].Text), DataSpaceOperation.PCType(measureSpace.Columns[i]) ? 2 : 1));
                            tColumnLeft.Root.AddLast(new ColumnTreeItem(new DataSpaceColumn(measureSpace.Columns[i].Name, measureSpace.Columns[i].ReferenceSpace != null ? measureSpace.Columns[i].ReferenceSpace.Text : measureSpace.Columns[i].Text), 1));
                            tSortLeft.Root.AddLast(new ColumnTreeItem(new DataSpaceColumn(measureSpace.Columns[i].Name, measureSpace.Columns[i].ReferenceSpace != null ? measureSpace.Columns[i].ReferenceSpace.Text : measureSpace.Columns[i].Text), 0));
                        }
                        else
                        {
                            // Other columns can only be shown or sorted. They are built by
                            // DataSpaceColumn.Create and get image 0 in both lists.
                            tColumnLeft.Root.AddLast(new ColumnTreeItem(DataSpaceColumn.Create(measureSpace.Columns[i]), 0));
                            tSortLeft.Root.AddLast(new ColumnTreeItem(DataSpaceColumn.Create(measureSpace.Columns[i]), 0));
                        }
                    }

                // The filter control is initialised with the same measure space, so its choices
                // match the listed columns.
                cSelection.Init(measureSpace);

                // let's sort
                tGroupLeft.Root.BinarySort();
                // Repaint after BinarySort. The right trees were cleared above and only need a
                // repaint.
                tGroupLeft.Refresh();
                tGroupRight.Refresh();

                // let's sort
                tColumnLeft.Root.BinarySort();
                tColumnLeft.Refresh();
                tColumnRight.Refresh();

                tSortLeft.Root.BinarySort();
                tSortLeft.Refresh();
                tSortRight.Refresh();
            }

            // Runs whether or not a measure is selected.
            ApplyGhostedState();
            ApplyActionState();
        }
        #endregion

        #region DoubleClick

        /// <summary>
        /// Double-clicking a tree acts like the matching move button. The six handlers pair each
        /// tree with the button that moves items out of it.
        /// </summary>
        private void tGroupLeft_DoubleClick(object sender, EventArgs e)
        {
            this.bGroupToRight_Click(sender, e);
        }

        private void tGroupRight_DoubleClick(object sender, EventArgs e)
        {
            this.bGroupToLeft_Click(sender, e);
        }

        private void tColumnLeft_DoubleClick(object sender, EventArgs e)
        {
            this.bColumnToRight_Click(sender, e);
        }

        private void tColumnRight_DoubleClick(object sender, EventArgs e)
        {
            this.bColumnToLeft_Click(sender, e);
        }

        private void tSortLeft_DoubleClick(object sender, EventArgs e)
        {
            this.bSortToRight_Click(sender, e);
        }

        private void tSortRight_DoubleClick(object sender, EventArgs e)
        {
            this.bSortToLeft_Click(sender, e);
        }
        #endregion

        #region AfterSelect
        /// <summary>
        /// A change of current item in any tree only affects which buttons are enabled.
        /// </summary>
        private void tGroupLeft_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tGroupRight_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tColumnLeft_AfterSelectCurrent()
        {
            ApplyActionState();
        }

        private void tColumnRight_AfterSelectCurrent()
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
        #endregion

        /// <summary>
        /// A click counts when it lands on a node and its X lies from Indent to Indent + 16
        /// inclusive. With the designer's Indent of 20, X values 20 to 36 toggle and X 40 does not.
        /// The toggle switches between image 0 (Ascending) and image 1 (Descending).
        /// </summary>
        private void tSortRight_MouseClick(object sender, MouseEventArgs e)
        {
            TreeItem item = tSortRight.GetItem(e.X, e.Y);
            if (item != null && tSortRight.Indent <= e.X && e.X <= (tSortRight.Indent + 16))
            {
                // ImageExpandedIndex is set too, so the same icon shows whatever the node's
                // expanded state. (0+1)%2 = 1 and (1+1)%2 = 0.
                item.ImageIndex = item.ImageExpandedIndex = (item.ImageIndex + 1) % 2;
                tSortRight.Refresh();
            }
        }

        #region InteralDrop
        /// <summary>
        /// Every internal drop in the three right-hand trees returns CombineAuto. What that result
        /// does is decided by TreeControl.
        /// </summary>
        private TreeControl.InternalDropResult tGroupRight_InternalDrop(TreeItem destination, TreeItem source)
        {
            return TreeControl.InternalDropResult.CombineAuto;
        }

        private TreeControl.InternalDropResult tColumnRight_InternalDrop(TreeItem destination, TreeItem source)
        {
            return TreeControl.InternalDropResult.CombineAuto;
        }

        private TreeControl.InternalDropResult tSortRight_InternalDrop(TreeItem destination, TreeItem source)
        {
            return TreeControl.InternalDropResult.CombineAuto;
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Adds copies of selected, non-ghosted group sources that are not yet in tGroupRight.
        /// usedColumns starts with the names already on the right and grows while adding. With A
        /// already present and A and B selected, only B is added.
        /// </summary>
        private void bGroupToRight_Click(object sender, EventArgs e)
        {
            HashSet<string> usedColumns = new HashSet<string>();

            for (ColumnTreeItem item = tGroupRight.Root.Child as ColumnTreeItem; item != null; item = item.NextNode as ColumnTreeItem)
                usedColumns.Add(item.Column.Name);

            foreach (ColumnTreeItem item in tGroupLeft.SelectedItems())
                if (!item.Ghosted && !usedColumns.Contains(item.Column.Name))
                {
                    usedColumns.Add(item.Column.Name);
                    tGroupRight.Root.AddLast(CopyItem(item));
                }

            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Removes the selected group entries. They are collected first and removed in a second
        /// pass after SelectedItems has been enumerated. ApplySortContent then drops sort entries
        /// whose column is now neither a group nor a column.
        /// </summary>
        private void bGroupToLeft_Click(object sender, EventArgs e)
        {
            // let's collect nodes
            List<TreeItem> remove = new List<TreeItem>();
            foreach (ColumnTreeItem item in tGroupRight.SelectedItems())
                remove.Add(item);

            // and now remove them
            foreach (var item in remove)
                item.Remove();

            ApplySortContent();
            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Unlike the group and sort buttons, this makes no name check, so a column can appear in
        /// tColumnRight more than once.
        /// </summary>
        private void bColumnToRight_Click(object sender, EventArgs e)
        {
            foreach (ColumnTreeItem item in tColumnLeft.SelectedItems())
                if (!item.Ghosted)
                    tColumnRight.Root.AddLast(CopyItem(item));

            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Ghosted entries are kept. In tColumnRight only the chosen format column gets ghosted, so
        /// that column cannot be moved out while it is the format.
        /// </summary>
        private void bColumnToLeft_Click(object sender, EventArgs e)
        {
            // let's collect nodes
            List<TreeItem> remove = new List<TreeItem>();
            foreach (ColumnTreeItem item in tColumnRight.SelectedItems())
                if (!item.Ghosted)
                    remove.Add(item);

            // and now remove them
            foreach (var item in remove)
                item.Remove();

            ApplySortContent();
            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Same duplicate guard as bGroupToRight. Sort sources are ghosted unless their column is a
        /// picked group or column, so only those can be added. Copies carry image 0, which means
        /// Ascending.
        /// </summary>
        private void bSortToRight_Click(object sender, EventArgs e)
        {
            HashSet<string> usedColumns = new HashSet<string>();

            for (ColumnTreeItem item = tSortRight.Root.Child as ColumnTreeItem; item != null; item = item.NextNode as ColumnTreeItem)
                usedColumns.Add(item.Column.Name);

            foreach (ColumnTreeItem item in tSortLeft.SelectedItems())
                if (!item.Ghosted && !usedColumns.Contains(item.Column.Name))
                {
                    usedColumns.Add(item.Column.Name);
                    tSortRight.Root.AddLast(CopyItem(item));
                }

            ApplyGhostedState();
            ApplyActionState();
        }

        /// <summary>
        /// Removing sort entries never affects the group or column lists, so ApplySortContent is
        /// not needed here.
        /// </summary>
        private void bSortToLeft_Click(object sender, EventArgs e)
        {
            // let's collect nodes
            List<TreeItem> remove = new List<TreeItem>();
            foreach (ColumnTreeItem item in tSortRight.SelectedItems())
                remove.Add(item);

            // and now remove them
            foreach (var item in remove)
                item.Remove();

            ApplyGhostedState();
            ApplyActionState();
        }
        #endregion

        #region Service Methods
        /// <summary>
        /// Makes a new node for the target tree with the same image. The DataSpaceColumn object
        /// itself is shared, not copied. Null gives null.
        /// </summary>
        private ColumnTreeItem CopyItem(ColumnTreeItem item)
        {
            return item != null ? new ColumnTreeItem(item.Column, item.ImageIndex) : null;
        }

        /// <summary>
        /// Keeps tSortRight in step with the other right trees by removing any sort entry whose
        /// column name is in neither tGroupRight nor tColumnRight. With groups {A}, columns {B} and
        /// sorts {A, C}, C is removed.
        /// </summary>
        private void ApplySortContent()
        {
            HashSet<string> usedColumns = new HashSet<string>();
            
            // build black list
            TreeItem item = tGroupRight.Root.Child;
            while (item != null)
            {
                usedColumns.Add(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }
            
            item = tColumnRight.Root.Child;
            while (item != null)
            {
                usedColumns.Add(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }

            // green list
            List<TreeItem> remove = new List<TreeItem>();
            // Nodes to drop are gathered during the walk and removed after it, so the walk never
            // steps from a node already taken out.
            item = tSortRight.Root.Child;
            while (item != null)
            {
                if (!usedColumns.Contains(((ColumnTreeItem)item).Column.Name))
                    remove.Add(item);
                item = item.NextNode;
            }

            // and now remove items
            foreach (var r in remove)
                r.Remove();
        }

        /// <summary>
        /// Recomputes Ghosted flags from scratch. Five trees, all but tSortRight, are reset to
        /// false. Each rule after that only sets flags, using |= or = true, so the rules add up and
        /// none clears what another set.
        /// </summary>
        private void ApplyGhostedState()
        {
            TreeItem item;

            // normalization
            item = tGroupLeft.Root.Child;
            while (item != null)
            {
                item.Ghosted = false;
                item = item.NextNode;
            }
            
            item = tGroupRight.Root.Child;
            while (item != null)
            {
                item.Ghosted = false;
                item = item.NextNode;
            }
            
            item = tColumnLeft.Root.Child;
            while (item != null)
            {
                item.Ghosted = false;
                item = item.NextNode;
            }
            
            item = tColumnRight.Root.Child;
            while (item != null)
            {
                item.Ghosted = false;
                item = item.NextNode;
            }
            
            item = tSortLeft.Root.Child;
            while (item != null)
            {
                item.Ghosted = false;
                item = item.NextNode;
            }

            // already used
            HashSet<string> usedColumns = new HashSet<string>();
            // First rule: a column already used as a group or as a column cannot be picked again
            // as a group.
            item = tGroupRight.Root.Child;
            while (item != null)
            {
                usedColumns.Add(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }
            
            item = tColumnRight.Root.Child;
            while (item != null)
            {
                usedColumns.Add(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }

            item = tGroupLeft.Root.Child;
            while (item != null)
            {
                item.Ghosted |= usedColumns.Contains(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }

            // calculated one

            item = tGroupRight.Root.Child;
            // Second rule: only the first group in tGroupRight is examined.
            if (item != null)
            {
                // If that first group has image 2, every group source is ghosted, and so are
                // column sources with image 1 or 2. Through the buttons, an image-2 group can
                // therefore only be added while tGroupRight is empty, and nothing can be added as
                // a group after it.
                if (item.ImageIndex == 2)
                {
                    item = tGroupLeft.Root.Child;
                    while (item != null)
                    {
                        item.Ghosted = true;
                        item = item.NextNode;
                    }

                    item = tColumnLeft.Root.Child;
                    while (item != null)
                    {
                        item.Ghosted |= (item.ImageIndex == 2) || (item.ImageIndex == 1);
                        item = item.NextNode;
                    }
                }
                else
                {
                    // Otherwise, image-2 sources are ghosted in both left trees.
                    item = tGroupLeft.Root.Child;
                    while (item != null)
                    {
                        item.Ghosted |= (item.ImageIndex == 2);
                        item = item.NextNode;
                    }

                    item = tColumnLeft.Root.Child;
                    while (item != null)
                    {
                        item.Ghosted |= (item.ImageIndex == 2);
                        item = item.NextNode;
                    }
                }
            }

            // Third rule: if any picked column has image 1 (group-eligible), image-2 group sources
            // are ghosted. The inner walk reuses item, and the break ends the scan after the first
            // match.
            item = tColumnRight.Root.Child;
            while (item != null)
            {
                if (item.ImageIndex == 1)
                {
                    item = tGroupLeft.Root.Child;
                    while (item != null)
                    {
                        if (item.ImageIndex == 2)
                        {
                            item.Ghosted = true;
                        }
                        item = item.NextNode;
                    }

                    break;
                }
                else
                   item = item.NextNode;
            }

            // Fourth rule: a column used as a group cannot also be picked as a column.
            usedColumns.Clear();
            item = tGroupRight.Root.Child;
            while (item != null)
            {
                usedColumns.Add(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }
            
            item = tColumnLeft.Root.Child;
            while (item != null)
            {
                item.Ghosted |= usedColumns.Contains(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }

            // Fifth rule: sort sources are ghosted unless their column is a picked group or
            // column. This is the same set ApplySortContent keeps.
            usedColumns.Clear();
            item = tGroupRight.Root.Child;
            while (item != null)
            {
                usedColumns.Add(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }
            
            item = tColumnRight.Root.Child;
            while (item != null)
            {
                usedColumns.Add(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }

            item = tSortLeft.Root.Child;
            while (item != null)
            {
                item.Ghosted |= !usedColumns.Contains(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }

            // format 
            usedColumns.Clear();
            // Sixth rule: the chosen format column is ghosted in tColumnRight, which keeps
            // bColumnToLeft from removing it. The empty-string entry is not a DataSpaceColumn and
            // ghosts nothing.
            if (cbFormat.SelectedItem is DataSpaceColumn)
                usedColumns.Add(((DataSpaceColumn)cbFormat.SelectedItem).Name);

            item = tColumnRight.Root.Child;
            while (item != null)
            {
                item.Ghosted |= usedColumns.Contains(((ColumnTreeItem)item).Column.Name);
                item = item.NextNode;
            }

            // All six trees are repainted so the new ghost flags show.
            tGroupRight.Refresh();
            tGroupLeft.Refresh();
            tColumnRight.Refresh();
            tColumnLeft.Refresh();
            tSortRight.Refresh();
            tSortLeft.Refresh();
        }

        /// <summary>
        /// Each move button follows the selection in its source tree.
        /// </summary>
        private void ApplyActionState()
        {
            ApplyActionState(tGroupLeft, bGroupToRight);
            ApplyActionState(tGroupRight, bGroupToLeft);

            ApplyActionState(tColumnLeft, bColumnToRight);
            ApplyActionState(tColumnRight, bColumnToLeft);

            ApplyActionState(tSortLeft, bSortToRight);
            ApplyActionState(tSortRight, bSortToLeft);

            // Ok needs at least one group and one column. Sorts, filter and format are optional.
            bOk.Enabled = tGroupRight.Root.Child != null && tColumnRight.Root.Child != null;
        }

        /// <summary>
        /// Enables b when t has at least one selected node that is not ghosted. With nothing
        /// selected, or only ghosted nodes, b is disabled.
        /// </summary>
        private void ApplyActionState(TreeControl t, Button b)
        {
            bool enabled = false;
            foreach (TreeItem item in t.SelectedItems())
                if (!item.Ghosted)
                {
                    enabled = true;
                    break;
                }

            b.Enabled = enabled;
        }
        #endregion

        #region cSelection
        /// <summary>
        /// A filter change only recomputes button states.
        /// </summary>
        private void cSelection_OnSelectionChanged(object sender)
        {
            ApplyActionState();
        }
        #endregion

        #region cbFormat
        /// <summary>
        /// Rebuilds the format choices each time the list opens. The list holds an empty entry,
        /// then each Decimal or Double column of the measure that is currently in tColumnRight.
        /// With picked columns Qty (Int32) and Price (Decimal), only Price is offered. Nothing
        /// changes while no measure is selected.
        /// </summary>
        private void cbFormat_DropDown(object sender, EventArgs e)
        {
            if (cbMeasure.SelectedItem != null)
            {
                DataSpaceMeasure measure = (DataSpaceMeasure)cbMeasure.SelectedItem;
                MeasureSpace measureSpace = DataSpaceOperation.GetMeasureSpace(dataSpace, measure.Name);

                HashSet<string> rightColumn = new HashSet<string>();
                for (ColumnTreeItem item = tColumnRight.Root.Child as ColumnTreeItem; item != null; item = item.NextNode as ColumnTreeItem)
                    rightColumn.Add(item.Column.Name);

                // BeginUpdate and EndUpdate hold back repainting while the items are cleared and
                // refilled.
                cbFormat.BeginUpdate();
                cbFormat.Items.Clear();
                cbFormat.Items.Add(string.Empty);

                for (int i = 0; i < measureSpace.LoadedColumns; i++)
                    if (rightColumn.Contains(measureSpace.Columns[i].Name))
                        if (measureSpace.Columns[i].DataType == ColumnBase.ColumnType.type_Decimal || measureSpace.Columns[i].DataType == ColumnBase.ColumnType.type_Double)
                            cbFormat.Items.Add(DataSpaceColumn.Create(measureSpace.Columns[i]));

                cbFormat.EndUpdate();
            }

        }

        /// <summary>
        /// A new format choice changes which tColumnRight entry is ghosted.
        /// </summary>
        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyGhostedState();
        }
        #endregion

        #region Buttons
        /// <summary>
        /// Setting DialogResult on a modally shown form closes it. This button is only enabled once
        /// ApplyActionState finds a group and a column.
        /// </summary>
        private void bOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer already gives bCancel the Cancel DialogResult, and this handler sets the
        /// same value.
        /// </summary>
        private void bCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
        #endregion
    }
}

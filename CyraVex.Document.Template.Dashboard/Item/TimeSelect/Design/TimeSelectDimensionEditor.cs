/*
 * Provides the drop-down editor used to choose dimensions for a TimeSelectItem. It keeps the
 * loaded dimensions whose GroupIdStr passes DataSpaceOperation.DateType and drops any whose name
 * appears as a column reference inside such a dimension. The remaining dimensions are grouped by
 * FindPath, sorted by group and then by text, and shown in a checked list. Checking an item
 * unchecks the others in its group, and a dashed line marks each group boundary. The checked items
 * come back as a new DataSpaceDimension array.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

namespace CyraVex.Document.Template.Dashboard.Item.TimeSelect.Design
{
    public class TimeSelectDimensionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a designer client there is no editor at all.
            if (CyraVex.Designer.PlugIn.Context.Client == null) return UITypeEditorEditStyle.None;
            if (context != null)
            {
                if (context.PropertyDescriptor is Types.Attribute.SimpleDescriptor)
                {
                    Types.Attribute.SimpleAttributes sa = ((Types.Attribute.SimpleDescriptor)context.PropertyDescriptor).SimpleAttributes;
                    if (!sa.IsReadOnly)
                    {
                        sa.IsReadOnly = CyraVex.Designer.PlugIn.Context.Client == null;
                    }
                    // A read-only SimpleDescriptor gets no drop-down.
                    if (sa.IsReadOnly) return UITypeEditorEditStyle.None;
                }
            }
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                IWindowsFormsEditorService wfes =
                    (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (wfes != null)
                {
                    // The edited object is expected to be a TimeSelectItem. Its data context
                    // supplies the candidate dimensions.
                    TimeSelectItem item = (TimeSelectItem)context.Instance;
                    if (item != null && item.Context != null && item.Context.Data != null)
                    {
                        List<CyraVex.DataEngine.DimensionSpace> dimensions = new List<CyraVex.DataEngine.DimensionSpace>();
                        HashSet<string> columnRefernceName = new HashSet<string>();
                        //Prepare our columns of interest
                        for (int i = 0; i < item.Context.Data.LoadedDimensions; i++)
                        {
                            // First pass: collects the ReferenceName of every loaded column of
                            // each dimension that DateType accepts. Dimensions with a null Columns
                            // array are skipped.
                            if (Util.DataSpaceOperation.DateType(item.Context.Data.Dimensions[i].GroupIdStr))
                            {
                                if (item.Context.Data.Dimensions[i].Columns != null)
                                {
                                    for (int j = 0; j < item.Context.Data.Dimensions[i].LoadedColumns; j++)
                                    {
                                        columnRefernceName.Add(item.Context.Data.Dimensions[i].Columns[j].ReferenceName);
                                    }
                                }
                            }
                        }
                        // Second pass: keeps each accepted dimension whose own Name is not among
                        // the collected references. Example: if dimension X has a column
                        // referencing Y, then Y is left out.
                        for (int i = 0; i < item.Context.Data.LoadedDimensions; i++)
                        {
                            if (Util.DataSpaceOperation.DateType(item.Context.Data.Dimensions[i].GroupIdStr))
                            {
                                if (!columnRefernceName.Contains(item.Context.Data.Dimensions[i].Name))
                                {
                                    dimensions.Add(item.Context.Data.Dimensions[i]);
                                }
                            }
                        }

                        List<CustomComboItem> combo = new List<CustomComboItem>();
                        foreach (CyraVex.DataEngine.DimensionSpace ds in dimensions)
                        {
                            // Group numbers come from the list size at insertion. Example: A gets
                            // 1, B related to A gets 1, and an unrelated C gets 3, so numbers can
                            // skip values.
                            if (combo.Count == 0)
                            {
                                combo.Add(new CustomComboItem(ds, combo.Count + 1));
                            }
                            else
                            {
                                int hash = combo.Count + 1;
                                foreach (CustomComboItem t in combo)
                                {
                                    // Two dimensions are related when FindPath in either direction
                                    // returns less than LoadedDimensions. A new item takes the
                                    // group of the first related item already listed.
                                    if (ds.FindPath(t.DimensionSpace) < item.Context.Data.LoadedDimensions || t.DimensionSpace.FindPath(ds) < item.Context.Data.LoadedDimensions)
                                    {
                                        hash = t.Hash;
                                        break;
                                    }
                                }
                                combo.Add(new CustomComboItem(ds, hash));
                            }
                        }
                        // Sorting by group and then by Text keeps the members of each group next
                        // to each other, which the separator drawing depends on.
                        combo.Sort();

                        CustomCheckedListBox box = new CustomCheckedListBox();
                        box.CheckOnClick = true;
                        box.BorderStyle = BorderStyle.None;
                        box.ItemCheck += new ItemCheckEventHandler(box_ItemCheck);

                        // The stored value is read through the descriptor. Existing selections are
                        // matched by Name to pre-check items.
                        Data.Def.DataSpaceDimension[] def = (Data.Def.DataSpaceDimension[])context.PropertyDescriptor.GetValue(context.Instance);
                        HashSet<string> dimensionsOfInterest = new HashSet<string>();
                        if (def != null)
                        {
                            foreach (Data.Def.DataSpaceDimension dsd in def)
                            {
                                dimensionsOfInterest.Add(dsd.Name);
                            }
                        }

                        foreach (CustomComboItem item2 in combo)
                        {
                            box.Items.Add(item2, dimensionsOfInterest.Contains(item2.DimensionSpace.Name));
                        }

                        // Blocks until the drop-down closes.
                        wfes.DropDownControl(box);
                        if (box.SelectedItems != null)
                        {
                            List<Data.Def.DataSpaceDimension> selected = new List<Data.Def.DataSpaceDimension>();
                            // The result follows the sorted list order, not the order in which
                            // items were clicked.
                            for (int i = 0; i < box.CheckedItems.Count; i++)
                            {
                                selected.Add(Data.Def.DataSpaceDimension.Create(((CustomComboItem)box.CheckedItems[i]).DimensionSpace));
                            }
                            return selected.ToArray();
                        }
                    }
                    // Returns null when the item has no data context.
                    return null;
                }
            }
            return null;
        }

        #region "Private"

        /// <summary>
        /// A list entry that pairs a dimension with its group number. It displays the dimension's
        /// Text.
        /// </summary>
        class CustomComboItem : IComparable
        {
            CyraVex.DataEngine.DimensionSpace dimensionSpace;
            /// <summary>
            /// A group number shared by related dimensions, not a hash code.
            /// </summary>
            int hash;

            public CyraVex.DataEngine.DimensionSpace DimensionSpace { get { return dimensionSpace; } }
            public int Hash { get { return hash; } }

            public CustomComboItem(CyraVex.DataEngine.DimensionSpace dimensionSpace, int hash)
            {
                this.dimensionSpace = dimensionSpace;
                this.hash = hash;
            }

            public override string ToString()
            {
                return dimensionSpace.Text;
            }

            public int CompareTo(object obj)
            {
                if (obj is CustomComboItem)
                {
                    CustomComboItem cb = (CustomComboItem)obj;

                    int hashCompare = this.hash.CompareTo(cb.hash);
                    if (hashCompare != 0) return hashCompare;
                    // Within a group, items are ordered by Text. Any object that is not a
                    // CustomComboItem compares as smaller.
                    return this.dimensionSpace.Text.CompareTo(cb.dimensionSpace.Text);
                }
                return 1;
            }
        }

        void box_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox clb = (CheckedListBox)sender;
            // SetItemChecked raises ItemCheck again, so the handler detaches first to avoid
            // re-entering itself, and reattaches at the end.
            clb.ItemCheck -= box_ItemCheck;
            if (e.NewValue == CheckState.Checked)
            {
                CustomComboItem item = (CustomComboItem)clb.Items[e.Index];
                // Checking an item unchecks every other item with the same group number, so a
                // click leaves at most one checked item in that group.
                for (int i = 0; i < clb.Items.Count; i++)
                {
                    if (i != e.Index)
                    {
                        CustomComboItem i2 = (CustomComboItem)clb.Items[i];
                        if (item.Hash == i2.Hash)
                        {
                            clb.SetItemChecked(i, false);
                        }
                    }
                }
            }
            clb.ItemCheck += box_ItemCheck;
        }

        class CustomCheckedListBox : CheckedListBox
        {
            Pen pen;

            public CustomCheckedListBox()
            {
                pen = new Pen(Color.Black);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            }

            protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
            {
                base.OnDrawItem(e);
                // Draws a line under an item only when the next item belongs to a different group.
                // The last item never gets one.
                if (e.Graphics != null && e.Index != this.Items.Count - 1)
                {
                    if (e.Index + 1 < this.Items.Count)
                    {
                        CustomComboItem i1 = (CustomComboItem)this.Items[e.Index];
                        CustomComboItem i2 = (CustomComboItem)this.Items[e.Index + 1];
                        if (i1.Hash != i2.Hash)
                        {
                            // The dashed line runs along the bottom pixel row of the item,
                            // starting 20 pixels in from its left edge.
                            e.Graphics.DrawLine(pen, e.Bounds.Left + 20, e.Bounds.Bottom - 1, e.Bounds.Right, e.Bounds.Bottom - 1);
                        }
                    }
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // The pen is created in the constructor and released together with the
                    // control.
                    pen.Dispose();
                }
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}

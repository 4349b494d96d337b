/*
 * Property-grid support for a link-argument list stored as a DataSpaceDimension array. The
 * converter shows the array as comma-separated dimension texts. The editor opens a checked
 * drop-down of the loaded dimensions, leaving out those whose name appears as a column reference
 * or which DataSpaceOperation.CheckConvertToDimension accepts. Dimensions are grouped so that ones
 * linked through FindPath share a group number, and the list is sorted by group and then text,
 * with a dashed line drawn between groups. Checking an item unchecks the others in its group, and
 * when the drop-down closes the checked items become the new array.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;
using CyraVex.DataEngine;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.Dashboard.Item.Base;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Document.Template.Dashboard.Util;
using System.Collections.Generic;
using CyraVex.Resources;
using CyraVex.Types.Attribute;

namespace CyraVex.Document.Template.Dashboard.Design.Item
{
    public class LinkArgsConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null)
            {
                // The value must be a DataSpaceDimension array. For example, texts Year and Region
                // give "Year, Region", and an empty array gives an empty string.
                DataSpaceDimension[] dims = (DataSpaceDimension[])value;

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dims.Length; i++)
                {
                    if (i != 0)
                    {
                        sb.Append(", ");   
                    }
                    
                    sb.Append(dims[i].Text);    
                }

                return sb.ToString();
            }

            return string.Empty;
        }
    }

    public class LinkArgsEditor : UITypeEditor
    {
        /// <summary>
        /// List entry that pairs a dimension with its group number; its ToString supplies the text
        /// shown in the list.
        /// </summary>
        private class CustomComboItem : IComparable
        {
            private DimensionSpace dimensionSpace;

            public DimensionSpace DimensionSpace
            {
                get { return dimensionSpace; }
            }

            private int hash;

            public int Hash
            {
                get { return hash; }
            }

            public CustomComboItem(DimensionSpace dimensionSpace, int hash)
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
                    CustomComboItem o = (CustomComboItem)obj;

                    // Orders first by group number and then by display text, which keeps each
                    // group contiguous after sorting.
                    int ret = this.hash.CompareTo(o.hash);

                    if (ret != 0)
                    {
                        return ret;
                    }
                    else
                    {
                        return this.dimensionSpace.Text.CompareTo(o.dimensionSpace.Text);
                    }
                }

                // Against any object that is not a list entry, this entry compares as greater.
                return 1;
            }
        }

        /// <summary>
        /// Checked list that draws a dashed separator under each entry whose next entry belongs to
        /// a different group.
        /// </summary>
        private class CustomCheckedListBox : CheckedListBox
        {
            private Pen pen;

            public CustomCheckedListBox()
            {
                // The pen belongs to this box and is released in Dispose.
                this.pen = new Pen(Color.Black);
                this.pen.DashStyle = DashStyle.Dash;
            }

            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                base.OnDrawItem(e);

                if (e.Graphics != null)
                {
                    // The last entry has no next neighbour, so it never gets a separator line.
                    if (e.Index != this.Items.Count - 1 &&
                        (e.Index + 1) < this.Items.Count)
                    {
                        CustomComboItem a = (CustomComboItem) this.Items[e.Index];
                        CustomComboItem b = (CustomComboItem)this.Items[e.Index + 1];

                        if (a.Hash != b.Hash)
                        {
                            e.Graphics.DrawLine(this.pen, e.Bounds.Left + 20, e.Bounds.Bottom - 1, e.Bounds.Right, e.Bounds.Bottom - 1);   
                        }
                    }
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.pen.Dispose();
                }

                base.Dispose(disposing);
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a Context.Client the editor offers no editing at all.
            if (Context.Client == null)
            {
                return UITypeEditorEditStyle.None;
            }

            if (context != null && context.PropertyDescriptor is SimpleDescriptor)
            {
                SimpleAttributes attributes = ((SimpleDescriptor)context.PropertyDescriptor).SimpleAttributes;
                {
                    if (attributes.IsReadOnly == false)
                    {
                        attributes.IsReadOnly = Context.Client == null; 
                    }

                    // A read-only descriptor also disables the drop-down.
                    if (attributes.IsReadOnly)
                    {
                        return UITypeEditorEditStyle.None;
                    }
                }
            }

            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    // The instance must be a single DashboardItem; with several objects selected
                    // it is an object array and this cast fails.
                    DashboardItem item = (DashboardItem)context.Instance;        

                    if (item != null && item.Context != null && item.Context.Data != null)
                    {
                        // Collects the ReferenceName of every loaded column of every loaded
                        // dimension, plus the names of dimensions that CheckConvertToDimension
                        // accepts. Any dimension whose Name lands in this set is left out of the
                        // list, including an accepted dimension itself.
                        HashSet<string> columns = new HashSet<string>(); 

                        for (int i = 0; i < item.Context.Data.LoadedDimensions; i++)
                        {
                            if (item.Context.Data.Dimensions[i].Columns != null)
                            {
                                for (int j = 0; j < item.Context.Data.Dimensions[i].LoadedColumns; j++)
                                {
                                    columns.Add(item.Context.Data.Dimensions[i].Columns[j].ReferenceName);
                                }   
                            }

                            if (DataSpaceOperation.CheckConvertToDimension(item.Context.Data.Dimensions[i]))
                            {
                                columns.Add(item.Context.Data.Dimensions[i].Name);
                            }
                        }

                        List<DimensionSpace> dims = new List<DimensionSpace>();
                        
                        for (int i = 0; i < item.Context.Data.LoadedDimensions; i++)
                        {
                            if (!columns.Contains(item.Context.Data.Dimensions[i].Name))
                            {
                                dims.Add(item.Context.Data.Dimensions[i]);
                            }
                        }

                        // The first dimension gets group 1. Each later dimension takes the group
                        // of the first earlier entry that FindPath reaches in either direction,
                        // where a result below LoadedDimensions counts as a path; otherwise it
                        // gets Count+1, which is unused. For example, with A, B and C where only C
                        // links to A, the groups are 1, 2 and 1.
                        List<CustomComboItem> items = new List<CustomComboItem>();

                        foreach(DimensionSpace ds in dims)
                        {
                            if (items.Count == 0)
                            {
                                items.Add(new CustomComboItem(ds, items.Count + 1));      
                                continue;
                            }

                            int groupNumber = items.Count + 1;

                            foreach(CustomComboItem tmp in items)
                            {                               
                                if (ds.FindPath(tmp.DimensionSpace) < item.Context.Data.LoadedDimensions ||
                                    tmp.DimensionSpace.FindPath(ds) < item.Context.Data.LoadedDimensions)
                                {
                                    groupNumber = tmp.Hash;
                                    break;
                                }
                            }

                            items.Add(new CustomComboItem(ds, groupNumber));
                        }

                        // Sorting puts group members next to each other, which both the separator
                        // drawing and the grouping rely on.
                        items.Sort();

                        CustomCheckedListBox box = new CustomCheckedListBox();
                        box.CheckOnClick = true;
                        box.BorderStyle = BorderStyle.None;
                        box.ItemCheck += new ItemCheckEventHandler(box_ItemCheck);

                        // Entries start checked when their Name matches a dimension in the current
                        // value.
                        DataSpaceDimension[] dDimssions = (DataSpaceDimension[])context.PropertyDescriptor.GetValue(context.Instance);
                        HashSet<string> names = new HashSet<string>();

                        if (dDimssions != null)
                        {
                            for (int i = 0; i < dDimssions.Length; i++)
                            {
                                names.Add(dDimssions[i].Name);
                            }
                        }

                        foreach (CustomComboItem tmp in items)
                        {
                            box.Items.Add(tmp, names.Contains(tmp.DimensionSpace.Name));
                        }

                        // Blocks until the user closes the drop-down.
                        service.DropDownControl(box);

                        if (box.SelectedItems != null)
                        {
                            List<DataSpaceDimension> ss = new List<DataSpaceDimension>();

                            // The result follows list order, by group and then text, with a fresh
                            // DataSpaceDimension for each checked entry. If nothing is checked the
                            // result is an empty array, not null.
                            for (int i = 0; i != box.CheckedItems.Count; ++i)
                            {
                                ss.Add(DataSpaceDimension.Create(((CustomComboItem) box.CheckedItems[i]).DimensionSpace));
                            }

                            return ss.ToArray();
                        }
                    }

                    // Without item data this returns null rather than the incoming value; the same
                    // happens below when no editor service or context is available.
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps at most one checked entry per group as the user clicks. The handler unhooks itself
        /// so that its own SetItemChecked calls do not re-enter it, then hooks back in. For
        /// example, checking an entry in group 2 unchecks every other group 2 entry, while
        /// unchecking an entry changes nothing else.
        /// </summary>
        void box_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox box = (CheckedListBox) sender;

            box.ItemCheck -= new ItemCheckEventHandler(box_ItemCheck);

            if (e.NewValue == CheckState.Checked)
            {
                CustomComboItem item = (CustomComboItem) box.Items[e.Index];

                for (int i = 0; i < box.Items.Count; i++)
                {
                    if (i != e.Index)
                    {
                        CustomComboItem tmp = (CustomComboItem) box.Items[i];

                        if (item.Hash == tmp.Hash)
                        {
                            box.SetItemChecked(i, false);
                        }
                    }
                }
            }

            box.ItemCheck += new ItemCheckEventHandler(box_ItemCheck);
        }
    }
}

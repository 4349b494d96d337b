/*
 * Implements a vertical accordion of header buttons in which each active header's content control
 * fills the height left over below it. AddItem and RemoveItem keep three things in step: the
 * internal list, the child controls, and the MouseUp subscription. Both then re-run the layout. A
 * click passes through item_MouseUp, which decides whether the state may change, raises
 * BeforeSelectedTabChanged, updates Active flags, re-lays out and raises OnSelectedTabChanged. In
 * single-tab mode a click leaves exactly the clicked item active, while MultiTab lets clicks
 * toggle items but never turns off the last active one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalnoVo.Controls
{
    public class TabButtonControl : Control
    {
        #region Members//=======================

        /// <summary>
        /// Pixel gap used at the outer edge and between every header and content block during
        /// layout.
        /// </summary>
        private int borderWidth;
        private bool multiTab;
        /// <summary>
        /// The order of this list is the top-to-bottom layout order.
        /// </summary>
        private List<TabButtonItem> items = new List<TabButtonItem>();

        #endregion //Members

        #region Properties//====================

        /// <summary>
        /// Each call wraps the list afresh, so changes must go through AddItem and RemoveItem to
        /// keep child controls and event handlers in step.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<TabButtonItem> Items { get { return new ReadOnlyCollection<TabButtonItem>(items); } }

        /// <summary>
        /// The setter does not re-lay out; call Refresh(true) afterwards.
        /// </summary>
        public int BorderWidth
        {
            get{return borderWidth;}
            set
            {
                borderWidth = value;
            }
        }

        /// <summary>
        /// Changing this affects only click handling and does not clear items that are already
        /// active.
        /// </summary>
        public bool MultiTab
        {
            get { return multiTab; }
            set
            {
                multiTab = value;
            }
        }

        #endregion //Properties

        #region Ctor//==========================

        public TabButtonControl()
        {
            borderWidth = 1;
            multiTab = false;
            BackColor = Color.FromArgb(101, 147, 207);
        }

        #endregion //Ctor

        #region Methods//========================

        protected override void OnSizeChanged(EventArgs e)
        {
            // Children are re-laid out before the base raises SizeChanged, so handlers see the new
            // bounds.
            Refresh(true);
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Null or already-listed items are ignored.
        /// </summary>
        public void AddItem(TabButtonItem item)
        {
            if (item != null && !items.Contains(item))
            {
                // The content control is added only together with the item, so an item that is
                // already a child keeps whatever content hosting it has.
                if (!Controls.Contains(item))
                {
                    Controls.Add(item);
                    if (item.Control != null && !Controls.Contains(item.Control))
                    {
                        Controls.Add(item.Control);
                    }
                }
                items.Add(item);
                item.MouseUp += item_MouseUp;
                Refresh(true);
            }
        }

        /// <summary>
        /// The removed item and its control are not disposed; the caller owns them afterwards.
        /// </summary>
        public void RemoveItem(TabButtonItem item)
        {
            if (item != null && items.Contains(item))
            {
                if (Controls.Contains(item))
                {
                    Controls.Remove(item);
                    if (item.Control != null && Controls.Contains(item.Control))
                    {
                        Controls.Remove(item.Control);
                    }
                }
                items.Remove(item);
                item.MouseUp -= item_MouseUp;
                Refresh(true);
            }
        }

        /// <summary>
        /// Passing null or an unlisted item deactivates all items; this neither repaints, re-lays
        /// out nor raises events.
        /// </summary>
        public void SetActive(TabButtonItem item)
        {
            foreach (TabButtonItem i in items)
            {
                i.Active = i == item;
            }
        }

        /// <summary>
        /// Example with Height 200, border 1, three 24px headers and the second active: first
        /// header at 1, second at 26, content at 51 with height (200-51-26)/1=123, third header at
        /// 175, ending at 200. Refresh(false) does nothing.
        /// </summary>
        public void Refresh(bool layout)
        {
            if (layout)
            {
                SuspendLayout();
                int layoutHeight = borderWidth;
                for (int i = 0; i < items.Count; i++)
                {
                    TabButtonItem item = items[i];
                    item.Top = layoutHeight;
                    item.Left = borderWidth;
                    item.Width = Width - (borderWidth * 2);
                    layoutHeight += item.Height + borderWidth;
                    if (item.Active)
                    {
                        int activeCount = 1;
                        int activeExtra = borderWidth;
                        // Reserves room for every later header plus its border and counts later
                        // active items, so this content takes an equal share of what remains.
                        for (int j = i + 1; j < items.Count; j++)
                        {
                            activeCount += items[j].Active ? 1 : 0;
                            activeExtra += items[j].Height + borderWidth;
                        }

                        // Integer division; leftover pixels stay unused at the bottom.
                        int contHeight = (Height - layoutHeight - activeExtra) / activeCount;
                        if (item.Control != null)
                        {
                            // Clearing Anchor and Dock keeps the explicit bounds set here from
                            // being changed by the control's own docking or anchoring.
                            item.Control.Anchor = AnchorStyles.None;
                            item.Control.Dock = DockStyle.None;
                            item.Control.Top = layoutHeight;
                            item.Control.Left = borderWidth;
                            item.Control.Height = contHeight;
                            item.Control.Width = Width - (borderWidth * 2);
                            item.Control.Visible = true;
                        }
                        layoutHeight += contHeight + borderWidth;
                    }
                    else if (item.Control != null)
                    {
                        item.Control.Visible = false;
                    }
                    // Repaints the header so its colours follow the updated Active flag.
                    item.Invalidate();
                }
                ResumeLayout();
            }            
        }

        void item_MouseUp(object sender, MouseEventArgs e)
        {
            TabButtonItem item = (TabButtonItem)sender;
            // In single-tab mode, clicking the already active item changes nothing.
            if (!item.Active || multiTab)
            {
                bool allowActive = false;
                // In MultiTab mode an active item may be turned off only while another item stays
                // active.
                if (multiTab && item.Active)
                {
                    foreach (TabButtonItem i in items)
                    {
                        if (i != item)
                        {
                            if (i.Active)
                            {
                                allowActive = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    allowActive = true;
                }

                if (allowActive)
                {
                    // Raised before any flag changes, so handlers still see the old state.
                    if (BeforeSelectedTabChanged != null)
                    {
                        BeforeSelectedTabChanged(this, item);
                    }

                    if (multiTab)
                    {
                        item.Active = !item.Active;
                    }
                    else
                    {
                        item.Active = true;
                    }

                    if (!multiTab)
                    {
                        // Each item's Refresh repaints it synchronously with its new flag.
                        foreach (TabButtonItem i in items)
                        {
                            if (i != item)
                            {
                                i.Active = false;
                            }
                            i.Refresh();
                        }
                    }
                    // Layout runs before the after-change event, so handlers see the content
                    // controls already placed.
                    Refresh(true);

                    if (OnSelectedTabChanged != null)
                    {
                        OnSelectedTabChanged(this, item);
                    }
                }
            }
        }

        #endregion //Methods

        #region Events//========================

        /// <summary>
        /// Signature shared by both selection events; item is the clicked header.
        /// </summary>
        public delegate void SelectedTabChanged(object source, TabButtonItem item);

        public event SelectedTabChanged BeforeSelectedTabChanged;

        public event SelectedTabChanged OnSelectedTabChanged;
        
        #endregion //Events

        #region Dispose//========================

        /// <summary>
        /// Each item's Dispose also disposes its image and content control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (TabButtonItem item in items)
                {
                    item.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion //Dispose

    }
}

/*
 * A WinForms side panel that paints a vertical list of collapsible categories and their items,
 * highlights the row under the mouse, shows per-row tooltips, toggles categories on click and
 * starts a drag of an item's element toward the current layout. OnPaint, GetItemY and
 * RefreshLayout all walk the categories with the same geometry: categoryHeight for each header and
 * itemHeight for each item of an opened category, shifted up by the scroll value. Any change to
 * that walk has to be made in all three, or hit-testing and the scroll range stop matching what is
 * drawn. The two expander glyphs are built once in the static constructor and shared by every
 * instance, while brushes, pens, fonts, the scroll bar and the tooltip belong to each instance and
 * are released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CyraVex.Designer.Controls.Layout.Box
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using CyraVex.Designer.Controls.Lang;

    public class Box : Control
    {
        #region Property

        private Control currentLayout;

        private bool allowDrag = true;

        /// <summary>
        /// 是否允许拖拽元素创建控件
        /// </summary>
        public bool AllowDrag
        {
            get { return this.allowDrag; }
            set { this.allowDrag = value; }
        }

        /// <summary>
        /// Replacing the color also rebuilds backBrush, because OnPaint fills the background with
        /// that brush and not with BackColor.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                this.backBrush = new SolidBrush(value);
            }
        }

        /// <summary>
        /// Assignment goes through the virtual SetCurrentLayout, so subclasses can reset their own
        /// state when the target layout changes.
        /// </summary>
        public Control CurrentLayout
        {
            get { return this.currentLayout; }
            set { this.SetCurrentLayout(value); }
        }

        /// <summary>
        /// Callers fill this list directly; the new rows appear once Refresh runs RefreshLayout and
        /// repaints.
        /// </summary>
        private List<IBoxCategory> categories = new List<IBoxCategory>();

        /// <summary>
        /// 数据列表
        /// </summary>
        public List<IBoxCategory> Categories
        {
            get { return this.categories; }
        }

        public delegate void HighlightCategory(object source, IBoxCategory item);
        public delegate void HighlightItem(object source, IBoxItem item);
        public delegate void SelectCategory(object source, IBoxCategory item);
        public delegate void SelectItem(object source, IBoxItem item);

        public event HighlightCategory OnHighlightCategory;
        public event HighlightItem OnHighlightItem;
        public event SelectCategory OnSelectCategory;
        public event SelectItem OnSelectItem;

        #endregion

        #region Init

        private Brush backBrush;
        private VScrollBar vScroll;
        private static Bitmap categoryClose;
        private static Bitmap categoryOpen;
        /// <summary>
        /// Builds the two 9x9 expander glyphs: categoryClose has a gradient fill, a border and only
        /// a horizontal bar, and categoryOpen copies it and adds a vertical bar through the middle.
        /// </summary>
        static Box()
        {
            //category
            categoryClose = new Bitmap(9, 9);
            Graphics g = Graphics.FromImage(categoryClose);
            g.FillRectangle(
                new LinearGradientBrush(new Rectangle(0, 0, 9, 9), Color.FromArgb(255, 255, 255), Color.FromArgb(227, 227, 227), LinearGradientMode.Vertical),
                0, 0, 9, 9);
            g.DrawRectangle(new Pen(Color.FromArgb(186, 187, 188)), 0, 0, 8, 8);
            g.DrawLine(new Pen(Color.FromArgb(145, 145, 145)), 1, 0, 7, 0);
            g.DrawLine(new Pen(Color.FromArgb(145, 145, 145)), 1, 8, 7, 8);
            g.DrawLine(new Pen(Color.FromArgb(145, 145, 145)), 0, 1, 0, 7);
            g.DrawLine(new Pen(Color.FromArgb(145, 145, 145)), 8, 1, 8, 7);
            g.DrawLine(new Pen(Color.FromArgb(75, 99, 167)), 2, 4, 6, 4);
            g.Dispose();
            categoryOpen = new Bitmap(categoryClose);
            g = Graphics.FromImage(categoryOpen);
            g.DrawLine(new Pen(Color.FromArgb(41, 66, 114)), 4, 2, 4, 6);
            g.Dispose();
        }

        public Box()
        {
            // Setting Width here raises OnSizeChanged before vScroll exists, which is why
            // OnSizeChanged checks it for null.
            this.Dock = DockStyle.Left;
            this.Width = 146;

            // Opaque together with AllPaintingInWmPaint and double buffering means the background
            // is never erased for us, so OnPaint must fill the whole client area itself.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            //Scrll
            this.vScroll = new VScrollBar();
            this.vScroll.Top = 0;
            this.vScroll.Minimum = 0;
            // Both steps equal the 20-pixel row height, so one arrow click or track click scrolls
            // by one row.
            this.vScroll.SmallChange = 20;
            this.vScroll.LargeChange = 20;
            this.Controls.Add(vScroll);
            // Any change to the scroll value only repaints; the row offsets are derived from
            // vScroll.Value at paint time and during hit-testing.
            this.vScroll.ValueChanged += new EventHandler(vScroll_ValueChanged);

            //tooltip
            this.myToolTip = new MyToolTip(this);

            //brush
            this.backBrush = new SolidBrush(this.BackColor);
        }

        void vScroll_ValueChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        protected virtual void SetCurrentLayout(Control layout)
        {
            this.currentLayout = layout;
        }

        /// <summary>
        /// The scroll range is recomputed before every repaint, so added, removed, opened or closed
        /// categories get the right range.
        /// </summary>
        public override void Refresh()
        {
            this.RefreshLayout();

            base.Refresh();
        }

        /// <summary>
        /// Sums the content height and shows the scroll bar only when the content is taller than
        /// the control. Example: three categories with one open holding 4 items gives 3*20 + 4*20 =
        /// 140.
        /// </summary>
        private void RefreshLayout()
        {
            int height = 0;
            for (int i = 0; i < this.categories.Count; ++i)
            {
                height += this.categoryHeight;
                if (this.categories[i].Opened)
                {
                    height += this.itemHeight * this.categories[i].Items.Count;
                }
            }
            this.vScroll.Visible = this.Height < height;
            if (this.vScroll.Visible)
            {
                // With Height 100 the maximum is 140 - 100 + 20 = 60. A WinForms scroll bar lets
                // the user reach only Maximum - LargeChange + 1, which is 41 here, so adding
                // LargeChange lets the full 40 hidden pixels scroll into view.
                this.vScroll.Maximum = height - this.Height + this.vScroll.LargeChange;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Skipped during construction, when the scroll bar has not been created yet;
            // afterwards it keeps the bar pinned to the right edge at full height.
            if (this.vScroll != null)
            {
                this.vScroll.Left = this.Width - this.vScroll.Width;
                this.vScroll.Height = this.Height;
                this.RefreshLayout();
            }
            base.OnSizeChanged(e);
        }

        #endregion

        #region Mouse

        //tooltip
        private MyToolTip myToolTip;

        /// <summary>
        /// The row under the mouse, kept to detect changes so that repaints and highlight events
        /// happen only on a real change.
        /// </summary>
        protected IBoxCategory categoryHighlight;
        protected IBoxItem itemHighlight;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            IBoxCategory category = null;
            IBoxItem item = null;
            object element = this.GetItemY(e.Location);
            if (element != null)
            {
                if (element is IBoxCategory)
                {
                    category = element as IBoxCategory;
                }
                else if (element is IBoxItem)
                {
                    item = element as IBoxItem;
                }
            }
            // Repaints only when the hovered row changes, not on every mouse move inside the same
            // row.
            if (this.categoryHighlight != category || this.itemHighlight != item)
            {
                this.SetHighlightCategory(category);
                this.SetHighlightItem(item);

                this.RefreshLayout();
                this.Refresh();
            }

            //tooltip
            if (category != null && category.ToolTip != null)
            {
                // The tip is reassigned only when its text differs, so moving within a row that
                // has the same tip leaves the tooltip alone.
                if (category.ToolTip.Text != this.myToolTip.ToolTipText)
                {
                    this.myToolTip.ToolTipText = category.ToolTip.Text;
                    this.myToolTip.ToolTipTitle = category.Name.Text;
                }
            }
            else if (item != null && item.ToolTip != null)
            {
                if (item.ToolTip.Text != this.myToolTip.ToolTipText)
                {
                    this.myToolTip.ToolTipText = item.ToolTip.Text;
                    this.myToolTip.ToolTipTitle = item.Name.Text;
                }
            }
            else
            {
                // Clearing to null hides the tip when the mouse is over empty space or a row
                // without a tooltip.
                this.myToolTip.ToolTipTitle = null;
                this.myToolTip.ToolTipText = null;
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Clears any hover highlight when the mouse leaves, so no row stays marked.
            if (this.categoryHighlight != null || this.itemHighlight != null)
            {
                this.SetHighlightCategory(null);
                this.SetHighlightItem(null);
                this.Refresh();
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            object element = this.GetItemY(e.Location);
            if (element != null)
            {
                if (element is IBoxCategory)
                {
                    IBoxCategory category = element as IBoxCategory;
                    // The open state flips before OnSelectCategory fires, so handlers see the new
                    // state. RefreshLayout then updates the scroll range for the changed height.
                    category.Opened = !category.Opened;
                    if (this.OnSelectCategory != null)
                    {
                        this.OnSelectCategory(this, category);
                    }
                    this.RefreshLayout();
                    this.Refresh();
                }
                else if (element is IBoxItem)
                {
                    IBoxItem item = element as IBoxItem;
                    if (this.OnSelectItem != null)
                    {
                        this.OnSelectItem(this, item);
                    }
                    this.Refresh();

                    // DoDragDrop blocks until the drag ends. The select event and the repaint run
                    // first so the click is shown before the drag starts.
                    if (this.allowDrag)
                    {
                        //是否允许拖拽
                        object element2 = this.GetElement(item);
                        this.DoDragDrop(this.GetDropObject(element2), DragDropEffects.All);
                    }
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// When the target is a CoreLayout and the item yields an IElement, names it with the item
        /// name plus the smallest number from 1 up not already used in the layout. Example: item
        /// "Button" with Button1 and Button2 present gives Button3.
        /// </summary>
        protected virtual object GetElement(IBoxItem item)
        {
            object element = item.GetDropElement();
            if (this.currentLayout is CoreLayout && element is IElement)
            {
                CoreLayout layout = this.currentLayout as CoreLayout;
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                int i = 1;
                // Unnamed layout items are skipped; the dictionary serves only as a set of taken
                // names.
                for (int j = 0; j < layout.Items.Count; ++j)
                {
                    if (layout.Items[j].Name != null)
                    {
                        dictionary[layout.Items[j].Name] = string.Empty;
                    }
                }
                for (; dictionary.ContainsKey(item.Name.ToString() + i.ToString()); ++i) { }
                (element as IElement).Name = item.Name.ToString() + i.ToString();
            }
            return element;
        }

        /// <summary>
        /// Elements bound for a CoreLayout are wrapped in that layout's DragDropObject; anything
        /// else is dragged as is.
        /// </summary>
        protected virtual object GetDropObject(object item)
        {
            if (this.currentLayout is CoreLayout && item is IElement)
            {
                return new CoreLayout.DragDropObject(item as IElement);
            }
            return item;
        }

        /// <summary>
        /// Maps a client point to the category or item drawn there, or null below the last row.
        /// Both bounds are inclusive, so a pixel on a boundary goes to the earlier row.
        /// </summary>
        protected object GetItemY(Point p)
        {
            // Rows start above the top by the scroll value, matching the offset used in OnPaint.
            int y = this.vScroll.Visible ? -this.vScroll.Value : 0;
            for (int i = 0; i < this.categories.Count; ++i)
            {
                IBoxCategory category = this.categories[i];
                if (y <= p.Y && p.Y <= y + this.categoryHeight)
                {
                    return category;
                }
                y += this.categoryHeight;
                if (category.Opened)
                {
                    // For an opened category with no items this range shrinks to a single pixel
                    // already claimed by the header test above, so Items is never indexed when
                    // empty.
                    if (y <= p.Y && p.Y <= y + this.itemHeight * category.Items.Count)
                    {
                        // Clamps the inclusive bottom edge. Example: 3 items starting at y=20,
                        // p.Y=80 gives (80-20)/20 = 3, clamped to index 2.
                        int index = Math.Min((p.Y - y) / this.itemHeight, category.Items.Count - 1);
                        return category.Items[index];
                    }
                    y += this.itemHeight * category.Items.Count;
                }
            }
            return null;
        }

        /// <summary>
        /// Raises OnHighlightCategory only when the value actually changes, including a change to
        /// null.
        /// </summary>
        private void SetHighlightCategory(IBoxCategory category)
        {
            if (this.categoryHighlight != category)
            {
                this.categoryHighlight = category;
                if (this.OnHighlightCategory != null)
                {
                    this.OnHighlightCategory(this, category);
                }
            }
        }

        private void SetHighlightItem(IBoxItem item)
        {
            if (this.itemHighlight != item)
            {
                this.itemHighlight = item;
                if (this.OnHighlightItem != null)
                {
                    this.OnHighlightItem(this, item);
                }
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Row heights in pixels, shared by drawing, hit-testing and the scroll range.
        /// </summary>
        protected int categoryHeight = 20;
        protected int itemHeight = 20;

        private Brush categoryForeBrush = new SolidBrush(Color.Black);
        private Font categoryForeFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
        private SolidBrush categoryHighlightBrush = new SolidBrush(Color.FromArgb(228, 238, 248));
        private Pen categoryHighlightBorderPen = new Pen(Color.FromArgb(51, 153, 254));

        private Brush itemForeBrush = new SolidBrush(Color.Black);
        private Font itemForeFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
        private SolidBrush itemHighlightBrush = new SolidBrush(Color.FromArgb(194, 224, 255));
        private Pen itemHighlightBorderPen = new Pen(Color.FromArgb(51, 153, 254));

        /// <summary>
        /// Fills the background, then draws each category header and, for opened ones, its items,
        /// advancing y by the same heights as GetItemY.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (e.Graphics != null)
            {
                Graphics g = e.Graphics;
                g.FillRectangle(this.backBrush, 0, 0, this.Width, this.Height);
                int y = this.vScroll.Visible ? -this.vScroll.Value : 0;

                // One horizontal gradient from white to BackColor across the full width, shared by
                // all headers in this paint and disposed at the end.
                LinearGradientBrush lgb = new LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height), Color.White, this.BackColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                for (int i = 0; i < this.categories.Count; ++i)
                {
                    IBoxCategory category = this.categories[i];
                    this.DrawCategory(g, lgb, category, 0, y, category == this.categoryHighlight, category == this.itemHighlight);
                    y += this.categoryHeight;
                    if (category.Opened)
                    {
                        for (int j = 0; j < category.Items.Count; ++j)
                        {
                            IBoxItem item = category.Items[j];
                            this.DrawItem(g, item, 0, y, item == this.itemHighlight, item == this.itemHighlight);
                            y += this.itemHeight;
                        }
                    }
                }
                lgb.Dispose();
            }
        }

        /// <summary>
        /// A highlighted header gets only a border; otherwise it gets the gradient fill and a
        /// bottom line. Next comes the expander glyph at x=7 and then the name at 7 + 9 + 4 = 20.
        /// </summary>
        protected virtual void DrawCategory(Graphics g, LinearGradientBrush b, IBoxCategory category, int x, int y, bool highlight, bool select)
        {
            if (select)
            {
                g.FillRectangle(this.categoryHighlightBrush, x + 2, y + 1, this.Width - 4, this.categoryHeight - 2);
            }
            if (highlight)
            {
                // The extra -1 on the width is needed because DrawRectangle covers width + 1
                // pixels, which keeps the border inside the same span as the fill.
                g.DrawRectangle(this.categoryHighlightBorderPen, x + 2, y + 1, this.Width - 4 - 1, this.categoryHeight - 2);
            }
            else
            {
                g.FillRectangle(b, x + 2, y + 1, this.Width - 4, this.categoryHeight - 2 - 1);

                // A pen built from the gradient brush gives the separator line the same color ramp
                // as the header fill.
                Pen pen = new Pen(b);
                g.DrawLine(pen, 2, y + this.categoryHeight - 1, this.Width - 3, y + this.categoryHeight - 1);
                pen.Dispose();
            }

            // Opened categories show the bar-only glyph and closed ones the glyph with the added
            // vertical bar.
            g.DrawImage(category.Opened ? categoryClose : categoryOpen,
                7,
                y + (this.categoryHeight - categoryOpen.Height) / 2 + 1);

            g.DrawString(category.Name.Text, this.categoryForeFont, this.categoryForeBrush,
                7 + categoryOpen.Width + 4,
                y + (this.categoryHeight - this.categoryForeFont.Height) / 2 + 1);
        }

        /// <summary>
        /// The selection fill and the hover border cover the same rectangle. The image is drawn at
        /// x=8, vertically centered, and the text follows 2 pixels after the image, or at x=10 when
        /// there is no image.
        /// </summary>
        protected virtual void DrawItem(Graphics g, IBoxItem item, int x, int y, bool highlight, bool select)
        {
            if (select)
            {
                g.FillRectangle(this.itemHighlightBrush, x + 4, y + 1, this.Width - 7, this.itemHeight - 2);
            }
            if (highlight)
            {
                g.DrawRectangle(this.itemHighlightBorderPen, x + 4, y + 1, this.Width - 7, this.itemHeight - 2);
            }
            if (item.Image != null)
            {
                g.DrawImage(item.Image, 8, y + (this.itemHeight - item.Image.Height) / 2 + 1);
            }
            g.DrawString(item.Name.Text, this.itemForeFont, this.itemForeBrush,
                8 + (item.Image == null ? 0 : item.Image.Width) + 2,
                y + (this.itemHeight - this.itemForeFont.Height) / 2 + 2);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Only per-instance resources are released here; the static expander glyphs are shared by
        /// every Box and stay alive.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.myToolTip.Dispose();
                this.vScroll.Dispose();

                this.backBrush.Dispose();

                this.categoryForeBrush.Dispose();
                this.categoryForeFont.Dispose();
                this.categoryHighlightBrush.Dispose();
                this.categoryHighlightBorderPen.Dispose();

                this.itemForeBrush.Dispose();
                this.itemForeFont.Dispose();
                this.itemHighlightBrush.Dispose();
                this.itemHighlightBorderPen.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }

    /// <summary>
    /// A tooltip bound to one control, with 2-second delays and an 8-second display time.
    /// </summary>
    internal class MyToolTip : ToolTip
    {
        private Control c;

        /// <summary>
        /// The getter returns what ToolTip currently holds for the control, so the comparisons in
        /// OnMouseMove see the last text that was set.
        /// </summary>
        internal string ToolTipText
        {
            get { return this.GetToolTip(this.c); }
            set
            {
                // The tip is cleared first, and a null or empty value leaves it cleared.
                this.SetToolTip(this.c, string.Empty);
                if (!string.IsNullOrEmpty(value))
                {
                    this.SetToolTip(this.c, value);
                }
            }
        }

        internal MyToolTip(Control c)
        {
            this.c = c;
            this.AutomaticDelay = 2000;
            this.AutoPopDelay = 8000;
            this.InitialDelay = 2000;
            this.ReshowDelay = 2000;
        }
    }
}

/*
 * Shows one dimension's members as a scrollable, owner-drawn list and edits their enable state. A
 * mask text box and two mask buttons sit above the list, and a count and order switch sit below
 * it. Init must run first: it stores the dimension and measure, builds the Index map from display
 * rows to members through RecalcIndex, and sizes the control and its scroll bar; Init with a null
 * dimension clears it. Keys arrive from the owner through txtEdit_PreviewKeyDown and mouse input
 * arrives directly. Changes go through XorState, ApplyMask or ReorderDimension, each preceded by
 * NotifyChanges, so PreviousNavigatorState holds the state from before the first change. Paint
 * reads vScrollValue, selectedIndex and Index, which the input handlers update before calling
 * Refresh.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using CyraVex.DataEngine;
using System.Resources;

namespace CyraVex.Controls.Cube
{
    internal class DimensionPopupControl : Control
    {
        /// <summary>
        /// Set when the filter menu opens and cleared in menuFilter_Closed; the owner reads it to
        /// keep itself open while the menu is showing.
        /// </summary>
        internal bool MenuIsShow;
        /// <summary>
        /// Makes NotifyChanges record a snapshot only once; Init clears it for each new dimension.
        /// </summary>
        private bool hasChanged;
        /// <summary>
        /// True when the last key passed to txtEdit_PreviewKeyDown went unhandled, that is into the
        /// text box; it decides whether a plain Space toggles or types.
        /// </summary>
        private bool lastOperationInEditor;
        /// <summary>
        /// Null until the first change after Init, then the snapshot taken by NotifyChanges; the
        /// owner reads it when closing.
        /// </summary>
        internal CubeNavigatorItem PreviousNavigatorState;
        System.Windows.Forms.VScrollBar vScroll;
        /// <summary>
        /// Display position of the top visible row; it mirrors vScroll.Value, and paint and hit
        /// testing read this copy.
        /// </summary>
        int vScrollValue;
        DalnoVo.Controls.PromptTextBox txtEdit;
        ContextMenuStrip menuFilter;
        DimensionSpace dimension;
        MeasureSpace measure;
        /// <summary>
        /// Display position of the highlighted row, an index into Index, not a member index.
        /// </summary>
        int selectedIndex;
        /// <summary>
        /// Number of members with state 0, set by RecalcIndex; shown in the status row and used for
        /// the separator line.
        /// </summary>
        int VisibleElements;
        /// <summary>
        /// Maps display positions to member indices; only the first LoadedRows entries are valid.
        /// </summary>
        int[] Index;
        /// <summary>
        /// Display positions of a drag: where it began and the gap it would drop on.
        /// </summary>
        int draggStartElement;
        int draggCurrentElement;
        /// <summary>
        /// Row height in pixels; the mask strip, each member row and the status row all use it.
        /// </summary>
        const int ROW_SIZE = 21;
        const int BITMAP_SIZE = 21;
        /// <summary>
        /// Most member rows shown at once; it also sets LargeChange and the page step.
        /// </summary>
        int visibledRows = 11;
        Pen draggPen = new Pen(Brushes.SteelBlue, 2);
        StringFormat txtFormat = new StringFormat();
        /// <summary>
        /// Static, yet reloaded from resources by every constructor; DrawStatus skips it when null.
        /// </summary>
        static Bitmap OrderMask;

        #region Images

        /// <summary>
        /// Builds a 21 by 21 tile with a white-to-silver gradient and a check box in the given
        /// state drawn centred; the glyph is measured in the checked state whatever state is drawn.
        /// </summary>
        static Bitmap CreateSelector(System.Windows.Forms.VisualStyles.CheckBoxState state)
        {
            Bitmap bmp = new Bitmap(BITMAP_SIZE, BITMAP_SIZE);
            using (Graphics canvas = Graphics.FromImage(bmp))
            {
                Rectangle r = new Rectangle(0, 0, 21, 21);
                Brush b = new LinearGradientBrush(r, Color.White, Color.Silver, LinearGradientMode.Horizontal);
                canvas.FillRectangle(b, r);
                b.Dispose();
                Size glyph = CheckBoxRenderer.GetGlyphSize(canvas, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                CheckBoxRenderer.DrawCheckBox(canvas, new Point((BITMAP_SIZE - glyph.Width) / 2, (BITMAP_SIZE - glyph.Height) / 2), state);
            }
            return bmp;
        }
        /// <summary>
        /// The two list icons: state 0 rows show the checked box, state 1 rows the empty one.
        /// </summary>
        static Bitmap SelectedBitmap = CreateSelector(System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
        static Bitmap DisabledBitmap = CreateSelector(System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
        /// <summary>
        /// The indirect images used for states 2 and higher are the same bitmaps as the direct
        /// ones, so only the grey caption sets such rows apart.
        /// </summary>
        static Bitmap SelectedBitmapIndirect = SelectedBitmap;
        static Bitmap DisabledBitmapIndirect = DisabledBitmap;

        #region Left side of mask
        /// <summary>
        /// Builds the left end of the mask strip: the gradient over 20 columns, then a large white
        /// ellipse with a gray rim.
        /// </summary>
        static Bitmap CreateMaskLeftSide()
        {
            Bitmap bmp = new Bitmap(BITMAP_SIZE, BITMAP_SIZE);
            using (Graphics canvas = Graphics.FromImage(bmp))
            {

                Rectangle r = new Rectangle(0, 0, BITMAP_SIZE - 1, BITMAP_SIZE);
                Brush b = new LinearGradientBrush(r, Color.White, Color.Silver, LinearGradientMode.Horizontal);
                canvas.FillRectangle(b, r);
                b.Dispose();

                canvas.SmoothingMode = SmoothingMode.AntiAlias;
                // The ellipse spans x 16 to 48 and y -6 to 26, so only its left rim, from x 16 to
                // 20, lands in the bitmap as a curved edge.
                int clip = 16;
                canvas.FillEllipse(Brushes.White, clip, 10 - clip, clip * 2, clip * 2);
                canvas.DrawEllipse(Pens.DarkGray, clip, 10 - clip, clip * 2, clip * 2);
            }
            return bmp;
        }
        static Bitmap MaskLeftSide = CreateMaskLeftSide();
        #endregion
        #region Right side of mask
        /// <summary>
        /// Builds the 63-pixel right end of the strip as two 31-pixel halves that OnMouseDown
        /// treats as buttons: a checked box at x 1 with a drop-down arrow at 21, and an empty box
        /// at 32 with an arrow at 52.
        /// </summary>
        static Bitmap CreateMaskRightSide()
        {
            Bitmap bmp = new Bitmap(63, BITMAP_SIZE, PixelFormat.Format32bppRgb);
            using (Graphics canvas = Graphics.FromImage(bmp))
            {
                canvas.DrawImage(SelectedBitmap, 1, 0);
                canvas.DrawImage(DisabledBitmap, 32, 0);
                if (ComboBoxRenderer.IsSupported)
                {
                    ComboBoxRenderer.DrawDropDownButton(canvas, new Rectangle(21, -1, 11, 22), System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
                    ComboBoxRenderer.DrawDropDownButton(canvas, new Rectangle(52, -1, 11, 22), System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
                }
                else
                {
                    ControlPaint.DrawComboButton(canvas, new Rectangle(21, -1, 11, 22), ButtonState.Normal);
                    ControlPaint.DrawComboButton(canvas, new Rectangle(52, -1, 11, 22), ButtonState.Normal);
                }
                // Six one-pixel red lines draw a thick cross over the empty box in the right half,
                // at about x 38 to 46 and y 6 to 14.
                Pen dot = new Pen(Color.Red, 1);
                canvas.DrawLine(dot, 39, 6, 39 + 7, 6 + 7);
                canvas.DrawLine(dot, 39, 7, 39 + 6, 6 + 7);
                canvas.DrawLine(dot, 38, 7, 38 + 7, 6 + 8);
                canvas.DrawLine(dot, 38, 13, 38 + 7, 13 - 7);
                canvas.DrawLine(dot, 39, 13, 39 + 6, 13 - 7);
                canvas.DrawLine(dot, 39, 14, 39 + 7, 14 - 7);
            }
            return bmp;
        }
        #endregion
        static Bitmap MaskRightSize = CreateMaskRightSide();
        #endregion
        /// <summary>
        /// Static, so the chosen order holds for every instance; false lists state-0 members first,
        /// true lists members in dimension order.
        /// </summary>
        static bool DimensionOrder = false;

        internal DimensionPopupControl()
        {
            this.TabStop = false;
            // Not selectable, so focus stays in the mask text box.
            SetStyle(ControlStyles.Selectable | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick | ControlStyles.UserMouse, false);
            // Opaque with user painting, so OnPaint must cover every pixel; the double buffer
            // keeps the frequent Refresh calls from flickering.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.FixedHeight | ControlStyles.FixedWidth | ControlStyles.Opaque, true);
            txtFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
            txtFormat.Alignment = StringAlignment.Near;
            txtFormat.LineAlignment = StringAlignment.Center;
            txtFormat.Trimming = StringTrimming.None;
            txtFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;

            OrderMask = (Bitmap)CyraVex.Resources.Graphic.GetLocalImage(System.Reflection.Assembly.GetExecutingAssembly(), "sortorder.png");
            // The scroll bar and text box are child controls that Init places; the scroll bar's
            // Scroll event keeps vScrollValue in step.
            vScroll = new VScrollBar();
            vScroll.Minimum = 0;
            vScroll.Scroll += new ScrollEventHandler(VScroll);
            vScroll.Parent = this;
            txtEdit = new DalnoVo.Controls.PromptTextBox();
            txtEdit.Visible = true;
            txtEdit.AutoSize = false;
            txtEdit.WordWrap = false;
            txtEdit.BorderStyle = BorderStyle.None;
            txtEdit.PromptAlways = true;
            txtEdit.Parent = this;
        }

        /// <summary>
        /// Called by the owner for command keys before the text box sees them; true means the key
        /// was handled here and goes no further, false lets the text box take it.
        /// </summary>
        internal bool txtEdit_PreviewKeyDown(Keys keyData)
        {
            // A plain Space after a key handled here toggles the member; after typing in the
            // editor it stays a character.
            if ((keyData == (Keys.Space)) && !lastOperationInEditor)
            {
                keyData = Keys.Space | Keys.Control;
            }
            lastOperationInEditor = false;
            switch (keyData)
            {
                // Ctrl+Alt+Menu is swallowed without action.
                case (Keys.Menu | Keys.Control | Keys.Alt):
                    return true;
                // Flips bit 0 of the highlighted member's state, mapping the display position
                // through Index.
                case (Keys.Control | Keys.Space):
                    if (dimension != null)
                        XorState(Index[selectedIndex]);
                    this.Refresh();
                    return true;
                // Enter calls ApplyMask(0, 0): matching members get state 0 and the others keep
                // theirs; the mask is then selected so typing replaces it.
                case (Keys.Enter):
                    ApplyMask(0, 0);
                    txtEdit.SelectAll();
                    return true;
                // Ctrl+Enter sets state 1 on matching members, with the same scope 0.
                case (Keys.Control | Keys.Enter):
                    ApplyMask(1, 0);
                    txtEdit.SelectAll();
                    return true;

                // Home jumps to the first row; nothing repaints when already there.
                case Keys.Home:
                    if ((selectedIndex > 0) || (vScrollValue > 0))
                    {
                        vScrollValue = selectedIndex = 0;
                        vScroll.Value = selectedIndex;
                        this.Refresh();
                    }
                    return true;

                case Keys.End:
                    // selectedIndex ends at vScroll.Maximum, the last member, while the view shows
                    // the last full page.
                    if ((selectedIndex != vScroll.Maximum) || (vScrollValue < (vScroll.Maximum - vScroll.LargeChange + 1)))
                    {
                        // Example: 30 members and LargeChange 11 give Maximum 29, so the view top
                        // becomes 19 and the selection 29; with fewer members than a page the top
                        // clamps to 0.
                        selectedIndex = vScroll.Maximum - vScroll.LargeChange + 1;
                        if (selectedIndex < 0)
                        {
                            selectedIndex = 0;
                        }
                        vScrollValue = selectedIndex;
                        vScroll.Value = selectedIndex;
                        selectedIndex = vScroll.Maximum;
                        this.Refresh();
                    }
                    return true;

                case Keys.Up:
                    // If the selection is off-screen, the first press only scrolls to it;
                    // otherwise the selection moves up and the view follows when it leaves the
                    // top.
                    if (!CorrectToVisible() && (selectedIndex > 0))
                    {
                        selectedIndex--;
                        if (selectedIndex < vScrollValue)
                        {
                            vScrollValue = selectedIndex;
                        }
                        vScroll.Value = vScrollValue;
                        this.Refresh();
                    }
                    return true;

                case Keys.Down:
                    if (!CorrectToVisible() && (selectedIndex < vScroll.Maximum))
                    {
                        selectedIndex++;
                        // Example: top 0, visibledRows 11, moving from 10 to 11 gives 11 >= 11, so
                        // the top becomes 1 and row 11 is the last shown.
                        if (selectedIndex >= (vScrollValue + visibledRows))
                        {
                            vScrollValue = selectedIndex - visibledRows + 1;
                        }
                        vScroll.Value = vScrollValue;
                        this.Refresh();
                    }
                    return true;

                case Keys.PageUp:
                    if ((selectedIndex != 0) || (vScrollValue != 0))
                    {
                        // Page moves are visibledRows - 1, so one row from the previous page stays
                        // visible.
                        selectedIndex = selectedIndex - (visibledRows - 1);
                        if (selectedIndex < vScroll.Minimum)
                        {
                            selectedIndex = vScroll.Minimum;
                        }
                        if (selectedIndex < vScrollValue)
                        {
                            vScrollValue = selectedIndex;
                        }
                        else if (selectedIndex >= (vScrollValue + visibledRows))
                        {
                            // Reached only when the selection was below the view; it then becomes
                            // the top row.
                            vScrollValue = selectedIndex;
                        }
                        vScroll.Value = vScrollValue;
                        this.Refresh();
                    }
                    return true;

                case Keys.PageDown:
                    if (selectedIndex < vScroll.Maximum)
                    {
                        // Example: from 5 with top 0 the selection goes to 15, past the last shown
                        // row 10, so the top becomes 5 and row 15 sits at the bottom.
                        selectedIndex = selectedIndex + (visibledRows - 1);
                        if (selectedIndex > vScroll.Maximum)
                        {
                            selectedIndex = vScroll.Maximum;
                        }
                        if (selectedIndex < vScrollValue)
                        {
                            vScrollValue = selectedIndex;
                        }
                        else if (selectedIndex >= (vScrollValue + visibledRows))
                        {
                            vScrollValue = selectedIndex - visibledRows + 1;
                        }
                        vScroll.Value = vScrollValue;
                        this.Refresh();
                    }
                    return true;
            }
            // Any key not handled here goes to the text box, so the next plain Space is typed into
            // the mask.
            lastOperationInEditor = true;
            return false;
        }

        /// <summary>
        /// Runs however the menu closes, with an item picked or not: MenuIsShow is cleared first so
        /// the owner no longer cancels its closing, then the parent is hidden.
        /// </summary>
        void menuFilter_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            MenuIsShow = false;
            Parent.Visible = false;
        }

        /// <summary>
        /// The menu's Tag holds the clicked half and the item's Tag a scope from 0 to 2; in
        /// ApplyMask's parameter order the half becomes the state to set and the item tag the
        /// scope.
        /// </summary>
        void menuFilter_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            int space = (int)menuFilter.Tag;
            int state = (int)e.ClickedItem.Tag;
            ApplyMask(space, state);
        }

        /// <summary>
        /// Releases the scroll bar and the drawing objects and drops the dimension and measure
        /// references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dimension = null;
                measure = null;
                vScroll.Dispose();
                if (txtFormat != null)
                {
                    txtFormat.Dispose();
                }
                if (draggPen != null)
                {
                    draggPen.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// User scrolling only moves the view; selectedIndex is left alone, so it may end up
        /// off-screen until CorrectToVisible handles the next arrow key.
        /// </summary>
        void VScroll(object sender, ScrollEventArgs e)
        {
            if (vScrollValue != e.NewValue)
            {
                vScrollValue = e.NewValue;
                Refresh();
            }
        }

        /// <summary>
        /// Paints the mask strip: the rounded left end, the two buttons at the right edge, white
        /// between them for the text box, and a gray line along its bottom at y 20.
        /// </summary>
        void DrawMask(Graphics canvas)
        {
            canvas.DrawImage(MaskLeftSide, 0, 0);
            canvas.DrawImage(MaskRightSize, Width - MaskRightSize.Width, 0);
            canvas.FillRectangle(Brushes.White, 21, 0, Width - MaskRightSize.Width - 21, 20);
            canvas.DrawLine(Pens.DimGray, 21, 20, Width, 20);
        }
        /// <summary>
        /// Paints the bottom row: the order icon, a divider at x 21, and the count of state-0
        /// members out of all loaded members.
        /// </summary>
        void DrawStatus(Graphics canvas)
        {
            const int h = 21;
            int y = this.Height - h;
            canvas.FillRectangle(SystemBrushes.Control, 0, y, Width, h);
            if (OrderMask != null)
            {
                canvas.DrawImage(OrderMask, 4, y + 3);
            }
            canvas.DrawLine(Pens.Black, SelectedBitmap.Width, y, SelectedBitmap.Width, y + h);
            // In filter order a translucent red cross is drawn over the order icon.
            if (!DimensionOrder)
            {
                Pen p = new Pen(Color.FromArgb(110, Color.Red), 5);
                canvas.DrawLine(p, 4, y + 3, 18, y + 17);
                canvas.DrawLine(p, 4, y + 17, 18, y + 3);
            }

            // The text starts 3 pixels right of the divider and is centred vertically in the
            // 21-pixel row.
            canvas.DrawString(
                string.Format("{0} of {1}", VisibleElements, dimension.LoadedRows),
                Font, Brushes.Black,
                SelectedBitmap.Width + 3, y + (int)((h - Font.Height) * 0.5));
            // Continues the icon column's divider from under the mask strip to the bottom, then
            // draws the line along the top of the status row.
            canvas.DrawLine(Pens.DimGray, 21, h, 21, this.Height);
            canvas.DrawLine(Pens.DimGray, 0, this.Height - 21, this.Width, this.Height - 21);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (dimension != null)
            {
                Graphics canvas = e.Graphics;
                DrawMask(canvas);
                // r is the icon cell in the left column and r_txt the caption cell; both start
                // under the mask strip and move down one row per loop.
                Rectangle r = new Rectangle(0, ROW_SIZE, ROW_SIZE, ROW_SIZE);
                // The caption cell stops short of the scroll bar when it is shown.
                Rectangle r_txt = new Rectangle(ROW_SIZE + 1, ROW_SIZE, Width - ROW_SIZE - (vScroll.Visible ? vScroll.Width : 0), ROW_SIZE);
                int i;
                int count = this.visibledRows;
                int idx = vScrollValue;
                for (i = 0; i < count; i++)
                {
                    Brush bgr = (idx == selectedIndex) ? Brushes.LightSteelBlue : Brushes.White;
                    canvas.FillRectangle(bgr, r_txt);
                    int realIndex = Index[idx];
                    // The value-2 bit of the state greys the caption, and the whole value picks
                    // the icon.
                    int status = dimension.GetDisableState(realIndex);
                    canvas.DrawString(dimension.Caption[realIndex], Font, (status & 2) == 2 ? Brushes.DarkGray : Brushes.Black, r_txt, txtFormat);
                    Bitmap img;
                    switch (status)
                    {
                        case 0: img = SelectedBitmap; break;
                        case 1: img = DisabledBitmap; break;
                        case 2: img = SelectedBitmapIndirect; break;
                        default: img = DisabledBitmapIndirect; break;
                    }
                    canvas.DrawImage(img, r);
                    // In filter order a double line separates visible members from the rest.
                    if (!DimensionOrder && (VisibleElements == idx))
                    {
                        canvas.DrawLine(Pens.Black, 0, r.Y - 1, this.Width, r.Y - 1);
                        canvas.DrawLine(Pens.Black, 0, r.Y + 1, this.Width, r.Y + 1);
                    }
                    r_txt.Y += ROW_SIZE;
                    r.Y += ROW_SIZE;
                    // Dragging starts only above member 0, so draggStartElement 0 also means no
                    // drag.
                    if ((draggStartElement > 0) && (draggCurrentElement == idx))
                    {
                        canvas.DrawLine(draggPen, r_txt.X, r_txt.Y - 1, this.Width, r_txt.Y - 1);
                    }
                    // Stops before the status row when the list is short: with 3 members the
                    // height is 105 and the status row starts at 84, so the loop breaks after the
                    // third row at y 63.
                    if (r_txt.Top >= this.Height - ROW_SIZE)
                    {
                        break;
                    }
                    idx++;
                }
                DrawStatus(canvas);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Index maps display rows to member indices. Members with state 0 fill from the front, the
        /// others from the back, and VisibleElements counts the first group.
        /// </summary>
        void RecalcIndex()
        {
            // Does nothing without a dimension.
            if (dimension != null)
            {
                int i = 0;
                int iMax = dimension.LoadedRows;
                for (int j = 0; j < dimension.LoadedRows; j++)
                {
                    if (dimension.GetDisableState(j) == 0)
                    {
                        Index[i++] = j;
                    }
                    else
                    {
                        Index[--iMax] = j;
                    }
                }
                VisibleElements = i;
                i = dimension.LoadedRows;
                // VisibleElements is counted in both orders, but in dimension order Index becomes
                // the identity, dropping the grouping.
                if (DimensionOrder)
                {
                    for (int j = 0; j < i; j++)
                    {
                        Index[j] = j;
                    }
                }
                else
                {
                    // Members with a nonzero state were stored back to front, so the tail is
                    // reversed to restore ascending order.
                    while (--i > iMax)
                    {
                        // Example: states 0,1,0,1,1 give 0,2 at the front and 4,3,1 in slots 2 to
                        // 4; the swaps turn the tail into 1,3,4.
                        int t = Index[i];
                        Index[i] = Index[iMax];
                        Index[iMax++] = t;
                    }
                }
                // Any recalculation resets the selection and scroll to the top.
                this.selectedIndex = 0;
                this.vScrollValue = 0;
                vScroll.Value = 0;
            }
        }

        /// <summary>
        /// Binds the control to a dimension and measure and fits its size, treating the width
        /// passed in as a minimum; a null dimension only resets selection, drag and change
        /// tracking.
        /// </summary>
        internal void Init(DimensionSpace dimension, MeasureSpace measure, int width)
        {
            hasChanged = false;
            selectedIndex = 0;
            draggStartElement = 0;
            draggCurrentElement = 0;
            this.measure = measure;
            this.dimension = dimension;
            if (dimension == null)
            {
                return;
            }
            // The Index buffer is reused and only grown, so it may be longer than LoadedRows.
            if ((Index == null) || (dimension.LoadedRows > Index.Length))
            {
                Index = new int[dimension.LoadedRows];
            }
            RecalcIndex();
            int max = 36;
            // The longest caption, counting from member 1 with at least 36 and at most 86
            // characters, widens the panel at about 5.25 pixels per character plus 38: 86
            // characters gives 489.
            for (int i = 1; i < dimension.LoadedRows; i++)
            {
                if (dimension.Caption[i].Length > max)
                {
                    max = dimension.Caption[i].Length;
                }
            }
            if (max > 86)
            {
                max = 86;
            }
            // Example: a longest caption of 36 or fewer characters gives 38 + 189 = 227 pixels;
            // the result can only widen the requested width.
            max = 38 + (int)(max * 5.25);
            if (max > width)
            {
                width = max;
            }
            txtEdit.Text = string.Empty;
            txtEdit.PromptText = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "maskDim");
            this.Width = width;
            if (dimension != null)
            {
                // With no loaded members the dimension is dropped, so OnPaint and ApplyMask skip
                // their work.
                if (dimension.LoadedRows <= 0)
                {
                    this.dimension = null;
                    return;
                }
                vScroll.Value = 0;
                vScrollValue = 0;
                // The height is the member rows plus the mask row and the status row; 11 rows give
                // 13 * 21 = 273.
                int diff = dimension.LoadedRows - visibledRows;
                // When all members fit, the scroll bar is hidden and the height shrinks to the
                // members: 5 members give 7 * 21 = 147.
                if (diff <= 0)
                {
                    vScroll.Visible = false;
                    vScroll.LargeChange = visibledRows;
                    vScroll.Maximum = dimension.LoadedRows - 1;
                    this.Height = (dimension.LoadedRows + 2) * ROW_SIZE;
                }
                else
                {
                    vScroll.LargeChange = visibledRows;
                    // With LargeChange equal to visibledRows, Maximum is LoadedRows - 1, so the
                    // thumb reaches the last member.
                    vScroll.Maximum = diff + visibledRows - 1;
                    vScroll.Visible = true;
                    this.Height = (visibledRows + 2) * ROW_SIZE;
                }
            }
            // The scroll bar keeps its own width and fills the right edge between the mask strip
            // and the status row.
            vScroll.SetBounds(this.Width - vScroll.Width, ROW_SIZE, 0, this.Height - ROW_SIZE - ROW_SIZE, BoundsSpecified.Y | BoundsSpecified.X | BoundsSpecified.Height);
            // The text box starts at x 23 and ends 73 pixels from the right edge, clear of the
            // 63-pixel buttons.
            txtEdit.SetBounds(ROW_SIZE + 2, 3, width - 96, 16);
        }

        /// <summary>
        /// Returns true when it had to scroll, so the arrow key that called it does not also move
        /// the selection.
        /// </summary>
        bool CorrectToVisible()
        {
            // When the selection has scrolled out of view, the view is recentred on it and this
            // key press only does that.
            if ((selectedIndex < vScrollValue) || (selectedIndex > (vScrollValue + visibledRows)))
            {
                vScrollValue = (selectedIndex - (visibledRows >> 1));
                // Example: selection 40 with 60 members (Maximum 59) puts the top at 40 - 5 = 35;
                // near the end it clamps to the last page, and near the start to 0.
                if ((vScrollValue + visibledRows) > vScroll.Maximum)
                {
                    vScrollValue = vScroll.Maximum - visibledRows + 1;
                }
                if (vScrollValue < 0)
                {
                    vScrollValue = 0;
                }
                vScroll.Value = vScrollValue;
                this.Refresh();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits the control into three zones by y: the mask strip, the status row and the list
        /// between them.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Row 0 is the mask strip, so list rows start at -1 + 1; index below 0 means a click
            // in the mask strip.
            int index = e.Y / ROW_SIZE - 1;
            if (index < 0)
            {
                // x is measured from the left edge of the right-hand mask image; each half, 31
                // pixels wide, is one scope.
                int x = e.X - (this.Width - MaskRightSize.Width);
                if (x >= 0)
                {
                    // применяем фильтр
                    int w = MaskRightSize.Width >> 1;
                    // space is 0 for the left half and 1 for the right half; the first ROW_SIZE
                    // pixels of a half apply at once, the rest opens the menu.
                    int space = x / w;
                    x -= (space) * w;
                    if (x > ROW_SIZE)
                    {
                        MenuIsShow = true;
                        if (menuFilter == null)
                        {
                            menuFilter = new ContextMenuStrip();
                            menuFilter.Closed += new ToolStripDropDownClosedEventHandler(menuFilter_Closed);
                            menuFilter.ItemClicked += new ToolStripItemClickedEventHandler(menuFilter_ItemClicked);
                            // Item tags are the scopes handed to ApplyMask: 0 takes every member,
                            // 1 those without the value-2 bit, 2 those used by enabled measure
                            // rows.
                            menuFilter.Items.Add(new ToolStripMenuItem() { Tag = 0 });
                            menuFilter.Items.Add(new ToolStripSeparator());
                            menuFilter.Items.Add(new ToolStripMenuItem() { Tag = 1 });
                            menuFilter.Items.Add(new ToolStripMenuItem() { Tag = 2 });

                        }
                        // Captions are read from localized resources each time the menu opens.
                        menuFilter.Items[0].Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Filter0");
                        menuFilter.Items[2].Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Filter1");
                        menuFilter.Items[3].Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "Filter2");
                        // Remembers which half opened the menu, for menuFilter_ItemClicked.
                        menuFilter.Tag = space;
                        // The menu's right edge is placed at the end of the clicked half, so it
                        // opens under that drop-down button.
                        menuFilter.Show(this, new Point(this.Width + w * (space - 1), 21), ToolStripDropDownDirection.BelowLeft);
                    }
                    else
                    {
                        // показать
                        ApplyMask(space, 0);
                    }
                    return;
                }
            }
            else if (e.Y >= (this.Height - ROW_SIZE - 2))
            {
                // A click on the order icon in the status row switches between dimension order and
                // filter order, both shared by every panel.
                if (e.X < 20)
                {
                    DimensionOrder = !DimensionOrder;
                    RecalcIndex();
                    this.Refresh();
                    return;
                }
            }
            else
            {
                // The clicked row becomes the selection; the value is a display position, so it
                // goes through Index wherever a member is needed.
                selectedIndex = index + vScrollValue;
                // Drag reordering is possible only in dimension order, where Index is the
                // identity.
                if (DimensionOrder && (selectedIndex > 0))
                {
                    draggCurrentElement = draggStartElement = selectedIndex;
                }
                this.Refresh();
            }
        }

        /// <summary>
        /// Moves the drop gap while a drag is under way, only between the top edge and the status
        /// row.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (DimensionOrder && (draggStartElement > 0) && (e.Y > 0) && (e.Y < (this.Height - ROW_SIZE)))
            {
                // A half-row offset puts the drop line at the gap nearest the cursor.
                int value = ((e.Y - (ROW_SIZE >> 1)) / ROW_SIZE) + vScrollValue - 1;
                // Example with top 0: y 50 gives 40 / 21 - 1 = 0, the gap under row 0 at y 42; y
                // 60 gives 1, the gap under row 1.
                if (draggCurrentElement != value)
                {
                    draggCurrentElement = value;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Ends a drag by reordering, or, without a drag, toggles the selected member when the
        /// release falls in the icon column of the list.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (DimensionOrder && (draggCurrentElement != draggStartElement) && (draggStartElement > 0))
            {
                // When dropping upward, the target moves down by one, since the line is drawn
                // under the row.
                if (draggCurrentElement < draggStartElement)
                {
                    draggCurrentElement++;
                }
                // A drop onto its own place or onto position 0 is ignored.
                if ((draggCurrentElement != draggStartElement) && (draggCurrentElement > 0))
                {
                    NotifyChanges();
                    selectedIndex = draggCurrentElement;
                    // NotifyChanges ran just above, so the snapshot holds the order before the
                    // move; in dimension order Index is the identity, so these are member indices.
                    dimension.ReorderDimension(Index[draggStartElement], Index[draggCurrentElement]);
                }
            }
            else if ((selectedIndex >= 0) && (e.X > 0) && (e.X < ROW_SIZE) && (e.Y >= ROW_SIZE) && (e.Y < (this.Height - ROW_SIZE - 2)))
            {
                XorState(Index[selectedIndex]);
            }
            // Any release ends the drag, and the repaint removes the drop line.
            draggStartElement = 0;
            this.Refresh();
        }

        /// <summary>
        /// NotifyChanges runs first so the snapshot records the state before the flip; only bit 0
        /// changes, so the value-2 bit is kept.
        /// </summary>
        void XorState(int objectIndex)
        {
            NotifyChanges();
            dimension.SetDisableState(objectIndex, (dimension.GetDisableState(objectIndex) ^ 1));
        }

        /// <summary>
        /// The first argument is passed as the scope and the second as the state; ApplyMask(1, 0)
        /// sets state 1 with scope 0.
        /// </summary>
        void ApplyMask(int state, int space)
        {
            if (dimension != null)
            {
                NotifyChanges();
                // allCells marks members that take part: 1 means tested against the mask, 0 forces
                // state 1.
                byte[] allCells = new byte[dimension.LoadedRows];
                switch (space)
                {
                    case 0: // current
                        for (int i = 0; i < dimension.LoadedRows; i++)
                        {
                            allCells[i] = 1;
                        }
                        break;
                    // Scope 1 marks members whose state lacks the value-2 bit.
                    case 1: // enabled
                        for (int i = 0; i < dimension.LoadedRows; i++)
                        {
                            if ((dimension.GetDisableState(i) & 2) == 0)
                            {
                                allCells[i] = 1;
                            }
                        }
                        break;
                    // Scope 2 needs a measure column that refers to this dimension; without one it
                    // returns before any state changes.
                    case 2: // all
                        if (measure == null)
                        {
                            return;
                        }
                        int[] _assocTable = null;
                        // The first column whose ReferenceSpace is this dimension supplies, for
                        // each measure row, the member that row refers to.
                        for (int i = 0; i < measure.LoadedColumns; i++)
                        {
                            if (measure.Columns[i].ReferenceSpace == dimension)
                            {
                                _assocTable = measure.Columns[i].integerData;
                                break;
                            }
                        }
                        if (_assocTable == null)
                        {
                            return;
                        }
                        // Only members referenced by enabled measure rows are marked, via the
                        // column that points at this dimension.
                        for (int i = 0; i < measure.EnabledRows; i++)
                        {
                            // measure.Index lists the enabled measure rows; each one's referenced
                            // member is marked, and a member referenced twice is simply marked
                            // again.
                            allCells[_assocTable[measure.Index[i]]] = 1;
                        }
                        break;
                }

                // For scope above 0, members not matching the mask get the opposite state; with
                // scope 0 they keep their state.
                int reversedState = state == 0 ? 1 : 0;
                string masked = txtEdit.Text;
                // Wildcards turn the mask into an anchored, case-insensitive pattern: "a*b?"
                // becomes ^a.*b.$. Without wildcards it is a substring search, and an empty mask
                // matches every caption.
                if (masked.Contains("*") || masked.Contains("?"))
                {
                    // Escaping first keeps every other regex character literal; only the escaped ?
                    // and * are turned back into wildcards.
                    masked = System.Text.RegularExpressions.Regex.Escape(masked);
                    masked = masked.Replace("\\?", ".");
                    masked = masked.Replace("\\*", ".*");
                    System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("^" + masked + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    for (int i = 0; i < dimension.LoadedRows; i++)
                    {
                        if (allCells[i] == 0)
                        {
                            dimension.SetDisableState(i, 1);
                            continue;
                        }
                        if (rx.IsMatch(dimension.Caption[i]))
                        {
                            dimension.SetDisableState(i, state);
                        }
                        else if (space > 0)
                        {
                            // Example: state 0 with scope 1 sets matches to 0 and every other
                            // scoped member to 1.
                            dimension.SetDisableState(i, reversedState);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < dimension.LoadedRows; i++)
                    {
                        if (allCells[i] == 0)
                        {
                            dimension.SetDisableState(i, 1);
                            continue;
                        }
                        if (dimension.Caption[i].IndexOf(masked, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            dimension.SetDisableState(i, state);
                        }
                        else if (space > 0)
                        {
                            dimension.SetDisableState(i, reversedState);
                        }
                    }
                }
                // Rebuilds Index so the changed members regroup at once.
                RecalcIndex();
                this.Refresh();
            }
        }

        /// <summary>
        /// Scrolls the view only; selectedIndex stays put, and CorrectToVisible brings it back into
        /// view on the next arrow key.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // One wheel notch of 120 scrolls 6 rows.
            vScrollValue -= (e.Delta / 20);
            if (vScrollValue < 0)
            {
                vScrollValue = 0;
            }
            // The top is clamped to the last full page: with Maximum 29 and LargeChange 11 it
            // stops at 19.
            if ((vScrollValue + vScroll.LargeChange) > vScroll.Maximum)
            {
                this.vScrollValue = vScroll.Maximum - vScroll.LargeChange + 1;
            }
            if (vScroll.Value != vScrollValue)
            {
                // The drag target moves with the scroll so it stays on the same member.
                this.draggCurrentElement += vScrollValue - vScroll.Value;
                this.vScroll.Value = vScrollValue;
                this.Refresh();
            }
        }

        /// <summary>
        /// Focuses the mask text box; the owner calls it right after showing, so typing goes into
        /// the mask.
        /// </summary>
        internal void SetFocus()
        {
            txtEdit.Focus();
        }
        /// <summary>
        /// Only the state before the first change is recorded, so one undo step restores the state
        /// from when the panel opened.
        /// </summary>
        void NotifyChanges()
        {
            if (!hasChanged)
            {
                // Every caller runs this before changing the dimension, so the snapshot captures
                // the filter state from before the change.
                PreviousNavigatorState = new CubeNavigatorItem(CubeNavigatorItemEnum.DimensionFilter);
                PreviousNavigatorState.Add(dimension);
            }
            hasChanged = true;
        }
    }
}

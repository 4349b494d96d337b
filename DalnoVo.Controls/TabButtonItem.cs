/*
 * Provides a self-painted header button. Its background is two stacked vertical gradients, with
 * colours chosen by state in the order pressed, active, hovered, default. An optional image is
 * centred in a left square whose side equals the height, the text is drawn to the right of that
 * square, and an optional frame goes around the edge. Mouse handlers keep Down and Hover current
 * and repaint immediately. Active is changed only from outside, for example by TabButtonControl.
 * The item stores a content Control for the owner to position, and disposing the item also
 * disposes that control and the image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace DalnoVo.Controls
{
    public class TabButtonItem : Control
    {
        #region Members//========================

        /// <summary>
        /// Drawn inside the left square whose side is Height; disposed together with this item.
        /// </summary>
        private Image image;
        /// <summary>
        /// Content shown below this header by the owner; this class only stores it and disposes it.
        /// </summary>
        private Control control;
        private TabButtonColorScheme colorScheme;
        private bool active;
        private bool down;
        private bool hover;

        /// <summary>
        /// Reused on every paint: text is left-aligned and vertically centred.
        /// </summary>
        private StringFormat sf;
        /// <summary>
        /// A null value means no frame is drawn; this class never disposes the pen.
        /// </summary>
        private Pen framePen;

        #endregion //Members

        #region Properties//====================

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
            }            
        }

        public Control Control
        {
            get { return control; }
            set { control = value; }
        }

        public TabButtonColorScheme ColorScheme
        {
            get { return colorScheme; }
            set { colorScheme = value; }
        }

        /// <summary>
        /// These setters only store the value; the caller must Refresh or Invalidate to see the
        /// change.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
            }
        }

        public bool Down
        {
            get { return down; }
            set
            {
                down = value;
            }
        }

        public bool Hover
        {
            get { return hover; }
            set
            {
                hover = value;
            }
        }

        #endregion  //Properties

        #region Ctor//========================

        public TabButtonItem()
        {
            // Opaque with AllPaintingInWmPaint skips background erasing, so OnPaint must cover
            // every pixel, which the two gradient fills do; double buffering prevents flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable |
                ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            
            // OnPaint reads the scheme without a null check, so it must stay non-null.
            colorScheme = TabButtonColorSchemes.BlueOrange;
            ForeColor = Color.Black;
            // Pixel units keep the text 11px regardless of display scaling; 24 is the default
            // header height used in layout.
            Font = new Font("Tahoma", 11, FontStyle.Bold, GraphicsUnit.Pixel);
            Height = 24;
        }

        /// <param name="control"></param>
        /// <param name="text"></param>
        public TabButtonItem(Control control, string text)
            : this()
        {
            // The chained default constructor has already set styles, font, scheme and height
            // before these values are applied.
            Control = control;
            Text = text;
        }

        /// <param name="control"></param>
        /// <param name="text"></param>
        /// <param name="image"></param>
        public TabButtonItem(Control control, string text, Image image)
            : this()
        {
            Control = control;
            Text = text;
            Image = image;
        }


        #endregion  //Ctor

        #region Methods//=======================

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            if (g != null)
            {
                Color c0, c1, c2, c3;
                // Precedence is Down, then Active, then Hover, then default, so a pressed active
                // item shows the Down colours.
                if (Down)
                {
                    c0 = colorScheme.DownTopFromColor;
                    c1 = colorScheme.DownTopToColor;
                    c2 = colorScheme.DownBottomFromColor;
                    c3 = colorScheme.DownBottomToColor;
                }
                else if (Active)
                {
                    c0 = colorScheme.ActiveTopFromColor;
                    c1 = colorScheme.ActiveTopToColor;
                    c2 = colorScheme.ActiveBottomFromColor;
                    c3 = colorScheme.ActiveBottomToColor;
                }
                else if (Hover)
                {
                    c0 = colorScheme.HoverTopFromColor;
                    c1 = colorScheme.HoverTopToColor;
                    c2 = colorScheme.HoverBottomFromColor;
                    c3 = colorScheme.HoverBottomToColor;
                }
                else 
                {
                    c0 = colorScheme.DefaultTopFromColor;
                    c1 = colorScheme.DefaultTopToColor;
                    c2 = colorScheme.DefaultBottomFromColor;
                    c3 = colorScheme.DefaultBottomToColor;
                }

                // Example: with Height 24 the top band covers rows 0 to 8 (24*0.4 truncates to 9)
                // and the bottom band covers rows 9 to 23. Each brush rectangle starts one pixel
                // above its band, which keeps the filled rows away from the brush's starting edge.
                int topLen = (int)(Height * 0.4f);
                using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, -1, Width, topLen + 1),
                    c0, c1, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    g.FillRectangle(b, new Rectangle(0, 0, Width, topLen));
                }
                using (Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, topLen - 1, Width, Height - topLen + 1),
                    c2, c3, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    g.FillRectangle(b, new Rectangle(0, topLen, Width, Height - topLen));
                }
                // Example: a 16x16 image in a 24px header is drawn at (4,4); a larger image stays
                // anchored at 0,0 and is clipped to the square.
                if (Image != null)
                {
                    g.SetClip(new Rectangle(0, 0, Height, Height));
                    Size imSize = Image.Size;
                    Point imPoint = new Point(0, 0);
                    if (imSize.Width < Height)
                    {
                        imPoint.X += (Height - imSize.Width) / 2;
                    }
                    if (imSize.Height < Height)
                    {
                        imPoint.Y += (Height - imSize.Height) / 2;
                    }
                    g.DrawImage(Image, imPoint);
                    g.ResetClip();
                }
                if (!string.IsNullOrEmpty(Text))
                {
                    using (Brush b = new SolidBrush(ForeColor))
                    {
                        // The text area always starts at x=Height, leaving the image square empty
                        // even when no image is set.
                        g.DrawString(Text, Font, b, new Rectangle(Height, 0, Width - Height, Height), sf);
                    }
                }
                if (framePen != null)
                {
                    g.DrawRectangle(framePen, 0,0, Width-1, Height-1);
                }
            }
        }

        /// <summary>
        /// Only the pressed look is updated here; the owner reacts to the MouseUp that the base
        /// raises after release.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Down)
            {
                Down = true;
                Refresh();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Down is cleared and repainted before base.OnMouseUp raises MouseUp, so the owner's
            // handler runs after the item has already drawn its released state.
            if (Down)
            {
                Down = false;
                Refresh();
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            Cursor = Cursors.Hand;
            // An active header gets no hover highlight.
            if (!Down && !Active)
            {
                Hover = true;
                Refresh();
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Cursor = Cursors.Default;
            // Leaving clears both Down and Hover, so dragging a press outside the item removes its
            // pressed look.
            if (Hover || Down)
            {
                Down = false;
                Hover = false;
                Refresh();
            }
            base.OnMouseLeave(e);
        }


        #endregion //Methods

        #region Dispose//========================

        /// <summary>
        /// Image and control are disposed even when the caller supplied them, so they cannot be
        /// reused after this item is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (control != null)
                {
                    control.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion //Dispose

        /// <summary>
        /// Returns Text, so list displays and debugging show the caption.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        public Pen FramePen
        {
            get
            {
                return framePen;
            }
            set
            {
                framePen = value;
            }
        }
    }
}

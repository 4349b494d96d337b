/*
 * Draws a list box whose rows are 40 pixels tall, each with a bold italic title line above a
 * description line, and can draw an Apply push button inside the selected row. OnDrawItem paints
 * every row itself. When it draws the last item, it stores that row's bottom edge in upperCorner
 * and fills the rest of the control white. WndProc skips background erasing and uses upperCorner
 * to repaint that blank area when the frame is redrawn. OnMouseDown tests clicks against the
 * button rectangle saved by the latest draw. DoubleLineItem holds the title, description and image
 * index for one row.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms.VisualStyles;

namespace CyraVex.Designer.ExternalDataSpace.Controls {
    internal class DoubleLineListBox : ListBox {
        /// <summary>
        /// Bottom edge of the last drawn row, written by OnDrawItem and read by WndProc; it stays 0
        /// until the last item has been drawn.
        /// </summary>
        private int upperCorner = 0;

        internal delegate void DoubleClickItemDelegate(int item);

        private Font mainFont = new Font("Arial", 10, FontStyle.Bold | FontStyle.Italic);
        private Brush mainBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// Read only while drawing and on mouse down, so the list must be repainted after changing
        /// it for the button to appear or vanish.
        /// </summary>
        public bool ApplyButtonVisible = false; // control visible of button - use after diplay or hide popup
        /// <summary>
        /// Assigned only when a selected row is drawn with the button visible; before that it is an
        /// empty rectangle, so OnMouseDown never matches it.
        /// </summary>
        private Rectangle applyButtonRect;
        private StringFormat applyButtonFormat;
        private PushButtonState applyButtonState = PushButtonState.Normal;
        private string applyButtonText = "Apply";
        /// <summary>
        /// Used until ApplyButtonText is set; the setter then replaces it with the measured text
        /// width.
        /// </summary>
        private int applyButtonWidth = 60;

        internal string ApplyButtonText {
            get {
                return applyButtonText;
            }
            set {
                // The width is measured with the Font current at assignment plus 16 pixels; a
                // later Font change leaves it as it was.
                applyButtonText = value;

                // Button is with - 16px see DrawItemEventArgs
                applyButtonWidth = TextRenderer.MeasureText(applyButtonText, Font).Width + 16;
            }
        }

        /// <summary>Create new instance of DoubleLineListBox</summary>
        public DoubleLineListBox() {
            // Owner drawing at a fixed height puts all painting in OnDrawItem; 40 pixels fits the
            // title at Y+2 and the description at Y+22.
            DrawMode = DrawMode.OwnerDrawFixed;
            // mono hax
            SetStyle(ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.AllPaintingInWmPaint, true);
            ItemHeight = 40;

            applyButtonFormat = new StringFormat();
            applyButtonFormat.Alignment = StringAlignment.Center;
            applyButtonFormat.LineAlignment = StringAlignment.Center;
        }


        /// <summary>Remove default ForeColor change and make new SolidBrush</summary>
        protected override void OnForeColorChanged(System.EventArgs e) {
            base.OnForeColorChanged(e);
            mainBrush.Dispose();
            mainBrush = new SolidBrush(ForeColor);
        }

        /// <summary>Skip background erasing and redraw the area below the items</summary>
        /// <param name="m">Raw win32 message</param>
        protected override void WndProc(ref Message m) {
            switch (m.Msg) {
                // Erasing is skipped because OnDrawItem fills each row and the space below them,
                // and the control is marked Opaque.
                case 0x0014:    // WM_ERASEBKGND - skipped
                    break;

                case 0x085:     // Redraw non-client area
                    // Unless wParam is 1, the area from two pixels above upperCorner down to the
                    // bottom is invalidated, without child controls.
                    if ((int)m.WParam != 1) {
                        Rectangle rect = new Rectangle(0, upperCorner - 2, Width, Height - upperCorner);
                        Invalidate(rect, false);
                    }
                    goto default;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }



        /// <summary>Perform drawing items with two lines - full repaint, all colors set manualy</summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawItemEventArgs e) {
            // Prevent draw on invalid rect size
            if (Width <= 0) return;

            int index = e.Index;
            Graphics window = e.Graphics;

            // e.Index is -1 when there is no item to draw, so nothing but the trailing fill below
            // can run.
            if (index >= 0 && Items.Count > 0) {
                Brush DescBrush;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                    using(Brush background = new LinearGradientBrush(e.Bounds, Color.Orange, Color.White, 0f)) {
                        window.FillRectangle(background, e.Bounds);
                    }
                    DescBrush = Brushes.Black;
                } else {
                    window.FillRectangle(Brushes.White, e.Bounds);
                    DescBrush = Brushes.Gray;
                }

                window.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                DoubleLineItem item = Items[index] as DoubleLineItem;
                int leftCorner = e.Bounds.X + 4;

                if (item != null && item.ImageIndex > 0) {
                    leftCorner += 32;
                }

                // item comes from an as-cast; an entry that is not a DoubleLineItem is drawn by its
                // text only.
                window.DrawString(item != null ? item.Title : Items[index].ToString(), mainFont, mainBrush, leftCorner, e.Bounds.Y + 2);

                if (item != null) {
                    window.DrawString(item.Description, this.Font, DescBrush, leftCorner + 4, e.Bounds.Y + 22);
                }

                if (ApplyButtonVisible && (e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                    // Example: a row ending at Right 300 and Bottom 80 with width 60 gives a
                    // button at X 241, Y 59, 60 by 21, in the row's bottom-right corner.
                    applyButtonRect = new Rectangle(e.Bounds.Right - applyButtonWidth + 1, e.Bounds.Bottom - 21, applyButtonWidth, 21);
                    ButtonRenderer.DrawButton(window, applyButtonRect, applyButtonState);
                    window.DrawString(ApplyButtonText, this.Font, Brushes.Black, applyButtonRect, applyButtonFormat);
                }
            }

            // Only the last item's draw fills the leftover area, so the area stays stale until
            // that row is painted.
            if (e.Index + 1 == Items.Count) {
                upperCorner = e.Bounds.Bottom;
                window.FillRectangle(Brushes.White, 0, upperCorner, Width, Height - upperCorner);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            if (ApplyButtonVisible) {
                // A press on the button repaints at once; a press elsewhere resets the state
                // without a repaint.
                if (applyButtonRect.Contains(e.Location)) {
                    applyButtonState = PushButtonState.Pressed;
                    Refresh();
                } else {
                    applyButtonState = PushButtonState.Normal;
                }
            }

            base.OnMouseDown(e);
        }
    }

    internal class DoubleLineItem {
        private string item;
        private string description;
        /// <summary>
        /// Stays 0 with the two-argument constructor, so those rows get no image offset.
        /// </summary>
        internal int ImageIndex;

        internal DoubleLineItem(string item, string description) {
            this.item = item;
            this.description = description;
        }

        internal DoubleLineItem(string item, string description, int imageIndex) {
            this.item = item;
            this.description = description;
            this.ImageIndex = imageIndex;
        }

        /// <summary>
        /// Returns the same field as Title.
        /// </summary>
        public override string ToString() {
            return item;
        }

        internal virtual string Title {
            get {
                return item;
            }
            set {
                item = value;
            }
        }

        internal virtual string Description {
            get {
                return description;
            }
            set {
                description = value;
            }
        }
    }
}

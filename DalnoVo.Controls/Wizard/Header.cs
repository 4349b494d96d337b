/*
 * Paints the wizard header itself: a white background, the image right-aligned and centred
 * vertically, the title and description to the left of it, and a dark line along the bottom edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalnoVo.Controls.Wizard
{
    /// <summary>
    /// The band above a wizard's pages: a bold title, a description under it and an image on the
    /// right.
    /// </summary>
    public class Header : Control
    {
        string title, description;
        Image image;

        public Header()
        {
            // Double buffering avoids flicker, and ResizeRedraw repaints the whole band when its
            // size changes.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Each setter invalidates the control so it repaints with the new value.
        /// </summary>
        public string Title { get { return title; } set { title = value; Invalidate(); } }

        public string Description { get { return description; } set { description = value; Invalidate(); } }

        public Image Image { get { return image; } set { image = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.FillRectangle(Brushes.White, ClientRectangle);
            int right = Width;
            if (image != null)
            {
                // The image keeps 4 pixels on each side. On a 400-wide header with a 48-wide
                // image, the text ends at 344 and the image starts at 348.
                right = Width - image.Width - 8;
                g.DrawImage(image, right + 4, (Height - image.Height) / 2, image.Width, image.Height);
            }
            using (Font bold = new Font(Font, FontStyle.Bold))
                g.DrawString(title, bold, Brushes.Black, new RectangleF(12, 12, right - 12, 20));
            g.DrawString(description, Font, Brushes.Black, new RectangleF(24, 36, right - 24, Height - 40));
            g.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
        }
    }
}

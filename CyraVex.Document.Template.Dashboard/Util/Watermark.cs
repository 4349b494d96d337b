/*
 * Draw scales a text so its width is about 60 percent of the rectangle's diagonal. It draws the
 * text centred and rotated along that diagonal, then undoes the transform.
 */
using System;
using System.Drawing;
using CyraVex.Rendering;

namespace CyraVex.Document.Template.Dashboard.Util
{
    /// <summary>
    /// The licence's watermark text, drawn large, light and diagonally across the page; nothing
    /// is drawn for an empty text.
    /// </summary>
    public static class Watermark
    {
        public static void Draw(MetaGraphics g, RectangleF r, string value)
        {
            if (string.IsNullOrEmpty(value) || r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            // The rise of the diagonal from bottom-left to top-right: a 400 by 300 rectangle gives
            // about 36.9 degrees and a diagonal of 500.
            float angle = (float)(Math.Atan2(r.Height, r.Width) * 180 / Math.PI);
            float diagonal = (float)Math.Sqrt(r.Width * r.Width + r.Height * r.Height);
            using (Font probe = new Font("Tahoma", 100f, FontStyle.Bold))
            {
                SizeF size = g.MeasureString(value, probe);
                // The measured width grows with font size, so a 100-point probe gives the scale.
                // Example: a probe 1000 wide on a diagonal of 500 gives 100*500*0.6/1000 = 30.
                float emSize = Math.Max(1f, 100f * diagonal * 0.6f / Math.Max(1f, size.Width));
                using (Font font = new Font("Tahoma", emSize, FontStyle.Bold))
                using (Brush brush = new SolidBrush(Color.FromArgb(48, 128, 128, 128)))
                {
                    size = g.MeasureString(value, font);
                    g.TranslateTransform(r.X + r.Width / 2, r.Y + r.Height / 2);
                    g.RotateTransform(-angle);
                    g.DrawString(value, font, brush, -size.Width / 2, -size.Height / 2);
                    // The transform is undone in reverse order so that later drawing on g is
                    // neither rotated nor shifted.
                    g.RotateTransform(angle);
                    g.TranslateTransform(-(r.X + r.Width / 2), -(r.Y + r.Height / 2));
                }
            }
        }
    }
}

/*
 * Draws its label text as a titled horizontal rule: a short line at half the font height, then the
 * text at x 18, then a line from the end of the text to the right edge.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyraVex.Designer.ExternalDataSpace
{
    class TextSeparatorControl : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Int32 sizeY = (Int32)(this.Font.Height * 0.5);
            g.DrawLine(Pens.Black, 6, sizeY, 16, sizeY);
            g.DrawString(this.Text, this.Font, Brushes.Black, 18, 0);
            Int32 sizeX = (Int32)g.MeasureString(this.Text, this.Font).Width;
            g.DrawLine(Pens.Black, 18 + sizeX, sizeY, this.Width, sizeY);
        }
    }
}

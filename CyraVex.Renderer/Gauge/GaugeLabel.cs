/*
 * Holds the caption text, font, color and centered StringFormat of a gauge, and draws the caption
 * at the gauge center.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using CyraVex.Types;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Gauge
{
    public class GaugeLabel
    {
        public Font LabelFont;
        public Color LabelColor;
        public string Label;
        public StringFormat Alignment;

		public GaugeLabel()
		{
			LabelColor = Color.Black;
			LabelFont = new Font("Arial", 14);
			Alignment = new StringFormat()
			{
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center,
			};
		}
		
		internal void Draw(MetaGraphics canvas, RectangleF rect, GaugeEventManager manager)
		{
		    // Empty text, a null font or format, or Color.Empty skips drawing.
		    if (String.IsNullOrEmpty(Label) || LabelFont == null || Alignment == null || LabelColor.IsEmpty) return;
		    float radius = rect.Width * 0.5f;
		    Brush brush = new SolidBrush(LabelColor);
            // rect is the square from the outline, so this point is the circle center and the
            // format centers the text on it.
            canvas.DrawString(Label, LabelFont, brush, rect.X + radius, rect.Y + radius, Alignment);
            brush.Dispose();
        }
    }
}

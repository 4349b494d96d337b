using System;
using System.Drawing;

namespace CyraVex.Rendering.FontMetric
{
	/// <summary>
	/// Widths of texts in one font family and style, for any size, without a control's graphics.
	/// </summary>
    public class FontMetric
    {
        const float EM = 100;
        readonly Font font;
        readonly float scale;
        static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));

        public FontMetric(string familyName, FontStyle style, float scale)
        {
            font = new Font(familyName, EM, style, GraphicsUnit.Pixel);
            this.scale = scale;
        }

		/// <summary>
		/// Width of the text at the given em size, in the size's unit.
		/// </summary>
        public float TextWidth(float size, string text)
        {
            return measure.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Width * size / EM * scale;
        }
    }
}

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


namespace CyraVex.Rendering
{
	/// <summary>
	/// Wrapper around Bitmap usage. Only supports .Net
	/// </summary>
    public class BitmapGraphics : WindowsGraphics
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CyraVex.Rendering.BitmapGraphics"/> class.
		/// </summary>
		/// <param name="bitmap">Bitmap.</param>
        public BitmapGraphics(Image bitmap)
        {
            // The Graphics draws straight into the caller's image, so the bitmap must stay alive
            // while drawing and its pixel format must allow a Graphics to be created.
            canvas = Graphics.FromImage(bitmap);

            canvas.SmoothingMode = SmoothingMode.AntiAlias;
            canvas.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
        }
    }
}

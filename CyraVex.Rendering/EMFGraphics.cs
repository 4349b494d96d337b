using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using System.Drawing.Drawing2D;

namespace CyraVex.Rendering
{
	/// <summary>
	/// Wrapper around Metafile usage. Only supports .Net
	/// </summary>
    public class EMFGraphics : WindowsGraphics
    {
        MemoryStream stream;
        Metafile meta;

		/// <summary>
		/// Initializes a new instance of the <see cref="CyraVex.Rendering.EMFGraphics"/> class.
		/// </summary>
        public EMFGraphics()
        {
            stream = new MemoryStream();

            // A Metafile needs a device context for its reference resolution, so a throwaway 1x1
            // bitmap lends one; it is released before any drawing starts.
            var tmpG = Graphics.FromImage(new Bitmap(1, 1, PixelFormat.Format32bppArgb));
            var hdc = tmpG.GetHdc();
            // EmfPlusOnly records only GDI+ records, so readers that only know plain EMF may show
            // nothing.
            meta = new Metafile(stream, hdc, EmfType.EmfPlusOnly);
            tmpG.ReleaseHdc(hdc);
            tmpG.Dispose();

            // All drawing is recorded into the metafile, and the bytes reach the stream only once
            // the metafile is disposed.
            canvas = Graphics.FromImage(meta);
            canvas.SmoothingMode = SmoothingMode.AntiAlias;
        }

		/// <summary>
		/// Dispose the Metafile and the backup stream
		/// </summary>
        public override void Dispose()
        {
            if (canvas != null)
            {
                canvas.Dispose();
            }
            if (meta != null)
            {
                meta.Dispose();
            }
            if (stream !=null)
            {
                stream.Dispose();
            }
        }

		/// <summary>
		/// Save the specified fileName in PNG, JPG, GIF, Bitmap or EMF.
		/// </summary>
		/// <param name="fileName">File name.</param>
        public override void Save(string fileName)
        {
            // Disposing the canvas ends recording, so nothing can be drawn after Save, and the
            // later Dispose disposes it a second time.
            canvas.Dispose();

            var format = ImageFormat.Emf;
            // Only the last four characters are checked, so ".jpeg" or a name with no known
            // extension falls back to EMF.
            if (fileName.Length > 4)
            {
                switch(fileName.Substring(fileName.Length-4).ToUpper())
                {
                    case ".BMP":
                        format = ImageFormat.Bmp;
                        break;
                    case ".PNG":
                        format = ImageFormat.Png;
                        break;
                    case ".JPG":
                        format = ImageFormat.Jpeg;
                        break;
                    case ".GIF":
                        format = ImageFormat.Gif;
                        break;
                }
            }

            if (format == ImageFormat.Emf)
            {
                // The raw recorded bytes are copied as they are, which gives a valid EMF only
                // because the metafile recording has been finished.
                meta.Dispose();
                Stream output = File.Open(fileName, FileMode.Create);
                stream.WriteTo(output);
                output.Close();
            }
            else
            {
                // For raster formats GDI+ renders the metafile into an image at its recorded
                // bounds.
                meta.Save(fileName, format);
            }
            meta.Dispose();
        }

		/// <summary>
		/// Save the metafile as EMF to the specified stream.
		/// </summary>
		/// <param name="output">Output.</param>
        public void Save(Stream output)
        {
            // The metafile must be disposed before the copy so that its records are flushed into
            // the backing stream; after this the object can no longer be drawn on or saved.
            canvas.Dispose();
            meta.Dispose();
            stream.WriteTo(output);

        }
    }
}

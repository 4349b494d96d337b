/*
 * Turns a report's embedded image into a drawable picture and placement. GetImage finds the image
 * by PictureName. For Clip sizing with a positive scale, it draws the image at its own size onto a
 * new bitmap the size of the target rectangle, so any excess is cut off. CalculateRectangle then
 * resizes the rectangle for Autosize or FitProportional sizing.
 */
using System;
using System.Drawing;
using CyraVex.Rdl.Engine;

namespace CyraVex.Rdl.Render
{
	public class ImageElement : Element
	{
		public string PictureName;
		public CyraVex.Rdl.Engine.Image.ImageSizingEnum ImageSizing;
		private ActionElement _actionElement = null;

		public ImageElement( Container parent, ReportElement reportItem ) : base( parent, reportItem )
		{
		}

		/// <summary>
		/// The Action (ActionElement) associated with this element.
		/// </summary>
		public ActionElement Action
		{
			get { return _actionElement; }
			set { _actionElement= value; }
		}

		public System.Drawing.Image GetImage(Rectangle rect, double scaleMul)
		{
			if (PictureName == null)
			{
				return null;
			}

			EmbeddedImage embeddedImage = this.Report.GetEmbeddedImage(PictureName);
			if (embeddedImage == null || embeddedImage.ImageData == null)
			{
				return null;
			}

			if (scaleMul > 0 && ImageSizing == CyraVex.Rdl.Engine.Image.ImageSizingEnum.Clip)
			{
				// Points (72 per inch) become image pixels; +0.75 rounds up fractions of 0.25 or
				// more. Example: width 144, 96 dpi, scaleMul 1 gives 192 pixels.
				Bitmap bitmap = new Bitmap((int)(rect.Width * embeddedImage.ImageData.HorizontalResolution / (scaleMul * 72) + 0.75),
				                           (int)(rect.Height * embeddedImage.ImageData.VerticalResolution / (scaleMul * 72) + 0.75));
				Graphics graph = System.Drawing.Graphics.FromImage(bitmap);
				graph.DrawImage(embeddedImage.ImageData, 0, 0, embeddedImage.ImageData.Width, embeddedImage.ImageData.Height);
				graph.Dispose();
				return bitmap;
			}
			else
			{
				return embeddedImage.ImageData;
			}
		}

		public Rectangle CalculateRectangle(System.Drawing.Image image, Rectangle rect, double xMul, double yMul)
		{
			if (image != null)
			{
				// Any other sizing value, or a null image, returns the rectangle unchanged.
				switch (ImageSizing)
				{
					case CyraVex.Rdl.Engine.Image.ImageSizingEnum.Autosize:
						rect.Width = (int)(image.Width * 72 * xMul / image.HorizontalResolution + 0.75);
						rect.Height = (int)(image.Height * 72 * yMul / image.VerticalResolution + 0.75);
						break;
					case CyraVex.Rdl.Engine.Image.ImageSizingEnum.FitProportional:
					{
						double widthRato = ((double)rect.Width) / ((double)image.Width);
						double heightRato = ((double)rect.Height) / ((double)image.Height);
						// The smaller ratio makes both sides fit. Example: a 200x100 rectangle and
						// a 400x100 image give ratio 0.5, size 200x50, and a Y offset of 25.
						double ratio = widthRato < heightRato ? widthRato : heightRato;
						int width = (int)(image.Width * ratio + 0.75);
						int height = (int)(image.Height * ratio + 0.75);
						rect.X += (int)((rect.Width - width) * 0.5);
						rect.Y += (int)((rect.Height - height) * 0.5);
						rect.Width = width;
						rect.Height = height;
						break;
					}
				}
			}

			return rect;
		}
	}
}

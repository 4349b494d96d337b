using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace CyraVex.Rendering
{
	/// <summary>
	/// Object implementing MetaGraphics for PdfSharp PDF generation.
	/// </summary>
	public class PDFGraphics : MetaGraphics
	{
		#region Zmienne
				
		private XGraphicsPath graphicsPath;
		
		private XGraphics XCanvas;
		
		private double ScaleToPoints;	// ratio of point/pixel
				
		private RectangleF clip;
		
		private XGraphicsState graphicsState;
		
		private Dictionary<int, XFont> fontCache;

		private Dictionary<int, XPen> penCache;
		
		private static byte[] charCategory;
		
		private XPdfFontOptions fontOptions = new XPdfFontOptions(PdfFontEncoding.Unicode);

		private XGraphicsState initialState, clipState;
		
		#endregion
		

		#region Constructors
		
		static PDFGraphics()
		{
			// Category table: letters and digits are 0, punctuation is 1, whitespace is 2.
			// PrepareString relies on this order, since it compares categories with <= and uses >>
			// 1.
			charCategory = new byte[255];
			
			for (int i=0; i<charCategory.Length; i++)
			{
				if (Char.IsWhiteSpace((char)i))
					charCategory[i] = 2;
				else if (Char.IsLetterOrDigit((char)i))
					charCategory[i] = 0;
				else
					charCategory[i] = 1;
			}
		}
		
		[CLSCompliant(false)]
		public PDFGraphics(PdfPage page)
		{
			XCanvas = XGraphics.FromPdfPage(page);

			// Points per inch of the page width. The result is 72 whatever the page size.
			double rozdzielczoscPoints = page.Width.Point / page.Width.Inch;
			
			// Drawing coordinates are at 96 pixels per inch, so 72 / 96 = 0.75 points per pixel.
			ScaleToPoints = rozdzielczoscPoints / 96.0;
			
			XCanvas.ScaleTransform(ScaleToPoints);
			initialState = XCanvas.Save();
			
			fontCache = new Dictionary<int, XFont>();
			penCache = new Dictionary<int, XPen>();

		}
		
		[CLSCompliant(false)]
		public PDFGraphics(PdfPage page, double scaleToPoints)
		{
			XCanvas = XGraphics.FromPdfPage(page);
			
			ScaleToPoints = scaleToPoints;

			XCanvas.ScaleTransform(ScaleToPoints);
			initialState = XCanvas.Save();
			
			fontCache = new Dictionary<int, XFont>();
			penCache = new Dictionary<int, XPen>();
		}
		
		#endregion


		#region Private
		
		/// <summary>Metoda zwraca kategorię znaku. Litera - 0, Cyfra - 0,  Znak pisarski - 1, Biały znak - 2</summary>
		private static byte GetCategory(char znak)
		{
			// The lookup table covers codes 0..254. Anything above is counted as punctuation
			// (category 1), so such characters are treated as word parts only once the punctuation
			// fallback is on.
			if (znak >= charCategory.Length)
			{
				return 1;
			}

			return charCategory[znak];
		}
		
		#endregion


		/// <summary>
		/// Specifies the quality of edges for the object
		/// </summary>
		public override SmoothingMode SmoothingMode
		{
			get { return (SmoothingMode)(int)XCanvas.SmoothingMode; }
			set { XCanvas.SmoothingMode = (XSmoothingMode)(int)value;	}
		}
		
		
		/// <summary>
		/// Specifices methods for rendering text
		/// </summary>
		public override System.Drawing.Text.TextRenderingHint TextRenderingHint
		{
			get{ return System.Drawing.Text.TextRenderingHint.SystemDefault; }
			set{ }
		}

		
		#region Uproszenie parametrów

		// PDFsharp's netstandard build has no conversions from GDI+ types: these make them.
		private static XRect X(RectangleF rect) { return new XRect(rect.X, rect.Y, rect.Width, rect.Height); }
		private static XPoint X(PointF point) { return new XPoint(point.X, point.Y); }
		private static XPoint[] X(PointF[] points) { return Array.ConvertAll(points, p => new XPoint(p.X, p.Y)); }
		private static XColor X(Color color) { return XColor.FromArgb(color.A, color.R, color.G, color.B); }
		private static SizeF X(XSize size) { return new SizeF((float)size.Width, (float)size.Height); }

		private static XImage X(Image image)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			stream.Position = 0;
			return XImage.FromStream(stream);
		}

		/// <summary>A GDI+ path (points and PathPointType types) as a PDFsharp path.</summary>
		private static XGraphicsPath Path(PointF[] pts, byte[] types)
		{
			XGraphicsPath path = new XGraphicsPath();
			for (int i = 1; i < pts.Length; i++)
			{
				if ((types[i] & 7) == (byte)PathPointType.Line)
					path.AddLine(X(pts[i - 1]), X(pts[i]));
				else if ((types[i] & 7) == (byte)PathPointType.Bezier && i + 2 < pts.Length)
				{
					path.AddBezier(X(pts[i - 1]), X(pts[i]), X(pts[i + 1]), X(pts[i + 2]));
					i += 2;
				}
				if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
					path.CloseFigure();
			}
			return path;
		}

		/// <summary>The clip set by SetClip ends with the graphics state saved before it.</summary>
		private void ResetClipState()
		{
			if (clipState != null)
				XCanvas.Restore(clipState);
			clipState = null;
		}

		/// <summary>XStringFormat with the GDI+ format flags (NoWrap) DrawStringEx reads.</summary>
		private class PdfStringFormat : XStringFormat
		{
			public StringFormatFlags FormatFlags;
		}
		
		private XStringFormat Convert(StringFormat strFormat)
		{
			return new PdfStringFormat()
			{
				Alignment = (XStringAlignment)strFormat.Alignment,
				LineAlignment = (XLineAlignment)strFormat.LineAlignment,
				FormatFlags = strFormat.FormatFlags
			};
		}
		
		
		private XFont Convert(Font font)
		{
			// The key mixes two hash codes. Two different fonts that produce the same key reuse
			// the first cached XFont.
			int key = font.GetHashCode() ^ font.Name.GetHashCode();

			XFont res;
			if (!fontCache.TryGetValue(key, out res))
			{
				// Only family name, size and style are carried over, and Size is passed as is, in
				// the Font's own unit.
				res = new XFont(font.FontFamily.Name, font.Size, (XFontStyleEx)(int)font.Style, fontOptions);
				fontCache.Add(key, res);
			}
			return res;
		}
		
		private XPen Convert(Pen pen)
		{
			// The key combines color, width and dash style.
			int key = pen.Color.GetHashCode() ^ pen.Width.GetHashCode();
			key = key * 31 + (int)pen.DashStyle;
			
			XPen res;
			if (!penCache.TryGetValue(key, out res))
			{
				// The XPen takes the GDI+ Pen's colour, width and dash style.
				penCache.Add(key, res = new XPen(X(pen.Color), pen.Width) { DashStyle = (XDashStyle)(int)pen.DashStyle });
			}

			return res;
		}
		
		private XBrush Convert(Brush brush)
		{
			// Only two-colour linear gradients are mapped. The mode is chosen from the brush
			// transform's first two elements: a negative m11 gives BackwardDiagonal, m11 near 0
			// gives Vertical, m12 near 0 gives Horizontal, and anything else gives
			// ForwardDiagonal.
			if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				System.Drawing.Drawing2D.LinearGradientBrush lgBrush = ((System.Drawing.Drawing2D.LinearGradientBrush)brush);

				XLinearGradientMode mode = XLinearGradientMode.ForwardDiagonal;
				
				float elem = lgBrush.Transform.Elements[0];
				
				if (elem < -0.00001f)
					mode = XLinearGradientMode.BackwardDiagonal;
				else if (elem < 0.00001f)
					mode = XLinearGradientMode.Vertical;
				else if (lgBrush.Transform.Elements[1] < 0.00001f)
					mode = XLinearGradientMode.Horizontal;
				
				return new XLinearGradientBrush(X(lgBrush.Rectangle), X(lgBrush.LinearColors[0]), X(lgBrush.LinearColors[1]), mode);
			}

			// Other brushes become a solid brush: a hatch brush's foreground colour, a solid brush's
			// colour, black for any other.
			return new XSolidBrush(X(brush is HatchBrush ? ((HatchBrush)brush).ForegroundColor : brush is SolidBrush ? ((SolidBrush)brush).Color : Color.Black));
		}
		
		#endregion
		

		#region DrawString
		
		/// <summary>
		/// Breaks text into lines no wider than rect.Width. A line first ends only at whitespace.
		/// If no word fits, the search repeats breaking also at punctuation, and then falls back to
		/// one character at a time. Empty text gives an empty list.
		/// </summary>
		private List<string> PrepareString(string text, XFont font, XRect rect)
		{
			List<string> list = new List<string>();
			
			int startPos = 0;	// początek linii teski
			int endPos = 0;		// koniec linii tekstu
			int pos = 0;		// pozycja w tekście
			
			char c = '\0';		// znak na pozycji pos
			
			byte category = 0;		// kategoria znaku na pozycji pos
			byte lastCategory = 0;	// kategorua ostaniego znaku (na pozycji endPos)
			
			byte bialyZnaki = 1;	// 1 - linie łamane tylko na białych znakach, 0 - także na znakach pisarskich
			

			if (text.Contains("\r"))	// remove \r no need
			{
				text = text.Replace("\r", string.Empty);
			}
					
			while (pos < text.Length)
			{
				// skanuj po wszystkich znakach w tescie
				while (pos < text.Length)
				{
					// szukaj najbliższego miejsca podziału linii albo końca tekstu
					do
					{
						c = text[pos++];                    // pobierz znak i przejdź do nastepnego

						category = GetCategory(c);
					}
					while ((category <= bialyZnaki) && (pos < text.Length));

					// category >> 1 is 1 only for whitespace (category 2), so a trailing space or
					// newline is left out of the measured line.
					string line = text.Substring(startPos, pos - startPos - (category >> 1));
					
					XSize size = XCanvas.MeasureString(line, font);
					
					// jeśli szerokość jest większa, przerwij wpisywanie znaków
					if (size.Width > rect.Width)
					{
						break;
					}

					// ustaw nastepny koniec linii
					
					lastCategory = category;

					endPos = pos;
					
					// jesli koniec lini (znak nowej linii) przerwij wpisywanie znaków
					if (c == '\n')
						break;
				}


				// Nothing fit before the first allowed break. The search runs once more with
				// punctuation (category 1) also ending a run, and only then splits by character.
				if (endPos == startPos)
				{
					if (bialyZnaki > 0)
					{
						bialyZnaki = 0;

						// pos goes back to the line start so the retry with bialyZnaki = 0 scans
						// the same characters again.
						pos = endPos;

						continue;
					}

					// gadzinowe wstawianie znakow po znaku
					for(int gapPos = endPos + 1; gapPos <= pos; gapPos++)
					{
						if (XCanvas.MeasureString(text.Substring(startPos, gapPos-startPos), font).Width > rect.Width)
						{
							endPos = gapPos - 1;

							if (startPos == endPos)
							{
								endPos++;
							}

							list.Add(text.Substring(startPos, endPos-startPos));

							startPos = endPos;
						}
					}
				}
				else
				{
					// The break whitespace or newline is dropped from the stored line, but endPos
					// stays past it, so the next line starts after it.
					list.Add(text.Substring(startPos, endPos-startPos - (lastCategory >> 1)));
				}
				

				// The whitespace-only rule is restored for the next line after any punctuation or
				// character fallback.
				bialyZnaki = 1;

				pos = endPos;		// ustaw pozycje wpisywana na nowa na koniec linii
				startPos = endPos;		// ustaw początek linii na koniu poprzedniej
			}
					
			return list;
		}

		/// <summary>
		/// Splits only at newlines and never wraps. An over-wide line is trimmed from one side
		/// until it fits. Near alignment trims the end, Far trims the start, and Center trims both
		/// sides in turn so the kept text stays centred.
		/// </summary>
		private List<string> PrepareNoWrapString(string text, XFont font, XRect rect, XStringAlignment align)
		{
			List<string> list = new List<string>();
			
			int startPos = 0;	// początek linii teski
			int endPos = 0;		// koniec linii tekstu
			
			if (text.Contains("\r"))	// remove \r no need
			{
				text = text.Replace("\r", string.Empty);
			}
					
			// skaniuj po wszystkich znakach w tescie
			while (endPos < text.Length)
			{
				// find end of line
				endPos = text.IndexOf('\n', startPos);
				if (endPos < 0) endPos = text.Length;

				string line = text.Substring(startPos, endPos - startPos);
				
				XSize size = XCanvas.MeasureString(line, font);
				double sizeWidth = size.Width;

				// lineFix and lineFix2 add up the width removed from the start and from the end.
				// The side with less removed so far is trimmed next. Double.MaxValue pins trimming
				// to one side.
				double lineFix = (align == XStringAlignment.Near) ? Double.MaxValue : 0;
				double lineFix2 = (align == XStringAlignment.Far) ? Double.MaxValue : 0;
				
				while (sizeWidth > rect.Width)
				{
					line = ((lineFix <= lineFix2)) ? line.Remove(0,1) : line.Remove(line.Length-1,1);

					size = XCanvas.MeasureString(line, font);

					double newSizeWidth = size.Width;

					if (lineFix <= lineFix2)
						lineFix += sizeWidth - newSizeWidth;
					else
						lineFix2 += sizeWidth - newSizeWidth;

					sizeWidth = newSizeWidth;
				}

				// add
				list.Add(line);

				// This steps past the '\n'. When there is no newline, endPos becomes text.Length +
				// 1 and the loop ends.
				startPos = endPos = endPos + 1;
			}

			return list;
		}

		
		/// <summary>
		/// Draws each prepared line in its own row of one "H" height, with vertical alignment done
		/// by hand. Lines above the rect or more than rect.Height below its top are skipped, so the
		/// text is clipped to the box.
		/// </summary>
		private void DrawStringEx(string text, XFont font, XBrush brush, XRect rect, XStringFormat format)
		{
			if (text == null) return;

			// Check for HTML
			if (text.Contains("</"))
			{
				// Markup tags are removed before measuring, so they take up no width and are not
				// drawn.
				text = System.Text.RegularExpressions.Regex.Replace(text, "<(.|\\n)*?>", string.Empty);
			}
			
			if (text.Contains("&nbsp;"))
				text = text.Replace("&nbsp;", '\u00A0'.ToString());


			// format is used here before the null check below, so a null format fails on this
			// line.
			List<string> list = (((format is PdfStringFormat ? ((PdfStringFormat)format).FormatFlags : 0) & StringFormatFlags.NoWrap) == 0) ? PrepareString(text, font, rect) : PrepareNoWrapString(text, font, rect, format.Alignment);



			// The height of "H" is used as a fixed line pitch for every line, whatever it
			// contains.
			double lineHeight = XCanvas.MeasureString("H", font).Height;
			
			if (format == null)
				format = new XStringFormat();
			
			// przesun linie
			double yfix = 0;

			if (format.LineAlignment == XLineAlignment.Center)
			{
				// LineAlignment is reset to Near because the offset is applied by hand. This
				// changes the format object passed in by the caller.
				format.LineAlignment = XLineAlignment.Near;
				
				// Example: rect.Height 30 with 4 lines of 10 gives (30 - 40) * 0.5 = -5.
				yfix = (rect.Height - list.Count * lineHeight) * 0.5;
				
				// When an even number of lines overflows, the offset is computed as if there were
				// one line fewer, which moves the block by half a line.
				if ((yfix < 0) && ((list.Count % 2) == 0))
				{
					yfix = (rect.Height - (list.Count - 1) * lineHeight) * 0.5;
				}
			}
			
			if (format.LineAlignment == XLineAlignment.Far)
			{
				format.LineAlignment = XLineAlignment.Near;
				
				yfix = rect.Height - list.Count * lineHeight;				
			}
			
			// przesun o samopoprawke
			if (format.Alignment == XStringAlignment.Far)
			{
				// Far-aligned text is moved 2 units left of the rect edge.
				rect.X -= 2;
			}
			
			rect.Y += yfix;
			// yfix then tracks the middle of each line relative to the rect top. A line is drawn
			// only when that middle lies within 0..rect.Height.
			yfix += lineHeight * 0.5;
			
			foreach(string line in list)
			{
				if (yfix >= 0)
				{
					if ((yfix <= rect.Height) && (line != null))
					{
						XCanvas.DrawString(line, font, brush, rect, format);
					}
				}
				
				yfix += lineHeight;
				rect.Y += lineHeight;
			}
		}
		
		/// <summary>
		/// Draws a string in the current graphics object.
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="font">Font</param>
		/// <param name="brush">Brush</param>
		/// <param name="rect">Where to draw the string.</param>
		public override void DrawString(string text, Font font, Brush brush, RectangleF rect)
		{
			// XStringFormat.TopLeft is a shared instance, and DrawStringEx may change its
			// LineAlignment.
			DrawStringEx(text, Convert(font), Convert(brush), X(rect), XStringFormat.TopLeft);
		}
		
		/// <summary>
		/// Draws a string in the current graphics object.
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="font">Font</param>
		/// <param name="brush">Brush</param>
		/// <param name="rect">Where to draw the string.</param>
		/// <param name="strFormat">String format</param>
		public override void DrawString(string text, Font font, Brush brush, RectangleF rect, StringFormat strFormat)
		{
			DrawStringEx(text, Convert(font), Convert(brush), X(rect), Convert(strFormat));
		}

		/// <summary>
		/// Draws a string in the current graphics object.
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="font">Font</param>
		/// <param name="brush">Brush</param>
		/// <param name="x">Where to draw the string (X coordinate).</param>
		/// <param name="y">Where to draw the string (Y coordinate).</param>
		public override void DrawString(string text, Font font, Brush brush, float x, float y)
		{
			// mapuj oraz konwertuj kolejnosc parmaterow
        	XCanvas.DrawString(text, Convert(font), Convert(brush), x, y);
		}
		
		/// <summary>
		/// Draws a string in the current graphics object.
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="font">Font</param>
		/// <param name="brush">Brush</param>
		/// <param name="x">Where to draw the string (X coordinate).</param>
		/// <param name="y">Where to draw the string (Y coordinate).</param>
		/// <param name="strFormat">String format</param>
		public override void DrawString(string text, Font font, Brush brush, float x, float y, StringFormat strFormat)
		{
			// mapuj oraz konwertuj kolejnosc parmaterow
        	XCanvas.DrawString(text, Convert(font), Convert(brush), x, y, Convert(strFormat));
		}

		/// <summary>
		/// Draws a string in the current graphics object.
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="font">Font</param>
		/// <param name="brush">Brush</param>
		/// <param name="point">Where to start draw the string</param>
		public override void DrawString(string text, Font font, Brush brush, PointF point)
		{
			// mapuj oraz konwertuj kolejnosc parmaterow
        	XCanvas.DrawString(text, Convert(font), Convert(brush), X(point));
		}
		
		/// <summary>
		/// Draws a string in the current graphics object.
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="font">Font</param>
		/// <param name="brush">Brush</param>
		/// <param name="point">Where to start draw the string</param>
		/// <param name="strFormat">String format</param>
		public override void DrawString(string text, Font font, Brush brush, PointF point, StringFormat strFormat)
		{
			// mapuj oraz konwertuj kolejnosc parmaterow
        	XCanvas.DrawString(text, Convert(font), Convert(brush), X(point), Convert(strFormat));
		}
		#endregion

		#region New

		/// <summary>
		/// Metoda do rysowania wszelkich kontrolerow formularzy itp z ramka 1px i polem tekstowym
		/// </summary>
		/// <param name="text"></param>
		/// <param name="rect"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="font"></param>
		/// <param name="fontBrush"></param>
		public override void DrawTextBox(string text, RectangleF rect, Pen pen, Brush brush,  Font font, Brush fontBrush)
		{
			// Drawing box			
        	XCanvas.DrawRectangle(Convert(brush), X(rect));
			XCanvas.DrawRectangle(Convert(pen), rect.X, rect.Y, rect.Width, rect.Height);
			
			// Text drawing options			
			XStringFormat StrFormat = new XStringFormat();
			StrFormat.LineAlignment = XLineAlignment.Near;
			
			// Processing font size and position			
			rect.Inflate(-1f, 0f);
						
			// Drawing text			
			DrawStringEx(text, Convert(font), Convert(fontBrush), X(rect), StrFormat);
		}

		/// <summary>
		/// Metoda do rysowania wszelkich kontrolerow formularzy itp z ramka 1px i polem tekstowym + format tekstu
		/// </summary>
		/// <param name="text"></param>
		/// <param name="rect"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="font"></param>
		/// <param name="fontBrush"></param>
		public override void DrawTextBox(string text, RectangleF rect, Pen pen, Brush brush,  Font font, Brush fontBrush, StringFormat strFormat)
		{
			// Drawing box			
        	XCanvas.DrawRectangle(Convert(brush), X(rect));
			XCanvas.DrawRectangle(Convert(pen), rect.X, rect.Y, rect.Width, rect.Height);
			
			// Drawing text with passed options			
            DrawStringEx(text, Convert(font), Convert(fontBrush), X(rect), Convert(strFormat));
		}
		
		#endregion


		#region Pie

		/// <summary>
		/// Wypełnia obszar "wyciętego" wycinka koła lub elipsy
		/// </summary>
		public override void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle)
		{
			XCanvas.DrawPie(Convert(brush), X(rect), startAngle, sweepAngle);
		}

		/// <summary>
		/// Wypełnia obszar "wyciętego" wycinka koła lub elipsy
		/// </summary>
		public override void FillPie(Brush brush, float x, float y, float width, float height,
		                             float startAngle, float sweepAngle)
		{
			XCanvas.DrawPie(Convert(brush), x, y, width, height, startAngle, sweepAngle);
		}
		
		/// <summary>
		/// Wypełnia obszar "wyciętego" wycinka koła lub elipsy
		/// </summary>
		public override void FillPie(Brush brush, int x, int y, int width, int height,
		                             int startAngle, int sweepAngle)
		{
			XCanvas.DrawPie(Convert(brush), x, y, width, height, startAngle, sweepAngle);
		}

		
		/// <summary>
		/// Rysuje kontur "wyciętego" wycinka koła lub elipsy
		/// </summary>
		public override void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			XCanvas.DrawPie(Convert(pen), X(rect), startAngle, sweepAngle);
		}
		#endregion


		#region Curve

		/// <summary>
		/// Rysuje kontur krzywej - splajnu składającej się z użyciem podanej tablicy punktów
		/// </summary>
		public override void DrawCurve(Pen pen, PointF[] points)
		{
			XCanvas.DrawCurve(Convert(pen), X(points));
		}

		/// <summary>
		/// Wypełnia obszar splajnu z użyciem podanej tablicy punktów
		/// </summary>
		public override void FillCurve(Brush brush, PointF[] points)
		{
			XCanvas.DrawClosedCurve(Convert(brush), X(points));
		}
		#endregion


		#region Clip, Transform and Restore
		
		public override void SetClip(RectangleF rect)
		{
			// The old clip is removed first, so the new rect replaces it rather than intersecting
			// with it.
			ResetClipState();
			// The rect is kept because XGraphics offers no way to read back the clip.
			clipState = XCanvas.Save();
			XCanvas.IntersectClip(X(clip = rect));
		}
		
		public override RectangleF GetClip()
		{
			return clip;
		}
		
		public override void TranslateTransform(float dx, float dy)
		{
			XCanvas.TranslateTransform(dx, dy);
		}

		public override void RotateTransform(float angle)
		{
			XCanvas.RotateTransform(angle);
		}
		
		public override void ScaleTransform(float sx, float sy)
		{
			XCanvas.ScaleTransform(sx, sy);
		}


		public override void ResetClip()
		{
			clip = RectangleF.Empty;
			
			ResetClipState();
		}
		
		public override void FillRectangle(Brush brush, Rectangle rect)
		{
			XCanvas.DrawRectangle(Convert(brush), X(rect));
		}
		
		
		public override void ResetTransform()
		{
			XCanvas.Restore(initialState);
			initialState = XCanvas.Save();
			clipState = null;
			if (!clip.IsEmpty)
			{
				clipState = XCanvas.Save();
				XCanvas.IntersectClip(X(clip));
			}

			// The base pixel-to-point scale must be applied again after a reset, or later drawing
			// comes out at 96 units per inch.
			XCanvas.ScaleTransform(ScaleToPoints);
		}

		#endregion
		

		#region MeasureString
		
		public override SizeF MeasureString(string text, Font font)
		{
			// mapuj oraz konwertuj kolejnosc parmaterow
			return X(XCanvas.MeasureString(text, Convert(font)));
		}

		public override SizeF MeasureString(string text, Font font, int width, StringFormat format)
		{
			SizeF result = X(XCanvas.MeasureString(text, Convert(font), Convert(format)));
			
			if (result.Width > width)
			{
				// This estimates wrapped height as one line per width's worth of text. Example:
				// width 250 in a box of 100 gives ceil(2.5) = 3 times the height.
				result.Height *= (float)Math.Ceiling(result.Width / width);
				result.Width = width;
			}
			
			return result;
		}
		#endregion


		#region DrawLine		

		public override void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			XCanvas.DrawLine(Convert(pen), x1, y1, x2, y2);
			
			// PDFsharp strokes a plain line, so non-flat caps are drawn as separate filled shapes
			// at the ends.
			if (pen.StartCap != LineCap.Flat)
				DrawCap(pen, 0, x1, y1);
			
			if (pen.EndCap != LineCap.Flat)
				DrawCap(pen, 1, x2, y2);
				
		}
		
		public override void DrawLine(Pen pen, PointF pt1, PointF pt2)
		{
			XCanvas.DrawLine(Convert(pen), X(pt1), X(pt2));
			
			if (pen.StartCap != LineCap.Flat)
				DrawCap(pen, 0, pt1.X, pt1.Y);
			
			if (pen.EndCap != LineCap.Flat)
				DrawCap(pen, 1, pt2.X, pt2.Y);
		}
		#endregion


		#region DrawLines		

		public override void DrawLines(Pen pen, PointF[] points, bool spline)
		{
			if (spline)
				XCanvas.DrawCurve(Convert(pen), X(points));
			else
				XCanvas.DrawLines(Convert(pen), X(points));
		}
		
		/// <summary>
		/// Draws a LineCap
		/// </summary>
		private void DrawCap(Pen pen, int mode, float x, float y)
		{
			// mode 0 is the start cap and 1 is the end cap. The triangle points +x at the end and
			// -x at the start, whatever the line's direction.
			LineCap cap = (mode == 0) ? pen.StartCap : pen.EndCap;

			float fw;
			
			switch(cap)
			{
				case LineCap.Square:
					fw = pen.Width * 0.5f;
            		
					XCanvas.DrawRectangle(new XSolidBrush(X(pen.Color)), x-fw , y-fw, fw*2, fw*2);
					break;
					
	            case LineCap.SquareAnchor:
					// A half width times sqrt(2) makes the anchor square's half-side about 0.7071
					// times the pen width.
					fw = pen.Width * 0.7071f;		// sqrt(2)/2
					
					XCanvas.DrawRectangle(new XSolidBrush(X(pen.Color)), x-fw, y-fw, fw*2, fw*2);
					break;
					
	            case LineCap.Triangle:
	            case LineCap.ArrowAnchor:
					fw = pen.Width * 0.5f;
					
					XCanvas.DrawPolygon(new XSolidBrush(X(pen.Color)),
					                   X(new PointF[]{ new PointF(x, y - fw), new PointF(x + (mode == 1 ? fw : -fw), y), new PointF(x, y + fw)}),
					                   XFillMode.Alternate);
					break;
					
	            case LineCap.DiamondAnchor:
					fw = pen.Width;
					
					XCanvas.DrawPolygon(new XSolidBrush(X(pen.Color)),
					                   X(new PointF[]{ new PointF(x , y - fw), new PointF(x + fw, y), new PointF(x , y + fw), new PointF(x - fw, y)}),
					                   XFillMode.Alternate);			
					break;

	            case LineCap.Round:
					fw = pen.Width * 0.5f;
					
					XCanvas.DrawEllipse(new XSolidBrush(X(pen.Color)), x - fw , y - fw, fw*2, fw*2);
					break;
					
	            case LineCap.RoundAnchor:
					fw = pen.Width;
					
					XCanvas.DrawEllipse(new XSolidBrush(X(pen.Color)), x - fw , y - fw, fw*2, fw*2);
					break;

			}
		}
		#endregion


		#region Path

		/// <summary>
		/// Starts a new path, dropping any path not yet drawn. The GDI+ return value is always
		/// null, because the path lives in graphicsPath.
		/// </summary>
		public override GraphicsPath GraphicsPathCreate()
		{
			graphicsPath = new XGraphicsPath();
			
			return null;
		}
		
		public override void GraphicsPathDispose()
		{
			if (graphicsPath != null)
			{
				graphicsPath = null;
			}
		}

		public override void GraphicsPathCreate(PointF[] pts, byte[] types)
		{
			graphicsPath = Path(pts, types);
		}


		public override int GraphicsPathPointCount
		{
			get
			{
				if (graphicsPath == null)
					return 0;

				// -1 only signals that a path exists, since the point count is not read.
				return -1;
			}
		}
		
		public override PointF[] GraphicsPathPathPoints
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Every Add call creates a path on demand, so a figure can be built without calling Create
		/// first.
		/// </summary>
		public override void GraphicsPathAddArc(RectangleF rect, float startAngle, float sweepAngle)
		{
			if (graphicsPath == null)
				GraphicsPathCreate();

			graphicsPath.AddArc(X(rect), startAngle, sweepAngle);
		}
		
		public override void GraphicsPathAddArc(float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			if (graphicsPath == null)
				GraphicsPathCreate();

			graphicsPath.AddArc(x, y, width, height, startAngle, sweepAngle);
		}
		
		public override void GraphicsPathAddLine(float x1, float y1, float x2, float y2)
		{
			if (graphicsPath == null)
				GraphicsPathCreate();

			graphicsPath.AddLine(x1, y1, x2, y2);
		}
		
		public override void GraphicsPathAddLines(PointF[] points)
		{
			if (graphicsPath == null)
				GraphicsPathCreate();

			graphicsPath.AddLines(X(points));
		}
		
		public override void GraphicsPathAddCurve(PointF[] points)
		{
			if (graphicsPath == null)
				GraphicsPathCreate();

			graphicsPath.AddCurve(X(points));
		}
		
		public override void GraphicsPathAddPie(Rectangle rect, float startAngle, float sweepAngle)
		{
			if (graphicsPath == null)
				GraphicsPathCreate();

			graphicsPath.AddPie(X(rect), startAngle, sweepAngle);
		}
		
		public override void GraphicsPathAddPie(float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			if (graphicsPath == null)
				GraphicsPathCreate();

			graphicsPath.AddPie(x, y, width, height, startAngle, sweepAngle);
		}

        public override void GraphicsPathCloseFigure()
		{
			if (graphicsPath == null)
				GraphicsPathCreate();
			
			graphicsPath.CloseFigure();
		}
		
		public override void DrawPath(Pen pen)
		{
			if (graphicsPath == null)
				return;
			
			XCanvas.DrawPath(Convert(pen), graphicsPath);
		}
		
		public override void FillPath(Brush brush)
		{
			if (graphicsPath == null)
				return;

			XCanvas.DrawPath(Convert(brush), graphicsPath);
		}
		#endregion
		
		#region Wypełnienia kształtów

		public override void FillPolygon(Brush brush, PointF[] points)
		{
			XCanvas.DrawPolygon(Convert(brush), X(points), XFillMode.Alternate);
		}
		
		public override void DrawPolygon(Pen pen, PointF[] points)
		{
			if (pen.Width > 0)
				XCanvas.DrawPolygon(Convert(pen), X(points));
		}

		#endregion


		#region Ellipse, DrawEllipse, FillEllipse
		
		public override void Ellipse(Pen pen, Brush brush, float x, float y, float width, float height)
		{
			XCanvas.DrawEllipse(Convert(brush), x, y, width, height);
			XCanvas.DrawEllipse(Convert(pen), x, y, width, height);
		}
		
		public override void Ellipse(Pen pen, Brush brush, RectangleF rect)
		{
			XCanvas.DrawEllipse(Convert(brush), X(rect));
			XCanvas.DrawEllipse(Convert(pen), X(rect));
		}

		public override void DrawEllipse(Pen pen, float x, float y, float width, float height)
		{
			XCanvas.DrawEllipse(Convert(pen), x, y, width, height);
		}
		
		public override void DrawEllipse(Pen pen, RectangleF rect)
		{
			XCanvas.DrawEllipse(Convert(pen), X(rect));
		}

		public override void FillEllipse(Brush brush, float x, float y, float width, float height)
		{
			XCanvas.DrawEllipse(Convert(brush), x, y, width, height);
		}
		
		public override void FillEllipse(Brush brush, RectangleF rect)
		{
			XCanvas.DrawEllipse(Convert(brush), X(rect));
		}
		#endregion


		#region Rectangle
		
		public override void Rectangle(Pen pen, Brush brush, float x, float y, float width, float height)
		{
			XCanvas.DrawRectangle(Convert(brush), x, y, width, height);
			XCanvas.DrawRectangle(Convert(pen),  x, y, width, height);
		}

		public override void Rectangle(Pen pen, Brush brush, RectangleF rect)
		{
			XCanvas.DrawRectangle(Convert(brush), rect.X, rect.Y, rect.Width, rect.Height);
			
			if (pen.Width > 0)
				XCanvas.DrawRectangle(Convert(pen),  rect.X, rect.Y, rect.Width, rect.Height);
		}
		
		public override void DrawRectangle(Pen pen, float x, float y, float width, float height)
		{
			XCanvas.DrawRectangle(Convert(pen), x, y, width, height);
		}
		
		public override void DrawRectangle(Pen pen, Rectangle rect)
		{
			XCanvas.DrawRectangle(Convert(pen), rect.X, rect.Y, rect.Width, rect.Height);
		}

		public override void DrawRectangle(Pen pen, RectangleF rect)
		{
			XCanvas.DrawRectangle(Convert(pen), rect.X, rect.Y, rect.Width, rect.Height);
		}
		
		public override void DrawRectangleInt(Pen pen, RectangleF rect)
		{
			XCanvas.DrawRectangle(Convert(pen), (int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
		}

		
		public override void FillRectangle(Brush brush, float x, float y, float width, float height)
		{
			XCanvas.DrawRectangle(Convert(brush), x, y, width, height);
		}
		
		public override void FillRectangle(Brush brush, RectangleF rect)
		{
			XCanvas.DrawRectangle(Convert(brush), X(rect));
		}

		#endregion
		
		#region Image

		public override void DrawImage(Image image, RectangleF rect)
		{
			XCanvas.DrawImage(X(image), X(rect));
		}

		public override void DrawImage(Image image, float x, float y, float width, float height)
		{
			XCanvas.DrawImage(X(image), x, y, width, height);
		}
		
		public override void DrawImage(Image image, PointF point)
		{
			XCanvas.DrawImage(X(image), X(point));
		}
		
		public override void DrawImage(Image image, float x, float y)
		{
			XCanvas.DrawImage(X(image), x, y);
		}
		#endregion


		#region Save & Restore
		
		public override void Save()
		{
			// Only one saved state is kept. A second Save overwrites the first, so nested
			// Save/Restore pairs do not work.
			graphicsState = XCanvas.Save();
		}
		
		public override void Restore()
		{
			if (graphicsState != null)
			{
				XCanvas.Restore(graphicsState);
				// It is cleared so that an extra Restore does nothing.
				graphicsState = null;
			}
		}
		#endregion
	}
}

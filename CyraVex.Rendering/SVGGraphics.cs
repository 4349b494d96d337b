/*
 * Records drawing calls as SVG markup in an in-memory string, written through one XmlTextWriter
 * that the constructor opens on the svg root. Shape calls build a temporary GraphicsPath in caller
 * coordinates. Emit then pushes its points through the current matrix into a path element, so
 * geometry reaches the document already in page coordinates, while text and images carry the
 * matrix as a transform attribute instead. Every call reads shared state: the matrix, the Save
 * stack, the open clip group and the path built by the GraphicsPath* calls. SaveToString must come
 * after the last drawing call, because it closes the open group and the root.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace CyraVex.Rendering
{
	/// <summary>
	/// MetaGraphics writing an SVG document: shapes become paths (their outline made by a GDI+
	/// GraphicsPath, in the current transform), text becomes text elements, images embedded PNGs.
	/// </summary>
	public class SVGGraphics : MetaGraphics
	{
		/// <summary>
		/// Collects the whole document; SaveToString reads it back once the root is closed.
		/// </summary>
		readonly StringWriter output = new StringWriter(CultureInfo.InvariantCulture);
		readonly XmlTextWriter writer;
		/// <summary>
		/// Current world-to-page transform, starting as identity; the transform calls prepend to
		/// it, while ResetTransform and BasisMatrix replace it.
		/// </summary>
		Matrix matrix = new Matrix();
		/// <summary>
		/// Transforms pushed by Save; only the matrix is kept, not the clip or the path.
		/// </summary>
		readonly Stack<Matrix> states = new Stack<Matrix>();
		/// <summary>
		/// Path built by the GraphicsPath* calls and drawn by DrawPath/FillPath; null until
		/// GraphicsPathCreate, and null again after GraphicsPathDispose.
		/// </summary>
		GraphicsPath path;
		/// <summary>
		/// Clip in caller coordinates, as GetClip returns it; Empty means no clip.
		/// </summary>
		RectangleF clip = RectangleF.Empty;
		/// <summary>
		/// Counter that gives each clipPath a document-unique id: clip1, clip2, and so on.
		/// </summary>
		int clips;
		/// <summary>
		/// True while a clip-path g element is open; it must be closed before another clip starts
		/// or before the root is closed.
		/// </summary>
		bool clipOpen;
		/// <summary>
		/// One GDI+ context shared by every instance for MeasureString, so measurements ignore this
		/// object's matrix.
		/// </summary>
		static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));

		public SVGGraphics() : this(0, 0)
		{
		}

		/// <summary>
		/// Width and height become root attributes only when both are positive; the parameterless
		/// constructor passes zeros and so writes neither.
		/// </summary>
		public SVGGraphics(float width, float height)
		{
			writer = new XmlTextWriter(output);
			// Passing the namespace makes the writer declare it as the default xmlns on the root.
			writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
			// Declares the xlink prefix that DrawImage's href attribute uses.
			writer.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
			if (width > 0 && height > 0)
			{
				writer.WriteAttributeString("width", N(width));
				writer.WriteAttributeString("height", N(height));
			}
		}

		/// <summary>The writer of the document, for elements the caller writes itself.</summary>
		public XmlTextWriter GetXmlWriter()
		{
			return writer;
		}

		/// <summary>The finished document.</summary>
		public string SaveToString()
		{
			// Closes a clip group left open and then the root element, so this is called once,
			// after all drawing; the flush moves pending markup into output before it is read.
			if (clipOpen)
				writer.WriteEndElement();
			clipOpen = false;
			writer.WriteEndElement();
			writer.Flush();
			return output.ToString();
		}

		public override void Save(string fileName)
		{
			// With Encoding.UTF8, File.WriteAllText writes a byte order mark before the markup.
			File.WriteAllText(fileName, SaveToString(), Encoding.UTF8);
		}

		/// <summary>
		/// Formats with at most two decimals and a '.' point whatever the thread culture: 3.14159
		/// gives "3.14" and 2.0 gives "2".
		/// </summary>
		static string N(float value)
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Colour as lowercase #rrggbb, e.g. ARGB(255, 255, 128, 0) gives "#ff8000"; a fully
		/// transparent colour gives "none", and any other alpha is dropped here (Emit writes fill
		/// opacity separately).
		/// </summary>
		static string C(Color color)
		{
			return color.A == 0 ? "none" : "#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2");
		}

		/// <summary>
		/// Reduces a brush to one colour: a hatch keeps only its foreground, a linear gradient only
		/// its first colour, and any other brush type becomes black.
		/// </summary>
		static Color BrushColor(Brush brush)
		{
			if (brush is SolidBrush) return ((SolidBrush)brush).Color;
			if (brush is HatchBrush) return ((HatchBrush)brush).ForegroundColor;
			if (brush is LinearGradientBrush) return ((LinearGradientBrush)brush).LinearColors[0];
			return Color.Black;
		}

		/// <summary>Writes the outline of the figure (in page coordinates) filled and/or stroked.</summary>
		void Emit(GraphicsPath figure, Pen pen, Brush brush)
		{
			// An empty figure writes no element at all.
			if (figure.PointCount == 0)
				return;
			// Points are moved into page coordinates here, so the path element needs no transform
			// attribute.
			PointF[] points = figure.PathPoints;
			byte[] types = figure.PathTypes;
			matrix.TransformPoints(points);
			StringBuilder d = new StringBuilder();
			// Counts consecutive Bezier points; each cubic segment has three (two controls and an
			// end), so a 'C' goes before the 1st, 4th, 7th point of a run. Start followed by six
			// Bezier points gives "M p0 C p1 p2 p3 C p4 p5 p6", and any non-Bezier point resets
			// the count.
			int bezier = 0;
			for (int i = 0; i < points.Length; i++)
			{
				// The low three bits are the point type (Start, Line or Bezier); the high bits
				// carry flags such as CloseSubpath.
				int type = types[i] & 7;
				bezier = type == (int)PathPointType.Bezier ? bezier + 1 : 0;
				// Only Start, Line and Bezier points get commands; GraphicsPath turns arcs, pies,
				// ellipses and curves into Beziers, so M, L, C and Z cover every shape drawn here.
				if (type == (int)PathPointType.Start) d.Append('M');
				else if (bezier % 3 == 1) d.Append('C');
				else if (type == (int)PathPointType.Line) d.Append('L');
				d.Append(N(points[i].X)).Append(',').Append(N(points[i].Y)).Append(' ');
				// Z follows the point that carries the CloseSubpath flag, closing that figure back
				// to its M point.
				if ((types[i] & (byte)PathPointType.CloseSubpath) != 0) d.Append("Z ");
			}
			writer.WriteStartElement("path");
			writer.WriteAttributeString("d", d.ToString().TrimEnd());
			// A null brush gives no fill; a transparent brush colour also yields "none" through C.
			writer.WriteAttributeString("fill", brush == null ? "none" : C(BrushColor(brush)));
			// Opacity is written only for partial alpha: A = 128 gives 128 / 255 ≈ 0.502, written
			// "0.5".
			if (brush != null && BrushColor(brush).A > 0 && BrushColor(brush).A < 255)
				writer.WriteAttributeString("fill-opacity", N(BrushColor(brush).A / 255f));
			if (pen != null)
			{
				writer.WriteAttributeString("stroke", C(pen.Color));
				// Scales the pen width by the geometric mean of the x and y scale factors: after
				// ScaleTransform(2, 8), a 0.5 pen gives 0.5 × √16 = 2.
				writer.WriteAttributeString("stroke-width", N(pen.Width * (float)Math.Sqrt(Math.Abs(matrix.Elements[0] * matrix.Elements[3]))));
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Builds a throwaway GraphicsPath with the given callback, emits it, then disposes it; a
		/// null pen or brush turns off stroke or fill.
		/// </summary>
		void Shape(Pen pen, Brush brush, Action<GraphicsPath> build)
		{
			using (GraphicsPath figure = new GraphicsPath())
			{
				build(figure);
				Emit(figure, pen, brush);
			}
		}

		/// <summary>
		/// Each overload only chooses which GraphicsPath Add call describes the outline; a Fill
		/// passes no pen and a Draw passes no brush.
		/// </summary>
		public override void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle) { Shape(null, brush, p => p.AddPie(rect, startAngle, sweepAngle)); }
		public override void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle) { Shape(null, brush, p => p.AddPie(x, y, width, height, startAngle, sweepAngle)); }
		public override void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle) { Shape(null, brush, p => p.AddPie(x, y, width, height, startAngle, sweepAngle)); }
		public override void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle) { Shape(pen, null, p => p.AddPie(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle)); }
		/// <summary>
		/// AddCurve gives an open cardinal spline through the points; FillCurve uses AddClosedCurve
		/// so the filled region is closed.
		/// </summary>
		public override void DrawCurve(Pen pen, PointF[] points) { Shape(pen, null, p => p.AddCurve(points)); }
		public override void FillCurve(Brush brush, PointF[] points) { Shape(null, brush, p => p.AddClosedCurve(points)); }
		/// <summary>
		/// Needs a path from GraphicsPathCreate; the shared path is emitted in the current
		/// transform and stays available for more draws until GraphicsPathDispose.
		/// </summary>
		public override void DrawPath(Pen pen) { Emit(path, pen, null); }
		public override void FillPath(Brush brush) { Emit(path, null, brush); }

		/// <summary>The drawing that follows is clipped to rect (until ResetClip or another SetClip).</summary>
		public override void SetClip(RectangleF rect)
		{
			// Closing the previous group first keeps clip groups from nesting, so a new clip
			// replaces the old one instead of intersecting it.
			ResetClip();
			clip = rect;
			// Only two opposite corners are transformed, and min and abs rebuild an axis-aligned
			// box. A flip is therefore handled: rect (10, 20, 30, 40) under ScaleTransform(2, -1)
			// maps to (20, -20) and (80, -60), giving x 20, y -60, width 60, height 40.
			PointF[] corners = { rect.Location, new PointF(rect.Right, rect.Bottom) };
			matrix.TransformPoints(corners);
			string id = "clip" + (++clips);
			// The clipPath definition is written inline at the current point of the document and
			// referenced by the g element that follows it.
			writer.WriteStartElement("clipPath");
			writer.WriteAttributeString("id", id);
			writer.WriteStartElement("rect");
			writer.WriteAttributeString("x", N(Math.Min(corners[0].X, corners[1].X)));
			writer.WriteAttributeString("y", N(Math.Min(corners[0].Y, corners[1].Y)));
			writer.WriteAttributeString("width", N(Math.Abs(corners[1].X - corners[0].X)));
			writer.WriteAttributeString("height", N(Math.Abs(corners[1].Y - corners[0].Y)));
			writer.WriteEndElement();
			writer.WriteEndElement();
			// Everything drawn until the next ResetClip, SetClip or SaveToString lands inside this
			// group.
			writer.WriteStartElement("g");
			writer.WriteAttributeString("clip-path", "url(#" + id + ")");
			clipOpen = true;
		}

		public override RectangleF GetClip() { return clip; }

		public override void ResetClip()
		{
			// With no clip open this only clears the stored rectangle.
			if (clipOpen)
				writer.WriteEndElement();
			clipOpen = false;
			clip = RectangleF.Empty;
		}

		/// <summary>
		/// Matrix operations prepend by default, so a later transform applies to coordinates before
		/// the earlier ones, as with Graphics.TranslateTransform.
		/// </summary>
		public override void TranslateTransform(float dx, float dy) { matrix.Translate(dx, dy); }
		public override void ResetTransform() { matrix = new Matrix(); }
		public override void RotateTransform(float angle) { matrix.Rotate(angle); }
		public override void ScaleTransform(float sx, float sy) { matrix.Scale(sx, sy); }
		/// <summary>
		/// The basis is cloned so later changes by the caller do not move this drawing; null resets
		/// to identity.
		/// </summary>
		public override void BasisMatrix(Matrix basis) { matrix = basis == null ? new Matrix() : basis.Clone(); }
		public override SmoothingMode SmoothingMode { get; set; }
		public override TextRenderingHint TextRenderingHint { get; set; }
		/// <summary>
		/// Measured with the shared context, so results are in untransformed units whatever the
		/// current matrix.
		/// </summary>
		public override SizeF MeasureString(String text, Font font) { return measure.MeasureString(text, font); }
		public override SizeF MeasureString(String text, Font font, int width, StringFormat format) { return measure.MeasureString(text, font, width, format); }

		/// <summary>
		/// These wrappers forward to the shared path and need GraphicsPathCreate first; with no
		/// path they throw NullReferenceException.
		/// </summary>
		public override int GraphicsPathPointCount { get { return path.PointCount; } }
		public override PointF[] GraphicsPathPathPoints { get { return path.PathPoints; } }
		/// <summary>
		/// Returns the new path so the caller can also add to it directly.
		/// </summary>
		public override GraphicsPath GraphicsPathCreate() { return path = new GraphicsPath(); }
		public override void GraphicsPathCreate(PointF[] pts, byte[] types) { path = new GraphicsPath(pts, types); }
		/// <summary>
		/// May be called with no path; afterwards the path is null until the next create.
		/// </summary>
		public override void GraphicsPathDispose() { if (path != null) path.Dispose(); path = null; }
		public override void GraphicsPathAddArc(RectangleF rect, float startAngle, float sweepAngle) { path.AddArc(rect, startAngle, sweepAngle); }
		public override void GraphicsPathAddArc(float x, float y, float width, float height, float startAngle, float sweepAngle) { path.AddArc(x, y, width, height, startAngle, sweepAngle); }
		public override void GraphicsPathAddLine(float x1, float y1, float x2, float y2) { path.AddLine(x1, y1, x2, y2); }
		public override void GraphicsPathAddLines(PointF[] points) { path.AddLines(points); }
		public override void GraphicsPathAddCurve(PointF[] points) { path.AddCurve(points); }
		public override void GraphicsPathAddPie(Rectangle rect, float startAngle, float sweepAngle) { path.AddPie(rect, startAngle, sweepAngle); }
		public override void GraphicsPathAddPie(float x, float y, float width, float height, float startAngle, float sweepAngle) { path.AddPie(x, y, width, height, startAngle, sweepAngle); }
		public override void GraphicsPathCloseFigure() { path.CloseFigure(); }

		public override void FillPolygon(Brush brush, PointF[] points) { Shape(null, brush, p => p.AddPolygon(points)); }
		public override void DrawPolygon(Pen pen, PointF[] points) { Shape(pen, null, p => p.AddPolygon(points)); }
		/// <summary>
		/// With both pen and brush, Ellipse and Rectangle emit one path element that carries both
		/// fill and stroke.
		/// </summary>
		public override void Ellipse(Pen pen, Brush brush, float x, float y, float width, float height) { Shape(pen, brush, p => p.AddEllipse(x, y, width, height)); }
		public override void Ellipse(Pen pen, Brush brush, RectangleF rect) { Shape(pen, brush, p => p.AddEllipse(rect)); }
		public override void DrawEllipse(Pen pen, float x, float y, float width, float height) { Shape(pen, null, p => p.AddEllipse(x, y, width, height)); }
		public override void DrawEllipse(Pen pen, RectangleF rect) { Shape(pen, null, p => p.AddEllipse(rect)); }
		public override void FillEllipse(Brush brush, float x, float y, float width, float height) { Shape(null, brush, p => p.AddEllipse(x, y, width, height)); }
		public override void FillEllipse(Brush brush, RectangleF rect) { Shape(null, brush, p => p.AddEllipse(rect)); }
		public override void Rectangle(Pen pen, Brush brush, float x, float y, float width, float height) { Shape(pen, brush, p => p.AddRectangle(new RectangleF(x, y, width, height))); }
		public override void Rectangle(Pen pen, Brush brush, RectangleF rect) { Shape(pen, brush, p => p.AddRectangle(rect)); }
		/// <summary>
		/// Rectangle.Round rounds x, y, width and height one by one: (1.4, 2.6, 10.2, 3.7) becomes
		/// (1, 3, 10, 4).
		/// </summary>
		public override void DrawRectangleInt(Pen pen, RectangleF rect) { Shape(pen, null, p => p.AddRectangle(System.Drawing.Rectangle.Round(rect))); }
		public override void DrawRectangle(Pen pen, float x, float y, float width, float height) { Shape(pen, null, p => p.AddRectangle(new RectangleF(x, y, width, height))); }
		public override void DrawRectangle(Pen pen, RectangleF rect) { Shape(pen, null, p => p.AddRectangle(rect)); }
		public override void DrawRectangle(Pen pen, Rectangle rect) { Shape(pen, null, p => p.AddRectangle(rect)); }
		public override void FillRectangle(Brush brush, float x, float y, float width, float height) { Shape(null, brush, p => p.AddRectangle(new RectangleF(x, y, width, height))); }
		public override void FillRectangle(Brush brush, RectangleF rect) { Shape(null, brush, p => p.AddRectangle(rect)); }
		public override void FillRectangle(Brush brush, Rectangle rect) { Shape(null, brush, p => p.AddRectangle(rect)); }
		public override void DrawLine(Pen pen, float x1, float y1, float x2, float y2) { Shape(pen, null, p => p.AddLine(x1, y1, x2, y2)); }
		public override void DrawLine(Pen pen, PointF pt1, PointF pt2) { Shape(pen, null, p => p.AddLine(pt1, pt2)); }
		/// <summary>
		/// spline chooses a cardinal curve through the points over straight segments.
		/// </summary>
		public override void DrawLines(Pen pen, PointF[] points, bool spline) { Shape(pen, null, p => { if (spline) p.AddCurve(points); else p.AddLines(points); }); }

		/// <summary>
		/// The short overloads route to the full DrawString with GenericDefault; point forms use a
		/// zero-size rect, so every alignment anchors at the point itself.
		/// </summary>
		public override void DrawString(String text, Font font, Brush brush, RectangleF rect) { DrawString(text, font, brush, rect, StringFormat.GenericDefault); }
		public override void DrawString(String text, Font font, Brush brush, float x, float y) { DrawString(text, font, brush, new RectangleF(x, y, 0, 0), StringFormat.GenericDefault); }
		public override void DrawString(String text, Font font, Brush brush, PointF point) { DrawString(text, font, brush, new RectangleF(point, SizeF.Empty), StringFormat.GenericDefault); }
		public override void DrawString(String text, Font font, Brush brush, float x, float y, StringFormat strFormat) { DrawString(text, font, brush, new RectangleF(x, y, 0, 0), strFormat); }
		public override void DrawString(String text, Font font, Brush brush, PointF point, StringFormat strFormat) { DrawString(text, font, brush, new RectangleF(point, SizeF.Empty), strFormat); }

		/// <summary>
		/// One text element, its lines as tspans, placed in rect by the format's alignments (in the
		/// current transform).
		/// </summary>
		public override void DrawString(String text, Font font, Brush brush, RectangleF rect, StringFormat strFormat)
		{
			// Null or empty text writes no element.
			if (string.IsNullOrEmpty(text))
				return;
			// Both CRLF and LF break lines; each line becomes its own tspan.
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			float size = font.SizeInPoints;
			// Line spacing is a fixed 1.15 times the point size, not read from the font.
			float lineHeight = size * 1.15f;
			// x is the point that text-anchor aligns to: the left edge, the centre or the right
			// edge of rect.
			float x = strFormat.Alignment == StringAlignment.Center ? rect.X + rect.Width / 2 : strFormat.Alignment == StringAlignment.Far ? rect.Right : rect.X;
			// y starts at the first baseline, one font size below the top. With 10 pt, 3 lines
			// (34.5 high) and a 60-high rect centred, y = Y + 10 + (60 - 34.5) / 2 = Y + 22.75.
			float y = rect.Y + size;
			if (strFormat.LineAlignment == StringAlignment.Center) y += (rect.Height - lineHeight * lines.Length) / 2;
			else if (strFormat.LineAlignment == StringAlignment.Far) y += rect.Height - lineHeight * lines.Length;
			float[] m = matrix.Elements;
			writer.WriteStartElement("text");
			// The six matrix elements are in SVG's matrix(a b c d e f) order, so text coordinates
			// stay in caller units and the whole text moves, turns and scales with the transform.
			writer.WriteAttributeString("transform", "matrix(" + N(m[0]) + " " + N(m[1]) + " " + N(m[2]) + " " + N(m[3]) + " " + N(m[4]) + " " + N(m[5]) + ")");
			writer.WriteAttributeString("font-family", font.FontFamily.Name);
			writer.WriteAttributeString("font-size", N(size));
			if (font.Bold) writer.WriteAttributeString("font-weight", "bold");
			if (font.Italic) writer.WriteAttributeString("font-style", "italic");
			if (font.Underline) writer.WriteAttributeString("text-decoration", "underline");
			// Colour only: a partly transparent brush is written opaque here.
			writer.WriteAttributeString("fill", C(BrushColor(brush)));
			writer.WriteAttributeString("text-anchor", strFormat.Alignment == StringAlignment.Center ? "middle" : strFormat.Alignment == StringAlignment.Far ? "end" : "start");
			for (int i = 0; i < lines.Length; i++)
			{
				writer.WriteStartElement("tspan");
				writer.WriteAttributeString("x", N(x));
				writer.WriteAttributeString("y", N(y + i * lineHeight));
				// WriteString escapes markup characters in the text.
				writer.WriteString(lines[i]);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		public override void DrawTextBox(String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush) { DrawTextBox(text, rect, pen, brush, font, fontBrush, StringFormat.GenericDefault); }

		public override void DrawTextBox(String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush, StringFormat strFormat)
		{
			// The box is drawn before the text so the text lies on top.
			Rectangle(pen, brush, rect);
			DrawString(text, font, fontBrush, rect, strFormat);
		}

		/// <summary>
		/// Without a size, the image's own pixel width and height become the rect size.
		/// </summary>
		public override void DrawImage(Image image, float x, float y) { DrawImage(image, new RectangleF(x, y, image.Width, image.Height)); }
		public override void DrawImage(Image image, PointF point) { DrawImage(image, new RectangleF(point.X, point.Y, image.Width, image.Height)); }
		public override void DrawImage(Image image, float x, float y, float width, float height) { DrawImage(image, new RectangleF(x, y, width, height)); }

		/// <summary>The image embedded as a PNG data address.</summary>
		public override void DrawImage(Image image, RectangleF rect)
		{
			// The whole image is re-encoded as PNG and inlined as base64 in a data address, so the
			// document refers to no external file.
			MemoryStream png = new MemoryStream();
			image.Save(png, ImageFormat.Png);
			float[] m = matrix.Elements;
			writer.WriteStartElement("image");
			writer.WriteAttributeString("transform", "matrix(" + N(m[0]) + " " + N(m[1]) + " " + N(m[2]) + " " + N(m[3]) + " " + N(m[4]) + " " + N(m[5]) + ")");
			writer.WriteAttributeString("x", N(rect.X));
			writer.WriteAttributeString("y", N(rect.Y));
			writer.WriteAttributeString("width", N(rect.Width));
			writer.WriteAttributeString("height", N(rect.Height));
			// Passing the xlink namespace lets the writer reuse the xlink prefix declared on the
			// root.
			writer.WriteAttributeString("xlink", "href", "http://www.w3.org/1999/xlink", "data:image/png;base64," + Convert.ToBase64String(png.ToArray()));
			writer.WriteEndElement();
		}

		/// <summary>
		/// Pushes a copy so later transform calls do not alter the saved one.
		/// </summary>
		public override void Save() { states.Push(matrix.Clone()); }
		/// <summary>
		/// Each Restore needs an earlier Save, since Pop on an empty stack throws
		/// InvalidOperationException. Only the transform comes back; the clip stays as it is.
		/// </summary>
		public override void Restore() { matrix = states.Pop(); }

		public override void Dispose()
		{
			// Closing ends the writer and its output, so SaveToString has to come first.
			writer.Close();
		}
	}
}

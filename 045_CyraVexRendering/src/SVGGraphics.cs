using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Xml;

namespace CyraVex.Rendering
{
	/// <summary>
	/// MetaGraphics writing an SVG document. Shapes go through a GraphicsPath and are written as
	/// path elements; the transform is written on each element, the clip on a group around it.
	/// </summary>
    public class SVGGraphics : MetaGraphics
    {
        readonly StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
        XmlTextWriter writer;
        GraphicsPath path;
        Matrix matrix = new Matrix();
        RectangleF clip = RectangleF.Empty, deviceClip = RectangleF.Empty;
        int clipCount, regions;
        readonly Stack<object[]> states = new Stack<object[]>();
        readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
        string result;

        public SVGGraphics() : this(0, 0) { }

        public SVGGraphics(float width, float height)
        {
            writer = new XmlTextWriter(text);
            writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
            writer.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
            if (width > 0) writer.WriteAttributeString("width", F(width));
            if (height > 0) writer.WriteAttributeString("height", F(height));
        }

        public XmlTextWriter GetXmlWriter() { return writer; }

        public string SaveToString()
        {
            if (result == null)
            {
                for (; regions > 0; regions--) writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                result = text.ToString();
            }
            return result;
        }

        public override void Save(string fileName) { File.WriteAllText(fileName, SaveToString()); }
        public override void Dispose() { measure.Dispose(); writer.Close(); }

        static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
        static string Rgb(Color c) { return "rgb(" + c.R + "," + c.G + "," + c.B + ")"; }
        static Color ColorOf(Brush brush)
        {
            if (brush is SolidBrush) return ((SolidBrush)brush).Color;
            if (brush is LinearGradientBrush) return ((LinearGradientBrush)brush).LinearColors[0];
            if (brush is HatchBrush) return ((HatchBrush)brush).ForegroundColor;
            return Color.Black;
        }

        /// <summary>Opens the element, in a clipping group when a clip is set; the transform goes on the element.</summary>
        void Start(string name)
        {
            if (!deviceClip.IsEmpty)
            {
                string id = "clip" + (++clipCount);
                writer.WriteStartElement("clipPath"); writer.WriteAttributeString("id", id);
                writer.WriteStartElement("rect");
                writer.WriteAttributeString("x", F(deviceClip.X)); writer.WriteAttributeString("y", F(deviceClip.Y));
                writer.WriteAttributeString("width", F(deviceClip.Width)); writer.WriteAttributeString("height", F(deviceClip.Height));
                writer.WriteEndElement(); writer.WriteEndElement();
                writer.WriteStartElement("g"); writer.WriteAttributeString("clip-path", "url(#" + id + ")");
            }
            writer.WriteStartElement(name);
            if (!matrix.IsIdentity)
            {
                float[] m = matrix.Elements;
                writer.WriteAttributeString("transform", "matrix(" + F(m[0]) + " " + F(m[1]) + " " + F(m[2]) + " " + F(m[3]) + " " + F(m[4]) + " " + F(m[5]) + ")");
            }
        }

        void End()
        {
            writer.WriteEndElement();
            if (!deviceClip.IsEmpty) writer.WriteEndElement();
        }

        void Shape(GraphicsPath shape, Pen pen, Brush brush)
        {
            PointF[] pts = shape.PathPoints;
            byte[] types = shape.PathTypes;
            var d = new System.Text.StringBuilder();
            for (int i = 0; i < pts.Length; i++)
            {
                int type = types[i] & 7;
                if (type == 0) d.Append('M');
                else if (type == 1) d.Append('L');
                else if (type == 3 && (types[i - 1] & 7) != 3) d.Append('C');
                d.Append(F(pts[i].X)).Append(' ').Append(F(pts[i].Y)).Append(' ');
                if ((types[i] & 0x80) != 0) d.Append('Z');
            }
            Start("path");
            writer.WriteAttributeString("d", d.ToString().Trim());
            Paint(pen, brush);
            End();
        }

        void Paint(Pen pen, Brush brush)
        {
            Color fill = brush == null ? Color.Empty : ColorOf(brush);
            writer.WriteAttributeString("fill", brush == null ? "none" : Rgb(fill));
            if (brush != null && fill.A < 255) writer.WriteAttributeString("fill-opacity", F(fill.A / 255f));
            if (pen == null) return;
            writer.WriteAttributeString("stroke", Rgb(pen.Color));
            if (pen.Color.A < 255) writer.WriteAttributeString("stroke-opacity", F(pen.Color.A / 255f));
            writer.WriteAttributeString("stroke-width", F(pen.Width));
        }

        void Shape(Action<GraphicsPath> add, Pen pen, Brush brush)
        {
            using (var shape = new GraphicsPath()) { add(shape); Shape(shape, pen, brush); }
        }

        public override void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle) { Shape(p => p.AddPie(rect, startAngle, sweepAngle), null, brush); }
        public override void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle) { Shape(p => p.AddPie(x, y, width, height, startAngle, sweepAngle), null, brush); }
        public override void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle) { Shape(p => p.AddPie(x, y, width, height, startAngle, sweepAngle), null, brush); }
        public override void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle) { Shape(p => p.AddPie(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle), pen, null); }
        public override void DrawCurve(Pen pen, PointF[] points) { Shape(p => p.AddCurve(points), pen, null); }
        public override void FillCurve(Brush brush, PointF[] points) { Shape(p => p.AddClosedCurve(points), null, brush); }
        public override void DrawPath(Pen pen) { Shape(path, pen, null); }
        public override void FillPath(Brush brush) { Shape(path, null, brush); }

        public override void SetClip(RectangleF rect)
        {
            clip = rect;
            PointF[] corners = { rect.Location, new PointF(rect.Right, rect.Bottom) };
            matrix.TransformPoints(corners);
            deviceClip = RectangleF.FromLTRB(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[0].Y, corners[1].Y), Math.Max(corners[0].X, corners[1].X), Math.Max(corners[0].Y, corners[1].Y));
        }
        public override RectangleF GetClip() { return clip; }
        public override void ResetClip() { clip = deviceClip = RectangleF.Empty; }
        public override void TranslateTransform(float dx, float dy) { matrix.Translate(dx, dy); }
        public override void ResetTransform() { matrix.Reset(); }
        public override void RotateTransform(float angle) { matrix.Rotate(angle); }
        public override void ScaleTransform(float sx, float sy) { matrix.Scale(sx, sy); }
        public override SmoothingMode SmoothingMode { get; set; }
        public override TextRenderingHint TextRenderingHint { get; set; }
        public override SizeF MeasureString(String text, Font font) { return measure.MeasureString(text, font); }
        public override SizeF MeasureString(String text, Font font, int width, StringFormat format) { return measure.MeasureString(text, font, width, format); }

        public override int GraphicsPathPointCount { get { return path.PointCount; } }
        public override PointF[] GraphicsPathPathPoints { get { return path.PathPoints; } }
        public override GraphicsPath GraphicsPathCreate() { return path = new GraphicsPath(); }
        public override void GraphicsPathCreate(PointF[] pts, byte[] types) { path = new GraphicsPath(pts, types); }
        public override void GraphicsPathDispose() { if (path != null) path.Dispose(); path = null; }
        public override void GraphicsPathAddArc(RectangleF rect, float startAngle, float sweepAngle) { path.AddArc(rect, startAngle, sweepAngle); }
        public override void GraphicsPathAddArc(float x, float y, float width, float height, float startAngle, float sweepAngle) { path.AddArc(x, y, width, height, startAngle, sweepAngle); }
        public override void GraphicsPathAddLine(float x1, float y1, float x2, float y2) { path.AddLine(x1, y1, x2, y2); }
        public override void GraphicsPathAddLines(PointF[] points) { path.AddLines(points); }
        public override void GraphicsPathAddCurve(PointF[] points) { path.AddCurve(points); }
        public override void GraphicsPathAddPie(Rectangle rect, float startAngle, float sweepAngle) { path.AddPie(rect, startAngle, sweepAngle); }
        public override void GraphicsPathAddPie(float x, float y, float width, float height, float startAngle, float sweepAngle) { path.AddPie(x, y, width, height, startAngle, sweepAngle); }
        public override void GraphicsPathCloseFigure() { path.CloseFigure(); }

        public override void FillPolygon(Brush brush, PointF[] points) { Shape(p => p.AddPolygon(points), null, brush); }
        public override void DrawPolygon(Pen pen, PointF[] points) { Shape(p => p.AddPolygon(points), pen, null); }
        public override void Ellipse(Pen pen, Brush brush, float x, float y, float width, float height) { Ellipse(pen, brush, new RectangleF(x, y, width, height)); }
        public override void Ellipse(Pen pen, Brush brush, RectangleF rect) { Shape(p => p.AddEllipse(rect), pen, brush); }
        public override void DrawEllipse(Pen pen, float x, float y, float width, float height) { Ellipse(pen, null, x, y, width, height); }
        public override void DrawEllipse(Pen pen, RectangleF rect) { Ellipse(pen, null, rect); }
        public override void FillEllipse(Brush brush, float x, float y, float width, float height) { Ellipse(null, brush, x, y, width, height); }
        public override void FillEllipse(Brush brush, RectangleF rect) { Ellipse(null, brush, rect); }
        public override void Rectangle(Pen pen, Brush brush, float x, float y, float width, float height) { Rectangle(pen, brush, new RectangleF(x, y, width, height)); }
        public override void Rectangle(Pen pen, Brush brush, RectangleF rect) { Shape(p => p.AddRectangle(rect), pen, brush); }
        public override void DrawRectangleInt(Pen pen, RectangleF rect) { Rectangle(pen, null, System.Drawing.Rectangle.Round(rect)); }
        public override void DrawRectangle(Pen pen, float x, float y, float width, float height) { Rectangle(pen, null, x, y, width, height); }
        public override void DrawRectangle(Pen pen, RectangleF rect) { Rectangle(pen, null, rect); }
        public override void DrawRectangle(Pen pen, Rectangle rect) { Rectangle(pen, null, rect); }
        public override void FillRectangle(Brush brush, float x, float y, float width, float height) { Rectangle(null, brush, x, y, width, height); }
        public override void FillRectangle(Brush brush, RectangleF rect) { Rectangle(null, brush, rect); }
        public override void FillRectangle(Brush brush, Rectangle rect) { Rectangle(null, brush, rect); }

        public override void DrawString(String text, Font font, Brush brush, RectangleF rect) { DrawString(text, font, brush, rect, StringFormat.GenericDefault); }
        public override void DrawString(String text, Font font, Brush brush, float x, float y) { DrawString(text, font, brush, new RectangleF(x, y, 0, 0), StringFormat.GenericDefault); }
        public override void DrawString(String text, Font font, Brush brush, PointF point) { DrawString(text, font, brush, point.X, point.Y); }
        public override void DrawString(String text, Font font, Brush brush, float x, float y, StringFormat strFormat) { DrawString(text, font, brush, new RectangleF(x, y, 0, 0), strFormat); }
        public override void DrawString(String text, Font font, Brush brush, PointF point, StringFormat strFormat) { DrawString(text, font, brush, point.X, point.Y, strFormat); }
        /// <summary>The text is placed by the format's alignments in the rectangle (a point when it has no size); it is not wrapped.</summary>
        public override void DrawString(String text, Font font, Brush brush, RectangleF rect, StringFormat strFormat)
        {
            Start("text");
            float[] at = { rect.X, rect.X + rect.Width / 2, rect.Right };
            float[] top = { rect.Y, rect.Y + rect.Height / 2, rect.Bottom };
            writer.WriteAttributeString("x", F(at[(int)strFormat.Alignment]));
            writer.WriteAttributeString("y", F(top[(int)strFormat.LineAlignment]));
            writer.WriteAttributeString("text-anchor", new[] { "start", "middle", "end" }[(int)strFormat.Alignment]);
            writer.WriteAttributeString("dominant-baseline", new[] { "text-before-edge", "middle", "text-after-edge" }[(int)strFormat.LineAlignment]);
            writer.WriteAttributeString("font-family", font.FontFamily.Name);
            writer.WriteAttributeString("font-size", F(font.SizeInPoints * 96 / 72));
            if (font.Bold) writer.WriteAttributeString("font-weight", "bold");
            if (font.Italic) writer.WriteAttributeString("font-style", "italic");
            Paint(null, brush);
            writer.WriteString(text);
            End();
        }
        public override void DrawTextBox(String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush) { DrawTextBox(text, rect, pen, brush, font, fontBrush, StringFormat.GenericDefault); }
        public override void DrawTextBox(String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush, StringFormat strFormat)
        {
            Rectangle(pen, brush, rect);
            DrawString(text, font, fontBrush, rect, strFormat);
        }

        public override void DrawLine(Pen pen, float x1, float y1, float x2, float y2) { Shape(p => p.AddLine(x1, y1, x2, y2), pen, null); }
        public override void DrawLine(Pen pen, PointF pt1, PointF pt2) { DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y); }
        public override void DrawLines(Pen pen, PointF[] points, bool spline)
        {
            if (spline) DrawCurve(pen, points); else Shape(p => p.AddLines(points), pen, null);
        }

        /// <summary>The image is written into the document as PNG data.</summary>
        public override void DrawImage(Image image, RectangleF rect)
        {
            var png = new MemoryStream();
            image.Save(png, ImageFormat.Png);
            Start("image");
            writer.WriteAttributeString("x", F(rect.X)); writer.WriteAttributeString("y", F(rect.Y));
            writer.WriteAttributeString("width", F(rect.Width)); writer.WriteAttributeString("height", F(rect.Height));
            writer.WriteAttributeString("xlink", "href", "http://www.w3.org/1999/xlink", "data:image/png;base64," + Convert.ToBase64String(png.ToArray()));
            End();
        }
        public override void DrawImage(Image image, float x, float y, float width, float height) { DrawImage(image, new RectangleF(x, y, width, height)); }
        public override void DrawImage(Image image, PointF point) { DrawImage(image, point.X, point.Y); }
        public override void DrawImage(Image image, float x, float y) { DrawImage(image, new RectangleF(x, y, image.Width, image.Height)); }

        public override void Save() { states.Push(new object[] { matrix.Clone(), clip, deviceClip }); }
        public override void Restore()
        {
            if (states.Count == 0) return;
            object[] state = states.Pop();
            matrix = (Matrix)state[0]; clip = (RectangleF)state[1]; deviceClip = (RectangleF)state[2];
        }

        /// <summary>A region is a group named by id, or by class when isClass is set; an end without its start closes nothing.</summary>
        public override void StartRegion(string name = null, Dictionary<string, string> attributes = null, bool isClass = false)
        {
            writer.WriteStartElement("g");
            if (name != null) writer.WriteAttributeString(isClass ? "class" : "id", name);
            if (attributes != null) foreach (var a in attributes) writer.WriteAttributeString(a.Key, a.Value);
            regions++;
        }
        public override void EndRegion() { if (regions > 0) { regions--; writer.WriteEndElement(); } }
    }
}

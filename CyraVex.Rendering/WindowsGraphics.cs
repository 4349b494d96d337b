/*
 * Implements MetaGraphics by handing each call straight to one System.Drawing Graphics, so
 * transform, clip, smoothing and text hinting all live in that Graphics rather than in this
 * object. The only state kept here is the path built through the GraphicsPath* calls, which
 * DrawPath and FillPath draw, and a stack of saved graphics states for Save and Restore. Combined
 * calls such as Ellipse, Rectangle and DrawTextBox are made of fill, stroke and text calls in a
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace CyraVex.Rendering
{
	/// <summary>
	/// MetaGraphics drawing on a System.Drawing Graphics (screen, printer, bitmap, metafile).
	/// </summary>
    public class WindowsGraphics : MetaGraphics
    {
        /// <summary>
        /// Target of every call; the protected constructor leaves it null, so a subclass has to set
        /// it before drawing.
        /// </summary>
        protected Graphics canvas;
        /// <summary>
        /// Path built by the GraphicsPath* calls; it is null until GraphicsPathCreate and after
        /// GraphicsPathDispose, and the path wrappers throw NullReferenceException while it is
        /// null.
        /// </summary>
        GraphicsPath path;
        /// <summary>
        /// States from canvas.Save, popped in reverse order by Restore.
        /// </summary>
        readonly Stack<GraphicsState> states = new Stack<GraphicsState>();

        protected WindowsGraphics() { }

        /// <summary>
        /// Wraps graphics as given; all later calls draw on it.
        /// </summary>
        public WindowsGraphics(Graphics graphics) { canvas = graphics; }

        /// <summary>
        /// Current world transform of the canvas, including any translate, rotate or scale applied
        /// through this object.
        /// </summary>
        public Matrix GetMatrix() { return canvas.Transform; }

        public override void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle) { canvas.FillPie(brush, rect, startAngle, sweepAngle); }
        public override void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle) { canvas.FillPie(brush, x, y, width, height, startAngle, sweepAngle); }
        public override void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle) { canvas.FillPie(brush, x, y, width, height, startAngle, sweepAngle); }
        public override void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle) { canvas.DrawPie(pen, rect, startAngle, sweepAngle); }
        public override void DrawCurve(Pen pen, PointF[] points) { canvas.DrawCurve(pen, points); }
        /// <summary>
        /// Fills a closed cardinal spline through the points.
        /// </summary>
        public override void FillCurve(Brush brush, PointF[] points) { canvas.FillClosedCurve(brush, points); }
        /// <summary>
        /// Draws the shared path under the canvas transform; needs GraphicsPathCreate first.
        /// </summary>
        public override void DrawPath(Pen pen) { canvas.DrawPath(pen, path); }
        public override void FillPath(Brush brush) { canvas.FillPath(brush, path); }
        /// <summary>
        /// Replaces the canvas clip with rect, in current world coordinates.
        /// </summary>
        public override void SetClip(RectangleF rect) { canvas.SetClip(rect); }
        /// <summary>
        /// Bounds of the clip region in current world coordinates, which can differ from the rect
        /// set if the transform changed since.
        /// </summary>
        public override RectangleF GetClip() { return canvas.ClipBounds; }
        public override void ResetClip() { canvas.ResetClip(); }
        /// <summary>
        /// Graphics prepends these by default, so each new transform applies to coordinates before
        /// the earlier ones.
        /// </summary>
        public override void TranslateTransform(float dx, float dy) { canvas.TranslateTransform(dx, dy); }
        public override void ResetTransform() { canvas.ResetTransform(); }
        public override void RotateTransform(float angle) { canvas.RotateTransform(angle); }
        public override void ScaleTransform(float sx, float sy) { canvas.ScaleTransform(sx, sy); }
        public override SmoothingMode SmoothingMode { get { return canvas.SmoothingMode; } set { canvas.SmoothingMode = value; } }
        public override TextRenderingHint TextRenderingHint { get { return canvas.TextRenderingHint; } set { canvas.TextRenderingHint = value; } }
        public override SizeF MeasureString(String text, Font font) { return canvas.MeasureString(text, font); }
        public override SizeF MeasureString(String text, Font font, int width, StringFormat format) { return canvas.MeasureString(text, font, width, format); }

        public override int GraphicsPathPointCount { get { return path.PointCount; } }
        public override PointF[] GraphicsPathPathPoints { get { return path.PathPoints; } }
        /// <summary>
        /// Returns the new path so the caller can also add to it directly.
        /// </summary>
        public override GraphicsPath GraphicsPathCreate() { return path = new GraphicsPath(); }
        public override void GraphicsPathCreate(PointF[] pts, byte[] types) { path = new GraphicsPath(pts, types); }
        /// <summary>
        /// May be called with no path; leaves the field null.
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

        public override void FillPolygon(Brush brush, PointF[] points) { canvas.FillPolygon(brush, points); }
        public override void DrawPolygon(Pen pen, PointF[] points) { canvas.DrawPolygon(pen, points); }
        /// <summary>
        /// The float form routes through the RectangleF overload so both share one fill-then-stroke
        /// order.
        /// </summary>
        public override void Ellipse(Pen pen, Brush brush, float x, float y, float width, float height) { Ellipse(pen, brush, new RectangleF(x, y, width, height)); }
        public override void Ellipse(Pen pen, Brush brush, RectangleF rect)
        {
            // Fill comes first so the outline is drawn over the filled interior; a null pen or
            // brush skips its step.
            if (brush != null) canvas.FillEllipse(brush, rect);
            if (pen != null) canvas.DrawEllipse(pen, rect);
        }
        public override void DrawEllipse(Pen pen, float x, float y, float width, float height) { canvas.DrawEllipse(pen, x, y, width, height); }
        public override void DrawEllipse(Pen pen, RectangleF rect) { canvas.DrawEllipse(pen, rect); }
        public override void FillEllipse(Brush brush, float x, float y, float width, float height) { canvas.FillEllipse(brush, x, y, width, height); }
        public override void FillEllipse(Brush brush, RectangleF rect) { canvas.FillEllipse(brush, rect); }
        public override void Rectangle(Pen pen, Brush brush, float x, float y, float width, float height) { Rectangle(pen, brush, new RectangleF(x, y, width, height)); }
        public override void Rectangle(Pen pen, Brush brush, RectangleF rect)
        {
            if (brush != null) canvas.FillRectangle(brush, rect);
            // The rect is passed as four floats to keep fractional coordinates instead of rounding
            // to a Rectangle.
            if (pen != null) canvas.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
        /// <summary>
        /// Rounds x, y, width and height one by one before drawing, e.g. (1.4, 2.6, 10.2, 3.7)
        /// becomes (1, 3, 10, 4), so the outline falls on whole units.
        /// </summary>
        public override void DrawRectangleInt(Pen pen, RectangleF rect) { canvas.DrawRectangle(pen, Rectangle_(rect)); }
        public override void DrawRectangle(Pen pen, float x, float y, float width, float height) { canvas.DrawRectangle(pen, x, y, width, height); }
        public override void DrawRectangle(Pen pen, RectangleF rect) { canvas.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height); }
        public override void DrawRectangle(Pen pen, Rectangle rect) { canvas.DrawRectangle(pen, rect); }
        public override void FillRectangle(Brush brush, float x, float y, float width, float height) { canvas.FillRectangle(brush, x, y, width, height); }
        public override void FillRectangle(Brush brush, RectangleF rect) { canvas.FillRectangle(brush, rect); }
        public override void FillRectangle(Brush brush, Rectangle rect) { canvas.FillRectangle(brush, rect); }

        /// <summary>
        /// Text is drawn by GDI+ directly; the overloads without a format use its default layout.
        /// </summary>
        public override void DrawString(String text, Font font, Brush brush, RectangleF rect) { canvas.DrawString(text, font, brush, rect); }
        public override void DrawString(String text, Font font, Brush brush, float x, float y) { canvas.DrawString(text, font, brush, x, y); }
        public override void DrawString(String text, Font font, Brush brush, PointF point) { canvas.DrawString(text, font, brush, point); }
        public override void DrawString(String text, Font font, Brush brush, RectangleF rect, StringFormat strFormat) { canvas.DrawString(text, font, brush, rect, strFormat); }
        public override void DrawString(String text, Font font, Brush brush, float x, float y, StringFormat strFormat) { canvas.DrawString(text, font, brush, x, y, strFormat); }
        public override void DrawString(String text, Font font, Brush brush, PointF point, StringFormat strFormat) { canvas.DrawString(text, font, brush, point, strFormat); }
        public override void DrawTextBox(String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush) { DrawTextBox(text, rect, pen, brush, font, fontBrush, StringFormat.GenericDefault); }
        public override void DrawTextBox(String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush, StringFormat strFormat)
        {
            // Box first, then text, so the text lies on top; strFormat lays the text out inside
            // rect.
            Rectangle(pen, brush, rect);
            canvas.DrawString(text, font, fontBrush, rect, strFormat);
        }

        public override void DrawLine(Pen pen, float x1, float y1, float x2, float y2) { canvas.DrawLine(pen, x1, y1, x2, y2); }
        public override void DrawLine(Pen pen, PointF pt1, PointF pt2) { canvas.DrawLine(pen, pt1, pt2); }
        public override void DrawLines(Pen pen, PointF[] points, bool spline)
        {
            // spline draws a cardinal curve through every point; otherwise straight segments join
            // them.
            if (spline) canvas.DrawCurve(pen, points); else canvas.DrawLines(pen, points);
        }

        /// <summary>
        /// Rect forms stretch the image to the rect; the point and x, y forms let GDI+ size it from
        /// the image itself.
        /// </summary>
        public override void DrawImage(Image image, RectangleF rect) { canvas.DrawImage(image, rect); }
        public override void DrawImage(Image image, float x, float y, float width, float height) { canvas.DrawImage(image, x, y, width, height); }
        public override void DrawImage(Image image, PointF point) { canvas.DrawImage(image, point); }
        public override void DrawImage(Image image, float x, float y) { canvas.DrawImage(image, x, y); }

        /// <summary>
        /// GraphicsState captures transform, clip and rendering settings together, so Restore
        /// brings back the clip as well.
        /// </summary>
        public override void Save() { states.Push(canvas.Save()); }
        /// <summary>
        /// A Restore with no matching Save is ignored.
        /// </summary>
        public override void Restore() { if (states.Count > 0) canvas.Restore(states.Pop()); }

        /// <summary>
        /// Rounds each component with Rectangle.Round.
        /// </summary>
        static Rectangle Rectangle_(RectangleF rect) { return System.Drawing.Rectangle.Round(rect); }
    }
}

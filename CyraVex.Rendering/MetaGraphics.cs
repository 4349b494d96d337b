using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections.Generic;

namespace CyraVex.Rendering
{
	/// <summary>
	/// Meta graphics is the CyraVex way of abstract Graphics away so the code works on each target plattforms.
	/// </summary>
    public abstract class MetaGraphics
    {
		/// <summary>
		/// Draws the filled pie.
		/// </summary>
		/// <param name="brush">Brush.</param>
		/// <param name="rect">Rect.</param>
		/// <param name="startAngle">Start angle.</param>
		/// <param name="sweepAngle">Sweep angle.</param>
        public abstract void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle);

		/// <summary>
		/// Draws the filled pie.
		/// </summary>
		/// <param name="brush">Brush.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <param name="startAngle">Start angle.</param>
		/// <param name="sweepAngle">Sweep angle.</param>
        public abstract void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle);

		/// <summary>
		/// Draws the path.
		/// </summary>
		/// <param name="pen">Pen.</param>
        public abstract void DrawPath(Pen pen);

		/// <summary>
		/// Draws the filled pie int.
		/// </summary>
		/// <param name="brush">Brush.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <param name="startAngle">Start angle.</param>
		/// <param name="sweepAngle">Sweep angle.</param>
		public abstract void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle);

		/// <summary>
		/// Draws the curve.
		/// </summary>
		/// <param name="pen">Pen.</param>
		/// <param name="points">Points.</param>
        public abstract void DrawCurve(Pen pen, PointF[] points);

		/// <summary>
		/// Fills the curve.
		/// </summary>
		/// <param name="brush">Brush.</param>
		/// <param name="points">Points.</param>
        public abstract void FillCurve(Brush brush, PointF[] points);

		/// <summary>
		/// Draws the pie float.
		/// </summary>
		/// <param name="pen">Pen.</param>
		/// <param name="rect">Rect.</param>
		/// <param name="startAngle">Start angle.</param>
		/// <param name="sweepAngle">Sweep angle.</param>
        public abstract void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle);
        /// <summary>
        /// The path overloads act on a single current path held by the implementation, created
        /// through GraphicsPathCreate, rather than on a path passed in.
        /// </summary>
        public abstract void FillPath(Brush brush);

        /// <summary>
        /// SetClip, TranslateTransform, RotateTransform and ScaleTransform change the state for
        /// every later call until it is reset or restored.
        /// </summary>
        public abstract void SetClip(RectangleF rect);

        public abstract RectangleF GetClip();

        public abstract void ResetClip();
        public abstract void TranslateTransform(float dx, float dy);
        public abstract void ResetTransform();
        public abstract void RotateTransform(float angle);
        
        public abstract SmoothingMode SmoothingMode { get; set; }
        public abstract TextRenderingHint TextRenderingHint { get; set; }

        public abstract SizeF MeasureString(String text, Font font);
        public abstract SizeF MeasureString(String text, Font font, int width, StringFormat format);

        public abstract void ScaleTransform(float sx, float sy);
        
        /// <summary>
        /// GraphicsPathPointCount and GraphicsPathPathPoints read back the current path, so a path
        /// must have been created first.
        /// </summary>
        public abstract int GraphicsPathPointCount { get; }
        public abstract PointF[] GraphicsPathPathPoints { get; }

        /// <summary>
        /// Starts a new current path; later GraphicsPathAdd calls, FillPath and DrawPath all use
        /// it.
        /// </summary>
        public abstract GraphicsPath GraphicsPathCreate(); // Initializes a new instance of the GraphicsPath class.
        public abstract void GraphicsPathDispose(); // Releases all resources used by this Path object.
        /// <summary>
        /// Builds the current path from points and matching point types, so both arrays have to be
        /// the same length.
        /// </summary>
        public abstract void GraphicsPathCreate(PointF[] pts, byte[] types); //Initializes a new instance of the GraphicsPath class with the specified PointF array and PathPointType array.

        public abstract void GraphicsPathAddArc(RectangleF rect, float startAngle, float sweepAngle);
        public abstract void GraphicsPathAddArc(float x, float y, float width, float height, float startAngle, float sweepAngle);

        public abstract void GraphicsPathAddLine(float x1, float y1, float x2, float y2);
        public abstract void GraphicsPathAddLines(PointF[] points);

        public abstract void GraphicsPathAddCurve(PointF[] points);

        public abstract void GraphicsPathAddPie(Rectangle rect, float startAngle, float sweepAngle);
        public abstract void GraphicsPathAddPie(float x, float y, float width, float height, float startAngle, float sweepAngle);

        public abstract void GraphicsPathCloseFigure();
        public abstract void FillPolygon(Brush brush, PointF[] points);

        public abstract void DrawPolygon(Pen pen, PointF[] pointF);



        /// <summary>
        /// Ellipse and Rectangle take both a pen and a brush, so one call outlines and fills the
        /// same shape.
        /// </summary>
        public abstract void Ellipse(Pen pen, Brush brush, float x, float y, float width, float height);
        public abstract void Ellipse(Pen pen, Brush brush, RectangleF rect);

        public abstract void DrawEllipse(Pen pen, float x, float y, float width, float height);
        public abstract void DrawEllipse(Pen pen, RectangleF rect);

        public abstract void FillEllipse(Brush brush, float x, float y, float width, float height);
        public abstract void FillEllipse(Brush brush, RectangleF rect);
        
        public abstract void Rectangle(Pen pen, Brush brush, float x, float y, float width, float height);
        public abstract void Rectangle(Pen pen, Brush brush, RectangleF rect);

        /// <summary>
        /// DrawRectangleInt accepts a float rectangle while the name points to integer coordinates,
        /// so it is kept apart from the float DrawRectangle overloads.
        /// </summary>
        public abstract void DrawRectangleInt(Pen pen, RectangleF rect);
        public abstract void DrawRectangle(Pen pen, float x, float y, float width, float height);
        public abstract void DrawRectangle(Pen pen, RectangleF rect);
        public abstract void DrawRectangle(Pen pen, Rectangle rect);

        public abstract void FillRectangle(Brush brush, float x, float y, float width, float height);
        public abstract void FillRectangle(Brush brush, RectangleF rect);
        public abstract void FillRectangle(Brush brush, Rectangle rect);
        

        public abstract void DrawString(String text, Font font, Brush brush, RectangleF rect);
        public abstract void DrawString(String text, Font font, Brush brush, float x, float y);
        public abstract void DrawString(String text, Font font, Brush brush, PointF point);
        
        public abstract void DrawString(String text, Font font, Brush brush, RectangleF rect, StringFormat strFormat);
        public abstract void DrawString(String text, Font font, Brush brush, float x, float y, StringFormat strFormat);
        public abstract void DrawString(String text, Font font, Brush brush, PointF point, StringFormat strFormat);

        /// <summary>
        /// Draws a framed box filled with the brush and writes the text inside it with the font
        /// brush.
        /// </summary>
        public abstract void DrawTextBox (String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush);
        public abstract void DrawTextBox(String text, RectangleF rect, Pen pen, Brush brush, Font font, Brush fontBrush, StringFormat strFormat);

        
        public abstract void DrawLine(Pen pen, float x1, float y1, float x2, float y2);
        public abstract void DrawLine(Pen pen, PointF pt1, PointF pt2);
        /// <summary>
        /// When spline is true the points are joined by a curve through them rather than by
        /// straight segments.
        /// </summary>
        public abstract void DrawLines(Pen pen, PointF[] points, bool spline);

        public abstract void DrawImage(Image image, RectangleF rect);
        public abstract void DrawImage(Image image, float x, float y, float width, float height);
        public abstract void DrawImage(Image image, PointF point);
        public abstract void DrawImage(Image image, float x, float y);

        /// <summary>
        /// Save and Restore push and pop graphics state such as clip and transform, so calls should
        /// come in pairs.
        /// </summary>
        public abstract void Save();
        public abstract void Restore();
        /// <summary>
        /// The default does nothing; only targets that can write a file override it.
        /// </summary>
        public virtual void Save(string fileName) {

		}
		public virtual void Dispose() {

		}

		/// <summary>
		/// Starts a visual region in graphics e.g. for vector output. It is ignored if not available.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="attributes">Attributes.</param>
		/// <param name="isClass">If set to <c>true</c> is class.</param>
        public virtual void StartRegion(string name = null, Dictionary<string, string> attributes = null, bool isClass = false) {
            
        }

		/// <summary>
		/// Ends the region.
		/// </summary>
        public virtual void EndRegion() {
        }

		/// <summary>
		/// Basises the matrix.
		/// </summary>
		/// <param name="matrix">Matrix.</param>
        public virtual void BasisMatrix(Matrix matrix) {
        
        }

    }
   
}

using System;
using CyraVex.Rendering;
using System.Drawing;

namespace CyraVex.Renderer.Chart.Base
{
	/// <summary>
	/// A point with depth; X2D and Y2D project it onto the page by moving Z along the angle,
	/// default 45 degrees.
	/// </summary>
	public class PointF3D
	{
		// fields
		private float x;

		public float X 
		{
			get{return x;}
			set{x=value;}
		}
	
		// fields
		private float y;

		public float Y 
		{
			get{return y;}
			set{y=value;}
		}

		// fields
		private float z;
		public float Z 
		{
			get{return z;}
			set{z=value;}
		}

		public float X2D
		{
			get{return (float)(this.X+Math.Cos(Utils.DegreeToRadian(angle))* this.Z );}
		}

		public float Y2D
		{
			// Subtracted because page Y grows downward, so depth moves up and right.
			get{return (float)(this.Y-Math.Sin(Utils.DegreeToRadian(angle))* this.Z);}
		}

		public PointF PointF2D
		{
			get{return new PointF(this.X2D, this.Y2D);}
		}

		// axis define
        private float angle=45;
		public PointF3D(float x, float y, float z)
		{
			this.X=x;
			this.Y=y;
			this.Z=z;
		}

		public PointF3D(float x, float y, float z, float angle): this(x, y, z)
		{
			this.angle=angle;
		}

		public static readonly PointF3D Empty= new PointF3D(0,0,0);

	}
	public class Graphics3D
	{
		public static void DrawLine3D(MetaGraphics graphics, Pen pen, PointF3D pointStart, PointF3D pointStop)
		{
			// Coordinates are floored so edges land on whole pixels.
			graphics.DrawLine(pen, 
                    (float) Math.Floor(pointStart.PointF2D.X),
                    (float) Math.Floor(pointStart.PointF2D.Y),
					(float) Math.Floor(pointStop.PointF2D.X),
					(float) Math.Floor(pointStop.PointF2D.Y));
		}

		/// <summary>
		/// Draw Line 3D
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="pen"></param>
		/// <param name="xStart"></param>
		/// <param name="yStart"></param>
		/// <param name="xStop"></param>
		/// <param name="yStop"></param>
		/// <param name="zOrder"></param>
		/// <param name="zDepth"></param>
		/// <param name="zAngle"></param>
		public static void DrawLine3D(MetaGraphics graphics, Pen pen,
			float xStart, float yStart,
			float xStop, float yStop,
			float zOrder, float zDepth, float zAngle)
		{
			
			//Use PointF3D with custom angle value
			PointF3D start= new PointF3D(xStart, yStart, zOrder, zAngle);
			// Only the stop point moves back by zDepth, so the line runs diagonally into depth.
			PointF3D stop= new PointF3D(xStop, yStop, zOrder+zDepth, zAngle);
		
			graphics.DrawLine(pen, 
				(float) Math.Floor(start.PointF2D.X), 
				(float) Math.Floor(start.PointF2D.Y), 
				(float) Math.Floor(stop.PointF2D.X), 
				(float) Math.Floor(stop.PointF2D.Y));
		}
		
		/// <summary>
		/// Draws Line3D
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="color"></param>
		/// <param name="xStart"></param>
		/// <param name="yStart"></param>
		/// <param name="xStop"></param>
		/// <param name="yStop"></param>
		/// <param name="zOrder"></param>
		/// <param name="zDepth"></param>
		/// <param name="zAngle"></param>
		public static void DrawLine3D(MetaGraphics graphics, Color color,
			float xStart, float yStart,
			float xStop, float yStop,
			float zOrder, float zDepth, float zAngle)
		{
			PointF[] pointF;
			DrawLine3D(graphics, color, xStart, yStart, xStop, yStop, zOrder, zDepth, zAngle, out pointF);
		}

		/// <summary>
		/// Draws Line3D
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="color"></param>
		/// <param name="xStart"></param>
		/// <param name="yStart"></param>
		/// <param name="xStop"></param>
		/// <param name="yStop"></param>
		/// <param name="zOrder"></param>
		/// <param name="zDepth"></param>
		/// <param name="zAngle"></param>
		/// <param name="pointF"></param>
		public static void DrawLine3D(MetaGraphics graphics, Color color,
			float xStart, float yStart,
			float xStop, float yStop,
			float zOrder, float zDepth, float zAngle, out PointF[] pointF)
		{
			// The face is filled and outlined with a brighter shade of color; color itself is not
			// drawn.
			Color borderColor=Utils.GetBrighterColor(color);

			DrawLine3D(graphics, color, xStart, yStart, xStop, yStop, zOrder, zDepth, zAngle, borderColor, out pointF);
		}


		/// <summary>
		/// Draws Line3D
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="color"></param>
		/// <param name="xStart"></param>
		/// <param name="yStart"></param>
		/// <param name="xStop"></param>
		/// <param name="yStop"></param>
		/// <param name="zOrder"></param>
		/// <param name="zDepth"></param>
		/// <param name="zAngle"></param>
		/// <param name="borderColor"></param>
		/// <param name="pointF"></param>
		public static void DrawLine3D(MetaGraphics graphics, Color color,
			float xStart, float yStart,
			float xStop, float yStop,
			float zOrder, float zDepth, float zAngle, Color borderColor, out PointF[] pointF)
		{

			//Use PointF3D with custom angle value
			PointF3D start= new PointF3D(xStart, yStart, zOrder, zAngle);
			PointF3D end= new PointF3D(xStop, yStop,  zOrder, zAngle);
			PointF3D end2= new PointF3D(xStop, yStop, zOrder+zDepth, zAngle);
			PointF3D start2= new PointF3D(xStart, yStart, zOrder+zDepth, zAngle);
			
			// A flat band: the line at the front and the same line pushed back by zDepth.
			PointF[] barPoints = new PointF[4];
			barPoints[0] = start.PointF2D;
			barPoints[1] = end.PointF2D;
			barPoints[2] = end2.PointF2D;
			barPoints[3] = start2.PointF2D;


			// floor all parameteres
			pointF= Utils.FloorPointF(barPoints);

			Pen pen= new Pen(borderColor);

			// draw bar
			graphics.FillPolygon(pen.Brush, pointF);
			graphics.DrawPolygon(pen, pointF);
			

			// clear resources
			pen.Dispose();
		}

		/// <summary>
		/// Draws 3D Bar
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="color"></param>
		/// <param name="xStart"></param>
		/// <param name="yStart"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="zOrder"></param>
		/// <param name="zDepth"></param>
		/// <param name="zAngle"></param>
		public static void DrawBar3D(MetaGraphics graphics, Color color,
			float xStart, float yStart,
			float width, float height,
			float zOrder, float zDepth, float zAngle)
		{
			PointF[] topPointF,rightPointF,frontPointF;
			DrawBar3D(graphics, color, xStart, yStart, width, height
				, zOrder, zDepth, zAngle,
				out topPointF, out rightPointF, out frontPointF);
		}
		
		/// <summary>
		/// Draws 3D Bar
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="color"></param>
		/// <param name="xStart"></param>
		/// <param name="yStart"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="zOrder"></param>
		/// <param name="zDepth"></param>
		/// <param name="zAngle"></param>
		/// <param name="topPointF"></param>
		/// <param name="rightPointF"></param>
		/// <param name="frontPointF"></param>
		public static void DrawBar3D(MetaGraphics graphics, Color color,
			float xStart, float yStart,
			float width, float height,
			float zOrder, float zDepth, float zAngle,
			out PointF[] topPointF, out PointF[] rightPointF, out PointF[] frontPointF)
		{
			//Use PointF3D with custom angle value
			PointF3D end= new PointF3D( xStart, yStart + height, zOrder, zAngle );
			PointF3D end1= new PointF3D( xStart + width, yStart + height, zOrder, zAngle);
			PointF3D end2= new PointF3D( xStart + width, yStart, zOrder, zAngle );
			PointF3D end3= new PointF3D( xStart, yStart, zOrder, zAngle);

			PointF3D start= new PointF3D(xStart, yStart, zOrder+zDepth, zAngle);
			PointF3D start1= new PointF3D( xStart + width, yStart, zOrder+zDepth, zAngle );
			PointF3D start2= new PointF3D( xStart + width, yStart + height, zOrder +zDepth, zAngle);
			
			topPointF = new PointF[4];
			topPointF[0] = end3.PointF2D;
			topPointF[1] = end2.PointF2D;
			topPointF[2] = start1.PointF2D;
			topPointF[3] = start.PointF2D;

			rightPointF = new PointF[4];
			rightPointF[0] = end1.PointF2D;
			rightPointF[1] = start2.PointF2D;
			rightPointF[2] = start1.PointF2D;
			rightPointF[3] = end2.PointF2D;
			
			frontPointF = new PointF[4];
			frontPointF[0] = end.PointF2D;
			frontPointF[1] = end1.PointF2D;
			frontPointF[2] = end2.PointF2D;
			frontPointF[3] = end3.PointF2D;

			// floor all parameteres
			rightPointF= Utils.FloorPointF(rightPointF);
			frontPointF= Utils.FloorPointF(frontPointF);
			topPointF= Utils.FloorPointF(topPointF);

			// draw sides
			Pen pen= new Pen(Utils.GetBrighterColor(color));
			Pen frontPen= new Pen(color);

			// Right and top faces use the brighter colour, the front the plain one; no outline is
			// drawn.
			graphics.FillPolygon(pen.Brush, rightPointF);
			graphics.FillPolygon(frontPen.Brush, frontPointF);
			graphics.FillPolygon(pen.Brush, topPointF);

			// clear resources
			frontPen.Dispose();
			pen.Dispose();
		}
		
		/// <summary>
		/// Fills 3D Polygon
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="brushSurface"></param>
		/// <param name="zOrder"></param>
		/// <param name="zAngle"></param>
		/// <param name="cornerPoints"></param>
		public static void FillPolygon3D( MetaGraphics graphics, Brush brushSurface, float zOrder, float zAngle, ref PointF[] cornerPoints)
		{
			PointF3D[] points=new PointF3D[cornerPoints.Length];
			for(int i=0;i<cornerPoints.Length;i++)
			{
				points[i]=new PointF3D(cornerPoints[i].X,cornerPoints[i].Y,zOrder,zAngle);
				cornerPoints[i]= points[i].PointF2D;
			}
			graphics.FillPolygon(brushSurface,cornerPoints);
		}
	}
}

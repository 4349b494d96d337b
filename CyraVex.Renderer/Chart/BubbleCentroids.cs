/*
 * Draws a Voronoi diagram over a rectangle, but only when Centroids is set. Draw picks four random
 * points in the unit square and builds the diagram with Fortune.ComputeVoronoiGraph. It then
 * scales the edges and sites into the rectangle and clips drawing to it. Because the points are
 * random, each call produces a different picture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CyraVex.Renderer.Chart.Base;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Chart {
	public class BubbleCentroids {
		public PointF[] Centroids = null;

		internal void Draw(MetaGraphics canvas, RectangleF rect) {
			if (Centroids == null)
				return;
			Vector[] points = new Vector[4];
			Random rnd = new Random();
			double rectWidth = rect.Right - rect.Left;
			double rectHeight = rect.Bottom - rect.Top;
			for (int i = 0; i < points.Length; i++) {
				points[i] = new Vector(rnd.NextDouble(), rnd.NextDouble());
				}
			HashSet<VoronoiEdge> edges = CyraVex.Renderer.Chart.Fortune.ComputeVoronoiGraph(points);
			canvas.SetClip(rect);
			// lines
			foreach (VoronoiEdge ve in edges) {
				// A finite edge is drawn between its two vertices. When VVertexB.X is NaN, the
				// edge is instead drawn as a long segment from VVertexA along the line through the
				// midpoint of its two sites.
				if (!double.IsNaN(ve.VVertexB.X))
					canvas.DrawLine(Pens.Blue,
						rect.Left + (float)(ve.VVertexA.X * rectWidth),
						rect.Top + (float)(ve.VVertexA.Y * rectHeight),
						rect.Left + (float)(ve.VVertexB.X * rectWidth),
						rect.Top + (float)(ve.VVertexB.Y * rectHeight));
				else {
					double deltaX = (ve.LeftData.X + ve.RightData.X) / 2;
					double deltaY = (ve.LeftData.Y + ve.RightData.Y) / 2;
					// cathetus is the squared half-distance between the two sites. If a third site
					// lies strictly inside the circle with that radius around their midpoint, side
					// flips sign so the segment points the other way.
					double cathetus = (ve.LeftData.X - deltaX) * (ve.LeftData.X - deltaX) + (ve.LeftData.Y - deltaY) * (ve.LeftData.Y - deltaY);
					double side = 500;
					for (int i = 0; i < points.Length; i++) {
						if ((points[i].X - deltaX) * (points[i].X - deltaX) + (points[i].Y - deltaY) * (points[i].Y - deltaY) - cathetus < 0) {
							if (points[i] != ve.LeftData && points[i] != ve.RightData) {
								side = -side;
								break;
								}
							}
						}
					deltaX -= ve.VVertexA.X;
					deltaY -= ve.VVertexA.Y;
					// Dividing by the squared distance from VVertexA to the midpoint makes the
					// segment length 500 divided by that distance. At a distance of 0.1, the end
					// lies 5000 unit-square lengths away, far outside the clip.
					side /= deltaX * deltaX + deltaY * deltaY;
					deltaX = ve.VVertexA.X + deltaX * side;
					deltaY = ve.VVertexA.Y + deltaY * side;
					canvas.DrawLine(Pens.Blue,
						rect.Left + (float)(ve.VVertexA.X * rectWidth),
						rect.Top + (float)(ve.VVertexA.Y * rectHeight),
						rect.Left + (float)(deltaX * rectWidth),
						rect.Top + (float)(deltaY * rectHeight));
					}
				// Sites are marked as 1×1 red squares once for each edge they border, so a shared
				// site is drawn several times.
				canvas.DrawRectangle(Pens.Red, rect.X + (int)(ve.LeftData.X * rectWidth), rect.Top + (int)(ve.LeftData.Y * rectHeight), 1, 1);
				canvas.DrawRectangle(Pens.Red, rect.X + (int)(ve.RightData.X * rectWidth), rect.Top + (int)(ve.RightData.Y * rectHeight), 1, 1);
				}

			canvas.ResetClip();
			}
		}
}

using System;
using System.Collections.Generic;

namespace CyraVex.Renderer.Chart
{
	/// <summary>
	/// A point of the Voronoi diagram. Points are compared by reference.
	/// </summary>
	class Vector {
		/// <summary>Decimals coordinates are rounded to when compared</summary>
		public const int Precision = 10;
		public readonly double X, Y;

		public Vector(double x, double y) {
			this.X = x;
			this.Y = y;
			}
		}

	/// <summary>Node of the beach-line tree of the sweep (VDataNode, VEdgeNode)</summary>
	abstract class VNode {
		}

	/// <summary>
	/// Voronoi diagram of a few points. The edges come from the Delaunay triangles (three points
	/// with no other point inside their circumcircle): two triangles sharing a side give the edge
	/// between their circumcentres; a side on the hull gives an open edge from its triangle's
	/// circumcentre, whose second vertex stays VVUnkown (NaN).
	/// </summary>
	static class Fortune {
		public static readonly Vector VVUnkown = new Vector(double.NaN, double.NaN);

		public static HashSet<VoronoiEdge> ComputeVoronoiGraph(Vector[] points) {
			Dictionary<long, VoronoiEdge> sides = new Dictionary<long, VoronoiEdge>();
			int n = points.Length;
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
					for (int k = j + 1; k < n; k++) {
						Vector center = Circumcenter(points[i], points[j], points[k]);
						if (center == null)
							continue;
						double r = MathTools.Dist(center.X, center.Y, points[i].X, points[i].Y);
						bool empty = true;
						for (int m = 0; m < n && empty; m++)
							if (m != i && m != j && m != k && MathTools.Dist(center.X, center.Y, points[m].X, points[m].Y) < r - 1e-12)
								empty = false;
						if (!empty)
							continue;
						AddSide(sides, points, i, j, center);
						AddSide(sides, points, i, k, center);
						AddSide(sides, points, j, k, center);
						}
			return new HashSet<VoronoiEdge>(sides.Values);
			}

		static void AddSide(Dictionary<long, VoronoiEdge> sides, Vector[] points, int a, int b, Vector center) {
			VoronoiEdge edge;
			long key = (long)a * points.Length + b;
			if (!sides.TryGetValue(key, out edge)) {
				edge = new VoronoiEdge { LeftData = points[a], RightData = points[b] };
				sides.Add(key, edge);
				}
			edge.AddVertex(center);
			}

		/// <summary>Centre of the circle through three points; null when they are on one line</summary>
		static Vector Circumcenter(Vector a, Vector b, Vector c) {
			double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
			if (Math.Abs(d) < 1e-12)
				return null;
			double a2 = a.X * a.X + a.Y * a.Y, b2 = b.X * b.X + b.Y * b.Y, c2 = c.X * c.X + c.Y * c.Y;
			return new Vector((a2 * (b.Y - c.Y) + b2 * (c.Y - a.Y) + c2 * (a.Y - b.Y)) / d,
				(a2 * (c.X - b.X) + b2 * (a.X - c.X) + c2 * (b.X - a.X)) / d);
			}

		/// <summary>
		/// X where the parabolas of two sites (foci x1,y1 and x2,y2, directrix the sweep line ys)
		/// cross: the larger crossing when the first site is the lower one, else the smaller.
		/// </summary>
		public static double ParabolicCut(double x1, double y1, double x2, double y2, double ys) {
			if (Math.Abs(y1 - ys) < 1e-10 && Math.Abs(y2 - ys) < 1e-10)
				return (x1 + x2) / 2;
			if (Math.Abs(y1 - ys) < 1e-10)
				return x1;
			if (Math.Abs(y2 - ys) < 1e-10)
				return x2;
			double a1 = 1 / (2 * (y1 - ys)), a2 = 1 / (2 * (y2 - ys));
			if (Math.Abs(a1 - a2) < 1e-10)
				return (x1 + x2) / 2;
			// a1 (x - x1)^2 + (y1 + ys) / 2 = a2 (x - x2)^2 + (y2 + ys) / 2
			double b = a1 * x1 - a2 * x2;
			double c = a1 * x1 * x1 - a2 * x2 * x2 + (y1 - y2) / 2;
			double root = Math.Sqrt(Math.Max(0, b * b - (a1 - a2) * c));
			double xs1 = Math.Round((b - root) / (a1 - a2), Precision), xs2 = Math.Round((b + root) / (a1 - a2), Precision);
			if (xs1 > xs2) {
				double t = xs1;
				xs1 = xs2;
				xs2 = t;
				}
			return y1 >= y2 ? xs2 : xs1;
			}

		const int Precision = Vector.Precision;
		}
}

/*
 * Geometry helpers: Euclidean distance and an orientation test.
 */
using System;

namespace CyraVex.Renderer.Chart
{
	internal abstract class MathTools
	{
		protected MathTools()
		{
		}

		public static double Dist(double x1, double y1, double x2, double y2)
		{
			return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
		}
		/// <summary>
		/// Sign of the cross product of P0→P1 and P0→P2. Collinear points give -1 when P1 and P2
		/// lie on opposite sides of P0, otherwise 1 if P1 is nearer and the flag is set, else 0.
		/// </summary>
		public static int ccw(double P0x, double P0y, double P1x, double P1y, double P2x, double P2y, bool PlusOneOnZeroDegrees)
		{
			double x1 = P1x - P0x, y1 = P1y - P0y;
			double x2 = P2x - P0x, y2 = P2y - P0y;
			if (x1 * y2 > y1 * x2) return 1;
			if (x1 * y2 < y1 * x2) return -1;
			if (x1 * x2 < 0 || y1 * y2 < 0)
				return -1;
			if (x1 * x1 + y1 * y1 < x2 * x2 + y2 * y2 && PlusOneOnZeroDegrees)
				return 1;
			return 0;
		}
	}
}

/*
 * Circle event whose X is the centre's X and whose Y is the centre's Y plus the radius, measured
 * to NodeN's point and rounded to Vector.Precision.
 */
using System;

namespace CyraVex.Renderer.Chart
{
	internal class VCircleEvent : VEvent
	{

		public VCircleEvent() : base()
		{
		}

		public VDataNode NodeN;
		public VDataNode NodeL;
		public VDataNode NodeR;
		public Vector Center;
		public override double X
		{
			get { return Center.X; }
		}
		public override double Y
		{
			get { return Math.Round(Center.Y + MathTools.Dist(NodeN.DataPoint.X, NodeN.DataPoint.Y, Center.X, Center.Y), Vector.Precision); }
		}
		public bool Valid = true;
	}
}

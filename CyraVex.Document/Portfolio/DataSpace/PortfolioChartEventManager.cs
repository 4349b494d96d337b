using System.Collections.Generic;
using System.Drawing;

namespace CyraVex.Document.Portfolio.DataSpace
{
	//----------------------------------------------------------------------------------------------------------------------
	//	Summary:	Registry for strategic fields Event Handlers
	//	Input: n/a 
	//	Output:
	//	Called:  n/a 
	//----------------------------------------------------------------------------------------------------------------------
	public class PortfolioChartEventManager
	{

		//----------------------------------------------------------------------------------------------------------------------
		//	Summary:	Registry of strategic fields
		//	Input: n/a 
		//	Output:
		//	Called:  n/a 
		//----------------------------------------------------------------------------------------------------------------------
		private List<ChartElement> strategicFields = new List<ChartElement>();

		//----------------------------------------------------------------------------------------------------------------------
		//	Summary:	Adds new strategic field to the internal registry
		//	Input: ChartElement field - strategic field (вектор на стратег.поле)
		//	Output:
		//----------------------------------------------------------------------------------------------------------------------
		internal void AddStrategicField(ChartElement field)
		{
			this.strategicFields.Add(field);
		}

		//----------------------------------------------------------------------------------------------------------------------
		//	Summary:	Checks if a point belongs to a strategic field area. If so the strategic field is returned, else null.
		//	Input: Point point 
		//	Output:  ChartElement element 
		//----------------------------------------------------------------------------------------------------------------------
		public ChartElement GetElement(Point point)
		{
			// Fields are tested in the order they were added, so where areas overlap the earliest
			// added field wins.
			for (int i = 0; i < this.strategicFields.Count; i++)
			{
				ChartElement element = this.strategicFields[i];
				// Point converts implicitly to PointF here, so the test runs in floating point.
				if (this.Contains(element.points, point))
				{
					return element;
				}
			}
			return null;
		}

		//----------------------------------------------------------------------------------------------------------------------
		//	Summary:	The Method checks if a given point (х,у)
		// belongs inside a given quadrangle defined by 4 points (а,b,c,d).
		//	Input: PointF[] points (quadrangle) Point point (point to be tested)
		//	Output:  bool
		//	Called:  GetElement
		//----------------------------------------------------------------------------------------------------------------------
		private bool Contains(PointF[] points, PointF point)
		{

			// Points are read as a quadrangle with 0 and 1 on the top edge and 3 and 2 on the
			// bottom, with Y growing downward; fewer than four points throws. The top edge is
			// inclusive, the bottom edge exclusive.
			if (points[0].Y > point.Y)
			{
				return false;
			}
			if (points[3].Y <= point.Y)
			{
				return false;
			}
			if (points[3].X > point.X)
			{
				return false;
			}
			if (points[1].X < point.X)
			{
				return false;
			}

			// k1 is the left edge's X shift per unit of Y, measured up from corner 3; k2 is the
			// same for the tested point. For example, corners 0 at (2,0) and 3 at (0,10) give k1 =
			// 0.2, and the point (1,5) gives k2 = 0.2, so a point on the left edge counts as
			// inside.
			double k1 = (points[0].X - points[3].X) / (points[3].Y - points[0].Y);
			double k2 = (point.X - points[3].X) / (points[3].Y - point.Y);

			if (k1 > k2)
			{
				return false;
			}

			// The same test applies to the right edge, measured from corner 2.
			double k3 = (points[1].X - points[2].X) / (points[2].Y - points[1].Y);
			double k4 = (point.X - points[2].X) / (points[2].Y - point.Y);

			if (k3 < k4)
			{
				return false;
			}

			return true;
		}
	}
}

/*
 * Pairs an id string with an array of points that outline one chart area.
 */
using System.Drawing;

namespace CyraVex.Document.Portfolio.DataSpace
{
	public class ChartElement
	{
		internal string id;
		internal PointF[] points;

		public string Id
		{
			get
			{
				return this.id;
			}
		}

		public PointF[] Points
		{
			get
			{
				// Returns the stored array itself, so callers share it.
				return this.points;
			}
		}

		internal ChartElement(PointF[] points, string id)
		{
			this.id = id;
			this.points = points;
		}
	}
}

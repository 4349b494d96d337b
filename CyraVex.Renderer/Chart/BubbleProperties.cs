using System.Drawing;

namespace CyraVex.Renderer.Chart
{
	public class BubbleProperties
	{
		/// <summary>
		/// Flags that can be combined. BubbleChart tests bits 1, 2, 4 and 8 separately, and None
		/// skips range widening.
		/// </summary>
		public enum AxiscorrectionEnum
		{
			None    = 0x00,
			AxisXStart = 0x01,  //do not draw on the Y axis (do not paint on [0])
			AxisXStop = 0x02,   //do not draw on the right of x axis
			AxisYStart = 0x04,
			AxisYStop = 0x08,
			AxisX   = AxisXStart | AxisXStop,
			AxisY   = AxisYStart | AxisYStop,
			AxisAll = AxisX | AxisY,
		}
		public AxiscorrectionEnum AxisCorrection;
		public bool LinkDetails;
		public int MinimalCircleSize = 5;
		/// <summary>
		/// Radius in pixels for the largest size value.
		/// </summary>
		public double MaximalCircleSize = 120.0;
		public Color LineColor = Color.Black;
		public BubbleLabel Labels = new BubbleLabel();
		public BubbleCentroids Centroids = new BubbleCentroids();

	}
}

/*
 * Settings read by PerformanceMap.Draw: how rectangles are split (0 alternates cut directions),
 * label font and colour, group colours, and frame colours by value sign.
 */
using System.Drawing;

namespace CyraVex.Renderer.Chart
{
    public class PerformanceProperties
    {
        public double SplitMethod;
        public Color LabelColor = Color.Black;
        public Font LabelFont;
        public Color GroupFrameColor = Color.RoyalBlue;
        public Color GroupColor = Color.WhiteSmoke;
        public Color PositiveFrame = Color.Black;
        public Color NegativFrame = Color.Red;
    }
}

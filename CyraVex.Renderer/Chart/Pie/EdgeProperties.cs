/*
 * Edge settings for pie slices: a colour mode, Contrast by default, and a line width that defaults
 * to 0.2 and that the setter clamps to the range 0 to 1000, so -5 becomes 0.
 */
using CyraVex.Renderer.Chart.Base;

namespace CyraVex.Renderer.Chart.Pie
{
    public class EdgeProperties
    {
        public EdgeColorType ColorType
        {
            get { return colorType; }
            set { colorType = value; }
        }
        public float LineWidth
        {
            get { return lineWidth; }
            set
            {
                lineWidth = value;
                if (lineWidth < 0f)
                    lineWidth = 0f;
                if (lineWidth > 1000f)
                    lineWidth = 1000f;
            }
        }
        EdgeColorType colorType = EdgeColorType.Contrast;
        float lineWidth = 0.2f;
        public EdgeProperties()
        {
            this.ColorType = EdgeColorType.Contrast;
            this.LineWidth = 0.2f;
        }
    }   
}

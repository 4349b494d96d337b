/*
 * Holds the look of a category axis: line and label colors, label font, grid-line style, axis and
 * title placement, and title text, font and color. The constructor sets the default fonts and
 * black colors. The properties read and write their fields directly, except that Title turns null
 * into an empty string. The fields are internal, so other renderer classes can read them without
 * the properties.
 */
using System.Drawing;
using CyraVex.Renderer.Chart.Base;

namespace CyraVex.Renderer.Chart.Base
{
    public class AxisCategoryProperties
    {
        protected const int MAJOR_TICK_SIZE = 4;
        protected const int MINOR_TICK_SIZE = 2;
        internal Color lineColor;
        internal Font labelFont;
        internal Color labelColor;
        /// <summary>
        /// Left at the enum's zero value, so a new axis draws Solid grid lines rather than None
        /// (-1).
        /// </summary>
        internal GridLineStyleEnum gridLine;
        private AxisProperties.AxisPlacementEnum placement = AxisProperties.AxisPlacementEnum.Near;

        /// <summary>
        /// Starts at None, the zero value of AxisPlacementEnum, while the axis itself starts at
        /// Near.
        /// </summary>
        internal AxisProperties.AxisPlacementEnum titlePlacement;
        internal string title = string.Empty;
        internal Font titleFont;
        internal Color titleColor = Color.Black;

        public Color LineColor { get { return lineColor; } set { if (lineColor != value) { lineColor = value; } } }
        public Font LabelFont { get { return labelFont; } set { if (labelFont != value) { labelFont = value; } } }
        public Color LabelColor { get { return labelColor; } set { if (labelColor != value) { labelColor = value; } } }
        public AxisProperties.AxisPlacementEnum Placement { get { return placement; } set { placement = value; } }
        public GridLineStyleEnum GridLine { get { return gridLine; } set { gridLine = value; } }

        public AxisProperties.AxisPlacementEnum TitlePlacement { get { return titlePlacement; } set { titlePlacement = value; } }
        public string Title { get { return title; } set { title = value == null ? string.Empty : value; } }
        public Font TitleFont { get { return titleFont; } set { titleFont = value; } }
        public Color TitleColor { get { return titleColor; } set { titleColor = value; } }

        public AxisCategoryProperties()
        {
            // Sizes are given in pixels, not points, so the text height does not depend on the
            // device resolution.
            labelFont = new Font("Arial", 11, GraphicsUnit.Pixel);
            labelColor = Color.Black;
            lineColor = Color.Black;
            titleFont = new Font("Courier", 14, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        public enum GridLineStyleEnum
        {
            None = -1,
            Solid,
            Dash,
            Dot
        }
    }
}

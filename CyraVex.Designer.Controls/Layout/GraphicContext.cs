/*
 * Pairs a Graphics surface with the background colour used while drawing; both are fixed at
 * construction and exposed read-only.
 */
using System.Drawing;

namespace CyraVex.Designer.Controls.Layout
{
    public class GraphicContext
    {
        private Color backColor;
        private Graphics graphics;

        public GraphicContext(Graphics graphics, Color backColor)
        {
            this.graphics = graphics;
            this.backColor = backColor;
        }

        public Color BackColor
        {
            get
            {
                return backColor;
            }
        }

        public Graphics Graphics
        {
            get
            {
                return graphics;
            }
        }
    }
}

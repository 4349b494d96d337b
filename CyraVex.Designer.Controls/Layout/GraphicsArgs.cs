/*
 * Carries the clip rectangle and graphic context for a paint callback, plus a Handled flag; a
 * handler can change the clip while the context stays the one given at construction.
 */
using System.Drawing;

namespace CyraVex.Designer.Controls.Layout
{
    public class GraphicsArgs
    {
        private Rectangle clip;
        private GraphicContext context;
        private bool handled;

        public Rectangle Clip
        {
            get
            {
                return clip;
            }
            set
            {
                clip = value;
            }
        }

        public GraphicContext Context
        {
            get
            {
                return context;
            }
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public GraphicsArgs(Rectangle clip, GraphicContext context)
        {
            this.clip = clip;
            this.context = context;
        }
    }
}

/*
 * Bundles a graphics surface with page and margin rectangles for drawing one page. Those three are
 * fixed at construction and read-only, while HasMorePages and Cancel start false and can be set by
 * whoever draws the page.
 */
using System.Drawing;

namespace CyraVex.Designer.PlugIn.Specialized
{
    public class PrintPageArgs
    {
        private Graphics graphics;
        private Rectangle pageBounds;
        private Rectangle marginBounds;
        private bool hasMorePages;
        private bool cancel;

        public Graphics Graphics 
        {
            get { return graphics; }
        }
        public Rectangle PageBounds
        {
            get { return pageBounds; }
        }
        public Rectangle MarginBounds
        {
            get { return marginBounds; }
        }
        public bool HasMorePages
        {
            get { return hasMorePages; }
            set { hasMorePages = value; }
        }
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        /// <summary>
        /// Rectangle is a struct, so both bounds are copied here, and later changes to the caller's
        /// rectangles do not reach this object.
        /// </summary>
        public PrintPageArgs(Graphics graphics, Rectangle pageBounds, Rectangle marginBounds)
        {
            this.graphics = graphics;
            this.pageBounds = pageBounds;
            this.marginBounds = marginBounds;
        }
    }
}

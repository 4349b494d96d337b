/*
 * A link drawn between two elements, each end docked to a side, with selection and visibility
 * flags and hit tests against a point or rectangle.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace CyraVex.Designer.Controls.Layout
{
    public interface ILinkElement
    {
        IElement From { get; set; }

        DockType FromDock { get; set; }

        IElement To { get; set; }

        DockType ToDock { get; set; }

        bool Selected { get; set; }

        bool Visible { get; set; }

        void OnPaint(GraphicContext context);
        void OnPaint(GraphicContext context, Point p);

        bool Contains(Point p);

        bool Intersects(Rectangle r);
    }
}

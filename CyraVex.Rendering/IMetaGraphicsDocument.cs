using System.Drawing;

namespace CyraVex.Rendering
{
    /// <summary>
    /// A document that draws itself on any MetaGraphics (screen, bitmap, EMF): its page size and
    /// the drawing of a region of it.
    /// </summary>
    public interface IMetaGraphicsDocument
    {
        SizeF GetSize();

        void Draw(MetaGraphicsContext context);
    }

    /// <summary>
    /// Where an IMetaGraphicsDocument draws: the graphics and the region of the document.
    /// </summary>
    public class MetaGraphicsContext
    {
        public MetaGraphics Graphics { get; private set; }

        public RectangleF Rectangle { get; private set; }

        public MetaGraphicsContext(MetaGraphics graphics, RectangleF rectangle)
        {
            Graphics = graphics;
            Rectangle = rectangle;
        }
    }
}

/*
 * Records where a resize began: the element being resized, the start point, and its starting size,
 * row height and column width, all zero until set.
 */
namespace CyraVex.Designer.RDLReport.Element
{
    public class ResizeClass
    {
        /// <summary>
        /// Object being resized; null until a resize starts.
        /// </summary>
        public object	Target;
        public int		StartX;
        public int		StartY;
        public int		StartSizeHeight;
        public int		StartSizeWidth;
        public int		StartRowHeight;
        public int		StartColWidth;

        public ResizeClass()
        {
            Target	= null;

            StartX	= 0;
            StartY	= 0;

            StartSizeWidth	 = 0;
            StartSizeHeight  = 0;

            StartRowHeight	= 0;
            StartColWidth	= 0;
        }
    }
}

/*
 * A container placed beside a text element. When visible, it widens the text element's parent by
 * the gap's design width and re-measures the text to set the heights.
 */
namespace CyraVex.Rdl.Render
{
    using Engine;

    internal class ElementGap : Container
    {
        private TextElement connectedElement;
        internal ElementGap(Container parent, ReportElement reportElement, TextElement connectedElement)
            : base(parent, reportElement)
        {
            this.connectedElement = connectedElement;
            Flag = Flag | ElementStatusEnum.IsGap;
        }
        internal override void SetParentSizes()
        {
            Container c;
            _renderedTop = _top;
            _renderedLeft = _left;
            // Example: a connected parent at width 200 and a gap width of 50 give 250. The text is
            // re-measured at 250, and its height is written into the parent and the grandparent.
            // The gap's own children are not laid out here.
            if ((Flag & ElementStatusEnum.IsVisibleNow) != 0 && connectedElement != null)
            {
                c = connectedElement.Parent;
                c._renderedWidth += _width;
                int height = connectedElement.RecalculateSize(c._renderedWidth);
                c._renderedHeight = height;
                c.Parent._renderedHeight = height;
                _renderedWidth = _width;
                _renderedHeight = _height;
            }
            else
            {
                _renderedWidth = 0;
                _renderedTop = 0;
            }
        }
    }
}

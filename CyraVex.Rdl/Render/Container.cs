/*
 * Holds an ordered list of child render elements and builds it. Each Add method constructs one
 * kind of element with this container as parent, registers the report item's style in the shared
 * style list of the evaluated report, and appends the element. The layout overrides walk the
 * children in list order. They set visibility top-down, grow this container to enclose its
 * children, and then let children stretch to the grown size. Two helpers push one style index down
 * to every non-container descendant of the subtree.
 */
using System.Collections.Generic;

namespace CyraVex.Rdl.Render
{
    using Engine;
    using Runtime;

    public class Container : Element
    {
        /// <summary>
        /// Children in insertion order; layout and the recursive style helpers visit them in this
        /// order. Children returns this same list, so outside code can modify it directly.
        /// </summary>
        protected List<Element> _childElements = new List<Element>();

        internal Container(Container parent, ReportElement reportElement) : base(parent, reportElement)
        {
            // Marks the element as a container so that IsContainer checks and Element.ToggleTree
            // descend into it.
            Flag = Flag | ElementStatusEnum.IsContainer;
        }

        public List<Element> Children
        {
            get { return _childElements; }
        }

        /// <summary>
        /// Gaps get no style index here; their sizing follows the connected text element (see
        /// ElementGap).
        /// </summary>
        internal ElementGap AddGap(ReportElement reportElement, TextElement connectedElement)
        {
            var element = new ElementGap(this, reportElement, connectedElement);
            _childElements.Add(element);
            return element;
        }

        internal LineElement AddLine(ReportElement reportElement, Context context)
        {
            var element = new LineElement(this, reportElement);
            var style = reportElement.PrivateStyle;
            if (style != null)
                element.StyleIndex = _eveluatedReport.AddBoxStyle(style, context);
            _childElements.Add(element);
            return element;
        }

        internal FixedContainer AddFixedContainer(ReportElement reportElement, Context context)
        {
            var element = new FixedContainer(this, reportElement);
            var style = reportElement.PrivateStyle;
            if (style != null)
                element.StyleIndex = _eveluatedReport.AddBoxStyle(style, context);
            _childElements.Add(element);
            return element;
        }

        internal FlowContainer AddFlowContainer(ReportElement reportElement, Context context, FlowContainer.FlowDirectionEnum direction)
        {
            var element = new FlowContainer(this, reportElement);
            var style = reportElement.PrivateStyle;
            if (style != null)
                element.StyleIndex = _eveluatedReport.AddBoxStyle(style, context);
            // The direction decides whether FlowContainer.SetParentSizes stacks the children
            // vertically or horizontally.
            element.FlowDirection = direction;
            _childElements.Add(element);
            return element;
        }

        internal FlowContainer AddHeaderContainer(ReportElement reportElement, Context context, FlowContainer.FlowDirectionEnum direction, bool isMatrix)
        {
            FlowContainer element;
            // Both header classes are held as FlowContainer, so they get the same style and
            // direction setup below.
            if(isMatrix)
                element = new HeaderContainer(this, reportElement);
            else
                element = new HeaderTableContainer(this, reportElement);
            var style = reportElement.PrivateStyle;
            if (style != null)
                element.StyleIndex = _eveluatedReport.AddBoxStyle(style, context);
            element.FlowDirection = direction;
            _childElements.Add(element);
            return element;
        }

        internal ChartElement AddChartElement(ReportElement reportElement, Context context)
        {
            var element = new ChartElement(this, reportElement, context);
            var style = reportElement.PrivateStyle;
            if (style != null)
                element.StyleIndex = _eveluatedReport.AddBoxStyle(style, context);
            _childElements.Add(element);
            return element;
        }

        internal TextElement AddTextElement(TextBox textElement, Context context)
        {
            var element = new TextElement(this, textElement, context);
            var style = textElement.PrivateStyle;
            if (style != null)
                element.StyleIndex = _eveluatedReport.AddTextStyle(style, context);
            _childElements.Add(element);
            return element;
        }

        internal ImageElement AddImageElement(ReportElement reportElement, Context context)
        {
            var element = new ImageElement(this, reportElement);
            var style = reportElement.PrivateStyle;
            if (style != null)
                element.StyleIndex = _eveluatedReport.AddBoxStyle(style, context);
            _childElements.Add(element);
            return element;
        }

        internal override void SetVisibleForElements()
        {
            // The own flag must be set before recursing, because each child's IsVisible reads its
            // parent's IsVisibleNow bit.
            if (IsVisible)
                Flag = Flag | ElementStatusEnum.IsVisibleNow;
            else
                Flag = Flag & ~ElementStatusEnum.IsVisibleNow;
            foreach (Element element in _childElements)
            {
                element.SetVisibleForElements();
            }
        }

        /// <summary>
        /// Only recurses: the container's own visibility flag is left as it is here.
        /// </summary>
        internal override void SetInvisibleByStyle(byte[] invisibleStyle)
        {
            foreach (Element element in _childElements)
            {
                element.SetInvisibleByStyle(invisibleStyle);
            }
        }

        internal override void SetParentSizes()
        {
            // The base call resets the rendered box to the design position and size, or to zero
            // size when hidden. The loop below can only enlarge it.
            base.SetParentSizes();
            int x;
            if ((Flag & ElementStatusEnum.IsVisibleNow) != 0)
            {
                foreach (Element element in _childElements)
                {
                    element.SetParentSizes();
                    // Children with zero rendered height, such as hidden ones, do not extend the
                    // container. Example: a child at top 10 with height 30, and left 5 with width
                    // 100, makes this container at least 40 high and 105 wide.
                    if (element._renderedHeight > 0)
                    {
                        x = element._renderedTop + element._renderedHeight;
                        if (x > _renderedHeight) _renderedHeight = x;
                        x = element._renderedLeft + element._renderedWidth;
                        if (x > _renderedWidth) _renderedWidth = x;
                    }
                }
            }
        }

        internal override void SetChildSizes()
        {
            if ((Flag & ElementStatusEnum.IsVisibleNow) != 0)
            {
                // Top-down order: this element matches its own parent first, so its children
                // stretch against its already final size.
                base.SetChildSizes();
                foreach (Element element in _childElements)
                {
                    element.SetChildSizes();
                }
            }
        }

        /// <summary>
        /// Every non-container descendant gets the index; containers themselves keep their current
        /// style.
        /// </summary>
        internal void RecursiveChangeStyle(int styleIndex)
        {
            foreach (Element element in _childElements)
            {
                Container c = element as Container;
                if (c != null)
                    c.RecursiveChangeStyle(styleIndex);
                else
                    element.StyleIndex = styleIndex;
            }
        }

        internal void RecursiveChangeStyleFull(int styleIndex)
        {
            foreach (Element element in _childElements)
            {
                Container c = element as Container;
                if (c != null)
                    c.RecursiveChangeStyleFull(styleIndex);
                else
                {
                    // After restyling, a TextBox report item recalculates its size for the text
                    // element.
                    element.StyleIndex = styleIndex;
                    TextBox tb = element.ReportElement as TextBox;
                    if (tb != null)
                        tb.RecalculateSize(element as TextElement);
                }
            }
        }
    }
}

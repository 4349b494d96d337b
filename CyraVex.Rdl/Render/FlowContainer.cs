/*
 * A container that ignores its children's design position along the flow axis and stacks them one
 * after another, top to bottom or left to right, sizing itself to the stack. It also keeps an
 * optional list of elements added through AddRepeatList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyraVex.Rdl.Render
{
    using Engine;

    public class FlowContainer : Container
    {
        public enum FlowDirectionEnum
        {
            TopDown = 0,
            LeftToRight = 1
        };
        public FlowDirectionEnum FlowDirection;

        /// <summary>
        /// With no parent, the evaluated report is not inherited and must be set before use.
        /// </summary>
        public FlowContainer()
            : base(null, null)
        {
            Flag = Flag | ElementStatusEnum.IsFlowContainer;
        }

        internal FlowContainer(Container parent, ReportElement reportElement)
            : base(parent, reportElement)
        {
            Flag = Flag | ElementStatusEnum.IsFlowContainer;
        }
        private List<Element> _repeatList;
        public List<Element> RepeatList
        {
            // Null until the first AddRepeatList call.
            get { return _repeatList; }
        }
        public void AddRepeatList(Element element)
        {
            if (_repeatList == null)
                _repeatList = new List<Element>();
            _repeatList.Add(element);
        }

        internal override void SetParentSizes()
        {
            // Starts from zero instead of the design size, so the container is exactly as big as
            // its stacked children.
            _renderedHeight = 0;
            _renderedWidth = 0;
            if ((Flag & ElementStatusEnum.IsVisibleNow) != 0)
            {
                foreach (Element element in _childElements)
                {
                    element.SetParentSizes();

                    int width = element._renderedWidth;
                    int height = element._renderedHeight;

                    if (FlowDirection == FlowDirectionEnum.TopDown)
                    {
                        // Overwrites the top that the child's SetParentSizes just copied from its
                        // design value. Example, top-down: heights 20, 0 (hidden) and 35 give tops
                        // 0, 20 and 20, and a total height of 55.
                        element._renderedTop = _renderedHeight;
                        _renderedHeight += height;
                        _renderedWidth = Math.Max(_renderedWidth, element._renderedLeft + width);
                    }
                    else
                    {
                        element._renderedLeft = _renderedWidth;
                        _renderedWidth += width;
                        _renderedHeight = Math.Max(_renderedHeight, element._renderedTop + height);
                    }
                }
            }
        }
    }
}

/*
 * Places the children of a fixed-position container and sets its rendered size once base sizing
 * has run. A flag selects the path: SimpleLayout packs visible children side by side in runs,
 * while the default path puts each report item at its design gaps and pushes it below or to the
 * right of any sibling whose design rectangle lies wholly above or to its left.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Rdl.Render
{
    public class FixedContainer : Container
    {
        internal FixedContainer(Container parent, Engine.ReportElement reportElement)
            : base(parent, reportElement)
        {
        }

        private void SimpleLayout()
        {
            if ((this.Flag & ElementStatusEnum.SkipLayout) != 0)
                return;

            int renderedWidth = 0;

            for (int n = 0; n < this._childElements.Count; n++)
            {
                Element child = this._childElements[n];

                // A child at left 0 keeps its place and restarts the run at its own width, even
                // when it is hidden. Example: A at left 0 with width 50, then visible B (width 20)
                // and C (width 10), both with a nonzero left, gives B left 50, C left 70 and a
                // container width of 80.
                if (child._renderedLeft == 0)
                {
                    renderedWidth = child._renderedWidth;
                    continue;
                }

                if ((child.Flag & ElementStatusEnum.IsVisibleNow) != 0)
                {
                    child._renderedLeft = renderedWidth;
                    renderedWidth += child._renderedWidth;
                }
            };

            // Only the width of the last run is kept.
            this._renderedWidth = renderedWidth;
        }

        internal override void SetParentSizes()
        {
            base.SetParentSizes();

            if ((this.Flag & ElementStatusEnum.IsVisibleNow) == 0)
                return;

            if ((this.Flag & ElementStatusEnum.SimpleLayout) != 0)
            {
                SimpleLayout();
                return;
            }

            List<Element> childs = new List<Element>();
            foreach (Element el in this._childElements)
            {
                if ((el.Flag & ElementStatusEnum.IsVisibleNow) != 0)
                    childs.Add(el);
            }

            // A list item is resized from its children alone. Otherwise the base sizes stay as a
            // floor for the Math.Max below, and a single visible child needs no placing.
            if ((this.Flag & ElementStatusEnum.IsListItem) != 0)
            {
                _renderedHeight = 0;
                _renderedWidth = 0;
            }
            else if (childs.Count <= 1)
                return;

            // default sizes..
            for (int n = 0; n < childs.Count; n++)
            {
                Element child = childs[n];

                Engine.ReportItem item = child._reportElement as Engine.ReportItem;
                if (item != null)
                {
                    child._renderedTop = item.topGap;
                    child._renderedLeft = item.leftGap;

                    // A sibling pushes this item only if its design rectangle ends at or above
                    // this item's top, or at or left of its left edge. The sibling's current
                    // rendered position is used, and that position is already final for siblings
                    // earlier in the list. Example: topGap 5 and a sibling above at top 0 with
                    // height 40 give a top of 45.
                    for (int i = 0; i < childs.Count; i++)
                    {
                        if (n != i)
                        {
                            Engine.ReportItem checkItem = childs[i]._reportElement as Engine.ReportItem;
                            if (checkItem != null)
                            {
                                if (checkItem._top + checkItem._height <= item._top)
                                {
                                    var posTop = childs[i]._renderedTop + childs[i]._renderedHeight + item.topGap;
                                    if (child._renderedTop < posTop)
                                        child._renderedTop = posTop;
                                }

                                if (checkItem._left + checkItem._width <= item._left)
                                {
                                    var posLeft = childs[i]._renderedLeft + childs[i]._renderedWidth + item.leftGap;
                                    if (child._renderedLeft < posLeft)
                                        child._renderedLeft = posLeft;
                                }
                            }
                        }
                    }
                }

                // Every visible child, moved or not, widens the container to reach that child's
                // bottom and right edges.
                _renderedHeight = Math.Max(_renderedHeight, child._renderedTop + child._renderedHeight);
                _renderedWidth = Math.Max(_renderedWidth, child._renderedLeft + child._renderedWidth);
            }
        }
    }
}

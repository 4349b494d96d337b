/*
 * Base of every render element. It holds the design position and size set through Top, Left, Width
 * and Height, the rendered copies that layout adjusts, a style index into the evaluated report's
 * shared style list, and a bit set of status flags. Layout runs through SetSizes in three
 * overridable passes: visibility flags top-down, sizes bottom-up from children to parents, then
 * match-parent stretching top-down. Visibility combines the parent's current flag with an optional
 * toggle element whose open or closed state shows or hides this one. The ToggleTree methods open
 * or close toggles throughout a subtree.
 */
namespace CyraVex.Rdl.Render
{
    using System.Drawing;
    using Engine;

    public abstract class Element
    {
        internal ReportElement _reportElement;
        protected Container _parentElement;
        protected EvaluatedReport _eveluatedReport;
        /// <summary>
        /// The element whose open or closed state controls this one's visibility; null when no
        /// toggle applies.
        /// </summary>
        internal Element ToggleElement;
        internal ElementStatusEnum Flag;
        /// <summary>
        /// Design values. SetParentSizes copies them into the _rendered fields at the start of each
        /// layout pass, and the layout passes shown never write them.
        /// </summary>
        internal int _top;
        internal int _left;
        internal int _width;
        internal int _height;
        /// <summary>
        /// Rendered values are what the public Top, Left, Width and Height getters return; they are
        /// relative to the parent (see AbsoluteTop).
        /// </summary>
        internal int _renderedTop;
        internal int _renderedLeft;
        internal int _renderedWidth;
        internal int _renderedHeight;
        /// <summary>
        /// Bit flags combined into Flag. Several share the one field, so setters OR a bit in or AND
        /// its complement out, leaving the other bits untouched.
        /// </summary>
        internal enum ElementStatusEnum
        {
            None                    = 0,
            KeepTogether            = 1, // 00000000 00000001
            MatchParentHeight       = 2, // 00000000 00000010
            MatchParentWidth        = 4, // 00000000 00000100
            ToggleBehavior          = 8, // 00000000 00001000
            PageBreakBefore         = 16, // 00000000 00010000
            PageBreakAfter          = 32, // 00000000 00100000
            IsToogle                = 64, // 00000000 01000000 
            IsGap                   = 128, // 00000000 10000000
            IsContainer             = 256, // 00000001 00000000
            IsFlowContainer         = 512, // 00000010 00000000
            IsListItem              = 1024, // 00000100 00000000
            IsLine                  = 2048, // 00001000 00000000
            IsClosed                = 4096, // 00010000 00000000
            SkipLayout              = 8192, // 00100000 00000000
            SimpleLayout            = 16384, // 01000000 00000000
            IsAction                = 32768, // 10000000 00000000
            IsToggleElement         = 65536, // shown and hidden by a toggle (ToggleElement)
            IsBorder                = 131072,
            IsVisibleNow            = 1048576, // 00000000 00010000 00000000 00000000
            IsRootElement           = 2097152 // 00000000 00100000 00000000 00000000
        };
        private int _styleIndex;
        /// <summary>
        /// _styleIndex starts at -1, meaning no style. The evaluated report is copied from the
        /// parent at construction. A root element built with a null parent therefore needs
        /// EvaluatedReport set before it adds children or looks up styles.
        /// </summary>
        internal Element(Container parent, ReportElement reportElement)
        {
            _styleIndex = -1;
            _parentElement = parent;
            if (_parentElement != null)
            {
                _eveluatedReport = _parentElement._eveluatedReport;
            }
            _reportElement = reportElement;
        }
        public int StyleIndex
        {
            get { return _styleIndex; }
            set { _styleIndex = value; }
        }
        public EvaluatedReport EvaluatedReport
        {
            get { return _eveluatedReport; }
            internal set { _eveluatedReport = value; }
        }
        internal virtual void SetVisibleForElements()
        {
            if (IsVisible)
                Flag = Flag | ElementStatusEnum.IsVisibleNow;
            else
                Flag = Flag & ~ElementStatusEnum.IsVisibleNow;
        }
        internal virtual void SetInvisibleByStyle(byte[] invisibleStyle)
        {
            // invisibleStyle is indexed by style index and must cover every index in use. A
            // non-zero entry clears the visibility bit; elements with no style are never hidden
            // this way.
            if (StyleIndex >= 0 && invisibleStyle[StyleIndex] != 0)
                Flag = Flag & ~ElementStatusEnum.IsVisibleNow;
        }
        public void SetSizes()
        {
            // Order matters: sizes depend on the visibility flags, and matching the parent's width
            // or height needs the parent already grown from its children.
            SetVisibleForElements();
            SetParentSizes();
            SetChildSizes();
        }
        internal virtual void SetParentSizes()
        {
            _renderedTop = _top;
            _renderedLeft = _left;
            // Hidden elements keep their position but get zero size, so containers and flow
            // layouts collapse them.
            if ((Flag & ElementStatusEnum.IsVisibleNow) != 0)
            {
                _renderedWidth = _width;
                _renderedHeight = _height;
            }
            else
            {
                _renderedHeight = 0;
                _renderedWidth = 0;
            }
        }
        internal virtual void SetChildSizes()
        {
            if (Parent != null && (Flag & ElementStatusEnum.IsVisibleNow) != 0)
            {
                if (MatchParentWidth)
                {
                    // The element stretches from its own left edge to the parent's right edge.
                    // Example: a parent width of 500 and a left of 20 give a width of 480.
                    _renderedWidth = Parent._renderedWidth-_renderedLeft;
                }
                if (MatchParentHeight)
                {
                    _renderedHeight = Parent._renderedHeight-_renderedTop;
                }
            }
        }
        public int Top
        {
            get { return _renderedTop; }
            // Setting a design value also sets the rendered value, so the new value shows before
            // the next layout pass.
            set
            {
                _top = value;
                _renderedTop = value;
            }
        }
        public int AbsoluteTop
        {
            // Sums the rendered tops up the parent chain. Example: top 10 inside a container at
            // 30, whose parent is a root at 0, gives 40.
            get { return _renderedTop + (_parentElement == null ? 0 : _parentElement.AbsoluteTop); }
        }
        public int Left
        {
            get { return _renderedLeft; }
            set
            {
                _left = value;
                _renderedLeft = value;
            }
        }
        public int AbsoluteLeft
        {
            get { return _renderedLeft + (_parentElement == null ? 0 : _parentElement.AbsoluteLeft); }
        }
        public int Width
        {
            get { return _renderedWidth; }
            set
            {
                _width = value;
                _renderedWidth = value;
            }
        }
        public int Height
        {
            get { return _renderedHeight; }
            set
            {
                _height = value;
                _renderedHeight = value;
            }
        }
        public bool IsInverted
        {
            // Reads the report item's flags, not this element's Flag.
            get { return (_reportElement.Flag & ReportElement.FlagEnum.InvertImage) > 0; }
        }
        public bool MatchParentHeight
        {
            get { return (Flag & ElementStatusEnum.MatchParentHeight) > 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.MatchParentHeight; else Flag = Flag & ~ElementStatusEnum.MatchParentHeight; }
        }
        public bool MatchParentWidth
        {
            get { return (Flag & ElementStatusEnum.MatchParentWidth) > 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.MatchParentWidth; else Flag = Flag & ~ElementStatusEnum.MatchParentWidth; }
        }
        public bool KeepTogether
        {
            get { return (Flag & ElementStatusEnum.KeepTogether) > 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.KeepTogether; else Flag = Flag & ~ElementStatusEnum.KeepTogether; }
        }
        public bool PageBreakBefore
        {
            get { return (Flag & ElementStatusEnum.PageBreakBefore) > 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.PageBreakBefore; else Flag = Flag & ~ElementStatusEnum.PageBreakBefore; }
        }
        public bool PageBreakAfter
        {
            get { return (Flag & ElementStatusEnum.PageBreakAfter) > 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.PageBreakAfter; else Flag = Flag & ~ElementStatusEnum.PageBreakAfter; }
        }
        public bool IsContainer
        {
            get { return (Flag & ElementStatusEnum.IsContainer) > 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.IsContainer; else Flag = Flag & ~ElementStatusEnum.IsContainer; }
        }
        public bool IsFlowContainer
        {
            get { return (Flag & ElementStatusEnum.IsFlowContainer) > 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.IsFlowContainer; else Flag = Flag & ~ElementStatusEnum.IsFlowContainer; }
        }
        public bool IsLine
        {
            get { return (Flag & ElementStatusEnum.IsLine) > 0; }
        }
        public bool IsClose
        {
            get { return (Flag & ElementStatusEnum.IsClosed) != 0; }
            set { if (value) Flag = Flag | ElementStatusEnum.IsClosed; else Flag = Flag & ~ElementStatusEnum.IsClosed; }
        }
        public bool IsOpen
        {
            // IsOpen and IsClose are two views of the same IsClosed bit. A new element starts open
            // because the bit is clear.
            get { return (Flag & ElementStatusEnum.IsClosed) == 0; }
            set { if (value) Flag = Flag & ~ElementStatusEnum.IsClosed; else Flag = Flag | ElementStatusEnum.IsClosed; }
        }
        public bool IsAction
        {
            get { return (Flag & ElementStatusEnum.IsAction) != 0; }
        }
        internal bool ToggleBehavior
        {
            // Stored inverted: the getter is true when the ToggleBehavior bit is clear. With true
            // the element shows while its toggle is open; with false it shows while the toggle is
            // closed (see IsVisible).
            get { return (Flag & ElementStatusEnum.ToggleBehavior) == 0; }
            set { if (value) Flag = Flag & ~ElementStatusEnum.ToggleBehavior; else Flag = Flag | ElementStatusEnum.ToggleBehavior; }
        }
        public Container Parent
        {
            get { return _parentElement; }
            set { _parentElement = value; }
        }
        public ReportElement ReportElement
        {
            get { return _reportElement; }
        }
        /// <summary>
        /// Records the toggle element and the behaviour that IsVisible compares against.
        /// </summary>
        internal void AddToggle(Element toggle, bool behavior)
        {
            ToggleElement = toggle;
            ToggleBehavior = behavior;
        }
        public void EnforceVisible()
        {
            // Opens the toggle and walks up through the parents. The IsVisibleNow flags only
            // change on the next SetVisibleForElements pass.
            if (!IsVisible)
            {
                if (ToggleElement != null)
                    ToggleElement.IsOpen = true;
                if (_parentElement != null)
                    _parentElement.EnforceVisible();
            }
        }
        public bool IsVisible
        {
            get
            {
                if (ToggleElement != null)
                {
                    // Hidden when the toggle element itself is hidden, or when its closed state
                    // equals the behaviour. Example: with behaviour true and the toggle closed,
                    // true == true, so the element is hidden. With the toggle open, false != true,
                    // so the check passes.
                    if (!ToggleElement.IsVisible || ToggleElement.IsClose == ToggleBehavior)
                        return false;
                }
                // Reads the parent's flag from the current pass rather than the parent's
                // IsVisible, so parents must be processed before their children.
                return _parentElement == null || (_parentElement.Flag & ElementStatusEnum.IsVisibleNow) != 0;
            }
        }
        public Engine.Report Report
        {
            get { return _eveluatedReport._report; }
        }
        public BoxStyle Style
        {
            get
            {
                // -1 means no style is assigned.
                if (StyleIndex < 0) return null;
                return _eveluatedReport.StyleList[StyleIndex];
            }
        }
        public override string ToString()
        {
            return string.Empty;
        }
        /// <summary>
        /// Returns the background colour of this element's own style, or Color.Empty when it has
        /// none; parents are not consulted.
        /// </summary>
        internal Color GetNonTransparentParentColor()
        {
            if (_styleIndex < 0) return Color.Empty;
            return _eveluatedReport.StyleList[_styleIndex].BackgroundColor;
        }
        /// <summary>
        /// Must be called on a Container: otherwise the cast yields null and the foreach throws. A
        /// container child toggled by toSearch has its whole subtree toggled. A matching
        /// non-container child is left alone, and other containers are searched deeper.
        /// </summary>
        public void ToggleTree(Element toSearch, bool toggle)
        {
            foreach (Element el in (this as Container).Children)
            {
                if(el.ToggleElement == toSearch)
                {
                    if (el is Container)
                        el.ToggleTree(toggle);
                }
                else if(el.IsContainer)
                    el.ToggleTree(toSearch, toggle);
            }
        }
        public void ToggleTree(bool toggle)
        {
            foreach(Element el in (this as Container).Children)
            {
                // Sets the open state of each toggle child without descending into it; containers
                // that are not toggles are searched further.
                if ((el.Flag & ElementStatusEnum.IsToogle) != 0)
                    el.IsOpen = toggle;
                else if (el.IsContainer)
                    el.ToggleTree(toggle);
            }
        }
    }
}

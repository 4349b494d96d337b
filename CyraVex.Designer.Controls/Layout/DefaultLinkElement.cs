/*
 * Represents a link between two designer elements and draws it as an arrow from one to the other.
 * Each paint and hit test recomputes the route with Search, which takes the candidate points just
 * outside each element for its dock setting and keeps the closest pair, so links follow their
 * elements as they move. Painting bends a curve between those two points using the element centres
 * as tangent guides, while Contains and Intersects test the straight segment between them. Passing
 * a point to OnPaint draws from the source element to that point instead of to To.
 */
using System;

using System.Drawing;
using System.ComponentModel;

namespace CyraVex.Designer.Controls.Layout
{
    public class DefaultLinkElement : ILinkElement
    {
        private bool visible = true;

        private IElement from;
        private DockType fromDock;
        private IElement to;
        private DockType toDock;

        /// <summary>
        /// Alpha 200 of 255 makes links partly transparent; selectColor replaces defaultColor for
        /// both the start dot and the line while selected.
        /// </summary>
        private Color defaultColor = Color.FromArgb(200, 64, 64, 64);
        private Color selectColor = Color.FromArgb(200, 192, 0, 0);
        private int width = 1;
        private bool selected;
        /// <summary>
        /// When true, a selected link is drawn dotted rather than solid.
        /// </summary>
        private bool selectDot = true;

        public DefaultLinkElement()
        {
        }

        public DefaultLinkElement(IElement from, IElement to) 
        { 
            this.from = from; 
            this.to = to;
        }

        #region ILinkElement 成员
        public IElement From
        {
            get 
            {
                return from;
            }
            set
            {
                from = value;
            }
        }

        public DockType FromDock
        {
            get
            {
                return fromDock;
            }
            set
            {
                fromDock = value;
            }
        }

        public IElement To
        {
            get 
            {
                return to;
            }
            set
            {
                to = value;
            }
        }

        public DockType ToDock
        {
            get
            {
                return toDock;
            }
            set
            {
                toDock = value;
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }
        #endregion

        protected Color DefaultColor
        {
            get
            {
                return defaultColor;
            }
            set
            {
                defaultColor = value;
            }
        }

        protected Color SelectColor
        {
            get
            {
                return selectColor;
            }
            set
            {
                selectColor = value;
            }
        }

        protected int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        protected bool SelectDot
        {
            get
            {
                return selectDot;
            }
            set
            {
                selectDot = value;
            }
        }

        public virtual void OnPaint(GraphicContext context)
        {
            // Point.Empty selects the full from-to route in the overload below, so a preview point
            // of (0,0) is treated the same as none.
            OnPaint(context, Point.Empty);
        }

        public virtual void OnPaint(GraphicContext context, Point p)
        {
            if (visible)
            {
                Point[] array;

                // Both From and To must be set on this path, since their Bounds are read directly.
                if (p.IsEmpty)
                {
                    Segment s = Search();

                    // Four points: the source centre, the two dock points from Search, and the
                    // target centre. Only the middle span is drawn below; the outer points shape
                    // the tangents at its ends.
                    array = new Point[] { new Point(from.Bounds.X + from.Bounds.Width / 2, from.Bounds.Y + from.Bounds.Height / 2), s.Start, s.Stop, new Point(to.Bounds.X + to.Bounds.Width / 2, to.Bounds.Y + to.Bounds.Height / 2) };
                }
                else
                    array = new Point[] { new Point(from.Bounds.X + from.Bounds.Width / 2, from.Bounds.Y + from.Bounds.Height / 2), Search(p), p, p };

                Graphics g = context.Graphics;

                using (Brush brush = new SolidBrush(selected ? selectColor : defaultColor))
                {
                    // Dot radius grows with line width: width 1 gives x = 3, a 6-pixel circle
                    // centred on the start dock point.
                    float x = 2.5f + width * 0.5f;
                    g.FillEllipse(brush, new RectangleF(array[1].X - x, array[1].Y - x, x * 2, x * 2));
                }

                using (Pen pen = new Pen(selected ? selectColor : defaultColor, width))
                {
                    if (selected && selectDot)
                    {
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        // Dash of one unit and gap of two, giving a dotted line.
                        pen.DashPattern = new float[] { 1, 2 };
                    }

                    pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                    // Arrow cap grows with line width, for example width 1 gives
                    // AdjustableArrowCap(4, 5).
                    pen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(3 + width, 4 + width);

                    // Offset 1 with one segment draws only the span from array[1] to array[2];
                    // tension 0.5 keeps the bend moderate.
                    g.DrawCurve(pen, array, 1, 1, 0.5f);
                }
            }
        }

        public virtual bool Contains(Point p)
        {
            return Contains(p, Search());
        }

        /// <summary>
        /// p lies on the segment when the segment's length equals the distance from Start through p
        /// to Stop. The 0.2 tolerance gives a narrow band: for (0,0)–(6,8), length 10, p = (3,5)
        /// sums to about 10.07 and counts, while p = (3,6) sums to about 10.31 and does not. An
        /// empty p or segment returns false.
        /// </summary>
        public static bool Contains(Point p, Segment s)
        {
            if (!p.IsEmpty && !s.IsEmpty)
            {
                float x = GetSearchLength(s);
                float y = GetSearchLength(s.Start, p) + GetSearchLength(p, s.Stop);
                return Math.Abs(x - y) < 0.2;
            }

            return false;
        }

        public virtual bool Intersects(Rectangle r)
        {
            return Intersects(r, Search());
        }

        /// <summary>
        /// True if either endpoint is inside r or the segment crosses one of r's edges; an empty
        /// rectangle or segment returns false.
        /// </summary>
        public static bool Intersects(Rectangle r, Segment s)
        {
            if (!r.IsEmpty && !s.IsEmpty)
            {
                if (r.Contains(s.Start) || r.Contains(s.Stop)) return true;

                // Vertical and horizontal segments are fully decided in their own blocks and
                // return before the slope k is computed, since k needs a non-zero x difference and
                // the edge tests below divide by k.
                if (s.Start.X == s.Stop.X)
                    if (r.Left <= s.Start.X && s.Start.X <= r.Right)
                        if (Math.Max(s.Start.Y, s.Stop.Y) >= r.Top)
                            if (r.Bottom >= Math.Min(s.Start.Y, s.Stop.Y))
                                return true;
                            else 
                                return false;
                        else
                            return false;
                    else
                        return false;

                if (s.Start.Y == s.Stop.Y)
                    if (r.Top <= s.Start.Y && s.Start.Y <= r.Bottom)
                        if (Math.Max(s.Start.X, s.Stop.X) >= r.Left)
                            if (r.Right >= Math.Min(s.Start.X, s.Stop.X))
                                return true;
                            else
                                return false;
                        else
                            return false;
                    else
                        return false;

                float a;
                float b;

                // General case: the line y = k·x + c is met with each edge, solving for x on the
                // top and bottom edges and for y on the left and right, and a hit counts only
                // within both the edge and the segment. Example: (0,0)–(10,10) gives k = 1, c = 0;
                // for r = (4,3,4,4) the bottom edge y = 7 gives a = 7, inside 4–8 and 0–10, so it
                // intersects.
                float k = (float)(s.Stop.Y - s.Start.Y) / (float)(s.Stop.X - s.Start.X);
                float c = s.Start.Y - k * s.Start.X;

                a = (r.Top - c) / k;
                if (r.Left <= a && a <= r.Right) if (Math.Min(s.Start.X, s.Stop.X) <= a)
                        if (a <= Math.Max(s.Start.X, s.Stop.X)) return true;

                a = (r.Bottom - c) / k;
                if (r.Left <= a && a <= r.Right) if (Math.Min(s.Start.X, s.Stop.X) <= a)
                        if (a <= Math.Max(s.Start.X, s.Stop.X)) return true;

                b = k * r.Left + c;
                if (r.Top <= b && b <= r.Bottom) if (Math.Min(s.Start.Y, s.Stop.Y) <= b)
                        if (b <= Math.Max(s.Start.Y, s.Stop.Y)) return true;

                b = k * r.Right + c;
                if (r.Top <= b && b <= r.Bottom) if (Math.Min(s.Start.Y, s.Stop.Y) <= b)
                        if (b <= Math.Max(s.Start.Y, s.Stop.Y)) return true;
            }

            return false;
        }

        /// <summary>
        /// Empty when either end is unset, which makes Contains and Intersects return false.
        /// </summary>
        protected Segment Search()
        {
            if (from != null && to != null)
                return Search(GetSearchArray(from, fromDock), GetSearchArray(to, toDock));

            return Segment.Empty;
        }

        /// <summary>
        /// Source dock point nearest p, used for the preview; Point.Empty when From is unset.
        /// </summary>
        protected Point Search(Point p)
        {
            if (from != null)
                return Search(GetSearchArray(from, fromDock), new PointF[] { p }).Start;

            return Point.Empty;
        }

        /// <summary>
        /// Compares every pair by straight-line distance and keeps the shortest; a later pair
        /// replaces it only when strictly shorter, so ties keep the earlier pair in array order.
        /// Results are rounded to whole pixels, and an empty array leaves Segment.Empty.
        /// </summary>
        private Segment Search(PointF[] a, PointF[] b)
        {
            Segment s = Segment.Empty;
            float l = float.MaxValue;

            foreach (PointF pa in a)
            {
                foreach (PointF pb in b)
                {
                    float l1 = GetSearchLength(pa, pb);

                    if (l1 < l)
                    {
                        l = l1;
                        s = new Segment(Point.Round(pa), Point.Round(pb));
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Candidates sit 4 pixels outside the middle of the chosen side: for bounds (10, 20, 100,
        /// 40), Top gives (60, 16) and Right gives (114, 40). Any other dock value offers left,
        /// top, right and bottom, so Search picks whichever side faces the other end.
        /// </summary>
        private PointF[] GetSearchArray(IElement item, DockType type)
        {
            switch (type)
            {
                case DockType.Top:
                    return new PointF[] { new PointF(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y - 4) };
                case DockType.Bottom:
                    return new PointF[] { new PointF(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y + item.Bounds.Height + 4) };
                case DockType.Left:
                    return new PointF[] { new PointF(item.Bounds.X - 4, item.Bounds.Y + item.Bounds.Height / 2) };
                case DockType.Right:
                    return new PointF[] { new PointF(item.Bounds.X + item.Bounds.Width + 4, item.Bounds.Y + item.Bounds.Height / 2) };
                default:
                    return new PointF[] { new PointF(item.Bounds.X - 4, item.Bounds.Y + item.Bounds.Height / 2), new PointF(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y - 4), new PointF(item.Bounds.X + item.Bounds.Width + 4, item.Bounds.Y + item.Bounds.Height / 2), new PointF(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y + item.Bounds.Height + 4) };
            }
        }

        public static float GetSearchLength(Segment s)
        {
            return s.IsEmpty ? 0 : GetSearchLength(s.Start, s.Stop);
        }

        public static float GetSearchLength(PointF p1, PointF p2)
        {
            return (float)Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        /// <summary>
        /// Endpoints of a route. IsEmpty is true whenever both are (0,0), so a zero-length segment
        /// at the origin reads as empty.
        /// </summary>
        public struct Segment
        {
            public static readonly Segment Empty;

            static Segment()
            {
                Empty = new Segment(Point.Empty, Point.Empty);
            }

            public Segment(Point start, Point stop)
            {
                this.start = start;
                this.stop = stop;
            }

            private Point start;

            public Point Start
            {
                get
                {
                    return start;
                }
                set
                {
                    start = value;
                }
            }

            private Point stop;

            public Point Stop
            {
                get
                {
                    return stop;
                }
                set
                {
                    stop = value;
                }
            }

            public bool IsEmpty
            {
                get
                {
                    return start.IsEmpty && stop.IsEmpty;
                }
            }
        }
    }
}

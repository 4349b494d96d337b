/*
 * Shows four translucent red arrow triangles around one hovered element and reports which arrow,
 * or which band around the element, a point falls in. The layout assigns Element while the pointer
 * hovers, updates Selection from Contains on every mouse move, sets Selected when a press lands on
 * the highlighted arrow, and calls Paint from its foreground drawing. Changing Element resets
 * Selection and Selected, so a highlight never carries over to another element.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace CyraVex.Designer.Controls.Layout
{
	public partial class CoreLayout
	{
		internal class DragLink
		{
			private IElement element;
			private TransformType selection;
			private bool selected;
			//
			public IElement Element
			{
				get
				{
					return this.element;
				}
				set
				{
					if (this.element != value)
					{
						this.Set(this.element = value);
					}
				}
			}
			public TransformType Selection
			{
				get
				{
					return this.selection;
				}
				set
				{
					this.selection = value & TransformType.Resize;
				}
			}
			public bool Selected
			{
				get
				{
					return this.selected;
				}
				set
				{
					// Selected can become true only while Selection holds a Resize bit; setting it
					// with no arrow highlighted leaves it false.
					this.selected = (value && (this.selection & TransformType.Resize) > 0);
				}
			}
			public DragLink()
			{
				this.selection = TransformType.None;
				this.selected = false;
			}

			private void Set(IElement element)
			{
				this.element = element;
				this.selection = TransformType.None;
				this.selected = false;
			}

			/// <summary>
			/// Returns None when no element is shown; otherwise the private overload decides
			/// between an arrow with Move, Move alone or None.
			/// </summary>
			public TransformType Contains(Point p)
			{
				if (this.element != null)
				{
					return this.Contains(element.Bounds, p);
				}
				return TransformType.None;
			}
			
			private TransformType Contains(Rectangle r, Point p)
			{
				if (Contains(GetPolygon(element.Bounds, TransformType.Right), p))
				{
					return TransformType.Move | TransformType.Right;
				}
				if (Contains(GetPolygon(element.Bounds, TransformType.Left), p))
				{
					return TransformType.Move | TransformType.Left;
				}
				if (Contains(GetPolygon(element.Bounds, TransformType.Top), p))
				{
					return TransformType.Move | TransformType.Top;
				}
				if (Contains(GetPolygon(element.Bounds, TransformType.Bottom), p))
				{
					return TransformType.Move | TransformType.Bottom;
				}
				// The band reaches 25 units (POLYGON_OFFSET plus POLYGON_HEIGHT) past each side,
				// exactly to the arrow tips: bounds (0,0,100,40) give (-25,-25,150,90). Moving
				// from the element toward an arrow therefore never leaves it.
				if (new Rectangle(r.X - 5 - POLYGON_HEIGHT, r.Y - 5 - POLYGON_HEIGHT, r.Width + 50, r.Height + 50).Contains(p))
				{
					return TransformType.Move;
				}
				return TransformType.None;
			}
			#region Draw
			private const int POLYGON_OFFSET = 5;
			private const int POLYGON_BASE = 25;
			private const int POLYGON_HEIGHT = 20;

			/// <summary>
			/// Alpha 25 for idle arrows, 75 for the arrow under the pointer, 100 once that arrow
			/// has been pressed.
			/// </summary>
			private static Brush BRUSH_DEFAULT = new SolidBrush(Color.FromArgb(POLYGON_BASE, Color.Red));
			private static Brush BRUSH_SELECT = new SolidBrush(Color.FromArgb(POLYGON_BASE + 50, Color.Red));
			private static Brush BRUSH_SELECTED = new SolidBrush(Color.FromArgb(POLYGON_BASE + 75, Color.Red));

			public void Paint(Graphics g)
			{
				if (this.element != null)
				{
					g.FillPolygon((this.selection & TransformType.Right) == TransformType.Right ? (this.selected ? BRUSH_SELECTED : BRUSH_SELECT) : BRUSH_DEFAULT, GetPolygon(element.Bounds, TransformType.Right));
					g.FillPolygon((this.selection & TransformType.Left) == TransformType.Left ? (this.selected ? BRUSH_SELECTED : BRUSH_SELECT) : BRUSH_DEFAULT, GetPolygon(element.Bounds, TransformType.Left));
					g.FillPolygon((this.selection & TransformType.Top) == TransformType.Top ? (this.selected ? BRUSH_SELECTED : BRUSH_SELECT) : BRUSH_DEFAULT, GetPolygon(element.Bounds, TransformType.Top));
					g.FillPolygon((this.selection & TransformType.Bottom) == TransformType.Bottom ? (this.selected ? BRUSH_SELECTED : BRUSH_SELECT) : BRUSH_DEFAULT, GetPolygon(element.Bounds, TransformType.Bottom));
				}
			}
			/// <summary>
			/// Each triangle has a 24-unit base (POLYGON_HEIGHT plus 4) centred on the side's
			/// midpoint, 5 units out, with its tip 20 units further; for bounds (0,0,100,40) the
			/// right arrow is (105,32), (105,8), (125,20).
			/// </summary>
			private Point[] GetPolygon(Rectangle r, TransformType t)
			{
				switch (t)
				{
					case TransformType.Right: return new Point[] { 
						new Point( r.Right + POLYGON_OFFSET, r.Y + r.Height/2 + POLYGON_HEIGHT/2 + 2), 
						new Point( r.Right + POLYGON_OFFSET, r.Y + r.Height/2 - POLYGON_HEIGHT/2 - 2), 
						new Point( r.Right + POLYGON_OFFSET + POLYGON_HEIGHT, r.Y + r.Height/2) };
					case TransformType.Left: return new Point[] { 
						new Point( r.Left - POLYGON_OFFSET, r.Y + r.Height/2 + POLYGON_HEIGHT/2 + 2 ), 
						new Point( r.Left - POLYGON_OFFSET, r.Y + r.Height/2 - POLYGON_HEIGHT/2 - 2 ), 
						new Point( r.Left - POLYGON_OFFSET - POLYGON_HEIGHT, r.Y + r.Height/2) };
					case TransformType.Top: return new Point[] { 
						new Point( r.X + r.Width/2 + POLYGON_HEIGHT/2 + 2, r.Top - POLYGON_OFFSET ), 
						new Point( r.X + r.Width/2 - POLYGON_HEIGHT/2 - 2, r.Top - POLYGON_OFFSET ), 
						new Point( r.X + r.Width/2, r.Top - POLYGON_OFFSET - POLYGON_HEIGHT)};
					case TransformType.Bottom: return new Point[] { 
						new Point( r.X + r.Width/2 + POLYGON_HEIGHT/2 + 2, r.Bottom + POLYGON_OFFSET ), 
						new Point( r.X + r.Width/2 - POLYGON_HEIGHT/2 - 2, r.Bottom + POLYGON_OFFSET ), 
						new Point( r.X + r.Width/2, r.Bottom + POLYGON_OFFSET + POLYGON_HEIGHT ) };
				}
				// Only the four single edges have a shape; any other value yields null.
				return null;
			}

			/// <summary>
			/// Even-odd test: every edge that crosses the vertical line through p at a greater Y
			/// than p flips the result, so an odd count means inside.
			/// </summary>
			private static bool Contains(Point[] polygon, Point p)
			{
				Point p1, p2;
				bool inside = false;
				// Fewer than three points enclose no area, so the result is false.
				if (polygon.Length < 3)
				{
					return inside;
				}
				Point oldPoint = new Point(polygon[polygon.Length - 1].X, polygon[polygon.Length - 1].Y);
				for (int i = 0; i < polygon.Length; ++i)
				{
					Point newPoint = new Point(polygon[i].X, polygon[i].Y);

					if (newPoint.X > oldPoint.X)
					{
						p1 = oldPoint;
						p2 = newPoint;
					}
					else
					{
						p1 = newPoint;
						p2 = oldPoint;
					}

					// The first test holds only when p.X lies in the edge's X range, half-open so
					// a vertex shared by two edges counts once; the products use long so large
					// coordinates cannot overflow int.
					if ((newPoint.X < p.X) == (p.X <= oldPoint.X) && (long)(p.Y - p1.Y) * (p2.X - p1.X) < (long)(p2.Y - p1.Y) * (p.X - p1.X))
					{
						inside = !inside;
					}

					oldPoint = newPoint;
				}

				return inside;
			}
			#endregion
		}
	}
}

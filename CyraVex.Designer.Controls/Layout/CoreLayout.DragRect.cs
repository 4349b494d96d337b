/*
 * Holds the rubber-band selection as two corner points and keeps a normalized Rectangle in step:
 * every corner setter recomputes it, so the corners may come in any order. The layout creates it
 * on the first empty-surface drag move with both corners at the pointer and later updates only the
 * second corner.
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
		public class DragRectangle
		{
			private int x1 = -1;
			private int y1 = -1;
			private int x2 = -1;
			private int y2 = -1;
			private Rectangle r = Rectangle.Empty;

			public int X1
			{
				get { return this.x1; }
				set { this.x1 = value; this.Calc(); }
			}
			public int Y1
			{
				get { return this.y1; }
				set { this.y1 = value; this.Calc(); }
			}
			public int X2
			{
				get { return this.x2; }
				set { this.x2 = value; this.Calc(); }
			}
			public int Y2
			{
				get { return this.y2; }
				set { this.y2 = value; this.Calc(); }
			}
			//
			public int Left
			{
				get { return this.r.Left; }
			}
			public int Top
			{
				get { return this.r.Top; }
			}
			public int Right
			{
				get { return this.r.Right; }
			}
			public int Bottom
			{
				get { return this.r.Bottom; }
			}
			public int Width
			{
				get { return this.r.Width; }
			}
			public int Height
			{
				get { return this.r.Height; }
			}
			internal Rectangle Rectangle
			{
				get { return this.r; }
			}

			/// <summary>
			/// Both corners are inclusive, hence the +1: corners (10,5) and (4,8) give X 4, Y 5,
			/// Width 7, Height 4.
			/// </summary>
			private void Calc()
			{
				this.r.X = Math.Min(this.x1, this.x2);
				this.r.Y = Math.Min(this.y1, this.y2);
				this.r.Width = Math.Max(this.x1, this.x2) - this.r.X + 1;
				this.r.Height = Math.Max(this.y1, this.y2) - this.r.Y + 1;
			}
			public bool Contains(Point p)
			{
				return this.r.Contains(p);
			}
			public bool Contains(int x, int y)
			{
				return this.r.Contains(x, y);
			}
			public bool IntersectsWith(Rectangle rect)
			{
				return this.r.IntersectsWith(rect);
			}
		}
	}
}

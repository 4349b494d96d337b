/*
 * Draws a selection frame with square handles around an item rectangle, and hit-tests a point
 * against those same handles. The static constructor builds two handle bitmaps: one with a
 * light-gray rim for inactive items and one with a black rim for the active item. It also builds
 * two dotted frame pens, red for focus and gray otherwise. SetWidth later replaces both pens and
 * the border sizes. PaintSelection and GetCurrent place handles with the same Border and Spot
 * arithmetic, so the boxes that are tested match the handles that are drawn. The TransformType
 * flags passed in decide which corners and edges get handles.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CyraVex;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.Controls.Util;
using CyraVex.Types.Attribute.Strict;

#endregion

namespace CyraVex.Designer.Controls.Layout
{
	public partial class CoreLayout
	{
		public static class Selection
		{
			/// <summary>
			/// These are static settings shared by every CoreLayout instance; SetWidth changes them
			/// for all of them.
			/// </summary>
			private static Pen Focus = null;
			private static Pen Pen = null;
			/// <summary>
			/// Distance in pixels by which the frame and the outer handles sit outside the item
			/// rectangle.
			/// </summary>
			private static int Border = 2;
			/// <summary>
			/// Added to the item's width and height to size the frame rectangle.
			/// </summary>
			private static int BorderGap = 3;
			private static Bitmap Default = null;
			private static Bitmap Selected = null;
			/// <summary>
			/// Side length of each handle bitmap and hit box. With 7, Spot / 2 is 3 by integer
			/// division, so a handle centred on a point spans 3 px on each side of it.
			/// </summary>
			private static int Spot = 7;

			static Selection()
			{
				Focus = new Pen(Color.Red);
				Focus.DashStyle = DashStyle.Dot;
				//
				Pen = new Pen(Color.Gray);
				Pen.DashStyle = DashStyle.Dot;
				//
				Default = new Bitmap(Selection.Spot, Selection.Spot);
				Graphics g = Graphics.FromImage(Selection.Default);
				//
				g.FillRectangle(Brushes.White, 1, 1, Selection.Default.Width - 2, Selection.Default.Height - 2);
				g.DrawLine(new Pen(Color.LightGray), 1, 0, Selection.Default.Width - 2, 0);
				g.DrawLine(new Pen(Color.LightGray), 0, 1, 0, Selection.Default.Height - 2);
				g.DrawLine(new Pen(Color.LightGray), 1, Selection.Default.Height - 1, Selection.Default.Width - 2, Selection.Default.Height - 1);
				g.DrawLine(new Pen(Color.LightGray), Selection.Default.Width - 1, 1, Selection.Default.Width - 1, Selection.Default.Height - 2);
				g.Dispose();
				//
				Selected = new Bitmap(Selection.Spot, Selection.Spot);
				g = Graphics.FromImage(Selection.Selected);
				
				// Reuses Default's size for the Selected bitmap, which is valid because both
				// bitmaps are Spot square.
				g.FillRectangle(Brushes.White, 1, 1, Selection.Default.Width - 2, Selection.Default.Height - 2);
				g.DrawLine(new Pen(Color.Black), 1, 0, Selection.Default.Width - 2, 0);
				g.DrawLine(new Pen(Color.Black), 0, 1, 0, Selection.Default.Height - 2);
				g.DrawLine(new Pen(Color.Black), 1, Selection.Default.Height - 1, Selection.Default.Width - 2, Selection.Default.Height - 1);
				g.DrawLine(new Pen(Color.Black), Selection.Default.Width - 1, 1, Selection.Default.Width - 1, Selection.Default.Height - 2);
				g.Dispose();
			}

			/// <summary>
			/// Focus uses the pen that is passed in, not a copy; Pen is a gray clone used when the
			/// control is unfocused.
			/// </summary>
			public static void SetWidth(Pen selectionPen, int border, int borderGap)
			{
				CoreLayout.Selection.Border = border;
				CoreLayout.Selection.BorderGap = borderGap;

				//
				Focus = selectionPen;

				// The clone lets the unfocused pen turn gray without changing the caller's pen,
				// which is now used for focus.
				Pen = selectionPen.Clone() as Pen;
				Pen.Color = Color.Gray;
			}

			//
			public static void PaintSelection(Graphics g, Rectangle rect, bool itemActive, TransformType transform)
			{
				// This overload always draws the focused frame style.
				PaintSelection(g, rect, itemActive ? Selected : Default, transform, true);
			}

			//
			public static void PaintSelection(Graphics g, Rectangle rect, bool itemActive, TransformType transform, bool focus)
			{
				PaintSelection(g, rect, itemActive ? Selected : Default, transform, focus);
			}

			internal static void PaintSelection(Graphics g, Rectangle rect, Bitmap bitmap, TransformType transform, bool focus)
			{
				// The frame is drawn Border px outside the item; BorderGap sets how much larger
				// than the item it is.
				g.DrawRectangle( focus ? Focus : Pen, rect.X - Border, rect.Y - Border, rect.Width + BorderGap , rect.Height + BorderGap );
				// A corner handle needs both of its flags. Example: rect (10,10,20,20), Border 2,
				// Spot 7: the top-left handle is drawn at 10 - 3 - 2 = 5, covering 5..11 with its
				// centre at 8, which is Border px outside the item.
				if ((transform & TransformType.Top) > 0 && (transform & TransformType.Left) > 0)
				{
					g.DrawImage(bitmap, rect.X - bitmap.Width / 2 - Border, rect.Y - bitmap.Height / 2 - Border);
				}
				if ((transform & TransformType.Top) > 0 && (transform & TransformType.Right) > 0)
				{
					// rect.X + rect.Width - 1 is the item's last pixel column. For the example
					// that is 29, so the handle starts at 29 - 3 + 2 = 28 and is centred at 31.
					g.DrawImage(bitmap, rect.X + rect.Width - 1 - bitmap.Width / 2 + Border, rect.Y - bitmap.Height / 2 - Border);
				}
				if ((transform & TransformType.Bottom) > 0 && (transform & TransformType.Right) > 0)
				{
					g.DrawImage(bitmap, rect.X + rect.Width - 1 - bitmap.Width / 2 + Border, rect.Y + rect.Height - 1 - bitmap.Height / 2 + Border);
				}
				if ((transform & TransformType.Bottom) > 0 && (transform & TransformType.Left) > 0)
				{
					g.DrawImage(bitmap, rect.X - bitmap.Width / 2 - Border, rect.Y + rect.Height - 1 - bitmap.Height / 2 + Border);
				}
				//
				if ((transform & TransformType.Top) > 0)
				{
					// Edge midpoint handles need only one flag, so an item with Top and Left also
					// gets both midpoints. Example: 10 + 19 / 2 - 3 = 16 horizontally, at y 5.
					g.DrawImage(bitmap, rect.X + (rect.Width - 1) / 2 - bitmap.Width / 2, rect.Y - bitmap.Height / 2 - Border);
				}
				if ((transform & TransformType.Bottom) > 0)
				{
					g.DrawImage(bitmap, rect.X + (rect.Width - 1) / 2 - bitmap.Width / 2, rect.Y + rect.Height - 1 - bitmap.Height / 2 + Border);
				}
				if ((transform & TransformType.Left) > 0)
				{
					g.DrawImage(bitmap, rect.X - bitmap.Width / 2 - Border, rect.Y + (rect.Height - 1) / 2 - bitmap.Height / 2);
				}
				if ((transform & TransformType.Right) > 0)
				{
					g.DrawImage(bitmap, rect.X + rect.Width - 1 - bitmap.Width / 2 + Border, rect.Y + (rect.Height - 1) / 2 - bitmap.Height / 2);
				}
			}

			/// <summary>
			/// The handle boxes match where PaintSelection draws the handles, Spot px square.
			/// Corners are tested before edge midpoints, and both before thin edge strips. Inside
			/// the item, Move wins when it is allowed.
			/// </summary>
			internal static TransformType GetCurrent(int x, int y, Rectangle rect, bool itemActive, TransformType transform)
			{
				// With no allowed transform, the method returns None at once.
				if (transform != TransformType.None)
				{
					// A cheap outer test: the item grown by Spot on each side.
					Rectangle r = new Rectangle(rect.X - Spot, rect.Y - Spot, rect.Width - 1 + 2 * Spot, rect.Height - 1 + 2 * Spot);
					if (r.Contains(x, y))
					{
						if ((transform & TransformType.Move) > 0)
						{
							if (rect.Contains(x, y))
							{
								return TransformType.Move;
							}
						}
						//
						if ((transform & TransformType.Top) > 0 && (transform & TransformType.Left) > 0)
						{
							// Uses the same position formula as the top-left handle in
							// PaintSelection, so the hit box covers the drawn bitmap exactly.
							r = new Rectangle(rect.X - Spot / 2 - Border, rect.Y - Spot / 2 - Border, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Top | TransformType.Left;
							}
						}
						if ((transform & TransformType.Top) > 0 && (transform & TransformType.Right) > 0)
						{
							r = new Rectangle(rect.X + rect.Width - 1 - Spot / 2 + Border, rect.Y - Spot / 2 - Border, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Top | TransformType.Right;
							}
						}
						if ((transform & TransformType.Bottom) > 0 && (transform & TransformType.Right) > 0)
						{
							r = new Rectangle(rect.X + rect.Width - 1 - Spot / 2 + Border, rect.Y + rect.Height - 1 - Spot / 2 + Border, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Bottom | TransformType.Right;
							}
						}
						if ((transform & TransformType.Bottom) > 0 && (transform & TransformType.Left) > 0)
						{
							r = new Rectangle(rect.X - Spot / 2 - Border, rect.Y + rect.Height - 1 - Spot / 2 + Border, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Bottom | TransformType.Left;
							}
						}
						//
						if ((transform & TransformType.Top) > 0)
						{
							// Midpoint boxes are tested only after all the corners, so where a
							// corner and a midpoint overlap on a small item, the corner wins.
							r = new Rectangle(rect.X + (rect.Width - 1) / 2 - Spot / 2, rect.Y - Spot / 2 - Border, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Top;
							}
						}
						if ((transform & TransformType.Bottom) > 0)
						{
							r = new Rectangle(rect.X + (rect.Width - 1) / 2 - Spot / 2, rect.Y + rect.Height - 1 - Spot / 2 + Border, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Bottom;
							}
						}
						if ((transform & TransformType.Left) > 0)
						{
							r = new Rectangle(rect.X - Spot / 2 - Border, rect.Y + (rect.Height - 1) / 2 - Spot / 2, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Left;
							}
						}
						if ((transform & TransformType.Right) > 0)
						{
							r = new Rectangle(rect.X + rect.Width - 1 - Spot / 2 + Border, rect.Y + (rect.Height - 1) / 2 - Spot / 2, Spot, Spot);
							if (r.Contains(x, y))
							{
								return TransformType.Right;
							}
						}
						if ((transform & TransformType.Top) > 0)
						{
							// A Border px tall band just above the top edge, so the gap between
							// the item and its frame still grabs the edge. Example: Y 10 with
							// Border 2 covers rows 8..9.
							r = new Rectangle(rect.X, rect.Y - Border, rect.Width - 1, Border);
							if (r.Contains(x, y))
							{
								return TransformType.Top;
							}
						}
						if ((transform & TransformType.Bottom) > 0)
						{
							// Starts on the item's last pixel row and extends Border px down,
							// mirroring the top strip.
							r = new Rectangle(rect.X, rect.Y + rect.Height - 1, rect.Width - 1, Border);
							if (r.Contains(x, y))
							{
								return TransformType.Bottom;
							}
						}
						if ((transform & TransformType.Left) > 0)
						{
							r = new Rectangle(rect.X - Border, rect.Y, Border, rect.Height - 1);
							if (r.Contains(x, y))
							{
								return TransformType.Left;
							}
						}
						if ((transform & TransformType.Right) > 0)
						{
							r = new Rectangle(rect.X + rect.Width - 1, rect.Y, Border, rect.Height - 1);
							if (r.Contains(x, y))
							{
								return TransformType.Right;
							}
						}
					}
				}
			
				// Reached when the point is outside the outer box or no allowed handle or strip
				// contains it.
				return TransformType.None;
			}
		}
	}
}

/*
 * Pops up a thumbnail of the whole layout with the visible part outlined, and lets the user click
 * or drag that outline to scroll. PopUp wraps any control in a margin-free drop-down; SmallDisplay
 * scales the image once into a bright copy and a darkened copy, paints the darkened one with the
 * viewport cut from the bright one, and converts mouse movement back to image pixels through
 * factor. Each viewport change is clamped, stored and raised through OnDisplayChanged.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace CyraVex.Designer.Controls.Layout
{
	public partial class CoreLayout
	{
		internal class PopUp : ToolStripDropDown
		{
			public PopUp(Control c)
			{
				this.Margin = this.Padding = Padding.Empty;
				if (c != null)
				{
					ToolStripControlHost item = new ToolStripControlHost(c);
					item.Margin = item.Padding = Padding.Empty;
					c.Location = Point.Empty;
					// Pinning minimum and maximum to the current size stops the drop-down from
					// resizing the hosted control.
					c.MaximumSize = c.MinimumSize = c.Size;
					this.Items.Add(item);
				}
			}
		}

		internal class SmallDisplay : UserControl
		{
			private Bitmap back;
			private Bitmap fore;
			private Size area;
			private Rectangle display;
			private float factor;

			private Pen rect;

			public SmallDisplay(Size control, Bitmap image, Rectangle display)
			{
				// The larger ratio makes the image fit inside the control minus its two border
				// pixels: a 1580x790 image in 160x160 gives factor 10 and a 158x79 thumbnail.
				this.factor = Math.Max(((float)image.Width / (control.Width - 2)), ((float)image.Height / (control.Height - 2)));
				//
				this.fore = new Bitmap((int)(image.Width / this.factor), (int)(image.Height / this.factor));
				Graphics g = Graphics.FromImage(this.fore);
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.DrawImage(image, 0, 0, this.fore.Width - 1, this.fore.Height - 1);
				g.Dispose();
				//
				this.back = new Bitmap(this.fore);
				g = Graphics.FromImage(this.back);
				// The 60-alpha black wash marks the area outside the viewport; OnPaint copies the
				// bright part back in over it.
				g.FillRectangle(new SolidBrush(Color.FromArgb(60, 0, 0, 0)), 0, 0, this.back.Width, this.back.Height);
				g.Dispose();
				//
				this.BorderStyle = BorderStyle.FixedSingle;
				this.DoubleBuffered = true;
				this.Size = new Size(this.back.Width + 2, this.back.Height + 2);
				//
				this.rect = new Pen(Color.FromArgb(255, 255, 0, 0), 1);
				//
				this.area = image.Size;
				this.display = display;
			}

			//
			private Rectangle GetRectangle()
			{
				// display is in image pixels; dividing by factor gives thumbnail pixels, and the
				// size is capped so the outline stays one pixel inside the bitmap.
				int x = (int)Math.Round((double)(this.display.X / this.factor));
				int y = (int)Math.Round((double)(this.display.Y / this.factor));

				return new Rectangle(x, y,
					Math.Min( this.back.Width - x - 1, (int)Math.Round((double)(this.display.Width / this.factor))),
					Math.Min( this.back.Height - y - 1, (int)Math.Round((double)(this.display.Height / this.factor))));
			}

			private void ApplyRectangle(int x, int y)
			{
				// Clamping keeps the viewport inside the image; if the viewport is larger than the
				// image the upper bound goes negative and Max pins the origin to 0.
				x = Math.Max(0, Math.Min(this.area.Width - this.display.Width, x));
				y = Math.Max(0, Math.Min(this.area.Height - this.display.Height, y));

				// change and refresh
				if (x != this.display.X || y != this.display.Y)
				{
					this.display.X = x;
					this.display.Y = y;
					if (this.OnDisplayChanged != null)
					{
						this.OnDisplayChanged(this.display);
					}
					//
					this.Refresh();
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				if (e.Graphics != null)
				{
					Graphics g = e.Graphics;
					Rectangle display = GetRectangle();

					g.DrawImageUnscaled(this.back, 0, 0);
					g.DrawImage(this.fore, display, display, GraphicsUnit.Pixel);

					g.DrawRectangle(this.rect, display);
				}
			}

			
			private bool drag = false;
			private Point dragClick;
			private Point dragDisplay;
			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (!GetRectangle().Contains(e.Location))
				{
					// A press outside the outline first centres the viewport on the clicked point,
					// so a single click jumps there before any drag.
					ApplyRectangle((int)Math.Floor(e.X * factor - this.display.Width / 2), (int)Math.Floor(e.Y * factor - this.display.Height / 2));
				}
				this.drag = true;
				this.dragClick = e.Location;
				this.dragDisplay = this.display.Location;
				base.OnMouseDown(e);
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				this.drag = false;
				base.OnMouseUp(e);
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (this.drag)
				{
					// The pointer's movement since the press, times factor, is added to the
					// viewport origin saved at the press, so the outline follows the pointer
					// without drift.
					ApplyRectangle((int)Math.Floor(this.dragDisplay.X + (e.X - this.dragClick.X) * this.factor), (int)Math.Floor(this.dragDisplay.Y + (e.Y - this.dragClick.Y) * this.factor));
				}
				base.OnMouseMove(e);
			}
			//
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this.back.Dispose();
					this.fore.Dispose();
					this.rect.Dispose();
				}
				base.Dispose(disposing);
			}

			public delegate void DisplayChanged(Rectangle display);
			public event DisplayChanged OnDisplayChanged;
		}
	}
}

/*
 * Draws a docked splitter bar with a clickable hot spot in its middle that shows or hides the
 * neighbouring control. The neighbour is either looked up from the parent's controls by the edge
 * that touches the splitter or set through ApplyControl. The mouse handlers track whether the
 * pointer is over the hot spot and whether a press started there. A click on the spot toggles the
 * neighbour, and a drag elsewhere resizes as the base splitter does. While the neighbour is
 * hidden, dragging is blocked. OnSizeChanged recomputes the hot spot geometry and grip bitmap that
 * OnPaint draws.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalnoVo.Controls
{
	public class Splitter : System.Windows.Forms.Splitter
	{
		[Flags]
		public enum BorderEnum
		{
			None = 0,
			Near = 1,
			Far = 2,
			Default = Near | Far
		}

		/// <summary>
		/// False while the neighbour is hidden; it then keeps presses away from the base drag
		/// handling and withholds the split cursor.
		/// </summary>
		private bool baseEnabled = true;

		private bool vertical = true;
		/// <summary>
		/// Cleared when a press starts a base drag, so OnMouseMove stops hot spot tracking until
		/// OnMouseUp re-arms it.
		/// </summary>
		private bool hotSpotActive = true;
		/// <summary>
		/// True while the pointer is over the hot spot; it drives the highlight and makes a press
		/// skip the base drag.
		/// </summary>
		private bool hotSpotSelected = false;
		/// <summary>
		/// Set by a press and cleared on release, so a release toggles only if the press also came
		/// to this control.
		/// </summary>
		private bool hotSpotClick = false;
		private Pen frameColor = new Pen(SystemColors.ControlDark);
		private bool hotSpotEnabled = true;
		private Color hotSpotHighlight = Color.FromArgb(70, SystemColors.Highlight);
		/// <summary>
		/// Length of the hot spot along the bar and its offset from the start, both recomputed in
		/// OnSizeChanged.
		/// </summary>
		private int hotSpotSize = 128;
		private int hotSpotTop;
		private Bitmap hotSpotBitmap;
		private Control hotSpotControl = null;

		private BorderEnum borderDraw = BorderEnum.Default;

		public Color FrameColor
		{
			get { return frameColor.Color; }
			set { frameColor = new Pen(value); }
		}

		public bool HotSpotEnabled
		{
			get { return hotSpotEnabled; }
			set { hotSpotEnabled = value; }
		}

		public Color HotSpotHighlight
		{
			get { return hotSpotHighlight; }
			set { hotSpotHighlight = value; }
		}

		public bool SplitControlVisible
		{
			// Toggles only when the visibility differs, which keeps baseEnabled in step; with no
			// neighbour found, the setter does nothing and the getter returns false.
			set
			{
				EnsureHotSpotControl();
				if(hotSpotControl != null && hotSpotControl.Visible != value)
					ChangeControlState();
			}
			get
			{
				EnsureHotSpotControl();
				return hotSpotControl != null && hotSpotControl.Visible;
			}
		}

		public override System.Windows.Forms.DockStyle Dock
		{
			set
			{
				base.Dock = value;
				// Left and Right give a vertical bar whose hot spot runs along Y; every other dock
				// value is treated as horizontal.
				vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
			}
			get
			{
				return base.Dock;
			}
		}

		public Splitter() : base()
		{
			Height = 7;
			Width = 7;
			SetStyle(ControlStyles.Opaque |
				ControlStyles.ResizeRedraw |
				ControlStyles.UserMouse |
				ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// The new control takes the split-side size and visibility of the one it replaces, so swapping
		/// panels keeps the layout.
		/// </summary>
		public void ApplyControl(Control c)
		{
			if(c != null && hotSpotControl != null)
			{
				if(vertical)
					c.Width = hotSpotControl.Width;
				else
					c.Height = hotSpotControl.Height;
				c.Visible = hotSpotControl.Visible;
			}
			// A null argument clears the neighbour, so the next EnsureHotSpotControl call searches
			// the parent again.
			hotSpotControl = c;
		}

		private bool SpotFlag(int x, int y)
		{
			// Inclusive hit test in client coordinates, along the bar from hotSpotTop to
			// hotSpotTop + hotSpotSize and anywhere across its thickness.
			return vertical ? hotSpotTop <= y && y <= hotSpotTop + hotSpotSize && 0 <= x && x <= Width : hotSpotTop <= x && x <= hotSpotTop + hotSpotSize && 0 <= y && y <= Height;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			hotSpotClick = true;
			// A press on the hot spot, or any press while the neighbour is hidden, never reaches
			// the base class, so no drag starts.
			if(baseEnabled && !hotSpotSelected)
			{
				hotSpotActive = false;
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			EnsureHotSpotControl();

			if(hotSpotEnabled && hotSpotActive && hotSpotControl != null)
			{
				if(SpotFlag(e.X, e.Y))
				{
					Cursor = System.Windows.Forms.Cursors.Hand;
					if(!hotSpotSelected)
					{
						hotSpotSelected = true;
						Invalidate();
					}
				}
				else
				{
					if(baseEnabled && 0 <= e.X && e.X <= Width && 0 <= e.Y && e.Y <= Height)
						Cursor = vertical ? System.Windows.Forms.Cursors.VSplit : System.Windows.Forms.Cursors.HSplit;
					else
						Cursor = System.Windows.Forms.Cursors.Default;
					if(hotSpotSelected)
					{
						hotSpotSelected = false;
						Invalidate();
					}
				}
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// If hotSpotActive is false, this release ends a base drag, so the hot spot is
			// re-armed instead of toggled.
			if(hotSpotActive)
			{
				if(hotSpotClick && hotSpotSelected)
				{
					// The release must land on the hot spot too, so pressing there and moving off
					// cancels the toggle.
					if(SpotFlag(e.X, e.Y))
						ChangeControlState();
				}
			}
			else
				hotSpotActive = true;
			hotSpotClick = false;

			base.OnMouseUp(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if(hotSpotSelected)
			{
				hotSpotSelected = false;
				Invalidate();
			}
			base.OnMouseLeave(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			if(vertical)
			{
				// Example: a vertical bar 400 high gives size min(200, 128) = 128 and top (400 -
				// 128) / 2 = 136; a height of 100 gives size 50 and top 25.
				hotSpotSize = Math.Min(Height / 2, 128);
				hotSpotTop = (Height - hotSpotSize) / 2;
			}
			else
			{
				hotSpotSize = Math.Min(Width / 2, 128);
				hotSpotTop = (Width - hotSpotSize) / 2;
			}

			if(hotSpotSize > 0)
			{
				// A 4-pixel-wide grip strip is built, then rotated or flipped for Top, Right and
				// Bottom docking so it lies along the bar.
				hotSpotBitmap = new Bitmap(4, hotSpotSize);

				Color clrZajecy = Dock == DockStyle.Right || Dock == DockStyle.Bottom ? Color.Black : Color.White;
				Color clrPolZajecy = Dock == DockStyle.Right || Dock == DockStyle.Bottom ? Color.White : Color.Black;

				// There are two dot columns spaced every 6 pixels, kept 18 and 15 pixels from the
				// ends; with size 128 the first column gets dots at 18, 24 and so on up to 108.
				for(int i = 18; i < hotSpotSize - 18; i += 6)
				{
					hotSpotBitmap.SetPixel(0, i, clrZajecy);
					hotSpotBitmap.SetPixel(1, i + 1, clrPolZajecy);
				}

				for(int i = 15; i < hotSpotSize - 15; i += 6)
				{
					hotSpotBitmap.SetPixel(2, i, clrZajecy);
					hotSpotBitmap.SetPixel(3, i + 1, clrPolZajecy);
				}

				if(Dock == DockStyle.Top)
					hotSpotBitmap.RotateFlip(RotateFlipType.Rotate90FlipX);
				else if(Dock == DockStyle.Right)
					hotSpotBitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
				else if(Dock == DockStyle.Bottom)
					hotSpotBitmap.RotateFlip(RotateFlipType.Rotate270FlipX);
			}

			base.OnSizeChanged(e);
		}

		private void ChangeControlState()
		{
			if(hotSpotControl != null)
			{
				// Set from the old visibility, so showing the neighbour re-enables dragging and
				// hiding it disables dragging.
				baseEnabled = !hotSpotControl.Visible;
				hotSpotControl.Visible = !hotSpotControl.Visible;
				Invalidate();
			}
		}

		private void EnsureHotSpotControl()
		{
			if(hotSpotControl == null)
				hotSpotControl = FindControl();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(e.Graphics != null)
			{
				// The whole client area is filled here because the Opaque style skips background
				// painting.
				e.Graphics.FillRectangle(new SolidBrush(BackColor), 0, 0, Width, Height);

				// If the bar is too short, for example a height of 1 giving a size of 0, nothing
				// but the background is drawn, not even the border lines.
				if(hotSpotSize > 0)
				{
					if(hotSpotEnabled)
					{
						if(hotSpotBitmap != null)
							e.Graphics.DrawImage(hotSpotBitmap, vertical ? (Width - hotSpotBitmap.Width) / 2 : hotSpotTop, vertical ? hotSpotTop : (Height - hotSpotBitmap.Height) / 2);
						// The highlight starts one pixel past hotSpotTop so it sits between the
						// frame lines at hotSpotTop and hotSpotTop + hotSpotSize + 1.
						if(hotSpotSelected)
							e.Graphics.FillRectangle(new SolidBrush(hotSpotHighlight), vertical ? 0 : hotSpotTop + 1, vertical ? hotSpotTop + 1 : 0, vertical ? Width : hotSpotSize, vertical ? hotSpotSize : Height);

						if(vertical)
						{
							e.Graphics.DrawLine(frameColor, 0, hotSpotTop, Width, hotSpotTop);
							e.Graphics.DrawLine(frameColor, 0, hotSpotTop + hotSpotSize + 1, Width, hotSpotTop + hotSpotSize + 1);
						}
						else
						{
							e.Graphics.DrawLine(frameColor, hotSpotTop, 0, hotSpotTop, Height);
							e.Graphics.DrawLine(frameColor, hotSpotTop + hotSpotSize + 1, 0, hotSpotTop + hotSpotSize + 1, Height);
						}
					}
					if(vertical)
					{
						if((borderDraw & BorderEnum.Near) == BorderEnum.Near)
							e.Graphics.DrawLine(frameColor, 0, 0, 0, Height);
						if((borderDraw & BorderEnum.Far) == BorderEnum.Far)
							e.Graphics.DrawLine(frameColor, Width - 1, 0, Width - 1, Height);
					}
					else
					{
						if((borderDraw & BorderEnum.Near) == BorderEnum.Near)
							e.Graphics.DrawLine(frameColor, 0, 0, Width, 0);
						if((borderDraw & BorderEnum.Far) == BorderEnum.Far)
							e.Graphics.DrawLine(frameColor, 0, Height - 1, Width, Height - 1);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first sibling whose edge touches the splitter on its docked side, such as
		/// one whose Right equals this Left for Left docking. It returns null without a parent, for
		/// other dock styles, or when no sibling touches.
		/// </summary>
		private Control FindControl()
		{
			if(Parent != null)
			{
				Control.ControlCollection controls = Parent.Controls;
				for(int i = 0; i < controls.Count; i++)
				{
					if(controls[i] != this)
					{
						switch(Dock)
						{
							case DockStyle.Left:
								if(controls[i].Right == Left)
									return controls[i];
								break;
							case DockStyle.Right:
								if(controls[i].Left == Right)
									return controls[i];
								break;
							case DockStyle.Top:
								if(controls[i].Bottom == Top)
									return controls[i];
								break;
							case DockStyle.Bottom:
								if(controls[i].Top == Bottom)
									return controls[i];
								break;
						}
					}
				}
			}
			return null;
		}

		public BorderEnum BorderDraw
		{
			get { return borderDraw; }
			set { borderDraw = value; }
		}
	}
}

/*
 * An in-place slider that edits one cube column value inside a given rectangle. Show stores the
 * column and the starting value and then takes focus. A left-button drag maps the x position onto
 * the values of the column's dictionary, and painting is handed to the nearest Cube ancestor.
 * Enter, Escape, the up, down and page keys, and mouse release all move focus to the parent. The
 * resulting leave hides the control and passes the old and new values to Apply when they differ.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyraVex.DataEngine;
using System.Drawing;

namespace CyraVex.Controls.Cube
{
	class SliderEditor : Control
	{
		internal CubeEditor.ApplyDelegate Apply;

		CubeColumn column = null;
		doubleType oldValue;
		doubleType currentValue;

		internal SliderEditor()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, false);
		}

		internal void Show(Rectangle rect, CubeColumn column, double number)
		{
			this.column = column;
			oldValue = currentValue = (doubleType)number;
			SetBounds(rect.X, rect.Y, rect.Width, rect.Height);
			Visible = true;
			Focus();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Control c = Parent;
			Cube cube = null;
			while ((c != null) && (cube = c as Cube) == null)
			{
				c = c.Parent;
			}
			if (cube != null)
			{
				cube.RenderSlider(e.Graphics, new RectangleF(0, 0, Width, Height), column.Column, currentValue.Value);
				e.Graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width - 1, Height - 1));
			}
			else
				base.OnPaint(e);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Delete:
					return false;
				case Keys.Enter:
					Parent.Focus();
					return true;
				case Keys.Escape:
					Parent.Focus();
					return true;
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Up:
				case Keys.Down:
					Parent.Focus();
					return base.ProcessDialogKey(keyData);
				default:
					return base.ProcessDialogKey(keyData);
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			Visible = false;
			//aktualizacja
			if ((column != null) && (Apply != null) && (oldValue != currentValue))
			{
				Apply(this, oldValue, currentValue, 0);
			}
			base.OnLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A click sets the value straight away.
			OnMouseMove(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			float w = Width;
			//ustalenie slidera

			if (e.Button == MouseButtons.Left)
			{
				if (!Capture) Capture = true;
				MultiDictionary dict = column.Column.Dictionary;

				//ile kanalow
				int s = dict.Count - 1;

				//Ile pikseli danego koloru
				float ew = w / s;
				//aktualna pozycja
				double t = (e.X - 2) / ew;
				if (t < 0) t = 0;
				if (t >= s) t = s;
				// The width is split into Count-1 equal segments. t is the position measured in
				// segments and i is the nearest dictionary index. For example, width 200 with 5
				// entries gives 50 px per segment, so x 82 gives t 1.6 and i 2.
				int i = (int)Math.Round(t);

				switch (column.Format)
				{
					case "X10#":
						// The remaining fraction is rounded to tenths and then scaled by the gap
						// to the neighbouring entry. A negative fraction means i is at least 1,
						// and a positive one means i is below the last index, so the neighbour
						// always exists. In the example, -0.4 gives dict[2] minus 0.4 of the gap
						// down to dict[1].
						t -= i;
						t = Math.Round(t * 10) / 10;
						if (t != 0)
						{
							if (t < 0)
								t *= dict[i].Value - dict[i - 1].Value;
							else
								t *= dict[i + 1].Value - dict[i].Value;
						}
						break;
					case "S34#":
						t -= i;
						if (t != 0)
						{
							double okt = Math.Round(t * 3) / 3;
							double dwud = Math.Round(t * 4) / 4;
							// The fraction snaps to whichever is closer, the nearest third or the
							// nearest quarter.
							t = Math.Abs(t - okt) < Math.Abs(t - dwud) ? okt : dwud;

							if (t != 0)
							{
								if (t < 0)
									t *= dict[i].Value - dict[i - 1].Value;
								else
									t *= dict[i + 1].Value - dict[i].Value;
							}
						}
						break;
					default:
						t = 0;
						break;
				}
				t += dict[i].Value;

				if (currentValue != (doubleType)t)
				{
					currentValue = (doubleType)t;
					Invalidate();
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			Parent.Focus();
		}
	}
}

/*
 * Shows the valid values of one report parameter as a scrollable list, with a filter row on top
 * and a status row with a size grip at the bottom. Init copies the parameter's current values into
 * the Selected flags of the items. Mouse clicks, keys and the filter mask then change those flags,
 * and AcceptSelection writes the selected values back as an ArrayList. Multi-value parameters show
 * check boxes that toggle independently, and selectedIndex is only a cursor. Single-value
 * parameters show radio buttons, and choosing an item closes the hosting drop-down. vScrollValue
 * holds the first visible item index, and every navigation path keeps it in step with the scroll
 * bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;

using Text = CyraVex.Resources.Text;
using Graphic = CyraVex.Resources.Graphic;
using DalnoVo.Controls;
using CyraVex.Rdl.Engine;
using BorderStyle = System.Windows.Forms.BorderStyle;
using CyraVex.Resources;

namespace CyraVex.Rdl.Viewer
{
	class ParamValidValues : Control
	{
		ReportParameter parameter;
		List<ParameterValue> items;
		VScrollBar vScroll;
		/// <summary>
		/// Index of the first painted item; mirrors vScroll.Value.
		/// </summary>
		int vScrollValue;
		/// <summary>
		/// Every row, including the filter and status rows, is rowSize pixels high. visibledRows is
		/// the number of item rows shown, at most 11.
		/// </summary>
		int rowSize = 21, visibledRows = 11;
		PromptTextBox txtEdit;
		/// <summary>
		/// True after a key the list did not handle, that is, one typed into the filter box; a
		/// following Space is then left to the text box.
		/// </summary>
		bool lastOperationInEditor;
		/// <summary>
		/// Cursor row, or -1 when no item is current. For single-value parameters it is also the
		/// selected item.
		/// </summary>
		int selectedIndex;

		private const Int32 BITMAP_SIZE = 21;
		static Bitmap SelectedBitmap = CreateSelector(System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
		static Bitmap DeselectedBitmap = CreateSelector(System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
		static Bitmap RadioSelectedBitmap = CreateRadio(System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
		static Bitmap RadioDeselectedBitmap = CreateRadio(System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
		static Bitmap MaskLeftSide = CreateMaskLeftSide();
		/// <summary>
		/// Static initializers run in textual order, so SelectedBitmap already exists when
		/// CreateMaskRightSide draws it.
		/// </summary>
		static Bitmap MaskRightSize = CreateMaskRightSide();

		/// <summary>
		/// Fills a 21x21 tile with a white-to-silver gradient and centres the themed check box
		/// glyph for the given state on it.
		/// </summary>
		static Bitmap CreateSelector(System.Windows.Forms.VisualStyles.CheckBoxState state)
		{
			Bitmap result = new Bitmap(BITMAP_SIZE, BITMAP_SIZE);
			using (Graphics g = Graphics.FromImage(result))
			{
				Rectangle rct = new Rectangle(0, 0, BITMAP_SIZE - 1, BITMAP_SIZE);
				Brush backgroundBackup = new LinearGradientBrush(rct, Color.White, Color.Silver, LinearGradientMode.Horizontal);
				g.FillRectangle(backgroundBackup, rct);
				backgroundBackup.Dispose();
				Size sz = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
				CheckBoxRenderer.DrawCheckBox(g, new Point((BITMAP_SIZE - sz.Width) / 2, (BITMAP_SIZE - sz.Height) / 2), state);
			}
			return result;
		}

		/// <summary>
		/// Builds the same tile as CreateSelector, but draws a radio image from the assembly
		/// resources at (4, 4) instead of a glyph.
		/// </summary>
		private static Bitmap CreateRadio(System.Windows.Forms.VisualStyles.CheckBoxState state)
		{
			Bitmap result = new Bitmap(BITMAP_SIZE, BITMAP_SIZE);
			using (Graphics g = Graphics.FromImage(result))
			{
				Rectangle rct = new Rectangle(0, 0, BITMAP_SIZE - 1, BITMAP_SIZE);
				Brush backgroundBackup = new LinearGradientBrush(rct, Color.White, Color.Silver, LinearGradientMode.Horizontal);
				g.FillRectangle(backgroundBackup, rct);
				backgroundBackup.Dispose();
				g.DrawImage(Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), state == System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal ? "radioCheck.png" : "radioUncheck.png"), new Point(4, 4));
			}
			return result;
		}

		private static Bitmap CreateMaskLeftSide()
		{
			Bitmap result = new Bitmap(BITMAP_SIZE, BITMAP_SIZE);
			using (Graphics g = Graphics.FromImage(result))
			{
				Rectangle rct = new Rectangle(0, 0, BITMAP_SIZE - 1, BITMAP_SIZE);
				Brush backgroundBackup = new LinearGradientBrush(rct, Color.White, Color.Silver, LinearGradientMode.Horizontal);
				g.FillRectangle(backgroundBackup, rct);
				backgroundBackup.Dispose();
				g.SmoothingMode = SmoothingMode.AntiAlias;
				int size = 16;
				// The 32x32 ellipse starts at x 16 and y -6, so only a narrow slice of its left
				// edge falls inside the 21-pixel tile.
				g.FillEllipse(Brushes.White, size, (BITMAP_SIZE >> 1) - size, size << 1, size << 1);
				g.DrawEllipse(Pens.DarkGray, size, (BITMAP_SIZE >> 1) - size, size << 1, size << 1);
			}
			return result;
		}

		/// <summary>
		/// Places two check box tiles side by side at x 1 and x 22, with a translucent red cross
		/// over the second. OnMouseDown treats the left half as the select-matches button and the
		/// right half as the deselect-matches button.
		/// </summary>
		private static Bitmap CreateMaskRightSide()
		{
			const int MASK_WIDTH = 43;
			Bitmap result = new Bitmap(MASK_WIDTH, BITMAP_SIZE, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.DrawImage(SelectedBitmap, 1, 0);
				g.DrawImage(SelectedBitmap, 22, 0);
				Pen crossPen = new Pen(Color.FromArgb(110, Color.Red), 5);
				g.DrawLine(crossPen, 26, 3, 39, 17);
				g.DrawLine(crossPen, 26, 17, 39, 3);
			}
			return result;
		}
		StringFormat txtFormat = new StringFormat();

		#region Constructors and Initial population

		internal ParamValidValues()
		{
			TabStop = false;
			SetStyle(ControlStyles.StandardClick | ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.StandardDoubleClick, false);
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			txtFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;
			txtFormat.Alignment = StringAlignment.Near;
			txtFormat.LineAlignment = StringAlignment.Center;
			txtFormat.Trimming = StringTrimming.None;
			txtFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			BackColor = Color.White;
			vScroll = new VScrollBar();
			vScroll.Top = 1 + rowSize;
			vScroll.Minimum = 0;
			vScroll.Scroll += VScroll;
			txtEdit = new PromptTextBox { Visible = true, AutoSize = false, WordWrap = false, BorderStyle = BorderStyle.None, PromptAlways = true };
			txtEdit.PromptText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "filterMask");
			Controls.Add(txtEdit);
			Controls.Add(vScroll);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				items = null;
				parameter = null;
				vScroll.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Repaints only when the scroll position actually changed.
		/// </summary>
		void VScroll(object sender, ScrollEventArgs e)
		{
			if (vScrollValue != e.NewValue)
			{
				vScrollValue = e.NewValue;
				Refresh();
			}
		}

		#endregion

		#region Painting

		/// <summary>
		/// Paints the filter row: the left tile, then the button pair for multi-value parameters or
		/// a gray edge line otherwise, white behind the text box, and the separator under the row.
		/// </summary>
		void DrawMask(Graphics canvas)
		{
			canvas.DrawImage(MaskLeftSide, 1, 1);
			int rightWidth = 1;
			if (parameter.MultiValue)
			{
				rightWidth = MaskRightSize.Width;
				canvas.DrawImage(MaskRightSize, Width - rightWidth, 1);
			}
			else
			{
				canvas.DrawLine(Pens.Gray, Width - 1, 0, Width - 1, rowSize);
			}
			canvas.FillRectangle(Brushes.White, BITMAP_SIZE, 1, Width - rightWidth - BITMAP_SIZE, rowSize - 1);
			canvas.DrawLine(Pens.Gray, 1, rowSize, Width + 1, rowSize);
		}

		/// <summary>
		/// Paints the bottom row with a size grip in its right corner.
		/// </summary>
		void DrawStatus(Graphics canvas)
		{
			int statusYPos = Height - rowSize;
			canvas.FillRectangle(SystemBrushes.Control, 1, statusYPos, Width - 2, rowSize - 1);
			ControlPaint.DrawSizeGrip(canvas, SystemColors.ControlLight, Width - rowSize, statusYPos + 1, rowSize - 2, rowSize - 2);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (items == null) return;
			Graphics backgroundCanvas = e.Graphics;
			backgroundCanvas.FillRectangle(Brushes.Gray, 0, 0, Width, Height);
			DrawMask(backgroundCanvas);
			Rectangle rctImg = new Rectangle(1, 1 + rowSize, BITMAP_SIZE, BITMAP_SIZE);
			// The text column starts right after the 21-pixel tile and leaves room for the scroll
			// bar when it is shown.
			Rectangle rctTxt = new Rectangle(22, 1 + rowSize, Width - BITMAP_SIZE - (vScroll.Visible ? vScroll.Width : 2), rowSize);
			// Painting starts at the first visible item and stops once the next row would reach
			// the status row.
			for (int i = vScrollValue; i < items.Count; i++)
			{
				backgroundCanvas.FillRectangle((i == selectedIndex) ? Brushes.LightSteelBlue : Brushes.White, rctTxt);
				backgroundCanvas.DrawString(items[i].Label, Font, Brushes.Black, rctTxt, txtFormat);
				Bitmap bmp = null;
				if (items[i].Selected)
				{
					bmp = parameter.MultiValue ? SelectedBitmap : RadioSelectedBitmap;
				}
				else
				{
					bmp = parameter.MultiValue ? DeselectedBitmap : RadioDeselectedBitmap;
				}
				backgroundCanvas.DrawImage(bmp, rctImg);
				rctTxt.Y += rowSize;
				rctImg.Y += rowSize;
				if (rctTxt.Bottom >= Height - rowSize)
					break;
			}
			DrawStatus(backgroundCanvas);
		}

		/// <summary>
		/// Marks each item whose Value is among the parameter's current values; a Value that is not
		/// an ArrayList is treated as a one-element list. selectedIndex becomes the first marked
		/// item, or -1 if none is marked.
		/// </summary>
		internal void Init(ReportParameter parameter)
		{
			this.parameter = parameter;
			items = parameter.GetValidValues();
			if (items == null) return;
			ArrayList crrValues = parameter.Value as ArrayList;
			if (crrValues == null)
			{
				crrValues = new ArrayList();
				crrValues.Add(parameter.Value);
            }
            HashSet<object> currentValues = new HashSet<object>();
			foreach (object val in crrValues)
				currentValues.Add(val);
			selectedIndex = -1;
			for (int i = 0; i < items.Count; i++)
			{
				ParameterValue val = items[i];
				if ((val.Selected = currentValues.Contains(val.Value)) && selectedIndex < 0)
					selectedIndex = i;
			}
			// The scroll range covers all items, while at most 11 rows are shown. With 11 or fewer
			// items the scroll bar is hidden.
			visibledRows = items.Count;
			vScroll.Maximum = visibledRows - 1;
			if (visibledRows > 11) visibledRows = 11; else vScroll.Visible = false;
			vScroll.LargeChange = visibledRows;
			CorrectToVisible();
			// Height is one row per visible item, plus the filter and status rows, plus 2. For 11
			// rows that gives (11 + 2) * 21 + 2 = 275. Width stays 0 for the host to set.
			SetBounds(0, 0, 0, (visibledRows + 2) * rowSize + 2);
		}

		#endregion

		#region Events

		/// <summary>
		/// Fits the filter box between the left tile and, for multi-value parameters, the button
		/// pair. Only the scroll bar's X and Height change; its top was set in the constructor.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (txtEdit != null)
				txtEdit.SetBounds(24, 4, Width - (28 + (parameter.MultiValue ? MaskRightSize.Width : 0)), rowSize - 5);
			if (vScroll.Visible)
				vScroll.SetBounds(Width - vScroll.Width - 1, 0, 0, Height - 2 - rowSize * 2, BoundsSpecified.X | BoundsSpecified.Height);
		}

		/// <summary>
		/// Hides Control.Visible. Setting it to true leaves base visibility alone and clears
		/// parameter.HasChanged, so the owner can tell whether this opening changed anything.
		/// Setting it to false closes the hosting drop-down, whose close path writes the selection
		/// back.
		/// </summary>
		internal bool Visible
		{
			get { return base.Visible; }
			set
			{
				if (value)
				{
					if (parameter != null)
						parameter.HasChanged = false;
				}
				else
					(Parent as ToolStripDropDown).Close();
			}
		}

		/// <summary>
		/// Writes every selected item's Value, in list order, as a new ArrayList. With nothing
		/// selected, the parameter gets an empty list.
		/// </summary>
		internal void AcceptSelection()
		{
			ArrayList newValues = new ArrayList();
			if (items != null)
				foreach (ParameterValue val in items)
				{
					if (val.Selected)
						newValues.Add(val.Value);
				}
            parameter.Value = newValues;
		}

		/// <summary>
		/// Returns false when there is no cursor or the cursor is already on screen. Otherwise it
		/// scrolls to put the cursor near the middle and clamps the result. Example: 30 items
		/// (Maximum 29) and 11 rows; cursor 20 gives a first row of 15, while cursor 28 gives 23,
		/// clamped to 29 - 11 + 1 = 19. Returning true lets Up and Down spend a key press only on
		/// bringing the cursor into view.
		/// </summary>
		bool CorrectToVisible()
		{
			if (selectedIndex < 0) return false;
			if (selectedIndex >= vScrollValue && selectedIndex < vScrollValue + visibledRows) return false;
			vScrollValue = selectedIndex - (visibledRows >> 1);
			if (vScrollValue + visibledRows > vScroll.Maximum)
				vScrollValue = vScroll.Maximum - visibledRows + 1;
			if (vScrollValue < 0)
				vScrollValue = 0;
			vScroll.Value = vScrollValue;
			Refresh();
			return true;
		}

		/// <summary>
		/// Clamps position to the item range. For multi-value parameters only the cursor moves. For
		/// single-value parameters the previous item is deselected and the new one selected.
		/// </summary>
		void SetSelection(Int32 position)
		{
			if (items.Count == 0) return;
			if (position < 0) position = 0;
			if (position >= items.Count) position = items.Count - 1;
			if (parameter.MultiValue)
			{
				selectedIndex = position;
			}
			else
			{
				parameter.HasChanged = true;
				if (selectedIndex >= 0) items[selectedIndex].Selected = false;
				items[selectedIndex = position].Selected = true;
			}
		}

		/// <summary>
		/// Keys not listed here fall through to default, return false and reach the filter text
		/// box.
		/// </summary>
		protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (parameter == null) return false;
			switch (keyData)
			{
				case Keys.Space:
					if (lastOperationInEditor) return false;
					parameter.HasChanged = true;
					if (parameter.MultiValue)
					{
						// With no current item there is nothing to toggle.
						if (selectedIndex >= 0)
							items[selectedIndex].Selected = !items[selectedIndex].Selected;
						Refresh();
					}
					else Visible = false;
					break;
				case Keys.Enter:
					ApplyMask(true);
					txtEdit.SelectAll();
					break;
				// Enter selects all matches of the filter and Ctrl+Enter deselects them. Selecting
				// the filter text lets the next typing replace it.
				case Keys.Control | Keys.Enter:
					ApplyMask(false);
					txtEdit.SelectAll();
					break;
				case Keys.Home:
					if (selectedIndex > 0 || vScrollValue > 0)
					{
						SetSelection(0);
						vScrollValue = selectedIndex;
						vScroll.Value = selectedIndex;
						Refresh();
					}
					break;
				case Keys.End:
					// vScroll.Maximum is the last item index, so End moves the cursor to the last
					// item and scrolls it into view.
					if (selectedIndex != vScroll.Maximum || vScrollValue < vScroll.Maximum - vScroll.LargeChange + 1)
					{
						SetSelection(vScroll.Maximum);
						CorrectToVisible();
					}
					break;
				case Keys.Up:
					// If the cursor was off screen, the first press only scrolls to it. Otherwise
					// the cursor moves one row and the view follows when needed.
					if (!CorrectToVisible() && selectedIndex > 0)
					{
						SetSelection(selectedIndex - 1);
						if (selectedIndex < vScrollValue) vScrollValue = selectedIndex;
						vScroll.Value = vScrollValue;
						Refresh();
					}
					break;
				case Keys.Down:
					// With no cursor, CorrectToVisible returns false and Down starts at item 0.
					if (!CorrectToVisible() && selectedIndex < vScroll.Maximum)
					{
						SetSelection(selectedIndex + 1);
						if (selectedIndex >= vScrollValue + visibledRows) vScrollValue = selectedIndex - visibledRows + 1;
						vScroll.Value = vScrollValue;
						Refresh();
					}
					break;
				// Paging moves by visibledRows - 1 (10 for 11 rows), so one row of the previous
				// page stays in view.
				case Keys.PageUp:
					if (selectedIndex != 0 || vScrollValue != 0)
					{
						SetSelection(selectedIndex - (visibledRows - 1));
						if (selectedIndex < vScrollValue) vScrollValue = selectedIndex;
						else if (selectedIndex >= vScrollValue + visibledRows) vScrollValue = selectedIndex;
						vScroll.Value = vScrollValue;
						Refresh();
					}
					break;
				case Keys.PageDown:
					if (selectedIndex < vScroll.Maximum)
					{
						SetSelection(selectedIndex + (visibledRows - 1));
						if (selectedIndex < vScrollValue) vScrollValue = selectedIndex;
						else if (selectedIndex >= vScrollValue + visibledRows) vScrollValue = selectedIndex - visibledRows + 1;
						vScroll.Value = vScrollValue;
						Refresh();
					}
					break;
				default:
					lastOperationInEditor = true;
					return false;
			}
			lastOperationInEditor = false;
			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// y 0..20 gives idx -1, the filter row, and y 21..41 gives item row 0. Rows at or past
			// visibledRows belong to the status row and are ignored.
			Int32 idx = e.Y / rowSize - 1;
			if (idx >= visibledRows) return;
			if (idx < 0)
			{
				// Offset into the button pair. Dividing by 21 gives 0 for the left (select) half
				// and 1 or more for the right half. With Width 200, a click at x 170 gives 13 / 21
				// = 0.
				Int32 btns = e.X - (Width - MaskRightSize.Width);
				if (btns >= 0)
				{
					Int32 mediumWidth = (MaskRightSize.Width >> 1);
					btns /= mediumWidth;
					ApplyMask(btns == 0);
					Refresh();
				}
			}
			else
			{
				SetSelection(idx + vScrollValue);
				if (parameter.MultiValue)
				{
					// Only a click in the check box column toggles the item; a click on the label
					// just moves the cursor.
					if (e.X < BITMAP_SIZE)
					{
						items[selectedIndex].Selected = !items[selectedIndex].Selected;
						parameter.HasChanged = true;
					}
					Refresh();
				}
				else
				{
					// For single-value parameters a click selects the item and closes the list.
					parameter.HasChanged = true;
					Visible = false;
				}
			}
		}

		/// <summary>
		/// A state of true selects matching items and false deselects them. A mask with * or ?
		/// becomes an anchored, case-insensitive regex matched against the whole label: Escape
		/// yields \* and \?, which become .* and ., so "ab*" matches "Abc" but not "xAbc". Any
		/// other mask matches labels that contain it, ignoring case.
		/// </summary>
		void ApplyMask(bool state)
		{
			if (items != null)
			{
				String mask = txtEdit.Text;
				if (mask.Contains("*") || mask.Contains("?"))
				{
					mask = System.Text.RegularExpressions.Regex.Escape(mask);
					mask = mask.Replace("\\?", ".");
					mask = mask.Replace("\\*", ".*");
					System.Text.RegularExpressions.Regex fltr = new System.Text.RegularExpressions.Regex("^" + mask + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (parameter.MultiValue)
					{
						for (int i = 0; i < items.Count; i++)
						{
							if (fltr.IsMatch(items[i].Label))
							{
								items[i].Selected = state;
								parameter.HasChanged = true;
							}
						}
					}
					else
					{
						// Clears the current item, then steps forward from it, wrapping at the
						// end, and selects the first match. If nothing matches, no item is left
						// selected.
						if (selectedIndex >= 0) items[selectedIndex].Selected = false;
						for (int i = 0; i < items.Count; i++)
						{
							if (++selectedIndex >= items.Count) selectedIndex = 0;
							if (fltr.IsMatch(items[selectedIndex].Label))
							{
								items[selectedIndex].Selected = true;
								parameter.HasChanged = true;
								break;
							}
						}
						CorrectToVisible();
					}
				}
				else if (parameter.MultiValue)
				{
					for (int i = 0; i < items.Count; i++)
					{
						if (items[i].Label.IndexOf(mask, StringComparison.CurrentCultureIgnoreCase) >= 0)
						{
							items[i].Selected = state;
							parameter.HasChanged = true;
						}
					}
				}
				else
				{
					// Runs the same wrapping search as the wildcard branch, but by substring, and
					// sets the matched item's Selected to state.
					if (selectedIndex >= 0) items[selectedIndex].Selected = false;
					for (int i = 0; i < items.Count; i++)
					{
						if (++selectedIndex >= items.Count) selectedIndex = 0;
						if (items[selectedIndex].Label.IndexOf(mask, StringComparison.CurrentCultureIgnoreCase) >= 0)
						{
							items[selectedIndex].Selected = state;
							parameter.HasChanged = true;
							break;
						}
					}
					CorrectToVisible();
				}
				Refresh();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// A standard wheel notch of 120 units scrolls 6 rows. The result is clamped to the
			// first and last full page.
			vScrollValue -= e.Delta / 20;
			if (vScrollValue < 0) vScrollValue = 0;
			if (vScrollValue + vScroll.LargeChange > vScroll.Maximum) vScrollValue = vScroll.Maximum - visibledRows + 1;
			if (vScroll.Value != vScrollValue)
			{
				vScroll.Value = vScrollValue;
				Refresh();
			}
		}

		/// <summary>
		/// Focus goes to the filter box, so typing edits the mask.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			txtEdit.Focus();
		}

		#endregion
	}
}

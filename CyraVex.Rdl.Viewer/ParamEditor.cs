/*
 * Edits one report parameter as a control that paints its prompt above a value box 23 pixels high.
 * When the parameter has no list of valid values, the control hosts a child editor instead: a
 * DateTimePicker for DateTime parameters and a borderless TextBox for any other type. The text box
 * writes a new ArrayList into parameter.Value when it loses focus, and the picker does so on every
 * change. When valid values exist, a mouse press, Enter or F4 opens a ParameterPopup below the
 * control, and the popup's close handler repaints the value. PreparePresentation caches the
 * displayed text in actualValue, and the value turns blue after a change until AcceptChanges
 * resets it to black.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using CyraVex.Rdl.Engine;
using TextBox = System.Windows.Forms.TextBox;
using BorderStyle = System.Windows.Forms.BorderStyle;

namespace CyraVex.Rdl.Viewer
{
	class ParamEditor : Control, IFilterInterface
	{
		/// <summary>
		/// Height of the value box at the bottom; everything above it is the prompt area.
		/// COMBO_SIZE is the width of the drop-down button drawn at the right edge.
		/// </summary>
		private const int COMBO_HEIGHT = 23;
		private const int COMBO_SIZE = 22;

		ReportParameter parameter;
		ParameterPopup paramPopup;
		StringFormat stringFormat;

		String actualValue;
		Brush actualChanges;

		internal ParamEditor(ReportParameter parameter)
		{
			// Clicks are handled only through OnMouseDown. The control paints itself fully and can
			// take focus, which OnGotFocus passes on to a child editor.
			SetStyle(ControlStyles.StandardClick | ControlStyles.UserMouse | ControlStyles.StandardDoubleClick, false);
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer, true);
			stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			this.parameter = parameter;
			// No child editor exists yet, so at this point the call only sets the value brush to
			// black.
			AcceptChanges();
			PreparePresentation();
			// A parameter with valid values gets no child editor; OnMouseDown shows the popup list
			// instead.
			if (parameter != null && !parameter.HasValidValues)
			{
				if (parameter.DataType.Name != typeof(DateTime).Name)
				{
					textElement = new TextBox();
					textElement.BorderStyle = BorderStyle.None;
					// Only string values align left; all other types align right.
					textElement.TextAlign = parameter.DataType == typeof(string) ? HorizontalAlignment.Left : HorizontalAlignment.Right;
					textElement.Text = actualValue;
					textElement.LostFocus += textElement_LostFocus;
					textElement.TextChanged += textElement_TextChanged;
					Controls.Add(textElement);
				}
				else
				{
					datePicker = new DateTimePicker();
					Object prmValue = parameter.Value;
					// The picker keeps its default date unless the parameter holds a double that
					// is not NaN. That double gets 2 added here and DatePicker_ValueChanged
					// subtracts 2 again, so the stored number round-trips through the picker.
					if (prmValue != null && prmValue is Double)
					{
						double oaValue = Convert.ToDouble(prmValue);
						if (!double.IsNaN(oaValue))
							datePicker.Value = DateTime.FromOADate(oaValue + 2);
					}
					datePicker.ValueChanged += DatePicker_ValueChanged;
					Controls.Add(datePicker);
				}
			}
			// The editor is a tab stop itself only when it has no child editor.
			TabStop = Controls.Count == 0;
		}

		TextBox textElement;

		/// <summary>
		/// Typing turns the text blue until AcceptChanges resets it; nothing is written to the
		/// parameter until focus leaves.
		/// </summary>
		void textElement_TextChanged(object sender, EventArgs e)
		{
			if (parameter != null)
				textElement.ForeColor = Color.Blue;
		}

		/// <summary>
		/// Builds a one-element ArrayList: the raw text for string parameters, otherwise the parsed
		/// double. Double.TryParse leaves val at 0 when the text does not parse, so "abc" stores 0.
		/// PreparePresentation then refreshes the cached display string from the parameter.
		/// </summary>
		void textElement_LostFocus(object sender, EventArgs e)
		{
			if (parameter != null)
			{
                ArrayList newValue = new ArrayList();
				if (parameter.DataType == typeof(string))
				{
                    newValue.Add(textElement.Text);
				}
				else
				{
					Double val;
					Double.TryParse(textElement.Text, out val);
                    newValue.Add(val);
                }
                parameter.Value = newValue;
                PreparePresentation();
			}
		}

		DateTimePicker datePicker;

		/// <summary>
		/// Each change writes the picker's OA date minus 2, mirroring the +2 in the constructor, as
		/// a one-element ArrayList.
		/// </summary>
		void DatePicker_ValueChanged(object sender, EventArgs e)
		{
			if (parameter != null)
			{
                ArrayList newValue = new ArrayList();
                newValue.Add(datePicker.Value.ToOADate() - 2);
                parameter.Value = newValue;
                PreparePresentation();
            }
		}

		#region Mouse and Keyboard handling

		/// <summary>
		/// Detaching the handlers and clearing parameter makes the null checks in the other members
		/// turn late events or paints into no-ops.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (textElement != null)
				{
					textElement.LostFocus -= textElement_LostFocus;
					textElement.TextChanged -= textElement_TextChanged;
					Controls.Remove(textElement);
				}
				if (datePicker != null)
				{
					datePicker.ValueChanged -= DatePicker_ValueChanged;
					Controls.Remove(datePicker);
				}
				if (paramPopup != null)
				{
					paramPopup.Closed -= paramPopup_Closed;
					paramPopup.Dispose();
					paramPopup = null;
				}
				parameter = null;
			}

			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (parameter != null)
			{
				var g = e.Graphics;
				// The prompt fills everything above the bottom COMBO_HEIGHT pixels. With Height 50
				// it covers y 0..26, and the value box covers y 27..49.
				var rect = new Rectangle(0, 0, Width, Height - COMBO_HEIGHT);
				g.FillRectangle(SystemBrushes.Control, rect);
				g.DrawString(parameter.Prompt + ":", Font, Brushes.Black, rect, stringFormat);
				rect.Y = rect.Height;
				rect.Height = COMBO_HEIGHT;
				// The date picker covers the value box, so only the background is filled behind
				// it.
				if (datePicker != null)
				{
					g.FillRectangle(SystemBrushes.Control, rect);
				}
				else
				{
					if (ComboBoxRenderer.IsSupported)
					{
						ComboBoxRenderer.DrawTextBox(g, rect, System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
					}
					else
					{
						// Shrinking by one pixel keeps the right and bottom edges drawn by
						// DrawRectangle inside the area.
						--rect.Height; --rect.Width;
						g.FillRectangle(SystemBrushes.Window, rect); g.DrawRectangle(SystemPens.ControlDark, rect);
					}
					rect.X += 2;
					g.DrawString(actualValue, Font, actualChanges, rect, stringFormat);
					// No text box here means a valid-values list, so a drop-down button is drawn.
					// It shows the Hot state while the control has focus.
					if (textElement == null)
					{
						rect = new Rectangle(Width - COMBO_SIZE, rect.Y, COMBO_SIZE, COMBO_HEIGHT);
						if (ComboBoxRenderer.IsSupported)
						{
							ComboBoxRenderer.DrawDropDownButton(g, rect, Focused ? System.Windows.Forms.VisualStyles.ComboBoxState.Hot : System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
						}
						else
						{
							ButtonRenderer.DrawButton(g, rect, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
							g.DrawLine(SystemPens.ControlDark, rect.X - 1, rect.Top, rect.X - 1, rect.Bottom);
							g.FillPolygon(SystemBrushes.ControlDarkDark,
								new Point[] { new Point(rect.X + 5, rect.Y + 9), new Point(rect.X + 16, rect.Y + 9), new Point(rect.X + 10, rect.Y + 15) });
						}
					}
				}
			}
		}

		/// <summary>
		/// The popup is created on first use and then reused. It opens directly below this control
		/// with the same width.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (parameter != null && parameter.HasValidValues)
			{
				if (paramPopup == null)
				{
					paramPopup = new ParameterPopup(parameter);
					paramPopup.Closed += paramPopup_Closed;
				}
				paramPopup.ShowPopup(PointToScreen(new Point(0, Height)), Width);
			}
		}

		/// <summary>
		/// ShowPopup clears parameter.HasChanged when it opens the list, so blue here marks a
		/// change made during this opening. The popup's OnClosed has already written the selection
		/// into parameter.Value before this event fires, so PreparePresentation reads the new text.
		/// </summary>
		void paramPopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			if (parameter.HasChanged)
			{
				actualChanges = Brushes.Blue;
				PreparePresentation();
				Refresh();
			}
		}

		/// <summary>
		/// With a text box 20 pixels high, (23 + 20) / 2 is 21, so the box top sits at Height - 21.
		/// The date picker fills the bottom row at a fixed height of 26.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (textElement != null)
				textElement.SetBounds(
					3, Height - (COMBO_HEIGHT + textElement.Height) / 2,
					Width - 5, COMBO_HEIGHT);
			if (datePicker != null)
				datePicker.SetBounds(0, Height - COMBO_HEIGHT, Width, 26);
		}

		/// <summary>
		/// Repaints for the Hot button state, then passes focus to whichever child editor exists.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			Refresh();
			if (textElement != null)
				textElement.Focus();
			if (datePicker != null)
				datePicker.Focus();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Refresh();
		}

		/// <summary>
		/// Enter and F4 open the popup just as a click does. OnMouseDown never reads its argument,
		/// so null is passed.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.F4)
				OnMouseDown(null);
		}

		#endregion

		/// <summary>
		/// Caches the parameter's string form for OnPaint and GetSelectedValues.
		/// </summary>
		private void PreparePresentation()
		{
			actualValue = parameter.ValueAsString();
		}

		#region IFilterInterface Members

		/// <summary>
		/// Resets the changed-value colouring to black and always returns false.
		/// </summary>
		public bool AcceptChanges()
		{
			actualChanges = Brushes.Black;
			if (textElement != null) textElement.ForeColor = Color.Black;
			return false;
		}

		public string GetSelectedValues()
		{
			return actualValue;
		}

		#endregion
	}
}

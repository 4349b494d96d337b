/*
 * Wraps a key-filtering text box as a cell value editor for integer or double columns. The box is
 * right-aligned and multiline without word wrap. Return raises an Accept edit event that carries
 * its key, and Escape raises a Cancel event with Keys.None, and both are marked handled. Value
 * parses the text, reading commas as decimal points for doubles, and returns null when parsing
 * fails. BeginEdit selects all text so that the first keystroke replaces it.
 */
using System;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid
{
	/// <summary>
	/// Editor in a text box form for integers and doubles. Use appropriate type for best results.
	/// </summary>
	public class DecimalValueEditor : IValueEditor
	{
		/// <summary>
		/// Filters keys in ProcessDialogKey. Returning false lets a key reach the text box, and
		/// returning true consumes it. Tab has no special case here, so it falls to the type switch
		/// and is consumed.
		/// </summary>
		internal class DecimalTextBox : TextBox
		{
			private DataType type = DataType.Double;

			public DataType Type
			{
				get { return type; }
				set { type = value; }
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				// Allow specific keystrokes cancel/accept
				if (keyData == Keys.Return || keyData == Keys.Escape)
				{
					return base.ProcessDialogKey(keyData);
				}

				// Allow custom keystrokes in these circumstances
				// Delete/Back - wanted to ignore because we want to avoid undesirable functionality e.g. delete column, close form etc
				// Minus - wanted to control because we only allow it to be typed in certain circumstances, not easily handled below
				if (keyData == Keys.Subtract || keyData == Keys.OemMinus)
				{
					if (Text.Length == 0)
					{
						return false;
					}
					// A leading minus is allowed only when none is present. For example, "7" with
					// the caret at 0 becomes "-7".
					if (SelectionStart == 0 && Text.IndexOf("-") == -1)
					{
						return false;
					}
					// A minus may also replace text that is fully selected.
					if (SelectionStart == 0 && SelectionLength == Text.Length)
					{
						return false;
					}
				}
				else if (keyData == Keys.Delete || keyData == Keys.Back)
				{
					// Delete and Backspace go to the text box for editing instead of to dialog
					// handling.
					return false;
				}

				// Allow digits based on type
				switch (type)
				{
					case DataType.Int32:
						if ((int)keyData >= (int)Keys.D0 && (int)keyData <= (int)Keys.D9)
						{
							return false;
						}
						if ((int)keyData >= (int)Keys.NumPad0 && (int)keyData <= (int)Keys.NumPad9)
						{
							return false;
						}
						// keyData carries modifier bits, so Shift with a digit is outside these
						// ranges and is consumed.
						return true;

					case DataType.Double:
						if ((int)keyData >= (int)Keys.D0 && (int)keyData <= (int)Keys.D9)
						{
							return false;
						}
						if ((int)keyData >= (int)Keys.NumPad0 && (int)keyData <= (int)Keys.NumPad9)
						{
							return false;
						}
						// Comma and the numpad decimal key are allowed, and the getter reads a
						// comma as a decimal point.
						if (keyData == Keys.Oemcomma || keyData == Keys.Decimal)
						{
							return false;
						}
						return true;
				}

				return base.ProcessDialogKey(keyData);
			}
		}

		/************************************************************************/
		/************************************************************************/

		public enum DataType
		{
			Int32,
			Double
		}

		private DecimalTextBox dtb;

		public DataType BaseType
		{
			get { return dtb.Type; }
			set { dtb.Type = value; }
		}

		public DecimalValueEditor()
			: this(DataType.Int32)
		{
		}

		public DecimalValueEditor(DataType baseType)
		{
			dtb = new DecimalTextBox();
			dtb.TextAlign = HorizontalAlignment.Right;
			dtb.Multiline = true;
			dtb.WordWrap = false;
			dtb.KeyPress += new KeyPressEventHandler(dtb_KeyPress);

			// Set last, after the box is configured, and read on every key and on every Value
			// access.
			dtb.Type = baseType;
		}

		/************************************************************************/
		/* Decimal events                                                       */
		/************************************************************************/

		private void dtb_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Accept/Cancel
			if (OnEditEvent != null)
			{
				switch (e.KeyChar)
				{
					case (char)13:	// Return
						OnEditEvent(this, new EditEventArgs(EditType.Accept, Keys.Return));
						e.Handled = true;
						break;

					case (char)27:	// Escape
						// Escape passes Keys.None, while Return passes its own key.
						OnEditEvent(this, new EditEventArgs(EditType.Cancel, Keys.None));
						e.Handled = true;
						break;
				}
			}
		}

		/************************************************************************/
		/* IValueEditor implementation                                          */
		/************************************************************************/

		#region IValueEditor Members

		public virtual Control Control { get { return dtb; } }

		public virtual new object Value
		{
			get
			{
				switch (dtb.Type)
				{
					case DataType.Int32:
						int i;
						// Empty or partial text such as "-" fails to parse and yields null.
						if (Int32.TryParse(dtb.Text, out i))
						{
							return i;
						}
						break;

					case DataType.Double:
						double d;
						// For example, "2,75" becomes "2.75" and parses to 2.75 under the
						// invariant culture.
						if (Double.TryParse(dtb.Text.Replace(',', '.'), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out d))
						{
							return d;
						}
						break;
				}

				return null;
			}
			set
			{
				switch (dtb.Type)
				{
					case DataType.Int32:
						dtb.Text = value.ToString();
						break;

					case DataType.Double:
						// NaN is shown as an empty box, and value is unboxed as a double here.
						dtb.Text = double.IsNaN((double)value) ? string.Empty : value.ToString();
						break;

					default:
						dtb.Text = (value != null) ? value.ToString() : string.Empty;
						break;
				}
			}
		}

		public virtual void BeginEdit()
		{
			// Selecting all text lets the first typed digit replace the old value.
			dtb.Select(0, dtb.Text.Length);
		}

		public event EditEvent OnEditEvent;

		#endregion
	}
}

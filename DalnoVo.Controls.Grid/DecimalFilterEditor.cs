/*
 * Builds a numeric filter editor from a panel that holds a condition combobox docked left and a
 * text box that filters keys. The text box lets through digits, a minus sign in limited cases and,
 * for doubles, a comma or the numpad decimal key. Choosing a condition or pressing Return sets the
 * active flag and raises an Accept filter event, and Escape clears the flag and raises Cancel.
 * ConditionValue parses the text as an Int32, or as a double with commas read as decimal points,
 * and returns null when parsing fails.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid
{
	/// <summary>
	/// Filter editor for integers and doubles. Use appropriate type for best results.
	/// </summary>
	public class DecimalFilterEditor : IFilterEditor
	{
		public enum DataType
		{
			Int32,
			Double
		}

		private class ComboBoxItem
		{
			private FilterConditionType type;
			private string item;

			internal FilterConditionType Type { get { return type; } }

			internal ComboBoxItem(string item, FilterConditionType type)
			{
				this.item = item;
				this.type = type;
			}

			public override string ToString()
			{
				return item;
			}
		}

		/// <summary>
		/// Filters keys in ProcessDialogKey. Returning false lets the key reach normal text
		/// handling, and returning true consumes it.
		/// </summary>
		private class DecimalTextBox : TextBox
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
				// Tab - wanted to be passed to base because we want default tabbing functionality, sometimes
				// Delete/Back - wanted to ignore because we want to avoid undesirable functionality e.g. delete column, close form etc
				// Minus - wanted to control because we only allow it to be typed in certain circumstances, not easily handled below
				if (keyData == Keys.Subtract || keyData == Keys.OemMinus)
				{
					// An empty box accepts a minus sign.
					if (Text.Length == 0)
					{
						return false;
					}
					// With the caret at the start and no minus yet, a minus is allowed. For
					// example, "12" becomes "-12", but with the caret at 1 the key falls to the
					// type switch and is consumed.
					if (SelectionStart == 0 && Text.IndexOf("-") == -1)
					{
						return false;
					}
					// A minus may also replace text that is fully selected, such as all of "-5".
					if (SelectionStart == 0 && SelectionLength == Text.Length)
					{
						return false;
					}
				}
				else if (keyData == Keys.Tab)
				{
					// Tab keeps its default handling so focus can move on.
					return base.ProcessDialogKey(keyData);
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
						// keyData includes modifier bits, so Shift with a digit falls outside
						// these ranges and is consumed, like letters and punctuation.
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
						// Comma and the numpad decimal key are allowed, and the getter later reads
						// a comma as a decimal point.
						if (keyData == Keys.Oemcomma || keyData == Keys.Decimal)
						{
							return false;
						}
						return true;
				}

				// Reached only for a type value outside the enum.
				return base.ProcessDialogKey(keyData);
			}
		}

		/************************************************************************/
		/************************************************************************/

		private Panel p;
		private ComboBox cb;
		private DecimalTextBox dtb;
		private bool active;

		/// <summary>
		/// Stored on the text box, which uses it both for key filtering and for parsing.
		/// </summary>
		public DataType BaseType
		{
			get { return dtb.Type; }
			set { dtb.Type = value; }

		}

		public DecimalFilterEditor()
			: this(DataType.Int32)
		{
		}

		public DecimalFilterEditor(DataType baseType)
		{
			p = new Panel();

			cb = new ComboBox();
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			cb.Items.Add(new ComboBoxItem(string.Empty, FilterConditionType.None));
			cb.Items.Add(new ComboBoxItem("<", FilterConditionType.Smaller));
			cb.Items.Add(new ComboBoxItem("<=", FilterConditionType.SmallerOrEqual));
			cb.Items.Add(new ComboBoxItem("=", FilterConditionType.Equal));
			cb.Items.Add(new ComboBoxItem("<>", FilterConditionType.NotEqual));
			cb.Items.Add(new ComboBoxItem(">", FilterConditionType.Greater));
			cb.Items.Add(new ComboBoxItem(">=", FilterConditionType.GreaterOrEqual));
			// Index 5 selects the ">" condition by default.
			cb.SelectedIndex = 5;
			cb.Dock = DockStyle.Left;
			cb.Width = 35;
			cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);

			dtb = new DecimalTextBox();
			dtb.Dock = DockStyle.Fill;
			dtb.KeyPress += new KeyPressEventHandler(tb_KeyPress);

			p.Controls.Add(cb);
			p.Controls.Add(dtb);

			// Bringing the fill-docked box to the front makes docking place it after the combobox,
			// so it takes only the remaining width.
			dtb.BringToFront();

			dtb.Type = baseType;
		}

		private void cb_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Accept
			if (OnFilterEvent != null)
			{
				// Moves focus to the text box after a condition is chosen, so typing goes to the
				// value.
				dtb.Focus();
				active = true;
				OnFilterEvent(this, new FilterEventArgs(FilterType.Accept));
			}
		}

		private void tb_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Accept/Cancel
			if (OnFilterEvent != null)
			{
				switch (e.KeyChar)
				{
					case (char)13:	// Return
						active = true;
						OnFilterEvent(this, new FilterEventArgs(FilterType.Accept));
						e.Handled = true;
						break;

					case (char)27:	// Escape
						active = false;
						OnFilterEvent(this, new FilterEventArgs(FilterType.Cancel));
						break;
				}
			}
		}

		/************************************************************************/
		/* IFilterEditor implementation                                         */
		/************************************************************************/

		#region IFilterEditor Members

		public virtual Control Control { get { return p; } }

		public virtual FilterConditionType ConditionType
		{
			get
			{
				if (cb.SelectedItem != null)
				{
					return ((ComboBoxItem)cb.SelectedItem).Type;
				}
				else
				{
					return FilterConditionType.None;
				}
			}
			set
			{
				for (int i = 0; i < cb.Items.Count; i++)
				{
					// Selects the first item with the matching type, and an unknown type leaves
					// the selection as it was.
					if (((ComboBoxItem)cb.Items[i]).Type == value)
					{
						cb.SelectedIndex = i;
						break;
					}
				}
			}
		}

		public virtual object ConditionValue
		{
			get
			{
				switch (dtb.Type)
				{
					case DataType.Int32:
						int i;
						// Empty text or a lone "-" fails to parse, so the getter returns null and
						// Active is false.
						if (Int32.TryParse(dtb.Text, out i))
						{
							return i;
						}
						break;

					case DataType.Double:
						double d;
						// For example, "1,5" becomes "1.5" and parses to 1.5 under the invariant
						// culture, while "1,234.5" becomes "1.234.5" and fails, giving null.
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
						// value is unboxed to the exact type that matches BaseType, int or double.
						dtb.Text = ((int)value).ToString();
						break;

					case DataType.Double:
						dtb.Text = ((double)value).ToString();
						break;

					default:
						dtb.Text = string.Empty;
						break;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Active
		{
			get
			{
				// Parses the text again on each read, so the result always follows the current
				// text.
				return active == true && ConditionType != FilterConditionType.None && ConditionValue != null;
			}
			set
			{
				active = value;
			}
		}

		public event FilterEvent OnFilterEvent;

		#endregion
	}
}

/*
 * Builds a filter editor from a panel that holds a condition combobox docked left and a nullable
 * date picker filling the rest. Choosing a condition, changing the date or pressing Return sets
 * the active flag and raises an Accept filter event, and Escape clears the flag and raises Cancel.
 * ConditionValue turns the picked date into a date-only DateTime, or into an OLE Automation date
 * double (shifted by two days in Double2 mode), and converts back. Null or NaN stands for no date.
 * Active reads true only when the flag is set, a condition other than None is chosen and a value
 * is present.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid
{
	/// <summary>
	/// Filter editor for date/time and double columns containing date/time values
	/// </summary>
	public class DateTimeFilterEditor : IFilterEditor
	{
		/// <summary>
		/// Needed to support double timestamps as offset from 1 Jan 1900 and not 0
		/// </summary>
		public enum DataType
		{
			DateTime,
			Double,
			/// <summary>
			/// Double2 values are OLE Automation dates minus 2.0, so 1900-01-01, which is OADate
			/// 2.0, is stored as 0.0.
			/// </summary>
			Double2
		}

		/// <summary>
		/// Pairs the operator text shown in the combobox with its condition type, and ToString
		/// supplies the text the combobox displays.
		/// </summary>
		internal class ComboBoxItem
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
		/// Special DateTimePicker that allows no date to simulate NULL
		/// </summary>
		internal class EmptyDateTimePicker : DateTimePicker
		{
			/// <summary>
			/// Hold the picker's own format while the empty state replaces it, so it can be
			/// restored when a date comes back.
			/// </summary>
			DateTimePickerFormat savedFormat;
			string savedCustomFormat;
			bool isEmpty;

			public EmptyDateTimePicker()
			{
				Format = DateTimePickerFormat.Short;
				// Starts empty, so the setter saves the Short format just assigned and can restore
				// it later.
				Value = null;
			}

			/// <summary>
			/// Hides DateTimePicker.Value with an object that is null while empty. The empty state
			/// is drawn by switching to a Custom format of one space, while base.Value keeps its
			/// last date underneath.
			/// </summary>
			public new object Value
			{
				get
				{
					if (isEmpty)
					{
						return null;
					}
					else
					{
						return base.Value;
					}
				}
				set
				{
					if (value != null)
					{
						DateTime v = (DateTime)value;
						// The saved format is restored only when leaving the empty state, so a
						// picker with a date keeps any format set on it.
						if (isEmpty)
						{
							Format = this.savedFormat;
							CustomFormat = this.savedCustomFormat;
							isEmpty = false;
						}
						base.Value = v;
					}
					else
					{
						// The format is saved only on the first switch to empty, because a second
						// null would otherwise save the blank Custom format over the real one.
						if (isEmpty == false)
						{
							savedFormat = Format;
							savedCustomFormat = CustomFormat;
							isEmpty = true;
						}
						Format = DateTimePickerFormat.Custom;
						CustomFormat = " ";
					}
				}
			}

			protected override void OnValueChanged(EventArgs e)
			{
				// A date picked with the mouse ends the empty state
				if (MouseButtons == MouseButtons.Left)
				{
					// Reassigning the same date goes through the hiding setter, whose non-null
					// branch restores the saved format.
					Value = base.Value;
				}
				base.OnValueChanged(e);
			}

			protected override void OnCloseUp(EventArgs e)
			{
				// Closing the calendar shows the date again, so the control does not stay blank
				// after a pick that did not change the date (such as today's).
				if (isEmpty == true)
				{
					Format = this.savedFormat;
					CustomFormat = this.savedCustomFormat;
					isEmpty = false;
				}
				base.OnCloseUp(e);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				base.OnKeyDown(e);
				// Delete or Backspace clears the date after the base handling has run.
				if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
				{
					Value = null;
				}
			}
		}

		/************************************************************************/

		private DataType baseType;
		private Panel p;
		private ComboBox cb;
		private EmptyDateTimePicker edtp;
		/// <summary>
		/// Set by the Accept paths and cleared by Escape or the Active setter, and on its own it
		/// does not make the filter active.
		/// </summary>
		private bool active;

		public DataType BaseType
		{
			get { return baseType; }
			set { baseType = value; }
		}

		/// <summary>
		/// Constructor. Uses DateTime as default
		/// </summary>
		public DateTimeFilterEditor()
			: this(DataType.DateTime)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="baseType">Data type</param>
		public DateTimeFilterEditor(DataType baseType)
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
			cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
			cb.Width = 35;

			edtp = new EmptyDateTimePicker();
			edtp.Dock = DockStyle.Fill;
			edtp.Format = DateTimePickerFormat.Short;
			edtp.KeyPress += new KeyPressEventHandler(edtp_KeyPress);
			edtp.ValueChanged += new EventHandler(edtp_ValueChanged);
			// Starts with no date, so Active stays false until a date is chosen.
			edtp.Value = null;

			p.Controls.Add(cb);
			p.Controls.Add(edtp);

			// Bringing the fill-docked picker to the front makes docking place it after the
			// left-docked combobox, so it takes only the remaining width.
			edtp.BringToFront();

			this.baseType = baseType;
		}

		/************************************************************************/
		/* Date/Time events                                                     */
		/************************************************************************/

		private void edtp_ValueChanged(object sender, EventArgs e)
		{
			// Accept
			if (OnFilterEvent != null)
			{
				// The flag is set only when a listener is attached, because the whole branch
				// depends on OnFilterEvent.
				active = true;
				OnFilterEvent(this, new FilterEventArgs(FilterType.Accept));
			}
		}

		private void cb_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Accept
			if (OnFilterEvent != null)
			{
				// Moves focus to the date picker after a condition is chosen, so the user
				// continues with the value.
				edtp.Focus();
				active = true;
				OnFilterEvent(this, new FilterEventArgs(FilterType.Accept));
			}
		}

		private void edtp_KeyPress(object sender, KeyPressEventArgs e)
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
						// Clearing the flag makes Active read false until another Accept.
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
					// Selects the first item with the matching type, and a type that is not in the
					// list leaves the selection unchanged.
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
				// The time part is dropped in every mode. For example, 1900-01-01 gives 2.0 in
				// Double mode and 0.0 in Double2 mode. An empty picker yields null in DateTime
				// mode and NaN in the double modes.
				switch (baseType)
				{
					case DataType.DateTime:
						if (edtp.Value != null)
						{
							return ((DateTime)edtp.Value).Date;
						}
						break;

					case DataType.Double:
						return (edtp.Value != null) ? ((DateTime)edtp.Value).Date.ToOADate() : double.NaN;

					case DataType.Double2:
						return (edtp.Value != null) ? ((DateTime)edtp.Value).Date.ToOADate() - 2.0 : double.NaN;
				}
				return null;
			}
			set
			{
				switch (baseType)
				{
					case DataType.DateTime:
						// A null value clears the date; a NaN double does the same in the double
						// modes.
						edtp.Value = (value == null) ? null : (object)(DateTime)value;
						break;

					case DataType.Double:
						// The double modes unbox value as a double, with NaN meaning that the date
						// is cleared.
						edtp.Value = double.IsNaN((double)value) ? null : (object)DateTime.FromOADate((double)value);
						break;

					case DataType.Double2:
						edtp.Value = double.IsNaN((double)value) ? null : (object)DateTime.FromOADate((double)value + 2.0);
						break;

					default:
						edtp.Value = null;
						break;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Active
		{
			get
			{
				object v = ConditionValue;
				// For example, with the flag set, the ">" condition and an empty picker in Double
				// mode, v is NaN, so Active is false.
				return (active == true) && (ConditionType != FilterConditionType.None) && (v != null) && !(v is double && double.IsNaN((double)v));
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

/*
 * Wraps a nullable date picker as a cell value editor for date columns or double columns. Value
 * converts the picked date to a DateTime, an OLE Automation date, or that date minus two in
 * Double2 mode, and converts back, with null meaning no date. Return or Escape typed in the picker
 * raises an Accept or Cancel edit event that carries the key and marks it handled. Minimum and
 * Maximum pass straight through to the picker's date range.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid
{
	/// <summary>
	/// Editor in a DateTimePicker form for date/time columns, or double columns representing date/time values
	/// </summary>
	public class DateTimeValueEditor : IValueEditor
	{
		/// <summary>
		/// Needed to support double timestamps as offset from 1 Jan 1900 and not 0
		/// </summary>
		public enum DataType
		{
			DateTime,
			Double,
			Double2
		}

		/// <summary>
		/// Special DateTimePicker that allows no date to simulate NULL
		/// </summary>
		internal class EmptyDateTimePicker : DateTimePicker
		{
			DateTimePickerFormat savedFormat;
			string savedCustomFormat;
			bool isEmpty;

			public EmptyDateTimePicker()
			{
				Format = DateTimePickerFormat.Short;
				Value = null;
			}

			/// <summary>
			/// Null while empty. The empty state is drawn as a Custom format of one space, and the
			/// real format is saved so it can be restored.
			/// </summary>
			public new object Value
			{
				get
				{
					return (isEmpty == true) ? null : (object)base.Value;
				}
				set
				{
					if (value != null)
					{
						var v = (DateTime)value;
						if (isEmpty == true)
						{
							Format = this.savedFormat;
							CustomFormat = this.savedCustomFormat;
							isEmpty = false;
						}
						base.Value = v;
					}
					else
					{
						// The format is saved only on the first switch to empty, so repeated nulls
						// keep the real format instead of the blank one.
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

			protected override void OnCloseUp(EventArgs e)
			{
				// A closed calendar leaves the empty state so the chosen date becomes
				// visible.
				if (isEmpty == true)
				{
					Format = savedFormat;
					CustomFormat = savedCustomFormat;
					isEmpty = false;
				}
				base.OnCloseUp(e);
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				base.OnKeyDown(e);
				if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
				{
					// Delete or Backspace empties the picker after the base key handling.
					Value = null;
				}
			}
		}

		/************************************************************************/

		private DataType baseType;
		private EmptyDateTimePicker edtp;

		private DataType BaseType
		{
			get { return baseType; }
			set { baseType = value; }
		}

		public DateTime Minimum
		{
			get { return edtp.MinDate; }
			set { edtp.MinDate = value; }
		}

		public DateTime Maximum
		{
			get { return edtp.MaxDate; }
			set { edtp.MaxDate = value; }
		}

		/// <summary>
		/// Constructor. Uses DateTime as default
		/// </summary>
		public DateTimeValueEditor()
			: this(DataType.DateTime)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="baseType">Data type</param>
		public DateTimeValueEditor(DataType baseType)
		{
			edtp = new EmptyDateTimePicker();
			edtp.KeyPress += new KeyPressEventHandler(edtp_KeyPress);

			// No format is set here, so the picker keeps the Short format from its own constructor
			// and starts empty.
			this.baseType = baseType;
		}

		/************************************************************************/
		/* Date/Time events                                                     */
		/************************************************************************/

		private void edtp_KeyPress(object sender, KeyPressEventArgs e)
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
						OnEditEvent(this, new EditEventArgs(EditType.Cancel, Keys.Escape));
						e.Handled = true;
						break;
				}
			}
		}

		/************************************************************************/
		/* IValueEditor implementation                                              */
		/************************************************************************/

		#region IValueEditor Members

		public virtual Control Control { get { return edtp; } }

		/// <summary>
		/// Unlike the filter editor, this keeps the time part. For example, 1900-01-01 12:00 gives
		/// OADate 2.5, so Double2 mode returns 0.5.
		/// </summary>
		public virtual new object Value
		{
			get
			{
				if (edtp.Value != null)
				{
					switch (baseType)
					{
						case DataType.DateTime:
							return edtp.Value;

						case DataType.Double:
							return ((DateTime)edtp.Value).ToOADate();

						case DataType.Double2:
							return ((DateTime)edtp.Value).ToOADate() - 2.0;
					}
				}
				return null;
			}
			set
			{
				// Only null clears the date, and in the double modes value is unboxed as a double.
				if (value != null)
				{
					switch (baseType)
					{
						case DataType.DateTime:
							// Assigning a date leaves the empty state and restores the saved
							// format.
							edtp.Value = (DateTime)value;
							break;

						case DataType.Double:
							edtp.Value = DateTime.FromOADate((double)value);
							break;

						case DataType.Double2:
							edtp.Value = DateTime.FromOADate((double)value + 2.0);
							break;

						default:
							edtp.Value = DateTime.FromOADate(0.0);
							break;
					}
				}
				else
				{
					edtp.Value = null;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void BeginEdit()
		{
			// nothing to do
		}

		public event EditEvent OnEditEvent;

		#endregion
	}
}

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid
{
	/// <summary>
	/// Editor in a combobox form
	/// </summary>
	public class ComboEditor : IValueEditor
	{
		private ComboBox cb;

		private string outsideText = string.Empty;

		public ComboBox Combo { get { return cb; } }

		public ComboEditor(object[] value)
		{
			cb = new ComboBox();

			// DropDownList forbids free typing, so the selection can only come from the supplied
			// items.
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			cb.Items.AddRange(value);

			cb.PreviewKeyDown += new PreviewKeyDownEventHandler(cb_PreviewKeyDown);
			cb.SelectionChangeCommitted += new EventHandler(cb_SelectionChangeCommitted);
			cb.KeyPress += new KeyPressEventHandler(cb_KeyPress);
		}

		/************************************************************************/
		/* Combo events                                                         */
		/************************************************************************/

		private void cb_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Allow drop down of combo list unless cancelling or accepting selection
			if (e.KeyCode != Keys.Return && e.KeyCode != Keys.Escape)
			{
				// Any key other than Return or Escape opens the list, so arrows and letters browse
				// items instead of committing straight away.
				cb.DroppedDown = true;
			}
		}

		/// <summary>
		/// Fires only for a user pick, not for programmatic changes through Value, so setting a
		/// value never triggers an accept.
		/// </summary>
		private void cb_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Accept
			if (OnEditEvent != null)
			{
				OnEditEvent(this, new EditEventArgs(EditType.Accept));
			}
		}

		private void cb_KeyPress(object sender, KeyPressEventArgs e)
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
		/* IValueEditor implementation                                          */
		/************************************************************************/

		#region IValueEditor Members

		public Control Control { get { return cb; } }

		public object Value
		{
			get
			{
				// With no selection the text of the last value set is returned, which keeps a value
				// set from outside the item list.
				if (cb.SelectedIndex == -1)
				{
					return outsideText;
				}
				else
				{
					return cb.SelectedItem;
				}
			}
			set
			{
				cb.SelectedItem = value;
				// A null value shows as empty text.
				outsideText = (value != null) ? value.ToString() : string.Empty;
				// SelectedItem ignores a value that is not in the list; this check detects that
				// case and keeps the value as text instead.
				if (cb.SelectedItem != value)
				{
					cb.SelectedIndex = -1;
					cb.Text = outsideText;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginEdit()
		{
			// nothing to do
		}

		public event EditEvent OnEditEvent;

		#endregion
	}
}

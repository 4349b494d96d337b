/*
 * A borderless, auto-sized pop-up window that lists the visible tabs of a TabBarControl and
 * reports the one the user picks. Each time the form becomes visible, it rebuilds the list from
 * the control's items and preselects the current tab, so the list matches the tab state at that
 * moment. A pick from the inner list is turned back into its TabBarItem through the entry's Tag
 * and raised as OnStatementSelected.
 */
using System;
using System.Windows.Forms;

namespace DalnoVo.Controls
{
	internal class TabBarPopUpForm : Form
	{
		private TabBarControl control;
		private TabBarPopUpControl select;

		public delegate void StatementSelected(object sender, TabBarItem item);

		public event StatementSelected OnStatementSelected;

		public TabBarPopUpForm()
		{
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			FormBorderStyle = FormBorderStyle.None;
			Padding = new Padding(0);
			ShowIcon = false;
			ShowInTaskbar = false;
			// With manual placement, the caller must set Location before showing the form.
			StartPosition = FormStartPosition.Manual;

			select = new TabBarPopUpControl();
			select.AutoSize = true;
			Controls.Add(select);

			select.OnItemSelect += new TabBarPopUpControl.ItemSelect(select_OnItemSelect);
		}

		public TabBarPopUpForm(TabBarControl control) : this()
		{
			this.control = control;
		}

		private void Init()
		{
			select.Items.Clear();
			if(control != null)
			{
				for(int i = 0; i < control.Items.Count; i++)
				{
					if(control.Items[i].Visible)
					{
						TabBarPopUpControlItem item = new TabBarPopUpControlItem();
						item.Image = control.Items[i].Image;
						item.Modified = control.Items[i].Modified;
						item.Tag = control.Items[i];
						item.Text = control.Items[i].Text;
						item.ToolTipTitle = null;
						item.ToolTipText = control.Items[i].Text;
						select.Items.Add(item);
					}
				}
			}
		}

		private void Current()
		{
			// Stays -1 when there is no control or no selected tab, or when the selected tab is
			// hidden and so was left out by Init.
			int index = -1;
			if(control != null)
			{
				TabBarItem cur = control.SelectedItem;
				if(cur != null)
				{
					for(int i = 0; i < select.Items.Count; i++)
					{
						if(select.Items[i].Tag == cur)
						{
							index = i;
							break;
						}
					}
				}
			}
			select.SelectedIndex = index;
		}

		private void select_OnItemSelect(object sender, TabBarPopUpControlItem item)
		{
			if(item != null && OnStatementSelected != null)
			{
				// The Tag holds the tab item that Init copied from the control's Items.
				OnStatementSelected(this, (TabBarItem) item.Tag);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				select.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if(Visible)
			{
				Init();
				Current();
			}
			base.OnVisibleChanged(e);
		}
	}
}

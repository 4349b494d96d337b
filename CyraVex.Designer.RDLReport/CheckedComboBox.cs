/*
 * Replaces the combo box's own list with a ToolStripDropDown hosting a CheckedListBox. After each
 * change it writes the checked items, joined by ", ", into the box's text.
 */
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// A drop-down box whose list has check boxes; the text shows the checked items.
	/// </summary>
	public class CheckedComboBox : ComboBox
	{
		readonly CheckedListBox checkedListBox = new CheckedListBox { CheckOnClick = true, BorderStyle = System.Windows.Forms.BorderStyle.None };
		readonly ToolStripDropDown dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };

		public CheckedComboBox()
		{
			// A one-pixel native list keeps it out of the way of the hosted drop-down that
			// OnDropDown shows.
			DropDownHeight = 1;
			dropDown.Items.Add(new ToolStripControlHost(checkedListBox) { Padding = Padding.Empty, AutoSize = false });
			dropDown.Closed += (s, e) => UpdateText();
			// ItemCheck fires before the check state changes, so the text is rebuilt later, once
			// CheckedItems holds the new state.
			checkedListBox.ItemCheck += (s, e) => BeginInvoke((MethodInvoker)UpdateText);
		}

		public CheckedListBox CheckedListBox
		{
			get { return checkedListBox; }
		}

		protected override void OnDropDown(System.EventArgs e)
		{
			base.OnDropDown(e);
			checkedListBox.Width = Width;
			checkedListBox.Height = System.Math.Min(200, checkedListBox.PreferredHeight);
			dropDown.Items[0].Size = checkedListBox.Size;
			dropDown.Show(this, 0, Height);
		}

		void UpdateText()
		{
			string[] texts = new string[checkedListBox.CheckedItems.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = checkedListBox.CheckedItems[i].ToString();
			Text = string.Join(", ", texts);
		}
	}
}

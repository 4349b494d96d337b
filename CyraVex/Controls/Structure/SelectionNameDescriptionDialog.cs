/*
 * A small fixed-size dialog with a name box, a description box and the OK and Cancel buttons
 * shared with ContextSelectionDialog. The caller sets Name and Description before showing it and
 * reads them back after OK.
 */
using System.Windows.Forms;

namespace CyraVex.Controls.Structure
{
	/// <summary>
	/// Asks for the name and description of a data selection (OK keeps them).
	/// </summary>
	public class SelectionNameDescriptionDialog : Form
	{
		readonly TextBox name = new TextBox { Dock = DockStyle.Top };
		readonly TextBox description = new TextBox { Dock = DockStyle.Fill, Multiline = true };

		public SelectionNameDescriptionDialog()
		{
			Text = Resources.Text.GetLocal(typeof(SelectionNameDescriptionDialog).Assembly, "SelectionNameDescriptionDialog.Text");
			ClientSize = new System.Drawing.Size(320, 160);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			Controls.Add(description);
			Controls.Add(name);
			Controls.Add(ContextSelectionDialog.Buttons(this));
		}

		/// <summary>
		/// Hides Control.Name with new, so through a Form or Control reference, Name is the
		/// control's own name, not the text box.
		/// </summary>
		public new string Name
		{
			get { return name.Text; }
			set { name.Text = value; }
		}

		public string Description
		{
			get { return description.Text; }
			set { description.Text = value; }
		}
	}
}

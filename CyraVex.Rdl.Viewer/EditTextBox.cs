/*
 * A dialog for editing the text of a rendered text element. The constructor records the element's
 * current text and shows it twice: in a caption label next to the report element's name, and in a
 * right-aligned text box ready for editing. OK and Cancel are set as the form's accept and cancel
 * buttons, so Enter and Escape close it with the matching DialogResult. After the dialog closes,
 * the caller reads NewInput to get the edit.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Resources;
using CyraVex.Rdl.Render;

namespace CyraVex.Rdl.Viewer
{
	internal class EditTextBox : Form
	{
		private static Color defaultColor = Color.Black;
		private Label lblInput;
		private TextBox txtInput;
		private Label lblColor;
		private Button btnOK, btnCancel;

		private string oldValue;
		private Color oldColor;

		internal EditTextBox(CyraVex.Rdl.Render.TextElement element)
		{
			this.ShowIcon = false;
			this.MinimizeBox = this.MaximizeBox = false;
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(420, 126);
			// Minimum and maximum sizes share the current height, so the user can only resize the
			// form horizontally, from 400 to 1400 pixels wide. The text box is anchored left and
			// right, so it stretches with the form.
			this.MinimumSize = new Size(400, this.Size.Height);
			this.MaximumSize = new Size(1400, this.Size.Height);
			this.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "editCaption");
			lblInput = new Label();
			// The value is saved here so NewInput can later tell whether the user changed it.
			this.oldValue = element.Text;
			lblInput.Text = CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "editText", "(" + element.ReportElement.FindName() + " = " + oldValue + ")");
			lblInput.SetBounds(10, 16, 380, 20);
			this.Controls.Add(lblInput);

			#region Texto

			txtInput = new TextBox();
			txtInput.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			txtInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			txtInput.Font = new Font(txtInput.Font.FontFamily, 11);
			txtInput.SetBounds(12, 37, 390, 20);
			txtInput.Text = oldValue;
			this.Controls.Add(txtInput);
			#endregion

			#region Botones

			this.btnOK = new Button();
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Anchor = AnchorStyles.Right;
			this.btnOK.Text = CyraVex.Resources.Text.Get("OK");
			this.btnOK.SetBounds(210, 75, 95, 32);
			this.Controls.Add(btnOK);
			this.btnCancel = new Button();
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Anchor = AnchorStyles.Right;
			this.btnCancel.Text = CyraVex.Resources.Text.Get("Cancel");
			this.btnCancel.SetBounds(310, 75, 95, 32);
			this.Controls.Add(btnCancel);
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			#endregion
		}

		private void BtnColor_Click(object sender, EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = EditTextBox.defaultColor;
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				this.lblColor.BackColor = dlg.Color;
			}
			dlg.Dispose();
		}

		internal string NewInput
		{
			get
			{
				// Ordinal string comparison against the saved value. Unchanged text yields null,
				// so a caller can treat null as nothing to apply. A changed value is returned as
				// typed, even an empty string.
				if (this.oldValue != this.txtInput.Text)
				{
					return this.txtInput.Text;
				}
				return null;
			}
		}
	}
}

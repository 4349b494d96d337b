/*
 * Gives a designer property a modal multi-line text editor. When the property is edited, EditValue
 * builds a StringBox dialog, fills it with the current value and shows it. It returns the dialog's
 * text only when the dialog ends with OK; otherwise it returns the value it was given. The dialog
 * lays out its controls once in its constructor from its client size, and their anchors keep that
 * layout when the window is resized.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace CyraVex.Document.Template.Dashboard.Design
{
	public class StringEditor : UITypeEditor
	{
		#region Form classes

		internal class StringBox : Form
		{
			TextBox tb;
			Button bOk;
			Button bCancel;

			public StringBox()
			{
				tb = new TextBox();
				tb.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				tb.Multiline = true;
				this.Controls.Add(tb);
				
				bOk = new Button();
				bOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				bOk.Click += new EventHandler(bOk_Click);
				this.Controls.Add(bOk);

				bCancel = new Button();
				bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				this.Controls.Add(bCancel);

				// Makes Escape and the Cancel button close the dialog with DialogResult.Cancel.
				// EditValue then returns the original value.
				this.CancelButton = bCancel;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.ShowIcon = false;
				this.ShowInTaskbar = false;

				this.Size = new Size(644, 370);
				tb.Location = new Point(0, 0);
				// Leaves a strip under the text box for the buttons: the button height plus 20,
				// which is a 10-pixel margin above and below the button row.
				tb.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - bCancel.Height - 20);

				// Puts OK to the left of Cancel, with 10 pixels to the right edge and a 5-pixel
				// gap between the two buttons.
				bOk.Location = new Point(this.ClientSize.Width - bCancel.Width - bOk.Width - 10 - 5, this.ClientSize.Height - bOk.Height - 10);
				bCancel.Location = new Point(this.ClientSize.Width - bCancel.Width - 10, this.ClientSize.Height - bCancel.Height - 10);

				this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Design.TextEditor.Caption");
				bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Design.TextEditor.Ok");
				bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Design.TextEditor.Cancel");
			}

			void bOk_Click(object sender, EventArgs e)
			{
				// Setting DialogResult on a form shown with ShowDialog closes it, and ShowDialog
				// returns this value.
				this.DialogResult = DialogResult.OK;
			}

			public void SetText(string s)
			{
				tb.Text = s;
			}

			public string GetText()
			{
				return tb.Text;
			}
		}

		#endregion

		#region UITypeEditor Members

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			StringBox sb = new StringBox();

			// A null value passes the cast. A non-string value throws InvalidCastException before
			// the dialog opens.
			sb.SetText((string)value);
			if (sb.ShowDialog() == DialogResult.OK)
				return sb.GetText();
			else
				return value;
		}

		#endregion
	}
}

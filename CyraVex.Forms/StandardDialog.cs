/*
 * Base form for dialogs. The constructor builds a bottom-docked panel with a 3D separator line and
 * an OK/Cancel pair anchored to its right, makes the pair the AcceptButton and CancelButton, and
 * fixes the border. OnLoad calls the virtual Localize before the base load, so every subclass's
 * texts are set before the form first shows.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Forms
{
	/// <summary>
	/// Base of the program's dialogs: OK and Cancel at the bottom right (pnlButtons), under a
	/// separator line, in the bottom panel pnlDown. Subclasses put their controls above it and set
	/// their texts in Localize, which runs when the dialog loads.
	/// </summary>
	public class StandardDialog : Form, ILocalizable
	{
		protected Panel pnlDown;
		protected Label lblSeparator;
		protected Panel pnlButtons;
		protected Button btnOK;
		protected Button btnCancel;

		public StandardDialog()
		{
			this.pnlDown = new Panel();
			this.lblSeparator = new Label();
			this.pnlButtons = new Panel();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.pnlDown.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();

			// A button's DialogResult closes a modal dialog with that result, and subclasses read
			// it in OnFormClosing.
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(3, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 0;

			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(84, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 1;

			this.lblSeparator.BorderStyle = BorderStyle.Fixed3D;
			this.lblSeparator.Dock = DockStyle.Top;
			this.lblSeparator.Name = "lblSeparator";
			this.lblSeparator.Size = new Size(300, 2);

			// Anchored top-right, the button panel stays by the right edge when a subclass resizes
			// the form: its 137 + 163 = 300 matches the starting width.
			this.pnlButtons.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Location = new Point(137, 2);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new Size(163, 37);

			this.pnlDown.Controls.Add(this.pnlButtons);
			this.pnlDown.Controls.Add(this.lblSeparator);
			this.pnlDown.Dock = DockStyle.Bottom;
			this.pnlDown.Name = "pnlDown";
			this.pnlDown.Size = new Size(300, 39);

			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(300, 200);
			// pnlDown joins the form before any subclass control, so a subclass's Fill-docked
			// control that is brought to front fills the space above it.
			this.Controls.Add(this.pnlDown);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.pnlDown.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			// Localize runs before base.OnLoad, so Load event handlers already see the localized
			// texts.
			Localize();
			base.OnLoad(e);
		}

		public virtual void Localize()
		{
			this.btnOK.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Ok");
			this.btnCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Cancel");
		}
	}
}

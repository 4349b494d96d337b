/*
 * Shows a modal spin box limited to the given range and returns either the chosen whole number or
 * a caller-chosen fallback.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Asks for one whole number within a range.
	/// </summary>
	public class AskForNumberForm : Form
	{
		readonly NumericUpDown number = new NumericUpDown();

		/// <summary>
		/// Private; callers go through Ask.
		/// </summary>
		AskForNumberForm(int value, int minimum, int maximum, string caption, string label)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(260, 90);
			Controls.Add(new Label { Text = label, Location = new Point(10, 14), AutoSize = true });
			number.Minimum = minimum;
			number.Maximum = maximum;
			// Set after the range. NumericUpDown throws when the value lies outside it, so Ask(0,
			// 12, 1, 10, …) fails here.
			number.Value = value;
			number.Location = new Point(160, 10);
			number.Width = 90;
			Controls.Add(number);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, 55) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 55) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// The number chosen, or cancelValue when the dialog is cancelled.
		/// </summary>
		public static int Ask(int cancelValue, int value, int minimum, int maximum, string caption, string label)
		{
			using (AskForNumberForm form = new AskForNumberForm(value, minimum, maximum, caption, label))
				return form.ShowDialog() == DialogResult.OK ? (int)form.number.Value : cancelValue;
		}
	}
}

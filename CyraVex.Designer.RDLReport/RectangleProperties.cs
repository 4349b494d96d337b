/*
 * Edits a rectangle's name, tooltip, page breaks and initial hidden state in a fixed dialog. The
 * constructor builds the controls and then loads them from the item. OK normalizes the name and
 * refuses it when empty or taken; otherwise it renames references, writes every field back and
 * closes. A refused name returns before anything changes, so the item stays as it was.
 */
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;
using RdlRectangle = CyraVex.Document.Template.RDLReport.Rectangle;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Edits a rectangle: name, tooltip, page breaks and whether it starts hidden. OK writes the
	/// values back; a name already used in the report is refused.
	/// </summary>
	public class RectangleProperties : Form
	{
		/// <summary>
		/// RdlRectangle is the document's rectangle type, aliased because System.Drawing also has a
		/// Rectangle.
		/// </summary>
		readonly RdlRectangle item;
		readonly ReportLayout reportLayout;
		readonly TextBox tbName = new TextBox();
		readonly TextBox tbToolTip = new TextBox();
		readonly CheckBox cbBreakBefore = new CheckBox { Text = "Page break before" };
		readonly CheckBox cbBreakAfter = new CheckBox { Text = "Page break after" };
		readonly CheckBox cbHidden = new CheckBox { Text = "Hidden" };

		public RectangleProperties(RdlRectangle item, ReportLayout reportLayout, string dataSetName, BaseElement parent)
		{
			this.item = item;
			this.reportLayout = reportLayout;
			Text = "Rectangle properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(330, 190);

			Controls.Add(new Label { Text = "Name:", Location = new Point(10, 13), AutoSize = true });
			tbName.SetBounds(90, 10, 230, 20);
			Controls.Add(new Label { Text = "ToolTip:", Location = new Point(10, 41), AutoSize = true });
			tbToolTip.SetBounds(90, 38, 230, 20);
			cbBreakBefore.SetBounds(10, 66, 200, 20);
			cbBreakAfter.SetBounds(10, 88, 200, 20);
			cbHidden.SetBounds(10, 110, 200, 20);
			Controls.AddRange(new Control[] { tbName, tbToolTip, cbBreakBefore, cbBreakAfter, cbHidden });
			Button ok = new Button { Text = "OK", Location = new Point(164, 155) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 155) };
			ok.Click += Ok_Click;
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;

			tbName.Text = item.Name;
			tbToolTip.Text = item.ToolTip;
			cbBreakBefore.Checked = item.PageBreakAtStart;
			cbBreakAfter.Checked = item.PageBreakAtEnd;
			// A missing Visibility counts as shown.
			cbHidden.Checked = item.Visibility != null && item.Visibility.Hidden;
		}

		void Ok_Click(object sender, System.EventArgs e)
		{
			// Uniqueness is checked on the normalized name, the same one that is stored.
			string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbName.Text, true);
			if (string.IsNullOrEmpty(name) || !reportLayout.Document.CheckReportItemNameIsUnique(name, item))
			{
				MessageBox.Show(this, "The name is empty or already used.", Text);
				return;
			}
			// References are renamed while item.Name still holds the old name, so this must come
			// before the assignment below; an unchanged name skips it.
			if (name != item.Name)
				reportLayout.Document.UpdateTextboxReferences(item.Name, name);
			item.Name = name;
			item.ToolTip = tbToolTip.Text;
			item.PageBreakAtStart = cbBreakBefore.Checked;
			item.PageBreakAtEnd = cbBreakAfter.Checked;
			// After OK the item always has a Visibility, even when Hidden is left unchecked.
			if (item.Visibility == null)
				item.Visibility = new CyraVex.Document.Template.RDLReport.Visibility();
			item.Visibility.Hidden = cbHidden.Checked;
			DialogResult = DialogResult.OK;
		}
	}
}

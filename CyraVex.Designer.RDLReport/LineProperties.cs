/*
 * Edits a line's name in a fixed dialog and opens the shared style dialog for its border settings.
 * The name is normalized, then checked to be non-empty and unique in the document before it is
 * written to the element. A refused name leaves the dialog open so it can be corrected.
 */
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport.Element;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Edits a line: its name, and its colour, width and dash through the style dialog's border
	/// page. OK writes the name back; a name already used in the report is refused.
	/// </summary>
	public class LineProperties : Form
	{
		readonly LineElement element;
		readonly ReportLayout reportLayout;
		readonly TextBox tbName = new TextBox();

		public LineProperties(LineElement element, ReportLayout reportLayout)
		{
			this.element = element;
			this.reportLayout = reportLayout;
			Text = "Line properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(330, 100);

			Controls.Add(new Label { Text = "Name:", Location = new Point(10, 13), AutoSize = true });
			tbName.SetBounds(90, 10, 230, 20);
			tbName.Text = element.Item.Name;
			Controls.Add(tbName);
			Button style = new Button { Text = "Line...", Location = new Point(90, 38) };
			style.Click += Style_Click;
			Controls.Add(style);
			Button ok = new Button { Text = "OK", Location = new Point(164, 68) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 68) };
			ok.Click += Ok_Click;
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		void Style_Click(object sender, System.EventArgs e)
		{
			// The style dialog gets the item's own Style object and shows only the border page
			// without margins; its result is not checked here.
			using (StyleProperties dialog = new StyleProperties(element.Item.Style, StylePropertiesTabsEn.Border | StylePropertiesTabsEn.WithoutMargins, reportLayout, element.DataSetName))
				dialog.ShowDialog(this);
		}

		void Ok_Click(object sender, System.EventArgs e)
		{
			// The check and the stored name both use the normalized text, not what was typed.
			string name = ReportDocumentLayout.Simple_CLS_Compliant_Normalizator(tbName.Text, true);
			if (string.IsNullOrEmpty(name) || !reportLayout.Document.CheckReportItemNameIsUnique(name, element.Item))
			{
				MessageBox.Show(this, "The name is empty or already used.", Text);
				return;
			}
			// Only the name is written here, and it is set through the element rather than its
			// item.
			element.Name = name;
			DialogResult = DialogResult.OK;
		}
	}
}

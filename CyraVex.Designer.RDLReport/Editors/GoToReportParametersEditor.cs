/*
 * Shows a drill-through's parameters in a grid whose name column offers only the target report's
 * parameter names, with each value converted to display text for the data set. Parameters whose
 * names the target lacks are left out of the grid. OK clears the given collection and rebuilds it
 * from the grid rows, turning the texts back into values, so the parameters left out are dropped.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Document.Template.RDLReport;

namespace CyraVex.Designer.RDLReport.Editors
{
	/// <summary>
	/// The parameters a drill-through passes to the target report: the target's parameter names
	/// and the expression for each (shown in display text). OK rewrites the collection given.
	/// </summary>
	public class GoToReportParametersEditor : Form
	{
		readonly ParameterCollection parameters;
		readonly ReportLayout reportLayout;
		readonly string dataSetText;
		readonly DataGridView grid = new DataGridView();

		public GoToReportParametersEditor(ParameterCollection parameters, List<string> reportParameterNames, ReportLayout reportLayout, string dataSetName)
		{
			this.parameters = parameters;
			this.reportLayout = reportLayout;
			// Both value conversions take this display form of the data set name.
			dataSetText = reportLayout.Document.ConvertDataSetName2Text(dataSetName);
			Text = "Report parameters";
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(460, 260);

			DataGridViewComboBoxColumn name = new DataGridViewComboBoxColumn { HeaderText = "Parameter", Width = 160 };
			name.Items.AddRange(reportParameterNames.ToArray());
			grid.Columns.Add(name);
			grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Value", Width = 240 });
			grid.SetBounds(10, 10, 440, 205);
			Controls.Add(grid);
			if (parameters != null)
				foreach (Parameter p in parameters)
					if (reportParameterNames.Contains(p.Name))
						grid.Rows.Add(p.Name, reportLayout.Document.ConvertValues2Texts(dataSetText, p.Value));

			Button ok = new Button { Text = "OK", Location = new Point(294, 225) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(375, 225) };
			ok.Click += Ok_Click;
			Controls.Add(ok);
			Controls.Add(cancel);
			CancelButton = cancel;
		}

		void Ok_Click(object sender, System.EventArgs e)
		{
			if (parameters != null)
			{
				parameters.Clear();
				foreach (DataGridViewRow row in grid.Rows)
					if (!row.IsNewRow && row.Cells[0].Value != null)
						parameters.Add(new Parameter((string)row.Cells[0].Value, reportLayout.Document.ConvertTexts2Values(dataSetText, (string)row.Cells[1].Value)));
			}
			// Set only here, after the rewrite, since the OK button has no DialogResult of its
			// own.
			DialogResult = DialogResult.OK;
		}
	}
}

using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Window of the report preview through Microsoft's viewer (a stand-in here, which says it is
	/// not available).
	/// </summary>
	public class PreviewForm : Form
	{
		readonly ReportViewer reportViewer = new ReportViewer();

		public PreviewForm(ReportDocumentLayout document)
		{
			Text = document.document != null ? document.document.Name : string.Empty;
			Width = 800;
			Height = 600;
			reportViewer.Dock = DockStyle.Fill;
			Controls.Add(reportViewer);
		}

		public ReportViewer ReportViewer
		{
			get { return reportViewer; }
		}
	}
}

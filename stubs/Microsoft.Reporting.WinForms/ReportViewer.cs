// Stand-in for Microsoft's ReportViewer (Microsoft.Reporting.WinForms), which can't be had here.
// Only the members the program calls. The viewer shows that it is not available; the report's own
// preview (CyraVex.Rdl engine and viewer) does the preview.
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
	public class ReportViewer : UserControl
	{
		public const string NotAvailable = "Microsoft Report Viewer is not available.";

		LocalReport localReport = new LocalReport();

		public ReportViewer()
		{
			Controls.Add(new Label { Text = NotAvailable, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
		}

		public LocalReport LocalReport
		{
			get { return localReport; }
		}

		public void Clear()
		{
		}

		public void Reset()
		{
			localReport = new LocalReport();
		}

		public void RefreshReport()
		{
		}
	}

	public class LocalReport
	{
		readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();

		public ReportDataSourceCollection DataSources
		{
			get { return dataSources; }
		}

		public void LoadReportDefinition(Stream report)
		{
		}
	}

	public class ReportDataSourceCollection : Collection<ReportDataSource>
	{
	}

	public class ReportDataSource
	{
		public ReportDataSource(string name, object dataSourceValue)
		{
			Name = name;
			Value = dataSourceValue;
		}

		public string Name { get; set; }

		public object Value { get; set; }
	}
}

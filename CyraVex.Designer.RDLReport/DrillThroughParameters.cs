using Microsoft.Reporting.WinForms;

namespace CyraVex.Designer.RDLReport
{
	/// <summary>
	/// Contains details about a drill through
	/// </summary>
	public class DrillThroughParameters
	{
		private LocalReport localReport;
		private ReportDocumentLayout reportDocumentLayout;

		/// <summary>
		/// The LocalReport containing the drillout
		/// </summary>
		public LocalReport LocalReport
		{
			get { return localReport; }
		}

		/// <summary>
		/// The reportLayout containing the drillout
		/// </summary>
		public ReportDocumentLayout ReportDocumentLayout
		{
			get { return reportDocumentLayout; }
		}

		/// <summary>
		/// Both values are stored as given, without null checks, and cannot change afterwards.
		/// </summary>
		public DrillThroughParameters(LocalReport localReport, ReportDocumentLayout reportDocumentLayout)
		{
			this.localReport = localReport;
			this.reportDocumentLayout = reportDocumentLayout;
		}
	}
}

// Stand-in for Microsoft's ReportViewer (Microsoft.Reporting.WinForms), which can't be had here.
// Only the members the program calls. The viewer shows that it is not available; the report's own
// preview (CyraVex.Rdl engine and viewer) does the preview.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security;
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

		public ProcessingMode ProcessingMode { get; set; }

		public bool ShowToolBar { get; set; }

		public IReportViewerMessages Messages { get; set; }

		/// <summary>
		/// Raised by RefreshReport; what is rendered is the "not available" text.
		/// </summary>
		public event RenderingCompleteEventHandler RenderingComplete;

		// Raised by Microsoft's renderer for links in a report; the stand-in shows none.
		public event BackEventHandler Back { add { } remove { } }
		public event DrillthroughEventHandler Drillthrough { add { } remove { } }

		/// <summary>
		/// Clear does nothing here, whereas Microsoft's control clears the report it shows.
		/// </summary>
		public void Clear()
		{
		}

		public void Reset()
		{
			localReport = new LocalReport();
		}

		public void RefreshReport()
		{
			if (RenderingComplete != null)
				RenderingComplete(this, new RenderingCompleteEventArgs());
		}
	}

	public class LocalReport
	{
		readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();

		public ReportDataSourceCollection DataSources
		{
			get { return dataSources; }
		}

		public bool EnableHyperlinks { get; set; }

		public bool EnableExternalImages { get; set; }

		/// <summary>
		/// The stream is ignored in this stub, whereas Microsoft's LocalReport reads the report
		/// definition from it.
		/// </summary>
		public void LoadReportDefinition(Stream report)
		{
		}

		/// <summary>
		/// Parameters are dropped here, so GetParameters never returns them, whereas Microsoft's
		/// LocalReport keeps them for processing.
		/// </summary>
		public void SetParameters(ReportParameter parameter)
		{
		}

		public void SetParameters(IEnumerable<ReportParameter> parameters)
		{
		}

		/// <summary>
		/// This stub always returns an empty collection, whereas Microsoft's LocalReport lists the
		/// parameters of the loaded definition.
		/// </summary>
		public ReportParameterInfoCollection GetParameters()
		{
			return new ReportParameterInfoCollection();
		}

		public void SetBasePermissionsForSandboxAppDomain(PermissionSet permissions)
		{
		}

		public void Dispose()
		{
		}

		public void ExecuteReportInSandboxAppDomain()
		{
		}
	}

	public enum ProcessingMode
	{
		Local,
		Remote
	}

	public enum ParameterDataType
	{
		Boolean,
		DateTime,
		Integer,
		Float,
		String
	}

	public interface IReportViewerMessages
	{
	}

	public class ReportParameter
	{
		public ReportParameter(string name, string value)
		{
			Name = name;
			Values = new List<string> { value };
			Visible = true;
		}

		public ReportParameter(string name, string[] values)
		{
			Name = name;
			Values = new List<string>(values);
			Visible = true;
		}

		public string Name { get; set; }

		public List<string> Values { get; private set; }

		public bool Visible { get; set; }
	}

	public class ReportParameterInfo
	{
		public string Name { get; set; }

		public ParameterDataType DataType { get; set; }

		public List<string> Values { get; private set; } = new List<string>();
	}

	public class ReportParameterInfoCollection : ReadOnlyCollection<ReportParameterInfo>
	{
		public ReportParameterInfoCollection()
			: base(new List<ReportParameterInfo>())
		{
		}

		public ReportParameterInfo this[string name]
		{
			get
			{
				foreach (ReportParameterInfo info in this)
					if (info.Name == name)
						return info;
				return null;
			}
		}
	}

	public delegate void RenderingCompleteEventHandler(object sender, RenderingCompleteEventArgs e);
	public delegate void BackEventHandler(object sender, BackEventArgs e);
	public delegate void DrillthroughEventHandler(object sender, DrillthroughEventArgs e);

	public class RenderingCompleteEventArgs : EventArgs
	{
	}

	public class BackEventArgs : EventArgs
	{
		public LocalReport ParentReport { get; set; }
	}

	public class DrillthroughEventArgs : EventArgs
	{
		public object Report { get; set; }

		public string ReportPath { get; set; }

		public bool Cancel { get; set; }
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

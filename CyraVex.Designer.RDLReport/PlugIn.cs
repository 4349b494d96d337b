/*
 * Registers the RDL report designer by declaring the RDL report template as both the handled and
 * openable document type, naming ReportLayout and ReportTemplateBox as the layout and box types,
 * and requesting static box binding.
 */
using System;
using CyraVex.Objects;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.RDLReportLayout;

namespace CyraVex.Designer.RDLReport
{
	public class PlugIn : IPlugIn
	{
		#region IPlugIn Member

		public CyraVexDocument.DocumentType[] Type
		{
			// Each call builds a fresh array, so a caller changing its contents does not affect
			// later reads.
			get
			{
				return new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.RDLReportTemplate };
			}
		}

		public CyraVexDocument.DocumentType[] OpenType
		{
			get
			{
				return new CyraVexDocument.DocumentType[] { CyraVexDocument.DocumentType.RDLReportTemplate };
			}
		}

		public Type LayoutType
		{
			get { return typeof(ReportLayout); }
		}

		public Type BoxType
		{
			get { return typeof(ReportTemplateBox); }
		}

		public BindingType BoxBindingType
		{
			get { return BindingType.Static; }
		}

		/// <summary>
		/// The context argument is ignored, since no setup is done here.
		/// </summary>
		public void Init(IPlugInContext context)
		{

		}

		#endregion
	}
}

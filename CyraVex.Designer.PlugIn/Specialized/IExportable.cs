/*
 * An exporter reports whether it is enabled, which document types it handles, and whether Export
 * succeeded.
 */
using CyraVex.Objects;

namespace CyraVex.Designer.PlugIn.Specialized
{
	public interface IExportable
	{
        bool Enabled { get; }
        CyraVexDocument.DocumentType[] Type { get; }
		
		bool Export(CyraVexDocument document);
	}
}

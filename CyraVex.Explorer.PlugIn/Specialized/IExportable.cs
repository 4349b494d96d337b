/*
 * Contract for exporting a document: Enabled reports availability, Type lists handled document
 * types, and Export takes a document and returns a bool.
 */
using System;
using CyraVex.Objects;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CyraVex.Explorer.PlugIn.Specialized
{
	public interface IExportable
	{
		bool Enabled { get; }
        CyraVexDocument.DocumentType[] Type { get; }
        bool Export(CyraVex.Objects.CyraVexDocument document);
	}
}

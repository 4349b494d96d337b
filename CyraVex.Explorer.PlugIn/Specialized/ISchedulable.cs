/*
 * Contract for scheduling documents: Enabled reports availability, Type lists supported document
 * types, and Schedule takes a document type plus a document and returns a bool.
 */
using System;
using CyraVex.Objects;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;


namespace CyraVex.Explorer.PlugIn.Specialized
{
    /// <summary>
	/// indicates the layout can perform scheduling
	/// </summary>
	public interface ISchedulable
	{
		bool Enabled { get; }
		CyraVexDocument.DocumentType[] Type { get; }
		bool Schedule(CyraVexDocument.DocumentType type, CyraVexDocument document);
    }
}

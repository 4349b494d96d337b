/*
 * Contract for printing: Enabled reports availability, and PrintPage receives a PrintPageArgs
 * carrying the page's Graphics and bounds.
 */
using CyraVex.Objects;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CyraVex.Explorer.PlugIn.Specialized
{
	public interface IPrintable
	{
		bool Enabled { get; }
		void PrintPage(PrintPageArgs a);
	}
}

using CyraVex.Objects;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CyraVex.Explorer.PlugIn.Specialized
{
    /// <summary>
	/// standard import interface.  When plug ins support import operations this is the interface
	/// </summary>
	public interface IData
	{
		/// <summary>
		/// Import entry point; the meaning of the returned int is left to the implementer.
		/// </summary>
		int Accept();
	}
}

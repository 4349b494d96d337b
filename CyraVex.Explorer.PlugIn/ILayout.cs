using System.Windows.Forms;
using CyraVex.Objects;

namespace CyraVex.Explorer.PlugIn
{
    public interface ILayout
    {
		/// <summary>
		/// Setter only, so a layout must keep its own reference to call back into the host window.
		/// </summary>
		ILoopBack LoopBack { set; }//mutually defined.  Sets the loopback interface.  Should be called when class is initialized
        void Open(CyraVexDocument d);
		void Open(CyraVexDocument d, object[] args);
		void Close();
        /// <summary>
        /// Setter only; the host pushes activation state and a layout cannot report it back.
        /// </summary>
        bool Active { set; }
		ToolStrip CustomStrip { get; }
    }
}

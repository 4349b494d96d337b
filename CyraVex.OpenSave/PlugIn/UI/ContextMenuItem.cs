/*
 * Plug-in menu entry: its strip item plus a callback run before opening.
 */
using System.Windows.Forms;

namespace CyraVex.OpenSave.PlugIn.UI
{
    public interface ContextMenuItem
    {
        ToolStripItem Item { get; }

        void OnOpen();
    }
}

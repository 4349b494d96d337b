/*
 * Lets a plug-in add a menu tool, register a box, layout and text together, and select a layout.
 */
using System.Windows.Forms;

namespace CyraVex.Designer.PlugIn
{
	public interface IPlugInContext
	{
        void AddCustomTool(ToolStripMenuItem item);
        void AddLayout(IBox box, ILayout layout, IText text);

        void SetLayout(ILayout layout); 
	}
}

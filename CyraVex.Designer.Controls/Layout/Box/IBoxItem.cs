/*
 * One entry in a box: icon, name, optional tooltip, and the object dragged out.
 */
using System.Drawing;

namespace CyraVex.Designer.Controls.Layout.Box
{
    public interface IBoxItem
    {
        Image Image { get; }

        CyraVex.Designer.Controls.Lang.IString Name { get; }

        CyraVex.Designer.Controls.Lang.IString ToolTip { get; }

        object GetDropElement();
    }
}

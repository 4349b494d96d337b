/*
 * A collapsible group of box items with a display name, an optional tooltip and an open flag that
 * Box toggles on click.
 */
using System.Collections.Generic;

namespace CyraVex.Designer.Controls.Layout.Box
{
    public interface IBoxCategory
    {
        List<IBoxItem> Items { get; }

        CyraVex.Designer.Controls.Lang.IString Name { get; }

        bool Opened { get; set; }

        CyraVex.Designer.Controls.Lang.IString ToolTip { get; }
    }
}

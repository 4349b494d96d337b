using System;
using CyraVex.Objects;

namespace CyraVex.Explorer.PlugIn
{
    /// <summary>
    /// Type lists document types and LayoutType names the layout class built for them.
    /// </summary>
    public interface IPlugIn
    {
        /// <summary>
        /// execution engine determines which doc types can be built from a plug in
        /// </summary>
        CyraVexDocument.DocumentType[] Type { get; }
        /// <summary>
        /// determines what type of layout is loaded with this plugin
        /// </summary>
        Type LayoutType { get; }

        /// <summary>
        /// Tells the host how to present the layout, as a tab, dialog, bar or browser.
        /// </summary>
        LayoutStyle LayoutStyle { get; }
    }
}

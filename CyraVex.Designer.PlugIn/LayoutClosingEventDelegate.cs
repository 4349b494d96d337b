/*
 * Handler signature receiving LayoutClosingArgs, whose Abort flag the handler may set.
 */
namespace CyraVex.Designer.PlugIn
{
    public delegate void LayoutBeginClosing(LayoutClosingArgs arg);
}

/*
 * Presentation styles an IPlugIn reports through its LayoutStyle property.
 */
namespace CyraVex.Explorer.PlugIn
{
    public enum LayoutStyle
    {
        Tab,
        Dialog,
        Bar,
		Browser
    }
}

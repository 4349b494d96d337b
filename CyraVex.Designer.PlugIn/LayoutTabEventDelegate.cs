/*
 * Handler signature taking LayoutTabClickArgs; it returns nothing and carries no sender.
 */
namespace CyraVex.Designer.PlugIn
{
    public delegate void LayoutTabClick(LayoutTabClickArgs arg);
}

/*
 * Supplies the objects to show when this element is selected.
 */
namespace CyraVex.Designer.Controls.Layout
{
    public interface IPropertyElement
    {
        object[] GetSelectedObjects();
    }
}

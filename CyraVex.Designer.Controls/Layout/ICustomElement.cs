/*
 * An element that also receives mouse and drag-and-drop callbacks on top of the painting and state
 * contract of IElement.
 */
namespace CyraVex.Designer.Controls.Layout
{
    public interface ICustomElement : IElement
    {
        void OnMouseDown(object sender, MouseArgs e);

        void OnMouseUp(object sender, MouseArgs e);

        void OnMouseMove(object sender, MouseArgs e);

        void OnMouseEnter(object sender, MouseArgs e);

        void OnMouseLeave(object sender, MouseArgs e);

        void OnDragOver(object sender, DragArgs e);

        void OnDragDrop(object sender, DragArgs e);
    }
}

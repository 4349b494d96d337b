namespace CyraVex.Designer.Controls.Layout
{
    /// <summary>
    /// What a layout hands each of its elements (see CoreLayout.GetElementContext); layouts give
    /// their own implementation.
    /// </summary>
    public interface IElementContext
    {
    }
}

/*
 * Wraps another IDragCubeElement and forwards Refresh and the three list properties to it; IsMe
 * compares by reference against the wrapped element, not against the wrapper.
 */
using System.Collections.Generic;

namespace CyraVex.Controls.Cube
{
  internal class DragCubeElement : IDragCubeElement
  {
    private IDragCubeElement element;

    internal DragCubeElement(IDragCubeElement element)
    {
      this.element = element;
    }

    public bool IsMe(IDragCubeElement element)
    {
      return (element == this.element);
    }

    public void Refresh()
    {
      this.element.Refresh();
    }

    public List<int> ListElements
    {
      get { return this.element.ListElements; }
    }

    public List<int> SelectedElements
    {
      get { return this.element.SelectedElements; }
    }

    public List<CubeColumn> CubeColumns
    {
      get { return this.element.CubeColumns; }
    }
  }
}

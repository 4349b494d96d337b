/*
 * Records the state at the start of a drag: start point, dragged elements, clicked element and
 * transform type.
 */
using System.Collections.Generic;
using CyraVex.Designer.Controls.Layout;
using System.Drawing;

namespace CyraVex.Designer.RDLReport.Element {
	public class DragDropProperties {

		public List<Rectangle> StartingBounds;

		public Point StartingPoint;

		public List<BaseElement> DraggedElements;

		public BaseElement ClickedElement;

		public TransformType TransformType;

		public DragDropProperties(Point startingPoint, List<BaseElement> draggedElements, BaseElement clickedElement, TransformType transformType) {
			this.StartingPoint = startingPoint;
			this.DraggedElements = draggedElements;
			this.TransformType = transformType;
			this.ClickedElement = clickedElement;
			// Holds each dragged element's bounds at the start, in the same order as
			// DraggedElements. It stays empty when the list is null.
			this.StartingBounds = new List<Rectangle>();
			if (draggedElements != null) {
				foreach (BaseElement be in draggedElements)
					this.StartingBounds.Add(be.Bounds);
			}
		}
	}
}

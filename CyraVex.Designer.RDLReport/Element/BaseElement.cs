/*
 * Defines the abstract base for report designer elements: each one wraps a ReportItem, keeps a
 * tree of child elements, and turns mouse, keyboard and drag-and-drop events into selection
 * changes, moves, resizes and context menus for its children. Events arrive in the parent's pixel
 * coordinates. GetMouseArgs or GetDragDropEventArgs translate them before the hit child gets them,
 * and that child may set Handled to stop this level's own handling. A drag starts in OnMouseDown
 * by storing the static DragDropProperties, is applied on every OnMouseMove from the bounds saved
 * at the start, and ends in OnMouseUp, which grows parents and clears that static state. Positions
 * and sizes live in the ReportItem as units and are converted to pixels through the ReportLayout
 * reached via Context, so most members need Context set first. Copy, cut and paste use a static
 * clipboard shared by all elements, and paste clones each element again by writing its item as RDL
 * XML and reading it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Designer.RDLReport.TypeConverters;
using CyraVex.Designer.RDLReport.Types;
using CyraVex.Designer.Shared.Layout;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using CoreColor = System.Drawing.Color;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport.Element
{
	/// <summary>
	/// Base of all report designer elements. Handles selection, dragging, resizing and painting of child elements.
	/// </summary>
	[TypeConverter(typeof(SimpleTypeConverter))]
	public abstract class BaseElement : ICustomElement, IElement, IPropertyElement, ISimplePropertyComboItem, IDisposable
	{
		/******************************************** PUBLIC CONSTANT *********************************************/

		private const string RESOURCES_KEY = "CyraVex.Designer.RDLReport.Box.Element.";

		/******************************************** PUBLIC STATIC FIELD *****************************************/

		private static DragDropProperties dragDropProperties;

		/// <summary>
		/// Drag state shared by every element. In this class it is set by OnMouseDown when a child
		/// is grabbed, read by OnMouseMove to move or resize DraggedElements, and reset to null at
		/// the end of OnMouseUp.
		/// </summary>
		[Browsable(false)]
		public static DragDropProperties DragDropProperties
		{
			get
			{
				return dragDropProperties;
			}
			set
			{
				dragDropProperties = value;
			}
		}

		#region pole - metoda - user control - mouse events

		#region OnMouseDown

		/// <summary>
		/// Receives a press in the parent's coordinates and finds the child under the pointer. That
		/// child may handle the press itself; otherwise this level updates the selection and
		/// records which elements a following drag will move or resize.
		/// </summary>
		public virtual void OnMouseDown(object sender, MouseArgs e)
		{
			// Presses outside this element's own bounds are left alone.
			if (!Bounds.Contains(new Point(e.X, e.Y)))
			{
				return;
			}

			// When the sender is a layout with visible scrollbars, presses in a scrollbar band are
			// ignored. With only the horizontal bar visible the test is the bar's vertical range,
			// with only the vertical bar its horizontal range, and with both visible the point
			// must lie in both ranges.
			if (sender is CustomLayoutBase)
			{
				var customLayoutBase = sender as CustomLayoutBase;
				Point position = customLayoutBase .PointToClient(e.Screen) ;
				if ( customLayoutBase .HScroll.Visible || customLayoutBase .VScroll.Visible)
				{
					bool onlyBody = true;
					if ( customLayoutBase .HScroll.Visible)
						onlyBody &=  customLayoutBase .HScroll.Top < position.Y && position.Y <  customLayoutBase .HScroll.Bottom ;
					if ( customLayoutBase .VScroll.Visible)
						onlyBody &=  customLayoutBase .VScroll.Left < position.X && position.X <  customLayoutBase .VScroll.Right ;
					if (onlyBody)
						return;
				}
			}

			// Left click selects and Ctrl+left toggles. Right click selects only an unselected
			// element and Ctrl+right adds. Any other button ends the method here.
			SelectionModeEnum selectionMode = SelectionModeEnum.Empty;
			var modifieKeys = System.Windows.Forms.Control.ModifierKeys;
			bool containsControlKey = (modifieKeys & Keys.Control) == Keys.Control;
			if (e.Button == MouseButtons.Left)
			{
				if (containsControlKey)
				{
					selectionMode = SelectionModeEnum.ChangeSelection;
				}
				else
				{
					selectionMode = SelectionModeEnum.Select;
				}
			}

			if (e.Button == MouseButtons.Right)
			{
				if (containsControlKey)
				{
					selectionMode = SelectionModeEnum.AddSelection;
				}
				else
				{
					selectionMode = SelectionModeEnum.LiveOrSelectNew;
				}
			}

			if (selectionMode == SelectionModeEnum.Empty)
			{
				return;
			}

			// Child bounds are in this element's local pixels, so the point is shifted by this
			// element's Left and Top first.
			MouseArgs clickArgs = GetMouseArgs(e);
			BaseElement clickedElement = null;
			BaseElement transformedElement = null;
			TransformType transform = TransformType.None;
			// Every child is tested. A later hit replaces an earlier one unless the earlier hit is
			// a resize handle and the later one only a Move, so handles win over bodies, and among
			// equal hits the last child in Childs wins.
			for (int i = 0; i < childs.Count; i++)
			{
				BaseElement element = childs[i];
				TransformType elementTransform = GetTransformTypeForElement(clickArgs, element);
				if (elementTransform != TransformType.None)
				{
					if (transform == TransformType.None || transform == TransformType.Move || elementTransform != TransformType.Move)
					{
						clickedElement = childs[i];
						transform = elementTransform;
					}
				}
			}

			if (clickedElement != null)
			{
				ReportLayout.Cursor = CoreLayout.GetCursor(transform);
				// No move cursor is shown for elements whose parent handles their resizing.
				if (ReportLayout.Cursor == Cursors.SizeAll && clickedElement.ParentResizeAware)
				{
					ReportLayout.Cursor = Cursors.Default;
				}

				// e is marked handled as soon as a child is hit, which also skips the deselection
				// at the end of this method.
				e.Handled = true;
				clickedElement.OnMouseDown(sender, clickArgs);
				// The child gets the press first, in coordinates local to this element. Only if it
				// leaves clickArgs unhandled does this level change the selection and prepare a
				// drag.
				if (!clickArgs.Handled)
				{
					transformedElement = clickedElement;

					// The selected siblings are saved, the selection in the layout and the whole
					// tree is cleared, and the saved ones are restored. Children of this element
					// keep their selection and everything else in the tree is deselected.
					List<BaseElement> selectedItems = new List<BaseElement>();
					foreach (var be in Childs)
					{
						if (be.Selected)
							selectedItems.Add(be);
					}

					ReportLayout.DeselectAllItems();
					BaseElement root = this;
					while (root.Parent != null)
					{
						root = root.Parent;
					}
					DeselectElementWithDifferentParent(root, null);

					foreach (BaseElement be in selectedItems)
						be.Selected = true;

					// On a plain left click on a member of a selection of two or more, the group
					// stays selected so it can be dragged together. Otherwise the clicked element
					// becomes the only selection.
					if (selectionMode == SelectionModeEnum.Select)
					{
						if (selectedItems.Count < 2 || !selectedItems.Contains(transformedElement))
						{
							foreach (var element in childs)
							{
								element.Selected = false;
							}
						}
						transformedElement.Selected = true;
					}
					else
					{
						// Ctrl+left toggles a selected element off. Right click or Ctrl+right
						// leaves an already selected element as it is.
						if (transformedElement.Selected)
						{
							if (selectionMode == SelectionModeEnum.ChangeSelection)
							{
								transformedElement.Selected = false;
							}
						}
						else
						{
							// Right click without Ctrl on an unselected element replaces the
							// selection. Ctrl+left and Ctrl+right add the element to it.
							if (selectionMode == SelectionModeEnum.LiveOrSelectNew)
							{
								foreach (var element in childs)
								{
									element.Selected = false;
								}
								transformedElement.Selected = true;
							}
							else
							{
								transformedElement.Selected = true;
							}
						}
					}

					UpdatePropertyGrid();
					ReportLayout.UpdateButtonsFromElements();

					// Decides what a drag affects. Moving a ParentMove child drags the top-level
					// ancestor of this element, and resizing a ParentMove child changes only that
					// child. In all other cases every selected sibling of the clicked element
					// moves or resizes together.
					var draggedElements = new List<BaseElement>();
					if (clickedElement.ParentMove && transform == TransformType.Move)
					{
						BaseElement parent = this;
						while (parent.Parent != null)
							parent = parent.Parent;
						draggedElements.Add(parent);
					}
					else
						if (clickedElement.ParentMove)
							draggedElements.Add(clickedElement);
						else
							if (clickedElement.Parent != null && clickedElement.Parent.Childs != null)
								foreach (var be in clickedElement.Parent.Childs)
									if (be.Selected)
										draggedElements.Add(be);

					// The starting screen point and the transform are stored for OnMouseMove,
					// which reads StartingBounds by the same index as DraggedElements.
					DragDropProperties = new DragDropProperties(e.Screen, draggedElements, clickedElement, transform);
				}
			}

			// A press on a nested element that no child took clears the selection of every element
			// inside it. This element and the elements outside it keep their selection.
			if (!e.Handled && Parent != null)
			{
				DeselectElementWithDifferentParent(this, Parent);
			}
		}

		/// <summary>
		/// Returns the handle or body of child be under the point. A selected resizable child
		/// offers all four edges and corners, a selected ParentMove child only the right and bottom
		/// ones plus Move, and any other child only Move.
		/// </summary>
		private TransformType GetTransformTypeForElement(MouseArgs ee, BaseElement be)
		{
			TransformType elementTransform = TransformType.None;
			Rectangle clippingArea = GetClippingBounds();
			if (be.Selected && !be.NoResize)
			{
				if (be.ParentMove)
				{
					elementTransform = TransformType.Move | TransformType.Right | TransformType.Bottom;
				}
				else
				{
					elementTransform = TransformType.Move | TransformType.Top | TransformType.Left | TransformType.Right | TransformType.Bottom;
				}
			}
			else
			{
				elementTransform = TransformType.Move;
			}

			return GetCurrentClipped(ee.X, ee.Y, be.Bounds, clippingArea, elementTransform);
		}

		#endregion

		#region OnMouseMove

		/// <summary>
		/// Walks the subtree under root and clears Selected on every element whose Parent is not
		/// selectionParent. Passing null clears everything that has a parent, while a root without
		/// a parent keeps its state.
		/// </summary>
		protected void DeselectElementWithDifferentParent(BaseElement root, BaseElement selectionParent)
		{
			if (root.Parent != selectionParent)
			{
				root.Selected = false;
			}
			foreach (var cskazaj in root.Childs)
			{
				if (cskazaj.Parent != selectionParent)
				{
					cskazaj.Selected = false;
				}
				DeselectElementWithDifferentParent(cskazaj, selectionParent);
			}
		}

		/// <summary>
		/// Handles two cases. During a drag it applies the drag to DraggedElements and consumes the
		/// event. Without the left button it forwards the hover to the child under the pointer and
		/// sets the cursor.
		/// </summary>
		public virtual void OnMouseMove(object sender, MouseArgs e)
		{
			// Left-dragging when the first dragged element is ParentMove draws a rubber-band
			// rectangle. The first move fixes both corners at the pointer, and later moves update
			// only the second corner.
			if (e.Button == MouseButtons.Left && DragDropProperties != null && DragDropProperties.TransformType == TransformType.Move && DragDropProperties.DraggedElements != null && DragDropProperties.DraggedElements.Count > 0 &&
				!DragDropProperties.StartingPoint.Equals(e.Screen) && DragDropProperties.DraggedElements[0].ParentMove)
			{
				Point position = new Point(e.X, e.Y);
				if (dragRect != null)
				{
					dragRect.X2 = position.X;
					dragRect.Y2 = position.Y;
				}
				else
				{
					dragRect = new CoreLayout.DragRectangle();
					dragRect.X1 = position.X;
					dragRect.Y1 = position.Y;
					dragRect.X2 = position.X;
					dragRect.Y2 = position.Y;
				}
			}

			// While a drag is active, every move is applied here, whether or not a child is under
			// the pointer.
			if (DragDropProperties != null && DragDropProperties.DraggedElements != null)
			{
				// Offsets are taken between screen points and applied to the bounds saved at the
				// start of the drag, so rounding and snapping do not build up from move to move.
				int dX = e.Screen.X - DragDropProperties.StartingPoint.X;
				int dY = e.Screen.Y - DragDropProperties.StartingPoint.Y;

				int index = 0;
				foreach (var draggedElement in DragDropProperties.DraggedElements)
				{
					Rectangle finalBounds = DragDropProperties.StartingBounds[index];
					int changeX = 0;
					int changeY = 0;

					switch (DragDropProperties.TransformType)
					{
						case TransformType.Move:
							finalBounds.Offset(dX, dY);

							// Snapping rounds the edge plus margin down to a multiple of the snap
							// size by integer division. With a snap width of 10, a left edge of 23
							// and no margin, changeX is 20 - 23 = -3. C# division truncates toward
							// zero, so a left edge of -7 snaps to 0.
							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeX = ((finalBounds.Left + draggedElement.GetMarginLeft()) / SurfaceSnapSize.Width) * SurfaceSnapSize.Width - (finalBounds.Left + draggedElement.GetMarginLeft());
								changeY = ((finalBounds.Top + draggedElement.GetMarginTop()) / SurfaceSnapSize.Height) * SurfaceSnapSize.Height - (finalBounds.Top + draggedElement.GetMarginTop());
								finalBounds.Offset(changeX, changeY);
							}
							break;

						// Top-left handle: the origin follows the pointer and the width and height
						// shrink by the same amount, which keeps the bottom-right corner fixed.
						// Snapping moves the origin again and shrinks the size by the snap
						// correction.
						case TransformType.Top | TransformType.Left:
							finalBounds.Offset(dX, dY);
							finalBounds.Width -= dX;
							finalBounds.Height -= dY;

							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeX = ((finalBounds.Left + draggedElement.GetMarginLeft()) / SurfaceSnapSize.Width) * SurfaceSnapSize.Width - (finalBounds.Left + draggedElement.GetMarginLeft());
								changeY = ((finalBounds.Top + draggedElement.GetMarginTop()) / SurfaceSnapSize.Height) * SurfaceSnapSize.Height - (finalBounds.Top + draggedElement.GetMarginTop());
								finalBounds.Offset(changeX, changeY);
								finalBounds.Width -= changeX;
								finalBounds.Height -= changeY;
							}
							break;

						// Top handle: the top edge moves by dY and the height shrinks by dY, so
						// the bottom edge stays fixed.
						case TransformType.Top:
							finalBounds.Offset(0, dY);
							finalBounds.Height -= dY;

							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeY = ((finalBounds.Top + draggedElement.GetMarginTop()) / SurfaceSnapSize.Height) * SurfaceSnapSize.Height - (finalBounds.Top + draggedElement.GetMarginTop());
								finalBounds.Offset(0, changeY);
								finalBounds.Height -= changeY;
							}
							break;
						// Top-right handle: the bottom-left corner stays fixed. The right edge
						// snaps on its position minus the left margin, and the top edge snaps on
						// its position plus the top margin.
						case TransformType.Top | TransformType.Right:
							finalBounds.Offset(0, dY);
							finalBounds.Width += dX;
							finalBounds.Height -= dY;

							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeX = ((finalBounds.Left + finalBounds.Width - draggedElement.GetMarginLeft()) / SurfaceSnapSize.Width) * SurfaceSnapSize.Width - (finalBounds.Left + finalBounds.Width - draggedElement.GetMarginLeft());
								changeY = ((finalBounds.Top + draggedElement.GetMarginTop()) / SurfaceSnapSize.Height) * SurfaceSnapSize.Height - (finalBounds.Top + draggedElement.GetMarginTop());
								finalBounds.Offset(0, changeY);
								finalBounds.Width += changeX;
								finalBounds.Height -= changeY;
							}
							break;
						// Right handle: only the width changes, then the right edge snaps.
						case TransformType.Right:
							finalBounds.Width += dX;

							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeX = ((finalBounds.Left + finalBounds.Width - draggedElement.GetMarginLeft()) / SurfaceSnapSize.Width) * SurfaceSnapSize.Width - (finalBounds.Left + finalBounds.Width - draggedElement.GetMarginLeft());
								finalBounds.Width += changeX;
							}
							break;

						// Bottom-right handle: width and height grow, and neither the left nor the
						// top edge moves.
						case TransformType.Right | TransformType.Bottom:
							finalBounds.Width += dX;
							finalBounds.Height += dY;

							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeX = ((finalBounds.Left + finalBounds.Width - draggedElement.GetMarginLeft()) / SurfaceSnapSize.Width) * SurfaceSnapSize.Width - (finalBounds.Left + finalBounds.Width - draggedElement.GetMarginLeft());
								changeY = ((finalBounds.Top + finalBounds.Height + draggedElement.GetMarginTop()) / SurfaceSnapSize.Height) * SurfaceSnapSize.Height - (finalBounds.Top + finalBounds.Height + draggedElement.GetMarginTop());
								finalBounds.Width += changeX;
								finalBounds.Height += changeY;
							}
							break;

						// Bottom handle: only the height changes, then the bottom edge snaps.
						case TransformType.Bottom:
							finalBounds.Height += dY;

							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeY = ((finalBounds.Top + finalBounds.Height + draggedElement.GetMarginTop()) / SurfaceSnapSize.Height) * SurfaceSnapSize.Height - (finalBounds.Top + finalBounds.Height + draggedElement.GetMarginTop());
								finalBounds.Height += changeY;
							}
							break;
						// Bottom-left handle: the left edge moves and the width changes inversely,
						// so the right edge stays fixed while the height follows dY.
						case TransformType.Bottom | TransformType.Left:
							finalBounds.Offset(dX, 0);
							finalBounds.Width -= dX;
							finalBounds.Height += dY;

							if (SurfaceSnapEnable && draggedElement != null)
							{
								changeX = ((finalBounds.Left + draggedElement.GetMarginLeft()) / SurfaceSnapSize.Width) * SurfaceSnapSize.Width - (finalBounds.Left + draggedElement.GetMarginLeft());
								changeY = ((finalBounds.Top + finalBounds.Height + draggedElement.GetMarginTop()) / SurfaceSnapSize.Height) * SurfaceSnapSize.Height - (finalBounds.Top + finalBounds.Height + draggedElement.GetMarginTop());
								finalBounds.Offset(changeX, 0);
								finalBounds.Width -= changeX;
								finalBounds.Height += changeY;
							}
							break;
						// Left handle: the right edge stays fixed while the left edge and the
						// width change together.
						case TransformType.Left:
							finalBounds.Offset(dX, 0);
							finalBounds.Width -= dX;

							if (SurfaceSnapEnable & draggedElement != null)
							{
								changeX = ((finalBounds.Left + draggedElement.GetMarginLeft()) / SurfaceSnapSize.Width) * SurfaceSnapSize.Width - (finalBounds.Left + draggedElement.GetMarginLeft());
								finalBounds.Offset(changeX, 0);
								finalBounds.Width -= changeX;
							}
							break;
					}

					// For resizes, the size is clamped to MinimumSize. A left or top edge that
					// would pass the element's current right or bottom minus the minimum is held
					// there. With a current right of 100 and a minimum width of 2, the left edge
					// stops at 98.
					Size minimumSize = draggedElement.MinimumSize;
					Rectangle pb = draggedElement.Bounds;
					if (DragDropProperties.TransformType != TransformType.Move)
					{
						if (finalBounds.Width < minimumSize.Width)
						{
							finalBounds.Width = minimumSize.Width;
						}
						if (finalBounds.Height < minimumSize.Height)
						{
							finalBounds.Height = minimumSize.Height;
						}

						if (finalBounds.Left > pb.Right - minimumSize.Width)
						{
							finalBounds.Location = new Point(pb.Right - minimumSize.Width, finalBounds.Top);
						}
						if (finalBounds.Top > pb.Bottom - minimumSize.Height)
						{
							finalBounds.Location = new Point(finalBounds.Left, pb.Bottom - minimumSize.Height);
						}
					}
					// The Bounds setter writes Size first, then Location, and converts the pixels
					// back into the item's units.
					draggedElement.Bounds = finalBounds;

					// Elements marked ParentResizeAware let their parent react while the drag is
					// running. The base UpdateParentSize does nothing.
					if (draggedElement.ParentResizeAware && draggedElement.Parent != null)
					{
						draggedElement.Parent.UpdateParentSize(DragDropProperties);
					}

					index++;
				}

				ReportLayout.Invalidate();
				e.Handled = true;
				return;
			}

			// Hover handling runs only for moves without the left button held.
			if (e.Button == MouseButtons.Left)
			{
				return;
			}

			// The same scrollbar band test as in OnMouseDown.
			if (sender is CustomLayoutBase)
			{
				var customLayoutBase = sender as CustomLayoutBase;
				Point position = customLayoutBase.PointToClient(e.Screen);
				if (customLayoutBase.HScroll.Visible || customLayoutBase.VScroll.Visible)
				{
					bool onlyBody = true;
					if (customLayoutBase.HScroll.Visible)
						onlyBody &= customLayoutBase.HScroll.Top < position.Y && position.Y < customLayoutBase.HScroll.Bottom;
					if (customLayoutBase.VScroll.Visible)
						onlyBody &= customLayoutBase.VScroll.Left < position.X && position.X < customLayoutBase.VScroll.Right;
					if (onlyBody)
						return;
				}
			}

			// Hover hit testing offers the same handles as GetTransformTypeForElement. Each child
			// under the pointer receives the move until one handles it or a resize handle is
			// found, so the cursor ends up showing the first handle hit or the last body hit.
			MouseArgs moveArgs = this.GetMouseArgs(e);
			for (int i = 0 ; i <= childs.Count - 1 ; i++)
			{
				BaseElement el = childs[i];
				Rectangle clippingRect = this.GetClippingBounds();
				TransformType elementTransform = TransformType.None;
				if (el.Selected && !el.NoResize) {

					if (el.ParentMove)
					{
						elementTransform = TransformType.Move | TransformType.Right | TransformType.Bottom;
					}
					else
					{
						elementTransform = TransformType.Move | TransformType.Top | TransformType.Left | TransformType.Right | TransformType.Bottom;
					}
				}
				else
				{
					elementTransform = TransformType.Move;
				}

				TransformType currentClipped = this.GetCurrentClipped(moveArgs.X , moveArgs.Y , el.Bounds , clippingRect , elementTransform);
				if (currentClipped != TransformType.None)
				{
					e.Handled = true;
					el.OnMouseMove(sender, moveArgs);
					// A child that handled the move decides the cursor itself, so this level
					// stops.
					if (moveArgs.Handled)
						break;

					ReportLayout.Cursor = CoreLayout.GetCursor(currentClipped);
					if (ReportLayout.Cursor == Cursors.SizeAll && el.ParentResizeAware)
					{
						ReportLayout.Cursor = Cursors.Default;
					}

					// A handle hit ends the search. A body hit continues, so a later overlapping
					// child can still claim the pointer.
					if (currentClipped != TransformType.Move)
					{
						break;
					}
				}
			}
		}

		#endregion

		#region OnMouseUp

		/// <summary>
		/// Turns a finished rubber band into a selection and passes the release to the topmost
		/// child under the pointer. It shows a context menu for right clicks no child handled, and
		/// ends any drag by growing parents and clearing the static drag state.
		/// </summary>
		public virtual void OnMouseUp(object sender, MouseArgs e)
		{
			MouseArgs elementEvent = this.GetMouseArgs(e);

			// In this class a rubber band only exists after a left drag of a ParentMove element.
			// Here it becomes a selection of the elements it touches.
			if (dragRect != null && DragDropProperties.DraggedElements != null && !DragDropProperties.StartingPoint.Equals(e.Screen) && DragDropProperties.TransformType == TransformType.Move)
			{
				// The first selected element in depth-first order from the root decides which
				// elements the band can select.
				List<BaseElement> allSelected = GetAllSelectedElements();
				if (allSelected.Count > 0)
				{
					BaseElement el = allSelected[0] ;
					// A band over a body, header or footer section selects the section's children.
					// Their bounds are shifted by the section parent's margins and by the
					// section's location to match the band's coordinates. The section itself is
					// deselected once any child is hit.
					if (el  is BodyElement || el is HeaderElement || el is FooterElement)
					{
						foreach (var child in el.Childs)
						{
							var cBounds = child.Bounds;
							cBounds.Offset(new Point(el.Parent.GetMarginLeft(), el .Parent .GetMarginTop()));
							cBounds.Offset(el.Location);

							if (dragRect.IntersectsWith(cBounds))
							{
								child.Selected = true;
								el.Selected = false;
							}
						}
					}
					else if (!(el is ReportElement))
					{
						// For other elements the band selects siblings. Each sibling's bounds are
						// shifted by the margins and location of every ancestor so they are in the
						// same coordinates as the band.
						foreach (var sibling in el.Parent.Childs)
						{
							var cBounds = sibling.Bounds;
							for (BaseElement cParent = el.Parent; cParent != null; cParent = cParent.Parent)
							{
								cBounds.Offset(new Point(cParent.GetMarginLeft(), cParent.GetMarginTop()));
								cBounds.Offset(cParent.Location);
							}

							if (dragRect.IntersectsWith(cBounds))
							{
								sibling.Selected = true;
							}
						}
					}
				}

				ReportLayout.UpdateButtonsFromElements();
				ReportLayout.Invalidate();
				e.Handled = true;
				// Clearing the rectangle ends the band and stops OnPaint from drawing it.
				dragRect = null;
			}

			// Children are tried from last to first, so the child nearest the end of Childs, which
			// also wins hit tests on press, gets the release. Only one child receives it.
			for (int i = childs.Count - 1; i > -1; i--)
			{
				BaseElement element = childs[i];
				if (element.Bounds.Contains(new Point(elementEvent.X, elementEvent.Y)))
				{
					element.OnMouseUp(sender, elementEvent);
					break;
				}
			}

			// The release is always consumed at this level, whatever the child did.
			e.Handled = true;

			#region zobrazeni menu pro prvek

			// A context menu is shown only when no child handled the release in its own
			// coordinates.
			if (!elementEvent.Handled)
			{
				if (e.Button == MouseButtons.Right)
				{
					var modifieKeys = System.Windows.Forms.Control.ModifierKeys;
					bool containsShiftKey = (modifieKeys & Keys.Shift) == Keys.Shift;
					// Shift+right click lists this element and its ancestors, so an element
					// covered by others can still be picked.
					if (containsShiftKey)
					{
						ContextMenuStrip csm = ShowControlStack();
						csm.Show(e.Screen.X, e.Screen.Y);
						return;
					}
					else
					{
						ContextMenuStrip sm = null;
						// ParentMenu elements show their parent's menu instead of their own. The
						// clicked element from the drag state is passed so the menu can refer to
						// it.
						if (ParentMenu)
						{
							if (Parent != null)
							{
								sm = Parent.GetContextMenuStrip(null , DragDropProperties == null ? null : DragDropProperties.ClickedElement );
							}
						}
						else
						{
							sm = this.GetContextMenuStrip(null, DragDropProperties == null ? null : DragDropProperties.ClickedElement);
						}

						if (sm != null)
						{
							sm.Show(e.Screen.X, e.Screen.Y);
						}
					}
				}
			}

			#endregion

			#region konec tazeni, nastaveni velikosti rodice

			// Ends the drag started in OnMouseDown. This also runs for a plain click without
			// movement.
			if (DragDropProperties != null)
			{
				DragDropProperties.ClickedElement.AfterMouseUp();
				int index = 0;
				bool chg = false;
				// Any dragged element whose bounds differ from its starting bounds makes the drag
				// count as a change.
				if (DragDropProperties.DraggedElements != null)
					foreach (var de in DragDropProperties.DraggedElements)
					{
						if (de.Bounds != DragDropProperties.StartingBounds[index])
						{
							chg = true;break ;
						}
						index++;
					}
				// After a change, the clicked element's parent and its ancestors grow to contain
				// their children, and the document is flagged as changed. A click without movement
				// leaves both untouched.
				if (chg && DragDropProperties.ClickedElement.Parent != null)
				{
					DragDropProperties.ClickedElement.Parent.SetSizeRecursive();
				}

				DragDropProperties = null;
				UpdatePropertyGrid();
				if (chg)
					ReportLayout.SetStreamChanged();
			}
			#endregion
		}

		/// <summary>
		/// Builds the Shift+right-click menu with one item per element, from this element up to,
		/// but not including, the report element. Each item is tagged with its element.
		/// </summary>
		private ContextMenuStrip ShowControlStack()
		{
			var asm = Assembly.GetExecutingAssembly();
			ContextMenuStrip sm = new ContextMenuStrip();
			sm.Closed += new ToolStripDropDownClosedEventHandler(Menu_Closed);
			sm.ItemClicked += new ToolStripItemClickedEventHandler(Menu_ItemClicked);
			BaseElement cElement = this;
			while (cElement != null)
			{
				string s = cElement.GetType().Name;
				// The last seven characters of the type name are cut, so TextBoxElement gives
				// TextBox, which is appended to RESOURCES_KEY to look up a localized name.
				s = s.Substring(0, s.Length - 7);
				string sl = Text.GetLocal(asm, RESOURCES_KEY + s);
				// The localized text replaces the type name only when it is shorter than
				// RESOURCES_KEY. A result at least that long keeps the shortened type name.
				if (sl.Length < RESOURCES_KEY.Length)
				{
					s = sl;
				}
				if (!string.IsNullOrEmpty(cElement.Name))
				{
					s = s + " : " + cElement.Name;
				}

				ToolStripMenuItem tsi = new ToolStripMenuItem(s)
				                        {
				                        	Tag = cElement
				                        };
				sm.Items.Add(tsi);

				cElement = cElement.Parent;
				// The walk stops below the report element, so the report itself is never listed.
				if (cElement is ReportElement)
				{
					break;
				}
			}

			return sm;
		}

		/// <summary>
		/// When the menu closes, this clears the element references held in the item tags and
		/// detaches both handlers from the menu.
		/// </summary>
		private void Menu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			ContextMenuStrip sm = sender as ContextMenuStrip;
			if (sm != null)
			{
				foreach (ToolStripMenuItem mi in sm.Items)
				{
					mi.Tag = null;
				}
				sm.Closed -= new ToolStripDropDownClosedEventHandler(Menu_Closed);
				sm.ItemClicked -= new ToolStripItemClickedEventHandler(Menu_ItemClicked);
			}
		}

		/// <summary>
		/// Selects the element picked from the stack menu instead of this one and refreshes the
		/// property grid. It then opens that element's context menu, or its parent's for ParentMenu
		/// elements, at the stack menu's position.
		/// </summary>
		private void Menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Show menu of element in ItemClicked.Tag
			ToolStripItem tsi = e.ClickedItem;
			if (tsi != null)
			{
				Selected = false;
				BaseElement be = tsi.Tag as BaseElement;
				be.Selected = true;
				be.UpdatePropertyGrid();
				ContextMenuStrip csm = (be.ParentMenu && be.Parent != null ? be.Parent : be).GetContextMenuStrip(null, be);
				ContextMenuStrip sm = sender as ContextMenuStrip;
				csm.Show(sm.Left, sm.Top);
			}
		}

		#endregion

		#region OnMouseEnter

		public virtual void OnMouseEnter(object sender, MouseArgs e)
		{
		}

		#endregion

		#region OnMouseLeave

		public virtual void OnMouseLeave(object sender, MouseArgs e)
		{
		}

		#endregion

		#endregion

		/// <summary>
		/// Offers a drop to the topmost child under the pointer first. If no child handles it, a
		/// container element adds the dragged element as a new child at the drop point.
		/// </summary>
		public virtual void OnDragDrop(object sender, DragArgs e)
		{
			DragArgs evt = GetDragDropEventArgs(e);
			for (int i = Childs.Count - 1; i > -1; i--)
			{
				var childElement = childs[i] ;
				if (childElement.Bounds.Contains(new Point(evt.X, evt.Y)) )
				{
					childElement.OnDragDrop(sender, evt);
					break;
				}
			}

			if (evt.Handled)
			{
				e.Handled = evt.Handled;
				return;
			}

			// The dragged data is read as a CoreLayout.DragDropObject whose Item is the element to
			// add.
			CoreLayout.DragDropObject ddo = (CoreLayout.DragDropObject) e.Data.GetData(typeof (CoreLayout.DragDropObject));
			var dropElement = ddo.Item as BaseElement;

			// Only containers, which return a non-null ReportItems, accept the new element.
			if (dropElement != null && ReportItems != null)
			{
				// The drop point, given in the parent's pixels, is converted to this element's
				// unit types and made relative by subtracting this element's own Top and Left.
				dropElement.Top = ReportLayout.UnitFromPixel(e.Y, Top.Type) - Top;
				dropElement.Left = ReportLayout.UnitFromPixel(e.X, Left.Type) - Left;
				dropElement.Size = dropElement.DefaultSize;

				// AddChild runs before the name is set, so the element already has this Context,
				// and therefore a ReportLayout, when its Name setter runs. The item is added to
				// the report item collection as well as to Childs.
				AddChild(dropElement);
				ReportItems.Add(dropElement.Item);
				// The document derives a unique name from the element's ToString text.
				dropElement.Name = (Context as ReportTemplateElementContext).Layout.Document.CreateUniqueElementName(dropElement.ToString ());

				// A dropped chart discards its cached bitmap and renders again. For the CyraVex
				// render type its chart data is actualized first.
				ChartElement chEl = dropElement as ChartElement;
				if (chEl != null)
				{
					chEl.RenderingBitmap = null;

					if (ReportLayout.Document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex)
						chEl.ActualizeChartRDL2Dashboard();
					chEl.RenderImage();
				}

				// The dropped element becomes the only selection in both the layout and the tree.
				ReportLayout.DeselectAllItems();
				DeselectElementWithDifferentParent(this, null);
				if (childs != null)
					foreach (var ch in childs)
						ch.Selected = false;
				dropElement.Selected = true;
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
				ReportLayout.UpdateButtonsFromElements();
				ReportLayout.Select();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Decides the drag effect. The topmost child under the pointer decides first; otherwise a
		/// non-root container that CanDropObject accepts offers Copy, and everything else gets
		/// None. The event is always marked handled here.
		/// </summary>
		public virtual void OnDragOver(object sender, DragArgs e)
		{
			DragArgs evt = GetDragDropEventArgs(e);
			for (int i = Childs.Count - 1 ; i > -1 ; i--)
			{
				BaseElement childElement = childs[i];
				if (childElement.Bounds.Contains(new Point(evt.X, evt.Y)))
				{
					childElement.OnDragOver(sender, evt);
					break;
				}
			}

			if (evt.Handled)
			{
				e.Handled = evt.Handled;
				e.Effect = evt.Effect;
				return;
			}

			CoreLayout.DragDropObject ddo = (CoreLayout.DragDropObject) e.Data.GetData(typeof (CoreLayout.DragDropObject));
			if (ddo != null)
			{
				var dropElement = ddo.Item as BaseElement;

				e .Handled = true ;
				// The root never accepts drops because its Parent is null, and the base
				// CanDropObject refuses every element.
				if (Parent != null && ReportItems != null && CanDropObject(dropElement))
				{
					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
				e.Handled = true;
			}
		}

		#region pole - metoda - white editor

		/// <summary>
		/// Background can be under border therefore is necessary to draw them together using this static method.
		/// </summary>
		/// <returns>true - neither background color nor border of the style was painted; false - otherwise</returns>
		public static bool DrawBorderAndBackground(Graphics g, Style style, Image imgBackground, BackgroundRepeatEn repeat, bool paintBackground,
												   Rectangle bound, CoreColor defaultBorderColor, int offsetX, int offsetY)
		{
			// The plain background color is filled only when there is no image set to Repeat.
			bool drawBackground = imgBackground != null && repeat == BackgroundRepeatEn.Repeat;

			bool nothingPainted = true;

			Rectangle restrictBounds = bound;
			// The default border is drawn only when a default color is given and no style border
			// ends up drawn.
			bool nodefbor = defaultBorderColor != System.Drawing.Color.Empty;
			if (style != null)
			{
				if (paintBackground)
				{
					if (!style.BackgroundColor.IsEmpty && !drawBackground)
					{
						SolidBrush brush = new SolidBrush(style.BackgroundColor.Color);
						g.FillRectangle(brush, bound);
						brush.Dispose();
						nothingPainted = false;
					}
				}
				// If border width and color exist, the result counts as painted even when no side
				// is finally drawn.
				if (style.BorderWidth != null && style.BorderColor != null)
				{
					int withdefault = 1;
					nothingPainted = false;
					// When width, style and color all use their defaults, one rectangle is drawn
					// with the default values. Otherwise each side is drawn on its own, with its
					// own width, style and color.
					if (withdefault != 0 && style.BorderWidth.UseDefault && style.BorderStyle.UseDefault && style.BorderColor.UseDefault)
					{
						if (style.BorderStyle.Default != BorderStyleEnum.None)
						{
							if (style.BorderWidth.Default.Value > 0)
							{
								Brush brush = GetBurshForBorderStyle(style.BorderStyle.Default, style.BorderColor.Default.Color );
								Pen pen = new Pen(brush, style.BorderWidth.Default.Value);
								// Bug 11756 - Border property does not work when they set single [BorderWidth] value
								pen.Color = style.BorderColor.Default.Color;
								Rectangle brect = bound;
								int dist;
								float d = (dist = Convert.ToInt32(Math.Floor(style.BorderWidth.Default.Value / 2))) * 2;
								if (d != style.BorderWidth.Default.Value)
								{
									dist ++;
								}
								brect = new Rectangle(restrictBounds.Left, restrictBounds.Top, restrictBounds.Width , restrictBounds.Height );
								g.DrawRectangle(pen, brect);
								pen.Dispose();
								brush.Dispose();
								nodefbor = false;
							}
						}
					}
					else
					{
						// newx, newy, newwidth and newheight track the area inside the borders:
						// left and top borders push the origin in, and every drawn side shrinks
						// the size. The background image is later drawn only inside this area.
						int newx = restrictBounds.Left;
						int newy = restrictBounds.Top;
						int newwidth = restrictBounds.Width;
						int newheight = restrictBounds.Height;
						foreach (LocationEnum en in System.Enum.GetValues(typeof(LocationEnum)))
						{
							Unit w = style.BorderWidth.GetBorderWidth(en);
							if (!w.IsEmpty && w.Value > 0)
							{
								BorderStyleEnum es = style.BorderStyle.GetBorderStyle(en);
								if (es != BorderStyleEnum.None)
								{
									Color c = style.BorderColor.GetBorderColor(en).Color;
									int sX = 0;
									int dX = 0;
									int sY = 0;
									int dY = 0;
									// Each side is drawn as a rectangle of zero width or zero
									// height, which produces a line along that side of bound.
									if (en == LocationEnum.Left)
									{
										sX = bound.Left;
										dX = bound.Left;
										sY = bound.Top;
										dY = bound.Bottom;
										newx += System.Convert.ToInt32(w.Value);
										newwidth -= System.Convert.ToInt32(w.Value);
									}
									else if (en == LocationEnum.Right)
									{
										sX = bound.Right;
										dX = bound.Right;
										sY = bound.Top;
										dY = bound.Bottom;
										newwidth -= System.Convert.ToInt32(w.Value);
									}
									else if (en == LocationEnum.Top)
									{
										sX = bound.Left;
										dX = bound.Right;
										sY = bound.Top;
										dY = bound.Top;
										newy += System.Convert.ToInt32(w.Value);
										newheight -= System.Convert.ToInt32(w.Value);
									}
									else if (en == LocationEnum.Bottom)
									{
										sX = bound.Left;
										dX = bound.Right;
										sY = bound.Bottom;
										dY = bound.Bottom;
										newheight -= System.Convert.ToInt32(w.Value);
									}
									Brush b = GetBurshForBorderStyle(es, c);
									Pen p = new Pen(b, w.Value);
									g.DrawRectangle(p, sX, sY, dX - sX, dY - sY);
									p.Dispose();
									b.Dispose();

									// For a 100x50 bound with a left border of 2 and a top border
									// of 3, the inner area becomes (2, 3, 98, 47) relative to
									// bound.
									restrictBounds = new Rectangle(newx, newy, newwidth, newheight);

									nodefbor = false;
								}
							}
						}
					}
				}
			}

			// The image texture is shifted by the distance from bound to the inner area plus the
			// caller's offset.
			if (imgBackground != null )
			{
				DrawBackgroundImage(g, imgBackground, repeat, restrictBounds, restrictBounds.Left - bound.Left + offsetX,restrictBounds.Top - bound.Top + offsetY);
			}

			if (nodefbor)
			{
				Pen p = new Pen(defaultBorderColor);
				g.DrawRectangle(p, bound);
				p.Dispose();
			}


			return nothingPainted;
		}

		/// <summary>
		/// Fills rect with the image through a TextureBrush. RepeatX limits the filled height to
		/// the image height so tiles run only along X, and RepeatY does the same for the width.
		/// Repeat fills all of rect, and NoRepeat fills one image-sized area at its top-left
		/// corner.
		/// </summary>
		internal static void DrawBackgroundImage(Graphics g, Image image, BackgroundRepeatEn repeat,Rectangle rect, int transformX, int transformY)
		{
			var originalRect = rect;
			var wrapMode = System.Drawing.Drawing2D.WrapMode.Tile;

			// For a 300x100 rect and a 50x40 image, RepeatX fills 300x40 and RepeatY fills 50x100.
			if (repeat == BackgroundRepeatEn.RepeatX)
			{
				int height = rect.Height;
				if (image.Height < height)
					height = image.Height;
				originalRect = new Rectangle(rect.Left, rect.Top, rect.Width, height);
				wrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			}
			else if (repeat == BackgroundRepeatEn.RepeatY)
			{
				int width = rect.Width;
				if(image.Width < width)
					width = image.Width ;
				originalRect = new Rectangle(rect.Left , rect.Top, width, rect.Height);
				wrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			}
			else if(repeat == BackgroundRepeatEn.Repeat)
			{
				wrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
			}
			else if (repeat == BackgroundRepeatEn.NoRepeat)
			{
				originalRect = new Rectangle(rect.X, rect.Y, image.Width, image.Height);
			}

			System.Drawing.TextureBrush tb = new System.Drawing.TextureBrush(image, wrapMode);
			tb.TranslateTransform(transformX, transformY);
			// The caller's clip is restored after filling, so later drawing on the same Graphics
			// is not limited to rect.
			var curBounds = g.ClipBounds;
			g.SetClip(rect);
			g.FillRectangle(tb, originalRect);
			g.SetClip(curBounds);
			tb .Dispose();
		}

		/// <summary>
		/// Maps a border style to the brush for a border pen: dashed and dotted styles use hatch
		/// patterns and every other style a solid brush. The callers in this class dispose the
		/// brush.
		/// </summary>
		static System.Drawing.Brush GetBurshForBorderStyle(BorderStyleEnum style, Color color)
		{
			if (style == BorderStyleEnum.Solid)
			{
				return new SolidBrush(color);
			}
			
			if (style == BorderStyleEnum.Dashed)
			{
				return new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DashedHorizontal, color);
			}
			
			if (style == BorderStyleEnum.Dotted)
			{
				return new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DottedDiamond, color);
			}
			
			return new SolidBrush(color);
		}

		#endregion

		/// <summary>
		///	BaseElement comparer from lower ZIndex-value to higher one.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public static int SortChildsByZIndex(BaseElement x, BaseElement y)
		{
			// Sorts ascending by ZIndex. AfterSetContext uses it, so Childs runs from the lowest
			// ZIndex to the highest.
			if (x.ZIndex > y.ZIndex)
			{
				return 1;
			}
			if (x.ZIndex < y.ZIndex)
			{
				return - 1;
			}
			return 0;
		}

		/// <summary>
		/// Converts the unit to font size in points.
		/// </summary>
		/// <param name="value">Font size</param>
		/// <returns></returns>
		public static float UnitToFontSize(Unit value)
		{
			return value.ConvertTo(Unit.UnitType.Point).Value;
		}

		#region pole - vlastnost - user control - object control/collection

		#region Height

		[CyraVex.Types.Attribute.SimpleLocalize("CyraVex.Designer.RDLReport.Property.Override.Size.Height", "CyraVex.Designer.RDLReport.Property.Override.Size.Height.Description", "Property.Category.Layout")]
		public virtual Unit Height
		{
			get
			{
				return item.Height;
			}
			// Converts the new height to pixels, adds the vertical margins and applies the result
			// through Size, which may grow it to fit the children. A value below MinimumSize is
			// raised to the minimum. The stored height is then expressed in the unit type of
			// value, and the parent is given the old height in pixels.
			set
			{
				int oldheight = ReportLayout.UnitToPixel(item.Height);
				int heightin = ReportLayout.UnitToPixel(value) + GetMarginTop() + GetMarginBottom();
				if (ReportLayout.UnitToPixel(value) < MinimumSize.Height)
				{
					heightin = MinimumSize.Height + GetMarginTop() + GetMarginBottom();
				}
				Size = new Size(Size.Width, heightin);
				item.Height = ReportLayout.UnitFromPixel(ReportLayout.UnitToPixel(item.Height), value.Type);
				if (parent != null)
				{
					parent.UpdateParentSizeFromChild(this , ReportLayout.UnitToPixel(item.Width), oldheight);
				}
			}
		}

		#endregion

		#region Left

		[CyraVex.Types.Attribute.SimpleLocalize("CyraVex.Designer.RDLReport.Property.X", "CyraVex.Designer.RDLReport.Property.X.Description", "Property.Category.Layout")]
		public virtual Unit Left
		{
			get
			{
				return item.Left;
			}
			set
			{
				// Positions of ParentMove elements belong to their parent, so assigning Left is
				// ignored for them.
				if (!ParentMove)
				{
					item.Left = value;
				}
			}
		}

		#endregion

		#region Name

		[Browsable(false)]
		public virtual string Name
		{
			get
			{
				return item.Name;
			}
			// When the element has a layout, its wizard data follows the new name. The data is
			// copied while the element is being pasted (InPastElement) and renamed otherwise. The
			// AfterSetName hook runs after the item has its new name.
			set
			{
				if (ReportLayout != null)
				{
					if (InPastElement)
					{
						ReportLayout.Document.CopyWizardData(item.Name, value);
					}
					else
					{
						ReportLayout.Document.ChangeWizardDataName(item.Name, value);
					}
				}
				item.Name = value;
				AfterSetName();
			}
		}

		#endregion

		#region Top

		[CyraVex.Types.Attribute.SimpleLocalize("CyraVex.Designer.RDLReport.Property.Y", "CyraVex.Designer.RDLReport.Property.Y.Description", "Property.Category.Layout")]
		public virtual Unit Top
		{
			get
			{
				return item.Top;
			}
			set
			{
				// Top is ignored for ParentMove elements, as Left is.
				if (!ParentMove)
				{
					item.Top = value;
				}
			}
		}

		#endregion

		#region Width

		[CyraVex.Types.Attribute.SimpleLocalize("CyraVex.Designer.RDLReport.Property.Override.Size.Width", "CyraVex.Designer.RDLReport.Property.Override.Size.Width.Description", "Property.Category.Layout")]
		public virtual Unit Width
		{
			get
			{
				return item.Width;
			}
			// Works like Height, horizontally: margins are added, the minimum is enforced and the
			// size is applied through Size. The stored width is then converted to the unit type of
			// value, and the parent is given the old width in pixels.
			set
			{
				int oldwidth = ReportLayout.UnitToPixel(item.Width);
				int widthin = ReportLayout.UnitToPixel(value) + GetMarginLeft() + GetMarginRight();
				if (ReportLayout.UnitToPixel(value) < MinimumSize.Width)
				{
					widthin = MinimumSize.Width + GetMarginLeft() + GetMarginRight();
				}
				Size = new Size(widthin, Size.Height);
				item.Width = item.Width.ConvertTo(value.Type);
				if (parent != null)
				{
					parent.UpdateParentSizeFromChild(this , oldwidth , ReportLayout.UnitToPixel(item.Height));
				}
			}
		}

		#endregion

		#endregion

		#region pole - vlastnost - user control - simple control/collection

		#region Active

		[Browsable(false)]
		public virtual bool Active
		{
			get
			{
				return active;
			}
			set
			{
				active = value;
			}
		}

		#endregion

		#region Bounds

		[Browsable(false)]
		public System.Drawing.Rectangle Bounds
		{
			get
			{
				// Bounds are in the parent's pixels, with the margins taken off Location and added
				// to Size, so they include the margin area.
				return new System.Drawing.Rectangle(Location, Size);
			}
			set
			{
				Size = value.Size;
				Location = value.Location;
			}
		}

		#endregion

		#region Clip

		[Browsable(false)]
		public System.Drawing.Rectangle Clip
		{
			get
			{
				return clip;
			}
			set
			{
				clip = value;
			}
		}

		#endregion

		#region Context

		[Browsable(false)]
		public IElementContext Context
		{
			get
			{
				return context;
			}
			// Setting the context runs AfterSetContext, which for a container rebuilds Childs from
			// its ReportItems and discards what Childs held before.
			set
			{
				context = value;
				AfterSetContext();
			}
		}

		#endregion

		#region DefaultSize

		[Browsable(false)]
		public Size DefaultSize
		{
			get
			{
				return defaultSize;
			}
			set
			{
				defaultSize = value;
			}
		}

		#endregion

		#region Group

		[Browsable(false)]
		public string Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

		#endregion

		#region Location

		[Browsable(false)]
		public System.Drawing.Point Location
		{
			get
			{
				return GetLocation();
			}
			set
			{
				SetLocation(value);
			}
		}

		#endregion

		#region MaximumSize

		[Browsable(false)]
		public Size MaximumSize
		{
			get
			{
				return maximumSize;
			}
			set
			{
				maximumSize = value;
			}
		}

		#endregion

		#region MinimumSize

		[Browsable(false)]
		public virtual Size MinimumSize
		{
			get
			{
				return minimumSize;
			}
			set
			{
				minimumSize = value;
			}
		}

		#endregion

		#region Selected

		[Browsable(false)]
		public virtual bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
			}
		}

		#endregion

		#region Size

		[Browsable(false)]
		public Size Size
        {
			get
			{
				return GetSize();
			}
			set
			{
				SetSize(value);
			}
		}

		#endregion

		#region Transform

		[Browsable(false)]
		public TransformType Transform
		{
			get
			{
				return transform;
			}
			set
			{
				transform = value;
			}
		}

		#endregion

		#region Type

		[Browsable(false)]
		public ContentType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		#endregion

		#endregion

		#region pole - vlastnost - report - bookmark

		#region Bookmark

		/// <summary>
		/// Returns <see cref="Bookmark"/>.
		/// </summary>
		/// <value></value>
		[
	TypeConverter(typeof(BaseElementFieldValuesConverter)),
	SimpleLocalize("CyraVex.Designer.RDLReport.Property.Other.Bookmark", "CyraVex.Designer.RDLReport.Property.Other.Bookmark.Description", "Property.Category.Other"),
	Browsable(false)
	]
		public string Bookmark
		{
			get
			{
				return item.Bookmark;
			}
			// The localized <Expression...> entry from the property grid opens the expression
			// editor instead of being stored. An empty bookmark starts the editor with "= ", the
			// texts are converted back to values on OK, and a cancelled dialog leaves the bookmark
			// unchanged. Any other string is stored as it is.
			set
			{
				if (value == Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
				{
					EditExpression eo = new EditExpression();
					eo.Report = Report;
					eo.ConstList = null;

					eo.DataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);
					eo.InitialValue = ReportLayout.Document.ConvertValues2Texts(eo.DataSetText, string.IsNullOrEmpty(item.Bookmark) ? "= " : item.Bookmark);
					if (eo.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// an expression consisting of "=" only clears the value
						if (eo.Value.Trim() == "=")
						{
							item.Bookmark = "";
							return;
						}
						item.Bookmark = ReportLayout.Document.ConvertTexts2Values(eo.DataSetText, eo.Value);
					}
				}
				else
					item.Bookmark = value;
			}
		}
		#endregion

		#endregion

		#region pole - vlastnost - report - data

		#region DataSetName

		[Browsable(false)]
		public virtual string DataSetName
		{
			get
			{
				// When ParentDataSet is set, which is the default, the data set is taken from the
				// parent, recursively. An element without a parent then returns an empty string,
				// and the stored dataSetName is not used.
				if (ParentDataSet)
				{
					if (Parent == null)
						return "";
					return Parent.DataSetName;
				}
				return dataSetName;
			}
			set
			{
				dataSetName = value;
			}
		}

		#endregion

		#region Item

		[Browsable(false)]
		public ReportItem Item
		{
			get
			{
				return item;
			}
		}

		#endregion

		#region Label

		[
	TypeConverter(typeof(BaseElementFieldValuesConverter)),
	SimpleLocalize("CyraVex.Designer.RDLReport.Property.Other.Label", "CyraVex.Designer.RDLReport.Property.Other.Label.Description", "Property.Category.Other"),
	Browsable(false)
	]
		public string Label
		{
			get
			{
				return item.Label;
			}
			set
			{
				// Uses the same expression-editor handling as Bookmark.
				if (value == Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
				{
					EditExpression eo = new EditExpression();
					eo.Report = Report;
					eo.ConstList = null;

					eo.DataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);
					eo.InitialValue = ReportLayout.Document.ConvertValues2Texts(eo.DataSetText, string.IsNullOrEmpty(item.Label) ? "= " : item.Label);
					if (eo.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// an expression consisting of "=" only clears the value
						if (eo.Value.Trim() == "=")
						{
							item.Label = "";
							return;
						}
						item.Label = ReportLayout.Document.ConvertTexts2Values(eo.DataSetText, eo.Value);
					}
				}
				else
					item.Label = value;
			}
		}

		#endregion

		#region Parent

		[Browsable(false)]
		public BaseElement Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		#endregion

		#region Report

		[Browsable(false)]
		public CyraVex.Document.Template.RDLReport.Report Report
		{
			get
			{
				ReportTemplateElementContext ctxt = Context as ReportTemplateElementContext;
				if (ctxt != null && ctxt.Layout != null && ctxt.Layout.Document != null)
				{
					return ctxt.Layout.Document.Report;
				}
				return null;
			}
		}

		#endregion

		#region ReportItems

		/// <summary>
		/// Null marks an element that cannot hold report items. For such an element drops are
		/// refused, Paste is disabled and AfterSetContext builds no children. The base setter
		/// ignores the value.
		/// </summary>
		[Browsable(false)]
		public virtual ReportItemCollection ReportItems
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion

		#region SurfaceSnapEnable

		[Browsable(false)]
		public bool SurfaceSnapEnable
		{
			get
			{
				return ReportLayout.SurfaceSnapEnabled;
			}
		}

		#endregion

		#region SurfaceSnapSize

		[Browsable(false)]
		public Size SurfaceSnapSize
		{
			get
			{
				return ReportLayout.SurfaceSnapSize;
			}
		}

		#endregion

		#region ToolTip

		[
	TypeConverter(typeof(BaseElementFieldValuesConverter)),
	SimpleLocalize("CyraVex.Designer.RDLReport.Property.Other.Tooltip", "CyraVex.Designer.RDLReport.Property.Other.Tooltip.Description", "Property.Category.Other"),
	Browsable(false)
	]
		public string ToolTip
		{
			get
			{
				return item.ToolTip;
			}
			set
			{
				// Uses the same expression-editor handling as Bookmark.
				if (value == Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.Common.<Expression...>"))
				{
					EditExpression eo = new EditExpression();
					eo.Report = Report;
					eo.ConstList = null;

					eo.DataSetText = ReportLayout.Document.ConvertDataSetName2Text(DataSetName);
					eo.InitialValue = ReportLayout.Document.ConvertValues2Texts(eo.DataSetText, string.IsNullOrEmpty(item.ToolTip) ? "= " : item.ToolTip);
					if (eo.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// an expression consisting of "=" only clears the value
						if (eo.Value.Trim() == "=")
						{
							item.ToolTip = "";
							return;
						}
						item.ToolTip = ReportLayout.Document.ConvertTexts2Values(eo.DataSetText, eo.Value);
					}
				}
				else
					item.ToolTip = value;
			}
		}
		#endregion

		#endregion

		#region pole - vlastnost - report - display

		#region Visibility

		[SimpleLocalize("CyraVex.Designer.RDLReport.Property.Display.Visibility", "CyraVex.Designer.RDLReport.Property.Display.Visibility.Description", "Property.Category.Display")]
		[Browsable(false)]
		public VisibilityType Visibility
		{
			get
			{
				return visibility;
			}
			set
			{
				visibility = value;
			}
		}

		#endregion

		#endregion

		#region pole - vlastnost - report - layout

		#region ZIndex

		[Browsable(false)]
		public int ZIndex
		{
			get
			{
				return item.ZIndex;
			}
			set
			{
				item.ZIndex = value;
			}
		}
		#endregion

		#region PaintOrder

		/// <summary>
		/// Elements with a smaller number are painted later, over the others.
		/// </summary>
		[Browsable(false)]
		public int PaintOrder
		{
			get
			{
				return paintOrder;
			}
			set
			{
				paintOrder = value;
			}
		}

		#endregion

		#endregion

		#region pole - vlastnost - user control - controls

		#region ReportLayout

		/// <summary>
		/// Null until a Context is set. Pixel and unit conversions throughout the class go through
		/// this layout.
		/// </summary>
		[Browsable(false)]
		public ReportLayout ReportLayout
		{
			get
			{
				if (Context == null)
				{
					return null;
				}
				return (Context as ReportTemplateElementContext).Layout;
			}
		}

		#endregion

		/// <summary>
		/// When true, DataSetName is read from the parent instead of this element's own field.
		/// </summary>
		public bool ParentDataSet = true;

		#endregion

		#region pole - vlastnost - user control - childs

		#region Childs

		/// <summary>
		/// Childs of concrete class are those Report Items which have their own collections of child Report Items (list, rectangle, ...).
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public List<BaseElement> Childs
		{
			get
			{
				return childs;
			}
		}

		/// <summary>
		/// Child elements in ZIndex order. This order drives hit testing and the Z commands, while
		/// painting sorts by PaintOrder.
		/// </summary>
		private List<BaseElement> childs = new List<BaseElement>();

		#endregion

		/// <summary>
		/// When true, SetSize never makes the element smaller than the area its children reach.
		/// </summary>
		public bool ForceSizeToFullChildrenSizes = true;

		#endregion

		#region konstruktor

		/// <summary>
		/// Wraps item and replaces any empty Left, Top, Width or Height with a zero unit. The
		/// parent is only recorded here; the element is not added to the parent's Childs, and
		/// Context is assigned later.
		/// </summary>
		public BaseElement(ReportItem item, BaseElement parent)
		{
			this.item = item;
			// Sizes are in pixels: a 2x2 minimum, 80x24 as the size given to dropped elements, and
			// an empty maximum.
			minimumSize = new Size(2, 2);
			defaultSize = new Size(80, 24);
			maximumSize = System.Drawing.Size.Empty;
			// One dotted black pen, created by the first element, is shared by all elements for
			// drawing the rubber band.
			if (SurfaceSelect == null)
			{
				SurfaceSelect = new Pen(Color.Black);
				SurfaceSelect.DashStyle = DashStyle.Dot;
			}
			transform = TransformType.Move | TransformType.Top | TransformType.Left | TransformType.Right | TransformType.Bottom;
			Unit zero = new Unit(0f);
			if (item.Left.IsEmpty)
				item.Left = zero ;
			if (item.Top .IsEmpty)
				item.Top = zero ;
			if (item.Width.IsEmpty)
				item.Width = zero ;
			if (item.Height.IsEmpty)
				item.Height = zero ;
			visibility = new VisibilityType(this);
			Parent = parent;
		}

		#endregion

		public void OnPropertyChange(PropertyChangeArgs e)
		{
		}

		public virtual System.Drawing.Image ToComboIcon()
		{
			return null;
		}

		public virtual string ToComboString()
		{
			return Name;
		}

		#region public virtual object[] GetSelectedObjects();

		public object[] GetSelectedObjects()
		{
			return new object[] {this};
		}

		#endregion

		#region radek - public void AddChild(BaseElement el);

		/// <summary>
		/// Attaches el below this element. A new item, recognised by ZIndex 0, first takes this
		/// element's style. Then el gets this Context, which rebuilds its own children, and this
		/// parent. Finally it is appended and given a ZIndex equal to the new child count, which
		/// puts it in front.
		/// </summary>
		public void AddChild(BaseElement el)
		{
			if(el.Item != null && el.Item.ZIndex == 0)
			{
				StyleElement.CopyStyle(el.Item.Style, Item.Style);
			}

			el.Context = Context ;
			el.Parent = this;

			childs.Add(el);

			if (el.ZIndex == 0)
			{
				el.ZIndex = Childs.Count;
			}
		}

		#endregion

		#region public void AlignTo...(BaseElement templateElement)

		/// <summary>
		/// 
		/// </summary>
		/// <param name="templateElement"></param>
		public void AlignToBottom(BaseElement templateElement)
		{
			// Moves every selected sibling of templateElement so its bottom edge matches the
			// template's. For a template with Top 10 and Height 5 and an element with Height 2,
			// the new Top is 13. The loop indexes Parent.Childs with the template's indices, which
			// is the same list when the template is this element, as the menu handlers pass.
			if (templateElement != null && templateElement.Parent != null)
			{
				for (int i = 0; i < templateElement.Parent.Childs.Count; i++)
				{
					if (templateElement.Parent.Childs[i].Selected)
					{
						BaseElement el = Parent.Childs[i];
						el.Top = templateElement.Top + (templateElement.Height - el.Height);
					}
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="templateElement"></param>
		public void AlignToLeft(BaseElement templateElement)
		{
			if (templateElement != null && templateElement.Parent != null)
			{
				for (int i = 0; i < templateElement.Parent.Childs.Count; i++)
				{
					if (templateElement.Parent.Childs[i].Selected)
					{
						BaseElement el = Parent.Childs[i];
						// Left edges are made equal.
						el.Left = templateElement.Left;
					}
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="templateElement"></param>
		public void AlignToMiddleHorizontal(BaseElement templateElement)
		{
			if (templateElement != null && templateElement.Parent != null)
			{
				for (int i = 0; i < templateElement.Parent.Childs.Count; i++)
				{
					if (templateElement.Parent.Childs[i].Selected)
					{
						BaseElement el = Parent.Childs[i];
						// Centres by halving pixel sizes. A 100 px template and a 40 px element
						// give an offset of 50 - 20 = 30 px, converted back to the unit type of
						// the template width. Integer division drops odd pixels.
						el.Left = templateElement.Left +
								  ReportLayout.UnitFromPixel(ReportLayout.UnitToPixel(templateElement.Width) / 2 -
															 ReportLayout.UnitToPixel(el.Width) / 2, templateElement.Width.Type);
					}
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="templateElement"></param>
		public void AlignToMiddleVertical(BaseElement templateElement)
		{
			if (templateElement != null && templateElement.Parent != null)
			{
				for (int i = 0; i < templateElement.Parent.Childs.Count; i++)
				{
					if (templateElement.Parent.Childs[i].Selected)
					{
						BaseElement el = Parent.Childs[i];
						// Centres vertically in the same way, converting to the unit type of the
						// template's Top.
						el.Top = templateElement.Top +
								 ReportLayout.UnitFromPixel(ReportLayout.UnitToPixel(templateElement.Height) / 2 -
															ReportLayout.UnitToPixel(el.Height) / 2, templateElement.Top.Type);
					}
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="templateElement"></param>
		public void AlignToRight(BaseElement templateElement)
		{
			if (templateElement != null && templateElement.Parent != null)
			{
				for (int i = 0; i < templateElement.Parent.Childs.Count; i++)
				{
					if (templateElement.Parent.Childs[i].Selected)
					{
						BaseElement el = Parent.Childs[i];
						// Right edges are made equal: Left becomes the template's Left plus the
						// width difference.
						el.Left = templateElement.Left + (templateElement.Width - el.Width);
					}
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="templateElement"></param>
		public void AlignToTop(BaseElement templateElement)
		{
			if (templateElement != null && templateElement.Parent != null)
			{
				for (int i = 0; i < templateElement.Parent.Childs.Count; i++)
				{
					if (templateElement.Parent.Childs[i].Selected)
					{
						Parent.Childs[i].Top = templateElement.Top;
					}
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		#endregion

		#region public BaseElement CloneElement()

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public BaseElement CloneElement()
		{
			// Copies the element by writing its item as RDL XML inside a Report element and
			// reading it back into a new ReportItem and element. The clone gets the same Parent
			// but is not added to any Childs list.
			if (Item == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.NewLineOnAttributes = true;
			settings.Encoding = System.Text.Encoding.UTF8;

			XmlWriter writerCLON = XmlWriter.Create(sb, settings);

			// List, Table, Matrix, Chart and Rectangle items are written in the 2005 schema and
			// all other items in the 2008 schema. The Report element's namespace is chosen to
			// match.
			RDLVersion.Version rdlVersion = RDLVersion.Version.RDL2008;
			if (Item is List)
			{
				rdlVersion = RDLVersion.Version.RDL2005;
			}
			else if (Item is Table)
			{
				rdlVersion = RDLVersion.Version.RDL2005;
			}
			else if (Item is CyraVex.Document.Template.RDLReport.Matrix)
			{
				rdlVersion = RDLVersion.Version.RDL2005;
			}
			else if (Item is Chart)
			{
				rdlVersion = RDLVersion.Version.RDL2005;
			}
			else if (Item is CyraVex.Document.Template.RDLReport.Rectangle)
			{
				rdlVersion = RDLVersion.Version.RDL2005;
			}

			if (rdlVersion == RDLVersion.Version.RDL2005)
				writerCLON.WriteStartElement("Report", "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition");
			else
				writerCLON.WriteStartElement("Report", "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition");

			Item.Write(writerCLON , rdlVersion);

			writerCLON.WriteEndElement();
			writerCLON.Flush();
			writerCLON.Close();

			XmlDocument xmlClon = new XmlDocument();
			try
			{
				xmlClon.LoadXml(sb.ToString());
			}
			catch
			{
			}
			

			// The cloned item is read from the first child node of the wrapping Report element.
			var moneName = (ReportItem.CreateFromXML(xmlClon.DocumentElement.ChildNodes[0]));

			if (moneName != null)
			{
				// CreateElement also gives the clone this element's Context.
				BaseElement newel = CreateElement(moneName);
				newel.Parent = Parent;
				return newel;
			}
			return null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="root"></param>
		private static void ActualizeCyraVexCharts(BaseElement root)
		{
			// After a paste, gives each chart in the pasted tree whose name was recorded at copy
			// time a new RDLChartItem filled from the recorded chart. Chart elements are not
			// searched for nested children.
			if (clipboardCharts.Count == 0)
				return;

			var rootElem = root as ChartElement;
			if (rootElem != null && clipboardCharts.ContainsKey(rootElem.Name))
			{
				rootElem.ActualChart = new ChartElement.RDLChartItem(rootElem);
				rootElem.ActualChart.FromChartItem(clipboardCharts[rootElem .Name]);
			}
			else
			{
				foreach (BaseElement child in root.Childs)
				{
					ActualizeCyraVexCharts(child);
				}
			}
		}

		/// <summary>
		/// Records the ActualChart of every chart in the subtree under root, keyed by name.
		/// Dictionary.Add throws if two charts share a name.
		/// </summary>
		private static void GetAllCyraVexCharts(BaseElement root)
		{
			if (root is ChartElement)
			{
				clipboardCharts.Add(root.Name, (root as ChartElement).ActualChart);
			}
			else
			{
				foreach (BaseElement child in root.Childs)
				{
					GetAllCyraVexCharts(child);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="elements"></param>
		public void CopyElements(List<BaseElement> elements)
		{
			// Replaces the shared clipboard with clones of elements, each shifted 10 units right
			// and down and marked selected. Charts in this element's subtree are recorded so paste
			// can restore their chart data.
			objectClipboard.Clear();
			clipboardCharts.Clear();
			GetAllCyraVexCharts(this);
			foreach (BaseElement el in elements)
			{

				// Solved Bug 11913 - Refresh of grid data when a table is copied / pasted
				// each element is cloned separately
				BaseElement newel = el.CloneElement();
				if (newel != null)
				{
					newel.Left = newel.Left + new Unit(10);
					newel.Top = newel.Top + new Unit(10);
					newel.Selected = true;
					objectClipboard.Add(newel);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="elements"></param>
		public void CutElements(List<BaseElement> elements)
		{
			// Puts the elements themselves on the clipboard after removing them from their
			// parents. Parent is set back afterwards so paste can tell whether it targets the same
			// container, and paste clones them again before inserting.
			objectClipboard.Clear();
			clipboardCharts.Clear();
			GetAllCyraVexCharts(this);
			foreach (BaseElement el in elements)
			{
				if (el.Parent != null)
				{
					BaseElement be = el.Parent;
					el.Parent.RemoveChild(el);
					el.Parent = be;
				}
				objectClipboard.Add(el);
			}
		}

		#endregion

		#region public void DeselectAllElements()

		/// <summary>
		/// Deselects all elements in report template.
		/// </summary>
		public void DeselectAllElements()
		{
			// Clears Selected on the root, found by walking up, and on every descendant.
			List<BaseElement> allElements = new List<BaseElement>();
			BaseElement root = this;
			while (root.Parent != null)
				root = root.Parent;
			AddChildBaseElements(root, allElements);
			foreach (var cBaseElements in allElements)
			{
				cBaseElements.Selected = false;
			}
			root.Selected = false;
		}

		#endregion

		#region public virtual ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement);

		/// <summary>
		/// Builds the common element menu; a subclass may pass its own menu, which gets a separator
		/// followed by these items. Z-order commands are always enabled, nudges need at least one
		/// selected sibling, alignment needs two or more, and paste needs a non-empty clipboard and
		/// a container as target.
		/// </summary>
		public virtual ContextMenuStrip GetContextMenuStrip(ContextMenuStrip menu, BaseElement clickedElement)
		{
			Assembly a = Assembly.GetExecutingAssembly();
			if (menu == null)
			{
				menu = new ContextMenuStrip();
			}
			else
			{
				menu.Items.Add(new ToolStripSeparator());
			}
			int width = 200;
			int height = 22;

			ToolStripMenuItem tsmItem = null;
			ToolStripMenuItem tsmiItem = null;

			// Selection counts refer to this element's siblings, or to the top-level layout items
			// for the root.
			var selectedItems = GetParentSelectedItems();

			//Menu pro presouvani
			tsmItem = new ToolStripMenuItem();
			tsmItem.Name = "miMoveingObjects";
			tsmItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.MovingObjects");
			menu.Items.Add(tsmItem);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miFront";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.IndexToFront.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.IndexToFront");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_Front);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miBack";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.IndexToBack.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.IndexToBack");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_Back);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miUp";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.IndexFront.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.IndexFront");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_Up);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miDown";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.IndexBack.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.IndexBack");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_Down);

			tsmItem.DropDownItems.Add(new ToolStripSeparator());

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miMoveUp";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.MoveUp.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.MoveUp");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(miMoveUp);
			tsmiItem.Enabled = (selectedItems.Count > 0);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miMoveDown";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.MoveDown.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.MoveDown");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(miMoveDown);
			tsmiItem.Enabled = (selectedItems.Count > 0);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miMoveLeft";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.MoveLeft.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.MoveLeft");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(miMoveLeft);
			tsmiItem.Enabled = (selectedItems.Count > 0);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miMoveRight";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.MoveRight.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.MoveRight");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(miMoveRight);
			tsmiItem.Enabled = (selectedItems.Count > 0);
			
			// Nove udelam slozku Align
			tsmItem = new ToolStripMenuItem();
			tsmItem.Name = "miAlignObjects";
			tsmItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.Align");
			menu.Items.Add(tsmItem);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miAlignToLeft";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.AlignToLeft.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.AlignToLeft");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_AlignToLeft);
			tsmiItem.Enabled = selectedItems.Count > 1;

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miAlignToRight";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.AlignToRight.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.AlignToRight");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_AlignToRight);
			tsmiItem.Enabled = selectedItems.Count > 1;

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miAlignToTop";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.AlignToTop.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.AlignToTop");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_AlignToTop);
			tsmiItem.Enabled = selectedItems.Count > 1;

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miAlignToBottom";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.AlignToBottom.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.AlignToBottom");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_AlignToBottom);
			tsmiItem.Enabled = selectedItems.Count > 1;

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miAlignToMiddleHorizontal";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.AlignToCenter.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.AlignToMiddleHorizontal");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_AlignToMiddleHorizontal);
			tsmiItem.Enabled = selectedItems.Count > 1;

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miAlignToMiddleVertical";
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Action.AlignToMiddle.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.AlignToMiddleVertical");
			tsmItem.DropDownItems.Add(tsmiItem);
			tsmiItem.Click += new EventHandler(mi_AlignToMiddleVertical);
			tsmiItem.Enabled = selectedItems.Count > 1;

			menu.Items.Add(new ToolStripSeparator());

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miCopy";
			tsmiItem.Size = new Size(width, height);
			tsmiItem.Click += new EventHandler(mi_Copy);
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Action.Copy.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.Copy");
			menu.Items.Add(tsmiItem);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miCut";
			tsmiItem.Size = new Size(width, height);
			tsmiItem.Click += new EventHandler(mi_Cut);
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Action.Cut.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.BaseElement.Cut");
			menu.Items.Add(tsmiItem);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miPaste";
			tsmiItem.Size = new Size(width, height);
			tsmiItem.Click += new EventHandler(mi_Paste);
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Action.Paste.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Paste");
			tsmiItem.Enabled = (objectClipboard.Count > 0) && (ReportItems != null);
			menu.Items.Add(tsmiItem);

			tsmiItem = new ToolStripMenuItem();
			tsmiItem.Name = "miDelete";
			tsmiItem.Size = new Size(width, height);
			tsmiItem.Click += new EventHandler(mi_Delete);
			tsmiItem.Image = Graphic.GetLocalIcon16(a, "Design.Report.Delete.ico").ToBitmap();
			tsmiItem.Text = Text.GetLocal(a, "CyraVex.Designer.RDLReport.Common.Remove");
			menu.Items.Add(tsmiItem);
			return menu;
		}

		#endregion

		private void miMoveRight(object sender, EventArgs e)
		{
			MoveRightSelected();
		}

		private void miMoveLeft(object sender, EventArgs e)
		{
			MoveLeftSelected();
		}

		private void miMoveDown(object sender, EventArgs e)
		{
			MoveDownSelected();
		}

		private void miMoveUp(object sender, EventArgs e)
		{
			MoveUpSelected();
		}

		/// <summary>
		/// Returns the items of this element's selected siblings. For an element without a parent,
		/// it collects the selected top-level BaseElement items of the layout instead.
		/// </summary>
		public List<ReportItem> GetParentSelectedItems()
		{
			List<ReportItem> cosek = new List<ReportItem>();
			if (Parent != null)
			{
				cosek = Parent.GetSelectedItems();
			}
			else
			{
				cosek = new List<ReportItem>();
				foreach (IElement layoutElement in ReportLayout .Items )
				{
					if (layoutElement.Selected)
					{
						BaseElement blm = layoutElement as BaseElement;
						if (blm != null)
							cosek.Add(blm.item );
					}
				}
			}
			return cosek;
		}

		/// <summary>
		/// Returns the items of this element's selected children, in Childs order.
		/// </summary>
		public List<ReportItem> GetSelectedItems()
		{
			List<ReportItem> cosek = new List<ReportItem>();
			foreach (var el in Childs)
			{
				if (el.Selected)
					cosek.Add(el.Item);
			}
			return cosek;
		}

		public void mi_Paste(object sender, EventArgs e)
		{
			PasteElementsAsChildrens();
		}

		#region public void MoveDownSelected

		/// <summary>
		/// Moves all selected items down.
		/// </summary>
		public void MoveDownSelected()
		{
			// Nudges every selected sibling down by one snap height, or by one pixel when snapping
			// is off, through Location.
			int step = SurfaceSnapEnable ? SurfaceSnapSize.Height : 1;
			if (Parent != null)
				foreach (var be in Parent.Childs)
					if (be.Selected)
						be.Location = new Point(be.Bounds.Left, be.Bounds.Top + step);

			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public void MoveLeftSelected

		/// <summary>
		/// Moves all selected items left.
		/// </summary>
		public void MoveLeftSelected()
		{
			// SetLocation clamps at zero, so a selected sibling already at the left edge stays
			// there.
			int step = SurfaceSnapEnable ? SurfaceSnapSize.Width : 1;
			if (Parent != null)
				foreach (var be in Parent.Childs)
					if (be.Selected)
						be.Location = new Point(be.Bounds.Left - step, be.Bounds.Top);

			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public void MoveRightSelected

		/// <summary>
		/// Moves all selected items right.
		/// </summary>
		public void MoveRightSelected()
		{
			// Nudges the selected siblings right by one snap width, or by one pixel when snapping
			// is off.
			int step = SurfaceSnapEnable ? SurfaceSnapSize.Width : 1;
			if (Parent != null)
				foreach (var be in Parent.Childs)
					if (be.Selected)
						be.Location = new Point(be.Bounds.Left + step, be.Bounds.Top);

			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public void MoveUpSelected

		/// <summary>
		/// Moves all selected items up.
		/// </summary>
		public void MoveUpSelected()
		{
			// SetLocation clamps at zero, so a selected sibling already at the top stays there.
			int step = SurfaceSnapEnable ? SurfaceSnapSize.Height : 1;
			if (Parent != null)
				foreach (var be in Parent.Childs)
					if (be.Selected)
						be.Location = new Point(be.Bounds.Left, be.Bounds.Top - step);

			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public virtual void OnKeyUp(KeyEventArgs e);

		/// <summary>
		/// Should be overriden in childs.
		/// </summary>
		/// <param name="e"></param>
		public virtual void OnKeyUp(KeyEventArgs e)
		{
			// Children get the key first, last child first, and the first child that handles it
			// ends the processing.
			for (int i = Childs.Count - 1; i > -1; i--)
			{
				Childs[i].OnKeyUp(e);
				if (e.Handled)
					return;
			}

			// The root ignores the arrow keys and all other keys, and marks Delete handled without
			// deleting anything.
			if (Parent == null)
			{
				switch (e.KeyCode )
				{
					case Keys.Up:
						return;
					case Keys.Down:
						return;
					case Keys.Left:
						return;
					case Keys.Right:
						return;
					case Keys.Delete:
						e.Handled = true;
						return;
					default:
						return;
				}
			}
			// Only a selected element acts. Arrows nudge all selected siblings, Delete removes
			// them unless this element is ParentMove, and Tab without Shift or Alt moves the
			// selection to the next sibling.
			if (Selected)
			{
				e.Handled = true;
				switch (e.KeyCode )
				{
					case Keys.Up:
						MoveUpSelected();
						break;
					case Keys.Down:
						MoveDownSelected();
						break;
					case Keys.Left:
						MoveLeftSelected();
						break;
					case Keys.Right:
						MoveRightSelected();
						break;
					case Keys.Delete:
						if (!ParentMove)
						{
							DeleteSelected();
						}
						break;
					case Keys.Tab:
						if ((e.Modifiers & Keys.Shift) != Keys.Shift && (e.Modifiers & Keys.Alt) != Keys.Alt)
						{
							SelectNext();
						}
						break;
					// Unlisted keys stay unhandled for the caller, and the property grid is not
					// refreshed.
					default:
						e.Handled = false;
						return;
				}

				if (e.Handled)
					UpdatePropertyGrid();
			}
		}

		#endregion

		/// <summary>
		/// Sorts descending by PaintOrder, with ties ordered by Name using string.Compare.
		/// </summary>
		protected static int CompareElementsByPaintOrder(BaseElement x, BaseElement y)
		{
			return x.PaintOrder < y.PaintOrder
				? 1
			: x.PaintOrder > y.PaintOrder ? -1
			: string.Compare(x.Name, y.Name);
		}

		#region public virtual void OnPaint(GraphicContext context);

		/// <summary>
		/// Paints the children in this element's local coordinates and draws selection handles over
		/// them. It then restores the Graphics state and draws any rubber band.
		/// </summary>
		public virtual void OnPaint(GraphicContext context)
		{
			System.Drawing.Drawing2D.Matrix transform = context.Graphics.Transform;
			RectangleF clipBounds = context.Graphics.ClipBounds;
			// Clipped elements intersect the current clip with their Bounds, taken before the
			// translation so both are in the parent's coordinates. Unclipped elements reset the
			// clip, so their children may draw outside.
			if (Clipped)
			{
				RectangleF restrictBounds = clipBounds;
				restrictBounds.Intersect(Bounds);
				context.Graphics.SetClip(restrictBounds);
			}
			else
			{
				context.Graphics.ResetClip();
			}

			// Children's Bounds are relative to this element, so the origin moves to this
			// element's Left and Top in pixels.
			context.Graphics.TranslateTransform(ReportLayout.UnitToPixel(Left), ReportLayout.UnitToPixel(Top));
			// A copy is sorted so that painting does not reorder Childs, which keeps its ZIndex
			// order for hit testing.
			var buf = new List<BaseElement>(Childs.Count);
			buf.AddRange(Childs);
			buf.Sort(CompareElementsByPaintOrder);
			foreach (BaseElement element in buf)
			{
				element.OnPaint(context);
			}

			// Selection frames are drawn after all children, so no child paints over them. The
			// clip is reset so handles that stick out of an element stay visible.
			foreach (BaseElement element in Childs)
			{
				if (element.Selected)
				{
					context.Graphics.ResetClip();
					if(element.NoResize)
						CoreLayout.Selection.PaintSelection(context.Graphics, element.Bounds, false, TransformType.Move);
					else if (element.ParentMove)
					{
						CoreLayout.Selection.PaintSelection(context.Graphics, element.Bounds, false, TransformType.Right | TransformType.Bottom);
					}
					else
					{
						CoreLayout.Selection.PaintSelection(context.Graphics, element.Bounds, false, TransformType.Move | TransformType.Top | TransformType.Left | TransformType.Right | TransformType.Bottom);
					}
				}
			}

			// The rubber band is drawn after the transform and clip are restored, in the
			// coordinates the Graphics had when this element was called.
			context.Graphics.Transform = transform;
			context.Graphics.SetClip(clipBounds);

			if (dragRect != null)
				context.Graphics.DrawRectangle(SurfaceSelect, dragRect.Left, dragRect.Top, dragRect.Width, dragRect.Height);
		}

		#endregion

		#region public void PasteElementsAsChildrens()

		/// <summary>
		/// 
		/// </summary>
		public void PasteElementsAsChildrens()
		{
			// Pastes clones of the clipboard into this element. An element goes to the parent
			// instead when this element is itself on the clipboard or CanDropObject refuses it.
			if (childs == null || objectClipboard.Count == 0)
			{
				return;
			}

			// Every current selection is cleared, so only the pasted elements end up selected.
			var alreadySelected = GetAllSelectedElements();
			foreach (var be in alreadySelected)
				be.Selected = false;

			// firstTop and firstLeft are the smallest Top and Left on the clipboard. A group
			// pasted into another container is shifted by them, so its top-left element lands at
			// 0,0 and the rest keep their relative offsets: elements at Top 30 and 50 are pasted
			// at 0 and 20.
			Unit firstTop = objectClipboard[0].Top;
			Unit firstLeft = objectClipboard[0].Left;
			bool thesame = false;
			foreach (BaseElement el in objectClipboard)
			{
				if(el.Top < firstTop)
					firstTop = el.Top;
				if(el.Left < firstLeft)
					firstLeft = el.Left;
				// thesame is set when an element with this element's Name is on the clipboard, so
				// pasting onto a copied element goes to its parent instead of into the element
				// itself.
				if (el.Name == Name)
				{
					thesame = true;
				}
			}
			foreach (BaseElement el in objectClipboard)
			{
				if (!thesame && CanDropObject(el))
				{
					BaseElement newel = el.CloneElement();
					// A clone keeps the Parent of the copied element. Pasting back into that same
					// container keeps the clone's own position, which after a copy includes the
					// 10-unit shift from CopyElements.
					if (newel.Parent != this)
					{
						newel.Top = newel.Top - firstTop;
						newel.Left = newel.Left - firstLeft;
					}

					newel.Selected = true;
					// The item joins the report item collection and the element joins Childs.
					// AddChild also gives it this Context before it is named.
					ReportItems.Add(newel.Item);
					AddChild(newel);
					ActualizeCyraVexCharts(newel);

					// The dictionary of child items is filled before any renaming, so visibility
					// toggles that refer to old names can be mapped to the new names afterwards.
					var dict = new MultiValuesDictionary();
					newel.Item.AddChildReportItems(dict);
					// InPastElement makes the Name setter copy the wizard data of the original
					// name instead of renaming it.
					newel.InPastElement = true;
					newel.Name = (Context as ReportTemplateElementContext).Layout.Document.CreateUniqueElementName(newel);
					newel.InPastElement = false;
					newel.UpdateChildrenNames();
					newel.UpdateGroupsNames();
					newel.UpdateVisibilityToggleItemNames(dict);
				}
				else if (Parent != null && Parent.CanDropObject(el))
				{
					// The fallback to the parent repeats the same steps with Parent as the target
					// container.
					BaseElement newel = el.CloneElement();
					if (newel.Parent != Parent)
					{
						newel.Top = newel.Top - firstTop;
						newel.Left = newel.Left - firstLeft;
					}
					newel.Selected = true;
					Parent.ReportItems.Add(newel.Item);
					Parent.AddChild(newel);
					ActualizeCyraVexCharts(newel);
					var dict = new MultiValuesDictionary();
					newel.Item.AddChildReportItems(dict);
					newel.InPastElement = true;
					newel.Name = (Context as ReportTemplateElementContext).Layout.Document.CreateUniqueElementName(newel);
					newel.InPastElement = false;
					newel.UpdateChildrenNames();
					newel.UpdateGroupsNames();
					newel.UpdateVisibilityToggleItemNames(dict);
				}
			}
			// After the paste, this element and its ancestors grow to contain the new children,
			// and the document's visibility toggle items are updated.
			SetSizeRecursive();
			ReportLayout.Document.UpdateVisibilityToggleItems();
			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public void RemoveChild(BaseElement el)

		/// <summary>
		/// 
		/// </summary>
		/// <param name="el"></param>
		public void RemoveChild(BaseElement el)
		{
			// Detaches el from Childs and from this item's report items, then clears el.Parent.
			childs.Remove(el);
			// RemoveReportItemChild updates only page header, body, page footer, rectangle and
			// list items.
			RemoveReportItemChild(item, el.item);
			el.Parent = null;
			UpdatePropertyGrid();
			ReportLayout.UpdateButtonsFromElements();
		}

		#endregion

		#region public virtual void RenderImage()

		/// <summary>
		/// 
		/// </summary>
		public virtual void RenderImage()
		{
		}

		#endregion


		#region public virtual void UpdateParentSize(DragDropProperties ddProperties)

		/// <summary>
		/// 
		/// </summary>
		/// <param name="ddProperties"></param>
		public virtual void UpdateParentSize(DragDropProperties ddProperties)
		{
		}

		#endregion

		[SimpleLocalize("CyraVex.Designer.RDLReport.Common.Style", "CyraVex.Designer.RDLReport.StyleProperties.StyleProperties", "CyraVex.Designer.RDLReport.Common.Properties")]
		[MergableProperty(false)]
		public StyleEditElement DesignStyle { get; set; }

		/// <summary>
		/// Opens the style dialog for the selected siblings, as the style menu command does.
		/// </summary>
		internal void EditStyle ()
		{
			mi_Style(null , null);
		}

		#region public virtual void UpdateParentSizeFromChild(BaseElement element, int oldWidth, int oldHeight)

		/// <summary>
		/// 
		/// </summary>
		/// <param name="element"></param>
		/// <param name="oldWidth"></param>
		/// <param name="oldHeight"></param>
		public virtual void UpdateParentSizeFromChild(BaseElement element, int oldWidth, int oldHeight)
		{
		}

		#endregion

		#region public void ZIndexBack()

		/// <summary>
		/// 
		/// </summary>
		public void ZIndexBack()
		{
			// Moves the selected siblings to the start of Childs in their original relative order,
			// then renumbers ZIndex from 1. For A, B (selected), C, D (selected) the order becomes
			// B, D, A, C.
			List<BaseElement> currentTM = new List<BaseElement>();
			for (int i = Parent.Childs.Count - 1; i > -1; i--)
			{
				if (Parent.Childs[i].Selected)
				{
					currentTM.Add(Parent.Childs[i]);
					Parent.Childs.RemoveAt(i);
				}
			}

			foreach (BaseElement el in currentTM)
			{
				Parent.Childs.Insert(0, el);
			}
			for (int i = 0; i < Parent.Childs.Count; i++)
			{
				Parent.Childs[i].ZIndex = i + 1;
			}
			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public void ZIndexDown()

		/// <summary>
		/// 
		/// </summary>
		public void ZIndexDown()
		{
			// One forward pass swaps each selected sibling with an unselected predecessor, moving
			// it one step back, so A, B (selected), C becomes B, A, C. Adjacent selected elements
			// move as a block.
			for (int i = 1; i < Parent.Childs.Count; i++)
			{
				if (Parent.Childs[i].Selected && !Parent.Childs[i - 1].Selected)
				{
					BaseElement el = Parent.Childs[i];
					Parent.Childs.RemoveAt(i);
					Parent.Childs.Insert(i - 1, el);
				}
			}
			for (int i = 0; i < Parent.Childs.Count; i++)
			{
				Parent.Childs[i].ZIndex = i + 1;
			}
			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public void ZIndexFront()

		/// <summary>
		/// 
		/// </summary>
		public void ZIndexFront()
		{
			// Moves the selected siblings to the end of Childs in their original relative order,
			// so A, B (selected), C, D (selected) becomes A, C, B, D. ZIndex is then renumbered
			// from 1.
			var elements = new List<BaseElement>();
			for (int i = Parent.Childs.Count - 1; i > -1; i--)
			{
				if (Parent.Childs[i].Selected)
				{
					elements.Insert(0,Parent.Childs[i]);
					Parent.Childs.RemoveAt(i);
				}
			}

			foreach (BaseElement el in elements)
			{
				Parent.Childs.Add(el);
			}

			for (int i = 0; i < Parent.Childs.Count; i++)
			{
				Parent.Childs[i].ZIndex = i + 1;
			}

			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region public void ZIndexUp()

		/// <summary>
		/// 
		/// </summary>
		public void ZIndexUp()
		{
			// One backward pass swaps each selected sibling with an unselected successor, moving
			// it one step forward, and ZIndex is renumbered from 1.
			for (int i = Parent.Childs.Count - 2; i > -1; i--)
			{
				if (Parent.Childs[i].Selected && !Parent.Childs[i + 1].Selected)
				{
					BaseElement el = Parent.Childs[i];
					Parent.Childs.RemoveAt(i);
					Parent.Childs.Insert(i + 1, el);
				}
			}
			for (int i = 0; i < Parent.Childs.Count; i++)
			{
				Parent.Childs[i].ZIndex = i + 1;
			}
			UpdatePropertyGrid();
			ReportLayout.SetStreamChanged();
		}

		#endregion

		#region hodne protected pe - metoda

		/// <summary>
		/// Called on the clicked element at the end of each press and release in OnMouseUp. The
		/// base does nothing.
		/// </summary>
		protected virtual void AfterMouseUp()
		{
		}

		/// <summary>
		/// 
		/// </summary>
		protected virtual void AfterSetContext()
		{
			// Rebuilds Childs for a container from ReportItems, using the element the layout
			// returns for each item. AddChild passes this Context down, so nested containers
			// rebuild too, and the result is sorted by ZIndex.
			if (ReportItems != null)
			{
				childs.Clear();
				if (ReportItems.Count > 0)
				{
					foreach (var currentReportItemContainer in ReportItems)
					{
						BaseElement currentElement = ReportLayout.GetElement(currentReportItemContainer) as BaseElement;
						AddChild(currentElement);
					}
					childs.Sort(BaseElement.SortChildsByZIndex);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		protected virtual void AfterSetName()
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="be"></param>
		/// <returns></returns>
		protected virtual bool CanDropObject(BaseElement be)
		{
			// The base refuses every element as a drop or paste target.
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual Point GetLocation()
		{
			// The location in parent pixels is the item position minus the left and top margins.
			return new Point(ReportLayout.UnitToPixel(item.Left ) - GetMarginLeft(), ReportLayout.UnitToPixel(item.Top) - GetMarginTop());
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual int GetMarginBottom()
		{
			return 0;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual int GetMarginLeft()
		{
			return 0;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual int GetMarginRight()
		{
			return 0;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual int GetMarginTop()
		{
			return 0;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		protected virtual Size GetSize()
		{
			// The pixel size is the item size plus the margins on both sides.
			return new Size(ReportLayout.UnitToPixel(item.Width) + GetMarginLeft() + GetMarginRight(),ReportLayout.UnitToPixel(item.Height) + GetMarginTop() + GetMarginBottom());
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void mi_ChildStyle(object sender, EventArgs e)
		{
			// Edits the styles of this element's selected children.
			var selectedItems = GetSelectedItems();
			EditCellStyles(selectedItems);
			UpdatePropertyGrid();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void mi_Style(object sender, EventArgs e)
		{
			// Edits the styles of this element's selected siblings, then renders this element's
			// image again.
			var selectedItems = GetParentSelectedItems();
			EditCellStyles(selectedItems);
			UpdatePropertyGrid();
			RenderImage();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		protected virtual void SetLocation(Point value)
		{
			// Adds the margins back and clamps at zero before storing the position in the unit
			// types the item already uses. With a left margin of 3, a Location X of -5 gives -2,
			// which is stored as 0.
			int finX = value.X + GetMarginLeft();
			int finY = value.Y + GetMarginTop();
			if (finX < 0)
			{
				finX = 0;
			}
			if (finY < 0)
			{
				finY = 0;
			}
			item.Left = ReportLayout.UnitFromPixel(finX, item.Left.Type);
			item.Top = ReportLayout.UnitFromPixel(finY, item.Top.Type);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="value"></param>
		protected virtual void SetSize(Size value)
		{
			// Each child's right and bottom edge, in this element's local pixels, raises the
			// requested size if it reaches further. A child at X 50 with width 40 forces a width
			// of at least 90.
			if (ForceSizeToFullChildrenSizes)
			{
				// the element is at least as large as its children
				foreach (BaseElement el in Childs)
				{
					Size childSize = el.Size;
					Point childLocation = el.Location;
					int bottom = childLocation.X + childSize.Width;
					if (value.Width < bottom)
					{
						value.Width = bottom;
					}
					bottom = childLocation.Y + childSize.Height;
					if (value.Height < bottom)
					{
						value.Height = bottom;
					}
				}
			}
			item.Width = ReportLayout.UnitFromPixel(value.Width, item.Width.Type);
			item.Height = ReportLayout.UnitFromPixel(value.Height, item.Height.Type);
		}

		/// <summary>
		/// Grows this element to contain its children and repeats the check on each parent up the
		/// tree. The root, which has no parent, is never resized, and the walk stops at the first
		/// level that already fits.
		/// </summary>
		protected void SetSizeRecursive()
		{
			bool changed = false;
			int width = Unit.ToPixel(Width);
			int height = Unit.ToPixel(Height);
			foreach (BaseElement el in Childs)
			{
				Size childSize = el.Size;
				Point childLocation = el.Location;
				int bottom = childLocation.X + childSize.Width;
				if (width < bottom)
				{
					changed = true;
					width = bottom;
				}
				bottom = childLocation.Y + childSize.Height;
				if (height < bottom)
				{
					changed = true;
					height = bottom;
				}
			}
			if(changed && parent != null)
			{
				item.Width = ReportLayout.UnitFromPixel(width, item.Width.Type);
				item.Height = ReportLayout.UnitFromPixel(height, item.Height.Type);
				parent.SetSizeRecursive();
			}
		}

		protected virtual void UpdateGroupsNames()
		{
		}

		protected virtual void UpdateVisibilityToggleItemNames(MultiValuesDictionary dict)
		{
		}

		/// <summary>
		/// Orders objects by their ToString text; used to sort the selected objects given to the
		/// property grid.
		/// </summary>
		internal class ObjectAsStringIComparer : IComparer<object>
		{
			public int Compare(object x, object y)
			{
				return x.ToString().CompareTo(y.ToString());
			}
		}

		#region public void UpdatePropertyGrid()

		/// <summary>
		/// 
		/// </summary>
		public void UpdatePropertyGrid()
		{
			// Refreshes the layout's property grid from the whole tree. The combo list gets the
			// root and all descendants in natural name order. The grid shows the selected
			// descendants, or the selected root, or this element when nothing is selected.
			if (ReportLayout == null || ReportLayout.PropertyGrid == null)
				return;

			List<BaseElement> allElements = new List<BaseElement>();
			List<object> labelText = new List<object>();

			BaseElement root = this;
			while (root.Parent != null)
				root = root.Parent;
			allElements.Add(root);
			AddChildBaseElements(root, allElements);

			SimplePropertyGrid pg = ReportLayout.PropertyGrid;

			allElements.Sort(new BaseElementAsStringIComparer());
			int ind = 0;
			var combobs = pg.ComboObjects;
			foreach (BaseElement be in allElements)
			{
				// The combo list is rebuilt only when an element differs from the entry at the
				// same position, so an unchanged list is left in place.
				if (ind >= combobs.Count || pg.ComboObjects[ind++] != be)
				{
					pg.ComboObjects.Clear();
					pg.ComboObjects.AddRange(allElements.ToArray());
					break;
				}
			}

			foreach (BaseElement be in allElements)
			{
				if (be.Selected && be != root)
				{
					labelText.Add(be);
				}
			}

			// The root is shown only when no descendant is selected.
			if (labelText.Count == 0)
				if (root.Selected)
					labelText.Add(root);

			labelText.Sort(new ObjectAsStringIComparer());

			if (labelText.Count == 0)
			{
				pg.SelectedObject = this;
			}
			else if (labelText.Count == 1)
			{
				// The selection is cleared before the single object is set, so the grid gets a new
				// assignment even when the same object was already selected.
				pg.SelectedObject = null;
				pg.SelectedObject = labelText[0];
			}
			else if (labelText.Count > 1)
			{
				pg.SelectedObjects = labelText.ToArray();
			}

			ReportLayout.Invalidate();
		}

		#endregion

		/// <summary>
		/// Replaces a ToggleItem name found in dict with the current name of its item. A dict value
		/// may be a ReportItem or a list, and for a list its first entry is used. Names not found
		/// in dict are left unchanged.
		/// </summary>
		protected void UpdateVisibilityToggleItemname(MultiValuesDictionary dict, CyraVex.Document.Template.RDLReport.Visibility vis)
		{
			if (!string.IsNullOrEmpty(vis.ToggleItem) && dict.ContainsKey(vis.ToggleItem))
			{
				ReportItem ri = dict[vis.ToggleItem] as ReportItem;
				if (ri == null)
				{
					List<object> l = dict[vis.ToggleItem] as List<object>;
					if (l != null && l.Count > 0)
						ri = l[0] as ReportItem;
				}
				if (ri != null)
				{
					vis.ToggleItem = ri.Name;
				}
			}
		}

		#endregion

		#region private metoda

		/// <summary>
		/// Appends all descendants of be depth-first, each parent before its children; be itself is
		/// not added.
		/// </summary>
		private void AddChildBaseElements(BaseElement be, List<BaseElement> list)
		{
			foreach (BaseElement chld in be.Childs)
			{
				list.Add(chld);
				AddChildBaseElements(chld, list);
			}
		}

		/// <summary>
		/// Creates the designer element for an item type and returns null for any other type. Only
		/// text boxes receive this element as parent; the others are created without one.
		/// </summary>
		protected BaseElement CreateElement(ReportItem item)
		{
			BaseElement be = null;
			if (item is CyraVex.Document.Template.RDLReport.Textbox)
			{
				be = new TextBoxElement(item as CyraVex.Document.Template.RDLReport.Textbox, this);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Image)
			{
				be = new ImageElement(item as CyraVex.Document.Template.RDLReport.Image);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Rectangle)
			{
				be = new RectangleElement(item as CyraVex.Document.Template.RDLReport.Rectangle);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Line)
			{
				be = new LineElement(item as CyraVex.Document.Template.RDLReport.Line);
			}
			else if (item is CyraVex.Document.Template.RDLReport.List)
			{
				be = new ListElement(item as CyraVex.Document.Template.RDLReport.List);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Table)
			{
				be = new TableElement(item as CyraVex.Document.Template.RDLReport.Table);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Matrix)
			{
				be = new MatrixElement(item as CyraVex.Document.Template.RDLReport.Matrix);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Chart)
			{
				be = new ChartElement(item as CyraVex.Document.Template.RDLReport.Chart);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Chart2008)
			{
				be = new Chart2008Element(item as CyraVex.Document.Template.RDLReport.Chart2008);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Tablix)
			{
				be = new TablixElement(item as CyraVex.Document.Template.RDLReport.Tablix);
			}
			else if (item is CyraVex.Document.Template.RDLReport.Subreport)
			{
				be = new SubreportElement(item as CyraVex.Document.Template.RDLReport.Subreport);
			}

			// the new element takes over the context of this element
			if (be != null)
			{
				// Setting Context runs AfterSetContext, so a container element builds its children
				// here.
				be.Context = Context;
			}
			return be;
		}

		/// <summary>
		/// Opens one style dialog for all styles of selectedItems, with tabs chosen from this
		/// element's type and the selection. On OK it refreshes images and buttons and marks the
		/// document changed.
		/// </summary>
		protected void EditCellStyles(List<ReportItem> selectedItems)
		{
			bool isChart = false;
			List<Style> styles = new List<Style>();
			foreach (ReportItem ri in selectedItems)
			{
				if (ri is Chart || ri is Chart2008)
				{
					isChart = true;
				}
				styles.Add(ri.Style);
			}
			if (selectedItems.Count > 0)
			{
				StylePropertiesTabsEn propertyTabs;
				// Chart elements get only the border tab and text boxes lose it. The gradient
				// option is hidden unless a chart is selected, and the language option appears
				// when the first item is the report.
				if (this is ChartElement)
				{
					propertyTabs = StylePropertiesTabsEn.Border;
				}
				else
				{
					propertyTabs = StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill | StylePropertiesTabsEn.Image;
				}
				if (this is TextBoxElement)
				{
					propertyTabs &= ~StylePropertiesTabsEn.Border;
				}
				if (!isChart)
				{
					propertyTabs |= StylePropertiesTabsEn.WithoutGradient;
				}

				StylePropertiesOptions options = StylePropertiesOptions.NONE;
				if (selectedItems[0] is CyraVex.Document.Template.RDLReport.Report)
					options |= StylePropertiesOptions.ShowLanguage;
				
				StyleProperties sp = new StyleProperties(styles, propertyTabs, ReportLayout, DataSetName, options);
				if (sp.ShowDialog() == DialogResult.OK)
				{
					ForceRefreshImages(selectedItems);
					ReportLayout.UpdateButtonsFromElements();
					ReportLayout.SetStreamChanged();
					ReportLayout.Invalidate();
				}
			}
		}

		/// <summary>
		/// For selected StyleElements among this element's children and siblings,
		/// BackgroundImage.Value is reassigned to itself so it passes through the setter again.
		/// Every sibling chart has its cached bitmap cleared, after being actualized for the
		/// CyraVex render type.
		/// </summary>
		protected void ForceRefreshImages(List<ReportItem> selectedItems)
		{
			foreach(BaseElement be in Childs)
			{
				if (selectedItems.Contains(be.Item ))
				{
					StyleElement si = be as StyleElement;
					if (si != null)
					{
						si.BackgroundImage.Value = si.BackgroundImage.Value;
					}
				}
			}
			if (Parent != null)
			{
				foreach (BaseElement be in Parent.Childs)
				{
					if (selectedItems.Contains(be.Item ))
					{
						StyleElement si = be as StyleElement;
						if (si != null)
						{
							si.BackgroundImage.Value = si.BackgroundImage.Value;
						}
					}
					ChartElement chartEl = be as ChartElement;
					if (chartEl != null)
					{
						if (ReportLayout.Document.RenderType == ReportDocumentLayout.RenderTypeEnum.CyraVex)
							chartEl.ActualizeChartRDL2Dashboard();
						chartEl.RenderingBitmap = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets pen "line" specified by width, color and style.
		/// </summary>
		/// <param name="c">Pen color.</param>
		/// <param name="w">Pen width.</param>
		/// <param name="s">Line style (<i>Dashed, Default, Dotted, None, Solid</i>).</param>
		/// <returns>Created Pen.</returns>
		protected Pen GetPen(Color c, int w, BorderStyleEnum s)
		{
			// Dashed and Dotted map to the matching pen dash styles; every other style draws
			// solid.
			Pen p = new Pen(c, (float) w);
			p.DashStyle = DashStyle.Solid;
			if (s == BorderStyleEnum.Dashed)
			{
				p.DashStyle = DashStyle.Dash;
			}
			else if (s == BorderStyleEnum.Dotted)
			{
				p.DashStyle = DashStyle.Dot;
			}
			return p;
		}

		protected void mi_BorderStylePaste(object sender, EventArgs e)
		{
			// Lets the user pick a saved style and copies its border part into every selected
			// sibling.
			StyleListEditor sle = new StyleListEditor(ReportLayout, null);
			if (sle.ShowDialog() == DialogResult.OK)
			{
				foreach (var ri in GetParentSelectedItems())
				{
					StyleElement.CopyBorderStyle(ri.Style, sle.SelectedStyle);
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		protected void mi_ChildBorderStylePaste(object sender, EventArgs e)
		{
			// Copies the border part of a chosen saved style into the selected children.
			StyleListEditor sle = new StyleListEditor(ReportLayout, null);
			if (sle.ShowDialog() == DialogResult.OK)
			{
				foreach (var ri in GetSelectedItems())
				{
					StyleElement.CopyBorderStyle(ri.Style, sle.SelectedStyle);
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		protected void mi_ChildStyleCopy(object sender, EventArgs e)
		{
			List<ReportItem> selectedItems = GetSelectedItems();
			// Acts only when exactly one child is selected: its style is copied into a new Style,
			// and the style list editor opens with that copy.
			if (selectedItems.Count == 1)
			{
				Style copyStyle = new Style();
				StyleElement.CopyStyle(copyStyle, selectedItems[0].Style);
				StyleListEditor sle = new StyleListEditor(ReportLayout, copyStyle);
				sle.ShowDialog();
			}
		}

		/// <summary>
		/// Copies the fill part of a chosen saved style into the selected children and refreshes
		/// their images.
		/// </summary>
		protected void mi_ChildTextStylePaste(object sender, EventArgs e)
		{
			StyleListEditor sle = new StyleListEditor(ReportLayout, null);
			if (sle.ShowDialog() == DialogResult.OK)
			{
				var selectedItems = GetSelectedItems();
				foreach (var ri in selectedItems)
				{
					StyleElement.CopyFillStyle(ri.Style, sle.SelectedStyle);
				}
				ForceRefreshImages(selectedItems);
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		protected void mi_StyleCopy(object sender, EventArgs e)
		{
			// Acts only when exactly one sibling is selected, in the same way as
			// mi_ChildStyleCopy.
			var selectedItems = GetParentSelectedItems();
			if (selectedItems.Count == 1)
			{
				Style copyStyle = new Style();
				StyleElement.CopyStyle(copyStyle, selectedItems[0].Style);
				StyleListEditor sle = new StyleListEditor(ReportLayout, copyStyle);
				sle.ShowDialog();
			}
		}

		protected void mi_TextStylePaste(object sender, EventArgs e)
		{
			// Copies the fill part of a chosen saved style into the selected siblings.
			StyleListEditor sle = new StyleListEditor(ReportLayout, null);
			if (sle.ShowDialog() == DialogResult.OK)
			{
				foreach (var ri in GetParentSelectedItems())
				{
					StyleElement.CopyFillStyle(ri.Style, sle.SelectedStyle);
				}
				UpdatePropertyGrid();
				ReportLayout.SetStreamChanged();
			}
		}

		/// <summary>
		/// Returns the selected elements of the whole tree, root included, depth-first from the
		/// root.
		/// </summary>
		private List<BaseElement> GetAllSelectedElements()
		{
			BaseElement root = this;
			while (root.parent != null) root = root.parent;
			List<BaseElement> selected = new List<BaseElement>();
			GetAllSelectedElements(root, selected);
			return selected;
		}

		private void GetAllSelectedElements(BaseElement parent, List<BaseElement> list)
		{
			if (parent.Selected) list.Add(parent);
			if (parent.Childs != null)
			{
				foreach (var a in parent.Childs)
				{
					GetAllSelectedElements(a, list);
				}
			}
		}

		#region private void DeleteSelected()

		/// <summary>
		/// Removes every selected sibling, walking backwards so removals do not shift the indices
		/// still to be visited, and drops each removed element's wizard data.
		/// </summary>
		private void DeleteSelected()
		{
			if (Parent != null)
			{
				BaseElement parent = Parent;
				for (int i = parent.Childs.Count - 1; i > -1; i--)
				{
					BaseElement el = parent.Childs[i];
					if (el.Selected)
					{
						parent.RemoveChild(el);
						ReportLayout.Document.RemoveWizardData(el.Name);
						ReportLayout.SetStreamChanged();
					}
				}
			}
		}

		#endregion

		#region private System.Drawing.Rectangle GetClippingBounds()

		private System.Drawing.Rectangle GetClippingBounds()
		{
			// Returns this element's bounds in its own local coordinates, widened by 4 pixels on
			// each side. With the base GetLocation, X works out to minus the left margin minus 4.
			return new Rectangle(Bounds.X - ReportLayout.UnitToPixel(Left) - 4, Bounds.Y - ReportLayout.UnitToPixel(Top) - 4, Bounds.Width + 8, Bounds.Height + 8);
		}

		#endregion

		#region private TransformType GetCurrentClipped(int x, int y, System.Drawing.Rectangle rect, System.Drawing.Rectangle clippingRect, TransformType transform)

		private TransformType GetCurrentClipped(int x, int y, System.Drawing.Rectangle rect, System.Drawing.Rectangle clippingRect, TransformType transform)
		{
			// Hit-tests a point against rect widened by 4 pixels. Resize handles are 8x8 squares
			// centred on the side midpoints and the corners, and only the handles allowed by
			// transform count. Midpoints are tested before corners, and Move is returned only for
			// points inside rect itself. For rect (10, 10, 100, 50) the right handle is (106, 31,
			// 8, 8), so the point (110, 35) returns Right.
			Rectangle clip = new Rectangle(rect.X - 4, rect.Y - 4, rect.Width + 8, rect.Height + 8);
			if (transform != TransformType.None && clip.Contains(x, y))
			{
				if (((int)transform & (int) TransformType.Right) > 0)
				{
					clip = new Rectangle(rect.X + rect.Width - 4, rect.Y + rect.Height / 2 - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return TransformType.Right;
					}
				}
				if (((int)transform & (int) TransformType.Bottom) > 0)
				{
					clip = new Rectangle(rect.X + rect.Width / 2 - 4, rect.Y + rect.Height - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return TransformType.Bottom;
					}
				}
				if (((int)transform & (int) TransformType.Top) > 0)
				{
					clip = new Rectangle(rect.X + rect.Width / 2 - 4, rect.Y - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return TransformType.Top;
					}
				}
				if (((int)transform & (int) TransformType.Left) > 0)
				{
					clip = new Rectangle(rect.X - 4, rect.Y + rect.Height / 2 - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return TransformType.Left;
					}
				}
				if (((int)transform & (int) TransformType.Top) > 0 && ((int)transform & (int) TransformType.Left) > 0)
				{
					clip = new Rectangle(rect.X - 4, rect.Y - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return (TransformType.Top | TransformType.Left);
					}
				}
				if (((int)transform & (int) TransformType.Top) > 0 && ((int)transform & (int) TransformType.Right) > 0)
				{
					clip = new Rectangle(rect.X + rect.Width - 4, rect.Y - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return (TransformType.Top | TransformType.Right);
					}
				}
				if (((int)transform & (int) TransformType.Bottom) > 0 && ((int)transform & (int) TransformType.Right) > 0)
				{
					clip = new Rectangle(rect.X + rect.Width - 4, rect.Y + rect.Height - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return (TransformType.Bottom | TransformType.Right);
					}
				}
				if (((int)transform & (int) TransformType.Bottom) > 0 && ((int)transform & (int) TransformType.Left) > 0)
				{
					clip = new Rectangle(rect.X - 4, rect.Y + rect.Height - 4, 8, 8);
					if (clip.Contains(x, y))
					{
						return (TransformType.Bottom | TransformType.Left);
					}
				}
				if (((int)transform & (int) TransformType.Move) > 0 && rect.Contains(x, y))
				{
					return TransformType.Move;
				}
			}
			return TransformType.None;
		}

		#endregion

		private DragArgs GetDragDropEventArgs(DragArgs e)
		{
			// Converts to this element's local coordinates by subtracting Left and Top in pixels;
			// margins are not subtracted. The screen point is kept for drag offsets.
			return new DragArgs(e.X - ReportLayout.UnitToPixel(Left), e.Y - ReportLayout.UnitToPixel(Top), e.Data, e.Effect, e.KeyState, e.Screen);
		}

		private MouseArgs GetMouseArgs(MouseArgs e)
		{
			// Converts mouse events to local coordinates in the same way.
			return new MouseArgs(e.X - ReportLayout.UnitToPixel(Left), e.Y - ReportLayout.UnitToPixel(Top), e.Button, e.Clicks, e.Delta, e.Screen);
		}

		#region private void mi_AlignToBottom(object sender, EventArgs e)

		/// <summary>
		/// The align menu handlers pass this element as the template, so the selected siblings
		/// align to the element whose menu was opened.
		/// </summary>
		private void mi_AlignToBottom(object sender, EventArgs e)
		{
			AlignToBottom(this);
		}

		#endregion

		#region private void mi_AlignToLeft(object sender, EventArgs e)

		private void mi_AlignToLeft(object sender, EventArgs e)
		{
			AlignToLeft(this);
		}

		#endregion

		#region private void mi_AlignToMiddleHorizontal(object sender, EventArgs e)

		private void mi_AlignToMiddleHorizontal(object sender, EventArgs e)
		{
			AlignToMiddleHorizontal(this);
		}

		#endregion

		#region private void mi_AlignToMiddleVertical(object sender, EventArgs e)

		private void mi_AlignToMiddleVertical(object sender, EventArgs e)
		{
			AlignToMiddleVertical(this);
		}

		#endregion

		#region private void mi_AlignToRight(object sender, EventArgs e)

		private void mi_AlignToRight(object sender, EventArgs e)
		{
			AlignToRight(this);
		}

		#endregion

		#region private void mi_AlignToTop(object sender, EventArgs e)

		private void mi_AlignToTop(object sender, EventArgs e)
		{
			AlignToTop(this);
		}

		#endregion

		#region private void mi_Back(object sender, EventArgs e)

		private void mi_Back(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				ZIndexBack();
			}
		}

		#endregion

		#region private void mi_Copy(object sender, EventArgs e)

		/// <summary>
		/// Collects the selected siblings from last to first, so the clipboard holds them in
		/// reverse Childs order.
		/// </summary>
		private void mi_Copy(object sender, EventArgs e)
		{
			List<BaseElement> lbe = new List<BaseElement>();
			if (Parent != null)
			{
				BaseElement parent = Parent;
				for (int i = parent.Childs.Count - 1; i > -1; i--)
				{
					BaseElement el = parent.Childs[i];
					if (el.Selected)
					{
						lbe.Add(el);
					}
				}
				if (lbe.Count > 0)
				{
					CopyElements(lbe);
				}
			}
		}

		#endregion

		#region private void mi_Cut(object sender, EventArgs e)

		private void mi_Cut(object sender, EventArgs e)
		{
			// Collects the selected siblings in the same way as mi_Copy, but cuts them.
			List<BaseElement> lbe = new List<BaseElement>();
			if (Parent != null)
			{
				BaseElement parent = Parent;
				for (int i = parent.Childs.Count - 1; i > -1; i--)
				{
					BaseElement el = parent.Childs[i];
					if (el.Selected)
					{
						lbe.Add(el);
					}
				}
				if (lbe.Count > 0)
				{
					CutElements(lbe);
				}
			}
		}

		#endregion

		#region private void mi_Delete(object sender, EventArgs e)

		private void mi_Delete(object sender, EventArgs e)
		{
			DeleteSelected();
		}

		#endregion

		#region private void mi_Down(object sender, EventArgs e)

		private void mi_Down(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				ZIndexDown();
			}
		}

		#endregion

		#region private void mi_Front(object sender, EventArgs e)

		private void mi_Front(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				ZIndexFront();
			}
		}

		#endregion

		#region private void mi_Up(object sender, EventArgs e)

		private void mi_Up(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				ZIndexUp();
			}
		}

		#endregion

		#region private void RemoveReportItemChild(ReportItem parent, ReportItem child)

		/// <summary>
		/// Removes child from the report items of parent when parent is a page header, body, page
		/// footer, rectangle or list. For any other item type nothing is removed.
		/// </summary>
		private void RemoveReportItemChild(ReportItem parent, ReportItem child)
		{
			CyraVex.Document.Template.RDLReport.PageHeader ph = parent as CyraVex.Document.Template.RDLReport.PageHeader;
			if (ph != null)
			{
				ph.ReportItems.Remove(child);
				return;
			}

			CyraVex.Document.Template.RDLReport.Body b = parent as CyraVex.Document.Template.RDLReport.Body;
			if (b != null)
			{
				b.ReportItems.Remove(child);
				return;
			}

			CyraVex.Document.Template.RDLReport.PageFooter pf = parent as CyraVex.Document.Template.RDLReport.PageFooter;
			if (pf != null)
			{
				pf.ReportItems.Remove(child);
				return;
			}

			CyraVex.Document.Template.RDLReport.Rectangle r = parent as CyraVex.Document.Template.RDLReport.Rectangle;
			if (r != null)
			{
				r.ReportItems.Remove(child);
				return;
			}

			CyraVex.Document.Template.RDLReport.List l = parent as CyraVex.Document.Template.RDLReport.List;
			if (l != null)
			{
				l.ReportItems.Remove(child);
				return;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Deselects all siblings and selects the one after this element in Childs, wrapping to the
		/// first. With three siblings and this one last, index 3 is past the end, so index 0 is
		/// selected. Nothing happens with fewer than two siblings.
		/// </summary>
		private void SelectNext()
		{
			if (Parent != null && Parent.Childs.Count > 1)
			{
				int i = 0;
				foreach (var be in Parent.Childs)
				{
					be.Selected = false;
				}
				foreach (var be in Parent.Childs)
				{
					if (be == this)
					{
						if (i + 1 > Parent.Childs.Count - 1)
						{
							i = 0;
						}
						else
						{
							i++;
						}
						Parent.Childs[i].Selected = true;
						return;
					}
					i++;
				}
			}
		}

		/// <summary>
		/// Gives every descendant a new unique name, depth-first; paste calls it after naming the
		/// pasted element.
		/// </summary>
		private void UpdateChildrenNames()
		{
			if (childs == null || childs.Count == 0)
				return;
			foreach (BaseElement childEl in childs)
			{
				childEl.Name = ReportLayout.Document.CreateUniqueElementName(childEl);
				childEl.UpdateChildrenNames();
			}
		}

		#region public virtual void Dispose()

		/// <summary>
		/// Disposes the whole subtree, clears Childs and drops the parent reference. The element is
		/// not removed from its parent's Childs.
		/// </summary>
		public virtual void Dispose()
		{
			if (Childs != null)
			{
				foreach (var element in Childs)
				{
					if (element != null)
					{
						element.Dispose();
					}
				}
				Childs.Clear();
			}

			parent = null;
		}

		#endregion

		#region pole - klicove slovo - private new protected

		/// <summary>
		/// Clipboard shared by all elements. It holds clones after a copy and the elements
		/// themselves after a cut.
		/// </summary>
		protected static List<BaseElement> objectClipboard = new List<BaseElement>();
		/// <summary>
		/// Chart data recorded at copy or cut time, keyed by chart element name, and read back by
		/// paste.
		/// </summary>
		static Dictionary<string, ChartElement.RDLChartItem> clipboardCharts = new Dictionary<string, ChartElement.RDLChartItem>();
		/// <summary>
		/// Dotted pen for the rubber band, created by the first element constructed.
		/// </summary>
		private static System.Drawing.Pen SurfaceSelect = null;

		/// <summary>
		/// Natural order on ToComboString. The text before a trailing run of digits is compared
		/// with String.Compare, and on a tie the digits are compared as numbers, so Textbox2 sorts
		/// before Textbox10.
		/// </summary>
		internal class BaseElementAsStringIComparer : IComparer<BaseElement>
		{
			#region IComparer<BaseElement> Members

			public int Compare(BaseElement x, BaseElement y)
			{
				string tos1 = x.ToComboString();
				string tos1a = y.ToComboString();
				int multiplier = 1;
				int normal1 = 0;
				int index = tos1.Length;
				// Digits are read from the end and the first character is never examined. Each
				// digit is weighted by a power of ten starting at 10, which scales the number but
				// keeps the order.
				while (--index > 0)
				{
					if (!char.IsDigit(tos1[index]))
					{
						break;
					}
				
					normal1 += (tos1[index] - '0') * (multiplier *= 10);
				}
				multiplier = 1;
				int normal2 = 0;
				int index2 = tos1a.Length;
				while (--index2 > 0)
				{
					if (!char.IsDigit(tos1a[index2]))
					{
						break;
					}
					normal2 += (tos1a[index2] - '0') * (multiplier *= 10);
				}
				// For Textbox2 and Textbox10 both prefixes are Textbox and the weighted numbers
				// are 20 and 100, so the result is -80 and Textbox2 comes first.
				int value = String.Compare(tos1.Substring(0, index + 1), tos1a.Substring(0, index2 + 1));
				if (value == 0)
				{
					value = normal1 - normal2;
				}
				return value;
			}

			#endregion
		}

		#endregion

		#region pole - konstanta a priznaky

		private const int RESIZE_GAP = 4;
		/// <summary>
		/// When true, OnPaint limits this element's painting, its children included, to its Bounds.
		/// </summary>
		protected bool Clipped = true;

		/// <summary>
		/// A selected NoResize element offers only Move for hit testing and painting.
		/// </summary>
		public bool NoResize;
		/// <summary>
		/// Right click shows the parent's context menu instead of this element's.
		/// </summary>
		public bool ParentMenu;
		/// <summary>
		/// The position belongs to the parent. Left and Top setters ignore values, a body drag
		/// moves the top-level ancestor, only right and bottom handles are offered, and Delete is
		/// ignored.
		/// </summary>
		public bool ParentMove;
		/// <summary>
		/// The parent's UpdateParentSize is called during drags, and no move cursor is shown for
		/// the element.
		/// </summary>
		public bool ParentResizeAware;

		/// <summary>
		/// Rubber band in the coordinates given to this element's mouse handlers; null when no band
		/// is being drawn.
		/// </summary>
		private CyraVex.Designer.Controls.Layout.CoreLayout.DragRectangle dragRect;
		#endregion

		#region pole - klicove slovo - private

		/// <summary>
		/// True only while a pasted element gets its new name, which makes the Name setter copy
		/// wizard data instead of renaming it.
		/// </summary>
		public bool InPastElement;
 
		private bool active;
		private System.Drawing.Rectangle clip;
		private IElementContext context;
		private System.Drawing.Size defaultSize;
		private string group;
		private System.Drawing.Size maximumSize;
		private System.Drawing.Size minimumSize;
		private bool selected;

		private TransformType transform;

		private ContentType type;

		private string dataSetName;

		#endregion

		/// <summary>
		/// Report item that stores this element's position, size, name, style and ZIndex.
		/// </summary>
		private ReportItem item;

		/// <summary>
		/// Owning element, or null for the root; AddChild sets it and RemoveChild clears it.
		/// </summary>
		private BaseElement parent;

		private VisibilityType visibility;

		private int paintOrder;
	}
}

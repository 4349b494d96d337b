/*
 * Extends the CoreLayout designer surface so that elements implementing ICustomElement receive
 * their own mouse and drag callbacks, and adds a move handle to the selection frame. Each mouse or
 * drag override converts the pointer to base coordinates with ToBase, finds the element under it
 * with GetCurrent, notifies that element, and then calls a virtual two-argument hook. That hook
 * runs the base handling only if the element left Handled false. The forEvent field carries the
 * hovered element across move and up events to produce enter and leave calls, and SelectToGrid
 * sends the selected items and links to the property grid.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.Controls.Layout
{
    public class CustomCoreLayout : CoreLayout
    {
        /// <summary>
        /// Element last treated as under the pointer. OnMouseMove updates it only while no button
        /// is held, so during a press it keeps pointing at the element hovered when the button went
        /// down, and OnMouseUp reconciles it with the element under the release point.
        /// </summary>
        private IElement forEvent;

        public CustomCoreLayout()
        { }

        protected override void SelectionPaint(Graphics g, Rectangle rect, bool itemActive, TransformType transform, bool focus)
        {
            CustomSelection.PaintSelection(g, rect, itemActive, transform, focus);
        }

        protected override TransformType SelectionGetCurrent(int x, int y, Rectangle rect, bool itemActive, TransformType transform)
        {
            // Hit-testing goes through CustomSelection, which uses the same handle rectangle as
            // painting, so a click on the drawn handle yields TransformType.Move.
            return CustomSelection.GetCurrent(x, y, rect, itemActive, transform);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // ToBase maps client coordinates into the layout's base coordinates, and GetCurrent is
            // queried with these converted values; the screen point is kept separately in the
            // args.
            Point p = ToBase(e.Location);

            MouseArgs arg = new MouseArgs(p.X, p.Y, e.Button, e.Clicks, e.Delta, this.PointToScreen(e.Location));

            ItemContext context = GetCurrent(arg.X, arg.Y);

            // The element may set arg.Handled here to keep the base control's press handling from
            // running in the hook below.
            if (context != null && context.Item != null)
                if (context.Item is ICustomElement)
                    ((ICustomElement)context.Item).OnMouseDown(this, arg);

            // Called even when no element was hit; subclasses can override this overload to
            // intercept the press after elements have seen it.
            OnMouseDown(e, arg);
        }

        protected virtual void OnMouseDown(MouseEventArgs e, MouseArgs arg)
        {
            if (!arg.Handled)
                base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Point p = ToBase(e.Location);

            MouseArgs arg = new MouseArgs(p.X, p.Y, e.Button, e.Clicks, e.Delta, this.PointToScreen(e.Location));

            ItemContext context = GetCurrent(arg.X, arg.Y);

            // Three cases: a tracked element with the release over a different element, a tracked
            // element released over itself, and nothing tracked.
            if (forEvent != null)
            {
                // Released over something else: the tracked element gets MouseUp followed by
                // MouseLeave, and tracking moves to the new element with MouseEnter, which does
                // not also receive MouseUp. If context.Item is null the old element is left and
                // forEvent stays null. When GetCurrent returns null, neither branch runs and no
                // element receives the release.
                if (context != null && context.Item != forEvent)
                {
                    if (forEvent is ICustomElement)
                    {
                        ICustomElement item = (ICustomElement)forEvent;
                        item.OnMouseUp(this, arg);
                        item.OnMouseLeave(this, arg);
                    }

                    forEvent = null;

                    if (context.Item != null)
                    {
                        if (context.Item is ICustomElement)
                            ((ICustomElement)context.Item).OnMouseEnter(this, arg);

                        forEvent = context.Item;
                    }
                }
                else if (context != null && context.Item is ICustomElement)
                    ((ICustomElement)context.Item).OnMouseUp(this, arg);
            }
            else if (context != null && context.Item != null)
                if (context.Item is ICustomElement) 
                ((ICustomElement)context.Item).OnMouseUp(this, arg);

            OnMouseUp(e, arg);
        }

        protected virtual void OnMouseUp(MouseEventArgs e, MouseArgs arg)
        {
            if (!arg.Handled)
                base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point p = ToBase(e.Location);

            MouseArgs arg = new MouseArgs(p.X, p.Y, e.Button, e.Clicks, e.Delta, this.PointToScreen(e.Location));

            ItemContext context = GetCurrent(arg.X, arg.Y);

            if (context != null && context.Item != null)
            {
                // Button held: moves go only to the tracked element, wherever the pointer is, and
                // forEvent is not changed, so enter and leave are deferred until the release.
                if (Control.MouseButtons != MouseButtons.None)
                {
                    if (forEvent is ICustomElement)
                        ((ICustomElement)forEvent).OnMouseMove(this, arg);
                }
                else
                {
                    // Hover with no button: on a change of element the old one gets MouseLeave
                    // before the new one gets MouseEnter, then the current one gets MouseMove.
                    // Example: moving from A onto B gives A.Leave, B.Enter, B.Move.
                    if (forEvent != context.Item)
                    {
                        if (forEvent is ICustomElement)
                            ((ICustomElement)forEvent).OnMouseLeave(this, arg);

                        if (context.Item is ICustomElement)
                            ((ICustomElement)context.Item).OnMouseEnter(this, arg);
                    }

                    if (context.Item is ICustomElement)
                        ((ICustomElement)context.Item).OnMouseMove(this, arg);

                    forEvent = context.Item;
                }
            }
            else
            {
                // Pointer over empty space: a held button still routes moves to the tracked
                // element; otherwise the tracked element is left once and cleared, so later moves
                // over empty space raise nothing.
                if (Control.MouseButtons != MouseButtons.None)
                {
                    if (forEvent is ICustomElement)
                        ((ICustomElement)forEvent).OnMouseMove(this, arg);
                }
                else if (forEvent != null)
                {
                    if (forEvent is ICustomElement)
                        ((ICustomElement)forEvent).OnMouseLeave(this, arg);

                    forEvent = null;
                }
            }

            OnMouseMove(e, arg);
        }

        protected virtual void OnMouseMove(MouseEventArgs e, MouseArgs arg)
        {
            if (!arg.Handled)
                base.OnMouseMove(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // DragEventArgs reports screen coordinates, so they go through PointToClient before
            // ToBase; the original screen point is stored in the args.
            Point p = ToBase(this.PointToClient(new Point(e.X, e.Y)));

            DragArgs arg = new DragArgs(p.X, p.Y, e.Data, e.Effect, e.KeyState, new Point(e.X, e.Y));

            ItemContext context = GetCurrent(arg.X, arg.Y);

            if (context != null && context.Item != null)
                if (context.Item is ICustomElement)
                {
                    ((ICustomElement)context.Item).OnDragOver(this, arg);

                    // Copying the effect back lets the element choose the drop effect shown for
                    // the drag; it happens before the hook, so the base handler sees the same
                    // value.
                    e.Effect = arg.Effect;
                }

            OnDragOver(e, arg);
        }

        protected virtual void OnDragOver(DragEventArgs e, DragArgs arg)
        {
            if (!arg.Handled)
                base.OnDragOver(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            Point p = ToBase(this.PointToClient(new Point(e.X, e.Y)));

            DragArgs arg = new DragArgs(p.X, p.Y, e.Data, e.Effect, e.KeyState, new Point(e.X, e.Y));

            ItemContext context = GetCurrent(arg.X, arg.Y);

            // Unlike OnDragOver, any Effect the element sets is not copied back to e here.
            if (context != null && context.Item != null)
                if (context.Item is ICustomElement) 
                    ((ICustomElement)context.Item).OnDragDrop(this, arg);

            OnDragDrop(e, arg);
        }

        protected virtual void OnDragDrop(DragEventArgs e, DragArgs arg)
        {
            if (!arg.Handled)
                base.OnDragDrop(e);
        }

        /// <summary>
        /// Builds two lists from the selected items and, when LinksPropertyEnabled is set, the
        /// selected links. list holds what the grid edits: an IPropertyElement contributes whatever
        /// GetSelectedObjects returns (possibly several objects or none), other elements contribute
        /// themselves. comboList holds each selected element once. Nothing happens if PropertyGrid
        /// is null.
        /// </summary>
        protected override void SelectToGrid()
        {
            if (PropertyGrid != null)
            {
                List<object> list = new List<object>();
                List<object> comboList = new List<object>();
                for (int loop = 0; loop < Items.Count; loop++)
                {
                    if (Items[loop].Selected)
                    {
                        if (Items[loop] is IPropertyElement)
                            list.AddRange(((IPropertyElement)Items[loop]).GetSelectedObjects());
                        else
                            list.Add(Items[loop]);

                        comboList.Add(Items[loop]);
                    }
                }

                if (LinksPropertyEnabled)
                {
                    for (int loop = 0; loop < Links.Count; loop++)
                    {
                        if (Links[loop].Selected)
                        {
                            if (Links[loop] is IPropertyElement)
                                list.AddRange(((IPropertyElement)Links[loop]).GetSelectedObjects());
                            else
                                list.Add(Links[loop]);

                            comboList.Add(Links[loop]);
                        }
                    }
                }

                SelectToGrid(list.ToArray());

                // The combo object comes from comboList rather than list, so one selected
                // IPropertyElement exposing three objects still counts as a single selection; with
                // zero or several selected elements SelectedComboObject is left as it was.
                if (comboList.Count == 1)
                    PropertyGrid.SelectedComboObject = comboList[0];
            }
        }

        /// <summary>
        /// Selection painting and hit-testing that wrap CoreLayout.Selection with an extra handle
        /// bitmap; PaintSelection and GetCurrent compute the same rectangle for it, so changing the
        /// offset in one must be matched in the other.
        /// </summary>
        public static class CustomSelection
        {
            /// <summary>
            /// Built once in the static constructor and shared by every layout; its 11-pixel size
            /// drives both the paint offset and the hit rectangle.
            /// </summary>
            private static Bitmap Bitmap;

            static CustomSelection()
            {
                // Glyph drawn into the 11×11 bitmap: a white interior inside a black border whose
                // four corner pixels are left undrawn, a cross through the centre at 5, and a
                // three-pixel crossbar near the outer end of each arm.
                Bitmap = new Bitmap(11, 11);

                Graphics g = Graphics.FromImage(Bitmap);

                g.FillRectangle(Brushes.White, 1, 1, Bitmap.Width - 2, Bitmap.Height - 2);

                g.DrawLine(new Pen(Color.Black), 1, 0, Bitmap.Width - 2, 0);
                g.DrawLine(new Pen(Color.Black), 0, 1, 0, Bitmap.Height - 2);
                g.DrawLine(new Pen(Color.Black), 1, Bitmap.Height - 1, Bitmap.Width - 2, Bitmap.Height - 1);
                g.DrawLine(new Pen(Color.Black), Bitmap.Width - 1, 1, Bitmap.Width - 1, Bitmap.Height - 2);

                g.DrawLine(new Pen(Color.Black), 2, Bitmap.Height / 2, Bitmap.Width - 3, Bitmap.Height / 2);
                g.DrawLine(new Pen(Color.Black), Bitmap.Width / 2, 2, Bitmap.Width / 2, Bitmap.Height - 3);

                g.DrawLine(new Pen(Color.Black), Bitmap.Width / 2 - 1, 3, Bitmap.Width / 2 + 1, 3);
                g.DrawLine(new Pen(Color.Black), 3, Bitmap.Height / 2 - 1, 3, Bitmap.Height / 2 + 1);
                g.DrawLine(new Pen(Color.Black), Bitmap.Width / 2 - 1, Bitmap.Height - 4, Bitmap.Width / 2 + 1, Bitmap.Height - 4);
                g.DrawLine(new Pen(Color.Black), Bitmap.Width - 4, Bitmap.Height / 2 - 1, Bitmap.Width - 4, Bitmap.Height / 2 + 1);

                g.Dispose();
            }

            public static void PaintSelection(Graphics g, Rectangle rect, bool itemActive, TransformType transform, bool focus)
            {
                CoreLayout.Selection.PaintSelection(g, rect, itemActive, transform, focus);

                // Only the active item gets the handle.
                if (itemActive)
                {
                    // Example with rect (100, 50, 80, 30): x = 100 + 12 - 5 - 2 = 105 and y = 50 -
                    // 5 - 2 = 43, so the glyph spans 105–115 by 43–53 and straddles the top edge;
                    // for widths of 24 or less the 12-pixel inset is dropped and x becomes 93.
                    g.DrawImage(Bitmap, rect.X + (rect.Width > 24 ? 12 : 0) - Bitmap.Width / 2 - 2, rect.Y - Bitmap.Height / 2 - 2);
                }
            }

            internal static TransformType GetCurrent(int x, int y, Rectangle rect, bool itemActive, TransformType transform)
            {
                // The handle wins over the base hit test only for an active item whose allowed
                // transforms include Move; in every other case, including a point outside the
                // handle, the base selection decides.
                if (itemActive)
                    if ((transform & TransformType.Move) == TransformType.Move)
                        if (new Rectangle(rect.X + (rect.Width > 24 ? 12 : 0) - Bitmap.Width / 2 - 2, rect.Y - Bitmap.Height / 2 - 2, Bitmap.Width, Bitmap.Height).Contains(x, y)) return TransformType.Move;

                return CoreLayout.Selection.GetCurrent(x, y, rect, itemActive, transform);
            }
        }
    }
}

/*
 * Extends Box with a "current" item picked by clicking. The current item is drawn filled and
 * bordered, and while one is set the box is subscribed to the current CoreLayout's
 * OnDemandElement, so the layout can ask for a new element of that item. Each element it hands out
 * goes through Box.GetElement and so gets a unique name. Changing the layout first resets the
 * current item and the highlights through SetDefault.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.Controls.Layout.Box
{
    public class CoreBox : Box
    {
        #region Property

        private IBoxItem current;

        #endregion

        #region Init

        /// <summary>
        /// Clears hover and current state, then repaints, so no stale row stays marked.
        /// </summary>
        public void SetDefault()
        {
            this.categoryHighlight = null;
            this.itemHighlight = null;
            this.current = null;
            this.Refresh();
        }

        protected override void SetCurrentLayout(Control layout)
        {
            // Reset runs before the base stores the new layout.
            this.SetDefault();
            base.SetCurrentLayout(layout);
        }

        #endregion

        #region Draw

        protected override void DrawItem(Graphics g, IBoxItem item, int x, int y, bool highlight, bool select)
        {
            // The current item is always drawn both filled and bordered, whatever the hover state.
            base.DrawItem(g, item, x, y, highlight || item == this.current, item == this.current);
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Cases: clicking a different item makes it current and subscribes; clicking the
            // current item again, or empty space while an item is current, clears it and
            // unsubscribes; clicking a category changes nothing. The base handler then runs, so
            // events and any drag follow the state change.
            object element = this.GetItemY(e.Location);
            // create
            if (element == null || element is IBoxItem)
            {
                // replace current
                if (element != this.current)
                {
                    this.current = element as IBoxItem;
                    this.SetCurrentElementEditType(this.current);
                    this.Refresh();
                }
                else if (this.current != null)
                {
                    this.current = null;
                    this.SetCurrentElementEditType(null);
                    this.Refresh();
                }
            }

            base.OnMouseDown(e);
        }

        #endregion

        #region Event

        /// <summary>
        /// Handles only CoreLayout targets; for any other layout nothing is subscribed.
        /// </summary>
        protected virtual void SetCurrentElementEditType(IBoxItem item)
        {
            // 条件
            if (this.CurrentLayout is CoreLayout)
            {
                CoreLayout layout = this.CurrentLayout as CoreLayout;
                // Removes before adding, so the handler is attached at most once. Removing a
                // delegate that is not attached is a no-op.
                layout.OnDemandElement -= new CoreLayout.DemandElement(layout_OnDemandElement);
                if (item != null)
                {
                    layout.OnDemandElement += new CoreLayout.DemandElement(layout_OnDemandElement);
                }
            }
        }

        /// <summary>
        /// Returns null when no item is current, or when the item's drop element is not an
        /// IElement.
        /// </summary>
        private IElement layout_OnDemandElement()
        {
            return this.GetCurrentElement() as IElement;
        }

        /// <summary>
        /// 返回当前绘制的元素
        /// </summary>
        protected virtual object GetCurrentElement()
        {
            return this.GetCurrentElement(this.current);
        }

        /// <summary>
        /// A null item short-circuits to null without calling GetElement.
        /// </summary>
        protected virtual object GetCurrentElement(IBoxItem item)
        {
            return item == null ? null : this.GetElement(item);
        }

        #endregion
    }

    /// <summary>
    /// Base item holding an image, a name and a tooltip; subclasses supply the dragged element as a
    /// plain object.
    /// </summary>
    public abstract class CoreBoxItem : IBoxItem
    {
        #region IBoxItem Property

        private Image image;

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        private Lang.IString name;

        public Lang.IString Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        private Lang.IString toolTip;

        public Lang.IString ToolTip
        {
            get { return this.toolTip; }
            set { this.toolTip = value; }
        }

        #endregion

        public abstract object GetDropElement();
    }

    /// <summary>
    /// Like CoreBoxItem, but subclasses must return an IElement; the explicit implementation below
    /// forwards it through the object-typed interface method.
    /// </summary>
    public abstract class DefaultBoxItem : IBoxItem
    {
        #region BoxItem Property

        private Image image;

        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }

        private CyraVex.Designer.Controls.Lang.IString name;

        public CyraVex.Designer.Controls.Lang.IString Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        private CyraVex.Designer.Controls.Lang.IString toolTip;

        public CyraVex.Designer.Controls.Lang.IString ToolTip
        {
            get
            {
                return this.toolTip;
            }
            set
            {
                this.toolTip = value;
            }
        }

        #endregion

        public abstract IElement GetDropElement();

        object CyraVex.Designer.Controls.Layout.Box.IBoxItem.GetDropElement()
        {
            return this.GetDropElement();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CyraVex.Renderer.Chart
{
    /// <summary>
    /// Holds hit-test regions registered through Add and answers point queries by scanning them
    /// from the newest item backward.
    /// </summary>
    public class RendererEventManager
    {
        /// <summary>Gets all overlapping items(last item is top priority).</summary>
        public List<RendererEventItem> Items;

        internal RendererEventManager()
        {
            this.Items = new List<RendererEventItem>();
        }

        /// <summary>Add item</summary>
        /// <param name="item">RendererEventItem instance.</param> 
        public void Add(RendererEventItem item)
        {
            this.Items.Add(item);
        }

        /// <summary>Gets an item at the specified position.</summary>
        public RendererEventItem GetItem(float x, float y)
        {
            // Returns the first rectangle found that contains the point, or null when nothing
            // matches, including when the list is empty.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                RendererEventItem item = Items[i];
                if (item.Rect.Contains(x, y))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>Gets a circular item at the specified location.</summary>
        public RendererEventItem GetCircularItem(float x, float y)
        {
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                RendererEventItem item = Items[i];
                if (item.Rect.Contains(x, y))
                {
                    // The radius comes from the width alone, so the circle is centred at (X + r, Y
                    // + r) and the height is ignored.
                    int r = (int)(item.Rect.Width * 0.5);
                    int temX = (int)(x - (item.Rect.X + r));
                    int temY = (int)(y - (item.Rect.Y + r));
                    // Offsets are truncated to int before squaring. For a width-10 rect at (0,0),
                    // the point (9.9, 5) gives r=5, dx=4 and dy=0; 16 ≤ 25, so it hits.
                    if (((temX * temX) + (temY * temY)) <= (r * r))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }
}

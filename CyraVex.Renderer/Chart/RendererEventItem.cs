/*
 * Records one hit-test region of a rendered chart: its rectangle, its kind, and three integers
 * supplied by the caller.
 */
using System;
using System.Windows.Forms;
using CyraVex.Rendering;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CyraVex.Renderer.Chart
{
    public class RendererEventItem
    {
        public RectangleF Rect;
        public RendererEventItemEnum Type;
        public int Number, Category, Detail;
        public RendererEventItem(RectangleF rect, RendererEventItemEnum type, int number, int category, int detail)
        {
            this.Rect = rect; this.Type = type; this.Number = number; this.Category = category; this.Detail = detail;
        }
        /// <summary>
        /// Stores the part of originalRect left over after taking away rect, which is taken to span
        /// its full height or width. Width is checked first: (0,0,100,50) minus (0,0,30,50) gives
        /// (30,0,70,50), and minus (70,0,30,50) gives (0,0,70,50). When neither dimension of
        /// originalRect is larger, the result has zero size.
        /// </summary>
        public RendererEventItem(RectangleF originalRect, RectangleF rect, RendererEventItemEnum type, int number, int category, int detail)
        {
            if (originalRect.Width > rect.Width)
            {
                originalRect.Width -= rect.Width;
                if (originalRect.Left == rect.Left)
                    originalRect.X = rect.Right;
            }
            else if (originalRect.Height > rect.Height)
            {
                originalRect.Height -= rect.Height;
                if (originalRect.Top == rect.Top)
                    originalRect.Y = rect.Bottom;
            }
            else
                originalRect.Size = new SizeF();
            this.Rect = originalRect;
            this.Type = type;
            this.Number = number;
            this.Category = category;
            this.Detail = detail;
        }
    }
}

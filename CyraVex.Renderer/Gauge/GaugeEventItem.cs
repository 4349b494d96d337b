using System;
using System.Drawing.Drawing2D;

namespace CyraVex.Renderer.Gauge
{
    /// <summary>
    /// An item that have to be watched for events
    /// </summary>
    public class GaugeEventItem
    {
        public GraphicsPath Shape;
        public GaugeEventItemEnum Type;
        /// <summary>
        /// Index of the element in its gauge list, counted by reference.
        /// </summary>
        public int Number;

        /// <summary>
        /// Create a Gauge event item.
        /// Gauge event item are used to identify the area that have to be watched.
        /// </summary>
        /// <param name="shape">Area to watch</param>
        /// <param name="type">Gauge element type</param>
        /// <param name="number">Sub-element number</param>
        public GaugeEventItem(GraphicsPath shape, GaugeEventItemEnum type, int number)
        {
			Shape = shape;
			Type = type;
			Number = number;
        }
    }
}

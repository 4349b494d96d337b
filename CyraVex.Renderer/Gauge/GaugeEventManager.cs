/*
 * Keeps gauge event items in a public list that starts empty and grows through Add.
 */
using System.Collections.Generic;


namespace CyraVex.Renderer.Gauge
{
    public class GaugeEventManager
    {
        public List<GaugeEventItem> Items;

        public GaugeEventManager()
        {
            Items = new List<GaugeEventItem>();

        }

        public void Add(GaugeEventItem item)
        {
            // Appends with no duplicate check, so the list keeps items in call order.
            Items.Add(item);

        }

    }
}

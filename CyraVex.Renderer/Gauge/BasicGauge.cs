/*
 * Composes a gauge from an outline, a caption and lists of zones, scales and indicators, and
 * paints them in that layer order onto a MetaGraphics canvas. The square the outline returns is
 * the area every later layer draws in. A single GaugeEventManager collects the hit areas the
 * layers register and is returned to the caller.
 */
using System.Collections.Generic;
using System.Drawing;

using CyraVex.Types;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Gauge
{
    public class BasicGauge
    {
        public GaugeOutline Outline;
        public GaugeLabel Label;
        public List<GaugeIndicator> Indicators = new List<GaugeIndicator>();
        public List<GaugeScale> Scales = new List<GaugeScale>();
        public List<GaugeZone> Zones = new List<GaugeZone>();
		
		public BasicGauge()
		{
			Outline = new GaugeOutline();
			Label = new GaugeLabel();
		}

        public GaugeEventManager Draw(MetaGraphics canvas, RectangleF rect)
        {
            GaugeEventManager manager = new GaugeEventManager();
            // Trimming one pixel keeps the right and bottom edges of the drawn body inside the
            // area.
            rect.Width -= 1;
            rect.Height -= 1;
            if (Outline != null) rect = Outline.Draw(canvas, rect);
            if (Zones != null)
                foreach (GaugeZone zone in Zones)
                    zone.Draw(canvas, rect, manager);
            if (Scales != null)
                foreach (GaugeScale scale in Scales)
                    scale.Draw(canvas, rect, manager);
            if (Indicators != null)
                foreach (GaugeIndicator indicator in Indicators)
                    indicator.Draw(canvas, rect, manager);
            if (Label != null)
                Label.Draw(canvas, rect, manager);
            return manager;
        }
    }
}

/*
 * Internal class with no fields; its constructor does nothing.
 */
using CyraVex.Types;
using CyraVex.Rendering;

namespace CyraVex.Renderer.Gauge
{
    class GaugeDigital
    {
		public GaugeDigital()
		{
			
		}
    }
}

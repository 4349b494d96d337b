namespace CyraVex.Renderer.Gauge
{
    /// <summary>
    /// Type of event items
    /// </summary>
    public enum GaugeEventItemEnum
    {
        /// <summary>
        /// The position of each member in the order Scale, Zone, Indicator is the tag stored with
        /// every hit region.
        /// </summary>
        Scale,
        Zone,
        Indicator,
    }
}

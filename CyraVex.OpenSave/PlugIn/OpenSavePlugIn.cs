namespace CyraVex.OpenSave.PlugIn
{
    /// <summary>
    /// Init receives a context bound to one dialog and its client connection.
    /// </summary>
    public interface OpenSavePlugIn
    {
        /// <summary>
        /// Gibt dem Client einen Context.
        /// </summary>
        void Init(PlugInContext context);
    }
}

namespace CyraVex.Document.Template.ExternalDataSpace
{
    /// <summary>
    /// Kinds of the messages an external data space sends to its messenger (the designer's error
    /// list). Negative numbers are the engine's: -2 data, -3 design, -4 a source that failed.
    /// </summary>
    public static class HistoryLogTypes
    {
        /// <summary>A source's database or file could not be read.</summary>
        public const int SourceDbError = -4;
    }
}

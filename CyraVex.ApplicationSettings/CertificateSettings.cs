namespace CyraVex.ApplicationSettings
{
    /// <summary>
    /// The functions the certificate service grants this installation; ServiceClientManager sets
    /// them after it reads the certificate, and the designers read them.
    /// </summary>
    public static class CertificateSettings
    {
        public static bool ReportPublish { get; set; }

        public static bool DebugTool { get; set; }
    }
}

namespace CyraVex.Explorer.PlugIn
{
    using Client;

    /// <summary>
    /// provides a global static place to access universal services in the system
    /// </summary>
    public static class Context
    {		
        /// <summary>
        /// The setter does no locking or null check, so whatever was last assigned, including null,
        /// is what every caller sees.
        /// </summary>
        static CyraVexClient client;
		
		public static CyraVexClient Client
		{
			get { return client; }
			set { client = value; }
		}
    }
}

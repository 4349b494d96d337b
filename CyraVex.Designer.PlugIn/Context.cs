/*
 * Shares one static CyraVexClient across this namespace; it stays null until something assigns
 * Client.
 */
using CyraVex.Client;

namespace CyraVex.Designer.PlugIn
{
    public static class Context
    {
        private static CyraVexClient client;
        public static CyraVexClient Client
        {
            get { return client; }
            set { client = value; }
        }
    }
}

/*
 * Routes report requests for stored document bytes either to event handlers the host registers or
 * to a fetch from the server. The one-argument and token overloads call their handler directly and
 * return null when no handler is attached. The two-argument overload keeps a static cache keyed by
 * document id. On first use it rebuilds one shared client from a Base64 BinaryFormatter string,
 * then fills the cache from the server. ReleaseDocumentCache empties the cache.
 */
using CyraVex.Designer.RDLReport;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CyraVex.Client;
using CyraVex.Objects;
using System.IO;

namespace CyraVex.Designer.RDLReport
{
    public delegate Byte[] GetDocumentContentEventDelegate(string DocumentIdStr);
    public delegate Byte[] GetDocumentContentByTokenEventDelegate(String Token, string DocumentIdStr);

    public static class UserEvents
    {
        public static event GetDocumentContentEventDelegate OnGetDocumentContent;
        public static event GetDocumentContentByTokenEventDelegate OnGetDocumentContentByToken;

        public static byte[] GetDocumentContent(string DocumentIdStr)
        {
            if (OnGetDocumentContent != null)
            {
                return OnGetDocumentContent(DocumentIdStr);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Entries stay until ReleaseDocumentCache, so a repeated id returns the bytes first stored
        /// without another fetch.
        /// </summary>
        private static Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        /// <summary>
        /// Built from the first serializedClient seen; later calls reuse it and ignore their own
        /// string.
        /// </summary>
        private static CyraVexClient client = null;

        public static byte[] GetDocumentContent(string DocumentIdStr, string serializedClient)
        {
            byte[] bytes;
            if (cache.TryGetValue(DocumentIdStr, out bytes))
            {
                return bytes;
            }

            if (OnGetDocumentContent != null)
            {
                bytes = OnGetDocumentContent(DocumentIdStr);
                cache[DocumentIdStr] = bytes;
            }

            if (client == null)
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new ClientBinder();
                // A malformed string throws FormatException here, and client stays null, so the
                // next call tries again.
                byte[] b = Convert.FromBase64String(serializedClient);
                client = (CyraVexClient)bf.Deserialize(new MemoryStream(b));
            }

            // This result replaces any handler bytes cached above, so the server content is what
            // the method returns.
            CyraVexDocument doc = CyraVexDocument.GetDocument(client.Connection, DocumentIdStr, false, true, false);
            cache[DocumentIdStr] = doc.Content;

            return doc.Content;
        }

        /// <summary>
        /// Lets the client string bring back only the types a serialized CyraVexClient holds
        /// (the report viewer writes it with BinaryFormatter); any other type is refused.
        /// </summary>
        private sealed class ClientBinder : SerializationBinder
        {
            private static readonly Type[] clientTypes = { typeof(CyraVexClient), typeof(CyraVexConnection), typeof(ConnectionInfo), typeof(UserInfo),
                typeof(ConfigurationInfo), typeof(ConfigurationInfo.ConnectionConf), typeof(ConfigurationInfo.DatabaseConf), typeof(ConfigurationInfo.SecurityConf),
                typeof(ConfigurationInfo.LicenseConf), typeof(ConfigurationInfo.ConnectionType), typeof(ConfigurationInfo.DatabaseType) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared; assemblyName is ignored, so a listed type
                // matches whatever assembly name the stream records.
                foreach (Type type in clientTypes)
                {
                    if (type.FullName == typeName)
                        return type;
                }
                // Throwing aborts Deserialize, so client is left null.
                throw new SerializationException(typeName);
            }
        }

        public static void ReleaseDocumentCache()
        {
            cache.Clear();
        }

        public static byte[] GetDocumentContentByToken(string Token, string DocumentIdStr)
        {
            if (OnGetDocumentContentByToken != null)
            {
                return OnGetDocumentContentByToken(Token, DocumentIdStr);
            }
            else
            {
                return null;
            }
        }
        
    }
}

/*
 * Supplies the SAP connector with logon parameters for one destination, built from a host string
 * plus credentials. The constructor splits a router prefix and a port out of the host string;
 * GetParameters then chooses application-server or message-server logon by SAPType and lets
 * SAPOptions add or override entries. The same parameters are returned whatever destination name
 * is asked for.
 */
using System;
using SAP.Middleware.Connector;

namespace CyraVex.External.DB
{
    class RfcDestConfig : IDestinationConfiguration
    {
        internal string SAPType { get; set; }
        public string ServerHost { get; set; }
        public string ServicePort { get; set; }
        public string SAPRouter { get; set; }
        public string SystemNumber { get; set; }
        public string SystemID { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string Client { get; set; }
        public string Language { get; set; }
        internal string SAPOptions { get; set; }

        public RfcDestConfig(string appServerHost, string systemNumber, string systemID, string user, string password, string client, string language)
        {
            // Text through the last /H/ is the router string and the rest the host; an /H/ at
            // index 3 or less stays in the host. Example: /H/gw/H/app:3300 gives router /H/gw/H/,
            // host app and port 3300.
            int iRouter = appServerHost.LastIndexOf("/H/");
            ServerHost = iRouter > 3 ? appServerHost.Substring(iRouter + 3) : appServerHost;
            SAPRouter = iRouter > 3 ? appServerHost.Substring(0, iRouter + 3) : string.Empty;
            int index = ServerHost.IndexOf(':');
            ServicePort = index > 0 ? ServerHost.Substring(index + 1) : null;
            if (!string.IsNullOrEmpty(ServicePort))
                ServerHost = ServerHost.Substring(0, ServerHost.Length - ServicePort.Length - 1);
            SystemNumber = systemNumber;
            SystemID = systemID;
            User = user;
            Password = password;
            Client = client;
            Language = language;
        }
        public bool ChangeEventsSupported()
        {
            return false;
        }
        public event RfcDestinationManager.ConfigurationChangeHandler ConfigurationChanged;

        public RfcConfigParameters GetParameters(string destName)
        {
            RfcConfigParameters parms = new RfcConfigParameters();
            parms.Add(RfcConfigParameters.SystemID, SystemID);
            // SAPType 1 selects message-server logon, where SystemNumber is passed as the logon
            // group.
            if (SAPType == "1")
            {
                parms.Add(RfcConfigParameters.MessageServerHost, ServerHost);
                if (!string.IsNullOrEmpty(ServicePort))
                    parms.Add(RfcConfigParameters.MessageServerService, ServicePort);
                parms.Add(RfcConfigParameters.LogonGroup, SystemNumber);
            }
            else
            {
                parms.Add(RfcConfigParameters.AppServerHost, ServerHost);
                if (!string.IsNullOrEmpty(ServicePort))
                    parms.Add(RfcConfigParameters.AppServerService, ServicePort);
                parms.Add(RfcConfigParameters.SystemNumber, SystemNumber);
            }
            if (!string.IsNullOrEmpty(SAPRouter))
                parms.Add(RfcConfigParameters.SAPRouter, SAPRouter);
            parms.Add(RfcConfigParameters.User, User);
            parms.Add(RfcConfigParameters.Password, Password);
            parms.Add(RfcConfigParameters.Client, Client);
            parms.Add(RfcConfigParameters.Language, Language);
            parms.Add(RfcConfigParameters.PoolSize, "8");
            //дополнительные параметры
            if (!string.IsNullOrEmpty(SAPOptions))
            {
                // Options are KEY=value lines; splitting on line breaks and = with empty entries
                // dropped gives a flat list read in pairs, so K1=a and K2=b on two lines set K1 to
                // a and K2 to b, overwriting entries added above. Pairing is positional: an empty
                // value or a value containing = shifts every later pair, and an odd trailing item
                // is ignored.
                string[] pairs = SAPOptions.Split(new char[] { '\n', '\r', '=' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 1; i < pairs.Length; i += 2)
                {
                    if (parms.ContainsKey(pairs[i - 1]))
                        parms[pairs[i - 1]] = pairs[i];
                    else
                        parms.Add(pairs[i - 1], pairs[i]);
                }
            }
            return parms;
        }
    }
}

// Stand-in for SAP.Middleware.Connector (SAP .NET Connector 3, not served by NuGet): the types CyraVex.External.DB's
// SAP reader names. There is no SAP connector here, so asking for a destination fails as it does
// when no SAP system answers; nothing past that point is ever reached.
using System;
using System.Collections;
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    public class RfcConfigParameters : Dictionary<string, string>
    {
        public const string SystemID = "SYSID", MessageServerHost = "MSHOST", MessageServerService = "MSSERV",
            LogonGroup = "GROUP", AppServerHost = "ASHOST", AppServerService = "GWSERV", SystemNumber = "SYSNR",
            SAPRouter = "SAPROUTER", User = "USER", Password = "PASSWD", Client = "CLIENT", Language = "LANG",
            PoolSize = "POOL_SIZE";
    }

    public interface IDestinationConfiguration
    {
        bool ChangeEventsSupported();
        event RfcDestinationManager.ConfigurationChangeHandler ConfigurationChanged;
        RfcConfigParameters GetParameters(string destinationName);
    }

    public class RfcCommunicationException : Exception
    {
        public RfcCommunicationException(string message) : base(message) { }
    }

    public static class RfcDestinationManager
    {
        public delegate void ConfigurationChangeHandler(string destinationName, EventArgs e);
        private static IDestinationConfiguration registered;

        public static void RegisterDestinationConfiguration(IDestinationConfiguration config) { registered = config; }
        public static void UnregisterDestinationConfiguration(IDestinationConfiguration config) { registered = null; }
        public static bool IsDestinationConfigurationRegistered() { return registered != null; }

        /// <summary>
        /// Always throws RfcCommunicationException, naming the registered ASHOST, else MSHOST, else
        /// the destination name. The SAP .NET Connector instead returns an RfcDestination for a
        /// configured destination.
        /// </summary>
        public static RfcDestination GetDestination(string name)
        {
            RfcConfigParameters parms = registered != null ? registered.GetParameters(name) : null;
            string host;
            if (parms == null || !(parms.TryGetValue(RfcConfigParameters.AppServerHost, out host) || parms.TryGetValue(RfcConfigParameters.MessageServerHost, out host)))
                host = name;
            throw new RfcCommunicationException("SAP system " + host + " not reachable: no SAP .NET Connector here");
        }
    }

    public class RfcDestination
    {
        /// <summary>
        /// Always null in this stub; the real connector returns the destination's repository.
        /// </summary>
        public RfcRepository Repository { get { return null; } }
    }

    public class RfcRepository
    {
        public IRfcFunction CreateFunction(string name) { return null; }
        public RfcStructureMetadata GetStructureMetadata(string name) { return null; }
    }

    public class RfcStructureMetadata
    {
        public IRfcStructure CreateStructure() { return null; }
    }

    public interface IRfcStructure
    {
        void SetValue(string name, object value);
        string GetString(string name);
        int GetInt(string name);
    }

    public interface IRfcTable : IEnumerable<IRfcStructure>
    {
        void Append(IRfcStructure line);
        void Clear();
    }

    public interface IRfcFunction
    {
        void SetValue(string name, object value);
        IRfcTable GetTable(string name);
        void Invoke(RfcDestination destination);
    }
}

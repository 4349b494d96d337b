using CyraVex.Certificate.Objects;
using static CyraVex.Certificate.Licenses.Enums;

namespace CyraVex.Service.Client.Certificate
{
	/// <summary>
	/// The service's certificate plug-in: the registered repositories, the certificate's type, the
	/// licensed functions and the licence usage. Where no service answers, there is nothing to
	/// list and the certificate counts as a demo.
	/// </summary>
	public class CertificateClient : ServiceBusinessObject
	{
		private const string PLUGIN_NAME = "CERTIFICATE";

		public CertificateClient(ServiceClient client) : base(client) { }

		public Registration[] RegistrationClientGet(string address)
		{
			return (Registration[])Ask(address, "REGISTRATION");
		}

		public CertificateType LicenseTypeGet(string address)
		{
			object type = Ask(address, "LICENSETYPE");
			return type != null ? (CertificateType)type : CertificateType.Demo;
		}

		public FunctionType[] Get()
		{
			return (FunctionType[])Ask(ServiceClient.Address, "FUNCTIONS");
		}

		public ModuleInfo[] LicenseUsage(string address)
		{
			return (ModuleInfo[])Ask(address, "USAGE");
		}

		private static object Ask(string address, string command)
		{
			ServiceStream stream = ServiceStream.Create(address);
			if (stream == null) return null;
			try {
				stream.WriteString(PLUGIN_NAME);
				stream.WriteString(command);
				return stream.ReadObject();
			} finally {
				stream.Close();
			}
		}
	}
}

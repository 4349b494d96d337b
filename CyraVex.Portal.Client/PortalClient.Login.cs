using System;
using System.Web.Services.Protocols;

namespace CyraVex.Portal.Client
{
	/// <summary>The portal's application calls: keep a session alive.</summary>
	public interface ApplicationService
	{
		void Ping();
	}

	/// <summary>A repository the portal offers for login.</summary>
	public class PortalRegistration
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}

	/// <summary>The portal's login calls: its registrations, a login to one, and the keep-alive ping.</summary>
	public partial class PortalClient : ApplicationService
	{
		/// <summary>The portal's URL when address is one (http or https); null for anything else, such as a service host name.</summary>
		public static string CreateUrl(string address)
		{
			Uri uri;
			return Uri.TryCreate(address, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) ? address : null;
		}

		[SoapDocumentMethod]
		public PortalRegistration[] GetRegistrations()
		{
			return (PortalRegistration[])Invoke("GetRegistrations", new object[0])[0];
		}

		/// <summary>Logs in to a registration; the answer is a query string (u, ua, un, uf, ct, cs, cd, cn, lt, li, id).</summary>
		[SoapDocumentMethod]
		public string LoginRegistration(string login, string password, int registration)
		{
			return (string)Invoke("LoginRegistration", new object[] { login, password, registration })[0];
		}

		[SoapDocumentMethod]
		public void Ping()
		{
			Invoke("Ping", new object[0]);
		}
	}
}

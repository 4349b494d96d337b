using System.Web.Services;
using System.Web.Services.Protocols;

namespace CyraVex.Portal.Client
{
	/// <summary>
	/// Client of the portal's web service (SOAP, at Url = "servicePath?id=session"): the database
	/// calls WebCommon sends through the portal. Commands, parameters and results travel as
	/// serialized bytes; the Open/Close/transaction calls answer with a DbCode result.
	/// </summary>
	[WebServiceBinding]
	public partial class PortalClient : SoapHttpClientProtocol
	{
		public static PortalClient Create(string url)
		{
			return new PortalClient { Url = url };
		}

		[SoapDocumentMethod]
		public long WebDbOpen()
		{
			return (long)Invoke("WebDbOpen", new object[0])[0];
		}

		[SoapDocumentMethod]
		public long WebDbClose()
		{
			return (long)Invoke("WebDbClose", new object[0])[0];
		}

		[SoapDocumentMethod]
		public long WebDbBeginTransaction()
		{
			return (long)Invoke("WebDbBeginTransaction", new object[0])[0];
		}

		[SoapDocumentMethod]
		public long WebDbCommitTransaction()
		{
			return (long)Invoke("WebDbCommitTransaction", new object[0])[0];
		}

		[SoapDocumentMethod]
		public long WebDbRollbackTransaction()
		{
			return (long)Invoke("WebDbRollbackTransaction", new object[0])[0];
		}

		[SoapDocumentMethod]
		public int WebDbExecuteBulk(byte[] table)
		{
			return (int)Invoke("WebDbExecuteBulk", new object[] { table })[0];
		}

		[SoapDocumentMethod]
		public int WebDbExecuteNonQuery(byte[] command)
		{
			return (int)Invoke("WebDbExecuteNonQuery", new object[] { command })[0];
		}

		[SoapDocumentMethod]
		public byte[] WebDbExecuteScalar(byte[] command)
		{
			return (byte[])Invoke("WebDbExecuteScalar", new object[] { command })[0];
		}

		[SoapDocumentMethod]
		public byte[] WebDbExecuteReader(byte[] command)
		{
			return (byte[])Invoke("WebDbExecuteReader", new object[] { command })[0];
		}
	}
}

using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using CyraVex.Service.Client.Shared;

namespace CyraVex.Service.Client
{
	/// <summary>The CyraVex service at Address, used on behalf of a client (null before login).</summary>
	public class ServiceClient
	{
		public string Address { get; private set; }
		public CyraVex.Client.CyraVexClient Client { get; private set; }

		public ServiceClient(string address, CyraVex.Client.CyraVexClient client)
		{
			Address = address;
			Client = client;
		}
	}

	/// <summary>Base of the service's clients (certificate, common, update): each talks to one ServiceClient.</summary>
	public abstract class ServiceBusinessObject
	{
		public ServiceClient ServiceClient { get; private set; }

		protected ServiceBusinessObject(ServiceClient client)
		{
			ServiceClient = client;
		}

		public virtual void Close()
		{
		}
	}

	/// <summary>
	/// One conversation with the service: a TCP connection to its port. The first string names
	/// the service's plug-in ("UPDATE", "CERTIFICATE"), the next ones the command and its data.
	/// </summary>
	public class ServiceStream
	{
		private readonly TcpClient client;
		private readonly NetworkStream stream;

		private ServiceStream(TcpClient client)
		{
			this.client = client;
			stream = client.GetStream();
		}

		/// <summary>Connects to the service at address; null when there is no address or no service answers there.</summary>
		public static ServiceStream Create(string address)
		{
			if (string.IsNullOrEmpty(address)) return null;
			try {
				return new ServiceStream(new TcpClient(address, Configuration.PORT));
			} catch (SocketException) {
				return null;
			}
		}

		public void WriteString(string value) { Transfer.WriteString(stream, value); }
		public string ReadString() { return Transfer.ReadString(stream); }
		public void WriteBytes(byte[] value) { Transfer.WriteBytes(stream, value); }
		public byte[] ReadBytes() { return Transfer.ReadBytes(stream); }

		/// <summary>Reads an object the service sent serialized (BinaryFormatter).</summary>
		public object ReadObject()
		{
			byte[] data = ReadBytes();
			return data == null ? null : new BinaryFormatter().Deserialize(new MemoryStream(data));
		}

		public void Close()
		{
			stream.Close();
			client.Close();
		}
	}

	/// <summary>The service's common functions.</summary>
	public class CommonClient : ServiceBusinessObject
	{
		public CommonClient(ServiceClient client) : base(client) { }

		/// <summary>True when the service answers a PING at the client's address.</summary>
		public bool Ping()
		{
			ServiceStream stream = ServiceStream.Create(ServiceClient.Address);
			if (stream == null) return false;
			try {
				stream.WriteString("PING");
				stream.ReadString();
				return true;
			} catch (IOException) {
				return false;
			} finally {
				stream.Close();
			}
		}
	}
}

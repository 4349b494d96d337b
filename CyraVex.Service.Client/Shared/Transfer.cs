using System;
using System.IO;
using System.Text;

namespace CyraVex.Service.Client.Shared
{
	/// <summary>The service's settings shared by client and service.</summary>
	public static class Configuration
	{
		/// <summary>The TCP port the service listens on.</summary>
		public const int PORT = 8123;
	}

	/// <summary>
	/// How strings and bytes travel to and from the service: a 4-byte length (-1 for null), then
	/// the bytes; strings as UTF-8.
	/// </summary>
	public static class Transfer
	{
		public static void WriteString(Stream stream, string value)
		{
			WriteBytes(stream, value == null ? null : Encoding.UTF8.GetBytes(value));
		}

		public static string ReadString(Stream stream)
		{
			byte[] data = ReadBytes(stream);
			return data == null ? null : Encoding.UTF8.GetString(data);
		}

		public static void WriteBytes(Stream stream, byte[] value)
		{
			stream.Write(BitConverter.GetBytes(value == null ? -1 : value.Length), 0, 4);
			if (value != null) stream.Write(value, 0, value.Length);
			stream.Flush();
		}

		public static byte[] ReadBytes(Stream stream)
		{
			int length = BitConverter.ToInt32(ReadFully(stream, 4), 0);
			return length < 0 ? null : ReadFully(stream, length);
		}

		private static byte[] ReadFully(Stream stream, int count)
		{
			byte[] buffer = new byte[count];
			for (int read = 0, n; read < count; read += n) {
				if ((n = stream.Read(buffer, read, count - read)) == 0) throw new EndOfStreamException();
			}
			return buffer;
		}
	}
}

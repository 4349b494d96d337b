using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyraVex.Types.Util
{
	/// <summary>
	/// Turns a [Serializable] object into bytes and back (binary formatter); null stays null.
	/// </summary>
	public static class SerializeUtil
	{
		public static byte[] SerializeObject(object value)
		{
			if (value == null)
				return null;
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, value);
				return stream.ToArray();
			}
		}

		public static object DeserializeObject(byte[] bytes)
		{
			if (bytes == null)
				return null;
			using (MemoryStream stream = new MemoryStream(bytes))
				return new BinaryFormatter().Deserialize(stream);
		}
	}
}

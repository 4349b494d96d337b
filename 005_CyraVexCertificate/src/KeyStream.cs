using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CyraVex.Certificate
{
	/// <summary>
	/// A stream over another stream that encodes what is written (CryptoStreamMode.Write) or
	/// decodes what is read (CryptoStreamMode.Read) with AES, its key and IV derived from the
	/// given text key. Closing a written stream writes the last block.
	/// </summary>
	public class KeyStream : CryptoStream
	{
		private static readonly byte[] Salt = Encoding.UTF8.GetBytes("CyraVex.Certificate.KeyStream");

		public KeyStream(Stream stream, CryptoStreamMode mode, string key)
			: base(stream, CreateTransform(mode, key), mode)
		{
		}

		private static ICryptoTransform CreateTransform(CryptoStreamMode mode, string key)
		{
			Rfc2898DeriveBytes bytes = new Rfc2898DeriveBytes(key, Salt, 1000);
			Aes aes = Aes.Create();
			aes.Key = bytes.GetBytes(32);
			aes.IV = bytes.GetBytes(16);
			return mode == CryptoStreamMode.Write ? aes.CreateEncryptor() : aes.CreateDecryptor();
		}
	}
}

using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CyraVex.Certificate
{
    /// <summary>
    /// A stream that encrypts what is written to it (CryptoStreamMode.Write) or decrypts what is
    /// read from it (Read) with a key given as text: AES, key and IV derived from the text.
    /// </summary>
    public class KeyStream : CryptoStream
    {
        public KeyStream(Stream stream, CryptoStreamMode mode, string key)
            : base(stream, CreateTransform(mode, key), mode)
        {
        }

        private static ICryptoTransform CreateTransform(CryptoStreamMode mode, string key)
        {
            using (Aes aes = Aes.Create())
            using (Rfc2898DeriveBytes bytes = new Rfc2898DeriveBytes(key, Encoding.UTF8.GetBytes("CyraVex.Certificate"), 1000))
            {
                byte[] k = bytes.GetBytes(32);
                byte[] iv = bytes.GetBytes(16);
                return mode == CryptoStreamMode.Write ? aes.CreateEncryptor(k, iv) : aes.CreateDecryptor(k, iv);
            }
        }
    }
}

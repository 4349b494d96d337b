/*
 * Exposes the CRC-32 checksum through the HashAlgorithm pipeline: Initialize resets the wrapped
 * checksum, HashCore feeds each block into it, and HashFinal turns its value into four bytes.
 */
using System.Security.Cryptography;

namespace CyraVex.Compression
{
    /// <summary>The CRC-32 checksum as a hash algorithm; SharpZipLib computes it.</summary>
    public class Crc32 : HashAlgorithm
    {
        private readonly ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();

        public Crc32()
        {
            HashSizeValue = 32;
        }

        public int CrcValue
        {
            // HashValue is null until a hash has been computed, and this reads HashFinal's bytes
            // back in the same byte order.
            get { return System.BitConverter.ToInt32(HashValue, 0); }
        }

        public override void Initialize()
        {
            crc.Reset();
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            crc.Update(new System.ArraySegment<byte>(array, ibStart, cbSize));
        }

        protected override byte[] HashFinal()
        {
            return System.BitConverter.GetBytes((uint)crc.Value);
        }
    }
}

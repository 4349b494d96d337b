/*
 * Checks KeyStream and LicenseCollection. Bytes written through a KeyStream with one key are not
 * kept as they were and come back only with that key. Licenses of three kinds, written to XML by
 * WriteXml, come back with their content through ReadXml. The private Write and Read helpers push
 * bytes through a KeyStream over a MemoryStream in each direction.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using CyraVex.Certificate;
using CyraVex.Certificate.Licenses;
using Xunit;

namespace ReportingPlus.Tests
{
    public class CertificateTests
    {
        private static byte[] Write(byte[] data, string key)
        {
            MemoryStream mstr = new MemoryStream();
            using (KeyStream kstr = new KeyStream(mstr, CryptoStreamMode.Write, key))
                kstr.Write(data, 0, data.Length);
            return mstr.ToArray();
        }

        private static byte[] Read(byte[] data, string key)
        {
            using (KeyStream kstr = new KeyStream(new MemoryStream(data), CryptoStreamMode.Read, key))
            {
                // The buffer is larger than the input, so its size never cuts the single Read
                // short; Take(read) drops the unused tail.
                byte[] buff = new byte[data.Length + 32];
                int read = kstr.Read(buff, 0, buff.Length);
                return buff.Take(read).ToArray();
            }
        }

        [Fact]
        public void KeyStreamReadsBackWithItsKeyOnly()
        {
            byte[] data = Encoding.UTF8.GetBytes("machine\0user\0vendor");

            byte[] written = Write(data, "first");

            Assert.NotEqual(data, written.Take(data.Length).ToArray());
            Assert.Equal(data, Read(written, "first"));
            byte[] other = null;
            // A wrong key may throw CryptographicException, which leaves other null, or it may
            // return different bytes; either way other differs from data.
            try { other = Read(written, "second"); } catch (CryptographicException) { }
            Assert.NotEqual(data, other);
        }

        [Fact]
        public void LicenseCollectionXmlRoundTripKeepsKindsAndOrder()
        {
            LicenseCollection licenses = new LicenseCollection();
            licenses.Add(new ModuleLicense { Modules = Enums.ModuleType.Report | Enums.ModuleType.Cube });
            // A ModuleLicense with no Modules set reads back with Content() equal to
            // ModuleType.NONE, as the assertion below expects.
            licenses.Add(new ModuleLicense());
            licenses.Add(new FunctionLicense { Function = Enums.FunctionType.DebugTool });
            licenses.Add(new DatabaseLicense { DbType = Enums.DatabaseType.Warehouse });
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { Indent = true }))
                licenses.WriteXml(writer);

            LicenseCollection read = new LicenseCollection();
            using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
            {
                reader.MoveToContent();
                read.ReadXml(reader);
            }

            // The expected sequence runs from the last license added to the first.
            Assert.Equal(new object[] { Enums.DatabaseType.Warehouse, Enums.FunctionType.DebugTool, Enums.ModuleType.NONE,
                Enums.ModuleType.Report | Enums.ModuleType.Cube }, read.Select(l => l.Content()).ToArray());
        }
    }
}

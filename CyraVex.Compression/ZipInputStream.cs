using System;
using System.IO;

namespace CyraVex.Compression
{
    /// <summary>Reads the entries of a zip stream one by one; SharpZipLib does the reading.</summary>
    public class ZipInputStream : IDisposable
    {
        private readonly ICSharpCode.SharpZipLib.Zip.ZipInputStream zip;

        public ZipInputStream(Stream stream)
        {
            zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(stream);
        }

        /// <summary>Moves to the next entry; null after the last one.</summary>
        public ZipEntry GetNextEntry()
        {
            ICSharpCode.SharpZipLib.Zip.ZipEntry entry = zip.GetNextEntry();
            return entry == null ? null : new ZipEntry(entry.Name);
        }

        /// <summary>Writes the current entry's content, unpacked, to the file at path.</summary>
        public void DecodeCurrentEntry(string path)
        {
            using (FileStream file = File.Create(path))
            {
                zip.CopyTo(file);
            }
        }

        public void Dispose()
        {
            zip.Dispose();
        }
    }

    /// <summary>An entry of a zip stream.</summary>
    public class ZipEntry
    {
        public string Name { get; private set; }

        internal ZipEntry(string name)
        {
            Name = name;
        }
    }
}

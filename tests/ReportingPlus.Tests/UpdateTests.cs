using System;
using System.IO;
using CyraVex.ApplicationSettings;
using CyraVex.Service.Client;
using CyraVex.Service.Client.Update;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace ReportingPlus.Tests
{
    public class UpdateTests
    {
        [Fact]
        public void TheUpdaterIsUnpackedFromTheDownloadedUpdate()
        {
            using (ZipOutputStream zip = new ZipOutputStream(new SettingsStream("Update.zip", SettingsStream.OpenMode.Create)))
            {
                zip.PutNextEntry(new ZipEntry("bin/CyraVex.Update.exe"));
                zip.Write(new byte[] { 77, 90 }, 0, 2);
            }
            string updater = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyraVex BI", "Update", "CyraVex.Update.exe");
            try
            {
                Assert.True(new UpdateClient(new ServiceClient(null, null)).Copy());

                Assert.Equal(new byte[] { 77, 90 }, File.ReadAllBytes(updater));
            }
            finally
            {
                SettingsStream.Delete("Update.zip");
                File.Delete(updater);
            }
        }
    }
}

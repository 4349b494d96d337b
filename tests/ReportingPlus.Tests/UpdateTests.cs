/*
 * Starts the service client with no service to answer and checks that it ends up offline. Also
 * checks that UpdateClient.Copy unpacks the updater executable from a downloaded Update.zip into
 * the user's application data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyraVex.ApplicationSettings;
using CyraVex.Client;
using CyraVex.Service.Client;
using CyraVex.Service.Client.Manager;
using CyraVex.Service.Client.Update;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace ReportingPlus.Tests
{
    public class UpdateTests
    {
        [Fact]
        public void TheServiceClientStartsOfflineWhenNoServiceAnswersAndItsAddressIsCancelled()
        {
            // Polls every 300 ms and closes the first ServiceForm it finds, as if the address
            // prompt were cancelled, so Start can return.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += delegate
            {
                ServiceForm form = Application.OpenForms.OfType<ServiceForm>().FirstOrDefault();
                if (form != null)
                {
                    timer.Stop();
                    form.Close();
                }
            };
            timer.Start();

            // As the program starts; under Mono it threw a TypeLoadException (no ApplicationDeployment).
            ServiceClientManager.Start(true);

            Assert.False(CyraVexClient.Online);
            // Online is static, so it is set back to true for the tests that follow.
            CyraVexClient.Online = true;
        }

        [Fact]
        public void TheUpdaterIsUnpackedFromTheDownloadedUpdate()
        {
            using (ZipOutputStream zip = new ZipOutputStream(new SettingsStream("Update.zip", SettingsStream.OpenMode.Create)))
            {
                zip.PutNextEntry(new ZipEntry("bin/CyraVex.Update.exe"));
                // Two bytes of content are enough to compare after unpacking.
                zip.Write(new byte[] { 77, 90 }, 0, 2);
            }
            string updater = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyraVex BI", "Update", "CyraVex.Update.exe");
            try
            {
                // The bin entry written above must land at the updater path, and Copy must report
                // success.
                Assert.True(new UpdateClient(new ServiceClient(null, null)).Copy());

                Assert.Equal(new byte[] { 77, 90 }, File.ReadAllBytes(updater));
            }
            finally
            {
                // Removes both the archive and the unpacked file so later runs start without them.
                SettingsStream.Delete("Update.zip");
                File.Delete(updater);
            }
        }
    }
}

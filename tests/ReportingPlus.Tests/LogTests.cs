using System;
using System.IO;
using CyraVex.Log;
using Xunit;

namespace ReportingPlus.Tests
{
    public class LogTests
    {
        // CyraVex.Log.conf (copied beside the tests) sends every assembly's messages from
        // WARNING up to ReportingPlus.Tests.log in the same folder.
        [Fact]
        public void LogWritesMessagesFromItsLevelUpToItsFile()
        {
            string id = Guid.NewGuid().ToString("N");
            Logger.Info("info " + id);
            Logger.Warning("warning " + id);

            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportingPlus.Tests.log");
            string text;
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                text = reader.ReadToEnd();

            Assert.Contains("WARNING", text);
            Assert.Contains("warning " + id, text);
            Assert.DoesNotContain("info " + id, text);
        }
    }
}

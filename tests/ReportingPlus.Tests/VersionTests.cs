/*
 * Checks that Manager.Load parses a version file from a stream. It takes the Build version as the
 * application version, the time passed in as its time, and the one Assembly element as the single
 * assembly entry.
 */
using System;
using System.IO;
using System.Text;
using CyraVex.Version;
using Xunit;

namespace ReportingPlus.Tests
{
    public class VersionTests
    {
        [Fact]
        public void VersionIsReadFromItsFile()
        {
            string xml = "<CyraVex.Version><Build Version=\"3.1.2.4\"/>" +
                "<Assembly Path=\"bin\" Name=\"CyraVex.Log\" Version=\"3.1.0.7\"/></CyraVex.Version>";
            DateTime time = new DateTime(2020, 5, 1);

            DefaultVersion version = Manager.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)), time);

            Assert.Equal(new Version(3, 1, 2, 4), version.Application.Version);
            Assert.Equal(time, version.Application.Time);
            Assert.Equal("CyraVex.Log", Assert.Single(version.Assembly).Name);
        }
    }
}

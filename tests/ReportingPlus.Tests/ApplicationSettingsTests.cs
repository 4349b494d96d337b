/*
 * Checks that a value saved through CurrentSettings.Update, line break included, is read back by a
 * fresh CurrentSettings and reads back as null once set to null and saved again; then that a
 * SettingsStream file gives null when opened for reading before it exists, returns an Int32
 * written to it, and no longer exists after Delete.
 */
using System;
using System.IO;
using CyraVex.ApplicationSettings;
using Xunit;

namespace ReportingPlus.Tests
{
    public class ApplicationSettingsTests
    {
        [Fact]
        public void SettingIsStoredAndReadBack()
        {
            // A new GUID in the key keeps this entry apart from any stored setting and from
            // earlier runs.
            string key = "Tests." + Guid.NewGuid().ToString("N");
            CurrentSettings settings = new CurrentSettings();
            settings.Set(key, "line 1\nline 2");
            settings.Update();

            Assert.Equal("line 1\nline 2", new CurrentSettings().Get(key));

            settings.Set(key, null);
            settings.Update();
            Assert.Null(new CurrentSettings().Get(key));
        }

        [Fact]
        public void SettingsFileIsWrittenReadAndDeleted()
        {
            string name = Guid.NewGuid().ToString("N") + ".cfg";
            Assert.Null(SettingsStream.Open(name, SettingsStream.OpenMode.Read));

            using (BinaryWriter writer = new BinaryWriter(SettingsStream.Open(name, SettingsStream.OpenMode.Write)))
                writer.Write(42);
            // The file is read back through the constructor, while it was written through the
            // static Open, so both ways of opening are used.
            using (BinaryReader reader = new BinaryReader(new SettingsStream(name, SettingsStream.OpenMode.Read)))
                Assert.Equal(42, reader.ReadInt32());

            SettingsStream.Delete(name);
            Assert.False(SettingsStream.Exists(name));
        }
    }
}

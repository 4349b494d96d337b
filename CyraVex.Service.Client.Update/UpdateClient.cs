/*
 * Talks to an update service. It asks a server for the newest update's timestamp and version,
 * downloads the update archive into settings storage, and starts a separate updater executable
 * before the process exits. The internal steps depend on each other's output: Load stores the
 * archive, Copy writes it and the updater into a temporary folder, Install launches that updater,
 * and Clean removes the stored archive and the folder. Every network call opens a fresh
 * ServiceStream, sends the plugin name and a command, reads the replies in a fixed order and
 * closes the stream in a finally block. Update state persists between runs in CurrentSettings
 * under fixed keys.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using CyraVex.Log;
using CyraVex.Compression;
using CyraVex.ApplicationSettings;
using CyraVex.Version;
using CyraVex.Service.Client.Shared;

namespace CyraVex.Service.Client.Update
{
    /// <summary>
    /// Most public calls report failure as false or null after logging the exception, rather than
    /// letting it propagate.
    /// </summary>
    public class UpdateClient : ServiceBusinessObject
    {
        /// <summary>
        /// Sent as the first string of every request, ahead of one of the command strings below.
        /// </summary>
        private const string PLUGIN_NAME = "UPDATE";
        
        private const string UPDATE_CHECK = "CHECK";
        private const string UPDATE_LOAD = "LOAD";
        private const string UPDATE_UPLOAD = "UPLOAD";
        private const string UPDATE_DELETE = "DELETE";
        private const string UPDATE_LOG = "LOG";
        
        /// <summary>
        /// Keys under which the update properties below are stored as strings in CurrentSettings.
        /// </summary>
        private const string SETTINGS_UPDATE_CURRENT = "CyraVexSocketManager.UPDATE_CURRENT";
        private const string SETTINGS_UPDATE_AVAILABLE_DATETIME = "CyraVexSocketManager.UPDATE_AVAILABLE_DATETIME";
        private const string SETTINGS_UPDATE_AVAILABLE_VERSION = "CyraVexSocketManager.UPDATE_AVAILABLE_VERSION";
        private const string SETTINGS_UPDATE_RUNNING = "CyraVexSocketManager.UPDATE_RUNNING";
        /// <summary>
        /// The SkipCheck property reads and writes this key.
        /// </summary>
        private const string SETTINGS_UPDATE_SKIP_CHECK = "CyraVexSocketManager.UPDATE_DISABLED";
        
        /// <summary>
        /// Used both as the settings stream name for the downloaded archive and as its file name
        /// inside the temporary folder.
        /// </summary>
        private const string SETTINGS_FILE_UPDATE = "Update.zip";
        
        private const string FOLDER_APPLICATION  = "CyraVex BI";
        private const string FOLDER_UPDATE = "Update";

        /// <summary>
        /// Looked up as an archive entry, in the temporary folder and beside the entry assembly.
        /// </summary>
        private const string APPLICATION_UPDATE = "CyraVex.Update.exe";

        /// <summary>
        /// Column names and action markers for the table returned by Log, so callers can read it
        /// without hard-coded strings.
        /// </summary>
        public const string DATATABLE_LOG_ACTION = "ACTION";
        public const string DATATABLE_LOG_ACTION_UPLOAD = "+";
        public const string DATATABLE_LOG_ACTION_DELETE = "-";
        public const string DATATABLE_LOG_DATETIME = "DATETIME";
        public const string DATATABLE_LOG_APPLICATION = "APPLICATION";
        public const string DATATABLE_LOG_USERNAME = "USERNAME";
        public const string DATATABLE_LOG_ENDPOINT = "ENDPOINT";

        /// <summary>
        /// Kept separately from the base object; Check() and Load() take the target address from
        /// it.
        /// </summary>
        private ServiceClient client;

        public string Address
        {
            get
            {
                return this.ServiceClient.Address;
            }
        }

        /// <summary>
        /// Check only reports an update whose timestamp is later than this stored value; MinValue
        /// when unset or unparsable.
        /// </summary>
        public DateTime Current
        {
            get
            {
                return this.GetSettingDateTime(SETTINGS_UPDATE_CURRENT);
            }

            internal set
            {
                this.SetSetting(SETTINGS_UPDATE_CURRENT, value);
            }
        }

        /// <summary>
        /// Install sets this to AvailableDateTime just before starting the updater and exiting.
        /// </summary>
        public DateTime Running
        {
            get
            {
                return this.GetSettingDateTime(SETTINGS_UPDATE_RUNNING);
            }
            
            internal set
            {
                this.SetSetting(SETTINGS_UPDATE_RUNNING, value);
            }
        }

        /// <summary>
        /// Written by Check and Load from the server's reply and read back through settings, so
        /// values compared against it are truncated to whole seconds.
        /// </summary>
        public DateTime AvailableDateTime
        {
            get
            {
                return this.GetSettingDateTime(SETTINGS_UPDATE_AVAILABLE_DATETIME);
            }
            
            internal set
            {
                this.SetSetting(SETTINGS_UPDATE_AVAILABLE_DATETIME, value);
            }
        }

        /// <summary>
        /// Check replaces this with the running application's version when the server's string does
        /// not parse.
        /// </summary>
        public string AvailableVersion
        {
            get
            {
                return this.GetSettingString(SETTINGS_UPDATE_AVAILABLE_VERSION);
            }
            
            internal set
            {
                this.SetSetting(SETTINGS_UPDATE_AVAILABLE_VERSION, value);
            }
        }

        public bool SkipCheck
        {
            get
            {
                return this.GetSettingBool(SETTINGS_UPDATE_SKIP_CHECK);
            }

            set
            {
                this.SetSetting(SETTINGS_UPDATE_SKIP_CHECK, value);
            }
        }

        /// <summary>
        /// The same client goes to the base constructor and to the field used by Check() and
        /// Load().
        /// </summary>
        public UpdateClient(ServiceClient client)
            : base(client)
        {
            this.client = client;
        }
        
        /// <summary>
        /// Returns true once the updater executable is ready to run, either extracted from the
        /// archive or already present beside the entry assembly.
        /// </summary>
        internal bool Copy()
        {
            try
            {
                string path = this.GetTemporaryPath();

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                
                // The archive is copied to disk first because Install passes this file path to the
                // updater.
                this.CopySettingsStream(SETTINGS_FILE_UPDATE, Path.Combine(path, SETTINGS_FILE_UPDATE));
                  
                using (ZipInputStream stream = new ZipInputStream(new SettingsStream(SETTINGS_FILE_UPDATE, SettingsStream.OpenMode.Read)))
                {
                    ZipEntry entry = null;

                    while ((entry = stream.GetNextEntry()) != null)
                    {
                        // Matches by suffix, so an entry inside a folder of the archive is found
                        // too; the first match wins.
                        if (!String.IsNullOrEmpty(entry.Name) && entry.Name.EndsWith(APPLICATION_UPDATE, StringComparison.InvariantCultureIgnoreCase))
                        {
                            stream.DecodeCurrentEntry(Path.Combine(path, APPLICATION_UPDATE));
                            // Returns with the stored archive left in place, since Install still
                            // needs its copy on disk.
                            return true;
                        }
                    }
                }

                // No updater inside the archive: the stored archive is dropped and success depends
                // only on an updater already shipped with the application.
                if (SettingsStream.Exists(SETTINGS_FILE_UPDATE))
                {
                    SettingsStream.Delete(SETTINGS_FILE_UPDATE);
                }

                // Any exception, including a missing stored archive, ends in the log and a false
                // result.
                return File.Exists(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), APPLICATION_UPDATE));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Prefers the updater extracted by Copy and falls back to the one beside the entry
        /// assembly.
        /// </summary>
        internal void Install()
        {
            try
            {
                String updatePath = Path.Combine(GetTemporaryPath(), APPLICATION_UPDATE);

                if (!File.Exists(updatePath))
                {
                    updatePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), APPLICATION_UPDATE);
                }

                StringBuilder builder = new StringBuilder();

                // The updater gets /u for the copied archive, /a for the application folder and /x
                // for the running executable, each in quotes so paths with spaces stay whole.
                builder.Append(" /u ").Append("\"").Append(Path.Combine(GetTemporaryPath(), SETTINGS_FILE_UPDATE)).Append("\"");
                builder.Append(" /a ").Append("\"").Append(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)).Append("\"");
                builder.Append(" /x ").Append("\"").Append(Assembly.GetEntryAssembly().Location).Append("\"");

                Process.Start(updatePath, builder.ToString());

                // Recorded before exiting; Environment.Exit(0) ends this process right after
                // starting the updater, so nothing later in the caller runs.
                this.Running = this.AvailableDateTime;

                Environment.Exit(0);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Failures here are only warnings; a missing archive or folder is simply skipped.
        /// </summary>
        internal void Clean()
        {
            try
            {
                if (SettingsStream.Exists(SETTINGS_FILE_UPDATE))
                {
                    SettingsStream.Delete(SETTINGS_FILE_UPDATE);
                }

                String path = this.GetTemporaryPath();

                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch (Exception e)
            {
                Logger.Warning(e);
            }
        }

        public bool Check()
        {
            if (!String.IsNullOrEmpty(client.Address))
            {
                if (String.Equals(client.Address, "localhost", StringComparison.InvariantCultureIgnoreCase) || String.Equals(client.Address, "127.0.0.1", StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                return this.Check(client.Address);
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a server update newer than both the stored Current timestamp and
        /// the application's own build time, and not older in version.
        /// </summary>
        public bool Check(String address)
        {
            ServiceStream stream = null;

            try
            {
                stream = ServiceStream.Create(address);

                if (stream != null)
                {
                    stream.WriteString(PLUGIN_NAME);
                    stream.WriteString(UPDATE_CHECK);

                    // The server replies with two strings: the update time as an OLE Automation
                    // date number in invariant culture, then a version string.
                    string encoded = stream.ReadString();
                    string version = stream.ReadString();
                    double datetime;

                    // The value must exceed 1.0, so a zero or missing date is rejected; 1.0 is the
                    // OLE epoch plus one day.
                    if (!String.IsNullOrEmpty(encoded) && Double.TryParse(encoded, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out datetime) && datetime > 1)
                    {
                        // The fraction is the time of day, e.g. 0.5 maps to 12:00. Values outside
                        // the OLE range throw, which the catch below turns into false.
                        DateTime dt = DateTime.FromOADate(datetime);
                    
                        if (dt != DateTime.MinValue)
                        {
                            AvailableDateTime = dt;
                            AvailableVersion = version;

                            // The getter re-reads the setting just written, so both sides of the
                            // comparison have whole-second precision.
                            if (this.AvailableDateTime > this.Current && this.AvailableDateTime > CurrentVersion.Application.Time)
                            {
                                System.Version v = null;
                                
                                if (DefaultVersion.TryParseVersion(version, out v))
                                {
                                    // Equal versions still count as an update, because the
                                    // timestamp alone has already been shown to be newer.
                                    return v.CompareTo(CurrentVersion.Application.Version) >= 0;
                                }
                                else
                                {
                                    // An unparsable version is treated as the current one, and the
                                    // newer timestamp alone decides.
                                    AvailableVersion = CurrentVersion.Application.Version.ToString();
                                }

                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return false;
        }

        public bool Load()
        {
            return this.Load(client.Address);
        }

        /// <summary>
        /// Stores the archive bytes that follow the date and version in the Update.zip settings
        /// stream and returns true once a valid date was read. A null byte reply still leaves an
        /// empty stream created.
        /// </summary>
        public bool Load(String address)
        {
            ServiceStream stream = null;

            try
            {
                stream = ServiceStream.Create(address);


                if (stream != null)
                {
                    stream.WriteString(PLUGIN_NAME);
                    stream.WriteString(UPDATE_LOAD);

                    string encoded = stream.ReadString();
                    string version = stream.ReadString();
                    double datetime;

                    // Unlike Check, there is no newer-than test and no lower bound on the date;
                    // any parsable value proceeds to the download.
                    if (!String.IsNullOrEmpty(encoded) && Double.TryParse(encoded, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out datetime))
                    {
                        DateTime dt = DateTime.FromOADate(datetime);

                        if (dt != DateTime.MinValue)
                        {
                            AvailableDateTime = dt;
                            AvailableVersion = version;

                            SettingsStream local = null;

                            try
                            {
                                local = new SettingsStream(SETTINGS_FILE_UPDATE, SettingsStream.OpenMode.Create);

                                byte[] buffer = stream.ReadBytes();

                                if (buffer != null)
                                {
                                    local.Write(buffer, 0, buffer.Length);
                                }
                            }
                            finally
                            {
                                if (local != null)
                                {
                                    // Flushed and closed in a finally block, so a partial archive
                                    // is still written if ReadBytes throws.
                                    local.Flush();
                                    local.Close();
                                }
                            }

                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Reports the server's date and version without touching settings or comparing against the
        /// running application.
        /// </summary>
        public bool Check(String address, out DateTime dt, out System.Version vt)
        {
            ServiceStream stream = null;

            try
            {
                stream = ServiceStream.Create(address);

                if (stream != null)
                {
                    stream.WriteString(PLUGIN_NAME);
                    stream.WriteString(UPDATE_CHECK);

                    string encoded = stream.ReadString();
                    string version = stream.ReadString();
                    double datetime;

                    if (!String.IsNullOrEmpty(encoded) && Double.TryParse(encoded, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out datetime))
                    {
                        dt = DateTime.FromOADate(datetime);

                        // An unparsable version string is replaced with the running application's
                        // version, so vt is non-null on every true result.
                        if (DefaultVersion.TryParseVersion(version, out vt))
                        {
                            return true;
                        }
                        else
                        {
                            vt = CurrentVersion.Application.Version;
                        }
                        
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            // Both out values are assigned on the failure path, including after an exception, as
            // C# requires before returning.
            dt = DateTime.MinValue;
            vt = null;

            return false;
        }

        /// <summary>
        /// Uses a two-step handshake: the service must answer "True" to the encoded key before the
        /// user name and file bytes are sent, and "True" again to confirm. Any other reply gives
        /// false.
        /// </summary>
        public bool Upload(String address, String key, String path)
        {
            ServiceStream stream = null;

            try
            {
                stream = ServiceStream.Create(address);

                if (stream != null)
                {
                    stream.WriteString(PLUGIN_NAME);
                    stream.WriteString(UPDATE_UPLOAD);

                    stream.WriteString(this.EncodeString(key));

                    if (stream.ReadString() == Boolean.TrueString)
                    {
                        stream.WriteString(Environment.UserName);
                        // The whole file is read into memory and sent as one byte block.
                        stream.WriteBytes(File.ReadAllBytes(path));

                        if (stream.ReadString() == Boolean.TrueString)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Follows the same handshake as Upload, but sends only the user name after the key is
        /// accepted.
        /// </summary>
        public bool Delete(String address, String key)
        {
            ServiceStream stream = null;

            try
            {
                stream = ServiceStream.Create(address);

                if (stream != null)
                {
                    stream.WriteString(PLUGIN_NAME);
                    stream.WriteString(UPDATE_DELETE);

                    stream.WriteString(this.EncodeString(key));

                    if (stream.ReadString() == Boolean.TrueString)
                    {
                        stream.WriteString(Environment.UserName);

                        if (stream.ReadString() == Boolean.TrueString)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the service's log table, or null when nothing comes back, the reply is not a
        /// DataTable (the failing cast is caught) or the connection fails.
        /// </summary>
        public DataTable Log(String address)
        {
            ServiceStream stream = null;

            try
            {
                stream = ServiceStream.Create(address);

                if (stream != null)
                {
                    stream.WriteString(PLUGIN_NAME);
                    stream.WriteString(UPDATE_LOG);

                    DataTable loggingData = (DataTable)stream.ReadObject();

                    if (loggingData != null)
                    {
                        return loggingData;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the path under the roaming application data folder, e.g. AppData\Roaming\CyraVex
        /// BI\Update on Windows.
        /// </summary>
        private String GetTemporaryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + FOLDER_APPLICATION + Path.DirectorySeparatorChar + FOLDER_UPDATE;
        }

        /// <summary>
        /// Copies in 16 KB chunks until Read returns 0; the destination file is created or
        /// overwritten.
        /// </summary>
        private void CopySettingsStream(String name, String path)
        {
            SettingsStream stream = new SettingsStream(name, SettingsStream.OpenMode.Read);

            FileStream local = new FileStream(path, FileMode.Create, FileAccess.Write);
                   
            byte[] buffer = new byte[16 * 1024];
            int read = 0;

            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                local.Write(buffer, 0, read);
            }

            local.Flush();
            local.Close();
            stream.Close();
        }

        /// <summary>
        /// Invariant-culture parse, then milliseconds are dropped by rebuilding the value from its
        /// parts. Missing or unparsable text gives MinValue.
        /// </summary>
        private DateTime GetSettingDateTime(String key)
        {
            String value = this.GetSettingString(key);

            DateTime datetime;
            
            if (!String.IsNullOrEmpty(value) && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out datetime))
            {
                return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, datetime.Second);
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Anything other than text parsed by Boolean.TryParse, such as "True" or "false", reads as
        /// false.
        /// </summary>
        private bool GetSettingBool(String key)
        {
            String value = this.GetSettingString(key);

            bool result;

            if (!String.IsNullOrEmpty(value) && Boolean.TryParse(value, out result))
            {
                return result;
            }

            return false;
        }

        /// <summary>
        /// A new CurrentSettings instance is created per read, so every property get goes back to
        /// the settings store.
        /// </summary>
        private String GetSettingString(String key)
        {
            CurrentSettings settings = new CurrentSettings();
            
            return settings.Get(key);
        }

        /// <summary>
        /// MinValue is written as null instead of as a formatted date.
        /// </summary>
        private void SetSetting(String key, DateTime value)
        {
            if (value != System.DateTime.MinValue)
            {
                this.SetSetting(key, value.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                this.SetSetting(key, null);
            }
        }

        private void SetSetting(String key, bool value)
        {
            this.SetSetting(key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Set followed by Update saves each value on its own, so every property assignment is a
        /// separate save.
        /// </summary>
        private void SetSetting(String key, String value)
        {
            CurrentSettings settings = new CurrentSettings();

            settings.Set(key, value);
            settings.Update();
        }

        /// <summary>
        /// Turns text into UTF-8 bytes, XORs them with the key and returns two lowercase hex digits
        /// per byte. Null or empty input yields an empty string.
        /// </summary>
        private String EncodeString(String s)
        {
            if (!String.IsNullOrEmpty(s))
            {
                byte[] buffer = Encoding.UTF8.GetBytes(s);
                         
                this.Xor(buffer, Key());
        
                return this.ToHexString(buffer);
            }
            
            return String.Empty;
        }

        /// <summary>
        /// Reverses EncodeString; XOR with the same key restores the original bytes.
        /// </summary>
        private String DecodeString(String s)
        {
            if (!String.IsNullOrEmpty(s))
            {
                byte[] buffer = this.FromHexString(s);

                this.Xor(buffer, Key());

                return Encoding.UTF8.GetString(buffer);
            }

            return String.Empty;
        }

        /// <summary>
        /// Both EncodeString and DecodeString use this text, so the keys sent by Upload and Delete
        /// depend on it.
        /// </summary>
        private String Key()
        {
            return "YOUR_SHARED_KEY_HERE";
        }

        private String ToHexString(byte[] buffer)
        {
            StringBuilder builder = new StringBuilder(buffer.Length * 2);

            foreach (byte b in buffer)
            {
                // Convert.ToString gives a single digit below 0x10, so a zero is prefixed; e.g.
                // 0x0A becomes "0a" and 0xFF becomes "ff".
                if (b < 0x10)
                {
                    builder.Append('0');
                }

                builder.Append(Convert.ToString(b, 16));
            }

            return builder.ToString();
        }

        private byte[] FromHexString(String s)
        {
            // Integer division drops a trailing odd character; e.g. "0a1" yields the single byte
            // 0x0A.
            byte[] buffer = new byte[s.Length / 2];

            int index = 0;
            
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = Convert.ToByte(s.Substring(index, 2), 16);
                
                index += 2;
            }

            return buffer;
        }

        private void Xor(byte[] buffer, String key)
        {
            this.Xor(buffer, Encoding.UTF8.GetBytes(key));
        }

        /// <summary>
        /// Modifies the buffer in place. The key repeats cyclically, so with a 4-byte key the byte
        /// at index 5 is XORed with key byte 1.
        /// </summary>
        private void Xor(byte[] buffer, byte[] key)
        {
            int i = 0;
            int j = 0;

            while (i < buffer.Length)
            {
                buffer[i] = (byte)(buffer[i] ^ key[j % key.Length]);

                i += 1;
                j += 1;
            }
        }
    }
}

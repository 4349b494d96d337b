/*
 * Tracks per-vendor usage counts and license rights for the editor. Counters and stored licenses
 * are kept under the current user's registry key, and LicenseInfo objects are cached in the single
 * static LicenseInstance. GetLicense loads a vendor once per process, applies any stored license,
 * and asks the server through RegisterLicense once the rights date is more than seven days old.
 * Requests hold the machine id, user name, vendor and five usage counters, encrypted with a fixed
 * key. Responses are decrypted with the machine id, so a license only applies on the machine named
 * inside it. NotifyActivity counts documents per category and returns that category's right.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Net;
using CyraVex.Certificate;
using System.Security.Cryptography;

namespace ReportingPlus
{
    class LicenseProxy
    {
        internal const string APP_VENDOR = "CreativeEditor";
        #region Application types
        internal const int DOCUMENT_REPORT = 10;
        internal const int DOCUMENT_CUBE = 11;
        internal const int DOCUMENT_EXTERNAL = 18;
        internal const int DOCUMENT_DASHBOARD = 7;
        #endregion
        #region Right status codes
        /// <summary>
        /// These values are stored per category in LicenseInfo.Rights. This class writes 1 and 2
        /// itself. A 0 or any other byte comes from the initial zeroed array or from a decrypted
        /// license.
        /// </summary>
        internal const int LICENSE_ACCEPTED = 0;
        internal const int LICENSE_TO_ACTIVATE = 1;
        internal const int LICENSE_RANDOM_DATA = 2;
        #endregion
        #region stats categories
        /// <summary>
        /// Category numbers index both the 4-byte counters in the stats value and the Rights array,
        /// so they must stay within 0 to 4.
        /// </summary>
        private const int STATS_EXTERNAL = 0;
        private const int STATS_CUBE = 1;
        private const int STATS_REPORT = 2;
        private const int STATS_DASHBOARD = 3;
        private const int STATS_OTHER = 4;

        #endregion
        /// <summary>
        /// Holds MachineGuid, or the computer name when that is unavailable. It is written into
        /// every request and is the key used to decrypt responses.
        /// </summary>
        private string MachineId;
        /// <summary>
        /// Created once, when the class is first used, so the machine id is read once per process.
        /// </summary>
        internal static LicenseProxy LicenseInstance = new LicenseProxy();
        private const string REGISTRY_STATS = @"Software\velbeRo\CreativeEditor\Stats";
        private const string REGISTRY_LICENSES = @"Software\velbeRo\CreativeEditor\Licenses";

        /// <summary>
        /// Rights per vendor
        /// </summary>
        internal class LicenseInfo
        {

            internal string VendorId;
            /// <summary>
            /// Whole OLE Automation day number, truncated to int. It starts as today and is
            /// replaced by a stored or licensed date.
            /// </summary>
            internal int RightsDate;
            internal byte[] Rights;

            internal LicenseInfo(string vendorId)
            {
                VendorId = vendorId;
                RightsDate = (int)DateTime.UtcNow.ToOADate();
                // One entry per stats category, all starting at LICENSE_ACCEPTED.
                Rights = new byte[5] { 0, 0, 0, 0, 0 };
            }
            internal int NotifyActivity(int docType)
            {
                try
                {
                    RegistryKey key = Registry.CurrentUser;
                    // CreateSubKey opens the key when it already exists, so the counters persist
                    // between sessions. Each value is named by the vendor id and holds five Int32
                    // counters in BitConverter byte order.
                    key = key.CreateSubKey(REGISTRY_STATS);
                    byte[] bContent = (key.GetValue(VendorId) as byte[]);
                    if (bContent != null)
                    {
                        // Increments the counter at byte offset 4 × docType in place. For example,
                        // docType 2 reads bytes 8 to 11, adds one and writes those four bytes
                        // back. When no value exists yet, a zeroed 20-byte blob is stored.
                        Buffer.BlockCopy(new int[] { BitConverter.ToInt32(bContent, 4 * docType) + 1 }, 0, bContent, 4 * docType, 4);
                    }
                    else
                        bContent = new byte[20];
                    key.SetValue(VendorId, bContent, RegistryValueKind.Binary);
                    key.Dispose();
                }
                catch { }
                // Registry errors are ignored, so the returned right never depends on the counter
                // being saved.
                return Rights[docType];
            }

        }
        /// <summary>
        /// In-memory cache of LicenseInfo keyed by vendor id. GetLicense adds entries, nothing
        /// removes them, and StoreActivity walks them.
        /// </summary>
        Dictionary<string, LicenseInfo> StatsInfo;

        LicenseProxy()
        {
            StatsInfo = new Dictionary<string, LicenseInfo>();
            MachineId = GetMachineId();
        }

        private string GetMachineId()
        {
            string mid = null;
            try {
                RegistryKey key = Registry.LocalMachine;
                key = key.OpenSubKey(@"Software\Microsoft\Cryptography");
                mid = key.GetValue("MachineGuid") as string;
                key.Dispose();
            }
            catch { }
            // A missing key throws inside the try and is swallowed. In that case, or when the
            // value is empty or not a string, the computer name is used.
            if (!string.IsNullOrEmpty(mid))
                return mid;
            return Environment.MachineName;
        }

        /// <summary>
        /// assing license to product identified by vendor (internal or external)
        /// </summary>
        /// <param name="vendorId">product vendor identification</param>
        /// <returns>license instance</returns>
        internal LicenseInfo GetLicense(string vendorId)
        {
            LicenseInfo license;
            // A cached entry returns at once, so the registry and the server are consulted only on
            // the first call per vendor.
            if (StatsInfo.TryGetValue(vendorId, out license)) //Check if license is already in memory
                return license;
            StatsInfo.Add(vendorId, license = new LicenseInfo(vendorId)); //set license to memory
            //Check if there is stored license info
            try
            {            
                RegistryKey key = Registry.CurrentUser;
                key = key.OpenSubKey(REGISTRY_LICENSES);
                if (key != null)
                {
                    // Stored values are named by the vendor's hash code in hex, the same name
                    // StoreActivity and ApplyLicense write.
                    byte[] content = key.GetValue(vendorId.GetHashCode().ToString("X")) as byte[];
                    if (content != null)
                    {
                        // A 4-byte value is a saved RightsDate from StoreActivity. Anything longer
                        // is an encrypted license, applied without being written back.
                        if (content.Length == 4)
                        { //this is local reg format
                            license.RightsDate = BitConverter.ToInt32(content, 0);
                        }
                        else
                            ApplyLicense(content, license, false);
                    }
                    key.Dispose();
                }
            }
            catch { }
            //There will be no more serial key, instead there will be test period - 60 days
            int daysPassed = (int)DateTime.UtcNow.ToOADate() - license.RightsDate;
            // With no stored data RightsDate is today, so daysPassed is 0 and nothing changes.
            // After 8 to 60 days, a failed registration sets every right to 1; beyond 60 days it
            // sets 2. For example, a date 61 days old with no answer from the server gives all 2s.
            // A successful registration has already refreshed the rights and date through
            // ApplyLicense.
            if (daysPassed > 7)
                if (RegisterLicense(license) != vendorId)
                    for (int i = 0; i < license.Rights.Length; i++)
                        license.Rights[i] = (byte)(daysPassed>60 ? LICENSE_RANDOM_DATA : LICENSE_TO_ACTIVATE);
            return license;
        }

        internal int NotifyActivity(string vendorId, int documentType)
        {
            LicenseInfo license = GetLicense(vendorId);
            int category;
            // Maps document types 18, 11, 10 and 7 onto counter slots 0 to 3. Any other type
            // counts in slot 4.
            switch (documentType)
            {
                case DOCUMENT_EXTERNAL: category = STATS_EXTERNAL; break;
                case DOCUMENT_CUBE: category = STATS_CUBE; break;
                case DOCUMENT_REPORT: category = STATS_REPORT; break;
                case DOCUMENT_DASHBOARD: category = STATS_DASHBOARD; break;
                default: category = STATS_OTHER; break;
            }
            return license.NotifyActivity(category);
        }

        /// <summary>
        /// Saves the current RightsDate of each cached vendor that is still unlicensed, so the
        /// trial start survives a restart. A value that already exists is never overwritten.
        /// </summary>
        internal void StoreActivity()
        {
            try
            {
                int dateStamp = (int)DateTime.UtcNow.ToOADate();
                RegistryKey key = Registry.CurrentUser;
                RegistryKey reg = key.CreateSubKey(REGISTRY_LICENSES);
                foreach (KeyValuePair<string, LicenseInfo> item in StatsInfo)
                {
                    // Skips null vendors, dates in the future and vendors the server now licenses.
                    // Checking the server costs one request per cached vendor.
                    if (item.Key == null || dateStamp < item.Value.RightsDate
                        || RegisterLicense(item.Value) != null)
                        continue; //License is accepted
                    string key2 = item.Key.GetHashCode().ToString("X");
                    if (reg.GetValue(key2) == null) //Store time for next enter in GUI
                        reg.SetValue(key2, BitConverter.GetBytes(item.Value.RightsDate), RegistryValueKind.Binary);
                }
                reg.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Any request, network or SOAP error leaves response null, and ApplyLicense then fails on
        /// it, sets every right to 2 and returns null. The result is therefore either null or the
        /// vendor of a license issued for this machine.
        /// </summary>
        internal string RegisterLicense(LicenseInfo license)
        {
            byte[] response = null;
            try
            {
                byte[] request = GetVendorRequest(license.VendorId);
                LicenseEngine license_engine = new LicenseEngine();
                license_engine.Url = "https://licensing.example/LicenseEngine.asmx";
                license_engine.Credentials = System.Net.CredentialCache.DefaultCredentials;
                //use proxy
                license_engine.Proxy = System.Net.WebRequest.GetSystemWebProxy();
                if (license_engine.Proxy != null)
                    license_engine.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                response = license_engine.GetLicense(request);
            }
            catch (Exception e){}
            return ApplyLicense(response, license, true);
        }

        

        internal byte[] GetVendorRequest(string vendorId)
        {
            MemoryStream mstr = new MemoryStream();
            try
            {
                BinaryWriter writer = new BinaryWriter(mstr, Encoding.UTF8);

                // The request starts with Int32 101, followed by length-prefixed UTF-8 strings for
                // machine, user and vendor, then five Int32 counters.
                writer.Write(101); // Check license
                writer.Write(MachineId); //Machine ID
                writer.Write(Environment.UserName);
                writer.Write(vendorId);
                RegistryKey key = Registry.CurrentUser;
                key = key.CreateSubKey(REGISTRY_STATS);
                // 5 fields for 5 data categories
                byte[] bContent = (key.GetValue(vendorId) as byte[]);
                // A vendor with no stats value sends five zero counters.
                if (bContent == null)
                    bContent = new byte[4 * 5];
                int[] content = new int[5];
                Buffer.BlockCopy(bContent, 0, content, 0, bContent.Length); //Convert to int[] from byte[]
                for (int i = 0; i <= STATS_OTHER; i++)
                    writer.Write(content[i]);
                key.Dispose();
            }
            catch (Exception e) { }

            // Errors are swallowed, so the encrypted output holds whatever fields were written
            // before a failure.
            return LicenseProxy.Encrypt(mstr.ToArray(), "ENCRYPTION_KEY_PLACEHOLDER");
        }
        /// <summary>
        /// Decrypts with the machine id and reads, in order, an ignored Int32, the machine, user
        /// and vendor strings, and an Int32 date. The license is rejected when its machine differs,
        /// or when the LicenseInfo has a vendor and that vendor differs; an empty VendorId accepts
        /// any vendor. Otherwise the next five bytes become the rights and the vendor is returned.
        /// </summary>
        internal string ApplyLicense(byte[] content, LicenseInfo license, bool saveToRegistry)
        {
            try
            {
                BinaryReader reader = new BinaryReader(new MemoryStream(Decrypt(content, MachineId)), Encoding.UTF8);

                int reserved = reader.ReadInt32();
                string machine = reader.ReadString();
                string user = reader.ReadString();
                string vendor = reader.ReadString();
                int dateStamp = reader.ReadInt32();
                if (machine != MachineId || !string.IsNullOrEmpty(license.VendorId) && license.VendorId != vendor)
                { //keygen not accepted
                    for (int i = 0; i < license.Rights.Length; i++)
                        license.Rights[i] = LICENSE_RANDOM_DATA;
                    vendor = null;
                }
                else
                {
                    for (int i = 0; i <= STATS_OTHER; i++)
                        license.Rights[i] = reader.ReadByte();
                }
                // The raw encrypted bytes are saved, so GetLicense can decrypt and apply them
                // again later.
                if (saveToRegistry && vendor != null)
                {
                    RegistryKey key = Registry.CurrentUser;
                    RegistryKey reg = key.CreateSubKey(REGISTRY_LICENSES);
                    reg.SetValue(vendor.GetHashCode().ToString("X"), content, RegistryValueKind.Binary);
                    reg.Dispose();
                    // After the five right bytes, a license carries five Int32 counters that are
                    // subtracted from the local usage counters.
                    int[] values = new int[5];
                    for (int i = 0; i < values.Length; i++)
                        values[i] = reader.ReadInt32();
                    //Recalculate to stats
                    reg = key.CreateSubKey(REGISTRY_STATS);
                    byte[] bContent = (reg.GetValue(vendor) as byte[]);
                    if (bContent != null)
                    {
                        int[] statsValue = new int[5];
                        Buffer.BlockCopy(bContent, 0, statsValue, 0, bContent.Length); //Convert to int[] from byte[]
                        // For example, a local count of 7 with a license value of 5 leaves 2,
                        // while 3 against 5 becomes 0, so a counter never goes negative.
                        for (int i = 0; i <= STATS_OTHER; i++)
                            if (statsValue[i] > values[i])
                                statsValue[i] -= values[i]; //License is oldier than this report
                            else
                                statsValue[i] = 0; //Documents will not be counted more than one time per vendor
                        bContent = new byte[statsValue.Length * 4];
                        Buffer.BlockCopy(statsValue, 0, bContent, 0, bContent.Length);
                        reg.SetValue(vendor, bContent, RegistryValueKind.Binary);
                    }
                    reg.Dispose();
                }
                // The date is taken from the license even when the machine or vendor did not
                // match.
                license.RightsDate = dateStamp;
                return vendor;
            }
            catch (Exception e)
            {
                // A decryption or read failure sets every right to 2 and leaves RightsDate
                // unchanged, after which the method returns null.
                for (int i = 0; i < license.Rights.Length; i++)
                    license.Rights[i] = LICENSE_RANDOM_DATA;
            }
            return null;
        }       
        public static byte[] Encrypt(byte[] buffer, string key)
        {
            MemoryStream mstr = new MemoryStream();
            using (KeyStream kstr = new KeyStream(mstr, CryptoStreamMode.Write, key))
            {
                kstr.Write(buffer, 0, buffer.Length);
                // Closing the KeyStream before ToArray makes sure everything written has reached
                // mstr. ToArray still works if mstr was closed along with it.
                kstr.Close();
            }
            return mstr.ToArray();
        }
        public static byte[] Decrypt(byte[] buffer, string key)
        {
            MemoryStream mstr = new MemoryStream(buffer);
            using (KeyStream kstr = new KeyStream(mstr, CryptoStreamMode.Read, key))
            {
                // Makes a single Read into a buffer 32 bytes longer than the input and returns
                // only the bytes that call reported.
                byte[] buff = new byte[buffer.Length + 32];
                int read = kstr.Read(buff, 0, buff.Length);
                byte[] buff2 = new byte[read];
                Array.Copy(buff, buff2, buff2.Length);
                return buff2;
            }
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace CyraVex.ApplicationSettings
{
    /// <summary>
    /// Text kept in the user's settings files (remembered logins): encrypted for the current user
    /// (DPAPI on Windows, Mono's per-user key elsewhere) and written as base 64.
    /// </summary>
    public static class Encryption
    {
        public static string EncryptString(string text)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text ?? string.Empty), null, DataProtectionScope.CurrentUser));
        }

        public static string DecryptString(string text)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.CurrentUser));
        }
    }
}

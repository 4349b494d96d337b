using System;

namespace DecisionEngine
{
    /// <summary>
    /// Provides access to general constants used by all Decision Engine libraries. 
    /// </summary>
    public static class DecisionLibrary
    {
        /// <summary>
        /// Only these characters are replaced; other non-alphanumeric characters such as '.' or '_'
        /// pass through unchanged.
        /// </summary>
        private const string INCORRECT_CHARS = " -?:;+*\\/%=<>!@$^&,#'()";
        /// <summary>
        /// Deployment Verification: Standard variable reporting Decision Engine version.
        /// </summary>
        public const string EngineVersion = "4.0.0.37";

        /// <summary>
        /// Convert any string into standard associated with Decision Engine.
        /// </summary>
        /// <param name="name">Any string value.</param>
        /// <returns>Name with any chars replaced with underscore.</returns>
        public static string CorrectName(string name)
        {
            if (name == null)
                return null;
            // Tracks whether anything changed, so an unchanged name is returned as the same
            // instance.
            bool isOk = true;
            char[] cname = name.ToCharArray();
            for (int x = 0; x < cname.Length; x++)
            {
                char c = cname[x];
                // Letters and digits are never replaced, even if they were listed.
                if (char.IsLetterOrDigit(c) == false && INCORRECT_CHARS.IndexOf(c) >= 0)
                {
                    cname[x] = '_';
                    isOk = false;
                }
            }
            // Output always has the same length as the input, since each bad char maps to one
            // underscore.
            if (isOk == false)
                return new string(cname);
            return name;
        }

        /// <summary>
        /// Maximum length of text strings in I/O service envelopes.
        /// </summary>
        public static int StringMaxLength = 200;
        /// <summary>
        /// 0 - isolated - every session is independent.
        /// 1 - shared - static memory is shared between sessions.
        /// </summary>
        public static int SharedMemory = 0;
        /// <summary>
        /// 0 - JSON.
        /// 1 - XML - in old style.
        /// </summary>
        public static int LegacyContract = 0;
        /// <summary>
        /// Number of pools created in the dispatcher during start-up.
        /// </summary>
        public static int MaxInstances = 1000;
    }
}

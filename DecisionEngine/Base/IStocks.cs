/*
 * Holds a file record that can be filled from an XML stream, and a helper that issues and checks
 * short-lived text tokens. AuthTokenInfo.Create joins a prefix and a UTC timestamp with the
 * separator, XORs the text with a repeating key and Base64-encodes its UTF-8 bytes. GetStatus
 * reverses those steps, then checks the token's shape, prefix and age. Encode is its own inverse,
 * so the same method serves both directions.
 */
using System;

namespace DecisionEngine.Base
{
    [Serializable]
    public class FileContent
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public byte[] Content { get; set; }

        public FileContent()
        {
        }

        /// <summary>
        /// Reads elements until the closing FileContent end tag or the end of the stream, so a
        /// sibling element after it is left unread. Unknown elements are skipped, and a null reader
        /// leaves every property null.
        /// </summary>
        public FileContent(System.Xml.XmlReader reader)
        {
            if (reader == null)
            {
                return;
            }

            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "Path":
                            Path = reader.ReadString();
                            break;
                        case "Name":
                            Name = reader.ReadString();
                            break;
                        case "Content":
                            // Content must be Base64 text, and malformed input throws
                            // FormatException out of the constructor.
                            Content = Convert.FromBase64String(reader.ReadString());
                            break;
                    }
                }
                else
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.EndElement &&
                        reader.Name == "FileContent")
                    {
                        break;
                    }
                }
            }
        }
    }

    public static class AuthTokenInfo
    {
        private const string TOKEN_PREFIX = "YOUR_TOKEN_PREFIX";
        private const string CIPHER_KEY = "YOUR_CIPHER_KEY";
        private const char SEP = '#';
        /// <summary>
        /// This is the maximum token age in seconds, measured in GetStatus against the check time.
        /// </summary>
        private const long TIME_INTERVAL_SECONDS = 120;

        public enum TokenStatus
        {
            TokenValid = 0,

            TokenNotFound,

            TokenExpired,

            TokenInvalid,
        }

        public static string TokenName { get { return "AuthToken"; } }

        public static string Create()
        {
            return Create(DateTime.UtcNow);
        }

        public static string Create(DateTime time)
        {
            var tmp = new System.Text.StringBuilder();
            // The timestamp is written in the default DateTime string format of the current
            // culture, and GetStatus later parses it back with DateTime.TryParse.
            tmp.Append(TOKEN_PREFIX).Append(SEP).Append(time.ToUniversalTime().ToString());
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Encode(tmp.ToString())));
        }

        public static TokenStatus GetStatus(string token)
        {
            return GetStatus(token, DateTime.UtcNow);
        }

        public static TokenStatus GetStatus(string token, DateTime time)
        {
            if (string.IsNullOrEmpty(token))
            {
                return TokenStatus.TokenNotFound;
            }

            string decode;

            try
            {
                // Any failure while decoding maps to TokenInvalid instead of throwing to the
                // caller.
                decode = Encode(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(token)));
            }
            catch
            {
                return TokenStatus.TokenInvalid;
            }

            var tokenMembers = decode.Split(SEP);

            DateTime t;

            // Exactly two parts are required, so the decoded text must contain the separator once.
            if (tokenMembers.Length != 2 || tokenMembers[0] != TOKEN_PREFIX || !DateTime.TryParse(tokenMembers[1], out t))
            {
                return TokenStatus.TokenInvalid;
            }

            var timerElapsed = time - t;

            // A token created at 10:00:00 is still valid at 10:02:00, when 120 seconds have
            // elapsed, and is expired at 10:02:01. A timestamp later than the check time gives a
            // negative elapsed time, so it counts as valid.
            if (timerElapsed.TotalSeconds > TIME_INTERVAL_SECONDS)
            {
                return TokenStatus.TokenExpired;
            }

            return TokenStatus.TokenValid;
        }

        private static string Encode(string text)
        {
            var tmp = new System.Text.StringBuilder();

            for (var i = 0; i < text.Length; ++i)
            {
                // Each character is XORed with the key character at the same position modulo the
                // key length. Applying the same XOR twice restores the text, for example 'A'
                // (0x41) XOR 0x20 gives 'a', and XOR 0x20 again gives 'A'.
                tmp.Append(((char)(text[i] ^ CIPHER_KEY[i % CIPHER_KEY.Length])));
            }

            return tmp.ToString();
        }
    }
}

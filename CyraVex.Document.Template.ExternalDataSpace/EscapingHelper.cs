/*
 * Escapes text for embedding in JSON string literals or XML text and attribute values, returning a
 * new string. Both public methods scan the input once and copy each run of unchanged characters in
 * bulk, appending a replacement only where a private predicate flags a character. The two escapers
 * share no state, so either can be called alone and in any order.
 */
using System;
using System.Linq;
using System.Text;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    public class EscapingHelper
    {
        /// <summary>
        /// Flags control characters below a space, the quote, backslash and slash, every UTF-16
        /// surrogate half (each half is escaped on its own), and the line and paragraph separators
        /// U+2028 and U+2029.
        /// </summary>
        private static bool NeedJSONEscape(char c)
        {
            // invalid chars
            if (c < ' ' || c == '"' || c == '\\' || c == '/')
                return true;

            if (c >= '\ud800' && c <= '\udfff')
                return true;
        
            if (c == '\u2028' || c == '\u2029')
                return true;

            return false;
        }

        public static string JSONString(string src)
        {
            StringBuilder sb = new StringBuilder();
            // head is the index where the current run of unescaped characters begins.
            int head = 0;

            for (int i = 0; i < src.Length; i++)
            {
                if (NeedJSONEscape(src[i]))
                {
                    // Flushes the run from head up to, but not including, the flagged character.
                    sb.Append(src, head, i - head);
                    switch (src[i])
                    {
                    case '\b': sb.Append(@"\b"); break;
                    case '\f': sb.Append(@"\f"); break;
                    case '\n': sb.Append(@"\n"); break;
                    case '\r': sb.Append(@"\r"); break;
                    case '\t': sb.Append(@"\t"); break;
                    case '\"': sb.Append(@"\"""); break;
                    case '\\': sb.Append(@"\\"); break;
                    case '/': sb.Append(@"\/"); break;
                    default:
                        sb.Append(@"\u");
                        sb.Append(((int)src[i]).ToString("x04"));
                        break;
                    }

                    // The next run starts just past the escaped character, so the trailing append
                    // copies only what is left after the last escape.
                    head = i + 1;
                }
            }

            sb.Append(src, head, src.Length - head);
            return sb.ToString();
        }

        /// <summary>
        /// Covers exactly the five characters that have predefined XML entities.
        /// </summary>
        private static bool NeedXMLEscape(char c)
        {
            switch (c)
            {
                case '<':   // Less than 
                case '>':   // Greater than 
                case '"':   // Double quotation 
                case '&':   // Ampersand
                case '\'':  // Single quotation
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces each flagged character with its entity, for example "a&lt;b &amp; c" becomes
        /// "a&amp;lt;b &amp;amp; c"; other characters are copied unchanged.
        /// </summary>
        public static string XMLString(string src)
        {
            StringBuilder sb = new StringBuilder();
            int head = 0;

            for (int i = 0; i < src.Length; i++)
            {
                if (NeedXMLEscape(src[i]))
                {
                    sb.Append(src, head, i - head);

                    switch (src[i])
                    {
                        case '\u003c': sb.Append("&lt;"); break;
                        case '\u003e': sb.Append("&gt;"); break;
                        case '\u0022': sb.Append("&quot;"); break;
                        case '\u0027': sb.Append("&apos;"); break;
                        case '\u0026': sb.Append("&amp;"); break;
                    }

                    head = i + 1;
                }
            }

            sb.Append(src, head, src.Length - head);
            return sb.ToString();
        }
    }
}

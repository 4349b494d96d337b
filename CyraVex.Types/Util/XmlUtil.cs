// The project's XML helper: moving an XmlReader to elements, and the invariant text forms of the
// values written as attributes (each ToString here is read back by the matching ToXxx).
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace CyraVex.Types.Util
{
    public static class XmlUtil
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        #region Reader

        /// <summary>
        /// Moves forward until the reader is on a start or end tag with one of the names; stays put
        /// when it is on one already. Extra names give the enclosing element (whose end stops the
        /// search) or an older name of the same element. False at the end of the input.
        /// </summary>
        public static bool ReadTo(this XmlReader reader, params string[] names)
        {
            while ((reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement)
                || Array.IndexOf(names, reader.Name) < 0)
            {
                if (!reader.Read())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the next node, passing over whitespace; false at the end of the input.
        /// </summary>
        public static bool Read(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Whitespace)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Deep copy through WriteXml and the type's XmlReader constructor.
        /// </summary>
        public static T Copy<T>(T obj) where T : IXmlSerializable
        {
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
                obj.WriteXml(writer);
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
                return (T)Activator.CreateInstance(obj.GetType(), reader);
        }

        #endregion

        #region To text

        public static string ToString(int value)
        {
            return value.ToString(inv);
        }

        public static string ToString(bool value)
        {
            return value ? "true" : "false";
        }

        public static string ToString(double value)
        {
            return value.ToString("R", inv);
        }

        public static string ToString(float value)
        {
            return value.ToString("R", inv);
        }

        public static string ToString(DateTime value)
        {
            return value.ToString("o", inv);
        }

        public static string ToString(Size value)
        {
            return ToString(value.Width) + "," + ToString(value.Height);
        }

        public static string ToString(Point value)
        {
            return ToString(value.X) + "," + ToString(value.Y);
        }

        public static string ToString(Padding value)
        {
            return ToString(value.Left) + "," + ToString(value.Top) + "," + ToString(value.Right) + "," + ToString(value.Bottom);
        }

        /// <summary>
        /// Empty, a known colour's name, or #AARRGGBB.
        /// </summary>
        public static string ToString(Color value)
        {
            if (value.IsEmpty)
                return "Empty";
            return value.IsKnownColor ? value.Name : "#" + value.ToArgb().ToString("X8", inv);
        }

        public static string ToString(Color[] value)
        {
            return value == null ? "" : string.Join(";", Array.ConvertAll(value, ToString));
        }

        #endregion

        #region From text (a missing or unreadable text gives the default)

        public static int ToInt32(this string s, int def = 0)
        {
            int result;
            return int.TryParse(s, NumberStyles.Integer, inv, out result) ? result : def;
        }

        public static bool ToBool(this string s, bool def = false)
        {
            bool result;
            return bool.TryParse(s, out result) ? result : def;
        }

        public static double ToDouble(this string s, double def)
        {
            double result;
            return double.TryParse(s, NumberStyles.Float, inv, out result) ? result : def;
        }

        public static float ToFloat(this string s, float def)
        {
            float result;
            return float.TryParse(s, NumberStyles.Float, inv, out result) ? result : def;
        }

        public static DateTime ToDateTime(this string s, DateTime def)
        {
            DateTime result;
            return DateTime.TryParse(s, inv, DateTimeStyles.RoundtripKind, out result) ? result : def;
        }

        /// <summary>
        /// The numbers of a comma separated list, or null when it has not count numbers.
        /// </summary>
        static int[] ToInts(string s, int count)
        {
            string[] parts = (s ?? "").Split(',');
            int[] result = new int[count];
            if (parts.Length != count)
                return null;
            for (int i = 0; i < count; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.Integer, inv, out result[i]))
                    return null;
            }
            return result;
        }

        public static Size ToSize(this string s, Size def = default(Size))
        {
            int[] v = ToInts(s, 2);
            return v == null ? def : new Size(v[0], v[1]);
        }

        public static Point ToPoint(this string s, Point def)
        {
            int[] v = ToInts(s, 2);
            return v == null ? def : new Point(v[0], v[1]);
        }

        public static Padding ToPadding(this string s, Padding def = default(Padding))
        {
            int[] v = ToInts(s, 4);
            return v == null ? def : new Padding(v[0], v[1], v[2], v[3]);
        }

        public static Color ToColor(this string s, Color def)
        {
            if (string.IsNullOrEmpty(s))
                return def;
            if (s == "Empty")
                return Color.Empty;
            int argb;
            if (s[0] == '#')
                return int.TryParse(s.Substring(1), NumberStyles.HexNumber, inv, out argb) ? Color.FromArgb(argb) : def;
            Color named = Color.FromName(s);
            return named.IsKnownColor ? named : def;
        }

        public static Color[] ToColors(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return new Color[0];
            return Array.ConvertAll(s.Split(';'), c => ToColor(c, Color.Empty));
        }

        #endregion
    }

    /// <summary>
    /// Named by a using alias in the dashboard's Grid; it has no members.
    /// </summary>
    public static class Utils
    {
    }
}

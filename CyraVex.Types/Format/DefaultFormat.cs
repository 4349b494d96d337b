/*
 * Supplies the format strings used for labels: fixed custom numeric patterns, date patterns read
 * from the current UI culture, a builder that appends the culture's percent symbol, and a test for
 * percent formats.
 */
using System;
using System.Globalization;

namespace CyraVex.Types.Format
{
    /// <summary>
    /// This class defines formats for labels 
    /// </summary>
    public class DefaultFormat
    {
        public static String GetDefaultNumberFormat()
        {
            // Groups thousands and keeps two decimals, e.g. 1234.5 formats as 1,234.50 under a
            // culture with comma grouping and a dot decimal separator.
            return "#,#0.00";
        }

        public static String[] GetNumberFormatArray()
        {
            return new String[]
                {"#,#0.00", "0", "0.00", "#,#0", "# #0", "# #0.00"}; 
        }

        public static String GetDefaultDateTimeFormat()
        {
            return CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
        }

        public static String[] GetDateTimeFormatArray()
        {
            return CultureInfo.CurrentUICulture.DateTimeFormat.GetAllDateTimePatterns();
        }

        public static String GetIntegerNumberFormat()
        {
            return "#0";
        }

        public static String GetPercentFormat(String format)
        {
            // A null or empty format falls back to "#0"; either way a space and the current UI
            // culture's percent symbol are appended.
            if (String.IsNullOrEmpty(format)) return "#0 " + CultureInfo.CurrentUICulture.NumberFormat.PercentSymbol;
            else return format + " " + CultureInfo.CurrentUICulture.NumberFormat.PercentSymbol;
        }

        public static String GetDayMonthYearDateTimeFormat()
        {
            return CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
        }

        public static String GetMonthYearDateTimeFormat()
        {
            return CultureInfo.CurrentUICulture.DateTimeFormat.YearMonthPattern;
        }

        public static Boolean IsPercentFormat(String format)
        {
            // Matches a p, P or % anywhere in the string, so both "P2" and "0.0 %" count.
            return !String.IsNullOrEmpty(format) && 
                (format.Contains("p") || format.Contains("P") || format.Contains("%"));
        }
    }
}

/*
 * Carries label styling for charts, and a static helper that turns a double into label text in one
 * of three ways.
 */
using System;
using System.Drawing;

namespace CyraVex.Renderer.Chart
{
    public class ChartLabelBase
    {
		public enum LabelModeEnum
		{
			None,
			Transparent,
			Filled,
		}

        public Font LabelFont = new Font("Arial", 10, GraphicsUnit.Pixel);
        public LabelModeEnum LabelMode = LabelModeEnum.Transparent;
        public Brush LabelColor = Brushes.Black;
        public Pen LabelLineColor = Pens.Black;
        public Brush LabelBackColor = Brushes.AliceBlue;

        /// <summary>
        /// formatType 0 applies the numeric format, and 1 reads the value as an OLE Automation date
        /// moved two days on. Any other code prints a day count as "[days ]hh:mm:ss", with the days
        /// part left out when it is zero.
        /// </summary>
        internal static string FormatValue(double value, int formatType, string format)
        {
            switch (formatType)
            {
                case 0:
                    return value.ToString(format);
                case 1:
                    return DateTime.FromOADate(value + 2).ToString(format);
                default:
                    // value is a number of days: show days, hours, minutes and seconds
                    int days = (int)value;
                    // The extra 0.000005 day (about 0.43 s) keeps near-whole seconds from
                    // truncating down. For example, 1.5 gives hours 12, minutes 720 less 720 = 0
                    // and seconds 0, so "1 12:00:00".
                    double dayFraction = value - days + 0.000005;
                    int hours = (int)(dayFraction * 24);
                    int minutes = (int)(dayFraction * 1440);
                    int seconds = (int)(dayFraction * 86400) - minutes * 60;
                    minutes -= hours * 60;
                    return (days > 0 ? days.ToString() + " " : String.Empty)
                        + hours.ToString("00:") + minutes.ToString("00:") + seconds.ToString("00");
            }
        }
    }
}

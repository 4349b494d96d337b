/*
 * Holds the settings of a value axis, plus a formatting code derived from its format string. It
 * also keeps colors, fonts, tick counts, alignment, margin, placement, grid style, limits and a
 * title. Whenever Format changes, the setter sorts the new string into a numeric code. FormatValue
 * hands that code and the raw string to ChartLabelBase.FormatValue. MinValue, MaxValue and
 * BaseLine start at float.MinValue. MeasureStats is a separate holder of a series number and a
 * start and stop value; one instance is created for Settings.
 */
using System;
using System.Drawing;
using CyraVex.Renderer.Chart.Base;

namespace CyraVex.Renderer.Chart.Base
{
    public class AxisProperties
    {
        protected const int MAJOR_TICK_SIZE = 4;
        protected const int MINOR_TICK_SIZE = 2;

        internal Color lineColor;
        internal Font labelFont;
        internal Color labelColor;

        private string format = "#0.00";
        /// <summary>
        /// Set only by the Format setter, so it always describes the current format string. It
        /// starts at 0, which matches the default "#0.00".
        /// </summary>
        private int dataFormat; //0 nimic - 1 data - 2 timp
        private AxisPlacementEnum placement = AxisPlacementEnum.Near;
        /// <summary>
        /// Starts at -1 while minorTicks starts at 0; the setters store any value without range
        /// checks.
        /// </summary>
        internal int majorTicks = -1;
        internal int minorTicks = 0;
        /// <summary>
        /// Kept as a double so internal callers using ValueAlignmentDbl get full precision; the
        /// public ValueAlignment narrows it to float.
        /// </summary>
        internal double valueAlignment = 0;
        private int margin = 0;
        private bool labelAlignment = true;
        /// <summary>
        /// The zero value of GridLineStyleEnum is Solid, so grid lines default to Solid, not None.
        /// </summary>
        internal GridLineStyleEnum gridLine;
        private float minValue = float.MinValue;
        private float maxValue = float.MinValue;
        public MeasureStats Settings;
        public Color GridLineColor = Color.Silver;
        private float baseLine = float.MinValue;

        internal AxisPlacementEnum titlePlacement;
        internal string title = string.Empty;
        internal Font titleFont;
        internal Color titleColor = Color.Black;

        public AxisProperties()
        {
            labelFont = new Font("Arial", 11, GraphicsUnit.Pixel);
            // Both fields refer to the same Font object until either TitleFont or LabelFont is
            // given a new one.
            titleFont = labelFont;
            LabelColor = Color.Black;
            lineColor = Color.Black;
            // MinValue, MaxValue and BaseLine are all left at float.MinValue; nothing here
            // separates that value from one a caller sets explicitly.
            MinValue = float.MinValue;
            MaxValue = float.MinValue;
            Settings = new MeasureStats();
        }

        public Color LineColor
        {
            get { return lineColor; }
            set
            {
                if (lineColor != value)
                {
                    lineColor = value;
                }
            }
        }

        public Font LabelFont
        {
            get { return labelFont; }
            set
            {
                if (labelFont != value)
                {
                    labelFont = value;
                }
            }
        }

        public Color LabelColor
        {
            get { return labelColor; }
            set
            {
                if (labelColor != value)
                {
                    labelColor = value;
                }
            }
        }
        
        public string Format
        {
            get { return format; }
            set
            {
                // An assignment equal to the current string returns early and leaves dataFormat as
                // it is.
                if (format != value)
                {
                    format = value;
                    // null gives 0 and exactly "T" gives 2. Any string containing "yy", "MM" or
                    // "dd" gives 1, and anything else gives 0. For example, "dd.MM.yyyy" gives 1
                    // and "#,##0" gives 0. The match is case-sensitive, so "mm" or "hh" alone
                    // gives 0.
                    dataFormat = format == null ? 0 : format == "T" ? 2 : format.Contains("yy") || format.Contains("MM") || format.Contains("dd") ? 1 : 0;
                }
            }
        }

        internal string FormatValue(double value)
        {
            // Passes both the code computed by Format and the raw format string.
            return ChartLabelBase.FormatValue(value, dataFormat, format);
        }

        public AxisPlacementEnum Placement
        {
            get { return placement; }
            set { placement = value; }
        }

        public int MajorTicks
        {
            get { return majorTicks; }
            set
            {
                if (majorTicks != value)
                {
                    majorTicks = value;
                }
            }
        }

        public int MinorTicks
        {
            get { return minorTicks; }
            set
            {
                if (minorTicks != value)
                {
                    minorTicks = value;
                }
            }
        }

        public float ValueAlignment
        {
            // Narrowing to float can drop precision from a value set through ValueAlignmentDbl.
            get { return (float)valueAlignment; }
            set { valueAlignment = value; }
        }
        internal double ValueAlignmentDbl
        {
            get { return valueAlignment; }
            set { valueAlignment = value; }
        }

        public bool LabelAlignment
        {
            get { return labelAlignment; }
            set { labelAlignment = value; }
        }

        public int Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        public GridLineStyleEnum GridLine
        {
            get { return gridLine; }
            set { gridLine = value; }
        }

        public float MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public float MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        public float BaseLine
        {
            get { return baseLine; }
            set { baseLine = value; }
        }

        public AxisPlacementEnum TitlePlacement { get { return titlePlacement; } set { titlePlacement = value; } }
        public string Title { get { return title; } set { title = value == null ? string.Empty : value; } }
        public Font TitleFont { get { return titleFont; } set { titleFont = value; } }
        public Color TitleColor { get { return titleColor; } set { titleColor = value; } }

        //--
        public enum GridLineStyleEnum
        {
            None = -1,
            Solid,
            Dash,
            Dot
        }
        public enum AxisPlacementEnum
        {
            None,
            Near,
            Middle,
            Far
        }
    }

    /// <summary>
    /// Plain holder with public fields and zero defaults; AxisProperties creates one in its
    /// constructor for Settings.
    /// </summary>
    public class MeasureStats
    {
        public int SerieNumber = 0;
        public double StartValue = 0;
        public double StopValue = 0;
    }
}

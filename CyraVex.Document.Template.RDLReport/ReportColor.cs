/*
 * Pairs an RDL color expression with a System.Drawing color used at design time. The expression
 * text drives emptiness, equality and output. The Color is derived from that text when parsing:
 * #RRGGBB and known color names become real colors, and any other text keeps the caller's design
 * color. Grey spellings are normalized to Gray on input, and LightGray is written back as
 * LightGrey.
 */
using System;
using System.Drawing;

namespace CyraVex.Document.Template.RDLReport
{
    public struct ReportColor
    {
        private Color color;
        /// <summary>
        /// An empty or null expression means no color. A default struct has null here, so IsEmpty
        /// is true and Color is Color.Empty.
        /// </summary>
        private string colorExpression;

        public Color Color
        {
            get { return color; }
        }
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(colorExpression);
            }
        }
        public ReportColor(Color color)
        {
            this.color = color;
            // A known named color keeps its name. Other colors become #RRGGBB with the alpha
            // dropped, and an empty Color gives an empty expression.
            colorExpression = GetColorName(color);
        }

        public ReportColor(string colorExpression, Color designColor)
        {
            // Every Grey becomes Gray before parsing, so e.g. "LightGrey" is stored as "LightGray"
            // and matches KnownColor.
            this.colorExpression = colorExpression.Replace("Grey", "Gray");

            color = GetColor(this.colorExpression, designColor);
        }
        /// <summary>
        /// Compares the expression text only, ordinally and case-sensitively. Two values with the
        /// same text but different design colors are equal.
        /// </summary>
        public static bool operator !=(ReportColor left, ReportColor right)
        {
            return left.ToString() != right.ToString();
        }
        public static bool operator ==(ReportColor left, ReportColor right)
        {
            return left.ToString() == right.ToString();
        }
        public override string ToString()
        {
            return colorExpression;
        }
        public string GetReportColorName()
        {
            // Reverses the input normalization for LightGray only: a stored "LightGray" is written
            // as "LightGrey", while other Gray names stay Gray.
            return colorExpression.Replace("LightGray", "LightGrey");
        }
        public override bool Equals(object obj)
        {
           string otherText = obj.ToString();
           string thisText = this.ToString();

            // Null and empty expressions count as equal to each other; an empty one compared with
            // a non-empty one is unequal.
            if (string.IsNullOrEmpty(otherText) || string.IsNullOrEmpty(thisText))
            {
                if (string.IsNullOrEmpty(otherText) && !string.IsNullOrEmpty(thisText))
                {
                    return false;
                }
                else if (string.IsNullOrEmpty(thisText) && !string.IsNullOrEmpty(otherText))
                {
                    return false;
                }
                return true;
            }
            return otherText.Equals(thisText);
        }
        public override int GetHashCode()
        {
            // A null expression maps to the empty-string hash, consistent with Equals treating
            // null and "" as equal.
            return (ToString() ?? string.Empty).GetHashCode();
        }
        private static string GetColorName(Color color)
        {
            string colorName = "";
            if (color.IsEmpty)
            {
                return colorName;
            }
            colorName = color.Name;
            //if it is a custom color
            if (!Enum.IsDefined(typeof(KnownColor), colorName))
            {
                colorName = string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
            }

            return colorName;
        }
        private static Color GetColor(string colorExpression, Color designColor)
        {
            if (string.IsNullOrEmpty(colorExpression))
            {
                // Empty text gives Black, although IsEmpty stays true.
                return Color.Black;
            }

            colorExpression = colorExpression.Trim();

            //html color
            if (colorExpression.StartsWith("#"))
            {
                // Only the six-digit form is parsed. E.g. "#FF8000" gives a fully opaque color
                // with red 255, green 128 and blue 0, while "#F80" gives Black.
                if (colorExpression.Length != 7)//#RRGGBB
                {
                    return Color.Black;
                }
                string red = colorExpression.Substring(1, 2);
                string green = colorExpression.Substring(3, 2);
                string blue = colorExpression.Substring(5, 2);
                return Color.FromArgb(0xff, Convert.ToInt32(red, 16), Convert.ToInt32(green, 16), Convert.ToInt32(blue, 16));
            }
            
            //Grey
            colorExpression = colorExpression.Replace("Grey", "Gray");
            KnownColor knownColor;
            // Names that are not KnownColor members, such as expressions, keep designColor.
            if (Enum.TryParse<KnownColor>(colorExpression, out knownColor))
            {
                designColor = Color.FromKnownColor(knownColor);
            }

            return designColor;
        }
    }
}

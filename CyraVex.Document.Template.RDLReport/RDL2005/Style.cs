/*
 * Models the formatting block of a report item and moves it to and from a Style element of report
 * definition XML. A Style starts from field initialisers and the parameterless constructor;
 * LoadFromXML then overwrites only the properties whose child elements it finds, and Write emits
 * the element again in a fixed child order. Font style, family, size, weight, decoration,
 * alignment and the paddings are held as strings, and a padding may be either a size or an
 * expression starting with "=", which both padding helpers pass through unchanged. SetFont fills
 * the font properties from a System.Drawing Font, and NamedStyle pairs a Style with a name.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using CyraVex.Designer.Controls.Unit;
using CyraVex.Document.Template.RDLReport; 

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    public class Style
    {
        /// <summary>
        /// Used both to accept a node in LoadFromXML and to open the element in Write, so loading
        /// only takes elements named as writing names them.
        /// </summary>
        internal const string XmlName = "Style";

        private BorderColor borderColor;
        public BorderColor BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        private BorderStyle borderStyle;
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; }
        }
        private BorderWidth borderWidth;
        public BorderWidth BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }
        /// <summary>
        /// Starts as Transparent, which Write omits just like an empty colour, so a style never
        /// given a background writes no BackgroundColor element.
        /// </summary>
        private ReportColor backgroundColor = new ReportColor(System.Drawing.Color.Transparent);
        public ReportColor BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        private BackgroundGradientTypeEnum backgroundGradientType;
        public BackgroundGradientTypeEnum BackgroundGradientType
        {
            get { return backgroundGradientType; }
            set { backgroundGradientType = value; }
        }

        /// <summary>
        /// Starts from Color.Empty; Write emits the end colour only when IsEmpty is false.
        /// </summary>
        private ReportColor backgroundGradientEndColor = new ReportColor(System.Drawing.Color.Empty);
        public ReportColor BackgroundGradientEndColor
        {
            get { return backgroundGradientEndColor; }
            set { backgroundGradientEndColor = value; }
        }

        private BackgroundImage backgroundImage;
        public BackgroundImage BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }

        /// <summary>
        /// Holds the member name "Normal" as text; SetFont and LoadFromXML also store plain strings
        /// here, and Write writes whatever text is held.
        /// </summary>
        private string fontStyle = FontStyleEnum.Normal.ToString();
        public string FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }

        private string fontFamily = "Arial";
        public string FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        private string fontSize = "8pt";
        public string FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        /// <summary>
        /// FontWeightEnum.Normal has the number 1, but ToString gives its name, so the stored text
        /// and the XML carry "Normal".
        /// </summary>
        private string fontWeight = FontWeightEnum.Normal.ToString();
        public string FontWeight
        {
            get { return fontWeight; }
            set { fontWeight = value; }
        }

        private string format;
        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        /// <summary>
        /// Starts as the enum member's name as text; LoadFromXML stores any non-empty text here and
        /// in TextAlign without checking it against the enum.
        /// </summary>
        private string textDecoration = TextDecorationEnum.None.ToString();
        public string TextDecoration
        {
            get { return textDecoration; }
            set { textDecoration = value; }
        }

        private string textAlign = TextAlignEnum.General.ToString();
        public string TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        private VerticalAlignEnum verticalAlign;
        public VerticalAlignEnum VerticalAlign
        {
            get { return verticalAlign; }
            set { verticalAlign = value; }
        }

        /// <summary>
        /// Has no initialiser, unlike the two background colours; LoadFromXML sets it only from a
        /// non-empty Color element.
        /// </summary>
        private ReportColor color;
        public ReportColor Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Every padding starts at this size, and Write emits all four paddings, so a default style
        /// writes them even at zero.
        /// </summary>
        private const string DEFAULT_PADDING = "0pt";

        private string paddingLeft = DEFAULT_PADDING;
        public string PaddingLeft
        {
            get { return paddingLeft; }
            set { paddingLeft = value;  }
        }

        private string paddingRight = DEFAULT_PADDING;
        public string PaddingRight
        {
            get { return paddingRight; }
            set { paddingRight = value; }
        }

        private string paddingTop = DEFAULT_PADDING;
        public string PaddingTop
        {
            get { return paddingTop; }
            set { paddingTop = value;  }
        }

        private string paddingBottom = DEFAULT_PADDING;
        public string PaddingBottom
        {
            get { return paddingBottom; }
            set { paddingBottom = value; }
        }

        /// <summary>
        /// A Unit value rather than a string; Write emits it only when IsEmpty is false.
        /// </summary>
        private Unit lineHeight;
        public Unit LineHeight
        {
            get { return lineHeight; }
            set { lineHeight = value; }
        }

        private TextDirectionEnum direction;
        public TextDirectionEnum Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        private WritingModeEnum writingMode;
        public WritingModeEnum WritingMode
        {
            get { return writingMode; }
            set { writingMode = value; }
        }

        private string language;
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        private UnicodeBiDiEnum unicodeBiDi;
        public UnicodeBiDiEnum UnicodeBiDi
        {
            get { return unicodeBiDi; }
            set { unicodeBiDi = value; }
        }

        private string calendar;
        public string Calendar
        {
            get { return calendar; }
            set { calendar = value; }
        }

        private string numeralLanguage;
        public string NumeralLanguage
        {
            get { return numeralLanguage; }
            set { numeralLanguage = value; }
        }

        /// <summary>
        /// Starts at 1 and Write emits it every time, even when unchanged.
        /// </summary>
        private int numeralVariant = 1;
        public int NumeralVariant
        {
            get { return numeralVariant; }
            set { numeralVariant = value; }
        }

        /// <summary>
        /// LoadFromXML and Write call into the three border objects without null checks, so they
        /// are created here and must stay non-null; only BackgroundImage is null-checked in Write.
        /// </summary>
        public Style()
        {
            borderColor = new BorderColor();
            borderStyle = new BorderStyle();
            borderWidth = new BorderWidth();
            backgroundImage = new BackgroundImage();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the nested border objects exist before
        /// LoadFromXML loads into them.
        /// </summary>
        public Style(XmlNode node)
            : this()
        {
            LoadFromXML(node);
        }

        /// <summary>
        /// Returns with nothing changed when the node is null or not named Style. Each recognised
        /// child overwrites one property, so absent children keep their current values, unknown
        /// children are skipped, and of repeated children the later one wins. Enum.Parse,
        /// Unit.Parse and Convert.ToInt32 throw on text they cannot read, which stops the load
        /// partway with the earlier properties already set.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            // Check that the node is for the right type
            if (node == null || node.Name != Style.XmlName)
                return;

            // Iterate thru all the child nodes (i.e. the properties specific to this object)
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                switch (xNodeLoop.Name)
                {
                    // Border parts load into the objects the constructor made rather than
                    // replacing them.
                    case "BorderColor":
                        BorderColor.LoadFromXML(xNodeLoop);
                        break;
                    case "BorderStyle":
                        this.BorderStyle.LoadFromXML(xNodeLoop);
                        break;
                    case "BorderWidth":
                        this.BorderWidth.LoadFromXML(xNodeLoop);
                        break;
                    case "BackgroundColor":                        
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            // White is passed for both background colours, and Black for the
                            // foreground Color below.
                            BackgroundColor = new ReportColor(xNodeLoop.InnerText, System.Drawing.Color.White);
                        }
                        break;
                    case "BackgroundGradientType":
                        // Enum.Parse is case-sensitive here, so "LeftRight" parses to
                        // BackgroundGradientTypeEnum.LeftRight while "leftright" throws.
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                            this.BackgroundGradientType = (BackgroundGradientTypeEnum)Enum.Parse(typeof(BackgroundGradientTypeEnum), xNodeLoop.InnerText);
                        break;
                    case "BackgroundGradientEndColor":                        
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            BackgroundGradientEndColor = new ReportColor(xNodeLoop.InnerText, System.Drawing.Color.White);
                        }
                        break;
                    case "BackgroundImage":
                        // Unlike the border parts, the background image is replaced by a new
                        // object built from the node.
                        this.BackgroundImage = new BackgroundImage(xNodeLoop);
                        break;
                    case "FontStyle":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            FontStyle = xNodeLoop.InnerText;
                        }
                        break;
                    case "FontFamily":
                        // The only text property set without an emptiness check: an empty
                        // FontFamily element stores "", and Write then writes an empty FontFamily.
                        FontFamily = xNodeLoop.InnerText;
                        break;
                    case "FontSize":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            this.FontSize = xNodeLoop.InnerText;
                        }
                        break;
                    case "FontWeight":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            this.FontWeight = xNodeLoop.InnerText;
                        }
                        break;
                    case "Format":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            Format = xNodeLoop.InnerText;
                        }
                        break;
                    case "TextDecoration":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            TextDecoration = xNodeLoop.InnerText;
                        }
                        break;
                    case "TextAlign":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            TextAlign = xNodeLoop.InnerText;
                        }
                        break;
                    case "VerticalAlign":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            VerticalAlign = (VerticalAlignEnum)Enum.Parse(typeof(VerticalAlignEnum), xNodeLoop.InnerText);
                        }
                        break;

                    case "Color":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            Color = new ReportColor(xNodeLoop.InnerText, System.Drawing.Color.Black);
                        }
                        break;
                    case "PaddingLeft":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            // ReadXmlPadding keeps expressions as written and normalises sizes
                            // through Unit; the same holds for the other three sides.
                            PaddingLeft = ReadXmlPadding(xNodeLoop.InnerText);
                        }
                        break;
                    case "PaddingRight":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            PaddingRight = ReadXmlPadding(xNodeLoop.InnerText);
                        }

                        break;
                    case "PaddingTop":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            PaddingTop = ReadXmlPadding(xNodeLoop.InnerText);
                        }
                        break;
                    case "PaddingBottom":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            PaddingBottom = ReadXmlPadding(xNodeLoop.InnerText);
                        }
                        break;
                    case "LineHeight":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            // Parsed with the invariant culture, the same culture Write uses to
                            // format LineHeight.
                            Unit result = Unit.Parse(xNodeLoop.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            LineHeight = result;
                        }
                        break;
                    case "Direction":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            Direction = (TextDirectionEnum)Enum.Parse(typeof(TextDirectionEnum), xNodeLoop.InnerText);
                        }
                        break;
                    case "WritingMode":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            // Only the exact strings "lr-tb" and "tb-rl" are recognised; any other
                            // text leaves WritingMode as it was instead of throwing.
                            if (xNodeLoop.InnerText == "lr-tb")
                            {
                                WritingMode = WritingModeEnum.LrTb;
                            }
                            else if (xNodeLoop.InnerText == "tb-rl")
                            {
                                WritingMode = WritingModeEnum.TbRl;
                            }
                        }
                        break;
                    case "Language":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            Language = xNodeLoop.InnerText;
                        }
                        break;
                    case "Calendar":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            Calendar = xNodeLoop.InnerText;
                        }
                        break;
                    case "UnicodeBiDi":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            UnicodeBiDi = (UnicodeBiDiEnum)Enum.Parse(typeof(UnicodeBiDiEnum), xNodeLoop.InnerText);
                        }
                        break;
                    case "NumeralLanguage":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            NumeralLanguage = xNodeLoop.InnerText;
                        }
                        break;
                    case "NumeralVariant":
                        if (!string.IsNullOrEmpty(xNodeLoop.InnerText))
                        {
                            // Convert.ToInt32 throws a FormatException on non-numeric text such as
                            // "two".
                            NumeralVariant = Convert.ToInt32(xNodeLoop.InnerText);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Example: "=Fields!Pad.Value" is returned unchanged, while a size string is parsed with
        /// the invariant culture and stored in the form Unit.ToString gives, so the stored text may
        /// differ from the XML text. Callers pass only non-empty text.
        /// </summary>
        private static string ReadXmlPadding(string padding)
        {            
            if (padding.StartsWith("="))
            {
                return padding;
            }
            return Unit.Parse(padding, System.Globalization.CultureInfo.InvariantCulture).ToString();
        }

        /// <summary>
        /// Reverses ReadXmlPadding for output: null becomes the text of default(Unit), text
        /// starting with "=" passes through, and any other text is parsed and formatted with
        /// ToStringType in the invariant culture.
        /// </summary>
        private static string WriteXmlPadding(string padding)
        {
            if (padding == null)
            {
                return default(Unit).ToStringType(System.Globalization.CultureInfo.InvariantCulture);
            }

            if (padding.StartsWith("="))
            {
                return padding;
            }

            Unit value = Unit.Parse(padding);
            return value.ToStringType(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Compares names as text, so the result is true only when the colour's ToString returns
        /// "Transparent", the name of Color.Transparent.
        /// </summary>
        public static bool IsTransparent(ReportColor color)
        {
            return color.ToString() == System.Drawing.Color.Transparent.Name;
        }

        /// <summary>
        /// Children are written in a fixed order. BackgroundGradientType, FontStyle, FontFamily,
        /// FontWeight, TextDecoration, TextAlign, VerticalAlign, the four paddings, Direction,
        /// WritingMode, UnicodeBiDi and NumeralVariant are always written; the colours, Format,
        /// FontSize, LineHeight, Language, Calendar and NumeralLanguage appear only when set. A
        /// style read by LoadFromXML and written again can therefore gain elements it lacked,
        /// filled with defaults.
        /// </summary>
        public void Write(XmlWriter writer)
        {

            writer.WriteStartElement(Style.XmlName);

            this.BorderColor.Write(writer);
            this.BorderStyle.Write(writer);
            this.BorderWidth.Write(writer);

            // Both an empty and a transparent background are left out, so the Transparent default
            // never reaches the XML.
            if (!this.BackgroundColor.IsEmpty && !IsTransparent(this.BackgroundColor))
            {
                writer.WriteElementString("BackgroundColor", this.BackgroundColor.GetReportColorName());
            }
            writer.WriteElementString("BackgroundGradientType", this.BackgroundGradientType.ToString());
            if (!this.BackgroundGradientEndColor.IsEmpty)
            {
                writer.WriteElementString("BackgroundGradientEndColor", this.BackgroundGradientEndColor.GetReportColorName());
            }
            if (this.backgroundImage != null)
            {
                this.backgroundImage.Write(writer);
            }
            // FontStyle is already a string, so ToString returns the same text.
            writer.WriteElementString("FontStyle", this.FontStyle.ToString());
            writer.WriteElementString("FontFamily", this.FontFamily);
            if (!string.IsNullOrEmpty(this.FontSize))
            {
                writer.WriteElementString("FontSize", this.FontSize);
            }
            writer.WriteElementString("FontWeight", this.FontWeight);
            if (!string.IsNullOrEmpty(this.Format))
            {
                writer.WriteElementString("Format", this.Format);
            }
            writer.WriteElementString("TextDecoration", this.TextDecoration);
            writer.WriteElementString("TextAlign", this.TextAlign);
            writer.WriteElementString("VerticalAlign", this.VerticalAlign.ToString());
            if (!this.Color.IsEmpty)
            {
                writer.WriteElementString("Color", this.Color.GetReportColorName());
            }
            writer.WriteElementString("PaddingLeft", WriteXmlPadding(this.PaddingLeft));
            writer.WriteElementString("PaddingRight", WriteXmlPadding(this.PaddingRight));
            writer.WriteElementString("PaddingTop", WriteXmlPadding(this.PaddingTop));
            writer.WriteElementString("PaddingBottom", WriteXmlPadding(this.PaddingBottom));
            if (!this.LineHeight.IsEmpty)
            {
                writer.WriteElementString("LineHeight", this.LineHeight.ToStringType(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteElementString("Direction", this.Direction.ToString());
            // Every value other than LrTb is written as "tb-rl", which keeps the output within the
            // two strings LoadFromXML reads back.
            if (this.WritingMode == WritingModeEnum.LrTb)
            {
                writer.WriteElementString("WritingMode", "lr-tb");
            }
            else
            {
                writer.WriteElementString("WritingMode", "tb-rl");
            }
            if (!string.IsNullOrEmpty(this.Language))
            {
                writer.WriteElementString("Language", this.Language);
            }
            writer.WriteElementString("UnicodeBiDi", this.UnicodeBiDi.ToString());
            if (!string.IsNullOrEmpty(this.Calendar))
            {
                writer.WriteElementString("Calendar", this.Calendar);
            }
            if (!string.IsNullOrEmpty(this.NumeralLanguage))
            {
                writer.WriteElementString("NumeralLanguage", this.NumeralLanguage);
            }

            writer.WriteElementString("NumeralVariant", this.NumeralVariant.ToString());
            writer.WriteEndElement();

        }

        /// <summary>
        /// Only the Millimeter, Inch, Point and Pixel units map to a Unit type; any other
        /// GraphicsUnit throws after FontFamily is set but before size, weight or style change.
        /// Example: a 10-point bold Arial font gives FontFamily "Arial", FontSize from Unit(10,
        /// Point), FontWeight "Bold" and FontStyle "Normal".
        /// </summary>
        public void SetFont(Font font)
        {
            FontFamily = font.FontFamily.Name;

            // Point is only a starting value; every branch that does not throw sets the type
            // again.
            Unit.UnitType unitType = Unit.UnitType.Point;

            if (font.Unit == GraphicsUnit.Millimeter)
            {
                unitType = Unit.UnitType.Mm;
            }
            else if (font.Unit == GraphicsUnit.Inch)
            {
                unitType = Unit.UnitType.Inch;
            }
            else if (font.Unit == GraphicsUnit.Point)
            {
                unitType = Unit.UnitType.Point;
            }
            else if (font.Unit == GraphicsUnit.Pixel)
            {
                unitType = Unit.UnitType.Pixel;
            }
            else
            {
                throw new Exception("Unsupported type of font-size");
            }

            // The number is kept as font.Size in the font's own unit and only the unit type is
            // mapped, so a 2.5 mm font becomes a Unit of 2.5 Mm.
            FontSize = new Unit(font.Size, unitType).ToStringType();
            // Weight and style are reset to Normal first so that flags this font lacks clear
            // values left by an earlier call.
            FontWeight = FontWeightEnum.Normal.ToString();
            FontStyle = FontStyleEnum.Normal.ToString();

            // Italic and Bold are read as separate flags, so Bold|Italic sets both, also with
            // Underline or Strikeout. Underline and Strikeout never reach TextDecoration.
            if ((font.Style & System.Drawing.FontStyle.Italic) != 0)
            {
                FontStyle = FontStyleEnum.Italic.ToString();
            }
            if ((font.Style & System.Drawing.FontStyle.Bold) != 0)
            {
                FontWeight = FontWeightEnum.Bold.ToString();
            }
        }
    }

    /// <summary>
    /// Pairs a name with a Style through two public fields; the constructor stores the given Style
    /// reference without copying it, so changes through either reference show in both, and ToString
    /// returns the name wherever the object is turned into text.
    /// </summary>
    public class NamedStyle
    {
        public string Name;
        public Style Style;

        public NamedStyle(string name, Style style)
        {
            this.Name = name;
            this.Style = style;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

/*
 * Holds the formatting of a report item, covering borders, background, font, text layout, padding
 * and locale settings. It fills them from a Style XML element and writes them back in either the
 * 2008 or the older RDL layout. The whole-style border colour, style and width objects are created
 * first and passed to five Border objects, one general and four per side. The border property
 * setters push each new value into all five. Padding is kept as a string so that it can hold
 * either a size or an expression starting with "=". NamedStyle pairs a Style with a display name.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Unit;

namespace CyraVex.Document.Template.RDLReport
{
    public class Style
    {
        internal const string XmlName = "Style";

        /// <summary>
        /// Starting value for all four padding strings, so a new style writes zero padding on every
        /// side.
        /// </summary>
        private const string DEFAULT_PADDING = "0pt";

        /// <summary>
        /// The general border and the four per-side borders. Each receives the shared colour, style
        /// and width objects in the constructor, and each is read and written under its own element
        /// name.
        /// </summary>
        private Border border;
        private Border topBorder;
        private Border bottomBorder;
        private Border leftBorder;
        private Border rightBorder;
        private BorderColor borderColor;
        private BorderStyle borderStyle;
        private BorderWidth borderWidth;
        /// <summary>
        /// A new style starts transparent. Write skips a transparent background, so no
        /// BackgroundColor element is written until another colour is set or loaded.
        /// </summary>
        private ReportColor backgroundColor = new ReportColor(System.Drawing.Color.Transparent);
        private ReportColor backgroundGradientEndColor = new ReportColor(System.Drawing.Color.Empty);
        private BackgroundGradientTypeEnum backgroundGradientType;
        private BackgroundImage backgroundImage;
        /// <summary>
        /// Font and text settings are stored as the enum names rendered as strings. Write emits
        /// them exactly as stored, and LoadFromXML copies the element text in unchanged.
        /// </summary>
        private string fontStyle = FontStyleEnum.Normal.ToString();
        private string fontFamily = "Arial";
        private string fontSize = "8pt";
        private string fontWeight = FontWeightEnum.Normal.ToString();
        private string format;
        private string textDecoration = TextDecorationEnum.None.ToString();
        private string textAlign = TextAlignEnum.General.ToString();
        private VerticalAlignEnum verticalAlign;
        private ReportColor color;
        private string paddingLeft = DEFAULT_PADDING;
        private string paddingRight = DEFAULT_PADDING;
        private string paddingTop = DEFAULT_PADDING;
        private string paddingBottom = DEFAULT_PADDING;
        private Unit lineHeight;
        private TextDirectionEnum direction;
        private WritingModeEnum writingMode;
        private string language;
        private UnicodeBiDiEnum unicodeBiDi;
        private string calendar;
        private string numeralLanguage;
        /// <summary>
        /// Written on every save, so a new style always emits NumeralVariant 1.
        /// </summary>
        private int numeralVariant = 1;

        #region Properties

        public BorderColor BorderColor
        {
            get { return borderColor; }
            set
            {
                // The new value goes to the style and to every Border object, so per-side borders
                // follow the latest whole-style setting. This setter needs the Border fields to
                // exist already.
                borderColor = value;
                border.borderColor = borderColor;
                topBorder.borderColor = borderColor;
                bottomBorder.borderColor = borderColor;
                leftBorder.borderColor = borderColor;
                rightBorder.borderColor = borderColor;
            }
        }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                border.borderStyle = borderStyle;
                topBorder.borderStyle = borderStyle;
                bottomBorder.borderStyle = borderStyle;
                leftBorder.borderStyle = borderStyle;
                rightBorder.borderStyle = borderStyle;
            }
        }

        public BorderWidth BorderWidth
        {
            get { return borderWidth; }
            set
            {
                borderWidth = value;
                border.borderWidth = borderWidth;
                topBorder.borderWidth = borderWidth;
                bottomBorder.borderWidth = borderWidth;
                leftBorder.borderWidth = borderWidth;
                rightBorder.borderWidth = borderWidth;
            }
        }

        public ReportColor BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public BackgroundGradientTypeEnum BackgroundGradientType
        {
            get { return backgroundGradientType; }
            set { backgroundGradientType = value; }
        }

        public ReportColor BackgroundGradientEndColor
        {
            get { return backgroundGradientEndColor; }
            set { backgroundGradientEndColor = value; }
        }

        public BackgroundImage BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }

        public string FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }

        public string FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }

        public string FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        public string FontWeight
        {
            get { return fontWeight; }
            set { fontWeight = value; }
        }

        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        public string TextDecoration
        {
            get { return textDecoration; }
            set { textDecoration = value; }
        }

        public string TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        public VerticalAlignEnum VerticalAlign
        {
            get { return verticalAlign; }
            set { verticalAlign = value; }
        }

        public ReportColor Color
        {
            get { return color; }
            set { color = value; }
        }

        public string PaddingLeft
        {
            get { return paddingLeft; }
            set { paddingLeft = value; }
        }

        public string PaddingRight
        {
            get { return paddingRight; }
            set { paddingRight = value; }
        }

        public string PaddingTop
        {
            get { return paddingTop; }
            set { paddingTop = value; }
        }

        public string PaddingBottom
        {
            get { return paddingBottom; }
            set { paddingBottom = value; }
        }

        public Unit LineHeight
        {
            get { return lineHeight; }
            set { lineHeight = value; }
        }

        public TextDirectionEnum Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public WritingModeEnum WritingMode
        {
            get { return writingMode; }
            set { writingMode = value; }
        }

        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        public UnicodeBiDiEnum UnicodeBiDi
        {
            get { return unicodeBiDi; }
            set { unicodeBiDi = value; }
        }

        public string Calendar
        {
            get { return calendar; }
            set { calendar = value; }
        }

        public string NumeralLanguage
        {
            get { return numeralLanguage; }
            set { numeralLanguage = value; }
        }

        public int NumeralVariant
        {
            get { return numeralVariant; }
            set { numeralVariant = value; }
        }


        #endregion

        /// <summary>
        /// The fields are assigned directly rather than through the BorderColor, BorderStyle and
        /// BorderWidth setters. Those setters write into the Border objects, which are still null
        /// at this point.
        /// </summary>
        public Style()
        {
            this.borderColor = new BorderColor();
            this.borderStyle = new BorderStyle();
            this.borderWidth = new BorderWidth();
            this.BackgroundImage = new BackgroundImage();

            // Must run after the three objects above exist, because each Border receives them
            // through the getters.
            border = new Border(this.BorderColor, this.BorderWidth, this.BorderStyle, Border.BorderType.Default);
            topBorder = new Border(this.BorderColor, this.BorderWidth, this.BorderStyle, Border.BorderType.Top);
            bottomBorder = new Border(this.BorderColor, this.BorderWidth, this.BorderStyle, Border.BorderType.Bottom);
            leftBorder = new Border(this.BorderColor, this.BorderWidth, this.BorderStyle, Border.BorderType.Left);
            rightBorder = new Border(this.BorderColor, this.BorderWidth, this.BorderStyle, Border.BorderType.Right);
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the borders exist before loading touches
        /// them.
        /// </summary>
        public Style(XmlNode node): this()
        {
            LoadFromXML(node);
        }

        public void LoadFromXML(XmlNode node)
        {
            // A null node or a node with another name leaves every default in place. Children are
            // applied in document order, so a repeated element's last occurrence wins. Unknown
            // names are skipped.
            if (node == null || node.Name != XmlName)
                return;

            foreach (XmlNode child in node.ChildNodes)
            {
                // Each Border object is passed the element name it should match.
                if (child.Name == "Border")
                    border.LoadFromXML(child, "Border");
                else if (child.Name == "TopBorder")
                    topBorder.LoadFromXML(child, "TopBorder");
                else if (child.Name == "BottomBorder")
                    bottomBorder.LoadFromXML(child, "BottomBorder");
                else if (child.Name == "LeftBorder")
                    leftBorder.LoadFromXML(child, "LeftBorder");
                else if (child.Name == "RightBorder")
                    rightBorder.LoadFromXML(child, "RightBorder");
                else if (child.Name == "BorderColor")
                    this.BorderColor.LoadFromXML(child);
                else if (child.Name == "BorderStyle")
                    this.BorderStyle.LoadFromXML(child);
                else if (child.Name == "BorderWidth")
                    this.BorderWidth.LoadFromXML(child);
                else if (child.Name == "BackgroundColor" && !String.IsNullOrEmpty(child.InnerText))
                    BackgroundColor = new ReportColor(child.InnerText, System.Drawing.Color.White);
                else if (child.Name == "BackgroundGradientType" && !String.IsNullOrEmpty(child.InnerText))
                    BackgroundGradientType = (BackgroundGradientTypeEnum)Enum.Parse(typeof(BackgroundGradientTypeEnum), child.InnerText);
                else if (child.Name == "BackgroundGradientEndColor" && !String.IsNullOrEmpty(child.InnerText))
                    BackgroundGradientEndColor = new ReportColor(child.InnerText, System.Drawing.Color.White);
                else if (child.Name == "BackgroundImage")
                    BackgroundImage = new BackgroundImage(child);
                else if (child.Name == "FontStyle" && !String.IsNullOrEmpty(child.InnerText))
                    FontStyle = child.InnerText;
                else if (child.Name == "FontFamily")
                    FontFamily = child.InnerText;
                else if (child.Name == "FontSize" && !String.IsNullOrEmpty(child.InnerText))
                    FontSize = child.InnerText;
                else if (child.Name == "FontWeight" && !String.IsNullOrEmpty(child.InnerText))
                    FontWeight = child.InnerText;
                else if (child.Name == "Format" && !String.IsNullOrEmpty(child.InnerText))
                    Format = child.InnerText;
                else if (child.Name == "TextDecoration" && !String.IsNullOrEmpty(child.InnerText))
                    TextDecoration = child.InnerText;
                else if (child.Name == "TextAlign" && !String.IsNullOrEmpty(child.InnerText))
                    TextAlign = child.InnerText;
                else if (child.Name == "VerticalAlign" && !String.IsNullOrEmpty(child.InnerText))
                    VerticalAlign = (VerticalAlignEnum)Enum.Parse(typeof(VerticalAlignEnum), child.InnerText);
                else if (child.Name == "Color" && !String.IsNullOrEmpty(child.InnerText))
                    Color = new ReportColor(child.InnerText, System.Drawing.Color.Black);
                else if (child.Name == "PaddingLeft" && !String.IsNullOrEmpty(child.InnerText))
                    PaddingLeft = ReadXmlPadding(child.InnerText);
                else if (child.Name == "PaddingRight" && !String.IsNullOrEmpty(child.InnerText))
                    PaddingRight = ReadXmlPadding(child.InnerText);
                else if (child.Name == "PaddingTop" && !String.IsNullOrEmpty(child.InnerText))
                    PaddingTop = ReadXmlPadding(child.InnerText);
                else if (child.Name == "PaddingBottom" && !String.IsNullOrEmpty(child.InnerText))
                    PaddingBottom = ReadXmlPadding(child.InnerText);
                else if (child.Name == "LineHeight" && !String.IsNullOrEmpty(child.InnerText))
                    LineHeight = Unit.Parse(child.InnerText, CultureInfo.InvariantCulture);
                else if (child.Name == "Direction" && !String.IsNullOrEmpty(child.InnerText))
                    Direction = (TextDirectionEnum)Enum.Parse(typeof(TextDirectionEnum), child.InnerText);
                else if (child.Name == "WritingMode" && !String.IsNullOrEmpty(child.InnerText))
                {
                    // Accepts both the older spellings (lr-tb, tb-rl) and the 2008 spellings
                    // (Horizontal, Vertical). Any other text leaves WritingMode unchanged.
                    if (child.InnerText == "lr-tb" || child.InnerText == "Horizontal")
                        WritingMode = WritingModeEnum.LrTb;
                    else if (child.InnerText == "tb-rl" || child.InnerText == "Vertical")
                        WritingMode = WritingModeEnum.TbRl;
                }
                else if (child.Name == "Language" && !String.IsNullOrEmpty(child.InnerText))
                    Language = child.InnerText;
                else if (child.Name == "Calendar" && !String.IsNullOrEmpty(child.InnerText))
                    Calendar = child.InnerText;
                else if (child.Name == "UnicodeBiDi" && !String.IsNullOrEmpty(child.InnerText))
                    UnicodeBiDi = (UnicodeBiDiEnum)Enum.Parse(typeof(UnicodeBiDiEnum), child.InnerText);
                else if (child.Name == "NumeralLanguage" && !String.IsNullOrEmpty(child.InnerText))
                    NumeralLanguage = child.InnerText;
                else if (child.Name == "NumeralVariant" && !String.IsNullOrEmpty(child.InnerText))
                    NumeralVariant = Convert.ToInt32(child.InnerText);

            }
        }

        static string ReadXmlPadding(string padding)
        {
            // A value starting with "=" is treated as an expression and stored verbatim. For
            // example, "=Parameters!Pad.Value" stays exactly like that.
            if (padding.StartsWith("="))
                return padding;

            // Any other text is parsed as a size with invariant-culture number rules and stored as
            // the Unit's string form. Text that cannot be parsed fails inside Unit.Parse.
            return Unit.Parse(padding, CultureInfo.InvariantCulture).ToString();
        }

        static string WriteXmlPadding(string padding)
        {
            // A null padding is written as the string form of a default Unit, so a padding element
            // is still produced.
            if (padding == null)
                return new Unit().ToStringType(CultureInfo.InvariantCulture);

            if (padding.StartsWith("="))
                return padding;

            // A stored size is parsed with the current UI culture and then written with invariant
            // formatting, which keeps the output independent of the user's locale.
            return Unit.Parse(padding, CultureInfo.CurrentUICulture).ToStringType(CultureInfo.InvariantCulture);
        }

        public static bool IsTransparent(ReportColor color)
        {
            // Compares by name, so a ReportColor whose string form is "Transparent" counts as
            // transparent whatever its internal value.
            return color.ToString() == System.Drawing.Color.Transparent.Name;
        }

        public void Write(XmlWriter writer, RDLVersion.Version version)
        {
            writer.WriteStartElement(XmlName);
            // RDL2008 writes only the three whole-style border objects. Every other version writes
            // the general border and the four side borders, each under its own element name.
            if (version == RDLVersion.Version.RDL2008)
            {
                this.BorderColor.Write(writer);
                this.BorderStyle.Write(writer);
                this.BorderWidth.Write(writer);
            }
            else
            {
                border.Write(writer, "Border", version);
                topBorder.Write(writer, "TopBorder", version);
                bottomBorder.Write(writer, "BottomBorder", version);
                leftBorder.Write(writer, "LeftBorder", version);
                rightBorder.Write(writer, "RightBorder", version);
            }

            // The background colour is omitted when it is empty or transparent. This is the case
            // for a new style, which starts with Transparent.
            if (!BackgroundColor.IsEmpty && !IsTransparent(BackgroundColor))
                writer.WriteElementString("BackgroundColor", BackgroundColor.GetReportColorName());


            // Always written, even when still at the enum's default value.
            writer.WriteElementString("BackgroundGradientType", BackgroundGradientType.ToString());

            if (!BackgroundGradientEndColor.IsEmpty)
                writer.WriteElementString("BackgroundGradientEndColor", BackgroundGradientEndColor.GetReportColorName());

            // The constructor creates an image object, so this is skipped only when null has been
            // assigned to BackgroundImage.
            if (this.backgroundImage != null)
                this.backgroundImage.Write(writer, version);

            writer.WriteElementString("FontStyle", this.FontStyle.ToString());
            writer.WriteElementString("FontFamily", this.FontFamily);
            // FontSize and Format are optional and left out when empty. FontStyle, FontFamily,
            // FontWeight, TextDecoration and TextAlign are always written as stored.
            if (!String.IsNullOrEmpty(this.FontSize))
                writer.WriteElementString("FontSize", this.FontSize);
            writer.WriteElementString("FontWeight", this.FontWeight);
            if (!String.IsNullOrEmpty(this.Format))
                writer.WriteElementString("Format", this.Format);
            writer.WriteElementString("TextDecoration", this.TextDecoration);
            
            writer.WriteElementString("TextAlign", this.TextAlign);
            writer.WriteElementString("VerticalAlign", this.VerticalAlign.ToString());

            if (!Color.IsEmpty)
                writer.WriteElementString("Color", this.Color.GetReportColorName());

            // Every padding side goes through WriteXmlPadding, which passes expressions through
            // and normalises sizes.
            writer.WriteElementString("PaddingLeft", WriteXmlPadding(this.PaddingLeft));
            writer.WriteElementString("PaddingRight", WriteXmlPadding(this.PaddingRight));
            writer.WriteElementString("PaddingTop", WriteXmlPadding(this.PaddingTop));
            writer.WriteElementString("PaddingBottom", WriteXmlPadding(this.PaddingBottom));
            if (!lineHeight.IsEmpty)
                writer.WriteElementString("LineHeight", lineHeight.ToStringType(CultureInfo.InvariantCulture));
            writer.WriteElementString("Direction", this.Direction.ToString());

            // Mirrors the read side. RDL2008 uses Horizontal or Vertical, and other versions use
            // lr-tb or tb-rl. Any value other than LrTb is written in its vertical form.
            if (version == RDLVersion.Version.RDL2008)
            {
                if (this.WritingMode == WritingModeEnum.LrTb)
                    writer.WriteElementString("WritingMode", "Horizontal");
                else
                    writer.WriteElementString("WritingMode", "Vertical");

            }
            else
            {
                if (this.WritingMode == WritingModeEnum.LrTb)
                    writer.WriteElementString("WritingMode", "lr-tb");
                else
                    writer.WriteElementString("WritingMode", "tb-rl");
            }

            if (!String.IsNullOrEmpty(this.Language))
                writer.WriteElementString("Language", this.Language);

            // UnicodeBiDi is written only for RDL2008. LoadFromXML still accepts it from either
            // layout.
            if (version == RDLVersion.Version.RDL2008)
                writer.WriteElementString("UnicodeBiDi", this.UnicodeBiDi.ToString());

            if (!String.IsNullOrEmpty(Calendar))
                writer.WriteElementString("Calendar", Calendar);

            if (!String.IsNullOrEmpty(NumeralLanguage))
                writer.WriteElementString("NumeralLanguage", NumeralLanguage);

            // Always emitted, with 1 as the default.
            writer.WriteElementString("NumeralVariant", NumeralVariant.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Copies the family, size, weight and style from a System.Drawing Font. Underline and
        /// strikeout are not read, so TextDecoration is left unchanged.
        /// </summary>
        public void SetFont(Font font)
        {
            FontFamily = font.FontFamily.Name;

            // Maps the font's GraphicsUnit onto the report unit type. A 10pt font gives a 10-point
            // Unit, and its string form becomes FontSize.
            Unit.UnitType unit = Unit.UnitType.Point;
            if (font.Unit == GraphicsUnit.Millimeter)
            {
                unit = Unit.UnitType.Mm;
            }
            else if (font.Unit == GraphicsUnit.Inch)
            {
                unit = Unit.UnitType.Inch;
            }
            else if (font.Unit == GraphicsUnit.Point)
            {
                unit = Unit.UnitType.Point;
            }
            else if (font.Unit == GraphicsUnit.Pixel)
            {
                unit = Unit.UnitType.Pixel;
            }
            else
                throw new Exception("Unsupported type of font-size");
            
            FontSize = new Unit(font.Size, unit).ToStringType();

            // Resetting to Normal first clears any earlier bold or italic, so a regular font turns
            // off both. A Bold font, for example, gives FontWeight Bold and FontStyle Normal.
            FontWeight = FontWeightEnum.Normal.ToString();
            FontStyle = FontStyleEnum.Normal.ToString();
            // Italic and bold are read as separate flags, so Bold|Italic sets both settings.
            if ((font.Style & System.Drawing.FontStyle.Italic) != 0)
                FontStyle = FontStyleEnum.Italic.ToString();
            if ((font.Style & System.Drawing.FontStyle.Bold) != 0)
                FontWeight = FontWeightEnum.Bold.ToString();
        }
    }

    /// <summary>
    /// Pairs a style with a name, which ToString returns.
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

/*
 * Defines the style parts of a report definition and how each is read from and written to XML: a
 * base class that owns a Style, a background image, and per-side border colour, border style and
 * border width, plus the ReportColor value type that border colours are built on. Each border
 * class keeps a Default value and four optional side values. Its Get method returns a side's value
 * when that side counts as set and the Default otherwise, and its Write emits Default always and
 * each side only when set. Colours count as set by a non-empty expression, styles and widths by
 * separate flags. ReportColor keeps the colour text as written alongside a resolved Color used for
 * drawing.
 */
using System;
using System.Xml;
using System.Drawing;
using CyraVex.Designer.Controls.Unit;
using System.Globalization;
using System.ComponentModel;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>RDL2005格式共有元素</summary>

    #region Class StyleItem

    /// <summary>
    /// Base class.
    /// </summary>
    public abstract class StyleItem
    {
        // Fields
        private Style style;

        #region Properties

        /// <summary>
        /// Style property.
        /// </summary>
        public Style Style
        {
            get { return this.style; }
            set { this.style = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction function.
        /// </summary>
        public StyleItem()
        {
            // A Style is created up front, so derived items can use Style without a null check
            // unless a caller assigns null.
            this.style = new Style();
        }

        #endregion

    }

    #endregion

    #region Class BackgroundImage

    /// <summary>
    /// Report Background Image definition.
    /// </summary>
	public class BackgroundImage
    {

        /// <summary>XML Name</summary>
        internal const string XmlName = "BackgroundImage";

        /// <summary>
        /// Embedded is the source used when none is given or loaded; mimeType and
        /// backgroundRepeatEn start at their enum's zero value.
        /// </summary>
        private SourceEnum source = SourceEnum.Embedded;
        private string imgValue;
        private MimeTypeEn mimeType;
        private BackgroundRepeatEn backgroundRepeatEn;

        #region Properties

        /// <summary>
        /// Source property.
        /// </summary>
        public SourceEnum Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Value property.
        /// </summary>
        public string Value
        {
            get { return imgValue; }
            set { imgValue = value; }
        }

        /// <summary>
        /// MIMEType property.
        /// </summary>
        public MimeTypeEn MIMEType
        {
            get { return mimeType; }
            set { mimeType = value; }
        }

        /// <summary>
        /// BackgroundRepeat property.
        /// </summary>
        public BackgroundRepeatEn BackgroundRepeat
        {
            get { return backgroundRepeatEn; }
            set { backgroundRepeatEn = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction function.
        /// </summary>
        public BackgroundImage()
        {
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="node">xml node</param>
        public BackgroundImage(XmlNode node)
        {
            this.LoadFromXML(node);
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="source">source type</param>
        /// <param name="value">img value</param>
        /// <param name="mimeType">mimestring</param>
        public BackgroundImage(SourceEnum source, string value, MimeTypeEn mimeType)
        {
            this.source = source;
            this.Value = value;
            this.mimeType = mimeType;
        }

        #endregion

        /// <summary>
        /// Save definition as a xml node.
        /// </summary>
        /// <param name="writer"></param>
        public void Write(XmlWriter writer)
        {
            // An image with no Value is left out entirely. Otherwise all four children are written
            // in a fixed order: the MIME type is turned back into text by
            // EmbeddedImage.GetMimeTypeName, and the two enums are written by name.
            if (!string.IsNullOrEmpty(this.Value))
            {
                writer.WriteStartElement(XmlName);
                writer.WriteElementString("Source", this.Source.ToString());
                writer.WriteElementString("Value", this.Value);
                writer.WriteElementString("MIMEType", EmbeddedImage.GetMimeTypeName(this.MIMEType));
                writer.WriteElementString("BackgroundRepeat", this.BackgroundRepeat.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Load definition from a xml node.
        /// </summary>
        /// <param name="node">xml node</param>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }

            foreach (XmlNode cNode in node.ChildNodes)
            {
                // Enum.Parse here is case-sensitive and throws on a name the enum lacks, and empty
                // text skips the child so the current value stays. Value, by contrast, is taken
                // even when its text is empty.
                if (cNode.Name == "Source" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Source =(SourceEnum) Enum.Parse(typeof(SourceEnum), cNode.InnerText);
                }
                else if (cNode.Name == "Value")
                {
                    this.Value = cNode.InnerText;
                }
                else if (cNode.Name == "MIMEType" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    MIMEType = EmbeddedImage.GetNameFromMimeType(cNode.InnerText);
                }
                else if (cNode.Name == "BackgroundRepeat" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    BackgroundRepeat =(BackgroundRepeatEn) Enum.Parse(typeof(BackgroundRepeatEn), cNode.InnerText);
                }
            }
        }
    }

    #endregion

    #region Class BorderColor

    /// <summary>
    /// Report Border Color definition
    /// </summary>
    public class BorderColor
    {
        /// <summary>XML Name</summary>
        internal const string XmlName = "BorderColor";

        /// <summary>
        /// Default color default : black
        /// </summary>
        public ReportColor Default
        {
            get { return this.defaultColor; }
            set { this.defaultColor = value; }
        }

        /// <summary>
        /// Left color.
        /// </summary>
        public ReportColor Left
        {
            get { return this.left; }
            set { this.left = value; }
        }

        /// <summary>
        /// Right color.
        /// </summary>
        public ReportColor Right
        {
            get { return this.right; }
            set { this.right = value; }
        }

        /// <summary>
        /// Top color.
        /// </summary>
        public ReportColor Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        /// <summary>
        /// Bottom color.
        /// </summary>
        public ReportColor Bottom
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        /// <summary>
        /// Use default property: true when no side color is set.
        /// </summary>
        [Browsable(false)]
        public bool UseDefault
        {
            // True when none of the four sides has a colour expression; the Default colour is not
            // consulted.
            get
            {
                if (this.Left.IsEmpty
                    && this.Right.IsEmpty
                    && this.Top.IsEmpty
                    && this.Bottom.IsEmpty)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Default starts as black and the sides as Color.Empty, whose expression is the empty
        /// string, so every side begins empty and falls back to Default.
        /// </summary>
        private ReportColor defaultColor = new ReportColor(Color.Black);
        private ReportColor left = new ReportColor(Color.Empty);
        private ReportColor right = new ReportColor(Color.Empty);
        private ReportColor top = new ReportColor(Color.Empty);
        private ReportColor bottom = new ReportColor(Color.Empty);

        #region Constructor

        /// <summary>
        /// Construction function.
        /// </summary>
        public BorderColor() { }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="defaultColor">default color</param>
        public BorderColor(Color defaultColor)
            : this()
        {
            // The sides stay empty; only the fallback colour changes.
            this.defaultColor = new ReportColor(defaultColor);
        }

        #endregion

        #region IO Functions

        /// <summary>
        /// Save as xml node.
        /// </summary>
        /// <param name="writer"></param>
        public void Write(XmlWriter writer)
        {
            // Default is always written, and a side is written only when its expression is
            // non-empty. GetReportColorName changes LightGray back to LightGrey in the output
            // text.
            writer.WriteStartElement(BorderColor.XmlName);
            writer.WriteElementString("Default", this.Default.GetReportColorName());
            if (!this.Left.IsEmpty)
            {
                writer.WriteElementString("Left", this.Left.GetReportColorName());
            }
            if (!this.Right.IsEmpty)
            {
                writer.WriteElementString("Right", this.Right.GetReportColorName());
            }
            if (!this.Top.IsEmpty)
            {
                writer.WriteElementString("Top", this.Top.GetReportColorName());
            }
            if (!this.Bottom.IsEmpty)
            {
                writer.WriteElementString("Bottom", this.Bottom.GetReportColorName());
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Load border color from a xml node.
        /// </summary>
        /// <param name="node"></param>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            foreach (XmlNode cNode in node.ChildNodes)
            {
                // The loaded text is kept as the colour expression. Color.Silver is the drawing
                // colour used when the text is neither a #RRGGBB value nor a KnownColor name.
                // Empty elements are skipped, so the current value stays.
                if (cNode.Name == "Default" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Default = new ReportColor(cNode.InnerText, Color.Silver);

                }
                else if (cNode.Name == "Left" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Left = new ReportColor(cNode.InnerText, Color.Silver);

                }
                else if (cNode.Name == "Right" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Right = new ReportColor(cNode.InnerText, Color.Silver);

                }
                else if (cNode.Name == "Top" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Top = new ReportColor(cNode.InnerText, Color.Silver);

                }
                else if (cNode.Name == "Bottom" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Bottom = new ReportColor(cNode.InnerText, Color.Silver);

                }
            }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Get border color.
        /// </summary>
        /// <param name="location">location</param>
        /// <returns>color</returns>
        public ReportColor GetBorderColor(LocationEnum location)
        {
            // Starts from Default and swaps in the side's colour only when that side has a
            // non-empty expression. Example: with Default black and Left set to Red, Left gives
            // Red and Top gives black.
            ReportColor color = this.Default;
            if (location == LocationEnum.Left && !this.Left.IsEmpty)
            {
                color = this.Left;
            }
            else if (location == LocationEnum.Top && !this.Top.IsEmpty)
            {
                color = this.Top;
            }
            else if (location == LocationEnum.Right && !this.Right.IsEmpty)
            {
                color = this.Right;
            }
            else if (location == LocationEnum.Bottom && !this.Bottom.IsEmpty)
            {
                color = this.Bottom;
            }
            return color;
        }

        #endregion

    }

    #endregion

    #region Class BorderStyle

    /// <summary>
    /// Border style definition.
    /// </summary>
    public class BorderStyle
    {

        /// <summary>XML Name</summary>
        internal const string XmlName = "BorderStyle";

        /// <summary>
        /// Each side has a value and a separate set flag. The flag, not the value, decides whether
        /// the side overrides Default in GetBorderStyle and whether it is written out.
        /// </summary>
        private BorderStyleEnum defaultColor = DEFAULT_STYLE;
        private bool leftSet = false;
        private BorderStyleEnum left = BorderStyleEnum.None;
        private bool rightSet = false;
        private BorderStyleEnum right = BorderStyleEnum.None;
        private bool topSet = false;
        private BorderStyleEnum top = BorderStyleEnum.None;
        private bool bottomSet = false;
        private BorderStyleEnum bottom = BorderStyleEnum.None;

        /// <summary> Default Style</summary>
        internal const BorderStyleEnum DEFAULT_STYLE = BorderStyleEnum.None;

        #region Properties

        /// <summary>
        /// Default style property.
        /// </summary>
        public BorderStyleEnum Default
        {
            get { return this.defaultColor; }
            set { this.defaultColor = value; }
        }

        /// <summary>
        /// Left style property.
        /// </summary>
        public BorderStyleEnum Left
        {
            get { return this.left; }
            set
            {
                // Assigning None through the property clears the flag, so the side falls back to
                // Default; any other style marks the side as set.
                this.left = value;
                this.leftSet = (this.left != BorderStyleEnum.None);
            }
        }

        /// <summary>
        /// Right style property.
        /// </summary>
        public BorderStyleEnum Right
        {
            get { return this.right; }
            set
            {
                this.right = value;
                this.rightSet = (this.right != BorderStyleEnum.None);
            }
        }

        /// <summary>
        /// Top style property.
        /// </summary>
        public BorderStyleEnum Top
        {
            get { return this.top; }
            set
            {
                this.top = value;
                this.topSet = (this.top != BorderStyleEnum.None);
            }
        }

        /// <summary>
        /// Bootom style property.
        /// </summary>
        public BorderStyleEnum Bottom
        {
            get { return this.bottom; }
            set
            {
                this.bottom = value;
                this.bottomSet = (this.bottom != BorderStyleEnum.None);
            }
        }

        /// <summary>
        /// UseDefault property.
        /// </summary>
        public bool UseDefault
        {
            get { return !this.leftSet && !this.rightSet && !this.topSet && !this.bottomSet; }
            set
            {
                // Only true has an effect: it clears all four flags and resets the sides to None.
                // Assigning false leaves everything unchanged.
                if (value)
                {
                    this.leftSet = this.rightSet = this.topSet = this.bottomSet = false;
                    this.bottom = this.left = this.right = this.top = BorderStyleEnum.None;
                }
            }
        }

        #endregion


        #region IO Functions

        /// <summary>
        /// Load definition from a xml node.
        /// </summary>
        /// <param name="node">xml node</param>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode.Name == "Default" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    // Enum.Parse is case-sensitive and throws on an unknown style name; empty
                    // elements are skipped.
                    this.Default = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cNode.InnerText);
                }
                else if (cNode.Name == "Left" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Left =(BorderStyleEnum) Enum.Parse(typeof(BorderStyleEnum), cNode.InnerText);
                    // The flag is forced on after the setter runs, so a side loaded as None still
                    // counts as set. With a Default other than None and a Left of None in the XML,
                    // GetBorderStyle(Left) returns None and Left is written back. Assigning None
                    // through the Left property instead makes Left fall back to Default.
                    this.leftSet = true;
                }
                else if (cNode.Name == "Right" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Right = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cNode.InnerText);
                    this.rightSet = true;
                }
                else if (cNode.Name == "Top" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Top = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cNode.InnerText);
                    this.topSet = true;
                }
                else if (cNode.Name == "Bottom" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Bottom = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), cNode.InnerText);
                    this.bottomSet = true;
                }
            }
        }

        /// <summary>
        /// Save as a xml node.
        /// </summary>
        /// <param name="writer">xml writer</param>   
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // Default is always written; a side is written only when it is set, by a style other
            // than None or by loading.
            writer.WriteElementString("Default", this.Default.ToString());
            if (this.leftSet)
            {
                writer.WriteElementString("Left", this.Left.ToString());
            }
            if (this.rightSet)
            {
                writer.WriteElementString("Right", this.Right.ToString());
            }
            if (this.topSet)
            {
                writer.WriteElementString("Top", this.Top.ToString());
            }
            if (this.bottomSet)
            {
                writer.WriteElementString("Bottom", this.Bottom.ToString());
            }
            writer.WriteEndElement();
        }


        #endregion

        /// <summary>
        /// Get border style.
        /// </summary>
        /// <param name="location">LocationEnum</param>
        /// <returns>style string</returns>
        public BorderStyleEnum GetBorderStyle(LocationEnum location)
        {
            // Default is the result for any side that is not flagged and for any location other
            // than the four sides.
            BorderStyleEnum style = this.Default;
            if (location == LocationEnum.Left && this.leftSet)
            {
                style = this.Left;
            }
            else if (location == LocationEnum.Top && this.topSet)
            {
                style = this.Top;
            }
            else if (location == LocationEnum.Right && this.rightSet)
            {
                style = this.Right;
            }
            else if (location == LocationEnum.Bottom && this.bottomSet)
            {
                style = this.Bottom;
            }
            return style;
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        public BorderStyle() { }
    }

    #endregion

    #region Class BorderWidth

    /// <summary>
    /// Report warder width definition.
    /// </summary>
    public class BorderWidth
    {

        /// <summary>XML name</summary>
        internal const string XmlName = "BorderWidth";

        /// <summary>
        /// The default width is one pixel. Side widths start as default(Unit) with their flags off,
        /// so GetBorderWidth and Write never read them until they are set.
        /// </summary>
        private Unit defaultWidth = new Unit(1.0F, Unit.UnitType.Pixel);
        private bool leftSet = false;
        private Unit left;
        private bool rightSet = false;
        private Unit right;
        private bool topSet = false;
        private Unit top;
        private bool bottomSet = false;
        private Unit bottom;

        #region Properties
        /// <summary>
        /// Default width.
        /// </summary>
        public Unit Default
        {
            get { return this.defaultWidth; }
            set { this.defaultWidth = value; }
        }

        /// <summary>
        /// Left width.
        /// </summary>
        public Unit Left
        {
            get { return this.left; }
            set
            {
                this.left = value;
                // A side counts as set only when its width is non-empty and above zero; assigning
                // zero or an empty Unit clears the flag, so the side falls back to Default.
                this.leftSet = (!value.IsEmpty && value.Value > 0F);
            }
        }

        /// <summary>
        /// Right width.
        /// </summary>
        public Unit Right
        {
            get { return this.right; }
            set
            {
                this.right = value;
                this.rightSet = (!value.IsEmpty && value.Value > 0F);
            }
        }

        /// <summary>
        /// Top width.
        /// </summary>
        public Unit Top
        {
            get { return this.top; }
            set
            {
                this.top = value;
                this.topSet = (!value.IsEmpty && value.Value > 0F);
            }
        }

        /// <summary>
        /// Bottom width.
        /// </summary>
        public Unit Bottom
        {
            get { return this.bottom; }
            set
            {
                this.bottom = value;
                this.bottomSet = (!value.IsEmpty && value.Value > 0F);
            }
        }

        /// <summary>
        /// UseDefault width.
        /// </summary>
        public bool UseDefault
        {
            // Read-only here, unlike BorderStyle.UseDefault; a side is cleared by assigning it a
            // width that is zero or empty.
            get { return !this.leftSet && !this.rightSet && !this.topSet && !this.bottomSet; }
        }
        #endregion

        #region Function

        /// <summary>
        /// Load definition from a xml ndoe.
        /// </summary>
        /// <param name="node">xml node</param>
        public void LoadFromXML(XmlNode node)
        {
            if (node == null || node.Name != XmlName)
            {
                return;
            }
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode.Name == "Default" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    // Text is parsed with the invariant culture, so decimals use a dot whatever
                    // the machine's locale. Sides go through their setters, so a width of zero
                    // loaded from XML is not flagged and is neither used by GetBorderWidth nor
                    // written back.
                    this.Default = CyraVex.Designer.Controls.Unit.Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (cNode.Name == "Left" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Left = CyraVex.Designer.Controls.Unit.Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (cNode.Name == "Right" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Right = CyraVex.Designer.Controls.Unit.Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (cNode.Name == "Top" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Top = CyraVex.Designer.Controls.Unit.Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
                }
                else if (cNode.Name == "Bottom" && !string.IsNullOrEmpty(cNode.InnerText))
                {
                    this.Bottom = CyraVex.Designer.Controls.Unit.Unit.Parse(cNode.InnerText, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Save definition as a xml node.
        /// </summary>
        /// <param name="writer"></param>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);
            // Widths are written with the invariant culture to match LoadFromXML: Default always,
            // and each side only when it is flagged.
            writer.WriteElementString("Default", this.Default.ToStringType(CultureInfo.InvariantCulture));
            if (this.leftSet)
            {
                writer.WriteElementString("Left", this.Left.ToStringType(CultureInfo.InvariantCulture));
            }
            if (this.rightSet)
            {
                writer.WriteElementString("Right", this.Right.ToStringType(CultureInfo.InvariantCulture));
            }
            if (this.topSet)
            {
                writer.WriteElementString("Top", this.Top.ToStringType(CultureInfo.InvariantCulture));
            }
            if (this.bottomSet)
            {
                writer.WriteElementString("Bottom", this.Bottom.ToStringType(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }


        #endregion



        /// <summary>
        /// Get border width.
        /// </summary>
        /// <param name="location">location</param>
        /// <returns>unit</returns>
        public Unit GetBorderWidth(LocationEnum location)
        {
            // Example: with Default 1 pixel and Top set to 2 pixels, Top returns the 2-pixel Unit
            // and Left returns the 1-pixel default.
            Unit unit = this.Default;
            if (location == LocationEnum.Left && this.leftSet)
            {
                unit = this.Left;
            }
            else if (location == LocationEnum.Top && this.topSet)
            {
                unit = this.Top;
            }
            else if (location == LocationEnum.Right && this.rightSet)
            {
                unit = this.Right;
            }
            else if (location == LocationEnum.Bottom && this.bottomSet)
            {
                unit = this.Bottom;
            }

            return unit;
        }
    }

    #endregion

    #region Class ReportColor

    /// <summary>
    /// ReportColor..
    /// </summary>
    public struct ReportColor
    {
        /// <summary>
        /// color is the resolved drawing colour. colorExpression is the text that equality,
        /// emptiness and output are based on. In default(ReportColor) the expression is null, which
        /// IsEmpty treats as empty.
        /// </summary>
        private Color color;
        private string colorExpression;

        /// <summary>
        /// Color.
        /// </summary>
        public Color Color
        {
            get { return this.color; }
        }

        /// <summary>
        /// IsEmpty.
        /// </summary>
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(this.colorExpression); }
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="color">value</param>
        public ReportColor(Color color)
        {
            this.color = color;
            // The expression is derived from the colour: Color.Empty gives the empty string, a
            // KnownColor gives its name, and other colours give #RRGGBB.
            this.colorExpression = GetColorName(color);
        }

        /// <summary>
        /// Construction function.
        /// </summary>
        /// <param name="colorExpression">value string</param>
        /// <param name="designColor">default color</param>
        public ReportColor(string colorExpression, Color designColor)
        {
            // Grey in the text becomes Gray before resolving, so LightGrey is stored as LightGray;
            // the text must not be null. designColor is what GetColor returns when the text cannot
            // be resolved.
            this.colorExpression = colorExpression.Replace("Grey", "Gray");
            this.color = GetColor(this.colorExpression, designColor);
        }

        #region Operators

        /// <summary>
        /// !=
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ReportColor left, ReportColor right)
        {
            // Both operators compare only the expression text using string equality. So Red and
            // #FF0000 are unequal even though they draw alike, and a null expression is unequal to
            // an empty one here, while Equals treats those two as equal.
            return left.ToString() != right.ToString();
        }


        /// <summary>
        /// ==
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ReportColor left, ReportColor right)
        {
            return left.ToString() == right.ToString();
        }
        #endregion


        /// <summary>
        /// Output color string
        /// </summary>
        /// <returns>return color string</returns>
        public override string ToString()
        {
            return this.colorExpression;
        }

        /// <summary>
        /// Get Report color name.
        /// </summary>
        /// <returns></returns>
        public string GetReportColorName()
        {
            // Changes the stored LightGray spelling back to LightGrey for output; other Gray names
            // are written as stored.
            return this.colorExpression.Replace("LightGray", "LightGrey");
        }

        /// <summary>
        /// Override Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality uses the other object's ToString text, so any object whose ToString matches
            // the expression compares equal. Two empty texts, null or empty in any mix, are equal,
            // and one empty text against a non-empty one is unequal. Otherwise the texts must
            // match exactly, case included.
            string otherText = obj.ToString();
            string thisText = this.ToString();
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
                else
                {
                    return true;
                }
            }

            return  otherText.Equals(thisText);
                
        }

        /// <summary>
        /// Get hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is taken from the expression text, matching Equals; a null expression, as
            // in default(ReportColor), hashes as the empty one.
            return (this.ToString() ?? string.Empty).GetHashCode();
        }

        #region Static Function

        private static string GetColorName(Color color)
        {
            // An empty colour maps to the empty string, which makes IsEmpty true.
            string colorExpression = "";
            if (color.IsEmpty)
            {
                return colorExpression;
            }

            colorExpression = color.Name;
           // A name that parses as a KnownColor is kept. Otherwise the catch builds #RRGGBB from
           // the components and drops alpha. Example: Color.FromArgb(255, 16, 32, 48) has the name
           // ff102030, which is not a KnownColor name, so it becomes #102030.
           try
            {
                KnownColor c = (KnownColor)Enum.Parse(typeof(KnownColor), colorExpression);
            }
            catch
            {
                colorExpression = "#" + string.Format("{0:X2}", color.R) + string.Format("{0:X2}", color.G) + string.Format("{0:X2}", color.B);
            }

            return colorExpression;
        }

        private static Color GetColor(string colorExpression, Color designColor)
        {
            // Empty text resolves to black, not to designColor.
            if (string.IsNullOrEmpty(colorExpression))
            {
                return Color.Black;
            }

            colorExpression = colorExpression.Trim();
            if (colorExpression.StartsWith("#"))
            {
                // Only the six-digit #RRGGBB form is decoded, and any other length after trimming
                // gives black. Example: #102030 gives R 0x10 = 16, G 0x20 = 32 and B 0x30 = 48, at
                // full opacity. Non-hex digits make Convert.ToInt32 throw.
                if (7 != colorExpression.Length)
                {
                    return Color.Black;
                }

                string rString = colorExpression.Substring(1, 2);
                string gString = colorExpression.Substring(3, 2);
                string bString = colorExpression.Substring(5, 2);

                return Color.FromArgb(255, Convert.ToInt32(rString, 16), Convert.ToInt32(gString, 16), Convert.ToInt32(bString, 16));
            }
           
            try
            {
                // Names are resolved through KnownColor, with Grey mapped to Gray. Enum.Parse is
                // case-sensitive, so a lowercase name such as red, or an unknown name, lands in
                // the catch and returns designColor.
                colorExpression = colorExpression.Replace("Grey", "Gray");
                return Color.FromKnownColor((KnownColor)Enum.Parse(typeof(KnownColor), colorExpression));
            }
            catch
            {
                return designColor;
            }
        }

        #endregion

    }

    #endregion

}

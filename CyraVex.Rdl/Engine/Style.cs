/*
 * Turns a report element's Style XML into the box and text styles the renderer draws with. Each
 * property is stored under its element name, or under the border name plus the side name for
 * borders, as either a constant string or a compiled expression. Get reads one property for a
 * given context. Fill converts the box properties, applying their defaults, and GetTextStyle adds
 * the font properties on top. When no property is an expression, the result cannot change between
 * rows, so the built style is cached in CurrentBoxStyle and returned on later calls. The border
 * classes hold one value per side and compare by value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Engine
{
    /// <summary>
    /// The Style of a report element. Each property is a constant or an expression; the box or
    /// text style it gives is kept (CurrentBoxStyle) unless some property is an expression.
    /// </summary>
    public class Style
    {
        public enum TextAlignEnum { Left = 0, Center = 1, Right = 2, General = 3 }
        public enum VerticalAlignEnum { Top = 0, Middle = 1, Bottom = 2 }
        public enum FontWeightEnum { Thin, ExtraLight, Light, Normal, Medium, SemiBold, Bold, ExtraBold, Heavy }
        public enum FontStyleEnum { Normal, Italic }
        public enum TextDecorationEnum { None, Underline, Overline, LineThrough }
        public enum WritingModeEnum { lr_tb, tb_rl }

        public static readonly Style DefaultStyle = new Style();
        /// <summary>
        /// This cache is shared by GetBoxStyle and GetTextStyle. A TextStyle stored here also
        /// answers GetBoxStyle, while a plain BoxStyle stored here is rebuilt and replaced on the
        /// next GetTextStyle call.
        /// </summary>
        public BoxStyle CurrentBoxStyle;
        readonly Dictionary<string, string> constants = new Dictionary<string, string>();
        readonly Dictionary<string, Expression> expressions = new Dictionary<string, Expression>();

        public Style()
        {
        }

        internal Style(XmlNode node, ReportElement parent)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element) continue;
                // Border elements nest one child per side, so BorderColor/Left is stored as
                // "BorderColor.Left" and BorderColor/Default as "BorderColor.Default".
                if (child.Name.StartsWith("Border"))
                {
                    foreach (XmlNode side in child.ChildNodes)
                        if (side.NodeType == XmlNodeType.Element) Add(child.Name + "." + side.Name, side.InnerText, parent);
                }
                else
                    Add(child.Name, child.InnerText, parent);
            }
        }

        void Add(string key, string text, ReportElement parent)
        {
            // A value starting with = is compiled through the report. A repeated key replaces the
            // earlier entry.
            if (text.StartsWith("="))
                expressions[key] = parent.Report.AddFunction(text, parent);
            else
                constants[key] = text;
        }

        string Get(string key, Context context)
        {
            Expression expression;
            // An expression property yields null when there is no context or its Execute is not
            // yet set, so the caller's default applies.
            if (expressions.TryGetValue(key, out expression))
                return context == null || expression.Execute == null ? null : Convert.ToString(expression.Execute(context));
            string text;
            return constants.TryGetValue(key, out text) ? text : null;
        }

        string GetSide(string property, string side, Context context)
        {
            // A side without its own value falls back to the Default entry. For example,
            // BorderWidth with only a Default gives all four sides that width.
            return Get(property + "." + side, context) ?? Get(property + ".Default", context);
        }

        static Color ToColor(string text, Color defaultColor)
        {
            // Empty text, and any text FromHtml cannot read, gives the default color instead of
            // throwing.
            if (string.IsNullOrEmpty(text)) return defaultColor;
            try { return ColorTranslator.FromHtml(text); }
            catch (Exception) { return defaultColor; }
        }

        static int ToSize(string text, int defaultSize)
        {
            return string.IsNullOrEmpty(text) ? defaultSize : SizeConverter.Convert(text);
        }

        static T ToEnum<T>(string text, T defaultValue) where T : struct
        {
            T value;
            // Dashes become underscores and letter case is ignored, so "tb-rl" reads as tb_rl and
            // "bold" as Bold. Unrecognized text gives the default.
            return text != null && Enum.TryParse(text.Replace('-', '_'), true, out value) ? value : defaultValue;
        }

        static BorderStyle.BorderStyleEnum ToBorder(string text)
        {
            return ToEnum(text, BorderStyle.BorderStyleEnum.None);
        }

        void Fill(BoxStyle box, Context context)
        {
            // Defaults: transparent background, black text and borders, no padding, no border
            // style and a border width of 1.
            box.BackgroundColor = ToColor(Get("BackgroundColor", context), Color.Transparent);
            box.Color = ToColor(Get("Color", context), Color.Black);
            box.PaddingLeft = ToSize(Get("PaddingLeft", context), 0);
            box.PaddingTop = ToSize(Get("PaddingTop", context), 0);
            box.PaddingRight = ToSize(Get("PaddingRight", context), 0);
            box.PaddingBottom = ToSize(Get("PaddingBottom", context), 0);
            box.BorderStyle = new BorderStyle(ToBorder(GetSide("BorderStyle", "Left", context)), ToBorder(GetSide("BorderStyle", "Top", context)),
                ToBorder(GetSide("BorderStyle", "Right", context)), ToBorder(GetSide("BorderStyle", "Bottom", context)));
            box.BorderColor = new BorderColor(ToColor(GetSide("BorderColor", "Left", context), Color.Black), ToColor(GetSide("BorderColor", "Top", context), Color.Black),
                ToColor(GetSide("BorderColor", "Right", context), Color.Black), ToColor(GetSide("BorderColor", "Bottom", context), Color.Black));
            box.BorderWidth = new BorderWidth(ToSize(GetSide("BorderWidth", "Left", context), 1), ToSize(GetSide("BorderWidth", "Top", context), 1),
                ToSize(GetSide("BorderWidth", "Right", context), 1), ToSize(GetSide("BorderWidth", "Bottom", context), 1));
        }

        public BoxStyle GetBoxStyle(Context context)
        {
            // The style is cached only when every property is a constant, because expressions can
            // give a different result for each row.
            if (expressions.Count == 0 && CurrentBoxStyle != null)
                return CurrentBoxStyle;
            BoxStyle box = new BoxStyle();
            Fill(box, context);
            if (expressions.Count == 0)
                CurrentBoxStyle = box;
            return box;
        }

        public BoxStyle GetTextStyle(Context context)
        {
            // Only a cached TextStyle is reused. A cached plain BoxStyle lacks the font fields, so
            // it is rebuilt.
            if (expressions.Count == 0 && CurrentBoxStyle is TextStyle)
                return CurrentBoxStyle;
            TextStyle text = new TextStyle();
            Fill(text, context);
            // Font defaults: Arial, size 10, normal weight and style, no decoration, top alignment
            // and left-to-right writing.
            text.FontFamily = Get("FontFamily", context) ?? "Arial";
            text.FontSize = ToSize(Get("FontSize", context), 10);
            text.FontWeight = ToEnum(Get("FontWeight", context), FontWeightEnum.Normal);
            text.FontStyle = ToEnum(Get("FontStyle", context), FontStyleEnum.Normal);
            text.TextDecoration = ToEnum(Get("TextDecoration", context), TextDecorationEnum.None);
            text.VerticalAlign = ToEnum(Get("VerticalAlign", context), VerticalAlignEnum.Top);
            text.WritingMode = ToEnum(Get("WritingMode", context), WritingModeEnum.lr_tb);
            if (expressions.Count == 0)
                CurrentBoxStyle = text;
            return text;
        }

        public TextAlignEnum TextAlign(Context context)
        {
            // Text alignment is not part of the cached styles and is read on each call. General is
            // the default.
            return ToEnum(Get("TextAlign", context), TextAlignEnum.General);
        }

        /// <summary>The composite format of the Format property ("{0:N2}"), or null.</summary>
        public string Format(Context context)
        {
            string format = Get("Format", context);
            // Example: Format "N2" gives "{0:N2}" for string.Format. An empty or missing Format
            // gives null.
            return string.IsNullOrEmpty(format) ? null : "{0:" + format + "}";
        }
    }

    /// <summary>The border style of each side; the values are GDI+ dash styles (None is -1).</summary>
    public class BorderStyle
    {
        /// <summary>
        /// Double, Groove, Ridge, Inset, WindowInset and Outset all share the value 0 with Solid,
        /// so they parse to the same value as Solid.
        /// </summary>
        public enum BorderStyleEnum
        {
            None = -1,
            Solid = 0,
            Dashed = 1,
            Dotted = 2,
            DashDot = 3,
            DashDotDot = 4,
            Double = 0,
            Groove = 0,
            Ridge = 0,
            Inset = 0,
            WindowInset = 0,
            Outset = 0
        }

        public BorderStyleEnum Left, Top, Right, Bottom;

        public BorderStyle(BorderStyleEnum left, BorderStyleEnum top, BorderStyleEnum right, BorderStyleEnum bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public override bool Equals(object obj)
        {
            BorderStyle other = obj as BorderStyle;
            return other != null && other.Left == Left && other.Top == Top && other.Right == Right && other.Bottom == Bottom;
        }

        public override int GetHashCode()
        {
            // The hash uses only Left and Bottom. Equals compares all four sides, so equal objects
            // still get equal hashes; BorderColor's hash follows the same rule.
            return (int)Left ^ ((int)Bottom << 8);
        }
    }

    public class BorderColor
    {
        public Color Left, Top, Right, Bottom;

        public BorderColor(Color left, Color top, Color right, Color bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public override bool Equals(object obj)
        {
            BorderColor other = obj as BorderColor;
            return other != null && other.Left == Left && other.Top == Top && other.Right == Right && other.Bottom == Bottom;
        }

        public override int GetHashCode()
        {
            return Left.GetHashCode() ^ Bottom.GetHashCode();
        }
    }

    /// <summary>Border widths in points.</summary>
    public class BorderWidth
    {
        public int Left, Top, Right, Bottom;

        public BorderWidth(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public override bool Equals(object obj)
        {
            BorderWidth other = obj as BorderWidth;
            return other != null && other.Left == Left && other.Top == Top && other.Right == Right && other.Bottom == Bottom;
        }

        public override int GetHashCode()
        {
            // Each side is shifted by 8 more bits than the previous one, so all four sides
            // contribute to the hash.
            return Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
        }
    }
}

/*
 * Describes the resolved look of rendered boxes and text boxes, so renderers can draw them and
 * identical styles can be pooled. Equality and hashing compare only visual properties and leave
 * out StyleIndex and the cached pen and font. A freshly evaluated style can therefore be matched
 * against stored ones and reuse their index. TextStyle extends the box properties with font and
 * text layout and builds its GDI+ font lazily from them.
 */
using System.Drawing;
using CyraVex.Rdl.Engine;

namespace CyraVex.Rdl.Render
{
    /// <summary>
    /// An evaluated style of a rendered box: colours, padding and borders, shared by all elements
    /// of equal style (EvaluatedReport.StyleList, by StyleIndex).
    /// </summary>
    public class BoxStyle
    {
        public int StyleIndex = -1;
        public Color BackgroundColor = Color.Transparent;
        public Color Color = Color.Black;
        public int PaddingLeft, PaddingTop, PaddingRight, PaddingBottom;
        public BorderStyle BorderStyle = new BorderStyle(BorderStyle.BorderStyleEnum.None, BorderStyle.BorderStyleEnum.None, BorderStyle.BorderStyleEnum.None, BorderStyle.BorderStyleEnum.None);
        public BorderColor BorderColor = new BorderColor(Color.Black, Color.Black, Color.Black, Color.Black);
        public BorderWidth BorderWidth = new BorderWidth(1, 1, 1, 1);
        /// <summary>The pen of a uniform border, made by the first render.</summary>
        public Pen PreparedPen;

        public bool BorderIsUniform
        {
            get
            {
                // True only when all four sides agree on style, colour and width, so a single pen
                // can draw the whole border.
                return BorderStyle.Left == BorderStyle.Top && BorderStyle.Left == BorderStyle.Right && BorderStyle.Left == BorderStyle.Bottom
                    && BorderColor.Left == BorderColor.Top && BorderColor.Left == BorderColor.Right && BorderColor.Left == BorderColor.Bottom
                    && BorderWidth.Left == BorderWidth.Top && BorderWidth.Left == BorderWidth.Right && BorderWidth.Left == BorderWidth.Bottom;
            }
        }

        public override bool Equals(object obj)
        {
            BoxStyle other = obj as BoxStyle;
            return other != null && other.GetType() == GetType() && other.BackgroundColor == BackgroundColor && other.Color == Color
                && other.PaddingLeft == PaddingLeft && other.PaddingTop == PaddingTop && other.PaddingRight == PaddingRight && other.PaddingBottom == PaddingBottom
                && other.BorderStyle.Equals(BorderStyle) && other.BorderColor.Equals(BorderColor) && other.BorderWidth.Equals(BorderWidth);
        }

        public override int GetHashCode()
        {
            // Hashes a subset of the fields Equals compares, so equal styles always hash alike;
            // styles that differ only in other fields merely share buckets.
            return BackgroundColor.GetHashCode() ^ Color.GetHashCode() ^ BorderWidth.Left;
        }
    }

    /// <summary>An evaluated style of a text box: the box style plus font and text layout.</summary>
    public class TextStyle : BoxStyle
    {
        public string FontFamily = "Arial";
        public int FontSize = 10;
        public Engine.Style.FontWeightEnum FontWeight = Engine.Style.FontWeightEnum.Normal;
        public Engine.Style.FontStyleEnum FontStyle = Engine.Style.FontStyleEnum.Normal;
        public Engine.Style.TextDecorationEnum TextDecoration = Engine.Style.TextDecorationEnum.None;
        public Engine.Style.VerticalAlignEnum VerticalAlign = Engine.Style.VerticalAlignEnum.Top;
        public Engine.Style.WritingModeEnum WritingMode = Engine.Style.WritingModeEnum.lr_tb;
        Font font;

        public Font GetWindowsFont()
        {
            // The font is built once and cached, so the font fields must be set before the first
            // call; later changes are not picked up.
            if (font == null)
            {
                System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
                // Any weight at or above SemiBold in the enum's order counts as bold, since the
                // GDI+ style has only regular and bold.
                if (FontWeight >= Engine.Style.FontWeightEnum.SemiBold) style |= System.Drawing.FontStyle.Bold;
                if (FontStyle == Engine.Style.FontStyleEnum.Italic) style |= System.Drawing.FontStyle.Italic;
                // Underline and line-through are single enum values here, so at most one of them
                // is applied.
                if (TextDecoration == Engine.Style.TextDecorationEnum.Underline) style |= System.Drawing.FontStyle.Underline;
                if (TextDecoration == Engine.Style.TextDecorationEnum.LineThrough) style |= System.Drawing.FontStyle.Strikeout;
                // FontSize is taken in points, matching GraphicsUnit.Point.
                font = new Font(FontFamily, FontSize, style, GraphicsUnit.Point);
            }
            return font;
        }

        public override bool Equals(object obj)
        {
            TextStyle other = obj as TextStyle;
            // base.Equals already requires the exact same runtime type, so other is a non-null
            // TextStyle whenever its fields are read.
            return base.Equals(obj) && other.FontFamily == FontFamily && other.FontSize == FontSize && other.FontWeight == FontWeight
                && other.FontStyle == FontStyle && other.TextDecoration == TextDecoration && other.VerticalAlign == VerticalAlign && other.WritingMode == WritingMode;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ FontSize;
        }
    }
}

/*
 * Shows a field's formula in a borderless popup with simple syntax colouring and highlighted
 * search text. The static constructor creates one shared instance, driven through static members.
 * ShowPopup picks the field's text and has the parent layout's CalculationInfoModel turn it into
 * readable source. SetText measures that text into a pixel size capped at 20 lines by 120 columns,
 * and ShowPopup then shows and places the window. OnPaint first highlights every match of the text
 * given to SetFind. It then walks the formula once, cutting it into comments, strings, bracketed
 * names, keywords and other runs, and draws each in its colour on a fixed grid.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
    /// <summary>
    /// Класс всплывающего окна для просмотра параметров формулы в виде дерева
    /// </summary>
    internal class ToolTipExpression : Form
    {
        static ToolTipExpression popup;
        const int LEFT_GAP = 4;
        string formula, toFind;
        int charWidth, charHeight, lineWidth, lineHeight;
        Dictionary<string, int> keyWords = new Dictionary<string, int>();
        Font fontBold;

        /// <summary>
        /// Indexed by the colour codes used by OnPaint and keyColorIndex; code 7 is also drawn with
        /// the bold font.
        /// </summary>
        Brush[] colorSyntax = { 
                          Brushes.Black,      // не распознано
                          Brushes.DimGray,    // Числовые константы
                          Brushes.Magenta,    // Служебные слова
                          Brushes.Blue,       // Строковые константы
                          Brushes.ForestGreen,// Комментарии
                          Brushes.RoyalBlue,  // Идентификаторы/Функции
                          Brushes.Red,        // Символы
                          Brushes.Black };    // Жирные константы              

        string[] keySet = { "as", "is", "new", "sizeof", "typeof", "true", "false", 
							"if", "else", "switch", "case", "default", 
							"do", "for", "foreach", "in", "while", 
							"bool", "byte", "char", "DatePoint", "decimal", 
							"double", "doubleType", "decimalType", "enum", "float", "int", "long", "sbyte", "short", "string", "uint", "ushort", "ulong", "DateTime", "TimeSpan",
							"null", "NULL", "value", "this" };

        /// <summary>
        /// One entry for each word of keySet, in the same order: the constructor pairs them by index.
        /// </summary>
        int[] keyColorIndex = { 2, 2, 2, 2, 2, 2, 2, // Операторы
							  3, 3, 3, 3, 3,	    // Операторы выбора
							  3, 3, 3, 3, 3,	    // Операторы цикла
							  6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6,  // Типы
							  2, 2, 2, 7 };  // Общие

        internal ToolTipExpression()
        {
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
            Visible = false;

            Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            fontBold = new Font("Consolas", 12F, FontStyle.Bold, GraphicsUnit.Pixel);

            // The fixed 7-pixel column width drives all horizontal layout: SetText's sizing, the
            // search highlight and the advance in OnPaint.
            charWidth = 7;
            charHeight = Font.Height;

            // Dictionary.Add throws on a repeated word, so keySet must hold no duplicates. Lookup
            // is case-sensitive, so null and NULL are separate entries.
            for (int i = 0; i < keySet.Length; i++) {
                keyWords.Add(keySet[i], keyColorIndex[i]);
            }
        }

        static ToolTipExpression() { popup = new ToolTipExpression(); }
        /// <summary>
        /// Всплывающего окна для просмотра параметров формулы в виде дерева
        /// </summary>
        /// <param name="position">Координаты привязки всплывающего окна</param>
        /// <param name="item">Узел дерева</param>
        /// <param name="ctrl">Родительский компонент</param>
        internal static void ShowPopup(Point position, TreeElement item, Control ctrl)
        {
            // The field's Specification is shown when its FIELD settings bit is set, otherwise its
            // Formula. No field or empty text hides a visible popup and clears the stored formula.
            var field = item != null ? item.Link as ExternalField : null;
            var formula = field != null ? (field.Settings & (int)ExternalField.FieldSettings.FIELD)>0 ? field.Specification :field.Formula : null;
            if (string.IsNullOrEmpty(formula))
            {
                if (!string.IsNullOrEmpty(popup.formula)) {
                    popup.Hide();
                }
                popup.formula = string.Empty;
                return;
            }
            // ctrl must be a direct child of an ExternalDataSpaceLayout, whose model converts the
            // stored formula into displayable text.
            var parent = ctrl.Parent as ExternalDataSpaceLayout;
            var lineWidth = popup.lineWidth;
            popup.SetText(parent.CalculationInfoModel.DecompileToString(formula));
            popup.Show();
            // position is relative to ctrl and is converted to screen coordinates. 16 and 10
            // pixels are added to the measured text size as margins.
            position = ctrl.PointToScreen(position);
            popup.SetBounds(position.X, position.Y, popup.lineWidth + 16, popup.lineHeight + 10);
            // With an unchanged width the size may be the same as before, so Refresh makes sure
            // the new text is drawn.
            if (lineWidth == popup.lineWidth) { 
                popup.Refresh(); 
            }
        }

        /// <summary>
        /// Определяет, отображается ли в данный момент Popup
        /// </summary>
        internal static bool IsVisible {
            get { return popup.Visible; }
        }

	    /// <summary>
        /// Задаёт текст, выделяемый в подсказке
        /// </summary>
	    internal static void SetFind (string toFind) {
            // Stored upper-case so MarkFindRegion can compare its first character with
            // Char.ToUpper of each formula character.
            popup.toFind = string.IsNullOrEmpty(toFind) ? null : toFind.ToUpper();
	    }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams baseParams = base.CreateParams;
                baseParams.Style |= (int)0x40000000;
                baseParams.ExStyle |= (int)(0x00000008 | 0x00000080 | 0x08000000);
                return baseParams;
            }
        }

        /// <summary>
        /// Counts lines and the longest line, a tab counting four columns, and stores the result as
        /// a pixel size; a trailing '\n' adds no extra line. For "a\n\tbc" the lines are 1 and 6
        /// columns wide, giving lineWidth 6 * 7 = 42 and lineHeight 2 * charHeight. More than 20
        /// lines or 120 columns are clipped to those limits.
        /// </summary>
        internal void SetText(string expression)
        {
            lineHeight = 0;
            lineWidth = 0;
            char znak = '\0';
            int column = 0;
            for (int i = 0; i < expression.Length; i++)
                if ((znak = expression[i]) == '\n')
                {
                    if (column > lineWidth)
                        lineWidth = column;
                    column = 0;
                    lineHeight++;
                }
                else
                    column += znak == '\t' ? 4 : 1;

            if (znak != '\n')
            {
                if (column > lineWidth)
                    lineWidth = column;
                lineHeight++;
            }
            formula = expression;

            lineHeight = (lineHeight > 20 ? 20 : lineHeight) * charHeight;
            lineWidth = (lineWidth > 120 ? 120 : lineWidth) * charWidth;
        }

        /// <summary>
        /// Ищет конец комментария в коде формулы
        /// </summary>
        /// <param name="position">Позиция в программном коде</param>
        /// <param name="znakA">Признак 1 конца комментария</param>
        /// <param name="znakB">Признак 2 конца комментария</param>
        /// <returns>Позиция конца комментария</returns>
        int FinalPhrase(int position, char znakA, char znakB)
        {
            char znakP = ' ';
            while (++position < formula.Length)
            {
                char znak = formula[position];
                if ((znakB == znak) && ((znakA == '\0') || (znakA == znakP)))
                {
                    break;
                }
                znakP = znak;
            }
            if (position == formula.Length)
                position--;
            return position;
        }

        /// <summary>
        /// Ищет конец строковой константы
        /// </summary>
        /// <param name="position">Позиция в программном коде кавычек</param>
        /// <returns>Позиция конца строковой константы</returns>
        int QuotePhrase(int position)
        {
            // A quote after a backslash is skipped. For "a\"b" starting at the first quote, the
            // end is the quote after b. With no closing quote the last index is returned.
            char znakP = ' ';
            while (++position < formula.Length)
            {
                char znak = formula[position];
                if ((znak == '"') && (znakP != '\\'))
                {
                    break;
                }
                znakP = znak;
            }
            if (position == formula.Length)
                position--;
            return position;
        }

        /// <summary>
        /// Выделение текста поиска
        /// </summary>
        /// <param name="canvas">Рабочая область Popup</param>
        void MarkFindRegion(Graphics canvas)
        {
            int column = 0, top = 5;
            // Uses the same origin (LEFT_GAP, 5), tab width and row height as OnPaint, so the
            // yellow boxes sit under the matching text painted over them afterwards. Every
            // occurrence is marked, overlapping ones included.
            for (int i = 0; i < formula.Length; i++)
            {
                char znak = formula[i];
                switch (znak)
                {
                    case '\t': column += 4; break;
                    case '\n': top += charHeight; column = 0; break;
                    default:
                        {
                            char f = Char.ToUpper(znak);
                            if ((f == toFind[0]) && formula.Substring(i).StartsWith(toFind, StringComparison.OrdinalIgnoreCase))
                            {
                                canvas.FillRectangle(Brushes.Yellow, LEFT_GAP + column * charWidth, top, toFind.Length * charWidth, charHeight);
                            }
                            column++;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Отрисовка подсказки
        /// </summary>
        /// <param name="e">Контекст отрисовки</param>
        protected override void OnPaint(PaintEventArgs e)
        {                        
            Graphics canvas = e.Graphics;
            canvas.FillRectangle(Brushes.White, 0, 0, Width, Height);

            canvas.DrawRectangle(Pens.Silver, 0, 0, Width - 1, Height - 1);

            if (toFind != null)
                MarkFindRegion(canvas);

            int top = 5;
            int left = 4;
            int start = 0;
            int start1 = 0;
            int finish = 0;
            int tab = 0;
            char key = '\0';
            // key holds the previous character of the pending run that begins at start. Each
            // recognised token sets start1, finish and a colour code. Pending text before start1
            // is drawn first, then the token, and scanning resumes after finish.
            for (int i = 0; i < formula.Length; i++)
            {
                int colorOut = -1;
                char symbol = formula[i];
                switch (symbol)
                {
                    case '/':
                        // A '/' right after a pending '/' starts a line comment one character
                        // back, running to the next '\r' or the end of the text.
                        if (key == '/')
                        {
                            start1 = i - 1;
                            finish = FinalPhrase(i, '\0', '\r');
                            colorOut = 4;
                        }
                        break;
                    case '*':
                        if (key == '/')
                        {
                            start1 = i - 1;
                            finish = FinalPhrase(i, '*', '/');
                            colorOut = 4;
                        }
                        break;
                    case '"':
                        start1 = i;
                        finish = QuotePhrase(i);
                        colorOut = 2;
                        break;
                    case '[':
                        start1 = i;
                        finish = FinalPhrase(i, '\0', ']');
                        colorOut = 5;
                        break;
                    // A tab adds three extra columns to the next advance, four in all, and then
                    // closes the pending run through this character, as a newline does.
                    case '\t':
                        if (symbol == '\t') {
                            tab += 3;
                        }
                        goto case '\n';
                    case '\n':
                        start1 = start;
                        finish = i;
                        colorOut = Char.IsLetter(key) ? 0 : 1;
                        break;
                }
                if (colorOut < 0)
                {
                    // At the last character, whatever is still pending is flushed in black.
                    if (i + 1 == formula.Length)
                    {
                        start1 = start;
                        finish = i;
                        colorOut = 0;
                    }
                    // A run ends where letters switch to non-letters or back. i steps back one so
                    // the current character is read again as the start of the next run. A run
                    // found in keyWords takes its colour, e.g. "new" gets code 2; otherwise letter
                    // runs are black and others dim gray.
                    if ((key != '\0') && ((Char.IsLetter(key)) != (Char.IsLetter(symbol))))
                    {
                        start1 = start;
                        finish = i = i - 1;
                        string keyWord = formula.Substring(start1, finish - start1 + 1);
                        if (!keyWords.TryGetValue(keyWord, out colorOut))
                        {
                            colorOut = Char.IsLetter(key) ? 0 : 1;
                        }
                    }
                }
                if (colorOut >= 0)
                {                    
                    if (start < start1)
                    {
                        canvas.DrawString(formula.Substring(start, start1 - start), Font, colorSyntax[Char.IsLetter(formula[start]) ? 0 : 1], left, top);
                        left += (start1 - start + tab) * charWidth;
                        tab = 0;
                    }
                    string phrase = formula.Substring(start1, finish - start1 + 1);
                    canvas.DrawString(phrase, colorOut == 7 ? fontBold : Font, colorSyntax[colorOut], left, top);
                    left += (phrase.Length + tab) * charWidth;
                    int topLevel = 0;
                    for (int k = 0; k < phrase.Length; k++)
                    {
                        if (phrase[k] == '\n')
                            topLevel++;
                    }
                    // A drawn piece containing newlines moves output to the start of a later line.
                    // Once top reaches the capped height, three small squares are drawn below the
                    // text to show it was cut, and painting stops.
                    if (topLevel > 0)
                    {
                        left = LEFT_GAP;
                        if ((top += topLevel * charHeight) >= lineHeight)
                        {
                            for (int t = 2; t < 5; t++)
                                canvas.FillRectangle(Brushes.Black, t * 4, lineHeight + 5, 2, 2);
                            break;
                        }
                    }
                    start = (i = finish) + 1;                    
                    tab = 0; key = '\0';
                }
                else
                    key = symbol;
            }
            base.OnPaint(e);
        }
    }
}

/*
 * Evaluates a text box's value for one rendered instance and keeps the formatted text and
 * alignment; it can also measure the height that text needs. The context's row and group position
 * are captured at construction. Re-evaluation through Recompute therefore yields the value of the
 * same row even after rendering has moved on. It also tracks the elements this text box toggles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CyraVex.DataEngine;
using CyraVex.Rdl.Engine;
using CyraVex.Rdl.Runtime;

namespace CyraVex.Rdl.Render
{
    /// <summary>
    /// A rendered text box: its value evaluated in the context it was rendered in, formatted by
    /// its style.
    /// </summary>
    public class TextElement : Element
    {
        string _text;
        Engine.Style.TextAlignEnum _textAlign;
        ActionElement _action;
        readonly Context _context;
        readonly int _row, _group;
        List<Element> _toggled;
        static Graphics measureGraphics;

        internal TextElement(Container parent, TextBox textBox, Context context) : base(parent, textBox)
        {
            _context = context;
            _row = context.RowIndex;
            _group = context.GroupIndex;
            Evaluate();
        }

        void Evaluate()
        {
            TextBox textBox = (TextBox)_reportElement;
            object value = null;
            if (textBox.ValueExpression != null && textBox.ValueExpression.Execute != null)
            {
                // The shared context is switched to this element's row and group only for the call
                // and then put back, so other elements still see the current position; catching
                // every exception ensures the restore runs.
                int row = _context.RowIndex, group = _context.GroupIndex;
                _context.RowIndex = _row; _context.GroupIndex = _group;
                try { value = textBox.ValueExpression.Execute(_context); }
                catch (Exception e) { value = "#Error"; textBox.Report.PrintErrorInfo(textBox, e.Message); }
                _context.RowIndex = row; _context.GroupIndex = group;
            }
            // Written to the shared TextBox definition, so it holds the value of whichever
            // instance evaluated last.
            textBox.Value = value;
            _text = textBox.FormatValue(value, _context);
            _textAlign = textBox.PrivateStyle.TextAlign(_context);
            if (_textAlign == Engine.Style.TextAlignEnum.General)
                _textAlign = IsNumber(value) ? Engine.Style.TextAlignEnum.Right : Engine.Style.TextAlignEnum.Left;
        }

        static bool IsNumber(object value)
        {
            return value is doubleType || value is decimalType || value is double || value is int || value is decimal || value is float || value is long || value is DateTime;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public Engine.Style.TextAlignEnum TextAlign
        {
            get { return _textAlign; }
        }

        public ActionElement Action
        {
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>The text box opens and closes other items (it is their ToggleItem).</summary>
        public bool IsToggle
        {
            get { return (Flag & ElementStatusEnum.IsToogle) != 0; }
        }

        internal void AddToggled(Element element)
        {
            if (_toggled == null) _toggled = new List<Element>();
            _toggled.Add(element);
        }

        public Element FirstToggleElement
        {
            // Null when nothing has been registered through AddToggled.
            get { return _toggled == null ? null : _toggled[0]; }
        }

        public Element LastToggleElement
        {
            get { return _toggled == null ? null : _toggled[_toggled.Count - 1]; }
        }

        /// <summary>Evaluates the text again (page numbers in headers and footers).</summary>
        public void Recompute()
        {
            Evaluate();
        }

        /// <summary>
        /// The height the text needs at the given width: the box's own height, or more when it
        /// can grow.
        /// </summary>
        public int RecalculateSize(int width)
        {
            TextBox textBox = (TextBox)_reportElement;
            TextStyle style = Style as TextStyle;
            // Fixed-size boxes, non-text styles and empty text keep the designed height.
            if (!textBox.CanGrow || style == null || string.IsNullOrEmpty(_text))
                return _height;
            if (measureGraphics == null)
            {
                // A 1×1 bitmap gives a surface to measure on; it is created once and shared by all
                // instances.
                measureGraphics = Graphics.FromImage(new Bitmap(1, 1));
                measureGraphics.PageUnit = GraphicsUnit.Point;
            }
            int textWidth = Math.Max(1, width - style.PaddingLeft - style.PaddingRight);
            SizeF size = measureGraphics.MeasureString(_text, style.GetWindowsFont(), textWidth);
            // Example: width 100 with padding 2 on each side wraps at 96 points; a measured height
            // of 25.3 becomes 26 + 2 + 2 = 30, and the result never falls below the box's own
            // height.
            int height = (int)Math.Ceiling(size.Height) + style.PaddingTop + style.PaddingBottom;
            return Math.Max(_height, height);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

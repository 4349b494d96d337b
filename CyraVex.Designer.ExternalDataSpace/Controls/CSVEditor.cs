/*
 * Turns a multiline text box into a CSV editor that reports which column the caret is in. When the
 * window gets the message held in TX_MOVECURETH, OnColumnChanged recomputes the column with
 * GetColumn. ColumnChanged fires only when that number differs from the last one reported, and
 * entering the control clears the remembered number.
 */
using System;
using System.Windows.Forms;

namespace CyraVex.Designer.ExternalDataSpace.Controls
{
    internal class CSVEditor : TextBox
    {
        internal delegate void ColumnChangedDelegate(object sender, int columnPosition);
        internal event ColumnChangedDelegate ColumnChanged;

        const int
            TX_MOVECURETH = 642,
            TX_MOVECURETV = 533;

        internal char Separator = ',';
        internal char QualificatorEnd, QualificatorStart;
        int lastColumnNumber = -1;

        public CSVEditor()
        {
            SetStyle(ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
            AcceptsTab = true;
            // Multiline without word wrap keeps one CSV record per text line, which GetColumn
            // needs because it only scans back to the previous '\n'.
            Multiline = true;
            WordWrap = false;            
            MaxLength = Int32.MaxValue;
            ScrollBars = ScrollBars.Both;            
            Font = new System.Drawing.Font("Courier", 10);
        }

        /// <summary>
        /// Returns the zero-based column of the caret by counting separators from the start of the
        /// caret's line up to the character before SelectionStart, skipping those inside a
        /// qualified value. A qualifier opens only at line start or right after a separator. With
        /// '"' as both qualifiers and the caret at the end of a,"b,c",d the result is 2, and with
        /// the caret at the very start of the text it is 0.
        /// </summary>
        int GetColumn()
        {
            int result = 0;
            string text = Text;
            int to = this.SelectionStart - 1;
            int i = to;
            for (; i >= 0; i--)
            {
                if (text[i] == '\n') { break; }
            }
            bool concat = false;            
            char ch, begin = Separator;
            while (++i <= to)
            {
                ch = text[i];
                if (concat)
                {
                    if (ch == QualificatorEnd) { concat = false; }
                }
                else
                {
                    if (ch == QualificatorStart && begin == Separator) { concat = true; }
                    if (ch == Separator) { result++; }
                }
                begin = ch;
            }
            return result;
        }

        private void OnColumnChanged()
        {
            var column = GetColumn();
            if (column != lastColumnNumber) {
                lastColumnNumber = column;
                if (ColumnChanged != null) {
                    ColumnChanged(this, column);
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                SelectAll();
                // Selects the whole text and keeps Ctrl+A from also producing a KeyPress.
                e.SuppressKeyPress = true;
            } 
            base.OnKeyDown(e);
        }
        
        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == TX_MOVECURETH)
            {
                // Runs before base.WndProc, so the column comes from the selection as it stood
                // before the message was processed.
                OnColumnChanged(); 
            }
            base.WndProc(ref msg);
        }

        protected override void OnEnter(EventArgs e)
        {
            lastColumnNumber = -1;
            base.OnEnter(e);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;

namespace CyraVex.Designer.ExternalDataSpace.Controls {

    /// <summary>
    /// SQL Editor Control with custom intellisense and colored syntaxs. 
    /// </summary>
    internal class SQLEditor : RichTextBox {

        #region win32 calling functions & constants

        // No user32 under Mono: the message goes to the control's own window procedure.
        private IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam) {
            Message m = Message.Create(hWnd, (int)Msg, (IntPtr)wParam, (IntPtr)lParam);
            WndProc(ref m);
            return m.Result;
        }

        // win32 messages
        const short WM_PAINT = 0x000F;
        const short BOOKMARKS = 127;
        const int DBL_CLICK = 0x0203;
        const int WM_KILLFOCUS = 0x0008;
        const int WM_MOUSE_WHEEL = 0x020A;
        const int WM_SIZE = 0x0005;
        const int WM_WINDOWSPOS = 0x0047;
        const int WM_CHAR = 0x0102;
        const int EM_HIDESELECTION = 0x043F;
        const int EM_MOVECURET = 0x204E;


        /// <summary>Custom Intelisense popup with ToolTip for macros and autolist functions</summary>
        SQLPopup workingPopup;


        /// <summary>Internal AutoComplete control - take data from SQLPopup.DataSource</summary>
        internal bool InternalAutoComplete = true;

        /// <summary>Flag if there was initialize external autocomplete from string</summary>
        bool autocompleteIsInitialized = false;

        // Control Paint State
        const int NORMAL_PAINTING = 0;
        const int EDIT_NO_PAINTING = 1;
        const int SHOWING_NO_PAINTING = 2;

        // ToolTips for macro position
        int toolTipPosition;

        #endregion // win32

        #region Properties & Init

        /// <summary>
        /// Create new instace of SQLEditor control.
        /// </summary>
        public SQLEditor() {
            // mono hax
            SetStyle(ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);

            // font
            base.Font = new Font("Courier New", 10, FontStyle.Regular);
            this.FontSize = 20;

            // Custom message sent before the first rebuild.
            SendMessage(Handle, 0x0452, 0, 0);
            this.LanguageOption = RichTextBoxLanguageOptions.ImeCancelComplete;
            this.workingPopup = new SQLPopup(this);

            workingAreaRight = 0;
            workingAreaBottom = 0;
            foreach (Screen s in Screen.AllScreens) {
                if (s.WorkingArea.Right > workingAreaRight) {
                    workingAreaRight = s.WorkingArea.Right;
                }
                if (s.WorkingArea.Bottom > workingAreaBottom) {
                    workingAreaBottom = s.WorkingArea.Bottom;
                }
            }
        }


        /// <summary>Internal property for set fome size. Force Colorize editor content.</summary>
        internal int FontSize {
            set {
                // set Fonts for segment of phrases
                BaseRTF = CORE_BASERTF + value + "\\cf0 ";
                // Assigning Text to itself raises TextChanged, which rebuilds the RTF with the new
                // base font size.
                base.Text = base.Text;
            }
        }

        // painting status
        int paint = NORMAL_PAINTING;

        /// <summary>Override WndProc for prevent some event.</summary>
        /// <param name="msg">Raw win32 message.</param>
        protected override void WndProc(ref Message msg) {
            // While a rebuild is in progress (paint is not normal), WM_PAINT is swallowed so that
            // replacing the Rtf does not flicker, and the message on 136 is dropped so that the
            // caret is not moved.
            if (paint == NORMAL_PAINTING) {
                switch (msg.Msg) {
                    case 0x020A: // WM_MOUSEWHEEL
                        // move selection in intellisense window 
                        if (workingPopup.Visible) {
                            // A positive wheel delta means scrolling up, which moves the popup
                            // selection up by one.
                            workingPopup.MoveSelection((int)msg.WParam > 0 ? -1 : 1);
                        } else {
                            base.WndProc(ref msg);
                        }
                        break;

                    case 0x0005: // WM_SIZE
                    case 0x0008: // WM_KILLFOCUS
                    case 0x0047: // WM_WINDOWSPOS
                        // Showing the popup moves the focus to it under Mono: that focus loss keeps it.
                        if (workingPopup != null && (msg.Msg != WM_KILLFOCUS || !workingPopup.IsHandleCreated || msg.WParam != workingPopup.Handle)) {
                            workingPopup.Visible = false;
                        }
                        // The popup is hidden on resize, focus loss or window move because its
                        // screen position would no longer match, and the message still goes to the
                        // base.
                        goto default;
                    case 0x0203: // WM_LBUTTONDBLCLK
                        // Underlined text marks a macro; a double-click runs it only when
                        // single-click activation is off, to avoid running it twice.
                        if (SelectionFont.Underline && !this.MacroOnClick) {
                            MacroDoubleClick();
                        } else {
                            base.WndProc(ref msg);
                        }
                        break;

                    default:
                        base.WndProc(ref msg);
                        break;
                }
            } else {
                switch (msg.Msg) {
                    case 0x000F: // WM_PAINT
                        msg.Result = IntPtr.Zero;
                        break;
                    case EM_MOVECURET: // disable RTF rebuilding on mouse click when set selectionstart
                        break;
                    default:
                        base.WndProc(ref msg);
                        break;
                }
            }
        }


        /// <summary>Internal access to base RTF string - use for Change fone size</summary>
        // No blank between the colour entries: Mono's RTF reader takes it for a malformed entry.
        const string CORE_BASERTF = @"{\rtf1\ansi\deff0{\colortbl ;\red0\green0\blue255;" +
            @"\red255\green0\blue0;\red255\green0\blue255;\red102\green102\blue102;" +
            @"\red165\green42\blue42;\red255\green140\blue0;\red0\green190\blue255;" +
            @"\red34\green140\blue34;\red148\green0\blue210;}" +
            @"\viewkind4\uc1\pard\lang1045\ul0\f0\fs";

        /// <summary>Dynamic base RTF string using for colorized blocks of text. </summary>
        // Example: {\rtf1\ansi\deff0{\colortbl ;\red0\green0\blue255;\red255\green0\blue0;\red255\green0\blue255;\red102\green102\blue102;\red165\green42\blue42;\red255\green140\blue0;\red0\green190\blue255;\red34\green140\blue34;\red148\green0\blue210;}
        // \viewkind4\uc1\pard\lang1045\ul0\f0\fs20\cf0 {}}
        string BaseRTF;

        #endregion // properties

        #region Setter/Getter

        /// <summary>Set text of SQLEditor. and re-coloring content. It's call when SQLEditor need redraw screen. </summary>
        /// <remarks>For use to update content of SQLEditor. Never call Text or Rtf property. 
        /// This can couse error because SQLEditor use custom Paint techniques</remarks>
        /// <param name="query">New SQL query.</param>
        internal void ShowQuery(string query) {

            if (workingPopup.Visible) workingPopup.Visible = false;

            // Painting is suppressed so that setting Rtf does not record an undo step or run
            // OnTextChanged's recolouring.
            paint = SHOWING_NO_PAINTING;
            SendMessage(this.Handle, EM_HIDESELECTION, 1, 0);

            // Loading a new query resets the undo ring so that its only entry is this query, with
            // the caret at 0.
            if (checkSyntax) {
                undoLowIndex = 0;
                undoUpperIndex = 0;
                undoIndex = 0;

                undoBuffor[undoIndex] = query;
                undoCursor[undoIndex] = 0;
            }

            // colorize - get only if query contain
            StringBuilder colored = ColorRTF(query);

            StringBuilder rtfText = new StringBuilder(BaseRTF);
            rtfText.Append(colored);
            base.Rtf = rtfText.ToString();
            
            base.Select(0, 0);
            base.ScrollToCaret();

            SendMessage(this.Handle, EM_HIDESELECTION, 0, 0);

            paint = NORMAL_PAINTING;
            ContentIsChanged = false;
        }


        /// <summary>Cause Undo operation - on history buffer of change code</summary>
        internal void Undo() {
            // Low equal to current means there is no older entry; upper equal to current means
            // there is no newer one.
            if (undoIndex != undoLowIndex) {
                undoIndex--;
                // The mask wraps the index inside the 128-slot ring, so 0 - 1 becomes 127.
                undoIndex &= 0x7F;
                MakeUndo();
            }
        }


        /// <summary>Cause Redo opreration - on history buffer of change code.</summary>
        internal void Redo() {
            if (undoIndex != undoUpperIndex) {
                undoIndex++;
                undoIndex &= 0x7F;
                MakeUndo();
            }
        }

        /// <summary>Replace code and trace </summary>
        void MakeUndo() {
            paint = EDIT_NO_PAINTING;
            SendMessage(this.Handle, EM_HIDESELECTION, 1, 0);

            StringBuilder colored = ColorRTF(undoBuffor[undoIndex]);
            StringBuilder rtfText = new StringBuilder(BaseRTF);
            rtfText.Append(colored);
            base.Rtf = rtfText.ToString();

            base.Select(undoCursor[undoIndex], 0);
            base.Focus();

            SendMessage(this.Handle, EM_HIDESELECTION, 0, 0);
            paint = NORMAL_PAINTING;
        }


        /// <summary>Use when you select something from autocomplete list. Replace recent word on position.</summary>
        /// <param name="newWord"></param>
        internal void ChangeWord(string newWord) {
            paint = EDIT_NO_PAINTING;
            SendMessage(this.Handle, EM_HIDESELECTION, 1, 0);

            if (this.InternalAutoComplete) {
                // Focus is moved away while the Rtf is replaced, then returned at 285.
                this.Parent.Focus(); // move focus out
            }

            StringBuilder sb = new StringBuilder(base.Text);
            int endPos = base.SelectionStart;
            int beginPos = endPos;
            int len = sb.Length;

            // Scans back to the start of the current word; brackets and angle brackets count as
            // part of it, so "[name]" and "<<m>>" are replaced as a whole.
            for(; beginPos > 0; beginPos--) {
                Char Cha = sb[beginPos - 1];
                if (!Char.IsLetterOrDigit(Cha) && (Cha != '_') && (Cha != '>') && (Cha != '<') && (Cha != ']') && (Cha != '[')) {
                    break;
                }
            }

            // The forward scan also replaces the rest of the word that lies to the right of the
            // caret.
            if (this.AutoCompleteForwardReplacement) {
                for(; endPos < len; endPos++) {
                    Char Cha = sb[endPos];
                    if (!Char.IsLetterOrDigit(Cha) && (Cha != '_') && (Cha != '>') && (Cha != '<') && (Cha != ']') && (Cha != '[')) {
                        break;
                    }
                }
            }

            sb.Remove(beginPos, endPos - beginPos);
            sb.Insert(beginPos, newWord);

            sb = ColorRTF(sb.ToString());

            StringBuilder rtfText = new StringBuilder(BaseRTF);
            rtfText.Append(sb);

            base.Rtf = rtfText.ToString();

            if (endPos >= 0) {
                base.Select(beginPos + newWord.Length, 0);
            }

            // not internal popup
            this.ShowAutoComplete(false);

            if (this.InternalAutoComplete) {
                this.Focus();
            }
            SendMessage(this.Handle, EM_HIDESELECTION, 0, 0);
            paint = NORMAL_PAINTING;
        }

        /// <summary>true if content is changed from page loaded/created, use to determine save dialog.</summary>
        internal bool ContentIsChanged;

        /// <summary>Override default Text chagned for store content modified flag, and Colorize editor content</summary>
        /// <param name="e">Event argument container.</param>
        protected override void OnTextChanged(EventArgs e) {
            // This guard ignores the TextChanged raised by the control's own Rtf rebuilds.
            if (paint != NORMAL_PAINTING) return;
            ContentIsChanged = true;

            if (!this.checkSyntax) return;

            paint = EDIT_NO_PAINTING;
            SendMessage(this.Handle, EM_HIDESELECTION, 1, 0);

            if (this.InternalAutoComplete) {
                this.Parent.Focus(); // move focus out
            }

            int position = this.SelectionStart;

            int len = this.SelectionLength;

            // Each edit takes the next ring slot and makes it the newest; if the ring is full, the
            // oldest entry is pushed forward and overwritten.
            undoIndex++;
            undoIndex &= 127;

            undoUpperIndex = undoIndex;
            if (undoIndex == undoLowIndex) {
                undoLowIndex++;
                undoLowIndex &= 127;
            }

            undoCursor[undoIndex] = position;
            undoBuffor[undoIndex] = Text;

            StringBuilder sb = ColorRTF(undoBuffor[undoIndex]);
            StringBuilder rtfText = new StringBuilder(BaseRTF);
            rtfText.Append(sb);

            base.Rtf = rtfText.ToString();

            if (position >= 0) {
                // The saved selection is restored because replacing the Rtf moves the caret to the
                // start.
                base.Select(position, len);
            }

            // show auto complete panel when it's possible
            ShowAutoComplete(false);

            // back focus to queryContent
            if (this.InternalAutoComplete) {
                this.Focus();
            }

            SendMessage(this.Handle, EM_HIDESELECTION, 0, 0);
            paint = NORMAL_PAINTING;
        }


        /// <summary>Enable or disable syntax hilighter </summary>
        internal bool CheckSyntax {
            set {
                this.checkSyntax = value;
                this.HideAutoComplete();
            }
        }

        #endregion // getter/setter

        #region Event Rised by base class

        /// <summary>Captute option for moving autocomplete popup by keyboard navigation</summary>
        /// <param name="keyData">Keys.</param>
        /// <returns>True if key is processed.</returns>
        protected override bool ProcessDialogKey(Keys keyData) {
            if (keyData == Keys.Escape) {
                workingPopup.Visible = false;
                // Escape only closes the popup; returning false leaves the key for normal
                // processing.
                return false;
            }
            return base.ProcessDialogKey(keyData);
        }


        /// <summary>Captute keydown action - to support faster write and move autocomplete</summary>
        /// <param name="e">Keyboard event.</param>
        protected override void OnKeyDown(KeyEventArgs e) {
            if (workingPopup.Visible && workingPopup.IsPopup) {
                switch (e.KeyCode) {
                    case Keys.Up:
                        workingPopup.MoveSelection(-1);
                        e.Handled = true;
                        return;
                    case Keys.Down:
                        workingPopup.MoveSelection(1);
                        e.Handled = true;
                        return;
                    case Keys.PageUp:
                        workingPopup.MoveSelection(-9);
                        e.Handled = true;
                        return;
                    case Keys.PageDown:
                        workingPopup.MoveSelection(9);
                        e.Handled = true;
                        return;
                    case Keys.Home:
                        // These large steps are meant to be clamped by the popup to the first or
                        // last entry.
                        workingPopup.MoveSelection(-2000000);
                        e.Handled = true;
                        return;
                    case Keys.End:
                        workingPopup.MoveSelection(2000000);
                        e.Handled = true;
                        return;
                    case Keys.Enter:
                        // Enter accepts the entry only when Ctrl is held or acceptance by Enter is
                        // enabled; otherwise it types a newline.
                        if (e.Control || this.EnterKeyAcceptKeyword) {
                            if (workingPopup.ApplyContext(false, e.Control)) {
                                e.Handled = true;
                                e.SuppressKeyPress = true;
                            }
                            workingPopup.Visible = false;
                        } else {
                            base.OnKeyDown(e);
                        }
                        return;
                    case Keys.Tab:
                        if (workingPopup.ApplyContext(false, false)) {
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                        }
                        workingPopup.Visible = false;
                        return;

                    // Moving the caret sideways leaves the word, so the popup closes and the key
                    // itself is not passed on.
                    case Keys.Left:
                    case Keys.Right:
                        workingPopup.Visible = false;
                        return;
                    default:
                        // enabled manual typing when popup visible and focus in queryContent - 
                        base.OnKeyDown(e);
                        return;
                }
            } else {
                if (e.Control) {
                    // show when no autocomplete visible
                    if (e.KeyCode == Keys.Space && this.checkSyntax) {
                        e.SuppressKeyPress = true;
                        e.Handled = true;
                        this.ShowAutoComplete(true);
                    } else if (e.KeyCode == Keys.Z) {
                        Undo();
                    } else if (e.KeyCode == Keys.Y) {
                        Redo();
                    }
                } else {
                    // enabled manual typing when popup visible and focus in queryContent - 
                    base.OnKeyDown(e);
                }
            }
        }

        #endregion // events

        #region periodContext, MouseDown/Move/Leave - macro tooltip, AutocompletePopup

        // undo history mask
        const int UNDO_LENGTH = 127;

        // for prevent incorrect colorizing and error in redraw -
        int undoIndex;
        int undoLowIndex;
        int undoUpperIndex;

        // undo history - max 128 steps
        string[] undoBuffor = new string[128];

        // where kursor was...
        int[] undoCursor = new int[128];


        /// <summary>Check if token is table name and campare to backview. If is match return table name.</summary>
        /// <param name="tableName">Table name extract from string</param>
        /// <returns>Table name if match, empty string if not find. </returns>
        string IsTable(string tableName) {
            var OP = workingPopup.DataSource;
            if (OP == null) return string.Empty;

            // "[dbo].[Orders]" becomes "Orders": the text after the last dot is taken, then the
            // brackets are stripped.
            if (tableName.Length > 3) { // match type [x].[y] 
                int dotPos = tableName.LastIndexOf('.'); // search backword
                if (dotPos > 0) {
                    tableName = tableName.Substring(dotPos + 1, tableName.Length - dotPos - 1);
                }

                if (tableName.Length > 2 && tableName[0] == '[' && tableName[tableName.Length - 1] == ']') {
                    tableName = tableName.Substring(1, tableName.Length - 2); // without []
                }
            }

            for(int i = 0; i < OP.Count; i++) {
                if ((OP.GetType(i) == AutoCompleteTypes.Tabele)
                    && string.Equals(tableName, OP.GetPhrase(i), StringComparison.OrdinalIgnoreCase)) {
                    return tableName;
                }
            }

            return string.Empty;
        }


        /// <summary>Check if option Colorize SQL is active and get Table name on expession "TABLE."</summary>
        /// <param name="position">Position of Period sign.</param>
        /// <returns>Find Table name or string.Empty</returns>
        string PeriodContext(int position) {
            // position points just after the period; after this step it is the period's index,
            // which is then made relative to its line.
            position--;
            int line = GetLineFromCharIndex(position);
            string txtLine = Lines[line];
            int xPos = position = position - GetFirstCharIndexFromLine(line);

            // test first original token
            while ((--position >= 0) && (txtLine[position] > ' ')); // do nothing in body
            string table = txtLine.Substring(position + 1, xPos - position - 1);

            if (table.Length > 0) {
                string temp = table;
                // If the token is not a table, it may be an alias; each whole-text occurrence from
                // index 2 on is checked against the word before it, skipping "AS", so "Orders o"
                // or "Orders AS o" resolves "o" to "Orders".
                if ((table = IsTable(table)) == string.Empty) {
                    // retest second or third token
                    var bigs = this.Text.Split(new char[] { ' ', '\n', '\r', '\t', ',', ')' }, StringSplitOptions.RemoveEmptyEntries);

                    for(int i = 2; i < bigs.Length; i++) {
                        if (string.Equals(temp, bigs[i], StringComparison.OrdinalIgnoreCase)) {
                            int prev = i - 1;
                            if(string.Equals(bigs[prev], "as", StringComparison.OrdinalIgnoreCase)) prev--;
                            if ((table = IsTable(bigs[prev])) != string.Empty) break;
                        }
                    }
                }
            }

            return table;
        }


        /// <summary>When mouse is donw and MacroOnClick is true, check if cursor is on macro position.</summary>
        /// <param name="e">Mouse event argument container.</param>
        protected override void OnMouseDown(MouseEventArgs e) {
            workingPopup.Hide();

            if (e.Button == MouseButtons.Left) {
                if (this.MacroOnClick) {
                    MacroDoubleClick();
                }
            }
        }

        
        /// <summary>Find macro between << and >> tags</summary>
        /// <param name="position"></param>
        /// <param name="text"></param>
        /// <param name="findRight"></param>
        /// <param name="findLeft"></param>
        /// <returns></returns>
        private bool FindMacro(int position, string text, out int findRight, out int findLeft) {
            // First searches right for the closing ">>", then back from there for "<<"; a newline
            // or either end of the text ends the search with no match.
            char before = text[findRight = findLeft = position];
            for(; ; ) {
                if (++findRight >= text.Length) return false;

                char Character = text[findRight];
                if (Character == '\n') return false; // prevent over multiline search

                if (Character == '>' && before == '>') break;
                before = Character;
            }

            before = text[findLeft = findRight];
            for(; ; ) {
                if (--findLeft < 0) return false;

                char Character = text[findLeft];
                if (Character == '\n') return false; // prevent over multiline search

                if (Character == '<' && before == '<') break;
                before = Character;
            }

            // The position has to fall inside the span found, or else the ">>" belongs to a later
            // macro.
            return position >= findLeft && position <= findRight;
        }


        /// <summary>Check if popup autocomplete is visible, else find macro and show tooltip</summary>
        /// <param name="e">Mouse event argument container.</param>
        protected override void OnMouseMove(MouseEventArgs e) {
            int position = GetCharIndexFromPosition(e.Location);
            if (position < 1) return;

            string text = this.Text;
            int findRight, findLeft;
            if (FindMacro(position, text, out findRight, out findLeft)) {
                if (toolTipPosition != findLeft && OnToolTip != null) {
                    // change cursor - only when macro
                    toolTipPosition = findLeft;
                    if (this.MacroOnClick && Cursor != Cursors.Hand) {
                        Cursor = Cursors.Hand;
                    }

                    // display tooltip
                    string hint = Text.Substring(findLeft + 2, findRight - findLeft - 3);
                    if (string.IsNullOrEmpty(hint = OnToolTip(hint))) {
                        hint = "...";
                    }

                    Point desktop = PointToScreen(GetPositionFromCharIndex(findLeft));

                    // The tooltip is shifted left so that it stays on the widest screen's working
                    // area; the extent was computed across all screens in the constructor.
                    if (desktop.X + workingPopup.Width > workingAreaRight) {
                        desktop.X = workingAreaRight - workingPopup.Width - 1;
                    }

                    workingPopup.ShowToolTip(hint, desktop.X, desktop.Y + 18);
                }
            } else {
                // disable ToolTipp when it was display - auto close
                toolTipPosition = -1;

                // hide tooltip when pop is not visble, and this is popup (prevent close autocomplete popup)
                if (!workingPopup.IsPopup && workingPopup.Visible) {
                    // set cursor - when was not macro
                    if (MacroOnClick && Cursor != Cursors.IBeam) {
                        Cursor = Cursors.IBeam;
                    }

                    workingPopup.Visible = false;
                }
            }
            base.OnMouseMove(e);
        }

        private int workingAreaRight = 0;

        private int workingAreaBottom = 0;


        /// <summary>Disable show tooltip because mouse is outsite of control.</summary>
        /// <param name="e">Empty event argument container.</param>
        protected override void OnMouseLeave(EventArgs e) {
            toolTipPosition = -1;
            if (workingPopup.Visible && !workingPopup.IsPopup) {
                workingPopup.Visible = false;
            }
        }


        /// <summary>SQLEditor is internal - make easy to avoid errors. If set MacroOnLeftClick, perform macro on tag click</summary>
        private void MacroDoubleClick() {
            if (SelectionFont.Underline) { // only if font has underline - mean macro
                if (this.MacroOnClick && Cursor != Cursors.IBeam) {
                    Cursor = Cursors.IBeam; // set default cursor when macro
                }

                // finding macro borders 
                int l = 0;

                int charPos = SelectionStart;        // only actual
                int LineNumber = GetLineFromCharIndex(charPos);
                string txtLine = Lines[LineNumber];
                charPos -= GetFirstCharIndexFromLine(LineNumber);

                for(; ; ) {
                    // Walks the macros on the line in order until one encloses the caret, or until
                    // the next "<<" lies past it.
                    l = txtLine.IndexOf("<<", l);
                    if (l < 0 || l > charPos) return;

                    // r points at the first '>' of ">>", so Substring(l + 2, r - l - 3) is the
                    // name; if ">>" is missing, IndexOf gives -1, r is 0, and the scan moves past
                    // this "<<".
                    int r = txtLine.IndexOf(">>", l) + 1;   // including first >
                    
                    if (r >= charPos) {
                        // macro send -
                        if (OnMacroDblClick != null) {
                            OnMacroDblClick.Invoke(txtLine.Substring(l + 2, r - l - 3));
                        }

                        return;
                    } else {
                        if (r == 0) l += 2; else l = r;
                    }
                }
            }
        }

        #endregion

        #region Internal IntelisenseList


        /// <summary>Autocompletition source of strings. Can be null.</summary>
        internal IntelisenseList AutoComplete {
            get {
                return workingPopup.DataSource;
            }
            set {
                workingPopup.DataSource = value;

                if (value == null) {
                    autocompleteIsInitialized = false;
                }
            }
        }


        /// <summary>Set focus to SQLEditor and show Autocomplete panel</summary>
        /// <param name="enforceShow">True is autocomplete is forcefull show</param>
        /// <param name="hintBegin">Position of first letter</param>
        private void PlaceAutoComplete(bool enforceShow, int hintBegin) {
            Point desktop = PointToScreen(GetPositionFromCharIndex(hintBegin));

            if (desktop.X > workingAreaRight) {
                desktop.X = PointToScreen(Location).X;
            }

            if (desktop.X + workingPopup.Width > workingAreaRight) {
                desktop.X = workingAreaRight - workingPopup.Width;
            }

            // 192 pixels is the popup height allowance; near the bottom edge the popup opens above
            // the line instead of 18 pixels below it.
            if (desktop.Y + 192 > workingAreaBottom) {
                desktop.Y = desktop.Y - 192; // to up
            } else {
                desktop.Y = desktop.Y + 18;
            }

            if (!workingPopup.IsPopup || !workingPopup.Visible) {
                // The initializer is called once until it reports success; clearing the data
                // source allows it to run again.
                if (!this.autocompleteIsInitialized && this.InitializeAutoComplete != null) {
                    this.autocompleteIsInitialized = this.InitializeAutoComplete(this);
                }

                workingPopup.ShowAutocomplete();

                if (enforceShow) {
                    // set focus to query content editor
                    this.Focus();
                }
            }

            // change position after display - it mean fix problem first show after switch
            if (workingPopup.Location != desktop) {
                workingPopup.Location = desktop;
            }
        }


        /// <summary>Show autocmplete popup box or hide them (dependent of case).</summary>
        /// <param name="enforceShow">true is autocomplete is forcefull show, false to only 
        /// update if visible was enabled if DoubleLineItems is not null. </param>
        private void ShowAutoComplete(bool enforceShow) {
            if (!this.InternalAutoComplete) { return; }

            int pos = SelectionStart;
            int hintBegin = pos;
            char delimmeterCHar = '\0';

            // Walks back over printable characters to the start of the word; stopping at a '.'
            // lets the context before the dot name a table.
            for(; hintBegin > 0 && ((delimmeterCHar = Text[hintBegin - 1]) > 32 && delimmeterCHar != '.'); hintBegin--) ; // do nothing

            int len = pos - hintBegin;
            string phrase = Text.Substring(hintBegin, len);
            string periodContext = delimmeterCHar == '.' && this.SQLColorCheck ? PeriodContext(hintBegin) : string.Empty;

            // make autocomplete
            if (phrase != string.Empty || periodContext != string.Empty || enforceShow) {
                workingPopup.FindPhrase(phrase, periodContext);
                PlaceAutoComplete(enforceShow, hintBegin);
            } else {
                workingPopup.Visible = false;                
            }
        }


        /// <summary>Hide internal Intellisence popup</summary>
        internal void HideAutoComplete() {
            workingPopup.Hide();
        }

        #endregion // DataSource


        #region Colorize inputText


        /// <summary>
        /// A buffer shared by calls to ColorRTF; only 41 entries are used.
        /// </summary>
        char[] phrase = new char[100]; // using when colorize SQl -

        /// <summary>Internal collection of SQL keywords for colorize</summary>
        internal string[] SQLKeyWords = new string[] {
            "SELECT","FROM","WHERE","DISTINCT","AND","OR","TOP","LIKE","IN","GROUP","ORDER","BY","HAVING",
            "Min","Max","Sum","Avg","Count","Convert","Month","Year","Left","Len","Lower","Upper","Right","RTrim","LTrim","Replace","Substring","Quarter","Day","AS",
            "int","varchar","char","datetime","decimal","float","numeric","real", "Str", "GetDate", "DatePart", "DateAdd", "DateDiff",
            "CASE","WHEN","END","THEN","ELSE","IS","NULL","NOT","INNER","OUTER","JOIN","ON",
            "DELETE", "TRUNCATE", "IsNull", "Cast", "REFRESH", "SourceData", "DestinationData","nolock"
        };

        /// <summary>Internal keyword's colors index. For colorize.</summary>
        internal int[] SQLColorsIndex = new int[] {
            1, 1, 1, 3,3,3,3,3,3, 1,1,1,1,
            7,7,7,7,7,8,6,6,9,9,9,9,9,9,9,9,9,6,6,
            1,5,5,5,5,5,5,5,5,8,6,6,6,6,8,8,8,8,8,
            3,3,3,1,1,1,1,2,2,8,8,
            1,2,2,3
        };

        /// <summary>Bookmarks for commentin parts of query on click.</summary>
        internal int[] Bookmarks = new int[128];

        /// <summary>Colorize bracketed names and period context of SQL.</summary>
        internal bool SQLColorCheck = true;

        /// <summary>Colorized task of inputText.Setter/Getter: Internal char for comment line.</summary>
        internal char InlineCommentChar = '-';

        /// <summary>Colorized task of inputText in natural string.Parse sqlquery - input string - method get char from input 
        /// string one by one and parse into extended RTF language. This method is fully non-destructive. 
        /// Parse macros (&lt;&lt;macro&gt;&gt;), quotes, inline and multi line comments.</summary>
        /// <param name="inputText">Parsed text</param>
        /// <returns>Colorized RTF content</returns>
        StringBuilder ColorRTF(string inputText) {
            int phraseLength = 0;
            // Mode values are distinct bits but only one is active at a time; a newline resets
            // every mode except 8, so a block comment is the only state that survives across
            // lines.
            int mode = 0; // 0 = nothing, 1 = macro <<, 2 = inline comment, 4 - quotes '.., 8 = multi comment /*..*/, 16 = brackets [..]
            char currentchar, lastchar = '\n';

            int bookmark = 0;
            int i, enumOpenParenthesis = 0;
            int entryWord = 0, innerWHERE = 0;

            int begin_bracket = 0, DivCorrect= 0, begin_quote = 0;

            bool reloadComma = false;

            StringBuilder outputRTF = new StringBuilder(inputText == null ? 0 : inputText.Length * 2);
            if (inputText == null) return outputRTF;

            int inputTextLength = inputText.Length;

            int caretPosition = this.SelectionStart;
            if (caretPosition > 0 && caretPosition < inputText.Length && inputText[caretPosition] == ',') {
                reloadComma = true;
            }

            // The loop runs one step past the end with a synthetic '\n', so a keyword, comment or
            // macro at the very end of the text is still closed and flushed.
            for(int inputTextPosition = 0; inputTextPosition <= inputTextLength; inputTextPosition++) {                
                currentchar = inputTextPosition < inputTextLength ? inputText[inputTextPosition] : '\n';

                // ------------ Parse Keyword
                if (mode == 0) {
                    if (currentchar >= 'A' && currentchar <= 'Z' || currentchar >= 'a' && currentchar <= 'z') {
                        // Letters beyond 41 are not stored, so a longer word keeps its count at 41
                        // and can never match any keyword.
                        if (phraseLength <= 40) {
                            phrase[phraseLength++] = currentchar;
                        }
                    } else {
                        switch (currentchar) {
                            case '<':
                                if (lastchar == currentchar) {
                                    // The first '<' has already been appended, so the colour and
                                    // underline tags go just before it so that both brackets are
                                    // coloured.
                                    outputRTF.Insert(outputRTF.Length - 1, @"\cf1\ul");
                                    mode = 1;
                                }
                                break;
                            case '\'':
                                outputRTF.Append(@"\cf4");
                                begin_quote = inputTextPosition;
                                mode = 4;
                                break;
                            case '*':
                                if (lastchar == '/') {
                                    outputRTF.Insert(outputRTF.Length - 1, @"\cf4");
                                    mode = 8;
                                }
                                break;
                            case '[':
                                begin_bracket = inputTextPosition;
                                DivCorrect = outputRTF.Length;
                                mode = 16;
                                break;
                            default:
                                if (InlineCommentChar == currentchar && lastchar == currentchar) {
                                    outputRTF.Insert(outputRTF.Length - 1, @"\cf4");
                                    mode = 2;
                                } else {
                                    if (phraseLength > 1) {
                                        for(int isqk = 0; isqk < SQLKeyWords.Length; isqk++) {
                                            string key = SQLKeyWords[isqk];

                                            if (key.Length == phraseLength) {
                                                for(i = 0; i < phraseLength; i++) {
                                                    // Letters differ from their other case only in bit
                                                    // 0x20, so a difference of 0 or 0x20 counts as
                                                    // equal; "select" matches "SELECT" (difference 32),
                                                    // while "Select" against "SELECX" stops at the last
                                                    // letter.
                                                    int result = key[i] - phrase[i];
                                                    if (result < 0) result = -result;
                                                    if ((result & ~0x20) != 0) break;
                                                }

                                                if (i == phraseLength) { // match with the list
                                                    // Only the first top-level WHERE that follows a
                                                    // top-level FROM is recorded.
                                                    if (key == "WHERE" && enumOpenParenthesis == 0 && entryWord != 0 && innerWHERE == 0) {
                                                        innerWHERE = inputTextPosition - phraseLength;
                                                    }

                                                    // The phrase letters are already in the output, so
                                                    // the colour tag goes in front of the last
                                                    // phraseLength characters; this only holds because
                                                    // keyword letters are plain ASCII and are never
                                                    // escaped.
                                                    outputRTF.Insert(outputRTF.Length - phraseLength, @"\cf" + SQLColorsIndex[isqk]);
                                                    outputRTF.Append(@"\cf0 ");

                                                    if (key == "FROM" && enumOpenParenthesis == 0 && entryWord == 0) {
                                                        entryWord = inputTextPosition;
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    switch (currentchar) {
                                        case ',':
                                            if (enumOpenParenthesis == 0 && entryWord == 0) {
                                                // Only commas at the top level before the first FROM
                                                // are recorded; the index stops at 127, so any later
                                                // commas overwrite the last slot.
                                                Bookmarks[bookmark] = inputTextPosition;
                                                if (bookmark < 127) bookmark++;
                                            }
                                            break;
                                        case '(':
                                            // parenthesis enumerations are not colorized
                                            enumOpenParenthesis++;
                                            break;
                                        case ')':
                                            enumOpenParenthesis--;
                                            break;
                                    }
                                }
                                break;
                        }

                        phraseLength = 0;
                    }
                }

                
                // ------------ Parse internals
                if (currentchar > 127) {
                    outputRTF.Append(@"\u" + Convert.ToUInt32(currentchar) + '?');
                } else {
                    switch (currentchar) {
                        case '\n':
                            // The line's colour is reset for every mode except a block comment,
                            // which keeps its colour onto the next line.
                            if ((mode & ~8) != 0) {
                                outputRTF.Append(@"\cf0");       // comment line
                                if (mode == 1) {
                                    outputRTF.Append(@"\ul0");
                                }
                            }
                            outputRTF.Append(@"\par ");

                            phraseLength = 0;
                            if (mode != 8) mode = 0;
                            break;       // not comment multi line

                        case '{':
                        case '}':
                        case '\\':
                            // Braces and backslashes are RTF control characters and have to be
                            // escaped with a backslash before they are emitted as text.
                            outputRTF.Append('\\');       // fill commands
                            goto default;
                        
                        default:
                            outputRTF.Append(currentchar);
                            break;
                    }
                }


                // ------------ Comment - show hide
                if (mode != 0) {
                    switch (mode) {
                        case 1:     // comment quotes <macro>
                            if (currentchar == '>' && currentchar == lastchar) {
                                outputRTF.Append(@"\cf0\ul0 ");
                                mode = 0;
                            }
                            break;

                        case 4: // quotes ''
                            if (currentchar == '\'' && inputTextPosition != begin_quote) {
                                outputRTF.Append(@"\cf0 ");
                                mode = 0;
                            }
                            break;

                        case 8:     // comment multi line: /* .. */
                            if (currentchar == '/' && lastchar == '*') {
                                outputRTF.Append(@"\cf0 ");
                                mode = 0;
                            }
                            break;

                        case 16:
                            if (currentchar == ']') {
                                if (this.SQLColorCheck) {
                                    string insert = inputText.Substring(begin_bracket, inputTextPosition - begin_bracket + 1);
                                    string before = (this.workingPopup.DataSource == null) || this.workingPopup.DataSource.Find(insert) >= 0 ? @"\cf1 " : @"\ulwave\cf2 ";
                                    // The tags are inserted only after ']' is seen, at the
                                    // position saved when '[' was read; the +1 places them after
                                    // the '[' that was already written.
                                    outputRTF.Insert(DivCorrect + 1, before);
                                    // A 4-character prefix means the "\cf1 " branch was taken, so
                                    // only the colour needs closing, not the wave underline.
                                    outputRTF.Insert(outputRTF.Length - 1, before.Length == 4 ? @"\cf0" : @"\ulwave0\cf0");
                                }
                                mode = 0;
                            }
                            break;
                    }
                }

                lastchar = currentchar;
            }

            // Finish document
            outputRTF.Append('}');

            // Check bookmark
            if (bookmark >= 127) bookmark = 126;
            
            // The second-to-last slot is reserved so that the two terminators always fit; 1000000
            // stands for "no FROM found".
            Bookmarks[bookmark++] = entryWord == 0 ? 1000000 : entryWord - 4; // for Close worke like previews version. For best view set BARBG: -4
            Bookmarks[bookmark] = 1000000;

            // When the caret sits on a comma, selection-changed handlers are raised with painting
            // briefly set to normal so that they are not suppressed.
            if (reloadComma) {
                int save = this.paint;
                this.paint = NORMAL_PAINTING;
                this.OnSelectionChanged(null);
                this.paint = save;
            }

            return outputRTF;
        }

        #endregion

        #region SupportDispose

        /// <summary>Requested Dispose current control instance, for prevent memory leak</summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (workingPopup != null) {
                    workingPopup.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Colorider event

        // base RTF before SQL....           
        internal event MacroDblClickDelegate OnMacroDblClick;
        /// <summary>
        /// The tooltip handler returns the text for a macro name; a null or empty result is shown
        /// as "...".
        /// </summary>
        internal event ToolTipDelegate OnToolTip;
        internal event InitializeAutocompleteDelegate InitializeAutoComplete;

        /// <summary>Attribute - It set after creating of control (time 0 -> after dialog is loaded)</summary>
        private bool MacroOnClick = true;

        private bool AutoCompleteForwardReplacement = true;
        private bool EnterKeyAcceptKeyword = true;
        private bool checkSyntax = true;
        
        #endregion
    }
}

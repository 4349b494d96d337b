/*
 * A find-and-replace dialog for a TextEditorControl. Every match of the search box text is
 * highlighted in yellow as the user types. The user can step through matches from the caret and
 * replace the current match or all matches. The fields textToFind, textToReplace and caseSensitive
 * are kept in step by change handlers and read by every search. FindNext and ReplaceSelection work
 * through the editor's caret and selection: FindNext selects a match and leaves the caret after
 * it, and ReplaceSelection acts only on a selection equal to the search text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using CyraVex.ApplicationSettings;
using CyraVex.Resources;
using DalnoVo.Controls;

namespace CyraVex.Controls.ExpressionEditor
{
    /// <summary>
    /// Both panels sit at the same spot under the tab strip, and only one is visible at a time. The
    /// find text box and case checkbox stay visible under either tab.
    /// </summary>
    public class FindReplaceDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The editor that is searched, highlighted and edited. Handlers dereference it without a
        /// null check, so it must be set before any of them run.
        /// </summary>
        TextEditorControl textEditor;
        private TabPageControl tabPageControl;
        private Panel panelFind;
        private Panel panelReplace;
        private Label lblReplaceTo;
        private TextBox tbReplaceTo;
        private Button btnFindNext;
        private Button btnReplace;
        private Button btnReplaceAll;
        private Button btnFind;
        private TextBox tbFindThis;
        private Label lblFindThis;
        /// <summary>
        /// Mirrors tbFindThis.Text and is updated by its TextChanged handler. It stays null until
        /// that handler first runs, which the Replace buttons check for.
        /// </summary>
        string textToFind;
        /// <summary>
        /// Mirrors tbReplaceTo.Text and stays null until that box is first edited, which
        /// ReplaceSelection treats as an empty replacement.
        /// </summary>
        string textToReplace;
        /// <summary>
        /// Selects Ordinal when true and OrdinalIgnoreCase when false for highlighting, FindNext
        /// and the selection check in ReplaceSelection.
        /// </summary>
        bool caseSensitive;
        /// <summary>
        /// A localized format string whose {0} receives the Replace All count.
        /// </summary>
        string txtReplaceCountMessage;
        private CheckBox chbCaseSensitive;
        private IContainer components;

        /// <summary>
        /// replaceDialog picks the starting tab, and CanReplace false makes the Replace tab
        /// unusable. The editor's ParentForm is read for placement, so the editor must already be
        /// on a form.
        /// </summary>
        public FindReplaceDialog(string aTextToFind, 
            bool replaceDialog, TextEditorControl aTextEditor, bool CanReplace)
        {
            InitializeComponent();
            tbFindThis.KeyDown += new KeyEventHandler(tbFindThis_KeyDown);

            Form parentForm = aTextEditor.ParentForm;
            int x = parentForm.Right - 14;
            // When the editor's window top is at or above the screen top, the dialog's Y becomes
            // its own title-bar and border height (Height minus ClientSize.Height) instead of that
            // top. X overlaps the editor's right edge by 14 pixels.
            Point frmPoint = new Point(x, parentForm.Top <= 0 ? Height - ClientSize.Height : parentForm.Top);
            // The first screen whose bounds contain the dialog's top-left corner decides the
            // right-edge check.
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.Bounds.Contains(frmPoint))
                {
                    // If the dialog would run past the right edge of the screen holding its
                    // corner, its right edge is aligned with the editor's instead. If no screen
                    // contains the point, the position is kept as computed.
                    if (!s.Bounds.Contains(x + Width, frmPoint.Y))
                    {
                        frmPoint = new Point(parentForm.Right - Width, frmPoint.Y);
                    }
                    break;
                 }
            }
            Location = frmPoint;
            // Must be set before tbFindThis.Text below, because that assignment raises
            // TextChanged, which reads textEditor to highlight matches.
            textEditor = aTextEditor;
            textToFind = aTextToFind;
            caseSensitive = false;
            loadTextResources();
            tbFindThis.Text = textToFind;
            // Index 1 is the Replace tab and index 0 is Find. Both exist only after
            // loadTextResources has run.
            tabPageControl.ActiveTab = tabPageControl.Tabs[replaceDialog ? 1 : 0];
            // The tab stays in the strip but is disabled, and tabPageControl_OnSelectedTab sends
            // any click on it back to Find.
            if(!CanReplace)
                tabPageControl.Tabs[1].Enabled = false;
        }

        /// <summary>
        /// Enter in the find box searches forward from the caret instead of closing the dialog.
        /// </summary>
        void tbFindThis_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
                FindNext();
        }

        /// <summary>
        /// Lets the owner reuse an open dialog with new search text. The assignment re-runs
        /// highlighting through TextChanged.
        /// </summary>
        internal void SetText(string aTextToFind)
        {
            tbFindThis.Text = aTextToFind;
            tbFindThis.Focus();
        }

        /// <summary>
        /// Raised by the tab strip on selection, and also when the constructor sets ActiveTab. Tab
        /// identity is checked by comparison with index 0.
        /// </summary>
        void tabPageControl_OnSelectedTab(TabPageItem tab)
        {
            // A disabled Replace tab can still be clicked, so selection falls back to the Find
            // tab.
            if (!tab.Enabled)
            {
                tabPageControl.ActiveTab = tabPageControl.Tabs[0];
                return;
            }
            if (tab == tabPageControl.Tabs[0])
            {
                panelFind.Visible = true;
                panelReplace.Visible = false;
                tbFindThis.Focus();
            }
            else
            {
                panelReplace.Visible = true;
                panelFind.Visible = false;
            }
        }

        void btnFind_Click(object sender, EventArgs e)
        {
            FindNext();
        }

        /// <summary>
        /// Rebuilds all highlights from the whole document text on each edit of the search box. For
        /// example, with case ignored, "ab" in "xAbab" is marked at offsets 1 and 3.
        /// </summary>
        void tbFindThis_TextChanged(object sender, EventArgs e)
        {
            textToFind = tbFindThis.Text;
            string content = textEditor.Document.TextContent;
            MarkerStrategy makerStrategy = textEditor.Document.MarkerStrategy;
            // Every marker in the document is cleared, not only earlier search highlights, before
            // the current matches are marked again.
            makerStrategy.RemoveAll(delegate(TextMarker x) { return true; });
            // An empty search text leaves the editor with no markers at all.
            if (textToFind.Length > 0)
            {
                StringComparison comparison = caseSensitive ?
                StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                int offset = 0;
                while ((offset = content.IndexOf(textToFind, offset, comparison)) >= 0)
                {
                    makerStrategy.AddMarker(new TextMarker(offset, textToFind.Length, TextMarkerType.SolidBlock, Color.Yellow));
                    // Skipping past the whole match keeps highlights from overlapping. For
                    // example, "aa" in "aaaa" is marked at offsets 0 and 2 only.
                    offset += textToFind.Length;
                }
            }
            textEditor.Refresh();
        }

        void btnFindNext_Click(object sender, EventArgs e)
        {
            FindNext();
        }
        /// <summary>
        /// Replaces the selected match, if it is one, then selects the next match. Repeated clicks
        /// therefore walk forward through the document.
        /// </summary>
        void btnReplace_Click(object sender, EventArgs e)
        {
            if (textToFind == null || textToFind.Length < 1)
                return;
            ReplaceSelection();
            FindNext();
        }

        /// <summary>
        /// The loop ends when FindNext misses. That miss also returns the caret to the document
        /// start.
        /// </summary>
        void btnReplaceAll_Click(object sender, EventArgs e)
        {
            if (textToFind == null || textToFind.Length < 1)
                return;
            // Replace All always starts from the document start, whatever the caret position.
            textEditor.ActiveTextAreaControl.Caret.Position = textEditor.Document.OffsetToPosition(0);
            int replaceCount = 0;
            // Each hit leaves the match selected with the caret at its end, so the next search
            // continues after it.
            while(FindNext())
            {
                ReplaceSelection();
                replaceCount++;
            }
            // The dialog's own title is used as the message box caption, for example with the
            // count 3 filling {0}.
            MessageBox.Show(string.Format(txtReplaceCountMessage, replaceCount), this.Text);
        }

        /// <summary>
        /// Wired to the form and to each button and the replace box, so Escape works whichever
        /// control has focus.
        /// </summary>
        void Escape_KeyDown(object sender, KeyEventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally.
            if(e.KeyData == Keys.Escape)
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Used for the replace box, where Enter searches for the next match rather than replacing.
        /// </summary>
        void FindEnter_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
                FindNext();
        }

        void tbReplaceTo_TextChanged(object sender, EventArgs e)
        {
            textToReplace = tbReplaceTo.Text;
        }

        void chbCaseSensitive_CheckStateChanged(object sender, EventArgs e)
        {
            caseSensitive = chbCaseSensitive.Checked;
            // Re-runs highlighting under the new case rule. The handler ignores its sender and
            // event arguments, so nulls are passed.
            tbFindThis_TextChanged(null, null);
        }

        /// <summary>
        /// Each string is looked up by key from this assembly's resources. The two tabs are added
        /// in order, which gives Find index 0 and Replace index 1, the indices used elsewhere.
        /// </summary>
        void loadTextResources()
        {
            this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.FindReplaceDialog");
            tabPageControl.Tabs.Add(new TabPageItem(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find"), "0", null));
            tabPageControl.Tabs.Add(new TabPageItem(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace"), "1", null));
            lblFindThis.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.FindThis");
            lblReplaceTo.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ReplaceTo");
            chbCaseSensitive.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.CaseSensitive");
            btnFindNext.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.FindNext");
            btnReplace.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace");
            btnReplaceAll.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ReplaceAll");
            btnFind.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find");
            txtReplaceCountMessage = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replaced {0} times");
        }

        #region Tools
        /// <summary>
        /// Places the caret at endOffset, then selects offset to endOffset. An end past the
        /// document is pulled back to the last index: with length 10, an endOffset of 12 becomes 9.
        /// </summary>
        static void SelectText(TextEditorControl textArea, int offset, int endOffset)
        {
            TextAreaControl textAreaControl = textArea.ActiveTextAreaControl;
            IDocument document = textAreaControl.Document;
            int textLength = document.TextLength;
            if (textLength < endOffset)
            {
                endOffset = textLength - 1;
            }
            textAreaControl.Caret.Position = document.OffsetToPosition(endOffset);
            textAreaControl.TextArea.SelectionManager.ClearSelection();
            textAreaControl.TextArea.SelectionManager.SetSelection(new DefaultSelection(document, document.OffsetToPosition(offset), document.OffsetToPosition(endOffset)));
        }

        /// <summary>
        /// Returns true and selects the first match at or after the caret. For example, with "bc"
        /// in "abcabc" and the caret at 0, it selects 1 to 3, then 4 to 6, then misses from 6 and
        /// returns false.
        /// </summary>
        bool FindNext()
        {
            // The search starts at the caret. After a hit, SelectText leaves the caret at the
            // match end, so repeated calls step forward.
            int offset = textEditor.ActiveTextAreaControl.Caret.Offset;
            IDocument document = textEditor.ActiveTextAreaControl.TextArea.Document;
            string content = document.TextContent;

            StringComparison comparison = caseSensitive ?
                StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int index = content.IndexOf(textToFind, offset, comparison);

            // Holds the search text length, used to compute the match end.
            int searchStringStart = textToFind.Length;
            // Math.Max turns a miss of -1 into 0, and Math.Min keeps both offsets within the
            // document length.
            int startOffset = Math.Min(document.TextLength, Math.Max(0, index));
            int endOffset = Math.Min(document.TextLength, startOffset + searchStringStart);

            // On a miss, the index is -1, so start and end both clamp to 0. Selection collapses
            // there and the caret moves to the document start, so the next call searches from the
            // top again.
            if (index == -1)
                endOffset = startOffset;

            SelectText(textEditor, startOffset, endOffset);
            if (index == -1)
                return false;
            return true;
        }

        /// <summary>
        /// Uses the selection left by FindNext as the target. The replacement is inserted first,
        /// then the selected text is removed.
        /// </summary>
        void ReplaceSelection()
        {
            TextArea textArea = textEditor.ActiveTextAreaControl.TextArea;
            StringComparison comparison = caseSensitive ?
                StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            // Replacement happens only when the current selection equals the search text under the
            // same case rule. After the user moves the selection, Replace only moves to the next
            // match.
            if (string.Equals(textArea.SelectionManager.SelectedText, textToFind, comparison))
            {
                // A null or empty replacement deletes the match without inserting anything.
                if (textToReplace != null && textToReplace.Length > 0)
                {
                    textArea.InsertString(textToReplace);
                }
                // Runs whenever the selection matched, whether or not anything was inserted.
                textArea.SelectionManager.RemoveSelectedText();
            }
        }
        #endregion
 

        /// <summary>
        ///	Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Container-owned components are released only on an explicit dispose, not from a
            // finalizer, before the base form releases its own handles.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        ///	Required method for Designer support - do not modify
        ///	the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabPageControl = new DalnoVo.Controls.TabPageControl();
            this.panelFind = new System.Windows.Forms.Panel();
            this.btnFind = new System.Windows.Forms.Button();
            this.panelReplace = new System.Windows.Forms.Panel();
            this.lblReplaceTo = new System.Windows.Forms.Label();
            this.tbReplaceTo = new System.Windows.Forms.TextBox();
            this.btnFindNext = new System.Windows.Forms.Button();
            this.btnReplace = new System.Windows.Forms.Button();
            this.btnReplaceAll = new System.Windows.Forms.Button();
            this.tbFindThis = new System.Windows.Forms.TextBox();
            this.lblFindThis = new System.Windows.Forms.Label();
            this.chbCaseSensitive = new System.Windows.Forms.CheckBox();
            this.panelFind.SuspendLayout();
            this.panelReplace.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageControl
            // 
            this.tabPageControl.ActiveColor = System.Drawing.Color.Orange;
            this.tabPageControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabPageControl.DoubleBuffer = false;
            this.tabPageControl.EnforceClosingPage = false;
            this.tabPageControl.Location = new System.Drawing.Point(0, 0);
            this.tabPageControl.MaximumSize = new System.Drawing.Size(2048, 21);
            this.tabPageControl.MinimumSize = new System.Drawing.Size(0, 21);
            this.tabPageControl.Name = "tabPageControl";
            this.tabPageControl.RotateTab = false;
            this.tabPageControl.ShadowColor = System.Drawing.SystemColors.ButtonFace;
            this.tabPageControl.ShowCloseButton = false;
            this.tabPageControl.ShowCloseButtonOnPages = false;
            this.tabPageControl.ShowNavigateButton = false;
            this.tabPageControl.Size = new System.Drawing.Size(411, 21);
            this.tabPageControl.SwapTabsUsingMouse = false;
            this.tabPageControl.TabHeight = 20;
            this.tabPageControl.TabIndex = 0;
            this.tabPageControl.TabStop = false;
            this.tabPageControl.TabVerticalGap = 8;
            this.tabPageControl.Text = "tabPageControl1";
            this.tabPageControl.OnSelectedTab += new DalnoVo.Controls.TabPageControl.SelectionTabDelegate(this.tabPageControl_OnSelectedTab);
            // 
            // panelFind
            // 
            this.panelFind.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelFind.Controls.Add(this.btnFind);
            this.panelFind.Location = new System.Drawing.Point(0, 90);
            this.panelFind.Name = "panelFind";
            this.panelFind.Size = new System.Drawing.Size(411, 104);
            this.panelFind.TabIndex = 4;
            // 
            // btnFind
            // 
            this.btnFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFind.Location = new System.Drawing.Point(304, 61);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(95, 23);
            this.btnFind.TabIndex = 0;
            this.btnFind.Text = "Find";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            this.btnFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Escape_KeyDown);
            // 
            // panelReplace
            // 
            this.panelReplace.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelReplace.Controls.Add(this.lblReplaceTo);
            this.panelReplace.Controls.Add(this.tbReplaceTo);
            this.panelReplace.Controls.Add(this.btnFindNext);
            this.panelReplace.Controls.Add(this.btnReplace);
            this.panelReplace.Controls.Add(this.btnReplaceAll);
            this.panelReplace.Location = new System.Drawing.Point(0, 90);
            this.panelReplace.Name = "panelReplace";
            this.panelReplace.Size = new System.Drawing.Size(411, 104);
            this.panelReplace.TabIndex = 5;
            this.panelReplace.Visible = false;
            // 
            // lblReplaceTo
            // 
            this.lblReplaceTo.AutoSize = true;
            this.lblReplaceTo.Location = new System.Drawing.Point(12, 3);
            this.lblReplaceTo.Name = "lblReplaceTo";
            this.lblReplaceTo.Size = new System.Drawing.Size(63, 13);
            this.lblReplaceTo.TabIndex = 0;
            this.lblReplaceTo.Text = "ReplaceTo:";
            // 
            // tbReplaceTo
            // 
            this.tbReplaceTo.Location = new System.Drawing.Point(12, 19);
            this.tbReplaceTo.Name = "tbReplaceTo";
            this.tbReplaceTo.Size = new System.Drawing.Size(387, 20);
            this.tbReplaceTo.TabIndex = 1;
            this.tbReplaceTo.TextChanged += new System.EventHandler(this.tbReplaceTo_TextChanged);
            this.tbReplaceTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Escape_KeyDown);
            this.tbReplaceTo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FindEnter_KeyPress);
            // 
            // btnFindNext
            // 
            this.btnFindNext.Location = new System.Drawing.Point(142, 61);
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Size = new System.Drawing.Size(75, 23);
            this.btnFindNext.TabIndex = 2;
            this.btnFindNext.Text = "Find Next";
            this.btnFindNext.UseVisualStyleBackColor = true;
            this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            this.btnFindNext.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Escape_KeyDown);
            // 
            // btnReplace
            // 
            this.btnReplace.Location = new System.Drawing.Point(223, 61);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new System.Drawing.Size(75, 23);
            this.btnReplace.TabIndex = 3;
            this.btnReplace.Text = "Replace";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
            this.btnReplace.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Escape_KeyDown);
            // 
            // btnReplaceAll
            // 
            this.btnReplaceAll.Location = new System.Drawing.Point(304, 61);
            this.btnReplaceAll.Name = "btnReplaceAll";
            this.btnReplaceAll.Size = new System.Drawing.Size(95, 23);
            this.btnReplaceAll.TabIndex = 4;
            this.btnReplaceAll.Text = "Replace All";
            this.btnReplaceAll.UseVisualStyleBackColor = true;
            this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
            this.btnReplaceAll.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Escape_KeyDown);
            // 
            // tbFindThis
            // 
            this.tbFindThis.Location = new System.Drawing.Point(12, 46);
            this.tbFindThis.Name = "tbFindThis";
            this.tbFindThis.Size = new System.Drawing.Size(387, 20);
            this.tbFindThis.TabIndex = 2;
            this.tbFindThis.TextChanged += new System.EventHandler(this.tbFindThis_TextChanged);
            // 
            // lblFindThis
            // 
            this.lblFindThis.AutoSize = true;
            this.lblFindThis.Location = new System.Drawing.Point(10, 30);
            this.lblFindThis.Name = "lblFindThis";
            this.lblFindThis.Size = new System.Drawing.Size(49, 13);
            this.lblFindThis.TabIndex = 1;
            this.lblFindThis.Text = "Find this:";
            // 
            // chbCaseSensitive
            // 
            this.chbCaseSensitive.AutoSize = true;
            this.chbCaseSensitive.Location = new System.Drawing.Point(14, 72);
            this.chbCaseSensitive.Name = "chbCaseSensitive";
            this.chbCaseSensitive.Size = new System.Drawing.Size(93, 17);
            this.chbCaseSensitive.TabIndex = 3;
            this.chbCaseSensitive.Text = "CaseSensitive";
            this.chbCaseSensitive.UseVisualStyleBackColor = true;
            this.chbCaseSensitive.CheckStateChanged += new System.EventHandler(this.chbCaseSensitive_CheckStateChanged);
            // 
            // FindReplaceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(411, 195);
            this.Controls.Add(this.tabPageControl);
            this.Controls.Add(this.lblFindThis);
            this.Controls.Add(this.tbFindThis);
            this.Controls.Add(this.chbCaseSensitive);
            this.Controls.Add(this.panelFind);
            this.Controls.Add(this.panelReplace);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Location = new System.Drawing.Point(800, 80);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindReplaceDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FindReplaceDialog";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Escape_KeyDown);
            this.panelFind.ResumeLayout(false);
            this.panelReplace.ResumeLayout(false);
            this.panelReplace.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

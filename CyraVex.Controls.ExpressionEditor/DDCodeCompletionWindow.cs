/*
 * Popup completion window attached to a text editor. It takes entries from a provider, hosts a
 * DDCodeCompletionListView with a scrollbar when needed, and shows a declaration view for the
 * selected entry. The text between startOffset and the caret is the typed prefix: every caret move
 * filters the list by it, and the window closes when the caret goes before startOffset or the
 * prefix contains whitespace. Inserting removes the prefix, passes the insertion to the provider's
 * InsertAction and closes the window. The list and the scrollbar keep each other in step, guarded
 * by a reentrancy flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Gui.CompletionWindow;

namespace CyraVex.Controls.ExpressionEditor
{
    /// <summary>
    /// This class is the CodeCompletionWindow.
    /// </summary>
    public class DDCodeCompletionWindow : AbstractCompletionWindow
    {
        ICompletionData[] completionData;
        DDCodeCompletionListView codeCompletionListView;
        VScrollBar    vScrollBar;
        ICompletionDataProvider dataProvider;
        int  startOffset;

        DeclarationViewWindow declarationViewWindow;

        Rectangle workingScreen;
        
        /// <summary>
        /// Creates and shows a code completion window for the given text editor.
        /// Returns null when the provider yields no completion data.
        /// </summary>
        /// <param name="parent">The parent window.</param>
        /// <param name="control">The text editor to show the window for.</param>
        public static DDCodeCompletionWindow ShowCompletionWindow(Form parent, TextEditorControl control, ICompletionDataProvider completionDataProvider, bool extendedView, int startOffset, int offset)
        {
            // Returns null without creating a window when the provider yields no entries.
            ICompletionData[] completionData = completionDataProvider.GenerateCompletionData(null, control.ActiveTextAreaControl.TextArea, '\0');
            if (completionData == null || completionData.Length == 0) {
                return null;
            }
            DDCodeCompletionWindow codeCompletionWindow = new DDCodeCompletionWindow(completionDataProvider, completionData, parent, control, extendedView, startOffset, offset);

            if (codeCompletionWindow != null)
                codeCompletionWindow.ShowCompletionWindow();

            return codeCompletionWindow;
        }
        
        DDCodeCompletionWindow(ICompletionDataProvider completionDataProvider, 
            ICompletionData[] completionData, Form parentForm,
            TextEditorControl control, bool extendedView, int startOffset, int offset) : base(parentForm, control)
        {
            this.dataProvider   = completionDataProvider;
            this.completionData = completionData;

            // Working area of the screen at the window's location; it decides which side the
            // declaration view goes on.
            workingScreen = Screen.GetWorkingArea(Location);
            this.startOffset = startOffset;

            // The list view sorts completionData in place, so this window's array shares its
            // order.
            codeCompletionListView = new DDCodeCompletionListView(completionData);

            // add the listview
            codeCompletionListView.ImageList = completionDataProvider.ImageList;
            codeCompletionListView.Dock = DockStyle.Fill;
            codeCompletionListView.ExtendedView = extendedView;
            codeCompletionListView.SelectedItemChanged += DDCodeCompletionListViewSelectedItemChanged;
            codeCompletionListView.DoubleClick         += DDCodeCompletionListViewDoubleClick;
            codeCompletionListView.Click               += new EventHandler(DDCodeCompletionListViewClick);
            codeCompletionListView.FirstItemChanged    += DDCodeCompletionListViewFirstItemChanged;
            Controls.Add(codeCompletionListView);
            
            // Width comes from the longest entry text, clamped to 25 through 80 characters, at 7
            // pixels each plus 40; e.g. a longest text of 30 gives 250 pixels. The height shows at
            // most 10 rows.
            int maxWidth = 25;

            foreach (var item in completionData)
            {
                if (item.Text.Length > maxWidth)
                    maxWidth = item.Text.Length;
            }

            base.drawingSize = new Size((maxWidth > 80 ? 80 : maxWidth) * 7 + 40, codeCompletionListView.ItemHeight * Math.Min(10, completionData.Length));

            // add a scrollbar when needed
            if (completionData.Length > 10) {
                // Added only when there are more than the 10 visible rows; LargeChange matches
                // that page size.
                vScrollBar         = new VScrollBar();
                vScrollBar.Dock    = DockStyle.Right;
                vScrollBar.Minimum = 0;
                vScrollBar.Maximum = completionData.Length - 1;
                vScrollBar.SmallChange = 1;
                vScrollBar.LargeChange = 10;
                vScrollBar.ValueChanged += VScrollBarValueChanged;
                
                Controls.Add(vScrollBar);
            }

            // Runs before declarationViewWindow exists; the SetLocation override checks it for
            // null.
            SetLocation();

            declarationViewWindow = new DeclarationViewWindow(parentForm);

            // If text was already typed past startOffset, the caret handler filters at once (or
            // closes); otherwise the provider's default index is preselected.
            if (startOffset < offset)
            {
                CaretOffsetChanged(this, EventArgs.Empty);
            }
            else
            if (completionDataProvider.DefaultIndex >= 0)
                codeCompletionListView.SelectIndex(completionDataProvider.DefaultIndex);

            // Gives focus back to the editor so keystrokes keep reaching the text area.
            control.Focus();
        }

        /// <summary>
        /// Setting the scrollbar value raises ValueChanged, which sets FirstItem, which raises
        /// FirstItemChanged; this flag stops that loop.
        /// </summary>
        bool inScrollUpdate = false;
        void DDCodeCompletionListViewFirstItemChanged(object sender, EventArgs e)
        {
            if (inScrollUpdate)
                return; inScrollUpdate = true;
            if (vScrollBar != null) {
                vScrollBar.Value = Math.Min(vScrollBar.Maximum, codeCompletionListView.FirstItem);
            }
            inScrollUpdate = false;
        }

        void VScrollBarValueChanged(object sender, EventArgs e)
        {
            if (inScrollUpdate)
                return; inScrollUpdate = true;

            codeCompletionListView.FirstItem = vScrollBar.Value;
            codeCompletionListView.Refresh();
            control.ActiveTextAreaControl.TextArea.Focus();

            inScrollUpdate = false;
        }
        
        void SetDeclarationViewLocation()
        {
            // Places the view to the right when twice the free space right of the window exceeds
            // its left edge, else to the left. Example: screen right 1920, window right 1500, left
            // 1200: 840 is not above 1200, so it goes left.
            Point p = new Point((workingScreen.Right - base.Right) * 2 > base.Left ? Right : Left - declarationViewWindow.Width, Top);
            if (declarationViewWindow.Location != p) {
                declarationViewWindow.Location = p;
            }
        }
        
        void DDCodeCompletionListViewSelectedItemChanged(object sender, EventArgs e)
        {
            ICompletionData data = codeCompletionListView.SelectedCompletionData;
            if (data != null && !String.IsNullOrEmpty(data.Description)) {
                declarationViewWindow.Description = data.Description;
                SetDeclarationViewLocation();
            } else {
                // A null description clears the declaration view.
                declarationViewWindow.Description = null;
            }
        }
        void DDCodeCompletionListViewDoubleClick(object sender, EventArgs e)
        {
            InsertSelectedItem('\0');
        }
        void DDCodeCompletionListViewClick(object sender, EventArgs e)
        {
            control.ActiveTextAreaControl.TextArea.Focus();
        }
        
        /// <summary>
        /// Removes the typed prefix from startOffset to the caret, then lets the provider insert at
        /// startOffset. Closes even when nothing is selected, returning false in that case.
        /// </summary>
        bool InsertSelectedItem(char ch) 
        {
            bool res = false;

            ICompletionData data = codeCompletionListView.SelectedCompletionData;
            if (data != null) {
                // EndUpdate sits in finally so the editor leaves update mode even if the insertion
                // throws.
                control.BeginUpdate();
                try {
                    int offset = control.ActiveTextAreaControl.Caret.Offset;
                    if (offset - startOffset > 0)
                        control.Document.Remove(startOffset, offset - startOffset);

                    res = dataProvider.InsertAction(data, control.ActiveTextAreaControl.TextArea, startOffset, ch);
                }
                finally {
                    control.EndUpdate();
                }
            }
            Close();

            return res;
        }
        
        protected override void SetLocation()
        {
            base.SetLocation();

            if (declarationViewWindow != null) {
                SetDeclarationViewLocation();
            }
        }
        
        /// <summary>
        /// Any exception while reading the document is swallowed, leaving the window as it was.
        /// </summary>
        protected override void CaretOffsetChanged(object sender, EventArgs e)
        {
            try
            {
                int offset = control.ActiveTextAreaControl.Caret.Offset;
                bool close = offset < startOffset;
                if (!close)
                {
                    for (int i = startOffset; i < offset; i++)
                    {
                        if (Char.IsWhiteSpace(control.Document.GetCharAt(i)))
                        {
                            close = true;
                            break;
                        }
                    }
                }
                
                if (close)
                {
                    Close();
                }
                else if (codeCompletionListView != null)
                {
                    // Example: startOffset 10 and caret 13 pass the three typed characters as the
                    // filter.
                    codeCompletionListView.SelectItemWithStart(control.Document.GetText(startOffset, offset - startOffset));
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Handled keys return true to consume them; Space closes the window and returns false, so
        /// the key stays unhandled here.
        /// </summary>
        protected override bool ProcessTextAreaKey(Keys keyData)
        {
            if (!Visible)
            {
                return false;
            }

            switch (keyData)
            {
                case Keys.Home:
                    codeCompletionListView.SelectIndex(0);
                    return true;
                case Keys.End:
                    codeCompletionListView.SelectIndex(completionData.Length - 1);
                    return true;
                case Keys.PageDown:
                    codeCompletionListView.PageDown();
                    return true;
                case Keys.PageUp:
                    codeCompletionListView.PageUp();
                    return true;
                case Keys.Down:
                    codeCompletionListView.SelectNextItem();
                    return true;
                case Keys.Up:
                    codeCompletionListView.SelectPrevItem();
                    return true;
                case Keys.Tab:
                case Keys.Return:
                    return InsertSelectedItem('\0');
                
                case Keys.Space:
                    Close();
                    return false;
            }
            return base.ProcessTextAreaKey(keyData);
        }
        
        /// <summary>
        /// Disposes the list view and declaration view it created and nulls them, so later disposal
        /// doesn't touch them again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (codeCompletionListView != null) {
                    codeCompletionListView.Dispose();
                    codeCompletionListView = null;
                }
                if (declarationViewWindow != null) {
                    declarationViewWindow.Dispose();
                    declarationViewWindow = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}

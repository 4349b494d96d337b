// Stand-in for ICSharpCode.TextEditor (not served by NuGet): the completion-window types the
// expression editor uses. The list itself is the project's own DDCodeCompletionListView.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor.Gui.CompletionWindow
{
    public interface ICompletionData
    {
        int ImageIndex { get; }
        string Text { get; set; }
        string Description { get; }
        double Priority { get; }
        bool InsertAction(TextArea textArea, char ch);
    }

    public enum CompletionDataProviderKeyResult { NormalKey, InsertionKey, BeforeStartKey }

    public interface ICompletionDataProvider
    {
        ImageList ImageList { get; }
        string PreSelection { get; }
        int DefaultIndex { get; }
        CompletionDataProviderKeyResult ProcessKey(char key);
        bool InsertAction(ICompletionData data, TextArea textArea, int insertionOffset, char key);
        ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped);
    }

    /// <summary>A borderless window below the caret that follows the caret and takes the editor's keys first</summary>
    public abstract class AbstractCompletionWindow : Form
    {
        protected TextEditorControl control;
        protected Size drawingSize;
        Form parentForm;

        protected AbstractCompletionWindow(Form parentForm, TextEditorControl control)
        {
            this.parentForm = parentForm;
            this.control = control;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            control.ActiveTextAreaControl.Caret.PositionChanged += CaretOffsetChanged;
            control.ActiveTextAreaControl.TextArea.KeyEventHandler += ProcessTextAreaKey;
        }

        public void ShowCompletionWindow()
        {
            Owner = parentForm;
            SetLocation();
            Show();
            control.Focus();
        }

        /// <summary>Puts the window under the caret, drawingSize big</summary>
        protected virtual void SetLocation()
        {
            TextArea textArea = control.ActiveTextAreaControl.TextArea;
            Point caret = textArea.GetPositionFromCharIndex(Math.Min(textArea.Caret.Offset, Math.Max(0, textArea.TextLength - 1)));
            Point screen = textArea.PointToScreen(new Point(caret.X, caret.Y + textArea.Font.Height + 2));
            Bounds = new Rectangle(screen, drawingSize);
        }

        protected virtual void CaretOffsetChanged(object sender, EventArgs e) { }

        /// <summary>True when the window used the key (the editor then ignores it); Escape closes it</summary>
        protected virtual bool ProcessTextAreaKey(Keys keyData)
        {
            // This handler receives Keys, where the library's completion window gets each typed
            // char. A subclass therefore sees command keys such as Escape here.
            if (keyData != Keys.Escape) return false;
            Close();
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && control != null)
            {
                control.ActiveTextAreaControl.Caret.PositionChanged -= CaretOffsetChanged;
                control.ActiveTextAreaControl.TextArea.KeyEventHandler -= ProcessTextAreaKey;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A small window showing the description of the selected completion entry</summary>
    public class DeclarationViewWindow : Form
    {
        string description;

        public DeclarationViewWindow(Form parent)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            Owner = parent;
        }

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                if (string.IsNullOrEmpty(value)) { Hide(); return; }
                using (Graphics g = CreateGraphics()) Size = Size.Ceiling(g.MeasureString(value, Font, 400)) + new Size(6, 6);
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (description != null) e.Graphics.DrawString(description, Font, SystemBrushes.InfoText, new RectangleF(3, 3, Width - 6, Height - 6));
        }
    }
}

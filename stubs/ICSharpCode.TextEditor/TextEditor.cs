// Stand-in for ICSharpCode.TextEditor (not served by NuGet): a text editor control built on a
// RichTextBox. It edits, selects, colours the text from a highlighting definition and shows the
// document's markers; the caret, view and clipboard members the expression editor calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    public delegate bool DialogKeyProcessor(Keys keyData);
    public delegate void ToolTipRequestEventHandler(object sender, ToolTipRequestEventArgs e);

    public struct TextLocation
    {
        public TextLocation(int column, int line) : this() { Column = column; Line = line; }
        public int Column { get; set; }
        public int Line { get; set; }
        public int X { get { return Column; } }
        public int Y { get { return Line; } }
    }

    public class ToolTipRequestEventArgs : EventArgs
    {
        internal string ToolTipText;
        internal ToolTipRequestEventArgs(Point mousePosition, TextLocation logicalPosition, bool inDocument)
        {
            MousePosition = mousePosition; LogicalPosition = logicalPosition; InDocument = inDocument;
        }
        public Point MousePosition { get; private set; }
        public TextLocation LogicalPosition { get; private set; }
        public bool InDocument { get; private set; }
        public bool ToolTipShown { get { return ToolTipText != null; } }
        public void ShowToolTip(string text) { ToolTipText = text; }
    }

    /// <summary>The editor: a TextAreaControl with the document and the view settings</summary>
    public class TextEditorControl : UserControl
    {
        readonly TextAreaControl textAreaControl;
        readonly ITextEditorProperties properties = new DefaultTextEditorProperties();

        public TextEditorControl()
        {
            textAreaControl = new TextAreaControl(this) { Dock = DockStyle.Fill };
            Controls.Add(textAreaControl);
        }

        public TextAreaControl ActiveTextAreaControl { get { return textAreaControl; } }
        public IDocument Document { get { return textAreaControl.TextArea.Document; } }
        public ITextEditorProperties TextEditorProperties { get { return properties; } }
        public bool IsReadOnly { get { return textAreaControl.TextArea.ReadOnly; } set { textAreaControl.TextArea.ReadOnly = value; } }
        public override string Text { get { return Document.TextContent; } set { Document.TextContent = value; } }
        /// <summary>
        /// These view settings are only stored. Nothing draws line numbers, spaces, tabs, rulers,
        /// end-of-line marks or folds, which the library does.
        /// </summary>
        public bool ShowLineNumbers { get; set; }
        public bool ShowSpaces { get; set; }
        public bool ShowTabs { get; set; }
        public bool ShowVRuler { get; set; }
        public bool ShowEOLMarkers { get; set; }
        public bool EnableFolding { get; set; }
        public bool IsIconBarVisible { get { return properties.IsIconBarVisible; } set { properties.IsIconBarVisible = value; } }

        /// <summary>Colouring waits until EndUpdate</summary>
        public void BeginUpdate() { textAreaControl.TextArea.updating++; }

        public void EndUpdate()
        {
            if (--textAreaControl.TextArea.updating <= 0) { textAreaControl.TextArea.updating = 0; textAreaControl.TextArea.Colorize(); }
        }

        public override void Refresh()
        {
            textAreaControl.TextArea.Colorize();
            base.Refresh();
        }
    }

    /// <summary>The panel holding the text area</summary>
    public class TextAreaControl : Panel
    {
        readonly TextArea textArea;

        internal TextAreaControl(TextEditorControl motherTextEditorControl)
        {
            MotherTextEditorControl = motherTextEditorControl;
            textArea = new TextArea(this) { Dock = DockStyle.Fill };
            Controls.Add(textArea);
            // The scroll bar is never added to Controls, so it is not shown, and
            // DoHandleMousewheel is never read. The RichTextBox scrolls itself, where the library
            // has its own scroll bars.
            VScrollBar = new VScrollBar();
            DoHandleMousewheel = true;
            textArea.MouseWheel += (sender, e) => OnMouseWheel(e);
        }

        public TextEditorControl MotherTextEditorControl { get; private set; }
        public TextArea TextArea { get { return textArea; } }
        public Caret Caret { get { return textArea.Caret; } }
        public IDocument Document { get { return textArea.Document; } }
        public SelectionManager SelectionManager { get { return textArea.SelectionManager; } }
        public VScrollBar VScrollBar { get; private set; }
        public bool DoHandleMousewheel { get; set; }
    }

    /// <summary>The text box itself</summary>
    public class TextArea : RichTextBox
    {
        internal int updating;
        bool colorizing;
        readonly ToolTip toolTip = new ToolTip();

        internal TextArea(TextAreaControl motherTextAreaControl)
        {
            // The text area is a RichTextBox here, not the library's custom-drawn control.
            // Colouring therefore works by selecting runs and setting their selection colours.
            MotherTextAreaControl = motherTextAreaControl;
            AcceptsTab = true;
            WordWrap = false;
            DetectUrls = false;
            Font = new Font(FontFamily.GenericMonospace, 10f);
            Document = new DefaultDocument(this);
            Caret = new Caret(this);
            SelectionManager = new SelectionManager(this);
            TextView = new TextView(this);
            ClipboardHandler = new TextAreaClipboardHandler(this);
        }

        public TextAreaControl MotherTextAreaControl { get; private set; }
        public TextEditorControl MotherTextEditorControl { get { return MotherTextAreaControl.MotherTextEditorControl; } }
        public IDocument Document { get; private set; }
        public Caret Caret { get; private set; }
        public SelectionManager SelectionManager { get; private set; }
        public TextView TextView { get; private set; }
        public TextAreaClipboardHandler ClipboardHandler { get; private set; }

        /// <summary>Keys offered to the editor (true: used, the text box ignores it)</summary>
        public event DialogKeyProcessor DoProcessDialogKey;
        /// <summary>Keys offered first, to an open completion window</summary>
        public event DialogKeyProcessor KeyEventHandler;
        public event ToolTipRequestEventHandler ToolTipRequest;

        public void InsertString(string text)
        {
            SelectedText = text;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // KeyEventHandler takes Keys and is offered command keys ahead of DoProcessDialogKey.
            // In the library it is a separate handler that gets each typed char.
            if (Offer(KeyEventHandler, keyData) || Offer(DoProcessDialogKey, keyData)) return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        static bool Offer(DialogKeyProcessor handlers, Keys keyData)
        {
            if (handlers == null) return false;
            foreach (DialogKeyProcessor handler in handlers.GetInvocationList())
                if (handler(keyData)) return true;
            return false;
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            if (ToolTipRequest == null) return;
            Point mouse = PointToClient(Control.MousePosition);
            ToolTipRequestEventArgs args = new ToolTipRequestEventArgs(mouse, TextView.GetLogicalPosition(mouse.X, mouse.Y), TextLength > 0);
            ToolTipRequest(this, args);
            if (args.ToolTipShown) toolTip.Show(args.ToolTipText, this, mouse.X, mouse.Y + Font.Height, 3000);
        }

        /// <summary>Colours the text by the document's highlighting and marks its markers</summary>
        internal void Colorize()
        {
            DefaultHighlightingStrategy strategy = Document == null ? null : Document.HighlightingStrategy as DefaultHighlightingStrategy;
            if (colorizing || updating > 0) return;
            colorizing = true;
            int start = SelectionStart, length = SelectionLength;
            try
            {
                SelectAll();
                SelectionColor = ForeColor;
                SelectionBackColor = BackColor;
                if (strategy != null)
                    foreach (KeyValuePair<int, KeyValuePair<int, Color>> run in strategy.Colorize(Text))
                    {
                        Select(run.Key, run.Value.Key);
                        SelectionColor = run.Value.Value;
                    }
                foreach (TextMarker marker in Document.MarkerStrategy.TextMarker)
                {
                    if (marker.Offset < 0 || marker.Offset + marker.Length > TextLength) continue;
                    Select(marker.Offset, marker.Length);
                    // Underlined and WaveLine markers only recolour the text here, while the
                    // library draws a line or wave under it.
                    if (marker.TextMarkerType == TextMarkerType.SolidBlock) SelectionBackColor = marker.Color;
                    else if (marker.TextMarkerType != TextMarkerType.Invisible) SelectionColor = marker.Color;
                }
            }
            finally
            {
                Select(start, length);
                colorizing = false;
            }
        }
    }

    public class Caret
    {
        readonly TextArea area;
        internal Caret(TextArea area)
        {
            this.area = area;
            area.SelectionChanged += (sender, e) => { if (PositionChanged != null) PositionChanged(this, e); };
        }
        public event EventHandler PositionChanged;
        public int Offset { get { return area.SelectionStart; } set { area.Select(value, 0); } }
        public TextLocation Position
        {
            get { return area.Document.OffsetToPosition(Offset); }
            set { Offset = area.Document.PositionToOffset(value); }
        }
        public int Line { get { return Position.Line; } }
        public int Column { get { return Position.Column; } }
        public void UpdateCaretPosition() { area.ScrollToCaret(); }
    }

    public class TextView
    {
        readonly TextArea area;
        internal TextView(TextArea area) { this.area = area; }
        public Rectangle DrawingPosition { get { return area.ClientRectangle; } }
        public int FontHeight { get { return area.Font.Height; } }
        public int VisibleLineCount { get { return Math.Max(1, area.ClientSize.Height / area.Font.Height); } }
        /// <summary>Line and column of the character at a point of the view</summary>
        public TextLocation GetLogicalPosition(int x, int y)
        {
            return area.Document.OffsetToPosition(area.GetCharIndexFromPosition(new Point(x, y)));
        }
    }

    public class TextAreaClipboardHandler
    {
        readonly TextArea area;
        internal TextAreaClipboardHandler(TextArea area) { this.area = area; }
        public void Cut(object sender, EventArgs e) { area.Cut(); }
        public void Copy(object sender, EventArgs e) { area.Copy(); }
        public void Paste(object sender, EventArgs e) { area.Paste(); }
        public void Delete(object sender, EventArgs e) { area.SelectedText = string.Empty; }
        public void SelectAll(object sender, EventArgs e) { area.SelectAll(); }
    }
}

namespace ICSharpCode.TextEditor.Actions
{
    /// <summary>An editor action bound to a key (the stand-in has no key bindings of its own)</summary>
    public interface IEditAction
    {
        void Execute(TextArea textArea);
    }
}

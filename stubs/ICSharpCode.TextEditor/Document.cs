// Stand-in for ICSharpCode.TextEditor (not served by NuGet): the document, its markers, its
// selection and the keyword highlighting read from the editor's own .xshd definitions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace ICSharpCode.TextEditor.Document
{
    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(IDocument document, int offset, int length, string text)
        {
            Document = document; Offset = offset; Length = length; Text = text;
        }
        public IDocument Document { get; private set; }
        public int Offset { get; private set; }
        /// <summary>Length of the text removed</summary>
        public int Length { get; private set; }
        /// <summary>The text inserted</summary>
        public string Text { get; private set; }
    }

    public class LineSegment
    {
        internal LineSegment(int offset, int length, int delimiterLength) { Offset = offset; Length = length; DelimiterLength = delimiterLength; }
        public int Offset { get; private set; }
        public int Length { get; private set; }
        public int DelimiterLength { get; private set; }
        public int TotalLength { get { return Length + DelimiterLength; } }
    }

    public interface IDocument
    {
        string TextContent { get; set; }
        int TextLength { get; }
        int TotalNumberOfLines { get; }
        IHighlightingStrategy HighlightingStrategy { get; set; }
        MarkerStrategy MarkerStrategy { get; }
        event DocumentEventHandler DocumentChanged;
        string GetText(int offset, int length);
        char GetCharAt(int offset);
        void Insert(int offset, string text);
        void Remove(int offset, int length);
        void Replace(int offset, int length, string text);
        TextLocation OffsetToPosition(int offset);
        int PositionToOffset(TextLocation position);
        int GetLineNumberForOffset(int offset);
        LineSegment GetLineSegment(int line);
    }

    /// <summary>The text of an editor's TextArea; changes made in the text box are reported as DocumentChanged</summary>
    internal class DefaultDocument : IDocument
    {
        /// <summary>
        /// The library's document keeps its own text buffer and line index. This one holds no text:
        /// every read goes to the RichTextBox, and each line query rescans the whole text for '\n'.
        /// </summary>
        readonly TextArea area;
        string last = string.Empty;
        IHighlightingStrategy highlighting;

        internal DefaultDocument(TextArea area)
        {
            this.area = area;
            MarkerStrategy = new MarkerStrategy(this) { Changed = area.Colorize };
            area.TextChanged += delegate { OnChanged(); };
        }

        public event DocumentEventHandler DocumentChanged;
        public MarkerStrategy MarkerStrategy { get; private set; }
        public IHighlightingStrategy HighlightingStrategy
        {
            get { return highlighting; }
            set { highlighting = value; area.Colorize(); }
        }
        public string TextContent { get { return area.Text; } set { area.Text = value ?? string.Empty; } }
        public int TextLength { get { return area.TextLength; } }
        public int TotalNumberOfLines { get { return area.Text.Split('\n').Length; } }
        public string GetText(int offset, int length) { return area.Text.Substring(offset, length); }
        public char GetCharAt(int offset) { return area.Text[offset]; }
        public void Insert(int offset, string text) { Replace(offset, 0, text); }
        public void Remove(int offset, int length) { Replace(offset, length, string.Empty); }
        public void Replace(int offset, int length, string text)
        {
            area.Select(offset, length);
            area.SelectedText = text;
        }

        public TextLocation OffsetToPosition(int offset)
        {
            string text = area.Text;
            int line = 0, start = 0;
            for (int i = 0; i < offset && i < text.Length; i++)
                if (text[i] == '\n') { line++; start = i + 1; }
            return new TextLocation(offset - start, line);
        }

        public int PositionToOffset(TextLocation position)
        {
            LineSegment line = GetLineSegment(Math.Max(0, Math.Min(position.Line, TotalNumberOfLines - 1)));
            return line.Offset + Math.Min(position.Column, line.Length);
        }

        public int GetLineNumberForOffset(int offset) { return OffsetToPosition(offset).Line; }

        public LineSegment GetLineSegment(int line)
        {
            string text = area.Text;
            int start = 0;
            for (int n = 0; n < line; n++)
            {
                int next = text.IndexOf('\n', start);
                if (next < 0) return new LineSegment(text.Length, 0, 0);
                start = next + 1;
            }
            int end = text.IndexOf('\n', start);
            return end < 0 ? new LineSegment(start, text.Length - start, 0) : new LineSegment(start, end - start, 1);
        }

        /// <summary>Finds what changed against the last text (common head and tail) and reports it</summary>
        void OnChanged()
        {
            // The reported offset can differ from where the user typed, while the library reports
            // the real edit. With last "aa" and an "a" typed at offset 0, head stops at 2 and tail
            // at 0, so the event says offset 2, removed 0, inserted "a".
            string text = area.Text;
            int head = 0;
            while (head < last.Length && head < text.Length && last[head] == text[head]) head++;
            int tail = 0;
            while (tail < last.Length - head && tail < text.Length - head && last[last.Length - 1 - tail] == text[text.Length - 1 - tail]) tail++;
            int removed = last.Length - head - tail;
            string inserted = text.Substring(head, text.Length - head - tail);
            last = text;
            area.Colorize();
            if (DocumentChanged != null) DocumentChanged(this, new DocumentEventArgs(this, head, removed, inserted));
        }
    }

    public enum TextMarkerType { Invisible, SolidBlock, Underlined, WaveLine }

    public class TextMarker
    {
        public TextMarker(int offset, int length, TextMarkerType textMarkerType) : this(offset, length, textMarkerType, Color.Red) { }
        public TextMarker(int offset, int length, TextMarkerType textMarkerType, Color color)
        {
            Offset = offset; Length = length; TextMarkerType = textMarkerType; Color = color;
        }
        public int Offset { get; set; }
        public int Length { get; set; }
        public TextMarkerType TextMarkerType { get; private set; }
        public Color Color { get; private set; }
        public string ToolTip { get; set; }
    }

    /// <summary>The markers of a document (error waves, search blocks), shown by the text area</summary>
    public class MarkerStrategy
    {
        readonly List<TextMarker> markers = new List<TextMarker>();
        internal Action Changed;
        internal MarkerStrategy(IDocument document) { Document = document; }
        public IDocument Document { get; private set; }
        public IEnumerable<TextMarker> TextMarker { get { return markers; } }
        public void AddMarker(TextMarker marker) { markers.Add(marker); Changed(); }
        public void RemoveMarker(TextMarker marker) { markers.Remove(marker); Changed(); }
        public void RemoveAll(Predicate<TextMarker> match) { markers.RemoveAll(match); Changed(); }
    }

    public interface ISelection
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
        TextLocation StartPosition { get; }
        TextLocation EndPosition { get; }
    }

    public class DefaultSelection : ISelection
    {
        public DefaultSelection(IDocument document, TextLocation startPosition, TextLocation endPosition)
        {
            StartPosition = startPosition; EndPosition = endPosition;
            Offset = document.PositionToOffset(startPosition);
            EndOffset = document.PositionToOffset(endPosition);
        }
        public int Offset { get; private set; }
        public int EndOffset { get; private set; }
        public int Length { get { return EndOffset - Offset; } }
        public TextLocation StartPosition { get; private set; }
        public TextLocation EndPosition { get; private set; }
    }

    /// <summary>The selection of a text area</summary>
    public class SelectionManager
    {
        readonly TextArea area;
        internal SelectionManager(TextArea area) { this.area = area; }
        public bool HasSomethingSelected { get { return area.SelectionLength > 0; } }
        public string SelectedText { get { return area.SelectedText; } }
        public List<ISelection> SelectionCollection
        {
            get
            {
                List<ISelection> list = new List<ISelection>();
                if (HasSomethingSelected)
                    list.Add(new DefaultSelection(area.Document, area.Document.OffsetToPosition(area.SelectionStart), area.Document.OffsetToPosition(area.SelectionStart + area.SelectionLength)));
                return list;
            }
        }
        public void SetSelection(ISelection selection) { area.Select(selection.Offset, selection.Length); }
        public void SetSelection(TextLocation startPosition, TextLocation endPosition) { SetSelection(new DefaultSelection(area.Document, startPosition, endPosition)); }
        public void ClearSelection() { area.SelectionLength = 0; }
        /// <summary>The selection that covers the offset, or null</summary>
        public ISelection GetSelectionAt(int offset) { return SelectionCollection.Find(s => s.Offset <= offset && offset <= s.Offset + s.Length); }
        public void RemoveSelectedText() { area.SelectedText = string.Empty; }
    }

    public interface ITextEditorProperties
    {
        bool IsIconBarVisible { get; set; }
        bool ShowEOLMarker { get; set; }
        bool ShowHorizontalRuler { get; set; }
        bool ShowInvalidLines { get; set; }
        bool ShowVerticalRuler { get; set; }
    }

    internal class DefaultTextEditorProperties : ITextEditorProperties
    {
        public bool IsIconBarVisible { get; set; }
        public bool ShowEOLMarker { get; set; }
        public bool ShowHorizontalRuler { get; set; }
        public bool ShowInvalidLines { get; set; }
        public bool ShowVerticalRuler { get; set; }
    }

    public interface IHighlightingStrategy
    {
        string Name { get; }
    }

    /// <summary>Which colour a piece of text gets: keyword lists, spans (comments, strings) and digits</summary>
    public class DefaultHighlightingStrategy : IHighlightingStrategy
    {
        internal class Span { internal string Begin, End; internal bool StopAtEol; internal char Escape; internal Color Color; }

        internal readonly Dictionary<string, Color> KeyWords = new Dictionary<string, Color>();
        internal readonly List<Span> Spans = new List<Span>();
        internal bool IgnoreCase;
        internal Color? Digits;
        internal string Delimiters = "&<>~!%^*()-+=|\\#/{}[]:;\"' ,\t.?";

        public DefaultHighlightingStrategy(string name) { Name = name; }
        /// <summary>The definition's rule set (this stand-in keeps one: the strategy's own spans)</summary>
        public List<HighlightRuleSet> Rules { get { return new List<HighlightRuleSet> { new HighlightRuleSet(this) }; } }
        public string Name { get; private set; }

        /// <summary>References to other definitions are not followed by this stand-in</summary>
        public void ResolveReferences() { }

        /// <summary>Coloured runs (start, length, colour) of the text</summary>
        internal List<KeyValuePair<int, KeyValuePair<int, Color>>> Colorize(string text)
        {
            List<KeyValuePair<int, KeyValuePair<int, Color>>> runs = new List<KeyValuePair<int, KeyValuePair<int, Color>>>();
            int i = 0;
            while (i < text.Length)
            {
                Span span = Spans.Find(s => string.CompareOrdinal(text, i, s.Begin, 0, s.Begin.Length) == 0);
                if (span != null)
                {
                    int end = i + span.Begin.Length;
                    while (end < text.Length)
                    {
                        if (span.Escape != '\0' && text[end] == span.Escape) { end += 2; continue; }
                        if (span.End != null && string.CompareOrdinal(text, end, span.End, 0, span.End.Length) == 0) { end += span.End.Length; break; }
                        if (span.StopAtEol && text[end] == '\n') break;
                        end++;
                    }
                    end = Math.Min(end, text.Length);
                    runs.Add(Run(i, end - i, span.Color));
                    i = end;
                    continue;
                }
                if (Delimiters.IndexOf(text[i]) >= 0 || char.IsWhiteSpace(text[i])) { i++; continue; }
                int start = i;
                while (i < text.Length && Delimiters.IndexOf(text[i]) < 0 && !char.IsWhiteSpace(text[i])) i++;
                string word = text.Substring(start, i - start);
                Color color;
                if (KeyWords.TryGetValue(IgnoreCase ? word.ToLowerInvariant() : word, out color)) runs.Add(Run(start, word.Length, color));
                else if (Digits.HasValue && char.IsDigit(word[0])) runs.Add(Run(start, word.Length, Digits.Value));
            }
            return runs;
        }

        static KeyValuePair<int, KeyValuePair<int, Color>> Run(int start, int length, Color color)
        {
            return new KeyValuePair<int, KeyValuePair<int, Color>>(start, new KeyValuePair<int, Color>(length, color));
        }
    }

    /// <summary>A rule set of a definition; spans inserted into it colour the strategy's text</summary>
    public class HighlightRuleSet
    {
        readonly DefaultHighlightingStrategy strategy;
        internal HighlightRuleSet(DefaultHighlightingStrategy strategy) { this.strategy = strategy; }
        /// <summary>
        /// This is not a list as in the library. Only Insert exists, and it copies into the
        /// strategy's Spans with no escape character.
        /// </summary>
        public SpanList Spans { get { return new SpanList(strategy); } }

        public class SpanList
        {
            readonly DefaultHighlightingStrategy strategy;
            internal SpanList(DefaultHighlightingStrategy strategy) { this.strategy = strategy; }
            public void Insert(int index, Span span)
            {
                strategy.Spans.Insert(index, new DefaultHighlightingStrategy.Span { Begin = span.Begin, End = span.End, StopAtEol = span.StopAtEol, Color = span.Color });
            }
        }
    }

    /// <summary>A span of a definition (Begin/End text, stopateol, color) read from its XML element</summary>
    public class Span
    {
        public Span(System.Xml.XmlElement element)
        {
            Begin = element["Begin"].InnerText;
            End = element["End"] != null ? element["End"].InnerText : null;
            StopAtEol = element.GetAttribute("stopateol") == "true";
            // Only named colours are read, so a '#' value is not parsed as it is in ColorOf.
            // Escapecharacter, bold, italic and bgcolor are not read, though the library's spans
            // use them.
            Color = element.HasAttribute("color") ? Color.FromName(element.GetAttribute("color")) : Color.Black;
        }
        public string Begin { get; private set; }
        public string End { get; private set; }
        public bool StopAtEol { get; private set; }
        public Color Color { get; private set; }
    }

    public class SyntaxMode
    {
        public SyntaxMode(string fileName, string name, string extensions) { FileName = fileName; Name = name; Extensions = extensions; }
        public string FileName { get; private set; }
        public string Name { get; private set; }
        public string Extensions { get; private set; }
    }

    /// <summary>Reads a highlighting definition (.xshd: SyntaxDefinition, RuleSet, Span, KeyWords, Digits)</summary>
    public static class HighlightingDefinitionParser
    {
        public static DefaultHighlightingStrategy Parse(SyntaxMode syntaxMode, XmlReader xmlReader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            XmlElement root = doc.DocumentElement;
            DefaultHighlightingStrategy strategy = new DefaultHighlightingStrategy(root.GetAttribute("name"));
            XmlElement digits = root["Digits"];
            if (digits != null) strategy.Digits = ColorOf(digits);
            // Only the first RuleSet is read. Further rule sets, such as ones a span names for its
            // inside, are skipped, whereas the library loads them all.
            XmlElement ruleSet = root.SelectSingleNode("RuleSets/RuleSet") as XmlElement;
            if (ruleSet == null) return strategy;
            strategy.IgnoreCase = ruleSet.GetAttribute("ignorecase") == "true";
            if (ruleSet["Delimiters"] != null) strategy.Delimiters = ruleSet["Delimiters"].InnerText;
            foreach (XmlElement span in ruleSet.SelectNodes("Span"))
            {
                string escape = span.GetAttribute("escapecharacter");
                // Bold, italic and bgcolor are ignored, so a span only ever gets a foreground
                // colour. The library applies them too.
                strategy.Spans.Add(new DefaultHighlightingStrategy.Span
                {
                    Begin = span["Begin"].InnerText,
                    End = span["End"] == null ? null : span["End"].InnerText,
                    StopAtEol = span.GetAttribute("stopateol") == "true",
                    Escape = escape.Length > 0 ? escape[0] : '\0',
                    Color = ColorOf(span)
                });
            }
            // MarkPrevious and MarkFollowing rules are not read, so words the library colours by
            // their neighbour stay plain here.
            foreach (XmlElement keyWords in ruleSet.SelectNodes("KeyWords"))
                foreach (XmlElement key in keyWords.SelectNodes("Key"))
                {
                    string word = key.GetAttribute("word");
                    strategy.KeyWords[strategy.IgnoreCase ? word.ToLowerInvariant() : word] = ColorOf(keyWords);
                }
            return strategy;
        }

        static Color ColorOf(XmlElement element)
        {
            string color = element.GetAttribute("color");
            // Names of the form SystemColors.Name, which the library resolves, go to
            // Color.FromName here and do not give the system colour.
            return color.Length == 0 ? Color.Black : color[0] == '#' ? ColorTranslator.FromHtml(color) : Color.FromName(color);
        }
    }

    /// <summary>The highlighting definitions known by name</summary>
    public class HighlightingManager
    {
        public static readonly HighlightingManager Manager = new HighlightingManager();
        readonly Dictionary<string, IHighlightingStrategy> strategies = new Dictionary<string, IHighlightingStrategy>();

        public void AddHighlightingStrategy(IHighlightingStrategy strategy) { strategies[strategy.Name] = strategy; }

        /// <summary>The definition of that name, else the plain "Default" one (no colours)</summary>
        public IHighlightingStrategy FindHighlighter(string name)
        {
            IHighlightingStrategy strategy;
            return name != null && strategies.TryGetValue(name, out strategy) ? strategy : DefaultHighlighting;
        }

        public DefaultHighlightingStrategy DefaultHighlighting { get; } = new DefaultHighlightingStrategy("Default");
    }
}

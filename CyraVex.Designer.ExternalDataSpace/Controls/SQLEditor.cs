/*
 * Provides SQL autocompletion. SQLDataSource fills an ArrayList with keywords plus table and
 * column names read from a database schema, and SQLPopup draws that list or a plain tooltip. As
 * the user types, SQLPopup.FindPhrase calls ResortForPhrase, which ranks every entry and rewrites
 * the Index array so the best matches come first, leaving the sorted base list unchanged. The
 * popup reads entries by display position through the IntelisenseList members, which map each
 * position through Index. ApplyContext hands the chosen word, with brackets or a table prefix when
 * asked, to the SQLEditor through ChangeWord.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;

using CyraVex.Resources;
using CyraVex.Document.Template.ExternalDataSpace;
using System.Reflection;

namespace CyraVex.Designer.ExternalDataSpace.Controls
{
    internal class SQLDataSource : IntelisenseList, IDisposable
    {
        private static readonly String[] SQLKeyWords = { 
                        "SELECT", "FROM", "WHERE", "DISTINCT", "AND", "OR", "TOP", "LIKE", "IN", 
                        "GROUP", "ORDER", "BY", "HAVING",
                        "Min", "Max", "Sum", "Avg", "Count", "Convert", "Month", "Year", "Left", "Len", "Lower", "Upper", 
                        "Right", "RTrim", "LTrim", "Replace", "Substring", "Quarter", "Day", 
                        "AS", "int", "varchar", "char", "datetime", "decimal", "float", "numeric", "real", 
                        "Str", "GetDate", "DatePart", "DateAdd", "DateDiff",
                        "CASE", "WHEN", "END", "THEN", "ELSE",
                        "IS", "NULL", "NOT",
                        "INNER", "OUTER", "JOIN", "ON",
                        "DELETE", "TRUNCATE", "REFRESH", "SourceData", "DestinationData", "Cast"};

        /// <summary>
        /// Index maps a display position to a position in the sorted base list; CompleteList starts
        /// it as the identity and ResortForPhrase reorders it.
        /// </summary>
        int[] Index;
        char LeftBracket = '[';

        /// <summary>
        /// Keywords are always added; tables and columns only when a connection string is given and
        /// the schema query succeeds. Columns are read only when the Tables query returned a table.
        /// </summary>
        internal SQLDataSource(string connectionString, ExternalSource.SourceType connectionType) 
        {
            foreach (var word in SQLKeyWords)
                Add(new ListElement(word, String.Empty, AutoCompleteTypes.KeyWord));

            if (!String.IsNullOrEmpty(connectionString))
            {
                var table = GetSchema(connectionString, connectionType, "Tables");
                if (table != null)
                {
                    // Each table name is added once, even if the schema lists it several times.
                    var set = new HashSet<string>();
                    foreach (DataRow row in table.Rows)
                    {
                        var name = row["TABLE_NAME"].ToString();
                        if (!set.Contains(name))
                        {
                            set.Add(name);
                            Add(new ListElement(name, String.Empty, AutoCompleteTypes.Tabele));
                        }
                    }
                    table = GetSchema(connectionString, connectionType, "Columns");
                    set = new HashSet<string>();
                    if (table != null)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            var name = row["COLUMN_NAME"].ToString();
                            var context = row["TABLE_NAME"].ToString();
                            // Columns are deduplicated by name and table together, so a name
                            // shared by two tables, such as Id!Orders and Id!Customers, gives two
                            // entries with different contexts.
                            var code = name + "!" + context;
                            if (!set.Contains(code))
                            {
                                set.Add(code);
                                Add(new ListElement(name, context, AutoCompleteTypes.Field));
                            }
                        }
                    }
                }
            }
            // Must run after all Adds: it sorts the list and sizes Index to the final count.
            CompleteList();
        }

        /// <summary>
        /// Sorting goes through ListElement.CompareTo, so entries are ordered by KeyWord. Find's
        /// binary search relies on this order, which ResortForPhrase leaves untouched.
        /// </summary>
        void CompleteList()
        {
            Sort();
            Index = new int[this.Count];
            for (int i = 0; i < Index.Length; i++)
            {
                Index[i] = i;
            }
        }

        /// <summary>
        /// Opens a connection of the kind named by connectionType, reads one schema collection,
        /// then closes and disposes the connection. Any exception from Open or GetSchema is
        /// swallowed and null is returned, as it is for a source type with no branch here, so
        /// callers must check for null.
        /// </summary>
        DataTable GetSchema(string connectionString, ExternalSource.SourceType connectionType, string collectionName)
        {                        
            DbConnection conn = null;
            if (connectionType == ExternalSource.SourceType.DataBase)
            {
                // A DataBase string starting with the case-sensitive prefix "Data" uses a
                // connection class looked up by name in the executing assembly. Any other DataBase
                // string goes to SqlConnection.
                if (connectionString.StartsWith("Data", StringComparison.Ordinal))
                {
                    var asm = Assembly.GetExecutingAssembly(); // Oracle.ManagedDataAccess: its stand-in is built into this assembly
                    var type = asm.GetType("Oracle.ManagedDataAccess.Client.OracleConnection");
                    conn = Activator.CreateInstance(type, new object[] { connectionString }) as DbConnection;
                }
                else {
                    conn = new SqlConnection(connectionString);
                }
            }         
            if (connectionType == ExternalSource.SourceType.ODBC) conn = new OdbcConnection(connectionString);
            // An OLEDB string starting with "Assembly=" goes to ProviderConnection; any other goes
            // through ExternalOLEDBLayer.
            if (connectionType == ExternalSource.SourceType.OLEDB) conn = connectionString.StartsWith("Assembly=") ? ProviderConnection(connectionString) : ExternalOLEDBLayer.NewOleDbConnection(connectionString);

            if (conn != null)
            {
                try
                {
                    conn.Open();
                    return conn.GetSchema(collectionName);
                }
                catch { }
                finally
                {
                    if (conn.State == ConnectionState.Open) conn.Close();
                    conn.Dispose();
                }
            }
            return null;
        }
        /// <summary>
        /// The OLE DB layer's route: "Assembly=&lt;assembly&gt;;&lt;class&gt;;&lt;connection string&gt;" names any
        /// ADO.NET provider (a class without a dot lives in the namespace of its assembly's name).
        /// </summary>
        static DbConnection ProviderConnection(string connectionString)
        {
            // Substring(9) drops the nine characters of "Assembly=". The split stops at three
            // parts so the connection string keeps its own semicolons. For
            // "Assembly=My.Provider;Conn;Server=s;Db=d" the class is My.Provider.Conn, created
            // with "Server=s;Db=d".
            string[] parts = connectionString.Substring(9).Split(new[] { ';' }, 3);
            string className = parts[1].Contains(".") ? parts[1] : parts[0] + "." + parts[1];
            return (DbConnection)Activator.CreateInstance(Assembly.LoadWithPartialName(parts[0]).GetType(className), parts[2]);
        }
        public void           Dispose() { Clear(); }

        /// <summary>
        /// The getter maps a display position through Index and returns the keyword text. The
        /// setter writes the underlying slot at that same number without mapping.
        /// </summary>
        public override Object this[int index]
        {
            get { return((ListElement)base[Index[index]]).KeyWord; }
            set { base[index] = value; }
        }
        /// <summary>
        /// Filled by ResortForPhrase: slot k first counts entries whose onTheList equals k, and
        /// after reordering each slot holds the count for its level and all higher ones.
        /// </summary>
        int[]             arrayOfFits = new int[4];

        internal class ListElement : System.IComparable
        {
            internal String KeyWord, Context;
            internal AutoCompleteTypes Type;
            /// <summary>
            /// ResortForPhrase sets 2 for a prefix match, 1 for an entry of the requested context
            /// that is not a prefix match, and 0 otherwise.
            /// </summary>
            internal byte onTheList;            // если В начале (2) Внутри (1) не совпадает (0) 

            internal ListElement(String keyWord, String context, AutoCompleteTypes type)
            {
                KeyWord = keyWord;
                Context = context;
                Type = type;
            }

            /// <summary>
            /// Compares KeyWord with x.ToString(), so it works against another ListElement, whose
            /// ToString is its KeyWord, and against a plain string key as Find passes.
            /// </summary>
            int System.IComparable.CompareTo(Object x) { return KeyWord.CompareTo(x.ToString()); }
            public override String ToString() { return KeyWord; }
        }

        internal override string GetPhrase(int index)
        {
            return (base[Index[index]] as ListElement).KeyWord;
        }
        internal override string GetContext(int index)
        {
            return (base[Index[index]] as ListElement).Context;
        }
        internal override AutoCompleteTypes GetType(int index)
        {
            return (base[Index[index]] as ListElement).Type;
        }
        /// <summary>
        /// Here index is a level, not a display position. After a full ResortForPhrase,
        /// GetCountOfFits(2) is the number of leading prefix-match rows and GetCountOfFits(1) the
        /// end of the rows that match at least by context.
        /// </summary>
        internal override int GetCountOfFits(int index)
        {
            return arrayOfFits[index];
        }
        /// <summary>
        /// A leading '[' is ignored so a bracketed name being typed still matches. Without a
        /// context, an entry gets level 2 if its keyword starts with the phrase ignoring case, else
        /// 0, so an empty phrase puts every entry at 2. With a context, only entries of that table
        /// score: 2 for a prefix match or an empty phrase, else 1. Entries with an empty context,
        /// such as keywords and tables, get 0.
        /// </summary>
        internal override void ResortForPhrase(string phrase, string context)
        {
            if (phrase.Length > 0 && phrase[0] == LeftBracket) { phrase = phrase.Remove(0, 1); }
            for (int i = 0; i < arrayOfFits.Length; i++) { arrayOfFits[i] = 0; }
            if (String.IsNullOrEmpty(context))
            {
                for (int i = 0; i < Count; i++)
                {
                    var value = base[i] as ListElement;
                    arrayOfFits[value.onTheList = ((value.KeyWord.StartsWith(phrase, StringComparison.InvariantCultureIgnoreCase)) ? (byte)2 : (byte)0)]++;
                }
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    var value = base[i] as ListElement;
                    byte level = 0;
                    if (String.Compare(value.Context, context, true) == 0)
                    {
                        if (phrase.Length > 0) {
                            level = value.KeyWord.StartsWith(phrase, StringComparison.InvariantCultureIgnoreCase) ? (byte)2 : (byte)1;
                        } else {
                            level = 2;
                        }
                    } 
                    arrayOfFits[value.onTheList = level]++;                    
                }
            }
            // When nothing matches by prefix and the phrase is longer than one character, Index
            // keeps its previous order.
            if (arrayOfFits[2] + arrayOfFits[3] == 0 && phrase.Length > 1)
            {
                return;
            }                        
            // Counting sort by level: newIndex holds the first display slot of each level, highest
            // first, and walking the sorted base list keeps alphabetical order within a level.
            // With 3 entries at level 2, 2 at level 1 and 5 at level 0, the slots start at 0, 3
            // and 5.
            var newIndex = new Int32[4];
            newIndex[2] = arrayOfFits[3];
            newIndex[1] = arrayOfFits[2] + newIndex[2];
            newIndex[0] = arrayOfFits[1] + newIndex[1];
            for (int i = 0; i < Count; i++)            
                Index[newIndex[(base[i] as ListElement).onTheList]++] = i;                            
            
            // Turns the counts into running totals from the top level down. In the example above
            // arrayOfFits becomes 10, 5, 3 for levels 0, 1, 2, which OnPaint compares with display
            // positions to pick row colours.
            arrayOfFits[2] += arrayOfFits[3];
            arrayOfFits[1] += arrayOfFits[2];
            arrayOfFits[0] += arrayOfFits[1];
        }
        /// <summary>
        /// Returns a position in the sorted base list, not a display position, and a negative
        /// number when the key is absent. With duplicate names, any one of them may be found.
        /// </summary>
        internal override int Find(string key)
        {
            // Names are kept without brackets, so a bracketed name is looked up without them.
            return BinarySearch(key.Trim(LeftBracket, ']'));
        }
    }

    /// <summary>
    /// The popup reads from this view. Every index argument except GetCountOfFits's is a row
    /// position in the current ranking.
    /// </summary>
    abstract class IntelisenseList : ArrayList
    {
        internal abstract string GetPhrase(int index);
        internal abstract string GetContext(int index);        
        internal abstract AutoCompleteTypes GetType(int index);
        internal abstract int GetCountOfFits(int index);
        internal abstract void ResortForPhrase(string phrase, string context);
        internal abstract int Find(string key);
    }

    /// <summary>
    /// Borderless form with two modes chosen by IsPopup: a scrollable list of 19-pixel rows with
    /// icon, name and right-aligned context, or a single-line tooltip.
    /// </summary>
    internal class SQLPopup : Form
    {
        private const int WS_CHILD = 0x40000000;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        /// <summary>
        /// With 19-pixel rows about ten rows fit, matching the LargeChange of 10 and the ten-row
        /// window kept by MoveSelection and MoveScroll.
        /// </summary>
        internal const int CONTROL_HEIGHT = 192;
        SQLEditor EditorForm;
        internal bool IsPopup;
        string toolTip;
        VScrollBar scroll;
        /// <summary>
        /// A display position in the current ranking, not a position in the base list.
        /// </summary>
        int SelectedIndex;
        IntelisenseList dataSource;

        Image[] imageList;

        internal SQLPopup(SQLEditor owner)
        {
            sFormat = new StringFormat();
            sFormat.Alignment = StringAlignment.Far;
            StartPosition = FormStartPosition.Manual;
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.AllPaintingInWmPaint, true);

            EditorForm = owner;
            Visible = false;

            // Indexed by each kind's AutoCompleteTypes value, so KeyWord, Tabele and Field must
            // lie in 0..2.
            imageList = new Image[3];
            imageList[(int)AutoCompleteTypes.KeyWord] = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "exec.png");
            imageList[(int)AutoCompleteTypes.Tabele] = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "table.png");
            imageList[(int)AutoCompleteTypes.Field] = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "field.png");
            scroll = new VScrollBar();
            scroll.ValueChanged += new System.EventHandler(scroll_ValueChanged);
            Controls.Add(scroll);
        }

        void scroll_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Makes ShowAutocomplete and ShowToolTip return at once if either is re-entered while it
        /// changes bounds or visibility.
        /// </summary>
        bool lockShow;
        internal void ShowAutocomplete()
        {
            if (lockShow || dataSource == null) return;
              
            lockShow = true;

            if (scroll.Maximum != dataSource.Count - 1)
            {
                scroll.Maximum = dataSource.Count - 1;
                scroll.LargeChange = 10;
            }
            
            IsPopup = true;
            // BoundsSpecified.Size applies only the 360 by 192 size and leaves the location to the
            // caller.
            SetBounds(0, 0, 360, CONTROL_HEIGHT, BoundsSpecified.Size);
            if (!scroll.Visible)
            {
                scroll.Visible = true;
                Visible = true;
            }            
            lockShow = false;
        }
        internal void ShowToolTip(string toolText, int x, int y)
        {
            if (lockShow) return;
            lockShow = true;

            IsPopup = false;
            scroll.Visible = false;
            toolTip = toolText;
            var area = TextRenderer.MeasureText(toolText, Font);
            SetBounds(x, y, area.Width + 3, area.Height + 3);
            Visible = true;
            lockShow = false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // The three ORed values equal WS_EX_TOPMOST, WS_EX_TOOLWINDOW and WS_EX_NOACTIVATE
                // above. The window stays on top, stays off the taskbar and does not take
                // activation from the editor.
                CreateParams baseParams = base.CreateParams;
                // no WS_CHILD: under Mono a child window without a parent is never shown
                baseParams.ExStyle |= (int)(0x00000008 | 0x00000080 | 0x08000000);
                return baseParams;
            }
        }

        StringFormat sFormat;
        char LeftBracket = '[', RightBracket = ']';
        /// <summary>
        /// False when the top-ranked entry does not start with the typed phrase. The selection is
        /// then drawn as a dotted frame and ApplyContext inserts nothing.
        /// </summary>
        bool correct = true;

        protected override void OnPaint(PaintEventArgs e)
        {        
            Graphics canvas = e.Graphics;

            if (!IsPopup)
            {
                canvas.FillRectangle(SystemBrushes.Info, 0, 0, Width, Height);
                canvas.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
                if (toolTip != null)
                {
                    canvas.DrawString(toolTip, Font, Brushes.Black, 2, 2);
                }
            }
            else
            {
                int width = 0;
                // Text area of a row: it starts right of the 19-pixel icon column, ends before the
                // scroll bar, and moves down one row per entry.
                Rectangle topDraw = new Rectangle(19, 1, Width - scroll.Width - 20, 19);
                // Drawing starts at the first visible row and stops once the next row's top
                // reaches CONTROL_HEIGHT.
                for (int i = scroll.Value; i < dataSource.Count; i++)
                {
                    canvas.DrawImage(imageList[(int)dataSource.GetType(i)], new Rectangle(1, topDraw.Y + 1, 19, 19));
                    
                    bool select = (i == SelectedIndex);
                    Brush textBrush;

                    if (select && correct)
                    {
                        canvas.FillRectangle(SystemBrushes.Highlight, topDraw);
                        textBrush = SystemBrushes.HighlightText;
                    }
                    else
                    {
                        // Rows below GetCountOfFits(2) are prefix matches (white), rows below
                        // GetCountOfFits(1) are context-only matches (AliceBlue), and the rest are
                        // LightYellow.
                        Brush fillBrush = (i < dataSource.GetCountOfFits(2)) ? Brushes.White : ((i < dataSource.GetCountOfFits(1)) ? Brushes.AliceBlue : Brushes.LightYellow);
                        canvas.FillRectangle(fillBrush, topDraw);
                        textBrush = SystemBrushes.WindowText;
                    }
                    if (select && !correct)
                    {
                        Pen dashPen = new Pen(Brushes.Gray);
                        dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        canvas.DrawRectangle(dashPen, topDraw.X, topDraw.Y, topDraw.Width, topDraw.Height - 1);
                    }
                    int addWidth = 0;
                    String right = dataSource.GetContext(i);
                    if (right.Length > 0)
                    {
                        canvas.DrawString(right, Font, Brushes.Blue, topDraw.Right, topDraw.Y + 3, sFormat);
                        addWidth = (int)canvas.MeasureString(right, Font).Width;
                    }
                    String left = dataSource.GetPhrase(i);
                    // Needed width is the context width plus the name width plus 26 pixels for
                    // icon and margins; the widest visible row decides.
                    addWidth += (int)canvas.MeasureString(left, Font).Width + 26;                    
                    if (width < addWidth) { width = addWidth; }
                    canvas.DrawString(left, Font, textBrush, topDraw.X, topDraw.Y + 3);
                    topDraw.Y += topDraw.Height;
                    if (topDraw.Top >= CONTROL_HEIGHT) break;
                }
                // A row too wide for the form widens it and repaints at once. The border is drawn
                // only on a pass that needed no widening.
                if (Width < width)
                {
                    Width = width;
                    Refresh();
                }
                else
                {
                    canvas.DrawRectangle(Pens.DimGray, 0, 0, Width - 1, Height - 1);
                }
            }
        }
        protected override void OnResize(EventArgs e)
        {
            if (IsPopup)
            {
                scroll.SetBounds(Width - scroll.Width - 1, 1, scroll.Width, Height - 2);
            }
            else
            {
                Invalidate();
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            correct = true;
            // Rows are 19 pixels high, so a click at y = 45 with the list scrolled to 5 selects
            // row 45 / 19 + 5 = 7.
            SelectedIndex = (e.Y / 19) + scroll.Value;
            Invalidate();
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            ApplyContext(false, false);
            this.Visible = false;
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (IsPopup)
            {
                // One wheel notch of +120 upward gives a step of -1, moving the selection up one
                // row.
                MoveSelection(e.Delta / -120);
            }
        }

        /// <summary>
        /// The first call after the selection became incorrect only marks it correct and repaints,
        /// without moving. Otherwise the index is clamped to the list and the scroll bar follows so
        /// the selection stays among the ten visible rows. A scroll change repaints through
        /// scroll_ValueChanged, so Invalidate is needed only when the scroll value stays put.
        /// </summary>
        internal void MoveSelection(int step)
        {
            if (!correct)
            {
                correct = true;
                Invalidate();
                return;
            }
            if (!IsPopup || dataSource == null) return;
            SelectedIndex += step;
            if (SelectedIndex < 0) SelectedIndex = 0;
            if (SelectedIndex >= dataSource.Count) SelectedIndex = dataSource.Count - 1;

            if (scroll.Value > SelectedIndex)
            {
                scroll.Value = SelectedIndex;
            }
            else
            {
                if (scroll.Value + 9 < SelectedIndex)
                {
                    scroll.Value = SelectedIndex - 9;
                }
                else
                {
                    Invalidate();
                }
            }
        }

        internal void FindPhrase(string phrase, string context)
        {
            if (dataSource != null)
            {
                dataSource.ResortForPhrase(phrase, context);
                // When correct is already true this moves the selection to row 0. When it is false
                // the call only sets correct, which is recomputed below.
                MoveSelection(-SelectedIndex);
                if (phrase.Length > 0 && phrase[0] == LeftBracket) { phrase = phrase.Remove(0, 1); }
                // True only if the first ranked entry starts with the phrase, ignoring case and a
                // leading '['.
                correct = dataSource.GetPhrase(0).IndexOf(phrase, StringComparison.InvariantCultureIgnoreCase) == 0;
                Invalidate();
            }
        }

        /// <summary>
        /// Inserts the selected entry through ChangeWord and returns true, or returns false and
        /// changes nothing when the selection is not correct. Keywords go in unchanged. With the
        /// editor's SQLColorCheck on, a name is bracketed if enforceBrackets is set or it contains
        /// a space or dot. A field with enforceTableName gets its table as prefix, which is
        /// bracketed by the same test whatever SQLColorCheck is.
        /// </summary>
        internal bool ApplyContext(bool enforceBrackets, bool enforceTableName)
        {            
            if (correct)
            {
                string phrase = dataSource.GetPhrase(SelectedIndex);
                AutoCompleteTypes type = dataSource.GetType(SelectedIndex);
                if (AutoCompleteTypes.KeyWord != type)    
                {
                    if (EditorForm.SQLColorCheck)
                    {
                        if (enforceBrackets || phrase.Contains(" ") || phrase.Contains("."))
                        {
                            phrase = String.Concat(LeftBracket.ToString(), phrase, RightBracket.ToString());
                        }
                    }
                    if (enforceTableName && type == AutoCompleteTypes.Field)
                    {
                        string context = dataSource.GetContext(SelectedIndex);
                        if (enforceBrackets || context.Contains(" ") || context.Contains("."))
                        {
                            context = String.Concat(LeftBracket.ToString(), context, RightBracket.ToString());
                        }
                        // Field Unit Price of table Sales Lines, with SQLColorCheck on and
                        // enforceTableName set, gives [Sales Lines].[Unit Price].
                        phrase = context + "." + phrase;
                    }
                }
                EditorForm.ChangeWord(phrase);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Scrolls by a relative amount, clamped to 0 and to Maximum - 9, the last start that still
        /// shows ten rows. With Maximum 30 and a request landing on 25, the value becomes 21.
        /// </summary>
        internal void MoveScroll(int value)
        {
            value += scroll.Value;
            if (value < 0) value = 0;
            if (value + 10 > scroll.Maximum) value = scroll.Maximum - 9;
            scroll.Value = value;
        }
        internal IntelisenseList DataSource { get { return dataSource; } set { dataSource = value; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EditorForm = null;
                if (imageList != null)
                {
                    foreach (var item in imageList)
                        item.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}

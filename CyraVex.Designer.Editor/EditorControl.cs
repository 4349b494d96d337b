/*
 * Hosts a formula as a flat, ordered list of statement items and edits it with the mouse. Each
 * paint lays items out as wrapping words and stores their rectangles, which clicks, hovers and
 * drags hit-test to pick an item or an index range. Picking opens a symbol, value, bracket or
 * selection popup; its highlight events draw preview markers and most select events splice the
 * list after pushing an undo snapshot for Ctrl+Z and Ctrl+Y. Function calls sit inline as
 * function, FunctionStart, argument and FunctionStop items, located by level-counting scans.
 * ToSource and FromSource convert the list to and from text through EditorSource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using CyraVex.Designer.Editor.Forms;
using CyraVex.Resources;

namespace CyraVex.Designer.Editor
{
    /// <summary>
    /// Custom-drawn control whose item list is its only model: paint, hit testing, the structure
    /// queries and every edit index into it, and the structure helpers expect function and bracket
    /// markers in it to stay paired.
    /// </summary>
    public class EditorControl : Control
    {
        /// <summary>
        /// Chooses the gesture that opens an item's popup. In SingleClick mode hovering also moves
        /// the current item; DoubleClick mode needs a double click.
        /// </summary>
        public enum EditorEventType
        {
            SingleClick = 0,
            DoubleClick = 1
        }

        /// <summary>
        /// Result flags of FromSource. The values are bits so several can be combined, and
        /// EditorSource's own result is cast straight into this type.
        /// </summary>
        [Flags ]
        public enum FromSourceInfo
        {
            Ok = 0,
            CrcFail = 1,
            ResultTypeDifferent = 32,
            VariableToConstant = 64,

            /// <summary>
            /// Error is the shared bit. SourceError and EditorError both include it, so a (result
            /// &amp; Error) == Error test catches either one, while CrcFail, ResultTypeDifferent
            /// and VariableToConstant keep the loaded list in place.
            /// </summary>
            Error = 1024,

            SourceError = 1024 | 2048,
            EditorError = 1024 | 16384,
        }

        /// <summary>
        /// Pairs one statement with the state this control keeps for it: Rectangle is rewritten by
        /// every paint and Drawing is set by the popup highlight handlers.
        /// </summary>
        public class EditorItem
        {
            private EditorContext.Statement statement;

            internal Rectangle Rectangle;
            internal EditorControl.Drawing Drawing;
            
            public EditorContext.Statement Statement 
            {
                get { return statement; }
                set 
                {
                    // Only a statement with the same Type and DataType may replace the held one,
                    // so a swap cannot change the kind of slot the item fills; null or a mismatch
                    // throws.
                    if (value == null || value.Type != statement.Type || value.DataType != statement.DataType)
                        throw new InvalidOperationException("Invalid statement.");
                    statement = value;
                }
            }

            public EditorItem(EditorContext.Statement statement)
            {
                this.statement = statement;
            }

            /// <summary>
            /// Builds a new item around a clone of the statement, so snapshots and clipboard copies
            /// don't share it with the live list; the copy's Rectangle and Drawing start at their
            /// defaults.
            /// </summary>
            internal EditorItem Copy()
            {
                return new EditorItem((EditorContext.Statement)statement.Clone());
            }
        }

        public delegate void CurrentChanged(object sender);

        #region Private fields and constants.

        private static Font FONT;
        private static Font FONT_SELECTED;
        private static StringFormat FORMAT_TEXT;
        private static Brush SELECTED_TEXT_BRUSH;
        private static Pen SELECTED_TEXT_PEN;
        private static Int32 BORDER_WIDTH;
        /// <summary>
        /// A text row is LINE_HEIGHT pixels tall and rows are LINE_HEIGHT + LINE_PADDING apart, so
        /// paint steps 24 pixels per row and the scroll bar counts in rows.
        /// </summary>
        private static Int32 LINE_HEIGHT;
        private static Int32 LINE_PADDING;

        private const string COMMAND_DELETE_BEFORE = "DELETE_BEFORE";
        private const string COMMAND_DELETE_AFTER = "DELETE_AFTER";
        private const string COMMAND_ADD_BEFORE = "ADD_BEFORE";
        private const string COMMAND_ADD_AFTER = "ADD_AFTER";
        
        private const string CLIPBOARD_DEFAULT_KEY = "CyraVex.Designer.Editor";
        /// <summary>
        /// Pixels the pointer must move from the press point on either axis before a press becomes
        /// a range drag; with 5, a 6-pixel move starts selecting.
        /// </summary>
        private const Int32 DRAG_OFFSET = 5;
        
        private static Font INFO_FONT;
        private static Icon INFO_ICON;
        private const Int32 ICON_PADDING = 2;

        #endregion

        [Serializable]
        internal enum Drawing
        { 
            None = 0,
            Start = 1,
            Stop = 2,
            Strikeout = 8
        }

        static EditorControl()
        {
            BORDER_WIDTH = 1;
            LINE_HEIGHT = 23;
            LINE_PADDING = 1;

            FONT = new Font("Verdana", 10.0f, FontStyle.Regular);
            FONT_SELECTED = new Font("Verdana", 10.0f, FontStyle.Underline);

            // MeasureTrailingSpaces lets paint measure a lone space to get the gap between items;
            // without it the typographic format gives that string no width. NoWrap keeps every
            // name on one line inside its rectangle.
            FORMAT_TEXT = (StringFormat)StringFormat.GenericTypographic.Clone();
            FORMAT_TEXT.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            FORMAT_TEXT.Alignment = StringAlignment.Near;
            FORMAT_TEXT.LineAlignment = StringAlignment.Center;

            // Fill and edge colours of the band drawn behind items in the drag selection.
            SELECTED_TEXT_BRUSH = new SolidBrush(Color.FromArgb(255, 200, 80));
            SELECTED_TEXT_PEN = Pens.Orange;

            INFO_FONT = new Font("Verdana", 8.0f, FontStyle.Italic);
            // The icon drawn in the bottom-left corner beside the info message set by pastes and
            // loads.
            INFO_ICON = Resources.Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Status.Info.ico");
        }

        public EditorContext Context
        {
            get { return context; }
            set
            {
                // Setting a context rebuilds the list through Init, which also discards the undo
                // history, so no statement taken from the old context survives.
                context = value;
                Init();
            }
        }

        public EditorEventType EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }

        /// <summary>
        /// Wraps the live list instead of copying it, so callers see later edits but cannot make
        /// any.
        /// </summary>
        public ReadOnlyCollection<EditorItem> Items { get { return new ReadOnlyCollection<EditorItem>(items); } }
        /// <summary>
        /// The item picked by the last click or hover, or null. Range drags reset it to null
        /// without raising OnCurrentChanged.
        /// </summary>
        public EditorItem Current { get { return current; } }

        public event CurrentChanged OnCurrentChanged;

        private EditorContext context;
        private EditorEventType eventType;
        /// <summary>
        /// The formula as a flat ordered list; position alone encodes function calls and bracket
        /// nesting.
        /// </summary>
        private List<EditorItem> items;
        private EditorItem current;
        
        /// <summary>
        /// The popup now open, or null; mouse move handling is skipped while it is visible.
        /// </summary>
        private Form popUp;
        /// <summary>
        /// One tooltip for the whole control; its Tag holds the item it currently describes.
        /// </summary>
        private ToolTip help;

        /// <summary>
        /// Undo snapshots, each a full copy of the list, oldest first. backIndex is the entry shown
        /// during undo and redo, or back.Count when the live list is newer than every entry;
        /// backFlag marks a top entry pushed by Undo itself to save the state it left.
        /// </summary>
        private List<List<EditorItem>> back;
        private Int32 backIndex;
        private Boolean backFlag;

        /// <summary>
        /// Press point and latest pointer point in client pixels; (-1, -1) means no press is being
        /// tracked.
        /// </summary>
        private Point dragStart;
        private Point dragStop;
        /// <summary>
        /// First and last item index of the drag selection, -1 when none. Paint highlights this
        /// inclusive range and the selection popup carries it in its Tag.
        /// </summary>
        private Int32 dragStartIndex;
        private Int32 dragStopIndex;

        /// <summary>
        /// Message shown at the bottom after a paste or load changed something; cleared on each
        /// left press and at the start of each FromSource message choice.
        /// </summary>
        private String info;
        /// <summary>
        /// Click count of the last left press, read on release to tell a single click from a double
        /// one.
        /// </summary>
        private Int32 clicks;

        #region Controls.

        private VScrollBar scroll;

        #endregion
        
        public EditorControl()
        {
            // OptimizedDoubleBuffer with AllPaintingInWmPaint and Opaque lets OnPaint repaint
            // everything itself without flicker, and Selectable lets the control take focus so
            // ProcessDialogKey receives the undo keys.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            context = new EditorContext();
            items = new List<EditorItem>();

            help = new ToolTip();
            help.ToolTipIcon = ToolTipIcon.Info;
            help.ToolTipTitle = String.Empty;
            // Starts with an empty tip; SetToolTip fills in title and text for each hovered item.
            help.SetToolTip(this, String.Empty);

            scroll = new VScrollBar();
            // Docked to the right: paint subtracts its width from the text area, and its Value
            // counts rows scrolled off the top.
            scroll.Dock = DockStyle.Right;
            scroll.Enabled = false;
            Controls.Add(scroll);
            scroll.ValueChanged += Scroll_ValueChanged;

            back = new List<List<EditorItem>>();
            backIndex = 0;
            backFlag = false;

            // Seeds the list with the default item for the fresh empty context.
            Init();
        }
        
        #region Overridables.

        /// <summary>
        /// Items made by edits, Init and FromSource come from here, so a derived control can supply
        /// its own EditorItem type; Copy, clipboard reads and the paste fallback for unknown
        /// variables construct EditorItem directly.
        /// </summary>
        protected virtual EditorItem CreateItem(EditorContext.Statement statement)
        {
            return new EditorItem(statement);
        }

        #endregion

        #region Special methods.

        /// <summary>
        /// Clears the list together with the whole undo history.
        /// </summary>
        private void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// clearHistory == false keeps the undo history. Undo and Redo rebuild the list through this
        /// overload, and without it they would erase the history they are restoring from.
        /// </summary>
        private void Clear(Boolean clearHistory)
        {
            items.Clear();

            // Selection and drag state refer to positions in the old list, so they are reset with
            // it; current is dropped without raising OnCurrentChanged.
            current = null;

            dragStart = new Point(-1, -1);
            dragStop = new Point(-1, -1);
            dragStartIndex = -1;
            dragStopIndex = -1;
            info = null;

            if (clearHistory)
            {
                back.Clear();
                backIndex = 0;
                backFlag = false;
            }
        }

        /// <summary>
        /// Resets to a one-item formula: a default variable looked up by an id picked from the
        /// context's return type, or the context's empty statement when that lookup gives null or
        /// the type has no case. With a null context the list stays empty. The undo history is
        /// always discarded.
        /// </summary>
        private void Init()
        {
            Clear();

            if (context != null)
            {
                EditorContext.Statement statement = null;

                switch (context.ReturnType)
                {
                    case EditorContext.DataType.String: statement = context.Variables.GetStatement("VSE"); break;
                    case EditorContext.DataType.Double: statement = context.Variables.GetStatement("VDE"); break;
                    case EditorContext.DataType.Boolean: statement = context.Variables.GetStatement("VBT"); break;
                }

                if (statement == null)
                    statement = context.CreateEmptyStatement(context.ReturnType);

                items.Add(CreateItem(statement));
            }
        }

        /// <summary>
        /// Changes current and raises OnCurrentChanged only when the item differs; the return value
        /// tells callers whether a repaint is needed. Passing null clears the current item.
        /// </summary>
        private Boolean SetCurrent(EditorItem item)
        {
            if (current != item)
            {
                current = item;

                if (OnCurrentChanged != null)
                    OnCurrentChanged(this);

                return true;
            }

            return false;
        }

        private void SetToolTip(EditorItem item)
        {
            // The tip is rebuilt only when the hovered item differs from the one stored in
            // help.Tag, so moving within one item doesn't restart it.
            if (item != help.Tag)
            {
                // An empty text plus RemoveAll hides the previous tip before a new one is set;
                // with a null item the tip stays empty.
                help.SetToolTip(this, String.Empty);
                help.RemoveAll();

                if (item != null)
                {
                    if (item.Statement is EditorContext.VariableStatement)
                    {
                        EditorContext.VariableStatement statement = (EditorContext.VariableStatement)item.Statement;
                        help.ToolTipTitle = statement.Text;
                        help.SetToolTip(this, statement.Description);
                    }
                    else if (item.Statement is EditorContext.FunctionStatement)
                    {
                        EditorContext.FunctionStatement statement = (EditorContext.FunctionStatement)item.Statement;
                        help.ToolTipTitle = statement.Text;
                        help.SetToolTip(this, statement.Description);
                    }
                    else
                    {
                        // Other items are described by the function argument they fill.
                        // GetFunctionIndex gives a slot only when the parent is a Function item,
                        // which is why the parent's statement is cast to FunctionStatement and its
                        // Args indexed by that slot. Only Constant and Variable items get this
                        // tip.
                        Int32 index = GetFunctionIndex(item);
                        if (index != -1)
                        {
                            if (item.Statement.Type == EditorContext.Type.Constant || item.Statement.Type == EditorContext.Type.Variable)
                            {
                                EditorContext.FunctionStatement statement = (EditorContext.FunctionStatement)GetParent(item).Statement;
                                help.ToolTipTitle = statement.Text;
                                help.SetToolTip(this, statement.Args[index].Description);
                            }
                        }
                    }
                }

                // Stored even when null, so hovering over empty space again does no work.
                help.Tag = item;
            }
        }

        /// <summary>
        /// Hit-tests against the rectangles stored by the last paint, so it matches only what was
        /// drawn. Returns the first item whose rectangle contains the point, or null over empty
        /// space.
        /// </summary>
        private EditorItem GetItem(Point p)
        {
            foreach (EditorItem item in items)
            {
                if (item.Rectangle.Contains(p))
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Removes every preview marker; each highlight handler calls it first so only the latest
        /// command's preview is drawn.
        /// </summary>
        private void ClearDrawing()
        {
            foreach (EditorItem item in items)
                item.Drawing = Drawing.None;
        }

        /// <summary>
        /// Returns the DataType of the first item whose type is not None; an empty list or one with
        /// no typed item gives None. Popups and FromSource use it as the type of a whole
        /// expression.
        /// </summary>
        private EditorContext.DataType GetDataType(List<EditorItem> l)
        {
            for (Int32 i = 0; i < l.Count; i++)
            {
                if (l[i].Statement.DataType != EditorContext.DataType.None)
                    return l[i].Statement.DataType;
            }

            return EditorContext.DataType.None;
        }

        /// <summary>
        /// Gives the argument slot an item occupies inside its directly enclosing function call, or
        /// -1 when its parent is a bracket or there is no parent.
        /// </summary>
        private Int32 GetFunctionIndex(EditorItem current)
        {
            EditorItem item = GetParent(current);
            
            if (item != null && item.Statement.Type == EditorContext.Type.Function)
                return GetFunctionIndex(current, item);
            
            return -1;
        }

        /// <summary>
        /// Scans forward from the first item after the function's FunctionStart. A separator at
        /// level 0 advances the slot by one; a comparator takes the next slot and advances by two,
        /// since it stands between two operands. Example: [f, FunctionStart, c0, cmp, c1,
        /// FunctionStop] gives c0 slot 0, cmp slot 1 and c1 slot 2.
        /// </summary>
        private Int32 GetFunctionIndex(EditorItem current, EditorItem function)
        {
            Int32 current_index = items.IndexOf(function);
            if (current_index != -1)
            {
                // Skips the function item and its FunctionStart, which function insertion places
                // directly after it.
                current_index += 2;
            
                Int32 index = 0;
                Int32 level = 0;
            
                while (current_index < items.Count)
                {
                    EditorItem item = items[current_index];
                    if (item.Statement.Type == EditorContext.Type.None)
                    {
                        if (item.Statement is EditorContext.CodeStatement)
                        {
                            EditorContext.CodeStatement code = (EditorContext.CodeStatement)item.Statement;
                            // An inner FunctionStart lowers level and its FunctionStop raises it
                            // back, so items of a nested call are seen at a negative level and are
                            // not counted.
                            if (code.CodeType == EditorContext.CodeType.FunctionStart)
                                level--;
                            else if (code.CodeType == EditorContext.CodeType.FunctionStop)
                                level++;
                            else if (code.CodeType == EditorContext.CodeType.FunctionArgumentSeparator && level == 0)
                                index++;
                        }
                    }
                    else if (item.Statement.Type == EditorContext.Type.Comparator)
                    {
                        if (level == 0)
                        {
                            if (item == current)
                                return index + 1;
                            else
                                index += 2;
                        }
                    }

                    // Operands, separators and any other item met at level 0 report the slot
                    // reached so far.
                    if (level == 0 && current == item)
                        return index;
                
                    current_index++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Finds the innermost Function item or opening bracket that encloses an item by walking
        /// backwards and counting closing markers passed, so a call or group already closed is
        /// stepped over. Returns null for top-level items and for items not in the list.
        /// </summary>
        private EditorItem GetParent(EditorItem current)
        {
            Int32 current_index = items.IndexOf(current);
            if (current_index != -1)
            {
                // Starting one step back from a function, an opening bracket or a FunctionStop
                // keeps the scan from returning the item itself or counting the stop of the call
                // asked about. Example: in [f, FunctionStart, x, FunctionStop] every item after f
                // gets f as parent, while f gets null.
                if (current.Statement.Type == EditorContext.Type.None)
                {
                    if (current.Statement is EditorContext.CodeStatement)
                    {
                        if (((EditorContext.CodeStatement)current.Statement).CodeType == EditorContext.CodeType.FunctionStop)
                            current_index--;
                    }
                }
                else if (current.Statement.Type == EditorContext.Type.Function)
                    current_index--;
                else if (current.Statement.Type == EditorContext.Type.Bracket && ((EditorContext.BracketStatement)current.Statement).BracketType == EditorContext.BracketType.Start)
                    current_index--;

                // bracket and function count closing markers still waiting for their openers; an
                // opener is returned only when both are zero.
                Int32 bracket = 0;
                Int32 function = 0;
            
                while (current_index >= 0)
                {
                    EditorItem item = items[current_index];
                    if (item.Statement.Type == EditorContext.Type.None)
                    {
                        if (item.Statement is EditorContext.CodeStatement)
                        {
                            if (((EditorContext.CodeStatement)item.Statement).CodeType == EditorContext.CodeType.FunctionStop)
                                function++;
                        }
                    }
                    else if (item.Statement.Type == EditorContext.Type.Function)
                    {
                        if (function == 0 && bracket == 0)
                            return item;
                        else
                            function--;
                    }
                    else if (item.Statement.Type == EditorContext.Type.Bracket)
                    {
                        EditorContext.BracketStatement statement = (EditorContext.BracketStatement)item.Statement;
                        if (statement.BracketType == EditorContext.BracketType.Start)
                        {
                            if (function == 0 && bracket == 0)
                                return item;
                            else
                                bracket--;
                        }
                        else if (statement.BracketType == EditorContext.BracketType.Stop)
                            bracket++;
                    }
                
                    current_index--;
                }
            }

            return null;
        }

        private EditorItem GetFunctionStart(EditorItem function)
        {
            // Gives the same result as GetParent for the given item.
            return GetParent(function);
        }
        
        /// <summary>
        /// Returns the FunctionStop closing a function item: scanning from two places after it,
        /// each inner FunctionStart raises level and a FunctionStop at level 0 ends the search.
        /// Null when the item is not listed or no stop is found. Example: [f, FunctionStart, g,
        /// FunctionStart, x, FunctionStop, FunctionStop] returns the last item, since g's stop is
        /// met at level 1.
        /// </summary>
        private EditorItem GetFunctionStop(EditorItem function)
        {
            Int32 current_index = items.IndexOf(function);
            if (current_index != -1)
            {
                current_index += 2;
                
                Int32 level = 0;
                
                while (current_index < items.Count)
                {
                    EditorItem item = items[current_index];
                    if (item.Statement.Type == EditorContext.Type.None)
                    {
                        if (item.Statement is EditorContext.CodeStatement)
                        {
                            EditorContext.CodeStatement code = (EditorContext.CodeStatement)item.Statement;
                            if (code.CodeType == EditorContext.CodeType.FunctionStart)
                                level++;
                            else if (code.CodeType == EditorContext.CodeType.FunctionStop)
                            {
                                if (level == 0)
                                    return item;
                                else
                                    level--;
                            }
                        }
                    }
                    
                    current_index++;
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Walks backwards to the opening bracket matching a closing one, raising level for each
        /// inner closing bracket passed; null when none matches or the item is not listed.
        /// </summary>
        private EditorItem GetBracketStart(EditorItem bracket)
        {
            Int32 current_index = items.IndexOf(bracket);
            if (current_index != -1)
            {
                current_index--;
                
                Int32 level = 0;
                
                while (current_index >= 0)
                {
                    EditorItem item = items[current_index];
                    if (item.Statement.Type == EditorContext.Type.Bracket)
                    {
                        EditorContext.BracketStatement statement = (EditorContext.BracketStatement)item.Statement;
                        if (statement.BracketType == EditorContext.BracketType.Start)
                        {
                            if (level == 0)
                                return item;
                            else
                                level--;
                        }
                        else if (statement.BracketType == EditorContext.BracketType.Stop)
                            level++;
                    }
                    
                    current_index--;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Forward counterpart of GetBracketStart: returns the closing bracket matching an opening
        /// one, stepping over nested pairs.
        /// </summary>
        private EditorItem GetBracketStop(EditorItem bracket)
        {
            Int32 current_index = items.IndexOf(bracket);
            if (current_index != -1)
            {
                current_index++;
                
                Int32 level = 0;
                
                while (current_index < items.Count)
                {
                    EditorItem item = items[current_index];
                    if (item.Statement.Type == EditorContext.Type.Bracket)
                    {
                        EditorContext.BracketStatement statement = (EditorContext.BracketStatement)item.Statement;
                        if (statement.BracketType == EditorContext.BracketType.Start)
                            level++;
                        else if (statement.BracketType == EditorContext.BracketType.Stop)
                        {
                            if (level == 0)
                                return item;
                            else
                                level--;
                        }
                    }

                    current_index++;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Gives a bracketed group's type as the first non-None DataType between the opening
        /// bracket and its match; a closing bracket defers to its opener. An empty or untyped group
        /// gives None, and the bracket Add commands then fall back to the return type.
        /// </summary>
        private EditorContext.DataType GetBracketDataType(EditorItem bracket)
        {
            EditorContext.BracketStatement statement = (EditorContext.BracketStatement)bracket.Statement;
            if (statement.BracketType == EditorContext.BracketType.Start)
            {
                Int32 index = items.IndexOf(bracket);
                if (index != -1)
                {
                    index++;

                    EditorItem stop = GetBracketStop(bracket);
                    while (index < items.Count)
                    {
                        // When no matching bracket exists stop stays null and the scan runs to the
                        // end of the list.
                        if (items[index] == stop)
                            break;

                        if (items[index].Statement.DataType != EditorContext.DataType.None)
                            return items[index].Statement.DataType;

                        index++;
                    }
                }
            }
            else if (statement.BracketType == EditorContext.BracketType.Stop)
                return GetBracketDataType(GetBracketStart(bracket));

            return EditorContext.DataType.None;
        }

        /// <summary>
        /// An operand starts at the item itself, since a function or an opening bracket is already
        /// the leftmost item of its unit.
        /// </summary>
        private EditorItem GetLeft(EditorItem item)
        {
            return item;
        }

        /// <summary>
        /// Gives the last item of the operand starting at this item: a function's FunctionStop, an
        /// opening bracket's match, or the item itself. With GetLeft it bounds the range operand
        /// commands act on; null when the closing marker can't be found.
        /// </summary>
        private EditorItem GetRight(EditorItem item)
        {
            if (items.IndexOf(item) != -1)
            {
                if (item.Statement.Type == EditorContext.Type.Function)
                    return GetFunctionStop(item);
                else if (item.Statement.Type == EditorContext.Type.Bracket)
                {
                    if (((EditorContext.BracketStatement)item.Statement).BracketType == EditorContext.BracketType.Start)
                        return GetBracketStop(item);
                }

            }

            return item;
        }

        /// <summary>
        /// Item just before the operand, or null at the start of the list; DisplayPopUp checks it
        /// for an operator before offering RemoveLeft.
        /// </summary>
        private EditorItem GetAtLeft(EditorItem item)
        {
            item = GetLeft(item);
            if (item != null)
            {
                Int32 index = items.IndexOf(item);
                if (index != -1 && index != 0)
                    return items[index - 1];
            }

            return null;
        }

        /// <summary>
        /// Item just after the operand's last item, or null when the operand ends the list or its
        /// end can't be found.
        /// </summary>
        private EditorItem GetAtRight(EditorItem item)
        {
            item = GetRight(item);
            if (item != null)
            {
                Int32 index = items.IndexOf(item);
                if (index != -1 && index != items.Count - 1)
                    return items[index + 1];
            }

            return null;
        }

        /// <summary>
        /// Turns the press and current points into an inclusive item index range, returned as X =
        /// first and Y = last, or (-1, -1) when no drag point is set or nothing is hit. The hit
        /// range is then widened toward whole calls and bracket pairs.
        /// </summary>
        private Point GetDragIndex()
        {
            if (dragStop.X != -1 && dragStop.Y != -1)
            {
                // Each point becomes an 8x4 probe centred on its X and on the middle of its row,
                // after Y is snapped down to a multiple of LINE_HEIGHT. Example: Y = 30 gives 30 /
                // 23 = 1, so the probe top is 23 + 11 = 34.
                Rectangle rs = new Rectangle(dragStart.X - 4, (dragStart.Y / LINE_HEIGHT) * LINE_HEIGHT + LINE_HEIGHT / 2, 8, 4);
                Rectangle rd = new Rectangle(dragStop.X - 4, (dragStop.Y / LINE_HEIGHT) * LINE_HEIGHT + LINE_HEIGHT / 2, 8, 4);

                Int32 left = Int32.MaxValue;
                Int32 right = Int32.MinValue;

                if (items.Count > 0)
                {
                    for (Int32 i = 0; i < items.Count; i++)
                    {
                        EditorItem item = items[i];
                        if (item.Rectangle.IntersectsWith(rs) || item.Rectangle.IntersectsWith(rd))
                        {
                            left = Math.Min(left, i);
                            right = Math.Max(right, i);
                        }
                    }

                    // When a probe lies below the last item, or below its top and right of it, the
                    // drag reaches past the end of the text and the range runs to the last item.
                    if (right != Int32.MinValue)
                    {
                        EditorItem item = items[items.Count - 1];
                        if (rs.Y > item.Rectangle.Bottom || rd.Y > item.Rectangle.Bottom)
                            right = items.Count - 1;
                        else
                        {
                            if (rs.Y > item.Rectangle.Top && rs.X > item.Rectangle.Right || rd.Y > item.Rectangle.Top && rd.X > item.Rectangle.Right)
                                right = items.Count - 1;
                        }
                    }
                }

                if (left != Int32.MaxValue)
                {
                    Int32 l = left;
                    Int32 r = right;

                    // Widening: a None or Comparator item pulls in its enclosing call or group on
                    // the left, a function extends to its FunctionStop, an opening bracket to its
                    // match and a closing bracket back to its opener. l and r grow apart from the
                    // loop bounds, so only the original hit range is examined.
                    for (Int32 index = left; index <= right; index++)
                    {
                        EditorItem item = items[index];
                        switch (item.Statement.Type)
                        {
                            case EditorContext.Type.None:
                            case EditorContext.Type.Comparator:
                                {
                                    EditorItem parent = GetParent(item);
                                    if (parent != null)
                                    {
                                        l = Math.Min(l, items.IndexOf(parent));
                                        if (parent.Statement.Type == EditorContext.Type.Function)
                                        {
                                            parent = GetFunctionStop(parent);
                                            if (item != null)
                                                r = Math.Max(r, items.IndexOf(parent));
                                        }
                                        else if (parent.Statement.Type == EditorContext.Type.Bracket)
                                        {
                                            parent = GetBracketStop(item);
                                            if (item != null)
                                                r = Math.Max(r, items.IndexOf(parent));
                                        }
                                    }
                                }
                                break;

                            case EditorContext.Type.Function:
                                {
                                    EditorItem function = GetFunctionStop(item);
                                    if (item != null)
                                        r = Math.Max(r, items.IndexOf(function));
                                }
                                break;

                            case EditorContext.Type.Bracket:
                                {
                                    EditorContext.BracketStatement statement = (EditorContext.BracketStatement)item.Statement;
                                    if (statement.BracketType == EditorContext.BracketType.Start)
                                    {
                                        EditorItem bracket = GetBracketStop(item);
                                        if (item != null)
                                            r = Math.Max(r, items.IndexOf(bracket));
                                    }
                                    else if (statement.BracketType == EditorContext.BracketType.Stop)
                                    {
                                        EditorItem bracket = GetBracketStart(item);
                                        if (item != null)
                                            l = Math.Min(l, items.IndexOf(bracket));
                                    }
                                }
                                break;
                        }
                    }

                    return new Point(l, r);
                }
            }

            return new Point(-1, -1);
        }

        #endregion

        #region Overrides.

        /// <summary>
        /// Lays out and draws in one pass: each item's rectangle is computed and stored here, and
        /// GetItem and GetDragIndex later hit-test those stored rectangles. Items flow left to
        /// right one space apart, wrap when the next name would pass the text width, and the whole
        /// layout shifts up one row step per scroll unit.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (g != null && Width > 0 && Height > 0)
            {
                g.FillRectangle(Brushes.White, 0, 0, Width, Height);

                Rectangle r = new Rectangle(BORDER_WIDTH, BORDER_WIDTH, Width - 2 * BORDER_WIDTH - 1 - scroll.Width, Height - 2 * BORDER_WIDTH - 1);

                Int32 space_width;
                // The measured width of one space is the gap between items; half of it, rounded
                // up, is the margin used around highlights and markers.
                SizeF space_size = g.MeasureString(" ", FONT, Int32.MaxValue, FORMAT_TEXT);

                space_width = (Int32)(Math.Ceiling(space_size.Width));

                Int32 center = (Int32)(Math.Ceiling(space_width * 0.5));
                Int32 x = r.X + center + 1;
                // Rows above the scroll position get negative y and are drawn outside the visible
                // area rather than skipped.
                Int32 y = r.Y - (scroll.Value) * (LINE_HEIGHT + LINE_PADDING);

                EditorItem item;
                // The loop step uses the rectangle just assigned, so x moves by the name width
                // plus one space. Example: x = 6, a 40-pixel name and a 4-pixel space give the
                // next x = 50.
                for (Int32 index = 0; index < items.Count; x += item.Rectangle.Width + space_width, index++)
                {
                    item = items[index];

                    space_size = g.MeasureString(item.Statement.Name, FONT, Int32.MaxValue, FORMAT_TEXT);
                    Int32 name_width = (Int32)(Math.Ceiling(space_size.Width));

                    if (x + name_width > r.Width)
                    {
                        // A wrapped row starts at r.X, without the half-space offset used on the
                        // first row.
                        x = r.X;
                        y += LINE_HEIGHT + LINE_PADDING;
                    }

                    item.Rectangle = new Rectangle(x, y, name_width, LINE_HEIGHT);

                    Color color = Color.Black;
                    switch (item.Statement.Type)
                    {
                        case EditorContext.Type.Constant: color = Color.FromArgb(163, 21, 21); break;
                        case EditorContext.Type.Operator: color = Color.FromArgb(0, 128, 0); break;
                        case EditorContext.Type.Comparator: color = Color.FromArgb(0, 128, 0); break;
                        case EditorContext.Type.Variable: color = Color.FromArgb(0, 0, 255); break;
                        case EditorContext.Type.Function: color = Color.FromArgb(43, 145, 175); break;
                        case EditorContext.Type.Bracket: color = Color.FromArgb(128, 128, 128); break;
                    }

                    // Underlining marks the current item and its partners: when current is a None
                    // item such as a FunctionStart, separator or FunctionStop, every None item
                    // with the same parent is underlined, so the whole call's punctuation lights
                    // up; for a bracket its match is underlined too.
                    Font font = item != current ? FONT : FONT_SELECTED;
                    if (current != null)
                    {
                        if (current.Statement.Type == EditorContext.Type.None)
                        {
                            if (item.Statement.Type == EditorContext.Type.None && GetParent(current) == GetParent(item))
                                font = FONT_SELECTED;
                        }
                        else if (current.Statement.Type == EditorContext.Type.Bracket)
                        {
                            EditorContext.BracketStatement statement = (EditorContext.BracketStatement)current.Statement;
                            EditorItem bracket = null;
                            switch (statement.BracketType)
                            {
                                case EditorContext.BracketType.Start:
                                    bracket = GetBracketStop(current);
                                    break;
                                case EditorContext.BracketType.Stop:
                                    bracket = GetBracketStart(current);
                                    break;
                            }
                            if (item == bracket)
                                font = FONT_SELECTED;
                        }
                    }

                    // The drag range is drawn as a band behind the text, widened by half a space
                    // on each side so neighbouring selected items join up, with lines along its
                    // top and bottom.
                    if (dragStartIndex != -1 && dragStopIndex != -1 && dragStartIndex <= index && index <= dragStopIndex)
                    {
                        Rectangle rect = new Rectangle(item.Rectangle.X - center, item.Rectangle.Y, item.Rectangle.Width + space_width, item.Rectangle.Height);
                        g.FillRectangle(SELECTED_TEXT_BRUSH, rect);
                        g.DrawLine(SELECTED_TEXT_PEN, rect.X, rect.Y, rect.Right, rect.Y);
                        g.DrawLine(SELECTED_TEXT_PEN, rect.X, rect.Bottom, rect.Right, rect.Bottom);
                    }

                    using (Brush brush = new SolidBrush(color))
                    {
                        g.DrawString(item.Statement.Name, font, brush, item.Rectangle, FORMAT_TEXT);
                    }

                    // Preview markers from the highlight handlers; bars sit half a space outside
                    // the name so they fall into the gap between items.
                    switch (item.Drawing)
                    {
                        case Drawing.None: break;
                        case Drawing.Start: g.DrawLine(Pens.Red, item.Rectangle.Left - center, item.Rectangle.Top, item.Rectangle.Left - center, item.Rectangle.Bottom); break;
                        case Drawing.Stop: g.DrawLine(Pens.Red, item.Rectangle.Right + center, item.Rectangle.Top, item.Rectangle.Right + center, item.Rectangle.Bottom); break;
                        case Drawing.Strikeout: g.DrawLine(Pens.Red, item.Rectangle.Left - center, item.Rectangle.Top + item.Rectangle.Height / 2, item.Rectangle.Right + center, item.Rectangle.Top + item.Rectangle.Height / 2); break;
                    }
                }

                // The info line is drawn only when the icon fits below the last text row, so it
                // doesn't overlap the text.
                if (!String.IsNullOrEmpty(info) && y + LINE_HEIGHT + LINE_PADDING + INFO_ICON.Height + ICON_PADDING < Height)
                {
                    g.DrawIcon(INFO_ICON, ICON_PADDING, Height - INFO_ICON.Height - ICON_PADDING);
                    g.DrawString(info, INFO_FONT, Brushes.Black, INFO_ICON.Width + 2 * ICON_PADDING, Height - ICON_PADDING - INFO_ICON.Height + (INFO_ICON.Height - INFO_FONT.Height) / 2);
                }

                // Scrolling stays enabled while scrolled, so the view can return to the top after
                // the text shrinks. Maximum uses the unscrolled end, y + Value * row step.
                // Example: Value 0, last row at y = 97, text height 100 gives (97 - 100) / 23 = 0,
                // then 0 + 1 + 1 = 2.
                scroll.Enabled = scroll.Value != 0 || y + LINE_HEIGHT + LINE_PADDING > r.Height;
                scroll.LargeChange = 1;
                scroll.Minimum = 0;
                scroll.Maximum = Math.Max(0, ((y + (scroll.Value) * (LINE_HEIGHT + LINE_PADDING) - r.Height) / LINE_HEIGHT + LINE_PADDING) + 1);
            }
        }

        /// <summary>
        /// A left press picks the item under the pointer, null over empty space, and starts
        /// tracking a possible drag; the click count is kept for OnMouseUp and the info message is
        /// dismissed.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                EditorItem item = GetItem(e.Location);
                if (SetCurrent(item))
                    Refresh();

                clicks = e.Clicks;
                dragStart = e.Location;
                dragStop = e.Location;
                dragStartIndex = -1;
                dragStopIndex = -1;
                info = null;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Ignored while a popup is visible. With the left button held this extends a drag; with no
        /// button it updates the hover tooltip and, in SingleClick mode, moves current with the
        /// pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (popUp == null || !popUp.Visible)
            {
                if (MouseButtons == MouseButtons.Left)
                {
                    dragStop = e.Location;
                    // A drag starts only after the pointer leaves the DRAG_OFFSET square around
                    // the press point; once a range exists every further move recomputes it.
                    if (dragStartIndex != -1 || Math.Abs(dragStart.X - dragStop.X) > DRAG_OFFSET || Math.Abs(dragStart.Y - dragStop.Y) > DRAG_OFFSET)
                    {
                        Point drag = GetDragIndex();
                        if (drag.X != dragStartIndex || drag.Y != dragStopIndex)
                        {
                            dragStartIndex = drag.X;
                            dragStopIndex = drag.Y;
                            // current is cleared directly rather than through SetCurrent, so no
                            // OnCurrentChanged is raised for a drag and the later release sees no
                            // current item.
                            current = null;
                            Refresh();
                        }
                    }
                }
                else if (MouseButtons == MouseButtons.None)
                {
                    EditorItem item = GetItem(e.Location);
                    if (eventType == EditorEventType.SingleClick)
                    {
                        if (SetCurrent(item))
                            Refresh();
                    }

                    SetToolTip(item);
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// On release, a drag range opens the selection popup; otherwise a single click in
        /// SingleClick mode or a double click in DoubleClick mode opens the popup for the item
        /// under the pointer. Releasing over empty space leaves current null and opens nothing.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (popUp != null && popUp.Visible)
                    popUp.Visible = false;

                if (dragStartIndex != -1 && dragStopIndex != -1)
                    DisplayPopUp();
                else if (clicks < 2)
                {
                    if (eventType == EditorEventType.SingleClick)
                    {
                        EditorItem item = GetItem(e.Location);
                        if (item != current)
                        {
                            if (SetCurrent(item))
                                Refresh();
                        }

                        if (current != null)
                            DisplayPopUp();
                    }
                }
                else if (eventType == EditorEventType.DoubleClick)
                {
                    EditorItem item = GetItem(e.Location);
                    if (item != current)
                    {
                        if (SetCurrent(item))
                            Refresh();
                    }

                    if (current != null)
                        DisplayPopUp();
                }

                // Only the pixel points are reset; the index range stays so the selection remains
                // highlighted while its popup is open.
                dragStart = new Point(-1, -1);
                dragStop = new Point(-1, -1);
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Converts wheel movement into rows. Example: Delta = 120 with 3 scroll lines and a
            // 120 delta per notch moves Value up 3 rows; the result is kept at or above 0 and at
            // or below Maximum - LargeChange + 1, which is Maximum once paint has set LargeChange
            // to 1.
            Int32 value = scroll.Value - ((e.Delta * SystemInformation.MouseWheelScrollLines) / SystemInformation.MouseWheelScrollDelta);

            if (value < 0)
                value = 0;
            else if (value > scroll.Maximum - scroll.LargeChange)
                value = scroll.Maximum - scroll.LargeChange + 1;

            // When the value changes, ValueChanged repaints through Scroll_ValueChanged.
            scroll.Value = value;

            Invalidate();

            base.OnMouseWheel(e);
        }

        #endregion

        #region Events.

        private void Scroll_ValueChanged(Object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Handles Ctrl+Z and Ctrl+Y while the control has focus and reports them as handled; every
        /// other key, including other Ctrl combinations, goes to the base handling.
        /// </summary>
        protected override Boolean ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.Control) == Keys.Control)
            {
                if ((keyData & Keys.KeyCode) == Keys.Z)
                {
                    Undo();
                    return true;
                }
                else if ((keyData & Keys.KeyCode) == Keys.Y)
                {
                    Redo();
                    return true;
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Records an undo point: the list is copied and pushed, after dropping every entry above
        /// backIndex so an edit made after undoing discards the redo states. Each edit handler
        /// calls it before changing the list. Example: [A, B, C] with backIndex 1 (showing B) loses
        /// C and B, then the live B is pushed, giving [A, B] with backIndex 2.
        /// </summary>
        private void DoUndo()
        {
            List<EditorItem> l = new List<EditorItem>();
            for (Int32 i = 0; i < items.Count; i++)
            {
                l.Add(items[i].Copy());
            }

            while (backIndex < back.Count)
            {
                back.RemoveAt(back.Count - 1);
                backFlag = false;
            }

            back.Add(l);
            backIndex = back.Count;
        }

        /// <summary>
        /// Steps back one snapshot. When nothing has been undone yet (backIndex equals the count)
        /// the live list is pushed first and backFlag set, so Redo can return to it. Example:
        /// history [A, B] while showing C pushes C, restores B and sets backIndex 1; a second Undo
        /// restores A with backIndex 0.
        /// </summary>
        private void Undo()
        {
            if (back.Count > 0 && backIndex > 0)
            {
                Int32 index = backIndex;
                if (index == back.Count)
                {
                    DoUndo();
                    backFlag = true;
                }

                // Clear(false) empties the list but keeps the history, and each snapshot item is
                // copied again so later edits don't alter the stored entry.
                Clear(false);
                List<EditorItem> l = back[index - 1];
                for (Int32 i = 0; i < l.Count; i++)
                {
                    items.Add(l[i].Copy());
                }
                backIndex = index - 1;
                Refresh();
            }
        }

        /// <summary>
        /// After an Undo backIndex is the entry being shown, so the next state to restore is the
        /// entry after it; after undoing to the first entry that is entry 1. The extra snapshot pushed by Undo is dropped once it
        /// has been restored, so history returns to its earlier shape.
        /// </summary>
        private void Redo()
        {
            // Needs two entries and one above backIndex; after a new edit has cut the history
            // backIndex equals the count and nothing happens.
            if (back.Count > 1 && backIndex < back.Count - 1)
            {
                Int32 index = backIndex + 1;

                Clear(false);
                List<EditorItem> l = back[index];
                for (Int32 i = 0; i < l.Count; i++)
                {
                    items.Add(l[i].Copy());
                }

                // Example: [A, B, C] with C pushed by Undo and backIndex 0: Redo restores B with
                // backIndex 1, the next restores C, removes it and sets backIndex 2, equal to the
                // new count.
                if (index == back.Count - 1 && backFlag)
                {
                    back.RemoveAt(back.Count - 1);
                    backFlag = false;
                    backIndex = index;
                }
                else
                    backIndex = index;

                Refresh();
            }
        }

        /// <summary>
        /// Opens the popup suited to the current item, or the selection popup when there is no
        /// current item but the drag range is valid; None items get no popup. The popup's Tag holds
        /// what it acts on, the item or the range as a Point, and popUp tracks it so mouse moves
        /// pause meanwhile.
        /// </summary>
        private void DisplayPopUp()
        {
            if (current != null)
            {
                if (current.Statement.Type == EditorContext.Type.Operator || current.Statement.Type == EditorContext.Type.Comparator)
                {
                    EditorPopUpSymbol form = new EditorPopUpSymbol();
                    form.Context = context;
                    // Popups open just below the item, converted to screen coordinates.
                    form.Location = PointToScreen(new Point(current.Rectangle.X, current.Rectangle.Bottom));
                    form.Statement = current.Statement;
                    form.Tag = current;
                    // Visible is set before the handlers are attached, so showing the form doesn't
                    // run form_VisibleChanged, which would clear the selection range; hiding it
                    // later does.
                    form.Visible = true;

                    form.Deactivate += form_Deactivate;
                    form.VisibleChanged += form_VisibleChanged;
                    form.OnStatementSelected += form_OnStatementSelected;

                    popUp = form;
                }
                else if (current.Statement.Type == EditorContext.Type.Constant || current.Statement.Type == EditorContext.Type.Variable || current.Statement.Type == EditorContext.Type.Function)
                {
                    // Adding on either side is always offered; removal is offered only on a side
                    // where an operator joins this operand to its neighbour, because removing
                    // takes that operator along and keeps operands and operators alternating.
                    EditorPopUpValue.ValueCommand cmd = EditorPopUpValue.ValueCommand.AddLeft | EditorPopUpValue.ValueCommand.AddRight;

                    EditorItem item = GetAtLeft(current);
                    if (item != null && item.Statement.Type == EditorContext.Type.Operator)
                        cmd |= EditorPopUpValue.ValueCommand.RemoveLeft;

                    item = GetAtRight(current);
                    if (item != null && item.Statement.Type == EditorContext.Type.Operator)
                        cmd |= EditorPopUpValue.ValueCommand.RemoveRight;

                    EditorPopUpValue form = new EditorPopUpValue();
                    form.Command = cmd | EditorPopUpValue.ValueCommand.Brackets;
                    form.Context = context;
                    form.Location = PointToScreen(new Point(current.Rectangle.X, current.Rectangle.Bottom));
                    form.Statement = current.Statement;
                    form.Tag = current;
                    form.Visible = true;

                    form.Deactivate += form_Deactivate;
                    form.VisibleChanged += form_VisibleChanged;
                    form.OnCommandHighlighted += form_OnCommandHighlighted;
                    form.OnCommandSelected += form_OnCommandSelected;
                    form.OnStatementSelected += form_OnStatementSelected;

                    popUp = form;
                }
                else if (current.Statement.Type == EditorContext.Type.Bracket)
                {
                    // A bracket can be deleted together with its match, and an operand can be
                    // added outside it: before an opening bracket or after a closing one.
                    EditorPopUpBracket.BracketCommand cmd = EditorPopUpBracket.BracketCommand.Delete;
                    switch (((EditorContext.BracketStatement)current.Statement).BracketType)
                    {
                        case EditorContext.BracketType.Start: cmd |= EditorPopUpBracket.BracketCommand.AddLeft; break;
                        case EditorContext.BracketType.Stop: cmd |= EditorPopUpBracket.BracketCommand.AddRight; break;
                    }

                    EditorPopUpBracket form = new EditorPopUpBracket();
                    form.Command = cmd;
                    form.Location = PointToScreen(new Point(current.Rectangle.X, current.Rectangle.Bottom));
                    form.Tag = current;
                    form.Visible = true;

                    form.Deactivate += form_Deactivate;
                    form.VisibleChanged += form_VisibleChanged;
                    form.OnCommandHighlighted += form_OnCommandHighlighted;
                    form.OnCommandSelected += form_OnCommandSelected;

                    popUp = form;
                }
            }
            else if (-1 < dragStartIndex && dragStartIndex < items.Count && -1 < dragStopIndex && dragStopIndex < items.Count)
            {
                EditorPopUpSelection.SelectionCommand cmd = EditorPopUpSelection.SelectionCommand.None;

                // Commands depend on the range's ends: with no operator at either end the range is
                // a whole sub-expression, so it can be copied, bracketed or replaced by a paste;
                // with an operator at exactly one end, Delete also removes that joining operator.
                if (items[dragStartIndex].Statement.Type != EditorContext.Type.Operator && items[dragStopIndex].Statement.Type != EditorContext.Type.Operator)
                {
                    cmd |= EditorPopUpSelection.SelectionCommand.Copy | EditorPopUpSelection.SelectionCommand.Bracket;
                    List<EditorItem> l = GetClipboard();
                    // Paste is offered only when the clipboard's first typed item has the same
                    // DataType as the first selected item.
                    if (l != null && GetDataType(l) == items[dragStartIndex].Statement.DataType)
                        cmd |= EditorPopUpSelection.SelectionCommand.Paste;
                }
                if (items[dragStartIndex].Statement.Type != EditorContext.Type.Operator && items[dragStopIndex].Statement.Type == EditorContext.Type.Operator)
                    cmd |= EditorPopUpSelection.SelectionCommand.Delete;
                if (items[dragStartIndex].Statement.Type == EditorContext.Type.Operator && items[dragStopIndex].Statement.Type != EditorContext.Type.Operator)
                    cmd |= EditorPopUpSelection.SelectionCommand.Delete;

                EditorPopUpSelection form = new EditorPopUpSelection();
                form.Command = cmd;
                // MousePosition is already in screen coordinates, so the selection popup opens at
                // the pointer.
                form.Location = MousePosition;
                form.Tag = new Point(dragStartIndex, dragStopIndex);
                form.Visible = true;

                form.Deactivate += form_Deactivate;
                form.VisibleChanged += form_VisibleChanged;
                form.OnCommandHighlighted += form_OnCommandHighlighted;
                form.OnCommandSelected += form_OnCommandSelected;

                popUp = form;
            }
        }

        #region Statement

        /// <summary>
        /// Applies a statement chosen in a popup. From the symbol popup it replaces the operator or
        /// comparator in place; from the value popup it replaces the whole operand, a function call
        /// up to its FunctionStop included, and a chosen function goes in as a full call with empty
        /// arguments. Each change records an undo point first; hiding the popup repaints through
        /// form_VisibleChanged.
        /// </summary>
        private void form_OnStatementSelected(Object sender, EditorContext.Statement statement)
        {
            if (sender is EditorPopUpSymbol) // Replace current statement.
            {
                EditorPopUpSymbol popUp = (EditorPopUpSymbol)sender;
                EditorItem item = (EditorItem)popUp.Tag;

                if (popUp.Statement != null && item != null)
                {
                    DoUndo();

                    Int32 index = items.IndexOf(item);
                    if (index != -1)
                    {
                        items.RemoveAt(index);
                        items.Insert(index, CreateItem(popUp.Statement));
                    }
                }
            }
            else if (sender is EditorPopUpValue) // Add statement with commands.
            {
                EditorPopUpValue popUp = (EditorPopUpValue)sender;
                EditorItem item = (EditorItem)popUp.Tag;
                
                if (popUp.Statement != null && item != null)
                {
                    DoUndo();
                    
                    Int32 index = items.IndexOf(item);
                    if (index != -1)
                    {
                        if (item.Statement.Type == EditorContext.Type.Function)
                        {
                            Int32 functionStop = items.IndexOf(GetFunctionStop(item));
                            if (functionStop != -1)
                            {
                                // functionStop becomes the span length minus one, and the loop
                                // removes that many plus one items at the same index. Example:
                                // function at 3 and FunctionStop at 7 give 4, so five removals
                                // drop items 3 to 7.
                                functionStop -= index;
                                for (Int32 i = functionStop; i >= 0; i--)
                                {
                                    items.RemoveAt(index);
                                }
                            }
                        }
                        else
                            items.RemoveAt(index);
                    }
                    
                    // A function becomes [function, FunctionStart, arguments, FunctionStop]: a
                    // constant argument gets an empty statement of its type, a comparator argument
                    // the default comparator, other types nothing, and a separator goes only
                    // between two consecutive constants. Example: Args (Constant, Comparator,
                    // Constant) give [f, FunctionStart, empty, comparator, empty, FunctionStop],
                    // the layout GetFunctionIndex counts.
                    if (popUp.Statement.Type == EditorContext.Type.Function)
                    {
                        List<EditorItem> l = new List<EditorItem>();
                        l.Add(CreateItem(popUp.Statement));
                        l.Add(CreateItem(context.CreateCodeStatement(EditorContext.CodeType.FunctionStart)));

                        EditorContext.FunctionStatement function = (EditorContext.FunctionStatement)popUp.Statement;
                        for (Int32 i = 0; i < function.Args.Length; i++)
                        {
                            if (i != 0 && function.Args[i - 1].Type == EditorContext.Type.Constant && function.Args[i].Type == EditorContext.Type.Constant)
                                l.Add(CreateItem(context.CreateCodeStatement(EditorContext.CodeType.FunctionArgumentSeparator)));

                            switch (function.Args[i].Type)
                            {
                                case EditorContext.Type.Constant: l.Add(CreateItem(context.CreateEmptyStatement(function.Args[i].DataType))); break;
                                case EditorContext.Type.Comparator: l.Add(CreateItem(context.GetDefaultComparator(function.Args[i].DataType))); break;
                            }
                        }

                        l.Add(CreateItem(context.CreateCodeStatement(EditorContext.CodeType.FunctionStop)));
                        items.InsertRange(index, l);
                    }
                    else
                        items.Insert(index, CreateItem(popUp.Statement));
                }
            }

            ((Form)sender).Visible = false;
        }

        #endregion
        #region EditorValue

        /// <summary>
        /// Previews a value command without changing the list: AddLeft draws a bar before the
        /// operand and AddRight after its last item; RemoveLeft strikes from the operator before
        /// the operand through its end, RemoveRight from its start through the operator after it.
        /// </summary>
        private void form_OnCommandHighlighted(Object sender, EditorPopUpValue.ValueCommand command)
        {
            ClearDrawing();

            EditorItem current = (EditorItem)((EditorPopUpValue)sender).Tag;

            if (current != null)
            {
                if (command == EditorPopUpValue.ValueCommand.AddLeft)
                {
                    EditorItem left = GetLeft(current);
                    if (left != null)
                        left.Drawing = Drawing.Start;
                }
                if (command == EditorPopUpValue.ValueCommand.RemoveLeft)
                {
                    Int32 left = items.IndexOf(GetLeft(current));
                    Int32 right = items.IndexOf(GetRight(current));

                    if (left != -1 && right != -1)
                    {
                        left--;
                        for (Int32 i = left; i <= right; i++)
                            items[i].Drawing = Drawing.Strikeout;
                    }
                }
                if (command == EditorPopUpValue.ValueCommand.AddRight)
                {
                    EditorItem right = GetRight(current);
                    if (right != null)
                        right.Drawing = Drawing.Stop;
                }
                if (command == EditorPopUpValue.ValueCommand.RemoveRight)
                {
                    Int32 left = items.IndexOf(GetLeft(current));
                    Int32 right = items.IndexOf(GetRight(current));

                    if (left != -1 && right != -1)
                    {
                        right++;
                        for (Int32 i = left; i <= right; i++)
                            items[i].Drawing = Drawing.Strikeout;
                    }
                }
            }

            Refresh();
        }

        /// <summary>
        /// Applies a value command to the operand in the popup's Tag, spanning GetLeft to GetRight
        /// so a call or bracketed group counts as one operand. Each branch records an undo point
        /// before changing the list.
        /// </summary>
        private void form_OnCommandSelected(Object sender, EditorPopUpValue.ValueCommand command)
        {
            EditorItem current = (EditorItem)((EditorPopUpValue)sender).Tag;

            if (current != null)
            {
                if (command == EditorPopUpValue.ValueCommand.AddLeft)
                {
                    DoUndo();

                    Int32 left = items.IndexOf(GetLeft(current));
                    if (left != -1)
                    {
                        // Both inserts use the same index, so the second lands first, giving
                        // [empty operand, default operator, operand]. The data type is read from
                        // the control's current field, not from the Tag item.
                        items.Insert(left, CreateItem(context.GetDefaultOperator(this.current.Statement.DataType)));
                        items.Insert(left, CreateItem(context.CreateEmptyStatement(this.current.Statement.DataType)));
                    }
                }
                if (command == EditorPopUpValue.ValueCommand.RemoveLeft)
                {
                    DoUndo();

                    Int32 left = items.IndexOf(GetLeft(current));
                    Int32 right = items.IndexOf(GetRight(current));

                    if (left != -1 && right != -1)
                    {
                        // Example: [a, +, b] with b at 2: left and right are 2, left becomes 1 and
                        // right 2 - 1 = 1, so two removals at index 1 drop + and b.
                        left--;
                        right -= left;
                        for (Int32 i = right; i >= 0; i--)
                            items.RemoveAt(left);
                    }
                }
                if (command == EditorPopUpValue.ValueCommand.AddRight)
                {
                    DoUndo();

                    Int32 right = items.IndexOf(GetRight(current));
                    if (right != -1)
                    {
                        // Puts [default operator, empty operand] just after the operand's last
                        // item.
                        items.Insert(right + 1, CreateItem(context.GetDefaultOperator(this.current.Statement.DataType)));
                        items.Insert(right + 2, CreateItem(context.CreateEmptyStatement(this.current.Statement.DataType)));
                    }
                }
                if (command == EditorPopUpValue.ValueCommand.RemoveRight)
                {
                    DoUndo();

                    Int32 left = items.IndexOf(GetLeft(current));
                    Int32 right = items.IndexOf(GetRight(current));
                    if (left != -1 && right != -1)
                    {
                        // Example: [a, +, b] with a at 0: right becomes 1 and stays 1 after
                        // subtracting 0, so two removals at index 0 drop a and +.
                        right++;
                        right -= left;
                        for (Int32 i = right; i >= 0; i--)
                            items.RemoveAt(left);
                    }
                }
                if (command == EditorPopUpValue.ValueCommand.Brackets)
                {
                    DoUndo();

                    Int32 left = items.IndexOf(GetLeft(current));
                    Int32 right = items.IndexOf(GetRight(current));
                    if (left != -1 && right != -1)
                    {
                        // The closing bracket goes in first, after the right end; inserting the
                        // opening one first would shift right by one.
                        items.Insert(right + 1, CreateItem(context.CreateBracketStatement(EditorContext.BracketType.Stop)));
                        items.Insert(left, CreateItem(context.CreateBracketStatement(EditorContext.BracketType.Start)));
                    }
                }
            }

            ((Form)sender).Visible = false;
        }

        #endregion
        #region Bracket

        /// <summary>
        /// Previews a bracket command: Delete strikes out the bracket and its match, AddLeft marks
        /// a bar before this bracket and AddRight one after it. Nothing is struck when the match
        /// can't be found.
        /// </summary>
        private void form_OnCommandHighlighted(Object sender, EditorPopUpBracket.BracketCommand command)
        {
            ClearDrawing();

            EditorItem current = (EditorItem)((EditorPopUpBracket)sender).Tag;

            if (current != null)
            {
                if (command == EditorPopUpBracket.BracketCommand.Delete)
                {
                    EditorItem bracket_start = null;
                    EditorItem bracket_stop = null;
                    switch (((EditorContext.BracketStatement)current.Statement).BracketType)
                    {
                        case EditorContext.BracketType.Start:
                            bracket_start = current;
                            bracket_stop = GetBracketStop(current);
                            break;

                        case EditorContext.BracketType.Stop:
                            bracket_start = GetBracketStart(current);
                            bracket_stop = current;
                            break;
                    }
                    if (bracket_start != null && bracket_stop != null)
                    {
                        bracket_start.Drawing = Drawing.Strikeout;
                        bracket_stop.Drawing = Drawing.Strikeout;
                    }
                }
                else if (command == EditorPopUpBracket.BracketCommand.AddLeft)
                {
                    EditorItem left = current;
                    if (left != null)
                        left.Drawing = Drawing.Start;
                }
                else if (command == EditorPopUpBracket.BracketCommand.AddRight)
                {
                    EditorItem right = current;
                    if (right != null)
                        right.Drawing = Drawing.Stop;
                }
            }

            Refresh();
        }

        /// <summary>
        /// Applies a bracket command after recording an undo point: Delete removes the pair,
        /// AddLeft puts [empty operand, operator] before an opening bracket and AddRight puts
        /// [operator, empty operand] after a closing one.
        /// </summary>
        private void form_OnCommandSelected(Object sender, EditorPopUpBracket.BracketCommand command)
        {
            EditorItem current = (EditorItem)((EditorPopUpBracket)sender).Tag;

            if (current != null)
            {
                if (command == EditorPopUpBracket.BracketCommand.Delete)
                {
                    DoUndo();

                    Int32 bracket_start = -1;
                    Int32 bracket_stop = -1;
                    switch (((EditorContext.BracketStatement)current.Statement).BracketType)
                    {
                        case EditorContext.BracketType.Start:
                            bracket_start = items.IndexOf(current);
                            bracket_stop = items.IndexOf(GetBracketStop(current));
                            break;

                        case EditorContext.BracketType.Stop:
                            bracket_start = items.IndexOf(GetBracketStart(current));
                            bracket_stop = items.IndexOf(current);
                            break;
                    }
                    if (bracket_start != -1 && bracket_stop != -1)
                    {
                        // The higher index goes first so the lower one still points at the opening
                        // bracket.
                        items.RemoveAt(bracket_stop);
                        items.RemoveAt(bracket_start);
                    }
                }
                else if (command == EditorPopUpBracket.BracketCommand.AddLeft)
                {
                    DoUndo();

                    Int32 left = items.IndexOf(current);
                    if (left != -1)
                    {
                        // The new operand takes the group's type when it has one, otherwise the
                        // context's return type.
                        EditorContext.DataType type = GetBracketDataType(current);
                        if (type != EditorContext.DataType.None)
                        {
                            items.Insert(left, CreateItem(context.GetDefaultOperator(type)));
                            items.Insert(left, CreateItem(context.CreateEmptyStatement(type)));
                        }
                        else
                        {
                            items.Insert(left, CreateItem(context.GetDefaultOperator(context.ReturnType)));
                            items.Insert(left, CreateItem(context.CreateEmptyStatement(context.ReturnType)));
                        }
                    }
                }
                else if (command == EditorPopUpBracket.BracketCommand.AddRight)
                {
                    DoUndo();

                    Int32 right = items.IndexOf(current);
                    if (right != -1)
                    {
                        EditorContext.DataType type = GetBracketDataType(current);
                        if (type != EditorContext.DataType.None)
                        {
                            items.Insert(right + 1, CreateItem(context.GetDefaultOperator(type)));
                            items.Insert(right + 2, CreateItem(context.CreateEmptyStatement(type)));
                        }
                        else
                        {
                            items.Insert(right + 1, CreateItem(context.GetDefaultOperator(context.ReturnType)));
                            items.Insert(right + 2, CreateItem(context.CreateEmptyStatement(context.ReturnType)));
                        }
                    }
                }
            }

            ((Form)sender).Visible = false;
        }

        #endregion
        #region Selection

        /// <summary>
        /// Previews a selection command: Delete strikes out the whole range and Bracket marks bars
        /// at its two ends; Copy and Paste show nothing.
        /// </summary>
        private void form_OnCommandHighlighted(Object sender, EditorPopUpSelection.SelectionCommand command)
        {
            ClearDrawing();

            Point range = (Point)((EditorPopUpSelection)sender).Tag;

            if (range.X != -1 && range.Y != -1 && command != EditorPopUpSelection.SelectionCommand.Copy && command != EditorPopUpSelection.SelectionCommand.Paste)
            {
                if (command == EditorPopUpSelection.SelectionCommand.Delete)
                {
                    Int32 l = range.X;
                    Int32 r = range.Y;
                    if (l != -1 && r != -1)
                    {
                        for (Int32 index = l; index <= r; index++)
                            items[index].Drawing = Drawing.Strikeout;
                    }
                }
                else if (command == EditorPopUpSelection.SelectionCommand.Bracket)
                {
                    EditorItem left = items[range.X];
                    EditorItem right = items[range.Y];

                    if (left != null && right != null)
                    {
                        left.Drawing = Drawing.Start;
                        right.Drawing = Drawing.Stop;
                    }
                }
            }

            Refresh();
        }

        /// <summary>
        /// Applies a selection command to the range stored in the popup's Tag. Paste, Delete and
        /// Bracket record an undo point first; Copy leaves both the list and the history alone.
        /// </summary>
        private void form_OnCommandSelected(Object sender, EditorPopUpSelection.SelectionCommand command)
        {
            Point range = (Point)((EditorPopUpSelection)sender).Tag;
            if (range.X != -1 && range.Y != -1)
            {
                if (command == EditorPopUpSelection.SelectionCommand.Copy)
                {
                    Int32 l = range.X;
                    Int32 r = range.Y;

                    if (l != -1 && r != -1)
                    {
                        // Items are copied so the clipboard gets statements separate from the live
                        // list.
                        List<EditorItem> cl = new List<EditorItem>();

                        for (Int32 i = l; i <= r; i++)
                            cl.Add(items[i].Copy());

                        SetClipboard(cl);
                    }
                }
                else if (command == EditorPopUpSelection.SelectionCommand.Paste)
                {
                    // Paste replaces the range with the clipboard items, inserted in order from
                    // the range's first index.
                    List<EditorItem> l = GetClipboard();
                    if (l != null)
                    {
                        DoUndo();

                        Int32 index = range.X;
                        Int32 i = range.Y;

                        if (index != -1 && i != -1)
                        {
                            // Removes range.Y - range.X + 1 items at range.X.
                            i -= index;
                            for (Int32 j = i; j >= 0; j--)
                                items.RemoveAt(index);
                        }

                        for (Int32 j = 0; j < l.Count; j++)
                        {
                            EditorItem item = l[j].Copy();
                            // A pasted variable this context doesn't know becomes an empty
                            // constant of the same type, and the info message shown at the bottom
                            // reports it.
                            if (item.Statement.Type == EditorContext.Type.Variable)
                            {
                                if (context.Variables.GetStatement(item.Statement.Id) == null)
                                {
                                    item = new EditorItem(context.CreateEmptyStatement(item.Statement.DataType));
                                    info = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Info.Paste.VariableToConstant");
                                }
                            }
                            items.Insert(range.X + j, item);
                        }
                    }
                }
                else if (command == EditorPopUpSelection.SelectionCommand.Delete)
                {
                    DoUndo();

                    Int32 left = range.X;
                    Int32 right = range.Y;

                    if (left != -1 && right != -1)
                    {
                        // Example: range (2, 4) gives right = 2, so three removals at index 2
                        // delete items 2 to 4.
                        right -= left;
                        for (Int32 i = right; i >= 0; i--)
                            items.RemoveAt(left);
                    }
                }
                else if (command == EditorPopUpSelection.SelectionCommand.Bracket)
                {
                    DoUndo();
           
                    Int32 left = range.X;
                    Int32 right = range.Y;

                    if (left != -1 && right != -1)
                    {
                        // Closing bracket first, so the right index is not shifted by the opening
                        // one.
                        items.Insert(right + 1, CreateItem(context.CreateBracketStatement(EditorContext.BracketType.Stop)));
                        items.Insert(left, CreateItem(context.CreateBracketStatement(EditorContext.BracketType.Start)));
                    }
                }
            }

            ((Form)sender).Visible = false;
        }

        #endregion

        #region Clipboard

        /// <summary>
        /// Reads the statement array placed by SetClipboard and wraps each statement in a new item.
        /// Returns null when the clipboard holds no such array or it is empty.
        /// </summary>
        private List<EditorItem> GetClipboard()
        {
            IDataObject o = Clipboard.GetDataObject();
            if (o.GetDataPresent(typeof(EditorContext.Statement[])))
            {
                EditorContext.Statement[] l = (EditorContext.Statement[])o.GetData(typeof(EditorContext.Statement[]));
                if (l != null && l.Length > 0)
                {
                    List<EditorItem> cl = new List<EditorItem>(l.Length);

                    for (Int32 i = 0; i < l.Length; i++)
                        cl.Add(new EditorItem(l[i]));

                    return cl;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the clipboard, then stores the items' statements as one array when there is at
        /// least one; an empty or null list just leaves the clipboard cleared.
        /// </summary>
        private void SetClipboard(List<EditorItem> l)
        {
            Clipboard.Clear();
            if (l != null && l.Count > 0)
            {
                EditorContext.Statement[] cl = new EditorContext.Statement[l.Count];

                for (Int32 i = 0; i < l.Count; i++)
                    cl[i] = l[i].Statement;

                Clipboard.SetDataObject(cl);
            }
        }

        #endregion
        #region Form events.

        /// <summary>
        /// Runs when a popup loses activation: the popup is hidden, disposed and forgotten, and
        /// focus returns here so the undo keys reach this control again.
        /// </summary>
        private void form_Deactivate(Object sender, EventArgs e)
        {
            // The drag anchor is reset only with no mouse button down and the cursor outside the
            // rectangle tested in popup coordinates; it then moves to the cursor when that is over
            // this control, otherwise it is cleared.
            Boolean resetDrag = MouseButtons == MouseButtons.None;

            if (popUp != null)
            {
                resetDrag &= !new Rectangle(0, 0, popUp.Left, popUp.Top).Contains(popUp.PointToClient(MousePosition));
                // Hiding runs form_VisibleChanged, which clears previews and the selection range
                // before the popup is disposed.
                popUp.Visible = false;
                popUp.Dispose();
                popUp = null;
            }

            if (resetDrag)
            {
                Point location = PointToClient(MousePosition);
                if (new Rectangle(0, 0, Width, Height).Contains(location))
                {
                    dragStart = location;
                    dragStop = location;
                }
                else
                {
                    dragStart = new Point(-1, -1);
                    dragStop = new Point(-1, -1);
                }
                dragStartIndex = -1;
                dragStopIndex = -1;
            }

            Focus();
        }

        /// <summary>
        /// Any show or hide of a popup clears preview markers and the selection range and repaints;
        /// this is how edits made by the command handlers appear once they hide the popup.
        /// </summary>
        private void form_VisibleChanged(Object sender, EventArgs e)
        {
            ClearDrawing();
            dragStartIndex = -1;
            dragStopIndex = -1;
            Refresh();
        }

        #endregion

        /// <summary>
        /// Disposes the open popup, if any, and the tooltip; the scroll bar sits in Controls and is
        /// disposed with them by the base class.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (popUp != null)
                    popUp.Dispose();

                help.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Source.

        /// <summary>
        /// Turns the list into text. An empty list, or a single item that is the return type's
        /// default variable or equals the context's empty statement, gives an empty string.
        /// Otherwise a formula string (return variable, equal sign, each item's code, line end) and
        /// a per-item list go into an EditorSource, whose ToSource gives the result.
        /// </summary>
        public String ToSource()
        {
            if (items.Count == 0)
                return String.Empty;
            else if (items.Count == 1)
            {
                switch (context.ReturnType)
                {
                    case EditorContext.DataType.String: if (items[0].Statement.Id == "VSE") return String.Empty; break;
                    case EditorContext.DataType.Double: if (items[0].Statement.Id == "VDE") return String.Empty; break;
                    case EditorContext.DataType.Boolean: if (items[0].Statement.Id == "VBT") return String.Empty; break;
                }

                EditorContext.Statement s = context.CreateEmptyStatement(context.ReturnType);
                if (s != null && s.Id == items[0].Statement.Id && s.Type == items[0].Statement.Type && s.DataType == items[0].Statement.DataType && s.Name == items[0].Statement.Name && s.Code == items[0].Statement.Code)
                    return String.Empty;
            }

            EditorSource source = new EditorSource();

            StringBuilder buffer = new StringBuilder(4 * 1024);
            buffer.Append(context.ReturnVariable).Append(context.ResultEqualSign);
            // The loop advances through the ref index: most items move it by one, while a function
            // call consumes its whole argument span.
            for (Int32 index = 0; index < items.Count; )
                buffer.Append(ToSource(items[index], ref index));
            buffer.Append(context.ResultLineEnd);
            source.Formula = buffer.ToString();

            // Each item is also recorded by type, with the id for operators, comparators,
            // variables and functions and the name for constants; these are the same kinds of
            // entries FromSource maps back to statements.
            foreach (EditorItem item in items)
            {
                EditorSource.Source s = null;
                switch (item.Statement.Type)
                { 
                    case EditorContext.Type.None: s = new EditorSource.CodeSource(((EditorContext.CodeStatement)item.Statement).CodeType); break;
                    case EditorContext.Type.Constant: s = new EditorSource.ConstantSource(item.Statement.Name, item.Statement.DataType); break;
                    case EditorContext.Type.Operator: s = new EditorSource.OperatorSource(item.Statement.Id); break;
                    case EditorContext.Type.Comparator: s = new EditorSource.ComparatorSource(item.Statement.Id); break;
                    case EditorContext.Type.Variable: s = new EditorSource.VariableSource(item.Statement.Id, item.Statement.DataType); break;
                    case EditorContext.Type.Function: s = new EditorSource.FunctionSource(item.Statement.Id); break;
                    case EditorContext.Type.Bracket: s = new EditorSource.BracketSource(((EditorContext.BracketStatement)item.Statement).BracketType); break;
                }
                source.Items.Add(s);
            }

            return source.ToSource();
        }

        /// <summary>
        /// Emits one item's code: a function goes to ToSourceFunction, None items such as
        /// FunctionStart, separators and FunctionStop give empty text, and anything else gives its
        /// Code with index advanced by one.
        /// </summary>
        private String ToSource(EditorItem item, ref Int32 index)
        {
            if (item.Statement.Type == EditorContext.Type.Function)
                return ToSourceFunction(item, ref index);
            else if (item.Statement.Type != EditorContext.Type.None)
            {
                index++;
                return item.Statement.Code;
            }
            
            index++;
            return String.Empty;
        }

        /// <summary>
        /// Fills the function's Code as a format string: items from FunctionStart through
        /// FunctionStop are collected, each typed item goes to the slot GetFunctionIndex gives, and
        /// text landing in one slot is concatenated, so an argument like a + b becomes one string.
        /// A nested call is emitted whole through the ref position and adjust jumps past it.
        /// </summary>
        private String ToSourceFunction(EditorItem item, ref Int32 index)
        {
            List<EditorItem> arguments = new List<EditorItem>();

            Int32 functionStop = items.IndexOf(GetFunctionStop(item));
            if (functionStop != -1)
            {
                for (Int32 i = index + 1; i <= functionStop; i++)
                    arguments.Add(items[i]);
            }

            // Slots never filled stay null, which String.Format writes as empty text.
            String[] args = new String[((EditorContext.FunctionStatement)item.Statement).Args.Length];

            Int32 adjust = 0;
            while (adjust < arguments.Count)
            {
                if (arguments[adjust].Statement.Type != EditorContext.Type.None)
                {
                    Int32 argument = GetFunctionIndex(arguments[adjust], item);
                    if (argument != -1)
                    {
                        // current is the list position of this argument; after the call it is
                        // mapped back to an offset within arguments.
                        Int32 current = index + adjust + 1;
                        args[argument] += ToSource(arguments[adjust], ref current);
                        adjust = current - index - 1;
                    }
                    else
                        adjust++;
                }
                else
                    adjust++;
            }

            // Example: [f, FunctionStart, x, separator, y, FunctionStop] at index 0 collects five
            // items, puts x in slot 0 and y in slot 1, and leaves index at 5, the FunctionStop,
            // which the caller then emits as empty text.
            index += arguments.Count;
            return String.Format(item.Statement.Code, args);
        }

        /// <summary>
        /// Rebuilds the list from text and reports the outcome as flags. Empty text, a parse result
        /// with the Error bit, or no parsed items reset to the default formula. Otherwise each
        /// entry maps to a context statement; an unknown variable becomes an empty constant
        /// (VariableToConstant), and any other null lookup adds EditorError, stops mapping and
        /// resets. Every path clears the undo history.
        /// </summary>
        public FromSourceInfo FromSource(String buffer)
        {
            FromSourceInfo result = FromSourceInfo.Ok;

            if (String.IsNullOrEmpty(buffer))
                Init();
            else
            {
                EditorSource source = new EditorSource();
                result = (FromSourceInfo)source.FromSource(buffer);

                if ((result & FromSourceInfo.Error) == FromSourceInfo.Error || source.Items.Count == 0)
                    Init();
                else
                {
                    Clear();

                    foreach (EditorSource.Source s in source.Items)
                    {
                        EditorContext.Statement statement = null;
                        switch (s.Type)
                        {
                            case EditorContext.Type.None: statement = context.CreateCodeStatement(((EditorSource.CodeSource)s).CodeType); break;
                            case EditorContext.Type.Constant: statement = context.CreateConstantStatement(((EditorSource.ConstantSource)s).Value, ((EditorSource.ConstantSource)s).DataType); break;
                            case EditorContext.Type.Operator: statement = context.Operators.GetStatement(((EditorSource.OperatorSource)s).Id); break;
                            case EditorContext.Type.Comparator: statement = context.Comparators.GetStatement(((EditorSource.ComparatorSource)s).Id); break;
                            case EditorContext.Type.Variable: 
                                statement = context.Variables.GetStatement(((EditorSource.VariableSource)s).Id); 
                                if (statement == null)
                                {
                                    statement = context.CreateEmptyStatement(((EditorSource.VariableSource)s).DataType);
                                    result |= FromSourceInfo.VariableToConstant;
                                }
                                break;
                            case EditorContext.Type.Function: statement = context.Functions.GetStatement(((EditorSource.FunctionSource)s).Id); break;
                            case EditorContext.Type.Bracket: statement = context.CreateBracketStatement(((EditorSource.BracketSource)s).BracketType); break;
                        }

                        if (statement == null)
                        {
                            result |= FromSourceInfo.EditorError;
                            break;
                        }

                        items.Add(CreateItem(statement));
                    }

                    if ((result & FromSourceInfo.Error) == FromSourceInfo.Error)
                        Init();
                    else
                    {
                        // A load whose first typed item differs from the return type is kept but
                        // flagged ResultTypeDifferent.
                        if (GetDataType(items) != context.ReturnType)
                            result |= FromSourceInfo.ResultTypeDifferent;
                    }
                }
            }

            // The info message reflects this load: ResultTypeDifferent wins over
            // VariableToConstant, and with neither flag the message stays cleared.
            info = null;
            if ((result & FromSourceInfo.ResultTypeDifferent) == FromSourceInfo.ResultTypeDifferent)
                info = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Info.Load.ResultTypeDifferent");
            else if ((result & FromSourceInfo.VariableToConstant) == FromSourceInfo.VariableToConstant)
                info = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Info.Load.VariableToConstant");

            Refresh();

            return result;
        }

        #endregion
    }
}

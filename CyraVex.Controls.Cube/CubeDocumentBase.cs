/*
 * Keeps the layout of one measure as a pivot view: which of its columns sit on the horizontal,
 * vertical, measure, available and hidden axes, each kept as an array of positions in cubeColumn
 * with a count of valid entries. The constructor wraps every measure column, builds a default
 * layout by data type, derives dimension levels, then colours, then the combined row and column
 * order. Formula columns are turned into generated C# that is compiled in memory and wired into
 * the columns as delegates. Layout, view flags and filters round-trip through XML, and filters
 * alone also through the clipboard. ViewFlag packs boolean options in its low 16 bits and a slider
 * value above them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CyraVex.DataEngine;
using System.IO;
using System.Xml;
using System.Drawing;

namespace CyraVex.Controls.Cube
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public class CubeDocumentBase : IDisposable
    {
        /// <summary>
        /// Bits in the low 16 bits of ViewFlag; each boolean property below reads or writes just
        /// its own bit.
        /// </summary>
        private const int VIEW_LEGEND_FLAG = 0x0001;
        private const int VIEW_LABELS_FLAG = 0x0002;
        private const int VIEW_COLOR_PALETTE_FLAG = 0x0004;
        private const int VIEW_ENFORCE_AXIS = 0x0008;
        private const int VIEW_RELATIVE_VALUES = 0x0010;
        private const int VIEW_EVEN_ODD_FIELDS = 0x0020;
        /// <summary>
        /// 0x10 is 16, so the slider value lives above all the flag bits.
        /// </summary>
        private const int SLIDER_SHIFTER = 0x10;

        /// <summary>
        /// Serialize writes the low 30 bits as the Summary attribute and bit 0x40000000 as
        /// SummaryFlex; Deserialize puts the two back together.
        /// </summary>
        internal int FooterAggregation = 0;
        internal int DocumentView = 0;
        /// <summary>
        /// When nonzero, Serialize writes the Order attribute and leaves out the Available section.
        /// </summary>
        internal int Order = 0;
        internal int OrderOfHidden = 0;

        internal bool PlaceMeasureInColumn = true;
        internal int DefaultHorizontalSize = 80;
        internal int DefaultVerticalSize = 100;

        /// <summary>
        /// Starting capacity of each axis array. InsertColumn doubles an array when it is full, so
        /// this is not a hard limit, but ResetSchema puts at most MAX_LEVELS - 1 dimension columns
        /// on the horizontal axis.
        /// </summary>
        private const int MAX_LEVELS = 16;
        /// <summary>
        /// A value of -1 means unset: Serialize leaves the attribute out, and Deserialize restores
        /// -1 when the attribute is missing or empty.
        /// </summary>
        internal int DefaultHorizontalRoll = -1;
        internal int DefaultVerticalRoll = -1;
        /// <summary>
        /// Number of valid leading entries in the matching axis array; slots past the count hold
        /// stale values and are ignored.
        /// </summary>
        internal int verticalCount;
        internal int horizontalCount;
        internal int measureCount;
        internal int availableCount;
        internal int hiddenCount;
        /// <summary>
        /// The default is 0x0003. The slider bits are zero, so SliderValue reads -1 until it is
        /// set.
        /// </summary>
        private int ViewFlag = VIEW_LEGEND_FLAG | VIEW_LABELS_FLAG;
        /// <summary>
        /// Positions for the vertical axis followed by the horizontal axis, as built by
        /// CreateOrder.
        /// </summary>
        internal int[] commonColumn;

        /// <summary>
        /// Each array holds positions in cubeColumn, not in measure.Columns, and only the first
        /// matching count entries are meaningful.
        /// </summary>
        internal int[] verticalColumn = new int[MAX_LEVELS];
        internal int[] horizontalColumn = new int[MAX_LEVELS];
        internal int[] measureColumn = new int[MAX_LEVELS];
        internal int[] availableColumn = new int[MAX_LEVELS];
        internal int[] hiddenColumn = new int[MAX_LEVELS];

        internal bool visible = true;

        /// <summary>
        /// Null after Dispose, or when the constructor was given no DataSpace.
        /// </summary>
        internal DataSpace Data;
        /// <summary>
        /// Null in the same cases as Data; most members dereference it without checking.
        /// </summary>
        protected MeasureSpace measure = null;

        /// <summary>
        /// Each entry's ColumnIndex equals its position in this list, which lets the axis arrays
        /// index it directly; Pure renumbers entries to keep this true after removals.
        /// </summary>
        public List<CubeColumn> cubeColumn = new List<CubeColumn>();

        /// <summary>
        /// One int per measure row; FitsNavigation clears bits in it, keeping bits 0 and up for
        /// horizontal levels and bits 16 and up for vertical levels.
        /// </summary>
        internal int[] documentPlusTable;
        /// <summary>
        /// Scroll, position and cursor state is reset by ResetSchema and by Deserialize; a position
        /// of -1 means no current position.
        /// </summary>
        internal int vScrollValue;
        internal int vMeasurePosition;
        internal int vPosition;
        internal int hScrollValue;
        internal int hMeasurePosition;
        internal int hPosition;
        internal int cursorHPosition;
        internal int cursorVPosition;
        internal int saveVCursorRaw;
        internal int saveVCursorModulo;
        internal int saveVCursorLevel;
        internal int saveHCursorRaw;
        internal int saveHCursorModulo;
        internal int saveHCursorLevel;

        /// <summary>
        /// Element name of the layout block; it is also the clipboard format name used for filters.
        /// </summary>
        internal const string XML_TOKEN_CUBE_SPACE = "CubeSpace";
        internal const string XML_TOKEN_NAME = "Name";

        const string XML_TOKEN_VERSION = "Version";
        const string XML_ATTRIB_SUMMARY = "Summary";
        const string XML_ATTRIB_SUMMARY_FLEX = "SummaryFlex";
        const string XML_ATTRIB_MEASUREPLACE = "MeasureInColumns";
        const string XML_ATTRIB_DOCUMENTVIEW = "View";
        const string XML_ATTRIB_DOCUMENTVIEW_FLAG = "ViewFlag";
        const string XML_ATTRIB_ORDER = "Order";
        const string XML_ATTRIB_DEF_H_SIZE = "HSize";
        const string XML_ATTRIB_DEF_V_SIZE = "VSize";
        const string XML_ATTRIB_ORDERHIDDEN = "OrderHidden";
        const string XML_LAYOUT_HORIZONTAL = "Horizontal";
        const string XML_LAYOUT_VERTICAL = "Vertical";
        const string XML_LAYOUT_MEASURE = "Measure";
        const string XML_LAYOUT_AVAILABLE = "Available";
        const string XML_LAYOUT_HIDDEN = "Hidden";
        const string XML_LAYOUT_FILTERS = "Filters";
        const string XML_FILTER_DIM = "DimFilter";
        const string XML_FILTER_NAME = "Name";
        /// <summary>
        /// Each kept dimension member is written as its own element with this name.
        /// </summary>
        const string XML_FILTER_ID = "A";

        const string XML_VERTICAL_ROLL = "VerticalRoll";
        const string XML_HORIZONTAL_ROLL = "HorizontalRoll";
        /// <summary>
        /// ResetSchema first runs while measure is still null, so it only clears counters and
        /// positions. The second call, after the columns exist, builds the default layout. With a
        /// null dataSpace the constructor stops early and leaves an empty document.
        /// </summary>
        protected internal CubeDocumentBase(DataSpace dataSpace, int measureIndex)
        {
            ResetSchema();

            this.Data = dataSpace;
            if (Data == null)
                return;

            measure = this.Data.Measures[measureIndex];
            // False only when the measure has no dimensions and at most one loaded row.
            PlaceMeasureInColumn = measure.DimensionCount > 0 || measure.LoadedRows > 1;

            for (int index = 0; index < measure.LoadedColumns; index++)
            {
                // ColumnIndex is set to the list position before the add, keeping position and
                // ColumnIndex equal.
                CubeColumn column = new CubeColumn(measure.Columns[index]);
                column.ColumnIndex = cubeColumn.Count;
                cubeColumn.Add(column);
            }

            ResetSchema();
            // Must run before ApplyColorsToColumns, because Int32 colours are picked by the
            // addinDimension set here.
            ApplyHierarchyByDimension();
            ApplyColorsToColumns();

            // Built last, after the axes are filled.
            commonColumn = CreateOrder();
        }

        public void Dispose()
        {
            if (cubeColumn != null)
                cubeColumn.Clear();

            measure = null;
            Data = null;
        }

        public override string ToString()
        {
            return measure.Text;
        }

        /// <summary>
        /// Fills an empty measure axis and then an empty horizontal axis. For measures it tries the
        /// types in order Double, Decimal, String and takes every column of the first type that has
        /// any; for example, with columns [Int32, String, Decimal] no Double is found, so only
        /// position 2 is added. If no type matches, column 0 becomes the measure.
        /// </summary>
        private void CorrectSchema()
        {
            if (measureCount == 0)
            {
                ColumnBase.ColumnType[] measureOrder = new ColumnBase.ColumnType[] { ColumnBase.ColumnType.type_Double, ColumnBase.ColumnType.type_Decimal, ColumnBase.ColumnType.type_String };
                foreach (ColumnBase.ColumnType dataTypeByOrder in measureOrder)
                {
                    foreach (CubeColumn column in cubeColumn)
                    {
                        if (column.Column.DataType == dataTypeByOrder)
                            InsertColumn(ref measureColumn, ref measureCount, column.ColumnIndex);
                    }
                    if (measureCount > 0)
                        break;
                }

                if (measureCount == 0)
                    InsertColumn(ref measureColumn, ref measureCount, 0);
            }

            // Horizontal candidates are tried in type order Int32, String, Double, Decimal, up to
            // 5 columns from the first type that yields any. A column moved to horizontal is
            // removed from measures only while more than one measure remains. With three Doubles
            // a, b, c all on measures: a goes horizontal and measures become [b, c]; then b,
            // leaving [c]; then c goes horizontal but stays as the last measure.
            if (horizontalCount == 0)
            {
                ColumnBase.ColumnType[] horizontalOrder = new ColumnBase.ColumnType[] { ColumnBase.ColumnType.type_Int32, ColumnBase.ColumnType.type_String, ColumnBase.ColumnType.type_Double, ColumnBase.ColumnType.type_Decimal };
                foreach (ColumnBase.ColumnType dataTypeByOrder in horizontalOrder)
                {
                    foreach (CubeColumn column in cubeColumn)
                    {
                        if (column.Column.DataType == dataTypeByOrder)
                        {
                            // Int32 columns carrying the reference_Measure bit are left off the
                            // horizontal axis.
                            if (dataTypeByOrder == ColumnBase.ColumnType.type_Int32 && (column.Column.Type & ColumnBase.ColumnType.reference_Measure) != 0)
                            {
                                // nie są dozwolone
                            }
                            else
                            {
                                if (horizontalCount < 5)
                                {
                                    InsertColumn(ref horizontalColumn, ref horizontalCount, column.ColumnIndex);
                                    if (measureCount > 1)
                                        RemoveColumn(ref measureColumn, ref measureCount, column.ColumnIndex);
                                }
                            }
                        }
                    }
                    if (horizontalCount > 0) break;
                }
            }
        }
        /// <summary>
        /// Only the counts are cleared; the arrays keep stale values past the new counts. Columns
        /// are then classified by data type in list order, and vertical, available and hidden stay
        /// empty.
        /// </summary>
        internal void ResetSchema()
        {
            // wychodzimy z min ustawieniami
            horizontalCount = 0;
            verticalCount = 0;
            measureCount = 0;
            availableCount = 0;
            hiddenCount = 0;

            vScrollValue = 0;
            hScrollValue = 0;
            vMeasurePosition = 0;
            hMeasurePosition = 0;
            // -1 marks no current vertical or horizontal position.
            vPosition = -1;
            hPosition = -1;
            FooterAggregation = 0;

            cursorHPosition = -1;
            cursorVPosition = -1;

            if (measure != null)
            {
                // start
                foreach (CubeColumn cubeColumn in cubeColumn)
                {
                    ColumnBase column = cubeColumn.Column;

                    switch (column.DataType)
                    {
                        case ColumnBase.ColumnType.type_Int32:
                            // The MAX_LEVELS - 1 bound caps dimension columns on the horizontal
                            // axis at 15.
                            if ((column.Type & ColumnBase.ColumnType.reference_Dimension) != 0 && horizontalCount < MAX_LEVELS - 1) // wszystko z numerkiem jest w pierwotnej kolejności
                                InsertColumn(ref horizontalColumn, ref horizontalCount, cubeColumn.ColumnIndex);

                            break;
                        case ColumnBase.ColumnType.type_Decimal:
                        case ColumnBase.ColumnType.type_Double:
                            InsertColumn(ref measureColumn, ref measureCount, cubeColumn.ColumnIndex);

                            break;
                        case ColumnBase.ColumnType.type_String:
                            // For a dimensionless single-row measure, strings are values and go to
                            // measures.
                            if (measure.DimensionCount == 0 && measure.LoadedRows == 1)
                                InsertColumn(ref measureColumn, ref measureCount, cubeColumn.ColumnIndex);
                            else if (horizontalCount == 0) // tylko jeeżeli nie ma dimensions
                                InsertColumn(ref horizontalColumn, ref horizontalCount, cubeColumn.ColumnIndex);

                            break;
                        default:
                            break;
                    }
                }
                // Fills whichever of the measure and horizontal axes are still empty.
                CorrectSchema();
            }
        }
        /// <summary>
        /// Drops the external filter and the view choice, rebuilds the default layout, and restores
        /// each column's colours from the addin values computed by ApplyColorsToColumns.
        /// DefaultSettings is skipped for columns without a data column, but their colours are
        /// still restored.
        /// </summary>
        internal void ResetToDefaultSettings()
        {
            measure.ExternalFilter = null;
            DocumentView = 0;
            ResetSchema();
            foreach (CubeColumn column in cubeColumn)
            {
                if (column.Column != null)
                    column.DefaultSettings();

                column.FirstColor = column.addinFirstColor;
                column.SecondColor = column.addinSecondColor;
                // The as cast yields null for any brush that is not a SolidBrush.
                column.ForeBrush = column.addinForeBrush as SolidBrush;
            }
        }

        /// <summary>
        /// Only Int32 columns that reference a DimensionSpace are handled. The first DimensionCount
        /// positions are the measure's own dimensions and get level 0. A later column is matched
        /// against each own dimension through FindPath, and a result below 100 counts as found.
        /// sizeTuple keeps the deepest depth found for each dimension. The second loop turns depth
        /// into a level counted from the deepest.
        /// </summary>
        private void ApplyHierarchyByDimension()
        {
            if (measure.DimensionCount == 0)
                return;

            DimensionSpace[] levelTuple = new DimensionSpace[measure.DimensionCount];
            int[] sizeTuple = new int[measure.DimensionCount];

            for (int index = 0; index < cubeColumn.Count; index++)
            {
                CubeColumn column = cubeColumn[index];
                ColumnBase dataColumn = column.Column;

                if (dataColumn.DataType != ColumnBase.ColumnType.type_Int32)
                    continue;

                DimensionSpace dimension = dataColumn.ReferenceSpace as DimensionSpace;
                if (dimension == null)
                    continue;

                // shallow
                if (index < measure.DimensionCount)
                {
                    column.addinLevel = 0;
                    column.addinDimension = index;
                    levelTuple[index] = dimension;
                    continue;
                }

                // deep
                column.addinDimension = measure.DimensionCount;
                for (int loop = 0; loop < levelTuple.Length; loop++)
                {
                    // A column that matches no dimension keeps its last FindPath result of 100 or
                    // more; the second loop then gives it level 0 through the DimensionCount test.
                    column.addinLevel = levelTuple[loop].FindPath(dimension);
                    if (column.addinLevel < 100)
                    {
                        column.addinDimension = loop;
                        // Records the largest depth seen for this dimension; the loop stops at the
                        // first dimension that matches either way.
                        if (sizeTuple[loop] < column.addinLevel)
                            sizeTuple[loop] = column.addinLevel;
                        else
                            break;

                        break;
                    }
                }
            }

            // assign ups
            foreach (CubeColumn column in cubeColumn)
            {
                if (column.Column.DataType != ColumnBase.ColumnType.type_Int32)
                    continue;

                // Own-dimension columns, and any column whose FindPath result was 0 or below, keep
                // their level.
                if (column.addinLevel <= 0) // shallow
                    continue;

                // For example, a dimension with matched depths 1 and 2 has size 2, so depth 1
                // becomes 2 - 1 + 1 = 2 and depth 2 becomes 1; the level is capped at 4.
                int result = column.addinDimension < measure.DimensionCount ? sizeTuple[column.addinDimension] - column.addinLevel + 1 : 0;
                if (result > 4)
                    result = 4;

                column.addinLevel = result;
            }


        }
        /// <summary>
        /// Works out default colours into the addin fields and copies them into FirstColor,
        /// SecondColor and ForeBrush only while those are still empty or null, so colours already
        /// set on a column are kept.
        /// </summary>
        private void ApplyColorsToColumns()
        {
            Dictionary<string, int> map = new Dictionary<string, int>();
            foreach (CubeColumn column in cubeColumn)
            {
                ColumnBase dataColumn = column.Column;
                int colorIndex;
                switch (dataColumn.DataType)
                {
                    case ColumnBase.ColumnType.type_Int32:
                        // Int32 columns share the palette entry of their dimension, so all levels
                        // of one dimension look alike.
                        colorIndex = column.addinDimension;
                        if (colorIndex >= measure.DimensionCount)
                        {
                            DimensionSpace dimension = dataColumn.ReferenceSpace as DimensionSpace;
                            // A column with no own dimension whose dimension has GroupID below 0
                            // takes its own position as the colour index; otherwise the index
                            // stays at DimensionCount.
                            if (dimension != null && dimension.GroupID < 0)
                                colorIndex = column.ColumnIndex;
                        }

                        // Wraps around the 8-entry palettes; for example, position 11 gives index
                        // 3.
                        colorIndex %= colorListFirst.Length;
                        column.addinFirstColor = colorListFirst[colorIndex];
                        column.addinSecondColor = colorListSecond[colorIndex];
                        column.addinForeBrush = brushListText[colorIndex];
                        break;

                    case ColumnBase.ColumnType.type_Decimal:
                    case ColumnBase.ColumnType.type_Double:
                    case ColumnBase.ColumnType.type_String:
                        // search for texts at variable blocks
                        if (dataColumn.Variable != null)
                        {
                            int mapPosition;
                            // Each distinct VariableStr gets the next tint in order of first
                            // appearance, wrapping after 8; the strings X, Y, X map to tints 0, 1,
                            // 0.
                            if (!map.TryGetValue(dataColumn.Variable.VariableStr, out mapPosition))
                            {
                                mapPosition = map.Count % colorListVariable.Length;
                                map.Add(dataColumn.Variable.VariableStr, mapPosition);
                            }

                            column.addinFirstColor = Color.White;
                            column.addinSecondColor = colorListVariable[mapPosition];
                            column.addinForeBrush = Brushes.Black;
                        }
                        else
                        {
                            // standard columns
                            column.addinFirstColor = Color.White;
                            column.addinSecondColor = Color.Silver;
                            column.addinForeBrush = Brushes.Black;
                        }

                        break;
                    default:
                        break;
                }

                if (column.FirstColor == System.Drawing.Color.Empty)
                    column.FirstColor = column.addinFirstColor;

                if (column.SecondColor == System.Drawing.Color.Empty)
                    column.SecondColor = column.addinSecondColor;

                if (column.ForeBrush == null)
                    column.ForeBrush = column.addinForeBrush as SolidBrush;
            }
        }

        /// <summary>
        /// colorListFirst, colorListSecond and brushListText are read at the same index, which is
        /// reduced modulo colorListFirst.Length, so all three must keep the same length.
        /// </summary>
        private static Color[] colorListFirst = new Color[]
        {
             Color.FromArgb(173,  26,  41),
			 Color.LightSkyBlue,
			 Color.FromArgb( 94, 102,  24),
			 Color.FromArgb(239, 129,  26),
			 Color.FromArgb( 65,  58, 144),
			 Color.FromArgb(141,  21,  81),
			 Color.FromArgb( 78,  86,  90),
			 Color.FromArgb(120,  62,  15),
        };
        private static Color[] colorListSecond = new Color[]
        {
             Color.FromArgb(219, 52, 77 ),
			 Color.SteelBlue,
			 Color.FromArgb(147,163, 65 ),
			 Color.FromArgb(242,159, 87 ),
			 Color.FromArgb(123,109,186 ),
			 Color.FromArgb(194, 77,120 ),
			 Color.FromArgb( 90,168,180 ),
			 Color.FromArgb(171,116, 72),
        };
        private static Brush[] brushListText = new Brush[]
        {
            Brushes.White,
			Brushes.Black,
			Brushes.White,
			Brushes.Black,
			Brushes.White,
			Brushes.White,
			Brushes.White,
			Brushes.White,
        };

        /// <summary>
        /// Tints for columns that belong to a variable, chosen by map order modulo this array's
        /// length.
        /// </summary>
        private static Color[] colorListVariable = new Color[]
        {
            Color.FromArgb(192,192,192), // default
            Color.FromArgb(180,200,200),
			Color.FromArgb(200,200,180),
			Color.FromArgb(200,184,200),
			Color.FromArgb(200,180,180),
			Color.FromArgb(180,180,200),
			Color.FromArgb(180,200,180),

			Color.Crimson,
        };

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public int VerticalCount { get { return verticalCount; } }
        public int HorizontalCount { get { return horizontalCount; } }
        public int MeasureCount { get { return measureCount; } }
        public int HiddenCount { get { return hiddenCount; } }

        /// <summary>
        /// These return the live arrays, so callers can change the layout; only the first matching
        /// count entries are meaningful.
        /// </summary>
        public int[] VerticalColumn { get { return verticalColumn; } }
        public int[] HorizontalColumn { get { return horizontalColumn; } }
        public int[] MeasureColumn { get { return measureColumn; } }
        public int[] HiddenColumn { get { return hiddenColumn; } }

        /// <summary>
        /// position starts equal to counter, so the value is always appended at the end of the used
        /// part. The array is passed by ref because it may be swapped for one twice as long. For
        /// example, inserting 7 with length 16 and counter 16 gives counter 17, a new 32-slot array
        /// with the old contents, and slot 16 set to 7. A negative counter is reset to 0 and
        /// nothing is inserted.
        /// </summary>
        protected internal static void InsertColumn(ref int[] columns, ref int counter, int column)
        {
            int position = counter;
            if (position < 0)
            {
                counter = 0;
                return;
            }

            if (position > counter)
                position = counter;

            counter += 1;

            if (counter > columns.Length)
            {
                int[] resize = new int[columns.Length * 2];
                columns.CopyTo(resize, 0);
                columns = resize;
            }

            for (int loop = counter - 1; loop > position; loop--)
                columns[loop] = columns[loop - 1];

            columns[position] = column;
        }
        /// <summary>
        /// Scans backwards from the end and removes every occurrence of the value, shifting later
        /// entries left and lowering the counter each time. Going backwards keeps the positions
        /// still to be checked valid after a shift. A value that is absent changes nothing, and the
        /// array keeps its length.
        /// </summary>
        private static void RemoveColumn(ref int[] columns, ref int counter, int column)
        {
            int position = counter;
            while (position > 0)
            {
                position -= 1;
                if (columns[position] == column)
                {
                    for (int loop = position + 1; loop < counter; loop++)
                        columns[loop - 1] = columns[loop];

                    counter -= 1;
                }
            }
        }

        /// <summary>
        /// Returns vertical positions followed by horizontal ones. A column with Active status
        /// keeps its cubeColumn position. For any other column, the same ColumnBase is searched in
        /// measure.Columns from the last position down; the scan stops at position 1, so a column
        /// not found above 0 yields 0.
        /// </summary>
        internal int[] CreateOrder()
        {
            int[] commonColumn = new int[verticalCount + horizontalCount];
            for (int loop = 0; loop < verticalCount; loop++)
            {
                int columnIndex = verticalColumn[loop];
                CubeColumn cubeColumn = this.cubeColumn[columnIndex];
                if (cubeColumn.Status != CubeColumn.CubeColumnStatusEnum.Active)
                {
                    ColumnBase column = cubeColumn.Column;
                    for (columnIndex = measure.LoadedColumns - 1; columnIndex > 0; columnIndex--)
                    {
                        if (measure.Columns[columnIndex] == column)
                            break;
                    }
                }

                commonColumn[loop] = columnIndex;
            }
            for (int loop = 0; loop < horizontalCount; loop++)
            {
                int columnIndex = horizontalColumn[loop];
                CubeColumn cubeColumn = this.cubeColumn[columnIndex];
                if (cubeColumn.Status != CubeColumn.CubeColumnStatusEnum.Active)
                {
                    ColumnBase column = cubeColumn.Column;
                    for (columnIndex = measure.LoadedColumns - 1; columnIndex > 0; columnIndex--)
                    {
                        if (measure.Columns[columnIndex] == column)
                            break;
                    }
                }
                commonColumn[verticalCount + loop] = columnIndex;
            }

            return commonColumn;
        }

        [CLSCompliant(false)]
        public MeasureSpace Measure { get { return measure; } }

        /// <summary>
        /// Emits a method FunN(index, lowIndex, highIndex) for formula column N and returns false
        /// without emitting anything when the expression is null. Each bracketed name is rewritten
        /// as follows: the Id of another cube column becomes a call to its Compute; Result becomes
        /// the local tluser; a data column becomes a summed aggregate through a reference column;
        /// anything else becomes NULL. With "[Result] = [A] * 2", where A is a cube column Id, the
        /// body becomes "tluser = (doubleType)(A.Compute(index, lowIndex, highIndex)) * 2; return
        /// (double)tluser;".
        /// </summary>
        private bool CompileColumn(System.Text.StringBuilder code, int index)
        {
            System.Collections.Hashtable map = new System.Collections.Hashtable();

            // zbieranie kolumn
            string expression = cubeColumn[index].Column.Formula.Expression;
            if (expression == null)
                return false;

            int position = 0;
            int last = 0;
            // position moves past '[' and last finds the matching ']', so "[A]+[B]" yields A and
            // B. An unclosed '[' ends the scan, and repeated names are kept once.
            while ((position = expression.IndexOf('[', last)) >= 0)
            {
                last = expression.IndexOf(']', position += 1);
                if (last <= 0)
                    break;

                string name = expression.Substring(position, last - position);
                if (map.Contains(name) == false)
                    map.Add(name, null);

                last++;
            }

            // generacja kodu
            string resultName = "tluser";

            code.Append("private double Fun").Append(index).Append("(int[] index, int lowIndex, int highIndex) { ");
            code.Append("doubleType ").Append(resultName).Append("; ");
            bool hasResult = false;

            System.Text.StringBuilder builder = new StringBuilder(expression);

            // Hashtable key order is not defined, so the order of the emitted local declarations
            // can vary between runs.
            foreach (object key in map.Keys)
            {
                string name = (string)key;

                // search from calculation columns
                foreach (CubeColumn calcColumn in cubeColumn)
                {
                    if (calcColumn.Id != name)
                        continue;

                    code.Append("CubeColumn ").Append(name).Append("=document.cubeColumn[").Append(calcColumn.ColumnIndex).Append("]; ");

                    string newVariable = "(doubleType)(" + name + ".Compute(index, lowIndex, highIndex))";

                    // Replaces every occurrence, so a name used several times in the formula is
                    // rewritten everywhere.
                    builder.Replace("[" + name + "]", newVariable);

                    // An empty name marks the reference as resolved, so the data-column search
                    // below is skipped.
                    name = "";
                    break;
                }
                if (name != "")
                {
                    // search from data columns
                    string newVariable = "NULL";
                    if (name == "Result")
                    {
                        hasResult = true;
                        newVariable = resultName;
                    }
                    else
                    {
                        int variableIndex = Data.ConvertNameToIndex(name);
                        // A result of 0 or below leaves the reference as NULL.
                        if (variableIndex > 0)
                        {
                            MeasureSpace referenceMeasureSpace = Data.Columns[variableIndex].Space as MeasureSpace;
                            // Looks for a column in this measure that refers to the space holding
                            // the named data column.
                            int referenceID = GetReference(Measure, referenceMeasureSpace);

                            if (referenceID >= 0)
                            {
                                // The data column's name is used directly as the identifier of the
                                // emitted local.
                                code.Append("ColumnBase ").Append(name).Append("=document.Measure.DataSpace.Columns[").Append(variableIndex).AppendLine("]; ");
                                code.Append("ColumnBase reference").Append(name).Append("=document.Measure.DataSpace.Columns[").Append(referenceID).AppendLine("]; ");

                                newVariable = "(doubleType)(reference" + name + ".AggregateByReference(index, lowIndex, highIndex, " + name + ", CyraVex.DataEngine.AggregateFunction.Sum))";
                            }
                            else if (AdvancedSingleRow(Measure))
                            {
                                newVariable = "document.Measure.DataSpace.Columns[" + variableIndex.ToString() + "].doubleData[0]";
                            }
                        }
                    }

                    builder.Replace("[" + name + "]", newVariable);
                }
            }
            code.Append(builder.ToString());
            // Without [Result] in the formula, the formula runs as a statement and the method then
            // returns NULL.
            if (hasResult == false)
                code.Append(";").Append(resultName).Append("=NULL");
            code.Append("; return (double)").Append(resultName).Append(";} ");

            return true;
        }
        /// <summary>
        /// Returns the first column in the whole DataSpace that has the reference_Measure bit
        /// without reference_Dimension, belongs to fromSpace and refers to toSpace; -1 if there is
        /// none.
        /// </summary>
        private int GetReference(ColumnSpace fromSpace, ColumnSpace toSpace)
        {
            for (int columnIndex = 0; columnIndex < Data.LoadedColumns; columnIndex++)
            {
                ColumnBase column = Data.Columns[columnIndex];
                if ((column.Type & (ColumnBase.ColumnType.reference_Measure | ColumnBase.ColumnType.reference_Dimension)) == ColumnBase.ColumnType.reference_Measure && column.Space == fromSpace && column.ReferenceSpace == toSpace)
                    return columnIndex;

            }

            return -1;
        }
        private bool AdvancedSingleRow(MeasureSpace space)
        {
            return space.DimensionCount == 0;
        }

        /// <summary>
        /// Instance of the compiled CubeFunctions class. Its constructor assigns the Calculation
        /// delegates and its Dispose clears them again.
        /// </summary>
        IDisposable cubeFunctions = null;

        /// <summary>
        /// Disposes the previous instance first, which clears the old delegates, and then generates
        /// one class. Its constructor assigns FunN to every column whose Aggregation is External,
        /// then come the FunN methods and a Dispose that nulls each delegate. Returns true when no
        /// column is External (nothing is compiled) or when the instance was created. Returns false
        /// on compiler errors or when the constructor throws. An External column with a null
        /// formula gets no FunN method while the constructor still names it, so compilation reports
        /// errors.
        /// </summary>
        internal bool CompileFunctionsForMeasures()
        {
            bool compile = false;

            // cleanup
            if (cubeFunctions != null)
                cubeFunctions.Dispose();

            cubeFunctions = null;

            // code preparing phase 1
            System.Text.StringBuilder sourceCode = new System.Text.StringBuilder();
            sourceCode.Append("using System; ");
            sourceCode.Append("using CyraVex.Types.Time; ");
            sourceCode.Append("using CyraVex.DataEngine; ");
            sourceCode.Append("using CyraVex.Controls.Cube; ");

            sourceCode.Append("public class CubeFunctions : IDisposable");
            sourceCode.Append("{");
            sourceCode.Append("private CubeDocumentBase document; ");
            // NULL is the value that unresolved names in formulas are rewritten to.
            sourceCode.Append("private doubleType NULL = doubleType.NULL_DOUBLE; ");
            sourceCode.Append("public CubeFunctions(CubeDocumentBase document)");
            sourceCode.Append("{this.document = document; ");
            for (int index = 0; index < cubeColumn.Count; index++)
            {
                if (cubeColumn[index].Aggregation == AggregateFunction.External)
                {
                    sourceCode.Append(" document.cubeColumn[").Append(index).Append("].Calculation = new CubeColumn.CalcFunctionDelegate(Fun").Append(index).Append(");");
                    compile = true;
                }
            }
            sourceCode.Append("} ");

            if (compile == true)
            {
                // code preparing phase 2
                for (int index = 0; index < cubeColumn.Count; index++)
                {
                    if (cubeColumn[index].Aggregation == AggregateFunction.External)
                        CompileColumn(sourceCode, index);
                }

                sourceCode.Append("void IDisposable.Dispose(){ ");
                for (int index = 0; index < cubeColumn.Count; index++)
                {
                    if (cubeColumn[index].Aggregation == AggregateFunction.External)
                        sourceCode.Append(" try { document.cubeColumn[").Append(index).Append("].Calculation = null;  } catch {} ");
                }
                sourceCode.AppendLine("}");
                sourceCode.Append("}");

                string baseClassName = "CubeFunctions";

                Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider();
                System.CodeDom.Compiler.CompilerParameters compilerParameters = new System.CodeDom.Compiler.CompilerParameters();
                // The assembly is built in memory and referenced against System and the assemblies
                // that define DataSpace, VariableDescriptor and Cube, so generated code can use
                // their types.
                compilerParameters.GenerateInMemory = true;
                compilerParameters.GenerateExecutable = false;
                compilerParameters.IncludeDebugInformation = false;
                compilerParameters.CompilerOptions = "/optimize";
                compilerParameters.ReferencedAssemblies.Add("System.dll");
                compilerParameters.ReferencedAssemblies.Add(System.Reflection.Assembly.GetAssembly(typeof(CyraVex.DataEngine.DataSpace)).Location);
                compilerParameters.ReferencedAssemblies.Add(System.Reflection.Assembly.GetAssembly(typeof(CyraVex.Types.Data.VariableDescriptor)).Location);
                compilerParameters.ReferencedAssemblies.Add(System.Reflection.Assembly.GetAssembly(typeof(CyraVex.Controls.Cube.Cube)).Location);

                System.CodeDom.Compiler.CompilerResults compiled = provider.CompileAssemblyFromSource(compilerParameters, new string[] { sourceCode.ToString() });

                if (!compiled.Errors.HasErrors && compiled.CompiledAssembly != null)
                {
                    Type cubeBasic = compiled.CompiledAssembly.GetType(baseClassName);
                    try
                    {
                        if (cubeBasic != null)
                            cubeFunctions = (IDisposable)System.Activator.CreateInstance(cubeBasic, new object[] { this });
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes one element with attributes C0, C1 and so on holding the Id of each column on the
        /// axis; horizontal [3, 1] becomes C0 = Id of column 3 and C1 = Id of column 1.
        /// WriteFullEndElement gives an explicit end tag even when the element is empty.
        /// </summary>
        private void SerializeSection(XmlWriter xml, string nameSpace, int[] table, int counter)
        {
            xml.WriteStartElement(nameSpace);
            for (int index = 0; index < counter; index++)
                xml.WriteAttributeString("C" + index.ToString(), cubeColumn[table[index]].Id);

            xml.WriteFullEndElement();
        }
        /// <summary>
        /// Returns false for a null writer, and true without writing anything when there are no
        /// columns. Each column writes its own settings before the CubeSpace element, as siblings
        /// of it. The layout follows as attributes and sections, then the optional filters.
        /// </summary>
        internal bool Serialize(XmlWriter xml, bool serializeColumnFilter, bool serializeDimensionFilter)
        {
            if (xml == null)
                return false;

            if (cubeColumn.Count <= 0)
                return true;

            for (int column = 0; column < cubeColumn.Count; column++)
                cubeColumn[column].Serialize(xml);

            xml.WriteStartElement(XML_TOKEN_CUBE_SPACE);
            xml.WriteAttributeString(XML_TOKEN_VERSION, "1");
            xml.WriteAttributeString(XML_TOKEN_NAME, measure.Name);

            // For example, 0x40000005 is written as Summary "5" plus SummaryFlex "1"; bit 31 is
            // not written.
            xml.WriteAttributeString(XML_ATTRIB_SUMMARY, (FooterAggregation & (int)0x3FFFFFFF).ToString());
            if ((FooterAggregation & 0x40000000) != 0)
                xml.WriteAttributeString(XML_ATTRIB_SUMMARY_FLEX, "1");

            xml.WriteAttributeString(XML_ATTRIB_MEASUREPLACE, PlaceMeasureInColumn ? "1" : "0");
            xml.WriteAttributeString(XML_ATTRIB_DOCUMENTVIEW, DocumentView.ToString());
            xml.WriteAttributeString(XML_ATTRIB_DOCUMENTVIEW_FLAG, ViewFlag.ToString());
            if (Order != 0)
                xml.WriteAttributeString(XML_ATTRIB_ORDER, Order.ToString());
            if (OrderOfHidden != 0)
                xml.WriteAttributeString(XML_ATTRIB_ORDERHIDDEN, OrderOfHidden.ToString());

            xml.WriteAttributeString(XML_ATTRIB_DEF_H_SIZE, DefaultHorizontalSize.ToString());
            xml.WriteAttributeString(XML_ATTRIB_DEF_V_SIZE, DefaultVerticalSize.ToString());

            if (DefaultHorizontalRoll >= 0)
                xml.WriteAttributeString(XML_HORIZONTAL_ROLL, DefaultHorizontalRoll.ToString());

            if (DefaultVerticalRoll >= 0)
                xml.WriteAttributeString(XML_VERTICAL_ROLL, DefaultVerticalRoll.ToString());

            SerializeSection(xml, XML_LAYOUT_HORIZONTAL, horizontalColumn, horizontalCount);
            SerializeSection(xml, XML_LAYOUT_VERTICAL, verticalColumn, verticalCount);
            SerializeSection(xml, XML_LAYOUT_MEASURE, measureColumn, measureCount);
            // Available is written only while Order is 0.
            if (Order == 0)
                SerializeSection(xml, XML_LAYOUT_AVAILABLE, availableColumn, availableCount);

            SerializeSection(xml, XML_LAYOUT_HIDDEN, hiddenColumn, hiddenCount);

            if (serializeColumnFilter && measure.ExternalFilter != null)
            {
                xml.WriteStartElement(XML_LAYOUT_FILTERS);
                measure.ExternalFilter.WriteToXml(xml);
                xml.WriteFullEndElement();
            }

            if (serializeDimensionFilter)
                SerializeDimensionFilters(xml);

            xml.WriteFullEndElement();

            return true;
        }

        /// <summary>
        /// For each measure column that references a directly filtered dimension, writes a
        /// DimFilter element listing the members that are not directly disabled, using the ID or,
        /// where it is empty, the caption. A dimension referenced by several columns is written
        /// once per column.
        /// </summary>
        private void SerializeDimensionFilters(XmlWriter xml)
        {
            MeasureSpace space = measure;
            for (int loop = 0; loop < space.LoadedColumns; loop++)
            {
                DimensionSpace filteredDimension = space.Columns[loop].ReferenceSpace as DimensionSpace;
                if (filteredDimension != null && filteredDimension.FilteredDirectly > 0)
                {
                    xml.WriteStartElement(XML_FILTER_DIM);
                    xml.WriteAttributeString(XML_FILTER_NAME, filteredDimension.Name);
                    string[] id = filteredDimension.IDStr;
                    for (int inner = 0; inner < filteredDimension.LoadedRows; inner++)
                    {
                        if ((filteredDimension.GetDisableState(inner) & DimensionSpace.OBJECT_DIRECTLY_DISABLED) != 0)
                            continue;

                        xml.WriteStartElement(XML_FILTER_ID);
                        if (string.IsNullOrEmpty(id[inner]))
                            xml.WriteValue(filteredDimension.Caption[inner]);
                        else
                            xml.WriteValue(id[inner]);
                        xml.WriteEndElement();
                    }
                    xml.WriteFullEndElement();
                }

            }
        }
        /// <summary>
        /// Expects the reader on a DimFilter start tag. It collects the text of child nodes until
        /// the next node named DimFilter, which is its end tag. Rows whose ID, or caption where the
        /// ID is empty, is in the set are enabled; all others are directly disabled. An empty
        /// DimFilter therefore disables every row, and an unknown dimension name changes nothing.
        /// </summary>
        private void DeserializeDimensionFilter(XmlReader xml)
        {
            if (xml.Name == XML_FILTER_DIM)
            {
                string dimensionName = xml.GetAttribute(XML_FILTER_NAME);
                HashSet<string> cookies = new HashSet<string>();

                while (xml.Read())
                {
                    if (xml.Name == XML_FILTER_DIM)
                        break;

                    string cookie = xml.ReadString();
                    if (!cookies.Contains(cookie))
                        cookies.Add(cookie);
                }

                int dimensionIndex = Data.ConvertNameToIndex(dimensionName);
                if (dimensionIndex >= 0)
                {
                    DimensionSpace dimension = Data.Dimensions[dimensionIndex];
                    string[] id = dimension.IDStr;
                    for (int loop = 0; loop < dimension.LoadedRows; loop++)
                    {
                        // update sets
                        string cookie = string.IsNullOrEmpty(id[loop]) ? dimension.Caption[loop] : id[loop];
                        dimension.SetDisableState(loop, cookies.Contains(cookie) ? DimensionSpace.OBJECT_ENABLED : DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                    }
                }
            }
        }

        /// <summary>
        /// Reads C0, C1 and so on until the first missing attribute, so a gap ends the list: C0,
        /// C1, C3 yields two Ids.
        /// </summary>
        private static List<string> DeserializeSection(XmlReader xml)
        {
            List<string> columnOrder = new List<string>();
            int index = 0;

            while (true)
            {
                string attibute = xml.GetAttribute("C" + index.ToString());
                if (attibute == null)
                    break;

                columnOrder.Add(attibute);
                index++;
            }

            return columnOrder;
        }
        /// <summary>
        /// Rebuilds an axis from Ids in order. The counter is reset first, and Ids with no matching
        /// column are skipped.
        /// </summary>
        private void SetToTable(ref int[] table, ref int counter, List<string> columnOrder)
        {
            counter = 0;
            for (int loop = 0; loop < columnOrder.Count; loop++)
            {
                int index = FindIndexByName(columnOrder[loop]);
                if (index >= 0)
                    InsertColumn(ref table, ref counter, index);
            }
        }

        /// <summary>
        /// Linear search that returns the first match, so duplicate Ids resolve to the earliest
        /// column; -1 when absent.
        /// </summary>
        private int FindIndexByName(string Id)
        {
            for (int index = 0; index < cubeColumn.Count; index++)
            {
                if (cubeColumn[index].Id == Id)
                    return index;
            }

            return -1;
        }

        /// <summary>
        /// Returns the last position at which the old and new orders still agree, comparing up to
        /// the shorter length. Old [2, 5, 7] against new [2, 5, 9, 1] gives 1, and a first-position
        /// mismatch or an empty list gives -1.
        /// </summary>
        private static int LimitColumns(int[] stara, int staryRozmiar, int[] nowa, int nowyRozmiar)
        {
            int result = -1;
            for (int loop = staryRozmiar < nowyRozmiar ? staryRozmiar : nowyRozmiar, i = 0; i < loop; i++)
            {
                if (stara[i] != nowa[i])
                    break;

                result++;
            }

            return result;
        }
        /// <summary>
        /// Builds a mask that keeps bits 0 to horizontalLimits and bits 16 to 16 + verticalLimits,
        /// then ANDs it into every row entry. With horizontalLimits 1 and verticalLimits 0 the mask
        /// is 0x10003; a limit of -1 clears its whole half. documentPlusTable must have at least
        /// LoadedRows entries.
        /// </summary>
        private void FitsNavigation(int horizontalLimits, int verticalLimits)
        {
            // osiągamy maska normalizująca
            int right = 0;
            for (int loop = 0; loop <= verticalLimits; loop++)
                right |= 1 << (loop + 16);
            for (int loop = 0; loop <= horizontalLimits; loop++)
                right |= 1 << loop;

            // aktualizacja table
            for (int row = 0; row < measure.LoadedRows; row++)
                documentPlusTable[row] &= right;
        }

        /// <summary>
        /// Clears the external and row filters and enables every row of each directly filtered
        /// dimension referenced by the measure's columns.
        /// </summary>
        private void ResetMeasure()
        {
            measure.ExternalFilter = null;
            measure.RowFilter = null;
            for (int column = 0; column < measure.LoadedColumns; column++)
            {
                DimensionSpace filteredDimension = measure.Columns[column].ReferenceSpace as DimensionSpace;
                if (filteredDimension != null && filteredDimension.FilteredDirectly > 0)
                {
                    for (int row = 0; row < filteredDimension.LoadedRows; row++)
                        filteredDimension.SetDisableState(row, DimensionSpace.OBJECT_ENABLED);
                }
            }
        }
        /// <summary>
        /// Writes only the filters, not the layout, into a CubeSpace element in UTF-8 and puts the
        /// bytes on the clipboard under the CubeSpace format.
        /// </summary>
        internal void CopyFilterToClipboard()
        {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter xml = new XmlTextWriter(stream, Encoding.UTF8);
            xml.WriteStartElement(XML_TOKEN_CUBE_SPACE);
            SerializeDimensionFilters(xml);

            if (measure.ExternalFilter != null)
            {
                xml.WriteStartElement(XML_LAYOUT_FILTERS);
                measure.ExternalFilter.WriteToXml(xml);
                xml.WriteFullEndElement();
            }
            xml.WriteFullEndElement();
            // The writer buffers output, so it must be flushed before ToArray or the copied bytes
            // would be cut short.
            xml.Flush();

            Clipboard.SetData(XML_TOKEN_CUBE_SPACE, stream.ToArray());
        }
        /// <summary>
        /// When clipboard data in the CubeSpace format is present, the current filters are reset
        /// first so that the clipboard replaces them rather than merging. With no such data nothing
        /// changes.
        /// </summary>
        internal void CopyFilterFromClipboard()
        {
            byte[] data = (byte[])System.Windows.Forms.Clipboard.GetData(XML_TOKEN_CUBE_SPACE);
            if (data != null)
            {
                XmlTextReader xml = new XmlTextReader(new MemoryStream(data));
                // With no resolver and DTDs ignored, reading the clipboard XML fetches no external
                // resources.
                xml.XmlResolver = null;
                xml.DtdProcessing = DtdProcessing.Ignore;
                ResetMeasure();
                while (xml.Read())
                {
                    if (xml.Name == XML_FILTER_DIM)
                        DeserializeDimensionFilter(xml);

                    // Moves onto the first child of Filters before ExternalFilterClass.ReadFromXml
                    // reads it.
                    if (xml.Name == XML_LAYOUT_FILTERS && xml.Read())
                        measure.ExternalFilter = ExternalFilterClass.ReadFromXml(xml);
                }
            }
        }
        /// <summary>
        /// Removes from result every Id present in a, b or c. The index advances only when nothing
        /// was removed, so neighbours that shift down are still checked; [x, y, z] with y in a
        /// becomes [x, z].
        /// </summary>
        private void ClearList(List<string> a, List<string> b, List<string> c, List<string> result)
        {
            int index = 0;
            while (index < result.Count)
            {
                string column = result[index];
                if (a.Contains(column) || b.Contains(column) || c.Contains(column))
                    result.RemoveAt(index);
                else
                    index++;
            }
        }
        /// <summary>
        /// Expects the reader on the CubeSpace start tag and returns false otherwise. Any
        /// exception, such as a missing Summary attribute making int.Parse throw, is swallowed and
        /// gives false; state already assigned by then, including a ResetMeasure, stays.
        /// </summary>
        internal bool Deserialize(XmlReader xml, bool applyColumnFilter, bool applyDimensionFilter)
        {
            if (xml == null)
                return false;

            try
            {
                if (xml.Name == XML_TOKEN_CUBE_SPACE)
                {
                    if (applyDimensionFilter)
                        ResetMeasure();

                    FooterAggregation = int.Parse(xml.GetAttribute(XML_ATTRIB_SUMMARY));
                    if (xml.GetAttribute(XML_ATTRIB_SUMMARY_FLEX) != null)
                        FooterAggregation |= 0x40000000;

                    PlaceMeasureInColumn = xml.GetAttribute(XML_ATTRIB_MEASUREPLACE) == "1";

                    string order = xml.GetAttribute(XML_ATTRIB_ORDER);
                    Order = order == null ? 0 : int.Parse(order);
                    order = xml.GetAttribute(XML_ATTRIB_ORDERHIDDEN);
                    OrderOfHidden = order == null ? 0 : int.Parse(order);

                    string attribute = xml.GetAttribute(XML_ATTRIB_DOCUMENTVIEW);
                    // A failed TryParse would leave 0 in the out field, so defaults other than 0
                    // have to be written back explicitly.
                    if (int.TryParse(attribute, out DocumentView) == false)
                        DocumentView = 0;

                    attribute = xml.GetAttribute(XML_ATTRIB_DOCUMENTVIEW_FLAG);
                    if (int.TryParse(attribute, out ViewFlag) == false)
                        ViewFlag = VIEW_LEGEND_FLAG | VIEW_LABELS_FLAG;

                    attribute = xml.GetAttribute(XML_ATTRIB_DEF_H_SIZE);
                    if (int.TryParse(attribute, out DefaultHorizontalSize) == false)
                        DefaultHorizontalSize = 80;

                    attribute = xml.GetAttribute(XML_ATTRIB_DEF_V_SIZE);
                    if (int.TryParse(attribute, out DefaultVerticalSize) == false)
                        DefaultVerticalSize = 100;

                    attribute = xml.GetAttribute(XML_HORIZONTAL_ROLL);
                    // A missing or empty attribute gives -1; any other non-numeric text throws and
                    // ends the load with false.
                    DefaultHorizontalRoll = string.IsNullOrEmpty(attribute) ? -1 : int.Parse(attribute);

                    attribute = xml.GetAttribute(XML_VERTICAL_ROLL);
                    DefaultVerticalRoll = string.IsNullOrEmpty(attribute) ? -1 : int.Parse(attribute);

                    // koniec ustawiania current value;
                    List<string> horizontal = new List<string>();
                    List<string> vertical = new List<string>();
                    List<string> measureOrder = new List<string>();
                    List<string> available = new List<string>();
                    List<string> hidden = new List<string>();

                    // Child elements are read until any non-element node named CubeSpace, which is
                    // the block's end tag.
                    while (xml.Read())
                    {
                        if (xml.NodeType == XmlNodeType.Element)
                        {
                            switch (xml.Name)
                            {
                                case XML_LAYOUT_HORIZONTAL:
                                    horizontal = DeserializeSection(xml);
                                    break;
                                case XML_LAYOUT_VERTICAL:
                                    vertical = DeserializeSection(xml);
                                    break;
                                case XML_LAYOUT_MEASURE:
                                    measureOrder = DeserializeSection(xml);
                                    break;
                                case XML_LAYOUT_AVAILABLE:
                                    available = DeserializeSection(xml);
                                    break;
                                case XML_LAYOUT_HIDDEN:
                                    hidden = DeserializeSection(xml);
                                    break;

                                case XML_FILTER_DIM:
                                    if (applyDimensionFilter)
                                        DeserializeDimensionFilter(xml);
                                    else
                                        xml.Skip();
                                    break;

                                case XML_LAYOUT_FILTERS:
                                    if (applyColumnFilter)
                                    {
                                        if (xml.Read() == false)
                                            break;

                                        measure.ExternalFilter = ExternalFilterClass.ReadFromXml(xml);
                                    }
                                    else
                                        xml.Skip();
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            if (xml.Name == XML_TOKEN_CUBE_SPACE)
                                break;
                        }
                    }

                    // reset position
                    vPosition = -1;
                    hPosition = -1;
                    vScrollValue = 0;
                    hScrollValue = 0;
                    cursorHPosition = -1;
                    cursorVPosition = -1;

                    // limitation analyze
                    int oldSize = horizontalCount;
                    int[] clone = new int[MAX_LEVELS];

                    horizontalColumn.CopyTo(clone, 0);
                    SetToTable(ref horizontalColumn, ref horizontalCount, horizontal);
                    int horizontalLimits = LimitColumns(clone, oldSize, horizontalColumn, horizontalCount);

                    oldSize = verticalCount;
                    verticalColumn.CopyTo(clone, 0);
                    SetToTable(ref verticalColumn, ref verticalCount, vertical);
                    int verticalLimits = LimitColumns(clone, oldSize, verticalColumn, verticalCount);

                    // Navigation bits are trimmed only once the per-row table exists.
                    if (documentPlusTable != null)
                        FitsNavigation(verticalLimits, horizontalLimits);

                    SetToTable(ref measureColumn, ref measureCount, measureOrder);

                    // An Id listed both on a placed axis and as available or hidden is kept only
                    // where it is placed.
                    ClearList(horizontal, vertical, measureOrder, available);
                    SetToTable(ref availableColumn, ref availableCount, available);

                    hiddenCount = 0; // drugi obieg resetuje clear
                    ClearList(horizontal, vertical, measureOrder, hidden);
                    SetToTable(ref hiddenColumn, ref hiddenCount, hidden);

                    commonColumn = CreateOrder();

                    CorrectSchema();
                    // CorrectLevels reads the first measure, which CorrectSchema guarantees by
                    // falling back to column 0.
                    CorrectLevels();
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// Drops the dynamic columns (every status but Origin), which a perspective load creates
        /// again; their data columns went with DataSpace.Pure.
        /// </summary>
        internal void Pure()
        {
            // Works in two passes. The first removes each non-Origin position from all five axes
            // while positions still match the list. The second removes those columns and lowers
            // every axis entry above the removed position. With columns [Origin, other, Origin]
            // and horizontal [2, 1], the first pass leaves [2], the second turns it into [1], and
            // the survivor gets ColumnIndex 1.
            if (measure != null)
            {
                for (int index = 0; index < cubeColumn.Count; index++)
                {
                    if (cubeColumn[index].Status != CubeColumn.CubeColumnStatusEnum.Origin)
                    {
                        RemoveColumn(ref verticalColumn, ref verticalCount, index);
                        RemoveColumn(ref horizontalColumn, ref horizontalCount, index);
                        RemoveColumn(ref measureColumn, ref measureCount, index);
                        RemoveColumn(ref availableColumn, ref availableCount, index);
                        RemoveColumn(ref hiddenColumn, ref hiddenCount, index);
                    }
                }

                for (int index = 0; index < cubeColumn.Count; index++)
                {
                    CubeColumn column = cubeColumn[index];

                    if (column.Status != CubeColumn.CubeColumnStatusEnum.Origin)
                    {
                        // The compiled delegate is cleared so the removed column keeps no link to
                        // generated code.
                        column.Calculation = null;
                        cubeColumn.RemoveAt(index);
                        ShiftColumns(verticalColumn, verticalCount, index);
                        ShiftColumns(horizontalColumn, horizontalCount, index);
                        ShiftColumns(measureColumn, measureCount, index);
                        ShiftColumns(availableColumn, availableCount, index);
                        ShiftColumns(hiddenColumn, hiddenCount, index);
                        // Steps back so the column that moved into this position is examined too.
                        index--;
                    }
                    else
                        column.ColumnIndex = index;
                }
            }
        }
        /// <summary>
        /// Lowers every entry above the removed position by one so that entries keep pointing at
        /// the same columns.
        /// </summary>
        private static void ShiftColumns(int[] columns, int counter, int removed)
        {
            for (int loop = 0; loop < counter; loop++)
            {
                if (columns[loop] > removed)
                    columns[loop] -= 1;
            }
        }
        /// <summary>
        /// Walks the measure axis in order. The first measure is forced to level 0, and each next
        /// one may be at most one level deeper than the previous. A measure followed by a deeper
        /// one is switched from ExpandOff to ExpandOn, other expand states being kept. One followed
        /// by a same-level or shallower measure, and the last one, become ExpandOff. Levels [0, 3,
        /// 1, 1] become [0, 1, 1, 1].
        /// </summary>
        internal void CorrectLevels()
        {
            // strażnicy
            CubeColumn current = cubeColumn[measureColumn[0]];
            current.Level = 0;

            // The loop counter named measure hides the measure field inside this loop.
            for (int measure = 1; measure < measureCount; measure++)
            {
                int requireLevel = current.Level + 1;
                CubeColumn next = cubeColumn[measureColumn[measure]];

                if (next.Level >= requireLevel) // rozwiń poziom...
                {
                    if (current.ExpandState == CubeColumn.CubeColumnExpandEnum.ExpandOff)
                        current.ExpandState = CubeColumn.CubeColumnExpandEnum.ExpandOn;

                    if (next.Level > requireLevel)
                        next.Level = requireLevel;
                }
                else
                {
                    if (current.ExpandState != CubeColumn.CubeColumnExpandEnum.ExpandOff)
                        current.ExpandState = CubeColumn.CubeColumnExpandEnum.ExpandOff;
                }
                current = next;
            }
            current.ExpandState = CubeColumn.CubeColumnExpandEnum.ExpandOff;
        }

        /// <summary>
        /// Recomputes each column's filter icon state. Int32 columns whose data column references
        /// no dimension keep their previous state.
        /// </summary>
        internal void SetFilterStates()
        {
            foreach (CubeColumn column in cubeColumn)
            {
                ColumnBase dataColumn = column.Column;
                if (dataColumn == null)
                    continue;

                if (dataColumn.DataType == ColumnBase.ColumnType.type_Int32)
                {
                    // obliczam ikonkę
                    if (column.Status == CubeColumn.CubeColumnStatusEnum.Active)
                        column.FilterState = CubeColumn.CubeColumnFilterEnum.None;
                    else
                    {
                        DimensionSpace dimension = dataColumn.ReferenceSpace as DimensionSpace;
                        if (dimension != null)
                        {
                            // ignoruję przypadek pustej wartości
                            int ignore = ((dimension.GetDisableState(0) & DimensionSpace.OBJECT_DISABLED_MASK) > 0 ? 1 : 0);

                            column.FilterState = dimension.FilteredDirectly > 0 ? CubeColumn.CubeColumnFilterEnum.ActiveDirectFilterData :
                                (dimension.FilteredTotal - ignore) > 0 ? CubeColumn.CubeColumnFilterEnum.ActiveIndirectFilterData : CubeColumn.CubeColumnFilterEnum.NoFilterData;
                        }
                    }
                }
                else
                {
                    column.FilterState = CubeColumn.CubeColumnFilterEnum.NoFilterData;
                    ExternalFilterClass currentPredicate = measure.ExternalFilter;

                    // Walks the predicate chain and marks the column as directly filtered if any
                    // predicate names its data column.
                    while (currentPredicate != null)
                    {
                        if (dataColumn.Name == currentPredicate.ColumnName)
                        {
                            column.FilterState = CubeColumn.CubeColumnFilterEnum.ActiveDirectFilterData;
                            break;
                        }
                        else
                        {
                            currentPredicate = currentPredicate.NextPredicate;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each boolean view property tests one bit, and its setter sets or clears only that bit,
        /// leaving the others and the slider bits alone.
        /// </summary>
        internal bool ViewLegend
        {
            get { return (ViewFlag & VIEW_LEGEND_FLAG) != 0; }
            set
            {
                if (value)
                    ViewFlag |= VIEW_LEGEND_FLAG;
                else
                    ViewFlag &= unchecked((int)~VIEW_LEGEND_FLAG);
            }
        }
        internal bool ViewLabels
        {
            get { return (ViewFlag & VIEW_LABELS_FLAG) != 0; }
            set
            {
                if (value)
                    ViewFlag |= VIEW_LABELS_FLAG;
                else
                    ViewFlag &= unchecked((int)~VIEW_LABELS_FLAG);
            }
        }
        internal bool ColorPalette
        {
            get { return (ViewFlag & VIEW_COLOR_PALETTE_FLAG) != 0; }
            set
            {
                if (value)
                    ViewFlag |= VIEW_COLOR_PALETTE_FLAG;
                else
                    ViewFlag &= unchecked((int)~VIEW_COLOR_PALETTE_FLAG);
            }
        }
        internal bool EnforceSingleAxis
        {
            get { return (ViewFlag & VIEW_ENFORCE_AXIS) != 0; }
            set
            {
                if (value)
                    ViewFlag |= VIEW_ENFORCE_AXIS;
                else
                    ViewFlag &= unchecked((int)~VIEW_ENFORCE_AXIS);
            }
        }
        internal bool RelativeValues
        {
            get { return (ViewFlag & VIEW_RELATIVE_VALUES) != 0; }
            set
            {
                if (value)
                    ViewFlag |= VIEW_RELATIVE_VALUES;
                else
                    ViewFlag &= unchecked((int)~VIEW_RELATIVE_VALUES);
            }
        }
        internal bool EvenOddFields
        {
            get { return (ViewFlag & VIEW_EVEN_ODD_FIELDS) != 0; }
            set
            {
                if (value)
                    ViewFlag |= VIEW_EVEN_ODD_FIELDS;
                else
                    ViewFlag &= unchecked((int)~VIEW_EVEN_ODD_FIELDS);
            }
        }
        /// <summary>
        /// Stored as value + 1 from bit 16 up, so zero there reads as -1, and the setter keeps the
        /// low 16 flag bits. Setting 3 with flags 0x0003 gives 0x40003, which reads back as
        /// (0x40003 &gt;&gt; 16) - 1 = 3. ViewFlag is serialized whole, so the slider persists with
        /// the flags.
        /// </summary>
        internal int SliderValue
        {
            get { return (ViewFlag >> SLIDER_SHIFTER) - 1; }
            set { ViewFlag = (ViewFlag & 0xFFFF) + ((value + 1) << SLIDER_SHIFTER); }
        }

        /// <summary>
        /// True only for Decimal or Double columns not on the hidden axis; only the first
        /// hiddenCount entries are searched.
        /// </summary>
        internal bool IsActiveNumeric(CubeColumn column)
        {
            switch (column.Column.DataType)
            {
                case ColumnBase.ColumnType.type_Decimal:
                case ColumnBase.ColumnType.type_Double:
                    if (Array.IndexOf<int>(this.hiddenColumn, column.ColumnIndex, 0, this.hiddenCount) >= 0)
                        return false;

                    return true;
            }

            return false;
        }
        public int ViewType { get { return DocumentView; } }
    }
}

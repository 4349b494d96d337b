/*
 * Holds a dimension table as parallel row arrays (ID, IDStr, Caption, Rights) together with the
 * per-row data of the inherited columns, with row 0 reserved for the undefined member. Rows are
 * appended through AddRow, and the arrays grow in steps. Rows can be sorted by name or by a chosen
 * column, moved one at a time, or arranged into parent-child tree order; every such reordering is
 * driven by the Index permutation, and CreateIndexForIDs then rebuilds Index as the ID-sorted
 * lookup that the binary searches need. Each Rights byte packs a two-bit disable state under
 * database rights shifted above it. Filtering spreads disable states along reference columns, and
 * the table round-trips through a binary stream and its scheme through XML.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using CyraVex.Types.Time;

namespace CyraVex.DataEngine
{
    public class DimensionSpace : ColumnSpace
    {
        #region Static Objects Rights

        /// <summary>
        /// Disable states live in the two low bits of each Rights byte: bit 0 is the direct state
        /// written by SetDisableState, bit 1 the indirect state written by filtering.
        /// </summary>
        public const byte OBJECT_ENABLED = 0;
        public const byte OBJECT_DIRECTLY_DISABLED = 1;
        public const byte OBJECT_INDIRECTLY_DISABLED = 2;
        /// <summary>
        /// Mask 3 selects both disable bits, so any nonzero result means the row is disabled one
        /// way or the other.
        /// </summary>
        internal const byte OBJECT_DISABLED_MASK = 3;
        /// <summary>
        /// 253 has every bit set except bit 1, so ANDing with it removes only the indirect disable
        /// and keeps direct disables and database rights.
        /// </summary>
        internal const byte OBJECT_CLEAR_INDIRECTLY_DISABLED = 253;

        #endregion

        #region Static DataBase-Related Members

        /// <summary>
        /// Database rights are stored shifted left by two so they sit above the disable bits;
        /// AddRow shifts them in and GetRights shifts them back out.
        /// </summary>
        internal const byte DB_RIGHTS_SHIFTER = 2;
        internal const byte DB_RIGHTS_SAVE = 8;
        #endregion

        public int Dimension; // get dimension number from dimension name.
        public String GroupIdStr; // Grp_Year
        public int GroupID;
        public String TableSource; //blok tabulek (R_Product)

        private int allocatedRows;

        /// <summary>
        /// Set by AddDatePoints to the supplied date points whose Date is not yet an ID of rows 1
        /// and up, in sorted order.
        /// </summary>
        internal List<DatePoint> SourceBaseDates;


        public int[] ID;
        public string[] IDStr;
        public string[] Caption;
        internal byte[] Rights;
        /// <summary>
        /// Permutation of row numbers. During a sort it holds the target order, and after
        /// CreateIndexForIDs it lists rows 1 and up in ascending ID order, with Index[0] left at 0.
        /// </summary>
        internal int[] Index;

        /// <summary>
        /// After ReconstructParentChildTree this is the same array object as the parent column's
        /// integerData, holding each row's parent row number, with 0 meaning a root.
        /// </summary>
        internal int[] ParentChildLookupTable;

        public String Format; //FirstDay       
        public String OrderBy; // poradi razeni (uloha spolu s columName)
        public String VariableBy;

        private const string ATTRIB_GROUP = "Group";
        private const string ATTRIB_FORMAT = "Format";
        private const string ATTRIB_ORDERBY = "OrderBy";
        private const string ATTRIB_VARIABLEBY = "VariableBy";

        /// <summary>
        /// Bit OR'ed into the row count written by Serialize to mark that every row carries an
        /// IDStr string.
        /// </summary>
        private const int FLAG_FOR_IDSTR_BINARY_CONTENT = unchecked((int)0x40000000);

        /// <summary>
        /// First column on the shortest reference chain found by the last FindPath call; null when
        /// this dimension was itself the target.
        /// </summary>
        ColumnBase path;

        /// <summary>
        /// While isFiltered is set, FilterSpace does nothing; only ClearFiltering or Reset clear
        /// it.
        /// </summary>
        bool isFiltered;
        int filteredDirect, filteredTotal;

        public DimensionSpace(int rows)
            : this(rows, 1024)
        {
        }

        /// <summary>
        /// A non-positive row count falls back to 8 slots. Slot 0 then receives the undefined row
        /// with ID int.MinValue and an empty caption. Index stays null until a sort or
        /// CreateIndexForIDs allocates it.
        /// </summary>
        public DimensionSpace(int rows, int alocationSize)
        {

            AllocationSize = alocationSize;

            if (rows <= 0) rows = 8;
            allocatedRows = rows;

            ID = new int[allocatedRows];
            IDStr = new String[allocatedRows];
            Caption = new String[allocatedRows];
            Rights = new byte[allocatedRows];

            AddRow(int.MinValue, String.Empty);
        }

        /// <summary>
        /// Only these four attributes are read here and the row arrays are left unallocated;
        /// ReallocateStructure copes with null arrays and inserts the undefined row when nothing is
        /// loaded yet.
        /// </summary>
        internal DimensionSpace(XmlReader xml)
            : base(xml, 16)
        {
            GroupIdStr = xml.GetAttribute(ATTRIB_GROUP);
            Format = xml.GetAttribute(ATTRIB_FORMAT);
            OrderBy = xml.GetAttribute(ATTRIB_ORDERBY);
            VariableBy = xml.GetAttribute(ATTRIB_VARIABLEBY);
        }

        /// <summary>
        /// Capacity grows by AllocationSize, and AllocationSize itself doubles while below 200000.
        /// For example, 8 slots with a step of 1024 become 1032 slots with a next step of 2048.
        /// Existing rows are copied into the new arrays.
        /// </summary>
        internal void ReallocateStructure()
        {
            allocatedRows += AllocationSize;
            if (AllocationSize < 200000)
                AllocationSize += AllocationSize;

            int[] tempInt = new int[allocatedRows];
            if (ID != null) ID.CopyTo(tempInt, 0);
            ID = tempInt;

            String[] tempStr = new String[allocatedRows];
            if (Caption != null) Caption.CopyTo(tempStr, 0);
            Caption = tempStr;

            tempStr = new String[allocatedRows];
            if (IDStr != null) IDStr.CopyTo(tempStr, 0);
            IDStr = tempStr;

            byte[] tempByte = new byte[allocatedRows];
            if (Rights != null)
                Rights.CopyTo(tempByte, 0);
            Rights = tempByte;

            // we need to substitute the '0' row if the dimension table has been just created.
            if (LoadedRows == 0) AddRow(int.MinValue, this.DataSpace.GetUndefinedDescription(this.Name));
        }

        /// <summary>
        /// Fills only ID, IDStr and Caption. Rights keeps whatever the slot holds, and column
        /// arrays are not grown here, unlike in AddRowExternal.
        /// </summary>
        public void AddRow(int id, String name)
        {
            if (LoadedRows >= allocatedRows) ReallocateStructure();
            ID[LoadedRows] = id;
            IDStr[LoadedRows] = string.Empty;
            Caption[LoadedRows++] = name;
        }

        public void AddRow(int id, string idStr, String name, byte rights)
        {
            if (LoadedRows >= allocatedRows) ReallocateStructure();
            ID[LoadedRows] = id;
            IDStr[LoadedRows] = idStr;
            // A rights value of 1 is stored as 4, leaving both disable bits clear.
            Rights[LoadedRows] = (byte)(rights << DB_RIGHTS_SHIFTER);
            Caption[LoadedRows++] = name;
        }

        public void AddRowExternal(int id, string idStr, String name, byte rights)
        {
            if (LoadedRows >= allocatedRows) ReallocateStructure();

            // Each column is brought up to the current row capacity before the row is written, so
            // column data can be stored at index LoadedRows.
            for (int i = 0; i < LoadedColumns; i++)
            {
                ColumnBase col = Columns[i];
                int length = 0;

                // integerData decides the length when present; otherwise the last non-null of
                // decimal, string and double data decides it.
                if (col.integerData != null)
                    length = col.integerData.Length;
                else
                {
                    if (col.decimalData != null)
                        length = col.decimalData.Length;

                    if (col.stringData != null)
                        length = col.stringData.Length;

                    if (col.doubleData != null)
                        length = col.doubleData.Length;
                }


                if (length < allocatedRows)
                    col.Realloc(allocatedRows);

            }

            ID[LoadedRows] = id;
            IDStr[LoadedRows] = idStr;
            Rights[LoadedRows] = (byte)(rights << DB_RIGHTS_SHIFTER);
            Caption[LoadedRows++] = name;
        }

        /// <summary>
        /// Depth-first search over reference columns for the shortest chain of hops from this
        /// dimension to the target. The search sets path here and in every dimension it visits, and
        /// returns the hop count: 0 when this is the target, 4096 when no chain is found.
        /// </summary>
        public int FindPath(DimensionSpace dimension)
        {
            // set the defult value of pathLenght to 4096 
            int pathLen = 4096;

            // "this" and "dimension are the same objects, set the path to null and exit the method.
            if (this == dimension)
            {
                path = null;
                return 0;
            }

            // search all columns in this dimension table for referenced
            // dimension table.
            for (int i = 0; i < LoadedColumns; i++)
            {
                DimensionSpace refSpace = Columns[i].ReferenceSpace as DimensionSpace;
                if (refSpace != null)
                {
                    // The +1 counts the hop through column i. An unreachable branch comes back as
                    // 4097, which never beats the starting 4096.
                    int len = refSpace.FindPath(dimension) + 1;
                    if (len < pathLen)
                    {
                        path = Columns[i];
                        pathLen = len;
                    }
                }
            }
            return pathLen;
        }

        /// <summary>
        /// The argument is a row number. Each hop replaces it with the referenced row stored in the
        /// path column, until a dimension with no path returns that row's ID. FindPath must have
        /// run first.
        /// </summary>
        public int PathToID(int lineID)
        {
            if (path == null)
                return ID[lineID];
            else
            {
                lineID = path.integerData[lineID];
                return ((DimensionSpace)path.ReferenceSpace).PathToID(lineID);
            }
        }

        /// <summary>
        /// Same walk as PathToID, but returns the final row number instead of its ID.
        /// </summary>
        public int PathToLine(int lineID)
        {
            return path == null ? lineID : ((DimensionSpace)path.ReferenceSpace).PathToLine(path.integerData[lineID]);
        }

        /// <summary>
        /// Physically permutes rows so that new row i holds old row Index[i], following each cycle
        /// with row 0 as the spare slot. Example Index [0,2,3,1]: old row 1 goes to slot 0, row 2
        /// moves to 1, row 3 moves to 2, and slot 0 goes to 3, giving rows 2,3,1.
        /// </summary>
        internal void ReorganizeDimensionUsingIndex()
        {
            for (int i = 1; i < LoadedRows; i++)
            {
                int j = Index[i];
                if (j != i)
                {
                    int pos = i;
                    AssignRows(pos, 0);
                    int next;
                    do
                    {
                        AssignRows(j, pos);
                        next = Index[pos = j];
                        j = next;
                    } while (next != i);
                    AssignRows(0, pos);
                }
            }
            // Row 0 was overwritten while serving as the swap slot, so it is rebuilt here.
            ResetUnknownRow();
        }

        /// <summary>
        /// Sorts rows 1 and up by the VariableBy column, or the OrderBy column when VariableBy is
        /// null, and sorts rows with equal values by caption. Without such a column it sorts by
        /// caption alone. Direction 0 is descending, and any other value is ascending. Tables with
        /// two or fewer rows are left as they are.
        /// </summary>
        public void SortDimension(int sortColumnDirection)
        {
            if (LoadedRows <= 2) return;

            ColumnBase order = null;

            string columnToBeSortedBy = VariableBy != null ? VariableBy : OrderBy;

            if (columnToBeSortedBy != null)
                for (int i = 0; i < LoadedColumns; i++)
                {
                    ColumnBase c = Columns[i];
                    // When several columns match, the last one wins. Parent-child columns are
                    // excluded.
                    if (c.Name == columnToBeSortedBy && (c.Type & ColumnBase.ColumnType.parentchildFlag) == 0)
                        order = c;
                }

            if (order == null)  // sort by name
                SortByName();
            else
            {

                int k;
                int lowBound = 1, upBound = LoadedRows - 1;

                // An existing Index is reused as it stands; it is already a permutation, so
                // sorting it yields the same set of rows.
                if (Index == null || Index.Length < LoadedRows)
                {
                    Index = new int[LoadedRows];
                    for (int i = 0; i < LoadedRows; i++)
                        Index[i] = i;
                }

                if (sortColumnDirection == 0)
                    order.SortDescent(lowBound, upBound, Index);
                else order.SortAscent(lowBound, upBound, Index);

                // GetSequence returns the first position after the run of equal values that starts
                // at lowBound, and runs of at least two rows are ordered by caption.
                do
                {
                    k = order.GetSequence(lowBound, upBound, Index); // kde konci prvni skupina

                    if (k - lowBound > 1)
                        QuicksortByName(lowBound, k - 1); // serad prvnich n podle jmena
                    lowBound = k;
                } while (k < upBound);

                ReorganizeDimensionUsingIndex();
                
            }
            // After the reorganization Index is the identity, and it is rebuilt here into the ID
            // lookup.
            CreateIndexForIDs();
        }

        #region Reordering

        /// <summary>
        /// Moves one row to a new position and shifts the rows in between by one. Out-of-range
        /// positions are clamped. Example: source 5, destination 2 makes old rows 2, 3 and 4 become
        /// rows 3, 4 and 5.
        /// </summary>
        public void ReorderDimension(int source, int destination)
        {
            if (source < 0) source = 0;
            if (source >= LoadedRows) source = LoadedRows - 1;

            if (destination < 0) destination = 0;
            if (destination >= LoadedRows) destination = LoadedRows - 1;

            if (source == destination)
                return;

            //downshift == -1, upshift == +1, the upper range includes the destination positions.
            int downShift = source > destination ? 1 : -1;
            int lowerRange = (source < destination) ? source : destination;
            int upperRange = (source > destination) ? source : destination;

            //  correct parents
            for (int colId = 0; colId < this.DataSpace.LoadedColumns; colId++)
            {
                // Every column in the DataSpace that references this dimension stores row numbers,
                // so those row numbers are remapped the same way as the rows: the moved row gets
                // the destination, and rows in between shift by one.
                ColumnBase c = this.DataSpace.Columns[colId];
                if (c.ReferenceSpace == this)
                {
                    for (int rowId = 0; rowId < c.Space.LoadedRows; rowId++)
                    {
                        int p = c.integerData[rowId];
                        if (p >= lowerRange && p <= upperRange)
                        {
                            if (p == source) p = destination;
                            else p += downShift;
                            c.integerData[rowId] = p;
                        }
                    }
                }
            }

            // The ID lookup is rebuilt after all arrays have moved.
            ReorderTab(Caption, source, destination);
            ReorderTab(IDStr, source, destination);
            ReorderTab(ID, source, destination);
            ReorderTab(Rights, source, destination);
            for (int i = 0; i < LoadedColumns; i++)
                ReorderTab(Columns[i], source, destination);
            CreateIndexForIDs();
        }

        /// <summary>
        /// Saves the moving element, slides the elements between source and destination one step
        /// toward the source, then writes the saved element at the destination.
        /// </summary>
        void ReorderTab<T>(T[] tab, int source, int destination)
        {
            var v = tab[source];
            if (source > destination)
            {
                for (int i = source; i > destination; i--)
                    tab[i] = tab[i - 1];
            }
            else
            {
                for (int i = source; i < destination; i++)
                    tab[i] = tab[i + 1];
            }
            tab[destination] = v;
        }

        /// <summary>
        /// Moves the same row in every data array the column holds.
        /// </summary>
        void ReorderTab(ColumnBase column, int source, int destination)
        {
            if (column.stringData != null)
                ReorderTab(column.stringData, source, destination);
            if (column.doubleData != null)
                ReorderTab(column.doubleData, source, destination);
            if (column.decimalData != null)
                ReorderTab(column.decimalData, source, destination);
            if (column.integerData != null)
                ReorderTab(column.integerData, source, destination);
        }

        #endregion

        /// <summary>
        /// Setting Index[rowTo] to rowTo marks that slot as final, which is how
        /// ReorganizeDimensionUsingIndex sees that a cycle is closed.
        /// </summary>
        void AssignRows(int rowFrom, int rowTo)
        {
            ID[rowTo] = ID[rowFrom];
            IDStr[rowTo] = IDStr[rowFrom];
            Caption[rowTo] = Caption[rowFrom];
            Rights[rowTo] = Rights[rowFrom];
            Index[rowTo] = rowTo;

            for (int i = 0; i < LoadedColumns; i++)
            {
                ColumnBase col = Columns[i];
                if (col.integerData != null)
                    col.integerData[rowTo] = col.integerData[rowFrom];
                if (col.stringData != null)
                    col.stringData[rowTo] = col.stringData[rowFrom];
                if (col.doubleData != null)
                    col.doubleData[rowTo] = col.doubleData[rowFrom];
                if (col.decimalData != null)
                    col.decimalData[rowTo] = col.decimalData[rowFrom];
            }

        }

        /// <summary>
        /// Resets the structure corresponding to the '0' dimension table line. This code is used
        /// when a completely new line is inserted at first position of the dimension table.
        /// </summary>
        void ResetUnknownRow()
        {
            // The undefined row gets ID 0 here, while the constructor gives it int.MinValue.
            ID[0] = 0;
            IDStr[0] = String.Empty;
            Caption[0] = this.DataSpace.GetUndefinedDescription (Name);
            Rights[0] = 0;
            Index[0] = 0;

            for (int i = 0; i < LoadedColumns; i++)
            {
                ColumnBase col = Columns[i];

                if (col.integerData != null)
                    col.integerData[0] = 0;

                if (col.stringData != null)
                    col.stringData[0] = String.Empty;

                if (col.doubleData != null)
                    col.doubleData[0].Value = doubleType.NULL_DOUBLE;

                if (col.decimalData != null)
                    col.decimalData[0].Value = decimal.MinValue;
            }

        }

        /// <summary>
        /// Orders rows 1 and up by caption and leaves row 0 first. Index is then the identity and
        /// is not rebuilt into the ID lookup here.
        /// </summary>
        public void SortByName()
        {
            if (Index == null || Index.Length < LoadedRows)
            {
                Index = new int[LoadedRows];
                for (int i = 0; i < LoadedRows; i++)
                    Index[i] = i;
            }
            if (LoadedRows > 1)
                QuicksortByName(1, LoadedRows - 1);
            ReorganizeDimensionUsingIndex();
        }

        /// <summary>
        /// Quicksort of Index between lIndex and uIndex by the caption each entry points to; only
        /// Index changes, and the rows themselves stay put.
        /// </summary>
        private void QuicksortByName(int lIndex, int uIndex)
        {
            int i = lIndex;
            int j = uIndex;
            string pivot = Caption[Index[(i + j) >> 1]];

            do
            {
                while (Types.Compare.StringComparer.Compare(pivot, Caption[Index[i]]) > 0)
                    i++;
                while (Types.Compare.StringComparer.Compare(pivot, Caption[Index[j]]) < 0)
                    j--;
                if (i <= j)
                {
                    int val = Index[i];
                    Index[i++] = Index[j];
                    Index[j--] = val;
                }
            } while (i < j);

            if (lIndex < j)
                QuicksortByName(lIndex, j);
            if (i < uIndex)
                QuicksortByName(i, uIndex);
        }

        /// <summary>
        /// Row 0 keeps Index[0] = 0, and rows 1 and up are ordered by ID, which FindIdByIndex and
        /// FindNearestId rely on.
        /// </summary>
        public void CreateIndexForIDs()
        {
            if (Index == null || Index.Length < LoadedRows)
                Index = new int[LoadedRows];

            for (int i = 0; i < LoadedRows; i++)
                Index[i] = i;
            if (LoadedRows > 1)
                QuicksortByID(1, LoadedRows - 1);
        }

        /// <summary>
        /// Binary search over Index positions 1 and up. It returns the row number holding the ID,
        /// or 0 (the undefined row) when no row has it.
        /// </summary>
        public int FindIdByIndex(int id)
        {
            int low = 1;
            int high = LoadedRows - 1;
            while (low <= high)
            {
                int mid = (low + high) >> 1;
                int midVal = ID[Index[mid]];
                if (id < midVal)
                    high = mid - 1;
                else
                    if (id > midVal)
                        low = mid + 1;
                    else return Index[mid];
            }
            return 0;
        }

        /// <summary>
        /// Returns the largest ID not above id, searching from position 0. Example IDs
        /// [MinValue,10,20,30] with id 25: low moves to 1, then 2, then the final check against 30
        /// fails, so 20 is returned. An id below all IDs returns the ID of the row at Index[0].
        /// </summary>
        public int FindNearestId(int id)
        {
            int low = 0;
            int high = LoadedRows - 1;
            while (true)
            {
                int mid = (low + high) >> 1;
                if (mid == low)
                {
                    if (id >= ID[Index[high]])
                        low = high;
                    break;
                }
                else
                    if (id < ID[Index[mid]])
                        high = mid - 1;
                    else
                        low = mid;
            }
            return ID[Index[low]];
        }

        /// <summary>
        /// Same partitioning as QuicksortByName, comparing IDs instead of captions.
        /// </summary>
        private void QuicksortByID(int lIndex, int uIndex)
        {
            int i = lIndex;
            int j = uIndex;
            int pivot = ID[Index[(i + j) >> 1]];
            do
            {
                while (pivot > ID[Index[i]])
                    i++;
                while (pivot < ID[Index[j]])
                    j--;
                if (i <= j)
                {
                    int val = Index[i];
                    Index[i] = Index[j];
                    Index[j] = val;
                    i++;
                    j--;
                }
            } while (i < j);

            if (lIndex < j)
                QuicksortByID(lIndex, j);
            if (i < uIndex)
                QuicksortByID(i, uIndex);
        }

        //замена совпадающих имён на несовпадающие
        private void CorrectCaptions()
        {
            // Example: captions A, A, A become A, A(1) and A(2); the first occurrence keeps its
            // name.
            Dictionary<String, int> d = new Dictionary<String, int>();
            for (int i = 0; i < LoadedRows; i++)
            {
                String oName = Caption[i];
                if (d.ContainsKey(oName))
                {
                    int val = d[oName] + 1;
                    Caption[i] = oName + "(" + val + ")";
                    d[oName] = val;
                }
                else
                    d.Add(oName, 0);
            }
            d.Clear();
            GC.Collect();
        }

        /// <summary>
        /// Reads the layout written by Serialize: the flagged row count, then ID, an optional IDStr
        /// and Caption for each row, then one Rights byte per row, then each column in column
        /// order.
        /// </summary>
        internal void Deserialize(System.IO.BinaryReader stream)
        {
            LoadedRows = stream.ReadInt32();
            // The flag is removed with XOR, so LoadedRows keeps only the real count. Without the
            // flag, IDStr entries stay null.
            bool strIdFlag = ((LoadedRows & FLAG_FOR_IDSTR_BINARY_CONTENT) != 0) ? true : false;
            if (strIdFlag) LoadedRows ^= FLAG_FOR_IDSTR_BINARY_CONTENT;

            // Capacity equals the row count exactly, so the next AddRow reallocates.
            allocatedRows = LoadedRows;
            if (LoadedRows > 0)
            {
                ID = new int[LoadedRows];
                IDStr = new String[LoadedRows];
                Caption = new String[LoadedRows];
                Rights = new byte[LoadedRows];
            }
            else
            {
                ID = null;
                IDStr = null;
                Caption = null;
                Rights = null;
            }

            for (int i = 0; i < LoadedRows; i++)
            {
                ID[i] = stream.ReadInt32();
                if (strIdFlag) IDStr[i] = stream.ReadString();
                Caption[i] = stream.ReadString();
            }

            if (LoadedRows > 0)
                stream.Read(Rights, 0, LoadedRows);
            CreateIndexForIDs();

            #region Column Data

            // Columns must be read in the same order and with the same row count as Serialize
            // wrote them.
            for (int i = 0; i < LoadedColumns; i++)
                Columns[i].Deserialize(stream, LoadedRows);
            for (int i = 0; i < LoadedColumns; i++)
            {
                // The OrderBy column is treated as a parent column, and the rows are reordered
                // into tree order once all columns are read.
                if (Columns[i].Name == OrderBy)
                    ReconstructParentChildTree(Columns[i]);
            }
            #endregion
        }

        /// <summary>
        /// Pre-order walk: every row whose parent is parentNumber is appended to Index, followed at
        /// once by its own descendants. Siblings keep their row order.
        /// </summary>
        private void RecursiveTreeReconstruction(int[] parentTable, int parentNumber, ref int lastPosition)
        {
            for (int i = 1; i < LoadedRows; i++)
                if (parentTable[i] == parentNumber)
                {
                    Index[lastPosition++] = i;
                    RecursiveTreeReconstruction(parentTable, i, ref lastPosition);
                }
        }

        /// <summary>
        /// Reorders rows into tree order using the parent row numbers in the given column. On
        /// success it also rewrites the column to the new row numbers. Example parents row1→2,
        /// row2→0, row3→2: Index becomes 2,1,3, so new row 1 is a root and new rows 2 and 3 point
        /// to parent 1.
        /// </summary>
        internal bool ReconstructParentChildTree(ColumnBase currentColumn)
        {
            int currentPosition = 1;
            RecursiveTreeReconstruction(currentColumn.integerData, 0, ref currentPosition);

            // Fewer rows were placed than exist, because some rows cannot be reached from a root.
            // In that case nothing is reordered, only the ID lookup is rebuilt, and false is
            // returned.
            if (currentPosition != LoadedRows)
            {
                CreateIndexForIDs();
                return false;
            }

            // Maps each old row number to its new row number. Entry 0 stays 0, so root parents
            // remain 0.
            int[] lookupTable = new int[LoadedRows];
            for (int i = 1; i < LoadedRows; i++)
                lookupTable[Index[i]] = i;

            ReorganizeDimensionUsingIndex();

            int[] refTable = currentColumn.integerData;

            ParentChildLookupTable = currentColumn.integerData;

            // The parent column moved together with the rows but still holds old row numbers, so
            // each one is translated here.
            for (int i = 1; i < LoadedRows; i++)
            {
                int indxtab = refTable[i];
                refTable[i] = lookupTable[indxtab];
            }

            CreateIndexForIDs();
            return true;
        }

        /// <summary>
        /// Always sets the IDStr flag and writes null IDStr values as empty strings, so Deserialize
        /// reads every row the same way.
        /// </summary>
        internal void Serialize(System.IO.BinaryWriter stream)
        {
            stream.Write(LoadedRows | FLAG_FOR_IDSTR_BINARY_CONTENT);
            for (int i = 0; i < LoadedRows; i++)
            {
                stream.Write(ID[i]);
                stream.Write(IDStr[i] == null ? string.Empty : IDStr[i]);
                stream.Write(Caption[i]);
            }
            if (LoadedRows > 0)
                stream.Write(Rights, 0, LoadedRows);

            #region Column Data

            for (int i = 0; i < LoadedColumns; i++)
            {
                Columns[i].Serialize(stream, LoadedRows);
            }

            #endregion
        }

        /// <summary>
        /// The dimension's own attributes are written before the column elements, because an
        /// XmlWriter accepts attributes only before child content.
        /// </summary>
        internal void SaveScheme(XmlWriter xml)
        {
            xml.WriteStartElement("DimensionSpace");
            base.SaveScheme(xml);
            xml.WriteAttributeString(ATTRIB_GROUP, GroupIdStr);
            if (Format != null)
                xml.WriteAttributeString(ATTRIB_FORMAT, Format);
            if (OrderBy != null)
                xml.WriteAttributeString(ATTRIB_ORDERBY, OrderBy);
            if (VariableBy != null)
                xml.WriteAttributeString(ATTRIB_VARIABLEBY, VariableBy);

            for (int i = 0; i < LoadedColumns; i++)
                Columns[i].SaveScheme(xml);

            xml.WriteFullEndElement();
        }

        #region Filtering

        /// <summary>
        /// Drops only the indirect bit, so direct disables survive, and lets FilterSpace run again.
        /// </summary>
        internal void ClearFiltering()
        {
            isFiltered = false;
            filteredDirect = 0;
            filteredTotal = 0;
            for (int i = 0; i < LoadedRows; i++)
                Rights[i] &= OBJECT_CLEAR_INDIRECTLY_DISABLED;
        }

        /// <summary>
        /// Referenced dimensions are filtered first, so their indirect states are complete before
        /// they are copied here. That makes disabling spread along chains of references.
        /// </summary>
        internal void FilterSpace()
        {
            if (!isFiltered)
            {
                for (int i = 0; i < LoadedColumns; i++)
                {
                    DimensionSpace refSpace = Columns[i].ReferenceSpace as DimensionSpace;
                    if (refSpace != null)
                        refSpace.FilterSpace();
                }
                for (int i = 0; i < LoadedColumns; i++)
                {
                    DimensionSpace refSpace = Columns[i].ReferenceSpace as DimensionSpace;
                    if (refSpace != null)
                    {
                        byte[] xRights = refSpace.Rights;
                        int[] xTab = Columns[i].integerData;
                        // A row becomes indirectly disabled when the row it references is disabled
                        // in either way.
                        for (int j = 0; j < LoadedRows; j++)
                            if ((xRights[xTab[j]] & OBJECT_DISABLED_MASK) > 0)
                                Rights[j] |= OBJECT_INDIRECTLY_DISABLED;
                    }
                }

                isFiltered = true;
            }
        }

        /// <summary>
        /// existance is indexed by row, and a zero marks that row indirectly disabled. The counters
        /// add to earlier values and are not reset here.
        /// </summary>
        internal void FilterDimensionByRows(byte[] existance)
        {
            for (int i = 0; i < existance.Length; i++)
            {
                if (existance[i] == 0)
                    Rights[i] |= OBJECT_INDIRECTLY_DISABLED;
                byte currentRight = Rights[i];
                if ((currentRight & OBJECT_DIRECTLY_DISABLED) > 0)
                    filteredDirect++;
                else
                    if ((currentRight & OBJECT_INDIRECTLY_DISABLED) > 0)
                        filteredTotal++;
            }
            // Rows counted in filteredTotal so far had only the indirect bit, so adding the direct
            // count makes the total cover every disabled row.
            filteredTotal += filteredDirect;
        }

        public int FilteredDirectly { get { return filteredDirect; } }
        public int FilteredTotal { get { return filteredTotal; } }

        #endregion

        #region  Disable/Enable items in Browser

        /// <summary>
        /// Gets the disable state of an element in the dimension table.
        /// </summary>
        /// <param name="number">The table index.</param>
        /// <returns></returns>
        public int GetDisableState(int number)
        {
            // The result is 0 to 3: the direct and indirect disable bits together.
            return Rights == null ? OBJECT_ENABLED : Rights[number] & OBJECT_DISABLED_MASK;
        }

        /// <summary>
        /// Sets the disable value of a cell in the dimension table.
        /// </summary>
        /// <param name="number">The table index.</param>
        /// <param name="value">The disable value - on of <c>OBJECT_ENABLED</c>, <c>OBJECT_DIRECTLY_DISABLED</c></param>
        public void SetDisableState(int number, int value)
        {
            // Only bit 0 is cleared before value is OR'ed in, so the indirect bit and the database
            // rights are kept.
            Rights[number] = (byte)((Rights[number] & (255 - OBJECT_DIRECTLY_DISABLED)) | value);
        }

        #endregion

        /// <summary>
        /// Keeps the undefined row (LoadedRows 1) when arrays exist, clears rows 1 and up, and
        /// zeroes Rights for every row, row 0 included. It also drops filter state, the tree lookup
        /// and the date points, and resets each column to the current capacity.
        /// </summary>
        public void Reset()
        {
            TableSource = null;
            LoadedRows = ID == null ? 0 : 1;

            if (Index != null)
                for (int i = 0; i < Index.Length; i++)
                    Index[i] = i;

            if (ID != null)
                for (int i = 1; i < ID.Length; i++)
                    ID[i] = 0;

            if (IDStr != null)
                for (int i = 1; i < IDStr.Length; i++)
                    IDStr[i] = null;

            if (Caption != null)
                for (int i = 1; i < Caption.Length; i++)
                    Caption[i] = null;

            if (Rights != null)
                for (int i = 0; i < Rights.Length; i++)
                    Rights[i] = 0;

            isFiltered = false;
            filteredDirect = 0;
            filteredTotal = 0;
            ParentChildLookupTable = null;
            SourceBaseDates = null;

            for (int i = 0; i < LoadedColumns; i++)
                Columns[i].Reset(allocatedRows);
        }

        /// <summary>
        /// Keeps only the date points whose Date does not already appear in ID from index 1 onward,
        /// then sorts them.
        /// </summary>
        public void AddDatePoints(DatePoint[] baseDate)
        {
            SourceBaseDates = new List<DatePoint>();
            for (int i = 0; i < baseDate.Length; i++)
            {
                if (ID == null || Array.IndexOf(ID, baseDate[i].Date, 1) < 0)
                    SourceBaseDates.Add(baseDate[i]);
            }

            SourceBaseDates.Sort();
        }

        /// <summary>
        /// Drops the two disable bits and returns the stored database rights, or none when there is
        /// no Rights array.
        /// </summary>
        public RightsEnum GetRights(int number)
        {
            return this.Rights == null ? RightsEnum.none : (RightsEnum)(this.Rights[number] >> DB_RIGHTS_SHIFTER);
        }

        /// <summary>
        /// Counts the steps up the parent chain until a parent of 0 or less. With parents row3→1
        /// and row1→0, Level(3) is 1. It returns -1 when no tree was built.
        /// </summary>
        public int Level(int element)
        {
            if (ParentChildLookupTable == null)
                return -1;
            int retval = 0;
            while (true)
            {
                int parent = ParentChildLookupTable[element];
                if (parent <= 0)
                    break;
                element = parent;
                retval++;
            }
            return retval;
        }

        #region Misc

        /// <summary>
        /// Copies Name, Text, the numbering and the ID, IDStr and Caption arrays for all loaded
        /// rows, the undefined row included. Rights, columns, Index and the other fields are not
        /// copied.
        /// </summary>
        internal DimensionSpace CloneInstance()
        {
            int rows = this.LoadedRows;
            DimensionSpace d = new DimensionSpace(rows);
            d.Name = this.Name;
            d.Text = this.Text;
            d.Dimension = this.Dimension;
            d.GroupID = this.GroupID;
            d.GroupIdStr = this.GroupIdStr;
            d.LoadedRows = rows;
            for (int i = 0; i < rows; i++)
            {
                d.ID[i] = this.ID[i];
                d.IDStr[i] = this.IDStr[i];
                d.Caption[i] = this.Caption[i];
            }

            return d;
        }

        #endregion
    }
}

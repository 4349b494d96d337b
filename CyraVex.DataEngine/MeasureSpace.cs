/*
 * Holds a fact table whose first dimensionCount columns are integer dimension keys. Index is kept
 * as a permutation of row numbers sorted on those keys, and rows are built through the shared
 * BookmarkRow buffer: callers fill BookmarkRow, then AddRow, InsertRow or CheckRow look it up or
 * append it. After loading through the XML constructor or Deserialize, OrganizeMeasure reorders
 * the key columns and AssignDimensions caches their integer arrays in dimensions, which every
 * search and comparer reads and which RealocateStructure refreshes whenever storage grows. Filters
 * shrink EnabledRows by moving excluded rows to the tail of Index, and SetValue writes into all
 * rows matching a partial key.
 */
using System;
using CyraVex.Types;
using CyraVex.Types.Data;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace CyraVex.DataEngine
{
  public class MeasureSpace : ColumnSpace
  {
    /// <summary>
    /// BookmarkRow is the key being looked up or added, one value per key dimension; Index lists
    /// row numbers in search order, with the enabled ones first.
    /// </summary>
    public int[] BookmarkRow, Index;
    int dimensionCount;
    /// <summary>
    /// Cached references to the integerData arrays of the key columns; they must be read again
    /// after columns are reallocated or reordered, as AssignDimensions and RealocateStructure do.
    /// </summary>
    int[][] dimensions;
    int allocatedRows;
    /// <summary>
    /// Maps a row number to a row number by key; it exists only between PrepareHashSet and the end
    /// of ConnectToMeasure, where it finds duplicate keys while rows are appended.
    /// </summary>
    Dictionary<int, int> rowHashSet;

    /// <summary>
    /// Count of leading Index entries that pass the filters; FindRow searches only this prefix.
    /// </summary>
    public int EnabledRows;
    public ExternalFilterClass ExternalFilter;
    string coreFilter;
    string filter;
    internal string filterApplied;
    internal int AllocatedRows { get { return allocatedRows; } }
    /// <summary>
    /// One bit per row, least significant bit first within each byte; a set bit moves the row out
    /// of the enabled part in FilterSpaceByRows.
    /// </summary>
    public byte[] RowFilter;

    public String LoadError { get; set; }
    public String PredicateBlock { get; set; }
    public String InitBlock { get; set; }
    public String FinalBlock { get; set; }
    /// <summary>
    /// State for SetValue: lastMapper holds the key positions with the bound ones (BookmarkRow
    /// &gt;= 0) first, lastUpperBound counts the bound ones, and lastIndex is the column they were
    /// prepared for.
    /// </summary>
    int lastUpperBound, lastIndex = -1;
    int[] lastMapper;

    internal int CoreLoadedColumns;
    public List<VariableDescriptor> PreLoader;

    const string ATTRIB_FILTER = "Filter";
    const string ATTRIB_ORDER = "Order";
    const string ATTRIB_SETTINGS = "Settings";
    const string XML_EXT_INIT_NAME = "InitBlock";
    const string XML_EXT_PREDICATE_NAME = "PredicateBlock";
    const string XML_EXT_FINAL_NAME = "FinalBlock";

    internal enum OptimalReorderEnum { orderNone, orderByDensity, orderByDimension };
    internal OptimalReorderEnum optimalOrder = OptimalReorderEnum.orderByDimension;

    /// <summary>
    /// A ParentChildModel entry holds a row number in the low 27 bits (PCH_BASE_MASK) plus a level
    /// counted in multiples of PCH_BASE_LEVEL; PCH_EDITED_LEVEL equals two levels.
    /// </summary>
    public const uint PCH_BASE_LEVEL = 0x08000000;   // 2^27
    public const uint PCH_EDITED_LEVEL = 0x10000000; // 2^28
    public const uint PCH_BASE_MASK = 0x7FFFFFF;     // 2^27-1
    public UInt32[] ParentChildModel;

    /// <summary>
    /// Lets row numbers serve as dictionary keys by comparing the rows' values in every key
    /// dimension, so two rows with the same key collide.
    /// </summary>
    class RowMeasureComparer : IEqualityComparer<int>
    {
      int[][] dimensions;
      internal RowMeasureComparer(MeasureSpace measure) { Refresh(measure); }
      /// <summary>
      /// The array is sized only on the first call; later calls just re-read each key column's
      /// integerData, which is needed after growth because Realloc may give the columns new arrays.
      /// </summary>
      internal void Refresh(MeasureSpace measure)
      {
        if (dimensions == null) dimensions = new int[measure.DimensionCount][];
        for (int i = 0; i < measure.DimensionCount; i++)
          dimensions[i] = measure.Columns[i].integerData;
      }
      public bool Equals(int x, int y)
      {
        for (int i = 0; i < dimensions.Length; i++)
          if (dimensions[i][x] != dimensions[i][y])
            return false;
        return true;
      }
      /// <summary>
      /// Folds the row's key values in with the FNV-1a offset basis and prime, then applies
      /// shift-add and xor-shift steps to spread the bits over the whole word; unchecked lets the
      /// multiplications wrap.
      /// </summary>
      public int GetHashCode(int obj)
      {
        unchecked
        {
          Int32 hash = (Int32)2166136261;

          for (int i = 0; i < dimensions.Length; i++)
            hash = (hash ^ dimensions[i][obj]) * 16777619;

          hash += hash << 13;
          hash ^= hash >> 7;
          hash += hash << 3;
          hash ^= hash >> 17;
          hash += hash << 5;
          return hash;
        }
      }
    }


    /// <summary>
    /// The default growth step is 1024 rows.
    /// </summary>
    public MeasureSpace() : this(1024) { }
    public MeasureSpace(int alocationSize) : base(64)
    {
      LoadError = String.Empty;
      AllocationSize = alocationSize;
    }
    /// <summary>
    /// Reads the code blocks, core filter, key ordering and default column settings from the
    /// element's attributes. An Order value is matched to an OptimalReorderEnum name ignoring case,
    /// and an unknown name makes Enum.Parse throw; a missing one keeps orderByDimension.
    /// </summary>
    internal MeasureSpace(XmlReader xml) : base(xml, 64)
    {
      LoadError = String.Empty;
      InitBlock = xml.GetAttribute(XML_EXT_INIT_NAME);
      PredicateBlock = xml.GetAttribute(XML_EXT_PREDICATE_NAME);
      FinalBlock = xml.GetAttribute(XML_EXT_FINAL_NAME);
      coreFilter = xml.GetAttribute(ATTRIB_FILTER);
      Object valueIs = xml.GetAttribute(ATTRIB_ORDER);
      if (valueIs != null)
        optimalOrder = (OptimalReorderEnum)Enum.Parse(typeof(OptimalReorderEnum), (String)valueIs, true);
      valueIs = xml.GetAttribute(ATTRIB_SETTINGS);
      if (valueIs != null)
        defaultColumnSettings.Flag = int.Parse((String)valueIs);
    }

    /// <summary>
    /// Setting the count also allocates dimensions and BookmarkRow, but only if they do not exist
    /// yet.
    /// </summary>
    public int DimensionCount
    {
      get { return dimensionCount; }
      set { dimensionCount = value; EstablishSpace(); }
    }
    /// <summary>
    /// Turns one more column into a key dimension by swapping the last loaded column into position
    /// dimensionCount, unless it already sits there. Example: with 2 keys and 5 columns, columns 2
    /// and 4 swap and the count becomes 3.
    /// </summary>
    internal void ExtendSpace()
    {
      if (dimensionCount + 1 < LoadedColumns)
      {
        ColumnBase column = this.Columns[dimensionCount];
        this.Columns[dimensionCount] = this.Columns[LoadedColumns - 1];
        this.Columns[LoadedColumns - 1] = column;
      }
      dimensionCount++;
    }

    /// <summary>
    /// Returns dimensionCount after allocating the key arrays, or -1 when they already exist; in
    /// that case their size is left unchanged.
    /// </summary>
    internal int EstablishSpace()
    {
      if (dimensions == null)
      {
        dimensions = new int[dimensionCount][];
        BookmarkRow = new int[dimensionCount];
        return dimensionCount;
      }
      return -1;
    }
    /// <summary>
    /// Swaps into column 0 the first key column, from index 1 on, whose space is a top dimension
    /// (Dimension 0) in the "Date" group.
    /// </summary>
    private void OrganizeDate()
    {
      for (int i = 1; i < dimensionCount; i++)
      {
        DimensionSpace ds = Columns[i].ReferenceSpace as DimensionSpace;
        if (ds != null && ds.Dimension == 0 && ds.GroupIdStr == "Date")
        {
          ColumnBase column = this.Columns[i];
          this.Columns[i] = this.Columns[0];
          this.Columns[0] = column;
          break;
        }
      }
    }
    /// <summary>
    /// Runs a selection sort over the key columns. Each step picks, from the remaining columns, the
    /// one whose space has the most loaded rows (orderByDensity) or the lowest Dimension number
    /// (orderByDimension), and swaps it forward; ties keep the earlier column.
    /// </summary>
    internal void OrganizeMeasure()
    {
      OrganizeDate();
      if (optimalOrder != OptimalReorderEnum.orderNone && dimensionCount > 0)
      {
        int imax;
        // When column 0 holds a Dimension 0 space, as OrganizeDate can arrange, it stays first and
        // sorting starts at column 1.
        if ((Columns[0].ReferenceSpace as DimensionSpace).Dimension != 0) imax = 0; else imax = 1;
        for (int i = imax; i < dimensionCount - 1; i++)
        {
          int density = 0, max = i;
          switch (optimalOrder)
          {
            case OptimalReorderEnum.orderByDensity:
              density = 0;
              for (int j = i; j < dimensionCount; j++)
              {
                int j1 = Columns[j].ReferenceSpace.LoadedRows;
                if (j1 > density)
                {
                  density = j1;
                  max = j;
                }
              }
              break;

            case OptimalReorderEnum.orderByDimension:
              density = Int32.MaxValue;
              for (int j = i; j < dimensionCount; j++)
              {
                int j1 = (Columns[j].ReferenceSpace as DimensionSpace).Dimension;
                if (j1 < density)
                {
                  density = j1;
                  max = j;
                }
              }
              break;
          }
          if (i != max)
          {
            ColumnBase column = Columns[max];
            Columns[max] = Columns[i];
            Columns[i] = column;
          }
        }
      }
    }

    /// <summary>
    /// Reads the row count, gives Index the identity order and allocates exactly that many rows. It
    /// then reads the first CoreLoadedColumns columns in the order Serialize wrote them; Index
    /// stays null for zero rows.
    /// </summary>
    internal void Deserialize(BinaryReader stream)
    {
      LoadedRows = stream.ReadInt32();
      EnabledRows = LoadedRows;
      allocatedRows = LoadedRows;
      Index = LoadedRows > 0 ? new int[LoadedRows] : null;
      for (int i = 0; i < LoadedRows; i++) Index[i] = i;
      for (int i = 0; i < CoreLoadedColumns; i++)
        this.Columns[i].Deserialize(stream, LoadedRows);
    }

    /// <summary>
    /// Must run after columns are loaded or reordered and before any search, since FindRow,
    /// InsertRow and SetValue read keys through dimensions.
    /// </summary>
    internal void AssignDimensions()
    {
      for (int i = 0; i < dimensionCount; i++)
        dimensions[i] = Columns[i].integerData;
    }
    internal void Serialize(BinaryWriter stream)
    {
      stream.Write(LoadedRows);
      for (int i = 0; i < CoreLoadedColumns; i++)
        Columns[i].Serialize(stream, LoadedRows);
    }

    /// <summary>
    /// Attributes are written only when they differ from their defaults, so an omitted Order reads
    /// back as orderByDimension. They come before the PreLoader and column child elements, because
    /// XmlWriter accepts attributes only before element content.
    /// </summary>
    internal void SaveScheme(XmlWriter xml)
    {
      xml.WriteStartElement("MeasureSpace");
      base.SaveScheme(xml);

      if (!String.IsNullOrEmpty(InitBlock))
        xml.WriteAttributeString(XML_EXT_INIT_NAME, InitBlock);

      if (!String.IsNullOrEmpty(PredicateBlock))
        xml.WriteAttributeString(XML_EXT_PREDICATE_NAME, PredicateBlock);

      if (!String.IsNullOrEmpty(FinalBlock))
        xml.WriteAttributeString(XML_EXT_FINAL_NAME, FinalBlock);

      if (coreFilter != null) xml.WriteAttributeString(ATTRIB_FILTER, coreFilter);
      if (optimalOrder != OptimalReorderEnum.orderByDimension)
        xml.WriteAttributeString(ATTRIB_ORDER, optimalOrder.ToString());
      int x = defaultColumnSettings.MinimalFlag();
      if (x != 0) xml.WriteAttributeString(ATTRIB_SETTINGS, x.ToString());

      if (PreLoader != null)
      {
        xml.WriteStartElement("PreLoader");
        for (int i = 0; i < PreLoader.Count; i++)
          PreLoader[i].WriteXml(xml);
        xml.WriteFullEndElement();
      }

      for (int i = 0; i < CoreLoadedColumns; i++)
        this.Columns[i].SaveScheme(xml);
      xml.WriteFullEndElement();
    }

    /// <summary>
    /// Binary search of the first EnabledRows Index entries, which must be in ascending key order,
    /// comparing key dimensions left to right against BookmarkRow. It returns the matching row
    /// number, or the complement of the insertion position. Example: with keys (1,1), (1,3), (2,0)
    /// and a bookmark of (1,2), l ends at 1 and the result is ~1 = -2.
    /// </summary>
    private int FindRow()
    {
      int l = 0;
      int h = EnabledRows - 1;
      int index;
      int matchedColumn;
      while (l <= h)
      {
        matchedColumn = 0;
        int mid = (l + h) >> 1;
        index = Index[mid];
        for (int i = 0; i < dimensionCount; i++)
        {
          int cmp = dimensions[i][index] - BookmarkRow[i];
          if (cmp != 0)
          {
            if (cmp > 0) h = mid - 1; else l = mid + 1;
            matchedColumn = 1;
            break;
          }
        }
        if (matchedColumn == 0)
          return index;
      }
      return ~l;
    }
    /// <summary>
    /// Grows by the current step, doubling the step while it is below 330000, until every loaded
    /// row fits; example: 1024 allocated with a 1024 step becomes 2048, with the step now 2048. All
    /// columns are reallocated, dimensions re-read and Index copied into a larger array, and a
    /// forced collection follows once more than 660000 rows are allocated.
    /// </summary>
    private void RealocateStructure()
    {
      do
      {
        allocatedRows += AllocationSize;
        if (AllocationSize < 330000) AllocationSize += AllocationSize;
      } while (allocatedRows < LoadedRows);
      for (int i = 0; i < LoadedColumns; i++)
      {
        Columns[i].Realloc(allocatedRows);
        if (i < dimensionCount)
          dimensions[i] = Columns[i].integerData;
      }
      int[] newIndexTable = new int[allocatedRows];
      if (Index != null) Index.CopyTo(newIndexTable, 0);
      Index = newIndexTable;
      if (allocatedRows > 660000) GC.Collect();
    }
    /// <summary>
    /// Appends the bookmark as a new row without checking for duplicates and puts it at the end of
    /// Index, leaving EnabledRows unchanged.
    /// </summary>
    internal void AddRow()
    {
      if (LoadedRows >= allocatedRows)
        RealocateStructure();
      Index[LoadedRows] = LoadedRows;
      for (int i = 0; i < dimensionCount; i++)
        dimensions[i][LoadedRows] = BookmarkRow[i];
      LoadedRows++;
    }
    /// <summary>
    /// Returns true when it had to grow storage, so callers that hold column arrays know to read
    /// them again.
    /// </summary>
    public Boolean CheckAllocation()
    {
      if (LoadedRows >= allocatedRows)
      {
        RealocateStructure();
        return true;
      }
      return false;
    }
    public int EmptyRow = -1;

    /// <summary>
    /// Returns the row number for the key in BookmarkRow, adding a row if none matches. With
    /// dynamic set, the search covers all rows and the new row number is inserted at its sorted
    /// position, so Index stays ordered. Otherwise only the first EnabledRows entries are searched
    /// and the new row goes to the end of Index.
    /// </summary>
    public int InsertRow(bool dynamic)
    {
      if (dynamic == true) EnabledRows = LoadedRows;
      int index = FindRow();
      if (index >= 0) return index;

      if (LoadedRows >= allocatedRows)
        RealocateStructure();
      if (dynamic == true)
      {
        index = ~index;
        int count = LoadedRows - index;
        // Example: inserting at position 1 with 3 rows loaded shifts Index[1..2] to Index[2..3]
        // and puts row 3 at position 1.
        Array.Copy(this.Index, index, this.Index, index + 1, count);
        this.Index[index] = LoadedRows;
      }
      else this.Index[LoadedRows] = LoadedRows;
      for (int i = 0; i < dimensionCount; i++)
        dimensions[i][LoadedRows] = BookmarkRow[i];

      // Returns the new row's number and then counts it.
      return LoadedRows++;
    }

    /// <summary>
    /// Orders the enabled part of Index by the columns listed in orderTable, most significant
    /// first.
    /// </summary>
    public void Sort(int[] orderTable)
    {
      Sort(orderTable, 0, 0, EnabledRows - 1, Index);
    }
    /// <summary>
    /// Works like the multi-key sort below, but plusTable holds per-row flags deciding whether to
    /// go one level deeper. Levels below spliter test bit orderIndex; later levels test bit
    /// (orderIndex - spliter) shifted into the upper 16 bits. Example: with spliter 3, level 1
    /// tests 0x2 and level 4 tests 0x20000. A run whose first row lacks the flag jumps to level
    /// spliter if it has not passed it yet, otherwise it stays as it is.
    /// </summary>
    public void Sort(int[] orderTable, int orderIndex, int lIndex, int uIndex, int[] plusTable, int spliter)
    {
      if (lIndex < uIndex)
      {
        int mask = orderIndex < spliter ? (1 << orderIndex) : (1 << (orderIndex - spliter)) << 16;
        ColumnBase column = this.Columns[orderTable[orderIndex++]];
        column.SortDescent(lIndex, uIndex, this.Index);
        if (orderTable.Length > orderIndex)
        {
          int last, next = lIndex;
          do
          {
            last = column.GetSequence(next, uIndex, this.Index) - 1;
            if ((plusTable[Index[next]] & (mask)) > 0)
              Sort(orderTable, orderIndex, next, last, plusTable, spliter);
            else
              if (orderIndex <= spliter)
                Sort(orderTable, spliter, next, last, plusTable, spliter);
            next = last + 1;
          } while (last < uIndex);
        }
      }
    }
    /// <summary>
    /// Lexicographic sort of externalIndex[lIndex..uIndex]. It sorts the range on the current key,
    /// splits it into runs of equal values (taking GetSequence's result as one past each run's
    /// end), then sorts each run on the next key. Ranges of one row or less end the recursion.
    /// </summary>
    public void Sort(int[] orderTable, int orderIndex, int lIndex, int uIndex, int[] externalIndex)
    {
      if (lIndex < uIndex)
      {
        ColumnBase column = this.Columns[orderTable[orderIndex++]];
        column.SortDescent(lIndex, uIndex, externalIndex);
        if (orderTable.Length > orderIndex)
        {
          int last, next = lIndex;
          do
          {
            last = column.GetSequence(next, uIndex, externalIndex) - 1;
            Sort(orderTable, orderIndex, next, last, externalIndex);
            next = last + 1;
          } while (last < uIndex);
        }
      }
    }

    /// <summary>
    /// Same recursion over the key columns in their stored order 0..dimensionCount-1, using the
    /// integer sort.
    /// </summary>
    internal void OrderByDimensions(int orderIndex, int lIndex, int uIndex, int[] externalIndex)
    {
      if (lIndex < uIndex)
      {
        ColumnBase column = this.Columns[orderIndex++];
        column.SortIntegerDescent(lIndex, uIndex, externalIndex);
        if (dimensionCount > orderIndex)
        {
          int last, next = lIndex;
          do
          {
            last = column.GetSequence(next, uIndex, externalIndex) - 1;
            OrderByDimensions(orderIndex, next, last, externalIndex);
            next = last + 1;
          } while (last < uIndex);
        }
      }
    }
    /// <summary>
    /// Same recursion, using each column's Sort instead of SortDescent.
    /// </summary>
    public void SortUsingDirectionOrder(int[] orderTable, int orderIndex, int lIndex, int uIndex, int[] externalIndex)
    {
      if (lIndex < uIndex)
      {
        ColumnBase column = this.Columns[orderTable[orderIndex++]];
        column.Sort(lIndex, uIndex, externalIndex);
        if (orderTable.Length > orderIndex)
        {
          int last, next = lIndex;
          do
          {
            last = column.GetSequence(next, uIndex, externalIndex) - 1;
            SortUsingDirectionOrder(orderTable, orderIndex, next, last, externalIndex);
            next = last + 1;
          } while (last < uIndex);
        }
      }
    }

    /// <summary>
    /// Sorts this.Index on the key positions listed in orderTable, as PrepareSetValue needs before
    /// partial-key searches.
    /// </summary>
    internal void SortIndex(int[] orderTable, int orderIndex, int lIndex, int uIndex)
    {
      if (lIndex < uIndex)
      {
        ColumnBase column = this.Columns[orderTable[orderIndex++]];
        column.SortIntegerDescent(lIndex, uIndex, this.Index);
        if (orderTable.Length > orderIndex)
        {
          int last, next = lIndex;
          do
          {
            last = column.GetSequence(next, uIndex, this.Index) - 1;
            SortIndex(orderTable, orderIndex, next, last);
            next = last + 1;
          } while (last < uIndex);
        }
      }
    }

    /// <summary>
    /// For a key column, or one flagged as converted to a regular dimension, replaces each stored
    /// value in place with the id from FindIdByIndex, reusing the last lookup while consecutive
    /// rows in Index order repeat a value. For any other column, finds the first key column whose
    /// dimension has a path to this column's dimension (FindPath below 4096) and fills each row
    /// with PathToLine of that key's value. With no such key, the data is left untouched.
    /// </summary>
    internal void ConnectToDimension(int columnIndex)
    {
      ColumnBase column = Columns[columnIndex];
      DimensionSpace ds = column.ReferenceSpace as DimensionSpace;
      int[] data = column.integerData;
      int ID;

      if (columnIndex < dimensionCount || (column.Type & ColumnBase.ColumnType.isConvertedToRegularDimension) != 0)
      {
        int indexTmp = -1, idTmp = -1;
        for (int i = 0; i < LoadedRows; i++)
        {
          ID = data[Index[i]];
          if (ID != indexTmp)
          {
            idTmp = ds.FindIdByIndex(ID);
            indexTmp = ID;
          }
          data[Index[i]] = idTmp;
        }
        return;
      }

      int j = 0;
      for (; j < dimensionCount; j++)
      {
        DimensionSpace dsTmp = Columns[j].ReferenceSpace as DimensionSpace;
        if (dsTmp != null && dsTmp.FindPath(ds) < 4096)
          break;
      }
      if (j < dimensionCount)
      {
        DimensionSpace dsTmp = Columns[j].ReferenceSpace as DimensionSpace;
        int[] dataTmp = Columns[j].integerData;
        for (int i = 0; i < LoadedRows; i++)
          data[i] = dsTmp.PathToLine(dataTmp[i]);
      }
    }
    /// <summary>
    /// Links each row to a row of the measure this column references and stores that row number in
    /// the column. Returns -1 when one of the other measure's dimensions has no matching column
    /// here, -2 when a non-Date dimension differs in group and has no path, and 0 otherwise.
    /// </summary>
    internal int ConnectToMeasure(int columnIndex)
    {
      MeasureSpace lms = Columns[columnIndex].ReferenceSpace as MeasureSpace;
      int dimCount = lms.DimensionCount;
      int j;
      int[] lmsMap = new int[dimCount];
      // Looks up each of the other measure's dimensions by Dimension number, first among the key
      // columns and then among the remaining loaded columns; a zero left after the second search
      // is taken as not found.
      for (int i = 0; i < dimCount; i++)
      {
        int dim = (lms.Columns[i].ReferenceSpace as DimensionSpace).Dimension;
        for (j = 0; j < dimensionCount; j++)
          if ((Columns[j].ReferenceSpace as DimensionSpace).Dimension == dim) break;
        if (j < dimensionCount)
          lmsMap[i] = j;
        else
        {
          for (j = dimensionCount; j < LoadedColumns; j++)
          {
            DimensionSpace ds = Columns[j].ReferenceSpace as DimensionSpace;
            if (ds != null && ds.Dimension == dim)
            {
              lmsMap[i] = j;
              break;
            }
          }
          if (lmsMap[i] == 0) return -1;
        }
      }
      // Mode per dimension: 0 copies the value, 1 maps it across groups through the dimension
      // path, and 2 maps a Date value to the nearest id in the other measure's Date dimension.
      byte[] lmsModus = new byte[dimCount];
      for (int i = 0; i < dimCount; i++)
      {
        DimensionSpace currentDS = Columns[lmsMap[i]].ReferenceSpace as DimensionSpace;
        DimensionSpace lmsDS = lms.Columns[i].ReferenceSpace as DimensionSpace;
        if (currentDS.GroupIdStr == "Date")
        {
          lmsModus[i] = lmsDS == currentDS ? (byte)0 : (byte)2;
        }
        else
        {
          lmsModus[i] = lmsDS.GroupID == currentDS.GroupID ? (byte)0 : (byte)1;
          if (lmsModus[i] > 0 && currentDS.FindPath(lmsDS) >= 4096)
            return -2;
        }
      }

      int[] bookmarkLms = lms.BookmarkRow;
      int[] data = Columns[columnIndex].integerData;
      int[][] lmsData = new int[dimCount][];
      for (int i = 0; i < dimCount; i++)
        lmsData[i] = Columns[lmsMap[i]].integerData;

      // Indexes the other measure's existing rows by key so that CheckRow can find or append each
      // translated key; the hash set is dropped afterwards.
      lms.PrepareHashSet();
      for (int i = 0; i < LoadedRows; i++)
      {
        for (j = 0; j < dimCount; j++)
        {
          int id = lmsData[j][i];
          switch (lmsModus[j])
          {
            case 1:
              DimensionSpace currentDS = Columns[lmsMap[j]].ReferenceSpace as DimensionSpace;
              id = currentDS.FindIdByIndex(id);
              id = currentDS.PathToID(id);
              break;
            case 2:
              DimensionSpace tms = lms.Columns[j].ReferenceSpace as DimensionSpace;
              id = tms.FindNearestId(id);
              break;
          }
          bookmarkLms[j] = id;
        }
        data[i] = lms.CheckRow();
      }
      lms.rowHashSet.Clear();
      lms.rowHashSet = null;
      // PrepareHashSet set EnabledRows to the old row count, so a smaller value means rows were
      // appended and the other measure's Index must be re-sorted on its keys.
      if (lms.EnabledRows < lms.LoadedRows)
      {
        lms.EnabledRows = lms.LoadedRows;
        lms.SortMeasure(0, 0, lms.LoadedRows - 1);
      }
      return 0;
    }
    /// <summary>
    /// Binary search over Index comparing only the bound key positions, in the lastMapper order
    /// PrepareSetValue sorted Index by. Returns the Index position of some matching entry, not
    /// necessarily the first, or -1.
    /// </summary>
    public int FindPartialRowIndex()
    {
      int m, index = -1;
      int l = 0;
      int h = LoadedRows - 1;
      int mid = (l + h) >> 1;
      while (l <= h)
      {
        index = 0;
        int row = Index[mid];
        for (int i = 0; i < lastUpperBound; i++)
        {
          m = lastMapper[i];
          int dim = dimensions[m][row];
          if (BookmarkRow[m] < dim)
          {
            h = mid - 1;
            mid = (l + h) >> 1;
            index = -1;
            break;
          }
          if (BookmarkRow[m] > dim)
          {
            l = mid + 1;
            mid = (l + h) >> 1;
            index = 1;
            break;
          }
        }
        if (index == 0) break;
      }
      if (index != 0) return -1;
      return mid;
    }
    /// <summary>
    /// Moves position by step and returns it while it stays inside the loaded rows and still
    /// matches the bound part of BookmarkRow, else -1; SetValue uses it to walk the run of matches
    /// in both directions.
    /// </summary>
    public int NextIndexPosition(int position, int step)
    {
      position += step;
      if (position < 0 || position >= LoadedRows) return -1;
      int row = Index[position];
      for (int i = 0; i < lastUpperBound; i++)
      {
        int m = lastMapper[i];
        if (BookmarkRow[m] != dimensions[m][row]) return -1;
      }
      return position;
    }
    /// <summary>
    /// Builds lastMapper with the bound key positions first, in order, and the unbound ones filled
    /// in from the end backwards. For four keys and a bookmark of [5,-1,7,-1] it becomes [0,2,3,1]
    /// with lastUpperBound 2. Index is re-sorted only on first use or when the bound prefix
    /// changed.
    /// </summary>
    public void PrepareSetValue(int index)
    {
      bool newIndexing = false;
      if (lastMapper == null) { lastMapper = new int[dimensionCount]; newIndexing = true; }
      lastUpperBound = 0;
      int k = 1;
      for (int i = 0; i < dimensionCount; i++)
      {
        if (BookmarkRow[i] >= 0)
        {
          if (lastMapper[lastUpperBound] != i) { lastMapper[lastUpperBound] = i; newIndexing = true; }
          lastUpperBound++;
        }
        else
        {
          lastMapper[dimensionCount - k] = i;
          k++;
        }
      }
      if (newIndexing) SortIndex(lastMapper, 0, 0, LoadedRows - 1);
      lastIndex = index;
    }
    /// <summary>
    /// Preparation is repeated only when the target column changes; nothing is written when no row
    /// matches.
    /// </summary>
    internal void SetValue(int index, double value)
    {
      if (index != lastIndex) PrepareSetValue(index);
      int position = FindPartialRowIndex();

      if (position >= 0) SetValue(Columns[index].doubleData, value, position);
    }
    /// <summary>
    /// Adds the value already stored at the found row unless it is NULL_DOUBLE, then writes the sum
    /// to every row in the matching run, first forward from the found position and then backward.
    /// Example: a stored 2.5 and a value of 1 leave 3.5 in every matching row.
    /// </summary>
    internal void SetValue(doubleType[] data, double value, int initialPosition)
    {
      double number = data[Index[initialPosition]].Value;
      if (number != doubleType.NULL_DOUBLE) value += number;
      int current = initialPosition, next;
      do
      {
        data[Index[current]].Value = value;
        next = NextIndexPosition(current, 1);
        current = next;
      } while (next >= 0);
      while ((initialPosition = NextIndexPosition(initialPosition, -1)) >= 0) data[Index[initialPosition]].Value = value;
    }
    internal void SetValue(int index, decimalType value)
    {
      if (index != lastIndex) PrepareSetValue(index);
      int position = FindPartialRowIndex();

      if (position >= 0) SetValue(Columns[index].decimalData, value, position);
    }
    /// <summary>
    /// Same as the double version, with decimal.MinValue read as no stored value.
    /// </summary>
    internal void SetValue(decimalType[] data, decimalType value, int initialPosition)
    {
      decimal number = data[Index[initialPosition]].Value;
      if (number != decimal.MinValue) value.Value += number;
      int current = initialPosition, next;
      do
      {
        data[Index[current]].Value = value.Value;
        next = NextIndexPosition(current, 1);
        current = next;
      } while (next >= 0);
      while ((initialPosition = NextIndexPosition(initialPosition, -1)) >= 0) data[Index[initialPosition]].Value = value.Value;
    }
    internal void SetValue(int index, int value)
    {
      if (index != lastIndex) PrepareSetValue(index);
      int position = FindPartialRowIndex();

      if (position >= 0) SetValue(Columns[index].integerData, value, position);
    }
    /// <summary>
    /// Integer and string values overwrite the matching rows without adding.
    /// </summary>
    internal void SetValue(int[] data, int value, int initialPosition)
    {
      int current = initialPosition, next;
      do
      {
        data[Index[current]] = value;
        next = NextIndexPosition(current, 1);
        current = next;
      } while (next >= 0);
      while ((initialPosition = NextIndexPosition(initialPosition, -1)) >= 0) data[Index[initialPosition]] = value;
    }
    internal void SetValue(int index, String value)
    {
      if (index != lastIndex) PrepareSetValue(index);
      int position = FindPartialRowIndex();

      if (position >= 0) SetValue(Columns[index].stringData, value, position);
    }
    internal void SetValue(String[] data, String value, int initialPosition)
    {
      int current = initialPosition, next;
      do
      {
        data[Index[current]] = value;
        next = NextIndexPosition(current, 1);
        current = next;
      } while (next >= 0);
      while ((initialPosition = NextIndexPosition(initialPosition, -1)) >= 0) data[Index[initialPosition]] = value;
    }
    /// <summary>
    /// For each Int32 column that references a dimension, every enabled row whose value has
    /// DenySelect in that dimension's rights is swapped with the last enabled entry and EnabledRows
    /// shrinks. Stepping i back makes the swapped-in entry get checked too; the order of the
    /// enabled entries changes.
    /// </summary>
    internal void FilterSpaceByDimensions()
    {
      for (int column = this.LoadedColumns - 1; column >= 0; column--)
        if (Columns[column].DataType == ColumnBase.ColumnType.type_Int32 && Columns[column].ReferenceSpace is DimensionSpace)
        {
          byte[] rights = (Columns[column].ReferenceSpace as DimensionSpace).Rights;
          int[] columnData = Columns[column].integerData;
          for (int i = 0; i < EnabledRows; i++)
          {
            if ((rights[columnData[Index[i]]] & (byte)DataSpace.Rights.DenySelect) > 0)
            {
              Int32 keep = Index[i];
              Index[i--] = Index[--EnabledRows];
              Index[EnabledRows] = keep;
            }
          }
        }

    }
    /// <summary>
    /// Starts again from all rows enabled. When RowFilter has a bit for every row, unset rows are
    /// packed at the front of Index in row order and set rows at the back in reverse; otherwise
    /// Index is left as it is. Example: one byte 0b101 and four rows gives Index [1,3,2,0] and
    /// EnabledRows 2.
    /// </summary>
    internal void FilterSpaceByRows()
    {
      EnabledRows = LoadedRows;
      if ((RowFilter != null) && (RowFilter.Length * 8 >= LoadedRows))
      {
        int head = 0;
        int tail = LoadedRows;
        int check = 0x100;
        int position = 0;
        byte rowMask = 0;
        for (int row = 0; row < LoadedRows; row++)
        {
          if (check >= 0x100)
          {
            rowMask = RowFilter[position++];
            check = 1;
          }
          if ((rowMask & check) != 0)
          {
            Index[--tail] = row;
          }
          else
          {
            Index[head++] = row;
          }
          check <<= 1;
        }
        EnabledRows = tail;
      }
    }
    /// <summary>
    /// Marks with 1 each dimension member used by an enabled row, in the existence array chosen by
    /// the column's reference name; an EnabledRows of zero is read as all loaded rows.
    /// </summary>
    internal void FilterDimensionsByRows(Byte[][] existances)
    {
      for (int i = 0; i < LoadedColumns; i++)
      {
        ColumnBase column = Columns[i];
        if ((column.Type & ColumnBase.ColumnType.reference_Dimension) > 0)
        {
          int dimNumber = DataSpace.ConvertNameToIndex(column.ReferenceName);
          if (dimNumber >= 0 && column.integerData != null) {
            byte[] existance = existances[dimNumber]; 
            int[] data = column.integerData;
            int count = EnabledRows == 0 ? LoadedRows : EnabledRows;
            for (int j = 0; j < count; j++) {
              int index = Index[j];
              existance[data[index]] = 1;
            }
          }
        }
      }
    }

    /// <summary>
    /// Joins the core filter from the scheme and the user filter with " &amp;&amp; "; example:
    /// "a&gt;1" and "b&lt;2" give "a&gt;1 &amp;&amp; b&lt;2". Setting an empty string clears only
    /// the user filter.
    /// </summary>
    public String Filter
    {
      get
      {
        String x = coreFilter;
        if (filter != null)
        {
          if (!String.IsNullOrEmpty(x)) x += " && ";
          x += filter;
        }
        return x;
      }
      set
      {
        filter = String.IsNullOrEmpty(value) ? null : value;
      }
    }
    /// <summary>
    /// Empties the measure but keeps its allocation: columns are reset to the allocated size and
    /// all filter and SetValue state is dropped.
    /// </summary>
    public void Reset()
    {
      EmptyRow = -1;
      LoadedRows = EnabledRows = 0;
      if (Index != null) for (int i = 0; i < Index.Length; i++) Index[i] = 0;
      filter = filterApplied = null;
      ExternalFilter = null;
      RowFilter = null;
      lastMapper = null;
      lastIndex = -1;
      for (int i = 0; i < LoadedColumns; i++)
        Columns[i].Reset(allocatedRows);
    }
    /// <summary>
    /// Appends count rows in identity order and enables all rows; a count of zero or less only
    /// resets EnabledRows.
    /// </summary>
    public int AddRows(int count)
    {
      while (--count >= 0)
      {
        if (LoadedRows >= allocatedRows)
          RealocateStructure();
        Index[LoadedRows] = LoadedRows++;
      }
      return EnabledRows = LoadedRows;
    }

    /// <summary>
    /// Builds ParentChildModel only when some non-key column needs parent-child calculation and a
    /// key dimension has an OrderBy; the first such key serves as the hierarchy. For each original
    /// row it walks up the parent chain, adding a row for each ancestor key, and records at each
    /// row the next row up plus its level.
    /// </summary>
    internal void CreateParentChildModel()
    {
      ParentChildModel = null;
      if (LoadedRows <= 0) return;

      for (int i = DimensionCount; i < LoadedColumns; i++)
        if (Columns[i].columnSettings.IsParentChildCalculated)
        {
          ParentChildModel = new UInt32[Index.Length];
          break;
        }

      if (ParentChildModel == null) return;

      int dimIndex = 0;
      DimensionSpace hdms = null;
      for (int i = 0; i < DimensionCount; i++)
      {
        DimensionSpace currentDS = Columns[i].ReferenceSpace as DimensionSpace;
        if (currentDS.OrderBy != null)
        {
          hdms = currentDS;
          dimIndex = i;
          break;
        }
      }

      if (hdms == null)
      {
        ParentChildModel = null;
        return;
      }

      // InsertRow(false) searches only the original sorted rows, so ancestors appended earlier in
      // this pass are found through this hash instead; a duplicate is dropped by taking back
      // LoadedRows.
      Dictionary<int, int> hash = new Dictionary<int, int>(new RowMeasureComparer(this));

      // Fixes both the searched prefix and the loop bound at the original rows; appended ancestor
      // rows are reached only through the chain.
      EnabledRows = LoadedRows;
      for (int i = 0; i < EnabledRows; i++)
      {
        UInt32 parLevel = PCH_BASE_LEVEL;

        for (int j = 0; j < DimensionCount; j++)
          BookmarkRow[j] = dimensions[j][i];

        int parID = dimensions[dimIndex][i];
        // ParentChildLookupTable maps a member id to its parent's id, with 0 for no parent;
        // hdms.ID turns an id back into the value stored in the key column.
        int parentID = hdms.FindIdByIndex(parID);
        parentID = hdms.ParentChildLookupTable[parentID];

        int indexParent = i, index = i;

        if (parentID != 0)
          for (; ; )
          {
            BookmarkRow[dimIndex] = hdms.ID[parentID];
            index = InsertRow(false);
            if (index >= EnabledRows)
            {
              // Storage grew inside InsertRow, so the model array is enlarged to match Index and
              // the comparer re-reads the reallocated key arrays.
              if (ParentChildModel.Length < Index.Length)
              {
                UInt32[] newModel = ParentChildModel;
                ParentChildModel = new UInt32[Index.Length];
                (hash.Comparer as RowMeasureComparer).Refresh(this);
                for (int j = 0; j < newModel.Length; j++)
                  ParentChildModel[j] = newModel[j];
              }

              int hashValue;
              if (hash.TryGetValue(index, out hashValue))
              {
                index = hashValue;
                LoadedRows--;
              }
              else
                hash.Add(index, index);
            }
            // The entry value is the parent's row number plus the level; example: parent row 7 at
            // the first level stores 7 + 2^27. Stopping when the entry already holds an equal or
            // larger value skips chains already recorded from another child.
            UInt32 total = (UInt32)index + parLevel;
            if (total <= ParentChildModel[indexParent])
              break;

            ParentChildModel[indexParent] = total;
            parLevel += PCH_BASE_LEVEL;
            indexParent = index;
            parentID = hdms.ParentChildLookupTable[parentID];
            if (parentID == 0)
              break;
          }

        // When the walk ended at the top, or the row has no parent, that row points at itself with
        // the level reached; after an early stop, the value cannot exceed the stored one.
        UInt32 temp = (UInt32)index + parLevel;
        if (temp > ParentChildModel[indexParent])
          ParentChildModel[indexParent] = temp;
      }
    }

    /// <summary>
    /// True when the row's entry is below two levels, which covers entries never written (zero) and
    /// entries carrying a single level.
    /// </summary>
    public bool RowIsEdited(int indexRow)
    {
      return ParentChildModel != null && ParentChildModel[Index[indexRow]] < PCH_EDITED_LEVEL;
    }

    /// <summary>
    /// Enables all rows and indexes each one by its key; duplicate keys among the existing rows
    /// would make Add throw.
    /// </summary>
    private void PrepareHashSet()
    {
      EnabledRows = LoadedRows;
      rowHashSet = new Dictionary<int, int>(new RowMeasureComparer(this));
      for (int i = 0; i < LoadedRows; i++)
        rowHashSet.Add(i, i);
    }
    /// <summary>
    /// Writes BookmarkRow into the free slot after the last row and looks it up by key. An existing
    /// row's number is returned and the slot is reused next time; otherwise the slot becomes a new
    /// row. The comparer is refreshed after growth because it still holds the old key arrays.
    /// </summary>
    private int CheckRow()
    {
      if (LoadedRows >= allocatedRows)
      {
        RealocateStructure();
        (rowHashSet.Comparer as RowMeasureComparer).Refresh(this);
      }
      Index[LoadedRows] = LoadedRows;
      for (int i = 0; i < dimensionCount; i++)
        dimensions[i][LoadedRows] = BookmarkRow[i];

      int index;
      if (!rowHashSet.TryGetValue(LoadedRows, out index))
      {
        index = LoadedRows;
        rowHashSet.Add(index, index);
        LoadedRows++;
      }
      return index;
    }

    /// <summary>
    /// Re-sorts Index on the key columns in order, as ConnectToMeasure needs after appending rows.
    /// </summary>
    private void SortMeasure(int orderIndex, int lIndex, int uIndex)
    {
      if (lIndex < uIndex)
      {
        ColumnBase column = this.Columns[orderIndex++];
        column.SortIntegerDescent(lIndex, uIndex, Index);
        if (dimensionCount > orderIndex)
        {
          int last, next = lIndex;
          do
          {
            last = column.GetSequence(next, uIndex, Index) - 1;
            SortMeasure(orderIndex, next, last);
            next = last + 1;
          } while (last < uIndex);
        }
      }
    }

    /// <summary>
    /// Copies settings, counts and Index into a new measure. Columns, dimensions and
    /// ParentChildModel are not copied, and BookmarkRow is a fresh zero array of the same length.
    /// </summary>
    internal MeasureSpace CloneInstance()
    {
      MeasureSpace target = new MeasureSpace(LoadedColumns);
      target.Name = Name;
      target.Text = Text;
      target.LoadedRows = LoadedRows;
      target.allocatedRows = allocatedRows;
      target.AllocationSize = AllocationSize;
      target.BookmarkRow = new int[BookmarkRow == null ? 0 : BookmarkRow.Length];
      target.dimensionCount = dimensionCount;
      target.coreFilter = coreFilter;
      target.defaultColumnSettings = defaultColumnSettings;
      target.InitBlock = InitBlock;
      target.FinalBlock = FinalBlock;
      target.PredicateBlock = PredicateBlock;
      target.LoadError = LoadError;
      if (Index != null)
      {
        target.Index = new int[Index.Length];
        for (int i = 0; i < Index.Length; i++)
          target.Index[i] = Index[i];
      }
      return target;
    }
  }
}

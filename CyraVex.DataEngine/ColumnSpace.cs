/*
 * Holds a named group of columns that belongs to a DataSpace, usually a dimension or a measure,
 * together with the scheme settings defined in XML. The XML constructor reads the Name, Text,
 * Sort, SQLHint and InitSize attributes, and SaveScheme writes Name and Text back, plus Sort and
 * SQLHint when they are set. AddColumn grows Columns in fixed blocks, links each new column back
 * to this space, applies the space's default flags to it and returns its slot index.
 * GetColumnIndex later finds that slot again by name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// ColumnSpace - column group in dataSpace, usually dimension or measure
    /// </summary>
    public abstract class ColumnSpace
    {
        public enum ServerSortEnum
        {
            SortNone = 0,
            SortOnServer = 1,//server side all data must be sorted by key1 asc, key2 asc, ...
        } 

        // Space name
        public string Name;

        // Space text - visible name in UI
        public String Text;

        // Internal column collection
        public ColumnBase[] Columns;

        // Total loaded columns
        public int LoadedColumns;

        // Total rows allocated in underlying columns, basically set by 
        // calling AllocRows for each column
        public int LoadedRows;

        // Owning data space
        public DataSpace DataSpace;

        private const string ATTRIB_NAME = "Name";
        private const string ATTRIB_TEXT = "Text";
        private const string ATTRIB_SORT = "Sort";
        private const string ATTRIB_SQL_HINT = "SQLHint";
        private const string ATTRIB_INITIAL_ALLOC_SIZE = "InitSize";

        /// <summary>
        /// Number of slots added to Columns each time the array fills up; the parameterless
        /// constructor passes 16.
        /// </summary>
        int allocationColumnSize;

        // Internal
        int allocatedColumns;
        internal ColumnSettings defaultColumnSettings;
        internal ServerSortEnum serverSort;
        internal string SQLHint;

        internal ColumnSpace() : this(16) { }

        /// <summary>
        /// Initial row allocation size for this space. The field initializer runs before either
        /// constructor body, so an InitSize attribute read in the XML constructor replaces the
        /// 1024.
        /// </summary>
        internal int AllocationSize = 1024;

        internal ColumnSpace(int allocationColumnSize)
        {
            this.allocationColumnSize = allocationColumnSize;
        }

        internal ColumnSpace(XmlReader xml, int allocationColumnSize)
        {
            this.allocationColumnSize = allocationColumnSize;
            Name = xml.GetAttribute(ATTRIB_NAME);
            Text = xml.GetAttribute(ATTRIB_TEXT);
            // Text falls back to Name when the attribute is absent, so the caption is at least as
            // available as the name.
            if (Text == null)
                    Text = Name;

            // Only the presence of the attribute matters: any value, including an empty one,
            // switches server sorting on.
            string attribStr = xml.GetAttribute(ATTRIB_SORT);
            if (attribStr != null)
                serverSort = ServerSortEnum.SortOnServer;

            attribStr = xml.GetAttribute(ATTRIB_SQL_HINT);
            // An empty SQLHint is stored as null, so SaveScheme leaves the attribute out instead
            // of writing an empty one.
            SQLHint = string.IsNullOrEmpty(attribStr)? null:attribStr;
            
            attribStr = xml.GetAttribute(ATTRIB_INITIAL_ALLOC_SIZE);
            // int.Parse throws a FormatException on a non-numeric value, which aborts construction
            // of the space.
            if (attribStr != null)
                AllocationSize = int.Parse(attribStr); 
        }

        // Serialization to XML
        internal void SaveScheme(XmlWriter xml)
        {
            xml.WriteAttributeString(ATTRIB_NAME, Name);
            xml.WriteAttributeString(ATTRIB_TEXT, Text);

            if (serverSort != ServerSortEnum.SortNone)
                xml.WriteAttributeString(ATTRIB_SORT, serverSort.ToString());

            if (SQLHint != null)
                xml.WriteAttributeString(ATTRIB_SQL_HINT, SQLHint);
        }

        // Add column
        public int AddColumn(ColumnBase.ColumnType columnType)
        {
            return this.AddColumn(new ColumnBase(columnType));
        }

        // Add column
        public int AddColumn(ColumnBase column)
        {
            // Grows capacity by one block and copies the existing references. Example: with a
            // block size of 16, adding the 17th column (LoadedColumns is 16) raises capacity to 32
            // and copies 16 references into the new array.
            if (LoadedColumns >= allocatedColumns)
            {
                allocatedColumns += allocationColumnSize;
                ColumnBase[] newColumns = new ColumnBase[allocatedColumns];

                if (Columns != null)
                    Columns.CopyTo(newColumns, 0);

                Columns = newColumns;
            }

            Columns[LoadedColumns] = column;
            column.Space = this;
            // Passes the space's default flags to the column through ApplyFlag, so every column
            // added here receives them.
            column.columnSettings.ApplyFlag(defaultColumnSettings.Flag);
            // The post-increment returns the slot just filled and then advances the count to the
            // next free slot.
            return LoadedColumns++;
        }

        // Adds column in one call, preset allocation
        public int AddColumn(ColumnBase column, int allocElements)
        {
            int ret = AddColumn(column);
            // Realloc runs on the stored column after it has been linked to this space and has
            // received the default flags.
            Columns[ret].Realloc(allocElements);
            return ret;
        }

        // Sorting
        public ServerSortEnum ServerSort
        {
            get { return serverSort; }
        }

        // Returns index of the column or -1 if the column of the given name cannot be found in this instance
        public int GetColumnIndex(string columnName)
        {
            // Ordinal, case-sensitive linear search over the loaded slots only. When names are
            // duplicated, the first match wins.
            for (int i = 0; i < LoadedColumns; i++)
                if (Columns[i].Name == columnName)
                    return i;

            return -1;
        }

        // Returns settings
        public int Settings
        {
            // Exposes only the low 16 bits of the default flag value.
            get { return defaultColumnSettings.Flag & 0x0ffff; }
        }

    }
}

/*
 * Builds a DataEngine DataSpace from this external definition and fills it with data. GetDataSpace
 * loads the XML scheme from CreateDataSpaceScheme. When data is wanted it then runs, in order,
 * LoadMeasures (reads each measure's sources), ConnectMeasures (links slave rows to master rows),
 * the evaluator's CalculateAll, LoadDimensions, ConnectDimensions and BuildHierarchy. The shared
 * counter dataSpaceLoading adds up what the DataSpaceLoading callback returns, and any positive
 * total makes the later loading steps return early. Problems are reported through
 * ExternalMessenger and not thrown. The Settings region computes the UnifiedSettings bit masks
 * that the scheme writes out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using CyraVex.DataEngine;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public partial class ExternalDataSpace : IDisposable
    {
        /// <summary>
        /// Finds, for each field that becomes a dimension and each of its dimension subfields,
        /// whether every row of the parent's dimension maps to at most one row of the subfield's
        /// dimension across the loaded measure rows. When it does, the mapping is stored as a
        /// reference column in the parent dimension space. The method then recurses into the
        /// subfields.
        /// </summary>
        private void BuildHierarchy(DataSpace dataSpace, int measureIndex, ExternalFieldCollection fields)
        {
            MeasureSpace measure = dataSpace.Measures[measureIndex];
            if (fields == null)
                return;
            foreach (ExternalField field in fields)
            {
                if (field.ConvertToDimension >= 0 && field.Fields != null && field.Fields.Count > 0)
                {
                    // Scheme columns are named "C" plus the field id (see AddColumns), so a
                    // missing column gives a negative index and the field is skipped.
                    int colIndex = dataSpace.ConvertNameToIndex("C" + field.Id.ToString());
                    if (colIndex >= 0)
                    {
                        ColumnBase column = dataSpace.Columns[colIndex];
                        foreach (ExternalField subField in field.Fields)
                        {
                            if (subField.ConvertToDimension >= 0)
                            {
                                int colIndex1 = dataSpace.ConvertNameToIndex("C" + subField.Id.ToString());
                                if (colIndex1 >= 0)
                                {
                                    ColumnBase column1 = dataSpace.Columns[colIndex1];
                                    DimensionSpace space1 = column.ReferenceSpace as DimensionSpace;
                                    DimensionSpace space2 = dataSpace.Columns[colIndex1].ReferenceSpace as DimensionSpace;

                                    // Both columns must point at distinct dimension spaces;
                                    // otherwise there is nothing to relate.
                                    if (space1 != null && space2 != null && space1 != space2)
                                    {
                                        int[] link1 = column.integerData;
                                        int[] link2 = column1.integerData;
                                        if (link1 != null && link2 != null)
                                        {
                                            // link3 is indexed by a space1 row and holds the
                                            // single space2 row seen with it: 0 means not seen yet
                                            // and -1 means conflicting. Example: measure rows
                                            // (3,5), (3,5), (3,7) give link3[3] = 5, then 5 again,
                                            // then -1.
                                            int[] link3 = new int[space1.ID.Length];
                                            for (int i = 0; i < measure.LoadedRows; i++)
                                            {
                                                int col2 = link2[i];
                                                // Measure rows whose sub link is 0 or below carry no
                                                // sub value and do not count as a conflict.
                                                if (col2 <= 0)
                                                    continue;
                                                int col1 = link1[i];
                                                if (link3[col1] == col2)
                                                    continue;
                                                if (link3[col1] == 0)
                                                    link3[col1] = col2;
                                                else
                                                    link3[col1] = -1;
                                            }
                                            // error stays -1 while there is neither a conflict nor
                                            // an existing reference column, becomes 1 on a
                                            // conflict, and otherwise counts disagreements with an
                                            // existing column.
                                            int error = -1;
                                            // Only the first LoadedRows entries are checked,
                                            // although link3 is sized to ID.Length.
                                            for (int i = 0; i < space1.LoadedRows; i++)
                                            {
                                                if (link3[i] < 0)
                                                {
                                                    error = 1;
                                                    break;
                                                }
                                            }
                                            if (error < 0)
                                            {
                                                // An existing column of space1 that already
                                                // references space2 is filled in place. Its zero
                                                // entries take link3's value and differing non-zero
                                                // entries count as errors.
                                                for (int referenceColumn = 0; referenceColumn < space1.LoadedColumns; referenceColumn++)
                                                {
                                                    if (space1.Columns[referenceColumn].ReferenceSpace == space2)
                                                    {
                                                        int[] refColumn = space1.Columns[referenceColumn].integerData;
                                                        // The reset happens for each matching column, so
                                                        // after the loop error holds the mismatch count of
                                                        // the last matching column only.
                                                        error = 0;
                                                        for (int i = 0; i < space1.LoadedRows; i++)
                                                        {
                                                            if (link3[i] <= 0)
                                                                continue;
                                                            if (refColumn[i] == link3[i])
                                                                continue;
                                                            if (refColumn[i] == 0)
                                                                refColumn[i] = link3[i];
                                                            else
                                                                error++;
                                                        }
                                                    }
                                                }
                                                // A new column is added only when no column already
                                                // links space1 to space2 and no conflict was found.
                                                if (error < 0)
                                                {
                                                    int newSpaceIndex = space1.AddColumn(ColumnBase.ColumnType.reference_Measure);
                                                    ColumnBase refColumn = space1.Columns[newSpaceIndex];
                                                    // The new column's name joins the two column names,
                                                    // for example "C12" and "C15" give "C12C15", and
                                                    // link3 becomes its data.
                                                    refColumn.Name = column.Name + column1.Name;
                                                    refColumn.integerData = link3;
                                                    refColumn.ReferenceName = space2.Name;
                                                    refColumn.ReferenceSpace = space2;
                                                }

                                            }
                                            // Reached for a conflict (1) or for mismatches with an
                                            // existing column (above 0). The element id is the
                                            // number after the column's leading "C".
                                            if (error > 0 && ExternalMessenger != null)
                                                ExternalMessenger(this, -3, int.Parse(column.Name.Substring(1)), 0, measure.Text, column.Text, "Column is not related to " + column1.Text);
                                        }
                                    }
                                }
                            }
                        }
                        // Recursion happens only for fields whose own column exists, so deeper
                        // levels of a missing column are never visited.
                        BuildHierarchy(dataSpace, measureIndex, field.Fields);
                    }
                }
            }
        }

        /// <summary>
        /// Adds to uniqueIds, with a null description, every distinct value found in any dataSpace
        /// column that references dimSpace. The id type is fixed from the first such column when it
        /// is still NONE, and that type is returned so the caller's idType can follow it.
        /// </summary>
        private ColumnBase.ExternalTypeEnum CreateDimensionFromDataSpace(DimensionSpace dimSpace, DataSpace dataSpace, Dictionary<object, object> uniqueIds, ColumnBase.ExternalTypeEnum dimIdType)
        {
            for (int i = 0; i < dataSpace.LoadedColumns; i++)
            {
                ColumnBase column = dataSpace.Columns[i];
                if (column.ReferenceSpace != dimSpace)
                    continue;
                // typeError stays true for a compatible column and is set false on a type
                // mismatch, which triggers the report below. Columns of any other external type
                // keep it true and are ignored.
                bool typeError = true;
                int rows = column.Space.LoadedRows;
                switch (column.ExternalType)
                {
                    case ColumnBase.ExternalTypeEnum.TEXT:
                        if (dimIdType == ColumnBase.ExternalTypeEnum.NONE)
                            dimIdType = ColumnBase.ExternalTypeEnum.TEXT;
                        if (dimIdType != ColumnBase.ExternalTypeEnum.TEXT)
                            typeError = false;
                        else
                        {
                            // Text ids are taken as they are. ContainsKey keeps the first entry,
                            // so an id already read from the dimension source keeps its
                            // description.
                            string[] idCol = column.stringData;
                            for (int row = 0; row < rows; row++)
                            {
                                string id = idCol[row];
                                if (!uniqueIds.ContainsKey(id))
                                    uniqueIds.Add(id, null);
                            }
                        }
                        break;
                    case ColumnBase.ExternalTypeEnum.NUMBER:
                        if (dimIdType == ColumnBase.ExternalTypeEnum.NONE)
                            dimIdType = ColumnBase.ExternalTypeEnum.NUMBER;
                        if (dimIdType != ColumnBase.ExternalTypeEnum.NUMBER)
                            typeError = false;
                        else
                        {
                            doubleType[] idCol = column.doubleData;
                            for (int row = 0; row < rows; row++)
                            {
                                double id = idCol[row].Value;
                                // NULL_DOUBLE marks a missing number and is not added as an id.
                                if (id != doubleType.NULL_DOUBLE && !uniqueIds.ContainsKey(id))
                                    uniqueIds.Add(id, null);
                            }
                        }
                        break;
                    case ColumnBase.ExternalTypeEnum.DATE:
                        if (dimIdType == ColumnBase.ExternalTypeEnum.NONE)
                            dimIdType = ColumnBase.ExternalTypeEnum.DATE;
                        if (dimIdType != ColumnBase.ExternalTypeEnum.DATE)
                            typeError = false;
                        else
                        {
                            doubleType[] idCol = column.doubleData;
                            for (int row = 0; row < rows; row++)
                            {
                                if (idCol[row].Value != doubleType.NULL_DOUBLE)
                                {
                                    // Dates are stored as doubles and truncated here, so 45000.75
                                    // and 45000.2 both become id 45000, matching the integer keys
                                    // LoadDimension builds.
                                    int id = (int)idCol[row].Value;
                                    if (!uniqueIds.ContainsKey(id))
                                        uniqueIds.Add(id, null);
                                }
                            }
                        }
                        break;
                }
                if (!typeError)
                {
                    int errorNumber;
                    // The element id is the numeric part after the column's first character, or -1
                    // when that part is not a number.
                    errorNumber = int.TryParse(column.Name.Substring(1), out errorNumber) ? errorNumber : -1;
                    if (ExternalMessenger != null)
                        ExternalMessenger(this, -2, errorNumber, 1, column.Space.Text, "errorCode0xA7", "Incompatible type.");
                }
            }
            return dimIdType;
        }

        /// <summary>
        /// Every macro is evaluated before any dimension is loaded. Dimensions are loaded by index,
        /// so list position i fills dataSpace.Dimensions[i].
        /// </summary>
        private void LoadDimensions(DataSpace dataSpace)
        {
            foreach (ExternalMacro macro in Macros)
                macro.Evaluate(dataSpace);
            for (int dimensionIndex = 0; dimensionIndex < dimensions.Count; dimensionIndex++)
                LoadDimension(dataSpace, dimensionIndex);
        }

        /// <summary>
        /// Reads one dimension's ids, descriptions and optional sort values from its first source.
        /// Optionally it adds ids used by measure columns, then writes one row per distinct id into
        /// the dimension space. The rows are sorted, and each ID is finally set to its row
        /// position.
        /// </summary>
        private void LoadDimension(DataSpace dataSpace, int dimensionIndex)
        {
            ExternalDimensionSpace dimension = dimensions[dimensionIndex];
            // The callback's return value is added to the shared counter; a positive total skips
            // this dimension and, because the counter is not reset, every later one.
            if (DataSpaceLoading != null)
                dataSpaceLoading += DataSpaceLoading(this, 3, dimension.Id, dimension.Name);
            if (dataSpaceLoading > 0)
                return;

            Dictionary<object, object> uniqueIds = new Dictionary<object, object>();
            Dictionary<object, object> sortIds = new Dictionary<object, object>();
            DimensionSpace dimSpace = dataSpace.Dimensions[dimensionIndex];
            dimension.Update();
            ExternalField idField = dimension.GetField(dimension.Identity);
            ExternalField descriptionField = dimension.GetField(dimension.Description);
            ExternalField sortField = null;

            ColumnBase.ExternalTypeEnum idType = idField != null ? idField.Type : ColumnBase.ExternalTypeEnum.NONE;
            if (idField != null && descriptionField != null)
            {
                // Only the first source of a dimension is read.
                DbDataReader reader = dimension.Sources[0].GetData(CommandBehavior.Default);
                if (reader != null)
                {
                    int idOrdinal = reader.GetOrdinal(dimension.Identity);
                    int descriptionOrdinal = reader.GetOrdinal(dimension.Description);
                    // A sort field is used only when it is set and differs from the description
                    // field; otherwise sortField stays null and no sort values are read.
                    sortField = dimension.Sort != null && dimension.Sort != dimension.Description ? dimension.GetField(dimension.Sort) : null;
                    int sortOrdinal = sortField != null ? reader.GetOrdinal(dimension.Sort) : -1;
                    while (reader.Read())
                    {
                        object idObject = reader.GetValue(idOrdinal);
                        // Rows with a null id are dropped.
                        if (idObject == DBNull.Value) { continue; }
                        // When id and description are the same column, the id value is reused as
                        // the description.
                        object description = (idOrdinal == descriptionOrdinal) ? idObject : reader.GetValue(descriptionOrdinal);
                        if (idType == ColumnBase.ExternalTypeEnum.NUMBER)
                            idObject = Convert.ToDouble(idObject);
                        else if (idType == ColumnBase.ExternalTypeEnum.DATE)
                        {
                            DateTime date = Convert.ToDateTime(idObject);
                            idObject = (int)date.ToOADate() - 2;
                        }

                        object oldDescription;
                        // For a repeated id the first description is kept unless a later row
                        // differs. Then the description becomes null and a single message is sent,
                        // and the row later shows the id as its description.
                        if (uniqueIds.TryGetValue(idObject, out oldDescription))
                        {
                            // Compares by value, so boxed equal values count as the same. Once
                            // the description has been set to null, later repeats
                            // are not reported again.
                            if (oldDescription != null && !object.Equals(oldDescription, description))
                            {
                                uniqueIds[idObject] = null;
                                if (ExternalMessenger != null)
                                    ExternalMessenger(this, -2, dimension.Id, 2, dimSpace.Text, "errorCode0xA1", idObject.ToString());
                            }
                        }
                        else
                        {
                            // The sort value is taken only from an id's first occurrence.
                            uniqueIds.Add(idObject, description);
                            if (sortOrdinal >= 0)
                                sortIds.Add(idObject, reader.GetValue(sortOrdinal));
                        }
                    }
                    // The source is closed before its reader is disposed; this happens only when a
                    // reader was returned.
                    dimension.Sources[0].Close();
                    reader.Dispose();
                }
            }
            // Flag bit 1, or a missing id or description field, makes the dimension also collect
            // ids from the measure columns that reference it. This relies on the measures having
            // been loaded first.
            if ((dimension.Flag & 1) == 1 || idField == null || descriptionField == null)
            {
                idType = CreateDimensionFromDataSpace(dimSpace, dataSpace, uniqueIds, idType);
            }

            // Numeric ids are formatted with a "." decimal separator, so 2.5 gives "2.5" whatever
            // the culture; the descriptions at 292 and 307 use the current culture.
            NumberFormatInfo sort = new NumberFormatInfo();
            sort.NumberDecimalSeparator = ".";
            // Without a description field, descriptions are formatted by the id type.
            ColumnBase.ExternalTypeEnum descriptionType = descriptionField != null ? descriptionField.Type : idType;
            foreach (KeyValuePair<object, object> pair in uniqueIds)
            {
                string id;
                if (idType == ColumnBase.ExternalTypeEnum.NUMBER)
                {
                    double doubleId = Convert.ToDouble(pair.Key);
                    id = doubleId.ToString(sort);
                }
                else if (idType == ColumnBase.ExternalTypeEnum.DATE)
                {
                    int intId = Convert.ToInt32(pair.Key);
                    id = intId.ToString();
                }
                else
                    id = pair.Key.ToString();
                // DBNull descriptions, and ids gathered from measure columns (null), fall back to
                // the id formatted for display.
                object descriptionObj = pair.Value;
                if (descriptionObj == DBNull.Value)
                    descriptionObj = null;
                string description;
                if (descriptionObj == null)
                {
                    if (idType == ColumnBase.ExternalTypeEnum.NUMBER)
                    {
                        double doubleId = Convert.ToDouble(pair.Key);
                        description = doubleId.ToString();
                    }
                    else if (idType == ColumnBase.ExternalTypeEnum.DATE)
                    {
                        int intId = Convert.ToInt32(pair.Key);
                        DateTime date = new DateTime();
                        date = DateTime.FromOADate(intId + 2);
                        description = date.ToShortDateString();
                    }
                    else
                        description = pair.Key.ToString();
                }
                else if (descriptionType == ColumnBase.ExternalTypeEnum.NUMBER)
                {
                    double doubleid = Convert.ToDouble(descriptionObj);
                    description = doubleid.ToString();
                }
                else if (descriptionType == ColumnBase.ExternalTypeEnum.DATE)
                {
                    DateTime date = Convert.ToDateTime(descriptionObj);
                    description = date.ToShortDateString();
                }
                else
                    description = descriptionObj.ToString();
                // Rows are added in the enumeration order of uniqueIds; the sort-value loop below
                // walks the same dictionary and relies on that order.
                dimSpace.AddRow(0, id, description, 0);
            }

            // Dimension is set to index + 1 so it is always positive; ConnectDimensions uses a
            // positive value to choose a regular dimension over a dictionary.
            dimSpace.Dimension = dimensionIndex + 1;
            // An empty dimension still gets one blank row.
            if (dimSpace.LoadedRows == 0)
                dimSpace.AddRow(0, string.Empty);
            // A temporary "Sort" column is built when there is a sort field or the ids are dates.
            // It is numeric only for a non-text sort field, and string otherwise.
            if (sortField != null || idType == ColumnBase.ExternalTypeEnum.DATE)
            {
                ColumnBase col = new ColumnBase((sortField == null || sortField.Type == ColumnBase.ExternalTypeEnum.TEXT) ? ColumnBase.ColumnType.type_String : ColumnBase.ColumnType.type_Double, dimSpace.LoadedRows);
                dimSpace.AddColumn(col);
                dimSpace.VariableBy = col.Name = "Sort";
                if (sortField != null)
                {
                    // The n-th entry of uniqueIds (counting from 0) is written at row n + 1, so
                    // row 0 receives no sort value. Ids with no sort value, or a DBNull one, are
                    // left unset.
                    int row = 1;
                    // From here idType holds the sort field's type; it chooses how sort values are
                    // converted and which argument SortDimension receives.
                    idType = sortField.Type;
                    foreach (KeyValuePair<object, object> pair in uniqueIds)
                    {
                        object val;
                        if (sortIds.TryGetValue(pair.Key, out val) && val != DBNull.Value)
                        {
                            if (idType == ColumnBase.ExternalTypeEnum.NUMBER)
                                col.doubleData[row] = Convert.ToDouble(val);
                            else if (idType == ColumnBase.ExternalTypeEnum.DATE)
                            {
                                DateTime dt = Convert.ToDateTime(val);
                                // Sort dates use the same minus-2 offset as the ids but keep the
                                // time fraction.
                                col.doubleData[row] = dt.ToOADate() - 2;
                            }
                            else
                                col.stringData[row] = val.ToString();
                        }
                        row++;
                    }
                }
                else
                {
                    // With date ids and no sort field, the sort column holds each row's IDStr
                    // entry.
                    for (int row = 1; row < dimSpace.LoadedRows; row++)
                        col.stringData[row] = dimSpace.IDStr[row];
                }
                // SortDimension gets 1 when the value now in idType is DATE, and 0 otherwise.
                dimSpace.SortDimension(idType == ColumnBase.ExternalTypeEnum.DATE ? 1 : 0);
                // The temporary Sort column is removed after sorting by shrinking LoadedColumns
                // and clearing its slot, which assumes it is still the last column.
                dimSpace.Columns[--dimSpace.LoadedColumns] = null;
            }
            else
                dimSpace.SortByName();
            uniqueIds.Clear();
            // After sorting, each row's ID is set to its final position, so ID[r] == r.
            for (int row = 0; row < dimSpace.LoadedRows; row++)
                dimSpace.ID[row] = row;
        }

        /// <summary>
        /// Joins the SourceError text of every source of the measure, one per line, into the
        /// matching measure's LoadError. Each error is also reported with type -4 when notifyError
        /// is set.
        /// </summary>
        private void SetLoadErrors(DataSpace dataSpace, int spaceIndex, bool notifyError)
        {
            ExternalMeasureSpace space = spaces[spaceIndex];
            string sourceError = string.Empty;
            foreach (ExternalSource source in space.Sources)
            {
                if (!string.IsNullOrEmpty(source.SourceError))
                {
                    if (notifyError && ExternalMessenger != null)
                        ExternalMessenger(this, -4, -1, 0, space.Name, "Source", source.SourceError);
                    sourceError += (sourceError.Length == 0 ? string.Empty : Environment.NewLine) + source.SourceError;
                }
            }
            dataSpace.Measures[spaceIndex].LoadError = sourceError;
        }

        /// <summary>
        /// True only while LoadMeasures runs. It gates the web-response cache below and is cleared
        /// again in GetDataSpace if loading throws.
        /// </summary>
        private bool IsLoadMeasuresProcess;
        /// <summary>
        /// Loads measures in rounds from a queue. A measure is deferred to the back while one of
        /// its dynamic macros evaluates to a measure that is still queued. When a round defers
        /// every measure it took, the loop stops and those measures stay unloaded. For example, if
        /// A waits on B and B on A, both are deferred in round one and neither loads. With
        /// onlyDynamicMacro, measures without Settings bit 128 (set as part of 192 in UnifyMeasure)
        /// are only re-reported, not reloaded.
        /// </summary>
        public void LoadMeasures(DataSpace dataSpace, bool onlyDynamicMacro)
        {
            IsLoadMeasuresProcess = true;
            // Clears the cached web key at the start of each load.
            lastWebKey1 = 0;
            Macros.ResetValues();
            List<int> tmpSpaces1 = new List<int>();
            for (int spaceIndex = 0; spaceIndex < spaces.Count; spaceIndex++)
                tmpSpaces1.Add(spaceIndex);
            while (tmpSpaces1.Count > 0)
            {
                int count = tmpSpaces1.Count;
                for (int x = 0; x < count; x++)
                {
                    // The measure is always taken from the front; a deferred one goes to the back,
                    // so each round handles exactly the count taken at its start.
                    int spaceIndex = tmpSpaces1[0];
                    tmpSpaces1.RemoveAt(0);
                    if (onlyDynamicMacro && (dataSpace.Measures[spaceIndex].Settings & 128) == 0)
                    {
                        SetLoadErrors(dataSpace, spaceIndex, true);
                        continue;
                    }
                    bool load = true;
                    List<ExternalMacro> macros = spaces[spaceIndex].GetDynamicMacros();
                    // Macros may be evaluated again in later rounds; a null result means the macro
                    // does not point at a measure and does not block loading.
                    foreach (ExternalMacro macro in macros)
                    {
                        MeasureSpace computedSpace = macro.Evaluate(dataSpace);
                        if (computedSpace != null)
                        {
                            for (int space = 0; space < tmpSpaces1.Count; space++)
                            {
                                if (dataSpace.Measures[tmpSpaces1[space]] != computedSpace)
                                    continue;
                                load = false;
                                break;
                            }
                        }
                    }
                    if (load)
                        LoadMeasure(dataSpace, spaceIndex);
                    else
                        tmpSpaces1.Add(spaceIndex);
                }
                // No measure left the queue this round, so waiting longer cannot help.
                if (count == tmpSpaces1.Count)
                    break;
            }
            IsLoadMeasuresProcess = false;
        }

        /// <summary>
        /// Reloads only measures flagged for dynamic data. It always returns 0.
        /// </summary>
        public int LoadUsingDynamicMacros(DataSpace dataSpace)
        {
            LoadMeasures(dataSpace, true);
            return 0;
        }

        /// <summary>
        /// Empties the measure and appends the rows of all its sources in turn. For each source it
        /// maps measure columns to reader ordinals, converts each value and keeps a row only when
        /// the optional compiled ComputeRow filter accepts it. Errors are reported and stored in
        /// SourceError without stopping the other sources. At the end every loaded row is enabled
        /// and the index is set to identity.
        /// </summary>
        private void LoadMeasure(DataSpace dataSpace, int spaceIndex)
        {
            ExternalMeasureSpace space = spaces[spaceIndex];
            MeasureSpace dataMeasureSpace = dataSpace.Measures[spaceIndex];
            if (DataSpaceLoading != null)
                dataSpaceLoading += DataSpaceLoading(this, 2, space.Id, space.Name);
            if (dataSpaceLoading > 0)
                return;

            // LoadedRows is reset once here and not per source, so rows from later sources follow
            // the earlier ones.
            dataMeasureSpace.LoadedRows = 0;
            dataMeasureSpace.EmptyRow = -1;
            dataMeasureSpace.CheckAllocation();
            ComputeRowDelegate del = null;
            ColumnBase errorColumn = null;
            foreach (ExternalSource source in space.Sources)
            {

                try
                {
                    // Looks up a method named "ComputeRow" plus the measure name, taking one int,
                    // on the evaluator object; when it is found, it becomes the row filter for
                    // this source.
                    MethodInfo methodInfo = dataSpace.Eval != null ? dataSpace.Eval.GetType().GetMethod("ComputeRow" + dataMeasureSpace.Name, new Type[] { typeof(int) }) : null;
                    del = (methodInfo != null) ? Delegate.CreateDelegate(typeof(ComputeRowDelegate), dataSpace.Eval, methodInfo) as ComputeRowDelegate : null;
                    if (del != null)
                        dataSpace.ExtendedMacroValue = Macros.MacroValue;
                    DbDataReader reader = source.GetData(CommandBehavior.Default);
                    if (reader != null)
                    {
                        // colIndex maps each measure column to a reader ordinal, with -1 meaning
                        // not read. type_Int32 columns are never read from the source.
                        int[] colIndex = new int[dataMeasureSpace.LoadedColumns];
                        for (int column = 0; column < dataMeasureSpace.LoadedColumns; column++)
                        {
                            int ordinal = -1;
                            ColumnBase col = dataMeasureSpace.Columns[column];
                            if (col.BasicDataType != ColumnBase.ColumnType.type_Int32)
                            {
                                ExternalField field = space.Fields.FindById(col.Name);
                                if (field.ColumnName != null)
                                    try
                                    {
                                        ordinal = reader.GetOrdinal(field.ColumnName);
                                    }
                                    catch
                                    {
                                        ;
                                    }
                                // When the name lookup fails, ColumnName is tried as a column
                                // number, so "3" reads ordinal 3. A failed parse sets ordinal to
                                // 0, which is why it is set back to -1.
                                if (ordinal == -1 && !int.TryParse(field.ColumnName, out ordinal))
                                    ordinal = -1;
                            }
                            colIndex[column] = ordinal;
                        }
                        while (reader.Read())
                        {
                            // The row index is the current count and is committed only by the
                            // increment at 526, so a rejected row is overwritten by the next one
                            // read.
                            int row = dataMeasureSpace.LoadedRows;
                            dataMeasureSpace.CheckAllocation();
                            for (int index = 0; index < colIndex.Length; index++)
                            {
                                int dataIndex = colIndex[index];
                                if (dataIndex >= 0)
                                {
                                    errorColumn = dataMeasureSpace.Columns[index];
                                    try
                                    {
                                        object value = reader.GetValue(dataIndex);
                                        // DBNull becomes an empty string in text columns or
                                        // NULL_DOUBLE in numeric ones.
                                        if (Convert.IsDBNull(value))
                                        {
                                            if (errorColumn.stringData != null)
                                                errorColumn.stringData[row] = string.Empty;
                                            else if (errorColumn.doubleData != null)
                                                errorColumn.doubleData[row] = CyraVex.DataEngine.doubleType.NULL_DOUBLE;
                                        }
                                        else
                                        {
                                            switch (errorColumn.ExternalType)
                                            {
                                                case ColumnBase.ExternalTypeEnum.TEXT:
                                                    // Binary values are passed to dataSpace.PutBinary
                                                    // and its returned string is stored.
                                                    errorColumn.stringData[row] = value is byte[] ? dataSpace.PutBinary((byte[])value) : value.ToString();
                                                    break;
                                                case ColumnBase.ExternalTypeEnum.DATE:
                                                    // Dates use the same OLE Automation minus-2 offset
                                                    // as dimension ids. A value that is not a DateTime
                                                    // throws and is handled below.
                                                    errorColumn.doubleData[row] = ((DateTime)value).ToOADate() - 2;
                                                    break;
                                                default:
                                                    errorColumn.doubleData[row] = Convert.ToDouble(value);
                                                    break;
                                            }
                                        }
                                    }
                                    catch (Exception err)
                                    {
                                        // After one failed value the column is no longer read for
                                        // the rest of this source, so the error is reported once
                                        // per column per source.
                                        colIndex[index] = -1;
                                        if (ExternalMessenger != null)
                                            ExternalMessenger(this, -3, -1, 1, space.Name, errorColumn != null ? errorColumn.Text : "General", err.Message);
                                    }
                                }
                            }
                            // Without a filter every row is kept; with one, a false return
                            // discards the row.
                            if (del == null || del(row))
                                dataMeasureSpace.LoadedRows++;
                        }
                        source.Close();
                        reader.Dispose();
                    }
                }
                catch (Exception err)
                {
                    if (ExternalMessenger != null)
                        ExternalMessenger(this, -3, -1, 0, space.Name, errorColumn != null ? errorColumn.Text : "General", err.TargetSite != null ? err.TargetSite.Name + "::" + err.Message : err.Message);
                    // The error is appended to this source's SourceError, which SetLoadErrors then
                    // copies into the measure's LoadError.
                    source.SourceError += err.Source + "::" + err.Message;
                }
            }
            SetLoadErrors(dataSpace, spaceIndex, false);
            // All loaded rows start enabled and Index is the identity, for example Index[4] = 4.
            dataMeasureSpace.EnabledRows = dataMeasureSpace.LoadedRows;
            // no filter - all rows are enabled
            for (int z = 0; z < dataMeasureSpace.LoadedRows; z++)
                dataMeasureSpace.Index[z] = z;
            if (del != null)
                dataSpace.ExtendedMacroValue = null;
        }

        /// <summary>
        /// Joins the row's values from the given columns with "#", appending both the text and the
        /// number when a column has both. For example "A" and 2.5 give "A#2.5", the number
        /// formatted by the current culture.
        /// </summary>
        private string MakeRowKey(ColumnBase[] masterColumns, int row)
        {
            StringBuilder key = new StringBuilder();
            for (int col = 0; col < masterColumns.Length; col++)
            {
                if (col > 0) { key.Append("#"); }
                if (masterColumns[col].stringData != null)
                    key.Append(masterColumns[col].stringData[row]);
                if (masterColumns[col].doubleData != null)
                    key.Append(masterColumns[col].doubleData[row]);
            }
            return key.ToString();
        }
        /// <summary>
        /// Appends one row to masterSpace and blanks every column, with empty text and NULL_DOUBLE.
        /// When key columns are given, it copies the source row's key values into them, converting
        /// numbers to text for text targets. It returns the new row index.
        /// </summary>
        private int ConnectRows(MeasureSpace masterSpace, ColumnBase[] masterColumns, ColumnBase[] slaveColumns, int row)
        {
            masterSpace.CheckAllocation();
            // The post-increment returns the old count, which is the index of the new row.
            int newRow = masterSpace.LoadedRows++;
            for (int col = 0; col < masterSpace.LoadedColumns; col++)
            {
                if (masterSpace.Columns[col].stringData != null)
                    masterSpace.Columns[col].stringData[newRow] = string.Empty;
                if (masterSpace.Columns[col].doubleData != null)
                    masterSpace.Columns[col].doubleData[newRow] = CyraVex.DataEngine.doubleType.NULL_DOUBLE;
            }
            if (masterColumns != null)
            {
                for (int col = 0; col < masterColumns.Length; col++)
                {
                    if (masterColumns[col].stringData != null)
                        masterColumns[col].stringData[newRow] = slaveColumns[col].stringData != null ? slaveColumns[col].stringData[row] : slaveColumns[col].doubleData[row].ToString();
                    if (masterColumns[col].doubleData != null)
                        masterColumns[col].doubleData[newRow] = slaveColumns[col].doubleData[row];
                }
            }
            masterSpace.Index[newRow] = newRow;
            return newRow;
        }
        /// <summary>
        /// Fills this reference's "C" + Name column so that each slave row holds a master row
        /// index. Master rows are keyed by the values of the LinkPair value columns (slaveColumns),
        /// and each slave row is matched with its LinkPair key columns (masterColumns). Unmatched
        /// slave rows either append a new master row or share the master's empty row.
        /// </summary>
        private void ConnectMeasure(DataSpace dataSpace, ExternalReference reference)
        {
            int slaveIndex = dataSpace.ConvertNameToIndex("M" + reference.SlaveMeasure.Id.ToString());
            int masterIndex = dataSpace.ConvertNameToIndex("M" + reference.MasterMeasure.Id.ToString());
            // Measures are named "M" plus their id in the scheme; if either is missing the
            // reference is reported and skipped.
            if (slaveIndex < 0 || masterIndex < 0)
            {
                if (ExternalMessenger != null)
                    ExternalMessenger(this, -3, reference.SlaveMeasure.Id, 0, reference.SlaveMeasure.Name, "errorCode0xA4", string.Empty);
                return;
            }
            MeasureSpace slaveSpace = dataSpace.Measures[slaveIndex];
            MeasureSpace masterSpace = dataSpace.Measures[masterIndex];
            int cols = 0;
            ColumnBase[] masterColumns = new ColumnBase[reference.LinkPair.Count];
            ColumnBase[] slaveColumns = new ColumnBase[reference.LinkPair.Count];
            foreach (int masterId in reference.LinkPair.Keys)
            {
                int masterColIndex = dataSpace.ConvertNameToIndex("C" + masterId.ToString());
                int slaveColIndex = dataSpace.ConvertNameToIndex("C" + reference.LinkPair[masterId].ToString());
                // Stops at the first pair whose column is missing; the shortfall is reported just
                // below and the reference is skipped.
                if (masterColIndex < 0) break;
                if (slaveColIndex < 0) break;
                ColumnBase masterCol = dataSpace.Columns[masterColIndex];
                ColumnBase slaveCol = dataSpace.Columns[slaveColIndex];
                masterColumns[cols] = masterCol;
                slaveColumns[cols++] = slaveCol;
            }
            if (cols < masterColumns.Length)
            {
                if (ExternalMessenger != null)
                    ExternalMessenger(this, -3, reference.SlaveMeasure.Id, 0, reference.SlaveMeasure.Name, "errorCode0xA3", masterSpace.Text);
                return;
            }
            Dictionary<string, int> uniques = new Dictionary<string, int>();
            // Add throws on a repeated key, so the loop stops at the first duplicate master key.
            // Rows indexed so far stay in the map and later master rows are not indexed.
            try
            {
                for (int r = 0; r < masterSpace.LoadedRows; r++)
                    uniques.Add(MakeRowKey(slaveColumns, r), r);
            }
            catch
            {
                if (ExternalMessenger != null)
                    ExternalMessenger(this, -3, reference.SlaveMeasure.Id, 0, reference.SlaveMeasure.Name, "errorCode0xA2", masterSpace.Text);
            }
            // Without the reference column the method returns without a message.
            int masterRefIndex = dataSpace.ConvertNameToIndex("C" + reference.Name);
            if (masterRefIndex < 0) return;
            int[] masterRef = dataSpace.Columns[masterRefIndex].integerData;
            bool addRows = reference.AddRows;
            int masterDefRow = -1;
            for (int row = 0; row < slaveSpace.LoadedRows; row++)
            {
                int masterRow;
                string key = MakeRowKey(masterColumns, row);
                if (!uniques.TryGetValue(key, out masterRow))
                {
                    // With AddRows, the new master row gets the slave's key values and is
                    // registered, so later slave rows with the same key share it.
                    if (addRows)
                        uniques.Add(key, masterRow = ConnectRows(masterSpace, slaveColumns, masterColumns, row));
                    else
                    {
                        // Without AddRows, unmatched rows point to the master's EmptyRow. A blank
                        // row is appended once when EmptyRow is not a valid row.
                        if (masterDefRow < 0)
                        {
                            masterDefRow = masterSpace.EmptyRow;
                            if (masterDefRow < 0 || masterDefRow >= masterSpace.LoadedRows)
                                masterSpace.EmptyRow = masterDefRow = ConnectRows(masterSpace, null, null, 0);
                        }
                        masterRow = masterDefRow;
                    }
                }
                masterRef[row] = masterRow;
            }
            // Enables any master rows appended above.
            masterSpace.EnabledRows = masterSpace.LoadedRows;
            // Large maps are cleared and a collection is forced only above 10000 entries.
            if (uniques.Count > 10000)
            {
                uniques.Clear();
                GC.Collect();
            }
        }

        /// <summary>
        /// Orders measures so that a master comes after every space that references it, then
        /// connects each space's references in that order. A space that references a master without
        /// adding rows also waits for every AddRows slave of that master, so it links only after
        /// those rows exist. For example, if A (AddRows) and B both reference M, the order is A, B,
        /// M. Unlike the loading steps, the callback's return value is not added to the counter
        /// here.
        /// </summary>
        public void ConnectMeasures(DataSpace dataSpace)
        {
            if (DataSpaceLoading != null)
                DataSpaceLoading(this, 4, 0, null);
            // parents maps a master name to the spaces that must come first; children maps it to
            // the slaves that add rows to it.
            Dictionary<string, List<ExternalMeasureSpace>> parents = new Dictionary<string, List<ExternalMeasureSpace>>();
            Dictionary<string, List<ExternalMeasureSpace>> children = new Dictionary<string, List<ExternalMeasureSpace>>();
            for (int spaceIndex = 0; spaceIndex < spaces.Count; spaceIndex++)
            {
                ExternalMeasureSpace space = spaces[spaceIndex];
                if (space.References != null && space.References.Count > 0)
                {
                    foreach (ExternalReference reference in space.References)
                    {
                        List<ExternalMeasureSpace> tmpSpaces;
                        string master = reference.MasterMeasure.Name;
                        if (!parents.TryGetValue(master, out tmpSpaces))
                            parents.Add(master, tmpSpaces = new List<ExternalMeasureSpace>());
                        tmpSpaces.Add(space);
                        if (reference.AddRows)
                        {
                            if (!children.TryGetValue(master, out tmpSpaces))
                                children.Add(master, tmpSpaces = new List<ExternalMeasureSpace>());
                            tmpSpaces.Add(space);
                        }
                    }
                }
            }
            // Adds the AddRows slaves of a master to the prerequisites of that master's other
            // referencing spaces.
            foreach (KeyValuePair<string, List<ExternalMeasureSpace>> pair in children)
            {
                foreach (ExternalMeasureSpace space in parents[pair.Key])
                {
                    if (!pair.Value.Contains(space))
                    {
                        List<ExternalMeasureSpace> tmpReferences;
                        if (!parents.TryGetValue(space.Name, out tmpReferences))
                            parents.Add(space.Name, tmpReferences = new List<ExternalMeasureSpace>());
                        foreach (ExternalMeasureSpace s in pair.Value)
                            tmpReferences.Add(s);
                    }
                }
            }
            // Each pass picks the first unplaced space whose prerequisites are all placed. If none
            // qualifies, the first unplaced space is forced in and a cyclical reference is
            // reported, so every space is placed exactly once.
            ExternalMeasureSpace[] tmpSpaces1 = new ExternalMeasureSpace[spaces.Count];
            HashSet<ExternalMeasureSpace> tmpSpaces2 = new HashSet<ExternalMeasureSpace>();
            for (int loadedIndex = 0; loadedIndex < spaces.Count; loadedIndex++)
            {
                int refIndex = -1;
                ExternalMeasureSpace refSpace = null;
                for (int spaceIndex = 0; spaceIndex < spaces.Count; spaceIndex++)
                {
                    ExternalMeasureSpace space = spaces[spaceIndex];
                    if (tmpSpaces2.Contains(space))
                        continue;
                    if (refIndex < 0)
                        refIndex = spaceIndex;
                    bool isParents = true;
                    List<ExternalMeasureSpace> lstParents;
                    if (parents.TryGetValue(space.Name, out lstParents))
                    {
                        foreach (ExternalMeasureSpace l in lstParents)
                        {
                            if (!tmpSpaces2.Contains(l))
                            {
                                isParents = false;
                                break;
                            }
                        }
                    }
                    if (isParents)
                    {
                        refSpace = space;
                        break;
                    }
                }
                if (refSpace == null)
                {
                    refSpace = spaces[refIndex];
                    if (ExternalMessenger != null)
                        ExternalMessenger(this, -3, refSpace.Id, 1, refSpace.Name, "errorCode0xR1", "Cyclical space reference.");
                }
                tmpSpaces2.Add(refSpace);
                tmpSpaces1[loadedIndex] = refSpace;
            }
            // References are connected in the computed order, each space's own list in its stored
            // order.
            foreach (ExternalMeasureSpace space in tmpSpaces1)
                if (space.References != null)
                    foreach (ExternalReference reference in space.References)
                        ConnectMeasure(dataSpace, reference);
        }

        /// <summary>
        /// Turns every column flagged convertToDimension that references a dimension space into a
        /// regular dimension column when that space has a positive Dimension (set by
        /// LoadDimension), and otherwise into a dictionary.
        /// </summary>
        private void ConnectDimensions(DataSpace dataSpace)
        {
            if (dataSpaceLoading > 0)
                return;
            if (DataSpaceLoading != null)
                DataSpaceLoading(this, 6, 0, null);
            for (int col = 0; col < dataSpace.LoadedColumns; col++)
            {
                ColumnBase column = dataSpace.Columns[col];
                if ((column.Type & ColumnBase.ColumnType.convertToDimension) == ColumnBase.ColumnType.convertToDimension)
                {
                    DimensionSpace space = column.ReferenceSpace as DimensionSpace;
                    if (space != null)
                    {
                        if (space.Dimension > 0)
                            dataSpace.ConvertColumnToRegularDimension(column);
                        else
                            dataSpace.ConvertColumnToDictionary(column);
                        // make sure that empty row will be the default dimension
                        if (space.LoadedRows <= 0)
                            space.AddRow(0, string.Empty, "(undefined)", 0);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the hierarchy pass for every measure; list index i matches dataSpace.Measures[i].
        /// </summary>
        private void BuildHierarchy(DataSpace dataSpace)
        {
            if (dataSpaceLoading > 0)
                return;
            if (DataSpaceLoading != null)
                DataSpaceLoading(this, 7, 0, null);
            for (int spaceIndex = 0; spaceIndex < spaces.Count; spaceIndex++)
            {
                ExternalSpace space = spaces[spaceIndex];
                BuildHierarchy(dataSpace, spaceIndex, space.Fields);
            }
        }

        /// <summary>
        /// The overloads default to loading data, reporting scheme errors and not setting the debug
        /// column name.
        /// </summary>
        public DataSpace GetDataSpace()
        {
            return GetDataSpace(true, false, false);
        }

        public DataSpace GetDataSpace(bool loadData)
        {
            return GetDataSpace(loadData, false, false);
        }
        public DataSpace GetDataSpace(bool loadData, bool skipErrors)
        {
            return GetDataSpace(loadData, skipErrors, false);
        }
        /// <summary>
        /// Creates a new DataSpace and loads the generated scheme. It then either loads and links
        /// all data or only prepares calculation-only measures. The compilation-error handler is
        /// attached only for this call. The callback receives stage values 0, then 1 (inside
        /// CreateDataSpaceScheme), then 2, 4, 5, 3, 6 and 7 while loading, and 1024 at the end.
        /// </summary>
        public DataSpace GetDataSpace(bool loadData, bool skipErrors, bool keepFiles)
        {
            // The counter starts at zero on each call; it is not reset anywhere else in this file.
            dataSpaceLoading = 0;
            DataSpace dataSpace = new DataSpace();
            if (keepFiles)
                dataSpace.DebugerColumnName = "optimized";
            dataSpace.ExtendedCompilationError += new DataSpace.ExtendedCompilationErrorDelegate(dataSpace_ExtendedCompilationError);
            dataSpace.HiddenConnectionString = this.hiddenConnectionString;
            if (DataSpaceLoading != null)
                DataSpaceLoading(this, 0, 0, null);
            try
            {
                bool schemaLoad = dataSpace.LoadScheme(CreateDataSpaceScheme().GetBuffer());
                // With skipErrors, data is loaded even when the scheme reports a load failure;
                // when data is not loaded, EnsureRowForCalculationSpace gives formula-only
                // measures a row.
                if (loadData)
                    loadData = skipErrors ? true : schemaLoad;
                if (loadData)
                {
                    LoadMeasures(dataSpace, false);
                    ConnectMeasures(dataSpace);
                    if (DataSpaceLoading != null)
                        DataSpaceLoading(this, 5, 0, null);
                    // All tables are loaded, verification space must be computed
                    if (dataSpaceLoading == 0 && dataSpace.Eval != null)
                        dataSpace.Eval.CalculateAll();

                    // Dimensions are built after the calculation because
                    // CreateDimensionFromDataSpace may read measure column values.
                    LoadDimensions(dataSpace);
                    ConnectDimensions(dataSpace);
                    BuildHierarchy(dataSpace);
                }
                else
                    EnsureRowForCalculationSpace(dataSpace);

                dataSpace.DataSpaceOrigin = DataSpace.DataSpaceOriginEnum.XmlSpace;
            }
            catch (Exception err)
            {
                // Clears the flag in case the exception left LoadMeasures unfinished.
                IsLoadMeasuresProcess = false;
                if (ExternalMessenger != null)
                    ExternalMessenger(this, -3, -1, 0, XML_EXT_DATA_SPACE, "General", err.Message);
                dataSpace.DataSpaceOrigin = DataSpace.DataSpaceOriginEnum.SchemeLoadingError;
            }
            if (DataSpaceLoading != null)
                DataSpaceLoading(this, 1024, 0, null);
            dataSpace.ExtendedCompilationError -= new DataSpace.ExtendedCompilationErrorDelegate(dataSpace_ExtendedCompilationError);
            return dataSpace;
        }
        /// <summary>
        /// Gives each formula-only measure one row, so it has a row to compute in. This applies
        /// only to a measure that no AddRows reference fills, that has no source or an internal
        /// first source with an empty connection, and whose every column has a formula.
        /// </summary>
        private void EnsureRowForCalculationSpace(DataSpace dataSpace)
        {
            for (int i = 0; i < dataSpace.LoadedMeasures; i++)
            {
                bool calcSpace = true;
                ExternalMeasureSpace space = this.Spaces[i];
                foreach (ExternalMeasureSpace sp in this.Spaces)
                    foreach (ExternalReference reference in sp.References)
                        if (reference.AddRows && reference.MasterMeasure == space) { calcSpace = false; }
                if (calcSpace)
                {
                    if (space.Sources == null || space.Sources.Count == 0 || space.Sources[0].Type == ExternalSource.SourceType.Internal && string.IsNullOrEmpty(space.Sources[0].SourceConnection))
                    {
                        MeasureSpace sp = dataSpace.Measures[i];
                        // One column without a formula disqualifies the measure; a measure with no
                        // columns still qualifies.
                        for (int j = 0; j < sp.LoadedColumns; j++)
                            if (sp.Columns[j].Formula == null) { calcSpace = false; break; }
                        if (calcSpace)
                        {
                            // Setting both counts before CheckAllocation makes room for the single
                            // row.
                            sp.LoadedRows = sp.EnabledRows = 1;
                            sp.CheckAllocation();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Passes a compilation error on as message type -1, naming the column and its space when
        /// known. It also flags the DataSpace's origin with CompilationError.
        /// </summary>
        private void dataSpace_ExtendedCompilationError(object sender, ColumnBase column, int line, string errorNumber, string message)
        {
            if (ExternalMessenger != null)
            {
                int ord = -1;
                string spaceName = ExternalDataSpace.XML_EXT_DATA_SPACE;
                string columnName = "Compilation";
                if (column != null)
                {
                    // A non-numeric suffix leaves ord at 0, because TryParse overwrites the -1.
                    int.TryParse(column.Name.Substring(1), out ord);
                    if (column.Space != null)
                        spaceName = column.Space.Text;
                    columnName = column.Text;
                }
                ExternalMessenger.Invoke(this, -1, ord, 0, spaceName, columnName, message);
            }
            DataSpace space = sender as DataSpace;
            if (space != null)
                space.DataSpaceOrigin |= DataSpace.DataSpaceOriginEnum.CompilationError;
        }

        internal void SendMessage(int errorType, int errorElement, int errorCode, string space, string source, string description)
        {
            if (ExternalMessenger != null)
                ExternalMessenger(this, errorType, errorElement, errorCode, space, source, description);
        }
        /// <summary>
        /// Updates every space and dimension and reports whether any of them changed. An exception
        /// stops the remaining updates, is reported as type -5 and counts as a change. Validate
        /// always runs afterward.
        /// </summary>
        public bool Update()
        {
            isUpdating = true;
            bool isChanged = false;
            try
            {
                foreach (ExternalSpace space in spaces)
                    isChanged |= space.Update();
                foreach (ExternalSpace dimension in dimensions)
                    isChanged |= dimension.Update();
            }
            catch (Exception err)
            {
                SendMessage(-5, -1, 0, string.Empty, string.Empty, err.Message);
                isChanged = true;
            }
            isUpdating = false;
            Validate();
            return isChanged;
        }

        public bool IsUpdating { get { return isUpdating; } }

        #region ColumnVerification

        public void ApplyVerificationSpaces(DataSpace dataSpace)
        {
        }
        #endregion
        #region Asynchronous Web Error

        /// <summary>
        /// A single cached web response tagged by two integer keys; it is stored and returned only
        /// while LoadMeasures runs.
        /// </summary>
        private int lastWebKey1;
        private int lastWebKey2;
        private byte[] lastResponse;
        /// <summary>
        /// Returns null outside LoadMeasures or when either key differs from the stored pair.
        /// </summary>
        public byte[] GetWebResponse(int key1, int key2)
        {
            if (!IsLoadMeasuresProcess || this.lastWebKey1 != key1 || this.lastWebKey2 != key2)
                return null;
            return lastResponse;
        }

        /// <summary>
        /// Calls made outside LoadMeasures are ignored.
        /// </summary>
        public void PutWebResponse(int key1, int key2, byte[] response)
        {
            if (IsLoadMeasuresProcess)
            {
                lastWebKey1 = key1;
                lastWebKey2 = key2;
                lastResponse = response;
            }
        }
        #endregion
        #region Settings
        /// <summary>
        /// Signature of the evaluator's per-measure ComputeRow method; false drops the row.
        /// </summary>
        private delegate bool ComputeRowDelegate(int row);

        /// <summary>
        /// Sets UnifiedSettings on every non-folder field, recursing through folders and fields
        /// alike. Each field starts from the common base value and adds bits from the measure's
        /// unified settings and from the reference flags in referencedFields.
        /// </summary>
        private void UnifyColumns(ExternalFieldCollection fields, int spaceSettings, Dictionary<int, int> referencedFields)
        {
            if (fields == null)
                return;
            for (int i = 0; i < fields.Count; i++)
            {
                ExternalField field = fields[i];
                if ((field.Settings & (int)ExternalField.FieldSettings.FOLDER) == 0)
                {
                    // Bit 1 marks a field used in any reference link, even when its collected
                    // flags are 0.
                    int settings = 268369920;
                    int usedInReference;
                    if (referencedFields.TryGetValue(field.Id, out usedInReference))
                        settings |= 1;
                    // static variable - external column
                    if ((spaceSettings & 4) > 0 & !string.IsNullOrEmpty(field.ColumnName))
                    {
                        // Bit 4 requires both the measure's bit 4 (from the 68 in UnifyMeasure)
                        // and a column name. Bit 8 is then added for a hierarchyIn link field or a
                        // column named SPECIAL_ITEM_NAME.
                        settings |= 4;
                        if ((usedInReference & 8) > 0)
                            settings |= 8;
                        if (field.ColumnName == SPECIAL_ITEM_NAME)
                            settings |= 8;
                    }
                    // has measure hierarchy, column is hierarchy
                    if ((spaceSettings & 16) > 0 && (field.Settings & 8) > 0)
                        settings |= 16;
                    // has measure verification hierarchy
                    else if ((usedInReference & 32) > 0)
                        settings |= 48;

                    // Folder fields never get UnifiedSettings here.
                    field.UnifiedSettings = settings;
                }
                UnifyColumns(field.Fields, spaceSettings, referencedFields);
            }
        }

        /// <summary>
        /// Computes a measure's UnifiedSettings, then its fields'. It starts from the base value
        /// plus the measure's 6144 bits and adds bits by source kind, persistence and dynamic data.
        /// Example: a non-persistent internal measure with Settings 2 and no hierarchy ids gets 68
        /// | 2 | 16, so its named columns get bit 4 and its fields with bit 8 get 16.
        /// </summary>
        private void UnifyMeasure(ExternalMeasureSpace space, Dictionary<int, int> referencedFields)
        {
            int settings = 268369920 | (space.Settings & 6144);
            bool persistent = (space.Settings & 1) > 0;
            bool dynamicData = (space.Settings & (int)ExternalMeasureSpace.MeasureSpaceSettings.IS_DYNAMIC_SPACE) > 0;
            // A measure without sources counts as internal.
            if ((space.Sources.Count > 0 ? space.Sources[0].Type : ExternalSource.SourceType.Internal) == ExternalSource.SourceType.Internal)
            {
                if (persistent)
                {
                    if (dynamicData)
                        settings |= 192;
                    else if (CheckDynamicRows(space))
                        settings |= 192;
                }
                else
                {
                    // Non-persistent internal measures get 68, which includes the 4 that
                    // UnifyColumns tests.
                    settings |= 68;
                    if (space.HierarchyIn > 0)
                        settings |= 8;
                }
            }
            else if (dynamicData)
                settings |= 192;
            else if (space.GetDynamicMacros().Count > 0)
                settings |= 192;
            // Settings bit 2 adds 2 and 16, and 32 when HierarchyOut is set.
            if ((space.Settings & 2) != 0)
            {
                settings |= 2;
                settings |= 16;
                if (space.HierarchyOut > 0)
                    settings |= 32;
            }
            space.UnifiedSettings = settings;
            UnifyColumns(space.Fields, settings, referencedFields);
        }

        /// <summary>
        /// True when any reference with AddRows has this measure as its master, that is when other
        /// measures append rows to it.
        /// </summary>
        private bool CheckDynamicRows(ExternalMeasureSpace mySpace)       // persistent tables
        {
            foreach (ExternalMeasureSpace measure in this.Spaces)
                foreach (ExternalReference externalReference in measure.References)
                    if (externalReference.AddRows && externalReference.MasterMeasure == mySpace)
                        return true;
            return false;
        }

        /// <summary>
        /// Maps each field id used in a reference link to hierarchy flags. A key field collects 8
        /// when the referencing space's HierarchyIn is the master's id, and 32 when its
        /// HierarchyOut is. A value field keeps only the 32 bit from the first reference naming it.
        /// Example: both hierarchy ids match, so the key gets 40 and the value gets 32.
        /// </summary>
        private Dictionary<int, int> CollectReferenceFields()
        {
            Dictionary<int, int> fields = new Dictionary<int, int>();
            const int hierarchyIn = 8;
            const int hierarchyOut = 32;
            foreach (ExternalMeasureSpace space in spaces)
            {
                foreach (ExternalReference reference in space.References)
                {
                    int fiedSetting = 0;
                    if (space.HierarchyIn == reference.MasterMeasure.Id)
                        fiedSetting |= hierarchyIn;
                    if (space.HierarchyOut == reference.MasterMeasure.Id)
                        fiedSetting |= hierarchyOut;
                    foreach (KeyValuePair<int, int> pair in reference.LinkPair)
                    {
                        if (fields.ContainsKey(pair.Key))
                            fields[pair.Key] |= fiedSetting;
                        else
                            fields.Add(pair.Key, fiedSetting);
                        if (!fields.ContainsKey(pair.Value))
                            fields.Add(pair.Value, fiedSetting & hierarchyOut);
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Must run before the scheme is written; CreateDataSpaceScheme and ReadFromXml both call
        /// it.
        /// </summary>
        public void UnifySettings()
        {
            // collect information about fields - reference into other space
            Dictionary<int, int> referencedFields = CollectReferenceFields();
            foreach (ExternalMeasureSpace space in spaces)
                UnifyMeasure(space, referencedFields);
        }
        #endregion
    }
}

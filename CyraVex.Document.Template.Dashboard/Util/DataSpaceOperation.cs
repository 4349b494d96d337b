/*
 * Helpers that read, filter and write cells of the data engine's DataSpace for dashboard data
 * definitions (DataSpaceValue, DataSpaceColumn, DataSpaceDimension), which are resolved to engine
 * objects by name through ConvertNameToIndex. GetValue is the main read path: it narrows the
 * dimensions with ApplyFilter, aggregates or reads the measure column over the rows left enabled,
 * fills an optional DataSpaceValueTrace with the dimension members of that cell, and always
 * restores the dimension states with ClearFilter in a finally block. SetValue is the write path:
 * it uses such a trace to locate or insert the measure row and stores the new value, reporting
 * failures as bit flags in the trace's ErrorCode. Dimension disable states and the measure's Index
 * and EnabledRows are shared, mutable engine state, so every filter set here must be undone with
 * the returned backup before other readers see the data space.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using CyraVex.DataEngine;
using CyraVex.Document.Template.Dashboard.Data;
using CyraVex.Document.Template.Dashboard.Data.Def;
using CyraVex.Types.Data;

namespace CyraVex.Document.Template.Dashboard.Util
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    using DimensionSpace = CyraVex.DataEngine.DimensionSpace;

    /// <summary>
    /// Stateless static helper class; its only field is the fixed set of date group names built
    /// once by the static constructor.
    /// </summary>
    public class DataSpaceOperation
    {
        /// <summary>
        /// Group id strings that mark a dimension as a date grouping; the default comparer is used,
        /// so lookup is ordinal and case-sensitive ("month" does not match "Month").
        /// </summary>
        private static HashSet<string> hashSet;

        static DataSpaceOperation()
        {
            // Filled once when the class is first used and never changed afterwards, so concurrent
            // reads through DateType need no locking.
            hashSet = new HashSet<string>();
            hashSet.Add("Date");
            hashSet.Add("Month");
            hashSet.Add("Quarter");
            hashSet.Add("Year");
            hashSet.Add("WeekDay");
            hashSet.Add("Week");
            hashSet.Add("WeekYear");
        }

        /// <summary>
        /// Returns true only for the exact group names added in the static constructor; null or an
        /// unknown name gives false.
        /// </summary>
        public static bool DateType(String groupIdStr)
        {
            return hashSet.Contains(groupIdStr);
        }

        /// <summary>
        /// Resolves the dashboard dimension by name and tests the group id of the engine dimension;
        /// a null argument, an empty name or a name the data space does not know all give false.
        /// </summary>
        public static bool DateType(DataSpace dataSpace, DataSpaceDimension dimension)
        {
            if (dataSpace != null && dimension != null && !String.IsNullOrEmpty(dimension.Name))
            {
                int index = dataSpace.ConvertNameToIndex(dimension.Name);
                if (index != -1)
                {
                    return DateType(dataSpace.Dimensions[index].GroupIdStr);
                }
            }
            return false;
        }

        /// <summary>
        /// True when the named engine column has a dictionary, which GetValue uses to replace raw
        /// values with descriptions; unresolved input gives false.
        /// </summary>
        public static bool DictionaryType(DataSpace dataSpace, DataSpaceColumn column)
        {
            if (dataSpace != null && column != null && !String.IsNullOrEmpty(column.Name))
            {
                int index = dataSpace.ConvertNameToIndex(column.Name);
                if (index != -1)
                {
                    return dataSpace.Columns[index].Dictionary != null;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the dashboard column by name and classifies the engine column; anything that
        /// cannot be resolved falls back to String rather than Unknown.
        /// </summary>
        public static ColumnType GetDataType(DataSpace dataSpace, DataSpaceColumn column)
        {
            if (dataSpace != null && column != null && !String.IsNullOrEmpty(column.Name))
            {
                int index = dataSpace.ConvertNameToIndex(column.Name);
                if (index != -1)
                {
                    return GetDataType(dataSpace.Columns[index]);
                }
            }
            return ColumnType.String;
        }

        /// <summary>
        /// Maps an engine column to the dashboard's coarse type; the external date marker wins over
        /// the storage type, so a date stored as a double still reports Date.
        /// </summary>
        public static ColumnType GetDataType(ColumnBase columnBase)
        {
            if (columnBase != null)
            {
                if (columnBase.ExternalType == ColumnBase.ExternalTypeEnum.typeDate)
                {
                    return ColumnType.Date;
                }

                switch (columnBase.DataType)
                {
                    case ColumnBase.ColumnType.type_Double:
                    case ColumnBase.ColumnType.type_Decimal:
                        return ColumnType.Number;

                    case ColumnBase.ColumnType.type_Int32:
                        // An Int32 column that references a dimension holds dimension row numbers
                        // (GetValue reads integerData as an index into the dimension's ID arrays),
                        // so it is shown as text rather than as a number.
                        if (columnBase.ReferenceSpace is DimensionSpace)
                        {
                            return ColumnType.String;
                        }

                        return ColumnType.Number;

                    case ColumnBase.ColumnType.type_String:
                        return ColumnType.String;
                }
            }
            return ColumnType.String;
        }

        /// <summary>
        /// Parent-child test for a column, resolved by name; delegates to the ColumnBase overload,
        /// which looks at the dimension the column references.
        /// </summary>
        public static bool PCType(DataSpace dataSpace, DataSpaceColumn column)
        {
            if (dataSpace != null && column != null && !String.IsNullOrEmpty(column.Name))
            {
                int index = dataSpace.ConvertNameToIndex(column.Name);
                if (index != -1)
                {
                    return PCType(dataSpace.Columns[index]);
                }
            }
            return false;
        }

        public static bool PCType(DataSpace dataSpace, DataSpaceDimension dimension)
        {
            if (dataSpace != null && dimension != null && !String.IsNullOrEmpty(dimension.Name))
            {
                int index = dataSpace.ConvertNameToIndex(dimension.Name);
                if (index != -1)
                {
                    return PCType(dataSpace.Dimensions[index]);
                }
            }
            return false;
        }

        /// <summary>
        /// A column that does not reference a DimensionSpace yields null from the cast, which the
        /// DimensionSpace overload turns into false.
        /// </summary>
        public static bool PCType(ColumnBase columnBase)
        {
            return columnBase != null && PCType(columnBase.ReferenceSpace as DimensionSpace);
        }

        /// <summary>
        /// A dimension counts as parent-child when its OrderBy names a column of the same data
        /// space whose Type carries the parentchildFlag bit.
        /// </summary>
        public static bool PCType(DimensionSpace dimensionSpace)
        {
            if (dimensionSpace != null && !String.IsNullOrEmpty(dimensionSpace.OrderBy))
            {
                int index = dimensionSpace.DataSpace.ConvertNameToIndex(dimensionSpace.OrderBy);
                // Bitwise test on the column type: the flag must be fully present, so other bits
                // set alongside it do not matter.
                if (index != -1 && ((int)dimensionSpace.DataSpace.Columns[index].Type & (int)ColumnBase.ColumnType.parentchildFlag) == (int)ColumnBase.ColumnType.parentchildFlag)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shorthand for the full overload with no trace and with dictionary descriptions on.
        /// </summary>
        public static object GetValue(DataSpace dataSpace, DataSpaceValue dataSpaceValue)
        {
            return GetValue(dataSpace, dataSpaceValue, null, true);
        }

        public static object GetValue(DataSpace dataSpace, DataSpaceValue dataSpaceValue, DataSpaceValueTrace dataSpaceValueTrace)
        {
            return GetValue(dataSpace, dataSpaceValue, dataSpaceValueTrace, true);
        }

        /// <summary>
        /// Reads one cell: the measure named in dataSpaceValue, filtered by its selections,
        /// aggregated on its column. Returns null when any name cannot be resolved, a string or
        /// description for text and dictionary columns, a DateTime for date columns, otherwise a
        /// double that may be NaN. With exactly one matching row the trace gets that row's
        /// dimension members; with none it tries to pick a single enabled member per dimension so
        /// the empty cell can still be written through SetValue.
        /// </summary>
        public static object GetValue(DataSpace dataSpace, DataSpaceValue dataSpaceValue, DataSpaceValueTrace dataSpaceValueTrace, Boolean dictionary)
        {
            object value = null;
            // Both the measure name and the column name must be present; the measure and column
            // are resolved separately, each by its own name.
            if (dataSpace != null && dataSpaceValue != null && dataSpaceValue.Measure != null && dataSpaceValue.Column != null && !String.IsNullOrEmpty(dataSpaceValue.Measure.Name) && !String.IsNullOrEmpty(dataSpaceValue.Column.Name))
            {
                int index = dataSpace.ConvertNameToIndex(dataSpaceValue.Measure.Name);
                if (index != -1)
                {
                    MeasureSpace measureSpace = dataSpace.Measures[index];
                    if (measureSpace != null)
                    {
                        index = dataSpace.ConvertNameToIndex(dataSpaceValue.Column.Name);
                        if (index != -1)
                        {
                            ColumnBase columnBase = dataSpace.Columns[index];
                            if (columnBase != null)
                            {
                                Dictionary<DimensionSpace, int[]> filterBackup = null;
                                try
                                {
                                    // ApplyFilter disables dimension members and returns what it
                                    // changed, or null when nothing changed; the finally block
                                    // below relies on that value to restore exactly those members.
                                    filterBackup = ApplyFilter(dataSpace, measureSpace, dataSpaceValue.Selections);
                                    // EnabledRows counts the measure rows that survived the
                                    // filter; the first EnabledRows entries of measureSpace.Index
                                    // are the row numbers used by every aggregation below.
                                    if (measureSpace.EnabledRows > 0)
                                    {
                                        // Text columns go through the string aggregator and keep
                                        // the result as a string; every other column is aggregated
                                        // as a double.
                                        if (columnBase.ExternalType == ColumnBase.ExternalTypeEnum.typeString)
                                        {
                                            if (dataSpaceValue.Aggregation != Enums.Data.AggregationType.None)
                                            {
                                                // Any aggregation other than None is mapped to the
                                                // engine function and applied over
                                                // Index[0..EnabledRows).
                                                value = columnBase.AggregateForString(measureSpace.Index, 0, measureSpace.EnabledRows, GetAgregation(dataSpaceValue.Aggregation));
                                            }
                                            else if (measureSpace.EnabledRows == 1)
                                            {
                                                // Without an aggregation a value is only produced
                                                // when exactly one row matches; with two or more
                                                // rows value stays null.
                                                value = columnBase.stringData[measureSpace.Index[0]];
                                            }

                                            // The description lookup is applied even when value is
                                            // still null; passing false for dictionary keeps the
                                            // raw stored string.
                                            if (dictionary && columnBase.Dictionary != null)
                                            {
                                                value = columnBase.Dictionary.GetDescription((String)value);
                                            }
                                        }
                                        else
                                        {
                                            // NaN is the "no value" marker for numeric results; it
                                            // survives when there are several rows and no
                                            // aggregation.
                                            double aggregateValue = Double.NaN;
                                            if (dataSpaceValue.Aggregation != Enums.Data.AggregationType.External)
                                            {
                                                if (dataSpaceValue.Aggregation != Enums.Data.AggregationType.None)
                                                {
                                                    // Same mapping as the text branch but through the
                                                    // numeric aggregator; for example Average over 3
                                                    // enabled rows holding 2, 4 and 9 gives 5.
                                                    aggregateValue = columnBase.Aggregate(measureSpace.Index, 0, measureSpace.EnabledRows, GetAgregation(dataSpaceValue.Aggregation));
                                                }
                                                else if (measureSpace.EnabledRows == 1)
                                                {
                                                    // Summing exactly one row just returns that row's
                                                    // value, so a single cell is read without a separate
                                                    // accessor.
                                                    aggregateValue = columnBase.Aggregate(measureSpace.Index, 0, 1, AggregateFunction.Sum);
                                                }
                                            }
                                            else
                                            {
                                                // External aggregation is delegated to the data
                                                // space iterator: it is cleared, pointed at this
                                                // measure with no grouping dimensions, told which
                                                // column to aggregate externally, and reset before
                                                // reading.
                                                dataSpace.Iterator.Clear();
                                                dataSpace.Iterator.Add(measureSpace.Name, new String[] { });
                                                dataSpace.Iterator.AddExternalAggregationColumns(new String[] { columnBase.Name });
                                                dataSpace.Iterator.Reset();
                                                // The "Total" key asks the iterator for the grand
                                                // total, which is the only row it has when no
                                                // grouping dimensions were added.
                                                aggregateValue = dataSpace.Iterator.GetDouble(columnBase.Name, AggregateFunction.External, "Total");
                                            }

                                            // Non-date columns return the double as is, NaN
                                            // included.
                                            if (columnBase.ExternalType != ColumnBase.ExternalTypeEnum.typeDate)
                                            {
                                                value = aggregateValue;
                                            }
                                            else
                                            {
                                                if (!Double.IsNaN(aggregateValue))
                                                {
                                                    // Date columns store a number that is shifted by 2
                                                    // before OLE Automation conversion; ConvertToDouble
                                                    // subtracts the same 2 when writing, so reads and
                                                    // writes stay paired. A NaN result leaves value null
                                                    // instead of throwing.
                                                    value = DateTime.FromOADate(aggregateValue + 2);
                                                }
                                            }

                                            // With a dictionary the description of the numeric
                                            // value replaces the result, including a DateTime
                                            // built just above.
                                            if (dictionary && columnBase.Dictionary != null)
                                            {
                                                value = columnBase.Dictionary.GetDescription(aggregateValue);
                                            }
                                        }

                                        // Member details are only traced when exactly one row
                                        // matched, because only then does each dimension column
                                        // point at a single member.
                                        if (dataSpaceValueTrace != null && dataSpaceValueTrace.Trace != null && measureSpace.EnabledRows == 1)
                                        {
                                            // Rights start at All and are narrowed with bitwise
                                            // AND per dimension, so a single member without Write
                                            // removes Write for the whole cell.
                                            RightsEnum rights = RightsEnum.All;
                                            for (int i = 0; i < measureSpace.DimensionCount; i++)
                                            {
                                                DimensionSpace dimensionSpace = measureSpace.Columns[i].ReferenceSpace as DimensionSpace;
                                                if (dimensionSpace != null)
                                                {
                                                    // The dimension column's integer data for the
                                                    // matching row is the member's row number inside the
                                                    // dimension, used to read its numeric ID and string
                                                    // IDStr.
                                                    index = measureSpace.Columns[i].integerData[measureSpace.Index[0]];
                                                    dataSpaceValueTrace.Trace.Add(dimensionSpace.Name, new DataSpaceValueTrace.TraceInfo(dimensionSpace.ID[index], dimensionSpace.IDStr[index]));
                                                    // Date dimensions are recorded in the trace but do
                                                    // not restrict rights.
                                                    if (!DateType(dimensionSpace.GroupIdStr))
                                                    {
                                                        rights &= dimensionSpace.GetRights(index);
                                                    }
                                                }
                                            }
                                            // Editable follows the column's read-only flag;
                                            // Writeable also needs the column to be savable and
                                            // the combined rights to include Write.
                                            dataSpaceValueTrace.Editable = !columnBase.IsReadOnly;
                                            dataSpaceValueTrace.Writeable = columnBase.CanSave & ((rights & RightsEnum.Write) > 0);
                                        }
                                    }
                                    else if (dataSpaceValueTrace != null && dataSpaceValueTrace.Trace != null)
                                    {
                                        // No row matched, for example a cell that has never been
                                        // stored: the trace is built from the filter state itself
                                        // so that SetValue can insert a new row.
                                        RightsEnum rights = RightsEnum.All;
                                        for (int i = 0; i < measureSpace.DimensionCount; i++)
                                        {
                                            DimensionSpace dimensionSpace = measureSpace.Columns[i].ReferenceSpace as DimensionSpace;
                                            if (dimensionSpace != null)
                                            {
                                                // Holds the single member chosen for this dimension,
                                                // or -1 when there is no unique choice.
                                                int deafultIndex = -1;
                                                // With exactly two loaded rows, row 1 is chosen
                                                // without looking at its disable state.
                                                if (dimensionSpace.LoadedRows == 2)
                                                {
                                                    deafultIndex = 1;
                                                }
                                                else
                                                {
                                                    // Otherwise a member is chosen only if exactly one
                                                    // row from 1 up has disable state 0; row 0 is never
                                                    // a candidate. For example states [x, 1, 0, 1]
                                                    // choose row 2, while [x, 0, 0] find two and give
                                                    // up.
                                                    for (int j = 1; j < dimensionSpace.LoadedRows; j++)
                                                    {
                                                        if (dimensionSpace.GetDisableState(j) == 0)
                                                        {
                                                            if (deafultIndex == -1)
                                                            {
                                                                deafultIndex = j;
                                                            }
                                                            else
                                                            {
                                                                // A second enabled member makes the choice
                                                                // ambiguous, so the search stops with -1.
                                                                deafultIndex = -1;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (deafultIndex != -1)
                                                {
                                                    dataSpaceValueTrace.Trace.Add(dimensionSpace.Name, new DataSpaceValueTrace.TraceInfo(dimensionSpace.ID[deafultIndex], dimensionSpace.IDStr[deafultIndex]));
                                                }
                                                else
                                                {
                                                    // One ambiguous dimension voids the whole trace: it
                                                    // is emptied and the loop ends, so Editable and
                                                    // Writeable are left untouched below.
                                                    dataSpaceValueTrace.Trace.Clear();
                                                    break;
                                                }

                                                if (!DateType(dimensionSpace.GroupIdStr))
                                                {
                                                    rights &= dimensionSpace.GetRights(deafultIndex);
                                                }
                                            }
                                        }

                                        // Only a complete trace marks the cell editable; here
                                        // Editable does not depend on the column's read-only flag,
                                        // which SetValue checks itself.
                                        if (dataSpaceValueTrace.Trace.Count != 0)
                                        {
                                            dataSpaceValueTrace.Editable = true;
                                            dataSpaceValueTrace.Writeable = (rights & RightsEnum.Write) > 0;
                                        }
                                    }

                                    // Set for every traced call, whether rows matched or not, so
                                    // callers know the shown value came from a dictionary.
                                    if (dataSpaceValueTrace != null)
                                    {
                                        dataSpaceValueTrace.Dictionary = columnBase.Dictionary != null;
                                    }
                                }
                                finally
                                {
                                    // Runs even when aggregation throws, so the disabled members
                                    // are re-enabled and the data space is refiltered before the
                                    // exception leaves.
                                    if (filterBackup != null)
                                    {
                                        ClearFilter(dataSpace, filterBackup);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Maps the dashboard's aggregation setting to the engine function; any value not listed,
        /// None included, becomes Sum.
        /// </summary>
        public static AggregateFunction GetAgregation(Enums.Data.AggregationType aggregationType)
        {
            switch (aggregationType)
            {
                case Enums.Data.AggregationType.Count:
                    return AggregateFunction.Count;

                case Enums.Data.AggregationType.Sum:
                    return AggregateFunction.Sum;

                case Enums.Data.AggregationType.Average:
                    return AggregateFunction.Average;

                case Enums.Data.AggregationType.CountNotNull:
                    return AggregateFunction.CountNotNull;

                case Enums.Data.AggregationType.Minimum:
                    return AggregateFunction.Minimum;

                case Enums.Data.AggregationType.Maximum:
                    return AggregateFunction.Maximum;

                case Enums.Data.AggregationType.ExpectedValue:
                    return AggregateFunction.ExpectedValue;

                case Enums.Data.AggregationType.StandardDeviation:
                    return AggregateFunction.StandardDeviation;

                case Enums.Data.AggregationType.External:
                    return AggregateFunction.External;
            }
            // Fallback for unlisted values; GetValue never calls this with None because it tests
            // for None first.
            return AggregateFunction.Sum;
        }

        /// <summary>
        /// Same mapping for table aggregation settings, with the same Sum fallback.
        /// </summary>
        public static AggregateFunction GetAgregation(Enums.Data.TableAggregationType tableAggregationType)
        {
            switch (tableAggregationType)
            {
                case Enums.Data.TableAggregationType.Count:
                    return AggregateFunction.Count;

                case Enums.Data.TableAggregationType.Sum:
                    return AggregateFunction.Sum;

                case Enums.Data.TableAggregationType.Average:
                    return AggregateFunction.Average;

                case Enums.Data.TableAggregationType.CountNotNull:
                    return AggregateFunction.CountNotNull;

                case Enums.Data.TableAggregationType.Minimum:
                    return AggregateFunction.Minimum;

                case Enums.Data.TableAggregationType.Maximum:
                    return AggregateFunction.Maximum;

                case Enums.Data.TableAggregationType.ExpectedValue:
                    return AggregateFunction.ExpectedValue;

                case Enums.Data.TableAggregationType.StandardDeviation:
                    return AggregateFunction.StandardDeviation;

                case Enums.Data.TableAggregationType.External:
                    return AggregateFunction.External;
            }
            return AggregateFunction.Sum;
        }

        /// <summary>
        /// Same mapping for chart aggregation settings, with the same Sum fallback.
        /// </summary>
        public static AggregateFunction GetAgregation(Enums.Data.ChartAggregationType tableAggregationType)
        {
            switch (tableAggregationType)
            {
                case Enums.Data.ChartAggregationType.Count:
                    return AggregateFunction.Count;

                case Enums.Data.ChartAggregationType.Sum:
                    return AggregateFunction.Sum;

                case Enums.Data.ChartAggregationType.Average:
                    return AggregateFunction.Average;

                case Enums.Data.ChartAggregationType.CountNotNull:
                    return AggregateFunction.CountNotNull;

                case Enums.Data.ChartAggregationType.Minimum:
                    return AggregateFunction.Minimum;

                case Enums.Data.ChartAggregationType.Maximum:
                    return AggregateFunction.Maximum;

                case Enums.Data.ChartAggregationType.ExpectedValue:
                    return AggregateFunction.ExpectedValue;

                case Enums.Data.ChartAggregationType.StandardDeviation:
                    return AggregateFunction.StandardDeviation;

                case Enums.Data.ChartAggregationType.External:
                    return AggregateFunction.External;
            }
            return AggregateFunction.Sum;
        }

        public static String GetValueString(DataSpace dataSpace, DataSpaceValue dataSpaceValue)
        {
            // Shorthand without a trace.
            return GetValueString(dataSpace, dataSpaceValue, null);
        }

        /// <summary>
        /// Reads the cell through GetValue, so dictionary descriptions are on, then formats it;
        /// null from GetValue stays null instead of becoming an empty string.
        /// </summary>
        public static String GetValueString(DataSpace dataSpace, DataSpaceValue dataSpaceValue, DataSpaceValueTrace dataSpaceValueTrace)
        {
            object value = GetValue(dataSpace, dataSpaceValue, dataSpaceValueTrace);
            if (value != null)
            {
                return FormatValue(value, dataSpaceValue.FormatString);
            }
            return null;
        }

        /// <summary>
        /// Applies formatString only to int, double and DateTime values; other types, strings and
        /// descriptions included, use plain ToString.
        /// </summary>
        public static String FormatValue(object value, String formatString)
        {
            if (!String.IsNullOrEmpty(formatString))
            {
                if (value is int)
                {
                    return ((int)value).ToString(formatString);
                }
                else if (value is double)
                {
                    double doubleValue = (double)value;
                    // With a format string a NaN double is shown as empty; without one the
                    // fallback below prints NaN's default text.
                    if (Double.IsNaN(doubleValue))
                    {
                        return String.Empty;
                    }
                    return doubleValue.ToString(formatString);
                }
                else if (value is DateTime)
                {
                    return ((DateTime)value).ToString(formatString);
                }
            }
            // Reached when there is no format string or the type has no formatted branch.
            return value.ToString();
        }

        /// <summary>
        /// Truth test of a cell: nonzero numbers and any non-null object count as true; zero, NaN
        /// and null count as false.
        /// </summary>
        internal static bool CheckValue(DataSpace dataSpace, DataSpaceValue dataSpaceValue)
        {
            object value = GetValue(dataSpace, dataSpaceValue);
            if (value is int)
            {
                return (int)value != 0;
            }
            else if (value is double)
            {
                double doubleValue = (double)value;
                return !Double.IsNaN(doubleValue) && doubleValue != 0;
            }
            return value != null;
        }

        #region DataSpaceValue

        /// <summary>
        /// Public entry that resolves the dashboard measure by name; returns the backup map to pass
        /// to ClearFilter, or null when nothing was changed or the name is unknown.
        /// </summary>
        public static Dictionary<DimensionSpace, int[]> ApplyFilter(DataSpace dataSpace, DataSpaceMeasure measure, List<DataSpaceValue.SelectionItem> selections)
        {
            if (dataSpace != null && measure != null && !String.IsNullOrEmpty(measure.Name))
            {
                int index = dataSpace.ConvertNameToIndex(measure.Name);
                if (index != -1)
                {
                    return ApplyFilter(dataSpace, dataSpace.Measures[index], selections);
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the measure's dimension columns and, for each one whose ReferenceName matches a
        /// selection item, disables the members outside that selection, recording each disabled row
        /// per dimension.
        /// </summary>
        private static Dictionary<DimensionSpace, int[]> ApplyFilter(DataSpace dataSpace, MeasureSpace measureSpace, List<DataSpaceValue.SelectionItem> selections)
        {
            Dictionary<DimensionSpace, int[]> backupValue = new Dictionary<DimensionSpace, int[]>();
            if (dataSpace != null && measureSpace != null && selections != null && selections.Count > 0)
            {
                // Selections are looked up by each dimension column's ReferenceName, so a
                // selection naming a dimension the measure does not use is ignored.
                for (int i = 0; i < measureSpace.DimensionCount; i++)
                {
                    DataSpaceValue.SelectionItem sel = SearchSelection(selections, measureSpace.Columns[i].ReferenceName);
                    if (sel != null)
                    {
                        ApplyFilter(dataSpace, sel.Dimensions, backupValue);
                    }
                }
            }

            // The data space is refiltered only when at least one member changed state; returning
            // null then tells GetValue's finally block there is nothing to undo.
            if (backupValue.Count > 0)
            {
                dataSpace.ApplyFilter();
                return backupValue;
            }
            return null;
        }

        /// <summary>
        /// Applies each dimension item of a selection; a null list does nothing.
        /// </summary>
        private static void ApplyFilter(DataSpace dataSpace, List<DataSpaceValue.DimensionItem> selections, Dictionary<DimensionSpace, int[]> d)
        {
            if (selections != null)
            {
                foreach (DataSpaceValue.DimensionItem selection in selections)
                {
                    ApplyFilter(dataSpace, selection, d);
                }
            }
        }

        /// <summary>
        /// Filters one dimension to the objects of a selection item. Only members that are
        /// currently enabled get disabled and recorded, so members disabled before the call are
        /// never re-enabled by ClearFilter.
        /// </summary>
        private static void ApplyFilter(DataSpace dataSpace, DataSpaceValue.DimensionItem selection, Dictionary<DimensionSpace, int[]> d)
        {
            if (selection != null && selection.Objects != null && selection.Objects.Count > 0 && !String.IsNullOrEmpty(selection.Name))
            {
                int index = dataSpace.ConvertNameToIndex(selection.Name);
                if (index != -1)
                {
                    DimensionSpace dimensionSpace = dataSpace.Dimensions[index];
                    HashSet<int> hs = new HashSet<int>();
                    // Date dimensions are matched by position or by numeric ID rather than by
                    // string, since their members are identified by integer ID.
                    if (DateType(dimensionSpace.GroupIdStr))
                    {
                        HashSet<int> idValue = new HashSet<int>();
                        HashSet<int> indexValue = new HashSet<int>();
                        foreach (DataSpaceValue.ObjectItem item in selection.Objects)
                        {
                            // An explicit Index takes priority; an index outside 0..LoadedRows-1
                            // is dropped, so that object keeps no member enabled.
                            if (item.Index != -1)
                            {
                                if (-1 < item.Index && item.Index < dimensionSpace.LoadedRows)
                                {
                                    indexValue.Add(item.Index);
                                }
                            }
                            else
                            {
                                // Without an index the string id must parse as an int; text that
                                // does not parse is skipped silently.
                                int id;
                                if (int.TryParse(item.IdStr, out id))
                                {
                                    idValue.Add(id);
                                }
                            }
                        }

                        // Keeps a member enabled when either its ID or its position was selected;
                        // for example Index 3 and IdStr "42" keep row 3 and any row whose ID is
                        // 42.
                        for (index = 0; index < dimensionSpace.LoadedRows; index++)
                        {
                            if (dimensionSpace.GetDisableState(index) == DimensionSpace.OBJECT_ENABLED && !idValue.Contains(dimensionSpace.ID[index]) && !indexValue.Contains(index))
                            {
                                dimensionSpace.SetDisableState(index, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                                hs.Add(index);
                            }
                        }
                    }
                    else if (CheckConvertToDimension(dimensionSpace))
                    {
                        // Dimensions built from a convert-to-dimension column are matched by
                        // caption against the object names.
                        HashSet<String> names = new HashSet<String>();
                        foreach (DataSpaceValue.ObjectItem item in selection.Objects)
                        {
                            names.Add(item.Name);
                        }

                        // A member whose caption is not among the selected names is disabled;
                        // names are compared exactly, case included.
                        for (index = 0; index < dimensionSpace.LoadedRows; index++)
                        {
                            if (dimensionSpace.GetDisableState(index) == DimensionSpace.OBJECT_ENABLED && !names.Contains(dimensionSpace.Caption[index]))
                            {
                                dimensionSpace.SetDisableState(index, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                                hs.Add(index);
                            }
                        }
                    }
                    else
                    {
                        // All other dimensions are matched by string id against IDStr.
                        HashSet<String> ids = new HashSet<String>();
                        foreach (DataSpaceValue.ObjectItem item in selection.Objects)
                        {
                            ids.Add(item.IdStr);
                        }

                        for (index = 0; index < dimensionSpace.LoadedRows; index++)
                        {
                            if (dimensionSpace.GetDisableState(index) == DimensionSpace.OBJECT_ENABLED && !ids.Contains(dimensionSpace.IDStr[index]))
                            {
                                dimensionSpace.SetDisableState(index, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                                hs.Add(index);
                            }
                        }
                    }

                    // Rows disabled here are merged with those already recorded for the same
                    // dimension, since nested selections can reach the same dimension more than
                    // once.
                    if (hs.Count > 0)
                    {
                        int[] a;
                        // The union keeps each row once; for example earlier [2, 5] and now {5, 7}
                        // are stored as the three rows 2, 5 and 7 in no guaranteed order.
                        if (d.TryGetValue(dimensionSpace, out a))
                        {
                            hs.UnionWith(a);
                        }

                        a = new int[hs.Count];
                        hs.CopyTo(a);
                        d[dimensionSpace] = a;
                    }

                    // Recurses into the dimensions nested under each selected object, so nested
                    // selections narrow other dimensions further.
                    ApplyFilter(dataSpace, selection.Objects, d);
                }
            }
        }

        /// <summary>
        /// Visits the dimensions nested under every object of a selection item, whether or not that
        /// object matched a member.
        /// </summary>
        private static void ApplyFilter(DataSpace dataSpace, List<DataSpaceValue.ObjectItem> selections, Dictionary<DimensionSpace, int[]> d)
        {
            if (selections != null)
            {
                foreach (DataSpaceValue.ObjectItem selection in selections)
                {
                    ApplyFilter(dataSpace, selection.Dimensions, d);
                }
            }
        }

        /// <summary>
        /// Undoes ApplyFilter by setting every recorded row back to enabled, then refilters once; a
        /// null or empty map changes nothing and skips the refilter.
        /// </summary>
        public static void ClearFilter(DataSpace dataSpace, Dictionary<DimensionSpace, int[]> d)
        {
            if (dataSpace != null && d != null && d.Count > 0)
            {
                foreach (KeyValuePair<DimensionSpace, int[]> item in d)
                {
                    if (item.Value != null)
                    {
                        for (int i = 0; i < item.Value.Length; i++)
                        {
                            item.Key.SetDisableState(item.Value[i], DimensionSpace.OBJECT_ENABLED);
                        }
                    }
                }
                dataSpace.ApplyFilter();
            }
        }

        /// <summary>
        /// Linear search returning the first selection whose Name equals the given name exactly, or
        /// null.
        /// </summary>
        private static DataSpaceValue.SelectionItem SearchSelection(List<DataSpaceValue.SelectionItem> selections, String name)
        {
            if (selections != null)
            {
                foreach (DataSpaceValue.SelectionItem selection in selections)
                {
                    if (selection.Name == name)
                    {
                        return selection;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects positions among the first index entries whose value is in the set; null entries
        /// are skipped.
        /// </summary>
        private static List<int> SearchArray(String[] array, int index, HashSet<String> hs)
        {
            List<int> value = new List<int>();
            if (array != null)
            {
                for (int i = 0; i < index; i++)
                {
                    if (array[i] != null && hs.Contains(array[i]))
                    {
                        value.Add(i);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// First position among the first index entries that holds item, or -1; null entries never
        /// match.
        /// </summary>
        private static int SearchArray(String[] array, int index, String item)
        {
            if (array != null)
            {
                for (int i = 0; i < index; i++)
                {
                    if (array[i] != null && array[i] == item)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Integer form of the set search; entries equal to int.MinValue are skipped and never
        /// returned.
        /// </summary>
        private static List<int> SearchArray(int[] array, int index, HashSet<int> hs)
        {
            List<int> value = new List<int>();
            if (array != null)
            {
                for (int i = 0; i < index; i++)
                {
                    if (array[i] != int.MinValue && hs.Contains(array[i]))
                    {
                        value.Add(i);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// First position among the first index entries equal to item, or -1; int.MinValue entries
        /// are skipped, so searching for int.MinValue always gives -1.
        /// </summary>
        private static int SearchArray(int[] array, int index, int item)
        {
            if (array != null)
            {
                for (int i = 0; i < index; i++)
                {
                    if (array[i] != int.MinValue && array[i] == item)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        #endregion DataSpaceValue

        /// <summary>
        /// Replaces the whole filter of one dimension from a group selection and refilters its data
        /// space; a null selection leaves every member enabled.
        /// </summary>
        public static void SetFilter(DimensionSpace dimensionSpace, ObjectSelection.GroupSelection selection)
        {
            if (dimensionSpace != null)
            {
                // Every loaded member is re-enabled first, so earlier filters on this dimension do
                // not accumulate.
                for (int i = 0; i < dimensionSpace.LoadedRows; i++)
                {
                    dimensionSpace.SetDisableState(i, DimensionSpace.OBJECT_ENABLED);
                }

                if (selection != null)
                {
                    if (!String.IsNullOrEmpty(selection.ObjectFilter))
                    {
                        // Turns a wildcard pattern into a regex. All regex metacharacters are escaped
                        // first, then "?" becomes one character and "*" becomes any run. Example: "a*.txt" becomes
                        // "a.*\.txt". The match is not anchored and ignores case, so a caption
                        // containing the pattern anywhere counts as a match.
                        Regex r = new Regex(Regex.Escape(selection.ObjectFilter).Replace("\\?", ".").Replace("\\*", ".*"), RegexOptions.IgnoreCase);
                        for (int i = 0; i < dimensionSpace.LoadedRows; i++)
                        {
                            // A pattern match keeps the member; with Negative set the test is
                            // inverted and matching members are disabled instead.
                            Boolean f = r.Match(dimensionSpace.Caption[i]).Success;
                            if (selection.Negative)
                            {
                                f = !f;
                            }

                            if (!f)
                            {
                                dimensionSpace.SetDisableState(i, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                            }
                        }
                    }
                    else if (!selection.Negative)
                    {
                        // Positive list: members whose key is not listed are disabled.
                        for (int i = 0; i < dimensionSpace.LoadedRows; i++)
                        {
                            // The key is the string id, but rows after row 0 with an empty id are
                            // keyed by caption; row 0 always uses its string id.
                            if (!selection.Objects.Contains(String.IsNullOrEmpty(dimensionSpace.IDStr[i]) && i > 0 ? dimensionSpace.Caption[i] : dimensionSpace.IDStr[i]))
                            {
                                dimensionSpace.SetDisableState(i, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                            }
                        }
                    }
                    else
                    {
                        // Negative list: the same key is used, and members that are listed are
                        // disabled.
                        for (int i = 0; i < dimensionSpace.LoadedRows; i++)
                        {
                            if (selection.Objects.Contains(String.IsNullOrEmpty(dimensionSpace.IDStr[i]) && i > 0 ? dimensionSpace.Caption[i] : dimensionSpace.IDStr[i]))
                            {
                                dimensionSpace.SetDisableState(i, DimensionSpace.OBJECT_DIRECTLY_DISABLED);
                            }
                        }
                    }
                }
                // Refilters once after all states are set, whichever branch ran.
                dimensionSpace.DataSpace.ApplyFilter();
            }
        }

        /// <summary>
        /// Writes without refreshing the measure's enabled rows afterwards.
        /// </summary>
        public static bool SetValue(DataSpace dataSpace, DataSpaceColumn column, DataSpaceValueTrace dataSpaceValueTrace, object value)
        {
            return SetValue(dataSpace, column, dataSpaceValueTrace, value, false);
        }

        /// <summary>
        /// Writes value into the cell located by a trace filled by GetValue. Checks run in order
        /// (trace present, editable, trace list, column name, column found, not read-only, string
        /// length, nullability, measure owner, dimension keys); the first failing check sets its
        /// flag in ErrorCode and returns false. On success the row is found or inserted through the
        /// measure's bookmark and the value is stored.
        /// </summary>
        public static bool SetValue(DataSpace dataSpace, DataSpaceColumn column, DataSpaceValueTrace dataSpaceValueTrace, object value, bool refresh)
        {
            if (dataSpace != null && dataSpaceValueTrace != null)
            {
                if (dataSpaceValueTrace.Editable)
                {
                    if (dataSpaceValueTrace.Trace != null)
                    {
                        if (column != null && !String.IsNullOrEmpty(column.Name))
                        {
                            int index = dataSpace.ConvertNameToIndex(column.Name);
                            if (index != -1)
                            {
                                ColumnBase columnBase = dataSpace.Columns[index];
                                if (!columnBase.IsReadOnly)
                                {
                                    if (columnBase.DataType == DataEngine.ColumnBase.ColumnType.type_String)
                                    {
                                        // Null counts as an empty string for the length test; for
                                        // example a limit of 10 rejects an 11-character value.
                                        string s = value != null ? value.ToString() : String.Empty;
                                        if (columnBase.Variable != null && columnBase.Variable.VariableLength < s.Length)
                                        {
                                            dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.OutOfVariableLength;
                                            return false;
                                        }
                                    }

                                    // A column that disallows null rejects null, an empty string
                                    // and a NaN double alike.
                                    if (columnBase.Variable != null && !columnBase.Variable.AllowNull)
                                    {
                                        if (value == null || value is string && string.IsNullOrEmpty((string)value) || value is double && double.IsNaN((double)value))
                                        {
                                            dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.NotNull;
                                            return false;
                                        }
                                    }

                                    // Only columns owned by a measure can be written, since the
                                    // row is addressed by that measure's dimensions.
                                    MeasureSpace measureSpace = columnBase.Space as MeasureSpace;
                                    if (measureSpace != null)
                                    {
                                        // One member row per dimension column of the measure,
                                        // starting at -1 meaning not found.
                                        int[] dimensionRows = new int[measureSpace.DimensionCount];
                                        for (int i = 0; i < dimensionRows.Length; i++)
                                        {
                                            dimensionRows[i] = -1;
                                        }

                                        // ErrorCode is cleared only here, so flags set by earlier
                                        // failed checks in this call are never combined with the
                                        // key errors below.
                                        dataSpaceValueTrace.ErrorCode = 0;
                                        for (int i = 0; i < dimensionRows.Length; i++)
                                        {
                                            DimensionSpace dimensionSpace = measureSpace.Columns[i].ReferenceSpace as DimensionSpace;
                                            if (dimensionSpace != null)
                                            {
                                                DataSpaceValueTrace.TraceInfo traceInfo = null;
                                                if (dataSpaceValueTrace.Trace.TryGetValue(dimensionSpace.Name, out traceInfo))
                                                {
                                                    // Date dimensions are always looked up by numeric
                                                    // ID; other dimensions use the numeric ID only when
                                                    // it is positive and otherwise their string id.
                                                    if (DateType(dimensionSpace.GroupIdStr))
                                                    {
                                                        dimensionRows[i] = SearchArray(dimensionSpace.ID, dimensionSpace.LoadedRows, traceInfo.Id);
                                                    }
                                                    else if (traceInfo.Id > 0)
                                                    {
                                                        dimensionRows[i] = SearchArray(dimensionSpace.ID, dimensionSpace.LoadedRows, traceInfo.Id);
                                                    }
                                                    else
                                                    {
                                                        // Finds the first loaded member whose IDStr equals
                                                        // the traced string id; no match stays -1.
                                                        dimensionRows[i] = SearchArray(dimensionSpace.IDStr, dimensionSpace.LoadedRows, traceInfo.IdStr);
                                                    }
                                                }

                                                // Each dimension that the trace does not cover, or
                                                // whose member is gone, adds the key error flag, and
                                                // all dimensions are still checked.
                                                if (dimensionRows[i] == -1)
                                                {
                                                    dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.UpdateKeyError;
                                                }
                                            }
                                            else
                                            {
                                                // A dimension column that does not reference a
                                                // DimensionSpace also fails the write.
                                                dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.Unknown1;
                                            }
                                        }

                                        // Any flag from the loop aborts before the measure is
                                        // touched.
                                        if (dataSpaceValueTrace.ErrorCode != 0)
                                        {
                                            return false;
                                        }

                                        // The current row order is copied so the refresh path can
                                        // put it back when no row was added.
                                        int[] backupIndex = measureSpace.Index != null ? new int[measureSpace.Index.Length] : null;
                                        if (backupIndex != null)
                                        {
                                            Array.Copy(measureSpace.Index, backupIndex, backupIndex.Length);
                                        }

                                        // Counts taken before the insert; comparing LoadedRows
                                        // afterwards tells whether InsertRow added a row or reused
                                        // one.
                                        int enableRowCount = measureSpace.EnabledRows;
                                        int loadRowCount = measureSpace.LoadedRows;

                                        int[] indexes = new int[measureSpace.DimensionCount];
                                        for (int i = 0; i < indexes.Length; i++)
                                        {
                                            indexes[i] = i;
                                        }
                                        // All loaded rows are enabled and sorted by every
                                        // dimension column, in column order, before the bookmark
                                        // is set; InsertRow is called on that sorted, fully
                                        // enabled state.
                                        measureSpace.EnabledRows = measureSpace.LoadedRows;
                                        measureSpace.Sort(indexes);

                                        // The bookmark is the member row per dimension found above
                                        // and addresses the target cell.
                                        measureSpace.BookmarkRow = dimensionRows;
                                        // InsertRow returns the measure row to write, existing or
                                        // new, or -1 when it fails.
                                        index = measureSpace.InsertRow(true);
                                        if (index != -1)
                                        {
                                            Boolean found = false;
                                            // Only decimal, double and string columns are written;
                                            // any other storage type leaves found false and the
                                            // method returns false.
                                            switch (columnBase.DataType)
                                            {
                                                case ColumnBase.ColumnType.type_Decimal:
                                                    // Numeric input is converted by ConvertToDouble; an
                                                    // unsupported type such as a string keeps the cell's
                                                    // current value.
                                                    columnBase.decimalData[index] = (decimalType)ConvertToDouble(value, (double)columnBase.decimalData[index]);
                                                    found = true;
                                                    break;

                                                case ColumnBase.ColumnType.type_Double:
                                                    columnBase.doubleData[index] = (doubleType)ConvertToDouble(value, (double)columnBase.doubleData[index]);
                                                    found = true;
                                                    break;

                                                case ColumnBase.ColumnType.type_String:
                                                    columnBase.stringData[index] = value != null ? value.ToString() : String.Empty;
                                                    found = true;
                                                    break;
                                            }
                                            // Without refresh, the measure keeps EnabledRows equal
                                            // to LoadedRows and the sorted Index set above.
                                            if (found)
                                            {
                                                if (refresh)
                                                {
                                                    // A grown LoadedRows means a new row was added; its
                                                    // row number is spliced into Index at position
                                                    // enableRowCount and counted as enabled.
                                                    if (loadRowCount != measureSpace.LoadedRows)
                                                    {
                                                        // Shifts loadRowCount - enableRowCount entries one
                                                        // place right; for example with 3 enabled of 5
                                                        // loaded, entries 3 and 4 move to 4 and 5 and the
                                                        // new row goes to 3, giving 4 enabled.
                                                        Array.Copy(measureSpace.Index, enableRowCount, measureSpace.Index, enableRowCount + 1, loadRowCount - enableRowCount);
                                                        measureSpace.Index[enableRowCount] = index;
                                                        measureSpace.EnabledRows = enableRowCount + 1;
                                                    }
                                                    else
                                                    {
                                                        // An existing row was overwritten, so the pre-sort
                                                        // order and enabled count are restored unchanged.
                                                        measureSpace.Index = backupIndex;
                                                        measureSpace.EnabledRows = enableRowCount;
                                                    }

                                                    // Refilters so the engine recomputes its state from
                                                    // the restored or extended Index.
                                                    dataSpace.ApplyFilter();
                                                }
                                                return true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.Unknown2;
                                        return false;
                                    }
                                }
                                else
                                {
                                    dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.ReadOnly;
                                    return false;
                                }
                            }
                            else
                            {
                                dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.NameNotFound;
                                return false;
                            }
                        }
                        else
                        {
                            dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.ParameterError;
                            return false;
                        }
                    }
                    else
                    {
                        dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.TraceError;
                        return false;
                    }
                }
                else
                {
                    dataSpaceValueTrace.ErrorCode |= (int)DataSpaceValueTrace.ErrorEnum.EditableError;
                    return false;
                }
            }
            // Reached when the data space or trace is null, or InsertRow or the type switch did
            // not produce a write; no error flag is set on these paths.
            return false;
        }

        /// <summary>
        /// Converts double, float, int and byte values and DateTime to a double; anything else,
        /// null and strings included, returns defaultValue.
        /// </summary>
        private static double ConvertToDouble(object value, double defaultValue)
        {
            if (value is double)
            {
                return (double)value;
            }
            else if (value is float)
            {
                return (float)value;
            }
            else if (value is int)
            {
                return (int)value;
            }
            else if (value is byte)
            {
                return (byte)value;
            }
            else if (value is DateTime)
            {
                // Inverse of the read in GetValue: the OLE Automation date minus 2, so a written
                // date reads back as the same DateTime.
                return ((DateTime)value).ToOADate() - 2;
            }
            return defaultValue;
        }

        /// <summary>
        /// Turns an ErrorCode bit mask into localized text, one message per set bit, joined by
        /// newlines, looked up in this assembly's resources.
        /// </summary>
        public static String GetErrorDescription(int errorCode, CyraVex.Resources.Text.Languages language)
        {
            StringBuilder builder = new StringBuilder();
            // i walks the powers of two 1, 2, 4, 8 and so on up to Unknown6; i += i doubles it
            // each step.
            for (int i = 1; i < (int)DataSpaceValueTrace.ErrorEnum.Unknown6 * 2; i += i)
            {
                if ((errorCode & i) == i)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append("\n");
                    }
                    // The resource key is "ErrorCode.Save." plus the bit value; for example
                    // errorCode 5 reads the keys ending in 1 and 4.
                    builder.Append(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ErrorCode.Save." + i.ToString(), language));
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the measure for a name, or null when the name is unknown or its index is not
        /// below LoadedMeasures.
        /// </summary>
        public static MeasureSpace GetMeasureSpace(DataSpace dataSpace, string name)
        {
            if (dataSpace != null && !String.IsNullOrEmpty(name))
            {
                int index = dataSpace.ConvertNameToIndex(name);
                if (index != -1 && index < dataSpace.LoadedMeasures)
                {
                    return dataSpace.Measures[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup for dimensions, bounded by LoadedDimensions.
        /// </summary>
        public static DimensionSpace GetDimensionSpace(DataSpace dataSpace, string name)
        {
            if (dataSpace != null && !String.IsNullOrEmpty(name))
            {
                int index = dataSpace.ConvertNameToIndex(name);
                if (index != -1 && index < dataSpace.LoadedDimensions)
                {
                    return dataSpace.Dimensions[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup for columns, bounded by LoadedColumns.
        /// </summary>
        public static ColumnBase GetColumnBase(DataSpace dataSpace, string name)
        {
            if (dataSpace != null && !String.IsNullOrEmpty(name))
            {
                int index = dataSpace.ConvertNameToIndex(name);
                if (index != -1 && index < dataSpace.LoadedColumns)
                {
                    return dataSpace.Columns[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the root dimension of the given one. A loaded dimension is a root when no other
        /// loaded dimension reaches it through FindPath; the given dimension is returned if it is a
        /// root itself, otherwise the first root that reaches it, otherwise itself.
        /// </summary>
        public static DimensionSpace GetDimensionSpaceBase(DimensionSpace dimensionSpace)
        {
            if (dimensionSpace != null)
            {
                List<DimensionSpace> values = new List<DimensionSpace>();
                // Tests every pair of loaded dimensions, so this costs about n squared FindPath
                // calls for n dimensions.
                for (int i = 0; i < dimensionSpace.DataSpace.LoadedDimensions; i++)
                {
                    Boolean checkState = true;
                    for (int j = 0; j < dimensionSpace.DataSpace.LoadedDimensions; j++)
                    {
                        // A FindPath result below LoadedDimensions is treated as a path from
                        // dimension j to dimension i, which disqualifies i as a root.
                        if (i != j && dimensionSpace.DataSpace.Dimensions[j].FindPath(dimensionSpace.DataSpace.Dimensions[i]) < dimensionSpace.DataSpace.LoadedDimensions)
                        {
                            checkState = false;
                            break;
                        }
                    }

                    if (checkState)
                    {
                        // Returns early when the given dimension is found to be a root before the
                        // scan completes.
                        if (dimensionSpace == dimensionSpace.DataSpace.Dimensions[i])
                        {
                            return dimensionSpace;
                        }
                        values.Add(dimensionSpace.DataSpace.Dimensions[i]);
                    }
                }

                // Roots are tried in data space order, so when several reach the dimension the one
                // loaded first wins.
                foreach (DimensionSpace item in values)
                {
                    if (item.FindPath(dimensionSpace) < dimensionSpace.DataSpace.LoadedDimensions)
                    {
                        return item;
                    }
                }
            }
            return dimensionSpace;
        }

        /// <summary>
        /// Returns the dictionary of the named column, or null when it has none or cannot be
        /// resolved.
        /// </summary>
        public static MultiDictionary GetColumnBaseDictionary(DataSpace dataSpace, DataSpaceColumn column)
        {
            if (dataSpace != null && column != null && !String.IsNullOrEmpty(column.Name))
            {
                int index = dataSpace.ConvertNameToIndex(column.Name);
                if (index != -1)
                {
                    return dataSpace.Columns[index].Dictionary;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the data space holds any data: a dimension with more than one loaded row or a
        /// measure with at least one loaded row.
        /// </summary>
        public static Boolean CheckLoaded(DataSpace dataSpace)
        {
            if (dataSpace != null)
            {
                if (dataSpace.Dimensions != null)
                {
                    for (int i = 0; i < dataSpace.LoadedDimensions; i++)
                    {
                        // One loaded row is not enough for a dimension; it needs a second row to
                        // count as loaded.
                        if (dataSpace.Dimensions[i].LoadedRows > 1)
                        {
                            return true;
                        }
                    }
                }

                if (dataSpace.Measures != null)
                {
                    for (int i = 0; i < dataSpace.LoadedMeasures; i++)
                    {
                        // Measures count as soon as a single row is loaded.
                        if (dataSpace.Measures[i].LoadedRows > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the dashboard dimension by name; unknown names give false.
        /// </summary>
        public static Boolean CheckConvertToDimension(DataSpace dataSpace, DataSpaceDimension dimension)
        {
            if (dataSpace != null && dimension != null && !String.IsNullOrEmpty(dimension.Name))
            {
                int index = dataSpace.ConvertNameToIndex(dimension.Name);
                if (index != -1)
                {
                    return CheckConvertToDimension(dataSpace.Dimensions[index]);
                }
            }
            return false;
        }

        /// <summary>
        /// Scans all loaded columns of the dimension's data space; the first column that references
        /// this dimension and has the flag decides.
        /// </summary>
        public static Boolean CheckConvertToDimension(DimensionSpace dimensionSpace)
        {
            if (dimensionSpace != null)
            {
                for (int i = 0; i < dimensionSpace.DataSpace.LoadedColumns; i++)
                {
                    // Passes when a column that refers to this dimension is marked for
                    // conversion to a dimension.
                    if (dimensionSpace.DataSpace.Columns[i].ReferenceSpace == dimensionSpace && (dimensionSpace.DataSpace.Columns[i].Type & ColumnBase.ColumnType.convertToDimension) != 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Serializes the data space scheme into a UTF-8 XML byte array; the writer is flushed and
        /// closed before the buffer is read.
        /// </summary>
        public static byte[] GetDataSpaceSchema(DataSpace dataSpace)
        {
            if (dataSpace != null)
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                dataSpace.SaveScheme(xmlTextWriter);
                xmlTextWriter.Flush();
                xmlTextWriter.Close();
                // MemoryStream.ToArray still returns the written bytes after the stream has been
                // closed along with the writer.
                return memoryStream.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Flattens a selection into the string ids of its leaf objects, walking nested dimensions
        /// depth first; returns null when the selection or its dimension list is missing.
        /// </summary>
        public static List<String> GetSelectionObjects(DataSpace dataSpace, DataSpaceValue.SelectionItem selection)
        {
            if (dataSpace != null && selection != null && selection.Dimensions != null)
            {
                List<String> value = new List<String>();
                for (int j = 0; j < selection.Dimensions.Count; j++)
                {
                    GetSelectionObjects(dataSpace, selection.Dimensions[j], value);
                }
                return value;
            }
            return null;
        }

        /// <summary>
        /// Appends the ids of one dimension item to l; objects with nested dimensions add no id of
        /// their own and only contribute through the recursion below.
        /// </summary>
        private static void GetSelectionObjects(DataSpace dataSpace, DataSpaceValue.DimensionItem selection, List<String> l)
        {
            if (selection != null && !String.IsNullOrEmpty(selection.Name) && selection.Objects != null)
            {
                for (int i = 0; i < selection.Objects.Count; i++)
                {
                    // Only leaf objects add an id, and the dimension is resolved by the item's
                    // name for each of them.
                    if (selection.Objects[i].Dimensions == null || selection.Objects[i].Dimensions.Count == 0)
                    {
                        int index = dataSpace.ConvertNameToIndex(selection.Name);
                        if (index != -1)
                        {
                            DimensionSpace dimensionSpace = dataSpace.Dimensions[index];
                            if (dimensionSpace != null)
                            {
                                // A valid position is turned into the member's IDStr; an
                                // out-of-range position adds nothing, and an empty IdStr adds
                                // nothing either.
                                if (selection.Objects[i].Index != -1)
                                {
                                    if (-1 < selection.Objects[i].Index && selection.Objects[i].Index < dimensionSpace.LoadedRows)
                                    {
                                        l.Add(dimensionSpace.IDStr[selection.Objects[i].Index]);
                                    }
                                }
                                else if (!String.IsNullOrEmpty(selection.Objects[i].IdStr))
                                {
                                    l.Add(selection.Objects[i].IdStr);
                                }
                            }
                        }
                    }

                    // Recursion into nested dimensions runs for every object, so a leaf with an
                    // empty nested list is handled by both parts.
                    if (selection.Objects[i].Dimensions != null)
                    {
                        for (int j = 0; j < selection.Objects[i].Dimensions.Count; j++)
                        {
                            GetSelectionObjects(dataSpace, selection.Objects[i].Dimensions[j], l);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the date a traced member stands for. A "Date" dimension converts its own ID
        /// directly; otherwise the date is taken from the trace entry of a "Date" dimension
        /// connected by FindPath and moved to the start of the month, quarter or year.
        /// </summary>
        public static DateTime GetTraceDateTime(DimensionSpace dimensionSpace, DataSpaceValueTrace dataSpaceValueTrace, DataSpaceValueTrace.TraceInfo traceInfo)
        {
            // The numeric ID of a "Date" member uses the same shift by 2 as GetValue and
            // ConvertToDouble.
            if (dimensionSpace != null && dimensionSpace.GroupIdStr == "Date" && traceInfo != null)
            {
                return DateTime.FromOADate(traceInfo.Id + 2);
            }

            // DateTime.Now is the fallback when no connected "Date" dimension is traced or an
            // argument is missing.
            DateTime value = DateTime.Now;
            if (dimensionSpace != null && dataSpaceValueTrace != null && dataSpaceValueTrace.Trace != null && traceInfo != null)
            {
                for (int i = 0; i < dimensionSpace.DataSpace.LoadedDimensions; i++)
                {
                    DataSpaceValueTrace.TraceInfo traceInfo2;
                    // The first loaded "Date" dimension that has a path to this dimension and an
                    // entry in the trace supplies the date.
                    if (dimensionSpace.DataSpace.Dimensions[i].GroupIdStr == "Date" && dimensionSpace.DataSpace.Dimensions[i].FindPath(dimensionSpace) < dimensionSpace.DataSpace.LoadedDimensions && dataSpaceValueTrace.Trace.TryGetValue(dimensionSpace.DataSpace.Dimensions[i].Name, out traceInfo2))
                    {
                        value = DateTime.FromOADate(traceInfo2.Id + 2);
                        break;
                    }
                }

                switch (dimensionSpace.GroupIdStr)
                {
                    case "Month":
                        value = new DateTime(value.Year, value.Month, 1);
                        break;

                    case "Quarter":
                        // Rounds the month down to the quarter's first month; for example August
                        // (8) gives (8-1)/3*3+1 = 7, so 1 July.
                        value = new DateTime(value.Year, (value.Month - 1) / 3 * 3 + 1, 1);
                        break;

                    case "Year":
                        value = new DateTime(value.Year, 1, 1);
                        break;
                }
            }
            return value;
        }

        /// <summary>
        /// The dashboard's coarse column type returned by GetDataType; it is separate from the
        /// engine's ColumnBase.ColumnType storage types.
        /// </summary>
        public enum ColumnType
        {
            Unknown = -1,
            String = 0,
            Number = 1,
            Date = 2,
        }
    }
}

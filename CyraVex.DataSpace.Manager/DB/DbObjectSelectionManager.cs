/*
 * Builds per-object-selection temporary tables in the database and fills them with object rows for
 * groups, object lists, filters and variable-based conditions, choosing an Oracle or SQL provider
 * subclass from the connection's configured database type. A caller creates an instance through
 * CreateInstance, calls Open to obtain the shared DbCommon, runs the table and insert methods, and
 * finally calls Close. Every table made through CreateTable is recorded in tempList, and Close
 * drops them all before closing the connection. The SQL text itself comes from format templates
 * inherited from DbObjectSelectionManagerQuery, into which table names, dimension ids and id lists
 * are substituted, while group and user ids are bound as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using CyraVex.Client;
using CyraVex.DataEngine;
using CyraVex.Resources;
using CyraVex.Types.Data;
using static CyraVex.Types.Data.ObjectSelection;
using FormulaDescriptor = CyraVex.Types.Data.ObjectSelection.FormulaDescriptor;
using CyraVex.DB.Common;
using CyraVex.Objects;
using CyraVex.Types.Time;
using System.Reflection;

namespace CyraVex.DataSpace.Manager.DB
{
    /// <summary>
    /// Base class for the database-specific managers; every method except CreateInstance and the
    /// Language property needs dbCommon, which is null until Open runs and again after Close.
    /// </summary>
    internal abstract class DbObjectSelectionManager : DbObjectSelectionManagerQuery
    {
        /// <summary>
        /// Language code as set by the caller; it is appended as "_" plus this value when a
        /// variable's attribute mask has the matching bit.
        /// </summary>
        private string language;

        /// <summary>
        /// Single-bit mask for the current language (1, 2 or 4), or 0 when the language is
        /// unrecognised; SufixLanguage tests variable attributes against it.
        /// </summary>
        private int languageId;

        protected CyraVexConnection connection;

        private DbCommon dbCommon;

        /// <summary>
        /// Setting the code also recomputes languageId, so the two fields always match.
        /// </summary>
        public string Language
        {
            get
            {
                return language;
            }
            set
            {
                language = value;

                // Maps the code to an ordinal first; any code other than these three, including
                // null, gives 0.
                switch (language)
                {
                    case "pl":
                        languageId = 1;
                        break;

                    case "de":
                        languageId = 2;
                        break;

                    case "en":
                        languageId = 3;
                        break;

                    default:
                        languageId = 0;
                        break;
                }

                // Turns the ordinal into a bit: "pl" 1 -> 1<<0 = 1, "de" 2 -> 1<<1 = 2, "en" 3 ->
                // 1<<2 = 4; 0 stays 0, so no attribute bit can ever match.
                if (languageId > 0)
                {
                    languageId = 1 << (languageId - 1);
                }
            }
        }

        /// <summary>
        /// Only an Oracle database gets the Oracle subclass; every other configured type falls
        /// through to the SQL subclass.
        /// </summary>
        public static DbObjectSelectionManager CreateInstance(CyraVexConnection connection)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case ConfigurationInfo.DatabaseType.Oracle:
                    return new OracleObjectSelectionManager(connection);
                default:
                    return new SqlObjectSelectionManager(connection);
                    
            }           
        }

        public DbCommon DbCommon
        {
            get { return dbCommon; }
        }
        /// <summary>
        /// Names of tables created by CreateTable during this session; Close drops each one.
        /// </summary>
        protected List<string> tempList = new List<string>();

        /// <summary>
        /// Stores only the connection; no database work happens until Open.
        /// </summary>
        protected DbObjectSelectionManager(CyraVexConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Must run before any query method, because it creates the DbCommon that all commands are
        /// built from.
        /// </summary>
        internal virtual void Open()
        {
            dbCommon = DbFactory.GetInstance(connection);
            dbCommon.Open();
        }

        /// <summary>
        /// Does nothing if Open was never called or Close already ran; otherwise it drops the
        /// recorded tables first, while the connection is still open, then closes it and clears
        /// dbCommon.
        /// </summary>
        internal virtual void Close()
        {
            if (dbCommon != null)
            {
                // DropTable swallows its own errors, so one failed drop does not stop the rest or
                // prevent the close.
                foreach (string table in tempList)
                {
                    DropTable(table);
                }

                dbCommon.Close();
                dbCommon = null;
            }
        }

        /// <summary>
        /// Looks up the dimension id for the group's string id, then loads that dimension's groups
        /// through CyraVexGroup.
        /// </summary>
        internal virtual List<CyraVexGroup> GetGroups(string groupIdStr)
        {
            DbDataReader reader = null;
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand(SelectDimensionIdByGroupIdStr);
                command.Parameters.Add(dbCommon.CreateParameter("idStr", DbType.String, groupIdStr));
                object dimId = command.ExecuteScalar();
                // A missing row gives a null scalar, which becomes -1 as the dimension id passed
                // on.
                return CyraVexGroup.GetGroups(connection, (dimId == null ? -1 : Convert.ToInt32(dimId)));
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }

                if(reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Creates a table from the CreateTemporaryTable template with the given name substituted
        /// in.
        /// </summary>
        internal virtual void CreateTable(string table)
        {
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand(string.Format(CreateTemporaryTable, table));
                command.ExecuteNonQuery();
                // The name is recorded only after the CREATE succeeds, so Close tries to drop only
                // tables that were actually made.
                tempList.Add(table);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Any error from the DROP is caught and ignored, so this can be called on a table that is
        /// already gone.
        /// </summary>
        internal virtual void DropTable(string table)
        {
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand("DROP TABLE " + table);
                command.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates the index defined by the CreateTemporaryTableIndex template on the given table;
        /// errors are swallowed, so a failure leaves the table unindexed but still usable.
        /// </summary>
        internal virtual void CreateTableIndex(string table)
        {
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand(string.Format(CreateTemporaryTableIndex, table));
                command.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes the index defined by the DeleteTemporaryTableIndex template; like
        /// CreateTableIndex it ignores errors.
        /// </summary>
        internal virtual void DeleteTableIndex(string table)
        {
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand(string.Format(DeleteTemporaryTableIndex, table));
                command.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts rows for one group into the table, with the dimension id placed in the SQL text
        /// and the group and current user ids bound as parameters.
        /// </summary>
        internal virtual void AddGroupToTable(string table, int dimensionId, int groupId)
        {
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand(string.Format(InsertGroup, table, dimensionId));
                command.Parameters.Add(dbCommon.CreateParameter("groupId", DbType.Int32, groupId));
                command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));

                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts objects into an upper group, using parentGroupId and groupId as bound parameters
        /// along with the current user id.
        /// </summary>
        internal virtual void AddUpperObjects(string table, int dimensionId, int parentGroupId,
            string objectIdStr, bool objectNegation, string objectFilter, int groupId)
        {
            DbCommand command = null;

            try
            {
                // Template priority: a non-empty filter wins over negation, and negation wins over
                // a plain object id list; objectIdStr is ignored when a filter is given.
                if (!string.IsNullOrEmpty(objectFilter))
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsFilterToUpperGroup, table, dimensionId, objectFilter));
                }
                else if (objectNegation)
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsNegationToUpperGroup, table, dimensionId, objectIdStr));
                }
                else
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsToUpperGroup, table, dimensionId, objectIdStr));
                }

                command.Parameters.Add(dbCommon.CreateParameter("groupId", DbType.Int32, groupId));
                command.Parameters.Add(dbCommon.CreateParameter("parentGroupId", DbType.Int32, parentGroupId));
                command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));

                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Same three-way template choice as AddUpperObjects, but for objects at the group's own
        /// level, so only groupId and the user id are bound.
        /// </summary>
        internal virtual void AddEqualObjects(string table, int dimensionId, int groupId,
            string objectIdStr, bool objectNegation, string objectFilter)
        {
            DbCommand command = null;

            try
            {
                if (!string.IsNullOrEmpty(objectFilter))
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsFilterForGroup, table, dimensionId, objectFilter));
                }
                else if (objectNegation)
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsNegationForGroup, table, dimensionId, objectIdStr));
                }
                else
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsForGroup, table, dimensionId, objectIdStr));
                }

                command.Parameters.Add(dbCommon.CreateParameter("groupId", DbType.Int32, groupId));
                command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));

                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Inserts objects into a lower group below parentObjectIdStr, with the same priority of
        /// filter, then negation, then plain list.
        /// </summary>
        internal virtual void AddBottomObjects(string table, int dimensionId, int groupId,
            string parentObjectIdStr, bool objectNegation, string objectFilter, int parentGroupId)
        {
            DbCommand command = null;

            try
            {
                if (!string.IsNullOrEmpty(objectFilter))
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsFilterToLowerGroup, table, dimensionId, objectFilter));
                }
                else if (objectNegation)
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsNegationToLowerGroup, table, dimensionId, parentObjectIdStr));
                }
                else
                {
                    command = dbCommon.CreateCommand(string.Format(InsertObjectsToLowerGroup, table, dimensionId, parentObjectIdStr));
                }

                command.Parameters.Add(dbCommon.CreateParameter("parentGroupId", DbType.Int32, parentGroupId));
                command.Parameters.Add(dbCommon.CreateParameter("groupId", DbType.Int32, groupId));
                command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));

                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills destTable with upper-level objects derived from rows already in sourceTable; only
        /// parentGroupId and the user id are bound.
        /// </summary>
        internal virtual void AddUpperObjectsFromTable(string sourceTable, string destTable,
            int dimensionId, int groupId, int parentGroupId)
        {
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand(string.Format(InsertUpperObjectFromLowerTable, destTable, dimensionId, sourceTable));
                command.Parameters.Add(dbCommon.CreateParameter("parentGroupId", DbType.Int32, parentGroupId));

                command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));

                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills resultTable with lower-level objects derived from rows already in sourceTable,
        /// binding parentGroupId, groupId and the user id.
        /// </summary>
        internal virtual void AddLowerObjectsFromTable(string sourceTable, string resultTable,
            int dimensionId, int groupId, int parentGroupId)
        {
            DbCommand command = null;

            try
            {
                command = dbCommon.CreateCommand(string.Format(InsertLowerObjectFromUpperTable, resultTable, dimensionId, sourceTable));
                command.Parameters.Add(dbCommon.CreateParameter("parentGroupId", DbType.Int32, parentGroupId));
                command.Parameters.Add(dbCommon.CreateParameter("groupId", DbType.Int32, groupId));

                command.Parameters.Add(dbCommon.CreateParameter("userId", DbType.Int32, connection.UserInfo.Id));

                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns "_" plus the language when the attribute mask shares a bit with languageId; e.g.
        /// language "de" (mask 2) with attribute 3 gives "_de", and with attribute 4 gives "".
        /// </summary>
        private string SufixLanguage(int variableAttrib)
        {
            if ((variableAttrib & languageId) != 0)
            {
                return "_" + language;
            }

            return string.Empty;
        }

        /// <summary>
        /// Picks the list of dates to iterate for a variable filter: the base dates of the first
        /// named direct object that resolves to a dimension-0 space and has such a list, otherwise
        /// the global time table.
        /// </summary>
        private DatePoint[] GetConnectedDataTable(FormulaDescriptor formula, DimensionSpace dimension, DatePoint[] globalTimeTable)
        {
            if (formula.DirectObjects != null)
            {
                CyraVex.DataEngine.DataSpace dataSpace = dimension.DataSpace;

                foreach (string objectGroupName in formula.DirectObjects)
                {
                    if (!string.IsNullOrEmpty(objectGroupName))
                    {
                        int objSpaceIdx = dataSpace.ConvertNameToIndex(objectGroupName);
                        if (objSpaceIdx >= 0)
                        {
                            DimensionSpace objectDim = dataSpace.Dimensions[objSpaceIdx];
                            // Only spaces whose Dimension is 0 are used; names that do not resolve
                            // (index below 0) or other spaces are skipped and the search goes on.
                            if (objectDim != null && objectDim.Dimension == 0)
                            {
                                // Reads the non-public instance field SourceBaseDates of
                                // DimensionSpace by reflection; if the field or its value is
                                // absent, the loop continues to the next name.
                                FieldInfo fieldInfo = typeof(DimensionSpace).GetField("SourceBaseDates", BindingFlags.Instance | BindingFlags.NonPublic);
                                if (fieldInfo != null)
                                {
                                    List<DatePoint> baseDates = fieldInfo.GetValue(objectDim) as List<DatePoint>;
                                    if (baseDates != null)
                                    {
                                        return baseDates.ToArray();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return globalTimeTable;
        }

        /// <summary>
        /// Narrows dimension to rows that meet the formula's variable: it reads the variable's
        /// metadata, creates a new table next to the dimension's current source table, repoints the
        /// dimension at it, and runs one filter insert per distinct date.
        /// </summary>
        public virtual void FilterByVariable(FormulaDescriptor formula, CyraVexGroup executionLevel, DatePoint[] globalTimeTable, DimensionSpace dimension)
        {
            if (formula.VariableGroup == null)
            {
                return;
            }

            DbCommand command = null;
            DbDataReader reader = null;

            try
            {
                command = dbCommon.CreateCommand(GetVariableInfo);
                command.Parameters.Add(dbCommon.CreateParameter("Zmienna", DbType.String, formula.VariableGroup));
                reader = command.ExecuteReader();
                // With no metadata rows nothing is created and the dimension keeps its original
                // table source.
                if (reader.HasRows)
                {
                    DatePoint timePoint = new DatePoint();
                    timePoint.Granularity = Granularity.Day;

                    string languageSufix = string.Empty;
                    Dictionary<int, int> dimensions = new Dictionary<int, int>();

                    while (reader.Read())
                    {
                        // Granularity (column 1) and the language suffix (from the attribute mask
                        // in column 4) are taken from the first row only.
                        if (dimensions.Count == 0)
                        {
                            timePoint.Granularity = (Granularity)reader.GetByte(1);
                            languageSufix = SufixLanguage(reader.GetInt32(4));
                        }

                        // Column 2 maps to column 3 for each row; a repeated key keeps the last
                        // row's value.
                        dimensions[reader.GetInt32(2)] = reader.GetInt32(3);
                    }

                    // The reader is closed here so the same command can run further statements on
                    // the connection.
                    if (reader != null)
                    {
                        reader.Close();
                    }

                    // If the variable is not defined for the execution level's dimension, the
                    // method returns before any table is made.
                    if (!dimensions.ContainsKey(executionLevel.DimensionId))
                    {
                        return;
                    }

                    DatePoint[] variableTimeTable = GetConnectedDataTable(formula, dimension, globalTimeTable);
                    int previousDate = int.MinValue;
                    
                    string resultVersion = null;
                    // Every version is scanned, so when several share the data set name the last
                    // one's version map is used.
                    foreach (VersionDescriptor version in dimension.DataSpace.Versions)
                    {
                        if(version.Name == formula.DataSetName)
                            resultVersion = version.VersionMap;
                    }
                    int versionId = 0;
                    // versionId stays 0 when no version map was found; a map with no matching
                    // DataVersion row gives -1.
                    if (!string.IsNullOrEmpty(resultVersion))
                    {
                        command.CommandText = "SELECT Id FROM dbo.[DataVersion] WHERE IdStr = @Zmienna";
                        command.Parameters.Clear();
                        
                        command.Parameters.Add(dbCommon.CreateParameter("Zmienna", DbType.String, resultVersion));                        
                        object versionIdObj = command.ExecuteScalar();
                        versionId = versionIdObj == null ? -1 : (int)versionIdObj;
                    }

                    string sourceTable = dimension.TableSource;

                    // The filtered table is the source table name with "X" appended, e.g.
                    // "#TempAB…" becomes "#TempAB…X".
                    string filteredTable = sourceTable + "X";

                    CreateTable(filteredTable);
                    // Repointing happens right after creation, so later steps read the filtered
                    // table even when the time table is empty and nothing is inserted.
                    dimension.TableSource = filteredTable;

                    bool tableIndexCreated = false;

                    // One insert per distinct date; only consecutive repeats are skipped, because
                    // each date is compared with the previous one alone.
                    for (int i = 0; i < variableTimeTable.Length; i++)
                    {
                        timePoint.Date = variableTimeTable[i].Date;

                        if (timePoint.Date != previousDate)
                        {
                            // The index is built just before the second distinct date: for dates
                            // [d1, d1, d2], i=0 inserts d1 unindexed, i=1 is skipped, and i=2
                            // creates the index and then inserts d2; a single distinct date never
                            // gets an index.
                            if (i > 0 && !tableIndexCreated)
                            {
                                CreateTableIndex(filteredTable);
                                tableIndexCreated = true;
                            }

                            previousDate = timePoint.Date;
                            // The same command object is reused with new text for each date;
                            // CreateFilterQuery receives the original source table, so every
                            // insert reads from the unfiltered rows.
                            command.CommandText = CreateFilterQuery(formula, versionId, timePoint, dimensions, executionLevel, sourceTable, dimension, languageSufix);
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds a unique name of "#Temp", 32 hex digits of a new GUID without dashes, and the
        /// optional suffix; a leading "#" marks a session-local temporary table in SQL Server.
        /// </summary>
        internal virtual string CreateTemporaryTableName(string suffix)
        {
            StringBuilder sbTableName = new StringBuilder(64);

            sbTableName.Append("#Temp");
            sbTableName.Append(Guid.NewGuid().ToString("N"));

            if(!string.IsNullOrEmpty(suffix))
                sbTableName.Append(suffix);

            return sbTableName.ToString();
        }        
    }
}

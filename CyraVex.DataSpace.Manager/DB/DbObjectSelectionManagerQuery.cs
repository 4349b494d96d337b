/*
 * Holds the SQL Server text for building object selections. Each virtual property returns a
 * statement template. A caller fills the template's {0}, {1} and {2} placeholders with a target
 * table, a dimension number, and an id list, name pattern or source table. CreateFilterQuery
 * assembles a whole batch that picks objects by the values of their facts. Every Insert template
 * writes Id and Rights rows into a table shaped like the one CreateTemporaryTable makes. Each
 * keeps only rows whose Rights have the Read bit set, and uses byte.MaxValue when the user has no
 * rights row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CyraVex.Objects;
using CyraVex.Client;
using static CyraVex.Types.Data.ObjectSelection;
using FormulaDescriptor = CyraVex.Types.Data.ObjectSelection.FormulaDescriptor;
using CyraVex.Types.Time;
using CyraVex.DataEngine;

namespace CyraVex.DataSpace.Manager.DB
{
    /// <summary>
    /// Every template is virtual, so a subclass can replace the text of one statement and inherit
    /// the rest.
    /// </summary>
    abstract internal class DbObjectSelectionManagerQuery
    {
        virtual internal string SelectDimensionIdByGroupIdStr
        {
            get { return "SELECT [DimensionId] FROM [Group] WHERE [IdStr] = @idStr"; }
        }
        virtual internal string CreateTemporaryTable
        {
            // WHERE 0 = 1 matches no row, so SELECT INTO copies only the Id and Rights column
            // shape of ObjectRights0 into a new, empty table named by {0}.
            get { return @"SELECT [or].[ObjectId] [Id], [or].[Rights] [Rights] INTO [dbo].[{0}] FROM [ObjectRights0] [or] WHERE 0 = 1"; }
        }
        virtual internal string CreateTemporaryTableIndex
        {
            // With IGNORE_DUP_KEY = ON, an insert that repeats an existing Id drops that row with
            // a warning instead of failing, so several Insert templates can add overlapping
            // objects to one table; the index name {0}_IDX matches the one
            // DeleteTemporaryTableIndex drops.
            get { return @"CREATE UNIQUE INDEX [{0}_IDX] ON [dbo].[{0}]( [Id] )WITH (IGNORE_DUP_KEY = ON, STATISTICS_NORECOMPUTE  = ON)"; }
        }
        virtual internal string DeleteTemporaryTableIndex
        {
            get { return "DROP INDEX [{0}_IDX] ON [dbo].[{0}]"; }
        }

        #region InsertGroup

        virtual internal string InsertGroup
        {
            get
            {
                // Takes every object of @groupId. The LEFT OUTER JOIN keeps objects that have no
                // rights row for @userId, and ISNULL gives them byte.MaxValue (255), a value with
                // every bit of a byte set, before the Read bit test.
                return @"INSERT INTO [{0}] WITH (TABLOCK) 
SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM 
( SELECT [o].[Id] [Id], ISNULL([or].[Rights], " + byte.MaxValue +
@") [Rights] FROM [Object{1}] [o] LEFT OUTER JOIN [ObjectRights{1}] [or] ON [o].[Id] = [or].[ObjectId] AND [or].[UserId] = @userId
 WHERE [o].[GroupId] = @groupId 
) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsToUpperGroup

        virtual internal string InsertObjectsToUpperGroup
        {
            get
            {
                // Maps the listed child objects (IdStr values in {2}) of @groupId to their parents
                // in @parentGroupId through ObjectRelation; DISTINCT collapses a parent reached
                // from several children, and the Rights tested are the parent's.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT DISTINCT [or].[ParentObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [ObjectRelation{1}] [or] LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ParentObjectId] = [or2].[ObjectId] 
AND [or2].[UserId] = @userId WHERE [or].[GroupId] = @groupId AND [or].[ParentGroupId] = @parentGroupId 
AND [or].[ObjectId] IN ( SELECT [Id] FROM [Object{1}] WHERE [IdStr] IN ({2}) ) ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsNegationToUpperGroup

        virtual internal string InsertObjectsNegationToUpperGroup
        {
            get
            {
                // With NOT IN, parents come from every relation row of @groupId whose child is not
                // listed, so a parent with both listed and unlisted children is still inserted.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT DISTINCT [or].[ParentObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [ObjectRelation{1}] [or] LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ParentObjectId] = [or2].[ObjectId] 
AND [or2].[UserId] = @userId WHERE [or].[GroupId] = @groupId AND [or].[ParentGroupId] = @parentGroupId 
AND [or].[ObjectId] NOT IN ( SELECT [Id] FROM [Object{1}] WHERE [IdStr] IN ({2}) ) ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsFilterToUpperGroup

        virtual internal string InsertObjectsFilterToUpperGroup
        {
            get
            {
                // {2} is placed inside N'...' as a LIKE pattern on the child objects' names, so
                // its wildcards come from the caller's text.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT DISTINCT [or].[ParentObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [ObjectRelation{1}] [or] LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ParentObjectId] = [or2].[ObjectId] 
AND [or2].[UserId] = @userId WHERE [or].[GroupId] = @groupId AND [or].[ParentGroupId] = @parentGroupId
AND [or].[ObjectId] IN ( SELECT [Id] FROM [Object{1}] WHERE [Name] LIKE N'{2}' ) ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsForGroup

        virtual internal string InsertObjectsForGroup
        {
            get
            {
                // Takes the listed objects straight from @groupId; {2} is a SQL list of IdStr
                // values and no relation lookup is made.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT [o].[Id] [Id], ISNULL([or].[Rights], " + byte.MaxValue +
@") [Rights] FROM [Object{1}] [o]
LEFT OUTER JOIN [ObjectRights{1}] [or] ON [o].[Id] = [or].[ObjectId] AND [or].[UserId] = @userId WHERE [o].[GroupId] = @groupId 
AND [o].[IdStr] IN ({2}) ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsNegationForGroup

        virtual internal string InsertObjectsNegationForGroup
        {
            get
            {
                // NOT IN inverts the list: every object of @groupId except the listed IdStr
                // values.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT [o].[Id] [Id], ISNULL([or].[Rights], " + byte.MaxValue +
                @") [Rights] FROM [Object{1}] [o] LEFT OUTER JOIN [ObjectRights{1}] [or] ON [o].[Id] = [or].[ObjectId] AND [or].[UserId] = @userId
 WHERE [o].[GroupId] = @groupId AND [o].[IdStr] NOT IN ({2}) ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsFilterForGroup

        virtual internal string InsertObjectsFilterForGroup
        {
            get
            {
                // Keeps the objects of @groupId whose Name matches the LIKE pattern in {2}.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT [o].[Id] [Id], ISNULL([or].[Rights], " + byte.MaxValue +
@") [Rights] FROM [Object{1}] [o] LEFT OUTER JOIN [ObjectRights{1}] [or] ON [o].[Id] = [or].[ObjectId] AND [or].[UserId] = @userId
 WHERE [o].[GroupId] = @groupId AND [o].[Name] LIKE N'{2}' ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsToLowerGroup

        virtual internal string InsertObjectsToLowerGroup
        {
            get
            {
                // Goes downward: finds the child objects in @groupId whose parent, in
                // @parentGroupId, is one of the listed IdStr values; the Rights tested come from
                // the child, and no DISTINCT is used.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT [or].[ObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [ObjectRelation{1}] [or] LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ObjectId] = [or2].[ObjectId]
 AND [or2].[UserId] = @userId WHERE [or].[ParentGroupId] = @parentGroupId AND [or].[GroupId] = @groupId 
 AND [or].[ParentObjectId] IN( SELECT [Id] FROM [Object{1}] WHERE [IdStr] IN ({2}) ) ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsNegationToLowerGroup

        virtual internal string InsertObjectsNegationToLowerGroup
        {
            get
            {
                // Children of @groupId whose parent is not in the listed IdStr set.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT [or].[ObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [ObjectRelation{1}] [or] LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ObjectId] = [or2].[ObjectId]
 AND [or2].[UserId] = @userId WHERE [or].[ParentGroupId] = @parentGroupId AND [or].[GroupId] = @groupId 
 AND [or].[ParentObjectId] NOT IN( SELECT [Id] FROM [Object{1}] WHERE [IdStr] IN ({2}) ) ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertObjectsFilterToLowerGroup

        virtual internal string InsertObjectsFilterToLowerGroup
        {
            get
            {
                // The parent name match is limited to objects of @parentGroupId, so same-named
                // objects of other groups cannot contribute parents.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT [or].[ObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [ObjectRelation{1}] [or] LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ObjectId] = [or2].[ObjectId]
 AND [or2].[UserId] = @userId WHERE [or].[ParentGroupId] = @parentGroupId AND [or].[GroupId] = @groupId 
 AND [or].[ParentObjectId] IN ( SELECT [Id] FROM [Object{1}] WHERE [GroupId]=@parentGroupId AND [Name] LIKE N'{2}' ) 
 ) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region InsertUpperObjectFromLowerTable

        virtual internal string InsertUpperObjectFromLowerTable
        {
            get
            {
                // {2} names an already filled table of lower objects; each row is joined to its
                // relation rows that point at @parentGroupId and replaced by the parent. OPTION
                // (FORCE ORDER) makes SQL Server join in the written order, starting from that
                // table.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT DISTINCT [or].[ParentObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [{2}] [t] JOIN [ObjectRelation{1}] [or] ON [or].[ObjectId] = [t].[Id] and [or].[ParentGroupId] = @parentGroupId
LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ParentObjectId] = [or2].[ObjectId] AND [or2].[UserId] = @userId ) [q] 
WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0 OPTION (FORCE ORDER)";
            }
        }

        #endregion

        #region InsertLowerObjectFromUpperTable

        virtual internal string InsertLowerObjectFromUpperTable
        {
            get
            {
                // Each parent id in table {2} expands to all its children in @groupId under
                // @parentGroupId.
                return @"INSERT INTO [{0}] WITH (TABLOCK) SELECT [q].[Id] [Id], [q].[Rights] [Rights] FROM
( SELECT [or].[ObjectId] [Id], ISNULL([or2].[Rights], " + byte.MaxValue +
@") [Rights] FROM [ObjectRelation{1}] [or] JOIN [{2}] [t] ON [or].[ParentObjectId] = [t].[Id] 
LEFT OUTER JOIN [ObjectRights{1}] [or2] ON [or].[ObjectId] = [or2].[ObjectId] AND [or2].[UserId] = @userId
WHERE [or].[GroupId] = @groupId AND [or].[ParentGroupId] = @parentGroupId
) [q] WHERE ([q].[Rights] & " + (int)RightsEnum.Read +
@") <> 0";
            }
        }

        #endregion

        #region GetVariableInfo

        virtual internal string GetVariableInfo
        {
            get
            {
                // Returns one row per VariableGroup of the variable whose IdStr is @Zmienna,
                // ordered by DimensionId; IsNull turns a missing GroupId into -1, and a variable
                // with no VariableGroup row yields no rows.
                return @"SELECT v.Id, v.Granularity, vg.DimensionId, IsNull(vg.GroupId, -1), v.AttribLang FROM Variable v, VariableGroup vg WHERE v.IdStr = @Zmienna and v.Id = vg.VariableId
ORDER BY vg.DimensionId";
            }
        }

        #endregion

        internal enum HierarchyEnum
        {
            Equal, Above, Below
        }

        /// <summary>
        /// Checks referenceLevel against the execution group's own Id, then its Childs, then its
        /// IndirectChilds; an id found in none of these, including one from an unrelated group,
        /// gives Above. Example: for Id 4 with child 7, reference 4 gives Equal, 7 gives Below and
        /// 2 gives Above.
        /// </summary>
        internal HierarchyEnum GetHierarchy(CyraVexGroup executionLevel, int referenceLevel)
        {
            if (executionLevel.Id == referenceLevel)
                return HierarchyEnum.Equal;
            foreach (CyraVexGroup i in executionLevel.Childs)
                if (i.Id == referenceLevel)
                    return HierarchyEnum.Below;

            foreach (CyraVexGroup i in executionLevel.IndirectChilds)
                if (i.Id == referenceLevel)
                    return HierarchyEnum.Below;
            return HierarchyEnum.Above;
        }

        /// <summary>
        /// Returns the table that the fact subquery reads. For any granularity but Constant this is
        /// the view [dbo].[V_&lt;VariableGroup&gt;&lt;languageSuffix&gt;], and query is left
        /// unchanged. For Constant it appends a SELECT INTO #resConst and returns that temp table's
        /// name.
        /// </summary>
        private string CreateFactTable(
            FormulaDescriptor formula, 
            DatePoint baseDate, 
            Dictionary<int, int> variableLevels, 
            string languageSuffix,
            StringBuilder query)
        {
            string sourceTable = "[dbo].[V_" + formula.VariableGroup + languageSuffix + "]";

            // jak wystepuja stale to trzeba odfiltrowac poprzednie wartosci
            if (baseDate.Granularity == Granularity.Constant)
            {
                string limNazwy = String.Empty;
                // Builds the partition column list from the dimension keys of variableLevels; keys
                // 1 and 3 give "ObjectId1,ObjectId3".
                foreach (int level in variableLevels.Keys)
                {
                    if (limNazwy.Length > 0)
                        limNazwy += ",";
                    limNazwy += "ObjectId" + level;
                }

                query.AppendLine("SELECT * INTO #resConst FROM (");
                // ROW_NUMBER restarts for each object combination and, ordered by Start DESC,
                // gives the latest start the number 1. The outer locRowCount = 1 filter therefore
                // keeps one row per combination: the newest value starting on or before the
                // cut-off.
                query.Append("SELECT * , ROW_NUMBER() OVER (PARTITION BY ").Append(limNazwy).Append(" ORDER BY ").Append(limNazwy).AppendLine(", Start DESC) As locRowCount");
                query.Append(" FROM ").AppendLine(sourceTable);

                // The cut-off appended next is baseDate.Date, read after this ResolveDate call on
                // the range start; the call's return value is not used here.
                baseDate.ResolveDate(baseDate, formula.DateRange.Start, baseDate.Granularity);
                query.Append(" WHERE DataVersionId = 0 and Start <= ").Append(baseDate.Date);

                query.AppendLine(") res");
                query.AppendLine(" WHERE locRowCount = 1");
                sourceTable = "#resConst";
            }
            
            return sourceTable;
        }

        /// <summary>
        /// Builds one batch: the optional #resConst step, then an INSERT into dimension.TableSource
        /// that joins objects of sourceTable with facts and filters or ranks them by
        /// formula.Predicate, then, for Constant granularity, a DROP TABLE. aggregationLevels
        /// chooses between a plain WHERE and GROUP BY ... HAVING. It starts at the variable's
        /// dimension count, rises to 100 when one object can meet several fact rows, and drops to 1
        /// when the predicate uses no SUM, AVG or COUNT.
        /// </summary>
        internal virtual string CreateFilterQuery(FormulaDescriptor formula, int versionId, DatePoint baseDate, Dictionary<int, int> variableLevels, CyraVexGroup executionLevel, string sourceTable, DimensionSpace dimension, string languageSuffix)
        {
            int aggregationLevels = variableLevels.Count;
            StringBuilder query = new StringBuilder();

            //  ograniczenia na czas
            string dateFilter = null;
            if (baseDate.Granularity != Granularity.Constant)
            {
                DatePoint filterDate = new DatePoint();
                // Resolves the range start against baseDate into a period number; a single period
                // gives " AND Start = n".
                int startPeriod = filterDate.ResolveDate(baseDate, formula.DateRange.Start, baseDate.Granularity);
                dateFilter = " AND Start = " + startPeriod;
                if (!formula.DateRange.Start.Equals(formula.DateRange.Stop))
                {
                    // A range gives BETWEEN start AND stop. An object then meets one fact row per
                    // period, so aggregationLevels 100 forces grouping.
                    dateFilter = " AND Start BETWEEN " + startPeriod + " AND " + filterDate.ResolveDate(baseDate, formula.DateRange.Stop, baseDate.Granularity);
                    aggregationLevels = 100;
                }
            }
            // zasania faktow .. imieniem stalych
            string sourceTable2 = CreateFactTable(formula, baseDate, variableLevels, languageSuffix, query);

            // Remembered so the DISTINCT wrapper further down can be inserted right after the
            // INSERT INTO prefix.
            int insertStart = query.Length;
            query.Append("INSERT INTO [").Append(dimension.TableSource).Append("] WITH (TABLOCK) ");

            // RankValue 0 selects every matching object. A nonzero value keeps TOP |RankValue|, so
            // -5 gives TOP 5, and its sign later sets the sort direction.
            if (formula.RankValue == 0)
                query.Append("SELECT DISTINCT a.Id, a.Rights FROM ");
            else
                query.Append("SELECT TOP ").Append(formula.RankValue > 0 ? formula.RankValue : -formula.RankValue).Append(" a.Id, a.Rights FROM ");


            // do fakty dolaczamy .. definicje zbiorow, ktore maja byc wziete do analizy
            query.Append("(SELECT * FROM ").Append(sourceTable2).Append(" WHERE DataVersionId=").Append(versionId);
            if (dateFilter != null)
                query.Append(dateFilter);

            // ograniczenie na wskazane obiekty
            if (formula.DirectObjects != null)
            {
                CyraVex.DataEngine.DataSpace dspace = dimension.DataSpace;
                // Each named dimension limits the facts to objects already in that dimension's
                // selection table; a name that is empty or unknown (negative index), or whose
                // dimension is null or has Dimension not above 0, adds nothing.
                foreach (string s in formula.DirectObjects)
                {
                    if (!String.IsNullOrEmpty(s))
                    {
                        int ix = dspace.ConvertNameToIndex(s);
                        if (ix >= 0)
                        {
                            DimensionSpace dim = dspace.Dimensions[ix];
                            if (dim != null && dim.Dimension > 0)
                            {
                                query.Append(" AND ObjectId").Append(dim.Dimension).Append(" in (SELECT Id FROM ").Append(dim.TableSource).Append(")");
                            }
                        }
                    }
                }
            }

            // ObjectsOnly uses INNER JOIN, so only objects with matching facts remain. Otherwise
            // RIGHT OUTER keeps every object of sourceTable, with NULL fact columns where no fact
            // exists. {Link} stands in until the hierarchy below decides the linking column.
            query.Append(") v ").Append(formula.SelectionType == SelectionType.ObjectsOnly ? "INNER" : "RIGHT OUTER")
                .Append(" JOIN (SELECT o.*, {Link} as Link FROM [dbo].[").Append(sourceTable).Append("] o"); 
            string link = "o.Id";
            // For Equal the link stays o.Id: selected objects match facts by their own id.
            switch (GetHierarchy(executionLevel, variableLevels[executionLevel.DimensionId]))
            {
                // The variable's group lies above the execution group, so each selected object is
                // mapped through ObjectRelation to its parent in that group, and the parent id is
                // matched to the facts.
                case HierarchyEnum.Above:
                    query.Append(", [dbo].[ObjectRelation").Append(executionLevel.DimensionId).Append("] r  WHERE o.Id = r.ObjectId and r.GroupId=")
                        .Append(executionLevel.Id).Append(" and r.ParentGroupId=").Append(variableLevels[executionLevel.DimensionId]);
                    link = "r.ParentObjectId";
                    break;
                // The variable's group lies below, so each selected object fans out to its
                // children there. Several fact rows then meet one object, and aggregationLevels
                // 100 forces grouping.
                case HierarchyEnum.Below:
                    query.Append(", [dbo].[ObjectRelation").Append(executionLevel.DimensionId).Append("] r  WHERE o.Id = r.ParentObjectId and r.ParentGroupId=")
                        .Append(executionLevel.Id).Append(" and r.GroupId=").Append(variableLevels[executionLevel.DimensionId]);
                    link = "r.ObjectId";
                    aggregationLevels = 100;
                    break;
            }
            // Facts join on the execution dimension's ObjectId column, e.g. ObjectId2 for
            // DimensionId 2.
            query.Append(") a ON a.Link = v.ObjectId").Append(executionLevel.DimensionId);
            query.Replace("{Link}", link);

            if (!String.IsNullOrEmpty(formula.Predicate))
            {
                // A predicate containing none of SUM(, AVG( or COUNT(, in any letter case, is
                // treated as row-level; aggregationLevels 1 sends it to WHERE.
                if (formula.Predicate.IndexOf("SUM(", StringComparison.OrdinalIgnoreCase) < 0
                    && formula.Predicate.IndexOf("AVG(", StringComparison.OrdinalIgnoreCase) < 0
                    && formula.Predicate.IndexOf("COUNT(", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    aggregationLevels = 1;
                }
                if (formula.RankValue == 0)
                {
                    // Without ranking, a row-level predicate becomes WHERE and an aggregate one
                    // becomes HAVING, grouped over a.Id and a.Rights, the same columns the SELECT
                    // returns.
                    if (aggregationLevels == 1)
                        query.Append(" WHERE ").Append(formula.Predicate);
                    else
                        query.Append(" GROUP BY a.Id, a.Rights HAVING ").Append(formula.Predicate);
                }
                else
                {
                    // With ranking, the predicate is the sort key: a positive RankValue sorts DESC
                    // and a negative one ASC; grouping is added only when aggregationLevels
                    // exceeds 1.
                    if (aggregationLevels > 1)
                        query.Append(" GROUP BY a.Id, a.Rights ");
                    query.Append(" ORDER BY ").Append(formula.Predicate).Append(formula.RankValue > 0 ? " DESC" : " ASC");
                    // Ungrouped rows from a variable spanning several dimensions can repeat an
                    // object, so the ranked SELECT is wrapped in SELECT DISTINCT ... ) o.
                    if (aggregationLevels == 1 && variableLevels.Count > 1)
                    {
                        // The offset 30 is the length of "INSERT INTO [" (13) plus "] WITH
                        // (TABLOCK) " (17), so the wrapper lands just before SELECT TOP.
                        query.Insert(insertStart + 30 + dimension.TableSource.Length, "SELECT DISTINCT Id, Rights FROM (");
                        query.Append(") o");
                    }
                }
            }

            // dateFilter stays null only for Constant granularity, which is exactly when
            // CreateFactTable made #resConst, so that temp table is dropped at the end of the same
            // batch.
            if (dateFilter == null)
                query.AppendLine().Append("DROP TABLE ").Append(sourceTable2);
            return query.ToString();
        }
    }

}

/*
 * Fills database tables with the dimension members a data space should load, given a time
 * selection and an object selection. Load opens a DbObjectSelectionManager and keeps only the
 * dimensions that no other dimension reaches. It reorders them so that a dimension whose formula
 * filters refer to another dimension comes after it. Date dimensions then get their date points;
 * every other dimension gets a base table from its own group, and the tables of the dimensions it
 * references are derived from that base table. The open manager stays in DBManager, and Load
 * returns its DbCommon; Release closes it, so Release belongs after that result is used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CyraVex.Types.Data;
using CyraVex.Client;
using CyraVex.DataEngine;
using CyraVex.DataSpace.Manager.DB;
using CyraVex.Objects;
using CyraVex.Types.Time;

namespace CyraVex.DataSpace.Manager
{
    public class ObjectSelectionManager : BusinessObject
    {
        /// <summary>
        /// Created and opened by Load and left open until Release; it is null before the first Load
        /// and after Release.
        /// </summary>
        internal DbObjectSelectionManager DBManager;
        private string language;

        /// <summary>
        /// Handed to the database manager before it is opened, so a change takes effect on the next
        /// Load.
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        public ObjectSelectionManager(CyraVexClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Indexes the groups by IdStr; when two groups share an IdStr, the later one wins because
        /// the indexer overwrites.
        /// </summary>
        private Dictionary<string, CyraVexGroup> ToGroupDictionary(List<CyraVexGroup> l)
        {
            Dictionary<string, CyraVexGroup> d = new Dictionary<string, CyraVexGroup>();
            foreach (CyraVexGroup g in l)
                d[g.IdStr] = g;
            return d;
        }

        /// <summary>
        /// Turns a wildcard filter into LIKE pattern syntax. Literal [, _ and % are bracketed
        /// first, and only then does ? become _ and * become %, so the wildcards inserted last are
        /// not themselves escaped. For example, "A_b*" becomes "A[_]b%". A null or empty filter
        /// returns null.
        /// </summary>
        private string GetFilterString(ObjectSelection.GroupSelection groupSelection)
        {
            if (!String.IsNullOrEmpty(groupSelection.ObjectFilter))
            {
                return groupSelection.ObjectFilter.Replace("[", "[[]").Replace("_", "[_]").Replace("%", "[%]").Replace("?", "_").Replace("*", "%");
            }
            return null;
        }

        /// <summary>
        /// Builds a comma-separated list of N'...' literals with embedded single quotes doubled;
        /// for example, ["a", "b'c"] gives N'a',N'b''c', and an empty list gives an empty string.
        /// </summary>
        private string GetObjectString(ObjectSelection.GroupSelection groupSelection)
        {
            StringBuilder sb = new StringBuilder();
            // Becomes true once an item is written, so a comma goes before every item except the
            // first.
            bool first = false;
            foreach (string s in groupSelection.Objects)
            {
                if (first)
                {
                    sb.Append(",");
                }
                else
                {
                    first = true;
                }
                sb.Append("N'").Append(s.Replace("'", "''")).Append("'");
            }
            return sb.ToString();
        }

        /// <summary>
        /// When the dimension's group is in the dictionary, copies its Dimension and GroupID from
        /// the group and clears TableSource so that a new table is created later. It repeats this
        /// for every loaded column that references another DimensionSpace. When the group is
        /// absent, it returns null without touching the dimension or its children.
        /// </summary>
        private CyraVexGroup InitDimensions(DimensionSpace dimensionSpace, Dictionary<string, CyraVexGroup> dictionary)
        {
            CyraVexGroup group;
            if (dictionary.TryGetValue(dimensionSpace.GroupIdStr, out group))
            {
                dimensionSpace.TableSource = null;
                dimensionSpace.Dimension = group.DimensionId;
                dimensionSpace.GroupID = group.Id;
                for (int i = 0; i < dimensionSpace.LoadedColumns; i++)
                {
                    DimensionSpace child = dimensionSpace.Columns[i].ReferenceSpace as DimensionSpace;
                    if (child != null)
                    {
                        InitDimensions(child, dictionary);
                    }
                }
            }
            return group;
        }

        /// <summary>
        /// Fills the dimension's table at the execution level, which is the selection's
        /// ExecutionLevel group or, when that is empty, the dimension's own group.
        /// </summary>
        private void ExecuteDimension(DimensionSpace dimensionSpace, Dictionary<string, CyraVexGroup> dictionary, ObjectSelection.DimensionSelection dimensionSelection, DatePoint[] globalTimeTable, DbObjectSelectionManager sql)
        {
            string execGroupIdStr = String.IsNullOrEmpty(dimensionSelection.ExecutionLevel) ? dimensionSpace.GroupIdStr : dimensionSelection.ExecutionLevel;
            // The indexer throws KeyNotFoundException when the execution-level group is not among
            // the groups fetched for this dimension.
            CyraVexGroup group = dictionary[execGroupIdStr];
            bool empty = true;

            // Only selections whose group is known and that name objects or a filter contribute.
            // Each adds members through the relation between its group and the execution group; a
            // relation other than Equal, Below or Above adds nothing.
            foreach (ObjectSelection.GroupSelection groupSelection in dimensionSelection.Groups)
            {
                CyraVexGroup selGroup;
                if (dictionary.TryGetValue(groupSelection.IdStr, out selGroup))
                {
                    if (groupSelection.Objects.Count > 0 || !String.IsNullOrEmpty(groupSelection.ObjectFilter))
                    {
                        // The table index is created only from the second contributing selection
                        // onward, and it is dropped again after the loop.
                        if (!empty)
                        {
                            sql.CreateTableIndex(dimensionSpace.TableSource);
                        }
                        empty = false;
                        string objectString = GetObjectString(groupSelection);
                        string filterString = GetFilterString(groupSelection);
                        DbObjectSelectionManagerQuery.HierarchyEnum h = sql.GetHierarchy(selGroup, group.Id);
                        switch (h)
                        {
                            case DbObjectSelectionManagerQuery.HierarchyEnum.Equal:
                                sql.AddEqualObjects(dimensionSpace.TableSource, group.DimensionId, group.Id, objectString, groupSelection.Negative, filterString);
                                break;
                            case DbObjectSelectionManagerQuery.HierarchyEnum.Below:
                                sql.AddBottomObjects(dimensionSpace.TableSource, group.DimensionId, group.Id, objectString, groupSelection.Negative, filterString, selGroup.Id);
                                break;
                            case DbObjectSelectionManagerQuery.HierarchyEnum.Above:
                                sql.AddUpperObjects(dimensionSpace.TableSource, group.DimensionId, group.Id, objectString, groupSelection.Negative, filterString, selGroup.Id);
                                break;
                        }
                    }
                }
            }
            // With no contributing selection, the whole execution group is added, so an empty
            // selection means all members rather than none.
            if (empty)
            {
                sql.AddGroupToTable(dimensionSpace.TableSource, group.DimensionId, group.Id);
            }
            else
            {
                sql.DeleteTableIndex(dimensionSpace.TableSource);
            }
            // Formula filters run after membership is set, and each one uses the global time
            // table.
            foreach (ObjectSelection.FormulaDescriptor descriptor in dimensionSelection.Groups.Formula)
            {
                sql.FilterByVariable(descriptor, group, globalTimeTable, dimensionSpace);
            }

            // execution group level conversion 
            if (execGroupIdStr != dimensionSpace.GroupIdStr)
            {
                // Maps the members into a new table named by appending "Y" to the old name and
                // switches TableSource to it. Above copies upper objects and Below copies lower
                // objects from the old table.
                string t = dimensionSpace.TableSource;
                dimensionSpace.TableSource = t + "Y";
                sql.CreateTable(dimensionSpace.TableSource);
                DbObjectSelectionManagerQuery.HierarchyEnum h = sql.GetHierarchy(group, dimensionSpace.GroupID);
                if (h == DbObjectSelectionManagerQuery.HierarchyEnum.Above)
                {
                    sql.AddUpperObjectsFromTable(t, dimensionSpace.TableSource, group.DimensionId, dimensionSpace.GroupID, group.Id);
                }
                else if (h == DbObjectSelectionManagerQuery.HierarchyEnum.Below)
                {
                    sql.AddLowerObjectsFromTable(t, dimensionSpace.TableSource, group.DimensionId, dimensionSpace.GroupID, group.Id);
                }
            }
        }

        /// <summary>
        /// Fetches the groups related to the dimension's group, initialises the dimension tree from
        /// them and fills the base table. Nothing happens when the list is null or lacks the
        /// dimension's own group.
        /// </summary>
        private void LoadBaseHierarchy(DimensionSpace dimensionSpace, DatePoint[] globalTimeTable, ObjectSelection objectSelection, DbObjectSelectionManager sql)
        {
            List<CyraVexGroup> l = sql.GetGroups(dimensionSpace.GroupIdStr);
            if (l != null)
            {
                Dictionary<string, CyraVexGroup> dictionary = ToGroupDictionary(l);
                CyraVexGroup group = InitDimensions(dimensionSpace, dictionary);
                if (group != null)
                {
                    // InitDimensions has just cleared TableSource whenever it returned a group, so
                    // a new temporary table named after the dimension is created here.
                    if (dimensionSpace.TableSource == null)
                    {
                        dimensionSpace.TableSource = sql.CreateTemporaryTableName(dimensionSpace.Name);
                        sql.CreateTable(dimensionSpace.TableSource);
                    }
                    ObjectSelection.DimensionSelection dimensionSelection = null;
                    if (objectSelection != null)
                    {
                        // search by dimension
                        dimensionSelection = objectSelection.Dimensions[dimensionSpace.Name] ?? objectSelection.Dimensions[String.Empty];
                    }
                    // With no selection under this dimension's name and no unnamed one, the
                    // dimension's entire group goes into the table.
                    if (dimensionSelection == null)
                    {
                        sql.AddGroupToTable(dimensionSpace.TableSource, dimensionSpace.Dimension, dimensionSpace.GroupID);
                    }
                    else
                    {
                        ExecuteDimension(dimensionSpace, dictionary, dimensionSelection, globalTimeTable, sql);
                    }
                }
            }
        }

        /// <summary>
        /// Fills each referenced child dimension's table with the upper objects of the members
        /// already in the parent's table, then recurses into the child. The parent's table
        /// therefore has to be filled first, which is why Load calls this right after
        /// LoadBaseHierarchy. A child that already has a table gets an index instead of a new
        /// table.
        /// </summary>
        private void LoadUpperHierarchy(DimensionSpace dimensionSpace, DbObjectSelectionManager sql)
        {
            for (int i = 0; i < dimensionSpace.LoadedColumns; i++)
            {
                DimensionSpace child = dimensionSpace.Columns[i].ReferenceSpace as DimensionSpace;
                if (child != null)
                {
                    if (child.TableSource == null)
                    {
                        child.TableSource = sql.CreateTemporaryTableName(child.Name);
                        sql.CreateTable(child.TableSource);
                    }
                    else
                    {
                        sql.CreateTableIndex(child.TableSource);
                    }
                    sql.AddUpperObjectsFromTable(dimensionSpace.TableSource, child.TableSource, dimensionSpace.Dimension, dimensionSpace.GroupID, child.GroupID);
                    LoadUpperHierarchy(child, sql);
                }
            }
        }

        /// <summary>
        /// Depth-first search by Name through the dimension and every loaded column that references
        /// another DimensionSpace.
        /// </summary>
        private bool FindDimension(DimensionSpace dimension, string directDim)
        {
            if (dimension.Name == directDim)
            {
                // found
                return true;
            }
            for (int i = 0; i < dimension.LoadedColumns; i++)
            {
                DimensionSpace child = dimension.Columns[i].ReferenceSpace as DimensionSpace;
                if (child != null)
                {
                    if (FindDimension(child, directDim))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Entry [i*N+j] of m is set to 1 when a formula of dimension i names a direct object found
        /// in dimension j's tree; the matrix then drives a reordering that places each dimension
        /// after the ones it depends on.
        /// </summary>
        private void PrepareOrder(List<DimensionSpace> dimensionOrder, ObjectSelection objectSelection)
        {
            // the upper and lower sister cell dependency could lead to loading problem
            // we need to adjust the loading order to avoid the trouble
            // build dependency matrix
            int N = dimensionOrder.Count;
            List<string> dimNames = new List<string>();
            foreach (DimensionSpace dim in dimensionOrder)
            {
                dimNames.Add(dim.Name);
            }
            // bit 7 set indicates that the cell has been processed
            // bit 0 .. 6 set indicates the value of dependency
            byte[] m = new byte[N * N];

            // build dependency
            foreach (ObjectSelection.DimensionSelection currentDimension in objectSelection.Dimensions)
            {
                // A selection whose name is not among the ordered dimensions gives IndexOf -1, so
                // row becomes -N and the selection is skipped.
                int row = dimNames.IndexOf(currentDimension.Name) * N;
                if (currentDimension.Groups.Formula != null && row >= 0)
                {
                    foreach (ObjectSelection.FormulaDescriptor descriptor in currentDimension.Groups.Formula)
                    {
                        if (descriptor.DirectObjects != null && descriptor.DirectObjects.Count > 0)
                        {
                            foreach (string directDim in descriptor.DirectObjects)
                            {
                                if (!String.IsNullOrEmpty(directDim))
                                {
                                    for (int j = 0; j < dimensionOrder.Count; j++)
                                    {
                                        // Only the first dimension whose tree contains the name is
                                        // marked.
                                        if (FindDimension(dimensionOrder[j], directDim))
                                        {
                                            m[row + j] = 1;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // get new loading order
            DimensionSpace[] newOrder = new DimensionSpace[N];
            // Each pass picks the unpicked row with the fewest remaining dependencies, with ties
            // going to the lowest index. Picked rows carry 128 on the diagonal, so their sum is
            // never below the starting minimum of 128. Example: for A, B and C where A depends on
            // C, the sums are 1, 0, 0 and B is picked, then C, then A.
            for (int i = 0; i < N; i++)
            {
                // find smallest independent dimesion row's index
                int index = 0;
                int minSum = 128;
                for (int j = 0; j < N; j++)
                {
                    int sum = 0;
                    for (int y = 0; y < N; y++)
                    {
                        sum += m[j * N + y];
                    }
                    if (sum < minSum)
                    {
                        index = j;
                        if ((minSum = sum) == 0)
                        {
                            break;
                        }
                    }
                }
                newOrder[i] = dimensionOrder[index];
                // Marks the row as picked. The loop then reduces column index in every row to bit
                // 7, which removes dependencies on the chosen dimension but keeps that 128 mark.
                m[index * N + index] = 128;
                for (int j = 0; j < N; j++)
                {
                    m[index] &= 128;
                    index += N;
                }
            }
            dimensionOrder.Clear();
            dimensionOrder.AddRange(newOrder);
        }

        /// <summary>
        /// A missing time selection defaults to one set up by SetDimensionSelectionWithDefaults for
        /// the unnamed dimension; a missing object selection defaults to an empty one.
        /// </summary>
        public CyraVex.DB.Common.DbCommon Load(CyraVex.DataEngine.DataSpace dataSpace, TimeSelection timeSelection, ObjectSelection objectSelection)
        {
            if (timeSelection == null)
            {
                timeSelection = new TimeSelection();
                timeSelection.SetDimensionSelectionWithDefaults(String.Empty);
            }
            if (objectSelection == null)
            {
                objectSelection = new ObjectSelection();
            }

            // load dimension datasource
            DBManager = DbObjectSelectionManager.CreateInstance(CyraVexClient.Connection);
            DBManager.Language = language;
            DBManager.Open();

            // find independent dimensions as sql traverse dimension order
            List<DimensionSpace> dimensionOrder = new List<DimensionSpace>();

            // Dimension i is kept only when no other dimension's FindPath to it returns a value
            // below LoadedDimensions.
            for (int i = 0; i < dataSpace.LoadedDimensions; i++)
            {
                bool independent = true;
                for (int j = 0; j < dataSpace.LoadedDimensions; j++)
                {
                    if (i != j && dataSpace.Dimensions[j].FindPath(dataSpace.Dimensions[i]) < dataSpace.LoadedDimensions)
                    {
                        independent = false;
                        break;
                    }
                }
                if (independent)
                {
                    dimensionOrder.Add(dataSpace.Dimensions[i]);
                }
            }

            // dependency matrix
            PrepareOrder(dimensionOrder, objectSelection);

            DatePoint[] globalTimeTable = null;
            // An unnamed selection wins wherever it appears; otherwise the last one named
            // "Default" is used, and with neither the table holds only DatePoint.Now().
            foreach (TimeSelection.DimensionSelection dimensionSelection in timeSelection.Dimensions)
            {
                if (dimensionSelection.Name == String.Empty)
                {
                    globalTimeTable = dimensionSelection.ToArray();
                    break;
                }
                else if (dimensionSelection.Name == "Default")
                {
                    globalTimeTable = dimensionSelection.ToArray();
                }
            }
            if (globalTimeTable == null)
            {
                globalTimeTable = new DatePoint[] { DatePoint.Now() };
            }

            for (int i = 0; i < dimensionOrder.Count; i++)
            {
                DimensionSpace dimensionSpace = dimensionOrder[i];

                // Dimensions without a group id are skipped. The "Date" group takes date points
                // from the selection with its name or the unnamed one, defaulting to now; every
                // other group gets its base table and then its referenced tables.
                if (!String.IsNullOrEmpty(dimensionSpace.GroupIdStr))
                {
                    if (dimensionSpace.GroupIdStr == "Date")
                    {
                        DatePoint[] timeTable = null;
                        if (timeSelection != null)
                        {
                            // search dimension name / default
                            TimeSelection.DimensionSelection dimensionSelection = timeSelection.Dimensions[dimensionSpace.Name] ?? timeSelection.Dimensions[String.Empty];
                            if (dimensionSelection != null)
                            {
                                timeTable = dimensionSelection.ToArray();
                            }
                        }
                        if (timeTable == null)
                        {
                            // set to today as default
                            timeTable = new DatePoint[] { DatePoint.Now() };
                        }
                        dimensionSpace.AddDatePoints(timeTable);
                    }
                    else
                    {
                        LoadBaseHierarchy(dimensionSpace, globalTimeTable, objectSelection, DBManager);
                        LoadUpperHierarchy(dimensionSpace, DBManager);
                    }
                }
            }

            // finally create indexes for server sort dimensions
            for (int i = 0; i < dataSpace.LoadedDimensions; i++)
            {
                // Covers all loaded dimensions, not only the ordered ones, and indexes any
                // server-sorted dimension that has a table.
                DimensionSpace dimension = dataSpace.Dimensions[i];
                if (dimension.ServerSort == ColumnSpace.ServerSortEnum.SortOnServer && dimension.TableSource != null)
                {
                    DBManager.CreateTableIndex(dimension.TableSource);
                }
            }
            return DBManager.DbCommon;
        }

        /// <summary>
        /// A second call, or one made before Load, only sets the field to null again.
        /// </summary>
        public void Release()
        {
            if (DBManager != null)
            {
                DBManager.Close();
            }
            DBManager = null;
        }
    }
}

/*
 * Implements the Oracle side of the data-space manager, holding one OracleConnection and one
 * shared OracleCommand that CreateCommand sets up and that every other method reuses by
 * overwriting its CommandText, so CreateCommand must run first. Metadata readers load groups,
 * relations, objects, hierarchies, dictionaries and variable definitions, and GetValuesForColumns
 * runs a SELECT assembled by BuildQueryByEquation from a measure's dimensions and a variable's
 * group relations. Writes follow a fixed order: GetSchemeForBulk reads the fact table's columns,
 * CreateTableForBulk makes an empty work table and renames the DataTable to it, BulkCopy fills it,
 * and InsertData merges it into the fact table. Progress and server messages go to OperationError
 * only when the matching operationFilter flag is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using Oracle.DataAccess.Client;
using System.Data;

using CyraVex.Types.Data;
using CyraVex.Types.Time;

namespace CyraVex.DataEngine
{
    internal class DataSpaceOracle : DataSpaceDBManager
	{
        /// <summary>
        /// Set by CreateCommand and kept so Finalizer can detach the InfoMessage handler; it is
        /// null when the connection passed in is not an OracleConnection.
        /// </summary>
        private OracleConnection connection = null;
        /// <summary>
        /// Single command shared by all queries, so a reader returned by one method reflects a
        /// CommandText that the next call will overwrite.
        /// </summary>
        private OracleCommand command = null;

		/// <summary>
		/// Turns a base date plus a variable's start or stop description and granularity into the
		/// integer compared with StartORA.
		/// </summary>
		private DatePoint temporalDate = new DatePoint();

		/// <summary>
		/// Indexed by (int)column.Variable.Aggregate, so the order must match that enum. Entries
		/// leave their parenthesis open; BuildQueryByEquation closes it after the expression, e.g.
		/// "Count(DISTINCT " becomes "(Count(DISTINCT v.Qty))".
		/// </summary>
		private static string[] AggregateFunctions =
		{
			"Sum(",
			"Avg(",
			"Count(",
			"Count(DISTINCT ",
			"Min(",
			"Max(",
			"StDev(",
			"StDevP(",
			"Var(",
			"VarP("
		};


		internal DataSpaceOracle(DataSpace dataSpace)
			: base(dataSpace)
		{
		}

		protected override DbDataReader GetRelations()
		{
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Get relations", null);
            // Each row pairs a group with its parent group.
            command.CommandText = "SELECT GroupId, ParentGroupId FROM GroupRelation";
			return command.ExecuteReader();
		}

		protected override DbDataReader GetGroups()
		{
			command.CommandText = "SELECT DimensionId, Id, IdStr FROM GroupORA";
			return command.ExecuteReader();
		}

		/// <summary>
		/// listOfIdStr is inserted verbatim inside IN (...), so the caller must pass it already
		/// formatted as an SQL list; for dimension 3 and group 7 the text is "SELECT Id FROM
		/// Object3 WHERE GroupId=7 AND IdStr in (...)".
		/// </summary>
		protected override DbDataReader GetObjects(int dimension, int groupId, string listOfIdStr)
        {
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Get objects", null);
			command.CommandText =
				"SELECT Id FROM Object" + dimension.ToString() + " WHERE " +
				"GroupId=" + groupId.ToString() + " AND IdStr in (" + listOfIdStr + ")";

			return command.ExecuteReader();
		}

		/// <summary>
		/// Builds a separate prepared command rather than using the shared one, so its text is not
		/// overwritten by other calls; the caller sets :Zmienna to a variable's IdStr before each
		/// execution. One row is returned per variable dimension, ordered by DimensionId, with NVL
		/// turning a missing GroupId into -1.
		/// </summary>
		protected override DbCommand PrepareVariableQuery()
		{
			DbCommand cmd = connection.CreateCommand();
			cmd.CommandText =
				"SELECT v.Id, v.Granularity, vg.DimensionId, NVL(vg.GroupId, -1), v.AttribLang " +
				"FROM Variable v, VariableGroup vg WHERE v.IdStr = :Zmienna and v.Id=vg.VariableId " +
				"ORDER BY vg.DimensionId";

			DbParameter prm = cmd.CreateParameter();
			prm.ParameterName = ":Zmienna";
			prm.DbType = System.Data.DbType.StringFixedLength;
			prm.Size = 128;
			cmd.Parameters.Add(prm);
			cmd.Prepare();
			return cmd;
		}

		/// <summary>
		/// Must run before any other method here. The timeout is 1200 seconds, and the
		/// server-message handler is attached only when DataBaseError messages are requested and
		/// the connection is an Oracle one.
		/// </summary>
		protected override void CreateCommand(DbConnection connection, bool forLoad)
		{
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Create command", null);
            this.connection = connection as OracleConnection;
            if ((operationFilter & OperationStatus.DataBaseError) != 0 && this.connection != null)
                this.connection.InfoMessage += connection_InfoMessage;
            command = connection.CreateCommand() as OracleCommand;
            command.CommandTimeout = 1200;
            command.FetchSize = 8000000;
		}

        /// <summary>
        /// Raises OperationError once per entry in e.Errors, each time passing the whole message
        /// and the event arguments rather than the single entry.
        /// </summary>
        void connection_InfoMessage(object sender, OracleInfoMessageEventArgs e)
        {
            if (OperationError != null)
            {
                foreach (OracleError eol in (System.Collections.ArrayList)e.Errors)
                    OperationError(this, OperationStatus.DataBaseError, e.Message, e);
            }
        }

		/// <summary>
		/// Two query forms. If tableName already carries its own " WHERE GroupId=" filter, it is
		/// read directly as the object source and every row gets the constant 3 as its rights
		/// value; otherwise tableName is a rights table joined to Object&lt;dimension&gt; on Id,
		/// e.g. dimension 2 gives "... FROM Rights a, Object2 o WHERE a.Id=o.Id".
		/// </summary>
		protected override DbDataReader GetDimension(string tableName, int dimension)
		{
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Get dimension", null);
            if (tableName.Contains(" WHERE GroupId="))
                command.CommandText = "SELECT Id, IdStr, Name, 3 FROM " + tableName; 
            else
                command.CommandText = "SELECT o.Id, o.IdStr, o.Name, a.Rights FROM " + tableName + " a, Object" + dimension.ToString() + " o WHERE a.Id=o.Id";
			return command.ExecuteReader(CommandBehavior.SingleResult);
		}

		protected override DbDataReader GetHierarchy(int dimension, int slaveGroup, int masterGroup)
        {
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Geting hierarchy for " + masterGroup.ToString() + 
                    " and " + slaveGroup.ToString(), null);
            // Returns links from objects of slaveGroup to their parent objects in masterGroup for
            // that dimension.
            command.CommandText = "SELECT ObjectId, ParentObjectId FROM ObjectRelation" + dimension.ToString() + 
                " where GroupId=" + slaveGroup.ToString() + " AND ParentGroupId=" + masterGroup.ToString();
			return command.ExecuteReader();
		}

		protected override DbDataReader GetParentChildHierarchy(DimensionSpace dimension, string relationName)
		{
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Geting parent-child hierarchy " + relationName, null);
            // Level-0 rows are left out, and rows come grouped by child in ascending LevelORA
            // order.
            command.CommandText = "SELECT ChildId, ParentId FROM PC_" + relationName +
				" WHERE LevelORA > 0 ORDER BY ChildId,LevelORA ASC";
			return command.ExecuteReader();
		}

		/// <summary>
		/// Returns null instead of throwing when the query fails for any reason, so callers must
		/// handle a missing reader.
		/// </summary>
		protected override DbDataReader GetParentChildFromDB()
		{
			try
			{
				command.CommandText =
					"SELECT p.IdStr, p.GroupId, g.DimensionId " +
					"FROM ParentChild p, GroupORA g WHERE p.GroupId=g.Id";
				return command.ExecuteReader();
			}
			catch
			{
				return null;
			}
		}

        protected override DbDataReader GetValuesForColumns(MeasureDescriptor measure, List<ColumnBase> columnList, DatePoint baseDate)
        {
            StringBuilder queryBuilder = BuildQueryByEquation(measure, columnList, baseDate);
            command.CommandText = queryBuilder.ToString();
            return command.ExecuteReader(CommandBehavior.SingleResult);
        }

      
        /// <summary>
        /// Gathers every bracketed name in the condition, brackets kept, each only once thanks to
        /// the dictionary, as a list that starts with a comma: "[A]&gt;0 AND [B]&lt;[A]" gives
        /// ",[A],[B]". Scanning stops at a "[" that has no closing "]".
        /// </summary>
        static string CollectConditionFields(string conditionExpression)
        {
            Dictionary<string, int> fields = new Dictionary<string, int>();
            for(int p=0, e=0; (p= conditionExpression.IndexOf("[", p))>=0; p=e)
            {
                e = conditionExpression.IndexOf("]", p);
                if (e <= 0)
                    break;
                string fn = conditionExpression.Substring(p, e - p + 1);
                fields[fn] = 0;
            }
            string fieldList = string.Empty;
            foreach (string field in fields.Keys)
                fieldList += "," + field;
            return fieldList;
        }

        /// <summary>
        /// Returns a bracketed derived table that replaces the view for anonymous-granularity
        /// variables. An inner SELECT numbers each key's rows by StartORA descending among rows at
        /// or before baseDate, and the outer SELECT keeps row 1, i.e. the latest value per key,
        /// then applies FieldCondition there. The column names become the aliases that
        /// BuildQueryByEquation later selects.
        /// </summary>
        static string CreateAnonymousProcedure(StringBuilder query, List<ColumnBase> columnList, int baseDate, string factTable)
        {
            ColumnBase firstColumn = columnList[0];
            VariableDescriptor variable = firstColumn.Variable;
            int dimensionCount = firstColumn.Variable.Dimensions.Length;
            StringBuilder sb = new StringBuilder("(SELECT ");
            int keyStart = sb.Length;
            string keyList;
            for (int i = 0; i < dimensionCount; i++)
                sb.Append("ObjectId").Append(firstColumn.Variable.Dimensions[i]).Append(", ");
            // Copies the key names without the trailing ", ", e.g. "ObjectId1, ObjectId4"; this
            // assumes the variable has at least one dimension, since zero would make the length
            // negative.
            keyList = sb.ToString(keyStart, sb.Length - keyStart - 2);
            for (int i = 1; i <= columnList.Count; i++)
                sb.Append(columnList[i - 1].Name).Append(i == columnList.Count ? string.Empty : ", ");
            sb.AppendLine(" FROM (SELECT ").Append(keyList);
            for (int i = 0; i < columnList.Count; i++)
            {
                sb.Append(",");
                string equation = columnList[i].Variable.FieldExpression;
                if (equation[0] != ' ')
                    sb.Append(equation);
                else
                    sb.Append(equation);
                sb.Append(" as ").Append(columnList[i].Name);
            }
            // Bracketed condition fields are carried through the inner SELECT so the outer WHERE,
            // which only sees the inner columns, can still reference them.
            if (variable.FieldCondition != null)
                sb.Append(CollectConditionFields(variable.FieldCondition));
            sb.AppendLine(", ROW_NUMBER() OVER (PARTITION BY ").Append(keyList).Append(" ORDER BY ").Append(keyList)
              .AppendLine(", StartORA DESC) as Wiersz");
            sb.Append(" FROM V_").Append(variable.VariableStr).Append(" WHERE DataVersionId=").Append(variable.Version)
                .Append(" AND StartORA <=").Append(baseDate);
            if (variable.SQLForDirectObjects != null)
                sb.Append(variable.SQLForDirectObjects);
            sb.AppendLine(") output WHERE Wiersz = 1 ");
            if (variable.FieldCondition != null)
                sb.Append(" AND (").Append(variable.FieldCondition).Append(") ");
            sb.AppendLine(") ");

            return sb.ToString();
        }

        /// <summary>
        /// Assembles the full value query in this order: optional derived table, dimension id
        /// columns, one expression per column, FROM and WHERE joins, field condition, direct-object
        /// filter, GROUP BY, HAVING, ORDER BY and hint. The SELECT, FROM and WHERE parts are built
        /// in separate builders because each dimension adds to all three at once.
        /// </summary>
        StringBuilder BuildQueryByEquation(MeasureDescriptor measure, List<ColumnBase> columnList, DatePoint baseDate)
        {
            ColumnBase firstColumn = columnList[0];
            VariableDescriptor variable = firstColumn.Variable;
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Get values for variable " +
                    variable.VariableStr + " and column " + columnList[0].ToString(), null);
            // A suffix is used only when a language is selected and that language's bit is set:
            // language 2 tests bit 1 (value 2) of LanguageAttrib and, if set, appends
            // LanguageSuffix[2] to the view name.
            string languageSuffix = 
            (language==0 || (variable.LanguageAttrib & (1<<(language-1)))==0) ?
            string.Empty : LanguageSuffix[language];
            string mainTable = "V_" + variable.VariableStr + languageSuffix + " ";
 
			StringBuilder bd = new StringBuilder(1024);
            int date = temporalDate.ResolveDate(baseDate, variable.DateDescription.Start, variable.Granularity);
            // For anonymous variables the derived table already filters on version and date, which
            // is why the WHERE below starts with "(1=1)" and skips the single-date StartORA test.
            if (variable.Granularity == Granularity.Anonymous)
            {
                mainTable = CreateAnonymousProcedure(bd, columnList, date, mainTable);
            }
            bd.Append("SELECT ");

            StringBuilder selectPart = new StringBuilder();
            StringBuilder fromPart = new StringBuilder(" FROM ").Append(mainTable).Append(" v");
            StringBuilder wherePart = new StringBuilder(" WHERE ");
            if (variable.Granularity != Granularity.Anonymous)
                wherePart.Append("v.DataVersionId=").Append(variable.Version);
            else
                wherePart.Append("(1=1)");

            /* Tworzenie czesci warunku where zawierajacej ograniczenie 
             * wybranymi objektami (wymiaru flexybile) */
            StringBuilder versionPart = new StringBuilder();

            // Equal start and stop means one point in time; otherwise the stop is resolved the
            // same way and a BETWEEN range is used.
            if (variable.DateDescription.Start.Equals(variable.DateDescription.Stop))
            {
                if (variable.Granularity != Granularity.Anonymous)
                    wherePart.Append(" AND v.StartORA=").Append(date);
            }
            else
            {
                wherePart.Append(" AND v.StartORA BETWEEN ").Append(date).Append(" AND ")
                    .Append(temporalDate.ResolveDate(baseDate, variable.DateDescription.Stop, variable.Granularity));
            }

                // For each measure dimension, j is its position among the variable's dimensions,
                // or -1 if the variable lacks it. A missing dimension selects the constant -1 so
                // later columns keep their positions, and gets no join.
                for (int i = 0; i < measure.DimensionCount; i++)
                {
                    int dimension = measure.Dimensions[i];
                    int j = -1;
                    for (int n = 0; n < variable.Dimensions.Length; n++)
                    {
                        if (variable.Dimensions[n] == dimension)
                        {
                            j = n;
                            break;
                        }
                    }
                    if (selectPart.Length > 0)
                        selectPart.Append(",");
                    if (j == -1)
                    {
                        if (dimension != 0)
                            selectPart.Append("-1");
                        continue;
                    }
                    else
                    {
                        // The same o<dim>.Id list is kept in versionPart for the GROUP BY used
                        // when aggregating.
                        selectPart.Append("o").Append(dimension).Append(".Id");
                        if (versionPart.Length != 0) versionPart.Append(",");
                        versionPart.Append("o").Append(dimension).Append(".Id");
                    }

                    // The relation decides the join: equal matches measure objects to the
                    // variable's own objects, above reads a value stored at a parent group for
                    // each measure object, and below collects variable rows from a lower group
                    // under each measure object, all through ObjectRelation<dim>.
                    switch (variable.DirectGroupRelation[j])
                    {
                    case VariableDescriptor.GroupRelation.equal:
                        // The LEFT OUTER JOIN keeps objects with no parent-child rows, and NVL
                        // then falls back to the object's own Id, so such an object matches its
                        // own value rows.
                        if (variable.ParentChildReference != null && variable.ParentChildReference[j] != null)
                        {
                            ParentChildDescriptor pcd = variable.ParentChildReference[j];
                            fromPart.Append(",").Append(measure.Tables[i])
                                .Append(" o").Append(dimension)
                                .Append(" LEFT OUTER JOIN  PC_")
                                .Append(pcd.Name).Append(" r").Append(dimension);
                            fromPart.Append(" ON r").Append(dimension).Append(".ParentId=o")
                                .Append(dimension).Append(".Id");
                            wherePart.Append(" AND NVL(r")
                                .Append(dimension).Append(".ChildId, o")
                                .Append(dimension).Append(".Id)=v.ObjectId")
                                .Append(dimension);

                            // NVL turns a missing level into 0, so an object without parent-child
                            // rows fails "<>0" and "=1" but passes "<=1".
                            if (pcd.Type > 0)
                            {
                                wherePart.Append(" AND NVL(r").Append(dimension).Append(".LevelORA,0)");
                                switch (pcd.Type)
                                {
                                    case ParentChildDescriptor.LevelType.any:
                                        wherePart.Append("<>0");
                                        break;
                                    case ParentChildDescriptor.LevelType.up:
                                        wherePart.Append("<=1");
                                        break;
                                    case ParentChildDescriptor.LevelType.down:
                                        wherePart.Append("=1");
                                        break;
                                }
                            }
                        }
                        else
                        {
                            fromPart.Append(",").Append(measure.Tables[i]).Append(" o")
                                .Append(dimension);
                            wherePart.Append(" AND v.ObjectId").Append(dimension).Append("=o")
                                .Append(dimension).Append(".Id");
                        }
                        break;

                    case VariableDescriptor.GroupRelation.above:
                        // Measure objects are children (r.GroupId is the measure group) and the
                        // value comes from their parent object in the variable's group.
                        fromPart.Append(",").Append(measure.Tables[i])
                            .Append(" o").Append(dimension)
                            .Append(",ObjectRelation").Append(dimension).Append(" r")
                            .Append(dimension);
                        wherePart.Append(" AND r").Append(dimension).Append(".GroupId=")
                            .Append(measure.Groups[i]).Append(" AND r")
                            .Append(dimension).Append(".ParentGroupId=")
                            .Append(variable.Groups[j]).Append(" AND r")
                            .Append(dimension).Append(".ObjectId=o")
                            .Append(dimension).Append(".Id")
                            .Append(" AND r").Append(dimension)
                            .Append(".ParentObjectId=v.ObjectId")
                            .Append(dimension);

                        break;

                    case VariableDescriptor.GroupRelation.below:
                        // The measure object is first widened through the parent-child table to
                        // its children, then ObjectRelation links variable rows in the lower group
                        // to that object or child.
                        if (variable.ParentChildReference != null && variable.ParentChildReference[j] != null)
                        {
                            ParentChildDescriptor pcd = variable.ParentChildReference[j];
                            fromPart.Append(",").Append(measure.Tables[i]).Append(" o")
                                .Append(dimension)
                                .Append(" LEFT OUTER JOIN PC_")
                                .Append(pcd.Name).Append(" pc")
                                .Append(dimension);
                            fromPart.Append(" ON pc").Append(dimension).Append(".ParentId=o")
                                .Append(dimension).Append(".Id");
                            fromPart.Append(",ObjectRelation").Append(dimension).Append(" r")
                                .Append(dimension);
                            wherePart.Append(" AND r").Append(dimension).Append(".GroupId=")
                                .Append(variable.Groups[j]).Append(" AND r")
                                .Append(dimension).Append(".ParentGroupId=")
                                .Append(measure.Groups[i]).Append(" AND r")
                                .Append(dimension).Append(".ObjectId=v.ObjectId")
                                .Append(dimension).Append(" AND r")
                                .Append(dimension).Append(".ParentObjectId = NVL(pc")
                                .Append(dimension).Append(".ChildId, o")
                                .Append(dimension).Append(".Id)");
                            if (pcd.Type > 0)
                            {
                                wherePart.Append(" AND NVL(pc").Append(dimension).Append(".LevelORA,0)");
                                switch (pcd.Type)
                                {
                                    case ParentChildDescriptor.LevelType.any:
                                        wherePart.Append("<>0");
                                        break;
                                    case ParentChildDescriptor.LevelType.up:
                                        wherePart.Append("<=1");
                                        break;
                                    case ParentChildDescriptor.LevelType.down:
                                        wherePart.Append("=1");
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Variable rows are children in the variable's group, linked to
                            // measure objects in the parent group.
                            fromPart.Append(",").Append(measure.Tables[i]).Append(" o")
                                .Append(dimension).Append(",ObjectRelation")
                                .Append(dimension).Append(" r")
                                .Append(dimension);
                            wherePart.Append(" AND r")
                                .Append(dimension).Append(".GroupId=")
                                .Append(variable.Groups[j]).Append(" AND r")
                                .Append(dimension).Append(".ParentGroupId=")
                                .Append(measure.Groups[i]).Append(" AND r")
                                .Append(dimension).Append(".ObjectId=v.ObjectId")
                                .Append(dimension).Append(" AND r")
                                .Append(dimension).Append(".ParentObjectId=o")
                                .Append(dimension).Append(".Id");
                        }
                        break;
                    }
                }
            // Dimension ids always come first, which the positional ORDER BY below depends on.
            if (selectPart.Length > 0)
                bd.Append(selectPart).Append(",");

            /* Append SQL expression */
            foreach (ColumnBase column in columnList)
            {
                if (column != firstColumn)
                    bd.Append(",");
                // Every expression is wrapped in its own parentheses and closed after the field
                // text.
                bd.Append((column.Type & ColumnBase.ColumnType.type_Decimal)==0 ? "(" : "(");

                // The first column's IsAgregate decides aggregation for all columns; with Sum the
                // text becomes "(Sum(v.Amount))".
                if (firstColumn.IsAgregate)
                {
                    bd.Append(AggregateFunctions[(int)column.Variable.Aggregate]);
                }
				// Anonymous variables select the alias from the derived table. Otherwise an
				// expression not starting with a space is a plain field prefixed with "v.", while
				// one starting with a space is used as written.
				if (variable.Granularity == Granularity.Anonymous)
                    bd.Append(column.Name).Append(")");
                else
                    if (column.Variable.FieldExpression[0] != ' ')
                        bd.Append("v.").Append(column.Variable.FieldExpression).Append(")");
                    else
                        bd.Append(column.Variable.FieldExpression).Append(")");

                if (firstColumn.IsAgregate)
                {
                    bd.Append(")");
                }
            }

            bd.Append(fromPart).Append(wherePart);

            /* Dodawanie warunku WHERE z takiego pola jak StartORA - wystapienie fraz 'Count' i 'Sum' wskazuje na to
             * ze warunek dotyczy klucza i powinien sie wtopic w HAVING */
            int fieldCondition = 0;
            // For anonymous variables the condition was already applied inside the derived table,
            // so it stays 0 here. For example "Sum(v.Qty)>0" yields 2 and goes to HAVING, while
            // "v.Qty>0" yields 1 and is ANDed into WHERE; the text search is case-sensitive.
            if (variable.FieldCondition != null && variable.Granularity != Granularity.Anonymous)
                fieldCondition = (variable.FieldCondition.IndexOf("Sum(") >= 0 || variable.FieldCondition.IndexOf("Count(") >= 0) ? 2 : 1;
            if (fieldCondition == 1)
                bd.Append(" AND (").Append(variable.FieldCondition).Append(")");
            // Appended straight after the WHERE conditions, so this text must begin with its own
            // connector such as AND.
            if (variable.SQLForDirectObjects != null)
                bd.Append(variable.SQLForDirectObjects);

            // GROUP BY is added only when aggregating and at least one dimension was joined.
            if (firstColumn.IsAgregate && versionPart.Length > 0)
                bd.Append(" GROUP BY ").Append(versionPart);

            if (fieldCondition == 2)
            {
                bd.Append(" HAVING ").Append(variable.FieldCondition);
            }

            // Sorts on the leading dimension columns by position: three dimensions give " ORDER BY
            // 1,2,3".
            if (measure.Sort != ColumnSpace.ServerSortEnum.SortNone)
            {
                bd.Append(" ORDER BY 1");
                for (int j = 2; j <= measure.DimensionCount; j++)
                    bd.Append(",").Append(j);
            }

            // The hint text is placed at the very end of the statement as given.
            if (firstColumn.Space.SQLHint != null)
				bd.Append(" ").Append(firstColumn.Space.SQLHint);

			return bd;
		}

		/// <summary>
		/// A null version gives -1, an empty one 0, an unknown IdStr -1 because ExecuteScalar
		/// returns null when no row comes back, and any exception 0. The finally block clears
		/// parameters so the shared command carries none into later queries.
		/// </summary>
		protected override int GetVersion(string version)
		{
			try
			{
				if (version == null)
					return -1;
				if (version == String.Empty)
					return 0;
				command.CommandText = "SELECT Id FROM DataVersion WHERE IdStr = :Zmienna";
				OracleParameter prm = command.CreateParameter();
				prm.ParameterName = ":Zmienna";
				prm.Value = version;

				command.Parameters.Add(prm);
				object result = command.ExecuteScalar();
				return result == null ? -1 : Convert.ToInt32(result);
			}
			catch
			{
				return 0;
			}
			finally
			{
				command.Parameters.Clear();
			}
		}

        static string CreateTemporaryTableName(string tableName)
        {
            // The name comes from the current UTC time's binary form, so each call gets a new name
            // when the clock has moved on.
            return "Blk" + DateTime.UtcNow.ToBinary().ToString();
        }

        /// <summary>
        /// Writes into table.TableName, which CreateTableForBulk has already switched to the
        /// work-table name, so that method must run first.
        /// </summary>
        protected override void BulkCopy(DataTable table)
        {
            OracleConnection oc = command.Connection;
            if (oc != null)
            {
                OracleBulkCopy obc = new OracleBulkCopy(oc)
                {
                    BulkCopyTimeout = 300,
                    DestinationTableName = table.TableName
                };
                obc.WriteToServer(table);
                obc.Close();
            }
            else
            {
                IDbBulk dbBulk = command.Connection as IDbBulk;
                if (dbBulk != null)
                    dbBulk.ExecuteBulk(table.TableName, table);
            }
        }

        protected override void UpdateData(string factTable, DataTable table, List<ColumnBase> list)
        {
            
        }

        /// <summary>
        /// Merges the bulk work table (table.TableName) into factTable. Columns 0 and 1 and every
        /// column starting with OBJECTID form the match key; update starts at the first other
        /// column. For columns A, B, ObjectId1, Val the ON clause tests A, B and ObjectId1 and the
        /// update sets only Val, which assumes every value column comes after all key columns.
        /// </summary>
        protected override void InsertData(string factTable, DataTable table, List<ColumnBase> list)
        {
            VariableDescriptor variable = list[0].Variable;

            int startIndex = 0;
            StringBuilder bd = new StringBuilder("MERGE INTO ").Append(factTable).Append(" v USING ").Append(table.TableName).AppendLine(" s ON (");
            foreach (DataColumn c in table.Columns)
            {
                if (c.Ordinal <= 1 || c.ColumnName.StartsWith("OBJECTID", StringComparison.InvariantCultureIgnoreCase)) 
                {
                    if (c.Ordinal != 0)
                        bd.Append(" AND ");
                    bd.Append("s.").Append(c.ColumnName).Append("=v.").Append(c.ColumnName);
                }
                else if (startIndex == 0)
                    startIndex = c.Ordinal;
            }
            bd.AppendLine(") WHEN MATCHED THEN UPDATE SET ");
            for (int i = startIndex; i < table.Columns.Count; i++)
            {
                DataColumn c = table.Columns[i];
                if (i > startIndex)
                    bd.AppendLine(",");
                bd.Append("v.").Append(c.ColumnName).Append("=s.").Append(c.ColumnName);
            }
            // Flag 0x1 adds the audit user and 0x2 the audit date, each written as raw SQL text,
            // and the same flags are checked again for the insert column and value lists.
            if (variable.AuditFlag > 0)
            {
                if ((variable.AuditFlag & 0x1) > 0)
                    bd.Append(",v.").Append(AUDIT_USER_COLUMN).Append(" = ").Append(AuditUser).Append(" ");
                if ((variable.AuditFlag & 0x2) > 0)
                    bd.Append(",v.").Append(AUDIT_DATE_COLUMN).Append(" = ").Append(auditDate).Append(" ");
            }

            bd.AppendLine("").AppendLine(" WHEN NOT MATCHED THEN INSERT (");
            foreach (DataColumn c in table.Columns)
            {
                if (c.Ordinal != 0)
                    bd.AppendLine(",");
                bd.Append(c.ColumnName);
            }
           
            if (variable.AuditFlag > 0)
            {
                if ((variable.AuditFlag & 0x1) > 0)
                    bd.Append(",").Append(AUDIT_USER_COLUMN);
                if ((variable.AuditFlag & 0x2) > 0)
                    bd.Append(",").Append(AUDIT_DATE_COLUMN);
            }
            bd.AppendLine(") VALUES (");
            foreach (DataColumn c in table.Columns)
            {
                if (c.Ordinal != 0)
                    bd.AppendLine(",");
                bd.Append("s.").Append(c.ColumnName);
            }
            
            if (variable.AuditFlag > 0)
            {
                if ((variable.AuditFlag & 0x1) > 0)
                    bd.Append(",").Append(AuditUser);
                if ((variable.AuditFlag & 0x2) > 0)
                    bd.Append(",").Append(auditDate);
            }
            bd.Append(")");
            command.CommandText = bd.ToString();
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Index 0 of dateArray is always skipped, as are values of zero or less; {0, 5, 0, 7}
        /// gives "StartORA in (5,7)".
        /// </summary>
        protected override void DeleteData(string tableName, ColumnBase column, int[] dateArray)
        {
            StringBuilder bd = new StringBuilder("DELETE FROM ").AppendLine(tableName);
            bd.Append(" WHERE DataVersionId=").Append(column.Variable.Version).Append(" AND StartORA in (");
            bool firstTimepoint = true;
            for (int i = 1; i < dateArray.Length; i++)
            {
                if (dateArray[i] <= 0)
                    continue;
                if (firstTimepoint)
                    firstTimepoint = false;
                else
                    bd.Append(",");
                bd.Append(dateArray[i]);
            }
            bd.AppendLine(")");
            // Returning here skips a statement whose IN list would be empty.
            if (firstTimepoint)
                return; // only all zeros in list
            if (column.Variable.SQLForDirectObjects != null)
                bd.Append(column.Variable.SQLForDirectObjects);
            MeasureSpace measureSpace = column.Space as MeasureSpace;
            // For each measure dimension above 0, an EXISTS test limits the delete to rows whose
            // unqualified ObjectId<dim> column appears in that dimension's TableSource.
            for (int i = 0; i < measureSpace.DimensionCount; i++)
            {
                DimensionSpace dimensionSpace = measureSpace.Columns[i].ReferenceSpace as DimensionSpace;
                if (dimensionSpace.Dimension <= 0) continue;
                bd.AppendFormat(" AND EXISTS (SELECT 0 FROM {0} o{1} WHERE o{1}.ObjectId=ObjectId{1})",
                    dimensionSpace.TableSource, dimensionSpace.Dimension).AppendLine();
                
            }

            command.CommandText = bd.ToString();
            command.ExecuteNonQuery();
        }

        protected override DataTable GetSchemeForBulk(string factTable)
        {
            // The always-false filter returns no rows but the full column schema, which Load turns
            // into DataTable columns named after factTable.
            command.CommandText = "SELECT * FROM " + factTable + " WHERE (1=0)";
            DbDataReader reader = command.ExecuteReader();
            DataTable info = new DataTable(factTable);
            info.Load(reader);
            reader.Close();
            return info.Clone();
        }

        /// <summary>
        /// Expects the table from GetSchemeForBulk, whose TableName is still the fact table. It
        /// renames the DataTable to a fresh work-table name, drops any leftover table of that name,
        /// and creates an empty table from the fact table's columns with an always-false CREATE
        /// TABLE AS SELECT.
        /// </summary>
        protected override string CreateTableForBulk(DataTable table)
        {
            string factTable = table.TableName;
            string temporaryTable = CreateTemporaryTableName(factTable);
            table.TableName = temporaryTable; //use this name with ADO Bulk... feature
            DeleteTable(temporaryTable);
            StringBuilder bd = new StringBuilder("CREATE TABLE ");
            /* Limitation of 1000 columns */
            bd.Append(temporaryTable).Append(" AS (SELECT ");
            foreach (DataColumn c in table.Columns)
            {
                if (c.Ordinal != 0)
                    bd.Append(",");
                bd.Append(c.ColumnName).Append(c.AllowDBNull ? " As " : " + NULL As ").Append(c.ColumnName);
            }
            bd.Append(" FROM ").Append(factTable).Append(" WHERE (0=1))");
            command.CommandText = bd.ToString();
            command.ExecuteScalar();
            // A single-column table gets a unique index on ObjectId, which assumes that one column
            // is ObjectId.
            if (table.Columns.Count == 1)
            {
                command.CommandText = "CREATE UNIQUE INDEX IX_" + temporaryTable + " ON " + temporaryTable + "(ObjectId)";
                command.ExecuteScalar();
            }
            return temporaryTable;
        }

		protected override void Finalizer()
		{
            // Detaches the handler so the connection stops calling back into this object.
            if (connection != null)
                connection.InfoMessage -= connection_InfoMessage;
		}

		public override void Dispose()
		{
            // Detaches the connection before disposing the command; the connection itself is not
            // disposed here.
            if (command != null)
            {
                command.Connection = null;
                command.Dispose();
                command = null;
            }
		}

        protected override DbDataReader GetDictionary()
        {
            // Returns null on any failure; only rows with both keys present come back, sorted by
            // Key1 then Key2.
            try
            {
                command.CommandText = "SELECT Key1, Key2, Value, Description FROM Dictionary " +
                        "WHERE (Key1 is Not Null) and (Key2 is Not Null) ORDER BY Key1, Key2";
                return command.ExecuteReader();
            }
            catch
            {
                return null;
            }
        }

        protected override DbDataReader GetLevelRedirection()
        {
            if (OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
                OperationError(this, OperationStatus.ApplicationMessage, "Get level redirection", null);
            // Resolves each redirection's base and alternative level IdStr through GroupORA twice,
            // giving dimension and group id for both.
            command.CommandText = "SELECT a.DimensionId, a.Id, b.DimensionId, b.Id " +
                "FROM GroupRedirection gr, GroupORA a, GroupORA b " +
                "WHERE gr.BaseLevel = a.IdStr AND gr.AlternativeLevel = b.IdStr";
            return command.ExecuteReader();
        }

        protected override void DeleteTable(string tableName)
        {
            command.CommandText = "DROP TABLE " + tableName;
            // All errors are swallowed, so dropping a table that does not exist is harmless, which
            // lets CreateTableForBulk call this unconditionally.
            try
            {
                command.ExecuteScalar();
            }
            catch
            { }
        }

        protected override string StartTimeColumn
        {
            get { return "STARTORA"; }
        }

        protected override string AuditDateStr
        {
            // Local time is formatted so that each part lines up with the Oracle mask, e.g.
            // yyyyMMdd with YYYYMMDD and HH with HH24.
            get { return "TO_DATE('" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + "', 'YYYYMMDD HH24:MI:SS')"; }
        }
	}
}

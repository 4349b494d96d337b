/*
 * Turns the data engine's requests into T-SQL text and runs it through one shared DbCommand, which
 * CreateCommand must create first from the connection it is given. Metadata readers return open
 * DbDataReaders that the base class consumes: groups, relations, objects, dimensions, hierarchies,
 * the dictionary and level redirections. GetValuesForColumns builds one fact SELECT per column
 * list, using either comma joins with WHERE predicates or explicit INNER JOINs, depending on a
 * "--JOIN" marker in the space's SQLHint. Writes are staged: an empty schema copy, a "#Tab" temp
 * table, a bulk copy into it, then UPDATE plus INSERT or a single MERGE into the fact table. Every
 * method overwrites the shared command's CommandText, so a returned reader must be finished before
 * the next call.
 */
namespace CyraVex.DataEngine
{
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Text;
using CyraVex.Types.Time;
using CyraVex.Types.Data;

/// <summary>
/// SQL Server implementation of DataSpaceDBManager. InfoMessage forwarding is attached in
/// CreateCommand and detached in Finalizer.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal class DataSpaceSQL : DataSpaceDBManager
{
	/// <summary>
	/// Set by CreateCommand. PrepareVariableQuery builds its own command from it, and Finalizer
	/// uses it to detach the InfoMessage handler.
	/// </summary>
	private System.Data.Common.DbConnection connection = null;
	/// <summary>
	/// Created once, on the first CreateCommand, and reused by every query method. Dispose sets it
	/// back to null, so the next CreateCommand creates a fresh one.
	/// </summary>
	private System.Data.Common.DbCommand command = null;
	/// <summary>
	/// Used only to call ResolveDate, which turns a variable's Start/Stop description and the base
	/// date into the integer Start keys written into the SQL.
	/// </summary>
	private DatePoint temporalDate = new DatePoint();

    /// <summary>
    /// Holds no state of its own until CreateCommand runs.
    /// </summary>
    internal DataSpaceSQL(DataSpace dataSpace)
		: base(dataSpace)
		{
		}

	/// <summary>
	/// Raises OperationError as DataBaseError once for each SqlError whose Class is at or above the
	/// severity threshold. Each raise passes the whole e.Message, so two qualifying errors raise
	/// the same text twice.
	/// </summary>
	void connection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
		{
		// With no subscribers nothing is inspected. This check also keeps the invocation below
		// from running on a null delegate.
		if (this.OperationError != null)
			{
			foreach (object msg in e.Errors)
				if (((SqlError)msg).Class >= this.severity)
					OperationError(this, OperationStatus.DataBaseError, e.Message, e);
			}
		}

    /// <summary>
    /// Must run before any other query method, because they all use the command created here. Any
    /// provider works; the InfoMessage hook is attached only when the connection is a
    /// SqlConnection.
    /// </summary>
    protected override void CreateCommand(DbConnection connection, bool forLoad)
        {
        // Progress messages are raised only when the ApplicationMessage bit is set in
        // operationFilter. The same test guards every progress message in this class.
        if (OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Create command", null);

        this.connection = connection;
        SqlConnection cn = connection as SqlConnection;
        // Database messages are hooked only when DataBaseError is in the filter. Each call adds
        // one more subscription, and Finalizer removes one.
        if ((this.operationFilter & DataSpaceDBManager.OperationStatus.DataBaseError) != 0 
            &&
            cn != null)
            {
            cn.InfoMessage += new SqlInfoMessageEventHandler(connection_InfoMessage);
            // Makes SqlClient deliver the server's user errors through InfoMessage instead of
            // throwing them, so they reach connection_InfoMessage and its severity filter.
            cn.FireInfoMessageEventOnUserErrors = true;
            }
        // Only the first call creates the command. Later calls keep the existing command object
        // and only rerun the SET statement.
        if (command == null)
            command = this.connection.CreateCommand();

		// CommandTimeout is in seconds, so 1200 allows each statement 20 minutes. The value stays
		// on the shared command for every later query.
		command.CommandTimeout = 1200; 
        // These are session-level SET options, so they stay in force for all later statements on
        // this connection until CreateCommand runs again with the other mode.
        command.CommandText = forLoad ? "SET ARITHABORT ON SET ANSI_WARNINGS OFF" : "SET ANSI_WARNINGS ON";
        command.ExecuteNonQuery();
        // Cleared so that no later method can rerun the SET batch by mistake.
        command.CommandText = null;
        }

    /// <summary>
    /// One row per group link: the child GroupId and its ParentGroupId.
    /// </summary>
    protected override DbDataReader GetRelations()
        {
        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Get relations", null);

        command.CommandText = "SELECT GroupId, ParentGroupId FROM GroupRelation";
        return command.ExecuteReader();
        }

	protected override DbDataReader GetGroups()
		{
        // Group is bracketed because it is a T-SQL keyword. Unlike its neighbours, this method
        // raises no progress message.
        command.CommandText = "SELECT DimensionId, Id, IdStr FROM [Group]";
        return command.ExecuteReader();
		}

	protected override DbDataReader GetObjects(int dimension, int groupId, string listOfIdStr)
		{
        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Get objects", null);

        // listOfIdStr is pasted verbatim inside IN (...), so the caller must pass ready SQL
        // literals separated by commas. Example: dimension 2, groupId 5 and "'A','B'" give SELECT
        // Id FROM Object2 WHERE GroupId=5 AND IdStr in ('A','B').
        command.CommandText = "SELECT Id FROM Object" + dimension + " WHERE GroupId=" + groupId + " AND IdStr in (" + listOfIdStr + ")";
		return command.ExecuteReader();
		}

    protected override DbCommand PrepareVariableQuery()
        {
        DbCommand common = this.connection.CreateCommand();
        common.CommandText = "SELECT v.Id, v.Granularity, vg.DimensionId, IsNull(vg.GroupId, -1), v.AttribLang " +
							 "FROM Variable v, VariableGroup vg " +
							 "WHERE v.IdStr = @Zmienna and v.Id=vg.VariableId ORDER BY vg.DimensionId";

		DbParameter parameter1 = common.CreateParameter();
		parameter1.ParameterName = "@Zmienna";
		// Fixed-length string of size 128. Prepare needs every parameter's type and size to be
		// declared before it is called.
		parameter1.DbType = System.Data.DbType.StringFixedLength;
		parameter1.Size = 128;
		common.Parameters.Add(parameter1);
		common.Prepare();
        return common;
        }

    protected override DbDataReader GetDimension(string tableName, int dimension)
		{
        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Get dimension", null);

		// tableName has one of two forms. If it already carries a group filter (for example
		// "Object2 WHERE GroupId=5"), every object gets a constant tinyint right of 3. Otherwise
		// tableName is a rights table joined to Object{dimension} on Id, and each object's Rights
		// come from it.
		if (tableName.Contains(" WHERE GroupId="))
            {
            command.CommandText = "SELECT Id, IdStr, Name, Convert(tinyInt, 3) FROM " + tableName;		
            }
        else
            {
            command.CommandText = "SELECT o.Id, o.IdStr, o.Name, a.Rights " +
                                  "FROM " + tableName + " a, Object" + dimension + " o " +
                                  "WHERE a.Id=o.Id";
            }

		return command.ExecuteReader();
		}

	protected override DbDataReader GetHierarchy(int dimension, int slaveGroup, int masterGroup)
		{
        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Geting hierarchy for " + masterGroup + " and " + slaveGroup, null);

        // Example: dimension 2, slaveGroup 7, masterGroup 4 read ObjectRelation2 rows linking
        // objects of group 7 to their parents in group 4.
        command.CommandText = "SELECT ObjectId, ParentObjectId FROM ObjectRelation" + dimension + 
								" where GroupId=" + slaveGroup + " AND ParentGroupId=" + masterGroup;
		return command.ExecuteReader();
		}

	protected override DbDataReader GetParentChildHierarchy(DimensionSpace dimension, string relationName)
		{
        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Geting parent-child hierarchy " + relationName, null);

        // Reads the PC_ table for relationName and leaves out Level 0 rows. Ordering by ChildId
        // and then Level groups each child's parents together, in increasing Level.
        command.CommandText = "SELECT ChildId, ParentId FROM dbo.[PC_" + relationName + "] WHERE [Level] > 0 ORDER BY [ChildId],[Level] ASC" ;
		return command.ExecuteReader();
		}

    protected override DbDataReader GetParentChildFromDB()
        {
        // Any exception, such as the table being unavailable, yields null, so callers must check
        // for null before reading.
        try
            {
            command.CommandText = "SELECT p.IdStr, p.GroupId, g.DimensionId FROM [ParentChild] p, [Group] g WHERE p.GroupId=g.Id";
            return command.ExecuteReader();
            }
        catch
            {
            return null;
            }
        }

    protected override DbDataReader GetDictionary()
        {
        try
            {
            // Rows with a null Key1 or Key2 are filtered out, and the sort keeps entries for the
            // same Key1 next to each other. Failure returns null, as in GetParentChildFromDB.
            command.CommandText = "SELECT [Key1], [Key2], [Value], [Description] FROM dbo.[Dictionary] WHERE ([Key1] is Not Null) and ([Key2] is Not Null) ORDER BY [Key1], [Key2]";
            return command.ExecuteReader();
            }
        catch
            {
            return null;
            }
        }

	/// <summary>
	/// Maps a version name to its DataVersion Id. null gives -1 and the empty string gives 0
	/// without touching the database. An unknown name gives -1, because ExecuteScalar returns null
	/// when no row matches. Any exception gives 0.
	/// </summary>
	protected override int GetVersion(string version)
		{
		try
			{
			if (version == null)
				return -1;
			else if (version == string.Empty)
				return 0;

			command.CommandText = "SELECT Id FROM dbo.[DataVersion] WHERE IdStr = @Zmienna";
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = "@Zmienna";
			// Binds the value so the name is not spliced into the SQL. The DbType is inferred from
			// the string.
			parameter.Value = version;
			command.Parameters.Add(parameter);
			object version_id = command.ExecuteScalar();
			// The cast requires the Id column to come back as an int.
			return version_id == null ? -1 : (int)version_id;
			}
		catch
			{
			return 0;
			}
		finally
			{
			// Runs on every path. Because the command is shared, a leftover @Zmienna parameter
			// would otherwise be sent with every later query.
			command.Parameters.Clear();
			}
		}

    /// <summary>
    /// Collects each distinct "[...]" token in conditionExpression and returns them as a string
    /// with a comma before each one, ready to append to a select list. Example: "[Qty] &gt; 0 AND
    /// [Qty] &lt; [Max]" yields [Qty] and [Max] once each. Text with no brackets gives an empty
    /// string.
    /// </summary>
    private static string CollectConditionFields(string conditionExpression)
        {
        Dictionary<string, int> collection = new Dictionary<string, int>();
        int pos = 0;
        int end = 0;
        while ((pos = conditionExpression.IndexOf('[', pos)) >= 0)
            {
            end = conditionExpression.IndexOf(']', pos);
            // A '[' with no closing ']' ends the scan, and that fragment is dropped.
            if (end <= 0) break;

            // The brackets are part of the key, so the token can be used as a column reference
            // exactly as written.
            string columnCandidate = conditionExpression.Substring(pos, end - pos + 1);
            collection[columnCandidate] = 0;
            // The next search starts at the ']' just found, so the following token is searched for
            // after it.
            pos = end;
            }
        string content = string.Empty;
        foreach (string key in collection.Keys)
        content += "," + key;
        return content;
        }

    /// <summary>
    /// Writes a T-SQL prelude into query that copies, into #res_table, only the row with the latest
    /// Start not after baseDate for each object-key tuple of the variable's view. It returns
    /// "#res_table" for the caller to use as its FROM target. Example for dimensions [1,3] and
    /// columns A,B: SELECT ObjectId1, ObjectId3, A, B INTO #res_table FROM (SELECT ObjectId1,
    /// ObjectId3, [fieldA] as A, [fieldB] as B, ROW_NUMBER() ... as Wiersz FROM dbo.[V_name] WHERE
    /// ...) output WHERE Wiersz = 1.
    /// </summary>
    private static string CreateAnonymousProcedure(StringBuilder query, List<ColumnBase> columnList, int baseDate, string factTable)
        {
        ColumnBase column = columnList[0];
        VariableDescriptor variable = column.Variable;
        int dimensionsLength = column.Variable.Dimensions.Length;
        // NOCOUNT stops row-count messages, and READ UNCOMMITTED lets the snapshot read without
        // waiting on locks.
        query.AppendLine("SET NOCOUNT ON\nSET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED");
        query.AppendLine("DECLARE @BASEDATE int");
        query.Append("SET @BASEDATE = ").AppendLine(baseDate.ToString());
        query.Append("SELECT ");
        // Remembers where the key list starts, so it can be copied out and reused for the
        // PARTITION BY and ORDER BY clauses.
        int start = query.Length;
        string select;
        for (int i = 0; i < dimensionsLength; i++)
            query.Append("ObjectId").Append(column.Variable.Dimensions[i]).Append(", ");
        // Subtracting 2 drops the trailing ", ", so select holds for example "ObjectId1,
        // ObjectId3".
        select = query.ToString(start, query.Length - start - 2);
        for (int i = 1; i <= columnList.Count; i++)
            query.Append(columnList[i - 1].Name).Append(i == columnList.Count ? string.Empty : ", ");
        query.AppendLine(" INTO #res_table FROM ");

        query.Append(" (SELECT ").Append(select);
        for (int i = 0; i < columnList.Count; i++)
            {
            query.Append(",");
            string junior = columnList[i].Variable.FieldExpression;
            // A FieldExpression with a leading space is a raw SQL expression and is used as
            // written. Otherwise it is a column name and gets bracketed.
            if (junior[0] != ' ')
                query.Append("[").Append(junior).Append("]");
            else
                query.Append(junior);
            query.Append(" as ").Append(columnList[i].Name);
            }
        if (variable.FieldCondition != null)
            query.Append(CollectConditionFields(variable.FieldCondition));
        // Within each key tuple, rows are numbered by Start descending, so Wiersz = 1 is the
        // newest row whose Start is not after the base date.
        query.AppendLine(", ROW_NUMBER() OVER (PARTITION BY ").Append(select).Append(" ORDER BY ").Append(select).AppendLine(", Start DESC) as Wiersz");

        query.Append(" FROM dbo.[V_").Append(variable.VariableStr).Append("] WHERE DataVersionId=").Append(variable.Version);
        query.Append(" AND Start <=").Append(baseDate);
        if (variable.SQLForDirectObjects != null)
            query.Append(variable.SQLForDirectObjects);

        query.AppendLine(") output WHERE Wiersz = 1 ");
        // The condition is applied only after the latest row has been chosen, so it tests the
        // current value rather than older versions.
        if (variable.FieldCondition != null)
            query.Append(" AND (").Append(variable.FieldCondition).Append(") ");

        return "#res_table";
        }

    /// <summary>
    /// Indexed by (int)Variable.Aggregate, so the order must match that enum's values. Each entry
    /// leaves its parenthesis open, and the caller closes it after the field.
    /// </summary>
    static string[] AggregateFunctions = { "Sum(", "Avg(", "Count(", "Count(DISTINCT ", "Min(", "Max(", "StDev(", "StDevP(", "Var(", "VarP(" };
    
    /// <summary>
    /// Splits sqlHint on whitespace and returns the run of tokens that starts with the token equal
    /// to find (case-insensitive). The run ends at the next token starting with "--". Example:
    /// "--JOIN HASH --UPDATE OPTION (RECOMPILE)" gives ["--JOIN","HASH"] for "--JOIN" and
    /// ["--UPDATE","OPTION","(RECOMPILE)"] for "--UPDATE". Returns null when the hint is empty or
    /// the marker is absent.
    /// </summary>
    private string[] SplitJoinHint(string find, string sqlHint)
        {
        if (string.IsNullOrEmpty(sqlHint))
            return null;

        string[] hints = sqlHint.Split(new char[] {' ', '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
        List<string> gients = new List<string>();
        bool isGood = false;

        foreach (string w in hints)
            {
            // This check comes first, so the marker itself, which also starts with "--", switches
            // collection on again just below.
            if (w.StartsWith("--"))
                isGood = false;

            if (string.Compare(w, find, true)==0)
                isGood = true;

            if (isGood)
                gients.Add(w);
            }

        // A bare marker is padded with an empty token, so callers can always read index 1. For a
        // join this gives a plain "INNER  JOIN".
        if (gients.Count == 1)
            gients.Add(string.Empty);
        if (gients.Count < 2)
            return null;

        return gients.ToArray();
        }



	/// <summary>
	/// Returns null for an empty column list. Otherwise the --JOIN marker in the first column's
	/// space hint chooses between the comma-join builder and the explicit-join builder, and the
	/// built batch runs on the shared command.
	/// </summary>
	protected override DbDataReader GetValuesForColumns(MeasureDescriptor measure, List<ColumnBase> columnList, DatePoint baseDate)
		{
		if (columnList.Count == 0)
			return null;

        string[] joinHints = SplitJoinHint("--JOIN", columnList[0].Space.SQLHint);

        StringBuilder query = joinHints == null ? BuildQueryByEquation(measure, columnList, baseDate) : BuildQueryByJoin(measure, columnList, baseDate, joinHints);
        command.CommandText = query.ToString();
        return command.ExecuteReader();
        }

    /// <summary>
    /// Produces one SELECT that returns one key column per measure dimension, then one value per
    /// column. Views are joined with commas, and every match condition goes into WHERE. The whole
    /// list uses the first column's variable for the view, the dates, the version and the joins.
    /// </summary>
    private StringBuilder BuildQueryByEquation(MeasureDescriptor measure, List<ColumnBase> columnList, DatePoint baseDate)
        {
        ColumnBase column = columnList[0];
        VariableDescriptor variable = column.Variable;

        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Get values for variable " + variable.VariableStr + " and column " + columnList[0].ToString(), null);

        // Uses the language-specific view when bit (language-1) of LanguageAttrib is set. Example:
        // language 2 with LanguageAttrib 2 selects LanguageSuffix[2]. Language 0 never adds a
        // suffix.
        string suffix = (this.language != 0 && (variable.LanguageAttrib & (1 << (this.language - 1))) != 0) ? LanguageSuffix[this.language] : string.Empty;
        string targetTable = "dbo.[V_" + variable.VariableStr + suffix + "] ";

        StringBuilder query = new StringBuilder(1024);

        // Resolved once. The same value feeds the snapshot prelude and the Start filter.
        int start = temporalDate.ResolveDate(baseDate, variable.DateDescription.Start, variable.Granularity);
        if ((variable.Granularity == Granularity.unlimited))
            targetTable = CreateAnonymousProcedure(query, columnList, start, targetTable);

        query.Append("SELECT ");
        StringBuilder selectGroupByFields = new StringBuilder();
        StringBuilder query2 = new StringBuilder(" FROM ").Append(targetTable).Append(" v");
        StringBuilder query3 = new StringBuilder(" WHERE ");
        if ((variable.Granularity == Granularity.unlimited))
            query3.Append("(1=1)");
        else
            query3.Append("v.DataVersionId=").Append(variable.Version);

        StringBuilder groupBy = new StringBuilder();

        // Equal Start and Stop descriptions mean a single period, so an exact Start match is used.
        // Otherwise both ends are resolved and joined with BETWEEN.
        if (variable.DateDescription.Start.Equals(variable.DateDescription.Stop))
            {
            if ((variable.Granularity != Granularity.unlimited))
                query3.Append(" AND v.Start=").Append(start);
            }
        else
            query3.Append(" AND v.Start BETWEEN ").Append(start).Append(" AND ").Append(temporalDate.ResolveDate(baseDate, variable.DateDescription.Stop, variable.Granularity));

        for (int loop = 0; loop < measure.DimensionCount; loop++)
            {
            int property = -1;
            int currentDimension = measure.Dimensions[loop];
            // Finds the position of this measure dimension in the variable's own dimension list.
            // That position indexes DirectGroupRelation, Groups and ParentChildReference.
            for (int loop2 = 0; loop2 < variable.Dimensions.Length; loop2++)
                {
                if (variable.Dimensions[loop2] == currentDimension)
                    {
                    property = loop2;
                    break;
                    }
                }

            if (selectGroupByFields.Length > 0)
                selectGroupByFields.Append(",");

            // When the variable lacks the dimension, a -1 key keeps the result columns aligned
            // with the measure's dimensions. Dimension 0 adds no select item at all.
            if (property == -1)
                {
                //zmienna nie ma w sobie tego wymiaru
                if (currentDimension != 0)
                    selectGroupByFields.Append("Convert(int,-1)");
                }
            else
                {
                // Each key is aliased o{dimension}, so the same alias text is reused in FROM,
                // WHERE and GROUP BY.
                selectGroupByFields.Append("o").Append(currentDimension).Append(".Id");
 
                if (groupBy.Length != 0)
                    groupBy.Append(",");
                groupBy.Append("o").Append(currentDimension).Append(".Id");

                // Chooses how rows of the measure's object table o{d} are tied to the variable's
                // ObjectId{d}, according to the group relation stored for this dimension.
                switch (variable.DirectGroupRelation[property])
                    {
                    case VariableDescriptor.GroupRelation.equal:
						// With a PC_ relation, a measure object matches view rows for each of its
						// ChildIds, or for its own Id when it has no PC row. Child values are
						// therefore reported under the parent's Id.
						if (variable.ParentChildReference!=null && variable.ParentChildReference[property]!=null)
							{
							ParentChildDescriptor relation = variable.ParentChildReference[property];
        					query2.Append(",").Append(measure.Tables[loop]).Append(" o").Append(currentDimension).Append(" LEFT OUTER JOIN  [PC_").Append(relation.Name).Append("] r").Append(currentDimension);
        					query2.Append(" ON r").Append(currentDimension).Append(".ParentId=o").Append(currentDimension).Append(".Id");
        					query3.Append(" AND IsNull(r").Append(currentDimension).Append(".ChildId, o").Append(currentDimension).Append(".Id)=v.ObjectId").Append(currentDimension);
							// IsNull treats objects without PC rows as Level 0. Type 1 keeps
							// Level<>0, type 2 keeps Level<=1, and type 3 keeps Level=1. Example:
							// with type 3, an object that has no PC row gets 0 and is dropped.
							if (relation.Type>0)
								{
								query3.Append(" AND IsNull(r").Append(currentDimension).Append(".Level,0)");
								switch (relation.Type)
									{
									case 1:
										query3.Append("<>0");
										break;
									case 2:
										query3.Append("<=1");
										break;
									case 3:
										query3.Append("=1");
										break;
									}
								}
							}
						else
							{
							query2.Append(",").Append(measure.Tables[loop]).Append(" o").Append(currentDimension);
							// Plain case: the view row's object must be the measure object itself.
							query3.Append(" AND v.ObjectId").Append(currentDimension).Append("=o").Append(currentDimension).Append(".Id");
							}
						break;

                    case VariableDescriptor.GroupRelation.above:
                        // The measure object sits in the measure's group and is linked by
                        // ObjectRelation{d} to a parent in the variable's group. Each measure
                        // object therefore takes the value stored on that parent.
                        query2.Append(",").Append(measure.Tables[loop]).Append(" o").Append(currentDimension).Append(",ObjectRelation").Append(currentDimension).Append(" r").Append(currentDimension);
                        query3.Append(" AND r").Append(currentDimension).Append(".GroupId=").Append(measure.Groups[loop]).
                            Append(" AND r").Append(currentDimension).Append(".ParentGroupId=").Append(variable.Groups[property]).
                            Append(" AND r").Append(currentDimension).Append(".ObjectId=o").Append(currentDimension).Append(".Id").
                            Append(" AND r").Append(currentDimension).Append(".ParentObjectId=v.ObjectId").Append(currentDimension);
                        break;

                    case VariableDescriptor.GroupRelation.below:
						// The variable's objects sit in the lower group. Each view object is
						// linked to a parent, which is the measure object itself or, through the
						// PC_ table, one of its children. With an aggregate, several view rows
						// then combine into one row per measure object.
						if (variable.ParentChildReference!=null && variable.ParentChildReference[property]!=null)
							{
							ParentChildDescriptor relation = variable.ParentChildReference[property];
        					query2.Append(",").Append(measure.Tables[loop]).Append(" o").Append(currentDimension).Append(" LEFT OUTER JOIN  [PC_").Append(relation.Name).Append("] pc").Append(currentDimension);
        					query2.Append(" ON pc").Append(currentDimension).Append(".ParentId=o").Append(currentDimension).Append(".Id");
							query2.Append(",ObjectRelation").Append(currentDimension).Append(" r").Append(currentDimension);
							query3.Append(" AND r").Append(currentDimension).Append(".GroupId=").Append(variable.Groups[property]).Append(" AND r").Append(currentDimension).Append(".ParentGroupId=").Append(measure.Groups[loop]).
								Append(" AND r").Append(currentDimension).Append(".ObjectId=v.ObjectId").Append(currentDimension).Append(" AND r").Append(currentDimension).Append(".ParentObjectId = IsNull(pc").Append(currentDimension).Append(".ChildId, o").Append(currentDimension).Append(".Id)");
							if (relation.Type>0)
								{
								query3.Append(" AND IsNull(pc").Append(currentDimension).Append(".Level,0)");
								switch (relation.Type)
									{
									case 1:
										query3.Append("<>0");
										break;
									case 2:
										query3.Append("<=1");
										break;
									case 3:
										query3.Append("=1");
										break;
									}
								}
							}
						else
							{
							// Without a PC_ relation, the relation's parent must be the measure
							// object itself.
							query2.Append(",").Append(measure.Tables[loop]).Append(" o").Append(currentDimension).Append(",ObjectRelation").Append(currentDimension).Append(" r").Append(currentDimension);
							query3.Append(" AND r").Append(currentDimension).Append(".GroupId=").Append(variable.Groups[property]).Append(" AND r").Append(currentDimension).Append(".ParentGroupId=").Append(measure.Groups[loop]).
								Append(" AND r").Append(currentDimension).Append(".ObjectId=v.ObjectId").Append(currentDimension).Append(" AND r").Append(currentDimension).Append(".ParentObjectId=o").Append(currentDimension).Append(".Id");
							}
						break;
                    }
                }
            }


        if (selectGroupByFields.Length > 0)
            query.Append(selectGroupByFields).Append(",");

		foreach (ColumnBase refColumn in columnList)
			{
			// Reference comparison against the first column decides whether a separating comma is
			// needed.
			if (refColumn != column)
				query.Append(",");
			// Values are wrapped in Convert(int, ...) unless the column has the decimal type bit.
			// The aggregate flag of the first column decides for every column in the list.
			// Example: an int column with Sum on field Qty becomes Convert(int,Sum(v.[Qty])).
			query.Append((refColumn.Type & ColumnBase.ColumnType.type_Decimal)==0?"Convert(int,":"(");
			if (column.IsAgregate)
				query.Append(AggregateFunctions[(int)(refColumn.Variable.Aggregate)]);

            // The snapshot exposes the values under the column names given in the prelude, so
            // those names are used instead of the field expressions.
            if ((variable.Granularity == Granularity.unlimited))
			    query.Append(refColumn.Name).Append(")");
            else
                if (refColumn.Variable.FieldExpression[0] != ' ')
				    query.Append("v.[").Append(refColumn.Variable.FieldExpression).Append("])");
                else
                    query.Append(refColumn.Variable.FieldExpression).Append(")");
			if (column.IsAgregate)
				query.Append(")");
			}

        // The pieces are assembled in this order: the select list, then FROM with its joins, then
        // WHERE.
        query.Append(query2).Append(query3);
		int conditionType = 0;
        // conditionType 2 (HAVING) applies when the condition contains "Sum([" or "Count(["; any
        // other condition is type 1 (WHERE). With unlimited granularity it stays 0, because the
        // prelude has already applied the condition.
        if (variable.FieldCondition != null && variable.Granularity != Granularity.unlimited)
			conditionType = (variable.FieldCondition.IndexOf("Sum([")>=0 || variable.FieldCondition.IndexOf("Count([")>=0) ? 2 : 1;
		if (conditionType == 1)
			query.Append(" AND (").Append(variable.FieldCondition).Append(")");
        if (variable.SQLForDirectObjects != null)
            query.Append(variable.SQLForDirectObjects);

        // GROUP BY is emitted only for aggregates with at least one real key. Placeholder -1 keys
        // are never grouped on.
        if (column.IsAgregate)
            if (groupBy.Length > 0)
                query.Append(" GROUP BY ").Append(groupBy);

        if (conditionType == 2)
			query.Append(" HAVING ").Append(variable.FieldCondition);

		// Orders by the leading result columns by position. Example: DimensionCount 3 gives ORDER
		// BY 1,2,3.
		if (measure.Sort != ColumnSpace.ServerSortEnum.SortNone)
			{
			query.Append(" ORDER BY 1");
			for (int loop = 2; loop <= measure.DimensionCount; loop++)
				query.Append(",").Append(loop);
			}

        // The whole SQLHint is appended after ORDER BY. It is still followed by the snapshot DROP.
        if (column.Space.SQLHint != null)
            query.Append(" ").Append(column.Space.SQLHint);

        // The snapshot is dropped at the end of the same batch, after the SELECT that reads it.
        if ((variable.Granularity == Granularity.unlimited))
            query.Append("\nDROP TABLE #res_table");
        return query;
        }


    /// <summary>
    /// Produces the same result shape as BuildQueryByEquation, but written as INNER joins with
    /// joinHints[1] as the join keyword (empty for a plain join). Derived-table joins are gathered
    /// in query21 and placed after the base FROM. Only the "below with PC_ relation" case still
    /// uses a comma join with WHERE predicates.
    /// </summary>
    private StringBuilder BuildQueryByJoin(MeasureDescriptor measure, List<ColumnBase> columnList, DatePoint baseDate, string[] joinHints)
        {
        ColumnBase column = columnList[0];
        VariableDescriptor variable = column.Variable;

        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            OperationError(this, OperationStatus.ApplicationMessage, "Get values for variable " + variable.VariableStr + " and column " + columnList[0].ToString(), null);

        string suffix = (this.language != 0 && (variable.LanguageAttrib & (1 << (this.language - 1))) != 0) ? LanguageSuffix[this.language] : string.Empty;
        string targetTable = "dbo.[V_" + variable.VariableStr + suffix + "] ";

        StringBuilder query = new StringBuilder(1024);

        int start = temporalDate.ResolveDate(baseDate, variable.DateDescription.Start, variable.Granularity);
        if ((variable.Granularity == Granularity.unlimited))
            targetTable = CreateAnonymousProcedure(query, columnList, start, targetTable);

        query.Append("SELECT ");
        StringBuilder selectGroupByFields = new StringBuilder();
        StringBuilder query2 = new StringBuilder(" FROM ").Append(targetTable).Append(" v");
        // Collects the derived-table joins. They are added after query2, so they can refer to the
        // view alias v.
        StringBuilder query21 = new StringBuilder();
        StringBuilder query3 = new StringBuilder(" WHERE ");
        if ((variable.Granularity == Granularity.unlimited))
            query3.Append("(1=1)");
        else
            query3.Append("v.DataVersionId=").Append(variable.Version);

        StringBuilder groupBy = new StringBuilder();

        if (variable.DateDescription.Start.Equals(variable.DateDescription.Stop))
            {
            if ((variable.Granularity != Granularity.unlimited))
                query3.Append(" AND v.Start=").Append(start);
            }
        else
            query3.Append(" AND v.Start BETWEEN ").Append(start).Append(" AND ").Append(temporalDate.ResolveDate(baseDate, variable.DateDescription.Stop, variable.Granularity));

        for (int loop = 0; loop < measure.DimensionCount; loop++)
            {
            int property = -1;
            int currentDimension = measure.Dimensions[loop];
            for (int loop2 = 0; loop2 < variable.Dimensions.Length; loop2++)
                {
                if (variable.Dimensions[loop2] == currentDimension)
                    {
                    property = loop2;
                    break;
                    }
                }

            if (selectGroupByFields.Length > 0)
                selectGroupByFields.Append(",");

            if (property == -1)
                {
                //zmienna nie ma w sobie tego wymiaru
                if (currentDimension != 0)
                    selectGroupByFields.Append("Convert(int,-1)");
                }
            else
                {
                selectGroupByFields.Append("o").Append(currentDimension).Append(".Id");
 
                if (groupBy.Length != 0)
                    groupBy.Append(",");
                groupBy.Append("o").Append(currentDimension).Append(".Id");

                switch (variable.DirectGroupRelation[property])
                    {
                    case VariableDescriptor.GroupRelation.equal:
						if (variable.ParentChildReference!=null && variable.ParentChildReference[property]!=null)
							{
							ParentChildDescriptor relation = variable.ParentChildReference[property];
        					// The derived table maps each measure object Id to a ChildId from PC_,
        					// or to itself. Here the Level test sits in the LEFT JOIN's ON clause,
        					// so a parent whose PC_ rows all fail it still appears under its own
        					// Id. The comma form puts this test in WHERE and drops such rows.
        					query21.Append(" INNER ").Append(joinHints[1]).Append(" JOIN (SELECT Id, IsNull(ChildId, Id) as ObjectId FROM ").Append(measure.Tables[loop]).Append(" LEFT OUTER JOIN [PC_").Append(relation.Name).Append("] ON ParentId=Id ");
							if (relation.Type > 0)
								{
								query21.Append(" AND IsNull(Level,0)");
								switch (relation.Type)
									{
									case 1:
										query21.Append("<>0");
										break;
									case 2:
										query21.Append("<=1");
										break;
									case 3:
										query21.Append("=1");
										break;
									}
								}
							query21.Append(") o").Append(currentDimension).Append(" ON o").Append(currentDimension).Append(".ObjectId=v.ObjectId").Append(currentDimension);
							}
						else
							{
							query2.Append(" INNER ").Append(joinHints[1]).Append(" JOIN ").Append(measure.Tables[loop]).Append(" o").Append(currentDimension);
							query2.Append(" ON v.ObjectId").Append(currentDimension).Append("=o").Append(currentDimension).Append(".Id");
							// ObjectSet is appended right after v.ObjectId{d}, so it must be a
							// predicate tail. Example: " IN (5,6)" gives "and v.ObjectId2 IN
							// (5,6)".
							if (measure.ObjectSet[loop]!=null)
								query2.Append(" and v.ObjectId").Append(currentDimension).Append(measure.ObjectSet[loop]);
							}
						break;

                    case VariableDescriptor.GroupRelation.above:
                        // The derived table lists each measure object (as Id) with its parent in
                        // the variable's group. The join then matches that parent to the view
                        // row's object.
                        query21.Append(" INNER ").Append(joinHints[1]).Append(" JOIN (SELECT ObjectId as Id, ParentObjectId FROM ObjectRelation").Append(currentDimension).Append(", ").Append(measure.Tables[loop]).
                            Append(" WHERE GroupId=").Append(measure.Groups[loop]).Append(" AND ParentGroupId=").Append(variable.Groups[property]).
                            Append(" AND ObjectId=Id) o").Append(currentDimension).Append(" ON o").Append(currentDimension).Append(".ParentObjectId=v.ObjectId").Append(currentDimension);
                        break;

                    case VariableDescriptor.GroupRelation.below:
						if (variable.ParentChildReference!=null && variable.ParentChildReference[property]!=null)
							{
							ParentChildDescriptor relation = variable.ParentChildReference[property];
        					query2.Append(",").Append(measure.Tables[loop]).Append(" o").Append(currentDimension).Append(" LEFT OUTER JOIN  [PC_").Append(relation.Name).Append("] pc").Append(currentDimension);
        					query2.Append(" ON pc").Append(currentDimension).Append(".ParentId=o").Append(currentDimension).Append(".Id");
							query2.Append(",ObjectRelation").Append(currentDimension).Append(" r").Append(currentDimension);
							query3.Append(" AND r").Append(currentDimension).Append(".GroupId=").Append(variable.Groups[property]).Append(" AND r").Append(currentDimension).Append(".ParentGroupId=").Append(measure.Groups[loop]).
								Append(" AND r").Append(currentDimension).Append(".ObjectId=v.ObjectId").Append(currentDimension).Append(" AND r").Append(currentDimension).Append(".ParentObjectId = IsNull(pc").Append(currentDimension).Append(".ChildId, o").Append(currentDimension).Append(".Id)");
							if (relation.Type>0)
								{
								query3.Append(" AND IsNull(pc").Append(currentDimension).Append(".Level,0)");
								switch (relation.Type)
									{
									case 1:
										query3.Append("<>0");
										break;
									case 2:
										query3.Append("<=1");
										break;
									case 3:
										query3.Append("=1");
										break;
									}
								}
							}
						else
							{
							// The derived table lists each measure object (as Id) with its
							// children in the variable's group. The join matches each child to the
							// view row's object.
							query21.Append(" INNER ").Append(joinHints[1]).Append(" JOIN (SELECT ParentObjectId as Id, ObjectId FROM ObjectRelation").Append(currentDimension).Append(", ").Append(measure.Tables[loop]).
								Append(" WHERE GroupId=").Append(variable.Groups[property]).Append(" AND ParentGroupId=").Append(measure.Groups[loop]).
								Append(" AND ParentObjectId=Id) o").Append(currentDimension).Append(" ON o").Append(currentDimension).Append(".ObjectId=v.ObjectId").Append(currentDimension);
							}
						break;
                    }
                }
            }


        if (selectGroupByFields.Length > 0)
            query.Append(selectGroupByFields).Append(",");

		foreach (ColumnBase refColumn in columnList)
			{
			if (refColumn != column)
				query.Append(",");
			query.Append((refColumn.Type & ColumnBase.ColumnType.type_Decimal)==0?"Convert(int,":"(");
			if (column.IsAgregate)
				query.Append(AggregateFunctions[(int)(refColumn.Variable.Aggregate)]);

            if ((variable.Granularity == Granularity.unlimited))
			    query.Append(refColumn.Name).Append(")");
            else
                if (refColumn.Variable.FieldExpression[0] != ' ')
				    query.Append("v.[").Append(refColumn.Variable.FieldExpression).Append("])");
                else
                    query.Append(refColumn.Variable.FieldExpression).Append(")");
			if (column.IsAgregate)
				query.Append(")");
			}

        // query21 must come after query2, because its ON clauses use the view alias declared
        // there.
        query.Append(query2).Append(query21).Append(query3);
		int conditionType = 0;
        if (variable.FieldCondition != null && variable.Granularity != Granularity.unlimited)
			conditionType = (variable.FieldCondition.IndexOf("Sum([")>=0 || variable.FieldCondition.IndexOf("Count([")>=0) ? 2 : 1;
		if (conditionType == 1)
			query.Append(" AND (").Append(variable.FieldCondition).Append(")");
        if (variable.SQLForDirectObjects != null)
            query.Append(variable.SQLForDirectObjects);

        if (column.IsAgregate)
            if (groupBy.Length > 0)
                query.Append(" GROUP BY ").Append(groupBy);

        if (conditionType == 2)
			query.Append(" HAVING ").Append(variable.FieldCondition);

		if (measure.Sort != ColumnSpace.ServerSortEnum.SortNone)
			{
			query.Append(" ORDER BY 1");
			for (int loop = 2; loop <= measure.DimensionCount; loop++)
				query.Append(",").Append(loop);
			}

        // SQLHint is not appended here; its --JOIN section only supplies the join keyword.
        if ((variable.Granularity == Granularity.unlimited))
            query.Append("\nDROP TABLE #res_table");
        return query;
        }

    /// <summary>
    /// The (1=0) filter returns no rows but still gives the fact table's columns. Clone then
    /// returns an empty DataTable named after the fact table, which CreateTableForBulk uses as its
    /// source name.
    /// </summary>
    protected override DataTable GetSchemeForBulk(string factTable)
        {
        command.CommandText = "SELECT * FROM dbo.[" + factTable + "] WHERE (1=0)";
        DbDataReader oldColumns = command.ExecuteReader();
        DataTable table = new DataTable(factTable);
        table.Load(oldColumns);
        oldColumns.Close();

        return table.Clone();
        }

    /// <summary>
    /// Replaces '.' and the single quote with '_' and adds the #Tab prefix. Example: "dbo.Sales"
    /// becomes "[#Tabdbo_Sales]". The leading # makes it a session temporary table.
    /// </summary>
    private static string CreateTemporaryTableName(string tableName)
        {
        if (tableName.IndexOf('.')>=0)
            tableName = tableName.Replace('.', '_');
        if (tableName.IndexOf('\'') >= 0)
            tableName = tableName.Replace('\'', '_');
        return "[#Tab" + tableName + "]";
        }

    /// <summary>
    /// Renames the DataTable to its temporary name, which BulkCopy later uses as the destination.
    /// It then rebuilds an empty temp table with the fact table's column types. Example: a non-null
    /// ObjectId1 and a nullable Qty from "Sales" give SELECT [ObjectId1] + NULL As
    /// 'ObjectId1',[Qty] As 'Qty' INTO [#TabSales] FROM [Sales] WHERE (0=1).
    /// </summary>
    protected override string CreateTableForBulk(DataTable table)
        {
        string lunarTableSource = table.TableName;
        string sunnyTableSource = table.TableName = CreateTemporaryTableName(lunarTableSource);
        // OBJECT_ID returns NULL when no such temp table exists, so a leftover table from an
        // earlier call on this session is dropped first.
        command.CommandText = "SELECT OBJECT_ID(N'tempdb.." + sunnyTableSource + "')";
        if (!Convert.IsDBNull(command.ExecuteScalar()))
            this.DeleteTable(sunnyTableSource);

        StringBuilder query = new StringBuilder("SELECT ");
        foreach (DataColumn column in table.Columns)
            {
            if (column.Ordinal != 0)
                query.Append(",");
            // Adding NULL to a non-nullable column makes the SELECT INTO column nullable. The copy
            // then accepts nulls even where the fact table does not.
            query.Append("[").Append(column.ColumnName).Append(column.AllowDBNull?"] As '":"] + NULL As '").Append(column.ColumnName).Append("'");
            }
        query.Append(" INTO ").Append(sunnyTableSource).Append(" FROM [").Append(lunarTableSource).Append("] WHERE (0=1)");
        command.CommandText = query.ToString();
        command.ExecuteScalar();

        // A single-column staging table gets a unique index, so its only column must be named
        // ObjectId and its values must be distinct.
        if (table.Columns.Count==1)
            {
            command.CommandText = "CREATE UNIQUE INDEX Ala ON " + sunnyTableSource + "(ObjectId)";
            command.ExecuteScalar();
            }
        return sunnyTableSource;
        }

	/// <summary>
	/// Bulk-loads the table into the server table named by table.TableName, which
	/// CreateTableForBulk has set to the temp name. Other connections fall back to IDbBulk when
	/// they implement it; otherwise the method writes nothing.
	/// </summary>
	protected override void BulkCopy(DataTable table)
        {
		SqlConnection sql = command.Connection as SqlConnection;
		if (sql != null)
			{
			SqlBulkCopy copy = new SqlBulkCopy(sql);
			// BulkCopyTimeout is in seconds.
			copy.BulkCopyTimeout = 20000;
			copy.DestinationTableName = table.TableName;
			copy.WriteToServer(table);
			copy.Close();
			}
		else
			{
			IDbBulk ibulk = command.Connection as IDbBulk;
			if (ibulk != null)
				ibulk.ExecuteBulk(table.TableName, table);
			}
		}

    /// <summary>
    /// Updates fact rows that match the staging table on its key columns and differ in at least one
    /// measure. Keys are ordinals 0 and 1 plus any column named ObjectId*. When a --MERGE hint is
    /// present it returns at once, because InsertMergeData then does the updates as well.
    /// </summary>
    protected override void UpdateData(string factTable, DataTable table, List<ColumnBase> list)
        {
        MeasureSpace space = list[0].Space as MeasureSpace;
        string[] mergeHints = SplitJoinHint("--MERGE", space.SQLHint);
        if (mergeHints != null)
            return;
        
        VariableDescriptor variable = list[0].Variable;
        StringBuilder query = new StringBuilder("UPDATE dbo.[").Append(factTable).Append("] SET ");
        foreach (ColumnBase refColumn in list)
            {
            if (refColumn != list[0])
                query.Append(",");
            // The SET list is driven by the columns' FieldExpression, while the WHERE below is
            // driven by the staging table's column names.
            query.Append("[").Append(refColumn.Variable.FieldExpression).Append("]=");
            query.Append(table.TableName).Append(".[").Append(refColumn.Variable.FieldExpression).Append("]");
            }
                    
            
        //bitowe
        if (variable.AuditFlag > 0)
            {
            // AuditFlag bit 1 stamps the user column and bit 2 the date column. AuditUser and
            // auditDate are appended as raw SQL text.
            if ((variable.AuditFlag & 1) > 0)
                query.Append(",[").Append(AUDIT_USER_COLUMN).Append("]=").Append(AuditUser);
            if ((variable.AuditFlag & 2) > 0)
			    query.Append(",[").Append(AUDIT_DATE_COLUMN).Append("]=").Append(auditDate);
			}

        query.Append(" FROM ").Append(table.TableName).Append(" WHERE ");
        bool isFirst = true;
        // Example with columns K0, K1, ObjectId2, Qty: the key tests are joined by AND, followed
        // by AND (the Qty tests). The Qty tests are: the values differ, or null turned into a
        // value, or a value turned into null. A plain <> alone cannot see changes to or from NULL.
        foreach (DataColumn column in table.Columns)
            {
            if (column.Ordinal > 1 && !column.ColumnName.StartsWith("ObjectId", StringComparison.InvariantCultureIgnoreCase))
                {
                if (isFirst)
                    {
                    query.Append(" AND (");
                    isFirst = false;
                    }
                else
                    query.Append(" OR ");
                query.Append("([").Append(factTable).Append("].[").Append(column.ColumnName).Append("]<>");
                query.Append(table.TableName).Append(".[").Append(column.ColumnName).Append("])");
                query.Append(" OR (([").Append(factTable).Append("].[").Append(column.ColumnName).Append("] IS NULL) AND (");
                query.Append(table.TableName).Append(".[").Append(column.ColumnName).Append("] IS NOT NULL))");
                query.Append(" OR (([").Append(factTable).Append("].[").Append(column.ColumnName).Append("] IS NOT NULL) AND (");
                query.Append(table.TableName).Append(".[").Append(column.ColumnName).Append("] IS NULL))");
                }
            else
                {
                if (column.Ordinal!=0)
                    query.Append(" AND ");
                query.Append("[").Append(factTable).Append("].[").Append(column.ColumnName).Append("]=").Append(table.TableName).Append(".[").Append(column.ColumnName).Append("]");
                }
            }
        // Closes the group opened by " AND (" for the first measure column, so at least one
        // measure column is expected.
        query.Append(")");
        
        // Tokens after an "--UPDATE" marker in the hint, such as OPTION (...), are appended after
        // the WHERE clause.
        string[] updateHints = SplitJoinHint("--UPDATE", space.SQLHint);
        if (updateHints != null)
            {
            for (int i = 1; i < updateHints.Length; i++)
                query.Append(" ").Append(updateHints[i]);
            }
        command.CommandText = query.ToString();
        command.ExecuteNonQuery();
        }

    /// <summary>
    /// With a --MERGE marker, one MERGE does both update and insert. Otherwise only missing rows
    /// are inserted, and UpdateData handles the changed ones.
    /// </summary>
    protected override void InsertData(string factTable, DataTable table, List<ColumnBase> list)
        {
        MeasureSpace space = list[0].Space as MeasureSpace;
        string[] mergeHints = SplitJoinHint("--MERGE", space.SQLHint);

        if (mergeHints == null)
            this.InsertSimpleData(factTable, table, list);
        else
            this.InsertMergeData(factTable, table, list);
        }


    /// <summary>
    /// Inserts every staging row whose key has no match in the fact table, adding the audit columns
    /// when AuditFlag asks for them. Rows that already exist are left alone.
    /// </summary>
    private void InsertSimpleData(string factTable, DataTable table, List<ColumnBase> list)
        {
        VariableDescriptor variable = list[0].Variable;
        StringBuilder query = new StringBuilder("INSERT INTO dbo.[").Append(factTable).Append("] (");
        foreach (DataColumn column in table.Columns)
            {
            if (column.Ordinal!=0)
                query.Append(",");
            query.Append("[").Append(column.ColumnName).Append("]");
            }

            //bitowe
            if (variable.AuditFlag > 0)
                {
                if ((variable.AuditFlag & 1) > 0)
                    query.Append(",").Append(AUDIT_USER_COLUMN);
                if ((variable.AuditFlag & 2) > 0)
				    query.Append(",").Append(AUDIT_DATE_COLUMN);
			    }

        query.Append(") SELECT ");
        foreach (DataColumn column in table.Columns)
            {
            if (column.Ordinal!=0)
                query.Append(",");
            query.Append("[").Append(column.ColumnName).Append("]");
            }

            //bitowe
            if (variable.AuditFlag > 0)
                {
                if ((variable.AuditFlag & 1) > 0)
                    query.Append(",").Append(AuditUser);
                if ((variable.AuditFlag & 2) > 0)
					query.Append(",").Append(auditDate);
			    }


        // Keys here are the leading run of ordinals 0 and 1 plus ObjectId* columns. The loop stops
        // at the first measure column, so ObjectId columns placed after it are not part of the
        // existence test.
        query.Append(" FROM ").Append(table.TableName).Append(" WHERE NOT EXISTS (SELECT 0 FROM [").Append(factTable).Append("] WHERE ");
        foreach (DataColumn column in table.Columns)
            {
            if (column.Ordinal>1 && !column.ColumnName.StartsWith("ObjectId", StringComparison.InvariantCultureIgnoreCase))
                break;
            if (column.Ordinal!=0)
                query.Append(" AND ");
            query.Append("[").Append(factTable).Append("].[").Append(column.ColumnName).Append("]=").Append(table.TableName).Append(".[").Append(column.ColumnName).Append("]");
            }
        query.Append(")");

        MeasureSpace space = list[0].Space as MeasureSpace;
        // Tokens after an "--INSERT" marker are appended after the NOT EXISTS clause.
        string[] insertHints = SplitJoinHint("--INSERT", space.SQLHint);
        if (insertHints != null)
            {
            for (int i = 1; i < insertHints.Length; i++)
                query.Append(" ").Append(insertHints[i]);
            }
        command.CommandText = query.ToString();
        command.ExecuteNonQuery();
        }

    /// <summary>
    /// Builds one MERGE from the staging table. Rows are matched on the key columns, updated only
    /// when a measure differs (null changes included), and inserted with audit values when they
    /// have no match.
    /// </summary>
    private void InsertMergeData(string factTable, DataTable table, List<ColumnBase> list)
        {
        VariableDescriptor variable = list[0].Variable;
        int firstMeasure = 0;

        StringBuilder query = new StringBuilder("MERGE INTO ").Append(factTable).Append(" v USING ").Append(table.TableName).AppendLine(" s ON (" );

        foreach (DataColumn column in table.Columns)
            {
            // Keys are ordinals 0 and 1 and any ObjectId* column. firstMeasure records the ordinal
            // of the first other column.
            if (column.Ordinal <= 1 || column.ColumnName.StartsWith("OBJECTID", StringComparison.InvariantCultureIgnoreCase))
                {
                if (column.Ordinal > 0)
                    query.Append(" AND ");
                query.Append("s.").Append(column.ColumnName).Append("=v.").Append(column.ColumnName);
                }
            else if (firstMeasure == 0)
                {
                firstMeasure = column.Ordinal;
                }
            }

        query.AppendLine(") WHEN MATCHED ");

        bool isFirst = true;

        foreach (DataColumn column in table.Columns)
            {
            // The AND binds the change test to WHEN MATCHED, so unchanged rows are not rewritten.
            if (column.Ordinal > 1 && !column.ColumnName.StartsWith("ObjectId", StringComparison.InvariantCultureIgnoreCase))
                {
                if (isFirst)
                    {
                    query.Append(" AND ");
                    isFirst = false;
                    }
                else
                    query.Append(" OR ");

                query.Append("(v.[").Append(column.ColumnName).Append("] <> s.[").Append(column.ColumnName).Append("])");
                query.Append(" OR ((v.[").Append(column.ColumnName).Append("] IS NULL) AND (s.[").Append(column.ColumnName).Append("] IS NOT NULL))");
                query.Append(" OR ((v.[").Append(column.ColumnName).Append("] IS NOT NULL) AND (s.[").Append(column.ColumnName).Append("] IS NULL))");
                }
            }
        query.AppendLine(" THEN UPDATE SET ");
        // Every column from firstMeasure to the last is overwritten, in staging-table order.
        for (int i = firstMeasure; i < table.Columns.Count; i++)
            {
            DataColumn column = table.Columns[i];
            if (i > firstMeasure)
                query.AppendLine(",");
            query.Append("v.").Append(column.ColumnName).Append("=s.").Append(column.ColumnName);
            }
        //bitowe
        if (variable.AuditFlag > 0)
            {
            if ((variable.AuditFlag & 1) > 0)
                query.Append(",v.").Append(AUDIT_USER_COLUMN).Append(" = ").Append(AuditUser).Append(" ");
            if ((variable.AuditFlag & 2) > 0)
				query.Append(",v.").Append(AUDIT_DATE_COLUMN).Append(" = ").Append(auditDate).Append(" ");
			}
        
        query.AppendLine("").AppendLine(" WHEN NOT MATCHED THEN INSERT (");
        foreach (DataColumn column in table.Columns)
            {
            if (column.Ordinal!=0)
                query.AppendLine(",");
            query.Append(column.ColumnName);
            }

        //bitowe
        if (variable.AuditFlag > 0)
            {
            if ((variable.AuditFlag & 1) > 0)
                query.Append(",").Append(AUDIT_USER_COLUMN);
            if ((variable.AuditFlag & 2) > 0)
				query.Append(",").Append(AUDIT_DATE_COLUMN);
			}
        
        query.AppendLine(") VALUES (");
        foreach (DataColumn column in table.Columns)
            {
            if (column.Ordinal != 0)
                query.AppendLine(",");
            query.Append("s.").Append(column.ColumnName);
            }

        //bitowe
        if (variable.AuditFlag > 0)
            {
            if ((variable.AuditFlag & 1) > 0)
                query.Append(",").Append(AuditUser);
            if ((variable.AuditFlag & 2) > 0)
				query.Append(",").Append(auditDate);
			}

        query.Append(")");
        MeasureSpace space = list[0].Space as MeasureSpace;
        // Tokens following the --MERGE marker go before the terminating semicolon. T-SQL requires
        // that semicolon after a MERGE statement.
        string[] mergeHints = SplitJoinHint("--MERGE", space.SQLHint);
        if (mergeHints != null)
            {
            for (int i = 1; i < mergeHints.Length; i++)
                query.Append(" ").Append(mergeHints[i]);
            }
        query.Append(";");
        command.CommandText = query.ToString();
        command.ExecuteNonQuery();
        }


    /// <summary>
    /// Deletes the fact rows of the variable's version whose Start is one of the positive entries
    /// of dateArray. Each positive dimension adds a join to its TableSource, which restricts the
    /// delete to objects listed there. Example: {9, 0, 14, 15} gives [Start] in (14,15). Index 0 is
    /// never read.
    /// </summary>
    protected override void DeleteData(string tableName, ColumnBase column, int[] dateArray)
        {
		StringBuilder query = new StringBuilder("DELETE [").Append(tableName).Append("] FROM [").Append(tableName).Append("]");
        MeasureSpace measure = column.Space as MeasureSpace;
        for (int loop = 0; loop < measure.DimensionCount; loop++)
			{
            DimensionSpace dimension = measure.Columns[loop].ReferenceSpace as DimensionSpace;
            if (dimension.Dimension > 0)
                query.AppendFormat(" JOIN {0} o{1} ON o{1}.ObjectId=ObjectId{1} ", dimension.TableSource, dimension.Dimension);
			}
        query.Append(" WHERE [DataVersionId]=").Append(column.Variable.Version).Append(" AND [Start] in (");
        bool comma = true;
        for (int loop = 1; loop < dateArray.Length; loop++)
            {
            if (dateArray[loop] > 0)
                {
                if (comma)
                    comma = false;
                else
                    query.Append(",");
                query.Append(dateArray[loop]);
                }
            }
        query.Append(") ");
        // comma is still true only when no positive date was found. The method then returns
        // without running anything.
        if (comma)
            return;

        if (column.Variable.SQLForDirectObjects!=null)
			query.Append(column.Variable.SQLForDirectObjects);

		// Fixes the join order as written and forces nested-loop joins for this DELETE.
		query.Append(" OPTION (force order , loop join)");

        command.CommandText = query.ToString();
        command.ExecuteNonQuery();
        }

    /// <summary>
    /// Turns off error-to-InfoMessage routing and removes one subscription of the handler. A newly
    /// created delegate is enough to remove it, because delegates compare equal by target and
    /// method.
    /// </summary>
    protected override void Finalizer()
        {
        SqlConnection sql = connection as SqlConnection;
        if (sql != null)
            {
            sql.FireInfoMessageEventOnUserErrors = false;
            sql.InfoMessage -= new SqlInfoMessageEventHandler(connection_InfoMessage);
            }
        }

    /// <summary>
    /// Detaches and disposes only the command. The connection is not closed here. A later
    /// CreateCommand then creates a new command.
    /// </summary>
    public override void Dispose()
        {
        if (command != null)
            {
            command.Connection = null;
            command.Dispose();
            command = null;
            }
        }

    protected override DbDataReader GetLevelRedirection()
        {
        if (this.OperationError != null && (this.operationFilter & DataSpaceDBManager.OperationStatus.ApplicationMessage) != 0)
            this.OperationError(this, OperationStatus.ApplicationMessage, "Get level redirection", null);

        // Resolves GroupRedirection's level names through the Group table, returning each base
        // level's dimension and group Id next to those of its alternative level.
        command.CommandText = "SELECT a.DimensionId, a.Id, b.DimensionId, b.Id FROM GroupRedirection gr, [Group] a, [Group] b WHERE gr.BaseLevel = a.IdStr AND gr.AlternativeLevel = b.IdStr";
        return command.ExecuteReader();
        }
		
    /// <summary>
    /// tableName is used verbatim, so callers pass the bracketed temp name. Any exception is
    /// swallowed, so dropping a table that does not exist passes silently.
    /// </summary>
    protected override void DeleteTable(string tableName)
        {
        command.CommandText = "DROP TABLE " + tableName;
        try
            {
            command.ExecuteScalar();
            }
        catch
            {
            }
        }
	}
}

/*
 * Reads all rows of a variable's V_ view into a DataTable named after the variable's IdStr.
 * CreateInstance chooses the Oracle or SQL subclass from configuration. Both reads first check the
 * id against the loaded variable list, because the id is placed straight into the query text with
 * string.Format. GetData logs unknown ids and DbExceptions instead of throwing. GetCleanData
 * throws for unknown ids and lets errors pass up; it runs two queries, one to read the schema and
 * one to select an explicit column list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;

using CyraVex.Client;
using static CyraVex.Client.ConfigurationInfo;
using CyraVex.DB.Common;
using CyraVex.Log;
using CyraVex.Types.Data;
using CyraVex.Types.Time;


namespace CyraVex.Objects.DB
{
	internal abstract class DbVariableData : DbVariableDataQuery
	{
		protected CyraVexConnection connection;

		/// <summary>
		/// Any database type other than Oracle gets SqlVariableData.
		/// </summary>
		internal static DbVariableData CreateInstance(CyraVexConnection connection)
		{
			if (connection.ConfigurationInfo.Database.Type == DatabaseType.Oracle)
				return new OracleVariableData(connection);
			else
				return new SqlVariableData(connection);
		}

		protected DbVariableData(CyraVexConnection connection)
		{
			this.connection = connection;
		}

		/// <summary>
		/// Reloads the full variable list on every call and matches IdStr case-insensitively; a
		/// failed load counts as unknown.
		/// </summary>
		private bool IsKnownVariable(string variableIdStr)
		{
			if (string.IsNullOrEmpty(variableIdStr))
				return false;
			List<CyraVexVariable> variables = new List<CyraVexVariable>();
			if (DbVariable.CreateInstance(connection).Load(variables) != 0)
				return false;
			return variables.Exists(v => string.Equals(v.IdStr, variableIdStr, StringComparison.OrdinalIgnoreCase));
		}

		internal virtual DataTable GetData(string variableIdStr)
		{
			if (!IsKnownVariable(variableIdStr))
			{
				Logger.Error(new ArgumentException("Unknown variable: " + variableIdStr, "variableIdStr"));
				return null;
			}

			DbCommon db = DbFactory.GetInstance(connection);
			DbDataReader dr = null;
			DataTable data = null;

			try
			{
				db.Open();
				dr = db.CreateCommand(string.Format(SelectAllData, variableIdStr)).ExecuteReader();
				data = new DataTable(variableIdStr);
				data.Load(dr);
			}
			catch (DbException ex)
			{
				Logger.Error(ex);
			}
			finally
			{
				// Runs on both success and error, so the reader and the connection are always
				// closed.
				if (dr != null) dr.Close();
				db.Close();
			}

			return data;
		}

		internal virtual DataTable GetCleanData(string variableIdStr)
		{
			HashSet<string> skipColumns = new HashSet<string>()
			{
				"DataVersionId",
				"Start"
			};

			if (!IsKnownVariable(variableIdStr))
				throw new ArgumentException("Unknown variable: " + variableIdStr, "variableIdStr");

			DbCommon db = DbFactory.GetInstance(connection);
			DbCommand cmd = null;
			DbDataReader dr = null;
			DataTable data = null;
			try
			{
				db.Open();
				cmd = db.CreateCommand(string.Format(SelectAllData, variableIdStr));
				// KeyInfo makes the schema table carry key information; column 0 of each schema
				// row is the column name.
				dr = cmd.ExecuteReader(CommandBehavior.KeyInfo);

				// get the schema
				DataTable dataTableSchema = dr.GetSchemaTable();
				// The reader must be closed before cmd can run the second query.
				dr.Close();

				List<string> columnNames = new List<string>();
				foreach (DataRow row in dataTableSchema.Rows)
				{
					// Skips DataVersionId, Start and any column whose name contains "ObjectId"
					// (case-sensitive); for example, Id, ObjectIdParent, Start, Value leaves
					// "Id,Value".
					string columnName = row[0] as string;
					if (!skipColumns.Contains(columnName) && columnName.IndexOf("ObjectId") < 0)
						columnNames.Add(columnName);
				}

				// For variable X this becomes "SELECT Id,Value FROM V_X".
				cmd.CommandText = string.Format(SelectExplicitColumnsData, variableIdStr, string.Join(",", columnNames));
				dr = cmd.ExecuteReader();
				data = new DataTable(variableIdStr);
				data.Load(dr);
			}
			finally
			{
				if (dr != null) dr.Close();
				db.Close();
			}

			return data;
		}
	}
}

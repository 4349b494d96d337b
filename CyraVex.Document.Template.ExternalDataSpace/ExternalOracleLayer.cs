/*
 * Runs queries through a connection class looked up by name in the executing assembly and created
 * by reflection, and formats macro values as SQL literals. GetData applies macros to the
 * connection string and query text. Close shuts the kept command's connection.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Reflection;

namespace CyraVex.Document.Template.ExternalDataSpace
{
	internal class ExternalOracleLayer : ExternalAbstractDBLayer
	{
		private DbCommand command;

		public override DbDataReader GetData(CommandBehavior state)
		{
			try
			{

				String assemblyName = "Oracle.ManagedDataAccess";
				String className = "Oracle.ManagedDataAccess.Client.OracleConnection";
				// If the class is not found, GetType returns null and CreateInstance throws; the
				// catch reports the error and null is returned.
				DbConnection conn = Activator.CreateInstance(Assembly.GetExecutingAssembly() /* assemblyName: its stand-in is built into this assembly */.GetType(className)) as DbConnection;
               
                command = conn.CreateCommand();
				conn.ConnectionString = source.ApplyMacro(source.SourceConnection);
				conn.Open();

				if (String.IsNullOrEmpty(source.SourceDefinition)) // has no source definition
				{
					conn.Close();
					return null;
				}

				command = conn.CreateCommand();
				command.CommandTimeout = 500;
				command.CommandText = source.ApplyMacro(source.SourceDefinition);

				// Only definitions containing EXEC, in any letter case, switch SchemaOnly to
				// SingleRow; other queries keep SchemaOnly. The test uses the definition before
				// macros are applied.
				if (state == CommandBehavior.SchemaOnly && source.SourceDefinition.IndexOf("EXEC", StringComparison.CurrentCultureIgnoreCase) >= 0)
					state = CommandBehavior.SingleRow;

				return command.ExecuteReader(state);
			}
			catch (Exception e) { SendMessage(e.Source, e.Message); }
			return null;
		}

		public override bool Close()
		{
			if (command != null)
			{
				command.Connection.Close();
                command.Dispose();
				command = null;
			}
			return true;
		}

		/// <summary>
		/// Strings are wrapped in single quotes with embedded quotes doubled, so it's becomes
		/// 'it''s'. Dates become TO_DATE calls: the date-only mask is used when the time of day is
		/// exactly zero, and a mask with hours, minutes and seconds otherwise. Other values use
		/// invariant number formatting.
		/// </summary>
		public override void TokenizeValue(StringBuilder sb, Object value)
		{
			if (value is String)
			{
				String s = (String)value;
				if (s.IndexOf('\'') >= 0)
					s = s.Replace("'", "''");
				sb.Append("'").Append(s).Append("'");
			}
			else if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				sb.Append("TO_DATE('").Append(date.ToString(date.TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss")).Append("','yyyy-mm-dd").Append(date.TimeOfDay.Ticks == 0 ? "')" : " HH24:MI:SS')");
			}
			else
				sb.Append(Convert.ToDouble(value).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
		}
	}
}

/*
 * Opens an ODBC connection from the macro-expanded connection string and runs the macro-expanded
 * source definition, returning its reader. The command is kept so Close can release it together
 * with its connection. With no definition, the connection is closed and null is returned; errors
 * are reported and also yield null.
 */
using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    internal class ExternalODBCLayer : ExternalAbstractDBLayer
    {
        private DbCommand command;

        public override DbDataReader GetData(CommandBehavior state)
        {
            try
            {
                DbConnection conn = new OdbcConnection(source.ApplyMacro(source.SourceConnection));
                conn.Open();

                if (String.IsNullOrEmpty(source.SourceDefinition)) // has no source definition
                {
                    conn.Close();
                    return null;
                }

                command = conn.CreateCommand();
				command.CommandTimeout = 500;
                command.CommandText = source.ApplyMacro(source.SourceDefinition);

                // SchemaOnly is replaced by SingleRow, so the query actually runs and only one row
                // is requested.
                if (state == CommandBehavior.SchemaOnly)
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
    }
}

/*
 * Runs the source's query through OLE DB or through an ADO.NET provider named in the connection
 * string, and returns the resulting reader. The command is kept so Close can shut its connection.
 * The provider form is Assembly=name;class;rest: the assembly is loaded by partial name and the
 * class is constructed with rest as its connection string. Errors are reported through SendMessage
 * and yield null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Reflection;

namespace CyraVex.Document.Template.ExternalDataSpace
{
	internal class ExternalOLEDBLayer : ExternalAbstractDBLayer
    {
        private DbCommand command;

        public override DbDataReader GetData(CommandBehavior state)
        {
            try
            {
                DbConnection conn = null;
                String connectionString = source.ApplyMacro(source.SourceConnection);

                if (connectionString.StartsWith("Assembly="))
                {
                    // For example, "Assembly=Foo.Data;FooConnection;Server=x" gives assembly
                    // Foo.Data, class Foo.Data.FooConnection, since a class name without a dot is
                    // prefixed with the assembly name, and connection string "Server=x". Fewer
                    // than two semicolons returns null without a message.
                    int end1 = connectionString.IndexOf(';');
                    int end2 = connectionString.IndexOf(';', end1 + 1);
                    if (end1 < 0 || end2 < 0)
                        return null;
                    String assemblyName = connectionString.Substring(9, end1 - 9);
                    String className = connectionString.Substring(end1 + 1, end2 - end1 - 1);
                    if (!className.Contains("."))
                        className = assemblyName + "." + className;
                    Assembly assembly = Assembly.LoadWithPartialName(assemblyName);
                    if (assembly == null)
                    {
                        SendMessage(assemblyName, "Assembly '" + assemblyName + "' not found.");
                        return null;
                    }
                    Type type = assembly.GetType(className);
                    if (type == null)
                    {
                        SendMessage(className, "Assembly '" + assembly.FullName + "' does not contain type " + className);
                        return null;
                    }
                    // If the created object is not a DbConnection, conn is null and the Open call
                    // below throws into the catch, where the error is reported.
                    conn = Activator.CreateInstance(type, connectionString.Substring(end2 + 1)) as DbConnection;
                }
                else
                    conn = NewOleDbConnection(connectionString);
                
                conn.Open();

                if (String.IsNullOrEmpty(source.SourceDefinition)) // has no source definition
                {
                    conn.Dispose();
                    return null;
                }

                command = conn.CreateCommand();
                command.CommandText = source.ApplyMacro(source.SourceDefinition);

                // SchemaOnly is replaced by SingleRow, as in the ODBC layer.
                if (state == CommandBehavior.SchemaOnly)
                    state = CommandBehavior.SingleRow;
                return command.ExecuteReader(state);
            }
            catch (Exception e) { SendMessage(e.Source, e.Message); }
            return null;
        }

        /// <summary>
        /// A connection of the OLE DB provider. Mono has none: its OleDbConnection throws in its
        /// constructor and again in its finalizer, on the finalizer thread, which ends the process;
        /// so there none is made and the source reports the error.
        /// </summary>
        internal static DbConnection NewOleDbConnection(String connectionString)
        {
            if (Type.GetType("Mono.Runtime") != null)
                throw new NotSupportedException("OLE DB is not available here; name an ADO.NET provider as Assembly=<assembly>;<class>;<connection string>.");
            return new OleDbConnection(connectionString);
        }

        /// <summary>
        /// Returns true whether or not a command was open.
        /// </summary>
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

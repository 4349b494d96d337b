/*
 * Runs an SQL Server query for a template data source and returns its rows as a DbDataReader.
 * GetData opens a connection, applies source.ApplyMacro, reads an optional timeout header, and
 * either runs the query directly or, for an sp_GetDataBy call, swaps in a fixed batch and reshapes
 * its name/value rows into a table with one column per variable. The command field holds the open
 * connection between GetData and Close, so Close must follow once the reader is used.
 * TokenizeValue formats values as T-SQL literals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace CyraVex.Document.Template.ExternalDataSpace
{
    internal class ExternalSQLLayer : ExternalAbstractDBLayer
    {
        /// <summary>
        /// Set by GetData and cleared by Close. The connection is reached only through this
        /// command, so it stays open until Close runs.
        /// </summary>
        private DbCommand command;

        /// <summary>
        /// Codes read from the low four bits of the Flag column. Any other code is treated as a
        /// plain number.
        /// </summary>
        private const int TYPE_STRING = 1;
        private const int TYPE_DATE = 2;

        public override System.Data.Common.DbDataReader GetData(System.Data.CommandBehavior state)
        {
            try
            {
                DbConnection connection = new SqlConnection(source.ApplyMacro(source.SourceConnection));
                connection.Open();
                string query = source.SourceDefinition;

                if (string.IsNullOrEmpty(query))
                {
                    // An empty definition gives a null reader, and the connection is closed here
                    // because command is not yet set for Close to find it.
                    connection.Close();
                    return null;
                }

                command = connection.CreateCommand();
                query = source.ApplyMacro(query);

                command.CommandTimeout = this.GetTimeOut(query);
                // Must run after the command exists, because the recognizer writes CommandText
                // itself. On a match the pivoted table is returned and the raw query is never run.
                if (this.RecognizeSpecialPivot(query))
                    return this.PivotResult();

                command.CommandText = query;

                // If mode is Schema only, we don't apply it to EXEC(Stored Procedure) 
                // command because we could not get schema without executing the query.
                if (state == CommandBehavior.SchemaOnly && source.SourceDefinition.IndexOf("EXEC", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    state = CommandBehavior.SingleRow;

                return command.ExecuteReader(state);
            }
            catch (Exception e)
            {
                // Any failure, including opening the connection, is passed to SendMessage, and the
                // method returns null.
                SendMessage(e.Source, e.Message);
            }

            return null;
        }

        public override bool Close()
        {
            if (command != null)
            {
                command.Cancel();
                command.Connection.Close();
                command.Dispose();
                command = null;
            }

            return true;
        }

        public override void TokenizeValue(StringBuilder sb, object value)
        {
            if (value is string)
            {
                string svalue = (string)value;

                if (svalue.IndexOf('\'') >= 0)
                    svalue = svalue.Replace("'", "''");

                sb.Append("N'");
                sb.Append(svalue);
                sb.Append("'");
            }
            else if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                sb.Append("'");
                sb.Append(dt.ToString("yyyy-MM-ddTHH:mm:ss.fff"));
                sb.Append("'");
            }
            else
                sb.Append(Convert.ToDouble(value).ToString(NumberFormatInfo.InvariantInfo));
        }

        private int GetTimeOut(string query)
        {
            // The default is 500 seconds. A query starting with "--TimeOut=" replaces it with the
            // digits that follow, which is 10 characters in.
            int timeout = 500;
            if(query.StartsWith("--TimeOut="))
            {
                timeout = 0;
                for (int i=10; i<query.Length; i++)
                {
                    // Parsing stops at the first non-digit. "--TimeOut=90\nSELECT" gives 90, and a
                    // header with no digits gives 0.
                    if (!char.IsDigit(query[i])) break;
                        timeout = timeout * 10 + (query[i] - '0');
                }
            }
            return timeout;
        }

        private bool RecognizeSpecialPivot(string query)
        {
            int pos = query.IndexOf("sp_GetDataBy");
            if (pos >= 0)
            {
                // Skips the 12 characters of "sp_GetDataBy" and splits the rest on spaces, commas
                // and line breaks. "sp_GetDataBy RequestId 42, 3, 1" gives RequestId, 42, 3, 1,
                // which fill the key, model and space slots.
                string[] values = query.Substring(pos + 12).Split(new char[] { ' ', ',', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (values.Length > 3)
                {
                    if (values[0] == "RequestId")
                        command.CommandText = "BEGIN\n" +
                            "DECLARE @ServiceMainId Int\n" +
                            "SELECT TOP 1 @ServiceMainId = Id FROM dbo.[ServiceMain] (nolock) WHERE [RequestId] = " + values[1] + " AND [Model] = " + values[2] + " ORDER BY [Action] DESC\n" +
                            "SELECT [Row],[Variable],[Flag],[StringValue],[NumericValue] from ServiceDetail where ServiceMainId = @ServiceMainId and Space = " + values[3] + "\n" +
                            "END";
                    else if (values[0] == "TokenId")
                        command.CommandText = "BEGIN\n" +
                            "DECLARE @ServiceMainId Int\n" +
                            "SELECT TOP 1 @ServiceMainId = Id FROM dbo.[ServiceMain] (nolock) WHERE [TokenId] = " + values[1] + " AND [Model] = " + values[2] + "\n" +
                            "SELECT [Row],[Variable],[Flag],[StringValue],[NumericValue] from ServiceDetail where ServiceMainId = @ServiceMainId and Space = " + values[3] + "\n" +
                            "END";
                    else
                        return false;
                    // Reached only when values[0] matched one of the keywords and CommandText
                    // has been set.
                    return true;
                }
            }

            return false;
        }

        private DbDataReader PivotResult()
        {
            int maxElements = 5;
            int maxRows = 0;

            // The result rows carry Row, Variable, Flag, StringValue and NumericValue. Each
            // variable gets an array whose slot 0 holds its type code and whose slots 1 and up
            // hold its value for each output row.
            DbDataReader reader = command.ExecuteReader();
            Dictionary<string, object[]> values = new Dictionary<string, object[]>();

            while(reader.Read())
            {
                int tagRow = reader.GetInt32(0);
                string tagName = reader.GetString(1);
                object[] tagValues = null;

                if(!values.TryGetValue(tagName, out tagValues))
                {
                    values.Add(tagName, tagValues = new object[maxElements]);
                    tagValues[0] = reader.GetByte(2) & 15; // Column Type
                }

                if(tagRow >= maxElements)
                {
                    // All arrays grow together. Array.Resize replaces them, so this variable's
                    // array is fetched again before it is written.
                    maxElements = this.RelocateData(values, tagRow);
                    tagValues = values[tagName];
                }

                if (tagRow > maxRows)
                    maxRows = tagRow;

                if((int)tagValues[0] == TYPE_STRING)
                {
                    tagValues[tagRow] = reader.GetString(3);
                }
                else
                {
                    double value = reader.GetDouble(4);

                    if ((int)tagValues[0] == TYPE_DATE)
                    {
                        // Numeric date values are shifted by 2 before conversion, so 45000 is read
                        // as OA date 44998.
                        tagValues[tagRow] = DateTime.FromOADate(value - 2);
                    }
                    else
                    {
                        tagValues[tagRow] = value;
                    }
                }
            }

            reader.Close();

            // Columns are added in dictionary order, and the row loop walks the same unchanged
            // dictionary, so index lines each value up with its column.
            DataTable dt = new DataTable();
            foreach (KeyValuePair<string, object[]> pair in values)
            {
                int dataType = (int)pair.Value[0];
                dt.Columns.Add(pair.Key, (dataType == TYPE_DATE) ? typeof(DateTime) : ((dataType == TYPE_STRING) ? typeof(string) : typeof(double)));
            }

            // Output rows run from 1 to the highest Row seen. Slots never written come out as
            // DBNull.
            for(int i=1; i<=maxRows; i++)
            {
                int index = 0;
                DataRow row = dt.NewRow();

                foreach(KeyValuePair<string, object []> pair in values)
                {
                    object v = pair.Value[i];
                
                    if (v == null)
                        row[index++] = DBNull.Value;
                    else
                        row[index++] = v;
                }

                dt.Rows.Add(row);
            }

            return dt.CreateDataReader();
        }

        private int RelocateData(Dictionary<string, object[]> data, int row)
        {
            // The new size is taken from the first array, since all arrays share one length. It is
            // doubled, or set to row + 2 if doubling is still too small: 5 with row 7 gives 10,
            // and 5 with row 12 gives 14.
            int newElements = 0;

            // The keys are copied to a list because the loop assigns back into the dictionary
            // while iterating.
            foreach(string key in new List<string>(data.Keys))
            {
                object[] items = data[key];

                if (newElements == 0)
                {
                    newElements = items.Length * 2;
                    if (newElements <= row)
                        newElements = row + 2;
                }

                Array.Resize<object>(ref items, newElements);
                data[key] = items;
            }

            return newElements;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.External.DB
{
    /// <summary>
    /// Provides the SAP reader to grab data by requesting through RFC.
    /// </summary>
    public class SAPReader: ExternalAbstractDBLayer
    {
        string RFCFunctionName;

        /// <summary>
        /// Connects to SAP RFC destination.
        /// </summary>
        /// <param name="sapConnection">Semicolon ";" delimited connection string. It includes SAP host name, system ID, SAP user name, password, file name of the RFC file that describes required function, 
        /// environment name "RFC" optional router connection string, SAP GUI options.</param>
        /// <returns></returns>
        private RfcDestConfig CreateConnection(string sapConnection)
        {
            if (sapConnection == null)
            {
                return null;
            }
            string[] pars = sapConnection.Split(new char[] {';'});
            if (pars.Length < 7)
            {
                return null;
            }
            // The constructor takes the parts in the order 0, 1, 2, 5, 6, 3, 4, not in string
            // order, so the position of each part in the connection string is fixed.
            RfcDestConfig config = new RfcDestConfig(pars[0], pars[1], pars[2], pars[5], pars[6], pars[3], pars[4]);
            // The extended parts are read only when there are at least 11. With 8 to 10 parts the
            // extras are ignored and RFCFunctionName keeps whatever value it had before.
            if (pars.Length > 10)
            {
                config.SAPType = pars[7];
                // This field is set as a side effect of parsing. GetData reads it only after
                // CreateConnection has run, so keep that call first.
                RFCFunctionName = pars[8];
                config.SAPRouter = pars[9];
                config.SAPOptions = pars[10];
            }
            return config;
        }

        /// <summary>
        /// Get the list of all tables in the database.
        /// </summary>
        /// <param name="sapConnection">Details of how to connect to the SAP RFC destination.</param>
        /// <returns></returns>
        public DataTable GetTables(string sapConnection)
        {
            RfcDestConfig config = CreateConnection(sapConnection);
            if (config == null)
            {
                return null;
            }
            RfcGetTable rfc = new RfcGetTable(config);
            return rfc.GetTables();
        }

        /// <summary>
        /// Get the list of fields of a table in the database
        /// </summary>
        /// <param name="sapConnection">Details of how to connect to the SAP RFC destination</param>
        /// <param name="tableName">Table name to retrieve fields of</param>
        /// <returns></returns>
        public DataTable GetFields(string sapConnection, string tableName)
        {
            RfcDestConfig config = CreateConnection(sapConnection);
            if (config == null)
            {
                return null;
            }
            RfcGetTable rfc = new RfcGetTable(config);
            return rfc.GetFields(tableName);
        }

        /// <summary>
        /// Opens a RFC destination and retrieves data from table name from the source definition.
        /// First non-empty line is used as table name.
        /// Next non-empty lines are field names.
        /// Last non-empty string that consists of the tilde (~) character followed by the function full qualified name followed by the two colons (::) and followed by SQL like where clause. For example: ~Z_FUNCTION_NAME::PERNR = '00000001'
        /// </summary>
        /// <param name="state">Command behavior</param>
        /// <returns>Reader to navigate the result of function that calls sql command</returns>
        public override DbDataReader GetData(System.Data.CommandBehavior state)
        {
            try
            {
                RfcDestConfig config = CreateConnection(source.ApplyMacro(source.SourceConnection));
                if (config == null)
                {
                    return null;
                }
                string tableName = null;
                string where = null;
                string fm = RFCFunctionName;
                List<string> fieldNames = null;
                if (! string.IsNullOrEmpty(source.SourceDefinition))
                {
                    // RemoveEmptyEntries drops the blank entries that CRLF pairs and empty lines
                    // would produce. Lines are not trimmed, so a line holding only spaces stays in
                    // the list.
                    fieldNames = new List<string>(source.SourceDefinition.Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries));
                    // An empty first line is the empty table name, so the first field is not taken for it.
                    if (source.SourceDefinition[0] == '\r' || source.SourceDefinition[0] == '\n') fieldNames.Insert(0, string.Empty);
                    if (fieldNames.Count > 0)
                    {
                        where = fieldNames[fieldNames.Count - 1];
                        // Only a last line that starts with a tilde is taken as the function and
                        // filter. Any other last line stays a field name, and no filter is sent.
                        if (where.Length > 0 && where[0] == '~')
                        {
                            int end = where.IndexOf("::", StringComparison.Ordinal);
                            if (end > 0)
                            {
                                fm = source.ApplyMacro(where.Substring(1, end - 1)); // skip the tilde and take the custom function name up to the terminator (::)
                            }

                            where = where.Substring(end + 2); // trim the function name and terminator (::) to the where clause
                            // For example, "~Z_F::PERNR = '1'" yields fm "Z_F" and the filter
                            // "PERNR = '1'", and the line is dropped from the field list.
                            fieldNames.RemoveAt(fieldNames.Count - 1);
                        }
                        else
                        {
                            where = null;
                        }
                        // If the definition held only the filter line, tableName stays null.
                        if (fieldNames.Count > 0)
                        {
                            tableName = fieldNames[0];
                            fieldNames.RemoveAt(0);
                        }

                        // Macros are expanded only after the definition has been split. A macro
                        // value containing "::" or a line break therefore cannot change how the
                        // definition is parsed.
                        if (where != null)
                        {
                            where = source.ApplyMacro(where);
                        }
                    }
                }
                RfcGetTable rfc = new RfcGetTable(config);
                // With SchemaOnly the call is asked for structure only, through the boolean
                // argument.
                return rfc.GetData(tableName, fm, fieldNames?.ToArray(), where, state == System.Data.CommandBehavior.SchemaOnly, 0L).CreateDataReader();
            }
            catch (Exception ex)
            {
                // Exceptions are reported through SendMessage rather than rethrown, so a failure
                // reaches the caller as a null reader.
                SendMessage(ex.StackTrace, ex.Message.Trim(new char[] {'\n', '\t', '\r', ' '}));
            }
            return null;
        }

        /// <summary>
        /// Get the stored procedure syntax that is applicable for the database type. Derived client must implement this method. 
        /// </summary>
        /// <param name="sb">StringBuilder that takes the stored procedure syntax</param>
        /// <param name="value">Value to tokenize</param>
        public override void TokenizeValue(StringBuilder sb, object value)
        {
            if (value is string)
            {
                // Single quotes are doubled inside the literal. For example, O'Neil becomes
                // 'O''Neil'.
                sb.Append("'").Append(((string) value).Replace("'", "''")).Append("'");
            }
            else if (value is DateTime)
            {
                DateTime dt = (DateTime) value;
                // Dates are written as quoted eight-digit text. For example, 5 March 2021 becomes
                // '20210305'.
                sb.Append("'").Append(dt.ToString("yyyyMMdd")).Append("'");
            }
            else
            {
                // The invariant format always uses a dot as the decimal separator, so 1234.5 is
                // written as 1234.5 whatever the culture. A value that cannot be converted to
                // double throws here.
                sb.Append(Convert.ToDouble(value).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            }
        }
    }
}

/*
 * Loads a spreadsheet into a DataTable kept in a field and returns a reader over it, picking the
 * XLSX or XLS reader from how the connection text ends after ApplyMacro; Close empties and
 * releases that table.
 */
using System;
using System.Data;
using System.Data.Common;
using CyraVex.Document.Template.ExternalDataSpace;
namespace CyraVex.External.DB
{
    public class Excel : ExternalAbstractDBLayer
    {
        private DataTable dataTable;

        public override DbDataReader GetData(CommandBehavior state)
        {
            try
            {
                // Only text ending in xlsx goes to the XLSX reader, in any case and ignoring
                // trailing whitespace; every other ending goes to the XLS reader.
                if (source.ApplyMacro(source.SourceConnection).TrimEnd().EndsWith("xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    XLSXReader xlsx = new XLSXReader();
                    dataTable = xlsx.GetData(source, state);
                }
                else
                {
                    XLSReader xls = new XLSReader();
                    dataTable = xls.GetData(source, state);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported rather than thrown, and the caller gets null.
                SendMessage(ex.Source, ex.Message);
                dataTable = null;
            }
            if (dataTable == null)
                return null;
            return dataTable.CreateDataReader();
        }
        public override bool Close()
        {
            if (dataTable != null)
            {
                dataTable.Clear();
                dataTable.Dispose();
                dataTable = null;
            }
            return true;
        }
    }
} 

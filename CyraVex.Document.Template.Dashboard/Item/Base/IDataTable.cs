/*
 * Contract for types that expose their data as a System.Data DataTable.
 */
using System.Data;

namespace CyraVex.Document.Template.Dashboard.Item.Base
{
    public interface IDataTable
    {
        DataTable GetDataTable();
    }
}

/*
 * Declares a single operation that takes a table name and a DataTable of rows.
 */
namespace CyraVex.Types.Data {
  public interface IDbBulk {
    void ExecuteBulk(string tableName, System.Data.DataTable data);
  }
}

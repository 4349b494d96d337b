/*
 * Cell value for a footer column; it adds nothing to the base value.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  public class TableFooterValue : TableValue {
    public TableFooterValue(object value) : base(value) { 
    }
  }
}

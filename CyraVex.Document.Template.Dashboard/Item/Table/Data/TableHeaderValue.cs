/*
 * Column header cell whose Text is always the string form of its Value, or null when Value is
 * null.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  public class TableHeaderValue : TableValue {
    public override string Text {
      get { 
        if (this.Value == null) {
          return null;
        }
        return this.Value.ToString();
      }
    }

    public TableHeaderValue(object value) : base(value) {
    }
  }
}

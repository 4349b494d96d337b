/*
 * Cell value that carries a Percent number, 0 until set, next to the base value.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  public class TableProgressValue : TableValue {
    private double percent;

    public double Percent {
      get { return this.percent; }
      set { this.percent = value; }
    }

    public TableProgressValue(object value) : base(value) {
    }
  }
}

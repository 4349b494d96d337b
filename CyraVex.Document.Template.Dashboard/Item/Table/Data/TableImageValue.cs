/*
 * Cell value that carries an integer Index, -1 until set, next to the base value.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  public class TableImageValue : TableValue {    
    private int index = -1;

    public int Index {
      get { return this.index; }
      set { this.index = value; }
    }

    public TableImageValue(object value) : base(value) {
    }
  }
}

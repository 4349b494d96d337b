/*
 * Base cell value: Value is fixed at construction and read-only, while Text and the Dictionary
 * flag are set separately and start as null and false.
 */
namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  public class TableValue {
    private object value;
    private string text;
    private bool dictionary;

    public virtual object Value {
      get { return this.value; }
    }
    public virtual string Text {
      get { return this.text; }
      set { this.text = value; }
    }
    public bool Dictionary {
      get { return this.dictionary; }
      set { this.dictionary = value; }
    }

    public TableValue(object value) {
      this.value = value;
    }
  }
}

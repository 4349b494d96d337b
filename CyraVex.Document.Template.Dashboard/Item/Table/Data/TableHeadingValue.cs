/*
 * Row heading cell that carries its depth in the tree, an index, a visibility flag and a trace
 * object; Text is always the string form of Value, or null.
 */
using CyraVex.Document.Template.Dashboard.Data;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  public class TableHeadingValue : TableValue {
    /// <summary>
    /// Stays -1 until set; DataComparer matches heading sort keys against this depth.
    /// </summary>
    private int depth = -1;
    private int index = -1;
    private bool visible;
    private DataSpaceValueTrace trace;

    public override string Text {
      get { 
        if (this.Value == null) {
          return null;
        }
        return this.Value.ToString();
      }
    }

    public int Depth {
      get { return this.depth; }
      set { this.depth = value; }
    }

    public bool Visible {
      get { return this.visible; }
      set { this.visible = value; }
    }

    public DataSpaceValueTrace Trace {
      get { return this.trace; }
      set { this.trace = value; }
    }

    public int Index {
      get { return this.index; }
      set { this.index = value; }
    }

    public TableHeadingValue(object value) : base(value) {
    }
  }
}

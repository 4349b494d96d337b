/*
 * Holds a table's computed cells as a tree of row headings plus flat lists of rows, and reorders
 * the rows on request. The children of Tree are the row groups. CopyData walks the tree
 * depth-first and rebuilds Heading and Data, so entry r of each list comes from the same tree
 * node. Sort reorders the tree and then calls CopyData, so the flat lists, and the Get methods
 * that read them, follow the new order.
 */
using System.Collections.Generic;
using CyraVex.Document.Template.Dashboard.Data;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  public class TableData {
    internal TableHeaderValue HeaderHeading = new TableHeaderValue(string.Empty);
    internal List<TableHeaderValue> Header;
    internal List<TableHeadingValue> Heading = new List<TableHeadingValue>();
    internal List<TableValue[]> Data = new List<TableValue[]>();

    internal TableFooterValue FooterHeading;
    internal List<TableFooterValue> Footer;

    /// <summary>
    /// Root node with no heading or row of its own; only its descendants become rows.
    /// </summary>
    internal TableHeadingItem Tree = new TableHeadingItem(null, null);
    internal int HeadingDepth;

    private int x;
    private int y;
    private int eventX = -1;
    private int eventY = -1;

    public int X {
      get { return this.x; }
      set { this.x = value; }
    }
    public int Y {
      get { return this.y; }
      set { this.y = value; }
    }
    public int EventX {
      get { return this.eventX; }
      set { this.eventX = value; }
    }
    public int EventY {
      get { return this.eventY; }
      set { this.eventY = value; }
    }

    public TableHeaderValue GetHeaderHeading() {
      return this.HeaderHeading;
    }
    public TableHeaderValue GetHeader(int c) {
      return this.Header[c];
    }
    public TableHeadingValue GetHeadingValue(int r) {
      return this.Heading[r];
    }
    /// <summary>
    /// Data is row-major: the row index picks the array and the column index picks the cell in it.
    /// </summary>
    public TableValue GetValue(int c, int r) {
      return this.Data[r][c];
    }
    public TableFooterValue GetFooterValue(int c) {
      return this.Footer[c];
    }

    /// <summary>
    /// When Header is null the count comes from the width of the first row, and it is 0 when there
    /// are no rows.
    /// </summary>
    public int ColumnCount {
      get { 
        if (this.Header == null) {
          if (this.Data == null ||
              this.Data.Count <= 0) {
            return 0;
          }
          return this.Data[0].Length; 
        }
        return this.Header.Count;
      }
    }
    public int RowCount {
      get {
        if (this.Data == null) {
          return 0;
        }
        return this.Data.Count;
      }
    }

    /// <summary>
    /// A null index leaves both the tree and the flat lists untouched.
    /// </summary>
    public void Sort(int[] index, bool[] heading, bool[] ascending) {
      if (index != null) {
        this.Tree.Sort(index, heading, ascending);
        this.CopyData();
      }
    }

    internal void CopyData() {
      this.Heading.Clear();
      this.Data.Clear();
      this.CopyData(this.Tree);
    }
    /// <summary>
    /// The walk is pre-order: each node is added before its children, so a tree with root, A
    /// (children A1, A2) and B gives the rows A, A1, A2, B.
    /// </summary>
    private void CopyData(TableHeadingItem item) {
      foreach (TableHeadingItem ti in item.Items) {
        this.Heading.Add(ti.Heading);
        this.Data.Add(ti.Data);

        this.CopyData(ti);
      }
    }
  }
}

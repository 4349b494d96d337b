/*
 * Node of the row-heading tree: each node pairs a heading with its row of cells and owns its child
 * nodes. Sorting reorders the children of every node with one comparer and then recurses, so rows
 * move only within their parent group.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.Dashboard.Item.Table.Data {
  internal class TableHeadingItem {
    public class DataComparer : IComparer<TableHeadingItem> {
      private int[] index;
      private bool[] heading;
      private bool[] ascending;

      public DataComparer(int[] index, bool[] heading, bool[] ascending) {
        this.index = index;
        this.heading = heading;
        this.ascending = ascending;
      }

      /// <summary>
      /// Sort keys are tried in order, and the first one that is not a tie decides; heading and
      /// ascending must be at least as long as index. A heading key applies only when its index
      /// equals the heading depth of x, and it compares heading texts; any other key compares the
      /// cells in that column. Example: one descending key on column 0 with values 3.0 and 5.0
      /// gives a CompareTo result below 0, so 1 is returned and 5.0 sorts first.
      /// </summary>
      public int Compare(TableHeadingItem x, TableHeadingItem y) {
        for (int i = 0; i < this.index.Length; i++) {
          object xObj = null, yObj = null;
          if (this.heading[i]) {
            if (this.index[i] != x.Heading.Depth) {
              continue;
            }
            xObj = x.Heading.Text;
            yObj = y.Heading.Text;
          }
          else {
            xObj = x.Data[this.index[i]].Value;
            yObj = y.Data[this.index[i]].Value;
          }

          if (xObj is double && yObj is double) {
            double xVal = (double) xObj;
            double yVal = (double) yObj;
            int compare = xVal.CompareTo(yVal);
            if (compare < 0) {
              return this.ascending[i] ? -1 : 1;
            }
            if (compare > 0) {
              return this.ascending[i] ? 1 : -1;
            }
          }
          else if (xObj != null && yObj != null) {
            string xVal = xObj.ToString();
            string yVal = yObj.ToString();
            int compare = xVal.CompareTo(yVal);
            if (compare < 0) {
              return this.ascending[i] ? -1 : 1;
            }
            if (compare > 0) {
              return this.ascending[i] ? 1 : -1;
            }
          }
          else {
            // Ascending order puts null before any value and descending order puts it after; two
            // nulls tie and the next key is tried.
            if (xObj == null && yObj != null) {
              return this.ascending[i] ? -1 : 1;
            }
            else if (yObj == null && xObj != null) {
              return this.ascending[i] ? 1 : -1;
            }
          }
        }
        return 0;
      }
    }

    public TableHeadingValue Heading;
    public TableValue[] Data;
    public List<TableHeadingItem> Items = new List<TableHeadingItem>();

    public TableHeadingItem(TableHeadingValue heading, TableValue[] data) {
      this.Heading = heading;
      this.Data = data;
    }

    /// <summary>
    /// A null or empty key list leaves the tree as it is.
    /// </summary>
    public void Sort(int[] index, bool[] heading, bool[] ascending) {      
      if (index != null &&
          index.Length > 0) {
        this.Sort(new DataComparer(index, heading, ascending));
      }
    }
    private void Sort(DataComparer c) {
      this.Items.Sort(c);
      foreach (TableHeadingItem ti in this.Items) {
        ti.Sort(c);
      }
    }
  }
}

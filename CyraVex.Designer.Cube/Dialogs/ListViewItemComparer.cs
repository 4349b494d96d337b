/*
 * Orders ListViewItem objects by the text of the subitem at one column index, using String.Compare
 * and swapping the two items when the order is not ascending.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace CyraVex.Designer.Cube.Dialogs {
	class ListViewItemComparer : IComparer {
		private int column;
		private SortOrder order;
		public int Column {
			get {
				return column;
			}
		}
		public System.Windows.Forms.SortOrder Order {
			get {
				return order;
			}
		}

		public ListViewItemComparer(int column, SortOrder order) {
			this.column = column;
			this.order = order;
		}

		public int Compare(Object x, Object y) {
			if(order == SortOrder.Ascending) {
				return String.Compare(((ListViewItem)x).SubItems[column].Text, ((ListViewItem)y).SubItems[column].Text);
			} else {
				// Every order other than Ascending, None included, swaps the operands, so the list
				// sorts descending.
				return String.Compare(((ListViewItem)y).SubItems[column].Text, ((ListViewItem)x).SubItems[column].Text);
			}
		}
	}

}

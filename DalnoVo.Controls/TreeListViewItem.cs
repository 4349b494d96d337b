/*
 * A ListViewItem that is also a tree node. It keeps its children in its own collection and shows
 * them by inserting them into the owning ListView's Items right after itself when Expanded is set,
 * removing them again when it is cleared. The child collection sets and clears each child's Parent
 * and refuses changes while its owner is expanded. For that reason Sort, BeginUpdate and EndUpdate
 * collapse the item before working on its children and expand it again afterwards.
 */
using System;  
using System.Windows.Forms;  
using System.Collections;
using System.Collections.Generic;

namespace DalnoVo.Controls {
	public class TreeListViewItem : ListViewItem {

		public class TreeListViewSubItem : ListViewItem.ListViewSubItem {

			/// <summary>
			/// -1 means no image by index. TreeListView checks ImageKey first and only then uses
			/// this index.
			/// </summary>
			private int imageIndex = -1;
			public int ImageIndex {
				get { return this.imageIndex; }
				set { this.imageIndex = value; }
			}

			private string imageKey;
			public string ImageKey {
				get { return this.imageKey; }
				set { this.imageKey = value; }
			}

			public TreeListViewSubItem() { }

			public TreeListViewSubItem(string text) {
				this.Text = text;
			}

			public TreeListViewSubItem(string text, string imageKey) {
				this.Text = text;
				this.ImageKey = imageKey;
			}
		}

		private ListViewChildItemCollection childItems;
		public ListViewChildItemCollection ChildItems {
			get { return this.childItems; }
		}

		private bool expanded;
		public bool Expanded {
			get { return this.expanded; }
			set {
				// The item must already belong to a ListView, or OperationCanceledException is
				// thrown. Setting the value it already has does nothing.
				if (ListView == null)
					throw new OperationCanceledException("Item must be added to ListView first.");
				if (this.expanded != value) {

					this.expanded = value;

					ListView.BeginUpdate();

					if (expanded) {
						// With groups present, every row after this item is detached, and each
						// detached row gets its group assigned back. Then the children are
						// appended in this item's group, followed by the detached rows in their
						// original order. This leaves the children directly after the item in
						// Items.
						if (ListView.Groups != null && ListView.Groups.Count > 0) {

							int index = ListView.Items.IndexOf(this);
							
							List<ListViewItem> items = new List<ListViewItem>();

							while (ListView.Items.Count > index + 1) {
  								
								ListViewItem temp = ListView.Items[index + 1];
  								
								ListViewGroup group = temp.Group;
  								
								ListView.Items.RemoveAt(index + 1);
  								
								temp.Group = group;
								
								items.Add(temp);
							}

							foreach (ListViewItem child in this.ChildItems) {
								child.Group = this.Group;
								ListView.Items.Add(child);
							}
							
							if (items.Count > 0) {
								foreach (ListViewItem item in items) {
									ListView.Items.Add(item);
								}
							}
						} else {
							// Without groups the children are inserted in place, so an item at
							// index 3 with two children puts them at 4 and 5.
							int index = ListView.Items.IndexOf(this);
							for (int i = 0; i < this.ChildItems.Count; i++) {
								ListView.Items.Insert(index + 1 + i, this.ChildItems[i]);
							}
						}
					} else {
						// Expanded children are collapsed first, so their own descendants are
						// removed from Items as well.
						foreach (ListViewItem child in this.ChildItems) {
							TreeListViewItem item = child as TreeListViewItem;
							if (item != null && item.Expanded)
								item.Expanded = false;
							ListView.Items.Remove(child);
						}
					}
					ListView.EndUpdate();
				}
			}
		}

		private TreeListViewItem parent;
		public TreeListViewItem Parent {
			get { return this.parent; }
		}

		public TreeListViewItem() {
			this.childItems = new ListViewChildItemCollection(this);
		}

		public TreeListViewItem(string text) {
			this.childItems = new ListViewChildItemCollection(this);
			this.Text = text;
		}

		public TreeListViewItem(string text, string imageKey) {
			this.childItems = new ListViewChildItemCollection(this);
			this.Text = text;
			this.ImageKey = imageKey;
		}

		public void Sort() {
			Sort(new NameComparer());
		}

		public void Sort(IComparer comparer) {

			// The item is collapsed while sorting, because ChildItems throws on any change while
			// its owner is expanded.
			bool wasExpanded = this.Expanded;
			if (wasExpanded)
				this.Expanded = false;
			if (this.ChildItems.Count > 1) {
				ListViewItem[] items = this.ChildItems.ToArray();
				Array.Sort(items, comparer);
				// Each child's group is recorded before Clear and restored afterwards. Clear also
				// clears each tree child's parent, and AddRange sets the parents back.
				Dictionary<ListViewItem, ListViewGroup> collection = new Dictionary<ListViewItem, ListViewGroup>();
				foreach (ListViewItem item in items)
					if (item.Group != null) {
						collection.Add(item, item.Group);
					}
				this.ChildItems.Clear();
				foreach (KeyValuePair<ListViewItem, ListViewGroup> pair in collection)
					pair.Key.Group = pair.Value;
				this.ChildItems.AddRange(items);
			}
			foreach (ListViewItem item in this.ChildItems) {
				if (item is TreeListViewItem) {
					(item as TreeListViewItem).Sort(comparer);
				}
			}
			if (wasExpanded)
				this.Expanded = true;
		}

		/// <summary>
		/// Expands this item and all its descendants. Every child must be a TreeListViewItem, or
		/// the cast throws InvalidCastException.
		/// </summary>
		public void Expand() {
			this.Expanded = true;
			foreach (ListViewItem item in this.ChildItems)
				if (item != null)
					((TreeListViewItem)item).Expand();
		}

		#region Edit

		/// <summary>
		/// Records whether BeginUpdate collapsed the item, so EndUpdate re-expands it only in that
		/// case. It is a single flag, so calls do not nest.
		/// </summary>
		private bool edit = false;

		public void BeginUpdate() {
			if (Expanded) {
				edit = true;
				Expanded = false;
			}
		}

		public void EndUpdate() {
			if (edit) {
				edit = false;
				Expanded = true;
			}
		}

		#endregion Edit

		/// <summary>
		/// Orders items by Text using string.Compare, which is culture-sensitive. Arguments that
		/// are not both ListViewItems compare as equal.
		/// </summary>
		internal class NameComparer : IComparer {
			public int Compare(object x, object y) {
				if (x is ListViewItem && y is ListViewItem) {
					return Compare(x as ListViewItem, y as ListViewItem);
				}
				return 0;
			}

			private int Compare(ListViewItem x, ListViewItem y) {
				if (x != null && y != null) {
					return string.Compare(x.Text, y.Text);
				}
				if (x == null) {
					if (y == null) return -1;
					return 0;
				}
				return 1;
			}
		}

		/// <summary>
		/// List of children behind ChildItems. Add, AddRange, Insert and Remove throw
		/// OperationCanceledException while the owner is expanded. Each tree child's Parent points
		/// at the owner while the child is in the list.
		/// </summary>
		public class ListViewChildItemCollection : IList {
			private TreeListViewItem owner;
			List<ListViewItem> l = new List<ListViewItem>();
			internal ListViewChildItemCollection(TreeListViewItem owner) {
				this.owner = owner;
			}
			public int Count {
				get { return l.Count; }
			}
			public ListViewItem this[int index] {
				get { return l[index]; }
				set { l[index] = value; }
			}
			/// <summary>
			/// A null item is not stored, and null is returned.
			/// </summary>
			public ListViewItem Add(ListViewItem item) {
				if (owner.Expanded) throw new OperationCanceledException("Item can not be expanded while adding child items.");
				if (item != null) {
                    l.Add(item);
                    if (item is TreeListViewItem) (item as TreeListViewItem).parent = owner;
				}
				return item;
			}
			public void AddRange(ListViewItem[] items) {
				if (owner.Expanded) throw new OperationCanceledException("Item can not be expanded while adding child items.");
				if (items != null)
					foreach (ListViewItem item in items) {
						l.Add(item);
                        if (item is TreeListViewItem) (item as TreeListViewItem).parent = owner;
					}
			}
			/// <summary>
			/// Removes items one at a time through Remove, so each tree child's Parent is cleared.
			/// </summary>
			public void Clear() {
				while (l.Count > 0)
					Remove(l[0]);
			}
			public bool Contains(ListViewItem item) {
				return l.Contains(item);
			}
			public int IndexOf(ListViewItem item) {
				return l.IndexOf(item);
			}
			public void Insert(int index, ListViewItem item) {
				if (owner.Expanded) throw new OperationCanceledException("Item can not be expanded while adding child items.");
                l.Insert(index, item);
                if (item is TreeListViewItem) (item as TreeListViewItem).parent = owner;
			}
			public void Remove(ListViewItem item) {
				if (owner.Expanded) throw new OperationCanceledException("Item can not be expanded while removing child items.");
                l.Remove(item);
                if (item is TreeListViewItem) (item as TreeListViewItem).parent = null;
			}
			public void RemoveAt(int index) {
				Remove(l[index]);
			}
			public ListViewItem[] ToArray() {
				return l.ToArray();
			}
			bool IList.IsFixedSize {
				get { return false; }
			}
			bool ICollection.IsSynchronized {
				get { return true; }
			}
			object ICollection.SyncRoot {
				get { return this; }
			}
			/// <summary>
			/// Copies a snapshot of the list into dest, starting at index. An empty list copies
			/// nothing.
			/// </summary>
			void ICollection.CopyTo(Array dest, int index) {
				if(this.Count > 0) Array.Copy(l.ToArray(), 0, dest, index, this.Count);
			}

			bool IList.IsReadOnly {
				get { return false; }
			}
			object IList.this[int index] {
				get { return this[index]; }
				set { if(value is ListViewItem) this[index] = (ListViewItem) value; }
			}
			/// <summary>
			/// Objects that are not ListViewItems are not stored, and -1 is returned for them. The
			/// non-generic IndexOf, Insert and Remove likewise ignore such objects.
			/// </summary>
			int IList.Add(object item) {
				if (item is ListViewItem) return IndexOf(Add((ListViewItem)item));
				return -1;
			}
			bool IList.Contains(object item) {
				return item is ListViewItem && Contains((ListViewItem)item);
			}
			int IList.IndexOf(object item) {
				if (item is ListViewItem) return IndexOf((ListViewItem)item);
				return -1;
			}
			void IList.Insert(int index, object item) {
				if (item is ListViewItem) Insert(index, (ListViewItem)item);
			}
			void IList.Remove(object item) {
				if (item is ListViewItem) Remove((ListViewItem)item);
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return l.GetEnumerator();
			}
		}
	}
}

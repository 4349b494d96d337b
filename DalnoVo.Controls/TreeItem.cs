using System;
using System.Collections;
using System.Collections.Generic;

namespace DalnoVo.Controls
{
		/// <summary>
		/// This class defines the item of a tree structure.
		/// </summary>
		public class TreeItem : IComparable
		{
				/// <summary>
				/// Cache shared by every tree: the last node appended by AddLast under
				/// quickParentSearch. AddLast uses it only while quickParentSearch still names the
				/// same parent, so any change to that level's chain must clear quickParentSearch.
				/// </summary>
				internal static TreeItem quickLastNode;
				/// <summary>
				/// Parent whose last child is cached in quickLastNode; null means the cache is not
				/// valid.
				/// </summary>
				internal static TreeItem quickParentSearch;
				/// <summary>
				/// Defines the states of a tree item.
				/// </summary>
				public enum TreeItemFlag
				{
						Nothing = 0,
						IsExpanded = 1,
						IsSelected = 2,
						IsLinked = 8,
						IsDisabled = 16,
						IsHidden = 32,
						IsGhosted = 64,
						/// <summary>
						/// Each XOR value is the 16-bit complement of one flag (65535 minus the
						/// flag), used with &amp;= to clear that flag and keep the other low 16
						/// bits.
						/// </summary>
						IsExpandedXOR = 65534,
						IsSelectedXOR = 65533,
						IsLinkedXOR = 65527,
						IsDisabledXOR = 65519,
						IsHiddenXOR = 65503,
						IsGhostedXOR = 65471,
						/// <summary>
						/// Masking with IsOpen and comparing to IsExpanded tests "expanded and not
						/// hidden" in a single step.
						/// </summary>
						IsOpen = IsExpanded | IsHidden }

				;

				/// <summary>
				/// Gets the parent of this item.
				/// </summary>
				public TreeItem Parent {
						get {
								return this.internalParent;
						}
				}

				/// <summary>
				/// Gets the first child of this item.
				/// </summary>
				public TreeItem Child {
						get {
								return this.internalChild;
						}
				}

				/// <summary>
				/// Gets the next node within the current tree level.
				/// </summary>
				public TreeItem NextNode {
						get {
								return this.internalNextNode;
						}
				}

				/// <summary>
				/// Gets the node before this item within the current tree level.
				/// </summary>
				public TreeItem PreviousNode {
						get {
								return this.internalPreviousNode;
						}
				}

				/// <summary>
				/// Gets the node of the current level bottom-most.
				/// </summary>
				public TreeItem LastNode {
						get {
								TreeItem current = this;
								while (current.internalNextNode != null)
				current = current.internalNextNode;
								return current;
						}
				}

				/// <summary>
				/// Gets the node of the current level upper-most.
				/// </summary>
				public TreeItem FirstNode {
						get {
								TreeItem current = this;
								while (current.internalPreviousNode != null)
				current = current.internalPreviousNode;
								return current;
						}
				}

				/// <summary>
				/// Gets the next node which is visible in the root tree.
				/// </summary>
				public TreeItem NextVisibleNode {
						get {
								TreeItem node = this;
								do {
										// Descend only into an item that is expanded and not
										// hidden; a hidden item's subtree is skipped as a whole.
										if (node.internalChild != null && (node.ItemFlags & TreeItemFlag.IsOpen) == TreeItemFlag.IsExpanded)
												node = node.internalChild;
										else if (node.internalNextNode == null) {
												// At the end of a level, climb until an ancestor has
												// a next sibling; reaching the root gives null.
												while ((node = node.internalParent) != null) {
														if (node.internalNextNode != null) {
																node = node.internalNextNode;
																break;
														}
												}
										} else
												node = node.internalNextNode;
								} while (node != null && (node.ItemFlags & TreeItemFlag.IsHidden) > 0);

								return node;
						}
				}

				/// <summary>
				/// Gets the previous node which is visible in the root tree.
				/// </summary>
				public TreeItem PreviousVisibleNode {
						get {
								TreeItem node = this;

								// substract itself if hidden
								do {
										// Step back one position (previous sibling, or parent if
										// first), skipping hidden items.
										node = node.internalPreviousNode == null ? node.internalParent : node.internalPreviousNode;
								} while (node != null && (node.ItemFlags & TreeItemFlag.IsHidden) > 0);

								// The candidate found above may have visible, expanded descendants
								// that come just before this item, so walk forward from it in
								// display order and keep the last visible item seen before
								// reaching this item.
								TreeItem end = node;
								while (end != null) {
										if ((end.ItemFlags & TreeItemFlag.IsHidden) == 0)
												node = end;
										if (end.internalChild != null && (end.ItemFlags & TreeItemFlag.IsOpen) == TreeItemFlag.IsExpanded)
												end = end.internalChild;
										else if (end.internalNextNode == null) {
												while ((end = end.internalParent) != null) {
														if (end.internalNextNode != null) {
																end = end.internalNextNode;
																break;
														}
												}
										} else
												end = end.internalNextNode;

										if (end == this)
												return node;
								}

								// Reached only if the forward walk never meets this item, for
								// example when this item sits inside a collapsed or hidden
								// subtree.
								return null;
						}
				}

				/// <summary>
				/// Gets the next sibling node. Subnodes have a priority.
				/// </summary>
				public TreeItem NextSibling {
						get {
								// Pre-order successor: child first, then next sibling, then the
								// nearest ancestor's next sibling. Expanded and hidden flags are
								// ignored.
								if (this.internalChild != null)
										return this.internalChild;
								else if (internalNextNode != null)
										return this.internalNextNode;
								else {
										for (TreeItem n = internalParent; n != null; n = n.internalParent)
												if (n.internalNextNode != null)
														return n.internalNextNode;
								}
								return null;
						}
				}

				/// <summary>
				/// Gets the number of items in the current tree level.
				/// </summary>
				public int Count {
						get {
								// Counts the children of this item, not the siblings at its own
								// level.
								TreeItem node = internalChild;
								int i = 0;
								while (node != null) {
										++i;
										node = node.internalNextNode;
								}
								return i;
						}
				}


				#region Constructors

				/// <summary>
				/// Constructor.
				/// </summary>
				public TreeItem ()
						: this(String.Empty, 0, 0)
				{

				}

				/// <summary>
				/// Constructor.
				/// </summary>
				/// <param name="name">Name of the tree item.</param>
				public TreeItem (string name)
						: this(name, 0, 0)
				{
				}

				/// <summary>
				/// Constructor.
				/// </summary>
				/// <param name="name">Name of the tree item.</param>
				/// <param name="imageIndex">Image index.</param>
				public TreeItem (string name, int imageIndex)
						: this(name, imageIndex, imageIndex)
				{
				}

				/// <summary>
				/// Constructor.
				/// </summary>
				/// <param name="name">Name of the tree item.</param>
				/// <param name="imageIndex">Image index for the closed item.</param>
				/// <param name="imageExpandedIndex">Image index of the item if the item is expanded.</param>
				public TreeItem (string name, int imageIndex, int imageExpandedIndex)
				{
						ImageIndex = imageIndex;
						ImageExpandedIndex = imageExpandedIndex;
						Text = name;
				}

				public TreeItem (TreeItem that)
				{
						Text = that.Text;
						ImageIndex = that.ImageIndex;
						ImageExpandedIndex = that.ImageExpandedIndex;
				}
				#endregion

				#region Tree Methods

				/// <summary>
				/// Adds a node to the current tree level.
				/// </summary>
				/// <param name="node">A node or subtree.</param>
				public TreeItem Add (TreeItem node)
				{
						// Detaching first keeps the node from being linked into two chains at
						// once.
						if (node.internalParent != null)
								node.Remove();

						// Prepending changes this level's head, so the cached last node can no
						// longer be trusted.
						TreeItem.quickParentSearch = null;

						node.internalParent = this;
						// Add prepends: the new node becomes the first child.
						node.internalPreviousNode = null;
						if (internalChild != null) {
								internalChild.internalPreviousNode = node;
								node.internalNextNode = internalChild;
						}
						internalChild = node;

						return node;
				}

				/// <summary>
				/// Adds an item at the end of the current tree level.
				/// </summary>
				/// <param name="node">A node or subtree.</param>
				public TreeItem AddLast (TreeItem node)
				{
						if (node == null)
								return node;

						if (node.internalParent != null)
								node.Remove();

						node.internalParent = this;
						node.internalNextNode = null;

						if (this.internalChild == null)
								this.internalChild = node;
						else {
								// The cache lets repeated AddLast calls on one parent skip the
								// walk to the end, turning n appends into O(n) instead of O(n²).
								TreeItem item = TreeItem.quickParentSearch == this ? TreeItem.quickLastNode : internalChild.LastNode;
								item.internalNextNode = node;
								node.internalPreviousNode = item;
						}

						TreeItem.quickLastNode = node;
						TreeItem.quickParentSearch = this;

						return node;
				}

				/// <summary>
				/// Inserts a node after the current item in the same tree level.
				/// </summary>
				/// <param name="node">A node or subtree.</param>
				public TreeItem Insert (TreeItem node)
				{
						if (node == null)
								return node;

						// Insert links the node as this item's next sibling under this item's
						// parent, so the cached last node of that parent could become stale.
						TreeItem.quickParentSearch = null;

						if (node.internalParent != null)
								node.Remove();

						node.internalParent = this.internalParent;
						node.internalPreviousNode = this;
						node.internalNextNode = this.internalNextNode;
						if (this.internalNextNode != null)
								this.internalNextNode.internalPreviousNode = node;
						this.internalNextNode = node;

						return node;
				}

				/// <summary>
				/// Removes a ITreeItem from the chain.
				/// </summary>
				public void Remove ()
				{
						TreeItem prev = this.internalPreviousNode;
						// The first child must move the parent's child pointer; an item with no
						// parent and no previous item has nowhere to be unlinked from.
						if (prev == null) {
								if (this.internalParent == null)
										throw (new Exception("TreeItem cannot be removed"));
								if (this.internalNextNode != null)
										this.internalNextNode.internalPreviousNode = null;
								else
										internalParent.ItemFlags &= TreeItemFlag.IsExpandedXOR;
								internalParent.internalChild = this.internalNextNode;
						} else {
								prev.internalNextNode = this.internalNextNode;
								if (this.internalNextNode != null)
										this.internalNextNode.internalPreviousNode = prev;
						}
						this.internalParent = null;
						this.internalNextNode = null;
						this.internalPreviousNode = null;
						// The removed node may be the cached last node, so the cache is dropped.
						if (this == TreeItem.quickLastNode)
								TreeItem.quickParentSearch = null;
				}

				/// <summary>
				/// Clears the children of this item.
				/// </summary>
				public void Clear ()
				{
						Clear(true);
				}

				/// <summary>
				/// Clears the children of this item.
				/// </summary>
				/// <param name="withChildren">True = 'Children of withChildren' gets cleared too.</param>
				public void Clear (bool withChildren)
				{
						TreeItem node = this.internalChild;
						TreeItem nnode = null;
						// Detaching the head first means this item is empty even though the loop
						// unlinks nodes one by one.
						this.internalChild = null;
						while (node != null) {
								if (node == TreeItem.quickLastNode)
										TreeItem.quickParentSearch = null;

								nnode = node.internalNextNode;
								node.internalParent = null;
								node.internalPreviousNode = null;
								node.internalNextNode = null;
								// Recursion depth equals the subtree height, and Clear() always
								// clears to full depth.
								if (withChildren && node.internalChild != null)
										node.Clear();
								node = nnode;
						}
				}
				#endregion

				#region Item states

				/// <summary>
				/// Gets or sets the selection state.
				/// </summary>
				public bool Selected {
						get {
								return (ItemFlags & TreeItemFlag.IsSelected) == TreeItemFlag.IsSelected;
						}
						set {
								if (value)
										ItemFlags |= TreeItemFlag.IsSelected;
								else
										ItemFlags &= TreeItemFlag.IsSelectedXOR;
						}
				}

				/// <summary>
				/// Gets or sets the expansion state.
				/// </summary>
				public bool Expanded {
						get {
								return (ItemFlags & TreeItemFlag.IsExpanded) == TreeItemFlag.IsExpanded;
						}
						set {
								if (value)
										ItemFlags |= TreeItemFlag.IsExpanded;
								else
										ItemFlags &= TreeItemFlag.IsExpandedXOR;
						}
				}

				/// <summary>
				/// Gets or sets the linked state.
				/// </summary>
				public bool Linked {
						get {
								return (ItemFlags & TreeItemFlag.IsLinked) == TreeItemFlag.IsLinked;
						}
						set {
								if (value)
										ItemFlags |= TreeItemFlag.IsLinked;
								else
										ItemFlags &= TreeItemFlag.IsLinkedXOR;
						}
				}

				/// <summary>
				/// Gets or sets the disabled state.
				/// </summary>
				public bool Disabled {
						get {
								return (ItemFlags & TreeItemFlag.IsDisabled) == TreeItemFlag.IsDisabled;
						}
						set {
								if (value)
										ItemFlags |= TreeItemFlag.IsDisabled;
								else
										ItemFlags &= TreeItemFlag.IsDisabledXOR;
						}
				}

				/// <summary>
				/// Gets or sets the hidden state.
				/// </summary>
				public bool Hidden {
						get {
								return (ItemFlags & TreeItemFlag.IsHidden) == TreeItemFlag.IsHidden;
						}
						set {
								if (value)
										ItemFlags |= TreeItemFlag.IsHidden;
								else
										ItemFlags &= TreeItemFlag.IsHiddenXOR;
						}
				}

				/// <summary>
				/// Gets or sets the ghost state.
				/// </summary>
				public bool Ghosted {
						get {
								return (ItemFlags & TreeItemFlag.IsGhosted) == TreeItemFlag.IsGhosted;
						}
						set {
								if (value)
										ItemFlags |= TreeItemFlag.IsGhosted;
								else
										ItemFlags &= TreeItemFlag.IsGhostedXOR;
						}
				}
				#endregion

				#region Sort
				/// <summary>
				/// Sorts this item and the sublings.
				/// </summary>
				public void BubbleSort ()
				{
						// Zero or one child is already sorted.
						int last = Count - 1;
						if (last < 1)
								return;

						int j = 0;
						int swaps;
						TreeItem node = internalChild;

						while (j < last) {
								// A large sentinel: if a pass swaps nothing, subtracting it makes
								// last negative and ends the outer loop. Any swap resets it to 1,
								// shrinking the unsorted range by one.
								swaps = 16777216;

								TreeItem next;
								while (j++ < last) {
										next = node.internalNextNode;

										if (node.CompareTo(next) > 0) {

												// Swap node and next in place; node stays the same
												// object, so it carries the larger value further
												// forward.
												if (node.internalPreviousNode != null)
														node.internalPreviousNode.internalNextNode = next;
												if (next.internalNextNode != null)
														next.internalNextNode.internalPreviousNode = node;
												node.internalNextNode = next.internalNextNode;
												next.internalPreviousNode = node.internalPreviousNode;
												node.internalPreviousNode = next;
												next.internalNextNode = node;

												swaps = 1;
										} else
												node = next;
								}

								// less by one round; we don't need to sort the last (top) item.
								last -= swaps;

								// first
								node = node.internalPreviousNode;
								j = 0;
								// The backward pass (cocktail shaker sort) moves the smallest
								// remaining value toward the front.
								swaps = 16777216;

								while (j++ < last) {
										next = node.internalPreviousNode;

										if (node.CompareTo(next) < 0) {
												if (node.internalNextNode != null)
														node.internalNextNode.internalPreviousNode = next;
												if (next.internalPreviousNode != null)
														next.internalPreviousNode.internalNextNode = node;

												next.internalNextNode = node.internalNextNode;
												node.internalPreviousNode = next.internalPreviousNode;

												next.internalPreviousNode = node;
												node.internalNextNode = next;

												swaps = 1;
										} else
												node = next;
								}

								// less by one round; we don't need to sort the first item.
								last -= swaps;
								node = node.internalNextNode;
								j = 0;
						}

						// update first note
						this.internalChild = node.FirstNode;
						// The last node may have changed, so the append cache for this parent is
						// dropped.
						if (this == TreeItem.quickParentSearch)
								TreeItem.quickParentSearch = null;
				}

				/// <summary>
				/// Sorts the tree hierarchical.
				/// </summary>
				/// <param name="inDepth">True = all levels are sorted; False = only the currend level is sorted.</param>
				public void BubbleSort (bool inDepth)
				{
						BubbleSort();
						if (inDepth) {
								for (TreeItem n = this.internalChild; n != null; n = n.internalNextNode)
										if (n.internalChild != null) {
												n.BubbleSort(true);
										}
						}
				}

				/// <summary>
				/// Sorts this item and the sublings.
				/// </summary>
				public void BinarySort ()
				{
						BinarySort(null);
				}

				/// <summary>
				/// Sorts this item and the sublings.
				/// </summary>
				/// <param name="comparer">The comparer.</param>
				public void BinarySort (IComparer comparer)
				{
						// Array.Sort is not stable, so items that compare equal may change order,
						// unlike in BubbleSort.
						int last = Count;
						if (last <= 1)
								return;

						// collect items
						TreeItem[] items = new TreeItem[last];
						TreeItem n = internalChild;
						for (int i = 0; i < last; ++i) {
								items[i] = n;
								n = n.internalNextNode;
						}

						// do sort
						if (comparer != null)
								Array.Sort(items, comparer);
						else
								Array.Sort<TreeItem>(items);

						// do update chain
						internalChild = items[0];
						items[0].internalPreviousNode = null;
						for (int i = 1; i < last; ++i) {
								items[i].internalPreviousNode = items[i - 1];
								items[i - 1].internalNextNode = items[i];
						}

						items[last - 1].internalNextNode = null;
						items = null;

						if (this == TreeItem.quickParentSearch)
								TreeItem.quickParentSearch = null;
				}

				/// <summary>
				/// Sorts the tree hierarchical.
				/// </summary>
				/// <param name="inDepth">True = all levels are sorted; False = only the currend level is sorted.</param>
				public void BinarySort (bool inDepth)
				{
						BinarySort(inDepth, null);
				}

				/// <summary>
				/// Sorts the tree hierarchical using a CompareType.
				/// </summary>
				/// <param name="inDepth">True = all levels are sorted; False = only the currend level is sorted.</param>
				/// <param name="comparer">An ITreeItemCompare.</param>
				public void BinarySort (bool inDepth, IComparer comparer)
				{
						BinarySort(comparer);
						if (inDepth) {
								for (TreeItem n = this.internalChild; n != null; n = n.internalNextNode) {
										if (n.internalChild != null) {
												n.BinarySort(true, comparer);
										}
								}
						}
				}

				/// <summary>
				/// Compares the name of this item with the name of another item.
				/// </summary>
				/// <param name="item">The item to compare.</param>
				public int CompareTo (object item)
				{
						// Ordering uses the culture-sensitive string.Compare on ToString(), so a
						// null Text sorts as an empty string. Passing null for item throws.
						return string.Compare(ToString(), item.ToString());
				}
				#endregion

				#region Search
				/// <summary>
				/// Searches in the whole tree.
				/// </summary>
				/// <param name="findItem">The item to find.</param>
				/// <returns>If found returns the TreeItem else null.</returns>
				public TreeItem Find (object findItem)
				{
						TreeItem rootItem = this;

						while (rootItem.internalParent != null)
								rootItem = rootItem.internalParent;

						// Searches from the root, so the result can lie anywhere in this item's
						// tree, not only below it.
						return rootItem.Find(findItem, rootItem);
				}

				/// <summary>
				/// Searches the subtree starting at this node.
				/// </summary>
				/// <param name="findItem">The item to find.</param>
				/// <param name="subRoot">The root of the subtree.</param>
				/// <returns>If found returns the TreeItem else null.</returns>
				public TreeItem Find (object findItem, TreeItem subRoot)
				{
						// The walk starts at this item but this item itself is never tested.
						// Matching uses findItem.Equals(node), so findItem decides what counts as
						// equal.
						TreeItem node = this;

						while (node != null) {
								if (node.internalChild != null)
										node = node.internalChild;
								else if (node.internalNextNode == null && node != subRoot) {
										while ((node = node.internalParent) != null) {

												// Climbing back to subRoot means its subtree is
												// exhausted.
												if (node == subRoot)
														return null;

												if (node.internalNextNode != null) {
														node = node.internalNextNode;
														break;
												}
										}
								} else if (node != subRoot) {
										node = node.internalNextNode;
								}

								if (node != null && findItem.Equals(node))
										return node;

								if (node == subRoot)
										return null;
						}
						return null;
				}
				#endregion

				#region Node Methods
				/// <summary>
				/// Selects all the remaining nodes, starting from this node.
				/// <note>
				/// This method also iteratively traverses the tree so call with care.
				/// </note>
				/// </summary>
				/// <param name="select">True=Select all nodes. False=Unselect all nodes.</param>
				public void SelectNodes (bool select)
				{
						// The flag is applied to this item and every descendant in pre-order;
						// siblings of this item are never visited. The same walk appears in the
						// next three methods.
						TreeItem node = this;
						while (node != null) {

								if (select)
										node.ItemFlags |= TreeItemFlag.IsSelected;
								else
										node.ItemFlags &= TreeItemFlag.IsSelectedXOR;

								if (node.internalChild != null)
										node = node.internalChild;
								else {
										// A leaf start item has no subtree, so only it is changed.
										if (node == this)
												break;
										if (node.internalNextNode == null) {
												while ((node = node.internalParent) != null) {
														// Climbing back to the start item ends the walk
														// before it can reach the start item's own siblings.
														if (node == this) {
																node = null;
																break;
														}
														if (node.internalNextNode != null) {
																node = node.internalNextNode;
																break;
														}
												}
										} else
												node = node.internalNextNode;
								}
						}
				}

				/// <summary>
				/// Make all nodes disabled starting from this node.
				/// <note>
				/// This method also iteratively traverses the tree so call with care.
				/// </note>
				/// </summary>
				/// <param name="disable">True=disabled. False=enabled.</param>
				public void DisableNodes (bool disable)
				{
						TreeItem node = this;
						while (node != null) {

								if (disable)
										node.ItemFlags |= TreeItemFlag.IsDisabled;
								else
										node.ItemFlags &= TreeItemFlag.IsDisabledXOR;

								if (node.internalChild != null)
										node = node.internalChild;
								else {
										if (node == this)
												break;
										if (node.internalNextNode == null) {
												while ((node = node.internalParent) != null) {
														if (node == this) {
																node = null;
																break;
														}
														if (node.internalNextNode != null) {
																node = node.internalNextNode;
																break;
														}
												}
										} else
												node = node.internalNextNode;
								}
						}
				}

				/// <summary>
				/// Expand all the remaining nodes, starting from this node.
				/// <note>
				/// This method also iteratively traverses the tree so call with care.
				/// </note>
				/// </summary>
				/// <param name="expand">True=expand. False=collapse.</param>
				public void ExpandNodes (bool expand)
				{
						TreeItem node = this;
						while (node != null) {

								if (expand)
										node.ItemFlags |= TreeItemFlag.IsExpanded;
								else
										node.ItemFlags &= TreeItemFlag.IsExpandedXOR;

								if (node.internalChild != null)
										node = node.internalChild;
								else {
										if (node == this)
												break;
										if (node.internalNextNode == null) {
												while ((node = node.internalParent) != null) {
														if (node == this) {
																node = null;
																break;
														}
														if (node.internalNextNode != null) {
																node = node.internalNextNode;
																break;
														}
												}
										} else
												node = node.internalNextNode;
								}
						}
				}

				/// <summary>
				/// Make all nodes ghosted starting from this node.
				/// <note>
				/// This method also iteratively traverses the tree so call with care.
				/// </note>
				/// </summary>
				/// <param name="ghost">True=ghosted. False=normal.</param>
				public void GhostNodes (bool ghost)
				{
						TreeItem node = this;
						while (node != null) {

								if (ghost)
										node.ItemFlags |= TreeItemFlag.IsGhosted;
								else
										node.ItemFlags &= TreeItemFlag.IsGhostedXOR;

								if (node.internalChild != null)
										node = node.internalChild;
								else {
										if (node == this)
												break;
										if (node.internalNextNode == null) {
												while ((node = node.internalParent) != null) {
														if (node == this) {
																node = null;
																break;
														}
														if (node.internalNextNode != null) {
																node = node.internalNextNode;
																break;
														}
												}
										} else
												node = node.internalNextNode;
								}
						}
				}
				#endregion

				#region Collect
				/// <summary>
				/// Collects all selected top-level item.
				/// </summary>
				/// <returns>A list of selected top-level item.</returns>
				public List<TreeItem> CollectSelected ()
				{
						// Climbs to the root, then walks the whole tree in pre-order, adding
						// selected items at every depth regardless of expansion.
						TreeItem n = this;
						List<TreeItem> list = new List<TreeItem>();

						// find the first item
						while (n.internalParent != null) {
								n = n.internalParent;
						}
						// do select
						while (n != null) {
								if (n.Selected)
										list.Add(n);
								n = n.NextSibling;
						}

						return list;
				}
				#endregion

				/// <summary>
				/// Clones this node
				/// </summary>
				/// <returns>A copy of this node.</returns>
				public virtual object Clone ()
				{
						// Copies only Text and image indices; links, children and flags are not
						// copied.
						return new TreeItem(this);
				}

				/// <summary>
				/// Converts the treeitem to a string.
				/// </summary>
				/// <returns>A string. Otherwise empty string.</returns>
				public override string ToString ()
				{
						if (Text != null)
								return Text;
						return String.Empty;
				}

				/// <summary>
				/// Subitem.
				/// </summary>
				protected internal TreeItem internalParent;
				/// <summary>
				/// First node on one subtree.
				/// </summary>
				protected internal TreeItem internalChild;
				/// <summary>
				/// Next item at the same level.
				/// </summary>
				protected internal TreeItem internalNextNode;
				/// <summary>
				/// Previous item at the same level.
				/// </summary>
				protected internal TreeItem internalPreviousNode;
				/// <summary>
				/// States of a tree node.
				/// </summary>
				public TreeItemFlag ItemFlags;
				/// <summary>
				/// User-property.
				/// </summary>
				public string Text;
				/// <summary>
				/// User-property.
				/// </summary>
				public int ImageIndex;
				/// <summary>
				/// User-property.
				/// </summary>
				public int ImageExpandedIndex;
		}
}

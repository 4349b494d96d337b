/*
 * Builds a side panel that lists a report's bookmarks as a tree following the nesting of their
 * elements, with a search strip above it. LoadNavigator creates the panel and fills the tree from
 * report.Bookmarks. It throws the panel away when the root ends up with no child. Choosing a node
 * raises BookmarkClick. Clicking TreeSearch opens an inline box, and Enter or loss of focus passes
 * its text to the parent's FilterBy. FilterBy hides the items that don't match and shows again the
 * ancestors of the ones that do.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using CyraVex.Resources;
using DalnoVo.Controls;
using CyraVex.Rdl.Render;
using CyraVex.Rdl.Engine;
using TextBox = System.Windows.Forms.TextBox;
using BorderStyle = System.Windows.Forms.BorderStyle;
using Image = System.Drawing.Image;

namespace CyraVex.Rdl.Viewer
{
	internal class NavigatorBox : Control
	{
		private TreeControl treeNavigator;
		private TreeSearch treeSearch;
		internal delegate void BookmarkClickedDelegate(object sender, TreeNavigatorItem item);
		internal event BookmarkClickedDelegate BookmarkClick;

		internal NavigatorBox()
		{
			this.Width = 200;
			// Click handling is turned off and OnPaint draws nothing. Opaque skips the background,
			// so only the two child controls appear.
			this.SetStyle(ControlStyles.StandardClick | ControlStyles.UserMouse | ControlStyles.StandardDoubleClick, false);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.Selectable, true);
			this.treeSearch = new TreeSearch(CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(), "NaviFilter"));
			this.Controls.Add(this.treeSearch);
			this.treeNavigator = new TreeControl();
			this.treeNavigator.TryChangeSelected += new TreeControl.TryChangeSelectedDelagate(treeNavigator_TryChangeSelected);
			this.Controls.Add(this.treeNavigator);
		}

		/// <summary>
		/// Every selection attempt is allowed. The handler reports the tree's CurrentNode rather
		/// than the item argument, and the cast gives null for any node that is not a
		/// TreeNavigatorItem.
		/// </summary>
		private TreeControl.TryChangeAnswerEnum treeNavigator_TryChangeSelected(object sender, TreeItem item)
		{
			if (this.BookmarkClick != null)
			{
				this.BookmarkClick(this, this.treeNavigator.CurrentNode as TreeNavigatorItem);
			}
			return TreeControl.TryChangeAnswerEnum.Allow;
		}

		/// <summary>
		/// hierarchyBuilder holds the path from the root to the last item added: index 0 is the
		/// root, index k the open item at depth k. Example: path [root, A, B] and position 1 makes
		/// C the last child of A, drops B, and leaves [root, A, C].
		/// </summary>
		private void AddToTree(List<TreeNavigatorItem> hierarchyBuilder, TreeNavigatorItem treeItem, int position)
		{
			hierarchyBuilder[position++].AddLast(treeItem);
			while (position < hierarchyBuilder.Count)
				hierarchyBuilder.RemoveAt(position);
			hierarchyBuilder.Add(treeItem);
		}

		private void BuildBookmarks(Report report)
		{
			var bookmarks = report.Bookmarks;
			if (bookmarks != null)
			{
				List<TreeNavigatorItem> hierarchyBuilder = new List<TreeNavigatorItem>();
				this.treeNavigator.Root = new TreeNavigatorItem(new KeyValuePair<string, Element>(string.Empty, null));
				hierarchyBuilder.Add(this.treeNavigator.Root as TreeNavigatorItem);
				foreach (KeyValuePair<string, Element> pair in bookmarks)
				{
					TreeNavigatorItem currItem = new TreeNavigatorItem(pair);
					// Searches upward from the bookmarked element's parent for an ancestor whose
					// item is still on the path. Only bookmarks added earlier and not yet dropped
					// can become parents.
					Element currElement = pair.Value.Parent;
					while (currElement != null)
					{
						// The search starts at 1 because the root at index 0 has a null Element
						// and matches no real ancestor.
						for (int j = 1; j < hierarchyBuilder.Count; j++)
						{
							if (hierarchyBuilder[j].Element == currElement) // Un padre
							{
								AddToTree(hierarchyBuilder, currItem, j);
								// Clearing both ends the upward walk and marks the item as placed,
								// which skips the root fallback.
								currElement = null;
								currItem = null;
								break;
							}
						}
						if (currElement != null)
							currElement = currElement.Parent;
					}
					// Cuelgo un raiz
					if (currItem != null)
						AddToTree(hierarchyBuilder, currItem, 0);
				}
				// Only the path list is emptied; the tree keeps its items through the links
				// AddLast made.
				hierarchyBuilder.Clear();
			}
		}

		internal static NavigatorBox LoadNavigator(Report report)
		{
			NavigatorBox navigatorBox = new NavigatorBox();
			navigatorBox.BuildBookmarks(report);
			// Si no hay child no hay necesidad de mostrarlo
			if (navigatorBox.treeNavigator.Root.Child == null)
			{
				navigatorBox.Dispose();
				navigatorBox = null;
			}
			return navigatorBox;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// No dibujamos nada
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// The search strip takes the top 23 pixels and the tree starts just below it.
			if (this.treeSearch != null)
				this.treeSearch.SetBounds(0, 0, this.Width, 23);
			if (this.treeNavigator != null)
				this.treeNavigator.SetBounds(0, 23, this.Width, this.Height);
            base.OnLayout(levent);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.treeNavigator != null)
				{
					// The handler is removed before the tree is disposed, so the tree holds no
					// reference back to this panel.
					this.treeNavigator.TryChangeSelected -= new TreeControl.TryChangeSelectedDelagate(this.treeNavigator_TryChangeSelected);
					this.treeNavigator.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal void FilterBy(string filter)
		{
			TreeNavigatorItem item;
			// Visits the items by NextSibling, starting at Root. Each one whose label lacks the
			// filter, ignoring case, is hidden. An empty filter is found at index 0 of every
			// string, so an empty filter shows all visited items.
			for (item = this.treeNavigator.Root as TreeNavigatorItem; item != null; item = item.NextSibling as TreeNavigatorItem)
				item.Hidden = item.ToString().IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) < 0;
			if (filter.Length > 0)
			{
				for (TreeItem node = this.treeNavigator.Root; node != null; node = node.NextSibling)
				{
					if (!node.Hidden)
					{
						// Los padres también se marcan como mostrados
						TreeItem parentItem = node.Parent;
						// Example: filter "tot" keeps "Totals" visible and shows its hidden parent
						// "Region" again. The walk stops at the first ancestor that is already
						// visible.
						while (parentItem != null && parentItem.Hidden)
						{
							parentItem.Hidden = false;
							parentItem = parentItem.Parent;
						}
					}
				}
			}
			this.treeNavigator.Refresh();
		}
	}

	/// <summary>
	/// Un objeto de arbol
	/// </summary>
	internal class TreeNavigatorItem : TreeItem
	{
		/// <summary>
		/// The key is the bookmark label, which is displayed and filtered on. The value is the
		/// element used to find parent items. The root holds an empty key and a null element.
		/// </summary>
		private KeyValuePair<string, Element> item;

		internal TreeNavigatorItem(KeyValuePair<string, Element> item) : base()
		{
			this.item = item;
		}

		public override string ToString()
		{
			return this.item.Key;
		}

		internal Element Element
		{
			get { return this.item.Value; }
		}
	}

	/// <summary>
	/// A hand-painted search strip showing the typed filter, or a placeholder when none is typed,
	/// plus a magnifier icon. The real TextBox appears over the painted text only while the user is
	/// editing.
	/// </summary>
	internal class TreeSearch : Control
	{
		private TextBox text;
		private Image lupa;
		private string filterText;
		internal TreeSearch(string defaultTxt)
			: base()
		{
			this.filterText = defaultTxt;
			this.TabStop = true;
			this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			Assembly thisExe = Assembly.GetExecutingAssembly();
			this.lupa = Graphic.GetLocalImage(thisExe, "lupa.png");
			this.text = new TextBox();
			this.text.BorderStyle = BorderStyle.None;
			this.text.Visible = false;
			this.text.LostFocus += new System.EventHandler(Text_LostFocus);
			this.text.KeyDown += new KeyEventHandler(Text_KeyDown);
			this.Controls.Add(this.text);
		}

		//Lanza un lostfocus si se pulsa ENTER
		private void Text_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter commits the filter through the same path as losing focus.
			if (e.KeyCode == Keys.Return)
				this.Text_LostFocus(sender, null);
		}

		//Establece el filtro
		private void Text_LostFocus(object sender, System.EventArgs e)
		{
			// Hiding the box can make it lose focus again. The visibility check makes the second
			// call return without filtering twice.
			if (!this.text.Visible) return;
			this.text.Visible = false;
			NavigatorBox box = this.Parent as NavigatorBox;
			if (box != null)
				box.FilterBy(this.text.Text);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
            if (this.text.Visible)
				this.text.SetBounds(5, 4, this.Width - 24, 14);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(Brushes.White, 0, 0, this.Width, this.Height - 1);
			e.Graphics.DrawLine(Pens.Silver, 0, this.Height - 1, this.Width, this.Height - 1);
			// The icon takes the rightmost 18 pixels, which is why the edit box is Width - 24
			// wide.
			e.Graphics.DrawImage(this.lupa, new Rectangle(this.Width - 18, 2, 16, 16));
			string txt = this.text.Text;
			if (txt.Length > 0)
				e.Graphics.DrawString(txt, this.Font, Brushes.Black, 3, 4);
			else
				e.Graphics.DrawString(this.filterText, this.Font, Brushes.DimGray, 3, 4);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A click while editing commits the filter. Otherwise it places and shows the edit box
			// and moves focus with SelectNextControl.
			if (this.text.Focused)
				this.Text_LostFocus(null, null);
			else
			{
				this.text.SetBounds(5, 4, this.Width - 24, 14);
				this.text.Visible = true;
				this.SelectNextControl(this.text, true, true, true, true);
			}
		}
	}
}

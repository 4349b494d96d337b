/*
 * Provides an editing control for a SAP external data definition, kept as text whose first line is
 * a table name, followed by one field name per line and an optional where condition prefixed with
 * '~'. SetDefinition parses that text into a tree of field rows that ends with an "add"
 * placeholder row, and GetDefinition rebuilds the text from the tree. Table and field lists come
 * from a SAPReader type created by reflection in GetData. Table names fill an autocomplete list
 * that is cached statically per connection string. Field names fill a hidden combo box that drops
 * down over the current row, and choosing one rewrites that row.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Text;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

using DalnoVo.Controls;

using CyraVex.Resources;
using CyraVex.Document.Template.ExternalDataSpace;

#endregion
namespace CyraVex.Designer.ExternalDataSpace {
	class SAPDefinition : DefinitionEditor {
		/// <summary>
		/// NEW_ITEM is the image index that marks the trailing placeholder row; that row can't be
		/// deleted and is left out of the definition text.
		/// </summary>
		const int NEW_ITEM = 20, UNKNOWN_ITEM = 21;

		/// <summary>
		/// Create a SAP definition control
		/// </summary>
		/// <param name="source">Required external source object</param>
		internal SAPDefinition(ExternalSource source) {
			Assembly assembly = Assembly.GetExecutingAssembly();
			this.addElement = CyraVex.Resources.Text.GetLocal(assembly, "addSAPElement");
			this.addElementDescription = CyraVex.Resources.Text.GetLocal(assembly, "addSAPDesc");
			this.unknownField = CyraVex.Resources.Text.GetLocal(assembly, "unknownField");

			this.tableName = new ExpandTextBox() { EmptyText = CyraVex.Resources.Text.GetLocal(assembly, "tableName") };
			this.tableName.InnerTextControl.AutoCompleteMode = AutoCompleteMode.Suggest;
			this.tableName.InnerTextControl.AutoCompleteSource = AutoCompleteSource.CustomSource;
			Controls.Add(this.tableName);

			this.fieldList = new QuickSearch() as ExpandComboBox;
			this.fieldList.DropDownClosed += new EventHandler(FieldList_DropDownClosed);
			this.fieldList.SelectionChangeCommitted += new EventHandler(FieldList_SelectionChangeCommitted);
			Controls.Add(this.fieldList);

			ContextMenuStrip delStrip = new ContextMenuStrip();
			ToolStripMenuItem itemDel = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(assembly, "RemoveItem"), Graphic.GetLocalImage(assembly, "delete.png"));
			itemDel.Click += new EventHandler(itemDel_Click);
			delStrip.Items.Add(itemDel);
			this.treeFields = new TreeControl() { ShowRoot = false, RowSize = 32, Indent = 3, DrawLines = false };
			this.treeFields.MouseDown += new MouseEventHandler(TreeFields_MouseDown);
			this.treeFields.DrawItem += new TreeControl.TreeItemDrawDelegate(TreeFields_DrawItem);
			this.treeFields.ContextMenuStrip = delStrip;
			Controls.Add(this.treeFields);

			this.txtWhereFilter = new ExpandTextBox() { EmptyText = CyraVex.Resources.Text.GetLocal(assembly, "tableWhereCondition") };
			Controls.Add(this.txtWhereFilter);
			// sapConnection and fieldList.Tag are still null here, so every field line is added as
			// an unknown entry with code -22.
			SetDefinition(source.SourceDefinition, null);
		}

		void itemDel_Click(object sender, System.EventArgs e) {
			// The Focused check keeps the Delete key from removing a row while focus is in a text
			// box; the placeholder row is never removed.
			if (!this.treeFields.Focused || this.treeFields.CurrentNode == this.treeFields.Root || this.treeFields.CurrentNode == null || this.treeFields.CurrentNode.ImageIndex == NEW_ITEM) return;
			TreeItem current = this.treeFields.CurrentNode;
			// Selection moves to the following row, or to the preceding one if there is none,
			// before removal, so the tree keeps a current node.
			this.treeFields.CurrentNode = current.NextNode;
			if (this.treeFields.CurrentNode == null)
				this.treeFields.CurrentNode = current.PreviousNode;
			current.Remove();
			this.treeFields.Refresh();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the SAPDefinition and optionally 
		/// releases the managed resources
		/// </summary>
		/// <param name="disposing"> true to release both managed and unmanaged resources;
		///	false to release only unmanaged resources</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				// The autocomplete collection is static and shared by all instances, so it is
				// detached here rather than disposed.
				this.tableName.InnerTextControl.AutoCompleteCustomSource = null;
				this.fieldList.DropDownClosed -= new EventHandler(FieldList_DropDownClosed);
				this.fieldList.SelectionChangeCommitted -= new EventHandler(FieldList_SelectionChangeCommitted);
				this.fieldList.Items.Clear();
                this.treeFields.ContextMenuStrip.Dispose();
                this.treeFields.MouseDown -= new MouseEventHandler(TreeFields_MouseDown);
                this.treeFields.DrawItem -= new TreeControl.TreeItemDrawDelegate(TreeFields_DrawItem);
				this.treeFields.Root.Clear();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates a SAPReader from this assembly and invokes the named method on it with the given
		/// arguments, returning its DataTable. It returns null when the type is absent or the call
		/// fails.
		/// </summary>
		DataTable GetData(string methodName, object[] parameters) {
			DataTable table = null;
			try {
				Assembly assembly = Assembly.GetExecutingAssembly() /* CyraVex.External.DB is built into this assembly */;
				if (assembly == null) return null;
				Type type = assembly.GetType("CyraVex.External.DB.SAPReader");
				if (type != null) {
					ExternalAbstractDBLayer sapform = Activator.CreateInstance(type) as ExternalAbstractDBLayer;
					table = type.GetMethod(methodName).Invoke(sapform, parameters) as DataTable;
				}
			}
			catch (Exception err) {
				// Reflection Invoke wraps exceptions thrown by the target method in an outer
				// exception, so the inner message is preferred.
				MessageBox.Show(((err.InnerException != null) ? err.InnerException.Message : err.Message),
					"Error",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return table;
		}

		/// <summary>
		/// Both statics are shared across all instances: the table name list and the connection
		/// string it was loaded for.
		/// </summary>
		static AutoCompleteStringCollection tableCollection;
		static string cachedTableCollection;
		string sapConnection, addElement, addElementDescription, unknownField;
		ExpandTextBox tableName;
		ExpandComboBox fieldList;
		TreeControl treeFields;
		ExpandTextBox txtWhereFilter;

		class QuickSearch : ExpandComboBox {
			public QuickSearch() : base() { }
			/// <summary>
			/// Builds a type-ahead prefix from keys pressed less than about 0.864 seconds apart and
			/// selects the first item starting with it. For example, "M" then "A" in quick
			/// succession searches "MA". It returns true in every case, so every key reaching it
			/// counts as handled.
			/// </summary>
			protected override bool ProcessDialogKey(Keys keyData) {
				double currentTime = DateTime.UtcNow.ToOADate();
				double lastTimeSpan = (currentTime - last);
				last = currentTime;

				if (lastTimeSpan > 0.00001) //0.00001 days = 0.8640 seconds 
					tofind = String.Empty;
				tofind += ((char)keyData).ToString();
				
				foreach (object item in Items) {
					if (item.ToString().StartsWith(tofind)) {
						SelectedItem = item;
						return true;
					}
				}
				return true;
			}
			string tofind = String.Empty;
			double last = 0; // last time of pressed key
		}

		/// <summary>
		/// Maps a SAP type letter to the code passed as the first ExpandDimensionItem argument. The
		/// match is case-sensitive, so "b" gives -8 but "B" gives -1.
		/// </summary>
		int GetDataType(string typeName) {
			switch (typeName) {
				case "D": return -9;
				case "F": case "P": case "N": case "I": case "b": case "s": case "a": case "e": return -8;
				default: return -1;
			}
		}

		void LoadFields(string tableName) {
			// fieldList.Tag holds the table whose fields are loaded. LoadTables and
			// SetAutoComplete clear it, which forces a reload on the next call.
			if (this.fieldList.Tag != null && this.fieldList.Tag.ToString() == tableName) return;
			Cursor = Cursors.WaitCursor;
			// The definition and the selected row text are captured before the items are cleared,
			// because SetDefinition rebuilds the tree by matching each line against the new field
			// items.
			string definition = this.GetDefinition();
			string lastSelection = this.treeFields.CurrentNode == null ? null : this.treeFields.CurrentNode.Text;
			this.fieldList.Items.Clear();
			this.fieldList.Sorted = false;
			DataTable table = this.GetData("GetFields", new object[] { this.sapConnection, tableName });
			if (table != null) {
				foreach (DataRow row in table.Rows)
					this.fieldList.Items.Add(new PropertyField.ExpandDimensionItem(this.GetDataType(row["TYPE"].ToString()), row["FIELDNAME"].ToString(), row["FIELDTEXT"].ToString()));
			}

			this.fieldList.Sorted = true;
			this.fieldList.Tag = tableName;
			this.SetDefinition(definition, lastSelection);
			Cursor = Cursors.Default;
		}

		void LoadTables() {
			Cursor = Cursors.WaitCursor;
			DataTable tables = this.GetData("GetTables", new object[] { this.sapConnection });
			if (tables == null) { Cursor = Cursors.Default; return; }
			// On failure the earlier cache is kept. Otherwise the connection string is recorded so
			// SetAutoComplete can reuse this list.
			cachedTableCollection = this.sapConnection;
			tableCollection = new AutoCompleteStringCollection();
			foreach (DataRow row in tables.Rows) {
				tableCollection.Add(row[0].ToString());
			}
			this.tableName.InnerTextControl.AutoCompleteCustomSource = tableCollection;
      this.fieldList.Tag = null;
			Cursor = Cursors.Default;
		}

		internal override string GetDefinition() {
			StringBuilder definition = new StringBuilder();
			// Lines end with Environment.NewLine. Table "T", fields "A" and "B" and filter "X"
			// give "T", "A", "B" and "~X" on four lines.
			definition.AppendLine(this.tableName.Text);
			for (TreeItem item = this.treeFields.Root.Child; item != null; item = item.NextNode)
				if (item.ImageIndex != NEW_ITEM) definition.AppendLine(item.Text);
			if (this.txtWhereFilter.Text.Length > 0)
				definition.Append('~').AppendLine(this.txtWhereFilter.Text);
			return definition.ToString();
		}

		void SetDefinition(string definition, string lastSelection) {
			if (definition == null) definition = String.Empty;
			// With no fields loaded yet, unmatched lines get code -22; when fields were loaded but
			// the name is not among them, they get -23.
			bool unknown = this.fieldList.Tag == null;
			this.treeFields.Root.Clear();
			// Splitting on "\r\n", '\n' or '\r' accepts either line ending style and keeps empty
			// lines in place.
			string[] elements = definition.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
			for (int i = 0; i < elements.Length; i++) {
				string element = elements[i];
				// The first line is always the table name, even when it is empty.
				if (i == 0) { this.tableName.Text = element; continue; }
				if (string.IsNullOrEmpty(element)) continue;
				if (element[0] == '~') { this.txtWhereFilter.Text = element.Substring(1); continue; }
				// Assigning the text lets the combo box select a matching item. If its Text then
				// differs from the line, an unknown entry is added to the items, so later lookups
				// of the same name find it.
				this.fieldList.Text = element;
				PropertyField.ExpandDimensionItem current = this.fieldList.SelectedItem as PropertyField.ExpandDimensionItem;
				if (this.fieldList.Text != element) { // add unknown entry
					current = new PropertyField.ExpandDimensionItem(unknown ? -22 : -23, element, unknownField);
					this.fieldList.Items.Add(current);
				}
				TreeItem last = this.treeFields.Root.AddLast(new TreeElement(element, current.Description, current.ImageIndex));
				// When several rows carry the selected text, the last one becomes current.
				if (element == lastSelection) this.treeFields.CurrentNode = last;
			}
			if (elements.Length == 0) this.tableName.Text = String.Empty;
			if (this.txtWhereFilter.Text.Length == 0) this.txtWhereFilter.Text = String.Empty;
			// The placeholder is always appended last, so rows added by field selection stay in
			// front of it.
			TreeItem newItem = this.treeFields.Root.AddLast(new TreeElement(addElement, addElementDescription, NEW_ITEM));
			if (newItem.Text == lastSelection) this.treeFields.CurrentNode = newItem;
			this.treeFields.Refresh();
		}

		private void FieldList_SelectionChangeCommitted(object sender, System.EventArgs e) {
			PropertyField.ExpandDimensionItem selected = this.fieldList.SelectedItem as PropertyField.ExpandDimensionItem;
			if (selected == null) return;
			TreeElement node = this.treeFields.CurrentNode as TreeElement;
			// A new placeholder is appended before the old one is overwritten, so the tree always
			// ends with one.
			if (node.ImageIndex == NEW_ITEM) this.treeFields.Root.AddLast(new TreeElement(addElement, addElementDescription, NEW_ITEM));
			node.Text = selected.ToString();
			node.Description = selected.Description;
			node.ImageIndex = selected.ImageIndex;
		}
		private void FieldList_DropDownClosed(object sender, System.EventArgs e) {
			// Focus returns to the tree so Return and Delete act on its rows again.
			this.treeFields.Focus();
		}

		private bool TreeFields_DrawItem(Graphics graphics, TreeItem item, int X, int Y) {
			TreeElement drawItem = item as TreeElement;
			// A selected row is orange when the tree has focus and gray otherwise; the icon is 28
			// pixels, with the name on the first line and the description below it.
			graphics.FillRectangle(item.Selected ? (this.treeFields.Focused ? Brushes.Orange : Brushes.Gainsboro) : Brushes.White, X, Y, this.Width, 37);
			graphics.DrawImage(ExpandComboBox.GetImage(drawItem.ImageIndex), X + 2, Y + 2, 28, 28);
			graphics.DrawString(drawItem.Text, this.tableName.InnerTextControl.Font, drawItem.ImageIndex == NEW_ITEM ? Brushes.DimGray : Brushes.Black, X + 28 + 2, Y + 1);
			graphics.DrawString(drawItem.Description, this.Font, Brushes.RoyalBlue, X + 28 + 2, Y + 17);
			return true;
		}

		private void TreeFields_MouseDown(object sender, MouseEventArgs e) {
			int x = e.X, y = e.Y;
			TreeItem selected = this.treeFields.GetItem(ref x, ref y);
			// The field list opens only when the left-clicked row is already the current node when
			// this handler runs.
			if (e.Button == MouseButtons.Left && selected != null && selected == this.treeFields.CurrentNode)
				this.ShowFields(selected, y);
		}

		void ShowFields(TreeItem item, int posY) {
			// When called without an item, rows are probed at x 5 from posY in steps of RowSize
			// until the current node is hit; that gives its vertical position.
			if (item == null) while ((item = this.treeFields.GetItem(5, posY)) != null && item != this.treeFields.CurrentNode) posY += this.treeFields.RowSize;
			if (item == null) return;
			this.LoadFields(this.tableName.Text);
			this.fieldList.Text = item.Text;
			this.fieldList.Focus();
			// The combo box is given zero width and height and placed just below the row, and its
			// drop-down is widened to this control's width.
			this.fieldList.SetBounds(0, this.treeFields.Top + posY + 28 - this.tableName.Height, 0, 0);
			this.fieldList.DropDownWidth = this.Width;
			this.fieldList.DroppedDown = true;
		}

		/// <summary>
		/// Processes dialog box keys for controls that host Windows Forms controls.
		/// </summary>
		/// <param name="keyData">One of the values that represent the key to process.</param>
		/// <returns>
		///   true if the specified key was processed by the control; otherwise, false.
		/// </returns>
		protected override bool ProcessDialogKey(Keys keyData) {
			if (keyData == Keys.F5) {
				this.LoadTables();
				// F5 reloads the table list and Return opens the field list for the current row.
				// Both return false, so the key is not marked as handled.
				return false;
			}
			if (keyData == Keys.Return) {
				this.ShowFields(null, 0);
				return false;
			}
			if (keyData == Keys.Delete) {
				// Delete removes the focused tree row and then still goes on to the base handling.
				this.itemDel_Click(null, null);
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.DockStyle.Layout"/> event.
		/// </summary>
		/// <param name="levent">A <see cref="T:System.Windows.Forms.LayoutEventArgs"/> that contains the event data.</param>
		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout(levent);
			// The null checks matter because each Controls.Add in the constructor can lay out
			// before later controls exist. With Height 300 and a 32-high table box, the filter
			// sits at 268 and the tree spans from 55 with height 213.
			if (this.tableName != null) this.tableName.SetBounds(0, 22, this.Width, 32);
			int topInset = (this.tableName == null) ? 0 : this.tableName.Height;
			if (this.txtWhereFilter != null) this.txtWhereFilter.SetBounds(0, this.Height - topInset, this.Width, 32);
			if (this.treeFields != null) this.treeFields.SetBounds(0, 23 + topInset, this.Width, this.Height - (23 + topInset * 2));
			if (this.fieldList != null) this.fieldList.Width = 0;
		}

		internal override void SetAutoComplete(ExternalSource.SourceType type, string connectionString) {
			// The cached table list is reused only for a non-empty connection string equal to the
			// one it was loaded for. The field cache is always reset.
			if (tableCollection != null && !String.IsNullOrEmpty(connectionString) && connectionString == cachedTableCollection)
				this.tableName.InnerTextControl.AutoCompleteCustomSource = tableCollection;
			this.sapConnection = connectionString;
			this.fieldList.Tag = null;
		}

		/// <summary>
		/// A tree row carrying a second text line, Description, drawn under its name.
		/// </summary>
		class TreeElement : TreeItem {
			internal TreeElement(string name, string description, int type)
				: base() {
				this.Text = name;
				this.Description = description;
				this.ImageIndex = type;
			}
			internal string Description;
		}
	}
}

/*
 * Implements a modal dialog that edits the field list of an external data source. Each field is a
 * name plus one of four types (text, number, date, boolean), stored as "name,typeDigit" lines.
 * Show loads those lines into the tree, fills the grid editor and runs the dialog; on OK it merges
 * the edited value dictionaries into the document's multi-dictionary and rewrites the tree into
 * Definition, while Data returns the grid text. Add, remove, reorder, rename and import each
 * revalidate the tree or rebuild the grid schema through SerializeDefinition. Selection changes go
 * through AcceptDictionary and SetField, which keep the side panel and the pending dictionaries
 * tied to the current item. The constructor options decide which toolbar items, menus and panels
 * exist.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CyraVex.Document.Template.ExternalDataSpace;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using CyraVex.Resources;
using CyraVex.OpenSave;
using CyraVex.Client;
using DalnoVo.Controls;
using System.Text;
using CyraVex.DataEngine;
using CyraVex.ApplicationSettings;

namespace CyraVex.Designer.ExternalDataSpace
{
	/// <summary>
	/// Field definition editor implementation.
	/// </summary>

	class SourceDefinition : Form
	{
		/// <summary>
		/// Internal class for ext source single source field.
		/// </summary>

		internal class SourceDefinitionItem : TreeItem
		{
			internal string FieldName;
			/// <summary>
			/// Duplicate state set by ValidateFields: 0 unique, 1 first of a name that repeats
			/// later, 2 a later repeat; nonzero draws red and 2 is dropped by SerializeDefinition.
			/// </summary>
			internal int	Validity;

			/// <summary>
			/// Generates instance from a single field definition string.
			/// </summary>
			/// <param name="definition">field definition</param>

			internal SourceDefinitionItem(string definition)
			{
				// Splits at the last comma so a name may itself contain commas: "Price,1" gives
				// name "Price" and type 1, "A,B,2" gives name "A,B" and type 2; without a comma
				// the whole string is the name and ImageIndex is not set here.
				int	commaPos = definition.LastIndexOf(',');
				FieldName = commaPos >= 0 ? definition.Substring(0, commaPos) : definition;
				if(commaPos >= 0)
				{
					ImageIndex = definition[commaPos + 1] - '0';
				}
				// ImageIndex indexes imageCollection, FieldTexts and the cmbType items, which all
				// hold four entries, so digits above 3 fall back to text.
				if(ImageIndex > 3)
				{
					ImageIndex = 0;
				}
			}


			/// <summary>
			/// Generate instance from explicit parameters.
			/// </summary>
			/// <param name="fieldName">Field name</param>
			/// <param name="fieldType">Filed type - single string containing definition number</param>

			internal SourceDefinitionItem(string fieldName, string fieldType)
			{
				FieldName = fieldName;
				// Only the first character is read, so "2" and "25" both give 2 (date).
				ImageIndex = fieldType[0] - '0';
				if(ImageIndex > 3)
				{
					ImageIndex = 0;
				}
			}

			/// <summary>
			/// Create instance from external field descriptor.
			/// </summary>
			/// <param name="field">External field descriptor</param>

			internal SourceDefinitionItem(ExternalField field)
			{
				FieldName = field.ColumnName;
				switch(field.Type)
				{
					case ColumnBase.ExternalTypeEnum.Number : // Integer and Numerical are one type
						// Numbers flagged as boolean by their contract show the boolean icon (3);
						// other numbers show the numeric icon (1).
						ImageIndex = ExternalContractFlag.IsBoolean(field.ContractFlag) ? 3 : 1;
						break;

					case ColumnBase.ExternalTypeEnum.Date :
						ImageIndex = 2;
						break;

					// Any other external type is shown and edited as text.
					default :
						ImageIndex = 0;
						break;
				}
			}
		}


		ToolStrip			toolDefinition;
		ContextMenuStrip	contextDefinition;
		TreeControl			treeFields;
		DalnoVo.Controls.Splitter			splitterVertical;
		DalnoVo.Controls.Splitter			splitterHorizontal;
		VisualDataEditor	visEditor;
		System.Windows.Forms.Control			panel;
		System.Windows.Forms.Label				lblName;
		ExpandTextBox		txtName;
		System.Windows.Forms.Label				lblType;
		ExpandComboBox		cmbType;
		System.Windows.Forms.Label				lblDictionary;
		DictionaryEditor	lstDictionary;
		System.Windows.Forms.Button				btnOK;
		System.Windows.Forms.Button				btnCancel;
		/// <summary>
		/// Field icons in ImageIndex order: text, number, date, boolean.
		/// </summary>
		List<Image>		imageCollection;
		Font			boldFont;
		/// <summary>
		/// Holds the source's connection string from Show and is replaced by the serialized tree
		/// only when the dialog ends with OK.
		/// </summary>
		string			definition;
		/// <summary>
		/// The tree item the side panel edits; name and type edits write straight into it.
		/// </summary>
		SourceDefinitionItem	editedField;
		/// <summary>
		/// Localized type captions in ImageIndex order, used both for the combo items and the
		/// second line of each tree row.
		/// </summary>
		string[]		FieldTexts;
		ExternalSource	source;
		/// <summary>
		/// Dictionaries edited in this dialog; kept apart from the document until OK so Cancel
		/// discards them.
		/// </summary>
		ExternalDictionaryCollection	changedDictionaries;
		/// <summary>
		/// Counter for generated names in AcceptDictionary; it only grows, so each generated name
		/// in one dialog is distinct.
		/// </summary>
		int				sequencer;
		SourceDefinitionShowOptions	showOptions;


		/// <summary>
		/// Imn return value new (mut be changed after call) definition string.
		/// </summary>

		internal string	Definition
		{
			// Holds the new definition only after Show returned OK; otherwise it still holds the
			// incoming connection string.
			get {return definition;}
		}


		/// <summary>
		/// Imn return value new (mut be changed after call) data string.
		/// </summary>

		internal string	Data
		{
			// Current grid content, read by the caller after the dialog closes.
			get {return visEditor.GetText;}
		}


		/// <summary>
		/// Default shows every optional part.
		/// </summary>
		public SourceDefinition() : this(SourceDefinitionShowOptions.All)
		{
		}


		public SourceDefinition(SourceDefinitionShowOptions options) : base()
		{
			showOptions = options;
			Assembly thisAssembly = Assembly.GetExecutingAssembly();
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.MinimumSize = new Size(600, 500);
			ClientSize = new Size(700, 706);

			// Title switches between the field editing and the data entry wording depending on
			// EnableEditFields.
			this.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, (options & SourceDefinitionShowOptions.EnableEditFields) != 0 ? "IntDefTitle" : "IntDefTitleEnterData");
			imageCollection = new List<Image>();
			// Order must match ImageIndex and the ExternalTypeEnum order used for cmbType below.
			imageCollection.Add(Graphic.GetLocalImage(thisAssembly, "text.png"));
			imageCollection.Add(Graphic.GetLocalImage(thisAssembly, "numerical.png"));
			imageCollection.Add(Graphic.GetLocalImage(thisAssembly, "date.png"));
			imageCollection.Add(Graphic.GetLocalImage(thisAssembly, "boolean.png"));

			FieldTexts = new string[]
				{
					CyraVex.Resources.Text.GetLocal(thisAssembly, "Data0"),
					CyraVex.Resources.Text.GetLocal(thisAssembly, "Data1"),
					CyraVex.Resources.Text.GetLocal(thisAssembly, "Data2"),
					CyraVex.Resources.Text.GetLocal(thisAssembly, "Data3")
				};

			boldFont = new Font("Verdana", 10.0F, FontStyle.Bold);

			// Define toolbar panel and add it.

			toolDefinition = new ToolStrip();
			toolDefinition.Dock = DockStyle.Top;

			// Buttons are always built and wired but only placed on the toolbar when editing
			// fields is allowed.
			ToolStripButton	button = new ToolStripButton();
			button.Image = Graphic.GetLocalImage(thisAssembly, "calculator_add.png");
			button.ToolTipText = CyraVex.Resources.Text.GetLocal(thisAssembly, "IntMnuAdd");
			button.Click += new EventHandler(mnuAddItem_Click);
			if((options & SourceDefinitionShowOptions.EnableEditFields) != 0)
			{
				toolDefinition.Items.Add(button);
			}

			button = new ToolStripButton();
			button.Image = Graphic.GetLocalImage(thisAssembly, "delete.png");
			button.ToolTipText = CyraVex.Resources.Text.GetLocal(thisAssembly, "IntMnuRemove");
			button.Click += new EventHandler(mnuDeleteItem_Click);
			if((options & SourceDefinitionShowOptions.EnableEditFields) != 0)
			{
				toolDefinition.Items.Add(button);
			}

			// The separator only appears when the add and remove buttons sit before the import
			// drop-down.
			if((options & SourceDefinitionShowOptions.ImportOptions) != 0)
			{
				if((options & SourceDefinitionShowOptions.EnableEditFields) != 0)
				{
					toolDefinition.Items.Add(new ToolStripSeparator());
				}
				ToolStripDropDownButton	dropImport = new ToolStripDropDownButton(CyraVex.Resources.Text.GetLocal(thisAssembly, "ImportSchema"));
				dropImport.AutoToolTip = false;
				toolDefinition.Items.Add(dropImport);

				ToolStripMenuItem	menuImport;
				menuImport = new ToolStripMenuItem();
				// The Tag value selects the import mode in mnuImportItem_Click: 0 schema only, 1
				// schema and data, 2 data only into the existing schema.
				menuImport.Tag = 0;
				menuImport.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "Schema");
				menuImport.Click += new EventHandler(mnuImportItem_Click);
				// Schema imports replace fields, so they are hidden when fields may not be edited;
				// data only import stays governed by MenuToSchema alone.
				menuImport.Visible = (options & SourceDefinitionShowOptions.EnableEditFields) != 0;
				dropImport.DropDown.Items.Add(menuImport);

				menuImport = new ToolStripMenuItem();
				menuImport.Tag = 1;
				menuImport.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "SchemaData");
				menuImport.Click += new EventHandler(mnuImportItem_Click);
				menuImport.Visible = (options & SourceDefinitionShowOptions.MenuSchemaData) != 0 && (options & SourceDefinitionShowOptions.EnableEditFields) != 0;
				dropImport.DropDown.Items.Add(menuImport);

				menuImport = new ToolStripMenuItem();
				menuImport.Tag = 2;
				menuImport.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "ToSchema");
				menuImport.Click += new EventHandler(mnuImportItem_Click);
				menuImport.Visible = (options & SourceDefinitionShowOptions.MenuToSchema) != 0;
				dropImport.DropDown.Items.Add(menuImport);
			}


			// Define context menu.

			contextDefinition = new ContextMenuStrip();

			ToolStripMenuItem	menuItem;

			menuItem = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(thisAssembly, "IntMnuAdd"));
			menuItem.Image = Graphic.GetLocalImage(thisAssembly, "calculator_add.png");
			// These shortcuts belong to the context menu, which is attached to the tree only when
			// editing fields is allowed.
			menuItem.ShortcutKeys = Keys.Insert;
			menuItem.Click += new EventHandler(mnuAddItem_Click);
			contextDefinition.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(thisAssembly, "IntMnuRemove"));
			menuItem.Image = Graphic.GetLocalImage(thisAssembly, "delete.png");
			menuItem.ShortcutKeys = Keys.Delete;
			menuItem.Click += new EventHandler(mnuDeleteItem_Click);
			contextDefinition.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(thisAssembly, "IntMnuUp"));
			menuItem.ShortcutKeys = Keys.Up | Keys.Control;
			menuItem.Click += new EventHandler(mnuUpItem_Click);
			contextDefinition.Items.Add(menuItem);

			menuItem = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(thisAssembly, "IntMnuDown"));
			menuItem.ShortcutKeys = Keys.Down | Keys.Control;
			menuItem.Click += new EventHandler(mnuDownItem_Click);
			contextDefinition.Items.Add(menuItem);


			// Add tree to field structure definition - it always is visible.

			treeFields = new TreeControl();
			treeFields.SelectedBackBrush = Brushes.LightSteelBlue;
			treeFields.Dock = DockStyle.Fill;
			treeFields.SetBounds(0, 0, 300, 300);
			treeFields.RowSize = 32;
			treeFields.DrawItem += new TreeControl.TreeItemDrawDelegate(treeFields_DrawItem);
			// Before selection leaves an item, its dictionary is stored so edits survive moving to
			// another field.
			treeFields.BeforeDeselectCurrent += new TreeControl.BeforeDeselectDelegate(AcceptDictionary);
			treeFields.AfterSelectCurrent += new TreeControl.AfterSelectDelegate(treeFields_AfterSelectCurrent);
			// Drag-drop reordering and the context menu are enabled only in edit mode; a drop
			// rebuilds the grid schema in treeFields_DragDrop.
			if((options & SourceDefinitionShowOptions.EnableEditFields) != 0)
			{
				treeFields.DragDropTopCombineSize = 17;
				treeFields.DragDropBottomCombineSize = 17;
				treeFields.AllowDrop = true;
				treeFields.InternalDragDrop = true;
				treeFields.ContextMenuStrip = contextDefinition;
				treeFields.DragDrop += new DragEventHandler(treeFields_DragDrop);
			}


			// Add spliter.

			splitterVertical = new DalnoVo.Controls.Splitter();
			splitterVertical.Dock = DockStyle.Right;


			// Add field definition editor panel - inactive if not enabled.

			panel = new System.Windows.Forms.Control();
			panel.TabStop = false;
			panel.SetBounds(300, 0, 300, 300);
			panel.Dock = DockStyle.Right;

			// Add name tag.

			lblName = new System.Windows.Forms.Label();
			lblName.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "IntFieldName");
			lblName.SetBounds(10, 12, 200, 18);
			panel.Controls.Add(lblName);


			// Add name panel.

			txtName = new ExpandTextBox();
			txtName.Identifier = true;
			txtName.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			txtName.SetBounds(10, 30, 280, 28);
			txtName.TextChanged += new EventHandler(txtName_TextChanged);
			txtName.ReFocus = treeFields;
			panel.Controls.Add(txtName);


			// Add type tag.

			lblType = new System.Windows.Forms.Label();
			lblType.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "IntType");
			lblType.SetBounds(10, 72, 200, 18);
			panel.Controls.Add(lblType);


			// Add type combo.

			cmbType = new ExpandComboBox();
			cmbType.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			cmbType.SetBounds(10, 90, 280, 30);

			// Item order matches ImageIndex, so SelectedIndex and ImageIndex are used
			// interchangeably.
			cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(ColumnBase.ExternalTypeEnum.Text, FieldTexts[0], FieldTexts[0]));
			cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(ColumnBase.ExternalTypeEnum.Number, FieldTexts[1], FieldTexts[1]));
			cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(ColumnBase.ExternalTypeEnum.Date, FieldTexts[2], FieldTexts[2]));
			cmbType.Items.Add(new SourceEditorForm.ExpandDataSource(ColumnBase.ExternalTypeEnum.Boolean, FieldTexts[3], FieldTexts[3]));
			cmbType.InitSingleSelection(0);

			cmbType.SelectionChangeCommitted += new EventHandler(cmbType_SelectedChangeComitted);
			panel.Controls.Add(cmbType);


			// Add dictionary tag.

			lblDictionary = new System.Windows.Forms.Label();
			lblDictionary.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "IntDictionary");
			lblDictionary.SetBounds(10, 140, 280, 18);
			// The dictionary label and editor stay in the panel but are hidden unless the
			// Dictionary option is set.
			lblDictionary.Visible = (options & SourceDefinitionShowOptions.Dictionary) != 0;
			panel.Controls.Add(lblDictionary);


			// Add dictionary list.

			lstDictionary = new DictionaryEditor();
			lstDictionary.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			lstDictionary.SetBounds(10, 158, 280, 131);
			lstDictionary.Visible = (options & SourceDefinitionShowOptions.Dictionary) != 0;
			panel.Controls.Add(lstDictionary);

			// Without EnableEditFields the splitter and the whole edit panel are hidden, leaving
			// the tree as the only field view.
			splitterVertical.Visible = panel.Visible = (options & SourceDefinitionShowOptions.EnableEditFields) != 0;


			// Add horizontal splitter.

			splitterHorizontal = new DalnoVo.Controls.Splitter();
			splitterHorizontal.Dock = DockStyle.Bottom;


			// Add CSV grid as visual data editor

			visEditor = new VisualDataEditor();
			visEditor.ColumnChanged += new CyraVex.Designer.ExternalDataSpace.Controls.CSVEditor.ColumnChangedDelegate(visEditor_ColumnChanged);
			visEditor.SetBounds(0, 300, 300, 342);
			visEditor.Dock = DockStyle.Bottom;


			// Add OK, Cancel buttons.

			System.Windows.Forms.Control bottomPanel = new System.Windows.Forms.Control();
			bottomPanel.TabStop = false;
			bottomPanel.Dock = DockStyle.Bottom;
			bottomPanel.SetBounds(0, 0, 300, 42);

			btnOK = new System.Windows.Forms.Button();
			btnOK.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "OK");
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(100, 7, 92, 28);
			btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			bottomPanel.Controls.Add(btnOK);

			btnCancel = new System.Windows.Forms.Button();
			btnCancel.Text = CyraVex.Resources.Text.GetLocal(thisAssembly, "Cancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(196, 7, 92, 28);
			btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			bottomPanel.Controls.Add(btnCancel);

			// WinForms docks later-added controls first, so the toolbar (added last) takes the top
			// edge, the bottom panel and grid come next, and the Fill tree, added first, gets what
			// remains.
			Controls.Add(treeFields);
			Controls.Add(splitterVertical);
			Controls.Add(panel);
			// The grid is created in all modes because handlers always call it, but it is only
			// shown with DataPanel.
			if((options & SourceDefinitionShowOptions.DataPanel) != 0)
			{
				Controls.Add(splitterHorizontal);
				Controls.Add(visEditor);
			}
			Controls.Add(bottomPanel);
			Controls.Add(toolDefinition);
		}


		private void treeFields_DragDrop(object sender, DragEventArgs e)
		{
			// Dragging items changes their order, so the grid columns are rebuilt to follow the
			// tree.
			visEditor.RefreshSchema(SerializeDefinition(true));
		}


		private void visEditor_ColumnChanged(object sender, int columnPosition)
		{
			// Walks to the tree item at columnPosition: for 2, the counter goes 2, 1, 0, then -1
			// on the third item, which is selected.
			TreeItem	item = treeFields.Root.Child;

			for(; item != null; item = item.NextNode)
			{
				if(--columnPosition < 0)
				{
					break;
				}
			}

			if(treeFields.CurrentNode != item)
			{
				if(item != null)
				{
					treeFields.CurrentNode = item;
					if(!treeFields.EnforceVisible(item))
					{
						treeFields.Invalidate();
					}
				}
				else
				{
					// A column past the last item leaves item null, so the selection goes to the
					// root.
					treeFields.CurrentNode = treeFields.Root;
					treeFields.Invalidate();
				}
			}
		}


		void TakeDataFromSource(ExternalSource source)
		{
			// Get data from data source.

			IDataReader	r = source.GetData(CommandBehavior.Default);

			// Create source data field - column positions.

			Dictionary<string, int>	dic = new Dictionary<string, int>();
			// Maps each reader column name to its ordinal; unnamed columns are skipped, and a
			// repeated name makes Add throw, which the import handler's catch reports.
			for(int i = 0; i < r.FieldCount; i++)
			{
				string	fieldName = r.GetName(i);
				if(!String.IsNullOrEmpty(fieldName))
				{
					dic.Add(fieldName, i);
				}
			}

			// Create planned field set, correct columns for unexitent fields.

			int	count = 0;
			// One entry per tree item in tree order, holding the matching reader ordinal or -1
			// when the source lacks that field.
			int[]	fieldCols = new int[treeFields.Root.Count];

			for(SourceDefinitionItem item = treeFields.Root.Child as SourceDefinitionItem; item != null; item = item.NextNode as SourceDefinitionItem)
			{
				int	pos = -1;
				if(!dic.TryGetValue(item.FieldName, out pos))
				{
					pos = -1;
				}
				// For tree fields A, B, C and reader columns C, A this gives [1, -1, 0], so a row
				// becomes "a<TAB><TAB>c".
				fieldCols[count++] = pos;
			}

			// Create CSV

			StringBuilder	sb = new StringBuilder();
			while(r.Read())
			{
				for(int i = 0; i < fieldCols.Length; i++)
				{
					if(i > 0)
					{
						sb.Append('\t');
					}
					int	column = fieldCols[i];
					if(column >= 0)
					{
						// A missing field leaves an empty cell between tabs so later columns keep
						// their positions.
						sb.Append(r.GetValue(column));
					}
				}
				sb.Append("\r\n");
			}

			r.Close();

			// Create grid.

			visEditor.TextMode = sb.Length > 10000;
			visEditor.PrepareGrid(SerializeDefinition(true), null, sb.ToString());
		}


		private void mnuImportItem_Click(object sender, EventArgs e)
		{
			// Get data from external file and connecting definition.

			ExternalSource	src = new ExternalSource();
			src.Type = ExternalSource.SourceType.DataBase;
			src.Parent = new ExternalMeasureSpace();
			src.Parent.Name = source.Parent.Name;
			SourceEditorForm	editor = new SourceEditorForm(false, false, false);
			if(editor.Show(src) == DialogResult.OK)
			{
				// Connect external source.

				try
				{
					// Update returns false for a new source even when it succeeds, so only a failure
					// with error text shows the message and stops the import.
					if(!src.Update() && !String.IsNullOrEmpty(src.SourceError))
					{
						MessageBox.Show(src.SourceError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						editor.Dispose();
						return;
					}

					// Modes 0 and 1 replace the tree with the imported fields and select the first
					// one; mode 2 keeps the current tree.
					if((int)((ToolStripItem)sender).Tag != 2)
					{
						// Create new tree with text definition.

						treeFields.Root.Clear();
						foreach(ExternalField field in src.Parent.Fields)
						{
							treeFields.Root.AddLast(new SourceDefinitionItem(field));
						}
						treeFields.Invalidate();

						// Take text data.

						SetField(treeFields.Root.Child as SourceDefinitionItem);
					}

					// Take CSV data.

					if((int)((ToolStripItem)sender).Tag != 0)
					{
						// Modes 1 and 2 read rows, matched to the tree by field name.
						TakeDataFromSource(src);
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			editor.Dispose();
		}


		/// <summary>
		/// Down arrow - dawn one position context menu edit commnad handler.
		/// </summary>

		private void mnuDownItem_Click(object sender, EventArgs e)
		{
			// With no current item, or at the list end, nothing changes.
			TreeItem	item = treeFields.CurrentNode;

			if(item == null)
			{
				return;
			}

			TreeItem	next = item.NextNode;

			if(next == null)
			{
				return;
			}

			// Reorders through Insert, then repaints and rebuilds the grid schema so columns
			// follow the new order.
			next.Insert(item);

			treeFields.Invalidate();
			visEditor.RefreshSchema(SerializeDefinition(true));
		}


		/// <summary>
		/// Up arrow - up one position context menu edit commnad handler.
		/// </summary>

		private void mnuUpItem_Click(object sender, EventArgs e)
		{
			// With no current item, or at the list start, nothing changes.
			TreeItem	item = treeFields.CurrentNode;

			if(item == null)
			{
				return;
			}

			TreeItem	prev = item.PreviousNode;

			if(prev == null)
			{
				return;
			}

			// Reorders through Insert, then repaints and rebuilds the grid schema so columns
			// follow the new order.
			item.Insert(prev);

			treeFields.Invalidate();
			visEditor.RefreshSchema(SerializeDefinition(true));
		}


		/// <summary>
		/// Delete - remove current tree item context menu edit commnad handler.
		/// </summary>

		private void mnuDeleteItem_Click(object sender, EventArgs e)
		{
			TreeItem	item = treeFields.CurrentNode;

			// The root is never removed.
			if(item != null && item != treeFields.Root)
			{
				// Selection moves to the next item, or the previous one for the last item, before
				// removal so it never points at the removed node.
				treeFields.CurrentNode = item.NextNode != null ? item.NextNode : item.PreviousNode;
				item.Remove();
				// Removing the only item leaves no current node, so the edit panel is disabled.
				if(treeFields.CurrentNode == null)
				{
					SetField(null);
				}

				// Removing one of a duplicate pair can clear the other's red mark.
				ValidateFields();

				// The grid is rebuilt from its own current text under the new schema.
				visEditor.PrepareGrid(SerializeDefinition(true), null, visEditor.GetText);
			}
		}


		/// <summary>
		/// Insert - add new tree item context menu edit commnad handler. New item is added at the end of list.
		/// </summary>

		private void mnuAddItem_Click(object sender, EventArgs e)
		{
			// New field takes the currently selected type.

			int	selectedIndex = cmbType.SelectedIndex;
			if(selectedIndex < 0)
			{
				selectedIndex = 0;
			}

			// The ",N" definition gives an empty name and type N, so a new item has the currently
			// selected type; until named it counts as invalid and is left out of the serialized
			// definition.
			SourceDefinitionItem	item = new SourceDefinitionItem("," + selectedIndex.ToString());
			treeFields.Root.AddLast(item);
			treeFields.CurrentNode = item;
			treeFields.EnforceVisible(item);

			// Moves focus forward from the tree so the name can be typed straight away.
			SelectNextControl(treeFields, true, true, true, false);
		}


		/// <summary>
		/// Type combo selection change for selected item.
		/// </summary>

		private void cmbType_SelectedChangeComitted(object sender, EventArgs e)
		{
			// SelectionChangeCommitted fires only on user choice, so setting SelectedIndex in
			// SetField does not reach here.
			if(editedField != null && editedField.ImageIndex != cmbType.SelectedIndex)
			{
				// The dictionary is stored under the old type before the change, then reloaded for
				// the new type, since SetDictionary passes the type to the editor.
				AcceptDictionary();
				editedField.ImageIndex = cmbType.SelectedIndex;
				treeFields.Invalidate();
				SetDictionary();
			}
		}


		/// <summary>
		/// Field name text change handler for selected item.
		/// </summary>

		private void txtName_TextChanged(object sender, EventArgs e)
		{
			// SetField writes txtName after editedField already holds the same name, so that echo
			// is ignored by this comparison.
			if(editedField != null && editedField.FieldName != txtName.Text)
			{
				editedField.FieldName = txtName.Text;
				SetDictionary();
				ValidateFields();
				// Renaming can create or clear duplicates and changes the column header, so
				// validation and the grid schema are refreshed.
				visEditor.RefreshSchema(SerializeDefinition(true));
			}
		}


		/// <summary>
		/// Tree field current node change handler.
		/// </summary>

		private void treeFields_AfterSelectCurrent()
		{
			SetField(treeFields.CurrentNode as SourceDefinitionItem);
		}


		/// <summary>
		/// Draw tree item handler.
		/// </summary>

		private bool treeFields_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
		{
			if(item.Selected)
			{
				// The selection bar is filled in the focused or the inactive colour depending on
				// tree focus.
				graphics.FillRectangle(treeFields.Focused ? treeFields.SelectedBackBrush : treeFields.InactiveBackBrush, X, Y, treeFields.Width - X, treeFields.RowSize);
			}

			SourceDefinitionItem	sitem = item as SourceDefinitionItem;

			if(sitem != null)
			{
				graphics.DrawImage(imageCollection[sitem.ImageIndex], X + 2, Y + 1, 28, 28);
				// Name in bold on the first line, red while the item is a duplicate.
				graphics.DrawString(sitem.FieldName, boldFont, sitem.Validity == 0 ? Brushes.Black : Brushes.Red, X + 32, Y);
				// The localized type caption goes on the second line; both lines fit the 32-pixel
				// row size.
				graphics.DrawString(FieldTexts[sitem.ImageIndex], Font, Brushes.ForestGreen, X + 32, Y + 16);
			}

			return false;
		}


		/// <summary>
		/// At dictionary change, save old.
		/// </summary>

		private void AcceptDictionary()
		{
			// Runs on deselect, on type change and on OK; only real field items are handled.
			if(treeFields.CurrentNode is SourceDefinitionItem)
			{
				if(txtName.Text.Trim() == String.Empty)
				{
					// An empty name becomes "Field" plus the next counter, "Field1" first; setting
					// txtName also renames the edited item through txtName_TextChanged.
					txtName.Text = "Field" + (++sequencer).ToString();
				}

				lstDictionary.MinorKey = txtName.Text;
				ExternalDictionary	dictionary = lstDictionary.GetDictionary();

				// The edited dictionary replaces any pending one; an empty one is also added to
				// the pending collection.
				changedDictionaries.PutDictionary(dictionary);
				if(dictionary.KeyValues.Count == 0)
				{
					changedDictionaries.Add(dictionary);
				}
			}
		}


		/// <summary>
		/// At dictionary selection change, take new.
		/// </summary>

		private void SetDictionary()
		{
			if(editedField == null)
			{
				return;
			}

			// Pending edits from this dialog take precedence over the document's stored dictionary
			// for the same "ExV" key and field name.
			ExternalDictionary	dictionary = changedDictionaries.GetDictionary("ExV", editedField.FieldName);
			if(dictionary == null)
			{
				dictionary = source.Parent.Parent.MultiDictionary.GetDictionary("ExV", editedField.FieldName);
			}

			// The type is passed so the dictionary editor matches the field's current type.
			lstDictionary.SetDictionary(dictionary, "ExV", editedField.FieldName, editedField.ImageIndex);
			lstDictionary.Refresh();
		}



		/// <summary>
		/// Set new current node object.
		/// </summary>

		private void SetField(SourceDefinitionItem item)
		{
			// The panel is enabled exactly when an item is given; null only disables it and
			// returns.
			if(!(panel.Enabled = item != null))
			{
				return;
			}

			editedField = item;

			// editedField is set first so the resulting TextChanged sees an equal name and does
			// nothing.
			txtName.Text = item.FieldName;
			cmbType.SelectedIndex = item.ImageIndex;
			SetDictionary();
		}


		/// <summary>
		/// Clear and serialize tree style structure definition into explicit string.
		/// </summary>

		private string	SerializeDefinition(bool forceStringType)
		{
			StringBuilder	sb = new StringBuilder();
			TreeItem	item = treeFields.Root.Child;

			for(;item != null; item = item.NextNode)
			{
				SourceDefinitionItem	def = item as SourceDefinitionItem;
				// Empty names and later duplicates (Validity 2) are skipped; the first of a
				// duplicate pair (Validity 1) is kept.
				if(def != null && !String.IsNullOrEmpty(def.FieldName) && def.Validity <= 1)
				{
					if(sb.Length > 0)
					{
						sb.AppendLine();
					}
					// Items Price (number), Date (date) and a repeated price give "Price,1" and
					// "Date,2" on separate lines, or "Price,0" and "Date,0" when forced; the grid
					// always gets the forced text form.
					sb.Append(def.FieldName).Append(',').Append(forceStringType ? 0 : def.ImageIndex);
				}
			}

			return sb.ToString();
		}


		/// <summary>
		/// Validate fields in definition.
		/// </summary>

		private bool	ValidateFields()
		{
			Dictionary<string, SourceDefinitionItem>	names =  new Dictionary<string, SourceDefinitionItem>();
			SourceDefinitionItem	item = treeFields.Root.Child as SourceDefinitionItem;
			bool	valid = true;

			for(;item != null; item = item.NextNode as SourceDefinitionItem)
			{
				// Names are compared in upper case, so "price" and "Price" collide.
				string	upName = item.FieldName.ToUpper();

				if(String.IsNullOrEmpty(upName))
				{
					valid = false;
				}

				// Find duplicated name.

				item.Validity = names.ContainsKey(upName) ? 2 : 0;
				// Any empty name or repeat makes the whole result false.
				if(item.Validity > 0)
				{
					valid = false;
				}

				// Only unique item is marked.

				if(item.Validity > 0)
				{
					// The first holder of the name is marked 1 while the repeat keeps 2, so both
					// draw red but only the repeat is dropped from serialization.
					names[upName].Validity = 1;
				}
				else
				{
					names.Add(upName, item);
				}
			}

			treeFields.Invalidate();
			return valid;
		}



		/// <summary>
		/// Modified show - set and read explicit parameters from outside - use external source.
		/// </summary>

		public DialogResult Show(ExternalSource source, string inParameters)
		{
			this.source = source;
			changedDictionaries = new ExternalDictionaryCollection(source.Parent.Parent);

			// The connection string holds the definition lines; splitting on both CR and LF
			// without empty entries reads the line breaks SerializeDefinition writes.
			if((definition = source.SourceConnection) != null)
			{
				foreach(string chunk in definition.Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries))
				{
					treeFields.Root.AddLast(new SourceDefinitionItem(chunk));
				}
			}

			// In edit mode the grid uses text mode when there is no data or it exceeds 10000
			// characters.
			visEditor.TextMode = (showOptions & SourceDefinitionShowOptions.EnableEditFields) != 0 && (source.Data == null || source.Data.Length > 10000);
			visEditor.PrepareGrid(SerializeDefinition(true), inParameters, source.Data);


			// The first field is selected to fill the panel; an empty list disables it instead.
			treeFields.CurrentNode = treeFields.Root.Child;
			if(treeFields.CurrentNode == null)
			{
				SetField(null);
			}

			DialogResult	result = ShowDialog();
			if(result == DialogResult.OK)
			{
				// Closing raises no deselect, so the current field's dictionary is stored here
				// before the pending ones are merged into the document.
				AcceptDictionary();
				ExternalDictionaryCollection	dictionary = source.Parent.Parent.MultiDictionary;
				foreach(ExternalDictionary acquiredDictionary in changedDictionaries)
				{
					dictionary.PutDictionary(acquiredDictionary);
				}
				// Only on OK is the definition rewritten, now with each field's real type instead
				// of forced text.
				definition = SerializeDefinition(false);
			}
			return result;
		}



		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Runs for every close, including Cancel; invalid names are marked red before asking.
			if(!ValidateFields())
			{
				// Only a Yes answer closes with invalid fields, which are then left out of the
				// definition; No or Cancel keeps the dialog open.
				e.Cancel = MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "IntValidation"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "IntValQuest"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes;
			}
			base.OnFormClosing(e);
		}
	}
}

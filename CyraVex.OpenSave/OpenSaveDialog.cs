/*
 * Browses the documents reached through a CyraVexClient's DocumentManager as a folder tree and
 * lets the user open documents, save one or save a new version, either embedded in a host or
 * inside a Form that ShowDialog creates. DisplayList loads a folder's children or search results
 * into doc and rebuilds the folder path shown in cbFileTree. RefreshList then turns doc into
 * ListView items through the selected IFileTypeGroup filter, and ChoiceSet recomputes which
 * buttons are enabled. The synch and eventChase flags stop the change handlers from reacting while
 * code itself changes the combo boxes or the selection. The client must be given, by the
 * constructor or Init, before any listing. Confirming runs OnDialogOk, which acts according to
 * Mode and then raises OnSelectionConfirmed and sets the host form's DialogResult.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CyraVex.Log;
using CyraVex.Forms;
using CyraVex.Forms.Messages;
using CyraVex.Client;
using CyraVex.Objects;
using CyraVex.Document.Manager;
using CyraVex.Forms.Exceptions;
using CyraVex.Resources;
using CyraVex.OpenSave.PlugIn;

namespace CyraVex.OpenSave {
	/// <summary>
	/// Implements ILocalizable through Localize, which reads every visible text again from
	/// resources and can be called again later. The nested types are the list sorter, the type
	/// filters, the owner-drawn combo boxes and the argument and enum types used by the public
	/// members.
	/// </summary>
	public class OpenSaveDialog : UserControl, ILocalizable {
		/// <summary>
		/// One bound shared by the large-icon image list and by UpdateThumbnail, so that stored
		/// thumbnails and the displayed icons have the same maximum size.
		/// </summary>
		private static readonly Size THUMBNAIL_SIZE = new Size(96, 96);

		/// <summary>
		/// Sorts list items by the clicked column; every item's Tag must be a CyraVexDocument.
		/// Folders (Unknown type) go before documents in ascending order and after them in
		/// descending order, because that rule is part of the result that gets negated.
		/// </summary>
		public class ListComparer : System.Collections.IComparer {
			/// <summary>
			/// Column index in the same order as the columns added in InitializeComponent: 0 name,
			/// 1 size, 2 type, 3 version, 4 modified, 5 lock.
			/// </summary>
			private int column;
			private SortOrder order;

			public int Column { get { return this.column; } set { this.column = value; } }
			public SortOrder Order { get { return this.order; } set { this.order = value; } }

			public ListComparer() {
				this.Column = 0;
				this.Order = SortOrder.Ascending;
			}

			/// <summary>
			/// Both arguments must be ListViewItems whose Tag is a CyraVexDocument; any other item
			/// makes the casts throw while the ListView is sorting.
			/// </summary>
			public int Compare(object x, object y) {
				ListViewItem lx = (ListViewItem)x;
				ListViewItem ly = (ListViewItem)y;
				CyraVexDocument dx = (CyraVexDocument)lx.Tag;
				CyraVexDocument dy = (CyraVexDocument)ly.Tag;

				int result = 0;

				// The folder check is made before the column switch, so a folder and a document
				// are never compared on a column value.
				bool fx = dx.Type == CyraVexDocument.DocumentType.Folder;
				bool fy = dy.Type == CyraVexDocument.DocumentType.Folder;
				if(fx && !fy) result = -1;
				else if(fy && !fx) result = 1;
				else {
					// Compare by the selected column number
					switch(this.Column) {
						case 1:
							result = dx.DataSize.CompareTo(dy.DataSize);
							break;
						case 2:
							// The type column has no document field to compare, so the displayed,
							// localized sub-item text is compared, and the order depends on the
							// current language.
							result = lx.SubItems[Column].Text.CompareTo(ly.SubItems[Column].Text);
							break;
						case 3:
							// VersionNumber is text and is compared as text, so "10.0" comes
							// before "9.0" because '1' sorts before '9'.
							result = dx.VersionNumber.CompareTo(dy.VersionNumber);
							break;
						case 4:
							result = dx.ModifyTime.CompareTo(dy.ModifyTime);
							break;
						case 5:
							// string.Compare accepts null, so documents with no lock user come
							// first in ascending order.
							result = string.Compare(dx.LockUser, dy.LockUser);
							break;
						default:
							// Column 0 and any index outside 1 to 5 sort by name.
							result = dx.Name.CompareTo(dy.Name);
							break;
					}
				}
				// Equal values on a non-name column, such as two documents of the same size, fall
				// back to the name so the order stays stable. Column 0 already compared names, and
				// a folder against a document never gives 0.
				if(this.Column != 0 && result == 0) result = dx.Name.CompareTo(dy.Name);

				// Determine whether the sort order is ascending or descending
				switch(this.Order) {
					case SortOrder.Ascending: return result;
					// Negating the whole result also reverses the folder-first rule.
					case SortOrder.Descending: return -result;
					default: return result;
				}
			}
		}

		/// <summary>
		/// One entry of the file type filter combo. Accept decides which documents RefreshList
		/// shows, Icon and ToString are what TypeComboBox draws, and Type is the type OnDialogOk
		/// gives a new document.
		/// </summary>
		public interface IFileTypeGroup {
			CyraVexDocument.DocumentType Type { get; }
			Icon Icon { get; }
			bool Accept(CyraVexDocument d);
			string ToString();
		}

		/// <summary>
		/// Filter for a single document type, optionally limited to documents marked as data.
		/// </summary>
		public class FileTypeGroup : IFileTypeGroup {
			CyraVexDocument.DocumentType type;
			bool dataOnly;

			public CyraVexDocument.DocumentType Type { get { return this.type; } }
			public bool DataOnly { get { return this.dataOnly; } }
			public Icon Icon { get { return GetDocumentIcon(this.type); } }

			public FileTypeGroup(CyraVexDocument.DocumentType type) : this(type, false) {}
			public FileTypeGroup(CyraVexDocument.DocumentType type, bool dataOnly) {
				this.type = type;
				this.dataOnly = dataOnly;
			}

			/// <summary>
			/// Folders always pass, so the user can still move through the tree while a filter is
			/// active. With dataOnly set, a matching non-folder document passes only when its
			/// IsData parameter parses as true. A missing or unparseable value makes TryParse leave
			/// result false, so the document is hidden.
			/// </summary>
			public bool Accept(CyraVexDocument d) {
				bool result = false;
				if (d != null) {
					result = d.Type == CyraVexDocument.DocumentType.Folder || d.Type == this.Type;
					if (result && d.Type != CyraVexDocument.DocumentType.Folder && this.dataOnly) {
						// TryParse overwrites result: "True" keeps the document, "False", null or
						// any other text hides it.
						Boolean.TryParse(d.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.IsData], out result);
					}
				}
				return result;
			}

			public override string ToString() {
				return GetDocumentName(this.Type, true);
			}
		}

		/// <summary>
		/// Combined filter built by SetFileGroups. It reports DocumentType.All, draws no icon and
		/// takes its text from a resource key.
		/// </summary>
		public class FileTypeGroupRef : IFileTypeGroup {
			private string name;
			private IFileTypeGroup[] group;
			
			public CyraVexDocument.DocumentType Type { get { return CyraVexDocument.DocumentType.All; } }
			public Icon Icon { get { return null; } }

			public FileTypeGroupRef(string name, IFileTypeGroup[] group) {
				this.name = name;
				this.group = group;
			}

			/// <summary>
			/// A document passes when any member group accepts it. An empty group array therefore
			/// hides everything, folders included.
			/// </summary>
			public bool Accept(CyraVexDocument d) {
				if (d != null) {
					for (int i = 0; i < this.group.Length; i++) {
						if (this.group[i].Accept(d)) {
							return true;
						}
					}
				}
				return false;
			}

			public override string ToString() {
				// name is a resource key, looked up again on each call so the text follows the
				// current language.
				return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), this.name);
			}
		}

		/// <summary>
		/// Filter that DialogLoad adds first. It accepts every document, null included.
		/// </summary>
		public class DefaultFileTypeGroup : IFileTypeGroup {
			public CyraVexDocument.DocumentType Type { get { return CyraVexDocument.DocumentType.All; } }
			public Icon Icon { get { return null; } }

			public bool Accept(CyraVexDocument d) { return true; }
			public override string ToString() {
				return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.OpenSave.Filter");
			}
		}

		/// <summary>
		/// Combo box that draws each IFileTypeGroup as an optional 16-pixel icon followed by its
		/// text.
		/// </summary>
		public class TypeComboBox : ComboBox {
			public TypeComboBox() {
				DrawMode = DrawMode.OwnerDrawFixed;
			}

			#region overrides
			/// <summary>
			/// e.Index is -1 when there is no item to draw, for example in an empty box, so only
			/// the background is painted.
			/// </summary>
			protected override void OnDrawItem(DrawItemEventArgs e) {
				e.DrawBackground();
				if (e.Index > -1) {
					IFileTypeGroup g = (IFileTypeGroup)Items[e.Index];

					Icon i = g.Icon;
					Brush b = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
					// Text starts 16 pixels in so that it clears the icon. Only an iconless entry
					// shown in the edit part starts at 0, which keeps the drop-down list aligned
					// even for entries without an icon.
					int x = i == null && (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit ? 0 : 16;

					if (i != null) e.Graphics.DrawIcon(i, e.Bounds.X, e.Bounds.Y);
					e.Graphics.DrawString(g.ToString() ?? string.Empty, this.Font, b, e.Bounds.X + x, e.Bounds.Y + 2);
				}
			}
			#endregion
		}

		/// <summary>
		/// ToolStrip combo box that shows the current folder path and draws every level indented
		/// beneath the previous one.
		/// </summary>
		public class FolderComboBox : ToolStripComboBox {
			public FolderComboBox() {
				ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
				ComboBox.DrawItem += ComboBox_DrawItem;
				DropDownStyle = ComboBoxStyle.DropDownList;
				MaxDropDownItems = 16;
			}
			
			#region ComboBox
			private void ComboBox_DrawItem(object sender, DrawItemEventArgs e) {
				e.DrawBackground();
				if (e.Index > -1) {
					FolderComboBoxItem f = (FolderComboBoxItem)Items[e.Index];

					// Id -1 marks a search result entry and gets the search icon. Otherwise the
					// first level (indent 0) gets the root icon and deeper levels get the plain
					// folder icon.
					Icon i = f.Id != -1 ? (f.IndentCount != 0 ? FolderDefault : FolderTop) : FolderSearch;
					Brush b = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
					// In the drop-down list each level is shifted 16 pixels per IndentCount, so
					// path Root, A, B is drawn at 0, 16 and 32. The edit part always draws at 0.
					int x = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit ? 0 : f.IndentCount * 16;

					e.Graphics.DrawIcon(i, e.Bounds.X + x, e.Bounds.Y);
					// The text starts 18 pixels past the icon position so that it clears the
					// 16-pixel icon.
					e.Graphics.DrawString(f.ToString() ?? string.Empty, this.Font, b, e.Bounds.X + x + 18, e.Bounds.Y + 1);
				}
			}
			#endregion

			/// <summary>
			/// Static, so the three icons are loaded once and shared by every instance.
			/// </summary>
			private readonly static Icon FolderTop = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Combo.Root.ico");
			private readonly static Icon FolderSearch = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Combo.SearchFolder.ico");
			private readonly static Icon FolderDefault = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Combo.DefaultFolder.ico");
		}

		/// <summary>
		/// One level in the folder path combo. DisplayList sets IndentCount to the item's position
		/// in the list, and Search is true only for an entry made from a search pattern, whose Id
		/// is -1.
		/// </summary>
		public class FolderComboBoxItem {
			private int id;
			private string name;
			private int indentCount;
			private bool search;

			public int Id { get { return this.id; } set { this.id = value; } }
			public string Name { get { return this.name; } set { this.name = value; } }
			public int IndentCount { get { return this.indentCount; } set { this.indentCount = value; } }
			public bool Search { get { return this.search; } set { this.search = value; } }

			public FolderComboBoxItem() { }
			public FolderComboBoxItem(int id, string name, int indentCount) : this(id, name, indentCount, false) { }
			public FolderComboBoxItem(int id, string name, int indentCount, bool search) {
				this.id = id;
				this.name = name;
				this.indentCount = indentCount;
				this.search = search;
			}

			#region overrides
			public override string ToString() {
				return this.Name ?? string.Empty;
			}
			#endregion
		}

		/// <summary>
		/// Passed to OnBeforeSave handlers. A handler that sets Handled stops OnDialogOk's own Save
		/// call, and one that sets Close to false keeps the dialog open and stops
		/// OnSelectionConfirmed. Document is set only inside this assembly.
		/// </summary>
		public class OpenSaveArgs {
			private CyraVexDocument document;
			private bool handled;
			private bool close = true;

			public CyraVexDocument Document { get { return this.document; } internal set { this.document = value; } }
			public bool Handled { get { return this.handled; } set { this.handled = value; } }
			public bool Close { get { return this.close; } set { this.close = value; } }

			internal OpenSaveArgs() { }
		}

		/// <summary>
		/// Represents display mode.
		/// </summary>
		public enum OpenSaveDisplay {
			/// <summary>
			/// Display as legacy form (dockable module)
			/// </summary>
			Form = 0,
			/// <summary>
			/// Display as user control (embedded container)
			/// </summary>
			Control = 1,
			/// <summary>
			/// Display as user control which allows the current selection (embedded container)
			/// </summary>
			Selection = 2,
		}

		/// <summary>
		/// Represents supported available actions.
		/// </summary>
		[Flags]
		public enum OpenSaveAction {
			/// <summary>
			/// Flag values of one bit each, so they can be combined; All is the seven actions
			/// together, and ActionMode shows one toolbar button for each bit that is set.
			/// </summary>
			None = 0x00, Cut = 0x01, Paste = 0x02, CreateFolder = 0x04, Delete = 0x08, DisplayOptions = 0x10, Search = 0x20, Options = 0x40, All = Cut | Paste | CreateFolder | Delete | DisplayOptions | Search | Options
		}

		/// <summary>
		/// Represents supported current mode.
		/// </summary>
		public enum DialogMode {
			/// <summary>
			/// Represents an open file dialog.
			/// </summary>
			Open,
			/// <summary>
			/// Represents a save file dialog.
			/// </summary>
			Save,
			/// <summary>
			/// Represents a save version file dialog.
			/// </summary>
			SaveVersion
		}

		#region events
		/// <summary>
		/// Represents the method that will handle the events that occur before a selected data is stored in the database.
		/// </summary>
		public delegate void BeforeSave(object source, OpenSaveArgs e);
		/// <summary>
		/// Represents the method that will handle the event that occurs after selection changes.
		/// </summary>
		public delegate void SelectionChanged(object source);
		/// <summary>
		/// Represents the method that will handle the event that occurs after selection confirms.
		/// </summary>
		public delegate void SelectionConfirmed(object source, bool accept);

		/// <summary>
		/// Occurs before a selected data is stored in the database.
		/// </summary>
		public event BeforeSave OnBeforeSave;
		/// <summary>
		/// Occurs after selection changes.
		/// </summary>
		public event SelectionChanged OnSelectionChanged;
		/// <summary>
		/// Occurs after selection confirms.
		/// </summary>
		public event SelectionConfirmed OnSelectionConfirmed;
		#endregion

		#region private global variables
		/// <summary>
		/// Null until the constructor or Init provides it. The listing methods check it, but
		/// SelectedItems in Save mode and the folder, import and history actions use its connection
		/// directly.
		/// </summary>
		internal CyraVexClient client;
		private ListComparer lComparer;
		/// <summary>
		/// Unfiltered documents of the current folder or search. RefreshList rebuilds the view from
		/// it without asking the server, and paste, delete, import and create folder edit it in
		/// place so that the view stays current.
		/// </summary>
		private List<CyraVexDocument> doc;
		private ImageList iType;
		private ImageList iThumbnail;
		/// <summary>
		/// True from BeforeLabelEdit until AfterLabelEdit, so that ProcessCmdKey does not treat
		/// Delete or F2 typed into the label editor as list commands.
		/// </summary>
		private bool edit = false;
		/// <summary>
		/// Cleared while code rebuilds cbFileTree or changes the filter or the selection, so that
		/// the SelectedIndexChanged and ItemSelectionChanged handlers do not start another
		/// navigation partway through.
		/// </summary>
		private bool synch = true;

		/// <summary>
		/// Host window, created by the first ShowDialog call and reused afterwards. OnDialogOk and
		/// OnDialogCancel do nothing while it is null, which is the case when the control is
		/// embedded.
		/// </summary>
		private Form form;
		/// <summary>
		/// Documents marked by cut. Paste moves them and then sets this back to null, which also
		/// disables Paste again through ChoiceSet.
		/// </summary>
		private CyraVexDocument[] copy;
		/// <summary>
		/// Kept from the designer layout so that ShowDialog can widen the panel by the version
		/// panel's width when the version fields are hidden.
		/// </summary>
		private int filenamePanelWidth; // panel width in Dialog Space (Save as mode)
		/// <summary>
		/// Read by OnDialogOk in Open mode: when true, the content of every selected document is
		/// loaded before the dialog closes.
		/// </summary>
		private bool loadContent = true;
		/// <summary>
		/// Lets SelectedItems return folders as well as documents, and enables the context menu's
		/// Open entry for a folder.
		/// </summary>
		private bool folderSelect = false;

		private DialogMode mode = DialogMode.Open;

		/// <summary>
		/// Document written by the Save and SaveVersion paths of OnDialogOk. In Save mode it takes
		/// the identity of the document being overwritten, or the name, folder and type of the new
		/// one.
		/// </summary>
		private CyraVexDocument saveItem;

		private OpenSaveDisplay displayMode = OpenSaveDisplay.Form;

		private bool allowDrag = false;

		/// <summary>
		/// Represents displayed available actions.
		/// </summary>
		private OpenSaveAction actionMode = OpenSaveAction.All;

		/// <summary>
		/// Cached text for the OK button; null or empty makes LocalizedOkText load it again.
		/// </summary>
		private string localizedOkText;

		/// <summary>
		/// Shared icon for every version folder in the history submenu.
		/// </summary>
		private static readonly Bitmap HISTORY_FOLDER = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.HistoryFolder.ico").ToBitmap();

		/// <summary>
		/// Set only while cbFileName_TextChanged selects the list item that matches the typed name,
		/// so that the selection and name-combo handlers triggered by that change return at once.
		/// </summary>
		private bool eventChase;
		#endregion

		/// <summary>
		/// Gets or sets allow selecting folders.
		/// </summary>
		public bool FolderSelect {
			get { return this.folderSelect; }
			set { this.folderSelect = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can give more than one item in the dialog box.
		/// </summary>
		public bool MultiSelect {
			// Delegates to the ListView. Setting Mode replaces this value, so set it after Mode if
			// you need something else.
			get { return this.displaySpace.MultiSelect; }
			set { this.displaySpace.MultiSelect = value; }
		}

		/// <summary>
		/// Gets or sets the action that the dialog box performs.
		/// </summary>
		public DialogMode Mode {
			get { return this.mode; }
			// Only Open mode allows multiple selection. SaveVersion disables the toolbar, the
			// list, the file name and the filter, so only the version fields can be edited.
			set {
				mode = value;
				this.bOk.Text = mode == DialogMode.Open ? LocalizedOkText : CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Save");
				this.displaySpace.MultiSelect = mode == DialogMode.Open;
				this.bStrip.Enabled = !(mode == DialogMode.SaveVersion);
				this.displaySpace.Enabled = !(mode == DialogMode.SaveVersion);
				this.cbFileName.Enabled = !(mode == DialogMode.SaveVersion);
				this.cbFileType.Enabled = !(mode == DialogMode.SaveVersion);
			}
		}

		/// <summary>
		/// Gets or sets wheter the user can select multiple document and callback to incoming event OnSelectionConfirmed to load content (true) without loading content (false).
		/// </summary>
		public bool LoadContent {
			get { return this.loadContent; }
			set { this.loadContent = value; }
		}

		/// <summary>
		/// Gets or sets the file types available to the open or save dialog selection filter.
		/// </summary>
		public ReadOnlyCollection<IFileTypeGroup> FileGroups {
			// Returns a read-only snapshot; later changes to the combo are not reflected in it.
			get {
				List<IFileTypeGroup> groups = new List<IFileTypeGroup>();
				for (int i = 0; i < this.cbFileType.Items.Count; i++) {
					groups.Add((IFileTypeGroup)this.cbFileType.Items[i]);
				}
				return new ReadOnlyCollection<IFileTypeGroup>(groups);
			}
			// Selecting the first entry raises cbFileType_SelectedIndexChanged, which refilters
			// the list once a folder has been shown. Null or an empty collection leaves the combo
			// empty.
			set {
				this.cbFileType.Items.Clear();
				if (value != null) {
					for (int i = 0; i < value.Count; i++) {
						this.cbFileType.Items.Add(value[i]);
					}
					if (this.cbFileType.Items.Count != 0) {
						this.cbFileType.SelectedIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Gets the files currently selected in the dialog box.
		/// </summary>
		public CyraVexDocument[] SelectedItems {
			// In Save mode with a typed name, a selected document of that name (compared without
			// case, so "Plan" matches "plan") is returned for overwriting. Otherwise the result is
			// a new, unsaved document created on every call, named after the text and placed in
			// the current folder. In other modes, or with no name, the selected documents are
			// returned, folders only when FolderSelect is set; null means nothing usable is
			// selected.
			get {
				if (this.Mode == DialogMode.Save && this.cbFileName.Text.Length > 0) {
					for (int i = 0; i < this.displaySpace.SelectedItems.Count; i++) {
						CyraVexDocument d = (CyraVexDocument)this.displaySpace.SelectedItems[i].Tag;
						if (d.Type != CyraVexDocument.DocumentType.Folder && d.Name.Equals(this.cbFileName.Text, StringComparison.InvariantCultureIgnoreCase)) {
							return new CyraVexDocument[] { d }; // update an existing document (single selection)
						}
					}
					//add a new document
					CyraVexDocument doc = new CyraVexDocument(this.client.Connection);
					doc.Name = this.cbFileName.Text;
					// With no folder selected the parent becomes -1, and in a search view the
					// current entry's Id is -1 as well.
					doc.ParentId = this.cbFileTree.SelectedItem != null ? ((FolderComboBoxItem)this.cbFileTree.SelectedItem).Id : -1;
					return new CyraVexDocument[] { doc };
				} else if (this.displaySpace.SelectedItems.Count != 0) {
					List<CyraVexDocument> documents = new List<CyraVexDocument>();
					for (int i = 0; i < this.displaySpace.SelectedItems.Count; i++) {
						CyraVexDocument document = (CyraVexDocument)this.displaySpace.SelectedItems[i].Tag;
						if (document.Type != CyraVexDocument.DocumentType.Folder || this.folderSelect) documents.Add(document);
					}
					if (documents.Count != 0) return documents.ToArray();
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets a file to store.
		/// </summary>
		public CyraVexDocument SaveItem {
			get { return this.saveItem; }
			// Writing the name into cbFileName raises cbFileName_TextChanged, which in the save
			// modes selects the listed document of the same name and sets the version fields from
			// it.
			set {
				this.saveItem = value;
				if (this.saveItem != null) {
					this.cbFileName.Text = this.saveItem.Name;
				}
			}
		}

		/// <summary>
		/// Gets or sets the display mode.
		/// </summary>
		public OpenSaveDisplay DisplayMode {
			get { return this.displayMode; }
			// Form shows the button panel, a 3D border and the context menu; Control hides the
			// panel and the menu; Selection keeps a 32-pixel panel that shows only the OK button,
			// labelled from the "Select" resource. Selection hides controls that the other cases
			// do not show again.
			set {
				// Cleared before displayMode changes, so the next read of LocalizedOkText loads
				// "Select" or "Open" for the new mode.
				this.LocalizedOkText = null;

				displayMode = value;
				switch (value) {
					case OpenSaveDisplay.Form:
						this.dialogSpace.Visible = true;
						this.displaySpace.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
						this.displaySpace.ContextMenuStrip = this.cStrip;
						break;
					case OpenSaveDisplay.Control:
						this.dialogSpace.Visible = false;
						this.displaySpace.BorderStyle = System.Windows.Forms.BorderStyle.None;
						this.displaySpace.ContextMenuStrip = null;
						break;
					case OpenSaveDisplay.Selection:
						this.dialogSpace.Visible = true;
						this.dialogSpace.Height = 32;
						this.dialogSpace.Padding = new Padding(0, 0, 0, 3);
						this.bCancel.Visible = this.lFileName.Visible = this.cbFileName.Visible = false;
						this.bOk.Text = this.LocalizedOkText;
						this.bOk.Top = 6;
						this.bDocumentDelete.Visible = false;
						this.displaySpace.ContextMenuStrip = null;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets displayed actions.
		/// </summary>
		public OpenSaveAction ActionMode {
			get { return this.actionMode; }
			// Each flag shows or hides its button. A separator is shown only when a button of its
			// group is visible, so an empty group leaves no double separator. DisplayMode
			// Selection also hides Delete, so setting this afterwards with the Delete flag shows
			// it again.
			set {
				this.bDocumentCut.Visible = (value & OpenSaveAction.Cut) == OpenSaveAction.Cut;
				this.bDocumentPaste.Visible = (value & OpenSaveAction.Paste) == OpenSaveAction.Paste;
				this.bDocumentCreateFolder.Visible = (value & OpenSaveAction.CreateFolder) == OpenSaveAction.CreateFolder;
				this.bDocumentDelete.Visible = (value & OpenSaveAction.Delete) == OpenSaveAction.Delete;
				this.bBlank3.Visible = this.bDocumentCut.Visible | this.bDocumentPaste.Visible | this.bDocumentCreateFolder.Visible | this.bDocumentDelete.Visible;

				this.bDisplayOptions.Visible = (value & OpenSaveAction.DisplayOptions) == OpenSaveAction.DisplayOptions;
				this.bBlank4.Visible = this.bDisplayOptions.Visible;

				this.bSearch.Visible = (value & OpenSaveAction.Search) == OpenSaveAction.Search;
				this.bBlank5.Visible = this.bSearch.Visible;
				
				this.bOptions.Visible = (value & OpenSaveAction.Options) == OpenSaveAction.Options;
				this.bBlank6.Visible = this.bOptions.Visible;

				actionMode = value;
			}
		}

		/// <summary>
		/// Gets or sets allow drag & drop selected item(s).
		/// </summary>
		public bool AllowDrag {
			get { return this.allowDrag; }
			set { this.allowDrag = value; }
		}

		/// <summary>
		/// Gets or sets the localized text on the Open button in display selection mode.
		/// </summary>
		private string LocalizedOkText {
			// Loaded lazily from the "Select" resource in Selection mode and from "Open"
			// otherwise. Setting null forces a reload on the next read.
			get {
				if (string.IsNullOrEmpty(this.localizedOkText)) {
					this.localizedOkText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), this.displayMode == OpenSaveDisplay.Selection ? "Select" : "Open");
				}
				return this.localizedOkText;
			}
			set { this.localizedOkText = value; }
		}

		#region controls
		private IContainer components;
		internal ToolStrip bStrip;
		private ToolStrip bStripSearch;
		private ToolStripLabel bSearchLabel;
		private ToolStripTextBox bSearchText;
		private ToolStripButton bSearchOk;
		private ToolStripButton bSearchClose;
		private ToolStripSeparator bBlank1;
		private ToolStripButton bFileUp;
		private ToolStripSeparator bBlank2;
		private ToolStripButton bHome;
		private ToolStripSeparator bBlank3;
		private ToolStripButton bDocumentCut;
		private ToolStripButton bDocumentPaste;
		private ToolStripButton bDocumentDelete;
		private ToolStripButton bDocumentCreateFolder;
		private ToolStripSeparator bBlank4;
		private ToolStripSplitButton bDisplayOptions;
		private ToolStripMenuItem bDisplayOptionsList;
		private ToolStripMenuItem bDisplayOptionsDetails;
		private ToolStripMenuItem bDisplayOptionsLargeIcon;

		private ToolStripLabel lFileTree;
		/// <summary>
		/// Current folder path; the last item is always the folder or search being shown, and
		/// navigation works by removing trailing items and letting DisplayList add the target
		/// again.
		/// </summary>
		private FolderComboBox cbFileTree;
		internal ContextMenuStrip cStrip;
		private ToolStripMenuItem cStripOpen;
		private ToolStripMenuItem cStripGoTo;
		private ToolStripSeparator cStripBlank1;
		private ToolStripMenuItem cStripCut;
		private ToolStripMenuItem cStripPaste;
		private ToolStripMenuItem cStripDelete;
		private ToolStripSeparator cStripBlank2;
		private ToolStripMenuItem cStripRename;
		private ToolStripSeparator cStripBlank3;
		private ToolStripMenuItem cStripLock;
		private ToolStripMenuItem cStripUnLock;
		private ToolStripSeparator cStripBlank4;
		private ToolStripMenuItem cStripHistory;
		private ToolStripMenuItem cStripHistoryEmpty;
		/// <summary>
		/// Every item's Tag holds its CyraVexDocument, which the comparer, the handlers and the
		/// selection properties rely on.
		/// </summary>
		private ListView displaySpace;
		private ColumnHeader hName;
		private ColumnHeader hSize;
		private ColumnHeader hType;
		private ColumnHeader hVersion;
		private ColumnHeader hModified;
		private ColumnHeader hLock;
		private Panel dialogSpace;
		private Button bCancel;
		private Button bOk;
		/// <summary>
		/// Holds IFileTypeGroup objects; the selected one filters RefreshList and gives a new
		/// document its type in OnDialogOk.
		/// </summary>
		private TypeComboBox cbFileType;
		private ComboBox cbFileName;
		private Label lFileType;
		private Label lFileName;
		private NumericUpDown numVersionMinor;
		private NumericUpDown numVersionMajor;
		private Label lVersionNumber;
		private Label lVersionDescription;
		private TextBox edVersionDescription;
		private Panel versionPanel;
		private Panel filenamePanel;
		private ToolStripButton bSearch;
		private ToolStripContainer toolStripContainer1;
		private ToolStripSeparator bBlank5;
		private ToolStripSplitButton bOptions;
		private ToolStripMenuItem bOptionsExport;
		private ToolStripMenuItem bOptionsImport;
		private ToolStripSeparator bBlank6;
		private ToolStripSeparator bToolsBlank1;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes a new instance of the OpenSaveDialog class.
		/// </summary>
		public OpenSaveDialog() {
			// The controls must exist before the width below can be read.
			InitializeComponent();

			// Captures the designer width before ShowDialog changes it.
			filenamePanelWidth = filenamePanel.Width;
		}

		/// <summary>
		/// Initializes a new instance of the OpenSaveDialog class.
		/// </summary>
		public OpenSaveDialog(CyraVexClient client) : this() {
			// Runs the deferred setup at once, so an instance built this way is listed and
			// localized on return.
			Init(client);
		}
		#endregion

		/// <summary>
		/// Deferred construction.
		/// </summary>
		/// <param name="client">A client for access to the business level.</param>
		public void Init(CyraVexClient client) {
			// The client must be stored first because DialogLoad lists the root folder through it.
			this.client = client;
			// DialogLoad already calls Localize once, after creating the import submenu entries
			// that Localize names, so the call that follows applies the texts again.
			DialogLoad();
			Localize();
			// Plug-ins are started last, so they receive a control that is already loaded and
			// localized.
			Plug();
		}

		#region load
		/// <summary>
		/// Builds everything that depends on DocumentType values: the type icon list, one ListView
		/// group per type, one filter and one import entry per non-folder type. It then installs
		/// the sorter and lists the root folder.
		/// </summary>
		private void DialogLoad() {
			ILocalizable local = this as ILocalizable;

			// icons
			this.bFileUp.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.FolderUp.ico").ToBitmap();
			this.bHome.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Home.ico").ToBitmap();
			this.bDocumentCut.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Cut.ico").ToBitmap();
			this.bDocumentPaste.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Paste.ico").ToBitmap();
			this.bDocumentDelete.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Delete.ico").ToBitmap();
			this.bDocumentCreateFolder.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.NewFolder.ico").ToBitmap();
			this.bDisplayOptions.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.DisplayOptions.ico").ToBitmap();
			this.bSearch.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Search.ico").ToBitmap();
			this.bSearchOk.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.SearchStart.ico").ToBitmap();
			this.bSearchClose.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.StripClose.ico").ToBitmap();
			this.cStripOpen.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Open.ico").ToBitmap();
			this.cStripGoTo.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.GoTo.ico").ToBitmap();
			this.cStripCut.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Cut.ico").ToBitmap();
			this.cStripPaste.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Paste.ico").ToBitmap();
			this.cStripDelete.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Delete.ico").ToBitmap();
			this.cStripRename.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Rename.ico").ToBitmap();
			this.cStripLock.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Lock.ico").ToBitmap();
			this.cStripUnLock.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.UnLock.ico").ToBitmap();
			this.cStripHistory.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.History.ico").ToBitmap();
			this.bDisplayOptionsList.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Status.ViewList.ico").ToBitmap();
			this.bDisplayOptionsDetails.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Status.ViewDetail.ico").ToBitmap();
			this.bDisplayOptionsLargeIcon.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Status.ViewThumbnail.ico").ToBitmap();
			this.bOptions.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Options.ico").ToBitmap();
			this.bOptionsImport.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Import.ico").ToBitmap();
			// This first import entry has no Tag, so OnImport receives null and keeps the type it
			// derives from the file extension. Localize also leaves its text alone.
			this.bOptionsImport.DropDownItems.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Options.Import.FromExport"));
			this.bOptionsImport.DropDownItems.Add(new ToolStripSeparator());
			this.bOptionsExport.Image = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Action.Export.ico").ToBitmap();

			// type icons
			this.iType = new ImageList();
			// Small icons for the List and Details views; large thumbnails use iThumbnail, which
			// SetDocumentDisplay attaches only in LargeIcon view.
			this.iType.ImageSize = new Size(16, 16);
			this.iType.ColorDepth = ColorDepth.Depth32Bit;
			this.displaySpace.SmallImageList = this.iType;

			// thumbnails
			this.iThumbnail = new ImageList();
			this.iThumbnail.ImageSize = OpenSaveDialog.THUMBNAIL_SIZE;
			this.iThumbnail.ColorDepth = ColorDepth.Depth32Bit;

			// groups
			this.cbFileType.Items.Add(new DefaultFileTypeGroup());
			// Selecting the default filter here raises cbFileType_SelectedIndexChanged, which
			// refreshes nothing yet because cbFileTree is still empty.
			this.cbFileType.SelectedIndex = 0;
			System.Array types = Enum.GetValues(typeof(CyraVexDocument.DocumentType));
			for (int i = 0; i < types.Length; i++) {
				CyraVexDocument.DocumentType t = (CyraVexDocument.DocumentType)types.GetValue(i);
				// The key is the type's numeric value as text, so a type with value 3 is stored
				// under "3"; CreateItem uses the same key outside LargeIcon view.
				this.iType.Images.Add(((int)t).ToString(), GetDocumentIcon(t));
				
				ListViewGroup g = new ListViewGroup();
				// Group names equal the type names, which is how CreateItem finds a document's
				// group; the Tag lets Localize set each header later.
				g.Name = t.ToString();
				g.Tag = t;
				this.displaySpace.Groups.Add(g);
				
				// Folders get no filter entry of their own because every filter already lets
				// folders through.
				if (t != CyraVexDocument.DocumentType.Folder) {
					this.cbFileType.Items.Add(new FileTypeGroup(t));
				}
				
				// Import Dropdown
				if (t != CyraVexDocument.DocumentType.Folder) {
					ToolStripMenuItem item = new ToolStripMenuItem();
					item.Image = this.iType.Images[((int)t).ToString()];
					item.Tag = t;
					this.bOptionsImport.DropDownItems.Add(item);
				}
			}

			// sorter
			this.lComparer = new ListComparer();
			// Once set, the ListView keeps its items ordered by the comparer's current column and
			// order as items are added.
			this.displaySpace.ListViewItemSorter = this.lComparer;

			// tags
			this.bDisplayOptionsList.Tag = View.List;
			this.bDisplayOptionsDetails.Tag = View.Details;
			this.bDisplayOptionsLargeIcon.Tag = View.LargeIcon;

			// load
			local.Localize();
			// Id 0 means the root, which DisplayList(int) labels with the database name.
			DisplayList(0);
		}
		#endregion

		#region ILocalizable
		/// <summary>
		/// Localizes the user control for a given culture.
		/// </summary>
		public void Localize() {
			// buttons
			this.bFileUp.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "File.Up");
			this.bHome.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Home");
			this.bDocumentCut.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Cut");
			this.bDocumentPaste.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Paste");
			this.bDocumentDelete.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Delete");
			this.bDocumentCreateFolder.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.CreateFolder");
			this.bDisplayOptions.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DisplayOptions");
			this.bDisplayOptionsList.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DisplayOptions.List");
			this.bDisplayOptionsDetails.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DisplayOptions.Details");
			this.bDisplayOptionsLargeIcon.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DisplayOptions.LargeIcon");

			this.bSearch.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Search");
			this.bSearchLabel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Search.Text");
			this.bSearchOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Search.Search");
			this.bSearchClose.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Search.Close");

			this.cStripOpen.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Open");
			this.cStripGoTo.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.GoTo");
			this.cStripCut.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Cut");
			this.cStripPaste.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Paste");
			this.cStripDelete.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Delete");
			this.cStripRename.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Rename");
			this.cStripLock.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Lock");
			this.cStripUnLock.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.UnLock");
			this.cStripHistory.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.History");
			this.cStripHistoryEmpty.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.History.Empty");

			this.bOptions.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Options");
			this.bOptionsImport.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Options.Import");
			this.bOptionsExport.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.Options.Export");

			// labels
			this.lFileTree.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "File.Tree");
			this.lFileName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "File.Name");
			this.lFileType.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "File.Type");

			// columns
			this.hName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Column.Name");
			this.hSize.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Column.Size");
			this.hType.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Column.Type");
			this.hVersion.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Column.Version");
			this.hModified.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Column.Modified");
			this.hLock.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Column.Lock");

			// versions
			this.lVersionNumber.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "VersionNumber");
			this.lVersionDescription.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "VersionDesc");

			// dialog buttons
			this.LocalizedOkText = null;
			this.bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Ok");
			this.bCancel.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Cancel");

			// load/replace groups
			for (int i = 0; i < this.displaySpace.Groups.Count; i++) {
				ListViewGroup g = this.displaySpace.Groups[i];
				g.Header = GetDocumentName((CyraVexDocument.DocumentType)g.Tag, true);
			}

			// import submenu
			for (int i = 0; i < this.bOptionsImport.DropDownItems.Count; i++) {
				ToolStripItem item = this.bOptionsImport.DropDownItems[i];
				// Only entries tagged with a type are renamed; the untagged first entry and the
				// separator keep their texts.
				if(item.Tag != null) item.Text = GetDocumentName((CyraVexDocument.DocumentType)item.Tag);
			}
		}
		#endregion

		#region display
		/// <summary>
		/// A non-zero id lists that folder and rebuilds the whole path from the server, so it works
		/// for any folder, not only a neighbour of the current one. Id 0 goes to the overload that
		/// lists the root under the database name. Nothing happens without a client.
		/// </summary>
		private void DisplayList(int id) {
			if(client != null) {
				if(id != 0) {
					try {
						// id is passed by reference, so the manager may change it before it is
						// used for the path lookup below.
						doc = GetDocuments(ref id, this.displaySpace.View == View.LargeIcon);
					} catch(Exception i) {
						// On a load error nothing else changes: the previous list and path stay as
						// they were.
						DisplayError(i);
						return;
					}
					RefreshList();

					// The combo is rebuilt with synch off, so selecting its last item does not
					// start bFolderSelect_SelectedIndexChanged.
					this.synch = false;

					this.cbFileTree.Items.Clear();

					CyraVexDocument d = GetDocumentWithPath(id, this.displaySpace.View == View.LargeIcon);
					if(d != null && d.Path != null) {
						for(int i = 0; i < d.Path.Count; i++) {
							// Each ancestor's indent is its position, so path Root, A, B gets
							// indents 0, 1 and 2, and the folder itself comes after them.
							this.cbFileTree.Items.Add(new FolderComboBoxItem(d.Path[i].Id, d.Path[i].Name, this.cbFileTree.Items.Count));
						}
					}
					if(d != null) this.cbFileTree.Items.Add(new FolderComboBoxItem(d.Id, d.Name, this.cbFileTree.Items.Count));
					// The first level always shows the database name instead of the root
					// document's own name.
					if(this.cbFileTree.Items.Count != 0) ((FolderComboBoxItem)this.cbFileTree.Items[0]).Name = client.Connection.ConnectionInfo.Database;
					// Selects the deepest level, the folder just listed; with an empty path this
					// sets -1 and leaves nothing selected.
					this.cbFileTree.SelectedIndex = this.cbFileTree.Items.Count - 1;

					this.synch = true;
					ChoiceSet();
				} else {
					DisplayList(id, client.Connection.ConnectionInfo.Database);
				}
			}
		}

		/// <summary>
		/// Adds the target as a new last path level instead of rebuilding the path, which is why
		/// callers first remove the levels to be replaced. Id -1 means name is a search pattern
		/// passed to the manager; any other id lists that folder's children.
		/// </summary>
		private void DisplayList(int id, string name) {
			if(client != null) {
				try {
					doc = id != -1 ? GetDocuments(ref id, this.displaySpace.View == View.LargeIcon) : GetDocuments(name, this.displaySpace.View == View.LargeIcon);
					doc = FilterList(ref id, doc);
				} catch (System.Security.SecurityException e) {
					// A security refusal is only logged and the method returns before the path or
					// list change.
					Logger.Warning(e);
					return;
				} catch(Exception e) {
					// Other errors are shown but the method goes on, so doc keeps its previous
					// contents and the path still gets the new level.
					DisplayError(e);
				}

				this.synch = false;

				if(doc != null) {
					// Removes any trailing search entries first, so a new search or folder
					// replaces an earlier search level instead of stacking on it.
					while(this.cbFileTree.Items.Count > 0 && ((FolderComboBoxItem)this.cbFileTree.Items[this.cbFileTree.Items.Count - 1]).Search == true)
						this.cbFileTree.Items.RemoveAt(this.cbFileTree.Items.Count - 1);
					// FilterList may have replaced id with a root document's id, in which case the
					// entry keeps the pattern as its name but is not marked as a search.
					this.cbFileTree.Items.Add(new FolderComboBoxItem(id, name, this.cbFileTree.Items.Count, id == -1));
					this.cbFileTree.SelectedIndex = this.cbFileTree.Items.Count - 1;
				}

				this.synch = true;
				RefreshList();
				ChoiceSet();
			}
		}

		/// <summary>
		/// When CyraVexDocument.GetRootDocument finds a document in the list, the list is replaced
		/// by that document's children and id is updated through the ref parameter. Otherwise,
		/// including for null, the list comes back unchanged.
		/// </summary>
		private List<CyraVexDocument> FilterList(ref int id, List<CyraVexDocument> doc) {
			if(doc != null) {
				CyraVexDocument root = CyraVexDocument.GetRootDocument(doc);
				if(root != null) {
					id = root.Id;
					return GetDocuments(ref id, this.displaySpace.View == View.LargeIcon);
				}
			}
			return doc;
		}

		private void RefreshList() { RefreshList(false); }
		/// <summary>
		/// Rebuilds the list items from doc through the selected type filter without going to the
		/// server. With keepSelection true in Details view, the previous selection and the top visible item
		/// are restored. The same document objects come back because doc is not reloaded.
		/// </summary>
		private void RefreshList(bool keepSelection) {
			// Selection and scroll position are restored only in Details view, because TopItem is
			// read only there.
			ListViewItem topItem = this.displaySpace.View == View.Details ? this.displaySpace.TopItem : null;
			HashSet<CyraVexDocument> select = null;

			// Documents are remembered by reference, which works because doc is not reloaded, so
			// the rebuilt items carry the same objects.
			if(keepSelection && topItem != null) {
				select = new HashSet<CyraVexDocument>();
				foreach(var sel in this.displaySpace.SelectedItems) {
					CyraVexDocument d = ((ListViewItem)sel).Tag as CyraVexDocument; 
					if(d != null) select.Add(d);
				}
			}

			// BeginUpdate and EndUpdate suppress redrawing while every item is replaced.
			this.displaySpace.BeginUpdate();
			this.displaySpace.Items.Clear();
			// The name combo lists only document names, which feeds its list-based autocomplete;
			// folders cannot be chosen by name.
			this.cbFileName.Items.Clear();
			// Thumbnails are cleared along with the items because CreateItem adds one image per
			// shown document.
			this.iThumbnail.Images.Clear();
			// A filter must be selected whenever doc has entries, because group is used without a
			// null check.
			IFileTypeGroup group = (IFileTypeGroup)this.cbFileType.SelectedItem;
			if(doc != null) {
				for(int i = 0; i < doc.Count; i++) {
					if(group.Accept(doc[i])) {
						ListViewItem newItem = CreateItem(doc[i]);
						this.displaySpace.Items.Add(newItem);
						if(doc[i].Type != CyraVexDocument.DocumentType.Folder) this.cbFileName.Items.Add(newItem.Text);
					}
				}
			}
			this.displaySpace.EndUpdate();

			if(keepSelection && topItem != null) {
				if(select != null) {
					for(int i = 0; i < this.displaySpace.Items.Count; i++) {
						CyraVexDocument d = this.displaySpace.Items[i].Tag as CyraVexDocument;
						if(d != null && select.Contains(d)) {
							this.displaySpace.Items[i].Selected = true;
						}
					}
				}
				for(int i = 0; i < this.displaySpace.Items.Count; i++) {
					if(topItem.Tag == this.displaySpace.Items[i].Tag) {
						this.displaySpace.TopItem = this.displaySpace.TopItem = this.displaySpace.Items[i];
						break;
					}
				}
			}

			// Clearing the items drops the selection, so listeners are told and the buttons are
			// updated.
			DoSelectionChanged();
			ChoiceSet();
		}

		/// <summary>
		/// Builds one row: name, tooltip from the Description parameter (falling back to the
		/// version description), group, image key and the five sub-items in column order. In
		/// LargeIcon view the image key is the document's IdStr, pointing to the thumbnail added
		/// here; in the other views it is the numeric type key of iType.
		/// </summary>
		private ListViewItem CreateItem(CyraVexDocument d) {
			String desc = d.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.Description];
			if(desc == null) desc = d.VersionDescription;
			ListViewItem item = new ListViewItem() { Tag = d, Text = d.Name };
			item.Group = this.displaySpace.Groups[d.Type.ToString()];
			item.ImageKey = this.displaySpace.View == View.LargeIcon ? d.IdStr : ((int)d.Type).ToString();
			item.ToolTipText = desc;
			// Stored thumbnail bytes are decoded when present. Otherwise a per-type resource such
			// as "Thumbnail.Image.png" is used, and "Thumbnail.Unknown.png" when that does not
			// exist.
			if(d.Thumbnail != null && d.Thumbnail.Length != 0) {
				System.IO.MemoryStream ms = new System.IO.MemoryStream(d.Thumbnail);
				Image img = Image.FromStream(ms);
				ms.Close();
				this.iThumbnail.Images.Add(d.IdStr, img);
			} else {
				this.iThumbnail.Images.Add(d.IdStr, Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Thumbnail." + d.Type + ".png") ?? Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Thumbnail.Unknown.png"));
			}
			item.SubItems.Add(GetItemSize(d));
			item.SubItems.Add(GetItemType(d));
			item.SubItems.Add(GetItemVersion(d));
			item.SubItems.Add(GetItemModify(d));
			item.SubItems.Add(GetItemLock(d));
			return item;
		}

		/// <summary>
		/// Sizes are shown in whole KB: 1 to 1023 bytes show "1 KB", zero or negative shows "0 KB",
		/// and larger sizes are divided by 1024 and rounded. Math.Round rounds halves to even, so
		/// 1536 bytes (1.5) gives 2 and 2560 bytes (2.5) also gives 2. Folders get an empty cell.
		/// </summary>
		private ListViewItem.ListViewSubItem GetItemSize(CyraVexDocument d) {
			ListViewItem.ListViewSubItem result = new ListViewItem.ListViewSubItem();
			if(d.Type != CyraVexDocument.DocumentType.Folder) {
				if(d.DataSize > 0) {
					if(d.DataSize < 1024) {
						result.Text = "1 KB";
					} else {
						result.Text = string.Format("{0:# ##0} KB", Math.Round(d.DataSize / 1024D));
					}
				} else {
					result.Text = "0 KB";
				}
				bool isData = false;
				bool.TryParse(d.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.IsData], out isData);
				// A trailing "*" marks a document whose IsData parameter parses as true, the same
				// test that FileTypeGroup's dataOnly filter applies.
				if(isData) result.Text += "*";
			} else {
				result.Text = string.Empty;
			}
			return result;
		}

		private ListViewItem.ListViewSubItem GetItemType(CyraVexDocument d) {
			ListViewItem.ListViewSubItem item = new ListViewItem.ListViewSubItem();
			string t = string.Format("Document.Type.{0}", d.Type);
			// A lookup that returns the key itself counts as a type with no text, and the Unknown
			// type text is shown instead.
			item.Text = t != CyraVex.Resources.Text.Get(t) ? CyraVex.Resources.Text.Get(t) : CyraVex.Resources.Text.Get("Document.Type.Unknown");
			return item;
		}

		private ListViewItem.ListViewSubItem GetItemModify(CyraVexDocument d) {
			return new ListViewItem.ListViewSubItem() { Text = string.Format("{0:yyyy-MM-dd HH:mm}", d.ModifyTime) };
		}

		private ListViewItem.ListViewSubItem GetItemVersion(CyraVexDocument d) {
			return new ListViewItem.ListViewSubItem() { Text = !string.IsNullOrEmpty(d.VersionNumber) ? d.VersionNumber : string.Empty };
		}

		private ListViewItem.ListViewSubItem GetItemLock(CyraVexDocument d) {
			// The lock column is empty unless a lock user is set; otherwise it shows the user and
			// the lock time, for example "name (2024-01-31 14:05)".
			return new ListViewItem.ListViewSubItem() { Text = !string.IsNullOrEmpty(d.LockUser) ? string.Format("{0} ({1:yyyy-MM-dd HH:mm})", d.LockUser, d.LockTime) : string.Empty };
		}

		/// <summary>
		/// Both text and caption are resource keys, translated here.
		/// </summary>
		private DialogResult DisplayLocalizedBox(string caption, string text, MessageBoxIcon icon, MessageBoxButtons buttons) {
			return MessageBox.Show(this, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), text), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), caption), buttons, icon);
		}

		/// <summary>
		/// Logged at fatal level before the modal exception dialog is shown.
		/// </summary>
		private void DisplayError(Exception e) {
			Logger.Fatal(e);
			new ExceptionDialog(e).ShowDialog();
		}

		private void DisplayError(string s) {
			MessageBox.Show(s, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		#endregion

		#region choice
		/// <summary>
		/// Recomputes every enabled state from the selection, the current path level, the cut
		/// buffer and Mode. Callers run it after any change to one of these.
		/// </summary>
		private void ChoiceSet() {
			ListView.SelectedListViewItemCollection selection = this.displaySpace.SelectedItems;
			// In Save mode with a typed name this read creates a new document object, which needs
			// client.
			CyraVexDocument[] document = SelectedItems;

			// action
			this.bFileUp.Enabled = this.cbFileTree.Items.Count > 1;
			// Creating folders and pasting need a real folder as the current level; the Id -1 of
			// search results excludes them.
			this.bDocumentCreateFolder.Enabled = this.cbFileTree.SelectedItem is FolderComboBoxItem ? ((FolderComboBoxItem)cbFileTree.SelectedItem).Id != -1 : false;
			this.bDocumentDelete.Enabled = selection != null ? selection.Count > 0 : false;
			this.bDocumentCut.Enabled = selection != null ? selection.Count > 0 : false;
			this.bDocumentPaste.Enabled = copy != null && this.cbFileTree.SelectedItem is FolderComboBoxItem ? ((FolderComboBoxItem)cbFileTree.SelectedItem).Id != -1 : false;
			// OK is enabled when the selection yields documents, when a folder is the first
			// selected item in Save mode (OK then opens it) and always in SaveVersion mode.
			this.bOk.Enabled =
				(document != null && document.Length != 0) ||
				(Mode == DialogMode.Save && selection != null && selection.Count > 0 && ((CyraVexDocument)selection[0].Tag).Type == CyraVexDocument.DocumentType.Folder) ||
				(Mode == DialogMode.SaveVersion);

			// file name verification
			if(!this.bOk.Enabled && Mode == DialogMode.Open) {
				foreach(ListViewItem item in this.displaySpace.Items) {
					if(item != null && item.Tag != null && ((CyraVexDocument)item.Tag).Type != CyraVexDocument.DocumentType.Folder && item.Text == this.cbFileName.Text) {
						this.bOk.Enabled = true;
						break;
					}
				}
			}

			// overwrite directory in save mode
			if(bOk.Enabled && Mode == DialogMode.Save && this.cbFileTree.SelectedItem is FolderComboBoxItem) {
				FolderComboBoxItem f = (FolderComboBoxItem)this.cbFileTree.SelectedItem;
				if(f != null) bOk.Enabled = !f.Search;
			}
		}
		#endregion

		#region validate
		/// <summary>
		/// The chosen version may not be lower than saveItem's current one. With a current version
		/// 2.3: 2.3 and 2.5 pass, 3.0 passes, 2.2 fails on the minor part and 1.9 fails on the
		/// major part. saveItem must not be null.
		/// </summary>
		private bool ValidateVersionNumber() {
			Int32 currentMajor = this.saveItem.GetVersionPart(0);
			Int32 currentMinor = this.saveItem.GetVersionPart(1);
			if(this.numVersionMajor.Value == currentMajor && this.numVersionMinor.Value < currentMinor) {
				return false;
			} else if(this.numVersionMajor.Value < currentMajor) {
				return false;
			} else {
				return true;
			}
		}
		#endregion

		#region histoy item
		/// <summary>
		/// Rebuilds the history submenu each time it opens: first the current version, then one
		/// submenu for each distinct VersionNumber in d.History, grouping entries that share a
		/// version.
		/// </summary>
		private void UpdateHistoryItem(CyraVexDocument d) {
			Bitmap icon = GetDocumentIcon(d.Type).ToBitmap();
			this.cStripHistory.DropDownItems.Clear();
			this.cStripHistory.DropDownItems.Add(UpdateCurrentVersionItem(d, icon));

			if(d != null && d.History != null && d.History.Count > 0) {
				if(d.History.Count > 0) this.cStripHistory.DropDownItems.Add(new ToolStripSeparator());
				// Entries with the same version number go into one list, in the order they appear
				// in the history.
				Dictionary<String, List<CyraVexDocument.DocumentHistory>> history = new Dictionary<String, List<CyraVexDocument.DocumentHistory>>();
				foreach(CyraVexDocument.DocumentHistory f in d.History) {
					if(!history.ContainsKey(f.VersionNumber)) history.Add(f.VersionNumber, new List<CyraVexDocument.DocumentHistory>());
					history[f.VersionNumber].Add(f);
				}
				foreach(KeyValuePair<String, List<CyraVexDocument.DocumentHistory>> history_f in history) {
					this.cStripHistory.DropDownItems.Add(UpdateHistoryItem(history_f.Key, icon, history_f.Value));
				}
			}
		}

		/// <summary>
		/// Header item for one version. Its text uses the first entry's description, joined with "
		/// - ", or a single space when the description is empty.
		/// </summary>
		private ToolStripMenuItem UpdateHistoryItem(String version, Bitmap b, List<CyraVexDocument.DocumentHistory> l) {
			ToolStripMenuItem item = new ToolStripMenuItem();
			String dot = l[0].VersionDescription == String.Empty ? " " : " - "; // some blank value if empty
			item.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.History.Folder.Version", version, dot, l[0].VersionDescription);
			item.Image = HISTORY_FOLDER;
			item.ImageAlign = ContentAlignment.TopLeft;
			UpdateHistoryItem(item, b, l);
			// DropDownItemClicked fires only on the direct owner of the clicked item, so each
			// nested menu needs its own subscription to reach the shared handler.
			item.DropDownItemClicked += cStripHistory_DropDownItemClicked;
			return item;
		}
		
		private void UpdateHistoryItem(ToolStripMenuItem item, Bitmap b, List<CyraVexDocument.DocumentHistory> l) {
			foreach(CyraVexDocument.DocumentHistory h in l) {
				ToolStripMenuItem newItem = new ToolStripMenuItem();
				newItem.Image = b;
				// Each entry carries its DocumentHistory in Tag, which the click handler uses to
				// restore that point.
				newItem.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.History.Entry", h.ModifyTime, h.ModifyUser, h.VersionDescription);
				newItem.Tag = h;
				item.DropDownItems.Add(newItem);
			}
		}

		/// <summary>
		/// The current-version item is tagged with the document itself, so clicking it confirms the
		/// dialog instead of restoring anything.
		/// </summary>
		private ToolStripMenuItem UpdateCurrentVersionItem(CyraVexDocument doc, Image icon) {
			ToolStripMenuItem item = new ToolStripMenuItem();
			String dot = doc.VersionDescription == String.Empty ? " " : " - "; // some blank value if empty
			item.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.History.Folder.CurrentVersion", doc.VersionNumber, dot, doc.VersionDescription);
			item.ToolTipText = String.Format("[{0} {1}]", doc.ModifyUser, doc.ModifyTime);
			item.Image = icon;
			item.ImageAlign = ContentAlignment.TopLeft;
			item.Tag = doc;
			item.DropDownItemClicked += cStripHistory_DropDownItemClicked;
			return item;
		}
		#endregion

		#region display space events
		/// <summary>
		/// Activating a folder opens it; activating a document confirms the dialog. Only the first
		/// selected item is considered.
		/// </summary>
		private void displaySpace_ItemActivate(object sender, EventArgs e) {
			if(this.displaySpace.SelectedItems.Count != 0 && this.displaySpace.SelectedItems[0] != null) {
				CyraVexDocument doc = (CyraVexDocument)this.displaySpace.SelectedItems[0].Tag;
				if(doc.Type == CyraVexDocument.DocumentType.Folder) {
					DisplayList(doc.Id, doc.Name);
					if(Mode == DialogMode.Save) {
						bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Save");
					}
				} else {
					OnDialogOk();
				}
			}
		}

		/// <summary>
		/// Runs for every item whose selection changes, including changes that code makes itself.
		/// </summary>
		private void displaySpace_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
			if(eventChase) return;

			if(synch && e.Item != null) {
				// Cleared here because deselecting e.Item below raises this event again.
				synch = false;

				CyraVexDocument doc = (CyraVexDocument)e.Item.Tag;

				if(doc.Type != CyraVexDocument.DocumentType.Folder) {
					// chaotic behavior at MultiSelect == true and selection file and folder in
					// any order (file, and after folder or folder, and after file) we need to
					// support case when select more than one file and set cursor to any folder
					// whereas files remain selected
					if(this.displaySpace.SelectedItems.Count > 1)
						for(int i = 0; i < this.displaySpace.SelectedItems.Count; i++) {
							doc = (CyraVexDocument)this.displaySpace.SelectedItems[i].Tag;
							if(doc.Type == CyraVexDocument.DocumentType.Folder) {
								e.Item.Selected = false;
								break;
							}
						}
					if(Mode == DialogMode.Save) {
						// Copying the name into cbFileName raises cbFileName_TextChanged, which
						// reselects the matching item with eventChase set.
						this.cbFileName.Text = doc.Name;
						this.bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Save");

						// update version number if selected file is same as writed file
						if(!String.IsNullOrEmpty(doc.VersionNumber)) {
							// The document's version becomes both the minimum and the value, so
							// the user can only keep or raise it. Minimum is assigned first, so
							// Value is never below the new minimum.
							this.numVersionMajor.Value = this.numVersionMajor.Minimum = doc.GetVersionPart(0);
							this.numVersionMinor.Value = this.numVersionMinor.Minimum = doc.GetVersionPart(1);
						}
					}
				} else {
					// With a folder selected, OK opens the folder, so it takes the Open or Select
					// label instead of Save.
					if(Mode == DialogMode.Open) {
						bOk.Text = LocalizedOkText;
					} else if(Mode == DialogMode.Save) {
						bOk.Text = displaySpace.SelectedItems != null && this.displaySpace.SelectedItems.Count > 0 ? LocalizedOkText : CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Save");
					}
				}

				synch = true;
			}

			DoSelectionChanged();
			ChoiceSet();

			// With AllowDrag, every selection change starts a drag of all selected documents as a
			// CyraVexDocument array. DoDragDrop returns only when that drag ends.
			if(this.AllowDrag && this.displaySpace.SelectedItems.Count > 0) {
				List<CyraVexDocument> documents = new List<CyraVexDocument>();
				for(int s = 0; s < displaySpace.SelectedItems.Count; s++) {
					documents.Add((CyraVexDocument)this.displaySpace.SelectedItems[s].Tag);
				}
				DoDragDrop(documents.ToArray(), DragDropEffects.All);
			}
		}

		private void displaySpace_BeforeLabelEdit(object sender, LabelEditEventArgs e) {
			// Keeps ProcessCmdKey from running Delete and F2 while the label is being edited.
			this.edit = true;
		}

		/// <summary>
		/// A null label means the edit was cancelled or left unchanged. Otherwise the new name is
		/// saved at once; a non-zero result becomes an exception, and any failure restores the old
		/// name and cancels the edit so the list shows it again.
		/// </summary>
		private void displaySpace_AfterLabelEdit(object sender, LabelEditEventArgs e) {
			if(e != null && e.Item != -1 && e.Label != null) {
				CyraVexDocument d = (CyraVexDocument)this.displaySpace.Items[e.Item].Tag;
				if(d.Name != e.Label) {
					string old = d.Name;
					d.Name = e.Label;
					try {
						int result = d.Save(false, false, false);
						if(result != 0) throw new SystemException("Error saving document. Error code " + result + ".");
					} catch(Exception f) {
						e.CancelEdit = true;
						d.Name = old;
						DisplayError(f);
					}
				}
			}
			this.edit = false;
		}

		/// <summary>
		/// The comparer keeps its column and order, so later refreshes keep sorting the same way.
		/// </summary>
		private void displaySpace_ColumnClick(object sender, ColumnClickEventArgs e) {
			// Determine if clicked column is already the column that is being sorted.
			if(e.Column == this.lComparer.Column) {
				// Reverse the current sort direction for this column.
				if(this.lComparer.Order == SortOrder.Ascending) {
					this.lComparer.Order = SortOrder.Descending;
				} else {
					this.lComparer.Order = SortOrder.Ascending;
				}
			} else {
				// Set the column number that is to be sorted; default to ascending.
				this.lComparer.Column = e.Column;
				this.lComparer.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.displaySpace.Sort();
		}
		#endregion

		#region tree events
		/// <summary>
		/// Choosing a path level removes it and every level after it, then lists it again, which
		/// appends it back. With path Root, A, B, choosing A (index 1) gives n = 2, removes B and
		/// A, and DisplayList adds A at indent 1. A search level has Id -1 and reruns its pattern.
		/// </summary>
		private void bFolderSelect_SelectedIndexChanged(object sender, EventArgs e) {
			if(synch) {
				synch = false;

				FolderComboBoxItem i = (FolderComboBoxItem)this.cbFileTree.Items[this.cbFileTree.SelectedIndex];
				int n = this.cbFileTree.Items.Count - this.cbFileTree.SelectedIndex;
				for(int x = 0; x < n; x++) this.cbFileTree.Items.RemoveAt(this.cbFileTree.Items.Count - 1);

				// list display
				DisplayList(i.Id, i.Name);

				synch = true;
			}
		}
		#endregion

		#region toolbar events
		/// <summary>
		/// Drops the current level and then the parent, and lists the parent again so it is
		/// appended as the new last level. Path Root, A, B becomes Root, A.
		/// </summary>
		private void bFileUp_Click(object sender, EventArgs e) {
			if(this.cbFileTree.Items.Count > 1) {
				this.synch = false;

				this.cbFileTree.Items.RemoveAt(this.cbFileTree.Items.Count - 1);
				FolderComboBoxItem i = (FolderComboBoxItem)this.cbFileTree.Items[this.cbFileTree.Items.Count - 1];

				this.cbFileTree.Items.RemoveAt(this.cbFileTree.Items.Count - 1);

				DisplayList(i.Id, i.Name);

				this.synch = true;
			}
		}

		/// <summary>
		/// bHome toggles on click. Checked shows the home folder, which GetCreateHome returns,
		/// through DisplayList(int), which rebuilds the full path; unchecked clears the path and
		/// shows the root again.
		/// </summary>
		private void bHome_Click(object sender, EventArgs e) {
			if(synch) {
				synch = false;

				if(this.bHome.Checked) {
					CyraVexDocument doc = CyraVexDocument.GetCreateHome(this.client.Connection);
					if(doc != null) {
						while(this.cbFileTree.Items.Count > 0) this.cbFileTree.Items.RemoveAt(this.cbFileTree.Items.Count - 1);
						// The path is emptied first because DisplayList(int) rebuilds it from
						// scratch.
						DisplayList(doc.Id);
					} else {
						DisplayLocalizedBox("Message.Error", "Message.HomeFolder.Text", MessageBoxIcon.Error, MessageBoxButtons.OK);
					}
				} else {
					while(this.cbFileTree.Items.Count > 0) this.cbFileTree.Items.RemoveAt(this.cbFileTree.Items.Count - 1);
					DisplayList(0);
				}

				synch = true;
			}
		}

		private void bDocumentCut_Click(object sender, EventArgs e) {
			OnCut();
		}

		private void bDocumentPaste_Click(object sender, EventArgs e) {
			OnPaste();
		}

		private void bDocumentDelete_Click(object sender, EventArgs e) {
			OnDelete();
		}

		private void bDocumentCreateFolder_Click(object sender, EventArgs e) {
			OnCreateFolder();
		}

		/// <summary>
		/// The clicked item's Tag is the View value set in DialogLoad.
		/// </summary>
		private void bDisplayOptions_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			SetDocumentDisplay((View)e.ClickedItem.Tag);
		}

		/// <summary>
		/// Puts a check mark on the entry that matches the current view before the menu shows.
		/// </summary>
		private void bDisplayOptions_DropDownOpening(object sender, EventArgs e) {
			for(int i = 0; i < this.bDisplayOptions.DropDownItems.Count; i++) {
				((ToolStripMenuItem)this.bDisplayOptions.DropDownItems[i]).Checked = (View)this.bDisplayOptions.DropDownItems[i].Tag == displaySpace.View;
			}
		}
		#endregion

		#region dialog space events
		/// <summary>
		/// In Save mode a selected folder is opened instead of confirming, so the save goes to the
		/// folder the user finally stands in.
		/// </summary>
		private void bOk_Click(object sender, EventArgs e) {
			bool proceed = true;
			if(Mode == DialogMode.Save) {
				// change current directory when a folder is selected
				if(this.displaySpace.SelectedItems.Count != 0 && this.displaySpace.SelectedItems[0] != null) {
					CyraVexDocument doc = (CyraVexDocument)this.displaySpace.SelectedItems[0].Tag;
					if(doc.Type == CyraVexDocument.DocumentType.Folder) {
						// change directory
						DisplayList(doc.Id, doc.Name);
						proceed = false;
					}
				}
				bOk.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Save");
			}
			if(proceed) OnDialogOk();
		}

		private void bCancel_Click(object sender, EventArgs e) {
			OnDialogCancel();
		}
		#endregion

		#region context menu strip events
		/// <summary>
		/// With zero or several selected items, the menu opens only when pasting is possible and
		/// offers only Paste; otherwise it is cancelled. With one item, the entries depend on
		/// whether it is a folder, and Go To appears only for a document in search results.
		/// </summary>
		private void cStrip_Opening(object sender, CancelEventArgs e) {
			if(this.displaySpace.SelectedItems.Count != 1) {
				if(this.bDocumentPaste.Enabled == true) {
					this.cStripOpen.Enabled = false;
					this.cStripGoTo.Visible = false;
					this.cStripCut.Enabled = false;
					this.cStripPaste.Enabled = this.bDocumentPaste.Enabled;
					this.cStripDelete.Enabled = false;
					this.cStripRename.Enabled = false;
					this.cStripHistory.Enabled = false;
					this.cStripLock.Enabled = false;
					this.cStripUnLock.Enabled = false;
				} else {
					e.Cancel = true;
				}
			} else {
				this.cStripOpen.Enabled = ((CyraVexDocument)this.displaySpace.SelectedItems[0].Tag).Type != CyraVexDocument.DocumentType.Folder || this.FolderSelect;
				this.cStripGoTo.Visible = ((CyraVexDocument)this.displaySpace.SelectedItems[0].Tag).Type != CyraVexDocument.DocumentType.Folder && (this.cbFileTree.Items.Count > 0 && ((FolderComboBoxItem)this.cbFileTree.Items[this.cbFileTree.Items.Count - 1]).Search == true);
				this.cStripCut.Enabled = true;
				this.cStripPaste.Enabled = this.bDocumentPaste.Enabled;
				this.cStripDelete.Enabled = true;
				this.cStripRename.Enabled = true;
				// Restoring from history is offered for documents in Open mode only.
				this.cStripHistory.Enabled = ((CyraVexDocument)this.displaySpace.SelectedItems[0].Tag).Type != CyraVexDocument.DocumentType.Folder && Mode == DialogMode.Open;
				this.cStripLock.Enabled = ((CyraVexDocument)this.displaySpace.SelectedItems[0].Tag).Type != CyraVexDocument.DocumentType.Folder;
				this.cStripUnLock.Enabled = ((CyraVexDocument)this.displaySpace.SelectedItems[0].Tag).Type != CyraVexDocument.DocumentType.Folder;
			}
		}

		private void cStripOpen_Click(object sender, EventArgs e) {
			OnDialogOk();
		}

		private void cStripGoTo_Click(object sender, EventArgs e) {
			OnGoTo();
		}

		private void cStripCut_Click(object sender, EventArgs e) {
			OnCut();
		}

		private void cStripPaste_Click(object sender, EventArgs e) {
			OnPaste();
		}

		private void cStripDelete_Click(object sender, EventArgs e) {
			OnDelete();
		}

		private void cStripRename_Click(object sender, EventArgs e) {
			OnRename();
		}

		private void cStripLock_Click(object sender, EventArgs e) {
			OnLock();
		}

		private void cStripUnLock_Click(object sender, EventArgs e) {
			OnUnLock();
		}

		/// <summary>
		/// History is loaded from the server each time the submenu opens; a non-zero result shows a
		/// single disabled error entry instead.
		/// </summary>
		private void cStripHistory_DropDownOpening(object sender, EventArgs e) {
			if(this.displaySpace.SelectedItems != null && this.displaySpace.SelectedItems.Count == 1) {
				CyraVexDocument d = (CyraVexDocument)this.displaySpace.SelectedItems[0].Tag;
				if(d != null) {
					if(d.LoadHistory() != 0) {
						this.cStripHistory.DropDownItems.Clear();
						this.cStripHistory.DropDownItems.Add(new ToolStripMenuItem("<" + CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.HistoryError.Text") + ">") { Enabled = false });
					} else {
						UpdateHistoryItem(d);
					}
				}
			}
		}

		/// <summary>
		/// The placeholder item goes back in after closing, so the entry still has a drop-down and
		/// DropDownOpening fires on the next visit.
		/// </summary>
		private void cStripHistory_DropDownClosed(object sender, EventArgs e) {
			this.cStripHistory.DropDownItems.Clear();
			this.cStripHistory.DropDownItems.Add(this.cStripHistoryEmpty);
		}

		/// <summary>
		/// A DocumentHistory tag restores that point on the single selected document and, on
		/// success, closes the top-level form with OK without raising OnSelectionConfirmed. A
		/// CyraVexDocument tag, the current-version item, confirms through OnDialogOk. Version
		/// headers carry no tag and do nothing.
		/// </summary>
		private void cStripHistory_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			CyraVexDocument.DocumentHistory h = e.ClickedItem.Tag as CyraVexDocument.DocumentHistory;

			if(h != null) {
				if(this.displaySpace.SelectedItems != null && this.displaySpace.SelectedItems.Count == 1) {
					CyraVexDocument d = (CyraVexDocument)this.displaySpace.SelectedItems[0].Tag;
					if(d != null) {
						// The context menu is closed before the restore so that a possible error
						// box is not covered by it.
						this.cStrip.Hide();
						if(d.GetRecoveryPoint(h) != 0) {
							DisplayLocalizedBox("Message.Error", "Message.RollbackFailure.Text", MessageBoxIcon.Error, MessageBoxButtons.OK);
						} else {
							Form f = this.TopLevelControl as Form;
							if(f != null) f.DialogResult = DialogResult.OK;
						}
					}
				}
			} else {
				if(e.ClickedItem.Tag is CyraVexDocument) OnDialogOk();
			}
		}
		#endregion

		#region controls events
		/// <summary>
		/// Refilters only after a folder has been shown (the path is not empty); the synch guard
		/// skips changes made by code.
		/// </summary>
		private void cbFileType_SelectedIndexChanged(object sender, EventArgs e) {
			if(this.synch) {
				synch = false;
				if(cbFileType.SelectedItem != null && this.cbFileTree.Items.Count != 0) {
					this.RefreshList();
				}
				synch = true;
			}
		}

		/// <summary>
		/// In the save modes, typing a name selects the listed document of that name, compared
		/// without case, and sets the version fields to its version as their minimum. With no match
		/// the fields fall back to 1.0. eventChase keeps the selection handlers quiet meanwhile.
		/// </summary>
		private void cbFileName_TextChanged(object sender, EventArgs e) {
			if(Mode != DialogMode.Open) {
				eventChase = true;
				this.displaySpace.SelectedItems.Clear();
				// Resets to 1.0 first, so a name without a match does not keep the minimum of a
				// previously matched document.
				this.numVersionMajor.Minimum = this.numVersionMajor.Value = 1;
				this.numVersionMinor.Minimum = this.numVersionMinor.Value = 0;
				for(int i = 0; i < this.displaySpace.Items.Count; i++) {
					CyraVexDocument d = (CyraVexDocument)this.displaySpace.Items[i].Tag;
					if(d.Type != CyraVexDocument.DocumentType.Folder && d.Name.Equals(this.cbFileName.Text, StringComparison.OrdinalIgnoreCase)) {
						this.displaySpace.Items[i].Selected = true;
						this.numVersionMajor.Minimum = this.numVersionMajor.Value = d.GetVersionPart(0);
						this.numVersionMinor.Minimum = this.numVersionMinor.Value = d.GetVersionPart(1);
						break;
					}
				}
				eventChase = false;
			}
		}

		/// <summary>
		/// Enter confirms only when OK is enabled, so it follows the same rules as the button.
		/// </summary>
		private void cbFileName_KeyUp(object sender, KeyEventArgs e) {
			if(e.KeyCode == Keys.Return && this.bOk.Enabled == true) {
				OnDialogOk();
			}
		}

		/// <summary>
		/// Also bound to TextUpdate, so typing runs it too. In Open mode it selects the first
		/// document whose name matches the text without case; in every mode it recomputes the
		/// buttons.
		/// </summary>
		private void cbFileName_SelectedIndexChanged(object sender, EventArgs e) {
			if(eventChase) return;

			if(Mode == DialogMode.Open) {
				this.displaySpace.SelectedItems.Clear();
				for(int i = 0; i < this.displaySpace.Items.Count; i++) {
					CyraVexDocument d = (CyraVexDocument)this.displaySpace.Items[i].Tag;
					if(d.Type != CyraVexDocument.DocumentType.Folder && d.Name.Equals(this.cbFileName.Text, StringComparison.OrdinalIgnoreCase)) {
						this.displaySpace.Items[i].Selected = true;
						break;
					}
				}
				DoSelectionChanged();
			}
			ChoiceSet();
		}
		#endregion

		#region search strip events
		private void bSearch_Click(object sender, EventArgs e) {
			// The search strip follows the toggle state of the search button.
			bStripSearch.Visible = bSearch.Checked;
			bSearchText.Focus();
		}

		private void bSearchText_TextChanged(object sender, EventArgs e) {
			bSearchOk.Enabled = bSearchText.Text.Length != 0;
		}

		private void bSearchText_KeyUp(object sender, KeyEventArgs e) {
			if(e.KeyCode == Keys.Return && bSearchText.Text.Length != 0) {
				bSearchOk_Click(sender, e);
			}
		}

		/// <summary>
		/// Every search starts from the root: all path levels after the first are removed before
		/// the result level is added.
		/// </summary>
		private void bSearchOk_Click(object sender, EventArgs e) {
			while(cbFileTree.Items.Count > 1) cbFileTree.Items.RemoveAt(cbFileTree.Items.Count-1);

			if(client != null) {
				StringBuilder pattern = new StringBuilder();
				// The text is wrapped in '*' unless it already starts or ends with one: "plan"
				// becomes "*plan*", and "*plan" becomes "*plan*" as well.
				if(!bSearchText.Text.StartsWith("*")) pattern.Append("*");
				pattern.Append(bSearchText.Text);
				if(!bSearchText.Text.EndsWith("*")) pattern.Append("*");

				DisplayList(-1, pattern.ToString());
			}
		}

		private void bSearchClose_Click(object sender, EventArgs e) {
			bSearch.Checked = false;
			bStripSearch.Visible = false;
		}
		#endregion

		#region options strip
		private void bOptions_DropDownOpening(object sender, EventArgs e) {
			// Export needs exactly one document from SelectedItems; folders are excluded unless
			// FolderSelect is set.
			this.bOptionsExport.Enabled = SelectedItems != null && SelectedItems.Length == 1;
		}

		private void bOptionsImport_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			// The menu is closed first so the file dialog that OnImport opens is not covered.
			this.bOptions.HideDropDown();
			OnImport(e.ClickedItem.Tag);
		}
		private void bOptionsExport_Click(object sender, EventArgs e) {
			OnExport();
		}
		#endregion

		#region shortcuts
		/// <summary>
		/// Shortcuts work only outside Control mode, while the list has focus and no label is being
		/// edited. Delete and F2 match only without modifiers, and Ctrl+F, Ctrl+A, Ctrl+V and
		/// Ctrl+X are read from the key code. The key is always passed on to the base class as
		/// well.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			if(this.displayMode != OpenSaveDisplay.Control) {
				if(this.displaySpace.Focused && !this.edit) {
					switch(keyData) {
						case Keys.Delete: OnDelete(); break;
						case Keys.F2: OnRename(); break;
					}
					if(keyData.HasFlag(Keys.Control)) {
						if((keyData & Keys.KeyCode) == Keys.F) {
							if(!this.bSearch.Checked) {
								this.bSearch.Checked = true;
								this.bStripSearch.Visible = true;
							}
							this.bSearchText.Focus();
						}
						if((keyData & Keys.KeyCode) == Keys.A) {
							OnSelect();
						} else if((keyData & Keys.KeyCode) == Keys.V && this.bDocumentPaste.Enabled) {
							OnPaste();
						} else if((keyData & Keys.KeyCode) == Keys.X) {
							OnCut();
						}
					}
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Ctrl+A selects every document and deselects folders; without MultiSelect it does
		/// nothing.
		/// </summary>
		private void OnSelect() {
			if(this.MultiSelect == true) {
				for(int i = 0; i < this.displaySpace.Items.Count; i++) {
					CyraVexDocument d = (CyraVexDocument)this.displaySpace.Items[i].Tag;
					this.displaySpace.Items[i].Selected = d.Type != CyraVexDocument.DocumentType.Folder;
				}
			}
		}

		/// <summary>
		/// Used from search results: lists the document's parent folder and selects the document
		/// there.
		/// </summary>
		private void OnGoTo() {
			if(this.displaySpace.SelectedItems != null && this.displaySpace.SelectedItems.Count == 1) {
				CyraVexDocument d = (CyraVexDocument)this.displaySpace.SelectedItems[0].Tag;
				if(d != null) {
					SetCurrentFolder(d.ParentId);
					SelectFile(d.Id);
				}
			}
		}

		/// <summary>
		/// Takes SelectedItems when it gives documents. When it gives null, for example with only
		/// folders selected and FolderSelect off, the raw selection is taken, folders included.
		/// </summary>
		private void OnCut() {
			CyraVexDocument[] selected = SelectedItems;
			if(selected != null) {
				this.copy = selected;
			} else {
				if(this.displaySpace.SelectedItems != null) {
					List<CyraVexDocument> documents = new List<CyraVexDocument>();
					foreach(ListViewItem item in this.displaySpace.SelectedItems) {
						documents.Add((CyraVexDocument)item.Tag);
					}
					this.copy = documents.ToArray();
				}
			}
			ChoiceSet();
		}

		/// <summary>
		/// Moves the cut documents into the single selected folder, or else into the current
		/// folder. A document whose own Id is the target, a folder pasted onto itself, is skipped.
		/// The first failure stops the loop, and the buffer is cleared in every case.
		/// </summary>
		private void OnPaste() {
			if(this.copy != null) {
				CyraVexDocument[] pasted = this.copy;
				if(this.client != null) {
					Int32 pid = ((FolderComboBoxItem)this.cbFileTree.SelectedItem).Id;
					bool showPasted = true;
					if(this.displaySpace.SelectedItems != null && this.displaySpace.SelectedItems.Count == 1) {
						CyraVexDocument d = (CyraVexDocument)this.displaySpace.SelectedItems[0].Tag;
						if(d != null && d.Type == CyraVexDocument.DocumentType.Folder) {
							pid = d.Id;
							// Documents moved into a subfolder are no longer in the current
							// folder, so they are not added back to doc.
							showPasted = false;
						}
					}
					for(int i = 0; i < pasted.Length; i++) {
						if(pasted[i].Id != pid) {
							pasted[i].ParentId = pid;
							try {
								int result = pasted[i].Save(false, false, false);
								if(result != 0) throw new SystemException("Error saving document. Error code " + result + ".");
								// Removed and, when they stay visible, added again, so the rebuilt
								// list contains the moved documents once.
								this.doc.Remove(pasted[i]);
								if(showPasted) {
									CreateItem(pasted[i]).Selected = true;
									this.doc.Add(pasted[i]);
								}
							} catch(Exception e) {
								this.DisplayError(e);
								break;
							}
						}
					}
				}
				this.copy = null;
				this.RefreshList();
			}
		}

		/// <summary>
		/// One confirmation covers all selected items, and nothing is deleted in Selection mode.
		/// Items stay in the list during the loop, so the indices stay valid; the first failure
		/// stops it, and RefreshList then shows whatever doc still holds.
		/// </summary>
		private void OnDelete() {
			bool anySelected = false;
			for(int i = 0; i < this.displaySpace.Items.Count; i++) {
				if(this.displaySpace.Items[i].Selected == true) {
					anySelected = true;
					break;
				}
			}
			if(anySelected && displayMode != OpenSaveDisplay.Selection && DisplayLocalizedBox("Message.Warning", "Message.Delete.Text", MessageBoxIcon.Information, MessageBoxButtons.OKCancel) == DialogResult.OK && this.client != null) {
				for(int i = 0; i < this.displaySpace.Items.Count; i++) {
					if(this.displaySpace.Items[i].Selected == true) {
						CyraVexDocument doc = (CyraVexDocument)this.displaySpace.Items[i].Tag;
						try {
							DeleteDocument(doc.Id);
							this.doc.Remove(doc);
						} catch(Exception e) {
							DisplayError(e);
							break;
						}
					}
				}
				RefreshList();
			}
		}

		/// <summary>
		/// Only the first selected item is edited; displaySpace_AfterLabelEdit saves the new name.
		/// </summary>
		private void OnRename() {
			if(this.displaySpace.SelectedItems.Count != 0)
				this.displaySpace.SelectedItems[0].BeginEdit();
		}

		/// <summary>
		/// When a document is ReadOnly, the user must confirm overriding the lock, with its holder
		/// and time shown. The first failed lock stops the loop. RefreshList(true) then keeps the
		/// selection and the scroll position.
		/// </summary>
		private void OnLock() {
			for(int i = 0; i < this.displaySpace.SelectedItems.Count; i++) {
				CyraVexDocument doc = (CyraVexDocument)this.displaySpace.SelectedItems[i].Tag;
				bool proceed = true;
				if(doc.ReadOnly == true) {
					if(MessageBox.Show(this, String.Format(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Lock.Override"), doc.LockUser, doc.LockTime.ToString("yyyy-MM-dd HH:mm")), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) proceed = false;
				}
				if(proceed == true) {
					try {
						int result = doc.Lock();
						if(result != 0) throw new SystemException("Error locking document. Error code " + result + ".");
					} catch(Exception e) {
						DisplayError(e);
						break;
					}
				}
			}
			this.RefreshList(true);
		}

		/// <summary>
		/// Same flow as OnLock, using UnLock and the matching override message.
		/// </summary>
		private void OnUnLock() {
			for(int i = 0; i < this.displaySpace.SelectedItems.Count; i++) {
				CyraVexDocument doc = (CyraVexDocument)this.displaySpace.SelectedItems[i].Tag;
				bool proceed = true;
				if(doc.ReadOnly == true) {
					if(MessageBox.Show(this, String.Format(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.UnLock.Override"), doc.LockUser, doc.LockTime.ToString("yyyy-MM-dd HH:mm")), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) proceed = false;
				}
				if(proceed == true) {
					try {
						int result = doc.UnLock();
						if(result != 0) throw new SystemException("Error unlocking document. Error code " + result + ".");
					} catch(Exception e) {
						DisplayError(e);
						break;
					}
				}
			}
			this.RefreshList(true);
		}

		/// <summary>
		/// Creates and saves a folder with the default localized name in the current folder, adds
		/// it to doc and the list, makes it the only selection and starts a rename, which
		/// displaySpace_AfterLabelEdit saves.
		/// </summary>
		private void OnCreateFolder() {
			if(this.client != null) {
				CyraVexDocument doc = new CyraVexDocument(this.client.Connection);
				doc.Name = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.CreateFolder.Name");
				doc.ParentId = ((FolderComboBoxItem)this.cbFileTree.SelectedItem).Id;
				doc.Type = CyraVexDocument.DocumentType.Folder;
				try {
					int result = doc.Save(false, false, false);
					if(result != 0) throw new SystemException("Error saving document. Error code " + result + ".");
					this.doc.Add(doc);
					ListViewItem i = CreateItem(doc);
					for(int x = 0; x < this.displaySpace.SelectedItems.Count; x++){
						this.displaySpace.SelectedItems[x].Selected = false;
					}
					i.Selected = true;
					this.displaySpace.Items.Add(i);
					i.EnsureVisible();
					i.BeginEdit();
				} catch(Exception e) {
					DisplayError(e);
				}
			}
		}

		/// <summary>
		/// Imports a file chosen by the user into the current folder. When a listed document has
		/// the file's name without extension (case-sensitive), the user chooses: Yes replaces its
		/// content, No imports a new document, Cancel aborts. The untagged entry keeps the type
		/// from the extension, and any other entry forces its type.
		/// </summary>
		private void OnImport(object tag) {
			try {
				OpenFileDialog open = new OpenFileDialog();
				open.Filter = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.OpenSave.Filter") + " (*.*)|*.*";
				if(open.ShowDialog() == DialogResult.OK) {
					CyraVexDocument doc = null;
					if(this.displaySpace.Items.Count > 0) {
						// Unique file names in displayed dir
						for(int i = 0; i < this.displaySpace.Items.Count; i++) {
							CyraVexDocument d = (CyraVexDocument)this.displaySpace.Items[i].Tag;
							if(d.Type != CyraVexDocument.DocumentType.Folder && d.Name == Path.GetFileNameWithoutExtension(open.FileName)) {
								doc = d;
								break;
							}
						}
					}
					if(doc != null) {
						DialogResult re = MessageBox.Show(this, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Overwrite.Text"), CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Warning"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
						if(re == DialogResult.No) doc = null;
						if(re == DialogResult.Cancel) return;
					}
					if(doc == null) {
						// LoadDocument sets the full path as the name; a new document then keeps
						// the file name with its extension, so choosing plan.png creates
						// "plan.png".
						doc = LoadDocument(open.FileName, new CyraVexDocument(this.client.Connection));
						doc.Name = Path.GetFileName(doc.Name);
						doc.ParentId = ((FolderComboBoxItem)this.cbFileTree.SelectedItem).Id;
					} else {
						// The existing document's content is loaded first if needed; a failure is
						// shown but the import continues.
						if(!doc.HasLoadedContent()) {
							try {
								int result = doc.LoadContent();
								if(result != 0) throw new SystemException("Error loading document content. Error code " + result + ".");
							} catch(Exception e) {
								DisplayError(e);
							}
						}
						doc = LoadDocument(open.FileName, doc);
						// An overwritten document gets the name without extension back, "plan" for
						// plan.png.
						doc.Name = Path.GetFileNameWithoutExtension(doc.Name);
					}
					if(tag != null) doc.Type = (CyraVexDocument.DocumentType)tag;
					// Images are decoded to record their size and thumbnail. A file that fails to
					// decode is reported and not saved.
					if(doc.Type == CyraVexDocument.DocumentType.Image && doc.Content != null) {
						try {
							Image image = Image.FromStream(new MemoryStream(doc.Content));
							if(image != null) {
								UpdateImageDocument(doc, image);
							}
						} catch {
							DisplayLocalizedBox("Message.Error", "Message.UnsupportedImage.Text", MessageBoxIcon.Error, MessageBoxButtons.OK);
							return;
						}
					}
					try {
						int result = doc.Save(true, true, false);
						if(result != 0) throw new SystemException("Error saving document. Error code " + result + ".");
						bool isNew = true;
						// The document is added to doc only when its Id is not already there, so
						// an overwrite does not make a duplicate entry.
						for(int i = 0; i < this.doc.Count; i++) {
							if(this.doc[i].Id == doc.Id) isNew = false;
						}
						if(isNew) this.doc.Add(doc);
						DisplayLocalizedBox("Message.Information", "Message.ImportSuccess.Text", MessageBoxIcon.Information, MessageBoxButtons.OK);
					} catch(Exception e) {
						DisplayError(e);
					}
				}
				// The list is rebuilt even when the file dialog was cancelled; only the overwrite
				// Cancel and the image error return before this point.
				RefreshList();
			} catch(Exception e) {
				DisplayError(e);
			}
		}

		/// <summary>
		/// Writes the raw content of the single selected document, loading it first if needed. Both
		/// filters write the same bytes; they differ only in the file name offered.
		/// </summary>
		private void OnExport() {
			try {
				CyraVexDocument selection = SelectedItems[0];
				if(!selection.HasLoadedContent()) {
					int cl = selection.LoadContent();
					if(cl != 0) throw new SystemException("Error loading document content. Error code " + cl + ".");
				}
				SaveFileDialog save = new SaveFileDialog();
				save.FileName = selection.Name;
				save.AddExtension = true;
				save.SupportMultiDottedExtensions = true;
				save.DefaultExt = CyraVexDocument.GetExtension(selection.Type);
				save.Filter = GetDocumentName(selection.Type, true) + " (*." + save.DefaultExt + ")|*." + save.DefaultExt + "|" + CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "File.Save.Xml") + " (*.xml)|*.xml";
				if(save.ShowDialog() == DialogResult.OK) {
					FileStream stream = new FileStream(save.FileName, FileMode.Create, FileAccess.Write);
					stream.Write(selection.Content, 0, selection.Content.Length);
					stream.Flush();
					stream.Close();
					DisplayLocalizedBox("Message.Information", "Message.ExportSuccess.Text", MessageBoxIcon.Information, MessageBoxButtons.OK);
				}
			} catch(Exception e) {
				DisplayError(e);
			}
		}

		/// <summary>
		/// Groups are shown only with thumbnails. LargeIcon reloads from the server because
		/// thumbnails are requested only when View is LargeIcon at load time, so View is set before
		/// the reload; the other views just rebuild from doc.
		/// </summary>
		private void SetDocumentDisplay(View v) {
			this.displaySpace.ShowGroups = v == View.LargeIcon;
			this.displaySpace.View = v;
			this.displaySpace.LargeImageList = v == View.LargeIcon ? this.iThumbnail : null;
			if(v == View.LargeIcon) {
				RefreshContent(false);
				return;
			} else {
				this.RefreshList();
			}
		}

		public void SetFileGroups(CyraVexDocument.DocumentType[] types) {
			SetFileGroups(types, true);
		}
		public void SetFileGroups(CyraVexDocument.DocumentType[] types, bool commonType) {
			SetFileGroups(types, commonType, false);
		}
		/// <summary>
		/// Replaces all filters with one per given type, each passed dataOnly. With commonType, a
		/// combined entry accepting any of them comes first; with an empty array it accepts
		/// nothing, folders included. Selecting index 0 refilters the list.
		/// </summary>
		public void SetFileGroups(CyraVexDocument.DocumentType[] types, bool commonType, bool dataOnly) {
			this.cbFileType.Items.Clear();
			FileTypeGroup[] groups = new FileTypeGroup[types.Length];
			for (int i = 0; i < types.Length; i++) {
				groups[i] = new FileTypeGroup(types[i], dataOnly);
			}
			if(commonType) this.cbFileType.Items.Add(new FileTypeGroupRef("Document.OpenSave.Filter", groups));
			for (int i = 0; i < groups.Length; i++) {
				this.cbFileType.Items.Add(groups[i]);
			}
			if(this.cbFileType.Items.Count > 0) {
				this.cbFileType.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Lists the folder with its full path. bHome is checked when the path starts somewhere
		/// other than the standard root folder. Returns true only when the path now ends at id, and
		/// false for an unknown folder.
		/// </summary>
		public bool SetCurrentFolder(int id) {
			CyraVexDocument doc = GetDocumentWithPath(id, false);
			if(doc != null) {
				DisplayList(id);

				this.synch = false;
				// Setting Checked from code does not raise Click, so bHome_Click does not run
				// here.
				this.bHome.Checked = doc.Path != null && doc.Path.Count > 0 ? doc.Path[0].IdStr != CyraVexDocument.ROOT_FOLDER_IDSTR : false;
				this.synch = true;

				if (this.cbFileTree.SelectedItem != null)
					return id == ((FolderComboBoxItem)this.cbFileTree.SelectedItem).Id;
			}
			return false;
		}

		/// <summary>
		/// Selects and scrolls to the listed document without clearing other selections. Returns
		/// false when it is not in the list, for example when the current filter hides it.
		/// </summary>
		public bool SelectFile(int id) {
			for(int i = 0; i < this.displaySpace.Items.Count; i++) {
				if(((CyraVexDocument)this.displaySpace.Items[i].Tag).Id == id) {
					this.displaySpace.Items[i].Selected = true;
					this.displaySpace.TopItem = this.displaySpace.Items[i];
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Fetches the document by IdStr, then selects it as the overload taking a document does.
		/// </summary>
		public bool SelectFile(string idStr) {
			return SelectFile(CyraVexDocument.GetDocument(this.client.Connection, idStr, false, false, false));
		}

		public bool SelectFile(CyraVexDocument d) {
			// The folder change must succeed before the document is looked up in the new list.
			return d != null && SetCurrentFolder(d.ParentId) && SelectFile(d.Id);
		}

		/// <summary>
		/// Turns a non-zero LoadContent result into an exception for the caller.
		/// </summary>
		public void GetDocumentContent(CyraVexDocument d) {
			if(d != null) {
				int result = d.LoadContent();
				if(result != 0) throw new SystemException("Error loading document content. Error code " + result + ".");
			}
		}

		/// <summary>
		/// local true rebuilds from doc, and does nothing while doc is null. local false drops the
		/// last path level and loads it again from the server; a search level reruns its pattern
		/// with id -1.
		/// </summary>
		public void RefreshContent(bool local) {
			if(local) {
				if(doc != null) {
					RefreshList();
					return;
				}
			} else {
				if(this.cbFileTree.Items.Count > 0) {
					FolderComboBoxItem i = (FolderComboBoxItem)this.cbFileTree.Items[this.cbFileTree.Items.Count - 1];
					this.cbFileTree.Items.RemoveAt(this.cbFileTree.Items.Count - 1);
					DisplayList(i.Search ? -1 : i.Id, i.Name);
				}
			}
		}

		/// <summary>
		/// Gets the current selected documents
		/// </summary>
		/// <returns>Selected array</returns>
		public CyraVexDocument[] GetCurrentSelection() {
			// Unlike SelectedItems, this returns every selected document, folders included, with
			// no Save-mode substitution.
			if(this.displaySpace.SelectedItems.Count > 0) {
				CyraVexDocument[] selection = new CyraVexDocument[displaySpace.SelectedItems.Count];
				for(int x = 0; x < this.displaySpace.SelectedItems.Count; x++) {
					selection[x] = (CyraVexDocument)this.displaySpace.SelectedItems[x].Tag;
				}
				return selection;
			}
			return null;
		}
		#endregion

		#region dialog buttons #1
		/// <summary>
		/// Handles an action that will happen after user close button Open or Save.
		/// </summary>
		protected virtual void OnDialogOk() {
			if(this.form != null) {
				OpenSaveArgs args = new OpenSaveArgs();
				if(Mode == DialogMode.Save) {
					// SelectedItems is read several times here; with a typed name that is not
					// selected, each read returns a fresh document with the same name.
					int orginId = SelectedItems[0].Id;
					if(this.displaySpace.Items.Count > 0) {
						for(int x = 0; x < this.displaySpace.Items.Count; x++) {
							CyraVexDocument d = ((CyraVexDocument)this.displaySpace.Items[x].Tag);
							// The name match is case-sensitive, while the match in SelectedItems
							// ignores case.
							if(d.Type != CyraVexDocument.DocumentType.Folder && d.Name == SelectedItems[0].Name) {
								orginId = d.Id;
								break;
							}
						}
					}
					if(orginId > 0) {
						// An existing target document means the version must not go below
						// SaveItem's current version.
						if(this.saveItem != null && !this.ValidateVersionNumber()) {
							String localErrMsg = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.InvalidVersionNumber", this.saveItem.VersionNumber);
							DisplayLocalizedBox("Message.Error", localErrMsg, MessageBoxIcon.Error, MessageBoxButtons.OK);
							return;
						} else {
							if(SaveItem != null) SaveItem.VersionNumber = String.Format("{0}.{1}", this.numVersionMajor.Value, this.numVersionMinor.Value);
							if(SaveItem != null) SaveItem.VersionDescription = this.edVersionDescription.Text;
							if(DisplayLocalizedBox("Message.Warning", "Message.Overwrite.Text", MessageBoxIcon.Information, MessageBoxButtons.OKCancel) == DialogResult.OK) {
								if(SaveItem != null) {
									for(int i = 0; i < this.displaySpace.Items.Count; i++) {
										CyraVexDocument d = (CyraVexDocument)this.displaySpace.Items[i].Tag;
										// SaveItem takes the identity of the listed document, so
										// its Save call writes over that document.
										if(d.Id == orginId) {
											SaveItem.Id = d.Id;
											SaveItem.IdStr = d.IdStr;
											SaveItem.Name = d.Name;
											SaveItem.ParentId = d.ParentId;
											SaveItem.Type = d.Type;
											break;
										}
									}
									args.Document = this.saveItem;
									try {
										// Before Save event - overwrite save
										DoBeforeSave(args);
										if(!args.Handled) {
											int result = args.Document.Save(true, true, true);
											if(result != 0) throw new SystemException("Error saving document. Error code " + result + ".");
										}
									} catch(Exception e) {
										DisplayError(e);
										return;
									}
								}
							} else {
								return;
							}
						}
					} else {
						if(SaveItem != null) {
							SaveItem.Id = orginId;
							SaveItem.IdStr = null;
							SaveItem.Name = SelectedItems[0].Name;
							SaveItem.ParentId = SelectedItems[0].ParentId;
							// The type comes from the selected filter; a combined or default
							// filter reports DocumentType.All.
							SaveItem.Type = ((IFileTypeGroup)this.cbFileType.SelectedItem).Type;
							SaveItem.VersionNumber = String.Format("{0}.{1}", this.numVersionMajor.Value, this.numVersionMinor.Value);
							SaveItem.VersionDescription = this.edVersionDescription.Text;
							args.Document = this.saveItem;
							try {
								// Before Save event - overwrite save
								DoBeforeSave(args);
								if(!args.Handled) {
									int result = args.Document.Save(true, true, true);
									if(result != 0) throw new SystemException("Error saving document. Error code " + result + ".");
								}
							} catch(Exception e) {
								DisplayError(e);
								return;
							}
						}
					}
					// Clearing the name raises cbFileName_TextChanged, which clears the list
					// selection.
					this.cbFileName.Text = String.Empty;
				} else if(Mode == DialogMode.SaveVersion) {
					try {
						if(!this.ValidateVersionNumber()) {
							String localErrMsg = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.InvalidVersionNumber", this.saveItem.VersionNumber);
							DisplayLocalizedBox("Message.Error", localErrMsg, MessageBoxIcon.Error, MessageBoxButtons.OK);
							return;
						} else {
							SaveItem.VersionNumber = String.Format("{0}.{1}", this.numVersionMajor.Value, this.numVersionMinor.Value);
							SaveItem.VersionDescription =  this.edVersionDescription.Text;
							int result = SaveItem.Save(false, true, true);
							if(result != 0) throw new SystemException("Error saving document. Error code " + result + ".");
						}
					} catch(Exception e) {
						DisplayError(e);
						return;
					}
				} else if(LoadContent) {
					CyraVexDocument[] selected = SelectedItems;
					if(selected != null) {
						try {
							for(int i = 0; i < selected.Length; i++) {
								if(!selected[i].HasLoadedContent()) {
									int cl = selected[i].LoadContent();
									if(cl != 0) throw new SystemException("Error loading document content. Error code " + cl + ".");
								}
							}
						} catch(Exception e) {
							Logger.Error(e);
						}
					}
				}
				// args close (for merge)
				if(args.Close == true) {
					DoSelectionConfirmed(true);
					this.form.DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// Handles an action that will happen after user close button Cancel.
		/// </summary>
		private void OnDialogCancel() {
			// Listeners learn of the refusal before the modal form closes.
			if(form != null) {
				DoSelectionConfirmed(false);
				this.form.DialogResult = DialogResult.Cancel;
			}
		}
		#endregion

		#region dialog buttons #2
		/// <summary>
		/// Shows the open file dialog box.
		/// </summary>
		public DialogResult ShowOpenDialog() {
			return ShowOpenDialog(null);
		}
		/// <summary>
		/// Shows the open file dialog box.
		/// </summary>
		public DialogResult ShowOpenDialog(bool allTypes) {
			// allTypes true installs one filter per DocumentType value, folder type included, after a
			// combined entry.
			if(allTypes) {
				System.Array values = Enum.GetValues(typeof(CyraVexDocument.DocumentType));
				CyraVexDocument.DocumentType[] types = new CyraVexDocument.DocumentType[values.Length];
				for(int i = 0; i < values.Length; i++) {
					types[i] = (CyraVexDocument.DocumentType)values.GetValue(i);
				}
				SetFileGroups(types);
			}
			return ShowOpenDialog(null);
		}
		/// <summary>
		/// Shows the open file dialog box.
		/// </summary>
		/// <param name="caption">File dialog box title.</param>
		public DialogResult ShowOpenDialog(string caption) {
			// Mode is set before showing so that the OK text, multiple selection and version panel
			// match.
			this.Mode = DialogMode.Open;
			return ShowDialog(caption);
		}

		/// <summary>
		/// Shows the save file dialog box.
		/// </summary>
		public DialogResult ShowSaveDialog() {
			return ShowSaveDialog(null);
		}

		/// <summary>
		/// Show the save file dialog box.
		/// </summary>
		/// <param name="caption">File dialog box title.</param>
		public DialogResult ShowSaveDialog(string caption) {
			// Save mode takes a single document, and the version fields start at 1.0, the lowest
			// allowed version, with an empty description.
			this.Mode = DialogMode.Save;
			this.MultiSelect = false;
			// Minimum is assigned first, so Value is never set below it.
			this.numVersionMajor.Minimum = this.numVersionMajor.Value = 1;
			this.numVersionMinor.Minimum = this.numVersionMinor.Value = 0;
			this.edVersionDescription.Text = string.Empty;
			return ShowDialog(caption);
		}

		/// <summary>
		/// Show the save file dialog box.
		/// </summary>
		/// <param name="d">Document to store.</param>
		/// <param name="fileGroups">Allow changes of file type.</param>
		public DialogResult ShowSaveDialog(CyraVexDocument d, bool fileGroups) {
			return ShowSaveDialog(d, fileGroups, null);
		}

		/// <summary>
		/// Show the save file dialog box.
		/// </summary>
		/// <param name="d">Document to store.</param>
		/// <param name="fileGroups">Allow changes of file type.</param>
		/// <param name="caption">File dialog box title.</param>
		public DialogResult ShowSaveDialog(CyraVexDocument d, bool fileGroups, string caption) {
			// fileGroups restricts the filter to d's type, without a combined entry. The list
			// opens on d's folder; a new document's (0) is the root, which DialogLoad listed.
			this.SaveItem = d;
			if(d != null) {
				this.cbFileName.Text = d.Name;
				if(fileGroups) SetFileGroups(new CyraVexDocument.DocumentType[] { d.Type }, false);
				if(d.ParentId != 0) DisplayList(d.ParentId);
			}
			return ShowSaveDialog(caption);
		}

		/// <summary>
		/// Shows the save version file dialog box.
		/// </summary>
		/// <param name="d">Document to store.</param>
		public DialogResult ShowSaveVersionDialog(CyraVexDocument d) {
			// d must not be null. Mode SaveVersion disables the list and the name fields, so only
			// the version number and description can be edited before confirming.
			this.SaveItem = d;
			this.Mode = DialogMode.SaveVersion ;
			this.MultiSelect = false;
			this.SetFileGroups(new CyraVexDocument.DocumentType[] { d.Type }, false);
			this.SetCurrentFolder(d.ParentId);
			this.edVersionDescription.Text = string.Empty;
			// parse version
			if(String.IsNullOrEmpty(this.SaveItem.VersionNumber)) {
				this.numVersionMajor.Minimum = this.numVersionMajor.Value = 1;
				this.numVersionMinor.Minimum = this.numVersionMinor.Value = 0;
			} else {
				this.numVersionMajor.Minimum = this.numVersionMajor.Value = SaveItem.GetVersionPart(0);
				this.numVersionMinor.Minimum = this.numVersionMinor.Value = SaveItem.GetVersionPart(1);
			}
			return ShowDialog();
		}

		/// <summary>
		/// Shows the dialog box.
		/// </summary>
		public DialogResult ShowDialog() {
			return ShowDialog(null);
		}

		/// <summary>
		/// Shows the dialog box.
		/// </summary>
		/// <param name="caption">File dialog box title.</param>
		public DialogResult ShowDialog(string caption) {
			if(form != null) {
				// If dialog was display, clear selection - fix for refreshing the OpenSaveDialog instance
				this.displaySpace.SelectedItems.Clear();
			} else {
				this.form = new Form();
				this.form.ShowInTaskbar = false;
				this.form.ShowIcon = false;
				this.form.MaximizeBox = false;
				this.form.MinimizeBox = false;
				this.form.Activated += new EventHandler(form_Activated);
				this.form.Shown += new EventHandler(form_Shown);
				this.form.Controls.Add(this);
				// The client area takes the control's size, then the resulting outer size, borders
				// included, becomes the minimum, so the window cannot shrink below its first
				// layout.
				this.form.ClientSize = this.Size;
				this.form.MinimumSize = form.Size;
				this.Dock = DockStyle.Fill;
				this.form.Padding = new Padding(0, 0, 0, 10);
				// Mapping Escape to bCancel makes pressing it run OnDialogCancel.
				this.form.CancelButton = this.bCancel;
			}
			// Version Panel
			bool visible = Mode == DialogMode.Save || Mode == DialogMode.SaveVersion;
			this.versionPanel.Visible = visible;
			this.filenamePanel.Width = visible ? this.filenamePanelWidth : this.filenamePanelWidth + this.versionPanel.Width;
			if(caption != null) {
				this.form.Text = caption;
			} else {
				// Save and SaveVersion share the save caption.
				this.form.Text = Mode == DialogMode.Open ? CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Dialog.Open.Text") : CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Dialog.Save.Text");
			}
			if(this.SaveItem != null) {
				for(int i = 0; i < this.displaySpace.Items.Count; i++) {
					CyraVexDocument d = this.displaySpace.Items[i].Tag as CyraVexDocument;
					if(this.SaveItem.Id == d.Id) {
						this.displaySpace.Items[i].Selected = true;
						break;
					}
				}
			}
			ChoiceSet();

			return this.form.ShowDialog();
		}

		#region exit events
		private void form_Shown(object sender, EventArgs e) {
			// Focus goes to the name field when a name can be typed; in SaveVersion, which
			// disables it, focus goes to the major version field.
			if(Mode == DialogMode.Open || Mode == DialogMode.Save) {
				cbFileName.Focus();
			} else {
				numVersionMajor.Focus();
			}
		}

		private void form_Activated(object sender, EventArgs e) {
			// Recomputes the buttons each time the window is activated, since other windows may
			// have changed the data or the cut buffer meanwhile.
			ChoiceSet();
		}
		#endregion
		#endregion

		#region notification
		private void DoSelectionChanged() {
			// Execute events
			if(OnSelectionChanged != null) OnSelectionChanged(this);
		}

		/// <summary>
		/// Handlers receive the same args instance, so the Handled and Close values they set are
		/// seen by OnDialogOk.
		/// </summary>
		private void DoBeforeSave(OpenSaveArgs e) {
			// Execute events
			if(OnBeforeSave != null) OnBeforeSave(this, e);
		}

		private void DoSelectionConfirmed(bool accept) {
			// Execute events
			if(OnSelectionConfirmed != null) OnSelectionConfirmed(this, accept);
		}
		#endregion

		#region document connection
		/// <summary>
		/// When the client has no DocumentManager, an empty list is returned and the folder simply
		/// shows nothing.
		/// </summary>
		private List<CyraVexDocument> GetDocuments(ref int id, bool thumbnail) {
			DocumentManager m = (DocumentManager)this.client.GetBusinessObject(typeof(CyraVex.Document.Manager.DocumentManager));
			if(m != null) {
				return m.GetDocuments(ref id, thumbnail);
			} else {
				return new List<CyraVexDocument>();
			}
		}

		private List<CyraVexDocument> GetDocuments(string pattern, bool thumbnail) {
			DocumentManager m = (DocumentManager)this.client.GetBusinessObject(typeof(CyraVex.Document.Manager.DocumentManager));
			if(m != null) {
				return m.GetDocuments(pattern, thumbnail);
			} else {
				return new List<CyraVexDocument>();
			}
		}

		/// <summary>
		/// Null when the client has no DocumentManager, which SetCurrentFolder treats as an unknown
		/// folder.
		/// </summary>
		private CyraVexDocument GetDocumentWithPath(int id, bool thumbnail) {
			DocumentManager m = (DocumentManager)this.client.GetBusinessObject(typeof(CyraVex.Document.Manager.DocumentManager));
			if(m != null) {
				return m.GetDocumentWithPath(id, thumbnail);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Without a DocumentManager nothing is deleted and no error is raised, so OnDelete still
		/// removes the item from the view.
		/// </summary>
		private void DeleteDocument(int id) {
			DocumentManager m = (DocumentManager)this.client.GetBusinessObject(typeof(CyraVex.Document.Manager.DocumentManager));
			if(m != null) {
				m.DocumentDelete(id, true);
			}
		}
		#endregion

		#region document object
		public static Icon GetDocumentIcon(CyraVexDocument.DocumentType type) { return GetDocumentIcon(type, 16, 16); }
		public static Icon GetDocumentIcon(CyraVexDocument.DocumentType type, int x, int y) {
			// Looks up a resource named after the type, such as "Document.Type.Image.ico", and
			// falls back to the Unknown icon.
			return Graphic.GetIcon("Document.Type." + type + ".ico", x, y) ?? Graphic.GetIcon("Document.Type.Unknown.ico", x, y);
		}
		public static String GetDocumentName(CyraVexDocument.DocumentType type) {
			// Reads the "Document.Type.<type>" text, the same key form that GetItemType uses.
			return CyraVex.Resources.Text.Get("Document.Type." + type);
		}
		/// <summary>
		/// forFilter true reads the Document.Select.* text used by the filters; false reads the
		/// Document.Type.* text.
		/// </summary>
		public static String GetDocumentName(CyraVexDocument.DocumentType type, bool forFilter) {
			if(forFilter) {
				return CyraVex.Resources.Text.Get("Document.Select." + type);
			} else {
				return GetDocumentName(type);
			}
		}
		/// <summary>
		/// Same resource text as the default filter entry.
		/// </summary>
		public static String GetDocumentFilterName() {
			return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Document.OpenSave.Filter");
		}

		/// <summary>
		/// Sets Name to the given path, which callers shorten, takes the type from the file
		/// extension and reads the whole file into Content. The same document object is returned.
		/// </summary>
		public static CyraVexDocument LoadDocument(string fileName, CyraVexDocument document) {
			document.Name = fileName;
			document.Type = CyraVexDocument.GetType(Path.GetExtension(fileName));
			FileInfo info = new FileInfo(fileName);
			FileStream file = info.OpenRead();
			byte[] content = new byte[(int)info.Length];
			file.Read(content, 0, content.Length);
			file.Close();

			document.Content = content;
			return document;
		}

		/// <summary>
		/// Adds the type's extension when the name does not already end with it, then writes
		/// Content, replacing any existing file.
		/// </summary>
		public static void SaveDocument(CyraVexDocument document, string fileName) {
			String ext = CyraVexDocument.GetExtension(document.Type);
			if(!fileName.EndsWith(ext)) {
				fileName += ext;
			}
			FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			file.Write(document.Content, 0, document.Content.Length);
			file.Flush();
			file.Close();
		}

		/// <summary>
		/// Records the size as "width,height", for example "640,480", creating the parameter set
		/// first when there is none, then stores a thumbnail.
		/// </summary>
		public static void UpdateImageDocument(CyraVexDocument document, Image image) {
			if(image != null) {
				if(document.Parameters == null) document.Parameters = new CyraVexDocument.DocumentParameters(string.Empty);
				document.Parameters[CyraVexDocument.DocumentParameters.DocumentParametersType.ImageSize] = image.Width + "," + image.Height;

				UpdateThumbnail(document, image);
			}
		}

		/// <summary>
		/// Images larger than the thumbnail bound in either direction are scaled by the larger
		/// ratio, which keeps the aspect. A 640x480 image gives ratios 6.67 and 5, so it becomes
		/// 96x72. Smaller images keep their size, and the result is stored as PNG bytes.
		/// </summary>
		public static void UpdateThumbnail(CyraVexDocument document, Image image) {
			if (image != null) {
				if (OpenSaveDialog.THUMBNAIL_SIZE.Width < image.Width || OpenSaveDialog.THUMBNAIL_SIZE.Height < image.Height) {
					float x = (float)image.Width / (float)OpenSaveDialog.THUMBNAIL_SIZE.Width;
					float y = (float)image.Height / (float)OpenSaveDialog.THUMBNAIL_SIZE.Height;
					image = image.GetThumbnailImage(x > y ? (int)(image.Width / x) : (int)(image.Width / y), x > y ? (int)(image.Height / x) : (int)(image.Height / y), null, IntPtr.Zero);
				}
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				document.Thumbnail = ms.ToArray();
			}
		}
		#endregion

		#region document locking
		/// <summary>
		/// Lock the document after OpenSaveDialog.
		/// </summary>
		/// <param name="document">The document to lock.</param>
		/// <returns>The execution result.</returns>
		public static OpenLockFlag LockDocumentAfterOpenDialog(CyraVexDocument document) {
			return LockDocumentAfterOpenDialog(null, document);
		}
		/// <summary>
		/// Lock the document after OpenSaveDialog.
		/// </summary>
		/// <param name="document">The document to lock.</param>
		/// <param name="owner">The parent window.</param>
		/// <returns>The execution result.</returns>
		public static OpenLockFlag LockDocumentAfterOpenDialog(IWin32Window owner, CyraVexDocument document) {
			if(document.Connection != null) {
				try { document.UpdateLock(); } catch { }

				if(document.ReadOnly) {
					switch(SimpleMessageBox.ShowCustomDialog(
							owner,
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Lock.Open", document.LockUser, document.LockTime.ToString("yyyy-MM-dd HH:mm")),
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Warning"), MessageBoxImage.Warning, 1,
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Cancel"),
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ReadOnly"),
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "UnLock"))
						) {
						case 0:
							return OpenLockFlag.Cancel;
						case 1:
							return OpenLockFlag.ReadOnly;
						case 2:
							document.Lock();
							return OpenLockFlag.OverrideLock;
					}
				} else {
					document.Lock();
					return OpenLockFlag.Lock;
				}
			}
			throw new Exception("Connection error");
		}

		/// <summary>
		/// Lock the document before OpenSaveDialog.
		/// </summary>
		/// <param name="document">The document to lock.</param>
		/// <returns>The execution result.</returns>
		public static SaveLockFlag LockDocumentBeforeSaveDialog(CyraVexDocument document) {
			return LockDocumentBeforeSaveDialog(null, document);
		}
		/// <summary>
		/// Lock the document before OpenSaveDialog.
		/// </summary>
		/// <param name="document">The document to lock.</param>
		/// <param name="owner">The parent window.</param>
		/// <returns>The execution result.</returns>
		public static SaveLockFlag LockDocumentBeforeSaveDialog(IWin32Window owner, CyraVexDocument document) {
			if(document.Connection != null) {
				try { document.UpdateLock(); } catch { }

				if(document.ReadOnly) {
					switch(SimpleMessageBox.ShowCustomDialog(
							owner,
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Lock.Save", document.LockUser, document.LockTime.ToString("yyyy-MM-dd HH:mm")),
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Message.Warning"), MessageBoxImage.Warning, 0,
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Cancel"),
							CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "UnLock"))
						) {
						case 0:
							return SaveLockFlag.Cancel;
						case 1:
							document.Lock();
							return SaveLockFlag.OverrideLock;
					}
				} else {
					document.Lock();
					return SaveLockFlag.Lock;
				}
			}
			throw new Exception("Connection error");
		}
		#endregion

		/// <summary>
		/// Results of LockDocumentAfterOpenDialog; ReadOnly means the document may be opened
		/// without holding the lock.
		/// </summary>
		public enum OpenLockFlag {
			Cancel,
			Lock,
			OverrideLock,
			ReadOnly,
		}

		/// <summary>
		/// Results of LockDocumentBeforeSaveDialog, which offers no read-only choice.
		/// </summary>
		public enum SaveLockFlag {
			Cancel,
			Lock,
			OverrideLock,
		}

		#region plug in
		/// <summary>
		/// Loads the add-ins. They were the CyraVex.OpenSave.*.dll files, each holding the type
		/// &lt;name&gt;.PlugIn; in the one assembly the program is, they are its types
		/// CyraVex.OpenSave.&lt;name&gt;.PlugIn. Each one deriving from OpenSavePlugIn is created
		/// and given a PlugInContext for this dialog. A failing add-in is logged and skipped.
		/// </summary>
		private void Plug() {
			foreach(Type type in Assembly.GetExecutingAssembly().GetTypes()) {
				if(type.Name == "PlugIn" && type.Namespace != null && type.Namespace.StartsWith("CyraVex.OpenSave.")) {
					try {
						// CreateInstance needs a public parameterless constructor; a type without
						// one throws and is logged like any other failure.
						Object o = Activator.CreateInstance(type);
						if(o is OpenSavePlugIn) {
							((OpenSavePlugIn)o).Init(new PlugInContext(this));
						}
					} catch(Exception e) {
						Logger.Error(e);
					}
				}
			}
		}
		#endregion

		#region component designer
		/// <summary>
		/// components owns the context menu; the other controls are released through the control
		/// tree by base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out all child controls. Among the settings other code depends on: bOk
		/// starts disabled, the list starts in Details view with single selection and label
		/// editing, the column order is the one ListComparer indexes, and cbFileName's TextUpdate
		/// shares the SelectedIndexChanged handler.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			this.bStrip = new ToolStrip();
			this.lFileTree = new ToolStripLabel();
			this.cbFileTree = new FolderComboBox();
			this.bBlank1 = new ToolStripSeparator();
			this.bFileUp = new ToolStripButton();
			this.bBlank2 = new ToolStripSeparator();
			this.bHome = new ToolStripButton();
			this.bBlank3 = new ToolStripSeparator();
			this.bDocumentCut = new ToolStripButton();
			this.bDocumentPaste = new ToolStripButton();
			this.bDocumentDelete = new ToolStripButton();
			this.bDocumentCreateFolder = new ToolStripButton();
			this.bBlank4 = new ToolStripSeparator();
			this.bDisplayOptions = new ToolStripSplitButton();
			this.bDisplayOptionsList = new ToolStripMenuItem();
			this.bDisplayOptionsDetails = new ToolStripMenuItem();
			this.bDisplayOptionsLargeIcon = new ToolStripMenuItem();
			this.bBlank5 = new ToolStripSeparator();
			this.bSearch = new ToolStripButton();
			this.bBlank6 = new ToolStripSeparator();
			this.bOptions = new ToolStripSplitButton();
			this.bOptionsImport = new ToolStripMenuItem();
			this.bToolsBlank1 = new ToolStripSeparator();
			this.bOptionsExport = new ToolStripMenuItem();
			this.displaySpace = new ListView();
			this.hName = new ColumnHeader();
			this.hSize = new ColumnHeader();
			this.hType = new ColumnHeader();
			this.hVersion = new ColumnHeader();
			this.hModified = new ColumnHeader();
			this.hLock = new ColumnHeader();
			this.cStrip = new ContextMenuStrip(this.components);
			this.cStripOpen = new ToolStripMenuItem();
			this.cStripGoTo = new ToolStripMenuItem();
			this.cStripBlank1 = new ToolStripSeparator();
			this.cStripCut = new ToolStripMenuItem();
			this.cStripPaste = new ToolStripMenuItem();
			this.cStripDelete = new ToolStripMenuItem();
			this.cStripBlank2 = new ToolStripSeparator();
			this.cStripRename = new ToolStripMenuItem();
			this.cStripBlank3 = new ToolStripSeparator();
			this.cStripLock = new ToolStripMenuItem();
			this.cStripUnLock = new ToolStripMenuItem();
			this.cStripBlank4 = new ToolStripSeparator();
			this.cStripHistory = new ToolStripMenuItem();
			this.cStripHistoryEmpty = new ToolStripMenuItem();
			this.dialogSpace = new Panel();
			this.filenamePanel = new Panel();
			this.cbFileType = new TypeComboBox();
			this.lFileType = new Label();
			this.lFileName = new Label();
			this.cbFileName = new ComboBox();
			this.versionPanel = new Panel();
			this.lVersionDescription = new Label();
			this.edVersionDescription = new TextBox();
			this.lVersionNumber = new Label();
			this.numVersionMinor = new NumericUpDown();
			this.numVersionMajor = new NumericUpDown();
			this.bCancel = new Button();
			this.bOk = new Button();
			this.toolStripContainer1 = new ToolStripContainer();
			this.bStripSearch = new ToolStrip();
			this.bSearchLabel = new ToolStripLabel();
			this.bSearchText = new ToolStripTextBox();
			this.bSearchOk = new ToolStripButton();
			this.bSearchClose = new ToolStripButton();
			this.bStrip.SuspendLayout();
			this.cStrip.SuspendLayout();
			this.dialogSpace.SuspendLayout();
			this.filenamePanel.SuspendLayout();
			this.versionPanel.SuspendLayout();
			((ISupportInitialize)this.numVersionMinor).BeginInit();
			((ISupportInitialize)this.numVersionMajor).BeginInit();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.bStripSearch.SuspendLayout();
			this.SuspendLayout();
			// bStrip
			this.bStrip.CanOverflow = false;
			this.bStrip.Dock = DockStyle.None;
			this.bStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.bStrip.Items.AddRange(new ToolStripItem[] {
				this.lFileTree,
				this.cbFileTree,
				this.bBlank1,
				this.bFileUp,
				this.bBlank2,
				this.bHome,
				this.bBlank3,
				this.bDocumentCut,
				this.bDocumentPaste,
				this.bDocumentDelete,
				this.bDocumentCreateFolder,
				this.bBlank4,
				this.bDisplayOptions,
				this.bBlank5,
				this.bSearch,
				this.bBlank6,
				this.bOptions});
			this.bStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.bStrip.Location = new Point(0, 0);
			this.bStrip.Name = "bStrip";
			this.bStrip.Size = new Size(765, 25);
			this.bStrip.Stretch = true;
			this.bStrip.TabIndex = 0;
			// lFileTree
			this.lFileTree.Name = "lFileTree";
			this.lFileTree.Size = new Size(55, 22);
			this.lFileTree.Text = "Szukaj w:";
			// cbFileTree
			this.cbFileTree.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbFileTree.DropDownWidth = 200;
			this.cbFileTree.FlatStyle = FlatStyle.Flat;
			this.cbFileTree.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.cbFileTree.MaxDropDownItems = 16;
			this.cbFileTree.Name = "cbFileTree";
			this.cbFileTree.Size = new Size(240, 25);
			this.cbFileTree.SelectedIndexChanged += new EventHandler(this.bFolderSelect_SelectedIndexChanged);
			// bBlank1
			this.bBlank1.Name = "bBlank1";
			this.bBlank1.Size = new Size(6, 25);
			// bFileUp
			this.bFileUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bFileUp.ImageTransparentColor = Color.Magenta;
			this.bFileUp.Name = "bFileUp";
			this.bFileUp.Size = new Size(23, 22);
			this.bFileUp.Click += new EventHandler(this.bFileUp_Click);
			// bBlank2
			this.bBlank2.Name = "bBlank2";
			this.bBlank2.Size = new Size(6, 25);
			// bHome
			this.bHome.CheckOnClick = true;
			this.bHome.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bHome.ImageTransparentColor = Color.Magenta;
			this.bHome.Name = "bHome";
			this.bHome.Size = new Size(23, 22);
			this.bHome.Click += new EventHandler(this.bHome_Click);
			// bBlank3
			this.bBlank3.Name = "bBlank3";
			this.bBlank3.Size = new Size(6, 25);
			// bDocumentCut
			this.bDocumentCut.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bDocumentCut.ImageTransparentColor = Color.Magenta;
			this.bDocumentCut.Name = "bDocumentCut";
			this.bDocumentCut.Size = new Size(23, 22);
			this.bDocumentCut.Click += new EventHandler(this.bDocumentCut_Click);
			// bDocumentPaste
			this.bDocumentPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bDocumentPaste.ImageTransparentColor = Color.Magenta;
			this.bDocumentPaste.Name = "bDocumentPaste";
			this.bDocumentPaste.Size = new Size(23, 22);
			this.bDocumentPaste.Click += new EventHandler(this.bDocumentPaste_Click);
			// bDocumentDelete
			this.bDocumentDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bDocumentDelete.ImageTransparentColor = Color.Magenta;
			this.bDocumentDelete.Name = "bDocumentDelete";
			this.bDocumentDelete.Size = new Size(23, 22);
			this.bDocumentDelete.Click += new EventHandler(this.bDocumentDelete_Click);
			// bDocumentCreateFolder
			this.bDocumentCreateFolder.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bDocumentCreateFolder.ImageTransparentColor = Color.Magenta;
			this.bDocumentCreateFolder.Name = "bDocumentCreateFolder";
			this.bDocumentCreateFolder.Size = new Size(23, 22);
			this.bDocumentCreateFolder.Text = "Nowy katalog";
			this.bDocumentCreateFolder.Click += new EventHandler(this.bDocumentCreateFolder_Click);
			// bBlank4
			this.bBlank4.Name = "bBlank4";
			this.bBlank4.Size = new Size(6, 25);
			// bDisplayOptions
			this.bDisplayOptions.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bDisplayOptions.DropDownItems.AddRange(new ToolStripItem[] {
				this.bDisplayOptionsList,
				this.bDisplayOptionsDetails,
				this.bDisplayOptionsLargeIcon});
			this.bDisplayOptions.ImageTransparentColor = Color.Magenta;
			this.bDisplayOptions.Name = "bDisplayOptions";
			this.bDisplayOptions.Size = new Size(16, 22);
			this.bDisplayOptions.DropDownOpening += new EventHandler(this.bDisplayOptions_DropDownOpening);
			this.bDisplayOptions.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.bDisplayOptions_DropDownItemClicked);
			// bDisplayOptionsList
			this.bDisplayOptionsList.Name = "bDisplayOptionsList";
			this.bDisplayOptionsList.Size = new Size(125, 22);
			this.bDisplayOptionsList.Text = "Lista";
			// bDisplayOptionsDetails
			this.bDisplayOptionsDetails.Name = "bDisplayOptionsDetails";
			this.bDisplayOptionsDetails.Size = new Size(125, 22);
			this.bDisplayOptionsDetails.Text = "Szczegóły";
			// bDisplayOptionsLargeIcon
			this.bDisplayOptionsLargeIcon.Name = "bDisplayOptionsLargeIcon";
			this.bDisplayOptionsLargeIcon.Size = new Size(125, 22);
			this.bDisplayOptionsLargeIcon.Text = "Podgląd";
			// bBlank5
			this.bBlank5.Name = "bBlank5";
			this.bBlank5.Size = new Size(6, 25);
			// bSearch
			this.bSearch.CheckOnClick = true;
			this.bSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bSearch.ImageTransparentColor = Color.Magenta;
			this.bSearch.Name = "bSearch";
			this.bSearch.Size = new Size(23, 22);
			this.bSearch.Click += new EventHandler(this.bSearch_Click);
			// bBlank6
			this.bBlank6.Name = "bBlank6";
			this.bBlank6.Size = new Size(6, 25);
			// bOptions
			this.bOptions.BackColor = SystemColors.Control;
			this.bOptions.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bOptions.DropDownItems.AddRange(new ToolStripItem[] {
				this.bOptionsImport,
				this.bToolsBlank1,
				this.bOptionsExport});
			this.bOptions.ImageTransparentColor = Color.Magenta;
			this.bOptions.Name = "bOptions";
			this.bOptions.Size = new Size(16, 22);
			this.bOptions.Text = "Narzędzia";
			this.bOptions.DropDownOpening += new EventHandler(this.bOptions_DropDownOpening);
			// bOptionsImport
			this.bOptionsImport.Name = "bOptionsImport";
			this.bOptionsImport.Size = new Size(123, 22);
			this.bOptionsImport.Text = "Importuj";
			this.bOptionsImport.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.bOptionsImport_DropDownItemClicked);
			// bToolsBlank1
			this.bToolsBlank1.Name = "bToolsBlank1";
			this.bToolsBlank1.Size = new Size(120, 6);
			// bOptionsExport
			this.bOptionsExport.Name = "bOptionsExport";
			this.bOptionsExport.Size = new Size(123, 22);
			this.bOptionsExport.Text = "Eksportuj";
			this.bOptionsExport.Click += new EventHandler(this.bOptionsExport_Click);
			// displaySpace
			this.displaySpace.Columns.AddRange(new ColumnHeader[] {
				this.hName,
				this.hSize,
				this.hType,
				this.hVersion,
				this.hModified,
				this.hLock});
			this.displaySpace.ContextMenuStrip = this.cStrip;
			this.displaySpace.Dock = DockStyle.Fill;
			this.displaySpace.FullRowSelect = true;
			this.displaySpace.HideSelection = false;
			this.displaySpace.LabelEdit = true;
			this.displaySpace.Location = new Point(0, 0);
			this.displaySpace.MultiSelect = false;
			this.displaySpace.Name = "displaySpace";
			this.displaySpace.ShowGroups = false;
			this.displaySpace.ShowItemToolTips = true;
			this.displaySpace.Size = new Size(765, 385);
			this.displaySpace.TabIndex = 1;
			this.displaySpace.UseCompatibleStateImageBehavior = false;
			this.displaySpace.View = View.Details;
			this.displaySpace.AfterLabelEdit += new LabelEditEventHandler(this.displaySpace_AfterLabelEdit);
			this.displaySpace.BeforeLabelEdit += new LabelEditEventHandler(this.displaySpace_BeforeLabelEdit);
			this.displaySpace.ColumnClick += new ColumnClickEventHandler(this.displaySpace_ColumnClick);
			this.displaySpace.ItemActivate += new EventHandler(this.displaySpace_ItemActivate);
			this.displaySpace.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.displaySpace_ItemSelectionChanged);
			// hName
			this.hName.Text = "Nazwa";
			this.hName.Width = 280;
			// hSize
			this.hSize.Text = "Rozmiar";
			this.hSize.TextAlign = HorizontalAlignment.Right;
			// hType
			this.hType.Text = "Typ";
			this.hType.Width = 100;
			// hVersion
			this.hVersion.Text = "$Version";
			this.hVersion.TextAlign = HorizontalAlignment.Right;
			this.hVersion.Width = 48;
			// hModified
			this.hModified.Text = "Data modyfikacji";
			this.hModified.Width = 100;
			// hLock
			this.hLock.Text = "Użycie";
			this.hLock.Width = 150;
			// cStrip
			this.cStrip.Items.AddRange(new ToolStripItem[] {
				this.cStripOpen,
				this.cStripGoTo,
				this.cStripBlank1,
				this.cStripCut,
				this.cStripPaste,
				this.cStripDelete,
				this.cStripBlank2,
				this.cStripRename,
				this.cStripBlank3,
				this.cStripLock,
				this.cStripUnLock,
				this.cStripBlank4,
				this.cStripHistory});
			this.cStrip.Name = "cStrip";
			this.cStrip.Size = new Size(170, 226);
			this.cStrip.Opening += new CancelEventHandler(this.cStrip_Opening);
			// cStripOpen
			this.cStripOpen.Name = "cStripOpen";
			this.cStripOpen.Size = new Size(169, 22);
			this.cStripOpen.Text = "Otwórz";
			this.cStripOpen.Click += new EventHandler(this.cStripOpen_Click);
			// cStripGoTo
			this.cStripGoTo.Name = "cStripGoTo";
			this.cStripGoTo.Size = new Size(169, 22);
			this.cStripGoTo.Text = "Przejdź do folderu";
			this.cStripGoTo.Click += new EventHandler(this.cStripGoTo_Click);
			// cStripBlank1
			this.cStripBlank1.Name = "cStripBlank1";
			this.cStripBlank1.Size = new Size(166, 6);
			// cStripCut
			this.cStripCut.Name = "cStripCut";
			this.cStripCut.Size = new Size(169, 22);
			this.cStripCut.Text = "Wytnij";
			this.cStripCut.Click += new EventHandler(this.cStripCut_Click);
			// cStripPaste
			this.cStripPaste.Name = "cStripPaste";
			this.cStripPaste.Size = new Size(169, 22);
			this.cStripPaste.Text = "Wklej";
			this.cStripPaste.Click += new EventHandler(this.cStripPaste_Click);
			// cStripDelete
			this.cStripDelete.Name = "cStripDelete";
			this.cStripDelete.Size = new Size(169, 22);
			this.cStripDelete.Text = "Usuń";
			this.cStripDelete.Click += new EventHandler(this.cStripDelete_Click);
			// cStripBlank2
			this.cStripBlank2.Name = "cStripBlank2";
			this.cStripBlank2.Size = new Size(166, 6);
			// cStripRename
			this.cStripRename.Name = "cStripRename";
			this.cStripRename.Size = new Size(169, 22);
			this.cStripRename.Text = "Zmień nazwę";
			this.cStripRename.Click += new EventHandler(this.cStripRename_Click);
			// cStripBlank3
			this.cStripBlank3.Name = "cStripBlank3";
			this.cStripBlank3.Size = new Size(166, 6);
			// cStripLock
			this.cStripLock.Name = "cStripLock";
			this.cStripLock.Size = new Size(169, 22);
			this.cStripLock.Text = "Zablokuj";
			this.cStripLock.Click += new EventHandler(this.cStripLock_Click);
			// cStripUnLock
			this.cStripUnLock.Name = "cStripUnLock";
			this.cStripUnLock.Size = new Size(169, 22);
			this.cStripUnLock.Text = "Odblokuj";
			this.cStripUnLock.Click += new EventHandler(this.cStripUnLock_Click);
			// cStripBlank4
			this.cStripBlank4.Name = "cStripBlank4";
			this.cStripBlank4.Size = new Size(166, 6);
			// cStripHistory
			this.cStripHistory.DropDownItems.AddRange(new ToolStripItem[] {
				this.cStripHistoryEmpty});
			this.cStripHistory.Name = "cStripHistory";
			this.cStripHistory.Size = new Size(169, 22);
			this.cStripHistory.Text = "Przywróć";
			this.cStripHistory.DropDownClosed += new EventHandler(this.cStripHistory_DropDownClosed);
			this.cStripHistory.DropDownOpening += new EventHandler(this.cStripHistory_DropDownOpening);
			this.cStripHistory.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.cStripHistory_DropDownItemClicked);
			// cStripHistoryEmpty
			this.cStripHistoryEmpty.Name = "cStripHistoryEmpty";
			this.cStripHistoryEmpty.Size = new Size(108, 22);
			this.cStripHistoryEmpty.Text = "Empty";
			// dialogSpace
			this.dialogSpace.BackColor = SystemColors.Control;
			this.dialogSpace.Controls.Add(this.filenamePanel);
			this.dialogSpace.Controls.Add(this.versionPanel);
			this.dialogSpace.Controls.Add(this.bCancel);
			this.dialogSpace.Controls.Add(this.bOk);
			this.dialogSpace.Dock = DockStyle.Bottom;
			this.dialogSpace.Location = new Point(0, 385);
			this.dialogSpace.Name = "dialogSpace";
			this.dialogSpace.Size = new Size(765, 72);
			this.dialogSpace.TabIndex = 1;
			// filenamePanel
			this.filenamePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.filenamePanel.Controls.Add(this.cbFileType);
			this.filenamePanel.Controls.Add(this.lFileType);
			this.filenamePanel.Controls.Add(this.lFileName);
			this.filenamePanel.Controls.Add(this.cbFileName);
			this.filenamePanel.Location = new Point(3, 6);
			this.filenamePanel.Name = "filenamePanel";
			this.filenamePanel.Size = new Size(329, 61);
			this.filenamePanel.TabIndex = 6;
			// cbFileType
			this.cbFileType.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.cbFileType.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbFileType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbFileType.FormattingEnabled = true;
			this.cbFileType.Location = new Point(76, 30);
			this.cbFileType.Name = "cbFileType";
			this.cbFileType.Size = new Size(233, 22);
			this.cbFileType.TabIndex = 3;
			this.cbFileType.SelectedIndexChanged += new EventHandler(this.cbFileType_SelectedIndexChanged);
			// lFileType
			this.lFileType.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lFileType.AutoSize = true;
			this.lFileType.Location = new Point(3, 33);
			this.lFileType.Name = "lFileType";
			this.lFileType.Size = new Size(53, 13);
			this.lFileType.TabIndex = 2;
			this.lFileType.Text = "Pliki typu:";
			// lFileName
			this.lFileName.AutoSize = true;
			this.lFileName.Location = new Point(3, 6);
			this.lFileName.Name = "lFileName";
			this.lFileName.Size = new Size(67, 13);
			this.lFileName.TabIndex = 0;
			this.lFileName.Text = "Nazwa pliku:";
			// cbFileName
			this.cbFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbFileName.AutoCompleteMode = AutoCompleteMode.Append;
			this.cbFileName.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cbFileName.FormattingEnabled = true;
			this.cbFileName.Location = new Point(76, 3);
			this.cbFileName.Name = "cbFileName";
			this.cbFileName.Size = new Size(233, 21);
			this.cbFileName.TabIndex = 1;
			this.cbFileName.SelectedIndexChanged += new EventHandler(this.cbFileName_SelectedIndexChanged);
			this.cbFileName.TextUpdate += new EventHandler(this.cbFileName_SelectedIndexChanged);
			this.cbFileName.TextChanged += new EventHandler(this.cbFileName_TextChanged);
			this.cbFileName.KeyUp += new KeyEventHandler(this.cbFileName_KeyUp);
			// versionPanel
			this.versionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.versionPanel.BackColor = SystemColors.Control;
			this.versionPanel.Controls.Add(this.lVersionDescription);
			this.versionPanel.Controls.Add(this.edVersionDescription);
			this.versionPanel.Controls.Add(this.lVersionNumber);
			this.versionPanel.Controls.Add(this.numVersionMinor);
			this.versionPanel.Controls.Add(this.numVersionMajor);
			this.versionPanel.Location = new Point(338, 6);
			this.versionPanel.Name = "versionPanel";
			this.versionPanel.Size = new Size(329, 61);
			this.versionPanel.TabIndex = 0;
			// lVersionDescription
			this.lVersionDescription.AutoSize = true;
			this.lVersionDescription.Location = new Point(3, 33);
			this.lVersionDescription.Name = "lVersionDescription";
			this.lVersionDescription.Size = new Size(28, 13);
			this.lVersionDescription.TabIndex = 3;
			this.lVersionDescription.Text = "Opis";
			// edVersionDescription
			this.edVersionDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.edVersionDescription.Location = new Point(85, 30);
			this.edVersionDescription.MaxLength = 120;
			this.edVersionDescription.Name = "edVersionDescription";
			this.edVersionDescription.Size = new Size(234, 21);
			this.edVersionDescription.TabIndex = 2;
			// lVersionNumber
			this.lVersionNumber.AutoSize = true;
			this.lVersionNumber.Location = new Point(3, 6);
			this.lVersionNumber.Name = "lVersionNumber";
			this.lVersionNumber.Size = new Size(45, 13);
			this.lVersionNumber.TabIndex = 0;
			this.lVersionNumber.Text = "Wersja:";
			// numVersionMinor
			this.numVersionMinor.Location = new Point(206, 3);
			this.numVersionMinor.Name = "numVersionMinor";
			this.numVersionMinor.Size = new Size(113, 21);
			this.numVersionMinor.TabIndex = 1;
			// numVersionMajor
			this.numVersionMajor.Location = new Point(85, 3);
			this.numVersionMajor.Name = "numVersionMajor";
			this.numVersionMajor.Size = new Size(115, 21);
			this.numVersionMajor.TabIndex = 0;
			// bCancel
			this.bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.bCancel.Location = new Point(673, 34);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new Size(75, 23);
			this.bCancel.TabIndex = 1;
			this.bCancel.Text = "Anuluj";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new EventHandler(this.bCancel_Click);
			// bOk
			this.bOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.bOk.Enabled = false;
			this.bOk.Location = new Point(673, 6);
			this.bOk.Name = "bOk";
			this.bOk.Size = new Size(75, 23);
			this.bOk.TabIndex = 0;
			this.bOk.Text = "Otwórz";
			this.bOk.UseVisualStyleBackColor = true;
			this.bOk.Click += new EventHandler(this.bOk_Click);
			// toolStripContainer1
			this.toolStripContainer1.ContentPanel.AutoScroll = true;
			this.toolStripContainer1.ContentPanel.BackColor = SystemColors.Control;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.displaySpace);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.bStripSearch);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.dialogSpace);
			this.toolStripContainer1.ContentPanel.Size = new Size(765, 457);
			this.toolStripContainer1.Dock = DockStyle.Fill;
			this.toolStripContainer1.Location = new Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new Size(765, 482);
			this.toolStripContainer1.TabIndex = 3;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.bStrip);
			// bStripSearch
			this.bStripSearch.AutoSize = false;
			this.bStripSearch.BackColor = SystemColors.Control;
			this.bStripSearch.BackgroundImageLayout = ImageLayout.None;
			this.bStripSearch.GripStyle = ToolStripGripStyle.Hidden;
			this.bStripSearch.Items.AddRange(new ToolStripItem[] {
				this.bSearchLabel,
				this.bSearchText,
				this.bSearchOk,
				this.bSearchClose});
			this.bStripSearch.Location = new Point(0, 0);
			this.bStripSearch.Name = "bStripSearch";
			this.bStripSearch.Size = new Size(765, 25);
			this.bStripSearch.TabIndex = 3;
			this.bStripSearch.Text = "toolStrip1";
			this.bStripSearch.Visible = false;
			// bSearchLabel
			this.bSearchLabel.Name = "bSearchLabel";
			this.bSearchLabel.Size = new Size(59, 22);
			this.bSearchLabel.Text = "Wyszukaj:";
			// bSearchText
			this.bSearchText.Font = new Font("Segoe UI", 9F);
			this.bSearchText.Name = "bSearchText";
			this.bSearchText.Size = new Size(240, 25);
			this.bSearchText.KeyUp += new KeyEventHandler(this.bSearchText_KeyUp);
			this.bSearchText.TextChanged += new EventHandler(this.bSearchText_TextChanged);
			// bSearchOk
			this.bSearchOk.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bSearchOk.Enabled = false;
			this.bSearchOk.ImageTransparentColor = Color.Magenta;
			this.bSearchOk.Name = "bSearchOk";
			this.bSearchOk.Size = new Size(23, 22);
			this.bSearchOk.Text = "toolStripButton2";
			this.bSearchOk.Click += new EventHandler(this.bSearchOk_Click);
			// bSearchClose
			this.bSearchClose.Alignment = ToolStripItemAlignment.Right;
			this.bSearchClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.bSearchClose.ImageTransparentColor = Color.Magenta;
			this.bSearchClose.Name = "bSearchClose";
			this.bSearchClose.Size = new Size(23, 22);
			this.bSearchClose.Text = "toolStripButton1";
			this.bSearchClose.Click += new EventHandler(this.bSearchClose_Click);
			// OpenSaveDialog
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.toolStripContainer1);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.Name = "OpenSaveDialog";
			this.Size = new Size(765, 482);
			this.bStrip.ResumeLayout(false);
			this.bStrip.PerformLayout();
			this.cStrip.ResumeLayout(false);
			this.dialogSpace.ResumeLayout(false);
			this.filenamePanel.ResumeLayout(false);
			this.filenamePanel.PerformLayout();
			this.versionPanel.ResumeLayout(false);
			this.versionPanel.PerformLayout();
			((ISupportInitialize)this.numVersionMinor).EndInit();
			((ISupportInitialize)this.numVersionMajor).EndInit();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.bStripSearch.ResumeLayout(false);
			this.bStripSearch.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}

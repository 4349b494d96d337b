/*
 * Shows one data selection in a combo box on a tool strip item, and lets the user browse, pick,
 * add, edit, delete, reorder and set a default among selections. Selections come from two stores:
 * the current document's own Selections collection, and a per-document profile list read and
 * written through a DocumentSelectionManager obtained from Client. Opening the combo builds a
 * PanelForm whose tab strip switches between the two stores and whose list raises row, action and
 * reorder events; these are routed to the Action methods, which change the store and then raise
 * OnSelectionsChanged for document changes or OnSelectionSelected when the shown selection
 * changes. Set Document, and Client if profile selections are used, before the user interacts. The
 * mode decides which add controls are shown and whether document rows get actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using CyraVex.Client;
using CyraVex.Controls.Structure;
using CyraVex.Data.Context.Controls;
using CyraVex.Resources;
using CyraVex.Types.Data;
using CyraVex.Types.Objects;
using EditorStrip = CyraVex.Designer.Editor.Controls.EditorStrip;
using EditorStripItem = CyraVex.Designer.Editor.Controls.EditorStripItem;

namespace CyraVex.Data.Context.Selection
{
  /// <summary>
  /// Hosts its own ToolStrip, so the combo and buttons behave as a single item inside a parent
  /// strip.
  /// </summary>
  public class ToolStripDataSelectionsItem : ToolStripControlHost, ILocalizable
  {
    /// <summary>
    /// Tells which store a selection belongs to. Document means the document's Selections
    /// collection; Profile means the array kept by DocumentSelectionManager under the document's
    /// IdStr.
    /// </summary>
    internal enum SelectionType
    {
      Document,
      Profile
    }

    /// <summary>
    /// Designer keeps the drop-down with separate document and profile add entries and gives
    /// document rows edit, delete and default actions. Explorer swaps in one add button that only
    /// adds to the profile, and document rows get no actions.
    /// </summary>
    public enum ModeType
    {
      Designer,
      Explorer
    }

    /// <summary>
    /// Full opens ContextSelectionDialog for the whole selection; Simple only edits name and
    /// description, in place.
    /// </summary>
    public enum SelectionEditType
    {
      Full,
      Simple
    }

    /// <summary>
    /// Starts as Designer, the enum's first value, which matches the layout built by the
    /// constructor.
    /// </summary>
    private ToolStripDataSelectionsItem.ModeType mode;
    private CyraVexDataSpace document;
    /// <summary>
    /// Holds at most one ComboItem, rebuilt by SetComboSelection, so its Items list is never a
    /// choice list.
    /// </summary>
    private ToolStripComboItem combo;
    private ToolStripButton edit;
    private ToolStripDropDownButton drop;
    private ToolStripMenuItem content;
    private ToolStripMenuItem profile;
    /// <summary>
    /// Created in the constructor but only placed on the strip when Mode becomes Explorer.
    /// </summary>
    private ToolStripButton add;
    /// <summary>
    /// Built anew by each combo drop-down and set to null by CloseForm; every form handler assumes
    /// it is non-null while the panel is open.
    /// </summary>
    private PanelForm form;
    /// <summary>
    /// Keys compared in Select_OnItemAction and DisplayDefault to identify a row action, so
    /// CreateItem must use the same strings.
    /// </summary>
    private const string ACTION_DEFAULT = "DEFAULT";
    private const string ACTION_EDIT = "EDIT";
    private const string ACTION_DELETE = "DELETE";
    /// <summary>
    /// Shared by every instance and loaded once by the static constructor.
    /// </summary>
    private static Image IMAGE_ACTION_OK;
    private static Image IMAGE_ACTION_CIRCLE;
    private static Image IMAGE_ACTION_EDIT;
    private static Image IMAGE_ACTION_DELETE;
    private static Image IMAGE_ICON_DOCUMENT;
    private static Image IMAGE_ICON_PROFILE;

    /// <summary>
    /// Setting it swaps the add controls through Create; setting the same mode again changes
    /// nothing.
    /// </summary>
    public ToolStripDataSelectionsItem.ModeType Mode
    {
      get
      {
        return this.mode;
      }
      set
      {
        this.Create(this.mode = value);
      }
    }

    /// <summary>
    /// Setting it refreshes the combo and the add button; null disables the whole item.
    /// </summary>
    public CyraVexDataSpace Document
    {
      get
      {
        return this.document;
      }
      set
      {
        this.SetDocument(this.document = value);
      }
    }

    /// <summary>
    /// Needed for all profile reads and writes; while null, profile lists read as null and profile
    /// writes are skipped.
    /// </summary>
    public CyraVexClient Client { get; set; }

    /// <summary>
    /// The selection in the combo, or null when the combo is empty.
    /// </summary>
    public DataSelection Selection
    {
      get
      {
        return this.GetComboSelection();
      }
    }

    /// <summary>
    /// Defaults to Full; GetCurrentSelection can force Simple when a handler marks the selection as
    /// not editable.
    /// </summary>
    public ToolStripDataSelectionsItem.SelectionEditType SelectionEdit { get; set; }

    /// <summary>
    /// Raised for document-store changes, carrying the live document collection.
    /// </summary>
    public event ToolStripDataSelectionsItem.SelectionsChanged OnSelectionsChanged;

    /// <summary>
    /// Raised in Explorer mode only, when a new selection is being added, to let the host supply a
    /// starting selection.
    /// </summary>
    public event ToolStripDataSelectionsItem.SelectionNeeded OnSelectionNeeded;

    /// <summary>
    /// Raised when the user picks a row or edits the selection currently in the combo.
    /// </summary>
    public event ToolStripDataSelectionsItem.SelectionSelected OnSelectionSelected;

    static ToolStripDataSelectionsItem()
    {
      ToolStripDataSelectionsItem.IMAGE_ACTION_OK = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Ok.png");
      ToolStripDataSelectionsItem.IMAGE_ACTION_CIRCLE = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Circle.png");
      ToolStripDataSelectionsItem.IMAGE_ACTION_EDIT = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Edit.png");
      ToolStripDataSelectionsItem.IMAGE_ACTION_DELETE = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Delete.png");
      ToolStripDataSelectionsItem.IMAGE_ICON_DOCUMENT = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Document.ico").ToBitmap();
      ToolStripDataSelectionsItem.IMAGE_ICON_PROFILE = Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Profile.ico").ToBitmap();
    }

    /// <summary>
    /// Starts with the Designer layout: combo, hidden edit button and the add drop-down with
    /// document and profile entries.
    /// </summary>
    public ToolStripDataSelectionsItem()
      : base(new System.Windows.Forms.ToolStrip())
    {
      this.combo = new ToolStripComboItem();
      this.combo.Combo.DropDownStyle = ComboBoxStyle.DropDownList;
      this.combo.OnDropDown += new ToolStripComboItem.DropDown(this.combo_OnDropDown);
      this.edit = new ToolStripButton();
      this.edit.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.edit.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Edit.ico").ToBitmap();
      this.edit.Visible = false;
      this.drop = new ToolStripDropDownButton();
      this.drop.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Add.ico").ToBitmap();
      this.content = new ToolStripMenuItem();
      this.content.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "AddDocument.ico").ToBitmap();
      this.drop.DropDownItems.Add(this.content);
      this.profile = new ToolStripMenuItem();
      this.profile.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "AddProfile.ico").ToBitmap();
      this.drop.DropDownItems.Add(this.profile);
      this.add = new ToolStripButton();
      this.add.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.add.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Add.ico").ToBitmap();
      // The custom renderer draws no border, so the hosted strip blends into the parent strip.
      System.Windows.Forms.ToolStrip control = (System.Windows.Forms.ToolStrip) this.Control;
      control.Renderer = new ToolStripDataSelectionsItem.InternalToolStripRenderer();
      control.GripStyle = ToolStripGripStyle.Hidden;
      control.Items.Add(this.combo);
      control.Items.Add(this.edit);
      control.Items.Add(this.drop);
      this.edit.Click += new EventHandler(this.edit_Click);
      this.content.Click += new EventHandler(this.content_Click);
      this.profile.Click += new EventHandler(this.profile_Click);
      this.add.Click += new EventHandler(this.add_Click);
      // Texts are set last, once every item they address exists.
      this.Localize();
    }

    /// <summary>
    /// The Contains checks make the swap happen only on a real change, so repeated calls never add
    /// an item twice.
    /// </summary>
    private void Create(ToolStripDataSelectionsItem.ModeType type)
    {
      System.Windows.Forms.ToolStrip control = (System.Windows.Forms.ToolStrip) this.Control;
      switch (type)
      {
        case ToolStripDataSelectionsItem.ModeType.Designer:
          if (!control.Items.Contains(this.add))
            break;
          control.Items.Remove(this.add);
          control.Items.Add(this.drop);
          break;
        case ToolStripDataSelectionsItem.ModeType.Explorer:
          if (!control.Items.Contains(this.drop))
            break;
          control.Items.Remove(this.drop);
          control.Items.Add(this.add);
          break;
      }
    }

    /// <summary>
    /// Puts the document's current default selection in the combo as a Document entry.
    /// </summary>
    private void SetDocument(CyraVexDataSpace document)
    {
      this.SetComboSelection(document != null ? document.Selection : null, ToolStripDataSelectionsItem.SelectionType.Document);
      // In Designer the add button always shows; in Explorer it hides when the collection carries
      // RuntimeReadOnly. With no document GetAttribute returns 0, so it shows.
      this.add.Visible = this.Mode == ToolStripDataSelectionsItem.ModeType.Designer || (this.GetAttribute() & DataSelections.Attribute.RuntimeReadOnly) == 0;
      this.Enabled = document != null;
    }

    /// <summary>
    /// Replaces the combo contents with this one selection and selects it; a null selection leaves
    /// the combo empty.
    /// </summary>
    private void SetComboSelection(DataSelection selection, ToolStripDataSelectionsItem.SelectionType type)
    {
      this.combo.Combo.Items.Clear();
      if (selection != null)
      {
        this.combo.Combo.Items.Add(new ToolStripDataSelectionsItem.ComboItem(selection, type));
        this.combo.Combo.SelectedIndex = 0;
      }
      // Editing from the combo is allowed in Designer, or for a profile selection in any mode.
      this.edit.Enabled = this.mode == ToolStripDataSelectionsItem.ModeType.Designer || type == ToolStripDataSelectionsItem.SelectionType.Profile;
    }

    /// <summary>
    /// Null while nothing is selected, which also covers an empty combo.
    /// </summary>
    private DataSelection GetComboSelection()
    {
      if (this.combo.Combo.SelectedItem == null)
        return null;
      return ((ToolStripDataSelectionsItem.ComboItem) this.combo.Combo.SelectedItem).Selection;
    }

    /// <summary>
    /// Falls back to Document when the combo is empty, so the panel then opens on the document
    /// list.
    /// </summary>
    private ToolStripDataSelectionsItem.SelectionType GetComboType()
    {
      if (this.combo.Combo.SelectedItem == null)
        return ToolStripDataSelectionsItem.SelectionType.Document;
      return ((ToolStripDataSelectionsItem.ComboItem) this.combo.Combo.SelectedItem).Type;
    }

    /// <summary>
    /// Builds the panel with two tabs tagged with their SelectionType, which Strip_OnItemSelect
    /// reads back to know which list to show.
    /// </summary>
    private void CreateForm()
    {
      this.form = new PanelForm();
      EditorStripItem documentItem = new EditorStripItem();
      documentItem.Tag = ToolStripDataSelectionsItem.SelectionType.Document;
      documentItem.Image = ToolStripDataSelectionsItem.IMAGE_ICON_DOCUMENT;
      documentItem.ToolTipTitle = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.PopUp.Strip.Document.ToolTip.Title");
      documentItem.ToolTipText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.PopUp.Strip.Document.ToolTip.Text");
      // Document tab is preselected when the collection is RuntimeFixed or the combo shows a
      // document selection.
      documentItem.Selected = (this.GetAttribute() & DataSelections.Attribute.RuntimeFixed) == DataSelections.Attribute.RuntimeFixed || this.GetComboType() == ToolStripDataSelectionsItem.SelectionType.Document;
      this.form.Strip.Items.Add(documentItem);
      EditorStripItem profileItem = new EditorStripItem();
      profileItem.Tag = ToolStripDataSelectionsItem.SelectionType.Profile;
      profileItem.Image = ToolStripDataSelectionsItem.IMAGE_ICON_PROFILE;
      profileItem.ToolTipTitle = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.PopUp.Strip.Profile.ToolTip.Title");
      profileItem.ToolTipText = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.PopUp.Strip.Profile.ToolTip.Text");
      // Profile tab is preselected only when the collection is not RuntimeFixed and the combo
      // shows a profile selection, so the two tabs are never both selected.
      profileItem.Selected = (this.GetAttribute() & DataSelections.Attribute.RuntimeFixed) != DataSelections.Attribute.RuntimeFixed && this.GetComboType() == ToolStripDataSelectionsItem.SelectionType.Profile;
      this.form.Strip.Items.Add(profileItem);
      // The tab strip stays visible in Designer; in Explorer it hides for RuntimeFixed
      // collections, leaving the user no way to switch stores.
      this.form.Strip.Visible = this.Mode == ToolStripDataSelectionsItem.ModeType.Designer || (this.GetAttribute() & DataSelections.Attribute.RuntimeFixed) != DataSelections.Attribute.RuntimeFixed;
      this.form.Strip.OnItemSelect += new EditorStrip.ItemSelect(this.Strip_OnItemSelect);
      this.form.Select.OnItemAction += new EditorSelect.ItemAction(this.Select_OnItemAction);
      this.form.Select.OnItemSelect += new EditorSelect.ItemSelect(this.Select_OnItemSelect);
      this.form.Select.OnItemOrderChange += new EditorSelect.ItemOrderChange(this.Select_OnItemOrderChange);
    }

    /// <summary>
    /// Opens the panel just under the combo's lower-left corner, converting the strip's client
    /// point to screen coordinates.
    /// </summary>
    private void DisplayForm()
    {
      if (this.form == null)
        return;
      Point screen = ((System.Windows.Forms.ToolStrip) this.Control).PointToScreen(new Point(this.combo.Bounds.X, this.combo.Bounds.Bottom));
      this.form.Location = screen;
      this.form.DefaultSize = new Size(200, 300);
      this.form.Visible = true;
      this.form.Activate();
    }

    /// <summary>
    /// Only hides the form; dropping the reference makes the next drop-down build a fresh one.
    /// </summary>
    private void CloseForm()
    {
      if (this.form == null)
        return;
      this.form.Visible = false;
      this.form = null;
    }

    /// <summary>
    /// Loads the rows for one store: a copied array of the document's selections, or the profile
    /// array from the manager. A missing collection or profile gives null and an empty list.
    /// </summary>
    private void DisplaySelection(ToolStripDataSelectionsItem.SelectionType type)
    {
      DataSelection[] selection = null;
      switch (type)
      {
        case ToolStripDataSelectionsItem.SelectionType.Document:
          if (this.document != null && this.document.Selections != null)
          {
            selection = new List<DataSelection>(this.document.Selections).ToArray();
            break;
          }
          break;
        case ToolStripDataSelectionsItem.SelectionType.Profile:
          selection = this.GetProfileSelection();
          break;
      }
      this.DisplaySelection(selection, type);
    }

    /// <summary>
    /// Order matters: rows must exist before the default marks are set and before the combo's entry
    /// is highlighted.
    /// </summary>
    private void DisplaySelection(DataSelection[] selection, ToolStripDataSelectionsItem.SelectionType type)
    {
      this.Display(selection, type);
      this.DisplayDefault(type);
      this.DisplaySelected(type);
    }

    /// <summary>
    /// Cleared first so switching tabs never mixes rows from both stores.
    /// </summary>
    private void Display(DataSelection[] selection, ToolStripDataSelectionsItem.SelectionType type)
    {
      this.form.Select.Items.Clear();
      if (selection == null)
        return;
      foreach (DataSelection entry in selection)
        this.form.Select.Items.Add(this.CreateItem(entry, type));
    }

    /// <summary>
    /// Only the document store has a default, and only when the document has a current selection.
    /// </summary>
    private void DisplayDefault(ToolStripDataSelectionsItem.SelectionType type)
    {
      if (type != ToolStripDataSelectionsItem.SelectionType.Document || this.document == null || this.document.Selection == null)
        return;
      foreach (ToolStripDataSelectionsItem.SelectionSelectItem selectionSelectItem in this.form.Select.Items)
      {
        if (selectionSelectItem.Action != null)
        {
          foreach (EditorSelectItemAction selectItemAction in selectionSelectItem.Action)
          {
            switch (selectItemAction.Key)
            {
              case ACTION_DEFAULT:
                // Rows are matched by Id. With rows A, B and C and default B, B shows the OK image
                // and A and C the circle.
                selectItemAction.Image = selectionSelectItem.Selection.Id != this.document.Selection.Id ? ToolStripDataSelectionsItem.IMAGE_ACTION_CIRCLE : ToolStripDataSelectionsItem.IMAGE_ACTION_OK;
                break;
              case ACTION_DELETE:
                // Delete is disabled on the default row, so the current default cannot be removed
                // from the panel.
                selectItemAction.Enabled = selectionSelectItem.Selection.Id != this.document.Selection.Id;
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Highlights the row matching the combo's selection by Id and by store; -1 clears the
    /// highlight.
    /// </summary>
    private void DisplaySelected(ToolStripDataSelectionsItem.SelectionType type)
    {
      int selectedIndex = -1;
      DataSelection comboSelection = this.GetComboSelection();
      if (comboSelection != null)
      {
        for (int index = 0; index < this.form.Select.Items.Count; ++index)
        {
          ToolStripDataSelectionsItem.SelectionSelectItem selectionSelectItem = (ToolStripDataSelectionsItem.SelectionSelectItem) this.form.Select.Items[index];
          // Type is compared too, so a profile selection sharing an Id with a document selection
          // is not highlighted in the document list.
          if (selectionSelectItem.Selection.Id == comboSelection.Id && selectionSelectItem.Type == type)
          {
            selectedIndex = index;
            break;
          }
        }
      }
      this.form.Select.SelectedIndex = selectedIndex;
    }

    /// <summary>
    /// Moves the document's default to the first entry with the row's Id; if none matches,
    /// DefaultIndex is left unchanged.
    /// </summary>
    private void ActionDefault(ToolStripDataSelectionsItem.SelectionSelectItem item)
    {
      for (int index = 0; index < this.document.Selections.Count; ++index)
      {
        if (this.document.Selections[index].Id == item.Selection.Id)
        {
          this.document.Selections.DefaultIndex = index;
          break;
        }
      }
      // Refreshes the OK and circle marks so the new default shows at once while the panel stays
      // open.
      this.DisplayDefault(item.Type);
      if (item.Type != ToolStripDataSelectionsItem.SelectionType.Document)
        return;
      this.FireChange();
    }

    /// <summary>
    /// Called after the panel is closed, because the edit dialogs are modal.
    /// </summary>
    private void ActionEdit(ToolStripDataSelectionsItem.SelectionSelectItem item)
    {
      DataSelection selection = item.Selection;
      DataSelection edited;
      if ((edited = this.Edit(selection, item.Type, this.SelectionEdit)) == null)
        return;
      DataSelection comboSelection = this.GetComboSelection();
      // If the edited entry is the one in the combo, the combo takes the edited object and
      // OnSelectionSelected is raised instead of OnSelectionsChanged.
      if (selection != null && comboSelection != null && selection.Id == comboSelection.Id)
      {
        this.SetComboSelection(edited, item.Type);
        this.FireSelected(edited);
      }
      else
      {
        if (item.Type != ToolStripDataSelectionsItem.SelectionType.Document)
          return;
        this.FireChange();
      }
    }

    /// <summary>
    /// The panel row is removed only when the store really lost the entry, so the list stays in
    /// step with the store without being rebuilt.
    /// </summary>
    private void ActionDelete(ToolStripDataSelectionsItem.SelectionSelectItem item)
    {
      if (!this.Delete(item.Selection, item.Type))
        return;
      this.form.Select.Items.Remove(item);
      if (item.Type != ToolStripDataSelectionsItem.SelectionType.Document)
        return;
      this.FireChange();
    }

    /// <summary>
    /// Reorders after a drag in the panel. oldIndex is the old row position and newIndex the new one.
    /// </summary>
    private void ActionChange(ToolStripDataSelectionsItem.SelectionSelectItem item, int oldIndex, int newIndex)
    {
      if (item.Type == ToolStripDataSelectionsItem.SelectionType.Document)
      {
        // Both indices must fall inside the collection; otherwise nothing moves, but the change
        // event is still raised.
        if (-1 < oldIndex && -1 < newIndex && (oldIndex < this.document.Selections.Count && newIndex < this.document.Selections.Count))
        {
          // The current default is remembered by object so DefaultIndex follows it. For [A, B, C]
          // with default B, moving A from 0 to 2 gives [B, C, A] and DefaultIndex 0.
          DataSelection selection = this.document.Selection;
          DataSelection dataSelection = this.document.Selections[oldIndex];
          this.document.Selections.RemoveAt(oldIndex);
          this.document.Selections.Insert(newIndex, dataSelection);
          this.document.Selections.DefaultIndex = this.document.Selections.IndexOf(selection);
        }
        this.FireChange();
      }
      else
      {
        if (item.Type != ToolStripDataSelectionsItem.SelectionType.Profile)
          return;
        // The profile order is taken from the panel's rows and the whole array is written back; an
        // empty panel gives null and nothing is written.
        DataSelection[] profileLocalSelection = this.GetProfileLocalSelection();
        if (profileLocalSelection == null)
          return;
        this.SetProfileSelection(profileLocalSelection);
      }
    }

    /// <summary>
    /// Passes the live document collection, not a copy, so handlers see and may change the same
    /// object.
    /// </summary>
    private void FireChange()
    {
      if (this.OnSelectionsChanged == null)
        return;
      this.OnSelectionsChanged(this, new ToolStripDataSelectionsItem.SelectionsEventArgs(this.document.Selections));
    }

    private void FireSelected(DataSelection selection)
    {
      if (this.OnSelectionSelected == null)
        return;
      this.OnSelectionSelected(this, new ToolStripDataSelectionsItem.SelectionEventArgs(selection));
    }

    /// <summary>
    /// Puts the chosen row's selection and store in the combo, then raises OnSelectionSelected.
    /// </summary>
    private void Select(ToolStripDataSelectionsItem.SelectionSelectItem item)
    {
      this.SetComboSelection(item.Selection, item.Type);
      this.FireSelected(item.Selection);
    }

    /// <summary>
    /// Writes the result back to its store only when the dialog was confirmed; a cancel returns
    /// null and changes nothing.
    /// </summary>
    private DataSelection Edit(DataSelection selection, ToolStripDataSelectionsItem.SelectionType type, ToolStripDataSelectionsItem.SelectionEditType edit)
    {
      DataSelection edited = this.EditSelection(selection, edit);
      if (edited != null)
        this.UpdateSelection(selection, edited, type);
      return edited;
    }

    /// <summary>
    /// Removes the first entry with the same Id. Returns false when no entry matches or the profile
    /// store is unavailable, so callers leave the row in place.
    /// </summary>
    private bool Delete(DataSelection selection, ToolStripDataSelectionsItem.SelectionType type)
    {
      switch (type)
      {
        case ToolStripDataSelectionsItem.SelectionType.Document:
          for (int index = 0; index < this.Document.Selections.Count; ++index)
          {
            if (this.Document.Selections[index].Id == selection.Id)
            {
              this.Document.Selections.RemoveAt(index);
              return true;
            }
          }
          break;
        case ToolStripDataSelectionsItem.SelectionType.Profile:
          DataSelection[] selectionArray = this.GetProfileSelection();
          if (selectionArray != null)
          {
            // The profile array is copied into a list so one entry can be removed, and the whole
            // remaining array is written back.
            List<DataSelection> dataSelectionList = new List<DataSelection>();
            dataSelectionList.AddRange(selectionArray);
            for (int index = 0; index < dataSelectionList.Count; ++index)
            {
              if (dataSelectionList[index].Id == selection.Id)
              {
                dataSelectionList.RemoveAt(index);
                this.SetProfileSelection(dataSelectionList.ToArray());
                return true;
              }
            }
            break;
          }
          break;
      }
      return false;
    }

    /// <summary>
    /// Row text falls back to the localized empty-name text, and the row carries its selection and
    /// store for the action handlers.
    /// </summary>
    private ToolStripDataSelectionsItem.SelectionSelectItem CreateItem(DataSelection selection, ToolStripDataSelectionsItem.SelectionType type)
    {
      ToolStripDataSelectionsItem.SelectionSelectItem selectionSelectItem = new ToolStripDataSelectionsItem.SelectionSelectItem();
      selectionSelectItem.Text = !string.IsNullOrEmpty(selection.Name) ? selection.Name : ToolStripDataSelectionsItem.GetDefaultSelectionText();
      selectionSelectItem.ToolTipTitle = selectionSelectItem.Text;
      selectionSelectItem.ToolTipText = selection.Description;
      selectionSelectItem.Selection = selection;
      selectionSelectItem.Type = type;
      // Actions are added in Designer, or for profile rows in any mode; document rows in Explorer
      // get none.
      if (this.mode == ToolStripDataSelectionsItem.ModeType.Designer || type == ToolStripDataSelectionsItem.SelectionType.Profile)
      {
        // Document rows get three actions (delete, edit, default) and profile rows two, as only
        // the document store has a default.
        selectionSelectItem.Action = new EditorSelectItemAction[type == ToolStripDataSelectionsItem.SelectionType.Document ? 3 : 2];
        selectionSelectItem.Action[0] = new EditorSelectItemAction();
        selectionSelectItem.Action[0].Image = ToolStripDataSelectionsItem.IMAGE_ACTION_DELETE;
        selectionSelectItem.Action[0].Key = ACTION_DELETE;
        selectionSelectItem.Action[0].Tooltip = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.PopUp.Strip.Action.Delete.Tooltip");
        selectionSelectItem.Action[1] = new EditorSelectItemAction();
        selectionSelectItem.Action[1].Image = ToolStripDataSelectionsItem.IMAGE_ACTION_EDIT;
        selectionSelectItem.Action[1].Key = ACTION_EDIT;
        selectionSelectItem.Action[1].Tooltip = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.PopUp.Strip.Action.Edit.Tooltip");
        if (type == ToolStripDataSelectionsItem.SelectionType.Document)
        {
          selectionSelectItem.Action[2] = new EditorSelectItemAction();
          selectionSelectItem.Action[2].Image = ToolStripDataSelectionsItem.IMAGE_ACTION_CIRCLE;
          selectionSelectItem.Action[2].Key = ACTION_DEFAULT;
          selectionSelectItem.Action[2].Tooltip = Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.PopUp.Strip.Action.Default.Tooltip");
        }
      }
      return selectionSelectItem;
    }

    /// <summary>
    /// Returns the edited selection, or null when the dialog is cancelled.
    /// </summary>
    private DataSelection EditSelection(DataSelection selection, ToolStripDataSelectionsItem.SelectionEditType type)
    {
      switch (type)
      {
        case ToolStripDataSelectionsItem.SelectionEditType.Full:
          using (ContextSelectionDialog contextSelectionDialog = new ContextSelectionDialog())
          {
            // The dialog may hand back a new object, so the original Id is copied onto it;
            // UpdateSelection and the combo comparisons match entries by that Id.
            string id = selection.Id;
            contextSelectionDialog.ShowNamePanel = true;
            contextSelectionDialog.Init(this.Client, this.Document.IdStr, selection);
            if (contextSelectionDialog.ShowDialog() == DialogResult.OK)
            {
              contextSelectionDialog.Selection.Id = id;
              return contextSelectionDialog.Selection;
            }
            break;
          }
        case ToolStripDataSelectionsItem.SelectionEditType.Simple:
          // Simple mode changes the passed selection in place and returns the same object.
          using (SelectionNameDescriptionDialog descriptionDialog = new SelectionNameDescriptionDialog())
          {
            descriptionDialog.Name = selection.Name;
            descriptionDialog.Description = selection.Description;
            if (descriptionDialog.ShowDialog() == DialogResult.OK)
            {
              selection.Name = descriptionDialog.Name;
              selection.Description = descriptionDialog.Description;
              return selection;
            }
            break;
          }
      }
      return null;
    }

    /// <summary>
    /// Builds a new selection to add. In Designer it starts empty; in Explorer OnSelectionNeeded
    /// may supply a starting selection and say whether it is editable.
    /// </summary>
    private DataSelection GetCurrentSelection(ToolStripDataSelectionsItem.SelectionType type)
    {
      DataSelection selection = new DataSelection();
      bool editable = true;
      if (this.mode == ToolStripDataSelectionsItem.ModeType.Explorer)
      {
        ToolStripDataSelectionsItem.SelectionNeededEventArgs eventArgs = new ToolStripDataSelectionsItem.SelectionNeededEventArgs();
        if (this.OnSelectionNeeded != null)
          this.OnSelectionNeeded(this, eventArgs);
        if (eventArgs.Selection != null)
          selection = (DataSelection) eventArgs.Selection.Clone();
        editable = eventArgs.Editable;
      }
      // Editable false forces the Simple dialog. The new selection is not in a store yet, so
      // UpdateSelection finds no Id match and the caller appends the result.
      return this.Edit(selection, type, editable ? this.SelectionEdit : ToolStripDataSelectionsItem.SelectionEditType.Simple);
    }

    /// <summary>
    /// Needs Client, a set document and a non-empty document IdStr; otherwise returns null.
    /// </summary>
    private DataSelection[] GetProfileSelection()
    {
      if (this.Client != null && !string.IsNullOrEmpty(this.document.IdStr))
      {
        DocumentSelectionManager businessObject = (DocumentSelectionManager) this.Client.GetBusinessObject(typeof (DocumentSelectionManager));
        if (businessObject != null)
          return businessObject.GetSelection(this.document.IdStr);
      }
      return null;
    }

    /// <summary>
    /// Collects the selections in the panel's current row order; an empty panel returns null rather
    /// than an empty array.
    /// </summary>
    private DataSelection[] GetProfileLocalSelection()
    {
      List<DataSelection> dataSelectionList = new List<DataSelection>();
      foreach (ToolStripDataSelectionsItem.SelectionSelectItem selectionSelectItem in this.form.Select.Items)
        dataSelectionList.Add(selectionSelectItem.Selection);
      if (dataSelectionList.Count > 0)
        return dataSelectionList.ToArray();
      return null;
    }

    /// <summary>
    /// Writes the whole profile array for the document; silently does nothing without Client, an
    /// IdStr or a manager.
    /// </summary>
    private void SetProfileSelection(DataSelection[] selection)
    {
      if (this.Client == null || string.IsNullOrEmpty(this.Document.IdStr))
        return;
      DocumentSelectionManager businessObject = (DocumentSelectionManager) this.Client.GetBusinessObject(typeof (DocumentSelectionManager));
      if (businessObject == null)
        return;
      businessObject.SetSelection(this.Document.IdStr, selection);
    }

    /// <summary>
    /// Replaces the entry whose Id matches original with edited. For profiles the whole array
    /// is read, patched and written back.
    /// </summary>
    private void UpdateSelection(DataSelection original, DataSelection edited, ToolStripDataSelectionsItem.SelectionType type)
    {
      switch (type)
      {
        case ToolStripDataSelectionsItem.SelectionType.Document:
          // Only the first entry with the original Id is replaced.
          for (int index = 0; index < this.document.Selections.Count; ++index)
          {
            if (this.document.Selections[index].Id == original.Id)
            {
              this.document.Selections[index] = edited;
              break;
            }
          }
          break;
        case ToolStripDataSelectionsItem.SelectionType.Profile:
          // The profile array is read fresh from the manager, patched in memory and written back
          // as a whole.
          DataSelection[] profileSelection = this.GetProfileSelection();
          if (profileSelection != null)
          {
            for (int index = 0; index < profileSelection.Length; ++index)
            {
              if (profileSelection[index].Id == original.Id)
              {
                profileSelection[index] = edited;
                break;
              }
            }
          }
          this.SetProfileSelection(profileSelection);
          break;
      }
    }

    /// <summary>
    /// Returns 0, meaning no flags, when there is no document or collection, so callers treat the
    /// selections as neither fixed nor read-only.
    /// </summary>
    private DataSelections.Attribute GetAttribute()
    {
      if (this.Document != null && this.Document.Selections != null)
        return this.Document.Selections.Attributes;
      return 0;
    }

    /// <summary>
    /// Order matters: the form must exist before its list is filled, and be filled before it is
    /// shown.
    /// </summary>
    private void combo_OnDropDown(object sender, EventArgs e)
    {
      this.CreateForm();
      this.DisplaySelection(this.GetComboType());
      this.DisplayForm();
    }

    /// <summary>
    /// The tab's Tag holds the SelectionType; the size is recomputed only when the new list has
    /// rows.
    /// </summary>
    private void Strip_OnItemSelect(object sender, EditorStripItem item)
    {
      this.DisplaySelection((ToolStripDataSelectionsItem.SelectionType) item.Tag);
      if (this.form.Select.Items.Count != 0)
        this.form.RefreshSize();
      this.form.Select.Refresh();
    }

    /// <summary>
    /// The Key decides the action. Edit closes the panel first because it opens a modal dialog.
    /// </summary>
    private void Select_OnItemAction(object sender, EditorSelectItem item, EditorSelectItemAction action)
    {
      switch (action.Key)
      {
        case ACTION_DEFAULT:
          this.ActionDefault((ToolStripDataSelectionsItem.SelectionSelectItem) item);
          break;
        case ACTION_EDIT:
          this.CloseForm();
          this.ActionEdit((ToolStripDataSelectionsItem.SelectionSelectItem) item);
          break;
        case ACTION_DELETE:
          this.ActionDelete((ToolStripDataSelectionsItem.SelectionSelectItem) item);
          break;
      }
    }

    /// <summary>
    /// Closes the panel before the combo updates and OnSelectionSelected is raised.
    /// </summary>
    private void Select_OnItemSelect(object sender, EditorSelectItem item)
    {
      this.CloseForm();
      this.Select((ToolStripDataSelectionsItem.SelectionSelectItem) item);
    }

    /// <summary>
    /// Forwards the panel's old and new row positions unchanged to ActionChange.
    /// </summary>
    private void Select_OnItemOrderChange(object sender, EditorSelectItem item, int oIndex, int nIndex)
    {
      this.ActionChange((ToolStripDataSelectionsItem.SelectionSelectItem) item, oIndex, nIndex);
    }

    /// <summary>
    /// Edits the combo's current selection in its own store, then shows the edited object and
    /// raises OnSelectionSelected.
    /// </summary>
    private void edit_Click(object sender, EventArgs e)
    {
      ToolStripDataSelectionsItem.SelectionType comboType = this.GetComboType();
      DataSelection edited = this.Edit(this.GetComboSelection(), comboType, this.SelectionEdit);
      if (edited == null)
        return;
      this.SetComboSelection(edited, comboType);
      this.FireSelected(edited);
    }

    /// <summary>
    /// Creates the collection on first add, before the edit writes back into it. SetDocument then
    /// resets the combo to the document's selection before the change event is raised.
    /// </summary>
    private void content_Click(object sender, EventArgs e)
    {
      if (this.document.Selections == null)
        this.document.Selections = new DataSelections();
      DataSelection currentSelection = this.GetCurrentSelection(ToolStripDataSelectionsItem.SelectionType.Document);
      if (currentSelection == null)
        return;
      // The new selection is appended and does not become the default; SetDocument shows the
      // existing default again.
      this.document.Selections.Add(currentSelection);
      this.SetDocument(this.document);
      this.FireChange();
    }

    /// <summary>
    /// Appends the new selection to the existing profile array, or starts a new one, and writes it
    /// back; no event is raised.
    /// </summary>
    private void profile_Click(object sender, EventArgs e)
    {
      DataSelection currentSelection = this.GetCurrentSelection(ToolStripDataSelectionsItem.SelectionType.Profile);
      if (currentSelection == null)
        return;
      List<DataSelection> dataSelectionList = new List<DataSelection>();
      DataSelection[] profileSelection = this.GetProfileSelection();
      if (profileSelection != null)
        dataSelectionList.AddRange(profileSelection);
      dataSelectionList.Add(currentSelection);
      this.SetProfileSelection(dataSelectionList.ToArray());
    }

    /// <summary>
    /// In Explorer the single add button always adds to the profile store.
    /// </summary>
    private void add_Click(object sender, EventArgs e)
    {
      this.profile_Click(sender, e);
    }

    /// <summary>
    /// Called by the constructor; call again to refresh all texts after a language change.
    /// </summary>
    public void Localize()
    {
      this.combo.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Combo.Tooltip");
      this.edit.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Edit.Tooltip");
      this.drop.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Drop.Tooltip");
      this.content.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Drop.Document.Text");
      this.content.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Drop.Document.Tooltip");
      this.profile.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Drop.Profile.Text");
      this.profile.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Drop.Profile.Tooltip");
      this.add.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Drop.Add.Text");
      this.add.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Drop.Add.Tooltip");
    }

    /// <summary>
    /// Shared by ComboItem and CreateItem for selections without a name.
    /// </summary>
    private static string GetDefaultSelectionText()
    {
      return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ToolStripDataSelectionsItem.Selection.Name.Empty");
    }

    /// <summary>
    /// Disposes the hosted items, detaches every handler of the three events and disposes an open
    /// panel.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.combo.Dispose();
        this.edit.Dispose();
        this.drop.Dispose();
        this.content.Dispose();
        this.profile.Dispose();
        this.add.Dispose();
        if (this.OnSelectionsChanged != null)
        {
          // Each delegate in the invocation list is removed one by one, so no outside handler
          // stays referenced.
          foreach (ToolStripDataSelectionsItem.SelectionsChanged selectionsChanged in this.OnSelectionsChanged.GetInvocationList())
            this.OnSelectionsChanged -= selectionsChanged;
        }
        if (this.OnSelectionNeeded != null)
        {
          foreach (ToolStripDataSelectionsItem.SelectionNeeded selectionNeeded in this.OnSelectionNeeded.GetInvocationList())
            this.OnSelectionNeeded -= selectionNeeded;
        }
        if (this.OnSelectionSelected != null)
        {
          foreach (ToolStripDataSelectionsItem.SelectionSelected selectionSelected in this.OnSelectionSelected.GetInvocationList())
            this.OnSelectionSelected -= selectionSelected;
        }
        if (this.form != null)
          this.form.Dispose();
      }
      base.Dispose(disposing);
    }

    public delegate void SelectionsChanged(object sender, ToolStripDataSelectionsItem.SelectionsEventArgs args);

    public delegate void SelectionNeeded(object sender, ToolStripDataSelectionsItem.SelectionNeededEventArgs args);

    public delegate void SelectionSelected(object sender, ToolStripDataSelectionsItem.SelectionEventArgs args);

    /// <summary>
    /// Raised with the document's Selections after adds, deletes, edits, reorders and default
    /// changes in the document store.
    /// </summary>
    public class SelectionsEventArgs : EventArgs
    {
      private DataSelections selections;

      public DataSelections Selections
      {
        get
        {
          return this.selections;
        }
      }

      internal SelectionsEventArgs(DataSelections selections)
      {
        this.selections = selections;
      }
    }

    /// <summary>
    /// A handler may set Selection to a starting selection and set Editable to false to allow only
    /// name and description changes; with no handler an empty selection is used.
    /// </summary>
    public class SelectionNeededEventArgs : EventArgs
    {
      public DataSelection Selection { get; set; }

      public bool Editable { get; set; }

      internal SelectionNeededEventArgs()
      {
        // True by default, so without a handler the configured SelectionEdit applies.
        this.Editable = true;
      }
    }

    public class SelectionEventArgs : EventArgs
    {
      public DataSelection Selection { get; private set; }

      internal SelectionEventArgs(DataSelection selection)
      {
        this.Selection = selection;
      }
    }

    /// <summary>
    /// The combo's only entry, recording which store its selection came from.
    /// </summary>
    internal class ComboItem
    {
      public DataSelection Selection { get; private set; }

      public ToolStripDataSelectionsItem.SelectionType Type { get; private set; }

      public ComboItem(DataSelection selection, ToolStripDataSelectionsItem.SelectionType type)
      {
        this.Selection = selection;
        this.Type = type;
      }

      /// <summary>
      /// Used by the ComboBox as the display text; an empty or null name shows the localized
      /// empty-name text.
      /// </summary>
      public override string ToString()
      {
        if (string.IsNullOrEmpty(this.Selection.Name))
          return ToolStripDataSelectionsItem.GetDefaultSelectionText();
        return this.Selection.Name;
      }
    }

    /// <summary>
    /// A panel row that keeps the selection and its store, so action handlers know where to write.
    /// </summary>
    internal class SelectionSelectItem : EditorSelectItem
    {
      public DataSelection Selection { get; set; }

      public ToolStripDataSelectionsItem.SelectionType Type { get; set; }
    }

    /// <summary>
    /// An empty border override means the hosted strip draws no border.
    /// </summary>
    internal class InternalToolStripRenderer : ToolStripProfessionalRenderer
    {
      public InternalToolStripRenderer()
      {
      }

      protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
      {
      }
    }
  }
}

/*
 * Hosts a SQL text editor for a query-based external source, with a context menu for copying the
 * query with macros expanded and for inserting or creating macro references. The first time the
 * editor asks for autocomplete data, it is loaded on a background thread using the connection type
 * and string last stored by SetAutoComplete. The result is cached in static fields shared by every
 * instance, so another editor with the same connection string reuses it. SetAutoComplete also
 * resets the editor's data and aborts any load in progress.
 */
namespace CyraVex.Designer.ExternalDataSpace {
    using System;
    using System.Data;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Document.Template.ExternalDataSpace;
    using Resources;
    using Controls;
    using System.Windows.Forms.VisualStyles;

    internal class QueryEditor : DefinitionEditor {
        /// <summary>
        /// Shared by all QueryEditor instances: the last successfully built autocomplete data and
        /// the connection string it was built for.
        /// </summary>
        static SQLDataSource cachedAutocomplete;
        static string cachedConnection;
        SQLEditor editor;
        /// <summary>
        /// Non-null while a background load is running; it is cleared when the load finishes or
        /// when SetAutoComplete aborts it.
        /// </summary>
        Thread oThread;
        string connectionString;
        ExternalSource.SourceType connectionType;
        ExternalSource source;

        internal QueryEditor(ExternalSource source, ExternalSource.SourceType sourceType) {
            this.source = source;

            //SQL Editor
            editor = new SQLEditor();
            editor.BorderStyle = BorderStyle.None;
            editor.Dock = DockStyle.Fill;
            editor.Visible = true;
            editor.AcceptsTab = true;
            editor.WordWrap = false;
            // Web service sources get no internal autocomplete, and the initialization handler is
            // subscribed only when autocomplete is on.
            editor.InternalAutoComplete = sourceType != ExternalSource.SourceType.WebService;
            if (editor.InternalAutoComplete) {
                editor.InitializeAutoComplete += editor_InitializeAutoComplete;
            }
            editor.OnToolTip += editor_OnToolTip;
            editor.OnMacroDblClick += editor_OnMacroDblClick;
            editor.ShowQuery(source.SourceDefinition);
            this.Controls.Add(editor);
            editor.BringToFront();

            //Контекстное меню редактора
            ContextMenuStrip menu = new ContextMenuStrip();

            ToolStripMenuItem menuQueryCopy = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "DictCopy"));
            menuQueryCopy.Click += CopyQuery_Click;
            menu.Items.Add(menuQueryCopy);

            ToolStripMenuItem menuMacro = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "MacroManager"), CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "Macro.png"));
            menuMacro.DropDownOpening += MacroMenu_DropDownOpening;
            menuMacro.DropDownItemClicked += MacroMenu_DropDownItemClicked;
            menu.Items.Add(menuMacro);
            // Tag -1 marks the entry that creates a new macro. Macro entries added later carry
            // non-negative tags, which the click handler uses to tell the two kinds apart.
            menuMacro.DropDownItems.Add(new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "MacroAdd"), CyraVex.Resources.Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "calculator_add.png")) { Tag = -1 });

            editor.ContextMenuStrip = menu;
        }

        private void CopyQuery_Click(object sender, EventArgs e) {
            try {
                source.GetData(CommandBehavior.SchemaOnly);
                // Copies the selection if there is one, otherwise the whole query, after the
                // source has expanded its macro references.
                string sSQLStatement = source.ApplyMacro(string.IsNullOrEmpty(editor.SelectedText) ? editor.Text : editor.SelectedText);
                // Bare line feeds become the platform line break, for example "a\nb" becomes
                // "a\r\nb" on Windows. The conversion runs when the text contains \n and has no \r
                // after its first character.
                if (sSQLStatement.IndexOf('\n') >= 0 && sSQLStatement.IndexOf('\r') <= 0) {
                    sSQLStatement = sSQLStatement.Replace("\n", Environment.NewLine);
                }
                // An empty result clears the clipboard instead of leaving the previous content
                // there, and any exception ends the copy without a message.
                if (string.IsNullOrEmpty(sSQLStatement)) {
                    Clipboard.Clear();
                } else {
                    Clipboard.SetText(sSQLStatement);
                }
            } catch {

            }
        }
        
        void MacroMenu_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            if (e.ClickedItem == null) {
                return;
            }
            string sMacro = null;
            // A non-negative tag is an existing macro entry whose text is the macro name. The add
            // entry carries -1 and opens the macro editor prefilled with the current selection.
            if ((int)e.ClickedItem.Tag >= 0) {
                sMacro = e.ClickedItem.Text;
            } else {
                MacroEdit frmMacroEdit = new MacroEdit();
                ExternalMacro tmpMacro = frmMacroEdit.ShowMacro(source.Parent.Parent.Macros, string.Empty, editor.SelectedText);
                frmMacroEdit.Dispose();
                if (tmpMacro != null) {
                    sMacro = tmpMacro.Name;
                }
            }
            // The chosen name replaces the selection as a spaced <<name>> reference; nothing is
            // inserted when the dialog returns no macro.
            if (!string.IsNullOrEmpty(sMacro)) {
                editor.SelectedText = " <<" + sMacro + ">> ";
            }
        }

        private int CompareMacro(ExternalMacro a, ExternalMacro b) {
            return string.Compare(a.Name, b.Name);
        }

        void MacroMenu_DropDownOpening(object sender, EventArgs e) {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            ExternalMacroCollection macros = source.Parent.Parent.Macros;
            // The drop-down holds the add entry, a separator and one entry per macro, so it is
            // rebuilt only when its count differs from the macro count + 2. For example, with 3
            // macros and 5 entries nothing changes. A null or empty collection leaves the menu as
            // it is.
            if (macros != null && macros.Count > 0 && macros.Count + 2 != menu.DropDownItems.Count) {
                while (menu.DropDownItems.Count > 1) {
                    menu.DropDownItems.RemoveAt(1);
                }
                menu.DropDownItems.Add(new ToolStripSeparator());
                // The macro collection is sorted by name before the entries are added, and each
                // tag is the macro's position after sorting.
                macros.Sort(CompareMacro);
                for (int i = 0; i < macros.Count; i++) {
                    menu.DropDownItems.Add(new ToolStripMenuItem(macros[i].Name) { Tag = i });
                }
            }
        }

        bool editor_InitializeAutoComplete(object sender) {
            // Returns true once autocomplete data exists and false while a load is still running.
            // Otherwise it starts a background load and returns true.
            if (editor.AutoComplete != null) {
                return true;
            } else if (oThread != null) {
                return false;
            }
            oThread = new Thread(new ThreadStart(LoadAutoComplete));
            oThread.Start();
            return true;
        }

        void LoadAutoComplete() {
            SQLDataSource autocompleteSource = null;
            // The static cache is reused when this editor's connection string equals the one the
            // cache was built for. Otherwise a new source is built; if that throws, the editor
            // gets null and the cache is left unchanged.
            if (cachedConnection == connectionString) {
                autocompleteSource = cachedAutocomplete;
            } else {
                try {
                    autocompleteSource = new SQLDataSource(connectionString, connectionType);
                    cachedAutocomplete = autocompleteSource;
                    cachedConnection = connectionString;
                } catch {
                }
            }
            editor.AutoComplete = autocompleteSource;
            // Clearing oThread lets the next initialization request start a new load if no data
            // was produced.
            oThread = null;
        }

        protected override void Dispose(bool disposing) {
            if (editor != null) {
                editor.InitializeAutoComplete -= editor_InitializeAutoComplete;
                editor.OnToolTip -= editor_OnToolTip;
                editor.OnMacroDblClick -= editor_OnMacroDblClick;
                // Handlers are detached first. SetAutoComplete with a null connection then clears
                // the editor's data and aborts any running load before the editor itself is
                // disposed.
                SetAutoComplete(ExternalSource.SourceType.Excel, null);
                editor.Dispose();
            }

            base.Dispose(disposing);
        }

        void editor_OnMacroDblClick(string macro) {
            ExternalMacroCollection macroHierarchy = source.Parent.Parent.Macros;
            macroHierarchy.Collect(editor.Text);
            MacroEdit frmMacroEdit = new MacroEdit();
            frmMacroEdit.ShowMacro(macroHierarchy, macro, null);
            frmMacroEdit.Dispose();
        }

        /// <summary>
        /// Returns the macro's value as the tooltip text, or an empty string when there is no
        /// collection or no macro of that name.
        /// </summary>
        string editor_OnToolTip(string macro) {
            ExternalMacroCollection macroHierarchy = source.Parent.Parent.Macros;
            if (macroHierarchy != null) {
                ExternalMacro item = macroHierarchy.FindMacro(macro);
                if (item != null) {
                    return item.Value;
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the raw query text with macro references left unexpanded, unlike the copy
        /// command.
        /// </summary>
        internal override string GetDefinition() {
            return editor.Text;
        }

        /// <summary>
        /// Stores the connection details for the next background load. It then drops the current
        /// autocomplete data and aborts a load in progress, so a load for the previous connection
        /// cannot install its data afterwards.
        /// </summary>
        internal override void SetAutoComplete(ExternalSource.SourceType type, string connectionString) {
            this.connectionType = type;
            this.connectionString = connectionString;
            if (editor != null) {
                editor.AutoComplete = null;
                if (oThread != null) {
                    if (oThread.IsAlive) {
                        oThread.Abort();
                    }
                    oThread = null;
                }
            }
        }
    }
}

/*
 * Runs the editor window: it builds the menus, creates every concrete plug-in type found in its
 * own assembly, and lets each one add New entries and Tools items. Opening or creating a document
 * goes through AddSite, which checks the licence and picks or makes a box, and then through Add,
 * which wires the layout to a tab, its Site, the box and the single shared grid. Selecting a tab
 * runs Activate, and closing one runs CloseSite. The sites list, the active site, the closing
 * marker and Context.Client are shared by all of these. Context.Client also decides whether File
 * commands use local files or the repository. Each layout reaches back into the window only
 * through its Site, which forwards to the internal methods here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Client.Manager;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.PlugIn;
using CyraVex.Objects;
using CyraVex.OpenSave;
using DalnoVo.Controls;

namespace ReportingPlus.Editor
{
    /// <summary>
    /// The editor's main window: finds the designer plug-ins of the program, and shows each open
    /// document in a tab with its plug-in's layout, the plug-in's box and one shared property grid.
    /// </summary>
    class Designer : Form, IPlugInContext
    {
        /// <summary>
        /// Kept in discovery order. OpenLayout and the Open filter use the first plug-in whose
        /// OpenType lists a type, so that order decides which designer wins when two claim the same
        /// type.
        /// </summary>
        private List<IPlugIn> plugIns = new List<IPlugIn>();
        /// <summary>
        /// Holds one box per plug-in with Static binding. All sites of that plug-in share it, and
        /// CloseSite never disposes it.
        /// </summary>
        private Dictionary<IPlugIn, IBox> staticBoxes = new Dictionary<IPlugIn, IBox>();
        /// <summary>
        /// Holds the sites in the order they were added. It changes only in Add and CloseSite,
        /// which is why callers that close tabs iterate over a copy.
        /// </summary>
        private List<Site> sites = new List<Site>();
        /// <summary>
        /// Set only by Activate. It is null when no tab is active, and every File command except
        /// Open checks for that.
        /// </summary>
        private Site active;
        // A layout closing itself (CloseLayout): its tab closes without asking to save.
        private Site closing;

        private MenuStrip menu = new MenuStrip();
        private ToolStripMenuItem newMenu = new ToolStripMenuItem("&New");
        private ToolStripMenuItem toolsMenu = new ToolStripMenuItem("&Tools");
        private Panel stripPanel = new Panel();
        private TabPageControl tabs = new TabPageControl();
        private Panel pages = new Panel();
        private Panel boxPanel = new Panel();
        private SimplePropertyGrid grid = new SimplePropertyGrid();

        public Designer(string[] args)
        {
            Text = "Reporting Plus Editor";
            ClientSize = new System.Drawing.Size(1000, 700);
            grid.SetCombo(new SimplePropertyCombo());
            grid.Dock = DockStyle.Right;
            grid.Width = 260;
            boxPanel.Dock = DockStyle.Left;
            boxPanel.Width = 180;
            pages.Dock = DockStyle.Fill;
            tabs.Dock = DockStyle.Top;
            // Tab selection drives activation. Tag holds the Site that Add stored before the tab
            // was added.
            tabs.OnSelectedTab += delegate (TabPageItem tab) { Activate((Site)tab.Tag); };
            // Every close path (menu, window closing, CloseLayout, a failed open) goes through
            // this handler. The tab stays open when CloseSite returns false.
            tabs.OnClosingTab += delegate (EventClosingArgs e) { e.Cancel = !CloseSite((Site)e.Tab.Tag); };
            stripPanel.Dock = DockStyle.Top;
            stripPanel.AutoSize = true;
            // WinForms docks the last control in the collection first. So the menu takes the top
            // edge, the strip panel sits under it, the grid and box panel take the full remaining
            // height at right and left, the tabs run across the top between them, and pages fills
            // the rest. Reordering this array changes that arrangement.
            Controls.AddRange(new Control[] { pages, tabs, boxPanel, grid, stripPanel, menu });
            MainMenuStrip = menu;

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("Co&nnect...", null, delegate { Connect(); });
            // The item's Enabled state is recomputed each time the File menu opens, because a
            // connection can appear later through Connect.
            ToolStripItem password = file.DropDownItems.Add("Change &Password...", null, delegate { using (PasswordForm f = new PasswordForm(Context.Client)) f.ShowDialog(this); });
            file.DropDownOpening += delegate { password.Enabled = Context.Client != null; };
            file.DropDownItems.Add(newMenu);
            file.DropDownItems.Add("&Open...", null, delegate { OpenFile(null); });
            file.DropDownItems.Add("&Save", null, delegate { if (active != null) Save(active, false); });
            file.DropDownItems.Add("Save &As...", null, delegate { if (active != null) Save(active, true); });
            // Without a connection this command does nothing, since SaveToRepository needs
            // Context.Client.
            file.DropDownItems.Add("Save &Version...", null, delegate { if (active != null && Context.Client != null) SaveToRepository(active, false, true); });
            // Closing through the tab control rather than CloseSite directly lets the OnClosingTab
            // handler ask the plug-in and the user, and cancel.
            file.DropDownItems.Add("&Close", null, delegate { if (active != null) tabs.CloseTab(active.Tab, false); });
            file.DropDownItems.Add(new ToolStripSeparator());
            // Close raises OnFormClosing, which offers every open tab its own close first.
            file.DropDownItems.Add("E&xit", null, delegate { Close(); });
            ToolStripMenuItem view = new ToolStripMenuItem("&View");
            AddCheck(view, "&Toolbox", boxPanel);
            AddCheck(view, "&Properties", grid);
            ToolStripMenuItem help = new ToolStripMenuItem("&Help");
            help.DropDownItems.Add("&Register...", null, delegate { using (ActivationForm f = new ActivationForm(LicenseProxy.APP_VENDOR)) f.ShowDialog(this); });
            help.DropDownItems.Add("&About...", null, delegate { CyraVex.Forms.AppInfo.Info.ShowDevelopmentStudio(Text); });
            menu.Items.AddRange(new ToolStripItem[] { file, view, toolsMenu, help });

            // Every designer plug-in built into the program.
            foreach (Type type in typeof(Designer).Assembly.GetTypes())
            {
                // IsAssignableFrom is also true for IPlugIn itself, but interfaces count as
                // abstract, so only concrete plug-ins pass. Activator.CreateInstance needs a
                // public parameterless constructor, and any plug-in without one makes the window's
                // constructor throw.
                if (typeof(IPlugIn).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    AddPlugIn((IPlugIn)Activator.CreateInstance(type));
                }
            }
            // The Tools menu is shown only if some plug-in called AddCustomTool during its Init.
            toolsMenu.Visible = toolsMenu.DropDownItems.Count > 0;
            // Opened once the window shows, so a file that fails to open reports through the
            // program's error dialog and the window stays. Mono lets an exception of Shown escape
            // Application.Run, so it is handed to ThreadException here.
            Shown += delegate
            {
                // Each argument is treated as a local file path, even when connected, because
                // OpenFile takes the repository path only for a null name. A failing file is
                // reported, and the remaining arguments still open.
                foreach (string arg in args)
                {
                    try
                    {
                        OpenFile(arg);
                    }
                    catch (Exception e)
                    {
                        Application.OnThreadException(e);
                    }
                }
            };
        }

        /// <summary>
        /// Items start checked, matching the visible panels. Clicking flips Checked, and the
        /// handler copies it to the control.
        /// </summary>
        private void AddCheck(ToolStripMenuItem menuItem, string text, Control control)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.Checked = item.CheckOnClick = true;
            item.CheckedChanged += delegate { control.Visible = item.Checked; };
            menuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Init runs before the New items are added, so a plug-in can already use the context, such
        /// as AddCustomTool. Each foreach iteration has its own type variable, so every New item
        /// creates the type it was built for.
        /// </summary>
        internal void AddPlugIn(IPlugIn plugIn)
        {
            plugIns.Add(plugIn);
            plugIn.Init(this);
            foreach (CyraVexDocument.DocumentType type in plugIn.Type)
            {
                newMenu.DropDownItems.Add(TypeName(type), null, delegate { CreateLayout(plugIn, type); });
            }
        }

        internal Site ActiveSite
        {
            get { return active; }
        }

        /// <summary>
        /// Returns null when the licence is refused. Create runs only after Add has wired the
        /// layout's LoopBack, Box and grid and made its tab active.
        /// </summary>
        internal ILayout CreateLayout(IPlugIn plugIn, CyraVexDocument.DocumentType type)
        {
            CyraVexDocument document = new CyraVexDocument(null);
            document.Type = type;
            Site site = AddSite(plugIn, document, type);
            if (site == null)
            {
                return null;
            }
            site.Layout.Create(type);
            return site.Layout;
        }

        /// <summary>
        /// Logs in to a repository file, made from the program's schema first when it does not
        /// exist; every layout is told of the new connection.
        /// </summary>
        private void Connect()
        {
            string fileName;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Repository|*.sdf";
                // This lets the user name a file that does not exist yet, which the lines below
                // then create.
                dlg.CheckFileExists = false;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                fileName = dlg.FileName;
            }
            if (!File.Exists(fileName))
            {
                // The repository is created before login, so it stays on disk even when the login
                // is then cancelled.
                ClientManager.CreateRepository(fileName);
            }
            using (LoginForm login = new LoginForm(fileName))
            {
                if (login.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Context.Client changes only on an accepted login, so a cancelled login keeps any
                // earlier connection.
                Context.Client = login.CyraVexClient;
            }
            foreach (Site site in sites)
            {
                site.RaiseConnectionStateChanged();
            }
        }

        /// <summary>
        /// Opens a local file, chosen in a dialog when fileName is null; once connected, the dialog
        /// chooses a document of the repository instead, which is then locked.
        /// </summary>
        internal void OpenFile(string fileName)
        {
            if (fileName == null && Context.Client != null)
            {
                OpenSaveDialog dialog = new OpenSaveDialog(Context.Client);
                // The lock is asked only after the dialog returns OK. Only a Cancel from it stops
                // the open, and every other flag opens the document. Only the first selected item
                // is used.
                if (dialog.ShowOpenDialog() == DialogResult.OK && OpenSaveDialog.LockDocumentAfterOpenDialog(this, dialog.SelectedItems[0]) != OpenSaveDialog.OpenLockFlag.Cancel)
                {
                    OpenLayout(dialog.SelectedItems[0]);
                }
                return;
            }
            if (fileName == null)
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = Filter();
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    fileName = dlg.FileName;
                }
            }
            // GetFullPath makes the stored Name absolute, so a relative command-line path resolves
            // against the current directory once, here.
            OpenLayout(OpenSaveDialog.LoadDocument(Path.GetFullPath(fileName), new CyraVexDocument(null)));
        }

        /// <summary>
        /// The text of a document type, by its name as declared first: the type has other names for the same value
        /// (Report, DESIGN_ETL, ...), any of which ToString may give.
        /// </summary>
        private static string TypeName(CyraVexDocument.DocumentType type)
        {
            // The first public static field with a matching value gives the resource key. For
            // example, a field named Report gives "Document.Type.Report". ToString is used only
            // when no field has the value, as with an integer cast to the enum.
            foreach (FieldInfo field in typeof(CyraVexDocument.DocumentType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if ((CyraVexDocument.DocumentType)field.GetValue(null) == type)
                {
                    return CyraVex.Resources.Text.Get("Document.Type." + field.Name);
                }
            }
            return type.ToString();
        }

        /// <summary>
        /// Builds one "text|*ext" pair per openable type, joined with "|". For example, types A
        /// (.x) and B (.y) give "A|*.x|B|*.y". It lists OpenType only, not the types a plug-in can
        /// create, and the result is empty when no plug-in opens anything.
        /// </summary>
        private string Filter()
        {
            List<string> filter = new List<string>();
            foreach (IPlugIn plugIn in plugIns)
            {
                foreach (CyraVexDocument.DocumentType type in plugIn.OpenType)
                {
                    filter.Add(TypeName(type) + "|*" + CyraVexDocument.GetExtension(type));
                }
            }
            return string.Join("|", filter.ToArray());
        }

        /// <summary>
        /// Creates the plug-in's layout for a document in a new tab, when the licence allows it.
        /// </summary>
        private Site AddSite(IPlugIn plugIn, CyraVexDocument document, CyraVexDocument.DocumentType type)
        {
            // The licence is checked per document type, cast to int. An OK from the activation
            // dialog lets the site be made without checking again.
            if (LicenseProxy.LicenseInstance.NotifyActivity(LicenseProxy.APP_VENDOR, (int)type) != LicenseProxy.LICENSE_ACCEPTED)
            {
                using (ActivationForm f = new ActivationForm(LicenseProxy.APP_VENDOR))
                {
                    if (f.ShowDialog(this) != DialogResult.OK)
                    {
                        return null;
                    }
                }
            }
            IBox box = null;
            // A plug-in without BoxType gets a null box. For Static binding, the first site finds
            // nothing in staticBoxes, so it creates and stores a box. Later sites get that box
            // from TryGetValue and skip the creation. Any other binding makes a new box for every
            // site.
            if (plugIn.BoxType != null && (plugIn.BoxBindingType != BindingType.Static || !staticBoxes.TryGetValue(plugIn, out box)))
            {
                box = (IBox)Activator.CreateInstance(plugIn.BoxType);
                ((Control)box).Dock = DockStyle.Fill;
                boxPanel.Controls.Add((Control)box);
                if (plugIn.BoxBindingType == BindingType.Static)
                {
                    staticBoxes[plugIn] = box;
                }
            }
            // The tab title is the type's text for an unnamed document, the bare file name for a
            // local file, and the full repository name otherwise.
            return Add(new Site(this, plugIn, (ILayout)Activator.CreateInstance(plugIn.LayoutType), box, document), document.Name == null ? TypeName(type) : document.IsLocalFile() ? Path.GetFileName(document.Name) : document.Name);
        }

        /// <summary>
        /// The steps run in an order the handlers depend on. Tag is set before the tab is added, so
        /// OnSelectedTab can cast it. The layout gets its LoopBack, Box and grid before its tab
        /// becomes active, so activation sees a complete site.
        /// </summary>
        private Site Add(Site site, string text)
        {
            Control page = (Control)site.Layout;
            page.Dock = DockStyle.Fill;
            pages.Controls.Add(page);
            site.Tab = new TabPageItem(text, page);
            site.Tab.Tag = site;
            site.Layout.LoopBack = site;
            site.Layout.Box = site.Box;
            site.Layout.PropertyGrid = grid;
            sites.Add(site);
            tabs.Tabs.Add(site.Tab);
            tabs.ActiveTab = site.Tab;
            return site;
        }

        /// <summary>
        /// Makes a site's layout the active one: its box, the grid and its tool strip follow it.
        /// </summary>
        private void Activate(Site site)
        {
            // Reselecting the active tab does nothing, so the tab click event is not raised again.
            if (site == active)
            {
                return;
            }
            if (active != null)
            {
                active.Layout.Active = false;
            }
            // Clearing the panel removes the previous layout's custom strip without disposing it,
            // so the layout can show it again later.
            stripPanel.Controls.Clear();
            active = site;
            // Every site's box lives in boxPanel, and only the new site's box stays visible. A
            // Static box shared by several sites shows for each of them, and CurrentLayout below
            // points it at whichever layout is active.
            foreach (Control box in boxPanel.Controls)
            {
                box.Visible = site != null && box == site.Box;
            }
            if (site == null)
            {
                // With no active site, the shared grid is emptied so it shows nothing from the
                // closed layout.
                grid.SelectedObject = null;
                return;
            }
            if (site.Box != null)
            {
                site.Box.CurrentLayout = site.Layout;
            }
            site.Layout.Active = true;
            if (site.Layout.CustomStrip != null)
            {
                site.Layout.CustomStrip.Dock = DockStyle.Top;
                stripPanel.Controls.Add(site.Layout.CustomStrip);
            }
            // The tab click is raised last, once the layout is active and its strip is in place.
            site.RaiseTabClick();
        }

        /// <summary>
        /// Saves a site's document to its local file, asking for one when it has none or for
        /// Save As. False when the user cancels.
        /// </summary>
        internal bool Save(Site site, bool saveAs)
        {
            CyraVexDocument document = site.Document;
            // When connected, a new or repository document goes to the repository. A document
            // already stored as a local file still saves locally.
            if (Context.Client != null && (document.Name == null || !document.IsLocalFile()))
            {
                return SaveToRepository(site, saveAs, false);
            }
            string fileName = document.Name;
            // The second and third conditions cover an unnamed document, or a repository name
            // while not connected.
            if (saveAs || string.IsNullOrEmpty(fileName) || !document.IsLocalFile())
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Filter = TypeName(document.Type) + "|*" + CyraVexDocument.GetExtension(document.Type);
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return false;
                    }
                    fileName = dlg.FileName;
                }
            }
            SaveFile(site, fileName);
            return true;
        }

        internal void SaveFile(Site site, string fileName)
        {
            // The layout writes into the document before saving, and the extension is added when
            // missing. For example, "a" with extension ".rpt" becomes "a.rpt" and "a.rpt" stays
            // the same. The tab then shows only the file name.
            site.Layout.Save(site.Document);
            string extension = CyraVexDocument.GetExtension(site.Document.Type);
            site.Document.Name = Path.GetFullPath(fileName.EndsWith(extension) ? fileName : fileName + extension);
            OpenSaveDialog.SaveDocument(site.Document, site.Document.Name);
            site.Tab.Text = Path.GetFileName(site.Document.Name);
            // Setting Saved clears the tab's modified mark and raises OnStateChanged. Refresh
            // repaints the tab text.
            site.State = StreamState.Saved;
            tabs.Refresh();
        }

        /// <summary>
        /// Saves a site's document into the repository: a stored one in place (locked first), a
        /// new one, Save As or a new version through the dialog. False when the user cancels.
        /// </summary>
        internal bool SaveToRepository(Site site, bool saveAs, bool version)
        {
            CyraVexDocument document = site.Document;
            // Only a document with a connection and a positive Id counts as stored. A new one,
            // with Id 0, always goes through the save dialog.
            bool stored = document.Connection != null && document.Id > 0;
            // A lock is taken for a stored document saved in place or as a version. Save As skips
            // it because it makes a new document.
            if (stored && !saveAs && OpenSaveDialog.LockDocumentBeforeSaveDialog(this, document) == OpenSaveDialog.SaveLockFlag.Cancel)
            {
                return false;
            }
            // The connection is assigned and the layout's contents are written before either path,
            // so the dialog and Save both see the current contents.
            document.Connection = Context.Client.Connection;
            site.Layout.Save(document);
            if (stored && !saveAs && !version)
            {
                // A nonzero result counts as failure, and the tab text and state are left
                // unchanged.
                if (document.Save(true, true, true) != 0)
                {
                    return false;
                }
            }
            else
            {
                OpenSaveDialog dialog = new OpenSaveDialog(Context.Client);
                if ((version ? dialog.ShowSaveVersionDialog(document) : dialog.ShowSaveDialog(document, true)) != DialogResult.OK)
                {
                    return false;
                }
            }
            // Repository documents show their full name, unlike local files, which show only the
            // file name.
            site.Tab.Text = document.Name;
            site.State = StreamState.Saved;
            tabs.Refresh();
            return true;
        }

        /// <summary>
        /// Closes a site's layout after its plug-in and, for unsaved changes, the user agree.
        /// </summary>
        private bool CloseSite(Site site)
        {
            LayoutClosingArgs args = new LayoutClosingArgs();
            // The plug-in is asked first and can veto the close. The user is asked only about
            // changed sites that the layout is not closing itself. Answering No closes without
            // saving, and a cancelled save keeps the tab open.
            site.RaiseBeginClosing(args);
            if (args.Abort)
            {
                return false;
            }
            if (site.State == StreamState.Changed && site != closing)
            {
                switch (MessageBox.Show(this, "Save changes to " + site.Tab.Text + "?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.Yes:
                        if (!Save(site, false))
                        {
                            return false;
                        }
                        break;
                }
            }
            // Deactivating before removal sets the layout's Active to false, removes its strip and
            // empties the grid while the site is still complete.
            if (site == active)
            {
                Activate(null);
            }
            sites.Remove(site);
            pages.Controls.Remove((Control)site.Layout);
            // The tab control leaves the page alone once it is gone: Close disposes the layout.
            site.Tab.Page = null;
            // A Static box is shared with other sites, and a site added by AddLayout has no
            // plug-in. In both cases the box is left in boxPanel.
            if (site.Box != null && site.PlugIn != null && site.PlugIn.BoxBindingType != BindingType.Static)
            {
                boxPanel.Controls.Remove((Control)site.Box);
                ((Control)site.Box).Dispose();
            }
            site.Layout.Close();
            // Releases the lock File > Open took on a repository document (not another user's).
            if (site.Document != null && !site.Document.ReadOnly)
            {
                site.Document.UnLock();
            }
            return true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Each CloseTab removes its site from sites, so iterating over the live list would
            // throw. The first refused tab cancels the window close, and tabs already closed stay
            // closed.
            foreach (Site site in sites.ToArray())
            {
                if (!tabs.CloseTab(site.Tab, false))
                {
                    e.Cancel = true;
                    return;
                }
            }
            base.OnFormClosing(e);
        }

        #region ILoopBack services shared by every site

        internal IEnumerator<ILayout> GetLayoutEnumerator()
        {
            // The iterator body runs lazily, so the copy is taken at the first MoveNext rather
            // than at the call. Later changes to sites do not affect a running enumeration.
            foreach (Site site in sites.ToArray())
            {
                yield return site.Layout;
            }
        }

        internal Site Find(ILayout layout)
        {
            // Returns null for a layout that is not open here.
            return sites.Find(delegate (Site s) { return s.Layout == layout; });
        }

        internal void OpenLayout(CyraVexDocument document)
        {
            // The first plug-in in discovery order whose OpenType lists the document's type is
            // chosen.
            IPlugIn plugIn = plugIns.Find(delegate (IPlugIn p) { return Array.IndexOf(p.OpenType, document.Type) >= 0; });
            if (plugIn == null)
            {
                MessageBox.Show(this, "No designer opens documents of type " + TypeName(document.Type) + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A refused licence gives a null site, and the document is then silently not opened.
            Site site = AddSite(plugIn, document, document.Type);
            if (site != null)
            {
                try
                {
                    site.Layout.Open(document);
                }
                catch
                {
                    // A document that fails to open takes its tab with it.
                    tabs.CloseTab(site.Tab, false);
                    // The exception reaches the caller. From the Shown handler it goes to
                    // OnThreadException, and from the menu it propagates out of the click.
                    throw;
                }
                // Tells the layout its document is loaded, unless opening marked it changed.
                if (site.State == StreamState.Saved)
                {
                    site.State = StreamState.Saved;
                }
            }
        }

        internal bool CanOpen(CyraVexDocument.DocumentType type)
        {
            // CanOpen checks OpenType, while CanDesign below checks Type, the types a plug-in can
            // create new.
            return plugIns.Exists(delegate (IPlugIn p) { return Array.IndexOf(p.OpenType, type) >= 0; });
        }

        internal bool CanDesign(CyraVexDocument.DocumentType type)
        {
            return plugIns.Exists(delegate (IPlugIn p) { return Array.IndexOf(p.Type, type) >= 0; });
        }

        internal void CloseLayout(ILayout layout)
        {
            Site site = Find(layout);
            if (site != null)
            {
                // While closing points at the site, CloseSite skips the save question, and the
                // field is reset right after.
                closing = site;
                tabs.CloseTab(site.Tab, false);
                closing = null;
            }
        }

        internal bool BoxVisible
        {
            get { return boxPanel.Visible; }
            set { boxPanel.Visible = value; }
        }

        internal bool PropertyGridVisible
        {
            get { return grid.Visible; }
            set { grid.Visible = value; }
        }

        #endregion

        #region IPlugInContext Members

        public void AddCustomTool(ToolStripMenuItem item)
        {
            toolsMenu.DropDownItems.Add(item);
        }

        /// <summary>
        /// The site has no plug-in and no document, so its state starts as Changed. Its box is
        /// added visible and is hidden by the next Activate.
        /// </summary>
        public void AddLayout(IBox box, ILayout layout, IText text)
        {
            if (box != null)
            {
                ((Control)box).Dock = DockStyle.Fill;
                boxPanel.Controls.Add((Control)box);
            }
            Add(new Site(this, null, layout, box, null), text.ToString());
        }

        /// <summary>
        /// Switching the active tab triggers the selection handler. A layout that is not open is
        /// ignored.
        /// </summary>
        public void SetLayout(ILayout layout)
        {
            Site site = Find(layout);
            if (site != null)
            {
                tabs.ActiveTab = site.Tab;
            }
        }

        #endregion

        /// <summary>
        /// One open layout: its document and state, given to the layout as its ILoopBack.
        /// </summary>
        internal class Site : ILoopBack
        {
            private Designer designer;
            private StreamState state;
            internal IPlugIn PlugIn;
            internal ILayout Layout;
            internal IBox Box;
            internal TabPageItem Tab;

            internal Site(Designer designer, IPlugIn plugIn, ILayout layout, IBox box, CyraVexDocument document)
            {
                this.designer = designer;
                PlugIn = plugIn;
                Layout = layout;
                Box = box;
                Document = document;
                // A new document has never been stored; an opened one matches its file.
                state = document != null && document.Name != null ? StreamState.Saved : StreamState.Changed;
            }

            public CyraVexDocument Document { get; private set; }

            public StreamState State
            {
                get { return state; }
                set
                {
                    // The setter updates the tab mark and raises OnStateChanged even when the
                    // value does not change. OpenLayout relies on this when it assigns Saved over
                    // Saved to tell the layout its document has loaded.
                    state = value;
                    if (Tab != null)
                    {
                        Tab.Modified = value == StreamState.Changed;
                    }
                    if (OnStateChanged != null)
                    {
                        OnStateChanged();
                    }
                }
            }

            public bool BoxVisible
            {
                // These visibility switches belong to the whole window, so a change made by one
                // layout affects every tab.
                get { return designer.BoxVisible; }
                set { designer.BoxVisible = value; }
            }

            public bool PropertyGridVisible
            {
                get { return designer.PropertyGridVisible; }
                set { designer.PropertyGridVisible = value; }
            }

            public event StateChanged OnStateChanged;
            public event ConnectionStateChanged OnConnectionStateChanged;
            public event LayoutBeginClosing OnLayoutBeginClosing;
            public event LayoutTabClick OnLayoutTabClick;

            /// <summary>
            /// Each Raise method checks for subscribers first, because a layout may not handle
            /// every event.
            /// </summary>
            internal void RaiseBeginClosing(LayoutClosingArgs args)
            {
                if (OnLayoutBeginClosing != null)
                {
                    OnLayoutBeginClosing(args);
                }
            }

            internal void RaiseConnectionStateChanged()
            {
                if (OnConnectionStateChanged != null)
                {
                    OnConnectionStateChanged();
                }
            }

            internal void RaiseTabClick()
            {
                if (OnLayoutTabClick != null)
                {
                    // A new argument object is made for each activation, and it carries no data
                    // from this code.
                    OnLayoutTabClick(new LayoutTabClickArgs());
                }
            }

            public IEnumerator<ILayout> GetLayoutEnumerator()
            {
                return designer.GetLayoutEnumerator();
            }

            /// <summary>
            /// Returns null for a layout that is not open, and for one added through AddLayout,
            /// which has no document.
            /// </summary>
            public CyraVexDocument GetLayoutDocument(ILayout layout)
            {
                Site site = designer.Find(layout);
                return site == null ? null : site.Document;
            }

            /// <summary>
            /// These forwarders let a layout act on the whole window: opening, querying and closing
            /// other layouts, not only its own.
            /// </summary>
            public void OpenLayout(CyraVexDocument document)
            {
                designer.OpenLayout(document);
            }

            public bool CanOpen(CyraVexDocument.DocumentType type)
            {
                return designer.CanOpen(type);
            }

            public bool CanDesign(CyraVexDocument.DocumentType type)
            {
                return designer.CanDesign(type);
            }

            public void CloseLayout(ILayout layout)
            {
                designer.CloseLayout(layout);
            }
        }
    }
}

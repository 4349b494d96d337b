using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using CyraVex.Controls.Cube;
using CyraVex.CubeCommon;
using CyraVex.DataSpace.Manager;
using CyraVex.Designer.Controls.Property;
using CyraVex.Designer.Cube.Dialogs;
using CyraVex.Designer.PlugIn;
using CyraVex.Document.Template.Cube;
using CyraVex.Objects;
using CyraVex.OpenSave;
using CyraVex.Types.Objects;

namespace CyraVex.Designer.Cube
{
    using DataSpace = CyraVex.DataEngine.DataSpace;

    /// <summary>
    /// The cube document's layout: a CubeDesigner over the data space the CubeTemplate names.
    /// Create runs the CubeWizard; Open loads the template (its saved data, or the data space it
    /// names, with the parameter set chosen in ChooseForm) and each measure's default view; Save
    /// stores each shown measure's view as its default and writes the template.
    /// </summary>
    public class CubeLayout : UserControl, ILayout
    {
        internal const string DEFAULT_VIEW = "Default";

        readonly CubeDesigner designer = new CubeDesigner();
        CubeTemplate template = new CubeTemplate();
        DataSpace dataSpace;
        ILoopBack loopBack;
        CubeDesignerBox box;
        SimplePropertyGrid propertyGrid;

        public CubeLayout()
        {
            designer.Dock = DockStyle.Fill;
            designer.MergeToolStrip = true;
            designer.ShowExportToExcel = true;
            Controls.Add(designer);
            template.DocumentPropertyChanged += new CubeTemplate.SimpleEventDelegate(template_DocumentPropertyChanged);
        }

        public CubeDesigner Designer { get { return designer; } }

        public CubeTemplate Template { get { return template; } }

        public DataSpace DataSpace { get { return dataSpace; } }

        #region ILayout

        public ILoopBack LoopBack { set { loopBack = value; } }

        public IBox Box { set { box = value as CubeDesignerBox; } }

        public bool Active
        {
            set
            {
                if (value && propertyGrid != null)
                    propertyGrid.SelectedObject = template;
            }
        }

        public ToolStrip CustomStrip { get { return designer.CubeToolStrip; } }

        public SimplePropertyGrid PropertyGrid { set { propertyGrid = value; } }

        /// <summary>
        /// Runs the wizard; a cancelled wizard, or one that ends without data, closes the layout.
        /// </summary>
        public void Create(CyraVexDocument.DocumentType type)
        {
            using (CubeWizard wizard = new CubeWizard(this))
            {
                if (wizard.ShowDialog(this) != DialogResult.OK || dataSpace == null)
                {
                    loopBack.CloseLayout(this);
                    return;
                }
            }
            ShowDataSpace();
            loopBack.State = StreamState.Changed;
        }

        public void Open(CyraVexDocument d)
        {
            template = new CubeTemplate();
            template.DocumentPropertyChanged += new CubeTemplate.SimpleEventDelegate(template_DocumentPropertyChanged);
            template.Open(d);
            // The grid was handed the layout's first template when its tab was shown.
            if (propertyGrid != null)
                propertyGrid.SelectedObject = template;
            if (template.SaveWithData && template.ProcesingDataSpace.LoadedMeasures > 0)
                dataSpace = template.ProcesingDataSpace;
            else
            {
                CyraVexDataSpace space = template.CyraVexDataSpace;
                if (space.Selections != null && space.Selections.Count > 1)
                    ChooseSelection();
                LoadDataSpace();
            }
            ShowDataSpace();
            foreach (MeasureSpaceLayouts layouts in template.MeasureSpacesLayouts.MeasureLayouts)
            {
                CubeLayoutExt view = layouts.GetCubeLayout(layouts.DefaultLayout);
                if (view != null && !string.IsNullOrEmpty(view.CubeLayout))
                    LoadView(view, layouts.Name);
            }
        }

        public void Close()
        {
            designer.SetDataSpace(null);
            Dispose();
        }

        public void Save(CyraVexDocument d)
        {
            if (designer.CubeDocuments != null)
                foreach (CubeDocument document in designer.CubeDocuments)
                    if (document.Visible)
                        StoreView(document.Measure.Name, null);
            template.ProcesingDataSpace = dataSpace;
            template.Save(d);
        }

        #endregion

        #region Wizard

        public CyraVexDataSpace CyraVexDataSpace { get { return template.CyraVexDataSpace; } }

        public DataSpace.DataSpaceOriginEnum DataSpaceOrigin
        {
            get { return dataSpace == null ? 0 : dataSpace.DataSpaceOrigin; }
        }

        /// <summary>
        /// Picks a data space document (from the repository, or a local file when not connected)
        /// and loads its data.
        /// </summary>
        public void ChooseCyraVexDataSpace()
        {
            CyraVexDocument document = null;
            CyraVexDocument.DocumentType[] types = { CyraVexDocument.DocumentType.DataSpaceTemplate, CyraVexDocument.DocumentType.ExternalDataSpace };
            if (Context.Client == null)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    List<string> filter = new List<string>();
                    foreach (CyraVexDocument.DocumentType type in types)
                        filter.Add(CyraVex.Resources.Text.Get("Document.Type." + type) + "|*" + CyraVexDocument.GetExtension(type));
                    dialog.Filter = string.Join("|", filter.ToArray());
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        document = OpenSaveDialog.LoadDocument(dialog.FileName, new CyraVexDocument(null));
                }
            }
            else
            {
                using (OpenSaveDialog dialog = new OpenSaveDialog(Context.Client))
                {
                    dialog.Mode = OpenSaveDialog.DialogMode.Open;
                    dialog.MultiSelect = false;
                    dialog.LoadContent = true;
                    dialog.SetFileGroups(types);
                    if (dialog.ShowDialog() == DialogResult.OK)
                        document = dialog.SelectedItems[0];
                }
            }
            if (document == null)
                return;
            // As the main window's Open: a file of no data space type is answered, not taken.
            if (Array.IndexOf(types, document.Type) < 0)
            {
                MessageBox.Show(this, "No data space in " + Path.GetFileName(document.Name) + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A local file has no repository id: its path stands for it.
            template.CyraVexDataSpace = new CyraVexDataSpace(document.Id, document.ParentId, document.IdStr ?? document.Name, (int)document.Type, Path.GetFileNameWithoutExtension(document.Name), document.Content);
            template.HiddenMeasureSpaces.Clear();
            LoadDataSpace();
        }

        /// <summary>
        /// Chooses among the data space's saved selections (parameter sets); returns the chosen
        /// selection's name, or null when nothing was chosen.
        /// </summary>
        public string EditSelection()
        {
            CyraVexDataSpace space = template.CyraVexDataSpace;
            if (space.Selections == null || space.Selections.Count == 0)
                return null;
            ParameterSet chosen = ChooseSelection();
            if (chosen == null)
                return null;
            LoadDataSpace();
            return chosen.Name;
        }

        /// <summary>
        /// Offers the data space's selections in ChooseForm, the default one first, and makes the
        /// chosen one the default.
        /// </summary>
        ParameterSet ChooseSelection()
        {
            CyraVexDataSpace space = template.CyraVexDataSpace;
            ParameterSets sets = new ParameterSets(space.Selection, space.Selection.Name);
            foreach (CyraVex.Types.Data.DataSelection selection in space.Selections)
                if (selection != space.Selection)
                {
                    ParameterSet set = new ParameterSet(selection.Name, false);
                    set.Selection = selection;
                    sets.Add(set);
                }
            ParameterSet chosen = ChooseForm.Choose(sets);
            if (chosen != null)
                space.Selections.DefaultIndex = space.Selections.IndexOf(chosen.Selection);
            return chosen;
        }

        public void ChooseHiddenMeasureSpaces()
        {
            using (HiddenMeasureSpacesForm form = new HiddenMeasureSpacesForm(dataSpace, template.HiddenMeasureSpaces))
                if (form.ShowDialog(this) == DialogResult.OK)
                    template.HiddenMeasureSpaces = form.HiddenMeasureSpaces;
        }

        public bool AllVisible()
        {
            return template.HiddenMeasureSpaces.Count == 0;
        }

        #endregion

        /// <summary>
        /// Builds the data space of the chosen document; a repository data space then loads its
        /// data for the default selection through the server.
        /// </summary>
        void LoadDataSpace()
        {
            CyraVexDataSpace space = template.CyraVexDataSpace;
            dataSpace = DataSpaceManager.CreateDataSpace(space.Type, space.Data);
            if (dataSpace != null && Context.Client != null && space.Type == (int)CyraVexDocument.DocumentType.DataSpaceTemplate)
                new DataSpaceManager(Context.Client).Load(dataSpace, space.Selection);
        }

        /// <summary>
        /// Shows the data space in the designer without the hidden measure spaces.
        /// </summary>
        internal void ShowDataSpace()
        {
            designer.SetDataSpace(dataSpace);
            if (designer.CubeDocuments != null)
                foreach (CubeDocument document in designer.CubeDocuments)
                    document.Visible = !template.HiddenMeasureSpaces.Contains(document.Measure.Name);
            designer.MeasureSelector = designer.MeasureSelector;
            designer.ReadOnly = template.CubeReadOnly;
            if (box != null)
                box.CurrentLayout = this;
        }

        internal void SetDataSpace(DataSpace value)
        {
            dataSpace = value;
            ShowDataSpace();
        }

        /// <summary>
        /// Saves the current measure space's view under a new name.
        /// </summary>
        internal void AddView(string viewName)
        {
            StoreView(designer.CurrentDocument.Measure.Name, viewName);
            loopBack.State = StreamState.Changed;
            box.CurrentLayout = this;
        }

        /// <summary>
        /// Stores a measure space's view in the template under viewName, or under its default
        /// view's name when viewName is null.
        /// </summary>
        void StoreView(string measureName, string viewName)
        {
            MeasureSpaceLayouts layouts = template.MeasureSpacesLayouts.GetMeasureLayouts(measureName);
            if (layouts == null)
            {
                layouts = new MeasureSpaceLayouts(measureName);
                template.MeasureSpacesLayouts.MeasureLayouts.Add(layouts);
            }
            if (viewName == null)
            {
                if (string.IsNullOrEmpty(layouts.DefaultLayout))
                    layouts.DefaultLayout = DEFAULT_VIEW;
                viewName = layouts.DefaultLayout;
            }
            CubeLayoutExt view = layouts.GetCubeLayout(viewName);
            if (view == null)
            {
                view = new CubeLayoutExt();
                view.Name = viewName;
                layouts.Folders[0].CubeLayouts.Add(view);
            }
            view.CubeLayout = SaveView(measureName);
        }

        internal string SaveView(string measureName)
        {
            StringBuilder text = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter xml = XmlWriter.Create(text, settings))
                designer.PerspectiveSave(xml, measureName);
            return text.ToString();
        }

        internal void LoadView(CubeLayoutExt view, string measureName)
        {
            using (XmlReader xml = XmlReader.Create(new StringReader(view.CubeLayout)))
                designer.PerspectiveLoad(xml, measureName);
        }

        /// <summary>
        /// Also runs the dialog behind a template property's "..." button (GeneralPropertyEditor).
        /// </summary>
        void template_DocumentPropertyChanged(object sender, string propertyName)
        {
            switch (propertyName)
            {
                case "CyraVexDataSpace":
                    ChooseCyraVexDataSpace();
                    ShowDataSpace();
                    break;
                case "HiddenMeasureSpaces":
                    ChooseHiddenMeasureSpaces();
                    ShowDataSpace();
                    break;
            }
            designer.ReadOnly = template.CubeReadOnly;
            loopBack.State = StreamState.Changed;
        }
    }
}

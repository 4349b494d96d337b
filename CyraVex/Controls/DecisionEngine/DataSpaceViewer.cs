/*
 * Shows a loaded data space in a window that hosts a CubeDesigner, with a menu that renders the
 * space as SOAP or JSON service data or as a YAML model document. The first constructor loads the
 * space from external sources and records each loading event with its time, so F12 can export a
 * timing log. The second constructor takes a space that is already loaded. Both run PrepareForm
 * and then PrepareCube, which applies the cached perspective before adding the cube and then the
 * menu. Window position and size live in static fields shared by every viewer. They are saved on
 * close and reused by the next viewer, and callers read Perspective, SetName and DocumentIdStr
 * afterwards to store user settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Controls.Cube;
using CyraVex.DataEngine;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Controls.DecisionEngine
{
    using DataSpace = CyraVex.DataEngine.DataSpace;
    public class DataSpaceViewer : Form
    {
        /// <summary>
        /// Passed to CreateYAML as the model prefix and also put in front of the document name in
        /// the YAML viewer's caption.
        /// </summary>
        private const string YAML_PREFIX_NAME = "Model";
        /// <summary>
        /// A relative name, so the log file is written to the process's current directory.
        /// </summary>
        private const string CLIPBOARD_FILE = "EDSLog.txt";
        private const char CLIPBOARD_SEPARATOR = '\t';

        /// <summary>
        /// One loading event together with its UTC time, kept for the F12 timing log.
        /// </summary>
        private class LoadResults
        {
            /// <summary>
            /// Loader process type, which OnKeyDown maps to a name: 0 is Init, up to 7 for
            /// Hierarchy.
            /// </summary>
            internal int Stage;
            internal int Element;
            internal string Description;
            internal DateTime TimeStamp;
        }

        /// <summary>
        /// The low four bits pick the formatter, and bit 4 selects output instead of input.
        /// </summary>
        [Flags]
        private enum MenuOption
        {
            // Formaters (bits 0-3)
            SoapSimple = 0,
            /// <summary>
            /// Example: Json | IsOutput is 18, and 18 &amp; FormaterMask (15) gives 2, which is
            /// Json, while 18 &amp; IsOutput gives 16, which marks output.
            /// </summary>
            SoapFull = 1,
            Json = 2,
            FormaterMask = 15,
            // Settings (bits 4-7)
            IsOutput = 16
        }

        // Window layout
        private static bool viewerIsMaximized = false;
        /// <summary>
        /// Defaults apply until a viewer first closes without being minimized. After that, every
        /// new viewer opens where the last one was.
        /// </summary>
        private static int viewerX = 100;
        private static int viewerY = 100;
        private static int viewerWidth = 1024;
        private static int viewerHeight = 768;

        private DataSpace dataSpace;
        private ExternalDataSpace eds;
        /// <summary>
        /// Filled only while the first constructor's Load runs, so it stays null for a viewer built
        /// from a DataSpace, and F12 then does nothing special.
        /// </summary>
        private List<LoadResults> loadResults;
        private string documentName;
        private string documentIdStr;
        private string setName;
        private string perspective;

        /// <summary>
        /// The handler is attached only around Load, so only events raised during construction go
        /// into the timing log.
        /// </summary>
        public DataSpaceViewer(ExternalDataSpace primary, ExternalDataSpace complementary, string title, string documentName, string documentIdStr, string setName)
        {
            eds = primary;
            this.documentName = documentName;

            DataSpaceLoader loader = new DataSpaceLoader();
            loader.DataSpaceLoading += Loader_DataSpaceLoading;

            // This local hides the field; PrepareCube stores the loaded value in the field.
            DataSpace dataSpace = loader.Load(primary, complementary);

            loader.DataSpaceLoading -= Loader_DataSpaceLoading;

            PrepareForm(title, documentIdStr, setName);
            PrepareCube(dataSpace);
        }

        /// <summary>
        /// eds and documentName stay null here, so ReadHierarchy returns an empty map and the YAML
        /// item is not added.
        /// </summary>
        public DataSpaceViewer(DataSpace dataSpace, string title, string documentIdStr, string setName)
        {
            PrepareForm(title, documentIdStr, setName);
            PrepareCube(dataSpace);
        }

        /// <summary>
        /// Must run before PrepareCube, because it sets the perspective string that PrepareCube
        /// loads.
        /// </summary>
        private void PrepareForm(string title, string documentIdStr, string setName)
        {
            // Manual start position is needed for the SetBounds location to take effect.
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;

            Text = title;
            SetBounds(viewerX, viewerY, viewerWidth, viewerHeight);
            if (viewerIsMaximized)
                WindowState = FormWindowState.Maximized;

            // Without a document id nothing is stored per user: setName is cleared, SetName
            // returns null, and the setName argument itself is used as the perspective text.
            this.documentIdStr = documentIdStr;
            // Set summary and detail set names are needed for saving user settings.
            this.setName = String.IsNullOrEmpty(documentIdStr) ? String.Empty : setName;
            // Use cached perspective from user settings (if allowed)
            this.perspective = String.IsNullOrEmpty(documentIdStr) ? setName : UserSettingsHelper.Get(documentIdStr, UserSettingsHelper.UserSettingsType.CubeView, setName);
        }

        private void PrepareCube(DataSpace dataSpace)
        {
            // Cube
            this.dataSpace = dataSpace;
            // Tabs measure selector, filling the whole client area.
            CubeDesigner cube = new CubeDesigner();

            cube.MeasureSelector = CubeDesigner.MeasureSelectorEnum.Tabs;
            cube.Dock = DockStyle.Fill;
            cube.SetDataSpace(dataSpace);

            // Perspective
            if (perspective != null)
            {
                // The perspective is XML text, read through a reader over the string.
                XmlTextReader xr = new XmlTextReader(new StringReader(perspective));
                cube.PerspectiveLoad(xr);
                xr.Close();
            }

            // The cube must be added first: Perspective and Recalculate read it from Controls[0].
            Controls.Add(cube);

            // Menu
            MenuStrip menu = new MenuStrip();
            // The menu is added after the cube, so the cube stays at index 0 in Controls.
            CreateMenu(menu);
            Controls.Add(menu);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                // Left is saved even when maximized, while Top and size are saved only for a
                // normal window.
                viewerX = Left;
                // When the window is maximized only X is saved, so the normal size it last had is
                // kept for later viewers.
                if((viewerIsMaximized = WindowState == FormWindowState.Maximized) == false)
                {                   
                    viewerY = Top;
                    viewerWidth = Width;
                    viewerHeight = Height;
                }
            }
            // Drops the references so the data space is not held by a closed form. Menu clicks
            // check for a null dataSpace.
            dataSpace = null;
            eds = null;
        }

        /// <summary>
        /// Returning 0 never asks the loader to stop.
        /// </summary>
        int Loader_DataSpaceLoading(object sender, int procesType, int id, string description)
        {
            // Created on the first event, so loadResults stays null if the loader never raises
            // one.
            if (loadResults == null)
                loadResults = new List<LoadResults>();

            loadResults.Add(new LoadResults()
            {
                Stage = procesType,
                Element = id,
                Description = description,
                TimeStamp = DateTime.UtcNow
            });

            return 0;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only F12 with a recorded log is handled here. Every other key, and F12 with no log,
            // goes to the base class.
            if (e.KeyCode == Keys.F12 && loadResults != null)
            {
                StringBuilder sb = new StringBuilder();
                // Tab-separated columns with a header row, so the text pastes straight into
                // spreadsheet columns.
                sb.Append("Time").Append(CLIPBOARD_SEPARATOR).
                    Append("Duration").Append(CLIPBOARD_SEPARATOR).
                    Append("Process").Append(CLIPBOARD_SEPARATOR).
                    Append("Description").AppendLine();

                // Each row's duration runs up to the next event, so the last event is not written.
                for (int i=0; i < loadResults.Count - 1; i++)
                {
                    var element = loadResults[i];
                    var next = loadResults[i + 1];

                    // Example: events at 10:00:00.000 and 10:00:00.250 give the first row a
                    // duration of 250 ms.
                    sb.Append(element.TimeStamp).Append(CLIPBOARD_SEPARATOR).
                        Append(next.TimeStamp.Subtract(element.TimeStamp).TotalMilliseconds).Append(CLIPBOARD_SEPARATOR);

                    // A stage outside 0 to 7 leaves the Process column empty.
                    string stageName = string.Empty;
                    switch (element.Stage)
                    {
                        case 0:
                            stageName = "Init";
                            break;
                        case 1:
                            stageName = "Schema";
                            break;
                        case 2:
                            stageName = "Measure";
                            break;
                        case 3:
                            stageName = "Dimension";
                            break;
                        case 4:
                            stageName = "SpaceConnection";
                            break;
                        case 5:
                            stageName = "Calculation";
                            break;
                        case 6:
                            stageName = "DimensionConvert";
                            break;
                        case 7:
                            stageName = "Hierarchy";
                            break;
                    }
                    sb.Append(stageName).Append(CLIPBOARD_SEPARATOR).
                        Append(element.Description).AppendLine();
                }
                // If the file cannot be written or opened, the log goes to the clipboard instead.
                try {
                    File.WriteAllText(CLIPBOARD_FILE, sb.ToString());
                    System.Diagnostics.Process.Start(CLIPBOARD_FILE);
                }
                catch
                {
                    Clipboard.SetText(sb.ToString());
                    MessageBox.Show("Log has been copied to clipboard.");
                }
            }
            else
                base.OnKeyDown(e);
        }

        /// <summary>
        /// Builds a main menu with Input and Output submenus of three formats each, an anonymize
        /// check item and an optional YAML item. Each format item's Tag carries its MenuOption, and
        /// Data_DropDownItemClicked depends on this three-level nesting to build its title.
        /// </summary>
        protected virtual void CreateMenu(MenuStrip menu)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            ToolStripMenuItem main = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(assembly, "xmlMain"));
            menu.Items.Add(main);

            ToolStripMenuItem head = new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlInput"));
            head.DropDownItems.Add(new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlSOAPSimple")) { Tag = MenuOption.SoapSimple });
            head.DropDownItems.Add(new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlSOAPFull")) { Tag = MenuOption.SoapFull });
            head.DropDownItems.Add(new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlJSON")) { Tag = MenuOption.Json });
            // Both submenus share one handler, and the Tag tells input from output and picks the
            // format.
            head.DropDownItemClicked += Data_DropDownItemClicked;
            main.DropDownItems.Add(head);

            head = new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlOutput"));
            // Tag IsOutput alone means SoapSimple for output, because SoapSimple is 0.
            head.DropDownItems.Add(new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlSOAPSimple")) { Tag = MenuOption.IsOutput });
            head.DropDownItems.Add(new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlSOAPFull")) { Tag = MenuOption.SoapFull | MenuOption.IsOutput });
            head.DropDownItems.Add(new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlJSON")) { Tag = MenuOption.Json | MenuOption.IsOutput });
            head.DropDownItemClicked += Data_DropDownItemClicked;
            main.DropDownItems.Add(head);

            main.DropDownItems.Add(new ToolStripSeparator());
            // The only item with CheckOnClick; Data_DropDownItemClicked finds the anonymize state
            // by looking for it.
            main.DropDownItems.Add(new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "xmlAnonymize")) {CheckOnClick = true, Checked = false});

            // YAML needs the external source, a document name and an id, so the viewer built from
            // a DataSpace alone does not offer it.
            if (eds != null && !String.IsNullOrEmpty(documentName) && !String.IsNullOrEmpty(documentIdStr))
            {
                main.DropDownItems.Add(new ToolStripSeparator());
                head = new ToolStripMenuItem(Resources.Text.GetLocal(assembly, "yamlGenerator"));
                head.Click += YAML_Generator_Click;
                main.DropDownItems.Add(head);
            }
        }

        /// <summary>
        /// Builds a model document from the document name, the loaded space and a hierarchy made
        /// from the external source, renders it as YAML and shows it in an expression viewer.
        /// </summary>
        private void YAML_Generator_Click(object sender, System.EventArgs e)
        {
            global::DecisionEngine.ModelDocument x = new global::DecisionEngine.ModelDocument(documentName, dataSpace, global::DecisionEngine.ModelHierarchyHelper.CreateHierarchy(eds));
            string yaml = x.CreateYAML(YAML_PREFIX_NAME, "(unknown)");

            DocumentExpressionViewer viewer = new DocumentExpressionViewer(DocumentExpressionViewer.DocumentType.Yaml);
            viewer.Show("OAS3.0 / YAML", YAML_PREFIX_NAME + documentName, yaml);
            viewer.Dispose();
        }

        private void Data_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items without a Tag are ignored, and so is every click once the form has closed and
            // dataSpace is null.
            if (e.ClickedItem.Tag != null && dataSpace != null)
            {
                MenuOption option = (MenuOption)e.ClickedItem.Tag;
                BaseFormatter formater = null;
                // Only the low four bits pick the formatter. The IsOutput bit is tested separately
                // below.
                switch (option & MenuOption.FormaterMask)
                {
                    case MenuOption.SoapSimple:
                        formater = new SOAPSimpleFormatter();
                        break;
                    case MenuOption.SoapFull:
                        formater = new SOAPFullFormatter();
                        break;
                    case MenuOption.Json:
                        formater = new JSONFormater();
                        break;
                }

                // The sender is the submenu, so its parent strip holds the sibling items,
                // including the anonymize check item.
                var rootMenuItems = (sender as ToolStripMenuItem).GetCurrentParent().Items;

                // False when no check item is found. If more than one had CheckOnClick, the last
                // one would decide.
                bool anonymize = false;
                foreach (ToolStripItem rootItem in rootMenuItems)
                {
                    ToolStripMenuItem menuItem = rootItem as ToolStripMenuItem;
                    if (menuItem != null && menuItem.CheckOnClick)
                        anonymize = menuItem.Checked;
                }

                // Builds a title of the form main menu - input/output - format, by walking up from
                // the clicked item.
                string expressionName = this.GetParent(e.ClickedItem, 2).Text + " - "  + this.GetParent(e.ClickedItem, 1).Text + " - " + this.GetParent(e.ClickedItem, 0).Text;

                // Output options pass 16 and input options pass 4 to Generate. ReadHierarchy gets
                // 16 or 0, so it reads HierarchyOut for output and HierarchyIn for input.
                ServiceDataGenerator generator = new ServiceDataGenerator(formater, 4);
                string expression = generator.Generate(dataSpace,
                       (option & MenuOption.IsOutput) > 0 ? 16 : 4,
                       ReadHierarchy((int)option & (int)MenuOption.IsOutput),
                       anonymize);

                // Json is 2, so this bit test is true only for the JSON options.
                DocumentExpressionViewer viewer = new DocumentExpressionViewer((option & MenuOption.Json) > 0 ? DocumentExpressionViewer.DocumentType.Json : DocumentExpressionViewer.DocumentType.Xml);
                viewer.Show(expressionName, documentName, expression);
                viewer.Dispose();
            }
        }

        /// <summary>
        /// Follows OwnerItem depth times: depth 0 returns the item, 1 its submenu, and 2 the main
        /// menu item, as used for the title.
        /// </summary>
        private ToolStripItem GetParent(ToolStripItem item, int depth)
        {
            for (int i=0; i < depth; i++)
            {
                item = item.OwnerItem;
            }
            return item;
        }

        /// <summary>
        /// Maps each space name to the name of its input or output hierarchy space. Two spaces with
        /// the same name would make Add throw.
        /// </summary>
        private Dictionary<string, string> ReadHierarchy(int settings)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (eds != null)
            {
                // With no external source, as in the DataSpace-only viewer, the map stays empty.
                foreach (ExternalMeasureSpace space in eds.Spaces)
                {
                    // A hierarchy id of 0 or less means the space has no hierarchy; spaces whose
                    // id cannot be found are skipped.
                    int hierarchyID = settings > 0 ? space.HierarchyOut : space.HierarchyIn;
                    if (hierarchyID > 0)
                    {
                        ExternalMeasureSpace hierarchy = eds.Find(hierarchyID) as ExternalMeasureSpace;
                        if (hierarchy != null)
                            dictionary.Add(space.Name, hierarchy.Name);
                    }
                }
            }
            return dictionary;
        }

        public DataSpace DataSpace { get { return dataSpace;} }

        public string DocumentIdStr
        {
            get { return documentIdStr; }
        }

        public string SetName
        {
            // Null when there is no document id, matching PrepareForm, which stores no set name
            // then.
            get { return String.IsNullOrEmpty(documentIdStr) ? null : setName; }
        }

        /// <summary>
        /// Saves the cube's current layout to an XML string. fullData is passed for both save
        /// flags, and the result is null when the cube is missing.
        /// </summary>
        public string Perspective(bool fullData, bool compareInitial)
        {
            string perspective = null;
            // Depends on the cube being the first control added in PrepareCube.
            CubeDesigner cube = this.Controls[0] as CubeDesigner;
            if (cube != null)
            {
                StringWriter sw = new StringWriter();
                XmlTextWriter xw = new XmlTextWriter(sw);
                cube.PerspectiveSave(xw, null, fullData, fullData);
                xw.Close();

                perspective = sw.ToString();
                // Returns null when the layout still matches the one loaded, so callers can skip
                // saving it.
                if (compareInitial && perspective == this.perspective)
                    perspective = null;
            }

            return perspective;
        }

        /// <summary>
        /// Asks the cube to refresh from its current data space. It does nothing if Controls[0] is
        /// not a CubeDesigner.
        /// </summary>
        public void Recalculate()
        {
            CubeDesigner cube = this.Controls[0] as CubeDesigner;
            if (cube != null)
                cube.UpdateDataspace();
        }
    }
}

/*
 * Exercises the CyraVex.Types.Design type converters and UI type editors the way a property grid
 * would: each test builds a data space, variable or document, wraps it in a GridContext and calls
 * ConvertTo, ConvertFrom, GetProperties, GetEditStyle or EditValue directly. Editors that open
 * modal dialogs are driven by WhenShown, which must be registered before the call that shows the
 * dialog and then fills or closes it from the Application.Idle loop. Private fields and methods of
 * dialogs and tool strip items are reached through reflection. Several tests share the static
 * CyraVex.Designer.PlugIn.Context.Client, which the repository test sets and then resets to null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CyraVex.Client.Manager;
using CyraVex.Controls.Structure;
using CyraVex.Data.Context.Selection;
using CyraVex.Document.Template.DataSpace;
using CyraVex.Forms;
using CyraVex.Objects;
using CyraVex.OpenSave;
using CyraVex.Types.Data;
using CyraVex.Types.Design.Data;
using CyraVex.Types.Design.Objects;
using CyraVex.Types.Design.Variable;
using CyraVex.Types.Objects;
using CyraVex.Types.Time;
using Xunit;

namespace ReportingPlus.Tests
{
    /// <summary>CyraVex.Types.Design's converters and editors, called as the property grid calls them.</summary>
    public class TypesDesignTests
    {
        /// <summary>The grid's view of one property of one object.</summary>
        private class GridContext : ITypeDescriptorContext
        {
            /// <summary>
            /// With a null property the PropertyDescriptor is null, for converters that look only
            /// at Instance; an unknown property name also gives null, as the
            /// PropertyDescriptorCollection indexer does.
            /// </summary>
            public GridContext(object instance, string property)
            {
                Instance = instance;
                PropertyDescriptor = property == null ? null : TypeDescriptor.GetProperties(instance)[property];
            }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            /// <summary>
            /// No container and no services, since GetService always returns null, and changes are
            /// always allowed, so editors and converters see only Instance and PropertyDescriptor.
            /// </summary>
            public IContainer Container { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return null; }
        }

        private class DocumentHolder
        {
            public CyraVexDocument Document { get; set; }
        }

        /// <summary>
        /// Yields every descendant depth first, each parent before its children, without control
        /// itself; tests rely on this order when they pick spinners and check boxes by index.
        /// </summary>
        private static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        /// <summary>Runs action on the first open form of type T once it shows (inside a modal ShowDialog).</summary>
        private static void WhenShown<T>(Action<T> action) where T : Form
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                // Idle fires repeatedly while ShowDialog's loop runs, so the handler waits until a
                // T is open and visible; with T as Form it takes whichever open form comes first.
                if (form == null || !form.Visible)
                    return;
                // Unsubscribing before the action keeps it to one run, even though further Idle
                // events follow once the action closes the dialog.
                Application.Idle -= idle;
                action(form);
            };
            // Only hooks the event, so callers register it before the editor call that shows the
            // dialog, since that call blocks until the dialog closes.
            Application.Idle += idle;
        }

        /// <summary>
        /// A data space with id 1 and parent 0 whose data are the bytes of a saved empty
        /// DataSpaceTemplate; callers differ only in type.
        /// </summary>
        private static CyraVexDataSpace Space(int type)
        {
            MemoryStream stream = new MemoryStream();
            new DataSpaceTemplate().Save(stream, null);
            return new CyraVexDataSpace(1, 0, "DS1", type, "Sales", stream.ToArray());
        }

        [Fact]
        public void ASpacesSelectionShowsAsSelectedAndItsPartsGetTheSpacesEditors()
        {
            CyraVexDataSpace space = Space((int)CyraVexDocument.DocumentType.DataSpace);
            DataSelection selection = new DataSelection(new TimeSelection(), null, new VersionSelection());
            selection.Time.Dimensions.Add(new TimeSelection.DimensionSelection("Time"));
            DataSelectionConverter converter = new DataSelectionConverter();
            GridContext context = new GridContext(space, null);

            // A selection with a time dimension shows as Selected, a fresh DataSelection as
            // Default.
            Assert.Equal("Selected", converter.ConvertTo(context, null, selection, typeof(string)));
            Assert.Equal("Default", converter.ConvertTo(context, null, new DataSelection(), typeof(string)));
            // Expanding the selection gives its Time and Version parts, each with its own editor,
            // and the Time part shows the same Selected text.
            PropertyDescriptorCollection parts = converter.GetProperties(context, selection, null);
            Assert.IsType<TimeSelectionEditor>(parts["Time"].GetEditor(typeof(UITypeEditor)));
            Assert.Equal("Selected", parts["Time"].Converter.ConvertTo(context, null, selection.Time, typeof(string)));
            Assert.IsType<VersionSelectionEditor>(parts["Version"].GetEditor(typeof(UITypeEditor)));
        }

        [Fact]
        public void TheSpacesSelectionIsEditedWithTheSpacesTimeDimensionsAndSetAsItsDefault()
        {
            DataSpaceTemplate template = new DataSpaceTemplate();
            MeasureSpaceDef sales = template.AddMeasureSpace("Sales");
            // Relates the Sales measure space to the date dimension and to a Region dimension.
            template.AddMeasureSpaceDimensionRelation(sales, template.AddNewDimension(DataSpaceTemplate.NAME_DATE_DIMENSION, null, "Date"), true);
            template.AddMeasureSpaceDimensionRelation(sales, template.AddNewDimension("Region", "Region", "Region"), true);
            MemoryStream stream = new MemoryStream();
            template.Save(stream, null);
            CyraVexDataSpace space = new CyraVexDataSpace(1, 0, "DS1", (int)CyraVexDocument.DocumentType.DataSpace, "Sales", stream.ToArray());
            GridContext context = new GridContext(space, "Selection");
            object[] listed = null;
            int groups = 0;
            WhenShown<ContextSelectionDialog>(dialog =>
            {
                // The dialog keeps its lists in private fields, read here by reflection before OK
                // closes it.
                Func<string, ListBox> list = name => (ListBox)typeof(ContextSelectionDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                listed = list("timeDimensions").Items.Cast<object>().ToArray();
                groups = list("objectGroups").Items.Count;
                ((Button)dialog.AcceptButton).PerformClick();
            });

            // Writes the edited value back through the descriptor, as the grid does after an
            // editor returns.
            context.PropertyDescriptor.SetValue(space, new DataSelectionEditor().EditValue(context, null, space.Selection));

            // Only the default time name is listed, and one object group; after OK the selection
            // holds one time on it and no object dimensions.
            Assert.Equal(new object[] { DataSpaceTemplate.NAME_DEFAULT_TIME }, listed);
            Assert.Equal(1, groups);
            Assert.Single(space.Selection.Time.Dimensions[DataSpaceTemplate.NAME_DEFAULT_TIME].Times);
            Assert.Empty(space.Selection.Object.Dimensions);
        }

        [Fact]
        public void AFirstDocumentSelectionIsAddedToAWizardMadeSpace()
        {
            // The type is DataSpaceTemplate, as for a wizard-made space, and the space starts
            // without selections.
            CyraVexDataSpace space = Space((int)CyraVexDocument.DocumentType.DataSpaceTemplate);
            using (ToolStripDataSelectionsItem strip = new ToolStripDataSelectionsItem { Mode = ToolStripDataSelectionsItem.ModeType.Designer, Document = space })
            {
                // Clicking the private content menu item opens the selection dialog, which this
                // hook accepts; the strip is disposed before the count is checked.
                WhenShown<ContextSelectionDialog>(dialog => ((Button)dialog.AcceptButton).PerformClick());

                ((ToolStripMenuItem)typeof(ToolStripDataSelectionsItem).GetField("content", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(strip)).PerformClick();
            }

            Assert.Single(space.Selections);
        }

        [Fact]
        public void APreviewSpacesSelectionDoesNotExpand()
        {
            CyraVexDataSpace preview = Space((int)CyraVexDocument.DocumentType.Preview);

            // A Preview space's selection gets no expandable parts in the grid.
            Assert.False(new DataSelectionConverter().GetPropertiesSupported(new GridContext(preview, null)));
        }

        [Fact]
        public void TheVersionEditorReturnsTheVersionsOfTheSpacesSelectionAfterOk()
        {
            CyraVexDataSpace space = Space((int)CyraVexDocument.DocumentType.DataSpace);
            // DefaultIndex 0 makes the added selection the space's Selection, whose Version part
            // is read below.
            space.Selections = new DataSelections { DefaultIndex = 0 };
            space.Selections.Add(new DataSelection(null, null, new VersionSelection()));
            space.Selections[0].Version.Versions.Add(new VersionSelection.DataSelection("Actual", "V1"));
            GridContext context = new GridContext(space, null);
            PropertyDescriptorCollection parts = new DataSelectionConverter().GetProperties(context, space.Selection, null);
            // The version dialog is matched as any Form and accepted unchanged.
            WhenShown<Form>(dialog => ((Button)dialog.AcceptButton).PerformClick());

            // The value passed in is null, so the V1 version returned comes from the space's
            // selection through the context.
            VersionSelection edited = (VersionSelection)((UITypeEditor)parts["Version"].GetEditor(typeof(UITypeEditor))).EditValue(context, null, null);

            Assert.Equal("V1", Assert.Single(edited.Versions).IdStr);
        }

        [Fact]
        public void AVariablesDateRangeIsEditedInTheDialogAndShownAtItsGranularity()
        {
            // A variable read from a minimal XML element; its granularity decides which fields the
            // dialog shows and how the range prints.
            VariableDescriptorDesigner variable = new VariableDescriptorDesigner(XmlReader.Create(new StringReader("<Variable Id=\"Sales\" Field=\"Value\"/>")));
            variable.Granularity = Granularity.Monthly;
            GridContext context = new GridContext(variable, "DateDescription");
            WhenShown<DateRangeEditorDialog>(dialog =>
            {
                // At monthly granularity the third spinner is hidden.
                NumericUpDown[] values = All(dialog).OfType<NumericUpDown>().ToArray();
                Assert.False(values[2].Visible);
                values[1].Value = -1;
                values[4].Value = 3;
                All(dialog).OfType<CheckBox>().ElementAt(4).Checked = true;
                ((Button)dialog.AcceptButton).PerformClick();
            });

            variable.DateDescription = (DateRangeDescriptor)((UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor))).EditValue(context, null, variable.DateDescription);

            // The -1 from the second spinner appears as the start's month and the 3 from the fifth
            // as the end's month, the only value printed without brackets, with the fifth check
            // box the only one ticked.
            Assert.Equal("(Y=[0]; M=[-1]; D=[0])-(Y=[0]; M=3; D=[0])", context.PropertyDescriptor.Converter.ConvertTo(context, null, variable.DateDescription, typeof(string)));
            variable.Granularity = Granularity.Yearly;
            // At yearly granularity the same range converts to empty text.
            Assert.Equal("", context.PropertyDescriptor.Converter.ConvertTo(context, null, variable.DateDescription, typeof(string)));
        }

        [Fact]
        public void ADocumentShowsAsItsNameAndEmptyTextClearsIt()
        {
            DocumentHolder holder = new DocumentHolder { Document = new CyraVexDocument(null) { Name = "Sales" } };
            GridContext context = new GridContext(holder, "Document");
            CyraVexDocumentConverter converter = new CyraVexDocumentConverter();

            Assert.Equal("Sales", converter.ConvertTo(context, null, holder.Document, typeof(string)));
            // Empty text gives null, clearing the property, while other text gives back the
            // document already in the property, found through the context.
            Assert.Null(converter.ConvertFrom(context, null, ""));
            Assert.Same(holder.Document, converter.ConvertFrom(context, null, "Other"));
        }

        [Fact]
        public void APickedDataSpaceKeepsThePreviousSelectionsAttributes()
        {
            // A fresh repository in a temporary file with a unique name, deleted in finally.
            string file = Path.Combine(Path.GetTempPath(), "rp-design-" + Guid.NewGuid().ToString("N") + ".sdf");
            try
            {
                ClientManager.CreateRepository(file);
                ClientManager manager = new ClientManager(file);
                // Logs in with the only registration as admin with a null password; the client
                // then goes into the static plug-in context that the editors read.
                manager.TryToLogin(manager.GetRegistration().Single(), "admin", null);
                CyraVex.Designer.PlugIn.Context.Client = manager.CyraVexClient;
                CyraVexDocument home = CyraVexDocument.GetCreateHome(manager.CyraVexClient.Connection);
                // A data space document under home whose content is the bytes of an empty
                // template; Save must return 0.
                CyraVexDocument document = new CyraVexDocument(manager.CyraVexClient.Connection) { Name = "Sales", ParentId = home.Id, Type = CyraVexDocument.DocumentType.DataSpace, Content = Space(0).Data, VersionNumber = "1.0" };
                Assert.Equal(0, document.Save(false, true, true));
                // The previous value holds only the document's ids, and its selections carry just
                // the Readonly attribute.
                CyraVexDataSpace previous = new CyraVexDataSpace(document.Id, document.ParentId, null, 0, null, null);
                previous.Selections = new DataSelections { Attributes = DataSelections.Attribute.Readonly };
                // OK comes from invoking the private OnDialogOk of the single OpenSaveDialog
                // inside the shown form.
                WhenShown<Form>(dialog => typeof(OpenSaveDialog).GetMethod("OnDialogOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(All(dialog).OfType<OpenSaveDialog>().Single(), null));

                // No context or provider is given; the result must carry the document's id, type
                // and content and keep the previous selections' attributes.
                CyraVexDataSpace picked = (CyraVexDataSpace)new CyraVexDataSpaceEditor().EditValue(null, null, previous);

                Assert.Equal(document.IdStr, picked.IdStr);
                Assert.Equal((int)CyraVexDocument.DocumentType.DataSpace, picked.Type);
                Assert.Equal(document.Content, picked.Data);
                Assert.Equal(DataSelections.Attribute.Readonly, picked.Selections.Attributes);
            }
            finally
            {
                // Reset so other tests, which expect no connection, do not see this client.
                CyraVex.Designer.PlugIn.Context.Client = null;
                File.Delete(file);
            }
        }

        [Fact]
        public void TheRepositoryEditorsAreOffWithoutAConnection()
        {
            // Set explicitly because the context is static and shared between tests.
            CyraVex.Designer.PlugIn.Context.Client = null;

            // Without a client all three repository editors report no edit style, so the grid
            // offers no button.
            Assert.Equal(UITypeEditorEditStyle.None, new CyraVexDataSpaceEditor().GetEditStyle(null));
            Assert.Equal(UITypeEditorEditStyle.None, new CyraVexDocumentEditor().GetEditStyle(null));
            Assert.Equal(UITypeEditorEditStyle.None, new DataSelectionEditor().GetEditStyle(null));
        }

        [Fact]
        public void TheSelectionOfSeveralSelectedSpacesKeepsItsValue()
        {
            DataSelection selection = new DataSelection();
            // Instance is an array of two spaces, as the grid gives when several objects are
            // selected.
            GridContext context = new GridContext(new object[] { Space((int)CyraVexDocument.DocumentType.DataSpace), Space((int)CyraVexDocument.DocumentType.DataSpace) }, null);

            // No dialog hook is registered, so the editor must return the given selection without
            // showing a dialog.
            Assert.Same(selection, new DataSelectionEditor().EditValue(context, null, selection));
        }

        [Fact]
        public void CancellingTheDateRangeOfSeveralVariablesLeavesThemAsTheyWere()
        {
            object[] variables = new object[2];
            for (int i = 0; i < variables.Length; i++)
                variables[i] = new VariableDescriptorDesigner(XmlReader.Create(new StringReader("<Variable Id=\"Sales\" Field=\"Value\"/>"))) { Granularity = Granularity.Monthly };
            // Setting the second variable's start year to -1 makes the two ranges differ.
            DateRangeDescriptor second = ((VariableDescriptorDesigner)variables[1]).DateDescription;
            second.Start.YearDescriptor = -1;
            UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetProperties(variables[0])["DateDescription"].GetEditor(typeof(UITypeEditor));
            WhenShown<DateRangeEditorDialog>(dialog => ((Button)dialog.CancelButton).PerformClick());

            // The grid gives null as the value of ranges that differ.
            Assert.Null(editor.EditValue(new GridContext(variables, null), null, null));
            // Cancel leaves the second variable holding the very same range object.
            Assert.Same(second, ((VariableDescriptorDesigner)variables[1]).DateDescription);
        }
    }
}

using System.IO;
using CyraVex.DataEngine;
using CyraVex.Designer.RDLReport;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Objects;
using DataSet = CyraVex.Document.Template.RDLReport.DataSet;
using CyraVex.Objects;
using Xunit;

namespace ReportingPlus.Tests
{
    public class RDLDesignerTests
    {
        [Fact]
        public void SavedReportOpensAgainWithItsItems()
        {
            // The constructor gets null here, and the version is then set by hand so the reopened
            // layout can be checked for it.
            ReportDocumentLayout layout = new ReportDocumentLayout(null);
            layout.Version = RDLVersion.Version.RDL2008;
            // CreateUniqueElementName adds a numeric suffix to the base name. The first call for
            // each base name is expected to give 1, which yields Textbox1, Line1, Rectangle1 and
            // Image1.
            layout.Report.Body.ReportItems.Add(new Textbox(layout.CreateUniqueElementName("Textbox"), "Sales"));
            layout.Report.Body.ReportItems.Add(new Line(layout.CreateUniqueElementName("Line")));
            layout.Report.Body.ReportItems.Add(new Rectangle(layout.CreateUniqueElementName("Rectangle")));
            layout.Report.Body.ReportItems.Add(new Image(layout.CreateUniqueElementName("Image")));
            // The null is cast to the connection type so the compiler picks the constructor
            // overload that takes a connection.
            CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null);

            // Save writes the layout into document.Content. Both readers below start from that
            // content, so names, order and version must survive both the designer's path and the
            // model's LoadFromStream path.
            layout.Save(document);
            ReportDocumentLayout opened = new ReportDocumentLayout(document, null);
            Report rdl = Report.LoadFromStream(new MemoryStream(document.Content));

            string[] names = { "Textbox1", "Line1", "Rectangle1", "Image1" };
            // Assert.Equal compares the arrays element by element, so item order matters as well
            // as the names.
            Assert.Equal(names, opened.Report.Body.ReportItems.ConvertAll(i => i.Name).ToArray());
            Assert.Equal(names, rdl.Body.ReportItems.ConvertAll(i => i.Name).ToArray());
            Assert.Equal(RDLVersion.Version.RDL2008, opened.Version);
        }

        [Fact]
        public void ExpressionTextsAndValuesConvertBothWays()
        {
            ReportDocumentLayout layout = new ReportDocumentLayout(null);
            // The data set's name is Orders and its text is Orders of 2020. Expressions refer to
            // it by text in braces and by name in quotes.
            DataSet orders = new DataSet("Orders", "Orders of 2020", "CyraVexDataSource", "Orders");
            // Both maps are filled, one for each direction of conversion checked below.
            orders.Text2Name.Add("Amount in EUR", "Amount");
            orders.Name2Text.Add("Amount", "Amount in EUR");
            layout.Report.DataSets.Add(orders);

            // The first argument names the current data set by its text. [Amount in EUR] becomes
            // Fields!Amount.Value, and {Orders of 2020} becomes the quoted data set name "Orders".
            string value = layout.ConvertTexts2Values("Orders of 2020", "=Sum([Amount in EUR]) + Sum([Amount in EUR], {Orders of 2020})");

            Assert.Equal("=Sum(Fields!Amount.Value) + Sum(Fields!Amount.Value, \"Orders\")", value);
            // Feeding the converted value back must give the original text exactly, braces and
            // brackets included.
            Assert.Equal("=Sum([Amount in EUR]) + Sum([Amount in EUR], {Orders of 2020})", layout.ConvertValues2Texts("Orders of 2020", value));
        }

        [Fact]
        public void CustomFormatEndingLikeAListedFormatIsKept()
        {
            // "dd" ends the listed yyyy-MM-dd and "ss" ends HH:mm:ss; neither is a listed format.
            using (FormatProperties day = new FormatProperties("en-US", "dd"))
            using (FormatProperties seconds = new FormatProperties("en-US", "ss"))
            {
                // Each format must come back as given, not be replaced by the listed format it
                // ends like.
                Assert.Equal("dd", day.Format);
                Assert.Equal("ss", seconds.Format);
            }
        }

        [Fact]
        public void BorderColourDropDownClosedWithoutAPickKeepsTheSideColours()
        {
            Textbox textbox = new Textbox("Textbox1", "Sales");
            // Black is the default for every side and red overrides only the left side. The test
            // checks that this override survives.
            textbox.Style.BorderColor.Default = new ReportColor(System.Drawing.Color.Black);
            textbox.Style.BorderColor.Left = new ReportColor(System.Drawing.Color.Red);
            // Border wraps the text box so that its style can be edited as grid properties.
            CyraVex.Designer.RDLReport.Types.Border border = new CyraVex.Designer.RDLReport.Types.Border(textbox);

            // The editor is fetched through TypeDescriptor, the same way a property grid finds it,
            // instead of being constructed directly.
            System.Drawing.Design.UITypeEditor editor = (System.Drawing.Design.UITypeEditor)System.ComponentModel.TypeDescriptor.GetProperties(border)["BorderColor"].GetEditor(typeof(System.Drawing.Design.UITypeEditor));

            // One ClosedDropDown serves as both context and service provider. Its DropDownControl
            // returns at once, so the editor sees a drop-down that closed with no pick.
            editor.EditValue(new ClosedDropDown(border), new ClosedDropDown(border), border.BorderColor);

            // Colours are compared by ARGB because Color equality also compares names, so a named
            // and an unnamed red would differ.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), textbox.Style.BorderColor.Left.Color.ToArgb());
        }

        [Fact]
        public void BorderColourSetOnAnItemWithoutStyleGivesItOne()
        {
            Textbox textbox = new Textbox("Textbox1", "Sales");
            // With Style cleared, Border has to create a style when a colour is set.
            textbox.Style = null;
            CyraVex.Designer.RDLReport.Types.Border border = new CyraVex.Designer.RDLReport.Types.Border(textbox);

            border.BorderColor.Left = new ReportColor(System.Drawing.Color.Red);

            // Reading textbox.Style here would throw a NullReferenceException if setting the
            // colour had not given the text box a style.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), textbox.Style.BorderColor.Left.Color.ToArgb());
        }

        /// <summary>
        /// A grid whose drop-down closes at once, as when the user clicks elsewhere.
        /// </summary>
        class ClosedDropDown : System.ComponentModel.ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            /// <summary>
            /// Instance is the object whose property is being edited: the Border in these tests.
            /// </summary>
            public ClosedDropDown(object instance) { Instance = instance; }
            public object Instance { get; private set; }
            /// <summary>
            /// No container and no property descriptor are supplied; both return null.
            /// </summary>
            public System.ComponentModel.IContainer Container { get { return null; } }
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
            /// <summary>
            /// Returning true lets any pending change go ahead.
            /// </summary>
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            /// <summary>
            /// Only IWindowsFormsEditorService is offered, and it is this object. Any other service
            /// request gets null.
            /// </summary>
            public object GetService(System.Type serviceType) { return serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            /// <summary>
            /// Returns without showing the control. To the editor, this looks like a drop-down that
            /// was closed at once.
            /// </summary>
            public void DropDownControl(System.Windows.Forms.Control control) { }
            /// <summary>
            /// Any dialog counts as cancelled.
            /// </summary>
            public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog) { return System.Windows.Forms.DialogResult.Cancel; }
        }

        [Fact]
        public void DataSetsComeFromTheMeasuresOfTheDataSpace()
        {
            DataSpace dataSpace = new DataSpace();
            // The measure's Text, Sales, is expected to become the data set's text. The column's
            // CoreText, Amount, is the name used in brackets.
            MeasureSpace measure = new MeasureSpace(16) { Name = "M1", Text = "Sales" };
            dataSpace.AddMeasure(measure);
            dataSpace.AddColumn(measure, new ColumnBase(ColumnBase.ColumnType.type_Double) { Name = "C1", CoreText = "Amount" });
            MemoryStream content = new MemoryStream();
            System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(content);
            // XmlWriter buffers its output, so Flush is needed before content.ToArray holds the
            // whole scheme.
            dataSpace.SaveScheme(writer);
            writer.Flush();
            ReportDocumentLayout layout = new ReportDocumentLayout(null);

            // Setting DataSpace makes the layout build its data sets from the scheme bytes.
            // Exactly one is expected, for the single measure M1.
            layout.DataSpace = new CyraVexDataSpace(1, 0, "ds-1", (int)CyraVexDocument.DocumentType.DataSpaceTemplate, "Sales", content.ToArray());

            DataSet set = Assert.Single(layout.Report.DataSets);
            Assert.Equal("Sales", set.Text);
            // [Amount] resolves to the column's name C1, not to its text.
            Assert.Equal("=Sum(Fields!C1.Value)", layout.ConvertTexts2Values("Sales", "=Sum([Amount])"));
        }
    }
}

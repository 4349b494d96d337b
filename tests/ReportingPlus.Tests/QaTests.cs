/*
 * Regression checks on the report designer. Closing a layout must dispose its private font-name
 * combo. A document whose content cannot be parsed must fail to open without leaving a tab. The
 * report embedded in the designer assembly's resources for the diff viewer must open as a report
 * layout.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Designer.RDLReport;
using CyraVex.Objects;
using ReportingPlus.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class QaTests
    {
        [Fact]
        public void ClosingAReportDisposesItsFontCombos()
        {
            ReportLayout layout = new ReportLayout();
            // cbFontName is private; the reference is taken before Close so that its disposal can
            // be checked afterwards.
            ToolStripComboBox combo = (ToolStripComboBox)typeof(ReportLayout).GetField("cbFontName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layout);
            layout.Close();
            Assert.True(combo.IsDisposed);
        }

        [Fact]
        public void AReportThatFailsToOpenLeavesNoTab()
        {
            using (Designer designer = new Designer(new string[0]))
            {
                // Three arbitrary bytes are not a loadable report. OpenLayout may throw any
                // exception type, but afterwards there must be no active site.
                CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null) { Name = Path.Combine(Path.GetTempPath(), "broken.i3rdl"), Type = CyraVexDocument.DocumentType.RDLReportTemplate, Content = new byte[] { 1, 2, 3 } };
                Assert.ThrowsAny<Exception>(() => designer.OpenLayout(document));
                Assert.Null(designer.ActiveSite);
            }
        }

        [Fact]
        public void TheDiffViewersReportOpensInTheDesigner()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".i3rdl");
            // GetManifestResourceStream returns null if the name does not match exactly, and
            // CopyTo would then throw.
            using (Stream resource = typeof(Designer).Assembly.GetManifestResourceStream("CyraVex.Document.DiffViewer.Files.RaportRoznic.i3rdl"))
            using (FileStream stream = File.Create(file))
                resource.CopyTo(stream);
            using (Designer designer = new Designer(new string[0]))
            {
                designer.OpenFile(file);
                Assert.IsType<ReportLayout>(designer.ActiveSite.Layout);
            }
            File.Delete(file);
        }
    }
}

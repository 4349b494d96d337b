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
            ToolStripComboBox combo = (ToolStripComboBox)typeof(ReportLayout).GetField("cbFontName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layout);
            layout.Close();
            Assert.True(combo.IsDisposed);
        }

        [Fact]
        public void AReportThatFailsToOpenLeavesNoTab()
        {
            using (Designer designer = new Designer(new string[0]))
            {
                CyraVexDocument document = new CyraVexDocument((CyraVex.Client.CyraVexConnection)null) { Name = Path.Combine(Path.GetTempPath(), "broken.i3rdl"), Type = CyraVexDocument.DocumentType.RDLReportTemplate, Content = new byte[] { 1, 2, 3 } };
                Assert.ThrowsAny<Exception>(() => designer.OpenLayout(document));
                Assert.Null(designer.ActiveSite);
            }
        }
    }
}

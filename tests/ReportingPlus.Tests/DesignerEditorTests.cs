using CyraVex.Designer.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DesignerEditorTests
    {
        private static string Packed()
        {
            EditorSource source = new EditorSource();
            source.Formula = "Sales * 2";
            source.Items.Add(new EditorSource.VariableSource("Sales", EditorContext.DataType.Double));
            source.Items.Add(new EditorSource.OperatorSource("*"));
            source.Items.Add(new EditorSource.ConstantSource("2", EditorContext.DataType.Double));
            return source.ToSource();
        }

        [Fact]
        public void SourcePacksAndUnpacks()
        {
            EditorSource read = new EditorSource();

            Assert.Equal(EditorSource.FromSourceInfo.Ok, read.FromSource(Packed()));
            Assert.Equal("Sales * 2", read.Formula);
            Assert.Equal(3, read.Items.Count);
            Assert.Equal("Sales", ((EditorSource.VariableSource)read.Items[0]).Id);
            Assert.Equal(EditorContext.DataType.Double, ((EditorSource.ConstantSource)read.Items[2]).DataType);
        }

        [Fact]
        public void EditedFormulaFailsTheCrcCheck()
        {
            EditorSource read = new EditorSource();

            Assert.Equal(EditorSource.FromSourceInfo.CrcFail, read.FromSource(Packed().Replace("Sales * 2", "Sales * 3")));
            Assert.Equal(3, read.Items.Count);
        }
    }
}

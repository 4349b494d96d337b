/*
 * Tests the formula editor's data: EditorSource packs a formula text and its typed items into one
 * string with ToSource and reads them back with FromSource, which reports Ok or CrcFail, while
 * EditorContext holds the variable list and changes it with Syntax. Packed builds the sample
 * source that the round-trip and check tests read.
 */
using CyraVex.Designer.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DesignerEditorTests
    {
        /// <summary>
        /// Items follow the formula's order, variable, operator, constant, and the tests below
        /// index them by these positions.
        /// </summary>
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

            // Only the formula text is altered in the packed string; the check fails, yet all
            // three items are still read, so FromSource fills Items even when it returns CrcFail.
            Assert.Equal(EditorSource.FromSourceInfo.CrcFail, read.FromSource(Packed().Replace("Sales * 2", "Sales * 3")));
            Assert.Equal(3, read.Items.Count);
        }

        [Fact]
        public void FormulaOfSeveralLinesReadsBackWhole()
        {
            EditorSource source = new EditorSource();
            // The line break checks that the packed form keeps multi-line formula text whole.
            source.Formula = "Sales" + System.Environment.NewLine + "* 2";
            source.Items.Add(new EditorSource.VariableSource("Sales", EditorContext.DataType.Double));
            EditorSource read = new EditorSource();

            Assert.Equal(EditorSource.FromSourceInfo.Ok, read.FromSource(source.ToSource()));
            Assert.Equal(source.Formula, read.Formula);
        }

        [Fact]
        public void VariableAddedAfterARemovedDefaultIsKept()
        {
            EditorContext context = new EditorContext();
            EditorContext.VariableStatement first = new EditorContext.VariableStatement("first", "first", "First", "first", "", EditorContext.DataType.Double);
            context.Variables.AddDefault(first);

            // A removed default must not stop a later ordinary Add from being kept.
            Assert.True(context.Variables.Remove(first));
            EditorContext.VariableStatement second = new EditorContext.VariableStatement("second", "second", "Second", "second", "", EditorContext.DataType.Double);
            context.Variables.Add(second);
            Assert.True(context.Variables.Contains(second));
        }

        [Fact]
        public void SwitchingToSqlGivesTheSqlDefaultVariables()
        {
            EditorContext context = new EditorContext();
            context.Syntax = EditorContext.SyntaxType.Sql;

            // Under Sql syntax the default variables differ: VSE carries the code shown and VD is
            // not defined.
            Assert.Equal("( '' )", context.Variables.GetStatement("VSE").Code);
            Assert.Null(context.Variables.GetStatement("VD"));
        }

        [Fact]
        public void SqlTextConstantKeepsItsQuoteInsideTheLiteral()
        {
            EditorContext context = new EditorContext();
            context.Syntax = EditorContext.SyntaxType.Sql;

            EditorContext.Statement typed = context.CreateConstantStatement("O'Brien", EditorContext.DataType.String);
            // The quote is doubled inside the literal, and feeding the statement's Name back must
            // give the same code, not a second round of quoting.
            Assert.Equal("'O''Brien'", typed.Code);
            Assert.Equal("'O''Brien'", context.CreateConstantStatement(typed.Name, EditorContext.DataType.String).Code);
        }
    }
}

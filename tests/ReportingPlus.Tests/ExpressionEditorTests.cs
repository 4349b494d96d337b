/*
 * Checks that the expression editor colours keywords from a loaded highlighting definition. It
 * also checks that the editor marks as errors only those delimited names that its completion
 * source does not offer.
 */
using System.Drawing;
using CyraVex.Controls.ExpressionEditor;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using Xunit;

namespace ReportingPlus.Tests
{
    using Editor = CyraVex.Controls.ExpressionEditor.Editor;

    public class ExpressionEditorTests
    {
        [Fact]
        public void EditorColoursKeywordsAndMarksColumnsItDoesNotKnow()
        {
            using (Editor editor = new Editor { startDelimiter = '[', stopDelimiter = ']', MarkErrorsOnDelimitedKeywords = true })
            {
                editor.ArrayCompletion = new Editor.DynamicCompletionData();
                // The completion source offers only "[Sales]", so "[Cost]" is the one delimited
                // name left unknown.
                editor.ArrayCompletion.OnGetCompletionData += (out ICompletionData[] data, string text, int position) =>
                    data = new ICompletionData[] { new PriorityCompletionData("[Sales]", "Column", 0, 0) };
                editor.LoadHighlightingStrategy(typeof(FormulaEditor), "EditorHighlight.xml", "C#Measures");
                editor.Document.TextContent = "if ([Sales] > 2) return [Cost];";

                editor.MarkAllErrors();

                Assert.Equal(new[] { "[Cost]" }, editor.GetMarkedErrors());
                TextArea area = editor.ActiveTextAreaControl.TextArea;
                // In "if ([Sales] > 2) return [Cost];" offsets 0–1 hold "if" and offsets 25–28
                // hold "Cost", inside the brackets at 24 and 29.
                area.Select(0, 2);
                Assert.Equal(Color.Blue.ToArgb(), area.SelectionColor.ToArgb());
                area.Select(25, 4);
                Assert.Equal(Color.Red.ToArgb(), area.SelectionColor.ToArgb());
            }
        }
    }
}

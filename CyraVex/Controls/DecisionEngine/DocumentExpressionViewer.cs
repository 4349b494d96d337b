using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

namespace CyraVex.Controls.DecisionEngine
{
    /// <summary>
    /// The Document Expression Viewer
    /// </summary>
    public class DocumentExpressionViewer : Form
    {
        /// <summary>
        /// The values index DOC_CODE, DOC_HIGHLIGHT and DOC_FILTER, which must stay in the same
        /// order.
        /// </summary>
        public enum DocumentType
        {
            Xml = 0,
            Json = 1,
            Yaml = 2
        };

        // The Document Formats to Support
        private static string[] DOC_CODE =
        {
            "XML",
            "JavaScript",
            "YAML"
        };

        // The Document Highlights to use
        private static string[] DOC_HIGHLIGHT =
        {
            "", 
            "",   // Use the Built-in var "JavaScript"
            "YAMLHighlight.xml"
        };

        // The File Save Filter
        private static string[] DOC_FILTER =
        {
            "XML File | *.xml",
            "JSON File | *.json",
            "YAML File | *.yaml"
        };
        
        private TextEditorControl editor = null;
        private DocumentType documentType;
        private string documentName;

        /// <summary>
        /// Constructs the document viewer.
        /// </summary>
        public DocumentExpressionViewer(DocumentType documentType)
        {
            // Needed so Ctrl+S reaches the form's OnKeyDown while the editor has focus.
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ClientSize = new Size(800, 800);

            this.documentType = documentType;

            this.editor = new TextEditorControl()
            {
                ShowLineNumbers = false,
                BorderStyle = BorderStyle.FixedSingle,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };

            // The name must match the SyntaxMode name of the built-in or embedded definition,
            // since the next check compares it with the name actually found.
            string highlightFormat = DOC_CODE[(int)documentType];

            IHighlightingStrategy highlighting =
                 HighlightingManager.Manager.FindHighlighter(highlightFormat);

            // Look for the highlighter
            if (highlighting.Name != highlightFormat)
            {
                // The resource is looked up relative to this type's namespace, so the YAML file
                // must be embedded beside it.
                Type ownerType = typeof(DataSpaceViewer);
                
                XmlReader xmlReader = new XmlTextReader(
                    ownerType.Assembly.GetManifestResourceStream(ownerType,DOC_HIGHLIGHT[(int)documentType]));

                highlighting = 
                    HighlightingDefinitionParser.Parse(
                        new SyntaxMode(string.Empty, string.Empty, string.Empty), 
                        xmlReader);

                // Registering the strategy means later viewers find it by name and skip reparsing
                // the resource.
                HighlightingManager.Manager.AddHighlightingStrategy(highlighting);
                ((DefaultHighlightingStrategy)highlighting).ResolveReferences();
            }

            editor.Document.HighlightingStrategy = highlighting;
            // Fills the 800 by 800 client area; the anchors then keep it sized with the form.
            editor.SetBounds(0, 0, 800, 800);

            this.Controls.Add(editor);
        }

        /// <summary>
        /// Opens the Document Expression Viewer
        /// </summary>
        /// <param name="title">The viewer title</param>
        /// <param name="documentName">The default file name used when saving</param>
        /// <param name="content">The content to display in the viewer/editor</param>
        public void Show(string title, string documentName, string content)
        {
            Text = title;

            this.documentName = documentName;
            editor.Text = content;
            // Modal; the call returns only after the window is closed.
            ShowDialog();
        }


        /// <summary>
        /// Support Control + S to Save the Decision Expression.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Right Now we only allow SAVE TO FILE.
            if (e.Control && e.KeyCode == Keys.S)
            {
                // The filter limits the dialog to the single extension for the current document
                // type.
                SaveFileDialog fileDialog = new SaveFileDialog()
                {
                    FileName = documentName,
                    RestoreDirectory = true,
                    OverwritePrompt = true,
                    Filter = DOC_FILTER[(int)documentType]
                };

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Writes the editor text as shown, including any edits made in the viewer.
                    File.WriteAllText(fileDialog.FileName, editor.Text);
                }
            }
        }
    }
}

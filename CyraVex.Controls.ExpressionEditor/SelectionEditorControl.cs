/*
 * Edits an SQL condition in which database columns appear as bracketed display names, while the
 * stored form uses bracketed id strings. Init or the SelectCondition setter takes stored text,
 * turns ids into names with FromToReplace and puts the result in the editor. The SelectCondition
 * getter and CompileAndSave turn names back into ids. modText holds the last stored form, and
 * TextCheck compares it with the converted editor text to detect unsaved edits. Init also loads
 * SQL keywords and highlighting from one embedded resource and wires completion that offers
 * columns and keywords. Each toolbar button and its matching menu item call the same editor
 * action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using System.IO;
using ICSharpCode.TextEditor;
using System.Xml;
using CyraVex.Resources;
using CyraVex.Types.Data;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.TextEditor.Document;


namespace CyraVex.Controls.ExpressionEditor
{
    public partial class SelectionEditorControl : UserControl, ILocalizable
    {
        /// <summary>
        /// Columns used both for name/id conversion and for completion entries; empty until Init,
        /// so conversion is a no-op before then.
        /// </summary>
        private List<NameIdStrDbType> db_pola = new List<NameIdStrDbType>(); // db columns passed in from dialog
        private List<string> keywords = new List<string>()  ; // SQL key words
        private string _expression; // text passed from the dialog
        //Variables
        private string errors; // the error text
        private string txtConfirm, txtSaveYourChanges;
        private bool readOnly;
        private bool dialogModified; // the text in the content window has beed edited
        private bool showLineNumbers;
        /// <summary>
        /// Last saved condition in stored (id) form; set by Init, the SelectCondition setter and
        /// CompileAndSave.
        /// </summary>
        private string modText;

        private bool showCompileButton = true;

        // Properties

        /// <summary>
        /// Used to retrive the text for variable select statements
        /// </summary>
        public string EditedText
        {
            get { return modText; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                // Pushes the new flag onto the editor and the editing commands at once, so setting
                // it before Init also takes effect.
                ReadOnlyControls();
            }
        }

        public bool DialogModified
        {
            get { return dialogModified; }
        }

        public bool ShowLineNumbers
        {
            get { return showLineNumbers; }
            set
            {
                showLineNumbers = value;
                // Kept in sync with the editor so both line-number toggles can simply invert this
                // property.
                editor.EditorControl.ShowLineNumbers = showLineNumbers;
            }
        }

        /// <summary>
        /// The SQL condition for Data set action Insert Select.
        /// </summary>
        public string SelectCondition
        {
            // Returns the editor text with every [Name] turned into [IdStr]; if conversion throws,
            // the message box is shown and an empty string is returned.
            get
            {
                string result = "";
                try
                {
                    if (editor == null) return string.Empty;
                    result = FromToReplace(editor.Text, false);
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                }
                return result;
            }
            set
            {
                // The value is the stored form; a null becomes empty, and the editor shows it with
                // ids turned back into names.
                try
                {
                    _expression = value;
                    if (_expression == null) _expression = string.Empty;
                    modText = _expression;
                    if (editor != null)
                    {
                        editor.Text = FromToReplace(_expression, true);
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                }
            }
        }

        public bool ShowCompileButton
        {
            get { return showCompileButton; }
            set
            {
                // Menu item and toolbar button are switched together so F6 and the button agree.
                tsmiCompile.Visible = value;
                btnCompile.Visible = value;
                showCompileButton = value;
            }
        }

        public bool ShowToolbar
        {
            get { return toolStrip.Visible; }
            set { toolStrip.Visible = value; }
        }

        public bool ShowStatus
        {
            get { return statusStrip.Visible; }
            set { statusStrip.Visible = value; }
        }

        private void ClearAndHideErrors()
        {
            ErrorTextBox.Text = string.Empty;
            // Collapsing the lower pane hides the error box entirely and gives the editor the full
            // height.
            splitContainer.Panel2Collapsed = true;
        }
        
        public SelectionEditorControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must follow InitializeComponent, because localization overwrites texts, tooltips and
            // images on the controls it creates.
            Localize();
        }
        
        public void Init(string variableSelectCondition, List<NameIdStrDbType> dbfCollection)
        {
            // The list is kept by reference, so later changes to it affect conversion and
            // completion.
            db_pola = dbfCollection;
            _expression = variableSelectCondition;
            if (_expression == null) _expression = string.Empty;
            modText = _expression;

            editor.startDelimiter = '[';
            editor.stopDelimiter = ']';

            // Completion opens on '[' and uses two images: index 0 for the database icon, index 1
            // for the string icon.
            editor.ArrayCompletion = new Editor.DynamicCompletionData("[");
            editor.ArrayCompletion.ImageList = new ImageList();
            editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "CompletionDB.ico"));
            editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "String.ico"));
            editor.ArrayCompletion.OnGetCompletionData += EditorDialog_OnGetCompletionData;
            // Seeds completion with the whole text and the caret at its end.
            editor.ArrayCompletion.UpdateCompletionData(_expression, _expression.Length);
            
            editor.MarkErrorsOnDelimitedKeywords = true;
            editor.Text = FromToReplace(_expression, true);
            
            var currentAssembly = GetType();
            Stream fileData;
            // The resource stream is opened twice because loadKeywords reads the first one
            // through, leaving nothing for the highlighter.
            fileData = currentAssembly.Assembly.GetManifestResourceStream(currentAssembly, @"SQLHighlight.xml");
            // Appends to keywords, so each further Init call adds the same keywords again and
            // completion lists them twice.
            loadKeywords(fileData);
            fileData = currentAssembly.Assembly.GetManifestResourceStream(currentAssembly, @"SQLHighlight.xml");
            editor.LoadHighlightingStrategy(new XmlTextReader(fileData));
            
            // Runs after the text and highlighting are in place so errors are marked against the
            // final content.
            editor.MarkAllErrors();

            editor.DotCallsCompletionWindow = true;
            editor.CodeCompletionEndingCharacters = @"(";
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Hands focus straight to the inner editor so typing starts there when the control is
            // focused.
            editor.Focus();
        }
        
        /// <summary>
        /// Ignores text and position: the list always contains every column as [Name] with Low
        /// priority, followed by every keyword with Keyword priority; the last argument evaluates
        /// to 0.
        /// </summary>
        private void EditorDialog_OnGetCompletionData(out ICompletionData[] cd, string text, int position)
        {
            var completionData = new List<ICompletionData>();

            foreach (NameIdStrDbType dbcol in db_pola)
            {
                completionData.Add(new PriorityCompletionData(@"[" + dbcol.Name + @"]", "Field", (int)PriorityCompletionData.Priorities.Low, (int)(0.0 * 100)));
            }
            foreach (string keyword in keywords)
            {
                completionData.Add(new PriorityCompletionData(keyword, "Keyword", (int)PriorityCompletionData.Priorities.Keyword, (int)(0.0 * 100)));
            }
            cd = (ICompletionData[])completionData.ToArray();
        }

        private void loadKeywords(Stream file)
        {
            //Create a new XmlDocument object
            var xmlDoc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the XML are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(file);

            //Paths
            foreach (XmlElement nodeDoc in xmlDoc.GetElementsByTagName("KeyWords"))
            {
                if (nodeDoc.HasAttributes)
                {
                    // Each KeyWords element with attributes needs a name attribute; every group
                    // except Punctuation contributes its words.
                    if (nodeDoc.Attributes["name"].InnerText != @"Punctuation")
                    {
                        foreach (XmlElement node in nodeDoc.GetElementsByTagName("Key"))
                        {
                            if (node.HasAttributes)
                            {
                                // A Key with attributes needs a word attribute, otherwise the
                                // lookup yields null and InnerText throws.
                                keywords.Add(node.Attributes["word"].InnerText);
                            }
                        }
                    }
                }
            }
        }
        
        private void CompilationError(string Error)
        {
            // Accumulates messages one per line; the first call starts from null, which
            // concatenates as empty.
            errors += Error + "\r\n";
        }

        #region Events

        private void btnSaveClose_Click(object sender, EventArgs e)
        {
            CompileAndSave();
        }

        private void tsmiSaveAndClose_Click(object sender, EventArgs e)
        {
            CompileAndSave();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
        }

        private void tsmiClose_Click(object sender, EventArgs e)
        {
        }

        private void btnCompile_Click(object sender, EventArgs e)
        {
            CompileAndSave();
        }

        private void tsmiCompile_Click(object sender, EventArgs e)
        {
            CompileAndSave();
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            editor.Find(false);
        }

        private void tsmiFind_Click(object sender, EventArgs e)
        {
            editor.Find(false);
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            editor.Find(true);
        }

        private void tsmiReplace_Click(object sender, EventArgs e)
        {
            editor.Find(true);
        }
        
        private bool TextCheck()
        {
            // Converts the editor text to id form before comparing, because modText is kept in
            // that form; e.g. modText "[F12] > 5" equals editor "[Price] > 5" when Price has IdStr
            // F12.
            if (modText != FromToReplace(editor.Text, false))
            {
                return true;
            }
            return false;
        }

        private void EditorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (TextCheck())
            {

                // Set as soon as the text differs, whatever the user answers next.
                dialogModified = true;
                DialogResult check = MessageBox.Show(txtSaveYourChanges, txtConfirm,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (check == DialogResult.Yes)
                {
                    // Closing is blocked only if saving reports failure.
                    if (!CompileAndSave()) e.Cancel = true;
                }
                // Cancel keeps the form open; No lets it close without saving.
                if (check == DialogResult.Cancel) e.Cancel = true;
            }
        }

        private void lookUpListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editor.LookupTable();
        }

        private void tsmiShowLineNumbers_Click(object sender, EventArgs e)
        {
            // Goes through the property so the field and the editor change together.
            ShowLineNumbers = !ShowLineNumbers;
        }

        private void btnShowLineNumbers_Click(object sender, EventArgs e)
        {
            ShowLineNumbers = !ShowLineNumbers;
        }

        #endregion

        private void ReadOnlyControls()
        {
            // Find and Compile stay enabled; only commands that change text are disabled.
            editor.ReadOnly = readOnly;
            btnReplace.Enabled = !readOnly;
            tsmiLookUpList.Enabled = !readOnly;
            tsmiReplace.Enabled = !readOnly;
            tsmiSaveAndClose.Enabled = !readOnly;
        }
        
        private static void ReplaceInBuffer(StringBuilder buffer, string from, string to, bool back)
        {
            // StringBuilder.Replace changes the caller's builder in place, which is how the result
            // reaches FromToReplace. Direction: back=false turns from into to, back=true turns to
            // into from.
            buffer = back ? buffer.Replace(to, from) : buffer.Replace(from, to);
        }

        /// <summary>
        /// back=true turns stored [IdStr] into displayed [Name]; back=false does the reverse. E.g.
        /// Name "Price", IdStr "F12": "[F12] &gt; 5" becomes "[Price] &gt; 5" with back=true.
        /// Columns are applied in list order, so if one column's IdStr equals another's Name, the
        /// outcome depends on that order.
        /// </summary>
        private string FromToReplace(string expression, bool back)
        {
            var buffer = new StringBuilder(expression);
            
            foreach (NameIdStrDbType dbcol in db_pola)
            {
                // Brackets are part of both patterns, so only whole delimited names are replaced,
                // not text inside other words.
                var from = new StringBuilder(dbcol.Name.Length + 2);
                from.Append(@"[").Append(dbcol.Name).Append(@"]");
                var to = new StringBuilder(dbcol.IdStr.Length);
                to.Append(@"[").Append(dbcol.IdStr).Append(@"]");
                ReplaceInBuffer(buffer, from.ToString(), to.ToString(), back);
            }
            return buffer.ToString();
        }

        private bool CompileAndSave()
        {
            ClearAndHideErrors();
            // Stores the current text in id form, so TextCheck reports no changes until the next
            // edit.
            modText = FromToReplace(editor.Text, false);
            editor.MarkAllErrors();
            Refresh();
            // Always reports success, so a Yes on closing never blocks the close.
            return true;
        }
        
        // Resource handling for the dialog
        private void LoadTextResources()
        {
            Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Selection_text");
            // The appended shortcut texts match the ShortcutKeys set on the matching menu items.
            btnCompile.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Compile") + @" F6";
            btnFind.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find") + @" Ctrl+F";
            btnReplace.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace") + @" Ctrl+H";
            btnShowLineNumbers.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowLineNumbers");

            tsmiSaveAndClose.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveAndClose");
            tsmiClose.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Close");
            tsmiCompile.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Compile");
            tsmiFind.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find");
            tsmiReplace.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace");
            tsmiLookUpList.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.LookUpList");
            tsmiShowLineNumbers.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowLineNumbers");

            txtConfirm = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Confirm");
            // These two strings feed the save prompt shown on closing.
            txtSaveYourChanges = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveYourChanges");
        }

        private void LoadImageResources()
        {
            // Replaces the images the designer loaded from resources with icons from this
            // assembly.
            btnCompile.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Compile.ico").ToBitmap();
            btnFind.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Find.ico").ToBitmap();
            btnReplace.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Replace.ico").ToBitmap();
            btnShowLineNumbers.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "LineNumbers.ico").ToBitmap();

            tsmiClose.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Cancel.ico").ToBitmap();
            tsmiSaveAndClose.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "OK.ico").ToBitmap();
            tsmiCompile.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Compile.ico").ToBitmap();
            tsmiFind.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Find.ico").ToBitmap();
            tsmiReplace.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Replace.ico").ToBitmap();
            tsmiShowLineNumbers.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "LineNumbers.ico").ToBitmap();
        }

        /// <summary>
        /// Called from the constructor; can be called again to refresh texts and images.
        /// </summary>
        public void Localize()
        {
            LoadTextResources();
            LoadImageResources();
        }
    }
}

/*
 * A dialog for editing one stored expression over a list of data columns, either in a highlighted
 * text editor or in a visual editor control. The stored form names each column by its id form,
 * while the text editor shows bracketed column names; FromToReplace converts in both directions.
 * The constructor loads the expression, builds completion data and visual-editor variables from
 * the column list, tries to parse the expression in the visual editor and picks which editor to
 * open from the parse result. Every save path goes through CompileAndSave, which stores the id
 * form returned by EditedText, and FormClosing asks about unsaved changes when that stored text
 * differs from the current one. When CompileByDataSpace is set, the text is also compiled on load
 * and on save, and any errors fill the lower pane.
 */
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using CyraVex.Designer.Editor;
using CyraVex.Forms.Exceptions;
using CyraVex.Resources;
using CyraVex.Types.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using ResourceText = CyraVex.Resources.Text;

namespace CyraVex.Controls.ExpressionEditor

{
	/// <summary>
	/// The form holds two views of the same expression: editor, inside splitContainer with
	/// ErrorTextBox below it, and editorControl. The CSEditor flag tells which view is active, and
	/// the Switch methods keep that flag, the visibility of both views and the enabled toolbar
	/// items in step.
	/// </summary>
	public class SelectionEditor
		:
		Form,
		ILocalizable
	{
		#region private member vars

		/// <summary>
		/// Column list from the constructor. FromToReplace and the completion handler iterate it,
		/// so it must not be null, and its order sets the order of replacements.
		/// </summary>
		private List<NameIdStrDbType> db_pola = null;

		/// <summary>
		/// Expression as given to the constructor, with null turned into an empty string. The
		/// visual editor falls back to it when a repaired source is rejected.
		/// </summary>
		private string _expression;

		/// <summary>
		/// Text gathered by CompilationError, one line per call.
		/// </summary>
		private string errors;
		private string txtConfirm;
		private string txtSaveYourChanges;

		private bool readOnly = false;
		private bool dialogModified = false;
		private bool showLineNumbers = false;

		/// <summary>
		/// Committed expression in id form. It starts as the constructor's expression and only
		/// CompileAndSave changes it; TextCheck compares against it to decide whether closing
		/// should prompt.
		/// </summary>
		string modText;

		/// <summary>
		/// Columns keyed by Name, rebuilt on each call of EditorDialog_OnGetCompletionData; when
		/// two columns share a Name only the first is kept. It stays null until that handler runs,
		/// and InitEditorControlVariables and the constructor's repair step read it, so the handler
		/// has to run first.
		/// </summary>
		private Dictionary<string, NameIdStrDbType> possibleDataColumns = null;
        /// <summary>
        /// Created in the constructor from the column list and the requested return type; used by
        /// CompileDataSpace.
        /// </summary>
        private CompilationDataSpace compilationDataSpace;
        /// <summary>
        /// While false, CompileDataSpace returns at once, so nothing is compiled on load or save.
        /// It must be set before the form loads for the OnLoad compile to run.
        /// </summary>
        private bool compileByDataSpace = false;
        /// <summary>
        /// Extra code passed to CompilationDataSpace.Compile together with the editor text.
        /// </summary>
        private string externalCode = null;
        private IContainer components;
        private Editor editor;
        private SplitContainer splitContainer;
        private TextBox ErrorTextBox;
        private ToolStrip toolStrip;
        private ToolStripButton btnClose;
        private ToolStripButton btnSaveClose;
        private StatusStrip statusStrip;
        private ToolStripButton btnCompile;
        private ToolStripButton btnFind;
        private ToolStripButton btnReplace;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem tsmiSaveAndClose;
        private ToolStripMenuItem tsmiClose;
        private ToolStripMenuItem tsmiCompile;
        private ToolStripMenuItem tsmiFind;
        private ToolStripMenuItem tsmiReplace;
        private ToolStripMenuItem tsmiLookUpList;
        private ToolStripButton btnShowLineNumbers;
        private ToolStripMenuItem tsmiShowLineNumbers;
        private ToolStripButton btnClearEditor;
        private ToolStripButton btnChangeEditor;
        private ToolStripMenuItem tsmiClearFormula2;
        private ToolStripMenuItem tsmiChangeEditor2;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem tsmiClearFormula;
        private ToolStripMenuItem tsmiChangeEditor;
        private EditorControl editorControl;

        public bool CompileByDataSpace
        {
            get { return compileByDataSpace; }
            set { compileByDataSpace = value; }
        }

        public string ExternalCode
        {
            get { return externalCode; }
            set { externalCode = value; }
        }

        #endregion private member vars

        #region properties
        /// <summary>
        /// Returns editor.Text as it stands, not converted to id form, unlike EditedText.
        /// </summary>
        public string DecodedText
        {
            get
            {
                if (editor != null)
                {
                    return editor.Text;
                }
                return null;
            }
        }

        /// <summary>
        /// Committed id-form expression. Until a save it equals the constructor's expression, and
        /// it keeps that value when the dialog is cancelled.
        /// </summary>
        public string EditedText
        {
            get { return modText; }
        }

        /// <summary>
        /// Setting it applies at once through ReadOnlyControls, which locks the text editor and
        /// disables the replace, lookup and save actions.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                ReadOnlyControls();
            }
        }

        /// <summary>
        /// Set only by FormClosing when TextCheck found a difference, and never reset to false.
        /// </summary>
        public bool DialogModified
        {
            get { return dialogModified; }
        }

        /// <summary>
        /// The setter writes through to editor, so it can only be used after InitializeComponent.
        /// The toolbar button and the menu item both flip it.
        /// </summary>
        public bool ShowLineNumbers
        {
            get { return showLineNumbers; }
            set
            {
                showLineNumbers = value;
                editor.EditorControl.ShowLineNumbers = showLineNumbers;
            }
        }

        public EditorOptions Options { get; set; }

        #endregion properties

        #region Editor Options
        /// <summary>
        /// Editor options
        /// </summary>
		public class EditorOptions
		{
			/// <summary>
			/// Return variable in formule construction
			/// </summary>
			/// <remarks>must has non-empty variabla name if <see cref="ReturnType"/> is other than <see cref="EditorContext.DataType.None"/></remarks>
			public string ReturnVariable
			{
				get;
				set;
			}
			/// <summary>
			/// Assign char or sequence after return variable or calucation result
			/// </summary>
			/// <remarks>must has non-empty value if <see cref="ReturnVariable"/> is non-empty string or <see cref="ReturnType"/> is other string than <see cref="EditorContext.DataType.None"/></remarks>
			public string ResultEqualSign
			{
				get;
				set;
			}
			/// <summary>
			/// Assign sequence after calculation
			/// </summary>
			public string ResultLineEnd
			{
				get;
				set;
			}
			/// <summary>
			/// Determines return type
			/// </summary>
			public EditorContext.DataType ReturnType
			{
				get;
				set;
			}
			/// <summary>
			/// Determines syntax of editor source
			/// </summary>
			/// <remarks><see cref="EditorContext.SyntaxType.Sql"/> is default which let use visual code editor</remarks>
			public EditorContext.SyntaxType Syntax
			{
				get;
				set;
			}
			/// <summary>
			/// Konstruktor
			/// </summary>
			public EditorOptions()
			{
				// Defaults are no return variable, empty assignment and line-end text,
				// DataType.None and Sql syntax. The two-argument SelectionEditor constructor
				// passes a fresh instance, so callers using it get SQL mode with bracketed ids.
				this.ReturnVariable = string.Empty;
				this.ResultEqualSign = string.Empty;
				this.ResultLineEnd = string.Empty;
				this.ReturnType = EditorContext.DataType.None;
				this.Syntax = EditorContext.SyntaxType.Sql;
			}
		}
        #endregion Editor Options

        #region private constructors
        /// <summary>
        /// Empties the error box and collapses the lower pane so that the text editor fills the
        /// split container. CompileDataSpace calls it when compilation reports no errors.
        /// </summary>
        private void ClearAndHideErrors()
        {
            ErrorTextBox.Text = string.Empty;
            splitContainer.Panel2Collapsed = true;
        }

        /// <summary>
        /// Opens the editor with default EditorOptions, that is, SQL syntax and no return type.
        /// </summary>
        public SelectionEditor(string variableSelectCondition, List<NameIdStrDbType> dbfCollection) : this(variableSelectCondition, dbfCollection, new EditorOptions())
        {
        }

        #region variables with two differen names
        /// <summary>
        /// Column names are always shown as [Name]. The id form starts as [IdStr] too, but the
        /// constructor empties both id affixes in C# mode, so ids then appear bare, as in C1.
        /// </summary>
        private string namePrefix = "[";
        private string nameSuffix = "]";
        private string idStrPrefix = "[";
        private string idStrSuffix = "]";
        #endregion variables with two differen names

        /// <summary>
        /// Words read from the highlighting resource by loadKeywords and offered as completion
        /// entries after the fields.
        /// </summary>
        private List<string> keywords = new List<string>();

        /// <summary>
        /// True while the text editor is the active view. The constructor leaves it true and only
        /// the Switch methods change it; TextCheck and CompileAndSave read it to decide whether to
        /// copy the visual source into the text editor first.
        /// </summary>
        private bool CSEditor = true;

        public SelectionEditor(string variableSelectCondition, List<NameIdStrDbType> dbfCollection, EditorOptions showOptions)
        {
            InitializeComponent();
            // The assignment inside the argument list sets db_pola before anything else reads it.
            // The same list and the requested return type feed the data-space compiler.
            compilationDataSpace = new CompilationDataSpace(db_pola = dbfCollection, showOptions.ReturnType);

			// Localize writes captions and icons to the controls, so it must follow
			// InitializeComponent, which creates them.
			this.Localize()
                ;
            _expression = variableSelectCondition;

            if (_expression == null)
                _expression = String.Empty;

            modText = _expression;

            // Square brackets delimit column names in the text editor, matching namePrefix and
            // nameSuffix.
            editor.startDelimiter = '[';
            editor.stopDelimiter = ']';
            // Completion list opened by '[' and given two icons; its entries come from
            // EditorDialog_OnGetCompletionData.
            editor.ArrayCompletion = new Editor.DynamicCompletionData("[");
            editor.ArrayCompletion.ImageList = new ImageList();
            editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "CompletionDB.ico"));
            editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "String.ico"));
            editor.ArrayCompletion.OnGetCompletionData += new Editor.DynamicCompletionData.GetCompletionDataDelegate(EditorDialog_OnGetCompletionData);
            editor.ArrayCompletion.UpdateCompletionData(_expression, _expression.Length);
            // Only CSharp syntax selects C# mode. Every other Syntax value is treated as SQL for
            // highlighting, id affixes and the visual editor context.
            bool doCSEditor = showOptions.Syntax == EditorContext.SyntaxType.CSharp;

            if (doCSEditor)
            {
                // From here on, id forms are bare identifiers, and ReplaceInBuffer adds
                // word-boundary guards for them.
                idStrPrefix = idStrSuffix = string.Empty;
            }

            editor.MarkErrorsOnDelimitedKeywords = true;
            // The stored expression uses ids. back=true turns each id form into the bracketed name
            // for display, so "[C1] > 5" becomes "[Price] > 5". Only whole-word occurrences of the
            // id text are replaced.
            editor.Text = FromToReplace(_expression, true);
            // GetType() without arguments is Object.GetType; the GetType(NameIdStrDbType) overload
            // below takes a parameter and does not hide it. The type's assembly and namespace
            // locate the embedded highlight files.
            Type t = GetType();

            // The XML chosen here is also the file named in the LoadHighlightingStrategy call
            // below, so keywords and highlighting come from the same file.
            Stream resource = t.Assembly.GetManifestResourceStream(t, doCSEditor ? @"EditorHighlight.xml" : @"SQLHighlight.xml");
            
            loadKeywords(resource);

            if (doCSEditor)
            {
                editor.LoadHighlightingStrategy(t, @"EditorHighlight.xml", "C#Measures");
            }
            else
            {
                editor.LoadHighlightingStrategy(t, @"SQLHighlight.xml", "ORACLESQL");
            }

            editor.MarkAllErrors();
            editor.DotCallsCompletionWindow = true;
            // The visual editor gets the same syntax as the text editor, replacing the CSharp
            // value set in InitializeComponent.
            editorControl.Context.Syntax = doCSEditor ? EditorContext.SyntaxType.CSharp : EditorContext.SyntaxType.Sql;

            // The key handler is attached to both the form and the visual editor.
            this.KeyDown += new KeyEventHandler(editorControl_KeyDown);
            editorControl.KeyDown += new KeyEventHandler(editorControl_KeyDown);

            // These three values and ReturnType below replace the designer values this, = and ;.
            editorControl.Context.ReturnVariable = showOptions.ReturnVariable;
            editorControl.Context.ResultEqualSign = showOptions.ResultEqualSign;
            editorControl.Context.ResultLineEnd = showOptions.ResultLineEnd;

            // doplnit některé položky v kontextovém menu
            if (editorControl.ContextMenuStrip == null)
            {
                // The clear and switch items are added to whatever menu the visual editor already
                // has, or to a new one if it has none. A separator goes first only when the menu
                // already holds items.
                editorControl.ContextMenuStrip = new ContextMenuStrip();
                editorControl.ContextMenuStrip.Items.Add(tsmiClearFormula);
                editorControl.ContextMenuStrip.Items.Add(tsmiChangeEditor);
            }
            else
            {
                if (editorControl.ContextMenuStrip.Items.Count > 0)
                {
                    editorControl.ContextMenuStrip.Items.Add(new ToolStripSeparator());
                    editorControl.ContextMenuStrip.Items.Add(tsmiClearFormula);
                    editorControl.ContextMenuStrip.Items.Add(tsmiChangeEditor);
                }
                else
                {
                    editorControl.ContextMenuStrip.Items.Add(tsmiClearFormula);
                    editorControl.ContextMenuStrip.Items.Add(tsmiChangeEditor); 
                }
            }
            
            ICompletionData[] tempData;
            // Called for its side effect: it rebuilds possibleDataColumns, which
            // InitEditorControlVariables and the repair step read. The returned completion array
            // is dropped.
            EditorDialog_OnGetCompletionData(out tempData, editor.Text, 0);

            // Variables are registered with ids, matching the id form in which _expression is
            // stored.
            InitEditorControlVariables();
            editorControl.Context.ReturnType = showOptions.ReturnType;
            
            // převést editor na kontrolu a pokusit se překonvertovat formuli
            EditorControl.FromSourceInfo fsi = editorControl.FromSource(_expression);

            // Both flags together trigger a repair. The expression is read as a source, each
            // variable whose id equals a column Name is rewritten to that column's IdStr, and the
            // result is parsed again.
            if ((fsi & (EditorControl.FromSourceInfo.ResultTypeDifferent | EditorControl.FromSourceInfo.VariableToConstant)) == (EditorControl.FromSourceInfo.ResultTypeDifferent | EditorControl.FromSourceInfo.VariableToConstant))
            {
                // zkusit konvertovat zdroj
                EditorSource es = new EditorSource();
                es.FromSource(_expression);

                // Maps Name to IdStr; if two entries share a Name, the first one wins.
                Dictionary<string, string> columns = new Dictionary<string, string>(1 + possibleDataColumns.Keys.Count);

                foreach (string key in possibleDataColumns.Keys)
                {
                    NameIdStrDbType value = possibleDataColumns[key];
                    
                    if (!columns.ContainsKey(value.Name))
                    {
                        columns.Add(value.Name, value.IdStr);
                    }
                }
                
                // Only Variable items are examined; items of any other type are passed through
                // unchanged.
                for (int i = 0; i < es.Items.Count; i++)
                {
                    EditorSource.Source src = es.Items[i];
                    
                    if (src.Type == EditorContext.Type.Variable)
                    {
                        EditorSource.VariableSource srcVar = src as EditorSource.VariableSource;

                        // Example: a variable stored as Price, with a column whose Name is Price
                        // and IdStr is C1, becomes C1. Ids that match no name stay as they are.
                        if (columns.ContainsKey(srcVar.Id))
                        {
                            srcVar.Id = columns[srcVar.Id];
                        }
                    }
                }

                string source;
                
                // The edited items are rendered back to source text for the second parse.
                source = es.ToSource();
                fsi = editorControl.FromSource(source);

                // If the repaired source still fails, the original is parsed again so that fsi
                // reflects the original. On success the repaired source replaces the editor text.
                if (fsi != EditorControl.FromSourceInfo.Ok)
                {
                    // pokus o opravu se nezdařil
                    // přese všechno se pokusit uvést obdobu původního výrazu v editru
                    fsi = editorControl.FromSource(_expression);
                }
                else
                {
                    // zdroj byl akceptován (konvertován) a lze jej vložit jako originál do textového editoru
                    editor.Text = source;
                }
            }

 #region otevřít požadovaný editor
            // Ok opens the editor that matches the requested syntax. In C# mode the
            // SwitchToCSEditor call has no effect, because CSEditor is still true.
            if (fsi == EditorControl.FromSourceInfo.Ok)
			{ 
                // lze akceptovat
                if (doCSEditor)
				{
                    SwitchToCSEditor();
                }
				else
				{ 
                    SwitchToVisualEditor();
                }
            }
            else
            {
                // A wrong result type opens the visual editor. A parse error asks the user first,
                // and any other failure calls SwitchToCSEditor(false), which with CSEditor still
                // true leaves the text editor and its text unchanged.
                if ((fsi & EditorControl.FromSourceInfo.ResultTypeDifferent) == EditorControl.FromSourceInfo.ResultTypeDifferent)
                {
                    SwitchToVisualEditor();
                }
                else if ((fsi & EditorControl.FromSourceInfo.SourceError) == EditorControl.FromSourceInfo.SourceError)
                {
                    // OK empties the text before opening the visual editor; Cancel keeps the text
                    // editor with the text as loaded.
                    if (MessageBox.Show(Editor.GetLocalText("FormulaEditor.ExecutionOfEditorWillEraseAllUserChanges"), string.Empty, MessageBoxButtons.OKCancel) != DialogResult.Cancel)
                    {
                        // toto již nebere v úvahu stav požadovaného editoru a současného způsobu zápisu formule
                        editor.Text = "";
                        SwitchToVisualEditor();
                    }
                    else
                    {
                        // přese všechno se nechat standardně otevřít texteditor
                        SwitchToCSEditor();
                    }
                }
                else
                {
                    SwitchToCSEditor(false);
                }
            } 
#endregion otevřít požadovaný editor

        }
        #endregion private constructors

        #region private member methods

        /// <summary>
        /// Zpracování klávesových událostí
        /// </summary>
        void editorControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Compares raw key codes. Escape closes at once, and S closes only with Ctrl held.
            // Closing runs FormClosing, so Ctrl+S saves only when the user answers Yes to the
            // prompt there.
            switch (e.KeyValue)
            {
                case 27: // esc
                    this.Close();
                    break;
                case 83: // S

                    if (e.Control)
                    {
                        this.Close();
                    }

                    break;
                default:
                    break;

            }

            // Every key is marked handled, not only the two cases above.
            e.Handled = true;
        }

        /// <summary>
        /// Runs the data-space compile once on load, so errors in the stored expression show before
        /// any edit. It does nothing unless CompileByDataSpace was set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // kvůli kompatobilitě se spouští kontrola syntaxe dtsaspace
            CompileDataSpace(); 
        }

        /// <summary>
        /// Puts keyboard focus in the text editor once the form is on screen.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            editor.Focus();
        }

        // manages editor Intellisense
        private void EditorDialog_OnGetCompletionData(out ICompletionData[] cd, string text, int position)
        {			
            // Builds the completion list: one [Name] entry per distinct column name, then one
            // entry per loaded keyword. It also rebuilds possibleDataColumns from db_pola on every
            // call, which is why other methods call it to refresh that map.
            List<ICompletionData> _cd = new List<ICompletionData>();

            possibleDataColumns = new Dictionary<string, NameIdStrDbType>();
            foreach (NameIdStrDbType item in db_pola)
            {
                try
                {
                    // Duplicate names are skipped, so the first column with a given Name supplies
                    // both the entry and the map value.
                    if (!possibleDataColumns.ContainsKey(item.Name))
                    {
                        _cd.Add(new PriorityCompletionData(namePrefix + item.Name + nameSuffix, "Field", 0, 0));
                        possibleDataColumns.Add(item.Name, item);
                    }
                }
                catch (System.Exception ex)
                {
                    // A failure for one column is shown in a dialog, and the loop goes on with the
                    // next column.
                    new ExceptionDialog(ex).Show();
                }
            }

            foreach (string keyword in keywords)
            {
                _cd.Add(new PriorityCompletionData(keyword, "Keyword", 1, 0));
            }

            cd = _cd.ToArray();
        }

        /// <summary>
        /// Reads keyword lists from a highlighting XML stream. Each KeyWords element whose name
        /// attribute is not Punctuation contributes the word attribute of every Key element under
        /// it that has attributes.
        /// </summary>
        private void loadKeywords(Stream file)
        {
            XmlDocument xd = new XmlDocument();
            // With no resolver, external resources referenced by the XML are not fetched while
            // loading.
            xd.XmlResolver = null;
            xd.Load(file);
            XmlNodeList xnl = xd.GetElementsByTagName("KeyWords");

            foreach (XmlElement xn in xnl)
            {
                
                if (xn.HasAttributes && xn.Attributes["name"].InnerText != "Punctuation")
                {
                    XmlNodeList xn2 = xn.GetElementsByTagName("Key");
                    foreach (XmlElement ke in xn2)
                    {
                        if (ke.HasAttributes)
                        {
                            // Words are appended without removing duplicates; the constructor
                            // calls this method once.
                            keywords.Add(ke.Attributes["word"].InnerText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one error and a CRLF to errors.
        /// </summary>
        private void CompilationError(string Error)
        {
            errors = errors + Error + "\r\n";
        }

        #endregion private member methods

        #region element events
        /// <summary>
        /// [Save and Close] 
        /// </summary>
        private void btnSaveClose_Click(object sender, EventArgs e)
        {
            // CompileAndSave as written returns true, so this sets DialogResult to OK, which
            // closes the form. FormClosing then finds no difference, because modText was just
            // updated from the same text.
            if (CompileAndSave())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// [Save and Close] 
        /// </summary>
        private void tsmiSaveAndClose_Click(object sender, EventArgs e)
        {
            if (CompileAndSave())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// [Close] 
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancel closes the form, but FormClosing may still offer to save, and answering Yes
            // there turns the result into OK.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// [Close] 
        /// </summary>
        private void tsmiClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// [Comiple]
        /// </summary>
        private void btnCompile_Click(object sender, EventArgs e)
        {
            // Compile also commits: CompileAndSave updates modText, so EditedText returns this
            // text even if the dialog is later cancelled without further edits.
            CompileAndSave();
        }

        /// <summary>
        /// [Comiple]
        /// </summary>
        private void tsmiCompile_Click(object sender, EventArgs e)
        {
            CompileAndSave();
        }

        /// <summary>
        /// [Find]
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            // Replace uses the same Find call with true instead of false.
            editor.Find(false);
        }

        /// <summary>
        /// [Find]
        /// </summary>
        private void tsmiFind_Click(object sender, EventArgs e)
        {
            editor.Find(false);
        }

        /// <summary>
        /// [Replace]
        /// </summary>
        private void btnReplace_Click(object sender, EventArgs e)
        {
            editor.Find(true);
        }

        /// <summary>
        /// [Replace]
        /// </summary>
        private void tsmiReplace_Click(object sender, EventArgs e)
        {
            editor.Find(true);
        }

        /// <summary>
        /// Returns true when the current expression, converted to id form, differs from modText.
        /// </summary>
        private bool TextCheck()
        {
            // In the visual view, its source is first copied into the text editor in id form, so
            // this check also overwrites editor.Text.
            if(!CSEditor)
            {
                editor.Text = FromToReplace(editorControl.ToSource(), false);
            }

            // Example in SQL mode with Price mapped to C1: a modText of [C1] > 5 and an editor
            // text of [Price] > 5 compare equal, so there is no prompt.
            if (modText != FromToReplace(editor.Text, false))
                return true;
            else
                return false;
                
        }


        /// <summary>
        /// Runs on every close, including those started by setting DialogResult or by Ctrl+S. It
        /// marks the dialog modified and asks Yes, No or Cancel only when TextCheck reports a
        /// change.
        /// </summary>
        private void EditorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
           if(TextCheck())
            {
                dialogModified = true;

                DialogResult diRes = MessageBox.Show(txtSaveYourChanges, txtConfirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

	            if (diRes == DialogResult.Yes)
		        {
			        // Yes saves and closes with OK. The branch that cancels the close is reached
			        // only if CompileAndSave returns false.
			        if (!CompileAndSave())
			        {
				        e.Cancel = true;
                    }
			        else
			        {	
				        this.DialogResult = DialogResult.OK;			
			        }
		        }

		        // Cancel keeps the form open. No lets the close go on with the DialogResult
		        // already set, leaving modText unchanged.
		        if (diRes == DialogResult.Cancel)
		        {
			        e.Cancel = true;
		        }
            }
        }
        #endregion element events

        private void lookUpListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editor.LookupTable();
        }

        /// <summary>
        /// Both toggles flip the ShowLineNumbers property, which writes through to the editor.
        /// </summary>
        private void tsmiShowLineNumbers_Click(object sender, EventArgs e)
        {
            ShowLineNumbers = ! ShowLineNumbers;
        }

        private void btnShowLineNumbers_Click(object sender, EventArgs e)
        {
            ShowLineNumbers = !ShowLineNumbers;
        }

        /// <summary>
        /// Applies readOnly to the text editor and to the replace, lookup and save actions. Find,
        /// Compile and Close stay usable.
        /// </summary>
        private void ReadOnlyControls()
        {
            editor.ReadOnly = readOnly;
            btnReplace.Enabled = !readOnly;
            btnSaveClose.Enabled = !readOnly;
            tsmiLookUpList.Enabled = !readOnly;
            tsmiReplace.Enabled = !readOnly;
            tsmiSaveAndClose.Enabled = !readOnly;
        }

        /// <summary>
        /// Replaces every occurrence of one token with another in buffer. back swaps the direction,
        /// so the same from/to pair serves both conversions.
        /// </summary>
        private static void ReplaceInBuffer(StringBuilder buffer, string from, string to, bool back)
        {
            string find = back ? to : from;
            string replacement = back ? from : to;
            string pattern = Regex.Escape(find);

            // A word-boundary guard is added only at an end that is an identifier character.
            // [Price] starts and ends with brackets and needs none, while a bare id C1 gets both
            // guards, so it does not match inside C10 or XC1. An empty find string makes find[0]
            // throw.
            if (IsIdentifierChar(find[0]))
            {
                pattern = @"(?<![\w])" + pattern;
            }

            if (IsIdentifierChar(find[find.Length - 1]))
            {
                pattern = pattern + @"(?![\w])";
            }

            // A MatchEvaluator inserts replacement literally, so a $ in a name or id is not read
            // as a substitution. The buffer is then refilled with the result.
            string result = Regex.Replace(buffer.ToString(), pattern, m => replacement);
            buffer.Length = 0;
            buffer.Append(result);
        }

        /// <summary>
        /// Letters, digits and underscore; used to decide where a regex word-boundary guard is
        /// needed.
        /// </summary>
        private static bool IsIdentifierChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

		/// <summary>
		/// Provides substitute source to editor source with variables
		/// </summary>
		/// <param name="expression">original string</param>
		/// <param name="back">reverse</param>
		/// <returns>string with substituted variable names</returns>
        /// <remarks>Variable identifiers lays between <see cref="namePrefix"/> and <see cref="nameSuffix"/> after conversion</remarks>
        private string FromToReplace(string expression, bool back)
        {
            // Works on a copy of expression. Columns are processed in db_pola order, each
            // replacement running on the output of the previous one. Example with Name Price and
            // IdStr C1 in SQL mode: back=false turns [Price] > 5 into [C1] > 5, and back=true
            // turns it back.
            StringBuilder sb = new StringBuilder(expression);

            foreach (NameIdStrDbType col in db_pola)
            {
                StringBuilder _from = new StringBuilder(col.Name.Length + 2);
                _from.Append(namePrefix).Append(col.Name).Append(nameSuffix);
                StringBuilder _to = new StringBuilder(col.IdStr.Length);
                _to.Append(idStrPrefix).Append(col.IdStr).Append(idStrSuffix);
                ReplaceInBuffer(sb, _from.ToString(), _to.ToString(), back);
            }

            string rs = sb.ToString();

            // v případe, že na konci zčíná komentář úplně na konci bez nového řádku (v delimiteru) projeví se to jako 
            int lsc = rs.LastIndexOf("--", StringComparison.Ordinal);

            // If the last -- has no CRLF anywhere after it, a line break is appended, so a line
            // comment on the final line always ends with a newline. Example: a > 1 -- note gets a
            // newline. Only the last occurrence is checked.
            if ((lsc >= 0) && (rs.IndexOf("\r\n", lsc) < 0))
            {
                rs = sb.AppendLine().ToString();
            }

            return rs;
        }

        /// <summary>
        /// Commits the current expression. It copies the visual source into the text editor when
        /// that view is active, stores the id form in modText, then runs the optional data-space
        /// compile. It returns true whether or not compile errors occur; errors are only shown in
        /// the error pane.
        /// </summary>
        private bool CompileAndSave()
        {
            if (!CSEditor)
            {
                editor.Text = FromToReplace(editorControl.ToSource(), false);
            }

            modText = FromToReplace(editor.Text, false);

            // CompileDataSpace compiles editor.Text as it stands, not the converted modText.
            CompileDataSpace();
            return true;
        }

        /// <summary>
        /// Compiles the editor text together with externalCode when CompileByDataSpace is set. Each
        /// reported error becomes one line in the error box, made of the localized line label, the
        /// error line number, a colon and the message, and the lower pane opens. An empty result
        /// clears and collapses the pane.
        /// </summary>
        private void CompileDataSpace()
        {
            if (!compileByDataSpace)
                return;

            List<CompilationDataSpace.FormulaInfo> compileResult = compilationDataSpace.Compile(editor.Text, externalCode);

			if (compileResult.Count > 0)
			{
                StringBuilder sb = new StringBuilder();

                foreach (CompilationDataSpace.FormulaInfo errInfo in compileResult)
				{
					sb.AppendLine(string.Format("{0} {1}: {2}", ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "Compilation.Line"), errInfo.ErrorLine, errInfo.ErrorMessage));
				}

				ErrorTextBox.Text = sb.ToString();
				splitContainer.Panel2Collapsed = false;
			}
			else
			{
				ClearAndHideErrors();
			}
        }

        #region ILocalizable members
        private void LoadTextResources()
        {
			this.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Selection_text");
			string ctrl = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Ctrl");

			// Each tooltip is followed by its shortcut; the Ctrl word itself comes from the
			// resources.
			btnSaveClose.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveAndClose") + " " + ctrl + "+S";
			btnClose.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Close") + " Escape";
			btnCompile.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Compile") + " F6";
			btnFind.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find") + " " + ctrl + "+F";
			btnReplace.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace") + " " + ctrl + "+H";
			btnShowLineNumbers.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowLineNumbers");

			tsmiSaveAndClose.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveAndClose");
			tsmiClose.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Close");
			tsmiCompile.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Compile");
			tsmiFind.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find");
			tsmiReplace.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace");
			tsmiLookUpList.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.LookUpList");
			tsmiShowLineNumbers.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowLineNumbers");

			// Both strings are used by the save prompt in FormClosing.
			txtConfirm = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Confirm");
			txtSaveYourChanges = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveYourChanges");

            btnChangeEditor.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowHideVisualEditor");
            btnClearEditor.ToolTipText = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ClearFormula");
            tsmiChangeEditor.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowCSharpEditor");
            tsmiChangeEditor2.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowVisualEditor");
            tsmiClearFormula.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ClearFormula");
            tsmiClearFormula2.Text = ResourceText.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ClearFormula");
        }

        /// <summary>
        /// Replaces the designer images with icons from this assembly. The switch button and both
        /// switch items share one icon, as do the three clear actions.
        /// </summary>
        private void LoadImageResources()
        {
            this.Icon = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Designer.ico");
            btnClose.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Cancel.ico").ToBitmap();
            btnSaveClose.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "OK.ico").ToBitmap();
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

            btnChangeEditor.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "4.ico").ToBitmap();
            btnClearEditor.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "New.ico").ToBitmap();
            tsmiChangeEditor.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "4.ico").ToBitmap();
            tsmiChangeEditor2.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "4.ico").ToBitmap();
            tsmiClearFormula.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "New.ico").ToBitmap();
            tsmiClearFormula2.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "New.ico").ToBitmap();
        }

        /// <summary>
        /// Lokalizace a nahrání textu na podporovaných částech formuláře
        /// </summary>
        public void Localize()
        {
            // Texts first, then images. The constructor calls this right after
            // InitializeComponent.
            LoadTextResources();
            LoadImageResources();
        }
        #endregion

        /// <summary>
        /// [Clear Expression]
        /// </summary>
        private void btnClearEditor_Click(object sender, EventArgs e)
        {
            ClearFormula();
        }

        /// <summary>
        /// [Change Editor]
        /// </summary>
        private void btnChangeEditor_Click(object sender, EventArgs e)
        {

            // Toggles between the two views according to CSEditor.
            if (CSEditor)
            {
                SwitchToVisualEditor();
            }
            else
            {
                SwitchToCSEditor();
            }
        }

        /// <summary>
        /// [Clear Expression]
        /// </summary>
        private void tsmiClearFormula2_Click(object sender, EventArgs e)
        {
            ClearFormula();
        }

        /// <summary>
        /// [Change Editor]
        /// </summary>
        private void tsmiChangeEditor2_Click(object sender, EventArgs e)
        {
            // This item sits in the text editor's menu, so it only switches toward the visual
            // view.
            SwitchToVisualEditor();
        }

        /// <summary>
        /// [Clear Expression]
        /// </summary>
        private void tsmiClearFormula_Click(object sender, EventArgs e)
        {
            ClearFormula();
        }

        /// <summary>
        /// [Change Editor]
        /// </summary>
        private void tsmiChangeEditor_Click(object sender, EventArgs e)
        {
            // This item was moved into the visual editor's menu by the constructor, so it only
            // switches back to the text view.
            SwitchToCSEditor();
        }

        /// <summary>
        /// Empties both views, the visual one by parsing an empty source. modText is untouched, so
        /// closing afterwards prompts if the stored expression was not empty.
        /// </summary>
        private void ClearFormula()
        {
            editorControl.FromSource("");
            editor.Text = "";
            editor.Refresh();
        }

        /// <summary>
        /// Find, Replace, line numbers and lookup act on the text editor only, so they are enabled
        /// exactly while it is active.
        /// </summary>
        private void EnableButtons()
        {
            btnFind.Enabled = CSEditor;
            btnReplace.Enabled = CSEditor;
            btnShowLineNumbers.Enabled = CSEditor;
            tsmiFind.Enabled = CSEditor;
            tsmiReplace.Enabled = CSEditor;
            tsmiLookUpList.Enabled = CSEditor;
            tsmiShowLineNumbers.Enabled = CSEditor;
        }

        /// <summary>
        /// Maps a column's DbType to a visual-editor type. The listed types, Unknown included,
        /// become String, and every other DbType becomes Double.
        /// </summary>
        private EditorContext.DataType GetType(NameIdStrDbType col)
        {
            DbType _dbType = col.Type;

            if (_dbType == DbType.String
                || _dbType == DbType.DBoolean
                || _dbType == DbType.DDateTime
                || _dbType == DbType.DFloat
                || _dbType == DbType.DIntegral
                || _dbType == DbType.DNumeric
                || _dbType == DbType.Unknown
                )
            {
                return EditorContext.DataType.String;
            }
            else
            {
                return EditorContext.DataType.Double;
            }
        }

        /// <summary>
        /// Refills the visual editor's variables from possibleDataColumns, one per distinct column
        /// name. With useNames false, each variable's id is IdStr and its token the id form, [C1]
        /// in SQL mode or C1 in C# mode; with true, both use the name, as in [Price].
        /// possibleDataColumns must already be built by the completion handler, and any exception
        /// is caught here.
        /// </summary>
        private void InitEditorControlVariables(bool useNames = false)
        {
            try
            {

                List<EditorContext.VariableStatement> statements = new List<EditorContext.VariableStatement>(possibleDataColumns.Keys.Count);

                foreach (string key in possibleDataColumns.Keys)
                {
                    NameIdStrDbType col = possibleDataColumns[key];

                    if (useNames)
                    {
                        statements.Add
                        (
                            new EditorContext.VariableStatement
                            (
                                col.Name,
                                namePrefix + col.Name + nameSuffix,
                                col.Name,
                                col.Name,
                                string.Empty,
                                GetType(col)
                            )
                        );
                    }
                    else
                    {
                        statements.Add
                        (
                            new EditorContext.VariableStatement
                            (
                                col.IdStr,
                                idStrPrefix + col.IdStr + idStrSuffix,
                                col.Name,
                                col.Name,
                                string.Empty,
                                GetType(col)
                            )
                        );
                    }
                }

                // Clearing first means repeated calls, such as those from SwitchToVisualEditor, do
                // not pile up duplicate variables.
                editorControl.Context.Variables.Clear();

                // výchozí hodnotu předat zvlášt a tím zajistit že nikdy nebude ve statementech
                editorControl.Context.SetDefaultVariable();

                // VariableSorter orders by Name using a culture-aware string comparison.
                statements.Sort(VariableSorter);

                editorControl.Context.Variables.AddRange(statements);
            }
            catch (Exception ex)
            {

                new ExceptionDialog(ex);
            }
        }

        private int VariableSorter(EditorContext.VariableStatement a, EditorContext.VariableStatement b)
        {
            return string.Compare(a.Name, b.Name);
        }

        /// <summary>
        /// Does nothing when the visual view is already active. Otherwise it refreshes columns and
        /// variables, converts the text to id form and parses it. On a failed parse the user may
        /// cancel and stay in the text editor; OK switches anyway, showing whatever the visual
        /// editor accepted.
        /// </summary>
        private void SwitchToVisualEditor()
        {
            switch (CSEditor)
            {
                // jsme v textovém editoru
                case true:
                    ICompletionData[] ddca;
                    EditorDialog_OnGetCompletionData(out ddca, editor.Text, 0);

                    InitEditorControlVariables();

                    bool apply = true;

                    // Names become ids here, matching the ids registered by
                    // InitEditorControlVariables.
                    string str = FromToReplace(editor.Text, false);

                    if (editorControl.FromSource(str) != EditorControl.FromSourceInfo.Ok)
                    {
                        if (MessageBox.Show(Editor.GetLocalText("FormulaEditor.ExecutionOfEditorWillEraseAllUserChanges"), string.Empty, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                        {
                            apply = false;
                        }
                    }

                    if (apply)
                    {
                        // The view flips only here. After Cancel, CSEditor stays true and nothing
                        // is hidden.
                        CSEditor = false;
                        splitContainer.Visible = false;
                        editorControl.Visible = true;
                        EnableButtons();
                    }

                    break;
                default:  // už jsme ve vizuálu
                    break;
            }
        }

        private void SwitchToCSEditor()
        {
            SwitchToCSEditor(true);
        }

        /// <summary>
        /// Does nothing when the text view is already active. Otherwise it shows the split
        /// container and hides the visual editor. When copyData is true, it also replaces the text
        /// with the visual source converted back to names, for example [C1] &gt; 5 becomes [Price]
        /// &gt; 5.
        /// </summary>
        private void SwitchToCSEditor(bool copyData)
        {
            switch (CSEditor)
            {
                // jsme ve vizuálním editoru
                case false:
                    CSEditor = true;
                    splitContainer.Visible = true;
                    editorControl.Visible = false;

                    if (copyData)
                    {
                        string visualSource = editorControl.ToSource();
                        string textSource = FromToReplace(visualSource, true);
                        editor.Text = textSource;
                    }
                    EnableButtons();

                    break;
                default:  // už jsme v TXT
                    break;
            }
        }


		/// <summary>
		/// An App-Defined method, which cleans up memory.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, which holds both context menus, and then lets the
            // base Form dispose its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. The text editor and error box share a horizontal
        /// split container, and editorControl is docked to fill the same area; the Switch methods
        /// decide which of the two is visible. Menu shortcuts are Ctrl+S, F6, Ctrl+F, Ctrl+H and
        /// Ctrl+Space. The designer texts, the images and all five editorContext1 values are
        /// overwritten later by Localize and the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectionEditor));
            EditorContext editorContext1 = new EditorContext();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.tsmiSaveAndClose = new ToolStripMenuItem();
            this.tsmiClose = new ToolStripMenuItem();
            this.tsmiCompile = new ToolStripMenuItem();
            this.tsmiFind = new ToolStripMenuItem();
            this.tsmiReplace = new ToolStripMenuItem();
            this.tsmiLookUpList = new ToolStripMenuItem();
            this.tsmiShowLineNumbers = new ToolStripMenuItem();
            this.tsmiClearFormula2 = new ToolStripMenuItem();
            this.tsmiChangeEditor2 = new ToolStripMenuItem();
            this.splitContainer = new SplitContainer();
            this.editor = new Editor();
            this.ErrorTextBox = new TextBox();
            this.toolStrip = new ToolStrip();
            this.btnSaveClose = new ToolStripButton();
            this.btnClose = new ToolStripButton();
            this.btnCompile = new ToolStripButton();
            this.btnFind = new ToolStripButton();
            this.btnReplace = new ToolStripButton();
            this.btnShowLineNumbers = new ToolStripButton();
            this.btnClearEditor = new ToolStripButton();
            this.btnChangeEditor = new ToolStripButton();
            this.statusStrip = new StatusStrip();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.tsmiClearFormula = new ToolStripMenuItem();
            this.tsmiChangeEditor = new ToolStripMenuItem();
            this.editorControl = new EditorControl();
            this.contextMenuStrip.SuspendLayout();
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.tsmiSaveAndClose,
            this.tsmiClose,
            this.tsmiCompile,
            this.tsmiFind,
            this.tsmiReplace,
            this.tsmiLookUpList,
            this.tsmiShowLineNumbers,
            this.tsmiClearFormula2,
            this.tsmiChangeEditor2});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(202, 202);
            // 
            // tsmiSaveAndClose
            // 
            this.tsmiSaveAndClose.Name = "tsmiSaveAndClose";
            this.tsmiSaveAndClose.ShortcutKeys = Keys.Control | Keys.S;
            this.tsmiSaveAndClose.Size = new Size(201, 22);
            this.tsmiSaveAndClose.Text = "Save and Close";
            this.tsmiSaveAndClose.Click += new EventHandler(this.tsmiSaveAndClose_Click);
            // 
            // tsmiClose
            // 
            this.tsmiClose.Name = "tsmiClose";
            this.tsmiClose.Size = new Size(201, 22);
            this.tsmiClose.Text = "Close";
            this.tsmiClose.Click += new EventHandler(this.tsmiClose_Click);
            // 
            // tsmiCompile
            // 
            this.tsmiCompile.Name = "tsmiCompile";
            this.tsmiCompile.ShortcutKeys = Keys.F6;
            this.tsmiCompile.Size = new Size(201, 22);
            this.tsmiCompile.Text = "Compile";
            this.tsmiCompile.Click += new EventHandler(this.tsmiCompile_Click);
            // 
            // tsmiFind
            // 
            this.tsmiFind.Name = "tsmiFind";
            this.tsmiFind.ShortcutKeys = Keys.Control | Keys.F;
            this.tsmiFind.Size = new Size(201, 22);
            this.tsmiFind.Text = "Find";
            this.tsmiFind.Click += new EventHandler(this.tsmiFind_Click);
            // 
            // tsmiReplace
            // 
            this.tsmiReplace.Name = "tsmiReplace";
            this.tsmiReplace.ShortcutKeys = Keys.Control | Keys.H;
            this.tsmiReplace.Size = new Size(201, 22);
            this.tsmiReplace.Text = "Replace";
            this.tsmiReplace.Click += new EventHandler(this.tsmiReplace_Click);
            // 
            // tsmiLookUpList
            // 
            this.tsmiLookUpList.Name = "tsmiLookUpList";
            this.tsmiLookUpList.ShortcutKeys = Keys.Control | Keys.Space;
            this.tsmiLookUpList.Size = new Size(201, 22);
            this.tsmiLookUpList.Text = "LookUp List";
            this.tsmiLookUpList.Click += new EventHandler(this.lookUpListToolStripMenuItem_Click);
            // 
            // tsmiShowLineNumbers
            // 
            this.tsmiShowLineNumbers.Name = "tsmiShowLineNumbers";
            this.tsmiShowLineNumbers.Size = new Size(201, 22);
            this.tsmiShowLineNumbers.Text = "Show Line Numbers";
            this.tsmiShowLineNumbers.Click += new EventHandler(this.tsmiShowLineNumbers_Click);
            // 
            // tsmiClearFormula2
            // 
            this.tsmiClearFormula2.Name = "tsmiClearFormula2";
            this.tsmiClearFormula2.Size = new Size(201, 22);
            this.tsmiClearFormula2.Text = "Clear Formula";
            this.tsmiClearFormula2.Click += new EventHandler(this.tsmiClearFormula2_Click);
            // 
            // tsmiChangeEditor2
            // 
            this.tsmiChangeEditor2.Name = "tsmiChangeEditor2";
            this.tsmiChangeEditor2.Size = new Size(201, 22);
            this.tsmiChangeEditor2.Text = "Change Editor";
            this.tsmiChangeEditor2.Click += new EventHandler(this.tsmiChangeEditor2_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.editor);
            this.splitContainer.Panel2.Controls.Add(this.ErrorTextBox);
            this.splitContainer.Size = new Size(549, 340);
            this.splitContainer.SplitterDistance = 261;
            this.splitContainer.TabIndex = 12;
            // 
            // editor
            // 
            this.editor.ArrayCompletion = null;
            this.editor.AutoScroll = true;
            this.editor.AutoSize = true;
            this.editor.BackColor = SystemColors.Control;
            this.editor.CloseParentFormOnEscape = true;
            this.editor.ContextMenuStrip = this.contextMenuStrip;
            this.editor.Dock = DockStyle.Fill;
            this.editor.IsReadOnly = false;
            this.editor.Location = new Point(0, 0);
            this.editor.Name = "editor";
            this.editor.ReadOnly = false;
            this.editor.ShowLineNumbers = false;
            this.editor.ShowSpaces = true;
            this.editor.ShowTabs = true;
            this.editor.ShowVRuler = false;
            this.editor.Size = new Size(549, 261);
            this.editor.TabIndex = 9;
            // 
            // ErrorTextBox
            // 
            this.ErrorTextBox.Dock = DockStyle.Fill;
            this.ErrorTextBox.Location = new Point(0, 0);
            this.ErrorTextBox.Multiline = true;
            this.ErrorTextBox.Name = "ErrorTextBox";
            this.ErrorTextBox.ReadOnly = true;
            this.ErrorTextBox.ScrollBars = ScrollBars.Both;
            this.ErrorTextBox.Size = new Size(549, 75);
            this.ErrorTextBox.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.btnSaveClose,
            this.btnClose,
            this.btnCompile,
            this.btnFind,
            this.btnReplace,
            this.btnShowLineNumbers,
            this.btnClearEditor,
            this.btnChangeEditor});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.Professional;
            this.toolStrip.Size = new Size(549, 25);
            this.toolStrip.TabIndex = 13;
            this.toolStrip.Text = "toolStrip1";
            // 
            // btnSaveClose
            // 
            this.btnSaveClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnSaveClose.Image = (Image)resources.GetObject("btnSaveClose.Image");
            this.btnSaveClose.ImageTransparentColor = Color.Magenta;
            this.btnSaveClose.Name = "btnSaveClose";
            this.btnSaveClose.Size = new Size(23, 22);
            this.btnSaveClose.Text = "toolStripButton2";
            this.btnSaveClose.ToolTipText = "Save and close";
            this.btnSaveClose.Click += new EventHandler(this.btnSaveClose_Click);
            // 
            // btnClose
            // 
            this.btnClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnClose.Image = (Image)resources.GetObject("btnClose.Image");
            this.btnClose.ImageTransparentColor = Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(23, 22);
            this.btnClose.Text = "toolStripButton1";
            this.btnClose.ToolTipText = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnCompile
            // 
            this.btnCompile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnCompile.Image = (Image)resources.GetObject("btnCompile.Image");
            this.btnCompile.ImageTransparentColor = Color.Magenta;
            this.btnCompile.Name = "btnCompile";
            this.btnCompile.Size = new Size(23, 22);
            this.btnCompile.Text = "toolStripButton1";
            this.btnCompile.ToolTipText = "Compile";
            this.btnCompile.Click += new EventHandler(this.btnCompile_Click);
            // 
            // btnFind
            // 
            this.btnFind.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnFind.Image = (Image)resources.GetObject("btnFind.Image");
            this.btnFind.ImageTransparentColor = Color.Magenta;
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new Size(23, 22);
            this.btnFind.Text = "toolStripButton1";
            this.btnFind.ToolTipText = "Find";
            this.btnFind.Click += new EventHandler(this.btnFind_Click);
            // 
            // btnReplace
            // 
            this.btnReplace.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnReplace.Image = (Image)resources.GetObject("btnReplace.Image");
            this.btnReplace.ImageTransparentColor = Color.Magenta;
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new Size(23, 22);
            this.btnReplace.Text = "toolStripButton1";
            this.btnReplace.ToolTipText = "Replace";
            this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
            // 
            // btnShowLineNumbers
            // 
            this.btnShowLineNumbers.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnShowLineNumbers.Image = (Image)resources.GetObject("btnShowLineNumbers.Image");
            this.btnShowLineNumbers.ImageTransparentColor = Color.Magenta;
            this.btnShowLineNumbers.Name = "btnShowLineNumbers";
            this.btnShowLineNumbers.Size = new Size(23, 22);
            this.btnShowLineNumbers.Text = "toolStripButton1";
            this.btnShowLineNumbers.Click += new EventHandler(this.btnShowLineNumbers_Click);
            // 
            // btnClearEditor
            // 
            this.btnClearEditor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnClearEditor.Image = (Image)resources.GetObject("btnClearEditor.Image");
            this.btnClearEditor.ImageTransparentColor = Color.Magenta;
            this.btnClearEditor.Name = "btnClearEditor";
            this.btnClearEditor.Size = new Size(23, 22);
            this.btnClearEditor.Text = "toolStripButton1";
            this.btnClearEditor.Click += new EventHandler(this.btnClearEditor_Click);
            // 
            // btnChangeEditor
            // 
            this.btnChangeEditor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnChangeEditor.Image = (Image)resources.GetObject("btnChangeEditor.Image");
            this.btnChangeEditor.ImageTransparentColor = Color.Magenta;
            this.btnChangeEditor.Name = "btnChangeEditor";
            this.btnChangeEditor.Size = new Size(23, 22);
            this.btnChangeEditor.Text = "toolStripButton1";
            this.btnChangeEditor.Click += new EventHandler(this.btnChangeEditor_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Location = new Point(0, 365);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = ToolStripRenderMode.Professional;
            this.statusStrip.Size = new Size(549, 22);
            this.statusStrip.TabIndex = 14;
            this.statusStrip.Text = "statusStrip1";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] {
            this.tsmiClearFormula,
            this.tsmiChangeEditor});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new Size(150, 48);
            // 
            // tsmiClearFormula
            // 
            this.tsmiClearFormula.Name = "tsmiClearFormula";
            this.tsmiClearFormula.Size = new Size(149, 22);
            this.tsmiClearFormula.Text = "Clear Formula";
            this.tsmiClearFormula.Click += new EventHandler(this.tsmiClearFormula_Click);
            // 
            // tsmiChangeEditor
            // 
            this.tsmiChangeEditor.Name = "tsmiChangeEditor";
            this.tsmiChangeEditor.Size = new Size(149, 22);
            this.tsmiChangeEditor.Text = "Change Editor";
            this.tsmiChangeEditor.Click += new EventHandler(this.tsmiChangeEditor_Click);
            // 
            // editorControl
            // 
            editorContext1.ResultEqualSign = "=";
            editorContext1.ResultLineEnd = ";";
            editorContext1.ReturnType = EditorContext.DataType.Double;
            editorContext1.ReturnVariable = "this";
            editorContext1.Syntax = EditorContext.SyntaxType.CSharp;
            this.editorControl.Context = editorContext1;
            this.editorControl.Dock = DockStyle.Fill;
            this.editorControl.EventType = EditorControl.EditorEventType.DoubleClick;
            this.editorControl.Location = new Point(0, 25);
            this.editorControl.Name = "editorControl";
            this.editorControl.Size = new Size(549, 340);
            this.editorControl.TabIndex = 16;
            this.editorControl.Text = "editorControl1";
            // 
            // SelectionEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(549, 387);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.editorControl);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 203);
            this.Name = "SelectionEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "EditorDialog";
            this.FormClosing += new FormClosingEventHandler(this.EditorDialog_FormClosing);
            this.contextMenuStrip.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

/*
 * Hosts a formula editor for one column of a DataSpace, with a code editor (the text editor inside
 * splitContainer) and a visual editor (editorControl) over three formula parts shown as tabs:
 * expression, initial value and finalize block. InitEditorForColumn builds the column descriptors,
 * leaves out columns that depend on the edited one, shows the stored "[Name]" references as
 * readable text through FromToReplace, and picks which editor to show. Completion requests go
 * through EditorDialog_OnGetCompletionData, which also refreshes possibleDataColumns for the
 * visual editor's variable list. CompileAndSave writes the edited parts into the column's formula,
 * compiles the whole DataSpace, and puts the old parts back unless told to keep them; the closing
 * handler decides whether to write them for good. Window bounds and view options live in static
 * fields that are read from and written to FormulaEditor.cfg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using CyraVex.ApplicationSettings;
using CyraVex.DataEngine;
using CyraVex.Designer.Editor;
using CyraVex.Forms.Exceptions;
using CyraVex.Resources;
using System.Drawing;
using DalnoVo.Controls;

namespace CyraVex.Controls.ExpressionEditor
{
	using DataSpace = CyraVex.DataEngine.DataSpace;
	/// <summary>
	/// The control can be embedded in another window or shown through the static ShowDialog. Only
	/// ShowDialog sets controlIsInForm, and SaveClose and Close act only when it is set.
	/// </summary>
	public class FormulaEditor: Control, ILocalizable
	{
		#region Visual Editor

		/// <summary>
		/// Serves two uses: the two entries of cmbCalculationRange, whose Name and Description are
		/// filled later by Localize, and the code-block entries built by CollectCodeBlock, where
		/// Type tells methods from variables.
		/// </summary>
		internal class CalculationType
		{
			internal CalculationType(string name, string description)
			{
				Name = name;
				Description = description;
			}

			internal CalculationType(string name, string description, int type) : this(name, description)
			{
				Type = type;
			}

			internal string Name { set; get; }

			internal string Description { set; get; }

			/// <summary>
			/// Stays 0 when the two-argument constructor is used, as it is for the combo entries.
			/// </summary>
			internal int Type = 0;
		}

		/// <summary>
		/// Rebuilt by CollectCodeBlock on each full InitEditorForColumn call and read by
		/// CollectBlockVariables, by completion and by the function panel. It is not rebuilt when
		/// InitEditorForColumn returns early for a null DataSpace or column.
		/// </summary>
		private List<CalculationType> codeBlockElements = null;
		
		/// <summary>
		/// Builds the list of code-block methods (Type -1) and variables (0 for string, 1 for the
		/// other types) from dataSpace.Code. Only declarations before the first method match count
		/// as variables, so locals inside method bodies are left out. Identical match texts are
		/// added once.
		/// </summary>
		private void CollectCodeBlock()
		{
			codeBlockElements = new List<CalculationType>();

			// With no code block the list stays empty rather than null, so the later loops over it
			// add nothing.
			if (String.IsNullOrEmpty(dataSpace.Code))
				return;

			// Holds the match texts already taken, so a declaration that appears twice with the
			// same text yields one entry. It is cleared and reused for the variable scan.
			HashSet<String> hMatches = new HashSet<string>();

			MatchCollection mc = regexMethods.Matches(dataSpace.Code);

			foreach (Match m in mc)
			{
				if (!hMatches.Contains(m.Value))
				{
					if (m.Groups.Count == 4)
					{
						// Example: "double Calc(int x) {" gives Name "Calc" and Description
						// "double Calc(int x)", because the trailing "{" is cut off and the rest
						// is trimmed.
						codeBlockElements.Add(new CalculationType(m.Groups[3].Value, m.Value.Substring(0, m.Value.Length - 1).Trim(), -1));
					}

					hMatches.Add(m.Value);
				}
			}

			hMatches.Clear();

			// The variable scan stops at the first method match. When no method matches, it covers
			// the whole code.
			mc = regexVariables.Matches(dataSpace.Code.Substring(0, mc.Count > 0 ? mc[0].Index : dataSpace.Code.Length));

			foreach (Match m in mc)
			{
				if (!hMatches.Contains(m.Value))
				{
					if (m.Groups.Count == 4)
					{
						// Example: "string label" gives Name "label" with Type 0, and "List<int>
						// items" gives Name "items" with Type 1, since group 1 holds only the base
						// type word.
						codeBlockElements.Add(new CalculationType(
							m.Groups[3].Value,
							m.Value,
							m.Groups[1].Value == "string" ? 
								0 : 1
							));
					}
					hMatches.Add(m.Value);
				}
			}
		}

		private void CollectBlockVariables(EditorContext.VariableCollection collection)
		{
			// A localized suffix appended to the display text of each code-block variable, so
			// these can be told apart from column variables.
			String typesInCode = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "VarRef");

			foreach (CalculationType c in codeBlockElements)
			{
				// Methods (Type -1) are left out. Only variables become visual-editor variables.
				if (c.Type >= 0)
				{
					// The name fills the first, second and fourth arguments, and the match text is
					// the description. A string variable becomes a String variable; every other
					// type, including bool and the collection types, becomes Double.
					collection.Add(new EditorContext.VariableStatement(
					c.Name,
					c.Name,
					c.Name + typesInCode,
					c.Name,
					c.Description,
					c.Type == 0 ? EditorContext.DataType.String : EditorContext.DataType.Double));
				}
			}
		}

		/// <summary>
		/// Refills the visual editor's variables from possibleDataColumns, so
		/// EditorDialog_OnGetCompletionData must have run first to fill that set for the current
		/// text. Each column becomes one variable, followed by the code-block variables, and the
		/// context's return type is then taken from the edited column.
		/// </summary>
		private void InitEditorControlVariables()
		{
			try
			{
				// Trimming these characters turns a descriptor text such as "[Sales]" into "Sales"
				// for the variable's display text.
				Char[] bracketChar = new Char[] { '[', ']' };
				EditorContext.VariableCollection variables = editorControl.Context.Variables;

				variables.Clear();
				foreach (String keyColumn in possibleDataColumns)
				{
					// Every name in possibleDataColumns was taken from allColumns, so this lookup
					// finds an entry as long as allColumns has not been rebuilt in between.
					ColumnDescriptor descriptorColumn = this.allColumns[keyColumn];
					ColumnBase column = descriptorColumn.Column;
					String col =
						descriptorColumn.ToString().Trim(bracketChar);

						variables.Add(new EditorContext.VariableStatement(
						column.Name,
						descriptorColumn.BracketName,
						col,
						column.Text,
						String.Empty,
						GetType(column)));

					// The extra ".Id" variable is added only for a non-aggregate reference column
					// whose basic type is Dimension.
					if ((column.Type & (ColumnBase.ColumnType.isAgregate | ColumnBase.ColumnType.reference_Dimension)) == ColumnBase.ColumnType.reference_Dimension && column.BasicDataType == ColumnBase.ColumnType.type_Int32)
					{
						// Example: for a column named Region the extra variable is named
						// "Region.Id" with bracket name "[Region].Id", and it is always typed
						// String whatever the column's own type.
						variables.Add(new EditorContext.VariableStatement(column.Name + ".Id",
						descriptorColumn.BracketName + ".Id",
						col + ".Id",
						column.Text + ".Id",
						String.Empty,
						EditorContext.DataType.String));
					}
				}

				CollectBlockVariables(variables);

				// GetType maps the edited column to String or Double; the default variable is set
				// only after all variables exist.
				editorControl.Context.ReturnType = GetType(editedColumn);
				editorControl.Context.SetDefaultVariable();
			}
			catch (Exception e)
			{
				// A failure while building the variables is passed to ExceptionDialog, and the
				// method returns with whatever variables were already added.
				new ExceptionDialog(e);
			}
		}

		/// <summary>
		/// Toggles between the two editors and records the choice in showSimpleEditor. That flag is
		/// saved to the settings file and decides which editor an empty formula opens in next time.
		/// </summary>
		private void btnChangeEditor_Click(object sender, EventArgs e)
		{
			if (CSEditor)
			{
				showSimpleEditor = true;
				SwitchToVisualEditor();
			}
			else
			{
				showSimpleEditor = false;
				SwitchToCSEditor();
			}
		}

		/// <summary>
		/// Before parsing, the completion call refreshes possibleDataColumns, because
		/// InitEditorControlVariables builds its variables from that set. If the text cannot be
		/// fully parsed and the user cancels, the code editor stays active.
		/// </summary>
		private void SwitchToVisualEditor()
		{
			// The completion result is discarded. With position 0 the token position becomes -1,
			// so the general branch runs and rebuilds possibleDataColumns instead of offering
			// member completion.
			EditorDialog_OnGetCompletionData(out ICompletionData[] cd, editor.Text, 0);
			InitEditorControlVariables();

			bool mantainPreVisualEditorContent = true;

			// The code editor shows readable names, so its text is translated back to the "[Name]"
			// form before the visual editor parses it.
			String prevEditorContent = FromToReplace(editor.Text, true);

			if (editorControl.FromSource(prevEditorContent) !=
						EditorControl.FromSourceInfo.Ok)
			{
				// On a parse that is not Ok the user chooses: OK switches to the visual editor
				// with whatever FromSource built, Cancel keeps the code editor.
				if (MessageBox.Show(
					CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "FormulaEditor.ExecutionOfEditorWillEraseAllUserChanges"),
					String.Empty, System.Windows.Forms.MessageBoxButtons.OKCancel)==DialogResult.Cancel)
				{
					mantainPreVisualEditorContent=false;
				}
			}


			if (mantainPreVisualEditorContent)
			{
				// CSEditor is cleared before EnableButtons runs, so the buttons that only work on
				// the code editor are turned off.
				CSEditor = false;

				splitContainer.Visible = false;
				editorControl.Visible = true;
				EnableButtons();
			}

		}

		private void SwitchToCSEditor()
		{

			SwitchToCSEditor(true);

		}

		/// <summary>
		/// copyData=false keeps the code editor text as it is instead of regenerating it from the
		/// visual editor. That is used when the visual parse was rejected.
		/// </summary>
		private void SwitchToCSEditor(bool copyData)
		{
			// Does nothing when the code editor is already shown, so repeated calls, as from
			// SaveClose or after a failed compile, do not overwrite the code text.
			if(!CSEditor)
			{
				CSEditor = true;

				splitContainer.Visible = true;
				editorControl.Visible = false;

				if (copyData)
				{
					// The visual editor produces "[Name]" references, which are translated to the
					// readable form that the code editor shows.
					String editorContent = editorControl.ToSource();
					String PreCSharpEditorContent = FromToReplace(editorContent, false);
				
					editor.Text = PreCSharpEditorContent;
				}

				EnableButtons();
			}
		}

		private void EnableButtons()
		{
			// Find, replace, line numbers and the lookup list act on the code editor's text only,
			// so their enabled state follows CSEditor.
			btnFind.Enabled = CSEditor;
			btnReplace.Enabled = CSEditor;
			btnShowLineNumbers.Enabled = CSEditor;

			tsmiFind.Enabled = CSEditor;
			tsmiReplace.Enabled = CSEditor;
			tsmiLookUpList.Enabled = CSEditor;
			tsmiShowLineNumbers.Enabled = CSEditor;
		}

		/// <summary>
		/// This item sits in the visual editor's context menu and switches to the code editor;
		/// tsmiChangeEditor2 sits in the code editor's menu and switches back.
		/// </summary>
		private void tsmiChangeEditor_Click(object sender, EventArgs e)
		{
			showSimpleEditor = false;
			SwitchToCSEditor();
		}

		private void tsmiChangeEditor2_Click(object sender, EventArgs e)
		{
			showSimpleEditor = true;
			SwitchToVisualEditor();
		}

		/// <summary>
		/// Clears the visual editor by parsing an empty source and the code editor by selecting and
		/// deleting all text. Only the visible text is cleared; the stored parts of the tabs keep
		/// their values until AcceptFormulas next runs.
		/// </summary>
		private void ClearFormula(object sender, EventArgs e)
		{
			editorControl.FromSource("");
			editor.ActiveTextAreaControl.TextArea.ClipboardHandler.SelectAll(sender, e);
			editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Delete(sender, e);
			editor.Refresh();
		}

		#endregion

		/// <summary>
		/// Shared by all instances. ShowDialog reads and updates these bounds, and
		/// SaveFormulaEditorState writes them when the process exits.
		/// </summary>
		private static int ctrlLeft = 1, ctrlTop = 0, ctrlWidth = 960, ctrlHeight = 600;
		private static bool isMaximized = false, showDetailFunction = false, showSimpleEditor = true, showLineNumbers = false;
		/// <summary>
		/// Built once in the static constructor and shared by the code-block scan and by
		/// completion.
		/// </summary>
		internal static Regex regexMethods, regexVariables;

		private static string[] keywords_list;

		/// <summary>
		/// ID of the tab whose text is currently in the editor. AcceptFormulas stores the editor
		/// text into the part for this ID, so it must lag behind ActiveTab until AcceptFormulas has
		/// run.
		/// </summary>
		private string prevTabID;
		/// <summary>
		/// The three parts being edited, kept in the stored "[Name]" form, one per tab: "0" holds
		/// the expression, "1" the initial value and "2" the finalize block.
		/// </summary>
		private string expression;
		private string initialValue;
		private string finalBlock;
		/// <summary>
		/// Cleared before each compile and filled by ExtendedErrorHandler while it runs.
		/// </summary>
		private string errors;
		private ColumnBase editedColumn;
		private DataSpace dataSpace;
		/// <summary>
		/// True while the code editor is shown. It starts true to match the designer state, where
		/// the split container is visible and editorControl is hidden.
		/// </summary>
		private bool CSEditor = true;

		/// <summary>
		/// Together with SPACE_SUFIX, wraps a measure's text as "[Space(Text)]" in
		/// MeasureDescriptor.
		/// </summary>
		private const String SPACE_PREFIX = "[Space(";
		private const String SPACE_SUFIX = ")]";

		/// <summary>
		/// The settings file holds four Int32 values (left, top, width, height) followed by a flag
		/// word. Bit 1 is the detail panel, 2 the simple editor, 4 line numbers and 8 maximized.
		/// SaveFormulaEditorState must write the same order.
		/// </summary>
		static FormulaEditor()
		{
			keywords_list = new string[] { "new", "as", "null", "switch", "bool", "false", "break", "finally", "true", "try", "case", "catch", "for", "foreach", "if", "in", "return", "decimal", "int", "void", "do", "is", "while", "double", "else", "string" };

			// A missing settings file leaves the defaults set on the static fields.
			Stream fileConfiguration = SettingsStream.Open("FormulaEditor.cfg", SettingsStream.OpenMode.Read);
			if (fileConfiguration != null)
			{
				BinaryReader br = new BinaryReader(fileConfiguration);
				// A file that ends early throws EndOfStreamException, which is an IOException.
				// Values read before that point are kept, and the rest keep their defaults.
				try
				{
					ctrlLeft = br.ReadInt32();
					ctrlTop = br.ReadInt32();
					ctrlWidth = br.ReadInt32();
					ctrlHeight = br.ReadInt32();
					Int32 m = br.ReadInt32();
					// Example: a flag word of 6 turns on the simple editor and line numbers and
					// leaves the detail panel and maximized state off.
					showDetailFunction = (m & 1) > 0;
					showSimpleEditor = (m & 2) > 0;
					showLineNumbers = (m & 4) > 0;
					isMaximized = (m & 8) > 0;
				}
				catch (IOException)
				{
				}
				finally
				{
					br.Close();
				}
			}

			// Group 3 is the method or variable name. The callers rely on Groups.Count == 4.
			String METHODS = @"\b(\w+\b(\s|\[\]|\<.*\>))\s*(\w+)\b\s*\(.*\)\s*{";
			// The lookahead (?!\() keeps a name that is directly followed by "(" from counting as
			// a variable, so method declarations with these return types are not taken for
			// variables.
			String VARIABLES = @"\b(string|double|int|long|bool|doubleType|DatePoint|MeasureSpace|ColumnBase|Dictionary|HashSet|List)(\[\]|\<.*\>)*\s+(\w+)\b(?!\()";

			regexMethods = new Regex(METHODS);
			regexVariables = new Regex(VARIABLES);

			// The state is saved once, when the process exits, and covers the last values left by
			// every editor opened during the run.
			AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);
		}

		/// <summary>
		/// Returns true only when there is no formula or all three parts are empty.
		/// </summary>
		public static bool FormulaIsValid(FormulaDescriptor formula)
		{
			return formula == null || (String.IsNullOrEmpty(formula.Expression) && String.IsNullOrEmpty(formula.InitialValue) && String.IsNullOrEmpty(formula.FinalizeBlock));
		}

		// PROPERTIES

		public bool ReadOnly
		{
			// Setting ReadOnly updates the controls at once through ReadOnlyControls.
			get { return readOnly; }
			set
			{
				this.readOnly = value;
				ReadOnlyControls();
			}
		}
		private bool readOnly;

		/// <summary>
		/// Set by CompileAndSave when a compile changed the stored formula, and by the closing
		/// handler when the edited text differs from the stored text.
		/// </summary>
		public bool DialogModified { get { return dialogModified; } }
		private bool dialogModified = false;

		public bool ShowLineNumbers
		{
			get
			{
				return showLineNumbers;
			}
			set
			{
				// The static field is updated too, so the choice carries over to later editors and
				// to the settings file.
				showLineNumbers = value;
				editor.EditorControl.ShowLineNumbers = showLineNumbers;
			}
		}

		/// <summary>
		/// When true, the closing handler offers to keep a formula that failed to compile instead
		/// of refusing to close.
		/// </summary>
		public bool AllowSaveIfBad { get; set; }

		// CONSTRUCTOR/DESTRUCTOR

		Image calculateAll, calculatePart, bmpFunction;

		/// <summary>
		/// The tabs and combo entries must exist before Localize runs, because it sets their texts
		/// by index and casts the combo items to CalculationType.
		/// </summary>
		public FormulaEditor()
		{
			InitializeComponent();

			// The IDs "0", "1" and "2" pick the expression, initial value and finalize block in
			// AcceptFormulas, UpdateEditedText and the tab-switch handler.
			this.tabPageControl.Tabs.Add(new TabPageItem(String.Empty, "0", null));
			this.tabPageControl.Tabs.Add(new TabPageItem(String.Empty, "1", null));
			this.tabPageControl.Tabs.Add(new TabPageItem(String.Empty, "2", null));

			cmbCalculationRange.Items.Add(new CalculationType(String.Empty, String.Empty));
			cmbCalculationRange.Items.Add(new CalculationType(String.Empty, String.Empty));

			Localize();
			
			cmbCalculationRange.DrawItem += new DrawItemEventHandler(cmbCalculationRange_DrawItem);

			prevTabID = "0";

			this.tabPageControl.OnSelectedTab += new TabPageControl.SelectionTabDelegate(tabPageControl_OnSelectedTab);

			this.editor.Font = new System.Drawing.Font("Consolas", 10);
			// Square brackets delimit column and measure references; with
			// MarkErrorsOnDelimitedKeywords set, MarkAllErrors checks them against allColumns and
			// allMeasures.
			this.editor.startDelimiter = '[';
			this.editor.stopDelimiter = ']';
			this.editor.EditorControl.ShowLineNumbers = showLineNumbers;
			this.editor.MarkErrorsOnDelimitedKeywords = true;
			this.editor.LoadHighlightingStrategy(GetType(), "EditorHighlight.xml", "C#Measures");
			this.editor.DotCallsCompletionWindow = true;

			// An existing context menu keeps its items and gets a separator before the two added
			// entries; a missing one is created first.
			if (this.editorControl.ContextMenuStrip == null)
				this.editorControl.ContextMenuStrip = new ContextMenuStrip();
			else if (this.editorControl.ContextMenuStrip.Items.Count > 0)
				this.editorControl.ContextMenuStrip.Items.Add(new ToolStripSeparator());

			this.editorControl.ContextMenuStrip.Items.Add(this.tsmiClearFormula);
			this.editorControl.ContextMenuStrip.Items.Add(this.tsmiChangeEditor);

			// The visual editor names the result "[Result]", replacing the "this" set in
			// InitializeComponent, so its output uses the stored spelling that FromToReplace
			// translates to "this" for the code editor.
			editorControl.Context.ReturnVariable = "[Result]";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
		{
			SaveFormulaEditorState();
		}

		/// <summary>
		/// Writes the same five Int32 values in the same order that the static constructor reads.
		/// Example: with the detail panel open and the window maximized, the flag word is 1 + 8 =
		/// 9.
		/// </summary>
		public static void SaveFormulaEditorState()
		{
			// When the settings stream cannot be opened, nothing is written.
			Stream fileConfiguration = SettingsStream.Open("FormulaEditor.cfg", SettingsStream.OpenMode.Write);
			if (fileConfiguration != null)
			{
				BinaryWriter bw = new BinaryWriter(fileConfiguration);

				bw.Write(ctrlLeft);
				bw.Write(ctrlTop);
				bw.Write(ctrlWidth);
				bw.Write(ctrlHeight);

				Int32 d = (showDetailFunction ? 1 : 0) + (showSimpleEditor ? 2 : 0) + (showLineNumbers ? 4 : 0) + (isMaximized ? 8 : 0);
				bw.Write(d);
				bw.Close();
			}

		}

		private System.ComponentModel.IContainer components;
		private DalnoVo.Controls.TabPageControl tabPageControl;
		private Editor editor;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TextBox ErrorTextBox;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton btnClose;
		private System.Windows.Forms.ToolStripButton btnSaveClose;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStripButton btnCompile;
		private System.Windows.Forms.ToolStripButton btnFind;
		private System.Windows.Forms.ToolStripButton btnReplace;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem tsmiCut;
		private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
		private System.Windows.Forms.ToolStripMenuItem tsmiPaste;
		private System.Windows.Forms.ToolStripMenuItem tsmiSelectAll;
		private System.Windows.Forms.ToolStripMenuItem tsmiSaveAndClose;
		private System.Windows.Forms.ToolStripMenuItem tsmiClose;
		private System.Windows.Forms.ToolStripMenuItem tsmiCompile;
		private System.Windows.Forms.ToolStripMenuItem tsmiFind;
		private System.Windows.Forms.ToolStripMenuItem tsmiReplace;
		private System.Windows.Forms.ToolStripMenuItem tsmiLookUpList;
		private System.Windows.Forms.ToolStripButton btnShowLineNumbers;
		private System.Windows.Forms.ToolStripMenuItem tsmiShowLineNumbers;
		private HelpPanel functionPanel;
		private DalnoVo.Controls.Splitter splitter1;
		private CyraVex.Designer.Editor.EditorControl editorControl;
		private System.Windows.Forms.ToolStripButton btnChangeEditor;
		private System.Windows.Forms.ToolStripMenuItem tsmiChangeEditor;
		private System.Windows.Forms.ToolStripMenuItem tsmiChangeEditor2;
		private System.Windows.Forms.ToolStripButton btnClearEditor;
		private System.Windows.Forms.ToolStripMenuItem tsmiClearFormula2;
		private System.Windows.Forms.ToolStripMenuItem tsmiClearFormula;
		private System.Windows.Forms.ComboBox cmbCalculationRange;
		
		/// <summary>
		/// Builds the control tree: a tool strip, a top panel with the tabs and the calculation
		/// combo, the split container holding the code editor, splitter, function panel and a
		/// collapsed error box, and the visual editorControl, which starts hidden. The splitter's
		/// visibility is restored from the saved detail-panel flag.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();

			EditorContext editorContext1 = new EditorContext();

			this.tabPageControl = new DalnoVo.Controls.TabPageControl();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
			this.tsmiCut = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiSaveAndClose = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiCompile = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiFind = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiReplace = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiLookUpList = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiShowLineNumbers = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiClearFormula2 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiChangeEditor2 = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.editor = new CyraVex.Controls.ExpressionEditor.Editor();
			this.splitter1 = new DalnoVo.Controls.Splitter();
			this.functionPanel = new CyraVex.Controls.ExpressionEditor.HelpPanel();
			this.ErrorTextBox = new System.Windows.Forms.TextBox();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.btnSaveClose = new System.Windows.Forms.ToolStripButton();
			this.btnClose = new System.Windows.Forms.ToolStripButton();
			this.btnCompile = new System.Windows.Forms.ToolStripButton();
			this.btnFind = new System.Windows.Forms.ToolStripButton();
			this.btnReplace = new System.Windows.Forms.ToolStripButton();
			this.btnShowLineNumbers = new System.Windows.Forms.ToolStripButton();
			this.btnClearEditor = new System.Windows.Forms.ToolStripButton();
			this.btnChangeEditor = new System.Windows.Forms.ToolStripButton();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmbCalculationRange = new System.Windows.Forms.ComboBox();
			this.editorControl = new CyraVex.Designer.Editor.EditorControl();
			this.tsmiClearFormula = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiChangeEditor = new System.Windows.Forms.ToolStripMenuItem();

			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.functionPanel.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.panel1.SuspendLayout();

			this.SuspendLayout();

			// tabPageControl

			this.tabPageControl.ActiveColor = System.Drawing.Color.Orange;
			this.tabPageControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabPageControl.DoubleBuffer = false;
			this.tabPageControl.EnforceClosingPage = false;
			this.tabPageControl.SetBounds(0, 0, 923, 21);
			this.tabPageControl.Margin = new System.Windows.Forms.Padding(4);
			this.tabPageControl.MaximumSize = new System.Drawing.Size(2048, 21);
			this.tabPageControl.MinimumSize = new System.Drawing.Size(0, 21);
			this.tabPageControl.RotateTab = false;
			this.tabPageControl.ShadowColor = System.Drawing.SystemColors.ButtonFace;
			this.tabPageControl.ShowCloseButton = false;
			this.tabPageControl.ShowCloseButtonOnPages = false;
			this.tabPageControl.ShowNavigateButton = false;
			this.tabPageControl.SwapTabsUsingMouse = false;
			this.tabPageControl.TabHeight = 20;
			this.tabPageControl.TabStop = false;
			this.tabPageControl.TabVerticalGap = 8;

			// contextMenuStrip

			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmiSaveAndClose,
			this.tsmiClose,
			this.tsmiCompile,
			new System.Windows.Forms.ToolStripSeparator(),
			this.tsmiCut,
			this.tsmiCopy,
			this.tsmiPaste,
			this.tsmiSelectAll,
			tsmiClearFormula2,
			new System.Windows.Forms.ToolStripSeparator(),
			this.tsmiFind,
			this.tsmiReplace,
			new System.Windows.Forms.ToolStripSeparator(),
			this.tsmiLookUpList,
			this.tsmiShowLineNumbers,
			this.tsmiChangeEditor2});

			this.tsmiCut.Click += new System.EventHandler(this.tsmiCut_Click);
			this.tsmiCut.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X);

			this.tsmiCopy.Click += new System.EventHandler(this.tsmiCopy_Click);
			this.tsmiCopy.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C);

			this.tsmiPaste.Click += new System.EventHandler(this.tsmiPaste_Click);
			this.tsmiPaste.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V);

			this.tsmiSelectAll.Click += new System.EventHandler(this.tsmiSelectAll_Click);
			this.tsmiSelectAll.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A);

			this.tsmiSaveAndClose.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
			this.tsmiSaveAndClose.Click += new System.EventHandler(this.btnSaveClose_Click);

			this.tsmiClose.Click += new System.EventHandler(this.tsmiClose_Click);

			this.tsmiCompile.ShortcutKeys = System.Windows.Forms.Keys.F6;
			this.tsmiCompile.Click += new System.EventHandler(this.btnCompile_Click);

			this.tsmiFind.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
			this.tsmiFind.Click += new System.EventHandler(this.tsmiFind_Click);

			this.tsmiReplace.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H);
			this.tsmiReplace.Click += new System.EventHandler(this.tsmiReplace_Click);

			this.tsmiLookUpList.Click += new System.EventHandler(this.lookUpListToolStripMenuItem_Click);

			this.tsmiShowLineNumbers.Click += new System.EventHandler(this.tsmiShowLineNumbers_Click);

			this.tsmiClearFormula2.Click += new System.EventHandler(ClearFormula);
			this.tsmiChangeEditor2.Click += new System.EventHandler(tsmiChangeEditor2_Click);

			// splitContainer

			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Location = new System.Drawing.Point(0, 91);
			this.splitContainer.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;

			this.splitContainer.Panel1.Controls.Add(this.editor);
			this.splitContainer.Panel1.Controls.Add(this.splitter1);
			this.splitContainer.Panel1.Controls.Add(this.functionPanel);

			this.splitContainer.Panel2.Controls.Add(this.ErrorTextBox);
			this.splitContainer.Panel2Collapsed = true;

			this.splitContainer.Size = new System.Drawing.Size(923, 403);
			this.splitContainer.SplitterDistance = 339;
			this.splitContainer.SplitterWidth = 5;
			
			// editor

			this.editor.ArrayCompletion = null;
			this.editor.AutoScroll = true;
			this.editor.AutoSize = true;
			this.editor.BackColor = System.Drawing.SystemColors.Control;
			this.editor.CloseParentFormOnEscape = false;
			this.editor.ContextMenuStrip = contextMenuStrip;
			this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editor.IsReadOnly = false;
			this.editor.Location = new System.Drawing.Point(0, 0);
			this.editor.Margin = new System.Windows.Forms.Padding(5);
			this.editor.ReadOnly = false;
			this.editor.ShowLineNumbers = false;
			this.editor.ShowSpaces = true;
			this.editor.ShowTabs = true;
			this.editor.ShowVRuler = false;
			this.editor.Size = new System.Drawing.Size(610, 403);

			// splitter1

			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(610, 0);
			this.splitter1.Size = new System.Drawing.Size(8, 403);
			this.splitter1.TabStop = false;

			// functionPanel

			this.functionPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.functionPanel.Location = new System.Drawing.Point(613, 0);
			this.functionPanel.Size = new System.Drawing.Size(310, 403);

			// ErrorTextBox

			this.ErrorTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ErrorTextBox.Location = new System.Drawing.Point(0, 0);
			this.ErrorTextBox.Margin = new System.Windows.Forms.Padding(4);
			this.ErrorTextBox.Multiline = true;
			this.ErrorTextBox.ReadOnly = true;
			this.ErrorTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.ErrorTextBox.Size = new System.Drawing.Size(150, 46);
			this.ErrorTextBox.TabIndex = 0;

			// toolStrip

			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnSaveClose,
			this.btnClose,
			this.btnCompile,
			this.btnFind,
			this.btnReplace,
			this.btnShowLineNumbers,
			this.btnClearEditor,
			this.btnChangeEditor});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.toolStrip.Size = new System.Drawing.Size(923, 25);
			this.toolStrip.TabIndex = 13;

			this.btnSaveClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveClose.Click += new System.EventHandler(this.btnSaveClose_Click);
			this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			this.btnCompile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
			this.btnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			this.btnReplace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
			this.btnShowLineNumbers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnShowLineNumbers.Click += new System.EventHandler(this.tsmiShowLineNumbers_Click);
			this.btnClearEditor.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnClearEditor.Click += new EventHandler(ClearFormula);

			this.btnChangeEditor.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.btnChangeEditor.Click += new System.EventHandler(this.btnChangeEditor_Click);

			// statusStrip

			this.statusStrip.Location = new System.Drawing.Point(0, 494);
			this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
			this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.statusStrip.Size = new System.Drawing.Size(923, 22);

			// panel1

			this.panel1.Controls.Add(this.cmbCalculationRange);
			this.panel1.Controls.Add(this.tabPageControl);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 25);
			this.panel1.Margin = new System.Windows.Forms.Padding(4);
			this.panel1.Size = new System.Drawing.Size(923, 66);
			this.panel1.TabIndex = 15;

			// cmbCalculationRange

			this.cmbCalculationRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
								| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbCalculationRange.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbCalculationRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCalculationRange.Font = new System.Drawing.Font("Verdana", 9.75F, (System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.cmbCalculationRange.ItemHeight = 32;
			this.cmbCalculationRange.Location = new System.Drawing.Point(4, 24);
			this.cmbCalculationRange.Size = new System.Drawing.Size(914, 38);
			this.cmbCalculationRange.TabIndex = 7;

			// editorControl

			editorContext1.ResultEqualSign = "=";
			editorContext1.ResultLineEnd = ";";
			editorContext1.ReturnType = EditorContext.DataType.String;
			editorContext1.ReturnVariable = "this";
			editorContext1.Syntax = EditorContext.SyntaxType.CSharp;
			this.editorControl.Context = editorContext1;
			this.editorControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editorControl.EventType = EditorControl.EditorEventType.SingleClick;
			this.editorControl.Location = new System.Drawing.Point(0, 91);
			this.editorControl.Size = new System.Drawing.Size(923, 403);
			this.editorControl.TabIndex = 16;
			this.editorControl.Visible = false;

			this.tsmiClearFormula.Click += new EventHandler(ClearFormula);
			this.tsmiChangeEditor.Click += new EventHandler(tsmiChangeEditor_Click);

			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.editorControl);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.statusStrip);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Size = new System.Drawing.Size(923, 516);
			
			this.contextMenuStrip.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.splitter1.SplitControlVisible = showDetailFunction;
			this.functionPanel.ResumeLayout(false);
			this.functionPanel.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// These clipboard handlers act only on the code editor's text area; they do nothing to the
		/// visual editor.
		/// </summary>
		private void tsmiSelectAll_Click(object sender, EventArgs e)
		{
			editor.ActiveTextAreaControl.TextArea.ClipboardHandler.SelectAll(sender, e);
		}

		private void tsmiCut_Click(object sender, EventArgs e)
		{
			editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Cut(sender, e);
		}

		private void tsmiCopy_Click(object sender, EventArgs e)
		{
			editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Copy(sender, e);
		}

		private void tsmiPaste_Click(object sender, EventArgs e)
		{
			editor.ActiveTextAreaControl.TextArea.ClipboardHandler.Paste(sender, e);
		}


		/// <summary>
		/// Draws each combo entry as a 32 by 32 image with the name at x 34 and the description 18
		/// pixels lower, filling the item height of 32.
		/// </summary>
		private void cmbCalculationRange_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();
			// Index is -1 when nothing is selected, and then only the background and the focus
			// rectangle are painted.
			if (e.Index >= 0)
			{
				if (cmbCalculationRange.Items[e.Index] is CalculationType item)
				{
					bool itemIsSelected = (e.State & DrawItemState.Selected) > 0;

					// Item 0 gets the calculateAll image and item 1 the calculatePart image, both
					// loaded by Localize.
					e.Graphics.DrawImage(e.Index == 0 ? calculateAll : calculatePart, 1, e.Bounds.Y, 32, 32);
					// A selected entry is drawn in white; otherwise the name of item 0 is black
					// and the name of item 1 magenta.
					e.Graphics.DrawString(item.Name, cmbCalculationRange.Font, itemIsSelected ? Brushes.White : (e.Index == 0 ? Brushes.Black : Brushes.Magenta), 34, e.Bounds.Y);
					e.Graphics.DrawString(item.Description, this.Font, itemIsSelected ? Brushes.White : Brushes.DimGray, 34, e.Bounds.Y + 18);
				}
			}
		}

		/// <summary>
		/// A tab shows the function icon only while its part is non-empty, so the user can see
		/// which parts hold code.
		/// </summary>
		private void SetTabIcons()
		{
			this.tabPageControl.Tabs[0].Image = String.IsNullOrEmpty(expression) ? null : bmpFunction;
			this.tabPageControl.Tabs[1].Image = String.IsNullOrEmpty(initialValue) ? null : bmpFunction;
			this.tabPageControl.Tabs[2].Image = String.IsNullOrEmpty(finalBlock) ? null : bmpFunction;
		}

		/// <summary>
		/// Wraps a new editor in a form, restores the saved bounds, runs the form modally and
		/// stores the bounds back, then disposes the editor and the form before returning the
		/// dialog result.
		/// </summary>
		public static DialogResult ShowDialog(DataSpace aDataSpace, ColumnBase aColumn, bool allowCloseBad)
		{
			FormulaEditor frm = new FormulaEditor();

			// Escape in the code editor then closes the hosting form.
			frm.editor.CloseParentFormOnEscape = true;

			frm.InitEditorForColumn(aDataSpace, aColumn);

			// Set after InitEditorForColumn; SaveClose and Close act only when this is true.
			frm.controlIsInForm = true;
			frm.Dock = DockStyle.Fill;
			frm.AllowSaveIfBad = allowCloseBad;

			Form f = new Form();

			f.MinimumSize = new Size(540, 400);
			// The default left of 1 marks a window that has never been placed, so the window is
			// centred.
			f.StartPosition = ctrlLeft == 1 ? FormStartPosition.CenterScreen : FormStartPosition.Manual;

			f.Text = String.Format("{0} - {1} ({2})", CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Text"), aColumn.Text, GetColumnLocaleType(aColumn));
			f.Icon = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Function.ico");
			// Stored bounds are clamped to the working area of the screen that contains the saved
			// top-left corner. This keeps the dialog visible after a monitor change.
			Rectangle desktopWorkingArea = Screen.GetWorkingArea(new Point(ctrlLeft, ctrlTop));
			// Example: a saved width of 2500 on a working area 1920 wide becomes 1920, and a saved
			// top of 1200 below a bottom edge of 1040 with a height of 600 becomes 1040 − 600 =
			// 440.
			if (desktopWorkingArea.Width < ctrlWidth)
				ctrlWidth = desktopWorkingArea.Width;
			if (desktopWorkingArea.Height < ctrlHeight)
				ctrlHeight = desktopWorkingArea.Height;

			if (desktopWorkingArea.Bottom < ctrlTop)
				ctrlTop = desktopWorkingArea.Bottom - ctrlHeight;

			if (desktopWorkingArea.Right < ctrlLeft)
				ctrlLeft = desktopWorkingArea.Right - ctrlWidth;

			f.SetBounds(ctrlLeft, ctrlTop, ctrlWidth, ctrlHeight);

			if (isMaximized)
				f.WindowState = FormWindowState.Maximized;

			f.Controls.Add(frm);
			// FormClosing runs the save prompts, and Shown sets the keyboard focus once the window
			// is visible.
			f.FormClosing += new FormClosingEventHandler(frm.EditorDialog_FormClosing);
			f.Shown += new EventHandler(frm.OnFormShown);

			frm.editor.Select();
			frm.editorControl.Select();

			DialogResult dr = f.ShowDialog();

			isMaximized = f.WindowState == FormWindowState.Maximized;
			ctrlLeft = f.Left;
			// While maximized, the restored size and top are kept, so un-maximizing later uses the
			// old bounds. Left is still taken from the form.
			if (!isMaximized)
			{
				ctrlWidth = f.Width;
				ctrlHeight = f.Height;
				ctrlTop = f.Top;
			}
			// refMan was created by InitEditorForColumn for this DataSpace and is released before
			// the editor itself.
			frm.refMan.Dispose();
			// The editor is taken out of the form first, so disposing the form does not dispose it
			// before the explicit frm.Dispose call.
			f.Controls.Remove(frm);
			f.Dispose();
			frm.Dispose();

			return dr;
		}

		/// <summary>
		/// Same as the three-argument overload, without the option to save a formula that fails to
		/// compile.
		/// </summary>
		public static DialogResult ShowDialog(DataSpace aDataSpace, ColumnBase aColumn)
		{
			return ShowDialog(aDataSpace, aColumn, false);
		}
		/// <summary>
		/// Counts compiles since InitEditorForColumn. A non-zero count makes the closing handler
		/// run its checks even when nothing changed.
		/// </summary>
		private int compileCount = 0;

		/// <summary>
		/// Adds one completion entry for each non-static field, each property and each non-static
		/// method of typ whose name is not special; non-public members are included only for nested
		/// types. A method's description puts its return type and name first, then the parameters
		/// one per line. Example: a method Double Round(Double x, Int32 n) is described as "Double
		/// Round", "(", "   Double x,", "   Int32 n" and ")" on separate lines.
		/// </summary>
		internal static void GetAllMembers(Type typ, List<ICompletionData> list)
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
			if (typ.IsNested)
				bindingFlags |= BindingFlags.NonPublic;

			foreach (MemberInfo memberInfo in typ.GetMembers(bindingFlags))
			{
				switch (memberInfo.MemberType)
				{
					case MemberTypes.Field:
						FieldInfo fieldInfo = memberInfo as FieldInfo;
						if (!fieldInfo.IsSpecialName && !fieldInfo.IsStatic)
							list.Add(new PriorityCompletionData(fieldInfo.Name, fieldInfo.ToString(), 6, 0.0));
						break;
					case MemberTypes.Property:
						PropertyInfo propertyInfo = memberInfo as PropertyInfo;
						if (!propertyInfo.IsSpecialName)
							list.Add(new PriorityCompletionData(propertyInfo.Name, propertyInfo.ToString(), 5, 0.0));
						break;
					case MemberTypes.Method:
						
						MethodInfo methodInfo = memberInfo as MethodInfo;
						if (!methodInfo.IsSpecialName && !methodInfo.IsStatic)
						{
							StringBuilder stringBuilder = new StringBuilder(methodInfo.ReturnType.Name);
							stringBuilder.Append(" ").Append(methodInfo.Name);
							ParameterInfo[] arrParameters = methodInfo.GetParameters();
							stringBuilder.Append(arrParameters.Length != 0 ? "\n(\n" : "()");
							int i = 0;
							while (i < arrParameters.Length)
							{
								ParameterInfo parameterInfo = arrParameters[i];
								stringBuilder.Append("   ").Append(parameterInfo.ParameterType.Name).Append(" ").Append(parameterInfo.Name);
								i++;
								if (i >= arrParameters.Length)
									break;
								stringBuilder.AppendLine(",");
							}
							if (arrParameters.Length != 0)
								stringBuilder.Append("\n)");
							list.Add(new PriorityCompletionData(methodInfo.Name, stringBuilder.ToString(), 4, 0.0));
						}
						break;
				}
			}
		}

		/// <summary>
		/// Resolves the type reached by one step of a member chain. A "[...]" step gives an array's
		/// element type, or else the type of the default member, falling back to a member named
		/// Item; a name step looks up public or non-public instance members. The first member
		/// returned decides the result, and null means the step could not be resolved.
		/// </summary>
		internal static Type ReadObjectType(Type dType,string objName)
		{
			if(dType==null)
				return null;
			MemberInfo[] list=null;
			if(objName[0]=='[')
			{
				if(dType.IsArray)
					return dType.GetElementType();
				list=dType.GetDefaultMembers();
				if(list.Length==0)
					list=dType.GetMember("Item");
			}
			else
				list=dType.GetMember(objName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (MemberInfo memberInfo in list)
			{
				switch (memberInfo.MemberType)
				{
					case MemberTypes.Field:
						return (memberInfo as FieldInfo).FieldType;
					case MemberTypes.Property:
						return (memberInfo as PropertyInfo).PropertyType;
					case MemberTypes.Method:
						return (memberInfo as MethodInfo).ReturnType;
				}
			}
			return null;
		}

		/// <summary>
		/// Walks backwards over letters and digits that end at startPosition. Returns the index
		/// just before the token, or -1 at the start. Example: txt "ab.cd" from 4 adds "cd" and
		/// returns 2.
		/// </summary>
		internal static int ReadTokenName(string txt, int startPosition, List<string> list)
		{
			int l = startPosition;
			while (l >= 0 && Char.IsLetterOrDigit(txt[l]))
				l--;
			if (l < startPosition && list != null)
				list.Add(txt.Substring(l + 1, startPosition - l));
			return l;
		}

		/// <summary>
		/// Walks backwards from a closing bracket to its matching opening bracket, counting
		/// nesting, and adds the whole bracketed span. It does nothing unless txt[startPosition] is
		/// endBracket and the position is greater than 0.
		/// </summary>
		internal static int ReadTokenBracket(string txt, Char startBracket, Char endBracket, int startPosition, List<String> list)
		{
			int countBrackets = 0;
			int l = startPosition;
			// Example: "a(x)" read from position 3 adds "(x)" and returns 0, the index just before
			// the "(".
			if (l > 0 && txt[l] == endBracket)
			{
				while (l >= 0)
				{
					Char c = txt[l--];
					if (c == endBracket)
						countBrackets++;
					// countBrackets rises at each closing bracket passed, so in "(a(b))" the span
					// is added only once the outer "(" is reached.
					if (c == startBracket && --countBrackets <= 0)
					{
						list.Add(txt.Substring(l + 1, startPosition - l));
						break;
					}
				}
			}
			return l;
		}

		/// <summary>
		/// Splits the member chain before a "." into tokens, from the last to the first. Example:
		/// "a.b(x)." read from its final dot gives ["(x)","b","a"].
		/// </summary>
		internal static List<String> GetObjectCallStack(String txt,int position)
		{
			List<String> list = new List<String>();
			// The post-decrement steps off the dot, so each pass starts on the character before
			// it; the loop ends when the token before a name is not another dot.
			while (position > 0 && txt[position--] == '.')
			{
				position = ReadTokenBracket(txt, '(', ')', position, list);
				// Index steps in a row, as in "x[1][2].", are each added as a separate token.
				while (position > 0 && txt[position] == ']')
				{
					position = ReadTokenBracket(txt, '[', ']', position, list);
				}
				position = ReadTokenName(txt, position, list);
			}
			return list;
		}

		/// <summary>
		/// Returns completion entries for the member chain that ends at the dot at position: the
		/// chain is split into tokens, the type of the first token is found, each later token is
		/// resolved in turn, and the members of the final type are listed. The list is empty when
		/// the chain is empty or a step cannot be resolved.
		/// </summary>
		private List<ICompletionData> GetCallStackMethods(string txt, int position)
		{
			List<ICompletionData> list = new List<ICompletionData>();
			
			List<string> args = GetObjectCallStack(txt, position);
			
			int argsCount = args.Count - 1;
			if (argsCount < 0)
				return list;

			Type typ = null;
			// args runs from the last token to the first, so the first element of the chain is at
			// the end and argsCount walks back toward index 0.
			string elementName = args[argsCount--];
			// The first element of the chain is a column descriptor. Its completions are "Column"
			// plus the members of its value type. When "Column" is the next element, the members
			// of ColumnBase are offered instead.
			if (elementName[0] == '[')
			{
				// Descriptors are matched by their current display text, the same text that
				// FromToReplace puts into the code editor.
				foreach (ColumnDescriptor cdes in allColumns.Values)
				{
					if (cdes.ToString() == elementName)
					{
						if (argsCount >= 0 && args[argsCount] == "Column")
						{
							typ = typeof(ColumnBase);
							argsCount--;
							break;
						}
						else
						{
							list.Add(new PriorityCompletionData("Column", "Column", 6, 0));
							// The column's storage type picks the completion type; dimension columns hold
							// member rows (int).
							switch (cdes.Column.Type & ColumnBase.ColumnType.mask_Type)
							{
								case ColumnBase.ColumnType.type_Int32:
									typ = typeof(DimensionAtrapa);
									break;
								case ColumnBase.ColumnType.type_String:
									typ = typeof(string);
									break;
								case ColumnBase.ColumnType.type_Double:
									typ = typeof(doubleType);
									break;
								case ColumnBase.ColumnType.type_Decimal:
									typ = typeof(decimalType);
									break;
							}
						}
					}
				}
			}
			else
				typ = ReadObjectType(
					dataSpace==null || dataSpace.Eval==null?null:dataSpace.Eval.GetType(), 
					elementName
				);

			// Example: for "[Sales].Column.Name." the tokens are "Name", "Column", "[Sales]"; the
			// first element picks ColumnBase and uses up "Column", and then "Name" is resolved
			// against ColumnBase.
			while (argsCount >= 0)
			{
				elementName = args[argsCount--];
				// Call arguments "(..)" do not change the type. The chain goes on from the type of
				// the member before them.
				if (elementName[0] != '(')
					typ = ReadObjectType(typ, elementName);

				if (typ == null)
					break;
			}
			if (typ != null)
				GetAllMembers(typ, list);
			return list;
		}

		/// <summary>
		/// Loads a column into the editor and must run before the editor is used. Code-block
		/// elements, column descriptors and their relation flags are built before any FromToReplace
		/// call, because the translation reads descriptor texts that depend on those flags. The
		/// stored expression is then shown translated, the visual editor parses it, and the parse
		/// result decides which editor is shown.
		/// </summary>
		public void InitEditorForColumn(DataSpace aDataSpace, ColumnBase column)
		{
			// Resetting compileCount lets the closing handler skip its prompts when nothing is
			// compiled or changed for this column.
			compileCount = 0;
			dataSpace = aDataSpace;
			editedColumn = column;

			// The combo index comes from bit 0 of Settings.
			cmbCalculationRange.SelectedIndex = column != null && column.Formula != null ? column.Formula.Settings & 1 : 0;

			// Without a DataSpace or column, only an empty possibleDataColumns is set up, and the
			// editor has neither completion data nor formula text.
			if (aDataSpace == null || column == null)
			{
				possibleDataColumns = new HashSet<string>();
				return;
			}

			refMan = new ReferenceManager(aDataSpace);

			CollectCodeBlock();
			GetEditorReferenceList(dataSpace, editedColumn);
			UpdateLists();

			prevTabID = "0";
			tabPageControl.ActiveTab = tabPageControl.Tabs[0];

			// With no formula the three parts keep their previous values, which are null on a new
			// editor and are shown as empty text.
			if (editedColumn.Formula != null)
			{
				expression = editedColumn.Formula.Expression == null ? String.Empty : editedColumn.Formula.Expression;
				initialValue = editedColumn.Formula.InitialValue == null ? String.Empty : editedColumn.Formula.InitialValue;
				finalBlock = editedColumn.Formula.FinalizeBlock == null ? String.Empty : editedColumn.Formula.FinalizeBlock;
			}

			SetTabIcons();

			Assembly a = Assembly.GetExecutingAssembly();

			// The completion source answers "[" by calling EditorDialog_OnGetCompletionData; its
			// image list gets seven icons in a fixed order.
			editor.ArrayCompletion = new Editor.DynamicCompletionData("[");
			editor.ArrayCompletion.ImageList = new ImageList();
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(a, "CompletionDB.ico"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon16(a, "Dimension.ico"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(a, "Type.ico"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(a, "String.ico"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalImage(a, "Method.png"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalImage(a, "Property.png"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalImage(a, "Field.png"));
			editor.ArrayCompletion.OnGetCompletionData += new Editor.DynamicCompletionData.GetCompletionDataDelegate(EditorDialog_OnGetCompletionData);

			// Only the expression tab is shown at start, translated from the stored "[Name]" form
			// into readable text.
			editor.Text = FromToReplace(expression, false);
			if (expression != null)
				editor.ArrayCompletion.UpdateCompletionData(editor.Text, editor.Text.Length);

			editorControl.Context.ReturnType = GetType(editedColumn);

			functionPanel.LoadOperatorGroups(this, codeBlockElements);

			// The readable text is translated back before parsing, so the visual editor always
			// receives the stored "[Name]" form.
			String source = FromToReplace(editor.Text, true);
			EditorControl.FromSourceInfo sourceInfo = editorControl.FromSource(source);

			if (sourceInfo == EditorControl.FromSourceInfo.Ok)
			{
				// A formula that parses and is empty opens the code editor only when the saved
				// preference is the code editor. Every other formula that parses opens the visual
				// editor.
				if (String.IsNullOrEmpty(source) && !showSimpleEditor)
					SwitchToCSEditor();
				else
					SwitchToVisualEditor();
			}
			else if ((sourceInfo & (EditorControl.FromSourceInfo.ResultTypeDifferent | EditorControl.FromSourceInfo.VariableToConstant)) != 0)
			{
				// A parse that only reports a different result type or a variable turned into a
				// constant goes toward the visual editor; SwitchToVisualEditor parses again and
				// asks before switching.
				SwitchToVisualEditor();
			}
			else if ((sourceInfo & EditorControl.FromSourceInfo.SourceError) == EditorControl.FromSourceInfo.SourceError)
			{
				if (MessageBox.Show(
					CyraVex.Resources.Text.GetLocal(a, "FormulaEditor.ExecutionOfEditorWillEraseAllUserChanges"),
					String.Empty, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
				{
					// Cancel keeps the code text in the code editor.
					SwitchToCSEditor();
				}
				else
				{
					// OK discards the code text before switching, so the visual editor starts from
					// an empty formula.
					editor.Text = String.Empty;
					SwitchToVisualEditor();
				}
			}
			else
				SwitchToCSEditor(false);

			ICompletionData[] cd = null;
			// Refreshes possibleDataColumns and the IsUsed flags for the current text; the
			// returned entries are not used here.
			EditorDialog_OnGetCompletionData(out cd, editor.Text, 0);

			// Marks the bracketed names in the code editor against the current column and measure
			// lists.
			editor.MarkAllErrors(allColumns, allMeasures);
		}

		/// <summary>
		/// Names of the columns offered by the last general completion call;
		/// InitEditorControlVariables builds the visual editor's variables from it.
		/// </summary>
		private HashSet<string> possibleDataColumns;

		/// <summary>
		/// Describes one column that a formula may reference. BracketName is the stored "[Name]"
		/// spelling, Description and FullDescription are readable spellings, and Flag records how
		/// the column's measure relates to the edited one.
		/// </summary>
		internal class ColumnDescriptor
		{
			internal ColumnBase Column;
			internal string BracketName;
			internal string Description;
			internal string FullDescription;
			internal ColumnApplyFlagEnum Flag;

			internal ColumnDescriptor(ColumnBase column, bool fullName)
			{
				Column = column;
				BracketName = "[" + column.Name + "]";
				// fullName is set when another column in the same measure has the same text. The
				// column name is then added to the description to keep the descriptions unique.
				// Brackets in the text become parentheses so they cannot end the "[...]" token
				// early.
				Description = String.Format(fullName ? "[{0}({1})]" : "[{0}]", NoSquareBrackets(column.Text), column.Name);
				// Example: a column named C7 with text "Sales [EUR]" in a space with text "Orders"
				// gets Description "[Sales (EUR)]" and FullDescription "[Sales (EUR)(Orders)]";
				// with fullName set these become "[Sales (EUR)(C7)]" and "[Sales
				// (EUR)(C7)(Orders)]".
				FullDescription = String.Format(fullName ? "[{0}({1})({2})]" : "[{0}({2})]", NoSquareBrackets(column.Text), column.Name, NoSquareBrackets(column.Space.Text));
			}

			public override string ToString()
			{
				// Columns that are only unflagged or marked IsUsed show the short text. Any
				// relation flag adds the space name, so columns from other measures can be told
				// apart.
				return Flag <= ColumnApplyFlagEnum.IsUsed ? Description : FullDescription;
			}

			private String NoSquareBrackets(String text)
			{
				if (text.IndexOf('[') >= 0)
					text = text.Replace('[', '(');
				if (text.IndexOf(']') >= 0)
					text = text.Replace(']', ')');
				return text;
			}

			/// <summary>
			/// IsUsed and the other flag properties set or clear one bit and leave the rest alone;
			/// IsUsed is rewritten on every general completion call.
			/// </summary>
			internal bool IsUsed
			{
				get { return (Flag & ColumnApplyFlagEnum.IsUsed) != 0; }
				set
				{
					if (value)
						Flag |= ColumnApplyFlagEnum.IsUsed;
					else
						Flag &= ~ColumnApplyFlagEnum.IsUsed;
				}
			}


			internal bool IsGlobal
			{
				get { return (Flag & ColumnApplyFlagEnum.IsGlobal) != 0; }
				set
				{
					if (value)
						Flag |= ColumnApplyFlagEnum.IsGlobal;
					else
						Flag &= ~ColumnApplyFlagEnum.IsGlobal;
				}
			}

			internal bool IsMaster
			{
				get { return (Flag & ColumnApplyFlagEnum.IsMaster) != 0; }
				set
				{
					if (value)
						Flag |= ColumnApplyFlagEnum.IsMaster;
					else
						Flag &= ~ColumnApplyFlagEnum.IsMaster;
				}
			}

			internal bool IsSlave
			{
				get { return (Flag & ColumnApplyFlagEnum.IsSlave) != 0; }
				set
				{
					if (value)
						Flag |= ColumnApplyFlagEnum.IsSlave;
					else
						Flag &= ~ColumnApplyFlagEnum.IsSlave;
				}
			}

			/// <summary>
			/// Bit values that can be combined. InUnlinked has no property and is assigned as a
			/// whole value in UpdateLists.
			/// </summary>
			internal enum ColumnApplyFlagEnum
			{
				IsUsed = 1,
				IsGlobal = 4,
				IsMaster = 8,
				IsSlave = 16,
				InUnlinked = 32
			}
		}

		/// <summary>
		/// Example: a measure named M1 with text "Orders" gives Name "[M1]" and Description
		/// "[Space(Orders)]"; FromToReplace swaps between the two spellings.
		/// </summary>
		internal class MeasureDescriptor
		{
			internal String Name;
			internal String Description;

			internal MeasureDescriptor(MeasureSpace measure)
			{
				Name = "[" + measure.Name + "]";
				Description = SPACE_PREFIX + measure.Text + SPACE_SUFIX;
			}
		}

		/// <summary>
		/// Used as the completion type for Int32 columns. It declares no members, so GetAllMembers
		/// offers only the members it inherits from object.
		/// </summary>
		private class DimensionAtrapa
		{
		}

		/// <summary>
		/// Yields the dimension space of each column that references a dimension and is not an
		/// aggregate; a column with both bits set is skipped here and in RefMeasureSpaces.
		/// </summary>
		public static IEnumerable<DimensionSpace> RefDimensions(MeasureSpace measure)
		{
			foreach(ColumnBase dimCol in measure.Columns)
			{
				if(dimCol!=null && (dimCol.Type & (ColumnBase.ColumnType.isAgregate | ColumnBase.ColumnType.reference_Dimension)) == ColumnBase.ColumnType.reference_Dimension)
				{
					yield return (DimensionSpace)dimCol.ReferenceSpace;
				}
			}
			yield break;
		}

		/// <summary>
		/// Yields the measure space of each aggregate column that is not also a dimension
		/// reference. UpdateLists uses it in both directions to tell master measures from slave
		/// measures.
		/// </summary>
		public static IEnumerable<MeasureSpace> RefMeasureSpaces(MeasureSpace measure)
		{
			foreach (ColumnBase aggrCol in measure.Columns)
			{
				if (aggrCol != null && (aggrCol.Type & (ColumnBase.ColumnType.isAgregate | ColumnBase.ColumnType.reference_Dimension)) == ColumnBase.ColumnType.isAgregate)
				{
					yield return (MeasureSpace)aggrCol.ReferenceSpace;
				}
			}
			yield break;
		}

		/// <summary>
		/// Keyed by column Name. Holds every non-aggregate column of every loaded measure except
		/// those that EstablishCalculationExcluded rules out.
		/// </summary>
		internal Dictionary<string, ColumnDescriptor> allColumns = null;
		/// <summary>
		/// One entry per loaded measure, used for translating "[Space(...)]" references and for
		/// completion.
		/// </summary>
		internal List<MeasureDescriptor> allMeasures = null;

		/// <summary>
		/// Answers which spaces a given space references; completion uses it to choose the
		/// reachable columns.
		/// </summary>
		ReferenceManager refMan = null;

		private static String RemoveComment(String expression)
		{
			if (expression == null)
				return expression;

			String blockFinnishTag = null;
			Char lastC = (char)0;
			Char[] arrChars = expression.ToCharArray();

			for(int i=0;i<arrChars.Length;i++)
			{
				Char c = arrChars[i];
				if (blockFinnishTag == null)
				{
					if(lastC=='/')
					{
						// Example: "a//b\r\nc" becomes "a    \nc": both slashes, the comment text
						// and the "\r" turn into spaces, and the "\n" is kept.
						if (c == '/') 
							blockFinnishTag = "\r\n";	// INIT of comment //
						if (c == '*')
							blockFinnishTag = "*/";		// INIT of comment /*

						if(blockFinnishTag!=null)
						{
							// The "/" already copied as lastC is blanked as well, so the whole
							// opening marker becomes spaces.
							arrChars[i-1]=' ';
							arrChars[i]=' ';

							// expression is set to null only to signal that arrChars changed and a
							// new string must be built.
							expression = null;
						}
					}
					else if (c == '"')
						blockFinnishTag = "\"";			// INIT of string "
					else if (c == '.' && lastC=='h' && i>3 && arrChars[i - 2] == 't' && arrChars[i - 3] == 'a' && arrChars[i - 4] == 'M')
					{
						// Example: "Math.Abs(x)" becomes "     Abs(x)", each of the five
						// characters of "Math." turned into a space.
						for (int j = 0; j < 5; j++)
						{
							arrChars[i - j] = ' ';
						}
						expression = null;
					}
				}
				else
				{
					if (blockFinnishTag.Length > 1)
					{
						// INIT of \r\n and */
						if (blockFinnishTag[0] == lastC && blockFinnishTag[1] == c)
						{
							blockFinnishTag = null;
							// The closing pair of a comment collapses to a newline, and its first
							// character was already blanked on the step before. Line numbers in
							// the text therefore stay unchanged.
							arrChars[i] = '\n';
						}
						else
						{
							arrChars[i] = ' ';
						}
					}
					else
					{
						// INIT of "
						if (blockFinnishTag[0] == c && lastC != '\\')
							blockFinnishTag = null;
					}
				}

				lastC = c;
			}

			if (expression != null)
				return expression;

			return new String(arrChars);
		}

		private static void FulfilIncidentMatrix(String expression, String baseColumn,
			Dictionary<String,HashSet<String>> references, 
			Dictionary<String,HashSet<String>> indirects)
		{
			if (string.IsNullOrEmpty(expression))
				return;

			String columnName;
			int l = 0;
			int headLimit = 0;
			// Scans every "[name]" span and records that baseColumn reads column "name". Example:
			// for "[A] + [B]" in column C, references["A"] and references["B"] each gain "C". The
			// "indirects" map is never filled here.
			while((l=expression.IndexOf('[',headLimit))>=0)
			{
				// headLimit moves past the closing bracket, so the next IndexOf starts after this
				// reference. With no closing bracket the scan stops and the rest of the text is
				// ignored.
				headLimit = expression.IndexOf(']', ++l);
				if (headLimit < 0)
					break;

				columnName = expression.Substring(l, headLimit - l);

				// "[Result]" names the column being computed, not another column, so it adds no
				// dependency.
				if (columnName == "Result")
					continue;
				// Moves headLimit past the closing bracket and any whitespace or control
				// characters after it, before the next search.
				while (++headLimit < expression.Length && expression[headLimit] <= ' ')
					;
				// Each referenced name maps to the set of columns whose formulas read it, which is
				// the direction SetDependant follows.
				if (!references.TryGetValue(columnName, out HashSet<String> columnRefers))
				{
					references.Add(columnName, columnRefers=new HashSet<string>());
				}
				if (!columnRefers.Contains(baseColumn))
					columnRefers.Add(baseColumn);
			}
		}


		/// <summary>
		/// Returns the edited column plus every column whose formula depends on it, directly or
		/// through other columns. These are left out of the completion lists, so a formula cannot
		/// reference a column that depends on its own result.
		/// </summary>
		private HashSet<string> EstablishCalculationExcluded(String columnName)
		{
			Dictionary<String, HashSet<String>> references = new Dictionary<string, HashSet<string>>();
			Dictionary<String, HashSet<String>> aggregations = new Dictionary<string, HashSet<string>>();
			
			// Only loaded columns are scanned; the names inside their formulas are column Names,
			// since formulas are stored in "[Name]" form.
			for (int i = 0; i < dataSpace.LoadedColumns; i++)
			{
				ColumnBase column = dataSpace.Columns[i];

				// Comments are stripped first, so a column name that appears only inside a comment
				// creates no dependency.
				if(column.Formula!=null)
					FulfilIncidentMatrix(RemoveComment(column.Formula.Expression), column.Name, references, aggregations);
			}

			HashSet<String> hColumn = new HashSet<string>();

			hColumn.Add(columnName);

			// Example: if column A's formula reads [B] and column C's reads [A], references holds
			// B→{A} and A→{C}, so editing B excludes B, A and C.
			SetDependant(columnName, references, hColumn);

			return hColumn;
		}

		/// <summary>
		/// Follows the reverse-reference graph depth-first. Because a column is added to "excluded"
		/// before the recursive call, a cycle such as A→B→A ends instead of recursing forever.
		/// </summary>
		private static void SetDependant(String column, Dictionary<String, HashSet<String>> references, HashSet<String> excluded)
		{
			if (references.TryGetValue(column,out HashSet<String> depColumns))
			{
				foreach (String depColumn in depColumns)
				{
					if (!excluded.Contains(depColumn))
					{
						excluded.Add(depColumn);
						SetDependant(depColumn, references, excluded);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds allColumns and allMeasures for a column; for a column outside a MeasureSpace
		/// both lists stay empty. Each measure's columns are read twice: the first pass finds texts
		/// shared by more than one non-aggregate column, and the second adds the allowed columns,
		/// with fullName set for those shared texts.
		/// </summary>
		public void GetEditorReferenceList(DataSpace aDataSpace, ColumnBase column)
		{
			allColumns = new Dictionary<string, ColumnDescriptor>();
			allMeasures = new List<MeasureDescriptor>();

			if (!(column.Space is MeasureSpace))
				return;

			HashSet<String>	hKeyColumnsDenied = EstablishCalculationExcluded(column.Name);

			for (int i = 0; i < aDataSpace.LoadedMeasures; i++)
			{
				MeasureSpace measure = aDataSpace.Measures[i];

				allMeasures.Add(new MeasureDescriptor(measure));
				
				if (measure.Columns != null)
				{
					ColumnBase.ColumnType ignoreType = ColumnBase.ColumnType.isAgregate;

					// The duplicate sets are per measure. Equal texts in different measures do not
					// force full names, because columns from other measures always get a relation
					// flag and so show FullDescription.
					HashSet<String> seenTexts = new HashSet<string>();
					HashSet<String> duplicateTexts = new HashSet<String>();

					for (int j = 0; j < measure.LoadedColumns; j++)
					{
						ColumnBase currentColumn = measure.Columns[j];

						// Aggregate columns are skipped in both passes, so they never reach
						// allColumns and do not count as duplicates.
						if ((currentColumn.Type & ignoreType) != 0)
							continue;
						if (seenTexts.Contains(currentColumn.Text))
							duplicateTexts.Add(currentColumn.Text);
						else
							seenTexts.Add(currentColumn.Text);
					}

					for (int j = 0; j < measure.LoadedColumns; j++)
					{
						ColumnBase currentColumn = measure.Columns[j];

						// The edited column and every column that depends on it are kept out, so
						// no formula can reference them.
						if ((currentColumn.Type & ignoreType) != 0
							|| hKeyColumnsDenied.Contains(currentColumn.Name))
							continue;
						// This Add throws if two measures contain a column with the same Name.
						allColumns.Add(currentColumn.Name, new ColumnDescriptor(currentColumn, duplicateTexts.Contains(currentColumn.Text)));
					}
				}
			}
		}

		/// <summary>
		/// Must run after GetEditorReferenceList and before any FromToReplace call, because
		/// ToString, and so the translation, depends on the flags set here.
		/// </summary>
		private void UpdateLists()
		{
			MeasureSpace objectMeasure = editedColumn.Space is MeasureSpace ? editedColumn.Space as MeasureSpace : null;

			// Sets each column's relation to the edited measure. A column in the same measure gets
			// no flags. It is Global if either measure has no dimensions. It is Master if the
			// edited measure aggregates from its measure, and Slave if its measure aggregates from
			// the edited one. Otherwise it is InUnlinked. Any flag above IsUsed makes ToString use
			// FullDescription.
			foreach (ColumnDescriptor colDes in allColumns.Values)
			{
				colDes.Flag = 0;
				if ((colDes.Column.Space is MeasureSpace measure) && (measure != objectMeasure))
				{
					if (measure.DimensionCount == 0 || objectMeasure.DimensionCount == 0)
						colDes.IsGlobal = true;
					else
					{
						foreach (MeasureSpace ms in RefMeasureSpaces(objectMeasure))
						{
							if (measure == ms)
							{
								colDes.IsMaster = true;
								// Setting measure to null records that a relation was found, so
								// the slave and unlinked checks are skipped.
								measure = null;
								break;
							}
						}
						if (measure != null)
						{
							foreach (MeasureSpace ms in RefMeasureSpaces(measure))
							{
								if (objectMeasure == ms)
								{
									colDes.IsSlave = true;
									measure = null;
									break;
								}
							}
							if (measure != null)
								colDes.Flag = ColumnDescriptor.ColumnApplyFlagEnum.InUnlinked;
						}
					}
				}
			}
		}

		/// <summary>
		/// Translates between two spellings of column references. With back=false the stored
		/// "[Name]" (BracketName) becomes the readable descriptor text shown in the code editor,
		/// and "[Result]" becomes "this". With back=true the readable text is turned back into
		/// "[Name]" and "this" into "[Result]". Example: a column named X with text Sales gives
		/// "[X]" ⇄ "[Sales]".
		/// </summary>
		private string FromToReplace(string expression, bool back)
		{
			if (String.IsNullOrEmpty(expression))
				return String.Empty;

			StringBuilder transExp = new StringBuilder();

			// Maps each source spelling to its target spelling. Columns go in first, then
			// measures; a measure entry is skipped when a column has already claimed its key.
			Dictionary<string, string> dic = new Dictionary<string, string>();

			if (!back)
				dic.Add("[Result]", "this");

			String repeatKey = String.Empty;
			foreach (ColumnDescriptor col in allColumns.Values)
			{
				string item = back ? col.ToString() : col.BracketName;

				// Two columns with the same display text would translate ambiguously. Only the
				// first mapping is kept, and the user is warned once with every collision listed.
				if (dic.ContainsKey(item))
				{
					repeatKey += item + "\r\n";
				}
				else
					dic.Add(item, back ? col.BracketName : col.ToString());
			}

			if (!String.IsNullOrEmpty(repeatKey))
				MessageBox.Show("Duplicate key: " + repeatKey, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

			foreach (MeasureDescriptor col in allMeasures)
			{
				if (!dic.ContainsKey(back ? col.Description : col.Name))
				{
					dic.Add(back ? col.Description : col.Name, back ? col.Name : col.Description);
				}
			}

			int lastprint = 0;
			{
				int ini = -1;
				for (int i = 0; i < expression.Length; i++)
				{
					Char c = expression[i];
					// Each "[" restarts the span, so in "[a[b]" only "[b]" is looked up.
					if (c == '[')
						ini = i;
					if (c == ']' && ini >= 0)
					{
						// Example with back=false on "[X]+[Q]" where only [X] is known: at the
						// first "]" the text before "[" is copied and the readable text appended;
						// at the second, ini moves past the unknown "[Q]", so it is copied through
						// unchanged.
						String key = expression.Substring(ini, i - ini + 1);
						String translation = null;
						if (!dic.TryGetValue(key, out translation))
							ini = i + 1;
						transExp.Append(expression, lastprint, ini - lastprint);
						if (translation != null)
							transExp.Append(translation);

						lastprint = i + 1;

						ini = -1;
					}
				}
				transExp.Append(expression, lastprint, expression.Length - lastprint);
				// The result is trimmed, so leading and trailing whitespace of a part is not kept.
				expression = transExp.ToString().Trim();
				if (back)
					expression = expression.Replace("this", "[Result]");
			}
			return expression;
		}

		/// <summary>
		/// Collects each innermost "[...]" span that contains no nested "[". When a nested "[" is
		/// found, the scan restarts from it, so "[a[b]" yields only "[b]".
		/// </summary>
		private HashSet<String> GetUsedVariableTexts(String text)
		{
			int l = 0;
			int headLimit = 0;
			HashSet<String> hUsed = new HashSet<String>();
			while ((l = text.IndexOf('[', headLimit)) >= 0)
			{
				if ((headLimit = text.IndexOf(']', l)) < 0)
					break;
				int ll;
				if ((ll = text.IndexOf('[', l + 1, headLimit - l)) < 0)
				{
					hUsed.Add(text.Substring(l, headLimit - l + 1));
				}
				else
					headLimit = ll;
			}
			return hUsed;
		}

		/// <summary>
		/// Builds a column's description for a completion entry and sets typeColumn. An Int32
		/// column gives 1 and a description of name and text on two lines; any other column gives 0
		/// and the variable string (or "null"), name, type and text on four lines.
		/// </summary>
		private string FormatColumn(ColumnBase col, ref int typeColumn)
		{
			StringBuilder sbColumn = new StringBuilder();

			if (col.BasicDataType == ColumnBase.ColumnType.type_Int32)
			{
				typeColumn = 1;
				sbColumn.Append(col.Name).Append("\n");
				sbColumn.Append(col.Text);
			}
			else
			{
				typeColumn = 0;
				sbColumn.Append(col.Variable == null ? "null" : col.Variable.VariableStr).Append('\n');
				sbColumn.Append(col.Name).Append('\n');
				sbColumn.Append(col.Type).Append('\n');
				sbColumn.Append(col.Text);
			}
			return sbColumn.ToString();
		}

		/// <summary>
		/// Stores the raw code-editor text into the part for the active tab, without translating it
		/// back.
		/// </summary>
		private void UpdateEditedText()
		{
			if (tabPageControl.ActiveTab.ID == "0")
				expression = editor.Text;
			else if (tabPageControl.ActiveTab.ID == "1")
				initialValue = editor.Text;
			else
				finalBlock = editor.Text;
		}

		/// <summary>
		/// Compares the column's stored parts with the edited parts translated to the stored form,
		/// plus the calculation-range bit; a null stored part counts as empty.
		/// </summary>
		private bool CheckDataChanged()
		{
			String exp = string.Empty, ini = string.Empty, fin = string.Empty;
			Int32 settings = 0;

			if (editedColumn.Formula != null)
			{
				if (editedColumn.Formula.Expression != null)
					exp = editedColumn.Formula.Expression;
				if (editedColumn.Formula.InitialValue != null)
					ini = editedColumn.Formula.InitialValue;
				if (editedColumn.Formula.FinalizeBlock != null)
					fin = editedColumn.Formula.FinalizeBlock;
				settings = editedColumn.Formula.Settings;

			}

			return FormulaHasChanged(exp, FromToReplace(this.expression, true)) ||
				FormulaHasChanged(ini, FromToReplace(this.initialValue, true)) ||
				FormulaHasChanged(fin, FromToReplace(this.finalBlock, true)) ||
				(settings & 1) != cmbCalculationRange.SelectedIndex;
		}

		private bool FormulaHasChanged(string a, string b)
		{
			if (a.EndsWith("\r\n*/"))
			{
				Int32 l = a.LastIndexOf("/*\r\n");
				if (l > 0)
					a = a.Substring(0, l);
			}
			if (b.EndsWith("\r\n*/"))
			{
				Int32 l = b.LastIndexOf("/*\r\n");
				if (l > 0)
					b = b.Substring(0, l);
			}
			return a != b;
		}

		/// <summary>
		/// Treats null and empty as equal.
		/// </summary>
		private bool StrEqual(string str1, string str2)
		{
			if (str1 == null)
				str1 = String.Empty;
			if (str2 == null)
				str2 = String.Empty;
			return str1 == str2;
		}

		private void AssignFormula()
		{
			// Bit 0 of Settings holds the calculation-range index, which is 0 or 1. The higher
			// bits are kept through the mask, but only bits 1–15 survive it.
			editedColumn.Formula.Settings = (editedColumn.Formula.Settings & 0xFFFE) + cmbCalculationRange.SelectedIndex;
			editedColumn.Formula.Expression = expression;
			editedColumn.Formula.InitialValue = initialValue;
			editedColumn.Formula.FinalizeBlock = finalBlock;
		}

		private bool controlIsInForm = false;

		/// <summary>
		/// Return false if there are errors.
		/// </summary>
		public bool CompileAndSave(bool writeOnSuccess, bool enforceWrite)
		{
			// The detail panel's open state is captured here so it is saved with the other
			// settings.
			showDetailFunction = splitter1.SplitPosition>0;			
			
			// The text of the active tab must be committed into expression, initialValue and
			// finalBlock before AssignFormula copies them.
			AcceptFormulas();
			string field = "";

			ErrorTextBox.Text = string.Empty;
			splitContainer.Panel2Collapsed = true;

			errors = "";

			if (editor.MarkErrorsOnDelimitedKeywords)
			{
				editor.MarkAllErrors(allColumns, allMeasures);

				String name = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ErrorFieldName");

				// Each marked name becomes one line, prefixed with the localized field label, in
				// field.
				string[] markedErrors = editor.GetMarkedErrors();

				if (markedErrors.Length > 0)
				{
					foreach (string markedError in markedErrors)
					{
						field = field + name + " " + markedError + "\r\n";
					}
				}
			}

			// A column without a formula gets an empty one, so the edited parts have somewhere to
			// go during the compile.
			if (editedColumn.Formula == null)
				editedColumn.Formula = new FormulaDescriptor();

			Int32 settings = editedColumn.Formula.Settings;

			// The stored parts are kept so they can be put back. CompileFormula takes no formula
			// argument and works on the whole DataSpace, so the edited parts must first be written
			// into the column.
			String prevInitialValue = editedColumn.Formula.InitialValue;
			String prevExpression = editedColumn.Formula.Expression;
			String prevFinalBlock = editedColumn.Formula.FinalizeBlock;

			AssignFormula();

			editedColumnCompilationErrorsCount = 0;
			
			// The handler is attached only for the duration of this compile, so errors from other
			// compiles are not counted here. It is removed even when CompileFormula throws,
			// because the catch absorbs the exception.
			dataSpace.ExtendedCompilationError += new DataSpace.ExtendedCompilationErrorDelegate(ExtendedErrorHandler);
			
			try
			{
				compileCount++;
				dataSpace.CompileFormula();
			}
			catch (Exception e)
			{
				new ExceptionDialog(e).ShowDialog();
			}
			
			dataSpace.ExtendedCompilationError -= new DataSpace.ExtendedCompilationErrorDelegate(ExtendedErrorHandler);
			
			// Computed from the compiled parts before any of them are put back below.
			dialogModified = !StrEqual(editedColumn.Formula.Expression, prevExpression)
				|| !StrEqual(editedColumn.Formula.InitialValue, prevInitialValue)
				|| !StrEqual(editedColumn.Formula.FinalizeBlock, prevFinalBlock)
				|| settings != editedColumn.Formula.Settings;

			if (errors.Length > 0)
			{
				// The bracket-marker list is shown only when the edited column itself failed to
				// compile. General errors are always shown.
				ErrorTextBox.Text = (editedColumnCompilationErrorsCount > 0 ? field : String.Empty) + errors;
				splitContainer.Panel2Collapsed = false;
			}

			// Unless enforceWrite is set, the old parts return when writing was not asked for or
			// the edited column failed. Compile and the closing handler both pass false, false, so
			// after their compiles the stored formula is always the old one.
			if (!enforceWrite)
			{
				if (!writeOnSuccess || editedColumnCompilationErrorsCount > 0)
				{
					editedColumn.Formula.Settings = settings;
					editedColumn.Formula.InitialValue = prevInitialValue;
					editedColumn.Formula.Expression = prevExpression;
					editedColumn.Formula.FinalizeBlock = prevFinalBlock;
				}
			}
			if (editedColumnCompilationErrorsCount > 0)
			{
				SwitchToCSEditor();
				return false;
			}

			return true;
		}

		#region Visual Editor

		/// <summary>
		/// Maps a column's basic type to the visual editor's type: Double and Decimal give Double,
		/// an Int32 column that references a dimension whose GroupIdStr is "Date" gives Double, and
		/// every other column gives String.
		/// </summary>
		private EditorContext.DataType GetType(ColumnBase col)
		{
			switch (col.BasicDataType)
			{
				case ColumnBase.ColumnType.type_Int32:
					DimensionSpace space = col.ReferenceSpace as DimensionSpace;
					if (space != null && space.GroupIdStr == "Date")
						return EditorContext.DataType.Double;
					break;
				case ColumnBase.ColumnType.type_Double:
				case ColumnBase.ColumnType.type_Decimal:
					return EditorContext.DataType.Double;
			}
			return EditorContext.DataType.String;
		}

		#endregion

		/// <summary>
		/// Loads the images used for the combo entries and tab icons and sets the tab, combo,
		/// tooltip and menu texts. The shortcut text in the tooltips matches the keys set in
		/// InitializeComponent.
		/// </summary>
		public void Localize()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			
			calculateAll = Graphic.GetLocalImage(a, "aggAll.png") as Bitmap;
			calculatePart = Graphic.GetLocalImage(a, "aggPart.png") as Bitmap;

			bmpFunction = Graphic.GetLocalIcon(a, "Function.ico").ToBitmap();

			tabPageControl.Tabs[0].Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Expression");
			tabPageControl.Tabs[1].Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.InitialValue");
			tabPageControl.Tabs[2].Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.FinalBlock");
			((CalculationType)cmbCalculationRange.Items[0]).Name = CyraVex.Resources.Text.GetLocal(a, "calcName0");
			((CalculationType)cmbCalculationRange.Items[0]).Description = CyraVex.Resources.Text.GetLocal(a, "calcDesc0");
			((CalculationType)cmbCalculationRange.Items[1]).Name = CyraVex.Resources.Text.GetLocal(a, "calcName1");
			((CalculationType)cmbCalculationRange.Items[1]).Description = CyraVex.Resources.Text.GetLocal(a, "calcDesc1");

			String ctrl = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Ctrl");

			btnSaveClose.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.SaveAndClose") + " " + ctrl + "+S";
			btnClose.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Close") + " Escape";
			btnCompile.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Compile") + " F6";
			btnFind.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Find") + " " + ctrl + "+F";
			btnReplace.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Replace") + " " + ctrl + "+H";
			btnShowLineNumbers.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ShowLineNumbers");
			btnChangeEditor.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ShowHideVisualEditor");
			btnClearEditor.ToolTipText = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ClearFormula");
			tsmiCut.Text = CyraVex.Resources.Text.Get("Cut");
			tsmiCopy.Text = CyraVex.Resources.Text.Get("Copy");
			tsmiPaste.Text = CyraVex.Resources.Text.Get("Paste");
			tsmiSelectAll.Text = CyraVex.Resources.Text.Get("SelectAll");
			tsmiSaveAndClose.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.SaveAndClose");
			tsmiClose.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Close");
			tsmiCompile.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Compile");
			tsmiFind.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Find");
			tsmiReplace.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Replace");
			tsmiLookUpList.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.LookUpList");
			tsmiShowLineNumbers.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ShowLineNumbers");
			tsmiChangeEditor.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ShowCSharpEditor");
			tsmiChangeEditor2.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ShowVisualEditor");
			tsmiClearFormula.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ClearFormula");
			tsmiClearFormula2.Text = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.ClearFormula");
			txtConfirm = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.Confirm");
			txtSaveYourChanges = CyraVex.Resources.Text.GetLocal(a, "ExpressionEditor.SaveYourChanges");

			btnClose.Image = Graphic.GetLocalIcon16(a, "Cancel.ico").ToBitmap();
			btnSaveClose.Image = Graphic.GetLocalIcon16(a, "OK.ico").ToBitmap();
			btnCompile.Image = Graphic.GetLocalIcon16(a, "Compile.ico").ToBitmap();
			btnFind.Image = Graphic.GetLocalIcon16(a, "Find.ico").ToBitmap();
			btnReplace.Image = Graphic.GetLocalIcon16(a, "Replace.ico").ToBitmap();
			btnShowLineNumbers.Image = Graphic.GetLocalIcon16(a, "LineNumbers.ico").ToBitmap();
			btnChangeEditor.Image = Graphic.GetLocalIcon16(a, "4.ico").ToBitmap();
			btnClearEditor.Image = Graphic.GetLocalIcon16(a, "New.ico").ToBitmap();
			tsmiClose.Image = Graphic.GetLocalIcon16(a, "Cancel.ico").ToBitmap();
			tsmiSaveAndClose.Image = Graphic.GetLocalIcon16(a, "OK.ico").ToBitmap();
			tsmiCompile.Image = Graphic.GetLocalIcon16(a, "Compile.ico").ToBitmap();
			tsmiFind.Image = Graphic.GetLocalIcon16(a, "Find.ico").ToBitmap();
			tsmiReplace.Image = Graphic.GetLocalIcon16(a, "Replace.ico").ToBitmap();
			tsmiShowLineNumbers.Image = Graphic.GetLocalIcon16(a, "LineNumbers.ico").ToBitmap();
			tsmiChangeEditor.Image = Graphic.GetLocalIcon16(a, "4.ico").ToBitmap();
			tsmiChangeEditor2.Image = Graphic.GetLocalIcon16(a, "4.ico").ToBitmap();
			tsmiClearFormula.Image = Graphic.GetLocalIcon16(a, "New.ico").ToBitmap();
			tsmiClearFormula2.Image = Graphic.GetLocalIcon16(a, "New.ico").ToBitmap();
		}

		/// <summary>
		/// Shows or hides the tool strip, tabs and status strip together, and collapses the error
		/// panel for either value.
		/// </summary>
		public bool ExtendedMode
		{
			set
			{
				splitContainer.Panel2Collapsed = true;
				toolStrip.Visible = value;
				tabPageControl.Visible = value;
				statusStrip.Visible = value;
			}
		}

		/// <summary>
		/// Stores the visible editor's text into the part for prevTabID, then moves prevTabID to
		/// the active tab. When called from the tab-switch handler, ActiveTab is already the new
		/// tab, so the text lands in the part that was being edited. Visual output is stored as it
		/// comes, because it already uses "[Name]"; code text is translated back first.
		/// </summary>
		private void AcceptFormulas()
		{
			String prep = CSEditor ? FromToReplace(editor.Text, true) : editorControl.ToSource();

			if (prevTabID == "0")
				expression = prep;
			if (prevTabID == "1")
				initialValue = prep;
			if (prevTabID == "2")
				finalBlock = prep;


			prevTabID = tabPageControl.ActiveTab.ID;

			SetTabIcons();
		}

		/// <summary>
		/// Focus is set after the form is shown, because Focus has no effect before the control is
		/// visible.
		/// </summary>
		private void OnFormShown(object sender, EventArgs e)
		{
			if (sender is Form form)
			{
				if (form.Controls[0] is FormulaEditor fed)
				{
					fed.editor.Focus();
				}
			}
		}

		/// <summary>
		/// Used in the dialog title; types without a localized name fall back to the enum member's
		/// name.
		/// </summary>
		private static String GetColumnLocaleType(ColumnBase column)
		{
			switch (column.ExternalType)
			{
				case ColumnBase.ExternalTypeEnum.typeDate:
					return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_Date");
				case ColumnBase.ExternalTypeEnum.typeString:
					return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_String");
				case ColumnBase.ExternalTypeEnum.typeDouble:
					return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_Double");
				case ColumnBase.ExternalTypeEnum.typeDecimal:
					return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Enums_ColumnEditorType_Decimal");
				default:
					return column.ExternalType.ToString();
			}
		}

		/// <summary>
		/// Produces completion entries for the text at position. Inside an unclosed "LookUp(" call
		/// only column descriptors are offered; right after a member-access dot, the members of the
		/// chain before it; otherwise the reachable columns, declared variables, fixed names,
		/// measures, keywords and code-block elements. Only the last branch rewrites
		/// possibleDataColumns and each descriptor's IsUsed flag.
		/// </summary>
		internal void EditorDialog_OnGetCompletionData(out ICompletionData[] cd, String text, int position)
		{
			if (text == null)
				text = string.Empty;

			List<ICompletionData> cl = new List<ICompletionData>();
			int lU = text.LastIndexOf("LookUp(", position, StringComparison.Ordinal);
			// Inside an open "LookUp(" call, only column descriptors are offered. lU > 0 means a
			// call at index 0 is not detected.
			if (lU > 0)
			{
				int lP = 0;
				// Example: in "y = LookUp([A], x" with the cursor at the end, the "(" raises lP to
				// 1 and no ")" follows, so only columns are offered; in "y = LookUp([A], x) +" the
				// ")" brings lP back to 0 and the loop stops.
				while (++lU < position)
				{
					if (text[lU] == '(')
						lP++;
					if (text[lU] == ')' && --lP <= 0)
						break;
				}
				if (lP > 0)
				{
					int l = 0;
					cd = new ICompletionData[allColumns.Values.Count];
					foreach (ColumnDescriptor cols in allColumns.Values)
					{
						cd[l++] = new PriorityCompletionData(cols.ToString(), cols.Description, 0, 0.0);
					}
					return;
				}
			}
			// position now points at the character before the cursor, and ReadTokenName steps back
			// over a partly typed name. Example: for "[A].Val" with the cursor at the end, the
			// walk stops on the dot at 3, so member completion runs. With position 0 or 1 the walk
			// is skipped.
			int iTmp = position - 1;
			position = iTmp;
			position = iTmp > 0 ? ReadTokenName(text, position, null) : position;
			if (position > 0 && text[position] == '.')
			{
				cd = GetCallStackMethods(text, position).ToArray();
			}
			else
			{
				HashSet<ColumnSpace> refSpaces = new HashSet<ColumnSpace>
				{
					editedColumn.Space
				};

				// Spaces of columns already referenced in the text are added, matched by the
				// descriptor text the code editor shows for each column.
				HashSet<String> hVars = GetUsedVariableTexts(text);

				foreach (ColumnDescriptor colDes in allColumns.Values)
				{
					if (hVars.Contains(colDes.Column.Space == editedColumn.Space ? colDes.Description : colDes.FullDescription))
					{
						refSpaces.Add(colDes.Column.Space);
					}
				}

				ColumnSpace bestSpace = editedColumn.Space;
				// Picks as the base the space that references the most spaces and also references
				// the edited column's space. Completion then offers every space that base
				// references, plus every measure that references the base.
				int bestRefCount = refMan.GetReference(bestSpace).Count;

				refSpaces.Add(bestSpace);

				foreach (ColumnSpace space in refSpaces)
				{
					Dictionary<ColumnSpace, Int32> refs = refMan.GetReference(space);

					if (refs.Count > bestRefCount && refs.ContainsKey(editedColumn.Space))
					{
						bestRefCount = refs.Count;
						bestSpace = space;
					}
				}

				// Every space the chosen base references becomes reachable.
				foreach (ColumnSpace space in refMan.GetReference(bestSpace).Keys)
				{
					refSpaces.Add(space);
				}

				// Every loaded measure that references the base becomes reachable too.
				for (int i = 0; i < dataSpace.LoadedMeasures; i++)
				{
					if (refMan.GetReference(dataSpace.Measures[i]).ContainsKey(bestSpace))
					{
						refSpaces.Add(dataSpace.Measures[i]);
					}
				}

				if (possibleDataColumns == null)
					possibleDataColumns = new HashSet<String>();
				else
					possibleDataColumns.Clear();

				foreach (KeyValuePair<String, ColumnDescriptor> item in allColumns)
				{
					ColumnDescriptor colDes = item.Value;

					// This is an assignment. IsUsed records whether the column is reachable, and
					// only reachable columns are offered.
					if (colDes.IsUsed = refSpaces.Contains(colDes.Column.Space))
					{
						int tC = 0;
						String s = FormatColumn(colDes.Column, ref tC);
						possibleDataColumns.Add(colDes.Column.Name);
						cl.Add(new PriorityCompletionData(colDes.ToString(), s, tC, 0.0));
					}
				}

				// Variables declared in the code editor's text are offered with their type word;
				// they are read from editor.Text, not from the text argument.
				MatchCollection matches = regexVariables.Matches(editor.Text);
				foreach (Match match in matches)
				{
					if (match.Groups.Count == 4)
						cl.Add(new PriorityCompletionData(
						match.Groups[3].Value,
						"Variable\nType: " + match.Groups[1].Value, 2, 0.0));
				}

				cl.Add(new PriorityCompletionData("NULL", "", 2, 0.0));
				cl.Add(new PriorityCompletionData("SelectedDate", "", 2, 0.0));
				cl.Add(new PriorityCompletionData("LookUp", "LookUp( condition_expression, result_expression )", 2, 0.0));

				foreach (MeasureDescriptor md in allMeasures)
				{
					cl.Add(new PriorityCompletionData(md.Description, "", 4, 0.0));
				}

				foreach (string key in keywords_list)
				{
					cl.Add(new PriorityCompletionData(key, "Keyword", 3, 0.0));
				}

				foreach (var item in codeBlockElements)
				{
					cl.Add(new PriorityCompletionData(item.Name, item.Description, 2, 0.0));
				}

				cd = cl.ToArray();
			}
		}


		// SECONDARY VARS

		string txtConfirm;
		string txtSaveYourChanges;

		// FUNCTION FOR COMMON ACTIONS

		private void tabPageControl_OnSelectedTab(TabPageItem tab)
		{
			// Commits the text of the tab being left before the new tab's part is loaded; in the
			// other order the new tab's text would be stored into the old part.
			AcceptFormulas();

			String text = expression;

			if (tabPageControl.ActiveTab.ID == "1")
				text = initialValue;

			if (tabPageControl.ActiveTab.ID == "2")
				text = finalBlock;

			if (CSEditor)
			{
				// The parts are kept in "[Name]" form and shown translated.
				editor.Text = FromToReplace(text, false);
				editor.Invalidate(true);
			}
			else
			{
				ICompletionData[] cd = null;

				// In visual mode the code editor is filled too, so a later switch to the code
				// editor without copying still shows this tab's text.
				editor.Text = FromToReplace(text, false);

				// The stored-form text is passed, and possibleDataColumns is rebuilt before
				// InitEditorControlVariables uses it.
				EditorDialog_OnGetCompletionData(out cd, text, 0);

				InitEditorControlVariables();

				bool mantainPreVisualEditorContent = true;

				if (editorControl.FromSource(text) != EditorControl.FromSourceInfo.Ok)
				{
					if (System.Windows.Forms.MessageBox.Show(
						CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "FormulaEditor.ExecutionOfEditorWillEraseAllUserChanges"),
						String.Empty, System.Windows.Forms.MessageBoxButtons.OKCancel) == DialogResult.Cancel)
					{
						mantainPreVisualEditorContent=false;
					}
				}

				if (!CSEditor && !mantainPreVisualEditorContent)
				{
					// On a rejected parse the code editor is shown with the text set above instead
					// of regenerating it from the visual editor.
					SwitchToCSEditor(false);
				}
			}
		}


		/// <summary>
		/// Reset before each compile; counts only errors reported for the edited column.
		/// </summary>
		private int editedColumnCompilationErrorsCount = 0;

		/// <summary>
		/// Collects compile errors into errors. An error for the edited column is counted and added
		/// with the column's text, an error without a column is added as a general error, and
		/// errors for other columns are dropped. A line below 0 leaves out the line text.
		/// </summary>
		private void ExtendedErrorHandler(Object sender, ColumnBase column, Int32 line, String errorNumber, String message)
		{
			String s = null;
			String str = line > -1 ? String.Format("{0}: {1}.", CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Compilation.Line"), line) : String.Empty;

			if (column != null)
			{
				if (column == editedColumn)
				{
					editedColumnCompilationErrorsCount++;
					s = String.Format("{0}. {1} '{2}'. {3}\r\n", message, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Compilation.Column"), column.Text, str);
				}
			}
			else
				s = String.Format("{0}. {1}\r\n", message, str);
			if (!string.IsNullOrEmpty(s))
				errors += s;
		}

		/// <summary>
		/// Switching to the code editor copies the visual editor's formula into it, and
		/// AcceptFormulas in the closing handler then reads the code editor's text. buttonClosing
		/// tells the handler that the close is a save.
		/// </summary>
		private void SaveClose()
		{
			if (controlIsInForm)
			{
				SwitchToCSEditor();
				Form form = Parent as Form;
				if (form != null)
					form.DialogResult = DialogResult.OK;
				buttonClosing = true;
				// If Parent is not a Form, form is null here and Close throws.
				form.Close();
			}
		}

		/// <summary>
		/// Set by SaveClose and cleared by the closing handler after it has read it.
		/// </summary>
		private bool buttonClosing = false;

		private void btnSaveClose_Click(object sender, EventArgs e)
		{
			SaveClose();
		}

		/// <summary>
		/// Setting DialogResult on the modal form closes it; the closing handler then sees
		/// buttonClosing false and asks before discarding changes.
		/// </summary>
		private void Close()
		{
			if (controlIsInForm)
			{
				SwitchToCSEditor();
				if (Parent is Form form)
					form.DialogResult = DialogResult.Cancel;
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void tsmiClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Compiles without keeping the new parts; the errors appear in the error box.
		/// </summary>
		private void Compile()
		{
			if(!CompileAndSave(false, false))
			{
				// There are errors, so the visual editor is switched to a normal editor
				SwitchToCSEditor();
			}
		}

		private void btnCompile_Click(object sender, EventArgs e)
		{
			Compile();
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			this.editor.Find(false);
		}

		private void tsmiFind_Click(object sender, EventArgs e)
		{
			this.editor.Find(false);
		}

		private void btnReplace_Click(object sender, EventArgs e)
		{
			this.editor.Find(true);
		}

		private void tsmiReplace_Click(object sender, EventArgs e)
		{
			this.editor.Find(true);
		}

		private void EditorDialog_FormClosing(Object sender, FormClosingEventArgs e)
		{
			// The active tab's text is committed first, so the change check and the compile both
			// see it.
			AcceptFormulas();

			Boolean modified = CheckDataChanged();

			// Closing with Escape or the window button when nothing was compiled or changed skips
			// the prompts. A read-only editor never prompts.
			if (readOnly || (!buttonClosing && compileCount == 0 && !modified))
				return;

			// This compile always puts the stored parts back, so saving below writes the edited
			// parts again through AssignFormula.
			Boolean successfulCompilation = CompileAndSave(false, false);

			// When nothing changed but the compile failed, the final else branch warns and lets
			// the user cancel the close.
			if (modified)
			{
				dialogModified = true;
				bool okClose = false;
				Form frm = this.TopLevelControl as Form;

				if (!buttonClosing)
				{
					// Yes saves, No closes without saving, and Cancel keeps the form open.
					DialogResult r = System.Windows.Forms.MessageBox.Show(txtSaveYourChanges, txtConfirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

					e.Cancel = r == DialogResult.Cancel;
					okClose = r == DialogResult.Yes;
				}
				else
				{
					// For Save and Close, the OK result set by SaveClose stands in for a "Yes"
					// answer.
					if (frm != null)
						okClose = frm.DialogResult == DialogResult.OK;
					buttonClosing = false;
				}

				if (okClose)
				{
					if (successfulCompilation)
					{
						AssignFormula();
						if (frm != null)
							frm.DialogResult = DialogResult.OK;
					}
					else
					{
						// AllowSaveIfBad decides whether a formula that failed to compile may
						// still be saved; without it the close is cancelled and the form stays
						// open.
						if (AllowSaveIfBad)
						{
							// Yes saves despite the errors, No closes without saving, and Cancel
							// keeps the form open.
							DialogResult d = System.Windows.Forms.MessageBox.Show(this, Editor.GetLocalText("ExpressionEditor.FormulaHasErrors"), Editor.GetLocalText("ExpressionEditor.Text"), System.Windows.Forms.MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
							if (d == DialogResult.Yes)
							{
								AssignFormula();
								if (frm != null)
									frm.DialogResult = DialogResult.OK;
							}

							e.Cancel = d == DialogResult.Cancel;
						}
						else
							e.Cancel = true;
					}
				}
			}
			else if(!successfulCompilation && System.Windows.Forms.MessageBox.Show(this, Editor.GetLocalText("ExpressionEditor.FormulaHasErrors2"), Editor.GetLocalText("ExpressionEditor.Text"), System.Windows.Forms.MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
					e.Cancel = true;
		}

		/// <summary>
		/// Opens the code editor's lookup list; the menu item is disabled in visual mode and when
		/// the editor is read-only.
		/// </summary>
		private void lookUpListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			editor.LookupTable();
		}

		private void tsmiShowLineNumbers_Click(object sender, EventArgs e)
		{
			ShowLineNumbers = !ShowLineNumbers;
		}

		
		/// <summary>
		/// Turns off every control that can change the formula and hides the function panel when
		/// read-only; otherwise it shows the panel again and narrows the editor.
		/// </summary>
		private void ReadOnlyControls()
		{
			editor.ReadOnly = readOnly;

			btnReplace.Enabled = !readOnly;
			btnSaveClose.Enabled = !readOnly;
			btnClearEditor.Enabled = !readOnly;
			tsmiLookUpList.Enabled = !readOnly;
			tsmiReplace.Enabled = !readOnly;
			tsmiSaveAndClose.Enabled = !readOnly;
			tsmiClearFormula.Enabled = !readOnly;
			tsmiClearFormula2.Enabled = !readOnly;
			functionPanel.Enabled = !readOnly;

			if (readOnly)
			{
				functionPanel.Visible = false;
				editor.Width = this.Width;
			}
			else
			{
				functionPanel.Visible = true;
				// Leaves 400 pixels for the function panel.
				editor.Width = this.Width - 400;
			}
		}

	}
}

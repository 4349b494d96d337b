/*
 * Lets the user edit a code block, checks it by compiling it inside a minimal DataSpace scheme,
 * and lists any compiler errors in a panel under the editor that stays collapsed until errors
 * appear. The constructors build the controls, load localized text and icons, then set up
 * highlighting, keywords and completion; the two-argument constructor also sets the text and
 * compiles once. Completion either walks a member chain from the type of the last compiled
 * DataSpace's Eval object or offers declared methods, variables and keywords. The form owns
 * lastCompiledDataSpace: a successful compile replaces and disposes the old one, and Dispose
 * releases the last one. On closing, the form may ask about unsaved changes, then recompiles and
 * blocks the close when errors are not accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using CyraVex.DataEngine;
using CyraVex.Resources;
using System.IO;
using ICSharpCode.TextEditor;
using System.Xml;
using System.Reflection;
using System.Text;
using CyraVex.Controls.ExpressionEditor;
using System.Text.RegularExpressions;
using System.Drawing;

namespace CyraVex.Controls.ExpressionEditor
{
	using DataSpace = CyraVex.DataEngine.DataSpace;
	public partial class CodeEditor : Form, ILocalizable
	{
		string txtConfirm;
		string txtSaveYourChanges;
		/// <summary>
		/// Baseline that FormClosing compares with the editor text; a null code block is stored as
		/// empty.
		/// </summary>
		string originalText;
		string txtSaveWithErrors;
		bool showLineNumbers = false;
		/// <summary>
		/// The setter pushes the value straight to the editor control; the toolbar button and the
		/// menu item both toggle it.
		/// </summary>
		public bool ShowLineNumbers
		{
			get { return showLineNumbers; }
			set {
				showLineNumbers = value;
				editor.EditorControl.ShowLineNumbers = showLineNumbers;
			}
		}
		public string Formula
		{
			get { return editor.Text; }
			set { editor.Text = value; }
		}
		/// <summary>
		/// True whenever the error box has text. ClearAndHideErrors empties it and
		/// ExtendedErrorHandler appends to it, so it reflects only the latest Compile.
		/// </summary>
		public bool CompilationErrors
		{
			get { return txtErrors.Text.Length > 0; }
		}
		/// <summary>
		/// Only the toolbar button's Enabled state is read and written.
		/// </summary>
		public bool CompilationEnabled
		{
			get { return btnCompile.Enabled; }
			set { btnCompile.Enabled = value; }
		}
		/// <summary>
		/// Filled from the highlighting XML by loadKeywords and added to every completion list that
		/// is not a member list.
		/// </summary>
		List<string> keywords = new List<string>();
		char[] split = new char[] { '(' };
		char[] split2 = new char[] { ' ' };
		/// <summary>
		/// Result of the last successful Compile. Its Eval object's type is the root for member
		/// completion, and it stays in place when a later compile fails.
		/// </summary>
		DataSpace lastCompiledDataSpace = null;
		/// <summary>
		/// Set only by the two-argument constructor. Compile puts it before the editor text, and
		/// ExtendedErrorHandler subtracts its line count from reported lines.
		/// </summary>
		readonly string externalTypesDeclarations = null;
		//********************************Constructor******************************************
		public CodeEditor()
		{
			// InitializeComponent must run first because the loaders and PrepareEditor assign to
			// the controls it creates.
			InitializeComponent();
			LoadTextResources();
			LoadImageResources();
			PrepareEditor();	
		}
		public CodeEditor(string codeBlock)
			: this(codeBlock, null)
		{
		}
		public CodeEditor(string codeBlock, string externalTypes)
            : this()
		{
            // Assigned before Compile, which reads it.
            externalTypesDeclarations = externalTypes;

			editor.Text = codeBlock;
			originalText = codeBlock == null ? string.Empty : codeBlock;

            // The first compile fills lastCompiledDataSpace, so member completion works at once,
            // and shows any errors straight away.
            Compile();
		}
		
		private void PrepareEditor()
		{
			Type thisType = this.GetType();
			//****************************Editor completion*********************************************

			Stream st = thisType.Assembly.GetManifestResourceStream(thisType, "EditorHighlight.xml");
			editor.LoadHighlightingStrategy(new XmlTextReader(st));
			
			// A fresh stream is opened for keyword loading, because the first one is read by the
			// highlighting loader.
			Stream f = thisType.Assembly.GetManifestResourceStream(thisType, "EditorHighlight.xml");
			loadKeywords(f);
			
			
			editor.startDelimiter = '[';
			editor.stopDelimiter = ']';

			editor.DotCallsCompletionWindow = true;
			// The images are added in order, giving indices 0, 1 and 2 for the string, database
			// and type icons.
			editor.ArrayCompletion = new Editor.DynamicCompletionData(editor.startDelimiter.ToString());
			editor.ArrayCompletion.ImageList = new ImageList();
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "String.ico"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "CompletionDB.ico"));
			editor.ArrayCompletion.ImageList.Images.Add(Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(), "Type.ico"));
			editor.ArrayCompletion.OnGetCompletionData += new Editor.DynamicCompletionData.GetCompletionDataDelegate(EditorDialog_OnGetCompletionData);
			// Primes the completion data with the current text, with the position at its end.
			editor.ArrayCompletion.UpdateCompletionData(editor.Text, editor.Text.Length);

			editor.MarkErrorsOnDelimitedKeywords = true;
		}
		private void LoadTextResources()
		{
			// Each tooltip joins a localized label with the shortcut text that matches the
			// ShortcutKeys set on the context menu items.
			string ctrl = CyraVex.Resources.Text.GetLocal(typeof(SelectionEditor).Assembly,"ExpressionEditor.Ctrl");
			btnSaveClose.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveAndClose") + " " + ctrl + "+S";
			btnClose.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Close") + " Escape";
			btnCompile.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Compile") + " F6";
			btnFind.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find") + " " + ctrl + "+F";
			btnReplace.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace") + " " + ctrl + "+H";
			btnShowLineNumbers.ToolTipText = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowLineNumbers");
			Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Text2");
			tsmiSaveAndClose.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveAndClose");
			tsmiClose.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Close");
			tsmiCompile.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Compile");
			tsmiFind.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Find");
			tsmiReplace.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Replace");
			tsmiShowLineNumbers.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.ShowLineNumbers");
			txtConfirm = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.Confirm");
			txtSaveYourChanges = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.SaveYourChanges");
			txtSaveWithErrors = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "ExpressionEditor.FormulaHasErrors");
		}
		private void LoadImageResources()
		{
			Icon = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Designer.ico");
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

		}

		/// <summary>
		/// Collects the word attribute of every Key element under each KeyWords element, except the
		/// set named Punctuation. Elements without attributes are skipped.
		/// </summary>
		private void loadKeywords(Stream file)
		{
			XmlDocument xdoc = new XmlDocument();
			xdoc.Load(file);
			
			foreach (XmlNode node in xdoc.GetElementsByTagName("KeyWords"))
			{
				XmlElement el = (XmlElement)node;
				if (el.HasAttributes && el.Attributes["name"].InnerText != "Punctuation")
				{
					foreach (XmlNode keyNode in el.GetElementsByTagName("Key"))
					{
						XmlElement key = (XmlElement)keyNode;
						if (key.HasAttributes)
						{
							keywords.Add(key.Attributes["word"].InnerText);
						}
					}
				}
			}
		}
		/// <summary>
		/// Resolves the last name in the call stack against the Eval type of the last compiled
		/// DataSpace (null when there is none), then each earlier name against the type found so
		/// far. Entries starting with '(' leave the type unchanged. An unresolved name ends the
		/// walk and yields an empty list.
		/// </summary>
		private List<ICompletionData> GetCallStackMethods(string txt, int position)
		{
			List<ICompletionData> list=new List<ICompletionData>();
			List<string> names = FormulaEditor.GetObjectCallStack(txt, position);
			
			int index = names.Count - 1;
			if (index < 0)
			{
				return list;
			}

			Type o = FormulaEditor.ReadObjectType(lastCompiledDataSpace == null || lastCompiledDataSpace.Eval==null ? null : lastCompiledDataSpace.Eval.GetType(), names[index--]);
			while(index>=0){
				string name = names[index--];
				if (name[0] != '(')
				{
					o = FormulaEditor.ReadObjectType(o, name);
				}
				if (o == null)
				{
					break;
				}
			}

			if (o != null)
			{
				FormulaEditor.GetAllMembers(o, list);
			}

			return list;
		}
		/// <summary>
		/// The position is decremented first. Only if it is still positive is it moved through
		/// ReadTokenName, and a '.' at the resulting index switches to member completion. For
		/// example, position 1 becomes 0, so the general list is returned.
		/// </summary>
		private void EditorDialog_OnGetCompletionData(out ICompletionData[] cd, string text, int position)
		{
			position = --position > 0 ? FormulaEditor.ReadTokenName(text, position, null) : position;
			
            if (position > 0 && text[position] == '.')
			{
				cd = GetCallStackMethods(text, position).ToArray();
				return;
			}
			// The general list is built from the full editor text, not from the text argument.
			List<ICompletionData> res = LoadMethodsAndVariables(editor.Text);
			foreach (string keyWord in keywords)
			{
				res.Add(new PriorityCompletionData(keyWord, "Keyword",0,0));
			}
			cd = res.ToArray();
		}

		/// <summary>
		/// In each match, group 3 is the name and group 1 the type. Methods are added as found,
		/// while variables are deduplicated by name, so the first declaration's type wins. Both get
		/// priority 2, keywords 0.
		/// </summary>
		internal static List<ICompletionData> LoadMethodsAndVariables(string code)
		{
			List<ICompletionData> res = new List<ICompletionData>();
			if (!string.IsNullOrEmpty(code))
			{
				foreach (Match m in FormulaEditor.regexMethods.Matches(code))
				{
					if (m.Groups.Count == 4)
					{
						res.Add(new PriorityCompletionData(m.Groups[3].Value, "Method\n" + m.Groups[0].Value + "\nType: " + m.Groups[1].Value, 2, 0));
					}
				}
				MatchCollection matches = FormulaEditor.regexVariables.Matches(code);
				HashSet<string> light = new HashSet<string>();
				foreach (Match m in matches)
				{
					if (m.Groups.Count == 4 && !light.Contains(m.Groups[3].Value))
					{
						light.Add(m.Groups[3].Value);
						res.Add(new PriorityCompletionData(m.Groups[3].Value, "Variable\n" + "Type: " + m.Groups[1].Value, 2, 0));
					}
				}
			}
			return res;
		}
		/// <summary>
		/// Wraps the code in a scheme with one measure space, one column and a fixed formula, so
		/// that LoadScheme compiles the code. Errors arrive through ExtendedErrorHandler while
		/// LoadScheme runs.
		/// </summary>
		bool Compile()
		{	
			ClearAndHideErrors();

			string externalDataSpace = string.Empty;
			if (!string.IsNullOrEmpty(externalTypesDeclarations))
			{
				externalDataSpace = externalTypesDeclarations;
            }

            // The external declarations come first, which shifts editor lines by their line count;
            // ExtendedErrorHandler undoes this shift.
            externalDataSpace += editor.Text;
			
			
			MemoryStream stream = new MemoryStream();
			XmlTextWriter Writer = new XmlTextWriter(stream, Encoding.UTF8);

			Writer.WriteStartElement("DataSpace");
			Writer.WriteAttributeString("Code", externalDataSpace);
			Writer.WriteStartElement("MeasureSpace");
			Writer.WriteAttributeString("Name", "M1");
			Writer.WriteStartElement("Column");
			Writer.WriteAttributeString("Name", "C1");
			Writer.WriteAttributeString("Type", "1");
			Writer.WriteStartElement("Formula");
			Writer.WriteAttributeString("Expression", "[Result] = 1");
			Writer.WriteFullEndElement();
			Writer.WriteFullEndElement();
			Writer.WriteFullEndElement();
			Writer.WriteFullEndElement();
			Writer.Flush();
			// Rewinds the stream so the reader starts at the written XML.
			stream.Position = 0;
			XmlTextReader Reader = new XmlTextReader(stream);

			DataSpace dataSpace = new DataSpace();

			try
			{
                // The handler is attached only for LoadScheme, and the finally block detaches it
                // even when loading throws.
                dataSpace.ExtendedCompilationError += ExtendedErrorHandler;
				dataSpace.LoadScheme(Reader);
			}
			catch(Exception ex)
			{
				// An exception is handed to ExceptionDialog and adds nothing to txtErrors, so the
				// result then depends only on errors reported before it.
				new CyraVex.Forms.Exceptions.ExceptionDialog(ex);
			}
			finally
			{
                dataSpace.ExtendedCompilationError -= ExtendedErrorHandler;
			}

			// On failure the new DataSpace is disposed and the previous one is kept for
			// completion. On success the previous one is disposed before being replaced.
			if (CompilationErrors)
			{
				dataSpace.Dispose();
				splitContainer.Panel2Collapsed = false;
			}
			else
			{
				ClearDataSpace();
				lastCompiledDataSpace = dataSpace;
			}	

			return !CompilationErrors;
		}
		void ClearDataSpace()
		{
			if (lastCompiledDataSpace != null)
			{
				lastCompiledDataSpace.Dispose();
				lastCompiledDataSpace = null;
			}
		}
		void ClearAndHideErrors()
		{
			txtErrors.Text = string.Empty;
			splitContainer.Panel2Collapsed = true;
		}
		#region Events
		/// <summary>
		/// Setting DialogResult on a modal form closes it, which runs CodeEditor_FormClosing.
		/// </summary>
		private void btnSaveClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
		private void btnClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		private void btnReplace_Click(object sender, EventArgs e)
		{
			editor.Find(true);
		}
		private void btnFind_Click(object sender, EventArgs e)
		{
			editor.Find(false);
		}
		private void btnShowLineNumbers_Click(object sender, EventArgs e)
		{
			ShowLineNumbers = !ShowLineNumbers;
		}
        private void ExtendedErrorHandler(object sender, ColumnBase column, int line, string errorNumber, string message)
        {
			line -= 3;
			
			if (!string.IsNullOrEmpty(externalTypesDeclarations))
			{
				line -= externalTypesDeclarations.Split('\n').Length - 1;
			}
			// A negative line gives an empty location, so the report carries only the message and
			// the column.
			string locString = line >= 0 ? string.Format("{0}: {1}.", CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Compilation.Line"), line) : string.Empty;
			string report=null;
			if (column != null)
			{
				report = string.Format("{0}. {1} '{2}'. {3}\r\n", message, CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Compilation.Column"), column.Text, locString);
			}
			else
			{
				report = string.Format("{0}. {1}\r\n", message, locString);
			}
			if (!string.IsNullOrEmpty(report))
			{
				txtErrors.Text += report;
			}
        }
		private void btnCompile_Click(object sender, EventArgs e)
		{
			Compile();
		}
		/// <summary>
		/// If the result is not OK and the text has changed, Cancel keeps the form open and No
		/// closes it without compiling. Otherwise, including Yes and unchanged text, the code is
		/// recompiled: success sets OK, and errors close the form only if the user confirms.
		/// </summary>
		private void CodeEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult != System.Windows.Forms.DialogResult.OK && originalText != editor.Text)
			{
				switch (MessageBox.Show(txtSaveYourChanges, txtConfirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
					case DialogResult.Cancel:
						e.Cancel = true; return;
					case DialogResult.No:
						return;
				}
			}
			if (Compile())
			{
				DialogResult = DialogResult.OK;
			}
			else
			{
				if (MessageBox.Show(txtSaveWithErrors, txtConfirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					DialogResult = DialogResult.OK;
				}
				else
				{
					e.Cancel = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// Re-runs both loaders so that labels, tooltips and icons follow the current language.
		/// </summary>
		public void Localize()
		{
			LoadTextResources();
			LoadImageResources();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs whatever the disposing flag is, releasing the last compiled DataSpace.
			ClearDataSpace();
			base.Dispose(disposing);
		}


	}
}

/*
 * Wraps a ICSharpCode text editor control as an expression editor with code completion, error
 * marking of delimited keywords, macro tooltips and find/replace. The constructor sets up the
 * display and hooks document, key, mouse and tooltip events. Single-character edits in
 * Document_DocumentChanged and Ctrl+Space in LookupTable open a completion window fed by the
 * nested DynamicCompletionData provider. That provider gets its item list through its
 * OnGetCompletionData event and works out the typed prefix by matching document text against those
 * items. The window field and the CompletionWindowVisible flag are shared state, set when a window
 * opens and reset by CompletionClose or by the window's Disposed handler. Static helpers build
 * localized operator groups and fixed completion entries for dates, numbers, strings and
 * System.Math.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using static CyraVex.Controls.ExpressionEditor.FormulaEditor;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using CyraVex.Resources;
using Math = System.Math;

namespace CyraVex.Controls.ExpressionEditor
{
	/// <summary>
	/// Editor control whose completion, error-marking and macro behaviour is set through the public
	/// fields below, and whose completion items come from the provider assigned to ArrayCompletion.
	/// </summary>
	public class Editor : TextEditorControl
	{
		#region Zmenne

		//delimitaci token az pokud dana delimiter
		public char startDelimiter;

		/// <summary>
		/// Character that closes a delimited keyword in MarkAllErrors; the token taken includes
		/// both the start and the stop delimiter.
		/// </summary>
		public char stopDelimiter;

		//zda mame vystup chyb v prefixu
		public bool MarkErrorsOnDelimitedKeywords;
		/// <summary>
		/// Passed unchanged to every DDCodeCompletionWindow.ShowCompletionWindow call this control
		/// makes.
		/// </summary>
		public bool ExtendedView;
		/// <summary>
		/// Gates both macro lookups: when false, hovering shows no macro tooltip and double-clicks
		/// raise no macro event.
		/// </summary>
		public bool MacroEnabled;
		/// <summary>
		/// Text that opens a macro; GetMacroFromPosition searches backwards from the mouse position
		/// for it on the current line.
		/// </summary>
		public string MacroPrefix = "<<";
		/// <summary>
		/// Text that closes a macro; GetMacroFromPosition searches forward from the mouse position
		/// for it on the same line.
		/// </summary>
		public string MacroSuffix = ">>";
		public string CodeCompletionEndingCharacters = "";

		#endregion
		/// <summary>
		/// Read by the Escape handling in Editor_DialogKeyProcessor; when true and no completion
		/// window is open, Escape closes the hosting form.
		/// </summary>
		private bool closeParentFormOnEscape = true;
		/// <summary>
		/// Tokens that MarkAllErrors drew with a red wave marker in its last run; it is cleared at
		/// the start of each run, even when marking is disabled.
		/// </summary>
		private List<string> errorTokens = new List<string>();
		/// <summary>
		/// Mirrors ReadOnly; besides the base IsReadOnly flag it blocks LookupTable, restricts
		/// dialog keys and is passed, negated, to the find dialog.
		/// </summary>
		private bool readOnly = false;
		/// <summary>
		/// When true, typing a single '.' opens the completion window even though '.' is a
		/// separator.
		/// </summary>
		public bool DotCallsCompletionWindow;
		/// <summary>
		/// Completion provider used for the popup, for Ctrl+Space completion, for separator checks
		/// and for the no-argument MarkAllErrors; most of those paths dereference it, so it must be
		/// assigned before they run.
		/// </summary>
		private DynamicCompletionData arrayCompletion;
		/// <summary>
		/// True from the moment a completion window opens until CompletionClose or window_Disposed
		/// clears it; Document_DocumentChanged and LookupTable open no second window while it is
		/// set.
		/// </summary>
		private bool CompletionWindowVisible;
		/// <summary>
		/// Currently open completion window, or null; cleared on close and on dispose so a stale
		/// window is never closed twice through this field.
		/// </summary>
		private DDCodeCompletionWindow window;

		#region Events

		/// <summary>
		/// Handler signature for a double-clicked macro; it receives the macro name without
		/// MacroPrefix and MacroSuffix.
		/// </summary>
		public delegate void MacroDblClick(string macroName);

		/// <summary>
		/// Raised by TextArea_MouseDoubleClick only when MacroEnabled is true and a non-empty macro
		/// name lies under the mouse.
		/// </summary>
		public event MacroDblClick OnMacroDblClick;

		/// <summary>
		/// Handler signature that maps a macro name to the text shown in its tooltip.
		/// </summary>
		public delegate string MacroGetText(string macroName);

		/// <summary>
		/// Queried by TextArea_ToolTipRequest; its return value is passed straight to ShowToolTip.
		/// </summary>
		public event MacroGetText OnMacroGetText;

		#endregion

		#region Properties

		public TextEditorControl EditorControl
		{
			get { return this; }
		}

		/// <summary>
		/// Case sensitivity used by the editor's own ToLower helpers; with no provider assigned it
		/// reports true, so text is compared as typed.
		/// </summary>
		public bool CaseSensitive
		{
			get { return arrayCompletion == null || arrayCompletion.CaseSensitive; }
		}

		public DynamicCompletionData ArrayCompletion
		{
			get { return arrayCompletion; }
			set { arrayCompletion = value; }
		}

		#endregion

		/// <summary>
		/// Sets up an empty, auto-sized document and attaches the handlers that drive completion,
		/// macros and read-only key filtering.
		/// </summary>
		public Editor()
		{
			AutoScroll = true;
			AutoSize = true;
			BackColor = SystemColors.Control;

			ShowEOLMarkers = true;
			ShowLineNumbers = false;
			ShowSpaces = true;
			ShowTabs = true;
			ShowVRuler = true;
			// Starts with an empty document so the first DocumentChanged events come only from
			// user edits or from assigning Text.
			Document.TextContent = string.Empty;

			// These editor properties override the Show* values set just above, so the icon bar,
			// end-of-line markers, invalid-line marks and both rulers end up hidden.
			TextEditorProperties.IsIconBarVisible = false;
			TextEditorProperties.ShowEOLMarker = false;
			TextEditorProperties.ShowInvalidLines = false;
			TextEditorProperties.ShowHorizontalRuler = false;
			TextEditorProperties.ShowVerticalRuler = false;

			// Handlers are attached to the active text area that exists at construction time; the
			// key, double-click, tooltip and wheel behaviour belongs to that area.
			Document.DocumentChanged += Document_DocumentChanged;
			ActiveTextAreaControl.TextArea.DoProcessDialogKey += Editor_DialogKeyProcessor;
			ActiveTextAreaControl.TextArea.MouseDoubleClick += TextArea_MouseDoubleClick;
			ActiveTextAreaControl.TextArea.ToolTipRequest += TextArea_ToolTipRequest;
			ActiveTextAreaControl.MouseWheel += ActiveTextAreaControl_MouseWheel;
		}

		/// <summary>
		/// Returns a copy of the red-marked tokens from the last MarkAllErrors run, so callers
		/// cannot change the internal list.
		/// </summary>
		public string[] GetMarkedErrors()
		{
			return errorTokens.ToArray();
		}

		/// <summary>
		/// Runs the completion-data check, where tokens are looked up among the provider's items;
		/// this needs ArrayCompletion to be set whenever marking is enabled and a delimited token
		/// is closed.
		/// </summary>
		public void MarkAllErrors()
		{
			MarkAllErrors(null, null);
		}

		/// <summary>
		/// Scans the whole text for tokens opened by startDelimiter and closed by stopDelimiter and
		/// marks each one no known name accepts. With allColumns given, a token is accepted when it
		/// equals a used column or a measure description (allMeasures must then be non-null);
		/// without it, a token is accepted when it equals an item's text from the completion
		/// provider. Unaccepted column tokens inside an open "LookUp(" call get a yellow block and
		/// are not counted as errors; everything else gets a red wave and is added to errorTokens.
		/// </summary>
		internal void MarkAllErrors(Dictionary<string, ColumnDescriptor> allColumns, List<MeasureDescriptor> allMeasures)
		{
			errorTokens.Clear();
			// When marking is disabled the method returns here, after clearing errorTokens but
			// before removing markers, so markers from an earlier run stay visible.
			if (!MarkErrorsOnDelimitedKeywords) return;
			IDocument document = Document;
			// Every marker is removed, including any placed by the find dialog, before the new set
			// is drawn.
			document.MarkerStrategy.RemoveAll(x => true);
			// Zero means no token is open; otherwise it holds the index just after the start
			// delimiter. A start delimiter at index 0 gives 1, so the greater-than-zero test still
			// sees it as open.
			int startOffset = 0;

			string text = document.TextContent;
			for(int i = 0; i < text.Length; i ++)
			{
				// The stop check runs before the start check, so a character equal to both
				// delimiters first closes an open token and only then may open a new one.
				char c = text[i];
				//mame ukoncovaci delimiter
				if(startOffset > 0 && c == stopDelimiter){
					//vypreparujeme keyword
					string token = text.Substring(startOffset - 1, i - startOffset + 2);

					//testujeme zda se nejedna o jeden ze sloupcu
					if(allColumns != null){
						// Only the first column whose ToString equals the token is considered. A
						// used column clears startOffset and so accepts the token. An unused
						// column leaves it open for the measure check and the marker step.
						foreach(ColumnDescriptor clmn in allColumns.Values){
							if(clmn.ToString() == token) {
								// Leaving startOffset unchanged for an unused column is what lets
								// the LookUp special case below give it a yellow marker instead of
								// a red one.
								startOffset = clmn.IsUsed ? 0 : startOffset;
								break;
							}
						}
						// Measures are compared by Description with exact, case-sensitive string
						// equality.
						if (startOffset > 0)
							foreach(MeasureDescriptor m in allMeasures)
							{
								if(m.Description == token)
								{
									startOffset = 0;
									break;
								}
							}
					}else{
						// The provider's item list is refreshed from the full text, with position
						// 0, for every closed token before its items are compared by exact text.
						arrayCompletion.UpdateCompletionData(Document.TextContent, 0);
						foreach(ICompletionData data in arrayCompletion.data){
							if(data.Text == token){
								startOffset = 0;
								break;
							}
						}
					}
					// A token still open here matched nothing; its marker spans the same range as
					// the token string, delimiters included.
					if (startOffset > 0)
					{
						// Red wave is the error style; the LookUp branch may switch it to a yellow
						// block, and only red tokens reach errorTokens.
						Color bg = Color.Red;
						TextMarkerType markerType = TextMarkerType.WaveLine;
						//special case for the lookup
						if(allColumns != null){
							// Searches backwards from the token start for the nearest "LookUp(" by
							// ordinal comparison. A match at index 0 counts as well.
							int posStart = text.LastIndexOf("LookUp(",startOffset, StringComparison.Ordinal);
							// Walks forward from the 'L' of "LookUp(" to the token start, counting
							// open parentheses and stopping once they balance. Example: in
							// "LookUp([c]" with '[' and ']' as delimiters the token starts at 7,
							// so startOffset is 8; the '(' at 6 raises posEnd to 1 and no ')'
							// follows, so posEnd stays 1 and the token counts as inside the call.
							if(posStart >= 0){
								int posEnd = 0;
								while((++posStart) < startOffset){
									if(text[posStart] == '(') posEnd ++;
									// Breaking when the count drops to zero or below means an
									// already closed "LookUp(...)" earlier in the text leaves
									// posEnd at zero or less, and the token keeps its red marker.
									if(text[posStart] == ')' && (--posEnd) <= 0) break;
								}
								// Only tokens that equal a column name are turned yellow; any
								// other token inside LookUp stays a red error.
								if(posEnd > 0)
									foreach(ColumnDescriptor clmn in allColumns.Values){
										if(clmn.ToString() == token) {
											bg = Color.Yellow;
											markerType = TextMarkerType.SolidBlock;
										}
									}
							}
						}
						// Offset startOffset - 1 is the start delimiter and the length i -
						// startOffset + 2 reaches the stop delimiter. Example: in "a+[x]" the '['
						// at 2 sets startOffset to 3, the ']' at 4 gives Substring(2, 3), which is
						// "[x]".
						document.MarkerStrategy.AddMarker(new TextMarker(startOffset - 1, i - startOffset + 2, markerType, bg));
						if (bg == Color.Red) errorTokens.Add(token);
						// Resetting after a marker means the next token needs a fresh start
						// delimiter; accepted tokens were already reset to 0 during matching.
						startOffset = 0;
					}
				}
				//vlastne mame zacatek parsovani tokenu
				if(c == startDelimiter){
					// '\0' stands in for the missing character before index 0, which is neither a
					// letter, a digit nor a delimiter, so text may start with a token.
					char previous = i > 0 ? text[i - 1] : '\0';
					// A start delimiter opens a token only after punctuation, whitespace or the
					// text start; one right after a letter, a digit or another delimiter is
					// ignored. A qualifying start inside an open token moves the token start to
					// it.
					if(!char.IsLetterOrDigit(previous) && previous != startDelimiter && previous != stopDelimiter){
						startOffset = i + 1;
					}
				}
			}
		}

		/// <summary>
		/// This method loads a Highlihting strategy defination from resources.
		/// </summary>
		/// <param name = "type">The type from from which the embedded resource is read e.g.
		/// typeof(ICSharpCode.TextEditor.Gui.InputBox).Assembly.GetManifestResourceStream(
		/// typeof( ICSharpCode.TextEditor.Gui.InputBox ), "resource.txt" )</param>
		/// <param name = "resource">The resource file for the syntax highlighting e.g.. TextEditor.Resources.csharp-mode.xml</param>
		/// <param name = "name">The name of the syntax highlighting e.g. "C#"</param>
		public void LoadHighlightingStrategy(Type type, string resource, string name)
		{
			// Reuses an already registered strategy when the manager returns one whose Name equals
			// the requested name; otherwise the definition is parsed from the resource and
			// registered.
			IHighlightingStrategy strategy = HighlightingManager.Manager.FindHighlighter(name);
			if(strategy.Name == name)
			{
				Document.HighlightingStrategy = strategy;
				return;
			}

			// The resource stream name is resolved relative to the namespace of the given type, so
			// the resource argument is the short file name, not the full manifest name.
			XmlReader xmlReader = new XmlTextReader(type.Assembly.GetManifestResourceStream(type, resource));
			DefaultHighlightingStrategy highlightingDefinition = HighlightingDefinitionParser.Parse(new SyntaxMode("", "", ""), xmlReader);
			// Registering the parsed definition with the manager lets a later call find it through
			// FindHighlighter instead of parsing the resource again, as long as its declared name
			// matches.
			HighlightingManager.Manager.AddHighlightingStrategy(highlightingDefinition);
			// References inside the definition are resolved only after registration, so rules that
			// point at other registered modes can be found.
			highlightingDefinition.ResolveReferences();
			Document.HighlightingStrategy = highlightingDefinition;
		}

		/// <summary>
		/// This method loads a Highlihting strategy defination from an XmlTextReader.
		/// </summary>
		/// <param name = "xmlReader">The defination for a syntax highlighting</param>
		public void LoadHighlightingStrategy(XmlReader xmlReader)
		{
			// Unlike the resource overload, this one neither looks up nor registers the strategy;
			// each call parses the reader and applies the result to this document only.
			DefaultHighlightingStrategy highlightingDefinition = HighlightingDefinitionParser.Parse(new SyntaxMode("", "", ""), xmlReader);

			highlightingDefinition.ResolveReferences();
			Document.HighlightingStrategy = highlightingDefinition;
		}

		#region Commonly used

		/// <summary>
		/// Icon lookups and localized text all read from the assembly that contains this class,
		/// regardless of which assembly calls them.
		/// </summary>
		public static Icon GetLocalIcon16(string key)
		{
			return Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(),key);
		}

		public static Icon GetLocalIcon(string key)
		{
			return Graphic.GetLocalIcon(Assembly.GetExecutingAssembly(),key);
		}

		public static string GetLocalText(string key)
		{
			return CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),key);
		}

		/// <summary>
		/// Builds a fresh list on each call with twelve frequently used entries, each made of a
		/// localized name, the text to insert and a localized description. Several entries repeat
		/// ones from the logical, flow and date groups.
		/// </summary>
		public static List<OperatorObject> GetGroupCommonlyUsed()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			// Operators with fixed syntax pass their insert text as a literal, while constructs
			// such as if/else or switch take theirs from localized resources as well.
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Equation.Name"), "==", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Equation.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Or.Name"), "||", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Or.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.And.Name"), "&&", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.And.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.IfElse.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.IfElse.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.IfElse.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Switch.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Switch.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Switch.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.This.Name"), "this", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.This.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.NULL.Name"), "NULL", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.NULL.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.AddDate.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.AddDate.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.AddDate.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Day.Name"), ".Day", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Day.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Month.Name"), ".Month", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Month.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Year.Name"), ".Year", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Year.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Quarter.Name"), ".Quarter", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Quarter.Description")));
			return OperatorObjectList;
		}

		#endregion


		/// <summary>
		/// Twelve arithmetic and assignment operators, including the compound assignments and
		/// increment/decrement; "mod" is inserted as a word, not as a symbol.
		/// </summary>
		public static List<OperatorObject> GetGroupArithmetic()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Add.Name"), "+", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Add.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Substract.Name"), "-", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Substract.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Multiply.Name"), "*", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Multiply.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Divide.Name"), "/", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Divide.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Modulo.Name"), "mod", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Modulo.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Substitute.Name"), "=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Substitute.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.AddAndSubstitute.Name"), "+=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.AddAndSubstitute.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.SubstractAndSubstitute.Name"), "-=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.SubstractAndSubstitute.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.MultiplyAndSubstitute.Name"), "*=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.MultiplyAndSubstitute.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.DivideAndSubstitute.Name"), "/=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.DivideAndSubstitute.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Increase.Name"), "++", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Increase.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Decrease.Name"), "--", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Decrease.Description")));
			return OperatorObjectList;
		}

		/// <summary>
		/// Ten comparison and logical operators; "^" appears here as the exclusive-or entry.
		/// </summary>
		public static List<OperatorObject> GetGroupLogicalOperators()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Equation.Name"), "==", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Equation.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Greater.Name"), ">", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Greater.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Less.Name"), "<", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Less.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.LessEqual.Name"), "<=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.LessEqual.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.GreaterEqual.Name"), ">=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.GreaterEqual.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Or.Name"), "||", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Or.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.And.Name"), "&&", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.And.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.NotEqual.Name"), "!=", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.NotEqual.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Negation.Name"), "!", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Negation.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Xor.Name"), "^", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Xor.Description")));
			return OperatorObjectList;
		}

		/// <summary>
		/// Five control-flow constructs whose insert text comes entirely from localized resources.
		/// </summary>
		public static List<OperatorObject> GetGroupFlow()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.IfElse.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.IfElse.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.IfElse.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Switch.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Switch.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Switch.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.For.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.For.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.For.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.While.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.While.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.While.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.DoWhile.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.DoWhile.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.DoWhile.Description")));
			return OperatorObjectList;
		}

		/// <summary>
		/// Five lookup and get/set entries; the last four use resource keys without the
		/// "ExpressionEditor." prefix the other groups use.
		/// </summary>
		public static List<OperatorObject> GetGroupSearch()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.LookUp.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.LookUp.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.LookUp.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "GetString.Name"), CyraVex.Resources.Text.GetLocal(assembly, "GetString.Value"), CyraVex.Resources.Text.GetLocal(assembly, "GetString.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "GetNumber.Name"), CyraVex.Resources.Text.GetLocal(assembly, "GetNumber.Value"), CyraVex.Resources.Text.GetLocal(assembly, "GetNumber.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "SetString.Name"), CyraVex.Resources.Text.GetLocal(assembly, "SetString.Value"), CyraVex.Resources.Text.GetLocal(assembly, "SetString.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "SetNumber.Name"), CyraVex.Resources.Text.GetLocal(assembly, "SetNumber.Value"), CyraVex.Resources.Text.GetLocal(assembly, "SetNumber.Description")));
			return OperatorObjectList;
		}

		/// <summary>
		/// Eight string members; those without arguments are inserted literally with a leading dot,
		/// such as ".Trim()", so they attach to the preceding expression.
		/// </summary>
		public static List<OperatorObject> GetGroupText()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.Contains.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.Contains.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.Contains.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.Length.Name"), ".Length", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.Length.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.Trim.Name"), ".Trim()", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.Trim.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.ToLower.Name"), ".ToLower()", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.ToLower.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.ToUpper.Name"), ".ToUpper()", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.ToUpper.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.EndsWith.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.EndsWith.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.EndsWith.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.IndexOf.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.IndexOf.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.IndexOf.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.StartsWith.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.StartsWith.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.String.StartsWith.Description")));
			return OperatorObjectList;
		}

		/// <summary>
		/// Nine date entries; the first inserts the literal "DatePoint.Now().Date" and the last
		/// inserts the bare identifier "SelectedDate".
		/// </summary>
		public static List<OperatorObject> GetGroupDate()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "EE.Date.Now.Name"), "DatePoint.Now().Date", CyraVex.Resources.Text.GetLocal(assembly, "EE.Date.Now.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.AddDate.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.AddDate.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.AddDate.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "EE.DateDiff.Name"), CyraVex.Resources.Text.GetLocal(assembly, "EE.DateDiff.Value"), CyraVex.Resources.Text.GetLocal(assembly, "EE.DateDiff.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Day.Name"), ".Day", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Day.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Month.Name"), ".Month", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Month.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Year.Name"), ".Year", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Year.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Quarter.Name"), ".Quarter", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.Quarter.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToDate.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToDate.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToDate.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.SelectedDate.Name"), "SelectedDate", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Date.SelectedDate.Description")));
			return OperatorObjectList;
		}

		/// <summary>
		/// Three conversion entries, all of whose insert text comes from resources; ConvertToDate
		/// and ConvertToNumber also appear in the date and math groups.
		/// </summary>
		public static List<OperatorObject> GetGroupConvert()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToDate.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToDate.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToDate.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToNumber.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToNumber.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToNumber.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToString.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToString.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToString.Description")));
			return OperatorObjectList;
		}

		/// <summary>
		/// Twenty-eight math entries: functions, trigonometric and hyperbolic functions, angle
		/// conversion, the constants PI and E, plus ".ToString()" and ConvertToNumber.
		/// </summary>
		public static List<OperatorObject> GetGroupMathematical()
		{
			List<OperatorObject> OperatorObjectList = new List<OperatorObject>();
			Assembly assembly = Assembly.GetExecutingAssembly();

			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Abs.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Abs.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Abs.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Max.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Max.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Max.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Min.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Min.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Min.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Pow.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Pow.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Pow.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Round.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Round.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Round.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sqrt.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sqrt.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sqrt.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Ceiling.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Ceiling.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Ceiling.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Exp.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Exp.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Exp.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Floor.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Floor.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Floor.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Log.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Log.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Log.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Log10.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Log10.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Log10.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sign.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sign.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sign.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ToString.Name"), ".ToString()", CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ToString.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Truncate.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Truncate.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Truncate.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToNumber.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToNumber.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ConvertToNumber.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sin.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sin.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sin.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Cos.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Cos.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Cos.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Tan.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Tan.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Tan.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ASin.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ASin.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ASin.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ACos.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ACos.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ACos.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ATan.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ATan.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.ATan.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sinh.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sinh.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Sinh.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Cosh.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Cosh.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Cosh.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Tanh.Name"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Tanh.Value"), CyraVex.Resources.Text.GetLocal(assembly, "ExpressionEditor.Math.Tanh.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "Math.RadToDeg.Name"), CyraVex.Resources.Text.GetLocal(assembly, "Math.RadToDeg.Value"), CyraVex.Resources.Text.GetLocal(assembly, "Math.RadToDeg.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "Math.DegToRad.Name"), CyraVex.Resources.Text.GetLocal(assembly, "Math.DegToRad.Value"), CyraVex.Resources.Text.GetLocal(assembly, "Math.DegToRad.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "Math.PI.Name"), CyraVex.Resources.Text.GetLocal(assembly, "Math.PI.Value"), CyraVex.Resources.Text.GetLocal(assembly, "Math.PI.Description")));
			OperatorObjectList.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(assembly, "Math.E.Name"), CyraVex.Resources.Text.GetLocal(assembly, "Math.E.Value"), CyraVex.Resources.Text.GetLocal(assembly, "Math.E.Description")));
			return OperatorObjectList;
		}

		public bool CloseParentFormOnEscape
		{
			set { closeParentFormOnEscape = value; }

			get { return closeParentFormOnEscape; }
		}

		/// <summary>
		/// The setter writes both the local flag, which drives key filtering and completion
		/// blocking, and the base control's IsReadOnly, so the two never disagree through this
		/// property.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				readOnly = value;
				EditorControl.IsReadOnly = value;
			}

			get { return readOnly; }
		}

		/// <summary>
		/// Appends the fixed date members with the same trailing arguments (3, 0) as the string
		/// members; the second argument holds the signature-like text.
		/// </summary>
		public static void GetDateMethodesCompletionData(ref List<ICompletionData> methodesData)
		{
			methodesData.Add(new PriorityCompletionData("Year", "Year", 3, 0));
			methodesData.Add(new PriorityCompletionData("Quarter", "Quarter", 3, 0));
			methodesData.Add(new PriorityCompletionData("Month", "Month", 3, 0));
			methodesData.Add(new PriorityCompletionData("Day", "Day", 3, 0));
			methodesData.Add(new PriorityCompletionData("AddDate", "DatePoint AddDate(int years,int months,int days)", 3, 0));
		}

		/// <summary>
		/// Builds one completion entry per method name of System.Math by reflection, gathering one
		/// signature line per overload. A name with one overload gets that signature as its text;
		/// with several, the name comes first and then one line per overload. Overloads merge only
		/// when they come one after another in the returned array, and the public instance methods
		/// inherited from object are listed as well.
		/// </summary>
		public static void GetMathMethodesCompletionData(ref List<ICompletionData> methodesData)
		{
			MethodInfo[] methodInfos = Type.GetType("System.Math").GetMethods();
			string lastName = "";
			string body = "";
			foreach(MethodInfo info in methodInfos)
				if(info.IsPublic)
				{
					// A change of name flushes the signatures gathered for the previous name
					// before the current method starts a new group.
					if(lastName != "" && lastName != info.Name)
					{
						// More than one line means more than one overload. Example: Abs with
						// several overloads yields "Abs\nDouble Abs(Double value)\n…", while a
						// single-overload method such as Exp yields only its one signature line.
						if(body.Split("\n".ToCharArray()).Length > 1)
						{
							methodesData.Add(new PriorityCompletionData(lastName, lastName + "\n" + body, 0, 0));
						}
						else{
							methodesData.Add(new PriorityCompletionData(lastName, body, 0, 0));
						}
						body = "";
					}

					string head = "";
					// Type names come from Type.Name, so signatures read "Double" and "Int32", not
					// the C# keywords double and int.
					head += info.ReturnType.Name + " " + info.Name + "(";
					ParameterInfo[] parms = info.GetParameters();
					for(int i = 0; i < parms.Length; i ++)
					{
						head += parms[i].ParameterType.Name + " " + parms[i].Name;
						if(i + 1 < parms.Length) head += ", ";
					}
					head += ")";
					if(body != ""){
						body += "\n" + head;
					}else
						body = head;
					lastName = info.Name;
				}
			// The loop flushes a group only when the next name differs, so the last group is added
			// here.
			if(lastName != "")
			{
				if(body.Split("\n".ToCharArray()).Length > 1)
				{
					methodesData.Add(new PriorityCompletionData(lastName, lastName + "\n" + body, 0, 0));
				}
				else
				{
					methodesData.Add(new PriorityCompletionData(lastName, body, 0, 0));
				}
			}
		}

		/// <summary>
		/// Appends three double members with the same trailing arguments (0, 0) the reflected Math
		/// entries use.
		/// </summary>
		public static void GetDoubleMethodesCompletionData(ref List<ICompletionData> methodesData)
		{
			methodesData.Add(new PriorityCompletionData("ToString", "string double.ToString()", 0, 0));
			methodesData.Add(new PriorityCompletionData("CompareTo", "int double.CompareTo(double value)", 0, 0));
			methodesData.Add(new PriorityCompletionData("Equals", "bool double.Equals(double obj)", 0, 0));
		}

		/// <summary>
		/// Appends nine string members; "Length" is a property, so its text has no parameter list.
		/// </summary>
		public static void GetStringMethodesCompletionData(ref List<ICompletionData> methodesData)
		{
			methodesData.Add(new PriorityCompletionData("Substring", "string string.Substring(int startIndex, int length)", 3, 0));
			methodesData.Add(new PriorityCompletionData("Contains", "bool string.Contains(string value)", 3, 0));
			methodesData.Add(new PriorityCompletionData("StartsWith", "bool string.StartsWith(string value)", 3, 0));
			methodesData.Add(new PriorityCompletionData("EndsWith", "bool string.EndsWith(string value)", 3, 0));
			methodesData.Add(new PriorityCompletionData("ToLower", "string string.ToLower()", 3, 0));
			methodesData.Add(new PriorityCompletionData("ToUpper", "string string.ToUpper()", 3, 0));
			methodesData.Add(new PriorityCompletionData("Trim", "string string.Trim()", 3, 0));
			methodesData.Add(new PriorityCompletionData("IndexOf", "int string.IndexOf(string value)", 3, 0));
			methodesData.Add(new PriorityCompletionData("Length", "int string.Length", 3, 0));
		}

		/// <summary>
		/// Reads and replaces the whole document content; assigning it raises DocumentChanged with
		/// the full text, which closes any open completion window because its length is not one.
		/// </summary>
		public string Text
		{
			get { return Document.TextContent; }
			set { Document.TextContent = value; }
		}

		/// <summary>
		/// Opens the dialog in find mode, seeded with the selection or the word at the caret.
		/// </summary>
		public void Find()
		{
			Find(false);
		}

		/// <summary>
		/// Same dialog as Find but opened in replace mode.
		/// </summary>
		public void Replace()
		{
			Find(true);
		}

		/// <summary>
		/// Holds the single open find/replace dialog; FindDlg_FormClosed resets it so the next call
		/// creates a new dialog.
		/// </summary>
		private FindReplaceDialog findDlg = null;

		/// <summary>
		/// Creates the dialog on first use, owned by this control; while it is open, later calls
		/// only update its search text, and a mode change between find and replace is not applied
		/// to it.
		/// </summary>
		internal void Find(bool mode)
		{
			string word = GetKeywordAtCursor();
			if(findDlg == null)
			{
				findDlg = new FindReplaceDialog(word, mode, this, !readOnly);
				findDlg.FormClosed += FindDlg_FormClosed;
				findDlg.Show(this);
			}
			else
			{
				findDlg.SetText(word);
			}
		}

		/// <summary>
		/// Closing the dialog removes every marker, error markers from MarkAllErrors included, then
		/// repaints and releases the dialog reference.
		/// </summary>
		private void FindDlg_FormClosed(object sender, FormClosedEventArgs e)
		{
			Document.MarkerStrategy.RemoveAll(x => true);
			Refresh();
			findDlg = null;
		}

		/// <summary>
		/// Handles Ctrl+Space: does nothing while a window is open or the editor is read-only,
		/// inserts the item directly when the typed prefix matches exactly one item, and otherwise
		/// refreshes the items and opens the completion window.
		/// </summary>
		public void LookupTable()
		{
			if(CompletionWindowVisible || readOnly) return;
			// The prefix is found with the item list from the previous refresh, since
			// UpdateCompletionData runs only afterwards. With no items yet the prefix search finds
			// nothing and returns null.
			string pre = arrayCompletion.GetPreselection(ActiveTextAreaControl.TextArea.Document,
																									 ActiveTextAreaControl.TextArea.Caret.Offset);
			if(pre == null)
				pre = string.Empty;
			// An empty prefix never completes, because GetActualKeyword returns null for it, so
			// Ctrl+Space on empty text always falls through to the window.
			if(arrayCompletion.TryToComplete(ActiveTextAreaControl.TextArea, pre))
				return;

			// Items are refreshed for the full text and the caret offset, so the handler of
			// OnGetCompletionData can offer context-dependent items.
			ArrayCompletion.UpdateCompletionData(ActiveTextAreaControl.TextArea.Document.TextContent,
																					ActiveTextAreaControl.Caret.Offset);
			// The window covers the range from the start of the typed prefix to the caret. The
			// flag is set only when ShowCompletionWindow returns a window.
			window = DDCodeCompletionWindow.ShowCompletionWindow(ParentForm, this, arrayCompletion,
																													 ExtendedView,
																													 ActiveTextAreaControl.Caret.Offset - pre.Length,
																													 ActiveTextAreaControl.Caret.Offset);
			// Disposed is hooked so that a window closed by selection or by its own keys still
			// clears window and CompletionWindowVisible.
			if(window != null)
			{
				window.Disposed += window_Disposed;
				CompletionWindowVisible = true;
			}
		}

		/// <summary>
		/// Any wheel movement closes the completion window. Scrolling down is then disabled when
		/// the whole document fits in the visible lines, so short content does not scroll away.
		/// </summary>
		private void ActiveTextAreaControl_MouseWheel(object sender, MouseEventArgs e)
		{
			CompletionClose();
			EditorControl.ActiveTextAreaControl.DoHandleMousewheel = true;
			if(e.Delta < 0 && EditorControl.ActiveTextAreaControl.TextArea.Document.TotalNumberOfLines < EditorControl.ActiveTextAreaControl.TextArea.TextView.VisibleLineCount)
			{
				EditorControl.ActiveTextAreaControl.DoHandleMousewheel = false;
			}
		}

		private void TextArea_ToolTipRequest(object sender, ToolTipRequestEventArgs e)
		{
			// Another handler already showed a tip for this request, or macros are off; either way
			// no macro text is shown.
			if(e.ToolTipShown) return;
			if(!MacroEnabled) return;
			// Returns an empty string, never null, when the mouse is not over a complete macro, so
			// the Length test is enough.
			string macro = GetMacroFromPosition(e.MousePosition.X, e.MousePosition.Y);
			if(macro.Length > 0 && OnMacroGetText != null)
			{
				e.ShowToolTip(OnMacroGetText(macro));
			}
		}

		/// <summary>
		/// Maps a mouse position in pixels to a document offset, then looks on that line for the
		/// nearest MacroSuffix at or after the offset and the nearest MacroPrefix at or before it.
		/// Returns the text between them, or an empty string if either is missing, the span is
		/// empty, or the span itself contains a prefix or suffix because the mouse sits between two
		/// macros.
		/// </summary>
		private string GetMacroFromPosition(int x, int y)
		{
			string macro = "";
			TextArea textArea = ActiveTextAreaControl.TextArea;
			// Positions outside the text drawing area, such as margins, yield no macro.
			if(textArea.TextView.DrawingPosition.Contains(x, y))
			{
				TextLocation realmousepos = textArea.TextView.GetLogicalPosition(x - textArea.TextView.DrawingPosition.X,
																																				 y - textArea.TextView.DrawingPosition.Y);
				int offset = Document.PositionToOffset(realmousepos);
				// An offset at the end of the document has no character under it, so the lookup
				// stops.
				if(offset < Document.TextLength)
				{
					int line = Document.GetLineNumberForOffset(offset);
					LineSegment lineSegment = Document.GetLineSegment(line);
					// TotalLength includes the line delimiter, so the searches cover the whole
					// stored line.
					string textLine = Document.TextContent.Substring(lineSegment.Offset, lineSegment.TotalLength);

					int relOffset = offset - lineSegment.Offset;
					int endOffset = textLine.IndexOf(MacroSuffix, relOffset, lineSegment.TotalLength - relOffset);
					// The count of relOffset + 1 lets the backwards search cover everything from
					// the mouse position back to the line start.
					int startOffset = textLine.LastIndexOf(MacroPrefix, relOffset, relOffset + 1);
					if(startOffset > -1 && endOffset > -1 && endOffset > startOffset + MacroPrefix.Length)
					{
						// Example: on the line "a <<X>> b" with the mouse over X, relOffset is 4,
						// the suffix is found at 5 and the prefix at 2, so Substring(4, 1) returns
						// "X".
						macro = textLine.Substring(startOffset + MacroPrefix.Length, endOffset - startOffset - MacroPrefix.Length);
						if(macro.IndexOf(MacroPrefix) != -1 || macro.IndexOf(MacroSuffix) != -1)
							macro = "";
					}
				}
			}
			return macro;
		}

		/// <summary>
		/// Raises OnMacroDblClick with the macro under the double-click, using the same lookup as
		/// the tooltip.
		/// </summary>
		private void TextArea_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if(MacroEnabled)
			{
				string macro = GetMacroFromPosition(e.X, e.Y);
				if(macro != null && macro.Length > 0 && OnMacroDblClick != null)
				{
					OnMacroDblClick(macro);
				}
			}
		}

		#region Complition

		/// <summary>
		/// Folds case only when completion is case-insensitive; these helpers follow the provider's
		/// CaseSensitive setting.
		/// </summary>
		private string ToLower(string text)
		{
			return CaseSensitive ? text : text.ToLowerInvariant();
		}

		private char ToLower(char c)
		{
			return CaseSensitive ? c : Char.ToLower(c);
		}

		/// <summary>
		/// This method returns the actual word at the cursor position or selection.
		/// </summary>
		private string GetKeywordAtCursor()
		{
			// Characters that end a word here; '_' and '.' are among them, so "a_b" or "x.y" is
			// split into two words.
			string delimiter = "~`!@#$%^&*()_-+=\t{[}]|\\:;\"'\r\n<,>.?/ ";
			TextArea textArea = ActiveTextAreaControl.TextArea;
			// A non-empty selection wins and is returned as-is, even when it spans several words
			// or lines.
			if(textArea.SelectionManager.SelectedText.Length > 0)
				return textArea.SelectionManager.SelectedText;
			if(textArea.Document.TextLength == 0)
				return string.Empty;
			// The caret may sit after the last character; clamping makes a caret at the end of the
			// document look at the last character instead.
			int curPos = Math.Min(ActiveTextAreaControl.Caret.Offset, textArea.Document.TextLength - 1);
			//pokud jsme na delimiteru, tak vratime prazdny keyword
			if(delimiter.IndexOf(textArea.Document.GetCharAt(curPos)) > -1)
				return string.Empty;

			// Scans left to the nearest delimiter, or to -1 at the start of the document, then
			// right to the next delimiter or the end. Example: in "abc def" with the caret on 'e'
			// at 5, pos stops at 3 and i at 7, so Substring(4, 3) returns "def".
			int pos = curPos;
			while(pos >= 0 && delimiter.IndexOf(textArea.Document.GetCharAt(pos)) == -1)
			{
				pos--;
			}
			int i = curPos;
			while(i < textArea.Document.TextLength
					&& delimiter.IndexOf(textArea.Document.GetCharAt(i)) == -1)
			{
				i++;
			}
			int len = Math.Max(i - pos - 1, 0);
			return textArea.Document.TextContent.Substring(pos + 1, len);
		}

		/// <summary>
		/// Process dialog keys
		/// </summary>
		/// <param name = "keyData">Pressed keys code</param>
		private bool Editor_DialogKeyProcessor(Keys keyData)
		{
			//cancel when ESCAPE pressed
			if(keyData == Keys.Escape)
			{
				// Escape first closes an open completion window; only when none is open may it
				// close the hosting form, and it is consumed either way.
				if(CompletionWindowVisible)
				{
					if(window != null)
						window.Close();
				}
				else if(CloseParentFormOnEscape)
					ParentForm.Close();
				return true;
			}

			//handling CTRL-SPACE pressed
			if(keyData == (Keys.Space | Keys.Control))
			{
				LookupTable();
				return true;
			}

			if(readOnly)
			{
				switch(keyData)
				{
					case Keys.Up:
					case Keys.Down:
					case Keys.Left:
					case Keys.Right:
					case Keys.Home:
					case Keys.End:
					case Keys.PageUp:
					case Keys.PageDown:
					case Keys.Shift | Keys.Up:
					case Keys.Shift | Keys.Down:
					case Keys.Shift | Keys.Left:
					case Keys.Shift | Keys.Right:
					case Keys.Shift | Keys.Home:
					case Keys.Shift | Keys.End:
					case Keys.Shift | Keys.PageUp:
					case Keys.Shift | Keys.PageDown:
					case Keys.Control | Keys.Home:
					case Keys.Control | Keys.End:
					case Keys.Shift | Keys.Control | Keys.Home:
					case Keys.Shift | Keys.Control | Keys.End:
					case Keys.Control | Keys.C:
					case Keys.Control | Keys.A:
						return false;
					default:
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Runs whenever the completion window is disposed, however it was closed, so the visible
		/// flag cannot stay set after the window is gone.
		/// </summary>
		private void window_Disposed(object sender, EventArgs e)
		{
			window = null;
			CompletionWindowVisible = false;
		}

		/// <summary>
		/// Returns true if the character is one of the completion separators.
		/// </summary>
		private bool IsSeparator(char znak)
		{
			return arrayCompletion.Separators.IndexOf(znak) >= 0;

		}

		/// <summary>
		/// Closes and forgets any open window and clears the flag; calling it with no window open
		/// is harmless.
		/// </summary>
		private void CompletionClose()
		{
			if(window != null)
			{
				window.Close();
				window = null;
			}
			CompletionWindowVisible = false;
		}

		/// <summary>
		/// Drives automatic completion. Any change whose text is not exactly one character, such as
		/// a paste, a completion insertion or assigning Text, closes the window. For a single
		/// character: a separator typed while the window is open closes it unless the text before
		/// the caret plus that character still starts an item. With no window open, one opens after
		/// a '.' when DotCallsCompletionWindow is set, or when a non-separator is typed right after
		/// a separator or at the start of the document.
		/// </summary>
		private void Document_DocumentChanged(object sender, DocumentEventArgs e)
		{
			if(e != null && e.Text != null && arrayCompletion != null)
			{
				if(e.Text.Length != 1)
				{
					CompletionClose();
					return;
				}
				bool separatorTyped = IsSeparator(e.Text[0]);
				if(CompletionWindowVisible && separatorTyped)
					if(arrayCompletion.KeywordFoundSeparator(ActiveTextAreaControl.TextArea))
						CompletionClose();

				if(!CompletionWindowVisible)
				{
					// index chooses where the window's typed range begins: 1 starts it after the
					// typed '.', 0 starts it at the typed character so that character is the first
					// letter of the prefix.
					int index = 1;
					bool show = DotCallsCompletionWindow && e.Text == ".";

					if(!separatorTyped)
					{
						// The start of the document counts as following a space, so the first
						// letter typed opens the window. Example: typing 'x' at offset 5 after '('
						// gives index 0 and a window range from 5 to 6.
						if(IsSeparator(e.Offset > 0 ? e.Document.GetCharAt(e.Offset - 1) : ' '))
						{
							show = true;
							index = 0;
						}
					}
					if(show)
					{
						// e.Offset + 1 is the position just after the inserted character, which is
						// where the caret will be once typing finishes.
						ArrayCompletion.UpdateCompletionData(e.Document.TextContent, e.Offset + 1);
						window = DDCodeCompletionWindow.ShowCompletionWindow(ParentForm, this, ArrayCompletion,ExtendedView, e.Offset + index, e.Offset + 1);
						if(window != null)
						{
							window.Disposed += window_Disposed;
							CompletionWindowVisible = true;
						}
					}
				}
			}
		}
		#endregion

		#region DynamicCompletionData.
		/// <summary>
		/// Completion provider whose item array comes from the OnGetCompletionData event. Besides
		/// feeding the window, it finds how much text before the caret belongs to an item, even
		/// across separators, and trims text repeated after an insertion.
		/// </summary>
		public class DynamicCompletionData:ICompletionDataProvider
		{
			/// <summary>
			/// Item array from the last UpdateCompletionData call with a handler attached; null
			/// until then, and several members below iterate it without a null check.
			/// </summary>
			public ICompletionData[] data;

			private ImageList imageList;
			private int defaultIndex;
			private bool caseSensitive;

			/// <summary>
			/// Always empty here.
			/// </summary>
			public string DataFirstChars
			{
				get{return string.Empty;}
			}

			/// <summary>
			/// Characters that end a keyword for the editor's completion triggers.
			/// </summary>
			public string Separators
			{
				get { return separators; }
			}

			public bool CaseSensitive
			{
				get { return this.caseSensitive; }
				set { this.caseSensitive = value; }
			}

			public ImageList ImageList
			{
				get { return this.imageList; }
				set { this.imageList = value; }
			}
			/// <summary>
			/// Nothing in this class assigns defaultIndex, so it reads 0.
			/// </summary>
			public int DefaultIndex
			{
				get { return this.defaultIndex; }
			}

			/// <summary>
			/// Should return something only when at the cursor position is complition coded textual
			/// entry that is equal to only one allowed entry in the list that starts with same 
			/// characters.
			/// </summary>
			public string PreSelection
			{
				get
				{
					return null;
				}
			}

			/// <summary>
			/// Separator set for completion; it differs from the word delimiters in
			/// GetKeywordAtCursor, for example it contains ']' but not '[' or '['-style openers
			/// other than '(' and '{'.
			/// </summary>
			private string separators = " \r\n\t(~`!@#$%^&*)_-+={}]|\\:;\"'<,>.?/";

			public DynamicCompletionData()
			{

			}

			/// <summary>
			/// The string argument is not stored; this leaves the provider in the same state as the
			/// parameterless constructor.
			/// </summary>
			public DynamicCompletionData(string aNoSeparatorChars)
			{
			}

			/// <summary>
			/// Asks the OnGetCompletionData handler for items for the given text and position; with
			/// no handler attached, data keeps its previous value.
			/// </summary>
			public void UpdateCompletionData(string text, int position)
			{
				if(OnGetCompletionData != null)
				{
					ICompletionData[] cd;
					OnGetCompletionData(out cd, text, position);
					data = cd;
				}
			}

			/// <summary>
			/// Returns the only item whose text starts with the prefix, comparing in the provider's
			/// case mode; null for an empty prefix, no match, or more than one match. Example: with
			/// "Sum" and "Substring", "su" gives null and "sum" gives Sum when case-insensitive.
			/// </summary>
			public ICompletionData GetActualKeyword(string keywordPrefix)
			{
				if(string.IsNullOrEmpty(keywordPrefix)) return null;
				keywordPrefix = ToLower(keywordPrefix);
				ICompletionData compData = null;

				foreach(ICompletionData data in this.data)
				{
					if(ToLower(data.Text).StartsWith(keywordPrefix, StringComparison.Ordinal))
					{
						if(compData == null)
							compData = data;
						else
						{
							return null;
						}
					}
				}
				return compData;
			}

			/// <summary>
			/// Returns an item only when exactly one item starts with the text before the caret and
			/// some item equals that text, so the result is the item matching it exactly.
			/// </summary>
			public ICompletionData GetComplitedKeywort(TextArea textArea)
			{
				//Have a look if start of the active showed word is equal to word in the list
				//if yes, autopopulate
				string pre = GetPreselection(textArea.Document,
																		 textArea.Caret.Offset);
				if(pre != null)
				{
					ICompletionData compData = GetActualKeyword(pre);
					if(compData != null && CompletionDataHasKeyword(pre))
						return compData;
				}
				return null;
			}

			/// <summary>
			/// Chechs if at the cusor positon is a keyword that has been found by separator. If yes,
			/// it returns true.
			/// 
			/// If the cursor is at the end of the given keyword in the document, you get the previous
			/// word, in other cases the word at the curson position is returned.
			/// </summary>
			public bool  KeywordFoundSeparator(TextArea textArea)
			{
				//if cursor is at the start, no word found.
				if(textArea.Caret.Offset == 0) return false;
				//Get the character at the cursor
				char znak =textArea.Document.GetCharAt(textArea.Caret.Offset);
				// Concatenating a null preselection with the character yields just that character,
				// so the lookup below always receives a non-null string.
				string pre =GetPreselection(textArea.Document,textArea.Caret.Offset)+znak;
				if(pre != null && CompletionDataStartsWithToken(pre))
					return false;
				return true;
			}

			/// <summary>
			/// The same item array is returned whatever the file, text area or typed character.
			/// </summary>
			public ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
			{
				return data;
			}

			/// <summary>
			/// Doplní caret na pozici ukukazující na konec completovaného slovníku.
			/// </summary>
			/// <param name="data">Completion data.</param>
			/// <param name="textArea">TextArea</param>
			/// <param name="insertionOffset">Offset - pozice caretu v textu.</param>
			/// <param name="key">Vyvolávající klíč. (napø. nìjaká výjimka, mezera nebo enter)</param>
			public bool InsertAction(ICompletionData data, TextArea textArea, int insertionOffset, char key)
			{
				// The hook runs before the offset is clamped or anything is inserted, so handlers
				// see the document as it was.
				if(BeforeInsertAction != null) BeforeInsertAction();

				// An offset past the end would break OffsetToPosition, so it is clamped to the
				// document length.
				if(insertionOffset > textArea.Document.TextLength)
					insertionOffset = textArea.Document.TextLength;

				textArea.Caret.Position = textArea.Document.OffsetToPosition(insertionOffset);
				data.InsertAction(textArea, key);
				// index is the caret offset after the item inserted itself, so
				// insertionOffset..index is the text just added.
				int index = textArea.Document.PositionToOffset(textArea.Caret.Position);

				string text = "";
				if(index > insertionOffset) text = textArea.Document.TextContent.Substring(insertionOffset, index - insertionOffset);

				int i = 0;
				//Test jestli text za textem nám nezužuje argument výpuni
				for(int j = index; j < textArea.Document.TextLength && i < text.Length; i++, j++)
				{
					if(caseSensitive)
					{
						if(textArea.Document.GetCharAt(j) == text[i])
							continue;
					}
					else
					{
						if(char.ToLower(textArea.Document.GetCharAt(j)) == char.ToLower(text[i]))
							continue;
					}
					break;
				}
				if(i > 0)
				{
					textArea.Document.Remove(index, i);
				}
				else
					//Odmazani textu vlozeneho textu pokud je jeste za kurzorem
				{
					// Fallback when the inserted span did not repeat: the comparison switches to
					// the item's own text and to exact case.
					text = data.Text;

					i = 0;
					for(int j = index; j < textArea.Document.TextLength && i < text.Length; i++, j++)
					{
						if(textArea.Document.GetCharAt(j) == text[i])
							continue;
						break;
					}
					if(i > 0)
					{
						textArea.Document.Remove(index, i);
					}

				}
				return true;
			}

			/// <summary>
			/// Every key is handled normally; the provider adds no key behaviour of its own.
			/// </summary>
			public CompletionDataProviderKeyResult ProcessKey(char key)
			{
				return CompletionDataProviderKeyResult.NormalKey;
			}

			/// <summary>
			/// Doplní keywordy podle polohy kurzoru. (pokud je to tedy možné)
			/// </summary>
			/// <param name="textArea">Pole s definovanými aktuálně definovanými keywordy</param>
			/// <param name="keywordPrefix">Napsaná èást keywordu</param>
			internal bool TryToComplete(TextArea textArea, string keywordPrefix)
			{

				if(keywordPrefix == null)
				{
					return false;
				}
				ICompletionData compData = GetActualKeyword(keywordPrefix);

				if(compData == null)
				{
					return false;
				}
				// Complete
				return InsertAction(compData, textArea,
														 textArea.Caret.Offset - keywordPrefix.Length, '\0');
			}

			private string ToLower(string text)
			{
				return CaseSensitive ? text : text.ToLowerInvariant();
			}

			/// <summary>
			/// Zjistí zda platná data z tabulky obsahují keyword s požadovaným kontextem
			/// </summary>
			/// <param name="token">Obsahuje keyword</param>

			private bool CompletionDataHasToken(string token)
			{
				if(data == null) return false;
				token = ToLower(token);
				foreach(ICompletionData dataItem in data)
				{
					if(ToLower(dataItem.Text).IndexOf(token, StringComparison.Ordinal) > -1)
						return true;
				}
				return false;
			}

			/// <summary>
			/// Zjistí zda platná data z tabulky obsahují keyword s požadovaným kontextem na konci
			/// </summary>
			private bool CompletionDataStartsWithToken(string token)
			{
				token = ToLower(token);
				foreach(ICompletionData dataItem in data)
				{
					if(ToLower(dataItem.Text).StartsWith(token, StringComparison.Ordinal))
						return true;
				}
				return false;
			}

			/// <summary>
			/// True when some item's text equals the keyword in the provider's case mode.
			/// </summary>
			private bool CompletionDataHasKeyword(string keyword)
			{
				keyword = ToLower(keyword);
				foreach(ICompletionData dataItem in data)
				{
					if(ToLower(dataItem.Text) == keyword)
						return true;
				}
				return false;
			}




			/// <summary>
			/// Finds where the typed prefix starts: first grows the span leftwards from the caret
			/// while it still occurs inside some item, then moves right to the first start whose
			/// span begins an item. Returns initialOffset when none does. Example: with the item
			/// "Total.Sum" and "x+Total.S" before a caret at 9, the first loop stops at 1
			/// ("+Total.S" matches nothing) and the second returns 2, giving "Total.S".
			/// </summary>
			private int GetPreviousDelimiter(IDocument document, int initialOffset)
			{
				int offset = 0;
				offset = initialOffset - 1;
				while(offset >= 0)
				{
					string preselection = document.TextContent.Substring(offset,
																															 initialOffset -
																															 offset);
					if(CompletionDataHasToken(preselection))
						offset--;
					else
						break;
				}
				// The pre-increment skips the offset that failed the first loop, so each start
				// from the widest matching span inwards is tried until a prefix of an item is
				// found.
				while(++offset < initialOffset)
				{
					string preselection = document.TextContent.Substring(offset,
																															 initialOffset -
																															 offset);
					if(CompletionDataStartsWithToken(preselection))
						return offset;
				}
				return offset;
			}

			/// <summary>
			/// Returns the text from the start found by GetPreviousDelimiter to the caret, or null
			/// when the offset is out of range or no text before the caret begins an item.
			/// </summary>
			internal string GetPreselection(IDocument document, int initialOffset)
			{
				if(initialOffset > document.TextLength || initialOffset < 0)
				{
					return null;
				}

				int wordStart = GetPreviousDelimiter(document, initialOffset);
				if(wordStart < initialOffset)
				{
					return document.GetText(wordStart, initialOffset - wordStart);
				}

				return null;
			}

			#region Events
			/// <summary>
			/// Handler signature: it fills cd with the items to offer for the given document text
			/// and caret position.
			/// </summary>
			public delegate void GetCompletionDataDelegate(out ICompletionData[] cd, string text, int position);

			/// <summary>
			/// Sole source of items; UpdateCompletionData leaves data untouched when no handler is
			/// attached.
			/// </summary>
			public event GetCompletionDataDelegate OnGetCompletionData;

			public delegate void BeforeInsertActionDelegate();

			/// <summary>
			/// Raised at the start of every InsertAction, before the item's text is written.
			/// </summary>
			public event BeforeInsertActionDelegate BeforeInsertAction;

			#endregion
		}
		#endregion

	}
}

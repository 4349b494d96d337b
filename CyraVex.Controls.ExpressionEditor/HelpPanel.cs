/*
 * Shows help for a formula editor in three panes: a list of operator groups, the operators of the
 * selected group, and a read-only description of the selected operator. LoadOperatorGroups only
 * stores the editor and its block elements, and the lists are built when the panel next becomes
 * visible. Choosing a group fills the operator list and selects its first entry, which shows that
 * entry's description. Double-clicking an operator inserts its Value into the text editor of the
 * parent's first child control.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using CyraVex.Resources;
using ICSharpCode.TextEditor;
using System.Windows.Forms;
using System.Drawing;
using CyraVex.Designer.Editor;
using ICSharpCode.TextEditor.Gui.CompletionWindow;

namespace CyraVex.Controls.ExpressionEditor
{
	internal class HelpPanel : System.Windows.Forms.Control
	{
		private ListBox lbOperator;
		private ListBox lbOperatorGroup;
		private TextBox tbOperatorDescription;
		private List<FormulaEditor.CalculationType> blockElements;
		private FormulaEditor editor;

		/// <summary>
		/// These bounds hold only until the first OnResize, which lays out all three controls again
		/// from the panel size.
		/// </summary>
		internal HelpPanel()
		{
			this.tbOperatorDescription = new TextBox();
			this.lbOperator = new ListBox();
			this.lbOperatorGroup = new ListBox();
			// 
			// tbOperatorDescription
			// 
			this.tbOperatorDescription.Location = new System.Drawing.Point(-3, 254);
			this.tbOperatorDescription.Multiline = true;
			this.tbOperatorDescription.ReadOnly = true;
			this.tbOperatorDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbOperatorDescription.Size = new System.Drawing.Size(293, 188);
			this.tbOperatorDescription.TabIndex = 2;
			// 
			// lbOperator
			// 
			this.lbOperator.FormattingEnabled = true;
			this.lbOperator.Location = new System.Drawing.Point(148, 7);
			this.lbOperator.Size = new System.Drawing.Size(151, 238);
			this.lbOperator.TabIndex = 1;
			this.lbOperator.SelectedIndexChanged += new System.EventHandler(this.lbOperator_SelectedIndexChanged);
			this.lbOperator.DoubleClick += new System.EventHandler(this.lbOperator_DoubleClick);
			// 
			// lbOperatorGroup
			// 
			this.lbOperatorGroup.FormattingEnabled = true;
			this.lbOperatorGroup.Location = new System.Drawing.Point(6, 7);
			this.lbOperatorGroup.Size = new System.Drawing.Size(131, 238);
			this.lbOperatorGroup.TabIndex = 0;
			this.lbOperatorGroup.SelectedIndexChanged += new System.EventHandler(this.lbOperatorGroup_SelectedIndexChanged);
			// 
			// HelpPanel
			// 
			this.Controls.Add(this.tbOperatorDescription);
			this.Controls.Add(this.lbOperator);
			this.Controls.Add(this.lbOperatorGroup);
		}


		protected override void OnVisibleChanged(EventArgs e)
		{
			// The editor check plus the clearing below makes each LoadOperatorGroups call rebuild
			// the lists once; later shows keep the current lists.
			if (this.Visible && editor != null)
			{
				internalLoadOperatorGroups(this.editor, this.blockElements);
				editor = null;
				blockElements = null;
			}
		}

		/// <summary>
		/// Splits the width into two columns, moving 20 pixels from the group list to the operator
		/// list. For 315 x 455, columnWidth is 150 and listHeight is 220, so the groups sit at x 5
		/// with width 130 and the operators at x 140 with width 170. The description spans x 5 with
		/// width 305, so both right edges end at 310.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			int height = base.Height;
			int width = base.Width;
			int columnWidth = (width - 15) / 2;
			int listHeight = (height - 15) / 2;
			this.lbOperatorGroup.SetBounds(5, 5, columnWidth - 20, listHeight);
			this.lbOperator.SetBounds(((5 + columnWidth) - 20) + 5, 5, columnWidth + 20, listHeight);
			// Uses lbOperator.Bottom rather than listHeight, so the description starts 5 pixels
			// below where the list actually ends and stops 5 pixels above the panel bottom.
			this.tbOperatorDescription.SetBounds(5, this.lbOperator.Bottom + 5, (columnWidth + 5) + columnWidth, base.Height - this.lbOperator.Bottom - 10);
		}

		private void lbOperator_DoubleClick(object sender, EventArgs e)
		{
			OperatorObject o = this.lbOperator.SelectedItem as OperatorObject;
			if (o != null)
			{
				// Expects the parent's first child control to be an Editor.
				TextEditorControl t = ((this.Parent.Controls[0] as Editor).EditorControl);
				// With a selection, text goes at the first selection's offset and the selection is
				// removed, so the operator replaces it; without one, text goes at the caret.
				int insertIndex = t.ActiveTextAreaControl.Caret.Offset;
				if (t.ActiveTextAreaControl.SelectionManager.SelectionCollection.Count > 0)
				{
					insertIndex = t.ActiveTextAreaControl.SelectionManager.SelectionCollection[0].Offset;
				}
				t.ActiveTextAreaControl.SelectionManager.RemoveSelectedText();
				t.Document.Insert(insertIndex, o.Value);
				// Puts the caret just past the inserted text: inserting "NULL" at offset 10 leaves
				// it at offset 14.
				ICSharpCode.TextEditor.TextLocation loc = t.Document.OffsetToPosition(insertIndex + o.Value.Length);
				t.ActiveTextAreaControl.Caret.Position = loc;
				t.ActiveTextAreaControl.Caret.UpdateCaretPosition();
				t.Focus();
				t.Refresh();
			}
		}

		private void lbOperator_SelectedIndexChanged(object sender, EventArgs e)
		{
			OperatorObject o = lbOperator.SelectedItem as OperatorObject;
			if (o != null)
			{
				tbOperatorDescription.Text = o.Description;
			}
		}

		private void lbOperatorGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			lbOperator.Items.Clear();
			OperatorGroup g = lbOperatorGroup.SelectedItem as OperatorGroup;
			if (g != null)
			{
				foreach (OperatorObject o in g.Members)
				{
					this.lbOperator.Items.Add(o);
				}
				if (g.Members.Count > 0)
				{
					// Selecting the first member raises SelectedIndexChanged, which shows its
					// description.
					this.lbOperator.SelectedIndex = 0;
				}
				else
				{
					this.tbOperatorDescription.Text = string.Empty;
				}
			}
		}

		internal void LoadOperatorGroups(FormulaEditor editor, List<FormulaEditor.CalculationType> blockElements)
		{
			this.editor = editor;
			this.blockElements = blockElements;
		}

		internal void internalLoadOperatorGroups(FormulaEditor editor, List<FormulaEditor.CalculationType> blockElements)
		{
			Assembly ass = Assembly.GetExecutingAssembly();
			this.lbOperatorGroup.Items.Clear();
			// Group names are looked up by resource key in this assembly; the first group added is
			// the one selected at the end.
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.MostUsed"), Editor.GetGroupCommonlyUsed()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.ArithmeticOperators"), Editor.GetGroupArithmetic()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.LogicalOperators"), Editor.GetGroupLogicalOperators()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.Flow"), Editor.GetGroupFlow()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.Search"), Editor.GetGroupSearch()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.Text"), Editor.GetGroupText()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.Date"), Editor.GetGroupDate()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.Mathematical"), Editor.GetGroupMathematical()));
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.Convert"), Editor.GetGroupConvert()));
			List<OperatorObject> list = new List<OperatorObject>();
			list.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.This.Name"), "this", CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.This.Description")));
			list.Add(new OperatorObject(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.NULL.Name"), "NULL", CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.NULL.Description")));
			ICSharpCode.TextEditor.Gui.CompletionWindow.ICompletionData[] dataArray;
			// Asks the editor for completion data at offset 0 of its text, then keeps only entries
			// starting with "[" and adds them after "this" and "NULL", each using its text as both
			// name and inserted value.
			editor.EditorDialog_OnGetCompletionData(out dataArray, editor.Text, 0);
			if ((dataArray != null) && (dataArray.Length > 0))
			{
				foreach (ICSharpCode.TextEditor.Gui.CompletionWindow.ICompletionData data in dataArray)
				{
					if (data.Text.StartsWith("["))
					{
						list.Add(new OperatorObject(data.Text, data.Text, data.Description));
					}
				}
			}
			this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.MeasuresAndVariables"), list));
			list = new List<OperatorObject>();
			// Block elements with a negative Type form the user functions group, and those with
			// Type zero or more form the user variables group; each group is added only when it
			// has members.
			foreach (FormulaEditor.CalculationType type in blockElements)
			{
				if (type.Type < 0)
				{
					list.Add(new OperatorObject(type.Name, type.Name, type.Description));
				}
			}
			if (list.Count > 0)
			{
				this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.UserFunctions"), list));
			}
			list = new List<OperatorObject>();
			foreach (FormulaEditor.CalculationType type2 in blockElements)
			{
				if (type2.Type >= 0)
				{
					list.Add(new OperatorObject(type2.Name, type2.Name, type2.Description));
				}
			}
			if (list.Count > 0)
			{
				this.lbOperatorGroup.Items.Add(new OperatorGroup(CyraVex.Resources.Text.GetLocal(ass, "ExpressionEditor.group.UserVariables"), list));
			}
			// Raises lbOperatorGroup_SelectedIndexChanged, which fills the operator list for the
			// first group.
			this.lbOperatorGroup.SelectedIndex = 0;
		}

	}
}

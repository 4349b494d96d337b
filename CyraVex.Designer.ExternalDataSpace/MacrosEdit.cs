/*
 * A modal dialog that lists a document's macros, lets the user add, edit and delete them, and
 * shows where each macro is used. ShowMacro must be the entry point: it stores the layout, builds
 * one tree node per macro with a usage list from SpaceUsage, sorts the nodes, shows the dialog,
 * then clears the layout and returns whether anything changed. Toolbar buttons, context menu, keys
 * and double click all lead to the same add, edit and delete handlers. Clicking the right edge of
 * a row fills a hidden combo box with that macro's usages, and picking one asks the layout to go
 * to that space.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using CyraVex.Resources;
using DalnoVo.Controls;
using CyraVex.Document.Template.ExternalDataSpace;


namespace CyraVex.Designer.ExternalDataSpace
{
	internal class MacrosEdit : Form
	{
		/// <summary>
		/// Set only for the duration of ShowMacro; every handler dereferences it, so they only work
		/// while the dialog is open from there.
		/// </summary>
		private ExternalDataSpaceLayout layout;
		private TreeControl lstMacro;
		private Button btnOK;
		/// <summary>
		/// Never made visible; only its drop-down list is opened, so it serves as a popup of usage
		/// entries for the clicked macro.
		/// </summary>
		private ExpandComboBox calculationAtrapa;
		private Image imgCollapse;
		private ToolStrip toolStrip;
		private Font boldFont;
		private string REFERENCE_FORMAT;
		private string VALUE_FORMAT;
		/// <summary>
		/// Set to true after add, delete or any edit, and returned by ShowMacro.
		/// </summary>
		private bool notifyChanges;
		/// <summary>
		/// Indexed by the usage kind digit that SpaceUsage stores: 0 and 1 for measure spaces, 2
		/// for dimensions.
		/// </summary>
		private string[] MACRO_DESCRIPTION = new string[3];

		// ------------------------------------------ Edit ------------------------------------------

		internal MacrosEdit()
		{
			Assembly asmDesigner = Assembly.GetExecutingAssembly();
			Text = CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroManager");

			boldFont = new Font("Tahoma", 10, FontStyle.Bold);

			btnOK = new Button();

			// Paired with ResumeLayout and PerformLayout at the end so the controls are laid out
			// once.
			SuspendLayout();
			toolStrip = new ToolStrip();
			ToolStripButton tsAdd = new ToolStripButton
				{
					ToolTipText = CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroAdd"),
					Image = Graphic.GetLocalImage(asmDesigner, "calculator_add.png")
				};
			tsAdd.Click += AddBtn_Click;
			toolStrip.Items.Add(tsAdd);        
            	
			ToolStripButton tsEdit = new ToolStripButton
				{
					ToolTipText = CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroEdit"),
					Image = Graphic.GetLocalImage(asmDesigner, "Edit.png")
				};
			tsEdit.Click += EditBtn_Click;            
			toolStrip.Items.Add(tsEdit);

			ToolStripButton tsDelete = new ToolStripButton
				{
					ToolTipText = CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroDel"),
					Image = Graphic.GetLocalImage(asmDesigner, "delete.png")
				};
			tsDelete.Click += DelBtn_Click;
			toolStrip.Items.Add(tsDelete);

			// ---- context menu 
			ContextMenuStrip strip = new ContextMenuStrip();
			strip.Items.Add(new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroAdd"), 
												  Graphic.GetLocalImage(asmDesigner, "calculator_add.png"), 
												  AddBtn_Click, 
												  Keys.Insert));

			strip.Items.Add(new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroEdit"), 
												  Graphic.GetLocalImage(asmDesigner, "Edit.png"), 
												  EditBtn_Click,
												  Keys.Control | Keys.Return));

			strip.Items.Add(new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroDel"),
												  Graphic.GetLocalImage(asmDesigner, "delete.png"),
												  DelBtn_Click,
												  Keys.Delete));
            
			// ---- for cache 

			imgCollapse = Graphic.GetLocalImage(asmDesigner, "collapse.png");
    
			// Both are used as String.Format patterns in lstMacro_DrawItem.
			REFERENCE_FORMAT = CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroRef");
			VALUE_FORMAT = CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroVal");

			MACRO_DESCRIPTION[0] = CyraVex.Resources.Text.GetLocal(asmDesigner, "macroT1");
			MACRO_DESCRIPTION[1] = CyraVex.Resources.Text.GetLocal(asmDesigner, "macroT2");
			MACRO_DESCRIPTION[2] = CyraVex.Resources.Text.GetLocal(asmDesigner, "macroT3");

			// RowSize 38 leaves room for the two text lines that lstMacro_DrawItem draws at Y+3
			// and Y+22.
			lstMacro = new TreeControl
				{
					ShowRoot = false,
					DrawLines = false,
					Indent = 4,
					RowSize = 38,
					BorderColor = Color.Black,
					NoElementsText = CyraVex.Resources.Text.GetLocal(asmDesigner, "MacroEmpty")
				};
            lstMacro.Anchor = AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top;
			lstMacro.SetBounds(15, 30, 450, 338);
			lstMacro.DrawItem += lstMacro_DrawItem;
            lstMacro.MouseDown += lstMacro_MouseDown;
			lstMacro.ItemDoubleClick += EditItem;
			lstMacro.KeyDown += Macro_KeyDown;
			lstMacro.ContextMenuStrip = strip;

			btnOK.Text = CyraVex.Resources.Text.GetLocal(asmDesigner, "OK");
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(372, 378, 94, 28);
			
            calculationAtrapa = new ExpandComboBox { Visible = false, DropDownStyle = ComboBoxStyle.DropDown, Sorted = true };
            calculationAtrapa.SelectedIndexChanged += calculationAtrapa_SelectedIndexChanged;
            Controls.Add(calculationAtrapa);

			ClientSize = new Size(485, 414);
			Controls.Add(lstMacro);
			Controls.Add(btnOK);
			Controls.Add(toolStrip);
			MaximizeBox = false;
            MinimizeBox = false;
			MinimumSize = new Size(500, 300);
			ResumeLayout(false);
			PerformLayout();
		}


		/// <summary>
		/// Only navigates while a layout is set and the chosen entry is a usage item.
		/// </summary>
		void calculationAtrapa_SelectedIndexChanged(object sender, EventArgs e)
		{
			MacroReferenceItem target = calculationAtrapa.SelectedItem as MacroReferenceItem;
			if (target != null && layout != null)
			{
				layout.GoToElement(target.SpaceId);
			}
		}

		/// <summary>
		/// Return edits the current node and Escape closes the dialog.
		/// </summary>
		void Macro_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				EditItem(null, lstMacro.CurrentNode);
			if (e.KeyCode == Keys.Escape)
				Close();
		}

		void EditBtn_Click(object sender, EventArgs e)
		{
			EditItem(null, lstMacro.CurrentNode);
		}

		/// <summary>
		/// MacroEdit.ShowMacro returns the new macro, or null when nothing was created. The node is
		/// appended with no usage list and the list is not re-sorted, so it appears at the end.
		/// </summary>
		void AddBtn_Click(object sender, EventArgs e)
		{
			MacroEdit form = new MacroEdit();
			ExternalMacro macro = form.ShowMacro(layout.Document.Macros, String.Empty, null);
			form.Dispose();
			
			if (macro != null)
			{
				lstMacro.CurrentNode = new MacroField(macro, null);
				lstMacro.Root.AddLast(lstMacro.CurrentNode);
				lstMacro.EnforceVisible(lstMacro.CurrentNode);
				notifyChanges = true;
			}
		}

		/// <summary>
		/// The macro is found by the node's text, which MacroField.ToString makes the macro name.
		/// </summary>
		void DelBtn_Click(object sender, EventArgs e)
		{
			TreeItem node = lstMacro.CurrentNode;

			if (node == null) return;

			ExternalMacro macro = layout.Document.Macros.FindMacro(lstMacro.CurrentNode.ToString());
			if (macro != null)
			{
				// A non-null result lists the places that still refer to the macro; any answer
				// other than Yes aborts the delete.
				string usage = RefactorMacro(null, macro.Name);
				if (usage != null)
				{
					if (MessageBox.Show(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "MacroDelete", usage), String.Empty,
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes) return;
				}

				layout.Document.Macros.Remove(macro);
				
				// Selection moves to the previous sibling, or to the next one when the deleted
				// node was first.
				lstMacro.CurrentNode = node.PreviousNode != null ? node.PreviousNode : node.NextNode;
				node.Remove();
				lstMacro.Refresh();
				notifyChanges = true;
			}
		}

		/// <summary>
		/// Calls RefactorMacro on every source of every measure space and dimension and adds one
		/// bullet line with the owner's name for each source that returns true, so a space can
		/// appear more than once. Returns null when no source reported a match. For example, two
		/// matching sources in space "Sales" and one in dimension "Region" give "\n\t●  Sales\n\t●
		/// Sales\n\t●  Region".
		/// </summary>
		public string RefactorMacro(string newMacro, string oldMacro)
		{
			string list = null;
			CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document = layout.Document;

			foreach (ExternalMeasureSpace space in document.Spaces)
			{
				foreach (ExternalSource src in space.Sources)
					if (src.RefactorMacro(newMacro, oldMacro)) 
						list = list + "\n\t●  " + space.Name;
			}

			foreach (ExternalDimensionSpace dim in document.Dimensions)
			{
				foreach (ExternalSource src in dim.Sources)
				    if (src.RefactorMacro(newMacro, oldMacro)) 
						list = list + "\n\t●  " + dim.Name;
			}

			return list;
		}

		/// <summary>
		/// The old name is captured before the edit dialog. After a non-null result, the macro's
		/// current Name is passed as the new name so references are rewritten. notifyChanges is set
		/// even when the dialog returns null, and the node's usage list is not rebuilt.
		/// </summary>
		private void EditItem(object sender, TreeItem item)
		{
			if (item == null) return;
			string editedMacro = item.ToString();

			MacroEdit form = new MacroEdit();
			if (form.ShowMacro(layout.Document.Macros, editedMacro, null) != null)
				RefactorMacro((item as MacroField).Macro.Name, editedMacro);

			form.Dispose();

			lstMacro.Refresh();
			notifyChanges = true;
		}

		/// <summary>
		/// Searches the document for the literal "&lt;&lt;name&gt;&gt;" with ordinal comparison and
		/// returns a flat list of triples (owner name, kind digit, owner id), or null if nothing
		/// matches. Kind is "1" when a measure space's init, final or predicate block contains it,
		/// "0" when only its sources do, and "2" for dimensions. The bits 1, 2 and 4 only record
		/// where a source matched; only flags &gt; 0 decides inclusion. For example, macro "Rate"
		/// used only in a source definition of space "Sales" with id 12 gives ["Sales","0","12"].
		/// </summary>
		private List<string> SpaceUsage(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document, string macroName)
		{
			List<string> calculation = null;

			macroName = "<<" + macroName + ">>";
			
			foreach (ExternalMeasureSpace space in document.Spaces)
			{
				int flags = 0;
				if (space.InitBlock != null && space.InitBlock.IndexOf(macroName, StringComparison.Ordinal) >= 0)
					flags |= 16;
				if (space.FinalBlock != null && space.FinalBlock.IndexOf(macroName, StringComparison.Ordinal) >= 0)
					flags |= 16;
				if (space.PredicateBlock != null && space.PredicateBlock.IndexOf(macroName, StringComparison.Ordinal) >= 0)
					flags |= 16;
				
				foreach (ExternalSource src in space.Sources)
				{
					if (src.SourceConnection != null && src.SourceConnection.IndexOf(macroName, StringComparison.Ordinal) >= 0)
                        flags |= 1;

					if (src.SourceDefinition != null && src.SourceDefinition.IndexOf(macroName, StringComparison.Ordinal) >= 0)
						flags |= 2;
					
					// Data text is searched only for sources of the Internal type.
					if (src.Data != null && src.Type == ExternalSource.SourceType.Internal && 
					   (src.Data.IndexOf(macroName, StringComparison.Ordinal) >= 0))
						flags |= 4;
				}

				if (flags > 0)
				{
					if (calculation == null)
						calculation = new List<string>();

					calculation.Add(space.Name);
					calculation.Add((flags & 16) > 0 ? "1" : "0");
					calculation.Add(space.Id.ToString());
				}
			}

			foreach (ExternalDimensionSpace dim in document.Dimensions)
			{
				int flags = 0;

				foreach (ExternalSource src in dim.Sources)
				{
					if (src.SourceConnection != null && src.SourceConnection.IndexOf(macroName, StringComparison.Ordinal) >= 0)
						flags |= 1;

					if (src.SourceDefinition != null && src.SourceDefinition.IndexOf(macroName, StringComparison.Ordinal) >= 0)
						flags |= 2;

					if (src.Data != null && src.Type == ExternalSource.SourceType.Internal &&
						(src.Data.IndexOf(macroName, StringComparison.Ordinal) >= 0))
						flags |= 4;
				}

				if (flags > 0)
				{
					if (calculation == null)
						calculation = new List<string>();

				    calculation.Add(dim.Name);
					calculation.Add("2");
					calculation.Add(dim.Id.ToString());
				}
			}

			return calculation;
		}

		/// <summary>
		/// Reacts only to clicks in the rightmost 36 pixels, where lstMacro_DrawItem draws the
		/// collapse icon for macros that have usages.
		/// </summary>
		private void lstMacro_MouseDown(object sender, MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;
			if (x < lstMacro.Width - 36) return;

			MacroField target = lstMacro.GetItem(ref x, ref y) as MacroField;
			if (target == null || target.Reference == null) return;

			calculationAtrapa.Items.Clear();
			// Steps by three because Reference holds (name, kind, id) triples built by SpaceUsage.
			for (int i = 0; i < target.Reference.Count; i += 3)
			{
				// The kind digit's character minus '0' gives 0, 1 or 2. Dimensions (2) get image 3
				// and the others image 14, and the digit also picks the description.
				int flags = target.Reference[i+1][0] - '0';
				calculationAtrapa.Items.Add(new MacroReferenceItem(flags == 2 ? 3 : 14, target.Reference[i], MACRO_DESCRIPTION[flags], int.Parse(target.Reference[i + 2])));
			}

			// Places the popup just below the clicked row near the right edge, then opens its
			// list.
			calculationAtrapa.SetBounds(lstMacro.Right - 44, y + 32, 250, 0);
			calculationAtrapa.DroppedDown = true;
		}

		/// <summary>
		/// Returns false for nodes that are not MacroField and true after drawing a macro row.
		/// </summary>
		bool lstMacro_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
		{
			MacroField field = item as MacroField;

			if (field == null) return false;
			if (item.Selected)
				graphics.FillRectangle(Brushes.Orange, X, Y, Width, lstMacro.RowSize);

			// Non-positive ReferenceColumn values choose the icon: -1 gives 0, -2 gives 7, -3
			// gives 8, and anything else gives 6. Positive values are field ids looked up below.
			int image = 6;
			if (field.Macro.ReferenceColumn == -1) image = 0;
			if (field.Macro.ReferenceColumn == -2) image = 7;
			if (field.Macro.ReferenceColumn == -3) image = 8;
            
			graphics.DrawImage(ExpandComboBox.GetImage(image), X + 1, Y + 3);
			graphics.DrawString(field.Macro.Name, boldFont, Brushes.Black, X + 34, Y + 3);

			int wRef = 0;
			if (field.Macro.ReferenceColumn > 0)
			{
				string reference = String.Empty;
				ExternalField value = layout.Document.Find(field.Macro.ReferenceColumn) as ExternalField;
				if (value != null)
					reference = String.Format(REFERENCE_FORMAT, value.ToString());

				// The measured width shifts the value text right so it follows the reference on
				// the same second line.
				wRef = TextRenderer.MeasureText(reference, Font).Width + 2;
				graphics.DrawString(reference, Font, Brushes.ForestGreen, X + 34, Y + 22);
			}

			if (!String.IsNullOrEmpty(field.Macro.Value))
			{
				// Cut to 200 characters and line breaks turned into commas so the value fits on
				// one drawn line.
				string value = field.Macro.Value.Length > 200 ? field.Macro.Value.Substring(0, 200) : field.Macro.Value;
				value = value.Replace("\r\n", ",");
				graphics.DrawString(String.Format(VALUE_FORMAT, value), Font, Brushes.DimGray, X + 34 + wRef, Y + 22);
			}

			if (field.Reference != null)
				graphics.DrawImage(imgCollapse, lstMacro.Width - 36, Y + 15);
	
			return true;
		}

		/// <summary>
		/// Nodes are added in document order, the one named editedMacro is selected, and the first
		/// node is selected when none matched. Returns notifyChanges after the dialog closes.
		/// </summary>
		internal bool ShowMacro(ExternalDataSpaceLayout layout, string editedMacro)
		{
			this.layout = layout;

			for (int i = 0; i < layout.Document.Macros.Count; i++)
			{
				ExternalMacro macro = layout.Document.Macros[i];
				TreeItem node = new MacroField(macro, SpaceUsage(layout.Document, macro.Name));

				lstMacro.Root.AddLast(node);
				if (editedMacro == macro.Name)
					lstMacro.CurrentNode = node;
			}

			// Sorting after selection is fine because CurrentNode holds the node itself, not a
			// position.
			lstMacro.Root.BubbleSort();

			if (lstMacro.CurrentNode == null)
				lstMacro.CurrentNode = lstMacro.Root.Child;

			ShowDialog();

			// Cleared so the form keeps no reference to the layout after the dialog closes.
			this.layout = null;
			return notifyChanges;
		}


		// ------------------------------------------ internal data ------------------------------------------

		private class MacroField : TreeItem
		{
			internal ExternalMacro Macro;
			/// <summary>
			/// Usage triples from SpaceUsage, or null when the macro is unused or was just added.
			/// </summary>
			internal List<string> Reference;

			internal MacroField(ExternalMacro macro, List<string> reference)
			{
				Macro = macro;
				Reference = reference;
			}

			/// <summary>
			/// The name is used as the lookup key by delete and as the old name by edit.
			/// </summary>
			public override string ToString()
			{
				return Macro.Name;
			}
		}

		private class MacroReferenceItem : SourceEditorForm.ExpandDataSource
		{
			/// <summary>
			/// Id of the space or dimension that the layout navigates to when this entry is picked.
			/// </summary>
			internal int SpaceId;
			
			internal MacroReferenceItem(int imageIndex, string name, string description, int spaceId)
				: base(imageIndex, name, description)
			{
				SpaceId = spaceId;
			}
		}

	}
}

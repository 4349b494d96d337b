/*
 * Edits a report's named style list on a working copy. LoadData deep-copies each NamedStyle from
 * the document into lbStyles and builds a TextBoxElement for it in TextBoxes at the same position.
 * Every add, paste, remove, move and edit changes both lists together, because the owner-drawn
 * rows and the preview look up TextBoxes by list index. The copy replaces the document's list only
 * in SaveData, which runs from FormClosing when DialogResult is OK. Copy and paste exchange deep
 * copies through the static StyleElement.StyleListClipboard.
 */
using CyraVex.Designer.RDLReport.Element;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Document;
using CyraVex.Document.Template.RDLReport;
using CyraVex.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Rectangle = System.Drawing.Rectangle;

namespace CyraVex.Designer.RDLReport
{
	public partial class StyleListEditor : Form
	{
		/// <summary>
		/// Static, so the index saved on OK is restored by the next editor opened without a style
		/// argument; -1 means nothing to restore.
		/// </summary>
		private static int SelectedStyleIndex = -1;

		/// <summary>
		/// Parallel to lbStyles.Items: entry i renders item i, so the two lists must always have
		/// the same length and order.
		/// </summary>
		private List<TextBoxElement> TextBoxes = new List<TextBoxElement>();
		private ReportLayout reportLayout;

		/// <summary>
		/// Returns the selected working-copy style, which SaveData puts into the document
		/// unchanged; with no selection it returns a new empty Style rather than null.
		/// </summary>
		public Style SelectedStyle
		{
			get
			{
				if ((this.lbStyles.SelectedIndex > -1) && (this.lbStyles.SelectedIndex < this.lbStyles.Items.Count))
				{
					return (this.lbStyles.Items[this.lbStyles.SelectedIndex] as NamedStyle).Style;
				}
				return new Style();
			}
		}

		public StyleListEditor()
		{
			this.InitializeComponent();
			this.LoadTextResources();
			this.LoadImageResources();
		}

		/// <summary>
		/// A given style is inserted at the top as that same Style object, not a copy, and named
		/// after its background colour. Focus then goes to the name box so it can be renamed at
		/// once. Without a style, the remembered index is reused if still in range, otherwise the
		/// first item is selected.
		/// </summary>
		public StyleListEditor(ReportLayout reportLayout, Style style) : this()
		{
			this.reportLayout = reportLayout;
			this.LoadData();

			if (style != null)
			{
				NamedStyle namedStyle = new NamedStyle(style.BackgroundColor.GetReportColorName(), style);
				this.lbStyles.Items.Insert(0, namedStyle);
				TextBoxes.Insert(0, this.CreateTextBoxForStyle(namedStyle));
				this.lbStyles.SelectedIndex = 0;
				this.tbStyleName.Select();
			}
			else
			{
				if ((StyleListEditor.SelectedStyleIndex > -1) && (StyleListEditor.SelectedStyleIndex < this.lbStyles.Items.Count))
				{
					this.lbStyles.SelectedIndex = StyleListEditor.SelectedStyleIndex;
				}
				else if (this.lbStyles.Items.Count > 0)
				{
					this.lbStyles.SelectedIndex = 0;
				}
				this.lbStyles.Select();
			}

			this.SetEnabledButtons();
		}

		private void btnAddStyle_Click(object sender, EventArgs e)
		{
			// New styles start with 2pt padding on every side and black text.
			NamedStyle namedStyle = new NamedStyle("", new Style());
			namedStyle.Style.PaddingRight = namedStyle.Style.PaddingTop = namedStyle.Style.PaddingLeft = namedStyle.Style.PaddingBottom = "2pt";
			namedStyle.Style.Color = new ReportColor(Color.Black);

			if (namedStyle != null)
			{
				if (new StyleProperties(namedStyle.Style, StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill |
					StylePropertiesTabsEn.Image, this.reportLayout, "")
				{
					EnableStyleList = false
				}.ShowDialog() == DialogResult.OK)
				{
					// The style is added only when the properties dialog returns OK, and its
					// default name is its background colour's report name.
					namedStyle.Name = namedStyle.Style.BackgroundColor.GetReportColorName();
					this.lbStyles.Select();
					int index = this.lbStyles.Items.Add(namedStyle);
					// The element must exist before SelectedIndex is set, because selection change
					// repaints the preview, which reads TextBoxes at that index.
					this.TextBoxes.Add(this.CreateTextBoxForStyle(namedStyle));
					this.lbStyles.SelectedIndex = index;
					this.tbStyleName.Select();
				}
			}
		}

		private void btnCopyListToClipboard_Click(object sender, EventArgs e)
		{
			// The clipboard is replaced by deep copies, so later edits in this dialog do not alter
			// what was copied.
			StyleElement.StyleListClipboard.Clear();
			foreach (NamedStyle namedStyle in this.lbStyles.Items)
			{
				NamedStyle newStyle = new NamedStyle(namedStyle.Name, new Style());
				StyleElement.CopyStyle(newStyle.Style, namedStyle.Style);
				StyleElement.StyleListClipboard.Add(newStyle);
			}
		}

		/// <summary>
		/// Swaps the selected entry with the one below in both lists; with 3 items, index 1 moves
		/// to 2, while index 2 stays put.
		/// </summary>
		private void btnMoveDown_Click(object sender, EventArgs e)
		{
			if (this.lbStyles.SelectedItem != null)
			{
				int index = this.lbStyles.SelectedIndex;
				if (index < (this.lbStyles.Items.Count - 1))
				{
					NamedStyle item = this.lbStyles.Items[index] as NamedStyle;
					TextBoxElement element = this.TextBoxes[index];
					this.lbStyles.Items.RemoveAt(index);
					this.TextBoxes.RemoveAt(index);
					this.lbStyles.Items.Insert(index + 1, item);
					this.TextBoxes.Insert(index + 1, element);
					this.lbStyles.Select();
					this.lbStyles.SelectedIndex = index + 1;
				}
			}
		}

		/// <summary>
		/// Mirror of move-down: index 0 cannot move, otherwise both lists swap with the entry
		/// above.
		/// </summary>
		private void btnMoveUp_Click(object sender, EventArgs e)
		{
			if (this.lbStyles.SelectedItem != null)
			{
				int index = this.lbStyles.SelectedIndex;
				if (index > 0)
				{
					NamedStyle item = this.lbStyles.Items[index] as NamedStyle;
					TextBoxElement element = this.TextBoxes[index];
					this.lbStyles.Items.RemoveAt(index);
					this.TextBoxes.RemoveAt(index);
					this.lbStyles.Items.Insert(index - 1, item);
					this.TextBoxes.Insert(index - 1, element);
					this.lbStyles.Select();
					this.lbStyles.SelectedIndex = index - 1;
				}
			}
		}

		private void btnPasteListFromClipboard_Click(object sender, EventArgs e)
		{
			// Appends deep copies and leaves the clipboard as is, so the same list can be pasted
			// again; duplicate names are allowed here but SaveData keeps only the first of each.
			foreach (NamedStyle clipboardStyle in StyleElement.StyleListClipboard)
			{
				NamedStyle newStyle = new NamedStyle(clipboardStyle.Name, new Style());
				StyleElement.CopyStyle(newStyle.Style, clipboardStyle.Style);
				this.lbStyles.Items.Add(newStyle);
				this.TextBoxes.Add(this.CreateTextBoxForStyle(newStyle));
			}
		}

		/// <summary>
		/// After removal the item that slid into the same index is selected, or the previous one if
		/// the last was removed; with 3 items, removing index 2 selects 1, and removing the only
		/// item sets -1.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (this.lbStyles.SelectedItem != null)
			{
				int index = this.lbStyles.SelectedIndex;
				this.lbStyles.Items.RemoveAt(index);
				this.TextBoxes.RemoveAt(index);
				this.lbStyles.Select();
				if (index > -1)
				{
					if (index < this.lbStyles.Items.Count)
					{
						this.lbStyles.SelectedIndex = index;
					}
					else
					{
						this.lbStyles.SelectedIndex = index - 1;
					}
				}
			}
		}

		/// <summary>
		/// On OK the preview element at the same index is rebuilt from the edited style and both
		/// views repaint; unlike adding, the name is not reset and WithoutGradient is passed.
		/// </summary>
		private void btnStyleEdit_Click(object sender, EventArgs e)
		{
			if (this.lbStyles.SelectedItem != null)
			{
				int index = this.lbStyles.SelectedIndex;
				NamedStyle namedStyle = this.lbStyles.Items[index] as NamedStyle;
				if (namedStyle != null)
				{
					if (new StyleProperties(namedStyle.Style, StylePropertiesTabsEn.Font | StylePropertiesTabsEn.Border | StylePropertiesTabsEn.Fill |
						StylePropertiesTabsEn.Image | StylePropertiesTabsEn.WithoutGradient,
						this.reportLayout, "")
					{
						EnableStyleList = false
					}.ShowDialog() == DialogResult.OK)
					{
						this.TextBoxes.RemoveAt(index);
						this.TextBoxes.Insert(index, this.CreateTextBoxForStyle(namedStyle));
						this.pbPreview.Refresh();
						this.lbStyles.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// The Textbox shares the NamedStyle's Style object, so the element draws that style with a
		/// context built from the current report layout.
		/// </summary>
		private TextBoxElement CreateTextBoxForStyle(NamedStyle ns)
		{
			Textbox textBox = new Textbox();
			textBox.Style = ns.Style;
			
			TextBoxElement textElement = new TextBoxElement(textBox); 
			textElement.Context = new ReportTemplateElementContext(this.reportLayout);
			textElement.BackgroundImage = textElement.BackgroundImage;
			
			return textElement;
		}

		/// <summary>
		/// Saving happens only on OK; Cancel or closing the window leaves the document list and the
		/// remembered index untouched.
		/// </summary>
		private void HeaderProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK)
			{
				this.SaveData();
			}
		}
#region ListDrawItem
		/// <summary>
		/// Each row keeps a 20px margin left and right of the system-drawn background, so the
		/// selection highlight stays visible. With ItemHeight 26, the swatch is 18px high after the
		/// 4px vertical inset. White goes under the style colour so transparent backgrounds show on
		/// white, then the name is drawn in the style's text colour.
		/// </summary>
		private void lbStyles_DrawItem(object sender, DrawItemEventArgs e)
		{
			Rectangle rect = e.Bounds;
			e.DrawBackground();
			if (e.Index > -1)
			{
				rect.Inflate(-20, -4);
				e.Graphics.FillRectangle(System.Drawing.Brushes.White, rect);
				TextBoxElement element = this.TextBoxes[e.Index];
				element.Bounds = rect;
				Brush backBrush = new SolidBrush(element.Item.Style.BackgroundColor.Color);
				Brush foreBrush = new SolidBrush(element.Item.Style.Color.Color);
				e.Graphics.FillRectangle(backBrush, rect);
				e.Graphics.DrawString(this.lbStyles.Items[e.Index].ToString(), e.Font, foreBrush, rect);
				backBrush.Dispose();
				foreBrush.Dispose();
			}
		}

		/// <summary>
		/// Setting DialogResult closes the modal form, so FormClosing then saves the list.
		/// </summary>
		private void lbStyles_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (this.lbStyles.SelectedIndex > -1 && this.lbStyles.SelectedIndex < this.lbStyles.Items.Count)
			{
				this.DialogResult = DialogResult.OK;
			}
		}
#endregion

		/// <summary>
		/// Copying the name into the text box raises tbStyleName_TextChanged, which writes the same
		/// name back to the item.
		/// </summary>
		private void lbStyles_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbStyles.SelectedIndex > -1 && this.lbStyles.SelectedIndex < this.lbStyles.Items.Count)
			{
				this.tbStyleName.Text = this.lbStyles.SelectedItem.ToString();
			}
			this.SetEnabledButtons();
			this.pbPreview.Refresh();
		}

		private void LoadTextResources()
		{
			this.btnOK.Text = CyraVex.Resources.Text.Get("OK");
			this.btnCancel.Text = CyraVex.Resources.Text.Get("CANCEL");
			this.btnCopyListToClipboard.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleListEditor.CopyListToClipboard");
			this.btnPasteListFromClipboard.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleListEditor.PasteListFromClipboard");
			this.lblStyleName.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleListEditor.StyleName")+":";
			this.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "CyraVex.Designer.RDLReport.StyleListEditor");
		}

		private void LoadImageResources()
		{
			// Replaces the edit button's designer image with the local style icon.
			this.btnStyleEdit.Image = Graphic.GetLocalIcon16(Assembly.GetExecutingAssembly(), "Design.Report.Style.ico").ToBitmap();
		}

		#region loadSaveData
		/// <summary>
		/// Deep copies let Cancel leave the document untouched. Paste is enabled only if the
		/// clipboard held styles when the editor opened.
		/// </summary>
		private void LoadData()
		{
			if ((this.reportLayout != null) && (this.reportLayout.Document != null))
			{
				foreach(NamedStyle namedStyle in this.reportLayout.Document.StyleList)
				{
					NamedStyle newStyle = new NamedStyle(namedStyle.Name, new Style());
					StyleElement.CopyStyle(newStyle.Style, namedStyle.Style);
					this.lbStyles.Items.Add(newStyle);
					this.TextBoxes.Add(this.CreateTextBoxForStyle(newStyle));
				}
			}

			if (StyleElement.StyleListClipboard.Count > 0)
			{
				this.btnPasteListFromClipboard.Enabled = true;
			}
			else
			{
				this.btnPasteListFromClipboard.Enabled = false;
			}
		}

		/// <summary>
		/// Rebuilds the document list in list-box order and skips later entries whose name was
		/// already added; "A","B","A" saves as A,B.
		/// </summary>
		private void SaveData()
		{
			StyleListEditor.SelectedStyleIndex = this.lbStyles.SelectedIndex;
			
			if ((this.reportLayout != null) && (this.reportLayout.Document != null))
			{
				this.reportLayout.Document.StyleList.Clear();
				HashSet<string> addedNames = new HashSet<string>();
				foreach(NamedStyle namedStyle in this.lbStyles.Items)
				{
					if ((namedStyle != null) && (!addedNames.Contains(namedStyle.Name)))
					{
						this.reportLayout.Document.StyleList.Add(namedStyle);
						addedNames.Add(namedStyle.Name);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Return in the name box accepts the dialog just as the OK button does.
		/// </summary>
		private void tbStyleName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// The item is renamed in place, then removed and reinserted at the same index so the list
		/// box redraws its text. TextBoxes needs no change since the position is unchanged.
		/// </summary>
		private void tbStyleName_TextChanged(object sender, EventArgs e)
		{
			if (this.lbStyles.SelectedItem != null)
			{
				NamedStyle item = (NamedStyle) this.lbStyles.SelectedItem;
				item.Name = this.tbStyleName.Text;

				int index = this.lbStyles.SelectedIndex;
				this.lbStyles.Items.RemoveAt(index);
				this.lbStyles.Items.Insert(index, item);
				this.lbStyles.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Move-up is disabled on the first row and move-down on the last; edit and remove need
		/// only a selection.
		/// </summary>
		private void SetEnabledButtons()
		{
			this.btnStyleEdit.Enabled = this.lbStyles.SelectedItem != null;
			this.btnRemove.Enabled = this.lbStyles.SelectedItem != null;
			this.btnMoveUp.Enabled = (this.lbStyles.SelectedItem != null) && (this.lbStyles.SelectedIndex > 0);
			this.btnMoveDown.Enabled = (this.lbStyles.SelectedItem != null) && (this.lbStyles.SelectedIndex < this.lbStyles.Items.Count - 1);
		}

		/// <summary>
		/// Paints the selected style 6px inside the painted area on white: background without the
		/// design frame, then border, then sample text.
		/// </summary>
		private void pbPreview_Paint(object sender, PaintEventArgs e)
		{
			if (this.lbStyles.SelectedIndex > -1)
			{
				Rectangle rect = e.ClipRectangle;
				rect.Inflate(-6, -6);
				e.Graphics.FillRectangle(System.Drawing.Brushes.White, rect);
				TextBoxElement element = this.TextBoxes[this.lbStyles.SelectedIndex];
				element.Bounds = rect;
				
				GraphicContext graphicContext = new GraphicContext(e.Graphics, element.Item.Style.BackgroundColor.Color);

				element.PaintBackgroundNoDesignFrame(graphicContext, element.Bounds);
				element.PaintStyleBorder(graphicContext, element.Bounds);
				element.PaintStyleText(graphicContext, "Abc123", 0);
			}
		}

		/// <summary>
		/// A resize forces a full repaint so the preview is redrawn at the new size.
		/// </summary>
		private void pbPreview_Resize(object sender, EventArgs e)
		{
			this.pbPreview.Refresh();
		}
	}
}

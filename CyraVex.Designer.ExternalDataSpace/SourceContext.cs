/*
 * Runs a modal dialog that builds an edited copy of an external data space: three trees list the
 * measure spaces, dimension spaces and macros of the data space passed as eds, and pair each with
 * its counterpart in editedSources when one exists. Copies are created through the context menu or
 * by double-clicking, then edited in the source or macro editor and added to editedSources;
 * removing one takes it back out of editedSources. After a space copy changes, ValidateSource
 * reloads its fields and compares them with the original, adding child rows for missing, retyped
 * and extra fields. EditSourceContext must run first, since it sets the shared eds and
 * editedSources fields that every handler relies on.
 */
namespace CyraVex.Designer.ExternalDataSpace
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;

	using DalnoVo.Controls;
	using CyraVex.DataEngine;
	using CyraVex.Designer.PlugIn;
	using CyraVex.Document.Template.ExternalDataSpace;
	using CyraVex.Resources;

	internal class SourceContext : Form
	{
		private ExpandTextBox txtNames;
		private TabButtonControl tabNavigator;

		private SourceTreeControl treeMeasures;
		private SourceTreeControl treeDimensions;
		private SourceTreeControl treeMacros;

		/// <summary>
		/// The original data space whose spaces and macros are listed; set only by
		/// EditSourceContext.
		/// </summary>
		private ExternalDataSpace eds;
		/// <summary>
		/// The data space that receives the copies; handlers add copies to it and remove them from
		/// it directly.
		/// </summary>
		private ExternalDataSpace editedSources;


		internal SourceContext()
		{
			Assembly thisAssm = Assembly.GetExecutingAssembly();
			Text = CyraVex.Resources.Text.GetLocal(thisAssm, "ctxTitle");

			TabStop = false;
			MinimizeBox = MaximizeBox = false;
			// The same size is used as the minimum, so the window can grow but never shrink below
			// its initial layout.
			Size rect = new Size(600, 600);
			ClientSize = rect;
			MinimumSize = rect;

			Label lbl = new Label();
			lbl.Text = CyraVex.Resources.Text.GetLocal(thisAssm, "ctxSSet");
			lbl.SetBounds(15, 12, 250, 16);
			Controls.Add(lbl);

			txtNames = new ExpandTextBox();
			txtNames.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtNames.SetBounds(15, 30, 570, 28);
			Controls.Add(txtNames);

			tabNavigator = new TabButtonControl();
			tabNavigator.TabStop = false;
			tabNavigator.MultiTab = true;
			tabNavigator.BackColor = Color.DimGray;
			tabNavigator.BorderWidth = 1;
			tabNavigator.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabNavigator.SetBounds(15, 70, 570, 470);
			Controls.Add(tabNavigator);

			treeMeasures = new SourceTreeControl();
			treeMeasures.DefaultImage[0] = Graphic.GetLocalImage(thisAssm, "schedule.png");
			treeMeasures.ItemDoubleClick += tree_ItemDoubleClick;
			treeMeasures.ItemClicked += tree_ItemClicked;

			// Tab order matters: EditSourceContext addresses these tabs by index 0, 1 and 2
			// (measures, dimensions, macros).
			TabButtonItem item = new TabButtonItem(treeMeasures, CyraVex.Resources.Text.GetLocal(thisAssm, "MeasureSpace"));
			item.FramePen = null;
			item.TabStop = false;
			tabNavigator.AddItem(item);

			treeDimensions = new SourceTreeControl();
			treeDimensions.DefaultImage[0] = Graphic.GetLocalImage(thisAssm, "mesh.png");
			treeDimensions.ItemDoubleClick += tree_ItemDoubleClick;
			treeDimensions.ItemClicked += tree_ItemClicked;

			item = new TabButtonItem(treeDimensions, CyraVex.Resources.Text.GetLocal(thisAssm, "DimSpace"));
			item.FramePen = null;
			item.TabStop = false;
			tabNavigator.AddItem(item);

			treeMacros = new SourceTreeControl();
			treeMacros.DefaultImage[0] = Graphic.GetLocalImage(thisAssm, "Macro.png");
			// The macro tree uses its own double-click handler but shares the context menu handler
			// with the space trees.
			treeMacros.ItemDoubleClick += tree_MacroDoubleClick;
			treeMacros.ItemClicked += tree_ItemClicked;

			item = new TabButtonItem(treeMacros, CyraVex.Resources.Text.GetLocal(thisAssm, "MacroSpace"));
			item.FramePen = null;
			item.TabStop = false;
			tabNavigator.AddItem(item);

			Button btnOK = new Button();
			btnOK.Text = CyraVex.Resources.Text.GetLocal(thisAssm, "OK");
			btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.SetBounds(390, 556, 95, 30);
			Controls.Add(btnOK);

			btnOK = new Button();
			btnOK.Text = CyraVex.Resources.Text.GetLocal(thisAssm, "Cancel");
			btnOK.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			btnOK.DialogResult = DialogResult.Cancel;
			btnOK.SetBounds(490, 556, 95, 30);
			Controls.Add(btnOK);
		}


		// работа с копией
		private ExternalMacro AssignMacro(ExternalMacro to, ExternalMacro from)
		{
			to.Name = from.Name;
			to.Value = from.Value;
			to.ReferenceColumn = from.ReferenceColumn;

			return to;
		}

		private ExternalSpace AssignSpace(ExternalSpace to, ExternalSpace from)
		{
			to.Id = from.Id;
			to.Name = from.Name;

			return to;
		}

		/// <summary>
		/// Builds a fresh source, attaches it to toSpace first, then copies the source settings
		/// from the original.
		/// </summary>
		private void AssignSource(ExternalSpace toSpace, ExternalSource from)
		{
			ExternalSource source = new ExternalSource();
			toSpace.Add(source);
			source.Id = from.Id;
			source.Name = from.Name;

			source.Type = from.Type;
			source.SourceConnection = from.SourceConnection;
			source.SourceDefinition = from.SourceDefinition;
			source.Data = from.Data;
		}

		private void RemoveMacro(TreeMacroElement item)
		{
			// A null item is ignored; otherwise the copy leaves editedSources and the element
			// returns to the "not set" state.
			if (item == null) return;

			editedSources.Macros.Remove(item.Current);
			item.Current = null;
		}

		private void RemoveSource(TreeSourceElement itemSpace)
		{
			if (itemSpace == null) return;

			editedSources.Remove(itemSpace.Current);
			// Clear drops the field rows added by ValidateSource, so a removed item shows no stale
			// diagnostics.
			itemSpace.Clear();
			itemSpace.Current = null;
		}

		private void tree_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The tags "C" and "R" are the ones assigned to the context menu items in
			// SourceTreeControl.
			switch ((string)e.ClickedItem.Tag)
			{
			case "C": // копирование по умолчанию
				toolBtnCopy_Click();
				break;
			case "R": // удаление
				toolBtnRemove_Click();
				break;
			}
		}

		/// <summary>
		/// Creates default copies for every top-level item in all three trees that has none yet,
		/// not only the clicked one; items that already have a copy are left untouched.
		/// </summary>
		private void toolBtnCopy_Click()
		{
			// наборы данных
			TreeSourceElement itemSpace;
			TreeMacroElement itemMacro;

			// Only direct children of the root are visited; field rows are never TreeSourceElement
			// and are skipped by the cast.
			TreeItem item = treeMeasures.Root.Child;
			while (item != null)
			{
				itemSpace = item as TreeSourceElement;
				if (itemSpace != null && itemSpace.Current == null)
				{
					itemSpace.Current = AssignSpace(new ExternalMeasureSpace(), itemSpace.Origin);
					editedSources.Add(itemSpace.Current as ExternalMeasureSpace);

					// Only the first source of the original space is copied, so the original is
					// expected to have at least one.
					AssignSource(itemSpace.Current, itemSpace.Origin.Sources[0]);
					ValidateSource(itemSpace);
				}
				item = item.NextNode;
			}
			treeMeasures.Refresh();

			item = treeDimensions.Root.Child;
			while (item != null)
			{
				itemSpace = item as TreeSourceElement;
				if (itemSpace != null && itemSpace.Current == null)
				{
					itemSpace.Current = AssignSpace(new ExternalDimensionSpace(), itemSpace.Origin);
					editedSources.Add(itemSpace.Current as ExternalDimensionSpace);

					AssignSource(itemSpace.Current, itemSpace.Origin.Sources[0]);
					ValidateSource(itemSpace);
				}
				item = item.NextNode;
			}
			treeDimensions.Refresh();

			item = treeMacros.Root.Child;
			while (item != null)
			{
				itemMacro = item as TreeMacroElement;
				if (itemMacro != null && itemMacro.Current == null)
				{
					itemMacro.Current = AssignMacro(new ExternalMacro(), itemMacro.Origin);
					editedSources.Macros.Add(itemMacro.Current);
				}
				item = item.NextNode;
			}
			treeMacros.Refresh();
		}

		private void toolBtnRemove_Click()
		{
			TreeSourceElement itemSpace = null;
			// When both space trees report focus, the dimensions tree wins because its check runs
			// second.
			if (treeMeasures.Focused) itemSpace = treeMeasures.CurrentNode as TreeSourceElement;
			if (treeDimensions.Focused) itemSpace = treeDimensions.CurrentNode as TreeSourceElement;
			if (itemSpace != null)
			{
				RemoveSource(itemSpace);

				treeMeasures.Refresh();
				treeDimensions.Refresh();
			}

			// Macro removal is checked separately, so it does not depend on the space branch
			// above.
			if (treeMacros.Focused)
			{
				RemoveMacro(treeMacros.CurrentNode as TreeMacroElement);
				treeMacros.Refresh();
			}
		}

		// редактирование параметров источника
		private void tree_MacroDoubleClick(object sender, TreeItem item)
		{
			TreeMacroElement itemMacro = item as TreeMacroElement;
			if (itemMacro != null)
			{
				// exist is true when the macro had no copy before this call; the new copy is
				// attached only if the editor returns a result.
				bool exist = (itemMacro.Current == null);
				ExternalMacro macroCopy = exist ? AssignMacro(new ExternalMacro(), itemMacro.Origin) : itemMacro.Current;

				MacroEdit mEdit = new MacroEdit();
				// A null result leaves the tree and editedSources unchanged, so a cancelled edit
				// of a new macro creates nothing.
				macroCopy = mEdit.ShowMacro(eds.Macros, macroCopy);

				if (macroCopy != null)
				{
					if (exist) itemMacro.Current = macroCopy;

					// The Contains check keeps an existing copy from being added a second time
					// after re-editing.
					if (!editedSources.Macros.Contains(macroCopy))
						editedSources.Macros.Add(macroCopy);

					treeMacros.Refresh();
				}
			}
		}

		private void tree_ItemDoubleClick(object sender, TreeItem item)
		{
			TreeSourceElement itemSpace = item as TreeSourceElement;
			if (itemSpace != null)
			{
				// exist is true when the space had no copy before the double-click; in that case a
				// copy is created and added to editedSources before the editor opens.
				bool exist = (itemSpace.Current == null);
				if (exist)
				{
					if (itemSpace.Origin is ExternalMeasureSpace)
					{
						itemSpace.Current = AssignSpace(new ExternalMeasureSpace(), itemSpace.Origin);
						editedSources.Add(itemSpace.Current as ExternalMeasureSpace);
					}
					else
					{
						itemSpace.Current = AssignSpace(new ExternalDimensionSpace(), itemSpace.Origin);
						editedSources.Add(itemSpace.Current as ExternalDimensionSpace);
					}

					AssignSource(itemSpace.Current, itemSpace.Origin.Sources[0]);
				}

				ExternalSource source = itemSpace.Current.Sources[0];
				if (source != null)
				{
					SourceEditorForm sEdit = new SourceEditorForm(true, true, true);
					// While the editor runs, the copy's Parent points at eds; it is switched back
					// to editedSources afterwards unless the copy was removed.
					itemSpace.Current.Parent = eds;
					if (sEdit.Show(source) == DialogResult.OK)
					{
						ValidateSource(itemSpace);
					}
					else if (exist)
					{
						// Cancelling the editor for a copy created by this same double-click
						// removes it again, so cancel leaves no trace.
						RemoveSource(itemSpace);
					}
					if (itemSpace.Current != null) itemSpace.Current.Parent = editedSources;
					sEdit.Dispose();

					treeMeasures.Refresh();
					treeDimensions.Refresh();
				}
			}
		}

		// визуализация содержимого
		private TreeItem FieldInfo(ExternalField field, int colorIndex)
		{
			// Image index follows the field type: 1 text, 3 date/time, 2 anything else, matching
			// the slots filled in SourceTreeControl.DefaultImage.
			return new TreeItem(field.ColumnName,
				field.Type == ColumnBase.ExternalTypeEnum.Text ? 1 : // text
				field.Type == ColumnBase.ExternalTypeEnum.DateTime ? 3 : 2, // date // numeric
				colorIndex);
		}

		// проверка наличия обязательных полей
		private void CheckObligatoryFields(ExternalFieldCollection fields, ExternalFieldCollection checkList, TreeSourceElement item)
		{
			// Recurses into nested field lists; a field with a null column name is skipped
			// together with its children. Each missing field adds a red row (state 1) and
			// increments Missing.
			foreach (ExternalField field in fields)
			{
				if (field.ColumnName != null)
				{
					if (checkList.FindByColumnName(field.ColumnName) == null)
					{
						item.Add(FieldInfo(field, 1));
						item.Missing++;
					}
					if (field.Fields != null && field.Fields.Count > 0) CheckObligatoryFields(field.Fields, checkList, item);
				}
			}
		}

		private void ValidateSource(TreeSourceElement item)
		{
			Cursor.Current = Cursors.WaitCursor;
			// Reset runs before the null check, so an element without a copy ends up with zero
			// counters and no field rows.
			item.Reset();

			ExternalSpace origin = item.Origin;
			ExternalSpace current = item.Current;
			if (current == null) return;

			current.Fields.Clear();							// очистить
			// The source is updated with the original's parent in place and the previous parent
			// restored afterwards, so Update sees the same context as the original.
			ExternalDataSpace temp = current.Parent;
			current.Parent = origin.Parent;					// временный быстрый проход
			current.Sources[0].Update();
			current.Parent = temp;

			CheckObligatoryFields(origin.Fields, current.Fields, item);		// проверить наличие обязательных полей
			// Each loaded field is classified: absent from the original gives state 3 and
			// Additional, same name but other type gives state 2 and Incorrect, otherwise state 0.
			// For example, an original with A(text) and B(date) and a loaded source with A(number)
			// and C gives one missing, one incorrect and one additional.
			foreach (ExternalField field in current.Fields)
			{
				if (field.ColumnName != null)
				{
					ExternalField oSource = origin.Fields.FindByColumnName(field.ColumnName);
					if (oSource == null)
					{
						item.Add(FieldInfo(field, 3));				// поле отсутствует в оригинале
						item.Additional++;
					}
					else if (field.Type != oSource.Type)
					{
						item.Add(FieldInfo(field, 2));				// неверный тип поля
						item.Incorrect++;
					}
					else
					{
						item.Add(FieldInfo(field, 0));
					}
				}
			}
			// The loaded fields are discarded again; only the counters and child rows remain as
			// the result.
			current.Fields.Clear();
		}

		// главный метод, вызываемый при появлении контекста Source
		internal string EditSourceContext(string paramName, bool globalContext, ExternalDataSpace editedSources, ExternalDataSpace eds)
		{
			// The caller's text goes into the editable box and, on OK, the edited text is
			// returned; any other dialog result returns null.
			txtNames.Text = paramName;
			CyraVex.Client.CyraVexClient client = Context.Client;

			this.editedSources = editedSources;
			this.eds = eds;

			treeMeasures.Root.Clear();
			treeMeasures.Reset();
			foreach (var ds in eds.Spaces)
			{
				ExternalSpace currentSrc = null;
				foreach (var cds in editedSources.Spaces)
				{
					// Spaces are paired by Id. AssignSpace writes the original's Id and Name into
					// the existing copy, so a renamed original renames its copy.
					if (cds.Id == ds.Id)
					{
						currentSrc = AssignSpace(cds, ds); // для нового копия идентична оригиналу
						break;
					}
				}
				TreeSourceElement itemSource = new TreeSourceElement(ds, currentSrc);
				if (itemSource.Current != null) ValidateSource(itemSource);
				treeMeasures.Root.AddLast(itemSource);
			}
			// A tab is active only when the original has entries of that kind.
			tabNavigator.Items[0].Active = (eds.Spaces.Count > 0);

			// проверка и заполнение имеющихся источников
			treeDimensions.Root.Clear();
			treeDimensions.Reset();
			foreach (var ds in eds.Dimensions)
			{
				ExternalSpace currentSrc = null;
				foreach (var cds in editedSources.Dimensions)
				{
					if (cds.Id == ds.Id)
					{
						currentSrc = AssignSpace(cds, ds);
						break;
					}
				}
				TreeSourceElement itemSource = new TreeSourceElement(ds, currentSrc);
				if (itemSource.Current != null) ValidateSource(itemSource);
				treeDimensions.Root.AddLast(itemSource);
			}
			tabNavigator.Items[1].Active = (eds.Dimensions.Count > 0);

			treeMacros.Root.Clear();
			treeMacros.Reset();
			foreach (var dsm in eds.Macros)
			{
				// Macros are paired by name rather than Id; a null result means no copy exists.
				ExternalMacro currentMacro = editedSources.Macros.FindMacro(dsm.Name);
				TreeMacroElement itemMacro = new TreeMacroElement(dsm, currentMacro);
				treeMacros.Root.AddLast(itemMacro);
			}
			tabNavigator.Items[2].Active = (eds.Macros.Count > 0);

			tabNavigator.Refresh(true);

			if (ShowDialog() != DialogResult.OK) return null;

			// вернуть новое содержимое
			return txtNames.Text;
		}


		// дерево источников
		private class SourceTreeControl : TreeControl, ILocalizable
		{
			/// <summary>
			/// Slot 0 is set by the owning form for each tree, slots 1 to 3 hold the field-type
			/// images and slot 4 the macro image.
			/// </summary>
			internal Image[] DefaultImage;
			private Font boldFont;

			private string strTheSame;
			private string strNotSet;
			private string strType;
			private string strConnection;
			private string strDefinition;
			private string strData;
			private string strAddin;
			private string strIncorrect;
			private string strMissed;

			internal event ToolStripItemClickedEventHandler ItemClicked;

			internal SourceTreeControl()
			{
				RowSize = 32;
				Indent = 16;
				LinePen = Pens.Transparent;
				InactiveBackBrush = Brushes.White;
				boldFont = new Font("Tahoma", 10f, FontStyle.Bold);
				DrawItem += sourceTreeControl_DrawItem;

				Assembly thisAssm = Assembly.GetExecutingAssembly();
				DefaultImage = new Image[5];
				DefaultImage[1] = Graphic.GetLocalImage(thisAssm, "text.png");
				DefaultImage[2] = Graphic.GetLocalImage(thisAssm, "numerical.png");
				DefaultImage[3] = Graphic.GetLocalImage(thisAssm, "date.png");
				DefaultImage[4] = Graphic.GetLocalImage(thisAssm, "Macro.png");

				strTheSame = CyraVex.Resources.Text.GetLocal(thisAssm, "ctsTheSame");
				strNotSet = CyraVex.Resources.Text.GetLocal(thisAssm, "strNotSet");
				strType = CyraVex.Resources.Text.GetLocal(thisAssm, "strType");
				strConnection = CyraVex.Resources.Text.GetLocal(thisAssm, "strConnection");
				strDefinition = CyraVex.Resources.Text.GetLocal(thisAssm, "strDefinition");
				strData = CyraVex.Resources.Text.GetLocal(thisAssm, "strData");
				strAddin = CyraVex.Resources.Text.GetLocal(thisAssm, "strAddin");
				strIncorrect = CyraVex.Resources.Text.GetLocal(thisAssm, "strIncorrect");
				strMissed = CyraVex.Resources.Text.GetLocal(thisAssm, "strMissed");

				ContextMenuStrip ctx = new ContextMenuStrip();
				ToolStripMenuItem mnuItem = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(thisAssm, "ctxMnuDel"));
				mnuItem.Tag = "R";
				ctx.Items.Add(mnuItem);
				mnuItem = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(thisAssm, "ctxCopyDefault"));
				mnuItem.Tag = "C";
				ctx.Items.Add(mnuItem);
				ctx.Opening += ctx_Opening;
				ctx.ItemClicked += ctx_ItemClicked;
				ContextMenuStrip = ctx;
			}

			private void ctx_Opening(object sender, CancelEventArgs e)
			{
				// Enablement is based on the item under the mouse, not the selected item: Remove
				// only when it has a copy, Copy only when it has none. With no item under the
				// mouse both stay disabled.
				Point pos = PointToClient(Control.MousePosition);
				TreeItem item = GetItem(pos.X, pos.Y);

				bool canRemove = false;
				bool canCopy = false;

				TreeSourceElement itemSpace = item as TreeSourceElement;
				if (itemSpace != null)
				{
					canRemove = (itemSpace.Current != null);
					canCopy = !canRemove;
				}
				TreeMacroElement itemMacro = item as TreeMacroElement;
				if (itemMacro != null)
				{
					canRemove = (itemMacro.Current != null);
					canCopy = !canRemove;
				}

				ContextMenuStrip.Items[0].Enabled = canRemove;
				ContextMenuStrip.Items[1].Enabled = canCopy;
			}

			private void ctx_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
			{
				// Forwards menu clicks so the form, which owns editedSources, can act on them.
				if (ItemClicked != null) ItemClicked(sender, e);
			}

			// вывод текста с выравниванием вправо
			private int PrintText(Graphics graphics, string text, Brush color, int offsetX, int offsetY)
			{
				// Right-aligns text so it ends at offsetX and returns the next right edge, 10
				// pixels further left. For example, with offsetX 500 and a measured width of 60,
				// the text starts at 440 and 430 is returned.
				int width = (int)graphics.MeasureString(text, Font, 0, StringFormat.GenericTypographic).Width;
				graphics.DrawString(text, Font, color, offsetX - width, offsetY + 1, StringFormat.GenericTypographic);
				return offsetX - width - 10;
			}

			private string SecondLineText(TreeSourceElement element)
			{
				string text = null;
				if (element.Current == null)
				{
					text = strNotSet;
				}
				else
				{
					ExternalSource origin = element.Origin.Sources[0];
					ExternalSource current = element.Current.Sources[0];

					// Later checks overwrite earlier ones, so the label names the last differing
					// property in the order type, connection, definition, data. If both type and
					// data differ, the data label is shown.
					if (current.Type != origin.Type) text = strType;
					if (current.SourceConnection != origin.SourceConnection) text = strConnection;
					if (current.SourceDefinition != origin.SourceDefinition) text = strDefinition;
					if (current.Data != origin.Data) text = strData;
					if (text == null) text = strTheSame;

					text = text + " " + current.ToString();
				}
				return text;
			}

			private bool sourceTreeControl_DrawItem(Graphics graphics, TreeItem item, int X, int Y)
			{
				// The selection highlight is drawn only while the tree has focus.
				if (Focused && item.Selected)
					graphics.FillRectangle(Brushes.LightSteelBlue, X, Y, Width - X, RowSize);

				graphics.DrawImage(DefaultImage[item.ImageIndex], X, Y, 30, 30);

				TreeSourceElement itemSpace = item as TreeSourceElement;
				if (itemSpace != null)
				{
					// The counters are laid out from the right edge, skipping the vertical
					// scrollbar when it is visible.
					int right = Width - (scrollVertical.Visible ? scrollVertical.Width : 0) - 6;
					Brush brush = Brushes.DimGray;
					if (itemSpace.Current != null)
					{
						brush = Brushes.Black;
						// The name brush is overwritten in order, so the last applicable state
						// wins: red for missing fields over orange for incorrect, over gray for
						// additional. Counters are printed right to left in that same order.
						if (itemSpace.Additional > 0)
						{
							brush = Brushes.Gray;
							right = PrintText(graphics, strAddin + itemSpace.Additional.ToString(), brush, right, Y + 17);
						}
						if (itemSpace.Incorrect > 0)
						{
							brush = Brushes.Orange;
							right = PrintText(graphics, strIncorrect + itemSpace.Incorrect.ToString(), brush, right, Y + 17);
						}
						if (itemSpace.Missing > 0)
						{
							brush = Brushes.Red;
							right = PrintText(graphics, strMissed + itemSpace.Missing.ToString(), brush, right, Y + 17);
						}
					}
					graphics.DrawString(itemSpace.Origin.Name, boldFont, brush, X + 32, Y + 2, StringFormat.GenericTypographic);
					graphics.DrawString(SecondLineText(itemSpace), Font, Brushes.DimGray, X + 31, Y + 17);
				}
				else
				{
					TreeMacroElement itemMacro = item as TreeMacroElement;
					if (itemMacro != null)
					{
						// A macro copy is labelled "the same" only when its Value equals the
						// original's; any other difference in the copy is not reflected here.
						graphics.DrawString(itemMacro.Origin.Name, boldFont, itemMacro.Current == null ? Brushes.DimGray : Brushes.Black, X + 32, Y + 2);
						graphics.DrawString(itemMacro.Current == null ? strNotSet :
							itemMacro.Current.Value == itemMacro.Origin.Value ? strTheSame : strData,
							Font, Brushes.DimGray, X + 31, Y + 17);
					}
					else
					{
						// поле: цвет по состоянию
						Brush brush = item.ImageExpandedIndex == 0 ? Brushes.Black :
							item.ImageExpandedIndex == 1 ? Brushes.Red :
							item.ImageExpandedIndex == 2 ? Brushes.Orange : Brushes.Gray;
						// Field rows use state values 0 to 3 for black, red, orange and gray,
						// matching the colorIndex values passed to FieldInfo.
						graphics.DrawString(item.Text, boldFont, brush, X + 32, Y + 7);
					}
				}
				return true;
			}

			protected override void Dispose(bool disposing)
			{
				// Clears all items and unhooks the handlers attached in the constructor before the
				// base control is disposed.
				Root.Clear(true);
				DrawItem -= sourceTreeControl_DrawItem;
				ContextMenuStrip.Opening -= ctx_Opening;
				ContextMenuStrip.ItemClicked -= ctx_ItemClicked;
				base.Dispose(disposing);
			}

			public void Localize()
			{
			}
		}

		// элемент дерева: набор данных
		private class TreeSourceElement : TreeItem
		{
			/// <summary>
			/// Origin is the space from eds; Current is its copy in editedSources, or null when
			/// none exists.
			/// </summary>
			internal ExternalSpace Origin;
			internal ExternalSpace Current;

			/// <summary>
			/// Counters filled by ValidateSource and read by the draw handler.
			/// </summary>
			internal int Missing;
			internal int Incorrect;
			internal int Additional;

			public TreeSourceElement(ExternalSpace origin, ExternalSpace current)
			{
				Expanded = true;
				Origin = origin;
				Current = current;
			}

			internal void Reset()
			{
				// Also collapses the element, so a validated space shows collapsed until it is
				// expanded again.
				Missing = Incorrect = Additional = 0;
				Clear();
				Expanded = false;
			}
		}

		// элемент дерева: макрос
		private class TreeMacroElement : TreeItem
		{
			/// <summary>
			/// Origin is the macro from eds; Current is its copy in editedSources, or null when
			/// none exists.
			/// </summary>
			internal ExternalMacro Origin;
			internal ExternalMacro Current;

			public TreeMacroElement(ExternalMacro origin, ExternalMacro current)
			{
				Expanded = true;
				Origin = origin;
				Current = current;
			}
		}
	}
}

/*
 * Provides two owner-drawn WinForms controls for a data definition editor. ExpandComboBox draws
 * each item as a 28x28 icon from one static image list shared by every instance, a bold caption
 * and a smaller gray description line. Rows below EmptyIndex are drawn as an error row that shows
 * any value which was assigned but matched no item. ExpandTextBox is a label hosting a borderless
 * TextBox; the TextBox shrinks to one pixel when empty so the label's own text shows through as
 * placeholder text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using CyraVex.Resources;

namespace CyraVex.Designer.ExternalDataSpace
{
	// A custom main combo settings (for data definition table):
	// - Items below the empty index are drawn as an empty or invalid element;
	// - Delete key clears the selection unless single selection is initialized;
	// - Every element have icon;
	// - ExpandComboItem class (for each combo items): Icon+Description;
	class ExpandComboBox : ComboBox
	{
		#region Variable section

		/// <summary>
		/// Bold font for captions and error text; this control owns it and disposes it in Dispose.
		/// </summary>
		protected Font validFont;
		/// <summary>
		/// Rows with an index below this are placeholders, and the SelectedItem getter returns null
		/// for them; the default 0 leaves every real item normal.
		/// </summary>
		private int emptyIndex;
		private bool singleSelection;
		/// <summary>
		/// The last value assigned to SelectedItem that matched no item, shown in the error row
		/// until Delete or a matching assignment clears it.
		/// </summary>
		private object incorrectObject;
		/// <summary>
		/// Loaded once per type; positions follow the order of the Add calls, so
		/// ExpandComboItem.ImageIndex and GetImage depend on that order never changing.
		/// </summary>
		private static List<Image> imageCollection;
		/// <summary>
		/// When set, a disabled combo still draws its items instead of the grayed placeholder text.
		/// </summary>
		public bool OneSelection;

		#endregion

		#region Constructor

		public ExpandComboBox()
		{
			// Init font object;
			validFont = new Font("Tahoma", 10, FontStyle.Bold);
			
			Font = new Font("Tahoma", 8);

			// Drop-down style setting - no type input is available!
			DropDownStyle = ComboBoxStyle.DropDownList;
			DrawMode = DrawMode.OwnerDrawFixed;

			// 30 pixels fit the 28-pixel icon at Y+1 and the two text lines at Y and Y+15.
			ItemHeight = 30;

			// Shows eight rows plus a 2-pixel border: 30 * 8 + 2 = 242.
			DropDownHeight = ItemHeight * 8 + 2;
		}

		static ExpandComboBox()
		{
			Assembly currentAssembly = Assembly.GetExecutingAssembly();
			imageCollection = new List<Image>();

			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "text.png"));                     // 0 - Алфавитная;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "dialog_error.png"));            // 1 - empty object;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "meshSepia.png"));                // 2 - Незаполненная староставецкая и простая таблица;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "mesh.png"));                     // 3 - Заполненные простые таблицы;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "meshDim.png"));                  // 4 - Заполненные многомерные таблицы;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "dataCenter.png"));               // 5 - 1С-Рарус Таблица;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "Macro.png"));                    // 6 - Макро таблица;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "numerical.png"));                // 7 - Numerical attribute;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "date.png"));                     // 8 - Date attribute;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "Codding.png"));                  // 9 - Codding attribute;

			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "Header.png"));                   // 10 - Header | Caption attribute;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "Separator.png"));                // 11 - Separator attribute;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "Excel.png"));                    // 12 - Excel factory;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "Sheet.png"));                    // 13 - Excel Sheet;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "schedule.png"));                 // 14 - Qualificator;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "Qualificator.png"));             // 15 - Qualificator Value;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "dictView.png"));                 // 16 - Открываемый справочник (Dict.);
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "dictViewGray.png"));             // 17 - Disabled открываемый справочник;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "WebXML.png"));                   // 18 - Web - XML factory;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "sap.png"));				 		// 19 - SAP factory;

			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "newItem.png"));				 	// 20 ~ no data type factory;

			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "question.png"));				 	// 21 - question;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "questionRed.png"));				// 22 - question;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "closed.png"));	                // 23 - closed;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "closedStructure.png"));			// 24 - closed structure;
			imageCollection.Add(Graphic.GetLocalImage(currentAssembly, "boolean.png"));			        // 25 - boolean;
		}
		#endregion

		#region Protected methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				incorrectObject = null;
				validFont.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Graphics gr = e.Graphics;
			// Draw background;
			gr.FillRectangle((e.State & DrawItemState.Selected) == DrawItemState.Selected ? Brushes.LightSteelBlue : Brushes.White, e.Bounds);

			// If combobox is Disabled -> draw Ghosting;
			if (!Enabled && !OneSelection)
			{
				// Disabled without OneSelection: every row shows only the localized text in shadow
				// color, with no icon.
				gr.DrawString(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "fld8"), validFont, SystemBrushes.ButtonShadow, e.Bounds.X + 2, e.Bounds.Y + 7);
			}
			else
			{
			// If combobox item are focused -> draw focus border;
				if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
				{
					e.DrawFocusRectangle();
				}

				// If item index < empty element index => draw invalid element!
				if (e.Index < emptyIndex)
				{
					gr.DrawImage(imageCollection[1], e.Bounds.X + 2, e.Bounds.Y + 1, 28, 28);
					gr.DrawString((incorrectObject == null) ? CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "fld8") : CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "fld9", incorrectObject.ToString()), validFont, Brushes.Red, e.Bounds.X + 32, e.Bounds.Y + 7);
					return;
				}

				// Items that are not ExpandComboItem get only the background.
				ExpandComboItem item = Items[e.Index] as ExpandComboItem;
				if (item == null)
			{
				return;
			}

				IExpandComboColor comboColorItem = Items[e.Index] as IExpandComboColor;
				// Items implementing IExpandComboColor choose their caption brush; a disabled box
				// (reachable here only with OneSelection) uses DarkGray.
				Brush itemColor = Enabled ? (comboColorItem != null ? comboColorItem.GetDescriptionColor() : Brushes.Black) : Brushes.DarkGray;

				gr.DrawImage(imageCollection[item.ImageIndex], e.Bounds.X + 2, e.Bounds.Y + 1, 28, 28);
				gr.DrawString(item.ToString(), validFont, itemColor, e.Bounds.X + 32, e.Bounds.Y);

				itemColor = Brushes.DimGray;
				// The description uses the smaller control Font and stays DimGray whether or not
				// the box is enabled.
				gr.DrawString(item.Description, Font, itemColor, e.Bounds.X + 32, e.Bounds.Y + 15);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Delete clears the selection unless InitSingleSelection has been called.
			if (e.KeyCode == Keys.Delete && !singleSelection)
			{
				if (DroppedDown)
				{
					DroppedDown = false;
				}

				// Dropping the remembered value and repainting removes its text from the error
				// row.
				if (incorrectObject != null)
				{
					incorrectObject = null;
					Refresh();
				}

				SelectedItem = null;
				// Raised by hand so listeners treat the clearing like a user's pick.
				OnSelectionChangeCommitted(e);
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Hides the base property, so this logic runs only when the caller's reference is typed as
		/// ExpandComboBox.
		/// </summary>
		public new object SelectedItem
		{
			get
			{
				// With nothing selected (-1) and EmptyIndex 0, -1 >= 0 fails and null is returned;
				// with EmptyIndex 2, rows 0 and 1 also read as null.
				if (SelectedIndex >= emptyIndex)
				{
					return base.SelectedItem;
				}
				return null;
			}
			set
			{
				base.SelectedItem = value;
				// If the value is not in Items the base selection stays null and the value is kept
				// for the error row; a match or null clears it.
				incorrectObject = (base.SelectedItem == null) ? value : null;
			}
		}

		/// <summary>
		/// Selects first, then sets the flag; nothing shown here clears the flag again.
		/// </summary>
		internal void InitSingleSelection(int value)
		{
			SelectedIndex = value;
			singleSelection = true;
		}

		internal int EmptyIndex
		{
			get { return emptyIndex; }
			set { emptyIndex = value; }
		}

		/// <summary>
		/// Lets other code reuse the shared icons; an index outside 0 to 25 throws.
		/// </summary>
		internal static Image GetImage(int index)
		{
			return imageCollection[index];
		}

		#endregion
	}

	// Abstract description class for combo Elements;
	abstract class ExpandComboItem
	{
		#region Public properties

		/// <summary>
		/// Must be a valid position in the shared image list, 0 to 25.
		/// </summary>
		abstract internal int ImageIndex { get; }
		abstract internal string Description { get; }
		#endregion
	}

	// A custom cell name input;
	// 1) If ReadOnly is set -> the inner textbox control is hidden;
	class ExpandTextBox : Label
	{
		private TextBox textBox;
		/// <summary>
		/// Control that gets focus when Return is pressed in the inner box.
		/// </summary>
		internal Control ReFocus;
		private bool isReadOnly;
		/// <summary>
		/// When set, the Text getter trims surrounding whitespace.
		/// </summary>
		private bool isIdentifier;

		public ExpandTextBox()
		{
			Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic);
			TextAlign = ContentAlignment.MiddleLeft;
			BackColor = SystemColors.Window;
			BorderStyle = BorderStyle.FixedSingle;
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Selectable, true);
			Padding = new Padding(3, 0, 0, 0);

			// Child editor placed over the label.
			textBox = new TextBox
			{
				BorderStyle = BorderStyle.None,
				AcceptsReturn = true,
				Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold),
			};
			textBox.TextChanged += textBox_TextChanged;
			textBox.KeyDown += textBox_KeyDown;
			Controls.Add(textBox);
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Return moves focus away and is swallowed so the TextBox does not handle it.
			if (e.KeyCode == Keys.Return && ReFocus != null)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				ReFocus.Focus();
			}

			// Other keys widen the box to full width before the character arrives, so it is
			// visible at once; Back and Delete leave the width to TextChanged.
			if (e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete)
			{
				textBox.SetBounds(0, 0, Width - 10, 0, BoundsSpecified.Width);
			}
		}

		public bool ReadOnly
		{
			get
			{
				return isReadOnly;
			}
			set
			{
				isReadOnly = value;
				// Hiding the editor leaves only the label text, which is what Text then returns.
				textBox.Visible = !isReadOnly;
			}
		}
		public bool Identifier
		{
			get
			{
				return isIdentifier;
			}
			set
			{
				isIdentifier = value;
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Clicks and focus on the label are passed on to the editor unless read-only.
			if (!isReadOnly)
			{
				textBox.Focus();
			}

			base.OnMouseDown(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			if (!isReadOnly)
			{
				textBox.Focus();
			}

			base.OnEnter(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReFocus = null;
				// The child is detached before being disposed.
				Controls.Remove(textBox);
				textBox.Dispose();
			}

			base.Dispose(disposing);
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			// Raises the label's TextChanged so subscribers see edits typed into the child.
			OnTextChanged(e);
			// Width 1 when empty lets EmptyText show through behind it.
			textBox.SetBounds(0, 0, textBox.TextLength == 0 ? 1 : Width - 10, 0, BoundsSpecified.Width);
		}

		protected override void OnResize(EventArgs e)
		{
			// textBox is still null while the constructor sets Font, BorderStyle and Padding,
			// which can resize the label.
			if (textBox != null)
			{
				// Centers the editor vertically, e.g. height 24 and editor 16 give Y 4; width
				// changes only when text exists, so an empty box stays 1 pixel wide.
				textBox.SetBounds(5, (Height - textBox.Height) / 2, Width - 10, 0, textBox.TextLength == 0 ? BoundsSpecified.Location : BoundsSpecified.Location | BoundsSpecified.Width);
			}

			base.OnResize(e);
		}

		public new string Text
		{
			get
			{
				// Editable mode reads the child; read-only mode reads the label's own text.
				if (!isReadOnly)
				{
				return isIdentifier ? textBox.Text.Trim() : textBox.Text;
				}
				return base.Text;
			}
			set
			{
				if (isReadOnly)
				{
					base.Text = value;
					return;
				}

				textBox.Text = value;
				textBox.SetBounds(0, 0, textBox.TextLength == 0 ? 1 : Width - 10, 0, BoundsSpecified.Width);
			}
		}
		/// <summary>
		/// Shares the label text that read-only Text uses; in editable mode it acts as the
		/// placeholder.
		/// </summary>
		public string EmptyText
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		internal TextBox InnerTextControl
		{
			get { return textBox; }
		}
	}
}

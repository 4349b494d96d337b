/*
 * Two panels that edit a cube column's highlight settings, a gradient bar and an icon set, each
 * stored as a HighlightColumn in the column's Highlights array. Each panel uses a MenualComboBox
 * whose context menu offers a clear entry, preset groups from HighlightsExample, and a copy
 * submenu. That submenu is rebuilt on every opening from the other columns of the document,
 * reached through Parent.Parent as ColumnProps. Menu clicks go through Context_ItemClicked into
 * item_Click, which fills a HighlightColumn and assigns it to the private Highlight property. Its
 * setter stores the object in the column and pushes its flags into the child controls, whose
 * handlers write edits back. Column must be set before any event fires, because Highlight
 * dereferences it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Controls.Cube
{
	// ---------------------------------------------------------------------
	// ---------------------------------------------------------------------
	// ---------------------------------------------------------------------
	internal class HighlightBar : Control, ILocalizable
	{
		// --------------------------------------
		private CubeColumn column = null;
		// --------------------------------------
		private MenualComboBox cmbClass = null;
		/// <summary>
		/// ColorChanged writes these three pickers to flags 0, 1 and 2. colorMedium sits inside
		/// checkTrinity, and its alpha doubles as the on/off state of the middle colour.
		/// </summary>
		private ColorPicker colorStart = null;
		private ColorPicker colorMedium = null;
		private ColorPicker colorStop = null;
		private ProgressExample progressExample = null;
		/// <summary>
		/// Tag 0 or 1 on these boxes selects flag 3 or 4 and value 0 or 1 in text_TextChanged.
		/// </summary>
		private ComboBox textStart = null;
		private ComboBox textStop = null;
		private CheckBox checkTrinity = null;
		// --------------------------------------
		private int HighlightNumber;
		// --------------------------------------
		// --------------------------------------
		internal HighlightColumn[] HighlightsExample = new HighlightColumn[]
			{
				new HighlightColumn(
					1,
					new uint[] { 0xFFFF2A2A, 0xFFFFFF00, 0xFF00AA00, 0, 1 },
					new double[] { 0.0, 1.0 }
				),
				new HighlightColumn(
					1,
					new uint[] { 0xFF00AA00, 0xFFFFFF00, 0xFFFF2A2A, 1, 0 },
					new double[] { 0.0, 1.0 }
				),
				new HighlightColumn(
					1,
					new uint[] { 0xFFFF2A2A, 0xFFFFFF00, 0xFF00AA00, 0xFFFFFFFF, 3 },
					new double[] { 0.0, 1.0 }
				),
				new HighlightColumn(
					1,
					new uint[] { 0xFF00AAFF, 0x00AA00FF, 0xFF0000FF, 0xFFFFFFFF, 0xFFFFFFFF },
					new double[] { 0.0, 1.0 }
				)
			};
		// ---------------------------------------------------------------------
		internal HighlightBar(int highlightNumber)
		{
			// In this class HighlightNumber only selects which slot of other columns the copy menu
			// lists and reads; the Highlight property reads and writes slot 2 directly.
			HighlightNumber = highlightNumber;

			cmbClass = new MenualComboBox();
			cmbClass.Context.Opening += new System.ComponentModel.CancelEventHandler(Context_Opening);
			cmbClass.Context.ItemClicked += new ToolStripItemClickedEventHandler(Context_ItemClicked);
			// The first item has no Tag, so item_Click leaves hc null and assigning it clears the
			// highlight.
			cmbClass.Context.Items.Add(string.Empty);
			ToolStripMenuItem ci = cmbClass.Context.Items.Add(string.Empty) as ToolStripMenuItem;
			// The group header's Tag -1 equals ~0, so clicking the header itself applies preset 0.
			ci.Tag = -1;
			// Clicks inside a submenu raise the owner item's DropDownItemClicked, not the context
			// menu's ItemClicked, so each header needs its own hook.
			ci.DropDownItemClicked += new ToolStripItemClickedEventHandler(Context_ItemClicked);
			for(int i = 0;i < 4;i++)
				ci.DropDownItems.Add(String.Empty).Tag = ~i;
			cmbClass.SetBounds(12,8,334,20);
			Controls.Add(cmbClass);

			// --------------------------------------

			textStart = new ComboBox();
			textStart.TextChanged += new EventHandler(text_TextChanged);
			textStart.Tag = 0;
			textStart.SetBounds(12,40,80,20);
			// Four empty placeholders that Localize names; the index of the chosen item is what
			// ends up in flag 3 or 4.
			textStart.Items.AddRange(new Object[]{String.Empty,String.Empty,String.Empty,String.Empty});
			Controls.Add(textStart);

			textStop = new ComboBox();
			textStop.TextChanged += new EventHandler(text_TextChanged);
			textStop.Tag = 1;
			textStop.SetBounds(266,40,80,20);
			textStop.Items.AddRange(new Object[]{String.Empty,String.Empty,String.Empty,String.Empty});
			Controls.Add(textStop);

			checkTrinity = new CheckBox();
			checkTrinity.CheckedChanged += new EventHandler(checkTrinity_CheckedChanged);
			checkTrinity.SetBounds(149,106,60,22);
			Controls.Add(checkTrinity);

			colorStart = new ColorPicker();
			colorStart.OnValueChanged = new EventHandler(ColorChanged);
			colorStart.SetBounds(12,104,42,20);
			Controls.Add(colorStart);

			colorMedium = new ColorPicker();
			colorMedium.OnValueChanged = new EventHandler(ColorChanged);
			// The bounds are relative to checkTrinity, because the picker is added to the
			// checkbox's own Controls.
			colorMedium.SetBounds(16,0,42,20);
			checkTrinity.Controls.Add(colorMedium);

			colorStop = new ColorPicker();
			colorStop.OnValueChanged = new EventHandler(ColorChanged);
			colorStop.SetBounds(305,104,42,20);
			Controls.Add(colorStop);

			progressExample = new ProgressExample();
			progressExample.SetBounds(12,70,334,24);
			Controls.Add(progressExample);

			// --------------------------------------

			Localize();
		}
		// ---------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// Handlers are detached before the children are disposed, so the menus and boxes no
			// longer call back into this control.
			if(disposing)
			{
				column = null;

				cmbClass.Context.Opening -= new System.ComponentModel.CancelEventHandler(Context_Opening);
				cmbClass.Context.ItemClicked -= new ToolStripItemClickedEventHandler(Context_ItemClicked);
				Controls.Remove(cmbClass);
				cmbClass.Dispose();
				cmbClass = null;

				textStart.TextChanged -= new EventHandler(text_TextChanged);
				Controls.Remove(textStart);
				textStart.Dispose();
				textStart = null;

				textStop.TextChanged -= new EventHandler(text_TextChanged);
				Controls.Remove(textStop);
				textStop.Dispose();
				textStop = null;

				checkTrinity.CheckedChanged -= new EventHandler(checkTrinity_CheckedChanged);
				Controls.Remove(checkTrinity);
				checkTrinity.Dispose();
				checkTrinity = null;

				colorStart.Dispose();
				colorStart = null;

				colorMedium.Dispose();
				colorMedium = null;

				colorStop.Dispose();
				colorStop = null;

				Controls.Remove(progressExample);
				progressExample.Dispose();
			}
			base.Dispose(disposing);
		}
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		private void Context_Opening(object sender,System.ComponentModel.CancelEventArgs e)
		{
			// Index 2 holds the copy entry from the previous opening; removing it first keeps at
			// most one copy entry after the two fixed items.
			if(cmbClass.Context.Items.Count > 2)
				cmbClass.Context.Items.RemoveAt(2);

			// When the grandparent is not a ColumnProps, no copy entry is offered.
			ColumnProps parent = Parent.Parent as ColumnProps;
			if(parent != null)
			{
				System.Collections.Generic.List<CubeColumn> list = new System.Collections.Generic.List<CubeColumn>();
				CubeDocument cd = parent.Document;
				for(int i = 0;i < cd.cubeColumn.Count;i++)
				{
					CubeColumn cs = cd.cubeColumn[i];
					// Lists only other columns that already have a highlight in slot
					// HighlightNumber.
					if(cs != column && cs.Highlights[HighlightNumber] != null)
					{
						list.Add(cs);
					}
				}
				if(list.Count > 0)
				{
					list.Sort(new Comparison<CubeColumn>(ColumnCompare));
					ToolStripMenuItem copyTo = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"SigCopy"));
					copyTo.AutoSize = false;
					// The width is one pixel less than the combo, so the entry spans the
					// drop-down.
					copyTo.Size = new Size(cmbClass.Width - 1,22);
					copyTo.DropDownItemClicked += new ToolStripItemClickedEventHandler(Context_ItemClicked);
					cmbClass.Context.Items.Add(copyTo);
					foreach(CubeColumn cs in list)
					{
						ToolStripMenuItem ci = new ToolStripMenuItem(cs.ToString());
						// The Tag carries ColumnIndex, a non-negative key that item_Click uses to
						// index the document's cubeColumn list.
						ci.Tag = cs.ColumnIndex;
						copyTo.DropDownItems.Add(ci);
					}
				}
			}
		}
		// --------------------------------------
		private void text_TextChanged(object sender,EventArgs e)
		{
			ComboBox box = sender as ComboBox;
			if(box != null)
			{
				int id = (int)box.Tag;
				// Picking list item 2 makes Text equal SelectedItem, so flag 3+id becomes 2.
				// Typing "12.5" breaks the match, so the flag becomes -1 and value id becomes
				// 12.5.
				if(box.SelectedItem == null || box.Text != box.SelectedItem.ToString())
				{
					Highlight.SetFlag(3 + id,-1);
					// With empty text only the flag changes to -1; the stored value and the text
					// colour stay as they were.
					if(box.Text.Length > 0)
					{
						double v;
						// TryParse uses the current culture; unparsable text is stored as NaN and
						// shown in red.
						if(!Double.TryParse(box.Text,out v))
							v = Double.NaN;
						box.ForeColor = Double.IsNaN(v) ? Color.Red : SystemColors.WindowText;
						Highlight.SetValue(id,v);
					}
				}
				else
				{
					Highlight.SetFlag(3 + id,box.SelectedIndex);
					box.ForeColor = SystemColors.WindowText;
				}
			}
		}
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		private int ColumnCompare(CubeColumn a,CubeColumn b)
		{	// Columns comparator.
			// Orders entries by their displayed text using a culture-sensitive string comparison.
			return a.ToString().CompareTo(b.ToString());
		}
		// ---------------------------------------------------------------------
		private void Context_ItemClicked(object sender,ToolStripItemClickedEventArgs e)
		{
			item_Click(e.ClickedItem,e);
		}
		// --------------------------------------
		private void item_Click(object sender,EventArgs e)
		{	// Menu item click event.
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if(item != null)
			{
				// hc stays null for an item without a Tag (the first item), so the assignment
				// below clears the highlight.
				HighlightColumn hc = null;
				if(item.Tag != null)
				{
					int key = (int)item.Tag;
					// An existing object is reused, so a preset or copy overwrites it in place; a
					// new one is made only when the slot is empty.
					hc = Highlight;
					if(hc == null) hc = new HighlightColumn();
					if(key < 0)
					{
						// Decodes the tag: -1 gives preset 0, -4 gives preset 3.
						HighlightsExample[~key].CopyTo(hc);	// example :)
					}
					else
					{	// copy Highlighter from other column :)
						ColumnProps parent = Parent.Parent as ColumnProps;
						if(parent != null)
						{
							CubeColumn cs = parent.Document.cubeColumn[key];
							// If the source column has no highlight any more, hc keeps its current
							// contents.
							if(cs != null && cs.Highlights[HighlightNumber] != null)
								cs.Highlights[HighlightNumber].CopyTo(hc);
						}
					}
				}
				// The setter stores hc in the column and reloads every child control from it.
				Highlight = hc;
				if(Highlight != null)
				{
					// The cached ImageTop is disposed and dropped so no image from the previous
					// settings stays attached.
					if (Highlight.ImageTop != null) { Highlight.ImageTop.Dispose(); }
					Highlight.ImageTop = null;
				}
			}
			// Hidden explicitly, because a click in a submenu does not always close the whole
			// context menu.
			cmbClass.Context.Hide();

			// The owning HighlightProps refreshes its tabs to reflect whether a highlight now
			// exists.
			HighlightProps hp = Parent as HighlightProps;
			if(hp != null)
				hp.RefreshTabs();
			Refresh();
		}
		// ---------------------------------------------------------------------
		private void checkTrinity_CheckedChanged(object sender,EventArgs e)
		{
			// Only the alpha changes, so the RGB survives toggling. An alpha of 0 makes
			// ProgressExample draw a single start-to-stop gradient.
			colorMedium.Value = Color.FromArgb(checkTrinity.Checked ? 255 : 0,colorMedium.Value);
			colorMedium.Enabled = checkTrinity.Checked;
			// ColorChanged ignores its arguments; the call stores the new alpha in flag 1 and
			// repaints the preview.
			ColorChanged(null,null);
		}
		// --------------------------------------
		#region ILocalizable Members

		public void Localize()
		{
			// The indexes here must match the items the constructor added: two top-level items,
			// four preset children and four combo entries each.
			cmbClass.Context.Items[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"SigNone");
			ToolStripMenuItem mi = cmbClass.Context.Items[1] as ToolStripMenuItem;
			mi.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"SigProgress");
			for (int i = 0;i < 4;i ++)
				mi.DropDownItems[i].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"PHigh" + i);

			// Both boxes share the same four labels, because the selected index is what gets
			// stored.
			textStart.Items[0] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar1");
			textStart.Items[1] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar2");
			textStart.Items[2] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar3");
			textStart.Items[3] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar4");
			textStop.Items[0] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar1");
			textStop.Items[1] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar2");
			textStop.Items[2] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar3");
			textStop.Items[3] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Bar4");
		}

		#endregion
		// --------------------------------------
		private void ColorChanged(object sender,EventArgs e)
		{
			// With no highlight nothing is stored and the preview is not updated.
			if(Highlight != null)
			{
				if (Highlight.ImageTop != null) { Highlight.ImageTop.Dispose(); }
				Highlight.ImageTop = null;
				// ToArgb keeps the alpha, so the middle colour's on/off state survives in flag 1.
				Highlight.SetFlag(0,colorStart.Value.ToArgb());
				Highlight.SetFlag(1,colorMedium.Value.ToArgb());
				Highlight.SetFlag(2,colorStop.Value.ToArgb());
				progressExample.colorStart = colorStart.Value;
				progressExample.colorMedium = colorMedium.Value;
				progressExample.colorStop = colorStop.Value;
				progressExample.Refresh();
			}
		}
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		private HighlightColumn Highlight
		{
			get { return column.Highlights[2]; }
			set
			{
				// Stored first, because assigning the controls below raises CheckedChanged and
				// TextChanged, whose handlers write to Highlight and must reach the new object.
				column.Highlights[2] = value;
				if(value != null)
				{
					cmbClass.SelectedIndex = value.ClassScheme;
					colorStart.Value = Color.FromArgb(value.GetFlag(0));
					colorMedium.Value = Color.FromArgb(value.GetFlag(1));
					colorStop.Value = Color.FromArgb(value.GetFlag(2));
					progressExample.colorStart = colorStart.Value;
					progressExample.colorMedium = colorMedium.Value;
					progressExample.colorStop = colorStop.Value;

					// An alpha of exactly 255 means the middle colour is on; any other alpha
					// leaves the checkbox clear.
					checkTrinity.Checked = (colorMedium.Value.A == 255);
					colorMedium.Enabled = checkTrinity.Checked;
					// A negative flag means a typed number, so value 0 is shown as text; otherwise
					// the flag indexes the four list items.
					int i = value.GetFlag(3);
					if(i < 0)
					{
						textStart.SelectedItem = null;
						textStart.Text = value.GetValue(0).ToString();
					}
					else
					{
						textStart.SelectedIndex = i;
						// Text is set to the item string so that text_TextChanged sees a match and
						// keeps the index rather than parsing.
						textStart.Text = textStart.SelectedItem.ToString();
					}
					i = value.GetFlag(4);
					if(i < 0)
					{
						textStop.SelectedItem = null;
						textStop.Text = value.GetValue(1).ToString();
					}
					else
					{
						textStop.SelectedIndex = i;
						textStop.Text = textStop.SelectedItem.ToString();
					}
					colorStart.Visible = true;
					colorMedium.Visible = true;
					colorStop.Visible = true;
					progressExample.Visible = true;
					textStart.Visible = true;
					textStop.Visible = true;
					checkTrinity.Visible = true;
					progressExample.Refresh();
					colorStart.Refresh();
					colorMedium.Refresh();
					colorStop.Refresh();
				}
				else
				{
					// Index 0 is the clear entry; all editors are hidden until a highlight is
					// chosen.
					cmbClass.SelectedIndex = 0;
					colorStart.Visible = false;
					colorMedium.Visible = false;
					colorStop.Visible = false;
					progressExample.Visible = false;
					textStart.Visible = false;
					textStop.Visible = false;
					checkTrinity.Visible = false;
				}
			}
		}
		// ---------------------------------------------------------------------
		internal CubeColumn Column
		{
			get { return column; }
			set
			{
				column = value;
				if(column == null) return;
				// Self-assignment reruns the setter, loading the new column's stored highlight
				// into the controls; a null column leaves them as they are.
				Highlight = Highlight;
			}
		}
		// ---------------------------------------------------------------------
		internal class ProgressExample : Control
		{
			/// <summary>
			/// The colours are white until HighlightBar copies the picker values in.
			/// </summary>
			internal Color colorStart = Color.White;
			internal Color colorMedium = Color.White;
			internal Color colorStop = Color.White;
			internal bool isHorizontal = true;
			// ---------------------------------------------------------------------
			internal ProgressExample() : base()
			{
				// Mouse click handling is turned off, and the control paints itself opaquely in
				// WM_PAINT only.
				SetStyle(ControlStyles.StandardClick | ControlStyles.UserMouse | ControlStyles.StandardDoubleClick,false);
				SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint,true);
			}
			// ---------------------------------------------------------------------
			internal void DrawProgress(Graphics canvas)
			{
				if(isHorizontal)
				{
					// twoSegment is true when the middle colour is transparent. For Width 334 that
					// draws one 334-px gradient; otherwise sWidth is 167 and the second half
					// starts at x=167.
					bool twoSegment = colorMedium.A == 0;
					int sWidth = twoSegment ? Width : Width >> 1;
					Rectangle r = new Rectangle(0,0,sWidth,Height);
					Brush grad = new System.Drawing.Drawing2D.LinearGradientBrush(r,colorStart,twoSegment ? colorStop : colorMedium,System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
					canvas.FillRectangle(grad,r);
					grad.Dispose();
					if(!twoSegment)
					{
						r.Offset(sWidth,0);
						grad = new System.Drawing.Drawing2D.LinearGradientBrush(r,colorMedium,colorStop,System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
						canvas.FillRectangle(grad,r);
						grad.Dispose();
					}
				}
				else
				{
					// For Height 24, sHeight is 12: the top half fills y 0–11 and the bottom fill
					// starts at y 12. For Height 25, sHeight is 13.
					int sHeight = (Height + 1) >> 1;
					Rectangle r = new Rectangle(0,0,Width,sHeight);
					Brush grad = new System.Drawing.Drawing2D.LinearGradientBrush(r,colorStart,colorMedium,System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					canvas.FillRectangle(grad,r);
					grad.Dispose();
					// The second brush is built on a rectangle one pixel higher than the one it
					// fills, and then the rectangle is moved down one pixel.
					r.Offset(0,sHeight - 1);
					grad = new System.Drawing.Drawing2D.LinearGradientBrush(r,colorMedium,colorStop,System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					r.Offset(0,1);
					canvas.FillRectangle(grad,r);
					grad.Dispose();
				}
			}
			// ---------------------------------------------------------------------
			// ---------------------------------------------------------------------
			// ---------------------------------------------------------------------
			protected override void OnPaint(PaintEventArgs e)
			{
				DrawProgress(e.Graphics);
				// The border is drawn after the gradient, and Width-1/Height-1 keeps it inside the
				// client area.
				e.Graphics.DrawRectangle(Pens.Black,0,0,Width - 1,Height - 1);
			}
			// ---------------------------------------------------------------------
		}
		// ---------------------------------------------------------------------
	}
	// ---------------------------------------------------------------------
	// ---------------------------------------------------------------------
	// ---------------------------------------------------------------------
	internal class HighlightIcons : Control, ILocalizable
	{	// --------------------------------------
		/// <summary>
		/// Height of the dynamically added copy entry.
		/// </summary>
		internal const int MENU_ITEM_HEIGHT = 22;
		// --------------------------------------
		private MenualComboBox cmbClass = null;
		private MenualComboBox cmbIconCounter = null;
		/// <summary>
		/// Four line editors; RefreshLinesSettings decides which ones are refreshed and which are
		/// hidden.
		/// </summary>
		private HighlightLine[] lines = null;
		// --------------------------------------
		private int HighlightNumber;
		// --------------------------------------
		private CubeColumn column;
		// --------------------------------------
		internal HighlightColumn[] HighlightsExample = new HighlightColumn[]
			{
				new HighlightColumn(
					1,	// value
					new int[] {	6,	7,	8	},
					new double[] { 66.67, 33.33 }
				),
				new HighlightColumn(
					1,	// value
					new int[] {	1,	0,	5	},
					new double[] { 90.0,	10.0	}
				),
				new HighlightColumn(
					1,	// value
					new int[] {	11,	12, 13,	14	},
					new double[] { 75.0,	50.0,	25.0	}
				),
				new HighlightColumn(
					1,	// value
					new int[] {	1,	3,	5	},
					new double[] { 66.67,	33.33	}
				),
				new HighlightColumn(
					1,	// value
					new int[] {	1,	2,	4,	5	},
					new double[] { 75.0,	50.0,	25.0	}
				),
				new HighlightColumn(
					2,	// means
					new int[] {	1,	5	},
					null
				),
				new HighlightColumn(
					2,	// means
					new int[] {	1,	3,	5	},
					new double[] { 0.0, 16.66	}
				),
				new HighlightColumn(
					2,	// means
					new int[] {	1,	2, 4, 5 },
					new double[] { 0.0,	20.0,	20.0	}
				)
			};
		// ---------------------------------------------------------------------
		internal HighlightIcons(int highlightNumber)
		{
			HighlightNumber = highlightNumber;

			cmbClass = new MenualComboBox();
			ToolStripMenuItem mi;

			mi = cmbClass.Context.Items.Add(string.Empty) as ToolStripMenuItem;
			// int.MaxValue marks the clear entry; item_Click checks for it before the negative
			// preset keys.
			mi.Tag = int.MaxValue;
			mi = cmbClass.Context.Items.Add(string.Empty) as ToolStripMenuItem;
			// Tag -1 (~0) on the header applies preset 0. The children tag presets 0–4, whose
			// threshold arrays have one entry fewer than their int arrays.
			mi.Tag = -1;
			mi.DropDownItemClicked += new ToolStripItemClickedEventHandler(Context_ItemClicked);
			for(int i = 0;i < 5;i++)
				mi.DropDownItems.Add(String.Empty).Tag = ~i;
			mi = cmbClass.Context.Items.Add(string.Empty) as ToolStripMenuItem;
			// Tag -6 equals ~5, so this header applies preset 5, the first of presets 5–7 below
			// it.
			mi.Tag = -6;
			mi.DropDownItemClicked  += new ToolStripItemClickedEventHandler(Context_ItemClicked);
			for(int i = 5;i < 8;i++)
				mi.DropDownItems.Add(String.Empty).Tag = ~i;
			// The three fixed items are added first, so Context_Opening can treat index 3 as the
			// copy entry.
			cmbClass.Context.Opening += new System.ComponentModel.CancelEventHandler(Context_Opening);
			cmbClass.Context.ItemClicked += new ToolStripItemClickedEventHandler(Context_ItemClicked);
			cmbClass.SetBounds(4,8,334,20);
			Controls.Add(cmbClass);

			cmbIconCounter = new MenualComboBox();
			// The clicked item's position (0, 1 or 2) becomes the highlight's ClassNumber.
			cmbIconCounter.Context.ItemClicked += new ToolStripItemClickedEventHandler(IconItem_Click);
			cmbIconCounter.Context.Items.Add(string.Empty);
			cmbIconCounter.Context.Items.Add(string.Empty);
			cmbIconCounter.Context.Items.Add(string.Empty);
			cmbIconCounter.SetBounds(4,40,334,20);
			Controls.Add(cmbIconCounter);

			lines = new HighlightLine[4];
			for(int i = 0;i < lines.Length;i++)
			{
				HighlightLine hl = new HighlightLine(0);
				// Edits inside a line call back here so that line visibility is recomputed.
				hl.OnLineChange = new HighlightLine.OnLineChangeDelegate(RefreshLinesSettings);
				hl.SetBounds(0,70 + i * 28,500,27);
				hl.Visible = false;
				lines[i] = hl;
				Controls.Add(hl);
			}

			Localize();
		}
		// ---------------------------------------------------------------------
		#region ILocalizable Members
		public void Localize()
		{
			ToolStripMenuItem mi;
			mi = cmbClass.Context.Items[0] as ToolStripMenuItem;
			mi.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"SigNone");
			mi = cmbClass.Context.Items[1] as ToolStripMenuItem;
			mi.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"SigValue");
			for (int i = 0;i < 5;i ++)
				mi.DropDownItems[i].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"VHigh" + i);

			mi = cmbClass.Context.Items[2] as ToolStripMenuItem;
			mi.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"SigMeans");
			for (int i = 0;i < 3;i ++)
				mi.DropDownItems[i].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"AHigh" + i);

			cmbIconCounter.Context.Items[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Icon2");
			cmbIconCounter.Context.Items[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Icon3");
			cmbIconCounter.Context.Items[2].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"Icon4");
		}

		#endregion
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		private int ColumnCompare(CubeColumn a,CubeColumn b)
		{	// Columns comparator.
			return a.ToString().CompareTo(b.ToString());
		}
		// ---------------------------------------------------------------------
		private void Context_Opening(object sender,System.ComponentModel.CancelEventArgs e)
		{
			// Three fixed items precede the copy entry, which is rebuilt on each opening.
			if(cmbClass.Context.Items.Count > 3)
				cmbClass.Context.Items.RemoveAt(3);

			ColumnProps parent = Parent.Parent as ColumnProps;
			if(parent != null)
			{
				System.Collections.Generic.List<CubeColumn> list = new System.Collections.Generic.List<CubeColumn>();
				CubeDocument cd = parent.Document;
				for(int i = 0;i < cd.cubeColumn.Count;i++)
				{
					CubeColumn cs = cd.cubeColumn[i];
					// Same filter as the bar: other columns that have a highlight in slot
					// HighlightNumber.
					if(cs != column && cs.Highlights[HighlightNumber] != null)
					{
						list.Add(cs);
					}
				}
				if(list.Count > 0)
				{
					list.Sort(new Comparison<CubeColumn>(ColumnCompare));
					ToolStripMenuItem copyTo = new ToolStripMenuItem(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(),"SigCopy"));
					copyTo.AutoSize = false;
					copyTo.Size = new Size(cmbClass.Width - 1,MENU_ITEM_HEIGHT);
					copyTo.DropDownItemClicked += new ToolStripItemClickedEventHandler(Context_ItemClicked);
					cmbClass.Context.Items.Add(copyTo);
					foreach(CubeColumn cs in list)
					{
						ToolStripMenuItem ci = new ToolStripMenuItem(cs.ToString());
						// The Tag holds ColumnIndex, which item_Click uses as a non-negative copy
						// key.
						ci.Tag = cs.ColumnIndex;
						copyTo.DropDownItems.Add(ci);
					}
				}
			}
		}
		// ---------------------------------------------------------------------
		private void IconItem_Click(object sender,ToolStripItemClickedEventArgs e)
		{
			// This hides cmbClass's menu; the icon counter's own menu is not touched here.
			cmbClass.Context.Hide();
			// Items are named Icon2, Icon3 and Icon4, so index 0 stands for the first of them.
			Highlight.ClassNumber = cmbIconCounter.Context.Items.IndexOf(e.ClickedItem);
			// Self-assignment reruns the setter so the combos and lines reflect the new
			// ClassNumber.
			Highlight = Highlight;
			Refresh();
		}
		// ---------------------------------------------------------------------
		private void Context_ItemClicked(object sender,ToolStripItemClickedEventArgs e)
		{
			item_Click(e.ClickedItem,e);
		}
		// --------------------------------------
		private void item_Click(object sender,EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			// Items without a Tag are ignored entirely, including any repaint.
			if(item != null && item.Tag != null)
			{
				int key = (int)item.Tag;
				if(key == int.MaxValue)
				{
					Highlight = null;
				}
				else
				{
					HighlightColumn hc = Highlight;
					if(hc == null) hc = new HighlightColumn();
					if(key < 0)
					{
						// Decodes the preset: -1 gives 0, -6 gives 5, -8 gives 7.
						HighlightsExample[~key].CopyTo(hc);	// example :)
					}
					else
					{	// copy Highlighter from other column :)
						ColumnProps parent = Parent.Parent as ColumnProps;
						if(parent != null)
						{
							// key is the ColumnIndex stored in Context_Opening and is used
							// directly as a list index.
							CubeColumn cs = parent.Document.cubeColumn[key];
							if(cs != null && cs.Highlights[HighlightNumber] != null)
								cs.Highlights[HighlightNumber].CopyTo(hc);
						}
					}
					// Assigned even when the copy source was missing, so a fresh empty
					// HighlightColumn can be stored.
					Highlight = hc;
				}
				// Tabs refresh whether the highlight was set or cleared.
				HighlightProps hp = Parent as HighlightProps;
				if(hp != null)
					hp.RefreshTabs();
				cmbClass.Context.Hide();
				Refresh();
			}
		}
		// ---------------------------------------------------------------------
		private void RefreshLinesSettings()
		{
			if(Highlight == null) return;
			int count = Highlight.ClassNumber + 1;
			for(int i = 0;i < lines.Length;i++)
			{
				if(i <= count)
				{
					lines[i].RefreshView();
				}
				else
				{
					lines[i].Visible = false;
				}
			}
		}
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		// ---------------------------------------------------------------------
		private HighlightColumn Highlight
		{
			// Unlike the bar, this class reads the slot chosen by HighlightNumber.
			get { return column.Highlights[HighlightNumber]; }
			set
			{
				// Stored before the controls are updated, so callbacks from the lines see the new
				// object.
				column.Highlights[HighlightNumber] = value;
				if(value != null)
				{
					cmbClass.SelectedIndex = value.ClassScheme;

					// Selecting by ClassNumber shows the icon-count label matching the highlight.
					cmbIconCounter.SelectedIndex = value.ClassNumber;
					if(!cmbIconCounter.Visible)
						cmbIconCounter.Visible = true;
					for(int i = 0;i < lines.Length;i ++)
					{
						// Every line is bound with its index before RefreshLinesSettings decides
						// which lines to refresh.
						lines[i].SetHighlite(value,i);
					}
					RefreshLinesSettings();
				}
				else
				{
					cmbClass.SelectedIndex = 0;
					// Without a highlight the icon count and all line editors are hidden.
					cmbIconCounter.Visible = false;
					for(int i = 0;i < lines.Length;i++)
						lines[i].Visible = false;
				}
			}
		}
		// ---------------------------------------------------------------------
		internal CubeColumn Column
		{
			set
			{
				column = value;
				if(column == null) return;
				// This setter has no getter; self-assignment loads the column's stored highlight
				// into the editors, and a null column is skipped.
				Highlight = Highlight;
			}
		}
	}
}

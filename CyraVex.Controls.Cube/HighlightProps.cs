/*
 * Hosts the highlight editor for one CubeColumn. A tab strip on the left switches among two
 * HighlightIcons panels and a HighlightBar. Assigning Column hands that column to every panel and
 * refreshes the tabs, whose Tag marks whether the column has a highlight at that tab's index.
 * Clicking a tab's check box toggles that highlight between null and a template copy, then
 * re-assigns Column so the panels update.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyraVex.Resources;

namespace CyraVex.Controls.Cube
	{
	internal class HighlightProps: Control, ILocalizable
		{
		/// <summary>
		/// The order matters: the icon number kept in each HighlightColumn flag, and saved with it,
		/// indexes this list.
		/// </summary>
		internal static List<Image> HighliteImageList;

		private CubeColumn cubeColumn;
		private GraphicalTab modeTab;
		private HighlightIcons highlightIcons;
		private HighlightIcons highlightIconsSec;
		private HighlightBar highlightBar;

		private const int PREDEFINED_CLASS = 100;
		private const int MAIN_TAB_WIDTH = 80;
		private const int TREE_WIDTH = 258;
		private const int CONTHOL_HEIGHT = 246;

		private const string TAB_ICONS = "I";
		private const string TAB_COLOR = "C";
		private const string TAB_PROGRESS = "P";

		static HighlightProps()
			{
			Assembly asm = Assembly.GetExecutingAssembly();
			HighliteImageList = new List<Image>();
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "empty.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "up_green.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "up_yellow.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "equal_yellow.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "down_yellow.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "down_red.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "green.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "yellow.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "red.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "blue.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "black.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "ch4.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "ch3.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "ch2.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "ch1.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "a1.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "a2.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "a3.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "b1.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "b2.png"));
			HighliteImageList.Add(Graphic.GetLocalImage(asm, "b3.png"));
			}

		public HighlightProps()
			{
			SuspendLayout();
			// The panels share the area right of the tab strip and start hidden.
			highlightIcons = new HighlightIcons(0);
			highlightIcons.SetBounds(88, 0, 700, 200);
			highlightIcons.Visible = false;
			Controls.Add(highlightIcons);

			highlightIconsSec = new HighlightIcons(1);
			highlightIconsSec.SetBounds(88, 0, 700, 200);
			highlightIconsSec.Visible = false;
			Controls.Add(highlightIconsSec);

			highlightBar = new HighlightBar(2);
			highlightBar.SetBounds(MAIN_TAB_WIDTH, 0, 700, 200);
			highlightBar.Visible = false;
			Controls.Add(highlightBar);

			modeTab = new GraphicalTab();
			modeTab.OnCheckBoxClick += new GraphicalTab.CheckBoxClickDelegate(OnCheckbox_Click);
			modeTab.SmallImageSize = 32;
			modeTab.LargeImageSize = 52;
			modeTab.Offset = 1;
			// Tab order must match the slot order of cubeColumn.Highlights, because
			// OnCheckbox_Click and RefreshTabs use the tab number as the index there.
			DalnoVo.Controls.TabPageItem tb = new DalnoVo.Controls.TabPageItem(string.Empty, TAB_ICONS, highlightIcons);
			tb.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "syg1.png");
			modeTab.Tabs.Add(tb);
			tb = new DalnoVo.Controls.TabPageItem(string.Empty, TAB_COLOR, highlightIconsSec);
			tb.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "syg2.png");
			modeTab.Tabs.Add(tb);
			tb = new DalnoVo.Controls.TabPageItem(string.Empty, TAB_PROGRESS, highlightBar);
			tb.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "bars.png");
			modeTab.Tabs.Add(tb);
			Controls.Add(modeTab);
			modeTab.Visible = true;
			modeTab.ActiveTab = modeTab.Tabs[0];
			Localize();
			ResumeLayout();
			}

		protected override void Dispose(bool disposing)
			{
			if(disposing)
				{
				// Clearing Column first passes null to every panel, before the references are
				// dropped.
				Column = null;
				// Removing a new delegate instance works because delegates compare equal by target
				// and method.
				modeTab.OnCheckBoxClick -= new GraphicalTab.CheckBoxClickDelegate(OnCheckbox_Click);
				modeTab = null;
				highlightIcons = null;
				highlightIconsSec = null;
				highlightBar = null;
				}
			base.Dispose(disposing);
			}

		private void OnCheckbox_Click(object sender, int tabNumber)
			{
			if(sender is GraphicalTab)
				{
				// If a highlight exists it is removed by storing null. Otherwise a new
				// HighlightColumn copies a template: highlightIcons example 0 for tab 0,
				// highlightIcons example 5 for tab 1, highlightBar example 0 for tab 2.
				HighlightColumn highLiter = cubeColumn.Highlights[tabNumber];
				if(highLiter != null)
					{
					highLiter = null;
					}
				else
					{
					highLiter = new HighlightColumn();
					switch(tabNumber)
						{
						case 0:
							highlightIcons.HighlightsExample[0].CopyTo(highLiter);
							break;

						case 1:
							highlightIcons.HighlightsExample[5].CopyTo(highLiter);
							break;

						case 2:
							highlightBar.HighlightsExample[0].CopyTo(highLiter);
							break;
						}
					}
				// Re-assigning Column pushes the change to all panels and refreshes the tab check
				// marks.
				cubeColumn.Highlights[tabNumber] = highLiter;
				Column = cubeColumn;
				}
			}

		public void Localize()
			{
			modeTab.Tabs[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SigIcon1");
			modeTab.Tabs[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SigIcon2");
			modeTab.Tabs[2].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "SigBar");
			}
			
		internal void RefreshTabs()
			{
			for(int k = 0; k < modeTab.Tabs.Count; k++)
				{
				// Tag is true where a highlight exists; Highlights needs an entry for every tab.
				modeTab.Tabs[k].Tag = cubeColumn.Highlights[k] != null;
				}
			modeTab.Refresh();
			}

		internal CubeColumn Column
			{
			get { return cubeColumn; }
			set
				{
				cubeColumn = value;
				highlightIcons.Column = cubeColumn;
				highlightIconsSec.Column = cubeColumn;
				highlightBar.Column = cubeColumn;

				// A null column still reaches the panels but skips the tab refresh, which would
				// dereference it.
				if(cubeColumn != null)
					RefreshTabs();
				}
			}

		protected override void OnResize(EventArgs e)
			{
			// Keeps the tab strip at a fixed width and the full height.
			modeTab.SetBounds(0, 0, MAIN_TAB_WIDTH, Height);
			}
		}
	}

/*
 * Shows two stacked tab strips, a category strip above a document strip, and filters the document
 * tabs by category. Each document tab's Tag holds the integer index of its category, and each
 * category tab has that same index as its Tag and as its position in the strip. Reorganize assigns
 * these indices from the Category of each page's space or dimension, and it must run before any
 * category selection, since the handlers cast Tag to int. Picking a category hides the document
 * tabs with another Tag, and the ActiveTab setter keeps both strips in step. When no document has
 * a category, the category strip is hidden and the control shrinks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DalnoVo.Controls;
using CyraVex.Resources;
using System.Reflection;
using System.Drawing;

namespace CyraVex.Designer.ExternalDataSpace
{
    class CategoryTabControl : Control, ILocalizable
    {
        /// <summary>
        /// Upper strip, with one tab per distinct category; each tab's Tag equals its position in
        /// the strip.
        /// </summary>
        private TabPageControl categoryTab;
        /// <summary>
        /// Lower strip holding the document tabs; Tabs and GetTabIndex expose it directly.
        /// </summary>
        private TabPageControl documentTab;
        /// <summary>
        /// Localized label shown on the tab that gathers the documents without a category.
        /// </summary>
        private String emptyCategory;

        internal CategoryTabControl()
        {
            this.Dock = DockStyle.Top;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

            this.categoryTab = new TabPageControl();
            this.categoryTab.TryPreserveTabOrder = true;
            this.categoryTab.DoubleBuffer = false;
            this.categoryTab.EnforceClosingPage = false;
            this.categoryTab.RotateTab = false;
            this.categoryTab.ShowCloseButton = false;
            this.categoryTab.ShowCloseButtonOnPages = true;
            this.categoryTab.ShowNavigateButton = true;
            this.categoryTab.SwapTabsUsingMouse = false;
            this.categoryTab.TabHeight = 20;
            this.categoryTab.TabVerticalGap = 20;

            this.categoryTab.BackColor = Color.FromArgb(253, 253, 253);
            this.categoryTab.ShadowColor = Color.FromArgb(253, 253, 253);
            this.categoryTab.ActiveColor = Color.FromArgb(0, 180, 164);
            this.categoryTab.SetBounds(0, 0, 100, 20);
            // Selecting a category filters the document strip; Dispose detaches this handler.
            this.categoryTab.OnSelectedTab += new TabPageControl.SelectionTabDelegate(categoryTab_OnSelectedTab);
            
            this.documentTab = new TabPageControl();
            this.documentTab.TryPreserveTabOrder = true;
            this.documentTab.DoubleBuffer = false;
            this.documentTab.EnforceClosingPage = false;
            this.documentTab.RotateTab = false;
            this.documentTab.ShowCloseButton = false;
            this.documentTab.ShowCloseButtonOnPages = true;
            this.documentTab.ShowNavigateButton = true;
            this.documentTab.SwapTabsUsingMouse = true;
            this.documentTab.TabHeight = 24;
            this.documentTab.TabVerticalGap = 8;
            this.documentTab.SetBounds(0, 22, 100, this.documentTab.TabHeight);

            this.documentTab.BackColor = Color.WhiteSmoke;
            this.documentTab.ShadowColor = Color.WhiteSmoke;

            this.Controls.Add(this.categoryTab);
            this.Controls.Add(this.documentTab);
            // Localize runs at the end of the constructor, so emptyCategory is set before any
            // later Reorganize builds the tab labels.
            this.Localize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.categoryTab.OnSelectedTab -= new TabPageControl.SelectionTabDelegate(categoryTab_OnSelectedTab);
            }
            base.Dispose(disposing);
        }

        public void Localize()
        {
            this.emptyCategory = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "emptyCategory");
        }

        void categoryTab_OnSelectedTab(TabPageItem tab)
        {
            int idTab = (int)tab.Tag;
            TabPageItem firstFindTab = null;
            foreach (TabPageItem page in this.documentTab.Tabs)
            {
                // The assignment inside the condition both hides each tab outside the chosen
                // category and tests whether the tab stayed visible. Among the visible tabs the
                // first one is chosen, unless the currently active document is among them, in
                // which case it stays active. If no tab matches, the document strip is left with
                // no active tab.
                if (!(page.Hidden = idTab != (int)page.Tag))
                {
                    if(firstFindTab == null)
                        firstFindTab = page;
                    if (page == this.documentTab.ActiveTab)
                        firstFindTab = page;
                }
            }
            this.documentTab.ActiveTab = firstFindTab;
            this.documentTab.Refresh();
        }

        /// <summary>
        /// Paints nothing for this control itself; the visible content comes from the two child
        /// strips.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Only the width follows this control, so the Y positions and heights set in the
            // constructor and in Reorganize are kept. The null checks are there because layout may
            // be requested while the constructor is still running.
            if (this.categoryTab != null)
                this.categoryTab.SetBounds(0, 0, this.Width, 0, BoundsSpecified.Width);
            if (this.documentTab != null)
                this.documentTab.SetBounds(0, 0, this.Width, 0, BoundsSpecified.Width);
        }


        internal TabPageControl CategoryTab
        {
            get { return this.categoryTab; }
        }

        internal TabPageControl DocumentTab
        {
            get { return this.documentTab; }
        }

        internal TabPageItem ActiveTab
        {
            get { return this.documentTab.ActiveTab; }
            set 
            {
                if (value != null)
                {
                    // Hides every document outside value's category, then selects value and the
                    // category tab at index Tag. This relies on each category tab sitting at the
                    // position equal to its Tag, as Reorganize arranges.
                    int idTab = (int)value.Tag;
                    foreach (TabPageItem page in this.documentTab.Tabs)
                    {
                        page.Hidden = idTab != (int)page.Tag;
                    }
                    this.documentTab.ActiveTab = value;
                    this.categoryTab.ActiveTab = this.categoryTab.Tabs[idTab];
                }
                else
                    this.documentTab.ActiveTab = null;
            }
        }

        internal List<TabPageItem> Tabs
        {
            get { return this.documentTab.Tabs; }
        }

        internal int GetTabIndex(TabPageItem page)
        {
            return this.documentTab.GetTabIndex(page);
        }

        internal void Reorganize(TabPageItem activeTab)
        {
            // someCategory records whether any page has a non-empty category; tabby maps each
            // category name to an index, in order of first appearance.
            Boolean someCategory = false;
            Dictionary<String, Int32> tabby = new Dictionary<string, int>();
            for (int i = 0; i < this.documentTab.Tabs.Count; i++)
            {
                String category;
                TabPageItem item = this.documentTab.Tabs[i];
                ExternalDataSpaceControl page1 = item.Page as ExternalDataSpaceControl;
                if (page1 != null)
                {
                    category = page1.Space.Category;

                    // Empty categories are keyed as "\r", a character below space, so the labeling
                    // loop can tell them apart from real names.
                    if (String.IsNullOrEmpty(category))
                        category = "\r";
                    else
                        someCategory = true;
                }
                else
                {
                    // Any page that is not an ExternalDataSpaceControl is treated as an
                    // ExternalDimensionControl.
                    category = (item.Page as ExternalDimensionControl).Dimension.Category;
                    if (String.IsNullOrEmpty(category))
                        category = "\r";
                    else
                        someCategory = true;
                }

                Int32 index;
                // Example: pages with the categories "A", "", "A", "B" give tabby {"A":0, "\r":1,
                // "B":2} and document Tags 0, 1, 0, 2.
                if (!tabby.TryGetValue(category, out index))
                    tabby.Add(category, index = tabby.Count);
                item.Tag = index;
            }

            // With no named category, every document collapses into the single empty-category tab
            // at index 0.
            if (!someCategory)
            {
                tabby.Clear();
                tabby.Add("\r", 0);
                foreach (TabPageItem item in this.documentTab.Tabs)
                    item.Tag = 0;
            }

            // Existing category tabs are reused: extra ones are removed from the end, missing ones
            // are appended empty, and all of them are relabeled below.
            while (this.categoryTab.Tabs.Count > tabby.Count)
                this.categoryTab.Tabs.RemoveAt(this.categoryTab.Tabs.Count - 1);

            while (this.categoryTab.Tabs.Count < tabby.Count)
                this.categoryTab.Tabs.Add(new TabPageItem(String.Empty));

            // Each tab is addressed by pair.Value, so the result does not depend on the order in
            // which the dictionary is enumerated.
            foreach (KeyValuePair<String, Int32> pair in tabby)
            {
                TabPageItem tab = this.categoryTab.Tabs[pair.Value];
                tab.Tag = pair.Value;
                // The empty category gets an empty ID and the localized emptyCategory text; a real
                // category uses its name for both.
                tab.ID = pair.Key[0] >= ' ' ? pair.Key : String.Empty;
                tab.Text = pair.Key[0] >= ' ' ? pair.Key : this.emptyCategory;
            }

            // The strip visibility, the document strip position and the control height change only
            // when the category state flips; otherwise both blocks do nothing.
            if(someCategory && !this.categoryTab.Visible)
            {    
                this.categoryTab.Visible = true;
                this.documentTab.SetBounds(0, 22, 0, 0, BoundsSpecified.Y);        
                this.Height = 47;
            }

            if (!someCategory && this.categoryTab.Visible)
            {
                this.categoryTab.Visible = false;
                this.documentTab.SetBounds(0, 0, 0, 0, BoundsSpecified.Y);
                this.Height = 25;
            }

            // Goes through the ActiveTab setter so that the visible documents and the category
            // selection match the new Tags; a null activeTab only clears the document selection.
            this.ActiveTab = activeTab;
            this.categoryTab.Refresh();
            this.documentTab.Refresh();
        }

    }
}

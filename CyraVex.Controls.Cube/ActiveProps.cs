/*
 * Edits how one cube column is analysed: by ranking, ranges, mean or Pareto, with one panel and
 * tab per analysis on a GraphicalTab that the constructor builds. The Document setter fills the
 * measure list, and the Column setter picks the tab that matches the column's analysis. Selecting
 * a tab runs an Init method, which writes defaults into the column's ActiveData and ActiveValue
 * arrays when its analysis differs, and then a Set method, which copies those arrays into the
 * controls. Apply_Click reads the active tab's controls back through the matching Apply method,
 * stores the chosen measure and raises OnApply. The column's arrays are the only stored state, and
 * the controls just mirror them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoVo.Controls;
using CyraVex.Resources;
using System.Reflection;
using CyraVex.DataEngine;

namespace CyraVex.Controls.Cube
{
    internal class ActiveProps : UserControl, ILocalizable
    {
        /// <summary>
        /// The index of the checked button is what ApplyMedian stores in ActiveData[0], and
        /// SetMedian uses that stored value as an index back into this array.
        /// </summary>
        RadioButton[] radioMean = new RadioButton[4];
        /// <summary>
        /// The five bounds enclose four ranges: range i runs from txtRange[i] to txtRange[i + 1],
        /// which is why this array is one longer than chxRange.
        /// </summary>
        TextBox[] txtRange = new TextBox[5];
        /// <summary>
        /// Description box i belongs to range i and is stored in ActiveDescription[i].
        /// </summary>
        TextBox[] textDescription = new TextBox[4];
        /// <summary>
        /// Each arrow's Tag holds its own index, which chxRange_OnCheckedChanged casts back to int
        /// to find the neighbouring boxes.
        /// </summary>
        ArrowRange[] chxRange = new ArrowRange[4];
        /// <summary>
        /// The four lblS labels sit in panelRange at y 29, 74, 119 and 164, 45 pixels apart like
        /// the bound boxes, each between two neighbouring boxes.
        /// </summary>
        private Label lblS4;
        private Label lblS3;
        private Label lblS2;
        private Label lblS1;
        private CheckBox chxRankPercentage;
        private TextBox txtRank;
        private ComboBox cmbTopBottom;
        private TextBox txtFirstPareto;
        /// <summary>
        /// Five colours bound four ranges: range i fades from colorRange[i] to colorRange[i + 1],
        /// so this array must stay one longer than chxRange.
        /// </summary>
        Color[] colorRange = { Color.Red, Color.Orange, Color.Gold, Color.YellowGreen, Color.ForestGreen };
        private ComboBox cmbMeasure;
        private Label lblActiveColumn;
        /// <summary>
        /// The column being edited. Every Init, Set and Apply method checks it for null first, and
        /// does nothing while no column is set.
        /// </summary>
        CubeColumn column;
        /// <summary>
        /// Created in the constructor and not in InitializeComponent. Its tab IDs are the TAB_
        /// constants.
        /// </summary>
        GraphicalTab mainTab;

		internal ActiveProps()
        {
            // This must run first, because the tabs below take the panels that it creates.
            InitializeComponent();
            mainTab = new GraphicalTab();
            mainTab.Offset = 1;
            mainTab.OnSelectedTab += new TabPageControl.SelectionTabDelegate(mainTab_OnSelectedTab);
            // The tab strip fills the left 80 pixels at full height, and every panel from
            // InitializeComponent starts at x 81 or more, to its right.
            mainTab.SetBounds(0, 0, 80, Height);
			// Captions start empty and are filled in by Localize. The ID is what
			// mainTab_OnSelectedTab and Apply_Click switch on, and the order of adding fixes the
			// indices 0 to 3 used by Localize and the Column setter.
			TabPageItem tab = new TabPageItem(string.Empty, TAB_RANK, panelRank);
			tab.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "ranking.png");
			mainTab.Tabs.Add(tab);
			tab = new TabPageItem(string.Empty, TAB_RANGE, panelRange);
			tab.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "przedzial.png");
			mainTab.Tabs.Add(tab);
			tab = new TabPageItem(string.Empty, TAB_MEAN, panelMean);
			tab.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "srednia.png");
            mainTab.Tabs.Add(tab);
			tab = new TabPageItem(string.Empty, TAB_PARETO, panelPareto);
			tab.Image = Graphic.GetLocalImage(Assembly.GetExecutingAssembly(), "pareto.png");
            mainTab.Tabs.Add(tab);
            Controls.Add(mainTab);
            for (int i = 0; i < chxRange.Length; i++)
            {
                chxRange[i] = new ArrowRange();
                // The Tag must be a boxed int, because the handler unboxes it with an int cast.
                chxRange[i].Tag = i;
                chxRange[i].OnCheckedChanged += new ArrowRange.CheckedChangeDelegate(chxRange_OnCheckedChanged);
                chxRange[i].StartColor = colorRange[i];
                chxRange[i].StopColor = colorRange[i + 1];
                // Arrow i starts at y 14 + 45 i, between bound box i at 3 + 45 i and bound box i +
                // 1 at 48 + 45 i.
                chxRange[i].SetBounds(117, 14 + 45 * i, 18, 47);
                panelRange.Controls.Add(chxRange[i]);
            }
            for (int i = 0; i < radioMean.Length; i++)
            {
                radioMean[i] = new RadioButton();
                radioMean[i].AutoSize = true;
                // Setting Parent adds the button to panelMean. Buttons that share a container
                // uncheck one another, so at most one of the four is checked.
                radioMean[i].Parent = panelMean;
                // Buttons are 32 pixels apart, and AutoSize replaces the zero width.
                radioMean[i].SetBounds(0, i * 32, 0, 20);
            }
            for (int i = 0; i < txtRange.Length; i++)
            {
                txtRange[i] = new TextBox();
                txtRange[i].SetBounds(10, 3 + i * 45, 100, 20);
                txtRange[i].TextAlign = HorizontalAlignment.Right;
                panelRange.Controls.Add(txtRange[i]);
            }
            for (int i = 0; i < textDescription.Length; i++)
            {
                textDescription[i] = new TextBox();
                textDescription[i].SetBounds(140, 23 + i * 46, 220, 20);
                panelRange.Controls.Add(textDescription[i]);
            }
            // Called last because it writes captions to radioMean and to the four tabs, all of
            // which must exist by now.
            Localize();
        }
        protected override void Dispose(bool disposing)
        {
            // This unhooks the handler that the constructor attached.
            mainTab.OnSelectedTab -= new TabPageControl.SelectionTabDelegate(mainTab_OnSelectedTab);
            base.Dispose(disposing);
        }
        /// <summary>
        /// Every caption is replaced in place, so this can run again after a language change. Items
        /// of cmbRankType and cmbTopBottom are overwritten by index, which keeps the selection, but
        /// those lists must already hold three and two entries.
        /// </summary>
        public void Localize()
        {
            lblRankType.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "lblRank");
            cmbRankType.Items[0] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Rank1");
            cmbRankType.Items[1] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Rank2");
            cmbRankType.Items[2] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Rank3");
            lblRankSet.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "lblRankSort");
            cmbTopBottom.Items[0] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Rank4");
            cmbTopBottom.Items[1] = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "Rank5");
            chxRankPercentage.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "RankPercentage");
			mainTab.Tabs[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), TAB_RANK);
			mainTab.Tabs[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), TAB_RANGE);
			mainTab.Tabs[2].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), TAB_MEAN);
			mainTab.Tabs[3].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), TAB_PARETO);
			radioMean[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.ArithMean");
			radioMean[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.GeoMean");
			radioMean[2].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.HarmMean");
			radioMean[3].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.MedianMean");
            lblActiveColumn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.ClassUs");
            lblFirstPareto.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Par1");
            chxSecondTreshold.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Par2");
            lblPopulationStep.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Par3");
            chxAdvancePareto.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "icd.Par4");
		}

        /// <summary>
        /// The setter only writes; value is used without a null check.
        /// </summary>
        internal CubeDocument Document
		{
			set
			{
                // Clearing also drops the previous selection, so the Column setter has to select
                // the measure again.
                cmbMeasure.Items.Clear();
                cmbMeasure.Sorted = false;
                var items = cmbMeasure.Items;
				// Only INTEGER and REAL columns can be measures. Sorting is turned off while
				// adding and turned back on afterwards, so the list is sorted once.
				foreach (CubeColumn col in value.cubeColumn)
				{
					ColumnBase.ColumnType type = col.Column.DataType;
					if (type == ColumnBase.ColumnType.type_Int32 || type == ColumnBase.ColumnType.type_Double)
                        items.Add(col);
				}
                cmbMeasure.Sorted = true;
			}
		}
        /// <summary>
        /// A column whose status is neither Active nor Deactive keeps the current tab and controls
        /// unchanged, and only its measure is looked up.
        /// </summary>
        internal CubeColumn Column
		{
			set
			{
                column = value;
				// A null column also clears the measure list. Only the Document setter refills it,
				// so it must run again before another column can pick a measure.
				if (column == null)
                {
                    cmbMeasure.Items.Clear();
					return;
                }
				if (column.Status == CubeColumn.CubeColumnStatusEnum.Active || column.Status == CubeColumn.CubeColumnStatusEnum.Deactive)
				{
					TabPageItem tab = null;
					// Masking with AnalysisMedian keeps only the analysis-kind bits of Analysis. A
					// value that matches no case leaves tab null, and no tab is then selected.
					switch (column.Analysis & CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian)
					{
						case CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank:
                            // These indices follow the order in which the constructor added the
                            // tabs.
                            tab = mainTab.Tabs[0];
							break;
						case CubeColumn.ActiveColumnAnalysisEnum.AnalysisRange:
                            tab = mainTab.Tabs[1];
							break;
						case CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian:
                            tab = mainTab.Tabs[2];
							break;
						case CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto:
                            tab = mainTab.Tabs[3];
							break;
					}
                    // Setting ActiveTab to the tab already shown may raise no selection event, so
                    // the handler is called directly to load the column's settings into the
                    // controls.
                    if (tab != mainTab.ActiveTab)
                    {
                        mainTab.ActiveTab = tab;
                    }
                    else
                    {
                        mainTab_OnSelectedTab(tab);
                    }
				}
                // The measure is matched by ColumnIndex against AnalyseIndex. If no entry matches,
                // the previous selection stays, and the next apply writes that measure back.
                foreach (object obj in cmbMeasure.Items)
                {
                    if (((CubeColumn)obj).ColumnIndex == column.AnalyseIndex)
                    {
                        cmbMeasure.SelectedItem = obj;
                        break;
                    }
                }
			}
		}

        #region Analyse
        
        #region PARETO

        void InitPareto()
		{
			// Reselecting the tab of the analysis already in use keeps the stored settings. Only a
			// switch from another analysis overwrites them with defaults.
			if (column != null && column.Analysis != CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto)
			{
                column.Analysis = CubeColumn.ActiveColumnAnalysisEnum.AnalysisPareto;
                // Data slots for Pareto: [0] is the first threshold in percent, [1] is the second
                // threshold (equal to [0] when there is none), [2] is 1 when the population step
                // is used, and [3] is the step.
                int[] data = column.ActiveData;
                // For example, these defaults show as 80 and 95 with the second-threshold box
                // checked, and a step of 10 with the advanced option on.
                data[0] = 80;
                data[1] = 95;
                data[2] = 1;
                data[3] = 10;
			}
		}
        void SetPareto()
        {
            if (column != null)
            {
                int[] data = column.ActiveData;
                txtFirstPareto.Text = data[0].ToString();
                txtAdditionalPareto.Text = data[1].ToString();
                // A second threshold counts as present only when it differs from the first, so
                // equal values show the box unchecked.
                chxSecondTreshold.Checked = (data[0] != data[1]);
                chxAdvancePareto.Checked = (data[2] == 1);
                // This is set here because the checkbox handlers are wired to Click, and setting
                // Checked from code does not raise Click.
                txtAdditionalPareto.Enabled = chxSecondTreshold.Checked;
                // The step is shown even when the advanced option is off, so it is kept for when
                // the option is turned back on.
                txtPopulationPareto.Text = data[3].ToString();
            }
        }
        void ApplyPareto()
        {
            if (column != null)
            {
                double first;
                if (!double.TryParse(txtFirstPareto.Text, out first))
                {
                    // Text that does not parse falls back to the same 80 that InitPareto uses.
                    first = 80;
                }
                // The first threshold is kept strictly between 0 and 100. For example, 0 becomes 1
                // and 150 becomes 99, and fractions are truncated when stored.
                if (first <= 0)
                {
                    first = 1;
                }
                if (first >= 100)
                {
                    first = 99;
                }
                double second;
                int[] data = column.ActiveData;
                data[0] = (int)first;
                if (chxSecondTreshold.Checked && double.TryParse(txtAdditionalPareto.Text, out second))
                {
                    // The second threshold is kept at or above the first and below 100. For
                    // example, with a first of 80, an entry of 70 becomes 80.
                    if (second <= first)
                    {
                        second = first;
                    }
                    if (second >= 100)
                    {
                        second = 99;
                    }
                    // first is reused here for the second threshold. When the box is unchecked or
                    // the text does not parse, data[1] equals data[0], which SetPareto reads as no
                    // second threshold.
                    first = second;
                }
                data[1] = (int)first;
                data[2] = chxAdvancePareto.Checked ? 1 : 0;
                // first is reused again for the population step. The step is stored only when the
                // advanced option is on, so otherwise the old data[3] is kept.
                if (!double.TryParse(txtPopulationPareto.Text, out first))
                {
                    // The fallback is 5, not InitPareto's 10. For example, text that does not
                    // parse stores 5 and an entry of -3 stores 1, but only while the advanced box
                    // is checked.
                    first = 5;
                }
                if (first <= 0)
                {
                    first = 1;
                }
                if (chxAdvancePareto.Checked)
                {
                    data[3] = (int)first;
                }
            }
        }

        #endregion

        #region Rank

        void InitRank()
		{
			if (column != null && column.Analysis != CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank)
			{
				column.Analysis = CubeColumn.ActiveColumnAnalysisEnum.AnalysisRank;
				// Data slots for ranking: [0] is the top/bottom index, [1] is the count, [2] is 1
				// for a percentage, and [3] is the rank-type index.
				int[] data = column.ActiveData;
                // Index 0 is the first cmbTopBottom entry and the first cmbRankType entry, with a
                // count of 10 and no percentage.
                data[0] = 0;
                data[1] = 10;
                data[2] = 0;
                data[3] = 0;
			}
		}
        void SetRank()
        {
            if (column != null)
            {
                int[] data = column.ActiveData;
                // These indices go straight into SelectedIndex, so they must lie within the combo
                // lists (0 to 1 for cmbTopBottom, 0 to 2 for cmbRankType).
                cmbTopBottom.SelectedIndex = data[0];
                txtRank.Text = data[1].ToString();
                chxRankPercentage.Checked = (data[2] == 1);
                cmbRankType.SelectedIndex = data[3];
            }
        }
        void ApplyRank()
        {
            if (column != null)
            {
                int[] data = column.ActiveData;
                // SelectedIndex is -1 when nothing is selected. That value is stored, and SetRank
                // writes it back as no selection.
                data[0] = cmbTopBottom.SelectedIndex;
                int value;
                // Text that does not parse falls back to 10. A count of zero or a negative count
                // is stored unchanged.
                if (!int.TryParse(txtRank.Text, out value))
                {
                    value = 10;
                }
                data[1] = value;
                data[2] = chxRankPercentage.Checked ? 1 : 0;
                data[3] = cmbRankType.SelectedIndex;
            }
        }

        #endregion

        #region Range

        void InitRange()
		{
			if (column != null && column.Analysis != CubeColumn.ActiveColumnAnalysisEnum.AnalysisRange)
			{
				column.Analysis = CubeColumn.ActiveColumnAnalysisEnum.AnalysisRange;
				// The defaults enable only the first range (bit 1). The outer bounds use MinValue
				// and MaxValue as open ends, and SetRange shows these as the infinum texts.
				column.ActiveData[0] = 1;
                // The five values line up with the five txtRange boxes, so range i holds value[i]
                // to value[i + 1]. The defaults give the ranges below 0, 0 to 100, 100 to 1000 and
                // above 1000.
                double[] value = column.ActiveValue;
                value[0] = double.MinValue;
                value[1] = 0;
                value[2] = 100;
                value[3] = 1000;
				value[4] = double.MaxValue;
			}
		}
        void SetRange()
        {
            if (column != null)
            {
                int state = column.ActiveData[0];
                // These are the same bits that ApplyRange packs. For example, a state of 5 checks
                // arrows 0 and 2.
                chxRange[0].Checked = (state & 1) > 0;
                chxRange[1].Checked = (state & 2) > 0;
                chxRange[2].Checked = (state & 4) > 0;
                chxRange[3].Checked = (state & 8) > 0;
                double[] value = column.ActiveValue;
                for (int i = 0; i < txtRange.Length; i++)
                {
                    double v = value[i];
                    // Only exact MinValue or MaxValue are shown as the infinum texts. Because that
                    // text does not parse back, ApplyRange restores those same extremes for the
                    // outer boxes.
                    txtRange[i].Text = v == double.MinValue ? "-infinum" : v == double.MaxValue ? "+infinum" : v.ToString();
                }
                string[] description = column.ActiveDescription;
                for (int i = 0; i < textDescription.Length; i++)
                {
                    // ActiveDescription must hold at least four entries, one per range.
                    textDescription[i].Text = description[i];
                }
            }
        }
        void ApplyRange()
        {
            if (column != null)
            {
                // Bit i (values 1, 2, 4 and 8) records whether range i is on. For example, ranges
                // 0 and 2 checked give 1 + 4 = 5. SetRange decodes the same layout.
                column.ActiveData[0] = (chxRange[0].Checked ? 1 : 0) + (chxRange[1].Checked ? 2 : 0) + (chxRange[2].Checked ? 4 : 0) + (chxRange[3].Checked ? 8 : 0);
                string[] description = column.ActiveDescription;
                for (int i = 0; i < textDescription.Length; i++)
                {
                    // Descriptions are saved for every range, checked or not.
                    description[i] = textDescription[i].Text.Trim();
                }
                double[] value = column.ActiveValue;
                bool error = false;
                double d0, d1, d2, d3, d4;
                // A bound that does not parse, or an inner bound below the one before it, is
                // replaced and sets error. The inner bounds are pulled up to their predecessor, so
                // they never decrease. For example, 0, 100, 50 becomes 0, 100, 100.
                if (!double.TryParse(txtRange[0].Text, out d0))
                {
                    error = true;
                    // Outer bounds that do not parse turn back into open ends. For example,
                    // "-infinum" in the first box stores MinValue again.
                    d0 = double.MinValue;
                }
                value[0] = d0;
                // When d1 does not parse, TryParse leaves it at 0, and 0 is stored.
                if (!double.TryParse(txtRange[1].Text, out d1))
                {
                    error = true;
                }
                value[1] = d1;
                if (!double.TryParse(txtRange[2].Text, out d2) || d1 > d2)
                {
                    error = true;
                    // An inner bound that does not parse takes the bound before it. For example, 0
                    // followed by text that does not parse gives 0, so that range becomes empty.
                    d2 = d1;
                }
                value[2] = d2;
                if (!double.TryParse(txtRange[3].Text, out d3) || d2 > d3)
                {
                    error = true;
                    d3 = d2;
                }
                value[3] = d3;
                if (!double.TryParse(txtRange[4].Text, out d4))
                {
                    error = true;
                    d4 = double.MaxValue;
                }
                value[4] = d4;
                // Reloading after an error shows the corrected values in place of what the user
                // typed.
                if (error)
				{
					SetRange();
				}
            }
        }

        #endregion

        #region Median

        void InitMedian()
		{
			if (column != null && column.Analysis != CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian)
			{
				column.Analysis = CubeColumn.ActiveColumnAnalysisEnum.AnalysisMedian;
				// Index 3 is the fourth radio button, the median entry. The stored value is used
				// as an index into radioMean, so it must stay between 0 and 3.
				column.ActiveData[0] = 3;
			}
		}
        void SetMedian()
        {
            if (column != null)
            {
                radioMean[column.ActiveData[0]].Checked = true;
            }
        }
        void ApplyMedian()
        {
            if (column != null)
            {
                // If no radio button is checked, ActiveData[0] keeps its previous value.
                for (int i = 0; i < radioMean.Length; i++)
                {
                    // The loop does not stop at a match. Because at most one button is checked,
                    // the last index that matches is the only one.
                    if (radioMean[i].Checked)
                    {
                        column.ActiveData[0] = i;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region UI events

        void mainTab_OnSelectedTab(TabPageItem tab)
        {
            // The Column setter can pass null here when no analysis case matched, and then nothing
            // is loaded.
            if (tab != null)
            {
                // Selecting a tab first switches the column to that analysis with defaults, but
                // only if it uses a different analysis, and then fills the controls. Just browsing
                // the tabs therefore changes the column's analysis.
                switch (tab.ID)
                {
                    case TAB_PARETO:
                        InitPareto();
                        SetPareto();
                        break;
                    case TAB_RANK:
                        InitRank();
                        SetRank();
                        break;
                    case TAB_RANGE:
                        InitRange();
                        SetRange();
                        break;
                    case TAB_MEAN:
                        InitMedian();
                        SetMedian();
                        break;
                }
            }
        }
        void chxRange_OnCheckedChanged(ArrowRange sender)
        {
            // A bound box stays enabled while either range next to it is checked. Unchecking range
            // i keeps bound i if range i - 1 is on, and keeps bound i + 1 if range i + 1 is on.
            int index = (int)sender.Tag;
            bool value = sender.Checked;
            // A description box is enabled exactly while its own range is checked.
            textDescription[index].Enabled = value;
            if (value)
            {
                txtRange[index].Enabled = true;
                txtRange[index + 1].Enabled = true;
            }
            else
            {
                // For example, with ranges 0 and 1 checked, unchecking range 1 keeps box 1 enabled
                // because range 0 is on, and disables box 2 because range 2 is off.
                bool position1 = (index != 0      && chxRange[index - 1].Checked);
                // The first and last ranges have no outer neighbour, so their outer bound boxes
                // are always disabled when they are unchecked.
                bool position2 = (index != (chxRange.Length - 1) && chxRange[index + 1].Checked);
                txtRange[index].Enabled     = position1;
                txtRange[index + 1].Enabled = position2;
            }
        }
        
        internal void  Apply_Click()
        {
            // This assumes a column is set and a measure is selected. Only the page on the active
            // tab is applied, and the other pages' data is left untouched.
            column.AnalyseIndex = (cmbMeasure.SelectedItem as CubeColumn).ColumnIndex;
            // ActiveTab is read without a null check, so a tab must be selected.
            switch (mainTab.ActiveTab.ID)
            {
                case TAB_PARETO:
                    ApplyPareto();
                    break;
                case TAB_RANK:
                    ApplyRank();
                    break;
                case TAB_RANGE:
                    ApplyRange();
                    break;
                case TAB_MEAN:
                    ApplyMedian();
                    break;
            }
            // Listeners receive the index of the edited column, not the index of the measure
            // stored just above.
            if (OnApply != null)
                OnApply(column.ColumnIndex);
        }
        #endregion

        #region Const
        /// <summary>
        /// Each constant is both a tab ID and the resource key for that tab's caption in Localize,
        /// so renaming one changes both.
        /// </summary>
        private const string TAB_RANK  = "Rank"; 
        private const string TAB_RANGE = "Range";
        private const string TAB_MEAN  = "Mean";
        private const string TAB_PARETO = "Pareto";
		#endregion

        /// <summary>
        /// Raised only by Apply_Click, after the column has been updated.
        /// </summary>
        internal event ColumnProps.ApplyPropsDelegate OnApply;

        private Panel panelMean;
        private Panel panelPareto;
        private CheckBox chxAdvancePareto;
        private TextBox txtAdditionalPareto;
        private CheckBox chxSecondTreshold;
        private Label lblFirstPareto;
        /// <summary>
        /// Holds the population-step controls and is enabled or disabled as a whole by
        /// chxAdvancePareto.
        /// </summary>
        private GroupBox grpAdvancePareto;
        private TextBox txtPopulationPareto;
        private Label lblPopulationStep;
        private Panel panelRank;
        private Panel panelRange;
        private ComboBox cmbRankType;
        private Label lblRankType;
        private Label lblRankSet;

        /// <summary>
        /// Wired to Click in InitializeComponent, so it runs on user clicks and not when code sets
        /// Checked.
        /// </summary>
        private void chxSecondTreshold_CheckedChanged(object sender, EventArgs e)
        {
            txtAdditionalPareto.Enabled = chxSecondTreshold.Checked;
        }
        /// <summary>
        /// Wired to Click as well, so SetPareto's change to chxAdvancePareto.Checked does not
        /// update this group.
        /// </summary>
        private void chxAdvancePareto_CheckedChanged(object sender, EventArgs e)
        {
            grpAdvancePareto.Enabled = chxAdvancePareto.Checked;
        }
        /// <summary>
        /// Builds the fixed layout. The four panels overlap in the area right of the tab strip, and
        /// the constructor hands each one to a tab. Label and checkbox captions stay empty until
        /// Localize runs, and both Pareto checkboxes start checked with their handlers attached to
        /// Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblS4 = new System.Windows.Forms.Label();
            this.lblS3 = new System.Windows.Forms.Label();
            this.lblS2 = new System.Windows.Forms.Label();
            this.lblS1 = new System.Windows.Forms.Label();
            this.chxRankPercentage = new System.Windows.Forms.CheckBox();
            this.txtRank = new System.Windows.Forms.TextBox();
            this.cmbTopBottom = new System.Windows.Forms.ComboBox();
            this.txtFirstPareto = new System.Windows.Forms.TextBox();
            this.cmbMeasure = new System.Windows.Forms.ComboBox();
            this.lblActiveColumn = new System.Windows.Forms.Label();
            this.panelMean = new System.Windows.Forms.Panel();
            this.panelPareto = new System.Windows.Forms.Panel();
            this.chxAdvancePareto = new System.Windows.Forms.CheckBox();
            this.txtAdditionalPareto = new System.Windows.Forms.TextBox();
            this.chxSecondTreshold = new System.Windows.Forms.CheckBox();
            this.lblFirstPareto = new System.Windows.Forms.Label();
            this.grpAdvancePareto = new System.Windows.Forms.GroupBox();
            this.txtPopulationPareto = new System.Windows.Forms.TextBox();
            this.lblPopulationStep = new System.Windows.Forms.Label();
            this.panelRank = new System.Windows.Forms.Panel();
            this.lblRankSet = new System.Windows.Forms.Label();
            this.lblRankType = new System.Windows.Forms.Label();
            this.cmbRankType = new System.Windows.Forms.ComboBox();
            this.panelRange = new System.Windows.Forms.Panel();
            this.panelPareto.SuspendLayout();
            this.grpAdvancePareto.SuspendLayout();
            this.panelRank.SuspendLayout();
            this.panelRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblS4
            // 
            this.lblS4.AutoSize = true;
            this.lblS4.Location = new System.Drawing.Point(59, 164);
            this.lblS4.Name = "lblS4";
            this.lblS4.Size = new System.Drawing.Size(13, 13);
            this.lblS4.TabIndex = 12;
            this.lblS4.Text = "÷";
            // 
            // lblS3
            // 
            this.lblS3.AutoSize = true;
            this.lblS3.Location = new System.Drawing.Point(59, 119);
            this.lblS3.Name = "lblS3";
            this.lblS3.Size = new System.Drawing.Size(13, 13);
            this.lblS3.TabIndex = 11;
            this.lblS3.Text = "÷";
            // 
            // lblS2
            // 
            this.lblS2.AutoSize = true;
            this.lblS2.Location = new System.Drawing.Point(59, 74);
            this.lblS2.Name = "lblS2";
            this.lblS2.Size = new System.Drawing.Size(13, 13);
            this.lblS2.TabIndex = 10;
            this.lblS2.Text = "÷";
            // 
            // lblS1
            // 
            this.lblS1.AutoSize = true;
            this.lblS1.Location = new System.Drawing.Point(59, 29);
            this.lblS1.Name = "lblS1";
            this.lblS1.Size = new System.Drawing.Size(13, 13);
            this.lblS1.TabIndex = 9;
            this.lblS1.Text = "÷";
            // 
            // chxRankPercentage
            // 
            this.chxRankPercentage.AutoSize = true;
            this.chxRankPercentage.Location = new System.Drawing.Point(332, 89);
            this.chxRankPercentage.Name = "chxRankPercentage";
            this.chxRankPercentage.Size = new System.Drawing.Size(15, 14);
            this.chxRankPercentage.TabIndex = 18;
            // 
            // txtRank
            // 
            this.txtRank.Location = new System.Drawing.Point(191, 86);
            this.txtRank.Name = "txtRank";
            this.txtRank.Size = new System.Drawing.Size(134, 20);
            this.txtRank.TabIndex = 17;
            this.txtRank.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbTopBottom
            // 
            this.cmbTopBottom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTopBottom.FormattingEnabled = true;
            this.cmbTopBottom.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cmbTopBottom.Location = new System.Drawing.Point(16, 85);
            this.cmbTopBottom.Name = "cmbTopBottom";
            this.cmbTopBottom.Size = new System.Drawing.Size(169, 21);
            this.cmbTopBottom.TabIndex = 0;
            // 
            // txtFirstPareto
            // 
            this.txtFirstPareto.Location = new System.Drawing.Point(18, 23);
            this.txtFirstPareto.Name = "txtFirstPareto";
            this.txtFirstPareto.Size = new System.Drawing.Size(267, 20);
            this.txtFirstPareto.TabIndex = 16;
            this.txtFirstPareto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbMeasure
            // 
            this.cmbMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMeasure.FormattingEnabled = true;
            this.cmbMeasure.Location = new System.Drawing.Point(204, 8);
            this.cmbMeasure.Name = "cmbMeasure";
            this.cmbMeasure.Size = new System.Drawing.Size(312, 21);
            this.cmbMeasure.TabIndex = 37;
            // 
            // lblActiveColumn
            // 
            this.lblActiveColumn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblActiveColumn.Location = new System.Drawing.Point(80, 0);
            this.lblActiveColumn.Name = "lblActiveColumn";
            this.lblActiveColumn.Size = new System.Drawing.Size(444, 36);
            this.lblActiveColumn.TabIndex = 35;
            this.lblActiveColumn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMean
            // 
            this.panelMean.Location = new System.Drawing.Point(100, 65);
            this.panelMean.Size = new System.Drawing.Size(344, 156);
            this.panelMean.TabIndex = 38;
            // 
            // panelPareto
            // 
            this.panelPareto.Controls.Add(this.txtFirstPareto);
            this.panelPareto.Controls.Add(this.chxAdvancePareto);
            this.panelPareto.Controls.Add(this.txtAdditionalPareto);
            this.panelPareto.Controls.Add(this.chxSecondTreshold);
            this.panelPareto.Controls.Add(this.lblFirstPareto);
            this.panelPareto.Controls.Add(this.grpAdvancePareto);
            this.panelPareto.Location = new System.Drawing.Point(86, 41);
            this.panelPareto.Size = new System.Drawing.Size(426, 206);
            this.panelPareto.TabIndex = 30;
            // 
            // chxAdvancePareto
            // 
            this.chxAdvancePareto.AutoSize = true;
            this.chxAdvancePareto.Checked = true;
            this.chxAdvancePareto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chxAdvancePareto.Location = new System.Drawing.Point(26, 112);
            this.chxAdvancePareto.Name = "chxAdvancePareto";
            this.chxAdvancePareto.Size = new System.Drawing.Size(15, 14);
            this.chxAdvancePareto.TabIndex = 21;
            this.chxAdvancePareto.Click += new System.EventHandler(this.chxAdvancePareto_CheckedChanged);
            // 
            // txtAdditionalPareto
            // 
            this.txtAdditionalPareto.Location = new System.Drawing.Point(18, 75);
            this.txtAdditionalPareto.Name = "txtAdditionalPareto";
            this.txtAdditionalPareto.Size = new System.Drawing.Size(267, 20);
            this.txtAdditionalPareto.TabIndex = 19;
            this.txtAdditionalPareto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chxSecondTreshold
            // 
            this.chxSecondTreshold.AutoSize = true;
            this.chxSecondTreshold.Checked = true;
            this.chxSecondTreshold.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chxSecondTreshold.Location = new System.Drawing.Point(18, 55);
            this.chxSecondTreshold.Name = "chxSecondTreshold";
            this.chxSecondTreshold.Size = new System.Drawing.Size(15, 14);
            this.chxSecondTreshold.TabIndex = 18;
            this.chxSecondTreshold.Click += new System.EventHandler(this.chxSecondTreshold_CheckedChanged);
            // 
            // lblFirstPareto
            // 
            this.lblFirstPareto.AutoSize = true;
            this.lblFirstPareto.Location = new System.Drawing.Point(16, 6);
            this.lblFirstPareto.Name = "lblFirstPareto";
            this.lblFirstPareto.Size = new System.Drawing.Size(0, 13);
            this.lblFirstPareto.TabIndex = 17;
            // 
            // grpAdvancePareto
            // 
            this.grpAdvancePareto.Controls.Add(this.txtPopulationPareto);
            this.grpAdvancePareto.Controls.Add(this.lblPopulationStep);
            this.grpAdvancePareto.Location = new System.Drawing.Point(18, 112);
            this.grpAdvancePareto.Name = "grpAdvancePareto";
            this.grpAdvancePareto.Size = new System.Drawing.Size(274, 63);
            this.grpAdvancePareto.TabIndex = 20;
            this.grpAdvancePareto.TabStop = false;
            // 
            // txtPopulationPareto
            // 
            this.txtPopulationPareto.Location = new System.Drawing.Point(13, 35);
            this.txtPopulationPareto.Name = "txtPopulationPareto";
            this.txtPopulationPareto.Size = new System.Drawing.Size(254, 20);
            this.txtPopulationPareto.TabIndex = 20;
            this.txtPopulationPareto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPopulationStep
            // 
            this.lblPopulationStep.AutoSize = true;
            this.lblPopulationStep.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblPopulationStep.Location = new System.Drawing.Point(12, 19);
            this.lblPopulationStep.Name = "lblPopulationStep";
            this.lblPopulationStep.Size = new System.Drawing.Size(0, 13);
            this.lblPopulationStep.TabIndex = 0;
            // 
            // panelRank
            // 
            this.panelRank.Controls.Add(this.lblRankSet);
            this.panelRank.Controls.Add(this.lblRankType);
            this.panelRank.Controls.Add(this.cmbRankType);
            this.panelRank.Controls.Add(this.chxRankPercentage);
            this.panelRank.Controls.Add(this.txtRank);
            this.panelRank.Controls.Add(this.cmbTopBottom);
            this.panelRank.Location = new System.Drawing.Point(83, 55);
            this.panelRank.Size = new System.Drawing.Size(549, 142);
            this.panelRank.TabIndex = 32;
            // 
            // lblRankSet
            // 
            this.lblRankSet.AutoSize = true;
            this.lblRankSet.Location = new System.Drawing.Point(13, 65);
            this.lblRankSet.Name = "lblRankSet";
            this.lblRankSet.Size = new System.Drawing.Size(0, 13);
            this.lblRankSet.TabIndex = 21;
            // 
            // lblRankType
            // 
            this.lblRankType.AutoSize = true;
            this.lblRankType.Location = new System.Drawing.Point(12, 6);
            this.lblRankType.Name = "lblRankType";
            this.lblRankType.Size = new System.Drawing.Size(0, 13);
            this.lblRankType.TabIndex = 20;
            // 
            // cmbRankType
            // 
            this.cmbRankType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRankType.DropDownWidth = 440;
            this.cmbRankType.FormattingEnabled = true;
            this.cmbRankType.Items.AddRange(new object[] {
            "0",
            "1",
            "2"});
            this.cmbRankType.Location = new System.Drawing.Point(15, 27);
            this.cmbRankType.Name = "cmbRankType";
            this.cmbRankType.Size = new System.Drawing.Size(416, 21);
            this.cmbRankType.TabIndex = 19;
            // 
            // panelRange
            // 
            this.panelRange.BackColor = System.Drawing.SystemColors.Control;
            this.panelRange.Controls.Add(this.lblS4);
            this.panelRange.Controls.Add(this.lblS3);
            this.panelRange.Controls.Add(this.lblS2);
            this.panelRange.Controls.Add(this.lblS1);
            this.panelRange.Location = new System.Drawing.Point(81, 44);
            this.panelRange.Size = new System.Drawing.Size(480, 216);
            this.panelRange.TabIndex = 34;
            // 
            // ActiveProps
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelRank);
            this.Controls.Add(this.cmbMeasure);
            this.Controls.Add(this.lblActiveColumn);
            this.Controls.Add(this.panelMean);
            this.Controls.Add(this.panelPareto);
            this.Controls.Add(this.panelRange);
            this.Name = "ActiveProps";
            this.Size = new System.Drawing.Size(668, 323);
            this.panelPareto.ResumeLayout(false);
            this.panelPareto.PerformLayout();
            this.grpAdvancePareto.ResumeLayout(false);
            this.grpAdvancePareto.PerformLayout();
            this.panelRank.ResumeLayout(false);
            this.panelRank.PerformLayout();
            this.panelRange.ResumeLayout(false);
            this.panelRange.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}

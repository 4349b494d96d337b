/*
 * Sets the visible text of every caption, tab page and drop-down list in TimeControl from
 * localized resources, looked up by key in the assembly that holds this control. Localize works
 * through the start-time group, the stop-time group, the start and stop tab pages, the display and
 * cycle groups, and each cycle kind from daily to yearly, then rebuilds the drop-down lists. Every
 * string comes from CyraVex.Resources.Text.GetLocal. Captions are simply overwritten, and each
 * list is emptied before it is refilled, so the control can be localized again without stale or
 * doubled entries.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CyraVex.Resources;
using CyraVex.Log;
using System.Reflection;

namespace CyraVex.Controls.Data
{
    public partial class TimeControl : System.Windows.Forms.UserControl, ILocalizable
    {

        #region ILocalizable Members

        /// <summary>
        /// Implements ILocalizable by writing Text on labels, group boxes, radio buttons, check
        /// boxes and tab pages, and by replacing the Items of the combo boxes. It creates and
        /// removes no controls, so every control it touches must already exist when it runs, or the
        /// first missing one throws a NullReferenceException and the steps after it are skipped.
        /// Each lookup passes Assembly.GetExecutingAssembly(), the assembly this method is compiled
        /// into, so the resources come from there no matter which assembly calls Localize. Every
        /// key begins with TimeSelectionControl, so a renamed key must match the resource entry
        /// exactly.
        /// </summary>
        public void Localize()
        {
            // The start group's caption is set first, then the shared Display caption, then the
            // controls inside the start group.
            gbTimeStart.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Time.Start");
            // The start and stop display labels read the same key, so they always show identical
            // text.
            lblStartDisplay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Display");
            // Shares its key with lblStartDisplay above; changing one resource entry changes both
            // labels.
            lblStopDisplay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Display");

            // Start-type choices: the Today and Constant radio buttons get their captions here.
            rbStartTypeToday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Type.Today");
            rbStartTypeConstant.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Type.Constant");
            // The Year, Month and Day adjust labels use keys that the stop group reuses below, so
            // the start and stop adjust captions stay the same.
            lblStartAdjustYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust.Year");
            lblStartAdjustMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust.Month");
            lblStartAdjustDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust.Day");
            // The four align check boxes for the start time get Year, Month, Quarter and HalfYear
            // captions, and the stop group repeats the same four keys.
            cbStartAlignYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.Year");
            cbStartAlignMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.Month");
            cbStartAlignQuarter.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.Quarter");
            cbStartAlignHalfYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.HalfYear");
            // The two priority radio buttons take the Priority.Align and Priority.Adjust keys. The
            // control names keep the spelling Prioryty, while the keys use Priority.
            rbStartPriorytyAlign.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Priority.Align");
            rbStartPriorytyAdjust.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Priority.Adjust");

            // The stop group follows the same pattern as the start group, except that its type
            // choice is a period type, Constant or Relative, instead of Today or Constant.
            gbTimeStop.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Time.Stop");
            // Period.Type.Constant is a key of its own, separate from Type.Constant used by
            // rbStartTypeConstant, so the two constant options can carry different wording.
            rbStopPeriodTypeConstant.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Type.Constant");
            // Caption for the stop count label; only the stop group has a count label.
            lblStopCount.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Stop.Count");
            // The Relative period option exists only in the stop group.
            rbStopPeriodTypeRelative.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Type.Relative");
            // The stop adjust labels reuse the start group's Adjust.Year, Adjust.Month and
            // Adjust.Day keys.
            lblStopAdjustYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust.Year");
            lblStopAdjustMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust.Month");
            lblStopAdjustDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust.Day");
            // The stop align check boxes reuse the Align.Year, Align.Month, Align.Quarter and
            // Align.HalfYear keys used for the start group.
            cbStopAlignYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.Year");
            cbStopAlignMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.Month");
            cbStopAlignQuarter.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.Quarter");
            cbStopAlignHalfYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align.HalfYear");
            // The stop priority radio buttons reuse the start group's Priority keys.
            rbStopPriorytyAlign.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Priority.Align");
            rbStopPriorytyAdjust.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Priority.Adjust");

            // Tab pages are reached by position, not by name. Index 0 is labelled Adjust, 1 Align
            // and 2 Priority, so tabStart must hold at least three pages in that order. With fewer
            // pages, TabPages[2] throws ArgumentOutOfRangeException. If the pages are reordered,
            // the captions land on the wrong pages.
            tabStart.TabPages[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust");
            // The tab key TimeSelectionControl.Align is the parent of the Align.Year, Align.Month
            // and similar keys used for the check boxes.
            tabStart.TabPages[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align");
            tabStart.TabPages[2].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Priority");

            // tabStop gets the same three captions by the same indexes 0, 1 and 2, so it needs the
            // same page order and at least three pages.
            tabStop.TabPages[0].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Adjust");
            tabStop.TabPages[1].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Align");
            tabStop.TabPages[2].Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Priority");

            // Captions for the display group and the period-cycle group that holds the period
            // choices.
            gbTimeDisplay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Time.Display");
            // Period.Cycle titles the group that holds the six period radio buttons set below.
            gbPeriodCycle.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Cycle");

            // The six period radio buttons are set in the order Daily, HalfAnually, Monthly,
            // Quarterly, Weekly, Yearly. The order of these assignments has no effect, since each
            // sets only its own caption.
            rbPeriodDaily.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Daily");
            // The resource key keeps the spelling HalfAnually, matching the control names; a
            // resource entry spelled differently would not be found by this lookup.
            rbPeriodHalfAnually.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.HalfAnually");
            rbPeriodMonthly.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Monthly");
            rbPeriodQuarterly.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Quarterly");
            rbPeriodWeekly.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Weekly");
            rbPeriodYearly.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Period.Yearly");

            // Daily cycle captions: a description label plus two radio options, Every and In. The
            // label after Every takes the Every.Day key.
            lblCycleDailyDescription.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Daily.Description");
            // Cycle keys nest by dotted segments. Cycle.Daily.Every captions the radio button, and
            // Cycle.Daily.Every.Day captions the label after it. Each is a separate resource
            // entry, so the text of one does not feed into the other.
            rbCycleDailyEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Daily.Every");
            lblCycleDailyEveryDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Daily.Every.Day");
            // The In option for the daily cycle has no label of its own here, unlike the monthly
            // and later cycles.
            rbCycleDailyIn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Daily.In");

            // Weekly cycle captions: description, Every, the Week label after it, and the label
            // for the day check boxes.
            lblCycleWeeklyDescription.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Weekly.Description");
            lblCycleWeeklyEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Weekly.Every");
            lblCycleWeeklyEveryWeek.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Weekly.Every.Week");
            lblCycleWeeklyDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Weekly.Day");
            // The seven weekday check boxes use the plain weekday keys, Monday to Sunday. The same
            // keys fill the day lists at the end of this method, so one resource entry per weekday
            // serves both.
            cbCycleWeeklyMonday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Monday");
            cbCycleWeeklyTuesday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Tuesday");
            cbCycleWeeklyWednesday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Wednesday");
            cbCycleWeeklyThursday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Thursday");
            cbCycleWeeklyFriday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Friday");
            cbCycleWeeklySaturday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Saturday");
            cbCycleWeeklySunday.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Sunday");

            // Monthly cycle captions come in two groups. The Every branch covers the Every radio
            // button with its Day and Month labels. The In branch covers the In radio button, the
            // In.Every label and the In.Month label.
            lblCycleMonthlyDescription.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Monthly.Description");
            // In.Every is a label belonging to the In branch, even though it is set before the
            // Every radio button.
            lblCycleMonthlyInEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Monthly.In.Every");
            rbCycleMonthlyEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Monthly.Every");
            lblCycleMonthlyEveryDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Monthly.Every.Day");
            lblCycleMonthlyEveryMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Monthly.Every.Month");
            rbCycleMonthlyIn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Monthly.In");
            lblCycleMonthlyInMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Monthly.In.Month");

            // Quarterly cycle captions add Every.Every and Every.Quarter labels to the Every
            // branch, and In.Quarter and In.Month labels to the In branch.
            lblCycleQuarterlyDescription.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.Description");
            rbCycleQuarterlyIn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.In");
            rbCycleQuarterlyEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.Every");
            lblCycleQuarterlyEveryDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.Every.Day");
            lblCycleQuarterlyEveryMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.Every.Month");
            // Every.Every is its own key. It is the label between the two Every fields, not the
            // radio button caption set from Cycle.Quarterly.Every above.
            lblCycleQuarterlyEveryEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.Every.Every");
            lblCycleQuarterlyEveryQuarter.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.Every.Quarter");
            lblCycleQuarterlyInQuarter.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.In.Quarter");
            lblCycleQuarterlyInMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Quarterly.In.Month");

            // Half-yearly cycle captions mirror the quarterly set, with HalfYear in place of
            // Quarter in the keys and control names.
            lblCycleHalfAnuallyDescription.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.Description");
            rbCycleHalfAnuallyIn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.In");
            rbCycleHalfAnuallyEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.Every");
            lblCycleHalfAnuallyEveryDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.Every.Day");
            lblCycleHalfAnuallyEveryMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.Every.Month");
            lblCycleHalfAnuallyEveryEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.Every.Every");
            // Every.HalfYear and In.HalfYear play the role that Every.Quarter and In.Quarter play
            // in the quarterly block.
            lblCycleHalfAnuallyEveryHalfYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.Every.HalfYear");
            lblCycleHalfAnuallyInHalfYear.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.In.HalfYear"); 
            lblCycleHalfAnuallyInMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.HalfAnually.In.Month");

            // Yearly cycle captions: description, the Every option with its Day label, and the In
            // option with its Month label.
            lblCycleYearlyDescription.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Yearly.Description");
            rbCycleYearlyEvery.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Yearly.Every");
            lblCycleYearlyEveryDay.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Yearly.Every.Day");
            rbCycleYearlyIn.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Yearly.In");
            lblCycleYearlyInMonth.Text = CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Cycle.Yearly.In.Month");

            // Each combo box is cleared before it is filled, so repeated calls to Localize leave
            // exactly one copy of each entry instead of appending another full set. Clearing a
            // ComboBox also drops its current selection, so any month chosen before this call is
            // no longer selected afterwards.
            cbCycleYearlyEveryMonth.Items.Clear();
            // The order of the Add calls fixes each entry's index: January is 0 and December is
            // 11, so index + 1 gives the calendar month number.
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.January"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.February"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.March"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.April"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.May"));
            // This entry reads the key TimeSelectionControl.Jun. The lookup uses that exact key,
            // so the resource entry must be named Jun.
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Jun"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.July"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.August"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.September"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.October"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.November"));
            cbCycleYearlyEveryMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.December"));

            // Ordinal list for the yearly In option, with five entries: First is 0, Second 1,
            // Third 2, Fourth 3 and Last 4.
            cbCycleYearlyIn.Items.Clear();
            cbCycleYearlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.First"));
            cbCycleYearlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Second"));
            cbCycleYearlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Third"));
            cbCycleYearlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Fourth"));
            cbCycleYearlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Last"));

            // Day-kind list: index 0 is the plain Day entry, 1 to 7 are Monday to Sunday, 8 is
            // Day.Working and 9 is Day.Free, ten entries in all. Monday is 1 here but 0 would be
            // invalid for a weekday, since 0 is taken by Day.
            cbCycleYearlyInDay.Items.Clear();
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Monday"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Tuesday"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Wednesday"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Thursday"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Friday"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Saturday"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Sunday"));
            // Day.Working and Day.Free come after Sunday, so they are always at indexes 8 and 9 in
            // every day list this method builds.
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Working"));
            cbCycleYearlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Free"));

            // The yearly In month list gets the same twelve entries in the same order as
            // cbCycleYearlyEveryMonth, so the two lists share their indexes: 0 is January and 11
            // is December.
            cbCycleYearlyInMonth.Items.Clear();
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.January"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.February"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.March"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.April"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.May"));
            // Same Jun key as in the earlier month list; both lists read the same resource entry.
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Jun"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.July"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.August"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.September"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.October"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.November"));
            cbCycleYearlyInMonth.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.December"));

            // The half-yearly ordinal list holds the same five entries as the yearly one, First to
            // Last, with indexes 0 to 4.
            cbCycleHalfAnuallyIn.Items.Clear();
            cbCycleHalfAnuallyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.First"));
            cbCycleHalfAnuallyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Second"));
            cbCycleHalfAnuallyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Third"));
            cbCycleHalfAnuallyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Fourth"));
            cbCycleHalfAnuallyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Last"));

            // The half-yearly day list matches the yearly one entry for entry: Day at 0, the
            // weekdays at 1 to 7, Working at 8, Free at 9.
            cbCycleHalfAnuallyInDay.Items.Clear();
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Monday"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Tuesday"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Wednesday"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Thursday"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Friday"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Saturday"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Sunday"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Working"));
            cbCycleHalfAnuallyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Free"));

            // The quarterly ordinal list repeats the First-to-Last set, with Last at index 4.
            cbCycleQuarterlyIn.Items.Clear();
            cbCycleQuarterlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.First"));
            cbCycleQuarterlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Second"));
            cbCycleQuarterlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Third"));
            cbCycleQuarterlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Fourth"));
            cbCycleQuarterlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Last"));

            // The quarterly day list uses the same ten keys in the same order as the yearly and
            // half-yearly day lists.
            cbCycleQuarterlyInDay.Items.Clear();
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Monday"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Tuesday"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Wednesday"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Thursday"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Friday"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Saturday"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Sunday"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Working"));
            cbCycleQuarterlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Free"));

            // The monthly ordinal list repeats the First-to-Last set. The monthly cycle gets no
            // month list here, only the ordinal and day lists.
            cbCycleMonthlyIn.Items.Clear();
            cbCycleMonthlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.First"));
            cbCycleMonthlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Second"));
            cbCycleMonthlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Third"));
            cbCycleMonthlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Fourth"));
            cbCycleMonthlyIn.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Last"));

            // The monthly day list is the last one filled. It is emptied first like the others and
            // gets the same ten-entry layout.
            cbCycleMonthlyInDay.Items.Clear();
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Monday"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Tuesday"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Wednesday"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Thursday"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Friday"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Saturday"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Sunday"));
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Working"));
            // Last Add of the method. After it, each of the nine lists rebuilt by Localize holds a
            // fixed count of entries: 12 in each month list, 5 in each ordinal list and 10 in each
            // day list.
            cbCycleMonthlyInDay.Items.Add(CyraVex.Resources.Text.GetLocal(Assembly.GetExecutingAssembly(), "TimeSelectionControl.Day.Free"));
        }

        #endregion

    }
}

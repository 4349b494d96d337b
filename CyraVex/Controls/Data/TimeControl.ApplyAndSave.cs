/*
 * Moves a CyraVexTime schedule between the model in selection and the form's controls, and keeps a
 * preview of it current. Apply copies selection into the controls with synch turned off, so the
 * change events it raises do not write back, and then calls Display. Every change handler goes
 * through FireModifiedEvent. While synch is on, that method rebuilds selection from the controls
 * with Save, refreshes the preview with Display and raises OnTimeModified. Save always builds a
 * new CyraVexTime, so any field it does not write keeps that type's constructor value. The radio
 * handlers also enable or show the controls that belong to the checked option.
 */
using System;
using System.Windows.Forms;

using CyraVex.Objects;
using CyraVex.Types.Objects;


namespace CyraVex.Controls.Data
{
	public partial class TimeControl : UserControl, CyraVex.Resources.ILocalizable
	{
		/// <summary>
		///		Metoda vytáhne hodnoty ze zvoleného času.
		/// </summary>
		public void Apply()
		{
			// A null selection does nothing: the controls keep their current values and Display is
			// not called, so the preview is left as it was.
			if (selection != null)
			{
				try
				{
					// With synch off, FireModifiedEvent ignores the CheckedChanged and
					// ValueChanged events that the assignments below raise. Without this, each
					// assignment would run Save and replace selection with a half-filled form
					// before the rest of the values were copied in.
					this.synch = false;

					#region Časový interval
					//	Implicitně předpokládáme dnešní datum
					if (this.selection.TimeStart.Type == CyraVexTime.TimeType.Constant)
					{
						this.rbStartTypeConstant.Checked = true;

						// The date is copied only when it lies strictly inside the picker's range,
						// because assigning a Value outside MinDate..MaxDate throws. Otherwise the
						// picker keeps the date it showed before, and a BaseTime equal to MinDate
						// or MaxDate is also skipped.
						if (this.selection.TimeStart.BaseTime > this.dtpStartBaseTime.MinDate &&
							this.selection.TimeStart.BaseTime < this.dtpStartBaseTime.MaxDate)
						{
							this.dtpStartBaseTime.Value = this.selection.TimeStart.BaseTime;
						}
					}
					else
					{
						this.rbStartTypeToday.Checked = true;
					}

					// This is set here and not left to rbStartTypeConstant_CheckedChanged, because
					// that handler does not run when the radio was already in the assigned state.
					this.dtpStartBaseTime.Enabled = this.rbStartTypeConstant.Checked;

					//	Posunutí data a času
					this.nudStartAdjustYear.Minimum = Convert.ToDecimal(Int32.MinValue);
					// Widening to the full Int32 range before assigning lets any stored offset,
					// negative ones included, be shown without the Value setter throwing. Save
					// reads it back with Convert.ToInt32, which fits in the same range.
					this.nudStartAdjustYear.Maximum = Convert.ToDecimal(Int32.MaxValue);
					this.nudStartAdjustYear.Value = Convert.ToDecimal(this.selection.TimeStart.Adjust.Year);

					this.nudStartAdjustMonth.Minimum = Convert.ToDecimal(Int32.MinValue);
					this.nudStartAdjustMonth.Maximum = Convert.ToDecimal(Int32.MaxValue);
					this.nudStartAdjustMonth.Value = Convert.ToDecimal(this.selection.TimeStart.Adjust.Month);

					this.nudStartAdjustDay.Minimum = Convert.ToDecimal(Int32.MinValue);
					this.nudStartAdjustDay.Maximum = Convert.ToDecimal(Int32.MaxValue);
					this.nudStartAdjustDay.Value = Convert.ToDecimal(this.selection.TimeStart.Adjust.Day);

					//	Zarovnání
					this.cbStartAlignYear.Checked		= this.selection.TimeStart.Align.Year;
					this.cbStartAlignHalfYear.Checked	= this.selection.TimeStart.Align.HalfYear;
					this.cbStartAlignQuarter.Checked	= this.selection.TimeStart.Align.Quarter;
					this.cbStartAlignMonth.Checked		= this.selection.TimeStart.Align.Month;

					// Any priority other than Adjust is shown as Align, which matches Save writing
					// only these two values.
					if (this.selection.TimeStart.Priority == CyraVexTime.PeriodPriority.Adjust)
					{
						this.rbStartPriorytyAdjust.Checked = true;
					}
					else
					{
						this.rbStartPriorytyAlign.Checked = true;
					}
					#endregion

					#region Cyklus
					this.nudStopCount.Maximum = Convert.ToDecimal(1);
					this.nudStopCount.Maximum = Convert.ToDecimal(Int32.MaxValue);

					if (this.selection.TimeStop.Type == CyraVexTime.PeriodType.Relative)
					{
						this.rbStopPeriodTypeRelative.Checked = true;
					}
					else
					{
						this.rbStopPeriodTypeConstant.Checked = true;

						// Count is shown only when it fits nudStopCount's Minimum..Maximum,
						// because NumericUpDown.Value throws outside that range; otherwise the
						// control keeps its previous number. For a relative stop the count is not
						// copied at all.
						if (this.selection.TimeStop.Count >= Convert.ToInt32(this.nudStopCount.Minimum) &&
							this.selection.TimeStop.Count <= Convert.ToInt32(this.nudStopCount.Maximum))
						{
							this.nudStopCount.Value = this.selection.TimeStop.Count;
						}
					}

					this.lblStopCount.Enabled = this.rbStopPeriodTypeConstant.Checked;
					this.nudStopCount.Enabled = this.rbStopPeriodTypeConstant.Checked;

					//	Posunutí data a času
					this.nudStopAdjustYear.Minimum = Convert.ToDecimal(Int32.MinValue);
					this.nudStopAdjustYear.Maximum = Convert.ToDecimal(Int32.MaxValue);
					// The stop offsets use the same widened range as the start offsets, so any
					// Int32 value can be assigned.
					this.nudStopAdjustYear.Value = Convert.ToDecimal(this.selection.TimeStop.Adjust.Year);

					this.nudStopAdjustMonth.Minimum = Convert.ToDecimal(Int32.MinValue);
					this.nudStopAdjustMonth.Maximum = Convert.ToDecimal(Int32.MaxValue);
					this.nudStopAdjustMonth.Value = Convert.ToDecimal(this.selection.TimeStop.Adjust.Month);

					this.nudStopAdjustDay.Minimum = Convert.ToDecimal(Int32.MinValue);
					this.nudStopAdjustDay.Maximum = Convert.ToDecimal(Int32.MaxValue);
					this.nudStopAdjustDay.Value = Convert.ToDecimal(this.selection.TimeStop.Adjust.Day);

					//	Zarovnání
					this.cbStopAlignYear.Checked		= this.selection.TimeStop.Align.Year;
					this.cbStopAlignHalfYear.Checked	= this.selection.TimeStop.Align.HalfYear;
					this.cbStopAlignQuarter.Checked		= this.selection.TimeStop.Align.Quarter;
					this.cbStopAlignMonth.Checked		= this.selection.TimeStop.Align.Month;

					if (this.selection.TimeStop.Priority == CyraVexTime.PeriodPriority.Adjust)
					{
						this.rbStopPriorytyAdjust.Checked = true;
					}
					else
					{
						this.rbStopPriorytyAlign.Checked = true;
					}
					#endregion

					// A cycle type outside these six cases leaves the period radios as they were.
					switch (selection.Cycle.Type)
					{
						case CyraVexTime.CycleType.Daily:
							this.rbPeriodDaily.Checked = true;
							break;

						case CyraVexTime.CycleType.Weekly:
							this.rbPeriodWeekly.Checked = true;
							break;

						case CyraVexTime.CycleType.Monthly:
							this.rbPeriodMonthly.Checked = true;
							break;

						case CyraVexTime.CycleType.Quarterly:
							this.rbPeriodQuarterly.Checked = true;
							break;

						case CyraVexTime.CycleType.HalfAnually:
							this.rbPeriodHalfAnually.Checked = true;
							break;

						case CyraVexTime.CycleType.Yearly:
							this.rbPeriodYearly.Checked = true;
							break;
					}

					// Any daily type other than EveryNDays selects the "in" option. Period is
					// copied either way, so switching the radio later still shows the stored
					// number.
					if (selection.Cycle.Daily.Type == CyraVexTime.CycleDailyType.EveryNDays)
					{
						this.rbCycleDailyEvery.Checked = true;
					}
					else
					{
						this.rbCycleDailyIn.Checked = true;
					}
					this.nudCycleDailyEvery.Value = selection.Cycle.Daily.Period;

					// Marks a stored weekly cycle with no day set. Such a cycle is shown with
					// Monday checked, because the day handlers put a box back when it would leave
					// none checked.
					bool bUnSelected = false;

					this.nudCycleWeeklyEvery.Value = selection.Cycle.Weekly.Period;
					if (!selection.Cycle.Weekly.Monday && !selection.Cycle.Weekly.Tuesday && !selection.Cycle.Weekly.Wednesday && !selection.Cycle.Weekly.Thursday && !selection.Cycle.Weekly.Friday && !selection.Cycle.Weekly.Saturday && !selection.Cycle.Weekly.Sunday)
						bUnSelected = true;

					if (bUnSelected || selection.Cycle.Weekly.Monday) this.cbCycleWeeklyMonday.Checked = true;
					if (selection.Cycle.Weekly.Tuesday) this.cbCycleWeeklyTuesday.Checked = true;
					if (selection.Cycle.Weekly.Wednesday) this.cbCycleWeeklyWednesday.Checked = true;
					if (selection.Cycle.Weekly.Thursday) this.cbCycleWeeklyThursday.Checked = true;
					if (selection.Cycle.Weekly.Friday) this.cbCycleWeeklyFriday.Checked = true;
					if (selection.Cycle.Weekly.Saturday) this.cbCycleWeeklySaturday.Checked = true;
					if (selection.Cycle.Weekly.Sunday) this.cbCycleWeeklySunday.Checked = true;
					// Monday stays checked when the stored cycle has no day, which keeps at least
					// one box on.
					if (!bUnSelected && !selection.Cycle.Weekly.Monday) this.cbCycleWeeklyMonday.Checked = false;
					if (!selection.Cycle.Weekly.Tuesday) this.cbCycleWeeklyTuesday.Checked = false;
					if (!selection.Cycle.Weekly.Wednesday) this.cbCycleWeeklyWednesday.Checked = false;
					if (!selection.Cycle.Weekly.Thursday) this.cbCycleWeeklyThursday.Checked = false;
					if (!selection.Cycle.Weekly.Friday) this.cbCycleWeeklyFriday.Checked = false;
					if (!selection.Cycle.Weekly.Saturday) this.cbCycleWeeklySaturday.Checked = false;
					if (!selection.Cycle.Weekly.Sunday) this.cbCycleWeeklySunday.Checked = false;

					if (selection.Cycle.Monthly.Type == CyraVexTime.CycleDetailsType.EveryNDay)
					{
						this.rbCycleMonthlyEvery.Checked = true;
					}
					else
					{
						this.rbCycleMonthlyIn.Checked = true;
					}
					// The "every" and "in" groups are both filled from the same Monthly object.
					// Period feeds one control in each group, and Save reads back only the one
					// whose radio is checked.
					this.nudCycleMonthlyEveryDay.Value = selection.Cycle.Monthly.DayNumber;
					this.nudCycleMonthlyEveryMonth.Value = selection.Cycle.Monthly.Period;
					// Enum values are used directly as list positions, so the combo items must be
					// in enum order. A value past the last item makes the SelectedIndex setter
					// throw.
					this.cbCycleMonthlyIn.SelectedIndex = (int)selection.Cycle.Monthly.Ordinal;
					this.cbCycleMonthlyInDay.SelectedIndex = (int)selection.Cycle.Monthly.DayType;
					this.nudCycleMonthlyInDayEveryMonth.Value = selection.Cycle.Monthly.Period;

					if (selection.Cycle.Quarterly.Type == CyraVexTime.CycleDetailsType.EveryNDay)
					{
						this.rbCycleQuarterlyEvery.Checked = true;
					}
					else
					{
						this.rbCycleQuarterlyIn.Checked = true;
					}
					// These NumericUpDown assignments have no range check, so a stored number
					// outside a control's Minimum..Maximum throws. The finally block still
					// restores synch, but Display is then not reached.
					this.nudCycleQuarterlyEveryDay.Value = selection.Cycle.Quarterly.DayNumber;
					this.nudCycleQuarterlyEveryMonth.Value = selection.Cycle.Quarterly.MonthNumber;
					this.nudCycleQuarterlyEveryQuarter.Value = selection.Cycle.Quarterly.Period;
					this.cbCycleQuarterlyIn.SelectedIndex = (int)selection.Cycle.Quarterly.Ordinal;
					this.cbCycleQuarterlyInDay.SelectedIndex = (int)selection.Cycle.Quarterly.DayType;
					// MonthNumber and Period each feed both the "every" and "in" controls, so
					// whichever option is chosen shows the stored numbers.
					this.nudCycleQuarterlyInMonth.Value = selection.Cycle.Quarterly.MonthNumber;
					this.nudCycleQuarterlyInQuarter.Value = selection.Cycle.Quarterly.Period;

					
					if (selection.Cycle.HalfAnually.Type == CyraVexTime.CycleDetailsType.EveryNDay)
					{
						this.rbCycleHalfAnuallyEvery.Checked = true;
					}
					else
					{
						this.rbCycleHalfAnuallyIn.Checked = true;
					}
					// The half-year groups are filled the same way as the quarterly ones, with
					// DayNumber going only to the "every" day field.
					this.nudCycleHalfAnuallyEveryDay.Value = selection.Cycle.HalfAnually.DayNumber;
					this.nudCycleHalfAnuallyEveryMonth.Value = selection.Cycle.HalfAnually.MonthNumber;
					this.nudCycleHalfAnuallyEveryHalfYear.Value = selection.Cycle.HalfAnually.Period;
					this.cbCycleHalfAnuallyIn.SelectedIndex = (int)selection.Cycle.HalfAnually.Ordinal;
					this.cbCycleHalfAnuallyInDay.SelectedIndex = (int)selection.Cycle.HalfAnually.DayType;
					this.nudCycleHalfAnuallyInMonth.Value = selection.Cycle.HalfAnually.MonthNumber;
					this.nudCycleHalfAnuallyInHalfYear.Value = selection.Cycle.HalfAnually.Period;
					
					
					if (selection.Cycle.Yearly.Type == CyraVexTime.CycleDetailsType.EveryNDay)
					{
						this.rbCycleYearlyEvery.Checked = true;
					}
					else
					{
						this.rbCycleYearlyIn.Checked = true;
					}
					this.nudCycleYearlyEvery.Value = selection.Cycle.Yearly.DayNumber;
					// MonthNumber is 1-based and the month list is 0-based: month 3 selects index
					// 2, and Save adds the 1 back.
					this.cbCycleYearlyEveryMonth.SelectedIndex = selection.Cycle.Yearly.MonthNumber - 1;
					this.cbCycleYearlyIn.SelectedIndex = (int)selection.Cycle.Yearly.Ordinal;
					this.cbCycleYearlyInDay.SelectedIndex = (int)selection.Cycle.Yearly.DayType;
					this.cbCycleYearlyInMonth.SelectedIndex = selection.Cycle.Yearly.MonthNumber - 1;
				}
				finally
				{
					// Restoring synch in finally means later user edits are still saved even if
					// one of the assignments above threw.
					this.synch = true;
				}

				// Display runs after synch is back on and shows the preview for the selection just
				// applied.
				Display();
			}
		}

		/// <summary>
		///		Metoda provede uložení časového intervalu.
		/// </summary>
		public void Save()
		{
			// A new object replaces selection on every call. Settings the chosen options do not
			// use, such as the base time for Today or the stop count for a relative stop, come
			// from the CyraVexTime constructor and are not carried over from the previous
			// selection.
			selection = new CyraVexTime();

			#region Časový interval
			// Any state other than the constant radio being checked is stored as Today, so the
			// start type is always written.
			if (this.rbStartTypeConstant.Checked)
			{
				selection.TimeStart.Type = CyraVexTime.TimeType.Constant;
				// BaseTime is stored only for the constant start type.
				selection.TimeStart.BaseTime = this.dtpStartBaseTime.Value;
			}
			else
			{
				selection.TimeStart.Type = CyraVexTime.TimeType.Today;
			}

			//	Posunutí data a času
			selection.TimeStart.Adjust.Year = Convert.ToInt32(this.nudStartAdjustYear.Value);
			selection.TimeStart.Adjust.Month = Convert.ToInt32(this.nudStartAdjustMonth.Value);
			selection.TimeStart.Adjust.Day = Convert.ToInt32(this.nudStartAdjustDay.Value);

			//	Zarovnání
			selection.TimeStart.Align.Year			= this.cbStartAlignYear.Checked;
			selection.TimeStart.Align.HalfYear		= this.cbStartAlignHalfYear.Checked;
			selection.TimeStart.Align.Quarter		= this.cbStartAlignQuarter.Checked;
			selection.TimeStart.Align.Month			= this.cbStartAlignMonth.Checked;

			// Any state other than Adjust being checked is stored as Align.
			if (this.rbStartPriorytyAdjust.Checked)
			{
				selection.TimeStart.Priority = CyraVexTime.PeriodPriority.Adjust;
			}
			else
			{
				selection.TimeStart.Priority = CyraVexTime.PeriodPriority.Align;
			}
			#endregion

			#region Konec časového intervalu
			//	Konec časového intervalu
			if (this.rbStopPeriodTypeRelative.Checked)
			{
				selection.TimeStop.Type = CyraVexTime.PeriodType.Relative;
			}
			else
			{
				selection.TimeStop.Type = CyraVexTime.PeriodType.Constant;
				// Count is stored only for the constant stop type.
				selection.TimeStop.Count = Convert.ToInt32(this.nudStopCount.Value);
			}

			//	Posunutí data a času
			selection.TimeStop.Adjust.Year = Convert.ToInt32(this.nudStopAdjustYear.Value);
			selection.TimeStop.Adjust.Month = Convert.ToInt32(this.nudStopAdjustMonth.Value);
			selection.TimeStop.Adjust.Day = Convert.ToInt32(this.nudStopAdjustDay.Value);

			//	Zarovnání
			selection.TimeStop.Align.Year			= this.cbStopAlignYear.Checked;
			selection.TimeStop.Align.HalfYear		= this.cbStopAlignHalfYear.Checked;
			selection.TimeStop.Align.Quarter		= this.cbStopAlignQuarter.Checked;
			selection.TimeStop.Align.Month			= this.cbStopAlignMonth.Checked;

			if (this.rbStopPriorytyAdjust.Checked)
			{
				selection.TimeStop.Priority = CyraVexTime.PeriodPriority.Adjust;
			}
			else
			{
				selection.TimeStop.Priority = CyraVexTime.PeriodPriority.Align;
			}
			#endregion

			#region Opakování období
			// If none of the six period radios is checked, Cycle.Type keeps its constructor value.
			if (this.rbPeriodDaily.Checked)
			{
				selection.Cycle.Type = CyraVexTime.CycleType.Daily;
			}
			else if (this.rbPeriodWeekly.Checked)
			{
				selection.Cycle.Type = CyraVexTime.CycleType.Weekly;
			}
			else if (this.rbPeriodMonthly.Checked)
			{
				selection.Cycle.Type = CyraVexTime.CycleType.Monthly;
			}
			else if (this.rbPeriodQuarterly.Checked)
			{
				selection.Cycle.Type = CyraVexTime.CycleType.Quarterly;
			}
			else if (this.rbPeriodHalfAnually.Checked)
			{
				selection.Cycle.Type = CyraVexTime.CycleType.HalfAnually;
			}
			else if (this.rbPeriodYearly.Checked)
			{
				selection.Cycle.Type = CyraVexTime.CycleType.Yearly;
			}

			//	Denní opakování
			if (rbCycleDailyEvery.Checked)
			{
				selection.Cycle.Daily.Type = CyraVexTime.CycleDailyType.EveryNDays;
			}
			else
			{
				// Any state other than "every N days" is stored as EveryOrdinaryDay, and Period is
				// written in both cases.
				selection.Cycle.Daily.Type = CyraVexTime.CycleDailyType.EveryOrdinaryDay;
			}

			selection.Cycle.Daily.Period = Convert.ToInt32(this.nudCycleDailyEvery.Value);

			//	Týdenní opakování
			selection.Cycle.Weekly.Period = Convert.ToInt32(this.nudCycleWeeklyEvery.Value);

			// Day flags are only ever set to true here. An unchecked box leaves the constructor's
			// value for that day on the new object.
			if (this.cbCycleWeeklyMonday.Checked) selection.Cycle.Weekly.Monday = true;
			if (this.cbCycleWeeklyTuesday.Checked) selection.Cycle.Weekly.Tuesday = true;
			if (this.cbCycleWeeklyWednesday.Checked) selection.Cycle.Weekly.Wednesday = true;
			if (this.cbCycleWeeklyThursday.Checked) selection.Cycle.Weekly.Thursday = true;
			if (this.cbCycleWeeklyFriday.Checked) selection.Cycle.Weekly.Friday = true;
			if (this.cbCycleWeeklySaturday.Checked) selection.Cycle.Weekly.Saturday = true;
			if (this.cbCycleWeeklySunday.Checked) selection.Cycle.Weekly.Sunday = true;

			// Měsíční opakování
			if (this.rbCycleMonthlyEvery.Checked)
			{
				// Period comes from the month field of whichever option is checked. DayNumber,
				// Ordinal and DayType below are written in every case, so the stored object also
				// holds the inactive option's values.
				selection.Cycle.Monthly.Type = CyraVexTime.CycleDetailsType.EveryNDay;
				selection.Cycle.Monthly.Period = Convert.ToInt32(this.nudCycleMonthlyEveryMonth.Value);
			}
			else
			{
				selection.Cycle.Monthly.Type = CyraVexTime.CycleDetailsType.InDay;
				selection.Cycle.Monthly.Period = Convert.ToInt32(this.nudCycleMonthlyInDayEveryMonth.Value);
			}
			selection.Cycle.Monthly.DayNumber	= Convert.ToInt32(this.nudCycleMonthlyEveryDay.Value);
			// SelectedIndex is cast straight to the enum. With no item selected it is -1, and the
			// cast stores -1 instead of failing.
			selection.Cycle.Monthly.Ordinal		= (CyraVexTime.CycleOrdinal)this.cbCycleMonthlyIn.SelectedIndex;
			selection.Cycle.Monthly.DayType		= (CyraVexTime.CycleDayType)this.cbCycleMonthlyInDay.SelectedIndex;

			// Čtvrtletné opakování
			if (this.rbCycleQuarterlyEvery.Checked)
			{
				// MonthNumber and Period each have a separate control for each option. DayNumber
				// is always read from the "every" group's day field.
				selection.Cycle.Quarterly.Type = CyraVexTime.CycleDetailsType.EveryNDay;
				selection.Cycle.Quarterly.MonthNumber = Convert.ToInt32(this.nudCycleQuarterlyEveryMonth.Value);
				selection.Cycle.Quarterly.Period = Convert.ToInt32(this.nudCycleQuarterlyEveryQuarter.Value);
			}
			else
			{
				selection.Cycle.Quarterly.Type = CyraVexTime.CycleDetailsType.InDay;
				selection.Cycle.Quarterly.MonthNumber = Convert.ToInt32(this.nudCycleQuarterlyInMonth.Value);
				selection.Cycle.Quarterly.Period = Convert.ToInt32(this.nudCycleQuarterlyInQuarter.Value);
			}
			selection.Cycle.Quarterly.DayNumber	= Convert.ToInt32(this.nudCycleQuarterlyEveryDay.Value);
			selection.Cycle.Quarterly.Ordinal	= (CyraVexTime.CycleOrdinal)this.cbCycleQuarterlyIn.SelectedIndex;
			selection.Cycle.Quarterly.DayType	= (CyraVexTime.CycleDayType)this.cbCycleQuarterlyInDay.SelectedIndex;

			//	Pololetní opakování
			if (this.rbCycleHalfAnuallyEvery.Checked)
			{
				// The half-year options follow the same pattern as the quarterly ones.
				selection.Cycle.HalfAnually.Type = CyraVexTime.CycleDetailsType.EveryNDay;
				selection.Cycle.HalfAnually.MonthNumber = Convert.ToInt32(this.nudCycleHalfAnuallyEveryMonth.Value);
				selection.Cycle.HalfAnually.Period = Convert.ToInt32(this.nudCycleHalfAnuallyEveryHalfYear.Value);
			}
			else
			{
				selection.Cycle.HalfAnually.Type = CyraVexTime.CycleDetailsType.InDay;
				selection.Cycle.HalfAnually.MonthNumber = Convert.ToInt32(this.nudCycleHalfAnuallyInMonth.Value);
				selection.Cycle.HalfAnually.Period = Convert.ToInt32(this.nudCycleHalfAnuallyInHalfYear.Value);
			}
			selection.Cycle.HalfAnually.DayNumber	= Convert.ToInt32(this.nudCycleHalfAnuallyEveryDay.Value);
			selection.Cycle.HalfAnually.Ordinal		= (CyraVexTime.CycleOrdinal) this.cbCycleHalfAnuallyIn.SelectedIndex;
			selection.Cycle.HalfAnually.DayType		= (CyraVexTime.CycleDayType) this.cbCycleHalfAnuallyInDay.SelectedIndex;

			//	Roční opakování
			if (this.rbCycleYearlyEvery.Checked)
			{
				selection.Cycle.Yearly.Type = CyraVexTime.CycleDetailsType.EveryNDay;
				// Adding one turns the 0-based list position into a month number, so index 0 gives
				// 1. An empty selection (-1) gives 0.
				selection.Cycle.Yearly.MonthNumber = this.cbCycleYearlyEveryMonth.SelectedIndex + 1;
			}
			else
			{
				selection.Cycle.Yearly.Type = CyraVexTime.CycleDetailsType.InDay;
				selection.Cycle.Yearly.MonthNumber = this.cbCycleYearlyInMonth.SelectedIndex + 1;
			}
			// DayNumber, Ordinal and DayType are saved whichever yearly option is checked.
			selection.Cycle.Yearly.DayNumber	= Convert.ToInt32(this.nudCycleYearlyEvery.Value);
			selection.Cycle.Yearly.Ordinal		= (CyraVexTime.CycleOrdinal)this.cbCycleYearlyIn.SelectedIndex;
			selection.Cycle.Yearly.DayType		= (CyraVexTime.CycleDayType)this.cbCycleYearlyInDay.SelectedIndex;
			#endregion
		}

		/// <summary>
		///		Metoda vypíše časový interval.
		/// </summary>
		private void Display()
		{
			// BeginUpdate stops the list from repainting while it is cleared and refilled, and
			// EndUpdate at the end draws it once.
			this.lbTimeDisplay.BeginUpdate();
			this.lbTimeDisplay.Items.Clear();

			if (this.selection != null)
			{
				this.tbStartDisplay.Text = selection.GetTimeStartPreview().ToShortDateString();
				if (this.selection.TimeStop.Type != CyraVexTime.PeriodType.Constant)
				{
					this.tbStopDisplay.Text = selection.GetTimeStopPreview().ToShortDateString();
				}
				else
				{
					this.tbStopDisplay.Text = null;
				}

				// A null array leaves the list empty.
				CyraVex.Types.Time.DatePoint[] aPoints = this.selection.ToDatePointArray();
				if (aPoints != null)
				{
					for (int i=0; i<aPoints.Length; i++)
					{
						// At most the first 100 points are listed, followed by "..." and the last
						// point. Example: 250 points give indices 0–99, then at i = 100 the
						// ellipsis and point 249, so 102 items in all. Exactly 100 points give 100
						// items and no ellipsis.
						if (i < 100)
						{
							this.lbTimeDisplay.Items.Add(aPoints[i].ToString());
						}
						else
						{
							this.lbTimeDisplay.Items.Add("...");
							this.lbTimeDisplay.Items.Add(aPoints[aPoints.Length - 1].ToString());
							break;
						}
					}
				}
			}
			else
			{
				// With no selection, both preview boxes are blanked and the list, already cleared
				// above, stays empty.
				this.tbStartDisplay.Text = null;
				this.tbStopDisplay.Text = null;
			}

			this.lbTimeDisplay.EndUpdate();
		}

		/// <summary>
		///		Obsluha události Check, TextChanged, ValueChanged
		/// </summary>
		private void Any_DataModified(object sender, EventArgs e)
		{
			// Shared handler for data controls whose change needs no enabling or visibility logic.
			FireModifiedEvent();
		}

		private void FireModifiedEvent()
		{
			// While Apply is filling the controls, synch is false, so these events neither rebuild
			// selection nor notify listeners.
			if (this.synch)
			{
				// Save must run before Display, because Display reads the selection that Save has
				// just rebuilt.
				this.Save();
				this.Display();

				// Listeners are notified only after selection and the preview have been updated.
				if (OnTimeModified != null)
				{
					OnTimeModified();
				}
			}
		}

		/// <summary>
		///		Obsluha události rbStartTypeConstant_CheckedChanged
		/// </summary>
		private void rbStartTypeConstant_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking a radio also raises CheckedChanged, so the picker is disabled again when
			// the other start option is chosen.
			this.dtpStartBaseTime.Enabled = this.rbStartTypeConstant.Checked;
			FireModifiedEvent();
		}

		/// <summary>
		///		Obsluha události rbStopPeriodTypeConstant_CheckedChanged
		/// </summary>
		private void rbStopPeriodTypeConstant_CheckedChanged(object sender, EventArgs e)
		{
			// The count label and field are usable only for a constant stop, the only case in
			// which Save reads the count.
			this.lblStopCount.Enabled = this.rbStopPeriodTypeConstant.Checked;
			this.nudStopCount.Enabled = this.rbStopPeriodTypeConstant.Checked;
			FireModifiedEvent();
		}

		private void rbStopPeriodTypeRelative_CheckedChanged(object sender, EventArgs e)
		{
			// The stop tab and its preview are visible only for a relative stop.
			this.tabStop.Visible = this.rbStopPeriodTypeRelative.Checked;
			this.lblStopDisplay.Visible = this.rbStopPeriodTypeRelative.Checked;
			this.tbStopDisplay.Visible = this.rbStopPeriodTypeRelative.Checked;

			FireModifiedEvent();
		}

		private void rbStopTypeConstant_CheckedChanged(object sender, EventArgs e)
		{
			FireModifiedEvent();
		}

		/// <summary>
		///		Obsluha události rbPeriodDaily_CheckedChanged
		/// </summary>
		private void rbPeriodDaily_CheckedChanged(object sender, EventArgs e)
		{
			// Each period radio shows its own detail panel. Switching options raises
			// CheckedChanged on both the old and the new radio, so the old panel is hidden, the
			// new one is shown, and FireModifiedEvent runs once for each radio.
			this.pCycleDaily.Visible = this.rbPeriodDaily.Checked;
			this.FireModifiedEvent();
		}

		private void rbPeriodWeekly_CheckedChanged(object sender, EventArgs e)
		{
			this.pCycleWeekly.Visible = this.rbPeriodWeekly.Checked;
			this.FireModifiedEvent();
		}

		private void rbPeriodMonthly_CheckedChanged(object sender, EventArgs e)
		{
			this.pCycleMonthly.Visible = this.rbPeriodMonthly.Checked;
			this.FireModifiedEvent();
		}

		private void rbPeriodQuarterly_CheckedChanged(object sender, EventArgs e)
		{
			this.pCycleQuarterly.Visible = this.rbPeriodQuarterly.Checked;
			this.FireModifiedEvent();
		}

		private void rbPeriodHalfAnually_CheckedChanged(object sender, EventArgs e)
		{
			this.pCycleHalfAnually.Visible = this.rbPeriodHalfAnually.Checked;
			this.FireModifiedEvent();
		}

		private void rbPeriodYearly_CheckedChanged(object sender, EventArgs e)
		{
			this.pCycleYearly.Visible = this.rbPeriodYearly.Checked;
			this.FireModifiedEvent();
		}

		/// <summary>
		///		Obsluha události rbCycleYearlyEvery_CheckedChanged
		/// </summary>
		private void rbCycleYearlyEvery_CheckedChanged(object sender, EventArgs e)
		{
			// Only the controls of the checked yearly option are enabled. The other option's
			// handler runs on the same switch and disables its own controls.
			this.nudCycleYearlyEvery.Enabled = this.rbCycleYearlyEvery.Checked;
			this.lblCycleYearlyEveryDay.Enabled = this.rbCycleYearlyEvery.Checked;
			this.cbCycleYearlyEveryMonth.Enabled = this.rbCycleYearlyEvery.Checked;
			this.FireModifiedEvent();
		}

		/// <summary>
		///		Obsluha události rbCycleYearlyIn_CheckedChanged
		/// </summary>
		private void rbCycleYearlyIn_CheckedChanged(object sender, EventArgs e)
		{
			this.cbCycleYearlyIn.Enabled = this.rbCycleYearlyIn.Checked;
			this.cbCycleYearlyInDay.Enabled = this.rbCycleYearlyIn.Checked;
			this.lblCycleYearlyInMonth.Enabled = this.rbCycleYearlyIn.Checked;
			this.cbCycleYearlyInMonth.Enabled = this.rbCycleYearlyIn.Checked;
			this.FireModifiedEvent();
		}

		/// <summary>
		/// Enables the half-year "every" controls only while that option is checked.
		/// </summary>
		private void rbCycleHalfAnuallyEvery_CheckedChanged(object sender, EventArgs e)
		{
			this.nudCycleHalfAnuallyEveryDay.Enabled = this.rbCycleHalfAnuallyEvery.Checked;
			this.lblCycleHalfAnuallyEveryDay.Enabled = this.rbCycleHalfAnuallyEvery.Checked;
			this.nudCycleHalfAnuallyEveryMonth.Enabled = this.rbCycleHalfAnuallyEvery.Checked;
			this.lblCycleHalfAnuallyEveryMonth.Enabled = this.rbCycleHalfAnuallyEvery.Checked;
			this.lblCycleHalfAnuallyEveryEvery.Enabled = this.rbCycleHalfAnuallyEvery.Checked;
			this.nudCycleHalfAnuallyEveryHalfYear.Enabled = this.rbCycleHalfAnuallyEvery.Checked;
			this.lblCycleHalfAnuallyEveryHalfYear.Enabled = this.rbCycleHalfAnuallyEvery.Checked;

			this.FireModifiedEvent();
		}

		private void rbCycleHalfAnuallyIn_CheckedChanged(object sender, EventArgs e)
		{
			this.cbCycleHalfAnuallyIn.Enabled = this.rbCycleHalfAnuallyIn.Checked;
			this.cbCycleHalfAnuallyInDay.Enabled = this.rbCycleHalfAnuallyIn.Checked;
			this.nudCycleHalfAnuallyInMonth.Enabled = this.rbCycleHalfAnuallyIn.Checked;
			this.lblCycleHalfAnuallyInMonth.Enabled = this.rbCycleHalfAnuallyIn.Checked;
			this.nudCycleHalfAnuallyInHalfYear.Enabled = this.rbCycleHalfAnuallyIn.Checked;
			this.lblCycleHalfAnuallyInHalfYear.Enabled = this.rbCycleHalfAnuallyIn.Checked;
			this.FireModifiedEvent();
		}

		/// <summary>
		/// Enables the quarterly "every" controls only while that option is checked; the "in"
		/// handler below does the matching job for its own controls.
		/// </summary>
		private void rbCycleQuarterlyEvery_CheckedChanged(object sender, EventArgs e)
		{
			this.nudCycleQuarterlyEveryDay.Enabled = this.rbCycleQuarterlyEvery.Checked;
			this.lblCycleQuarterlyEveryDay.Enabled = this.rbCycleQuarterlyEvery.Checked;
			this.nudCycleQuarterlyEveryMonth.Enabled = this.rbCycleQuarterlyEvery.Checked;
			this.lblCycleQuarterlyEveryMonth.Enabled = this.rbCycleQuarterlyEvery.Checked;
			this.lblCycleQuarterlyEveryEvery.Enabled = this.rbCycleQuarterlyEvery.Checked;
			this.nudCycleQuarterlyEveryQuarter.Enabled = this.rbCycleQuarterlyEvery.Checked;
			this.lblCycleQuarterlyEveryQuarter.Enabled = this.rbCycleQuarterlyEvery.Checked;

			this.FireModifiedEvent();
		}

		private void rbCycleQuarterlyIn_CheckedChanged(object sender, EventArgs e)
		{
			this.cbCycleQuarterlyIn.Enabled = this.rbCycleQuarterlyIn.Checked;
			this.cbCycleQuarterlyInDay.Enabled = this.rbCycleQuarterlyIn.Checked;
			this.nudCycleQuarterlyInMonth.Enabled = this.rbCycleQuarterlyIn.Checked;
			this.lblCycleQuarterlyInMonth.Enabled = this.rbCycleQuarterlyIn.Checked;
			this.nudCycleQuarterlyInQuarter.Enabled = this.rbCycleQuarterlyIn.Checked;
			this.lblCycleQuarterlyInQuarter.Enabled = this.rbCycleQuarterlyIn.Checked;
			this.FireModifiedEvent();
		}

		/// <summary>
		///		Obsluha události rbCycleMonthlyEvery_CheckedChanged
		/// </summary>
		private void rbCycleMonthlyEvery_CheckedChanged(object sender, EventArgs e)
		{
			// The "every" group's day and month fields are enabled only while that option is
			// checked. Save still reads the day field in both cases.
			this.nudCycleMonthlyEveryDay.Enabled = this.rbCycleMonthlyEvery.Checked;
			this.lblCycleMonthlyEveryDay.Enabled = this.rbCycleMonthlyEvery.Checked;
			this.nudCycleMonthlyEveryMonth.Enabled = this.rbCycleMonthlyEvery.Checked;
			this.lblCycleMonthlyEveryMonth.Enabled = this.rbCycleMonthlyEvery.Checked;

			this.FireModifiedEvent();
		}

		private void rbCycleMonthlyIn_CheckedChanged(object sender, EventArgs e)
		{
			this.cbCycleMonthlyIn.Enabled = this.rbCycleMonthlyIn.Checked;
			this.cbCycleMonthlyInDay.Enabled = this.rbCycleMonthlyIn.Checked;
			this.lblCycleMonthlyInEvery.Enabled = this.rbCycleMonthlyIn.Checked;
			this.nudCycleMonthlyInDayEveryMonth.Enabled = this.rbCycleMonthlyIn.Checked;
			this.lblCycleMonthlyInMonth.Enabled = this.rbCycleMonthlyIn.Checked;

			this.FireModifiedEvent();
		}

		/// <summary>
		///		Obsluha události rbCycleDailyEvery_CheckedChanged
		/// </summary>
		private void rbCycleDailyEvery_CheckedChanged(object sender, EventArgs e)
		{
			// The day count is editable only for the "every N days" option. Save stores Period
			// either way.
			this.nudCycleDailyEvery.Enabled = this.rbCycleDailyEvery.Checked;
			this.lblCycleDailyEveryDay.Enabled = this.rbCycleDailyEvery.Checked;
			this.FireModifiedEvent();
		}

		private void cbCycleWeeklyFriday_CheckedChanged(object sender, EventArgs e)
		{
			// Pokud není zaškrtnut žádný den, vrátíme hodnotu zpět
			if (!this.cbCycleWeeklyMonday.Checked && 
				!this.cbCycleWeeklyTuesday.Checked &&
				!this.cbCycleWeeklyWednesday.Checked &&
				!this.cbCycleWeeklyThursday.Checked &&
				!this.cbCycleWeeklyFriday.Checked &&
				!this.cbCycleWeeklySaturday.Checked &&
				!this.cbCycleWeeklySunday.Checked)
			{
				// Checking Friday again raises CheckedChanged and re-enters this handler. That
				// call finds a box checked and calls FireModifiedEvent, so clearing the last day
				// still ends in one save, with Friday kept.
				this.cbCycleWeeklyFriday.Checked = true;
			}
			else
			{
				FireModifiedEvent();
			}
		}

		/// <summary>
		/// Monday behaves like Friday: clearing it when no other day is checked re-checks it, and
		/// the nested event then saves.
		/// </summary>
		private void cbCycleWeeklyMonday_CheckedChanged(object sender, EventArgs e)
		{
			// Pokud není zaškrtnut žádný den, vrátíme hodnotu zpět
			if (!this.cbCycleWeeklyMonday.Checked && 
				!this.cbCycleWeeklyTuesday.Checked &&
				!this.cbCycleWeeklyWednesday.Checked &&
				!this.cbCycleWeeklyThursday.Checked &&
				!this.cbCycleWeeklyFriday.Checked &&
				!this.cbCycleWeeklySaturday.Checked &&
				!this.cbCycleWeeklySunday.Checked)
			{
				this.cbCycleWeeklyMonday.Checked = true;
			}
			else
			{
				FireModifiedEvent();
			}
		}
	}
}

/*
 * Represents a calendar date as an integer day count, internalDate, that SetDate(DateTime) takes
 * from the OLE Automation date minus 2, so 0 is 1 January 1900 and 36524 is 1 January 2000. The
 * year, month and day fields cache the same date with the year stored as an offset from 2000;
 * ComputeYearMonthDay rebuilds them from the count and SerialDate rebuilds the count from them. At
 * the end of ComputeYearMonthDay, CorrectPeriod snaps the date to the start of its granularity
 * period. Week numbers come from the static WeekModel, whose single cached lookup every DatePoint
 * reads and overwrites.
 */
using System;

namespace CyraVex.Types.Time
{
    public class DatePoint : IComparable
    {
        /// <summary>
        /// Years are kept as offsets from this one; since 2000 is a multiple of 400, IsLeapYear
        /// gives the right answer on the offset itself, e.g. -100 (1900) is not leap and 0 (2000)
        /// is.
        /// </summary>
        private const Int32 YEAR2000 = 2000;
        /// <summary>
        /// Day count of 1 January 2000: 100 years of 365 days plus the 24 leap days from 1904 to
        /// 1996.
        /// </summary>
        private const Int32 YEAR2000_BASE = 36524;
        private const Int32 DAYSINYEAR365 = 365;

        // fields
        private Granularity granularity;
        /// <summary>
        /// Day count from 1 January 1900 (0); hashing, ordering and the week tables all work on
        /// this value.
        /// </summary>
        private Int32 internalDate;

        // cash fields
        private Int32 year, month, day;

        // days between 1 Januari and beginning of a month
        private static readonly Int32[] DaysToMonth365 =
        {
            0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365
        };
        /// <summary>
        /// Leap-year version of the table above; index month-1 gives the offset of that month's
        /// first day and index 12 gives the year length that ComputeYearMonthDay uses to detect a
        /// year overflow.
        /// </summary>
        private static readonly Int32[] DaysToMonth366 =
        {
            0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366
        };

        public static DatePoint CreateNextPeriod(DatePoint baseDate)
        {
            DatePoint result = new DatePoint(baseDate);
            result.NextPeriod();
            // NextPeriod changes only internalDate for daily and weekly steps, leaving year, month
            // and day stale; reassigning Date recomputes them and snaps the result to the period
            // start.
            result.Date = result.Date; // correct period
            return result;
        }

        public DatePoint()
        {
            granularity = Granularity.Daily;
            internalDate = 0;
            // Offset -100 with month 1 and day 1 is 1 January 1900, matching internalDate 0.
            year = -100;
            month = 1;
            day = 1;
        }

        public DatePoint(DatePoint datePoint)
        {
            // The cached fields are copied as they are, not recomputed from internalDate.
            granularity = datePoint.granularity;
            internalDate = datePoint.internalDate;
            year = datePoint.year;
            month = datePoint.month;
            day = datePoint.day;
        }

        /// <summary>
        /// With a coarse granularity the count is snapped, e.g. Monthly with a mid-month count
        /// moves internalDate back to the 1st of that month.
        /// </summary>
        public DatePoint(Granularity granularity, Int32 date)
        {
            this.granularity = granularity;
            internalDate = date;
            // compute YMD representation
            ComputeYearMonthDay();
        }

        public DatePoint(DateTime date)
        {
            granularity = Granularity.Daily;
            SetDate(date);
        }

        public DatePoint(Int32 year, Int32 month, Int32 day)
        {
            granularity = Granularity.Daily;
            SetDate(year, month, day);
        }

        public Int32 Date
        {
            set
            {
                internalDate = value;
                ComputeYearMonthDay();
            }
            get
            {
                return internalDate;
            }
        }

        public Int32 SetDate(DateTime dateTime)
        {
            // The cast drops the fractional part (time of day); subtracting 2 moves OA day 2, 1
            // January 1900, to 0.
            internalDate = (Int32)dateTime.ToOADate() - 2;
            ComputeYearMonthDay();
            return internalDate;
        }

        public Int32 SetDate(Int32 year, Int32 week)
        {
            // fill cash table
            WeekModel.SetDate(year, week);
            // WeekModel leaves -1 here when the year and week are not in its table; then -1 is
            // returned and year, month and day keep their previous values.
            internalDate = WeekModel.weekBeginning;
            if (internalDate != -1)
            {
                // compute YMD representation
                ComputeYearMonthDay();
            }
            return internalDate;
        }

        public Int32 SetDate(Int32 year, Int32 month, Int32 day)
        {
            // compute year in current format
            this.year = year - YEAR2000;
            this.month = month;
            // Day is held at 1 so SerialDate yields the first of the month, and the requested day
            // is added as an offset; out-of-month days roll over, e.g. (2023, 1, 32) gives 1
            // February 2023 and (2023, 1, 0) gives 31 December 2022.
            this.day = 1;

            // correct month
            while (this.month > 12)
            {
                // Months past 12 carry into the year, e.g. month 14 of 2023 becomes month 2 of
                // 2024; the next loop borrows the same way for month 0 or below.
                this.year++;
                this.month -= 12;
            }

            while (this.month < 1)
            {
                this.year--;
                this.month += 12;
            }
            // compute internal date
            internalDate = SerialDate() + day - 1;
            // compute YMD representation
            ComputeYearMonthDay();

            return internalDate;
        }

        public DateTime GetDateTime()
        {
            // Inverse of SetDate(DateTime); the result is always at midnight.
            return DateTime.FromOADate(internalDate + 2);
        }

        public Int32 ResolveDate(DatePoint baseDate, DatePointDescriptor dateDescription)
        {
            return ResolveDate(baseDate, dateDescription, granularity);
        }

        public Int32 ResolveDate(DatePoint baseDate, DatePointDescriptor dateDescription,
            Granularity granularity)
        {

            day = baseDate.day;
            month = baseDate.month;
            year = baseDate.year;
            this.granularity = granularity;
            // The base date is first snapped to its period start, so relative offsets count from
            // e.g. the 1st of the month under Monthly.
            CorrectPeriod();

            // An absolute year is a full calendar year such as 2024; a relative one is added to
            // the stored offset and YEAR2000 turns it back into a full year, because SetDate
            // expects one.
            if (dateDescription.YearIsAbsolute)
                year = dateDescription.YearDescriptor;
            else
                year += dateDescription.YearDescriptor + YEAR2000;

            if (dateDescription.MonthIsAbsolute)
                month = dateDescription.MonthDescriptor;
            else
                month += dateDescription.MonthDescriptor;

            if (dateDescription.DayIsAbsolute)
                day = dateDescription.DayDescriptor;
            else
                day += dateDescription.DayDescriptor;

            // Example: base 15 November 2023, Monthly, relative month +3 and relative day 0 gives
            // year 2023, month 14, day 1, which SetDate turns into 1 February 2024.
            return SetDate(year, month, day);
        }

        public Int32 Year
        {
            get { return YEAR2000 + year; }
        }

        public Int32 Month
        {
            get { return month; }
        }

        public Int32 Quarter
        {
            // Month 4 gives (4+2)/3 = 2, the second quarter.
            get { return (month+2) /3; }
        }

        public Int32 HalfAnnual
        {
            // Month 7 gives (7+5)/6 = 2, the second half year.
            get { return (month + 5) /6; }
        }

        public Int32 Day
        {
            get { return day; }
        }

        public Int32 WeekDay
        {
            // Day 0, 1 January 1900, was a Monday, so this yields 1 for Monday through 7 for
            // Sunday on non-negative counts; negative counts give a negative or zero remainder and
            // values from -5 to 1.
            get { return ((internalDate % 7) + 1); }
        }

        /// <summary>
        /// день недели в календарьном ISO8601 представлении
        /// </summary>
        public Int32 CalendarWeekDay
        {
            get { return ((internalDate % 7) + 1); }
        }

        /// <summary>
        /// номер недели в календарьном ISO8601 представлении
        /// </summary>
        public Int32 WeekNumber
        {
            get 
            {
                // The WeekModel lookup is redone only when its cached date is not this one, so two
                // DatePoints read alternately keep recomputing it.
                if (internalDate != WeekModel.weekInternalDate)
                    WeekModel.ComputeWeekSystem(internalDate);
                return WeekModel.weekNumber;
            }
        }

        /// <summary>
        /// год недели в календарьном ISO8601 представлении
        /// </summary>
        public Int32 WeekYear
        {
            get
            {
                if (internalDate != WeekModel.weekInternalDate)
                    WeekModel.ComputeWeekSystem(internalDate);
                return WeekModel.weekYear;
            }
        }

        public Granularity Granularity
        {
            get
            {
                return granularity;
            }
            set
            {
                if (granularity != value)
                {
                    granularity = value;
                    // Snapping loses detail: switching 17 May to Monthly gives 1 May, and
                    // switching back to Daily does not restore the 17th.
                    CorrectPeriod();
                }
            }
        }

        private static bool IsLeapYear(Int32 year)
        {
            // leap year if not divisible by 4, unless last
            // decimal is zero, and then only when divisible by 400.
            if ((year & 3) != 0)
                return false;
            if ((year % 100) != 0)
                return true;
            return (year % 400) == 0;
        }

        private void ComputeYearMonthDay()
        {
            // compute YMD representation
            Int32 old;
            if (internalDate < YEAR2000_BASE)
            {
                // First guess of the year offset for dates before 2000; the loops below correct it
                // by whole years.
                year = (internalDate + 1 - YEAR2000_BASE) / DAYSINYEAR365 - 1; 
                old = YEAR2000_BASE + year * DAYSINYEAR365 + ((year / 4) - (year / 100) + (year / 400));
            }
            else
            {
                // The -1 keeps the last day of leap year 2000 in year 0: 36889 gives 364/365 = 0
                // instead of 1.
                year = (internalDate - 1 - YEAR2000_BASE) / DAYSINYEAR365;
                old = YEAR2000_BASE + year * DAYSINYEAR365 + ((((year - 1) / 4) - ((year - 1) / 100) + ((year - 1) / 400)) + (year == 0 ? 0 : 1));
            }
            // Zero-based day within the guessed year; 0 is 1 January.
            Int32 yearday = internalDate - old;

            // correct year
            while (yearday < 0)
            {
                year--;


                old = YEAR2000_BASE + year * DAYSINYEAR365 + ((((year - 1) / 4) - ((year - 1) / 100) + ((year - 1) / 400)) + (year == 0 ? 0 : 1));
                yearday = internalDate - old;
            }
            // Leap-year choice must follow each year change, because the year length in index 12
            // decides whether to move on.
            Int32[] dayInMonth = IsLeapYear(year) ?
                DaysToMonth366 : DaysToMonth365;
            // correct year
            while (yearday >= dayInMonth[12])
            {
                year++;
                yearday -= dayInMonth[12];
                dayInMonth = IsLeapYear(year) ? DaysToMonth366 : DaysToMonth365;
            }

            // Starting the month scan at June skips five comparisons for days in the second half
            // of the year.
            month = (yearday > dayInMonth[5]) ? 6 : 1;

            while (month < 12)
            {
                if (yearday < dayInMonth[month])
                    break;
                month++;
            }
            // Example in leap year 2000: yearday 59 stops the scan at month 2 (59 < 60) and gives
            // day 59 - 31 + 1 = 29, i.e. 29 February.
            day = yearday - dayInMonth[month - 1] + 1;

            // Recomputing the fields ends with a snap to the granularity, so setting Date under
            // Monthly always lands on a month start.
            CorrectPeriod();
        }

        private void CorrectPeriod()
        {
            switch (granularity)
            {
                case Granularity.Monthly:
                    day = 1;
                    internalDate = SerialDate();
                    break;
                case Granularity.Weekly:
                    internalDate = SerialDate();
                    // The static week cache is reused when it already holds this date.
                    if (internalDate != WeekModel.weekInternalDate)
                        WeekModel.ComputeWeekSystem(internalDate);
                    if (WeekModel.weekBeginning != internalDate)
                    {
                        internalDate = WeekModel.weekBeginning;
                        // Marking the cache for the new week start lets the nested
                        // ComputeYearMonthDay and its CorrectPeriod find weekBeginning equal to
                        // internalDate and stop without another search.
                        WeekModel.weekInternalDate = internalDate;
                        ComputeYearMonthDay();
                    }

                    break;
                case Granularity.Quarterly:
                    day = 1;
                    // Months are moved back to the quarter start, e.g. month 8 gives (8-1)%3 = 1
                    // and becomes 7.
                    int correctMonth = (month - 1) % 3;
                    if (correctMonth != 0)
                        month -= correctMonth;
                    internalDate = SerialDate();
                    break;
                case Granularity.HalfAnnual:
                    day = 1;
                    month = (month <= 6) ? 1 : 7;
                    internalDate = SerialDate();
                    break;
                case Granularity.Yearly:
                    day = 1;
                    month = 1;
                    internalDate = SerialDate();
                    break;
                case (Granularity.Constant):
                    // Constant collapses every date to count 1 while the cached year, month and
                    // day are left as they were.
                    internalDate = 1;
                    break;
                default: break;
            }
        }

        public void NextPeriod()
        {
            switch (granularity)
            {
                default:
                    break;
                case Granularity.Daily:
                case Granularity.Constant:
                case Granularity.Continuous:
                    // Only the count moves here; year, month and day stay stale until Date is
                    // reassigned, as CreateNextPeriod does.
                    internalDate++;
                    break;
                case Granularity.Weekly:
                    internalDate += 7;
                    break;
                case Granularity.Monthly:
                    if (month == 12)
                    {
                        month = 1;
                        year++;
                    }
                    else
                        month++;
                    internalDate = SerialDate();
                    break;
                case Granularity.Quarterly:
                    // From October, 10 + 3 = 13 wraps to January of the next year.
                    month += 3;
                    if (month >= 12)
                    {
                        month = 1;
                        year++;
                    }
                    internalDate = SerialDate();
                    break;
                case Granularity.HalfAnnual:
                    month += 6;
                    // From July, 7 + 6 = 13 wraps to January of the next year.
                    if (month > 12)
                    {
                        month = 1;
                        year++;
                    }
                    internalDate = SerialDate();
                    break;
                case Granularity.Yearly:
                    year++;
                    internalDate = SerialDate();
                    break;
            }
        }

        /// <summary>
        /// Converts the cached offset, month and day back to a count. Example: offset -4 (1996)
        /// gives 36524 - 1460 - 1 = 36063 for 1 January, four years holding one leap day earlier;
        /// offset 5 (2005) gives 36524 + 1825 + 2 = 38351, counting 2000 and 2004.
        /// </summary>
        private Int32 SerialDate()
        {
            Int32 temp;
            if (year < 0)
                temp = YEAR2000_BASE + year * DAYSINYEAR365 + ((year / 4) - (year / 100) + (year / 400));
            else
                temp = YEAR2000_BASE + year * DAYSINYEAR365 + ((((year - 1) / 4) - ((year - 1) / 100) + ((year - 1) / 400)) + (year == 0 ? 0 : 1));
            if (IsLeapYear(year))
                temp += DaysToMonth366[month - 1];
            else
                temp += DaysToMonth365[month - 1];
            return temp + day - 1;
        }

        public override String ToString()
        {
            // Month and day are padded to two digits, e.g. "2024-03-07"; the year is not padded.
            return (year + YEAR2000).ToString() + ((month > 9) ? "-" : "-0") + month.ToString() + ((day > 9) ? "-" : "-0" ) + day.ToString();
        }

        public String ToString(String formatString)
        {
            if (formatString == null)
                return ToString();
            // A non-null format goes through DateTime formatting under the current culture.
            return GetDateTime().ToString(formatString);
        }

        public override Int32 GetHashCode()
        {
            return internalDate;
        }

        public override Boolean Equals(Object obj)
        {
            // The type test is needed because CompareTo returns 0 for null or a non-DatePoint.
            return (obj is DatePoint) && CompareTo(obj) == 0;
        }

        public Int32 CompareTo(Object obj)
        {
            Int32 temp;
            DatePoint datePoint = obj as DatePoint;
            if (datePoint == null)
                temp = 0;
            else
                temp = internalDate - datePoint.internalDate;
            return temp;
        }

        public static DatePoint Now()
        {
            return new DatePoint(DateTime.Now);
        }

        public Int32 AddDate(Double years, Double months, Double days)
        {
            // Fractions are truncated toward zero and NaN counts as 0, e.g. 1.9 months adds one
            // month.
            Int32 yearNum = (Double.IsNaN(years)) ? 0 : (Int32)(years);
            Int32 monthNum = (Double.IsNaN(months)) ? 0 : (Int32)(months);
            Int32 dayNum = (Double.IsNaN(days)) ? 0 : (Int32)(days);
            // Overflow is left to SetDate: 31 January 2024 plus one month becomes (2024, 2, 31),
            // i.e. 2 March 2024.
            return SetDate(year + YEAR2000 + yearNum,
                 month + monthNum, day + dayNum);
        }

        public static Int32 DateDiff(DatePoint first, DatePoint second, Char type)
        {
            // Both branches count whole periods and differ only in sign; the type letter is
            // case-insensitive.
            if (second.internalDate >= first.internalDate)
            {
                switch (Char.ToLower(type))
                {
                    case 'd' : return second.internalDate - first.internalDate;
                    case 'm' :
                        {
                            // Example: 31 January to 15 March 2024 gives 2 - 1 = 1, and 15 < 31
                            // adds nothing, so 1 whole month.
                            Int32 result = (second.year - first.year) * 12 + (second.month - first.month) - 1;
                            if (second.day >= first.day)
                                result++;
                            return result;
                        }

                    case 'y' :
                        {
                            // Example: 10 May 2020 to 9 May 2024 gives 4 - 1 = 3; the months are
                            // equal and 9 < 10, so 3 whole years.
                            Int32 result = second.year - first.year - 1;
                            if (second.month > first.month) 
                            {
                                result++;
                            }
                            else if ((second.month == first.month) && (second.day >= first.day))
                            {
                                result++;
                            }
                            return result;
                        }
                }
            }
            else  // negative dates/differences 
            {
                switch (Char.ToLower(type))
                {
                    case 'd': return -(first.internalDate - second.internalDate);
                    case 'm':
                        {
                            Int32 result = (first.year - second.year) * 12 + (first.month - second.month) - 1;
                            if (first.day >= second.day)
                                result++;
                            return -result;
                        }

                    case 'y':
                        {
                            Int32 result = first.year - second.year - 1;
                            if (first.month > second.month)
                            {
                                result++;
                            }
                            else if ((first.month == second.month) && (first.day >= second.day))
                            {
                                result++;
                            }
                            return -result;
                        }
                }
            }
            // Reached only for a type letter other than d, m or y.
            return Int32.MinValue;
        }

    }
}

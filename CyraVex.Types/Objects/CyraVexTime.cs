/*
 * Models a recurring schedule and expands it into calendar days. A start (the current date or a
 * fixed base time) and a stop are each shifted by year, month and day offsets and aligned to a
 * month, quarter, half-year or year, in an order set by their priority. The stop caps either the
 * number of hits or the end date. A cycle picks the days within that span, and ToDatePointArray
 * returns one daily DatePoint per hit. FromXml and ToXml round-trip every setting, with FromXml
 * also accepting an older attribute layout, while CompareTo and Clone walk the same fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using CyraVex.Types.Util;
using CyraVex.Types.Time;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace CyraVex.Types.Objects
{
    /// <summary>
    /// Every setting sits in nested objects that the constructor creates, and FromXml, ToXml,
    /// CompareTo and Clone each list those settings by hand. A new setting has to be added to all
    /// four places. Otherwise it is lost on an XML round trip, ignored when comparing, or left at
    /// its default in a copy.
    /// </summary>
    public class CyraVexTime : IXmlSerializable, ICloneable, IComparable
    {
        #region Enums

        /// <summary>
        /// The declared values are 0 and 2, and the integer is what ToXml writes. FromXml turns any
        /// stored number other than 2 into Today, while SetBaseTime turns any source value other
        /// than Today into Constant, so an undeclared value does not survive either path unchanged.
        /// </summary>
        public enum TimeType
        {
            /// <summary>
            /// The start date is read from DateTime.Now each time a preview or the expansion runs,
            /// so the same settings give different days on different dates; BaseTime is still kept
            /// and written to XML.
            /// </summary>
            Today = 0,
            /// <summary>
            /// The start is BaseTime itself; ToDatePointArray drops its time of day, while the
            /// preview methods keep it.
            /// </summary>
            Constant = 2,
            // Other names callers use: Macro for the start that follows the current date, Absolute
            // for a fixed base time.
            Macro = Today,
            Absolute = Constant
        };

        /// <summary>
        /// Chooses how ToDatePointArray ends the expansion: by a number of hits or by an end date.
        /// </summary>
        public enum PeriodType
        {
            /// <summary>
            /// Stops after TimeStop.Count days have been produced. The stop's adjust and align
            /// settings still compute an end date, but the count loops never compare against it.
            /// </summary>
            Constant,
            /// <summary>
            /// Ignores Count and produces every hit up to the end date, which is the base date
            /// (today or BaseTime) shifted and aligned by the stop's own Adjust and Align.
            /// </summary>
            Relative
        };

        /// <summary>
        /// Decides whether offsets or alignment apply first; the two orders can give different
        /// dates for the same settings.
        /// </summary>
        public enum PeriodPriority
        {
            /// <summary>
            /// Align first, then add the offsets: with Month alignment and Day -1, 15 May becomes 1
            /// May and then 30 April.
            /// </summary>
            Align,
            /// <summary>
            /// Offsets first, then align: the same settings turn 15 May into 14 May and then 1 May.
            /// </summary>
            Adjust
        };

        /// <summary>
        /// The numeric values are what ToXml writes and FromXml reads back, so renumbering them
        /// changes how stored schedules load.
        /// </summary>
        public enum CycleType
        {
            Daily = 0,
            Weekly = 1,
            Monthly = 2,
            Quarterly = 3,
            HalfAnually = 4,
            Yearly = 5,
            /// <summary>
            /// Minutely and Hourly are stored, serialized, compared and cloned, but
            /// ToDatePointArray has no branch for them and returns an empty array.
            /// </summary>
            Minutely = 6,
            Hourly = 7,
        };

        /// <summary>
        /// Only stored, serialized, compared and cloned in this file; nothing here turns it into
        /// dates.
        /// </summary>
        public enum CycleMinutelyType
        {
            EveryNMinutes,
            EveryNMinuteAfterFullHoure
        };

        /// <summary>
        /// Selects the stepping rule of the Daily cycle in ToDatePointArray.
        /// </summary>
        public enum CycleDailyType
        {
            /// <summary>
            /// Each hit is Period days after the previous one, starting on the computed start date.
            /// </summary>
            EveryNDays,
            /// <summary>
            /// Walks one day at a time and keeps Monday to Friday; the Daily Period is not read on
            /// this path.
            /// </summary>
            EveryOrdinaryDay,
            // Names the time control uses.
            Every = EveryNDays,
            EveryWorkingDay = EveryOrdinaryDay
        };

        /// <summary>
        /// ToDatePointArray tests Monday to Sunday with a range check (&gt;= Monday and &lt;=
        /// Sunday). These seven must stay consecutive, in this order, between Day and OrdinaryDay.
        /// </summary>
        public enum CycleDayType
        {
            /// <summary>
            /// With Day, the ordinal becomes an offset from the 1st (First gives the 1st, Third the
            /// 3rd), and Last gives the final day of the month.
            /// </summary>
            Day,
            Monday,
            Tuesday,
            Wednesday,
            Thursday,
            Friday,
            Saturday,
            Sunday,
            /// <summary>
            /// Matches Monday to Friday; the ordinal then counts matching days passed, not calendar
            /// weeks.
            /// </summary>
            OrdinaryDay,
            /// <summary>
            /// Matches Saturday and Sunday, counted the same way as OrdinaryDay.
            /// </summary>
            WeekendDay
        };

        /// <summary>
        /// Picks between a fixed day number and an ordinal day pattern for the monthly, quarterly,
        /// half-yearly and yearly cycles.
        /// </summary>
        public enum CycleDetailsType
        {
            /// <summary>
            /// Uses DayNumber in the chosen month. A month too short for that number makes the
            /// DateTime constructor throw, and the expansion catches this and skips the month.
            /// </summary>
            EveryNDay = 0,
            /// <summary>
            /// Uses Ordinal together with DayType; DayNumber is ignored.
            /// </summary>
            InDay = 1,
            // Names the time control uses.
            Every = EveryNDay,
            In = InDay
        }

        /// <summary>
        /// The integer value is used as an offset. It is added as days for CycleDayType.Day,
        /// multiplied by seven for a weekday, and compared with the count of matching days already
        /// passed for OrdinaryDay and WeekendDay.
        /// </summary>
        public enum CycleOrdinal
        {
            /// <summary>
            /// Value 0, so First adds nothing to the first match found from the 1st of the month.
            /// </summary>
            First,
            Second,
            Third,
            Fourth,
            /// <summary>
            /// Never used as an offset; instead it makes the search start at the month's last day
            /// and move backward.
            /// </summary>
            Last
        };

        #endregion

        #region Classes
        /// <summary>
        /// Settings of the minute cycle; kept and serialized but not expanded into dates.
        /// </summary>
        public class CycleMinutely
        {
            /// <summary>
            /// Starts as EveryNMinuteAfterFullHoure, the same value FromXml falls back to when the
            /// attribute is missing.
            /// </summary>
            private CycleMinutelyType type = CycleMinutelyType.EveryNMinuteAfterFullHoure;
            /// <summary>
            /// Starts at 0, unlike the other cycles' period of 1; FromXml also falls back to 0
            /// here.
            /// </summary>
            private int period;

            #region Properties
            public CycleMinutelyType Type
            {
                get { return type; }
                set { type = value; }
            }
            public int Period
            {
                get { return period; }
                set { period = value; }
            }
            #endregion
        }

        /// <summary>
        /// Settings of the hour cycle; only Period exists, and nothing in this file expands it.
        /// </summary>
        public class CycleHourly
        {
            private int period = 1;

            #region Properties
            public int Period
            {
                get { return period; }
                set { period = value; }
            }
            #endregion
        }

        /// <summary>
        /// Settings for the Daily cycle, read by ToDatePointArray.
        /// </summary>
        public class CycleDaily
        {
            private CycleDailyType type;

            /// <summary>
            /// Day step for EveryNDays: with Period 2 and a start on the 3rd, the hits fall on the
            /// 3rd, 5th, 7th and so on.
            /// </summary>
            private int period = 1;

            #region Properties
            public CycleDailyType Type
            {
                get { return type; }
                set { type = value; }
            }
            public int Period
            {
                get { return period; }
                set { period = value; }
            }
            #endregion
        }

        /// <summary>
        /// Weekday flags plus a week interval for the Weekly cycle. With no flag set,
        /// ToDatePointArray produces no days for this cycle.
        /// </summary>
        public class CycleWeekly
        {
            private bool monday;
            private bool tuesday;
            private bool wednesday;
            private bool thursday;
            private bool friday;
            private bool saturday;
            private bool sunday;
            /// <summary>
            /// Week interval: after each Sunday the walk skips Period - 1 whole weeks, so Period 2
            /// means every other Monday-to-Sunday week.
            /// </summary>
            private int period = 1;

            #region Properties
            public int Period
            {
                get { return period; }
                set { period = value; }
            }
            public bool Monday
            {
                get { return monday; }
                set { monday = value; }
            }
            public bool Tuesday
            {
                get { return tuesday; }
                set { tuesday = value; }
            }
            public bool Wednesday
            {
                get { return wednesday; }
                set { wednesday = value; }
            }
            public bool Thursday
            {
                get { return thursday; }
                set { thursday = value; }
            }
            public bool Friday
            {
                get { return friday; }
                set { friday = value; }
            }
            public bool Saturday
            {
                get { return saturday; }
                set { saturday = value; }
            }
            public bool Sunday
            {
                get { return sunday; }
                set { sunday = value; }
            }
            #endregion
        }

        /// <summary>
        /// Settings of the month cycle. Type decides whether DayNumber or the Ordinal and DayType
        /// pair is read; the other is kept but ignored.
        /// </summary>
        public class CycleMonthly
        {
            private CycleDetailsType type;
            /// <summary>
            /// Day of the month for EveryNDay, 1 by default; months that do not have this day are
            /// skipped.
            /// </summary>
            private int dayNumber = 1;
            /// <summary>
            /// Months between hits; each step moves from the 1st of the current month by this many
            /// months.
            /// </summary>
            private int period = 1;

            /// <summary>
            /// Ordinal and DayType start at First and Day, so an InDay setting left at its defaults
            /// hits the 1st of each month.
            /// </summary>
            private CycleOrdinal ordinal;
            private CycleDayType dayType;

            #region Properties
            public CycleDetailsType Type
            {
                get { return type; }
                set { type = value; }
            }
            public int DayNumber
            {
                get { return dayNumber; }
                set { dayNumber = value; }
            }
            public int Period
            {
                get { return period; }
                set { period = value; }
            }
            public CycleOrdinal Ordinal
            {
                get { return ordinal; }
                set { ordinal = value; }
            }
            public CycleDayType DayType
            {
                get { return dayType; }
                set { dayType = value; }
            }
            #endregion
        }

        /// <summary>
        /// Same as the month cycle, plus MonthNumber to pick a month inside each quarter; Period
        /// counts quarters, stepping three months each.
        /// </summary>
        public class CycleQuarterly
        {
            private CycleDetailsType type;
            private int dayNumber = 1;
            /// <summary>
            /// Month within the quarter, counted from 1. The expansion takes the quarter's first
            /// month and adds MonthNumber - 1, so 2 picks February, May, August or November.
            /// </summary>
            private int monthNumber = 1;
            private int period = 1;
            private CycleOrdinal ordinal;
            private CycleDayType dayType;

            #region Properties
            public CycleDetailsType Type
            {
                get { return type; }
                set { type = value; }
            }
            public int DayNumber
            {
                get { return dayNumber; }
                set { dayNumber = value; }
            }
            public int MonthNumber
            {
                get { return monthNumber; }
                set { monthNumber = value; }
            }
            public int Period
            {
                get { return period; }
                set { period = value; }
            }
            public CycleOrdinal Ordinal
            {
                get { return ordinal; }
                set { ordinal = value; }
            }
            public CycleDayType DayType
            {
                get { return dayType; }
                set { dayType = value; }
            }
            #endregion
        }

        /// <summary>
        /// Half-year cycle settings, laid out like the quarter cycle; Period counts half-years of
        /// six months each.
        /// </summary>
        public class CycleHalfAnual
        {
            private CycleDetailsType type;
            private int dayNumber = 1;
            /// <summary>
            /// Month within the half-year, counted from 1: 1 picks January or July, and 6 picks
            /// June or December.
            /// </summary>
            private int monthNumber = 1;
            private int period = 1;
            private CycleOrdinal ordinal;
            private CycleDayType dayType;

            #region Properties

            public CycleDetailsType Type
            {
                get { return type; }
                set { type = value; }
            }
            public int DayNumber
            {
                get { return dayNumber; }
                set { dayNumber = value; }
            }
            public int MonthNumber
            {
                get { return monthNumber; }
                set { monthNumber = value; }
            }
            public int Period
            {
                get { return period; }
                set { period = value; }
            }
            public CycleOrdinal Ordinal
            {
                get { return ordinal; }
                set { ordinal = value; }
            }
            public CycleDayType DayType
            {
                get { return dayType; }
                set { dayType = value; }
            }
            #endregion
        }

        /// <summary>
        /// Yearly cycle settings. There is no Period, so the expansion always steps one year.
        /// </summary>
        public class CycleYearly
        {
            private CycleDetailsType type;
            private int dayNumber = 1;
            /// <summary>
            /// Calendar month, 1 to 12, used directly as the month of each yearly hit.
            /// </summary>
            private int monthNumber = 1;
            private CycleOrdinal ordinal;
            private CycleDayType dayType;

            #region Properties
            public CycleDetailsType Type
            {
                get { return type; }
                set { type = value; }
            }
            public int DayNumber
            {
                get { return dayNumber; }
                set { dayNumber = value; }
            }
            public int MonthNumber
            {
                get { return monthNumber; }
                set { monthNumber = value; }
            }
            public CycleOrdinal Ordinal
            {
                get { return ordinal; }
                set { ordinal = value; }
            }
            public CycleDayType DayType
            {
                get { return dayType; }
                set { dayType = value; }
            }
            #endregion
        }
        #endregion

        #region Fields

        /// <summary>
        /// The three parts are created in the constructor and dereferenced without null checks
        /// throughout, so none may be null when a date or serialization method runs.
        /// </summary>
        private CyraVexTimeStart timeStart;
        /// <summary>
        /// The same object is handed to timeStart at construction and stays referenced there.
        /// </summary>
        private CyraVexTimeStop timeStop;
        /// <summary>
        /// Holds settings for every cycle kind at once; only the one named by Cycle.Type drives
        /// expansion and serialization.
        /// </summary>
        private CyraVexTimeCycle cycle;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the default schedule: start today, stop after one hit, and a Daily cycle with a
        /// one-day step, so ToDatePointArray yields today's date alone.
        /// </summary>
        public CyraVexTime ()
            : base()
        {
            // TimeStop is created first because CyraVexTimeStart takes it as a constructor
            // argument and keeps that reference.
            TimeStop = new CyraVexTimeStop();
            TimeStart = new CyraVexTimeStart(this.TimeStop);
            Cycle = new CyraVexTimeCycle();
        }

        /// <summary>
        /// Defaults are set first, then FromXml overwrites only the values it finds, so anything
        /// missing from the XML keeps the constructor's setting.
        /// </summary>
        public CyraVexTime (XmlReader xml)
            : this()
        {
            this.FromXml(xml);
        }

        #endregion

        #region Public

        /// <summary>
        /// The setter accepts any object; the date and serialization methods read it without a null
        /// check.
        /// </summary>
        public CyraVexTimeStart TimeStart
        {
            get { return timeStart; }
            set { timeStart = value; }
        }

        /// <summary>
        /// Replacing this object does not update TimeStart.TimeStop, which keeps the object passed
        /// when the start was built.
        /// </summary>
        public CyraVexTimeStop TimeStop
        {
            get { return timeStop; }
            set { timeStop = value; }
        }

        public CyraVexTimeCycle Cycle
        {
            get { return cycle; }
            set { cycle = value; }
        }

        /// <summary>
        /// Builds a single-day schedule: a fixed start with the constructor's one-hit stop and
        /// one-day Daily cycle, so ToDatePointArray returns just the date part of dateTime.
        /// </summary>
        public static CyraVexTime CreatePoint (DateTime dateTime)
        {
            // The nested initializer without new assigns into the TimeStart object the constructor
            // created rather than replacing it, so its link to TimeStop stays intact.
            return new CyraVexTime() { TimeStart = { Type = TimeType.Constant, BaseTime = dateTime } };
        }

        /// <summary>
        /// Builds a schedule from dateBegin to dateEnd at the given granularity. It counts how many
        /// periods fit by stepping DatePoint periods, then stores that number as a fixed hit count
        /// with the matching cycle kind.
        /// </summary>
        public static CyraVexTime CreateDateRange (DateTime dateBegin, DateTime dateEnd, Granularity granularity)
        {
            DatePoint dpBegin = new DatePoint(dateBegin);
            DatePoint dpEnd = new DatePoint(dateEnd);
            // Only dpBegin gets the granularity, because it is the one stepped by
            // CreateNextPeriod; dpEnd supplies only its Date for the comparison.
            dpBegin.Granularity = granularity;

            // If dateBegin already lies after dateEnd, the loop never runs and count stays 0,
            // which the Count setter raises to 1.
            int count = 0;
            while (dpBegin.Date <= dpEnd.Date)
            {
                count++;
                dpBegin = DatePoint.CreateNextPeriod(dpBegin);
                // A Date of -1 from CreateNextPeriod ends the count early, keeping whatever number
                // was reached.
                if (dpBegin.Date == -1)
                    break;
            }
            CyraVexTime time = new CyraVexTime();

            time.TimeStart.Type = TimeType.Constant;
            time.TimeStart.BaseTime = dateBegin;

            // The end is expressed as a count rather than an end date, so ToDatePointArray stops
            // after exactly count hits from the aligned start.
            time.TimeStop.Type = PeriodType.Constant;
            time.TimeStop.Count = count;

            // Granularities without their own cycle map to Daily through GetCycleType. The chosen
            // cycle's other settings stay at their defaults: day number 1, month number 1 and
            // period 1.
            time.Cycle.Type = GetCycleType(granularity);
            // The start is moved to the first day of its period, so the first period's date is
            // not before the start and is counted.
            if (granularity == Granularity.Monthly || granularity == Granularity.Quarterly)
                time.TimeStart.Align.Month = true;
            if (granularity == Granularity.Quarterly)
                time.TimeStart.Align.Quarter = true;
            // A weekly range hits Mondays only, so the start is moved back to the Monday of
            // dateBegin's week.
            if (granularity == Granularity.Weekly)
            {
                time.Cycle.Weekly.Monday = true;
                // ((int)DayOfWeek + 6) % 7 is the number of days since Monday, because DayOfWeek
                // counts from Sunday = 0. Wednesday (3) gives 2 and Sunday (0) gives 6, both
                // landing on the Monday before.
                time.TimeStart.BaseTime = dateBegin.AddDays(-(((int)dateBegin.DayOfWeek + 6) % 7));
            }
            return time;
        }

        /// <summary>
        /// Copies only the start kind and base time from another schedule; its offsets, alignment,
        /// stop and cycle are not taken. A null argument leaves this object unchanged.
        /// </summary>
        public void SetBaseTime (CyraVexTime it)
        {
            if (null != it)
            {
                // Any source kind other than Today becomes Constant.
                TimeStart.Type = it.TimeStart.Type == CyraVexTime.TimeType.Today ?
                    TimeType.Today : TimeType.Constant;
                TimeStart.BaseTime = it.TimeStart.BaseTime;
            }
        }

        /// <summary>
        /// Switches to a fixed start at dateTime; offsets and alignment already set still apply on
        /// top.
        /// </summary>
        public void SetBaseTime (DateTime dateTime)
        {
            TimeStart.Type = TimeType.Constant;
            TimeStart.BaseTime = dateTime;
        }

        /// <summary>
        /// Returns the start the expansion would use, but keeps the time of day, whereas
        /// ToDatePointArray truncates to midnight first.
        /// </summary>
        public DateTime GetTimeStartPreview ()
        {
            // Today reads the clock on every call, so two previews a moment apart can differ.
            DateTime dt = TimeStart.Type == TimeType.Today ? DateTime.Now : TimeStart.BaseTime;
            // Example with Align.Quarter and Adjust.Month = 1 on 15 May. Priority Adjust gives 15
            // June, then 15 April. Priority Align gives 15 April, then 15 May.
            if (TimeStart.Priority == PeriodPriority.Adjust)
            {
                dt = GetAdjust(dt, TimeStart.Adjust);
                dt = GetAlign(dt, TimeStart.Align);
            }
            else
            {
                dt = GetAlign(dt, TimeStart.Align);
                dt = GetAdjust(dt, TimeStart.Adjust);
            }
            return dt;
        }

        /// <summary>
        /// Computes the end date a Relative stop would use, again keeping the time of day.
        /// </summary>
        public DateTime GetTimeStopPreview ()
        {
            // The end starts from the start's base (today or BaseTime), not from the adjusted
            // start, and only the stop's own offsets and alignment apply. Example: a base of 10
            // May with stop Adjust.Month = 2 gives 10 July, whatever the start's own offsets are.
            DateTime dt = TimeStart.Type == TimeType.Today ? DateTime.Now : TimeStart.BaseTime;
            if (TimeStop.Priority == PeriodPriority.Adjust)
            {
                dt = GetAdjust(dt, TimeStop.Adjust);
                dt = GetAlign(dt, TimeStop.Align);
            }
            else
            {
                dt = GetAlign(dt, TimeStop.Align);
                dt = GetAdjust(dt, TimeStop.Adjust);
            }
            return dt;
        }

        /// <summary>
        /// Overload that wraps both DateTime values in DatePoints before listing the periods.
        /// </summary>
        public static DatePoint[] CreateDatePointArray (DateTime from, DateTime to, Granularity granularity)
        {
            return CreateDatePointArray(new DatePoint(from), new DatePoint(to), granularity);
        }

        /// <summary>
        /// Lists consecutive periods from 'from' through 'to' at the given granularity, stepping
        /// with DatePoint.CreateNextPeriod. It returns null, not an empty array, when from lies
        /// after to.
        /// </summary>
        public static DatePoint[] CreateDatePointArray (DatePoint from, DatePoint to, Granularity granularity)
        {
            if (from.Date > to.Date)
                return null;
            List<DatePoint> days = new List<DatePoint>();
            DatePoint day = new DatePoint(from);
            day.Granularity = granularity;
            // A do-while, so the list always starts with the 'from' period and holds at least one
            // element.
            do
            {
                days.Add(day);
                day = DatePoint.CreateNextPeriod(day);
            } while (day.Date <= to.Date);

            return days.ToArray();
        }

        /// <summary>
        /// Both ends are computed from the same truncated base date, then the branch for Cycle.Type
        /// walks forward from the start. Each hit becomes a daily DatePoint via GetDailyDatePoint.
        /// A Constant stop loops until Count hits; a Relative stop loops until the end date and
        /// keeps only hits inside the range.
        /// </summary>
        public DatePoint[] ToDatePointArray ()
        {
            // Limit in years from now for the fixed-day count loops below, used only when the day
            // number is 29 or more.
            const int cDateMaximum = 20;
            List<DatePoint> dps = new List<DatePoint>();
            // Today reads the clock once here, so every computation in this call shares one base
            // date.
            DateTime dt = TimeStart.Type == CyraVexTime.TimeType.Today ? DateTime.Now : TimeStart.BaseTime;
            // The time of day is dropped so hits compare as whole dates: a base of 10 May 15:30
            // becomes 10 May 00:00.
            dt = new DateTime(dt.Year, dt.Month, dt.Day);
            #region time start
            // dtMaximum is measured from the current clock, not from the start, so it caps a
            // fixed-day count loop at twenty years from the moment of the call.
            DateTime dtBegin = dt, dtEnd = dt, dtMaximum = DateTime.Now.AddYears(cDateMaximum);

            //INFO: values default
            int count = TimeStop.Type == PeriodType.Constant ? timeStop.Count : 0;
            // count is TimeStop.Count for a Constant stop and 0 otherwise. Since the Count setter
            // never stores less than 1, count > 0 exactly when the stop is Constant, and that test
            // picks the branch in every cycle below.
            int number = 0;

            //INFO: calculate begin datetime
            if (TimeStart.Priority == PeriodPriority.Adjust)
            {
                // dtBegin is the start date after its offsets and alignment, in the order Priority
                // chooses, as in GetTimeStartPreview but from the truncated date.
                dtBegin = GetAdjust(dtBegin, TimeStart.Adjust);
                dtBegin = GetAlign(dtBegin, TimeStart.Align);
            }
            else
            {
                dtBegin = GetAlign(dtBegin, TimeStart.Align);
                dtBegin = GetAdjust(dtBegin, TimeStart.Adjust);
            }

            //INFO: calculate end datetime
            if (TimeStop.Priority == PeriodPriority.Adjust)
            {
                // dtEnd starts from the same truncated date as dtBegin, so its offsets are
                // measured from the base, not from the computed start.
                dtEnd = GetAdjust(dtEnd, TimeStop.Adjust);
                dtEnd = GetAlign(dtEnd, TimeStop.Align);
            }
            else
            {
                dtEnd = GetAlign(dtEnd, TimeStop.Align);
                dtEnd = GetAdjust(dtEnd, TimeStop.Adjust);
            }
            #endregion

            // Every cycle starts walking at the computed start. The quarterly, half-yearly and
            // yearly branches then move dt to the 1st of a chosen month, which can lie before
            // dtBegin, so hits are filtered with >= dtBegin.
            dt = dtBegin;
            // Cycle.Type holds one value, so at most one of the cycle blocks below runs, even
            // though only Daily and Weekly are chained with else.
            if (Cycle.Type == CycleType.Daily)
            {
                if (Cycle.Daily.Type == CycleDailyType.EveryNDays)
                {
                    // Count mode uses a do-while, so the first hit is dtBegin itself: Period 3 and
                    // count 3 from 1 June give 1, 4 and 7 June.
                    if (count > 0)
                    {
                        number = 0;
                        do
                        {
                            dps.Add(GetDailyDatePoint(dt));
                            number++;
                            dt = dt.AddDays(Cycle.Daily.Period);
                        } while (number < count);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            // Range mode includes dtEnd itself, since the loop test is <=.
                            dps.Add(GetDailyDatePoint(dt));
                            dt = dt.AddDays(Cycle.Daily.Period);
                        }
                }
                else
                {
                    // Weekday mode advances one day per pass and counts only Monday to Friday.
                    if (count > 0)
                    {

                        number = 0;
                        do
                        {
                            // Count example: from Friday the 5th with count 3, Saturday and Sunday
                            // are skipped, giving the 5th, 8th and 9th.
                            if (dt.DayOfWeek != DayOfWeek.Saturday && dt.DayOfWeek != DayOfWeek.Sunday)
                            {
                                dps.Add(GetDailyDatePoint(dt));
                                number++;
                            }
                            dt = dt.AddDays(1);
                        } while (number < count);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            if (dt.DayOfWeek != DayOfWeek.Saturday && dt.DayOfWeek != DayOfWeek.Sunday)
                                dps.Add(GetDailyDatePoint(dt));
                            dt = dt.AddDays(1);
                        }
                }
            }
            else if (Cycle.Type == CycleType.Weekly)
            {
                // With no weekday flagged neither loop runs, so the weekly cycle returns an empty
                // array instead of walking without ever finding a hit.
                if (Cycle.Weekly.Monday || Cycle.Weekly.Tuesday || Cycle.Weekly.Wednesday || Cycle.Weekly.Thursday ||
                    Cycle.Weekly.Friday || Cycle.Weekly.Saturday || Cycle.Weekly.Sunday)
                {
                    if (count > 0)
                    {
                        number = 0;
                        do
                        {
                            // The walk visits every day and keeps those whose flag is set. From
                            // Wednesday the 3rd with Monday and Thursday flagged, Period 2 and
                            // count 3, the hits are Thursday the 4th, Monday the 15th and Thursday
                            // the 18th.
                            if ((dt.DayOfWeek == DayOfWeek.Monday && Cycle.Weekly.Monday ||
                                dt.DayOfWeek == DayOfWeek.Tuesday && Cycle.Weekly.Tuesday ||
                                dt.DayOfWeek == DayOfWeek.Wednesday && Cycle.Weekly.Wednesday ||
                                dt.DayOfWeek == DayOfWeek.Thursday && Cycle.Weekly.Thursday ||
                                dt.DayOfWeek == DayOfWeek.Friday && Cycle.Weekly.Friday ||
                                dt.DayOfWeek == DayOfWeek.Saturday && Cycle.Weekly.Saturday ||
                                dt.DayOfWeek == DayOfWeek.Sunday && Cycle.Weekly.Sunday))
                            {
                                dps.Add(GetDailyDatePoint(dt));
                                number++;
                            }
                            // After a Sunday, Period - 1 extra weeks are skipped before the
                            // one-day step below. With Period 2, Sunday the 7th jumps to the 14th
                            // and then to Monday the 15th, so the week of the 8th is passed over.
                            // The first, possibly partial, week is always walked.
                            if (dt.DayOfWeek == DayOfWeek.Sunday && Cycle.Weekly.Period > 1)
                                dt = dt.AddDays(7 * (Cycle.Weekly.Period - 1));
                            dt = dt.AddDays(1);
                        } while (number < count);
                    }
                    else
                    {
                        // Range mode uses the same walk and week skipping but stops once dt passes
                        // dtEnd.
                        while (dt <= dtEnd)
                        {
                            if ((dt.DayOfWeek == DayOfWeek.Monday && Cycle.Weekly.Monday ||
                                dt.DayOfWeek == DayOfWeek.Tuesday && Cycle.Weekly.Tuesday ||
                                dt.DayOfWeek == DayOfWeek.Wednesday && Cycle.Weekly.Wednesday ||
                                dt.DayOfWeek == DayOfWeek.Thursday && Cycle.Weekly.Thursday ||
                                dt.DayOfWeek == DayOfWeek.Friday && Cycle.Weekly.Friday ||
                                dt.DayOfWeek == DayOfWeek.Saturday && Cycle.Weekly.Saturday ||
                                dt.DayOfWeek == DayOfWeek.Sunday && Cycle.Weekly.Sunday))
                                dps.Add(GetDailyDatePoint(dt));
                            if (dt.DayOfWeek == DayOfWeek.Sunday && Cycle.Weekly.Period > 1)
                                dt = dt.AddDays(7 * (Cycle.Weekly.Period - 1));
                            dt = dt.AddDays(1);
                        }
                    }
                }
            }
            // Month cycle. dt starts at dtBegin, which may be mid-month, and each pass uses only
            // its year and month.
            if (Cycle.Type == CycleType.Monthly)
            {
                if (Cycle.Monthly.Type == CycleDetailsType.EveryNDay)
                {
                    if (count > 0)
                    {
                        number = 0;
                        do
                        {
                            // new DateTime throws when DayNumber is beyond the month's length. The
                            // empty catch turns that into a skipped month while dt still advances.
                            try
                            {
                                // Only the year and month of dt are used, so the day drift from
                                // AddMonths clamping (31 January to 28 February) has no effect on
                                // the hit.
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.Monthly.DayNumber);
                                // The candidate in the start's own month can fall before the
                                // start; it is then skipped without counting.
                                if (cday >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(cday));
                                    number++;
                                }
                            }
                            catch (Exception) { }
                            // Example: start 10 January, DayNumber 31, Period 1, count 3. January
                            // 31 is taken, February throws, March 31 is taken, April throws, May
                            // 31 is taken, and the break ends the loop.
                            dt = dt.AddMonths(Cycle.Monthly.Period);
                            // For day numbers below 29, the while condition below is always true,
                            // so this break is the only exit. From 29 up, the loop also ends when
                            // dt reaches dtMaximum, so a day that rarely occurs gives fewer than
                            // count hits instead of running on.
                            if (number >= count)
                                break;
                        }//work around for february
                        while (Cycle.Monthly.DayNumber < 29 || dt < dtMaximum);
                    }
                    else
                        while (new DateTime(dt.Year, dt.Month, 1) <= dtEnd)
                        {
                            // Range mode tests the 1st of dt's month against dtEnd, so a month
                            // that starts in range is still tried, and each candidate must lie
                            // between dtBegin and dtEnd.
                            try
                            {
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.Monthly.DayNumber);
                                if (cday >= dtBegin && cday <= dtEnd)
                                    dps.Add(GetDailyDatePoint(cday));
                            }
                            catch (Exception) { }
                            dt = dt.AddMonths(Cycle.Monthly.Period);
                        }
                }
                else
                {
                    // Count mode for an ordinal pattern, such as the second Tuesday or the last
                    // weekday of the month.
                    if (count > 0)
                    {
                        number = 0;
                        DateTime mon;
                        // last and ordinal are computed once for the whole loop; the range loop
                        // below recomputes them per month with the same result.
                        bool last = Cycle.Monthly.Ordinal == CycleOrdinal.Last;
                        int ordinal = (int)Cycle.Monthly.Ordinal;
                        do
                        {
                            // Each month is searched from its 1st, or from its last day when
                            // Ordinal is Last.
                            mon = new DateTime(dt.Year, dt.Month, 1);
                            if (Cycle.Monthly.DayType == CycleDayType.Day)
                            {
                                // AddMonths(1).AddDays(-1) on the 1st gives the month's last day,
                                // whatever its length.
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays(ordinal);
                                if (mon >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(mon));
                                    number++;
                                }
                            }
                            else if (Cycle.Monthly.DayType >= CycleDayType.Monday && Cycle.Monthly.DayType <= CycleDayType.Sunday)
                            {
                                // ok marks that the wanted weekday has been found, which ends the
                                // search for this month.
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                // The scan moves at most six days before meeting the weekday,
                                // forward from the 1st or backward from the last day.
                                while (!ok)
                                {
                                    if ((Cycle.Monthly.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        // From the first match, ordinal whole weeks are added. In
                                        // a month starting on Thursday, the second Tuesday is
                                        // first found as the 6th, then +7 gives the 13th. The
                                        // first match is at most the 7th, so Fourth (+21) reaches
                                        // at most the 28th and stays in the month.
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin)
                                        {
                                            dps.Add(GetDailyDatePoint(mon));
                                            number++;
                                        }
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.Monthly.DayType == CycleDayType.OrdinaryDay || Cycle.Monthly.DayType == CycleDayType.WeekendDay)
                            {
                                // weeks counts the matching days already passed over; it is
                                // compared with ordinal, so the (ordinal + 1)th match is taken.
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.Monthly.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        // Example: Second OrdinaryDay in a month starting on
                                        // Saturday. The 1st and 2nd are skipped as weekend days,
                                        // Monday the 3rd matches with weeks = 0 and is passed, and
                                        // Tuesday the 4th matches with weeks = 1, so it is taken.
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin)
                                            {
                                                dps.Add(GetDailyDatePoint(mon));
                                                number++;
                                            }
                                        }
                                        else
                                        {
                                            // After passing a match, the scan steps forward so the
                                            // next pass checks the following day.
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            // Resetting to the 1st before adding Period months keeps every later
                            // pass on a month start after the first, possibly mid-month, one.
                            dt = new DateTime(dt.Year, dt.Month, 1).AddMonths(Cycle.Monthly.Period);
                        }
                        while (number < count);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            // Range-mode counterpart of the loop above: the same searches, but
                            // each hit must also lie on or before dtEnd, and the loop ends once dt
                            // passes dtEnd.
                            DateTime mon = new DateTime(dt.Year, dt.Month, 1);
                            bool last = Cycle.Monthly.Ordinal == CycleOrdinal.Last;
                            int ordinal = (int)Cycle.Monthly.Ordinal;
                            if (Cycle.Monthly.DayType == CycleDayType.Day)
                            {
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays(ordinal);
                                if (mon >= dtBegin && mon <= dtEnd)
                                    dps.Add(GetDailyDatePoint(mon));
                            }
                            else if (Cycle.Monthly.DayType >= CycleDayType.Monday && Cycle.Monthly.DayType <= CycleDayType.Sunday)
                            {
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if ((Cycle.Monthly.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin && mon <= dtEnd)
                                            dps.Add(GetDailyDatePoint(mon));
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.Monthly.DayType == CycleDayType.OrdinaryDay || Cycle.Monthly.DayType == CycleDayType.WeekendDay)
                            {
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.Monthly.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Monthly.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin && mon <= dtEnd)
                                                dps.Add(GetDailyDatePoint(mon));
                                        }
                                        else
                                        {
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            // Same month step as in count mode, from the 1st of dt's month.
                            dt = new DateTime(dt.Year, dt.Month, 1).AddMonths(Cycle.Monthly.Period);
                        }
                }
            }

            // Quarter cycle: the same searches as the month cycle, run in a chosen month inside
            // each quarter and stepping Period * 3 months.
            if (Cycle.Type == CycleType.Quarterly)
            {
                // Moves dt to the 1st of the MonthNumber-th month of dtBegin's quarter. Example:
                // start 20 August with MonthNumber 1 gives 1 July; with DayNumber 15, 15 July is
                // before the start and is skipped, so the first hit is 15 October.
                dt = new DateTime(dt.Year, (((dt.Month - 1) / 3) * 3) + Cycle.Quarterly.MonthNumber, 1);
                if (Cycle.Quarterly.Type == CycleDetailsType.EveryNDay)
                {
                    if (count > 0)
                    {
                        number = 0;
                        do
                        {
                            try
                            {
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.Quarterly.DayNumber);
                                if (cday >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(cday));
                                    number++;
                                }
                            }
                            catch (Exception) { }
                            // dt is already on a 1st, so adding Period quarters never clamps the
                            // day.
                            dt = dt.AddMonths(Cycle.Quarterly.Period * 3);
                            if (number >= count)
                                break;
                        }//work around for february
                        while (Cycle.Quarterly.DayNumber < 29 || dt < dtMaximum);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            try
                            {
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.Quarterly.DayNumber);
                                if (cday >= dtBegin && cday <= dtEnd)
                                    dps.Add(GetDailyDatePoint(cday));
                            }
                            catch (Exception) { }
                            dt = dt.AddMonths(Cycle.Quarterly.Period * 3);
                        }
                }
                else
                {
                    if (count > 0)
                    {
                        number = 0;
                        DateTime mon;
                        bool last = Cycle.Quarterly.Ordinal == CycleOrdinal.Last;
                        int ordinal = (int)Cycle.Quarterly.Ordinal;
                        do
                        {
                            mon = new DateTime(dt.Year, dt.Month, 1);
                            // Same ordinal searches as the month cycle, run in the chosen month of
                            // each quarter.
                            if (Cycle.Quarterly.DayType == CycleDayType.Day)
                            {
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays((int)Cycle.Quarterly.Ordinal);
                                if (mon >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(mon));
                                    number++;
                                }
                            }
                            else if (Cycle.Quarterly.DayType >= CycleDayType.Monday && Cycle.Quarterly.DayType <= CycleDayType.Sunday)
                            {
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if ((Cycle.Quarterly.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin)
                                        {
                                            dps.Add(GetDailyDatePoint(mon));
                                            number++;
                                        }
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.Quarterly.DayType == CycleDayType.OrdinaryDay || Cycle.Quarterly.DayType == CycleDayType.WeekendDay)
                            {
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.Quarterly.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin)
                                            {
                                                dps.Add(GetDailyDatePoint(mon));
                                                number++;
                                            }
                                        }
                                        else
                                        {
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            // Steps Period * 3 months from the 1st of the searched month.
                            dt = new DateTime(dt.Year, dt.Month, 1).AddMonths(Cycle.Quarterly.Period * 3);
                        }
                        while (number < count);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            // Range mode for the quarter ordinal pattern; each hit must lie
                            // between dtBegin and dtEnd.
                            DateTime mon = new DateTime(dt.Year, dt.Month, 1);
                            bool last = Cycle.Quarterly.Ordinal == CycleOrdinal.Last;
                            int ordinal = (int)Cycle.Quarterly.Ordinal;
                            if (Cycle.Quarterly.DayType == CycleDayType.Day)
                            {
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays(ordinal);
                                if (mon >= dtBegin && mon <= dtEnd)
                                    dps.Add(GetDailyDatePoint(mon));
                            }
                            else if (Cycle.Quarterly.DayType >= CycleDayType.Monday && Cycle.Quarterly.DayType <= CycleDayType.Sunday)
                            {
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if ((Cycle.Quarterly.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin && mon <= dtEnd)
                                            dps.Add(GetDailyDatePoint(mon));
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.Quarterly.DayType == CycleDayType.OrdinaryDay || Cycle.Quarterly.DayType == CycleDayType.WeekendDay)
                            {
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.Quarterly.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Quarterly.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin && mon <= dtEnd)
                                                dps.Add(GetDailyDatePoint(mon));
                                        }
                                        else
                                        {
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            dt = new DateTime(dt.Year, dt.Month, 1).AddMonths(Cycle.Quarterly.Period * 3);
                        }
                }
            }
            // Half-year cycle: the same searches again, on a month chosen inside each half-year,
            // stepping Period * 6 months.
            if (Cycle.Type == CycleType.HalfAnually)
            {
                // Example: start 10 September with MonthNumber 1 gives 1 July, the first month of
                // that half-year.
                dt = new DateTime(dt.Year, (((dt.Month - 1) / 6) * 6) + Cycle.HalfAnually.MonthNumber, 1);
                if (Cycle.HalfAnually.Type == CycleDetailsType.EveryNDay)
                {
                    if (count > 0)
                    {
                        number = 0;
                        do
                        {
                            try
                            {
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.HalfAnually.DayNumber);
                                if (cday >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(cday));
                                    number++;
                                }
                            }
                            catch (Exception) { }
                            // Period half-years of six months each, from a date already on the
                            // 1st.
                            dt = dt.AddMonths(Cycle.HalfAnually.Period * 6);
                            if (number >= count)
                                break;
                        }//work around for february
                        while (Cycle.HalfAnually.DayNumber < 29 || dt < dtMaximum);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            try
                            {
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.HalfAnually.DayNumber);
                                if (cday >= dtBegin && cday <= dtEnd)
                                    dps.Add(GetDailyDatePoint(cday));
                            }
                            catch (Exception) { }
                            dt = dt.AddMonths(Cycle.HalfAnually.Period * 6);
                        }
                }
                else
                {
                    // Count mode for the half-year ordinal pattern, searching the same way as the
                    // month cycle.
                    if (count > 0)
                    {
                        number = 0;
                        DateTime mon;
                        bool last = Cycle.HalfAnually.Ordinal == CycleOrdinal.Last;
                        int ordinal = (int)Cycle.HalfAnually.Ordinal;
                        do
                        {
                            mon = new DateTime(dt.Year, dt.Month, 1);
                            if (Cycle.HalfAnually.DayType == CycleDayType.Day)
                            {
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays((int)Cycle.HalfAnually.Ordinal);
                                if (mon >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(mon));
                                    number++;
                                }
                            }
                            else if (Cycle.HalfAnually.DayType >= CycleDayType.Monday && Cycle.HalfAnually.DayType <= CycleDayType.Sunday)
                            {
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if ((Cycle.HalfAnually.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin)
                                        {
                                            dps.Add(GetDailyDatePoint(mon));
                                            number++;
                                        }
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.HalfAnually.DayType == CycleDayType.OrdinaryDay || Cycle.HalfAnually.DayType == CycleDayType.WeekendDay)
                            {
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.HalfAnually.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin)
                                            {
                                                dps.Add(GetDailyDatePoint(mon));
                                                number++;
                                            }
                                        }
                                        else
                                        {
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            // Steps Period * 6 months from the 1st of the searched month.
                            dt = new DateTime(dt.Year, dt.Month, 1).AddMonths(Cycle.HalfAnually.Period * 6);
                        }
                        while (number < count);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            // Range mode for the half-year ordinal pattern; each hit must lie
                            // between dtBegin and dtEnd.
                            DateTime mon = new DateTime(dt.Year, dt.Month, 1);
                            bool last = Cycle.HalfAnually.Ordinal == CycleOrdinal.Last;
                            int ordinal = (int)Cycle.HalfAnually.Ordinal;
                            if (Cycle.HalfAnually.DayType == CycleDayType.Day)
                            {
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays(ordinal);
                                if (mon >= dtBegin && mon <= dtEnd)
                                    dps.Add(GetDailyDatePoint(mon));
                            }
                            else if (Cycle.HalfAnually.DayType >= CycleDayType.Monday && Cycle.HalfAnually.DayType <= CycleDayType.Sunday)
                            {
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if ((Cycle.HalfAnually.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin && mon <= dtEnd)
                                            dps.Add(GetDailyDatePoint(mon));
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.HalfAnually.DayType == CycleDayType.OrdinaryDay || Cycle.HalfAnually.DayType == CycleDayType.WeekendDay)
                            {
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.HalfAnually.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.HalfAnually.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin && mon <= dtEnd)
                                                dps.Add(GetDailyDatePoint(mon));
                                        }
                                        else
                                        {
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            dt = new DateTime(dt.Year, dt.Month, 1).AddMonths(Cycle.HalfAnually.Period * 6);
                        }
                }
            }

            // Year cycle: one search per calendar year in month MonthNumber, with no Period.
            if (Cycle.Type == CycleType.Yearly)
            {
                // Moves to the 1st of MonthNumber in the start's year. Example: a start in March
                // with MonthNumber 2 skips that year's February hit as before the start and begins
                // with February of the next year.
                dt = new DateTime(dt.Year, Cycle.Yearly.MonthNumber, 1);
                if (Cycle.Yearly.Type == CycleDetailsType.EveryNDay)
                {
                    if (count > 0)
                    {
                        number = 0;
                        do
                        {
                            try
                            {
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.Yearly.DayNumber);
                                if (cday >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(cday));
                                    number++;
                                }
                            }
                            catch (Exception) { }
                            // Always one year ahead. DayNumber 29 with MonthNumber 2 hits only
                            // leap years, and the 29-or-more test with dtMaximum bounds that loop.
                            dt = dt.AddYears(1);
                            if (number >= count)
                                break;
                        }//work around for february
                        while (Cycle.Yearly.DayNumber < 29 || dt < dtMaximum);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            try
                            {
                                DateTime cday = new DateTime(dt.Year, dt.Month, this.Cycle.Yearly.DayNumber);
                                if (cday >= dtBegin && cday <= dtEnd)
                                    dps.Add(GetDailyDatePoint(cday));
                            }
                            catch (Exception) { }
                            dt = dt.AddYears(1);
                        }
                }
                else
                {
                    // Count mode for the yearly ordinal pattern, searching the same way as the
                    // month cycle.
                    if (count > 0)
                    {
                        number = 0;
                        DateTime mon;
                        bool last = Cycle.Yearly.Ordinal == CycleOrdinal.Last;
                        int ordinal = (int)Cycle.Yearly.Ordinal;
                        do
                        {
                            mon = new DateTime(dt.Year, dt.Month, 1);
                            if (Cycle.Yearly.DayType == CycleDayType.Day)
                            {
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays((int)Cycle.Yearly.Ordinal);
                                if (mon >= dtBegin)
                                {
                                    dps.Add(GetDailyDatePoint(mon));
                                    number++;
                                }
                            }
                            else if (Cycle.Yearly.DayType >= CycleDayType.Monday && Cycle.Yearly.DayType <= CycleDayType.Sunday)
                            {
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if ((Cycle.Yearly.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin)
                                        {
                                            dps.Add(GetDailyDatePoint(mon));
                                            number++;
                                        }
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.Yearly.DayType == CycleDayType.OrdinaryDay || Cycle.Yearly.DayType == CycleDayType.WeekendDay)
                            {
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.Yearly.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin)
                                            {
                                                dps.Add(GetDailyDatePoint(mon));
                                                number++;
                                            }
                                        }
                                        else
                                        {
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            // Steps one year from the 1st of the searched month.
                            dt = new DateTime(dt.Year, dt.Month, 1).AddYears(1);
                        }
                        while (number < count);
                    }
                    else
                        while (dt <= dtEnd)
                        {
                            // Range mode for the yearly ordinal pattern; each hit must lie between
                            // dtBegin and dtEnd.
                            DateTime mon = new DateTime(dt.Year, dt.Month, 1);
                            bool last = Cycle.Yearly.Ordinal == CycleOrdinal.Last;
                            int ordinal = (int)Cycle.Yearly.Ordinal;
                            if (Cycle.Yearly.DayType == CycleDayType.Day)
                            {
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                else
                                    mon = mon.AddDays(ordinal);
                                if (mon >= dtBegin && mon <= dtEnd)
                                    dps.Add(GetDailyDatePoint(mon));
                            }
                            else if (Cycle.Yearly.DayType >= CycleDayType.Monday && Cycle.Yearly.DayType <= CycleDayType.Sunday)
                            {
                                bool ok = false;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if ((Cycle.Yearly.DayType == CycleDayType.Monday && mon.DayOfWeek == DayOfWeek.Monday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Tuesday && mon.DayOfWeek == DayOfWeek.Tuesday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Wednesday && mon.DayOfWeek == DayOfWeek.Wednesday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Thursday && mon.DayOfWeek == DayOfWeek.Thursday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Friday && mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Saturday && mon.DayOfWeek == DayOfWeek.Saturday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.Sunday && mon.DayOfWeek == DayOfWeek.Sunday))
                                    {
                                        ok = true;
                                        if (!last && ordinal > 0)
                                            mon = mon.AddDays(ordinal * 7);
                                        if (mon >= dtBegin && mon <= dtEnd)
                                            dps.Add(GetDailyDatePoint(mon));
                                    }
                                    else if (last)
                                        mon = mon.AddDays(-1);
                                    else
                                        mon = mon.AddDays(1);

                                }
                            }
                            else if (Cycle.Yearly.DayType == CycleDayType.OrdinaryDay || Cycle.Yearly.DayType == CycleDayType.WeekendDay)
                            {
                                bool ok = false;
                                int weeks = 0;
                                if (last)
                                    mon = mon.AddMonths(1).AddDays(-1);
                                while (!ok)
                                {
                                    if (Cycle.Yearly.DayType == CycleDayType.OrdinaryDay &&
                                        (mon.DayOfWeek == DayOfWeek.Monday || mon.DayOfWeek == DayOfWeek.Tuesday ||
                                        mon.DayOfWeek == DayOfWeek.Wednesday || mon.DayOfWeek == DayOfWeek.Thursday ||
                                        mon.DayOfWeek == DayOfWeek.Friday) ||
                                        (Cycle.Yearly.DayType == CycleDayType.WeekendDay && (mon.DayOfWeek == DayOfWeek.Saturday ||
                                        mon.DayOfWeek == DayOfWeek.Sunday)))
                                    {
                                        if (last || ordinal == weeks)//no weeks passed in month
                                        {
                                            ok = true;
                                            if (mon >= dtBegin && mon <= dtEnd)
                                                dps.Add(GetDailyDatePoint(mon));
                                        }
                                        else
                                        {
                                            mon = mon.AddDays(1);
                                            weeks++;
                                        }
                                    }
                                    else
                                        if (last)
                                            mon = mon.AddDays(-1);
                                        else
                                            mon = mon.AddDays(1);
                                }
                            }
                            dt = new DateTime(dt.Year, dt.Month, 1).AddYears(1);
                        }
                }
            }
            // Hits come out in walk order. For Minutely and Hourly, or a weekly cycle with no day
            // flagged, the array is empty.
            return dps.ToArray();
        }

        #endregion

        #region Base override

        /// <summary>
        /// Returns an empty string, so formatting an instance or concatenating it into text yields
        /// nothing.
        /// </summary>
        public override string ToString ()
        {
            return string.Empty;
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Name of the root element, used both when writing and when searching for the element
        /// while reading.
        /// </summary>
        public static string Tag
        {
            get { return "CyraVexTime"; }
        }

        /// <summary>
        /// Reads the layout written by ToXml into this instance, overwriting only values it finds.
        /// Each section after the root is looked up with Tag passed as a second argument. A section
        /// is accepted only if the reader's Name matches afterwards, so a missing section leaves
        /// current values in place.
        /// </summary>
        public void FromXml (XmlReader xml)
        {
            XmlUtil.ReadTo(xml, Tag);
            //210 support
            if (null != xml.GetAttribute("Today"))
            {
                // A Today attribute on the root marks the older attribute-based layout, which
                // FromXmlDepreciated handles in full before returning.
                FromXmlDepreciated(xml);
                return;
            }
            else
            {
                // An empty root has nothing to step into, so the reader is advanced only when the
                // element has content.
                if(!xml.IsEmptyElement)
                    XmlUtil.Read(xml);
                XmlUtil.ReadTo(xml, "TimeStart", Tag);
                if (xml.Name == "TimeStart")
                {
                    // A missing BaseTime falls back to the current time.
                    TimeStart.BaseTime = XmlUtil.ToDateTime(xml.GetAttribute("BaseTime"), DateTime.Now);
                    // Only the stored value of Constant (2) gives a fixed start; any other number,
                    // or none, means Today.
                    if (XmlUtil.ToInt32(xml.GetAttribute("Type"), (int)TimeType.Today) == (int)TimeType.Constant)
                        TimeStart.Type = TimeType.Constant;
                    else
                        TimeStart.Type = TimeType.Today;

                    // Priority is cast straight from the integer; a missing attribute means Align
                    // (0).
                    TimeStart.Priority = (PeriodPriority)XmlUtil.ToInt32(xml.GetAttribute("Priority"), 0);
                    // Adjust and then Align are read in the order ToXml writes them.
                    XmlUtil.ReadTo(xml, "Adjust");
                    TimeStart.Adjust.Year = XmlUtil.ToInt32(xml.GetAttribute("Year"), 0);
                    TimeStart.Adjust.Month = XmlUtil.ToInt32(xml.GetAttribute("Month"), 0);
                    TimeStart.Adjust.Day = XmlUtil.ToInt32(xml.GetAttribute("Day"), 0);

                    XmlUtil.ReadTo(xml, "Align");
                    TimeStart.Align.Year = XmlUtil.ToBool(xml.GetAttribute("Year"), false);
                    TimeStart.Align.HalfYear = XmlUtil.ToBool(xml.GetAttribute("HalfYear"), false);
                    TimeStart.Align.Quarter = XmlUtil.ToBool(xml.GetAttribute("Quarter"), false);
                    TimeStart.Align.Month = XmlUtil.ToBool(xml.GetAttribute("Month"), false);
                }

                XmlUtil.ReadTo(xml, "TimeStop", Tag);
                if(xml.Name == "TimeStop")
                {
                    // A missing Type means Constant, the count-based stop.
                    TimeStop.Type = (PeriodType)XmlUtil.ToInt32(xml.GetAttribute("Type"), 0);
                    // A missing Count means 1, and the setter raises any smaller number to 1 as
                    // well.
                    TimeStop.Count = XmlUtil.ToInt32(xml.GetAttribute("Count"), 1);

                    // The stop's priority, offsets and alignment sit inside a TimeSet child in the
                    // written form, so the reader moves there first.
                    XmlUtil.ReadTo(xml, "TimeSet");
                    TimeStop.Priority = (PeriodPriority)XmlUtil.ToInt32(xml.GetAttribute("Priority"), 0);
                    XmlUtil.ReadTo(xml, "Adjust");
                    TimeStop.Adjust.Day = XmlUtil.ToInt32(xml.GetAttribute("Day"), 0);
                    TimeStop.Adjust.Month = XmlUtil.ToInt32(xml.GetAttribute("Month"), 0);
                    TimeStop.Adjust.Year = XmlUtil.ToInt32(xml.GetAttribute("Year"), 0);

                    XmlUtil.ReadTo(xml, "Align");
                    TimeStop.Align.Year = XmlUtil.ToBool(xml.GetAttribute("Year"), false);
                    TimeStop.Align.HalfYear = XmlUtil.ToBool(xml.GetAttribute("HalfYear"), false);
                    TimeStop.Align.Quarter = XmlUtil.ToBool(xml.GetAttribute("Quarter"), false);
                    TimeStop.Align.Month = XmlUtil.ToBool(xml.GetAttribute("Month"), false);
                }
                XmlUtil.ReadTo(xml, "Cycle", Tag);
                if (xml.Name == "Cycle")
                {
                    // A missing cycle Type falls back to Monthly, while a freshly constructed
                    // instance starts as Daily.
                    Cycle.Type = (CycleType)XmlUtil.ToInt32(xml.GetAttribute("Type"), (int)CycleType.Monthly);
                    // Only the element for the active cycle is read; the other cycle settings keep
                    // their current values. This matches ToXml, which writes only the active one.
                    if (Cycle.Type == CycleType.Minutely)
                    {
                        XmlUtil.ReadTo(xml, "Minutely", Tag);
                        if (xml.Name == "Minutely")
                        {
                            Cycle.Minutely.Type = (CycleMinutelyType)XmlUtil.ToInt32(xml.GetAttribute("Type"), (int)CycleMinutelyType.EveryNMinuteAfterFullHoure);
                            Cycle.Minutely.Period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 0);
                        }
                    }
                    else if (Cycle.Type == CycleType.Hourly)
                    {
                        XmlUtil.ReadTo(xml, "Hourly", Tag);
                        if (xml.Name == "Hourly")
                        {
                            // A missing Period means 1 here, as for the other periodic cycles.
                            Cycle.Hourly.Period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 1);
                        }
                    }
                    else if (Cycle.Type == CycleType.Daily)
                    {
                        XmlUtil.ReadTo(xml, "Daily", Tag);
                        if (xml.Name == "Daily")
                        {
                            Cycle.Daily.Type = (CycleDailyType)XmlUtil.ToInt32(xml.GetAttribute("Type"), 0);
                            Cycle.Daily.Period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 1);
                        }
                    }
                    else if (Cycle.Type == CycleType.Weekly)
                    {
                        XmlUtil.ReadTo(xml, "Weekly", Tag);
                        if (xml.Name == "Weekly")
                        {
                            // Absent weekday attributes mean false, which is how ToXml encodes an
                            // unselected day.
                            Cycle.Weekly.Period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 1);
                            Cycle.Weekly.Monday = XmlUtil.ToBool(xml.GetAttribute("Monday"), false);
                            Cycle.Weekly.Tuesday = XmlUtil.ToBool(xml.GetAttribute("Tuesday"), false);
                            Cycle.Weekly.Wednesday = XmlUtil.ToBool(xml.GetAttribute("Wednesday"), false);
                            Cycle.Weekly.Thursday = XmlUtil.ToBool(xml.GetAttribute("Thursday"), false);
                            Cycle.Weekly.Friday = XmlUtil.ToBool(xml.GetAttribute("Friday"), false);
                            Cycle.Weekly.Saturday = XmlUtil.ToBool(xml.GetAttribute("Saturday"), false);
                            Cycle.Weekly.Sunday = XmlUtil.ToBool(xml.GetAttribute("Sunday"), false);
                        }
                    }
                    else if (Cycle.Type == CycleType.Monthly)
                    {
                        XmlUtil.ReadTo(xml, "Monthly", Tag);
                        if (xml.Name == "Monthly")
                        {
                            Cycle.Monthly.Type = (CycleDetailsType)XmlUtil.ToInt32(xml.GetAttribute("Type"), 0);
                            Cycle.Monthly.DayNumber = XmlUtil.ToInt32(xml.GetAttribute("DayNumber"), 1);
                            Cycle.Monthly.DayType = (CycleDayType)XmlUtil.ToInt32(xml.GetAttribute("DayType"), 0);
                            Cycle.Monthly.Ordinal = (CycleOrdinal)XmlUtil.ToInt32(xml.GetAttribute("Ordinal"), 0);
                            Cycle.Monthly.Period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 1);
                        }
                    }
                    else if (Cycle.Type == CycleType.Quarterly)
                    {
                        XmlUtil.ReadTo(xml, "Quarterly", Tag);
                        if (xml.Name == "Quarterly")
                        {
                            Cycle.Quarterly.Type = (CycleDetailsType)XmlUtil.ToInt32(xml.GetAttribute("Type"), 0);
                            Cycle.Quarterly.DayNumber = XmlUtil.ToInt32(xml.GetAttribute("DayNumber"), 1);
                            Cycle.Quarterly.DayType = (CycleDayType)XmlUtil.ToInt32(xml.GetAttribute("DayType"), 0);
                            Cycle.Quarterly.MonthNumber = XmlUtil.ToInt32(xml.GetAttribute("MonthNumber"), 1);
                            Cycle.Quarterly.Ordinal = (CycleOrdinal)XmlUtil.ToInt32(xml.GetAttribute("Ordinal"), 0);
                            Cycle.Quarterly.Period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 1);
                        }
                    }
                    else if (Cycle.Type == CycleType.HalfAnually)
                    {
                        XmlUtil.ReadTo(xml, "HalfAnually", Tag);
                        if (xml.Name == "HalfAnually")
                        {
                            Cycle.HalfAnually.Type = (CycleDetailsType)XmlUtil.ToInt32(xml.GetAttribute("Type"), 0);
                            Cycle.HalfAnually.DayNumber = XmlUtil.ToInt32(xml.GetAttribute("DayNumber"), 1);
                            Cycle.HalfAnually.DayType = (CycleDayType)XmlUtil.ToInt32(xml.GetAttribute("DayType"), 0);
                            Cycle.HalfAnually.MonthNumber = XmlUtil.ToInt32(xml.GetAttribute("MonthNumber"));
                            Cycle.HalfAnually.Ordinal = (CycleOrdinal)XmlUtil.ToInt32(xml.GetAttribute("Ordinal"), 0);
                            Cycle.HalfAnually.Period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 1);
                        }
                    }
                    else if (Cycle.Type == CycleType.Yearly)
                    {
                        // The yearly cycle has no Period attribute to read.
                        XmlUtil.ReadTo(xml, "Yearly", Tag);
                        if (xml.Name == "Yearly")
                        {
                            Cycle.Yearly.Type = (CycleDetailsType)XmlUtil.ToInt32(xml.GetAttribute("Type"), 0);
                            Cycle.Yearly.DayNumber = XmlUtil.ToInt32(xml.GetAttribute("DayNumber"), 1);
                            Cycle.Yearly.DayType = (CycleDayType)XmlUtil.ToInt32(xml.GetAttribute("DayType"), 0);
                            Cycle.Yearly.MonthNumber = XmlUtil.ToInt32(xml.GetAttribute("MonthNumber"), 1);
                            Cycle.Yearly.Ordinal = (CycleOrdinal)XmlUtil.ToInt32(xml.GetAttribute("Ordinal"), 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one CyraVexTime element holding TimeStart, TimeStop and Cycle children, with
        /// enums as integers and values through XmlUtil.ToString, in the shape FromXml reads back.
        /// </summary>
        public void ToXml (XmlWriter xml)
        {
            xml.WriteStartElement(Tag);
            xml.WriteStartElement("TimeStart");
            // BaseTime is written even for a Today start, so switching back to Constant after a
            // reload restores it.
            xml.WriteAttributeString("BaseTime", XmlUtil.ToString(TimeStart.BaseTime));
            xml.WriteAttributeString("Type", XmlUtil.ToString((int)TimeStart.Type));
            xml.WriteAttributeString("Priority", XmlUtil.ToString((int)TimeStart.Priority));
            xml.WriteStartElement("Adjust");
            xml.WriteAttributeString("Year", XmlUtil.ToString(TimeStart.Adjust.Year));
            xml.WriteAttributeString("Month", XmlUtil.ToString(TimeStart.Adjust.Month));
            xml.WriteAttributeString("Day", XmlUtil.ToString(TimeStart.Adjust.Day));
            xml.WriteEndElement();
            xml.WriteStartElement("Align");
            xml.WriteAttributeString("Month", XmlUtil.ToString(TimeStart.Align.Month));
            xml.WriteAttributeString("Quarter", XmlUtil.ToString(TimeStart.Align.Quarter));
            xml.WriteAttributeString("HalfYear", XmlUtil.ToString(TimeStart.Align.HalfYear));
            xml.WriteAttributeString("Year", XmlUtil.ToString(TimeStart.Align.Year));
            xml.WriteEndElement();
            xml.WriteEndElement();

            // Type and Count stay on TimeStop itself, while priority, offsets and alignment go
            // into the nested TimeSet element.
            xml.WriteStartElement("TimeStop");
            xml.WriteAttributeString("Type", XmlUtil.ToString((int)TimeStop.Type));
            xml.WriteAttributeString("Count", XmlUtil.ToString(TimeStop.Count));
            xml.WriteStartElement("TimeSet");
            xml.WriteAttributeString("Priority", XmlUtil.ToString((int)TimeStop.Priority));
            xml.WriteStartElement("Adjust");
            xml.WriteAttributeString("Day", XmlUtil.ToString(TimeStop.Adjust.Day));
            xml.WriteAttributeString("Month", XmlUtil.ToString(TimeStop.Adjust.Month));
            xml.WriteAttributeString("Year", XmlUtil.ToString(TimeStop.Adjust.Year));
            xml.WriteEndElement();
            xml.WriteStartElement("Align");
            xml.WriteAttributeString("Month", XmlUtil.ToString(TimeStop.Align.Month));
            xml.WriteAttributeString("Quarter", XmlUtil.ToString(TimeStop.Align.Quarter));
            xml.WriteAttributeString("HalfYear", XmlUtil.ToString(TimeStop.Align.HalfYear));
            xml.WriteAttributeString("Year", XmlUtil.ToString(TimeStop.Align.Year));
            xml.WriteEndElement();
            xml.WriteEndElement();
            // Closes TimeStop; the two ends before it closed Align and TimeSet.
            xml.WriteEndElement();

            xml.WriteStartElement("Cycle");
            xml.WriteAttributeString("Type", XmlUtil.ToString((int)Cycle.Type));
            // Only the active cycle's settings are written; FromXml reads only that one too.
            if (Cycle.Type == CycleType.Minutely)
            {
                xml.WriteStartElement("Minutely");
                xml.WriteAttributeString("Type", XmlUtil.ToString((int)Cycle.Minutely.Type));
                xml.WriteAttributeString("Period", XmlUtil.ToString(Cycle.Minutely.Period));
                xml.WriteEndElement();
            }
            else if (Cycle.Type == CycleType.Hourly)
            {
                xml.WriteStartElement("Hourly");
                xml.WriteAttributeString("Period", XmlUtil.ToString(Cycle.Hourly.Period));
                xml.WriteEndElement();
            }
            else if (Cycle.Type == CycleType.Daily)
            {
                xml.WriteStartElement("Daily");
                xml.WriteAttributeString("Type", XmlUtil.ToString((int)Cycle.Daily.Type));
                xml.WriteAttributeString("Period", XmlUtil.ToString(Cycle.Daily.Period));
                xml.WriteEndElement();
            }
            else if (Cycle.Type == CycleType.Weekly)
            {
                xml.WriteStartElement("Weekly");
                xml.WriteAttributeString("Period", XmlUtil.ToString(Cycle.Weekly.Period));
                // Only selected days get an attribute; FromXml reads an absent one as false.
                if (Cycle.Weekly.Monday)
                    xml.WriteAttributeString("Monday", XmlUtil.ToString(true));
                if (Cycle.Weekly.Tuesday)
                    xml.WriteAttributeString("Tuesday", XmlUtil.ToString(true));
                if (Cycle.Weekly.Wednesday)
                    xml.WriteAttributeString("Wednesday", XmlUtil.ToString(true));
                if (Cycle.Weekly.Thursday)
                    xml.WriteAttributeString("Thursday", XmlUtil.ToString(true));
                if (Cycle.Weekly.Friday)
                    xml.WriteAttributeString("Friday", XmlUtil.ToString(true));
                if (Cycle.Weekly.Saturday)
                    xml.WriteAttributeString("Saturday", XmlUtil.ToString(true));
                if (Cycle.Weekly.Sunday)
                    xml.WriteAttributeString("Sunday", XmlUtil.ToString(true));
                xml.WriteEndElement();
            }
            else if (Cycle.Type == CycleType.Monthly)
            {
                xml.WriteStartElement("Monthly");
                xml.WriteAttributeString("Type", XmlUtil.ToString((int)Cycle.Monthly.Type));
                xml.WriteAttributeString("DayNumber", XmlUtil.ToString(Cycle.Monthly.DayNumber));
                xml.WriteAttributeString("DayType", XmlUtil.ToString((int)Cycle.Monthly.DayType));
                xml.WriteAttributeString("Ordinal", XmlUtil.ToString((int)Cycle.Monthly.Ordinal));
                xml.WriteAttributeString("Period", XmlUtil.ToString(Cycle.Monthly.Period));
                xml.WriteEndElement();
            }
            else if (Cycle.Type == CycleType.Quarterly)
            {
                xml.WriteStartElement("Quarterly");
                xml.WriteAttributeString("Type", XmlUtil.ToString((int)Cycle.Quarterly.Type));
                xml.WriteAttributeString("DayNumber", XmlUtil.ToString(Cycle.Quarterly.DayNumber));
                xml.WriteAttributeString("DayType", XmlUtil.ToString((int)Cycle.Quarterly.DayType));
                xml.WriteAttributeString("MonthNumber", XmlUtil.ToString(Cycle.Quarterly.MonthNumber));
                xml.WriteAttributeString("Ordinal", XmlUtil.ToString((int)Cycle.Quarterly.Ordinal));
                xml.WriteAttributeString("Period", XmlUtil.ToString(Cycle.Quarterly.Period));
                xml.WriteEndElement();
            }
            else if (Cycle.Type == CycleType.HalfAnually)
            {
                xml.WriteStartElement("HalfAnually");
                xml.WriteAttributeString("Type", XmlUtil.ToString((int)Cycle.HalfAnually.Type));
                xml.WriteAttributeString("DayNumber", XmlUtil.ToString(Cycle.HalfAnually.DayNumber));
                xml.WriteAttributeString("DayType", XmlUtil.ToString((int)Cycle.HalfAnually.DayType));
                xml.WriteAttributeString("MonthNumber", XmlUtil.ToString(Cycle.HalfAnually.MonthNumber));
                xml.WriteAttributeString("Ordinal", XmlUtil.ToString((int)Cycle.HalfAnually.Ordinal));
                xml.WriteAttributeString("Period", XmlUtil.ToString(Cycle.HalfAnually.Period));
                xml.WriteEndElement();
            }
            else if (Cycle.Type == CycleType.Yearly)
            {
                // No Period is written, matching the yearly cycle's fixed one-year step.
                xml.WriteStartElement("Yearly");
                xml.WriteAttributeString("Type", XmlUtil.ToString((int)Cycle.Yearly.Type));
                xml.WriteAttributeString("DayNumber", XmlUtil.ToString(Cycle.Yearly.DayNumber));
                xml.WriteAttributeString("DayType", XmlUtil.ToString((int)Cycle.Yearly.DayType));
                xml.WriteAttributeString("MonthNumber", XmlUtil.ToString(Cycle.Yearly.MonthNumber));
                xml.WriteAttributeString("Ordinal", XmlUtil.ToString((int)Cycle.Yearly.Ordinal));
                xml.WriteEndElement();
            }
            // Closes Cycle; the root element is closed last.
            xml.WriteEndElement();
            xml.WriteEndElement();
        }

        #endregion

        #region Private

        /// <summary>
        /// Wraps one calendar day as a DatePoint with Daily granularity; every hit of
        /// ToDatePointArray passes through here, whatever the cycle.
        /// </summary>
        private DatePoint GetDailyDatePoint (DateTime dt)
        {
            DatePoint dp = new DatePoint();
            dp.SetDate(dt);
            dp.Granularity = Granularity.Daily;
            return dp;
        }

        /// <summary>
        /// The alignments apply one after another. Month sets day 1. Quarter, HalfYear and Year
        /// move the month to the first of its period and keep the current day, limited to that
        /// month's length. Example: 15 May with
        /// Quarter gives 15 April, and with Month as well gives 1 April.
        /// </summary>
        private DateTime GetAlign (DateTime dt, CyraVexTimeAlign align)
        {
            if (align.Month)
                dt = new DateTime(dt.Year, dt.Month, 1);
            if (align.Quarter)
            {
                // The quarter's first month is 1, 4, 7 or 10. April has only 30 days, so the day
                // is clamped: 31 May becomes 30 April.
                int quarterMonth = (((dt.Month - 1) / 3) * 3) + 1;
                dt = new DateTime(dt.Year, quarterMonth, Math.Min(dt.Day, DateTime.DaysInMonth(dt.Year, quarterMonth)));
            }
            // January and July both have 31 days, so keeping dt.Day cannot produce an invalid date
            // here, and no clamp is needed.
            if (align.HalfYear)
                dt = new DateTime(dt.Year, (((dt.Month - 1) / 6) * 6) + 1, dt.Day);
            // January has 31 days, so the current day always fits.
            if (align.Year)
                dt = new DateTime(dt.Year, 1, dt.Day);
            return dt;
        }
        /// <summary>
        /// Adds the offsets in a fixed order: years, months, then days; each may be negative.
        /// AddMonths clamps to the month's end, so 31 January with Month 1 and Day 1 gives 28
        /// February, then 1 March in a non-leap year.
        /// </summary>
        private DateTime GetAdjust (DateTime dt, CyraVexTimeAdjust adjust)
        {
            // Years first: 29 February plus one year becomes 28 February.
            dt = dt.AddYears(adjust.Year);
            dt = dt.AddMonths(adjust.Month);
            dt = dt.AddDays(adjust.Day);
            return dt;
        }

        /// <summary>
        /// Maps a DatePoint granularity onto a cycle kind for CreateDateRange; any value without a
        /// case gives Daily.
        /// </summary>
        private static CycleType GetCycleType (Granularity granularity)
        {
            CycleType type;
            switch (granularity)
            {
                case Granularity.Monthly: type = CycleType.Monthly; break;
                case Granularity.Weekly: type = CycleType.Weekly; break;
                case Granularity.Quarterly: type = CycleType.Quarterly; break;
                case Granularity.HalfAnnual: type = CycleType.HalfAnually; break;
                case Granularity.Yearly: type = CycleType.Yearly; break;
                default: type = CycleType.Daily; break;
            }
            return type;
        }

        /// <summary>
        /// Reads the older layout, where the start's settings and the stop's type and count are
        /// attributes on the root element. The stop's priority, offsets and alignment come from an
        /// optional Base child. Cycle is not read on this path, so it keeps its current settings:
        /// Daily with a one-day step on a fresh instance.
        /// </summary>
        private void FromXmlDepreciated (XmlReader xml)
        {
            // The Today attribute's boolean value decides the start kind: true gives Today, and
            // the fallback false gives Constant.
            bool today = XmlUtil.ToBool(xml.GetAttribute("Today"), false);
            DateTime baseTime = XmlUtil.ToDateTime(xml.GetAttribute("BaseTime"), DateTime.Now);
            PeriodType t = (PeriodType)XmlUtil.ToInt32(xml.GetAttribute("Type"), 0);
            int count = XmlUtil.ToInt32(xml.GetAttribute("Count"), 1);
            int granul = XmlUtil.ToInt32(xml.GetAttribute("Granularity"), 2);
            int period = XmlUtil.ToInt32(xml.GetAttribute("Period"), 1);
            int perGran = XmlUtil.ToInt32(xml.GetAttribute("PeriodGranularity"), 2);
            PeriodPriority priority = (PeriodPriority)XmlUtil.ToInt32(xml.GetAttribute("Priority"), 0);
            // The start's Adjust and Align children follow the root, read in that order.
            XmlUtil.ReadTo(xml, "Adjust");
            CyraVexTimeAdjust adjust = new CyraVexTimeAdjust();
            adjust.Year = XmlUtil.ToInt32(xml.GetAttribute("Year"), 0);
            adjust.Month = XmlUtil.ToInt32(xml.GetAttribute("Month"), 0);
            adjust.Day = XmlUtil.ToInt32(xml.GetAttribute("Day"), 0);
            CyraVexTimeAlign align = new CyraVexTimeAlign();
            XmlUtil.ReadTo(xml, "Align");
            align.Year = XmlUtil.ToBool(xml.GetAttribute("Year"), false);
            align.HalfYear = XmlUtil.ToBool(xml.GetAttribute("HalfYear"), false);
            align.Quarter = XmlUtil.ToBool(xml.GetAttribute("Quarter"), false);
            align.Month = XmlUtil.ToBool(xml.GetAttribute("Month"), false);
            // Base is looked up with Tag passed as a second argument and used only if the reader's
            // Name matches afterwards.
            XmlUtil.ReadTo(xml, "Base", Tag);
            if (xml.Name == "Base")
            {
                TimeType bt = XmlUtil.ToInt32(xml.GetAttribute("Type"), (int)TimeType.Today) == (int)TimeType.Constant ?
                    TimeType.Constant : TimeType.Today;
                DateTime dt = XmlUtil.ToDateTime(xml.GetAttribute("BaseTime"), DateTime.Now);
                PeriodPriority stopPriority = (PeriodPriority)XmlUtil.ToInt32(xml.GetAttribute("Priority"), 0);
                //Adjust
                XmlUtil.ReadTo(xml, "Adjust");
                CyraVexTimeAdjust stopAdjust = new CyraVexTimeAdjust();
                stopAdjust.Year = XmlUtil.ToInt32(xml.GetAttribute("Year"), 0);
                stopAdjust.Month = XmlUtil.ToInt32(xml.GetAttribute("Month"), 0);
                stopAdjust.Day = XmlUtil.ToInt32(xml.GetAttribute("Day"), 0);
                //Align
                XmlUtil.ReadTo(xml, "Align");
                CyraVexTimeAlign stopAlign = new CyraVexTimeAlign();
                stopAlign.Year = XmlUtil.ToBool(xml.GetAttribute("Year"), false);
                stopAlign.HalfYear = XmlUtil.ToBool(xml.GetAttribute("HalfYear"), false);
                stopAlign.Quarter = XmlUtil.ToBool(xml.GetAttribute("Quarter"), false);
                stopAlign.Month = XmlUtil.ToBool(xml.GetAttribute("Month"), false);
                // The start's Adjust and Align objects are replaced by the newly built ones rather
                // than filled in field by field.
                TimeStart.Adjust = adjust;
                TimeStart.Align = align;
                TimeStart.BaseTime = baseTime;
                TimeStart.Priority = priority;
                TimeStart.Type = today ? TimeType.Today : TimeType.Constant;

                TimeStop.Count = count;
                TimeStop.Adjust = stopAdjust;
                TimeStop.Align = stopAlign;
                TimeStop.Priority = stopPriority;
                TimeStop.Type = t;
            }
            else
            {
                // Without a Base element, only the stop's type and count are set; its offsets,
                // alignment and priority keep their current values.
                TimeStart.Adjust = adjust;
                TimeStart.Align = align;
                TimeStart.BaseTime = baseTime;
                TimeStart.Priority = priority;
                TimeStart.Type = today ? TimeType.Today : TimeType.Constant;

                TimeStop.Type = t;
                TimeStop.Count = count;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Works as an equality test rather than an ordering. It returns 0 only when every stored
        /// setting matches, 1 on the first difference, and -1 when obj is not a CyraVexTime.
        /// Settings of inactive cycles are compared too, so schedules that expand to the same days
        /// but differ in an unused Monthly.DayNumber give 1.
        /// </summary>
        public int CompareTo (object obj)
        {
            // The is test is false for null, so a null argument returns -1.
            if (obj is CyraVexTime)
            {
                CyraVexTime it = (CyraVexTime)obj;
                #region timeStart
                if (it.timeStart.Adjust.Day != this.timeStart.Adjust.Day)
                    return 1;

                if (it.timeStart.Adjust.Month != this.timeStart.Adjust.Month)
                    return 1;

                if (it.timeStart.Adjust.Year != this.timeStart.Adjust.Year)
                    return 1;

                if (it.timeStart.Align.HalfYear != this.timeStart.Align.HalfYear)
                    return 1;

                if (it.timeStart.Align.Month != this.timeStart.Align.Month)
                    return 1;

                if (it.timeStart.Align.Quarter != this.timeStart.Align.Quarter)
                    return 1;

                if (it.timeStart.Align.Year != this.timeStart.Align.Year)
                    return 1;

                // BaseTime is compared even for a Today start, where it does not affect the dates.
                if (it.timeStart.BaseTime != this.timeStart.BaseTime)
                    return 1;

                if (it.timeStart.Priority != this.timeStart.Priority)
                    return 1;

                if (it.timeStart.Type != this.timeStart.Type)
                    return 1;
                #endregion
                #region timeStop
                if (it.timeStop.Count != this.timeStop.Count)
                    return 1;

                if (it.timeStop.Adjust.Day != this.timeStop.Adjust.Day)
                    return 1;

                if (it.timeStop.Adjust.Month != this.timeStop.Adjust.Month)
                    return 1;

                if (it.timeStop.Adjust.Year != this.timeStop.Adjust.Year)
                    return 1;

                if (it.timeStop.Align.HalfYear != this.timeStop.Align.HalfYear)
                    return 1;
                if (it.timeStop.Align.Month != this.timeStop.Align.Month)
                    return 1;
                if (it.timeStop.Align.Quarter != this.timeStop.Align.Quarter)
                    return 1;
                if (it.timeStop.Align.Year != this.timeStop.Align.Year)
                    return 1;

                if (it.timeStop.Priority != this.timeStop.Priority)
                    return 1;

                if (it.timeStop.Type != this.timeStop.Type)
                    return 1;

                #endregion
                #region cycle

                // Cycle settings are compared for every kind, not only the one named by Type.
                if (it.Cycle.Type != this.Cycle.Type)
                    return 1;
                if (it.Cycle.Minutely.Type != Cycle.Minutely.Type)
                    return 1;
                if (it.Cycle.Minutely.Period != this.Cycle.Minutely.Period)
                    return 1;
                if (it.Cycle.Hourly.Period != this.Cycle.Hourly.Period)
                    return 1;

                if (it.Cycle.Daily.Type != Cycle.Daily.Type)
                    return 1;
                if (it.Cycle.Daily.Period != this.Cycle.Daily.Period)
                    return 1;

                if (it.Cycle.Weekly.Monday != Cycle.Weekly.Monday)
                    return 1;
                if (it.Cycle.Weekly.Tuesday != Cycle.Weekly.Tuesday)
                    return 1;
                if (it.Cycle.Weekly.Thursday != Cycle.Weekly.Thursday)
                    return 1;
                if (it.Cycle.Weekly.Wednesday != Cycle.Weekly.Wednesday)
                    return 1;
                if (it.Cycle.Weekly.Friday != Cycle.Weekly.Friday)
                    return 1;
                if (it.Cycle.Weekly.Saturday != Cycle.Weekly.Saturday)
                    return 1;
                if (it.Cycle.Weekly.Sunday != Cycle.Weekly.Sunday)
                    return 1;
                if (it.Cycle.Weekly.Period != this.Cycle.Weekly.Period)
                    return 1;

                if (it.Cycle.Monthly.Type != Cycle.Monthly.Type)
                    return 1;
                if (it.Cycle.Monthly.DayNumber != this.Cycle.Monthly.DayNumber)
                    return 1;
                if (it.Cycle.Monthly.DayType != Cycle.Monthly.DayType)
                    return 1;
                if (it.Cycle.Monthly.Ordinal != Cycle.Monthly.Ordinal)
                    return 1;
                if (it.Cycle.Monthly.Period != this.Cycle.Monthly.Period)
                    return 1;

                if (it.Cycle.Quarterly.Type != Cycle.Quarterly.Type)
                    return 1;
                if (it.Cycle.Quarterly.DayNumber != this.Cycle.Quarterly.DayNumber)
                    return 1;
                if (it.Cycle.Quarterly.DayType != Cycle.Quarterly.DayType)
                    return 1;
                if (it.Cycle.Quarterly.MonthNumber != Cycle.Quarterly.MonthNumber)
                    return 1;
                if (it.Cycle.Quarterly.Ordinal != Cycle.Quarterly.Ordinal)
                    return 1;
                if (it.Cycle.Quarterly.Period != this.Cycle.Quarterly.Period)
                    return 1;

                if (it.Cycle.HalfAnually.Type != Cycle.HalfAnually.Type)
                    return 1;
                if (it.Cycle.HalfAnually.DayNumber != this.Cycle.HalfAnually.DayNumber)
                    return 1;
                if (it.Cycle.HalfAnually.DayType != Cycle.HalfAnually.DayType)
                    return 1;
                if (it.Cycle.HalfAnually.MonthNumber != Cycle.HalfAnually.MonthNumber)
                    return 1;
                if (it.Cycle.HalfAnually.Ordinal != Cycle.HalfAnually.Ordinal)
                    return 1;
                if (it.Cycle.HalfAnually.Period != this.Cycle.HalfAnually.Period)
                    return 1;

                if (it.Cycle.Yearly.Type != Cycle.Yearly.Type)
                    return 1;
                if (it.Cycle.Yearly.DayNumber != this.Cycle.Yearly.DayNumber)
                    return 1;
                if (it.Cycle.Yearly.DayType != Cycle.Yearly.DayType)
                    return 1;
                if (it.Cycle.Yearly.MonthNumber != Cycle.Yearly.MonthNumber)
                    return 1;
                if (it.Cycle.Yearly.Ordinal != Cycle.Yearly.Ordinal)
                    return 1;
                #endregion
                return 0;
            }
            return -1;
        }

        #endregion

        #region Clonable Members

        /// <summary>
        /// Builds a new default instance and copies every setting into the sub-objects its
        /// constructor created. The copy therefore shares no mutable object with the original, and
        /// its TimeStart still refers to its own TimeStop.
        /// </summary>
        public object Clone ()
        {
            // The nested initializers without new assign members of the existing timeStart,
            // timeStop and Cycle objects instead of replacing them; the Count setter applies its
            // floor of 1 again.
            CyraVexTime it = new CyraVexTime()
            {
                timeStart =
                {
                    Adjust = { Day = this.timeStart.Adjust.Day, Month = this.timeStart.Adjust.Month, Year = this.timeStart.Adjust.Year },
                    Align = 
                    { 
                        HalfYear = this.timeStart.Align.HalfYear, 
                        Month = this.timeStart.Align.Month, 
                        Quarter = this.timeStart.Align.Quarter,
                        Year = this.timeStart.Align.Year
                    },
                    BaseTime = this.timeStart.BaseTime,
                    Priority = this.timeStart.Priority,
                    Type = this.timeStart.Type
                },
                timeStop = 
                {
                    Count = this.timeStop.Count,
                    Adjust = 
                    {
                        Day = this.timeStop.Adjust.Day,
                        Month = this.timeStop.Adjust.Month,
                        Year = this.timeStop.Adjust.Year
                    },
                    Align = 
                    {
                        HalfYear = this.timeStop.Align.HalfYear,
                        Month = this.timeStop.Align.Month,
                        Quarter = this.timeStop.Align.Quarter,
                        Year = this.timeStop.Align.Year
                    },
                    Priority = this.timeStop.Priority,
                    Type = this.timeStop.Type
                },
                Cycle = 
                {
                    Type = Cycle.Type,
                    Minutely = 
                    {
                        Type = Cycle.Minutely.Type,
                        Period = Cycle.Minutely.Period
                    },
                    Hourly = 
                    {
                        Period = Cycle.Hourly.Period
                    },
                    Daily = 
                    {
                        Type = Cycle.Daily.Type, Period = Cycle.Daily.Period
                    },
                    Weekly = 
                    {
                        Monday = Cycle.Weekly.Monday,
                        Tuesday = Cycle.Weekly.Tuesday,
                        Thursday = Cycle.Weekly.Thursday,
                        Wednesday = Cycle.Weekly.Wednesday,
                        Friday = Cycle.Weekly.Friday,
                        Saturday = Cycle.Weekly.Saturday,
                        Sunday = Cycle.Weekly.Sunday, 
                        Period = Cycle.Weekly.Period
                    },
                    Monthly = 
                    {
                        Type = Cycle.Monthly.Type,
                        DayNumber = Cycle.Monthly.DayNumber,
                        DayType = Cycle.Monthly.DayType,
                        Ordinal = Cycle.Monthly.Ordinal,
                        Period = Cycle.Monthly.Period
                    },
                    Quarterly =
                    {
                        Type = Cycle.Quarterly.Type,
                        DayNumber = Cycle.Quarterly.DayNumber,
                        DayType = Cycle.Quarterly.DayType,
                        MonthNumber = Cycle.Quarterly.MonthNumber,
                        Ordinal = Cycle.Quarterly.Ordinal,
                        Period = Cycle.Quarterly.Period
                    },
                    HalfAnually =
                    {
                        Type = Cycle.HalfAnually.Type,
                        DayNumber = Cycle.HalfAnually.DayNumber,
                        DayType = Cycle.HalfAnually.DayType,
                        MonthNumber = Cycle.HalfAnually.MonthNumber,
                        Ordinal = Cycle.HalfAnually.Ordinal,
                        Period = Cycle.HalfAnually.Period
                    },
                    Yearly =
                    {
                        Type = Cycle.Yearly.Type,
                        DayNumber = Cycle.Yearly.DayNumber,
                        DayType = Cycle.Yearly.DayType,
                        MonthNumber = Cycle.Yearly.MonthNumber,
                        Ordinal = Cycle.Yearly.Ordinal
                    }
                }
            };
            return it;
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied for this type.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema ()
        {
            return null;
        }

        /// <summary>
        /// The reader should be positioned at or before the CyraVexTime element, because FromXml
        /// first moves to that tag.
        /// </summary>
        public void ReadXml (System.Xml.XmlReader reader)
        {
            FromXml(reader);
        }

        /// <summary>
        /// ToXml writes a complete CyraVexTime element, start tag included, inside whatever element
        /// the writer currently has open.
        /// </summary>
        public void WriteXml (System.Xml.XmlWriter writer)
        {
            this.ToXml(writer);
        }

        #endregion

        /// <summary>
        /// Start settings: the kind of base date, the base time, the offsets, the alignment, and
        /// which of those two applies first.
        /// </summary>
        public class CyraVexTimeStart
        {
            private TimeType type;
            private DateTime baseTime;
            private CyraVexTimeAdjust adjust;
            private CyraVexTimeAlign align;
            private PeriodPriority priority;
            /// <summary>
            /// Set once by the constructor and never changed afterwards; CyraVexTime passes its own
            /// TimeStop here.
            /// </summary>
            private CyraVexTimeStop timeStop;

            #region properties

            public TimeType Type
            {
                get { return type; }
                set { type = value; }
            }
            public DateTime BaseTime
            {
                get { return baseTime; }
                set { baseTime = value; }
            }
            public CyraVexTimeAdjust Adjust
            {
                get { return adjust; }
                set { adjust = value; }
            }
            public CyraVexTimeAlign Align
            {
                get { return align; }
                set { align = value; }
            }
            public PeriodPriority Priority
            {
                get { return priority; }
                set { priority = value; }
            }

            /// <summary>
            /// Read-only; replacing CyraVexTime.TimeStop later does not update it.
            /// </summary>
            public CyraVexTimeStop TimeStop
            {
                get { return timeStop; }
            }

            #endregion

            /// <summary>
            /// Defaults are Today, empty offsets and alignment, and Priority Align (the enum's 0),
            /// so a fresh start is simply today's date.
            /// </summary>
            public CyraVexTimeStart (CyraVexTimeStop timeStop)
            {
                this.timeStop = timeStop;
                Type = TimeType.Today;
                // BaseTime starts at 1 January of year 1, the smallest DateTime date; it only
                // matters once Type is Constant.
                BaseTime = new DateTime(1, 1, 1);
                Adjust = new CyraVexTimeAdjust();
                Align = new CyraVexTimeAlign();
            }

            #region base override

            public override string ToString ()
            {
                return string.Empty;
            }

            #endregion
        }

        /// <summary>
        /// Stop settings: a kind that chooses between a hit count and an end date, plus the
        /// offsets, alignment and priority that compute that end date.
        /// </summary>
        public class CyraVexTimeStop
        {
            private PeriodType type;
            private int count;

            private CyraVexTimeAdjust adjust;
            private CyraVexTimeAlign align;
            private PeriodPriority priority;


            #region properties

            public PeriodType Type
            {
                get { return type; }
                set { type = value; }
            }
            public int Count
            {
                get { return count; }
                // Values below 1 are stored as 1, so a Constant stop always produces at least one
                // hit, and CreateDateRange's count of 0 becomes 1.
                set { count = Math.Max(1, value); }
            }

            public CyraVexTimeAdjust Adjust
            {
                get { return adjust; }
                set { adjust = value; }
            }
            public CyraVexTimeAlign Align
            {
                get { return align; }
                set { align = value; }
            }
            public PeriodPriority Priority
            {
                get { return priority; }
                set { priority = value; }
            }
            #endregion
            /// <summary>
            /// Defaults to a count of one with no offsets or alignment; Priority stays Align.
            /// </summary>
            public CyraVexTimeStop ()
            {
                Type = PeriodType.Constant;
                Count = 1;
                Adjust = new CyraVexTimeAdjust();
                Align = new CyraVexTimeAlign();
            }

            #region base override

            public override string ToString ()
            {
                return string.Empty;
            }

            #endregion
        }

        /// <summary>
        /// Holds settings for every cycle kind at once. Type selects which one the expansion and
        /// ToXml use, while CompareTo and Clone handle all of them.
        /// </summary>
        public class CyraVexTimeCycle
        {
            /// <summary>
            /// Not set in the constructor, so it starts at the enum's 0, which is Daily.
            /// </summary>
            private CycleType type;
            private CycleMinutely minutely;
            private CycleHourly hourly;
            private CycleDaily daily;
            private CycleWeekly weekly;
            private CycleMonthly monthly;
            private CycleQuarterly quarterly;
            private CycleHalfAnual halfAnually;
            private CycleYearly yearly;

            #region Properties

            public CycleType Type
            {
                get { return type; }
                set { type = value; }
            }

            public CycleMinutely Minutely
            {
                get { return minutely; }
                set { minutely = value; }
            }
            public CycleHourly Hourly
            {
                get { return hourly; }
                set { hourly = value; }
            }
            public CycleDaily Daily
            {
                get { return daily; }
                set { daily = value; }
            }
            public CycleWeekly Weekly
            {
                get { return weekly; }
                set { weekly = value; }
            }
            public CycleMonthly Monthly
            {
                get { return monthly; }
                set { monthly = value; }
            }
            public CycleQuarterly Quarterly
            {
                get { return quarterly; }
                set { quarterly = value; }
            }
            public CycleHalfAnual HalfAnually
            {
                get { return halfAnually; }
                set { halfAnually = value; }
            }
            public CycleYearly Yearly
            {
                get { return yearly; }
                set { yearly = value; }
            }
            #endregion

            /// <summary>
            /// All eight sub-settings are created eagerly; the rest of the class reads them without
            /// null checks.
            /// </summary>
            public CyraVexTimeCycle ()
            {
                minutely = new CycleMinutely();
                hourly = new CycleHourly();
                daily = new CycleDaily();
                weekly = new CycleWeekly();
                monthly = new CycleMonthly();
                quarterly = new CycleQuarterly();
                halfAnually = new CycleHalfAnual();
                yearly = new CycleYearly();
            }
        }

        /// <summary>
        /// Signed year, month and day offsets applied by GetAdjust in that order; zeros leave the
        /// date unchanged.
        /// </summary>
        public class CyraVexTimeAdjust
        {
            private int year;
            private int month;
            private int day;

            #region Properties

            public int Year
            {
                get { return year; }
                set { year = value; }
            }
            public int Month
            {
                get { return month; }
                set { month = value; }
            }
            public int Day
            {
                get { return day; }
                set { day = value; }
            }

            #endregion

            public CyraVexTimeAdjust ()
            {
                Year = 0;
                Month = 0;
                Day = 0;
            }

            #region base override

            public override string ToString ()
            {
                return string.Empty;
            }

            #endregion
        }

        /// <summary>
        /// Alignment flags applied by GetAlign in the order Month, Quarter, HalfYear, Year; any
        /// combination may be set together.
        /// </summary>
        public class CyraVexTimeAlign
        {
            private bool year;
            private bool halfYear;
            private bool quarter;
            private bool month;

            #region Properties

            public bool Year
            {
                get { return year; }
                set { year = value; }
            }
            public bool HalfYear
            {
                get { return halfYear; }
                set { halfYear = value; }
            }
            public bool Quarter
            {
                get { return quarter; }
                set { quarter = value; }
            }
            public bool Month
            {
                get { return month; }
                set { month = value; }
            }

            #endregion

            public CyraVexTimeAlign ()
            {
                Year = false;
                HalfYear = false;
                Quarter = false;
                Month = false;
            }

            #region base override

            public override string ToString ()
            {
                return string.Empty;
            }

            #endregion
        }
    }
}

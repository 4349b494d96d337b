/*
 * Holds a table of numbered seven-day weeks and answers two lookups on it: which week contains a
 * day count, and where week N of a year begins. The static constructor fills it through ISO8601,
 * and it can be replaced through Clear and Add. The table is sorted by descending start date, and
 * both binary-search comparers assume that order. Results are left in internal static fields that
 * DatePoint reads right after each call, with weekInternalDate as the key of the last computed
 * date.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Types.Time
{
    public static class WeekModel
    {
        static List<WeekModelItem> weekTable = new List<WeekModelItem>();
        /// <summary>
        /// Add clears this flag, so the next lookup sorts the table again first.
        /// </summary>
        static Boolean isModelCorrect = false;
        // continuous day week system
        internal static Int32 weekInternalDate = -1;
        internal static Int32 weekBeginning = 0;
        internal static Int32 weekYear = 0;
        internal static Int32 weekNumber = 0;
        internal static Int32 weekDay = 0;

        internal class WeekComparer : IComparer<WeekModelItem>
        {
            /// <summary>
            /// x is a table entry and y the probe; returning -1 when the entry starts after the
            /// probe sends the search toward later indices, which hold earlier weeks.
            /// </summary>
            public Int32 Compare(WeekModelItem x, WeekModelItem y)
            {
                // find week for a given date
                if (y.startDate - x.startDate < 0)
                    return -1;
                // A match is any entry whose span from startDate to stopDate covers the probe's
                // start.
                if (x.stopDate - y.startDate >= 0)
                    return 0;
                return 1;
            }
        }

        internal class WeekComparer2 : IComparer<WeekModelItem>
        {
            public Int32 Compare(WeekModelItem x, WeekModelItem y)
            {
                // Year first, then week number, both descending like the table.
                Int32 year = y.weekYear - x.weekYear;
                if (year == 0)
                    return y.weekNumber - x.weekNumber;
                else
                    return year;
            }
        }

        static WeekModel()
        {
            ISO8601();
        }

        public static void ISO8601()
        {
            // Weeks run from 1 January 1940; 5000 weeks are 35000 days, about 95.8 years.
            Int32 year = 1940;
            Int32 week = 1;
            DateTime currentDay = new DateTime(year, 1, 1);
            weekTable.Clear();
            for (Int32 i = 0; i < 5000; i++)
            {
                // Same conversion as DatePoint.SetDate(DateTime), so table entries share its day
                // count.
                Int32 currentDate = (Int32)currentDay.ToOADate() - 2;
                weekTable.Add(new WeekModelItem(currentDate, currentDate + 6, week, year));
                currentDay = currentDay.AddDays(7);
                if (week >= 52)
                {
                    // After week 52 the next week becomes week 1 of the next year if it starts on
                    // day 29 to 31 or 1 to 13, otherwise week 53; e.g. a next start of 28 December
                    // gives week 53, while 29 December starts week 1.
                    if (currentDay.Day < 14 || currentDay.Day >= 29)
                        week = 0;
                }
                week++;
                if (week == 1) year++;
            }
            ApplyModel();
        }

        public static void Clear()
        {
            isModelCorrect = false;
            weekTable.Clear();
        }

        private static void ApplyModel()
        {
            weekTable.Sort(new WeekComparer());
            isModelCorrect = true;
            // Resorting can change which week a date maps to, so the cached date is dropped.
            weekInternalDate = -1;
        }

        public static void Add(Int32 startDate, Int32 stopDate, Int32 weekNumber, Int32 weekYear)
        {
            isModelCorrect = false;
            WeekModelItem item = new WeekModelItem(startDate, stopDate, weekNumber, weekYear);
            weekTable.Add(item);
        }

        internal static void ComputeWeekSystem(Int32 internalDate)
        {
            if (!isModelCorrect) ApplyModel();
            weekInternalDate = internalDate;
            // The probe carries only the date; its other fields are unused by WeekComparer.
            Int32 indexOfweek = weekTable.BinarySearch(new WeekModelItem(internalDate, 0, 0, 0), new WeekComparer());
            if (indexOfweek >= 0)
            {
                WeekModelItem weekItem = weekTable[indexOfweek];
                weekBeginning = weekItem.startDate;
                weekYear = weekItem.weekYear;
                weekNumber = weekItem.weekNumber;
                // Gives 1 to 7 for the seven-day weeks ISO8601 builds.
                weekDay = internalDate - weekBeginning + 1;
            }
            else
            {
                // -1 in every field marks a date outside the table.
                weekBeginning = -1;
                weekYear = -1;
                weekNumber = -1;
                weekDay = -1;
            }
        }

        internal class WeekModelItem
        {
            internal Int32 startDate, stopDate, weekNumber, weekYear;
            internal WeekModelItem(Int32 startDate, Int32 stopDate, Int32 weekNumber, Int32 weekYear)
            {
                this.startDate = startDate;
                this.stopDate = stopDate;
                this.weekNumber = weekNumber;
                this.weekYear = weekYear;
            }
        }
        internal static void SetDate(Int32 year, Int32 week)
        {
            if (!isModelCorrect) ApplyModel();
            // Returns at once when the shared state already holds the first day of this week,
            // without moving weekInternalDate.
            if (weekYear == year && weekNumber == week && weekDay == 1 && weekInternalDate == weekBeginning)
                return;
            // Finds week 1 of the year; a missing year gives a negative index and the -1 state.
            Int32 indexOfweek = weekTable.BinarySearch(new WeekModelItem(0, 0, 1, year), new WeekComparer2());
            // Later weeks sit at lower indices in descending order, so week N is N-1 places before
            // week 1; a week past the year's last one therefore lands in the next year, e.g. week
            // 53 of a 52-week year gives week 1 of the following year.
            indexOfweek -= (week - 1);
            if (indexOfweek >= 0)
            {
                WeekModelItem weekItem = weekTable[indexOfweek];
                weekBeginning = weekInternalDate = weekItem.startDate;
                weekYear = weekItem.weekYear;
                weekNumber = weekItem.weekNumber;
                weekDay = 1;
            }
            else
            {
                weekInternalDate = -1;
                weekBeginning = -1;
                weekYear = -1;
                weekNumber = -1;
                weekDay = -1;
            }
        }
    }
}

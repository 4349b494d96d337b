/*
 * Wraps a double so that a reserved value, NULL_DOUBLE, marks a missing number through arithmetic,
 * comparisons and conversions. Conversions map NaN, decimalType's own marker and DateTime.MinValue
 * to that marker and back. Dates are stored as day counts two below the OLE Automation date. The
 * date properties and AddDate methods hand the whole-day part to DatePoint for calendar work.
 */
using System;
using CyraVex.Types.Time;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// Value is public and mutable, but operators receive copies, so changing a or b inside them
    /// leaves the caller's values alone.
    /// </summary>
    public struct doubleType : IComparable
    {
        public double Value;
        /// <summary>
        /// Any Value equal to this marker counts as null, yet comparisons treat it as an ordinary,
        /// very negative number.
        /// </summary>
        public const double NULL_DOUBLE = -1e307;

        /// <summary>
        /// Addition ignores a null side: null + 5 gives 5, 5 + null gives 5, and null + null stays
        /// null.
        /// </summary>
        public static doubleType operator +(doubleType a, doubleType b)
        {
            if (a.Value == NULL_DOUBLE)
                return b;
            if (b.Value != NULL_DOUBLE)
                a.Value += b.Value;
            return a;
        }

        /// <summary>
        /// A null right side leaves a unchanged, while a null left side acts as zero, so null - 3
        /// gives -3.
        /// </summary>
        public static doubleType operator -(doubleType a, doubleType b)
        {
            if (b.Value == NULL_DOUBLE)
                return a;
            if (a.Value == NULL_DOUBLE)
                a.Value = -b.Value;
            else
                a.Value -= b.Value;
            return a;
        }

        /// <summary>
        /// Multiplication, power and division propagate null: if either side is null, that null is
        /// returned.
        /// </summary>
        public static doubleType operator *(doubleType a, doubleType b)
        {
            if (a.Value == NULL_DOUBLE)
                return a;
            if (b.Value == NULL_DOUBLE)
                return b;
            a.Value *= b.Value;
            return a;
        }

        public static doubleType operator ^(doubleType a, doubleType b)
        {
            if (a.Value == NULL_DOUBLE)
                return a;
            if (b.Value == NULL_DOUBLE)
                return b;
            a.Value = System.Math.Pow(a.Value, b.Value);
            return a;
        }

        public static doubleType operator /(doubleType a, doubleType b)
        {
            if (a.Value == NULL_DOUBLE)
                return a;
            if (b.Value == NULL_DOUBLE)
                return b;
            // Dividing by zero returns null instead of infinity, by rewriting the copy of b.
            if (b.Value == 0)
            {
                b.Value = NULL_DOUBLE;
                return b;
            }
            a.Value /= b.Value;
            return a;
        }

        /// <summary>
        /// Equality and ordering compare raw Values, so null equals null and sorts below any value
        /// greater than -1e307.
        /// </summary>
        public static bool operator !=(doubleType a, doubleType b)
        {
            return a.Value != b.Value;
        }

        public static bool operator ==(doubleType a, doubleType b)
        {
            return a.Value == b.Value;
        }

        public static bool operator <(doubleType a, doubleType b)
        {
            return a.Value < b.Value;
        }

        public static bool operator >(doubleType a, doubleType b)
        {
            return a.Value > b.Value;
        }

        public static bool operator <=(doubleType a, doubleType b)
        {
            return a.Value <= b.Value;
        }

        public static bool operator >=(doubleType a, doubleType b)
        {
            return a.Value >= b.Value;
        }

        public static doubleType operator -(doubleType a)
        {
            if (a.Value == NULL_DOUBLE)
                return a;
            a.Value = -a.Value;
            return a;
        }

        /// <summary>
        /// Null turns into NaN, the inverse of the conversion from double below, which maps NaN
        /// back to null.
        /// </summary>
        public static explicit operator double(doubleType a)
        {
            return a.Value != NULL_DOUBLE ? a.Value : double.NaN;
        }

        public static implicit operator doubleType(int a)
        {
            doubleType result;
            result.Value = (double)a;
            return result;
        }

        public static implicit operator doubleType(double a)
        {
            doubleType result;
            result.Value = double.IsNaN(a) ? NULL_DOUBLE : a;
            return result;
        }

        /// <summary>
        /// decimalType marks its own null with decimal.MinValue, which is carried over to
        /// NULL_DOUBLE.
        /// </summary>
        public static implicit operator doubleType(decimalType a)
        {
            doubleType result;
            result.Value = a.Value == decimal.MinValue ? NULL_DOUBLE : (double)(double)a.Value;
            return result;
        }

        /// <summary>
        /// The stored number is the OA date minus two: Value 0 becomes OA date 2, which is 1
        /// January 1900. Null becomes DateTime.MinValue, and the reverse conversion maps
        /// DateTime.MinValue to null.
        /// </summary>
        public static implicit operator DateTime(doubleType a)
        {
            return (a.Value != NULL_DOUBLE) ? DateTime.FromOADate(a.Value + 2) : DateTime.MinValue;
        }

        public static implicit operator doubleType(DateTime a)
        {
            doubleType p;
            p.Value = (a == DateTime.MinValue) ? NULL_DOUBLE : a.ToOADate() - 2;
            return p;
        }

        public override bool Equals(object obj)
        {
            if(!(obj is doubleType))
                return false;
            return Value.Equals(((doubleType)obj).Value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value != NULL_DOUBLE ? Value.ToString() : "NULL";
        }

        #region Data Specific

        /// <summary>
        /// Each date part truncates Value to a whole day number for DatePoint with daily
        /// granularity, and gives -1 for null.
        /// </summary>
        public int Year
        {
            get { return Value != NULL_DOUBLE ? new DatePoint(Granularity.Daily, (int)Value).Year : -1; }
        }

        public int Quarter
        {
            get { return Value != NULL_DOUBLE ? new DatePoint(Granularity.Daily, (int)Value).Quarter : -1; }
        }

        public int Month
        {
            get { return Value != NULL_DOUBLE ? new DatePoint(Granularity.Daily, (int)Value).Month : -1; }
        }

        public int Day
        {
            get { return Value != NULL_DOUBLE ? new DatePoint(Granularity.Daily, (int)Value).Day : -1; }
        }

        /// <summary>
        /// Shifts the date by years and weeks through DatePoint's year and week number; a null date
        /// yields -1, not the null marker.
        /// </summary>
        public doubleType AddDate(int years, int weeks)
        {
            if (Value == NULL_DOUBLE)
                return (doubleType)(-1);
            DatePoint point = new DatePoint(Granularity.Daily, (int)Value);
            return (doubleType)point.SetDate(point.Year + years, point.WeekNumber + weeks);
        }

        public doubleType AddDate(double years, double months, double days)
        {
            if (Value == NULL_DOUBLE)
                return (doubleType)(-1);
            DatePoint point = new DatePoint(Granularity.Daily, (int)Value); 
            // NaN parts count as zero and the others are truncated toward zero, so 1.7 years adds
            // 1.
            int yearNum = double.IsNaN(years) ? 0 : (int)years;
            int monthNum = double.IsNaN(months) ? 0 : (int)months;
            int dayNum = double.IsNaN(days) ? 0 : (int)days;
            return (doubleType)point.SetDate(point.Year + yearNum, point.Month + monthNum, point.Day + dayNum);
        }
        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            var another = obj is doubleType ? (doubleType)obj : (doubleType)Convert.ToDouble(obj);
            return (Value == another.Value) ? 0 : ((Value < another.Value) ? -1 : 1);
        }

        #endregion
    }
}

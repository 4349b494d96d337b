/*
 * Holds one string value that can be read as a number, a date or a never-null string, and is built
 * implicitly from strings, doubleType or DateTime, with null markers stored as null.
 */
namespace CyraVex.DataEngine
{
    public class arrayItem
    {
        private string value;

        public arrayItem(string value)
        {
            this.value = value;
        }

        public doubleType AsNumber()
        {
            return MathEval.ConvertToNumber(value);
        }

        public doubleType AsDate()
        {
            return MathEval.ConvertToDate(value);
        }

        public string AsString()
        {
            return value != null ? value : string.Empty;
        }

        public static implicit operator arrayItem(string value)
        {
            return new arrayItem(value);
        }

        public static implicit operator arrayItem(doubleType value)
        {
            // Invariant culture keeps "." as the decimal separator whatever the current locale is.
            return new arrayItem(value.Value == doubleType.NULL_DOUBLE ? null : value.Value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        }

        public static implicit operator arrayItem(System.DateTime value)
        {
            // Values with a zero time of day keep only the date part.
            return new arrayItem(value == System.DateTime.MinValue ? null : value.ToString(value.TimeOfDay == System.TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss"));
        }
    }
}

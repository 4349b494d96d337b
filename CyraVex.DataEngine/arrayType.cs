/*
 * Converts between lists of values and a delimited text in which the first character names the
 * separator and each item follows one separator, as in |a|b. arrayType parses and rebuilds that
 * text as a list of arrayItem. arrayConvert writes typed lists with the | separator and reads them
 * back through arrayType.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CyraVex.DataEngine
{
	public class arrayType: List<arrayItem>
	{
		private char separator= '|';

		/// <summary>
		/// Null or empty text gives an empty list with the | separator; a lone separator gives no
		/// items, and a trailing one adds an empty item, so |a| yields a and an empty string.
		/// </summary>
		public arrayType(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				separator= value[0];
				if (value.Length> 1)
				{
					string[] items= value.Substring(1).Split(separator);
					foreach(string item in items) base.Add(new arrayItem(item));
				}
			}
		}

		public static implicit operator arrayType(string value)
		{
			return new arrayType(value);
		}

		public static implicit operator string(arrayType array)
		{
			return array.ToString();
		}

		/// <summary>
		/// An empty list prints as an empty string rather than a lone separator.
		/// </summary>
		public override string ToString()
		{
			StringBuilder res= new StringBuilder();
			foreach (arrayItem item in this)
			{
				res.Append(separator).Append(item.AsString());
			}
			return res.ToString();
		}

    /// <summary>
    /// These members hide rather than override List members, so code holding the object as
    /// List&lt;arrayItem&gt; gets the base behaviour. Reading past the end returns a new empty item
    /// without adding it, and writing past the end is ignored; negative indexes still reach the
    /// base indexer.
    /// </summary>
    public new arrayItem this[int index]
    {
      get
      {
        if (index >= this.Count) return new arrayItem(string.Empty);
        return base[index];
      }
      set
      {
        if (index < this.Count)
        {
          base[index]= value;
        }
      }
    }
    public new void Add(string value)
    {
      base.Add(new arrayItem(value));
    }
    public new void Add(doubleType value)
    {
      base.Add((arrayItem)value);
    }
    public new void Add(DateTime value)
    {
      base.Add((arrayItem)value);
    }
  }

	public class arrayConvert
	{
		internal const char SEPARATOR= '|';

		public static string ToString(List<double> list)
		{
			if (list == null) return string.Empty;
			StringBuilder result= new StringBuilder();
			foreach (double d in list)
			{
				// NaN becomes an empty item, and numbers use invariant formatting.
				result.Append('|').Append((double.IsNaN(d)) ? string.Empty : d.ToString(NumberFormatInfo.InvariantInfo));
			}
			return result.ToString();
		}

		public static string ToString(List<DateTime> list)
		{
			if (list == null) return string.Empty;
			StringBuilder result= new StringBuilder();
			foreach (DateTime t in list)
			{
				// DateTime.MinValue becomes an empty item, and values at midnight drop the time
				// part.
				result.Append('|').Append((t== DateTime.MinValue) ? string.Empty : (t.TimeOfDay== TimeSpan.Zero) ? t.ToString("yyyy-MM-dd") : t.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			return result.ToString();
		}

		public static string ToString(List<string> list)
		{
			if (list == null) return string.Empty;
			StringBuilder result= new StringBuilder();
			// Strings are written unescaped, so one containing | splits into extra items when read
			// back with ToStrings.
			foreach (string s in list)
			{
				result.Append('|').Append(s);
			}
			return result.ToString();
		}

		public static string ToString(List<object> list)
		{
			if (list == null) return string.Empty;
			StringBuilder result= new StringBuilder();
			foreach (object obj in list)
			{
				result.Append('|');
				if (obj != null)
				{
					if (obj is DateTime)
					{
						DateTime t= (DateTime)obj;
						result.Append((t== DateTime.MinValue) ? string.Empty : (t.TimeOfDay== TimeSpan.Zero) ? t.ToString("yyyy-MM-dd") : t.ToString("yyyy-MM-dd HH:mm:ss"));
					}
					else
					{
						// Booleans are written as 1 or 0; any other type uses its own ToString.
						if (obj is bool) result.Append((bool)obj ? 1 : 0);
						else
						{
							if (obj is double)
							{
								double d= (double)obj;
								result.Append((double.IsNaN(d)) ? string.Empty : d.ToString(NumberFormatInfo.InvariantInfo));
							}
							else result.Append(obj.ToString());
						}
					}
				}
			}
			return result.ToString();
		}

		public static List<double> ToNumbers(string value)
		{
			arrayType items= new arrayType(value);
			List<double> numbers= new List<double>(items.Count);
			foreach(arrayItem item in items)
			{
				numbers.Add((double)item.AsNumber());
			}
			return numbers;
		}

		public static List<DateTime> ToDates(string value)
		{
			arrayType items= new arrayType(value);
			List<DateTime> dates= new List<DateTime>(items.Count);
			foreach(arrayItem item in items)
			{
				dates.Add((DateTime)item.AsDate());
			}
			return dates;
		}

		public static List<string> ToStrings(string value)
		{
			arrayType items= new arrayType(value);
			List<string> strs= new List<string>(items.Count);
			foreach(arrayItem item in items)
			{
				strs.Add(item.AsString());
			}
			return strs;
		}

		public static List<object> ToObjects(string value)
		{
			arrayType items= new arrayType(value);
			List<object> objs= new List<object>(items.Count);
			foreach(arrayItem item in items)
			{
				// Each item is tried as a date first, then as a number, then kept as text, so text
				// that reads as a date never comes back as a number.
				doubleType d= item.AsDate();
				if (d.Value != doubleType.NULL_DOUBLE) objs.Add(DateTime.FromOADate(d.Value+2));
				else if ((d= item.AsNumber()) != doubleType.NULL_DOUBLE) objs.Add(d.Value);
				else objs.Add(item.AsString());
			}
			return objs;
		}
	}
}

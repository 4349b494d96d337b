/*
 * Holds a value together with a format string and culture, and renders that value for display
 * using the format, or shows the format text itself when the value is of another type.
 */
using System;
using System.Globalization;

namespace CyraVex.Designer.RDLReport
{
	public class FormatListItem
	{
		private object value;
		private CultureInfo cultureInfo;
		private string format;

		public string Format
		{
			get { return format; }
		}

		public FormatListItem(object value, string format, CultureInfo cultureInfo)
		{
			this.value = value;
			this.format = format;
			this.cultureInfo = cultureInfo;
		}

		public override string ToString()
		{
			// Only int, double and DateTime values are formatted; for a neutral culture the
			// culture-less overload is used, so the current thread culture supplies the
			// formatting.
			if (value is int)
			{
				if (cultureInfo.IsNeutralCulture)
					return ((int)value).ToString(format);
				else
					return ((int)value).ToString(format, cultureInfo.NumberFormat);
			}
			else if (value is double)
			{
				if (cultureInfo.IsNeutralCulture)
					return ((double)value).ToString(format);
				else
					return ((double)value).ToString(format, cultureInfo.NumberFormat);
			}
			else if (value is DateTime)
			{
				if (cultureInfo.IsNeutralCulture)
					return ((DateTime)value).ToString(format);
				else
					return ((DateTime)value).ToString(format, cultureInfo.DateTimeFormat);
			}
			else
				return format;
		}
	}
}

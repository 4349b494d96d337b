using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid
{
	/// <summary>
	/// Value formatter for date/time columns, or double columns representing date/time values
	/// </summary>
	public class DateTimeValueFormat : IValueFormat
	{
		/// <summary>
		/// Needed to support double timestamps as offset from 1 Jan 1900 and not 0
		/// </summary>
		public enum DataType
		{
			DateTime,
			Double,
			Double2
		}

		private string format = "yyyy-MM-dd";
		private DataType baseType;

		private DataType BaseType
		{
			get { return baseType; }
			set { baseType = value; }
		}

		public virtual string Format
		{
			get { return format; }
			set { format = value; }
		}

		/// <summary>
		/// Constructor. Uses DateTime as default
		/// </summary>
		public DateTimeValueFormat()
			: this(DataType.DateTime)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="baseType">Data type</param>
		public DateTimeValueFormat(DataType baseType)
			: base()
		{
			this.baseType = baseType;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="baseType">Data type</param>
		/// <param name="format">Format string</param>
		public DateTimeValueFormat(DataType baseType, string format)
			: this(baseType)
		{
			this.format = format;
		}

		/// <summary>
		/// Formats the specified value using the assigned format string
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string ToString(object value)
		{
			if (value != null)
			{
				switch (baseType)
				{
					case DataType.DateTime:
						// A null format falls back to the culture's default date text.
						return (format != null) ? ((DateTime)value).ToString(format) : ((DateTime)value).ToString();

					case DataType.Double:
						// NaN stands for no date in double columns and formats as empty text.
						return (!double.IsNaN((double)value)) ? ((format != null) ? DateTime.FromOADate((double)value).ToString(format) : DateTime.FromOADate((double)value).ToString()) : string.Empty;

					case DataType.Double2:
						// Adds 2 to turn a Double2 value into an OA date: 44998 is shown as the
						// date for 45000.
						return (!double.IsNaN((double)value)) ? ((format != null) ? DateTime.FromOADate((double)value + 2.0).ToString(format) : DateTime.FromOADate((double)value + 2.0).ToString()) : string.Empty;
				}
				// Reached only for a DataType value outside the enum.
				return value.ToString();
			}
			return string.Empty;
		}
	}
}

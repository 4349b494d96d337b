using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalnoVo.Controls.Grid
{
	/// <summary>
	/// Value formatter for integers and doubles. Use appropriate type for best results.
	/// </summary>
	public class DecimalValueFormat : IValueFormat
	{
		public enum DataType
		{
			Int32,
			Double
		}

		/// <summary>
		/// Default shows group separators and two decimals: 1234.5 gives "1,234.50" in an
		/// invariant-style culture.
		/// </summary>
		private string format = "#,#0.00";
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

		public DecimalValueFormat()
			: this(DataType.Int32)
		{
		}

		public DecimalValueFormat(DataType baseType)
			: base()
		{
			this.baseType = baseType;
		}

		public DecimalValueFormat(DataType baseType, string format)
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
			if (value != null && format != null)
			{
				switch (baseType)
				{
					case DataType.Int32:
						// The value must be a boxed int; other numeric types throw on the unboxing
						// cast.
						return ((int)value).ToString(format);

					case DataType.Double:
						var d = (double)value;
						// NaN stands for no value and shows as empty text.
						return (!double.IsNaN(d)) ? d.ToString(format) : string.Empty;

					default:
						return string.Empty;
				}
			}
			// With a null format the value uses its plain ToString; a null value gives empty text.
			return (value != null) ? value.ToString() : string.Empty;
		}
	}
}

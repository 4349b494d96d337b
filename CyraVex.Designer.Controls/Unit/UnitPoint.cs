using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Specialized;

namespace CyraVex.Designer.Controls.Unit
{
	/// <summary>
	/// Точка с координатами в единицах размера
	/// </summary>
	[TypeConverter(typeof(UnitPointTypeConverter))]
	public struct UnitPoint
	{
		/// <summary>
		/// Конвертер
		/// </summary>
		public class UnitPointTypeConverter : SimpleTypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return (destinationType == typeof(String));
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// This uses the current UI culture and ignores the culture given by the caller,
				// and ConvertFrom below parses with the current UI culture as well.
				if (value != null)
					return value.ToString();
				else
					return null;
			}


			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return (sourceType == typeof(String));
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value != null)
					return UnitPoint.Parse((string)value);
				else
					return UnitPoint.Empty;
			}
		}

		/// <summary>
		/// Empty
		/// </summary>
		public static readonly UnitPoint Empty = new UnitPoint(Unit.Empty, Unit.Empty);

		/// <summary>
		/// Это Empty-значение
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				return x.IsEmpty && y.IsEmpty;
			}
		}

		/// <summary>
		/// Parse string value
		/// </summary>
		/// <param name="value">String value</param>
		/// <param name="ci">Culture</param>
		/// <returns>Unit</returns>
		public static UnitPoint Parse(string value, CultureInfo ci)
		{
			if (value != null)
			{
				// Exactly one ";" must be present; any other count, including a decimal separator
				// or a part that contains ";", yields Empty without raising an error.
				string[] v = value.Split(new string[] { ";" }, StringSplitOptions.None);
				if (v.Length == 2)
					return new UnitPoint(Unit.Parse(v[0], ci), Unit.Parse(v[1], ci));
			}
			return Empty;
		}

		/// <summary>
		/// Parse string value
		/// </summary>
		/// <param name="value">String value</param>
		/// <returns>Unit</returns>
		public static UnitPoint Parse(string value)
		{
			return Parse(value, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// X
		/// </summary>
		Unit x;

		/// <summary>
		/// Public access to X
		/// </summary>
		[SimpleLocalize("UnitPoint.X", "UnitPoint.X.Description")]
		[SimpleOrder(1)]
		public Unit X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		/// <summary>
		/// Y
		/// </summary>
		Unit y;

		/// <summary>
		/// Public access to Y
		/// </summary>
		[SimpleLocalize("UnitPoint.Y", "UnitPoint.Y.Description")]
		[SimpleOrder(2)]
		public Unit Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="x">X</param>
		/// <param name="y">Y</param>
		public UnitPoint(Unit x, Unit y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Is two values equals
		/// </summary>
		/// <param name="obj">Other value</param>
		/// <returns>Is equals</returns>
		public override bool Equals(object obj)
		{
			return obj != null && obj.GetType() == GetType() && (UnitPoint)obj == this;
		}

		/// <summary>
		/// Get hashcode
		/// </summary>
		/// <returns>Hashcode</returns>
		public override int GetHashCode()
		{
			// XOR of the two hashes makes swapped coordinates collide, e.g. (1;2) and (2;1) share
			// a hash code.
			return this.x.GetHashCode() ^ this.y.GetHashCode();
		}

		/// <summary>
		/// To string with culture
		/// </summary>
		/// <returns>String</returns>
		public string ToString(CultureInfo ci)
		{
			// The format "x;y" uses each unit's own ToString, so default-type parts have no suffix
			// and Parse reads them back in the default type.
			return x.ToString(ci) + ";" + y.ToString(ci);
		}

		/// <summary>
		/// To string with current culture
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
			return ToString(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Operator !=
		/// </summary>
		/// <param name="left">Left</param>
		/// <param name="right">Right</param>
		/// <returns>Result</returns>
		public static bool operator != (UnitPoint left, UnitPoint right)
		{
			return left.x != right.x || left.y != right.y;
		}

		/// <summary>
		/// Operator ==
		/// </summary>
		/// <param name="left">Left</param>
		/// <param name="right">Right</param>
		/// <returns>Result</returns>
		public static bool operator ==(UnitPoint left, UnitPoint right)
		{
			return left.x == right.x && left.y == right.y;
		}

		/// <summary>
		/// From size
		/// </summary>
		/// <param name="value">Size</param>
		/// <param name="type">UnitType</param>
		/// <returns>UnitPoint</returns>
		public static UnitPoint FromPixel(Size value, Unit.UnitType type)
		{
			// Width goes to X and Height to Y; each is converted on its own through the static
			// Unit.Dpi.
			return FromPixel(value, type, type);
		}

		/// <summary>
		/// From size
		/// </summary>
		/// <param name="value">Size</param>
		/// <param name="xType">UnitType of X</param>
		/// <param name="yType">UnitType of Y</param>
		/// <returns>UnitPoint</returns>
		public static UnitPoint FromPixel(Size value, Unit.UnitType xType, Unit.UnitType yType)
		{
			return new UnitPoint(Unit.FromPixel(value.Width, xType), Unit.FromPixel(value.Height, yType));
		}

		/// <summary>
		/// Convert UnitPoint to Point
		/// </summary>
		/// <param name="unit">Unit to convert</param>
		/// <returns>Pixel value</returns>
		public static Point ToPixel(UnitPoint unit)
		{
			// Each coordinate is rounded to a whole pixel on its own.
			return new Point(Unit.ToPixel(unit.x), Unit.ToPixel(unit.y));
		}
	}
}

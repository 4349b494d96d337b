using System;
using System.ComponentModel;
using System.Globalization;
using CyraVex.Types.Attribute.Specialized;

namespace CyraVex.Designer.Controls.Unit
{
	/// <summary>
	/// Размер с единицей измерения
	/// </summary>
	[TypeConverter(typeof(UnitTypeConverter))]
	public struct Unit
	{
		/// <summary>
		/// Перечисление типов единиц размеров
		/// </summary>
		[TypeConverter(typeof(SimpleEnumLocalizeConverter))]
		public enum UnitType
		{
			/// <summary>
			/// Миллиметры
			/// </summary>
			[SimpleEnumLocalize("Unit.UnitType.Mm")]
			Mm,
			/// <summary>
			/// Сантиметры
			/// </summary>
			[SimpleEnumLocalize("Unit.UnitType.Cm")]
			Cm,
			/// <summary>
			/// Дюймы
			/// </summary>
			[SimpleEnumLocalize("Unit.UnitType.Inch")]
			Inch,
			/// <summary>
			/// Пункты (1/72 дюйма)
			/// </summary>
			[SimpleEnumLocalize("Unit.UnitType.Point")]
			Point,
			/// <summary>
			/// Пиксели (1/96 дюйма)
			/// </summary>
			[SimpleEnumLocalize("Unit.UnitType.Pixel")]
			Pixel
		}

		/// <summary>
		/// Размер пиксела для перевода из реальных размеров
		/// </summary>
		public static int Dpi = 96;

		/// <summary>
		/// Тип размера по умолчанию
		/// </summary>
		public static UnitType DefaultType = UnitType.Pixel;

		/// <summary>
		/// Обозначение типа размера по умолчанию
		/// </summary>
		public static string DefaultTypeDesignator = "px";
		
		/// <summary>
		/// Конвертер
		/// </summary>
		public class UnitTypeConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return (destinationType == typeof(String));
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (value != null && value is Unit)
					return ((Unit)value).ToString(culture);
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
					return Parse((string)value, culture);
				else
					return Empty;
			}
		}


		/// <summary>
		/// Empty
		/// </summary>
		public static readonly Unit Empty = new Unit(0);

		/// <summary>
		/// Это Empty-значение
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Any zero value counts as empty whatever its type, so 0mm and 0px are both empty
				// though they are not equal.
				return value == 0;
			}
		}

		/// <summary>
		/// Parse string value
		/// </summary>
		/// <param name="value">String value</param>
		/// <param name="ci">Culture</param>
		/// <returns>Unit</returns>
		public static Unit Parse(string value, CultureInfo ci)
		{
			//Допускаем пустую размерность
			if(!String.IsNullOrEmpty(value))
			{
				string v = value.TrimEnd();
				// Suffixes are only looked for when the text is longer than two characters, so
				// "mm" alone is parsed as a number in the default type and gives 0.
				if (v.Length > 2)
				{
					string sub = v.Substring(0, v.Length - 2);
					if (v.EndsWith("mm", true, ci))
						return Parse(sub, UnitType.Mm, ci);
					else if (v.EndsWith("cm", true, ci))
						return Parse(sub, UnitType.Cm, ci);
					else if (v.EndsWith("in", true, ci))
						return Parse(sub, UnitType.Inch, ci);
					else if (v.EndsWith("pt", true, ci))
					{
						Unit point = Parse(sub, UnitType.Point, ci);
						// A space before "pt" marks text made by ToStringType; the value is taken
						// back to pixels, and a fraction below one point is treated as 0.75pt,
						// which is 1px at 96 Dpi.
						if (sub.EndsWith(" "))
						{
							if (point.value > 0 && point.value < 1)
								point.value = 0.75f;
							point = point.ConvertTo(UnitType.Pixel);
						}
						return point;
					}
					else if (v.EndsWith("px", true, ci))
						return Parse(sub, UnitType.Pixel, ci);
					else
						return Parse(v, DefaultType, ci);
				}
				else
					return Parse(v, DefaultType, ci);
			}
			return Empty;
		}

		/// <summary>
		/// Parse string value with current culture
		/// </summary>
		/// <param name="value">String value</param>
		/// <returns>Unit</returns>
		public static Unit Parse(string value)
		{
			return Parse(value, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Parse string value with field containing UnitType
		/// </summary>
		/// <param name="value">String value</param>
		/// <param name="type">UnitType</param>
		/// <returns>Unit</returns>
		static Unit Parse(string value, UnitType type, CultureInfo ci)
		{
			try
			{
				float f;
				// Text that does not parse gives zero in the requested type, not Empty, and no
				// exception is raised.
				if (float.TryParse(value, NumberStyles.Any, ci, out f))
					return new Unit(f, type);
			}
			catch
			{
			}
			return new Unit(0, type);
		}
		
		/// <summary>
		/// Type
		/// </summary>
		UnitType type;

		/// <summary>
		/// Public access type
		/// </summary>
		public UnitType Type
		{
			get
			{
				return type;
			}
		}

		/// <summary>
		/// Value
		/// </summary>
		float value;

		/// <summary>
		/// Public access
		/// </summary>
		public float Value
		{
			get
			{
				return value;
			}
		}
		

		/// <summary>
		/// Constructor with value (UnitType = default)
		/// </summary>
		public Unit(float value) : this(value, DefaultType)
		{
		}

		/// <summary>
		/// Constructor with value and UnitType
		/// </summary>
		/// <param name="value">Value</param>
		/// <param name="type">UnitType</param>
		public Unit(float value, UnitType type)
		{
			this.type = type;
			// Pixel values are always whole numbers, so 2.6px is stored as 3 and any arithmetic
			// result in pixels is rounded again.
			if (this.type == UnitType.Pixel)
				this.value = (float)Math.Round(value);
			else
				this.value = value;
		}

		/// <summary>
		/// Convert to other unit type
		/// </summary>
		/// <param name="destinationType">Destination type</param>
		/// <returns>New unit</returns>
		public Unit ConvertTo(UnitType destinationType)
		{
			return new Unit(ConvertTo(this.value, this.type, destinationType), destinationType);
		}

		/// <summary>
		/// Convert between unit types
		/// </summary>
		/// <param name="value">Source value</param>
		/// <param name="sourceType">Source type</param>
		/// <param name="destinationType">Destination type</param>
		/// <returns>Result value</returns>
		public static float ConvertTo(float value, UnitType sourceType, UnitType destinationType)
		{
			if (sourceType == destinationType)
				return value;
			switch(sourceType)
			{
				//Mm
				case UnitType.Mm:
					switch (destinationType)
					{
						//Cm
						case UnitType.Cm:
							return value / 10f;
						//Inch
						case UnitType.Inch:
							return value / 10f / 2.54f;
						//Point
						case UnitType.Point:
							return value / 10f / 2.54f * 72f;
						//Pixel
						case UnitType.Pixel:
							// Pixel conversions follow the static Dpi, e.g. 25.4mm is 1in, which
							// is 96px at Dpi 96 and 120px at Dpi 120.
							return value / 10f / 2.54f * Dpi;
					}
					break;
				//Cm
				case UnitType.Cm:
					switch (destinationType)
					{
						//Mm
						case UnitType.Mm:
							return value * 10;
						//Inch
						case UnitType.Inch:
							return value / 2.54f;
						//Point
						case UnitType.Point:
							return value / 2.54f * 72f;
						//Pixel
						case UnitType.Pixel:
							return value / 2.54f * Dpi;
					}
					break;
				//Inch
				case UnitType.Inch:
					switch (destinationType)
					{
						//Mm
						case UnitType.Mm:
							return (value * 2.54f) * 10f;
						//Cm
						case UnitType.Cm:
							return value * 2.54f;
						//Point
						case UnitType.Point:
							return value * 72f;
						//Pixel
						case UnitType.Pixel:
							return value * Dpi;
					}
					break;
				//Point
				case UnitType.Point:
					switch (destinationType)
					{
						//Mm
						case UnitType.Mm:
							return value / 72f * 2.54f * 10f;
						//Cm
						case UnitType.Cm:
							return value / 72f * 2.54f;
						//Inch
						case UnitType.Inch:
							return value / 72f;
						//Pixel
						case UnitType.Pixel:
							return value / 72f * Dpi;
					}
					break;
				//Pixel
				case UnitType.Pixel:
					switch (destinationType)
					{
						//Mm
						case UnitType.Mm:
							return value / Dpi * 2.54f * 10f;
						//Cm
						case UnitType.Cm:
							return value / Dpi * 2.54f;
						//Inch
						case UnitType.Inch:
							return value / Dpi;
						//Point
						case UnitType.Point:
							return value / Dpi * 72f;
					}
					break;
			}
			// Reached only for enum values outside the declared set.
			return 0f;
		}

		/// <summary>
		/// Comparison
		/// </summary>
		/// <param name="obj">To test</param>
		/// <returns>Result</returns>
		public override bool Equals(object obj)
		{
			// Equality compares type and value exactly, so 1in and 96px are not equal although the
			// less-than and greater-than operators treat them as the same size.
			return obj != null && obj.GetType() == GetType() && (Unit)obj == this;
		}

		/// <summary>
		/// Get hashcode
		/// </summary>
		/// <returns>Hashcode</returns>
		public override int GetHashCode()
		{
			// Only the value is hashed; equal units share a type and value, so equal items still
			// get equal hashes.
			return value.GetHashCode();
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
		/// To string with culture
		/// </summary>
		/// <returns>String</returns>
		public string ToString(CultureInfo ci)
		{
			string sValue = value.ToString(ci);
			// The default type is written with no suffix, so the text reads back through Parse
			// into the same type.
			if (type != DefaultType)
				sValue += TypeToString(type);
			return sValue;
		}

		/// <summary>
		/// To string with current culture
		/// </summary>
		/// <returns>String</returns>
		public string ToStringType()
		{
			return ToStringType(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// To string with culture and convert to minimal point type
		/// </summary>
		/// <returns>String</returns>
		public string ToStringType(CultureInfo ci)
		{
			if (type == UnitType.Pixel)
			{
				// Pixels are shown as points with a space before "pt", which Parse takes as a sign
				// to convert back to pixels; 1px gives 0.75pt, raised here to 1.
				Unit paramPoint = this.ConvertTo(UnitType.Point);
				if (paramPoint.value < 1 && paramPoint.value > 0)
					paramPoint.value = 1;
				return paramPoint.value.ToString(ci) + " " + TypeToString(paramPoint.type);
			}
			else
				return value.ToString(ci) + TypeToString(type);
		}

		/// <summary>
		/// Type to string
		/// </summary>
		/// <param name="type">Type</param>
		/// <returns>String</returns>
		static string TypeToString(UnitType type)
		{
			if (type == DefaultType)
				return DefaultTypeDesignator;
			switch(type)
			{
				case UnitType.Cm:
					return "cm";
				case UnitType.Inch:
					return "in";
				case UnitType.Point:
					return "pt";
				case UnitType.Mm:
					return "mm";
				default:
					return "px";
			}
		}

		public static bool operator !=(Unit left, Unit right)
		{
			return left.type != right.type || left.value != right.value;
		}

		public static bool operator ==(Unit left, Unit right)
		{
			return left.type == right.type && left.value == right.value;
		}

		/// <summary>
		/// The right operand is converted into the left type and the result keeps the left type,
		/// e.g. 1in + 2.54cm gives 2in.
		/// </summary>
		public static Unit operator +(Unit left, Unit right)
		{
			return new Unit(left.value + ConvertTo(right.value, right.type, left.type), left.type);
		}

		public static Unit operator -(Unit left, Unit right)
		{
			return new Unit(left.value - ConvertTo(right.value, right.type, left.type), left.type);
		}

		public static Unit operator *(Unit left, Unit right)
		{
			// Multiplying or dividing two units converts the right one into the left type first,
			// so 2cm * 10mm gives 2cm, not a squared size.
			return new Unit(left.value * ConvertTo(right.value, right.type, left.type), left.type);
		}

		public static Unit operator *(Unit left, float right)
		{
			return new Unit(left.value * right, left.type);
		}

		public static Unit operator /(Unit left, Unit right)
		{
			return new Unit(left.value / ConvertTo(right.value, right.type, left.type), left.type);
		}

		public static Unit operator /(Unit left, float right)
		{
			return new Unit(left.value / right, left.type);
		}

		public static bool operator <(Unit left, Unit right)
		{
			return left.value < ConvertTo(right.value, right.type, left.type);
		}

		public static bool operator <=(Unit left, Unit right)
		{
			return left.value <= ConvertTo(right.value, right.type, left.type);
		}

		public static bool operator >(Unit left, Unit right)
		{
			return left.value > ConvertTo(right.value, right.type, left.type);
		}

		public static bool operator >=(Unit left, Unit right)
		{
			return left.value >= ConvertTo(right.value, right.type, left.type);
		}

		/// <summary>
		/// The result is not rounded unless the target type is Pixel, e.g. 96px as Inch gives
		/// exactly 1in.
		/// </summary>
		public static Unit FromPixel(int value, UnitType type)
		{
			return new Unit(ConvertTo(value, UnitType.Pixel, type), type);
		}

		/// <summary>
		/// Convert Unit to Pixel
		/// </summary>
		/// <param name="unit">Unit to convert</param>
		/// <returns>Pixel value</returns>
		public static int ToPixel(Unit unit)
		{
			// Rounding happens after conversion, so 0.3mm gives about 1.13 and then 1px at 96 Dpi.
			return (int)Math.Round(ConvertTo(unit.value, unit.type, UnitType.Pixel));
		}
	}
}

using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

using SimpleTypeConverter = CyraVex.Types.Attribute.SimpleTypeConverter;
using SimpleLocalizeAttribute = CyraVex.Types.Attribute.SimpleLocalizeAttribute;
using SimpleOrderAttribute = CyraVex.Types.Attribute.SimpleOrderAttribute;

namespace CyraVex.Designer.Controls.Unit
{
	/// <summary>
	/// 단위 사각형 형식
	/// </summary>
	[TypeConverter(typeof(UnitRectangleTypeConverter))]
	public struct UnitRectangle
	{
		/// <summary>
		/// Default 비어 있는 UnitRectangle
		/// </summary>
		public static readonly UnitRectangle Empty;

		/// <summary>
		/// Each of the four fields is a Unit; a rectangle counts as empty only when all four are
		/// empty, so one set field makes it non-empty.
		/// </summary>
		private Unit x;
		private Unit y;
		private Unit width;
		private Unit height;

		static UnitRectangle()
		{
			Empty = new UnitRectangle(Unit.Empty, Unit.Empty, Unit.Empty, Unit.Empty);
		}

		/// <summary>
		/// 비어 있는지?
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// A rectangle with only a width set is not empty here, even though it has no
				// position.
				return x.IsEmpty && y.IsEmpty && width.IsEmpty && height.IsEmpty;
			}
		}

		/// <summary>
		/// 인자를 모두 집합시켜서 구함
		/// </summary>
		/// <param name="x">좌표</param>
		/// <param name="y">좌표</param>
		/// <param name="width">폭</param>
		/// <param name="height">높이</param>
		public UnitRectangle(Unit x, Unit y, Unit width, Unit height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// 출발값이 같은지?
		/// </summary>
		/// <param name="obj">검토</param>
		/// <returns>결과값</returns>
		public override bool Equals(object obj)
		{
			// The exact type check makes a boxed UnitSize or any other type compare unequal even
			// when the fields would match.
			return obj != null && obj.GetType() == GetType() && (UnitRectangle)obj == this;
		}

		/// <summary>
		/// 해시값을 반환
		/// </summary>
		/// <returns>Key값</returns>
		public override int GetHashCode()
		{
			// XOR of the four hashes means swapped fields give the same hash, e.g. x and y
			// exchanged, so such rectangles share a bucket.
			return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode();
		}

		/// <summary>
		/// 유니트 사각형 값을 문자열로 파싱해서 결과로 뽑아줌
		/// </summary>
		/// <param name="value">문자열</param>
		/// <param name="ci">국가 형식</param>
		/// <returns>결과</returns>
		public static UnitRectangle Parse(string value, CultureInfo ci)
		{
			if (value != null)
			{
				// The text must hold exactly four parts split on ";", in the order X, Y, Width,
				// Height, the same order ToString writes them.
				string[] parse = value.Split(new string[] { ";" }, StringSplitOptions.None);

				// Any other count, such as three parts or a trailing ";" giving five, silently
				// yields Empty instead of throwing.
				if (parse.Length == 4)
				{
					// Unit.Parse decides what happens when a single part is malformed; nothing is
					// caught here.
					return new UnitRectangle(Unit.Parse(parse[0], ci), Unit.Parse(parse[1], ci), Unit.Parse(parse[2], ci), Unit.Parse(parse[3], ci));
				}
			}

			// A null input also lands here and returns Empty.
			return UnitRectangle.Empty;
		}

		/// <summary>
		/// 유니트 사각형 값을 문자열로 파싱해서 결과로 뽑아줌
		/// </summary>
		/// <param name="value">문자열</param>
		/// <returns>결과</returns>
		public static UnitRectangle Parse(string value)
		{
			// Uses the UI culture, so text written under one UI culture may not parse under
			// another.
			return Parse(value, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// X 좌표
		/// </summary>
		[SimpleLocalizeAttribute("UnitRectangle.X", "UnitRectangle.X.Description")]
		[SimpleOrderAttribute(1)]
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
		/// Y 좌표
		/// </summary>
		[SimpleLocalizeAttribute("UnitRectangle.Y", "UnitRectangle.Y.Description")]
		[SimpleOrderAttribute(2)]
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
		/// Width 폭
		/// </summary>
		[SimpleLocalizeAttribute("UnitRectangle.Width", "UnitRectangle.Width.Description")]
		[SimpleOrderAttribute(3)]
		public Unit Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		/// <summary>
		/// Height 높이
		/// </summary>
		[SimpleLocalizeAttribute("UnitRectangle.Height", "UnitRectangle.Height.Description")]
		[SimpleOrderAttribute(4)]
		public Unit Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// 문자열형으로 변환 기본 양식으로 변환
		/// </summary>
		/// <param name="ci">국가 양식</param>
		/// <returns>결과</returns>
		public string ToString(CultureInfo ci)
		{
			// The ";" separator must match the one Parse splits on; a culture whose Unit text
			// contains ";" would break the round trip.
			return x.ToString(ci) + ";" + y.ToString(ci) + ";" + width.ToString(ci) + ";" + height.ToString(ci);
		}

		/// <summary>
		/// 문자열로 형식 변환
		/// </summary>
		/// <returns>결과</returns>
		public override string ToString()
		{
			return ToString(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// 비교 연산자
		/// </summary>
		/// <param name="left">좌측값</param>
		/// <param name="right">우측값</param>
		/// <returns>결과</returns>
		public static bool operator !=(UnitRectangle left, UnitRectangle right)
		{
			return left.x != right.x || left.y != right.y || left.width != right.width || left.height != right.height;
		}

		/// <summary>
		/// 비교 연산자
		/// </summary>
		/// <param name="left">좌측값</param>
		/// <param name="right">우측값</param>
		/// <returns>결과</returns>
		public static bool operator ==(UnitRectangle left, UnitRectangle right)
		{
			return left.x == right.x && left.y == right.y && left.width == right.width && left.height == right.height;
		}

		/// <summary>
		/// Rectangle 형식을 UnitRectangle 형식으로 전환
		/// </summary>
		/// <param name="value">값</param>
		/// <param name="type">형식</param>
		/// <returns></returns>
		public static UnitRectangle FromPixel(Rectangle value, Unit.UnitType type)
		{
			// Uses the same unit type for all four sides.
			return FromPixel(value, type, type, type, type);
		}

		/// <summary>
		/// Rectangle 형식을 UnitRectangle 형식으로 전환
		/// </summary>
		/// <param name="value">값</param>
		/// <param name="xType">X 형식</param>
		/// <param name="yType">Y 형식</param>
		/// <param name="widthType">폭 형식</param>
		/// <param name="heightType">높이 형식</param>
		/// <returns></returns>
		public static UnitRectangle FromPixel(Rectangle value, Unit.UnitType xType, Unit.UnitType yType, Unit.UnitType widthType, Unit.UnitType heightType)
		{
			// Each side is converted on its own, so position and size may carry different unit
			// types.
			return new UnitRectangle(Unit.FromPixel(value.X, xType), Unit.FromPixel(value.Y, yType), Unit.FromPixel(value.Width, widthType), Unit.FromPixel(value.Height, heightType));
		}

		/// <summary>
		/// UnitRectangle 형식을 Rectangle 형식으로 전환
		/// </summary>
		/// <param name="unit">값</param>
		/// <returns>결과</returns>
		public static Rectangle ToPixel(UnitRectangle unit)
		{
			// Each side is rounded to pixels separately by Unit.ToPixel; Rectangle also accepts
			// negative width or height.
			return new Rectangle(Unit.ToPixel(unit.x), Unit.ToPixel(unit.y), Unit.ToPixel(unit.width), Unit.ToPixel(unit.height));
		}

		/// <summary>
		/// 유니트 사각형 형식의 전환용 TypeConverter
		/// </summary>
		public class UnitRectangleTypeConverter : SimpleTypeConverter
		{

			/// <summary>
			/// 형식 전환이 가능한지?
			/// </summary>
			/// <param name="context">형식 문맥</param>
			/// <param name="destinationType">형식</param>
			/// <returns>결과</returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string);
			}

			/// <summary>
			/// 전환
			/// </summary>
			/// <param name="context">문맥</param>
			/// <param name="culture">국가</param>
			/// <param name="value">값</param>
			/// <param name="destinationType">형식</param>
			/// <returns>결과</returns>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// The culture argument is ignored; value.ToString() always formats with the
				// current UI culture.
				if (value != null)
				{
					return value.ToString();
				}

				return null;
			}

			/// <summary>
			/// 전환이 가능한지?
			/// </summary>
			/// <param name="context">문맥</param>
			/// <param name="sourceType">출발 형식</param>
			/// <returns>결과</returns>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string);
			}

			/// <summary>
			/// 전환 처리
			/// </summary>
			/// <param name="context">문맥</param>
			/// <param name="culture">국가</param>
			/// <param name="value">값</param>
			/// <returns>결과</returns>
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value != null)
				{
					// Parsing also ignores the culture argument and uses the current UI culture,
					// which keeps it symmetric with ConvertTo.
					return UnitRectangle.Parse((string)value);
				}

				// Null text becomes Empty rather than null, because a struct value has to be
				// returned.
				return UnitRectangle.Empty;
			}
		}
	}
}

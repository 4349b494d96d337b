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
	/// 단위 사이즈 형식
	/// </summary>
	[TypeConverter(typeof(UnitSizeTypeConverter))]
	public struct UnitSize
	{
		/// <summary>
		/// Default값은 공백
		/// </summary>
		public static readonly UnitSize Empty;

		/// <summary>
		/// Both fields are Unit; the size is empty only when both are empty.
		/// </summary>
		private Unit width;
		private Unit height;

		static UnitSize()
		{
			Empty = new UnitSize(Unit.Empty, Unit.Empty);
		}

		/// <summary>
		/// 비어 있는지?
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				return width.IsEmpty && height.IsEmpty;
			}
		}

		/// <summary>
		/// 폭과 높이를 받아 세팅
		/// </summary>
		/// <param name="width">폭</param>
		/// <param name="height">높이</param>
		public UnitSize(Unit width, Unit height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// 출발값이 같은지 리턴
		/// </summary>
		/// <param name="obj">출발값</param>
		/// <returns>결과</returns>
		public override bool Equals(object obj)
		{
			// The exact type check makes a boxed UnitRectangle or any other type compare unequal.
			return obj != null && obj.GetType() == GetType() && (UnitSize)obj == this;
		}

		/// <summary>
		/// Hash Key 값을 반환
		/// </summary>
		/// <returns>HashKey</returns>
		public override int GetHashCode()
		{
			// XOR means a 10x20 size and a 20x10 size hash alike.
			return width.GetHashCode() ^ height.GetHashCode();
		}

		/// <summary>
		/// 값을 문자열로 파싱해서 돌려줌
		/// </summary>
		/// <param name="value">문자열</param>
		/// <param name="ci">국가 형식</param>
		/// <returns>결과값</returns>
		public static UnitSize Parse(string value, CultureInfo ci)
		{
			if (value != null)
			{
				// Expects exactly "width;height", the format ToString writes.
				string[] parse = value.Split(new string[] { ";" }, StringSplitOptions.None);

				// A single value or three parts returns Empty instead of throwing.
				if (parse.Length == 2)
				{
					return new UnitSize(Unit.Parse(parse[0], ci), Unit.Parse(parse[1], ci));
				}
			}

			// Null input also returns Empty.
			return UnitSize.Empty;
		}

		/// <summary>
		/// 값을 문자열로 파싱해서 돌려줌
		/// </summary>
		/// <param name="value">문자열</param>
		/// <returns>결과값</returns>
		public static UnitSize Parse(string value)
		{
			// Uses the UI culture, so the text must have been written under the same culture to
			// round-trip.
			return Parse(value, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// 폭
		/// </summary>
		[SimpleLocalizeAttribute("UnitSize.Width", "UnitSize.Width.Description")]
		[SimpleOrderAttribute(1)]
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
		/// 높이
		/// </summary>
		[SimpleLocalizeAttribute("UnitSize.Height", "UnitSize.Height.Description")]
		[SimpleOrderAttribute(2)]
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
		/// 문자로 변환한 후 리턴
		/// </summary>
		/// <returns>결과</returns>
		public override string ToString()
		{
			return ToString(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// 문자열로 형식 변환
		/// </summary>
		/// <param name="ci">국가</param>
		/// <returns>결과</returns>
		public string ToString(CultureInfo ci)
		{
			// The ";" separator must stay in step with Parse.
			return width.ToString(ci) + ";" + height.ToString(ci);
		}

		/// <summary>
		/// 비교 연산자
		/// </summary>
		/// <param name="left">좌측</param>
		/// <param name="right">우측</param>
		/// <returns>결과</returns>
		public static bool operator !=(UnitSize left, UnitSize right)
		{
			return left.width != right.width || left.height != right.height;
		}

		/// <summary>
		/// 비교 연산자
		/// </summary>
		/// <param name="left">좌측</param>
		/// <param name="right">우측</param>
		/// <returns>결과</returns>
		public static bool operator ==(UnitSize left, UnitSize right)
		{
			return left.width == right.width && left.height == right.height;
		}

		/// <summary>
		/// System.Drawing.Size 형식을 UnitSize 형식으로 전환
		/// </summary>
		/// <param name="value">값</param>
		/// <param name="type">형식</param>
		/// <returns>결과값</returns>
		public static UnitSize FromPixel(Size value, Unit.UnitType type)
		{
			// Uses one unit type for both width and height.
			return FromPixel(value, type, type);
		}

		/// <summary>
		/// System.Drawing.Size 형식을 UnitSize 형식으로 전환
		/// </summary>
		/// <param name="value">값</param>
		/// <param name="widthType">폭의 형식</param>
		/// <param name="heightType">높이의 형식</param>
		/// <returns>결과값</returns>
		public static UnitSize FromPixel(Size value, Unit.UnitType widthType, Unit.UnitType heightType)
		{
			return new UnitSize(Unit.FromPixel(value.Width, widthType), Unit.FromPixel(value.Height, heightType));
		}

		/// <summary>
		/// UnitSize 형을 System.Drawing.Size 형식으로 변환
		/// </summary>
		/// <param name="unit">값</param>
		/// <returns>결과</returns>
		public static Size ToPixel(UnitSize unit)
		{
			// Each side is rounded to pixels independently by Unit.ToPixel.
			return new Size(Unit.ToPixel(unit.width), Unit.ToPixel(unit.height));
		}

		/// <summary>
		/// 유니트 사이즈 형식의 전환용 TypeConverter
		/// </summary>
		public class UnitSizeTypeConverter : SimpleTypeConverter
		{
			/// <summary>
			/// 문자열로 형변환이 가능한지?
			/// </summary>
			/// <param name="context">문맥</param>
			/// <param name="destinationType">형식</param>
			/// <returns>결과</returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string);
			}

			/// <summary>
			/// 문자열로 변환함
			/// </summary>
			/// <param name="context">문맥</param>
			/// <param name="culture"></param>
			/// <param name="value">값</param>
			/// <param name="destinationType">형태</param>
			/// <returns>결과</returns>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (value != null)
				{
					// The culture argument is ignored; formatting follows the current UI culture,
					// the same as ConvertFrom.
					return value.ToString();
				}

				return null;
			}

			/// <summary>
			/// 형변환이 가능한지?
			/// </summary>
			/// <param name="context">문맥</param>
			/// <param name="sourceType">출발 형태</param>
			/// <returns>결과</returns>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string);
			}

			/// <summary>
			/// 문자열에서 변환함
			/// </summary>
			/// <param name="context">문맥</param>
			/// <param name="culture"></param>
			/// <param name="value">값</param>
			/// <returns>결과</returns>
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value != null)
				{
					// Parses with the current UI culture, not the culture argument, so the text
					// matches ConvertTo's output.
					return UnitSize.Parse((string)value);
				}

				// Null becomes Empty, because the result is a struct.
				return UnitSize.Empty;
			}
		}
	}
}

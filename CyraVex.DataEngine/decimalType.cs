/*
 * Wraps a decimal with a NULL marker, decimal.MinValue, and defines arithmetic, comparisons and
 * conversions against itself, doubleType and double. A double NaN or doubleType.NULL_DOUBLE
 * operand counts as NULL. Addition and subtraction skip a NULL operand, while multiplication and
 * division propagate it. Comparisons work on the raw decimal, so NULL sorts below every other
 * value.
 */
using System;

namespace CyraVex.DataEngine
{
	public struct decimalType: IComparable
	{
		/// <summary>
		/// A default or newly declared value holds 0, not NULL, and a real decimal.MinValue cannot
		/// be told apart from NULL.
		/// </summary>
		public decimal Value;
		public const decimal NULL_DECIMAL= decimal.MinValue;

		/// <summary>
		/// NULL is left untouched; otherwise Math.Round's default rounds midpoints to even, so 2.5
		/// at 0 places gives 2.
		/// </summary>
		public void Round(int roundPoint)
		{
			if (Value != NULL_DECIMAL) Value= Math.Round(Value, roundPoint);
		}

		/// <summary>
		/// NULL acts as an identity: NULL + 5 gives 5, and NULL + NULL stays NULL. Decimal
		/// arithmetic throws OverflowException when the sum leaves the decimal range.
		/// </summary>
		public static decimalType operator+(decimalType a, decimalType b)
		{
			if (a.Value == NULL_DECIMAL) return b;
			if (b.Value != NULL_DECIMAL) a.Value+= b.Value;
			return a;
		}

		public static decimalType operator+(decimalType a, doubleType b)
		{
			return a + (decimalType)b;
		}

		public static decimalType operator+(doubleType b, decimalType a)
		{
			return a + (decimalType)b;
		}

		/// <summary>
		/// Converting a double to decimal throws OverflowException for infinities or magnitudes
		/// beyond the decimal range, so the double overloads can throw where NaN would not.
		/// </summary>
		public static decimalType operator+(decimalType a, double b)
		{
			return a + (decimalType)b;
		}

		public static decimalType operator+(double b, decimalType a)
		{
			return a + (decimalType)b;
		}

		/// <summary>
		/// A NULL right operand leaves a unchanged, while a NULL left operand counts as 0, so NULL
		/// - 5 gives -5 rather than NULL.
		/// </summary>
		public static decimalType operator-(decimalType a, decimalType b)
		{
			if (b.Value == NULL_DECIMAL) return a;
			if (a.Value == NULL_DECIMAL) a.Value= 0;
			a.Value-= b.Value;
			return a;
		}

		public static decimalType operator-(decimalType a, doubleType b)
		{
			return a - (decimalType)b;
		}

		public static decimalType operator-(doubleType a, decimalType b)
		{
			return ((decimalType)a) - b;
		}

		public static decimalType operator-(decimalType a, double b)
		{
			return a - (decimalType)b;
		}

		public static decimalType operator-(double a, decimalType b)
		{
			return ((decimalType)a) - b;
		}

		public static decimalType operator*(decimalType a, decimalType b)
		{
			if (a.Value == NULL_DECIMAL) return a;
			if (b.Value == NULL_DECIMAL) return b;
			a.Value*= b.Value;
			return a;
		}

		/// <summary>
		/// Either NULL operand yields NULL, matching the decimalType overload.
		/// </summary>
		public static decimalType operator*(decimalType a, doubleType b)
		{
			if (a.Value == NULL_DECIMAL) return a;
			if (b.Value == doubleType.NULL_DOUBLE) 
			{
				a.Value= NULL_DECIMAL;
				return a;
			}
			a.Value*= (decimal)b.Value;
			return a;
		}

		public static decimalType operator*(doubleType b, decimalType a)
		{
			if (a.Value == NULL_DECIMAL) return a;
			if (b.Value == doubleType.NULL_DOUBLE) 
			{
				a.Value= NULL_DECIMAL;
				return a;
			}
			a.Value*= (decimal)b.Value;
			return a;
		}

		public static decimalType operator*(decimalType a, double b)
		{
			if (a.Value == NULL_DECIMAL) return a;
			if (double.IsNaN(b))
			{
				a.Value= NULL_DECIMAL;
				return a;
			}
			a.Value*= (decimal)b;
			return a;
		}

		public static decimalType operator*(double b, decimalType a)
		{
			if (a.Value == NULL_DECIMAL) return a;
			if (double.IsNaN(b))
			{
				a.Value= NULL_DECIMAL;
				return a;
			}
			a.Value*= (decimal)b;
			return a;
		}

		/// <summary>
		/// NULL operands propagate, and a zero divisor returns NULL instead of throwing
		/// DivideByZeroException: 6 / 0 gives NULL, 6 / 3 gives 2.
		/// </summary>
		public static decimalType operator/(decimalType a, decimalType b)
		{
			if (a.Value == NULL_DECIMAL) return a;
			if (b.Value == NULL_DECIMAL) return b;
			if (b.Value == 0)
			{
				b.Value= NULL_DECIMAL;
				return b;
			}
			a.Value/= b.Value;
			return a;
		}

		public static decimalType operator/(decimalType a, doubleType b)
		{
			return a / ((decimalType)b);
		}

		public static decimalType operator/(doubleType a, decimalType b)
		{
			return ((decimalType)a) / b;
		}

		public static decimalType operator/(decimalType a, double b)
		{
			return a / ((decimalType)b);
		}

		public static decimalType operator/(double a, decimalType b)
		{
			return ((decimalType)a) / b;
		}

		/// <summary>
		/// Comparisons use the raw Value, so NULL == NULL is true and NULL is less than any number;
		/// against a double, NaN converts to NULL first, so NULL == double.NaN is true.
		/// </summary>
		public static bool operator!=(decimalType a, decimalType b)
		{
			return a.Value != b.Value;
		}

		public static bool operator!=(decimalType a, doubleType b)
		{
			return a.Value != ((decimalType)b).Value;
		}

		public static bool operator!=(doubleType a, decimalType b)
		{
			return ((decimalType)a).Value != b.Value;
		}

		public static bool operator!=(decimalType a, double b)
		{
			return a.Value != ((decimalType)b).Value;
		}

		public static bool operator!=(double a, decimalType b)
		{
			return ((decimalType)a).Value != b.Value;
		}

		public static bool operator==(decimalType a, decimalType b)
		{
			return a.Value == b.Value;
		}

		public static bool operator==(decimalType a, doubleType b)
		{
			return a.Value == ((decimalType)b).Value;
		}

		public static bool operator==(doubleType a, decimalType b)
		{
			return ((decimalType)a).Value == b.Value;
		}

		public static bool operator==(decimalType a, double b)
		{
			return a.Value == ((decimalType)b).Value;
		}

		public static bool operator==(double a, decimalType b)
		{
			return ((decimalType)a).Value == b.Value;
		}

		public static bool operator<(decimalType a, decimalType b)
		{
			return a.Value < b.Value;
		}

		public static bool operator<(decimalType a, doubleType b)
		{
			return a.Value < ((decimalType)b).Value;
		}

		public static bool operator<(doubleType a, decimalType b)
		{
			return ((decimalType)a).Value < b.Value;
		}

		public static bool operator<(decimalType a, double b)
		{
			return a.Value < ((decimalType)b).Value;
		}

		public static bool operator<(double a, decimalType b)
		{
			return ((decimalType)a).Value < b.Value;
		}

		public static bool operator>(decimalType a, decimalType b)
		{
			return a.Value > b.Value;
		}

		public static bool operator>(decimalType a, doubleType b)
		{
			return a.Value > ((decimalType)b).Value;
		}

		public static bool operator>(doubleType a, decimalType b)
		{
			return ((decimalType)a).Value > b.Value;
		}

		public static bool operator>(decimalType a, double b)
		{
			return a.Value > ((decimalType)b).Value;
		}

		public static bool operator>(double a, decimalType b)
		{
			return ((decimalType)a).Value > b.Value;
		}

		public static bool operator<=(decimalType a, decimalType b)
		{
			return a.Value <= b.Value;
		}

		public static bool operator<=(decimalType a, doubleType b)
		{
			return a.Value <= ((decimalType)b).Value;
		}

		public static bool operator<=(doubleType a, decimalType b)
		{
			return ((decimalType)a).Value <= b.Value;
		}

		public static bool operator<=(decimalType a, double b)
		{
			return a.Value <= ((decimalType)b).Value;
		}

		public static bool operator<=(double a, decimalType b)
		{
			return ((decimalType)a).Value <= b.Value;
		}

		public static bool operator>=(decimalType a, decimalType b)
		{
			return a.Value >= b.Value;
		}

		public static bool operator>=(decimalType a, doubleType b)
		{
			return a.Value >= ((decimalType)b).Value;
		}

		public static bool operator>=(doubleType a, decimalType b)
		{
			return ((decimalType)a).Value >= b.Value;
		}

		public static bool operator>=(decimalType a, double b)
		{
			return a.Value >= ((decimalType)b).Value;
		}

		public static bool operator>=(double a, decimalType b)
		{
			return ((decimalType)a).Value >= b.Value;
		}

		public static decimalType operator- (decimalType a)
		{
			// Without this check, negating decimal.MinValue would give decimal.MaxValue, turning
			// NULL into a large number.
			if (a.Value == NULL_DECIMAL) return a;
			a.Value= -a.Value;
			return a;
		}

		public static explicit operator double (decimalType a)
		{
			// NULL maps back to NaN, the reverse of the implicit double conversion.
			return (a.Value != NULL_DECIMAL) ? (double)a.Value : double.NaN;
		}

		public static implicit operator decimalType (int a)
		{
			decimalType res;
			res.Value= (decimal)a;
			return res;
		}

		public static implicit operator decimalType (double a)
		{
			decimalType res;
			res.Value= (double.IsNaN(a)) ? NULL_DECIMAL : (decimal)a;
			return res;
		}

		public static implicit operator decimalType (decimal a)
		{
			decimalType res;
			res.Value= a;
			return res;
		}

		public static implicit operator decimalType (doubleType a)
		{
			decimalType res;
			res.Value= (a.Value == doubleType.NULL_DOUBLE) ? NULL_DECIMAL : (decimal)a.Value;
			return res;
		}

		#region implementation of interfaces
		public override bool Equals(object obj)
		{
			// Equality and hashing use the raw Value, consistent with the == operator.
			return (obj is decimalType) && Value.Equals(((decimalType)obj).Value);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override string ToString()
		{
			// Non-NULL values format with the current culture.
			return (Value != NULL_DECIMAL) ? Value.ToString() : "NULL";
		}

		public int CompareTo(object obj)
		{
			// Other objects go through Convert.ToDecimal, so a boxed double NaN is not mapped to
			// NULL here as the implicit double conversion would do, and a null argument converts
			// to 0.
			decimalType dt = (obj is decimalType) ? (decimalType)obj : (decimalType)Convert.ToDecimal(obj);
			return (Value == dt.Value) ? 0 : (Value < dt.Value) ? -1 : 1;
		}
		#endregion
	}
}

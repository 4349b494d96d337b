using System;

namespace CyraVex.Types.Data {
  /// <summary>
  /// Member order defines the integer values; keep it stable if these values are stored.
  /// </summary>
  public enum DbType {
    String,
    Text,
    Byte,
    Int32,
    Int64,
    Decimal,
    Real,
    Float,
    DateTime,
    Money,
    Image,
    // Appended: types the callers need apart from the ones above, then the string-held value
    // types of the selection editor (D...) and an unset type.
    Int16,
    Date,
    Time,
    DBoolean,
    DDateTime,
    DFloat,
    DIntegral,
    DNumeric,
    Undefined,
    // Other names the callers use for the same values: the database layers (SQL Server, Oracle,
    // repository), the formula editor and the data-space template. Float is the single-precision
    // type (SQL real) and Real the double-precision one (SQL float).
    STRING = String,
    Char = String,
    TEXT = Text,
    ClobDescription = Text,
    BYTE = Byte,
    TinyInt = Byte,
    ByteType = Byte,
    Boolean = Byte,
    SmallType = Int16,
    INTEGER = Int32,
    Int = Int32,
    Integer = Int32,
    IntType = Int32,
    BigInt = Int64,
    Long = Int64,
    LongType = Int64,
    DecimalType = Decimal,
    Double = Real,
    DoubleType = Real,
    Single = Float,
    FloatType = Float,
    DATETIME = DateTime,
    Currency = Money,
    IMAGE = Image,
    Binary = Image,
    BinaryFile = Image,
    Unknown = Undefined
  }
}

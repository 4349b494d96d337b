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
    Image
  }
}

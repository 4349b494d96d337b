using System;

namespace CyraVex.Types {
  /// <summary>
  /// An error of the CyraVex data model: wraps the exception that caused it, or carries a code
  /// with a message.
  /// </summary>
  [Serializable]
  public class CyraVexException : Exception {
    public CyraVexException(Exception inner) : base(inner.Message, inner) {
    }

    public CyraVexException(int code, string message) : base(message) {
      HResult = code;
    }
  }
}

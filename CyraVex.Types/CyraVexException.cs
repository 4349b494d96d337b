using System;

namespace CyraVex.Types
{
    /// <summary>
    /// The project's own exception: wraps a failure (keeping its message) or reports a rule
    /// broken, with the rule's code as HResult.
    /// </summary>
    public class CyraVexException : Exception
    {
        public CyraVexException(Exception inner)
            : base(inner.Message, inner)
        {
        }

        public CyraVexException(int code, string message)
            : base(message)
        {
            HResult = code;
        }
    }
}

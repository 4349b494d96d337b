/*
 * Holds an error's category, message and related object, set once by an internal constructor so
 * only this assembly can create instances, and exposed through read-only properties.
 */
using System;

namespace CyraVex.DataSpace.Manager
{
    public class OperationErrorArgs
    {
        private ErrorType type;
        private string message;
        private object object_;

        public ErrorType Type
        {
            get { return type; }
        }
        public string Message
        {
            get { return message; }
        }
        public object Object
        {
            get { return object_; }
        }

        internal OperationErrorArgs(ErrorType type, string message, object object_)
        {
            this.type=type;
            this.message=message;
            this.object_=object_;
        }

        /// <summary>
        /// Nested in the class, so callers outside it write OperationErrorArgs.ErrorType.
        /// </summary>
        public enum ErrorType { OperationError, DataBaseError, ApplicationError, ApplicationWarning, CompilationError, LoadError }
    }
}

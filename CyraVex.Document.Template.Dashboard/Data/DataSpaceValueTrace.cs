/*
 * Carries the outcome of checking whether a data value can be written back. It holds a map of
 * trace entries keyed by string, each with a numeric id and its string form. Dictionary, editable
 * and writeable flags sit alongside, together with an ErrorCode built from ErrorEnum bits.
 */
using System.Collections.Generic;

namespace CyraVex.Document.Template.Dashboard.Data
{
    public class DataSpaceValueTrace
    {
        #region 멤버변수
        /// <summary>
        /// Created empty by the constructor; the setter can replace the whole map.
        /// </summary>
        private Dictionary<string, TraceInfo> trace;
        private bool dictionary;
        private bool editable;
        private bool writeable;     // 쓰기가능 여부
        /// <summary>
        /// Holds zero or more ErrorEnum bits ORed together; EditableError with NotNull gives 0x101,
        /// and 0 means no bit is set.
        /// </summary>
        private int errorCode;
        #endregion

        #region 속성
        public Dictionary<string, TraceInfo> Trace 
        { 
            get { return this.trace; } 
            set { this.trace = value; }
        }

        public bool Dictionary
        {
            get { return this.dictionary; }
            set { this.dictionary = value; }
        }

        public bool Editable
        {
            get { return this.editable; }
            set { this.editable = value; }
        }

        public bool Writeable
        {
            get { return this.writeable; }
            set { this.writeable = value; }
        }

        public int ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }
        #endregion

        public DataSpaceValueTrace()
        {
            trace = new Dictionary<string, TraceInfo>();
        }


        /// <summary>
        /// Bits of ErrorCode, one for each reason a value could not be written back (outermost
        /// check first); DataSpaceOperation shows the text "ErrorCode.Save.&lt;bit&gt;" of each.
        /// </summary>
        [System.Flags]
        public enum ErrorEnum
        {
            /// <summary>
            /// Each value is a distinct power of two, so several reasons can be combined and then
            /// tested one by one with a bitwise AND.
            /// </summary>
            EditableError = 0x1,
            TraceError = 0x2,
            ParameterError = 0x4,
            NameNotFound = 0x8,
            ReadOnly = 0x10,
            Unknown2 = 0x20,
            Unknown1 = 0x40,
            UpdateKeyError = 0x80,
            NotNull = 0x100,
            OutOfVariableLength = 0x200,
            Unknown6 = 0x400
        }

        #region 상세 기능
        #region class TraceInfo
        //============================================================        
        public class TraceInfo
        {
            /// <summary>
            /// Both values are set only by the constructor and have no setters, so an entry cannot
            /// change after it is created.
            /// </summary>
            private int id;
            private string idStr;

            public int Id { get { return this.id; } }
            public string IdStr { get { return this.idStr; } }

            public TraceInfo(int id, string idStr)
            {
                this.id = id;
                this.idStr = idStr;
            }
        }
        #endregion
        #endregion
    }
}

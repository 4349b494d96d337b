namespace CyraVex.DB
{
    /// <summary>
    /// Result codes and right flags shared by all back ends. The right values are single bits that
    /// can be combined with OR, so the default 0xff sets every bit, including those not named here.
    /// </summary>
    public class DbCode
    {
        #region Result Code

        /// <summary>처리 결과 - 성공, [0(0x0)]</summary>
        public const int ERR_NO_ERRORS = 0x0;

        /// <summary>처리 결과 - ID 가 정의되지 않음</summary>
        public const int ERR_NO_ID_DEFINED = 0x4;

        /// <summary>처리 결과 - IDSTR 이 정의되지 않음</summary>
        public const int ERR_NO_IDSTR_DEFINED = 0x5;

        /// <summary>처리 결과 - 조회된 정보 없음</summary>
        public const int ERR_NO_RECORD_FOUND = 0x10;

        /// <summary>처리 결과 - 처리된 정보 없음</summary>
        public const int ERR_NO_RECORD_AFFECTED = 0x11;

        /// <summary>처리 결과 - 처리 확인 사항이 만족되지 않음</summary>
        public const int ERR_NO_REQUIREMENT_MEET = 0x12;

        /// <summary>처리 결과 - 접근 권한이 없음</summary>
        public const int ERR_NO_RIGHTS = 0x100;

        /// <summary>처리 결과 - 데이터베이스 연결이 없음</summary>
        public const int ERR_NO_CONNECTION = 0x1000;

        #endregion

        #region Document Rights Constants

        /// <summary>게시물 권한 - 읽기 [1(0x1)]</summary>
        public const byte DOCUMENT_RIGHT_READ = 0x1;

        /// <summary>게시물 권한 - 쓰기 [2(0x2)]</summary>
        public const byte DOCUMENT_RIGHT_WRITE = 0x2;

        /// <summary>게시물 권한 - 수정 [4(0x4)]</summary>
        public const byte DOCUMENT_RIGHT_MODIFY = 0x4;

        /// <summary>게시물 권한 - 실행 [8(0x8)]</summary>
        public const byte DOCUMENT_RIGHT_EXECUTE = 0x8;

        /// <summary>게시물 권한 - 기본 권한 [255(0xff)]</summary>
        public const byte DOCUMENT_DEFAULT_RIGHTS_VALUE = 0xff;

        #endregion

        #region Object Rights Constants

        /// <summary>객체 권한 - 읽기 [1(0x1)]</summary>
        public const byte OBJECT_RIGHT_READ = 0x1;

        /// <summary>객체 권한 - 쓰기 [2(0x2)]</summary>
        public const byte OBJECT_RIGHT_WRITE = 0x2;

        /// <summary>객체 권한 - 수정 [4(0x4)]</summary>
        public const byte OBJECT_RIGHT_MODIFY = 0x4;

        /// <summary>객체 권한 - 실행 [8(0x8)]</summary>
        public const byte OBJECT_RIGHT_EXECUTE = 0x8;

        /// <summary>객체 권한 - 기본권한 [255(0xff)]</summary>
        public const byte OBJECT_DEFAULT_RIGHTS_VALUE = 0xff;

        #endregion
    }
}

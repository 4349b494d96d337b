/*
 * Holds only shared constants and delegate signatures for reporting messages and load progress
 * from external data spaces. It defines negative error-type codes, severity codes 0 to 2, progress
 * stage numbers from 0 to 7 with PROGRESS_END kept apart at 1024, and the callback shapes for
 * messages and load progress. Instances carry no state.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
    public class ExternalMessage
    {
        public const int ERROR_TYPE_COMPILATION = -1;
        public const int ERROR_TYPE_HIERARCHY = -2;
        public const int ERROR_TYPE_REFERENCE = -3;
        public const int ERROR_TYPE_DBLAYER = -4;
        public const int ERROR_TYPE_PROCESSING = -5;
        public const int ERROR_TYPE_LINKING = -6;
        public const int ERROR_TYPE_NAME = -7;

        /// <summary>
        /// Severity codes are separate from the error types above, which are all negative.
        /// </summary>
        public const int ERROR_CODE = 0;
        public const int WARNING_CODE = 1;
        public const int INFO_CODE = 2;
        
        public const int PROGRESS_START = 0;
        public const int PROGRESS_SCHEMA = 1;
        public const int PROGRESS_MEASURE = 2;
        public const int PROGRESS_DIMENSION = 3;
        public const int PROGRESS_MEASURE_LINK = 4;
        public const int PROGRESS_CALCULATION = 5;
        public const int PROGRESS_DIMENSION_LINK = 6;
        public const int PROGRESS_HIERARCHY = 7;

        public const int PROGRESS_END = 1024;


        public delegate void ExternalMessageDelegate(object sender, int errorType, int errorElement, int errorCode, string space, string source, string description);
        public delegate int ExternalDataSpaceLoadDelegate(object sender, int procesType, int id, string description);

        public ExternalMessage()
        {
        }
    }

}

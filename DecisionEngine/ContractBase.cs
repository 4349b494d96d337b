using System;
using System.Data;

namespace DecisionEngine
{
    /// <summary>
    /// Provides base implementation for calling service layer.
    /// </summary>
    public class ContractBase
    {
        /// <summary>
        /// Column positions inside the shared row array passed to the envelopes; they must match
        /// the column order added in ToTable.
        /// </summary>
        public const int SERVICE_MAIN = 0;
        public const int ROW_NUMBER = 1;
        public const int SPACE_NAME = 2;
        public const int PROPERTY_NAME = 3;
        public const int FLAG = 4;
        public const int STRING_VALUE = 5;
        public const int NUMERIC_VALUE = 6;

        /// <summary>
        /// Client name
        /// </summary>
        public string Name
        {
            // Taken from the type that declares the request type, so a request that is not a
            // nested type has a null DeclaringType and this throws.
            get { return request.GetType().DeclaringType.Name; }
        }
        /// <summary>
        /// Request Id correlation
        /// </summary>
        public string RequestId
        {
            get { return response.RequestId; }
        }
        /// <summary>
        /// Session or token Id 
        /// </summary>
        public string TokenId
        {
            get { return response.TokenId; }
        }
        /// <summary>
        /// Transaction facility correlation 
        /// </summary>
        public string TraceId
        {
            get { return request.TraceId; }
        }
        /// <summary>
        /// Client IP address if present 
        /// </summary>
        public string HttpCallerIP;

        private IEnvelope request;
        private IEnvelope response;

        public ContractBase(IEnvelope request, IEnvelope response, string callerIP)
        {
            this.request = request;
            this.response = response;
            this.HttpCallerIP = callerIP;
        }

        /// <summary>
        /// Transform a service envelope to flat database-table.
        /// </summary>
        /// <param name="mainId">Number used to identifying DataTable.</param>
        /// <returns>Result envelope.</returns>
        public DataTable ToTable(int mainId)
        {
            // Column order here must stay aligned with the SERVICE_MAIN..NUMERIC_VALUE indices.
            DataTable table = new DataTable();
            table.Columns.Add("ServiceMainId", typeof(int));
            table.Columns.Add("Row", typeof(int));
            table.Columns.Add("Space", typeof(string));
            table.Columns.Add("Variable", typeof(string));
            table.Columns.Add("Flag", typeof(byte));
            table.Columns.Add("StringValue", typeof(string));
            table.Columns.Add("NumericValue", typeof(double));

            // One array is reused for every row; each Send method overwrites only its own slots,
            // so values left from the previous row stay unless an envelope resets them.
            object[] row = new object[7];
            row[SERVICE_MAIN] = mainId;

            // Request rows are added before response rows, so both share the same ServiceMainId.
            request.ToTable(table.Rows, row);
            response.ToTable(table.Rows, row);

            return table;
        }

        /// <summary>
        /// Methods used for composing row for instance.
        /// </summary>
        /// <param name="rows">Reference collection rows.</param>
        /// <param name="row">Raw data.</param>
        /// <param name="value">Proper value/</param>
        public static void SendText(DataRowCollection rows, object[] row, string value, string name)
        {
            // The value must not be null; Length is read without a check.
            row[PROPERTY_NAME] = name;
            // Text longer than the limit is cut so the result is exactly StringMaxLength
            // characters, e.g. 250 chars become 197 plus "..." for a limit of 200.
            if (value.Length > DecisionLibrary.StringMaxLength)
            {
                value = value.Substring(0, DecisionLibrary.StringMaxLength - 3) + "...";
            }
            row[STRING_VALUE] = value;
            rows.Add(row);
        }
        public static void SendNumber(DataRowCollection rows, object[] row, double value, string name)
        {
            row[PROPERTY_NAME] = name;
            // NaN is stored as a database null, since the column would otherwise hold a NaN
            // number.
            row[NUMERIC_VALUE] = double.IsNaN(value) ? DBNull.Value : (object)value;
            rows.Add(row);
        }
        public static void SendDate(DataRowCollection rows, object[] row, DateTime value, string name)
        {
            row[PROPERTY_NAME] = name;
            // OLE date minus two days; for example midnight on 1 Jan 1900 gives OADate 2, stored
            // as 0.
            row[NUMERIC_VALUE] = value.ToOADate() - 2;
            rows.Add(row);
        }
    }
}

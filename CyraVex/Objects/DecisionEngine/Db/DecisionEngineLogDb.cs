/*
 * Reads decision-engine log records from SQL Server into plain objects. Main rows are read per
 * request and detail rows per variable. Each reader method takes its SQL from the inherited
 * virtual properties and opens its own connection from the client's connection string. It maps
 * columns by ordinal and closes the reader, command and connection in finally. ServiceMain derives
 * Type and DocName when Model is set, and ServiceDetail decodes its Flag byte into a value kind
 * and an input or output marker. GetDetails filters on ServiceMainId, the value that the other two
 * readers put into ServiceMain.Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

using CyraVex.Client;

namespace CyraVex.Objects.DecisionEngine.Db
{
    /// <summary>
    /// Which properties are filled depends on the reader. GetServiceMainActions sets RequestId and
    /// TokenId; GetTransaction sets Model and TraceId. Both set Id and Action.
    /// </summary>
    public class ServiceMain
    {
        public enum DocType
        {
            Model,
            Flow
        }

        private string model;
        public int Id { get; set; }
        public DateTime Action { get; set; }
        /// <summary>
        /// Example: "FlowScoring" gives Flow and "Scoring", and "ModelLimits" gives Model and
        /// "Limits". Any value without the Flow prefix loses its first 5 characters, so a shorter
        /// value throws ArgumentOutOfRangeException, and null throws on StartsWith.
        /// </summary>
        public string Model
        {
            get { return model; }
            set
            {
                model = value;

                if (model.StartsWith("Flow"))
                {
                    Type = DocType.Flow;
                    DocName = model.Substring("Flow".Length);
                }
                else
                {
                    Type = DocType.Model;
                    DocName = model.Substring("Model".Length);
                }
            }
        }
        public string Ip { get; set; }
        public string RequestId { get; set; }
        public string TokenId { get; set; }
        public string TraceId { get; set; }

        public string IdStr { get; set; }
        public DocType Type { get; set; }
        public string DocName { get; set; }

        public int ChildId { get; set; }
        public string ParentDocName { get; set; }

        /// <summary>
        /// The arguments are reversed, so sorting with this comparer puts the newest Action first.
        /// </summary>
        public static int CompareByAction(ServiceMain a, ServiceMain b)
        {
            return b.Action.CompareTo(a.Action);
        }

        public static int CompareByTraceId(ServiceMain a, ServiceMain b)
        {
            // string.Compare places a null TraceId before any non-null one.
            return string.Compare(a.TraceId, b.TraceId);
        }

        /// <summary>
        /// Blank values (null or empty) sort after text, unlike string.Compare. Example: ("",
        /// "abc") returns 1. Non-blank values compare case-insensitively in the current culture.
        /// </summary>
        private static int CompareByString(string aText, string bText)
        {
            bool aBlank = String.IsNullOrEmpty(aText);
            bool bBlank = String.IsNullOrEmpty(bText);

            if(aBlank)
                return bBlank ? 0 : 1;

            if (bBlank)
                return -1;

            return string.Compare(aText, bText, StringComparison.CurrentCultureIgnoreCase);
        }
    }

    public class ServiceDetail
    {
        /// <summary>
        /// AllTypes is 1|2|3 = 3, a mask over the two low bits that hold the kind; Output is the
        /// separate bit 16.
        /// </summary>
        public enum VariableType
        {
            Text = 1,
            Date = 2,
            Numeric = 3,
            AllTypes = Text | Date | Numeric,
            Output = 16
        }

        public int ServiceMainId { get; set; }
        public int Row { get; set; }
        public string Space { get; set; }
        public string Variable { get; set; }
        public short Flag { get; set; }
        public string StringValue { get; set; }
        public double NumericValue { get; set; }

        public VariableType TypeOfValue
        {
            // Example: Flag 18 gives 18 & 3 = 2, which is Date; 18 & 16 is nonzero, so IsInput is
            // false.
            get { return (VariableType)(Flag & (int)VariableType.AllTypes); }
        }

        // bit 4 is set in each output
        public bool IsInput
        {
            get { return (Flag & (int)VariableType.Output) == 0; }
        }

        public DateTime DateValue
        {
            // NumericValue is read as an OLE Automation date; the double.MinValue marker for a
            // NULL column makes FromOADate throw ArgumentException.
            get { return DateTime.FromOADate(NumericValue); }
        }
    }

    public class DecisionEngineLogDb : DecisionEngineLogQuery
    {
        public List<ServiceMain> GetServiceMainActions(CyraVexClient client, string modelName, string requestId, DateTime from, DateTime to)
        {
            // A from of DateTime.MinValue turns the date filter off, and to is then ignored.
            bool isDateFilterUsed = from != DateTime.MinValue;
            if (isDateFilterUsed && to < from)
            {
                // Automatyczna zamiana kolejności dat.
                var dateTmp = to;
                to = from;
                from = dateTmp;
            }

            SqlConnection connection = new SqlConnection(client.Connection.ConnectionString);
            DbCommand command = null;
            DbDataReader reader = null;
            List<ServiceMain> list = new List<ServiceMain>();
            try
            {
                // The SQL comes from overridable properties, so a subclass can change the
                // statements while this mapping code stays the same.
                command = new SqlCommand(isDateFilterUsed ? GetRequestsOfModelWithDate : GetRequestsOfModel, connection);
                // The pattern is wrapped in % so the id matches anywhere. An empty or null
                // requestId yields "%%", matching every non-null RequestId, and % or _ inside it
                // act as wildcards.
                command.Parameters.Add(new SqlParameter("requestId", "%" + requestId + "%"));
                command.Parameters.Add(new SqlParameter("modelName", modelName));
                if (isDateFilterUsed)
                {
                    command.Parameters.Add(new SqlParameter("dateFrom", from));
                    // BETWEEN includes both ends, so a to at midnight leaves out later entries on
                    // that day.
                    command.Parameters.Add(new SqlParameter("dateTo", to));
                }
                connection.Open();

                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Ordinals follow the SELECT list order; a NULL RequestId or TokenId makes
                    // GetString throw and ends the read.
                    ServiceMain item = new ServiceMain
                    {
                        Id = reader.GetInt32(0),
                        Action = reader.GetDateTime(1),
                        RequestId = reader.GetString(2),
                        TokenId = reader.GetString(3)
                    };
                    list.Add(item);
                }
            }
            finally
            {
                // The connection is created before the try, so only the reader and command can
                // still be null here; they are released in reverse order of creation.
                if (reader != null)
                {
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
            return list;
        }

        public List<ServiceDetail> GetDetails(CyraVexClient client, int id)
        {
            SqlConnection connection = new SqlConnection(client.Connection.ConnectionString);
            DbCommand command = null;
            DbDataReader reader = null;
            List<ServiceDetail> list = new List<ServiceDetail>();
            try
            {
                command = new SqlCommand(GetAllDetails, connection);
                command.Parameters.Add(new SqlParameter("id", id));
                connection.Open();

                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Flag is read with GetByte, so the column must be tinyint. NULL StringValue
                    // becomes null, and NULL NumericValue becomes the double.MinValue marker
                    // tested below.
                    ServiceDetail element = new ServiceDetail
                    {
                        ServiceMainId = reader.GetInt32(0),
                        Row = reader.GetInt32(1),
                        Space = reader.GetString(2),
                        Variable = reader.GetString(3),
                        Flag = reader.GetByte(4),
                        StringValue = reader.IsDBNull(5) ? null : reader.GetString(5),
                        NumericValue = reader.IsDBNull(6) ? double.MinValue : reader.GetDouble(6)
                    };
                    // Poprawa wartości dla wyników zapisanych z inną datą podstawową
                    if (element.Flag % 16 == 2 && element.NumericValue != double.MinValue)
                        element.NumericValue += 2;
                    list.Add(element);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
            return list;
        }

        /// <summary>
        /// Returns every main row whose TokenId matches exactly, in the order the server sends
        /// them.
        /// </summary>
        public List<ServiceMain> GetTransaction(CyraVexClient client, string tokenId)
        {
            SqlConnection connection = new SqlConnection(client.Connection.ConnectionString);
            DbCommand command = null;
            DbDataReader reader = null;
            List<ServiceMain> list = new List<ServiceMain>();
            try
            {
                command = new SqlCommand(GetTransactionData, connection);
                command.Parameters.Add(new SqlParameter("tokenId", tokenId));
                connection.Open();

                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Setting Model runs the prefix parsing for each row, so a malformed Model
                    // throws inside the loop; finally still closes the reader, command and
                    // connection.
                    ServiceMain item = new ServiceMain
                    {
                        Id = reader.GetInt32(0),
                        Action = reader.GetDateTime(1),
                        Model = reader.GetString(2),
                        TraceId = reader.GetString(3)
                    };
                    list.Add(item);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
            return list;
        }
    }
}

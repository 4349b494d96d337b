/*
 * Supplies the SQL statements as virtual read-only strings that DecisionEngineLogDb reads by name,
 * so a subclass can replace any of them. Each parameter name must match a SqlParameter added in
 * DecisionEngineLogDb, and each column order must match the ordinals read there. Every query uses
 * the NOLOCK table hint, so rows from uncommitted transactions can be returned.
 */
namespace CyraVex.Objects.DecisionEngine.Db
{
    public abstract class DecisionEngineLogQuery
    {
        public virtual string GetRequestsOfModelWithDate
        {
            get
            {
                // @requestId arrives already wrapped in %, and BETWEEN includes both dateFrom and
                // dateTo.
                return "SELECT [Id], [Action], [RequestId], [TokenId] FROM [ServiceMain] (NOLOCK) WHERE [RequestID] LIKE @requestId AND Model = @modelName AND [Action] BETWEEN @dateFrom AND @dateTo";
            }
        }

        public virtual string GetRequestsOfModel
        {
            get
            {
                return "SELECT [Id], [Action], [RequestId], [TokenId] FROM [ServiceMain] (NOLOCK) WHERE [RequestID] LIKE @requestId AND Model = @modelName";
            }
        }

        public virtual string GetAction
        {
            get
            {
                return "SELECT [Action] FROM [ServiceMain] (NOLOCK) WHERE [Id] = @id";
            }
        }

        public virtual string GetAllDetails
        {
            get
            {
                // Reordering these columns would break the ordinal reads in GetDetails, including
                // the tinyint Flag at index 4.
                return "SELECT [ServiceMainId], [Row], [Space], [Variable], [Flag], [StringValue], [NumericValue] FROM [ServiceDetail] (NOLOCK) WHERE [ServiceMainId] = @id";
            }
        }

        public virtual string GetTransactionData
        {
            get
            {
                // Exact match on TokenId, with no ORDER BY, so rows come in whatever order the
                // server chooses.
                return "SELECT [Id], [Action], [Model], [TraceId] FROM [ServiceMain] (NOLOCK) WHERE [TokenId] = @tokenId ";
            }
        }
    }
}

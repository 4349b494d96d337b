using System.Data;

namespace DecisionEngine
{
    /// <summary>
    /// envelope
    /// </summary>
    public interface IEnvelope
    {
        /// <summary>
        /// convert to datatable
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="row"></param>
        void ToTable(DataRowCollection rows, object[] row);

        /// <summary>
        /// request id
        /// </summary>
        string RequestId { get; }

        /// <summary>
        /// token id
        /// </summary>
        string TokenId { get; }

        /// <summary>
        /// trace id
        /// </summary>
        string TraceId { get; }
    }
}

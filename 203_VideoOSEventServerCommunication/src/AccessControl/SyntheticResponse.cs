using VideoOS.EventServer.Shared.Aggregation;

namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// A wrapper for the synthetic responses from method
    /// </summary>
    public class SyntheticResponse<T>
    {
        /// <summary>
        /// Top object
        /// </summary>
        public T Response { get; set; }

        /// <summary>
        /// Aggregation information
        /// </summary>
        public AggregationResult<VideoOS.Platform.ServerId, T> AggregationResult { get; set; }

        /// <summary>
        /// The server whose response is the top object
        /// </summary>
        public VideoOS.Platform.ServerId ResponsibleServerId { get; set; }
    }
}

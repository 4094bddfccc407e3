using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Time taken for a single request
    /// </summary>
    public interface ITimeRequest
    {
        /// <summary>
        /// Start time
        /// </summary>
        DateTime StartTime { get; }

        /// <summary>
        /// End time
        /// </summary>
        DateTime EndTime { get; }

        /// <summary>
        /// For compatibility
        /// </summary>
        long ExecutionTime { get; }

        /// <summary>
        /// The full elapsed execution time of the Request
        /// excl wait time in queue
        /// </summary>
        TimeSpan ExecutionSpan { get; }
    }
}

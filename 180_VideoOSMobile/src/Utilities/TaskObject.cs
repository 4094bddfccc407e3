using System.Threading;
using System;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Task object
    /// </summary>
    public class TaskObject<T>
    {
        /// <summary>
        /// Action
        /// </summary>
        public Action<T> Action { get; set; }
        /// <summary>
        /// Action failed
        /// </summary>
        public Action<T> Failed { get; set; }
        /// <summary>
        /// Given state
        /// </summary>
        public T State { get; set; }
        /// <summary>
        /// Cancellation token
        /// </summary>
        public CancellationToken CancellationToken { get; set; }
        /// <summary>
        /// Timeout in MS
        /// </summary>
        public int TimeoutInMs { get; set; }
    }
}

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Helper class to make it easy to convert from string to <see cref="AsyncTask"/> and <see cref="AsyncTaskStatus"/>.
    /// </summary>
    public class AsyncStatus
    {
        /// <summary>
        /// Gets the task status details. Which content depends on the <see cref="AsyncTaskStatus"/> <see cref="Status"/>.
        /// </summary>
        /// <remarks>
        /// This can for example be progression information when task is running, error description when
        /// task has failed etc.
        /// </remarks>
        /// <value>Task status details. Can be null or empty.</value>
        public string Details { get; private set; }

        /// <summary>
        /// Gets the status of the server side task.
        /// </summary>
        public AsyncTaskStatus Status { get; private set; }

        internal AsyncStatus(string details, string status)
        {
            Details = details;

            // Status strings the enum does not know, including null, become Unknown so the object
            // never holds an undefined value.
            if (System.Enum.TryParse(status, out AsyncTaskStatus newStatus))
                Status = newStatus;
            else
                Status = AsyncTaskStatus.Unknown;
        }
    }
}

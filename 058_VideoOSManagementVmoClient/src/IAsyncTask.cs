namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A client-side handle on a task that runs on the server; the properties show the state from
    /// the last Refresh, not a live view.
    /// </summary>
    public interface IAsyncTask
    {
        /// <summary>
        /// Target of the access entry. A camera device for instance
        /// </summary>
        System.Guid Target
        {
            // The object the task works on, such as a camera device.
            get;
        }

        /// <summary>
        /// Completed in percentage
        /// </summary>
        int PercentCompleted
        {
            // Progress as a percentage, read together with Status to tell a finished task from a
            // stalled one.
            get;
        }
        /// <summary>
        /// Name of task
        /// </summary>
        string Name
        {
            // Display name of the task.
            get;
        }

        /// <summary>
        /// EntityName of the task
        /// </summary>
        string EntityName
        {
            // Name of the entity the task acts on.
            get;
        }

        /// <summary>
        /// Status
        /// </summary>
        AsyncTaskStatus Status
        {
            // Stays at the value read by the last Refresh until Refresh is called again.
            get;
        }

        /// <summary>
        /// Removes task on server side
        /// </summary>
        void Cleanup();

        /// <summary>
        /// Refreshes task object with status from server side
        /// </summary>
        void Refresh();
    }
}

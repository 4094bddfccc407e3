namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Defines the status (current state) of a task.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// The task has been started.
        /// </summary>
        Started = 0,
        /// <summary>
        /// The task has not been started.
        /// </summary>
        NotStarted,
        /// <summary>
        /// The task is running.
        /// </summary>
        Running,
        /// <summary>
        /// The task is paused.
        /// </summary>
        Paused,
        /// <summary>
        /// The task has finished.
        /// </summary>
        Completed,
        /// <summary>
        /// The task is terminating.
        /// </summary>
        Terminating
    }
}

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Defines the result of a task
    /// </summary>
    public enum TaskResult
    {
        /// <summary>
        /// The uknown task result.
        /// </summary>
        Unknown = 2,
        /// <summary>
        /// The task executed successfully.
        /// </summary>
        Success = 0,
        /// <summary>
        /// The task terminated with an error result.
        /// </summary>
        Error = 4,
        /// <summary>
        /// The task terminated with a warning result.
        /// </summary>
        Warning = 3,
        /// <summary>
        /// The task was terminated by the user
        /// </summary>
        TerminatedByUser = 1,
    }
}

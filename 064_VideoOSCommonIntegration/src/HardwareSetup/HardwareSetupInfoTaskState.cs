namespace VideoOS.Common.Integration.HardwareSetup
{
    /// <summary>
    /// Possible states of a <see cref="HardwareSetupInfoTask"/>.
    /// </summary>
    public enum HardwareSetupInfoTaskState
    {
        /// <summary>
        /// Task is waiting to be started.
        /// </summary>
        Pending,

        /// <summary>
        /// Task has been started.
        /// </summary>
        Running,

        /// <summary>
        /// Task has completed successfully.
        /// </summary>
        Succeeded,

        /// <summary>
        /// Task has timed out.
        /// </summary>
        TimedOut,

        /// <summary>
        /// Task has failed.
        /// </summary>
        Failed,

        /// <summary>
        /// Task was cancelled.
        /// </summary>
        Canceled
    }
}

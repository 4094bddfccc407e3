namespace VideoOS.Analytics.Events.Admin
{
    /// <summary>
    /// Test status
    /// </summary>
    public enum TestStaus
    {
        /// <summary>
        /// NotStarted
        /// </summary>
        NotStarted,

        /// <summary>
        /// InProgress
        /// </summary>
        InProgress,

        /// <summary>
        /// Waiting
        /// </summary>
        Waiting,

        /// <summary>
        /// Success
        /// </summary>
        Success,

        /// <summary>
        /// Fail
        /// </summary>
        Fail,

        /// <summary>
        /// DependencyFail
        /// </summary>
        DependencyFail,

        /// <summary>
        /// Aborted
        /// </summary>
        Aborted,
    }
}

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// This enumeration lists the valid validation state values.
    /// </summary>
    internal enum ValidationState
    {
        /// <summary>
        /// A validation process is in progress.
        /// </summary>
        InProgress,
        /// <summary>
        /// The validation process has been completed.
        /// </summary>
        Completed
    }
}

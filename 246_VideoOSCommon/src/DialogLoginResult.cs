namespace VideoOS.Common
{
    /// <summary>
    /// Result after showing a login dialog
    /// </summary>
    public enum DialogLoginResult
    {
        /// <summary>
        /// The user clicked the Close button
        /// </summary>
        Close,
        /// <summary>
        /// The user clicked the Cancel button
        /// </summary>
        Cancel,
        /// <summary>
        /// The user clicked the Connect button
        /// </summary>
        Connect,
        /// <summary>
        /// A offline connection was used
        /// </summary>
        OfflineConnected,
    }
}

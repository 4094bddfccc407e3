namespace VideoOS.Management.Client
{
    /// <summary>
    /// Status of a site in a Calbevia Federated Architecture.
    /// </summary>
    public enum SiteStatus
    {
        /// <summary>
        /// Attached
        /// </summary>
        Attached = 1,
        /// <summary>
        /// Wait for attach.
        /// </summary>
        AttachPending = 2,
        /// <summary>
        /// The attach request failed to complete.
        /// </summary>
        Unauthorized = 3,
        /// <summary>
        /// Wait for attach on a remote site.
        /// </summary>
        WaitRemoteAuthorize = 4
    }
}

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Security token status.
    /// </summary>
    public enum TokenStatus
    {
        /// <summary>
        /// Token is ok.
        /// </summary>
        Ok,
        /// <summary>
        /// Token is expired.
        /// </summary>
        Expired,
        /// <summary>
        /// Token is invalid.
        /// </summary>
        Invalid,
        /// <summary>
        /// Token status is unavailable.
        /// </summary>
        Unavailable,
        /// <summary>
        /// The token's user is refused here (a standby server's primary rejects it).
        /// </summary>
        Forbidden
    }
}

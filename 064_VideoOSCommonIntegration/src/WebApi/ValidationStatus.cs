namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Validation status.
    /// </summary>
    public enum ValidationStatus
    {
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined,
        /// <summary>
        /// Successful validation.
        /// </summary>
        Successful,
        /// <summary>
        /// Communication exception while validation.
        /// </summary>
        CommunicationException,
        /// <summary>
        /// Timeout exception while validation.
        /// </summary>
        Timeout,
        /// <summary>
        /// Service id mismatch validation.
        /// </summary>
        ServiceIdMismatch,
        /// <summary>
        /// Protocol mismatch validation.
        /// </summary>
        ProtocolMismatch,
        /// <summary>
        /// Access token exception while validation.
        /// </summary>
        AccessTokenException
    }
}

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Enumeration needed for configuration API
    /// </summary>
    public enum ClientErrorCode
    {
        /// <summary>
        /// Ok is 0, so a default-initialised value reads as success.
        /// </summary>
        Ok = 0,
        ConnectionLost,
        WrongState,
        AuthenticationFailed,
        InternalError,
        /// <summary>
        /// Max is fixed at 99, leaving room to add codes below it without moving the upper bound.
        /// </summary>
        Max = 99
    }
}

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// This enumeration lists system error codes.
    /// </summary>
    internal enum SystemErrorCode
    {
        /// <summary>
        /// Value is a Win32 system error code, so it must stay 1332.
        /// </summary>
        ERROR_NONE_MAPPED = 1332
    }
}

namespace VideoOS.Common
{
    /// <summary>
    /// Supported Authentication types for login
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Used when the caller can not identify/support any of the used authentication types.
        /// </summary>
        Unknown,
        /// <summary>
        /// Built in Windows authentication used when using the current user credentials.
        /// </summary>
        WindowsDefault,
        /// <summary>
        /// Kerberos authentication.
        /// </summary>
        Windows,
        /// <summary>
        /// Simple authentication for claims from custom STS.
        /// </summary>
        Simple,
        /// <summary>
        /// Sign-in through an external login provider (see LoginProviderId).
        /// </summary>
        External
    }
}

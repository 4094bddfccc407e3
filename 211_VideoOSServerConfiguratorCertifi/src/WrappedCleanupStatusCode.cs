namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Generic return codes from Release and ReleaseSlave.
    /// It is attemted to be matched with the internal StatusCode.
    /// </summary>
    public enum WrappedCleanupStatusCode
    {
        /// <summary>
        /// Is attemted to match: StatusCode.Success
        /// </summary>
        Success = 0,
         /// <summary>
         /// Is attemted to match: StatusCode.UnspecifiedError
         /// </summary>
        UnspecifiedError = 1,
    }
}

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Container for all possible <related cref="Status"/> codes.
    /// </summary>
    public enum StatusCode
    {
        /// <summary>
        /// Everything OK
        /// </summary>
        Success = 0,

        /// <summary>
        /// Error - VMS admin credentials needed
        /// </summary>
        VmsAdminCredentialsNeeded = 1,

        /// <summary>
        /// Authorization server not found
        /// </summary>
        AuthorizationServerNotFound = 2,

        /// <summary>
        /// Authorization server address invalid
        /// </summary>
        AuthorizationServerAddressInvalid = 3,

        /// <summary>
        /// Overall error in some encryption related context
        /// </summary>
        UnspecifiedErrorEncryption = 4,

        /// <summary>
        /// Overall error in some registration related context
        /// </summary>
        UnspecifiedErrorRegistration = 5,

        /// <summary>
        /// Could not start the current server
        /// </summary>
        CouldNotStartServer = 6,

        /// <summary>
        /// Could not stop the current server
        /// </summary>
        CouldNotStopServer = 7
    }
}

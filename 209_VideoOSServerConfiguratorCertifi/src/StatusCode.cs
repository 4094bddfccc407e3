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
        CouldNotStopServer = 7,

        /// <summary>
        /// Any other error, also used for a missing status
        /// </summary>
        OtherError = 8,

        /// <summary>
        /// Done, with a warning
        /// </summary>
        Warning = 9,

        /// <summary>
        /// The operation failed
        /// </summary>
        Failed = 10,

        /// <summary>
        /// An unexpected error stopped the operation
        /// </summary>
        FatalError = 11,

        /// <summary>
        /// The operation could not be carried out
        /// </summary>
        OperationFailed = 12,

        /// <summary>
        /// The server refused the request: permission denied
        /// </summary>
        PermissionDenied = 13,

        /// <summary>
        /// The server refused an argument of the request
        /// </summary>
        InvalidArgument = 14,

        /// <summary>
        /// The server could not be reached
        /// </summary>
        NoConnection = 15,

        /// <summary>
        /// Login to the management server failed
        /// </summary>
        LoginFailed = 16,

        /// <summary>
        /// The host name is not valid
        /// </summary>
        HostnameIsInvalid = 17,

        /// <summary>
        /// No certificate is assigned
        /// </summary>
        CertificateNotAssigned = 18,

        /// <summary>
        /// No web server (IIS) was found at the given address
        /// </summary>
        IisWasNotFound = 19,

        /// <summary>
        /// A server plug-in failed
        /// </summary>
        ServerPluginError = 20,

        /// <summary>
        /// The server configuration could not be saved
        /// </summary>
        ServerConfigurationSaveUnSuccessful = 21,

        /// <summary>
        /// The management server address could not be updated
        /// </summary>
        ErrorUpdateMgmtSrvAddressFailed = 22,

        /// <summary>
        /// The application settings could not be updated
        /// </summary>
        ErrorUpdateAppSettingsFailed = 23,

        /// <summary>
        /// Same as Success
        /// </summary>
        Ok = Success,

        /// <summary>
        /// Same as CouldNotStartServer
        /// </summary>
        CouldNotStartFailed = CouldNotStartServer,

        /// <summary>
        /// Same as CouldNotStopServer
        /// </summary>
        CouldNotStopFailed = CouldNotStopServer
    }
}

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
        /// The certificate could not be applied
        /// </summary>
        CertificateError = 24,

        /// <summary>
        /// The certificate has no private key
        /// </summary>
        CertificateMissingKey = 25,

        /// <summary>
        /// More than one certificate matches the thumbprint
        /// </summary>
        MultipleCertificates = 26,

        /// <summary>
        /// The registrar threw an exception it did not handle
        /// </summary>
        UnhandledException = 27,

        /// <summary>
        /// Some services could not be contacted
        /// </summary>
        UnContactedServices = 28,

        /// <summary>
        /// The server refused the credentials
        /// </summary>
        Unauthorized = 29,

        /// <summary>
        /// The security setup of the registrar failed
        /// </summary>
        SecuritySetupError = 30,

        /// <summary>
        /// A registration that runs inside this one threw an exception
        /// </summary>
        UnexpectedExceptionInInnerRegistration = 31,

        /// <summary>
        /// The server answered a request with a status that is not success
        /// </summary>
        RequestStatusNotSuccesful = 32,

        /// <summary>
        /// The operation is not supported
        /// </summary>
        NotSupported = 33,

        /// <summary>
        /// The operation needs administrator rights
        /// </summary>
        NotAdmin = 34,

        /// <summary>
        /// The environment is not known
        /// </summary>
        UnknownEnvironment = 35,

        /// <summary>
        /// The operation ended in an error
        /// </summary>
        Error = 36,

        /// <summary>
        /// The operation is not valid in the current state
        /// </summary>
        InvalidOperation = 37,

        /// <summary>
        /// The configuration is not valid
        /// </summary>
        InvalidConfiguration = 38,

        /// <summary>
        /// The secure connection failed
        /// </summary>
        SecureError = 39,

        /// <summary>
        /// The unsecure connection failed
        /// </summary>
        UnsecureError = 40,

        /// <summary>
        /// The server binary was not found
        /// </summary>
        CouldntFindServerBinary = 41,

        /// <summary>
        /// Overall error
        /// </summary>
        UnspecifiedError = 42,

        /// <summary>
        /// The services are unavailable
        /// </summary>
        ServicesUnavailable = 43,

        /// <summary>
        /// An HTTP request failed
        /// </summary>
        FailedHttpRequest = 44,

        /// <summary>
        /// The registry keys of the server could not be written or removed
        /// </summary>
        ErrorUpdatingRegistryKeys = 45,

        /// <summary>
        /// The server's public key could not be stored with its registered service
        /// </summary>
        ErrorUpdatingPublicKeyInRegisteredServices = 46,

        /// <summary>
        /// The certificate of the API gateway could not be set
        /// </summary>
        SetCertificateForGatewayServiceFailedError = 47,

        /// <summary>
        /// The registration of the API gateway could not be updated
        /// </summary>
        GatewayServiceUpdateRegistrationFailedError = 48,

        /// <summary>
        /// Same as Success
        /// </summary>
        OK = Success,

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

namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Eighteen values, so this takes two digits when encoded. Warning grades as a warning, every
    /// other value except Success as an error.
    /// </summary>
    public enum RegisterClientStatus
    {
        Success,
        InsufficientCredentials,
        InvalidCredentials,
        AuthorizationServerNotFound,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer,
        Warning,
        NotSupported,
        NotAdmin,
        UnknownEnvironment,
        Error,
        RegistrarUnhandledException,
        RegistrarFailedSetup,
        InnerRegistrationUnhandledException,
        RequestStatusNotSuccesful,
        ImpersonationFailed,
        ImpersonationOfExplorerApplicationUserFailed,
        // Other names of the values above.
        OK = Success,
        Ok = Success,
        Forbidden = InsufficientCredentials,
        Unauthorized = InvalidCredentials,
        ManagementServerNotFound = AuthorizationServerNotFound,
        UnexpectedError = UnspecifiedError,
        CouldNotStopRegistrationService = CouldNotStopServer,
        CouldNotStartRegistrationService = CouldNotStartServer
    }

}

namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Twelve values, so this takes two digits when encoded. Every value except Success grades as an
    /// error.
    /// </summary>
    public enum SetServerAddressStatus
    {
        Success,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer,
        InsufficientCredentials,
        ManagementServerNotFound,
        SetServerAddressNotAllowedWhenManagementServerIsLocal,
        RegistrarUnhandledException,
        RegistrarFailedSetup,
        InnerRegistrationUnhandledException,
        FailedToFetchDiagnosticsFromServer,
        RequestStatusNotSuccesful,
        // Other names of the values above.
        OK = Success,
        ForbiddenOrAccessDenied = InsufficientCredentials,
        RegistrationServerNotFound = ManagementServerNotFound,
        NotAllowedWhenManagementServerIsLocal = SetServerAddressNotAllowedWhenManagementServerIsLocal,
        UnexpectedError = UnspecifiedError,
        CouldNotStopService = CouldNotStopServer,
        CouldNotStartService = CouldNotStartServer
    }
}

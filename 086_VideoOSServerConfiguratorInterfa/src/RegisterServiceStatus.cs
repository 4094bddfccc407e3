namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// ServiceRegistrationNotFound is the only value that grades as a warning.
    /// </summary>
    public enum RegisterServiceStatus
    {
        Success,
        ManagementServerNotFound,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer,
        InsufficientCredentials,
        ServiceRegistrationNotFound,
    }
}

namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Seven values, so this takes one digit when encoded. Every value except Success grades as an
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
        SetServerAddressNotAllowedWhenManagementServerIsLocal
    }
}

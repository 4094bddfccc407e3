namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Seven values, so this takes one digit when encoded. Adding a tenth value changes all encoded
    /// numbers.
    /// </summary>
    public enum RegisterClientStatus
    {
        Success,
        InsufficientCredentials,
        InvalidCredentials,
        AuthorizationServerNotFound,
        UnspecifiedError,
        CouldNotStopServer,
        CouldNotStartServer
    }

}

namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Six values. Warning grades as a warning, every other value except Success as an error.
    /// </summary>
    public enum SystemConfigurationStatus
    {
        Success,
        InsufficientCredentials,
        AuthorizationServerNotFound,
        UnspecifiedError,
        Error,
        Warning,
        // Other names of the values above.
        OK = Success,
        Forbidden = InsufficientCredentials,
        ManagementServerNotFound = AuthorizationServerNotFound,
        UnexpectedError = UnspecifiedError
    }

}

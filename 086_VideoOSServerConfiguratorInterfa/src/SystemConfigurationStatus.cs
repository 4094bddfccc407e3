namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Four values. Every value except Success grades as an error.
    /// </summary>
    public enum SystemConfigurationStatus
    {
        Success,
        InsufficientCredentials,
        AuthorizationServerNotFound,
        UnspecifiedError
    }

}

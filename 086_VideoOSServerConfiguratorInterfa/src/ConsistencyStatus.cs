namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Three values, so this takes one digit when encoded.
    /// </summary>
    public enum ConsistencyStatus
    {
        Success,
        ClientEndpointSecuritySchemeDoesNotMatchServerEndpoint,
        ServerCertificateIsNotTrusted
    }
}

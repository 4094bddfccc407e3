/*
 * Outcomes of a client/server consistency check. The three distinct values take one encoded digit,
 * and only Success grades as success.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public enum ConsistencyStatus
    {
        Success,
        ClientEndpointSecuritySchemeDoesNotMatchServerEndpoint,
        ServerCertificateIsNotTrusted,
        // Other names of the values above.
        OK = Success,
        SecuritySchemeDoesNotMatch = ClientEndpointSecuritySchemeDoesNotMatchServerEndpoint,
        /// <summary>
        /// Shares its value with ClientEndpointSecuritySchemeDoesNotMatchServerEndpoint, so the two
        /// cannot be told apart once stored.
        /// </summary>
        ClientServerGroupAndManagementServerStateMismatch = ClientEndpointSecuritySchemeDoesNotMatchServerEndpoint,
        ManagementServerIsSecureButNotAvailableForRemoteComputers = ServerCertificateIsNotTrusted
    }
}

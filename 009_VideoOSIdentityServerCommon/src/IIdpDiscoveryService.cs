using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Checks whether an address hosts an identity provider, over http, https or both.
    /// </summary>
    public interface IIdpDiscoveryService
    {
        Task<IdpInfo> ValidateIdpServer(Uri address, int timeout, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the first IDP found on either http and https and waits for extraTimeoutForHttps milliseconds for https.
        /// </summary>
        /// <param name="address">The URI of the server to be tested. The default known IDP port may replaced with 'defaultPortHttps'</param>
        /// <param name="timeout">Timeout in milliseconds to wait</param>
        /// <param name="cancellationToken">CancellationToken</param>
        /// <param name="extraTimeoutForHttps">Optional extra timeout in milliseconds waiting for the HTTPS IDP to respond.</param>
        /// <param name="defaultPortHttps">The https port to set. Defaults to 443</param>
        /// <returns></returns>
        Task<IdpInfo> ValidateFasterIdpServerOnBothSchemas(Uri address, int timeout, CancellationToken cancellationToken, int extraTimeoutForHttps = 0, int defaultPortHttps = 443);
        /// <summary>
        /// Like the method above, but it also returns the http and https failures; either one can
        /// be null when that scheme did not fail.
        /// </summary>
        Task<(IdpInfo IdpInfo, Exception HttpException, Exception HttpsException)> ValidateFasterIdpServerOnBothSchemasWithErrors(Uri address, int timeout, CancellationToken cancellationToken, int extraTimeoutForHttps = 0, int defaultPortHttps = 443);
    }
}

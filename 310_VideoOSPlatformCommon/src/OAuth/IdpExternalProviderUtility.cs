/*
 * Asks an identity server's discovery endpoint which external login providers it offers and turns
 * the answer into a list of IdpExternalProviderInfo. ExternalProviders builds a DiscoveryClient
 * for the single given address and waits at most Timeout seconds. On an error it logs the error
 * and returns null. Otherwise it copies each provider's display name and login provider id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.Platform.Common.OAuth
{
    /// <summary>
    /// Retrieves external providers associated with requested login provider.
    /// </summary>
    public class IdpExternalProviderUtility
    {
        /// <summary>
        /// Seconds allowed for one discovery request. A new cancellation source is created from it
        /// on every call.
        /// </summary>
        private int Timeout = 5;

        /// <summary>
        /// Retrieves external providers associated with requested login provider.
        /// Example:: In case of google DisplayName will have values like  'Sign in as John', 'Guest Login' and
        /// LoginProviderId can be used for verifying provider based on identifier 'oidc.ProviderIdentifier' eg: 'oidc.any-name' 
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public async Task<List<IdpExternalProviderInfo>> ExternalProviders(string address)
        {
            using var cancellationTokenSource = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(Timeout));

            var idpClient = new DiscoveryClient(new[] { new Uri(address) });
            var response = await idpClient.GetExternalProviderAsync(cancellationTokenSource.Token);

            // Callers must handle null, which marks a failed lookup. An empty list is different:
            // it means the server reported no providers.
            if (!string.IsNullOrEmpty(response.Error))
            {
                EnvironmentManager.Instance.Log(true, GetType().Name,
                    $"{nameof(ExternalProviders)}:: Failed to fetch external providers {response.Error}");
                return null;
            }

            var externalProvider = new List<IdpExternalProviderInfo>();

            foreach (var provider in response.ExternalProviders)
            {
                externalProvider.Add(new IdpExternalProviderInfo() {DisplayName = provider.DisplayName, LoginProviderId = provider.LoginProviderId});
            }

            return externalProvider;
        }
    }
}

/*
 * Wraps a WCF StateServiceClient aimed at the management server's StateServiceOAuth.svc endpoint
 * and attaches a bearer-token behaviour, so the token cache supplies a token for each request. The
 * constructor derives the endpoint address and binding from the given URI. The two query methods
 * pass straight through to the client. Dispose closes the channel, or aborts it when it is faulted
 * or when closing fails.
 */
using System;
using System.ServiceModel;
using VideoOS.Common.Integration.StateServiceRef;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;

namespace VideoOS.Event.Server.Communication.Corporate
{
    /// <summary>
    /// State retriever that use OAuth
    /// </summary>
    internal sealed class OAuthStateRetriever : IStateRetriever, IDisposable
    {
        /// <summary>
        /// One value is used for MaxBufferSize and every reader quota, and it equals the
        /// MaxReceivedMessageSize literal; in buffered mode WCF requires MaxBufferSize to equal
        /// MaxReceivedMessageSize.
        /// </summary>
        private const int MessageBufferSize = 500000000;
        private readonly StateServiceClient _client;

        /// <summary>
        /// Create a new OAuthStateRetriever
        /// </summary>
        /// <param name="managementServerUri">The Management Server Uri</param>
        /// <param name="tokenCache">
        ///   The token cache shall contain a valid token belonging to a token provider
        ///   that issues audience URLs ending in '/ManagementServer/StateServiceOAuth.svc'.
        /// </param>
        public OAuthStateRetriever(Uri managementServerUri, ITokenCache tokenCache)
        {
            if (managementServerUri == null)
            {
                throw new ArgumentNullException(nameof(managementServerUri));
            }

            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }

            // UriBuilder keeps the scheme, host and port of the input and replaces its path, so
            // any path on managementServerUri is discarded.
            var stateRetrieverUrl = new UriBuilder(managementServerUri) { Path = "/ManagementServer/StateServiceOAuth.svc" }.Uri;

            // The scheme test ignores case; any scheme other than https gets a binding with no
            // transport security.
            var httpsTransport = managementServerUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
            var binding = CreateBasicHttpBinding(httpsTransport);
            var endpointAddress = new EndpointAddress(stateRetrieverUrl);

            _client = new StateServiceClient(binding, endpointAddress);

            // Adding the bearer token behavior so the token is added to every request based on the token cache
            _client.Endpoint.EndpointBehaviors.Add(new BearerTokenBehaviour(tokenCache));
        }

        public CurrentState[] GetCurrentServerStates(int[] eventTypes, Guid[] itemGuids)
            => _client.GetCurrentServerStates(eventTypes, itemGuids);

        public CurrentState[] GetCurrentCameraStates(int[] eventTypes, Guid[] itemGuids)
            => _client.GetCurrentCameraStates(eventTypes, itemGuids);

        public void Dispose()
        {
            try
            {
                // A faulted channel cannot be closed gracefully, so it is aborted instead.
                if (_client.State == CommunicationState.Faulted)
                {
                    _client.Abort();
                }
                else
                {
                    _client.Close();
                }
            }
            catch
            {
                // Close can throw, for example on a timeout or a communication error; aborting
                // still tears down the channel and keeps the exception out of Dispose.
                _client.Abort();
            }
        }

        private static BasicHttpBinding CreateBasicHttpBinding(bool isHttps)
        {
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = 500000000,
                MaxBufferSize = MessageBufferSize,
                MaxBufferPoolSize = 500000000,
                ReaderQuotas =
                {
                    MaxArrayLength = MessageBufferSize,
                    MaxBytesPerRead = MessageBufferSize,
                    MaxNameTableCharCount = MessageBufferSize,
                    MaxDepth = MessageBufferSize,
                    MaxStringContentLength = MessageBufferSize
                }
            };
            if (isHttps)
            {
                // Without Transport mode, WCF rejects an https endpoint address for a
                // BasicHttpBinding.
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            return binding;
        }
    }
}

/*
 * Holds one ITokenCache, given at construction, and passes it to each endpoint handed to
 * AddBearerTokenBehavior.
 */
using System;
using System.ServiceModel.Description;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    public class TokenBehaviorProvider : IBearerTokenEndpointBehaviorProvider
    {
        private ITokenCache _tokenCache;
        public TokenBehaviorProvider(ITokenCache tokenCache)
        {
            // Null is rejected here, so AddBearerTokenBehavior never passes on a null cache.
            if (tokenCache == null)
            {
                throw new ArgumentNullException("tokenCache");
            }

            _tokenCache = tokenCache;
        }

        public void AddBearerTokenBehavior(ServiceEndpoint endpoint)
        {
            if (endpoint == null)
            {
                throw new ArgumentNullException("endpoint");
            }

            // Every endpoint receives the same cache instance through this extension method.
            endpoint.AddBearerTokenBehavior(_tokenCache);
        }
    }
}

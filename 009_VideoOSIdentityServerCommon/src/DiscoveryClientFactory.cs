/*
 * Creates DiscoveryClient instances over the given addresses, using the default HTTP client
 * factory and an optional inner message handler.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace VideoOS.IdentityServer.Common
{
    public class DiscoveryClientFactory : IDiscoveryClientFactory
    {
        public IDiscoveryClient Create(IEnumerable<Uri> addresses, HttpMessageHandler innerHandler = null)
        {
            return new DiscoveryClient(addresses, innerHandler);
        }
    }
}

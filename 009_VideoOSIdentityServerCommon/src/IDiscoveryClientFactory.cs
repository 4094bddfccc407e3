using System;
using System.Collections.Generic;
using System.Net.Http;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Creates discovery clients for a list of addresses; innerHandler lets tests supply a fake
    /// HTTP handler.
    /// </summary>
    public interface IDiscoveryClientFactory
    {
        /// <summary>
        /// Create a new discovery client with given  addresses for retrieving <see cref="VideoOS.IdentityServer.Common.Model.Responses.DiscoveryResponse"/>
        /// </summary>
        /// <param name="addresses">Addresses to access for the new discovery client.<see cref="IEnumerable{Uri}"/></param>
        /// <param name="innerHandler"><see cref="WebRequestHandler"/> hook for testing mock <see cref="HttpMessageHandler"/></param>
        /// <returns></returns>
        IDiscoveryClient Create(IEnumerable<Uri> addresses, HttpMessageHandler innerHandler = null);
    }
}

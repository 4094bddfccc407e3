using System;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// An interface denoting the request context to use for configuration api calls coming from a rest controller request
    /// It includes a field of IRestApiRequestParameters for use in helping the API controllers setup calls
    /// </summary>
    interface IRestApiRequestContext : IGeminiRequestContext, IDisposable
    {
        /// <summary>
        /// The context is IDisposable, so each context a request obtains must be disposed of.
        /// </summary>
        IRestApiRequestParameters RestApiRequestParameters { get; }
    }
}

using System;
using System.Net;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Base IDP Discovery response for OpenIdClient 
    /// </summary>
    public abstract class DiscoveryResponseBase
    {
        /// <summary>
        /// Response Status of the Discovery request.
        /// </summary>
        /// <value></value>
        public bool IsError { get; }

        /// <summary>
        /// The HTTP status code of the failed Discovery request.
        /// </summary>
        /// <value></value>
        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// The reason of failure of the IDP check ready request
        /// </summary>
        /// <value></value>
        public string Error { get; }

        /// <summary>
        /// Exception if the IDP Check Ready request failed.
        /// </summary>
        /// <value></value>
        public Exception Exception { get; }

        /// <summary>
        /// Authority Uri for the XPAM Authorisation Server
        /// </summary>
        public Uri AuthorizationServerUri { get; }

        /// <summary>
        /// The error responses.
        /// </summary>
        /// <value>
        /// The error responses.
        /// </value>
        public DiscoveryResponseBase[] ErrorResponses { get; }

        // Constructor when with the status code and reason
        public DiscoveryResponseBase(HttpStatusCode statusCode, string reason)
        {
            // Error responses keep IsError true and leave AuthorizationServerUri null.
            IsError = true;
            StatusCode = statusCode;
            Error = reason;
        }

        // Constructor with error exception and the reason
        public DiscoveryResponseBase(Exception exception, string reason)
        {
            // StatusCode stays at its default of zero here, so callers should check Exception
            // rather than the status code to find out why it failed.
            IsError = true;
            Exception = exception;
            Error = reason;
        }

        // Constructor to catch the Uri and the content in case of a successful response
        public DiscoveryResponseBase(Uri identityProviderUri, string httpContent)
        {
            // The content is not kept by the base; derived classes parse it themselves in their
            // own constructors.
            IsError = false;
            AuthorizationServerUri = identityProviderUri;
        }

        // Constructor with the reason and the collected error responses
        public DiscoveryResponseBase(string reason, DiscoveryResponseBase[] errorResponses)
        {
            // This aggregate form holds several failed attempts under one reason; StatusCode and
            // Exception stay unset.
            IsError = true;
            Error = reason;
            ErrorResponses = errorResponses;
        }
    }
}

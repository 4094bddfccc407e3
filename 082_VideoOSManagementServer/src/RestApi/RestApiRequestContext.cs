/*
 * Builds the per-request user context for REST API calls. The HTTP constructor parses query
 * options, applies access-token authentication and records remote and local endpoint data. Only
 * then does it initialize RestApiCache, so the cache receives a fully filled context.
 */
using System;
using System.Net.Http;
using System.Web;

namespace VideoOS.Management.Server.RestApi
{
    class RestApiRequestContext : GeminiRequestContext, IRestApiRequestContext
    {
        public IRestApiRequestParameters RestApiRequestParameters { get; }

        public RestApiRequestContext(GeminiApplicationHost applicationHost, HttpRequestMessage httpRequest) : base(applicationHost, RequestContextType.UserContext)
        {
            RestApiRequestParameters = new RestApiRequestParameters(httpRequest);
            SetAuthenticationPropertiesUsingAccessToken(httpRequest);
            FillRemote(httpRequest);

            RestApiCache.Initialize(this);
        }

        /// <summary>
        /// Parses query options from a bare URI only; no authentication, endpoint data or cache
        /// setup happens here.
        /// </summary>
        internal RestApiRequestContext(GeminiApplicationHost applicationHost, Uri uri) : base(applicationHost, RequestContextType.UserContext)
        {
            RestApiRequestParameters = new RestApiRequestParameters(uri);
        }


        private void FillRemote(HttpRequestMessage httpRequest)
        {
            // MS_HttpContext is present when the request runs under ASP.NET hosting, and its
            // server variables supply the endpoint strings.
            if (httpRequest.Properties.ContainsKey("MS_HttpContext"))
            {
                var request = ((HttpContextWrapper)httpRequest.Properties["MS_HttpContext"]).Request;
                RemotePort = request.ServerVariables["REMOTE_PORT"];
                RemoteIPAddress = request.ServerVariables["REMOTE_ADDR"];
                LocalIPAddress = request.ServerVariables["LOCAL_ADDR"];
            }
            else
            {
                // Must be internal request, fill with dummy data...
                RemotePort = "0";
                RemoteIPAddress = "1.1.1.1";
                LocalIPAddress = "0.0.0.0";
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// Cross-origin checks of the HTTP listener.
    /// </summary>
    public static class HttpListenerBaseWrapper
    {
        /// <summary>
        /// The Access-Control-Allow-Origin value for a request: its Origin header when that is one of the
        /// allowed origins (compared ignoring case), else an empty string.
        /// </summary>
        /// <param name="origin">The request's Origin header; null when it has none.</param>
        public static string GetAccessControlAllowOriginValue(HttpListenerContext httpContext, IEnumerable<string> allowedOrigins, out string origin)
        {
            origin = httpContext.Request.Headers[HttpHeadersValues.Origin];
            var requestOrigin = origin;
            return !string.IsNullOrWhiteSpace(requestOrigin) && allowedOrigins.Any(o => string.Equals(o, requestOrigin, StringComparison.OrdinalIgnoreCase))
                ? requestOrigin
                : string.Empty;
        }
    }
}

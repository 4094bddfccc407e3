using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// The path and redirect rules that the HTTP server and its handlers share.
    /// </summary>
    public static class HttpServerHelper
    {
        /// <summary>
        /// The part of a request's local path after the path the server listens on, without its
        /// leading slash; the whole path, without its leading slash, when it does not start there.
        /// </summary>
        public static string ExtractRelativePath(string localPath, string listenPath)
        {
            var path = localPath ?? "";
            var prefix = "/" + (listenPath ?? "").Trim('/');
            if (prefix.Length > 1 && path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) &&
                (path.Length == prefix.Length || path[prefix.Length] == '/'))
            {
                path = path.Substring(prefix.Length);
            }
            return path.TrimStart('/');
        }

        /// <summary>
        /// The folder and file names of a relative path.
        /// </summary>
        public static IList<string> SplitRelativePath(string relativePath)
        {
            return (relativePath ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Sends the client on to the address (301).
        /// </summary>
        public static HttpStatuses RedirectToAddress(HttpListenerContext httpContext, string address)
        {
            httpContext.Response.AddHeaderExt("Location", address);
            return HttpStatuses.MovedPermanently;
        }
    }
}

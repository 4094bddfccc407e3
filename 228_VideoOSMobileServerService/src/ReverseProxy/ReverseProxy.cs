using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.ReverseProxy.Authorization;

namespace VideoOS.Mobile.ReverseProxy
{
    /// <summary>
    /// Forwards the requests the mobile server receives under its path base to the service that discovery finds,
    /// and hands the service's answer back to the client.
    /// </summary>
    public class ReverseProxy : IDisposable
    {
        // Headers that belong to one connection, or that the HTTP client and listener set themselves (the listener's
        // response refuses WWW-Authenticate).
        private static readonly HashSet<string> NotForwardedHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Host", "Connection", "Keep-Alive", "Transfer-Encoding", "Upgrade", "Proxy-Connection", "TE", "Trailer", "Content-Length",
            "WWW-Authenticate"
        };

        private readonly IServiceDiscovery _serviceDiscovery;
        private readonly IPathMapper _pathMapper;
        private readonly string _pathBase;
        private readonly HttpClient _httpClient;
        private readonly Dictionary<string, Action<HttpListenerContext, IEnumerable<string>>> _headerHandlers =
            new Dictionary<string, Action<HttpListenerContext, IEnumerable<string>>>(StringComparer.OrdinalIgnoreCase);

        /// <param name="serviceDiscovery">Where the service is found.</param>
        /// <param name="pathMapper">The service's path for the client's path.</param>
        /// <param name="pathBase">The path under which the proxy answers, e.g. "/idp".</param>
        /// <param name="timeout">How long a forwarded request may take.</param>
        public ReverseProxy(IServiceDiscovery serviceDiscovery, IPathMapper pathMapper, string pathBase, TimeSpan timeout)
        {
            _serviceDiscovery = serviceDiscovery;
            _pathMapper = pathMapper;
            _pathBase = pathBase;
            _httpClient = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false }) { Timeout = timeout };
        }

        /// <summary>
        /// The authorizations of requests that need one; the first that accepts the request authorizes it.
        /// </summary>
        public List<IAuthorization> Authorization { get; } = new List<IAuthorization>();

        /// <summary>
        /// The service's values of the named response header go to the handler instead of being copied to the client.
        /// </summary>
        public void AddHeaderHandler(string header, Action<HttpListenerContext, IEnumerable<string>> handler)
        {
            _headerHandlers[header] = handler;
        }

        public HttpStatuses HandleRequest(HttpListenerContext context)
        {
            return HandleRequest(context, false);
        }

        /// <summary>
        /// Forwards the request and writes the service's answer. A path outside the path base is not found, an
        /// unknown service is unavailable, and a request that needs authorization that none gives is unauthorized.
        /// </summary>
        public HttpStatuses HandleRequest(HttpListenerContext context, bool requiresAuthorization)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            if (!path.StartsWith(_pathBase, StringComparison.OrdinalIgnoreCase))
                return HttpStatuses.NotFound;

            var serviceUri = _serviceDiscovery.GetServiceUri();
            if (serviceUri == null)
                return (HttpStatuses)HttpStatusCode.ServiceUnavailable;

            var forwarded = new HttpRequestMessage(new HttpMethod(request.HttpMethod), new Uri(serviceUri, _pathMapper.Map(path) + request.Url.Query));
            if (request.HasEntityBody)
            {
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                forwarded.Content = new ByteArrayContent(body.ToArray());
            }
            foreach (var name in request.Headers.AllKeys.Where(n => !NotForwardedHeaders.Contains(n)))
            {
                var values = request.Headers.GetValues(name);
                if (!forwarded.Headers.TryAddWithoutValidation(name, values))
                    forwarded.Content?.Headers.TryAddWithoutValidation(name, values);
            }

            if (requiresAuthorization && !Authorization.Any(authorization => authorization.Authorize(request, forwarded)))
                return (HttpStatuses)HttpStatusCode.Unauthorized;

            using (var answer = _httpClient.SendAsync(forwarded).GetAwaiter().GetResult())
            {
                var response = context.Response;
                var headers = answer.Headers.Concat(answer.Content.Headers);
                foreach (var header in headers.Where(h => !NotForwardedHeaders.Contains(h.Key)))
                {
                    if (_headerHandlers.TryGetValue(header.Key, out var handler))
                        handler(context, header.Value);
                    else
                        response.Headers.Add(header.Key, string.Join(",", header.Value));
                }
                var content = answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                response.StatusCode = (int)answer.StatusCode;
                response.ContentLength64 = content.Length;
                response.OutputStream.Write(content, 0, content.Length);
                return (HttpStatuses)answer.StatusCode;
            }
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}

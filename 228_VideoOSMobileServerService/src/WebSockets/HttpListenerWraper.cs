/*
 * Accepts HTTP requests from an asynchronous listener and routes each one. Bodies whose declared
 * length is over the configured maximum get status 413. A WebSocket upgrade is checked against the
 * allowed origins and then becomes a WebSocketListener registered with the manager. Partial range
 * requests go to OnHttpRangeRequest when it is set. Everything else is wrapped in a
 * CommunicationContextHttp. Handlers are read at the moment a request arrives, so they can be
 * assigned after construction, and a null handler is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Net.WebSockets;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Net;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.TCP;
using Microsoft.Extensions.Logging;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// The HttpListener for Windows8.1
    /// </summary>
    public class HttpListenerWraper : IHttpListenerWrapper, IControl
    {
        private readonly VideoOS.Mobile.Portable.Net.IHttpListener _listener;
        /// <summary>
        /// Default Ctor
        /// </summary>
        /// <param name="prefixes"/>
        /// <param name="tcpKeepAlive">Check availability of the HTTP client at regular intervals.</param>
        public HttpListenerWraper(IEnumerable<string> prefixes, bool tcpKeepAlive = false)
        {
            // The listener is subscribed for all HTTP methods here, so every request reaches
            // OnNewHttpClientReceived once Start has been called.
            _listener = new HttpListenerAsyncFactory().CreateListener(prefixes);
            _listener.SubsribeForAllMethods(OnNewHttpClientReceived);
            _listener.TcpKeepAlive = tcpKeepAlive;
        }

        /// <summary>
        /// Builds the allowed list from the configured AllowOrigins plus two entries: the request
        /// URL's scheme-and-server, and the scheme joined to the sanitized Host header. The origin
        /// passes when the helper returns a non-blank value, or when its out value is blank.
        /// </summary>
        private bool CheckWebSocketRequestOrigin(HttpListenerContext httpContext)
        {
            var authority = httpContext.Request.Url.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped);
            var scheme = httpContext.Request.Url.GetComponents(UriComponents.Scheme, UriFormat.UriEscaped);
            var hostHeader = httpContext.Request.Headers["Host"];
            // A request without a Host header is rejected outright.
            if (hostHeader == null) return false;

            // sanitize host first, httpContext.Request.Url.Host cannot be sanitized as authority would be invalid
            var hostWithScheme = scheme + Uri.SchemeDelimiter + hostHeader;
            var sanitizedHostWithScheme = CharactersSanitizer.SanitizeUri(hostWithScheme, UriKind.Absolute);

            var allowedOrigins = new List<string>(InternalConfig.Instance.ServerSettingsExt.HttpHeaders.AllowOrigins) { authority, sanitizedHostWithScheme };

            string allowedOrigin;
            var result = HttpListenerBaseWrapper.GetAccessControlAllowOriginValue(httpContext, allowedOrigins, out allowedOrigin);
            return !string.IsNullOrWhiteSpace(result) || string.IsNullOrWhiteSpace(allowedOrigin);
        }

        void OnNewHttpClientReceived(HttpListenerContext httpContext)
        {
            // The size check runs before any routing, so an oversized WebSocket or range request
            // is refused too.
            var result = ProcessRequestContentSizeCheck(httpContext);
            if (result == HttpStatuses.RequestEntityTooLarge)
            {
                httpContext.Response.StatusCode = (int)result;
                httpContext.Response.Close();
                return;
            }

            if (OSCapabilities.IsWebSocketsSupported && httpContext.Request.IsWebSocketRequest)
            {
                if (CheckWebSocketRequestOrigin(httpContext))
                {
                    // Order matters here. The socket is registered, then OnHttpClient gets a
                    // context with an empty message, and the message callback is attached before
                    // Start. This means no incoming message arrives without a handler.
                    var listenerControl = new WebSocketListener(httpContext);

                    WebSocketManager.Instance.RegisterWebSockets(listenerControl);

                    // Only OnHttpClient is raised for this initial context. Each later frame comes
                    // through OnNewWebSocketMessage.
                    InvokeOnNewHttpClient(new CommunicationContextWS(listenerControl, httpContext, listenerControl.WebSocket,
                        WebSocketMessageType.Text, null, 0));

                    listenerControl.OnNewWebSocketMessage = InvokeOnNewHttpClientMessage;

                    listenerControl.Start();
                }
                else
                {
                    // Failed origin checks get 400 and the connection is closed without an
                    // upgrade.
                    httpContext.Response.StatusCode = 400;
                    httpContext.Response.Close();
                }

                return;
            }

            RangeHeaderValue rangeHeader = null;
            if (httpContext.Request.Headers.AllKeys.Contains("Range"))
            {
                // RangeHeaderValue.Parse throws FormatException on a malformed header value.
                rangeHeader = RangeHeaderValue.Parse(httpContext.Request.Headers["Range"]);
            }

            // "bytes=0-" counts as the whole data and takes the normal path, while "bytes=100-199"
            // goes to the range handler.
            if (OnHttpRangeRequest != null && rangeHeader != null && !rangeHeader.IsWholeDataRange())
            {
                OnHttpRangeRequest(httpContext);
                return;
            }

            // Plain HTTP requests get one context, which is passed first to OnHttpClient and then
            // to OnHttpClientMessage.
            var listenerContext = new CommunicationContextHttp(httpContext);
            InvokeOnNewHttpClient(listenerContext);
            InvokeOnNewHttpClientMessage(listenerContext);
        }

        private HttpStatuses ProcessRequestContentSizeCheck(HttpListenerContext httpContext)
        {
            // HttpListenerRequest reports -1 when no length is declared, so such bodies pass this
            // check.
            if (httpContext.Request.ContentLength64 > InternalConfig.Instance.ServerSettingsExt.HttpSettings.MaximumContentRequestSize)
            {
                Log.Instance.LogError("HttpListenerWraper.ProcessRequestContentSizeCheck, RequestEntityTooLarge");
                return HttpStatuses.RequestEntityTooLarge;
            }

            return HttpStatuses.OK;
        }

        /// <summary>
        /// Starts the Http asynchronous listening.
        /// </summary>
        public void Start()
        {
            _listener.Start();
        }

        /// <summary>
        /// Stops the Http asynchronous listening.
        /// </summary>
        public void Stop()
        {
            _listener.Stop();
        }

        /// <summary>
        /// Closes the Http listener.
        /// </summary>
        public void Close()
        {
            _listener.Close();
        }

        /// <summary>
        /// <see cref="IHttpListenerWrapper.OnHttpClientMessage"/>
        /// </summary>
        public OnHttpClientWraper OnHttpClientMessage { get; set; }

        /// <summary>
        /// <see cref="IHttpListenerWrapper.OnHttpClient"/>
        /// </summary>
        public OnHttpClientWraper OnHttpClient { get; set; }

        /// <summary>
        /// When this is null, range requests are handled like any other HTTP request.
        /// </summary>
        public Action<HttpListenerContext> OnHttpRangeRequest { get; set; }

        private void InvokeOnNewHttpClient(IListenerContext listenerContext)
        {
            // Copying the delegate first means a concurrent reassignment between the null check
            // and the call cannot cause a null invocation.
            var handler = OnHttpClient;
            handler?.Invoke(listenerContext);
        }

        private void InvokeOnNewHttpClientMessage(IListenerContext listenerContext)
        {
            var handler = OnHttpClientMessage;
            handler?.Invoke(listenerContext);
        }
    }
}

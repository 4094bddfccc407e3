using System;
using System.Net;
using System.Text;
using VideoOS.Mobile.Http.FileSystem;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Net;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Http
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Http server
    /// </summary>
    public class HttpServer : IDisposable, IControl
    {
        private readonly HttpHandler _httpHandler = new HttpHandler();
        private readonly IHttpListener _listener;
        private readonly string _listenPath;
        /// <summary>
        /// Root file system folder
        /// </summary>
        public IFolder Root { get; set; }
        private bool _disposed;
        private readonly Type _type;
        private readonly string _prefix;
        private readonly bool _closeConnectionOnResponse;
        /// <summary>
        /// Http server constructor
        /// </summary>
        /// <param name="ipAddress">Ip address to use</param>
        /// <param name="port">port to use</param>
        /// <param name="path">Path after ip address:port</param>
        /// <param name="type">Type of prefix (Http/Https)</param>
        /// <param name="factory">Http listener factory</param>
        /// <param name="closeConnectionOnResponse">Do we need to close connection after each request
        /// Ref. https://en.wikipedia.org/wiki/Connection:_keep-alive</param>
        public HttpServer(string ipAddress, int port, string path, Type type, IHttpListenerFactory factory, bool closeConnectionOnResponse = true)
        {
            _listenPath = path;
            _type = type;
            _closeConnectionOnResponse = closeConnectionOnResponse;
            StringBuilder stringBuilder = new StringBuilder().Append(type.GetDescription()).Append("://");
            _prefix = stringBuilder.ToString();
            stringBuilder.Append(ipAddress).Append(":").Append(port).Append("/");
            if (!string.IsNullOrWhiteSpace(path))
                stringBuilder.Append(path).Append("/");
            _listener = factory.CreateListener(new string[] { stringBuilder.ToString() });
            // Requests of every HTTP method are routed to OnHttpClient.
            _listener.SubsribeForAllMethods(OnHttpClient);
        }

        /// <summary>
        /// Http server types description
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Http type
            /// </summary>
            [Description("http")]
            Http,

            /// <summary>
            /// Https type
            /// </summary>
            [Description("https")]
            HttpSecure
        };

        private void OnHttpClient(HttpListenerContext httpContext)
        {
            HttpListenerRequest request = httpContext.Request;
            HttpListenerResponse response = httpContext.Response;

            HttpStatuses answerStatus = HttpStatuses.OK;
            try
            {
                // A status other than OK means a redirect was prepared, so both the page handlers
                // and the file folder are skipped and the redirect is what gets sent.
                answerStatus = CorrectInputAddress(httpContext);
                string relativePath = HttpServerHelper.ExtractRelativePath(request.Url.LocalPath, _listenPath);
                if (HttpStatuses.OK == answerStatus)
                    answerStatus = ProcessHandlerRequest(relativePath, httpContext);
                // Only NotFound from the handlers falls through to the file folder; any other
                // handler status is final.
                if (HttpStatuses.NotFound == answerStatus)
                    answerStatus = HttpFileHandler.ProcessFileRequest(relativePath, httpContext, Root);
            }
            catch (Exception e)
            {
                // Any exception during handling becomes 500, and only its message is logged.
                answerStatus = HttpStatuses.InternalServerError;
                Log.Error("HttpServer.OnHttpClient", e.Message);
            }

            // The status is written only after all handling, so handlers and file lookups report
            // it through their return value rather than setting it themselves. A handler that has
            // written its body has sent the headers with it, and Mono's listener then refuses a
            // status change: the answer stands as sent.
            try
            {
                response.StatusCode = (int)answerStatus;
                response.StatusDescription = answerStatus.GetDescription();
            }
            catch (InvalidOperationException)
            {
            }
            // When this is false the response is left open after the status is set.
            if (_closeConnectionOnResponse)
                response.Close();
        }

        private HttpStatuses ProcessHandlerRequest(string relativePath, HttpListenerContext httpContext)
        {
            return _httpHandler.Process(relativePath, httpContext);
        }

        private HttpStatuses CorrectInputAddress(HttpListenerContext httpContext)
        {
            HttpListenerRequest request = httpContext.Request;
            // A raw URL that differs from its normalized form, such as "/a/./b" versus "/a/b",
            // gets redirected to the normalized form. Differences in letter case alone do not
            // trigger a redirect.
            if (!string.Equals(request.RawUrl, request.Url.PathAndQuery, StringComparison.InvariantCultureIgnoreCase))
            {
                return RedirectToAddress(httpContext, request.Url.PathAndQuery);
            }
            return HttpStatuses.OK;
        }

        private HttpStatuses RedirectToAddress(HttpListenerContext httpContext, string address)
        {
            HttpHeadersExt.AddHeaderExt(httpContext.Response, "Location", address);
            return HttpStatuses.MovedPermanently;
        }

        /// <summary>
        /// Add handler for path relative to root
        /// </summary>
        /// <param name="relativePath">path relative to root, ex. Test/test2/MyPage.html</param>
        /// <param name="handler">Handler</param>
        public void AddHandler(string relativePath, HttpHandler.Handler handler)
        {
            _httpHandler.AddHandler(relativePath, handler);
        }

        /// <summary>
        /// Remove handler for path relative to root
        /// </summary>
        /// <param name="relativePath">path relative to root, ex. Test/test2/MyPage.html</param>
        public void RemoveHandler(string relativePath)
        {
            _httpHandler.RemoveHandler(relativePath);
        }

        /// <summary>
        /// Start http server
        /// </summary>
        public void Start()
        {
            _listener.Start();
        }

        /// <summary>
        /// Stops listening for connections.
        /// </summary>
        public void Stop()
        {
            _listener.Stop();
        }

        /// <summary>
        /// Exceptions from Stop are swallowed here so that disposal still goes on to dispose Root.
        /// </summary>
        private void QuiteStop()
        {
            try
            {
                Stop();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~HttpServer()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose code
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls no-ops, so Dispose followed by the finalizer does not
            // release Root twice.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    QuiteStop();
                    if (Root != null)
                        Root.Dispose();
                    Root = null;
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
    }
}

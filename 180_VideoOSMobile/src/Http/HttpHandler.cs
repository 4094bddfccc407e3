using System;
using System.Collections.Generic;
using System.Net;

using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// Main class for handling requests received by the HttpServer.
    /// Handlers for specific paths may be registered, which will then take care of the request processing:
    /// AddHandler(String relativePath, Handler handler)
    /// If no handler is set for a request path, a 404 will be produced.
    /// </summary>
    public class HttpHandler 
    {
        /// <summary>
        /// Method signature for handler methods for relative paths.
        /// </summary>
        /// <param name="httpContext">The HttpListenerContext</param>
        /// <returns>HttpStatuses status code</returns>
        public delegate HttpStatuses Handler(HttpListenerContext httpContext);

        private Dictionary<String, Handler> _handlers = new Dictionary<string, Handler>();
        private object _handlersLocker = new object();

        public HttpHandler()
        {
        }

        public void AddHandler(String relativePath, Handler handler)
        {
            // Paths are lower-cased on both registration and lookup, so matching ignores case.
            // Adding the same path twice throws.
            relativePath = relativePath.ToLower();

            lock (_handlersLocker)
            {
                _handlers.Add(relativePath, handler);
            }

        }

        public void RemoveHandler(String relativePath)
        {
            relativePath = relativePath.ToLower();

            lock (_handlersLocker)
            {
                if (_handlers.ContainsKey(relativePath))
                {
                    _handlers.Remove(relativePath);
                }
            }

        }

        public HttpStatuses Process(String relativePath, HttpListenerContext httpContext)
        {
            HttpStatuses status = HttpStatuses.OK;

            relativePath = relativePath.ToLower();
            try
            {
                Handler handler = null;
                lock (_handlersLocker)
                {
                    // The first registered prefix that matches wins, and Dictionary order is not
                    // guaranteed, so overlapping prefixes such as "/a" and "/ab" are ambiguous.
                    foreach (var item in _handlers)
                    {
                        if (relativePath.StartsWith(item.Key))
                        {
                            handler = item.Value;
                            break;
                        }
                    }
                }

                if (handler != null)
                {
                    status = handler(httpContext);
                }
                else
                {
                    status = HttpStatuses.NotFound;
                }
            }
            catch (Exception)
            {
                // A handler that throws is reported as 500 and is not rethrown to the server loop.
                status = HttpStatuses.InternalServerError;
            }
            return status;
        }
    }
}

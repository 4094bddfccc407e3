/*
 * Wraps HttpListener so that accepted requests are dispatched by HTTP method. Only one
 * BeginGetContext is ever outstanding: each completion re-arms the listener before dispatching the
 * request. A method with an entry in SubscribedMethods goes to that callback, and every other
 * request goes to OnNewHttpClient. HttpListenerAsyncFactory creates one listener per set of
 * prefixes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.TCP
{
    /// <summary>
    /// An HTTP listener on the given prefixes that hands each request to the callback subscribed for
    /// its method, else to OnNewHttpClient.
    /// </summary>
    public class HttpListenerExt : IHttpListener
    {
        private readonly HttpListener _listener = new HttpListener();

        public HttpListenerExt(IEnumerable<string> prefixes)
        {
            foreach (var prefix in prefixes)
            {
                _listener.Prefixes.Add(prefix);
            }
        }

        public OnHttpClient OnNewHttpClient { get; set; }

        public Dictionary<HttpMethods, OnHttpClient> SubscribedMethods { get; set; } = new Dictionary<HttpMethods, OnHttpClient>();

        /// <summary>
        /// Sets only the fallback callback; entries in SubscribedMethods still take precedence for
        /// their methods.
        /// </summary>
        public void SubsribeForAllMethods(OnHttpClient callback)
        {
            OnNewHttpClient = callback;
        }

        public bool TcpKeepAlive { get; set; }

        public void Start()
        {
            _listener.Start();
            // This starts the accept loop; OnContext re-arms it after every request.
            _listener.BeginGetContext(OnContext, null);
        }

        public void Stop()
        {
            _listener.Stop();
        }

        public void Close()
        {
            _listener.Close();
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                // Once the listener has been stopped or closed, ending the pending accept throws
                // one of these exceptions, and the loop ends there without re-arming.
                context = _listener.EndGetContext(result);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is HttpListenerException || ex is InvalidOperationException)
            {
                // The listener was stopped.
                return;
            }
            // The listener is re-armed before the callback runs, so a slow handler does not hold
            // up the next request.
            _listener.BeginGetContext(OnContext, null);
            HttpMethods method;
            OnHttpClient callback;
            // A method name that does not parse into HttpMethods, or has no subscribed callback,
            // falls back to OnNewHttpClient. If that is also null, no callback is invoked.
            if (!Enum.TryParse(context.Request.HttpMethod, out method) || !SubscribedMethods.TryGetValue(method, out callback))
            {
                callback = OnNewHttpClient;
            }
            callback?.Invoke(context);
        }
    }

    /// <summary>
    /// Creates the listeners of the mobile server's HTTP channels.
    /// </summary>
    public class HttpListenerAsyncFactory : IHttpListenerFactory
    {
        public IHttpListener CreateListener(IEnumerable<string> prefixes)
        {
            return new HttpListenerExt(prefixes);
        }
    }
}

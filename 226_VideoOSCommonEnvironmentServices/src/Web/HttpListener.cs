/*
 * Wraps System.Net.HttpListener behind IHttpListener. Prefixes are added through a cached wrapper
 * over the native prefix collection, and Start and Stop forward to the native listener. Each
 * awaited GetContextAsync gives one incoming request, wrapped as an IHttpListenerContext.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public class HttpListener : IHttpListener
    {
        private System.Net.HttpListener _inner;
        private IHttpListenerPrefixCollection _prefixes;

        public HttpListener()
        {
            _inner = new System.Net.HttpListener();
        }

        /// <summary>
        /// The wrapper is built on first access and then reused. Every Add goes to the native
        /// listener's own collection.
        /// </summary>
        public IHttpListenerPrefixCollection Prefixes => _prefixes ?? 
            (_prefixes = new HttpListenerPrefixCollection(_inner.Prefixes));

        public void Dispose()
        {
            ((IDisposable)_inner).Dispose();
            GC.SuppressFinalize(this);
        }

        public async Task<IHttpListenerContext> GetContextAsync()
        {
            // The await does not resume on the caller's synchronization context. Exceptions from
            // the native call reach the caller unwrapped.
            return new HttpListenerContext(
                await _inner.GetContextAsync().ConfigureAwait(continueOnCapturedContext: false));
        }

        public void Start()
        {
            _inner.Start();
        }

        public void Stop()
        {
            _inner.Stop();
        }
    }
}

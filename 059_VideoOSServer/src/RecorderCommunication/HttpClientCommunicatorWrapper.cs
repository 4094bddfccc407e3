/*
 * Implements ICommunicator by passing every synchronous and asynchronous send, receive and patch
 * call unchanged to one HttpClientCommunicator. It returns that communicator's results and passes
 * its exceptions on. The wrapper owns the communicator: disposing the wrapper disposes it, so the
 * communicator should not be used or disposed elsewhere afterwards.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// The communicator that a Web API recorder entry keeps: it hands every call to the HTTP
    /// communicator that it owns, and disposes of it with itself.
    /// </summary>
    internal sealed class HttpClientCommunicatorWrapper : ICommunicator
    {
        /// <summary>
        /// Set once in the constructor and never null, so no member has to check it.
        /// </summary>
        private readonly HttpClientCommunicator _communicator;

        public HttpClientCommunicatorWrapper(HttpClientCommunicator communicator)
        {
            _communicator = communicator ?? throw new ArgumentNullException(nameof(communicator));
        }

        /// <summary>
        /// The members below add nothing of their own. Endpoints, bodies, cancellation tokens and
        /// results pass through as they are.
        /// </summary>
        public Task<TRet> SendAsync<TObj, TRet>(string endpoint, TObj obj) => _communicator.SendAsync<TObj, TRet>(endpoint, obj);

        public Task<HttpResponseMessage> SendAsync<TObj>(string endpoint, TObj obj) => _communicator.SendAsync(endpoint, obj);

        public Task<TRet> SendAsync<TRet>(string endpoint) => _communicator.SendAsync<TRet>(endpoint);

        public Task<HttpResponseMessage> SendAsync(string endpoint) => _communicator.SendAsync(endpoint);

        public Task<HttpResponseMessage> SendRawAsync(string endpoint, HttpContent message) => _communicator.SendRawAsync(endpoint, message);

        public Task<TObj> ReceiveAsync<TObj>(string endpoint) => _communicator.ReceiveAsync<TObj>(endpoint);

        public Task<HttpResponseMessage> PatchAsync<TObj>(string endpoint, TObj obj) => _communicator.PatchAsync(endpoint, obj);

        public Task<HttpResponseMessage> PatchAsync(string endpoint) => _communicator.PatchAsync(endpoint);

        public TRet Send<TObj, TRet>(string endpoint, TObj obj, CancellationToken cancellationToken = default(CancellationToken)) => _communicator.Send<TObj, TRet>(endpoint, obj, cancellationToken);

        public HttpResponseMessage Send<TObj>(string endpoint, TObj obj, CancellationToken cancellationToken = default(CancellationToken)) => _communicator.Send(endpoint, obj, cancellationToken);

        public TRet Send<TRet>(string endpoint, CancellationToken cancellationToken = default(CancellationToken)) => _communicator.Send<TRet>(endpoint, cancellationToken);

        public HttpResponseMessage Send(string endpoint, CancellationToken cancellationToken = default(CancellationToken)) => _communicator.Send(endpoint, cancellationToken);

        public TObj Receive<TObj>(string endpoint) => _communicator.Receive<TObj>(endpoint);

        public HttpResponseMessage Patch<TObj>(string endpoint, TObj obj) => _communicator.Patch(endpoint, obj);

        public HttpResponseMessage Patch(string endpoint) => _communicator.Patch(endpoint);

        public void Dispose()
        {
            // Disposing the wrapper ends the owned communicator, so any later call through the
            // wrapper goes to a disposed object.
            _communicator.Dispose();
        }
    }
}

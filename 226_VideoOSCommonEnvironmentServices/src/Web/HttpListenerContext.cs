/*
 * Wraps one native listener context. Request and Response are wrapped on first access and reused
 * after that, and AcceptWebSocketAsync upgrades the connection and wraps the resulting WebSocket
 * context.
 */
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public class HttpListenerContext : IHttpListenerContext
    {
        /// <summary>
        /// Despite its name, this field holds the whole native context, both request and response.
        /// </summary>
        private System.Net.HttpListenerContext _responseMessage;
        private IHttpListenerRequest _request;
        private IHttpListenerResponse _response;

        public HttpListenerContext(System.Net.HttpListenerContext responseMessage)
        {
            _responseMessage = responseMessage;
        }

        public IHttpListenerRequest Request => _request ?? 
            (_request = new HttpListenerRequest(_responseMessage.Request));

        public IHttpListenerResponse Response => _response ?? 
            (_response = new HttpListenerResponse(_responseMessage.Response));

        public async Task<IHttpListenerWebSocketContext> AcceptWebSocketAsync(
            string subProtocol)
        {
            // The native handshake is awaited without resuming on the caller's context. If it
            // fails, the exception reaches the caller unchanged and no wrapper is made.
            return new HttpListenerWebSocketContext(
                await _responseMessage.AcceptWebSocketAsync(subProtocol)
                    .ConfigureAwait(continueOnCapturedContext: false));
        }
    }
}

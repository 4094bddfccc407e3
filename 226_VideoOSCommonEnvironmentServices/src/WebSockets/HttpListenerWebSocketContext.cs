/*
 * Wraps a server-side WebSocket context that a listener accepted. Its socket is exposed through a
 * WebSocket wrapper that is built on first access and reused after that.
 */
using System.Net.WebSockets;

namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    public class HttpListenerWebSocketContext : IHttpListenerWebSocketContext
    {
        private readonly System.Net.WebSockets.HttpListenerWebSocketContext _context;
        private IWebSocket _webSocket;

        public HttpListenerWebSocketContext(
            System.Net.WebSockets.HttpListenerWebSocketContext context)
        {
            _context = context;
        }

        public IWebSocket WebSocket => 
            _webSocket ?? (_webSocket = new WebSocket(_context.WebSocket));
    }
}

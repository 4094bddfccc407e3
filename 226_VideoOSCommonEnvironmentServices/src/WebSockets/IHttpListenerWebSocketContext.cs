/*
 * A server-side WebSocket context that exposes the accepted socket.
 */
namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    public interface IHttpListenerWebSocketContext
    {
        IWebSocket WebSocket { get; }
    }
}

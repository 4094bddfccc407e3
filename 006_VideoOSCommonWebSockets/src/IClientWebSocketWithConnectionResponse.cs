/*
 * Adds to the client web socket contract a WebSocketException and the HTTP response message of its
 * connection.
 */
using System.Net.WebSockets;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public interface IClientWebSocketWithConnectionResponse : IClientWebSocket
    {
        WebSocketException Exception { get; }
        IHttpResponseMessage ConnectionResponse { get; }
    }
}

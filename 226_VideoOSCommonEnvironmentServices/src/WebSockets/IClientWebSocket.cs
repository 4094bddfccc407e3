/*
 * A client socket that adds connecting to a URI, handshake options, the chosen subprotocol, and
 * the close status and description once the socket closes.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    public interface IClientWebSocket : IWebSocket
    {
        IClientWebSocketOptions Options { get; }
        WebSocketCloseStatus? CloseStatus { get; }
        string CloseStatusDescription { get; }
        string SubProtocol { get; }
        Task ConnectAsync(Uri uri, CancellationToken cancellationToken);
    }
}

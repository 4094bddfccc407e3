using System.Net.WebSockets;

namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    /// <summary>
    /// The outcome of one receive on an IWebSocket.
    /// </summary>
    public interface IWebSocketReceiveResult
    {
        int Count { get; }
        WebSocketMessageType MessageType { get; }
        bool EndOfMessage { get; }
    }
}

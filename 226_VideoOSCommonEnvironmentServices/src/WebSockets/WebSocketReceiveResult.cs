/*
 * A read-through view of one native receive result: the number of bytes written into the buffer,
 * the message type, and whether the message is now complete.
 */
using System.Net.WebSockets;

namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    public class WebSocketReceiveResult : IWebSocketReceiveResult
    {
        private System.Net.WebSockets.WebSocketReceiveResult _receiveResult;

        public WebSocketReceiveResult(System.Net.WebSockets.WebSocketReceiveResult receiveResult)
        {
            _receiveResult = receiveResult;
        }

        public int Count => _receiveResult.Count;

        public WebSocketMessageType MessageType => _receiveResult.MessageType;

        /// <summary>
        /// A message larger than the receive buffer arrives over several receives, and EndOfMessage
        /// stays false until the last of them.
        /// </summary>
        public bool EndOfMessage => _receiveResult.EndOfMessage;
    }
}

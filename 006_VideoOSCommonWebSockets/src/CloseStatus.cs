/*
 * Pairs a WebSocket close code with its reason text, as passed to WebSocketConnection.CloseAsync
 * and reported by WebSocketClient once a connection ends.
 */
using System.Net.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class CloseStatus
    {
        public CloseStatus(WebSocketCloseStatus closeStatus, string closeDescription)
        {
            CloseStatusCode = closeStatus;
            CloseDescription = closeDescription;
        }

        public WebSocketCloseStatus CloseStatusCode { get; }

        public string CloseDescription { get; }

        /// <summary>
        /// Returns a new instance on every read, with an empty reason.
        /// </summary>
        public static CloseStatus NormalClosure
        {
            get { return new CloseStatus(WebSocketCloseStatus.NormalClosure, ""); }
        }
    }
}

using System.Net.WebSockets;

namespace VideoOS.Mobile.Server.Service.WebSockets
{
    /// <summary>
    /// Maps a content type to the web socket message type used for responses.
    /// </summary>
    internal static class MessageTypeConvertor
    {
        /// <summary>
        /// The match on "text" is case-sensitive: "text/plain" gives Text, while
        /// "application/json", null and empty give Binary.
        /// </summary>
        internal static WebSocketMessageType GetWebSocketMessageType(string contentType)
        {
            WebSocketMessageType messageType = WebSocketMessageType.Binary;
            if (!string.IsNullOrEmpty(contentType) && contentType.Contains("text"))
            {
                messageType = WebSocketMessageType.Text;
            }
            return messageType;
        }
    }
}

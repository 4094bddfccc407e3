/*
 * Sends byte arrays unchanged: FillBuffer returns the caller's array itself, not a copy, as the
 * buffer WebSocketWriter sends.
 */
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketBinaryWriter : WebSocketWriter<byte[]>
    {
        public WebSocketBinaryWriter(IWebSocket webSocket) : base(webSocket)
        {
        }

        protected override byte[] FillBuffer(byte[] message)
        {
            return message;
        }
    }
}

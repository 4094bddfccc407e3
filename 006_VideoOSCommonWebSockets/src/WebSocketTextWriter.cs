/*
 * Encodes string messages with the given encoding into the buffer WebSocketWriter sends; Create
 * supplies UTF-8 without a byte order mark.
 */
using System;
using System.Text;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketTextWriter : WebSocketWriter<string>
    {
        private readonly Encoding _encoding;

        public WebSocketTextWriter(IWebSocket webSocket, Encoding encoding) : base(webSocket)
        {
            _encoding = encoding ?? throw new ArgumentNullException(nameof(encoding));
        }

        protected override byte[] FillBuffer(string message)
        {
            // A null message makes GetBytes throw ArgumentNullException.
            return _encoding.GetBytes(message);
        }
    }
}

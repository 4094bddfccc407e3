/*
 * Reader variant that returns each assembled WebSocket message as a raw byte array.
 */
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Threading;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketBinaryReader : WebSocketReader<byte[]>
    {

        public WebSocketBinaryReader(IWebSocket webSocket) : base(webSocket)
        {
        }

        protected override async Task<byte[]> ReadFromStreamAsync(Stream stream, CancellationToken cancellationToken)
        {
            // Copies into a fresh array sized to the whole message, because the stream passed in
            // may wrap the reader's shared receive buffer, which the next read overwrites.
            var buffer = new byte[stream.Length];
            await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
            return buffer;
        }
    }
}

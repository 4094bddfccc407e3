/*
 * Rebuilds WebSocket messages from their fragments into one stream and hands it to a subclass to
 * decode. Each ReadAsync calls ReceiveAsync into a shared 4096-byte buffer until EndOfMessage. It
 * returns default when the socket is not open, a close frame or non-text frame arrives, or the
 * message passes the size limit; the last three are answered with a close. Because the buffer is
 * shared, one reader must not run two reads at once.
 */
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public abstract class WebSocketReader<TIncoming> : IWebSocketReader<TIncoming>
    {
        /// <summary>
        /// 10485760 bytes, i.e. 10 MiB, the largest message accepted.
        /// </summary>
        private const int _maxAllowedMessageSize = 10485760;

        private readonly IWebSocket _webSocket;

        protected abstract Task<TIncoming> ReadFromStreamAsync(Stream stream, CancellationToken cancellationToken);

        private readonly byte[] _buffer = new byte[4096];

        public WebSocketReader(IWebSocket webSocket)
        {
            _webSocket = webSocket;
        }

        public async Task<TIncoming> ReadAsync(CancellationToken cancellationToken)
        {
            var bufferSegment = new ArraySegment<byte>(_buffer);
            MemoryStream stream = null;
            try
            {


                IWebSocketReceiveResult receiveResult;
                do
                {
                    // Only Open and CloseSent still let data arrive; in any other state the read
                    // ends at once with default.
                    if (_webSocket.State != WebSocketState.Open && _webSocket.State != WebSocketState.CloseSent)
                    {
                        return default(TIncoming);
                    }

                    receiveResult = await _webSocket.ReceiveAsync(bufferSegment, cancellationToken).ConfigureAwait(false);
                    if (await IsClosing(receiveResult, stream, cancellationToken).ConfigureAwait(false))
                    {
                        return default(TIncoming);
                    }

                    stream = await UpdateInputStream(stream, receiveResult, bufferSegment).ConfigureAwait(false);
                }
                while (!receiveResult.EndOfMessage);

                // Rewinds so ReadFromStreamAsync sees the message from its first byte; the finally
                // block disposes the stream after decoding.
                stream.Seek(0, SeekOrigin.Begin);
                return await ReadFromStreamAsync(stream, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                stream?.Dispose();
            }
        }

        /// <summary>
        /// Returns true when reading must stop. A close frame is answered with a normal close only
        /// when the peer started the close, i.e. the state is CloseReceived.
        /// </summary>
        private async Task<bool> IsClosing(IWebSocketReceiveResult receiveResult, MemoryStream stream, CancellationToken cancellationToken)
        {
            if (receiveResult.MessageType == WebSocketMessageType.Close)
            {
                if (_webSocket.State == WebSocketState.CloseReceived)
                {
                    await _webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", cancellationToken).ConfigureAwait(false);
                }

                return true;
            }

            if (receiveResult.MessageType != WebSocketMessageType.Text)
            {
                await _webSocket.CloseAsync(WebSocketCloseStatus.InvalidMessageType, "", cancellationToken).ConfigureAwait(false);
                return true;
            }

            // Checked from the second fragment on, since the first fits in the 4096-byte buffer; a
            // fragment that would push the total past 10 MiB closes with MessageTooBig.
            if (stream != null && stream.Position + receiveResult.Count > _maxAllowedMessageSize)
            {
                await _webSocket.CloseAsync(WebSocketCloseStatus.MessageTooBig, "", cancellationToken).ConfigureAwait(false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// A single-fragment message is wrapped around the receive buffer without copying, so it
        /// stays valid only until the next receive. A fragmented message is copied into a growing
        /// stream.
        /// </summary>
        private async Task<MemoryStream> UpdateInputStream(MemoryStream stream, IWebSocketReceiveResult receiveResult, ArraySegment<byte> bufferSegment)
        {
            if (stream == null)
            {
                if (receiveResult.EndOfMessage)
                {
                    stream = new MemoryStream(bufferSegment.Array, 0, bufferSegment.Offset + receiveResult.Count);
                }
                else
                {
                    stream = new MemoryStream();
                    await stream.WriteAsync(bufferSegment.Array, bufferSegment.Offset, receiveResult.Count).ConfigureAwait(false);
                }
            }
            else
            {
                await stream.WriteAsync(bufferSegment.Array, bufferSegment.Offset, receiveResult.Count).ConfigureAwait(false);
            }

            return stream;
        }

        /// <summary>
        /// byte[] gets the binary reader, string gets the UTF-8 text reader, and any other type
        /// gets the UTF-8 JSON reader.
        /// </summary>
        public static IWebSocketReader<TIncoming> Create(IWebSocket webSocket)
        {
            if (typeof(TIncoming) == typeof(byte[]))
            {
                return (IWebSocketReader<TIncoming>)new WebSocketBinaryReader(webSocket);
            }
            
            var encoding = Encoding.UTF8;
            if (typeof(TIncoming) == typeof(string))
            {
                return (IWebSocketReader<TIncoming>)new WebSocketTextReader(webSocket, encoding);
            }

            return new WebSocketJsonReader<TIncoming>(webSocket, encoding);
        }
    }
}

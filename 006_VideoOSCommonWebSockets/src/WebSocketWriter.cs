/*
 * Base for typed web socket writers: WriteAsync gets the bytes from the subclass's FillBuffer,
 * then sends them as one complete text message while holding a one-slot semaphore, so concurrent
 * writes on a socket go out one at a time. Create picks a writer from the message type: raw bytes,
 * strings, or JSON for anything else.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public abstract class WebSocketWriter<TOutgoing> : IWebSocketWriter<TOutgoing>
    {
        private readonly IWebSocket _webSocket;
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1);

        public WebSocketWriter(IWebSocket webSocket)
        {
            _webSocket = webSocket ?? throw new ArgumentNullException(nameof(webSocket));
        }

        public async Task WriteAsync(TOutgoing message, CancellationToken cancellationToken)
        {
            // Encoding happens before the lock, so it never delays other senders, and a FillBuffer
            // exception leaves the lock untouched.
            byte[] buffer = FillBuffer(message);
            // A cancelled wait throws without taking the lock, so it stays outside the try that
            // calls Release.
            await _sendLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                await _webSocket.SendAsync(new ArraySegment<byte>(buffer),
                                           System.Net.WebSockets.WebSocketMessageType.Text,
                                           true,
                                           cancellationToken)
                    .ConfigureAwait(false);
            }
            finally
            {
                _sendLock.Release();
            }
        }

        protected abstract byte[] FillBuffer(TOutgoing message);

        public static IWebSocketWriter<TOutgoing> Create(IWebSocket webSocket)
        {
            if (typeof(TOutgoing) == typeof(byte[]))
            {
                return ( IWebSocketWriter<TOutgoing> )new WebSocketBinaryWriter(webSocket);
            }
            var encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
            if (typeof(TOutgoing) == typeof(string))
            {
                return ( IWebSocketWriter<TOutgoing> )new WebSocketTextWriter(webSocket, encoding);
            }
            return (IWebSocketWriter<TOutgoing>)(object)new WebSocketJsonWriter<TOutgoing>(webSocket, encoding);
        }
    }
}

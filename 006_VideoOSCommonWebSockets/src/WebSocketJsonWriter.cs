/*
 * Serializes any message to JSON with Newtonsoft.Json in the given encoding, giving the bytes
 * WebSocketWriter sends as one text message.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketJsonWriter<T> : WebSocketWriter<T>
    {
        private readonly Encoding _encoding;
        private readonly JsonSerializer _jsonSerializer;

        public WebSocketJsonWriter(IWebSocket webSocket, Encoding encoding)
            : base(webSocket)
        {
            _encoding = encoding ?? throw new ArgumentNullException(nameof(encoding));
            _jsonSerializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                MaxDepth = 128
            });
        }

        protected override byte[] FillBuffer(T message)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Disposing the writer flushes its buffered text into the stream before ToArray,
                // which still works on the closed MemoryStream; an encoding with a preamble would
                // write it first, but Create passes UTF-8 without one.
                using (StreamWriter writer = new StreamWriter(stream, _encoding))
                {
                    _jsonSerializer.Serialize(writer, message);
                }
                return stream.ToArray();
            }
        }
    }
}

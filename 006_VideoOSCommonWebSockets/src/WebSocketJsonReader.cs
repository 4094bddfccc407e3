/*
 * Reader variant that deserializes each assembled message as JSON into T with Newtonsoft.Json.
 */
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketJsonReader<T> : WebSocketReader<T>
    {
        private readonly Encoding _encoding;

        /// <summary>
        /// Caps nesting at 128 levels; deeper input makes Deserialize throw a JsonException.
        /// </summary>
        private readonly JsonSerializer _jsonSerializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            MaxDepth = 128
        });

        public WebSocketJsonReader(IWebSocket webSocket, Encoding encoding) : base(webSocket)
        {
            _encoding = encoding;
        }

        protected override Task<T> ReadFromStreamAsync(Stream stream, CancellationToken cancellationToken)
        {
            try
            {
                using (var reader = new StreamReader(stream, _encoding))
                {
                    // A message that holds the JSON literal null yields null, which the read loop
                    // treats like a closed socket when T is a reference type.
                    return Task.FromResult((T)_jsonSerializer.Deserialize(reader, typeof(T)));
                }
            }
            catch (JsonException ex)
            {
                // Wrapped so the read loop logs it as a warning and keeps the connection open.
                throw new WebSocketReaderException("Could not deserialize received data stream", ex);
            }
        }
    }
}

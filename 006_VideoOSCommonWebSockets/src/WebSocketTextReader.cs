/*
 * Reader variant that decodes each assembled message as text with the given encoding.
 */
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketTextReader : WebSocketReader<string>
    {
        private readonly Encoding _encoding;

        public WebSocketTextReader(IWebSocket webSocket, Encoding encoding) : base(webSocket)
        {
            _encoding = encoding;
        }

        /// <summary>
        /// An empty message decodes to an empty string, not null, so it is passed on to the
        /// processor rather than ending the read loop.
        /// </summary>
        protected override async Task<string> ReadFromStreamAsync(Stream stream, CancellationToken cancellationToken)
        {
            using (var reader = new StreamReader(stream, _encoding))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }
    }
}

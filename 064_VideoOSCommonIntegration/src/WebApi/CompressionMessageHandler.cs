/*
 * Requests pass through in order: a compressed request body is swapped for a decompressing stream
 * before base.SendAsync hands the request to the inner handlers and controllers, and only after
 * they answer is the whole response body read into memory, gzipped and swapped back in. The
 * request's Content-Encoding decides the first step and its Accept-Encoding the second, so either
 * can happen without the other. The handler keeps no state between calls.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Web API message handler of the services' REST APIs: a request body sent with Content-Encoding
    /// gzip or deflate is decompressed before the controllers read it, and an answer is compressed
    /// with gzip when the request accepts it.
    /// </summary>
    public sealed class CompressionMessageHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Content != null && request.Content.Headers.ContentEncoding.Count > 0)
            {
                // Only the last coding listed is checked; an encoding such as "br" leaves the body
                // and all its headers untouched.
                string encoding = request.Content.Headers.ContentEncoding.Last().ToLowerInvariant();
                if (encoding == "gzip" || encoding == "deflate")
                {
                    Stream compressed = await request.Content.ReadAsStreamAsync().ConfigureAwait(false);
                    // The new stream wraps the original one and decompresses lazily as the
                    // controller reads, so nothing is buffered here.
                    Stream decompressed = encoding == "gzip"
                        ? (Stream)new GZipStream(compressed, CompressionMode.Decompress)
                        : new DeflateStream(compressed, CompressionMode.Decompress);
                    var content = new StreamContent(decompressed);
                    // Content-Encoding and Content-Length are dropped because the body is no
                    // longer encoded and its decompressed size differs; Content-Type and the other
                    // content headers are carried over.
                    foreach (var header in request.Content.Headers.Where(h => h.Key != "Content-Encoding" && h.Key != "Content-Length"))
                    {
                        content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    request.Content = content;
                }
            }

            HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

            // Only an exact "gzip" entry in Accept-Encoding turns compression on.
            if (response.Content != null && request.Headers.AcceptEncoding.Any(e => e.Value == "gzip"))
            {
                // The full body is buffered in memory before compressing.
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                using (var buffer = new MemoryStream())
                {
                    // leaveOpen is true so the MemoryStream stays readable, and disposing the
                    // GZipStream at the end of this block flushes the gzip footer before ToArray
                    // copies the bytes.
                    using (var gzip = new GZipStream(buffer, CompressionMode.Compress, true))
                    {
                        gzip.Write(body, 0, body.Length);
                    }
                    var content = new ByteArrayContent(buffer.ToArray());
                    // Content-Length is left out because it describes the uncompressed body;
                    // ByteArrayContent supplies the compressed length itself.
                    foreach (var header in response.Content.Headers.Where(h => h.Key != "Content-Length"))
                    {
                        content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    content.Headers.ContentEncoding.Add("gzip");
                    response.Content = content;
                }
            }
            return response;
        }
    }
}

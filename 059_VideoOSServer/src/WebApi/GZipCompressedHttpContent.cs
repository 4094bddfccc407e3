using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;

namespace VideoOS.Server.WebApi
{
    /// <summary> Implementation for GZip. </summary>
    public class GZipCompressedHttpContent : HttpContent
    {
        /// <summary> Initialize new instance of GZipCompressedHttpContent class. </summary>
        /// <param name="content"> The content. </param>
        /// <param name="contentEncoding"> The contentEncoding.</param>
        /// <exception cref="ArgumentNullException">When the content parameter is null.</exception>
        public GZipCompressedHttpContent(HttpContent content, string contentEncoding)
        {
            if (content is null)
            {
                throw new ArgumentNullException(nameof(content));
            }
            OriginalContent = content;
            ContentEncoding = contentEncoding;

            // Copies the wrapped content's headers so the type and other metadata survive, then
            // appends the new encoding to whatever encoding the source already declared.
            foreach (KeyValuePair<string, System.Collections.Generic.IEnumerable<string>> header in OriginalContent.Headers)
            {
                Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            Headers.ContentEncoding.Add(ContentEncoding);
        }

        private HttpContent OriginalContent { get; }
        private string ContentEncoding { get; }

        /// <summary> When overridden in a derived class, attempts to calculate the length of the HTTP entity body. </summary>
        /// <param name="length"> The length in bytes of the HTTP entity body and false otherwise.</param>
        /// <returns> True if <paramref name="length"/> is a valid length; otherwise, false if the length cannot be computed. </returns>
        protected override bool TryComputeLength(out long length)
        {
            // Length is unknown until the body has been compressed, so the response is sent
            // without a fixed Content-Length.
            length = -1;
            return false;
        }

        /// <summary> Serialize to stream async. </summary>
        /// <param name="stream"> A stream.</param>
        /// <param name="context"> The context.</param>
        /// <returns> A Task. </returns>
        protected override System.Threading.Tasks.Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            Stream compressedStream;
            if (ContentEncoding == "gzip")
            {
                // leaveOpen is true so disposing the GZipStream flushes the gzip trailer without
                // closing the transport stream, which belongs to the caller.
                compressedStream = new GZipStream(stream, CompressionMode.Compress, true);
            }
            else
            {
                // Any encoding other than the exact lowercase "gzip" passes the bytes through
                // unchanged while the header still names that encoding.
                compressedStream = stream;
            }
            // Disposal runs after the copy ends, whether it succeeded or failed; in the gzip case
            // this is what writes the final compressed block.
            return OriginalContent.CopyToAsync(compressedStream).ContinueWith(tsk => compressedStream?.Dispose());
        }
    }
}

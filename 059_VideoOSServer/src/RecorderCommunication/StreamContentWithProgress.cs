using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Streams the source in chunks and reports percentage progress; the content takes ownership of
    /// the source stream.
    /// </summary>
    internal class StreamContentWithProgress : HttpContent
    {
        private const int BUFFER_SIZE = 64 * 1024;
        private Stream sourceStream;
        private IProgress<int> progress;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamContentWithProgress"/> class.
        /// </summary>
        /// <param name="sourceStream">The source stream.</param>
        /// <param name="progress">The progress.</param>
        public StreamContentWithProgress(Stream sourceStream, IProgress<int> progress)
        {
            this.sourceStream = sourceStream;
            this.progress = progress;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            // Read the stream
            var buffer = new byte[BUFFER_SIZE];
            // Length is read before sending, so the source must be seekable; a zero length gives a
            // division by zero in float, not an exception.
            long size = sourceStream.Length;
            // An int counter limits accurate progress to sources under 2 GB.
            int sent = 0;
            // The source is disposed after one send, so this content cannot be serialized twice.
            using (sourceStream)
            {
                int readCount;
                while ((readCount = await sourceStream.ReadAsync(buffer, 0, buffer.Length)) != 0)
                {
                    sent += readCount;
                    // Progress is reported before the chunk is written; with 64 KB chunks of a 256
                    // KB source the reports are 25, 50, 75, 100.
                    progress.Report((int)(100.0f * (sent / (float)size)));
                    await stream.WriteAsync(buffer, 0, readCount);
                }                
            }
        }

        protected override bool TryComputeLength(out long length)
        {
            // Reporting the length lets the request carry Content-Length instead of chunked
            // encoding.
            length = sourceStream.Length;
            return true;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="StreamContentWithProgress"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                sourceStream.Dispose();
            base.Dispose(disposing);
        }
    }
}

using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Extensions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Writes the stream's text to the writer, leaving the stream open; a stream that cannot be
        /// read writes nothing.
        /// </summary>
        public static async Task SafeCopyToAsync(this Stream stream, TextWriter writer)
        {
            if (stream == null || !stream.CanRead) return;

            using var reader = new StreamReader(stream, Encoding.UTF8, leaveOpen: true);
            await writer.WriteAsync(await reader.ReadToEndAsync().IgnoreContext()).IgnoreContext();
        }
    }
}

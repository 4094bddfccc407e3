using System.IO;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Compression for web service responses; EncodingType names the encoding the compressed output
    /// is in.
    /// </summary>
    public interface ICompressor
    {
        /// <summary>
        /// The type of encoding (should match HTML encoding type)
        /// </summary>
        string EncodingType { get; }

        /// <summary>
        /// Return a compressed stream that will delegate write operations to the <paramref name="output"/>
        /// </summary>
        Stream CreateCompressionStream(Stream output);
    }
}

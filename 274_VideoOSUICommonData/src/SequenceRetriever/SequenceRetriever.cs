using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// The sequence retriever. Its cursors, thumbnail fetcher and loaders write their diagnostics
    /// to <see cref="Logger"/>.
    /// </summary>
    public class SequenceRetriever
    {
        /// <summary>
        /// The logger of the sequence retrieval; it discards everything until the application sets
        /// one.
        /// </summary>
        public static ILogger Logger { get; set; } = NullLogger.Instance;
    }
}

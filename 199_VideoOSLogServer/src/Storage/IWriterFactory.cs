using VideoOS.LogServer.Writers;

namespace VideoOS.LogServer.Storage
{
    /// <summary>
    /// Interface for creating writers.
    /// </summary>
    internal interface IWriterFactory
    {
        /// <summary>
        /// Creates a new instance of a <see cref="ILogWriter"/>.
        /// </summary>
        ILogWriter CreateLogWriter();
    }
}

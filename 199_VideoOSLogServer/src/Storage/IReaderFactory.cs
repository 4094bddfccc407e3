using VideoOS.LogServer.Readers;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Storage
{
    /// <summary>
    /// Interface for creating readers.
    /// </summary>
    internal interface IReaderFactory
    {
        /// <summary>
        /// Creates a new instance of a <see cref="ILogReader"/> of the speccified <paramref name="logType"/>.
        /// </summary>
        /// <param name="logType">Log for which to create a reader.</param>
        ILogReader CreateLogReader(LogType logType);

        /// <summary>
        /// Creates a new instance of a filter value reader.
        /// </summary>
        IFilterValueReader CreateFilterValueReader();
    }
}

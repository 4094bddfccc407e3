using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.Writers.Data;

namespace VideoOS.LogServer.Writers
{
    /// <summary>
    /// Defines methods for writing data inside of the Log Server.
    /// </summary>
    internal interface ILogWriter
    {
        /// <summary>
        /// Registers the message types for future use.
        /// </summary>
        /// <param name="messages"></param>
        Task RegisterLogMessagesAsync(IEnumerable<LogMessage> messages);

        /// <summary>
        /// Registers the message types for future use.
        /// </summary>
        /// <param name="messages">Legacy messages</param>
        Task RegisterLegacyLogMessagesAsync(IEnumerable<LegacyLogMessage> messages);

        /// <summary>
        /// Registers message category for future use.
        /// </summary>
        /// <param name="categories"></param>
        Task RegisterCategoryAsync(IEnumerable<LogMessageCategory> categories);

        /// <summary>
        /// Registers message source type for future use.
        /// </summary>
        /// <param name="sourceTypes"></param>
        Task RegisterSourceTypeAsync(IEnumerable<LogMessageSourceType> sourceTypes);

        /// <summary>
        /// Writes transaction.
        /// </summary>
        /// <param name="parameters"></param>
        Task WriteLoglineAsync(WriteLoglineParams parameters);
        
        /// <summary>
        /// Writes transaction with legacy message type key.
        /// </summary>
        /// <param name="parameters">Legacy transaction parameters</param>
        Task WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters);
    }
}

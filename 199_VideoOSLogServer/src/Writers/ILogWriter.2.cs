/*
 * Internal writer interface with four registration methods, each taking a sequence of its item
 * type. It also has two line-writing methods named after the writer service's current and legacy
 * WriteLogline operations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.Writers.Data;

namespace VideoOS.LogServer.Writers
{
    internal interface ILogWriter
    {
        Task RegisterLogMessagesAsync(IEnumerable<LogMessage> messages);
        Task RegisterLegacyLogMessagesAsync(IEnumerable<LegacyLogMessage> messages);
        Task RegisterCategoryAsync(IEnumerable<LogMessageCategory> categories);
        Task RegisterSourceTypeAsync(IEnumerable<LogMessageSourceType> sourceTypes);
        Task WriteLoglineAsync(WriteLoglineParams parameters);
        Task WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters);
    }
}

/*
 * Builds system log lines from a stored procedure result in which consecutive rows with the same
 * Id form one line, each row carrying one message parameter. The first row of an Id sets the fixed
 * fields and the log level, and every row of that Id then applies its Name and Value to the text.
 * When the LogLevel column cannot be unboxed as short, the error is logged and the whole group is
 * dropped. The shouldKeepCurrentLogline flag carries that decision across the group's remaining
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Extensions;
using VideoOS.LogServer.Readers.Data;
using VideoOS.LogServer.WebService.DataContracts;
using SystemLogline = VideoOS.LogServer.Readers.Data.SystemLogline;

namespace VideoOS.LogServer.DB.ColumnParsers
{
    internal class SystemLogColumnParser : IColumnParser<SystemLogline>
    {
        private readonly ILog _logger;

        public SystemLogColumnParser(ILog logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            _logger = logger;
        }
        
        public async Task<IEnumerable<SystemLogline>> ExtractAsync(ISqlDataReaderWrapper sqlDataReaderWrapper)
        {
            var loglines = new List<SystemLogline>();
            // Stays true for a group unless its LogLevel fails to cast. It is reset for each new
            // Id.
            bool shouldKeepCurrentLogline = true;
            
            var currentId = 0L;
            LogLevel loglevel;
            SystemLogline currentSystemLogline = new SystemLogline();

            while (await sqlDataReaderWrapper.ReadAsync())
            {
                var id = (long)sqlDataReaderWrapper["Id"];
                
                if (id != currentId)
                {
                    // A dropped group leaves this flag false, so the old line object is not added
                    // a second time when the next Id arrives.
                    if (currentId > 0 && shouldKeepCurrentLogline)
                    {
                        loglines.Add(currentSystemLogline);
                    }

                    currentId = id;
                    shouldKeepCurrentLogline = true;
                    try
                    {
                        // Unboxing as short throws InvalidCastException on NULL or on any other
                        // column type. Only this cast is guarded; a failing cast in the fields
                        // below still throws out of the method.
                        loglevel = (LogLevel)(short)sqlDataReaderWrapper["LogLevel"];
                    }
                    catch (InvalidCastException)
                    {
                        _logger.LogError(String.Format(CultureInfo.InvariantCulture, "Could not get LogLevel for log line with id: {0} , dropping log line. Actual value received is: {1}", id, sqlDataReaderWrapper["LogLevel"] ?? ""));
                        shouldKeepCurrentLogline = false;
                        // Skips building a new line, so currentSystemLogline still points to the
                        // previous line, which was already added. The false flag keeps it from
                        // being added again or from taking this group's parameters.
                        continue;
                    }

                    currentSystemLogline = new SystemLogline()
                    {
                        ClientTimestampUtc = (DateTime)sqlDataReaderWrapper["ClientTimeStampUtc"],
                        MessageText = sqlDataReaderWrapper["Text"] as string,
                        SourceName = sqlDataReaderWrapper["SourceName"] as string,
                        SourceType = sqlDataReaderWrapper["STText"] as string,
                        Category = sqlDataReaderWrapper["CTText"] as string,
                        EventType = sqlDataReaderWrapper["EventType"] as string,
                        LogLevel = loglevel
                    };
                }
                // For a dropped group, every remaining row with the same Id is skipped here.
                if (shouldKeepCurrentLogline)
                {
                    var parameterName = sqlDataReaderWrapper["Name"] as string;
                    var parameterValue = sqlDataReaderWrapper["Value"] as string;

                    currentSystemLogline.MessageText = currentSystemLogline.MessageText?.ReplaceParameter(parameterName, parameterValue);
                }
            }

            // The final group is added only if it was kept; an empty result returns an empty list.
            if (currentId > 0 && shouldKeepCurrentLogline)
            {
                loglines.Add(currentSystemLogline);
            }

            return loglines;
        }
    }
}

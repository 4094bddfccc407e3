/*
 * System log line data: the shared fields plus an event type and a log level.
 */
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Readers.Data
{
    internal class SystemLogline : LoglineBase
    {
        public string EventType { get; set; }

        public LogLevel LogLevel { get; set; }
    }
}

/*
 * Declares adding a log entry by id with any number of string arguments.
 */
using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    interface IRecorderLogManager
    {
        void AddLogEntry(LogEntryId logEntryId, params string[] arguments);
    }
}

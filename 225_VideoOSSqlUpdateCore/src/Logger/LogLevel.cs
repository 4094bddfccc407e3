/*
 * Verbosity levels for ConsoleLogger; larger values let more messages through.
 */
namespace VideoOS.SqlUpdate.Core.Logger
{
    public enum LogLevel
    {
        None = 0,
        Information = 1,
        Warning = 2,
        Debug = 3
    }
}

/*
 * Declares four logging levels, each taking an entry string plus optional params arguments, which
 * implementations such as EmptyLogger may ignore.
 */
namespace VideoOS.Common.WebSockets
{
    public interface ILogger
    {
        void LogDebug(string entry, params object[] args);
        void LogInfo(string entry, params object[] args);
        void LogWarning(string entry, params object[] args);
        void LogError(string entry, params object[] args);
    }
}

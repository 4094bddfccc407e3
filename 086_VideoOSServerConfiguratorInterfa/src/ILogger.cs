/*
 * Logging sink with four severity levels that also exposes the path of its log file.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface ILogger
    {
        void LogDebug(string entry);
        void LogError(string entry);
        void LogInfo(string entry);
        void LogWarning(string entry);
        string LogFilePath { get; }
    }
}

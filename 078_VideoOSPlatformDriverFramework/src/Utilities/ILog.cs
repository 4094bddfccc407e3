/*
 * Logging contract with debug, error and trace calls, plus a general call that chooses error by a
 * flag. Text takes format arguments.
 */
namespace VideoOS.Platform.DriverFramework.Utilities
{
    public interface ILog
    {
        void Log(bool isError, string where, string text, params object[] args);

        void LogDebug(string where, string text, params object[] args);

        void Trace(string text, params object[] args);

        void LogError(string where, string text, params object[] args);
    }
}

/*
 * A logging contract with one string-entry method for each of four levels.
 */
namespace VideoOS.Log
{
    public interface ILog
    {
        void LogDebug(string entry);
        void LogError(string entry);
        void LogInfo(string entry);
        void LogWarning(string entry);
    }
}

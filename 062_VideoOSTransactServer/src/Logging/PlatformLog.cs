using VideoOS.Platform;
using VideoOS.Platform.Transact.Internal.Logging;

namespace VideoOS.Transact.Server.Logging
{
    /// <summary>
    /// Wraps the platform environment manager logging. Methods are thread-safe.
    /// </summary>
    internal class PlatformLog : IPlatformLog
    {
        public void Info(string where, string text)
        {
            // The first argument false marks the entry as informational; Error passes true.
            EnvironmentManager.Instance.Log(false, where, text);
        }

        public void Error(string where, string text)
        {
            EnvironmentManager.Instance.Log(true, where, text);
        }
    }
}

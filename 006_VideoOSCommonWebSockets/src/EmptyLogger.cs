/*
 * Discards all log output: every level's method, with or without extra arguments, has an empty
 * body.
 */
namespace VideoOS.Common.WebSockets
{
    public class EmptyLogger : ILogger
    {
        /// <summary>
        /// Not part of ILogger; a call with a single string through an EmptyLogger-typed reference
        /// binds here rather than to the params overload.
        /// </summary>
        public void LogDebug(string entry)
        {
        }

        public void LogDebug(string entry, params object[] args)
        {
        }

        public void LogError(string entry)
        {
        }

        public void LogError(string entry, params object[] args)
        {
        }

        public void LogInfo(string entry)
        {
        }

        public void LogInfo(string entry, params object[] args)
        {
        }

        public void LogWarning(string entry)
        {
        }

        public void LogWarning(string entry, params object[] args)
        {
        }
    }
}

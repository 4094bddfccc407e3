using VideoOS.Diagnostics.Logging;

namespace VideoOS.Platform.Common.EventsAndState
{
    /// <summary>
    /// This is a logger that does nothing.
    /// </summary>
    public class NullLogger: ILog
    {
        /// <inheritdoc />
        public bool IsDebugEnabled => false;

        /// <inheritdoc />
        public bool IsInfoEnabled => false;

        /// <inheritdoc />
        public bool IsWarningEnabled => false;

        /// <inheritdoc />
        public bool IsErrorEnabled => false;

        /// <inheritdoc />
        public void Flush()
        {
        }

        /// <inheritdoc />
        public void LogDebug(string message)
        {
        }

        /// <inheritdoc />
        public void LogDebug(string messageFormat, params object[] args)
        {
        }

        /// <inheritdoc />
        public void LogError(string message)
        {
        }

        /// <inheritdoc />
        public void LogError(string messageFormat, params object[] args)
        {
        }

        /// <inheritdoc />
        public void LogInfo(string message)
        {
        }

        /// <inheritdoc />
        public void LogInfo(string messageFormat, params object[] args)
        {
        }

        /// <inheritdoc />
        public void LogWarning(string message)
        {
        }

        /// <inheritdoc />
        public void LogWarning(string messageFormat, params object[] args)
        {
        }
    }
}

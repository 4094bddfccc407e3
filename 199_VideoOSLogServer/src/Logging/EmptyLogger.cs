using VideoOS.Diagnostics.Logging;

namespace VideoOS.LogServer.Logging
{
    /// <summary>
    /// Implementation of empty logger which has no functionality.
    /// </summary>
    internal class EmptyLogger : ILog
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
        public void LogDebug(string entry)
        {
        }

        /// <inheritdoc />
        public void LogDebug(string entryFormat, params object[] args)
        {
        }

        /// <inheritdoc />
        public void LogError(string entry)
        {
        }

        /// <inheritdoc />
        public void LogError(string entryFormat, params object[] args)
        {
        }

        /// <inheritdoc />
        public void LogInfo(string entry)
        {
        }

        /// <inheritdoc />
        public void LogInfo(string entryFormat, params object[] args)
        {
        }

        /// <inheritdoc />
        public void LogWarning(string entry)
        {
        }

        /// <inheritdoc />
        public void LogWarning(string entryFormat, params object[] args)
        {
        }
    }
}

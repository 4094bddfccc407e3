/*
 * Implements the diagnostics ILog used by the log reader by passing every entry to
 * EnvironmentManager.Instance.Log. All four level flags report as enabled, and nothing outside the
 * class can change them because their setters are private. Only the error methods pass true as the
 * first argument; debug, info and warning entries all pass false, so warnings go out the same way
 * as info and debug. Flush has no body.
 */
namespace VideoOS.Platform.SDK.Log
{
    using System.Runtime.CompilerServices;

    using VideoOS.Diagnostics.Logging;

    /// <summary>
    /// Trivial implementation of log that redirects to the little env manager
    /// </summary>
    internal class Logger : ILog
    {
        /// <summary>
        /// All level flags start true, and the private setters are never called here, so every
        /// level always reports enabled.
        /// </summary>
        private bool isDebugEnabled = true;
        /// <inheritdoc />
        public bool IsInfoEnabled { get => _isInfoEnabled; private set => _isInfoEnabled = value; }
        /// <inheritdoc />
        public bool IsWarningEnabled { get => _isWarningEnabled; private set => _isWarningEnabled = value; }
        /// <inheritdoc />
        public bool IsErrorEnabled { get => _isErrorEnabled; private set => _isErrorEnabled = value; }
        /// <inheritdoc />
        public bool IsDebugEnabled { get => isDebugEnabled; private set => isDebugEnabled = value; }
        private bool _isInfoEnabled = true;
        private bool _isWarningEnabled = true;
        private bool _isErrorEnabled = true;

        /// <inheritdoc />
        public void Flush()
        {
        }

        /// <inheritdoc />
        public void LogDebug(string entry)
        {
            EnvironmentManager.Instance.Log(false, "", entry);
        }

        /// <inheritdoc />
        public void LogDebug(string entryFormat, params object[] args)
        {
            // The format string and arguments are passed through as given rather than formatted
            // here.
            EnvironmentManager.Instance.Log(false, "", entryFormat, args);
        }

        /// <inheritdoc />
        public void LogError(string entry)
        {
            EnvironmentManager.Instance.Log(true, "", entry);
        }

        /// <inheritdoc />
        public void LogError(string entryFormat, params object[] args)
        {
            EnvironmentManager.Instance.Log(true, "", entryFormat, args);
        }

        /// <inheritdoc />
        public void LogInfo(string entry)
        {
            EnvironmentManager.Instance.Log(false, "", entry);
        }

        /// <inheritdoc />
        public void LogInfo(string entryFormat, params object[] args)
        {
            EnvironmentManager.Instance.Log(false, "", entryFormat, args);
        }

        /// <inheritdoc />
        public void LogWarning(string entry)
        {
            // Warnings pass false, the same flag as info and debug, not the true used by LogError.
            EnvironmentManager.Instance.Log(false, "", entry);
        }

        /// <inheritdoc />
        public void LogWarning(string entryFormat, params object[] args)
        {
            EnvironmentManager.Instance.Log(false, "", entryFormat, args);
        }
    }
}

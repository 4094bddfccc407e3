using System;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.TrayController.KeyManagement.Log
{
    /// <summary>
    /// Wrapper class for <see cref="ILog"/>
    /// </summary>
    public class EventServerTrayControllerLogExt : ILogExt
    {
        [NotNull]
        private readonly ILog _log;

        /// <summary>
        /// Evaluated on every LogFilePath read rather than once at construction. A path that is set
        /// after this object is created is therefore still reported.
        /// </summary>
        [NotNull]
        private readonly Func<string> _logFileProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventServerTrayControllerLogExt"/> class.
        /// </summary>
        /// <param name="log">The <see cref="ILog"/> logger object. Should have been retrieved from the <see cref="LogManager"/></param>
        /// <param name="logFileProvider">Function which provides the full log file path.</param>
        public EventServerTrayControllerLogExt([NotNull]ILog log, [NotNull] Func<string> logFileProvider)
        {
            logFileProvider.NullCheck();
            log.NullCheck();

            // The wrapper keeps no state of its own apart from these two references.
            _logFileProvider = logFileProvider;
            _log = log;
        }

        /// <inheritdoc />
        public string LogFilePath => _logFileProvider();

        /// <inheritdoc />
        public bool IsDebugEnabled => _log.IsDebugEnabled;

        /// <inheritdoc />
        public bool IsInfoEnabled => _log.IsInfoEnabled;

        /// <inheritdoc />
        public bool IsWarningEnabled => _log.IsWarningEnabled;

        /// <inheritdoc />
        public bool IsErrorEnabled => _log.IsErrorEnabled;

        /// <inheritdoc />
        public void LogDebug(string entry)
        {
            // Every logging member forwards unchanged to the wrapped ILog, and level filtering is
            // left to it. The wrapper only adds LogFilePath on top of ILog.
            _log.LogDebug(entry);
        }

        /// <inheritdoc />
        public void LogDebug(string entryFormat, params object[] args)
        {
            _log.LogDebug(entryFormat, args);
        }

        /// <inheritdoc />
        public void LogInfo(string entry)
        {
            _log.LogInfo(entry);
        }

        /// <inheritdoc />
        public void LogInfo(string entryFormat, params object[] args)
        {
            _log.LogInfo(entryFormat, args);
        }

        /// <inheritdoc />
        public void LogWarning(string entry)
        {
            _log.LogWarning(entry);
        }

        /// <inheritdoc />
        public void LogWarning(string entryFormat, params object[] args)
        {
            _log.LogWarning(entryFormat, args);
        }

        /// <inheritdoc />
        public void LogError(string entry)
        {
            _log.LogError(entry);
        }

        /// <inheritdoc />
        public void LogError(string entryFormat, params object[] args)
        {
            _log.LogError(entryFormat, args);
        }

        /// <inheritdoc />
        public void Flush()
        {
            _log.Flush();
        }
    }
}

using System;

using Microsoft.Extensions.Logging;

using VideoOS.Diagnostics.Logging;

namespace VideoOS.Utilities.Telemetry
{
    /// <summary>
    /// This class wraps the legacy ILog interface into an ILogger interface that can be
    /// used with the open telemetry application logging
    /// </summary>
    /// <seealso cref="Microsoft.Extensions.Logging.ILogger" />
    public sealed class LegacyLogWrapper : ILogger
    {
        internal readonly ILog _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyLogWrapper"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public LegacyLogWrapper(ILog logger)
        {
            _logger = logger;
        }

        /// <inheritdoc/>
        public IDisposable BeginScope<TState>(TState state)
        {
            // Scopes are not carried to the legacy log. Each call returns a new scope whose
            // Dispose does nothing, so callers can still use it in a using block.
            return new LegacyLogScope();
        }

        private class LegacyLogScope : IDisposable
        {
            public void Dispose()
            {
                //do nothing
            }
        }

        /// <inheritdoc/>
        public bool IsEnabled(LogLevel logLevel)
        {
            // Only Debug, Information, Warning, Error and Critical can be enabled. Trace, None and
            // any unlisted value always report disabled, so Log drops them.
            return logLevel switch
            {
                LogLevel.Debug => _logger.IsDebugEnabled,
                LogLevel.Warning => _logger.IsWarningEnabled,
                LogLevel.Information => _logger.IsInfoEnabled,
                LogLevel.Error => _logger.IsErrorEnabled,
                LogLevel.Critical => _logger.IsErrorEnabled,  //called Fatal in legacy loggers. Map directly. 
                LogLevel.Trace => false, //trace level is not supported in legacy log framework
                LogLevel.None => false, //no logging should take place
                _ => false,
            };
        }

        /// <inheritdoc/>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))  //don't log if turned off.
            {
                return;
            }

            // The formatter runs only after the level check, so a disabled level never pays for
            // building the message.
            string message = formatter(state, exception);  //call formatter to create our message

            //add error id if we have one
            if (eventId.Id != 0)
            {
                // EventId's string form goes in front of the message. Id 0 adds nothing even when
                // the event has a name.
                message = eventId + " " + message;
            }

            //based on the level pass it along to our internal Log Writer
            switch (logLevel)
            {
                // Trace is unreachable here because IsEnabled already returned false for it. The
                // case only keeps the switch complete.
                case LogLevel.Trace:
                    break;
                case LogLevel.Debug:
                    _logger.LogDebug(message);
                    // The legacy interface takes no exception argument, so its text becomes a
                    // second entry at the same level, written after the message.
                    if (exception != null)
                    {
                        _logger.LogDebug(exception.ToString());
                    }
                    break;
                case LogLevel.Information:
                    _logger.LogInfo(message);
                    if (exception != null)
                    {
                        _logger.LogInfo(exception.ToString());
                    }
                    break;
                case LogLevel.Warning:
                    _logger.LogWarning(message);
                    if (exception != null)
                    {
                        _logger.LogWarning(exception.ToString());
                    }
                    break;
                // Critical falls through to Error because the legacy side has no separate fatal
                // writer.
                case LogLevel.Critical:
                case LogLevel.Error:
                    _logger.LogError(message);
                    if (exception != null)
                    {
                        _logger.LogError(exception.ToString());
                    }
                    break;
            }
        }
    }
}

/*
 * Implements ILog over one NSpring logger, which the concrete wrappers pass in through the
 * constructor and which is kept for the object's lifetime. Each Log method first checks two gates,
 * the wrapped logger's own level and the process-wide LogManager.LoggingEnabled switch, and
 * returns silently if either rejects the entry. Only after both gates pass is a format string
 * expanded and the text handed on. The Is*Enabled properties consult only the level, so they can
 * report true while output is switched off globally.
 */
using System;
using System.Globalization;

namespace VideoOS.Diagnostics.Logging.Loggers
{
    /// <summary>
    /// Internal wrapper around nspring classes.  The LoggerBase class is the abstract class for all the diagnostic stuff used internally.
    /// Do not use the other nspring classes that implement ILogger, as this insulates us from the underlying loggers used.
    /// </summary>
    internal abstract class LoggerBase : ILog
    {
        /// <summary>
        /// Set once by the constructor and not null afterwards; subclasses such as the composite
        /// wrapper call through it directly.
        /// </summary>
        protected NSpring.Logging.Logger _logger;

        /// <summary>
        /// Exposes the raw NSpring logger to code in this assembly.
        /// </summary>
        internal NSpring.Logging.Logger LoggerInstance => _logger;

        internal bool LoggingEnabled => LogManager.LoggingEnabled;

        protected LoggerBase(NSpring.Logging.Logger loggerInstance)
        {
            // A null instance is refused with an exception, so no later call can dereference a
            // null logger.
            if (loggerInstance == null)
            {
                throw new NullReferenceException(@"LoggerInstance passed to constructor in Logger is null.");
            }
            _logger = loggerInstance;
        }
        /// <summary/>
        public bool IsDebugEnabled => _logger.Level <= NSpring.Logging.Level.Debug;
        /// <summary/>
        public bool IsInfoEnabled => _logger.Level <= NSpring.Logging.Level.Info;
        /// <summary/>
        public bool IsWarningEnabled => _logger.Level <= NSpring.Logging.Level.Warning;
        /// <summary/>
        public bool IsErrorEnabled => _logger.Level <= NSpring.Logging.Level.Error;

        /// <summary/>
        public void LogDebug(string entry)
        {
            // An entry is written only when the logger's level is at or below Debug and the global
            // switch is on; otherwise the call does nothing.
            if (_logger.Level > NSpring.Logging.Level.Debug || !LoggingEnabled)
            {
                return;
            }

            _logger.Log(NSpring.Logging.Level.Debug, entry);
        }

        /// <summary/>
        public void LogDebug(string entryFormat, params object[] args)
        {

            if (_logger.Level > NSpring.Logging.Level.Debug || !LoggingEnabled)
            {
                return;
            }
            // Formatting happens after the gate, so disabled entries cost nothing and a malformed
            // format string only throws when the entry would be logged; the invariant culture
            // keeps numbers and dates the same on every machine.
            string entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
            _logger.Log(NSpring.Logging.Level.Debug, entry);
        }
        /// <summary/>
        public void LogInfo(string entry)
        {
            if (_logger.Level > NSpring.Logging.Level.Info || !LoggingEnabled)
            {
                return;
            }

            _logger.Log(NSpring.Logging.Level.Info, entry);
        }

        /// <summary/>
        public void LogInfo(string entryFormat, params object[] args)
        {
            if (_logger.Level > NSpring.Logging.Level.Info || !LoggingEnabled)
            {
                return;
            }

            string entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
            _logger.Log(NSpring.Logging.Level.Info, entry);
        }

        /// <summary/>
        public void LogWarning(string entry)
        {
            if (_logger.Level > NSpring.Logging.Level.Warning || !LoggingEnabled)
            {
                return;
            }

            _logger.Log(NSpring.Logging.Level.Warning, entry);
        }

        /// <summary/>
        public void LogWarning(string entryFormat, params object[] args)
        {
            if (_logger.Level > NSpring.Logging.Level.Warning || !LoggingEnabled)
            {
                return;
            }

            string entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
            _logger.Log(NSpring.Logging.Level.Warning, entry);
        }

        /// <summary/>
        public void LogError(string entry)
        {
            if (_logger.Level > NSpring.Logging.Level.Error || !LoggingEnabled)
            {
                return;
            }

            _logger.Log(NSpring.Logging.Level.Error, entry);
        }

        /// <summary/>
        public void LogError(string entryFormat, params object[] args)
        {
            if (_logger.Level > NSpring.Logging.Level.Error || !LoggingEnabled)
            {
                return;
            }

            string entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
            _logger.Log(NSpring.Logging.Level.Error, entry);
        }

        /// <summary/>
        public void Flush()
        {
            // Flushes regardless of the level or the global switch.
            _logger.Flush();
        }
    }
}

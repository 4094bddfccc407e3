using System;
using NLog;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Logger Object
    /// </summary>
    class Logger : ILog
    {
        /// <summary>
        /// Every call forwards to the NLog logger, so the rules and filters of its LogFactory
        /// decide what is written.
        /// </summary>
        protected NLog.Logger _logger;

        internal NLog.Logger LoggerInstance => _logger;


        internal Logger(NLog.Logger loggerInstance)
        {
            // A null NLog logger is rejected here so later calls never hit a null reference.
            _logger = loggerInstance ?? throw new ArgumentNullException(nameof(loggerInstance));
        }

        /// <summary>
        /// Debug level logging
        /// </summary>
        public bool IsDebugEnabled=> _logger.IsDebugEnabled;

        /// <summary>
        /// Debug level logging
        /// </summary>
        /// <param name="entry"></param>
        public void LogDebug(string entry)
        {
            _logger.Debug(entry);
        }

        /// <summary>
        /// Debug level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        public void LogDebug(string entryFormat, params object[] args)
        {
            _logger.Debug(entryFormat, args);
        }

        /// <summary>
        /// Info level logging
        /// </summary>
        public bool IsInfoEnabled => _logger.IsInfoEnabled;

        /// <summary>
        /// Base level logging
        /// </summary>
        /// <param name="entry"></param>
        public void LogInfo(string entry)
        {
            _logger.Info(entry);
        }

        /// <summary>
        /// Base level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        public void LogInfo(string entryFormat, params object[] args)
        {
            _logger.Info(entryFormat, args);
        }

        /// <summary>
        /// Warning level logging
        /// </summary>
        public bool IsWarningEnabled => _logger.IsWarnEnabled;

        /// <summary>
        /// Warning level logging
        /// </summary>
        /// <param name="entry"></param>
        public void LogWarning(string entry)
        {
            _logger.Warn(entry);
        }

        /// <summary>
        /// Warning level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        public void LogWarning(string entryFormat, params object[] args)
        {
            _logger.Warn(entryFormat, args);
        }

        /// <summary>
        /// Error level logging
        /// </summary>
        public bool IsErrorEnabled => _logger.IsErrorEnabled;

        /// <summary>
        /// Error level logging
        /// </summary>
        /// <param name="entry"></param>
        public void LogError(string entry)
        {
            _logger.Error(entry);
        }

        /// <summary>
        /// Error level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        public void LogError(string entryFormat, params object[] args)
        {
            _logger.Error(entryFormat, args);
        }

        /// <summary>
        /// Flushes the global LogManager, not the LogFactory this logger came from, so it does not
        /// cover targets made by LoggerFactory.
        /// </summary>
        public void Flush()
        {
            LogManager.Flush();
        }
    }
}

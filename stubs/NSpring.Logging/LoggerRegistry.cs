// Stand-in for the NSpring logging library (NSpring.Logging.LoggerRegistry): loggers registered by
// name. CloseAll closes and forgets every logger of the default registry; it also runs when the
// process exits, so buffered events are written.
using System;
using System.Collections.Generic;

namespace NSpring.Logging
{
    public sealed class LoggerRegistry
    {
        private static readonly LoggerRegistry _defaultInstance = new LoggerRegistry();
        private readonly Dictionary<string, Logger> _loggers = new Dictionary<string, Logger>();

        static LoggerRegistry()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => CloseAll();
        }

        public static LoggerRegistry DefaultInstance => _defaultInstance;

        /// <summary>A snapshot of the registered loggers.</summary>
        public Logger[] Loggers
        {
            get
            {
                lock (_loggers)
                {
                    Logger[] loggers = new Logger[_loggers.Count];
                    _loggers.Values.CopyTo(loggers, 0);
                    return loggers;
                }
            }
        }

        public bool LoggerNameExists(string name)
        {
            lock (_loggers)
            {
                return _loggers.ContainsKey(name);
            }
        }

        /// <summary>Throws ArgumentException when the name is already registered.</summary>
        public void AddLogger(string name, Logger logger)
        {
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));
            lock (_loggers)
            {
                _loggers.Add(name, logger);
            }
        }

        public static void CloseAll()
        {
            Logger[] loggers;
            lock (_defaultInstance._loggers)
            {
                loggers = _defaultInstance.Loggers;
                _defaultInstance._loggers.Clear();
            }
            foreach (Logger logger in loggers)
                logger.Close();
        }
    }
}

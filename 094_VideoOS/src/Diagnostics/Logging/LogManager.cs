/*
 * Builds and caches named loggers on top of the NSpring logging library, driven by the
 * "VideoOS.Diagnostics.Logging" configuration section, or by a built-in warning-level file
 * appender when that section or the named entry is absent. GetLogger reads the configuration under
 * a lock on the NSpring registry. It builds one NSpring logger for a single appender, or an
 * NSpring composite with one child per appender, then opens it, registers it in the registry and
 * wraps it in a LoggerBase kept in a static table. The ModifyLogParameter event lets callers
 * rewrite file and archive paths before any file is created. EnableConsoleLoggerFallback decides
 * whether a file that cannot be created or opened turns into a console logger or an exception.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Configuration;
using System.IO;
using System.Xml;
using NSpring.Logging;
using NSpring.Logging.Loggers;
using VideoOS.Diagnostics.Logging.Loggers;
using VideoOS.Diagnostics.Logging.Configuration;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Static-only facade: the private constructor blocks instances, and all state lives in static
    /// fields shared across threads.
    /// </summary>
    public sealed class LogManager
    {

        /// <summary>
        /// Template for the fallback configuration, with {0} replaced by the requested logger name,
        /// giving one File appender at warning level.
        /// </summary>
        private const string _defaultLoggerConfigXml = "<Logger name=\"{0}\"><Appender type=\"File\" level=\"warning\"></Appender></Logger>";
        /// <summary>
        /// Output format handed to NSpring for every file and console logger built here, including
        /// the console loggers created as fallbacks.
        /// </summary>
        private const string _defaultFileLogFormat = "{ts} [{ti:6w;ra}] {levelName:uc;10w} - {msg}\r";
        /// <summary>
        /// Buffer size and auto-flush interval are applied to each top-level logger created here,
        /// but not to the children of a composite.
        /// </summary>
        private const int _defaultBufferSize = 1000;
        private const bool _defaultIsBufferingEnabled = true;
        private const int _defaultAutoFlushInterval = 300;
        /// <summary>
        /// Volatile so GetLogger, which reads this inside its lock, sees a value set from another
        /// thread without that lock.
        /// </summary>
        private static volatile bool _enableConsoleLoggerFallback = false;
        /// <summary>
        /// Maps a logger name to the LoggerBase wrapper returned for it. GetLogger writes it under
        /// the registry lock, and CloseAllLoggers empties it.
        /// </summary>
        private static Hashtable loggerTable = new Hashtable();
        private LogManager() { }

        /// <summary>
        /// A boolean flag which defines whether the logger should fall back and use the console logger
        /// in case the configured logger fails. The default is false. 
        /// </summary>
        public static bool EnableConsoleLoggerFallback
        {
            set { _enableConsoleLoggerFallback = value; }
            get { return _enableConsoleLoggerFallback; }
        }

        /// <summary>
        /// Handlers receive a null sender and change a path by assigning Value on the arguments
        /// they are given.
        /// </summary>
        public delegate void InitializeLogParameterEventHandler(object sender, LogInitializeParameterEventArgs e);

        /// <summary>
        /// Raised only while building File appenders, before the NSpring file logger exists, so a
        /// handler can redirect where the log and archive go.
        /// </summary>
        public static event InitializeLogParameterEventHandler ModifyLogParameter;

        /// <summary>
        /// Carries one configurable path to ModifyLogParameter handlers. Key is "Filename" or
        /// "Archive", Value holds the configured path, and Value2 holds the matching
        /// "Unprocessed..." property.
        /// </summary>
        public class LogInitializeParameterEventArgs
        {
            private string _key;
            private object _value;
            private object _value2;
            private string _logtype;
            private string _logName;

            public LogInitializeParameterEventArgs(string key, object value, object value2, string logtype, string logName)
            {
                this._key = key;
                this._value = value;
                this._value2 = value2;
                this._logtype = logtype;
                this._logName = logName;
            }

            public string Key
            {
                get
                {
                    return this._key;
                }
            }

            /// <summary>
            /// After the handlers run, GetLogger reads this back with "as string", so a handler
            /// that stores a non-string value leaves the path null.
            /// </summary>
            public object Value
            {
                get
                {
                    return this._value;
                }
                set
                {
                    this._value = value;
                }
            }

            /// <summary>
            /// Settable by handlers, but GetLogger never reads it back after raising the event.
            /// </summary>
            public object Value2
            {
                get
                {
                    return this._value2;
                }
                set
                {
                    this._value2 = value;
                }
            }

            public string LogType
            {
                get
                {
                    return this._logtype;
                }
            }

            /// <summary>
            /// The name of the logger being created.
            /// </summary>
            public string LogName
            {
                get
                {
                    return this._logName;
                }
            }
        }

        /// <summary>
        /// Returns the cached wrapper when the name is already registered with NSpring. Otherwise
        /// it builds, opens and registers a logger from configuration and caches it. The lock
        /// covers the whole check-then-create sequence, so concurrent callers asking for the same
        /// name cannot both build one.
        /// </summary>
        public static ILog GetLogger(string name)
        {
            // Same lock object as FlushAllLoggers, so a flush never iterates the registry while a
            // logger is being added.
            lock (NSpring.Logging.LoggerRegistry.DefaultInstance)
            {
                if (NSpring.Logging.LoggerRegistry.DefaultInstance.LoggerNameExists(name))
                    return loggerTable[name] as LoggerBase;

                // A missing section, or one of another type, yields null because of the "as" cast.
                LogSettings configurationSection = ConfigurationManager.GetSection("VideoOS.Diagnostics.Logging") as LogSettings;

                // Builds a section holding just the default entry for this name, so the lookup
                // below finds it.
                if (configurationSection == null)
                {
                    // There is no configuration file. Add defaults.
                    configurationSection = new LogSettings();
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(string.Format(System.Globalization.CultureInfo.InvariantCulture, _defaultLoggerConfigXml, name));
                    configurationSection.Loggers.Add(name, new VideoOS.Diagnostics.Logging.Configuration.Logger(doc.SelectSingleNode("Logger")));
                }

                Configuration.Logger loggerConfig = configurationSection.Loggers[name];
                // A missing entry or an entry with zero appenders both fall back to the default,
                // so from here on at least one appender exists.
                if (loggerConfig == null || loggerConfig.Appenders.Count == 0)
                {
                    // No logger configuration found. Use the default.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(string.Format(System.Globalization.CultureInfo.InvariantCulture, _defaultLoggerConfigXml, name));
                    loggerConfig = new VideoOS.Diagnostics.Logging.Configuration.Logger(doc.SelectSingleNode("Logger"));
                }

                LoggerBase newLogger = null;
                NSpring.Logging.Logger logger = null;

                // For one appender the NSpring APIs will handle the logging.
                if (loggerConfig.Appenders.Count == 1)
                {
                    // With exactly one appender, a single NSpring logger does the work and no
                    // composite is needed.
                    switch (loggerConfig.Appenders[0].AppenderType)
                    {
                        case AppenderTypes.File:
                            {
                                // Convert.ToString returns an empty string for a missing (null)
                                // property, so absent keys become "" rather than null.
                                string fileLogPath = Convert.ToString(loggerConfig.Appenders[0].Properties["FileName"], System.Globalization.CultureInfo.InvariantCulture);
                                string fileFilter = Convert.ToString(loggerConfig.Appenders[0].Properties["UnprocessedFileName"], System.Globalization.CultureInfo.InvariantCulture);
                                string archivePath = Convert.ToString(loggerConfig.Appenders[0].Properties["Archive"], System.Globalization.CultureInfo.InvariantCulture);
                                string archiveFilter = Convert.ToString(loggerConfig.Appenders[0].Properties["UnprocessedArchive"], System.Globalization.CultureInfo.InvariantCulture);

                                // Handlers run twice, first for the log path and then for the
                                // archive path, and each updated Value replaces the local
                                // variable.
                                if (ModifyLogParameter != null)
                                {
                                    LogInitializeParameterEventArgs e = new LogInitializeParameterEventArgs("Filename",
                                        fileLogPath, fileFilter, (loggerConfig.Appenders[0].AppenderType).ToString(), name);
                                    ModifyLogParameter.Invoke(null, e);
                                    fileLogPath = e.Value as string;
                                    e = new LogInitializeParameterEventArgs("Archive", archivePath,
                                        archiveFilter, (loggerConfig.Appenders[0].AppenderType).ToString(), name);
                                    ModifyLogParameter.Invoke(null, e);
                                    archivePath = e.Value as string;
                                }

                                try
                                {
                                    // Done before any setting is applied, because the level and
                                    // buffering below go onto the object this call returns.
                                    logger = NSpring.Logging.Logger.CreateFileLogger(fileLogPath, _defaultFileLogFormat);
                                }
                                catch (OutOfMemoryException)
                                {
                                    // Out-of-memory is rethrown ahead of the general handlers in
                                    // every try block here, so it never triggers the console
                                    // fallback or the swallowing catch.
                                    throw;
                                }
                                catch (NotSupportedException)
                                {
                                    // This break leaves the switch and skips the registration
                                    // further down, because CreateConsoleLogger registers the
                                    // console logger under this name itself.
                                    if (_enableConsoleLoggerFallback)
                                    {
                                        newLogger = CreateConsoleLogger(name, logger, loggerConfig);
                                        break;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }

                                // Level and buffering are set before Open, together with the
                                // archive settings below.
                                logger.Level = loggerConfig.Appenders[0].LogLevel;
                                logger.IsContextEnabled = true;
                                logger.IsBufferingEnabled = true;
                                logger.BufferSize = _defaultBufferSize;
                                logger.AutoFlushInterval = _defaultAutoFlushInterval;


                                // Archiving is turned on only when the configuration or a handler
                                // supplied a non-empty archive directory.
                                if (!string.IsNullOrEmpty(archivePath))
                                {
                                    NSpring.Logging.Loggers.FileLogger fileLogger = logger as NSpring.Logging.Loggers.FileLogger;
                                    fileLogger.IsArchivingEnabled = true;
                                    fileLogger.ArchiveDirectoryPath = archivePath;
                                    try
                                    {
                                        // MaxSize is read as megabytes, so "10" becomes 10 * 1024
                                        // * 1024 = 10485760 bytes. A missing value converts to 0.
                                        // Non-numeric text throws and is swallowed, leaving the
                                        // library's size in place. Integer arithmetic is unchecked
                                        // by default, so 2048 or more wraps past int range instead
                                        // of throwing.
                                        fileLogger.MaximumFileSize = Convert.ToInt32(loggerConfig.Appenders[0].Properties["MaxSize"], System.Globalization.CultureInfo.InvariantCulture) * 1024 * 1024; ;
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch
                                    {
                                    }
                                }

                                try
                                {
                                    // Open is where the file is first touched, so failures that
                                    // CreateFileLogger did not catch surface here and get the same
                                    // fallback treatment.
                                    logger.Open();
                                }
                                catch (OutOfMemoryException)
                                {
                                    throw;
                                }
                                catch  // Could not open log file for some reason.
                                {
                                    if (_enableConsoleLoggerFallback)
                                    {
                                        newLogger = CreateConsoleLogger(name, logger, loggerConfig);
                                        break;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                                // The name is registered only after a successful Open, so without
                                // fallback a failure leaves nothing registered and the next call
                                // tries again.
                                NSpring.Logging.LoggerRegistry.DefaultInstance.AddLogger(name, logger);
                                newLogger = new VideoOS.Diagnostics.Logging.Loggers.FileLogger(logger as NSpring.Logging.Loggers.FileLogger);
                                break;
                            }
                        case AppenderTypes.Console:
                            {
                                // A Console appender uses the same helper as the fallback path, so
                                // the level comes from this single appender.
                                newLogger = CreateConsoleLogger(name, logger, loggerConfig);
                                break;
                            }
                        case AppenderTypes.EventLog:
                            {
                                newLogger = CreateEventLogLogger(name, logger, loggerConfig);
                                break;
                            }
                    }
                }
                else// Create a composite logger
                {
                    // Each configured appender becomes a child of one NSpring composite, and only
                    // that composite is registered and opened.
                    VideoOS.Diagnostics.Logging.Loggers.CompositeLogger compositelogger = new VideoOS.Diagnostics.Logging.Loggers.CompositeLogger(new NSpring.Logging.Loggers.CompositeLogger());
                    foreach (VideoOS.Diagnostics.Logging.Configuration.Appender app in loggerConfig.Appenders)
                    {

                        switch (app.AppenderType)
                        {
                            case AppenderTypes.File:
                                {
                                    // Here only the log path goes through ModifyLogParameter, once
                                    // per File appender. The archive path is used exactly as
                                    // configured.
                                    string fileLogPath = Convert.ToString(app.Properties["FileName"], System.Globalization.CultureInfo.InvariantCulture);
                                    string fileFilter = Convert.ToString(app.Properties["UnprocessedFileName"], System.Globalization.CultureInfo.InvariantCulture);
                                    string archivePath = Convert.ToString(app.Properties["Archive"], System.Globalization.CultureInfo.InvariantCulture);

                                    if (ModifyLogParameter != null)
                                    {
                                        LogInitializeParameterEventArgs e = new LogInitializeParameterEventArgs(
                                            "Filename",
                                            fileLogPath, fileFilter,
                                            (app.AppenderType).ToString(), name);
                                        ModifyLogParameter.Invoke(null, e);
                                        fileLogPath = e.Value as string;
                                    }

                                    try
                                    {
                                        logger = NSpring.Logging.Logger.CreateFileLogger(fileLogPath, _defaultFileLogFormat);
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch (NotSupportedException)
                                    {
                                        if (_enableConsoleLoggerFallback)
                                        {
                                            // The console logger replaces only this appender, and
                                            // break leaves the inner switch, so the loop goes on
                                            // to the next appender.
                                            logger = NSpring.Logging.Logger.CreateConsoleLogger(_defaultFileLogFormat);
                                            logger.Level = app.LogLevel;
                                            compositelogger.AddChild(logger);
                                            break;
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(archivePath))
                                    {
                                        NSpring.Logging.Loggers.FileLogger fileLogger = logger as NSpring.Logging.Loggers.FileLogger;
                                        fileLogger.IsArchivingEnabled = true;
                                        fileLogger.ArchiveDirectoryPath = archivePath;
                                        try
                                        {
                                            fileLogger.MaximumFileSize = Convert.ToInt32(app.Properties["MaxSize"], System.Globalization.CultureInfo.InvariantCulture) * 1024 * 1024; ;
                                        }
                                        catch (OutOfMemoryException)
                                        {
                                            throw;
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // Children get only their own level. Buffering, context and
                                    // flush settings are applied to the composite root below.
                                    logger.Level = app.LogLevel;
                                    compositelogger.AddChild(logger);

                                    break;
                                }
                            case AppenderTypes.Console:
                                {
                                    // Console children are created directly and are neither opened
                                    // nor registered on their own.
                                    logger = NSpring.Logging.Logger.CreateConsoleLogger(_defaultFileLogFormat);
                                    logger.Level = app.LogLevel;
                                    compositelogger.AddChild(logger);
                                    break;
                                }
                            case AppenderTypes.EventLog:
                                {
                                    // The event source name comes from the appender's "LogName"
                                    // property.
                                    string sourceName = Convert.ToString(app.Properties["LogName"], System.Globalization.CultureInfo.InvariantCulture);
                                    logger = NSpring.Logging.Logger.CreateWindowsEventLogger(sourceName);
                                    logger.Level = app.LogLevel;
                                    compositelogger.AddChild(logger);
                                    break;
                                }
                        }
                    }

                    // Unlike the single-appender path, the composite is registered before Open, so
                    // its name is already in the registry if opening fails.
                    NSpring.Logging.LoggerRegistry.DefaultInstance.AddLogger(name, compositelogger.LoggerInstance);
                    compositelogger.LoggerInstance.IsContextEnabled = true;
                    compositelogger.LoggerInstance.IsBufferingEnabled = true;
                    compositelogger.LoggerInstance.BufferSize = _defaultBufferSize;
                    compositelogger.LoggerInstance.AutoFlushInterval = _defaultAutoFlushInterval;

                    try
                    {
                        compositelogger.LoggerInstance.Open();
                        newLogger = compositelogger;
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch // Could not open log file for some reason.
                    {
                        // On failure the whole composite is replaced by one console logger whose
                        // level is taken from the first appender.
                        if (_enableConsoleLoggerFallback)
                            newLogger = CreateConsoleLogger(name, logger, loggerConfig);
                        else
                            throw;
                    }
                }

                // Caching the wrapper makes later calls for this name return this same instance
                // through the early return at the top.
                loggerTable.Add(name, (LoggerBase)newLogger);
                return newLogger;
            }
        }

        /// <summary>
        /// The incoming logger argument is overwritten immediately, so whatever the caller passed
        /// is ignored. The console logger is configured, opened and registered under the name, and
        /// the level is always taken from the first appender.
        /// </summary>
        private static LoggerBase CreateConsoleLogger(string name, NSpring.Logging.Logger logger, Configuration.Logger loggerConfig)
        {
            logger = NSpring.Logging.Logger.CreateConsoleLogger(_defaultFileLogFormat);
            logger.Level = loggerConfig.Appenders[0].LogLevel;
            logger.IsContextEnabled = true;
            logger.IsBufferingEnabled = true;
            logger.BufferSize = _defaultBufferSize;
            logger.AutoFlushInterval = _defaultAutoFlushInterval;
            logger.Open();
            NSpring.Logging.LoggerRegistry.DefaultInstance.AddLogger(name, logger);
            return new VideoOS.Diagnostics.Logging.Loggers.ConsoleLogger(logger as NSpring.Logging.Loggers.ConsoleLogger);
        }

        /// <summary>
        /// Same sequence as CreateConsoleLogger, except that the target is the Windows event log
        /// whose source is named by the first appender's "LogName" property.
        /// </summary>
        private static LoggerBase CreateEventLogLogger(string name, NSpring.Logging.Logger logger, Configuration.Logger loggerConfig)
        {
            string sourceName = Convert.ToString(loggerConfig.Appenders[0].Properties["LogName"], System.Globalization.CultureInfo.InvariantCulture);
            logger = NSpring.Logging.Logger.CreateWindowsEventLogger(sourceName);
            logger.Level = loggerConfig.Appenders[0].LogLevel;
            logger.IsContextEnabled = true;
            logger.IsBufferingEnabled = true;
            logger.BufferSize = _defaultBufferSize;
            logger.AutoFlushInterval = _defaultAutoFlushInterval;
            logger.Open();
            NSpring.Logging.LoggerRegistry.DefaultInstance.AddLogger(name, logger);
            return new VideoOS.Diagnostics.Logging.Loggers.WindowsEventLogger(logger as NSpring.Logging.Loggers.WindowsEventLogger);
        }

        /// <summary>
        /// Closes all loggers.
        /// </summary>
        public static void CloseAllLoggers()
        {
            // After NSpring closes every registered logger, the wrapper table is emptied so no
            // cached wrapper is returned for a closed logger.
            LoggerRegistry.CloseAll();
            loggerTable.Clear();
        }

        /// <summary>
        /// Flushes all loggers.
        /// </summary>
        public static void FlushAllLoggers()
        {
            // Holding the registry lock keeps GetLogger from adding a logger while this loop walks
            // the collection.
            lock (LoggerRegistry.DefaultInstance)
            {
                foreach (NSpring.Logging.Logger logger in LoggerRegistry.DefaultInstance.Loggers)
                    logger.Flush();
            }
        }
    }
}

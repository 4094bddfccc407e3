/*
 * Builds the ILogConfiguration that LoggerFactory consumes by merging a JSON document with
 * per-process IAdHocLogConfiguration settings. The JSON comes either from a stream, read at
 * construction, or from a file beside the executing assembly, read on first use. Either way it is
 * deserialized into PersistedLogConfiguration once and cached. LogAsync,
 * MessageSuppressingKeyWords and TargetConfigurations all go through EnsureConfiguration, so a
 * missing file first surfaces as FileNotFoundException on the first property read.
 * TargetConfigurations wraps each persisted section in a private adapter that adds a name and, for
 * file targets, resolves the full log path against the ad-hoc base folder. The two public
 * subclasses expose the protected file and stream constructors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Class provides subsystem wide logging configuration
    /// </summary>
    /// <remarks>
    /// This class probably exists for no good reason, but it might be revisited in the future. It would be best deleted in time. 
    /// </remarks>
    public class LogConfigurationProvider : ILogConfiguration
    {
        /// <summary>
        /// Deserialized JSON: filled eagerly by the stream constructor or on first use by
        /// EnsureConfiguration, and never reloaded afterwards.
        /// </summary>
        private PersistedLogConfiguration _persistedLogConfiguration = null;
        /// <summary>
        /// Built once on the first read of TargetConfigurations, so later changes in the ad-hoc
        /// settings are not reflected in an existing instance.
        /// </summary>
        private IEnumerable<ITargetConfiguration> _targetConfigurations = null;
        /// <summary>
        /// Left null by the stream constructor; if EnsureConfiguration ever has to load, it then
        /// falls back to the default file beside the assembly.
        /// </summary>
        private string _configFilePath;
        private readonly IAdHocLogConfiguration _adHocLogConfiguration;

        /// <summary>
        /// Default constructor
        /// </summary>
        public LogConfigurationProvider(IAdHocLogConfiguration adHocLogConfiguration) 
            : this(adHocLogConfiguration, Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "VideoOS.Log.Config"))
        {
        }

        /// <summary>
        /// Constructor provided for testability
        /// </summary>
        /// <param name="configFilePath">Path to the file containing logging configuration</param>
        protected LogConfigurationProvider(IAdHocLogConfiguration adHocLogConfiguration, string configFilePath) 
        {
            // Only the path is stored here; the file is not opened or checked until a
            // configuration property is first read.
            _configFilePath = configFilePath;
            _adHocLogConfiguration = adHocLogConfiguration;
        }

        /// <summary>
        /// Constructor provided for testability
        /// </summary>
        /// <param name="stream">Stream containing configuration, typically a stream based on a string. </param>
        protected LogConfigurationProvider(IAdHocLogConfiguration adHocLogConfiguration, Stream stream)
        {
            _adHocLogConfiguration = adHocLogConfiguration;
            // The depth limit of 128 is set on both the serializer and the reader, so JSON nested
            // deeper than that fails with an exception instead of being read.
            var serializer = new JsonSerializer
            {
                MaxDepth = 128
            };

            // Disposing the StreamReader also closes the caller's stream, so that stream cannot be
            // reused after construction.
            using (var streamReader = new StreamReader(stream))
            {
                using (var reader = new JsonTextReader(streamReader) { MaxDepth = 128 })
                {
                    // Parsed immediately, so malformed JSON fails in this constructor rather than
                    // on the first property access, as it does with the file constructor.
                    _persistedLogConfiguration = serializer.Deserialize<PersistedLogConfiguration>(reader);
                }
            }
        }

        /// <summary>
        /// Returns the logging configuration
        /// </summary>
        public IEnumerable<ITargetConfiguration> TargetConfigurations
        {
            get
            {
                // If building the list throws, nothing is cached and the next read tries again.
                return _targetConfigurations ?? (_targetConfigurations = GetTargetConfigurations());
            }
        }

        /// <summary>
        /// Returns whether to activate asynchronous logging or not.
        /// </summary>
        public bool LogAsync
        {
            get
            {
                // Forces the load; with the file constructor this is where a missing file throws.
                EnsureConfiguration();
                return _persistedLogConfiguration.LogAsync;
            }
        }

        /// <summary>
        /// The message to match with
        /// </summary>
        public IEnumerable<string> MessageSuppressingKeyWords
        {
            get
            {
                EnsureConfiguration();
                // Defaults to an empty list when the JSON omits the key; LoggerFactory adds one
                // suppression filter per entry to every rule.
                return _persistedLogConfiguration.MessageSuppressingKeyWords;
            }
        }

        /// <summary>
        /// Convenience method for enabling lazy loaded configuration source
        /// </summary>
        private void EnsureConfiguration()
        {
            // Loads at most once; later calls return immediately because the cached object is
            // non-null.
            if (_persistedLogConfiguration == null)
            {
                // Same default location as the public constructor: the executing assembly's
                // directory joined with VideoOS.Log.Config.
                string storedConfigFilePath = _configFilePath ?? Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "VideoOS.Log.Config");
                if (!File.Exists(storedConfigFilePath))
                {
                    // The exception message is the full path that was tried.
                    throw new FileNotFoundException(storedConfigFilePath);
                }
                var serializer = new JsonSerializer
                {
                    MaxDepth = 128,
                };

                using (var s = File.OpenRead(storedConfigFilePath))
                {
                    using (var reader = new JsonTextReader(new StreamReader(s)) { MaxDepth = 128 })
                    {
                        // Assigned only after a successful parse, so a failed read leaves the
                        // field null and the next property access retries the load.
                        _persistedLogConfiguration = serializer.Deserialize<PersistedLogConfiguration>(reader);
                    }
                }
            }
        }

        /// <summary>
        /// The logging configuration
        /// </summary>
        /// <returns></returns>
        private IEnumerable<ITargetConfiguration> GetTargetConfigurations()
        {
            // A fresh list per call; it can end up empty, in which case LoggerFactory creates no
            // targets or rules.
            List<ITargetConfiguration> retval = new List<ITargetConfiguration>();
            EnsureConfiguration();

            // The main file target needs the JSON section, a non-null FileLogName and LogToFileLog
            // set to true; if any of these is missing, the target is left out without an error.
            if (_persistedLogConfiguration.FileTargetConfiguration != null && _adHocLogConfiguration.FileLogName != null && _adHocLogConfiguration.LogToFileLog)
            {
                retval.Add(new FileTargetConfigurationImpl(_persistedLogConfiguration.FileTargetConfiguration, _adHocLogConfiguration.LogBaseFolder, _adHocLogConfiguration.FileLogName));
            }

            // Console needs only the JSON section and LogToConsoleLog, since it has no file name.
            if (_persistedLogConfiguration.ConsoleTargetConfiguration != null && _adHocLogConfiguration.LogToConsoleLog) 
            {
                retval.Add(new ConsoleTargetConfigurationImpl(_persistedLogConfiguration.ConsoleTargetConfiguration));
            }

            // The additional target's logger name comes from the ad-hoc settings, while its Name
            // comes from the JSON section.
            if (_persistedLogConfiguration.AdditionalFileTargetConfiguration != null && _adHocLogConfiguration.AdditionalFileLogName != null && _adHocLogConfiguration.LogToAdditionalFileLog)
            {
                retval.Add(new AdditionalFileTargetConfigurationImpl(_persistedLogConfiguration.AdditionalFileTargetConfiguration, _adHocLogConfiguration.AdditionalFileTargetLoggerName, _adHocLogConfiguration.LogBaseFolder, _adHocLogConfiguration.AdditionalFileLogName));
            }

            // Built in the order file, console, additional; LoggerFactory reorders the list so
            // that distinct-logger targets come first.
            return retval;
        }

        /// <summary>
        /// Adapter for the main file target; LoggerFactory routes every logger name to it.
        /// </summary>
        private class FileTargetConfigurationImpl : FileTargetConfigurationBaseImpl, IFileTargetConfiguration
        {
            public FileTargetConfigurationImpl(FileTargetConfiguration config, string baseFolder, string logFileName) : base(config, baseFolder, logFileName)
            {
            }

            /// <summary>
            /// Becomes the NLog target name in LoggerFactory.
            /// </summary>
            public override string Name => "File Logger";
        }
        /// <summary>
        /// Adapter for the console section that adds only a fixed name on top of the level.
        /// </summary>
        private class ConsoleTargetConfigurationImpl : TargetConfigurationImpl, IConsoleTargetConfiguration
        {

            public ConsoleTargetConfigurationImpl(ConsoleTargetConfiguration config) : base(config)
            {
            }

            public override string Name => "Console Logger";
        }

        /// <summary>
        /// Adapter for the additional file section; LoggerFactory uses LoggerName as the rule's
        /// logger-name pattern, so only that logger's events reach this file.
        /// </summary>
        private class AdditionalFileTargetConfigurationImpl : FileTargetConfigurationBaseImpl, IAdditionalFileTargetConfiguration, IDistinctLoggerTarget
        {
            private AdditionalFileTargetConfiguration _config;
            public AdditionalFileTargetConfigurationImpl(AdditionalFileTargetConfiguration config, string loggerName, string baseFolder, string logFileName ) : base(config, baseFolder, logFileName)
            {
                _config = config;
                LoggerName = loggerName;
            }

            /// <summary>
            /// Read from the JSON Name; when ordering rules, LoggerFactory treats a Name of "*" as
            /// not distinct.
            /// </summary>
            public override string Name => _config.Name;
            public string LoggerName { get; }
        }

        /// <summary>
        /// Shared file-target logic: path resolution, archive flag, size and retention, all read
        /// from the persisted section on each access.
        /// </summary>
        private abstract class FileTargetConfigurationBaseImpl : TargetConfigurationImpl, IFileTargetConfigurationBase
        {
            private FileTargetConfigurationBase _config;
            private readonly string _baseFolder;
            private readonly string _logFileName;
            public FileTargetConfigurationBaseImpl(FileTargetConfigurationBase config, string baseFolder, string logFileName) : base(config)
            {
                _config = config;
                _baseFolder = baseFolder;
                _logFileName = logFileName;
            }
            /// <summary>
            /// Get logging folder from configuration
            /// </summary>
            public string LogFilePath
            {
                get
                {
                    // Forward slashes become backslashes and a missing LogFolder becomes empty,
                    // e.g. "~/logs" turns into "~\logs".
                    string logPathName = _config.LogFolder?.Replace("/", "\\", StringComparison.OrdinalIgnoreCase) ?? string.Empty;

                    // Expands %VAR% tokens, so a folder such as %ProgramData%\Logs becomes rooted
                    // and takes the branch below.
                    logPathName = Environment.ExpandEnvironmentVariables(logPathName);

                    // A rooted folder ignores the base folder entirely and is only joined with the
                    // file name.
                    if (System.IO.Path.IsPathRooted(logPathName))
                    {
                        return Path.Combine(logPathName, _logFileName);
                    }
                    else if (logPathName.StartsWith("~", StringComparison.Ordinal))
                    {
                        // Strips the leading ~ and then one backslash, so "~\logs" becomes "logs".
                        // Without removing the backslash, Path.Combine would treat "\logs" as
                        // rooted and drop the base folder.
                        logPathName = logPathName.Substring(1);

                        if (logPathName.StartsWith("\\", StringComparison.Ordinal))
                        {
                            logPathName = logPathName.Substring(1);
                        }

                    }
                    // Reached for any folder that is not rooted, including an empty one and the ~
                    // form; in these cases the ad-hoc base folder must be absolute.
                    if (!System.IO.Path.IsPathRooted(_baseFolder))
                    {
                        throw new Exception("Basefolder must be rooted");
                    }

                    // Example: base C:\Data, LogFolder "~/logs" and file app.log give
                    // C:\Data\logs\app.log; an empty LogFolder gives C:\Data\app.log.
                    return Path.Combine(_baseFolder, logPathName, _logFileName);
                }
            }

            public bool Archive
            {
                get
                {
                    // When false, LoggerFactory sets neither a size limit nor daily archiving for
                    // this file.
                    return _config.Archive;
                }
            }

            /// <summary>
            /// Get max number of days to keep archived logfiles
            /// </summary>
            public int RetentionTimeDays
            {
                get
                {
                    // LoggerFactory uses this value as MaxArchiveDays and doubles it for
                    // MaxArchiveFiles.
                    return _config.RetentionTimeDays;
                }
            }

            /// <summary>
            /// Get the max size of a log file in bytes until its rolled over or archived depending on archive flag
            /// </summary>
            public long ArchiveAboveSize
            {
                get
                {
                    // A size left at zero or unset in the JSON falls back to 1,000,000 bytes, so
                    // turning Archive on without a size still rolls files at that point.
                    if (_config.ArchiveAboveSize == 0)
                    {
                        return 1000000; // Default to 1 MB
                    }
                    return _config.ArchiveAboveSize;
                }
            }
        }

        /// <summary>
        /// Common base: the level is read from the persisted section, and JSON without a LogLevel
        /// leaves it at Debug, the enum's first member.
        /// </summary>
        private abstract class TargetConfigurationImpl : ITargetConfiguration
        {
            private TargetConfiguration _config = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="config">Configuration to base this instance on</param>
            public TargetConfigurationImpl(TargetConfiguration config)
            {
                this._config = config;
            }

            public LogLevels LogLevel
            {
                get { return _config.LogLevel; }
            }

            /// <summary>
            /// Each adapter supplies a name, which becomes the NLog target name.
            /// </summary>
            public abstract string Name { get; }
        }
    }

    /// <summary>
    /// Public wrapper exposing the protected file-path constructor, for config files outside the
    /// default location.
    /// </summary>
    public class LogConfigProviderWithFile : LogConfigurationProvider
    {
        public LogConfigProviderWithFile(IAdHocLogConfiguration adHocLogConfiguration, string configFilePath) : base(adHocLogConfiguration,configFilePath)
        {
        }
    }
    /// <summary>
    /// Public wrapper exposing the protected stream constructor; the stream is read and closed
    /// during construction.
    /// </summary>
    public class LogConfigProviderWithStream : LogConfigurationProvider
    {
        public LogConfigProviderWithStream(IAdHocLogConfiguration adHocLogConfiguration, Stream configStream) : base(adHocLogConfiguration,configStream)
        {
        }
    }
}

/*
 * Builds the logging configuration by combining a JSON document with settings supplied by the
 * caller. The JSON becomes a PersistedLogConfiguration in one of two ways: the stream constructor
 * reads it at once, and the path constructors read it from a file through EnsureConfiguration on
 * first access. GetTargetConfigurations then builds up to three target wrappers, for the file, the
 * console and the additional file. It adds each one only when its JSON section exists and the
 * ad-hoc settings enable it, and the list is cached on first read. The nested classes adapt the
 * JSON sections to the target interfaces and work out the final log file path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Newtonsoft.Json;

namespace VideoOS.Common.Logging
{
    public class LogConfigurationProvider : ILogConfiguration
    {
        /// <summary>
        /// Stays null until the stream constructor or EnsureConfiguration fills it, and every
        /// public getter loads it through EnsureConfiguration first.
        /// </summary>
        private PersistedLogConfiguration _persistedLogConfiguration = null;
        /// <summary>
        /// Caches the result of GetTargetConfigurations. After the first read, later changes to the
        /// ad-hoc settings are no longer seen.
        /// </summary>
        private IEnumerable<ITargetConfiguration> _targetConfigurations = null;
        /// <summary>
        /// Null when the stream constructor was used, which makes EnsureConfiguration fall back to
        /// the default file beside the assembly.
        /// </summary>
        private string _configFilePath = null;
        private IAdHocLogConfiguration _adHocLogConfiguration = null;

        /// <summary>
        /// Default ctor
        /// </summary>
        public LogConfigurationProvider(IAdHocLogConfiguration adHocLogConfiguration)
            : this(adHocLogConfiguration, Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "VideoOS.Log.Config"))
        {
        }
        /// <summary>
        /// Ctor for testing only
        /// </summary>
        /// <param name="configFilePath">specify a path to the config file</param>
        protected LogConfigurationProvider(IAdHocLogConfiguration adHocLogConfiguration, string configFilePath)
        {
            _configFilePath = configFilePath;
            _adHocLogConfiguration = adHocLogConfiguration;
        }

        /// <summary>
        /// Ctor for testing only
        /// </summary>
        /// <param name="stream">specify data as a stream</param>
        protected LogConfigurationProvider(IAdHocLogConfiguration adHocLogConfiguration, Stream stream)
        {
            _adHocLogConfiguration = adHocLogConfiguration;
            // The serializer and the reader both cap nesting at 128 levels, so deeper JSON makes
            // deserialization throw.
            var serializer = new JsonSerializer { MaxDepth = 128 };
            // Disposing the StreamReader also closes the caller's stream, so that stream cannot be
            // reused after construction.
            using (var sr = new StreamReader(stream))
            using (var jr = new JsonTextReader(sr) { MaxDepth = 128 })
            {
                // If the stream holds no JSON object, the field stays null and the first getter
                // then reads the default file instead.
                _persistedLogConfiguration = serializer.Deserialize<PersistedLogConfiguration>(jr);
            }
        }

        /// <inheritdoc/>
        public IEnumerable<ITargetConfiguration> TargetConfigurations => _targetConfigurations ??= GetTargetConfigurations();

        /// <inheritdoc/>
        public bool LogAsync { get { EnsureConfiguration(); return _persistedLogConfiguration.LogAsync; } }

        /// <inheritdoc/>
        public IEnumerable<string> MessageSuppressingKeyWords { get { EnsureConfiguration(); return _persistedLogConfiguration.MessageSuppressingKeyWords; } }

        /// <summary>
        /// Loads the file only while the field is null. Because the getters call this, a missing
        /// file shows up as a FileNotFoundException on first property access, not in the
        /// constructor.
        /// </summary>
        private void EnsureConfiguration()
        {
            if (_persistedLogConfiguration == null)
            {
                // Example: with the default constructor and the assembly in C:\App, this resolves
                // to C:\App\VideoOS.Log.Config.
                var filePath = _configFilePath ?? Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "VideoOS.Log.Config");
                if (!File.Exists(filePath))
                {
                    throw new FileNotFoundException(filePath);
                }
                var serializer = new JsonSerializer { MaxDepth = 128 };
                using (var stream = File.OpenRead(filePath))
                using (var sr = new StreamReader(stream))
                using (var jr = new JsonTextReader(sr) { MaxDepth = 128 })
                {
                    _persistedLogConfiguration = serializer.Deserialize<PersistedLogConfiguration>(jr);
                }
            }
        }

        /// <summary>
        /// Adds targets in a fixed order: file, console, additional file. The result is an empty
        /// list when no section is both present and enabled.
        /// </summary>
        private IEnumerable<ITargetConfiguration> GetTargetConfigurations()
        {
            var targetConfigurations = new List<ITargetConfiguration>();
            EnsureConfiguration();

            // The main file target needs the JSON section, a non-null file name and the enable
            // flag, so a null file name drops it even when it is enabled.
            if (_persistedLogConfiguration.FileTargetConfiguration != null && _adHocLogConfiguration.FileLogName != null && _adHocLogConfiguration.LogToFileLog)
            {
                targetConfigurations.Add(new FileTargetConfigurationImpl(_persistedLogConfiguration.FileTargetConfiguration, _adHocLogConfiguration.LogBaseFolder, _adHocLogConfiguration.FileLogName));
            }
            if (_persistedLogConfiguration.ConsoleTargetConfiguration != null && _adHocLogConfiguration.LogToConsoleLog)
            {
                targetConfigurations.Add(new ConsoleTargetConfigurationImpl(_persistedLogConfiguration.ConsoleTargetConfiguration));
            }
            // The additional file checks the same three conditions. Its logger name comes from the
            // ad-hoc settings, while its Name comes from the JSON section.
            if (_persistedLogConfiguration.AdditionalFileTargetConfiguration != null && _adHocLogConfiguration.AdditionalFileLogName != null && _adHocLogConfiguration.LogToAdditionalFileLog)
            {
                targetConfigurations.Add(new AdditionalFileTargetConfigurationImpl(_persistedLogConfiguration.AdditionalFileTargetConfiguration, _adHocLogConfiguration.AdditionalFileTargetLoggerName, _adHocLogConfiguration.LogBaseFolder, _adHocLogConfiguration.AdditionalFileLogName));
            }
            return targetConfigurations;
        }

        /// <summary>
        /// Wraps the main file section, and its fixed Name becomes the NLog target name in
        /// LoggerFactory.
        /// </summary>
        private class FileTargetConfigurationImpl : FileTargetConfigurationBaseImpl, IFileTargetConfiguration
        {
            public FileTargetConfigurationImpl(FileTargetConfiguration config, string baseFolder, string logFileName) : base(config, baseFolder, logFileName)
            {
            }
            public override string Name => "File Logger";
        }
        /// <summary>
        /// Console wrapper: only the log level comes from the JSON, along with a fixed name.
        /// </summary>
        private class ConsoleTargetConfigurationImpl : TargetConfigurationImpl, IConsoleTargetConfiguration
        {
            public ConsoleTargetConfigurationImpl(ConsoleTargetConfiguration config) : base(config)
            {
            }
            public override string Name => "Console Logger";
        }
        /// <summary>
        /// Also carries the logger name, which LoggerFactory uses as the rule pattern so that only
        /// that logger writes to this file.
        /// </summary>
        private class AdditionalFileTargetConfigurationImpl : FileTargetConfigurationBaseImpl, IAdditionalFileTargetConfiguration, IDistinctLoggerTarget
        {
            private AdditionalFileTargetConfiguration _config;
            public AdditionalFileTargetConfigurationImpl(AdditionalFileTargetConfiguration config, string loggerName, string baseFolder, string logFileName) : base(config, baseFolder, logFileName)
            {
                _config = config;
                LoggerName = loggerName;
            }

            /// <summary>
            /// Taken from the JSON section, so it is null when the section leaves out Name.
            /// </summary>
            public override string Name => _config.Name;
            public string LoggerName { get; }
        }

        /// <summary>
        /// Shared by both file wrappers. It keeps the base folder and file name from the ad-hoc
        /// settings and derives the path and archive values from the JSON section.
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
            public string LogFilePath
            {
                get
                {
                    //find all parts in the log path string
                    var logPath = _config.LogFolder?.Replace("/", "\\", StringComparison.OrdinalIgnoreCase) ?? string.Empty;
                    // A folder such as %ProgramData%\Logs expands to a rooted path. The file then
                    // goes directly there and the base folder is ignored.
                    logPath = Environment.ExpandEnvironmentVariables(logPath);
                    if (Path.IsPathRooted(logPath))
                    {
                        return Path.Combine(logPath, _logFileName);
                    }

                    // A leading ~ marks a path relative to the base folder. The ~ and one
                    // following backslash are removed, so ~/Logs becomes Logs after the slash
                    // conversion above.
                    if (logPath.StartsWith("~", StringComparison.Ordinal))
                    {
                        logPath = logPath.Substring(1);
                        if (logPath.StartsWith("\\", StringComparison.Ordinal))
                        {
                            logPath = logPath.Substring(1);
                        }
                    }
                    // This check runs only on the relative branch, so a rooted LogFolder works
                    // even when the base folder is null or relative.
                    if (!Path.IsPathRooted(_baseFolder))
                    {
                        throw new Exception("Basefolder must be rooted");
                    }

                    // Example: base C:\Data, LogFolder ~/Logs and file app.log give
                    // C:\Data\Logs\app.log, while an absent LogFolder gives C:\Data\app.log.
                    return Path.Combine(_baseFolder, logPath, _logFileName);
                }
            }

            public bool Archive => _config.Archive;

            public int RetentionTimeDays => _config.RetentionTimeDays;

            /// <summary>
            /// A size of 0, which is also the value when the JSON leaves it out, is replaced by
            /// 1000000.
            /// </summary>
            public long ArchiveAboveSize => _config.ArchiveAboveSize == 0 ? 1000000 : _config.ArchiveAboveSize;
        }

        /// <summary>
        /// Root of the wrappers: it holds the JSON section for the log level, and each subclass
        /// supplies its own Name.
        /// </summary>
        private abstract class TargetConfigurationImpl : ITargetConfiguration
        {
            private TargetConfiguration _config;

            public TargetConfigurationImpl(TargetConfiguration config)
            {
                _config = config;
            }

            /// <summary>
            /// The JSON gives the level by name as a string. An absent value leaves the default,
            /// Debug, the first enum member.
            /// </summary>
            public LogLevels LogLevel => _config.LogLevel;

            public abstract string Name { get; }
        }
    }
}

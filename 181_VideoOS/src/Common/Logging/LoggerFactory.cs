/*
 * Turns an ILogConfiguration into an NLog setup and hands out Microsoft.Extensions.Logging loggers
 * from it. The constructor creates a private NLog LogFactory and adds one target and one rule per
 * target configuration through CreateAndAddTargets. Only then does it assign the finished
 * configuration to that factory. The Microsoft factory that wraps NLog is built on the first
 * CreateLogger call, and the string overload returns a no-op logger for categories starting with
 * Microsoft. Dispose releases the Microsoft factory only if it was built, then the NLog factory.
 */
using System;
using System.IO;
using System.Linq;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using NLog;
using NLog.Config;
using NLog.Extensions.Logging;
using NLog.Filters;

namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Provides loggers for various types.
    /// </summary>
    public class LoggerFactory : ILoggerFactory, Microsoft.Extensions.Logging.ILoggerFactory
    {
        private LoggingConfiguration _nLogConfiguration;
        private LogFactory _nLogFactory;
        /// <summary>
        /// Lazy, so the Microsoft factory and its NLog provider are created only when a logger is
        /// first requested.
        /// </summary>
        private Lazy<Microsoft.Extensions.Logging.ILoggerFactory> _loggerFactory;
        private bool _isDsposed;
        /// <summary>
        /// Shared by the console and file targets: a timestamp with offset, the thread id padded to
        /// 6, the upper-case level left-aligned in 10 columns, the message, then any exception.
        /// </summary>
        const string DefaultLayout = "${date:format=yyyy-MM-dd HH\\:mm\\:ss.fffzzz} [${threadid:padding=6}] ${level:uppercase=true:padding=-10} - ${message} ${exception:format=tostring}";

        /// <summary>
        /// Constructs a logger factory with configurations.
        /// </summary>
        public LoggerFactory(ILogConfiguration logConfiguration)
        {
            _nLogFactory = new LogFactory();
            _nLogConfiguration = new LoggingConfiguration(_nLogFactory);
            // The configuration is filled before it is assigned, so the factory receives all
            // targets and rules in one assignment.
            CreateAndAddTargets(_nLogConfiguration, logConfiguration);
            _nLogFactory.Configuration = _nLogConfiguration;
            // ShutdownOnDispose ties NLog's shutdown to disposal of this Microsoft factory, which
            // Dispose performs only if the factory was created.
            _loggerFactory = new Lazy<Microsoft.Extensions.Logging.ILoggerFactory>(() => Microsoft.Extensions.Logging.LoggerFactory.Create(builder => builder.AddNLog(_nLogConfiguration, new NLogProviderOptions() { ShutdownOnDispose = true, ReplaceLoggerFactory = true })));
        }

        /// <summary>
        /// Maps the four levels one to one. Any other value cast to LogLevels becomes Info.
        /// </summary>
        private static NLog.LogLevel GetLogLevel(ITargetConfiguration logConfiguration)
        {
            switch (logConfiguration.LogLevel)
            {
                case LogLevels.Debug: return NLog.LogLevel.Debug;
                case LogLevels.Info: return NLog.LogLevel.Info;
                case LogLevels.Warn: return NLog.LogLevel.Warn;
                case LogLevels.Error: return NLog.LogLevel.Error;
                default: return NLog.LogLevel.Info;
            }
        }
        /// <summary>
        /// For each target configuration this creates the NLog target, wraps it for async use if
        /// enabled, and adds it together with a rule whose minimum level comes from that
        /// configuration.
        /// </summary>
        private System.Collections.Generic.IEnumerable<NLog.Targets.Target> CreateAndAddTargets(NLog.Config.LoggingConfiguration nlogConfiguration, ILogConfiguration logConfiguration)
        {
            var targets = new System.Collections.Generic.List<NLog.Targets.Target>();
            // Configurations for which IsDistinct is true get key 0 and come first, and the stable
            // OrderBy keeps the rest in provider order. Rule order matters because a Final rule
            // stops NLog from checking later rules.
            var sortedTargetConfigurations = logConfiguration.TargetConfigurations.OrderBy(x => IsDistinct(x) ? 0 : 1);
            foreach (var targetConfiguration in sortedTargetConfigurations)
            {
                NLog.Targets.Target target = null;
                string loggerName;
                // Matched by interface. A configuration that implements none of the three throws,
                // and construction of the factory fails with it.
                switch (targetConfiguration)
                {
                    case IConsoleTargetConfiguration consoleConfig:
                        (target, loggerName) = CreateConsoleTarget(consoleConfig);
                        break;
                    case IFileTargetConfiguration fileConfig:
                        (target, loggerName) = CreateFileTarget(fileConfig);
                        break;
                    case IAdditionalFileTargetConfiguration addFileConfig:
                        (target, loggerName) = CreateFileTarget(addFileConfig);
                        break;
                    default:
                        throw new ArgumentException($"Unknown inheriter of ILogConfiguration: {logConfiguration.GetType()}");
                }
                target.Name = targetConfiguration.Name;
                // The async wrapper, when enabled, goes into the returned list, the rule and the
                // configuration below.
                var effectiveTarget = logConfiguration.LogAsync ? CreateAsyncTarget(target) : target;
                // The wrapper takes the same name, so the configuration holds one target under
                // that name whether async is on or off.
                effectiveTarget.Name = targetConfiguration.Name;
                targets.Add(effectiveTarget);
                // The level is a minimum: for example, Warn lets Warn and Error through.
                var loggingRule = new LoggingRule(loggerName, GetLogLevel(targetConfiguration), effectiveTarget);
                // Rules for a named logger are Final. Once such a logger's event matches, later
                // rules, including the * ones, are skipped.
                if (loggerName != "*")
                {
                    loggingRule.Final = true;
                }
                // Each keyword adds one suppressing filter, and an empty keyword list adds none.
                foreach (var keyWord in logConfiguration.MessageSuppressingKeyWords)
                {
                    loggingRule.Filters.Add(new MessageSuppressionByKeyWordFilter(keyWord));
                }
                // Allow logging if not explictly turned off...
                loggingRule.FilterDefaultAction = FilterResult.Log;
                nlogConfiguration.AddTarget(effectiveTarget);
                nlogConfiguration.LoggingRules.Add(loggingRule);
            }
            return targets;
        }

        /// <summary>
        /// True only for objects implementing IDistinctLoggerTarget whose Name is not *. Among the
        /// provider's classes shown, only the additional file wrapper implements that interface.
        /// </summary>
        private static bool IsDistinct(ITargetConfiguration targetConfiguration) => targetConfiguration is IDistinctLoggerTarget distinct && distinct.Name != "*";

        /// <summary>
        /// Main file target: the * pattern lets it receive events from every logger.
        /// </summary>
        private (NLog.Targets.Target target, string loggerName) CreateFileTarget(IFileTargetConfiguration fileTargetConfiguration)
        {
            var fileTarget = CreateFileTarget(fileTargetConfiguration as IFileTargetConfigurationBase);
            fileTarget.Layout = DefaultLayout;
            return (target: fileTarget, loggerName: "*");
        }
        /// <summary>
        /// Additional file target: the rule pattern is the configured logger name, so only that
        /// logger writes here.
        /// </summary>
        private (NLog.Targets.Target target, string loggerName) CreateFileTarget(IAdditionalFileTargetConfiguration fileTargetConfiguration)
        {
            var fileTarget = CreateFileTarget(fileTargetConfiguration as IFileTargetConfigurationBase);
            fileTarget.Layout = DefaultLayout;
            return (target: fileTarget, loggerName: fileTargetConfiguration.LoggerName);
        }

        /// <summary>
        /// Works out the file name first, because archiving takes its folder from that name.
        /// </summary>
        private NLog.Targets.FileTarget CreateFileTarget(IFileTargetConfigurationBase fileTargetConfiguration)
        {
            var logfile = GetFileName(fileTargetConfiguration);
            var target = new NLog.Targets.FileTarget { FileName = logfile };
            ConfigureArchiving(logfile, fileTargetConfiguration, target);
            return target;
        }

        /// <summary>
        /// The parameter is unused, since the console needs only the layout and the level comes
        /// from the rule.
        /// </summary>
        private (NLog.Targets.Target target, string loggerName) CreateConsoleTarget(IConsoleTargetConfiguration _)
        {
            var target = new NLog.Targets.ConsoleTarget
            {
                Layout = DefaultLayout,
            };
            return (target: target, loggerName: "*");
        }

        /// <summary>
        /// Queues up to 5000 events. When the queue is full, events are discarded rather than
        /// blocking the logging caller.
        /// </summary>
        private static NLog.Targets.Target CreateAsyncTarget(NLog.Targets.Target target) => new NLog.Targets.Wrappers.AsyncTargetWrapper
        {
            WrappedTarget = target,
            QueueLimit = 5000,
            OverflowAction = NLog.Targets.Wrappers.AsyncTargetWrapperOverflowAction.Discard
        };

        private void ConfigureArchiving(string logfile, IFileTargetConfigurationBase logConfiguration, NLog.Targets.FileTarget fileTarget)
        {
            var loggingFolder = Path.GetDirectoryName(logfile);
            // Archives go into an Archive subfolder beside the log file.
            var archiveFolder = Path.Combine(loggingFolder, "Archive");

            fileTarget.MaxArchiveFiles = logConfiguration.RetentionTimeDays * 2; // "Max 2x archive files per day, primary archive file + 1 archive file after 100MB size"
            var numberingLength = fileTarget.MaxArchiveFiles > 0 ? fileTarget.MaxArchiveFiles - 1 : 9999;
            // Example: RetentionTimeDays 7 gives MaxArchiveFiles 14, numberingLength 13 and the
            // placeholder {##}, while retention 0 gives 9999 and {####}.
            var numbering = "{" + new string(numberingLength.ToString().Select(x => '#').ToArray()) + "}";
            // For C:\Logs\app.log with retention 7, this gives app ({##}).log inside
            // C:\Logs\Archive.
            string archiveFilenameWithoutPath = $"{Path.GetFileNameWithoutExtension(logfile)} ({numbering}){Path.GetExtension(logfile)}";
            // -1 turns off size-based archiving when Archive is false.
            fileTarget.ArchiveAboveSize = logConfiguration.Archive ? logConfiguration.ArchiveAboveSize : -1;
            // When size archiving is on, a sequence number is added to the date, so several
            // archives from one day get different names.
            fileTarget.ArchiveNumbering = fileTarget.ArchiveAboveSize >= 0 ? NLog.Targets.ArchiveNumberingMode.DateAndSequence : NLog.Targets.ArchiveNumberingMode.Date;
            fileTarget.ConcurrentWrites = false;
            fileTarget.ArchiveEvery = logConfiguration.Archive ? NLog.Targets.FileArchivePeriod.Day : NLog.Targets.FileArchivePeriod.None;
            fileTarget.ArchiveFileName = Path.Combine(archiveFolder, archiveFilenameWithoutPath);
            fileTarget.ArchiveDateFormat = "yyyyMMdd";
            fileTarget.ArchiveFileKind = NLog.Targets.FilePathKind.Absolute;
            // Retention is limited both by age in days and by a file count of twice the days.
            fileTarget.MaxArchiveDays = logConfiguration.RetentionTimeDays;
            fileTarget.MaxArchiveFiles = logConfiguration.RetentionTimeDays * 2; // "Max 2x archive files per day, primary archive file + 1 archive file after 100MB size"
                                                                                 // This is not by day :( : https://nlog-project.org/config/?tab=target-file
        }

        /// <summary>
        /// A relative path goes under the machine-wide application data folder, for example
        /// C:\ProgramData on Windows.
        /// </summary>
        private static string GetFileName(IFileTargetConfigurationBase logConfiguration)
            => Path.IsPathRooted(logConfiguration.LogFilePath) ? logConfiguration.LogFilePath : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), logConfiguration.LogFilePath);


        /// <inheritdoc/>
        public Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName = "") => categoryName.StartsWith("Microsoft") ? NullLogger.Instance : _loggerFactory.Value.CreateLogger(categoryName);

        /// <inheritdoc/>
        public Microsoft.Extensions.Logging.ILogger CreateLogger<T>() => _loggerFactory.Value.CreateLogger<T>();

        /// <inheritdoc/>
        public Microsoft.Extensions.Logging.ILogger CreateLogger(Type type) => _loggerFactory.Value.CreateLogger(type);

        /// <summary>
        /// Dispose this log factory
        /// </summary>
        public void Dispose()
        {
            // After the first call, repeated Dispose calls do nothing.
            if (!_isDsposed)
            {
                // Checking IsValueCreated keeps Dispose from building the Microsoft factory just
                // to dispose it.
                if (_loggerFactory.IsValueCreated)
                {
                    _loggerFactory.Value.Dispose();
                }
                _nLogFactory?.Dispose();
                _isDsposed = true;
            }
        }

        /// <exception cref="NotSupportedException"></exception>
        public void AddProvider(Microsoft.Extensions.Logging.ILoggerProvider provider)
        {
            // Providers cannot be added, so any call here throws NotSupportedException.
            throw new NotSupportedException("Not supported.We add the factoryies directly into the IOC. We don't use providers.");
        }
    }
}

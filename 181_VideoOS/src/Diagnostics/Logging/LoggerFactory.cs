/*
 * Turns an ILogConfiguration into a private NLog LogFactory, with one target and one logging rule
 * per configured target. It hands out two kinds of logger from it: VideoOS ILog wrappers and
 * Microsoft.Extensions.Logging loggers. The constructor builds all targets and rules up front, so
 * configuration problems surface when the factory is created. The Microsoft logger factory and the
 * default ILog are created lazily from the same NLog configuration. Rules for named additional
 * loggers are ordered first and marked final, so their events stop there instead of also reaching
 * the catch-all rules. Dispose releases the Microsoft factory, if one was ever created, and then
 * the NLog factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Extensions.Logging;
using NLog.Conditions;
using NLog.Config;
using NLog.Extensions.Logging;
using NLog.Filters;
using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;

namespace VideoOS.Diagnostics.Logging
{
    public class LoggerFactory : ILoggerFactory, Microsoft.Extensions.Logging.ILoggerFactory
        // The Dispose and AddProvider methods are designed to support .NET 5 DI scenarios
    {
        /// <summary>
        /// Layout shared by all targets: local timestamp with offset, thread id padded to 6,
        /// upper-case level left-aligned in 10 characters, then the message and the full exception
        /// text.
        /// </summary>
        private const string DefaultLayout = "${date:format=yyyy-MM-dd HH\\:mm\\:ss.fffzzz} [${threadid:padding=6}] ${level:uppercase=true:padding=-10} - ${message} ${exception:format=tostring}";

        /// <summary>
        /// Bound to _nLogFactory and also passed to AddNLog, so Microsoft loggers write to the same
        /// targets.
        /// </summary>
        private NLog.Config.LoggingConfiguration _nLogConfiguration;
        /// <summary>
        /// A private factory rather than the global LogManager, so separate LoggerFactory instances
        /// keep separate targets.
        /// </summary>
        private NLog.LogFactory _nLogFactory;

        /// <summary>
        /// Created on the first CreateLogger call, from the same NLog configuration.
        /// </summary>
        private Lazy<Microsoft.Extensions.Logging.ILoggerFactory> _loggerFactory;
        /// <summary>
        /// Returned by CreateLog for a null or empty name and shared across those calls.
        /// </summary>
        private Lazy<ILog> _logger;
        private bool _isDsposed;

        /// <summary>
        /// Constructor
        /// </summary>
        public LoggerFactory(ILogConfiguration logConfiguration) 
        {
            _nLogFactory = new NLog.LogFactory();
            _nLogConfiguration = new NLog.Config.LoggingConfiguration(_nLogFactory);

            // Fills the configuration before it is assigned below; with LogConfigurationProvider,
            // reading TargetConfigurations here is where a missing config file throws.
            CreateAndAddTargets(_nLogConfiguration, logConfiguration);

            _nLogFactory.Configuration = _nLogConfiguration; //IMPORTANT: we need to apply the configuration on all instances

            _loggerFactory = new Lazy<Microsoft.Extensions.Logging.ILoggerFactory>(() =>
            {
                return Microsoft.Extensions.Logging.LoggerFactory.Create(builder =>
                {
                    // ShutdownOnDispose ties the NLog shutdown to disposing this Microsoft
                    // factory.
                    builder.AddNLog(_nLogConfiguration,
                        new NLogProviderOptions
                        {
                            ShutdownOnDispose = true,
                            ReplaceLoggerFactory = true
                        });
                });
            });

            _logger = new Lazy<ILog>(() =>
            {
                return new Logger(_nLogFactory.GetLogger("Default Logger"));
            });
        }

        private static NLog.LogLevel GetLogLevel(ITargetConfiguration logConfiguration)
        {
            switch (logConfiguration.LogLevel)
            {
                case LogLevels.Debug:
                    return NLog.LogLevel.Debug;
                case LogLevels.Info:
                    return NLog.LogLevel.Info;
                case LogLevels.Warn:
                    return NLog.LogLevel.Warn;
                case LogLevels.Error:
                    return NLog.LogLevel.Error;
                default:
                    // Values outside the four members fall back to Info, e.g. an integer 7 cast to
                    // LogLevels.
                    return NLog.LogLevel.Info;
            }
        }

        private IEnumerable<Target> CreateAndAddTargets(LoggingConfiguration nlogConfiguration, ILogConfiguration logConfiguration)
        {
            //meta: "*" should always be last! 
            var createdTargets = new List<Target>();
            // OrderBy is stable: distinct targets (key 0) move ahead of the rest (key 1) and each
            // group keeps the provider's order, so file, console, additional becomes additional,
            // file, console.
            foreach (var targetConfiguration in logConfiguration.TargetConfigurations.OrderBy(x=>IsDistinct(x)?0:1))
            {
                Target target;
                string loggerName;
                // The type tests choose both the creator and the logger-name pattern: console and
                // main file get "*", while the additional file gets its own LoggerName.
                if (targetConfiguration is IConsoleTargetConfiguration consoleTargetConfiguration)
                {
                    (target, loggerName) = CreateConsoleTarget(consoleTargetConfiguration);
                }
                else if (targetConfiguration is IFileTargetConfiguration fileTargetConfiguration)
                {
                    (target, loggerName) = CreateFileTarget(fileTargetConfiguration);
                }
                else if (targetConfiguration is IAdditionalFileTargetConfiguration additionalFileTargetConfiguration)
                {
                    (target, loggerName) = CreateFileTarget(additionalFileTargetConfiguration);
                }
                else
                {
                    // Any other ITargetConfiguration implementation stops construction with an
                    // ArgumentException.
                    throw new ArgumentException($"Unknown inheriter of {nameof(ILogConfiguration)}: {logConfiguration.GetType()}");
                }

                // Sets the name on the inner target; the async wrapper added next gets the same name.
                target.Name = targetConfiguration.Name;

                // LogAsync is read once per target; when it is true, the rule and the
                // configuration receive the wrapper rather than the inner target, so writes go
                // through its queue.
                if (logConfiguration.LogAsync)
                {
                    target = CreateAsyncTarget(target);
                    target.Name = targetConfiguration.Name;
                }

                createdTargets.Add(target);

                // The minimum level comes from GetLogLevel; the rule accepts that level and above.
                LoggingRule rule = new LoggingRule(loggerName, GetLogLevel(targetConfiguration), target); //meta: not the same as TargetConfiguration.LogLevel
                // Named-logger rules are final, so events they match do not continue to the later
                // "*" rules. Catch-all rules stay non-final, so every "*" target sees each event.
                if(loggerName != "*")
                    rule.Final = true; //meta: stop processing of subsequent rules

                // Every rule gets one filter per keyword, so suppression applies to all targets
                // alike; an empty keyword list adds no filters.
                foreach (var word in logConfiguration.MessageSuppressingKeyWords)
                {
                    rule.Filters.Add(new MessageSuppressionByKeyWordFilter(word));
                }

                rule.FilterDefaultAction = NLog.Filters.FilterResult.Log; //meta: log the event when no filter decides on it.

                // Targets and rules are added in the sorted order, which is the order in which
                // NLog evaluates the rules.
                nlogConfiguration.AddTarget(target);
                nlogConfiguration.LoggingRules.Add(rule);
            }

            return createdTargets;

            static bool IsDistinct(ITargetConfiguration targetConfiguration) => targetConfiguration is IDistinctLoggerTarget distinctLoggerTarget && distinctLoggerTarget.Name != "*";
        }

        private (Target target, string loggerName) CreateFileTarget(IFileTargetConfiguration fileTargetConfiguration)
        {
            // The cast selects the IFileTargetConfigurationBase overload instead of calling this
            // one again; the main file target listens to every logger name.
            FileTarget fileTarget = CreateFileTarget((IFileTargetConfigurationBase)fileTargetConfiguration);
            fileTarget.Layout = DefaultLayout;
            return (fileTarget, "*");
        }

        private (Target target, string loggerName) CreateFileTarget(IAdditionalFileTargetConfiguration fileTargetConfiguration)
        {
            // The same shared builder is used, but the returned pattern limits this file to
            // loggers named after its LoggerName.
            FileTarget fileTarget = CreateFileTarget((IFileTargetConfigurationBase)fileTargetConfiguration);
            fileTarget.Layout = DefaultLayout;
            return (fileTarget, fileTargetConfiguration.LoggerName);
        }


        private FileTarget CreateFileTarget(IFileTargetConfigurationBase fileTargetConfiguration)
        {
            var logFile = GetFileName(fileTargetConfiguration);
            var fileTarget = new FileTarget
            {
                FileName = logFile
            };

            ConfigureArchiving(logFile, fileTargetConfiguration, fileTarget);

            return fileTarget;
        }

        /// <summary>
        /// The parameter carries nothing beyond level and name, and the caller applies both.
        /// </summary>
        private (Target target, string loggerName) CreateConsoleTarget(IConsoleTargetConfiguration _)
        {
            var consoleTarget = new ConsoleTarget
            {
                Layout = DefaultLayout
            };

            return (consoleTarget, "*");

        }

        private static Target CreateAsyncTarget(Target target)
        {
            // The wrapper replaces the target; a new wrapper has no name, so the caller renames
            // it.
            target = new AsyncTargetWrapper()
            {
                WrappedTarget = target
            };

            var asyncTarget = (AsyncTargetWrapper)target;
            // At most 5000 events are queued; further events are dropped while the queue is full,
            // instead of blocking the caller.
            asyncTarget.QueueLimit = 5000;
            asyncTarget.OverflowAction = NLog.Targets.Wrappers.AsyncTargetWrapperOverflowAction.Discard;
            return target;
        }

        private void ConfigureArchiving(string logfile, IFileTargetConfigurationBase logConfiguration, FileTarget fileTarget)
        {
            // Archives go to an Archive subfolder beside the log file, e.g. C:\Data\logs\Archive
            // for C:\Data\logs\app.log.
            string archiveFilePath = Path.Combine(Path.GetDirectoryName(logfile), "Archive");

            fileTarget.MaxArchiveFiles = logConfiguration.RetentionTimeDays * 2; //setting MaxArchiveFiles to 0 i.e.not maintaining archive at all, won't remove an archived log immediately, rather it happens when next log comes which is crazy.
            // Example: 7 retention days give 14 files, so 13 has two digits and the mask is {##};
            // zero days give 9999 and {####}.
            int maxArchiveFiles = fileTarget.MaxArchiveFiles > 0 ? fileTarget.MaxArchiveFiles - 1 : 9999;
            string archiveNumberMask = "{" + new string(maxArchiveFiles.ToString().Select(x => '#').ToArray()) + "}";
            // Archive names look like app ({##}).log for app.log; NLog replaces the placeholder
            // when it archives.
            string archivedLogFile = $"{Path.GetFileNameWithoutExtension(logfile)} ({archiveNumberMask}){Path.GetExtension(logfile)}";
            // With Archive off, the size is -1, which selects Date numbering below. With Archive
            // on, the size comes from ArchiveAboveSize, which the provider turns into 1,000,000
            // when the JSON leaves it at zero.
            fileTarget.ArchiveAboveSize = logConfiguration.Archive ? logConfiguration.ArchiveAboveSize : -1; //NOT setting it zero as said in documentation https://github.com/NLog/NLog/wiki/File-target#archive-settings; setting it to zero, doesn't archive at all
            if (fileTarget.ArchiveAboveSize >= 0)
            {
                fileTarget.ArchiveNumbering = NLog.Targets.ArchiveNumberingMode.DateAndSequence;
            }
            else
            {
                fileTarget.ArchiveNumbering = NLog.Targets.ArchiveNumberingMode.Date;
            }
            fileTarget.ConcurrentWrites = false;
            // Daily rollover happens only when Archive is on, matching the size rollover above.
            fileTarget.ArchiveEvery = logConfiguration.Archive ? NLog.Targets.FileArchivePeriod.Day : NLog.Targets.FileArchivePeriod.None;
            fileTarget.ArchiveFileName = Path.Combine(archiveFilePath, archivedLogFile);
            fileTarget.ArchiveDateFormat = "yyyyMMdd";
            fileTarget.ArchiveFileKind = NLog.Targets.FilePathKind.Absolute;
            // Archives older than RetentionTimeDays are removed; the next line assigns
            // MaxArchiveFiles the same doubled value again.
            fileTarget.MaxArchiveDays = logConfiguration.RetentionTimeDays;
            fileTarget.MaxArchiveFiles = logConfiguration.RetentionTimeDays * 2;
        }

        private static string GetFileName(IFileTargetConfigurationBase logConfiguration)
        {
            // A rooted path is used as it is; a relative one is placed under the common
            // application data folder, e.g. logs\app.log becomes C:\ProgramData\logs\app.log on a
            // typical Windows machine.
            if (Path.IsPathRooted(logConfiguration.LogFilePath))
            {
                return logConfiguration.LogFilePath;
            }

            //meta: allow us to handle the old versions of LogConfigurations which used to store rooted file names. 
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
                logConfiguration.LogFilePath);
        }

        /// <summary>
        /// Create named logger, can be uses to write from different components to different logs (target). 
        /// </summary>
        /// <remarks>
        /// These two are illegal characters in the name '\', '/'.
        /// </remarks>
        /// <param name="loggerName"></param>
        /// <returns></returns>
        public ILog CreateLog(string loggerName = "Default Logger")
        {
            // Any non-empty name yields a new wrapper over the NLog logger of that name. The name
            // decides which rules apply, so using an additional target's LoggerName routes events
            // to that file.
            if (!string.IsNullOrEmpty(loggerName))
                return new Logger(_nLogFactory.GetLogger(loggerName));
            else
                return _logger.Value;
        }

        public Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName = "") //not because the signature says "" does it mean it will only use 'default' category                                                     
        {
            //meta: don't log information or below of any 'Microsoft' related message as they are noisy. 
            if (categoryName.StartsWith("Microsoft"))
                return new NullLogger();

            // The first call here builds the Microsoft factory from the shared NLog configuration.
            return _loggerFactory.Value.CreateLogger(categoryName);
        }

        public Microsoft.Extensions.Logging.ILogger CreateLogger<T>()
        {
            // The generic and Type overloads go straight to the Microsoft factory and skip the
            // Microsoft-prefix check.
            return _loggerFactory.Value.CreateLogger<T>();
        }

        public Microsoft.Extensions.Logging.ILogger CreateLogger(Type type)
        {
            return _loggerFactory.Value.CreateLogger(type);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            //meta: in .NET 5 Microsoft Host's extension API's would call the below methods if we add the service over an Func. 
            if (!_isDsposed)
            {
                // Checked so that an unused Microsoft factory is not built only to be disposed.
                if (_loggerFactory.IsValueCreated)
                {
                    _loggerFactory.Value.Dispose();
                }
                // Caller owns the LogFactory created here, we are responsible (see https://github.com/NLog/NLog/wiki/How-to-use-the-LogFactory)
                _nLogFactory?.Dispose();

                // Later calls do nothing.
                _isDsposed = true;
            }
        }

        public void AddProvider(Microsoft.Extensions.Logging.ILoggerProvider provider)
        {
            // Always throws; providers cannot be added to this factory.
            throw new NotSupportedException("Not supported.We add the factoryies directly into the IOC. We don't use providers.");
        }

        /// <summary>
        /// Returned for Microsoft categories: it reports every level as disabled and ignores writes
        /// and scopes.
        /// </summary>
        private class NullLogger : Microsoft.Extensions.Logging.ILogger
        {
            public IDisposable BeginScope<TState>(TState state)
            {
                return new Disposable();
            }

            public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
            {
                return false;
            }

            public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, Microsoft.Extensions.Logging.EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                //NOP
            }

            private class Disposable : IDisposable
            {
                public void Dispose()
                {
                    //NOP
                }
            }
        }
    }

    /// <summary>
    /// A per-keyword filter that drops any message containing the keyword, regardless of case.
    /// </summary>
    public class MessageSuppressionByKeyWordFilter : ConditionBasedFilter
    {
        public MessageSuppressionByKeyWordFilter(string keyWord)
        {
            // The keyword is upper-cased and its single quotes are doubled so it stays a valid
            // quoted literal, e.g. don't becomes 'DON''T'.
            Condition = ConditionParser.ParseExpression("contains('${message}','" + keyWord.ToUpperInvariant().Replace("'", "''") + "')");
            // IgnoreFinal drops the event for this rule and stops evaluating the remaining
            // filters.
            Action = FilterResult.IgnoreFinal;
        }

        protected override FilterResult Check(NLog.LogEventInfo logEvent)
        {
            // A copy holding the upper-cased formatted message is checked, so ${message} in the
            // condition sees upper case and the match ignores case; the original event is left
            // unchanged.
            NLog.LogEventInfo newEvent = new NLog.LogEventInfo(logEvent.Level, logEvent.LoggerName, logEvent.FormattedMessage.ToUpperInvariant());
            return base.Check(newEvent);
        }
    }
}

using System.Collections.Generic;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Log configuration interface 
    /// </summary>
    public interface ILogConfiguration
    {

        /// <summary>
        /// Get the configured logging targets.
        /// </summary>
        IEnumerable<ITargetConfiguration> TargetConfigurations { get; }

        /// <summary>
        /// Get whether to Async log or Sync log. 
        /// </summary>
        bool LogAsync { get; }

        /// <summary>
        /// Get the message containing the keywords to suppress the message matched.
        /// </summary>
        IEnumerable<string> MessageSuppressingKeyWords { get; }
    }

    public interface IFileTargetConfiguration : IFileTargetConfigurationBase
    {
    }

    /// <summary>
    /// Log configuration interface 
    /// </summary>
    public interface IAdditionalFileTargetConfiguration : IFileTargetConfigurationBase, IDistinctLoggerTarget
    {
    }

    /// <summary>
    /// Log configuration interface 
    /// </summary>
    public interface IConsoleTargetConfiguration : ITargetConfiguration
    {
    }

    /// <summary>
    /// Available log levels. These should map one-to-one with NLogs log levels.  
    /// </summary>
    public enum LogLevels
    {
        /// <summary>
        /// Debug level
        /// </summary>
        Debug,

        /// <summary>
        /// Info level
        /// </summary>
        Info,

        /// <summary>
        /// Warning level
        /// </summary>
        Warn,

        /// <summary>
        /// Error level
        /// </summary>
        Error,

    }

    /// <summary>
    /// General rules for TargetConfiguration's, the LogLevel decides what is logged. The rules are processed sequentially from LogLevels.Debug to LogLevels.Error.
    /// Two different TargetConfiguration's with same "LogLevel" will cause a log message to be printed twice.
    /// </summary>
    public interface ITargetConfiguration
    {
        /// <summary>
        /// Minimum level for this target; two targets matching one message write it twice.
        /// </summary>
        LogLevels LogLevel { get; }
        /// <summary>
        /// Becomes the NLog target name.
        /// </summary>
        string Name { get; }
    }
}

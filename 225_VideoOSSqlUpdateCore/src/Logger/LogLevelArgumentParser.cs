/*
 * Reads the log level from a "-v:level" command-line argument, falling back to DefaultLogLevel. A
 * bad value is reported through the error logger, not thrown.
 */
using System;
using System.Linq;
using VideoOS.SqlUpdate.Core.Configuration;

namespace VideoOS.SqlUpdate.Core.Logger
{
    public class LogLevelArgumentParser : ILogLevelArgumentParser
    {
        private readonly IEnvironmentWrapper _environmentWrapper;
        private readonly ILogger _errorLogger;

        /// <summary>
        /// A public static field, so the fallback can be changed for all instances.
        /// </summary>
        public static LogLevel DefaultLogLevel = LogLevel.Information;

        public LogLevelArgumentParser(IEnvironmentWrapper environmentWrapper, ILogger errorLogger)
        {
            _environmentWrapper = environmentWrapper ?? throw new ArgumentNullException(nameof(environmentWrapper));
            _errorLogger = errorLogger ?? throw new ArgumentNullException(nameof(errorLogger));
        }

        public LogLevel Get()
        {
            // The match is case-insensitive and needs the colon, so a bare "-v" is ignored. More
            // than one "-v:" argument makes SingleOrDefault throw.
            var arg = _environmentWrapper.GetCommandLineArgs().SingleOrDefault(a => a.StartsWith("-v:", StringComparison.OrdinalIgnoreCase));
            if (arg is null)
                return DefaultLogLevel;

            var valueAsString = arg.Substring(arg.IndexOf(":") + 1);
            // Parsing ignores case, so "-v:debug" gives LogLevel.Debug.
            var isValueProvided = Enum.TryParse<LogLevel>(valueAsString, true, out var value);

            if (isValueProvided)
                return value;

            var exception = new InvalidArgException($"Invalid LogLevel argument: '{valueAsString}', using LogLevel: '{DefaultLogLevel}'.");
            // The exception is only logged; the caller still gets the default level.
            _errorLogger.LogError(exception);

            return DefaultLogLevel;
        }
    }
}

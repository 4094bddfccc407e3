/*
 * Sealed wrapper over an NSpring file logger that adds nothing beyond the LoggerBase logging and
 * flushing.
 */
namespace VideoOS.Diagnostics.Logging.Loggers
{
    /// <summary>
    /// Wrapper around NSpring.Logging.Loggers.FileLogger...
    /// </summary>
    internal sealed class FileLogger : LoggerBase
    {
        internal FileLogger(NSpring.Logging.Loggers.FileLogger loggerInstance): base(loggerInstance)
        {
        }
    }
}

/*
 * Wraps an NSpring console logger; level checks, formatting and flushing all come unchanged from
 * LoggerBase.
 */
namespace VideoOS.Diagnostics.Logging.Loggers
{
    /// <summary>
    /// Wrapper around NSpring.Logging.Loggers.ConsoleLogger...
    /// </summary>
    internal class ConsoleLogger : LoggerBase
    {
        internal ConsoleLogger(NSpring.Logging.Loggers.ConsoleLogger loggerInstance) : base(loggerInstance)
        {
        }
    }
}

/*
 * Wraps an NSpring Windows event logger; every ILog call reaches it through the LoggerBase checks.
 */
namespace VideoOS.Diagnostics.Logging.Loggers
{
    /// <summary>
    /// Wrapper around NSpring.Logging.Loggers.WindowsEventLogger...
    /// </summary>
    internal class WindowsEventLogger : LoggerBase
    {
        internal WindowsEventLogger(NSpring.Logging.Loggers.WindowsEventLogger loggerInstance) : base(loggerInstance)
        {
        }
    }
}

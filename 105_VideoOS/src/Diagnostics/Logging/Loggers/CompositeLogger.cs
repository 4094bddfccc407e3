/*
 * Wraps an NSpring composite logger so it gets the shared ILog behaviour of LoggerBase, and lets
 * child NSpring loggers be added to it.
 */
namespace VideoOS.Diagnostics.Logging.Loggers
{
    /// <summary>
    /// Wrapper around NSpring.Logging.Loggers.CompositeLogger...
    /// </summary>
    internal class CompositeLogger : LoggerBase
    {
        internal CompositeLogger(NSpring.Logging.Loggers.CompositeLogger loggerInstance): base(loggerInstance)
        {
        }

        public void AddChild(NSpring.Logging.Logger childLogger)
        {
            _logger.AddChild(childLogger);
        }
    }
}

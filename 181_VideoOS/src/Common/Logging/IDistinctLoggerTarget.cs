namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Marks a target bound to one named logger. Only its rules stop further matching.
    /// </summary>
    public interface IDistinctLoggerTarget : ITargetConfiguration
    {
        /// <summary>
        /// The name of the logger for this logger. Must be *, which means default console log, or a given log name
        /// </summary>
        string LoggerName { get; }
    }
}

namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Declaration order matters, because Debug is the default for unset values.
    /// </summary>
    public enum LogLevels
    {
        Debug,
        Info,
        Warn,
        Error
    }

    /// <summary>
    /// Provides configuration for a log target.
    /// Transport interface.
    /// </summary>
    public interface ITargetConfiguration
    {
        LogLevels LogLevel { get; }
        string Name { get; }
    }
}

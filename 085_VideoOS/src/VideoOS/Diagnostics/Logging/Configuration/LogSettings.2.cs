namespace VideoOS.Diagnostics.Logging.Configuration;

using System.Configuration;

/// <summary>
/// Log Configuration Section Handler.
/// </summary>
internal class LogSettings : ConfigurationSection
{
    /// <summary>
    /// The loggers dictionary is created empty in the constructor, so Loggers is never null.
    /// </summary>
    private LoggerCollection _loggerCollection;

    /// <summary>
    /// Constructor.
    /// </summary>
    public LogSettings()
    {
        _loggerCollection = new LoggerCollection();
    }

    /// <summary>
    /// The Collection of Loggers.
    /// </summary>
    public LoggerCollection Loggers
    {
        get { return _loggerCollection; }
    }
}

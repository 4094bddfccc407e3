namespace VideoOS.Diagnostics.Logging.Configuration;
/// <summary>
/// Log Appender Type.
/// </summary>
internal enum AppenderTypes
{
    /// <summary>
    /// Output kinds an older XML appender can write to.
    /// </summary>
    File, Console, EventLog
}

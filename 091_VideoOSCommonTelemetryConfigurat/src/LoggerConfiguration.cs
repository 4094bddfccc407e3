namespace VideoOS.Common.Telemetry.Configuration
{
    /// <summary>
    /// Configuration of one logger; LocalizedLoggerConfiguration adds the log language to it.
    /// </summary>
    public class LoggerConfiguration
    {
    }
}

namespace VideoOS.Utilities.Telemetry.Configuration;

/// <summary>
/// The configuration of one logger, as ILogConfigurationProvider returns it;
/// LocalizedLoggerConfiguration adds the log language.
/// </summary>
public class LoggerConfiguration
{
}

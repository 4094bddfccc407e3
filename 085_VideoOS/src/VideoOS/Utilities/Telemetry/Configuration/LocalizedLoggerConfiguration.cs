/*
 * Extends the base logger configuration with an optional log language.
 */
namespace VideoOS.Utilities.Telemetry.Configuration;


public class LocalizedLoggerConfiguration : LoggerConfiguration 
{
    public string? LogLanguage { get; set; }
}

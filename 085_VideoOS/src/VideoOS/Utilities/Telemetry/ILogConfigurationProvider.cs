namespace VideoOS.Utilities.Telemetry;

using global::VideoOS.Utilities.Telemetry.Configuration;
using Microsoft.Extensions.Configuration;

/// <summary>
/// Provides logging configuration based on the NLog LoggingConfiguration object.
/// </summary>
public interface ILogConfigurationProvider
{
    /// <summary>
    /// Gets the logger configuration for a specific logger.
    /// </summary>
    /// <param name="loggerName">The name of the logger.</param>
    /// <returns>The logger configuration.</returns>
    LoggerConfiguration GetLoggerConfiguration(string loggerName);

    /// <summary>
    /// Gets the localized logger configuration.
    /// </summary>
    /// <param name="loggerName">The name of the logger.</param>
    /// <returns>The localized logger configuration.</returns>
    LocalizedLoggerConfiguration GetLocalizedLoggerConfiguration(string loggerName);

    /// <summary>
    /// Gets the configuration for a log exporter.
    /// </summary>
    /// <typeparam name="T">The type of the log exporter configuration.</typeparam>
    /// <param name="exporterName">The name of the exporter.</param>
    /// <returns>The log exporter configuration.</returns>
    T GetLogExporterConfiguration<T>(string exporterName);

    /// <summary>
    /// Gets the configuration section for a log exporter.
    /// </summary>
    /// <param name="exporterName">The name of the exporter.</param>
    /// <returns>The log exporter configuration section.</returns>
    IConfigurationSection GetLogExporterConfigurationSection(string exporterName);
}

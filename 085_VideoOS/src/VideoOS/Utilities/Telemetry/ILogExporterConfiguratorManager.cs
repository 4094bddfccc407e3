namespace VideoOS.Utilities.Telemetry;

using Microsoft.Extensions.Logging;

/// <summary>
/// Holds the log exporter configurators by name and configures the exporter that a name asks for.
/// </summary>
public interface ILogExporterConfiguratorManager
{
    /// <summary>
    /// Registers a log exporter configurator.
    /// </summary>
    void AddExporterConfigurator(ILogExporterConfigurator logExporterConfigurator);

    /// <summary>
    /// Configures the exporter that the name selects; the text before the first hyphen is the name
    /// the configurator was registered under.
    /// </summary>
    void ConfigureExporter(ILoggingBuilder builder, string logExporterName, ILogConfigurationProvider logConfiguration, ILogger debugLogger);
}

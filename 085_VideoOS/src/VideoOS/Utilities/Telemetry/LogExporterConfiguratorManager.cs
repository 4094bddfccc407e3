/*
 * Keeps a registry of log exporter configurators keyed by name, ignoring case, and routes each
 * configuration request to one of them. Configurators are registered first. ConfigureExporter then
 * checks its arguments, takes the part of the exporter name before the first hyphen, looks up that
 * prefix, and passes on the full name.
 */
namespace VideoOS.Utilities.Telemetry;

using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

/// <summary>
/// Manages log exporter configurators.
/// </summary>
public class LogExporterConfiguratorManager : ILogExporterConfiguratorManager
{
    /// <summary>
    /// Ordinal case-insensitive keys make 'NLog' and 'nlog' the same entry, both when registering
    /// and when looking up.
    /// </summary>
    private readonly Dictionary<string, ILogExporterConfigurator> _exporterConfigurators = new Dictionary<string, ILogExporterConfigurator>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Registers a log exporter configurator.
    /// </summary>
    /// <param name="logExporterConfigurator">The log exporter configurator.</param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    public void AddExporterConfigurator(ILogExporterConfigurator logExporterConfigurator)
    {
        if (logExporterConfigurator == null)
        {
            throw new ArgumentNullException(nameof(logExporterConfigurator), "Log exporter configurator cannot be null.");
        }

        // The indexer below would replace an existing entry without complaint, so a second
        // registration under any casing of a name is rejected here instead.
        if (_exporterConfigurators.ContainsKey(logExporterConfigurator.Name))
        {
            throw new InvalidOperationException($"A log exporter configurator with the name '{logExporterConfigurator.Name}' is already registered.");
        }

        _exporterConfigurators[logExporterConfigurator.Name] = logExporterConfigurator;
    }

    /// <summary>
    /// Configures the specified exporter using the provided logging builder and configuration.
    /// </summary>
    /// <param name="builder">The logging builder.</param>
    /// <param name="logExporterName">The name of the exporter to configure.</param>
    /// <param name="logConfiguration">The log configuration provider.</param>
    /// <param name="debugLogger">The debug logger.</param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ArgumentException"></exception>
    /// <exception cref="InvalidOperationException"></exception>
    public void ConfigureExporter(ILoggingBuilder builder, string logExporterName, ILogConfigurationProvider logConfiguration, ILogger debugLogger)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder), "Logging builder cannot be null.");
        }

        if (logConfiguration == null)
        {
            throw new ArgumentNullException(nameof(logConfiguration), "Log configuration provider cannot be null.");
        }

        if (string.IsNullOrWhiteSpace(logExporterName))
        {
            throw new ArgumentException("Exporter name cannot be null or empty.", nameof(logExporterName));
        }

        // An empty registry gets its own error, saying that nothing is registered rather than that
        // the name is unknown.
        if (_exporterConfigurators.Count == 0)
        {
            throw new InvalidOperationException("No log exporters have been registered.");
        }

        string logExporterRegisteredName = GetLogExporterRegisteredName(logExporterName);

        // Example: 'OpenTelemetry-Remote' gives 'OpenTelemetry'. A name that starts with a hyphen,
        // such as '-x', gives an empty prefix and ends here.
        if (string.IsNullOrWhiteSpace(logExporterRegisteredName))
        {
            throw new ArgumentException("Log logExporter registered name substring not found.", nameof(logExporterName));
        }

        if (!_exporterConfigurators.TryGetValue(logExporterRegisteredName, out ILogExporterConfigurator? logExporterConfigurator))
        {
            throw new InvalidOperationException($"No logExporter registered for '{logExporterRegisteredName}'.");
        }

        // The full name, suffix included, goes on so the configurator can fetch the settings
        // section for this particular exporter.
        logExporterConfigurator.Configure(builder, logExporterName, logConfiguration, debugLogger);
    }

    /// <summary>
    /// Split returns at least one element, so index zero is the whole name when it has no hyphen.
    /// </summary>
    private static string GetLogExporterRegisteredName(string logExporterName) => logExporterName.Split('-')[0] ?? string.Empty;
}

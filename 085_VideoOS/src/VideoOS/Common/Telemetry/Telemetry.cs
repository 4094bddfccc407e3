using System;
namespace VideoOS.Common.Telemetry;

using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Utilities.Telemetry;
using VideoOS.Utilities.Telemetry.NLog;
using VideoOS.Utilities.Telemetry.OpenTelemetry;

/// <summary>
/// The process-wide telemetry entry point under the namespace its callers use (the newer name of
/// this assembly's VideoOS.Utilities.Telemetry).
/// </summary>
public static class Telemetry
{
    /// <summary>
    /// The logger factory that the shared code of the process creates its loggers from. Telemetry is
    /// off until the host sets a configured factory: the default factory's loggers write nothing.
    /// </summary>
    public static ILoggerFactory ProcessLoggerFactoryInstance { get; set; } = NullLoggerFactory.Instance;

    /// <summary>
    /// A logger of the given name from the process's logger factory.
    /// </summary>
    public static ILogger GetILogger(string categoryName) => ProcessLoggerFactoryInstance.CreateLogger(categoryName);

    /// <summary>
    /// A logger factory for a program or service. The telemetry settings file, where it exists, names
    /// the exporters (sections "NLog-..." or "OpenTelemetry-..."); without one the log is written
    /// through NLog to &lt;logFolder&gt;\&lt;loggerName&gt;.log from level Information. The debug logger
    /// tells how the exporters were configured.
    /// </summary>
    public static ILoggerFactory GetILoggerFactory(string loggerName, string logFolder, ILogger debugLogger, string telemetrySettingsFile, string serviceName)
        => GetILoggerFactory(loggerName, () => new HttpClient(), logFolder, debugLogger, telemetrySettingsFile, serviceName);

    /// <summary>
    /// As above, the OpenTelemetry exporters sending through the HTTP clients that the factory
    /// gives (for example with a token handler).
    /// </summary>
    public static ILoggerFactory GetILoggerFactory(string loggerName, Func<HttpClient> httpClientFactory, string logFolder, ILogger debugLogger, string telemetrySettingsFile, string serviceName)
    {
        IConfiguration configuration;
        if (!string.IsNullOrEmpty(telemetrySettingsFile) && File.Exists(telemetrySettingsFile))
        {
            configuration = new ConfigurationBuilder().AddJsonFile(telemetrySettingsFile, optional: true).Build();
        }
        else
        {
            string section = "NLog-" + loggerName;
            configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                [section + ":targets:file:type"] = "File",
                [section + ":targets:file:fileName"] = Path.Combine(logFolder ?? string.Empty, loggerName + ".log"),
                [section + ":rules:0:logger"] = "*",
                [section + ":rules:0:minLevel"] = "Info",
                [section + ":rules:0:writeTo"] = "file",
            }).Build();
        }

        var exporters = new LogExporterConfiguratorManager();
        exporters.AddExporterConfigurator(new NLogConfigurator());
        exporters.AddExporterConfigurator(new OpenTelemetryConfigurator(httpClientFactory));
        var logConfiguration = new TelemetryConfiguration(configuration);
        return LoggerFactory.Create(builder =>
        {
            foreach (IConfigurationSection exporter in configuration.GetChildren())
            {
                if (exporter.Key.StartsWith("NLog", System.StringComparison.OrdinalIgnoreCase) || exporter.Key.StartsWith("OpenTelemetry", System.StringComparison.OrdinalIgnoreCase))
                {
                    exporters.ConfigureExporter(builder, exporter.Key, logConfiguration, debugLogger ?? NullLogger.Instance);
                }
            }
        });
    }

    /// <summary>
    /// Starts passing the OpenTelemetry exporters' own warnings and errors to the given factory's
    /// log; dispose the listener at shutdown.
    /// </summary>
    public static DiagnosticsListener GetOtelExporterDiagnosticsListener(ILoggerFactory loggerFactory)
    {
        return new DiagnosticsListener(loggerFactory.CreateLogger("OpenTelemetry"));
    }
}

namespace VideoOS.Utilities.Telemetry.OpenTelemetry;

using global::OpenTelemetry;
using global::OpenTelemetry.Exporter;
using global::OpenTelemetry.Logs;
using global::OpenTelemetry.Resources;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using VideoOS.Common.Telemetry;
using VideoOS.Diagnostics.Logging.Configuration;

/// <summary>
/// Configures OpenTelemetry logging for the log provider.
/// </summary>
public class OpenTelemetryConfigurator : ILogExporterConfigurator
{
    /// <summary>
    /// Called by the OTLP exporter whenever it needs an HTTP client, so the caller controls how
    /// requests are sent.
    /// </summary>
    private readonly Func<HttpClient> _httpClientFactory;

    /// <summary>
    /// The name of the OpenTelemetry configurator.
    /// </summary>
    public string Name => "OpenTelemetry";

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenTelemetryConfigurator"/> class.
    /// </summary>
    /// <param name="httpClientFactory">A function that returns an HTTP client.</param>
    /// <exception cref="ArgumentNullException">Thrown when the HTTP client factory is null.</exception>
    public OpenTelemetryConfigurator(Func<HttpClient> httpClientFactory)
    {
        if (httpClientFactory == null)
        {
            throw new ArgumentNullException(nameof(httpClientFactory), "The HTTP client factory cannot be null.");
        }

        _httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// Configures OpenTelemetry logging for the log provider.
    /// </summary>
    /// <param name="builder">The logging builder.</param>
    /// <param name="debugLogger">The debug logger.</param>
    /// <exception cref="ArgumentNullException">Thrown when the builder is null.</exception>
    public void Configure(ILoggingBuilder builder, string logExporterName, ILogConfigurationProvider logConfiguration, ILogger debugLogger)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder), "Logging builder cannot be null.");
        }

        if (string.IsNullOrWhiteSpace(logExporterName))
        {
            throw new ArgumentNullException(nameof(logExporterName), "Log provider name cannot be null or empty.");
        }

        if (logConfiguration == null)
        {
            throw new ArgumentNullException(nameof(logConfiguration), "Log configuration provider cannot be null.");
        }

        debugLogger.LogInformation("Configuring OpenTelemetry logging for provider '{LogProviderName}'", logExporterName);

        // Settings are bound from the section named after the full exporter name, so each suffixed
        // exporter can have its own endpoint.
        OpenTelemetryExporterConfiguration exporterConfiguration = logConfiguration.GetLogExporterConfiguration<OpenTelemetryExporterConfiguration>(logExporterName);

        AddOpenTelemetry(builder, logExporterName, exporterConfiguration, _httpClientFactory, debugLogger);
    }

    internal static void AddOpenTelemetry(
        ILoggingBuilder loggingBuilder,
        string logExporterName,
        OpenTelemetryExporterConfiguration openTelemetryExporterrConfiguration,
        Func<HttpClient> httpClientFactory,
        ILogger? debugLogger)
    {
        // Scopes are included so that scope values are sent with each log record.
        _ = loggingBuilder.AddOpenTelemetry(options =>
        {
            options.IncludeScopes = true;

            // debugLogger is declared nullable, but this call and the one in Configure are made on
            // it directly.
            debugLogger.LogInformation("Configuring OpenTelemetry exporter '{ExporterKey}' with:\n endpoint '{ExporterEndpoint}'\n protocol 'HttpProtobuf'", logExporterName, openTelemetryExporterrConfiguration.Endpoint);

            // Entries forwarded from a queue keep their own time.
            options.AddProcessor(new TimestampOverrideProcessor());

            // Each exporter has its own options, so several OTLP exporters can exist side by side.
            // The Uri constructor throws when Endpoint is null or not an absolute URI. It runs when
            // the options are built, not when they are registered.
            var exporterOptions = new OtlpExporterOptions
            {
                Endpoint = new Uri(openTelemetryExporterrConfiguration.Endpoint),
                Protocol = OtlpExportProtocol.HttpProtobuf,
                HttpClientFactory = httpClientFactory
            };

            // The Simple processor exports each record as it is written instead of batching them;
            // the exporter's result is kept for the callers that stop forwarding when it fails.
            options.AddProcessor(new SimpleLogRecordExportProcessor(new ErrorAwareExporter(new OtlpLogExporter(exporterOptions))));
        });
    }
}

namespace VideoOS.Utilities.Telemetry.OpenTelemetry;

/// <summary>
/// Represents the configuration for an OpenTelemetry exporter.
/// </summary>
public class OpenTelemetryExporterConfiguration
{
    /// <summary>
    /// An absolute URI of the OTLP/HTTP receiver, bound from the exporter's settings section.
    /// </summary>
    public string Endpoint { get; set; }
}

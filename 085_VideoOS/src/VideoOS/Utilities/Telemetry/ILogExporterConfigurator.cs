namespace VideoOS.Utilities.Telemetry;

/// <summary>
/// Sets up one log exporter (NLog, OpenTelemetry, ...). The exporter configurators are the provider
/// configurators under their newer name, so each is also an <see cref="ILogProviderConfigurator"/>.
/// </summary>
public interface ILogExporterConfigurator : ILogProviderConfigurator
{
}

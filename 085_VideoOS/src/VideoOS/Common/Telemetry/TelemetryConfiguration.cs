/*
 * Reads logger and exporter settings from an injected IConfiguration, one section per name passed
 * in. Logger lookups never return null: a missing or empty section falls back to a
 * default-constructed configuration. Exporter lookups have no fallback and return whatever binding
 * yields.
 */
namespace VideoOS.Common.Telemetry;

using System;
using Microsoft.Extensions.Configuration;
using VideoOS.Utilities.Telemetry;
using VideoOS.Utilities.Telemetry.Configuration;

/// <summary>
/// The log configuration that a telemetry settings file holds: one section per exporter, named
/// "&lt;Exporter&gt;-&lt;Name&gt;".
/// </summary>
internal sealed class TelemetryConfiguration : ILogConfigurationProvider
{
    private readonly IConfiguration _configuration;

    public TelemetryConfiguration(IConfiguration configuration)
    {
        // The constructor rejects a null configuration, so every lookup below can call GetSection
        // without checking.
        _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
    }

    /// <summary>
    /// Get&lt;T&gt; returns null when the section holds no values, so an unknown logger name gives
    /// default settings instead of null.
    /// </summary>
    public LoggerConfiguration GetLoggerConfiguration(string loggerName) => _configuration.GetSection(loggerName).Get<LoggerConfiguration>() ?? new LoggerConfiguration();

    public LocalizedLoggerConfiguration GetLocalizedLoggerConfiguration(string loggerName) => _configuration.GetSection(loggerName).Get<LocalizedLoggerConfiguration>() ?? new LocalizedLoggerConfiguration();

    /// <summary>
    /// There is no fallback here: a missing section gives null for reference types, or default(T)
    /// for value types.
    /// </summary>
    public T GetLogExporterConfiguration<T>(string exporterName) => _configuration.GetSection(exporterName).Get<T>();

    /// <summary>
    /// GetSection does not return null for an unknown name; it returns an empty section whose
    /// Exists() is false.
    /// </summary>
    public IConfigurationSection GetLogExporterConfigurationSection(string exporterName) => _configuration.GetSection(exporterName);
}

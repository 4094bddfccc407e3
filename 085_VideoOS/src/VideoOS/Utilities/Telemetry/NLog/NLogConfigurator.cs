namespace VideoOS.Utilities.Telemetry.NLog;

using global::NLog.Extensions.Logging;
using Microsoft.Extensions.Logging;
using System;
using VideoOS.Diagnostics.Logging.Configuration;

/// <summary>
/// Configures NLog logging for the log provider.
/// </summary>
public partial class NLogConfigurator : ILogExporterConfigurator
{
    /// <summary>
    /// Writes the timestamp with its offset, the thread id padded to 6, and the uppercase level
    /// left-aligned in 10 characters, then the message and the exception. The backslashes escape
    /// the colons inside the date format.
    /// </summary>
    private const string DefaultLayout = "${date:format=yyyy-MM-dd HH\\:mm\\:ss.fffzzz} [${threadid:padding=6}] ${level:uppercase=true:padding=-10} - ${message} ${exception:format=tostring}";

    /// <summary>
    /// The name of the NLog configurator.
    /// </summary>
    public string Name => "NLog";

    /// <summary>
    /// Configures NLog logging for the log provider.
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
            throw new ArgumentNullException(nameof(logExporterName), "Log exporter name cannot be null or empty.");
        }

        if (logConfiguration == null)
        {
            throw new ArgumentNullException(nameof(logConfiguration), "Log configuration cannot be null.");
        }

        debugLogger.LogInformation("Configuring NLog for exporter '{LogExporterName}'", logExporterName);

        // The NLog targets and rules are read from the exporter's own configuration section,
        // selected by its full name.
        var nlogConfiguration = new NLogLoggingConfiguration(logConfiguration.GetLogExporterConfigurationSection(logExporterName));

        AddNLog(builder, nlogConfiguration, debugLogger);
    }
}

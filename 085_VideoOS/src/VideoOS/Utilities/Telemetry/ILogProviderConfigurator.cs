using Microsoft.Extensions.Logging;

namespace VideoOS.Utilities.Telemetry
{
    /// <summary>
    /// Sets up one log output. Configure receives the target provider name separately from Name, so
    /// one configurator can serve more than one provider name, and serviceLogger reports setup
    /// problems outside the builder being configured.
    /// </summary>
    public interface ILogProviderConfigurator
    {
        /// <summary>
        /// Gets the name for this log provider configurator.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Configure log provider
        /// </summary>
        /// <param name="builder">The builder used to configure logging.</param>
        /// <param name="logConfigurationProvider">log configuration provider</param>
        /// <param name="serviceLogger">Service logger.</param>
        void Configure(
            ILoggingBuilder builder,
            string logProviderName,
            ILogConfigurationProvider logConfigurationProvider,
            ILogger serviceLogger);
    }
}

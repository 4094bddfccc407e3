using Microsoft.Extensions.Logging;

namespace VideoOS.Utilities.Telemetry
{
    /// <summary>
    /// Responsible for managing a list and calling each configure method for the configurators added to the list.
    /// </summary>
    public interface ILogProviderConfiguratorManager
    {
        /// <summary>
        /// Registers a configurator that ConfigureProvider can call later.
        /// </summary>
        void AddProviderConfigurator(
            ILogProviderConfigurator logProviderConfigurator);

        /// <summary>
        /// Calls Configure on the added configurators, passing these arguments through unchanged.
        /// </summary>
        void ConfigureProvider(
            ILoggingBuilder builder,
            string logProviderName,
            ILogConfigurationProvider logConfigurationProvider,
            ILogger serviceLogger);
    }
}

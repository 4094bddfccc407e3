using VideoOS.DataCollector.Service.Configuration;

namespace VideoOS.DataCollector.Service.Common.ExtensionMethods
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Validates the options after starting up, to make sure the configuration is bound correctly.
        /// </summary>
        /// <param name="services">The services to configure.</param>
        /// <returns>The validated services.</returns>
        /// <exception cref="ArgumentNullException">Throws if services is null.</exception>
        public static IServiceCollection ConfigureAndValidateOptions(this IServiceCollection services)
        {
            // ValidateOnStart makes an invalid section stop the host during startup instead of
            // failing on first use of the options.
            ArgumentNullException.ThrowIfNull(services);

            // Each options type is bound to its own configuration section by name, and a renamed
            // section would leave the options empty, so validation would fail.
            services.AddOptions<PerformanceCounterOptions>()
                    .BindConfiguration("PerformanceCounterSettings")
                    .ValidateDataAnnotations()
                    .ValidateOnStart();

            services.AddOptions<RuleOptions>()
                    .BindConfiguration("RuleSettings")
                    .ValidateDataAnnotations()
                    .ValidateOnStart();

            services.AddOptions<ClusterOptions>()
                    .BindConfiguration("ClusterSettings")
                    .ValidateDataAnnotations()
                    .ValidateOnStart();

            return services;
        }
    }
}

using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Extension methods for working with DI and logging
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Hook up VideoOS loggin into the .Net core logging facilities
        /// </summary>
        /// <remarks>
        /// This method is mainly here to support legacy usecases with different parameters/activation.
        /// This is not used in a MeltaLio environment.
        /// </remarks>
        /// <param name="services">An instance of the service collection</param>
        /// <param name="configuration">VideoOS logging configuration</param>
        public static void UseVideoOSLogging(this IServiceCollection services, ILogConfiguration configuration)
        {
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }

            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            //meta: force registration of the config instance for use by UseVideoOSLogging(services)
            services.AddSingleton(configuration);

            //reuse the same sink for all loggging (we are asumming the ILogConfiguration is fixed).
            UseVideoOSLogging(services);
        }

        /// <summary>
        /// Hook up VideoOS logging into the .Net core logging facilities
        /// </summary>
        /// <remarks>
        /// Usecase for simple structured case assuming that there can be only one configuration instance per process,
        /// or one configuration per process but one process can host several complex services.
        /// This is not used in a MeltaLio environment.
        /// </remarks>
        /// <param name="services">An instance of the service collection</param>
        public static void UseVideoOSLogging(this IServiceCollection services)
        {
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }

            // Open generic ILogger<T> resolves through the Microsoft ILoggerFactory registered
            // next.
            services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Logger<>));

            // One LoggerFactory singleton shared by both interfaces, so there is a single
            // NLog factory and one set of targets.
            services.AddSingleton<LoggerFactory>();
            services.AddSingleton<Microsoft.Extensions.Logging.ILoggerFactory>(sp => sp.GetRequiredService<LoggerFactory>());
            services.AddSingleton<ILoggerFactory>(sp => sp.GetRequiredService<LoggerFactory>());

            //meta: by creating explicitly the Microsoft ILogger instance, materialising it. The logger will be wired up to our ILoggerFactory, 
            //also as it has an parameter of creating a named logger it also needs to be registered explicitly.
            services.AddSingleton<Microsoft.Extensions.Logging.ILogger>(sp => sp.GetRequiredService<ILoggerFactory>().CreateLogger(string.Empty));

            //meta: the addition to the standard implementation - if required VideoOS ILog is used in dependency injected services, or directly.
            services.AddSingleton<ILog>(sp => sp.GetRequiredService<ILoggerFactory>().CreateLog("Default Logger"));
        }
    }
}

using System;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VideoOS.Common.Logging
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Adds VideoOS logging to the service collection.
        /// </summary>
        /// <param name="services">The services to start programming against.</param>
        /// <param name="configuration"></param>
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

            // Registers the caller's configuration instance before the factory that depends on it.
            services.AddSingleton(configuration);
            services.UseVideoOSLogging();
        }


        /// <summary>
        /// Adds VideoOS logging to the service collection.
        /// </summary>
        /// <param name="services">The services to start programming against.</param>
        public static void UseVideoOSLogging(this IServiceCollection services)
        {
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }

            // Registers the open generic ILogger<T> from Microsoft.Extensions.Logging for any T.
            services.AddSingleton(typeof(ILogger<>), typeof(Logger<>));
            // Each registration builds its own LoggerFactory, so the two interfaces resolve to
            // separate instances with their own NLog setup and file targets.
            services.AddSingleton<Microsoft.Extensions.Logging.ILoggerFactory, LoggerFactory>();
            services.AddSingleton<ILoggerFactory, LoggerFactory>();
            // The untyped ILogger uses the empty category, which the filtered CreateLogger
            // overload always passes to NLog.
            services.AddSingleton<Microsoft.Extensions.Logging.ILogger>(sp => sp.GetRequiredService<ILoggerFactory>().CreateLogger(string.Empty));
        }
    }
}

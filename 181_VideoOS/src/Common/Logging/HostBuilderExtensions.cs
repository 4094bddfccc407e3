/*
 * Extension methods register the logging services through ConfigureServices by passing them on to
 * the service-collection overloads. Each overload rejects a null builder, and the first also
 * rejects a null configuration.
 */
using System;

using Microsoft.Extensions.Hosting;

namespace VideoOS.Common.Logging
{
    public static class HostBuilderExtensions
    {
        public static IHostBuilder UseVideoOSLogging(this IHostBuilder builder, ILogConfiguration configuration)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            // The lambda runs when the host builds its services, so the configuration captured
            // here is registered only then.
            return builder.ConfigureServices(services => services.UseVideoOSLogging(configuration));
        }

        public static IHostBuilder UseVideoOSLogging(this IHostBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            return builder.ConfigureServices(services => services.UseVideoOSLogging());
        }
    }
}

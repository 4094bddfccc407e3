using System;
using Microsoft.Extensions.Hosting;

namespace VideoOS.Diagnostics.Logging
{
    public static class HostBuilderExtensions
    {
        /// <summary>
        /// Hookup VideoOS logging to a generic host.
        /// </summary>
        /// <remarks>
        /// This is probably not used in a MeltaLio environment but it is convenient at times (not always available)
        /// to walk up the stack. When this code hits a service already configured with VideoOS logging, this is used simply
        /// to interact with the host collection.
        /// </remarks>
        /// <param name="builder">The host or host builder</param>
        /// <param name="configuration">VideoOS logging configuration</param>
        /// <returns>An updated host or host builder</returns>
        public static IHostBuilder UseVideoOSLogging(this IHostBuilder builder, ILogConfiguration configuration)
        {
            // Both overloads validate eagerly so a null surfaces at the call site rather than
            // later inside the deferred ConfigureServices callback.
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            // The configuration is registered as a singleton inside the callback, so every logger
            // in this host shares one set of targets.
            return builder
                .ConfigureServices(services =>
                {
                    services.UseVideoOSLogging(configuration);
                });
        }

        /// <summary>
        /// Hookup VideoOS logging to a generic host.
        /// </summary>
        /// <remarks>
        /// This is the most common variant. When this code hits a service already configured with VideoOS logging, this is used simply
        /// to interact with the host collection.
        /// </remarks>
        /// <param name="builder">The host or host builder</param>
        /// <returns>An updated host or host builder</returns>
        public static IHostBuilder UseVideoOSLogging(this IHostBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Without a configuration argument, an ILogConfiguration must already be registered in
            // the container, or resolving the LoggerFactory fails when the host builds.
            return builder
                .ConfigureServices(services =>
                {
                    services.UseVideoOSLogging();
                });
        }
    }
}

/*
 * Registers a data collector proxy on a token cache builder. It binds ServerProxyOptions through
 * the options system, then builds a fresh proxy on each resolution. Each proxy joins the token
 * cache's authorization server host and scheme with the management server's port.
 */
using System;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

using VideoOS.IdentityServer.Common.Extensions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Extensions.ClientCredentialsTokenCache;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.WebService.Common.Net.Extensions.ServiceProxy;

/// <summary>
/// Server proxy extensions
/// </summary>
public static class ServiceProxyExtension
{
    /// <summary>
    /// Add a data collection proxy to the services.
    /// </summary>
    /// <param name="builder">The builder</param>
    /// <param name="setupAction">The setup</param>
    /// <returns>The builder</returns>
    public static ITokenCacheBuilder AddDataCollectorServiceProxy(
        this ITokenCacheBuilder builder,
        Action<ServerProxyOptions> setupAction)
    {
        ArgumentNullException.ThrowIfNull(builder);
        ArgumentNullException.ThrowIfNull(setupAction);
        // Exposes the configured options value directly so the factory below can resolve
        // ServerProxyOptions without IOptions. TryAdd keeps any earlier registration.
        builder.Services.TryAddSingleton(sp => sp.GetRequiredService<IOptions<ServerProxyOptions>>().Value);

        builder.Services.Configure(setupAction);

        builder.Services.AddTransient<IDataCollection>(s =>
        {
            var options = s.GetRequiredService<TokenCacheOptions>();
            var proxyOptions = s.GetRequiredService<ServerProxyOptions>();

            // Host and HTTPS come from the authorization server, but the port comes from the
            // management address. For example, an https authorization server with a management
            // address on port 8080 gives that host, port 8080 and a secure connection.
            return DataCollectorServiceProxy.CreateNew(
                options.AuthorizationServer.Host,
                new Uri(proxyOptions.ManagementServerAddress.ToString()).Port,
                options.AuthorizationServer.Scheme.Equals(Uri.UriSchemeHttps),
                s.GetRequiredService<ITokenCache>(),
                null);
        });

        return builder;
    }
}

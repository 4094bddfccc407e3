using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace VideoOS.Common.Crypto;

public static class SecretProviderExtensions
{
    /// <summary>
    /// Adds a file based secret provider to the service collection, to store and retrieve secrets, <br/>
    /// configured by the given setup action.
    /// </summary>
    /// <param name="services">Service collection</param>
    /// <param name="setupAction">Lambda with access to the service provider for accessing other services, that depends on secret processing</param>
    /// <returns>The same service collection</returns>
    /// <exception cref="ArgumentNullException">When services or setupAction is null</exception>
    public static IServiceCollection AddFileSecretProvider(
        this IServiceCollection services,
        Action<IServiceProvider, FileSecretProviderOptions> setupAction)
    {
        if (services == null)
        {
            throw new ArgumentNullException(nameof(services));
        }

        if (setupAction == null)
        {
            throw new ArgumentNullException(nameof(setupAction));
        }

        // Configure with IServiceProvider defers the setup action until options are first
        // resolved, so it can use services registered after this call.
        services
            .AddOptions<FileSecretProviderOptions>()
            .Configure<IServiceProvider>((options, sp) => setupAction(sp, options));

        // Calling the other overload twice is harmless: TryAddSingleton skips types already
        // registered.
        AddFileSecretProvider(services);

        return services;
    }

    /// <summary>
    /// Adds a file based secret provider to the service collection, to store and retrieve secrets.
    /// </summary>
    /// <param name="services">Service collection</param>
    /// <returns>The same service collection</returns>
    /// <exception cref="ArgumentNullException">When services is null</exception>
    public static IServiceCollection AddFileSecretProvider(
        this IServiceCollection services)
    {
        if (services == null)
        {
            throw new ArgumentNullException("services");
        }

        // The options object itself is registered as a singleton, resolved once from IOptions, so
        // later option changes are not seen. TryAdd keeps any earlier registration, letting
        // callers supply their own instance.
        services.TryAddSingleton(sp => sp.GetRequiredService<IOptions<FileSecretProviderOptions>>().Value);
        // The provider is built once from the resolved options; an empty Folder is passed through
        // unchanged.
        services.TryAddSingleton<ISecretProvider>(s =>
        {
            var options = s.GetRequiredService<FileSecretProviderOptions>();
            return new FileSecretProvider(
                options.Folder,
                options.TemporaryFileName,
                options.PermanentFileName);
        });

        return services;
    }
}

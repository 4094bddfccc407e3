using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Services;

/// <summary>
/// Loads sign-in providers from the database at startup; a failure stops the host.
/// </summary>
public class InitializeExternalProvidersService : IHostedService
{
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger _logger;

    public InitializeExternalProvidersService(IServiceProvider serviceProvider, ILogger<InitializeExternalProvidersService> logger)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("External provider initialization started...");
        // Hosted services are singletons, so scoped repositories are resolved from a scope that
        // lives for the whole method.
        using var serviceScope = _serviceProvider.CreateScope();
        var repository = serviceScope.ServiceProvider.GetService<ILoginProviderRepository>();

        var externalProviders = serviceScope.ServiceProvider.GetService<IExternalProviderManager>();

        IEnumerable<LoginProvider> dbProviders;
        try
        {
            // Only database and format errors are converted; any other exception propagates
            // unchanged.
            dbProviders = await repository!.GetLoginProviders();
        }
        catch (Exception e) when (e is RetryLimitExceededException || e is SqlException || e is FormatException)
        {
            // We failed loading from the database so we pass a configuration exception that appsettings does.
            throw new ConfigurationErrorsException($"Failed to load external IDP configuration from database.", e);
        }

        // Try add each provider to the dynamic schema provider. THe external IDP settings will be used
        // to add external IDPs in addition to the default that are set in the appsettings file.
        foreach (var provider in dbProviders)
        {
            try
            {
                // Processing stops at the first provider with invalid scopes, leaving earlier ones
                // added.
                externalProviders!.AddProvider(provider);
            }
            catch (ScopesFormatInvalidException)
            {
                // The string is not entered correct so we thrown a configuration exception that appsettings does.
                throw new ConfigurationErrorsException($"The scopes for provider {provider.DisplayName} has an invalid format.");
            }
        }

        _logger.LogInformation("External provider initialization completed.");
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}

/*
 * Runs once when the host starts. It brings the identity server's databases up to date and moves
 * data left by an earlier corporate store into ASP.NET Identity and Duende formats. StartAsync
 * works inside one DI scope. Unless the configuration context uses the EF Core in-memory provider,
 * it migrates five contexts, imports basic users and admin identities, updates the mobile client's
 * redirect URI, converts stored RSA signing keys and then deletes the temporary MigrateSid claims.
 * With the in-memory provider it only seeds clients, scopes and resources from Config. Each import
 * checks for its source table, drops that table when nothing is missing, and otherwise inserts and
 * drops inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Duende.IdentityServer.EntityFramework.DbContexts;
using Duende.IdentityServer.EntityFramework.Entities;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Services.KeyManagement;
using Duende.IdentityServer.Stores;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Data.Migrations.XPCO;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Oem;
using static VideoOS.IdentityServer.Data.CorporateMigrationHelper;
using Client = Duende.IdentityServer.EntityFramework.Entities.Client;
using ConfigurationDbContext = Duende.IdentityServer.EntityFramework.DbContexts.ConfigurationDbContext;
using RsaKeyContainer = Duende.IdentityServer.Services.KeyManagement.RsaKeyContainer;
using RsaSecurityKey = Microsoft.IdentityModel.Tokens.RsaSecurityKey;
using SecurityKey = Microsoft.IdentityModel.Tokens.SecurityKey;
using SigningCredentials = Microsoft.IdentityModel.Tokens.SigningCredentials;

namespace VideoOS.IdentityServer.Services;

/// <summary>
/// Keeps only the root service provider; the scoped database contexts and UserManager are resolved
/// from scopes created while the migration runs.
/// </summary>
public class MigratorHostedService : IHostedService
{
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger _logger;
    private readonly IOemResources _oemResources;

    public MigratorHostedService(IServiceProvider serviceProvider, ILogger<MigratorHostedService> logger, IOemResources oemResources)
    {
        _serviceProvider = serviceProvider;
        _logger = logger;
        _oemResources = oemResources;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("Database migration started...");
        var watch = Stopwatch.StartNew();

        // The scope and every context resolved from it are disposed when StartAsync returns, so
        // nothing from this run outlives startup.
        using var serviceScope = _serviceProvider.CreateScope();
        
        var seededConfigurationDbContext = serviceScope.ServiceProvider.GetRequiredService<SeededConfigurationDbContext>();
        // MigrateAsync is a relational-only operation, so the EF Core in-memory provider takes the
        // seeding branch instead of the migration branch.
        if (seededConfigurationDbContext.Database.ProviderName != "Microsoft.EntityFrameworkCore.InMemory")
        {
            var applicationDbContext = serviceScope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
            await applicationDbContext.Database.MigrateAsync(cancellationToken);

            var persistedGrantDbContext = serviceScope.ServiceProvider.GetRequiredService<PersistedGrantDbContext>();
            await persistedGrantDbContext.Database.MigrateAsync(cancellationToken);

            var dataProtectionKeysDbContext = serviceScope.ServiceProvider.GetRequiredService<DataProtectionKeysDbContext>();
            await dataProtectionKeysDbContext.Database.MigrateAsync(cancellationToken);

            var identityDbContext = serviceScope.ServiceProvider.GetRequiredService<IdentityDbContextWrapper>();
            await identityDbContext.Database.MigrateAsync(cancellationToken);

            var configurationDbContext = serviceScope.ServiceProvider.GetRequiredService<SeededConfigurationDbContext>();
            await configurationDbContext.Database.MigrateAsync(cancellationToken);

            // Basic users are imported before the MigrateSid cleanup below, because the import
            // writes MigrateSid claims and the cleanup deletes them again in the same run.
            await MigrateCorporateBasicUserData(identityDbContext);
            await MigrateAdminIdentitiesData(identityDbContext);

            await SeedMobileOemClient(configurationDbContext);

            var keyProtector = serviceScope.ServiceProvider.GetRequiredService<ISigningKeyProtector>();
            var keyStore = serviceScope.ServiceProvider.GetRequiredService<ISigningKeyStore>();
            await MigrateTokenSigningKeys(applicationDbContext, keyStore, keyProtector);

            // Deletes every MigrateSid claim, including the ones written by
            // MigrateCorporateBasicUserData a few steps earlier.
            await CleanUpMigrateSidClaim(identityDbContext);
        }
        else
        {
            // This branch resolves the plain ConfigurationDbContext rather than
            // SeededConfigurationDbContext and applies no migrations.
            await SeedDataForInMemory(serviceScope.ServiceProvider.GetRequiredService<ConfigurationDbContext>());
        }

        // The stopwatch stops before the optional handler runs, so the logged time does not
        // include the handler.
        watch.Stop();
        // GetService returns null when no handler is registered, and the null-conditional call
        // then skips it.
        serviceScope.ServiceProvider.GetService<IPostMigratorHostedServiceHandler>()?.Run(serviceScope.ServiceProvider);
        _logger.LogInformation($"Database migration completed in {watch.ElapsedMilliseconds} ms...");
    }

    /// <summary>
    /// Returns at once if the SecurityKeys table is gone. If the table holds no keys reported
    /// missing from the Duende store, it is simply dropped. Otherwise each missing key is rebuilt
    /// as RSA credentials, protected, stored, and the table is dropped in the same transaction, so
    /// a later start returns at the TableExists check.
    /// </summary>
    private async Task MigrateTokenSigningKeys(ApplicationDbContext applicationDbContext, ISigningKeyStore keyStore, ISigningKeyProtector keyProtector)
    {
        var migration = new CorporateMigrationHelper(applicationDbContext);
        if (!await migration.TableExists(TableNames.SecurityKeys)) return;

        var securityKeyDataModels = await migration.GetMissingSecurityKeys();
        if (!securityKeyDataModels.Any())
        {
            await migration.DropSecurityKeys();
            return;
        }

        _logger.LogInformation("Migrating security keys to Duende format.");

        // A retrying execution strategy rejects user-started transactions outside ExecuteAsync;
        // wrapping the whole block lets EF replay it, transaction included, on a transient
        // failure.
        var strategy = applicationDbContext.Database.CreateExecutionStrategy();
        await strategy.ExecuteAsync(async () =>
        {
            await using var transaction = await applicationDbContext.Database.BeginTransactionAsync();

            foreach (var securityKeyDataModel in securityKeyDataModels)
            {
                var rsaCredentials = RsaKeyGenerator.GetCredentials(securityKeyDataModel);
                // The container is stamped RS256 with the current UTC time as its creation date,
                // so a migrated key's age is counted from this migration and not from its age in
                // the old table.
                var serializedKey = keyProtector.Protect(new RsaKeyContainer((RsaSecurityKey)rsaCredentials.Key, "RS256", DateTime.UtcNow));
                serializedKey.Id = serializedKey.Id.ToUpperInvariant();
                await keyStore.StoreKeyAsync(serializedKey);
            }

            await migration.DropSecurityKeys();
            await applicationDbContext.SaveChangesAsync();

            await transaction.CommitAsync();
        });
    }

    /// <summary>
    /// Loads every user claim whose type equals MigrateSid, marks them deleted and saves. When
    /// there are none, the save has no changes to write.
    /// </summary>
    private static async Task CleanUpMigrateSidClaim(IdentityDbContextWrapper identityDbContext)
    {
        var migrateSidClaims = identityDbContext.UserClaims.Where(c => c.ClaimType.Equals("MigrateSid"));
        identityDbContext.UserClaims.RemoveRange(migrateSidClaims);
        await identityDbContext.SaveChangesAsync();
    }

    /// <summary>
    /// Changes the mobile client only when it exists with exactly one redirect URI and the OEM
    /// return URL is non-blank, well formed (relative or absolute) and not already that URI. For
    /// example, a single URI "a" with return URL "b" becomes "b"; a client with two URIs is left
    /// alone. Returns the save task directly, or a completed task when nothing changed.
    /// </summary>
    private Task SeedMobileOemClient(SeededConfigurationDbContext configurationDbContext)
    {
        // Include loads RedirectUris so the Count check below sees the stored rows; a null context
        // or Clients set yields a null client and no change.
        var client = configurationDbContext?.Clients?.Include(r=>r.RedirectUris).FirstOrDefault(client => client.ClientId.Equals(VmsMobileClient.ClientId));
        var returnUrl = _oemResources.IdpReturnUrl;

        if (client?.RedirectUris is { Count: 1 } && !string.IsNullOrWhiteSpace(returnUrl) &&
            Uri.IsWellFormedUriString(returnUrl, UriKind.RelativeOrAbsolute) &&
            client.RedirectUris.SingleOrDefault(uri => uri.RedirectUri == returnUrl.ToString()) == null)
        {
            _logger.LogInformation("New redirectUri - " + returnUrl + " set for Mobile Client");
            client.RedirectUris.Single().RedirectUri = returnUrl.ToString();
            return configurationDbContext!.SaveChangesAsync();
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Follows the same pattern as the basic-user import: returns without the temp table, drops it
    /// when nothing is missing, otherwise adds the missing identities by their Identity values and
    /// drops the table in one transaction.
    /// </summary>
    private async Task MigrateAdminIdentitiesData(IdentityDbContextWrapper identityDbContext)
    {
        _logger.LogInformation("Migrating admin identities.");
        var migration = new CorporateMigrationHelper(identityDbContext);

        if (!await migration.TableExists("TempCorporateAdminIdentities")) return;

        var missingAdminIdentities = await migration.GetMissingAdminIdentities();
        if (!missingAdminIdentities.Any())
        {
            await migration.DropTempAdminIdentities();
            return;
        }

        var strategy = identityDbContext.Database.CreateExecutionStrategy();
        await strategy.ExecuteAsync(async () =>
        {
            await using var transaction = await identityDbContext.Database.BeginTransactionAsync();

            await migration.AddAdminIdentity(missingAdminIdentities.Select(i => i.Identity).ToList());
            await migration.DropTempAdminIdentities();
            await identityDbContext.SaveChangesAsync();

            await transaction.CommitAsync();
        });
    }

    /// <summary>
    /// Builds one VmsUser per missing row, keeping its Id, name, description, password-change flag
    /// and dates, with lockout enabled. It attaches a MigrateSid claim to each user. When a
    /// password value exists, it also hashes that value with the Identity hasher and keeps the old
    /// salt and encryption method as claims. Users, claims and the table drop are saved and
    /// committed together.
    /// </summary>
    private async Task MigrateCorporateBasicUserData(IdentityDbContextWrapper identityDbContext)
    {
        _logger.LogInformation("Migrating basic users.");
        var migration = new CorporateMigrationHelper(identityDbContext);

        if (!await migration.TableExists("TempCorporateBasicUsers")) return;

        var missingBasicUsers = await migration.GetMissingBasicUsers();
        if (!missingBasicUsers.Any())
        {
            await migration.DropTempCorporateBasicUsers();
            return;
        }

        var strategy = identityDbContext.Database.CreateExecutionStrategy();
        await strategy.ExecuteAsync(async () =>
        {
            await using var transaction = await identityDbContext.Database.BeginTransactionAsync();

            var newUsers = new List<VmsUser>();
            newUsers.AddRange(missingBasicUsers.Select(n => new VmsUser
            {
                Id = n.Id,
                UserName = n.UserName,
                Description = n.Description,
                CanChangePassword = n.CanChangePassword,
                CreatedDate = n.CreatedDate,
                ModifiedDate = n.ModifiedDate,
                LockoutEnabled = true
            }));

            var newClaims = new List<VmsUserClaim>();
            // The scope is created inside the retried delegate, so each attempt gets its own
            // UserManager; that manager is only used to compute names and hashes, while all saving
            // goes through identityDbContext.
            using var serviceScope = _serviceProvider.CreateScope();
            var userManager = serviceScope.ServiceProvider.GetRequiredService<UserManager<VmsUser>>();

            // Each item is awaited in turn, so claims and password hashes are complete before
            // AddRangeAsync below executes and the users are saved.
            foreach (var n in missingBasicUsers)
            {
                // Finds the user built from this same row by UserName; string.Equals here is an
                // ordinal, case-sensitive comparison.
                var identityUser = newUsers.First(f => f.UserName.Equals(n.UserName));
                // Fills the normalized user name on the in-memory user so Identity lookups can
                // find it once it is saved.
                await userManager.UpdateNormalizedUserNameAsync(identityUser);

                var claims = new List<VmsUserClaim>
                {
                    new()
                    {
                        // Every migrated user gets this claim carrying the old Sid; StartAsync
                        // deletes all such claims after the remaining migration steps.
                        ClaimType = "MigrateSid",
                        ClaimValue = n.Sid,
                        UserId = n.Id
                    }
                };
                
                if (n.PasswordHashString != null)
                {
                    // The stored PasswordHashString value is passed as the password, so the new
                    // PasswordHash is the Identity hash of that value.
                    identityUser.PasswordHash = userManager.PasswordHasher.HashPassword(identityUser, n.PasswordHashString);
                
                    var salt = new VmsUserClaim
                    {
                        ClaimType = "MigrateSalt",
                        ClaimValue = n.Salt,
                        UserId = identityUser.Id
                    };
                    var encryptionMethod = new VmsUserClaim
                    {
                        ClaimType = "MigrateEncryptionMethod",
                        ClaimValue = n.EncryptionMethod,
                        UserId = identityUser.Id
                    };
                    claims.Add(salt);
                    claims.Add(encryptionMethod);
                }

                newClaims.AddRange(claims.ToArray());
            }

            // Ids were set explicitly from the source rows, so each claim's UserId already points
            // at its user before both sets are added.
            await identityDbContext.Users.AddRangeAsync(newUsers);
            await identityDbContext.UserClaims.AddRangeAsync(newClaims.ToArray());

            await migration.DropTempCorporateBasicUsers();
            await identityDbContext.SaveChangesAsync();

            await transaction.CommitAsync();
        });
    }

    /// <summary>
    /// There is nothing to stop, since all work and its scope finish inside StartAsync.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Adds each client, API scope, API resource and identity resource from Config only if the
    /// store has none with the same ClientId or Name, so repeated runs do not duplicate entries;
    /// everything is saved in one call at the end.
    /// </summary>
    private async Task SeedDataForInMemory(ConfigurationDbContext context)
    {
        foreach (var client in Config.GetClients())
        {
            var client1 = client;
            var clientExists = await context.Clients.FirstOrDefaultAsync(e => e.ClientId == client1.ClientId);
            if(clientExists == null)
            {
                await context.Clients.AddAsync(client1);
            }
        }

        foreach (var scope in Config.GetApiScopes())
        {
            var scope1 = scope;
            var scopeExists = await context.ApiScopes.FirstOrDefaultAsync(e => e.Name == scope1.Name);
            if(scopeExists == null)
            {
                await context.ApiScopes.AddAsync(scope);
            }
        }

        foreach (var resource in Config.GetApis())
        {
            var resource1 = resource;
            var resourceExists = await context.ApiResources.FirstOrDefaultAsync(e => e.Name == resource1.Name);
            if(resourceExists == null)
            {
                await context.ApiResources.AddAsync(resource);
            }
        }

        foreach (var scope in Config.GetIdentityScopes())
        {
            var scope1 = scope;
            var scopeExists = await context.IdentityResources.FirstOrDefaultAsync(e => e.Name == scope1.Name);
            if(scopeExists == null)
            {
                await context.IdentityResources.AddAsync(scope);
            }
        }

        await context.SaveChangesAsync();
    }
}

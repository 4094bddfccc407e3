/*
 * Builds an IdentityServer configuration store context whose model holds, as EF Core seed data,
 * the clients, API resources, identity resources and API scopes returned by Config, so migrations
 * insert them. A design-time factory creates the context on SQL Server for the EF tools. Seeding
 * flattens each object graph: every child row gets its parent's Id and is registered under its own
 * entity type, and the parent's collection is then set to null, because HasData rejects entities
 * whose navigation properties are set. Each parent and child from Config must have its key value
 * set, since seed rows need explicit keys.
 */
using System.Linq;
using Duende.IdentityServer.EntityFramework.DbContexts;
using Duende.IdentityServer.EntityFramework.Entities;
using Duende.IdentityServer.EntityFramework.Options;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.IdentityServer.Configuration;

namespace VideoOS.IdentityServer.Data
{
    //Extended to create database with populated values from configuration.
    public class SeededConfigurationDbContextFactory : IDesignTimeDbContextFactory<SeededConfigurationDbContext>
    {
        private readonly IDatabaseConfiguration _databaseConfiguration;

        /// <summary>
        /// The design-time tools create the factory without arguments; it then reads the
        /// connection string as the program does.
        /// </summary>
        public SeededConfigurationDbContextFactory() : this(new DatabaseConfiguration())
        {
        }

        /// <summary>
        /// Takes the connection string from the given configuration; the parameterless overload
        /// above supplies a new DatabaseConfiguration.
        /// </summary>
        public SeededConfigurationDbContextFactory(IDatabaseConfiguration databaseConfiguration)
        {
            _databaseConfiguration = databaseConfiguration;
        }

        /// <summary>
        /// args is not used. Only the connection string comes from configuration; the store options
        /// are the defaults of a newly created ConfigurationStoreOptions.
        /// </summary>
        public SeededConfigurationDbContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<SeededConfigurationDbContext>();
            optionsBuilder.UseSqlServer(_databaseConfiguration.ConnectionString);

            var serviceCollection = new ServiceCollection();
            // The base configuration context resolves ConfigurationStoreOptions from the
            // application service provider while it builds its model, so the tools need this
            // registration to create the context.
            serviceCollection.AddScoped<ConfigurationStoreOptions>();

            var provider = serviceCollection.BuildServiceProvider();
            optionsBuilder.UseApplicationServiceProvider(provider);

            return new SeededConfigurationDbContext(optionsBuilder.Options);
        }
    }

    public class SeededConfigurationDbContext : ConfigurationDbContext<SeededConfigurationDbContext>
    {
        public SeededConfigurationDbContext(DbContextOptions<SeededConfigurationDbContext> options)
            : base(options)
        {
        }

        /// <inheritdoc />
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Seeding runs after the base mapping, so the store's tables, keys and relationships
            // are already configured when the seed rows are added.
            Seed(modelBuilder);
        }

        /// <summary>
        /// The four sets are seeded separately, and none of them depends on the order of the
        /// others.
        /// </summary>
        private void Seed(ModelBuilder modelBuilder)
        {
            SeedClients(modelBuilder);
            SeedResources(modelBuilder);
            SeedIdentityResources(modelBuilder);
            SeedApiScopes(modelBuilder);
        }

        private void SeedClients(ModelBuilder modelBuilder)
        {
            // The objects returned by Config are changed in place: children receive ClientId and
            // the client loses its collections.
            var clients = Config.GetClients();

            foreach (var client in clients)
            {
                // Example: a client with Id 1 and two redirect URIs gives two ClientRedirectUri
                // seed rows with ClientId 1, plus a Client row whose RedirectUris is null.
                if (client.AllowedScopes != null)
                {
                    foreach (var allowedScope in client.AllowedScopes)
                    {
                        allowedScope.ClientId = client.Id;
                        modelBuilder.Entity<ClientScope>().HasData(allowedScope);
                    }
                }

                // The collection is set to null even if it was already null, so the Client
                // registered at the end never has this navigation set.
                client.AllowedScopes = null;

                if (client.AllowedGrantTypes != null)
                {
                    foreach (var allowedGrantType in client.AllowedGrantTypes)
                    {
                        allowedGrantType.ClientId = client.Id;
                        modelBuilder.Entity<ClientGrantType>().HasData(allowedGrantType);
                    }
                }

                client.AllowedGrantTypes = null;

                if (client.RedirectUris != null)
                {
                    foreach (var redirectUri in client.RedirectUris)
                    {
                        redirectUri.ClientId = client.Id;
                        modelBuilder.Entity<ClientRedirectUri>().HasData(redirectUri);
                    }
                }

                client.RedirectUris = null;

                if (client.PostLogoutRedirectUris != null)
                {
                    foreach (var postLogoutRedirectUri in client.PostLogoutRedirectUris)
                    {
                        postLogoutRedirectUri.ClientId = client.Id;
                        modelBuilder.Entity<ClientPostLogoutRedirectUri>().HasData(postLogoutRedirectUri);
                    }
                }

                client.PostLogoutRedirectUris = null;

                if (client.IdentityProviderRestrictions != null)
                {
                    foreach (var ipRestriction in client.IdentityProviderRestrictions)
                    {
                        ipRestriction.ClientId = client.Id;
                        modelBuilder.Entity<ClientIdPRestriction>().HasData(ipRestriction);
                    }
                }

                client.IdentityProviderRestrictions = null;

                if (client.Properties != null)
                {
                    foreach (var property in client.Properties)
                    {
                        property.ClientId = client.Id;
                        modelBuilder.Entity<ClientProperty>().HasData(property);
                    }
                }

                client.Properties = null;

                if (client.ClientSecrets != null)
                {
                    foreach (var secret in client.ClientSecrets)
                    {
                        secret.ClientId = client.Id;
                        modelBuilder.Entity<ClientSecret>().HasData(secret);
                    }
                }

                client.ClientSecrets = null;

                if (client.Claims != null)
                {
                    foreach (var claim in client.Claims)
                    {
                        claim.ClientId = client.Id;
                        modelBuilder.Entity<ClientClaim>().HasData(claim);
                    }
                }

                client.Claims = null;

                if (client.AllowedCorsOrigins != null)
                {
                    foreach (var corsOrigin in client.AllowedCorsOrigins)
                    {
                        corsOrigin.ClientId = client.Id;
                        modelBuilder.Entity<ClientCorsOrigin>().HasData(corsOrigin);
                    }
                }

                client.AllowedCorsOrigins = null;

                // Registered last, after every child collection has been detached.
                modelBuilder.Entity<Client>().HasData(client);
            }
        }

        private void SeedResources(ModelBuilder modelBuilder)
        {
            var apiResources = Config.GetApis();

            // Same flattening for API resources: secrets, scopes and user claims each receive
            // ApiResourceId.
            foreach (var apiResource in apiResources)
            {
                if (apiResource.Secrets != null)
                {
                    foreach (var secret in apiResource.Secrets)
                    {
                        secret.ApiResourceId = apiResource.Id;
                        modelBuilder.Entity<ApiResourceSecret>().HasData(secret);
                    }
                }

                apiResource.Secrets = null;

                if (apiResource.Scopes != null)
                {
                    // Each ApiResourceScope row receives the resource's Id as its foreign key.
                    foreach (var apiResourceSecret in apiResource.Scopes)
                    {
                        apiResourceSecret.ApiResourceId = apiResource.Id;
                        modelBuilder.Entity<ApiResourceScope>().HasData(apiResourceSecret);
                    }
                }

                apiResource.Scopes = null;

                if (apiResource.UserClaims != null)
                {
                    foreach (var userClaim in apiResource.UserClaims)
                    {
                        userClaim.ApiResourceId = apiResource.Id;
                        modelBuilder.Entity<ApiResourceClaim>().HasData(userClaim);
                    }
                }

                apiResource.UserClaims = null;

                modelBuilder.Entity<ApiResource>().HasData(apiResource);
            }
        }

        private void SeedIdentityResources(ModelBuilder modelBuilder)
        {
            var identityResources = Config.GetIdentityScopes();

            // Here the parent is registered before its claims are detached; the collection is
            // still set to null before OnModelCreating returns.
            foreach (var identityResource in identityResources)
            {
                modelBuilder.Entity<IdentityResource>().HasData(identityResource);

                if (identityResource.UserClaims != null)
                {
                    foreach (var userClaim in identityResource.UserClaims)
                    {
                        userClaim.IdentityResourceId = identityResource.Id;
                        modelBuilder.Entity<IdentityResourceClaim>().HasData(userClaim);
                    }
                }

                identityResource.UserClaims = null;
            }
        }

        private void SeedApiScopes(ModelBuilder modelBuilder)
        {
            var apiScopes = Config.GetApiScopes();

            // Same order as identity resources: the scope first, then its claims keyed by ScopeId,
            // then the collection set to null.
            foreach (var apiScope in apiScopes)
            {
                modelBuilder.Entity<ApiScope>().HasData(apiScope);

                if (apiScope.UserClaims != null)
                {
                    foreach (var userClaim in apiScope.UserClaims)
                    {
                        userClaim.ScopeId = apiScope.Id;
                        modelBuilder.Entity<ApiScopeClaim>().HasData(userClaim);
                    }
                }

                apiScope.UserClaims = null;
            }
        }
    }
}

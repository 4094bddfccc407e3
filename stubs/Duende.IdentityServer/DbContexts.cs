// Stand-in for the Duende IdentityServer EntityFramework stores: the configuration and
// operational DbContexts and their options, mapped by EF's conventions to tables of the store's
// names in the configured schema. The schema's migrations are not part of the stand-in.
using System;
using Duende.IdentityServer.EntityFramework.Entities;
using Duende.IdentityServer.EntityFramework.Interfaces;
using Duende.IdentityServer.EntityFramework.Options;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Duende.IdentityServer.EntityFramework.Options
{
    public class ConfigurationStoreOptions
    {
        public Action<DbContextOptionsBuilder> ConfigureDbContext { get; set; }
        public string DefaultSchema { get; set; }
    }

    public class OperationalStoreOptions
    {
        public Action<DbContextOptionsBuilder> ConfigureDbContext { get; set; }
        public string DefaultSchema { get; set; }
        public bool EnableTokenCleanup { get; set; }
        public int TokenCleanupInterval { get; set; } = 3600;
    }
}

namespace Duende.IdentityServer.EntityFramework.Interfaces
{
    public interface IConfigurationDbContext : IDisposable
    {
        DbSet<Client> Clients { get; set; }
        DbSet<IdentityResource> IdentityResources { get; set; }
        DbSet<ApiResource> ApiResources { get; set; }
        DbSet<ApiScope> ApiScopes { get; set; }
    }
}

namespace Duende.IdentityServer.EntityFramework.DbContexts
{
    public class ConfigurationDbContext : ConfigurationDbContext<ConfigurationDbContext>
    {
        public ConfigurationDbContext(DbContextOptions<ConfigurationDbContext> options) : base(options)
        {
        }
    }

    public class ConfigurationDbContext<TContext> : DbContext, IConfigurationDbContext
        where TContext : DbContext, IConfigurationDbContext
    {
        public ConfigurationDbContext(DbContextOptions<TContext> options) : base(options)
        {
        }

        public DbSet<Client> Clients { get; set; }
        public DbSet<IdentityResource> IdentityResources { get; set; }
        public DbSet<ApiResource> ApiResources { get; set; }
        public DbSet<ApiScope> ApiScopes { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The store options come from the application's services, as AddConfigurationStore
            // registers them.
            var schema = StoreOptions.Of<ConfigurationStoreOptions>(this)?.DefaultSchema;
            modelBuilder.Entity<Client>().ToTable("Clients", schema).HasIndex(c => c.ClientId).IsUnique();
            modelBuilder.Entity<ClientSecret>().ToTable("ClientSecrets", schema);
            modelBuilder.Entity<ClientGrantType>().ToTable("ClientGrantTypes", schema);
            modelBuilder.Entity<ClientRedirectUri>().ToTable("ClientRedirectUris", schema);
            modelBuilder.Entity<ClientPostLogoutRedirectUri>().ToTable("ClientPostLogoutRedirectUris", schema);
            modelBuilder.Entity<ClientScope>().ToTable("ClientScopes", schema);
            modelBuilder.Entity<ClientIdPRestriction>().ToTable("ClientIdPRestrictions", schema);
            modelBuilder.Entity<ClientClaim>().ToTable("ClientClaims", schema);
            modelBuilder.Entity<ClientCorsOrigin>().ToTable("ClientCorsOrigins", schema);
            modelBuilder.Entity<ClientProperty>().ToTable("ClientProperties", schema);
            modelBuilder.Entity<ApiResource>().ToTable("ApiResources", schema);
            modelBuilder.Entity<ApiResourceSecret>().ToTable("ApiResourceSecrets", schema);
            modelBuilder.Entity<ApiResourceScope>().ToTable("ApiResourceScopes", schema);
            modelBuilder.Entity<ApiResourceClaim>().ToTable("ApiResourceClaims", schema);
            modelBuilder.Entity<IdentityResource>().ToTable("IdentityResources", schema);
            modelBuilder.Entity<IdentityResourceClaim>().ToTable("IdentityResourceClaims", schema);
            modelBuilder.Entity<ApiScope>().ToTable("ApiScopes", schema);
            modelBuilder.Entity<ApiScopeClaim>().ToTable("ApiScopeClaims", schema);
            base.OnModelCreating(modelBuilder);
        }
    }

    public class PersistedGrantDbContext : DbContext
    {
        public PersistedGrantDbContext(DbContextOptions<PersistedGrantDbContext> options) : base(options)
        {
        }

        /// <summary>
        /// Keys is the only set here. Duende's PersistedGrantDbContext also maps persisted grants
        /// and device flow codes, among other tables, so a schema built from this model has none of
        /// them.
        /// </summary>
        public DbSet<Key> Keys { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Key>().ToTable("Keys", StoreOptions.Of<OperationalStoreOptions>(this)?.DefaultSchema);
            base.OnModelCreating(modelBuilder);
        }
    }

    internal static class StoreOptions
    {
        public static T Of<T>(DbContext context) where T : class =>
            context.GetService<IDbContextOptions>().FindExtension<CoreOptionsExtension>()?.ApplicationServiceProvider?.GetService<T>();
    }
}

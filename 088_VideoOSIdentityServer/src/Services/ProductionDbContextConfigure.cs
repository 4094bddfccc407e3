/*
 * Supplies the EF Core options action that points a context at SQL Server. Each read of
 * ContextOptionsBuilder loads appsettings.json, which must exist. The ModuleTest connection string
 * from that file is used when it is non-empty; otherwise the connection string from the database
 * configuration is used.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using VideoOS.IdentityServer.Configuration;
using VideoOS.IdentityServer.Configuration.Interfaces;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Repositories;

namespace VideoOS.IdentityServer.Services
{
    internal class ProductionDbContextConfigure : IDbContextConfigure
    {
        private readonly IDatabaseConfiguration _databaseConfiguration;

        public ProductionDbContextConfigure(IDatabaseConfiguration databaseConfiguration)
        {
            _databaseConfiguration = databaseConfiguration;
        }

        public Action<DbContextOptionsBuilder> ContextOptionsBuilder
        {
            get
            {
                var migrationConfiguration = new ConfigurationBuilder()
                    .AddJsonFile("appsettings.json", optional: false)
                    .Build();
                var connectionStrings = migrationConfiguration.GetSection("ConnectionStrings");

                var idpConnectionString = connectionStrings.GetValue(typeof(string), "ModuleTest")?.ToString();

                if (string.IsNullOrEmpty(idpConnectionString))
                {
                    idpConnectionString = _databaseConfiguration.ConnectionString;
                }

                // The connection string is resolved before the action is returned and captured by
                // it, so running the action does not read the file again.
                return (builder) =>
                {
                    // Transient failures are retried up to 10 times with delays capped at 30
                    // seconds, and the error numbers in SqlErrorCodesToRetryOn also count as
                    // transient.
                    builder.UseSqlServer(idpConnectionString, sql =>
                    {
                        // Migrations are looked up in the assembly that defines
                        // ApplicationDbContext, whatever context these options are applied to.
                        var migrationsAssemblyName = typeof(ApplicationDbContext).Assembly.GetName().Name;
                        sql.MigrationsAssembly(migrationsAssemblyName);

                        // Enable retries on failure
                        sql.EnableRetryOnFailure(
                           maxRetryCount: 10,
                           maxRetryDelay: TimeSpan.FromSeconds(30),
                           errorNumbersToAdd: SqlErrorCodesToRetryOn.ErrorCodes);
                    });
                };
            }
        }
    }
}

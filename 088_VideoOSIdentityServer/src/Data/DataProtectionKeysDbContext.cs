/*
 * An EF Core context whose DataProtectionKeys set lets ASP.NET Core data protection keep its keys
 * in this database.
 */
using Microsoft.AspNetCore.DataProtection.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace VideoOS.IdentityServer.Data
{
    public class DataProtectionKeysDbContext : DbContext, IDataProtectionKeyContext
    {
        public DataProtectionKeysDbContext(DbContextOptions<DataProtectionKeysDbContext> options) : base(options)
        {

        }

        public DbSet<DataProtectionKey> DataProtectionKeys { get; set; }
    }
}

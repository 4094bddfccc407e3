/*
 * Maps identity server entities to Entity Framework Core tables in the dbo schema, with unique
 * indexes on admin identities and on login provider authority and display name. Login provider
 * client secrets pass through a data protector in both directions: the value conversion registered
 * in OnModelCreating calls Encrypt when writing and Decrypt when reading. As a result the column
 * holds protected text while loaded entities hold plain text. The protector is created once in the
 * constructor from the login provider purpose string, and text protected under a different purpose
 * will not unprotect here.
 */
using VideoOS.IdentityServer.Entities;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Security;

namespace VideoOS.IdentityServer.Data
{
    public class ApplicationDbContext: DbContext, IApplicationDbContext
    {
        private readonly IDataProtector _dataProtector;
        private readonly ILogger _logger;

        public DbSet<AdminIdentity> AdminIdentities { get; set; }
        public DbSet<EventLog> EventLogs { get; set; }
        public DbSet<LoginProvider> LoginProviders { get; set; }

        public ApplicationDbContext(
            DbContextOptions<ApplicationDbContext> options,
            ILogger<IApplicationDbContext> logger,
            IDataProtectionProvider dataProtectionProvider,
            DataProtectionPurposeStrings dataProtectionPurposeStrings)
            : base(options)
        {
            _logger = logger;

            _dataProtector = dataProtectionProvider
                .CreateProtector(dataProtectionPurposeStrings.LoginProviderPurposeString);
        }

        private string Encrypt(string plainText) => _dataProtector.Protect(plainText);

        /// <summary>
        /// Returns an empty string instead of throwing when Unprotect fails, as with a missing key
        /// or altered text, so the row still loads but with a blank secret.
        /// </summary>
        private string Decrypt(string protectedData)
        {
            try
            {
                return _dataProtector.Unprotect(protectedData);
            }
            catch (CryptographicException e)
            {
                _logger.LogError(e, "Unable to decrypt login provider client secret, setting client secret to empty string");
                return string.Empty;
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.HasDefaultSchema("dbo");

            modelBuilder.Entity<AdminIdentity>()
                .HasIndex(t => t.Identity)
                .IsUnique(true);

            modelBuilder.Entity<LoginProvider>()
                .HasIndex(t => new { t.Authority })
                .IsUnique(true);

            modelBuilder.Entity<LoginProvider>()
                .HasIndex(t => new { t.DisplayName })
                .IsUnique(true);

            modelBuilder.Entity<LoginProvider>().Property(x => x.ClientSecret).HasConversion(x => Encrypt(x), x => Decrypt(x));
        }
    }
}

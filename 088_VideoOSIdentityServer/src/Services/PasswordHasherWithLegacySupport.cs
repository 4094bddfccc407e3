/*
 * Verifies passwords with ASP.NET Core Identity's standard hasher and, when that fails, retries
 * with a legacy scheme described by the user's "MigrateSalt" and "MigrateEncryptionMethod" claims.
 * For a legacy user the stored Identity hash was built over the legacy SHA hash. The raw password
 * is therefore first turned into that Base64 legacy hash, and the result is checked by the base
 * hasher. On success both migration claims are deleted and SuccessRehashNeeded is returned, so
 * Identity's UserManager stores a fresh hash of the raw password. Each database access opens its
 * own DI scope to get an IdentityDbContextWrapper that is disposed when the method returns.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories;

namespace VideoOS.IdentityServer.Services
{
    public class PasswordHasherWithLegacySupport : PasswordHasher<VmsUser>
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<PasswordHasherWithLegacySupport> _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordHasherWithLegacySupport"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="logger">The logger.</param>
        public PasswordHasherWithLegacySupport(IServiceProvider serviceProvider, ILogger<PasswordHasherWithLegacySupport> logger) : base()
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        /// <summary>
        /// Verifies the password by comparing it to the hashed password entered previously
        /// by the user.
        /// </summary>
        /// <param name="user">The application user with the hahed password.</param>
        /// <param name="hashedPassword">The hashed password.</param>
        /// <param name="providedPassword">The raw password the user types in.</param>
        /// <returns></returns>
        public override PasswordVerificationResult VerifyHashedPassword(VmsUser user, string hashedPassword, string providedPassword)
        {
            // Current-format hashes succeed here, and Success or SuccessRehashNeeded passes
            // straight through to the final return.
            var verificationResult = base.VerifyHashedPassword(user, hashedPassword, providedPassword);
            if (verificationResult == PasswordVerificationResult.Failed)
            {
                // An empty result means there is no usable legacy data, either because claims are
                // missing or because the method is unknown, and it counts as a failed login.
                var legacyHashedPassword = GetLegacyPasswordHash(providedPassword, user);
                if (string.IsNullOrEmpty(legacyHashedPassword))
                {
                    return PasswordVerificationResult.Failed;
                }

                // The stored hash is compared against the legacy hash string, not against the raw
                // password.
                verificationResult = base.VerifyHashedPassword(user, hashedPassword, legacyHashedPassword);
                if (verificationResult == PasswordVerificationResult.Failed)
                {
                    return verificationResult;
                }

                // Once the claims are gone, GetLegacyPasswordHash returns empty for this user, so
                // later logins only take the standard path.
                CleanupLegacyPasswordClaims(user);

                return PasswordVerificationResult.SuccessRehashNeeded;
            }

            return verificationResult;
        }

        /// <summary>
        /// Deletes both migration claim types for the user and saves at once; IgnoreQueryFilters
        /// makes sure rows hidden by global query filters are removed too.
        /// </summary>
        private void CleanupLegacyPasswordClaims(VmsUser user)
        {
            using IServiceScope scope = _serviceProvider.CreateScope();
            var dbContext = scope.ServiceProvider.GetRequiredService<IdentityDbContextWrapper>();

            var claims = dbContext.UserClaims
                .IgnoreQueryFilters()
                .Where(c => c.UserId == user.Id)
                .Where(c => c.ClaimType == "MigrateSalt" || c.ClaimType == "MigrateEncryptionMethod");

            dbContext.UserClaims.RemoveRange(claims);

            dbContext.SaveChanges();
        }

        private string GetLegacyPasswordHash(string providedPassword, VmsUser user)
        {
            using IServiceScope scope = _serviceProvider.CreateScope();

            var dbContext = scope.ServiceProvider.GetRequiredService<IdentityDbContextWrapper>();
            // IgnoreQueryFilters lets the lookup see claims excluded by any global query filter,
            // and FirstOrDefault takes a single value if several rows share the type.
            string salt = dbContext.UserClaims
                .IgnoreQueryFilters()
                .Where(c => c.UserId == user.Id)
                .FirstOrDefault(c => c.ClaimType == "MigrateSalt")?.ClaimValue;
            var hashMethod = dbContext.UserClaims
                .IgnoreQueryFilters()
                .Where(c => c.UserId == user.Id)
                .FirstOrDefault(c => c.ClaimType == "MigrateEncryptionMethod")?.ClaimValue;

            if (salt != null && hashMethod != null)
            {
                // Method names are matched exactly and case-sensitively, so any other value, such
                // as "MD5", yields empty and therefore a failed verification.
                return hashMethod switch
                {
                    "SHA2_512" => HashedPasswordSha512(providedPassword, salt),
                    "SHA1" => HashedPasswordSha1(providedPassword, salt),
                    _ => string.Empty,
                };
            }

            // A warning is logged when exactly one of the two claims exists; when neither exists,
            // which is the usual case for non-legacy users, nothing is logged.
            if ((salt == null) != (hashMethod == null))  // Different - this should never happen, warn about it and do not allow login
            {
                var missing = salt == null ? "MigrateSalt" : "MigrateEncryptionMethod";
                _logger.LogWarning($"Unable to verify legacy password for user '{user.UserName}' - Reason: {missing} not found");
            }

            return string.Empty;
        }

        /// <summary>
        /// Appends the salt to the password, hashes the UTF-16LE bytes and Base64-encodes the
        /// digest: the 64-byte SHA-512 digest becomes 88 characters.
        /// </summary>
        private static string HashedPasswordSha512(string providedPassword, string salt)
        {
            using SHA512 sha512 = SHA512.Create();

            var passWithSalt = string.Concat(providedPassword, salt);
            byte[] passAsByteArray = sha512.ComputeHash(Encoding.Unicode.GetBytes(passWithSalt));
            return Convert.ToBase64String(passAsByteArray);
        }

        /// <summary>
        /// Uses the same layout as the SHA-512 variant; the 20-byte SHA-1 digest encodes to 28
        /// Base64 characters.
        /// </summary>
        private static string HashedPasswordSha1(string providedPassword, string salt)
        {
            using SHA1 sha1 = SHA1.Create();

            var passWithSalt = string.Concat(providedPassword, salt);
            byte[] passAsByteArray = sha1.ComputeHash(Encoding.Unicode.GetBytes(passWithSalt));
            return Convert.ToBase64String(passAsByteArray);
        }
    }
}

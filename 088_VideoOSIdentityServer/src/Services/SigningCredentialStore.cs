/*
 * Supplies IdentityServer with the token signing key, keeping a pool of RSA keys in the database
 * and caching the chosen one in a static field shared by all instances. On first use it tops the
 * key table up to three entries, picks the row with the lowest Id and caches it; later calls reuse
 * that cache without touching the database. A single-slot semaphore guards both this first load
 * and SetActiveModel, which replaces the cached key from outside.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IdentityServer4.Stores;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using VideoOS.IdentityServer.Configuration;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Helper;

namespace VideoOS.IdentityServer.Services
{
    public class SigningCredentialStore : ISigningCredentialStore
    {
        private ApplicationDbContext dbContext;
        private readonly DateTime? _neverExpireDate;
        /// <summary>
        /// Target size of the key table; keys stored ahead of use are also returned by
        /// ValidationKeysStore, which publishes every stored row.
        /// </summary>
        private const int KeysToMakeInAdvance = 3;
        private static SecurityKeyDataModel _activeModel = null;
        private static readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

        private IdentityServerConfiguration Configuration { get; }

        public SigningCredentialStore(ApplicationDbContext context, IOptionsSnapshot<IdentityServerConfiguration> configuration)
        {
            // Dependent on Configuration and ApplicationDbContext
            dbContext = context;
            Configuration = configuration.Value;
        }

        public static async void SetActiveModel(SecurityKeyDataModel securityKeyDataModel)
        {
            await _semaphoreSlim.WaitAsync().IgnoreContext();
            try
            {
                _activeModel = securityKeyDataModel;
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        public Task<SigningCredentials> GetSigningCredentialsAsync()
        {
            return GetSigningCredentialsWithoutRolloverAsync();
        }

        private async Task<SigningCredentials> GetSigningCredentialsWithoutRolloverAsync()
        {
            if (_activeModel == null)
            {
                await _semaphoreSlim.WaitAsync().IgnoreContext();
                try
                {
                    // Checked again after taking the semaphore because another caller may have
                    // loaded the key while this one waited.
                    if (_activeModel == null)
                    {
                        await CheckKeyStoreAmount().IgnoreContext();
                        // Ordering by Id makes the choice stable, so every instance caches the row
                        // with the lowest Id.
                        SecurityKeyDataModel model = await dbContext.SecurityKeys.OrderBy(f => f.Id).FirstOrDefaultAsync().IgnoreContext();
                        _activeModel = model;
                    }
                }
                finally
                {
                    _semaphoreSlim.Release();
                }
            }
            return RsaKeyGenerator.GetCredentials(_activeModel);
        }

        private async Task CheckKeyStoreAmount()
        {
            //The store should always contain x keys.

            //How many keys should be added
            int addKeyCount = KeysToMakeInAdvance - await dbContext.SecurityKeys.CountAsync().IgnoreContext();

            while (addKeyCount > 0)
            {
                SecurityKeyDataModel securityKey = CreateSecurityKey();
                dbContext.SecurityKeys.Add(securityKey);
                addKeyCount--;
            }

            await dbContext.SaveChangesAsync().IgnoreContext();
        }

        private SecurityKeyDataModel CreateSecurityKey()
        {
            RsaSecurityKey rsa = RsaKeyGenerator.GenerateRsaSecurityKey(2048);

            RsaSecurityKey rsaKey = new RsaSecurityKey(rsa.Parameters);
            // The key id is a new GUID in format N, which gives 32 hex digits without hyphens.
            rsaKey.KeyId = Guid.NewGuid().ToString("N", System.Globalization.CultureInfo.InvariantCulture);
            SecurityKey key = rsaKey;

            // Every private RSA parameter is stored, so the row alone is enough to rebuild the
            // signing key later.
            return new SecurityKeyDataModel
            {
                Created = DateTime.UtcNow,
                Expiration = _neverExpireDate,
                KeyId = key.KeyId,
                D = rsa.Parameters.D,
                DP = rsa.Parameters.DP,
                DQ = rsa.Parameters.DQ,
                Exponent = rsa.Parameters.Exponent,
                InverseQ = rsa.Parameters.InverseQ,
                Modulus = rsa.Parameters.Modulus,
                P = rsa.Parameters.P,
                Q = rsa.Parameters.Q,
            };
        }
    }

}

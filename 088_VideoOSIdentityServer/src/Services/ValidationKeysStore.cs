/*
 * Publishes every RSA key stored in the database as a validation key, so tokens signed with any
 * pooled key can be checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IdentityServer4.Stores;
using Microsoft.IdentityModel.Tokens;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Helper;

namespace VideoOS.IdentityServer.Services
{
    public class ValidationKeysStore : IValidationKeysStore
    {
        private ApplicationDbContext dbContext;

        private readonly ISigningCredentialStore _credentialStore;

        public ValidationKeysStore(ApplicationDbContext context, ISigningCredentialStore credentialStore)
        {
            // Dependent on ApplicationDbContext and ISigningCredentialStore
            dbContext = context;
            _credentialStore = credentialStore;
        }

        public async Task<IEnumerable<SecurityKey>> GetValidationKeysAsync()
        {
            List<SecurityKey> keys = new List<SecurityKey>();
            // Rows are read by enumerating the table synchronously, and one key is built for each
            // row.
            IEnumerable<SecurityKeyDataModel> securityKeyDataModels = dbContext.SecurityKeys.AsEnumerable();

            foreach (SecurityKeyDataModel securityKeyDataModel in securityKeyDataModels)
            {
                keys.Add(RsaKeyGenerator.GetCredentials(securityKeyDataModel).Key);
            }

            // With an empty table the signing store is asked for its credentials, which first
            // fills the key pool when nothing is cached; only that current signing key is returned
            // here.
            if (keys.Count == 0)
            {
                SigningCredentials cred = await _credentialStore.GetSigningCredentialsAsync().IgnoreContext();
                keys.Add(cred.Key);
            }

            return keys;
        }
    }
}

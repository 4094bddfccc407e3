/*
 * Turns host credential and token validation into map UserIds. Each method awaits the matching
 * validator and converts the IUser it returns with GisMapUserId.ConvertToGisMapUserId, so a null
 * user comes back as a null id. Only the first Initialize call sets Instance, and Instance is null
 * before it.
 */
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.Interface
{
    public class GisMapUserValidation
    {
        private readonly CredentialValidation _credentialValidation;
        private readonly VmoTokenValidation _tokenValidation;

        public static GisMapUserValidation Instance { get; protected set; }

        public GisMapUserValidation(CredentialValidation credentialValidation, VmoTokenValidation tokenValidation)
        {
            _credentialValidation = credentialValidation;
            _tokenValidation = tokenValidation;
        }

        public static void Initialize(CredentialValidation credentialValidation, VmoTokenValidation tokenValidation)
        {
            if (Instance != null)
            {
                return;
            }

            Instance = new GisMapUserValidation(credentialValidation, tokenValidation);
        }

        public async Task<UserId> ValidateCurrentServiceIdentityAsync()
        {
            return GisMapUserId.ConvertToGisMapUserId(await _credentialValidation.ValidateAsync());
        }

        public async Task<UserId> ValidateTokenAsync(string token)
        {
            // The token goes to VmoTokenValidation unchanged; the service-identity path above uses
            // the credential validator instead.
            return GisMapUserId.ConvertToGisMapUserId(await _tokenValidation.ValidateAsync(token));
        }
    }
}

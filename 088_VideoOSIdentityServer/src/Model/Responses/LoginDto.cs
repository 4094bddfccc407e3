/*
 * Response shape for one external login, pairing a user with a provider and its key.
 */
namespace VideoOS.IdentityServer.Model.Responses

{
    public class LoginDto
    {
        public string UserId { get; set; }
        public string LoginProviderId { get; set; }
        public string ProviderKey { get; set; }
        public string ProviderDisplayName { get; set; }
    }
}

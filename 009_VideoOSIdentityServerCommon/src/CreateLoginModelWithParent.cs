/*
 * Same provider id, key and display name fields as CreateLoginModel, but with no user id.
 */
namespace VideoOS.IdentityServer.Common
{
    public class CreateLoginModelWithParent
    {
        public string LoginProviderId { get; set; }

        public string ProviderKey { get; set; }

        public string ProviderDisplayName { get; set; }
    }
}

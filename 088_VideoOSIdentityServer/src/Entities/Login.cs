/*
 * Plain carrier tying a user id to an external provider id, provider key and display name.
 */
namespace VideoOS.IdentityServer.Entities
{
    public class Login
    {
        public string UserId { get; set; }
        public string LoginProviderId { get; set; }
        public string ProviderKey { get; set; }
        public string ProviderDisplayName { get; set; }
    }
}

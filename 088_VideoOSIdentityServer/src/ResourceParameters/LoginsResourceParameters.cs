/*
 * Carries an external login's provider ID and provider key as query input.
 */
namespace VideoOS.IdentityServer.ResourceParameters
{
    public class LoginsResourceParameters
    {
        public string LoginProviderId { get; set; }
        public string ProviderKey { get; set; }
    }
}

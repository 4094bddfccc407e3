namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Settings for the identity provider found at Authority.
    /// </summary>
    public class IdentityProviderSettings
    {
        /// <summary>
        /// URL to the identity provider.
        /// </summary>
        public string Authority { get; set; }
    }
}

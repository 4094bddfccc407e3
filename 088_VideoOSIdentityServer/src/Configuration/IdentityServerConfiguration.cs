namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Root settings object; every nested section except IdentityProviderSettings has a default
    /// instance.
    /// </summary>
    public class IdentityServerConfiguration
    {
        /// <summary>
        /// Log complete Request and Response
        /// </summary>
        public bool LogRequestResponse { get; set; }

        /// <summary>
        /// If false, cookie will be secure, only served over HTTPS
        /// </summary>
        public bool AllowInsecureCookies { get; set; }

        /// <summary>
        /// This property has no default, so it stays null unless configuration supplies it.
        /// </summary>
        public IdentityProviderSettings IdentityProviderSettings { get; set; }

        public KeyManagementSettings KeyManagementSettings { get; set; } = new();
        public LockoutSettings LockoutSettings { get; set; } = new();
        public PasswordSettings PasswordSettings { get; set; } = new();
        public LoginSettings LoginSettings { get; set; } = new();
        public ProxySettings ProxySettings { get; set; } = new();
        public DataProtectionSettings DataProtectionSettings { get; set; } = new();
    }
}

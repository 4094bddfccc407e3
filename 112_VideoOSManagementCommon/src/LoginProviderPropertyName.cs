namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class defines constants for property names for LoginProviders
    /// </summary>
    public static class LoginProviderPropertyName
    {
        /// <summary>
        /// Refers to the Clients ID when LoginProvider is used
        /// <para/>NB: It is the aggreed convention, that the PRIBEZO based clients has ClientId = "vms_client", so this
        /// constant should not be used for those!
        /// </summary>
        public const string ClientId = "ClientId";

        /// <summary>
        /// Refers to the Client Secret when LoginProvider is used
        /// </summary>
        public const string ClientSecret = "ClientSecret";

        /// <summary>
        /// Refers to the URI for the Management Servers callback Path
        /// </summary>
        public const string CallbackPath = "CallbackPath";

        /// <summary>
        /// Refers to the URI for the authority of the Identity Provider
        /// </summary>
        public const string Authority = "Authority";

        /// <summary>
        /// Refers to the type of claim that holds the username => so claims of this type will be used 
        /// as the identity to bind this IDPs ExternalIdp
        /// </summary>
        public const string UserNameClaimType = "UserNameClaimType";

        /// <summary>
        /// Refers to the scopes (separated by space) to request the Identity Provider include in the AccessTokens it generate
        /// </summary>
        public const string Scopes = "Scopes";

        /// <summary>
        /// Refers to whether the User should be prompted for login again, even if they already have valid session with IDP.
        /// </summary>
        public const string PromptForLogin = "PromptForLogin";
        
        /// <summary>
        /// Refers to whether the provider is enabled.
        /// </summary>
        public const string Enabled = "Enabled";
    }
}

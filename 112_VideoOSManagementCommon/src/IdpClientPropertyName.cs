namespace VideoOS.Management.Common
{
    /// <summary>
    /// Property names used when populating the "Properties" property of <see cref="VideoOS.Management.Interfaces.ClientRegistration"/>.
    /// </summary>
    public static class IdpClientPropertyName
    {
        /// <summary>Client id</summary>
        public const string ClientId = "ClientId";

        /// <summary>Client Name</summary>
        public const string ClientName = "ClientName";

        /// <summary>Client scopes</summary>
        public const string ClientScopes = "ClientScopes";

        /// <summary>Client redirect URIs</summary>
        public const string ClientRedirectUris = "ClientRedirectUris";
    }
}

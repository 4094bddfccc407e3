namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Authentication type used for DB access.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Integrated security, using username and password.
        /// </summary>
        IntegratedSecurity,

        /// <summary>
        /// Integrated security, using the Windows trust relationship.
        /// </summary>
        IntegratedSecurityTrusted,

        /// <summary>
        /// Azure Active Directory (AAD) access token.
        /// </summary>
        AzureIntegrated,
    }
}

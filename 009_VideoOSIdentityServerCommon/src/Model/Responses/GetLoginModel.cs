namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Model to get login details for the requested external provided of the login.
    /// </summary>
    public class GetLoginModel
    {
        /// <summary>
        /// Gets or sets the user identifier for the registered user in the IDP.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public string UserId { get; set; }
        
        /// <summary>
        /// Gets or sets the login provider identifier for the logged in user.
        /// </summary>
        /// <value>
        /// The login provider identifier.
        /// </value>
        public string LoginProviderId { get; set; }
        
        /// <summary>
        /// Gets or sets the Subject Identifier from the external provider.
        /// </summary>
        /// <value>
        /// The provider key.
        /// </value>
        public string ProviderKey { get; set; }
        
        /// <summary>
        /// Gets or sets the displayed name of the external provider.
        /// </summary>
        /// <value>
        /// The name of the provider display.
        /// </value>
        public string ProviderDisplayName { get; set; }
    }
}

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Model to get the user external provider information from the XPAM Authorization Server
    /// </summary>
    public class GetUserProviderModel
    {
        /// <summary>
        /// XPAM Authorization Server instance Id of the registered external provider.
        /// The XPAM Authorization Server instance Id will tie in with the claims type for
        /// what user will be necessary to map for claims.
        /// </summary>
        /// <value>
        /// The login provider identifier.
        /// </value>
        public virtual string LoginProviderId { get; set; }

        /// <summary>
        /// Subject identifier of the user, this subject identifier is provided by the external provider.
        /// </summary>
        /// <value>
        /// The provider key.
        /// </value>
        public virtual string ProviderKey { get; set; }

        /// <summary>
        /// Display name of the user. This is the display alias that you would need to show in the
        /// user administration client.
        /// </summary>
        /// <value>
        /// The name of the provider display.
        /// </value>
        public virtual string ProviderDisplayName { get; set; }
    }
}

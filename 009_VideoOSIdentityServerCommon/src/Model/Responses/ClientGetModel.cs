namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Model defining a client.
    /// </summary>
    public class ClientGetModel
    {
        /// <summary>
        /// Gets or sets the unique identifier for this model.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the unique id of this client.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the name of this client.
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// Gets or sets the scopes this client is allowed to use.
        /// </summary>
        public string[] ClientScopes { get; set; }

        /// <summary>
        /// Gets or sets the redirect uris this client is allowed to use.
        /// </summary>
        public string[] ClientRedirectUris { get; set; }
    }
}

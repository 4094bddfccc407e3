namespace VideoOS.IdentityServer.Common.Utilities.Tokens
{
    /// <summary>
    /// The three OAuth and OpenID Connect token strings.
    /// </summary>
    public interface IIdpTokens
    {
        /// <summary>
        /// Gets the refresh token.
        /// </summary>
        /// <value>
        /// The refresh token.
        /// </value>
        string RefreshToken { get; }

        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>
        /// The access token.
        /// </value>
        string AccessToken { get; }

        /// <summary>
        /// Gets the id token.
        /// </summary>
        /// <value>
        /// The id token.
        /// </value>
        string IdToken { get; }
    }
}
